/*
 * Declares the state of the assistant window: the Windows Forms controls, timers, image lists and
 * menu items it hosts, the call-control client and message handlers it holds, and flags tracking
 * recording, clipboard and startup progress. The form overrides CreateParams so its native window
 * is created with an extra extended style. It imports four Win32 functions, two for registering
 * and unregistering system-wide hotkeys and two for adding and deleting global atoms. Fields
 * without initializers start at their type defaults, null for controls and handlers, false for
 * flags and zero for counters and offsets, so readers must cope with those values until something
 * assigns them.
 */
namespace Assistant {
  using System;
  using Tree = CustomControls.Tree.Tree;
  using System.ComponentModel;
  using System.Drawing;
  using System.IO;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;

  using Constants;
  using CtiClientCommon;
  using TorvoTix.Controls;
  using TorvoTix.Directory;
  using TorvoTix.QuickMessage;
  using TorvoTix.UdpEvent;
  using ElriNia;

  /// <summary>
  /// Assistant control center for the PCPhone applications
  /// </summary>
  public partial class frmAssist : Form
  {
    /// <summary>
    /// A bare file name with no directory part, so whatever opens it decides which folder it is
    /// looked up in.
    /// </summary>
    const string NEW_TEXT_WAVE = "NewTextMessage.wav";
    const string HELP_FILE = "PCPhone.chm";

    #region Default Mouse Events

    internal ShellLib.ApplicationDesktopToolbar toolbar;

    #endregion

    #region Fields
    /// <summary>
    /// Typed as the ICtiClient interface, so any implementation can be held here; it is null until
    /// assigned.
    /// </summary>
    CtiClientCommon.ICtiClient m_client;
    /// <summary>
    /// Starts at the enum's zero value until a feature mask is stored, so comparisons against it
    /// before then see that default.
    /// </summary>
    ElriNia.TelephonyFeatures m_lastMask;
    internal Image imgRecord;
    internal Image imgRecStop;
    internal Image imgDrop;
    internal Image imgDial;
    internal Image imgAnswer;
    internal Image imgEncrypt;
    internal Bitmap bmpCti;
    internal Bitmap bmpSoft;
    internal Bitmap bmpWarning;
    internal Bitmap bmpRtc;
    internal Bitmap bmpRtcA;
    internal bool m_recording;
    internal bool exitDo;
    internal ClipboardViewer m_cbViewer;
    internal UserActivityHook actHook;
    internal bool m_clipping;
    internal bool m_sizeChanged;
    internal IDataObject m_savedClipboard;
    internal frmDialpad Dialpad;
    ClientUpdater.Updater _updater;
    bool _runInstaller;

    internal QMsgProcCls QMsg;
    internal MessageReceivedEvent MsgReceiveHandler;
    internal MessageReplyEvent MsgReplyHandler;
    internal IAcdConnection m_acdConn;

    /// <summary>
    /// Holds eight characters, a space among them, so a per-character membership test against this
    /// set accepts spaces as well as the punctuation.
    /// </summary>
    const string validChars = "()-#* +.";

    #endregion

    #region Constructor / Destructor

    #endregion

    #region Key Events

    /// <summary>
    /// Field initializers like this run before the constructor body, so the flag is already false
    /// when construction code first reads it.
    /// </summary>
    internal bool keyStroke = false;   // true if the mouse click was actually a key stroke

    #region Info Balloon
    /// <summary>
    /// Explicitly null, which reads as no call entry being tied to the balloon; code using it must
    /// check for null first.
    /// </summary>
    CallTableEntry m_balloonEntry = null;
    BalloonHelp m_callTip;
    ToolStripButton balloonButton;
    /// <summary>
    /// Starts false; like the other bool fields here it needs no initializer to get that value, so
    /// the explicit one only documents the starting state.
    /// </summary>
    bool busyBalloon = false;
    #endregion

    #endregion

    #region Disposal Events

    /// <summary>
    /// Components added to this container are disposed together when the container is disposed,
    /// which is the usual Windows Forms pattern for releasing timers, image lists and tooltips.
    /// </summary>
    private System.ComponentModel.IContainer components;

    #endregion

    #region Message Pump

    /// <summary>
    /// Windows Forms reads this property when it creates the native handle, so the added style only
    /// takes effect at handle creation; changing it later needs the handle to be recreated. A tool
    /// window is kept off the taskbar and out of the Alt+Tab list.
    /// </summary>
    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams rc = base.CreateParams;
        // The OR adds the tool-window extended style (128) and leaves the style the base Form
        // computed from its properties, such as FormBorderStyle, as it is.
        rc.ExStyle |= 128;
        return rc;
      }
    }

    #endregion
    /// <summary>
    /// Starts false and stays so until the form sets it, letting handlers that fire during startup
    /// tell that initialization has not finished.
    /// </summary>
    internal bool m_initComplete = false;

    #region Screen Dragging
    internal bool hoverActive = false;
    #endregion

    #region Startup
    #endregion

    /// <summary>
    /// Tree here is the CustomControls.Tree.Tree alias from the using directive, not any other Tree
    /// type in the imported namespaces.
    /// </summary>
    internal Tree m_DirectoryNodes;
    internal Tree m_ContactNodes;
    internal Tree m_PrivateNodes;

    internal Tree speedTree;
    private Button btnDial;
    private ContextMenuStrip cmMain;
    private ToolStripMenuItem mnuExit;
    private ToolStripMenuItem mnuLamps;
    internal TorvoTix.Directory.ContactItem m_curContact;
    internal bool m_unlocked;
    internal Graphics lblGraphics;
    /// <summary>
    /// Until assigned, this holds the NameDisplayModes member whose value is zero.
    /// </summary>
    TorvoTix.Directory.NameDisplayModes curMode;
    /// <summary>
    /// Starts at zero; a size compared against it before the first assignment is compared against
    /// zero.
    /// </summary>
    int oldSize;
    /// <summary>
    /// Starts false until some code marks voicemail initialization as pending.
    /// </summary>
    bool VmInitPending;
    private ContextMenuStrip cmDir;
    private ComboBox cbNumber;
    private UtilityLibrary.Combos.TreeCombo cbtDir;
    private ToolTip toolTip1;
    private ImageList ilButtons;

    /// <summary>
    /// Returns nonzero on success and zero on failure; SetLastError lets Marshal.GetLastWin32Error
    /// read the failure code right after the call.
    /// </summary>
    [DllImport("user32", EntryPoint = "RegisterHotKey", SetLastError = true)]
    private static extern System.Int32 RegisterHotKey(System.IntPtr hwnd, System.Int32 id, System.Int32 fsModifiers, System.Int32 vk);

    [DllImport("user32", EntryPoint = "UnregisterHotKey", SetLastError = true)]
    private static extern System.Int32 UnregisterHotKey(System.IntPtr hwnd, System.Int32 id);

    /// <summary>
    /// The atom comes back as a signed 16-bit value, so a string atom in the 0xC000 to 0xFFFF range
    /// reads as negative here, for example 0xC000 gives -16384.
    /// </summary>
    [DllImport("kernel32", EntryPoint = "GlobalAddAtom", SetLastError = true)]
    private static extern System.Int16 GlobalAddAtom(System.String lpString);

    /// <summary>
    /// Takes the same Int16 that GlobalAddAtom returns, so an atom can be passed straight back
    /// without a cast.
    /// </summary>
    [DllImport("kernel32", EntryPoint = "GlobalDeleteAtom", SetLastError = true)]
    private static extern System.Int16 GlobalDeleteAtom(System.Int16 nAtom);

    /// <summary>
    /// 786 is 0x0312, the message Windows posts to the registering window when a registered hotkey
    /// is pressed; its WParam carries the hotkey id.
    /// </summary>
    private const int WM_HOTKEY = 786;
    /// <summary>
    /// 0x0301 is the message that asks a control to copy its current selection to the clipboard.
    /// </summary>
    private const int WM_COPY = 0x0301;

    private ContextMenuStrip cmDirPop;
    private ToolStripMenuItem mnuDirEdit;
    private ToolStripMenuItem mnuDirDial;
    private ToolStripMenuItem mnuXfrBlind;
    private ToolStripMenuItem mnuXfrSup;
    private ToolStripMenuItem mnuConf;
    private ToolStripMenuItem mnuVMail;
    private ToolStripMenuItem mnuEMail;
    private ToolStripMenuItem mnuDel;
    private Timer tmrRefresh;
    private ToolStripMenuItem mnuTel;
    private ToolStripMenuItem mnuDialRules;
    private ToolStripMenuItem mnuSpeedDial;
    private ToolStripMenuItem mnuLocSet;
    private ToolStripSeparator mnuSep1;

    /// <summary>
    /// Declared as short to match the Int16 atom type of GlobalAddAtom and GlobalDeleteAtom;
    /// RegisterHotKey takes an Int32 id, so a negative atom value widens to a negative int there.
    /// </summary>
    short HighlightedDialHotkeyID;

    private ToolStripButton tbAnswer;
    private ToolStripButton tbHold;
    private ToolStripButton tbTransfer;
    private ToolStripButton tbDrop;
    private ToolStripButton tbConf;
    private ToolStripButton tbRecord;
    private ToolStripButton tbPage;
    private ToolStripButton tbPark;
    private ToolStripButton tbUnpark;
    private ToolStripMenuItem mnuPrefs;
    private ToolStripMenuItem mnuTelCfg;
    private ToolStrip tbCalls;
    private ImageList ilLamps;
    private ToolStripButton tbCall0;
    private ToolStripButton tbCall1;
    private ToolStripButton tbCall2;
    private ToolStripButton tbCall3;
    private ToolStripButton tbCall4;
    private ToolStripButton tbCall5;
    private ToolStripButton tbCall6;
    private ToolStripButton tbCall7;
    private ImageList ilCallType;
    private ToolStripMenuItem mnuCallLog;
    private ToolStripButton tbFwd;
    private ToolStripButton tbPickup;
    private ToolStripButton tbDND;
    private ToolStripButton tbCustMsg;
    private ToolStripButton tbBarge;
    private ToolStripButton tbMusic;
    private ToolStripButton tbCBRequest;
    private ToolStripButton tbAutoCB;
    private ToolStripButton tbAutoRedial;
    private ToolStripDropDownButton tbMore;
    ToolStripMenuItem mnuAnswer;
    ToolStripMenuItem mnuHold;
    ToolStripMenuItem mnuTransfer;
    ToolStripMenuItem mnuDrop;
    ToolStripMenuItem mnuConference;
    ToolStripMenuItem mnuPage;
    ToolStripMenuItem mnuPark;
    ToolStripMenuItem mnuUnpark;
    ToolStripMenuItem mnuRecord;
    ToolStripMenuItem mnuForward;
    ToolStripMenuItem mnuDND;
    ToolStripMenuItem mnuBarge;
    ToolStripMenuItem mnuMusic;
    ToolStripMenuItem mnuCustMsg;
    ToolStripMenuItem mnuAutoCB;
    ToolStripMenuItem mnuAutoRedial;
    ToolStripMenuItem mnuCBReq;
    ToolStripMenuItem mnuVOSplit;
    ToolStripMenuItem mnuPickup;
    ToolStripMenuItem mnuNote;
    ToolStripMenuItem mnuGrpPickup;
    ToolStripMenuItem mnuOtherGrp;
    private ToolStripButton tbVOSplit;
    private Timer tmrBalloon;
    private Button btnFile;
    private Timer tmrStart;
    private Button btnExit;
    private ImageList ilTopLeftHorizontal;
    private ImageList ilTopLeftVertical;
    private ImageList ilBackground1;
    private ImageList ilPhone;
    private ImageList ilLights;
    private NotifyIcon niTaskTray;
    private ContextMenuStrip cmTaskTray;
    private ToolStripMenuItem menuItem3;
    private ToolStripMenuItem menuItem4;
    private Button btnMainHold;
    private Timer tmrBusyBalloon;
    private ToolStripMenuItem menuItem5;
    private ToolStrip tbButtons;
    private Timer tmrRedraw;
    private Timer tmrDelay;
    private ToolStripMenuItem mnuUpgrade;
    private ToolStripMenuItem menuItem6;
    private ToolStripMenuItem menuItem7;
    private ToolStripMenuItem menuItem8;
    private Timer tmrPrefPop;
    private Timer timer1;
    private Timer timer2;
    private Button btnCM;
    private ToolStripMenuItem mnuDirectory;
    private Timer tmrTrialPeriod;
    private ToolStripMenuItem mnuLNR;
    private ToolStripButton tbLNR;
    private ToolStripButton tbGrpPickup;
    private ToolStripButton tbOtherGrp;
    private ToolStripButton tbNote;
    private ToolStripButton tbVideo;
    private ToolStripButton tbWhiteboard;
    private ToolStripButton tbShare;
    private ToolStripButton tbChat;
    private ToolStripButton tbFtp;
    private ToolStripMenuItem mnuVideo;
    private ToolStripMenuItem mnuChat;
    private ToolStripMenuItem mnuShare;
    private ToolStripMenuItem mnuWhiteboard;
    private ToolStripMenuItem mnuFtp;
    private Label lblName;
    private System.Windows.Forms.ImageList ilContacts;
    private Panel pnlButtons;
    private ToolStripMenuItem mnuView;
    private ToolStripMenuItem mnuFull;
    private ToolStripMenuItem mnuToolbar;
    private ToolStripMenuItem mnuCompact;
    private ToolStripMenuItem mnuConfig;
    private PictureBox picRtc;
    private ContextMenuStrip cmRtc;
    private ToolStripMenuItem mnuRtcEnd;
    private ToolStripButton btnSwitch;
    private ToolStripMenuItem mnuSwitch;
    private ToolStripButton btnNight;
    private ToolStripButton btnRedirect;
    private ToolStripMenuItem mnuNight;
    private ToolStripMenuItem mnuRedirect;

    private ToolStripButton btnVoiceMail;
    private ToolStripMenuItem mnuVoiceMail;
    PictureBox picEncrypt;
    private ToolStripMenuItem mnuVolume;
    private ToolStripMenuItem mnuLinks;
    private Panel pnlPresence;
    private ToolStrip tsPresence;
    private ToolStripSplitButton btnPresence;
    private ToolStripButton tbCustomWindow;
    private ToolStripMenuItem mnuCustomWindow;
    private ToolStripButton tbPhoneImage;
    private ToolStripMenuItem mnuPhoneImage;
    private ToolStripButton tbHead;
    private ToolStripMenuItem mnuHead;
    /// <summary>
    /// Starts at zero, so until it is assigned any time adjusted by it is left unchanged.
    /// </summary>
    int ServerTimeOffset;

    private Timer tmrClipboard;
    /// <summary>
    /// Starts at zero; it is a plain int with no bound of its own, so any wraparound or reset must
    /// come from the code that changes it.
    /// </summary>
    int TmrClipboardPrescaler;
    private ToolStripMenuItem cmPhone;
    private ToolStripButton tbXLMeeting;
    private ToolStripButton tbDataConf;
    private ToolStripMenuItem mnuDataConf;
    private ToolStripSplitButton btnAcd;
    private ToolStripMenuItem mnuXLMeeting;
    private ToolStripMenuItem mnuAgentMon;
    private ToolStripMenuItem mnuQueueMon;
    private ImageList ilAcd;
    private ImageList ilPark;
    private ContextMenuStrip cmAcd;
    private ToolStripMenuItem cmLogin;
    private ToolStripMenuItem cmLogout;
    private ToolStripMenuItem cmRest;
    private ToolStripMenuItem cmWrap;
    private ToolStripMenuItem cmEmergency;
    private ToolStripButton btnVAnnounce;
    private ToolStripMenuItem mnuVAnnounce;
    private ToolStripMenuItem mnuVoicemailMessages;
    private ToolStripMenuItem mnuProfiles;
    private Label lblVM;
    private ToolStripMenuItem mnuDialpad;
    private ToolStripMenuItem mnuIM;
    private ToolStripButton tbIM;
    private ContextMenuStrip cmVmActions;
    private ToolStripMenuItem mnuVmMonitor;
    private ToolStripMenuItem mnuVmHold;
    private ToolStripMenuItem mnuVmSayWho;
    private ToolStripMenuItem mnuVmTakeCall;
    private ToolStripMenuItem mnuVmTakeMessage;
    private ToolStripMenuItem mnuVmTransfer;
    private Label lblAlerts;
    private ToolStripMenuItem mnuAbandonedCalls;
    private ToolStripMenuItem mnuCheckForUpdates;
    private FolderBrowserDialog folderBrowserDialog1;

    /// <summary>
    /// Like the other control fields it is null until something assigns it, so touching it before
    /// then throws a NullReferenceException.
    /// </summary>
    private ToolStripMenuItem mnuMultiRing;

  }
}
