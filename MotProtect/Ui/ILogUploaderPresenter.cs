/*
 * Declares the presenter for stored logs, built on ILogUploaderView and receiving the AfterConnect
 * callback.
 */
using MotProtect.Model;
using MotProtect.Properties;

namespace MotProtect.Ui
{
  public interface ILogUploaderPresenter : IPresenter<ILogUploaderView>, IAfterConnect
  {
    void GetLogs();
    void ClearAllLogs();
    void SaveAllLog();
    void GetTimeFor(Log log);
    void SaveLogs();
    void GetSampleFilename();
  }
}
