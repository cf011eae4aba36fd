/*
 * Defines the client's persisted user preferences and the smaller data objects they hold, plus two
 * runtime helpers: a Quick Message handler and a base user control. UserSettings gathers window
 * geometry, feature flags, most-recently-used lists and nested settings objects, each given a
 * default by its initializer. Panel layouts, custom button functions and the Abandoned Calls
 * window settings are kept as plain serializable objects, and SharedProfile bundles several
 * settings objects together. QMsgProcCls owns a listener, a one-minute ping timer and a local list
 * of logged-in users. Its Suspend, Resume and Release calls move that listener and timer between
 * active, paused and torn-down states.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Xml.Serialization;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;
using ElriNia;
using CtiClientCommon;

namespace CtiClientCommon
{
	/// <summary>
	/// Every field is public, and most have initializers, so a newly constructed instance already
	/// holds usable defaults. Any value that is not read back from storage keeps its default.
	/// </summary>
	[Serializable()] 
	public class UserSettings
	{
		#region Members
		/// <summary>
		/// Starts as an empty string rather than null, so it can be compared or measured without a
		/// null check.
		/// </summary>
		public string CurrentEdge = string.Empty;
        public bool ConfirmExit = true;
		public bool EMailEnabled = true;
        public int ImageSize = 1;
        public bool ChatEnterSend = true;
		/// <summary>
		/// Defaults to 5. Nothing in this class limits the range, so any int that is assigned or
		/// read back is kept as is.
		/// </summary>
		public int PhoneVolume = 5;
        public bool EnableHighlightedDial = true;
        public bool EnableAutomaticDial = true;
        public AcceleratorKey HighlightedDialHotkey = new AcceleratorKey();
        /// <summary>
        /// X, Y, Width, Height and Maximized have no initializer, so they start at 0 and false
        /// until real window geometry is stored.
        /// </summary>
        public int X;
		public int Y;
		public int Width;
		public int Height;
		public bool Maximized;
        public CustomWindowSettings CustomWindowSettings = new CustomWindowSettings();

		public VideoSettings VideoSettings = new VideoSettings();
		public PopSettings ScreenPopSettings = new PopSettings();
		public RecordSettings RecordSettings = new RecordSettings();
		public GreetingSettings GreetSettings = new GreetingSettings();
		public QMsgSettings QuickMsgSettings = new QMsgSettings();
		public NotifySettings NotifySettings = new NotifySettings();
        public BlfSettings BlfSettings = new BlfSettings();

		public bool RingOnCall;
		public bool PopupOnCall;
        public bool MakeTopOnCall;
        public bool AutoHide;

        public NameDisplayModes SpeedListSort;
        public bool UseSemiColonOnCSV;
        public bool UseHeadset;

        /// <summary>
        /// Each most-recently-used list and the speed list are created empty here, so code that
        /// reads them gets an empty collection instead of null when nothing is stored.
        /// </summary>
        public StringCollection SpeedList = new StringCollection();
		public StringCollection DialMru = new StringCollection();
		public StringCollection TransferMru = new StringCollection();
		public StringCollection ConferenceMru = new StringCollection();
		public StringCollection BargeMru = new StringCollection();
        public StringCollection PickupMru = new StringCollection();
        public StringCollection ForwardMru = new StringCollection();
        public StringCollection SharedMru = new StringCollection();
        public List<AcceleratorKey> Accelerators = new List<AcceleratorKey>();
        /// <summary>
        /// Holds PanelLayout objects inside an untyped ArrayList that is wrapped by
        /// PanelLayoutCollection.
        /// </summary>
        public PanelLayoutCollection PanelLayouts = new PanelLayoutCollection();

        /// <summary>
        /// Stored as plain ints that default to 0. This is unlike the Color-typed gradient
        /// properties on GenericPanel.
        /// </summary>
        public int GradientStart;
        public int GradientEnd;
        public int GradientAngle;

        public EnhancedParkSettings EnhancedParkSettings = new EnhancedParkSettings();
        public EnhancedVMSettings EnhancedVMSettings = new EnhancedVMSettings();
        public IMSettings InstantMsgSettings = new IMSettings();

        public BelnetiaVmSettings BelnetiaVmSettings = new BelnetiaVmSettings();
        public bool ExpansionModule;

        public AlertSettings AlertSettings = new AlertSettings();
        public AcdSettings AcdSettings = new AcdSettings();

        /// <summary>
        /// Each location starts at (-1, -1) rather than Point.Empty (0, 0), so an untouched value
        /// can be told apart from a window placed at the screen origin.
        /// </summary>
        public Point PrefsLocation = new Point(-1, -1);
        public Point AgentMonLocation = new Point(-1, -1);
        public Point QueueMonLocation = new Point(-1, -1);
        public Point DialpadLocation = new Point(-1, -1);
        #endregion
	}

	// This class is marked Serializable and is added to the 
	// PanelLayouts Arraylist in the UserSettings class.

	[Serializable()]
	public class PanelLayout
	{
		#region Private Members
		private string _groupName = string.Empty;
		/// <summary>
		/// An untyped ArrayList. The XmlArrayItem attribute on the property below is what tells the
		/// serializer its elements are strings.
		/// </summary>
		private ArrayList _uniqueIDs = new ArrayList();
		#endregion

		#region Public Members
		public string GroupName
		{
			get { return _groupName; }
			set { _groupName = value; }
		}

		/// <summary>
		/// Because ArrayList carries no element type, XmlSerializer needs
		/// XmlArrayItem(typeof(string)) to write and read the items. IsNullable = true makes a null
		/// entry be written as a nil element, so it is not dropped.
		/// </summary>
		[XmlArray()]
		[XmlArrayItem(typeof(string), IsNullable = true)]
        public ArrayList UniqueIDs
		{
			get { return _uniqueIDs; }
			// The setter replaces the whole list, including with null, so readers should not
			// assume the list is non-null after assignment.
			set { _uniqueIDs = value; }
		}
		#endregion
	}

	[Serializable()]
	public class PanelLayoutCollection
	{
		#region Private Members
		private ArrayList _layouts = new ArrayList();
		#endregion

		#region Public Members
		/// <summary>
		/// Declares PanelLayout as the element type of the untyped list for XmlSerializer. An
		/// element of any other type would not be expected by the serializer.
		/// </summary>
		[XmlArray()]
		[XmlArrayItem(typeof(PanelLayout), IsNullable = true)]
		public ArrayList Layouts
		{
			get { return _layouts; }
			set { _layouts = value; }
		}
		#endregion
	}

    [Serializable()]
    public class EnhancedParkSettings
    {
        #region Members
        public bool DisplayParkMonitoring;
        public bool DisplayValetButton;
        /// <summary>
        /// Starts as an empty list, so an instance with no monitored orbits still enumerates
        /// safely.
        /// </summary>
        public List<int> MonitoredOrbits = new List<int>();
        #endregion
    }

    [Serializable()]
    public class EnhancedVMSettings
    {
        #region Members
        public bool EnableAccess;
        public bool PasswordRequired;
        public string Password = string.Empty;
        #endregion
    }

    /// <summary>
    /// Pairs a form Button and a ToolStripButton with a Transient flag. It is not marked
    /// Serializable and all three values start unset (null, null, false), so callers must check
    /// each button for null.
    /// </summary>
    public class OrbitData
    {
        #region Members
        private Button b = null;
        private ToolStripButton tb = null;
        private bool _transient = false;
        #endregion

        #region Properties
        public Button Button
        {
            get { return b; }
            set { b = value; }
        }

        public ToolStripButton TSButton
        {
            get { return tb; }
            set { tb = value; }
        }

        public bool Transient
        {
            get { return _transient; }
            set { _transient = value; }
        }

        #endregion
    }

    /// <summary>
    /// Groups five separately owned settings objects so they can be handled as one unit. Every
    /// reference starts null and is only filled in through its property setter.
    /// </summary>
    [Serializable()]
    public class SharedProfile
    {
        private ConfigSettings _configSettings = null;
        private CygSettings _cygSettings = null;
        private PhoneMsgTemplates _phoneMsgTemplates = null;
        private TorvoTix.QuickMessage.QDataMsg _qDataMsg = null;
        private UserSettings _userSettings = null;

        public ConfigSettings Config_Settings
        {
            get { return _configSettings; }
            set { _configSettings = value; }
        }

        public CygSettings Cyg_Settings
        {
            get { return _cygSettings; }
            set { _cygSettings = value; }
        }

        public PhoneMsgTemplates Phone_Msg_Templates
        {
            get { return _phoneMsgTemplates; }
            set { _phoneMsgTemplates = value; }
        }

        public TorvoTix.QuickMessage.QDataMsg Q_Data_Msg
        {
            get { return _qDataMsg; }
            set { _qDataMsg = value; }
        }

        public UserSettings User_Settings
        {
            get { return _userSettings; }
            set { _userSettings = value; }
        }
    }

    // A collection of settings that define the layout and
    // behavior of the Abandoned Calls window.
    [Serializable()]
    public class AbandonedCallsWindowSettings
    {
        #region Members
        /// <summary>
        /// Each width field below is set to 100 by the constructor instead of left at 0. All
        /// properties are plain pass-throughs with no validation.
        /// </summary>
        private int _ArrivalTimeWidth;
        private int _CallbackStatusWidth;
        private int _CallerIdWidth;
        private int _DateWidth;
        private int _GroupWidth;
        private Point _Location;
        private Size _Size;
        /// <summary>
        /// Index of the column the window is sorted by. The constructor sets it to 0, which is the
        /// first column.
        /// </summary>
        private int _SortColumn;
        private System.ComponentModel.ListSortDirection _SortOrder;
        private int _WaitTimeWidth;
        #endregion

        #region Properties
        public int ArrivalTimeWidth
        {
            get
            {
                return _ArrivalTimeWidth;
            }
            set
            {
                _ArrivalTimeWidth = value;
            }
        }

        public int CallbackStatusWidth
        {
            get
            {
                return _CallbackStatusWidth;
            }
            set
            {
                _CallbackStatusWidth = value;
            }
        }

        public int CallerIdWidth
        {
            get
            {
                return _CallerIdWidth;
            }
            set
            {
                _CallerIdWidth = value;
            }
        }

        public int DateWidth
        {
            get
            {
                return _DateWidth;
            }
            set
            {
                _DateWidth = value;
            }
        }

        public int GroupWidth
        {
            get
            {
                return _GroupWidth;
            }
            set
            {
                _GroupWidth = value;
            }
        }

        public Point Location
        {
            get
            {
                return _Location;
            }
            set
            {
                _Location = value;
            }
        }

        public Size Size
        {
            get
            {
                return _Size;
            }
            set
            {
                _Size = value;
            }
        }

        public int SortColumn
        {
            get
            {
                return _SortColumn;
            }
            set
            {
                _SortColumn = value;
            }
        }

        public System.ComponentModel.ListSortDirection SortOrder
        {
            get
            {
                return _SortOrder;
            }
            set
            {
                _SortOrder = value;
            }
        }

        public int WaitTimeWidth
        {
            get
            {
                return _WaitTimeWidth;
            }
            set
            {
                _WaitTimeWidth =  value;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Sets the starting layout: six columns of 100 each (600 in total), placed at (100, 100)
        /// in a 620 by 300 window and sorted ascending on column 0. Any value that is not
        /// overwritten after construction keeps these defaults.
        /// </summary>
        public AbandonedCallsWindowSettings()
        {
            _ArrivalTimeWidth = 100;
            _CallbackStatusWidth = 100;
            _CallerIdWidth = 100;
            _DateWidth = 100;
            _GroupWidth = 100;
            _Location = new Point(100, 100);
            _Size = new Size(620, 300);
            _SortColumn = 0;
            _SortOrder = System.ComponentModel.ListSortDirection.Ascending;
            _WaitTimeWidth = 100;
        }
        #endregion
    }

        // An object that encapsulates a custom button
        // display setting.
        [Serializable()]
        public class CustomFunction
        {
            #region Members
            /// <summary>
            /// The lamp and device references are runtime objects. Their properties below are
            /// excluded from XML, so after a round trip both come back as null from the
            /// constructor.
            /// </summary>
            private KeyLamp _buttonLamp;
            private string _contactID;
            private DeviceDescriptor _device;
            private int _group;
            private string _keyText;
            private string _typeName;
            private ButtonIds _typeValue;
            private string _functionText;
            // Set to true if this is an RP80-series phone key
            // instead of one set up by the user.
            private bool _isPhoneButton;

            // Passes the structure back to its initial state.
            public CustomFunction()
            {
                // Leaves every string empty rather than null, which keeps the KeyText setter and
                // GetHashCode from meeting null on a fresh instance.
                _buttonLamp = null;
                _contactID = string.Empty;
                _device = null;
                _group = 0;
                _keyText = string.Empty;
                _typeName = string.Empty;
                // Default to No Function.
                _typeValue = ButtonIds.BTNID_NO_FUNCTION;
                // A single dash is the display text shown for the default no-function type.
                _functionText = "-";
                _isPhoneButton = false;
            }
        #endregion

        #region Properties
        public string ContactID
            {
                get { return _contactID; }
                set { _contactID = value; }
            }

            public int Group
            {
                get { return _group; }
                set { _group = value; }
            }

        public string KeyText
        {
            get { return _keyText; }
            set
            {
                // Keeps at most 12 characters. For example, a 15-character "Conference Room" is
                // stored as "Conference R". Assigning null throws here because of the Length call.
                if (value.Length > 12)
                {
                    _keyText = value.Substring(0, 12);
                }
                else
                {
                    _keyText = value;
                }
            }
        }

        public string TypeName
            {
                get { return _typeName; }
                set { _typeName = value; }
            }

            /// <summary>
            /// TypeValue is stored but is not part of Equals or GetHashCode, so two functions that
            /// differ only in type value count as equal.
            /// </summary>
            public ButtonIds TypeValue
            {
                get { return _typeValue; }
                set { _typeValue = value; }
            }

            // We'll ignore these objects, since the client doesn't work with them.
            // They either get changed by the server or recreated.
            [XmlIgnore()]
            public KeyLamp ButtonLamp
            {
                get { return _buttonLamp; }
                set { _buttonLamp = value; }
            }

            [XmlIgnore()]
            public DeviceDescriptor Device
            {
                get { return _device; }
                set { _device = value; }
            }

            public string FunctionText
            {
                get { return _functionText; }
                set { _functionText = value; }
            }

            public bool IsPhoneButton
            {
                get { return _isPhoneButton; }
                set { _isPhoneButton = value; }
            }
        #endregion

        #region Overrides
        /// <summary>
        /// Two instances are equal only if they have exactly the same runtime type and ordinally
        /// equal ContactID, KeyText and TypeName, plus the same Group. FunctionText, TypeValue,
        /// IsPhoneButton, the lamp and the device are ignored. Any exception is written to the
        /// console and the result is false.
        /// </summary>
        public override bool Equals(object obj)
            {
                try
                {
                    if ((obj != null) && (obj.GetType() == this.GetType()) &&
                        (((CustomFunction)obj).ContactID == this._contactID) &&
                        (((CustomFunction)obj).Group == this._group) &&
                        (((CustomFunction)obj).KeyText == this._keyText) &&
                        (((CustomFunction)obj).TypeName == this._typeName))
                    {
                        return true;
                    }
                }
                catch (Exception error)
                {
                    Console.WriteLine("CustomFunction.Equals: " + error.Message);
                }
                return false;
            }

            /// <summary>
            /// XORs the hashes of the same four fields that Equals compares, so equal instances
            /// hash alike. If ContactID or TypeName has been set to null, the exception is caught
            /// before returnValue is assigned, and 0 is returned.
            /// </summary>
            public override int GetHashCode()
            {
                int returnValue = 0;
                try
                {
                    returnValue = this._contactID.GetHashCode() ^
                    this._group.GetHashCode() ^
                    this._keyText.GetHashCode() ^
                    this._typeName.GetHashCode();
                }
                catch (Exception error)
                {
                    Console.WriteLine("CustomFunction.GetHashCode: " + error.Message);
                }
                return returnValue;
            }
        #endregion
    }

        // An object that encapsulates a Quick Message handler.
        public class QMsgProcCls
        {
            #region Members
            internal TorvoTix.QuickMessage.QMsgListener listener;
            internal ICtiClient m_CtiClient;
            internal TorvoTix.QuickMessage.IQMsgClient m_QMsgClient;
            internal TorvoTix.QuickMessage.QMsgUserList users;

            /// <summary>
            /// The delegates are kept in fields so Release can detach the very same instances and
            /// Resume can attach them to a newly built listener.
            /// </summary>
            internal TorvoTix.QuickMessage.MessageReceivedEvent msgRecvHandler;
            internal TorvoTix.QuickMessage.MessageReplyEvent msgReplyHandler;
            internal TorvoTix.QuickMessage.QMUserLoggedInEvent userLoginHandler;
            internal TorvoTix.QuickMessage.QMUserLoggedOutEvent userLogoutHandler;
            /// <summary>
            /// A System.Timers.Timer, so OnTimer runs on a thread-pool thread rather than the UI
            /// thread.
            /// </summary>
            internal System.Timers.Timer aTimer;
            /// <summary>
            /// Set only by Release and cleared only by Resume. It decides whether Resume must build
            /// a new listener and timer.
            /// </summary>
            internal bool released = false;
            #endregion

            #region Public Properties
            public TorvoTix.QuickMessage.QMsgUserList QMsgUsers
            {
                get
                {
                    return this.users;
                }
            }

            public TorvoTix.QuickMessage.QMsgListener MessageListener
            {
                get
                {
                    return this.listener;
                }
            }
            #endregion

            /// <summary>
            /// Wires everything in order: it takes the client, builds a listener on the event
            /// receiver and monitors the client, then attaches the login and logout handlers before
            /// calling MonitorUsers. After that it copies the server's ActiveUsers into the local
            /// list and starts a timer of 60000 ms, which is one minute.
            /// </summary>
            public QMsgProcCls(ICtiClient client)
            {
                m_CtiClient = client;
                m_QMsgClient = m_CtiClient.QuickMessageClient;
                
                listener = new TorvoTix.QuickMessage.QMsgListener(m_CtiClient.EvtReceiver);                
                listener.Monitor(m_QMsgClient);

                userLoginHandler = new TorvoTix.QuickMessage.QMUserLoggedInEvent(this.UserLoggedIn);
                userLogoutHandler = new TorvoTix.QuickMessage.QMUserLoggedOutEvent(this.UserLoggedOut);
                listener.UserLoggedIn += userLoginHandler;
                listener.UserLoggedOut += userLogoutHandler;

                listener.MonitorUsers(m_CtiClient.QuickMessageServer);
               
                users = m_CtiClient.QuickMessageServer.ActiveUsers;

                aTimer = new System.Timers.Timer();
                aTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimer);
                aTimer.Interval = 60000;
                aTimer.Enabled = true;
            }

            #region Destructor
            /// <summary>
            /// The finalizer runs on the finalizer thread and calls Release only if it has not
            /// already run. The released flag stops a second teardown.
            /// </summary>
            ~QMsgProcCls()
            {
                if (!released)
                {
                    Release();
                }
            }
            #endregion

            #region Public Methods
            // We don't want any events firing while we're using another
            // extension.
            public void Suspend()
            {
                try
                {
                    if (!released)
                    {
                        users = new TorvoTix.QuickMessage.QMsgUserList();
                        listener.Release();
                        aTimer.Stop();
                    }
                }
                catch (Exception e)
                {
                    LogUtil.Log("QMsgProc Suspend Error: " + e.Message);
                }
            }

            /// <summary>
            /// After Release, it rebuilds the listener and timer, reattaches the stored handlers
            /// and clears released. In every case it then refetches the client, monitors it and the
            /// users, reloads ActiveUsers and starts the timer. On the rebuild path, MonitorUsers
            /// runs both inside the block and after it. Errors are only logged.
            /// </summary>
            public void Resume()
            {
                try
                {
                    if (released)
                    {
                        listener = new TorvoTix.QuickMessage.QMsgListener(m_CtiClient.EvtReceiver);
                        listener.UserLoggedIn += userLoginHandler;
                        listener.UserLoggedOut += userLogoutHandler;
                        listener.MonitorUsers(m_CtiClient.QuickMessageServer);

                        aTimer = new System.Timers.Timer();
                        aTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimer);
                        aTimer.Interval = 60000;
                        aTimer.Enabled = true;
                        released = false;
                    }

                    m_QMsgClient = m_CtiClient.QuickMessageClient;
                    listener.Monitor(m_QMsgClient);
                    listener.MonitorUsers(m_CtiClient.QuickMessageServer);
                    users = m_CtiClient.QuickMessageServer.ActiveUsers;
                    aTimer.Start();
                }
                catch (Exception e)
                {
                    LogUtil.Log("QMsgProc Resume Error: " + e.Message);
                }
            }

            /// <summary>
            /// released is set before any cleanup, so a repeat call or the finalizer does nothing
            /// even if a step below throws. Exceptions are swallowed, the timer is disposed, and
            /// the listener is detached and set to null.
            /// </summary>
            public void Release()
            {
                if (!released)
                {
                    released = true;
                    try
                    {
                        if (aTimer != null)
                        {
                            aTimer.Stop();
                            aTimer.Dispose();
                        }
                        listener.UserLoggedIn -= userLoginHandler;
                        listener.UserLoggedOut -= userLogoutHandler;
                        listener.Release();
                        listener = null;
                    }
                    catch
                    {
                    }
                }
            }

            /// <summary>
            /// Shows the message dialog with the templates and the user list, which SyncDirectory
            /// refreshes first. On OK it sends the message as the current user. If a response is
            /// wanted, it adds one call entry per recipient, so three recipients give three
            /// entries, each tagged with its recipient's name. A send failure shows a message box
            /// and is logged.
            /// </summary>
            public void BeginMessage(string name)
            {
                CallTableEntry ck;
                int j;
                TorvoTix.QuickMessage.frmAttndMessage msgDialog = new TorvoTix.QuickMessage.frmAttndMessage();

                msgDialog.Destination = name;
                msgDialog.Templates = m_CtiClient.QuickMessageData.MessageTemplates;
                SyncDirectory();
                msgDialog.Users = users;

                Bitmap b = new Bitmap(Properties.Resources.Quick_Message_48);
                // Treats the colour of the top-left pixel as transparent, so the bitmap's
                // background colour drops out of the icon.
                b.MakeTransparent(b.GetPixel(0,0));
                msgDialog.SetPicture(b);
                if (msgDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    TorvoTix.QuickMessage.QMsgMessage newMsg;

                    // construct the message
                    // send it to our server
                    try
                    {
                        newMsg = msgDialog.Message;
                        newMsg.Sender = m_QMsgClient.User;
                        m_QMsgClient.SendMessage(newMsg);

                        if (!msgDialog.IgnoreResponse)
                        {
                            // if requested, create a call entry so we'll catch a response
                            for (j = 0; j < newMsg.Recipients.Count; j++)
                            {
                                ck = new CallTableEntry(m_CtiClient, newMsg);
                                ck.Recipient = newMsg.Recipients[j].Name;
                                m_CtiClient.AddCallEntry(ck);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(Constants.Strings.GetString("QMsg_MsgBox1"), Constants.Strings.GetString("QMsgSend"));
                        LogUtil.Log("QMsg Unable to deliver Message: " + e.Message);
                    }
                }
            }
            #endregion

            #region Private Methods
            // Ping the Quick Message Server every minute.
            public void OnTimer(Object source, System.Timers.ElapsedEventArgs e)
            {
                try
                {
                    m_QMsgClient.Ping();
                }
                catch (Exception error)
                {
                    LogUtil.Log("QMsgClient.Ping Error: {0}", error.Message);
                }
            }

            /// <summary>
            /// Adds the user only if no entry with the same UniqueID exists, so repeated login
            /// events do not create duplicates.
            /// </summary>
            public void UserLoggedIn(TorvoTix.QuickMessage.QMsgUser user)
            {
                TorvoTix.QuickMessage.QMsgUser newUser = users.FindById(user.UniqueID);
                if (newUser == null)
                {
                    users.Add(user);
                }
            }

            /// <summary>
            /// Looks the user up by UniqueID, then removes the entry at the index found for that
            /// same UniqueID. A logout for an unknown user is ignored.
            /// </summary>
            public void UserLoggedOut(TorvoTix.QuickMessage.QMsgUser user)
            {
                TorvoTix.QuickMessage.QMsgUser oldUser = users.FindById(user.UniqueID);
                if (oldUser != null)
                {
                    int index = users.IndexOf(user.UniqueID);
                    users.RemoveAt(index);
                }
            }

            /// <summary>
            /// For each user, it looks up a directory contact whose phone matches the user's
            /// UserName. If the user's description is empty, or differs from the contact name
            /// ignoring case, the description is replaced and pushed to the server when one exists.
            /// For example, "SALES" against "Sales" causes no update. Each user has its own try
            /// block, so one failure does not stop the loop.
            /// </summary>
            internal void SyncDirectory()
            {
                TorvoTix.Directory.ContactList list = ((ITelephonyApplication)m_CtiClient).Contacts;
                TorvoTix.Directory.ContactItem ci;
                TorvoTix.QuickMessage.QMsgUser qmu;
                string name;
                bool changed;

                for (int i = 0; i < users.Count; i++)
                {
                    try
                    {
                        qmu = users[i];
                        ci = list.FindByPhone(qmu.UserName);
                        if (ci != null)
                        {
                            name = ci.Name.ToString();
                            changed = false;
                            if (string.IsNullOrEmpty(qmu.Description))
                                changed = true;
                            else
                                if (string.Compare(qmu.Description, name, true) != 0)
                                    changed = true;
                            if (changed)
                            {
                                qmu.Description = name;
                                if (m_CtiClient.QuickMessageServer != null)
                                    m_CtiClient.QuickMessageServer.UpdateUser(qmu);

                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LogUtil.Log("QMsgProcCls.SyncDirectory Error: {0}", e.Message);
                        LogUtil.Log(e.StackTrace);
                    }

                }
            }
            #endregion
        }

        //Generic Panel object
        public class GenericPanel : System.Windows.Forms.UserControl
        {
            #region Windows Form Designer generated code
            /// <summary>
            /// Set by the constructor from its argument. It is internal, so other types in this
            /// assembly can reach the client through the panel.
            /// </summary>
            internal ICtiClient m_client;
            private System.ComponentModel.IContainer components;
            /// <summary>
            /// Applies the resources for this type, turns on double buffering and hooks
            /// SizeChanged. The constructor calls it before setting the paint styles.
            /// </summary>
            private void InitializeComponent()
            {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericPanel));
                this.SuspendLayout();
                // 
                // GenericPanel
                // 
                this.BackColor = System.Drawing.Color.Transparent;
                resources.ApplyResources(this, "$this");
                this.DoubleBuffered = true;
                this.Name = "GenericPanel";
                this.SizeChanged += new System.EventHandler(this.GenericPanel_SizeChanged);
                this.ResumeLayout(false);

            }
            #endregion

            #region Dispose
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                base.Dispose(disposing);
            }
            #endregion

            #region GradientEnd
            /// <summary>
            /// The gradient colours default from SteelBlue to LightSteelBlue. Setting them only
            /// stores the value and does not trigger a repaint.
            /// </summary>
            private Color _GradientEndColor = Color.LightSteelBlue;
            public Color GradientEnd
            {
                get
                {
                    return _GradientEndColor;
                }
                set
                {
                    _GradientEndColor = value;
                }
            }
            #endregion

            #region GradientStart
            private Color _GradientStartColor = Color.SteelBlue;
            public Color GradientStart
            {
                get
                {
                    return _GradientStartColor;
                }
                set
                {
                    _GradientStartColor = value;
                }
            }
            #endregion

            #region Constructor
            /// <summary>
            /// The paint styles are set after InitializeComponent, and UpdateStyles applies them.
            /// The parent form's resize hook waits for Load, because ParentForm may not exist yet
            /// during construction.
            /// </summary>
            public GenericPanel(ICtiClient ctiApp)
            {
                InitializeComponent();
                this.SetStyle(ControlStyles.UserPaint, true);
                this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
                this.UpdateStyles();

                m_client = ctiApp;

                this.Load += new System.EventHandler(this.GenericPanel_Load);
            }
            #endregion

            #region Event Handlers
            /// <summary>
            /// If the panel is not on a form when it loads, ParentForm is null. The resulting
            /// exception is logged and no resize handler is attached.
            /// </summary>
            private void GenericPanel_Load(object sender, System.EventArgs e)
            {
                try
                {
                    this.ParentForm.SizeChanged += new EventHandler(ParentForm_SizeChanged);
                }
                catch (Exception error)
                {
                    LogUtil.Log("GenericPanel_Load: {0}", error.Message);
                }
            }

            private void GenericPanel_SizeChanged(object sender, System.EventArgs e)
            {
                try
                {
                    if (this.Height > 0 && this.Width > 0)
                    {
                    }
                }
                catch (Exception error)
                {
                    LogUtil.Log("GenericPanel_SizeChanged: {0}", error.Message);
                }
            }

            private void panel1_SizeChanged(object sender, System.EventArgs e)
            {
            }

            private void ParentForm_SizeChanged(object sender, System.EventArgs e)
            {
                try
                {
                    if (this.ParentForm != null)
                    {
                        FormWindowState window = this.ParentForm.WindowState;
                    }
                }
                catch (Exception error)
                {
                    LogUtil.Log("GenericPanel.ParentForm_SizeChanged: {0}", error.Message);
                }
            }
            #endregion

            #region Methods
            /// <summary>
            /// Disposes this control, which also disposes the designer components through the
            /// Dispose override. Any exception is logged rather than passed to the caller.
            /// </summary>
            public void Shutdown()
            {
                try
                {
                    this.Dispose();
                }
                catch (Exception err)
                {
                    LogUtil.Log("GenericPanel.Shutdown: " + err.Message);
                }
            }
            #endregion
        }
    }
