/*
 * Connects the logging configuration view to the Controller. It lists, opens, saves and deletes
 * stored configurations, sets a default, and sends the configuration to the device or reads it
 * back. GetConfigurations caches the Controller's dictionary, keyed by file path, in
 * _configurations for DeleteConfiguration. As an after-connect hook, it reads the device's
 * configuration as soon as a connection is made.
 */
using System.Collections.Generic;
using MotProtect.Model;

namespace MotProtect.Ui
{
    public class LogConfigurationPresenter : BasePresenter<ILogConfigurationView>, ILogConfigurationPresenter, IAfterConnect
    {
        #region Private fields

        private Controller _controller;
        private Dictionary<string, LogConfiguration> _configurations;

        #endregion

        #region Cons

        public LogConfigurationPresenter(Controller controller)
        {
            _controller = controller;
        }

        #endregion

        #region ILogConfigurationPresenter Members

        public void OpenConfiguration(LogConfiguration configuration)
        {
            if (configuration == null) return;
            View.SetCurrentConfiguration(configuration,false);
        }

        public void DeleteConfiguration(LogConfiguration configuration)
        {
            if (configuration == null) return;

            // Needs GetConfigurations to have filled the cache. Matching is by reference; the file
            // of each match is deleted and the list is then reloaded.
            foreach (var i in _configurations)
            {
                if (i.Value == configuration)
                {
                    System.IO.File.Delete(i.Key);
                }
            }
            View.SetConfigurationList(GetConfigurations());
        }

        public void SaveConfiguration(string configurationName)
        {
            LogConfiguration configuration = View.GetCurrentConfiguration();
            configuration.ConfigurationName = configurationName;
            _controller.SaveConfiguration(configuration);
            View.SetConfigurationList(GetConfigurations());
        }

        public void SetDefaultConfiguration()
        {
            // Defaults: Resolution 20, StoreIrms on, StoreCosphiU off, trigger on current at the
            // rising edge only, PreTrigger 60, PostTrigger 30, WriteMode off.
            LogConfiguration defaultConfiguration = new LogConfiguration
            {
                Resolution = 20,
                StoreIrms = true,
                StoreCosphiU = false,
                RasingEdge = true,
                FallingEdge = false,
                PreTrigger = 60,
                PostTrigger = 30,
                WriteMode = false,
                TriggerOn = Triggers.Current
            };
            View.SetCurrentConfiguration(defaultConfiguration, false);
        }

        public void UploadConfiguration()
        {
            LogConfiguration configuration = View.GetCurrentConfiguration();
            if (configuration != null)
            {
                _controller.UploadConfiguration(configuration);
                // The one-second pause blocks the calling thread before the read-back, so the view
                // shows what the device returns.
                System.Threading.Thread.Sleep(1000);
                DownloadConfiguration();
            }
        }

        public void DownloadConfiguration()
        {
            LogConfiguration configuration = _controller.DownloadConfiguration();

            if (configuration != null)
            {
                View.SetCurrentConfiguration(configuration, true);
            }
        }

        public Dictionary<string, LogConfiguration> GetConfigurations()
        {
            _configurations = _controller.GetConfigurations();
            return _configurations;
        }
        #endregion

        #region IAfterConnect Members

        /// <summary>
        /// The view starts from the device's configuration rather than from a default.
        /// </summary>
        public void AfterConnect()
        {
            DownloadConfiguration();
        }

        #endregion
    }
}
