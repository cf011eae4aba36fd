/*
 * Provides a panel with a checkbox and a pilot text box in one group, and server address and port
 * text boxes in another. Each property reads or writes its control's Text or Checked state
 * directly, so values typed by the user are what the properties return.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ServiceConfig
{
	public class VMailPrefs : System.Windows.Forms.UserControl
	{
        private IContainer components;
        private GroupBox gbVMail;
        private TextBox tbPilot;
        private Label label3;
        private CheckBox cbVoiceInterface;
        private GroupBox gbEnhancedVM;
        private TextBox txtSvrPort;
        private Label lblSvrPort;
        private TextBox txtSvrIp;
        private Label lblSvrIp;

        private String m_pilot = String.Empty;
        private bool m_enabled;

        #region Public Properties
        /// <summary>
        /// The getter reads the checkbox rather than m_enabled, so a change the user makes after a
        /// set is returned.
        /// </summary>
        public bool VoiceMailEnabled
        {
            get { return cbVoiceInterface.Checked; }
            set { cbVoiceInterface.Checked = value; m_enabled = value; }
        }

        public String VoiceMailPilot
        {
            get { return tbPilot.Text; }
            set { tbPilot.Text = value; m_pilot = value; }
        }

        public String BelnetiaAddress
        {
            get { return txtSvrIp.Text; }
            set { txtSvrIp.Text = value; }
        }

        public String BelnetiaPort
        {
            get { return txtSvrPort.Text; }
            set { txtSvrPort.Text = value; }
        }
        #endregion

		public VMailPrefs()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Places the caption so its right edge is 12 px left of the pilot box, which keeps the gap
        /// fixed whatever width the resources give the caption.
        /// </summary>
        private void VMailPrefs_Load(object sender, EventArgs e)
        {
            label3.Left = tbPilot.Left - label3.Width - 12;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VMailPrefs));
            this.gbVMail = new System.Windows.Forms.GroupBox();
            this.tbPilot = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbVoiceInterface = new System.Windows.Forms.CheckBox();
            this.gbEnhancedVM = new System.Windows.Forms.GroupBox();
            this.txtSvrPort = new System.Windows.Forms.TextBox();
            this.lblSvrPort = new System.Windows.Forms.Label();
            this.txtSvrIp = new System.Windows.Forms.TextBox();
            this.lblSvrIp = new System.Windows.Forms.Label();
            this.gbVMail.SuspendLayout();
            this.gbEnhancedVM.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbVMail
            // 
            this.gbVMail.Controls.Add(this.tbPilot);
            this.gbVMail.Controls.Add(this.label3);
            this.gbVMail.Controls.Add(this.cbVoiceInterface);
            resources.ApplyResources(this.gbVMail, "gbVMail");
            this.gbVMail.ForeColor = System.Drawing.Color.RoyalBlue;
            this.gbVMail.Name = "gbVMail";
            this.gbVMail.TabStop = false;
            // 
            // tbPilot
            // 
            this.tbPilot.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.tbPilot, "tbPilot");
            this.tbPilot.Name = "tbPilot";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Name = "label3";
            // 
            // cbVoiceInterface
            // 
            resources.ApplyResources(this.cbVoiceInterface, "cbVoiceInterface");
            this.cbVoiceInterface.ForeColor = System.Drawing.Color.Black;
            this.cbVoiceInterface.Name = "cbVoiceInterface";
            // 
            // gbEnhancedVM
            // 
            this.gbEnhancedVM.Controls.Add(this.txtSvrPort);
            this.gbEnhancedVM.Controls.Add(this.lblSvrPort);
            this.gbEnhancedVM.Controls.Add(this.txtSvrIp);
            this.gbEnhancedVM.Controls.Add(this.lblSvrIp);
            resources.ApplyResources(this.gbEnhancedVM, "gbEnhancedVM");
            this.gbEnhancedVM.ForeColor = System.Drawing.Color.RoyalBlue;
            this.gbEnhancedVM.Name = "gbEnhancedVM";
            this.gbEnhancedVM.TabStop = false;
            // 
            // txtSvrPort
            // 
            resources.ApplyResources(this.txtSvrPort, "txtSvrPort");
            this.txtSvrPort.Name = "txtSvrPort";
            // 
            // lblSvrPort
            // 
            resources.ApplyResources(this.lblSvrPort, "lblSvrPort");
            this.lblSvrPort.ForeColor = System.Drawing.SystemColors.InfoText;
            this.lblSvrPort.Name = "lblSvrPort";
            // 
            // txtSvrIp
            // 
            resources.ApplyResources(this.txtSvrIp, "txtSvrIp");
            this.txtSvrIp.Name = "txtSvrIp";
            // 
            // lblSvrIp
            // 
            resources.ApplyResources(this.lblSvrIp, "lblSvrIp");
            this.lblSvrIp.ForeColor = System.Drawing.SystemColors.InfoText;
            this.lblSvrIp.Name = "lblSvrIp";
            // 
            // VMailPrefs
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.gbEnhancedVM);
            this.Controls.Add(this.gbVMail);
            this.Name = "VMailPrefs";
            this.Load += new System.EventHandler(this.VMailPrefs_Load);
            this.gbVMail.ResumeLayout(false);
            this.gbVMail.PerformLayout();
            this.gbEnhancedVM.ResumeLayout(false);
            this.gbEnhancedVM.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Sets Handled for any key that is neither a digit nor a control character, so only digits
        /// and editing keys reach the box.
        /// </summary>
        private void txtSvrPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar))
                    e.Handled = true;
            }
            catch (Exception ex)
            { Console.WriteLine("VMailPrefs.txtSvrPort_KeyPress: " + ex.Message); }
        }
	}
}
