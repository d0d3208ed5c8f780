using System;

namespace Protocol.Commands
{
    public class GetStateCommand : BaseCommand
    {
        /// <summary>
        /// Number of active logs
        /// </summary>
        public int ACTLOG { get; set; }
        /// <summary>
        /// current Unix time in Hexadecimal representation (eight digits)
        /// </summary>
        public int TIMEP { get; set; }
        /// <summary>
        /// cycle time in seconds
        /// </summary>
        public int CYCLEP { get; set; }

        public GetStateCommand(Address address)
        {
            Address = address;
            Command = 's';
        }

        public GetStateCommand(string response)
            : base(response)
        {
            // The base constructor has already set Data. A short or malformed data field throws
            // from Substring or Convert here.
            parse(Data);
        }

        private void parse(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            // The layout is 3 decimal digits, then 8 hex digits of Unix time, then 2 decimal
            // digits, for 13 characters in total.
            ACTLOG = System.Convert.ToInt32(data.Substring(0, 3));
            TIMEP = int.Parse(data.Substring(3, 8), System.Globalization.NumberStyles.HexNumber);
            CYCLEP = System.Convert.ToInt32(data.Substring(11, 2));
        }
    }
}
