/*
 * Holds two request/reply types. The shutoff configuration is read with 'o' and parsed from five
 * fixed fields. The EEPROM read uses 'e': its request data carries the address, and its reply
 * carries the address and the value. Each parse runs only when the base parse produced Data.
 */
using System;

namespace Protocol.Commands
{
    public class GetShutoffConfigCommand : BaseCommand
    {
        public int LEVEL { get; set; }
        public int MINPOT { get; set; }
        public int MAXPOT { get; set; }
        public int HOLDT { get; set; }
        public char DISPOT { get; set; }

        public GetShutoffConfigCommand(Address address)
        {
            Address = address;
            Command = 'o';
        }

        public GetShutoffConfigCommand(string response)
            : base(response)
        {
            parse(Data);
        }

        private void parse(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            // Layout: LEVEL, MINPOT and MAXPOT are five decimal digits each, HOLDT is two digits
            // at 15, and DISPOT is one character at 17, 18 characters in all.
            LEVEL = System.Convert.ToInt32(data.Substring(0, 5));
            MINPOT = System.Convert.ToInt32(data.Substring(5, 5));
            MAXPOT = System.Convert.ToInt32(data.Substring(10, 5));
            HOLDT = System.Convert.ToInt32(data.Substring(15, 2));
            DISPOT = System.Convert.ToChar(data.Substring(17, 1));
        }
    }

   public class GetEEPROMValueCommand : BaseCommand
    {
        public int EEADDR { get; set; }
        public int EEVAL { get; set; }

        public GetEEPROMValueCommand(Address address, int eeaddr)
        {
            Address = address;
            Command = 'e';
            EEADDR = eeaddr;
            // The EEPROM address goes out as four uppercase hex digits; for example, 300 becomes
            // "012C".
            Data = string.Format("{0:X4}", EEADDR);
        }

        public GetEEPROMValueCommand(string response)
            : base(response)
        {
            parse(Data);
        }

        private void parse(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            // Both reply fields are four hex digits parsed into a 32-bit int, so "FFFF" gives
            // 65535, not -1.
            EEADDR = int.Parse(data.Substring(0, 4), System.Globalization.NumberStyles.HexNumber);
            EEVAL = int.Parse(data.Substring(4, 4), System.Globalization.NumberStyles.HexNumber);
        }
    }
}
