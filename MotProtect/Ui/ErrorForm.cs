/*
 * Window that lists error messages. Log may be called from any thread; it marshals the call to the
 * UI thread. Close requests made by the user are canceled, so the window can only be closed for
 * another close reason. Ctrl+Insert copies the selected message to the clipboard.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MotProtect.Ui
{
    public class ErrorForm : Form
    {
        private IContainer components;
        private ListBox lstErrors;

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
            lstErrors = new ListBox();
            SuspendLayout();
            lstErrors.Dock = DockStyle.Fill;
            lstErrors.FormattingEnabled = true;
            lstErrors.Location = new Point(0, 0);
            lstErrors.Name = "lstErrors";
            lstErrors.Size = new Size(490, 368);
            lstErrors.TabIndex = 0;
            lstErrors.KeyDown += new KeyEventHandler(lstErrors_KeyDown);
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(490, 374);
            Controls.Add(lstErrors);
            Name = "ErrorForm";
            Text = "Errors";
            FormClosing += new FormClosingEventHandler(ErrorForm_FormClosing);
            ResumeLayout(false);
        }

        private delegate void logInvoker(string message);
        public void Log(string message)
        {
            // When called off the UI thread, the call is replayed synchronously on the UI thread
            // through Invoke.
            if (InvokeRequired)
            {
                Invoke(new logInvoker(Log), message);
                return;
            }
            // The list scrolls only if nothing is selected or the last item is selected. Selecting
            // the new last item scrolls to it, and clearing the selection again keeps the next
            // message following as well.
            bool scroll = lstErrors.SelectedIndex == lstErrors.Items.Count - 1 || lstErrors.SelectedIndex == -1;
            lstErrors.Items.Add(message);
            if (scroll)
            {
                lstErrors.SelectedIndex = lstErrors.Items.Count - 1;
                lstErrors.SelectedIndex = -1;
            }
        }

        public ErrorForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closing for any other reason, such as the application exiting, is let through.
        /// </summary>
        private void ErrorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
            }
        }

        private void lstErrors_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                // Pressing Ctrl alone also copies, because its KeyCode is ControlKey with the
                // Control modifier set.
                if ((e.KeyCode == Keys.Insert || e.KeyCode == Keys.ControlKey) && lstErrors.SelectedItem != null)
                {
                    System.Windows.Forms.Clipboard.SetText((string)lstErrors.SelectedItem);
                }
            }
        }
    }
}
