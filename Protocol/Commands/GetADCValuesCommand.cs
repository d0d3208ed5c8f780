/*
 * Requests the eight ADC readings with command 'a' and parses them from the reply. The data field
 * is read as eight five-digit decimal fields in a row, with no separators.
 */
using System;

namespace Protocol.Commands
{
   public class GetADCValuesCommand : BaseCommand
    {
        public int ADC0 { get; set; }
        public int ADC1 { get; set; }
        public int ADC2 { get; set; }
        public int ADC3 { get; set; }
        public int ADC4 { get; set; }
        public int ADC5 { get; set; }
        public int ADC6 { get; set; }
        public int ADC7 { get; set; }

        public GetADCValuesCommand(Address address)
        {
            Address = address;
            Command = 'a';
        }

        public GetADCValuesCommand(string response)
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
            // Field n starts at n * 5, so ADC7 reads characters 35 to 39. Data shorter than 40
            // characters throws at the first field that overruns, and a non-numeric field throws a
            // FormatException.
            ADC0 = System.Convert.ToInt32(data.Substring(0, 5));
            ADC1 = System.Convert.ToInt32(data.Substring(5, 5));
            ADC2 = System.Convert.ToInt32(data.Substring(10, 5));
            ADC3 = System.Convert.ToInt32(data.Substring(15, 5));
            ADC4 = System.Convert.ToInt32(data.Substring(20, 5));
            ADC5 = System.Convert.ToInt32(data.Substring(25, 5));
            ADC6 = System.Convert.ToInt32(data.Substring(30, 5));
            ADC7 = System.Convert.ToInt32(data.Substring(35, 5));
        }
    }
}
