/*
 * Requests module information with command 'i' and splits the reply data into text fields with no
 * number conversion: MOTPROTECT 10 characters, SER 6, HW 3, SW 3 and OTIME 8, 30 in all.
 */
using System;

namespace Protocol.Commands
{
    public class GetInfoCommand : BaseCommand
    {
        /// <summary>
        /// Motor Protection String
        /// </summary>
        public string MOTPROTECT { get; set; }
        public string SER { get; set; }
        public string HW { get; set; }
        public string SW { get; set; }
        public string OTIME { get; set; }

        public GetInfoCommand(Address address)
        {
            Address = address;
            Command = 'i';
        }

        public GetInfoCommand(string response)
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
            // Data shorter than 30 characters throws at the first field that overruns.
            MOTPROTECT = data.Substring(0, 10);
            SER = data.Substring(10, 6);
            HW = data.Substring(16, 3);
            SW = data.Substring(19, 3);
            OTIME = data.Substring(22, 8);
        }
    }
}
