/*
 * Builds the motor-data editor in code and forwards each button to the presenter. The presenter
 * pushes a MotorInfo in with SetCurrentMotorInfo and reads it back with GetCurrentMotorInfo, and
 * both work on the one kept object. The saved motors arrive as a path-to-motor dictionary through
 * SetMotorList. Selecting a list row maps its index back to that same instance, so the presenter
 * can find it again by reference. Exceptions from every handler, and from loading, are shown to
 * the user through Logger.Log.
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
    /// Shows and edits motor data, lists the saved motors and copies the data into the device
    /// profile. Built in code: label + field rows above the motor list.
    /// </summary>
    public partial class ApproximationHelpView : UserControl, IApproximationHelpView
    {
        /// <summary>
        /// Vertical pitch in pixels of each label + field row and each check-box row.
        /// </summary>
        private const int RowHeight = 26;

        /// <summary>
        /// Kept between show and read back, so its Changed flags compare with the last
        /// SetAllNotChanged snapshot.
        /// </summary>
        private MotorInfo _motorInfo;
        /// <summary>
        /// Motors in the order of listMotors' items.
        /// </summary>
        private List<MotorInfo> _listed = new List<MotorInfo>();
        /// <summary>
        /// Only the text boxes are collected here, so setWriteInit reaches them and never the check
        /// boxes.
        /// </summary>
        private List<RedTextBox> _boxes = new List<RedTextBox>();
        /// <summary>
        /// Index of the next free row. It is advanced by addBox and addCheckBox, so the order of
        /// the calls in the constructor fixes the top-to-bottom order on screen.
        /// </summary>
        private int _row;

        private RedTextBox textName, textPower, textDeltaVoltage, textDeltaCurrent, textStarVoltage, textStarCurrent, textCosPhi, textEta;
        private CheckBox chbCurrentEnteredByUser, chbCosPhiEnteredByUser;
        private ListBox listMotors;

        public ApproximationHelpView()
        {
            SuspendLayout();
            Size = new Size(400, 640);

            textName = addBox("Name");
            textPower = addBox("Power, kW");
            textDeltaVoltage = addBox("Delta voltage, V");
            textDeltaCurrent = addBox("Delta current, A");
            textStarVoltage = addBox("Star voltage, V");
            textStarCurrent = addBox("Star current, A");
            textCosPhi = addBox("cos φ");
            textEta = addBox("Efficiency");
            chbCurrentEnteredByUser = addCheckBox("Current measured on the motor");
            // Keeps the Eta box's ReadOnly state in step whenever the box is toggled, including
            // when SetCurrentMotorInfo sets Checked.
            chbCurrentEnteredByUser.CheckedChanged += chbCurrentEnteredByUser_CheckedChanged;
            chbCosPhiEnteredByUser = addCheckBox("cos φ entered by user");

            // After eight boxes and two check boxes _row is 10, so the buttons sit at y = 10 + 10
            // * 26 = 270, just below the last row.
            int y = 10 + _row * RowHeight;
            addButton("Recalculate", 3, y, 135, btnRecalculate_Click);
            addButton("Copy to profile", 145, y, 135, btnCopyToProfile_Click);

            // The list and its side buttons start at 315; the side buttons are 30 high and placed
            // 36 apart.
            y += 45;
            listMotors = new ListBox { Location = new Point(3, y), Size = new Size(277, 220), IntegralHeight = false };
            // Double-clicking a motor does the same as the Open button.
            listMotors.DoubleClick += btnOpen_Click;
            Controls.Add(listMotors);
            addButton("Open", 290, y, 100, btnOpen_Click);
            addButton("Save", 290, y + 36, 100, btnSave_Click);
            addButton("Delete", 290, y + 72, 100, btnDelete_Click);
            addButton("Default", 290, y + 108, 100, btnDefault_Click);
            ResumeLayout(false);
        }

        /// <summary>
        /// Hidden from the designer, so the presenter must be assigned in code. OnLoad skips work
        /// while it is null. The event handlers do not check it, and a call through a null
        /// Presenter throws inside their try and is shown by Logger.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IApproximationHelpPresenter Presenter
        {
            get;
            set;
        }

        #region Layout helpers

        private void addButton(string text, int x, int y, int width, EventHandler click)
        {
            Button button = new Button { Text = text, Location = new Point(x, y), Size = new Size(width, 30) };
            button.Click += click;
            Controls.Add(button);
        }

        private RedTextBox addBox(string text)
        {
            // Post-increment: the first box sits at y = 3, the second at 29. The label is dropped
            // 4 pixels so its text lines up with the box text.
            int y = 3 + _row++ * RowHeight;
            Controls.Add(new Label { Text = text, AutoSize = true, Location = new Point(3, y + 4) });
            RedTextBox box = new RedTextBox { Location = new Point(130, y), Width = 150 };
            Controls.Add(box);
            _boxes.Add(box);
            return box;
        }

        private CheckBox addCheckBox(string text)
        {
            CheckBox checkBox = new CheckBox { Text = text, AutoSize = true, Location = new Point(3, 3 + _row++ * RowHeight) };
            Controls.Add(checkBox);
            return checkBox;
        }

        #endregion

        /// <summary>
        /// Nothing runs in the designer or before a presenter is assigned. The list is filled
        /// before the default motor is shown, and a failure in either is only reported, leaving the
        /// view partly filled.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (DesignMode || Presenter == null) return;
            try
            {
                SetMotorList(Presenter.GetMotors());
                Presenter.SetDefaultMotorInfo();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        #region IApproximationHelpView Members

        public void SetCurrentMotorInfo(MotorInfo motorInfo, bool valid)
        {
            // Stored before the null check, so passing null clears the kept object and the next
            // GetCurrentMotorInfo starts from a new MotorInfo.
            _motorInfo = motorInfo;
            if (motorInfo == null) return;

            // WriteInit is set on every box only while the values are written. The finally resets
            // it to false even if a write throws, so later typing runs with it off. Each call in
            // the presenter shown passes false.
            setWriteInit(valid);
            try
            {
                textName.Text = motorInfo.Name;
                textPower.Text = motorInfo.Power.ToString();
                textDeltaVoltage.Text = motorInfo.DeltaVoltage.ToString();
                textDeltaCurrent.Text = motorInfo.DeltaCurrent.ToString();
                textStarVoltage.Text = motorInfo.StarVoltage.ToString();
                textStarCurrent.Text = motorInfo.StarCurrent.ToString();
                textCosPhi.Text = motorInfo.CosPhi.ToString();
                textEta.Text = motorInfo.Eta.ToString();
                // Setting Checked can raise CheckedChanged. _motorInfo is already the new object,
                // so the handler writes into it and not into the previous one.
                chbCurrentEnteredByUser.Checked = motorInfo.CurrentEnteredByUser;
                chbCosPhiEnteredByUser.Checked = motorInfo.CosPhiEnteredByUser;
                textEta.ReadOnly = motorInfo.DisableEtaChanges;
            }
            finally
            {
                setWriteInit(false);
            }
        }

        /// <summary>
        /// Writes the fields back into the kept object (not a new one) and returns it.
        /// </summary>
        public MotorInfo GetCurrentMotorInfo()
        {
            // Fields are copied in order, and double.Parse throws FormatException on text it
            // cannot read. The fields before the bad one are then already written into the kept
            // object, and the caller's catch shows the message.
            if (_motorInfo == null)
            {
                _motorInfo = new MotorInfo();
            }
            _motorInfo.Name = textName.Text;
            _motorInfo.Power = readDouble(textPower, _motorInfo.Power);
            _motorInfo.DeltaVoltage = readDouble(textDeltaVoltage, _motorInfo.DeltaVoltage);
            _motorInfo.DeltaCurrent = readDouble(textDeltaCurrent, _motorInfo.DeltaCurrent);
            _motorInfo.StarVoltage = readDouble(textStarVoltage, _motorInfo.StarVoltage);
            _motorInfo.StarCurrent = readDouble(textStarCurrent, _motorInfo.StarCurrent);
            _motorInfo.CosPhi = readDouble(textCosPhi, _motorInfo.CosPhi);
            _motorInfo.Eta = readDouble(textEta, _motorInfo.Eta);
            _motorInfo.CurrentEnteredByUser = chbCurrentEnteredByUser.Checked;
            _motorInfo.CosPhiEnteredByUser = chbCosPhiEnteredByUser.Checked;
            return _motorInfo;
        }

        public void SetMotorList(Dictionary<string, MotorInfo> motors)
        {
            // Both lists are cleared and refilled in the same dictionary order, so a ListBox index
            // is also an index into _listed. A null dictionary leaves both empty.
            _listed.Clear();
            listMotors.Items.Clear();
            if (motors == null) return;

            foreach (var i in motors)
            {
                _listed.Add(i.Value);
                // A motor without a name is shown by its file name without the extension, for
                // example Pump for a path ending in Pump.xml.
                listMotors.Items.Add(i.Value.Name ?? System.IO.Path.GetFileNameWithoutExtension(i.Key));
            }
        }

        #endregion

        /// <summary>
        /// Keeps the old value while the text is as shown, so display rounding never counts as a
        /// change.
        /// </summary>
        private static double readDouble(RedTextBox box, double oldValue)
        {
            // ToString and Parse both use the current culture, so text shown unchanged gives back
            // the exact stored double and not a re-parsed one.
            return box.Text == oldValue.ToString() ? oldValue : double.Parse(box.Text);
        }

        private void setWriteInit(bool value)
        {
            foreach (RedTextBox box in _boxes)
            {
                box.WriteInit = value;
            }
        }

        /// <summary>
        /// SelectedIndex is -1 with nothing selected, which gives null. The presenter's Open and
        /// Delete then return without doing anything.
        /// </summary>
        private MotorInfo selectedMotor()
        {
            int index = listMotors.SelectedIndex;
            return index >= 0 && index < _listed.Count ? _listed[index] : null;
        }

        #region Event Handlers

        /// <summary>
        /// Does nothing until a motor has been shown or read back, because there is no object to
        /// update yet.
        /// </summary>
        private void chbCurrentEnteredByUser_CheckedChanged(object sender, EventArgs e)
        {
            if (_motorInfo != null)
            {
                _motorInfo.CurrentEnteredByUser = chbCurrentEnteredByUser.Checked;
                textEta.ReadOnly = _motorInfo.DisableEtaChanges;
            }
        }

        private void btnRecalculate_Click(object sender, EventArgs e)
        {
            try
            {
                Presenter.Recalculate();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        private void btnCopyToProfile_Click(object sender, EventArgs e)
        {
            try
            {
                Presenter.CopyToProfile();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                Presenter.OpenMotorInfo(selectedMotor());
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
                // An empty or null answer from the input dialog cancels the save. Otherwise the
                // presenter writes the name into the kept object, saves it and refreshes the list.
                // The name box is set afterwards to match.
                string name = InputForm.GetInput();
                if (string.IsNullOrEmpty(name)) return;
                Presenter.SaveMotorInfo(name);
                textName.Text = name;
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
                // The instance comes from _listed, which holds the values of the dictionary the
                // presenter last returned from GetMotors. Its match by reference therefore finds
                // the file to delete.
                MotorInfo motorInfo = selectedMotor();
                if (motorInfo == null) return;
                if (MessageBox.Show(Resources.DeleteMotor, Text, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Presenter.DeleteMotorInfo(motorInfo);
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
                // Replaces the fields with the fixed default motor, which the presenter has
                // already recalculated.
                Presenter.SetDefaultMotorInfo();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        #endregion
    }
}
