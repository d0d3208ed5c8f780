using System.Text;

namespace Protocol
{
    /// <summary>
    /// Implementation taken from original Matlab code
    /// </summary>
    public static class SlaveAddressConverter
    {
        /// <summary>
        /// Byte packing method
        /// </summary>
        /// <param name="address">Address</param>
        /// <returns></returns>
        public static string ConvertToSerialNumber(Address address)
        {
            // The bytes go in reverse order, Address4 first, which is the order the address is
            // sent in on the wire.
            byte[] add = new byte[4] { address.Address4, address.Address3, address.Address2, address.Address1 };
            byte[] ser = new byte[6];
            // The first three characters carry 5, 5 and 5 bits offset by 65, so they are capital
            // letters. The last three carry 4, 4 and 4 bits offset by 48, so they are digits, or
            // characters just above '9' for values 10 to 15.
            ser[0] = (byte)(((add[0] >> 2) & 31) + 65);
            ser[1] = (byte)(((add[0] << 3) & 24) + ((add[1] >> 4) & 7) + 65);
            ser[2] = (byte)(((add[1] << 1) & 30) + ((add[2] >> 6) & 1) + 65);
            ser[3] = (byte)(((add[2] >> 2) & 15) + 48);
            ser[4] = (byte)(((add[2] << 2) & 12) + ((add[3] >> 5) & 3) + 48);
            ser[5] = (byte)(((add[3] >> 1) & 15) + 48);
            return Encoding.GetEncoding("ISO-8859-1").GetString(ser);
        }

        /// <summary>
        /// Byte unpacking method
        /// </summary>
        /// <param name="ser"></param>
        /// <returns></returns>
        public static Address ConvertToAddress(string ser)
        {
            // Anything other than exactly six characters gives null rather than throwing.
            if ((string.IsNullOrEmpty(ser)) || (ser.Length != 6))
            {
                return null;
            }
            byte[] s = Encoding.GetEncoding("ISO-8859-1").GetBytes(ser);
            // Positions 3 to 5 carry their value offset by 48, as ConvertToSerialNumber writes
            // them: a digit gives its decimal value, the characters just above '9' give 10 to 15.
            s[3] = (byte)(s[3] - 48);
            s[4] = (byte)(s[4] - 48);
            s[5] = (byte)(s[5] - 48);
            byte[] add = new byte[4];
            // Adding 128 sets the high bit in every address byte. ConvertToSerialNumber masks that
            // bit out, so the two methods round-trip only for addresses whose bytes have it set.
            add[0] = (byte)(((s[0] - 65) << 2) + ((s[1] - 65) >> 3) + 128);
            add[1] = (byte)((((s[1] - 65) & 7) << 4) + (((s[2] - 65) & 30) >> 1) + 128);
            add[2] = (byte)((((s[2] - 65) & 1) << 6) + (s[3] << 2) + (s[4] >> 2) + 128);
            add[3] = (byte)(((s[4] & 3) << 5) + (s[5] << 1) + 128);

            return new Address(add[0], add[1], add[2], add[3]);
        }
    }
}
