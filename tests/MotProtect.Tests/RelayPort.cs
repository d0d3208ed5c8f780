/*
 * GetResponse parses each incoming line with BaseCommand, logs it in Sent, and picks an answer
 * from queued replies, the last answer, or Data. The constructor seeds Data with the data sections
 * of Set command objects, so get answers have the same format those classes write. Open and Close
 * do nothing.
 */
using System;
using System.Collections.Generic;
using Communication;
using Protocol;
using Protocol.Commands;

namespace MotProtect.Tests
{
    /// <summary>
    /// Test port that answers like a relay from frames built with the Protocol classes: a set
    /// letter stores its data for the get letter and is answered OK; queued replies come first.
    /// </summary>
    public class RelayPort : IComPort
    {
        public static readonly Address Relay = SlaveAddressConverter.ConvertToAddress("ABC123");

        /// <summary>
        /// Keyed by the lowercase get letter. Each value holds only the data section, without
        /// address, length or CRC.
        /// </summary>
        public readonly Dictionary<char, string> Data = new Dictionary<char, string>();
        public readonly Dictionary<char, Queue<string>> Replies = new Dictionary<char, Queue<string>>();
        /// <summary>
        /// Holds each request's letter followed by its data.
        /// </summary>
        public readonly List<string> Sent = new List<string>();
        /// <summary>
        /// The answer that 'r' repeats. It stays null until something is answered, and is set to
        /// null when an unknown letter is asked for.
        /// </summary>
        private string _last;

        /// <summary>
        /// A relay with its clock on the PC's, a 15 A delta motor and one stored log.
        /// </summary>
        public RelayPort()
        {
            // Uses the PC's local clock, so the relay time starts in step with it.
            int now = UnixTimeCoverter.ConvertToUnixTime(DateTime.Now);
            Data['i'] = "MotProtectABC12310010600001234";
            Data['t'] = new SetTimeValuesCommand(Relay, now, 0).Data;
            Data['m'] = new SetMotorValuesCommand(Relay, 75, 400, 150, 1, 850, 90, 'D').Data;
            Data['f'] = new SetFrequencyConfigCommand(Relay, 100, 2000, 'S').Data;
            Data['o'] = new SetShutoffConfigCommand(Relay, 300, 75, 150, 10, 'E').Data;
            Data['w'] = new SetWarningConfigCommand(Relay, 200, 75, 90, 2, 'E').Data;
            Data['l'] = new SetLoggingConfigCommand(Relay, 'N', 'I', 'I', 0, 125, 1, 1, 3, 2).Data;
            Data['g'] = "0010010040000036";
            // The state time is one minute before the relay clock.
            Data['s'] = new SetStateCommand(Relay, 1, now - 60, 0).Data;
        }

        /// <summary>
        /// CR LF is trimmed so the result matches what GetResponse returns. With no address given,
        /// Relay is used.
        /// </summary>
        public static string Frame(char command, string data, Address address = null)
        {
            var frame = new BaseCommand { Address = address ?? Relay, Command = command, Data = data };
            return frame.ToString().TrimEnd('\r', '\n');
        }

        public void Queue(char request, string reply)
        {
            if (!Replies.ContainsKey(request))
            {
                Replies[request] = new Queue<string>();
            }
            Replies[request].Enqueue(reply);
        }

        public string GetResponse(string text)
        {
            var request = new BaseCommand(text.TrimEnd('\r', '\n'));
            Sent.Add(request.Command + request.Data);
            char letter = request.Command;
            // A queued reply comes first for any letter. An uppercase letter answered this way
            // stores no data.
            if (Replies.ContainsKey(letter) && Replies[letter].Count > 0)
            {
                _last = Replies[letter].Dequeue();
            }
            else if (letter == 'r')
            {
                // Returns the previous answer without changing it, even though 'r' itself was
                // already logged in Sent.
                return _last;
            }
            else if (char.IsUpper(letter))
            {
                // For example, 'T' replaces Data['t'], so the next 't' returns the new value.
                Data[char.ToLower(letter)] = request.Data;
                _last = Frame('*', "");
            }
            else
            {
                // Letters with no stored data get null.
                _last = Data.ContainsKey(letter) ? Frame(letter, Data[letter]) : null;
            }
            return _last;
        }

        public void Open()
        {
        }

        public void Close()
        {
        }
    }
}
