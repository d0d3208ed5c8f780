/*
 * Declares the presenter that keeps name-keyed DeviceProfile entries and, through ICopyProfile,
 * accepts MotorInfo from the approximation help presenter.
 */
using System.Collections.Generic;
using MotProtect.Properties;
using MotProtect.Model;

namespace MotProtect.Ui
{
  public interface IDeviceProfilePresenter : IPresenter<IDeviceProfileView>, ICopyProfile
  {
    void OpenProfile(DeviceProfile profile);
    void DeleteProfile(DeviceProfile profile);
    void SaveProfile(string profileName);
    void SetDefaultProfile();
    void UploadProfile();
    void DownloadProfile();
    Dictionary<string, DeviceProfile> GetProfiles();
  }
}
