/*
 * Options dialog that shows a freshly loaded Const in a property grid. Clicking OK saves it, and
 * the button's DialogResult then closes the dialog with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MotProtect.Ui
{
    public class ConnectOptionsForm : Form
    {
        private Const _cfg;
        private IContainer components;
        private Button btnOk;
        private Button btnCancel;
        private PropertyGrid propertyGrid;

        public ConnectOptionsForm()
        {
            InitializeComponent();
            _cfg = new Const();
            propertyGrid.SelectedObject = _cfg;
        }

        /// <summary>
        /// Cancel closes the dialog without saving, so any grid edits are discarded.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            _cfg.SaveConfig();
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConnectOptionsForm));
            btnOk = new Button();
            btnCancel = new Button();
            propertyGrid = new PropertyGrid();
            SuspendLayout();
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
            btnOk.Click += new EventHandler(btnOk_Click);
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
            // propertyGrid
            // 
            propertyGrid.AccessibleDescription = null;
            propertyGrid.AccessibleName = null;
            resources.ApplyResources(propertyGrid, "propertyGrid");
            propertyGrid.BackgroundImage = null;
            propertyGrid.Font = null;
            propertyGrid.Name = "propertyGrid";
            propertyGrid.PropertySort = PropertySort.Alphabetical;
            propertyGrid.ToolbarVisible = false;
            // 
            // ConnectOptionsForm
            // 
            AcceptButton = btnOk;
            AccessibleDescription = null;
            AccessibleName = null;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = null;
            CancelButton = btnCancel;
            Controls.Add(propertyGrid);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Font = null;
            Icon = null;
            Name = "ConnectOptionsForm";
            ResumeLayout(false);
        }
    }
}
