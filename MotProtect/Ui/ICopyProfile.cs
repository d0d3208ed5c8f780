using MotProtect.Model;

namespace MotProtect.Ui
{
  /// <summary>
  /// It's easier to call two different objects instead of one with 2 interfaces
  /// </summary>
  public interface ICopyProfile
  {
    /// <summary>
    /// Receives motor data to copy into a profile.
    /// </summary>
    void SetMotorInfo(MotorInfo motorInfo);
  }
}
