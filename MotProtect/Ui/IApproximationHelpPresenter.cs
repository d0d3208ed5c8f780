/*
 * Declares the presenter for motor data: it keeps name-keyed MotorInfo entries, recalculates them
 * and copies them to a profile.
 */
using System.Collections.Generic;
using MotProtect.Model;

using MotProtect.Properties;

namespace MotProtect.Ui
{
  public interface IApproximationHelpPresenter : IPresenter<IApproximationHelpView>
  {
    void SaveMotorInfo(string input);
    void DeleteMotorInfo(MotorInfo motorInfo);
    void OpenMotorInfo(MotorInfo motorInfo);
    void SetDefaultMotorInfo();
    Dictionary<string, MotorInfo> GetMotors();
    void CopyToProfile();
    /// <summary>
    /// Typed as ICopyProfile, so only SetMotorInfo is reachable through it.
    /// </summary>
    ICopyProfile DeviceProfilePresenter { get; set; }
    void Recalculate();
  }
}
