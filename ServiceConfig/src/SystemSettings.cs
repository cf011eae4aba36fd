/*
 * Exposes connection settings, an address, several ports, a user name and password, and a mode
 * choice, as properties that read and write the text boxes and radio buttons directly. The string
 * properties return raw text with no parsing or validation, so callers must check port numbers and
 * addresses themselves. The three mode radio buttons share one group box, which makes them
 * mutually exclusive when the user clicks them. Layout and captions come from the form's resources
 * in InitializeComponent.
 */
namespace ServiceConfig
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public class SystemSettings : UserControl
    {
        private IContainer components;
        private GroupBox gbMode;
        private GroupBox lblCygInfo;
        private Label lblCtiPort;
        private Label lblIP;
        private Label lblLicense;
        private Label lblOMPass;
        private Label lblOMPort;
        private Label lblOMUser;
        private Label lblSip;
        private RadioButton rbAuto;
        private RadioButton rbManual;
        private RadioButton rbPlugNPlay;
        private TextBox txtCtiPort;
        private TextBox txtIP;
        private TextBox txtLicPort;
        private TextBox txtOMPass;
        private TextBox txtOMPort;
        private TextBox txtOMUser;
        private TextBox txtSipPort;

        public SystemSettings()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager manager = new System.ComponentModel.ComponentResourceManager(typeof(SystemSettings));
            this.lblCygInfo = new GroupBox();
            this.gbMode = new GroupBox();
            this.rbManual = new RadioButton();
            this.rbAuto = new RadioButton();
            this.rbPlugNPlay = new RadioButton();
            this.txtLicPort = new TextBox();
            this.lblLicense = new Label();
            this.txtOMPass = new TextBox();
            this.lblOMPass = new Label();
            this.txtOMUser = new TextBox();
            this.lblOMUser = new Label();
            this.txtOMPort = new TextBox();
            this.lblOMPort = new Label();
            this.txtSipPort = new TextBox();
            this.lblSip = new Label();
            this.txtCtiPort = new TextBox();
            this.lblCtiPort = new Label();
            this.txtIP = new TextBox();
            this.lblIP = new Label();
            this.lblCygInfo.SuspendLayout();
            this.gbMode.SuspendLayout();
            base.SuspendLayout();
            this.lblCygInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblCygInfo.Controls.Add(this.gbMode);
            this.lblCygInfo.Controls.Add(this.txtLicPort);
            this.lblCygInfo.Controls.Add(this.lblLicense);
            this.lblCygInfo.Controls.Add(this.txtOMPass);
            this.lblCygInfo.Controls.Add(this.lblOMPass);
            this.lblCygInfo.Controls.Add(this.txtOMUser);
            this.lblCygInfo.Controls.Add(this.lblOMUser);
            this.lblCygInfo.Controls.Add(this.txtOMPort);
            this.lblCygInfo.Controls.Add(this.lblOMPort);
            this.lblCygInfo.Controls.Add(this.txtSipPort);
            this.lblCygInfo.Controls.Add(this.lblSip);
            this.lblCygInfo.Controls.Add(this.txtCtiPort);
            this.lblCygInfo.Controls.Add(this.lblCtiPort);
            this.lblCygInfo.Controls.Add(this.txtIP);
            this.lblCygInfo.Controls.Add(this.lblIP);
            manager.ApplyResources(this.lblCygInfo, "lblCygInfo");
            this.lblCygInfo.Name = "lblCygInfo";
            this.lblCygInfo.TabStop = false;
            manager.ApplyResources(this.gbMode, "gbMode");
            this.gbMode.BackColor = System.Drawing.Color.Transparent;
            this.gbMode.Controls.Add(this.rbManual);
            this.gbMode.Controls.Add(this.rbAuto);
            this.gbMode.Controls.Add(this.rbPlugNPlay);
            this.gbMode.Name = "gbMode";
            this.gbMode.TabStop = false;
            manager.ApplyResources(this.rbManual, "rbManual");
            this.rbManual.Name = "rbManual";
            this.rbManual.TabStop = true;
            this.rbManual.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.rbAuto, "rbAuto");
            this.rbAuto.Name = "rbAuto";
            this.rbAuto.TabStop = true;
            this.rbAuto.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.rbPlugNPlay, "rbPlugNPlay");
            this.rbPlugNPlay.Name = "rbPlugNPlay";
            this.rbPlugNPlay.TabStop = true;
            this.rbPlugNPlay.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.txtLicPort, "txtLicPort");
            this.txtLicPort.Name = "txtLicPort";
            manager.ApplyResources(this.lblLicense, "lblLicense");
            this.lblLicense.BackColor = System.Drawing.SystemColors.Control;
            this.lblLicense.Name = "lblLicense";
            manager.ApplyResources(this.txtOMPass, "txtOMPass");
            this.txtOMPass.Name = "txtOMPass";
            manager.ApplyResources(this.lblOMPass, "lblOMPass");
            this.lblOMPass.BackColor = System.Drawing.SystemColors.Control;
            this.lblOMPass.Name = "lblOMPass";
            manager.ApplyResources(this.txtOMUser, "txtOMUser");
            this.txtOMUser.Name = "txtOMUser";
            manager.ApplyResources(this.lblOMUser, "lblOMUser");
            this.lblOMUser.BackColor = System.Drawing.SystemColors.Control;
            this.lblOMUser.Name = "lblOMUser";
            manager.ApplyResources(this.txtOMPort, "txtOMPort");
            this.txtOMPort.Name = "txtOMPort";
            manager.ApplyResources(this.lblOMPort, "lblOMPort");
            this.lblOMPort.BackColor = System.Drawing.SystemColors.Control;
            this.lblOMPort.Name = "lblOMPort";
            manager.ApplyResources(this.txtSipPort, "txtSipPort");
            this.txtSipPort.Name = "txtSipPort";
            manager.ApplyResources(this.lblSip, "lblSip");
            this.lblSip.BackColor = System.Drawing.SystemColors.Control;
            this.lblSip.Name = "lblSip";
            manager.ApplyResources(this.txtCtiPort, "txtCtiPort");
            this.txtCtiPort.Name = "txtCtiPort";
            manager.ApplyResources(this.lblCtiPort, "lblCtiPort");
            this.lblCtiPort.BackColor = System.Drawing.SystemColors.Control;
            this.lblCtiPort.Name = "lblCtiPort";
            manager.ApplyResources(this.txtIP, "txtIP");
            this.txtIP.Name = "txtIP";
            manager.ApplyResources(this.lblIP, "lblIP");
            this.lblIP.BackColor = System.Drawing.SystemColors.Control;
            this.lblIP.Name = "lblIP";
            manager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.lblCygInfo);
            base.Name = "SystemSettings";
            this.lblCygInfo.ResumeLayout(false);
            this.lblCygInfo.PerformLayout();
            this.gbMode.ResumeLayout(false);
            this.gbMode.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Returns exactly what is typed, which may be empty or not numeric.
        /// </summary>
        internal string CtiPort
        {
            get
            {
                return this.txtCtiPort.Text;
            }
            set
            {
                this.txtCtiPort.Text = value;
            }
        }

        internal string LicensePort
        {
            get
            {
                return this.txtLicPort.Text;
            }
            set
            {
                this.txtLicPort.Text = value;
            }
        }

        /// <summary>
        /// Manual, Auto and PlugNPlay map to the three radio buttons in one group; setting one to
        /// true through its property clears the others, while setting one to false does not check
        /// any other, so all three can read false.
        /// </summary>
        internal bool Manual
        {
            get
            {
                return this.rbManual.Checked;
            }
            set
            {
                this.rbManual.Checked = value;
            }
        }

        internal string OMPassword
        {
            get
            {
                return this.txtOMPass.Text;
            }
            set
            {
                this.txtOMPass.Text = value;
            }
        }

        internal string OMPort
        {
            get
            {
                return this.txtOMPort.Text;
            }
            set
            {
                this.txtOMPort.Text = value;
            }
        }

        internal string OMUser
        {
            get
            {
                return this.txtOMUser.Text;
            }
            set
            {
                this.txtOMUser.Text = value;
            }
        }

        internal bool PlugNPlay
        {
            get
            {
                return this.rbPlugNPlay.Checked;
            }
            set
            {
                this.rbPlugNPlay.Checked = value;
            }
        }

        internal bool Auto
        {
            get
            {
                return this.rbAuto.Checked;
            }
            set
            {
                this.rbAuto.Checked = value;
            }
        }

        internal string SipPort
        {
            get
            {
                return this.txtSipPort.Text;
            }
            set
            {
                this.txtSipPort.Text = value;
            }
        }

        /// <summary>
        /// Plain text as typed; no address format is enforced.
        /// </summary>
        internal string SystemIP
        {
            get
            {
                return this.txtIP.Text;
            }
            set
            {
                this.txtIP.Text = value;
            }
        }
    }
}
