#region File Description
/**
 * @file frmDirectory.cs
 * 
 * This file defines the main form of the Directory dialog or UI.
 */
#endregion
namespace Directory
{
    using System;
    using System.Collections.Specialized;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Windows.Forms;
    using System.Xml;
    using TorvoTix.Directory;
    using CtiClientCommon;
    using PresenceCommon;
    using ElriNia;
    using TorvoTix.UdpEvent;
    using Constants;

	/// <summary>
	/// Main Windows form for the Directory window or dialog.
	/// </summary>
	public class frmDirectory : System.Windows.Forms.Form
	{
		/// <summary>
		/// Used as the add-in name, the display name, the XML element that holds the window
		/// geometry, and the string-resource key for the company directory label and the
		/// custom-function type name.
		/// </summary>
		internal const string DIRECTORY_NAME = "Directory";
		/// <summary>
		/// Registry value name for the name-order choice. SaveSettings writes it as the text of
		/// mnuFirstLast.Checked ("True" or "False"), and LoadSettings reads it back with "True" as
		/// the default.
		/// </summary>
		internal const string FIRST_LAST = "NameDisplayFirstLast";
		
		/// <summary>
		/// Help file name passed to m_client.ShowHelpFile by the Help &gt; Contents handler.
		/// </summary>
		private const string HELP_FILE = "Directory.chm";
		
		/// <summary>
		/// The three panels are built in the constructor and differ in their first two constructor
		/// flags. Every lifecycle call (Initialize, LoadSettings, SaveSettings, Shutdown, Dispose,
		/// Reload) is forwarded to each non-null panel in the same company, contacts, personal
		/// order.
		/// </summary>
		private DirPanel dpContacts;
		private DirPanel dpCompany;
		private DirPanel dpPersonal;
		/// <summary>
		/// The panel now shown in pnlDir. It is set by the lblDir, lblContacts and lblPersonal
		/// click handlers and used by almost every menu handler. The XML LoadSettings also points
		/// it at whichever panel a DirectoryList element names, and EndSetting clears it.
		/// </summary>
		private DirPanel curPanel;
		/// <summary>
		/// Refreshed from m_client.CurrentUser by lblDir_Click, lblContacts_Click, mnuProps_Click
		/// and cmAction_Popup. lblPersonal_Click reads whatever value it last held.
		/// </summary>
		private CtiUser curUser;
		/// <summary>
		/// Entry that was selected when the action menu last opened. AltClick reads it, so a
		/// dial-alternate click uses the entry the submenu was built for.
		/// </summary>
		private ContactItem curItem;
        
        /// <summary>
        /// Set once in the constructor. In this mode the company directory hides the New button and
        /// shows the Refresh button, and company entries cannot be created or deleted from this
        /// form.
        /// </summary>
        private bool inUcMode = false;
		/// <summary>
		/// Stays false until Shutdown runs. While false, frmDirectory_Closing cancels every close
		/// request and only hides the window.
		/// </summary>
		private bool stopping = false;
		/// <summary>
		/// True while the company panel is shown. It selects department versus company wording in
		/// the organization dialogs, hides the File menu's first separator, and gates
		/// lblRefresh_Click.
		/// </summary>
		private bool isInternal = true;
		/// <summary>
		/// Set near the end of frmDirectory_Load. Until then the size and location handlers record
		/// nothing and Dispose releases nothing.
		/// </summary>
		internal bool loaded = false;
    	
		/// <summary>A reference to the CTI application that will do the work.</summary>
		private ITelephonyApplication ctiApp = null;
		
		/// <summary>The interface to the CTI integration component.</summary>
		internal ICtiClient m_client = null;
		
        /// <summary>TRUE when we should enable call control functions from the Directory.</summary>
		private bool m_allowCC = true;

        /// <summary>
        /// Built anew by SetupThePrinting for each print or preview. printDocument1_PrintPage draws
        /// through it, so a print job has to be started only after SetupThePrinting has succeeded.
        /// </summary>
        internal DataGridViewPrinter MyDataGridViewPrinter;

        private System.Collections.ArrayList imgList = new System.Collections.ArrayList();

        /// <summary>
        /// Menu items the user may show or hide per panel. Their Tag strings are stored in a
        /// panel's VisibleActions. The list order is the order of the check list in
        /// mnuSetActions_Click, and the index is used to map each check box back to its item.
        /// </summary>
        private List<System.Windows.Forms.ToolStripMenuItem> internalActions;
		private List<System.Windows.Forms.ToolStripMenuItem> externalActions;

		/// <summary>
		/// -1 in both fields means no floating position has been recorded. frmDirectory_Load then
		/// places the window 100 pixels right of and below the main form's screen origin.
		/// </summary>
		private int m_left = -1;
		private int m_top = -1;
		/// <summary>
		/// Default floating size of 600 by 400. The size handler, the XML LoadSettings or
		/// frmDirectory_Load may replace it before the window first appears.
		/// </summary>
		private int m_height = 400;
		private int m_width = 600;

        private int pinRef = 0;
        /// <summary>
        /// Whether the pin button belongs on the toolbar. frmDirectory_Load and
        /// frmDirectory_VisibleChanged set it, and AdjustPin reads it.
        /// </summary>
        private bool pinVisible = false;

        /// <summary>
        /// Pin button images. SetPinTip shows iUnpinned while the window floats and iPinned while
        /// it is docked.
        /// </summary>
        private System.Drawing.Image iPinned   = CtiClientCommon.Properties.Resources.Pinned;
        private System.Drawing.Image iUnpinned = CtiClientCommon.Properties.Resources.Unpinned;

        #region Designer Controls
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
		private System.Windows.Forms.ToolStripMenuItem mnuVideo;
		private System.Windows.Forms.ToolStripSeparator mnuDivShare;
		private System.Windows.Forms.ToolStripMenuItem cmChat;
        private System.Windows.Forms.ToolStripMenuItem cmWhiteboard;
        private System.Windows.Forms.ToolStripMenuItem cmSharing;
        private System.Windows.Forms.ToolStripMenuItem cmFtp;
        private System.Windows.Forms.ToolStripMenuItem lastNameFirstNameToolStripMenuItem;
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripSeparator PresenceSeparator;
        private System.Windows.Forms.ToolStripMenuItem cmPresence;
        private System.Windows.Forms.ToolStripMenuItem cmXfrAlt;
        private System.Windows.Forms.ToolStripButton lblPin;
        private ToolStripMenuItem mnuPersonalBlf;
        private ToolStripButton lblRefresh;
        private ToolStripMenuItem cmPresenceView;
        #endregion
        
        /// <summary>
		/// The class constructor.
		/// </summary>
		public frmDirectory() : this(false)
		{ }
		
		/// <summary>
		/// The constructor.
		/// </summary>
		/// <param name="isJapan">TRUE for Japan system, FALSE otherwise.</param>
		public frmDirectory(bool isJapan) : this(isJapan, false)
        { }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="isJapan">TRUE for Japan system, FALSE otherwise.</param>
        public frmDirectory(bool isJapan, bool isInUc)
		{
			// Must run first, because the panel setup below uses pnlDir, cmAction and the menu
			// items that InitializeComponent creates.
			InitializeComponent();
            inUcMode = isInUc;

			// The personal, contacts and company panels are built with the flag pairs (false,
			// true), (false, false) and (true, false). All three pass isJapan and isInUc through,
			// and all route double-clicks to ContactDoubleClick.
			dpPersonal = new DirPanel(false, true, isJapan, isInUc);
			dpPersonal.Dock = DockStyle.Fill;
			dpPersonal.DoubleClick += new EventHandler(this.ContactDoubleClick);

			dpContacts = new DirPanel(false, false, isJapan, isInUc);
			dpContacts.Dock = DockStyle.Fill;
			dpContacts.DoubleClick += new EventHandler(this.ContactDoubleClick);

			dpCompany = new DirPanel(true, false, isJapan, isInUc);
			dpCompany.Dock = DockStyle.Fill;
			dpCompany.DoubleClick += new EventHandler(this.ContactDoubleClick);
			// Only the company panel is placed in pnlDir here. The contacts and personal panels
			// are added when the user switches to them, because each switch handler clears pnlDir
			// and adds only its own panel.
			pnlDir.Controls.Add(dpCompany);
			
			// Closing is hooked so the window hides instead of closing. SizeChanged and
			// LocationChanged record the floating geometry that SaveSettings writes out.
			this.Closing += new CancelEventHandler(this.frmDirectory_Closing);
            this.SizeChanged += new EventHandler(frmDirectory_SizeChanged);
            this.LocationChanged += new EventHandler(frmDirectory_LocationChanged);

			// All three panels share one action menu. cmAction_Popup rebuilds its state from
			// curPanel each time it opens.
			dpCompany.PopupMenu = cmAction;
			dpContacts.PopupMenu = cmAction;
			dpPersonal.PopupMenu = cmAction;
			
			// These menu items can be hidden by the user.
			internalActions = new List<System.Windows.Forms.ToolStripMenuItem>();
			internalActions.Add(cmDialExt);
			// Replaces the Tag that InitializeComponent set. The item is shared by both action
			// lists, so "DialExtension" is the string stored in every panel's VisibleActions and
			// checked by cmAction_Popup.
			cmDialExt.Tag = "DialExtension";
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
			
			// Set up the visible actions for the internal dialing directory
			StringCollection sc = new StringCollection();
			// Every internal action starts out visible on the company panel. The collection holds
			// each item's Tag, and Convert.ToString turns a missing Tag into an empty string.
			for (int i=0; i<internalActions.Count; i++)
			{
				sc.Add(Convert.ToString(internalActions[i].Tag));
			}
			this.dpCompany.VisibleActions = sc;
			
			// These menu items can be hidden by the user.
			externalActions = new List<System.Windows.Forms.ToolStripMenuItem>();
			// A subset of the same menu item objects used for the internal list. Voice mail,
			// camp-on, pickup, voice-over, collaboration and messaging items cannot be chosen for
			// the contacts and personal panels.
			externalActions.Add(cmDialExt);
			externalActions.Add(cmDialAlt);
			externalActions.Add(cmTransfer);
			externalActions.Add(cmConf);
			externalActions.Add(cmEmail);
			externalActions.Add(cmNote);
			externalActions.Add(cmProps);
			externalActions.Add(cmDelete);
			
			// Set up the visible actions for the internal and personal directories.
			sc = new StringCollection();
			for (int i=0; i<externalActions.Count; i++)
			{
				sc.Add(Convert.ToString(externalActions[i].Tag));
			}
			// The contacts and personal panels are both handed the same collection, built from the
			// eight external action tags.
			this.dpContacts.VisibleActions = sc;
			this.dpPersonal.VisibleActions = sc;
			
			// Minimum size - don't let the user resize the window so small the toolbar no longer displays 
			this.MinimumSize = new Size(600, 400);
			
			// Set the labels
			lblDir.Text = global::Constants.Strings.GetString(DIRECTORY_NAME);
			// Each switch button's tooltip repeats its localized label text.
			lblDir.ToolTipText = lblDir.Text;
			lblContacts.Text = global::Constants.Strings.GetString("Contacts");
			lblContacts.ToolTipText = lblContacts.Text;
			lblPersonal.Text = global::Constants.Strings.GetString("Personal");
            lblPersonal.ToolTipText = lblPersonal.Text;
		}

        private void frmDirectory_LocationChanged(object sender, EventArgs e)
        {
            try
            {
                // Only a floating, top-level window in normal state updates the saved position.
                // Moving while docked, minimized or maximized leaves m_left and m_top at their
                // last floating values.
                if (loaded && WindowState == FormWindowState.Normal && Dock == DockStyle.None && TopLevel)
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

        private void frmDirectory_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                // Before Load finishes, resizes made by the designer code or by frmDirectory_Load
                // itself are not recorded.
                if (loaded)
                {
                    if (WindowState == FormWindowState.Normal && Dock == DockStyle.None && TopLevel)
                    {
                        m_width = this.Width;
                        m_height = this.Height;
                    }

                    // The pin button is laid out again after every resize, but only when the
                    // client supports docked windows.
                    if (m_client != null && m_client.CanDockWindows)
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
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The panels and the component container are released only after Load has run, and
			// base.Dispose is called only in that case too. Any exception is written to the
			// console and not rethrown.
			try
			{
				if (loaded)
				{
					if (disposing)
					{
						if (components != null)
						{
							components.Dispose();
						}

						if (dpCompany != null)
							dpCompany.Dispose();
						if (dpContacts != null)
							dpContacts.Dispose();
						if (dpPersonal != null)
							dpPersonal.Dispose();
					}
					base.Dispose( disposing );
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("frmDirectory.Dispose: " + ex.Message);
			}
		}
		
		/// <summary>
		/// Read-only access to the three panels for the hosting code.
		/// </summary>
		public DirPanel CompanyPanel
		{
			get {return dpCompany;}
		}
		
		public DirPanel ContactsPanel
		{
			get {return dpContacts;}
		}
		
		public DirPanel PersonalPanel
		{
			get {return dpPersonal;}
		}
		
		/// <summary>
		/// Proxies the company panel's CurrentDirectory. Assigning it replaces the data source of
		/// the panel that UserInterface also returns.
		/// </summary>
		public TorvoTix.Directory.ContactDirectory InternalDirectory
		{
			get {return dpCompany.CurrentDirectory;}
			set {dpCompany.CurrentDirectory = value;}
		}
		
		/// <summary>
		/// Proxies the contacts panel's CurrentDirectory.
		/// </summary>
		public TorvoTix.Directory.ContactDirectory ExternalDirectory
		{
			get {return dpContacts.CurrentDirectory;}
			set {dpContacts.CurrentDirectory = value;}
		}

        /// <summary>
        /// Proxies the personal panel's CurrentDirectory.
        /// </summary>
        public TorvoTix.Directory.ContactDirectory PersonalDirectory
		{
			get {return dpPersonal.CurrentDirectory;}
			set {dpPersonal.CurrentDirectory = value;}
		}

		public CtiUser CurrentUser
		{
			get {return curUser;}
			set {curUser = value;}
		}
		
		/// <summary>
		/// Shows or hides the call-control menu items and their separators as a group.
		/// mnuSetActions is hidden as well, so the user cannot bring them back through View &gt;
		/// Set Actions.
		/// </summary>
		public bool AllowCallControl
		{
			get {return m_allowCC;}
			set
			{
				m_allowCC = value;
				
				// if the user doesn't have permission to initiate calls (i.e., always a standard VM user)
				// then don't show the menu items for making calls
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
		/// Hides the directory switch toolbar so the user cannot leave the company panel, activates
		/// that panel, and then shows the form. ShowContactsOnly and ShowPersonalOnly below do the
		/// same for their panels.
		/// </summary>
		public void ShowDirectoryOnly()
		{
            try
            {
                tsDirectories.Visible = false;
                this.lblDir_Click(lblDir, null);
                Show();
            }
            catch (Exception e)
            {
                Console.WriteLine("frmDirectory.ShowDirectoryOnly: " + e.Message);
            }
		}
		
		public void ShowContactsOnly()
		{
			try
            {
                tsDirectories.Visible = false;
                this.lblContacts_Click(lblContacts, null);
                Show();
            }
            catch (Exception e)
            {
                Console.WriteLine("frmDirectory.ShowContactsOnly: " + e.Message);
            }
		}
		
		public void ShowPersonalOnly()
		{
			try
            {
                tsDirectories.Visible = false;
                this.lblPersonal_Click(lblPersonal, null);
                Show();
            }
            catch (Exception e)
            {
                Console.WriteLine("frmDirectory.ShowPersonalOnly: " + e.Message);
            }
		}
		
		/// <summary>
		/// LoadList(true) asks each panel for a full reload. The name-order handlers pass false
		/// instead, asking only for a redisplay.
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
            catch (Exception e)
            {
                Console.WriteLine("frmDirectory.Reload: " + e.Message);
            }
		}
		
		/// <summary>
		/// Designer-built layout. The top panel holds the action toolbar and the directory switch
		/// toolbar. cmAction's Opening event is wired to cmAction_Popup, and the PrintPage event is
		/// wired to printDocument1_PrintPage. The page setup, preview and print dialogs all share
		/// printDocument1. Most item text and images come from the form's resource file.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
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
            this.mnuPersonalBlf = new System.Windows.Forms.ToolStripMenuItem();
            this.cmRegisterFunction = new System.Windows.Forms.ToolStripMenuItem();
            this.PresenceSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.cmPresence = new System.Windows.Forms.ToolStripMenuItem();
            this.cmPresenceView = new System.Windows.Forms.ToolStripMenuItem();
            this.tsDirectories = new System.Windows.Forms.ToolStrip();
            this.lblDir = new System.Windows.Forms.ToolStripButton();
            this.lblContacts = new System.Windows.Forms.ToolStripButton();
            this.lblPersonal = new System.Windows.Forms.ToolStripButton();
            this.lblRefresh = new System.Windows.Forms.ToolStripButton();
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
            resources.ApplyResources(this.tspTop, "tspTop");
            this.tspTop.Controls.Add(this.tbDir);
            this.tspTop.Controls.Add(this.tsDirectories);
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
            this.tbDir.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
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
            this.mnuPersonalBlf,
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
            // mnuPersonalBlf
            // 
            this.mnuPersonalBlf.Name = "mnuPersonalBlf";
            resources.ApplyResources(this.mnuPersonalBlf, "mnuPersonalBlf");
            this.mnuPersonalBlf.Tag = "Add to Personal BLF";
            this.mnuPersonalBlf.Click += new System.EventHandler(this.mnuPersonalBlf_Click);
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
            this.lblRefresh,
            this.lblPin});
            this.tsDirectories.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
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
            // lblRefresh
            // 
            resources.ApplyResources(this.lblRefresh, "lblRefresh");
            this.lblRefresh.Name = "lblRefresh";
            this.lblRefresh.Click += new System.EventHandler(this.lblRefresh_Click);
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
		
		/// <summary>
		/// The toolbar buttons reuse the File menu handlers. Print always prints all rows, not just
		/// the selection.
		/// </summary>
		private void tbPrint_Click(object sender, System.EventArgs e)
		{
			this.mnuPrintAll_Click(sender, e);
		}

		private void tbDel_Click(object sender, System.EventArgs e)
		{
			this.mnuDelete_Click(sender, e);
		}

		private void tbProps_Click(object sender, System.EventArgs e)
		{
			this.mnuProps_Click(sender, e);
		}
		
		/// <summary>
		/// This method handles pre-processing of keyboard accelerators and shortcuts.  It
		/// is used to trap the search accelerator since, for some reason, the search key
		/// will not work in the ctl-key accelerator for the menu.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Only the key code and the Alt bit are tested. Alt+S matches, and so does Ctrl+Alt+S,
			// because the Control bit is not excluded. Any other key goes through the normal
			// accelerator handling.
			if (((keyData & Keys.KeyCode) == Keys.S) && ((keyData & Keys.Alt) != 0))
			{
				mnuSearch_Click(mnuSearch, null);
				return true;
			}
			else
				return base.ProcessCmdKey (ref msg, keyData);
		}

		/// <summary>
		/// Shows the company panel and sets the menus for it. Every caller must have set
		/// CtiProvider first, because m_client is read without a null check; any exception that
		/// causes propagates to the caller.
		/// </summary>
		private void lblDir_Click(object sender, System.EventArgs e)
		{
			this.pnlDir.Controls.Clear();
			this.pnlDir.Controls.Add(this.dpCompany);
			this.dpCompany.Visible = true;
			this.dpContacts.Visible = false;
			this.dpPersonal.Visible = false;
			this.pnlDir.Invalidate();
			this.curPanel = this.dpCompany;
			isInternal = true;
			mnuNewDept.Text = global::Constants.Strings.GetString("Departments");
			cmNewDept.Text = global::Constants.Strings.GetString("New_Department");
            // The user is re-read on every switch, so a permission change in the client takes
            // effect the next time this panel is selected.
            curUser = this.m_client.CurrentUser;

            // In UC mode, the New button is replaced by the Refresh button on this panel only. The
            // other two switch handlers restore the New button and hide Refresh.
            tbNew.Visible = !inUcMode;
            lblRefresh.Visible = inUcMode;

            if (this.curUser != null)
			{
				// Create and delete need both directory-edit rights and non-UC mode. Notes need
				// only the edit right. If curUser is null, these items keep whatever state the
				// last switch left them in.
				mnuNewDept.Enabled = this.curUser.CanEditDirectory && !inUcMode;
				cmNewDept.Enabled = this.curUser.CanEditDirectory && !inUcMode;
				mnuDelete.Enabled = this.curUser.CanEditDirectory && !inUcMode;
				tbDel.Enabled = this.curUser.CanEditDirectory && !inUcMode;
				cmDelete.Enabled = this.curUser.CanEditDirectory && !inUcMode;
				mnuNewEntry.Enabled = this.curUser.CanEditDirectory && !inUcMode;
				cmNewEntry.Enabled = this.curUser.CanEditDirectory && !inUcMode;
				cmNote.Enabled = this.curUser.CanEditDirectory;
			}
			// Hidden-entry display applies only to the company directory, and import and export
			// apply only to the other two panels.
			mnuHidden.Visible = true;
			mnuImport.Visible = false;
			mnuExport.Visible = false;
			mnuDivExport.Visible = false;
			mnuDivCC.Visible = true;
			cmDialExt.Text = global::Constants.Strings.GetString("DialExtension"); 
		}

		/// <summary>
		/// Shows the contacts panel. Editing follows CanEditContacts, organizations are worded as
		/// companies, and the dial item is relabelled for the entry's main number.
		/// </summary>
		private void lblContacts_Click(object sender, System.EventArgs e)
		{
			this.pnlDir.Controls.Clear();
			this.pnlDir.Controls.Add(this.dpContacts);
			this.dpContacts.Visible = true;
			this.dpCompany.Visible = false;
			this.dpPersonal.Visible = false;
			this.pnlDir.Invalidate();
			this.curPanel = this.dpContacts;
			isInternal = false;
			tbNew.Visible = true;
            lblRefresh.Visible = false;
            mnuNewDept.Text = global::Constants.Strings.GetString("Companies");
			cmNewDept.Text = global::Constants.Strings.GetString("New_Company");
            curUser = this.m_client.CurrentUser;

            if (this.curUser != null)
			{
				mnuNewDept.Enabled = this.curUser.CanEditContacts;
				cmNewDept.Enabled = this.curUser.CanEditContacts;
				mnuDelete.Enabled = this.curUser.CanEditContacts;
				tbDel.Enabled = this.curUser.CanEditContacts;
				cmDelete.Enabled = this.curUser.CanEditContacts;
				mnuNewEntry.Enabled = this.curUser.CanEditContacts;
				cmNewEntry.Enabled = this.curUser.CanEditContacts;
				cmNote.Enabled = this.curUser.CanEditContacts;
			}
			mnuHidden.Visible = false;
			mnuImport.Visible = true;
			mnuExport.Visible = true;
			mnuDivExport.Visible = true;
			cmDialExt.Text = global::Constants.Strings.GetString("DialMain"); 
			mnuDivCC.Visible = false;
		}

		/// <summary>
		/// Shows the personal panel. It enables every edit item whenever a user is known, because
		/// personal entries carry no permission check. curUser is not refreshed here.
		/// </summary>
		private void lblPersonal_Click(object sender, System.EventArgs e)
		{
			this.pnlDir.Controls.Clear();
			this.pnlDir.Controls.Add(this.dpPersonal);
			this.dpContacts.Visible = false;
			this.dpCompany.Visible = false;
			this.dpPersonal.Visible = true;
			this.pnlDir.Invalidate();
			this.curPanel = this.dpPersonal;
			isInternal = false;
			tbNew.Visible = true;
            lblRefresh.Visible = false;
            mnuNewDept.Text = global::Constants.Strings.GetString("Companies");
			cmNewDept.Text = global::Constants.Strings.GetString("New_Company");

            if (this.curUser != null)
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
			cmDialExt.Text = global::Constants.Strings.GetString("DialMain"); 
			mnuDivCC.Visible = false;
		}
		
		/// <summary>
		/// Adds an entry to whichever panel is active. The New menu, its toolbar drop-down entry
		/// and cmNewEntry_Click all arrive here.
		/// </summary>
		private void mnuNewEntry_Click(object sender, System.EventArgs e)
		{
			if (curPanel != null)
				curPanel.NewEntry();
		}

		/// <summary>
		/// Exit only hides the window. The form is reused until Shutdown lets it close.
		/// </summary>
		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			Hide();
		}

		/// <summary>
		/// Opens the organization editor on the active panel's organizations. After OK, it applies
		/// the removals, then the additions, then the renames to the panel's directory, in that
		/// order. A cancel changes nothing.
		/// </summary>
		private void mnuNewDept_Click(object sender, System.EventArgs e)
		{
			frmOrgMaint dlg = new frmOrgMaint();
			dlg.IsInternal = isInternal;
			dlg.Original = curPanel.Organizations;		
			DialogResult rc = dlg.ShowDialog(this);
			if (rc == DialogResult.OK)
			{
				OrgList orgs = dlg.RemovedOrgs;
				foreach (Organization org in orgs)
				{
					curPanel.CurrentDirectory.RemoveOrganization(org);
				}
				orgs = dlg.AddedOrgs;
				foreach (Organization org in orgs)
				{
					curPanel.CurrentDirectory.AddOrganization(org);
				}
				orgs = dlg.RenamedOrgs;
				foreach (Organization org in orgs)
				{
					curPanel.CurrentDirectory.UpdateOrganization(org);
				}
			}
		}

		private void mnuDelete_Click(object sender, System.EventArgs e)
		{
			if (curPanel != null)
				curPanel.DeleteEntries();
		}
		
		private void mnuPrint_Click(object sender, System.EventArgs e)
		{
		}
	
		private void mnuSelAll_Click(object sender, System.EventArgs e)
		{
			if (curPanel != null)
				curPanel.SelectAll();
		}

		private void mnuSearch_Click(object sender, System.EventArgs e)
		{
			if (curPanel != null)
				curPanel.BeginSearch();
		}

		/// <summary>
		/// Runs only when the name order actually changes. Each panel's list is redrawn without a
		/// full reload, the check marks are swapped, and the client rebuilds its speed-dial list,
		/// which displays the same names.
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
        /// Toggles the check mark and pushes it to the panel. It acts only while the active panel
        /// is internal, which is the one panel where lblDir_Click shows this item.
        /// </summary>
        private void mnuHidden_Click(object sender, System.EventArgs e)
		{
			if (curPanel != null && curPanel.IsInternal)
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
		/// Edits the active panel's VisibleActions through a check-list dialog built from the
		/// internal or external action list.
		/// </summary>
		private void mnuSetActions_Click(object sender, System.EventArgs e)
		{
			int i;
			bool check;
			if (curPanel == null)
				return;

			CtiClientCommon.frmChkList dlg = new CtiClientCommon.frmChkList();
			dlg.Text = global::Constants.Strings.GetString("SelectActions");
			CheckedListBox chkList = dlg.CheckedList;
			chkList.Items.Clear();
			StringCollection sc = curPanel.VisibleActions;
			List<System.Windows.Forms.ToolStripMenuItem> items;
			if (curPanel.IsInternal)
			{
				items = internalActions;
			}
			else
			{
				items = externalActions;
			}
			
			for (i=0; i<items.Count; i++)
			{
				// A box starts checked when that item's Tag is in the panel's current collection.
				// For example, after the constructor's defaults every company action starts
				// checked.
				check = sc.IndexOf(Convert.ToString(items[i].Tag)) >= 0;
				chkList.Items.Add(items[i].Text, check); 
			}  

			// The owner is the parent form, which is null for a top-level window; the dialog is
			// then shown without an owner.
			DialogResult rc = dlg.ShowDialog(this.ParentForm);
			if (rc == DialogResult.OK)
			{
				sc = new StringCollection();
				// Check-list rows were added in the same order as items, so row i maps back to
				// items[i].Tag. Unchecked rows are left out of the new collection.
				for (i=0; i<chkList.Items.Count; i++)
				{
					if (chkList.GetItemChecked(i))
					{
						sc.Add(Convert.ToString(items[i].Tag));
					}
				}
				curPanel.VisibleActions = sc;
			}
			dlg.Dispose();	
		}

		private void mnuSetCols_Click(object sender, System.EventArgs e)
		{
			if (curPanel != null)
				curPanel.SelectVisibleColumns();
		}
		
		/// <summary>
		/// Runs once, when the window is first shown. It disables printing without printers,
		/// applies images for type B clients, sizes and places the window, marks the form loaded,
		/// sets up the pin, and finally activates the company panel.
		/// </summary>
		private void frmDirectory_Load(object sender, System.EventArgs e)
		{
            try
            {
                PrinterSettings.StringCollection strColl = PrinterSettings.InstalledPrinters;
                // With no installed printers, the Print submenu, Page Setup and Preview are
                // disabled. The Print toolbar button stays enabled.
                if (strColl == null || strColl.Count == 0)
                {
                    mnuPrint.Enabled = false;
                    mnuPageSetup.Enabled = false;
                    mnuPreview.Enabled = false;
                }

                // Type B clients get their icon and toolbar images from CtiClientCommon resources
                // instead of the designer images.
                if (this.m_client != null && this.m_client.IsTypeB)
                {
                    ApplyImages();
                }

                cmPresenceView.Text = global::Constants.Strings.GetString("PresenceViewEvents");
                // The name-order submenu is always hidden at load, so name order is changed only
                // through the registry setting read by LoadSettings.
                mnuNameDisp.Visible = false;

                // The width must fit both toolbars plus a gap one toolbar-height wide. For
                // example, with tbDir 250 wide and 25 high and tsDirectories 300 wide, the minimum
                // is 575. A default width of 600 is kept, but a saved 500 is raised to 575.
                if (m_width < this.tbDir.Width + this.tbDir.Height + this.tsDirectories.Width)
                {
                    m_width = this.tbDir.Width + this.tbDir.Height + this.tsDirectories.Width;
                }

                this.Width = m_width;
                this.Height = m_height;
                // Places the switch toolbar right after the action toolbar, separated by a gap
                // equal to the action toolbar's height.
                this.tsDirectories.Left = this.tbDir.Right + this.tbDir.Height;

                Point loc = new Point(m_left, m_top);
                // The default position is used only when both coordinates are still -1. A saved
                // position passes through m_client.NormalizeLocation, with 100,100 as the second
                // argument.
                if (loc.X == -1 && loc.Y == -1)
				{
                    loc = new Point(m_client.MainformScreenOrigin.X + 100 , m_client.MainformScreenOrigin.Y + 100);
				}
                this.Location = m_client.NormalizeLocation(loc, new Point(100, 100));

                // Set before the pin setup and lblDir_Click, so later resize and move events are
                // recorded from here on.
                loaded = true;

                // The pin button appears only for PBX types ordered before Cisco in the enum, when
                // windows can dock and the client is in window mode. frmDirectory_VisibleChanged
                // repeats this test every time the window is shown or hidden.
                if (m_client != null && m_client.CurrentPbx < PbxType.Cisco && m_client.CanDockWindows && m_client.WindowMode == GuiMode.Window)
                {
                    this.pinRef = this.tsDirectories.Right;
                    this.pinVisible = true;
                    this.lblPin.Visible = this.pinVisible;
                    SetPinTip();
                }

                // Runs after m_client has been used above, so the company panel's permission
                // checks see the current user.
                lblDir_Click(lblDir, null);
            }
            catch (Exception ex)
            {
                Console.WriteLine("frmDirectory.Load: " + ex.Message);
            }
		}

        /// <summary>
        /// Each toolbar image is copied into a new Bitmap with magenta made transparent. A failure
        /// stops at the image that failed and is logged; the images already set stay in place.
        /// </summary>
        private void ApplyImages()
        {
            try
            {
                this.Icon = CtiClientCommon.Properties.Resources.B_DirectoryIcon;

                Bitmap b = new Bitmap(CtiClientCommon.Properties.Resources.B_DirAction);
                b.MakeTransparent(Color.Magenta);
                tbAction.Image = b;

                b = new Bitmap(CtiClientCommon.Properties.Resources.B_DirContacts);
                b.MakeTransparent(Color.Magenta);
                this.lblContacts.Image = b;

                b = new Bitmap(CtiClientCommon.Properties.Resources.B_DirDelete);
                b.MakeTransparent(Color.Magenta);
                this.tbDel.Image = b;

                b = new Bitmap(CtiClientCommon.Properties.Resources.B_DirDirectory);
                b.MakeTransparent(Color.Magenta);
                this.lblDir.Image = b;

                b = new Bitmap(CtiClientCommon.Properties.Resources.B_DirNew);
                b.MakeTransparent(Color.Magenta);
                this.tbNew.Image = b;

                b = new Bitmap(CtiClientCommon.Properties.Resources.B_DirPersonal);
                b.MakeTransparent(Color.Magenta);
                this.lblPersonal.Image = b;

                b = new Bitmap(CtiClientCommon.Properties.Resources.B_DirPrint);
                b.MakeTransparent(Color.Magenta);
                this.tbPrint.Image = b;

                b = new Bitmap(CtiClientCommon.Properties.Resources.B_DirProperties);
                b.MakeTransparent(Color.Magenta);
                this.tbProps.Image = b;
            }
            catch(Exception ex)
            {
                LogUtil.Log("frmDirectory.ApplyImages Error: {0}", ex.Message);
            }
        }

		/// <summary>
		/// Until Shutdown sets stopping, a user or code close request is cancelled and the form is
		/// hidden, so the same instance and its panels live on.
		/// </summary>
		private void frmDirectory_Closing(object sender, CancelEventArgs e)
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
				Console.WriteLine("frmDirectory_Closing.Load: " + ex.Message);
			}
		}
		
		/// <summary>
		/// Adds one organization by name, rejecting duplicates.
		/// </summary>
		private void cmNewDept_Click(object sender, System.EventArgs e)
		{
			frmNewDept dlg = new frmNewDept();
			dlg.IsInternal = isInternal;
			DialogResult rc = dlg.ShowDialog(this);
			if (rc == DialogResult.OK)
			{
				string name = dlg.DepartmentName.Trim();
				// The name is trimmed, and an empty or all-blank name is ignored without a
				// message.
				if (name.Length > 0)
				{
					// A name already present in the active panel's organizations brings up a
					// warning and is not added. Internal and external panels use different message
					// keys.
					Organization org = curPanel.Organizations.Find(name);
					if (org != null)
					{
                        string msg = string.Empty;
						if (isInternal)
						    msg = global::Constants.Strings.Format(global::Constants.Strings.GetString("Dir_MsgBox8"), name);
						else
						    msg = global::Constants.Strings.Format(global::Constants.Strings.GetString("Dir_MsgBox9"), name);
						MessageBox.Show(this, msg, global::Constants.Strings.GetString("DuplicateName"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
					else
					{
						org = new Organization();
						org.Name = name;
						curPanel.CurrentDirectory.AddOrganization(org);
					}
				}
			}
		}

		private void cmNewEntry_Click(object sender, System.EventArgs e)
		{
			this.mnuNewEntry_Click(sender, e);
		}

		#region ICtiAddIn Members

		/// <summary>
		/// The Integration Component will get the UI from this property for display.
		/// </summary>
        public System.Windows.Forms.Control UserInterface
		{
			// The host displays the company panel control, not the whole form.
			get { return dpCompany; }
		}
		
		/// <summary>
		/// This property provides a context menu assigned to the menu item on
		/// the Integrations menu.
		/// </summary>
		public System.Windows.Forms.ContextMenuStrip AddinMenu
		{
			// No integration-menu context menu and no preferences object are offered.
			get	{ return null; }
		}
		
		public IPreferences Preferences
		{
			get { return null; }
		}
		
		/// <summary>
		/// The unique name of the addin.
		/// </summary>
		public string AddInName
		{
			get { return DIRECTORY_NAME; }
		}

		/// <summary>
		/// The name to be displayed for the addin.
		/// </summary>
		public string DisplayName
		{
			get { return DIRECTORY_NAME; }
		}
		
		/// <summary>
		/// Always reports visible. Assigned values are discarded.
		/// </summary>
		public bool Hidden
		{
			get {return false;}
			set { }
		}
		
		/// <summary>
		/// When called by an Integration Component, the Integration Component's
		/// interface is passed to this property for reference in the add-in.
		/// </summary>
		public ITelephonyApplication CtiProvider
		{
			set
			{
                try
                {
                    // The provider is kept even if it is not an ICtiClient. Only an ICtiClient
                    // becomes m_client, gets this form's BlfChange handler, and is handed to each
                    // panel. Most handlers here use m_client, so they need an ICtiClient provider.
                    ctiApp = value;
                    if (ctiApp != null && ctiApp is ICtiClient)
                    {
                        m_client = (ICtiClient)ctiApp;
                        m_client.BlfChange += new DeviceChangeEvent(this.BlfChange);

                        if (dpCompany != null)
                            dpCompany.Client = m_client;
                        if (dpContacts != null)
                            dpContacts.Client = m_client;
                        if (dpPersonal != null)
                            dpPersonal.Client = m_client;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("frmDirectory.CtiProvider.Set: " + ex.Message);
                }
            }
            
            get
            {
                return ctiApp;
            }
		}
		
		/// <summary>
		/// The CTI Integration Component calls this method to tell the add-in the system is shutting down.
		/// </summary>
		public void Shutdown()
		{
			// Setting stopping lets the next close request go through, and each panel is told to
			// shut down.
			try
            {
                stopping = true;
                if (dpCompany != null)
                    dpCompany.Shutdown();
                if (dpContacts != null)
                    dpContacts.Shutdown();
                if (dpPersonal != null)
                    dpPersonal.Shutdown();
            }
            catch (Exception ex)
            {
                Console.WriteLine("frmDirectory.Shutdown: " + ex.Message);
            }
		}

		/// <summary>
		/// This method is called by the Integration Component to allow the add-in to
		/// load its settings.
		/// </summary>
		/// <param name="root"></param>
		public void LoadSettings(Microsoft.Win32.RegistryKey root)
		{
			try
            {
                // The default "True" makes a missing value mean first-last order. A value that is
                // neither "True" nor "False" throws, which skips the panel settings below; the
                // error is logged.
                bool val = Convert.ToBoolean(root.GetValue(FIRST_LAST, bool.TrueString));
                if (val)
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

                // Panels load their own settings from the same registry key after the name order
                // is set.
                if (dpCompany != null)
                    dpCompany.LoadSettings(root);
                if (dpContacts != null)
                    dpContacts.LoadSettings(root);
                if (dpPersonal != null)
                    dpPersonal.LoadSettings(root);
            }
            catch (Exception e)
            {
                LogUtil.Log("frmDirectory.LoadSettings: " + e.Message);
            }
		}

		/// <summary>
		/// This method is called by the Integration Component to allow the add-in to
		/// save its settings.
		/// </summary>
		/// <param name="root"></param>
		public void SaveSettings(Microsoft.Win32.RegistryKey root)
		{
			try
			{
                // Writes "True" or "False", which LoadSettings parses back.
                root.SetValue(FIRST_LAST, mnuFirstLast.Checked.ToString());
                if (dpCompany != null)
                    dpCompany.SaveSettings(root);
                if (dpContacts != null)
                    dpContacts.SaveSettings(root);
                if (dpPersonal != null)
                    dpPersonal.SaveSettings(root);
            }
            catch (Exception e)
            {
                Console.WriteLine("frmDirectory.SaveSettings: " + e.Message);
            }
		}

        /// <summary>
		/// Used to save the current session IF the user check the box on the exit dialog.
		/// </summary>
		public void SaveSettings(XmlTextWriter writer)
		{
			try
			{
				// Writes one Directory element holding the floating geometry. Each panel's XML is
				// nested inside it. The XML LoadSettings reads the same attribute names back.
				writer.WriteStartElement(DIRECTORY_NAME);
				writer.WriteAttributeString("Left", m_left.ToString());
				writer.WriteAttributeString("Top", m_top.ToString());
				writer.WriteAttributeString("Width", m_width.ToString());
				writer.WriteAttributeString("Height", m_height.ToString());
                if (dpCompany != null)
                    dpCompany.SaveSettings(writer);
                if (dpContacts != null)
                    dpContacts.SaveSettings(writer);
                if (dpPersonal != null)
                    dpPersonal.SaveSettings(writer);
                writer.WriteEndElement();
			}
            catch (Exception e)
            {
                Console.WriteLine("frmDirectory.SaveSettings: " + e.Message);
            }
		}

		/// <summary>
		/// This method is called by the Integration Component to allow the add-in to
		/// load its settings from an XML file.  It is an alternate to the RegistryKey
		/// version of this function.
		/// </summary>
		/// <param name="reader"></param>
		public void LoadSettings(XmlTextReader reader)
		{
			try
			{
				// Reads until the reader is exhausted. The Directory element sets the geometry, a
				// DirectoryList element selects the target panel, and every other element goes to
				// that panel.
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
							if (reader.Name.Equals(DIRECTORY_NAME))
							{
								string val = reader.GetAttribute("Left");
								if (!string.IsNullOrEmpty(val))
								{
									// A non-numeric value makes TryParse set the field to 0. For
									// example, Left="x" gives m_left 0, not the previous value.
									// Missing or empty attributes leave the field unchanged.
									int.TryParse(val, out m_left);
								}
								
								val = reader.GetAttribute("Top");
								if (!string.IsNullOrEmpty(val))
								{
									int.TryParse(val, out m_top);
								}

								val = reader.GetAttribute("Height");
								if (!string.IsNullOrEmpty(val))
								{
									int.TryParse(val, out m_height);
								}

								val = reader.GetAttribute("Width");
								if (!string.IsNullOrEmpty(val))
								{
									int.TryParse(val, out m_width);
								}
							}
							else if (reader.Name.Equals("DirectoryList"))
							{
								// The Name attribute is matched against each panel's DisplayName.
								// If nothing matches, curPanel keeps its previous value and that
								// panel receives the settings.
								string key = reader.GetAttribute("Name");
								if (key != null)
								{
                                    if (key.Equals(dpCompany.DisplayName))
                                    {
	                                    curPanel = dpCompany;
                                    }
									else if (key.Equals(dpContacts.DisplayName))
									{
										curPanel = dpContacts;
									}
									else if (key.Equals(dpPersonal.DisplayName))
									{
										curPanel = dpPersonal;
									}
								}
									
								if (curPanel != null)
								{
									curPanel.LoadSettings(reader);
								}
							}
							else if (curPanel != null)
							{
								// Elements outside a DirectoryList are routed to whichever panel
								// was selected last. They are ignored when curPanel is null.
								curPanel.LoadSettings(reader);
							}
							break;
					}
				}
			}
			catch (Exception e)
			{
				LogUtil.Log("frmDirectory.LoadSettings: " + e.Message);
			}
		}
		
		public void EndSetting(XmlTextReader reader)
		{
			try
			{
				// Clearing curPanel at the end of a DirectoryList stops later elements from being
				// sent to that panel. It also leaves no panel active until Initialize calls
				// lblDir_Click.
				if (reader.Name.Equals("DirectoryList"))
				{
					curPanel = null;
				}
			}
            catch (Exception e)
            {
                Console.WriteLine("frmDirectory.EndSetting: " + e.Message);
            }
		}

		/// <summary>
		/// This method is called by the Integration Component after pointers have been
		/// set up for other add-ins and after LoadSettings() has been called.
		/// </summary>
		public void Initialize()
		{
			try
            {
                if (dpCompany != null)
                    dpCompany.Initialize();
                if (dpContacts != null)
                    dpContacts.Initialize();
                if (dpPersonal != null)
                    dpPersonal.Initialize();
                // A standalone client hides the Contacts switch button.
                if (m_client != null && m_client.Standalone)
                {
                    this.lblContacts.Visible = false;
                }

                // Reactivates the company panel, because the XML LoadSettings may have left
                // curPanel pointing at a different panel or at null.
                lblDir_Click(lblDir, null);
            }
            catch (Exception e)
            {
                LogUtil.Log("frmDirectory.Initialize: " + e.Message);
            }
		}

		#endregion

        /// <summary>
        /// Shows the print dialog and prints every row. The cursor is reset after the try block, so
        /// it is restored even when an exception is swallowed.
        /// </summary>
        private void mnuPrintAll_Click(object sender, EventArgs e)
        {
            try
            {
                if (curPanel != null)
                {
                    this.Cursor = Cursors.WaitCursor;
                    if (SetupThePrinting(false, false))
                    {
                        this.printDocument1.Print();
                    }
                }
            }
            catch
            {
            }
            this.Cursor = Cursors.Default;
		}

        /// <summary>
        /// Same as printing all rows, but SetupThePrinting(true, false) preselects the selection
        /// range and limits the printer to selected rows.
        /// </summary>
        private void mnuPrintSel_Click(object sender, EventArgs e)
        {
            try
            {
                if (curPanel != null)
                {
                    this.Cursor = Cursors.WaitCursor;
                    if (SetupThePrinting(true, false))
                    {
                        this.printDocument1.Print();
                    }
                }
            }
            catch
            {
            }
            this.Cursor = Cursors.Default;
		}

        private void HandlePrint(bool selected)
        {
            try
            {
                DialogResult result = printDialog1.ShowDialog(this);
                if (result == DialogResult.OK)
                {                      
                    printDocument1.Print();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns false only when the print dialog is cancelled; preview skips the dialog. It then
        /// replaces printDocument1's page settings with the chosen printer's defaults and fixed
        /// margins, and builds a new grid printer for the active panel. curPanel must be non-null.
        /// </summary>
        private bool SetupThePrinting(bool selected, bool preview)
        {
            printDialog1.AllowCurrentPage = false;
            printDialog1.AllowPrintToFile = false;
            // Only the Selection range can be chosen, and only for a selected-rows print. Current
            // page, page ranges and print-to-file are always off.
            printDialog1.AllowSelection = selected;
            printDialog1.AllowSomePages = false;
            printDialog1.PrintToFile = false;
            printDialog1.ShowHelp = false;
            printDialog1.ShowNetwork = false;

            if (selected)
            {
                printDialog1.PrinterSettings.PrintRange = PrintRange.Selection;                
            }

            if (!preview && printDialog1.ShowDialog(this) != DialogResult.OK)
                return false;

            printDocument1.DocumentName = curPanel.DisplayName;
            printDocument1.PrinterSettings = printDialog1.PrinterSettings;
            printDocument1.DefaultPageSettings = printDialog1.PrinterSettings.DefaultPageSettings;
            // Margins are in hundredths of an inch, so 40 on every side is 0.4 inch.
            printDocument1.DefaultPageSettings.Margins = new Margins(40, 40, 40, 40);

            // The grid printer is titled with the panel's display name in 18 point bold Tahoma.
            // The last argument passes the selected-rows choice on to it.
            MyDataGridViewPrinter = new
            DataGridViewPrinter(curPanel.GridView, printDocument1,
            true, true, curPanel.DisplayName, new Font("Tahoma", 18,
            FontStyle.Bold, GraphicsUnit.Point), Color.Black, true, selected);
            
            return true;
        }

        private void mnuPageSetup_Click(object sender, EventArgs e)
        {
            try
            {
                if (curPanel != null)
                {
                    // Show the dialog storing the result.
                    DialogResult result = this.pageSetupDialog1.ShowDialog(this);

                    // If the result is OK then copy the new settings to the
                    // PrintDocument.
                    if (result == DialogResult.OK)
                    {
                        // Page Setup changes printDocument1 directly. The next print or preview
                        // runs SetupThePrinting, which resets the page settings and margins again.
                        this.printDocument1.DefaultPageSettings = this.pageSetupDialog1.PageSettings;
                    }
                }
            }
            catch
            {
            }
		}
		
		private void mnuPreview_Click(object sender, EventArgs e)
		{
			try
            {
                // Preview sets up printing without asking for a printer, so the printer stays
                // whatever printDialog1 held last. Printing happens only if the preview dialog
                // returns OK.
                if (this.curPanel != null && SetupThePrinting(false, true))
                {
                    this.printPreviewDialog1.Icon = this.Icon;
                    this.printPreviewDialog1.Document = this.printDocument1;
                    this.printPreviewDialog1.Size = new Size(800,600);

                    DialogResult result = printPreviewDialog1.ShowDialog(this);
                    if (result == DialogResult.OK)
                    {                      
                        this.printDocument1.Print();
                    }
                }
            }
            catch
            {
            }
		}

		private void mnuProps_Click(object sender, EventArgs e)
		{
			try
            {
                // Casts the provider without a check, so a non-ICtiClient provider throws; the
                // empty catch then ends the handler silently.
                ICtiClient cti = (ICtiClient)ctiApp;
                DeviceDescriptor ddesc = null;
                bool hasBlf = false;
                ContactItem item = null;
                if (this.curPanel != null)
                {
                    bool allowSave = false;
                    this.curUser = this.m_client.CurrentUser;
                    if (this.curUser != null)
                    {
                        // Saving follows CanEditDirectory on the company panel, is always allowed
                        // on the personal panel, and follows CanEditContacts on the contacts
                        // panel. With no current user, the properties dialog opens read-only.
                        if (this.curPanel == this.dpCompany)
                            allowSave = curUser.CanEditDirectory;
                        else if (this.curPanel == this.dpPersonal)
                            allowSave = true;
                        else
                            allowSave = curUser.CanEditContacts;
                    }
                    if (this.curPanel == this.dpCompany)
                    {
                        //
                        //	If this directory entry is in both the BLF list and on the switch,
                        //	it is blf-able. 
                        //
                        ddesc = cti.GetDevices().FindByNumber(curPanel.CurrentEntry.Number);
                        if (ddesc != null)
                        {
                            hasBlf = true;
                            item = curPanel.CurrentEntry;
                            if (item != null)
                                item.HasBlf = ddesc.BlfEnabled;
                             
                        }
                    }
                    
                    if (item != null)
                    {
                        this.m_client.Log(string.Format("frmDirectory.EditEntry({0}/{1}) allowSave={2}", item.Number, item.Name, allowSave));
                    }

                    // Update the dialog for the blf property.
                    hasBlf = (!curPanel.EditEntry(allowSave, hasBlf));

                    // The device's BLF flag is changed only for a company entry whose value
                    // differs from what the edit returned. Contacts and personal entries never
                    // touch the switch.
                    if (this.curPanel == this.dpCompany && ddesc != null && ddesc.BlfEnabled != hasBlf)
                    {
                        cti.SetBlfAllowed(ddesc, hasBlf);
                    }
                }
            }
            catch
            {
            }
		}

		/// <summary>
		/// Dials the entry's main number. Empty or null numbers are ignored, and any failure is
		/// logged together with its stack trace.
		/// </summary>
		private void cmDialExt_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (curPanel != null)
				{
					ContactItem item = curPanel.CurrentEntry;
					if (item != null)
					{
						string num = item.Number;
						if (num != null && num.Length > 0)
							ctiApp.InitiateDial(num);
					}
				}
			}
			catch (Exception ex)
			{
                LogUtil.Log("Error dialing from directory: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
			}
		}

		private void cmVoiceMail_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (curPanel != null && curPanel.IsInternal)
				{
					ContactItem item = curPanel.CurrentEntry;
					if (item != null)
					{
						// With a call in progress, the call goes to the entry's voice mail;
						// otherwise the entry's voice mail is dialled. This works only for the
						// internal panel.
						if (this.m_client.ActiveCall != null)
						{
							ctiApp.VoiceMailTransfer(item.Number);
						}
						else
						{
							ctiApp.VoiceMailDial(item.Number);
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

		private void cmConf_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (curPanel != null)
				{
					ContactItem item = curPanel.CurrentEntry;
					if (item != null )
					{
						string num = item.Number;
						if (num != null && num.Length > 0)
							ctiApp.InitiateConference(num);
					}
				}
			}
			catch (Exception ex)
			{
                LogUtil.Log("Error conferencing from directory: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
			}
		}

		private void cmVoiceOver_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Voice-over, camp-on, pickup and redirect act only on internal entries and pass
				// the main number unchecked. Pickup passes false as its second argument.
				if (curPanel != null && curPanel.IsInternal)
				{
					ContactItem item = curPanel.CurrentEntry;
					if (item != null)
					{
						ctiApp.InitiateVoiceOver(item.Number);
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
				if (curPanel != null && curPanel.IsInternal)
				{
					ContactItem item = curPanel.CurrentEntry;
					if (item != null)
					{
						ctiApp.InitiateCamp(item.Number);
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
				if (curPanel != null && curPanel.IsInternal)
				{
					ContactItem item = curPanel.CurrentEntry;
					if (item != null)
					{
						ctiApp.InitiatePickup(item.Number,false);
					}
				}
			}
			catch (Exception ex)
			{
                LogUtil.Log("Error with call pickup from directory: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
			}
		}

		private void cmRedirect_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (curPanel != null && curPanel.IsInternal)
				{
					ContactItem item = curPanel.CurrentEntry;
					if (item != null)
					{
						ctiApp.InitiateRedirect(item.Number);
					}
				}
			}
			catch (Exception ex)
			{
                LogUtil.Log("Error with call redirect from directory: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
			}
		}

		private void cmEmail_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (curPanel != null)
				{
					ContactItem item = curPanel.CurrentEntry;
					if (item != null)
					{
						// Hands the entry's e-mail address to the provider. cmAction_Popup enables
						// this item only when the address is non-empty and e-mail is enabled.
						ctiApp.CreateEMail(item.EMail);
					}
				}
			}
			catch (Exception ex)
			{
                LogUtil.Log("Error sending email from directory: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
			}	
		}

        private void cmQuick_Click(object sender, System.EventArgs e)
        {
            // Starts a quick message to the current entry's number through the client's
            // QuickMessageProcessing. cmAction_Popup enables this only when that number is a known
            // quick-message user.
            if (curPanel != null)
            {
                ContactItem item = curPanel.CurrentEntry;
                ((ICtiClient)ctiApp).QuickMessageProcessing.BeginMessage(item.Number);
            }	
        }

		private void cmNote_Click(object sender, System.EventArgs e)
		{
			if (curPanel != null)
			{
				ContactItem item = curPanel.CurrentEntry;
				if (item != null)
				{
					CtiClientCommon.frmNote dlg = new CtiClientCommon.frmNote();
					// Edits the entry's notes in a dialog. On OK the note is written to the
					// directory first and the grid row is refreshed afterwards. The dialog is
					// disposed either way.
					if (this.m_client.IsTypeB)
					{
						dlg.SetTypeB();
					}
					if (item.Notes != null)
						dlg.Note = item.Notes;
					DialogResult rc = dlg.ShowDialog(this);
					if (rc == DialogResult.OK)
					{
						item.Notes = dlg.Note;
						curPanel.CurrentDirectory.UpdateEntry(item);
						curPanel.UpdateRow(item);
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
		/// Runs each time the action menu opens. It recomputes every item's text, enabled and
		/// visible state from the current entry, the panel's VisibleActions, the provider's feature
		/// mask, the client's permissions and the PBX type. Any exception is logged and the menu
		/// opens as it stands.
		/// </summary>
		private void cmAction_Popup(object sender, CancelEventArgs e)
		{
			try
			{
				DeviceDescriptor dd = null;
				bool internalDir = false;
				ContactItem item = null;
				int image = -1;		// Image index of contact, or -1 for none
				StringCollection sc = new StringCollection();
				bool hasTelFeats = false;
				bool allowSave = false;
				// m_client must be set here. A null client throws before the null test further
				// down, and the catch only logs.
				this.curUser = this.m_client.CurrentUser;
                if (this.curUser != null)
                {
                    if (this.curPanel == this.dpCompany)
                        allowSave = curUser.CanEditDirectory;
                    else if (this.curPanel == this.dpPersonal)
                        allowSave = true;
                    else
                        allowSave = curUser.CanEditContacts;
                }
				if (curPanel != null)
				{
                    internalDir = curPanel.IsInternal;
					item = curPanel.CurrentEntry;
					sc = curPanel.VisibleActions;
					// The telephony items can be visible only when the provider reports a Provider
					// object.
					if (ctiApp.Provider != null)
						hasTelFeats = true;
				}

				curItem = item;
				
				// With no client, an active destination or no selected entry, every action is
				// disabled except Delete, which still follows the edit permission.
				if (m_client == null || m_client.DestinationActive || item == null)
				{
					this.cmEmail.Enabled = false;
					this.cmDialExt.Enabled = false;
					this.cmDialAlt.Enabled = false;
					this.cmVoiceMail.Enabled = false;
					this.cmTransfer.Enabled = false;
					this.cmXfrAlt.Enabled = false;
					this.cmConf.Enabled = false;
					this.cmVoiceOver.Enabled = false;
					this.cmCamp.Enabled = false;
					this.cmRedirect.Enabled = false;
					this.cmPickup.Enabled = false;
					this.cmQuick.Enabled = false;
                    this.cmPhMsg.Enabled = false;
                    this.cmNote.Enabled = false;
					this.cmProps.Enabled = false;
					this.cmDelete.Enabled = allowSave;
					mnuSpeedDial.Enabled = false;
					cmRegisterFunction.Enabled = false;
					this.cmChat.Enabled = false;
					this.cmIM.Enabled = false;
					this.cmSharing.Enabled = false;
					this.cmWhiteboard.Enabled = false;
					this.cmFtp.Enabled = false;
				}
				else
				{
                    // Each telephony item is enabled from its bit in the provider's current
                    // feature mask. hasLicense is true for the Value license mode and suppresses
                    // voice-over, camp-on and pickup.
                    TelephonyFeatures feat = ctiApp.CurrentMask;
					bool hasLicense = m_client.CurrentLicense == LicenseMode.Value;

					//
					// 	Set up the dial off-hook button.
					//
					this.cmDialExt.Enabled = ((feat & TelephonyFeatures.Dial) == 0) ? false : true;
                    // The speed-dial item becomes a toggle. Its text reads Remove when the entry's
                    // UniqueID is already in the client's speed-dial list and Add when it is not.
                    // mnuSpeedDial_Click uses the same test.
                    if (m_client.SpeedDialList.IndexOf(item.UniqueID) > -1)
                        mnuSpeedDial.Text = global::Constants.Strings.GetString("RemoveSpeed");
                    else
                        mnuSpeedDial.Text = global::Constants.Strings.GetString("AddSpeed");

                    if (item != null)
                    { 
                        // The BLF text changes only when the entry's number matches a device.
                        // Otherwise it keeps the text from the previous popup.
                        DeviceDescriptorList ddl = m_client.GetDevices();
                        DeviceDescriptor dev = ddl.FindByNumber(item.Number);
                        if (dev != null)
                        {
                            if(m_client.BlfList.IndexOf(dev.Name) > -1)
                                mnuPersonalBlf.Text = global::Constants.Strings.GetString("RemoveBlf");
                            else
                                mnuPersonalBlf.Text = global::Constants.Strings.GetString("AddBlf");
                        }
                    }

                    // Personal BLF is offered only for internal entries, and never to an
                    // attendant.
                    mnuPersonalBlf.Enabled = (m_client != null && item != null && internalDir != false)
                                          && !this.m_client.IsAttendant;
                    if (cmDialExt.Enabled)
					{
						// Old alternate items are hidden first and then reused in order, so the
						// submenu only grows. For example, after an entry with three alternates,
						// an entry with one reuses the first item and leaves two hidden.
						for (int c=0; c<cmDialAlt.DropDownItems.Count; c++)
						{
							ToolStripMenuItem item2 = (ToolStripMenuItem)cmDialAlt.DropDownItems[c];
							item2.Visible = false;
						}
						if (item.AlternateNumbers.Count == 0)
						{
							this.cmDialAlt.Enabled = false;
						}
						else
						{
							this.cmDialAlt.Enabled = true;
						}
						// n counts only non-empty numbers, so alternates "", "300", "400" give two
						// items showing "Type[300]" and "Type[400]". AltClick relies on that count
						// to map a clicked item back to its number.
						int n = 0;
						for (int c=0; c<item.AlternateNumbers.Count; c++)
						{
							AlternateNumber an = (AlternateNumber)item.AlternateNumbers[c];		
							if (!string.IsNullOrEmpty(an.Number))
							{
								ToolStripMenuItem i;
								if (n >= cmDialAlt.DropDownItems.Count)
								{
									i = new ToolStripMenuItem(string.Empty, null, new EventHandler(this.AltClick)); 
									cmDialAlt.DropDownItems.Add(i);
								}
								else
								{
									i = (ToolStripMenuItem)cmDialAlt.DropDownItems[n];
								}
								i.Text = an.Type + "[" + an.Number + "]";
								i.Visible = true;
								i.Enabled = true;
								n++;
							}
						}
					}
					else
					{
						this.cmDialAlt.Enabled = false;
					}

					// Blind and supervised transfer share the transfer feature bit.
					this.cmTransfer.Enabled = ((feat & TelephonyFeatures.Transfer) == 0) ? false : true;
					this.cmXfrBlind.Enabled = this.cmTransfer.Enabled;
					this.cmXfrSup.Enabled = this.cmTransfer.Enabled;
					this.cmConf.Enabled = ((feat & TelephonyFeatures.Conference) == 0) ? false : true;
					if (internalDir)
					{
						// CurrentImage is the lamp state of the selected entry. Voice-over and
						// camp-on need the busy image, and pickup needs the ringing image.
						image = curPanel.CurrentImage;
                        this.cmVoiceMail.Enabled = (cmDialExt.Enabled || cmTransfer.Enabled) && ctiApp.VoiceMailEnabled;
                        this.cmVoiceOver.Enabled = (cmDialExt.Enabled && image == DirPanel.IMG_BUSY && !hasLicense && m_client.CurrentPbx < PbxType.Cisco);
                    	this.cmCamp.Enabled = (cmTransfer.Enabled && image == DirPanel.IMG_BUSY && !hasLicense && m_client.CurrentPbx < PbxType.Cisco);
						// The conditional gives false when the Redirect bit is missing. Otherwise
						// the result is whether the PBX type is ordered before Cisco.
						this.cmRedirect.Enabled = ((feat & TelephonyFeatures.Redirect) == 0) ? false : true && m_client.CurrentPbx < PbxType.Cisco;
						this.cmPickup.Enabled = (cmDialExt.Enabled && image == DirPanel.IMG_RING && !hasLicense && m_client.CurrentPbx < PbxType.Cisco);
						this.cmChat.Enabled = (m_client.HasCollaboration && m_client.CurrentPbx < PbxType.Cisco);
                        this.cmIM.Enabled = false;
                        // Chat invitations are offered only with enhanced chat, never to the
                        // user's own device, only for a known device the client can invite, and
                        // only when presence is not Unknown.
                        if (m_client.EnhancedChat && !item.Number.Equals(m_client.CurrentDevice.Number))
                        {
                            dd = m_client.GetDevices().FindByNumber(item.Number);
                            this.cmIM.Enabled = dd != null && m_client.CanChatInvite(dd.Number) 
                                    && ((m_client.GetPresenceState(item)) != PresenceStates.Unknown);
                        }
						this.cmSharing.Enabled = (this.m_client.HasCollaboration && m_client.CurrentPbx < PbxType.Cisco);
						this.cmWhiteboard.Enabled = (this.m_client.HasCollaboration && m_client.CurrentPbx < PbxType.Cisco);
						this.cmFtp.Enabled = (this.m_client.HasCollaboration && m_client.CurrentPbx < PbxType.Cisco);
						this.mnuVideo.Enabled = (this.m_client.HasVideo && m_client.CurrentPbx < PbxType.Cisco);
					}
					else
					{
						this.cmVoiceMail.Enabled = false;
						this.cmVoiceOver.Enabled = false;
						this.cmRedirect.Enabled = false;
						this.cmPickup.Enabled = false;
						this.cmCamp.Enabled = false;
                        this.cmChat.Enabled = false;
                        this.cmIM.Enabled = false;
						this.cmSharing.Enabled = false;
						this.cmWhiteboard.Enabled = false;
						this.cmFtp.Enabled = false;
						this.mnuVideo.Enabled = false;
					}

					if (internalDir)
					{
						//
						//	Directories without the CIS (Mitel) will not have a phone manager.  Disable pickup
						//	for the mitels.  Also, disable the quick message control when not in attendant
						//	mode.
						//
						bool hasCis = (m_client.CTIManager != null) ? true : false;
						// Pickup is shown only when a CTI manager exists and the PBX is ordered
						// before Cisco.
						cmPickup.Visible = (hasCis && m_client.CurrentPbx < PbxType.Cisco);
						if (m_client.IsAttendant && m_client.WindowMode == GuiMode.Window && hasCis != false && m_client.CurrentPbx < PbxType.Cisco)
						{
							cmQuick.Visible = true;
							TorvoTix.QuickMessage.QMsgUser u = null;
							if (((ICtiClient)ctiApp).QuickMessageProcessing != null)
							{
								TorvoTix.QuickMessage.QMsgUserList list = ((ICtiClient)ctiApp).QuickMessageProcessing.QMsgUsers;
								u = list.Find(item.Number);
							}
							// An attendant in window mode gets quick message only for a number in
							// the quick-message user list. Phone message is offered only for
							// extension devices that have a display.
							cmQuick.Enabled = (u != null);
                            cmPhMsg.Enabled = false;
                            cmPhMsg.Visible = true;
                            dd = m_client.GetDevices().FindByNumber(item.Number);
                            if (dd != null && dd.DeviceType == DeviceTypes.Extension && dd.HasDisplay)
                                cmPhMsg.Enabled = true;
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
                    cmRegisterFunction.Enabled = m_client.AllowCustomWindow && m_client.CurrentPbx < PbxType.Cisco;
                    cmRegisterFunction.Visible = m_client.AllowCustomWindow && m_client.CurrentPbx < PbxType.Cisco;

                    // Users who are neither attendant nor assistant lose voice-over, pickup and
                    // camp-on. They also lose speed dial outside window mode.
                    if (!m_client.IsAttendant && !m_client.IsAssistant)
                    {
                        cmVoiceOver.Enabled = false;
                        cmPickup.Enabled = false;
                        cmCamp.Enabled = false;

                        if (m_client.WindowMode != GuiMode.Window)
                            mnuSpeedDial.Enabled = false;
                    }

                    // The collaboration items and their separator appear only on the internal
                    // panel, and all except the separator also need a PBX ordered before Cisco.
                    mnuVideo.Visible = internalDir && m_client.CurrentPbx < PbxType.Cisco;
                    cmSharing.Visible = internalDir && m_client.CurrentPbx < PbxType.Cisco;
                    cmChat.Visible = internalDir && m_client.CurrentPbx < PbxType.Cisco;
                    cmIM.Visible = internalDir && m_client.CurrentPbx < PbxType.Cisco;
                    cmWhiteboard.Visible = internalDir && m_client.CurrentPbx < PbxType.Cisco;
                    cmFtp.Visible = internalDir && m_client.CurrentPbx < PbxType.Cisco;
                    mnuDivShare.Visible = internalDir;
                    // E-mail needs both provider support and a non-empty address, and notes need
                    // edit permission. Properties is always enabled once an entry is selected.
                    cmEmail.Enabled = ctiApp.EMailEnabled && (item.EMail != null && item.EMail.Length > 0);
                    cmNote.Enabled = allowSave && m_client.CurrentPbx < PbxType.Cisco;
                    cmProps.Enabled = true;
                    cmDelete.Enabled = allowSave;
				}
				//
				//	Select visible actions.
				//
                cmPhMsg.Visible = m_client.HasPhoneMessage && m_client.CurrentPbx < PbxType.Cisco; 
                cmQuick.Visible = m_client.HasQuickMessage && m_client.CurrentPbx < PbxType.Cisco;
				// An item in the user's action list is visible only if its Tag is in the panel's
				// VisibleActions. Dial, transfer, conference and e-mail also need a telephony
				// provider.
				this.cmDialExt.Visible = (sc.IndexOf(Convert.ToString(cmDialExt.Tag)) < 0) ? false : hasTelFeats;
				this.cmDialAlt.Visible = (sc.IndexOf(Convert.ToString(cmDialAlt.Tag)) < 0) ? false : hasTelFeats;
				this.cmVoiceMail.Visible = (sc.IndexOf(Convert.ToString(cmVoiceMail.Tag)) < 0) ? false : hasTelFeats;
				this.cmTransfer.Visible = (sc.IndexOf(Convert.ToString(cmTransfer.Tag)) < 0) ? false : hasTelFeats;
				this.cmConf.Visible = (sc.IndexOf(Convert.ToString(cmConf.Tag)) < 0) ? false : hasTelFeats;
                this.cmVoiceOver.Visible = (sc.IndexOf(Convert.ToString(cmVoiceOver.Tag)) >= 0) && hasTelFeats != false && m_client.CurrentPbx < PbxType.Cisco;
                this.cmCamp.Visible = (sc.IndexOf(Convert.ToString(cmCamp.Tag)) >= 0) && hasTelFeats != false && m_client.CurrentPbx < PbxType.Cisco;
                this.cmPickup.Visible = (sc.IndexOf(Convert.ToString(cmPickup.Tag)) >= 0) && hasTelFeats != false && m_client.CurrentPbx < PbxType.Cisco;
                this.cmEmail.Visible = (sc.IndexOf(Convert.ToString(cmEmail.Tag)) < 0) ? false : hasTelFeats;
				this.cmQuick.Visible = ((sc.IndexOf(Convert.ToString(cmQuick.Tag)) >= 0) && m_client.HasQuickMessage && m_client.CurrentPbx < PbxType.Cisco);
				this.cmPhMsg.Visible = ((sc.IndexOf(Convert.ToString(cmPhMsg.Tag)) >= 0) && m_client.HasPhoneMessage && m_client.CurrentPbx < PbxType.Cisco);
                this.cmRedirect.Visible = (sc.IndexOf(Convert.ToString(cmRedirect.Tag)) >= 0) && hasTelFeats != false && m_client.CurrentPbx < PbxType.Cisco;
                this.cmNote.Visible = (sc.IndexOf(Convert.ToString(cmNote.Tag)) >= 0) && m_client.CurrentPbx < PbxType.Cisco;
				this.cmProps.Visible = (sc.IndexOf(Convert.ToString(cmProps.Tag)) >= 0);
				this.cmDelete.Visible = (sc.IndexOf(Convert.ToString(cmDelete.Tag)) >= 0);
				
				// The separators are derived from the visibility of the items in their group. The
				// second assignment to mnuDivCC replaces the first.
				this.mnuDivCC.Visible = hasTelFeats;
				this.mnuSpeedDial.Visible = (!this.m_client.InUcMode);
				this.cmRegisterFunction.Visible = this.m_client.AllowCustomWindow && this.m_client.CurrentPbx < PbxType.Cisco;
				this.mnuDivDial.Visible = cmDialExt.Visible || cmDialAlt.Visible || cmVoiceMail.Visible;
				this.mnuDivCC.Visible = cmTransfer.Visible || cmConf.Visible || cmRedirect.Visible || cmPickup.Visible || cmCamp.Visible || cmVoiceOver.Visible;
				this.mnuDivMsg.Visible = cmEmail.Visible || cmQuick.Visible || cmPhMsg.Visible || cmNote.Visible || cmIM.Visible;
				this.mnuDivProp.Visible = cmProps.Visible && (cmDelete.Visible || mnuSpeedDial.Visible);

				if (cmTransfer.Enabled)
				{
					// Unlike the dial submenu, transfer alternates keep one item per alternate,
					// empty numbers included. An item's index therefore equals the alternate's
					// index, which AltXfrClick uses directly.
					for (int c=0; c<cmXfrAlt.DropDownItems.Count; c++)
					{
						ToolStripMenuItem item2 = (ToolStripMenuItem)cmXfrAlt.DropDownItems[c];
						item2.Visible = false;
					}
					if (item.AlternateNumbers.Count == 0)
					{
						this.cmXfrAlt.Enabled = false;
					}
					else
					{
						this.cmXfrAlt.Enabled = true;
					}
					for (int c=0; c<item.AlternateNumbers.Count; c++)
					{
						AlternateNumber an = (AlternateNumber)item.AlternateNumbers[c];		
						ToolStripMenuItem i;
						if (c >= cmXfrAlt.DropDownItems.Count)
						{
							i = new ToolStripMenuItem(string.Empty, null, new EventHandler(this.AltXfrClick)); 
							cmXfrAlt.DropDownItems.Add(i);
						}
						else
						{
							i = (ToolStripMenuItem)cmXfrAlt.DropDownItems[c];
						}
						i.Text = an.Type + "[" + an.Number + "]";
						i.Visible = true;
						i.Enabled = true;
					}
				}
				else
				{
					this.cmXfrAlt.Enabled = false;
				}
                // Presence editing and the event view are enabled only on the internal panel, when
                // presence is allowed, for PBX types ordered before Cisco, and when the client
                // grants presence editing.
                if (internalDir && m_client != null && m_client.PresenceAllowed && m_client.CurrentPbx < PbxType.Cisco)
                {
                    this.cmPresence.Enabled = this.m_client.CanEditPresence;
                    this.cmPresenceView.Enabled = this.m_client.CanEditPresence;
                    this.PresenceSeparator.Enabled = this.m_client.CanEditPresence;
                }
                else
                {
                    this.cmPresence.Enabled = false;
                    this.PresenceSeparator.Enabled = false;
                    this.cmPresenceView.Enabled = false;
                }
				//
				//  Hide any disabled items
				// 
				for (int i=0; i<cmAction.Items.Count; i++)
				{
					// Each top-level item's Visible is set equal to its Enabled, so a disabled
					// action never shows. Separators keep the visibility computed above.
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
		/// Maps the clicked item in the dial-alternate submenu back to a number of the entry
		/// captured when the menu opened, then dials it.
		/// </summary>
		private void AltClick(object sender, System.EventArgs e)
		{
			if (sender is ToolStripMenuItem)
			{
				ToolStripMenuItem item = (ToolStripMenuItem)sender;
				int n = cmDialAlt.DropDownItems.IndexOf(item);
				if (n >= 0 && curItem != null)
				{
					// Menu items exist only for non-empty numbers, so item n is the n-th non-empty one.
					for (int c=0; c<curItem.AlternateNumbers.Count; c++)
					{
						string num = curItem.AlternateNumbers[c].Number;
						if (num != null && num.Length > 0 && n-- == 0)
						{
							ctiApp.InitiateDial(num);
							break;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// The clicked item's index in cmXfrAlt is used directly as the alternate index, matching
		/// how cmAction_Popup built that submenu. An empty number is skipped. Passing false to
		/// InitiateTransfer here and in AltXfrSupClick selects a non-blind transfer.
		/// </summary>
		private void AltXfrClick(object sender, System.EventArgs e)
		{
			if (sender is ToolStripMenuItem)
			{
                ContactItem item = curPanel.CurrentEntry;
                DeviceDescriptor device = m_client.GetDevices().FindByNumber(item.Number);

				ToolStripMenuItem item2 = (ToolStripMenuItem)sender;
				int n = cmXfrAlt.DropDownItems.IndexOf(item2);
				if (n >= 0 && item != null && n <= item.AlternateNumbers.Count)
				{
					string num = item.AlternateNumbers[n].Number;
					if (!string.IsNullOrEmpty(num))
					{
						m_client.InitiateTransfer(num, false);
					}						
				}
			}
		}
		
		/// <summary>
		/// Meant for an item nested under an alternate entry. The alternate is found through the
		/// sender's OwnerItem, and the transfer is requested with true as the blind flag.
		/// </summary>
		private void AltXfrImmClick(object sender, System.EventArgs e)
		{
			if (sender is ToolStripMenuItem)
			{
				ContactItem item = curPanel.CurrentEntry;
                DeviceDescriptor device = m_client.GetDevices().FindByNumber(item.Number);

                ToolStripMenuItem menuITem = (ToolStripMenuItem)((ToolStripMenuItem)sender).OwnerItem;
				int n = cmXfrAlt.DropDownItems.IndexOf(menuITem);
				if (n >= 0 && item != null && n <= item.AlternateNumbers.Count)
				{
					string num = item.AlternateNumbers[n].Number;
					if (num != null && num.Length > 0)
					{
						m_client.InitiateTransfer(num, true);
					}						
				}
			}
		}
		
		private void AltXfrSupClick(object sender, System.EventArgs e)
		{
			if (sender is ToolStripMenuItem)
			{
                ContactItem item = curPanel.CurrentEntry;
                DeviceDescriptor device = m_client.GetDevices().FindByNumber(item.Number);

                ToolStripMenuItem menuItem = (ToolStripMenuItem)((ToolStripMenuItem)sender).OwnerItem;
				int n = cmXfrAlt.DropDownItems.IndexOf(menuItem);
				if (n >= 0 && item != null && n <= item.AlternateNumbers.Count)
				{
					string num = item.AlternateNumbers[n].Number;
					if (num != null && num.Length > 0)
					{
						m_client.InitiateTransfer(num, false);
					}						
				}
			}
		}

        private void cmXfrSup_Click(object sender, System.EventArgs e)
        {
            StartTransfer(false);
        }

        private void cmXfrBlind_Click(object sender, System.EventArgs e)
        {
            StartTransfer(true);
        }

        /// <summary>
        /// Both transfer submenu items come here. The blind flag goes to the provider unchanged,
        /// and empty numbers are ignored.
        /// </summary>
        private void StartTransfer(bool blind)
        {
            try
            {
                if (curPanel != null)
                {
                    ContactItem item = curPanel.CurrentEntry;
                    if (item != null)
                    {
                        string num = item.Number;
                        if (num != null && num.Length > 0)
                            ctiApp.InitiateTransfer(num, blind);
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("Error transfer from directory: " + e.Message);
                LogUtil.Log(e.StackTrace);
            }
        }

		/// <summary>
		/// 	This function will be called by the CTIManager.  If the device
		/// 	is in the company directory, the lamp images of its entries
		/// 	will be updated.
		/// </summary>
		/// <param name="dev">Device that had a state change.</param>
		/// <param name="state">New state of the device.</param>
		/// <param name="desc">Description of the new state of the device.</param>
		private void BlfChange(DeviceDescriptor dev, DeviceStates state, string desc)
		{
			// Device events can arrive on another thread, so the call is re-posted to the UI
			// thread with BeginInvoke and the current call returns at once.
			if (this.InvokeRequired)
			{
				DeviceChangeEvent d = new DeviceChangeEvent(this.BlfChange);
				this.BeginInvoke(d, new object[] { dev, state, desc });
				return;
			}
			
			//
			//	The CIS reports line device and external phones as state changes.  Filter these
			//	device types so we do not process events we are not interested in.
			//
			if (dev.DeviceType != DeviceTypes.Extension && dev.DeviceType != DeviceTypes.Ordinary)
			{
				return;
			}

			//
			//	Get the contact associated with this device number.
			//	Don't update if the type doesn't match.
			//
			if (dpCompany != null && dpCompany.CurrentList != null)
			{
				// Several company entries can share one phone number. Each matching row gets the
				// lamp image that StateToImage derives from the device. Contacts and personal
				// panels are never updated.
				ContactItem[] items = dpCompany.CurrentList.FindAllByPhone(dev.Number);
				int image = 0;
				for (int i=0; i<items.Length; i++)
				{
					ContactItem item = (ContactItem)items[i];
					image = dpCompany.StateToImage(dev);
					dpCompany.UpdateImage(item.UniqueID, image);
				}
			}
		}
        
        private void mnuImport_Click(object sender, EventArgs e)
        {
            // Imports CSV into the active panel's directory. On OK the semicolon choice is saved
            // back to the client settings and the panel is fully reloaded.
            frmCSVImport dlg = new frmCSVImport(m_client.CurSettings.UseSemiColonOnCSV);
            dlg.Wizard = WizardPage.ImportLocation;
            dlg.CurrentDirectory = this.curPanel.CurrentDirectory;
            dlg.UseSemicolon = m_client.CurSettings.UseSemiColonOnCSV;
            dlg.IsJapan = m_client.IsJapan;

            DialogResult rc = dlg.ShowDialog(this);
            if (rc == DialogResult.OK)
            {
                m_client.CurSettings.UseSemiColonOnCSV = dlg.UseSemicolon;
                this.curPanel.LoadList(true);
            }
        }
       
        private void mnuExport_Click(object sender, EventArgs e)
        {
            // Exports the active panel's current list. Only the semicolon choice is kept
            // afterwards, and the panel is not reloaded.
            frmCSVImport dlg = new frmCSVImport(m_client.CurSettings.UseSemiColonOnCSV);
            dlg.Text = global::Constants.Strings.GetString("Export_Contacts");
            dlg.Wizard = WizardPage.ExportLocation;
            dlg.CurrentDirectory = this.curPanel.CurrentDirectory;
            dlg.CurrentContacts = this.curPanel.CurrentList;
            dlg.UseSemicolon = m_client.CurSettings.UseSemiColonOnCSV;
            dlg.IsJapan = m_client.IsJapan;

            DialogResult rc = dlg.ShowDialog(this);
            if (rc == DialogResult.OK)
            { 
                m_client.CurSettings.UseSemiColonOnCSV = dlg.UseSemicolon;
            }
        }

        /// <summary>
        /// Double-clicking a row opens the entry's properties in UC mode. Otherwise it dials, or
        /// acts on the active call.
        /// </summary>
        void ContactDoubleClick(object sender, EventArgs e)
        {
            if (curPanel == null)
            {
                return;
            }

            ContactItem item = curPanel.CurrentEntry;
            ICtiClient cti = (ICtiClient)ctiApp;
            // In UC mode nothing is dialled. A double-click with an entry selected opens the
            // properties dialog, as the Properties menu item does.
            if (cti.InUcMode)
            {
                if (item != null)
                {
                    this.mnuProps_Click(sender, e);
                }
                return;
            }

            if (item != null)
            {
                string num = item.Number;
                if (num != null && num.Length > 0)
                {                
                    // With no active call, the entry is dialled. With a call up, the entry becomes
                    // the target of a call action.
                    if (cti.ActiveCall == null)
                    {
                        cti.InitiateDial(num);
                    }
                    else if (curPanel.IsInternal)
                    {
                        // A busy internal entry gets the client's configured double-click action.
                        // The default case does nothing, and the voice-mail choice needs voice
                        // mail to be enabled.
                        if (curPanel.CurrentImage == DirPanel.IMG_BUSY)
                        {
                            switch (cti.DoubleClickBehavior)
                            {
                                default:
                                    break;
                                case DoubleClickActions.CampOn:
                                    cti.InitiateCamp(num);
                                    break;
                                case DoubleClickActions.VoiceMail:
                                    if (ctiApp.VoiceMailEnabled)
                                    {
                                        ctiApp.VoiceMailTransfer(num);
                                    }
                                    break;
                                case DoubleClickActions.VoiceOver:
                                    cti.InitiateVoiceOver(num);
                                    break;
                            }
                        }
                        else
                        {
                            // Any other case transfers the active call to the entry. The client's
                            // OneTouchTransfer setting is passed as the blind flag.
                            cti.InitiateTransfer(num, cti.OneTouchTransfer);
                        }
                    }
                    else
                    {
                        cti.InitiateTransfer(num, cti.OneTouchTransfer);
                    }
                }
            }
        }

        private void mnuContents_Click(object sender, System.EventArgs e)
        {
            this.m_client.ShowHelpFile(HELP_FILE);
        }

        private void mnuAbout_Click(object sender, EventArgs e)
        {
            CtiClientCommon.frmAbout dlg = new CtiClientCommon.frmAbout(this, Application.ProductVersion, string.Empty);
            dlg.ShowDialog(this);
        }

        /// <summary>
        /// Toggles the current entry in the client's speed-dial list, keyed by UniqueID, using the
        /// same membership test that set the menu text.
        /// </summary>
        private void mnuSpeedDial_Click(object sender, EventArgs e)
        {
            if (this.curPanel == null)
                return;

            ContactItem item = this.curPanel.CurrentEntry;

            if (this.m_client.SpeedDialList.IndexOf(item.UniqueID) < 0)
            {
                if (item != null)
                {
                    this.m_client.AddToSpeedDial(item);
                }
            }
            else
            {
                this.m_client.RemoveFromSpeedDial(item.UniqueID);
            }
        }

        /// <summary>
        /// Toggles the entry's device in the client's personal BLF list, keyed by device name.
        /// Entries whose number matches no device are ignored.
        /// </summary>
        private void mnuPersonalBlf_Click(object sender, EventArgs e)
        {
            try
            {
                if (curPanel == null)
                    return;

                ContactItem item = curPanel.CurrentEntry;
                if (item != null)
                { 
                    DeviceDescriptorList ddl = m_client.GetDevices();
                    DeviceDescriptor dev = ddl.FindByNumber(item.Number);
                    if (dev != null)
                    {
                        if (m_client.BlfList.IndexOf(dev.Name) < 0)
                        {
                            m_client.AddToBlf(dev.Name);
                        }
                        else
                        {
                            m_client.RemoveFromBlf(dev.Name);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_client.Log(string.Format("frmDirectory.mnuPersonalBlf_Click: {0}", ex.Message));
            }
        }

		/// <summary>
		/// Registers the current entry in the client's custom window, with a localized type name
		/// and key text built from the number and name.
		/// </summary>
		private void cmRegisterFunction_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (curPanel == null)
					return;
				
				CtiClientCommon.CustomFunction function = new CtiClientCommon.CustomFunction();
				function.ContactID = curPanel.CurrentEntry.UniqueID;
				if (curPanel.Equals(this.dpCompany))
                    function.TypeName = global::Constants.Strings.GetString(DIRECTORY_NAME);
				else if (curPanel.Equals(this.dpContacts))
					function.TypeName = global::Constants.Strings.GetString("Contacts");
				else if (curPanel.Equals(this.dpPersonal))
                    function.TypeName = global::Constants.Strings.GetString("Personal");

                string key = string.Empty;

                // The key text follows the client's BLF sort mode. Extension sorting uses the
                // first name, LastName uses the last name, and any other mode uses the full Name.
                // Trim drops the trailing space when the name part is empty, so "201 " becomes
                // "201".
                switch (m_client.BlfSort)
                {
                    case BlfSortModes.Extension:
                        key = curPanel.CurrentEntry.Number + " " + curPanel.CurrentEntry.Name.First;
                        function.KeyText = key.Trim();
                        break;
                    case BlfSortModes.LastName:
                        key = curPanel.CurrentEntry.Number + " " + curPanel.CurrentEntry.Name.Last;
                        function.KeyText = key.Trim();
                        break;
                    default:
                        key = curPanel.CurrentEntry.Number + " " + curPanel.CurrentEntry.Name;
                        function.KeyText = key.Trim();
                        break;
                }

                m_client.RegisterToCustomWindow(function);
			}
            catch (Exception e2)
            {
                this.m_client.Log(string.Format("frmDirectory.cmRegisterFunction_Click: {0}", e2.Message));
            }
		}

        /// <summary>
        /// Phone message, video, file transfer, sharing and whiteboard each pass the current
        /// entry's number straight to the matching client window call.
        /// </summary>
        private void cmPhMsg_Click(object sender, EventArgs e)
        {
            if (curPanel != null)
            {
                ContactItem item = curPanel.CurrentEntry;
                this.m_client.SendPhoneMessage(item.Number);
            }
        }

        private void cmIM_Click(object sender, EventArgs e)
        {
            if (curPanel != null)
            {
                ContactItem item = curPanel.CurrentEntry;
                if (!string.IsNullOrEmpty(item.Number))
                {
                    if (m_client.CanChatInvite(item.Number))
                    {
                        m_client.ChatInvite(item.Number);
                    }
                }
            }
        }

        /// <summary>
        /// Called once per page while printDocument1 prints. DrawDataGridView returns whether rows
        /// remain, and HasMorePages is set only in that case, so printing ends as soon as it
        /// returns false.
        /// </summary>
        private void printDocument1_PrintPage(System.Object sender,
        System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Print the content of the DataGridView control page by page
            // using the PrintPage method.
            bool hasMorePages = this.MyDataGridViewPrinter.DrawDataGridView(e.Graphics);
            if (hasMorePages == true)
                e.HasMorePages = true;
        }

        private void mnuVideo_Click(object sender, System.EventArgs e)
        {
            if (curPanel != null)
            {
                ContactItem item = curPanel.CurrentEntry;
                this.m_client.ShowVideoWindow(item.Number, false);
            }
        }

        private void cmFtp_Click(object sender, System.EventArgs e)
        {
            if (curPanel != null)
            {
                ContactItem item = curPanel.CurrentEntry;
                this.m_client.ShowFtpWindow(item.Number);
            }
        }

        private void cmSharing_Click(object sender, System.EventArgs e)
        {
            if (curPanel != null)
            {
                ContactItem item = curPanel.CurrentEntry;
                this.m_client.ShowSharingWindow(item.Number, RtcSessionType.Application);
            }
        }

        private void cmWhiteboard_Click(object sender, System.EventArgs e)
        {
            if (curPanel != null)
            {
                ContactItem item = curPanel.CurrentEntry;
                this.m_client.ShowSharingWindow(item.Number, RtcSessionType.Whiteboard);
            }
        }

        private void cmChat_Click(object sender, System.EventArgs e)
        {
            if (curPanel != null)
            {
                ContactItem item = curPanel.CurrentEntry;
                if (!string.IsNullOrEmpty(item.Number))
                {
                    // Chat opens only for a non-empty number. The first argument to ShowChatWindow
                    // is passed as null.
                    this.m_client.ShowChatWindow(null, item.Number);
                }
            }
        }

        /// <summary>
        /// Opens the presence editor for the current entry. A voice-mail interface for the entry's
        /// number is passed along only when BelnetiaVM is set and the voice-mail device is signed
        /// in; otherwise null is passed.
        /// </summary>
        private void cmPresence_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.m_client.PresenceClient != null)
                {
                    IVoiceMail immInterface = null;
                    if (this.m_client.BelnetiaVM && this.m_client.VmHandler.VMDevice.VmIsSignedIn)
                    {
                        immInterface = this.m_client.CTIManager.GetIVM(curPanel.CurrentEntry.Number);
                    }
                    this.m_client.PresenceClient.EditUI(this.curPanel.CurrentEntry.UniqueID, immInterface);
                }
            }
            catch (Exception ex)
            {
                this.m_client.Log("cmPresence_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Lists the current entry's future presence events. The voice-mail interface is chosen the
        /// same way as in cmPresence_Click.
        /// </summary>
        private void cmPresenceView_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.m_client.PresenceClient != null)
                {
                    IVoiceMail immInterface = null;
                    if (this.m_client.BelnetiaVM && this.m_client.VmHandler.VMDevice.VmIsSignedIn)
                    {
                        immInterface = this.m_client.CTIManager.GetIVM(curPanel.CurrentEntry.Number);
                    }
                    this.m_client.PresenceClient.ListFutureEvents(this.curPanel.CurrentEntry.UniqueID, immInterface);
                }
            }
            catch (Exception ex)
            {
                this.m_client.Log("cmViewPresence_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// The separator before Import is shown only for the contacts and personal panels. Exit and
        /// its separator appear only when the form has no parent control, that is, when it floats.
        /// </summary>
        private void mnuFile_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                this.menuItem1.Visible = !this.isInternal;
                this.mnuDivExport.Visible = this.Parent == null;
                this.mnuExit.Visible = this.Parent == null;
            }
            catch (System.Exception ex)
            {
                m_client.Log("mnuFile_DropDownOpening: " + ex.Message);
            }
        }

        /// <summary>
        /// The 600 by 400 minimum applies only while the window floats. Docking clears it so the
        /// host can size the form freely, and the pin's position and tooltip are refreshed.
        /// </summary>
        private void frmDirectory_DockChanged(object sender, EventArgs e)
        {
            try
            {
                if (DockStyle.None == Dock)
                {
                    MinimumSize = new System.Drawing.Size(600, 400);
                }
                else
                {
                    MinimumSize = new System.Drawing.Size(0, 0);
                }

                if (m_client != null && m_client.CanDockWindows)
                {
                    this.AdjustPin();
                    this.SetPinTip();
                }
            }
            catch (Exception ex)
            {
                m_client.Log("frmDirectory_DockChanged: " + ex.Message);
            }
        }
        
        /// <summary>
        /// Hiding and then showing lblPin makes the toolstrip lay the button out again after a size
        /// or dock change. When pinVisible is false the button is simply hidden.
        /// </summary>
        private void AdjustPin()
        {
            try
            {
                if (this.pinVisible)
                {
                    this.lblPin.Visible = false;
                    this.lblPin.Visible = true;
                }
                else
                {
                    this.lblPin.Visible = false;
                }
            }
            catch (Exception ex)
            {
                m_client.Log("AdjustPin: " + ex.Message);
            }
        }

        /// <summary>
        /// The Tag records the action a click will request: true while floating means pin, false
        /// while docked means unpin. lblPin_Click reads it back as a bool.
        /// </summary>
        private void SetPinTip()
        {
            try
            {
                if (DockStyle.None == Dock)
                {
                    this.lblPin.ToolTipText = global::Constants.Strings.GetString("Pin_to_BLF_Tab");
                    this.lblPin.Tag = true;
                    this.lblPin.Image = this.iUnpinned;
                }
                else
                {
                    this.lblPin.ToolTipText = global::Constants.Strings.GetString("Unpin_from_BLF_Tab");
                    this.lblPin.Tag = false;
                    this.lblPin.Image = this.iPinned;
                }
            }
            catch (Exception ex)
            {
                m_client.Log("SetPinTip: " + ex.Message);
            }
        }

        /// <summary>
        /// Marshals to the UI thread if needed, then asks the client to pin or unpin. The cast
        /// fails, and is logged, if SetPinTip has never set the Tag.
        /// </summary>
        private void lblPin_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    EventHandler d = new EventHandler(this.lblPin_Click);
                    this.BeginInvoke(d, new object[] { sender, e });
                    return;
                }

                this.m_client.HandleDirectoryPin((bool)this.lblPin.Tag);
            }
            catch (Exception ex)
            {
                m_client.Log("lblPin_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Rechecks the pin conditions each time visibility changes, because the client's window
        /// mode may have changed since frmDirectory_Load ran.
        /// </summary>
        private void frmDirectory_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                this.pinVisible = this.m_client.CurrentPbx < PbxType.Cisco && this.m_client.WindowMode == GuiMode.Window && this.m_client.CanDockWindows;
                if (this.pinVisible)
                {
                    this.AdjustPin();
                    this.SetPinTip();
                }
                else
                {
                    this.lblPin.Visible = false;
                }
            }
            catch (Exception ex)
            {
                m_client.Log("frmDirectory_VisibleChanged: " + ex.Message);
            }
        }

        /// <summary>
        /// Refresh works only in UC mode on the company panel. It refreshes the directory source
        /// first and then fully reloads the grid; errors are logged and the cursor is restored
        /// either way.
        /// </summary>
        private void lblRefresh_Click(object sender, EventArgs e)
        {
            if (inUcMode && isInternal)
            {
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    this.dpCompany.CurrentDirectory.Refresh();
                    this.dpCompany.LoadList(true);
                }
                catch (Exception ex)
                {
                    LogUtil.Log("Directory.Refresh Error: {0}", ex.Message);
                }
                this.Cursor = Cursors.Default;
            }
        }
	}
}
