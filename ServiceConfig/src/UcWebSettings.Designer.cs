namespace ServiceConfig
{
    partial class UcWebSettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcWebSettings));
            this.lblWebPort = new System.Windows.Forms.Label();
            this.btnWebUpdate = new System.Windows.Forms.Button();
            this.gbWeb = new System.Windows.Forms.GroupBox();
            this.lblURL = new System.Windows.Forms.Label();
            this.lblURLValue = new System.Windows.Forms.Label();
            this.lblSSL = new System.Windows.Forms.Label();
            this.lblWebPortValue = new System.Windows.Forms.Label();
            this.gbWebService = new System.Windows.Forms.GroupBox();
            this.btnSvcStart = new System.Windows.Forms.Button();
            this.btnSvcStop = new System.Windows.Forms.Button();
            this.txtStatus = new System.Windows.Forms.TextBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.gbWeb.SuspendLayout();
            this.gbWebService.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblWebPort
            // 
            resources.ApplyResources(this.lblWebPort, "lblWebPort");
            this.lblWebPort.Name = "lblWebPort";
            // 
            // btnWebUpdate
            // 
            resources.ApplyResources(this.btnWebUpdate, "btnWebUpdate");
            this.btnWebUpdate.Name = "btnWebUpdate";
            this.btnWebUpdate.UseVisualStyleBackColor = true;
            this.btnWebUpdate.Click += new System.EventHandler(this.btnWebUpdate_Click);
            // 
            // gbWeb
            // 
            this.gbWeb.Controls.Add(this.lblURL);
            this.gbWeb.Controls.Add(this.lblURLValue);
            this.gbWeb.Controls.Add(this.lblSSL);
            this.gbWeb.Controls.Add(this.lblWebPortValue);
            this.gbWeb.Controls.Add(this.btnWebUpdate);
            this.gbWeb.Controls.Add(this.lblWebPort);
            resources.ApplyResources(this.gbWeb, "gbWeb");
            this.gbWeb.Name = "gbWeb";
            this.gbWeb.TabStop = false;
            // 
            // lblURL
            // 
            resources.ApplyResources(this.lblURL, "lblURL");
            this.lblURL.Name = "lblURL";
            // 
            // lblURLValue
            // 
            resources.ApplyResources(this.lblURLValue, "lblURLValue");
            this.lblURLValue.Name = "lblURLValue";
            // 
            // lblSSL
            // 
            resources.ApplyResources(this.lblSSL, "lblSSL");
            this.lblSSL.Name = "lblSSL";
            // 
            // lblWebPortValue
            // 
            resources.ApplyResources(this.lblWebPortValue, "lblWebPortValue");
            this.lblWebPortValue.Name = "lblWebPortValue";
            // 
            // gbWebService
            // 
            this.gbWebService.Controls.Add(this.btnSvcStart);
            this.gbWebService.Controls.Add(this.btnSvcStop);
            this.gbWebService.Controls.Add(this.txtStatus);
            this.gbWebService.Controls.Add(this.lblStatus);
            resources.ApplyResources(this.gbWebService, "gbWebService");
            this.gbWebService.Name = "gbWebService";
            this.gbWebService.TabStop = false;
            // 
            // btnSvcStart
            // 
            resources.ApplyResources(this.btnSvcStart, "btnSvcStart");
            this.btnSvcStart.Name = "btnSvcStart";
            this.btnSvcStart.UseVisualStyleBackColor = true;
            this.btnSvcStart.Click += new System.EventHandler(this.btnSvcStart_Click);
            // 
            // btnSvcStop
            // 
            resources.ApplyResources(this.btnSvcStop, "btnSvcStop");
            this.btnSvcStop.Name = "btnSvcStop";
            this.btnSvcStop.UseVisualStyleBackColor = true;
            this.btnSvcStop.Click += new System.EventHandler(this.btnSvcStop_Click);
            // 
            // txtStatus
            // 
            resources.ApplyResources(this.txtStatus, "txtStatus");
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.ReadOnly = true;
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // UcWebSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbWebService);
            this.Controls.Add(this.gbWeb);
            this.Name = "UcWebSettings";
            this.Load += new System.EventHandler(this.UcWebSettings_Load);
            this.gbWeb.ResumeLayout(false);
            this.gbWeb.PerformLayout();
            this.gbWebService.ResumeLayout(false);
            this.gbWebService.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblWebPort;
        private System.Windows.Forms.Button btnWebUpdate;
        private System.Windows.Forms.GroupBox gbWeb;
        private System.Windows.Forms.GroupBox gbWebService;
        private System.Windows.Forms.Button btnSvcStart;
        private System.Windows.Forms.Button btnSvcStop;
        private System.Windows.Forms.TextBox txtStatus;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblWebPortValue;
        private System.Windows.Forms.Label lblSSL;
        private System.Windows.Forms.Label lblURLValue;
        private System.Windows.Forms.Label lblURL;
    }
}
