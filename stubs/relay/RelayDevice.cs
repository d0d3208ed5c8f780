// Stand-in for the MotProtect relay (device), written for this project: the relay's state and
// its answers to one request frame each, built with the Protocol command classes.
using System;
using System.Collections.Generic;
using System.Text;
using Protocol;
using Protocol.Commands;

namespace Relay
{
    /// <summary>
    /// All times are kept in 10 ms steps since 1970-01-01 UTC (Unix seconds * 100 + cycle).
    /// </summary>
    public class RelayDevice
    {
        private const string Hardware = "1.0";
        private const string Software = "2.1";
        /// <summary>An online read pointer further behind the clock than this gives error 9.</summary>
        private const long MaxBehind = 60 * 100;
        /// <summary>Log memory in KiB.</summary>
        private const int Memory = 512;
        private static readonly string Broadcast = new Address(223, 223, 223, 223).ToString();

        /// <summary>Data length of each set request; another length is answered with error 4.</summary>
        private static readonly Dictionary<char, int> SetDataLength = new Dictionary<char, int>
        {
            { 'T', 10 }, { 'M', 21 }, { 'F', 11 }, { 'O', 18 }, { 'W', 18 }, { 'L', 25 }, { 'S', 13 },
        };

        private readonly string _serial;
        private readonly Address _address;
        private readonly string _addressText;
        private readonly DateTime _started = DateTime.UtcNow;
        private long _clockOffset;

        /// <summary>The relay's clock less the PC's, in 10 ms steps.</summary>
        public long ClockOffset
        {
            set { _clockOffset = value; }
        }

        private SetMotorValuesCommand _motor;
        private SetFrequencyConfigCommand _frequency;
        private SetShutoffConfigCommand _shutoff;
        private SetWarningConfigCommand _warning;
        private SetLoggingConfigCommand _logging;

        /// <summary>Start times of the stored logs, numbered from _firstLog.</summary>
        private readonly List<long> _logStarts = new List<long>();
        private int _firstLog = 1;
        /// <summary>Log the read pointer is in (0 = online log) and the time of its next sample.</summary>
        private int _actLog;
        private long _pointer;
        private string _lastReply;

        public RelayDevice(string serial, Address address)
        {
            _serial = serial;
            _address = address;
            _addressText = address.ToString();

            // 7.5 kW, 400 V, 15.0 A, no current transformer, cos phi 0.85, efficiency 0.90, delta.
            _motor = new SetMotorValuesCommand(address, 75, 400, 150, 1, 850, 90, 'D');
            // PPAMP 130.0 (= 250 kHz / 1923 Hz) as the profile shows it, FMAX 1923 Hz, 16-pulse counter.
            _frequency = new SetFrequencyConfigCommand(address, 1300, 1923, 'N');
            // Shutoff at 18.0 A, pot range 0.5..1.5 x In (7.5..22.5 A), hold 500 ms, fixed level.
            _shutoff = new SetShutoffConfigCommand(address, 180, 75, 225, 50, 'D');
            // Warning at 16.5 A, same pot range, hold 200 ms.
            _warning = new SetWarningConfigCommand(address, 165, 75, 225, 20, 'D');

            // Overwrite off, current, cos phi and voltage logged, trigger on rising current at
            // 17.0 A, no external input, hold 500 ms, a sample every 50 ms, 100 samples before and
            // 253 after the trigger.
            _logging = new SetLoggingConfigCommand(address, 'N', 'A', 'I', 0, 170, 50, 5, 100, 253);

            long now = Now();
            foreach (int secondsAgo in new[] { 2 * 3600, 50 * 60, 10 * 60 })
            {
                _logStarts.Add(Align(now - secondsAgo * 100L));
            }
            _pointer = Align(now);
        }

        /// <summary>
        /// Answers one frame given without its CR LF; null means no answer.
        /// </summary>
        public string Handle(string frame)
        {
            if (frame.Length < 4 + 1 + 2 + 2) return null;
            string to = frame.Substring(0, 4);
            char letter = frame[4];
            bool own = to == _addressText;
            if (!own && !(to == Broadcast && letter == 'i')) return null;
            if (!IsIntact(frame)) return own ? Remember(Error('2')) : null;
            if (letter == 'r') return _lastReply;

            int expected;
            string data = frame.Substring(7, frame.Length - 9);
            if (SetDataLength.TryGetValue(letter, out expected) && data.Length != expected)
            {
                return Remember(Error('4'));
            }
            try
            {
                return Remember(Answer(letter, frame));
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException)
            {
                return Remember(Error('4'));
            }
        }

        private string Answer(char letter, string frame)
        {
            long now = Now();
            switch (letter)
            {
                case 'i':
                    return Reply('i', "MotProtect" + _serial + Hardware + Software + OperatingTime());
                case 'B':
                    return Ok();
                case 't':
                    return Reply('t', new SetTimeValuesCommand(_address, (int)(now / 100), (int)(now % 100)).Data);
                case 'T':
                    var time = new GetTimeValuesCommand(frame);
                    _clockOffset += time.TIME * 100L + time.CYCLE - now;
                    return Ok();
                case 'm':
                    return Reply('m', _motor.Data);
                case 'M':
                    var m = new GetMotorValuesCommand(frame);
                    return Store(ref _motor, new SetMotorValuesCommand(_address, m.POWER, m.VOLT, m.CURR, m.EXTCT, m.COSP, m.ETA, m.SDS));
                case 'f':
                    return Reply('f', _frequency.Data);
                case 'F':
                    var f = new GetFrequencyConfigCommand(frame);
                    return Store(ref _frequency, new SetFrequencyConfigCommand(_address, f.PPAMP, f.FMAX, f.FMODE));
                case 'o':
                    return Reply('o', _shutoff.Data);
                case 'O':
                    var o = new GetShutoffConfigCommand(frame);
                    return Store(ref _shutoff, new SetShutoffConfigCommand(_address, o.LEVEL, o.MINPOT, o.MAXPOT, o.HOLDT, o.DISPOT));
                case 'w':
                    return Reply('w', _warning.Data);
                case 'W':
                    var w = new GetShutoffConfigCommand(frame);
                    return Store(ref _warning, new SetWarningConfigCommand(_address, w.LEVEL, w.MINPOT, w.MAXPOT, w.HOLDT, w.DISPOT));
                case 'l':
                    return Reply('l', _logging.Data);
                case 'L':
                    var l = new GetLoggingConfigCommand(frame);
                    if ("ICA".IndexOf(l.LMODE) < 0) return Error('5');
                    if (l.DIST < 1) return Error('7');
                    string reply = Store(ref _logging, new SetLoggingConfigCommand(_address, l.WMODE, l.LMODE, l.TRISC,
                        l.TRIEXT, l.TRIG, l.THOLD, l.DIST, l.PRE, l.POST));
                    if (reply[4] == '*')
                    {
                        // A new logging set-up clears the stored logs and restarts the online log.
                        _logStarts.Clear();
                        _firstLog = 1;
                        _actLog = 0;
                        _pointer = Align(now);
                    }
                    return reply;
                case 'g':
                    return Reply('g', string.Format("{0:D3}{1:D3}{2:D5}{3:D5}", _logStarts.Count, _firstLog, Memory, FreeMemory()));
                case 's':
                    return Reply('s', new SetStateCommand(_address, _actLog, (int)(_pointer / 100), (int)(_pointer % 100)).Data);
                case 'S':
                    return SetPointer(new GetStateCommand(frame), now);
                case 'd':
                    return DataValues(now);
                default:
                    return Error('1');
            }
        }

        /// <summary>
        /// The length field must equal the frame length plus CR LF, and the CRC must match.
        /// </summary>
        private static bool IsIntact(string frame)
        {
            char l1 = frame[5], l2 = frame[6];
            if (l1 < '0' || l1 > '9' || l2 < '0' || l2 > '9') return false;
            int declared = (l1 - '0') * 10 + (l2 - '0');
            return declared == frame.Length + 2 && new BaseCommand(frame).ValidCrc8;
        }

        private string SetPointer(GetStateCommand state, long now)
        {
            long time = state.TIMEP * 100L + state.CYCLEP;
            if (state.ACTLOG == 0)
            {
                // Time 0,0 on the online log means "from now".
                _actLog = 0;
                _pointer = Align(time == 0 ? now : time);
                return Ok();
            }
            int index = state.ACTLOG - _firstLog;
            if (index < 0 || index >= _logStarts.Count) return Error('4');
            long start = _logStarts[index];
            long end = start + (long)LogSamples * _logging.DIST;
            _actLog = state.ACTLOG;
            // Time 0,0 selects the log's start; another time is put on the log's sample grid.
            _pointer = time == 0 ? start : start + Math.Max(0, Math.Min(end, time) - start) / _logging.DIST * _logging.DIST;
            return Ok();
        }

        /// <summary>
        /// Samples from the read pointer on, at most one full telegram (10 packets, 5 in mode A);
        /// fewer mean the online log has caught up with the clock or a stored log has ended.
        /// </summary>
        private string DataValues(long now)
        {
            char mode = _logging.LMODE;
            int dist = _logging.DIST;
            int full = mode == 'A' ? 5 : 10;
            long logStart = 0;
            long available;
            if (_actLog == 0)
            {
                if (now - _pointer > MaxBehind) return Error('9');
                // A sample is there once its 10 ms x DIST interval is over.
                available = now > _pointer ? (now - _pointer) / dist : 0;
            }
            else
            {
                logStart = _logStarts[_actLog - _firstLog];
                long end = logStart + (long)LogSamples * dist;
                available = Math.Max(0, (end - _pointer) / dist);
            }

            int count = (int)Math.Min(full, available);
            // A stored log's last telegram is kept short: the app reads on until a short one.
            if (_actLog != 0 && available == full) count = full - 1;
            int ratio = Math.Max(1, _motor.EXTCT);
            var data = new StringBuilder();
            for (int k = 0; k < count; k++)
            {
                long t = _pointer + (long)k * dist;
                double amps = Load(t);
                if (_actLog != 0) amps += Surge(t - logStart);
                double x = amps / Nominal;
                // Heavier load gives a smaller angle and a slightly lower voltage.
                int phi = Clamp(Math.Round(36 - 6 * (x - 0.75) + 0.8 * Math.Sin(t / 1300.0)), 0, 89);
                int volt = _motor.VOLT > 0 ? _motor.VOLT : 400;
                int urms = Clamp(Math.Round(volt + 3 * Math.Sin(2 * Math.PI * t / 6000.0) - 4 * (x - 0.75) + Noise(t) * 20), 0, 999);
                int irms = Clamp(Math.Round(amps * 10 / ratio), 0, 99999);
                if (mode == 'I') data.AppendFormat("{0:D5}", irms);
                else if (mode == 'C') data.AppendFormat("{0:D3}{1:D3}", phi, urms);
                else data.AppendFormat("{0:D5}{1:D3}{2:D3}", irms, phi, urms);
            }
            _pointer += (long)count * dist;
            return Reply('d', data.ToString());
        }

        /// <summary>Rated current in A (primary side).</summary>
        private double Nominal
        {
            get { return _motor.CURR > 0 ? _motor.CURR / 10.0 : 15.0; }
        }

        /// <summary>
        /// Motor current in A at a time: a slow swell, a faster ripple, a 8 s load step every 45 s
        /// (peaking between the warning and shutoff levels) and a little noise.
        /// </summary>
        private double Load(long t)
        {
            double s = t / 100.0;
            double x = 0.72 + 0.12 * Math.Sin(2 * Math.PI * s / 20) + 0.04 * Math.Sin(2 * Math.PI * s / 3.3 + 1);
            double phase = s % 45;
            if (phase >= 20 && phase < 28) x += 0.3;
            return Nominal * (x + Noise(t));
        }

        /// <summary>Extra current in a stored log: a jump at the trigger (sample PRE) that dies away.</summary>
        private double Surge(long sinceStart)
        {
            long sinceTrigger = sinceStart - (long)_logging.PRE * _logging.DIST;
            return sinceTrigger < 0 ? 0 : Nominal * (0.1 + 0.5 * Math.Exp(-sinceTrigger / 150.0));
        }

        /// <summary>Repeatable noise within +-0.01 for a time.</summary>
        private static double Noise(long t)
        {
            unchecked
            {
                uint h = (uint)t * 2654435761u;
                h ^= h >> 15;
                h *= 2246822519u;
                h ^= h >> 13;
                return (h % 2001) / 100000.0 - 0.01;
            }
        }

        private int LogSamples
        {
            get { return _logging.PRE + _logging.POST; }
        }

        private int FreeMemory()
        {
            int perSample = _logging.LMODE == 'A' ? 4 : 2;
            return Math.Max(0, Memory - _logStarts.Count * LogSamples * perSample / 1024);
        }

        /// <summary>Operating time: minutes, 8 decimal digits.</summary>
        private string OperatingTime()
        {
            return (48213 + (long)(DateTime.UtcNow - _started).TotalMinutes).ToString("D8");
        }

        /// <summary>Device clock: the PC clock plus the offset T has set.</summary>
        private long Now()
        {
            return (DateTime.UtcNow.Ticks - 621355968000000000L) / 100000L + _clockOffset;
        }

        /// <summary>Puts a time on the sample grid (a multiple of DIST x 10 ms).</summary>
        private long Align(long t)
        {
            long dist = _logging.DIST;
            return t - (((t % dist) + dist) % dist);
        }

        private static int Clamp(double value, int min, int max)
        {
            return (int)Math.Max(min, Math.Min(max, value));
        }

        private string Store<T>(ref T field, T value) where T : BaseCommand
        {
            // A value too wide for its field would shift the reply's layout.
            int expected;
            if (SetDataLength.TryGetValue(char.ToUpper(value.Command), out expected) && value.Data.Length != expected)
            {
                return Error('4');
            }
            field = value;
            return Ok();
        }

        private string Reply(char letter, string data)
        {
            return new BaseCommand { Address = _address, Command = letter, Data = data }.ToString();
        }

        private string Ok()
        {
            return Reply('*', "");
        }

        private string Error(char code)
        {
            return Reply('?', code.ToString());
        }

        private string Remember(string reply)
        {
            _lastReply = reply;
            return reply;
        }
    }
}
