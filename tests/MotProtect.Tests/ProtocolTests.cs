/*
 * Tests of the relay frame format and of reply parsing. Frames built by the command classes are
 * turned into text, given back to ResponseFactory, and checked field by field. Other tests damage
 * the CRC or the length and check the validity flags. The rest check the serial number to Address
 * conversion both ways, the Unix time conversion, and that Requester passes a request to an
 * IComPort and returns its answer.
 */
using System;
using System.Collections.Generic;
using Communication;
using Protocol;
using Protocol.Commands;
using Xunit;

namespace MotProtect.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// Every test uses this one address, built from a six-character serial number.
        /// </summary>
        private static readonly Address Relay = SlaveAddressConverter.ConvertToAddress("ABC123");

        [Fact]
        public void RequestFrameCarriesLengthCrcAndCrLf()
        {
            string frame = new GetInfoCommand(Relay).ToString();

            Assert.EndsWith("\r\n", frame);
            // address 4, letter 1, length 2, CRC 2: no data, so the declared length is 11.
            Assert.Equal(Relay + "i11", frame.Substring(0, 7));
            // The CRC covers the address, the letter and the length, and is written as two
            // uppercase hex digits.
            string crc = new Protocol.Crc.Crc8540().Calc(Relay + "i11").ToString("X2");
            Assert.Equal(crc, frame.Substring(7, 2));
            // Nine characters plus CR LF make 11, so the declared length counts the line end too.
            Assert.Equal(11, frame.Length);
        }

        [Fact]
        public void ReplyIsParsedByItsLetter()
        {
            // Changing the letter to 't' makes the set frame look like a reply to a time request,
            // so the factory picks the class from the letter alone.
            var reply = new SetTimeValuesCommand(Relay, 0x5F000000, 42) { Command = 't' };
            // The line end is trimmed, as for a received line, yet ValidLength still holds.
            var parsed = new ResponseFactory().GetResponse(reply.ToString().TrimEnd('\r', '\n'));

            var time = Assert.IsType<GetTimeValuesCommand>(parsed);
            Assert.True(time.ValidCrc8);
            Assert.True(time.ValidLength);
            Assert.Equal(0x5F000000, time.TIME);
            Assert.Equal(42, time.CYCLE);
            Assert.Equal(Relay.ToString(), time.Address.ToString());
        }

        [Fact]
        public void ReplyWithASetLetterIsParsedByItsLetter()
        {
            var factory = new ResponseFactory();
            // Each frame is fed back as if it were a reply. It must give the same class, valid
            // flags and identical text when serialized again.
            BaseCommand[] sent =
            {
                new SetMotorValuesCommand(Relay, 75, 400, 150, 1, 850, 90, 'D'),
                new SetFrequencyConfigCommand(Relay, 1300, 1923, 'N'),
                new SetShutoffConfigCommand(Relay, 180, 75, 225, 50, 'D'),
                new SetWarningConfigCommand(Relay, 165, 75, 225, 20, 'D'),
                new SetLoggingConfigCommand(Relay, 'N', 'A', 'I', 0, 170, 50, 5, 100, 253),
                new SetStateCommand(Relay, 1, 0x5F000000, 42),
                new SetTimeValuesCommand(Relay, 0x5F000000, 42),
                new SetEEPROMValueCommand(Relay, 0x10, 0x1234),
                new BootCommand(Relay),
                new RequestRetransmissonCommand(Relay),
            };

            var replies = new List<BaseCommand>();
            foreach (BaseCommand command in sent)
            {
                BaseCommand reply = factory.GetResponse(command.ToString().TrimEnd('\r', '\n'));
                Assert.IsType(command.GetType(), reply);
                Assert.True(reply.ValidCrc8 && reply.ValidLength);
                Assert.Equal(command.ToString(), reply.ToString());
                replies.Add(reply);
            }
            // These spot checks show the fields are really parsed from the data, not only echoed
            // back by ToString.
            Assert.Equal(150, ((SetMotorValuesCommand)replies[0]).CURR);
            Assert.Equal(165, ((SetWarningConfigCommand)replies[3]).LEVEL);
            Assert.Equal(0x5F000000, ((SetStateCommand)replies[5]).TIMEP);
            Assert.Equal(0x1234, ((SetEEPROMValueCommand)replies[7]).EEVAL);
        }

        [Fact]
        public void WrongCrcAndWrongLengthAreFlagged()
        {
            string good = new SetTimeValuesCommand(Relay, 1, 2) { Command = 't' }.ToString().TrimEnd('\r', '\n');
            // The last two characters are the CRC. Choosing "00" or "01", whichever differs, makes
            // sure the CRC is wrong while the length still matches.
            string badCrc = good.Substring(0, good.Length - 2) + (good.EndsWith("00") ? "01" : "00");
            // One extra character breaks only the length check. The CRC still validates.
            string badLength = good + "0";

            var crcReply = new ResponseFactory().GetResponse(badCrc);
            Assert.False(crcReply.ValidCrc8);
            Assert.True(crcReply.ValidLength);
            var lengthReply = new ResponseFactory().GetResponse(badLength);
            Assert.True(lengthReply.ValidCrc8);
            Assert.False(lengthReply.ValidLength);
            // Text shorter than a frame header gives null rather than a command.
            Assert.Null(new ResponseFactory().GetResponse("ABC"));

            // A length beyond the received characters, or below the 11 of an empty frame.
            foreach (string cut in new[] { good.Substring(0, 9), Relay + "t05" })
            {
                var cutReply = new ResponseFactory().GetResponse(cut);
                Assert.False(cutReply.ValidLength || cutReply.ValidCrc8);
            }
        }

        [Fact]
        public void SerialNumberAndAddressConvertBothWays()
        {
            Address address = SlaveAddressConverter.ConvertToAddress("XYZ789");

            Assert.Equal("XYZ789", SlaveAddressConverter.ConvertToSerialNumber(address));
            // A 4-bit field of 10 to 15 gives a character just above '9'.
            var wide = new Address(0x80, 0x80, 0x80, 0x9E);
            // Three 0x80 bytes read back as "AAA", and the last byte gives "00?".
            Assert.Equal("AAA00?", SlaveAddressConverter.ConvertToSerialNumber(wide));
            Assert.Equal(wide.ToString(), SlaveAddressConverter.ConvertToAddress("AAA00?").ToString());
            // Text that is not a serial number gives null.
            Assert.Null(SlaveAddressConverter.ConvertToAddress("Any MotProtect"));
        }

        [Fact]
        public void UnixTimeConvertsBothWays()
        {
            var time = new DateTime(2026, 12, 13, 10, 20, 30, DateTimeKind.Utc);

            int unix = UnixTimeCoverter.ConvertToUnixTime(time);

            Assert.Equal(1797157230, unix);
            // The result is converted back to UTC before it is compared with the input.
            Assert.Equal(time, UnixTimeCoverter.ConvertFromUnixTime(unix).ToUniversalTime());
        }

        [Fact]
        public void RequesterAnswersFromFakeComPort()
        {
            // The port maps "i", the letter of GetInfoCommand, to a fixed answer, which Requester
            // must return unchanged.
            var requester = new Requester(new FakeComPort(new Dictionary<string, string> { { "i", "reply" } }));
            requester.Open();

            Assert.Equal("reply", requester.GetResponse(new GetInfoCommand(Relay).ToString()));
        }
    }
}
