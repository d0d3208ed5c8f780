/*
 * Holds a four-byte slave module address and converts it to and from the four characters that
 * start each command string. Address4 is always the first character and Address1 the last, both
 * when parsing and in ToString, so a parsed address prints back unchanged.
 */
using System;

namespace Protocol
{
    public class Address
    {
        public byte Address1 { get; set; }
        public byte Address2 { get; set; }
        public byte Address3 { get; set; }
        public byte Address4 { get; set; }

        public Address(byte address4, byte address3, byte address2, byte address1) : this()
        {
            Address4 = address4;
            Address3 = address3;
            Address2 = address2;
            Address1 = address1;
        }

        public Address(string address) : this()
        {
            // Each character is cast to a byte, which keeps only its low eight bits; fewer than
            // four characters throws.
            var bytes = address.ToCharArray();
            Address4 = (byte)bytes[0];
            Address3 = (byte)bytes[1];
            Address2 = (byte)bytes[2];
            Address1 = (byte)bytes[3];
        }

        public Address()
        {
        }

        public override string ToString()
        {
            return string.Format("{0}{1}{2}{3}", (Char)(Address4), (Char)(Address3), (Char)(Address2), (Char)(Address1));
        }

    }
}
