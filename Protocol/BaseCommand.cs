using System;
using Protocol.Crc;

namespace Protocol
{
    /// <summary>
    /// Basic command implementation - either a REQUEST or RESPONSE
    /// </summary>
    public class BaseCommand
    {
        private const byte Cr = 0x0D;
        private const byte Lf = 0x0A;

        /// <summary>
        /// Function to calculate the CRC
        /// </summary>
        private ICrc8 _crc8 = new Crc8540();

        public BaseCommand()
        {
        }

        
        /// <summary>
        /// Create a RESPONSE - parse the source string 
        /// </summary>
        /// <param name="response"></param>
        public BaseCommand(string response)
        {
            // Seven characters is the minimum length that holds the address, the command letter
            // and the two length digits. Shorter or null input leaves every property at its
            // default.
            if ((response != null) && (response.Length >= (4 + 1 + 2)))
            {
                //Raw Response, unparsed
                RawData = response;

                //Positions 1 to 4: Adress of slave module (A1 .. A4)
                Address = new Address(response.Substring(0, 4));
                //Position 5: Command letter (c)
                Command = response.Substring(4, 1).ToCharArray()[0];

                //Position 6+7: Length of the command and data (in bytes), L1 * 10 + L2, limits to 4+1+2+1024+2=1033 bytes per command.
                int exLength = System.Convert.ToByte(response.Substring(5, 2));

                // The declared length counts the CR LF terminator (2 characters), which the
                // response is received without.
                ValidLength = response.Length == (exLength - 2);
               
                //Do we have something that is between New command (0x0D 0x0A) and CRC
                var dataFieldLength = exLength - 4 - 1 - 2 - 2 - 2;
                // A declared length below 11 or beyond the received characters leaves Data unset
                // and the CRC invalid.
                if (dataFieldLength >= 0 && 7 + dataFieldLength + 2 <= response.Length)
                {
                    //Position 8 - (9+D): Data (D = L1 * 10 + L2 - 1 - 4 - 2 ≤ 1024)
                    Data = response.Substring(7, dataFieldLength );

                    //Position X: Check sum of the command
                    var sRealCrc8 = response.Substring(7 + dataFieldLength, 2);

                    // The CRC is recomputed from the parsed fields and compared as two uppercase
                    // hex digits.
                    ValidCrc8 = sRealCrc8 == Crc8Str;
                }
            }
        }

        #region Properties
        public Address Address { get; set; }

        public char Command { get; set; }

        public virtual string Data { get; set; }

        public string RawData { get; set; }

        public bool ValidCrc8 { get; private set; }

        public bool ValidLength { get; private set; }

        public byte Crc8
        {
            get
            {
                // The CRC covers the address, the command letter, Length as plain decimal and the
                // data, but not CR LF. A Length below 10 is written here without the leading zero
                // that ToString adds.
                return _crc8.Calc(string.Format("{0}{1}{2}{3}", Address, Command, Length, Data));
            }
        }

        private string Crc8Str
        {
            get
            {
                return Crc8.ToString("X2");
            }
        }

        public byte Length
        {
            get 
            {
                int len = 0;
                if (Data != null)
                {
                    len = Data.Length;
                }
                // Length is the data length plus 11. Convert.ToByte throws once the data is longer
                // than 244 characters.
                return System.Convert.ToByte(
                    7 /* A0..A4, C1..C2, CRC1..CRC2 */ +
                    len /* Data */ + 
                    2 /* CR LF */ +
                    1 /* 1 based offset because we have to add the length byte itself */ +
                    1 /* if return == \0 return 1 */
                    );
            }
        }
        #endregion

        public override string ToString()
        {
            if (Data!= null)
            {
                // Length is written as at least two digits, followed by the CRC as two uppercase
                // hex digits and then CR LF.
                return string.Format("{0}{1}{2:D2}{3}{4:X2}{5}{6}", Address, Command, Length, Data,
                    Crc8, (char)Cr, (char)Lf);
                
            }
            else
            {
                return string.Format("{0}{1}{2:D2}{3:X2}{4}{5}", Address, Command, Length,
                    Crc8, (char)Cr, (char)Lf);
            }
        }
    }
}
