/*
 * Entry point. It loads the settings, sets the UI culture from them, opens the configured serial
 * port and hands one Controller to every main-form presenter before running the main window. An
 * IO, argument or access exception during startup or while the window runs is logged, and the
 * connection options dialog is then offered. Confirming that dialog restarts the process so the
 * saved settings are read fresh. Any other exception is only logged, and the program ends.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Communication;
using MotProtect.Properties;
using MotProtect.Ui;
using Protocol;
using System.Globalization;

namespace MotProtect
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            #region try

            // This covers the whole Application.Run message loop as well as startup, not only the
            // port setup.
            try
            {
                runProgram();
            }
            catch (IOException ex)
            {
                Logger.Instance.Log(ex);
                showOptions();
            }
            catch (ArgumentException ex)
            {
                Logger.Instance.Log(ex);
                showOptions();
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.Instance.Log(ex);
                showOptions();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }

            #endregion
        }

        private static void showOptions()
        {
            ConnectOptionsForm form = new ConnectOptionsForm();
            if (form.ShowDialog() == DialogResult.OK)
            {
                // A new process rereads the config file that the dialog has just saved.
                Application.Restart();
            }
        }


        private static void runProgram()
        {
            Const cfg = new Const();

            // new CultureInfo throws for an unknown or empty culture name, and that reaches the
            // ArgumentException handler.
            CultureInfo lang = new CultureInfo(cfg.Lang);
            Thread.CurrentThread.CurrentUICulture = lang;

            // The same port object goes to the Requester and to the Controller.
            DebugComPort port = new DebugComPort(cfg.ComPort, cfg.Rts, cfg.Dtr);

            Controller controller = new Controller(new Requester(port), new ResponseFactory(), cfg, new ConfirmationWindowPresenter(), port);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(new MainFormPresenter(controller), new DeviceProfilePresenter(controller),
                                         new OnlineLogPresenter(controller), new ApproximationHelpPresenter(controller), new LogConfigurationPresenter(controller),
                                       new LogUploaderPresenter(controller)));
        }
        
    }
}
