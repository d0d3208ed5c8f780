using System.Collections.Generic;
using MotProtect.Model;

namespace MotProtect.Ui
{
  /// <summary>
  /// Required methods for View (which actually shows information)
  /// </summary>
  public interface IApproximationHelpView : IView
  {
    /// <summary>
    /// valid tells the view whether the shown motor data passed checks.
    /// </summary>
    void SetCurrentMotorInfo(MotorInfo motorInfo, bool valid);
    MotorInfo GetCurrentMotorInfo();
    void SetMotorList(Dictionary<string, MotorInfo> motors);
  }
}
