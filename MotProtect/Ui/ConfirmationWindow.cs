/*
 * Modal confirmation dialog with one cancel button whose press is recorded in IsCloseClicked. A
 * static helper asks a yes/no question about moving the connection to a given address.
 */
using System;
using System.Windows.Forms;
using Protocol;
using MotProtect.Properties;

namespace MotProtect.Ui
{
    public partial class ConfirmationWindow : Form, IConfirmationWindow
    {
        public ConfirmationWindow()
        {
            InitializeComponent();
        }

        public bool IsCloseClicked
        {
            get;
            private set;
        }

        public void ShowWindow()
        {
            if (!Visible)
            {
                // ShowDialog blocks until the form closes, and calling it on an already visible
                // form would throw, hence the Visible check.
                ShowDialog();
            }
        }

        public void CloseWindow()
        {
            IsCloseClicked = false;
            Close();
        }

        public bool AskMoveConnection(BaseCommand command)
        {
            // Always answers no without showing anything.
            return false;
        }

        public static bool ShowMoveConnection(string address)
        {
            return MessageBox.Show(string.Format(Resources.MoveConnection, address), "", MessageBoxButtons.YesNo)
                == DialogResult.Yes;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            IsCloseClicked = true;
        }
    }
}
