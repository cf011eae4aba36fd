/*
 * Defines part of the main console window: its fields, native hotkey imports, constructors, client
 * wiring and custom title-bar buttons. A form is built with InitializeComponent, then sizability,
 * client-dependent transparency and double-buffered painting are set, then Initialize and, with a
 * client, BindButtons run. Setting Client later links the client back to the form and refreshes
 * the title, presence, features and button bindings. The borderless window tracks its own state in
 * _WindowState. Minimizing passes that state on to Form.WindowState, while maximize and restore
 * move and resize the form by hand and record the bounds needed to undo it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using CtiClientCommon;
using ElriNia;
using TorvoTix.Controls;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using Draterio.Windows.Forms.v1.Common;
using Draterio.Windows.Forms.v1.EntryLib;

namespace CtiConsole
{
	/// <summary>
	/// Main console window.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form, CtiClientCommon.IConsoleForm
	{
		/// <summary>
		/// Name of the compiled HTML help file.
		/// </summary>
		private const string HELP_FILE = "PCPhone.chm";
		private const string validChars = "()-#* +.";
		/// <summary>
		/// Windows message ids. WM_HOTKEY (0x312) is posted when a key combination registered
		/// through RegisterHotKey is pressed; the other three are window activation messages.
		/// </summary>
		private const int WM_HOTKEY = 786;
		private const int WM_ACTIVATE = 6;
		private const int WM_NCACTIVATE = 134;
		private const int WM_ACTIVATEAPP = 28;
		private const int GradientStartValue = -16777025;
		private const int GradientEndValue = -2500097;
		private const int _BlfGradientEndValue = -2500097;
		private const int _BlfGradientStartValue = -6316033;

		internal Bitmap bmpCti;
		internal Bitmap bmpRtc;
		internal Bitmap bmpRtcA;
		internal Bitmap bmpSoft;
		internal Bitmap bmpWarning;
		private Graphics callPanelGraphics;
		internal bool callsScrollVisible;
		internal int checkNight;
		internal frmDialpad Dialpad;
		private Cursor dragCursor;
		internal DragEventHandler DragDropHandler;
		internal DragEventHandler DragEnterHandler;
		internal bool exitDo;
		/// <summary>
		/// Same 16-bit width as the atoms returned by GlobalAddAtom and taken by GlobalDeleteAtom.
		/// </summary>
		private short HighlightedDialHotkeyID;
		internal Image imgEncrypt;
		internal Image imgRecord;
		internal Image imgRecStop;
		internal bool dpiGt100;
		private frmDebugLog LogForm;
		/// <summary>
		/// Indexed in step with the tabBlfs tabs: CurrentDevice and CurrentSpeedDial read the entry
		/// at the selected tab index, then test whether it is a BLFPanel or a SpeedPanel.
		/// </summary>
		internal ArrayList m_blfPanels;
		internal ArrayList m_callPanels;
		internal ClipboardViewer m_cbViewer;
		private ICtiClient m_client;
		internal IAcdConnection m_acdConn;
		internal bool m_clipping;
		internal bool m_sizeChanged;
		internal CallPanel m_curPanel;
		internal bool m_destActive;
		private TelephonyFeatures m_lastMask;
		internal bool m_recording;
		internal bool m_rtcActive;
		internal SpeedPanel m_spdPanel;
		internal Button m_tipOrbit;
		private SortedList monitoredOrbits;
		internal MessageReceivedEvent MsgReceiveHandler;
		internal MessageReplyEvent MsgReplyHandler;
		internal QMsgProcCls QMsg;
		internal Graphics sbGraphics;
		private int TmrClipboardPrescaler;
		private int ServerTimeOffset;
		/// <summary>
		/// The form's own state record. btnResize_Click sets it to Maximized without touching
		/// Form.WindowState, so MyWindowState, not WindowState, tells whether the form is
		/// maximized.
		/// </summary>
		private FormWindowState _WindowState;
		private FormWindowState _PreviousWindowState;
		private bool vmTransferPending;
		private bool VmInitPending;
		private bool m_loaded;
		private Timer tmrPresence;
		private bool CanMove;
		private Form1.CursorPosition cursorPos;
		private bool eraseFrame;
		/// <summary>
		/// Left at 0 unless a constructor is called with MakeSizable true, which sets it to 5.
		/// </summary>
		private int gripSize;
		private Form1.MouseDirection mouseVector;
		private bool Sizable;

		private System.ComponentModel.IContainer components;
		private ELRichPanel elRichPanel1;
		private ELPanel pnlHeaderButtons;
		private ELButton btnMinimize;
		private ELButton btnClose;
		private ELButton btnMaximize;
		private ELButton btnResize;
		private ELPanel pnlMenu;
		private MenuStrip menuStrip1;
		private ELPanel pnlAllCalls;
		private ToolStripMenuItem mnuFile;
		private ToolStripMenuItem mnuExit;
		private ToolStripMenuItem mnuView;
		private ToolStripMenuItem mnuTools;
		private ToolStripMenuItem mnuWindow;
		private ToolStripMenuItem mnuLinks;
		private ToolStripMenuItem mnuHelp;
		private ELPanel pnlPresence;
		private ELPanel pnlPresenceButton;
		private Label lblName;
		private Label lblPresence;
		private ToolStripMenuItem mnuFull;
		private ToolStripMenuItem mnuToolbar;
		private ToolStripMenuItem mnuCompact;
		private ToolStripMenuItem mnuSpeedSort;
		private ToolStripMenuItem mnuSpeedFirst;
		private ToolStripMenuItem mnuSpeedLast;
		private ToolStripMenuItem mnuBlfSort;
		private KStyleManager kStyleManager1;
		private ToolStripMenuItem mnuSortExt;
		private ToolStripMenuItem mnuPrefs;
		private ToolStripMenuItem mnuVolume;
		private ToolStripMenuItem mnuConfig;
		private ToolStripMenuItem mnuCallLog;
		private ToolStripMenuItem mnuDir;
		private ToolStripMenuItem mnuPhone;
		private ToolStripMenuItem mnuHlpContents;
		private ToolStripMenuItem mnuHlpAbout;
		private ToolStrip tsPresence;
		private ToolStripSplitButton btnPresence;
		private ToolStripMenuItem mnuDebug;
		private ToolStripMenuItem mnuDebugHide;
		private Timer tmrTrialPeriod;
		private Timer tmrClipboard;
		private Timer tmrCalls;
		private ELPanel pnlButtons;
		private ToolStrip tsButtons;
		private ToolStripButton btnPhoneImage;
		private ToolStripButton btnXLMeeting;
		private ToolStripButton btnAns;
		private ToolStripButton btnHold;
		private ToolStripButton btnTransfer;
		private ToolStripButton btnDrop;
		private ToolStripButton btnDial;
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
		private Timer tmrDelay;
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
		private ELPanel pnlBlfs;
		private StatusStrip sbStatus;
		private ToolStripStatusLabel sbpUser;
		private ToolStripStatusLabel sbpForward;
		private ToolStripStatusLabel sbpMode;
		private ToolStripStatusLabel sbpDate;
		private ELPanel pnlStatusStrip;
		private Timer tmrStatusBar;
		private ContextMenuStrip cmCalls;
		private ToolStripMenuItem mnuCallNote;
		private ToolStripMenuItem mnuCallRemove;
		private ToolStripMenuItem mnuCallRedir;
		private ToolStripMenuItem mnuCmShow;
		private GroupBox gbActive;
		private CallPanel cpActive;
		private ContextMenuStrip cmRtc;
		private ToolStripMenuItem mnuRtcEnd;
		private Timer tmrImStatus;
		private ELPanel pnlCalls;
		private TabControl tabBlfs;
		private ToolStripMenuItem cmDialAlt;
		private ToolStripMenuItem mnuXLMeeting;
		private ToolStripMenuItem mnuAgentMon;
		private ToolStripMenuItem mnuQueueMon;
		private ToolStripMenuItem cmXfrAlt;
		private ELPanel pnlAgent;
		private ELPanel pnlAgentButton;
		private ToolStrip tsAgent;
		private Label lblAgentName;
		private Label lblAgent;
		private ToolStripSplitButton btnAcd;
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
		private Label lblTitle;
		private ToolStripStatusLabel sbpLogo;
		private ToolStripMenuItem mnuChangeColor;
		private ColorDialog colorDialog1;
		private ToolStripMenuItem mnuDialpad;
		private ELPanel pnlOrbits;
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
		private ToolStripStatusLabel sbpVoicemail;
		private ToolStripMenuItem mnuProfiles;
		private ToolStripMenuItem cmIM;
		private ToolStripButton btnIM;
		private ToolStripMenuItem mnuIM;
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
		private ToolStripStatusLabel sbpAlerts;
		private ImageList ilAlerts;
		private ToolStripMenuItem mnuAbandonedCalls;
		private ToolStripMenuItem mnuColorSelection;
		private ToolStripMenuItem mnuSuspend;
		private ToolStripMenuItem mnuResume;

		private Color ActiveVmColor = Color.LightGreen;
		private string lastClipText = string.Empty;
		internal AcdAgentStates m_acdState = AcdAgentStates.LoggedOut;
		internal Size m_acdSize = new Size(32, 32);
		internal int minActHeight = 65;
		private object thisLock = new object();
		private OS_Info.OS_Info osInfo = new OS_Info.OS_Info();
		private int BlfGradientEndValue = -2500097;
		private int BlfGradientStartValue = -6316033;
		/// <summary>
		/// Normal-state bounds saved by btnResize_Click before maximizing and put back when it
		/// restores. These defaults apply when a restore happens with no prior maximize, for
		/// example after btnMinimize_Click.
		/// </summary>
		private Point _Location = new Point(0, 0);
		private Size _Size = new Size(900, 450);
		private Size _MaximumSize = new Size(900, 450);
		private Rectangle frmRectangle = default(Rectangle);
		private int MinimumHeight = 100;
		private int MinimumWidth = 100;
		private Point MyMousePosition = Point.Empty;
		private Point ResizeCursorPosition = Point.Empty;

		/// <summary>
		/// GlobalAddAtom returns a 16-bit atom for the string, or 0 on failure, with the error code
		/// kept for Marshal.GetLastWin32Error; GlobalDeleteAtom releases an atom.
		/// </summary>
		[DllImport("kernel32", EntryPoint = "GlobalAddAtom", SetLastError = true)]
		private static extern short GlobalAddAtom(string lpString);

		[DllImport("kernel32", EntryPoint = "GlobalDeleteAtom", SetLastError = true)]
		private static extern short GlobalDeleteAtom(short nAtom);

		/// <summary>
		/// RegisterHotKey ties a system-wide key combination to this window handle, so Windows
		/// posts WM_HOTKEY with the given id; it returns 0 on failure. UnregisterHotKey needs the
		/// same handle and id.
		/// </summary>
		[DllImport("user32", EntryPoint = "RegisterHotKey", SetLastError = true)]
		private static extern int RegisterHotKey(IntPtr hwnd, int id, int fsModifiers, int vk);

		[DllImport("user32", EntryPoint = "UnregisterHotKey", SetLastError = true)]
		private static extern int UnregisterHotKey(IntPtr hwnd, int id);

		public event EventHandler ColorSelectionChanged;

		public event MainFormReadyEvent MainFormReady;

		/// <summary>
		/// Sets up styles only: unlike the other constructors it does not call Initialize, and it
		/// leaves Sizable false.
		/// </summary>
		public Form1()
		{
			InitializeComponent();
			// These three styles make the form paint only in WM_PAINT into an off-screen buffer,
			// with no separate background erase, which cuts flicker. UpdateStyles applies them to
			// the already created handle.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.UpdateStyles();
		}

		public Form1(bool MakeSizable)
		{
			InitializeComponent();
			Sizable = MakeSizable;
			if (MakeSizable)
			{
				gripSize = 5;
			}
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.UpdateStyles();
			// Called last, once the controls from InitializeComponent and the paint styles are in
			// place.
			Initialize();
		}

		public Form1(bool MakeSizable, ICtiClient Client)
		{
			// Any exception during construction is caught and only written to the console. The
			// form can then come back with later steps, such as Initialize or BindButtons, never
			// run.
			try
			{
				InitializeComponent();
				Sizable = MakeSizable;
				if (MakeSizable)
				{
					gripSize = 5;
				}
				m_client = Client;
				// With transparency allowed, every pixel drawn in the form's BackColor becomes
				// see-through. Otherwise, including when Client is null, the rich panel's four
				// corner shapes are set to Rectangle.
				if (m_client != null && m_client.AllowTransparency)
				{
					TransparencyKey = this.BackColor;
				}
				else
				{
					elRichPanel1.ContainerStyle.BorderStyle.BorderShape.BottomLeft = BorderShapes.Rectangle;
					elRichPanel1.ContainerStyle.BorderStyle.BorderShape.BottomRight = BorderShapes.Rectangle;
					elRichPanel1.ContainerStyle.BorderStyle.BorderShape.TopLeft = BorderShapes.Rectangle;
					elRichPanel1.ContainerStyle.BorderStyle.BorderShape.TopRight = BorderShapes.Rectangle;
				}
				this.SetStyle(ControlStyles.UserPaint, true);
				this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
				this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
				this.UpdateStyles();
				Initialize();
				// BindButtons needs a client. With null it is skipped here and runs later through
				// the Client setter.
				if (Client != null)
				{
					BindButtons();
				}
				// Seeds the Tag with a boxed false, so code that reads it as a bool finds a value
				// rather than null.
				mnuVmMonitor.Tag = false;
			}
			catch (Exception ex)
			{
				System.Console.WriteLine("Form1: " + ex.Message);
			}
		}

		/// <summary>
		/// A finalizer runs on the garbage collector's finalizer thread, not the UI thread, when
		/// the object is collected and finalization has not been suppressed.
		/// </summary>
		~Form1()
		{
			Shutdown();
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				// WS_SYSMENU | WS_MINIMIZEBOX so the borderless window keeps its taskbar menu
				cp.Style = cp.Style | 0x80000 | 0x20000;
				return cp;
			}
		}

		public ToolStripSplitButton AgentButton
		{
			get
			{
				return btnAcd;
			}
		}

		public ICtiClient Client
		{
			get
			{
				return m_client;
			}
			set
			{
				// The field is replaced first, so the helper calls below see the new client.
				// Assigning null only clears the field; the title, presence, features and bindings
				// keep their last state.
				m_client = value;
				if (m_client != null)
				{
					m_client.MainForm = this;
					SetTitle();
					UpdatePresenceButton();
					// Attendant features are turned on only when the client is an attendant and
					// also has a CTIManager; if either is missing, false is passed.
					SetFeatures(m_client.IsAttendant && m_client.CTIManager != null);
					BindButtons();
				}
			}
		}

		private DeviceDescriptor CurrentDevice
		{
			get
			{
				DeviceDescriptor device = null;
				// Checks both ends: SelectedIndex is -1 when no tab is selected, and the tab count
				// may exceed the panel list. Example: with three panels and tab 1 selected, a
				// BLFPanel at m_blfPanels[1] gives its CurrentLamp, while a SpeedPanel there
				// yields null.
				if (tabBlfs.SelectedIndex >= 0 && tabBlfs.SelectedIndex < m_blfPanels.Count)
				{
					object panel = m_blfPanels[tabBlfs.SelectedIndex];
					if (panel is BLFPanel)
					{
						BLFPanel blfPanel = (BLFPanel)panel;
						device = blfPanel.CurrentLamp;
					}
				}
				return device;
			}
		}

		private string CurrentSpeedDial
		{
			get
			{
				// Mirror of CurrentDevice for speed-dial tabs: the result is null unless the
				// selected tab's panel is a SpeedPanel.
				string number = null;
				if (tabBlfs.SelectedIndex >= 0 && tabBlfs.SelectedIndex < m_blfPanels.Count)
				{
					object panel = m_blfPanels[tabBlfs.SelectedIndex];
					if (panel is SpeedPanel)
					{
						SpeedPanel speedPanel = (SpeedPanel)panel;
						number = speedPanel.CurrentNumber;
					}
				}
				return number;
			}
		}

		public ContactDirectory ExternalDirectory
		{
			get
			{
				// Always returns null, and the setter discards the assigned value;
				// InternalDirectory behaves the same way.
				return null;
			}
			set
			{
			}
		}

		public ContactDirectory InternalDirectory
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public ToolStripSplitButton PresenceButton
		{
			get
			{
				return btnPresence;
			}
		}

		public ToolStripMenuItem PresenceMenuItem
		{
			get
			{
				return cmPresence;
			}
		}

		public ToolStripStatusLabel PresenceStatusLabel
		{
			get
			{
				// Each read creates a new label, so two reads return different objects. This
				// getter does not place the label in sbStatus.
				return new ToolStripStatusLabel();
			}
		}

		public FormWindowState MyWindowState
		{
			get
			{
				return _WindowState;
			}
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			try
			{
				// Close raises the form's closing events, and a handler there can cancel the
				// close.
				Close();
			}
			catch (Exception ex)
			{
				Log("Form1.btnClose_Click: " + ex.Message);
			}
		}

		private void btnMinimize_Click(object sender, EventArgs e)
		{
			try
			{
				// The state before minimizing is kept in _PreviousWindowState. Unlike in
				// btnResize_Click, the custom state is also passed to Form.WindowState here.
				_PreviousWindowState = _WindowState;
				_WindowState = FormWindowState.Minimized;
				WindowState = _WindowState;
			}
			catch (Exception ex)
			{
				Log("Form1.btnMinimize_Click: " + ex.Message);
			}
		}

		private void btnResize_Click(object sender, EventArgs e)
		{
			try
			{
				// Normal leads to maximize; Maximized or Minimized both lead to restore. Example:
				// after minimizing with no earlier maximize, a click restores to _Location (0,0)
				// and _Size 900x450.
				if (_WindowState == FormWindowState.Normal)
				{
					// The rich panel is hidden and layout suspended while the bounds change, so
					// the in-between move and resize are not drawn. It is shown again and the form
					// refreshed afterwards.
					elRichPanel1.Visible = false;
					this.SuspendLayout();
					btnMaximize.Visible = false;
					btnResize.Visible = true;
					// Current bounds are saved for the restore branch.
					_Location = Location;
					_Size = Size;
					// The position comes from the screen's full bounds and the size from its
					// working area, with 2 pixels taken off the height. Example: a 1920x1080
					// screen with a 40-pixel taskbar gives a 1920x1038 window at the screen's
					// top-left.
					Location = Screen.FromControl(this).Bounds.Location;
					Size = new Size(Screen.GetWorkingArea(this).Size.Width, Screen.GetWorkingArea(this).Height - 2);
					_WindowState = FormWindowState.Maximized;
					_PreviousWindowState = FormWindowState.Normal;
					this.ResumeLayout();
					elRichPanel1.Visible = true;
					this.Refresh();
				}
				else
				{
					elRichPanel1.Visible = false;
					this.SuspendLayout();
					btnResize.Visible = false;
					btnMaximize.Visible = true;
					// Both state fields are updated before the saved bounds are applied, so later
					// clicks take the maximize branch again.
					_WindowState = FormWindowState.Normal;
					_PreviousWindowState = FormWindowState.Maximized;
					Location = _Location;
					Size = _Size;
					this.ResumeLayout();
					elRichPanel1.Visible = true;
					this.Refresh();
				}
				// Runs after either branch, once the new size is in place.
				LayoutButtons();
			}
			catch (Exception ex)
			{
				Log("Form1.btnResize_Click: " + ex.Message);
			}
		}
	}
}
