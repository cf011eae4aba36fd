namespace TorvoTix.CtiClient
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Management;
    using System.Windows.Forms;
    using Constants;
    using Localization;
    using TorvoTix.Controls;
    using TorvoTix.CtiServer;
    using TorvoTix.UdpEvent;
    using ElriNia;

    public partial class frmConfig : Form, IConfigForm
    {
        private const string CONFIG_FILE = "Config.ini";
        private System.ComponentModel.IContainer components = null;
        internal bool m_dirty;
        internal bool m_allowCtiOnly;
        internal bool m_allowTapi;
        internal bool m_allowTermType;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfig));
            this.wizSetup = new TorvoTix.Controls.Wizard();
            this.wpMode = new TorvoTix.Controls.WizardPage();
            this.gbPhoneType = new System.Windows.Forms.GroupBox();
            this.gbSoftphone = new System.Windows.Forms.GroupBox();
            this.gbAudio = new System.Windows.Forms.GroupBox();
            this.chkCoreAudio = new System.Windows.Forms.CheckBox();
            this.pnlSpecial = new System.Windows.Forms.Panel();
            this.chkPower = new System.Windows.Forms.CheckBox();
            this.nud4 = new System.Windows.Forms.NumericUpDown();
            this.nud3 = new System.Windows.Forms.NumericUpDown();
            this.nud2 = new System.Windows.Forms.NumericUpDown();
            this.nud1 = new System.Windows.Forms.NumericUpDown();
            this.cbLocalVol = new System.Windows.Forms.ComboBox();
            this.lblVol = new System.Windows.Forms.Label();
            this.chkAnalogHeadset = new System.Windows.Forms.CheckBox();
            this.trackOffHookVol = new System.Windows.Forms.TrackBar();
            this.cbF4 = new System.Windows.Forms.ComboBox();
            this.lblF4 = new System.Windows.Forms.Label();
            this.cbF2 = new System.Windows.Forms.ComboBox();
            this.lblF2 = new System.Windows.Forms.Label();
            this.cbF3 = new System.Windows.Forms.ComboBox();
            this.lblF3 = new System.Windows.Forms.Label();
            this.cbF1 = new System.Windows.Forms.ComboBox();
            this.lblF1 = new System.Windows.Forms.Label();
            this.chkCradle = new System.Windows.Forms.CheckBox();
            this.chkHeadHook = new System.Windows.Forms.CheckBox();
            this.chkRing = new System.Windows.Forms.CheckBox();
            this.chkOffHookVol = new System.Windows.Forms.CheckBox();
            this.chkHook = new System.Windows.Forms.CheckBox();
            this.lblRing = new System.Windows.Forms.Label();
            this.trackRingVol = new System.Windows.Forms.TrackBar();
            this.cbAudio = new System.Windows.Forms.ComboBox();
            this.lblAudio = new System.Windows.Forms.Label();
            this.cdSpecial = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSipExt = new System.Windows.Forms.TextBox();
            this.lblSipExt = new System.Windows.Forms.Label();
            this.chkSipOnly = new System.Windows.Forms.CheckBox();
            this.rbSip = new System.Windows.Forms.RadioButton();
            this.gbDeskset = new System.Windows.Forms.GroupBox();
            this.lblSipWarning = new System.Windows.Forms.Label();
            this.chkNotCtiOnly = new System.Windows.Forms.CheckBox();
            this.rbCti = new System.Windows.Forms.RadioButton();
            this.txtExt = new System.Windows.Forms.TextBox();
            this.lblExt = new System.Windows.Forms.Label();
            this.gbTermType = new System.Windows.Forms.GroupBox();
            this.rbUX5000 = new System.Windows.Forms.RadioButton();
            this.rbSV8100 = new System.Windows.Forms.RadioButton();
            this.wpPhone = new TorvoTix.Controls.WizardPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkVMail = new System.Windows.Forms.CheckBox();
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
            this.gbMode = new System.Windows.Forms.GroupBox();
            this.lblModeMB = new System.Windows.Forms.Label();
            this.rbManual = new System.Windows.Forms.RadioButton();
            this.rbAuto = new System.Windows.Forms.RadioButton();
            this.rbPlugNPlay = new System.Windows.Forms.RadioButton();
            this.chkNat = new System.Windows.Forms.CheckBox();
            this.chkEncrypt = new System.Windows.Forms.CheckBox();
            this.txtPass = new System.Windows.Forms.TextBox();
            this.lblPass = new System.Windows.Forms.Label();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.wpNetwork = new TorvoTix.Controls.WizardPage();
            this.gbAdvanced = new System.Windows.Forms.GroupBox();
            this.txtRtpMax = new System.Windows.Forms.TextBox();
            this.txtRtpMin = new System.Windows.Forms.TextBox();
            this.txtSipRcvMax = new System.Windows.Forms.TextBox();
            this.txtSipRcvMin = new System.Windows.Forms.TextBox();
            this.lblRtpTo = new System.Windows.Forms.Label();
            this.lblSipTo = new System.Windows.Forms.Label();
            this.lblRtpPort = new System.Windows.Forms.Label();
            this.lblSipRcvPort = new System.Windows.Forms.Label();
            this.lblNetIF = new System.Windows.Forms.GroupBox();
            this.cbNic = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkMAC = new System.Windows.Forms.CheckBox();
            this.txtMac = new System.Windows.Forms.TextBox();
            this.lblCygInfo = new System.Windows.Forms.GroupBox();
            this.lblOMUserMB = new System.Windows.Forms.Label();
            this.lblOMPortMB = new System.Windows.Forms.Label();
            this.lblLicenseMB = new System.Windows.Forms.Label();
            this.lblSipMB = new System.Windows.Forms.Label();
            this.lblCtiPortMB = new System.Windows.Forms.Label();
            this.txtLicPort = new System.Windows.Forms.TextBox();
            this.lblLicense = new System.Windows.Forms.Label();
            this.txtOMPass = new System.Windows.Forms.TextBox();
            this.lblOMPass = new System.Windows.Forms.Label();
            this.txtOMUser = new System.Windows.Forms.TextBox();
            this.lblOMUser = new System.Windows.Forms.Label();
            this.txtOMPort = new System.Windows.Forms.TextBox();
            this.lblOMPort = new System.Windows.Forms.Label();
            this.txtSipPort = new System.Windows.Forms.TextBox();
            this.lblSip = new System.Windows.Forms.Label();
            this.txtCtiPort = new System.Windows.Forms.TextBox();
            this.lblCtiPort = new System.Windows.Forms.Label();
            this.txtIP = new System.Windows.Forms.TextBox();
            this.lblIP = new System.Windows.Forms.Label();
            this.gbShared = new System.Windows.Forms.GroupBox();
            this.txtSvcPort = new System.Windows.Forms.TextBox();
            this.lblSvcPort = new System.Windows.Forms.Label();
            this.txtSvcIp = new System.Windows.Forms.TextBox();
            this.lblSvcIp = new System.Windows.Forms.Label();
            this.chkShared = new System.Windows.Forms.CheckBox();
            this.wizSetup.SuspendLayout();
            this.wpMode.SuspendLayout();
            this.gbPhoneType.SuspendLayout();
            this.gbSoftphone.SuspendLayout();
            this.gbAudio.SuspendLayout();
            this.pnlSpecial.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackOffHookVol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackRingVol)).BeginInit();
            this.gbDeskset.SuspendLayout();
            this.gbTermType.SuspendLayout();
            this.wpPhone.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbLicense.SuspendLayout();
            this.gbLogin.SuspendLayout();
            this.gbMode.SuspendLayout();
            this.wpNetwork.SuspendLayout();
            this.gbAdvanced.SuspendLayout();
            this.lblNetIF.SuspendLayout();
            this.lblCygInfo.SuspendLayout();
            this.gbShared.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizSetup
            // 
            this.wizSetup.Controls.Add(this.wpNetwork);
            this.wizSetup.Controls.Add(this.wpMode);
            this.wizSetup.Controls.Add(this.wpPhone);
            this.wizSetup.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            resources.ApplyResources(this.wizSetup, "wizSetup");
            this.wizSetup.Name = "wizSetup";
            this.wizSetup.Pages.AddRange(new TorvoTix.Controls.WizardPage[] {
            this.wpNetwork,
            this.wpPhone,
            this.wpMode});
            this.wizSetup.WelcomeImage = ((System.Drawing.Image)(resources.GetObject("wizSetup.WelcomeImage")));
            // 
            // wpMode
            // 
            this.wpMode.Controls.Add(this.gbPhoneType);
            resources.ApplyResources(this.wpMode, "wpMode");
            this.wpMode.Name = "wpMode";
            this.wpMode.Style = TorvoTix.Controls.WizardPageStyle.Finish;
            // 
            // gbPhoneType
            // 
            this.gbPhoneType.BackColor = System.Drawing.SystemColors.Window;
            this.gbPhoneType.Controls.Add(this.gbSoftphone);
            this.gbPhoneType.Controls.Add(this.gbDeskset);
            this.gbPhoneType.Controls.Add(this.gbTermType);
            resources.ApplyResources(this.gbPhoneType, "gbPhoneType");
            this.gbPhoneType.Name = "gbPhoneType";
            this.gbPhoneType.TabStop = false;
            // 
            // gbSoftphone
            // 
            this.gbSoftphone.Controls.Add(this.gbAudio);
            this.gbSoftphone.Controls.Add(this.txtSipExt);
            this.gbSoftphone.Controls.Add(this.lblSipExt);
            this.gbSoftphone.Controls.Add(this.chkSipOnly);
            this.gbSoftphone.Controls.Add(this.rbSip);
            resources.ApplyResources(this.gbSoftphone, "gbSoftphone");
            this.gbSoftphone.Name = "gbSoftphone";
            this.gbSoftphone.TabStop = false;
            // 
            // gbAudio
            // 
            this.gbAudio.Controls.Add(this.chkCoreAudio);
            this.gbAudio.Controls.Add(this.pnlSpecial);
            this.gbAudio.Controls.Add(this.lblRing);
            this.gbAudio.Controls.Add(this.trackRingVol);
            this.gbAudio.Controls.Add(this.cbAudio);
            this.gbAudio.Controls.Add(this.lblAudio);
            this.gbAudio.Controls.Add(this.cdSpecial);
            this.gbAudio.Controls.Add(this.label2);
            resources.ApplyResources(this.gbAudio, "gbAudio");
            this.gbAudio.Name = "gbAudio";
            this.gbAudio.TabStop = false;
            // 
            // chkCoreAudio
            // 
            resources.ApplyResources(this.chkCoreAudio, "chkCoreAudio");
            this.chkCoreAudio.Name = "chkCoreAudio";
            this.chkCoreAudio.UseVisualStyleBackColor = true;
            // 
            // pnlSpecial
            // 
            this.pnlSpecial.Controls.Add(this.chkPower);
            this.pnlSpecial.Controls.Add(this.nud4);
            this.pnlSpecial.Controls.Add(this.nud3);
            this.pnlSpecial.Controls.Add(this.nud2);
            this.pnlSpecial.Controls.Add(this.nud1);
            this.pnlSpecial.Controls.Add(this.cbLocalVol);
            this.pnlSpecial.Controls.Add(this.lblVol);
            this.pnlSpecial.Controls.Add(this.chkAnalogHeadset);
            this.pnlSpecial.Controls.Add(this.trackOffHookVol);
            this.pnlSpecial.Controls.Add(this.cbF4);
            this.pnlSpecial.Controls.Add(this.lblF4);
            this.pnlSpecial.Controls.Add(this.cbF2);
            this.pnlSpecial.Controls.Add(this.lblF2);
            this.pnlSpecial.Controls.Add(this.cbF3);
            this.pnlSpecial.Controls.Add(this.lblF3);
            this.pnlSpecial.Controls.Add(this.cbF1);
            this.pnlSpecial.Controls.Add(this.lblF1);
            this.pnlSpecial.Controls.Add(this.chkCradle);
            this.pnlSpecial.Controls.Add(this.chkHeadHook);
            this.pnlSpecial.Controls.Add(this.chkRing);
            this.pnlSpecial.Controls.Add(this.chkOffHookVol);
            this.pnlSpecial.Controls.Add(this.chkHook);
            resources.ApplyResources(this.pnlSpecial, "pnlSpecial");
            this.pnlSpecial.Name = "pnlSpecial";
            // 
            // chkPower
            // 
            resources.ApplyResources(this.chkPower, "chkPower");
            this.chkPower.Name = "chkPower";
            this.chkPower.UseVisualStyleBackColor = true;
            // 
            // nud4
            // 
            resources.ApplyResources(this.nud4, "nud4");
            this.nud4.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud4.Name = "nud4";
            this.nud4.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nud3
            // 
            resources.ApplyResources(this.nud3, "nud3");
            this.nud3.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud3.Name = "nud3";
            this.nud3.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nud2
            // 
            resources.ApplyResources(this.nud2, "nud2");
            this.nud2.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud2.Name = "nud2";
            this.nud2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nud1
            // 
            resources.ApplyResources(this.nud1, "nud1");
            this.nud1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud1.Name = "nud1";
            this.nud1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cbLocalVol
            // 
            this.cbLocalVol.FormattingEnabled = true;
            this.cbLocalVol.Items.AddRange(new object[] {
            resources.GetString("cbLocalVol.Items"),
            resources.GetString("cbLocalVol.Items1")});
            resources.ApplyResources(this.cbLocalVol, "cbLocalVol");
            this.cbLocalVol.Name = "cbLocalVol";
            // 
            // lblVol
            // 
            resources.ApplyResources(this.lblVol, "lblVol");
            this.lblVol.Name = "lblVol";
            // 
            // chkAnalogHeadset
            // 
            resources.ApplyResources(this.chkAnalogHeadset, "chkAnalogHeadset");
            this.chkAnalogHeadset.Name = "chkAnalogHeadset";
            this.chkAnalogHeadset.UseVisualStyleBackColor = true;
            // 
            // trackOffHookVol
            // 
            this.trackOffHookVol.LargeChange = 1;
            resources.ApplyResources(this.trackOffHookVol, "trackOffHookVol");
            this.trackOffHookVol.Maximum = 9;
            this.trackOffHookVol.Name = "trackOffHookVol";
            this.trackOffHookVol.Value = 5;
            // 
            // cbF4
            // 
            this.cbF4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbF4.FormattingEnabled = true;
            resources.ApplyResources(this.cbF4, "cbF4");
            this.cbF4.Name = "cbF4";
            this.cbF4.DropDown += new System.EventHandler(this.cb_DropDown);
            this.cbF4.SelectedIndexChanged += new System.EventHandler(this.cbF4_SelectedIndexChanged);
            // 
            // lblF4
            // 
            resources.ApplyResources(this.lblF4, "lblF4");
            this.lblF4.Name = "lblF4";
            // 
            // cbF2
            // 
            this.cbF2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbF2.FormattingEnabled = true;
            resources.ApplyResources(this.cbF2, "cbF2");
            this.cbF2.Name = "cbF2";
            this.cbF2.DropDown += new System.EventHandler(this.cb_DropDown);
            this.cbF2.SelectedIndexChanged += new System.EventHandler(this.cbF2_SelectedIndexChanged);
            // 
            // lblF2
            // 
            resources.ApplyResources(this.lblF2, "lblF2");
            this.lblF2.Name = "lblF2";
            // 
            // cbF3
            // 
            this.cbF3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbF3.FormattingEnabled = true;
            resources.ApplyResources(this.cbF3, "cbF3");
            this.cbF3.Name = "cbF3";
            this.cbF3.DropDown += new System.EventHandler(this.cb_DropDown);
            this.cbF3.SelectedIndexChanged += new System.EventHandler(this.cbF3_SelectedIndexChanged);
            // 
            // lblF3
            // 
            resources.ApplyResources(this.lblF3, "lblF3");
            this.lblF3.Name = "lblF3";
            // 
            // cbF1
            // 
            this.cbF1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbF1.FormattingEnabled = true;
            resources.ApplyResources(this.cbF1, "cbF1");
            this.cbF1.Name = "cbF1";
            this.cbF1.DropDown += new System.EventHandler(this.cb_DropDown);
            this.cbF1.SelectedIndexChanged += new System.EventHandler(this.cbF1_SelectedIndexChanged);
            // 
            // lblF1
            // 
            resources.ApplyResources(this.lblF1, "lblF1");
            this.lblF1.Name = "lblF1";
            // 
            // chkCradle
            // 
            resources.ApplyResources(this.chkCradle, "chkCradle");
            this.chkCradle.Name = "chkCradle";
            this.chkCradle.UseVisualStyleBackColor = true;
            // 
            // chkHeadHook
            // 
            resources.ApplyResources(this.chkHeadHook, "chkHeadHook");
            this.chkHeadHook.Name = "chkHeadHook";
            this.chkHeadHook.UseVisualStyleBackColor = true;
            // 
            // chkRing
            // 
            resources.ApplyResources(this.chkRing, "chkRing");
            this.chkRing.Name = "chkRing";
            this.chkRing.UseVisualStyleBackColor = true;
            // 
            // chkOffHookVol
            // 
            resources.ApplyResources(this.chkOffHookVol, "chkOffHookVol");
            this.chkOffHookVol.Name = "chkOffHookVol";
            this.chkOffHookVol.UseVisualStyleBackColor = true;
            this.chkOffHookVol.CheckedChanged += new System.EventHandler(this.chkOffHookVol_CheckedChanged);
            // 
            // chkHook
            // 
            resources.ApplyResources(this.chkHook, "chkHook");
            this.chkHook.Name = "chkHook";
            this.chkHook.UseVisualStyleBackColor = true;
            // 
            // lblRing
            // 
            resources.ApplyResources(this.lblRing, "lblRing");
            this.lblRing.Name = "lblRing";
            // 
            // trackRingVol
            // 
            this.trackRingVol.LargeChange = 1;
            resources.ApplyResources(this.trackRingVol, "trackRingVol");
            this.trackRingVol.Maximum = 9;
            this.trackRingVol.Name = "trackRingVol";
            this.trackRingVol.Value = 5;
            // 
            // cbAudio
            // 
            this.cbAudio.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbAudio, "cbAudio");
            this.cbAudio.FormattingEnabled = true;
            this.cbAudio.Name = "cbAudio";
            this.cbAudio.DropDown += new System.EventHandler(this.cb_DropDown);
            this.cbAudio.SelectedIndexChanged += new System.EventHandler(this.cbAudio_SelectedIndexChanged);
            // 
            // lblAudio
            // 
            resources.ApplyResources(this.lblAudio, "lblAudio");
            this.lblAudio.Name = "lblAudio";
            // 
            // cdSpecial
            // 
            this.cdSpecial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cdSpecial, "cdSpecial");
            this.cdSpecial.FormattingEnabled = true;
            this.cdSpecial.Name = "cdSpecial";
            this.cdSpecial.DropDown += new System.EventHandler(this.cb_DropDown);
            this.cdSpecial.SelectedIndexChanged += new System.EventHandler(this.cdSpecial_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtSipExt
            // 
            resources.ApplyResources(this.txtSipExt, "txtSipExt");
            this.txtSipExt.Name = "txtSipExt";
            // 
            // lblSipExt
            // 
            resources.ApplyResources(this.lblSipExt, "lblSipExt");
            this.lblSipExt.Name = "lblSipExt";
            // 
            // chkSipOnly
            // 
            resources.ApplyResources(this.chkSipOnly, "chkSipOnly");
            this.chkSipOnly.Name = "chkSipOnly";
            this.chkSipOnly.UseVisualStyleBackColor = true;
            // 
            // rbSip
            // 
            resources.ApplyResources(this.rbSip, "rbSip");
            this.rbSip.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.rbSip.Name = "rbSip";
            this.rbSip.TabStop = true;
            this.rbSip.UseVisualStyleBackColor = true;
            this.rbSip.CheckedChanged += new System.EventHandler(this.rbSip_CheckedChanged);
            // 
            // gbDeskset
            // 
            this.gbDeskset.Controls.Add(this.lblSipWarning);
            this.gbDeskset.Controls.Add(this.chkNotCtiOnly);
            this.gbDeskset.Controls.Add(this.rbCti);
            this.gbDeskset.Controls.Add(this.txtExt);
            this.gbDeskset.Controls.Add(this.lblExt);
            resources.ApplyResources(this.gbDeskset, "gbDeskset");
            this.gbDeskset.Name = "gbDeskset";
            this.gbDeskset.TabStop = false;
            // 
            // lblSipWarning
            // 
            resources.ApplyResources(this.lblSipWarning, "lblSipWarning");
            this.lblSipWarning.Name = "lblSipWarning";
            // 
            // chkNotCtiOnly
            // 
            resources.ApplyResources(this.chkNotCtiOnly, "chkNotCtiOnly");
            this.chkNotCtiOnly.Checked = true;
            this.chkNotCtiOnly.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkNotCtiOnly.Name = "chkNotCtiOnly";
            this.chkNotCtiOnly.UseVisualStyleBackColor = true;
            this.chkNotCtiOnly.CheckedChanged += new System.EventHandler(this.chkNotCtiOnly_CheckedChanged);
            // 
            // rbCti
            // 
            resources.ApplyResources(this.rbCti, "rbCti");
            this.rbCti.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.rbCti.Name = "rbCti";
            this.rbCti.TabStop = true;
            this.rbCti.UseVisualStyleBackColor = true;
            this.rbCti.CheckedChanged += new System.EventHandler(this.rbCti_CheckedChanged);
            // 
            // txtExt
            // 
            resources.ApplyResources(this.txtExt, "txtExt");
            this.txtExt.Name = "txtExt";
            // 
            // lblExt
            // 
            resources.ApplyResources(this.lblExt, "lblExt");
            this.lblExt.Name = "lblExt";
            // 
            // gbTermType
            // 
            this.gbTermType.Controls.Add(this.rbUX5000);
            this.gbTermType.Controls.Add(this.rbSV8100);
            resources.ApplyResources(this.gbTermType, "gbTermType");
            this.gbTermType.Name = "gbTermType";
            this.gbTermType.TabStop = false;
            // 
            // rbUX5000
            // 
            resources.ApplyResources(this.rbUX5000, "rbUX5000");
            this.rbUX5000.Name = "rbUX5000";
            this.rbUX5000.UseVisualStyleBackColor = true;
            // 
            // rbSV8100
            // 
            resources.ApplyResources(this.rbSV8100, "rbSV8100");
            this.rbSV8100.Checked = true;
            this.rbSV8100.Name = "rbSV8100";
            this.rbSV8100.TabStop = true;
            this.rbSV8100.UseVisualStyleBackColor = true;
            // 
            // wpPhone
            // 
            this.wpPhone.Controls.Add(this.groupBox2);
            this.wpPhone.Controls.Add(this.gbLogin);
            resources.ApplyResources(this.wpPhone, "wpPhone");
            this.wpPhone.Name = "wpPhone";
            this.wpPhone.Style = TorvoTix.Controls.WizardPageStyle.Welcome;
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.groupBox1);
            this.groupBox2.Controls.Add(this.gbLicense);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.chkVMail);
            this.groupBox1.Controls.Add(this.lblEnhance);
            this.groupBox1.Controls.Add(this.chkEnhanced);
            this.groupBox1.Controls.Add(this.chkTrial);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // chkVMail
            // 
            resources.ApplyResources(this.chkVMail, "chkVMail");
            this.chkVMail.Name = "chkVMail";
            this.chkVMail.UseVisualStyleBackColor = true;
            // 
            // lblEnhance
            // 
            resources.ApplyResources(this.lblEnhance, "lblEnhance");
            this.lblEnhance.Name = "lblEnhance";
            // 
            // chkEnhanced
            // 
            resources.ApplyResources(this.chkEnhanced, "chkEnhanced");
            this.chkEnhanced.Name = "chkEnhanced";
            this.chkEnhanced.UseVisualStyleBackColor = true;
            // 
            // chkTrial
            // 
            resources.ApplyResources(this.chkTrial, "chkTrial");
            this.chkTrial.Name = "chkTrial";
            this.chkTrial.UseVisualStyleBackColor = true;
            // 
            // gbLicense
            // 
            this.gbLicense.BackColor = System.Drawing.SystemColors.Window;
            this.gbLicense.Controls.Add(this.rbAssistCti);
            this.gbLicense.Controls.Add(this.rbAttendCti);
            this.gbLicense.Controls.Add(this.rbPhone);
            this.gbLicense.Controls.Add(this.rbToolbar);
            this.gbLicense.Controls.Add(this.rbWindow);
            this.gbLicense.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.gbLicense, "gbLicense");
            this.gbLicense.Name = "gbLicense";
            this.gbLicense.TabStop = false;
            // 
            // rbAssistCti
            // 
            resources.ApplyResources(this.rbAssistCti, "rbAssistCti");
            this.rbAssistCti.Name = "rbAssistCti";
            this.rbAssistCti.TabStop = true;
            this.rbAssistCti.UseVisualStyleBackColor = true;
            this.rbAssistCti.CheckedChanged += new System.EventHandler(this.rbAssistCti_CheckedChanged);
            // 
            // rbAttendCti
            // 
            resources.ApplyResources(this.rbAttendCti, "rbAttendCti");
            this.rbAttendCti.Name = "rbAttendCti";
            this.rbAttendCti.TabStop = true;
            this.rbAttendCti.UseVisualStyleBackColor = true;
            this.rbAttendCti.CheckedChanged += new System.EventHandler(this.rbAssistCti_CheckedChanged);
            // 
            // rbPhone
            // 
            resources.ApplyResources(this.rbPhone, "rbPhone");
            this.rbPhone.Name = "rbPhone";
            this.rbPhone.TabStop = true;
            this.rbPhone.UseVisualStyleBackColor = true;
            this.rbPhone.CheckedChanged += new System.EventHandler(this.rbAssistCti_CheckedChanged);
            // 
            // rbToolbar
            // 
            resources.ApplyResources(this.rbToolbar, "rbToolbar");
            this.rbToolbar.Name = "rbToolbar";
            this.rbToolbar.TabStop = true;
            this.rbToolbar.UseVisualStyleBackColor = true;
            // 
            // rbWindow
            // 
            resources.ApplyResources(this.rbWindow, "rbWindow");
            this.rbWindow.Name = "rbWindow";
            this.rbWindow.TabStop = true;
            this.rbWindow.UseVisualStyleBackColor = true;
            this.rbWindow.CheckedChanged += new System.EventHandler(this.rbAssistCti_CheckedChanged);
            // 
            // gbLogin
            // 
            this.gbLogin.BackColor = System.Drawing.SystemColors.Window;
            this.gbLogin.Controls.Add(this.lblEncrypt);
            this.gbLogin.Controls.Add(this.gbMode);
            this.gbLogin.Controls.Add(this.chkNat);
            this.gbLogin.Controls.Add(this.chkEncrypt);
            this.gbLogin.Controls.Add(this.txtPass);
            this.gbLogin.Controls.Add(this.lblPass);
            this.gbLogin.Controls.Add(this.txtUser);
            this.gbLogin.Controls.Add(this.lblUser);
            resources.ApplyResources(this.gbLogin, "gbLogin");
            this.gbLogin.Name = "gbLogin";
            this.gbLogin.TabStop = false;
            // 
            // lblEncrypt
            // 
            resources.ApplyResources(this.lblEncrypt, "lblEncrypt");
            this.lblEncrypt.Name = "lblEncrypt";
            // 
            // gbMode
            // 
            this.gbMode.BackColor = System.Drawing.SystemColors.Window;
            this.gbMode.Controls.Add(this.lblModeMB);
            this.gbMode.Controls.Add(this.rbManual);
            this.gbMode.Controls.Add(this.rbAuto);
            this.gbMode.Controls.Add(this.rbPlugNPlay);
            resources.ApplyResources(this.gbMode, "gbMode");
            this.gbMode.Name = "gbMode";
            this.gbMode.TabStop = false;
            // 
            // lblModeMB
            // 
            resources.ApplyResources(this.lblModeMB, "lblModeMB");
            this.lblModeMB.Name = "lblModeMB";
            // 
            // rbManual
            // 
            resources.ApplyResources(this.rbManual, "rbManual");
            this.rbManual.Name = "rbManual";
            this.rbManual.TabStop = true;
            this.rbManual.UseVisualStyleBackColor = true;
            this.rbManual.CheckedChanged += new System.EventHandler(this.rbManual_CheckedChanged);
            // 
            // rbAuto
            // 
            resources.ApplyResources(this.rbAuto, "rbAuto");
            this.rbAuto.Name = "rbAuto";
            this.rbAuto.TabStop = true;
            this.rbAuto.UseVisualStyleBackColor = true;
            // 
            // rbPlugNPlay
            // 
            resources.ApplyResources(this.rbPlugNPlay, "rbPlugNPlay");
            this.rbPlugNPlay.Name = "rbPlugNPlay";
            this.rbPlugNPlay.TabStop = true;
            this.rbPlugNPlay.UseVisualStyleBackColor = true;
            this.rbPlugNPlay.CheckedChanged += new System.EventHandler(this.rbPlugNPlay_CheckedChanged);
            // 
            // chkNat
            // 
            resources.ApplyResources(this.chkNat, "chkNat");
            this.chkNat.BackColor = System.Drawing.SystemColors.Window;
            this.chkNat.Name = "chkNat";
            this.chkNat.UseVisualStyleBackColor = false;
            // 
            // chkEncrypt
            // 
            resources.ApplyResources(this.chkEncrypt, "chkEncrypt");
            this.chkEncrypt.BackColor = System.Drawing.SystemColors.Window;
            this.chkEncrypt.Checked = true;
            this.chkEncrypt.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEncrypt.Name = "chkEncrypt";
            this.chkEncrypt.UseVisualStyleBackColor = false;
            // 
            // txtPass
            // 
            resources.ApplyResources(this.txtPass, "txtPass");
            this.txtPass.Name = "txtPass";
            // 
            // lblPass
            // 
            resources.ApplyResources(this.lblPass, "lblPass");
            this.lblPass.BackColor = System.Drawing.SystemColors.Window;
            this.lblPass.Name = "lblPass";
            // 
            // txtUser
            // 
            resources.ApplyResources(this.txtUser, "txtUser");
            this.txtUser.Name = "txtUser";
            // 
            // lblUser
            // 
            resources.ApplyResources(this.lblUser, "lblUser");
            this.lblUser.BackColor = System.Drawing.SystemColors.Window;
            this.lblUser.Name = "lblUser";
            // 
            // wpNetwork
            // 
            this.wpNetwork.Controls.Add(this.gbAdvanced);
            this.wpNetwork.Controls.Add(this.lblNetIF);
            this.wpNetwork.Controls.Add(this.lblCygInfo);
            this.wpNetwork.Controls.Add(this.gbShared);
            this.wpNetwork.Description = "This wizard guides you through configuring the Cygnus Desktop application";
            resources.ApplyResources(this.wpNetwork, "wpNetwork");
            this.wpNetwork.Name = "wpNetwork";
            this.wpNetwork.Style = TorvoTix.Controls.WizardPageStyle.Welcome;
            this.wpNetwork.Click += new System.EventHandler(this.wpNetwork_Click);
            // 
            // gbAdvanced
            // 
            this.gbAdvanced.BackColor = System.Drawing.Color.Transparent;
            this.gbAdvanced.Controls.Add(this.txtRtpMax);
            this.gbAdvanced.Controls.Add(this.txtRtpMin);
            this.gbAdvanced.Controls.Add(this.txtSipRcvMax);
            this.gbAdvanced.Controls.Add(this.txtSipRcvMin);
            this.gbAdvanced.Controls.Add(this.lblRtpTo);
            this.gbAdvanced.Controls.Add(this.lblSipTo);
            this.gbAdvanced.Controls.Add(this.lblRtpPort);
            this.gbAdvanced.Controls.Add(this.lblSipRcvPort);
            resources.ApplyResources(this.gbAdvanced, "gbAdvanced");
            this.gbAdvanced.Name = "gbAdvanced";
            this.gbAdvanced.TabStop = false;
            // 
            // txtRtpMax
            // 
            resources.ApplyResources(this.txtRtpMax, "txtRtpMax");
            this.txtRtpMax.Name = "txtRtpMax";
            // 
            // txtRtpMin
            // 
            resources.ApplyResources(this.txtRtpMin, "txtRtpMin");
            this.txtRtpMin.Name = "txtRtpMin";
            // 
            // txtSipRcvMax
            // 
            resources.ApplyResources(this.txtSipRcvMax, "txtSipRcvMax");
            this.txtSipRcvMax.Name = "txtSipRcvMax";
            // 
            // txtSipRcvMin
            // 
            resources.ApplyResources(this.txtSipRcvMin, "txtSipRcvMin");
            this.txtSipRcvMin.Name = "txtSipRcvMin";
            // 
            // lblRtpTo
            // 
            resources.ApplyResources(this.lblRtpTo, "lblRtpTo");
            this.lblRtpTo.Name = "lblRtpTo";
            // 
            // lblSipTo
            // 
            resources.ApplyResources(this.lblSipTo, "lblSipTo");
            this.lblSipTo.Name = "lblSipTo";
            // 
            // lblRtpPort
            // 
            resources.ApplyResources(this.lblRtpPort, "lblRtpPort");
            this.lblRtpPort.Name = "lblRtpPort";
            // 
            // lblSipRcvPort
            // 
            resources.ApplyResources(this.lblSipRcvPort, "lblSipRcvPort");
            this.lblSipRcvPort.Name = "lblSipRcvPort";
            // 
            // lblNetIF
            // 
            this.lblNetIF.BackColor = System.Drawing.Color.Transparent;
            this.lblNetIF.Controls.Add(this.cbNic);
            this.lblNetIF.Controls.Add(this.label1);
            this.lblNetIF.Controls.Add(this.chkMAC);
            this.lblNetIF.Controls.Add(this.txtMac);
            resources.ApplyResources(this.lblNetIF, "lblNetIF");
            this.lblNetIF.Name = "lblNetIF";
            this.lblNetIF.TabStop = false;
            // 
            // cbNic
            // 
            this.cbNic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbNic, "cbNic");
            this.cbNic.FormattingEnabled = true;
            this.cbNic.Name = "cbNic";
            this.cbNic.DropDown += new System.EventHandler(this.cb_DropDown);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.SystemColors.Window;
            this.label1.Name = "label1";
            // 
            // chkMAC
            // 
            resources.ApplyResources(this.chkMAC, "chkMAC");
            this.chkMAC.BackColor = System.Drawing.SystemColors.Window;
            this.chkMAC.Name = "chkMAC";
            this.chkMAC.UseVisualStyleBackColor = false;
            // 
            // txtMac
            // 
            resources.ApplyResources(this.txtMac, "txtMac");
            this.txtMac.Name = "txtMac";
            // 
            // lblCygInfo
            // 
            this.lblCygInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblCygInfo.Controls.Add(this.lblOMUserMB);
            this.lblCygInfo.Controls.Add(this.lblOMPortMB);
            this.lblCygInfo.Controls.Add(this.lblLicenseMB);
            this.lblCygInfo.Controls.Add(this.lblSipMB);
            this.lblCygInfo.Controls.Add(this.lblCtiPortMB);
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
            resources.ApplyResources(this.lblCygInfo, "lblCygInfo");
            this.lblCygInfo.Name = "lblCygInfo";
            this.lblCygInfo.TabStop = false;
            // 
            // lblOMUserMB
            // 
            resources.ApplyResources(this.lblOMUserMB, "lblOMUserMB");
            this.lblOMUserMB.Name = "lblOMUserMB";
            // 
            // lblOMPortMB
            // 
            resources.ApplyResources(this.lblOMPortMB, "lblOMPortMB");
            this.lblOMPortMB.Name = "lblOMPortMB";
            // 
            // lblLicenseMB
            // 
            resources.ApplyResources(this.lblLicenseMB, "lblLicenseMB");
            this.lblLicenseMB.Name = "lblLicenseMB";
            // 
            // lblSipMB
            // 
            resources.ApplyResources(this.lblSipMB, "lblSipMB");
            this.lblSipMB.Name = "lblSipMB";
            // 
            // lblCtiPortMB
            // 
            resources.ApplyResources(this.lblCtiPortMB, "lblCtiPortMB");
            this.lblCtiPortMB.Name = "lblCtiPortMB";
            // 
            // txtLicPort
            // 
            resources.ApplyResources(this.txtLicPort, "txtLicPort");
            this.txtLicPort.Name = "txtLicPort";
            // 
            // lblLicense
            // 
            resources.ApplyResources(this.lblLicense, "lblLicense");
            this.lblLicense.BackColor = System.Drawing.SystemColors.Window;
            this.lblLicense.Name = "lblLicense";
            // 
            // txtOMPass
            // 
            resources.ApplyResources(this.txtOMPass, "txtOMPass");
            this.txtOMPass.Name = "txtOMPass";
            // 
            // lblOMPass
            // 
            resources.ApplyResources(this.lblOMPass, "lblOMPass");
            this.lblOMPass.BackColor = System.Drawing.SystemColors.Window;
            this.lblOMPass.Name = "lblOMPass";
            // 
            // txtOMUser
            // 
            resources.ApplyResources(this.txtOMUser, "txtOMUser");
            this.txtOMUser.Name = "txtOMUser";
            // 
            // lblOMUser
            // 
            resources.ApplyResources(this.lblOMUser, "lblOMUser");
            this.lblOMUser.BackColor = System.Drawing.SystemColors.Window;
            this.lblOMUser.Name = "lblOMUser";
            // 
            // txtOMPort
            // 
            resources.ApplyResources(this.txtOMPort, "txtOMPort");
            this.txtOMPort.Name = "txtOMPort";
            // 
            // lblOMPort
            // 
            resources.ApplyResources(this.lblOMPort, "lblOMPort");
            this.lblOMPort.BackColor = System.Drawing.SystemColors.Window;
            this.lblOMPort.Name = "lblOMPort";
            // 
            // txtSipPort
            // 
            resources.ApplyResources(this.txtSipPort, "txtSipPort");
            this.txtSipPort.Name = "txtSipPort";
            // 
            // lblSip
            // 
            resources.ApplyResources(this.lblSip, "lblSip");
            this.lblSip.BackColor = System.Drawing.SystemColors.Window;
            this.lblSip.Name = "lblSip";
            // 
            // txtCtiPort
            // 
            resources.ApplyResources(this.txtCtiPort, "txtCtiPort");
            this.txtCtiPort.Name = "txtCtiPort";
            // 
            // lblCtiPort
            // 
            resources.ApplyResources(this.lblCtiPort, "lblCtiPort");
            this.lblCtiPort.BackColor = System.Drawing.SystemColors.Window;
            this.lblCtiPort.Name = "lblCtiPort";
            // 
            // txtIP
            // 
            resources.ApplyResources(this.txtIP, "txtIP");
            this.txtIP.Name = "txtIP";
            // 
            // lblIP
            // 
            resources.ApplyResources(this.lblIP, "lblIP");
            this.lblIP.BackColor = System.Drawing.SystemColors.Window;
            this.lblIP.Name = "lblIP";
            // 
            // gbShared
            // 
            this.gbShared.BackColor = System.Drawing.Color.Transparent;
            this.gbShared.Controls.Add(this.txtSvcPort);
            this.gbShared.Controls.Add(this.lblSvcPort);
            this.gbShared.Controls.Add(this.txtSvcIp);
            this.gbShared.Controls.Add(this.lblSvcIp);
            this.gbShared.Controls.Add(this.chkShared);
            resources.ApplyResources(this.gbShared, "gbShared");
            this.gbShared.Name = "gbShared";
            this.gbShared.TabStop = false;
            // 
            // txtSvcPort
            // 
            resources.ApplyResources(this.txtSvcPort, "txtSvcPort");
            this.txtSvcPort.Name = "txtSvcPort";
            // 
            // lblSvcPort
            // 
            resources.ApplyResources(this.lblSvcPort, "lblSvcPort");
            this.lblSvcPort.BackColor = System.Drawing.SystemColors.Window;
            this.lblSvcPort.Name = "lblSvcPort";
            // 
            // txtSvcIp
            // 
            resources.ApplyResources(this.txtSvcIp, "txtSvcIp");
            this.txtSvcIp.Name = "txtSvcIp";
            // 
            // lblSvcIp
            // 
            resources.ApplyResources(this.lblSvcIp, "lblSvcIp");
            this.lblSvcIp.BackColor = System.Drawing.SystemColors.Window;
            this.lblSvcIp.Name = "lblSvcIp";
            // 
            // chkShared
            // 
            resources.ApplyResources(this.chkShared, "chkShared");
            this.chkShared.Name = "chkShared";
            this.chkShared.UseVisualStyleBackColor = true;
            // 
            // frmConfig
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wizSetup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "frmConfig";
            this.Load += new System.EventHandler(this.frmConfig_Load);
            this.wizSetup.ResumeLayout(false);
            this.wpMode.ResumeLayout(false);
            this.gbPhoneType.ResumeLayout(false);
            this.gbSoftphone.ResumeLayout(false);
            this.gbSoftphone.PerformLayout();
            this.gbAudio.ResumeLayout(false);
            this.gbAudio.PerformLayout();
            this.pnlSpecial.ResumeLayout(false);
            this.pnlSpecial.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackOffHookVol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackRingVol)).EndInit();
            this.gbDeskset.ResumeLayout(false);
            this.gbDeskset.PerformLayout();
            this.gbTermType.ResumeLayout(false);
            this.gbTermType.PerformLayout();
            this.wpPhone.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbLicense.ResumeLayout(false);
            this.gbLicense.PerformLayout();
            this.gbLogin.ResumeLayout(false);
            this.gbLogin.PerformLayout();
            this.gbMode.ResumeLayout(false);
            this.gbMode.PerformLayout();
            this.wpNetwork.ResumeLayout(false);
            this.gbAdvanced.ResumeLayout(false);
            this.gbAdvanced.PerformLayout();
            this.lblNetIF.ResumeLayout(false);
            this.lblNetIF.PerformLayout();
            this.lblCygInfo.ResumeLayout(false);
            this.lblCygInfo.PerformLayout();
            this.gbShared.ResumeLayout(false);
            this.gbShared.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private Wizard wizSetup;
        private WizardPage wpNetwork;
        private TextBox txtCtiPort;
        private Label lblCtiPort;
        private TextBox txtIP;
        private Label lblIP;
        private ComboBox cbNic;
        private Label label1;
        private WizardPage wpPhone;
        private TextBox txtPass;
        private Label lblPass;
        private TextBox txtUser;
        private Label lblUser;
        private WizardPage wpMode;
        private TextBox txtSipPort;
        private Label lblSip;
        private CheckBox chkNat;
        private CheckBox chkEncrypt;
        private GroupBox gbPhoneType;
        private RadioButton rbSip;
        private RadioButton rbCti;
        private CheckBox chkSipOnly;
        private TextBox txtExt;
        private Label lblExt;
        private GroupBox gbMode;
        private RadioButton rbManual;
        private RadioButton rbAuto;
        private RadioButton rbPlugNPlay;
        private CheckBox chkMAC;
        private TextBox txtMac;
        private ComboBox cbAudio;
        private ComboBox cdSpecial;
        private GroupBox gbLicense;
        private RadioButton rbPhone;
        private CheckBox chkTrial;
        private RadioButton rbToolbar;
        private RadioButton rbWindow;
        private GroupBox gbLogin;
        private GroupBox gbSoftphone;
        private GroupBox gbDeskset;
        private GroupBox gbAudio;
        private Label lblAudio;
        private Label label2;
        private TextBox txtSipExt;
        private Label lblSipExt;
        private Label lblRing;
        private TrackBar trackRingVol;
        private ComboBox cbF4;
        private Label lblF4;
        private ComboBox cbF2;
        private Label lblF2;
        private ComboBox cbF3;
        private Label lblF3;
        private ComboBox cbF1;
        private Label lblF1;
        private CheckBox chkHeadHook;
        private CheckBox chkOffHookVol;
        private CheckBox chkRing;
        private CheckBox chkHook;
        private CheckBox chkCradle;
        private CheckBox chkAnalogHeadset;
        private TrackBar trackOffHookVol;
        private Label lblVol;
        private ComboBox cbLocalVol;
        private Panel pnlSpecial;
        private NumericUpDown nud1;
        private NumericUpDown nud4;
        private NumericUpDown nud3;
        private NumericUpDown nud2;
        private TextBox txtOMPass;
        private Label lblOMPass;
        private TextBox txtOMUser;
        private Label lblOMUser;
        private TextBox txtOMPort;
        private Label lblOMPort;
        private GroupBox gbShared;
        private CheckBox chkShared;
        private TextBox txtSvcPort;
        private Label lblSvcPort;
        private TextBox txtSvcIp;
        private Label lblSvcIp;
        private System.Windows.Forms.GroupBox lblNetIF;
        private System.Windows.Forms.GroupBox lblCygInfo;
        private GroupBox groupBox2;
        private GroupBox groupBox1;
        private Label lblEnhance;
        private CheckBox chkEnhanced;
        private Label lblEncrypt;
        private RadioButton rbAssistCti;
        private RadioButton rbAttendCti;
        private TextBox txtLicPort;
        private Label lblLicense;
        private Label lblSipWarning;
        private CheckBox chkNotCtiOnly;
        private GroupBox gbAdvanced;
        private Label lblSipTo;
        private Label lblRtpPort;
        private Label lblSipRcvPort;
        private TextBox txtRtpMax;
        private TextBox txtRtpMin;
        private TextBox txtSipRcvMax;
        private TextBox txtSipRcvMin;
        private Label lblRtpTo;
        private GroupBox gbTermType;
        private RadioButton rbUX5000;
        private RadioButton rbSV8100;
        private Label lblOMUserMB;
        private Label lblOMPortMB;
        private Label lblLicenseMB;
        private Label lblSipMB;
        private Label lblCtiPortMB;
        private Label lblModeMB;
        private CheckBox chkPower;
        private CheckBox chkVMail;
        private CheckBox chkCoreAudio;
    }
}
