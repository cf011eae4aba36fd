namespace Assistant {
	partial class frmAssist {
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAssist));
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.tbButtons = new System.Windows.Forms.ToolStrip();
			this.ilButtons = new System.Windows.Forms.ImageList(this.components);
			this.tbPhoneImage = new System.Windows.Forms.ToolStripButton();
			this.tbAnswer = new System.Windows.Forms.ToolStripButton();
			this.tbTransfer = new System.Windows.Forms.ToolStripButton();
			this.tbHold = new System.Windows.Forms.ToolStripButton();
			this.tbDrop = new System.Windows.Forms.ToolStripButton();
			this.tbConf = new System.Windows.Forms.ToolStripButton();
			this.tbFwd = new System.Windows.Forms.ToolStripButton();
			this.tbRecord = new System.Windows.Forms.ToolStripButton();
			this.tbVideo = new System.Windows.Forms.ToolStripButton();
			this.tbDataConf = new System.Windows.Forms.ToolStripButton();
			this.tbHead = new System.Windows.Forms.ToolStripButton();
			this.tbPage = new System.Windows.Forms.ToolStripButton();
			this.tbPark = new System.Windows.Forms.ToolStripButton();
			this.tbUnpark = new System.Windows.Forms.ToolStripButton();
			this.tbGrpPickup = new System.Windows.Forms.ToolStripButton();
			this.tbOtherGrp = new System.Windows.Forms.ToolStripButton();
			this.tbPickup = new System.Windows.Forms.ToolStripButton();
			this.tbDND = new System.Windows.Forms.ToolStripButton();
			this.tbCustMsg = new System.Windows.Forms.ToolStripButton();
			this.tbBarge = new System.Windows.Forms.ToolStripButton();
			this.tbMusic = new System.Windows.Forms.ToolStripButton();
			this.tbVOSplit = new System.Windows.Forms.ToolStripButton();
			this.btnVAnnounce = new System.Windows.Forms.ToolStripButton();
			this.tbCBRequest = new System.Windows.Forms.ToolStripButton();
			this.tbAutoCB = new System.Windows.Forms.ToolStripButton();
			this.tbLNR = new System.Windows.Forms.ToolStripButton();
			this.tbNote = new System.Windows.Forms.ToolStripButton();
			this.btnSwitch = new System.Windows.Forms.ToolStripButton();
			this.btnNight = new System.Windows.Forms.ToolStripButton();
			this.btnRedirect = new System.Windows.Forms.ToolStripButton();
			this.btnVoiceMail = new System.Windows.Forms.ToolStripButton();
			this.tbIM = new System.Windows.Forms.ToolStripButton();
			this.tbMore = new System.Windows.Forms.ToolStripDropDownButton();
			this.mnuPhoneImage = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAnswer = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHold = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTransfer = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDrop = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuConference = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRecord = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPage = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPark = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuUnpark = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuNight = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuBarge = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPickup = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuGrpPickup = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuLNR = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuVOSplit = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRedirect = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuForward = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuVoiceMail = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDND = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCustMsg = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMusic = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCBReq = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAutoCB = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAutoRedial = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuOtherGrp = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuNote = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuVideo = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuWhiteboard = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuShare = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuChat = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDataConf = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFtp = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSwitch = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHead = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCustomWindow = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuXLMeeting = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuVAnnounce = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIM = new System.Windows.Forms.ToolStripMenuItem();
			this.tbAutoRedial = new System.Windows.Forms.ToolStripButton();
			this.tbWhiteboard = new System.Windows.Forms.ToolStripButton();
			this.tbShare = new System.Windows.Forms.ToolStripButton();
			this.tbChat = new System.Windows.Forms.ToolStripButton();
			this.tbCustomWindow = new System.Windows.Forms.ToolStripButton();
			this.tbXLMeeting = new System.Windows.Forms.ToolStripButton();
			this.tbFtp = new System.Windows.Forms.ToolStripButton();
			this.btnMainHold = new System.Windows.Forms.Button();
			this.btnDial = new System.Windows.Forms.Button();
			this.ilPhone = new System.Windows.Forms.ImageList(this.components);
			this.btnCM = new System.Windows.Forms.Button();
			this.ilContacts = new System.Windows.Forms.ImageList(this.components);
			this.btnExit = new System.Windows.Forms.Button();
			this.btnFile = new System.Windows.Forms.Button();
			this.cbtDir = new UtilityLibrary.Combos.TreeCombo();
			this.cbNumber = new System.Windows.Forms.ComboBox();
			this.lblName = new System.Windows.Forms.Label();
			this.tbCalls = new System.Windows.Forms.ToolStrip();
			this.ilLamps = new System.Windows.Forms.ImageList(this.components);
			this.tbCall0 = new System.Windows.Forms.ToolStripButton();
			this.tbCall1 = new System.Windows.Forms.ToolStripButton();
			this.tbCall2 = new System.Windows.Forms.ToolStripButton();
			this.tbCall3 = new System.Windows.Forms.ToolStripButton();
			this.tbCall4 = new System.Windows.Forms.ToolStripButton();
			this.tbCall5 = new System.Windows.Forms.ToolStripButton();
			this.tbCall6 = new System.Windows.Forms.ToolStripButton();
			this.tbCall7 = new System.Windows.Forms.ToolStripButton();
			this.cmMain = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuPrefs = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuConfig = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuLamps = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuProfiles = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCallLog = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDirectory = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuVoicemailMessages = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAbandonedCalls = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMultiRing = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDialpad = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuVolume = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTel = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTelCfg = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuLocSet = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDialRules = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSpeedDial = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem5 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFull = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolbar = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCompact = new System.Windows.Forms.ToolStripMenuItem();
			this.cmPhone = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSep1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuLinks = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuUpgrade = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem6 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem7 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem8 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCheckForUpdates = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAgentMon = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuQueueMon = new System.Windows.Forms.ToolStripMenuItem();
			this.cmDir = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.ilLights = new System.Windows.Forms.ImageList(this.components);
			this.ilCallType = new System.Windows.Forms.ImageList(this.components);
			this.cmDirPop = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuDirEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDirDial = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuXfrBlind = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuXfrSup = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuConf = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuVMail = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuEMail = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDel = new System.Windows.Forms.ToolStripMenuItem();
			this.tmrRefresh = new System.Windows.Forms.Timer(this.components);
			this.tmrBalloon = new System.Windows.Forms.Timer(this.components);
			this.tmrStart = new System.Windows.Forms.Timer(this.components);
			this.ilTopLeftHorizontal = new System.Windows.Forms.ImageList(this.components);
			this.ilTopLeftVertical = new System.Windows.Forms.ImageList(this.components);
			this.ilBackground1 = new System.Windows.Forms.ImageList(this.components);
			this.niTaskTray = new System.Windows.Forms.NotifyIcon(this.components);
			this.cmTaskTray = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuItem3 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem4 = new System.Windows.Forms.ToolStripMenuItem();
			this.tmrBusyBalloon = new System.Windows.Forms.Timer(this.components);
			this.tmrRedraw = new System.Windows.Forms.Timer(this.components);
			this.tmrDelay = new System.Windows.Forms.Timer(this.components);
			this.tmrPrefPop = new System.Windows.Forms.Timer(this.components);
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.timer2 = new System.Windows.Forms.Timer(this.components);
			this.tmrTrialPeriod = new System.Windows.Forms.Timer(this.components);
			this.picRtc = new System.Windows.Forms.PictureBox();
			this.cmRtc = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuRtcEnd = new System.Windows.Forms.ToolStripMenuItem();
			this.picEncrypt = new System.Windows.Forms.PictureBox();
			this.pnlPresence = new System.Windows.Forms.Panel();
			this.tsPresence = new System.Windows.Forms.ToolStrip();
			this.btnPresence = new System.Windows.Forms.ToolStripSplitButton();
			this.btnAcd = new System.Windows.Forms.ToolStripSplitButton();
			this.cmAcd = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cmLogin = new System.Windows.Forms.ToolStripMenuItem();
			this.cmLogout = new System.Windows.Forms.ToolStripMenuItem();
			this.cmRest = new System.Windows.Forms.ToolStripMenuItem();
			this.cmWrap = new System.Windows.Forms.ToolStripMenuItem();
			this.cmEmergency = new System.Windows.Forms.ToolStripMenuItem();
			this.tmrClipboard = new System.Windows.Forms.Timer(this.components);
			this.ilAcd = new System.Windows.Forms.ImageList(this.components);
			this.ilPark = new System.Windows.Forms.ImageList(this.components);
			this.lblVM = new System.Windows.Forms.Label();
			this.cmVmActions = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuVmMonitor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuVmHold = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuVmSayWho = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuVmTakeCall = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuVmTakeMessage = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuVmTransfer = new System.Windows.Forms.ToolStripMenuItem();
			this.lblAlerts = new System.Windows.Forms.Label();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.pnlButtons.SuspendLayout();
			this.tbButtons.SuspendLayout();
			this.tbCalls.SuspendLayout();
			this.cmMain.SuspendLayout();
			this.cmDirPop.SuspendLayout();
			this.cmTaskTray.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picRtc)).BeginInit();
			this.cmRtc.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picEncrypt)).BeginInit();
			this.pnlPresence.SuspendLayout();
			this.tsPresence.SuspendLayout();
			this.cmAcd.SuspendLayout();
			this.cmVmActions.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlButtons
			// 
			this.pnlButtons.BackColor = System.Drawing.Color.White;
			this.pnlButtons.Controls.Add(this.tbButtons);
			resources.ApplyResources(this.pnlButtons, "pnlButtons");
			this.pnlButtons.Name = "pnlButtons";
			// 
			// tbButtons
			// 
			this.tbButtons.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.tbButtons, "tbButtons");
			this.tbButtons.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tbButtons.ImageList = this.ilButtons;
			this.tbButtons.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbPhoneImage,
            this.tbAnswer,
            this.tbTransfer,
            this.tbHold,
            this.tbDrop,
            this.tbConf,
            this.tbFwd,
            this.tbRecord,
            this.tbVideo,
            this.tbDataConf,
            this.tbHead,
            this.tbPage,
            this.tbPark,
            this.tbUnpark,
            this.tbGrpPickup,
            this.tbOtherGrp,
            this.tbPickup,
            this.tbDND,
            this.tbCustMsg,
            this.tbBarge,
            this.tbMusic,
            this.tbVOSplit,
            this.btnVAnnounce,
            this.tbCBRequest,
            this.tbAutoCB,
            this.tbLNR,
            this.tbNote,
            this.btnSwitch,
            this.btnNight,
            this.btnRedirect,
            this.btnVoiceMail,
            this.tbIM,
            this.tbMore,
            this.tbAutoRedial,
            this.tbWhiteboard,
            this.tbShare,
            this.tbChat,
            this.tbCustomWindow,
            this.tbXLMeeting,
            this.tbFtp});
			this.tbButtons.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.tbButtons.Name = "tbButtons";
			this.tbButtons.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			// 
			// ilButtons
			// 
			this.ilButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilButtons.ImageStream")));
			this.ilButtons.TransparentColor = System.Drawing.Color.Magenta;
			this.ilButtons.Images.SetKeyName(0, "Record.png");
			this.ilButtons.Images.SetKeyName(1, "Stop Record.png");
			this.ilButtons.Images.SetKeyName(2, "Email 5.bmp");
			this.ilButtons.Images.SetKeyName(3, "Instant Message.png");
			this.ilButtons.Images.SetKeyName(4, "Blank 32.bmp");
			this.ilButtons.Images.SetKeyName(5, "Alert-Warning 32.bmp");
			this.ilButtons.Images.SetKeyName(6, "Record 32.bmp");
			this.ilButtons.Images.SetKeyName(7, "Stop Record 32.bmp");
			this.ilButtons.Images.SetKeyName(8, "IM.bmp");
			// 
			// tbPhoneImage
			// 
			this.tbPhoneImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbPhoneImage.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.tbPhoneImage, "tbPhoneImage");
			this.tbPhoneImage.Name = "tbPhoneImage";
			this.tbPhoneImage.Click += new System.EventHandler(this.tbPhoneImage_Click);
			this.tbPhoneImage.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbPhoneImage.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbPhoneImage.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbPhoneImage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbAnswer
			// 
			this.tbAnswer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbAnswer, "tbAnswer");
			this.tbAnswer.ForeColor = System.Drawing.SystemColors.ControlText;
			this.tbAnswer.Name = "tbAnswer";
			this.tbAnswer.Click += new System.EventHandler(this.tbAnswer_Click);
			this.tbAnswer.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbAnswer.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbAnswer.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbAnswer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbTransfer
			// 
			this.tbTransfer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbTransfer, "tbTransfer");
			this.tbTransfer.ForeColor = System.Drawing.SystemColors.ControlText;
			this.tbTransfer.Name = "tbTransfer";
			this.tbTransfer.Click += new System.EventHandler(this.tbTransfer_Click);
			this.tbTransfer.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbTransfer.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbTransfer.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbTransfer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbHold
			// 
			this.tbHold.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbHold, "tbHold");
			this.tbHold.ForeColor = System.Drawing.SystemColors.ControlText;
			this.tbHold.Name = "tbHold";
			this.tbHold.Click += new System.EventHandler(this.tbHold_Click);
			this.tbHold.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbHold.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbHold.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbHold.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbDrop
			// 
			this.tbDrop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbDrop, "tbDrop");
			this.tbDrop.ForeColor = System.Drawing.SystemColors.ControlText;
			this.tbDrop.Name = "tbDrop";
			this.tbDrop.Click += new System.EventHandler(this.tbDrop_Click);
			this.tbDrop.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbDrop.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbDrop.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbDrop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbConf
			// 
			this.tbConf.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbConf.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.tbConf, "tbConf");
			this.tbConf.Name = "tbConf";
			this.tbConf.Click += new System.EventHandler(this.tbConf_Click);
			this.tbConf.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbConf.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbConf.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbConf.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbFwd
			// 
			this.tbFwd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbFwd.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.tbFwd, "tbFwd");
			this.tbFwd.Name = "tbFwd";
			this.tbFwd.Click += new System.EventHandler(this.tbFwd_Click);
			this.tbFwd.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbFwd.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbFwd.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbFwd.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbRecord
			// 
			this.tbRecord.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbRecord.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.tbRecord, "tbRecord");
			this.tbRecord.Name = "tbRecord";
			this.tbRecord.Tag = "Record";
			this.tbRecord.Click += new System.EventHandler(this.tbRecord_Click);
			this.tbRecord.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbRecord.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbRecord.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbRecord.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbVideo
			// 
			this.tbVideo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbVideo.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.tbVideo, "tbVideo");
			this.tbVideo.Name = "tbVideo";
			this.tbVideo.Click += new System.EventHandler(this.tbVideo_Click);
			this.tbVideo.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbVideo.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbVideo.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbVideo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbDataConf
			// 
			this.tbDataConf.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbDataConf.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.tbDataConf, "tbDataConf");
			this.tbDataConf.Name = "tbDataConf";
			this.tbDataConf.Click += new System.EventHandler(this.tbDataConf_Click);
			this.tbDataConf.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbDataConf.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbDataConf.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbDataConf.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbHead
			// 
			this.tbHead.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbHead.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.tbHead, "tbHead");
			this.tbHead.Name = "tbHead";
			this.tbHead.Click += new System.EventHandler(this.tbHead_Click);
			this.tbHead.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbHead.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbHead.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbHead.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbPage
			// 
			this.tbPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbPage.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.tbPage, "tbPage");
			this.tbPage.Name = "tbPage";
			this.tbPage.Click += new System.EventHandler(this.tbPage_Click);
			this.tbPage.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbPage.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbPage.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbPage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbPark
			// 
			this.tbPark.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbPark, "tbPark");
			this.tbPark.Name = "tbPark";
			this.tbPark.Click += new System.EventHandler(this.tbPark_Click);
			this.tbPark.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbPark.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbPark.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbPark.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbUnpark
			// 
			this.tbUnpark.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbUnpark, "tbUnpark");
			this.tbUnpark.Name = "tbUnpark";
			this.tbUnpark.Click += new System.EventHandler(this.tbUnpark_Click);
			this.tbUnpark.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbUnpark.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbUnpark.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbUnpark.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbGrpPickup
			// 
			this.tbGrpPickup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbGrpPickup, "tbGrpPickup");
			this.tbGrpPickup.Name = "tbGrpPickup";
			this.tbGrpPickup.Click += new System.EventHandler(this.tbGrpPickup_Click);
			this.tbGrpPickup.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbGrpPickup.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbGrpPickup.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbGrpPickup.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbOtherGrp
			// 
			this.tbOtherGrp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbOtherGrp, "tbOtherGrp");
			this.tbOtherGrp.Name = "tbOtherGrp";
			this.tbOtherGrp.Click += new System.EventHandler(this.tbOtherGrp_Click);
			this.tbOtherGrp.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbOtherGrp.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbOtherGrp.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbOtherGrp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbPickup
			// 
			this.tbPickup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbPickup, "tbPickup");
			this.tbPickup.Name = "tbPickup";
			this.tbPickup.Click += new System.EventHandler(this.tbPickup_Click);
			this.tbPickup.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbPickup.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbPickup.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbPickup.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbDND
			// 
			this.tbDND.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbDND, "tbDND");
			this.tbDND.Name = "tbDND";
			this.tbDND.Click += new System.EventHandler(this.tbDND_Click);
			this.tbDND.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbDND.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbDND.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbDND.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbCustMsg
			// 
			this.tbCustMsg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbCustMsg, "tbCustMsg");
			this.tbCustMsg.Name = "tbCustMsg";
			this.tbCustMsg.Click += new System.EventHandler(this.tbCustMsg_Click);
			this.tbCustMsg.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbCustMsg.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbCustMsg.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbCustMsg.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbBarge
			// 
			this.tbBarge.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbBarge, "tbBarge");
			this.tbBarge.Name = "tbBarge";
			this.tbBarge.Click += new System.EventHandler(this.tbBarge_Click);
			this.tbBarge.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbBarge.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbBarge.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbBarge.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbMusic
			// 
			this.tbMusic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbMusic, "tbMusic");
			this.tbMusic.Name = "tbMusic";
			this.tbMusic.Click += new System.EventHandler(this.tbMusic_Click);
			this.tbMusic.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbMusic.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbMusic.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbMusic.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbVOSplit
			// 
			this.tbVOSplit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbVOSplit, "tbVOSplit");
			this.tbVOSplit.Name = "tbVOSplit";
			this.tbVOSplit.Click += new System.EventHandler(this.tbVOSplit_Click);
			this.tbVOSplit.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbVOSplit.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbVOSplit.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbVOSplit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// btnVAnnounce
			// 
			this.btnVAnnounce.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.btnVAnnounce, "btnVAnnounce");
			this.btnVAnnounce.Name = "btnVAnnounce";
			this.btnVAnnounce.Click += new System.EventHandler(this.btnVAnnounce_Click);
			this.btnVAnnounce.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.btnVAnnounce.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.btnVAnnounce.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.btnVAnnounce.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbCBRequest
			// 
			this.tbCBRequest.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbCBRequest, "tbCBRequest");
			this.tbCBRequest.Name = "tbCBRequest";
			this.tbCBRequest.Click += new System.EventHandler(this.tbCBRequest_Click);
			this.tbCBRequest.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbCBRequest.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbCBRequest.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbCBRequest.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbAutoCB
			// 
			this.tbAutoCB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbAutoCB, "tbAutoCB");
			this.tbAutoCB.Name = "tbAutoCB";
			this.tbAutoCB.Click += new System.EventHandler(this.tbAutoCB_Click);
			this.tbAutoCB.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbAutoCB.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbAutoCB.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbAutoCB.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbLNR
			// 
			this.tbLNR.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbLNR, "tbLNR");
			this.tbLNR.Name = "tbLNR";
			this.tbLNR.Click += new System.EventHandler(this.tbLNR_Click);
			this.tbLNR.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbLNR.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbLNR.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbLNR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbNote
			// 
			this.tbNote.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbNote, "tbNote");
			this.tbNote.Name = "tbNote";
			this.tbNote.Click += new System.EventHandler(this.tbNote_Click);
			this.tbNote.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbNote.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbNote.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbNote.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// btnSwitch
			// 
			this.btnSwitch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.btnSwitch, "btnSwitch");
			this.btnSwitch.Name = "btnSwitch";
			this.btnSwitch.Click += new System.EventHandler(this.btnSwitch_Click);
			this.btnSwitch.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.btnSwitch.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.btnSwitch.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.btnSwitch.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// btnNight
			// 
			this.btnNight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.btnNight, "btnNight");
			this.btnNight.Name = "btnNight";
			this.btnNight.Click += new System.EventHandler(this.btnNight_Click);
			this.btnNight.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.btnNight.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.btnNight.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.btnNight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// btnRedirect
			// 
			this.btnRedirect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.btnRedirect, "btnRedirect");
			this.btnRedirect.Name = "btnRedirect";
			this.btnRedirect.Click += new System.EventHandler(this.btnRedirect_Click);
			this.btnRedirect.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.btnRedirect.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.btnRedirect.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.btnRedirect.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// btnVoiceMail
			// 
			this.btnVoiceMail.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.btnVoiceMail, "btnVoiceMail");
			this.btnVoiceMail.Name = "btnVoiceMail";
			this.btnVoiceMail.Click += new System.EventHandler(this.btnVoiceMail_Click);
			this.btnVoiceMail.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.btnVoiceMail.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.btnVoiceMail.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.btnVoiceMail.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbIM
			// 
			this.tbIM.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbIM.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.tbIM, "tbIM");
			this.tbIM.Name = "tbIM";
			this.tbIM.Click += new System.EventHandler(this.tbIM_Click);
			this.tbIM.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbIM.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbIM.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbIM.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbMore
			// 
			this.tbMore.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbMore.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuPhoneImage,
            this.mnuAnswer,
            this.mnuHold,
            this.mnuTransfer,
            this.mnuDrop,
            this.mnuConference,
            this.mnuRecord,
            this.mnuPage,
            this.mnuPark,
            this.mnuUnpark,
            this.mnuNight,
            this.mnuBarge,
            this.mnuPickup,
            this.mnuGrpPickup,
            this.mnuLNR,
            this.mnuVOSplit,
            this.mnuRedirect,
            this.mnuForward,
            this.mnuVoiceMail,
            this.mnuDND,
            this.mnuCustMsg,
            this.mnuMusic,
            this.mnuCBReq,
            this.mnuAutoCB,
            this.mnuAutoRedial,
            this.mnuOtherGrp,
            this.mnuNote,
            this.mnuVideo,
            this.mnuWhiteboard,
            this.mnuShare,
            this.mnuChat,
            this.mnuDataConf,
            this.mnuFtp,
            this.mnuSwitch,
            this.mnuHead,
            this.mnuCustomWindow,
            this.mnuXLMeeting,
            this.mnuVAnnounce,
            this.mnuIM});
			resources.ApplyResources(this.tbMore, "tbMore");
			this.tbMore.Name = "tbMore";
			this.tbMore.DropDownOpening += new System.EventHandler(this.tbMore_DropDownOpening);
			this.tbMore.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbMore.MouseEnter += new System.EventHandler(this.ToolStripDropDownButton_MouseEnter);
			this.tbMore.MouseLeave += new System.EventHandler(this.ToolStripDropDownButton_MouseLeave);
			this.tbMore.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripDropDownButton_MouseUp);
			// 
			// mnuPhoneImage
			// 
			this.mnuPhoneImage.MergeIndex = 1;
			this.mnuPhoneImage.Name = "mnuPhoneImage";
			resources.ApplyResources(this.mnuPhoneImage, "mnuPhoneImage");
			this.mnuPhoneImage.Click += new System.EventHandler(this.mnuPhoneImage_Click);
			// 
			// mnuAnswer
			// 
			this.mnuAnswer.MergeIndex = 0;
			this.mnuAnswer.Name = "mnuAnswer";
			resources.ApplyResources(this.mnuAnswer, "mnuAnswer");
			this.mnuAnswer.Click += new System.EventHandler(this.mnuAnswer_Click);
			// 
			// mnuHold
			// 
			this.mnuHold.MergeIndex = 2;
			this.mnuHold.Name = "mnuHold";
			resources.ApplyResources(this.mnuHold, "mnuHold");
			this.mnuHold.Click += new System.EventHandler(this.mnuHold_Click);
			// 
			// mnuTransfer
			// 
			this.mnuTransfer.MergeIndex = 3;
			this.mnuTransfer.Name = "mnuTransfer";
			resources.ApplyResources(this.mnuTransfer, "mnuTransfer");
			this.mnuTransfer.Click += new System.EventHandler(this.mnuTransfer_Click);
			// 
			// mnuDrop
			// 
			this.mnuDrop.MergeIndex = 4;
			this.mnuDrop.Name = "mnuDrop";
			resources.ApplyResources(this.mnuDrop, "mnuDrop");
			this.mnuDrop.Click += new System.EventHandler(this.mnuDrop_Click);
			// 
			// mnuConference
			// 
			this.mnuConference.MergeIndex = 5;
			this.mnuConference.Name = "mnuConference";
			resources.ApplyResources(this.mnuConference, "mnuConference");
			this.mnuConference.Click += new System.EventHandler(this.mnuConference_Click);
			// 
			// mnuRecord
			// 
			this.mnuRecord.MergeIndex = 9;
			this.mnuRecord.Name = "mnuRecord";
			resources.ApplyResources(this.mnuRecord, "mnuRecord");
			this.mnuRecord.Click += new System.EventHandler(this.mnuRecord_Click);
			// 
			// mnuPage
			// 
			this.mnuPage.MergeIndex = 6;
			this.mnuPage.Name = "mnuPage";
			resources.ApplyResources(this.mnuPage, "mnuPage");
			this.mnuPage.Click += new System.EventHandler(this.mnuPage_Click);
			// 
			// mnuPark
			// 
			this.mnuPark.MergeIndex = 7;
			this.mnuPark.Name = "mnuPark";
			resources.ApplyResources(this.mnuPark, "mnuPark");
			this.mnuPark.Click += new System.EventHandler(this.mnuPark_Click);
			// 
			// mnuUnpark
			// 
			this.mnuUnpark.MergeIndex = 8;
			this.mnuUnpark.Name = "mnuUnpark";
			resources.ApplyResources(this.mnuUnpark, "mnuUnpark");
			this.mnuUnpark.Click += new System.EventHandler(this.mnuUnpark_Click);
			// 
			// mnuNight
			// 
			this.mnuNight.Name = "mnuNight";
			resources.ApplyResources(this.mnuNight, "mnuNight");
			this.mnuNight.Click += new System.EventHandler(this.mnuNight_Click);
			// 
			// mnuBarge
			// 
			this.mnuBarge.MergeIndex = 15;
			this.mnuBarge.Name = "mnuBarge";
			resources.ApplyResources(this.mnuBarge, "mnuBarge");
			this.mnuBarge.Click += new System.EventHandler(this.mnuBarge_Click);
			// 
			// mnuPickup
			// 
			this.mnuPickup.MergeIndex = 14;
			this.mnuPickup.Name = "mnuPickup";
			resources.ApplyResources(this.mnuPickup, "mnuPickup");
			this.mnuPickup.Click += new System.EventHandler(this.mnuPickup_Click);
			// 
			// mnuGrpPickup
			// 
			this.mnuGrpPickup.MergeIndex = 12;
			this.mnuGrpPickup.Name = "mnuGrpPickup";
			resources.ApplyResources(this.mnuGrpPickup, "mnuGrpPickup");
			this.mnuGrpPickup.Click += new System.EventHandler(this.mnuGrpPickup_Click);
			// 
			// mnuLNR
			// 
			this.mnuLNR.MergeIndex = 22;
			this.mnuLNR.Name = "mnuLNR";
			resources.ApplyResources(this.mnuLNR, "mnuLNR");
			this.mnuLNR.Click += new System.EventHandler(this.mnuLNR_Click);
			// 
			// mnuVOSplit
			// 
			this.mnuVOSplit.MergeIndex = 21;
			this.mnuVOSplit.Name = "mnuVOSplit";
			resources.ApplyResources(this.mnuVOSplit, "mnuVOSplit");
			this.mnuVOSplit.Click += new System.EventHandler(this.mnuVOSplit_Click);
			// 
			// mnuRedirect
			// 
			this.mnuRedirect.Name = "mnuRedirect";
			resources.ApplyResources(this.mnuRedirect, "mnuRedirect");
			this.mnuRedirect.Click += new System.EventHandler(this.mnuRedirect_Click);
			// 
			// mnuForward
			// 
			this.mnuForward.MergeIndex = 10;
			this.mnuForward.Name = "mnuForward";
			resources.ApplyResources(this.mnuForward, "mnuForward");
			this.mnuForward.Click += new System.EventHandler(this.mnuForward_Click);
			// 
			// mnuVoiceMail
			// 
			this.mnuVoiceMail.Name = "mnuVoiceMail";
			resources.ApplyResources(this.mnuVoiceMail, "mnuVoiceMail");
			this.mnuVoiceMail.Click += new System.EventHandler(this.mnuVoiceMail_Click);
			// 
			// mnuDND
			// 
			this.mnuDND.MergeIndex = 11;
			this.mnuDND.Name = "mnuDND";
			resources.ApplyResources(this.mnuDND, "mnuDND");
			this.mnuDND.Click += new System.EventHandler(this.mnuDND_Click);
			// 
			// mnuCustMsg
			// 
			this.mnuCustMsg.MergeIndex = 17;
			this.mnuCustMsg.Name = "mnuCustMsg";
			resources.ApplyResources(this.mnuCustMsg, "mnuCustMsg");
			this.mnuCustMsg.Click += new System.EventHandler(this.mnuCustMsg_Click);
			// 
			// mnuMusic
			// 
			this.mnuMusic.MergeIndex = 16;
			this.mnuMusic.Name = "mnuMusic";
			resources.ApplyResources(this.mnuMusic, "mnuMusic");
			this.mnuMusic.Click += new System.EventHandler(this.mnuMusic_Click);
			// 
			// mnuCBReq
			// 
			this.mnuCBReq.MergeIndex = 20;
			this.mnuCBReq.Name = "mnuCBReq";
			resources.ApplyResources(this.mnuCBReq, "mnuCBReq");
			this.mnuCBReq.Click += new System.EventHandler(this.mnuCBReq_Click);
			// 
			// mnuAutoCB
			// 
			this.mnuAutoCB.MergeIndex = 18;
			this.mnuAutoCB.Name = "mnuAutoCB";
			resources.ApplyResources(this.mnuAutoCB, "mnuAutoCB");
			this.mnuAutoCB.Click += new System.EventHandler(this.mnuAutoCB_Click);
			// 
			// mnuAutoRedial
			// 
			this.mnuAutoRedial.MergeIndex = 19;
			this.mnuAutoRedial.Name = "mnuAutoRedial";
			resources.ApplyResources(this.mnuAutoRedial, "mnuAutoRedial");
			this.mnuAutoRedial.Click += new System.EventHandler(this.mnuAutoRedial_Click);
			// 
			// mnuOtherGrp
			// 
			this.mnuOtherGrp.MergeIndex = 13;
			this.mnuOtherGrp.Name = "mnuOtherGrp";
			resources.ApplyResources(this.mnuOtherGrp, "mnuOtherGrp");
			this.mnuOtherGrp.Click += new System.EventHandler(this.mnuOtherGrp_Click);
			// 
			// mnuNote
			// 
			this.mnuNote.MergeIndex = 23;
			this.mnuNote.Name = "mnuNote";
			resources.ApplyResources(this.mnuNote, "mnuNote");
			this.mnuNote.Click += new System.EventHandler(this.mnuNote_Click);
			// 
			// mnuVideo
			// 
			this.mnuVideo.Name = "mnuVideo";
			resources.ApplyResources(this.mnuVideo, "mnuVideo");
			this.mnuVideo.Click += new System.EventHandler(this.mnuVideo_Click);
			// 
			// mnuWhiteboard
			// 
			this.mnuWhiteboard.Name = "mnuWhiteboard";
			resources.ApplyResources(this.mnuWhiteboard, "mnuWhiteboard");
			this.mnuWhiteboard.Click += new System.EventHandler(this.mnuWhiteboard_Click);
			// 
			// mnuShare
			// 
			this.mnuShare.Name = "mnuShare";
			resources.ApplyResources(this.mnuShare, "mnuShare");
			this.mnuShare.Click += new System.EventHandler(this.mnuShare_Click);
			// 
			// mnuChat
			// 
			this.mnuChat.Name = "mnuChat";
			resources.ApplyResources(this.mnuChat, "mnuChat");
			this.mnuChat.Click += new System.EventHandler(this.mnuChat_Click);
			// 
			// mnuDataConf
			// 
			this.mnuDataConf.Name = "mnuDataConf";
			resources.ApplyResources(this.mnuDataConf, "mnuDataConf");
			this.mnuDataConf.Click += new System.EventHandler(this.mnuDataConf_Click);
			// 
			// mnuFtp
			// 
			this.mnuFtp.Name = "mnuFtp";
			resources.ApplyResources(this.mnuFtp, "mnuFtp");
			this.mnuFtp.Click += new System.EventHandler(this.mnuFtp_Click);
			// 
			// mnuSwitch
			// 
			this.mnuSwitch.Name = "mnuSwitch";
			resources.ApplyResources(this.mnuSwitch, "mnuSwitch");
			this.mnuSwitch.Click += new System.EventHandler(this.mnuSwitch_Click);
			// 
			// mnuHead
			// 
			this.mnuHead.Name = "mnuHead";
			resources.ApplyResources(this.mnuHead, "mnuHead");
			this.mnuHead.Click += new System.EventHandler(this.mnuHead_Click);
			// 
			// mnuCustomWindow
			// 
			this.mnuCustomWindow.Name = "mnuCustomWindow";
			resources.ApplyResources(this.mnuCustomWindow, "mnuCustomWindow");
			this.mnuCustomWindow.Click += new System.EventHandler(this.mnuCustomWindow_Click);
			// 
			// mnuXLMeeting
			// 
			this.mnuXLMeeting.Name = "mnuXLMeeting";
			resources.ApplyResources(this.mnuXLMeeting, "mnuXLMeeting");
			this.mnuXLMeeting.Click += new System.EventHandler(this.mnuXLMeeting_Click);
			// 
			// mnuVAnnounce
			// 
			this.mnuVAnnounce.Name = "mnuVAnnounce";
			resources.ApplyResources(this.mnuVAnnounce, "mnuVAnnounce");
			this.mnuVAnnounce.Click += new System.EventHandler(this.btnVAnnounce_Click);
			// 
			// mnuIM
			// 
			this.mnuIM.Name = "mnuIM";
			resources.ApplyResources(this.mnuIM, "mnuIM");
			this.mnuIM.Click += new System.EventHandler(this.mnuIM_Click);
			// 
			// tbAutoRedial
			// 
			this.tbAutoRedial.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbAutoRedial, "tbAutoRedial");
			this.tbAutoRedial.Name = "tbAutoRedial";
			this.tbAutoRedial.Click += new System.EventHandler(this.tbAutoRedial_Click);
			this.tbAutoRedial.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbAutoRedial.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbAutoRedial.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbAutoRedial.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbWhiteboard
			// 
			this.tbWhiteboard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbWhiteboard, "tbWhiteboard");
			this.tbWhiteboard.Name = "tbWhiteboard";
			this.tbWhiteboard.Click += new System.EventHandler(this.tbWhiteboard_Click);
			this.tbWhiteboard.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbWhiteboard.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbWhiteboard.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbWhiteboard.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbShare
			// 
			this.tbShare.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbShare, "tbShare");
			this.tbShare.Name = "tbShare";
			this.tbShare.Click += new System.EventHandler(this.tbShare_Click);
			this.tbShare.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbShare.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbShare.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbShare.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbChat
			// 
			this.tbChat.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbChat, "tbChat");
			this.tbChat.Name = "tbChat";
			this.tbChat.Click += new System.EventHandler(this.tbChat_Click);
			this.tbChat.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbChat.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbChat.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbChat.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbCustomWindow
			// 
			this.tbCustomWindow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbCustomWindow.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			resources.ApplyResources(this.tbCustomWindow, "tbCustomWindow");
			this.tbCustomWindow.Name = "tbCustomWindow";
			this.tbCustomWindow.Click += new System.EventHandler(this.tbCustomWindow_Click);
			this.tbCustomWindow.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbCustomWindow.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbCustomWindow.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbCustomWindow.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbXLMeeting
			// 
			this.tbXLMeeting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbXLMeeting, "tbXLMeeting");
			this.tbXLMeeting.Name = "tbXLMeeting";
			this.tbXLMeeting.Click += new System.EventHandler(this.tbXLMeeting_Click);
			this.tbXLMeeting.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbXLMeeting.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbXLMeeting.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbXLMeeting.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// tbFtp
			// 
			this.tbFtp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbFtp, "tbFtp");
			this.tbFtp.Name = "tbFtp";
			this.tbFtp.Click += new System.EventHandler(this.tbFtp_Click);
			this.tbFtp.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.tbFtp.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.tbFtp.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.tbFtp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// btnMainHold
			// 
			resources.ApplyResources(this.btnMainHold, "btnMainHold");
			this.btnMainHold.BackColor = System.Drawing.Color.Red;
			this.btnMainHold.ForeColor = System.Drawing.SystemColors.ButtonFace;
			this.btnMainHold.Name = "btnMainHold";
			this.btnMainHold.UseVisualStyleBackColor = false;
			this.btnMainHold.Click += new System.EventHandler(this.btnMainHold_Click);
			// 
			// btnDial
			// 
			resources.ApplyResources(this.btnDial, "btnDial");
			this.btnDial.BackColor = System.Drawing.Color.Transparent;
			this.btnDial.Name = "btnDial";
			this.toolTip1.SetToolTip(this.btnDial, resources.GetString("btnDial.ToolTip"));
			this.btnDial.UseVisualStyleBackColor = false;
			this.btnDial.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
			this.btnDial.Click += new System.EventHandler(this.btnDial_Click);
			this.btnDial.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.btnDial_KeyPress);
			this.btnDial.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
			this.btnDial.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
			this.btnDial.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
			// 
			// ilPhone
			// 
			this.ilPhone.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilPhone.ImageStream")));
			this.ilPhone.TransparentColor = System.Drawing.Color.Transparent;
			this.ilPhone.Images.SetKeyName(0, "Dial24.ico");
			this.ilPhone.Images.SetKeyName(1, "Hangup 32.bmp");
			this.ilPhone.Images.SetKeyName(2, "Answer 32.bmp");
			// 
			// btnCM
			// 
			resources.ApplyResources(this.btnCM, "btnCM");
			this.btnCM.BackColor = System.Drawing.Color.Transparent;
			this.btnCM.ImageList = this.ilContacts;
			this.btnCM.Name = "btnCM";
			this.toolTip1.SetToolTip(this.btnCM, resources.GetString("btnCM.ToolTip"));
			this.btnCM.UseVisualStyleBackColor = false;
			this.btnCM.Click += new System.EventHandler(this.btnCM_Click);
			// 
			// ilContacts
			// 
			this.ilContacts.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilContacts.ImageStream")));
			this.ilContacts.TransparentColor = System.Drawing.Color.Transparent;
			this.ilContacts.Images.SetKeyName(0, "");
			this.ilContacts.Images.SetKeyName(1, "");
			this.ilContacts.Images.SetKeyName(2, "");
			this.ilContacts.Images.SetKeyName(3, "B_DirectoryIcon.ico");
			this.ilContacts.Images.SetKeyName(4, "B_DirectoryIcon.ico");
			this.ilContacts.Images.SetKeyName(5, "TigerPaw.ico");
			this.ilContacts.Images.SetKeyName(6, "B_DirectoryIcon.ico");
			this.ilContacts.Images.SetKeyName(7, "B_DirectoryIcon.ico");
			// 
			// btnExit
			// 
			resources.ApplyResources(this.btnExit, "btnExit");
			this.btnExit.BackColor = System.Drawing.Color.Transparent;
			this.btnExit.Name = "btnExit";
			this.btnExit.UseVisualStyleBackColor = false;
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// btnFile
			// 
			resources.ApplyResources(this.btnFile, "btnFile");
			this.btnFile.BackColor = System.Drawing.Color.Transparent;
			this.btnFile.ForeColor = System.Drawing.Color.Black;
			this.btnFile.Name = "btnFile";
			this.btnFile.UseVisualStyleBackColor = false;
			this.btnFile.Click += new System.EventHandler(this.btnFile_Click);
			// 
			// cbtDir
			// 
			this.cbtDir.AutoSelectUpdate = false;
			this.cbtDir.BackColor = System.Drawing.Color.LightGray;
			this.cbtDir.dockTopRightLeft = false;
			resources.ApplyResources(this.cbtDir, "cbtDir");
			this.cbtDir.Name = "cbtDir";
			this.cbtDir.ReadOnly = true;
			this.cbtDir.TreeImageList = null;
			this.cbtDir.ValueChanged += new System.EventHandler(this.cbtDir_ValueChanged);
			// 
			// cbNumber
			// 
			this.cbNumber.BackColor = System.Drawing.Color.LightGray;
			resources.ApplyResources(this.cbNumber, "cbNumber");
			this.cbNumber.Name = "cbNumber";
			this.cbNumber.SelectedIndexChanged += new System.EventHandler(this.cbNumber_SelectedIndexChanged);
			// 
			// lblName
			// 
			this.lblName.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.lblName, "lblName");
			this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblName.Name = "lblName";
			// 
			// tbCalls
			// 
			resources.ApplyResources(this.tbCalls, "tbCalls");
			this.tbCalls.BackColor = System.Drawing.Color.Transparent;
			this.tbCalls.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tbCalls.ImageList = this.ilLamps;
			this.tbCalls.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbCall0,
            this.tbCall1,
            this.tbCall2,
            this.tbCall3,
            this.tbCall4,
            this.tbCall5,
            this.tbCall6,
            this.tbCall7});
			this.tbCalls.Name = "tbCalls";
			this.tbCalls.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.tbCalls.ShowItemToolTips = false;
			// 
			// ilLamps
			// 
			this.ilLamps.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilLamps.ImageStream")));
			this.ilLamps.TransparentColor = System.Drawing.Color.Transparent;
			this.ilLamps.Images.SetKeyName(0, "");
			this.ilLamps.Images.SetKeyName(1, "");
			this.ilLamps.Images.SetKeyName(2, "");
			this.ilLamps.Images.SetKeyName(3, "Car Transparent Bkg.bmp");
			this.ilLamps.Images.SetKeyName(4, "");
			this.ilLamps.Images.SetKeyName(5, "");
			this.ilLamps.Images.SetKeyName(6, "");
			// 
			// tbCall0
			// 
			resources.ApplyResources(this.tbCall0, "tbCall0");
			this.tbCall0.Name = "tbCall0";
			this.tbCall0.Click += new System.EventHandler(this.tbCall0_Click);
			// 
			// tbCall1
			// 
			resources.ApplyResources(this.tbCall1, "tbCall1");
			this.tbCall1.Name = "tbCall1";
			this.tbCall1.Click += new System.EventHandler(this.tbCalls_ButtonClick);
			// 
			// tbCall2
			// 
			resources.ApplyResources(this.tbCall2, "tbCall2");
			this.tbCall2.Name = "tbCall2";
			this.tbCall2.Click += new System.EventHandler(this.tbCalls_ButtonClick);
			// 
			// tbCall3
			// 
			resources.ApplyResources(this.tbCall3, "tbCall3");
			this.tbCall3.Name = "tbCall3";
			this.tbCall3.Click += new System.EventHandler(this.tbCalls_ButtonClick);
			// 
			// tbCall4
			// 
			resources.ApplyResources(this.tbCall4, "tbCall4");
			this.tbCall4.Name = "tbCall4";
			this.tbCall4.Click += new System.EventHandler(this.tbCalls_ButtonClick);
			// 
			// tbCall5
			// 
			resources.ApplyResources(this.tbCall5, "tbCall5");
			this.tbCall5.Name = "tbCall5";
			this.tbCall5.Click += new System.EventHandler(this.tbCalls_ButtonClick);
			// 
			// tbCall6
			// 
			resources.ApplyResources(this.tbCall6, "tbCall6");
			this.tbCall6.Name = "tbCall6";
			this.tbCall6.Click += new System.EventHandler(this.tbCalls_ButtonClick);
			// 
			// tbCall7
			// 
			resources.ApplyResources(this.tbCall7, "tbCall7");
			this.tbCall7.Name = "tbCall7";
			this.tbCall7.Click += new System.EventHandler(this.tbCalls_ButtonClick);
			// 
			// cmMain
			// 
			this.cmMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuPrefs,
            this.mnuConfig,
            this.mnuLamps,
            this.mnuProfiles,
            this.mnuCallLog,
            this.mnuDirectory,
            this.mnuVoicemailMessages,
            this.mnuAbandonedCalls,
            this.mnuMultiRing,
            this.mnuDialpad,
            this.mnuVolume,
            this.mnuTel,
            this.mnuView,
            this.cmPhone,
            this.mnuSep1,
            this.mnuLinks,
            this.mnuUpgrade,
            this.menuItem6,
            this.mnuExit,
            this.mnuAgentMon,
            this.mnuQueueMon});
			this.cmMain.Name = "cmMain";
			resources.ApplyResources(this.cmMain, "cmMain");
			this.cmMain.Opening += new System.ComponentModel.CancelEventHandler(this.cmMain_Opening);
			// 
			// mnuPrefs
			// 
			this.mnuPrefs.MergeIndex = 0;
			this.mnuPrefs.Name = "mnuPrefs";
			resources.ApplyResources(this.mnuPrefs, "mnuPrefs");
			this.mnuPrefs.Click += new System.EventHandler(this.mnuPrefs_Click);
			// 
			// mnuConfig
			// 
			this.mnuConfig.Name = "mnuConfig";
			resources.ApplyResources(this.mnuConfig, "mnuConfig");
			this.mnuConfig.Click += new System.EventHandler(this.mnuConfig_Click);
			// 
			// mnuLamps
			// 
			this.mnuLamps.MergeIndex = 1;
			this.mnuLamps.Name = "mnuLamps";
			resources.ApplyResources(this.mnuLamps, "mnuLamps");
			this.mnuLamps.Click += new System.EventHandler(this.mnuLamps_Click);
			// 
			// mnuProfiles
			// 
			this.mnuProfiles.Name = "mnuProfiles";
			resources.ApplyResources(this.mnuProfiles, "mnuProfiles");
			this.mnuProfiles.Click += new System.EventHandler(this.mnuProfiles_Click);
			// 
			// mnuCallLog
			// 
			this.mnuCallLog.MergeIndex = 2;
			this.mnuCallLog.Name = "mnuCallLog";
			resources.ApplyResources(this.mnuCallLog, "mnuCallLog");
			this.mnuCallLog.Click += new System.EventHandler(this.mnuCallLog_Click);
			// 
			// mnuDirectory
			// 
			this.mnuDirectory.MergeIndex = 3;
			this.mnuDirectory.Name = "mnuDirectory";
			resources.ApplyResources(this.mnuDirectory, "mnuDirectory");
			this.mnuDirectory.Click += new System.EventHandler(this.mnuDirectory_Click);
			// 
			// mnuVoicemailMessages
			// 
			this.mnuVoicemailMessages.Name = "mnuVoicemailMessages";
			resources.ApplyResources(this.mnuVoicemailMessages, "mnuVoicemailMessages");
			this.mnuVoicemailMessages.Click += new System.EventHandler(this.mnuVoicemailMessages_Click);
			// 
			// mnuAbandonedCalls
			// 
			this.mnuAbandonedCalls.Name = "mnuAbandonedCalls";
			resources.ApplyResources(this.mnuAbandonedCalls, "mnuAbandonedCalls");
			this.mnuAbandonedCalls.Click += new System.EventHandler(this.mnuAbandonedCalls_Click);
			// 
			// mnuMultiRing
			// 
			this.mnuMultiRing.Name = "mnuMultiRing";
			resources.ApplyResources(this.mnuMultiRing, "mnuMultiRing");
			this.mnuMultiRing.Click += new System.EventHandler(this.mnuMultiRing_Click);
			// 
			// mnuDialpad
			// 
			this.mnuDialpad.Name = "mnuDialpad";
			resources.ApplyResources(this.mnuDialpad, "mnuDialpad");
			this.mnuDialpad.Click += new System.EventHandler(this.mnuDialpad_Click);
			// 
			// mnuVolume
			// 
			this.mnuVolume.Name = "mnuVolume";
			resources.ApplyResources(this.mnuVolume, "mnuVolume");
			this.mnuVolume.Click += new System.EventHandler(this.mnuVolume_Click);
			// 
			// mnuTel
			// 
			this.mnuTel.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuTelCfg,
            this.mnuLocSet,
            this.mnuDialRules,
            this.mnuSpeedDial,
            this.menuItem5});
			this.mnuTel.MergeIndex = 4;
			this.mnuTel.Name = "mnuTel";
			resources.ApplyResources(this.mnuTel, "mnuTel");
			// 
			// mnuTelCfg
			// 
			this.mnuTelCfg.MergeIndex = 0;
			this.mnuTelCfg.Name = "mnuTelCfg";
			resources.ApplyResources(this.mnuTelCfg, "mnuTelCfg");
			this.mnuTelCfg.Click += new System.EventHandler(this.mnuTelCfg_Click);
			// 
			// mnuLocSet
			// 
			this.mnuLocSet.MergeIndex = 1;
			this.mnuLocSet.Name = "mnuLocSet";
			resources.ApplyResources(this.mnuLocSet, "mnuLocSet");
			this.mnuLocSet.Click += new System.EventHandler(this.mnuLocSet_Click);
			// 
			// mnuDialRules
			// 
			this.mnuDialRules.MergeIndex = 2;
			this.mnuDialRules.Name = "mnuDialRules";
			resources.ApplyResources(this.mnuDialRules, "mnuDialRules");
			this.mnuDialRules.Click += new System.EventHandler(this.mnuDialRules_Click);
			// 
			// mnuSpeedDial
			// 
			this.mnuSpeedDial.MergeIndex = 3;
			this.mnuSpeedDial.Name = "mnuSpeedDial";
			resources.ApplyResources(this.mnuSpeedDial, "mnuSpeedDial");
			this.mnuSpeedDial.Click += new System.EventHandler(this.mnuSpeedDial_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.MergeIndex = 4;
			this.menuItem5.Name = "menuItem5";
			resources.ApplyResources(this.menuItem5, "menuItem5");
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// mnuView
			// 
			this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFull,
            this.mnuToolbar,
            this.mnuCompact});
			this.mnuView.Name = "mnuView";
			resources.ApplyResources(this.mnuView, "mnuView");
			// 
			// mnuFull
			// 
			this.mnuFull.CheckOnClick = true;
			this.mnuFull.Name = "mnuFull";
			resources.ApplyResources(this.mnuFull, "mnuFull");
			this.mnuFull.Click += new System.EventHandler(this.mnuFull_Click);
			// 
			// mnuToolbar
			// 
			this.mnuToolbar.Checked = true;
			this.mnuToolbar.CheckOnClick = true;
			this.mnuToolbar.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mnuToolbar.Name = "mnuToolbar";
			resources.ApplyResources(this.mnuToolbar, "mnuToolbar");
			this.mnuToolbar.Click += new System.EventHandler(this.mnuToolbar_Click);
			// 
			// mnuCompact
			// 
			this.mnuCompact.CheckOnClick = true;
			this.mnuCompact.Name = "mnuCompact";
			resources.ApplyResources(this.mnuCompact, "mnuCompact");
			this.mnuCompact.Click += new System.EventHandler(this.mnuCompact_Click);
			// 
			// cmPhone
			// 
			this.cmPhone.Name = "cmPhone";
			resources.ApplyResources(this.cmPhone, "cmPhone");
			this.cmPhone.Click += new System.EventHandler(this.cmPhone_Click);
			// 
			// mnuSep1
			// 
			this.mnuSep1.MergeIndex = 5;
			this.mnuSep1.Name = "mnuSep1";
			resources.ApplyResources(this.mnuSep1, "mnuSep1");
			// 
			// mnuLinks
			// 
			resources.ApplyResources(this.mnuLinks, "mnuLinks");
			this.mnuLinks.Name = "mnuLinks";
			// 
			// mnuUpgrade
			// 
			this.mnuUpgrade.MergeIndex = 6;
			this.mnuUpgrade.Name = "mnuUpgrade";
			resources.ApplyResources(this.mnuUpgrade, "mnuUpgrade");
			this.mnuUpgrade.Click += new System.EventHandler(this.mnuUpgrade_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem7,
            this.menuItem8,
            this.mnuCheckForUpdates});
			this.menuItem6.MergeIndex = 7;
			this.menuItem6.Name = "menuItem6";
			resources.ApplyResources(this.menuItem6, "menuItem6");
			// 
			// menuItem7
			// 
			resources.ApplyResources(this.menuItem7, "menuItem7");
			this.menuItem7.MergeIndex = 0;
			this.menuItem7.Name = "menuItem7";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.MergeIndex = 1;
			this.menuItem8.Name = "menuItem8";
			resources.ApplyResources(this.menuItem8, "menuItem8");
			this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// mnuCheckForUpdates
			// 
			this.mnuCheckForUpdates.Name = "mnuCheckForUpdates";
			resources.ApplyResources(this.mnuCheckForUpdates, "mnuCheckForUpdates");
			this.mnuCheckForUpdates.Click += new System.EventHandler(this.mnuCheckForUpdates_Click);
			// 
			// mnuExit
			// 
			resources.ApplyResources(this.mnuExit, "mnuExit");
			this.mnuExit.MergeIndex = 8;
			this.mnuExit.Name = "mnuExit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// mnuAgentMon
			// 
			this.mnuAgentMon.Name = "mnuAgentMon";
			resources.ApplyResources(this.mnuAgentMon, "mnuAgentMon");
			this.mnuAgentMon.Click += new System.EventHandler(this.mnuAgentMon_Click);
			// 
			// mnuQueueMon
			// 
			this.mnuQueueMon.Name = "mnuQueueMon";
			resources.ApplyResources(this.mnuQueueMon, "mnuQueueMon");
			this.mnuQueueMon.Click += new System.EventHandler(this.mnuQueueMon_Click);
			// 
			// cmDir
			// 
			this.cmDir.Name = "cmDir";
			resources.ApplyResources(this.cmDir, "cmDir");
			// 
			// toolTip1
			// 
			this.toolTip1.IsBalloon = true;
			// 
			// ilLights
			// 
			this.ilLights.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilLights.ImageStream")));
			this.ilLights.TransparentColor = System.Drawing.Color.Transparent;
			this.ilLights.Images.SetKeyName(0, "");
			this.ilLights.Images.SetKeyName(1, "");
			this.ilLights.Images.SetKeyName(2, "");
			// 
			// ilCallType
			// 
			this.ilCallType.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilCallType.ImageStream")));
			this.ilCallType.TransparentColor = System.Drawing.Color.Transparent;
			this.ilCallType.Images.SetKeyName(0, "");
			this.ilCallType.Images.SetKeyName(1, "");
			this.ilCallType.Images.SetKeyName(2, "");
			// 
			// cmDirPop
			// 
			this.cmDirPop.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDirEdit,
            this.mnuDirDial,
            this.mnuXfrBlind,
            this.mnuXfrSup,
            this.mnuConf,
            this.mnuVMail,
            this.mnuEMail,
            this.mnuDel});
			this.cmDirPop.Name = "cmDirPop";
			resources.ApplyResources(this.cmDirPop, "cmDirPop");
			// 
			// mnuDirEdit
			// 
			this.mnuDirEdit.MergeIndex = 0;
			this.mnuDirEdit.Name = "mnuDirEdit";
			resources.ApplyResources(this.mnuDirEdit, "mnuDirEdit");
			this.mnuDirEdit.Click += new System.EventHandler(this.mnuDirEdit_Click);
			// 
			// mnuDirDial
			// 
			this.mnuDirDial.MergeIndex = 1;
			this.mnuDirDial.Name = "mnuDirDial";
			resources.ApplyResources(this.mnuDirDial, "mnuDirDial");
			this.mnuDirDial.Click += new System.EventHandler(this.mnuDirDial_Click);
			// 
			// mnuXfrBlind
			// 
			this.mnuXfrBlind.MergeIndex = 2;
			this.mnuXfrBlind.Name = "mnuXfrBlind";
			resources.ApplyResources(this.mnuXfrBlind, "mnuXfrBlind");
			this.mnuXfrBlind.Click += new System.EventHandler(this.mnuXfrBlind_Click);
			// 
			// mnuXfrSup
			// 
			this.mnuXfrSup.MergeIndex = 3;
			this.mnuXfrSup.Name = "mnuXfrSup";
			resources.ApplyResources(this.mnuXfrSup, "mnuXfrSup");
			this.mnuXfrSup.Click += new System.EventHandler(this.mnuXfrSup_Click);
			// 
			// mnuConf
			// 
			this.mnuConf.MergeIndex = 4;
			this.mnuConf.Name = "mnuConf";
			resources.ApplyResources(this.mnuConf, "mnuConf");
			this.mnuConf.Click += new System.EventHandler(this.mnuConf_Click);
			// 
			// mnuVMail
			// 
			this.mnuVMail.MergeIndex = 5;
			this.mnuVMail.Name = "mnuVMail";
			resources.ApplyResources(this.mnuVMail, "mnuVMail");
			this.mnuVMail.Click += new System.EventHandler(this.mnuVMail_Click);
			// 
			// mnuEMail
			// 
			this.mnuEMail.MergeIndex = 6;
			this.mnuEMail.Name = "mnuEMail";
			resources.ApplyResources(this.mnuEMail, "mnuEMail");
			this.mnuEMail.Click += new System.EventHandler(this.mnuEMail_Click);
			// 
			// mnuDel
			// 
			this.mnuDel.MergeIndex = 7;
			this.mnuDel.Name = "mnuDel";
			resources.ApplyResources(this.mnuDel, "mnuDel");
			this.mnuDel.Click += new System.EventHandler(this.mnuDirDel_Click);
			// 
			// tmrRefresh
			// 
			this.tmrRefresh.Interval = 1000;
			this.tmrRefresh.Tick += new System.EventHandler(this.tmrRefresh_Tick);
			// 
			// tmrBalloon
			// 
			this.tmrBalloon.Interval = 250;
			this.tmrBalloon.Tick += new System.EventHandler(this.tmrBalloon_Tick);
			// 
			// tmrStart
			// 
			this.tmrStart.Interval = 40;
			this.tmrStart.Tick += new System.EventHandler(this.tmrStart_Tick);
			// 
			// ilTopLeftHorizontal
			// 
			this.ilTopLeftHorizontal.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTopLeftHorizontal.ImageStream")));
			this.ilTopLeftHorizontal.TransparentColor = System.Drawing.Color.Transparent;
			this.ilTopLeftHorizontal.Images.SetKeyName(0, "");
			this.ilTopLeftHorizontal.Images.SetKeyName(1, "");
			// 
			// ilTopLeftVertical
			// 
			this.ilTopLeftVertical.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTopLeftVertical.ImageStream")));
			this.ilTopLeftVertical.TransparentColor = System.Drawing.Color.Transparent;
			this.ilTopLeftVertical.Images.SetKeyName(0, "");
			this.ilTopLeftVertical.Images.SetKeyName(1, "");
			// 
			// ilBackground1
			// 
			this.ilBackground1.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			resources.ApplyResources(this.ilBackground1, "ilBackground1");
			this.ilBackground1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// niTaskTray
			// 
			this.niTaskTray.ContextMenuStrip = this.cmTaskTray;
			resources.ApplyResources(this.niTaskTray, "niTaskTray");
			this.niTaskTray.MouseDown += new System.Windows.Forms.MouseEventHandler(this.niTaskTray_MouseDown);
			// 
			// cmTaskTray
			// 
			this.cmTaskTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem3,
            this.menuItem4});
			this.cmTaskTray.Name = "cmTaskTray";
			resources.ApplyResources(this.cmTaskTray, "cmTaskTray");
			// 
			// menuItem3
			// 
			this.menuItem3.MergeIndex = 0;
			this.menuItem3.Name = "menuItem3";
			resources.ApplyResources(this.menuItem3, "menuItem3");
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.MergeIndex = 1;
			this.menuItem4.Name = "menuItem4";
			resources.ApplyResources(this.menuItem4, "menuItem4");
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// tmrBusyBalloon
			// 
			this.tmrBusyBalloon.Interval = 1000;
			this.tmrBusyBalloon.Tick += new System.EventHandler(this.tmrBusyBalloon_Tick);
			// 
			// tmrRedraw
			// 
			this.tmrRedraw.Interval = 1000;
			this.tmrRedraw.Tick += new System.EventHandler(this.tmrRedraw_Tick);
			// 
			// tmrDelay
			// 
			this.tmrDelay.Interval = 3000;
			this.tmrDelay.Tick += new System.EventHandler(this.tmrDelay_Tick);
			// 
			// tmrPrefPop
			// 
			this.tmrPrefPop.Interval = 10;
			this.tmrPrefPop.Tick += new System.EventHandler(this.tmrPrefPop_Tick);
			// 
			// timer2
			// 
			this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
			// 
			// tmrTrialPeriod
			// 
			this.tmrTrialPeriod.Interval = 60000;
			this.tmrTrialPeriod.Tick += new System.EventHandler(this.tmrTrialPeriod_Tick);
			// 
			// picRtc
			// 
			this.picRtc.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.picRtc, "picRtc");
			this.picRtc.ContextMenuStrip = this.cmRtc;
			this.picRtc.Name = "picRtc";
			this.picRtc.TabStop = false;
			// 
			// cmRtc
			// 
			this.cmRtc.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuRtcEnd});
			this.cmRtc.Name = "cmRtc";
			resources.ApplyResources(this.cmRtc, "cmRtc");
			this.cmRtc.Opening += new System.ComponentModel.CancelEventHandler(this.cmRtc_Opening);
			// 
			// mnuRtcEnd
			// 
			this.mnuRtcEnd.Name = "mnuRtcEnd";
			resources.ApplyResources(this.mnuRtcEnd, "mnuRtcEnd");
			this.mnuRtcEnd.Click += new System.EventHandler(this.mnuRtcEnd_Click);
			// 
			// picEncrypt
			// 
			this.picEncrypt.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.picEncrypt, "picEncrypt");
			this.picEncrypt.ContextMenuStrip = this.cmRtc;
			this.picEncrypt.Name = "picEncrypt";
			this.picEncrypt.TabStop = false;
			// 
			// pnlPresence
			// 
			this.pnlPresence.BackColor = System.Drawing.Color.Transparent;
			this.pnlPresence.Controls.Add(this.tsPresence);
			resources.ApplyResources(this.pnlPresence, "pnlPresence");
			this.pnlPresence.Name = "pnlPresence";
			// 
			// tsPresence
			// 
			this.tsPresence.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.tsPresence, "tsPresence");
			this.tsPresence.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsPresence.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.tsPresence.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPresence,
            this.btnAcd});
			this.tsPresence.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
			this.tsPresence.Name = "tsPresence";
			// 
			// btnPresence
			// 
			resources.ApplyResources(this.btnPresence, "btnPresence");
			this.btnPresence.BackColor = System.Drawing.Color.Transparent;
			this.btnPresence.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnPresence.ForeColor = System.Drawing.Color.Transparent;
			this.btnPresence.Name = "btnPresence";
			// 
			// btnAcd
			// 
			resources.ApplyResources(this.btnAcd, "btnAcd");
			this.btnAcd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnAcd.DropDown = this.cmAcd;
			this.btnAcd.ForeColor = System.Drawing.Color.Transparent;
			this.btnAcd.Name = "btnAcd";
			// 
			// cmAcd
			// 
			this.cmAcd.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmLogin,
            this.cmLogout,
            this.cmRest,
            this.cmWrap,
            this.cmEmergency});
			this.cmAcd.Name = "cmAcd";
			this.cmAcd.OwnerItem = this.btnAcd;
			resources.ApplyResources(this.cmAcd, "cmAcd");
			this.cmAcd.Opening += new System.ComponentModel.CancelEventHandler(this.cmAcd_Opening);
			// 
			// cmLogin
			// 
			this.cmLogin.Name = "cmLogin";
			resources.ApplyResources(this.cmLogin, "cmLogin");
			this.cmLogin.Click += new System.EventHandler(this.mnuLogin_Click);
			// 
			// cmLogout
			// 
			this.cmLogout.Name = "cmLogout";
			resources.ApplyResources(this.cmLogout, "cmLogout");
			this.cmLogout.Click += new System.EventHandler(this.mnuLogout_Click);
			// 
			// cmRest
			// 
			this.cmRest.Name = "cmRest";
			resources.ApplyResources(this.cmRest, "cmRest");
			this.cmRest.Click += new System.EventHandler(this.mnuRest_Click);
			// 
			// cmWrap
			// 
			this.cmWrap.Name = "cmWrap";
			resources.ApplyResources(this.cmWrap, "cmWrap");
			this.cmWrap.Click += new System.EventHandler(this.mnuWrap_Click);
			// 
			// cmEmergency
			// 
			this.cmEmergency.Name = "cmEmergency";
			resources.ApplyResources(this.cmEmergency, "cmEmergency");
			this.cmEmergency.Click += new System.EventHandler(this.mnuEmergency_Click);
			// 
			// tmrClipboard
			// 
			this.tmrClipboard.Interval = 60000;
			this.tmrClipboard.Tick += new System.EventHandler(this.tmrClipboard_Tick);
			// 
			// ilAcd
			// 
			this.ilAcd.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilAcd.ImageStream")));
			this.ilAcd.TransparentColor = System.Drawing.Color.Transparent;
			this.ilAcd.Images.SetKeyName(0, "Logged Out.ico");
			this.ilAcd.Images.SetKeyName(1, "Logged In.ico");
			this.ilAcd.Images.SetKeyName(2, "Rest.ico");
			this.ilAcd.Images.SetKeyName(3, "Wrap.ico");
			this.ilAcd.Images.SetKeyName(4, "Emergency Call.ico");
			// 
			// ilPark
			// 
			this.ilPark.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilPark.ImageStream")));
			this.ilPark.TransparentColor = System.Drawing.Color.Magenta;
			this.ilPark.Images.SetKeyName(0, "Car.bmp");
			// 
			// lblVM
			// 
			this.lblVM.BackColor = System.Drawing.Color.Transparent;
			this.lblVM.ForeColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.lblVM, "lblVM");
			this.lblVM.ImageList = this.ilButtons;
			this.lblVM.Name = "lblVM";
			this.lblVM.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lblVM_MouseUp);
			// 
			// cmVmActions
			// 
			this.cmVmActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuVmMonitor,
            this.mnuVmHold,
            this.mnuVmSayWho,
            this.mnuVmTakeCall,
            this.mnuVmTakeMessage,
            this.mnuVmTransfer});
			this.cmVmActions.Name = "cmVmActions";
			resources.ApplyResources(this.cmVmActions, "cmVmActions");
			this.cmVmActions.Opening += new System.ComponentModel.CancelEventHandler(this.cmVmActions_Opening);
			// 
			// mnuVmMonitor
			// 
			this.mnuVmMonitor.Name = "mnuVmMonitor";
			resources.ApplyResources(this.mnuVmMonitor, "mnuVmMonitor");
			this.mnuVmMonitor.Click += new System.EventHandler(this.mnuVmMonitor_Click);
			// 
			// mnuVmHold
			// 
			this.mnuVmHold.Name = "mnuVmHold";
			resources.ApplyResources(this.mnuVmHold, "mnuVmHold");
			this.mnuVmHold.Click += new System.EventHandler(this.mnuVmHold_Click);
			// 
			// mnuVmSayWho
			// 
			this.mnuVmSayWho.Name = "mnuVmSayWho";
			resources.ApplyResources(this.mnuVmSayWho, "mnuVmSayWho");
			this.mnuVmSayWho.Click += new System.EventHandler(this.mnuVmSayWho_Click);
			// 
			// mnuVmTakeCall
			// 
			this.mnuVmTakeCall.Name = "mnuVmTakeCall";
			resources.ApplyResources(this.mnuVmTakeCall, "mnuVmTakeCall");
			this.mnuVmTakeCall.Click += new System.EventHandler(this.mnuVmTakeCall_Click);
			// 
			// mnuVmTakeMessage
			// 
			resources.ApplyResources(this.mnuVmTakeMessage, "mnuVmTakeMessage");
			this.mnuVmTakeMessage.Name = "mnuVmTakeMessage";
			this.mnuVmTakeMessage.Click += new System.EventHandler(this.mnuVmTakeMessage_Click);
			// 
			// mnuVmTransfer
			// 
			this.mnuVmTransfer.Name = "mnuVmTransfer";
			resources.ApplyResources(this.mnuVmTransfer, "mnuVmTransfer");
			this.mnuVmTransfer.Click += new System.EventHandler(this.mnuVmTransfer_Click);
			// 
			// lblAlerts
			// 
			this.lblAlerts.BackColor = System.Drawing.Color.Transparent;
			this.lblAlerts.ForeColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.lblAlerts, "lblAlerts");
			this.lblAlerts.ImageList = this.ilButtons;
			this.lblAlerts.Name = "lblAlerts";
			this.lblAlerts.Click += new System.EventHandler(this.lblAlerts_Click);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.DimGray;
			this.ContextMenuStrip = cmMain;
			this.Controls.Add(this.lblAlerts);
			this.Controls.Add(this.lblVM);
			this.Controls.Add(this.pnlPresence);
			this.Controls.Add(this.pnlButtons);
			this.Controls.Add(this.btnDial);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.cbtDir);
			this.Controls.Add(this.picEncrypt);
			this.Controls.Add(this.btnMainHold);
			this.Controls.Add(this.cbNumber);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.btnFile);
			this.Controls.Add(this.btnCM);
			this.Controls.Add(this.picRtc);
			this.Controls.Add(this.tbCalls);
			this.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmAssist";
			this.pnlButtons.ResumeLayout(false);
			this.pnlButtons.PerformLayout();
			this.tbButtons.ResumeLayout(false);
			this.tbButtons.PerformLayout();
			this.tbCalls.ResumeLayout(false);
			this.tbCalls.PerformLayout();
			this.cmMain.ResumeLayout(false);
			this.cmDirPop.ResumeLayout(false);
			this.cmTaskTray.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picRtc)).EndInit();
			this.cmRtc.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picEncrypt)).EndInit();
			this.pnlPresence.ResumeLayout(false);
			this.pnlPresence.PerformLayout();
			this.tsPresence.ResumeLayout(false);
			this.tsPresence.PerformLayout();
			this.cmAcd.ResumeLayout(false);
			this.cmVmActions.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
