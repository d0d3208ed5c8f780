/*
 * Shows live current and cosφ over a sliding seven-second window with NPlot, plus warning and
 * shutoff lines and three value labels. The Presenter, assigned from outside, pushes data through
 * SetGraph and SetValues, which may be called off the UI thread and re-invoke themselves on it.
 * The buttons call back into the Presenter to fetch the log, start or stop updating, and save. The
 * axes are built once in the constructor and reused. Each SetGraph call clears the plot, rescales
 * the axes and adds the curves again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using NPlot;
using System.Windows.Forms;
using MotProtect.Model;
using MotProtectGraph;

namespace MotProtect.Ui
{
    public partial class OnlineLogView : UserControl, IOnlineLogView
    {
        /// <summary>
        /// Used to re-invoke SetGraph on the UI thread.
        /// </summary>
        private delegate void SetGraphHandler(GraphCurves curves, double warningLevel, double shutoffLevel, bool showCosPhi, bool showIrms);
        /// <summary>
        /// Used to re-invoke SetValues on the UI thread.
        /// </summary>
        private delegate void setValuesInvoker(double current, double voltage, double cosphi);

        public OnlineLogView()
        {
            InitializeComponent();

            // The axes must exist before SetGraph runs, because it assigns their ranges.
            setupAxis();
        }

        /// <summary>
        /// preset the axis of graph
        /// </summary>
        private void setupAxis()
        {
            DateTime now = DateTime.Now;
            // The initial window covers the last seven seconds, the same width that SetGraph uses
            // later.
            _timeAxis = new SmallTimeAxis(now.AddSeconds(-7), now);
            _timeAxis.Label = "t";
            _timeAxis.TicksCrossAxis = true;
            _timeAxis.TickTextNextToAxis = false;

            // The IRMS range starts at 0 to 50 until the first SetGraph rescales it.
            _irmsAxis = new IrmsLinearAxis(0,50);
            _irmsAxis.Label = "IRMS";
            _irmsAxis.Color = Color.Green;
            _irmsAxis.TickTextFont = new Font(_irmsAxis.TickTextFont.FontFamily, 8);

            _cospAxis = new CosPhiLinearAxis(0.0, 1.0);
            _cospAxis.Label = "cosφ";            
            _cospAxis.Color = Color.Blue;
            _cospAxis.TickTextNextToAxis = false;
            _cospAxis.LargeTickStep = 0.1;
            _cospAxis.LargeTickSize = -6;
            _cospAxis.SmallTickSize = -2;
            _cospAxis.LabelOffset = 8;
            _cospAxis.NumberFormat = "  {0:F01}";
            _cospAxis.TickTextFont = new Font(_cospAxis.TickTextFont.FontFamily, 10);

            // A secondary X axis built from the time axis. It is kept hidden and serves as the top
            // axis that the cosφ curve is plotted against.
            _xAxis2 = new LinearAxis(_timeAxis);
        }

        /// <summary>
        /// draw graph using NPlot Drawing
        /// </summary>
        private void drawNPlot(bool showCosPhi, bool showIrms)
        {
            nplot.XAxis1 = _timeAxis;
            // The tick step comes from the visible IRMS span. The loop keeps the last i, so the
            // step is Truncate(WorldLength / min(floor(WorldLength), 10)). For a span of 55 it
            // ends at i = 10 and gives 5. For 3.3 it ends at i = 3 and gives 1. For 1.5 the loop
            // never runs and 0.1 stays.
            if (_irmsAxis.WorldLength >= 1)
            {
                _irmsAxis.LargeTickStep = 0.1;
            }
            for (int i = 2; (_irmsAxis.WorldLength >= i) && (i <= 10); i++)
            {
                _irmsAxis.LargeTickStep = Math.Truncate( _irmsAxis.WorldLength / i);
            }
            // A span below 1 skips the steps above, so this guard keeps the step positive.
            if (_irmsAxis.LargeTickStep <= 0)
            { 
                _irmsAxis.LargeTickStep = 0.1;
            }
            
            // The axes stay assigned to the plot when a curve is turned off and are only hidden.
            _irmsAxis.Hidden = !showIrms;
            nplot.YAxis1 = _irmsAxis;

            _cospAxis.Hidden = !showCosPhi;
            nplot.YAxis2 = _cospAxis;

            _xAxis2.Hidden = true;
            nplot.XAxis2 = _xAxis2;
        }
        #region IOnlineLogView Members
        

        /// <summary>
        /// set data for plotting
        /// </summary>
        public void SetGraph(GraphCurves curves, double warningLevel, double shutoffLevel, bool showCosPhi, bool showIrms)
        {            
            // Calls from other threads block while the UI thread runs this same method, then
            // return without drawing twice.
            if (this.InvokeRequired)
            {
                this.Invoke(new SetGraphHandler(SetGraph), new object[] { curves, warningLevel, shutoffLevel, showCosPhi, showIrms });
                return;
            }

            // Removes the previous curves and level lines so they don't pile up on each refresh.
            nplot.Clear();

            // The top sits 10% above the shutoff level. If any sample exceeds that, the range
            // jumps to three times the peak: shutoff 20 gives 22, but a peak of 25 gives 75.
            _irmsAxis.WorldMax = shutoffLevel * 1.1;
            _irmsAxis.WorldMin = 0;
            double max = getMaxValue(curves.IRMS);
            if (max > _irmsAxis.WorldMax)
            {
                _irmsAxis.WorldMax = max * 3;
            }

            // Needs at least one time entry. The window runs from seven seconds before the last
            // sample to 100 ms after it.
            _timeAxis.WorldMin = curves.Time[curves.Time.Count - 1].AddSeconds(-7).Ticks;
            _timeAxis.WorldMax = curves.Time[curves.Time.Count - 1].AddMilliseconds(100).Ticks;

            // Runs after the ranges are set, because the tick step depends on the IRMS
            // WorldLength.
            drawNPlot(showCosPhi, showIrms);
            
            //draw levels
            drawLevels(warningLevel, shutoffLevel);

            LinePlot plot;
            if (showIrms)
            {
                // Plots the IRMS values against the time values on the default bottom and left
                // axes.
                plot = new LinePlot(curves.IRMS, curves.Time);
                plot.Color = Color.Green;
                nplot.Add(plot);
            }

            if (showCosPhi)
            {
                //draw COSPHI graph                
                LinePlot cosplot = new LinePlot(curves.COSPHI, curves.Time);
                cosplot.Color = Color.Blue;
                // cosφ is drawn against the top axis and the right cosφ axis, so its 0 to 1 scale
                // is independent of the IRMS scale.
                nplot.Add(cosplot, PlotSurface2D.XAxisPosition.Top, PlotSurface2D.YAxisPosition.Right);
            }

            // The window is applied again after the plots are added, and _xAxis2 copies it so both
            // X axes show the same seven seconds.
            _timeAxis.WorldMin = curves.Time[curves.Time.Count - 1].AddSeconds(-7).Ticks;
            _timeAxis.WorldMax = curves.Time[curves.Time.Count - 1].AddMilliseconds(100).Ticks;
            _xAxis2.WorldMin = _timeAxis.WorldMin;
            _xAxis2.WorldMax = _timeAxis.WorldMax;
            nplot.Refresh();
            
         }
        private double getMaxValue(List<double> list)
        { 
            // Starts from 0, so an empty or all-negative list returns 0 and leaves the IRMS range
            // set by the shutoff level.
            double max = 0;
            foreach (double x in list)
            {        
                if (x > max)
                {
                    max = x;
                }
            }
            return max;
        }

        /// <summary>
        /// draw levels using NPlot 
        /// </summary>
        private void drawLevels(double warningLevel, double shutoffLevel)
        {
            // Each level is a two-point horizontal line that spans the current time window, so
            // _timeAxis must already hold its new range.
            List<double> warning = new List<double>();
            warning.Add(warningLevel);
            warning.Add(warningLevel);
            List<double> xAxis = new List<double>();
            xAxis.Add(_timeAxis.WorldMin);
            xAxis.Add(_timeAxis.WorldMax);

            LinePlot warningPlot = new LinePlot(warning, xAxis);            
            warningPlot.Color = Color.Orange;
            nplot.Add(warningPlot);
            
            List<double> shutoff = new List<double>();
            shutoff.Add(shutoffLevel);
            shutoff.Add(shutoffLevel);
            LinePlot shutoffPlot = new LinePlot(shutoff, xAxis);
            shutoffPlot.Color = Color.Red;
            nplot.Add(shutoffPlot);
        }

        #endregion

        /// <summary>
        /// Exceptions are logged, not shown to the user.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                updateGraph();
            }
            catch (Exception exc)
            {
                Logger.Instance.Log(exc);
            }
        }

        private void updateGraph()
        {
            // Fetches the log first and then toggles the updating state in the Presenter.
            Presenter.GetLog();
            Presenter.StartStopUpdate();
        }

        private void btnSaveLog_Click(object sender, EventArgs e)
        {
            try
            {
                // Saving is refused with a message while online logging is stopped.
                if (Presenter.OnlineLogStopped)
                {
                    MessageBox.Show(MotProtect.Properties.Resources.OnlineLogNotConnected);
                    return;
                }

                SaveLog();

            }
            catch (Exception exc)
            {
                Logger.Instance.Log(exc);
            }
        }

        public void SaveLog()
        {
            // A null result switches the button to its stop caption and disables updating. A
            // non-null result re-enables updating and is passed, with the file name the user
            // picks, to SaveFileLog.
            string file = Presenter.SaveOnlineLog();
            if (file == null)
            {
                btnSaveLog.Text = MotProtect.Properties.Resources.StopOnlineLog;
                btnUpdate.Enabled = false;
            }
            else
            {
                btnUpdate.Enabled = true;
                btnSaveLog.Text = MotProtect.Properties.Resources.SaveOnlineLog;
                // Save using the Save File Dialog                    
                using (SaveFileDialog saveFileDialog = new SaveFileDialog())
                {
                    saveFileDialog.CheckPathExists = true;
                    saveFileDialog.Filter = MotProtect.Properties.Resources.CSVDialogFilter;
                    saveFileDialog.OverwritePrompt = true;
                    saveFileDialog.RestoreDirectory = true;
                    // The suggested default name; the dialog asks before overwriting an existing
                    // file.
                    saveFileDialog.FileName = "mponline001.csv";
                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        Presenter.SaveFileLog(saveFileDialog.FileName, file);
                    }
                }
            }
        }

        #region Member functions to set the Lablel texts
        public void SetValues(double current, double voltage, double cosphi)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new setValuesInvoker(SetValues), new object[] { current, voltage, cosphi }); 
                return;
            }
            // Shows current with one decimal, voltage in the default format and cosφ with two
            // decimals, e.g. 12.345 becomes "12.3 A".
            lblCurrent.Text = String.Format("{0:F01} A", current);
            lblVoltage.Text = String.Format("{0} V", voltage);
            lblCosPhi.Text = String.Format("{0:F02} cosφ", cosphi);
        }
        #endregion

        /// <summary>
        /// Hidden from designer serialization so the designer doesn't write the Presenter into the
        /// generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IOnlineLogPresenter Presenter
        {
            get;
            set;
        }

        #region IOnlineLogView Members


        public void SetStateUpdating(bool updating)
        {
            // The button caption shows the action it will take next: stop while updating, start
            // otherwise.
            if (updating)
            {
                btnUpdate.Text = MotProtect.Properties.Resources.StopUpdate;
            }
            else
            {
                btnUpdate.Text = MotProtect.Properties.Resources.StartUpdate;
            }
        }

        #endregion
    }
}
