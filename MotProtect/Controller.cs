/*
 * Talks to a motor-protection device and keeps its model files on disk. Requests go out as strings
 * through the Requester, and replies come back through the ResponseFactory as BaseCommand objects.
 * GetInfo must succeed first: it stores the connected device in _motProtectDevice, and almost
 * every later device call throws NotConnectedException until then. SendCommand handles retries,
 * error replies, the confirmation window and address checks for the upload, download, time and log
 * methods. Those methods also convert between model values and the device's scaled integers.
 * Profiles, motors and logging configurations are read and written as XML in folders created by
 * the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Communication;

using MotProtect.Exceptions;
using MotProtect.Model;
using MotProtect.Ui;
using Protocol;
using Protocol.Commands;
 

namespace MotProtect
{
    public class Controller
	{
        private Requester _requester;
        private ResponseFactory _responseFactory;

        /// <summary>
        /// Set only by GetInfo and null until then. Its Address is sent with every later command
        /// and is also used by checkResponseAddress to accept or reject replies.
        /// </summary>
        private MotProtectDevice _motProtectDevice;
        /// <summary>
        /// Supplies Attempts, AttemptsAfterError and ShowErrorsConsole to GetDevices, SendCommand
        /// and getResponse.
        /// </summary>
        private Const _cfg;
        /// <summary>
        /// Optional; every use is null-checked, so a controller without a window retries silently
        /// and never asks about moving the connection.
        /// </summary>
        private IConfirmationWindow _confirmationWindow;
        private DataCommandHelper _dataCommandHelper;
        private DebugComPort _debugComPort;
        /// <summary>
        /// Chains to the two-argument constructor first, so the working folders exist before the
        /// configuration, window and data helper are stored. The helper receives this controller.
        /// </summary>
        public Controller(Requester requester, ResponseFactory responseFactory, Const cfg, IConfirmationWindow confirmationWindow, DebugComPort debugComPort )
            : this(requester, responseFactory)
        {
            this._cfg = cfg;
            this._confirmationWindow = confirmationWindow;
            this._debugComPort = debugComPort;
            this._dataCommandHelper = new DataCommandHelper(this, cfg);
        }

        /// <summary>
        /// Creates the four folders relative to the current working directory; createDirectory
        /// leaves any folder that already exists untouched.
        /// </summary>
        public Controller(Requester requester, ResponseFactory responseFactory)
        {
            this._requester = requester;
            this._responseFactory = responseFactory;
            
            createDirectory(".\\Profiles");
            createDirectory(".\\Logs");
            createDirectory(".\\Motors");
            createDirectory(".\\Configurations");

        }

        /// <summary>
        /// Broadcasts GI up to _cfg.Attempts times and returns the first reply the factory can
        /// parse. Unlike SendCommand, it checks no CRC, length or address, and it does not set
        /// _motProtectDevice. With Attempts at zero it sends nothing and returns null.
        /// </summary>
        public BaseCommand GetDevices()
        {
            BaseCommand resp;
            for (int i = 0; i < _cfg.Attempts; i++)
            {
                var command = new GetInfoCommand(Const.BroadCastAddress);
                string s = _requester.GetResponse(command.ToString());
                resp = _responseFactory.GetResponse(s);
                if (resp != null)
                {
                    return resp;
                }
            }
            return null;
        }

        /// <summary>
        /// Выполняет запрос к устройству - GI
        /// </summary>
        /// <returns>Информация о устройстве</returns>
        public BaseCommand GetInfo(Address address)
        {
            var command = new GetInfoCommand(address);
            // A single try through getResponse, without SendCommand's retries or error handling.
            var resp = getResponse(command);

            if (resp != null)
            {
                // The address is taken from the reply, not from the request. A new device object
                // replaces any earlier one, which also drops its cached profile.
                _motProtectDevice = new MotProtectDevice { Address = resp.Address };
            }

            return resp;
        }

        /// <summary>
        /// Returns the first reply with valid CRC, valid length and the expected address, or null
        /// once the first reply and the replies to _cfg.AttemptsAfterError resends are used up.
        /// </summary>
        public BaseCommand SendCommand(BaseCommand command)
        {
            BaseCommand response = getResponse(command);
            for (int i = 0; i <= _cfg.AttemptsAfterError; i++)
            {
                // A reply that parsed but failed CRC or length falls through with response still
                // non-null, so the next pass asks for retransmission instead of resending the
                // command.
                if (response != null && response.ValidCrc8 && response.ValidLength)
                {
                    if (_confirmationWindow != null)
                    {
                        _confirmationWindow.CloseWindow();
                    }

                    var errorCommand = response as ErrorCommand;
                    if (errorCommand != null)
                    {
                        // Error code '2' is retried: clearing response makes the next pass resend
                        // the original command. Any other error reply stops at once with an
                        // ErrorException carrying that reply.
                        if (errorCommand.ERR == '2')
                        {
                            response = null;
                        }
                        else
                        {
                            throw new ErrorException(errorCommand);
                        }
                    }
                    else if (checkResponseAddress(response))
                    {
                        return response;
                    }
                }
                // The reply to the last resend has been checked; no further resend is made.
                if (i == _cfg.AttemptsAfterError)
                {
                    break;
                }

                // The 100 ms pause applies only from the fourth pass on (i = 3), so early retries
                // go out immediately.
                if (i > 2)
                {
                    Thread.Sleep(100);
                }
                // The window appears only once a resend is already under way, that is from the
                // second pass on.
                if (i > 0 && _confirmationWindow != null)
                {
                    _confirmationWindow.ShowWindow();
                }
                // Data-value requests are never retried: the first failed check throws
                // DataLostException. Repeating the request could return a different block.
                if (command is GetDataValuesCommand)
                {
                    throw new DataLostException();
                }
                if (response == null)
                {
                    response = getResponse(command);
                }
                else
                {
                    response = getResponse(new RequestRetransmissonCommand(command.Address));
                }
                // Checked after each resend, so a cancel takes effect before the next reply is
                // examined. With AttemptsAfterError = 2 there are at most three sends: the first
                // plus the resends on passes 0 and 1.
                if (_confirmationWindow != null && _confirmationWindow.IsCloseClicked)
                {
                    _confirmationWindow.CloseWindow();
                    throw new CanceledByUserException();
                }
            }
            // Reached only when every attempt failed; the window is closed so it does not stay
            // open after the null return.
            if (_confirmationWindow != null)
            {
                _confirmationWindow.CloseWindow();
            }

            return null;
        }

        /// <summary>
        /// Compares addresses as strings. Before GetInfo has stored a device, any address is
        /// accepted. On a mismatch the user may be asked to move the connection; agreeing throws
        /// ReConnectException, and declining returns false, which makes SendCommand request a
        /// retransmission.
        /// </summary>
        private bool checkResponseAddress(BaseCommand respCommand)
        {
            if (_motProtectDevice != null && respCommand.Address.ToString() != _motProtectDevice.Address.ToString())
            {
                if (_confirmationWindow != null && _confirmationWindow.AskMoveConnection(respCommand))
                {
                    throw new ReConnectException();
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends once and parses. If parsing fails on a non-empty reply, recoverResponse realigns
        /// the text and it is parsed one more time. With ShowErrorsConsole set, a null or error
        /// result logs the sent and received strings under the same timestamp.
        /// </summary>
        private BaseCommand getResponse(BaseCommand command)
        {
            string c = command.ToString();
            string resp = _requester.GetResponse(c);
            BaseCommand response = _responseFactory.GetResponse(resp);

            if (response == null && !string.IsNullOrEmpty(resp))
            {
                resp = recoverResponse(resp, command);
                response = _responseFactory.GetResponse(resp);
            }

            if (response == null || response is ErrorCommand)
            {
                if (_cfg.ShowErrorsConsole)
                {
                    var time = DateTime.Now;
                    Logger.Instance.LogError(string.Format("{1} S: {0}", c, time));
                    Logger.Instance.LogError(string.Format("{1} R: {0}", resp, time));
                }
            }
            return response;
        }

        /// <summary>
        /// Makes the reply start with the command's address. If the address appears later in the
        /// text, everything before it is dropped; at index 0 the text is unchanged. If it is
        /// absent, leading characters matching each address character in turn are trimmed and the
        /// address is prefixed. For example, with address "AB" and reply "B12", trimming 'A'
        /// changes nothing, trimming 'B' leaves "12", and the result is "AB12".
        /// </summary>
        private string recoverResponse(string response, BaseCommand command)
        {
            if (string.IsNullOrEmpty(response)) return response;

            string address = command.Address.ToString();
            int idx = response.IndexOf(address);
            if (idx > 0)
            {
                response = response.Remove(0, idx);
            }

            if (idx < 0)
            {
                foreach (char c in address.ToCharArray())
                {
                    response = response.TrimStart(c);
                }
                response = address + response;
            }

            return response;
        }


        /// <summary>
        /// Loads every *.xml file in Profiles, keyed by full path. Files that fail to deserialize
        /// are skipped without notice, because GetFromFile returns null for them. Init runs on each
        /// profile that loads.
        /// </summary>
        public Dictionary<string, DeviceProfile> GetProfiles()
        {
            Dictionary<string, DeviceProfile> profs = new Dictionary<string, DeviceProfile>();
            DirectoryInfo dir = new DirectoryInfo(@".\Profiles");
            FileInfo[] files = dir.GetFiles("*.xml");
            DeviceProfile profile;
            foreach (FileInfo info in files)
            {
                profile = GetFromFile<DeviceProfile>(info.FullName);
                if (profile!=null)
                {
                    profile.Init();
                    profs.Add(info.FullName, profile);
                }
            }
            return profs;
        }

        /// <summary>
        /// Any exception, such as a missing file, malformed XML or a different root type, is
        /// swallowed. For a class type, default(T) is null, so callers only need to test for null.
        /// </summary>
        public T GetFromFile<T>(string path) where T : class
        {
            try
            {
                using(FileStream file = new FileStream(path, FileMode.Open))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof (T));
                    return xmlSerializer.Deserialize(file) as T;
                }
            }
            catch (Exception)
            {
            }

            return default(T);
        }

        /// <summary>
        /// Sends the four settings in a fixed order: motor values, frequency, shutoff, then
        /// warning. An earlier failure stops the upload, and settings already sent stay on the
        /// device.
        /// </summary>
        public void UploadProfile(DeviceProfile profile)
        {
            if (_motProtectDevice == null) throw new NotConnectedException();

            // The device uses scaled integers: power and current ×10, cos φ ×1000, efficiency
            // ×100. For example, 7.5 kW gives 75 and cos φ 0.85 gives 850.
            // A command the device leaves unanswered ends the upload with an error.
            BaseCommand command = SendCommand(new SetMotorValuesCommand(_motProtectDevice.Address, (int)Math.Round(profile.Nominal.POWER*10), profile.Nominal.VOLT, (int)Math.Round(profile.Nominal.CURR*10), profile.Transformer.Value,
                (int)Math.Round(profile.Nominal.COSP * 1000), (int)Math.Round(profile.Nominal.ETA * 100), convertSds(profile.Nominal.SDS)));
            if (command == null) throw new WrongCommandException();

            // Pulses per ampere are scaled by the transformer value and by 10, then truncated
            // rather than rounded. For example, PPAMP 1.5 with Value 2 gives 30, and
            // DownloadProfile turns 30 back into 1.5.
            command = SendCommand(new SetFrequencyConfigCommand(_motProtectDevice.Address, (int) (profile.PulseOutput.PPAMP*profile.Transformer.Value * 10), profile.PulseOutput.FMAX,
                profile.PulseOutput.FMODE));
            if (command == null) throw new WrongCommandException();

            // The level is sent in tenths of an ampere divided by the transformer value. The
            // potentiometer limits are fractions of nominal current converted the same way. For
            // example, LevelA 12 with Value 1 gives 120, and PotRangeLow 0.5 with CURR 10 gives
            // 50. Hold time is divided by 10, which DownloadProfile reverses. Fixed is sent as
            // 'D', otherwise 'E'.
            command = SendCommand(new SetShutoffConfigCommand(_motProtectDevice.Address, (int)Math.Round(profile.ShutoffLevel.LevelA*10 / profile.Transformer.Value),
                (int)Math.Round(profile.ShutoffLevel.PotRangeLow*10*profile.Nominal.CURR / profile.Transformer.Value), (int)Math.Round(profile.ShutoffLevel.PotRangeFull*10*profile.Nominal.CURR / profile.Transformer.Value),
                profile.ShutoffLevel.SignalHoldTime/10, profile.ShutoffLevel.Fixed ? 'D' : 'E'));
            if (command == null) throw new WrongCommandException();

            // Uses the same scaling as the shutoff level, applied to the warning settings.
            command = SendCommand(new SetWarningConfigCommand(_motProtectDevice.Address, (int)Math.Round(profile.WarningLevel.LevelA * 10/ profile.Transformer.Value),
                (int)Math.Round(profile.WarningLevel.PotRangeLow *10 * profile.Nominal.CURR / profile.Transformer.Value), (int)Math.Round(profile.WarningLevel.PotRangeFull * 10 * profile.Nominal.CURR / profile.Transformer.Value),
                profile.WarningLevel.SignalHoldTime / 10, profile.WarningLevel.Fixed ? 'D' : 'E'));
            if (command == null) throw new WrongCommandException();
        }

        /// <summary>
        /// Requests all four settings before checking any of them, so one missing reply still costs
        /// four round trips before WrongCommandException.
        /// </summary>
        public DeviceProfile DownloadProfile()
        {
            if (_motProtectDevice == null) throw new NotConnectedException();

            BaseCommand command = SendCommand(new GetMotorValuesCommand(_motProtectDevice.Address));
            GetMotorValuesCommand motorValues = command as GetMotorValuesCommand;

            command = SendCommand(new GetFrequencyConfigCommand(_motProtectDevice.Address));
            GetFrequencyConfigCommand freqConfig = command as GetFrequencyConfigCommand;

            command = SendCommand(new GetShutoffConfigCommand(_motProtectDevice.Address));
            GetShutoffConfigCommand shutoff = command as GetShutoffConfigCommand;

            command = SendCommand(new GetWarningConfigCommand(_motProtectDevice.Address));
            // The warning reply is held in a GetShutoffConfigCommand variable, so it is read
            // through the same field names as the shutoff reply.
            GetShutoffConfigCommand warning = command as GetWarningConfigCommand;

            if (motorValues == null || freqConfig == null || shutoff == null || warning == null)
            {
                throw new WrongCommandException();
            }

            var profile = new DeviceProfile
                              {
                                  Nominal = new Nominal(),
                                  Transformer = new Transformer(),
                                  PulseOutput = new Pulse(),
                                  ShutoffLevel = new OutputLevel(),
                                  WarningLevel = new OutputLevel()
                              };
            profile.Init();
            // Reverses the upload scaling. CURR must be set before the potentiometer values below,
            // because they divide by it. A nominal current of zero makes those doubles infinite or
            // NaN instead of throwing.
            profile.Nominal.POWER = motorValues.POWER / 10.0d;
            profile.Nominal.VOLT = motorValues.VOLT;
            profile.Nominal.CURR = motorValues.CURR / 10.0d;
            profile.Nominal.COSP = motorValues.COSP / 1000.0d;
            profile.Nominal.ETA = motorValues.ETA / 100.0d;
            profile.Nominal.SDS = convertSds(motorValues.SDS);

            // EXTCT is stored as both Ratio and Dividend over a divisor of 1, and the transformer
            // counts as used only when the ratio is above 1.
            profile.Transformer.Ratio = motorValues.EXTCT;
            profile.Transformer.Dividend = motorValues.EXTCT;
            profile.Transformer.Divisor = 1;
            profile.Transformer.Used = motorValues.EXTCT > 1;

            profile.PulseOutput.PPAMP = Math.Round((freqConfig.PPAMP / (double)profile.Transformer.Value) / 10, 1);
            profile.PulseOutput.FMAX = freqConfig.FMAX;
            profile.PulseOutput.FMODE = freqConfig.FMODE;

            profile.ShutoffLevel.Fixed = shutoff.DISPOT == 'D';
            // Turns the stored limits back into fractions of nominal current. For example, MINPOT
            // 50 with Value 1 and CURR 10 gives 0.5. Only the low limit and a step of one tenth of
            // the span up to MAXPOT are set; PotRangeFull is not assigned here.
            profile.ShutoffLevel.PotRangeLow = Math.Round((shutoff.MINPOT/ 10.0d) * profile.Transformer.Value / profile.Nominal.CURR , 1);
            profile.ShutoffLevel.ScaleStepX = Math.Round((((shutoff.MAXPOT / 10.0d) * profile.Transformer.Value / profile.Nominal.CURR) - profile.ShutoffLevel.PotRangeLow) / 10.0d, 1);
            profile.ShutoffLevel.LevelA = Math.Round(shutoff.LEVEL * (double)profile.Transformer.Value / 10, 1);
            profile.ShutoffLevel.SignalHoldTime = shutoff.HOLDT * 10;

            profile.WarningLevel.Fixed = warning.DISPOT == 'D';
            profile.WarningLevel.PotRangeLow = Math.Round((warning.MINPOT/ 10.0d) * profile.Transformer.Value / profile.Nominal.CURR , 1);
            profile.WarningLevel.ScaleStepX = Math.Round((((warning.MAXPOT / 10.0d) * profile.Transformer.Value / profile.Nominal.CURR) - profile.WarningLevel.PotRangeLow) / 10.0d, 1);
            profile.WarningLevel.LevelA = Math.Round(warning.LEVEL * (double)profile.Transformer.Value / 10, 1);
            profile.WarningLevel.SignalHoldTime = warning.HOLDT * 10;
            profile.Init();
            return profile;
        }

        /// <summary>
        /// Decodes the device's wiring letter. Any unrecognised character becomes Delta.
        /// </summary>
        private SDSList convertSds(char sds)
        {
            switch (sds)
            {
                case 'D':
                    return SDSList.Delta;
                case 'S':
                    return SDSList.Star;
                case 'T':
                    return SDSList.Starter;
                default:
                    return SDSList.Delta;
            }
        }

        /// <summary>
        /// The reverse mapping; an unlisted enum value is sent as 'D'.
        /// </summary>
        private char convertSds(SDSList sds)
        {
            switch (sds)
            {
                case SDSList.Delta:
                    return 'D';
                case SDSList.Star:
                    return 'S';
                case SDSList.Starter:
                    return 'T';
                default:
                    return 'D';
            }
        }

        /// <summary>
        /// A missing reply and a reply of another type both end in WrongCommandException.
        /// </summary>
        public GetTimeValuesCommand GetTime()
        {
            if (_motProtectDevice == null) throw new NotConnectedException();

            var command = SendCommand(new GetTimeValuesCommand(_motProtectDevice.Address));
            GetTimeValuesCommand time = command as GetTimeValuesCommand;
            if (time == null)
            {
                throw new WrongCommandException();
            }
            return time;
        }

        public void SetTime(int time, int cycle)
        {
            if (_motProtectDevice == null) throw new NotConnectedException();

            BaseCommand command = SendCommand(new SetTimeValuesCommand(_motProtectDevice.Address, time, cycle));
            if (command == null) throw new WrongCommandException();
        }


        public void ReBootDevice()
        {
            if (_motProtectDevice == null) throw new NotConnectedException();

            // The result is ignored, so a reboot that gets no reply is not reported to the caller.
            SendCommand(new BootCommand(_motProtectDevice.Address));
        }

        public List<GraphPoint> GetGraph()
        {
            if (_motProtectDevice == null) throw new NotConnectedException();
            return _dataCommandHelper.GetGraph(_motProtectDevice.Address);
        }

        public List<GraphPoint> UpdateGraph()
        {
            if (_motProtectDevice == null) throw new NotConnectedException();
            return _dataCommandHelper.UpdateGraph(_motProtectDevice.Address);
        }

        /// <summary>
        /// Always downloads the profile anew and caches it on the device; GetCachedProfile reuses
        /// that cache.
        /// </summary>
        public DeviceProfile GetCurrendDeviceProfile()
        {
            if (_motProtectDevice == null) throw new NotConnectedException();
            _motProtectDevice.Profile = DownloadProfile();
            return _motProtectDevice.Profile;
        }

        /// <summary>
        /// Device time is TIME read as Unix time plus CYCLE in tens of milliseconds; for example,
        /// CYCLE 37 adds 370 ms. A positive result means the device clock is behind the local
        /// clock.
        /// </summary>
        public TimeSpan GetTimeLag()
        {
            var device = GetTime();
            DateTime devTime = UnixTimeCoverter.ConvertFromUnixTime(device.TIME);
            devTime = devTime.AddMilliseconds(device.CYCLE*10);
            return DateTime.Now - devTime;
        }


        public string ConvertToCSV(List<GraphPoint> savedLog)
        {
            return CSVConverter.ConvertToCSV(savedLog);
        }

        public string ConvertToXml(List<GraphPoint> list)
        {
            using(MemoryStream stream = new MemoryStream())
            {
                var serialize = new XmlSerializer(list.GetType());
                serialize.Serialize(stream, list);

                // The serialized bytes are turned into a string one byte per character.
                return Encoding.GetEncoding("ISO-8859-1").GetString(stream.ToArray());
            }
        }



        /// <summary>
        /// Same loading pattern as GetProfiles, but without calling Init.
        /// </summary>
        public Dictionary<string, MotorInfo> GetMotors()
        {
            Dictionary<string, MotorInfo> motors = new Dictionary<string, MotorInfo>();
            DirectoryInfo dir = new DirectoryInfo(@".\Motors");
            FileInfo[] files = dir.GetFiles("*.xml");
            MotorInfo info;
            foreach (FileInfo file in files)
            {
                info = GetFromFile<MotorInfo>(file.FullName);
                if (info != null)
                {
                    motors.Add(file.FullName, info);
                }
            }
            return motors;
        }

        public Dictionary<string, LogConfiguration> GetConfigurations()
        {
            Dictionary<string, LogConfiguration> configs = new Dictionary<string, LogConfiguration>();
            DirectoryInfo dir = new DirectoryInfo(@".\Configurations");
            FileInfo[] files = dir.GetFiles("*.xml");
            LogConfiguration configuration;
            foreach (FileInfo file in files)
            {
                configuration = GetFromFile<LogConfiguration>(file.FullName);
                if (configuration != null)
                {
                    configs.Add(file.FullName, configuration);
                }
            }
            return configs;
        }

        public void UploadConfiguration(LogConfiguration configuration)
        {
            if (_motProtectDevice == null) throw new NotConnectedException();

            // Arguments are evaluated left to right, so formatTrig downloads the full profile
            // before the set command is sent. Pre- and post-trigger values become counts using the
            // factor 1000/Resolution. For example, Resolution 100 gives a factor of 10, and a
            // PreTrigger of 2 is sent as 20.
            BaseCommand command = SendCommand(new SetLoggingConfigCommand(_motProtectDevice.Address,
                configuration.WriteMode ? 'O' : 'N',
                formatLMode(configuration),
                formatTrisc(configuration),
                configuration.ExternalInput?1:0,
                formatTrig(configuration),
                configuration.THold/10,
                configuration.Resolution/10,
                (int)(configuration.PreTrigger*(1000/configuration.Resolution)),
                (int)(configuration.PostTrigger*(1000/configuration.Resolution))));
            if (command == null) throw new WrongCommandException();
        }

        /// <summary>
        /// A current trigger goes out in tenths of an ampere divided by the transformer value; for
        /// example, 5.5 with Value 1 gives 55. A voltage trigger is truncated to an integer. No
        /// trigger, or any other type, sends 0.
        /// </summary>
        private int formatTrig(LogConfiguration configuration)
        {
            var profile = GetCurrendDeviceProfile();
            if (configuration.TriggerOn == Triggers.Current)
            {
                return (int) Math.Round(
                    configuration.Parameter1*10.0/profile.Transformer.Value, 0);
            }
            if (configuration.TriggerOn == Triggers.CosPhi)
            {
                // The device stores the trigger as an angle in whole degrees. For example,
                // cos φ 0.9 is sent as 26.
                return (int)Math.Round(Math.Acos(configuration.Parameter1) * 180.0 / Math.PI);
            }
            if (configuration.TriggerOn == Triggers.Voltage)
            {
                return (int)configuration.Parameter1;
            }
            return 0;
        }

        /// <summary>
        /// Upper case means a rising edge and lower case a falling edge. Nothing maps to 'N', and
        /// an unlisted trigger type yields '\0'.
        /// </summary>
        private char formatTrisc(LogConfiguration configuration)
        {
            if (configuration.TriggerOn == Triggers.Current && configuration.RasingEdge)
            {
                return 'I';
            }
            if(configuration.TriggerOn == Triggers.Current && !configuration.RasingEdge)
            {
                return 'i';
            }
            if (configuration.TriggerOn == Triggers.CosPhi && configuration.RasingEdge)
            {
                return 'C';
            }
            if (configuration.TriggerOn == Triggers.CosPhi && !configuration.RasingEdge)
            {
                return 'c';
            }
            if (configuration.TriggerOn == Triggers.Voltage && configuration.RasingEdge)
            {
                return 'U';
            }
            if (configuration.TriggerOn == Triggers.Voltage && !configuration.RasingEdge)
            {
                return 'u';
            }
            if (configuration.TriggerOn == Triggers.Nothing)
            {
                return 'N';
            }
            return '\0';
        }

        /// <summary>
        /// Both flags give 'A'. When neither is set, 'I' is sent, so the device still stores Irms.
        /// </summary>
        private char formatLMode(LogConfiguration configuration)
        {
            if (configuration.StoreIrms && configuration.StoreCosphiU)
            {
                return 'A';
            }
            if (configuration.StoreIrms)
            {
                return 'I';
            }
            if (configuration.StoreCosphiU)
            {
                return 'C';
            }
            return 'I';
        }

        /// <summary>
        /// Reverses UploadConfiguration and also refreshes the cached general state. A TRISC letter
        /// outside the listed ones leaves TriggerOn and RasingEdge at the LogConfiguration
        /// defaults.
        /// </summary>
        public LogConfiguration DownloadConfiguration()
        {
            if (_motProtectDevice == null) throw new NotConnectedException();

            BaseCommand command = SendCommand(new GetLoggingConfigCommand(_motProtectDevice.Address));
            GetLoggingConfigCommand config = command as GetLoggingConfigCommand;

            command = SendCommand(new GetGeneralStateCommand(_motProtectDevice.Address));
            GetGeneralStateCommand genState = command as GetGeneralStateCommand;

            if (config == null || genState == null)
            {
                throw new WrongCommandException();
            }

            _motProtectDevice.GeneralState = genState;

            var logConfiguration = new LogConfiguration();
            // Resolution is set first because the pre- and post-trigger conversions below divide
            // by it.
            logConfiguration.Resolution = config.DIST*10;
            logConfiguration.StoreIrms = config.LMODE == 'I' || config.LMODE=='A';
            logConfiguration.StoreCosphiU = config.LMODE == 'C' || config.LMODE == 'A';
            if (config.TRISC == 'I')
            {
                logConfiguration.TriggerOn = Triggers.Current;
                logConfiguration.RasingEdge = true;
            }
            if (config.TRISC == 'i')
            {
                logConfiguration.TriggerOn = Triggers.Current;
                logConfiguration.RasingEdge = false;
            }
            if (config.TRISC == 'C')
            {
                logConfiguration.TriggerOn = Triggers.CosPhi;
                logConfiguration.RasingEdge = true;
            }
            if (config.TRISC == 'c')
            {
                logConfiguration.TriggerOn = Triggers.CosPhi;
                logConfiguration.RasingEdge = false;
            }
            if (config.TRISC == 'U')
            {
                logConfiguration.TriggerOn = Triggers.Voltage;
                logConfiguration.RasingEdge = true;
            }
            if (config.TRISC == 'u')
            {
                logConfiguration.TriggerOn = Triggers.Voltage;
                logConfiguration.RasingEdge = false;
            }
            if(config.TRISC=='N')
            {
                logConfiguration.TriggerOn = Triggers.Nothing;
                logConfiguration.RasingEdge = true;
            }

            // A full profile download is made again here so a current trigger can be scaled by the
            // transformer value. For example, TRIG 55 with Value 1 gives 5.5.
            var profile = GetCurrendDeviceProfile();
            if (logConfiguration.TriggerOn == Triggers.Current)
            {
                logConfiguration.Parameter1 = Math.Round(config.TRIG * (double)profile.Transformer.Value/10, 1);
            }
            if (logConfiguration.TriggerOn == Triggers.CosPhi)
            {
                // The reverse of Acos on the angle in degrees, rounded to 0.01 as TriggerOn rounds.
                logConfiguration.Parameter1 = Math.Round(Math.Cos(config.TRIG * Math.PI / 180.0), 2);
            }
            if (logConfiguration.TriggerOn == Triggers.Voltage)
            {
                logConfiguration.Parameter1 = config.TRIG;
            }
            if (logConfiguration.TriggerOn == Triggers.Nothing)
            {
                logConfiguration.Parameter1 = config.TRIG;
            }

            logConfiguration.ExternalInput = config.TRIEXT == 1;
            logConfiguration.THold = config.THOLD*10;
            // Reverses the upload factor; for example, PRE 20 with Resolution 100 gives 2.
            logConfiguration.PreTrigger = Math.Round(config.PRE / (double)(1000 / logConfiguration.Resolution));
            logConfiguration.PostTrigger = Math.Round(config.POST / (double)(1000 / logConfiguration.Resolution));
            logConfiguration.WriteMode = config.WMODE == 'O';

            logConfiguration.FreeMem = genState.FREEM;
            return logConfiguration;
        }

        /// <summary>
        /// Log numbers are consecutive, starting at OLOG and counting LOGS entries. For example,
        /// OLOG 5 with LOGS 3 gives 5, 6 and 7.
        /// </summary>
        public List<Log> GetLogsList()
        {
            if (_motProtectDevice == null) throw new NotConnectedException();

            List<Log> logs = new List<Log>();

            var command = SendCommand(new GetGeneralStateCommand(_motProtectDevice.Address));
            var genState =  command as GetGeneralStateCommand;
            // Stored before the null check, so a failed request also clears the cached general
            // state.
            _motProtectDevice.GeneralState = genState;

            if (genState == null)
            {
                throw new WrongCommandException();
            }

            for (int i = genState.OLOG; i < genState.OLOG+genState.LOGS; i++)
            {
                logs.Add(new Log{Number = i});
            }

            return logs;
        }

        public string GetLogTime(int i)
        {
            if (_motProtectDevice == null) throw new NotConnectedException();

            return _dataCommandHelper.GetLogTime(i, _motProtectDevice.Address);
        }

        public List<GraphPoint> GetLog(Log log)
        {
            if (_motProtectDevice == null) throw new NotConnectedException();
            return _dataCommandHelper.GetLog(log, _motProtectDevice.Address);
        }

        /// <summary>
        /// Writes the current logging configuration back with its own values. This step is skipped
        /// if the configuration cannot be read.
        /// </summary>
        public void ClearLogs()
        {
            if (_motProtectDevice == null) throw new NotConnectedException();

            BaseCommand result = SendCommand(new GetLoggingConfigCommand(_motProtectDevice.Address));
            GetLoggingConfigCommand logConfig = result as GetLoggingConfigCommand;
            if (logConfig != null)
            {
                result = SendCommand(new SetLoggingConfigCommand(logConfig.Address, logConfig.WMODE,
                                                                 logConfig.LMODE, logConfig.TRISC, logConfig.TRIEXT,
                                                                 logConfig.TRIG, logConfig.THOLD, logConfig.DIST,
                                                                 logConfig.PRE, logConfig.POST));
                if (result == null) throw new WrongCommandException();
            }

            // Polls the general state with no attempt limit. An 'L' error reply waits one second
            // and asks again. Other error replies, a user cancel and a reconnect request all leave
            // the loop as exceptions, while a null result simply polls again.
            while (true)
            {
                try
                {
                    result = SendCommand(new GetGeneralStateCommand(_motProtectDevice.Address));

                    var state = result as GetGeneralStateCommand;
                    if (state != null)
                    {
                        _motProtectDevice.GeneralState = state;
                        break;
                    }
                }
                catch (ErrorException ex)
                {
                    if (ex.Error.ERR == 'L')
                    {
                        Thread.Sleep(1000);
                    }
                    else
                    {
                        throw ex;
                    }
                }
            }
        }

        public void SaveMotorInfo(MotorInfo motorInfo)
        {
            // The name becomes the file name, so saving twice under the same name targets the same
            // file in Motors.
            var path = Path.Combine("Motors", motorInfo.Name + ".xml");

            SaveToFile(path, motorInfo);
        }

        private static void createDirectory(string path)
        {
            var dir = new DirectoryInfo(path);
            if (!dir.Exists)
            {
                dir.Create();
            }
        }

        public void SaveDeviceProfile(DeviceProfile profile)
        {
            var path = Path.Combine("Profiles", profile.ProfileName + ".xml");

            SaveToFile(path, profile);
        }

        public void SaveConfiguration(LogConfiguration configuration)
        {
            var path = Path.Combine("Configurations", configuration.ConfigurationName + ".xml");

            SaveToFile(path, configuration);
        }

        /// <summary>
        /// If the file exists and the user answers No, nothing is written. A null object is skipped
        /// too, but only after the overwrite prompt. FileMode.Create replaces the old content.
        /// </summary>
        public void SaveToFile<T>(string path, T obj) where T : class
        {
            if (File.Exists(path))
            {
                DialogResult needConfirm = MessageBox.Show(Properties.Resources.FileExists, "", MessageBoxButtons.YesNo);
                if (needConfirm == DialogResult.No)
                    return;
            }
            if (obj != null)
            {
                using (FileStream file = new FileStream(path, FileMode.Create))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                    xmlSerializer.Serialize(file, obj);
                }
            }

        }

        /// <summary>
        /// Only opens the transport; GetInfo is still needed before device commands can run.
        /// </summary>
        public void Connect()
        {
            _requester.Open();
            if (_cfg.ShowErrorsConsole)
            {
                Logger.Instance.LogError("port opened");
            }
        }

        /// <summary>
        /// Downloads the profile only when none is cached yet. This relies on a device already
        /// stored by GetInfo.
        /// </summary>
        public DeviceProfile GetCachedProfile()
        {
            var profile = _motProtectDevice.Profile;
            if (profile == null) profile = GetCurrendDeviceProfile();

            return profile;
        }

    }
}
