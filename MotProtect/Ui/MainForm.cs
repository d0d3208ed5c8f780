/*
 * Main window that wires each child view to its presenter and routes the connect, set-time and
 * options buttons to presenters or dialogs. It stops the online log before connecting and whenever
 * the graph tab is left. Handler exceptions are written to Logger rather than shown, except
 * NotConnectedException, which is dropped. The address box falls back to Resources.AnyMotprotect
 * whenever it is left empty.
 */
using System;
using System.Windows.Forms;

using Protocol.Commands;
using Protocol;
using System.IO.Ports;
using MotProtect.Exceptions;
using MotProtect.Properties;


namespace MotProtect.Ui
{
    /// <summary>
    /// Главная форма.
    /// </summary>
    public partial class MainForm : Form, IMainFormView
    {
        #region Constructors

        /// <summary>
        /// Views and presenters are linked both ways here, so every argument must be non-null. The
        /// log configuration view also receives the upload presenter. The configuration and upload
        /// presenters are kept as IAfterConnect so they can be refreshed after connecting.
        /// </summary>
        public MainForm(IMainFormPresenter presenter, IDeviceProfilePresenter devicePresenter,
            IOnlineLogPresenter onlineLogPresenter, IApproximationHelpPresenter approximationHelpPresenter,
            ILogConfigurationPresenter logConfigurationPresenter, ILogUploaderPresenter logUploderPresenter)
        {
            this._presenter = presenter;

            InitializeComponent();

            this._presenter.View = this;
            devicePresenter.View = this.deviceProfile;
            deviceProfile.Presenter = devicePresenter;
            onlineLogPresenter.View = onlineLog;
            onlineLog.Presenter = onlineLogPresenter;
            approximationHelpPresenter.View = approximationHelp;
            approximationHelpPresenter.DeviceProfilePresenter = devicePresenter;
            approximationHelp.Presenter = approximationHelpPresenter;

            logConfigurationPresenter.View = logConfiguration;
            logConfiguration.Presenter = logConfigurationPresenter;
            logConfiguration.LogUploader = logUploderPresenter;
            _logConfigurationPresenter = logConfigurationPresenter;

            logUploderPresenter.View = logUploader;
            logUploader.Presenter = logUploderPresenter;
            _logUploderPresenter = logUploderPresenter;

            SetVersion("Version 1.06");
            // The default address is the AnyMotprotect text, which MainFormPresenter.Connect
            // accepts without the format check.
            textAddress.Text = Resources.AnyMotprotect;
        }

        #endregion

        #region IMainFormView members

        public string GetAddress()
        {
            return textAddress.Text;
        }

        public void SetStatus(string status)
        {
            textStatus.Text = status;
        }

        public void SetVersion(string version)
        {
            lblVersion.Text = version;
        }

        #endregion

        #region Event Handlers

        private void btnConnect_Click(object sender, EventArgs e)
        {
            try
            {
                // Online logging stops first. The AfterConnect calls run whenever Connect returns
                // without throwing, including when it has only set a not-connected status.
                onlineLog.Presenter.StopLog();
                _presenter.Connect();
                _logConfigurationPresenter.AfterConnect();
                _logUploderPresenter.AfterConnect();
            }
            catch (NotConnectedException)
            {
            }
            catch(Exception ex)
            {
                // Any other failure, including the FormatException for a badly formed address, is
                // only logged.
                Logger.Instance.Log(ex);
            }
        }

        private void btnSetTime_Click(object sender, EventArgs e)
        {
            try
            {
                _presenter.SetTime();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        public bool AskTimeReset(DateTime deviceTime, DateTime pcTime)
        {
            // MainFormPresenter.SetTime calls this only when the device clock is ahead of the PC
            // clock; the returned choice decides whether the device is reset.
            return TimeConfirmationForm.AskConfirmation(deviceTime, pcTime);
        }

        private void btnOptions_Click(object sender, EventArgs e)
        {
            try
            {
                ConnectOptionsForm formConnectOptions = new ConnectOptionsForm();

                if (formConnectOptions.ShowDialog() == DialogResult.OK)
                {
                    // Confirming the options dialog restarts the whole application.
                    Application.Restart();
                }
            }
            catch(Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        private void tabPage_Deselected(object sender, TabControlEventArgs e)
        {
            try
            {
                // Deselected fires for the tab being left, so online logging stops when the user
                // leaves the graph tab.
                if (e.TabPage == tabGraphLog)
                {
                    onlineLog.Presenter.StopLog();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        #endregion

        public void SetTimeLag(TimeSpan timeLag, DateTime pctime)
        {

            // Only days, hours, minutes and seconds appear in the text, so milliseconds are
            // dropped; a negative span yields negative parts.
            lblLagTime.Text = string.Format(Resources.TimeLag, timeLag.Days,
                timeLag.Hours, timeLag.Minutes, timeLag.Seconds);

            lblPcTime.Text = string.Format(Resources.PcTime, pctime);
        }

        private void textAddress_Validated(object sender, EventArgs e)
        {
            if(string.IsNullOrEmpty(textAddress.Text))
            {
                textAddress.Text = Resources.AnyMotprotect;
            }
        }
    }
}
