/*
 * Declares the main form view: it gives the address, shows status, version and time lag, and asks
 * about a time reset.
 */
using System;


namespace MotProtect.Ui
{
  // Required methods for View
  public interface IMainFormView : IView
  {
    string GetAddress();
    void SetStatus(string status);
    bool AskTimeReset(DateTime deviceTime, DateTime pcTime);
    void SetVersion(string version);
    void SetTimeLag(TimeSpan timeLag, DateTime pctime);
  }
}
