// Stand-in for the MotProtect relay (device), written for this project. It reads request frames
// on stdin and writes replies on stdout, both as raw ISO-8859-1 bytes, so that socat can put it
// behind a pty (see start.sh) and the project's own serial code runs unchanged against it.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Protocol;

namespace Relay
{
    public static class Program
    {
        /// <summary>Line speed the reply delay is computed for: 9600 baud, 10 bits a character.</summary>
        private const double CharsPerSecond = 9600 / 10.0;
        private const int MaxFrame = 2048;

        public static int Main(string[] args)
        {
            string serial = args.Length > 0 ? args[0] : "ABC123";
            if (!Regex.IsMatch(serial, "^[A-Z]{3}[0-9]{3}$"))
            {
                Console.Error.WriteLine("relay: serial number must be three capitals and three digits, e.g. ABC123");
                return 2;
            }
            Address address = SlaveAddressConverter.ConvertToAddress(serial);
            var device = new RelayDevice(serial, address);
            // An optional second argument puts the relay's clock that many seconds off the PC's.
            if (args.Length > 1) device.ClockOffset = long.Parse(args[1]) * 100;
            bool debug = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("RELAY_DEBUG"));
            if (debug)
            {
                Console.Error.WriteLine("relay: serial {0}, address {1}", serial, Escape(address.ToString()));
            }

            Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");
            var input = Console.OpenStandardInput();
            var output = Console.OpenStandardOutput();
            var frame = new List<byte>();
            var buffer = new byte[512];
            int count;
            while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    if (buffer[i] != (byte)'\n')
                    {
                        // A runaway line without LF is dropped rather than kept growing.
                        if (frame.Count >= MaxFrame) frame.Clear();
                        frame.Add(buffer[i]);
                        continue;
                    }
                    int length = frame.Count;
                    if (length > 0 && frame[length - 1] == (byte)'\r') length--;
                    string request = latin1.GetString(frame.ToArray(), 0, length);
                    frame.Clear();

                    string reply = device.Handle(request);
                    if (reply != null)
                    {
                        // Answer after the time the request (with CR LF) and the reply take on the line.
                        double seconds = (request.Length + 2 + reply.Length) / CharsPerSecond;
                        Thread.Sleep((int)Math.Ceiling(seconds * 1000));
                        byte[] bytes = latin1.GetBytes(reply);
                        output.Write(bytes, 0, bytes.Length);
                        output.Flush();
                    }
                    if (debug)
                    {
                        Console.Error.WriteLine("{0:HH:mm:ss.fff} <- {1}  -> {2}", DateTime.Now, Escape(request),
                            reply == null ? "(no answer)" : Escape(reply.TrimEnd('\r', '\n')));
                    }
                }
            }
            return 0;
        }

        /// <summary>Shows bytes outside printable ASCII (the address bytes) as \xNN.</summary>
        private static string Escape(string s)
        {
            var sb = new StringBuilder();
            foreach (char c in s)
            {
                if (c >= 0x20 && c < 0x7F) sb.Append(c);
                else sb.AppendFormat("\\x{0:X2}", (int)c);
            }
            return sb.ToString();
        }
    }
}
