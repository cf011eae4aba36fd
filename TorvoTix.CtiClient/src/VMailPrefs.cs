/*
 * Voice-mail preferences page that loads values from its owner into the controls, keeps a saved
 * copy of each accepted value and can roll the controls back to that copy. Owner must be set
 * before Initialize, which fills the controls through property setters that write both the control
 * and its saved field. UpdatePreferences checks the password rule and copies the controls into the
 * saved fields, while CancelChanges writes those fields back through the same setters.
 * HiddenChanged compares the controls with the owner's current settings, and the key handlers
 * limit what may be typed into the pilot, password and port boxes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using CtiClientCommon;
using Constants;
using ElriNia;

namespace TorvoTix.CtiClient {
	/// <summary>
	/// Summary description for VMailPrefs.
	/// </summary>
	public class VMailPrefs : System.Windows.Forms.UserControl, IPreferences {
		#region members
		/// <summary>
		/// m_enabled through m_BelnetiaPort are the last accepted values: the property setters and
		/// UpdatePreferences write them, and CancelChanges restores the controls from them.
		/// </summary>
		private bool m_enabled;
		private string prefName = "VoiceMail";
		private		ICtiClient			m_owner;
		private		string				m_pilot = string.Empty;
		private		bool				m_EnableVM;
		private		bool				m_VMPassword;
		private		string				m_Password = string.Empty;
		private		string				m_BelnetiaAddress = string.Empty;
		private		string				m_BelnetiaID = string.Empty;
		private		string				m_BelnetiaPort = string.Empty;
        #endregion

        #region controls
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox gbVMail;

		private System.Windows.Forms.TextBox tbPilot;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox cbVoiceInterface;
		private System.Windows.Forms.GroupBox gbEnhancedVM;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.CheckBox chkVMPassword;
		private System.Windows.Forms.CheckBox chkEnableVM;
		private System.Windows.Forms.TextBox txtSvrPort;
		private System.Windows.Forms.Label lblSvrPort;
		private System.Windows.Forms.TextBox txtSvrIp;
		private System.Windows.Forms.Label lblSvrIp;
		private System.Windows.Forms.TextBox txtID;
		private System.Windows.Forms.Label label1;
        #endregion

        #region construction
        /// <summary>
        /// Only the pilot-box and voice-interface handlers are attached here; the other control
        /// events are wired in InitializeComponent.
        /// </summary>
        public VMailPrefs() {
			InitializeComponent();

			// set event handlers
			this.tbPilot.KeyPress += new KeyPressEventHandler(this.tbPilot_KeyPress);
			this.cbVoiceInterface.CheckedChanged += new System.EventHandler(this.cbVoiceInterface_CheckedChanged);
        }


        /// <summary>
        /// Raised on every change to Checked, including one made by the VoiceMailEnabled setter, so
        /// the pilot box can be edited only while the voice interface is on.
        /// </summary>
        private void cbVoiceInterface_CheckedChanged(object sender, EventArgs e) {
			this.tbPilot.Enabled = this.cbVoiceInterface.Checked;
        }
        #endregion
        #region IPreferences Implementation
        public string PreferenceName {
			get {
				return prefName;
			}
		}
        /// <summary>
        /// Maps straight onto Visible: the getter returns Visible and the setter assigns the given
        /// value to it.
        /// </summary>
        public bool Hidden {
			get {
				return this.Visible;
			}
			set {
				this.Visible = value;
			}
		}
        public ICtiClient Owner {
			get {
				return m_owner;
			}
			set {
				m_owner = value;
			}
		}
        /// <summary>
        /// True when any of the five compared values differs from Owner's CurSettings; for example,
        /// ticking the access box while EnableAccess is false returns true. The port, pilot and
        /// voice-interface boxes are not compared, and m_owner must not be null here.
        /// </summary>
        public bool HiddenChanged {
            get {
                return (this.chkEnableVM.Checked != m_owner.CurSettings.EnhancedVMSettings.EnableAccess
                    || this.chkVMPassword.Checked != m_owner.CurSettings.EnhancedVMSettings.PasswordRequired
                    || this.txtPassword.Text != m_owner.CurSettings.EnhancedVMSettings.Password
                    || this.txtSvrIp.Text != m_owner.CurSettings.BelnetiaVmSettings.BelnetiaAddress
                    || this.txtID.Text != m_owner.CurSettings.BelnetiaVmSettings.BelnetiaID);
            }
        }

        public bool VoiceMailEnabled {
			get {
				return this.cbVoiceInterface.Checked;
			}
			set {
				this.cbVoiceInterface.Checked = value;
				this.m_enabled = value;
			}
		}
		public string VoiceMailPilot {
			get {
				return this.tbPilot.Text;
			}
			set {
				this.tbPilot.Text = value;
				this.m_pilot = value;
			}
		}

		public bool VoicemailAccess {
			get {
				return this.chkEnableVM.Checked;
			}
			set {
				m_EnableVM = value;
				this.chkEnableVM.Checked = value;
			}
		}
		/// <summary>
		/// Is a password required to access the Voicemail box
		/// </summary>
		public bool VoicemailPasswordRequired {
			get {
				return this.chkVMPassword.Checked;
			}
			set {
				m_VMPassword = value;
				this.chkVMPassword.Checked = value;
				this.txtPassword.Enabled = value;
			}
		}
		/// <summary>
		/// The password to access the default voice mailbox.
		/// This password must be all numeric, except for # and *.
		/// For example, 1234 is allowed.
		/// </summary>
		public string VoicemailPassword {
			get {
				return this.txtPassword.Text;
			}
			set {
				m_Password = value;
				this.txtPassword.Text = value;
			}
		}
		/// <summary>
		/// Gets/Sets the BELNETIA (Voicemail) server TCP/IP address
		/// </summary>
		public string BelnetiaAddress {
			get {
				return this.txtSvrIp.Text;
			}
			set {
				m_BelnetiaAddress = value;
				this.txtSvrIp.Text = value;
			}
		}
		/// <summary>
		/// Gets/Sets the BELNETIA (Voicemail) server ID (PIC, PAI, etc...)
		/// </summary>
		public string BelnetiaID {
			get {
				return this.txtID.Text;
			}
			set {
				m_BelnetiaID = value;
				this.txtID.Text = value;
			}
		}
		/// <summary>
		/// Gets/Sets the BELNETIA (Voicemail) server tcp/ip port.
		/// </summary>
		public string BelnetiaPort {
			get {
				return this.txtSvrPort.Text;
			}
			set {
				m_BelnetiaPort = value;
				this.txtSvrPort.Text = value;
			}
		}
        #endregion

        /// <summary>
        /// Does nothing while Owner is null. Owner must also be an ITelephonyApplication, and
        /// ActiveManager must be an ElriNiaManager, or these casts throw.
        /// </summary>
        public virtual void Initialize() {
			// Nothing is loaded while no owner is set, so the controls keep their designer values.
			if(m_owner != null) {
				VoiceMailEnabled = ((ITelephonyApplication)m_owner).VoiceMailEnabled;
				VoiceMailPilot = ((ElriNiaManager)m_owner.ActiveManager).VoiceMailPilot;

				// Only CurrentPbx values below 6, taken as an int, can show the enhanced group;
				// every other value hides it.
				if (((int)m_owner.CurrentPbx) < 6)
				{
					if (m_owner.EnhancedVM || m_owner.BelnetiaVM)
					{
						this.gbEnhancedVM.Show();
						this.VoicemailAccess = m_owner.CurSettings.EnhancedVMSettings.EnableAccess;
						this.VoicemailPasswordRequired = m_owner.CurSettings.EnhancedVMSettings.PasswordRequired;
						this.VoicemailPassword = m_owner.CurSettings.EnhancedVMSettings.Password;
						// Setting the two check boxes above raises their CheckedChanged handlers
						// only when a value actually changes, so the enabled states are applied
						// explicitly here.
						this.txtPassword.Enabled = this.chkVMPassword.Checked;
						this.txtPassword.Left = this.lblPassword.Right + 6;

						// Called directly because setting VoicemailAccess to its current value
						// raises no event, yet the enable chain still has to be applied once.
						this.chkEnableVM_CheckedChanged(this.chkEnableVM, new EventArgs());
						
						if(m_owner.BelnetiaVM) {
							// The BELNETIA layout stacks the labels vertically, spaced by one text box
							// height. The text boxes then line up to the right of maxRgtPoint.
							int maxRgtPoint = 0;
							// Example: with a text-box height of 20 and maxRgtPoint of 150,
							// txtSvrIp.Left becomes 170 and each label sits 20 pixels below the
							// one above it.
							int spacer = this.txtSvrIp.Height;
							this.gbEnhancedVM.Text = Strings.GetString("UM8000_Access");
							this.chkVMPassword.Text = Strings.GetString("VM_SecurityCodeRequired");

							this.lblSvrIp.Left = this.chkVMPassword.Left + spacer;
							this.lblSvrIp.Top = this.chkVMPassword.Bottom + spacer;

							maxRgtPoint = this.lblSvrIp.Right;

							this.label1.Left = this.lblSvrIp.Left;
							this.label1.Top = this.lblSvrIp.Bottom + spacer;

							if(this.label1.Width > maxRgtPoint) {
								maxRgtPoint = label1.Right;
							}


							this.lblPassword.Left = this.label1.Left;
							this.lblPassword.Top = this.label1.Bottom + spacer;
							this.lblPassword.Text = Strings.GetString("SECURITY_CODE");

							if(this.lblPassword.Width > maxRgtPoint) {
								maxRgtPoint = lblPassword.Right;
							}


                            this.txtSvrIp.Left = maxRgtPoint + spacer;
                            this.txtSvrIp.Top = this.lblSvrIp.Top;
                            this.txtID.Left = this.txtSvrIp.Left;
                            this.txtID.Top = this.label1.Top;
                            this.txtPassword.Left = this.txtID.Left;
                            this.txtPassword.Top = this.lblPassword.Top;
                            // In this layout the password box is enabled whatever the two check
                            // boxes show, overriding the state set above.
                            this.txtPassword.Enabled = true;
                            // The group ends one spacer below the password box so all three rows
                            // fit inside it.
                            this.gbEnhancedVM.Height = this.txtPassword.Bottom + spacer;
                            // The ID always comes from the saved settings, while the address and
                            // port depend on the CTI manager below.
                            this.BelnetiaID = m_owner.CurSettings.BelnetiaVmSettings.BelnetiaID;
                            // The manager's address and port are used only when both are
                            // non-empty; otherwise both come from the saved settings, so the pair
                            // is never mixed. The casts throw if CTIManager is not an
                            // ElriNiaManager.
                            if (m_owner.CTIManager != null && ((ElriNiaManager)m_owner.CTIManager).BelnetiaAddress.Length > 0 && ((ElriNiaManager)m_owner.CTIManager).BelnetiaPort.Length > 0) {
                                this.BelnetiaAddress = ((ElriNiaManager)m_owner.CTIManager).BelnetiaAddress;
                                this.BelnetiaPort = ((ElriNiaManager)m_owner.CTIManager).BelnetiaPort;
                            } else {
                                this.BelnetiaAddress = m_owner.CurSettings.BelnetiaVmSettings.BelnetiaAddress;
                                this.BelnetiaPort = m_owner.CurSettings.BelnetiaVmSettings.BelnetiaPort;
                            }
                        } else {
							// Without BELNETIA, the group ends one text box height below the password
							// box.
							this.gbEnhancedVM.Height = this.txtPassword.Bottom + this.txtPassword.Height;
                        }
                    } else {
						this.gbEnhancedVM.Hide();
					}
				} else {
					this.gbEnhancedVM.Hide();
				}
			}
		}

		/// <summary>
		/// Returns false, shows a message and focuses the password box when a password is required
		/// but empty, and then saves nothing. Otherwise it copies every control into the saved
		/// fields and returns true. It never writes to the owner's settings.
		/// </summary>
		public bool UpdatePreferences() {
			bool success = true;

			if(this.chkVMPassword.Checked && this.txtPassword.Text.Length == 0) {
				// Owner is dereferenced only on this failing path, and it selects the
				// security-code or password wording of the message.
				if(Owner.BelnetiaVM) {
					MessageBox.Show(this, Strings.GetString("VM_SecurityCodeMissing"), Strings.GetString("InvalidInput"));
				} else {
					MessageBox.Show(this, Strings.GetString("VM_PasswordMissing"), Strings.GetString("InvalidInput"));
				}
				this.txtPassword.Focus();
				success = false;
			} else {
				m_pilot = this.tbPilot.Text;
				m_enabled = this.cbVoiceInterface.Checked;
				m_EnableVM = this.chkEnableVM.Checked;
				m_VMPassword = this.chkVMPassword.Checked;

				// A password is kept only while it is required, so turning the requirement off
				// saves an empty password.
				if(m_VMPassword) {
					m_Password = this.txtPassword.Text;
				} else {
					m_Password = string.Empty;
				}

				m_BelnetiaAddress = this.txtSvrIp.Text;
				m_BelnetiaID = this.txtID.Text;
				m_BelnetiaPort = this.txtSvrPort.Text;
			}
			return success;
		}
        /// <summary>
        /// The password is restored after the required flag because clearing that check box raises
        /// chkVMPassword_CheckedChanged, which empties the text box.
        /// </summary>
        public void CancelChanges() {
            this.VoiceMailEnabled = this.m_enabled;
            this.VoiceMailPilot = this.m_pilot;
            this.VoicemailAccess = this.m_EnableVM;
            this.VoicemailPasswordRequired = this.m_VMPassword;
            this.VoicemailPassword = this.m_Password;
            this.BelnetiaAddress = this.m_BelnetiaAddress;
            this.BelnetiaID = this.m_BelnetiaID;
            this.BelnetiaPort = this.m_BelnetiaPort;
        }

        /// <summary>
        /// Places label3 12 pixels left of the pilot box: with tbPilot.Left 200 and a label width
        /// of 60, label3.Left becomes 128. Owner is used without a null check, so it must be set
        /// before the control loads.
        /// </summary>
        private void VMailPrefs_Load(object sender, EventArgs e) {
			this.label3.Left = tbPilot.Left - this.label3.Width - 12;
			if(!Owner.BelnetiaVM) {
				this.gbEnhancedVM.Text = Strings.GetString("INMAIL_ACCESS");
				// When the service in CygnusSettings is enabled, the access check box gets the
				// greetings caption instead of its designer text.
				if(m_owner.CygnusSettings.EnableSvc) {
					this.chkEnableVM.Text = Strings.GetString("ACCESS_GREETINGS");
				}
			} else {
				// With BELNETIA, the greetings caption also needs a voice-mail handler and device.
				if(m_owner.CygnusSettings.EnableSvc && m_owner.VmHandler != null && m_owner.VmHandler.VMDevice != null) {
					this.chkEnableVM.Text = Strings.GetString("ACCESS_GREETINGS");
				}
			}
		}

		/// <summary>
		/// Unchecking the box empties the password, and the box can be edited only while the box is
		/// checked; any exception is only written to the console.
		/// </summary>
		private void chkVMPassword_CheckedChanged(object sender, EventArgs e) {
			try {
				if(!chkVMPassword.Checked) {
					txtPassword.Text = string.Empty;
				}
				txtPassword.Enabled = chkVMPassword.Checked;
			} catch(Exception ex) {
				Console.WriteLine("VMailPrefs.chkVMPassword_CheckedChanged: " + ex.Message);
			}
		}

		/// <summary>
		/// The password box is enabled only when its check box is both enabled and checked, so
		/// turning access off locks it even if a password is required. The port box is left as it
		/// is.
		/// </summary>
		private void chkEnableVM_CheckedChanged(object sender, EventArgs e) {
			try {
				chkVMPassword.Enabled = chkEnableVM.Checked;
				this.txtSvrIp.Enabled = chkEnableVM.Checked;
				this.txtID.Enabled = chkEnableVM.Checked;
				txtPassword.Enabled = chkVMPassword.Enabled && chkVMPassword.Checked;
			} catch(Exception ex) {
				Console.WriteLine("VMailPrefs.chkEnableVM_CheckedChanged: " + ex.Message);
			}
		}

		#region validation
		// restrict to dialable characters
		private void tbPilot_KeyPress(Object sender, KeyPressEventArgs e) {
			// Setting Handled drops the key. Dialable characters, '.', backspace and other control
			// characters get through, except carriage return, which is always dropped.
			bool dialableChar = TextUtil.isDialable(e.KeyChar);
			bool isDot = ((e.KeyChar == '.') || (e.KeyChar == '\b'));

			if (!dialableChar && !Char.IsControl(e.KeyChar) && !isDot) {
				e.Handled = true;
			}
			// if a control...
			else {
				// disallow RETURN
				if (e.KeyChar == '\r') {
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Lets through only digits, '*', '#' and control characters such as backspace.
		/// </summary>
		private void txtPassword_KeyPress(object sender, KeyPressEventArgs e) {
			try {
				if(!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) && e.KeyChar != '*' && e.KeyChar != '#') {
					e.Handled = true;
				}
			} catch(Exception ex) {
				Console.WriteLine("VMailPrefs.txtPassword_KeyPress: " + ex.Message);
			}
		}

		/// <summary>
		/// Lets through only digits and control characters.
		/// </summary>
		private void txtSvrPort_KeyPress(object sender, KeyPressEventArgs e) {
			try {
				if(!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar)) {
					e.Handled = true;
				}
			} catch(Exception ex) {
				Console.WriteLine("VMailPrefs.txtSvrPort_KeyPress: " + ex.Message);
			}
		}
		#endregion
		#region cleanup
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Builds the controls and applies sizes and texts from the resources. It also wires the
		/// port and password key filters, both check-box handlers and the Load handler.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VMailPrefs));
			this.gbVMail = new System.Windows.Forms.GroupBox();
			this.tbPilot = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.cbVoiceInterface = new System.Windows.Forms.CheckBox();
			this.gbEnhancedVM = new System.Windows.Forms.GroupBox();
			this.txtID = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtSvrPort = new System.Windows.Forms.TextBox();
			this.lblSvrPort = new System.Windows.Forms.Label();
			this.txtSvrIp = new System.Windows.Forms.TextBox();
			this.lblSvrIp = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.chkVMPassword = new System.Windows.Forms.CheckBox();
			this.chkEnableVM = new System.Windows.Forms.CheckBox();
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
			this.gbEnhancedVM.Controls.Add(this.txtID);
			this.gbEnhancedVM.Controls.Add(this.label1);
			this.gbEnhancedVM.Controls.Add(this.txtSvrPort);
			this.gbEnhancedVM.Controls.Add(this.lblSvrPort);
			this.gbEnhancedVM.Controls.Add(this.txtSvrIp);
			this.gbEnhancedVM.Controls.Add(this.lblSvrIp);
			this.gbEnhancedVM.Controls.Add(this.txtPassword);
			this.gbEnhancedVM.Controls.Add(this.lblPassword);
			this.gbEnhancedVM.Controls.Add(this.chkVMPassword);
			this.gbEnhancedVM.Controls.Add(this.chkEnableVM);
			resources.ApplyResources(this.gbEnhancedVM, "gbEnhancedVM");
			this.gbEnhancedVM.ForeColor = System.Drawing.Color.RoyalBlue;
			this.gbEnhancedVM.Name = "gbEnhancedVM";
			this.gbEnhancedVM.TabStop = false;
			// 
			// txtID
			// 
			resources.ApplyResources(this.txtID, "txtID");
			this.txtID.Name = "txtID";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.ForeColor = System.Drawing.SystemColors.InfoText;
			this.label1.Name = "label1";
			// 
			// txtSvrPort
			// 
			resources.ApplyResources(this.txtSvrPort, "txtSvrPort");
			this.txtSvrPort.Name = "txtSvrPort";
			this.txtSvrPort.TabStop = false;
			this.txtSvrPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSvrPort_KeyPress);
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
			// txtPassword
			// 
			resources.ApplyResources(this.txtPassword, "txtPassword");
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPassword_KeyPress);
			// 
			// lblPassword
			// 
			resources.ApplyResources(this.lblPassword, "lblPassword");
			this.lblPassword.ForeColor = System.Drawing.SystemColors.InfoText;
			this.lblPassword.Name = "lblPassword";
			// 
			// chkVMPassword
			// 
			resources.ApplyResources(this.chkVMPassword, "chkVMPassword");
			this.chkVMPassword.ForeColor = System.Drawing.SystemColors.InfoText;
			this.chkVMPassword.Name = "chkVMPassword";
			this.chkVMPassword.UseVisualStyleBackColor = true;
			this.chkVMPassword.CheckedChanged += new System.EventHandler(this.chkVMPassword_CheckedChanged);
			// 
			// chkEnableVM
			// 
			resources.ApplyResources(this.chkEnableVM, "chkEnableVM");
			this.chkEnableVM.ForeColor = System.Drawing.SystemColors.InfoText;
			this.chkEnableVM.Name = "chkEnableVM";
			this.chkEnableVM.UseVisualStyleBackColor = true;
			this.chkEnableVM.CheckedChanged += new System.EventHandler(this.chkEnableVM_CheckedChanged);
			// 
			// VMailPrefs
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.GhostWhite;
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
		#endregion
	}
}
