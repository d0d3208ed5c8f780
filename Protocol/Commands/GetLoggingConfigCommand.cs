/*
 * Reads ('l') and writes ('L') the logging configuration as one fixed-width data field of 25
 * characters. The reader parses three single characters and six decimal fields. The writer fills
 * the same properties and rebuilds Data from them, so both directions share one layout.
 */
using System;

namespace Protocol.Commands
{
    public class GetLoggingConfigCommand : BaseCommand
    {
        public char WMODE { get; set; }
        public char LMODE { get; set; }
        public char TRISC { get; set; }
        public int TRIEXT { get; set; }
        public int TRIG { get; set; }
        public int THOLD { get; set; }
        public int DIST { get; set; }
        public int PRE { get; set; }
        public int POST { get; set; }
       
        public GetLoggingConfigCommand(Address address)
        {
            Address = address;
            Command = 'l';
        }

        public GetLoggingConfigCommand(string response)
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
            // Layout by offset: WMODE 0, LMODE 1, TRISC 2, TRIEXT 3 (one digit), TRIG 4 to 8,
            // THOLD 9 to 11, DIST 12 to 14, PRE 15 to 18, POST 19 to 24.
            WMODE = System.Convert.ToChar(data.Substring(0, 1));
            LMODE = System.Convert.ToChar(data.Substring(1, 1));
            TRISC = System.Convert.ToChar(data.Substring(2, 1));
            TRIEXT = System.Convert.ToInt32(data.Substring(3, 1));
            TRIG = System.Convert.ToInt32(data.Substring(4, 5));
            THOLD = System.Convert.ToInt32(data.Substring(9, 3));
            DIST = System.Convert.ToInt32(data.Substring(12, 3));
            PRE = System.Convert.ToInt32(data.Substring(15, 4));
            POST = System.Convert.ToInt32(data.Substring(19, 6));
        }
    }

    public class SetLoggingConfigCommand : GetLoggingConfigCommand
    {
        public SetLoggingConfigCommand(Address address, char wmode, char lmode, char trisc, int triext, int trig, int thold, int dist, int pre, int post)
            : base(address)
        {
            // The base constructor has already set 'l', so the letter is overwritten here
            // afterwards.
            Command = 'L';
            WMODE = wmode;
            LMODE = lmode;
            TRISC = trisc;
            TRIEXT = triext;
            TRIG = trig;
            THOLD = thold;
            DIST = dist;
            PRE = pre;
            POST = post;
        }

        public SetLoggingConfigCommand(string response)
            : base(response)
        {
        }

        /// <summary>
        /// A request never sets RawData, so the getter formats the properties. Once a reply is
        /// parsed, RawData is set and the received Data is returned instead.
        /// </summary>
        public override string Data
        {
            get
            {
                if (RawData != null) return base.Data;
                // The widths match the parser's offsets. For example, 'A', 'I', 'N', 0, 100, 5,
                // 10, 20, 300 give "AIN0001000050100020000300". Each value must fit its width,
                // because D pads but never truncates, and a wider number shifts every later field.
                return string.Format("{0}{1}{2}{3:D1}{4:D5}{5:D3}{6:D3}{7:D4}{8:D6}",
                        WMODE,
                        LMODE,
                        TRISC,
                        TRIEXT,
                        TRIG,
                        THOLD,
                        DIST,
                        PRE,
                        POST);
            }
            set
            {
                base.Data = value;
            }
        }
    }
}
