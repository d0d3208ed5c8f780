/*
 * Shows the relay's logs in a list view, one row per Log with its number and start time, and keeps
 * the Log itself in the row's Tag. The save, clear and refresh buttons forward to the presenter.
 * The presenter fills the list with SetLogList, which replaces it, or with UpdateLogList, which
 * merges a new list into the old one by log number. Both run on the control's thread through
 * Invoke and raise _updating so the selection handler ignores the rebuild. Selecting a log without
 * a start time asks the presenter for it and writes it into the row. The presenter reads the
 * file-name controls through the getters, and each change to those controls asks it for a new
 * sample name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using MotProtect.Model;
using MotProtect.Properties;

namespace MotProtect.Ui
{
    /// <summary>
    /// Lists the logs stored on the relay and saves them to files. The controls are built in
    /// code; there is no designer file.
    /// </summary>
    public class LogUploaderView : UserControl, ILogUploaderView
    {
        /// <summary>
        /// Invoke target for the list updates, so a call from the worker thread is marshalled
        /// back onto the control's thread.
        /// </summary>
        private delegate void SetLogListHandler(List<Log> logs);

        #region Private fields

        /// <summary>
        /// Set while the list is rebuilt, so restoring the selection does not read log times.
        /// </summary>
        private bool _updating;
        /// <summary>
        /// Next tab index. addControl hands it out and counts up from 0 in creation order.
        /// </summary>
        private int _tabIndex;

        private ListView lvLogs;
        private TextBox txtFileName;
        private NumericUpDown numStartIndex;
        private RadioButton rbCsv;
        private RadioButton rbXml;
        private Label lblFilenameSample;
        private Button btnSaveSelected;
        private Button btnSaveAll;
        private Button btnClearAll;
        private Button btnRefresh;

        #endregion

        #region Constructors

        public LogUploaderView()
        {
            SuspendLayout();

            lvLogs = new ListView();
            lvLogs.View = View.Details;
            // Several rows can be selected for Save selected. HideSelection false keeps them
            // highlighted while a button has focus.
            lvLogs.MultiSelect = true;
            lvLogs.FullRowSelect = true;
            lvLogs.HideSelection = false;
            lvLogs.Location = new Point(3, 3);
            lvLogs.Size = new Size(245, 290);
            // Column 0 is the item's text (the number) and column 1 its first subitem (the start
            // time), which showTime writes through SubItems[1].
            lvLogs.Columns.Add("No.", 50);
            lvLogs.Columns.Add("Start time", 170);
            lvLogs.SelectedIndexChanged += new EventHandler(lvLogs_SelectedIndexChanged);
            addControl(lvLogs);

            addLabel("File name", 256, 6, 80);
            txtFileName = new TextBox();
            txtFileName.Location = new Point(340, 3);
            txtFileName.Size = new Size(145, 20);
            // The default name is set before TextChanged is hooked, so construction does not
            // trigger a sample update.
            txtFileName.Text = "log";
            txtFileName.TextChanged += new EventHandler(sampleSource_Changed);
            addControl(txtFileName);

            addLabel("Start index", 256, 32, 80);
            numStartIndex = new NumericUpDown();
            numStartIndex.Location = new Point(340, 29);
            numStartIndex.Size = new Size(80, 20);
            numStartIndex.Minimum = 0;
            // Limited to 0..99999, so GetStartIndex's cast of the decimal value to int is always
            // in range.
            numStartIndex.Maximum = 99999;
            numStartIndex.Value = 0;
            numStartIndex.ValueChanged += new EventHandler(sampleSource_Changed);
            addControl(numStartIndex);

            addLabel("Format", 256, 58, 80);
            rbCsv = new RadioButton();
            rbCsv.Text = "CSV";
            rbCsv.Location = new Point(340, 55);
            rbCsv.Size = new Size(60, 20);
            // CSV is the default. Both buttons have this control as parent, so they exclude each
            // other, and SaveAsXml reads only rbXml.
            rbCsv.Checked = true;
            addControl(rbCsv);
            rbXml = new RadioButton();
            rbXml.Text = "XML";
            rbXml.Location = new Point(405, 55);
            rbXml.Size = new Size(60, 20);
            // Fires on both check and uncheck, so one handler covers either choice.
            rbXml.CheckedChanged += new EventHandler(sampleSource_Changed);
            addControl(rbXml);

            addLabel("First file", 256, 84, 80);
            lblFilenameSample = addLabel("", 340, 84, 145);

            btnSaveSelected = addButton("Save selected", 256, 110, new EventHandler(btnSaveSelected_Click));
            btnSaveAll = addButton("Save all", 373, 110, new EventHandler(btnSaveAll_Click));
            btnRefresh = addButton("Refresh", 256, 140, new EventHandler(btnRefresh_Click));
            btnClearAll = addButton("Clear all", 373, 140, new EventHandler(btnClearAll_Click));

            Name = "LogUploaderView";
            Size = new Size(490, 300);
            ResumeLayout(false);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Must be set before the control loads, or no sample name is shown. The click handlers
        /// call it without a check and log what they catch.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ILogUploaderPresenter Presenter
        {
            get;
            set;
        }

        #endregion

        #region ILogUploaderView Members

        /// <summary>
        /// The focused log when it is selected, otherwise the first selected one; null when none
        /// is selected.
        /// </summary>
        public Log GetSelectedLog()
        {
            // With multi-select the focused row can be unselected. For example, with rows 3 and 5
            // selected, Ctrl-clicking 5 off leaves focus on 5, so row 3 is returned.
            if (lvLogs.FocusedItem != null && lvLogs.FocusedItem.Selected)
            {
                return (Log)lvLogs.FocusedItem.Tag;
            }
            if (lvLogs.SelectedItems.Count > 0)
            {
                return (Log)lvLogs.SelectedItems[0].Tag;
            }
            return null;
        }

        public List<Log> GetSelectedLogs()
        {
            List<Log> logs = new List<Log>();
            // Walks Items rather than SelectedItems, giving the logs in display order.
            foreach (ListViewItem item in lvLogs.Items)
            {
                if (item.Selected)
                {
                    logs.Add((Log)item.Tag);
                }
            }
            return logs;
        }

        public List<Log> GetAllLogs()
        {
            List<Log> logs = new List<Log>();
            foreach (ListViewItem item in lvLogs.Items)
            {
                logs.Add((Log)item.Tag);
            }
            return logs;
        }

        /// <summary>
        /// Replaces the whole list; times read before are dropped, as the logs may be new (after
        /// clearing, numbers can be reused).
        /// </summary>
        public void SetLogList(List<Log> logs)
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks until the control's thread has run the call, so the list is set
                // when this returns.
                this.Invoke(new SetLogListHandler(SetLogList), new object[] { logs });
                return;
            }

            // Clearing and re-adding rows raises SelectedIndexChanged, and this flag makes that
            // handler return. The finally block resets the flag and calls EndUpdate even when
            // adding an item fails.
            _updating = true;
            lvLogs.BeginUpdate();
            try
            {
                lvLogs.Items.Clear();
                // Null leaves the list empty.
                if (logs != null)
                {
                    foreach (Log log in logs)
                    {
                        lvLogs.Items.Add(createItem(log));
                    }
                }
            }
            finally
            {
                lvLogs.EndUpdate();
                _updating = false;
            }
        }

        /// <summary>
        /// Called by the background refresh. An unchanged list is left alone, so the selection
        /// stays; a changed one keeps the times already read, and the selection and focus of the
        /// log numbers still present.
        /// </summary>
        public void UpdateLogList(List<Log> list)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogListHandler(UpdateLogList), new object[] { list });
                return;
            }

            // Before the control is shown there is no thread to marshal to; the next refresh
            // fills it.
            if (list == null || !IsHandleCreated) return;

            // Same numbers in the same order: the new Log objects are dropped and the rows keep
            // the old ones, with their times.
            if (sameNumbers(list)) return;

            // The old rows are read before clearing: their logs by number, the selected numbers
            // and the focused log.
            Dictionary<int, Log> known = new Dictionary<int, Log>();
            List<int> selected = new List<int>();
            Log focused = lvLogs.FocusedItem != null ? (Log)lvLogs.FocusedItem.Tag : null;
            foreach (ListViewItem item in lvLogs.Items)
            {
                Log log = (Log)item.Tag;
                // If a number occurs twice, the later row wins.
                known[log.Number] = log;
                if (item.Selected)
                {
                    selected.Add(log.Number);
                }
            }

            _updating = true;
            lvLogs.BeginUpdate();
            try
            {
                lvLogs.Items.Clear();
                foreach (Log log in list)
                {
                    Log old;
                    // A time is carried over only when the new log has none. For example, log 4
                    // was read earlier, comes back with an empty time and gets the old one.
                    if (string.IsNullOrEmpty(log.StartTime) && known.TryGetValue(log.Number, out old))
                    {
                        log.StartTime = old.StartTime;
                    }
                    ListViewItem item = createItem(log);
                    lvLogs.Items.Add(item);
                    // Restored by number, so a log that moved keeps its selection; numbers that
                    // are gone drop out.
                    item.Selected = selected.Contains(log.Number);
                    if (focused != null && log.Number == focused.Number)
                    {
                        item.Focused = true;
                    }
                }
            }
            finally
            {
                lvLogs.EndUpdate();
                _updating = false;
            }
        }

        public string GetFileName()
        {
            return txtFileName.Text;
        }

        public int GetStartIndex()
        {
            return (int)numStartIndex.Value;
        }

        public bool SaveAsXml
        {
            get { return rbXml.Checked; }
        }

        /// <summary>
        /// Offers another name for a file that already exists; null when cancelled.
        /// </summary>
        public string AskFilename(string filename)
        {
            // The presenter builds paths with '\'; on Mono that is not a separator.
            string path = Path.GetFullPath(filename.Replace('\\', Path.DirectorySeparatorChar));

            // RestoreDirectory keeps the dialog from changing the current directory, against which
            // GetFullPath resolved this path and will resolve later relative names.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.CheckPathExists = true;
            // The dialog itself asks before an existing file is chosen.
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.RestoreDirectory = true;
            // The filter follows the chosen format.
            saveFileDialog.Filter = SaveAsXml ? Resources.XMLDialogFilter : Resources.CSVDialogFilter;
            saveFileDialog.InitialDirectory = Path.GetDirectoryName(path);
            saveFileDialog.FileName = Path.GetFileName(path);

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                return saveFileDialog.FileName;
            }
            return null;
        }

        public void SetFilenameSample(string filename)
        {
            lblFilenameSample.Text = filename;
        }

        #endregion

        #region Overridden Members

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (DesignMode || Presenter == null) return;

            // Shows the first file name once at load, when the presenter is set.
            updateSample();
        }

        #endregion

        #region Event Handlers

        private void lvLogs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored while a list rebuild changes the selection.
            if (_updating) return;

            try
            {
                Log log = GetSelectedLog();
                // The time is read from the relay once per log; the list keeps it afterwards.
                if (log == null || !string.IsNullOrEmpty(log.StartTime)) return;

                // showTime then copies whatever StartTime the log holds into its row.
                Presenter.GetTimeFor(log);
                showTime(log);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        private void sampleSource_Changed(object sender, EventArgs e)
        {
            // Raised by the file name, the start index, and rbXml's CheckedChanged.
            updateSample();
        }

        private void btnSaveSelected_Click(object sender, EventArgs e)
        {
            try
            {
                Presenter.SaveLogs();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        private void btnSaveAll_Click(object sender, EventArgs e)
        {
            try
            {
                Presenter.SaveAllLog();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        private void btnClearAll_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is cleared unless the user answers Yes.
                if (MessageBox.Show(Resources.AreYouSure, "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Presenter.ClearAllLogs();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                Presenter.GetLogs();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        #endregion

        #region Private methods

        private void updateSample()
        {
            // The change events can fire before a presenter is set.
            if (Presenter == null) return;

            try
            {
                Presenter.GetSampleFilename();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        /// <summary>
        /// True when the list shows exactly these log numbers in this order.
        /// </summary>
        private bool sameNumbers(List<Log> list)
        {
            // Compared by position: a new list [1, 2] against shown [2, 1] counts as a change, as
            // does any difference in count.
            if (list.Count != lvLogs.Items.Count) return false;

            for (int i = 0; i < list.Count; i++)
            {
                if (((Log)lvLogs.Items[i].Tag).Number != list[i].Number)
                {
                    return false;
                }
            }
            return true;
        }

        private void showTime(Log log)
        {
            foreach (ListViewItem item in lvLogs.Items)
            {
                // Matched by reference, so only the row holding this very Log object is updated,
                // not another with the same number.
                if (item.Tag == log)
                {
                    item.SubItems[1].Text = log.StartTime;
                }
            }
        }

        private ListViewItem createItem(Log log)
        {
            ListViewItem item = new ListViewItem(log.Number.ToString());
            // A missing time shows as an empty cell.
            item.SubItems.Add(log.StartTime ?? "");
            item.Tag = log;
            return item;
        }

        private void addControl(Control control)
        {
            // The tab index is assigned before the control is added, so tab order follows creation
            // order.
            control.TabIndex = _tabIndex++;
            Controls.Add(control);
        }

        private Label addLabel(string text, int x, int y, int width)
        {
            Label label = new Label();
            label.Text = text;
            label.Location = new Point(x, y);
            label.Size = new Size(width, 15);
            addControl(label);
            return label;
        }

        private Button addButton(string text, int x, int y, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Location = new Point(x, y);
            // Buttons here are 112 wide, two per row, at x 256 and x 373.
            button.Size = new Size(112, 25);
            button.UseVisualStyleBackColor = true;
            button.Click += click;
            addControl(button);
            return button;
        }

        #endregion
    }
}
