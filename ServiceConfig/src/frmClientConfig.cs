/*
 * A modal Windows Forms dialog for editing client settings: terminal type and extension, login,
 * license level and options, shared-services address, and email. Each public property reads or
 * writes one control directly, so the form keeps no separate copy of these values except the
 * system mode. The CheckedChanged handlers tie the license level to the terminal choice, and
 * because they run on programmatic assignment too, the order in which a caller sets properties
 * changes the result. btnOK_Click checks the Deskset fields before it sets DialogResult, while
 * Cancel closes through the button's own DialogResult.
 */
using System;
using System.Windows.Forms;

namespace ServiceConfig
{
	public class frmClientConfig : Form
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox gbShared;
		private System.Windows.Forms.TextBox txtSvcPort;
		private System.Windows.Forms.Label lblSvcPort;
		private System.Windows.Forms.TextBox txtSvcIp;
		private System.Windows.Forms.Label lblSvcIp;
		private System.Windows.Forms.CheckBox chkShared;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label lblEnhance;
		private System.Windows.Forms.CheckBox chkEnhanced;
		private System.Windows.Forms.CheckBox chkTrial;
		private System.Windows.Forms.GroupBox gbLicense;
		private System.Windows.Forms.RadioButton rbAssistCti;
		private System.Windows.Forms.RadioButton rbAttendCti;
		private System.Windows.Forms.RadioButton rbPhone;
		private System.Windows.Forms.RadioButton rbToolbar;
		private System.Windows.Forms.RadioButton rbWindow;
		private System.Windows.Forms.GroupBox gbLogin;
		private System.Windows.Forms.Label lblEncrypt;
		private System.Windows.Forms.CheckBox chkNat;
		private System.Windows.Forms.CheckBox chkEncrypt;
		private System.Windows.Forms.TextBox txtPass;
		private System.Windows.Forms.Label lblPass;
		private System.Windows.Forms.TextBox txtUser;
		private System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.GroupBox gbPhoneType;
		private System.Windows.Forms.GroupBox gbSoftphone;
		private System.Windows.Forms.TextBox txtSipExt;
		private System.Windows.Forms.Label lblSipExt;
		private System.Windows.Forms.RadioButton rbSip;
		private System.Windows.Forms.GroupBox gbDeskset;
		private System.Windows.Forms.RadioButton rbCti;
		private System.Windows.Forms.TextBox txtExt;
		private System.Windows.Forms.Label lblExt;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtEmail;

		/// <summary>
		/// Backing value for SystemMode. Until SystemMode is assigned it is 0, but the login boxes
		/// keep their designer state, which is enabled.
		/// </summary>
		private int _systemMode = 0;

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
		/// The containers decide which radio buttons exclude each other: the five levels in
		/// gbLicense form one group. Both deskset-only levels share rbAssistCti_CheckedChanged, and
		/// rbWindow and rbToolbar have no handler of their own. chkEncrypt starts checked here.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gbShared = new System.Windows.Forms.GroupBox();
			this.txtSvcPort = new System.Windows.Forms.TextBox();
			this.lblSvcPort = new System.Windows.Forms.Label();
			this.txtSvcIp = new System.Windows.Forms.TextBox();
			this.lblSvcIp = new System.Windows.Forms.Label();
			this.chkShared = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lblEnhance = new System.Windows.Forms.Label();
			this.chkEnhanced = new System.Windows.Forms.CheckBox();
			this.chkTrial = new System.Windows.Forms.CheckBox();
			this.gbLicense = new System.Windows.Forms.GroupBox();
			this.rbAssistCti = new System.Windows.Forms.RadioButton();
			this.rbAttendCti = new System.Windows.Forms.RadioButton();
			this.rbPhone = new System.Windows.Forms.RadioButton();
			this.rbToolbar = new System.Windows.Forms.RadioButton();
			this.rbWindow = new System.Windows.Forms.RadioButton();
			this.gbLogin = new System.Windows.Forms.GroupBox();
			this.lblEncrypt = new System.Windows.Forms.Label();
			this.chkNat = new System.Windows.Forms.CheckBox();
			this.chkEncrypt = new System.Windows.Forms.CheckBox();
			this.txtPass = new System.Windows.Forms.TextBox();
			this.lblPass = new System.Windows.Forms.Label();
			this.txtUser = new System.Windows.Forms.TextBox();
			this.lblUser = new System.Windows.Forms.Label();
			this.gbPhoneType = new System.Windows.Forms.GroupBox();
			this.gbSoftphone = new System.Windows.Forms.GroupBox();
			this.txtSipExt = new System.Windows.Forms.TextBox();
			this.lblSipExt = new System.Windows.Forms.Label();
			this.rbSip = new System.Windows.Forms.RadioButton();
			this.gbDeskset = new System.Windows.Forms.GroupBox();
			this.rbCti = new System.Windows.Forms.RadioButton();
			this.txtExt = new System.Windows.Forms.TextBox();
			this.lblExt = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.txtEmail = new System.Windows.Forms.TextBox();
			this.gbShared.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.gbLicense.SuspendLayout();
			this.gbLogin.SuspendLayout();
			this.gbPhoneType.SuspendLayout();
			this.gbSoftphone.SuspendLayout();
			this.gbDeskset.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(191, 479);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 20;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(569, 479);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 21;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// gbShared
			// 
			this.gbShared.BackColor = System.Drawing.Color.Transparent;
			this.gbShared.Controls.Add(this.txtSvcPort);
			this.gbShared.Controls.Add(this.lblSvcPort);
			this.gbShared.Controls.Add(this.txtSvcIp);
			this.gbShared.Controls.Add(this.lblSvcIp);
			this.gbShared.Controls.Add(this.chkShared);
			this.gbShared.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.gbShared.Location = new System.Drawing.Point(416, 314);
			this.gbShared.Name = "gbShared";
			this.gbShared.Size = new System.Drawing.Size(373, 135);
			this.gbShared.TabIndex = 20;
			this.gbShared.TabStop = false;
			this.gbShared.Text = "Shared Services";
			// 
			// txtSvcPort
			// 
			this.txtSvcPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.txtSvcPort.Location = new System.Drawing.Point(200, 99);
			this.txtSvcPort.Margin = new System.Windows.Forms.Padding(2);
			this.txtSvcPort.MaxLength = 5;
			this.txtSvcPort.Name = "txtSvcPort";
			this.txtSvcPort.Size = new System.Drawing.Size(85, 19);
			this.txtSvcPort.TabIndex = 19;
			this.txtSvcPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblSvcPort
			// 
			this.lblSvcPort.AutoSize = true;
			this.lblSvcPort.BackColor = System.Drawing.Color.Transparent;
			this.lblSvcPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.lblSvcPort.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblSvcPort.Location = new System.Drawing.Point(32, 105);
			this.lblSvcPort.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblSvcPort.Name = "lblSvcPort";
			this.lblSvcPort.Size = new System.Drawing.Size(66, 13);
			this.lblSvcPort.TabIndex = 7;
			this.lblSvcPort.Text = "Port Number";
			// 
			// txtSvcIp
			// 
			this.txtSvcIp.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.txtSvcIp.Location = new System.Drawing.Point(200, 66);
			this.txtSvcIp.Margin = new System.Windows.Forms.Padding(2);
			this.txtSvcIp.MaxLength = 256;
			this.txtSvcIp.Name = "txtSvcIp";
			this.txtSvcIp.Size = new System.Drawing.Size(140, 19);
			this.txtSvcIp.TabIndex = 18;
			// 
			// lblSvcIp
			// 
			this.lblSvcIp.AutoSize = true;
			this.lblSvcIp.BackColor = System.Drawing.Color.Transparent;
			this.lblSvcIp.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.lblSvcIp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblSvcIp.Location = new System.Drawing.Point(32, 69);
			this.lblSvcIp.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblSvcIp.Name = "lblSvcIp";
			this.lblSvcIp.Size = new System.Drawing.Size(134, 13);
			this.lblSvcIp.TabIndex = 5;
			this.lblSvcIp.Text = "Network Name/IP Address";
			// 
			// chkShared
			// 
			this.chkShared.AutoSize = true;
			this.chkShared.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.chkShared.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.chkShared.Location = new System.Drawing.Point(35, 31);
			this.chkShared.Name = "chkShared";
			this.chkShared.Size = new System.Drawing.Size(140, 17);
			this.chkShared.TabIndex = 17;
			this.chkShared.Text = "Enable Shared Services";
			this.chkShared.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			this.groupBox2.BackColor = System.Drawing.Color.Transparent;
			this.groupBox2.Controls.Add(this.groupBox1);
			this.groupBox2.Controls.Add(this.gbLicense);
			this.groupBox2.Location = new System.Drawing.Point(416, 70);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(373, 239);
			this.groupBox2.TabIndex = 21;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "License";
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Controls.Add(this.lblEnhance);
			this.groupBox1.Controls.Add(this.chkEnhanced);
			this.groupBox1.Controls.Add(this.chkTrial);
			this.groupBox1.Location = new System.Drawing.Point(10, 145);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(357, 85);
			this.groupBox1.TabIndex = 17;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Options";
			// 
			// lblEnhance
			// 
			this.lblEnhance.AutoSize = true;
			this.lblEnhance.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblEnhance.Location = new System.Drawing.Point(17, 59);
			this.lblEnhance.Name = "lblEnhance";
			this.lblEnhance.Size = new System.Drawing.Size(257, 13);
			this.lblEnhance.TabIndex = 6;
			this.lblEnhance.Text = "(Chat, Application Sharing, Whiteboard, File Transfer)";
			// 
			// chkEnhanced
			// 
			this.chkEnhanced.AutoSize = true;
			this.chkEnhanced.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.chkEnhanced.Location = new System.Drawing.Point(20, 39);
			this.chkEnhanced.Name = "chkEnhanced";
			this.chkEnhanced.Size = new System.Drawing.Size(128, 17);
			this.chkEnhanced.TabIndex = 16;
			this.chkEnhanced.Text = "Enhancement Bundle";
			this.chkEnhanced.UseVisualStyleBackColor = true;
			// 
			// chkTrial
			// 
			this.chkTrial.AutoSize = true;
			this.chkTrial.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.chkTrial.Location = new System.Drawing.Point(20, 18);
			this.chkTrial.Margin = new System.Windows.Forms.Padding(2);
			this.chkTrial.Name = "chkTrial";
			this.chkTrial.Size = new System.Drawing.Size(76, 17);
			this.chkTrial.TabIndex = 15;
			this.chkTrial.Text = "Trial Mode";
			this.chkTrial.UseVisualStyleBackColor = true;
			// 
			// gbLicense
			// 
			this.gbLicense.BackColor = System.Drawing.Color.Transparent;
			this.gbLicense.Controls.Add(this.rbAssistCti);
			this.gbLicense.Controls.Add(this.rbAttendCti);
			this.gbLicense.Controls.Add(this.rbPhone);
			this.gbLicense.Controls.Add(this.rbToolbar);
			this.gbLicense.Controls.Add(this.rbWindow);
			this.gbLicense.Location = new System.Drawing.Point(8, 15);
			this.gbLicense.Margin = new System.Windows.Forms.Padding(2);
			this.gbLicense.Name = "gbLicense";
			this.gbLicense.Padding = new System.Windows.Forms.Padding(2);
			this.gbLicense.Size = new System.Drawing.Size(360, 124);
			this.gbLicense.TabIndex = 15;
			this.gbLicense.TabStop = false;
			this.gbLicense.Text = "License Level";
			// 
			// rbAssistCti
			// 
			this.rbAssistCti.AutoSize = true;
			this.rbAssistCti.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.rbAssistCti.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.rbAssistCti.Location = new System.Drawing.Point(22, 101);
			this.rbAssistCti.Margin = new System.Windows.Forms.Padding(2);
			this.rbAssistCti.Name = "rbAssistCti";
			this.rbAssistCti.Size = new System.Drawing.Size(156, 17);
			this.rbAssistCti.TabIndex = 14;
			this.rbAssistCti.TabStop = true;
			this.rbAssistCti.Text = "PC Assistant (Deskset Only)";
			this.rbAssistCti.UseVisualStyleBackColor = true;
			this.rbAssistCti.CheckedChanged += new System.EventHandler(this.rbAssistCti_CheckedChanged);
			// 
			// rbAttendCti
			// 
			this.rbAttendCti.AutoSize = true;
			this.rbAttendCti.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.rbAttendCti.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.rbAttendCti.Location = new System.Drawing.Point(22, 80);
			this.rbAttendCti.Margin = new System.Windows.Forms.Padding(2);
			this.rbAttendCti.Name = "rbAttendCti";
			this.rbAttendCti.Size = new System.Drawing.Size(160, 17);
			this.rbAttendCti.TabIndex = 13;
			this.rbAttendCti.TabStop = true;
			this.rbAttendCti.Text = "PC Attendant (Deskset Only)";
			this.rbAttendCti.UseVisualStyleBackColor = true;
			this.rbAttendCti.CheckedChanged += new System.EventHandler(this.rbAssistCti_CheckedChanged);
			// 
			// rbPhone
			// 
			this.rbPhone.AutoSize = true;
			this.rbPhone.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.rbPhone.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.rbPhone.Location = new System.Drawing.Point(22, 59);
			this.rbPhone.Margin = new System.Windows.Forms.Padding(2);
			this.rbPhone.Name = "rbPhone";
			this.rbPhone.Size = new System.Drawing.Size(52, 17);
			this.rbPhone.TabIndex = 12;
			this.rbPhone.TabStop = true;
			this.rbPhone.Text = "Value";
			this.rbPhone.UseVisualStyleBackColor = true;
			this.rbPhone.CheckedChanged += new System.EventHandler(this.rbPhone_CheckedChanged);
			// 
			// rbToolbar
			// 
			this.rbToolbar.AutoSize = true;
			this.rbToolbar.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.rbToolbar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.rbToolbar.Location = new System.Drawing.Point(22, 38);
			this.rbToolbar.Margin = new System.Windows.Forms.Padding(2);
			this.rbToolbar.Name = "rbToolbar";
			this.rbToolbar.Size = new System.Drawing.Size(51, 17);
			this.rbToolbar.TabIndex = 11;
			this.rbToolbar.TabStop = true;
			this.rbToolbar.Text = "Basic";
			this.rbToolbar.UseVisualStyleBackColor = true;
			// 
			// rbWindow
			// 
			this.rbWindow.AutoSize = true;
			this.rbWindow.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.rbWindow.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.rbWindow.Location = new System.Drawing.Point(22, 17);
			this.rbWindow.Margin = new System.Windows.Forms.Padding(2);
			this.rbWindow.Name = "rbWindow";
			this.rbWindow.Size = new System.Drawing.Size(64, 17);
			this.rbWindow.TabIndex = 10;
			this.rbWindow.TabStop = true;
			this.rbWindow.Text = "Superior";
			this.rbWindow.UseVisualStyleBackColor = true;
			// 
			// gbLogin
			// 
			this.gbLogin.BackColor = System.Drawing.Color.Transparent;
			this.gbLogin.Controls.Add(this.lblEncrypt);
			this.gbLogin.Controls.Add(this.chkNat);
			this.gbLogin.Controls.Add(this.chkEncrypt);
			this.gbLogin.Controls.Add(this.txtPass);
			this.gbLogin.Controls.Add(this.lblPass);
			this.gbLogin.Controls.Add(this.txtUser);
			this.gbLogin.Controls.Add(this.lblUser);
			this.gbLogin.Location = new System.Drawing.Point(27, 243);
			this.gbLogin.Margin = new System.Windows.Forms.Padding(2);
			this.gbLogin.Name = "gbLogin";
			this.gbLogin.Padding = new System.Windows.Forms.Padding(2);
			this.gbLogin.Size = new System.Drawing.Size(359, 206);
			this.gbLogin.TabIndex = 22;
			this.gbLogin.TabStop = false;
			this.gbLogin.Text = "Login Information";
			// 
			// lblEncrypt
			// 
			this.lblEncrypt.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblEncrypt.Location = new System.Drawing.Point(34, 140);
			this.lblEncrypt.Name = "lblEncrypt";
			this.lblEncrypt.Size = new System.Drawing.Size(230, 41);
			this.lblEncrypt.TabIndex = 15;
			this.lblEncrypt.Text = "* To enable SIP/Audio RTP Encryption, the encryption setting in the system should" +
				" be also set to \"ON\".";
			// 
			// chkNat
			// 
			this.chkNat.AutoSize = true;
			this.chkNat.BackColor = System.Drawing.Color.Transparent;
			this.chkNat.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.chkNat.Location = new System.Drawing.Point(253, 111);
			this.chkNat.Margin = new System.Windows.Forms.Padding(2);
			this.chkNat.Name = "chkNat";
			this.chkNat.Size = new System.Drawing.Size(70, 17);
			this.chkNat.TabIndex = 8;
			this.chkNat.Text = "Use NAT";
			this.chkNat.UseVisualStyleBackColor = false;
			// 
			// chkEncrypt
			// 
			this.chkEncrypt.AutoSize = true;
			this.chkEncrypt.BackColor = System.Drawing.Color.Transparent;
			this.chkEncrypt.Checked = true;
			this.chkEncrypt.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkEncrypt.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.chkEncrypt.Location = new System.Drawing.Point(37, 111);
			this.chkEncrypt.Margin = new System.Windows.Forms.Padding(2);
			this.chkEncrypt.Name = "chkEncrypt";
			this.chkEncrypt.Size = new System.Drawing.Size(189, 17);
			this.chkEncrypt.TabIndex = 7;
			this.chkEncrypt.Text = "Enable SIP/Audio RTP Encryption";
			this.chkEncrypt.UseVisualStyleBackColor = false;
			// 
			// txtPass
			// 
			this.txtPass.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.txtPass.Location = new System.Drawing.Point(116, 71);
			this.txtPass.Margin = new System.Windows.Forms.Padding(2);
			this.txtPass.Name = "txtPass";
			this.txtPass.UseSystemPasswordChar = true;
			this.txtPass.Size = new System.Drawing.Size(85, 19);
			this.txtPass.TabIndex = 6;
			// 
			// lblPass
			// 
			this.lblPass.AutoSize = true;
			this.lblPass.BackColor = System.Drawing.Color.Transparent;
			this.lblPass.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.lblPass.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblPass.Location = new System.Drawing.Point(34, 71);
			this.lblPass.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblPass.Name = "lblPass";
			this.lblPass.Size = new System.Drawing.Size(53, 13);
			this.lblPass.TabIndex = 8;
			this.lblPass.Text = "Password";
			// 
			// txtUser
			// 
			this.txtUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.txtUser.Location = new System.Drawing.Point(116, 30);
			this.txtUser.Margin = new System.Windows.Forms.Padding(2);
			this.txtUser.MaxLength = 32;
			this.txtUser.Name = "txtUser";
			this.txtUser.Size = new System.Drawing.Size(85, 19);
			this.txtUser.TabIndex = 5;
			// 
			// lblUser
			// 
			this.lblUser.AutoSize = true;
			this.lblUser.BackColor = System.Drawing.Color.Transparent;
			this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.lblUser.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblUser.Location = new System.Drawing.Point(34, 36);
			this.lblUser.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblUser.Name = "lblUser";
			this.lblUser.Size = new System.Drawing.Size(43, 13);
			this.lblUser.TabIndex = 6;
			this.lblUser.Text = "User ID";
			// 
			// gbPhoneType
			// 
			this.gbPhoneType.BackColor = System.Drawing.Color.Transparent;
			this.gbPhoneType.Controls.Add(this.gbSoftphone);
			this.gbPhoneType.Controls.Add(this.gbDeskset);
			this.gbPhoneType.Location = new System.Drawing.Point(27, 26);
			this.gbPhoneType.Margin = new System.Windows.Forms.Padding(2);
			this.gbPhoneType.Name = "gbPhoneType";
			this.gbPhoneType.Padding = new System.Windows.Forms.Padding(2);
			this.gbPhoneType.Size = new System.Drawing.Size(359, 193);
			this.gbPhoneType.TabIndex = 23;
			this.gbPhoneType.TabStop = false;
			this.gbPhoneType.Text = "Terminal";
			// 
			// gbSoftphone
			// 
			this.gbSoftphone.Controls.Add(this.txtSipExt);
			this.gbSoftphone.Controls.Add(this.lblSipExt);
			this.gbSoftphone.Controls.Add(this.rbSip);
			this.gbSoftphone.Location = new System.Drawing.Point(6, 98);
			this.gbSoftphone.Margin = new System.Windows.Forms.Padding(2);
			this.gbSoftphone.Name = "gbSoftphone";
			this.gbSoftphone.Padding = new System.Windows.Forms.Padding(2);
			this.gbSoftphone.Size = new System.Drawing.Size(344, 81);
			this.gbSoftphone.TabIndex = 18;
			this.gbSoftphone.TabStop = false;
			// 
			// txtSipExt
			// 
			this.txtSipExt.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.txtSipExt.Location = new System.Drawing.Point(110, 32);
			this.txtSipExt.Margin = new System.Windows.Forms.Padding(2);
			this.txtSipExt.MaxLength = 8;
			this.txtSipExt.Name = "txtSipExt";
			this.txtSipExt.Size = new System.Drawing.Size(85, 19);
			this.txtSipExt.TabIndex = 4;
			// 
			// lblSipExt
			// 
			this.lblSipExt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lblSipExt.AutoSize = true;
			this.lblSipExt.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.lblSipExt.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblSipExt.Location = new System.Drawing.Point(28, 35);
			this.lblSipExt.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblSipExt.Name = "lblSipExt";
			this.lblSipExt.Size = new System.Drawing.Size(53, 13);
			this.lblSipExt.TabIndex = 17;
			this.lblSipExt.Text = "Extension";
			// 
			// rbSip
			// 
			this.rbSip.AutoSize = true;
			this.rbSip.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.rbSip.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.rbSip.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.rbSip.Location = new System.Drawing.Point(10, 0);
			this.rbSip.Margin = new System.Windows.Forms.Padding(2);
			this.rbSip.Name = "rbSip";
			this.rbSip.Size = new System.Drawing.Size(87, 17);
			this.rbSip.TabIndex = 3;
			this.rbSip.TabStop = true;
			this.rbSip.Text = "IP Softphone";
			this.rbSip.UseVisualStyleBackColor = true;
			this.rbSip.CheckedChanged += new System.EventHandler(this.rbSip_CheckedChanged);
			// 
			// gbDeskset
			// 
			this.gbDeskset.Controls.Add(this.rbCti);
			this.gbDeskset.Controls.Add(this.txtExt);
			this.gbDeskset.Controls.Add(this.lblExt);
			this.gbDeskset.Location = new System.Drawing.Point(6, 17);
			this.gbDeskset.Margin = new System.Windows.Forms.Padding(2);
			this.gbDeskset.Name = "gbDeskset";
			this.gbDeskset.Padding = new System.Windows.Forms.Padding(2);
			this.gbDeskset.Size = new System.Drawing.Size(344, 76);
			this.gbDeskset.TabIndex = 17;
			this.gbDeskset.TabStop = false;
			// 
			// rbCti
			// 
			this.rbCti.AutoSize = true;
			this.rbCti.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.rbCti.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.rbCti.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.rbCti.Location = new System.Drawing.Point(10, 0);
			this.rbCti.Margin = new System.Windows.Forms.Padding(2);
			this.rbCti.Name = "rbCti";
			this.rbCti.Size = new System.Drawing.Size(64, 17);
			this.rbCti.TabIndex = 1;
			this.rbCti.TabStop = true;
			this.rbCti.Text = "Deskset";
			this.rbCti.UseVisualStyleBackColor = true;
			this.rbCti.CheckedChanged += new System.EventHandler(this.rbCti_CheckedChanged);
			// 
			// txtExt
			// 
			this.txtExt.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.txtExt.Location = new System.Drawing.Point(110, 27);
			this.txtExt.Margin = new System.Windows.Forms.Padding(2);
			this.txtExt.MaxLength = 8;
			this.txtExt.Name = "txtExt";
			this.txtExt.Size = new System.Drawing.Size(85, 19);
			this.txtExt.TabIndex = 2;
			// 
			// lblExt
			// 
			this.lblExt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lblExt.AutoSize = true;
			this.lblExt.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.lblExt.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblExt.Location = new System.Drawing.Point(28, 32);
			this.lblExt.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblExt.Name = "lblExt";
			this.lblExt.Size = new System.Drawing.Size(53, 13);
			this.lblExt.TabIndex = 5;
			this.lblExt.Text = "Extension";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(413, 43);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 13);
			this.label1.TabIndex = 24;
			this.label1.Text = "Email address";
			// 
			// txtEmail
			// 
			this.txtEmail.Location = new System.Drawing.Point(507, 40);
			this.txtEmail.MaxLength = 128;
			this.txtEmail.Name = "txtEmail";
			this.txtEmail.Size = new System.Drawing.Size(249, 20);
			this.txtEmail.TabIndex = 9;
			// 
			// frmClientConfig
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(816, 542);
			this.Controls.Add(this.txtEmail);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.gbPhoneType);
			this.Controls.Add(this.gbLogin);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.gbShared);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "frmClientConfig";
			this.Text = "Client Configuration";
			this.Load += new System.EventHandler(this.frmClientConfig_Load);
			this.gbShared.ResumeLayout(false);
			this.gbShared.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.gbLicense.ResumeLayout(false);
			this.gbLicense.PerformLayout();
			this.gbLogin.ResumeLayout(false);
			this.gbLogin.PerformLayout();
			this.gbPhoneType.ResumeLayout(false);
			this.gbSoftphone.ResumeLayout(false);
			this.gbSoftphone.PerformLayout();
			this.gbDeskset.ResumeLayout(false);
			this.gbDeskset.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		public frmClientConfig() 
		{
			InitializeComponent();
		}

		/// <summary>
		/// Setting this true unchecks the other levels through the radio group and runs
		/// rbAssistCti_CheckedChanged, which forces Deskset and clears Enhanced. Setting it false
		/// leaves no level chosen, because unchecking a radio button checks no sibling.
		/// </summary>
		public bool AssistCti
		{
			set
			{
				rbAssistCti.Checked = value;
			}
			get
			{
				return rbAssistCti.Checked;
			}
		}

		public bool AttendCti
		{
			set
			{
				rbAttendCti.Checked = value;
			}
			get
			{
				return rbAttendCti.Checked;
			}
		}

		/// <summary>
		/// The paired handlers make CTI = false select the softphone, and CTI = true deselect it.
		/// </summary>
		public bool CTI
		{
			set
			{
				rbCti.Checked = value;
			}
			get
			{
				return rbCti.Checked;
			}
		}

		public string Email
		{
			get
			{
				return txtEmail.Text;
			}
			set
			{
				txtEmail.Text = value;
			}
		}

		/// <summary>
		/// Reads true unless a caller assigns false, since the designer starts the box checked.
		/// </summary>
		public bool Encrypt
		{
			set
			{
				chkEncrypt.Checked = value;
			}
			get
			{
				return chkEncrypt.Checked;
			}
		}

		/// <summary>
		/// Assignment order matters. Enhanced = true followed by AssistCti = true ends with
		/// Enhanced false, because the level's handler clears it. In the reverse order the box
		/// stays checked but disabled.
		/// </summary>
		public bool Enhanced
		{ 
			set
			{
				chkEnhanced.Checked = value;
			}
			get
			{
				return chkEnhanced.Checked;
			}
		}

		/// <summary>
		/// Ext, SipExt, User and Pass return trimmed text; Email, SvcIp and SvcPort return it as
		/// typed.
		/// </summary>
		public string Ext
		{
			set
			{
				txtExt.Text = value;
			}
			get
			{
				return txtExt.Text.Trim();
			}
		}

		/// <summary>
		/// Besides enabling or disabling the login boxes, the stored value decides in btnOK_Click
		/// whether a user ID is required.
		/// </summary>
		public int SystemMode
		{
			set
			{
				this._systemMode = value;

				// Only mode 1 allows editing the user ID and password; any other value, including
				// the default 0, locks both boxes.
				if(value == 1)
				{
					txtUser.Enabled = true;
					txtPass.Enabled = true;
				}
				else
				{
					txtUser.Enabled = false;
					txtPass.Enabled = false;
				}
			}

			get
			{
				return _systemMode;
			}
		}

		public bool NAT
		{
			set
			{
				chkNat.Checked = value;
			}
			get
			{
				return chkNat.Checked;
			}
		}

		public string Pass
		{
			set
			{
				txtPass.Text = value;
			}
			get
			{
				return txtPass.Text.Trim();
			}
		}

		/// <summary>
		/// Setting this true unchecks and disables Deskset and selects the softphone, so a later
		/// CTI = true checks a disabled button.
		/// </summary>
		public bool Phone
		{
			set
			{
				rbPhone.Checked = value;
			}
			get
			{
				return rbPhone.Checked;
			}
		}

		public bool Shared
		{
			set
			{
				chkShared.Checked = value;
			}
			get
			{
				return chkShared.Checked;
			}
		}

		public bool SIP
		{
			set
			{
				rbSip.Checked = value;
			}
			get
			{
				return rbSip.Checked;
			}
		}

		public string SipExt
		{
			set
			{
				txtSipExt.Text = value;
			}
			get
			{
				return txtSipExt.Text.Trim();
			}
		}

		public string SvcIp
		{
			set
			{
				txtSvcIp.Text = value;
			}
			get
			{
				return txtSvcIp.Text;
			}
		}

		/// <summary>
		/// The caller gets the raw string. MaxLength 5 limits only what the user types.
		/// </summary>
		public string SvcPort
		{
			set
			{
				txtSvcPort.Text = value;
			}
			get
			{
				return txtSvcPort.Text;
			}
		}

		/// <summary>
		/// Choosing this level raises CheckedChanged on the level it replaces. For example, leaving
		/// PC Attendant re-enables the bundle and the softphone box.
		/// </summary>
		public bool Toolbar
		{
			set
			{
				rbToolbar.Checked = value;
			}
			get
			{
				return rbToolbar.Checked;
			}
		}

		public bool Trial
		{
			set
			{
				chkTrial.Checked = value;
			}
			get
			{
				return chkTrial.Checked;
			}
		}

		public string User
		{
			set
			{
				txtUser.Text = value;
			}
			get
			{
				return txtUser.Text.Trim();
			}
		}

		public bool Window
		{
			set
			{
				rbWindow.Checked = value;
			}
			get
			{
				return rbWindow.Checked;
			}
		}

		/// <summary>
		/// Validation runs only for Deskset; the softphone extension is never checked here. On
		/// failure DialogResult stays unset, so the dialog stays open.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			if(rbCti.Checked)
			{
				// Trimming makes a whitespace-only extension count as empty.
				if(txtExt.Text.Trim().Length == 0)
				{
					MessageBox.Show(this, Constants.Strings.GetString("Splash_MsgBox1"),
						Constants.Strings.GetString("MoreInfo"),
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					txtExt.Focus();
					return;
				}

				// A user ID is required only when the system mode is 1 and Deskset is chosen.
				if(_systemMode == 1)
				{
					if(txtUser.Text.Trim().Length == 0)
					{
						MessageBox.Show(this, Constants.Strings.GetString("Splash_MsgBox4"),
							Constants.Strings.GetString("MoreInfo"),
							MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						txtUser.Focus();
						return;
					}
				}
			}

			// Setting DialogResult closes the form when it is shown as a modal dialog.
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// rbCti and rbSip sit in different group boxes, so Windows Forms does not make them
		/// exclusive; this handler and rbSip_CheckedChanged keep exactly one of them checked. The
		/// ping-pong stops because assigning an unchanged Checked value raises no event.
		/// </summary>
		private void rbCti_CheckedChanged(object sender, EventArgs e)
		{
			rbSip.Checked = !rbCti.Checked;
		}

		/// <summary>
		/// Leaving Value unlocks Deskset but does not reselect it. For example, Value then Basic
		/// leaves the softphone chosen and Deskset available.
		/// </summary>
		private void rbPhone_CheckedChanged(object sender, EventArgs e)
		{
			// The Value level cannot use a deskset, so Deskset is unchecked and locked and the
			// softphone is selected.
			if(rbPhone.Checked)
			{
				rbCti.Checked = false;
				rbCti.Enabled = false;
				rbSip.Checked = true;
			}
			else
			{
				rbCti.Enabled = true;
				gbDeskset.Enabled = true;
			}
		}

		/// <summary>
		/// The deskset-only levels clear and lock the enhancement bundle, force Deskset, and lock
		/// the softphone box.
		/// </summary>
		private void rbAssistCti_CheckedChanged(object sender, EventArgs e)
		{
			// This runs for both the newly chosen and the newly cleared button. It tests both
			// flags so that a switch between the two deskset-only levels stays locked.
			if(rbAssistCti.Checked || rbAttendCti.Checked)
			{
				chkEnhanced.Enabled = false;
				chkEnhanced.Checked = false;
				rbCti.Checked = true;
				gbSoftphone.Enabled = false;
				gbDeskset.Enabled = true;
			}
			else
			{
				chkEnhanced.Enabled = true;
				gbSoftphone.Enabled = true;
				// Deskset stays locked while the Value level is chosen, matching
				// rbPhone_CheckedChanged.
				gbDeskset.Enabled = !rbPhone.Checked;
			}
		}

		/// <summary>
		/// Mirror of rbCti_CheckedChanged. Each side sets the other to its opposite.
		/// </summary>
		private void rbSip_CheckedChanged(object sender, EventArgs e)
		{
			rbCti.Checked = !rbSip.Checked;
		}

		/// <summary>
		/// rbCti and rbSip sit on the top edge of their group boxes as captions; giving them the
		/// form's color hides the frame line behind their text.
		/// </summary>
		private void frmClientConfig_Load(object sender, EventArgs e)
		{
			rbCti.BackColor = this.BackColor;
			rbSip.BackColor = this.BackColor;
		}
	}
}
