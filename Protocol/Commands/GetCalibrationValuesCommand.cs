/*
 * Requests calibration gains with command 'c'. The reply data is split into two five-digit decimal
 * fields: IGAIN from characters 0 to 4 and UGAIN from 5 to 9.
 */
using System;

namespace Protocol.Commands
{
    public class GetCalibrationValuesCommand : BaseCommand
    {
        public int IGAIN { get; set; }
        public int UGAIN { get; set; }

        public GetCalibrationValuesCommand(Address address)
        {
            Address = address;
            Command = 'c';
        }

        public GetCalibrationValuesCommand(string response)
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
            IGAIN = System.Convert.ToInt32(data.Substring(0, 5));
            UGAIN = System.Convert.ToInt32(data.Substring(5, 5));
        }
    }
}
