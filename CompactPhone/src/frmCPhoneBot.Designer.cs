namespace CompactPhone {
    partial class frmCPhoneBot : System.Windows.Forms.Form, CtiClientCommon.IVideoWindow {
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;
        private const string HELP_FILE = "PCPhone.chm";
        private const int WM_HOTKEY = 0x312;
        private const string validChars = "()-#* +.";
        private const string dialpad = "0123456789*#";
        private const int STANDARD_HEIGHT = 350;
        private const int STANDARD_WIDTH = 230;
        private const int VIDEO_HEIGHT = 230;
        private const int VIDEO2_WIDTH = 420;
        private const int VIDEO4_WIDTH = 800;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.ContextMenuStrip cmMenu;
        private System.Windows.Forms.ToolStripMenuItem mnuOpen;
        private System.Windows.Forms.ToolStripMenuItem mnuClose;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private System.Windows.Forms.Panel pnlOpened;
        private System.Windows.Forms.Panel pnlClosed;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.ImageList ilMotion;
        private System.Windows.Forms.FlowLayoutPanel pnlMenu;
        private System.Windows.Forms.Panel pnlDial;
        private System.Windows.Forms.Panel pnlMainMenu;
        private System.Windows.Forms.Button btnAnswer;
        private System.Windows.Forms.Button btnDrop;
        private System.Windows.Forms.Button btnDir;
        private System.Windows.Forms.Button btnCallLog;
        private TorvoTix.Controls.PictureButton btn1;
        private TorvoTix.Controls.PictureButton btnPound;
        private TorvoTix.Controls.PictureButton btn0;
        private TorvoTix.Controls.PictureButton btnaster;
        private TorvoTix.Controls.PictureButton btn9;
        private TorvoTix.Controls.PictureButton btn8;
        private TorvoTix.Controls.PictureButton btn7;
        private TorvoTix.Controls.PictureButton btn6;
        private TorvoTix.Controls.PictureButton btn5;
        private TorvoTix.Controls.PictureButton btn4;
        private TorvoTix.Controls.PictureButton btn3;
        private TorvoTix.Controls.PictureButton btn2;
        private TorvoTix.Controls.VolumeControl volumeControl1;
        private System.Windows.Forms.ToolStrip pnlButtons;
        private System.Windows.Forms.ToolStripButton btnAns;
        private System.Windows.Forms.ToolStripButton btnHold;
        private System.Windows.Forms.ToolStripButton btnTransfer;
        private System.Windows.Forms.ToolStripButton btnHangup;
        private System.Windows.Forms.ToolStripButton btnDial;
        private System.Windows.Forms.ToolStripButton btnConf;
        private System.Windows.Forms.ToolStripButton btnVideo;
        private System.Windows.Forms.ToolStripButton btnWhiteboard;
        private System.Windows.Forms.ToolStripButton btnShare;
        private System.Windows.Forms.ToolStripButton btnChat;
        private System.Windows.Forms.ToolStripButton btnFTP;
        private System.Windows.Forms.ToolStripButton btnOtherGrp;
        private System.Windows.Forms.ToolStripButton btnVoiceMail;
        private System.Windows.Forms.ToolStripButton btnDND;
        private System.Windows.Forms.ToolStripButton btnPhoneMsg;
        private System.Windows.Forms.ToolStripButton btnFwd;
        private System.Windows.Forms.ToolStripButton btnNight;
        private System.Windows.Forms.ToolStripButton btnUnpark;
        private System.Windows.Forms.ToolStripButton btnPark;
        private System.Windows.Forms.ToolStripButton btnPage;
        private System.Windows.Forms.ToolStripButton btnNote;
        private System.Windows.Forms.ToolStripButton btnRecord;
        private System.Windows.Forms.ToolStripButton btnMsg;
        private System.Windows.Forms.ToolStripButton btnRedirect;
        private System.Windows.Forms.ToolStripButton btnVoiceOver;
        private System.Windows.Forms.ToolStripButton btnRedial;
        private System.Windows.Forms.ToolStripButton btnGrpPickup;
        private System.Windows.Forms.ToolStripButton btnDirPickup;
        private System.Windows.Forms.ToolStripButton btnBarge;
        private System.Windows.Forms.ToolStripButton btnCustMsg;
        private System.Windows.Forms.ToolStripButton btnMusic;
        private System.Windows.Forms.ToolStripButton btnAutoCB;
        private System.Windows.Forms.ToolStripButton btnCBReq;
        private System.Windows.Forms.ToolStripButton btnAutoRedial;
        private System.Windows.Forms.Timer tmrStatus;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.ContextMenuStrip cmCalls;
        private System.Windows.Forms.ToolStripMenuItem cmNote;
        private System.Windows.Forms.ToolStripMenuItem cmRemove;
        private System.Windows.Forms.ToolStripMenuItem cmRedirect;
        private TorvoTix.Controls.PictureButton btnMenu;
        private System.Windows.Forms.ToolStrip tsTop;
        private System.Windows.Forms.ListBox lbTop;
        private System.Windows.Forms.ToolStripButton tbDir;
        private System.Windows.Forms.ToolStripButton tbContacts;
        private System.Windows.Forms.ToolStripButton tbPersonal;
        private System.Windows.Forms.ToolStripButton tbAllCalls;
        private System.Windows.Forms.ToolStripButton tbMissed;
        private System.Windows.Forms.ToolStripButton tbInbound;
        private System.Windows.Forms.ToolStripButton tbOutbound;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.PictureBox picMax;
        private System.Windows.Forms.ImageList ilDirection;
        private System.Windows.Forms.ImageList ilLamps;
        private System.Windows.Forms.Timer tmrKeyPress;
        private System.Windows.Forms.ToolStripMenuItem mnuView;
        private System.Windows.Forms.ToolStripMenuItem mnuWindow;
        private System.Windows.Forms.ToolStripMenuItem mnuToolbar;
        private System.Windows.Forms.Panel pnlBack;
        private System.Windows.Forms.ToolStrip tsVideo;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripButton btnPreview;
        private System.Windows.Forms.ToolStripButton btnMask;
        private System.Windows.Forms.ToolStripButton btnMirror;
        private System.Windows.Forms.ToolStripButton btnPause;
        private System.Windows.Forms.ToolStripButton btnPlay;
        private System.Windows.Forms.ToolStripButton btnStop;
        private System.Windows.Forms.ToolStripButton btnAdd;
        private System.Windows.Forms.ToolStripDropDownButton btnSize;
        private System.Windows.Forms.ToolStripMenuItem mnuSmall;
        private System.Windows.Forms.ToolStripMenuItem mnuLarge;
        private Draterio.Windows.Forms.EntryLib.v1.ELRichPanel rpVideo3;
        private Draterio.Windows.Forms.EntryLib.v1.ELRichPanel rpVideo2;
        private Draterio.Windows.Forms.EntryLib.v1.ELRichPanel rpVideo1;
        private Draterio.Windows.Forms.EntryLib.v1.ELRichPanel rpSelf;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.ContextMenuStrip cmVideo;
        private System.Windows.Forms.ToolStripMenuItem mnuEndCall;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem chatToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem whiteboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem applicationSharingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fileTransferToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuShareEnd;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton btnSwitch;
        private System.Windows.Forms.ImageList ilButtons;
        private System.Windows.Forms.ToolStripMenuItem mnuLinks;
        private System.Windows.Forms.ToolStripButton btnHead;
        private System.Windows.Forms.Timer tmrClipboard;
        private System.Windows.Forms.ToolStripButton btnCustomWindow;
        private System.Windows.Forms.ToolStripButton btnXLMeeting;
        private System.Windows.Forms.ToolStripButton btnDataConf;

        private frmCPhoneBot.TopStates topState;
        private frmCPhoneBot.BottomStates botState;
        private frmCPhoneBot.TopStates prevTopState;
        private frmCPhoneBot.BottomStates prevBottomState;
        internal bool m_mouseDown;
        internal CtiClientCommon.ICtiClient m_client;
        internal System.Drawing.Image imgEncrypt;
        internal System.Drawing.Image imgRecord;
        internal System.Drawing.Image imgRecStop;
        internal System.Drawing.Bitmap bmpCti;
        internal System.Drawing.Bitmap bmpSoft;
        internal ElriNia.TelephonyFeatures m_lastMask;
        internal bool m_recording;
        internal bool m_destActive;
        internal bool is120;
        internal bool m_dialing;
        internal bool m_typeB;
        internal bool loaded;
        internal System.Collections.Generic.List<ElriNia.LogEntry> m_curList;
        internal System.Collections.Generic.SortedList<string, TorvoTix.Directory.ContactItem> m_contacts;
        private frmCPhoneBot.LogView m_logView;
        private frmCPhoneBot.DirView m_dirView;
        internal System.Drawing.Bitmap m_bmpClosed;
        internal System.Drawing.Bitmap m_bmpBottom;
        internal System.Drawing.Bitmap m_bmpTop;
        internal System.Drawing.Bitmap m_bmpVid2;
        internal System.Drawing.Bitmap m_bmpVid4;
        internal bool m_paused;
        internal bool m_mirror;
        internal bool m_exit;
        internal bool m_loaded;
        internal CtiClientCommon.ClipboardViewer m_cbViewer;
        internal bool m_clipping;
        private int TmrClipboardPrescaler;
        private short HighlightedDialHotkeyID;
        private int lastCallCount;

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(System.IntPtr hWnd, int Msg, int wParam, int lParam);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        public static extern bool ReleaseCapture();

        [System.Runtime.InteropServices.DllImport("user32", EntryPoint = "RegisterHotKey", SetLastError = true)]
        private static extern int RegisterHotKey(System.IntPtr hwnd, int id, int fsModifiers, int vk);

        [System.Runtime.InteropServices.DllImport("user32", EntryPoint = "UnregisterHotKey", SetLastError = true)]
        private static extern int UnregisterHotKey(System.IntPtr hwnd, int id);

        [System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "GlobalAddAtom", SetLastError = true)]
        private static extern short GlobalAddAtom(string lpString);

        [System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "GlobalDeleteAtom", SetLastError = true)]
        private static extern short GlobalDeleteAtom(short nAtom);
    }
}
