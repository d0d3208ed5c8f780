/*
 * Stands in for a serial port with no hardware, answering each request from a table keyed by one
 * command character.
 */
using System.Collections.Generic;

namespace Communication
{
    public class FakeComPort : IComPort
    {
        private Dictionary<string, string> _responses;

        public FakeComPort(Dictionary<string, string> responses)
        {
            _responses = responses;
        }

        #region IComPort Members

        public void Close()
        {
        }

        public string GetResponse(string text)
        {
            // The key is the fifth character, so text shorter than five characters makes Substring
            // throw.
            string cmd = text.Substring(4, 1);
            if (_responses.ContainsKey(cmd))
            {
                return _responses[cmd];
            }
            else
            {
                // Any unknown command gets this fixed default reply.
                return "ЂЂЂ‚*12092";
            }
        }

        public void Open()
        {
        }

        #endregion
    }
}
