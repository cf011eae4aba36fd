using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CtiClientCommon;
using System.ComponentModel;
using TorvoTix.Controls;
using System.Security.Cryptography;
namespace CtiConsole
{
    public partial class frmConsole:System.Windows.Forms.Form,IConsoleForm {
        void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConsole));
            this.elRichPanel1 = new Draterio.Windows.Forms.EntryLib.v1.ELRichPanel();
            this.pnlBlfs = new Draterio.Windows.Forms.EntryLib.v1.ELPanel();
            this.tabBlfs = new System.Windows.Forms.TabControl();
            this.pnlCalls = new Draterio.Windows.Forms.EntryLib.v1.ELPanel();
            this.pnlAllCalls = new Draterio.Windows.Forms.EntryLib.v1.ELPanel();
            this.gbActive = new System.Windows.Forms.GroupBox();
            this.cpActive = new TorvoTix.Controls.CallPanel();
            this.pnlOrbits = new Draterio.Windows.Forms.EntryLib.v1.ELPanel();
            this.flpOrbits = new System.Windows.Forms.FlowLayoutPanel();
            this.btnValet = new System.Windows.Forms.Button();
            this.ilValet = new System.Windows.Forms.ImageList(this.components);
            this.pnlStatusStrip = new Draterio.Windows.Forms.EntryLib.v1.ELPanel();
            this.sbStatus = new System.Windows.Forms.StatusStrip();
            this.cmRtc = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuRtcEnd = new System.Windows.Forms.ToolStripMenuItem();
            this.sbpLogo = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbpUser = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbpVoicemail = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbpAlerts = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbpForward = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbpMode = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbpDate = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlAgent = new Draterio.Windows.Forms.EntryLib.v1.ELPanel();
            this.pnlAgentButton = new Draterio.Windows.Forms.EntryLib.v1.ELPanel();
            this.tsAgent = new System.Windows.Forms.ToolStrip();
            this.btnAcd = new System.Windows.Forms.ToolStripSplitButton();
            this.cmAcd = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmLogin = new System.Windows.Forms.ToolStripMenuItem();
            this.cmLogout = new System.Windows.Forms.ToolStripMenuItem();
            this.cmRest = new System.Windows.Forms.ToolStripMenuItem();
            this.cmWrap = new System.Windows.Forms.ToolStripMenuItem();
            this.cmEmergency = new System.Windows.Forms.ToolStripMenuItem();
            this.lblAgentName = new System.Windows.Forms.Label();
            this.lblAgent = new System.Windows.Forms.Label();
            this.pnlButtons = new Draterio.Windows.Forms.EntryLib.v1.ELPanel();
            this.tsButtons = new System.Windows.Forms.ToolStrip();
            this.btnPhoneImage = new System.Windows.Forms.ToolStripButton();
            this.btnXLMeeting = new System.Windows.Forms.ToolStripButton();
            this.btnAns = new System.Windows.Forms.ToolStripButton();
            this.btnHold = new System.Windows.Forms.ToolStripButton();
            this.btnTransfer = new System.Windows.Forms.ToolStripButton();
            this.btnDrop = new System.Windows.Forms.ToolStripButton();
            this.btnDial = new System.Windows.Forms.ToolStripButton();
            this.btnConf = new System.Windows.Forms.ToolStripButton();
            this.btnDataConf = new System.Windows.Forms.ToolStripButton();
            this.btnVideo = new System.Windows.Forms.ToolStripButton();
            this.btnOtherGrp = new System.Windows.Forms.ToolStripButton();
            this.btnVoiceMail = new System.Windows.Forms.ToolStripButton();
            this.btnNight = new System.Windows.Forms.ToolStripButton();
            this.btnDND = new System.Windows.Forms.ToolStripButton();
            this.btnPhoneMsg = new System.Windows.Forms.ToolStripButton();
            this.btnFwd = new System.Windows.Forms.ToolStripButton();
            this.btnHead = new System.Windows.Forms.ToolStripButton();
            this.btnSwitch = new System.Windows.Forms.ToolStripButton();
            this.btnUnpark = new System.Windows.Forms.ToolStripButton();
            this.btnPark = new System.Windows.Forms.ToolStripButton();
            this.btnPage = new System.Windows.Forms.ToolStripButton();
            this.btnNote = new System.Windows.Forms.ToolStripButton();
            this.btnRecord = new System.Windows.Forms.ToolStripButton();
            this.btnMsg = new System.Windows.Forms.ToolStripButton();
            this.btnRedirect = new System.Windows.Forms.ToolStripButton();
            this.btnVoiceOver = new System.Windows.Forms.ToolStripButton();
            this.btnVAnnounce = new System.Windows.Forms.ToolStripButton();
            this.btnRedial = new System.Windows.Forms.ToolStripButton();
            this.btnGrpPickup = new System.Windows.Forms.ToolStripButton();
            this.btnDirPickup = new System.Windows.Forms.ToolStripButton();
            this.btnBarge = new System.Windows.Forms.ToolStripButton();
            this.btnCustMsg = new System.Windows.Forms.ToolStripButton();
            this.btnMusic = new System.Windows.Forms.ToolStripButton();
            this.btnCBReq = new System.Windows.Forms.ToolStripButton();
            this.btnAutoCB = new System.Windows.Forms.ToolStripButton();
            this.btnIM = new System.Windows.Forms.ToolStripButton();
            this.btnMore = new System.Windows.Forms.ToolStripDropDownButton();
            this.mnuPhoneImage = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAnswer = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHold = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTransfer = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDrop = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDial = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuConf = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMessage = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRecord = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPage = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPark = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUnpark = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNight = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBarge = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDirPickup = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuGrpPickup = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRedial = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuVoiceOver = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuVAnnounce = new System.Windows.Forms.ToolStripMenuItem();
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
            this.mnuPhoneMsg = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuVideo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWhiteboard = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSharing = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuChat = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDataConf = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFtp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSwitch = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHead = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCustomWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuXLMeeting = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuIM = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCustomWindow = new System.Windows.Forms.ToolStripButton();
            this.btnAutoRedial = new System.Windows.Forms.ToolStripButton();
            this.btnWhiteboard = new System.Windows.Forms.ToolStripButton();
            this.btnShare = new System.Windows.Forms.ToolStripButton();
            this.btnChat = new System.Windows.Forms.ToolStripButton();
            this.btnFTP = new System.Windows.Forms.ToolStripButton();
            this.pnlPresence = new Draterio.Windows.Forms.EntryLib.v1.ELPanel();
            this.lblDropdown = new System.Windows.Forms.Label();
            this.picProfile = new System.Windows.Forms.PictureBox();
            this.pnlPresenceButton = new Draterio.Windows.Forms.EntryLib.v1.ELPanel();
            this.tsPresence = new System.Windows.Forms.ToolStrip();
            this.btnPresence = new System.Windows.Forms.ToolStripSplitButton();
            this.lblName = new System.Windows.Forms.Label();
            this.lblPresence = new System.Windows.Forms.Label();
            this.pnlMenu = new Draterio.Windows.Forms.EntryLib.v1.ELPanel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFull = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuToolbar = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCompact = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSpeedSort = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSpeedFirst = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSpeedLast = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSpeedDnD = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBlfSort = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSortExt = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSortByName = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSortByDnD = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPrefs = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuVolume = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuProfiles = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuColorSelection = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRingGrp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCallLog = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDir = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuVoicemailMessages = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAbandonedCalls = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPhone = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAgentMon = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuQueueMon = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDialpad = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLinks = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHlpContents = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHlpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCheckForUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDebug = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDebugHide = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBlfClassic = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBlfProfile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBlfSmall = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPresenceAnimation = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBurst = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWipe = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuChangeColor = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLogForm = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSuspend = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuResume = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlHeaderButtons = new Draterio.Windows.Forms.EntryLib.v1.ELPanel();
            this.btnClose = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
            this.btnMinimize = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
            this.btnMaximize = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
            this.btnResize = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
            this.kStyleManager1 = new Draterio.Windows.Forms.EntryLib.v1.ELStyleManager(this.components);
            this.tmrTrialPeriod = new System.Windows.Forms.Timer(this.components);
            this.tmrClipboard = new System.Windows.Forms.Timer(this.components);
            this.tmrCalls = new System.Windows.Forms.Timer(this.components);
            this.tmrDelay = new System.Windows.Forms.Timer(this.components);
            this.cmAction = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmDial = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDialAlt = new System.Windows.Forms.ToolStripMenuItem();
            this.cmVoiceMail = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.cmTransfer = new System.Windows.Forms.ToolStripMenuItem();
            this.cmXfrSup = new System.Windows.Forms.ToolStripMenuItem();
            this.cmXfrBlind = new System.Windows.Forms.ToolStripMenuItem();
            this.cmXfrAlt = new System.Windows.Forms.ToolStripMenuItem();
            this.cmConf = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.cmVoiceOver = new System.Windows.Forms.ToolStripMenuItem();
            this.cmCamp = new System.Windows.Forms.ToolStripMenuItem();
            this.cmRedirect = new System.Windows.Forms.ToolStripMenuItem();
            this.cmPickup = new System.Windows.Forms.ToolStripMenuItem();
            this.cmStationPark = new System.Windows.Forms.ToolStripMenuItem();
            this.cmRetrieveParkedCall = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.cmEmail = new System.Windows.Forms.ToolStripMenuItem();
            this.cmQuick = new System.Windows.Forms.ToolStripMenuItem();
            this.cmPhoneMsg = new System.Windows.Forms.ToolStripMenuItem();
            this.cmIM = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmNote = new System.Windows.Forms.ToolStripMenuItem();
            this.cmClrNote = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.cmVideo = new System.Windows.Forms.ToolStripMenuItem();
            this.cmWhiteboard = new System.Windows.Forms.ToolStripMenuItem();
            this.cmShare = new System.Windows.Forms.ToolStripMenuItem();
            this.cmChat = new System.Windows.Forms.ToolStripMenuItem();
            this.cmFtp = new System.Windows.Forms.ToolStripMenuItem();
            this.PresenceSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.cmPresence = new System.Windows.Forms.ToolStripMenuItem();
            this.cmViewPresence = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.tmrStatusBar = new System.Windows.Forms.Timer(this.components);
            this.cmCalls = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuCallNote = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCallRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCallRedir = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRedirectVM = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCmShow = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuValetPark = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPersonalPark = new System.Windows.Forms.ToolStripMenuItem();
            this.tmrImStatus = new System.Windows.Forms.Timer(this.components);
            this.ilAcd = new System.Windows.Forms.ImageList(this.components);
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.ilPark = new System.Windows.Forms.ImageList(this.components);
            this.toolTipPark = new System.Windows.Forms.ToolTip(this.components);
            this.cmVmActions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuVmMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuVmHold = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuVmSayWho = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuVmTakeCall = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuVmTakeMessage = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuVmTransfer = new System.Windows.Forms.ToolStripMenuItem();
            this.ilAlerts = new System.Windows.Forms.ImageList(this.components);
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.elRichPanel1)).BeginInit();
            this.elRichPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlBlfs)).BeginInit();
            this.pnlBlfs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlCalls)).BeginInit();
            this.pnlCalls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlAllCalls)).BeginInit();
            this.gbActive.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlOrbits)).BeginInit();
            this.pnlOrbits.SuspendLayout();
            this.flpOrbits.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlStatusStrip)).BeginInit();
            this.pnlStatusStrip.SuspendLayout();
            this.sbStatus.SuspendLayout();
            this.cmRtc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlAgent)).BeginInit();
            this.pnlAgent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlAgentButton)).BeginInit();
            this.pnlAgentButton.SuspendLayout();
            this.tsAgent.SuspendLayout();
            this.cmAcd.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlButtons)).BeginInit();
            this.pnlButtons.SuspendLayout();
            this.tsButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlPresence)).BeginInit();
            this.pnlPresence.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picProfile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlPresenceButton)).BeginInit();
            this.pnlPresenceButton.SuspendLayout();
            this.tsPresence.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlMenu)).BeginInit();
            this.pnlMenu.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlHeaderButtons)).BeginInit();
            this.pnlHeaderButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMinimize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMaximize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnResize)).BeginInit();
            this.cmAction.SuspendLayout();
            this.cmCalls.SuspendLayout();
            this.cmVmActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // elRichPanel1
            // 
            this.elRichPanel1.ContainerStyle.BackgroundStyle.GradientAngle = 0;
            this.elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elRichPanel1.ContainerStyle.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
            this.elRichPanel1.Controls.Add(this.pnlBlfs);
            this.elRichPanel1.Controls.Add(this.pnlCalls);
            this.elRichPanel1.Controls.Add(this.pnlOrbits);
            this.elRichPanel1.Controls.Add(this.pnlStatusStrip);
            this.elRichPanel1.Controls.Add(this.lblTitle);
            this.elRichPanel1.Controls.Add(this.pnlAgent);
            this.elRichPanel1.Controls.Add(this.pnlButtons);
            this.elRichPanel1.Controls.Add(this.pnlPresence);
            this.elRichPanel1.Controls.Add(this.pnlMenu);
            this.elRichPanel1.Controls.Add(this.pnlHeaderButtons);
            resources.ApplyResources(this.elRichPanel1, "elRichPanel1");
            this.elRichPanel1.Expanded = true;
            this.elRichPanel1.FooterStyle.BackgroundStyle.GradientAngle = 45;
            this.elRichPanel1.FooterStyle.FlashStyle.GradientAngle = 0;
            this.elRichPanel1.FooterStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.elRichPanel1.FooterStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            this.elRichPanel1.FooterStyle.TextStyle.Text = resources.GetString("resource.Text");
            this.elRichPanel1.FooterStyle.Visible = false;
            this.elRichPanel1.HeaderStyle.BackgroundStyle.GradientAngle = 0;
            this.elRichPanel1.HeaderStyle.BackgroundStyle.GradientEndColor = System.Drawing.Color.Black;
            this.elRichPanel1.HeaderStyle.BackgroundStyle.GradientStartColor = System.Drawing.Color.Black;
            this.elRichPanel1.HeaderStyle.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.elRichPanel1.HeaderStyle.BackgroundStyle.SolidColor = System.Drawing.Color.DimGray;
            this.elRichPanel1.HeaderStyle.ButtonStyle.ButtonGap = 3;
            this.elRichPanel1.HeaderStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.elRichPanel1.HeaderStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            this.elRichPanel1.HeaderStyle.Height = 66;
            this.elRichPanel1.HeaderStyle.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
            this.elRichPanel1.Name = "elRichPanel1";
            this.elRichPanel1.TabStop = false;
            this.elRichPanel1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseDoubleClick);
            this.elRichPanel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseDown);
            this.elRichPanel1.MouseLeave += new System.EventHandler(this.elRichPanel1_MouseLeave);
            this.elRichPanel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseMove);
            this.elRichPanel1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseUp);
            // 
            // pnlBlfs
            // 
            this.pnlBlfs.BackgroundStyle.GradientAngle = 45;
            this.pnlBlfs.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.LinearGradient;
            this.pnlBlfs.Controls.Add(this.tabBlfs);
            resources.ApplyResources(this.pnlBlfs, "pnlBlfs");
            this.pnlBlfs.Name = "pnlBlfs";
            resources.ApplyResources(this.tabBlfs, "tabBlfs");
            this.tabBlfs.Name = "tabBlfs";
            this.tabBlfs.SelectedIndex = 0;
            // 
            // pnlCalls
            // 
            this.pnlCalls.BackgroundStyle.GradientAngle = 45;
            this.pnlCalls.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.LinearGradient;
            this.pnlCalls.Controls.Add(this.pnlAllCalls);
            this.pnlCalls.Controls.Add(this.gbActive);
            resources.ApplyResources(this.pnlCalls, "pnlCalls");
            this.pnlCalls.Name = "pnlCalls";
            // 
            // pnlAllCalls
            // 
            resources.ApplyResources(this.pnlAllCalls, "pnlAllCalls");
            this.pnlAllCalls.BackgroundStyle.GradientAngle = 45;
            this.pnlAllCalls.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.LinearGradient;
            this.pnlAllCalls.Name = "pnlAllCalls";
            this.pnlAllCalls.CursorChanged += new System.EventHandler(this.panel_CursorChanged);
            // 
            // gbActive
            // 
            this.gbActive.BackColor = System.Drawing.Color.Transparent;
            this.gbActive.Controls.Add(this.cpActive);
            resources.ApplyResources(this.gbActive, "gbActive");
            this.gbActive.ForeColor = System.Drawing.Color.Green;
            this.gbActive.Name = "gbActive";
            this.gbActive.TabStop = false;
            // 
            // cpActive
            // 
            this.cpActive.BackColor = System.Drawing.Color.Transparent;
            this.cpActive.BackColor1 = System.Drawing.SystemColors.Window;
            this.cpActive.BackColor2 = System.Drawing.SystemColors.Window;
            this.cpActive.BorderColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.cpActive, "cpActive");
            this.cpActive.ElapsedTime = "00:00";
            this.cpActive.ForeColor = System.Drawing.Color.Black;
            this.cpActive.IsCpActive = true;
            this.cpActive.Name = "cpActive";
            this.cpActive.Status = "";
            this.cpActive.StatusFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cpActive.TimeImage = null;
            // 
            // pnlOrbits
            // 
            this.pnlOrbits.BackgroundStyle.GradientAngle = 45;
            this.pnlOrbits.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.LinearGradient;
            this.pnlOrbits.BackgroundStyle.SolidColor = System.Drawing.Color.Transparent;
            this.pnlOrbits.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlOrbits.Controls.Add(this.flpOrbits);
            resources.ApplyResources(this.pnlOrbits, "pnlOrbits");
            this.pnlOrbits.Name = "pnlOrbits";
            // 
            // flpOrbits
            // 
            resources.ApplyResources(this.flpOrbits, "flpOrbits");
            this.flpOrbits.Controls.Add(this.btnValet);
            this.flpOrbits.Name = "flpOrbits";
            this.flpOrbits.Scroll += new System.Windows.Forms.ScrollEventHandler(this.flpOrbits_Scroll);
            this.flpOrbits.SizeChanged += new System.EventHandler(this.flpOrbits_SizeChanged);
            // 
            // btnValet
            // 
            this.btnValet.AllowDrop = true;
            this.btnValet.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnValet.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnValet, "btnValet");
            this.btnValet.ImageList = this.ilValet;
            this.btnValet.Name = "btnValet";
            this.btnValet.UseVisualStyleBackColor = false;
            this.btnValet.Click += new System.EventHandler(this.btnValet_Click);
            this.btnValet.DragDrop += new System.Windows.Forms.DragEventHandler(this.OrbitDragDrop);
            this.btnValet.DragEnter += new System.Windows.Forms.DragEventHandler(this.OrbitDragEnter);
            // 
            // ilValet
            // 
            this.ilValet.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilValet.ImageStream")));
            this.ilValet.TransparentColor = System.Drawing.Color.Magenta;
            this.ilValet.Images.SetKeyName(0, "Valet.png");
            this.ilValet.Images.SetKeyName(1, "Services.bmp");
            // 
            // pnlStatusStrip
            // 
            resources.ApplyResources(this.pnlStatusStrip, "pnlStatusStrip");
            this.pnlStatusStrip.BackgroundStyle.GradientAngle = 45;
            this.pnlStatusStrip.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.LinearGradient;
            this.pnlStatusStrip.Controls.Add(this.sbStatus);
            this.pnlStatusStrip.Name = "pnlStatusStrip";
            // 
            // sbStatus
            // 
            resources.ApplyResources(this.sbStatus, "sbStatus");
            this.sbStatus.BackColor = System.Drawing.Color.Gainsboro;
            this.sbStatus.ContextMenuStrip = this.cmRtc;
            this.sbStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sbpLogo,
            this.sbpUser,
            this.sbpVoicemail,
            this.sbpAlerts,
            this.sbpForward,
            this.sbpMode,
            this.sbpDate});
            this.sbStatus.Name = "sbStatus";
            this.sbStatus.ShowItemToolTips = true;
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
            // sbpLogo
            // 
            this.sbpLogo.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)(((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top)));
            resources.ApplyResources(this.sbpLogo, "sbpLogo");
            this.sbpLogo.Name = "sbpLogo";
            this.sbpLogo.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            // 
            // sbpUser
            // 
            resources.ApplyResources(this.sbpUser, "sbpUser");
            this.sbpUser.BackColor = System.Drawing.Color.Transparent;
            this.sbpUser.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Top;
            this.sbpUser.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.sbpUser.Name = "sbpUser";
            // 
            // sbpVoicemail
            // 
            this.sbpVoicemail.BackColor = System.Drawing.Color.Transparent;
            this.sbpVoicemail.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top)));
            this.sbpVoicemail.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            resources.ApplyResources(this.sbpVoicemail, "sbpVoicemail");
            this.sbpVoicemail.Name = "sbpVoicemail";
            this.sbpVoicemail.Click += new System.EventHandler(this.sbpVoicemail_Click);
            this.sbpVoicemail.MouseUp += new System.Windows.Forms.MouseEventHandler(this.sbpVoicemail_MouseUp);
            // 
            // sbpAlerts
            // 
            this.sbpAlerts.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top)));
            this.sbpAlerts.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            resources.ApplyResources(this.sbpAlerts, "sbpAlerts");
            this.sbpAlerts.Name = "sbpAlerts";
            this.sbpAlerts.Click += new System.EventHandler(this.sbpAlerts_Click);
            // 
            // sbpForward
            // 
            resources.ApplyResources(this.sbpForward, "sbpForward");
            this.sbpForward.BackColor = System.Drawing.Color.Transparent;
            this.sbpForward.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top)));
            this.sbpForward.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.sbpForward.Name = "sbpForward";
            // 
            // sbpMode
            // 
            resources.ApplyResources(this.sbpMode, "sbpMode");
            this.sbpMode.BackColor = System.Drawing.Color.Transparent;
            this.sbpMode.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top)));
            this.sbpMode.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.sbpMode.Name = "sbpMode";
            // 
            // sbpDate
            // 
            resources.ApplyResources(this.sbpDate, "sbpDate");
            this.sbpDate.BackColor = System.Drawing.Color.Transparent;
            this.sbpDate.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)(((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top)));
            this.sbpDate.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.sbpDate.Name = "sbpDate";
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.ForeColor = System.Drawing.Color.LightGray;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseDoubleClick);
            this.lblTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseDown);
            this.lblTitle.MouseLeave += new System.EventHandler(this.elRichPanel1_MouseLeave);
            this.lblTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseMove);
            this.lblTitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseUp);
            // 
            // pnlAgent
            // 
            resources.ApplyResources(this.pnlAgent, "pnlAgent");
            this.pnlAgent.BackgroundStyle.GradientAngle = 45;
            this.pnlAgent.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.LinearGradient;
            this.pnlAgent.Controls.Add(this.pnlAgentButton);
            this.pnlAgent.Controls.Add(this.lblAgentName);
            this.pnlAgent.Controls.Add(this.lblAgent);
            this.pnlAgent.Name = "pnlAgent";
            // 
            // pnlAgentButton
            // 
            this.pnlAgentButton.BackgroundStyle.GradientAngle = 45;
            this.pnlAgentButton.BackgroundStyle.GradientEndColor = System.Drawing.Color.LightGray;
            this.pnlAgentButton.BackgroundStyle.GradientStartColor = System.Drawing.Color.LightGray;
            this.pnlAgentButton.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.LinearGradient;
            this.pnlAgentButton.BackgroundStyle.SolidColor = System.Drawing.Color.LightGray;
            this.pnlAgentButton.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAgentButton.Controls.Add(this.tsAgent);
            resources.ApplyResources(this.pnlAgentButton, "pnlAgentButton");
            this.pnlAgentButton.Name = "pnlAgentButton";
            this.pnlAgentButton.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
            // 
            // tsAgent
            // 
            this.tsAgent.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tsAgent, "tsAgent");
            this.tsAgent.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsAgent.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.tsAgent.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAcd});
            this.tsAgent.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.tsAgent.Name = "tsAgent";
            // 
            // btnAcd
            // 
            resources.ApplyResources(this.btnAcd, "btnAcd");
            this.btnAcd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAcd.DropDown = this.cmAcd;
            this.btnAcd.ForeColor = System.Drawing.Color.Transparent;
            this.btnAcd.Margin = new System.Windows.Forms.Padding(0);
            this.btnAcd.Name = "btnAcd";
            this.btnAcd.MouseDown += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseDown);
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
            // lblAgentName
            // 
            resources.ApplyResources(this.lblAgentName, "lblAgentName");
            this.lblAgentName.ForeColor = System.Drawing.Color.LightGray;
            this.lblAgentName.Name = "lblAgentName";
            this.lblAgentName.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseDoubleClick);
            this.lblAgentName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseDown);
            this.lblAgentName.MouseLeave += new System.EventHandler(this.elRichPanel1_MouseLeave);
            this.lblAgentName.MouseMove += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseMove);
            this.lblAgentName.MouseUp += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseUp);
            // 
            // lblAgent
            // 
            this.lblAgent.ForeColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.lblAgent, "lblAgent");
            this.lblAgent.Name = "lblAgent";
            this.lblAgent.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseDoubleClick);
            this.lblAgent.MouseDown += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseDown);
            this.lblAgent.MouseLeave += new System.EventHandler(this.elRichPanel1_MouseLeave);
            this.lblAgent.MouseMove += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseMove);
            this.lblAgent.MouseUp += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseUp);
            // 
            // pnlButtons
            // 
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.BackgroundStyle.GradientAngle = 45;
            this.pnlButtons.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.LinearGradient;
            this.pnlButtons.Controls.Add(this.tsButtons);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.CursorChanged += new System.EventHandler(this.panel_CursorChanged);
            // 
            // tsButtons
            // 
            this.tsButtons.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.tsButtons, "tsButtons");
            this.tsButtons.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsButtons.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.tsButtons.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPhoneImage,
            this.btnXLMeeting,
            this.btnAns,
            this.btnHold,
            this.btnTransfer,
            this.btnDrop,
            this.btnDial,
            this.btnConf,
            this.btnDataConf,
            this.btnVideo,
            this.btnOtherGrp,
            this.btnVoiceMail,
            this.btnNight,
            this.btnDND,
            this.btnPhoneMsg,
            this.btnFwd,
            this.btnHead,
            this.btnSwitch,
            this.btnUnpark,
            this.btnPark,
            this.btnPage,
            this.btnNote,
            this.btnRecord,
            this.btnMsg,
            this.btnRedirect,
            this.btnVoiceOver,
            this.btnVAnnounce,
            this.btnRedial,
            this.btnGrpPickup,
            this.btnDirPickup,
            this.btnBarge,
            this.btnCustMsg,
            this.btnMusic,
            this.btnCBReq,
            this.btnAutoCB,
            this.btnIM,
            this.btnMore,
            this.btnCustomWindow,
            this.btnAutoRedial,
            this.btnWhiteboard,
            this.btnShare,
            this.btnChat,
            this.btnFTP});
            this.tsButtons.Name = "tsButtons";
            this.tsButtons.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // btnPhoneImage
            // 
            this.btnPhoneImage.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnPhoneImage, "btnPhoneImage");
            this.btnPhoneImage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnPhoneImage.Name = "btnPhoneImage";
            this.btnPhoneImage.Click += new System.EventHandler(this.btnPhoneImage_Click);
            this.btnPhoneImage.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnPhoneImage.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnPhoneImage.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnPhoneImage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnXLMeeting
            // 
            this.btnXLMeeting.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnXLMeeting, "btnXLMeeting");
            this.btnXLMeeting.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnXLMeeting.Name = "btnXLMeeting";
            this.btnXLMeeting.Click += new System.EventHandler(this.btnXLMeeting_Click);
            this.btnXLMeeting.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnXLMeeting.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnXLMeeting.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnXLMeeting.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnAns
            // 
            this.btnAns.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnAns, "btnAns");
            this.btnAns.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnAns.Name = "btnAns";
            this.btnAns.Click += new System.EventHandler(this.btnAns_Click);
            this.btnAns.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnAns.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnAns.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnAns.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnHold
            // 
            this.btnHold.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnHold, "btnHold");
            this.btnHold.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnHold.Name = "btnHold";
            this.btnHold.Click += new System.EventHandler(this.btnHold_Click);
            this.btnHold.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnHold.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnHold.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnHold.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnTransfer
            // 
            this.btnTransfer.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnTransfer, "btnTransfer");
            this.btnTransfer.Name = "btnTransfer";
            this.btnTransfer.Click += new System.EventHandler(this.btnTransfer_Click);
            this.btnTransfer.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnTransfer.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnTransfer.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnTransfer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnDrop
            // 
            this.btnDrop.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnDrop, "btnDrop");
            this.btnDrop.Name = "btnDrop";
            this.btnDrop.Click += new System.EventHandler(this.btnDrop_Click);
            this.btnDrop.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnDrop.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnDrop.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnDrop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnDial
            // 
            this.btnDial.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnDial, "btnDial");
            this.btnDial.Name = "btnDial";
            this.btnDial.Click += new System.EventHandler(this.btnDial_Click);
            this.btnDial.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnDial.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnDial.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnDial.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnConf
            // 
            this.btnConf.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnConf, "btnConf");
            this.btnConf.Name = "btnConf";
            this.btnConf.Click += new System.EventHandler(this.btnConf_Click);
            this.btnConf.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnConf.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnConf.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnConf.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnDataConf
            // 
            resources.ApplyResources(this.btnDataConf, "btnDataConf");
            this.btnDataConf.Name = "btnDataConf";
            this.btnDataConf.Click += new System.EventHandler(this.btnDataConf_Click);
            this.btnDataConf.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnDataConf.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnDataConf.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnDataConf.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnVideo
            // 
            this.btnVideo.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnVideo, "btnVideo");
            this.btnVideo.Name = "btnVideo";
            this.btnVideo.Click += new System.EventHandler(this.btnVideo_Click);
            this.btnVideo.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnVideo.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnVideo.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnVideo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnOtherGrp
            // 
            this.btnOtherGrp.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnOtherGrp, "btnOtherGrp");
            this.btnOtherGrp.Name = "btnOtherGrp";
            this.btnOtherGrp.Click += new System.EventHandler(this.btnOtherGrp_Click);
            this.btnOtherGrp.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnOtherGrp.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnOtherGrp.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnOtherGrp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnVoiceMail
            // 
            this.btnVoiceMail.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnVoiceMail, "btnVoiceMail");
            this.btnVoiceMail.Name = "btnVoiceMail";
            this.btnVoiceMail.Click += new System.EventHandler(this.btnVoiceMail_Click);
            this.btnVoiceMail.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnVoiceMail.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnVoiceMail.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnVoiceMail.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnNight
            // 
            this.btnNight.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnNight, "btnNight");
            this.btnNight.Name = "btnNight";
            this.btnNight.Click += new System.EventHandler(this.btnNight_Click);
            this.btnNight.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnNight.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnNight.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnNight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnDND
            // 
            this.btnDND.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnDND, "btnDND");
            this.btnDND.Name = "btnDND";
            this.btnDND.Click += new System.EventHandler(this.btnDND_Click);
            this.btnDND.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnDND.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnDND.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnDND.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnPhoneMsg
            // 
            this.btnPhoneMsg.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnPhoneMsg, "btnPhoneMsg");
            this.btnPhoneMsg.Name = "btnPhoneMsg";
            this.btnPhoneMsg.Click += new System.EventHandler(this.btnPhoneMsg_Click);
            this.btnPhoneMsg.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnPhoneMsg.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnPhoneMsg.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnPhoneMsg.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnFwd
            // 
            this.btnFwd.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnFwd, "btnFwd");
            this.btnFwd.Name = "btnFwd";
            this.btnFwd.Click += new System.EventHandler(this.btnFwd_Click);
            this.btnFwd.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnFwd.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnFwd.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnFwd.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnHead
            // 
            this.btnHead.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnHead, "btnHead");
            this.btnHead.Name = "btnHead";
            this.btnHead.Click += new System.EventHandler(this.btnHead_Click);
            this.btnHead.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnHead.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnHead.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnHead.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnSwitch
            // 
            this.btnSwitch.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnSwitch, "btnSwitch");
            this.btnSwitch.Name = "btnSwitch";
            this.btnSwitch.Click += new System.EventHandler(this.btnSwitch_Click);
            this.btnSwitch.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnSwitch.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnSwitch.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnSwitch.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnUnpark
            // 
            this.btnUnpark.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnUnpark, "btnUnpark");
            this.btnUnpark.Name = "btnUnpark";
            this.btnUnpark.Click += new System.EventHandler(this.btnUnpark_Click);
            this.btnUnpark.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnUnpark.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnUnpark.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnUnpark.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnPark
            // 
            this.btnPark.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnPark, "btnPark");
            this.btnPark.Name = "btnPark";
            this.btnPark.Click += new System.EventHandler(this.btnPark_Click);
            this.btnPark.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnPark.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnPark.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnPark.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnPage
            // 
            this.btnPage.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnPage, "btnPage");
            this.btnPage.Name = "btnPage";
            this.btnPage.Click += new System.EventHandler(this.btnPage_Click);
            this.btnPage.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnPage.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnPage.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnPage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnNote
            // 
            this.btnNote.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnNote, "btnNote");
            this.btnNote.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnNote.Name = "btnNote";
            this.btnNote.Click += new System.EventHandler(this.btnNote_Click);
            this.btnNote.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnNote.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnNote.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnNote.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnRecord
            // 
            this.btnRecord.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnRecord, "btnRecord");
            this.btnRecord.Name = "btnRecord";
            this.btnRecord.Tag = "Record";
            this.btnRecord.Click += new System.EventHandler(this.btnRecord_Click);
            this.btnRecord.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnRecord.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnRecord.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnRecord.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnMsg
            // 
            this.btnMsg.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnMsg, "btnMsg");
            this.btnMsg.Name = "btnMsg";
            this.btnMsg.Click += new System.EventHandler(this.btnMsg_Click);
            this.btnMsg.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnMsg.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnMsg.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnMsg.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnRedirect
            // 
            this.btnRedirect.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnRedirect, "btnRedirect");
            this.btnRedirect.Name = "btnRedirect";
            this.btnRedirect.Click += new System.EventHandler(this.btnRedirect_Click);
            this.btnRedirect.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnRedirect.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnRedirect.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnRedirect.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnVoiceOver
            // 
            this.btnVoiceOver.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnVoiceOver, "btnVoiceOver");
            this.btnVoiceOver.Name = "btnVoiceOver";
            this.btnVoiceOver.Click += new System.EventHandler(this.btnVoiceOver_Click);
            this.btnVoiceOver.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnVoiceOver.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnVoiceOver.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnVoiceOver.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnVAnnounce
            // 
            this.btnVAnnounce.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnVAnnounce, "btnVAnnounce");
            this.btnVAnnounce.Name = "btnVAnnounce";
            this.btnVAnnounce.Click += new System.EventHandler(this.btnVAnnounce_Click);
            this.btnVAnnounce.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnVAnnounce.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnVAnnounce.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnVAnnounce.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnRedial
            // 
            this.btnRedial.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnRedial, "btnRedial");
            this.btnRedial.Name = "btnRedial";
            this.btnRedial.Click += new System.EventHandler(this.btnRedial_Click);
            this.btnRedial.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnRedial.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnRedial.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnRedial.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnGrpPickup
            // 
            this.btnGrpPickup.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnGrpPickup, "btnGrpPickup");
            this.btnGrpPickup.Name = "btnGrpPickup";
            this.btnGrpPickup.Click += new System.EventHandler(this.btnGrpPickup_Click);
            this.btnGrpPickup.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnGrpPickup.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnGrpPickup.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnGrpPickup.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnDirPickup
            // 
            this.btnDirPickup.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnDirPickup, "btnDirPickup");
            this.btnDirPickup.Name = "btnDirPickup";
            this.btnDirPickup.Click += new System.EventHandler(this.btnDirPickup_Click);
            this.btnDirPickup.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnDirPickup.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnDirPickup.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnDirPickup.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnBarge
            // 
            this.btnBarge.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnBarge, "btnBarge");
            this.btnBarge.Name = "btnBarge";
            this.btnBarge.Click += new System.EventHandler(this.btnBarge_Click);
            this.btnBarge.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnBarge.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnBarge.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnBarge.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnCustMsg
            // 
            this.btnCustMsg.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnCustMsg, "btnCustMsg");
            this.btnCustMsg.Name = "btnCustMsg";
            this.btnCustMsg.Click += new System.EventHandler(this.btnCustMsg_Click);
            this.btnCustMsg.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnCustMsg.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnCustMsg.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnCustMsg.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnMusic
            // 
            this.btnMusic.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnMusic, "btnMusic");
            this.btnMusic.Name = "btnMusic";
            this.btnMusic.Click += new System.EventHandler(this.btnMusic_Click);
            this.btnMusic.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnMusic.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnMusic.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnMusic.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnCBReq
            // 
            this.btnCBReq.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnCBReq, "btnCBReq");
            this.btnCBReq.Name = "btnCBReq";
            this.btnCBReq.Click += new System.EventHandler(this.btnCBReq_Click);
            this.btnCBReq.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnCBReq.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnCBReq.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnCBReq.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnAutoCB
            // 
            this.btnAutoCB.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnAutoCB, "btnAutoCB");
            this.btnAutoCB.Name = "btnAutoCB";
            this.btnAutoCB.Click += new System.EventHandler(this.btnAutoCB_Click);
            this.btnAutoCB.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnAutoCB.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnAutoCB.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnAutoCB.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnIM
            // 
            this.btnIM.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnIM, "btnIM");
            this.btnIM.Name = "btnIM";
            this.btnIM.Click += new System.EventHandler(this.btnIM_Click);
            this.btnIM.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnIM.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnIM.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnIM.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnMore
            // 
            this.btnMore.BackColor = System.Drawing.Color.Transparent;
            this.btnMore.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnMore.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuPhoneImage,
            this.mnuAnswer,
            this.mnuHold,
            this.mnuTransfer,
            this.mnuDrop,
            this.mnuDial,
            this.mnuConf,
            this.mnuMessage,
            this.mnuRecord,
            this.mnuPage,
            this.mnuPark,
            this.mnuUnpark,
            this.mnuNight,
            this.mnuBarge,
            this.mnuDirPickup,
            this.mnuGrpPickup,
            this.mnuRedial,
            this.mnuVoiceOver,
            this.mnuVAnnounce,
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
            this.mnuPhoneMsg,
            this.mnuVideo,
            this.mnuWhiteboard,
            this.mnuSharing,
            this.mnuChat,
            this.mnuDataConf,
            this.mnuFtp,
            this.mnuSwitch,
            this.mnuHead,
            this.mnuCustomWindow,
            this.mnuXLMeeting,
            this.mnuIM});
            resources.ApplyResources(this.btnMore, "btnMore");
            this.btnMore.Name = "btnMore";
            this.btnMore.ShowDropDownArrow = false;
            this.btnMore.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnMore.MouseEnter += new System.EventHandler(this.ToolStripDropDownButton_MouseEnter);
            this.btnMore.MouseLeave += new System.EventHandler(this.ToolStripDropDownButton_MouseLeave);
            this.btnMore.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripDropDownButton_MouseUp);
            // 
            // mnuPhoneImage
            // 
            this.mnuPhoneImage.MergeIndex = 0;
            this.mnuPhoneImage.Name = "mnuPhoneImage";
            resources.ApplyResources(this.mnuPhoneImage, "mnuPhoneImage");
            this.mnuPhoneImage.Click += new System.EventHandler(this.mnuPhone_Click);
            // 
            // mnuAnswer
            // 
            this.mnuAnswer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.mnuAnswer.MergeIndex = 1;
            this.mnuAnswer.Name = "mnuAnswer";
            resources.ApplyResources(this.mnuAnswer, "mnuAnswer");
            this.mnuAnswer.Click += new System.EventHandler(this.btnAns_Click);
            // 
            // mnuHold
            // 
            this.mnuHold.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.mnuHold.MergeIndex = 2;
            this.mnuHold.Name = "mnuHold";
            resources.ApplyResources(this.mnuHold, "mnuHold");
            this.mnuHold.Click += new System.EventHandler(this.btnHold_Click);
            // 
            // mnuTransfer
            // 
            this.mnuTransfer.MergeIndex = 3;
            this.mnuTransfer.Name = "mnuTransfer";
            resources.ApplyResources(this.mnuTransfer, "mnuTransfer");
            this.mnuTransfer.Click += new System.EventHandler(this.btnTransfer_Click);
            // 
            // mnuDrop
            // 
            this.mnuDrop.MergeIndex = 4;
            this.mnuDrop.Name = "mnuDrop";
            resources.ApplyResources(this.mnuDrop, "mnuDrop");
            this.mnuDrop.Click += new System.EventHandler(this.btnDrop_Click);
            // 
            // mnuDial
            // 
            this.mnuDial.MergeIndex = 5;
            this.mnuDial.Name = "mnuDial";
            resources.ApplyResources(this.mnuDial, "mnuDial");
            this.mnuDial.Click += new System.EventHandler(this.btnDial_Click);
            // 
            // mnuConf
            // 
            this.mnuConf.MergeIndex = 6;
            this.mnuConf.Name = "mnuConf";
            resources.ApplyResources(this.mnuConf, "mnuConf");
            this.mnuConf.Click += new System.EventHandler(this.btnConf_Click);
            // 
            // mnuMessage
            // 
            this.mnuMessage.MergeIndex = 7;
            this.mnuMessage.Name = "mnuMessage";
            resources.ApplyResources(this.mnuMessage, "mnuMessage");
            this.mnuMessage.Click += new System.EventHandler(this.btnMsg_Click);
            // 
            // mnuRecord
            // 
            this.mnuRecord.MergeIndex = 9;
            this.mnuRecord.Name = "mnuRecord";
            resources.ApplyResources(this.mnuRecord, "mnuRecord");
            this.mnuRecord.Click += new System.EventHandler(this.btnRecord_Click);
            // 
            // mnuPage
            // 
            this.mnuPage.MergeIndex = 10;
            this.mnuPage.Name = "mnuPage";
            resources.ApplyResources(this.mnuPage, "mnuPage");
            this.mnuPage.Click += new System.EventHandler(this.btnPage_Click);
            // 
            // mnuPark
            // 
            this.mnuPark.MergeIndex = 11;
            this.mnuPark.Name = "mnuPark";
            resources.ApplyResources(this.mnuPark, "mnuPark");
            this.mnuPark.Click += new System.EventHandler(this.btnPark_Click);
            // 
            // mnuUnpark
            // 
            this.mnuUnpark.MergeIndex = 12;
            this.mnuUnpark.Name = "mnuUnpark";
            resources.ApplyResources(this.mnuUnpark, "mnuUnpark");
            this.mnuUnpark.Click += new System.EventHandler(this.btnUnpark_Click);
            // 
            // mnuNight
            // 
            this.mnuNight.MergeIndex = 13;
            this.mnuNight.Name = "mnuNight";
            resources.ApplyResources(this.mnuNight, "mnuNight");
            this.mnuNight.Click += new System.EventHandler(this.btnNight_Click);
            // 
            // mnuBarge
            // 
            this.mnuBarge.MergeIndex = 14;
            this.mnuBarge.Name = "mnuBarge";
            resources.ApplyResources(this.mnuBarge, "mnuBarge");
            this.mnuBarge.Click += new System.EventHandler(this.btnBarge_Click);
            // 
            // mnuDirPickup
            // 
            this.mnuDirPickup.MergeIndex = 15;
            this.mnuDirPickup.Name = "mnuDirPickup";
            resources.ApplyResources(this.mnuDirPickup, "mnuDirPickup");
            this.mnuDirPickup.Click += new System.EventHandler(this.btnDirPickup_Click);
            // 
            // mnuGrpPickup
            // 
            this.mnuGrpPickup.MergeIndex = 16;
            this.mnuGrpPickup.Name = "mnuGrpPickup";
            resources.ApplyResources(this.mnuGrpPickup, "mnuGrpPickup");
            this.mnuGrpPickup.Click += new System.EventHandler(this.btnGrpPickup_Click);
            // 
            // mnuRedial
            // 
            this.mnuRedial.MergeIndex = 18;
            this.mnuRedial.Name = "mnuRedial";
            resources.ApplyResources(this.mnuRedial, "mnuRedial");
            this.mnuRedial.Click += new System.EventHandler(this.btnRedial_Click);
            // 
            // mnuVoiceOver
            // 
            this.mnuVoiceOver.MergeIndex = 19;
            this.mnuVoiceOver.Name = "mnuVoiceOver";
            resources.ApplyResources(this.mnuVoiceOver, "mnuVoiceOver");
            this.mnuVoiceOver.Click += new System.EventHandler(this.btnVoiceOver_Click);
            // 
            // mnuVAnnounce
            // 
            this.mnuVAnnounce.Name = "mnuVAnnounce";
            resources.ApplyResources(this.mnuVAnnounce, "mnuVAnnounce");
            this.mnuVAnnounce.Click += new System.EventHandler(this.btnVAnnounce_Click);
            // 
            // mnuRedirect
            // 
            this.mnuRedirect.MergeIndex = 20;
            this.mnuRedirect.Name = "mnuRedirect";
            resources.ApplyResources(this.mnuRedirect, "mnuRedirect");
            this.mnuRedirect.Click += new System.EventHandler(this.btnRedirect_Click);
            // 
            // mnuForward
            // 
            this.mnuForward.MergeIndex = 21;
            this.mnuForward.Name = "mnuForward";
            resources.ApplyResources(this.mnuForward, "mnuForward");
            this.mnuForward.Click += new System.EventHandler(this.btnFwd_Click);
            // 
            // mnuVoiceMail
            // 
            this.mnuVoiceMail.MergeIndex = 23;
            this.mnuVoiceMail.Name = "mnuVoiceMail";
            resources.ApplyResources(this.mnuVoiceMail, "mnuVoiceMail");
            this.mnuVoiceMail.Click += new System.EventHandler(this.btnVoiceMail_Click);
            // 
            // mnuDND
            // 
            this.mnuDND.MergeIndex = 22;
            this.mnuDND.Name = "mnuDND";
            resources.ApplyResources(this.mnuDND, "mnuDND");
            this.mnuDND.Click += new System.EventHandler(this.btnDND_Click);
            // 
            // mnuCustMsg
            // 
            this.mnuCustMsg.Name = "mnuCustMsg";
            resources.ApplyResources(this.mnuCustMsg, "mnuCustMsg");
            this.mnuCustMsg.Click += new System.EventHandler(this.btnCustMsg_Click);
            // 
            // mnuMusic
            // 
            this.mnuMusic.Name = "mnuMusic";
            resources.ApplyResources(this.mnuMusic, "mnuMusic");
            this.mnuMusic.Click += new System.EventHandler(this.btnMusic_Click);
            // 
            // mnuCBReq
            // 
            this.mnuCBReq.Name = "mnuCBReq";
            resources.ApplyResources(this.mnuCBReq, "mnuCBReq");
            this.mnuCBReq.Click += new System.EventHandler(this.btnCBReq_Click);
            // 
            // mnuAutoCB
            // 
            this.mnuAutoCB.Name = "mnuAutoCB";
            resources.ApplyResources(this.mnuAutoCB, "mnuAutoCB");
            this.mnuAutoCB.Click += new System.EventHandler(this.btnAutoCB_Click);
            // 
            // mnuAutoRedial
            // 
            this.mnuAutoRedial.Name = "mnuAutoRedial";
            resources.ApplyResources(this.mnuAutoRedial, "mnuAutoRedial");
            this.mnuAutoRedial.Click += new System.EventHandler(this.btnAutoRedial_Click);
            // 
            // mnuOtherGrp
            // 
            this.mnuOtherGrp.MergeIndex = 17;
            this.mnuOtherGrp.Name = "mnuOtherGrp";
            resources.ApplyResources(this.mnuOtherGrp, "mnuOtherGrp");
            this.mnuOtherGrp.Click += new System.EventHandler(this.btnOtherGrp_Click);
            // 
            // mnuNote
            // 
            this.mnuNote.MergeIndex = 24;
            this.mnuNote.Name = "mnuNote";
            resources.ApplyResources(this.mnuNote, "mnuNote");
            this.mnuNote.Click += new System.EventHandler(this.btnNote_Click);
            // 
            // mnuPhoneMsg
            // 
            this.mnuPhoneMsg.MergeIndex = 8;
            this.mnuPhoneMsg.Name = "mnuPhoneMsg";
            resources.ApplyResources(this.mnuPhoneMsg, "mnuPhoneMsg");
            this.mnuPhoneMsg.Click += new System.EventHandler(this.btnPhoneMsg_Click);
            // 
            // mnuVideo
            // 
            this.mnuVideo.Name = "mnuVideo";
            resources.ApplyResources(this.mnuVideo, "mnuVideo");
            this.mnuVideo.Click += new System.EventHandler(this.btnVideo_Click);
            // 
            // mnuWhiteboard
            // 
            this.mnuWhiteboard.Name = "mnuWhiteboard";
            resources.ApplyResources(this.mnuWhiteboard, "mnuWhiteboard");
            this.mnuWhiteboard.Click += new System.EventHandler(this.btnWhiteboard_Click);
            // 
            // mnuSharing
            // 
            this.mnuSharing.Name = "mnuSharing";
            resources.ApplyResources(this.mnuSharing, "mnuSharing");
            this.mnuSharing.Click += new System.EventHandler(this.btnShare_Click);
            // 
            // mnuChat
            // 
            this.mnuChat.Name = "mnuChat";
            resources.ApplyResources(this.mnuChat, "mnuChat");
            this.mnuChat.Click += new System.EventHandler(this.btnChat_Click);
            // 
            // mnuDataConf
            // 
            this.mnuDataConf.Name = "mnuDataConf";
            resources.ApplyResources(this.mnuDataConf, "mnuDataConf");
            this.mnuDataConf.Click += new System.EventHandler(this.btnDataConf_Click);
            // 
            // mnuFtp
            // 
            this.mnuFtp.Name = "mnuFtp";
            resources.ApplyResources(this.mnuFtp, "mnuFtp");
            this.mnuFtp.Click += new System.EventHandler(this.btnFTP_Click);
            // 
            // mnuSwitch
            // 
            this.mnuSwitch.Name = "mnuSwitch";
            resources.ApplyResources(this.mnuSwitch, "mnuSwitch");
            this.mnuSwitch.Click += new System.EventHandler(this.btnSwitch_Click);
            // 
            // mnuHead
            // 
            this.mnuHead.Name = "mnuHead";
            resources.ApplyResources(this.mnuHead, "mnuHead");
            this.mnuHead.Click += new System.EventHandler(this.btnHead_Click);
            // 
            // mnuCustomWindow
            // 
            this.mnuCustomWindow.Name = "mnuCustomWindow";
            resources.ApplyResources(this.mnuCustomWindow, "mnuCustomWindow");
            this.mnuCustomWindow.Click += new System.EventHandler(this.btnCustomWindow_Click);
            // 
            // mnuXLMeeting
            // 
            this.mnuXLMeeting.Name = "mnuXLMeeting";
            resources.ApplyResources(this.mnuXLMeeting, "mnuXLMeeting");
            this.mnuXLMeeting.Click += new System.EventHandler(this.btnXLMeeting_Click);
            // 
            // mnuIM
            // 
            this.mnuIM.Name = "mnuIM";
            resources.ApplyResources(this.mnuIM, "mnuIM");
            this.mnuIM.Click += new System.EventHandler(this.btnIM_Click);
            // 
            // btnCustomWindow
            // 
            this.btnCustomWindow.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnCustomWindow, "btnCustomWindow");
            this.btnCustomWindow.Name = "btnCustomWindow";
            this.btnCustomWindow.Click += new System.EventHandler(this.btnCustomWindow_Click);
            this.btnCustomWindow.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnCustomWindow.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnCustomWindow.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnCustomWindow.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnAutoRedial
            // 
            this.btnAutoRedial.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnAutoRedial, "btnAutoRedial");
            this.btnAutoRedial.Name = "btnAutoRedial";
            this.btnAutoRedial.Click += new System.EventHandler(this.btnAutoRedial_Click);
            this.btnAutoRedial.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnAutoRedial.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnAutoRedial.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnAutoRedial.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnWhiteboard
            // 
            resources.ApplyResources(this.btnWhiteboard, "btnWhiteboard");
            this.btnWhiteboard.Name = "btnWhiteboard";
            this.btnWhiteboard.Click += new System.EventHandler(this.btnWhiteboard_Click);
            this.btnWhiteboard.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnWhiteboard.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnWhiteboard.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnWhiteboard.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnShare
            // 
            resources.ApplyResources(this.btnShare, "btnShare");
            this.btnShare.Name = "btnShare";
            this.btnShare.Click += new System.EventHandler(this.btnShare_Click);
            this.btnShare.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnShare.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnShare.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnShare.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnChat
            // 
            resources.ApplyResources(this.btnChat, "btnChat");
            this.btnChat.Name = "btnChat";
            this.btnChat.Click += new System.EventHandler(this.btnChat_Click);
            this.btnChat.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnChat.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnChat.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnChat.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // btnFTP
            // 
            resources.ApplyResources(this.btnFTP, "btnFTP");
            this.btnFTP.Name = "btnFTP";
            this.btnFTP.Click += new System.EventHandler(this.btnFTP_Click);
            this.btnFTP.EnabledChanged += new System.EventHandler(this.ToolStripButton_EnabledChanged);
            this.btnFTP.MouseEnter += new System.EventHandler(this.ToolStripButton_MouseEnter);
            this.btnFTP.MouseLeave += new System.EventHandler(this.ToolStripButton_MouseLeave);
            this.btnFTP.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolStripButton_MouseUp);
            // 
            // pnlPresence
            // 
            this.pnlPresence.BackgroundStyle.GradientAngle = 45;
            this.pnlPresence.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.LinearGradient;
            this.pnlPresence.Controls.Add(this.lblDropdown);
            this.pnlPresence.Controls.Add(this.picProfile);
            this.pnlPresence.Controls.Add(this.pnlPresenceButton);
            this.pnlPresence.Controls.Add(this.lblName);
            this.pnlPresence.Controls.Add(this.lblPresence);
            resources.ApplyResources(this.pnlPresence, "pnlPresence");
            this.pnlPresence.Name = "pnlPresence";
            this.pnlPresence.CursorChanged += new System.EventHandler(this.panel_CursorChanged);
            this.pnlPresence.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseDoubleClick);
            this.pnlPresence.MouseDown += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseDown);
            this.pnlPresence.MouseLeave += new System.EventHandler(this.elRichPanel1_MouseLeave);
            this.pnlPresence.MouseMove += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseMove);
            this.pnlPresence.MouseUp += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseUp);
            // 
            // lblDropdown
            // 
            resources.ApplyResources(this.lblDropdown, "lblDropdown");
            this.lblDropdown.Name = "lblDropdown";
            // 
            // picProfile
            // 
            this.picProfile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.picProfile, "picProfile");
            this.picProfile.Name = "picProfile";
            this.picProfile.TabStop = false;
            // 
            // pnlPresenceButton
            // 
            this.pnlPresenceButton.BackgroundStyle.GradientAngle = 45;
            this.pnlPresenceButton.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.LinearGradient;
            this.pnlPresenceButton.BackgroundStyle.SolidColor = System.Drawing.Color.LightGray;
            this.pnlPresenceButton.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlPresenceButton.Controls.Add(this.tsPresence);
            resources.ApplyResources(this.pnlPresenceButton, "pnlPresenceButton");
            this.pnlPresenceButton.Name = "pnlPresenceButton";
            this.pnlPresenceButton.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
            // 
            // tsPresence
            // 
            this.tsPresence.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tsPresence, "tsPresence");
            this.tsPresence.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsPresence.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.tsPresence.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPresence});
            this.tsPresence.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.tsPresence.Name = "tsPresence";
            // 
            // btnPresence
            // 
            resources.ApplyResources(this.btnPresence, "btnPresence");
            this.btnPresence.BackColor = System.Drawing.Color.Transparent;
            this.btnPresence.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPresence.ForeColor = System.Drawing.Color.Transparent;
            this.btnPresence.Margin = new System.Windows.Forms.Padding(0);
            this.btnPresence.Name = "btnPresence";
            this.btnPresence.MouseDown += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseDown);
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.BackColor = System.Drawing.Color.Transparent;
            this.lblName.ForeColor = System.Drawing.Color.LightGray;
            this.lblName.Name = "lblName";
            this.lblName.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseDoubleClick);
            this.lblName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseDown);
            this.lblName.MouseLeave += new System.EventHandler(this.elRichPanel1_MouseLeave);
            this.lblName.MouseMove += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseMove);
            this.lblName.MouseUp += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseUp);
            // 
            // lblPresence
            // 
            resources.ApplyResources(this.lblPresence, "lblPresence");
            this.lblPresence.ForeColor = System.Drawing.Color.LightGray;
            this.lblPresence.Name = "lblPresence";
            this.lblPresence.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseDoubleClick);
            this.lblPresence.MouseDown += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseDown);
            this.lblPresence.MouseLeave += new System.EventHandler(this.elRichPanel1_MouseLeave);
            this.lblPresence.MouseMove += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseMove);
            this.lblPresence.MouseUp += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseUp);
            // 
            // pnlMenu
            // 
            this.pnlMenu.BackgroundStyle.GradientAngle = 45;
            this.pnlMenu.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.LinearGradient;
            this.pnlMenu.Controls.Add(this.menuStrip1);
            resources.ApplyResources(this.pnlMenu, "pnlMenu");
            this.pnlMenu.Name = "pnlMenu";
            this.pnlMenu.CursorChanged += new System.EventHandler(this.panel_CursorChanged);
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuView,
            this.mnuTools,
            this.mnuWindow,
            this.mnuLinks,
            this.mnuHelp,
            this.mnuDebug});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExit});
            this.mnuFile.Name = "mnuFile";
            resources.ApplyResources(this.mnuFile, "mnuFile");
            // 
            // mnuExit
            // 
            resources.ApplyResources(this.mnuExit, "mnuExit");
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuView
            // 
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFull,
            this.mnuToolbar,
            this.mnuCompact,
            this.mnuSpeedSort,
            this.mnuBlfSort});
            this.mnuView.Name = "mnuView";
            resources.ApplyResources(this.mnuView, "mnuView");
            this.mnuView.Click += new System.EventHandler(this.mnuView_Click);
            // 
            // mnuFull
            // 
            this.mnuFull.Checked = true;
            this.mnuFull.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuFull.Name = "mnuFull";
            resources.ApplyResources(this.mnuFull, "mnuFull");
            // 
            // mnuToolbar
            // 
            this.mnuToolbar.Name = "mnuToolbar";
            resources.ApplyResources(this.mnuToolbar, "mnuToolbar");
            this.mnuToolbar.Click += new System.EventHandler(this.mnuToolbar_Click);
            // 
            // mnuCompact
            // 
            this.mnuCompact.Name = "mnuCompact";
            resources.ApplyResources(this.mnuCompact, "mnuCompact");
            this.mnuCompact.Click += new System.EventHandler(this.mnuCompact_Click);
            // 
            // mnuSpeedSort
            // 
            this.mnuSpeedSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSpeedFirst,
            this.mnuSpeedLast,
            this.mnuSpeedDnD});
            this.mnuSpeedSort.Name = "mnuSpeedSort";
            resources.ApplyResources(this.mnuSpeedSort, "mnuSpeedSort");
            // 
            // mnuSpeedFirst
            // 
            this.mnuSpeedFirst.Name = "mnuSpeedFirst";
            resources.ApplyResources(this.mnuSpeedFirst, "mnuSpeedFirst");
            this.mnuSpeedFirst.Click += new System.EventHandler(this.mnuSpeedFirst_Click);
            // 
            // mnuSpeedLast
            // 
            this.mnuSpeedLast.Name = "mnuSpeedLast";
            resources.ApplyResources(this.mnuSpeedLast, "mnuSpeedLast");
            this.mnuSpeedLast.Click += new System.EventHandler(this.mnuSpeedLast_Click);
            // 
            // mnuSpeedDnD
            // 
            this.mnuSpeedDnD.Name = "mnuSpeedDnD";
            resources.ApplyResources(this.mnuSpeedDnD, "mnuSpeedDnD");
            this.mnuSpeedDnD.Click += new System.EventHandler(this.mnuSpeedDnD_Click);
            // 
            // mnuBlfSort
            // 
            this.mnuBlfSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSortExt,
            this.mnuSortByName,
            this.mnuSortByDnD});
            this.mnuBlfSort.Name = "mnuBlfSort";
            resources.ApplyResources(this.mnuBlfSort, "mnuBlfSort");
            // 
            // mnuSortExt
            // 
            this.mnuSortExt.Name = "mnuSortExt";
            resources.ApplyResources(this.mnuSortExt, "mnuSortExt");
            this.mnuSortExt.Click += new System.EventHandler(this.mnuSortExt_Click);
            // 
            // mnuSortByName
            // 
            this.mnuSortByName.Name = "mnuSortByName";
            resources.ApplyResources(this.mnuSortByName, "mnuSortByName");
            this.mnuSortByName.Click += new System.EventHandler(this.mnuSortByName_Click);
            // 
            // mnuSortByDnD
            // 
            this.mnuSortByDnD.Name = "mnuSortByDnD";
            resources.ApplyResources(this.mnuSortByDnD, "mnuSortByDnD");
            this.mnuSortByDnD.Click += new System.EventHandler(this.mnuSortByDnD_Click);
            // 
            // mnuTools
            // 
            this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuPrefs,
            this.mnuVolume,
            this.mnuConfig,
            this.mnuProfiles,
            this.mnuColorSelection,
            this.mnuRingGrp});
            this.mnuTools.Name = "mnuTools";
            resources.ApplyResources(this.mnuTools, "mnuTools");
            this.mnuTools.Click += new System.EventHandler(this.mnuTools_Click);
            // 
            // mnuPrefs
            // 
            resources.ApplyResources(this.mnuPrefs, "mnuPrefs");
            this.mnuPrefs.Name = "mnuPrefs";
            this.mnuPrefs.Click += new System.EventHandler(this.mnuPrefs_Click);
            // 
            // mnuVolume
            // 
            this.mnuVolume.Name = "mnuVolume";
            resources.ApplyResources(this.mnuVolume, "mnuVolume");
            this.mnuVolume.Click += new System.EventHandler(this.mnuVolume_Click);
            // 
            // mnuConfig
            // 
            this.mnuConfig.Name = "mnuConfig";
            resources.ApplyResources(this.mnuConfig, "mnuConfig");
            this.mnuConfig.Click += new System.EventHandler(this.mnuConfig_Click);
            // 
            // mnuProfiles
            // 
            this.mnuProfiles.Name = "mnuProfiles";
            resources.ApplyResources(this.mnuProfiles, "mnuProfiles");
            this.mnuProfiles.Click += new System.EventHandler(this.mnuProfiles_Click);
            // 
            // mnuColorSelection
            // 
            this.mnuColorSelection.Name = "mnuColorSelection";
            resources.ApplyResources(this.mnuColorSelection, "mnuColorSelection");
            this.mnuColorSelection.Click += new System.EventHandler(this.mnuColorSelection_Click);
            // 
            // mnuRingGrp
            // 
            this.mnuRingGrp.Name = "mnuRingGrp";
            resources.ApplyResources(this.mnuRingGrp, "mnuRingGrp");
            this.mnuRingGrp.Click += new System.EventHandler(this.mnuRingGrp_Click);
            // 
            // mnuWindow
            // 
            this.mnuWindow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCallLog,
            this.mnuDir,
            this.mnuVoicemailMessages,
            this.mnuAbandonedCalls,
            this.mnuPhone,
            this.mnuAgentMon,
            this.mnuQueueMon,
            this.mnuDialpad});
            this.mnuWindow.Name = "mnuWindow";
            resources.ApplyResources(this.mnuWindow, "mnuWindow");
            this.mnuWindow.DropDownOpening += new System.EventHandler(this.mnuWindow_DropDownOpening);
            // 
            // mnuCallLog
            // 
            resources.ApplyResources(this.mnuCallLog, "mnuCallLog");
            this.mnuCallLog.Name = "mnuCallLog";
            this.mnuCallLog.Click += new System.EventHandler(this.mnuCallLog_Click);
            // 
            // mnuDir
            // 
            resources.ApplyResources(this.mnuDir, "mnuDir");
            this.mnuDir.Name = "mnuDir";
            this.mnuDir.Click += new System.EventHandler(this.mnuDir_Click);
            // 
            // mnuVoicemailMessages
            // 
            resources.ApplyResources(this.mnuVoicemailMessages, "mnuVoicemailMessages");
            this.mnuVoicemailMessages.Name = "mnuVoicemailMessages";
            this.mnuVoicemailMessages.Click += new System.EventHandler(this.mnuVoicemailMessages_Click);
            // 
            // mnuAbandonedCalls
            // 
            resources.ApplyResources(this.mnuAbandonedCalls, "mnuAbandonedCalls");
            this.mnuAbandonedCalls.Name = "mnuAbandonedCalls";
            this.mnuAbandonedCalls.Click += new System.EventHandler(this.mnuAbandonedCalls_Click);
            // 
            // mnuPhone
            // 
            this.mnuPhone.Name = "mnuPhone";
            resources.ApplyResources(this.mnuPhone, "mnuPhone");
            this.mnuPhone.Click += new System.EventHandler(this.mnuPhone_Click);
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
            // mnuDialpad
            // 
            this.mnuDialpad.Name = "mnuDialpad";
            resources.ApplyResources(this.mnuDialpad, "mnuDialpad");
            this.mnuDialpad.Click += new System.EventHandler(this.mnuDialpad_Click);
            // 
            // mnuLinks
            // 
            resources.ApplyResources(this.mnuLinks, "mnuLinks");
            this.mnuLinks.Name = "mnuLinks";
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHlpContents,
            this.mnuHlpAbout,
            this.mnuCheckForUpdates});
            this.mnuHelp.Name = "mnuHelp";
            resources.ApplyResources(this.mnuHelp, "mnuHelp");
            // 
            // mnuHlpContents
            // 
            resources.ApplyResources(this.mnuHlpContents, "mnuHlpContents");
            this.mnuHlpContents.Name = "mnuHlpContents";
            this.mnuHlpContents.Click += new System.EventHandler(this.mnuHlpContents_Click);
            // 
            // mnuHlpAbout
            // 
            this.mnuHlpAbout.Name = "mnuHlpAbout";
            resources.ApplyResources(this.mnuHlpAbout, "mnuHlpAbout");
            this.mnuHlpAbout.Click += new System.EventHandler(this.mnuHlpAbout_Click);
            // 
            // mnuCheckForUpdates
            // 
            resources.ApplyResources(this.mnuCheckForUpdates, "mnuCheckForUpdates");
            this.mnuCheckForUpdates.Name = "mnuCheckForUpdates";
            this.mnuCheckForUpdates.Tag = "false";
            this.mnuCheckForUpdates.Click += new System.EventHandler(this.mnuCheckForUpdates_Click);
            // 
            // mnuDebug
            // 
            this.mnuDebug.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDebugHide,
            this.mnuBlfClassic,
            this.mnuBlfProfile,
            this.mnuBlfSmall,
            this.mnuPresenceAnimation,
            this.mnuChangeColor,
            this.mnuLogForm,
            this.mnuSuspend,
            this.mnuResume});
            this.mnuDebug.Name = "mnuDebug";
            resources.ApplyResources(this.mnuDebug, "mnuDebug");
            // 
            // mnuDebugHide
            // 
            this.mnuDebugHide.Name = "mnuDebugHide";
            resources.ApplyResources(this.mnuDebugHide, "mnuDebugHide");
            this.mnuDebugHide.Click += new System.EventHandler(this.mnuDebugHide_Click);
            // 
            // mnuBlfClassic
            // 
            this.mnuBlfClassic.CheckOnClick = true;
            this.mnuBlfClassic.Name = "mnuBlfClassic";
            resources.ApplyResources(this.mnuBlfClassic, "mnuBlfClassic");
            this.mnuBlfClassic.Click += new System.EventHandler(this.mnuBlfClassic_Click);
            // 
            // mnuBlfProfile
            // 
            this.mnuBlfProfile.CheckOnClick = true;
            this.mnuBlfProfile.Name = "mnuBlfProfile";
            resources.ApplyResources(this.mnuBlfProfile, "mnuBlfProfile");
            this.mnuBlfProfile.Click += new System.EventHandler(this.mnuBlfProfile_Click);
            // 
            // mnuBlfSmall
            // 
            this.mnuBlfSmall.CheckOnClick = true;
            this.mnuBlfSmall.Name = "mnuBlfSmall";
            resources.ApplyResources(this.mnuBlfSmall, "mnuBlfSmall");
            this.mnuBlfSmall.Click += new System.EventHandler(this.mnuBlfSmall_Click);
            // 
            // mnuPresenceAnimation
            // 
            this.mnuPresenceAnimation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuBurst,
            this.mnuWipe});
            this.mnuPresenceAnimation.Name = "mnuPresenceAnimation";
            resources.ApplyResources(this.mnuPresenceAnimation, "mnuPresenceAnimation");
            // 
            // mnuBurst
            // 
            this.mnuBurst.CheckOnClick = true;
            this.mnuBurst.Name = "mnuBurst";
            resources.ApplyResources(this.mnuBurst, "mnuBurst");
            this.mnuBurst.Click += new System.EventHandler(this.mnuBurst_Click);
            // 
            // mnuWipe
            // 
            this.mnuWipe.CheckOnClick = true;
            this.mnuWipe.Name = "mnuWipe";
            resources.ApplyResources(this.mnuWipe, "mnuWipe");
            this.mnuWipe.Click += new System.EventHandler(this.mnuWipe_Click);
            // 
            // mnuChangeColor
            // 
            this.mnuChangeColor.Name = "mnuChangeColor";
            resources.ApplyResources(this.mnuChangeColor, "mnuChangeColor");
            this.mnuChangeColor.Click += new System.EventHandler(this.mnuChangeColor_Click);
            // 
            // mnuLogForm
            // 
            this.mnuLogForm.Name = "mnuLogForm";
            resources.ApplyResources(this.mnuLogForm, "mnuLogForm");
            this.mnuLogForm.Click += new System.EventHandler(this.mnuLogForm_Click);
            // 
            // mnuSuspend
            // 
            this.mnuSuspend.Name = "mnuSuspend";
            resources.ApplyResources(this.mnuSuspend, "mnuSuspend");
            this.mnuSuspend.Click += new System.EventHandler(this.mnuSuspend_Click);
            // 
            // mnuResume
            // 
            this.mnuResume.Name = "mnuResume";
            resources.ApplyResources(this.mnuResume, "mnuResume");
            this.mnuResume.Click += new System.EventHandler(this.mnuResume_Click);
            // 
            // pnlHeaderButtons
            // 
            resources.ApplyResources(this.pnlHeaderButtons, "pnlHeaderButtons");
            this.pnlHeaderButtons.BackgroundStyle.GradientAngle = 45;
            this.pnlHeaderButtons.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.LinearGradient;
            this.pnlHeaderButtons.Controls.Add(this.btnClose);
            this.pnlHeaderButtons.Controls.Add(this.btnMinimize);
            this.pnlHeaderButtons.Controls.Add(this.btnMaximize);
            this.pnlHeaderButtons.Controls.Add(this.btnResize);
            this.pnlHeaderButtons.Name = "pnlHeaderButtons";
            this.pnlHeaderButtons.CursorChanged += new System.EventHandler(this.panel_CursorChanged);
            this.pnlHeaderButtons.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseDoubleClick);
            this.pnlHeaderButtons.MouseDown += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseDown);
            this.pnlHeaderButtons.MouseLeave += new System.EventHandler(this.elRichPanel1_MouseLeave);
            this.pnlHeaderButtons.MouseMove += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseMove);
            this.pnlHeaderButtons.MouseUp += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseUp);
            // 
            // btnClose
            // 
            this.btnClose.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.btnClose.BackgroundStyle.SolidColor = System.Drawing.Color.White;
            this.btnClose.BorderStyle.BorderShape.BottomLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Rectangle;
            this.btnClose.BorderStyle.BorderShape.BottomRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Rectangle;
            this.btnClose.BorderStyle.BorderShape.TopLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Rectangle;
            this.btnClose.BorderStyle.BorderShape.TopRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Rectangle;
            this.btnClose.BorderStyle.BorderColor = System.Drawing.Color.White;
            this.btnClose.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnClose.ForegroundImageStyle.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.btnClose.ForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnClose.ForegroundImageStyle.ImageSize = new System.Drawing.Size(16, 16);
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.TabStop = false;
            this.btnClose.TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnMinimize
            // 
            this.btnMinimize.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.btnMinimize.BackgroundStyle.SolidColor = System.Drawing.Color.White;
            this.btnMinimize.BorderStyle.BorderShape.BottomLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Rectangle;
            this.btnMinimize.BorderStyle.BorderShape.BottomRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Rectangle;
            this.btnMinimize.BorderStyle.BorderShape.TopLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Rectangle;
            this.btnMinimize.BorderStyle.BorderShape.TopRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Rectangle;
            this.btnMinimize.BorderStyle.BorderColor = System.Drawing.Color.White;
            this.btnMinimize.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnMinimize.ForegroundImageStyle.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image1")));
            this.btnMinimize.ForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnMinimize.ForegroundImageStyle.ImageSize = new System.Drawing.Size(16, 16);
            resources.ApplyResources(this.btnMinimize, "btnMinimize");
            this.btnMinimize.Name = "btnMinimize";
            this.btnMinimize.TabStop = false;
            this.btnMinimize.TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnMinimize.Click += new System.EventHandler(this.btnMinimize_Click);
            // 
            // btnMaximize
            // 
            this.btnMaximize.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.btnMaximize.BackgroundStyle.SolidColor = System.Drawing.Color.White;
            this.btnMaximize.BorderStyle.BorderShape.BottomLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Rectangle;
            this.btnMaximize.BorderStyle.BorderShape.BottomRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Rectangle;
            this.btnMaximize.BorderStyle.BorderShape.TopLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Rectangle;
            this.btnMaximize.BorderStyle.BorderShape.TopRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Rectangle;
            this.btnMaximize.BorderStyle.BorderColor = System.Drawing.Color.White;
            this.btnMaximize.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnMaximize.ForegroundImageStyle.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image2")));
            this.btnMaximize.ForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnMaximize.ForegroundImageStyle.ImageSize = new System.Drawing.Size(16, 16);
            resources.ApplyResources(this.btnMaximize, "btnMaximize");
            this.btnMaximize.Name = "btnMaximize";
            this.btnMaximize.TabStop = false;
            this.btnMaximize.TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnMaximize.Click += new System.EventHandler(this.btnResize_Click);
            // 
            // btnResize
            // 
            this.btnResize.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.btnResize.BackgroundStyle.SolidColor = System.Drawing.Color.White;
            this.btnResize.BorderStyle.BorderShape.BottomLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Rectangle;
            this.btnResize.BorderStyle.BorderShape.BottomRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Rectangle;
            this.btnResize.BorderStyle.BorderShape.TopLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Rectangle;
            this.btnResize.BorderStyle.BorderShape.TopRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Rectangle;
            this.btnResize.BorderStyle.BorderColor = System.Drawing.Color.White;
            this.btnResize.ForegroundImageStyle.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image3")));
            this.btnResize.ForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnResize.ForegroundImageStyle.ImageSize = new System.Drawing.Size(16, 16);
            resources.ApplyResources(this.btnResize, "btnResize");
            this.btnResize.Name = "btnResize";
            this.btnResize.TabStop = false;
            this.btnResize.TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnResize.Click += new System.EventHandler(this.btnResize_Click);
            // 
            // tmrTrialPeriod
            // 
            this.tmrTrialPeriod.Interval = 60000;
            this.tmrTrialPeriod.Tick += new System.EventHandler(this.tmrTrialPeriod_Tick);
            // 
            // tmrClipboard
            // 
            this.tmrClipboard.Interval = 60000;
            this.tmrClipboard.Tick += new System.EventHandler(this.tmrClipboard_Tick);
            // 
            // tmrCalls
            // 
            this.tmrCalls.Interval = 1000;
            this.tmrCalls.Tick += new System.EventHandler(this.tmrCalls_Tick);
            // 
            // tmrDelay
            // 
            this.tmrDelay.Interval = 3000;
            this.tmrDelay.Tick += new System.EventHandler(this.tmrDelay_Tick);
            // 
            // cmAction
            // 
            this.cmAction.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmDial,
            this.cmDialAlt,
            this.cmVoiceMail,
            this.menuItem2,
            this.cmTransfer,
            this.cmXfrAlt,
            this.cmConf,
            this.menuItem3,
            this.cmVoiceOver,
            this.cmCamp,
            this.cmRedirect,
            this.cmPickup,
            this.cmStationPark,
            this.cmRetrieveParkedCall,
            this.menuItem4,
            this.cmEmail,
            this.cmQuick,
            this.cmPhoneMsg,
            this.cmIM,
            this.toolStripSeparator1,
            this.cmNote,
            this.cmClrNote,
            this.toolStripSeparator2,
            this.cmVideo,
            this.cmWhiteboard,
            this.cmShare,
            this.cmChat,
            this.cmFtp,
            this.PresenceSeparator,
            this.cmPresence,
            this.cmViewPresence,
            this.mnuRemove});
            this.cmAction.Name = "cmAction";
            resources.ApplyResources(this.cmAction, "cmAction");
            this.cmAction.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.cmAction_Closed);
            this.cmAction.Opening += new System.ComponentModel.CancelEventHandler(this.cmAction_Popup);
            // 
            // cmDial
            // 
            this.cmDial.MergeIndex = 0;
            this.cmDial.Name = "cmDial";
            resources.ApplyResources(this.cmDial, "cmDial");
            this.cmDial.Click += new System.EventHandler(this.cmDial_Click);
            // 
            // cmDialAlt
            // 
            this.cmDialAlt.Name = "cmDialAlt";
            resources.ApplyResources(this.cmDialAlt, "cmDialAlt");
            this.cmDialAlt.Tag = "Dial Alternate";
            // 
            // cmVoiceMail
            // 
            this.cmVoiceMail.MergeIndex = 1;
            this.cmVoiceMail.Name = "cmVoiceMail";
            resources.ApplyResources(this.cmVoiceMail, "cmVoiceMail");
            this.cmVoiceMail.Click += new System.EventHandler(this.cmVoiceMail_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.MergeIndex = 2;
            this.menuItem2.Name = "menuItem2";
            resources.ApplyResources(this.menuItem2, "menuItem2");
            // 
            // cmTransfer
            // 
            this.cmTransfer.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmXfrSup,
            this.cmXfrBlind});
            this.cmTransfer.MergeIndex = 3;
            this.cmTransfer.Name = "cmTransfer";
            resources.ApplyResources(this.cmTransfer, "cmTransfer");
            // 
            // cmXfrSup
            // 
            this.cmXfrSup.MergeIndex = 0;
            this.cmXfrSup.Name = "cmXfrSup";
            resources.ApplyResources(this.cmXfrSup, "cmXfrSup");
            this.cmXfrSup.Click += new System.EventHandler(this.cmXfrSup_Click);
            // 
            // cmXfrBlind
            // 
            this.cmXfrBlind.MergeIndex = 1;
            this.cmXfrBlind.Name = "cmXfrBlind";
            resources.ApplyResources(this.cmXfrBlind, "cmXfrBlind");
            this.cmXfrBlind.Click += new System.EventHandler(this.cmXfrBlind_Click);
            // 
            // cmXfrAlt
            // 
            this.cmXfrAlt.Name = "cmXfrAlt";
            resources.ApplyResources(this.cmXfrAlt, "cmXfrAlt");
            this.cmXfrAlt.Tag = "Transfer Alternate";
            // 
            // cmConf
            // 
            this.cmConf.MergeIndex = 4;
            this.cmConf.Name = "cmConf";
            resources.ApplyResources(this.cmConf, "cmConf");
            this.cmConf.Click += new System.EventHandler(this.cmConf_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.MergeIndex = 5;
            this.menuItem3.Name = "menuItem3";
            resources.ApplyResources(this.menuItem3, "menuItem3");
            // 
            // cmVoiceOver
            // 
            this.cmVoiceOver.MergeIndex = 6;
            this.cmVoiceOver.Name = "cmVoiceOver";
            resources.ApplyResources(this.cmVoiceOver, "cmVoiceOver");
            this.cmVoiceOver.Click += new System.EventHandler(this.cmVoiceOver_Click);
            // 
            // cmCamp
            // 
            this.cmCamp.MergeIndex = 7;
            this.cmCamp.Name = "cmCamp";
            resources.ApplyResources(this.cmCamp, "cmCamp");
            this.cmCamp.Click += new System.EventHandler(this.cmCamp_Click);
            // 
            // cmRedirect
            // 
            this.cmRedirect.MergeIndex = 8;
            this.cmRedirect.Name = "cmRedirect";
            resources.ApplyResources(this.cmRedirect, "cmRedirect");
            this.cmRedirect.Click += new System.EventHandler(this.cmRedirect_Click);
            // 
            // cmPickup
            // 
            this.cmPickup.MergeIndex = 9;
            this.cmPickup.Name = "cmPickup";
            resources.ApplyResources(this.cmPickup, "cmPickup");
            this.cmPickup.Click += new System.EventHandler(this.cmPickup_Click);
            // 
            // cmStationPark
            // 
            this.cmStationPark.Name = "cmStationPark";
            resources.ApplyResources(this.cmStationPark, "cmStationPark");
            this.cmStationPark.Click += new System.EventHandler(this.cmStationPark_Click);
            // 
            // cmRetrieveParkedCall
            // 
            this.cmRetrieveParkedCall.Name = "cmRetrieveParkedCall";
            resources.ApplyResources(this.cmRetrieveParkedCall, "cmRetrieveParkedCall");
            this.cmRetrieveParkedCall.Click += new System.EventHandler(this.cmRetrieveParkedCall_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.MergeIndex = 10;
            this.menuItem4.Name = "menuItem4";
            resources.ApplyResources(this.menuItem4, "menuItem4");
            // 
            // cmEmail
            // 
            this.cmEmail.MergeIndex = 11;
            this.cmEmail.Name = "cmEmail";
            resources.ApplyResources(this.cmEmail, "cmEmail");
            this.cmEmail.Click += new System.EventHandler(this.cmEmail_Click);
            // 
            // cmQuick
            // 
            this.cmQuick.MergeIndex = 12;
            this.cmQuick.Name = "cmQuick";
            resources.ApplyResources(this.cmQuick, "cmQuick");
            this.cmQuick.Click += new System.EventHandler(this.cmQuick_Click);
            // 
            // cmPhoneMsg
            // 
            this.cmPhoneMsg.MergeIndex = 13;
            this.cmPhoneMsg.Name = "cmPhoneMsg";
            resources.ApplyResources(this.cmPhoneMsg, "cmPhoneMsg");
            this.cmPhoneMsg.Click += new System.EventHandler(this.cmPhoneMsg_Click);
            // 
            // cmIM
            // 
            this.cmIM.Name = "cmIM";
            resources.ApplyResources(this.cmIM, "cmIM");
            this.cmIM.Click += new System.EventHandler(this.cmIM_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // cmNote
            // 
            this.cmNote.MergeIndex = 14;
            this.cmNote.Name = "cmNote";
            resources.ApplyResources(this.cmNote, "cmNote");
            this.cmNote.Click += new System.EventHandler(this.cmNote_Click);
            // 
            // cmClrNote
            // 
            this.cmClrNote.MergeIndex = 15;
            this.cmClrNote.Name = "cmClrNote";
            resources.ApplyResources(this.cmClrNote, "cmClrNote");
            this.cmClrNote.Click += new System.EventHandler(this.cmClrNote_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // cmVideo
            // 
            this.cmVideo.Name = "cmVideo";
            resources.ApplyResources(this.cmVideo, "cmVideo");
            this.cmVideo.Click += new System.EventHandler(this.cmVideo_Click);
            // 
            // cmWhiteboard
            // 
            this.cmWhiteboard.Name = "cmWhiteboard";
            resources.ApplyResources(this.cmWhiteboard, "cmWhiteboard");
            this.cmWhiteboard.Click += new System.EventHandler(this.cmWhiteboard_Click);
            // 
            // cmShare
            // 
            this.cmShare.Name = "cmShare";
            resources.ApplyResources(this.cmShare, "cmShare");
            this.cmShare.Click += new System.EventHandler(this.cmShare_Click);
            // 
            // cmChat
            // 
            this.cmChat.Name = "cmChat";
            resources.ApplyResources(this.cmChat, "cmChat");
            this.cmChat.Click += new System.EventHandler(this.cmChat_Click);
            // 
            // cmFtp
            // 
            this.cmFtp.Name = "cmFtp";
            resources.ApplyResources(this.cmFtp, "cmFtp");
            this.cmFtp.Click += new System.EventHandler(this.cmFtp_Click);
            // 
            // PresenceSeparator
            // 
            this.PresenceSeparator.Name = "PresenceSeparator";
            resources.ApplyResources(this.PresenceSeparator, "PresenceSeparator");
            this.PresenceSeparator.Tag = "PresenceSeparator";
            // 
            // cmPresence
            // 
            resources.ApplyResources(this.cmPresence, "cmPresence");
            this.cmPresence.Name = "cmPresence";
            this.cmPresence.Tag = "cmPresence";
            this.cmPresence.Click += new System.EventHandler(this.cmPresence_Click);
            // 
            // cmViewPresence
            // 
            this.cmViewPresence.Name = "cmViewPresence";
            resources.ApplyResources(this.cmViewPresence, "cmViewPresence");
            this.cmViewPresence.Click += new System.EventHandler(this.cmViewPresence_Click);
            // 
            // mnuRemove
            // 
            this.mnuRemove.Name = "mnuRemove";
            resources.ApplyResources(this.mnuRemove, "mnuRemove");
            this.mnuRemove.Click += new System.EventHandler(this.mnuRemove_Click);
            // 
            // tmrStatusBar
            // 
            this.tmrStatusBar.Enabled = true;
            this.tmrStatusBar.Interval = 1000;
            this.tmrStatusBar.Tick += new System.EventHandler(this.tmrStatusBar_Tick);
            // 
            // cmCalls
            // 
            this.cmCalls.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCallNote,
            this.mnuCallRemove,
            this.mnuCallRedir,
            this.mnuRedirectVM,
            this.mnuCmShow,
            this.mnuValetPark,
            this.mnuPersonalPark});
            this.cmCalls.Name = "cmCalls";
            resources.ApplyResources(this.cmCalls, "cmCalls");
            this.cmCalls.Opened += new System.EventHandler(this.cmCalls_Popup);
            // 
            // mnuCallNote
            // 
            this.mnuCallNote.MergeIndex = 0;
            this.mnuCallNote.Name = "mnuCallNote";
            resources.ApplyResources(this.mnuCallNote, "mnuCallNote");
            this.mnuCallNote.Click += new System.EventHandler(this.mnuCallNote_Click);
            // 
            // mnuCallRemove
            // 
            this.mnuCallRemove.MergeIndex = 1;
            this.mnuCallRemove.Name = "mnuCallRemove";
            resources.ApplyResources(this.mnuCallRemove, "mnuCallRemove");
            this.mnuCallRemove.Click += new System.EventHandler(this.mnuCallRemove_Click);
            // 
            // mnuCallRedir
            // 
            this.mnuCallRedir.MergeIndex = 2;
            this.mnuCallRedir.Name = "mnuCallRedir";
            resources.ApplyResources(this.mnuCallRedir, "mnuCallRedir");
            this.mnuCallRedir.Click += new System.EventHandler(this.mnuCallRedir_Click);
            // 
            // mnuRedirectVM
            // 
            this.mnuRedirectVM.Name = "mnuRedirectVM";
            resources.ApplyResources(this.mnuRedirectVM, "mnuRedirectVM");
            this.mnuRedirectVM.Click += new System.EventHandler(this.mnuRedirectVM_Click);
            // 
            // mnuCmShow
            // 
            resources.ApplyResources(this.mnuCmShow, "mnuCmShow");
            this.mnuCmShow.Name = "mnuCmShow";
            this.mnuCmShow.Click += new System.EventHandler(this.mnuCmShow_Click);
            // 
            // mnuValetPark
            // 
            this.mnuValetPark.Name = "mnuValetPark";
            resources.ApplyResources(this.mnuValetPark, "mnuValetPark");
            this.mnuValetPark.Click += new System.EventHandler(this.mnuValetPark_Click);
            // 
            // mnuPersonalPark
            // 
            this.mnuPersonalPark.Name = "mnuPersonalPark";
            resources.ApplyResources(this.mnuPersonalPark, "mnuPersonalPark");
            // 
            // tmrImStatus
            // 
            this.tmrImStatus.Interval = 1000;
            this.tmrImStatus.Tick += new System.EventHandler(this.tmrImStatus_Tick);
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
            this.ilPark.Images.SetKeyName(0, "Park.png");
            this.ilPark.Images.SetKeyName(1, "Car.bmp");
            // 
            // toolTipPark
            // 
            this.toolTipPark.IsBalloon = true;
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
            // ilAlerts
            // 
            this.ilAlerts.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilAlerts.ImageStream")));
            this.ilAlerts.TransparentColor = System.Drawing.Color.Magenta;
            this.ilAlerts.Images.SetKeyName(0, "Blank 32.bmp");
            this.ilAlerts.Images.SetKeyName(1, "Alert-Warning 32.bmp");
            // 
            // frmConsole
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(1)))));
            this.Controls.Add(this.elRichPanel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Load += new System.EventHandler(this.frmConsole_Load);
            this.SizeChanged += new System.EventHandler(this.frmConsole_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.elRichPanel1)).EndInit();
            this.elRichPanel1.ResumeLayout(false);
            this.elRichPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlBlfs)).EndInit();
            this.pnlBlfs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlCalls)).EndInit();
            this.pnlCalls.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlAllCalls)).EndInit();
            this.gbActive.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlOrbits)).EndInit();
            this.pnlOrbits.ResumeLayout(false);
            this.flpOrbits.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlStatusStrip)).EndInit();
            this.pnlStatusStrip.ResumeLayout(false);
            this.sbStatus.ResumeLayout(false);
            this.sbStatus.PerformLayout();
            this.cmRtc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlAgent)).EndInit();
            this.pnlAgent.ResumeLayout(false);
            this.pnlAgent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlAgentButton)).EndInit();
            this.pnlAgentButton.ResumeLayout(false);
            this.pnlAgentButton.PerformLayout();
            this.tsAgent.ResumeLayout(false);
            this.tsAgent.PerformLayout();
            this.cmAcd.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlButtons)).EndInit();
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            this.tsButtons.ResumeLayout(false);
            this.tsButtons.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlPresence)).EndInit();
            this.pnlPresence.ResumeLayout(false);
            this.pnlPresence.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picProfile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlPresenceButton)).EndInit();
            this.pnlPresenceButton.ResumeLayout(false);
            this.pnlPresenceButton.PerformLayout();
            this.tsPresence.ResumeLayout(false);
            this.tsPresence.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlMenu)).EndInit();
            this.pnlMenu.ResumeLayout(false);
            this.pnlMenu.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlHeaderButtons)).EndInit();
            this.pnlHeaderButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMinimize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMaximize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnResize)).EndInit();
            this.cmAction.ResumeLayout(false);
            this.cmCalls.ResumeLayout(false);
            this.cmVmActions.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
