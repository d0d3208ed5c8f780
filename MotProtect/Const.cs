/*
 * Reads the serial-port and application settings from the executable's appSettings, exposes them
 * as editable properties, and writes them back with SaveConfig. The TypeConverter attributes serve
 * the property grid that edits an instance. Each new instance rereads the settings, so an edit is
 * kept only after SaveConfig has run.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using Communication;
using Protocol;

namespace MotProtect
{
    public class Const
    {
        public Const()
        {
            ComPort = ConfigurationManager.AppSettings["comPort"];
            // Convert.ToBoolean and Convert.ToInt32 turn a missing key (null) into false and 0.
            // Text that is not a boolean or an integer throws FormatException.
            Dtr = Convert.ToBoolean(ConfigurationManager.AppSettings["dtr"]);
            Rts = Convert.ToBoolean(ConfigurationManager.AppSettings["rts"]);
            Lang = ConfigurationManager.AppSettings["lang"];
            Attempts = Convert.ToInt32(ConfigurationManager.AppSettings["attempts"]);
            AttemptsAfterError = Convert.ToInt32(ConfigurationManager.AppSettings["attemptsAfterError"]);
            ShowErrorsConsole = Convert.ToBoolean(ConfigurationManager.AppSettings["showErrorsConsole"]);
        }

        /// <summary>
        /// A new Address object is built on every read.
        /// </summary>
        public static Address BroadCastAddress
        {
            get { return new Address(223, 223, 223, 223); }
        }

        [TypeConverter(typeof(ComPortConverter))]
        public string ComPort
        {
            get;
            set;
        }

        public bool Dtr
        {
            get;
            set;
        }

        public bool Rts
        {
            get;
            set;
        }

        public int Attempts
        {
            get;
            set;
        }

        public int AttemptsAfterError
        {
            get;
            set;
        }

        public bool ShowErrorsConsole
        {
            get;
            set;
        }

        [TypeConverter(typeof(LanguageConverter))]
        public string Lang
        {
            get;
            set;
        }

        public void SaveConfig()
        {
            // Opens the executable's own config file for writing. The Settings indexer returns
            // null for a missing key, so every key written here must already exist in the file.
            // Values read through ConfigurationManager.AppSettings are not refreshed after Save;
            // Program restarts the application after the options dialog for that reason.
            var config = ConfigurationManager.OpenExeConfiguration(System.Windows.Forms.Application.ExecutablePath);
            config.AppSettings.Settings["comPort"].Value = ComPort;
            config.AppSettings.Settings["dtr"].Value = Dtr.ToString();
            config.AppSettings.Settings["rts"].Value = Rts.ToString();
            config.AppSettings.Settings["lang"].Value = Lang;
            config.AppSettings.Settings["attempts"].Value = Attempts.ToString();
            config.AppSettings.Settings["attemptsAfterError"].Value = AttemptsAfterError.ToString();
            config.AppSettings.Settings["showErrorsConsole"].Value = ShowErrorsConsole.ToString();

            config.Save();
        }
    }
}
