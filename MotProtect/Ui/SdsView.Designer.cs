namespace MotProtect.Ui
{
    partial class SdsView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SdsView));
            this.btnStarDelta = new System.Windows.Forms.Button();
            this.chbStar = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // btnStarDelta
            // 
            this.btnStarDelta.AccessibleDescription = null;
            this.btnStarDelta.AccessibleName = null;
            resources.ApplyResources(this.btnStarDelta, "btnStarDelta");
            this.btnStarDelta.BackgroundImage = null;
            this.btnStarDelta.Name = "btnStarDelta";
            this.toolTip.SetToolTip(this.btnStarDelta, resources.GetString("btnStarDelta.ToolTip"));
            this.btnStarDelta.UseVisualStyleBackColor = true;
            this.btnStarDelta.Click += new System.EventHandler(this.btnStarDelta_Click);
            // 
            // chbStar
            // 
            this.chbStar.AccessibleDescription = null;
            this.chbStar.AccessibleName = null;
            resources.ApplyResources(this.chbStar, "chbStar");
            this.chbStar.BackgroundImage = null;
            this.chbStar.Font = null;
            this.chbStar.Name = "chbStar";
            this.toolTip.SetToolTip(this.chbStar, resources.GetString("chbStar.ToolTip"));
            this.chbStar.UseVisualStyleBackColor = true;
            this.chbStar.CheckedChanged += new System.EventHandler(this.chbStar_CheckedChanged);
            // 
            // SdsView
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.btnStarDelta);
            this.Controls.Add(this.chbStar);
            this.Font = null;
            this.Name = "SdsView";
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnStarDelta;
        private System.Windows.Forms.CheckBox chbStar;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
