using System;
using System.Windows.Forms;
using MotProtect.Ui;

namespace MotProtect
{
    /// <summary>
    /// Tells the user about errors, and lists protocol errors in the error console.
    /// </summary>
    public class Logger
    {
        private static readonly Logger _instance = new Logger();
        private ErrorForm _errorForm;

        public static Logger Instance
        {
            get { return _instance; }
        }

        public void Log(Exception ex)
        {
            MessageBox.Show(ex.Message);
        }

        /// <summary>
        /// The console is created and shown on first use, on the calling thread.
        /// </summary>
        public void LogError(string message)
        {
            lock (this)
            {
                if (_errorForm == null)
                {
                    _errorForm = new ErrorForm();
                    _errorForm.Show();
                }
            }
            _errorForm.Log(message);
        }
    }
}
