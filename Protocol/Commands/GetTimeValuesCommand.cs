/*
 * Reads ('t') and sets ('T') the module time and cycle. The time travels as eight hexadecimal
 * digits and the cycle as two decimal digits, ten characters in all. The setter builds its Data
 * from the same two properties the reader fills.
 */
using System;

namespace Protocol.Commands
{
    public class GetTimeValuesCommand : BaseCommand
    {
        /// <summary>
        /// Current Unix Time in Hexadecimal representation.
        /// </summary>
        public int TIME { get; set; }
        /// <summary>
        /// Cycle time of the spindle in seconds (1…30s)
        /// </summary>
        public int CYCLE { get; set; }

        public GetTimeValuesCommand(Address address)
        {
            Address = address;
            Command = 't';
        }

        public GetTimeValuesCommand(string response)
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
            // int.Parse with HexNumber reads the eight digits as a signed 32-bit value, so
            // 80000000 or above comes out negative.
            TIME = int.Parse(data.Substring(0,8), System.Globalization.NumberStyles.HexNumber);
            CYCLE = System.Convert.ToInt32(data.Substring(8, 2));
        }
    }

    public class SetTimeValuesCommand : GetTimeValuesCommand
    {
        public SetTimeValuesCommand(Address address, int time, int cycle)
            : base(address)
        {
            Command = 'T';
            TIME = time;
            CYCLE = cycle;
        }

        public SetTimeValuesCommand(string response)
            : base(response)
        {
        }

        public override string Data
        {
            get
            {
                if (RawData != null) return base.Data;
                // For example, TIME 0x5F5E1000 and CYCLE 5 give "5F5E100005".
                return string.Format("{0:X8}{1:D2}", TIME, CYCLE);
            }
            set
            {
                base.Data = value;
            }
        }
    }
}
