namespace MotProtect.Ui
{
    partial class MainForm
    {
        private IMainFormPresenter _presenter;
        private IAfterConnect _logConfigurationPresenter;
        private IAfterConnect _logUploderPresenter;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.pages = new System.Windows.Forms.TabControl();
            this.tabGraphLog = new System.Windows.Forms.TabPage();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblLagTime = new System.Windows.Forms.Label();
            this.lblPcTime = new System.Windows.Forms.Label();
            this.btnSetTime = new System.Windows.Forms.Button();
            this.onlineLog = new MotProtect.Ui.OnlineLogView();
            this.textStatus = new System.Windows.Forms.TextBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.btnOptions = new System.Windows.Forms.Button();
            this.textAddress = new System.Windows.Forms.TextBox();
            this.logConfiguration = new MotProtect.Ui.LogConfigurationView();
            this.logUploader = new MotProtect.Ui.LogUploaderView();
            this.tabConfiguration = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.approximationHelp = new MotProtect.Ui.ApproximationHelpView();
            this.deviceProfile = new MotProtect.Ui.DeviceProfileView();
            this.pageOptions = new System.Windows.Forms.TabPage();
            this.optionsView1 = new MotProtect.Ui.OptionsView();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblVersion = new System.Windows.Forms.Label();
            this.pages.SuspendLayout();
            this.tabGraphLog.SuspendLayout();
            this.tabConfiguration.SuspendLayout();
            this.pageOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // pages
            // 
            this.pages.Controls.Add(this.tabGraphLog);
            this.pages.Controls.Add(this.tabConfiguration);
            this.pages.Controls.Add(this.pageOptions);
            resources.ApplyResources(this.pages, "pages");
            this.pages.Name = "pages";
            this.pages.SelectedIndex = 0;
            this.pages.Deselected += new System.Windows.Forms.TabControlEventHandler(this.tabPage_Deselected);
            // 
            // tabGraphLog
            // 
            this.tabGraphLog.Controls.Add(this.panel6);
            this.tabGraphLog.Controls.Add(this.panel5);
            this.tabGraphLog.Controls.Add(this.panel4);
            this.tabGraphLog.Controls.Add(this.panel3);
            this.tabGraphLog.Controls.Add(this.panel2);
            this.tabGraphLog.Controls.Add(this.lblLagTime);
            this.tabGraphLog.Controls.Add(this.lblPcTime);
            this.tabGraphLog.Controls.Add(this.btnSetTime);
            this.tabGraphLog.Controls.Add(this.onlineLog);
            this.tabGraphLog.Controls.Add(this.textStatus);
            this.tabGraphLog.Controls.Add(this.btnConnect);
            this.tabGraphLog.Controls.Add(this.btnOptions);
            this.tabGraphLog.Controls.Add(this.textAddress);
            this.tabGraphLog.Controls.Add(this.logConfiguration);
            this.tabGraphLog.Controls.Add(this.logUploader);
            resources.ApplyResources(this.tabGraphLog, "tabGraphLog");
            this.tabGraphLog.Name = "tabGraphLog";
            this.tabGraphLog.UseVisualStyleBackColor = true;
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // lblLagTime
            // 
            resources.ApplyResources(this.lblLagTime, "lblLagTime");
            this.lblLagTime.Name = "lblLagTime";
            // 
            // lblPcTime
            // 
            resources.ApplyResources(this.lblPcTime, "lblPcTime");
            this.lblPcTime.Name = "lblPcTime";
            // 
            // btnSetTime
            // 
            resources.ApplyResources(this.btnSetTime, "btnSetTime");
            this.btnSetTime.Name = "btnSetTime";
            this.btnSetTime.UseVisualStyleBackColor = true;
            this.btnSetTime.Click += new System.EventHandler(this.btnSetTime_Click);
            // 
            // onlineLog
            // 
            resources.ApplyResources(this.onlineLog, "onlineLog");
            this.onlineLog.Name = "onlineLog";
            // 
            // textStatus
            // 
            resources.ApplyResources(this.textStatus, "textStatus");
            this.textStatus.Name = "textStatus";
            this.textStatus.ReadOnly = true;
            this.toolTip.SetToolTip(this.textStatus, resources.GetString("textStatus.ToolTip"));
            // 
            // btnConnect
            // 
            resources.ApplyResources(this.btnConnect, "btnConnect");
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            resources.ApplyResources(this.btnOptions, "btnOptions");
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.UseVisualStyleBackColor = true;
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            // 
            // textAddress
            // 
            resources.ApplyResources(this.textAddress, "textAddress");
            this.textAddress.Name = "textAddress";
            this.toolTip.SetToolTip(this.textAddress, resources.GetString("textAddress.ToolTip"));
            this.textAddress.Validated += new System.EventHandler(this.textAddress_Validated);
            // 
            // logConfiguration
            // 
            resources.ApplyResources(this.logConfiguration, "logConfiguration");
            this.logConfiguration.Name = "logConfiguration";
            // 
            // logUploader
            // 
            resources.ApplyResources(this.logUploader, "logUploader");
            this.logUploader.Name = "logUploader";
            // 
            // tabConfiguration
            // 
            this.tabConfiguration.Controls.Add(this.panel1);
            this.tabConfiguration.Controls.Add(this.approximationHelp);
            this.tabConfiguration.Controls.Add(this.deviceProfile);
            resources.ApplyResources(this.tabConfiguration, "tabConfiguration");
            this.tabConfiguration.Name = "tabConfiguration";
            this.tabConfiguration.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // approximationHelp
            // 
            resources.ApplyResources(this.approximationHelp, "approximationHelp");
            this.approximationHelp.Name = "approximationHelp";
            // 
            // deviceProfile
            // 
            resources.ApplyResources(this.deviceProfile, "deviceProfile");
            this.deviceProfile.Name = "deviceProfile";
            // 
            // pageOptions
            // 
            this.pageOptions.Controls.Add(this.optionsView1);
            resources.ApplyResources(this.pageOptions, "pageOptions");
            this.pageOptions.Name = "pageOptions";
            this.pageOptions.UseVisualStyleBackColor = true;
            // 
            // optionsView1
            // 
            resources.ApplyResources(this.optionsView1, "optionsView1");
            this.optionsView1.Name = "optionsView1";
            // 
            // lblVersion
            // 
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.Name = "lblVersion";
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.pages);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.pages.ResumeLayout(false);
            this.tabGraphLog.ResumeLayout(false);
            this.tabGraphLog.PerformLayout();
            this.tabConfiguration.ResumeLayout(false);
            this.pageOptions.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl pages;
        private System.Windows.Forms.TabPage tabGraphLog;
        private System.Windows.Forms.TabPage tabConfiguration;
        private System.Windows.Forms.TextBox textStatus;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Button btnOptions;
        private System.Windows.Forms.TextBox textAddress;
        private DeviceProfileView deviceProfile;
        private OnlineLogView onlineLog;
        private System.Windows.Forms.Button btnSetTime;
        private ApproximationHelpView approximationHelp;
        private LogConfigurationView logConfiguration;
        private System.Windows.Forms.ToolTip toolTip;
        private LogUploaderView logUploader;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblLagTime;
        private System.Windows.Forms.Label lblPcTime;
        private System.Windows.Forms.TabPage pageOptions;
        private OptionsView optionsView1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
    }
}
