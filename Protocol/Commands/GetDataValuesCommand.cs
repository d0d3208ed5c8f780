/*
 * Requests logged data with command 'd' and decodes the reply into a list of DataValue records.
 * Decoding is deferred: the response constructor only stores Data and creates an empty list. The
 * caller must then call ParseData with the logging mode, because the packet layout depends on it.
 * Each mode has a fixed packet width, and the count of whole packets decides Less.
 */
using System;
using System.Collections.Generic;

namespace Protocol.Commands
{
    public class GetDataValuesCommand : BaseCommand
    {
        public List<DataValue> Values { get; private set; }

        /// <summary>
        /// True if there are not enough data to fill the telegram with 10 data packets (echoes). The record contains less packages and the logging is finished.
        /// </summary>
        public bool Less { get; private set; }

        public GetDataValuesCommand(Address address)
        {
            Address = address;
            Command = 'd';
        }

        public GetDataValuesCommand(string response)
            : base(response)
        {
            Values = new List<DataValue>();
        }

        /// <summary>
        /// Values is never cleared, so a second call appends the same packets again.
        /// </summary>
        public void ParseData(char LMODE)
        {
            if (string.IsNullOrEmpty(Data))
            {
                return;
            }

            // Ten packets with 5 byte
            if (LMODE == 'I')
            {
                // In mode 'I' each five-digit packet gives IRMS. For example, 50 characters give
                // ten values with Less false, and 35 give seven with Less true. A length that is
                // not a multiple of five throws at the partial packet.
                for (int i = 0; i < Data.Length; i += 5)
                {
                    Values.Add(new DataValue(System.Convert.ToInt32(Data.Substring(i, 5))));
                }
                Less = (Data.Length / 5) < 10;
            }

            // Ten packets with 6 byte
            if (LMODE == 'C')
            {
                for (int i = 0; i < Data.Length; i += 6)
                {
                    // Each six-character packet splits into PHI and then URMS, leaving IRMS at
                    // zero.
                    Values.Add(new DataValue(
                        System.Convert.ToInt32(Data.Substring(i, 3)),
                        System.Convert.ToInt32(Data.Substring(i + 3, 3))));
                }
                Less = (Data.Length / 6) < 10;
            }

            // Five packets with 11 byte
            if (LMODE == 'A')
            {
                // Mode 'A' packets are 11 characters: IRMS in five digits, then PHI and URMS in
                // three each. Fewer than five packets set Less.
                for (int i = 0; i < Data.Length; i += 11)
                {
                    Values.Add(new DataValue(
                        System.Convert.ToInt32(Data.Substring(i, 5)),
                        System.Convert.ToInt32(Data.Substring(i + 5, 3)),
                        System.Convert.ToInt32(Data.Substring(i + 8, 3))));
                }
                Less = (Data.Length / 11) < 5;
            }
        }
    }

    /// <summary>
    /// Holds one decoded packet; any field the mode does not carry stays zero.
    /// </summary>
    public class DataValue
    {
        public DataValue(int irms)
        {
            IRMS = irms;
        }

        public DataValue(int phi, int urms)
        {
            PHI = phi;
            URMS = urms;
        }

        public DataValue(int irms, int phi, int urms)
        {
            IRMS = irms;
            PHI = phi;
            URMS = urms;
        }

        public int IRMS { get; private set; }
        public int URMS { get; private set; }
        public int PHI { get; private set; }
    }
}
