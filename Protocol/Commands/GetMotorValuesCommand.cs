using System;

namespace Protocol.Commands
{
   public class GetMotorValuesCommand : BaseCommand
    {
        /// <summary>
        /// Motor Power 
        /// </summary>
        public int POWER { get; set; }
        /// <summary>
        /// Voltage
        /// </summary>
        public int VOLT { get; set; }
        /// <summary>
        /// Current
        /// </summary>
        public int CURR { get; set; }
        /// <summary>
        /// Time to Outer Dead Center 
        /// </summary>
        public int EXTCT { get; set; }
        /// <summary>
        /// Motor Power Factor
        /// </summary>
        public int COSP { get; set; }
        /// <summary>
        /// Motor Efficiency 
        /// </summary>
        public int ETA { get; set; }
        /// <summary>
        /// Status Electric Drive System (SDS)
        /// </summary>
        public char SDS { get; set; }

        public GetMotorValuesCommand(Address address)
        {
             Address = address;
            Command = 'm';
        }

        public GetMotorValuesCommand(string response)
            : base(response)
        {
            parse(Data);
        }

        private void parse(string data)
        {
            if (string.IsNullOrEmpty(data)) {
                return;
            }
            // The layout has decimal widths of 4, 3, 5, 3, 3 and 2, followed by one status
            // character, for 21 characters in total.
            POWER = System.Convert.ToInt32(data.Substring(0, 4));
            VOLT = System.Convert.ToInt32(data.Substring(4, 3));
            CURR = System.Convert.ToInt32(data.Substring(7, 5));
            EXTCT = System.Convert.ToInt32(data.Substring(12, 3));
            COSP = System.Convert.ToInt32(data.Substring(15, 3));
            ETA = System.Convert.ToInt32(data.Substring(18, 2));
            SDS = System.Convert.ToChar(data.Substring(20, 1));
        }
    }
}
