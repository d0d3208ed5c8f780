/*
 * Forwards open, close and query calls to the port it was given.
 */
namespace Communication
{
    public class Requester
    {
        public Requester(IComPort comport)
        {
            _comport = comport;
        }

        public void Open()
        {
            _comport.Open();
        }

        public void Close()
        {
            _comport.Close();
        }

        /// <summary>
        /// The lock is static, so queries from every Requester run one at a time, even on different
        /// ports.
        /// </summary>
        private static object _locker = new object();
        public string GetResponse(string text)
        {
            lock (_locker)
            {
                return _comport.GetResponse(text);
            }
        }

        private IComPort _comport;
    }
}
