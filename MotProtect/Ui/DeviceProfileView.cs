/*
 * Builds the device-profile editor in code: the saved-profile list with six buttons, then Nominal,
 * Transformer and Pulse fields on the left and the Shutoff and Warning levels on the right.
 * SetCurrentProfile keeps the presenter's DeviceProfile and fills the fields from it.
 * GetCurrentProfile parses the fields back into that same object and its parts. SetProfileList
 * fills the list in dictionary order, so a selected row maps back to the presenter's own instance.
 * Each button handler calls one presenter method and shows any exception through Logger.Log.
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
    /// Shows and edits one device profile and lists the saved ones. Built in code: two columns of
    /// label + field rows under the profile list.
    /// </summary>
    public partial class DeviceProfileView : UserControl, IDeviceProfileView
    {
        /// <summary>
        /// Vertical pitch in pixels of every header and field row in both columns.
        /// </summary>
        private const int RowHeight = 26;
        /// <summary>
        /// Both columns start at y = 120, below the profile list, which runs from y = 3 to 111.
        /// </summary>
        private const int Top0 = 120;

        /// <summary>
        /// The profile last shown. GetCurrentProfile writes into it, so the presenter gets back the
        /// same object with its parts changed in place.
        /// </summary>
        private DeviceProfile _profile;
        /// <summary>
        /// Profiles in the order of listProfiles' items.
        /// </summary>
        private List<DeviceProfile> _listed = new List<DeviceProfile>();
        /// <summary>
        /// Only the text boxes join this list. sdsView and the check boxes are not touched by
        /// setWriteInit.
        /// </summary>
        private List<RedTextBox> _boxes = new List<RedTextBox>();
        /// <summary>
        /// Next free row for each column: index 0 is the left column and index 1 the right. Headers
        /// take a row just as fields do.
        /// </summary>
        private int[] _rows = new int[2];

        private ListBox listProfiles;
        private RedTextBox textPower, textCurr, textVolt, textCosp, textEta;
        private SdsView sdsView;
        private CheckBox chbTransformerUsed, chbShutoffFixed, chbWarningFixed;
        private RedTextBox textDividend, textDivisor;
        private RedTextBox textPpamp, textFmax, textFmode;
        private RedTextBox textShutoffLevelA, textShutoffPotRangeLow, textShutoffScaleStepX, textShutoffHoldTime;
        private RedTextBox textWarningLevelA, textWarningPotRangeLow, textWarningScaleStepX, textWarningHoldTime;

        public DeviceProfileView()
        {
            SuspendLayout();
            Size = new Size(560, 640);

            listProfiles = new ListBox { Location = new Point(3, 3), Size = new Size(330, 108), IntegralHeight = false };
            listProfiles.DoubleClick += btnOpen_Click;
            Controls.Add(listProfiles);
            // Buttons form a grid of two columns and three rows right of the list; for example
            // Download (column 1, row 2) lands at (450, 75).
            addButton("Open", 0, 0, btnOpen_Click);
            addButton("Save", 0, 1, btnSave_Click);
            addButton("Delete", 0, 2, btnDelete_Click);
            addButton("Default", 1, 0, btnDefault_Click);
            addButton("Upload", 1, 1, btnUpload_Click);
            addButton("Download", 1, 2, btnDownload_Click);

            // The left column uses 15 rows (three headers and twelve fields), so its last row is
            // at y = 120 + 14 * 26 = 484.
            addHeader(0, "Nominal");
            textPower = addBox(0, "Power, kW");
            textCurr = addBox(0, "Current, A");
            textVolt = addBox(0, "Voltage, V");
            textCosp = addBox(0, "cos φ");
            textEta = addBox(0, "Efficiency");
            // addRow returns the control with its own type, so the SdsView and the check boxes can
            // be kept in typed fields without a cast.
            sdsView = addRow(0, "Connection", new SdsView());
            addHeader(0, "Transformer");
            chbTransformerUsed = addRow(0, "Used", new CheckBox());
            textDividend = addBox(0, "Dividend");
            textDivisor = addBox(0, "Divisor");
            addHeader(0, "Pulse output");
            textPpamp = addBox(0, "Pulses per A");
            textFmax = addBox(0, "Max. frequency");
            textFmode = addBox(0, "Mode");

            // The right column is offset 280 pixels to the right and counts its rows separately
            // from the left one.
            addHeader(1, "Shutoff level");
            textShutoffLevelA = addBox(1, "Level, A");
            textShutoffPotRangeLow = addBox(1, "Pot. range low");
            textShutoffScaleStepX = addBox(1, "Scale step");
            textShutoffHoldTime = addBox(1, "Hold time");
            chbShutoffFixed = addRow(1, "Fixed", new CheckBox());
            addHeader(1, "Warning level");
            textWarningLevelA = addBox(1, "Level, A");
            textWarningPotRangeLow = addBox(1, "Pot. range low");
            textWarningScaleStepX = addBox(1, "Scale step");
            textWarningHoldTime = addBox(1, "Hold time");
            chbWarningFixed = addRow(1, "Fixed", new CheckBox());
            ResumeLayout(false);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDeviceProfilePresenter Presenter
        {
            get;
            set;
        }

        #region Layout helpers

        private void addButton(string text, int column, int row, EventHandler click)
        {
            Button button = new Button { Text = text, Location = new Point(345 + column * 105, 3 + row * 36), Size = new Size(100, 30) };
            button.Click += click;
            Controls.Add(button);
        }

        private void addHeader(int column, string text)
        {
            // The header uses a bold copy of the control's font. It starts at x = 3, while field
            // labels start at 13, so the fields appear indented under it.
            Controls.Add(new Label { Text = text, Font = new Font(Font, FontStyle.Bold), AutoSize = true,
                                     Location = new Point(3 + column * 280, Top0 + _rows[column]++ * RowHeight + 4) });
        }

        private T addRow<T>(int column, string text, T control) where T : Control
        {
            // Takes the column's next row and advances it. The label is dropped 4 pixels to line
            // up with the control's text.
            int y = Top0 + _rows[column]++ * RowHeight;
            Controls.Add(new Label { Text = text, AutoSize = true, Location = new Point(13 + column * 280, y + 4) });
            control.Location = new Point(125 + column * 280, y);
            Controls.Add(control);
            return control;
        }

        private RedTextBox addBox(int column, string text)
        {
            // Boxes are 140 wide and are the only controls added to _boxes.
            RedTextBox box = addRow(column, text, new RedTextBox { Width = 140 });
            _boxes.Add(box);
            return box;
        }

        #endregion

        /// <summary>
        /// Nothing runs in the designer or before a presenter is assigned. The list is filled
        /// before the default profile is shown, and a failure is only reported.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (DesignMode || Presenter == null) return;
            try
            {
                SetProfileList(Presenter.GetProfiles());
                Presenter.SetDefaultProfile();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        #region IDeviceProfileView Members

        /// <summary>
        /// Writes the field values into the kept profile and returns it.
        /// </summary>
        public DeviceProfile GetCurrentProfile()
        {
            // Returns null when no profile has been shown. Each part of the kept profile must be
            // non-null, as every part is written below.
            if (_profile == null) return null;

            // Fields are parsed in order with the current culture, matching the ToString used when
            // they were filled. A FormatException leaves the fields before the bad one already
            // written into the kept profile. VOLT, Dividend, Divisor, FMAX and the hold times use
            // int.Parse, so text such as 400.5 throws.
            _profile.Nominal.POWER = double.Parse(textPower.Text);
            _profile.Nominal.CURR = double.Parse(textCurr.Text);
            _profile.Nominal.VOLT = int.Parse(textVolt.Text);
            _profile.Nominal.COSP = double.Parse(textCosp.Text);
            _profile.Nominal.ETA = double.Parse(textEta.Text);
            _profile.Nominal.SDS = sdsView.Sds;
            _profile.Transformer.Used = chbTransformerUsed.Checked;
            _profile.Transformer.Dividend = int.Parse(textDividend.Text);
            _profile.Transformer.Divisor = int.Parse(textDivisor.Text);
            _profile.PulseOutput.PPAMP = double.Parse(textPpamp.Text);
            _profile.PulseOutput.FMAX = int.Parse(textFmax.Text);
            // Only the first non-blank character is kept, so " x " gives 'x'. Blank text leaves
            // the previous FMODE in place.
            if (textFmode.Text.Trim().Length > 0)
            {
                _profile.PulseOutput.FMODE = textFmode.Text.Trim()[0];
            }
            // Both levels use the same helper, so their fields are read in the same order.
            readLevel(_profile.ShutoffLevel, textShutoffLevelA, textShutoffPotRangeLow, textShutoffScaleStepX, textShutoffHoldTime, chbShutoffFixed);
            readLevel(_profile.WarningLevel, textWarningLevelA, textWarningPotRangeLow, textWarningScaleStepX, textWarningHoldTime, chbWarningFixed);
            return _profile;
        }

        /// <summary>
        /// A valid profile (read from the relay) becomes the reference the fields turn red against.
        /// </summary>
        public void SetCurrentProfile(DeviceProfile deviceProfile, bool valid)
        {
            // Stored before the null check, so passing null clears the kept profile and
            // GetCurrentProfile then returns null.
            _profile = deviceProfile;
            if (deviceProfile == null) return;

            // WriteInit is on for every text box only while the values are written. The finally
            // turns it off again even if a write throws.
            setWriteInit(valid);
            try
            {
                textPower.Text = deviceProfile.Nominal.POWER.ToString();
                textCurr.Text = deviceProfile.Nominal.CURR.ToString();
                textVolt.Text = deviceProfile.Nominal.VOLT.ToString();
                textCosp.Text = deviceProfile.Nominal.COSP.ToString();
                textEta.Text = deviceProfile.Nominal.ETA.ToString();
                sdsView.Sds = deviceProfile.Nominal.SDS;
                chbTransformerUsed.Checked = deviceProfile.Transformer.Used;
                textDividend.Text = deviceProfile.Transformer.Dividend.ToString();
                textDivisor.Text = deviceProfile.Transformer.Divisor.ToString();
                textPpamp.Text = deviceProfile.PulseOutput.PPAMP.ToString();
                textFmax.Text = deviceProfile.PulseOutput.FMAX.ToString();
                // FMODE is a single char and is shown as one character.
                textFmode.Text = deviceProfile.PulseOutput.FMODE.ToString();
                writeLevel(deviceProfile.ShutoffLevel, textShutoffLevelA, textShutoffPotRangeLow, textShutoffScaleStepX, textShutoffHoldTime, chbShutoffFixed);
                writeLevel(deviceProfile.WarningLevel, textWarningLevelA, textWarningPotRangeLow, textWarningScaleStepX, textWarningHoldTime, chbWarningFixed);
            }
            finally
            {
                setWriteInit(false);
            }
        }

        public void SetProfileList(Dictionary<string, DeviceProfile> profiles)
        {
            // Both lists are cleared and refilled in the same dictionary order, so a ListBox index
            // is also an index into _listed. A null dictionary leaves both empty.
            _listed.Clear();
            listProfiles.Items.Clear();
            if (profiles == null) return;

            foreach (var i in profiles)
            {
                _listed.Add(i.Value);
                // A profile without ProfileName is shown by its file name without the extension.
                listProfiles.Items.Add(i.Value.ProfileName ?? System.IO.Path.GetFileNameWithoutExtension(i.Key));
            }
        }

        #endregion

        private void setWriteInit(bool value)
        {
            foreach (RedTextBox box in _boxes)
            {
                box.WriteInit = value;
            }
        }

        /// <summary>
        /// Mirror of readLevel. Both must handle the same five values so that a shown profile reads
        /// back unchanged.
        /// </summary>
        private static void writeLevel(OutputLevel level, RedTextBox levelA, RedTextBox potRangeLow, RedTextBox scaleStepX, RedTextBox holdTime, CheckBox chbFixed)
        {
            levelA.Text = level.LevelA.ToString();
            potRangeLow.Text = level.PotRangeLow.ToString();
            scaleStepX.Text = level.ScaleStepX.ToString();
            holdTime.Text = level.SignalHoldTime.ToString();
            chbFixed.Checked = level.Fixed;
        }

        /// <summary>
        /// LevelA, PotRangeLow and ScaleStepX parse as double, and SignalHoldTime as int.
        /// </summary>
        private static void readLevel(OutputLevel level, RedTextBox levelA, RedTextBox potRangeLow, RedTextBox scaleStepX, RedTextBox holdTime, CheckBox chbFixed)
        {
            level.LevelA = double.Parse(levelA.Text);
            level.PotRangeLow = double.Parse(potRangeLow.Text);
            level.ScaleStepX = double.Parse(scaleStepX.Text);
            level.SignalHoldTime = int.Parse(holdTime.Text);
            level.Fixed = chbFixed.Checked;
        }

        /// <summary>
        /// SelectedIndex is -1 with nothing selected, which gives null, and the handlers pass that
        /// on to the presenter.
        /// </summary>
        private DeviceProfile selectedProfile()
        {
            int index = listProfiles.SelectedIndex;
            return index >= 0 && index < _listed.Count ? _listed[index] : null;
        }

        #region Event Handlers

        private void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                Presenter.OpenProfile(selectedProfile());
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
                // An empty or null answer from the input dialog cancels the save before the
                // presenter is called.
                string name = InputForm.GetInput();
                if (string.IsNullOrEmpty(name)) return;
                Presenter.SaveProfile(name);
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
                // With nothing selected there is no confirmation and no call.
                DeviceProfile profile = selectedProfile();
                if (profile == null) return;
                // Asks with the localized DeleteProfile text and the control's Text as caption.
                // Only Yes deletes.
                if (MessageBox.Show(Resources.DeleteProfile, Text, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Presenter.DeleteProfile(profile);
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
                // Each of these handlers calls one presenter method, and any exception from it is
                // shown by Logger.Log instead of escaping the click event.
                Presenter.SetDefaultProfile();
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
                // Errors raised while the presenter does its work end up in this catch and are
                // shown to the user.
                Presenter.UploadProfile();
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
                // Same pattern as Upload: one presenter call, with any exception shown by
                // Logger.Log.
                Presenter.DownloadProfile();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        #endregion
    }
}
