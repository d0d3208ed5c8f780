/*
 * Declares the online log presenter: it fetches, updates, saves and stops the log and reports
 * whether it is stopped.
 */
using MotProtect.Model;

using MotProtect.Properties;

namespace MotProtect.Ui
{
  public interface IOnlineLogPresenter : IPresenter<IOnlineLogView>
  {
    void GetLog();
    void StartStopUpdate();
    void SaveFileLog(string p, string log);
    string SaveOnlineLog();
    void StopLog();
    bool OnlineLogStopped { get; }
  }
}
