/*
 * Main console window of a telephony client, holding the state its other members share: call and
 * BLF panel lists, ACD agent state, window geometry, timers, and hotkey and atom imports. The
 * constructors build the designer controls, switch to double-buffered user painting, and
 * optionally attach an ICtiClient and call Initialize, binding buttons only when a client is
 * present. Assigning the Client property later runs the same setup chain against the new client.
 * Read-only properties hand selected controls to outside code. The close and minimize buttons
 * drive the window directly, and minimize records its own window-state history.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CtiClientCommon;
using TorvoTix.Controls;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using VelraLin;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using TCONTROL = System.Windows.Forms.Timer;
using OS_Info;
using ClientUpdater;
using UpdaterCommon;

namespace CtiConsole
{
    public partial class frmConsole : Form, IConsoleForm
    {
        string _installerPath = string.Empty;
        /// <summary>
        /// Name of a compiled HTML Help (.chm) file.
        /// </summary>
        private const string	HELP_FILE = "PCPhone.chm";
        internal int		    checkNight;
        /// <summary>
        /// Starts null, so code that reads it has to allow for having no ACD connection.
        /// </summary>
        internal IAcdConnection	m_acdConn = null;
        /// <summary>
        /// The agent state starts at Out until something assigns a different state.
        /// </summary>
        internal ElriNia.AcdAgentStates m_acdState	= ElriNia.AcdAgentStates.Out;
        /// <summary>
        /// Fixed 32 by 32 size.
        /// </summary>
        internal System.Drawing.Size m_acdSize	= new System.Drawing.Size(32, 32);
        private Cursor	    dragCursor;
        internal DragEventHandler	DragDropHandler;
        internal DragEventHandler	DragEnterHandler;
        internal bool		exitDo = false;
        internal bool		m_clipping = false;
        /// <summary>
        /// Declared short, the same type GlobalAddAtom returns and GlobalDeleteAtom accepts.
        /// </summary>
        private short		HighlightedDialHotkeyID;
        internal ClipboardViewer	m_cbViewer = null;
        internal bool		m_destActive = false;
        /// <summary>
        /// A zero mask means no TelephonyFeatures flags are set.
        /// </summary>
        private ElriNia.TelephonyFeatures	m_lastMask = 0;
        private ICtiClient	m_client = null;
        internal bool		m_recording = false;
        internal bool		m_rtcActive = false;
        internal bool		m_sizeChanged = false;
        internal SpeedPanel	m_spdPanel = null;
        internal Button		m_tipOrbit = null;
        internal int 	minActHeight = 65;
        internal TorvoTix.Controls.CallPanel m_curPanel = null;
        private Graphics		callPanelGraphics;
        internal bool		callsScrollVisible;
        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        private SortedList		monitoredOrbits;
        internal frmDialpad	Dialpad	= null;
        private frmDebugLog LogForm;
        internal QMsgProcCls	QMsg;

        private bool		_runInstaller = false;
        /// <summary>
        /// Field initializers run before any constructor body, so this object exists even when a
        /// constructor's try block fails early.
        /// </summary>
        private OS_Info.OS_Info	osInfo	= new OS_Info.OS_Info();
        internal Bitmap		bmpCti;
        internal Bitmap		bmpRtc;
        internal Bitmap		bmpRtcA;
        internal Bitmap		bmpSoft;
        internal Bitmap		bmpWarning;
        internal Image		imgEncrypt;
        internal Image		imgRecord;
        internal Image		imgRecStop;
        internal bool		dpiGt100;
        /// <summary>
        /// CurrentDevice and CurrentSpeedDial read this list by tabBlfs.SelectedIndex, so entry i
        /// must be the panel shown on tab i; a list that is shorter than the tab count makes those
        /// getters return null.
        /// </summary>
        internal ArrayList	m_blfPanels;
        internal ArrayList	m_callPanels;
        internal Graphics		sbGraphics;
        private int			TmrClipboardPrescaler;
        /// <summary>
        /// The message event handlers start null.
        /// </summary>
        internal MessageReceivedEvent	MsgReceiveHandler = null;
        internal MessageReplyEvent		MsgReplyHandler = null;
        private Draterio.Windows.Forms.EntryLib.v1.ELStyleManager kStyleManager1;
        private Draterio.Windows.Forms.EntryLib.v1.ELRichPanel elRichPanel1;
        private Draterio.Windows.Forms.EntryLib.v1.ELPanel pnlHeaderButtons;
        private Draterio.Windows.Forms.EntryLib.v1.ELButton btnMinimize;
        private Draterio.Windows.Forms.EntryLib.v1.ELButton btnClose;
        private Draterio.Windows.Forms.EntryLib.v1.ELButton btnMaximize;
        private Draterio.Windows.Forms.EntryLib.v1.ELButton btnResize;
        private ContextMenuStrip cmCalls;
        private ToolStripMenuItem mnuCallNote;
        private ToolStripMenuItem mnuCallRemove;
        private ToolStripMenuItem mnuCallRedir;
        private ToolStripMenuItem mnuCmShow;
        private ContextMenuStrip cmRtc;
        private ToolStripMenuItem mnuRtcEnd;
        private Draterio.Windows.Forms.EntryLib.v1.ELPanel pnlMenu;
        private MenuStrip menuStrip1;
        private Draterio.Windows.Forms.EntryLib.v1.ELPanel pnlAllCalls;
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mnuView;
        private ToolStripMenuItem mnuTools;
        private ToolStripMenuItem mnuWindow;
        private ToolStripMenuItem mnuLinks;
        private ToolStripMenuItem mnuHelp;
        private ToolStripMenuItem mnuFull;
        private ToolStripMenuItem mnuToolbar;
        private ToolStripMenuItem mnuCompact;
        private ToolStripMenuItem mnuSpeedSort;
        private ToolStripMenuItem mnuSpeedFirst;
        private ToolStripMenuItem mnuSpeedLast;
        private ToolStripMenuItem mnuBlfSort;
        private ToolStripMenuItem mnuSortExt;
        private ToolStripMenuItem mnuConfig;
        private ToolStripMenuItem mnuVolume;
        private ToolStripMenuItem mnuPrefs;
        private ToolStripMenuItem mnuExit;
        private ToolStripMenuItem mnuCallLog;
        private ToolStripMenuItem mnuDir;
        private ToolStripMenuItem mnuPhone;
        private ToolStripMenuItem mnuHlpContents;
        private ToolStripMenuItem mnuHlpAbout;
        private ToolStripMenuItem mnuDebug;
        private ToolStripMenuItem mnuDebugHide;
        private Draterio.Windows.Forms.EntryLib.v1.ELPanel pnlStatusStrip;
        private StatusStrip sbStatus;
        private ToolStripStatusLabel sbpUser;
        private ToolStripStatusLabel sbpVoicemail;
        private ToolStripStatusLabel sbpForward;
        private ToolStripStatusLabel sbpMode;
        private ToolStripStatusLabel sbpDate;
        private Draterio.Windows.Forms.EntryLib.v1.ELPanel pnlPresence;
        private Draterio.Windows.Forms.EntryLib.v1.ELPanel pnlPresenceButton;
        private Label lblName;
        private Label lblPresence;
        private ToolStrip tsPresence;
        private ToolStripSplitButton btnPresence;
        private TCONTROL tmrTrialPeriod;
        private TCONTROL tmrClipboard;
        private TCONTROL tmrCalls;
        private TCONTROL tmrStatusBar;
        private TCONTROL tmrDelay;
        private TCONTROL tmrImStatus;
        private Draterio.Windows.Forms.EntryLib.v1.ELPanel pnlCalls;
        private Draterio.Windows.Forms.EntryLib.v1.ELPanel pnlOrbits;
        private FlowLayoutPanel flpOrbits;
        private ImageList ilPark;
        private Button btnValet;
        private ImageList ilValet;
        private ToolTip toolTipPark;
        private ToolStripMenuItem mnuValetPark;
        private ToolStripMenuItem mnuPersonalPark;
        private ToolStripMenuItem cmRetrieveParkedCall;
        private ToolStripMenuItem cmStationPark;
        private ToolStripMenuItem mnuVoicemailMessages;
        private ToolStripMenuItem mnuProfiles;
        private Draterio.Windows.Forms.EntryLib.v1.ELPanel pnlButtons;
        private ToolStrip tsButtons;
        private ToolStripButton btnPhoneImage;
        private ToolStripButton btnXLMeeting;
        private ToolStripDropDownButton btnMore;
        private ToolStripMenuItem mnuPhoneImage;
        private ToolStripMenuItem mnuAnswer;
        private ToolStripMenuItem mnuHold;
        private ToolStripMenuItem mnuTransfer;
        private ToolStripMenuItem mnuDrop;
        private ToolStripMenuItem mnuDial;
        private ToolStripMenuItem mnuConf;
        private ToolStripMenuItem mnuMessage;
        private ToolStripMenuItem mnuRecord;
        private ToolStripMenuItem mnuPage;
        private ToolStripMenuItem mnuPark;
        private ToolStripMenuItem mnuUnpark;
        private ToolStripMenuItem mnuNight;
        private ToolStripMenuItem mnuBarge;
        private ToolStripMenuItem mnuDirPickup;
        private ToolStripMenuItem mnuGrpPickup;
        private ToolStripMenuItem mnuRedial;
        private ToolStripMenuItem mnuVoiceOver;
        private ToolStripMenuItem mnuRedirect;
        private ToolStripMenuItem mnuForward;
        private ToolStripMenuItem mnuVoiceMail;
        private ToolStripMenuItem mnuDND;
        private ToolStripMenuItem mnuCustMsg;
        private ToolStripMenuItem mnuMusic;
        private ToolStripMenuItem mnuCBReq;
        private ToolStripMenuItem mnuAutoCB;
        private ToolStripMenuItem mnuAutoRedial;
        private ToolStripMenuItem mnuOtherGrp;
        private ToolStripMenuItem mnuNote;
        private ToolStripMenuItem mnuPhoneMsg;
        private ToolStripMenuItem mnuVideo;
        private ToolStripMenuItem mnuWhiteboard;
        private ToolStripMenuItem mnuSharing;
        private ToolStripMenuItem mnuChat;
        private ToolStripMenuItem mnuDataConf;
        private ToolStripMenuItem mnuFtp;
        private ToolStripMenuItem mnuSwitch;
        private ToolStripMenuItem mnuHead;
        private ToolStripMenuItem mnuCustomWindow;
        private ContextMenuStrip cmAction;
        private ToolStripMenuItem cmDial;
        private ToolStripMenuItem cmVoiceMail;
        private ToolStripSeparator menuItem2;
        private ToolStripMenuItem cmTransfer;
        private ToolStripMenuItem cmXfrSup;
        private ToolStripMenuItem cmXfrBlind;
        private ToolStripMenuItem cmConf;
        private ToolStripSeparator menuItem3;
        private ToolStripMenuItem cmVoiceOver;
        private ToolStripMenuItem cmCamp;
        private ToolStripMenuItem cmRedirect;
        private ToolStripMenuItem cmPickup;
        private ToolStripSeparator menuItem4;
        private ToolStripMenuItem cmEmail;
        private ToolStripMenuItem cmQuick;
        private ToolStripMenuItem cmPhoneMsg;
        private ToolStripMenuItem cmNote;
        private ToolStripMenuItem cmClrNote;
        private ToolStripMenuItem cmVideo;
        private ToolStripMenuItem cmWhiteboard;
        private ToolStripMenuItem cmShare;
        private ToolStripMenuItem cmChat;
        private ToolStripMenuItem cmFtp;
        private ToolStripSeparator PresenceSeparator;
        private ToolStripMenuItem cmPresence;
        private ToolStripMenuItem cmViewPresence;
        private System.Windows.Forms.GroupBox gbActive;
        private CallPanel cpActive;
        private Draterio.Windows.Forms.EntryLib.v1.ELPanel pnlBlfs;
        private TabControl tabBlfs;
        private IContainer components;
        private ToolStripMenuItem cmDialAlt;
        private ToolStripMenuItem mnuXLMeeting;
        private ToolStripMenuItem mnuAgentMon;
        private ToolStripMenuItem cmXfrAlt;
        private Draterio.Windows.Forms.EntryLib.v1.ELPanel pnlAgent;
        private Draterio.Windows.Forms.EntryLib.v1.ELPanel pnlAgentButton;
        private ToolStrip tsAgent;
        private Label lblAgentName;
        private Label lblAgent;
        private ToolStripSplitButton btnAcd;
        private ToolStripMenuItem mnuQueueMon;
        private ImageList ilAcd;
        private ToolStripMenuItem mnuBlfClassic;
        private ToolStripMenuItem mnuBlfProfile;
        private ToolStripMenuItem mnuBlfSmall;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem mnuSortByName;
        private ToolStripMenuItem mnuRedirectVM;
        private ToolStripMenuItem mnuSortByDnD;
        private ToolStripMenuItem mnuSpeedDnD;
        private ContextMenuStrip cmAcd;
        private ToolStripMenuItem cmLogin;
        private ToolStripMenuItem cmLogout;
        private ToolStripMenuItem cmRest;
        private ToolStripMenuItem cmWrap;
        private ToolStripMenuItem cmEmergency;
        private ToolStripButton btnVAnnounce;
        private ToolStripMenuItem mnuVAnnounce;
        private System.Windows.Forms.Label lblTitle;
        private ToolStripStatusLabel sbpLogo;
        private ToolStripMenuItem mnuChangeColor;
        private ColorDialog colorDialog1;
        private ToolStripMenuItem mnuDialpad;
        private ToolStripButton btnAns;
        private ToolStripButton btnHold;
        private ToolStripButton btnTransfer;
        private ToolStripButton btnDrop;
        private ToolStripButton btnDial;
        private TCONTROL tmrPresence;
        private ToolStripButton btnConf;
        private ToolStripButton btnDataConf;
        private ToolStripButton btnVideo;
        private ToolStripButton btnWhiteboard;
        private ToolStripButton btnShare;
        private ToolStripButton btnChat;
        private ToolStripButton btnFTP;
        private ToolStripButton btnOtherGrp;
        private ToolStripButton btnVoiceMail;
        private ToolStripButton btnDND;
        private ToolStripButton btnPhoneMsg;
        private ToolStripButton btnFwd;
        private ToolStripButton btnNight;
        private ToolStripButton btnHead;
        private ToolStripButton btnSwitch;
        private ToolStripButton btnUnpark;
        private ToolStripButton btnPark;
        private ToolStripButton btnPage;
        private ToolStripButton btnNote;
        private ToolStripButton btnRecord;
        private ToolStripButton btnMsg;
        private ToolStripButton btnRedirect;
        private ToolStripButton btnVoiceOver;
        private ToolStripButton btnRedial;
        private ToolStripButton btnGrpPickup;
        private ToolStripButton btnDirPickup;
        private ToolStripButton btnBarge;
        private ToolStripButton btnCustMsg;
        private ToolStripButton btnMusic;
        private ToolStripButton btnAutoCB;
        private ToolStripButton btnCBReq;
        private ToolStripButton btnAutoRedial;
        private ToolStripButton btnCustomWindow;
        private ToolStripMenuItem mnuIM;
        private ToolStripButton btnIM;
        private ToolStripMenuItem cmIM;
        private ContextMenuStrip cmVmActions;
        private ToolStripMenuItem mnuVmMonitor;
        private ToolStripMenuItem mnuVmHold;
        private ToolStripMenuItem mnuVmSayWho;
        private ToolStripMenuItem mnuVmTakeCall;
        private ToolStripMenuItem mnuVmTakeMessage;
        private ToolStripMenuItem mnuVmTransfer;
        private ToolStripMenuItem mnuLogForm;
        private ToolStripMenuItem mnuPresenceAnimation;
        private ToolStripMenuItem mnuBurst;
        private ToolStripMenuItem mnuWipe;
        private ImageList ilAlerts;
        private ToolStripStatusLabel sbpAlerts;
        private ToolStripMenuItem mnuAbandonedCalls;
        private ToolStripMenuItem mnuColorSelection;
        private ToolStripMenuItem mnuSuspend;
        private ToolStripMenuItem mnuResume;
        private FolderBrowserDialog folderBrowserDialog1;
        private ToolStripMenuItem mnuCheckForUpdates;
        private System.Windows.Forms.Label lblDropdown;
        private System.Windows.Forms.PictureBox picProfile;
        private ToolStripMenuItem mnuRemove;
        public event EventHandler ColorSelectionChanged;
        private bool m_loaded = false;
        const string validChars = "()-#* +.";
        int ServerTimeOffset = 0;
        /// <summary>
        /// This is the form's own record of its window state, kept apart from Form.WindowState;
        /// btnMinimize_Click saves it into _PreviousWindowState before overwriting it.
        /// </summary>
        private FormWindowState _WindowState = FormWindowState.Normal;
        private FormWindowState _PreviousWindowState = FormWindowState.Normal;
        private bool vmTransferPending = false;
        private bool VmInitPending = false;

        private System.Drawing.Color ActiveVmColor = Color.LightGreen;
        private string lastClipText = string.Empty;
        /// <summary>
        /// Both instance fields are seeded from the underscore-prefixed constants, which can be
        /// named here because constants are compile-time values. Later changes to these fields
        /// leave the constants untouched.
        /// </summary>
        private int BlfGradientEndValue = _BlfGradientEndValue;
        private int BlfGradientStartValue = _BlfGradientStartValue;
        /// <summary>
        /// GradientEndValue has the same value as _BlfGradientEndValue, while the two start values
        /// differ.
        /// </summary>
        private const int GradientEndValue = -2500097;
        private const int GradientStartValue = -16777025;

        private ToolStripMenuItem mnuRingGrp;
        private const int _BlfGradientEndValue = -2500097;
        private const int _BlfGradientStartValue = -6316033;
        private System.Drawing.Point _Location = new System.Drawing.Point(0, 0);
        /// <summary>
        /// _Size and _MaximumSize both start at 900 by 450, and MaximumWidth below matches that 900
        /// width.
        /// </summary>
        private System.Drawing.Size _Size = new System.Drawing.Size(900, 450);
        private System.Drawing.Size _MaximumSize = new System.Drawing.Size(900, 450);
        private Rectangle frmRectangle = new System.Drawing.Rectangle();
        private int MaximumWidth = 900;
        private int MinimumHeight = 100;
        /// <summary>
        /// The minimum width and height are each 100.
        /// </summary>
        private int MinimumWidth = 100;
        private System.Drawing.Point MyMousePosition = System.Drawing.Point.Empty;
        private System.Drawing.Point ResizeCursorPosition = System.Drawing.Point.Empty;
        /// <summary>
        /// Maps a string key to a TabPage using the default case-sensitive comparer. Calling Add
        /// with a key that already exists throws, while the indexer overwrites the entry.
        /// </summary>
        private Dictionary<string, TabPage> didXref = new Dictionary<string, TabPage>();

        private bool CanMove;
        private CursorPosition cursorPos;
        private bool eraseFrame;
        /// <summary>
        /// Stays 0 unless a constructor receives MakeSizable true, which sets it to 5.
        /// </summary>
        private int gripSize;
        private MouseDirection mouseVector;
        /// <summary>
        /// False by default; only the constructors that take MakeSizable change it.
        /// </summary>
        private bool Sizable = false;

        private Updater _updater;
        /// <summary>
        /// Standard Win32 message IDs; WM_HOTKEY is the message a window receives for a hotkey
        /// registered through RegisterHotKey.
        /// </summary>
        private const int WM_ACTIVATE = 0x0006;
        private const int WM_ACTIVATEAPP = 0x001C;
        private const int WM_HOTKEY = 0x0312;
        private const int WM_NCACTIVATE = 0x0086;

        /// <summary>
        /// Adds the string to the system-wide global atom table and returns its atom, or zero on
        /// failure. SetLastError lets Marshal.GetLastWin32Error report why a call failed.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        private static extern short GlobalAddAtom(string lpString);

        /// <summary>
        /// Decrements the atom's reference count and returns zero on success; a nonzero result
        /// means the atom was not deleted.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        private static extern short GlobalDeleteAtom(short nAtom);

        /// <summary>
        /// Registers a system-wide key combination whose presses are posted to hwnd as WM_HOTKEY
        /// carrying the given id. It returns zero when the call fails, for example when the
        /// combination is already taken.
        /// </summary>
        [DllImport("user32", SetLastError = true)]
        private static extern Int32 RegisterHotKey(IntPtr hwnd, int id, int fsModifiers, int vk);

        /// <summary>
        /// Releases a registration made with RegisterHotKey for the same window and id, and returns
        /// zero on failure.
        /// </summary>
        [DllImport("user32", SetLastError = true)]
        private static extern Int32 UnregisterHotKey(IntPtr hwnd, int id);

        public event MainFormReadyEvent MainFormReady;

        /// <summary>
        /// A private object meant only as a lock target, so outside code holding the form cannot
        /// take the same lock.
        /// </summary>
        private object thisLock = new object();

#region mtd frmConsole()
        /// <summary>
        /// The parameterless constructor builds the designer controls and sets the paint styles,
        /// but unlike the other two constructors it does not call Initialize.
        /// </summary>
        public frmConsole()
        {
            // Must run first, because every designer field used afterwards is created here.
            InitializeComponent();

            //DPI
            SetStyle(ControlStyles.UserPaint, true);
            // AllPaintingInWmPaint skips separate background erasing and OptimizedDoubleBuffer
            // paints into an off-screen buffer before copying it to the screen, which together cut
            // down flicker.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // Style bits set by SetStyle only reach the existing window after UpdateStyles.
            UpdateStyles();
        }

        /// <summary>
        /// The advanced Phone UI constructor
        /// </summary>
        /// <param name="MakeSizable"></param>
        public frmConsole(bool MakeSizable)
        {
            // Same designer build as the default constructor, and Initialize runs last, once the
            // paint styles are in place.
            InitializeComponent();

            // Sizable records the choice, and gripSize stays 0 when MakeSizable is false.
            Sizable = MakeSizable;
            if (MakeSizable)
            {
                gripSize = 5;
            }

            //DPI
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
            Initialize();
        }

        /// <summary>
        /// The full UI constructor
        /// </summary>
        /// <param name="MakeSizable"></param>
        /// <param name="Client"></param>
        public frmConsole(bool MakeSizable, ICtiClient Client)
        {
            // Any exception in the steps below skips the remaining steps and is only written to
            // the console. The constructor still returns a form, which may then be partly set up.
            try
            {
                InitializeComponent();

                Sizable = MakeSizable;
                if (MakeSizable)
                {
                    gripSize = 5;
                }

                m_client = Client;
                // A null client takes the else branch, the same as a client with AllowTransparency
                // false.
                if (m_client != null && m_client.AllowTransparency)
                {
                    // Pixels drawn in exactly the form's back color become transparent and let
                    // mouse clicks through, so any area left in that color around the rich panel
                    // disappears.
                    this.TransparencyKey = this.BackColor;
                }
                else
                {
                    // Without transparency, all four border corners of elRichPanel1 are forced to
                    // Rectangle.
                    elRichPanel1.ContainerStyle.BorderStyle.BorderShape.BottomLeft = BorderShapes.Rectangle;
                    elRichPanel1.ContainerStyle.BorderStyle.BorderShape.BottomRight = BorderShapes.Rectangle;
                    elRichPanel1.ContainerStyle.BorderStyle.BorderShape.TopLeft = BorderShapes.Rectangle;
                    elRichPanel1.ContainerStyle.BorderStyle.BorderShape.TopRight = BorderShapes.Rectangle;
                }

                //DPI
                SetStyle(ControlStyles.UserPaint, true);
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
                UpdateStyles();

                //setup
                Initialize();
                // Tests the parameter, which equals m_client at this point. Without a client no
                // buttons are bound here, but setting the Client property to a non-null value
                // later calls BindButtons.
                if (Client != null)
                {
                    BindButtons();
                }

                // Tag starts as a boxed false instead of null, so a (bool) cast of it succeeds.
                mnuVmMonitor.Tag = false;
            }
            catch (Exception ex)
            {
                // Writes to the console rather than calling Log, and the exception goes no
                // further.
                Console.WriteLine("Form1: " + ex.Message);
            }
        }


        /// <summary>
        /// That's all folks...
        /// </summary>
        ~frmConsole()
        {
            // Runs on the garbage collector's finalizer thread when the form is collected, and
            // calls Shutdown there.
            Shutdown();
        }
#endregion 

#region mtd PROTECTED CreateParams get()
        /// <summary>
        /// Evaluated whenever the window handle is created. It ORs 0x80000 and 0x20000 (together
        /// 0xA0000) into the base style, so the window always carries the system-menu and
        /// minimize-box style bits on top of whatever the base class sets.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                const int WS_SYSMENU = 0x80000;
                const int WS_MINIMIZEBOX = 0x20000;
                var cp = base.CreateParams;
                cp.Style = cp.Style | WS_SYSMENU | WS_MINIMIZEBOX;
                return cp;
            }
        }
#endregion 

#region mtd PUBLIC ToolStripSplitButton AgentButton get()
        public ToolStripSplitButton AgentButton
        {
            // Exposes the ACD split button to outside code.
            get { return this.btnAcd; }
        }
#endregion 

#region mtd PUBLIC ICtiClient Client get() set()
        /// <summary>
        /// The setter assigns the field first, then sets the client's MainForm back to this form,
        /// and only after that calls the title, presence, feature and binding steps against the
        /// client. SetFeatures receives true only when the client is an attendant and CTIManager is
        /// non-null. Assigning null only clears the field, and nothing else runs.
        /// </summary>
        public ICtiClient Client
        {
            get
            {
                return m_client;
            }

            set
            {
                m_client = value;
                if (m_client != null)
                {
                    m_client.MainForm = this;
                    SetTitle();
                    UpdatePresenceButton();
                    SetFeatures(m_client.IsAttendant && m_client.CTIManager != null);
                    BindButtons();
                }
            }
        }
#endregion 

#region mtd PRIVATE ElriNia.DeviceDescriptor CurrentDevice get()
        private ElriNia.DeviceDescriptor CurrentDevice
        {
            get
            {
                // Returns null in three cases: no tab is selected (SelectedIndex is -1), the index
                // is past the end of m_blfPanels, or the panel at that index is not a BLFPanel.
                // For example, if tab 2 is selected and m_blfPanels[2] is a SpeedPanel, the result
                // is null.
                ElriNia.DeviceDescriptor rc = null;
                if (tabBlfs.SelectedIndex >= 0 &&
                    tabBlfs.SelectedIndex < m_blfPanels.Count)
                {
                    object obj = m_blfPanels[tabBlfs.SelectedIndex];
                    if (obj is BLFPanel)
                    {
                        BLFPanel blf = (BLFPanel)obj;
                        rc = blf.CurrentLamp;
                    }
                }
                return rc;
            }
        }
#endregion 

#region mtd PRIVATE string CurrentSpeedDial get()
        private string CurrentSpeedDial
        {
            get
            {
                // Follows the same index rule as CurrentDevice but accepts only a SpeedPanel, so a
                // selected BLFPanel tab yields null here.
                string rc = null;
                if (tabBlfs.SelectedIndex >= 0 &&
                    tabBlfs.SelectedIndex < m_blfPanels.Count)
                {
                    object obj = m_blfPanels[tabBlfs.SelectedIndex];
                    if (obj is SpeedPanel)
                    {
                        SpeedPanel spd = (SpeedPanel)obj;
                        rc = spd.CurrentNumber;
                    }
                }
                return rc;
            }
        }
#endregion 

#region mtd ContactDirectory ExternalDirectory get() set()
        /// <summary>
        /// Dummy routine for now.
        /// </summary>
        public ContactDirectory ExternalDirectory
        {
            // The getter always returns null, so callers get no directory from it.
            get
            {
                return null;
            }
            // Any assigned value is discarded.
            set
            {
            }
        }
#endregion 

#region mtd ContactDirectory InternalDirectory get() set()
        /// <summary>
        /// Dummy routine for now.
        /// </summary>
        public ContactDirectory InternalDirectory
        {
            get
            {
                // Like ExternalDirectory, reading always gives null and writing has no effect.
                return null;
            }
            set
            {
            }
        }
#endregion 

#region mtd ToolStripSplitButton PresenceButton get()
        public ToolStripSplitButton PresenceButton
        {
            // Exposes the presence split button to outside code.
            get { return btnPresence; }
        }
#endregion 

#region mtd ToolStripMenuItem PresenceMenuItem get()
        public ToolStripMenuItem PresenceMenuItem
        {
            // Returns the Presence item of the cmAction context menu, not a main menu item.
            get { return cmPresence; }
        }
#endregion

#region mtd Label PresenceDropdownLabel get()
        public Label PresenceDropdownLabel
        {
            // Exposes the dropdown label next to the presence controls.
            get { return lblDropdown; }
        }
#endregion

#region mtd ToolStripStatusLabel PresenceStatusLabel get()
        public ToolStripStatusLabel PresenceStatusLabel
        {
            // Each read returns a new label that belongs to no status strip, so text set through
            // it never appears on the form and is not kept between reads.
            get { return new ToolStripStatusLabel(); }
        }
#endregion

#region mtd FormWindowState MyWindowState get()
        public FormWindowState MyWindowState
        {
            // Returns the state recorded by the form's own handlers, such as btnMinimize_Click,
            // rather than reading WindowState live.
            get { return _WindowState; }
        }
#endregion

#region mtd private void btnClose_Click(object sender, System.EventArgs e)
        private void btnClose_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Close raises the normal closing events, whose handlers can cancel it. Exceptions
                // are sent to Log instead of propagating out of the click handler.
                this.Close();
            }
            catch (Exception ex)
            {
                Log("Form1.btnClose_Click: " + ex.Message);
            }
        }
#endregion

#region mtd private void btnMinimize_Click(object sender, System.EventArgs e)
        private void btnMinimize_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The current state must be saved before it is overwritten. Starting from
                // Maximized, the previous state becomes Maximized and the current state becomes
                // Minimized. A second click while already minimized would overwrite the previous
                // state with Minimized.
                _PreviousWindowState = _WindowState;
                _WindowState = FormWindowState.Minimized;
                // Applies the recorded state to the real window, so the two stay in step for this
                // path.
                this.WindowState = _WindowState;
            }
            catch (Exception ex)
            {
                Log("Form1.btnMinimize_Click: " + ex.Message);
            }
        }
#endregion
    }
}
