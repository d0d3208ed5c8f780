/*
 * Drives the relay jobs end to end. Each test builds presenters over one Controller whose
 * Requester talks to a RelayPort, primes replies by command letter through Data or Queue, and then
 * checks the commands the port recorded in Sent and what reached the test views. Most relay tests
 * call connect first, and with the default address that puts "i", "i", "t" on the port before the
 * job under test. The private view and window classes keep whatever the presenters hand them, so
 * the asserts can read it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Communication;
using MotProtect.Exceptions;
using MotProtect.Model;
using MotProtect.Ui;
using Protocol;
using Protocol.Commands;
using Xunit;

namespace MotProtect.Tests
{
    /// <summary>
    /// The relay jobs through the Controller and presenters as Program joins them, over a port
    /// that answers with frames built by the Protocol commands.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test starts with a fresh port,
        /// controller and main view.
        /// </summary>
        private readonly RelayPort _port = new RelayPort();
        private readonly Controller _controller;
        private readonly MainView _mainView = new MainView();

        public JobTests()
        {
            var cfg = new Const { Attempts = 2, AttemptsAfterError = 3 };
            // ReplyWithWrongCrcIsAskedAgain builds a second controller with a different
            // AttemptsAfterError to compare against these values.
            _controller = new Controller(new Requester(_port), new ResponseFactory(), cfg, null, new DebugComPort("relay", false, false));
        }

        /// <summary>
        /// Connects the way the main form does: the view hands the address to a fresh
        /// MainFormPresenter. The default text is not a serial number, so Connect looks for any
        /// relay.
        /// </summary>
        private void connect(string address = "Any MotProtect")
        {
            _mainView.Address = address;
            new MainFormPresenter(_controller) { View = _mainView }.Connect();
        }

        private static string frameTime(DateTime time)
        {
            // Builds the body of the time reply a relay would send for the given clock, as Unix
            // seconds plus hundredths; for a time ending in .257 the hundredths are 25, because
            // integer division drops the 7.
            return new SetTimeValuesCommand(RelayPort.Relay, UnixTimeCoverter.ConvertToUnixTime(time), time.Millisecond / 10).Data;
        }

        [Fact]
        public void ConnectToAnyRelayShowsItsInfoAndClockLag()
        {
            connect();

            // Sent holds the commands in order. Since the lag stays under two seconds, the port's
            // default time reply must be close to the PC clock.
            Assert.Equal(new[] { "i", "i", "t" }, _port.Sent);
            Assert.Contains("ABC123", _mainView.Status);
            Assert.True(Math.Abs(_mainView.Lag.TotalSeconds) < 2);
        }

        [Fact]
        public void ConnectRefusesAnAddressOfWrongForm()
        {
            // A lower-case serial number is refused, and the message names the form the test
            // expects.
            var ex = Assert.Throws<FormatException>(() => connect("abc123"));
            Assert.Contains("ABC123", ex.Message);

            connect("ABC123");
            // Sent holds only "i" and "t" after both calls, so the refused address put nothing on
            // the port. A given serial number needs one "i" instead of the two used for any relay.
            Assert.Equal(new[] { "i", "t" }, _port.Sent);
        }

        [Fact]
        public void SetTimeMovesABehindClockForward()
        {
            // The relay clock reads one hour behind the PC.
            _port.Data['t'] = frameTime(DateTime.Now.AddHours(-1));
            connect();

            new MainFormPresenter(_controller) { View = _mainView }.SetTime();

            Assert.DoesNotContain("B", _port.Sent);
            Assert.True(Math.Abs(_mainView.Lag.TotalSeconds) < 2);
        }

        [Fact]
        public void SetTimeRebootsBeforeMovingAnAheadClockBack()
        {
            _port.Data['t'] = frameTime(DateTime.Now.AddHours(1));
            connect();
            // Moving the clock back needs the user's consent, and AskTimeReset answers with this
            // flag.
            _mainView.AllowReset = true;

            new MainFormPresenter(_controller) { View = _mainView }.SetTime();

            Assert.True(_mainView.Asked);
            // The reboot "BR" comes after the connect commands and is followed directly by the "T"
            // that sets the time.
            int boot = _port.Sent.IndexOf("BR");
            Assert.True(boot > 0 && _port.Sent[boot + 1].StartsWith("T"));
            Assert.True(Math.Abs(_mainView.Lag.TotalSeconds) < 2);
        }

        [Fact]
        public void ProfileUploadedIsDownloadedWithTheSameValues()
        {
            connect();
            var view = new ProfileView();
            var presenter = new DeviceProfilePresenter(_controller) { View = view };
            presenter.SetDefaultProfile();
            // Only these four fields differ from the default profile. The other values asserted
            // after the upload, such as VOLT 400 and FMAX 2000, are the defaults coming back.
            view.Profile.Nominal.CURR = 12.5;
            view.Profile.Nominal.ETA = 0.58;
            view.Profile.ShutoffLevel.LevelA = 40;
            view.Profile.WarningLevel.LevelA = 20;

            // The asserts read the profile the presenter hands back to the view after the upload,
            // with Valid set.
            presenter.UploadProfile();

            Assert.True(view.Valid);
            Assert.Equal(12.5, view.Profile.Nominal.CURR);
            Assert.Equal(0.58, view.Profile.Nominal.ETA);
            Assert.Equal(400, view.Profile.Nominal.VOLT);
            Assert.Equal(40, view.Profile.ShutoffLevel.LevelA);
            Assert.Equal(3, view.Profile.ShutoffLevel.PotRangeLow);
            Assert.Equal(0.5, view.Profile.ShutoffLevel.ScaleStepX);
            Assert.Equal(20, view.Profile.WarningLevel.LevelA);
            Assert.Equal(2000, view.Profile.PulseOutput.FMAX);

            // A level the relay never answers ends the upload with an error.
            for (int i = 0; i < 4; i++)
            {
                // Four queued null replies leave "O" unanswered. The upload then stops with
                // WrongCommandException instead of handing a profile back.
                _port.Queue('O', null);
            }
            Assert.Throws<WrongCommandException>(() => presenter.UploadProfile());
        }

        [Fact]
        public void ConfigurationUploadedIsDownloadedWithTheSameValues()
        {
            connect();
            var view = new ConfigurationView();
            var presenter = new LogConfigurationPresenter(_controller) { View = view };
            // Starts from the default configuration. The asserts list those defaults next to the
            // two edited values, Parameter1 and THold.
            presenter.SetDefaultConfiguration();
            view.Configuration.Parameter1 = 12.5;
            view.Configuration.THold = 100;

            presenter.UploadConfiguration();

            var config = view.Configuration;
            Assert.True(view.Valid);
            Assert.Equal(new object[] { 20, true, false, Triggers.Current, true, 12.5, 100, 60.0, 30.0, false },
                new object[] { config.Resolution, config.StoreIrms, config.StoreCosphiU, config.TriggerOn, config.RasingEdge,
                    config.Parameter1, config.THold, config.PreTrigger, config.PostTrigger, config.WriteMode });
            Assert.Equal(36, config.FreeMem);

            // A cos phi level goes to the relay as its angle in whole degrees and comes back.
            view.Configuration.TriggerOn = Triggers.CosPhi;
            view.Configuration.Parameter1 = 0.9;
            presenter.UploadConfiguration();
            // Characters 4 to 8 of the "l" data the port kept from the upload hold the level: acos
            // 0.9 is about 25.84°, which is rounded to 26 and padded to five digits.
            Assert.Equal("00026", _port.Data['l'].Substring(4, 5));
            // cos 26° is about 0.8988, so the exact 0.9 read back shows the value is rounded on
            // the way in.
            Assert.Equal(0.9, view.Configuration.Parameter1);
        }

        [Fact]
        public void ConfigurationViewShowsNoSecondsAboveOneSampleASecond()
        {
            using (var view = new LogConfigurationView())
            {
                // With Resolution 1010 the private seconds label, read by reflection, shows "-"
                // instead of a duration.
                view.SetCurrentConfiguration(new LogConfiguration { Resolution = 1010, StoreIrms = true, FreeMem = 36 }, true);
                var seconds = (Label)typeof(LogConfigurationView).GetField("lblMemorySizeSeconds", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                Assert.Equal("-", seconds.Text);
            }
        }

        [Fact]
        public void LogListShowsEachLogWithItsStartTime()
        {
            connect();
            var start = new DateTime(2026, 12, 1, 8, 30, 15);
            // State reply for log 1 with the given start time. GetTimeFor asks for it with "S" and
            // the log number padded to three digits.
            _port.Queue('s', RelayPort.Frame('s', new SetStateCommand(RelayPort.Relay, 1, UnixTimeCoverter.ConvertToUnixTime(start), 0).Data));

            List<Log> logs = _controller.GetLogsList();
            var presenter = new LogUploaderPresenter(_controller);
            presenter.GetTimeFor(logs[0]);

            Assert.Equal(1, logs.Single().Number);
            // StartTime is a string in year-month-day hour:minute:second form.
            Assert.Equal("2026-12-01 08:30:15", logs[0].StartTime);
            Assert.Contains("S001" + "0000000000", _port.Sent);
        }

        [Fact]
        public void StoredLogMarksTriggerAndHoldSamples()
        {
            connect();
            // Three o'clock on the day of five minutes ago. As a whole-second time it passes
            // through the Unix conversion unchanged.
            var start = DateTime.Now.AddMinutes(-5).Date.AddHours(3);
            _port.Queue('s', RelayPort.Frame('s', new SetStateCommand(RelayPort.Relay, 1, UnixTimeCoverter.ConvertToUnixTime(start), 0).Data));
            // PRE 3 and POST 2 samples 10 ms apart, hold 10 ms before the trigger.
            _port.Queue('d', RelayPort.Frame('d', "0010000200003000040000500"));

            List<GraphPoint> points = _controller.GetLog(new Log { Number = 1 });

            // Each five-digit group of the data is a value in tenths, so "00300" gives 30.
            Assert.Equal(new double[] { 10, 20, 30, 40, 50 }, points.Select(p => p.Value.IRMS));
            Assert.Equal(new string[] { null, null, "H", "T", null }, points.Select(p => p.Value.TRIGGER));
            // Samples lie 10 ms apart from the log start, so the fourth sample, the trigger, is at
            // start plus 30 ms.
            Assert.Equal(start.AddMilliseconds(30), points[3].Time);
        }

        [Fact]
        public void ClearLogsWaitsWhileTheRelayIsBusy()
        {
            connect();
            // The first "g" gets a "?" reply carrying "L", and the controller asks again.
            _port.Queue('g', RelayPort.Frame('?', "L"));

            _controller.ClearLogs();

            // After the three connect commands, the controller reads the configuration with "l",
            // writes it back unchanged with "L", then sends "g" twice, the second time after the
            // busy reply.
            Assert.Equal(new[] { "l", "L" + _port.Data['l'], "g", "g" }, _port.Sent.Skip(3));
        }

        [Fact]
        public void OnlineGraphReadsCurrentAndLevels()
        {
            connect();
            var view = new GraphView();
            var presenter = new OnlineLogPresenter(_controller) { View = view };
            // Ten samples fill a telegram, the next short one ends the read.
            _port.Queue('d', RelayPort.Frame('d', string.Concat(Enumerable.Repeat("00100", 10))));
            _port.Queue('d', RelayPort.Frame('d', "00200"));

            presenter.GetLog();

            // The short second telegram adds one sample of 20, and the eleven samples form one
            // curve.
            Assert.Equal(Enumerable.Repeat(10.0, 10).Concat(new[] { 20.0 }), view.Curves.IRMS);
            Assert.Equal(new[] { 20.0, 30.0 }, new[] { view.Warning, view.Shutoff });
            Assert.True(view.ShowIrms);
            // Samples are 10 ms apart, so the eleventh lies 100 ms after the first.
            Assert.Equal(view.Curves.Time[0].AddMilliseconds(100), view.Curves.Time[10]);

            // The cos phi curve is drawn against the top axis, which follows the time window.
            using (var onlineView = new OnlineLogView())
            {
                onlineView.SetGraph(view.Curves, 20, 30, true, true);
                var nplot = (NPlot.Windows.PlotSurface2D)typeof(OnlineLogView).GetField("nplot", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(onlineView);
                // The top axis has to span exactly the range of the bottom axis, or the cos phi
                // points would not line up with the time of the current points.
                Assert.Equal(new[] { nplot.XAxis1.WorldMin, nplot.XAxis1.WorldMax }, new[] { nplot.XAxis2.WorldMin, nplot.XAxis2.WorldMax });
            }
        }

        [Fact]
        public void WorkerStartedRightAfterStopRunsOnOneThread()
        {
            var worker = new ThreadWorker();
            var threads = new HashSet<int>();
            ThreadWorker.WorkingMethod pass = () =>
            {
                lock (threads) threads.Add(Thread.CurrentThread.ManagedThreadId);
                Thread.Sleep(20);
            };

            worker.Start(pass);
            worker.Stop();
            // Start follows Stop at once, so a loop left over from the first start would run
            // beside the new one.
            worker.Start(pass);
            Thread.Sleep(200);
            // Clearing after 200 ms drops the ids from the first start, so the set only collects
            // the threads that run the pass in the next 200 ms.
            lock (threads) threads.Clear();
            Thread.Sleep(200);
            worker.Stop();

            lock (threads) Assert.Single(threads);
        }

        [Fact]
        public void ErrorReplyEndsTheCommand()
        {
            connect();
            // An error reply "?" with "4" answers the profile download and ends it with
            // ErrorException carrying the text asserted below.
            _port.Queue('m', RelayPort.Frame('?', "4"));

            var ex = Assert.Throws<ErrorException>(() => _controller.DownloadProfile());
            Assert.Equal("invalid Parameter 1", ex.Message);
        }

        [Fact]
        public void ReplyWithWrongCrcIsAskedAgain()
        {
            connect();
            string good = RelayPort.Frame('m', _port.Data['m']);
            // Replacing the last two characters with "00" breaks the checksum. The controller then
            // sends "r" and gets the intact frame queued for it.
            _port.Queue('m', good.Substring(0, good.Length - 2) + "00");
            _port.Queue('r', good);

            var reply = _controller.SendCommand(new GetMotorValuesCommand(RelayPort.Relay));

            Assert.Equal(150, Assert.IsType<GetMotorValuesCommand>(reply).CURR);
            Assert.Equal("r", _port.Sent.Last());

            // With one attempt after an error, the reply to that one retransmission still counts.
            var once = new Controller(new Requester(_port), new ResponseFactory(), new Const { Attempts = 2, AttemptsAfterError = 1 }, null, null);
            _port.Queue('m', good.Substring(0, good.Length - 2) + "00");
            _port.Queue('r', good);
            Assert.IsType<GetMotorValuesCommand>(once.SendCommand(new GetMotorValuesCommand(RelayPort.Relay)));
        }

        [Fact]
        public void WaitWindowClosedRightAfterShowingIsGone()
        {
            var window = new ConfirmationWindowPresenter();

            window.ShowWindow();
            window.CloseWindow();
            // The pause gives the window time to be shown and closed before Application.OpenForms
            // is checked.
            Thread.Sleep(1000);

            Assert.Empty(Application.OpenForms.OfType<ConfirmationWindow>());
        }

        [Fact]
        public void DataRequestWithoutReplyIsLost()
        {
            connect();

            // Nothing is queued for this data request, and the controller reports the loss with
            // DataLostException.
            Assert.Throws<DataLostException>(() => _controller.SendCommand(new GetDataValuesCommand(RelayPort.Relay)));
        }

        [Fact]
        public void ReplyFromAnotherRelayOffersToMoveTheConnection()
        {
            var window = new Window();
            var cfg = new Const { Attempts = 2, AttemptsAfterError = 3 };
            var controller = new Controller(new Requester(_port), new ResponseFactory(), cfg, window, null);
            // GetInfo ties the controller to RelayPort.Relay first, so a later reply from another
            // address differs from it.
            controller.GetInfo(RelayPort.Relay);
            // The time reply is framed with the address of XYZ789 instead of the connected relay.
            _port.Queue('t', RelayPort.Frame('t', _port.Data['t'], SlaveAddressConverter.ConvertToAddress("XYZ789")));

            // The window agrees to move, yet GetTime still ends with ReConnectException, and the
            // window saw the other relay's serial number.
            Assert.Throws<ReConnectException>(() => controller.GetTime());
            Assert.Equal("XYZ789", window.Asked);
        }

        /// <summary>
        /// Records what MainFormPresenter shows. AskTimeReset notes that it was asked and answers
        /// with AllowReset.
        /// </summary>
        private class MainView : IMainFormView
        {
            public string Address;
            public string Status;
            public TimeSpan Lag;
            public bool AllowReset;
            public bool Asked;

            public string GetAddress() { return Address; }
            public void SetStatus(string status) { Status = status; }
            public bool AskTimeReset(DateTime deviceTime, DateTime pcTime) { Asked = true; return AllowReset; }
            public void SetVersion(string version) { }
            public void SetTimeLag(TimeSpan timeLag, DateTime pctime) { Lag = timeLag; }
        }

        /// <summary>
        /// Returns the profile the test edits and keeps whatever the presenter sets back, together
        /// with its valid flag.
        /// </summary>
        private class ProfileView : IDeviceProfileView
        {
            public DeviceProfile Profile;
            public bool Valid;

            public DeviceProfile GetCurrentProfile() { return Profile; }
            public void SetCurrentProfile(DeviceProfile deviceProfile, bool valid) { Profile = deviceProfile; Valid = valid; }
            public void SetProfileList(Dictionary<string, DeviceProfile> profiles) { }
        }

        /// <summary>
        /// Returns the configuration the test edits and keeps whatever the presenter sets back,
        /// together with its valid flag.
        /// </summary>
        private class ConfigurationView : ILogConfigurationView
        {
            public LogConfiguration Configuration;
            public bool Valid;

            public LogConfiguration GetCurrentConfiguration() { return Configuration; }
            public void SetCurrentConfiguration(LogConfiguration logConfiguration, bool valid) { Configuration = logConfiguration; Valid = valid; }
            public void SetConfigurationList(Dictionary<string, LogConfiguration> configurations) { }
        }

        /// <summary>
        /// Keeps the curves, the levels and the current flag of the last SetGraph call, and ignores
        /// the other calls.
        /// </summary>
        private class GraphView : IOnlineLogView
        {
            public GraphCurves Curves;
            public double Warning, Shutoff;
            public bool ShowIrms;

            public void SetGraph(GraphCurves curves, double warningLevel, double shutoffLevel, bool showCosPhi, bool showIrms)
            {
                Curves = curves;
                Warning = warningLevel;
                Shutoff = shutoffLevel;
                ShowIrms = showIrms;
            }
            public void SetValues(double current, double voltage, double cosphi) { }
            public void SaveLog() { }
            public void SetStateUpdating(bool updating) { }
        }

        /// <summary>
        /// Confirmation window that never shows and always agrees to move the connection, noting
        /// the serial number of the relay that answered.
        /// </summary>
        private class Window : IConfirmationWindow
        {
            public string Asked;

            public void ShowWindow() { }
            public void CloseWindow() { }
            public bool IsCloseClicked { get { return false; } }
            public bool AskMoveConnection(BaseCommand command)
            {
                Asked = SlaveAddressConverter.ConvertToSerialNumber(command.Address);
                return true;
            }
        }
    }
}
