/*
 * Hosts three directory panels (company, external contacts and personal) in one form and sends
 * menu, toolbar, context-menu and double-click commands to whichever panel is current, and from
 * there to the telephony client for dialing, transfers, messaging and presence. The curPanel field
 * is set by the lblDir, lblContacts and lblPersonal click handlers and is the state almost every
 * handler reads, together with isInternal and the client taken from CtiProvider. CtiProvider must
 * be assigned before Load, Initialize or the panel-switch handlers run, because they read
 * m_client. Closing only hides the form until Shutdown sets the stopping flag. Window geometry is
 * kept in the m_* fields and saved through the XML settings methods, while name order goes through
 * the registry ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Xml;
using ElriNia;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using CtiClientCommon;
using TorvoTix.UdpEvent;

namespace Directory
{
	public class frmDirectory : Form
	{
		/// <summary>
		/// Used as a resource key for the directory tab label, as the value of both AddInName and
		/// DisplayName, and as the name of the XML element that holds the window geometry.
		/// </summary>
		internal const string DIRECTORY_NAME = "Directory";
		/// <summary>
		/// Registry value name under which SaveSettings stores mnuFirstLast.Checked as "True" or
		/// "False", and from which LoadSettings reads it back.
		/// </summary>
		internal const string FIRST_LAST = "NameDisplayFirstLast";
        private const string HELP_FILE = "Directory.chm";

        /// <summary>
        /// The three panels are created in the constructor. Only one of them is inside pnlDir at a
        /// time; the lbl*_Click handlers clear pnlDir and add the chosen panel.
        /// </summary>
        private DirPanel dpContacts;
        private DirPanel dpCompany;
        private DirPanel dpPersonal;
        /// <summary>
        /// The panel that every command handler acts on. The lbl*_Click handlers set it, and
        /// LoadSettings(XmlTextReader) also sets it temporarily while routing XML to a panel. Many
        /// handlers return early or do nothing while it is null.
        /// </summary>
        private DirPanel curPanel;
        private CtiUser curUser;
        /// <summary>
        /// The entry that was selected when the action menu last opened. AltClick uses it, so an
        /// alternate-number dial uses the contact the menu was built for, not the current selection
        /// at click time.
        /// </summary>
        private ContactItem curItem;
        /// <summary>
        /// stopping is set only by Shutdown; until then the Closing handler cancels the close and
        /// hides the form. isInternal is true only while the company panel is shown, and it decides
        /// which wording the organization dialogs use.
        /// </summary>
        private bool stopping, isInternal = true;
        private ArrayList imgList = new ArrayList();
        /// <summary>
        /// Stays false until frmDirectory_Load finishes positioning the window, so the size and
        /// location events that fire during setup do not overwrite the saved geometry.
        /// </summary>
        internal bool loaded;
        /// <summary>
        /// -1 for both left and top means no saved position. Load then places the window 100 pixels
        /// right of and below the main form's origin. Width and height start at 600x400, which
        /// matches the minimum size.
        /// </summary>
        private int m_left = -1, m_top = -1, m_height = 400, m_width = 600;
        /// <summary>
        /// Images that SetPinTip assigns to lblPin: the unpinned one while the form is undocked,
        /// the pinned one while it is docked.
        /// </summary>
        private Image iPinned = CtiClientCommon.Properties.Resources.Pinned;
        private Image iUnpinned = CtiClientCommon.Properties.Resources.Unpinned;
        private ITelephonyApplication ctiApp;
        internal ICtiClient m_client;
		private bool m_allowCC;
        internal DataGridViewPrinter MyDataGridViewPrinter;

        /// <summary>
        /// Ordered lists of the action items that can be chosen for internal and for external
        /// panels. Their Tag strings are the values stored in a panel's VisibleActions, and
        /// mnuSetActions_Click uses the same order to build its checklist.
        /// </summary>
        private List<ToolStripMenuItem> internalActions;
        private List<ToolStripMenuItem> externalActions;

        private int pinRef;
        /// <summary>
        /// pinVisible controls whether AdjustPin shows lblPin. Load sets it for BLF-licensed,
        /// always-on-top sessions, and VisibleChanged recomputes it from the PBX model and window
        /// mode alone.
        /// </summary>
        private bool pinVisible;

        private System.Windows.Forms.MenuStrip mainMenu1;
		private System.Windows.Forms.ToolStripMenuItem mnuFile;
		private System.Windows.Forms.ToolStripMenuItem mnuEdit;
		private System.Windows.Forms.ToolStripMenuItem mnuView;
		private System.Windows.Forms.ToolStripMenuItem mnuHelp;
		private System.Windows.Forms.ToolStrip tbDir;
		private System.Windows.Forms.ToolStripDropDownButton tbNew;
		private System.Windows.Forms.ToolStripButton tbProps;
		private System.Windows.Forms.ToolStripButton tbDel;
		private System.Windows.Forms.ToolStripButton tbPrint;
		private System.Windows.Forms.ToolStripDropDownButton tbAction;
		private System.Windows.Forms.ImageList ilButtons;
		private System.Windows.Forms.ToolStripMenuItem mnuNewEntry;
		private System.Windows.Forms.ToolStripMenuItem mnuNewDept;
		private System.Windows.Forms.ToolStripMenuItem mnuProps;
		private System.Windows.Forms.ToolStripMenuItem mnuDelete;
		private System.Windows.Forms.ToolStripMenuItem mnuPrint;
		private System.Windows.Forms.ToolStripMenuItem mnuExit;
		private System.Windows.Forms.ToolStripMenuItem mnuSelAll;
		private System.Windows.Forms.ToolStripMenuItem mnuSearch;
		private System.Windows.Forms.ToolStripMenuItem mnuHidden;
		private System.Windows.Forms.ToolStripMenuItem mnuSetActions;
		private System.Windows.Forms.ToolStripMenuItem mnuSetCols;
		private System.Windows.Forms.ToolStripMenuItem mnuNameDisp;
		private System.Windows.Forms.ToolStripMenuItem mnuFirstLast;
		private System.Windows.Forms.ToolStripMenuItem mnuLastFirst;
		private System.Windows.Forms.Panel pnlDir;
		private System.Windows.Forms.ContextMenuStrip cmNew;
		private System.Windows.Forms.ToolStripMenuItem cmNewEntry;
		private System.Windows.Forms.ToolStripMenuItem cmNewDept;
		private System.Windows.Forms.ToolStripMenuItem mnuPrintAll;
		private System.Windows.Forms.ToolStripMenuItem mnuPrintSel;
		private System.Windows.Forms.ToolStripMenuItem mnuPageSetup;
		private System.Windows.Forms.ToolStripMenuItem mnuPreview;
		private System.Windows.Forms.ContextMenuStrip cmAction;
		private System.Windows.Forms.ToolStripMenuItem cmDialExt;
		private System.Windows.Forms.ToolStripMenuItem cmDialAlt;
		private System.Windows.Forms.ToolStripMenuItem cmVoiceMail;
		private System.Windows.Forms.ToolStripMenuItem cmTransfer;
		private System.Windows.Forms.ToolStripMenuItem cmConf;
		private System.Windows.Forms.ToolStripMenuItem cmVoiceOver;
		private System.Windows.Forms.ToolStripMenuItem cmCamp;
		private System.Windows.Forms.ToolStripMenuItem cmPickup;
		private System.Windows.Forms.ToolStripMenuItem cmRedirect;
		private System.Windows.Forms.ToolStripMenuItem cmEmail;
		private System.Windows.Forms.ToolStripMenuItem cmQuick;
		private System.Windows.Forms.ToolStripMenuItem cmNote;
		private System.Windows.Forms.ToolStripMenuItem cmProps;
		private System.Windows.Forms.ToolStripMenuItem cmDelete;
		private System.Windows.Forms.ToolStripMenuItem cmXfrSup;
		private System.Windows.Forms.ToolStripMenuItem cmXfrBlind;
		private System.Windows.Forms.ImageList ilLamps;
		private System.Windows.Forms.ToolStripMenuItem mnuImport;
		private System.Windows.Forms.ToolStripMenuItem mnuExport;
		private System.Windows.Forms.ToolStripMenuItem mnuContents;
		private System.Windows.Forms.ToolStripMenuItem mnuAbout;
		private System.Windows.Forms.ToolStripMenuItem mnuSpeedDial;
		private System.Windows.Forms.ToolStripMenuItem cmRegisterFunction;
		private System.Windows.Forms.ToolStripMenuItem cmPhMsg;
		private System.Windows.Forms.ToolStripMenuItem cmIM;
        private System.Windows.Forms.ToolStripPanel tspTop;
        private System.Windows.Forms.ToolStripSeparator mnuDivDial;
        private System.Windows.Forms.ToolStripSeparator mnuDivCC;
        private System.Windows.Forms.ToolStripSeparator mnuDivMsg;
        private System.Windows.Forms.ToolStripSeparator mnuDivProp;
        private System.Windows.Forms.ToolStrip tsDirectories;
        private System.Windows.Forms.ToolStripButton lblDir;
        private System.Windows.Forms.ToolStripButton lblContacts;
        private System.Windows.Forms.ToolStripButton lblPersonal;
        private System.Windows.Forms.ToolStripSeparator menuItem1;
        private System.Windows.Forms.ToolStripSeparator mnuDivExport;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.PageSetupDialog pageSetupDialog1;
        private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
        private System.Windows.Forms.PrintDialog printDialog1;
        private ToolStripMenuItem mnuVideo;
        private ToolStripSeparator mnuDivShare;
        private ToolStripMenuItem cmChat;
        private ToolStripMenuItem cmWhiteboard;
        private ToolStripMenuItem cmSharing;
        private ToolStripMenuItem cmFtp;
        private ToolStripMenuItem lastNameFirstNameToolStripMenuItem;
        private IContainer components;
        private ToolStripSeparator PresenceSeparator;
        private ToolStripMenuItem cmPresence;
        private ToolStripMenuItem cmXfrAlt;
        private ToolStripButton lblPin;
        private ToolStripMenuItem cmPresenceView;

		public frmDirectory():this(false)
		{
		}

        /// <summary>
        /// Builds the designer controls first and then creates the panels, because the panels need
        /// cmAction and pnlDir to exist. Only the company panel is added to pnlDir here, so it is
        /// the panel shown before any tab is clicked. All three panels share ContactDoubleClick and
        /// the cmAction popup, so each of those handlers must work out its target from curPanel and
        /// not from the sender.
        /// </summary>
        public frmDirectory(bool isJapan)
        {
            InitializeComponent();

            // 
            // dpPersonal
            // 
            dpPersonal = new DirPanel(false, true, isJapan);
            dpPersonal.Dock = DockStyle.Fill;
            dpPersonal.DoubleClick += new EventHandler(ContactDoubleClick);

            // 
            // dpContacts
            // 
            dpContacts = new DirPanel(false, false, isJapan);
            dpContacts.Dock = DockStyle.Fill;
            dpContacts.DoubleClick += new EventHandler(ContactDoubleClick);

            // 
            // dpCompany
            // 
            dpCompany = new DirPanel(true, false, isJapan);
            dpCompany.Dock = DockStyle.Fill;
            dpCompany.DoubleClick += new EventHandler(ContactDoubleClick);

            pnlDir.Controls.Add(dpCompany);

            Closing += new CancelEventHandler(frmDirectory_Closing);
            SizeChanged += new EventHandler(frmDirectory_SizeChanged);
            LocationChanged += new EventHandler(frmDirectory_LocationChanged);

            dpCompany.PopupMenu = cmAction;
            dpContacts.PopupMenu = cmAction;
            dpPersonal.PopupMenu = cmAction;

            // first off the default actions
            internalActions = new List<ToolStripMenuItem>();
			// This replaces the "Dial Ext" tag that InitializeComponent assigned. VisibleActions
			// and the popup's Tag lookups therefore match this item on "DialExtension".
			internalActions.Add(cmDialExt); cmDialExt.Tag = "DialExtension";
			internalActions.Add(cmDialAlt);
            internalActions.Add(cmVoiceMail);
            internalActions.Add(cmTransfer);
            internalActions.Add(cmConf);
            internalActions.Add(cmVoiceOver);
            internalActions.Add(cmCamp);
            internalActions.Add(cmPickup);
            internalActions.Add(mnuVideo);
            internalActions.Add(cmChat);
            internalActions.Add(cmSharing);
            internalActions.Add(cmWhiteboard);
            internalActions.Add(cmFtp);
            internalActions.Add(cmEmail);
            internalActions.Add(cmQuick);
            internalActions.Add(cmPhMsg);
            internalActions.Add(cmIM);
            internalActions.Add(cmNote);
            internalActions.Add(cmProps);
            internalActions.Add(cmDelete);

			// The company panel's default visible actions are the Tag strings of every internal
			// action, for example "Voice Mail" and "Conference". Convert.ToString turns a missing
			// Tag into an empty string, not null.
			StringCollection sc = new StringCollection();

			for (int i=0; i<internalActions.Count; i++)
			{
				sc.Add(Convert.ToString(internalActions[i].Tag));
			}
			dpCompany.VisibleActions = sc;

			// External panels get a smaller default set with no voice mail, voice-over, camp,
			// pickup, collaboration or messaging items.
			externalActions = new List<ToolStripMenuItem>();
			externalActions.Add(cmDialExt);
			externalActions.Add(cmDialAlt);
			externalActions.Add(cmTransfer);
			externalActions.Add(cmConf);
			externalActions.Add(cmEmail);
			externalActions.Add(cmNote);
			externalActions.Add(cmProps);
			externalActions.Add(cmDelete);

			sc = new StringCollection();

			for (int i=0; i<externalActions.Count; i++)
			{
				sc.Add(Convert.ToString(externalActions[i].Tag));
			}
			// The contacts and personal panels are both given the same StringCollection instance
			// as their defaults.
			dpContacts.VisibleActions = sc;
			dpPersonal.VisibleActions = sc;

            // The same 600x400 limit that DockChanged restores whenever the form is undocked.
            this.MinimumSize = new Size(600, 400);

            lblDir.Text = Constants.Strings.GetString(DIRECTORY_NAME);
            lblDir.ToolTipText = lblDir.Text;

            lblContacts.Text = Constants.Strings.GetString("Contacts");
            lblContacts.ToolTipText = lblContacts.Text;

            lblPersonal.Text = Constants.Strings.GetString("Personal");
            lblPersonal.ToolTipText = lblPersonal.Text;
        }

        /// <summary>
        /// Records the position only for an undocked, top-level window in the Normal state, so
        /// maximized or docked positions never replace the values that SaveSettings(XmlTextWriter)
        /// writes.
        /// </summary>
        private void frmDirectory_LocationChanged(object sender, EventArgs e)
        {
            try
            {
                if ((loaded) &&
                    (this.WindowState == FormWindowState.Normal) &&
                    (this.Dock == DockStyle.None) &&
                    (this.TopLevel))
                {
                    m_top = this.Top;
                    m_left = this.Left;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("frmDirectory_LocationChanged: " + ex.Message);
            }
        }

        /// <summary>
        /// Uses the same conditions as LocationChanged to decide when to record the size. For
        /// sessions whose license has the HasBlf bit it also calls AdjustPin so the tab strip and
        /// pin button follow the new toolbar layout.
        /// </summary>
        private void frmDirectory_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                if (loaded)
                {
                    if ((this.WindowState == FormWindowState.Normal) &&
                       (this.Dock == DockStyle.None) &&
                       (this.TopLevel))
                    {

                        m_width = this.Width;
                        m_height = this.Height;
                    }

					// The bitwise test checks the single HasBlf flag inside CurrentLicense, so
					// other license bits do not affect the result.
					if ((m_client != null) && ((m_client.CurrentLicense & LicenseMode.HasBlf) != 0))
					{
						AdjustPin(); 
					}
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("frmDirectory_SizeChanged: " + ex.Message);
            }
        }

        /// <summary>
        /// Disposes the designer components and then the three panels. The panels are disposed here
        /// explicitly because at most one of them is a child of pnlDir at any moment.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            try
            {
                if (loaded)
                {
                    if( disposing )
                    {
                        if(components != null)
                        {
                            components.Dispose();
                        }
                        if (dpCompany != null)
                        {
                            dpCompany.Dispose();
                        }
                        if (dpContacts != null)
                        {
                            dpContacts.Dispose();
                        }
                        if (dpPersonal != null)
                        {
                            dpPersonal.Dispose();
                        }
                    }
                    base.Dispose( disposing );
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("frmDirectory.Dispose: " + ex.Message);
            }
        }

        public DirPanel CompanyPanel
        {
            get
            {
                return dpCompany;
            }
        }

        public DirPanel ContactsPanel
        {
            get
            {
                return dpContacts;
            }
        }

        public DirPanel PersonalPanel
        {
            get
            {
                return dpPersonal;
            }
        }

        /// <summary>
        /// These properties pass straight through to each panel's CurrentDirectory. Setting one
        /// replaces the data source of that panel only; the other panels are not touched.
        /// </summary>
        public ContactDirectory InternalDirectory
		{
			get
			{
				return dpCompany.CurrentDirectory;
			}
			set
			{
				dpCompany.CurrentDirectory =value;
			}
		}

		public ContactDirectory ExternalDirectory
		{
			get
			{
				return dpContacts.CurrentDirectory;
			}
			set
			{
				dpContacts.CurrentDirectory =value;
			}
		}

        public ContactDirectory PersonalDirectory
        {
            get
            {
                return dpPersonal.CurrentDirectory;
            }
            set
            {
                dpPersonal.CurrentDirectory = value;
            }
        }

        public CtiUser CurrentUser
		{
			get
			{
				return curUser;
			}
			set
			{
				curUser = value;
			}
		}

		/// <summary>
		/// Shows or hides the call-control items and their separators. cmAction_Popup recomputes
		/// the visibility of the same items every time the menu opens, so this setting mostly
		/// affects mnuSetActions and the state before the first popup.
		/// </summary>
		public bool AllowCallControl
		{
			get
			{
				return m_allowCC;
			}
			set
			{
				m_allowCC = value;

                mnuSetActions.Visible = m_allowCC;
                cmCamp.Visible = m_allowCC;
                cmConf.Visible = m_allowCC;
                cmDialAlt.Visible = m_allowCC;
                cmDialExt.Visible = m_allowCC;
                cmEmail.Visible = m_allowCC;
                cmPickup.Visible = m_allowCC;
                cmQuick.Visible = m_allowCC;
                cmPhMsg.Visible = m_allowCC;
                cmRedirect.Visible = m_allowCC;
                cmTransfer.Visible = m_allowCC;
                cmVoiceMail.Visible = m_allowCC;
                cmVoiceOver.Visible = m_allowCC;
                cmXfrSup.Visible = m_allowCC;
                cmXfrBlind.Visible = m_allowCC;


                mnuDivDial.Visible = m_allowCC;
                mnuDivCC.Visible = m_allowCC;
                mnuDivMsg.Visible = m_allowCC;
                mnuDivProp.Visible = m_allowCC;
			}
		}

		/// <summary>
		/// Hides the tab strip so the user cannot switch away, selects the company panel through
		/// the same handler a tab click uses, and then shows the form. Any exception is logged and
		/// the form stays hidden.
		/// </summary>
		public void ShowDirectoryOnly()
		{
			try
			{
                tsDirectories.Visible = false;
                lblDir_Click(lblDir, null);
                Show();
			}
			catch (Exception ex)
			{
				Console.WriteLine("frmDirectory.ShowDirectoryOnly: "+ex.Message);
			}
        }

        /// <summary>
        /// Same as ShowDirectoryOnly but fixes the view on the external contacts panel.
        /// </summary>
        public void ShowContactsOnly()
        {
            try
            {
                tsDirectories.Visible = false;
                lblContacts_Click(lblContacts, null);
                Show();
            }
            catch (Exception ex)
            {
                Console.WriteLine("frmDirectory.ShowContactsOnly: " + ex.Message);
            }
        }

        /// <summary>
        /// Same as ShowDirectoryOnly but fixes the view on the personal panel.
        /// </summary>
        public void ShowPersonalOnly()
        {
            try
            {
                tsDirectories.Visible = false;
                lblPersonal_Click(lblPersonal, null);
                Show();
            }
            catch (Exception ex)
            {
                Console.WriteLine("frmDirectory.ShowPersonalOnly: " + ex.Message);
            }
        }

		/// <summary>
		/// Reloads all three panels. The argument passed to LoadList here is true, while the
		/// name-order handlers pass false.
		/// </summary>
		public void Reload()
		{
			try
			{
				if (dpCompany != null)
				{
					dpCompany.LoadList(true);
				}
				if (dpContacts != null)
				{
					dpContacts.LoadList(true);
				}
                if (dpPersonal != null)
                {
                    dpPersonal.LoadList(true);
                }
			}
            catch (Exception ex)
			{
				Console.WriteLine("frmDirectory.Reload: "+ex.Message);
            }
        }

        #region load/save

        /// <summary>
        /// Initializes each panel and then selects the company view. lblDir_Click reads
        /// m_client.CurrentUser, so CtiProvider must already be set; otherwise the exception is
        /// caught and only logged.
        /// </summary>
        public void Initialize()
        {
            try
            {
                if (dpCompany != null) dpCompany.Initialize();
                if (dpContacts != null) dpContacts.Initialize();
                if (dpPersonal != null) dpPersonal.Initialize();

                lblDir_Click(lblDir, null);
            }
            catch (Exception ex)
            {
                Console.WriteLine("frmDirectory.Initialize: " + ex.Message);
            }
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDirectory));
            this.tspTop = new System.Windows.Forms.ToolStripPanel();
            this.tbDir = new System.Windows.Forms.ToolStrip();
            this.ilButtons = new System.Windows.Forms.ImageList(this.components);
            this.tbNew = new System.Windows.Forms.ToolStripDropDownButton();
            this.cmNew = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmNewEntry = new System.Windows.Forms.ToolStripMenuItem();
            this.cmNewDept = new System.Windows.Forms.ToolStripMenuItem();
            this.tbProps = new System.Windows.Forms.ToolStripButton();
            this.tbDel = new System.Windows.Forms.ToolStripButton();
            this.tbPrint = new System.Windows.Forms.ToolStripButton();
            this.tbAction = new System.Windows.Forms.ToolStripDropDownButton();
            this.cmAction = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmDialExt = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDialAlt = new System.Windows.Forms.ToolStripMenuItem();
            this.cmVoiceMail = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDivDial = new System.Windows.Forms.ToolStripSeparator();
            this.cmTransfer = new System.Windows.Forms.ToolStripMenuItem();
            this.cmXfrSup = new System.Windows.Forms.ToolStripMenuItem();
            this.cmXfrBlind = new System.Windows.Forms.ToolStripMenuItem();
            this.cmXfrAlt = new System.Windows.Forms.ToolStripMenuItem();
            this.cmConf = new System.Windows.Forms.ToolStripMenuItem();
            this.cmVoiceOver = new System.Windows.Forms.ToolStripMenuItem();
            this.cmCamp = new System.Windows.Forms.ToolStripMenuItem();
            this.cmRedirect = new System.Windows.Forms.ToolStripMenuItem();
            this.cmPickup = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDivCC = new System.Windows.Forms.ToolStripSeparator();
            this.mnuVideo = new System.Windows.Forms.ToolStripMenuItem();
            this.cmChat = new System.Windows.Forms.ToolStripMenuItem();
            this.cmWhiteboard = new System.Windows.Forms.ToolStripMenuItem();
            this.cmSharing = new System.Windows.Forms.ToolStripMenuItem();
            this.cmFtp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDivShare = new System.Windows.Forms.ToolStripSeparator();
            this.cmEmail = new System.Windows.Forms.ToolStripMenuItem();
            this.cmQuick = new System.Windows.Forms.ToolStripMenuItem();
            this.cmPhMsg = new System.Windows.Forms.ToolStripMenuItem();
            this.cmIM = new System.Windows.Forms.ToolStripMenuItem();
            this.cmNote = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDivMsg = new System.Windows.Forms.ToolStripSeparator();
            this.cmProps = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDivProp = new System.Windows.Forms.ToolStripSeparator();
            this.cmDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSpeedDial = new System.Windows.Forms.ToolStripMenuItem();
            this.cmRegisterFunction = new System.Windows.Forms.ToolStripMenuItem();
            this.PresenceSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.cmPresence = new System.Windows.Forms.ToolStripMenuItem();
            this.cmPresenceView = new System.Windows.Forms.ToolStripMenuItem();
            this.tsDirectories = new System.Windows.Forms.ToolStrip();
            this.lblDir = new System.Windows.Forms.ToolStripButton();
            this.lblContacts = new System.Windows.Forms.ToolStripButton();
            this.lblPersonal = new System.Windows.Forms.ToolStripButton();
            this.lblPin = new System.Windows.Forms.ToolStripButton();
            this.mainMenu1 = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewEntry = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewDept = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuProps = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPrintAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPrintSel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPageSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuImport = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExport = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDivExport = new System.Windows.Forms.ToolStripSeparator();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSelAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSearch = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHidden = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSetActions = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSetCols = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNameDisp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFirstLast = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLastFirst = new System.Windows.Forms.ToolStripMenuItem();
            this.lastNameFirstNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuContents = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlDir = new System.Windows.Forms.Panel();
            this.ilLamps = new System.Windows.Forms.ImageList(this.components);
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
            this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.tspTop.SuspendLayout();
            this.tbDir.SuspendLayout();
            this.cmNew.SuspendLayout();
            this.cmAction.SuspendLayout();
            this.tsDirectories.SuspendLayout();
            this.mainMenu1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tspTop
            // 
            this.tspTop.Controls.Add(this.tbDir);
            this.tspTop.Controls.Add(this.tsDirectories);
            resources.ApplyResources(this.tspTop, "tspTop");
            this.tspTop.Name = "tspTop";
            this.tspTop.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.tspTop.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // tbDir
            // 
            resources.ApplyResources(this.tbDir, "tbDir");
            this.tbDir.ImageList = this.ilButtons;
            this.tbDir.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbNew,
            this.tbProps,
            this.tbDel,
            this.tbPrint,
            this.tbAction});
            this.tbDir.Name = "tbDir";
            // 
            // ilButtons
            // 
            this.ilButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilButtons.ImageStream")));
            this.ilButtons.TransparentColor = System.Drawing.Color.Transparent;
            this.ilButtons.Images.SetKeyName(0, "");
            this.ilButtons.Images.SetKeyName(1, "");
            this.ilButtons.Images.SetKeyName(2, "");
            this.ilButtons.Images.SetKeyName(3, "");
            this.ilButtons.Images.SetKeyName(4, "");
            this.ilButtons.Images.SetKeyName(5, "");
            this.ilButtons.Images.SetKeyName(6, "");
            this.ilButtons.Images.SetKeyName(7, "");
            this.ilButtons.Images.SetKeyName(8, "");
            this.ilButtons.Images.SetKeyName(9, "");
            this.ilButtons.Images.SetKeyName(10, "");
            this.ilButtons.Images.SetKeyName(11, "");
            this.ilButtons.Images.SetKeyName(12, "");
            this.ilButtons.Images.SetKeyName(13, "");
            this.ilButtons.Images.SetKeyName(14, "");
            this.ilButtons.Images.SetKeyName(15, "");
            // 
            // tbNew
            // 
            this.tbNew.DropDown = this.cmNew;
            resources.ApplyResources(this.tbNew, "tbNew");
            this.tbNew.Name = "tbNew";
            // 
            // cmNew
            // 
            this.cmNew.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmNewEntry,
            this.cmNewDept});
            this.cmNew.Name = "cmNew";
            this.cmNew.OwnerItem = this.tbNew;
            this.cmNew.ShowImageMargin = false;
            resources.ApplyResources(this.cmNew, "cmNew");
            // 
            // cmNewEntry
            // 
            this.cmNewEntry.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.cmNewEntry.Name = "cmNewEntry";
            resources.ApplyResources(this.cmNewEntry, "cmNewEntry");
            this.cmNewEntry.Click += new System.EventHandler(this.cmNewEntry_Click);
            // 
            // cmNewDept
            // 
            this.cmNewDept.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.cmNewDept.Name = "cmNewDept";
            resources.ApplyResources(this.cmNewDept, "cmNewDept");
            this.cmNewDept.Click += new System.EventHandler(this.cmNewDept_Click);
            // 
            // tbProps
            // 
            resources.ApplyResources(this.tbProps, "tbProps");
            this.tbProps.Name = "tbProps";
            this.tbProps.Click += new System.EventHandler(this.tbProps_Click);
            // 
            // tbDel
            // 
            resources.ApplyResources(this.tbDel, "tbDel");
            this.tbDel.Name = "tbDel";
            this.tbDel.Click += new System.EventHandler(this.tbDel_Click);
            // 
            // tbPrint
            // 
            resources.ApplyResources(this.tbPrint, "tbPrint");
            this.tbPrint.Name = "tbPrint";
            this.tbPrint.Click += new System.EventHandler(this.tbPrint_Click);
            // 
            // tbAction
            // 
            this.tbAction.DropDown = this.cmAction;
            resources.ApplyResources(this.tbAction, "tbAction");
            this.tbAction.Name = "tbAction";
            // 
            // cmAction
            // 
            this.cmAction.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmDialExt,
            this.cmDialAlt,
            this.cmVoiceMail,
            this.mnuDivDial,
            this.cmTransfer,
            this.cmXfrAlt,
            this.cmConf,
            this.cmVoiceOver,
            this.cmCamp,
            this.cmRedirect,
            this.cmPickup,
            this.mnuDivCC,
            this.mnuVideo,
            this.cmChat,
            this.cmWhiteboard,
            this.cmSharing,
            this.cmFtp,
            this.mnuDivShare,
            this.cmEmail,
            this.cmQuick,
            this.cmPhMsg,
            this.cmIM,
            this.cmNote,
            this.mnuDivMsg,
            this.cmProps,
            this.mnuDivProp,
            this.cmDelete,
            this.mnuSpeedDial,
            this.cmRegisterFunction,
            this.PresenceSeparator,
            this.cmPresence,
            this.cmPresenceView});
            this.cmAction.Name = "cmAction";
            this.cmAction.OwnerItem = this.tbAction;
            this.cmAction.ShowImageMargin = false;
            resources.ApplyResources(this.cmAction, "cmAction");
            this.cmAction.Opening += new System.ComponentModel.CancelEventHandler(this.cmAction_Popup);
            // 
            // cmDialExt
            // 
            this.cmDialExt.Name = "cmDialExt";
            resources.ApplyResources(this.cmDialExt, "cmDialExt");
            this.cmDialExt.Tag = "Dial Ext";
            this.cmDialExt.Click += new System.EventHandler(this.cmDialExt_Click);
            // 
            // cmDialAlt
            // 
            this.cmDialAlt.Name = "cmDialAlt";
            resources.ApplyResources(this.cmDialAlt, "cmDialAlt");
            this.cmDialAlt.Tag = "Dial Alternate";
            // 
            // cmVoiceMail
            // 
            this.cmVoiceMail.Name = "cmVoiceMail";
            resources.ApplyResources(this.cmVoiceMail, "cmVoiceMail");
            this.cmVoiceMail.Tag = "Voice Mail";
            this.cmVoiceMail.Click += new System.EventHandler(this.cmVoiceMail_Click);
            // 
            // mnuDivDial
            // 
            this.mnuDivDial.Name = "mnuDivDial";
            resources.ApplyResources(this.mnuDivDial, "mnuDivDial");
            // 
            // cmTransfer
            // 
            this.cmTransfer.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmXfrSup,
            this.cmXfrBlind});
            this.cmTransfer.Name = "cmTransfer";
            resources.ApplyResources(this.cmTransfer, "cmTransfer");
            this.cmTransfer.Tag = "Transfer";
            // 
            // cmXfrSup
            // 
            this.cmXfrSup.Name = "cmXfrSup";
            resources.ApplyResources(this.cmXfrSup, "cmXfrSup");
            this.cmXfrSup.Click += new System.EventHandler(this.cmXfrSup_Click);
            // 
            // cmXfrBlind
            // 
            this.cmXfrBlind.Name = "cmXfrBlind";
            resources.ApplyResources(this.cmXfrBlind, "cmXfrBlind");
            this.cmXfrBlind.Click += new System.EventHandler(this.cmXfrBlind_Click);
            // 
            // cmXfrAlt
            // 
            this.cmXfrAlt.Name = "cmXfrAlt";
            resources.ApplyResources(this.cmXfrAlt, "cmXfrAlt");
            // 
            // cmConf
            // 
            this.cmConf.Name = "cmConf";
            resources.ApplyResources(this.cmConf, "cmConf");
            this.cmConf.Tag = "Conference";
            this.cmConf.Click += new System.EventHandler(this.cmConf_Click);
            // 
            // cmVoiceOver
            // 
            this.cmVoiceOver.Name = "cmVoiceOver";
            resources.ApplyResources(this.cmVoiceOver, "cmVoiceOver");
            this.cmVoiceOver.Tag = "Voice Over";
            this.cmVoiceOver.Click += new System.EventHandler(this.cmVoiceOver_Click);
            // 
            // cmCamp
            // 
            this.cmCamp.Name = "cmCamp";
            resources.ApplyResources(this.cmCamp, "cmCamp");
            this.cmCamp.Tag = "Camp";
            this.cmCamp.Click += new System.EventHandler(this.cmCamp_Click);
            // 
            // cmRedirect
            // 
            this.cmRedirect.Name = "cmRedirect";
            resources.ApplyResources(this.cmRedirect, "cmRedirect");
            this.cmRedirect.Tag = "Call Redirect";
            this.cmRedirect.Click += new System.EventHandler(this.cmRedirect_Click);
            // 
            // cmPickup
            // 
            this.cmPickup.Name = "cmPickup";
            resources.ApplyResources(this.cmPickup, "cmPickup");
            this.cmPickup.Tag = "Call Pickup";
            this.cmPickup.Click += new System.EventHandler(this.cmPickup_Click);
            // 
            // mnuDivCC
            // 
            this.mnuDivCC.Name = "mnuDivCC";
            resources.ApplyResources(this.mnuDivCC, "mnuDivCC");
            // 
            // mnuVideo
            // 
            this.mnuVideo.Name = "mnuVideo";
            resources.ApplyResources(this.mnuVideo, "mnuVideo");
            this.mnuVideo.Tag = "Video Call";
            this.mnuVideo.Click += new System.EventHandler(this.mnuVideo_Click);
            // 
            // cmChat
            // 
            this.cmChat.Name = "cmChat";
            resources.ApplyResources(this.cmChat, "cmChat");
            this.cmChat.Tag = "Chat";
            this.cmChat.Click += new System.EventHandler(this.cmChat_Click);
            // 
            // cmWhiteboard
            // 
            this.cmWhiteboard.Name = "cmWhiteboard";
            resources.ApplyResources(this.cmWhiteboard, "cmWhiteboard");
            this.cmWhiteboard.Tag = "Whiteboard";
            this.cmWhiteboard.Click += new System.EventHandler(this.cmWhiteboard_Click);
            // 
            // cmSharing
            // 
            this.cmSharing.Name = "cmSharing";
            resources.ApplyResources(this.cmSharing, "cmSharing");
            this.cmSharing.Tag = "Application Sharing";
            this.cmSharing.Click += new System.EventHandler(this.cmSharing_Click);
            // 
            // cmFtp
            // 
            this.cmFtp.Name = "cmFtp";
            resources.ApplyResources(this.cmFtp, "cmFtp");
            this.cmFtp.Tag = "File Transfer";
            this.cmFtp.Click += new System.EventHandler(this.cmFtp_Click);
            // 
            // mnuDivShare
            // 
            this.mnuDivShare.Name = "mnuDivShare";
            resources.ApplyResources(this.mnuDivShare, "mnuDivShare");
            // 
            // cmEmail
            // 
            this.cmEmail.Name = "cmEmail";
            resources.ApplyResources(this.cmEmail, "cmEmail");
            this.cmEmail.Tag = "E-Mail";
            this.cmEmail.Click += new System.EventHandler(this.cmEmail_Click);
            // 
            // cmQuick
            // 
            this.cmQuick.Name = "cmQuick";
            resources.ApplyResources(this.cmQuick, "cmQuick");
            this.cmQuick.Tag = "Quick Message";
            this.cmQuick.Click += new System.EventHandler(this.cmQuick_Click);
            // 
            // cmPhMsg
            // 
            this.cmPhMsg.Name = "cmPhMsg";
            resources.ApplyResources(this.cmPhMsg, "cmPhMsg");
            this.cmPhMsg.Tag = "Phone Message";
            this.cmPhMsg.Click += new System.EventHandler(this.cmPhMsg_Click);
            // 
            // cmIM
            // 
            this.cmIM.Name = "cmIM";
            resources.ApplyResources(this.cmIM, "cmIM");
            this.cmIM.Tag = "Instant Message";
            this.cmIM.Click += new System.EventHandler(this.cmIM_Click);
            // 
            // cmNote
            // 
            this.cmNote.Name = "cmNote";
            resources.ApplyResources(this.cmNote, "cmNote");
            this.cmNote.Tag = "Add Note";
            this.cmNote.Click += new System.EventHandler(this.cmNote_Click);
            // 
            // mnuDivMsg
            // 
            this.mnuDivMsg.Name = "mnuDivMsg";
            resources.ApplyResources(this.mnuDivMsg, "mnuDivMsg");
            // 
            // cmProps
            // 
            this.cmProps.Name = "cmProps";
            resources.ApplyResources(this.cmProps, "cmProps");
            this.cmProps.Tag = "Properties";
            this.cmProps.Click += new System.EventHandler(this.cmProps_Click);
            // 
            // mnuDivProp
            // 
            this.mnuDivProp.Name = "mnuDivProp";
            resources.ApplyResources(this.mnuDivProp, "mnuDivProp");
            // 
            // cmDelete
            // 
            this.cmDelete.Name = "cmDelete";
            resources.ApplyResources(this.cmDelete, "cmDelete");
            this.cmDelete.Tag = "Delete";
            this.cmDelete.Click += new System.EventHandler(this.cmDelete_Click);
            // 
            // mnuSpeedDial
            // 
            this.mnuSpeedDial.Name = "mnuSpeedDial";
            resources.ApplyResources(this.mnuSpeedDial, "mnuSpeedDial");
            this.mnuSpeedDial.Tag = "Add to Speed Dial";
            this.mnuSpeedDial.Click += new System.EventHandler(this.mnuSpeedDial_Click);
            // 
            // cmRegisterFunction
            // 
            this.cmRegisterFunction.Name = "cmRegisterFunction";
            resources.ApplyResources(this.cmRegisterFunction, "cmRegisterFunction");
            this.cmRegisterFunction.Tag = "Register to Custom Window";
            this.cmRegisterFunction.Click += new System.EventHandler(this.cmRegisterFunction_Click);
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
            // cmPresenceView
            // 
            resources.ApplyResources(this.cmPresenceView, "cmPresenceView");
            this.cmPresenceView.Name = "cmPresenceView";
            this.cmPresenceView.Tag = "cmPresenceView";
            this.cmPresenceView.Click += new System.EventHandler(this.cmPresenceView_Click);
            // 
            // tsDirectories
            // 
            resources.ApplyResources(this.tsDirectories, "tsDirectories");
            this.tsDirectories.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblDir,
            this.lblContacts,
            this.lblPersonal,
            this.lblPin});
            this.tsDirectories.Name = "tsDirectories";
            // 
            // lblDir
            // 
            resources.ApplyResources(this.lblDir, "lblDir");
            this.lblDir.Name = "lblDir";
            this.lblDir.Click += new System.EventHandler(this.lblDir_Click);
            // 
            // lblContacts
            // 
            resources.ApplyResources(this.lblContacts, "lblContacts");
            this.lblContacts.Name = "lblContacts";
            this.lblContacts.Click += new System.EventHandler(this.lblContacts_Click);
            // 
            // lblPersonal
            // 
            resources.ApplyResources(this.lblPersonal, "lblPersonal");
            this.lblPersonal.Name = "lblPersonal";
            this.lblPersonal.Click += new System.EventHandler(this.lblPersonal_Click);
            // 
            // lblPin
            // 
            resources.ApplyResources(this.lblPin, "lblPin");
            this.lblPin.Name = "lblPin";
            this.lblPin.Click += new System.EventHandler(this.lblPin_Click);
            // 
            // mainMenu1
            // 
            this.mainMenu1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuEdit,
            this.mnuView,
            this.mnuHelp});
            resources.ApplyResources(this.mainMenu1, "mainMenu1");
            this.mainMenu1.Name = "mainMenu1";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNewEntry,
            this.mnuNewDept,
            this.mnuProps,
            this.mnuDelete,
            this.mnuPrint,
            this.menuItem1,
            this.mnuImport,
            this.mnuExport,
            this.mnuDivExport,
            this.mnuExit});
            this.mnuFile.MergeIndex = 0;
            this.mnuFile.Name = "mnuFile";
            resources.ApplyResources(this.mnuFile, "mnuFile");
            this.mnuFile.DropDownOpening += new System.EventHandler(this.mnuFile_DropDownOpening);
            // 
            // mnuNewEntry
            // 
            this.mnuNewEntry.MergeIndex = 0;
            this.mnuNewEntry.Name = "mnuNewEntry";
            resources.ApplyResources(this.mnuNewEntry, "mnuNewEntry");
            this.mnuNewEntry.Click += new System.EventHandler(this.mnuNewEntry_Click);
            // 
            // mnuNewDept
            // 
            this.mnuNewDept.MergeIndex = 1;
            this.mnuNewDept.Name = "mnuNewDept";
            resources.ApplyResources(this.mnuNewDept, "mnuNewDept");
            this.mnuNewDept.Click += new System.EventHandler(this.mnuNewDept_Click);
            // 
            // mnuProps
            // 
            this.mnuProps.MergeIndex = 2;
            this.mnuProps.Name = "mnuProps";
            resources.ApplyResources(this.mnuProps, "mnuProps");
            this.mnuProps.Click += new System.EventHandler(this.mnuProps_Click);
            // 
            // mnuDelete
            // 
            this.mnuDelete.MergeIndex = 3;
            this.mnuDelete.Name = "mnuDelete";
            resources.ApplyResources(this.mnuDelete, "mnuDelete");
            this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
            // 
            // mnuPrint
            // 
            this.mnuPrint.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuPrintAll,
            this.mnuPrintSel,
            this.mnuPageSetup,
            this.mnuPreview});
            this.mnuPrint.MergeIndex = 4;
            this.mnuPrint.Name = "mnuPrint";
            resources.ApplyResources(this.mnuPrint, "mnuPrint");
            this.mnuPrint.Click += new System.EventHandler(this.mnuPrint_Click);
            // 
            // mnuPrintAll
            // 
            this.mnuPrintAll.MergeIndex = 0;
            this.mnuPrintAll.Name = "mnuPrintAll";
            resources.ApplyResources(this.mnuPrintAll, "mnuPrintAll");
            this.mnuPrintAll.Click += new System.EventHandler(this.mnuPrintAll_Click);
            // 
            // mnuPrintSel
            // 
            this.mnuPrintSel.MergeIndex = 1;
            this.mnuPrintSel.Name = "mnuPrintSel";
            resources.ApplyResources(this.mnuPrintSel, "mnuPrintSel");
            this.mnuPrintSel.Click += new System.EventHandler(this.mnuPrintSel_Click);
            // 
            // mnuPageSetup
            // 
            this.mnuPageSetup.MergeIndex = 2;
            this.mnuPageSetup.Name = "mnuPageSetup";
            resources.ApplyResources(this.mnuPageSetup, "mnuPageSetup");
            this.mnuPageSetup.Click += new System.EventHandler(this.mnuPageSetup_Click);
            // 
            // mnuPreview
            // 
            this.mnuPreview.MergeIndex = 3;
            this.mnuPreview.Name = "mnuPreview";
            resources.ApplyResources(this.mnuPreview, "mnuPreview");
            this.mnuPreview.Click += new System.EventHandler(this.mnuPreview_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.MergeIndex = 5;
            this.menuItem1.Name = "menuItem1";
            resources.ApplyResources(this.menuItem1, "menuItem1");
            // 
            // mnuImport
            // 
            this.mnuImport.MergeIndex = 6;
            this.mnuImport.Name = "mnuImport";
            resources.ApplyResources(this.mnuImport, "mnuImport");
            this.mnuImport.Click += new System.EventHandler(this.mnuImport_Click);
            // 
            // mnuExport
            // 
            this.mnuExport.MergeIndex = 7;
            this.mnuExport.Name = "mnuExport";
            resources.ApplyResources(this.mnuExport, "mnuExport");
            this.mnuExport.Click += new System.EventHandler(this.mnuExport_Click);
            // 
            // mnuDivExport
            // 
            this.mnuDivExport.MergeIndex = 8;
            this.mnuDivExport.Name = "mnuDivExport";
            resources.ApplyResources(this.mnuDivExport, "mnuDivExport");
            // 
            // mnuExit
            // 
            this.mnuExit.MergeIndex = 9;
            this.mnuExit.Name = "mnuExit";
            resources.ApplyResources(this.mnuExit, "mnuExit");
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuEdit
            // 
            this.mnuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSelAll,
            this.mnuSearch});
            this.mnuEdit.MergeIndex = 1;
            this.mnuEdit.Name = "mnuEdit";
            resources.ApplyResources(this.mnuEdit, "mnuEdit");
            // 
            // mnuSelAll
            // 
            this.mnuSelAll.MergeIndex = 0;
            this.mnuSelAll.Name = "mnuSelAll";
            resources.ApplyResources(this.mnuSelAll, "mnuSelAll");
            this.mnuSelAll.Click += new System.EventHandler(this.mnuSelAll_Click);
            // 
            // mnuSearch
            // 
            this.mnuSearch.MergeIndex = 1;
            this.mnuSearch.Name = "mnuSearch";
            resources.ApplyResources(this.mnuSearch, "mnuSearch");
            this.mnuSearch.Click += new System.EventHandler(this.mnuSearch_Click);
            // 
            // mnuView
            // 
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHidden,
            this.mnuSetActions,
            this.mnuSetCols,
            this.mnuNameDisp});
            this.mnuView.MergeIndex = 2;
            this.mnuView.Name = "mnuView";
            resources.ApplyResources(this.mnuView, "mnuView");
            // 
            // mnuHidden
            // 
            this.mnuHidden.MergeIndex = 0;
            this.mnuHidden.Name = "mnuHidden";
            resources.ApplyResources(this.mnuHidden, "mnuHidden");
            this.mnuHidden.Click += new System.EventHandler(this.mnuHidden_Click);
            // 
            // mnuSetActions
            // 
            this.mnuSetActions.MergeIndex = 1;
            this.mnuSetActions.Name = "mnuSetActions";
            resources.ApplyResources(this.mnuSetActions, "mnuSetActions");
            this.mnuSetActions.Click += new System.EventHandler(this.mnuSetActions_Click);
            // 
            // mnuSetCols
            // 
            this.mnuSetCols.MergeIndex = 2;
            this.mnuSetCols.Name = "mnuSetCols";
            resources.ApplyResources(this.mnuSetCols, "mnuSetCols");
            this.mnuSetCols.Click += new System.EventHandler(this.mnuSetCols_Click);
            // 
            // mnuNameDisp
            // 
            this.mnuNameDisp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFirstLast,
            this.mnuLastFirst,
            this.lastNameFirstNameToolStripMenuItem});
            this.mnuNameDisp.MergeIndex = 3;
            this.mnuNameDisp.Name = "mnuNameDisp";
            resources.ApplyResources(this.mnuNameDisp, "mnuNameDisp");
            // 
            // mnuFirstLast
            // 
            this.mnuFirstLast.Checked = true;
            this.mnuFirstLast.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuFirstLast.MergeIndex = 0;
            this.mnuFirstLast.Name = "mnuFirstLast";
            resources.ApplyResources(this.mnuFirstLast, "mnuFirstLast");
            this.mnuFirstLast.Click += new System.EventHandler(this.mnuFirstLast_Click);
            // 
            // mnuLastFirst
            // 
            this.mnuLastFirst.MergeIndex = 1;
            this.mnuLastFirst.Name = "mnuLastFirst";
            resources.ApplyResources(this.mnuLastFirst, "mnuLastFirst");
            this.mnuLastFirst.Click += new System.EventHandler(this.mnuLastFirst_Click);
            // 
            // lastNameFirstNameToolStripMenuItem
            // 
            this.lastNameFirstNameToolStripMenuItem.Name = "lastNameFirstNameToolStripMenuItem";
            resources.ApplyResources(this.lastNameFirstNameToolStripMenuItem, "lastNameFirstNameToolStripMenuItem");
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuContents,
            this.mnuAbout});
            this.mnuHelp.MergeIndex = 3;
            this.mnuHelp.Name = "mnuHelp";
            resources.ApplyResources(this.mnuHelp, "mnuHelp");
            // 
            // mnuContents
            // 
            this.mnuContents.MergeIndex = 0;
            this.mnuContents.Name = "mnuContents";
            resources.ApplyResources(this.mnuContents, "mnuContents");
            this.mnuContents.Click += new System.EventHandler(this.mnuContents_Click);
            // 
            // mnuAbout
            // 
            this.mnuAbout.MergeIndex = 1;
            this.mnuAbout.Name = "mnuAbout";
            resources.ApplyResources(this.mnuAbout, "mnuAbout");
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // pnlDir
            // 
            resources.ApplyResources(this.pnlDir, "pnlDir");
            this.pnlDir.Name = "pnlDir";
            // 
            // ilLamps
            // 
            this.ilLamps.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilLamps.ImageStream")));
            this.ilLamps.TransparentColor = System.Drawing.Color.Transparent;
            this.ilLamps.Images.SetKeyName(0, "");
            this.ilLamps.Images.SetKeyName(1, "");
            this.ilLamps.Images.SetKeyName(2, "");
            this.ilLamps.Images.SetKeyName(3, "");
            this.ilLamps.Images.SetKeyName(4, "");
            // 
            // printDocument1
            // 
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
            // 
            // pageSetupDialog1
            // 
            this.pageSetupDialog1.Document = this.printDocument1;
            // 
            // printPreviewDialog1
            // 
            resources.ApplyResources(this.printPreviewDialog1, "printPreviewDialog1");
            this.printPreviewDialog1.Document = this.printDocument1;
            this.printPreviewDialog1.Name = "printPreviewDialog1";
            // 
            // printDialog1
            // 
            this.printDialog1.Document = this.printDocument1;
            // 
            // frmDirectory
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.pnlDir);
            this.Controls.Add(this.tspTop);
            this.Controls.Add(this.mainMenu1);
            this.Name = "frmDirectory";
            this.Load += new System.EventHandler(this.frmDirectory_Load);
            this.DockChanged += new System.EventHandler(this.frmDirectory_DockChanged);
            this.VisibleChanged += new System.EventHandler(this.frmDirectory_VisibleChanged);
            this.tspTop.ResumeLayout(false);
            this.tspTop.PerformLayout();
            this.tbDir.ResumeLayout(false);
            this.tbDir.PerformLayout();
            this.cmNew.ResumeLayout(false);
            this.cmAction.ResumeLayout(false);
            this.tsDirectories.ResumeLayout(false);
            this.tsDirectories.PerformLayout();
            this.mainMenu1.ResumeLayout(false);
            this.mainMenu1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The toolbar print button always prints the whole list; printing only the selection is
		/// reached through mnuPrintSel.
		/// </summary>
		private void tbPrint_Click(object sender, System.EventArgs e)
		{
			mnuPrintAll_Click(sender, e);
		}

		private void tbDel_Click(object sender, System.EventArgs e)
		{
			mnuDelete_Click(sender, e);		
		}

		private void tbProps_Click(object sender, System.EventArgs e)
		{
			mnuProps_Click(sender, e);		
		}

        /// <summary>
        /// Handles Alt+S before normal key routing. Only the key-code bits are compared with S, so
        /// Ctrl+Alt+S or Shift+Alt+S also start a search. Returning true stops the key from
        /// reaching the focused control.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // is the search shortcut
            if ((keyData & Keys.KeyCode) == Keys.S &&
               (keyData & Keys.Alt) != 0)
            {
                mnuSearch_Click(mnuSearch, null);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

		/// <summary>
		/// Puts the company panel into pnlDir and rebuilds the menus for it. Clearing pnlDir first
		/// keeps only one panel docked in it, because every panel uses DockStyle.Fill.
		/// </summary>
		private void lblDir_Click(object sender, System.EventArgs e)
		{
			pnlDir.Controls.Clear();
			pnlDir.Controls.Add(dpCompany);

			dpCompany.Visible = true;
			dpContacts.Visible = false;
            dpPersonal.Visible = false;

			pnlDir.Invalidate();

			curPanel = dpCompany;
			isInternal = true;
			
			mnuNewDept.Text = Constants.Strings.GetString("Departments");
			cmNewDept.Text = Constants.Strings.GetString("New_Department");

			// The user is read fresh from the client on every switch, so permission changes take
			// effect the next time a tab is clicked. If the user is null, the enabled states from
			// the previous panel are kept.
			curUser = m_client.CurrentUser;
			if (curUser != null)
			{
				mnuNewDept.Enabled = curUser.CanEditDirectory;
				cmNewDept.Enabled = curUser.CanEditDirectory;
				mnuDelete.Enabled = curUser.CanEditDirectory;
				tbDel.Enabled = curUser.CanEditDirectory;
				cmDelete.Enabled = curUser.CanEditDirectory;
				mnuNewEntry.Enabled = curUser.CanEditDirectory;
				cmNewEntry.Enabled = curUser.CanEditDirectory;
				cmNote.Enabled = curUser.CanEditDirectory;
			}

            // The hidden-entries toggle is offered only on the company panel. Import and export
            // are offered only on the other two panels.
            mnuHidden.Visible = true;
			mnuImport.Visible = false;
			mnuExport.Visible = false;
			mnuDivExport.Visible = false;

			mnuDivCC.Visible = true;
			cmDialExt.Text = Constants.Strings.GetString("DialExtension");
		}

		/// <summary>
		/// Shows the external contacts panel. The organization items are renamed to companies,
		/// editing is gated by CanEditContacts, and the first dial item is relabelled with the
		/// "DialMain" string.
		/// </summary>
		private void lblContacts_Click(object sender, System.EventArgs e)
		{
			pnlDir.Controls.Clear();
			pnlDir.Controls.Add(dpContacts);

			dpContacts.Visible = true;
			dpCompany.Visible = false;
            dpPersonal.Visible = false;

			pnlDir.Invalidate();

			curPanel = dpContacts;
			isInternal = false;

			mnuNewDept.Text = Constants.Strings.GetString("Companies");
			cmNewDept.Text = Constants.Strings.GetString("New_Company");
			
			curUser = m_client.CurrentUser;
			if (curUser != null)
			{
				mnuNewDept.Enabled = curUser.CanEditContacts;
				cmNewDept.Enabled = curUser.CanEditContacts;
				mnuDelete.Enabled = curUser.CanEditContacts;
				tbDel.Enabled = curUser.CanEditContacts;
				cmDelete.Enabled = curUser.CanEditContacts;
				mnuNewEntry.Enabled = curUser.CanEditContacts;
				cmNewEntry.Enabled = curUser.CanEditContacts;
				cmNote.Enabled = curUser.CanEditContacts;
			}

            mnuHidden.Visible = false;

			mnuImport.Visible = true;
			mnuExport.Visible = true;
			mnuDivExport.Visible = true;

			cmDialExt.Text = Constants.Strings.GetString("DialMain");
			mnuDivCC.Visible = false;
		}

        /// <summary>
        /// Shows the personal panel. It uses the curUser already stored and does not read it again;
        /// when a user is known, every edit item is enabled without any permission check.
        /// </summary>
        private void lblPersonal_Click(object sender, System.EventArgs e)
        {
            pnlDir.Controls.Clear();
            pnlDir.Controls.Add(dpPersonal);

            dpContacts.Visible = false;
            dpCompany.Visible = false;
            dpPersonal.Visible = true;

            pnlDir.Invalidate();

            curPanel = dpPersonal;
            isInternal = false;

            mnuNewDept.Text = Constants.Strings.GetString("Companies");
            cmNewDept.Text = Constants.Strings.GetString("New_Company");

            if (curUser != null)
            {
                mnuNewDept.Enabled = true;
                cmNewDept.Enabled = true;
                mnuDelete.Enabled = true;
                tbDel.Enabled = true;
                cmDelete.Enabled = true;
                mnuNewEntry.Enabled = true;
                cmNewEntry.Enabled = true;
                cmNote.Enabled = true;
            }

            mnuHidden.Visible = false;

            mnuImport.Visible = true;
            mnuExport.Visible = true;
            mnuDivExport.Visible = true;

            cmDialExt.Text = Constants.Strings.GetString("DialMain");
            mnuDivCC.Visible = false;
        }

		private void mnuNewEntry_Click(object sender, System.EventArgs e)
		{
			if (curPanel != null)
			{
				curPanel.NewEntry();
			}
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			this.Hide();
		}

		/// <summary>
		/// Opens the organization maintenance dialog on the current panel's organizations. On OK it
		/// applies the dialog's removed, added and renamed lists to the directory in that order.
		/// Cancel changes nothing.
		/// </summary>
		private void mnuNewDept_Click(object sender, System.EventArgs e)
		{
			frmOrgMaint dlg = new frmOrgMaint();

			dlg.IsInternal = isInternal;
			dlg.Original = curPanel.Organizations;

			DialogResult dr = dlg.ShowDialog(this);

			if (dr == DialogResult.OK)
			{
				OrgList ol = dlg.RemovedOrgs;
				foreach (Organization o in ol)
				{
					curPanel.CurrentDirectory.RemoveOrganization(o);
				}
				ol = dlg.AddedOrgs;
				foreach (Organization o in ol)
				{
					curPanel.CurrentDirectory.AddOrganization(o);
				}
				ol = dlg.RenamedOrgs;
				foreach (Organization o in ol)
				{
					curPanel.CurrentDirectory.UpdateOrganization(o);
				}
			}
		}

		private void mnuDelete_Click(object sender, System.EventArgs e)
		{
			if (curPanel != null)
			{
				curPanel.DeleteEntries();
			}
		}

		private void mnuPrint_Click(object sender, System.EventArgs e)
		{
			
		}

		private void mnuSelAll_Click(object sender, System.EventArgs e)
		{
			if (curPanel != null)
			{
				curPanel.SelectAll();
			}		
		}

		private void mnuSearch_Click(object sender, System.EventArgs e)
		{
			if (curPanel != null)
			{
				curPanel.BeginSearch();
			}		
		}

		/// <summary>
		/// Changes the global FullName.DisplayMode only when it differs, and then reloads every
		/// panel and the client's speed-dial list so all names are shown in the new order. Clicking
		/// the mode that is already active does nothing.
		/// </summary>
		private void mnuFirstLast_Click(object sender, System.EventArgs e)
		{
			if (FullName.DisplayMode != NameDisplayModes.FirstLast)
			{
				FullName.DisplayMode = NameDisplayModes.FirstLast;
				dpCompany.LoadList(false);
				dpContacts.LoadList(false);
                dpPersonal.LoadList(false);

				mnuFirstLast.Checked = true;
				mnuLastFirst.Checked = false;

                m_client.ReloadSpeedDialList();
			}
		}

		/// <summary>
		/// Mirror of mnuFirstLast_Click for last-name-first order. The two check marks are always
		/// set as opposites.
		/// </summary>
		private void mnuLastFirst_Click(object sender, System.EventArgs e)
		{
			if (FullName.DisplayMode != NameDisplayModes.LastFirst)
			{
				FullName.DisplayMode = NameDisplayModes.LastFirst;
				dpCompany.LoadList(false);
				dpContacts.LoadList(false);
                dpPersonal.LoadList(false);

				mnuFirstLast.Checked = false;
				mnuLastFirst.Checked = true;

                m_client.ReloadSpeedDialList();
            }
		}

		/// <summary>
		/// Toggles the check mark and passes it to the panel's ShowHidden. Nothing happens on
		/// external panels, even though the item is hidden there anyway.
		/// </summary>
		private void mnuHidden_Click(object sender, System.EventArgs e)
		{
			if ((curPanel != null) && curPanel.IsInternal)
			{
				if (mnuHidden.Checked)
				{
					mnuHidden.Checked = false;
				}
				else
				{
					mnuHidden.Checked = true;
				}
				curPanel.ShowHidden = mnuHidden.Checked;
			}
		}

		/// <summary>
		/// Builds a checklist from the internal or external action list; an item is checked when
		/// its Tag is in the panel's VisibleActions. On OK it rebuilds the collection by index.
		/// This only works because the checklist rows were added in the same order as tsi.
		/// </summary>
		private void mnuSetActions_Click(object sender, System.EventArgs e)
		{
			if (curPanel == null)
			{
				return;
			}
			frmChkList dlg = new frmChkList();

			dlg.Text = Constants.Strings.GetString("SelectActions");
			CheckedListBox chk = dlg.CheckedList;
			chk.Items.Clear();

			int n;
			bool vis;
			StringCollection sc = curPanel.VisibleActions;

			List<ToolStripMenuItem> tsi;

			if (curPanel.IsInternal)
			{
				tsi = internalActions;
			}
			else
			{
				tsi = externalActions;
			}

			for (n = 0; n < tsi.Count; n++)
			{
				// IndexOf is an exact, case-sensitive string match. A stored "Dial Ext" therefore
				// no longer matches cmDialExt, whose Tag the constructor changed to
				// "DialExtension".
				vis = sc.IndexOf(Convert.ToString(tsi[n].Tag)) >= 0;
				chk.Items.Add(tsi[n].Text, vis);
			}

			// ParentForm is the owner when the directory is hosted inside another form. For a
			// top-level window it is null and the dialog has no owner.
			DialogResult dr = dlg.ShowDialog(this.ParentForm);

			if (dr == DialogResult.OK)
			{
				sc = new StringCollection();
				for (n = 0; n < chk.Items.Count; n++)
				{
					if (chk.GetItemChecked(n))
					{
						sc.Add(Convert.ToString(tsi[n].Tag));
					}
				}
				curPanel.VisibleActions = sc;
			}

			dlg.Dispose();
		}

		private void mnuSetCols_Click(object sender, System.EventArgs e)
		{
			if (curPanel != null)
			{
				curPanel.SelectVisibleColumns();
			}		
		}

		/// <summary>
		/// Disables printing when no printers are installed, applies the type-B images, sizes and
		/// places the window, sets loaded, optionally shows the pin button, and finally selects the
		/// company view. A failure at any step is logged and skips the steps after it, including
		/// setting loaded.
		/// </summary>
		private void frmDirectory_Load(object sender, System.EventArgs e)
		{
            try
            {
                PrinterSettings.StringCollection psc = PrinterSettings.InstalledPrinters;

                if ((psc == null) ||
                   (psc.Count == 0))
                {
                    mnuPrint.Enabled = false;
                    mnuPageSetup.Enabled = false;
                    mnuPreview.Enabled = false;
                }

                if ((m_client != null) && m_client.IsTypeB)
                {
                    ApplyImages();
                }

                cmPresenceView.Text = Constants.Strings.GetString("PresenceViewEvents");

                mnuNameDisp.Visible = false;

                // Width is raised so the toolbar, a gap equal to the toolbar height, and the tab
                // strip all fit. For example, tbDir 200 wide and 25 high with a 300-wide tab strip
                // needs 525; a saved width of 450 becomes 525, while 600 stays 600.
                if (m_width < tbDir.Width + tbDir.Height + tsDirectories.Width)
                {
                    m_width = tbDir.Width + tbDir.Height + tsDirectories.Width;
                }
                Width = m_width;
                Height = m_height;
                tsDirectories.Left = tbDir.Right + tbDir.Height;

                // For example, with no saved position and the main form at (300, 200), the
                // proposed point is (400, 300). It is then passed to NormalizeLocation with a
                // (100, 100) point before being used as the location.
                Point pt = new Point(m_left, m_top);
                if ((pt.X == -1) && (pt.Y == -1))
                {
                    // no previous location, use mainform
                    pt = new Point(m_client.MainformScreenOrigin.X + 100, m_client.MainformScreenOrigin.Y + 100);
                }
                Location = m_client.NormalizeLocation(pt, new Point(100, 100));

                loaded = true;

                // The pin button is shown only for PBX models whose enum value is at or below
                // IcsCentrex, with a HasBlf license and the always-on-top window mode.
                if ((m_client != null) &&
				   (m_client.CurrentPbx <= PbxModel.IcsCentrex) &&
				   ((m_client.CurrentLicense & LicenseMode.HasBlf) != 0) &&
				   (m_client.WindowMode == GuiMode.AlwaysOnTop))
				{
					pinRef = tsDirectories.Right;
					pinVisible = true;

					lblPin.Visible = pinVisible;
					SetPinTip();
				}

				lblDir_Click(lblDir, null);
            }
            catch (Exception ex)
            {
                Console.WriteLine("frmDirectory.Load: "+ex.Message);
            }
		}

		/// <summary>
		/// Replaces the form icon and the toolbar and tab images with the type-B resources. Each
		/// bitmap is copied and its magenta pixels are made transparent. An exception stops the
		/// remaining replacements, so some buttons can keep their default images.
		/// </summary>
		private void ApplyImages()
		{
			try
			{
                Icon = CtiClientCommon.Properties.Resources.B_DirectoryIcon;

				Bitmap b;

                b = new Bitmap(CtiClientCommon.Properties.Resources.B_DirAction);
                b.MakeTransparent(Color.Magenta);
                tbAction.Image = b;

                b = new Bitmap(CtiClientCommon.Properties.Resources.B_DirContacts);
                b.MakeTransparent(Color.Magenta);
				lblContacts.Image = b;

                b = new Bitmap(CtiClientCommon.Properties.Resources.B_DirDelete);
                b.MakeTransparent(Color.Magenta);
				tbDel.Image = b;

                b = new Bitmap(CtiClientCommon.Properties.Resources.B_DirDirectory);
                b.MakeTransparent(Color.Magenta);
				lblDir.Image = b;

                b = new Bitmap(CtiClientCommon.Properties.Resources.B_DirNew);
                b.MakeTransparent(Color.Magenta);
				tbNew.Image = b;

                b = new Bitmap(CtiClientCommon.Properties.Resources.B_DirPersonal);
                b.MakeTransparent(Color.Magenta);
                lblPersonal.Image = b;

                b = new Bitmap(CtiClientCommon.Properties.Resources.B_DirPrint);
                b.MakeTransparent(Color.Magenta);
				tbPrint.Image = b;

                b = new Bitmap(CtiClientCommon.Properties.Resources.B_DirProperties);
                b.MakeTransparent(Color.Magenta);
				tbProps.Image = b;
			}
			catch (Exception ex)
			{
                LogUtil.Log("frmDirectory.ApplyImages Error: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Turns a user close into a hide so the form and its panels survive and can be shown
		/// again. Only after Shutdown has set stopping does the close go ahead.
		/// </summary>
		private void frmDirectory_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
            {
                if (!stopping)
                {
                    e.Cancel = true;
                    this.Hide();
                }
			}
			catch (Exception ex)
			{
				Console.WriteLine("frmDirectory_Closing.Load: "+ex.Message);
            }
		}

		/// <summary>
		/// Creates a single department or company from the name the user typed. Surrounding spaces
		/// are trimmed and a blank name is ignored. A name that Organizations.Find already returns
		/// produces a duplicate warning, worded for internal or external use, and nothing is added.
		/// </summary>
		private void cmNewDept_Click(object sender, System.EventArgs e)
		{
			frmNewDept dlg = new frmNewDept();

			dlg.IsInternal = isInternal;
			
			DialogResult dr = dlg.ShowDialog(this);

			if (dr == DialogResult.OK)
			{
				string name = dlg.DepartmentName.Trim();
				if (name.Length > 0)
				{
					// verify the name isn't already there
					Organization org = curPanel.Organizations.Find(name);
					if (org != null)
					{
						string s = string.Empty;

						if (isInternal)
						{
							s = Constants.Strings.Format(Constants.Strings.GetString("Dir_MsgBox8"), name);
						}
						else
						{
							s = Constants.Strings.Format(Constants.Strings.GetString("Dir_MsgBox9"), name);
						}

						MessageBox.Show(this, s, Constants.Strings.GetString("DuplicateName"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
					org = new Organization(); org.Name = name;
					curPanel.CurrentDirectory.AddOrganization(org);
				}
			}		
		}

		private void cmNewEntry_Click(object sender, System.EventArgs e)
		{
			mnuNewEntry_Click(sender, e);		
		}

		#region Add-in members

		/// <summary>
		/// Add-in surface: the company panel is the UI exposed, there is no add-in menu or
		/// preferences object, and both names return the DIRECTORY_NAME constant.
		/// </summary>
		public System.Windows.Forms.Control UserInterface
		{
			get
			{
				return dpCompany;
			}
		}

		public ContextMenuStrip AddinMenu
		{
			get 
			{ 
				return null; 
			}
		}

        public IPreferences Preferences
		{
			get 
			{ 
				return null; 
			}
		}

		public string AddInName
		{
			get 
			{ 
				return DIRECTORY_NAME; 
			}
		}

		public string DisplayName
		{
			get 
			{ 
				return DIRECTORY_NAME; 
			}
		}

        /// <summary>
        /// Always reports false; the setter ignores the value.
        /// </summary>
        public bool Hidden
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

		/// <summary>
		/// Stores the provider. When it also implements ICtiClient, it becomes m_client, BlfChange
		/// is subscribed to its lamp events, and the client is given to every panel. A provider
		/// that is not an ICtiClient leaves m_client unchanged.
		/// </summary>
		public ITelephonyApplication CtiProvider
		{
			get 
			{ 
				return ctiApp; 
			}
			set 
			{
                try
                {
                    ctiApp = value;

                    if (ctiApp != null && ctiApp is ICtiClient)
                    {
                        m_client = (ICtiClient)ctiApp;
                        m_client.BlfChange += new DeviceChangeEvent(this.BlfChange);

                        if (dpCompany != null)
                        {
                            dpCompany.Client = m_client;
                        }
                        if (dpContacts != null)
                        {
                            dpContacts.Client = m_client;
                        }
                        if (dpPersonal != null)
                        {
                            dpPersonal.Client = m_client;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("frmDirectory.CtiProvider.Set: "+ex.Message);
                }
			}
		}

		/// <summary>
		/// Sets stopping before anything else so a later Close really closes the form, then shuts
		/// down each panel.
		/// </summary>
		public void Shutdown()
		{
            try
            {
                stopping = true;
                if (dpCompany != null)
                {
                    dpCompany.Shutdown();
                }
				if (dpContacts != null)
				{
					dpContacts.Shutdown();
				}
                if (dpPersonal != null)
                {
                    dpPersonal.Shutdown();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("frmDirectory.Shutdown: "+ex.Message);
            }
        }

		/// <summary>
		/// Reads the name order from the registry. A missing value defaults to "True", which means
		/// first-last. The panels then load their own registry settings. A stored value that
		/// Convert.ToBoolean cannot parse throws; the exception is logged and the panels' settings
		/// are skipped.
		/// </summary>
		public void LoadSettings(Microsoft.Win32.RegistryKey root)
		{
			try
			{
                bool firstLast = Convert.ToBoolean(root.GetValue(FIRST_LAST, bool.TrueString));
                    
                if(firstLast)
                {
                    FullName.DisplayMode = NameDisplayModes.FirstLast;
                    mnuFirstLast.Checked = true;
                    mnuLastFirst.Checked = false;
                }
                else
                {
                    FullName.DisplayMode = NameDisplayModes.LastFirst;
                    mnuFirstLast.Checked = false;
                    mnuLastFirst.Checked = true;
                }

                if (dpCompany != null)
                {
                    dpCompany.LoadSettings(root);
                }
                if (dpContacts != null)
                {
                    dpContacts.LoadSettings(root);
                }
                if (dpPersonal != null)
                {
                    dpPersonal.LoadSettings(root);
                }
			}
            catch (Exception ex)
			{
				Console.WriteLine("frmDirectory.LoadSettings: "+ex.Message);
            }
        }

		/// <summary>
		/// Writes the name order as "True" or "False" text, which is the form LoadSettings expects,
		/// and then lets each panel write its own registry values.
		/// </summary>
		public void SaveSettings(Microsoft.Win32.RegistryKey root)
		{
			try
            {
                root.SetValue(FIRST_LAST, mnuFirstLast.Checked.ToString());

				if (dpCompany != null)
				{
					dpCompany.SaveSettings(root);
				}
				if (dpContacts != null)
				{
					dpContacts.SaveSettings(root);
				}
                if (dpPersonal != null)
                {
                    dpPersonal.SaveSettings(root);
                }
			}
            catch (Exception ex)
            {
                Console.WriteLine("frmDirectory.SaveSettings: " + ex.Message);
            }
        }

		/// <summary>
		/// Writes one element named after DIRECTORY_NAME with the recorded Left, Top, Width and
		/// Height. Whatever each panel writes is nested inside that element, before the end tag.
		/// </summary>
		public void SaveSettings(XmlTextWriter writer)
		{
			try
            {
				writer.WriteStartElement(DIRECTORY_NAME);
                writer.WriteAttributeString("Left", m_left.ToString());
                writer.WriteAttributeString("Top", m_top.ToString());
                writer.WriteAttributeString("Width", m_width.ToString());
                writer.WriteAttributeString("Height", m_height.ToString());

                if (dpCompany != null)
                {
                    dpCompany.SaveSettings(writer);
                }
                if (dpContacts != null)
                {
                    dpContacts.SaveSettings(writer);
                }
                if (dpPersonal != null)
                {
                    dpPersonal.SaveSettings(writer);
                }
                
                writer.WriteEndElement();
			}
            catch (Exception ex)
            {
                Console.WriteLine("frmDirectory.SaveSettings: " + ex.Message);
            }
        }

		/// <summary>
		/// Reads until the reader is exhausted. The Directory element supplies the geometry, and
		/// the other elements are routed to a panel. Because the loop consumes the whole reader, it
		/// must be the last consumer of this stream.
		/// </summary>
		public void LoadSettings(XmlTextReader reader)
		{
			try
			{
				while (reader.Read())
                {
					if (reader.NodeType == XmlNodeType.Element)
					{
                        if (reader.Name.Equals(DIRECTORY_NAME))
                        {
                            string sTmp = reader.GetAttribute("Left");
                            if (!string.IsNullOrEmpty(sTmp))
                            {
                                // TryParse writes 0 to the field when the text is not a number, so
                                // a malformed attribute gives 0, not the previous value. A missing
                                // or empty attribute leaves the field unchanged.
                                int.TryParse(sTmp, out m_left);
                            }

                            sTmp = reader.GetAttribute("Top");
                            if (!string.IsNullOrEmpty(sTmp))
                            {
                                int.TryParse(sTmp, out m_top);
                            }

                            sTmp = reader.GetAttribute("Height");
                            if (!string.IsNullOrEmpty(sTmp))
                            {
                                int.TryParse(sTmp, out m_height);
                            }

                            sTmp = reader.GetAttribute("Width");
                            if (!string.IsNullOrEmpty(sTmp))
                            {
                                int.TryParse(sTmp, out m_width);
                            }
                        }
                        else if (reader.Name.Equals("DirectoryList"))
                        {
                            // which one
                            string sTmp = reader.GetAttribute("Name");
                            // The Name attribute is compared exactly with each panel's
                            // DisplayName. If nothing matches, curPanel keeps whichever panel it
                            // held before, possibly the displayed one.
                            if (null != sTmp)
                            {
                                if (sTmp.Equals(dpCompany.DisplayName))
                                {
                                    curPanel = dpCompany;
                                }
                                else if (sTmp.Equals(dpContacts.DisplayName))
                                {
                                    curPanel = dpContacts;
                                }
                                else if (sTmp.Equals(dpPersonal.DisplayName))
                                {
                                    curPanel = dpPersonal;
                                }
                            }
                            if (curPanel != null)
                            {
                                curPanel.LoadSettings(reader);
                            }
                        }
                        else
                        {
                            // leaf elements
                            if (curPanel != null)
                            {
                                curPanel.LoadSettings(reader);
                            }
                        }
					}
				}
			}
            catch (Exception ex)
            {
                Console.WriteLine("frmDirectory.LoadSettings: " + ex.Message);
            }
        }

		/// <summary>
		/// Clears the routing target when the reader is positioned on a DirectoryList element, so
		/// later leaf elements are not sent to the previous panel. LoadSettings does not call this
		/// itself.
		/// </summary>
		public void EndSetting(XmlTextReader reader)
		{
            try
            {
                if (reader.Name.Equals("DirectoryList"))
                {
                    curPanel = null;
                }
            }
			catch (Exception ex)
			{
				Console.WriteLine("frmDirectory.EndSetting: "+ex.Message);
			}
		}
		#endregion

		#region Print handlers

		/// <summary>
		/// Shows the print dialog through SetupThePrinting and prints the whole grid if the user
		/// confirms. Any exception is swallowed, and the cursor is restored afterwards in every
		/// case because the reset follows the catch.
		/// </summary>
		private void mnuPrintAll_Click(object sender, System.EventArgs e)
		{
            try
            {
                if (curPanel != null)
                {
                    Cursor = Cursors.WaitCursor;

                    if (SetupThePrinting(false, false))
                    {
                        // Print the document.
                        printDocument1.Print();
                    }
                }
            }
            catch { }
            Cursor = Cursors.Default;
		}


		/// <summary>
		/// Same as printing all, but the print dialog allows a selection and the printer is created
		/// in selection mode.
		/// </summary>
		private void mnuPrintSel_Click(object sender, System.EventArgs e)
		{
            try
            {
                if (curPanel != null)
                {
                    Cursor = Cursors.WaitCursor;
                    if (SetupThePrinting(true, false))
                    {
                        // Print the document.
                        printDocument1.Print();
                    }
                }
            }
            catch { }
            Cursor = Cursors.Default;
		}

        /// <summary>
        /// Shows the print dialog and prints with whatever page setup and printer object are
        /// already prepared.
        /// </summary>
        private void HandlePrint(bool selected)
        {
            try
            {
                DialogResult result = printDialog1.ShowDialog(this);

                if (result == DialogResult.OK)
                {
                    // Print the document.
                    printDocument1.Print();
                } 
            }
            catch { }
        }

        /// <summary>
        /// Configures the print dialog and, unless previewing, shows it and returns false on
        /// anything but OK. It then copies the chosen printer settings to the document, sets
        /// 40-hundredths-of-an-inch margins on every side, and builds a new grid printer for
        /// curPanel titled with its display name.
        /// </summary>
        private bool SetupThePrinting(bool selected, bool preview)
        {
            printDialog1.AllowCurrentPage = false;
            printDialog1.AllowPrintToFile = false;
            printDialog1.AllowSelection = selected;
            printDialog1.AllowSomePages = false;
            printDialog1.PrintToFile = false;
            printDialog1.ShowHelp = false;
            printDialog1.ShowNetwork = false;
            if (selected)
            {
                // PrintRange is set only when printing a selection.
                printDialog1.PrinterSettings.PrintRange = PrintRange.Selection;
            }
            if ((!preview) && 
                (printDialog1.ShowDialog(this) != DialogResult.OK))
            {
                return false;
            }
            // This point is reached only after the dialog succeeded or in preview mode, so preview
            // uses the printer settings already held by the dialog.
            printDocument1.DocumentName = curPanel.DisplayName;
            printDocument1.PrinterSettings = printDialog1.PrinterSettings;
            printDocument1.DefaultPageSettings = printDialog1.PrinterSettings.DefaultPageSettings;
            printDocument1.DefaultPageSettings.Margins = new Margins(40, 40, 40, 40);
            MyDataGridViewPrinter = new DataGridViewPrinter(curPanel.GridView, printDocument1, true, true,
                                                            curPanel.DisplayName, new Font("Tahoma", 18, FontStyle.Bold, GraphicsUnit.Point),
                                                            Color.Black, true, selected);
            return true;
        }

        /// <summary>
        /// Shows page setup for the shared document and, on OK, copies the chosen page settings
        /// into printDocument1.DefaultPageSettings.
        /// </summary>
        private void mnuPageSetup_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (curPanel != null)
                {
                    DialogResult result = pageSetupDialog1.ShowDialog(this);

                    if (result == DialogResult.OK)
                    {
                        printDocument1.DefaultPageSettings = pageSetupDialog1.PageSettings;
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Prepares the printer without showing the print dialog and opens an 800x600 preview. If
        /// the preview dialog returns OK, the document is also sent to the printer.
        /// </summary>
        private void mnuPreview_Click(object sender, System.EventArgs e)
        {
            try
            {
                if ((curPanel != null) && SetupThePrinting(false, true))
                {
                    printPreviewDialog1.Icon = this.Icon;

                    printPreviewDialog1.Document = printDocument1;
                    printPreviewDialog1.Size = new System.Drawing.Size(800, 600);
                    if (printPreviewDialog1.ShowDialog(this) == DialogResult.OK)
                    {
                        printDocument1.Print();
                    }
                }
            }
            catch { }
        }

		#endregion

		/// <summary>
		/// Opens the editor for the selected entry with edit rights that depend on the panel: the
		/// directory permission for company, always allowed for personal, and the contacts
		/// permission otherwise. For company entries it also keeps the device's BLF-allowed flag in
		/// step with the dialog. Any exception, such as one from a missing current entry, is
		/// swallowed.
		/// </summary>
		private void mnuProps_Click(object sender, System.EventArgs e)
		{
			try
			{
				ICtiClient m_client = (ICtiClient)ctiApp;
				DeviceDescriptor dd = null;
				bool found = false;
				ContactItem ci = null;

                if (curPanel != null)
                {
					bool canEdit = false;
					
					curUser = m_client.CurrentUser;

					if (curUser != null)
					{
                        if (curPanel == dpCompany)
						{
							canEdit = curUser.CanEditDirectory;
                        }
                        else if (curPanel == dpPersonal)
                        {
                            canEdit = true;
                        }
						else
						{
							canEdit = curUser.CanEditContacts;
						}
					}
					// mark the blf for the dialog
                    if (curPanel == dpCompany)
					{
						// The device is looked up by the entry's number. When one is found, its
						// BlfEnabled value is copied into the entry so the dialog starts from the
						// device's current state.
						dd = m_client.GetDevices().FindByNumber(curPanel.CurrentEntry.Number);
						if (dd != null)
						{
							found = true;
							ci = curPanel.CurrentEntry;
							if (ci != null)
							{
								ci.HasBlf = dd.BlfEnabled;
							}
						}

					}
					// found is reused to hold the negated result of EditEntry. That value is
					// compared with the device flag. For example, BlfEnabled true and EditEntry
					// returning true give found false, so SetBlfAllowed(dd, false) is called; when
					// the two agree, nothing is sent.
					found = !curPanel.EditEntry(canEdit, found);

					// handle the setting to allow blf's to be put on a key
                    if (curPanel == dpCompany && dd != null && dd.BlfEnabled != found)
					{
						m_client.SetBlfAllowed(dd, found);
					}
                }
			}
			catch
			{
			}
		}

		/// <summary>
		/// Dials the selected entry's main number. A null or empty number is ignored, and provider
		/// errors are logged with their stack trace.
		/// </summary>
		private void cmDialExt_Click(object sender, System.EventArgs e)
		{
			try
			{
                if (curPanel != null)
                {
                    ContactItem c = curPanel.CurrentEntry;
                    if (c != null)
                    {
                        string num = c.Number;
                        if ((num != null) && (num.Length > 0))
                        {
                            ctiApp.InitiateDial(num);
                        }
                    }
                }
			}
			catch (Exception ex)
			{
                LogUtil.Log("Error dialing from directory: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
			}
		}

		/// <summary>
		/// Acts only on internal panels. While the client has an active call it asks the telephony
		/// layer for a voice mail transfer to the entry's number; otherwise it dials that number's
		/// voice mail.
		/// </summary>
		private void cmVoiceMail_Click(object sender, System.EventArgs e)
		{
            try
            {
                if ((curPanel != null) && curPanel.IsInternal)
                {
                    ContactItem c = curPanel.CurrentEntry;
                    if (c != null)
                    {
                        // we need to use Voice Mail transfer when an active call exists
                        if (m_client.ActiveCall != null)
                        {
                            ((ITelephonyApplication)m_client).VoiceMailTransfer(c.Number);
                        }
                        else
                        {
                            ((ITelephonyApplication)m_client).VoiceMailDial(c.Number);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("Error with Voice-Over from directory: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
        }

		/// <summary>
		/// Starts a conference with the selected entry's number, skipping entries with no number.
		/// </summary>
		private void cmConf_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (curPanel != null)
				{
					ContactItem c = curPanel.CurrentEntry;
                    if (c != null)
                    {
                        string num = c.Number;
                        if ((num != null) && (num.Length > 0))
                        {
                            ctiApp.InitiateConference(num);
                        }
                    }
				}
			}
			catch (Exception ex)
			{
                LogUtil.Log("Error conferencing from directory: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
			}		
		}

		/// <summary>
		/// The next three handlers act only on internal panels and pass the entry's number to
		/// voice-over, camp and pickup (with false as pickup's second argument). Unlike dialing,
		/// they do not check the number for null or empty.
		/// </summary>
		private void cmVoiceOver_Click(object sender, System.EventArgs e)
		{
            try
            {
                if ((curPanel != null) && curPanel.IsInternal)
                {
                    ContactItem c = curPanel.CurrentEntry;
                    if (c != null)
                    {
                        ctiApp.InitiateVoiceOver(c.Number);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("Error with Voice-Over from directory: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
            }		
        }

		private void cmCamp_Click(object sender, System.EventArgs e)
		{
            try
            {
                if ((curPanel != null) && curPanel.IsInternal)
                {
                    ContactItem c = curPanel.CurrentEntry;
                    if (c != null)
                    {
                        ctiApp.InitiateCamp(c.Number);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("Error with camp-on from directory: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
        }

		private void cmPickup_Click(object sender, System.EventArgs e)
		{
            try
            {
                if ((curPanel != null) && curPanel.IsInternal)
                {
                    ContactItem c = curPanel.CurrentEntry;
                    if (c != null)
                    {
                        ctiApp.InitiatePickup(c.Number, false);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("Error with call pickup from directory: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
        }

		/// <summary>
		/// Redirects to the selected internal entry's number; failures are logged.
		/// </summary>
		private void cmRedirect_Click(object sender, System.EventArgs e)
		{
            try
            {
                if ((curPanel != null) && curPanel.IsInternal)
                {
                    ContactItem c = curPanel.CurrentEntry;
                    if (c != null)
                    {
                        ctiApp.InitiateRedirect(c.Number);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("Error with call redirect from directory: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
            } 
        }

        /// <summary>
        /// Passes the entry's e-mail address to the provider. cmAction_Popup enables this item only
        /// when e-mail is enabled and the address is non-empty.
        /// </summary>
        private void cmEmail_Click(object sender, System.EventArgs e)
		{
			try
			{
                if (curPanel != null)
                {
                    ContactItem c = curPanel.CurrentEntry;
                    if (c != null)
                    {
                        ctiApp.CreateEMail(c.EMail);
                    }
                }
			}
			catch (Exception ex)
			{
                LogUtil.Log("Error sending email from directory: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
			}
		}

		/// <summary>
		/// Starts a quick message to the selected entry through the client's
		/// QuickMessageProcessing. The popup enables this only when that number is one of the
		/// quick-message users.
		/// </summary>
		private void cmQuick_Click(object sender, System.EventArgs e)
		{
            if (curPanel != null)
            {
                ContactItem c = curPanel.CurrentEntry;
                ((ICtiClient)ctiApp).QuickMessageProcessing.BeginMessage(c.Number);
            }
        }

		/// <summary>
		/// Edits the entry's notes in a modal dialog. On OK the directory and the visible row are
		/// both updated; Cancel leaves the entry as it was. The dialog is disposed in both cases.
		/// </summary>
		private void cmNote_Click(object sender, System.EventArgs e)
		{
			if (curPanel != null)
			{
				ContactItem c = curPanel.CurrentEntry;
				if (c != null)
				{
					frmNote dlg = new frmNote();

					if (m_client.IsTypeB)
					{
						dlg.SetTypeB();
					}

					if (c.Notes != null)
					{
						dlg.Note = c.Notes;
					}
					DialogResult dr = dlg.ShowDialog(this);

					if (dr == DialogResult.OK)
					{
						c.Notes = dlg.Note;
						curPanel.CurrentDirectory.UpdateEntry(c);

						curPanel.UpdateRow(c);
					}
					dlg.Dispose();
				}		
			}
		}

		private void cmProps_Click(object sender, System.EventArgs e)
		{
			mnuProps_Click(sender, e);		
		}

		private void cmDelete_Click(object sender, System.EventArgs e)
		{
			mnuDelete_Click(sender, e);		
		}

        /// <summary>
        /// Rebuilds the whole action menu each time it opens. It works out edit rights and the
        /// current entry, enables items from the provider's feature mask and client capabilities,
        /// sets visibility from the panel's VisibleActions tags, fills the alternate-number
        /// submenus, and finally shows only the items that are enabled.
        /// </summary>
        private void cmAction_Popup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                DeviceDescriptor dd = null;
                bool m_isInternal = false;
                ContactItem ci = null;
                int img = -1;
                StringCollection sc = new StringCollection();
                bool providerExists = false;

                bool canEdit = false;

                // Personal entries are always editable. Company entries use CanEditDirectory and
                // contacts entries use CanEditContacts. With no user, canEdit stays false.
                curUser = m_client.CurrentUser;

                if (curUser != null)
                {
                    if (curPanel == dpCompany)
                    {
                        canEdit = curUser.CanEditDirectory;
                    }
                    else if (curPanel == dpPersonal)
                    {
                        canEdit = true;
                    }
                    else
                    {
                        canEdit = curUser.CanEditContacts;
                    }
                }

                if (curPanel != null)
                {
                    m_isInternal = curPanel.IsInternal;
                    ci = curPanel.CurrentEntry;
                    sc = curPanel.VisibleActions;
                    if (ctiApp.Provider != null)
                    {
                        providerExists = true;
                    }
                }
                // Saved for AltClick, because the selection can change between the menu opening
                // and an alternate number being clicked.
                curItem = ci;

                // When the client is busy with a destination or nothing is selected, every action
                // is disabled except Delete, which still follows canEdit so a multi-row delete
                // stays possible.
                if ((m_client == null) || (m_client.DestinationActive) || (ci == null))
                {
                    cmEmail.Enabled = false;
                    cmDialExt.Enabled = false;
                    cmDialAlt.Enabled = false;
                    cmVoiceMail.Enabled = false;
                    cmTransfer.Enabled = false;
                    cmXfrAlt.Enabled = false;
                    cmConf.Enabled = false;
                    cmVoiceOver.Enabled = false;
                    cmCamp.Enabled = false;
                    cmRedirect.Enabled = false;
                    cmPickup.Enabled = false;
                    cmQuick.Enabled = false;
                    cmPhMsg.Enabled = false;
                    cmNote.Enabled = false;
                    cmProps.Enabled = false;
                    cmDelete.Enabled = canEdit;
                    mnuSpeedDial.Enabled = false;
                    cmRegisterFunction.Enabled = false;
                    cmChat.Enabled = false;
                    cmIM.Enabled = false;
                    cmSharing.Enabled = false;
                    cmWhiteboard.Enabled = false;
                    cmFtp.Enabled = false;
                }
                else
                {
                    TelephonyFeatures features = ctiApp.CurrentMask;
                    bool isTypeA = m_client.CurrentLicense == LicenseMode.TypeA;

                    cmDialExt.Enabled = ((features & TelephonyFeatures.Dial) != 0);

                    // The same item adds or removes the speed dial depending on whether the
                    // entry's UniqueID is already in the client's list; mnuSpeedDial_Click uses
                    // the same test.
                    if (m_client.SpeedDialList.IndexOf(ci.UniqueID) > -1)
                    {
                        mnuSpeedDial.Text = Constants.Strings.GetString("RemoveSpeed");
                    }
                    else
                    {
                        mnuSpeedDial.Text = Constants.Strings.GetString("AddSpeed");
                    }

                    if (cmDialExt.Enabled)
                    {
                        ToolStripMenuItem item;
                        AlternateNumber a;

                        // Submenu items are reused from one popup to the next. All of them are
                        // hidden first, and new ones are created only when there are more
                        // alternates than items. For example, 3 old items and 2 alternates leave
                        // items 0 and 1 shown and item 2 hidden.
                        for (int i=0; i<cmDialAlt.DropDownItems.Count; i++)
                        {
                            item = (ToolStripMenuItem)cmDialAlt.DropDownItems[i];
                            item.Visible = false;
                        }

                        if (ci.AlternateNumbers.Count == 0)
                        {
                            cmDialAlt.Enabled = false;
                        }
                        else
                        {
                            cmDialAlt.Enabled = true;
                        }
                        for (int i=0; i<ci.AlternateNumbers.Count; i++)
                        {
                            a= ci.AlternateNumbers[i];
                            if (i >= cmDialAlt.DropDownItems.Count)
                            {
                                item = new ToolStripMenuItem(string.Empty, null, new EventHandler(AltClick));
                                cmDialAlt.DropDownItems.Add(item);
                            }
                            else
                            {
                                item = (ToolStripMenuItem)cmDialAlt.DropDownItems[i];
                            }
                            // Each label is the type followed by the number in brackets; a type
                            // "Cell" with number "200" shows as "Cell[200]". AltClick finds the
                            // number again by the item's index.
                            item.Text = a.Type+"["+a.Number+"]";
                            item.Visible = true; item.Enabled = true;
                        }
                    }
                    else
                    {
                        cmDialAlt.Enabled = false;
                    }

                    cmTransfer.Enabled = ((features & TelephonyFeatures.CanTransfer) != 0);
                    cmXfrBlind.Enabled = cmTransfer.Enabled;
                    cmXfrSup.Enabled = cmTransfer.Enabled;
                    cmConf.Enabled = ((features & TelephonyFeatures.CanConfer) != 0);

                    // The telephony-specific items are evaluated only for internal entries.
                    // Voice-over, camp and pickup also need a particular CurrentImage value (1, or
                    // 2 for pickup), a non-TypeA license and a PBX model at or below IcsCentrex.
                    if (m_isInternal)
                    {
                        // only bother with these for internal
                        img = curPanel.CurrentImage;

                        cmVoiceMail.Enabled = (cmDialExt.Enabled || cmTransfer.Enabled) && ctiApp.VoiceMailEnabled;
                        cmVoiceOver.Enabled = cmDialExt.Enabled && img == 1 && !isTypeA && m_client.CurrentPbx <= PbxModel.IcsCentrex;
                        cmCamp.Enabled = cmTransfer.Enabled && img == 1 && !isTypeA && m_client.CurrentPbx <= PbxModel.IcsCentrex;
                        cmRedirect.Enabled = ((features & TelephonyFeatures.Redirect) != 0) && m_client.CurrentPbx <= PbxModel.IcsCentrex;
                        cmPickup.Enabled = cmDialExt.Enabled && img == 2 && !isTypeA && m_client.CurrentPbx <= PbxModel.IcsCentrex;
                        cmChat.Enabled = m_client.CanChat;
                        cmIM.Enabled = false;

						// The chat invite requires enhanced chat and an entry that is not the
						// user's own device. It is enabled only for a known device that accepts
						// invites and whose presence is not DoNotDisturb.
						if (m_client.EnhancedChat && !ci.Number.Equals(m_client.CurrentDevice.Number))
						{
							dd = m_client.GetDevices().FindByNumber(ci.Number);
							cmIM.Enabled = (dd != null) && m_client.CanChatInvite(dd.Number) && (m_client.GetPresenceState(ci) != PresenceCommon.PresenceStates.DoNotDisturb);

						}

                        cmSharing.Enabled = m_client.HasCollaboration && m_client.CurrentPbx <= PbxModel.IcsCentrex;
                        cmWhiteboard.Enabled = m_client.HasCollaboration && m_client.CurrentPbx <= PbxModel.IcsCentrex;
                        cmFtp.Enabled = m_client.HasCollaboration && m_client.CurrentPbx <= PbxModel.IcsCentrex;
                        mnuVideo.Enabled = m_client.HasVideo && m_client.CurrentPbx <= PbxModel.IcsCentrex;
                    }
                    else
                    {
                        cmVoiceMail.Enabled = false;
                        cmVoiceOver.Enabled = false;
                        cmRedirect.Enabled = false;
                        cmPickup.Enabled = false;
                        cmCamp.Enabled = false;
                        cmChat.Enabled = false;
                        cmIM.Enabled = false;
                        cmSharing.Enabled = false;
                        cmWhiteboard.Enabled = false;
                        cmFtp.Enabled = false;
                        mnuVideo.Enabled = false;
                    }

                    // Quick and phone messages are offered for internal entries only to an
                    // attendant in always-on-top mode with a CTI manager. The phone message also
                    // needs the target to be a station with a display.
                    if (m_isInternal)
                    {
                        bool hasCM = m_client.CTIManager != null;

                        cmPickup.Visible = hasCM && m_client.CurrentPbx <= PbxModel.IcsCentrex;

                        if (m_client.IsAttendant && (m_client.WindowMode == GuiMode.AlwaysOnTop) &&
                           hasCM && m_client.CurrentPbx <= PbxModel.IcsCentrex)
                        {
                            cmQuick.Visible = true;

                            QMsgUser u = null;
                            if (((ICtiClient)ctiApp).QuickMessageProcessing != null)
                            {
                                QMsgUserList ls = ((ICtiClient)ctiApp).QuickMessageProcessing.QMsgUsers;
                                u = ls.Find(ci.Number);
                            }
                            cmQuick.Enabled = u != null;
                            cmPhMsg.Enabled = false;
                            cmPhMsg.Visible = true;
                            dd = m_client.GetDevices().FindByNumber(ci.Number);
                            if (dd != null)
                            {
                                if (dd.DeviceType == DeviceTypes.Station && dd.HasDisplay)
                                {
                                    cmPhMsg.Enabled = true;
                                }
                            }
                        }
                        else
                        {
                            cmQuick.Visible = false;
                            cmQuick.Enabled = false;
                            cmPhMsg.Visible = false;
                            cmPhMsg.Enabled = false;
                        }
                    }
                    else
                    {
                        cmQuick.Enabled = false;
                        cmPhMsg.Enabled = false;
                    }

                    mnuSpeedDial.Enabled = true;
                    cmRegisterFunction.Enabled = m_client.AllowCustomWindow && m_client.CurrentPbx <= PbxModel.IcsCentrex;
                    cmRegisterFunction.Visible = m_client.AllowCustomWindow && m_client.CurrentPbx <= PbxModel.IcsCentrex;

                    // Users who are neither attendant nor assistant lose voice-over, pickup, camp
                    // and speed dial, whatever was decided above.
                    if (!(m_client.IsAttendant || m_client.IsAssistant))
                    {
                        cmVoiceOver.Enabled = false;
                        cmPickup.Enabled = false;
                        cmCamp.Enabled = false;
                        mnuSpeedDial.Enabled = false;
                    }

                    mnuVideo.Visible = m_isInternal && m_client.CurrentPbx <= PbxModel.IcsCentrex;
                    cmSharing.Visible = m_isInternal && m_client.CurrentPbx <= PbxModel.IcsCentrex;
                    cmChat.Visible = m_isInternal && m_client.CurrentPbx <= PbxModel.IcsCentrex;
                    cmIM.Visible = m_isInternal && m_client.CurrentPbx <= PbxModel.IcsCentrex;
                    cmWhiteboard.Visible = m_isInternal && m_client.CurrentPbx <= PbxModel.IcsCentrex;
                    cmFtp.Visible = m_isInternal && m_client.CurrentPbx <= PbxModel.IcsCentrex;
                    mnuDivShare.Visible = m_isInternal;

                    cmEmail.Enabled = ctiApp.EMailEnabled && (ci.EMail != null) && (ci.EMail.Length > 0);
                    cmNote.Enabled = canEdit && m_client.CurrentPbx <= PbxModel.IcsCentrex;

                    cmProps.Enabled = true;
                    cmDelete.Enabled = canEdit;
                }

                // These two lines and the Tag-based lines after them set cmQuick and cmPhMsg
                // visibility again, so the later assignments are the ones that take effect.
                cmPhMsg.Visible = m_client.HasPhoneMessage && m_client.CurrentPbx <= PbxModel.IcsCentrex;
                cmQuick.Visible = m_client.HasQuickMessage && m_client.CurrentPbx <= PbxModel.IcsCentrex;

                // Each action is visible only when its Tag is in the panel's VisibleActions. Call
                // actions also need a provider, and several also need a PBX model at or below
                // IcsCentrex.
                cmDialExt.Visible = ((sc.IndexOf(Convert.ToString(cmDialExt.Tag)) < 0) ? false : providerExists);
                cmDialAlt.Visible = ((sc.IndexOf(Convert.ToString(cmDialAlt.Tag)) < 0) ? false : providerExists);
                cmVoiceMail.Visible = ((sc.IndexOf(Convert.ToString(cmVoiceMail.Tag)) < 0) ? false : providerExists);
                cmTransfer.Visible = ((sc.IndexOf(Convert.ToString(cmTransfer.Tag)) < 0) ? false : providerExists);
                cmConf.Visible = ((sc.IndexOf(Convert.ToString(cmConf.Tag)) < 0) ? false : providerExists);
                cmVoiceOver.Visible = ((sc.IndexOf(Convert.ToString(cmVoiceOver.Tag)) >= 0) && providerExists && (m_client.CurrentPbx <= PbxModel.IcsCentrex));
                cmCamp.Visible = ((sc.IndexOf(Convert.ToString(cmCamp.Tag)) >= 0) && providerExists && (m_client.CurrentPbx <= PbxModel.IcsCentrex));
                cmPickup.Visible = ((sc.IndexOf(Convert.ToString(cmPickup.Tag)) >= 0) && providerExists && (m_client.CurrentPbx <= PbxModel.IcsCentrex));
                cmEmail.Visible = ((sc.IndexOf(Convert.ToString(cmEmail.Tag)) < 0) ? false : providerExists);
                cmQuick.Visible = ((sc.IndexOf(Convert.ToString(cmQuick.Tag)) >= 0) && m_client.HasQuickMessage && m_client.CurrentPbx <= PbxModel.IcsCentrex);
                cmPhMsg.Visible = ((sc.IndexOf(Convert.ToString(cmPhMsg.Tag)) >= 0) && m_client.HasPhoneMessage && m_client.CurrentPbx <= PbxModel.IcsCentrex);
                cmRedirect.Visible = ((sc.IndexOf(Convert.ToString(cmRedirect.Tag)) >= 0) && providerExists && (m_client.CurrentPbx <= PbxModel.IcsCentrex));
                cmNote.Visible = ((sc.IndexOf(Convert.ToString(cmNote.Tag)) >= 0) && m_client.CurrentPbx <= PbxModel.IcsCentrex);
                cmProps.Visible = (sc.IndexOf(Convert.ToString(cmProps.Tag)) >= 0);
                cmDelete.Visible = (sc.IndexOf(Convert.ToString(cmDelete.Tag)) >= 0);
                mnuDivCC.Visible = providerExists;
                mnuSpeedDial.Visible = m_client.CurrentMode != StartupMode.VoiceMail;
                cmRegisterFunction.Visible = m_client.AllowCustomWindow && m_client.CurrentPbx <= PbxModel.IcsCentrex;

                // set the division visibility
                mnuDivDial.Visible = cmDialExt.Visible || cmDialAlt.Visible || cmVoiceMail.Visible;
                mnuDivCC.Visible = cmTransfer.Visible || cmConf.Visible || cmRedirect.Visible || cmPickup.Visible || cmCamp.Visible || cmVoiceOver.Visible;
                mnuDivMsg.Visible = cmEmail.Visible || cmQuick.Visible || cmPhMsg.Visible || cmNote.Visible || cmIM.Visible;
                mnuDivProp.Visible = cmProps.Visible && (cmDelete.Visible || mnuSpeedDial.Visible);

                // Fills the alternate-transfer submenu by the same reuse and hide scheme as the
                // dial submenu, with AltXfrClick as the handler for new items.
                if (cmTransfer.Enabled)
                {
                    ToolStripMenuItem item;
                    AlternateNumber a;

                    for (int i = 0; i < cmXfrAlt.DropDownItems.Count; i++)
                    {
                        item = (ToolStripMenuItem)cmXfrAlt.DropDownItems[i];
                        item.Visible = false;
                    }

                    if (ci.AlternateNumbers.Count == 0)
                    {
                        cmXfrAlt.Enabled = false;
                    }
                    else
                    {
                        cmXfrAlt.Enabled = true;
                    }
                    for (int i = 0; i < ci.AlternateNumbers.Count; i++)
                    {
                        a = ci.AlternateNumbers[i];
                        if (i >= cmXfrAlt.DropDownItems.Count)
                        {
                            item = new ToolStripMenuItem(string.Empty, null, new EventHandler(AltXfrClick));
                            cmXfrAlt.DropDownItems.Add(item);
                        }
                        else
                        {
                            item = (ToolStripMenuItem)cmXfrAlt.DropDownItems[i];
                        }
                        item.Text = a.Type + "[" + a.Number + "]";
                        item.Visible = true; item.Enabled = true;
                    }
                }
                else
                {
                    cmXfrAlt.Enabled = false;
                }

				// Presence items need an internal entry, presence support, a PBX model at or below
				// IcsCentrex, and the user's CanEditPresence right.
				if (m_isInternal && m_client != null && m_client.PresenceAllowed && m_client.CurrentPbx <= PbxModel.IcsCentrex)
				{
					cmPresence.Enabled = m_client.CurrentUser.CanEditPresence;
					cmPresenceView.Enabled = m_client.CurrentUser.CanEditPresence;
					PresenceSeparator.Enabled = m_client.CurrentUser.CanEditPresence;
				}
				else
				{
					cmPresence.Enabled = false;
					PresenceSeparator.Enabled = false;
					cmPresenceView.Enabled = false;
				}

                // Last step: each non-separator item's Visible is set to its Enabled state. Any
                // error in the method is logged, and the menu still opens with whatever state was
                // reached.
                for (int i = 0; i < cmAction.Items.Count; i++)
                {
                    if (!(cmAction.Items[i] is ToolStripSeparator))
                    {
                        cmAction.Items[i].Visible = cmAction.Items[i].Enabled;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmDirectory.cmAction_Popup: " + ex.Message);
            }
        }

        /// <summary>
        /// Dials the alternate number whose position matches the clicked submenu item, using the
        /// entry captured in curItem when the menu opened. Items created for an earlier, longer
        /// list are hidden, so only current positions can be clicked.
        /// </summary>
        private void AltClick(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem item = (ToolStripMenuItem)sender;
                int index = cmDialAlt.DropDownItems.IndexOf(item);
                if ((index >= 0) && (curItem != null) && (index <= curItem.AlternateNumbers.Count))
                {
                    string phNum = curItem.AlternateNumbers[index].Number;
                    if ((phNum!=null) && (phNum.Length > 0))
                    {
                        ctiApp.InitiateDial(phNum);
                    }
                }
            }
        }

        /// <summary>
        /// Transfers (with false as the second argument) to the alternate number at the clicked
        /// item's index, reading the entry from the current selection at click time.
        /// </summary>
        private void AltXfrClick(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                ContactItem c = curPanel.CurrentEntry;
                DeviceDescriptor d = m_client.GetDevices().FindByNumber(c.Number);

                ToolStripMenuItem item = (ToolStripMenuItem)sender;
                int index = cmXfrAlt.DropDownItems.IndexOf(item);
                if ((index >= 0) && (c != null) && (index <= c.AlternateNumbers.Count))
                {
                    string phNum = c.AlternateNumbers[index].Number;
                    if ((phNum != null) && (phNum.Length > 0))
                    {
                        ((ITelephonyApplication)m_client).InitiateTransfer(phNum, false);
                    }
                }
            }
        }

        /// <summary>
        /// Intended for a sub-item under an alternate entry: the index comes from the clicked
        /// item's OwnerItem, and true is passed to InitiateTransfer. AltXfrSupClick below does the
        /// same with false.
        /// </summary>
        private void AltXfrImmClick(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                ContactItem c = curPanel.CurrentEntry;
                DeviceDescriptor d = m_client.GetDevices().FindByNumber(c.Number);

                ToolStripMenuItem item = (ToolStripMenuItem)(sender as ToolStripMenuItem).OwnerItem;
                int index = cmXfrAlt.DropDownItems.IndexOf(item);
                if ((index >= 0) && (c != null) && (index <= c.AlternateNumbers.Count))
                {
                    string phNum = c.AlternateNumbers[index].Number;
                    if ((phNum != null) && (phNum.Length > 0))
                    {
                        ((ITelephonyApplication)m_client).InitiateTransfer(phNum, true);
                    }
                }
            }
        }

        private void AltXfrSupClick(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                ContactItem c = curPanel.CurrentEntry;
                DeviceDescriptor d = m_client.GetDevices().FindByNumber(c.Number);

                ToolStripMenuItem item = (ToolStripMenuItem)(sender as ToolStripMenuItem).OwnerItem;
                int index = cmXfrAlt.DropDownItems.IndexOf(item);
                if ((index >= 0) && (c != null) && (index <= c.AlternateNumbers.Count))
                {
                    string phNum = c.AlternateNumbers[index].Number;
                    if ((phNum != null) && (phNum.Length > 0))
                    {
                        ((ITelephonyApplication)m_client).InitiateTransfer(phNum, false);
                    }
                }
            }
        }

        /// <summary>
        /// The supervised and blind transfer items share StartTransfer and differ only in the blind
        /// flag passed to the provider.
        /// </summary>
        private void cmXfrSup_Click(object sender, EventArgs e)
        {
            StartTransfer(false);
        }

        private void cmXfrBlind_Click(object sender, EventArgs e)
        {
            StartTransfer(true);
        }

        private void StartTransfer(bool blind)
        {
            try
            {
                if (curPanel != null)
                {
                    ContactItem c = curPanel.CurrentEntry;
                    if (c != null)
                    {
                        string num = c.Number;
                        if ((num != null) && (num.Length > 0))
                        {
                            ctiApp.InitiateTransfer(num, blind);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("Error transfer from directory: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Lamp events can arrive on another thread, so the handler re-posts itself to the UI
        /// thread with BeginInvoke and returns. On the UI thread, station and extended-device
        /// events update the lamp image of every company entry whose phone matches the device
        /// number. Other device types and the other panels are ignored.
        /// </summary>
        private void BlfChange(DeviceDescriptor dev, DeviceStates state, string desc)
        {
            if (this.InvokeRequired)
            {
                DeviceChangeEvent de = new DeviceChangeEvent(BlfChange);
                object[] p = new object[] { dev, state, desc };
                BeginInvoke(de, p);
            }
            else
            {
                if ((dev.DeviceType == DeviceTypes.Station) ||
                   (dev.DeviceType == DeviceTypes.ExtendedDevice))
                {
                    if ((dpCompany != null) && (dpCompany.CurrentList != null))
                    {
                        ContactItem[] cis = dpCompany.CurrentList.FindAllByPhone(dev.Number);
                        ContactItem ci;
                        int img = 0;
                        for (int i = 0; i < cis.Length; i++)
                        {
                            ci = cis[i];
                            img = dpCompany.StateToImage(dev);
                            
                                dpCompany.UpdateImage(ci.UniqueID, img);
                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the CSV wizard from its import page against the current panel's directory. On OK it
        /// stores the chosen semicolon setting back to the client settings and reloads the panel so
        /// the imported entries appear.
        /// </summary>
        private void mnuImport_Click(object sender, EventArgs e)
        {
			frmCSVImport dlg = new frmCSVImport(m_client.CurSettings.UseSemiColonOnCSV);

			dlg.Wizard = WizardPage.ImportLocation;
			dlg.CurrentDirectory = curPanel.CurrentDirectory;
			dlg.UseSemicolon = m_client.CurSettings.UseSemiColonOnCSV;
			dlg.IsJapan = m_client.IsJapan;

            DialogResult dr = dlg.ShowDialog(this);

            if (dr == DialogResult.OK)
            {
                m_client.CurSettings.UseSemiColonOnCSV = dlg.UseSemicolon;
                curPanel.LoadList(true);
            }
        }

        /// <summary>
        /// Runs the same wizard from its export page with the panel's current list. Only the
        /// semicolon preference is saved afterwards; the panel is not reloaded.
        /// </summary>
        private void mnuExport_Click(object sender, EventArgs e)
        {
			frmCSVImport dlg = new frmCSVImport(m_client.CurSettings.UseSemiColonOnCSV);

			dlg.Text = Constants.Strings.GetString("Export_Contacts");
			dlg.Wizard = WizardPage.ExportLocation;
			dlg.CurrentDirectory = curPanel.CurrentDirectory;
			dlg.CurrentContacts = curPanel.CurrentList;
			dlg.UseSemicolon = m_client.CurSettings.UseSemiColonOnCSV;
			dlg.IsJapan = m_client.IsJapan;

			DialogResult dr = dlg.ShowDialog(this);

			if (dr == DialogResult.OK)
			{
                m_client.CurSettings.UseSemiColonOnCSV = dlg.UseSemicolon;
			}
		}

        /// <summary>
        /// In voice mail mode a double-click opens properties. Otherwise it dials when there is no
        /// active call. During a call, an internal entry with CurrentImage 1 gets the action chosen
        /// by DoubleClickBehavior, and anyone else gets a transfer whose mode follows
        /// OneTouchTransfer. Entries without a number are ignored.
        /// </summary>
        private void ContactDoubleClick(object sender, EventArgs e)
        {
            if (curPanel == null)
            {
                return;
            }
			ContactItem c = curPanel.CurrentEntry;
			ICtiClient m_client = (ICtiClient)ctiApp;

            if (m_client.CurrentMode == StartupMode.VoiceMail)
            {
                if (c != null)
                {
                    mnuProps_Click(sender, e);
                }
                return;
            }
            
            if ((c != null) && (c.Number != null) && (c.Number.Length > 0))
            {
				if (m_client.ActiveCall == null)
				{
					ctiApp.InitiateDial(c.Number);
				}
				else if (curPanel.IsInternal)
                {
                    bool isAvail = curPanel.CurrentImage == 1;
                    if (isAvail)
                    {
                        // TransferSupervised starts a camp, TransferDirect sends to voice mail
                        // only when voice mail is enabled, and VoiceOver starts a voice-over. Any
                        // other setting does nothing.
                        switch (m_client.DoubleClickBehavior)
                        {
                            case  DoubleClickActions.TransferSupervised :
                                ctiApp.InitiateCamp(c.Number);
                                break;

                            case DoubleClickActions.TransferDirect :
                                // if voicemail isn't enabled, don't do it
								if (ctiApp.VoiceMailEnabled)
								{
									ctiApp.VoiceMailTransfer(c.Number);
								}
                                break;

                            case DoubleClickActions.VoiceOver :
                                ctiApp.InitiateVoiceOver(c.Number);
                                break;
                        }
                    }
                    else
                    {
                        ctiApp.InitiateTransfer(c.Number, m_client.OneTouchTransfer);
                    }
                }
                else
                {
                    ctiApp.InitiateTransfer(c.Number, m_client.OneTouchTransfer);
                }
            }
		}

		private void mnuContents_Click(object sender, EventArgs e)
		{
			m_client.ShowHelpFile(HELP_FILE);
		}

		private void mnuAbout_Click(object sender, EventArgs e)
		{
			frmAbout dlg = new frmAbout(this, Application.ProductVersion, string.Empty);

			dlg.ShowDialog(this);
		}

		/// <summary>
		/// Toggles speed-dial membership by the entry's UniqueID, matching the label that
		/// cmAction_Popup chose.
		/// </summary>
		private void mnuSpeedDial_Click(object sender, EventArgs e)
		{
			if (curPanel == null)
			{
				return;
			}
			ContactItem c = curPanel.CurrentEntry;

			if (m_client.SpeedDialList.IndexOf(c.UniqueID) < 0)
			{
				if (c != null)
				{
                    m_client.AddToSpeedDial(c);
                }
			}
			else
			{
				m_client.RemoveFromSpeedDial(c.UniqueID);
			}
		}

		/// <summary>
		/// Registers the selected entry with the client's custom window. The type name is the
		/// localized label of the panel it came from, and the key text is the number followed by a
		/// name part chosen by BlfSort. For example, number "201" with an empty first name gives
		/// "201" after trimming.
		/// </summary>
		private void cmRegisterFunction_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (curPanel == null)
				{
					return;
				}
                CustomFunction cf = new CustomFunction();

                // Fill out CustomFunction info for this entry
                cf.ContactID = curPanel.CurrentEntry.UniqueID;
               
                if (curPanel.Equals(dpCompany))
                {
                    cf.TypeName = Constants.Strings.GetString(DIRECTORY_NAME);
                }
                else if (curPanel.Equals(dpContacts))
                {
                    cf.TypeName = Constants.Strings.GetString("Contacts");
                }
                else if (curPanel.Equals(dpPersonal))
                {
                    cf.TypeName = Constants.Strings.GetString("Personal");
                }

                // Set the display text and sort value
				string s = string.Empty;
				switch (m_client.BlfSort)
				{
					case BlfSortModes.FirstName:
						s = curPanel.CurrentEntry.Number+" "+curPanel.CurrentEntry.Name.First;
                        cf.KeyText = s.Trim();
						break;

					case BlfSortModes.LastName:
						s = curPanel.CurrentEntry.Number+" "+curPanel.CurrentEntry.Name.Last;
                        cf.KeyText = s.Trim();
						break;

					default:
						s = curPanel.CurrentEntry.Number+" "+curPanel.CurrentEntry.Name.ToString();
                        cf.KeyText = s.Trim();
						break;
				}

                // Register the entry to be displayed in the Custom Window
                m_client.RegisterToCustomWindow(cf);
			}
			catch (Exception ex)
			{
				ctiApp.Log("frmDirectory.cmRegisterFunction_Click: "+ex.Message);
			}
		}

		/// <summary>
		/// Sends a phone message to the selected entry's number through the client.
		/// </summary>
		private void cmPhMsg_Click(object sender, EventArgs e)
		{
            if (curPanel != null)
            {
                ContactItem c = curPanel.CurrentEntry;
                m_client.SendPhoneMessage(c.Number);
            }            
        }

		/// <summary>
		/// Sends a chat invite only when the entry has a number and the client accepts invites to
		/// it.
		/// </summary>
		private void cmIM_Click(object sender, EventArgs e)
		{
            if (curPanel != null)
            {
				ContactItem c = curPanel.CurrentEntry;

				if (!string.IsNullOrEmpty(c.Number) && m_client.CanChatInvite(c.Number))
				{
					
					m_client.ChatInvite(c.Number);
				}
            }     
        }

        /// <summary>
        /// Each page is drawn by the grid printer that SetupThePrinting created. HasMorePages stays
        /// false unless the printer reports more rows, and that ends the print job.
        /// </summary>
        private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Print the content of the DataGridView to the sender object. If the method
            // returns true, then there are more pages to be printed.
            bool morePages = MyDataGridViewPrinter.DrawDataGridView(e.Graphics);
            if (morePages)
            {
                e.HasMorePages = true;
            }
        }

        /// <summary>
        /// The video, file transfer, sharing, whiteboard and chat handlers each open a client
        /// window for the selected entry's number. Sharing and whiteboard use the same call and
        /// differ only in the session type.
        /// </summary>
        private void mnuVideo_Click(object sender, System.EventArgs e)
        {
            if (curPanel != null)
            {
                ContactItem c = curPanel.CurrentEntry;
                if (c != null)
                {
                    m_client.ShowVideoWindow(c.Number, false);
                }
            }
        }

        private void cmFtp_Click(object sender, System.EventArgs e)
        {
            if (curPanel != null)
            {
                ContactItem c = curPanel.CurrentEntry;
                m_client.ShowFtpWindow(c.Number);
            }
        }

        private void cmSharing_Click(object sender, System.EventArgs e)
        {
            if (curPanel != null)
            {
                ContactItem c = curPanel.CurrentEntry;
                m_client.ShowSharingWindow(c.Number, RtcSessionType.SIP_Desktop);
            }
        }

        private void cmWhiteboard_Click(object sender, System.EventArgs e)
        {
            if (curPanel != null)
            {
                ContactItem c = curPanel.CurrentEntry;
                m_client.ShowSharingWindow(c.Number, RtcSessionType.H323_Whiteboard);
            }
        }

        private void cmChat_Click(object sender, System.EventArgs e)
        {
            if (curPanel != null)
            {
                ContactItem c = curPanel.CurrentEntry;
				if (!string.IsNullOrEmpty(c.Number))
				{
					m_client.ShowChatWindow(null, c.Number); 
				}
            }
        }

		/// <summary>
		/// Opens the presence editor for the selected entry. A voice mail interface for the entry's
		/// number is passed only when the voice mail handler flag is set and its device is signed
		/// in; otherwise null is passed.
		/// </summary>
		private void cmPresence_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_client.PresenceClient != null)
				{
					IVoiceMail ivm = null;

					if (m_client.BelnetiaVM && m_client.VmHandler.VMDevice.VmIsSignedIn)
					{
						ivm = m_client.CTIManager.GetIVM(curPanel.CurrentEntry.Number);
					}
					m_client.PresenceClient.EditUI(curPanel.CurrentEntry.UniqueID, ivm);
				}
			}
			catch (Exception ex)
			{
				m_client.Log("cmPresence_Click: "+ex.Message);
			}
		}

		/// <summary>
		/// Same setup as cmPresence_Click, but lists the entry's future presence events.
		/// </summary>
		private void cmPresenceView_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_client.PresenceClient != null)
				{
					IVoiceMail ivm = null;

					if (m_client.BelnetiaVM && m_client.VmHandler.VMDevice.VmIsSignedIn)
					{
						ivm = m_client.CTIManager.GetIVM(curPanel.CurrentEntry.Number);
					}
					m_client.PresenceClient.ListFutureEvents(curPanel.CurrentEntry.UniqueID, ivm);
				}
			}
			catch (Exception ex)
			{
				m_client.Log("cmViewPresence_Click: " + ex.Message);
			}
		}

        /// <summary>
        /// The separator before import and export appears only on external panels. Exit and its
        /// divider appear only when the form has no parent, because Exit just hides the window.
        /// </summary>
        private void mnuFile_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                menuItem1.Visible = !isInternal;
                mnuDivExport.Visible = Parent == null;
                mnuExit.Visible = Parent == null;
            }
            catch (Exception ex)
            {
                m_client.Log("mnuFile_DropDownOpening: " + ex.Message);
            }
        }

        /// <summary>
        /// Docking removes the 600x400 minimum so the host can size the form freely, and undocking
        /// restores it. For HasBlf licenses the pin button is moved and its tooltip and tag are
        /// updated to match.
        /// </summary>
        private void frmDirectory_DockChanged(object sender, EventArgs e)
        {
            try
            {
                if (Dock == DockStyle.None)
                {
                    MinimumSize = new Size(600, 400);
                }
                else
                {
                    MinimumSize = new Size(0, 0);
                }

				if (m_client != null && ((m_client.CurrentLicense & LicenseMode.HasBlf) != 0))
				{
					AdjustPin(); 
					SetPinTip();
				}
            }
            catch (Exception ex )
            {
                m_client.Log("frmDirectory_DockChanged: " + ex.Message);
            }
        }

		/// <summary>
		/// Places the tab strip one toolbar-height to the right of the toolbar, for example Right
		/// 180 and Height 25 give Left 205. The pin button is hidden during the move and then shown
		/// again, or just hidden when pinVisible is false.
		/// </summary>
		private void AdjustPin()
		{
			try
			{
				if (pinVisible)
				{
					lblPin.Visible = false;
					tsDirectories.Left = tbDir.Right	+ tbDir.Height;
					lblPin.Visible = true;
				}
				else
				{
					lblPin.Visible = false;
				}
			}
			catch (Exception ex)
			{
				m_client.Log("AdjustPin: " + ex.Message);
			}
		}

		/// <summary>
		/// The tag stored here is the argument lblPin_Click passes to HandleDirectoryPin: true
		/// (pin) while undocked and false (unpin) while docked. It must have run before the first
		/// click; if the tag is not a bool, the click's exception is logged.
		/// </summary>
		private void SetPinTip()
		{
			try
			{
				if (Dock == DockStyle.None)
				{
					lblPin.ToolTipText = Constants.Strings.GetString("Pin_to_BLF_Tab");
					lblPin.Tag = true;
					lblPin.Image = iUnpinned;
				}
				else
				{
					lblPin.ToolTipText = Constants.Strings.GetString("Unpin_from_BLF_Tab");
					lblPin.Tag = false;
					lblPin.Image = iPinned;
				}
			}
			catch (Exception ex)
			{
				m_client.Log("SetPinTip: " + ex.Message);
			}
		}

        /// <summary>
        /// Reposts itself to the UI thread if needed, then asks the client to pin or unpin the
        /// directory according to the tag that SetPinTip set.
        /// </summary>
        private void lblPin_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    EventHandler ev = lblPin_Click;
                    object[] o = new object[] { sender, e };
                    BeginInvoke(ev, o);
                }
                else
                {
                    m_client.HandleDirectoryPin((bool)lblPin.Tag);
                }
            }
            catch (Exception ex)
            {
				m_client.Log("lblPin_Click: " + ex.Message);
            }

        }

		/// <summary>
		/// Every show or hide recomputes pinVisible from the PBX model and window mode. Unlike
		/// Load, this does not check the HasBlf license.
		/// </summary>
		private void frmDirectory_VisibleChanged(object sender, System.EventArgs e)
		{
			try
            {
				// only enable this when the directory is visible
				pinVisible = m_client.CurrentPbx <= PbxModel.IcsCentrex && m_client.WindowMode == GuiMode.AlwaysOnTop;
				
                if (pinVisible)
				{
					AdjustPin();
					SetPinTip();
				}
                else
				{
					lblPin.Visible = false;
				}
			}
			catch (Exception ex)
			{
				m_client.Log("frmDirectory_VisibleChanged: "+ex.Message);
			}
		}
	}
}
