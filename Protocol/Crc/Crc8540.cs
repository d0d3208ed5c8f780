/*
 * Computes an 8-bit CRC over a string's ISO-8859-1 bytes, starting from 0xFF and folding in each
 * byte in turn. BaseCommand prints the result as two uppercase hex digits and compares it with a
 * reply's checksum.
 */
using System.Text;

namespace Protocol.Crc
{
    public class Crc8540 : ICrc8
    {
        /// <summary>
        /// Runs eight rounds over the combined byte. Each round shifts right and XORs 0x8C when the
        /// bit shifted out was 1.
        /// </summary>
        private byte CRC8(byte val, byte crc)
        {
            byte index = 8;
            crc ^= val;
            do{
                if ((crc & 1) == 1)
                {
                    crc >>= 1;
                    crc ^= 0x8C;
                }
                else
                {
                    crc>>=1;
                }
            } while (--index != 0);
            return crc;
        }

        public byte Calc(string value)
        {
            var values = Encoding.GetEncoding("ISO-8859-1").GetBytes(value);
            byte crc8 = 0xFF;
            foreach (var code in values)
            {
                crc8 = CRC8(code, crc8);
            }
            return crc8;
        }
    }
}
