/*
 * Presenter for the log upload view. It fills the view with the device's log list and refreshes it
 * on a worker thread. It writes the selected logs, or all of them, to numbered files under .\Logs
 * as XML or CSV, as the view chooses. Each log flows from the view's selection through the
 * controller, which fetches and converts it, to File.WriteAllText. AfterConnect reloads the list
 * once a connection is made.
 */
using System;
using System.Collections.Generic;

using MotProtect.Exceptions;
using System.Threading;
using System.IO;
using MotProtect.Model;
using MotProtect.Properties;

namespace MotProtect.Ui
{
    public class LogUploaderPresenter : BasePresenter<ILogUploaderView>, ILogUploaderPresenter, IPresenter<ILogUploaderView>, IAfterConnect
    {
        private Controller _controller;
        private ThreadWorker _worker = new ThreadWorker();

        public LogUploaderPresenter(Controller controller)
        {
            this._controller = controller;
        }

        #region ILogUploaderPresenter Members

        public void ClearAllLogs()
        {
            _controller.ClearLogs();
            // Reloading after clearing keeps the view from showing deleted logs.
            GetLogs();
        }

        public void SaveLogs()
        {
            saveLogs(View.GetSelectedLogs());
        }

        /// <summary>
        /// Each file name is the view's base name plus a running number. With start index 0 the
        /// number is zero-padded to three digits (base001, base002); otherwise it is unpadded
        /// (start 5 gives base6, base7). An existing file prompts for another name, and a null or
        /// empty answer stops the whole batch, leaving files already written in place.
        /// </summary>
        private void saveLogs(List<Log> logs)
        {
            int index = 1;
            string filename = null;
            int startIndex = View.GetStartIndex();
            string startIndexStr;

            foreach (Log log in logs)
            {
                if (startIndex != 0)
                {
                    startIndexStr = (startIndex + index).ToString();
                }
                else
                {
                    startIndexStr = string.Format("{0:D3}", startIndex + index);
                }

                filename = Path.Combine(".\\Logs", View.GetFileName() + startIndexStr);

                if (View.SaveAsXml)
                {
                    filename += ".xml";
                }
                else
                {
                    filename += ".csv";
                }

                if (File.Exists(filename))
                {
                    filename = View.AskFilename(filename);
                }

                if (string.IsNullOrEmpty(filename))
                {
                    return;
                }

                saveLog(this._controller.GetLog(log), filename);
                index++;
            }
        }

        private void saveLog(List<GraphPoint> list, string logName)
        {
            string log = null;

            if (View.SaveAsXml)
            {
                log = _controller.ConvertToXml(list);
            }
            else
            {
                log = _controller.ConvertToCSV(list);
            }

            // Overwrites any file already at logName.
            File.WriteAllText(logName, log);
        }

        public void SaveAllLog()
        {
            saveLogs(View.GetAllLogs());
        }

        public void GetLogs()
        {
            View.SetLogList(_controller.GetLogsList());
            _worker.Start(updateLogs);
        }

        /// <summary>
        /// Refreshes the list once, then sleeps one second on the worker thread. Any exception,
        /// including one raised by the view, is ignored.
        /// </summary>
        private void updateLogs()
        {
            try
            {
                View.UpdateLogList(_controller.GetLogsList());
                Thread.Sleep(1000);
            }
            catch (Exception)
            {
            }
        }

        public void GetTimeFor(Log log)
        {
            // Fills the log's start time in place, reading it from the device by the log's number.
            log.StartTime = _controller.GetLogTime(log.Number);
        }

        #endregion

        #region IAfterConnect Members

        public void AfterConnect()
        {
            GetLogs();
        }

        #endregion

        #region ILogUploaderPresenter Members


        /// <summary>
        /// Builds the name saveLogs would give the first file, e.g. base001.csv when the start
        /// index is 0, so the view can preview it.
        /// </summary>
        public void GetSampleFilename()
        {
            int startIndex = View.GetStartIndex();
            string filename = null;
            string startIndexStr;

            if (startIndex != 0)
            {
                startIndexStr = (startIndex + 1).ToString();
            }
            else
            {
                startIndexStr = string.Format("{0:D3}", startIndex + 1);
            }

            filename = View.GetFileName() + startIndexStr;

            if (View.SaveAsXml)
            {
                filename += ".xml";
            }
            else
            {
                filename += ".csv";
            }

            View.SetFilenameSample(filename);
        }

        #endregion
    }
}
