/*
 * Runs the profile, motor and configuration presenters against files and checks the arithmetic of
 * the motor helper. Each test works in its own fresh temporary directory, which the constructor
 * makes current and Dispose leaves again, so saved files such as Profiles/pump.xml never meet
 * those of other tests. The current directory is shared by the whole process, so this needs the
 * tests to run one after another. The controller gets no requester or factory, and one Views
 * object stands in for all three views.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using MotProtect.Model;
using MotProtect.Ui;
using Xunit;

namespace MotProtect.Tests
{
    /// <summary>
    /// Profiles, motor data and configurations kept as files, and the rules behind their views.
    /// </summary>
    public class ModelTests : IDisposable
    {
        /// <summary>
        /// Directory to return to in Dispose.
        /// </summary>
        private readonly string _home = Directory.GetCurrentDirectory();
        private readonly Controller _controller;
        private readonly Views _view = new Views();

        public ModelTests()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            // These tests never talk to a relay, so the controller gets no requester or factory.
            _controller = new Controller(null, null);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(_home);
        }

        [Fact]
        public void ProfileIsSavedOpenedAndDeleted()
        {
            var presenter = new DeviceProfilePresenter(_controller) { View = _view };
            presenter.SetDefaultProfile();
            _view.Profile.Nominal.CURR = 12.5;

            // Saving refreshes the list through SetProfileList, and Single checks that it holds
            // exactly the one saved profile.
            presenter.SaveProfile("pump");
            DeviceProfile saved = _view.Profiles.Values.Single();
            presenter.OpenProfile(saved);

            Assert.Equal("pump", _view.Profile.ProfileName);
            Assert.Equal(12.5, _view.Profile.Nominal.CURR);
            // After opening, the shutoff level points back to the profile it belongs to.
            Assert.Same(_view.Profile, _view.Profile.ShutoffLevel.Profile);
            Assert.Equal(4.8, _view.Profile.ShutoffLevel.LevelX);
            presenter.DeleteProfile(saved);
            Assert.Empty(_view.Profiles);
            // Deleting removes the file under Profiles in the temporary directory as well as the
            // list entry.
            Assert.False(File.Exists(Path.Combine("Profiles", "pump.xml")));
        }

        [Fact]
        public void MotorIsSavedOpenedDeletedAndCopiedIntoTheProfile()
        {
            var profiles = new DeviceProfilePresenter(_controller) { View = _view };
            // CopyToProfile writes into the profile of the linked DeviceProfilePresenter, which is
            // why both presenters share one view.
            var presenter = new ApproximationHelpPresenter(_controller) { View = _view, DeviceProfilePresenter = profiles };
            profiles.SetDefaultProfile();
            presenter.SetDefaultMotorInfo();

            presenter.SaveMotorInfo("fan");
            MotorInfo saved = _view.Motors.Values.Single();
            presenter.OpenMotorInfo(saved);
            presenter.CopyToProfile();

            Assert.Equal("fan", _view.Motor.Name);
            Assert.Equal(7.5, _view.Profile.Nominal.POWER);
            // The profile current is the motor's delta current rounded to one decimal.
            Assert.Equal(Math.Round(_view.Motor.DeltaCurrent, 1), _view.Profile.Nominal.CURR);
            Assert.Equal(400, _view.Profile.Nominal.VOLT);
            presenter.DeleteMotorInfo(saved);
            Assert.Empty(_view.Motors);
        }

        [Fact]
        public void ConfigurationIsSavedOpenedAndDeleted()
        {
            var presenter = new LogConfigurationPresenter(_controller) { View = _view };
            presenter.SetDefaultConfiguration();
            _view.Configuration.TriggerOn = Triggers.Voltage;

            presenter.SaveConfiguration("slow");
            LogConfiguration saved = _view.Configurations.Values.Single();
            presenter.OpenConfiguration(saved);

            Assert.Equal(Triggers.Voltage, _view.Configuration.TriggerOn);
            // A voltage trigger makes the level be shown in volts.
            Assert.Equal("V", _view.Configuration.Parameter1Format);
            Assert.Equal(60, _view.Configuration.PreTrigger);
            presenter.DeleteConfiguration(saved);
            Assert.Empty(_view.Configurations);
        }

        [Fact]
        public void RecalculateTiesStarToDeltaAndPowerToCurrentOrEfficiency()
        {
            var presenter = new ApproximationHelpPresenter(_controller) { View = _view };
            _view.Motor = new MotorInfo { Power = 11, StarVoltage = 692.8, CosPhi = 0.8, Eta = 0.9 };

            presenter.Recalculate();

            // 692.8 V in star is 692.8 / √3 ≈ 400 V in delta.
            Assert.Equal(400, _view.Motor.DeltaVoltage, 1);
            // With cos phi 0.8 and eta 0.9, 11000 / (√3 · 400 · 0.8 · 0.9) ≈ 22.05 A in delta, and
            // 22.05 / √3 ≈ 12.73 A in star.
            Assert.Equal(11000 / (Math.Sqrt(3) * 400 * 0.8 * 0.9), _view.Motor.DeltaCurrent, 0.01);
            Assert.Equal(_view.Motor.DeltaCurrent / Math.Sqrt(3), _view.Motor.StarCurrent, 0.01);
            Assert.False(_view.Motor.StarVoltageChanged);

            // Once the current is marked as entered by the user, Recalculate keeps it and solves
            // for eta instead. 10 A in star is 17.32 A in delta, and 11000 / (√3 · 400 · 17.32 ·
            // 0.8) works out to 11000 / 9600.
            _view.Motor.CurrentEnteredByUser = true;
            _view.Motor.StarCurrent = 10;
            presenter.Recalculate();

            Assert.Equal(10 * Math.Sqrt(3), _view.Motor.DeltaCurrent, 0.01);
            Assert.Equal(11000 / (Math.Sqrt(3) * 400 * 10 * Math.Sqrt(3) * 0.8), _view.Motor.Eta, 0.01);
        }

        [Fact]
        public void TriggersAreShownAndReadAsResourceStrings()
        {
            // Triggers has a TypeConverter that maps each value to a display string and back.
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Triggers));

            Assert.Equal("Cos phi", converter.ConvertToString(Triggers.CosPhi));
            Assert.Equal(Triggers.Nothing, converter.ConvertFromString("Nothing"));
        }

        /// <summary>
        /// One double for the three view interfaces. Each setter keeps what the presenter hands
        /// over and ignores the valid flag.
        /// </summary>
        private class Views : IDeviceProfileView, IApproximationHelpView, ILogConfigurationView
        {
            public DeviceProfile Profile;
            public Dictionary<string, DeviceProfile> Profiles;
            public MotorInfo Motor;
            public Dictionary<string, MotorInfo> Motors;
            public LogConfiguration Configuration;
            public Dictionary<string, LogConfiguration> Configurations;

            public DeviceProfile GetCurrentProfile() { return Profile; }
            public void SetCurrentProfile(DeviceProfile deviceProfile, bool valid) { Profile = deviceProfile; }
            public void SetProfileList(Dictionary<string, DeviceProfile> profiles) { Profiles = profiles; }
            public MotorInfo GetCurrentMotorInfo() { return Motor; }
            public void SetCurrentMotorInfo(MotorInfo motorInfo, bool valid) { Motor = motorInfo; }
            public void SetMotorList(Dictionary<string, MotorInfo> motors) { Motors = motors; }
            public LogConfiguration GetCurrentConfiguration() { return Configuration; }
            public void SetCurrentConfiguration(LogConfiguration logConfiguration, bool valid) { Configuration = logConfiguration; }
            public void SetConfigurationList(Dictionary<string, LogConfiguration> configurations) { Configurations = configurations; }
        }
    }
}
