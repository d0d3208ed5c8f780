using System;

namespace Protocol.Commands
{
    /// <summary>
    /// Get the spindle frequency control 
    /// </summary>
    public class GetFrequencyConfigCommand : BaseCommand
    {
        /// <summary>
        /// Precision of the frequency Motorola 6840 Timer with 130.000 (=250kHz/1923Hz)
        /// </summary>
        public int PPAMP { get; set; }
        /// <summary>
        /// Maximum  frequency of the spindle at current PPAMP 
        /// </summary>
        public int FMAX { get; set; }
        /// <summary>
        /// N: 16 pulse Counter, O:32 pulse Counter
        /// </summary>
        public char FMODE { get; set; }

        public GetFrequencyConfigCommand(Address address)
        {
            Address = address;
            Command = 'f';
        }

        public GetFrequencyConfigCommand(string response)
            : base(response)
        {
            // Parsing relies on Data having been set by the base constructor.
            parse(Data);
        }

        private void parse(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            // The layout is 5 decimal digits, then 5 decimal digits, then one mode character, for
            // 11 characters.
            PPAMP = System.Convert.ToInt32(data.Substring(0, 5));
            FMAX = System.Convert.ToInt32(data.Substring(5, 5));
            FMODE = System.Convert.ToChar(data.Substring(10, 1));
        }
    }

    /// <summary>
    /// Set the spindle frequency control configuration
    /// </summary>
    public class SetFrequencyConfigCommand : GetFrequencyConfigCommand
    {
        public SetFrequencyConfigCommand(Address address, int ppamp, int fmax, char fmode)
            : base(address)
        {
            Command = 'F';
            PPAMP = ppamp;
            FMAX = fmax;
            FMODE = fmode;
        }

        public SetFrequencyConfigCommand(string response)
            : base(response)
        {
        }

        /// <summary>
        /// On a set command, the outgoing data is always built from the properties. The value
        /// stored through the setter is read back only on a reply parsed from a response.
        /// </summary>
        public override string Data
        {
            get
            {
                if (RawData != null) return base.Data;
                // The properties must fit their widths. A value of 100000 or more for PPAMP or
                // FMAX widens the field and shifts the fields after it.
                return string.Format("{0:D5}{1:D5}{2}", PPAMP, FMAX, FMODE);
            }
            set
            {
                base.Data = value;
            }
        }
    }
}
