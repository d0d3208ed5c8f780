using System;
using System.Drawing;
using System.Windows.Forms;

namespace MotProtect.Ui
{
    /// <summary>
    /// Edits the connection and UI settings in a property grid. The controls are built in code;
    /// there is no designer file.
    /// </summary>
    public class OptionsView : UserControl
    {
        #region Private fields

        /// <summary>
        /// A fresh Const read from the config file, as ConnectOptionsForm edits.
        /// </summary>
        private Const _cfg;

        private PropertyGrid propertyGrid;
        private Panel pnlButtons;
        private Button btnSave;

        #endregion

        #region Constructors

        public OptionsView()
        {
            SuspendLayout();

            propertyGrid = new PropertyGrid();
            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.PropertySort = PropertySort.Alphabetical;
            propertyGrid.ToolbarVisible = false;
            propertyGrid.TabIndex = 0;

            btnSave = new Button();
            btnSave.Text = "Save";
            btnSave.Size = new Size(84, 25);
            btnSave.Location = new Point(313, 5);
            // Anchored, so the button stays at the right edge as the view is resized.
            btnSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnSave.UseVisualStyleBackColor = true;
            btnSave.TabIndex = 0;
            btnSave.Click += new EventHandler(btnSave_Click);

            pnlButtons = new Panel();
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Size = new Size(400, 35);
            pnlButtons.TabIndex = 1;
            pnlButtons.Controls.Add(btnSave);

            // The grid is added first so it fills what the bottom panel leaves.
            Controls.Add(propertyGrid);
            Controls.Add(pnlButtons);

            Name = "OptionsView";
            Size = new Size(400, 300);
            ResumeLayout(false);

            _cfg = new Const();
            propertyGrid.SelectedObject = _cfg;
        }

        #endregion

        #region Event Handlers

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                _cfg.SaveConfig();
                // The settings take effect only on restart, as after ConnectOptionsForm's OK.
                Application.Restart();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        #endregion
    }
}
