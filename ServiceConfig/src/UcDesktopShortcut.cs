/*
 * Collects a server address, port and HTTP or HTTPS choice for building a web path, and exposes
 * them to the host as string and bool properties without any checking. The Build button has no
 * handler here; the host reaches it through BuildButton to attach its own. Downloads is only set
 * to empty in this code.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorvoTix.UdpEvent;

using Constants; 

namespace ServiceConfig
{
    public class UcDesktopShortcut : UserControl
    {
        #region variables
        private System.ComponentModel.IContainer components;
        private Panel pnlPath;
        private TextBox txtPort;
        private Label lblPort;
        private TextBox txtServer;
        private Label lblAddress;
        private RadioButton rbHttps;
        private RadioButton rbHttp;
        private Label lblProtocol;
        private Label lblWebPath;
        private Button btnBuild;
        #endregion
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcDesktopShortcut));
            this.pnlPath = new System.Windows.Forms.Panel();
            this.btnBuild = new System.Windows.Forms.Button();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.lblAddress = new System.Windows.Forms.Label();
            this.rbHttps = new System.Windows.Forms.RadioButton();
            this.rbHttp = new System.Windows.Forms.RadioButton();
            this.lblProtocol = new System.Windows.Forms.Label();
            this.lblWebPath = new System.Windows.Forms.Label();
            this.pnlPath.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPath
            // 
            this.pnlPath.Controls.Add(this.btnBuild);
            this.pnlPath.Controls.Add(this.txtPort);
            this.pnlPath.Controls.Add(this.lblPort);
            this.pnlPath.Controls.Add(this.txtServer);
            this.pnlPath.Controls.Add(this.lblAddress);
            this.pnlPath.Controls.Add(this.rbHttps);
            this.pnlPath.Controls.Add(this.rbHttp);
            this.pnlPath.Controls.Add(this.lblProtocol);
            this.pnlPath.Controls.Add(this.lblWebPath);
            resources.ApplyResources(this.pnlPath, "pnlPath");
            this.pnlPath.Name = "pnlPath";
            // 
            // btnBuild
            // 
            resources.ApplyResources(this.btnBuild, "btnBuild");
            this.btnBuild.Name = "btnBuild";
            this.btnBuild.UseVisualStyleBackColor = true;
            // 
            // txtPort
            // 
            resources.ApplyResources(this.txtPort, "txtPort");
            this.txtPort.Name = "txtPort";
            // 
            // lblPort
            // 
            resources.ApplyResources(this.lblPort, "lblPort");
            this.lblPort.Name = "lblPort";
            // 
            // txtServer
            // 
            resources.ApplyResources(this.txtServer, "txtServer");
            this.txtServer.Name = "txtServer";
            // 
            // lblAddress
            // 
            resources.ApplyResources(this.lblAddress, "lblAddress");
            this.lblAddress.Name = "lblAddress";
            // 
            // rbHttps
            // 
            resources.ApplyResources(this.rbHttps, "rbHttps");
            this.rbHttps.Name = "rbHttps";
            this.rbHttps.TabStop = true;
            this.rbHttps.UseVisualStyleBackColor = true;
            // 
            // rbHttp
            // 
            resources.ApplyResources(this.rbHttp, "rbHttp");
            this.rbHttp.Checked = true;
            this.rbHttp.Name = "rbHttp";
            this.rbHttp.TabStop = true;
            this.rbHttp.UseVisualStyleBackColor = true;
            // 
            // lblProtocol
            // 
            resources.ApplyResources(this.lblProtocol, "lblProtocol");
            this.lblProtocol.Name = "lblProtocol";
            // 
            // lblWebPath
            // 
            resources.ApplyResources(this.lblWebPath, "lblWebPath");
            this.lblWebPath.Name = "lblWebPath";
            // 
            // UcDesktopShortcut
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlPath);
            this.Name = "UcDesktopShortcut";
            this.pnlPath.ResumeLayout(false);
            this.pnlPath.PerformLayout();
            this.ResumeLayout(false);
        }
        public UcDesktopShortcut()
        {
            InitializeComponent();
            Downloads = String.Empty;
           
        }
       
        /// <summary>
        /// Port is the raw text of the box, so any text, including empty, passes through.
        /// </summary>
        internal string Port
        {
            set
            {
                txtPort.Text = value;
            }
            get
            {
                return txtPort.Text;
            }
        }
        internal string Server
        {
            set
            {
                txtServer.Text = value;
            }
            get
            {
                return txtServer.Text;
            }
        }
        internal bool IsSecure
        {
            // Sets both radio buttons so exactly one matches value; HTTP is checked by default
            // from the designer.
            set
            {
                rbHttp.Checked = !value;
                rbHttps.Checked = value;
            }
            get
            {
                return rbHttps.Checked;
            }
        }
        internal Button BuildButton
        {
            get
            {
                return btnBuild;
            }
        }
        internal string Downloads { get; set; }
    }
}
