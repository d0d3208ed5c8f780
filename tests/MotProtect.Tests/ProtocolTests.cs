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
        private static readonly Address Relay = SlaveAddressConverter.ConvertToAddress("ABC123");

        [Fact]
        public void RequestFrameCarriesLengthCrcAndCrLf()
        {
            string frame = new GetInfoCommand(Relay).ToString();

            Assert.EndsWith("\r\n", frame);
            // address 4, letter 1, length 2, CRC 2: no data, so the declared length is 11.
            Assert.Equal(Relay + "i11", frame.Substring(0, 7));
            string crc = new Protocol.Crc.Crc8540().Calc(Relay + "i11").ToString("X2");
            Assert.Equal(crc, frame.Substring(7, 2));
            Assert.Equal(11, frame.Length);
        }

        [Fact]
        public void ReplyIsParsedByItsLetter()
        {
            var reply = new SetTimeValuesCommand(Relay, 0x5F000000, 42) { Command = 't' };
            var parsed = new ResponseFactory().GetResponse(reply.ToString().TrimEnd('\r', '\n'));

            var time = Assert.IsType<GetTimeValuesCommand>(parsed);
            Assert.True(time.ValidCrc8);
            Assert.True(time.ValidLength);
            Assert.Equal(0x5F000000, time.TIME);
            Assert.Equal(42, time.CYCLE);
            Assert.Equal(Relay.ToString(), time.Address.ToString());
        }

        [Fact]
        public void WrongCrcAndWrongLengthAreFlagged()
        {
            string good = new SetTimeValuesCommand(Relay, 1, 2) { Command = 't' }.ToString().TrimEnd('\r', '\n');
            string badCrc = good.Substring(0, good.Length - 2) + (good.EndsWith("00") ? "01" : "00");
            string badLength = good + "0";

            var crcReply = new ResponseFactory().GetResponse(badCrc);
            Assert.False(crcReply.ValidCrc8);
            Assert.True(crcReply.ValidLength);
            var lengthReply = new ResponseFactory().GetResponse(badLength);
            Assert.True(lengthReply.ValidCrc8);
            Assert.False(lengthReply.ValidLength);
            Assert.Null(new ResponseFactory().GetResponse("ABC"));
        }

        [Fact]
        public void SerialNumberAndAddressConvertBothWays()
        {
            Address address = SlaveAddressConverter.ConvertToAddress("XYZ789");

            Assert.Equal("XYZ789", SlaveAddressConverter.ConvertToSerialNumber(address));
            Assert.Null(SlaveAddressConverter.ConvertToAddress("Any MotProtect"));
        }

        [Fact]
        public void UnixTimeConvertsBothWays()
        {
            var time = new DateTime(2026, 12, 13, 10, 20, 30, DateTimeKind.Utc);

            int unix = UnixTimeCoverter.ConvertToUnixTime(time);

            Assert.Equal(1797157230, unix);
            Assert.Equal(time, UnixTimeCoverter.ConvertFromUnixTime(unix).ToUniversalTime());
        }

        [Fact]
        public void RequesterAnswersFromFakeComPort()
        {
            var requester = new Requester(new FakeComPort(new Dictionary<string, string> { { "i", "reply" } }));
            requester.Open();

            Assert.Equal("reply", requester.GetResponse(new GetInfoCommand(Relay).ToString()));
        }
    }
}
