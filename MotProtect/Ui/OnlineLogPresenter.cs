/*
 * Drives the live graph. A ThreadWorker runs updateGraph, which fetches new points from the
 * Controller, adds them to the curves and pushes the curves and the latest readings to the view.
 * The stopped flag tracks whether the worker is playing, and GetLog loads a one-off graph only
 * while stopped. GetLog also takes the warning and shutoff levels from the current device profile,
 * and live updates reuse them (0 until GetLog has run). SaveOnlineLog toggles recording: its first
 * call starts collecting points in _savedLog, and its second stops and returns them as CSV.
 */
using System.Collections.Generic;
using System.Threading;
using MotProtect.Exceptions;
using MotProtect.Model;
using System.IO;

namespace MotProtect.Ui
{
    public class OnlineLogPresenter : BasePresenter<IOnlineLogView>, IOnlineLogPresenter
    {
        #region Private fields
        private Controller _controller;
        private ThreadWorker _worker = new ThreadWorker();
        /// <summary>
        /// True while the worker is paused or has never started; also exposed as OnlineLogStopped.
        /// </summary>
        private bool stopped = true;
        private int _maxValues = 500;
        private GraphCurves _curves;
        private double _warningLevel = 0;
        private double _shutoffLevel = 0;
        private int _transformerRatio = 0;
        private List<GraphPoint> _savedLog = new List<GraphPoint>();
        private bool _savingStarted = false;
        private bool _showCosPhi = false;
        private bool _showIrms = false;

        #endregion

        #region Cons

        public OnlineLogPresenter(Controller controller)
        {
            _controller = controller;
            _curves = new GraphCurves(_maxValues);
        }

        #endregion

        #region IOnlineLogPresenter Members

        public void GetLog()
        {
            if (!stopped) return;

            _curves.Clear();

            var profile = _controller.GetCurrendDeviceProfile();

            // Levels are read only here, so changes to the profile reach the live graph only at
            // the next GetLog.
            _transformerRatio = profile.Transformer.Value;
            _warningLevel = profile.WarningLevel.LevelA;
            _shutoffLevel = profile.ShutoffLevel.LevelA;

            convertValues(_controller.GetGraph());
            View.SetGraph(_curves, _warningLevel, _shutoffLevel, _showCosPhi, _showIrms);
        }

        private void convertValues(List<GraphPoint> data)
        {
            foreach (var i in data)
            {
                // The show flags are overwritten for every point, so the last point's LMODE
                // decides: 'A' shows both curves, 'C' only COSPHI, and 'I' only IRMS.
                _showCosPhi = (i.Value.LMODE == 'C' || i.Value.LMODE == 'A');
                _showIrms = (i.Value.LMODE == 'I' || i.Value.LMODE == 'A');
                _curves.Time.Add(i.Time);
                _curves.IRMS.Add(i.Value.IRMS);
                _curves.COSPHI.Add(i.Value.COSPHI);
                _curves.Remove(_maxValues);
            }
        }

        public void StartStopUpdate()
        {
            // The worker is started with updateGraph on first use. Play and Pause then switch it
            // between running and paused.
            if (_worker.Stopped)
            {
                _worker.Start(updateGraph);
            }
            if (stopped)
            {
                _worker.Play();
                stopped = false;
            }
            else
            {
                _worker.Pause();
                stopped = true;
            }
            View.SetStateUpdating(!stopped);
        }

        public void StopLog()
        {
            if (!stopped)
            {
                // A recording still in progress is handed to the view to save before the worker
                // pauses.
                if (_savingStarted)
                {
                    View.SaveLog();
                }
                
                _worker.Pause();
                stopped = true;
                View.SetStateUpdating(false);
            }
        }

        private void updateGraph()
        {
            // Runs as the worker's callback, on the worker thread. The 90 ms sleep at the end runs
            // even after an exception has been caught.
            try
            {
                List<GraphPoint> graphPoints = _controller.UpdateGraph();
                // Locked, so that a recording being converted to CSV is not changed meanwhile.
                lock (_savedLog)
                {
                    if (_savingStarted)
                    {
                        _savedLog.AddRange(graphPoints);
                    }
                }
                convertValues(graphPoints);

                View.SetGraph(_curves,_warningLevel,_shutoffLevel,_showCosPhi,_showIrms);
                // The view gets the readings of the last point. An empty point list would throw
                // here.
                View.SetValues(graphPoints[graphPoints.Count-1].Value.IRMS, graphPoints[graphPoints.Count - 1].Value.URMS, graphPoints[graphPoints.Count - 1].Value.COSPHI);
            }
            catch (CanceledByUserException e)
            {
                // A user cancellation is logged and goes through StartStopUpdate, which toggles
                // the running state.
                Logger.Instance.Log(e);
                StartStopUpdate();
            }
            Thread.Sleep(90);
        }

        public string SaveOnlineLog()
        {
            // The first call clears old points, starts recording and returns null. The second call
            // returns the CSV.
            if (!_savingStarted)
            {
                _savedLog.Clear();
                _savingStarted = true;
                return null;
            }
            else
            {
                lock (_savedLog)
                {
                    // The flag is cleared inside the lock, so updateGraph adds no further points
                    // while the CSV is built.
                    _savingStarted = false;
                    return _controller.ConvertToCSV(_savedLog);
                }
            }
        }

        public void SaveFileLog(string filename, string log)
        {
            File.WriteAllText(filename, log);
        }

        public bool OnlineLogStopped
        {
            get { return stopped; }
        }

        #endregion
    }
}
