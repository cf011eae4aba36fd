/*
 * Declares the shared state of the frmAssist form: Win32 imports for system-wide hot keys and
 * global atoms, fields for telephony, clipboard, directory and images, constants, and the
 * designer's control fields. Because the class is partial, every field here is visible to all of
 * its other declarations. Only a few flags, counters, null references and the balloon helper get
 * initializers here. The one piece of behavior, the CreateParams override, marks the form's native
 * window as a tool window each time its handle is created.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using TorvoTix.QuickMessage;
using ShellLib;
using ShellDll;
using TorvoTix.Directory;
using CtiClientCommon;

namespace Assistant
{
    public partial class frmAssist : System.Windows.Forms.Form
    {
        #region Initializer

        /// <summary>
        /// Registers a system-wide hot key for the window hwnd. When the key is pressed, Windows
        /// posts WM_HOTKEY to that window with id in wParam. A nonzero return means success; with
        /// SetLastError set, Marshal.GetLastWin32Error gives the cause of a zero return, for
        /// example a key combination already taken by another program.
        /// </summary>
        [DllImport("user32", SetLastError=true)]
        private static extern int RegisterHotKey(IntPtr hwnd, int id, int fsModifiers, int vk);

        /// <summary>
        /// Releases a hot key. The hwnd and id must be the same pair passed to RegisterHotKey, or
        /// nothing is removed and zero is returned.
        /// </summary>
        [DllImport("user32", SetLastError=true)]
        private static extern int UnregisterHotKey(IntPtr hwnd, int id);

        /// <summary>
        /// Adds the string to the global atom table, or bumps the reference count of an existing
        /// entry, and returns its atom; zero means failure. String atoms lie in 0xC000 to 0xFFFF,
        /// so as a signed short they read as negative: 0xC001 comes back as -16383.
        /// </summary>
        [DllImport("kernel32", SetLastError=true)]
        private static extern short GlobalAddAtom(string lpString);

        /// <summary>
        /// Decrements the atom's reference count and removes the entry when it reaches zero. Win32
        /// returns zero on success and returns the atom itself on failure, so a nonzero result is
        /// the error case.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        private static extern short GlobalDeleteAtom(short nAtom);

        #endregion

        #region Fields

        internal ShellLib.ApplicationDesktopToolbar toolbar;
        private CtiClientCommon.ICtiClient m_client;
        /// <summary>
        /// Typed by the ElriNia.TelephonyFeatures enum from the referenced library; holding a copy
        /// of the last value lets a later value be compared against it.
        /// </summary>
        private ElriNia.TelephonyFeatures m_lastMask;
        internal bool m_recording;
        internal bool exitDo;
        internal CtiClientCommon.ClipboardViewer m_cbViewer;
        internal UserActivityHook actHook;
        internal bool m_clipping;
        internal bool m_sizeChanged;
        /// <summary>
        /// Same interface type that Clipboard.GetDataObject returns, so a whole clipboard snapshot
        /// with all its formats can be kept here rather than a single string.
        /// </summary>
        internal System.Windows.Forms.IDataObject m_savedClipboard;

        internal CtiClientCommon.frmDialpad Dialpad;
        internal CtiClientCommon.QMsgProcCls QMsg;
        /// <summary>
        /// Keeping the delegate instances in fields lets the same instance be passed both when
        /// subscribing and when unsubscribing with -=, which only removes a matching delegate.
        /// </summary>
        internal TorvoTix.QuickMessage.MessageReceivedEvent MsgReceiveHandler;
        internal TorvoTix.QuickMessage.MessageReplyEvent MsgReplyHandler;

        internal CtiClientCommon.IAcdConnection m_acdConn;
        internal System.Drawing.Image imgRecord;
        internal System.Drawing.Image imgRecStop;
        internal System.Drawing.Image imgDrop;
        internal System.Drawing.Image imgDial;
        internal System.Drawing.Image imgAnswer;
        internal System.Drawing.Image imgEncrypt;
        internal System.Drawing.Bitmap bmpCti;
        internal System.Drawing.Bitmap bmpSoft;
        internal System.Drawing.Bitmap bmpWarning;
        internal System.Drawing.Bitmap bmpRtc;
        internal System.Drawing.Bitmap bmpRtcA;
        internal bool keyStroke;
        #endregion

        #region Constants

        /// <summary>
        /// Bare file names with no directory, so they resolve against whatever base folder the
        /// caller combines them with. The .chm is a compiled HTML Help file.
        /// </summary>
        private const string NEW_TEXT_WAVE = "NewTextMessage.wav";
        private const string HELP_FILE = "PCPhone.chm";
        /// <summary>
        /// Windows message number for a pressed hot key registered through RegisterHotKey; a
        /// WndProc override compares Message.Msg against it.
        /// </summary>
        private const int WM_HOTKEY = 0x0312;
        /// <summary>
        /// Eight characters: parentheses, hyphen, hash, star, space, plus and period. Digits are
        /// not part of the string.
        /// </summary>
        private const string validChars = "()-#* +.";

        #endregion

        /// <summary>
        /// WinForms reads this property when it creates the native window handle, so the style
        /// applies at first creation and again whenever the handle is recreated, not when the
        /// property is read at other times.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // The OR adds the tool-window extended style (0x80) and leaves the base style
                // as it is. Style bits that the base form derives from properties such as
                // FormBorderStyle still reach the created window.
                cp.ExStyle |= 0x80;
                // A tool window is left out of the taskbar and out of the Alt+Tab list, which
                // keeps the form out of those lists even while it is shown.
                return cp;
            }
        }

        #region Member variables

        /// <summary>
        /// Starts empty, so any reader must handle a null entry until one is assigned.
        /// </summary>
        private CallTableEntry    m_balloonEntry = null;
        /// <summary>
        /// Created together with the form, so the balloon helper exists before the constructor body
        /// runs and a single instance serves the whole form.
        /// </summary>
        private TorvoTix.Controls.BalloonHelp m_callTip = new TorvoTix.Controls.BalloonHelp();
        private ToolStripButton    balloonButton;

        private bool busyBalloon;
        internal bool m_initComplete;
        internal bool active2;
        /// <summary>
        /// Three separate Tree references declared in one statement; each starts null until
        /// assigned.
        /// </summary>
        internal Tree m_DirectoryNodes, m_ContactNodes, m_PrivateNodes;
        internal Tree speedTree=null;
        internal TorvoTix.Directory.ContactItem m_curContact;
        internal bool m_unlocked;

        /// <summary>
        /// A Graphics object wraps a native device context; whoever assigns it owns that resource
        /// and releases it through Dispose.
        /// </summary>
        internal Graphics lblGraphics;
        private NameDisplayModes curMode;
        private int oldSize;
        /// <summary>
        /// The explicit false and 0 initializers here and on the next two fields equal the defaults
        /// C# would give anyway.
        /// </summary>
        private bool vmTransferPending = false;
        private bool VmInitPending = false;
        private int ServerTimeOffset = 0;

        #endregion
       
        #region Windows Code

        private System.Windows.Forms.Button btnDial;
        private System.Windows.Forms.ContextMenuStrip cmMain;
        private ToolStripMenuItem mnuExit;
        private ToolStripMenuItem mnuLamps;
        private System.Windows.Forms.ContextMenuStrip cmDir;
        private System.Windows.Forms.ComboBox cbNumber;
        /// <summary>
        /// Designer container that holds the non-control components, such as timers and image
        /// lists, that a designer-generated Dispose releases along with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private UtilityLibrary.Combos.TreeCombo cbtDir;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ImageList ilButtons;
        private System.Windows.Forms.ToolStrip tbButtons;
        private System.Windows.Forms.ToolStripButton tbAnswer;
        private System.Windows.Forms.ToolStripButton tbHold;
        private System.Windows.Forms.ToolStripButton tbTransfer;
        private System.Windows.Forms.ToolStripButton tbDrop;
        private System.Windows.Forms.ToolStripButton tbConf;
        private System.Windows.Forms.ToolStripButton tbRecord;
        private System.Windows.Forms.ToolStripButton tbPage;
        private System.Windows.Forms.ToolStripButton tbPark;
        private System.Windows.Forms.ToolStripButton tbUnpark;
        private ToolStrip tbCalls;
        private System.Windows.Forms.ImageList ilLamps;
        /// <summary>
        /// Eight call buttons, tbCall0 through tbCall7, with fixed slots rather than a collection.
        /// </summary>
        private System.Windows.Forms.ToolStripButton tbCall0;
        private System.Windows.Forms.ToolStripButton tbCall1;
        private System.Windows.Forms.ToolStripButton tbCall2;
        private System.Windows.Forms.ToolStripButton tbCall3;
        private System.Windows.Forms.ToolStripButton tbCall4;
        private System.Windows.Forms.ToolStripButton tbCall5;
        private System.Windows.Forms.ToolStripButton tbCall6;
        private System.Windows.Forms.ToolStripButton tbCall7;
        private System.Windows.Forms.ImageList ilCallType;
        private ToolStripMenuItem mnuCallLog;
        private System.Windows.Forms.ContextMenuStrip cmDirPop;
        private ToolStripMenuItem mnuDirEdit;
        private ToolStripMenuItem mnuDirDial;
        private ToolStripMenuItem mnuXfrBlind;
        private ToolStripMenuItem mnuXfrSup;
        private ToolStripMenuItem mnuConf;
        private ToolStripMenuItem mnuVMail;
        private ToolStripMenuItem mnuEMail;
        private ToolStripMenuItem mnuDel;
        private ToolStripMenuItem mnuTel;
        private ToolStripMenuItem mnuDialRules;
        private ToolStripMenuItem mnuSpeedDial;
        /// <summary>
        /// Fully qualified because System.Timers is also imported and defines its own Timer; a bare
        /// Timer would be ambiguous. This Windows Forms timer raises Tick on the UI thread, so its
        /// handlers can touch controls directly.
        /// </summary>
        private System.Windows.Forms.Timer tmrRefresh;
        private ToolStripMenuItem mnuLocSet;
        private System.Windows.Forms.ToolStripSeparator mnuSep1;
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
        private System.Windows.Forms.Timer tmrBalloon;
        private Button btnFile;
        private System.Windows.Forms.Timer tmrStart;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.ImageList ilTopLeftHorizontal;
        private System.Windows.Forms.ImageList ilTopLeftVertical;
        private System.Windows.Forms.ImageList ilBackground1;
        private System.Windows.Forms.ImageList ilPhone;
        private System.Windows.Forms.ImageList ilLights;
        /// <summary>
        /// Icon shown in the notification area, whose menu is the cmTaskTray strip declared just
        /// below.
        /// </summary>
        private System.Windows.Forms.NotifyIcon niTaskTray;
        private System.Windows.Forms.ContextMenuStrip cmTaskTray;
        private System.Windows.Forms.ToolStripMenuItem menuItem3;
        private System.Windows.Forms.ToolStripMenuItem menuItem4;
        private System.Windows.Forms.Button btnMainHold;
        private System.Windows.Forms.Timer tmrBusyBalloon;
        private ToolStripMenuItem menuItem5;
        private System.Windows.Forms.Timer tmrRedraw;
        private System.Windows.Forms.Timer tmrDelay;
        private ToolStripMenuItem mnuUpgrade;
        private ToolStripMenuItem menuItem6;
        private ToolStripMenuItem menuItem7;
        private ToolStripMenuItem menuItem8;
        private ToolStripMenuItem mnuPrefs;
        private System.Windows.Forms.Timer tmrPrefPop;
        private ToolStripMenuItem mnuTelCfg;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;
        private Button btnCM;
        private ToolStripMenuItem mnuDirectory;
        private ToolStripMenuItem mnuAnswer;
        private ToolStripMenuItem mnuHold;
        private ToolStripMenuItem mnuTransfer;
        private ToolStripMenuItem mnuDrop;
        private ToolStripMenuItem mnuConference;
        private ToolStripMenuItem mnuPage;
        private ToolStripMenuItem mnuPark;
        private ToolStripMenuItem mnuUnpark;
        private ToolStripMenuItem mnuRecord;
        private ToolStripMenuItem mnuForward;
        private ToolStripMenuItem mnuDND;
        private ToolStripMenuItem mnuBarge;
        private ToolStripMenuItem mnuMusic;
        private ToolStripMenuItem mnuCustMsg;
        private ToolStripMenuItem mnuAutoCB;
        private ToolStripMenuItem mnuAutoRedial;
        private ToolStripMenuItem mnuCBReq;
        private ToolStripMenuItem mnuVOSplit;
        private System.Windows.Forms.Timer tmrTrialPeriod;
        private ToolStripMenuItem mnuLNR;
        private ToolStripButton tbLNR;
        private ToolStripButton tbGrpPickup;
        private ToolStripButton tbOtherGrp;
        private ToolStripMenuItem mnuPickup;
        private ToolStripMenuItem mnuNote;
        private ToolStripButton tbNote;
        private ToolStripButton tbVOSplit;
        private ToolStripMenuItem mnuGrpPickup;
        private ToolStripMenuItem mnuOtherGrp;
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
        private ImageList ilContacts;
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
        private PictureBox picEncrypt;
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
        private System.Windows.Forms.Timer tmrClipboard;
        private ToolStripMenuItem cmPhone;
        private ToolStripButton tbXLMeeting;
        private ToolStripButton tbDataConf;
        private ToolStripMenuItem mnuDataConf;
        private ToolStripSplitButton btnAcd;
        private ToolStripMenuItem mnuXLMeeting;
        private ToolStripMenuItem mnuAgentMon;
        private ToolStripMenuItem mnuQueueMon;
        private System.Windows.Forms.ImageList ilAcd;
        private ContextMenuStrip cmAcd;
        private ToolStripMenuItem cmLogin;
        private ToolStripMenuItem cmLogout;
        private ToolStripMenuItem cmRest;
        private ToolStripMenuItem cmWrap;
        private ToolStripMenuItem cmEmergency;
        private ToolStripButton btnVAnnounce;
        private ToolStripMenuItem mnuVAnnounce;
        private ToolStripMenuItem mnuVoicemailMessages;
        /// <summary>
        /// Plain counter that starts at zero; a prescaler of this kind counts ticks of a timer such
        /// as tmrClipboard so that work runs only every Nth tick.
        /// </summary>
        private int TmrClipboardPrescaler = 0;
        private ImageList ilPark;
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
        
        /// <summary>
        /// Declared short, the same type GlobalAddAtom returns and GlobalDeleteAtom takes, so an
        /// atom can be stored and passed back without a cast. Passed to RegisterHotKey's int id, it
        /// widens implicitly and keeps its sign.
        /// </summary>
        private short HighlightedDialHotkeyID;
        #endregion

    }
}
