using System;

namespace Protocol.Commands
{
    public class GetGeneralStateCommand : BaseCommand
    {
        /// <summary>
        /// Max Averaging Log Number since last setting
        /// </summary>
        public int LOGS { get; set; }
        /// <summary>
        /// Number of memory slots for the actives log in the current mode.
        /// </summary>
        public int OLOG { get; set; }
        /// <summary>
        /// Memory size in bytes
        /// </summary>
        public int MEM { get; set; }
        /// <summary>
        /// Free memory size in bytes
        /// </summary>
        public int FREEM { get; set; }

        public GetGeneralStateCommand(Address address)
        {
            Address = address;
            Command = 'g';
        }

        public GetGeneralStateCommand(string response)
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
            // The layout is decimal widths of 3, 3, 5 and 5, for 16 characters. The memory sizes
            // are therefore limited to 99999.
            LOGS = System.Convert.ToInt32(data.Substring(0, 3));
            OLOG = System.Convert.ToInt32(data.Substring(3, 3));
            // This value is 5 decimal digits wide, so it cannot exceed 99999.
            MEM = System.Convert.ToInt32(data.Substring(6, 5));
            FREEM = System.Convert.ToInt32(data.Substring(11, 5));
        }
    }
}
