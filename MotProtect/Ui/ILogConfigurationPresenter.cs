/*
 * Declares the presenter that keeps a name-keyed set of LogConfiguration entries for its
 * ILogConfigurationView, supports uploading and downloading them, and receives the AfterConnect
 * callback.
 */
using System.Collections.Generic;
using MotProtect.Properties;
using MotProtect.Model;

namespace MotProtect.Ui
{
  public interface ILogConfigurationPresenter : IPresenter<ILogConfigurationView>, IAfterConnect
  {
    void OpenConfiguration(LogConfiguration configuration);
    void DeleteConfiguration(LogConfiguration configuration);
    void SaveConfiguration(string configurationName);
    void SetDefaultConfiguration();
    void UploadConfiguration();
    void DownloadConfiguration();
    Dictionary<string, LogConfiguration> GetConfigurations();
  }
}
