/*
 * Connects the device profile view to the Controller. It opens, saves, deletes and lists stored
 * profiles, builds a default profile, sends a profile to the device and reads it back, and applies
 * motor data to the current profile. GetProfiles caches the Controller's dictionary of profiles,
 * keyed by file path, in _profiles, and DeleteProfile searches that cache. Every action ends by
 * pushing a new profile list or a current profile to the view.
 */
using System.Collections.Generic;
using MotProtect.Model;

namespace MotProtect.Ui
{
    public class DeviceProfilePresenter : BasePresenter<IDeviceProfileView>, IDeviceProfilePresenter, ICopyProfile
    {
        #region Private fields

        private Controller _controller;
        /// <summary>
        /// Last list received from the Controller. DeleteProfile uses its keys as file paths, so
        /// GetProfiles must have filled it first.
        /// </summary>
        private Dictionary<string, DeviceProfile> _profiles;

        #endregion

        #region Cons

        public DeviceProfilePresenter(Controller controller)
        {
            _controller = controller;
        }

        #endregion

        #region IDeviceProfilePresenter Members

        public void OpenProfile(DeviceProfile profile)
        {
            if (profile == null) return;
            // The flag is false here, while DownloadProfile passes true for a profile read from
            // the device.
            View.SetCurrentProfile(profile, false);
        }

        public void DeleteProfile(DeviceProfile profile)
        {
            if (profile == null) return;

            // Matching is by reference, so only the exact object taken from the cached list is
            // found. The file of each match is deleted, and the list is then reloaded from the
            // Controller.
            foreach (var i in _profiles)
            {
                if (i.Value == profile)
                {
                    System.IO.File.Delete(i.Key);
                }
            }
            View.SetProfileList(GetProfiles());
        }

        /// <summary>
        /// Renames the view's current profile object in place, so the view's copy carries the new
        /// name too. The Controller then stores it and the list is refreshed.
        /// </summary>
        public void SaveProfile(string profileName)
        {
            DeviceProfile profile = View.GetCurrentProfile();
            profile.ProfileName = profileName;
            _controller.SaveDeviceProfile(profile);
            View.SetProfileList(GetProfiles());
        }

        /// <summary>
        /// Replaces the cache on every call.
        /// </summary>
        public Dictionary<string, DeviceProfile> GetProfiles()
        {
            _profiles = _controller.GetProfiles();
            return _profiles;
        }

        public void SetDefaultProfile()
        {
            // Ratio is set before Dividend and Divisor. When Dividend becomes 1, Divisor is still
            // 0, so no ratio is computed. When Divisor then becomes 1, Ratio is recomputed as 1 /
            // 1 = 1.
            DeviceProfile defaultProfile = new DeviceProfile
                                               {
                                                   Nominal = new Nominal
                                                                 {
                                                                     CURR = 10,
                                                                     VOLT = 400,
                                                                 },
                                                   PulseOutput = new Pulse
                                                                     {
                                                                         PPAMP = 10,
                                                                         FMAX = 2000,
                                                                         FMODE = 'S',
                                                                     },
                                                   Transformer = new Transformer
                                                                     {
                                                                         Ratio = 1,
                                                                         Dividend = 1,
                                                                         Divisor = 1,
                                                                         Used = false
                                                                     },
                                                   ShutoffLevel = new OutputLevel
                                                                      {
                                                                          PotRangeLow = 3,
                                                                          ScaleStepX = 0.5,
                                                                          LevelA = 60,
                                                                          Fixed = false,
                                                                          SignalHoldTime = 100,
                                                                      },
                                                   WarningLevel = new OutputLevel
                                                                      {
                                                                          PotRangeLow = 0.5,
                                                                          ScaleStepX = 0.1,
                                                                          LevelA = 10,
                                                                          Fixed = false,
                                                                          SignalHoldTime = 20
                                                                      }
                                               };
            defaultProfile.Init();
            View.SetCurrentProfile(defaultProfile, false);
        }

        public void UploadProfile()
        {
            DeviceProfile profile = View.GetCurrentProfile();
            if (profile != null)
            {
                _controller.UploadProfile(profile);
                // The one-second pause blocks the calling thread before the read-back. The view
                // then shows what the device returns, not what was sent.
                System.Threading.Thread.Sleep(1000);
                DownloadProfile();
            }
        }

        public void DownloadProfile()
        {
            DeviceProfile profile = _controller.DownloadProfile();

            // A null download leaves the view unchanged.
            if (profile != null)
            {
                View.SetCurrentProfile(profile, true);
            }


        }

        /// <summary>
        /// Star or delta values are chosen from the profile's current SDS setting. Current is
        /// rounded to one decimal, so 12.36 becomes 12.4, and voltage is truncated to an integer,
        /// so 399.9 becomes 399. The same profile object is edited and then handed back to the
        /// view.
        /// </summary>
        public void SetMotorInfo(MotorInfo motorInfo)
        {
            DeviceProfile profile = View.GetCurrentProfile();
            profile.Nominal.POWER = motorInfo.Power;
            if (profile.Nominal.SDS == SDSList.Star)
            {
                profile.Nominal.CURR = System.Math.Round(motorInfo.StarCurrent, 1);
                profile.Nominal.VOLT = (int)motorInfo.StarVoltage;
            }
            else
            {
                profile.Nominal.CURR = System.Math.Round(motorInfo.DeltaCurrent, 1);
                profile.Nominal.VOLT = (int)motorInfo.DeltaVoltage;
            }
            profile.Nominal.COSP = motorInfo.CosPhi;
            profile.Nominal.ETA = motorInfo.Eta;
            View.SetCurrentProfile(profile, false);
        }

        #endregion
    }
}
