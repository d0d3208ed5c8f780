/*
 * Modal dialog that asks the user to confirm device and PC times. AskConfirmation uses the label's
 * resource text as a format string, with the device time as {0} and the PC time as {1}. It shows
 * the form and returns true only when the result is OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MotProtect.Ui
{
    public class TimeConfirmationForm : Form
    {
        private IContainer components;
        private Label lblMessage;
        private Button btnCancel;
        private Button btnOk;

        public TimeConfirmationForm()
        {
            InitializeComponent();
        }

        public static bool AskConfirmation(DateTime deviceTime, DateTime pcTime)
        {
            // The using block disposes the form after the dialog closes, whatever the result.
            using (TimeConfirmationForm form = new TimeConfirmationForm())
            {
                form.lblMessage.Text = String.Format(form.lblMessage.Text, deviceTime, pcTime);
                if (form.ShowDialog() == DialogResult.OK) return true;
                return false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TimeConfirmationForm));
            lblMessage = new Label();
            btnCancel = new Button();
            btnOk = new Button();
            SuspendLayout();
            // 
            // lblMessage
            // 
            lblMessage.AccessibleDescription = null;
            lblMessage.AccessibleName = null;
            resources.ApplyResources(lblMessage, "lblMessage");
            lblMessage.Font = null;
            lblMessage.Name = "lblMessage";
            // 
            // btnCancel
            // 
            btnCancel.AccessibleDescription = null;
            btnCancel.AccessibleName = null;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.BackgroundImage = null;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Font = null;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            btnOk.AccessibleDescription = null;
            btnOk.AccessibleName = null;
            resources.ApplyResources(btnOk, "btnOk");
            btnOk.BackgroundImage = null;
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Font = null;
            btnOk.Name = "btnOk";
            btnOk.UseVisualStyleBackColor = true;
            // 
            // TimeConfirmationForm
            // 
            AcceptButton = btnOk;
            AccessibleDescription = null;
            AccessibleName = null;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = null;
            CancelButton = btnCancel;
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            Controls.Add(lblMessage);
            Font = null;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Icon = null;
            Name = "TimeConfirmationForm";
            ResumeLayout(false);
        }
    }
}
