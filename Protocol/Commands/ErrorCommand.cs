/*
 * Parses a '?' error reply and maps its first data character to a readable message. The base
 * constructors fill Data first, and parse then reads only one character from it.
 */
using System;

namespace Protocol.Commands
{
    public class ErrorCommand : OKCommand 
    {
        public char ERR { get; set; }

        public ErrorCommand(string response) : base(response)
        {
            parse(Data);
        }

        private void parse(string data)
        {
            // Data stays null when the base parse rejects the declared length, leaving ERR at
            // '\0', which GetErrorMessage reports as "Unknown Error".
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            ERR = System.Convert.ToChar(data.Substring(0, 1));
        }

        public string GetErrorMessage()
        {
            switch (ERR)
            {
                case '1': return "unknown CMD";
                case '2': return "invalid CRC";
                case '3': return "invalid Char";
                case '4': return "invalid Parameter 1";
                case '5': return "invalid Parameter 2";
                case '6': return "invalid Parameter 3";
                case '7': return "invalid Parameter 4...10";
                case '8': return "no data available for this time position";
                case '9': return "data lost (data in ring buffer are overwritten)";
                default: return "Unknown Error";
            }
        }
        
    }
}
