/*
 * Declares the profile view: it returns the edited DeviceProfile, shows one with a validity flag
 * and shows the named list.
 */
using System.Collections.Generic;
using MotProtect.Model;

namespace MotProtect.Ui
{
  // Required methods for View
  public interface IDeviceProfileView : IView
  {
    DeviceProfile GetCurrentProfile();
    void SetCurrentProfile(DeviceProfile deviceProfile, bool valid);
    void SetProfileList(Dictionary<string, DeviceProfile> profiles);
  }
}
