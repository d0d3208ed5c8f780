/*
 * Builds an editor for the relay's logging configuration in code and moves values between its
 * controls and a LogConfiguration object. SetCurrentConfiguration fills the controls from a
 * configuration and keeps that object. GetCurrentConfiguration parses the controls and writes them
 * back into the same object; the save and upload handlers call it before they call the presenter.
 * Edits to the fields that the memory values depend on build a throwaway LogConfiguration and show
 * its derived values, leaving the kept one alone. The buttons and the saved-file list forward to
 * the presenter and pass any exception to the logger; an upload also asks the log uploader to
 * reload its list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MotProtect.Model;
using MotProtect.Properties;

namespace MotProtect.Ui
{
    /// <summary>
    /// Edits the relay's logging configuration and the configurations saved as files. The
    /// controls are built in code; there is no designer file.
    /// </summary>
    public class LogConfigurationView : UserControl, ILogConfigurationView
    {
        #region Private fields

        /// <summary>
        /// Trigger values in the order the combo box lists them; the selected index maps back here.
        /// </summary>
        private readonly Triggers[] _triggers = (Triggers[])Enum.GetValues(typeof(Triggers));

        /// <summary>
        /// The configuration last shown; GetCurrentConfiguration writes the fields back into it.
        /// </summary>
        private LogConfiguration _configuration;
        private Dictionary<string, LogConfiguration> _configurations;
        /// <summary>
        /// Next tab index. addControl hands it out and counts up from 0, so the tab order follows
        /// the order in which the constructor adds controls.
        /// </summary>
        private int _tabIndex;

        private RedTextBox txtResolution;
        private CheckBox chbStoreIrms;
        private CheckBox chbStoreCosphiU;
        private ComboBox cmbTriggerOn;
        private CheckBox chbExternalInput;
        private RadioButton rbRasingEdge;
        private RadioButton rbFallingEdge;
        private RedTextBox txtParameter1;
        private Label lblParameter1Format;
        private RedTextBox txtTHold;
        private CheckBox chbWriteMode;
        private RedTextBox txtPreTrigger;
        private RedTextBox txtPostTrigger;
        private Label lblFreeMem;
        private Label lblNumberOfLogs;
        private Label lblMemorySizeSamples;
        private Label lblMemorySizeSeconds;
        private ListBox lstConfigurations;
        private Button btnOpen;
        private Button btnSave;
        private Button btnDelete;
        private Button btnDefault;
        private Button btnUpload;
        private Button btnDownload;

        #endregion

        #region Constructors

        /// <summary>
        /// Controls sit at fixed pixel positions in two columns: the configuration fields from x 3
        /// and the saved-file list from x 305. Layout is suspended while they are added, and
        /// ResumeLayout(false) resumes it without forcing an immediate layout pass.
        /// </summary>
        public LogConfigurationView()
        {
            SuspendLayout();

            // Left part: the fields of one configuration.
            addLabel("Resolution, ms", 3, 6, 95);
            txtResolution = addTextBox(98, 3);
            chbStoreIrms = addCheckBox("Irms", 165, 3, 55);
            chbStoreCosphiU = addCheckBox("cosφ, U", 222, 3, 78);

            addLabel("Trigger on", 3, 32, 95);
            cmbTriggerOn = new ComboBox();
            cmbTriggerOn.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbTriggerOn.Location = new Point(98, 29);
            cmbTriggerOn.Size = new Size(80, 21);
            // Items are added in the same order as _triggers, so a combo index is also an index
            // into that array. The texts come from the enum's type converter, which gives the
            // member name unless the enum declares its own converter.
            foreach (Triggers trigger in _triggers)
            {
                cmbTriggerOn.Items.Add(TypeDescriptor.GetConverter(typeof(Triggers)).ConvertToString(trigger));
            }
            // Hooked after the items are filled. The list starts with no selection, so
            // selectedTrigger falls back to Current until a trigger is chosen.
            cmbTriggerOn.SelectedIndexChanged += new EventHandler(cmbTriggerOn_SelectedIndexChanged);
            addControl(cmbTriggerOn);
            chbExternalInput = addCheckBox("External input", 184, 29, 116);

            addLabel("Edge", 3, 58, 95);
            // Both radio buttons sit directly on this control, so checking one unchecks the other.
            // GetCurrentConfiguration reads only the rising one.
            rbRasingEdge = addRadioButton("Rising", 98, 55, 65);
            rbFallingEdge = addRadioButton("Falling", 165, 55, 70);

            addLabel("Level", 3, 84, 95);
            txtParameter1 = addTextBox(98, 81);
            lblParameter1Format = addLabel("", 156, 84, 40);

            addLabel("THold, ms", 3, 110, 95);
            txtTHold = addTextBox(98, 107);
            chbWriteMode = addCheckBox("Overwrite", 165, 107, 100);

            addLabel("Pre-trigger, s", 3, 136, 95);
            txtPreTrigger = addTextBox(98, 133);

            addLabel("Post-trigger, s", 3, 162, 95);
            txtPostTrigger = addTextBox(98, 159);

            // Read-only values, shown from the device's free memory.
            addLabel("Free mem, KB", 3, 192, 95);
            lblFreeMem = addLabel("", 98, 192, 60);
            addLabel("Logs", 165, 192, 70);
            lblNumberOfLogs = addLabel("", 235, 192, 65);
            addLabel("Samples", 3, 214, 95);
            lblMemorySizeSamples = addLabel("", 98, 214, 60);
            addLabel("Seconds", 165, 214, 70);
            lblMemorySizeSeconds = addLabel("", 235, 214, 65);

            btnUpload = addButton("Upload", 3, 243, new EventHandler(btnUpload_Click));
            btnDownload = addButton("Download", 98, 243, new EventHandler(btnDownload_Click));

            // Right part: the configurations saved as files.
            addLabel("Saved configurations", 305, 3, 172);
            lstConfigurations = new ListBox();
            lstConfigurations.Location = new Point(305, 20);
            lstConfigurations.Size = new Size(172, 186);
            lstConfigurations.IntegralHeight = false;
            // The list holds the LogConfiguration objects themselves and shows their
            // ConfigurationName, so SelectedItem is a configuration.
            lstConfigurations.DisplayMember = "ConfigurationName";
            // A double-click opens the selected entry through the same handler as the Open button.
            lstConfigurations.DoubleClick += new EventHandler(btnOpen_Click);
            addControl(lstConfigurations);

            btnOpen = addButton("Open", 305, 213, new EventHandler(btnOpen_Click));
            btnSave = addButton("Save", 393, 213, new EventHandler(btnSave_Click));
            btnDelete = addButton("Delete", 305, 243, new EventHandler(btnDelete_Click));
            btnDefault = addButton("Default", 393, 243, new EventHandler(btnDefault_Click));

            // Any edit of a field that the calculated values depend on refreshes them.
            txtResolution.TextChanged += new EventHandler(field_Changed);
            txtPreTrigger.TextChanged += new EventHandler(field_Changed);
            txtPostTrigger.TextChanged += new EventHandler(field_Changed);
            chbStoreIrms.CheckedChanged += new EventHandler(field_Changed);
            chbStoreCosphiU.CheckedChanged += new EventHandler(field_Changed);

            Name = "LogConfigurationView";
            Size = new Size(480, 300);
            ResumeLayout(false);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Must be set before the control loads: OnLoad skips the initial fill without it. The
        /// click handlers call it without a check, so a click before then ends in their catch.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ILogConfigurationPresenter Presenter
        {
            get;
            set;
        }

        /// <summary>
        /// Refreshes the log list after an upload, which clears the relay's logs.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ILogUploaderPresenter LogUploader
        {
            get;
            set;
        }

        #endregion

        #region ILogConfigurationView Members

        /// <summary>
        /// All fields are parsed before any is written back, so a bad value throws
        /// FormatException and leaves the kept configuration unchanged.
        /// </summary>
        public LogConfiguration GetCurrentConfiguration()
        {
            int resolution = int.Parse(txtResolution.Text);
            // double.Parse here and ToString in SetCurrentConfiguration both use the current
            // culture, so shown values parse back unchanged in the same culture.
            double parameter1 = double.Parse(txtParameter1.Text);
            int tHold = int.Parse(txtTHold.Text);
            double preTrigger = double.Parse(txtPreTrigger.Text);
            double postTrigger = double.Parse(txtPostTrigger.Text);

            if (_configuration == null)
            {
                _configuration = new LogConfiguration();
            }

            _configuration.Resolution = resolution;
            _configuration.StoreIrms = chbStoreIrms.Checked;
            _configuration.StoreCosphiU = chbStoreCosphiU.Checked;
            _configuration.RasingEdge = rbRasingEdge.Checked;
            _configuration.ExternalInput = chbExternalInput.Checked;
            _configuration.THold = tHold;
            _configuration.PreTrigger = preTrigger;
            _configuration.PostTrigger = postTrigger;
            _configuration.WriteMode = chbWriteMode.Checked;
            // Parameter1 goes first: setting TriggerOn rounds it to the trigger's precision and
            // sets its unit.
            _configuration.Parameter1 = parameter1;
            _configuration.TriggerOn = selectedTrigger();

            // The kept object itself is returned, not a copy, so a later call changes what callers
            // already hold.
            return _configuration;
        }

        /// <summary>
        /// A valid configuration (read from the device) becomes the reference of the red text
        /// boxes; any other is shown in red where it differs from that reference.
        /// </summary>
        public void SetCurrentConfiguration(LogConfiguration logConfiguration, bool valid)
        {
            // A null configuration leaves the controls and the kept configuration as they were.
            if (logConfiguration == null) return;

            // Kept before the text boxes are set, because their TextChanged events run
            // field_Changed, which takes FreeMem from this field.
            _configuration = logConfiguration;

            // WriteInit follows valid only for these five text assignments and is switched off
            // straight after, so only they, and only for a valid configuration, run with it on.
            setWriteInit(valid);
            txtResolution.Text = logConfiguration.Resolution.ToString();
            txtParameter1.Text = logConfiguration.Parameter1.ToString();
            txtTHold.Text = logConfiguration.THold.ToString();
            txtPreTrigger.Text = logConfiguration.PreTrigger.ToString();
            txtPostTrigger.Text = logConfiguration.PostTrigger.ToString();
            setWriteInit(false);

            chbStoreIrms.Checked = logConfiguration.StoreIrms;
            chbStoreCosphiU.Checked = logConfiguration.StoreCosphiU;
            chbExternalInput.Checked = logConfiguration.ExternalInput;
            chbWriteMode.Checked = logConfiguration.WriteMode;
            rbRasingEdge.Checked = logConfiguration.RasingEdge;
            rbFallingEdge.Checked = logConfiguration.FallingEdge;
            // Array.IndexOf gives -1 for a trigger missing from the array, which clears the
            // selection. The change raises cmbTriggerOn_SelectedIndexChanged, which also writes
            // the format label.
            cmbTriggerOn.SelectedIndex = Array.IndexOf(_triggers, logConfiguration.TriggerOn);
            // Set after the selection, so the label ends with this configuration's own format
            // rather than the one the handler derived.
            lblParameter1Format.Text = logConfiguration.Parameter1Format;

            // Runs last, so the calculated labels show the configuration's own values and replace
            // whatever the field events computed while the controls were filled.
            showCalculated(logConfiguration);
        }

        /// <summary>
        /// Lists the configurations by name; the dictionary (file path to configuration) is kept.
        /// </summary>
        public void SetConfigurationList(Dictionary<string, LogConfiguration> configurations)
        {
            _configurations = configurations;

            List<LogConfiguration> list = new List<LogConfiguration>();
            // A null dictionary gives an empty list.
            if (configurations != null)
            {
                list.AddRange(configurations.Values);
            }
            // Sorted by name, ignoring case, in the current culture; for example "beta" and
            // "Alpha" list as Alpha, then beta.
            list.Sort(delegate(LogConfiguration a, LogConfiguration b)
            {
                return string.Compare(a.ConfigurationName, b.ConfigurationName, StringComparison.CurrentCultureIgnoreCase);
            });

            // BeginUpdate and EndUpdate keep the list from repainting for each item added.
            lstConfigurations.BeginUpdate();
            lstConfigurations.Items.Clear();
            foreach (LogConfiguration configuration in list)
            {
                lstConfigurations.Items.Add(configuration);
            }
            lstConfigurations.EndUpdate();
        }

        #endregion

        #region Overridden Members

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Nothing is loaded in the designer or without a presenter.
            if (DesignMode || Presenter == null) return;

            // The list is filled before the default configuration is requested. A failure in
            // either is logged and the control still shows whatever was filled.
            try
            {
                SetConfigurationList(Presenter.GetConfigurations());
                Presenter.SetDefaultConfiguration();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        #endregion

        #region Event Handlers

        private void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // SelectedItem is null when nothing is selected, and that null is passed on to the
                // presenter as is.
                Presenter.OpenConfiguration(lstConfigurations.SelectedItem as LogConfiguration);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Parsed first, so a bad field is reported before a name is asked for.
                GetCurrentConfiguration();

                string name = InputForm.GetInput();
                // Null means the input was cancelled; an empty name would make a file ".xml".
                if (name == null || name.Trim().Length == 0) return;

                // The name is trimmed, so leading or trailing spaces never reach the presenter.
                Presenter.SaveConfiguration(name.Trim());
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                LogConfiguration configuration = lstConfigurations.SelectedItem as LogConfiguration;
                // With nothing selected, no question is asked.
                if (configuration == null) return;

                if (MessageBox.Show(Resources.DeleteConfiguraiton, "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Presenter.DeleteConfiguration(configuration);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        private void btnDefault_Click(object sender, EventArgs e)
        {
            try
            {
                Presenter.SetDefaultConfiguration();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            try
            {
                // Parsed first, so a bad field is reported before the question.
                GetCurrentConfiguration();

                // Writing the logging set-up clears the logs stored on the relay.
                if (MessageBox.Show(Resources.LogConfigClearConfirmation, "", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }

                // Reached only after a Yes. GetCurrentConfiguration has already written the fields
                // into the kept configuration either way.
                Presenter.UploadConfiguration();

                if (LogUploader != null)
                {
                    // Optional: without an uploader presenter the log list is not reloaded.
                    LogUploader.GetLogs();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            try
            {
                Presenter.DownloadConfiguration();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        private void cmbTriggerOn_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The unit comes from the model, which sets it together with the trigger.
            LogConfiguration probe = new LogConfiguration();
            // A fresh probe is used, so changing the trigger leaves the kept configuration
            // untouched until GetCurrentConfiguration runs.
            probe.TriggerOn = selectedTrigger();
            lblParameter1Format.Text = probe.Parameter1Format;
        }

        private void field_Changed(object sender, EventArgs e)
        {
            // Shows the calculated values for the fields as edited; a field that does not parse
            // hides the values that need it.
            LogConfiguration probe = new LogConfiguration();
            // FreeMem comes from the kept configuration because no field holds it; it is 0 before
            // any configuration has been shown.
            probe.FreeMem = _configuration != null ? _configuration.FreeMem : 0;
            probe.StoreIrms = chbStoreIrms.Checked;
            probe.StoreCosphiU = chbStoreCosphiU.Checked;

            int resolution;
            double preTrigger;
            double postTrigger;
            // The non-short-circuit & runs all three TryParse calls, so preTrigger and postTrigger
            // are always assigned, with 0 for a field that fails. With && the compiler would
            // reject their use below.
            bool parsed = int.TryParse(txtResolution.Text, out resolution)
                & double.TryParse(txtPreTrigger.Text, out preTrigger)
                & double.TryParse(txtPostTrigger.Text, out postTrigger);
            // Any failure sets Resolution to 0, which makes showCalculated print "-" for seconds
            // and logs. For example, a resolution of "abc" shows dashes even when both trigger
            // times are valid.
            probe.Resolution = parsed ? resolution : 0;
            probe.PreTrigger = preTrigger;
            probe.PostTrigger = postTrigger;

            showCalculated(probe);
        }

        #endregion

        #region Private methods

        private Triggers selectedTrigger()
        {
            // No selection (-1) maps to Current instead of indexing out of the array.
            if (cmbTriggerOn.SelectedIndex < 0)
            {
                return Triggers.Current;
            }
            return _triggers[cmbTriggerOn.SelectedIndex];
        }

        /// <summary>
        /// MemorySizeSeconds divides by 1000 / Resolution (integer division), so it is shown only
        /// when that divisor is not zero; NumberOfLogs only when Resolution is not zero.
        /// </summary>
        private void showCalculated(LogConfiguration configuration)
        {
            lblFreeMem.Text = configuration.FreeMem.ToString();
            lblMemorySizeSamples.Text = configuration.MemorySizeSamples.ToString();

            int resolution = configuration.Resolution;
            // resolution != 0 is tested first, so && never evaluates 1000 / 0. Resolution 10 gives
            // a divisor of 100 and a value; 1500 gives 1000 / 1500 = 0 and "-"; -1500 also gives
            // 0, because integer division truncates.
            if (resolution != 0 && 1000 / resolution != 0)
            {
                lblMemorySizeSeconds.Text = configuration.MemorySizeSeconds.ToString();
            }
            else
            {
                lblMemorySizeSeconds.Text = "-";
            }

            if (resolution != 0)
            {
                lblNumberOfLogs.Text = configuration.NumberOfLogs.ToString();
            }
            else
            {
                lblNumberOfLogs.Text = "-";
            }
        }

        /// <summary>
        /// Applies to the five RedTextBox fields only; the check boxes, radio buttons and combo
        /// have no such setting.
        /// </summary>
        private void setWriteInit(bool writeInit)
        {
            txtResolution.WriteInit = writeInit;
            txtParameter1.WriteInit = writeInit;
            txtTHold.WriteInit = writeInit;
            txtPreTrigger.WriteInit = writeInit;
            txtPostTrigger.WriteInit = writeInit;
        }

        /// <summary>
        /// The tab index is assigned before the control is added. Labels take numbers too, so the
        /// tab indices of input controls have gaps.
        /// </summary>
        private void addControl(Control control)
        {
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

        /// <summary>
        /// Every text box is a RedTextBox of the same fixed size, 55 by 20.
        /// </summary>
        private RedTextBox addTextBox(int x, int y)
        {
            RedTextBox textBox = new RedTextBox();
            textBox.Location = new Point(x, y);
            textBox.Size = new Size(55, 20);
            addControl(textBox);
            return textBox;
        }

        private CheckBox addCheckBox(string text, int x, int y, int width)
        {
            CheckBox checkBox = new CheckBox();
            checkBox.Text = text;
            checkBox.Location = new Point(x, y);
            checkBox.Size = new Size(width, 20);
            addControl(checkBox);
            return checkBox;
        }

        private RadioButton addRadioButton(string text, int x, int y, int width)
        {
            RadioButton radioButton = new RadioButton();
            radioButton.Text = text;
            radioButton.Location = new Point(x, y);
            radioButton.Size = new Size(width, 20);
            addControl(radioButton);
            return radioButton;
        }

        /// <summary>
        /// The click handler is attached here, so each button has its one handler from
        /// construction.
        /// </summary>
        private Button addButton(string text, int x, int y, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Location = new Point(x, y);
            button.Size = new Size(84, 25);
            button.UseVisualStyleBackColor = true;
            button.Click += click;
            addControl(button);
            return button;
        }

        #endregion
    }
}
