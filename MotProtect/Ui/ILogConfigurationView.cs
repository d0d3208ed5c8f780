/*
 * Declares the log configuration view: it returns the edited LogConfiguration, shows one with a
 * validity flag and shows the name-keyed list.
 */
using System.Collections.Generic;
using MotProtect.Model;

namespace MotProtect.Ui
{
  // Required methods for View
  public interface ILogConfigurationView : IView
  {
    LogConfiguration GetCurrentConfiguration();
    void SetCurrentConfiguration(LogConfiguration logConfiguration, bool valid);
    void SetConfigurationList(Dictionary<string, LogConfiguration> configurations);
  }
}
