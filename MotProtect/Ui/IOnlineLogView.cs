using MotProtect.Model;

namespace MotProtect.Ui
{
  /// <summary>
  /// Required methods for View (which actually shows information)
  /// </summary>
  public interface IOnlineLogView : IView
  {
    /// <summary>
    /// The warning and shutoff levels are drawn as marked lines; the flags pick the visible curves.
    /// </summary>
    void SetGraph(GraphCurves curves, double warningLevel, double shutoffLevel, bool showCosPhi, bool showIrms);
    void SetValues(double current, double voltage, double cosphi);
    void SaveLog();
    void SetStateUpdating(bool updating);
  }
}
