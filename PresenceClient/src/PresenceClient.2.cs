/*
 * Client side of the presence service, built as a remotable object that a host application drives.
 * A constructor builds the state image lists and logger in Begin, then runs main on a thread-pool
 * thread. main opens a TCP remoting channel bound to a local address on the server's subnet,
 * obtains the IPresenceGlue proxy, loads contacts and state descriptors, and raises ReadyEvent.
 * Server events arrive in PresenceClientEventHandler, which keeps _presenceContacts and
 * _currentUser current and redraws the host control through SetStatusText. Presence forms save
 * their results through PresenceDir.UpdateContact, and Shutdown tears everything down on another
 * thread.
 */
using System;
using Microsoft.VisualBasic.CompilerServices;

namespace PresenceClient
{
    public partial class PresenceClient : MarshalByRefObject
    {
        #region Fields and Constants

        /// <summary>
        /// Names the log subfolder and the default AppName. A constructor can replace AppName,
        /// which names the logger, but the folder keeps this name.
        /// </summary>
        internal const string APPLICATION_NAME = "PresenceClient";
        /// <summary>
        /// LoadIniFile reads this file from the application base directory. FEATURES_SECTION is
        /// also where AllowProfileImages looks up DevVersion.
        /// </summary>
        const string CONFIG_FILE = "config.ini";
        const string FEATURES_SECTION = "Features";
        const string ALLOW_MOBILE = "AllowMobileExt";

        bool _allowMobileExt = false;
        string AppDirectory = null;
        /// <summary>
        /// Records which kind of host control _UI_Control holds. SetStatusText, LoadUIControl and
        /// RemoveUI_Handlers all switch on it, and None makes them do nothing.
        /// </summary>
        UI_CONTROL_TYPE controlType = UI_CONTROL_TYPE.None;
        /// <summary>
        /// Starts as an empty item so that status and ID can be read before the server answers. It
        /// is replaced by the CurrentUserID setter, by RefreshCurrentUser and by UPDATE events for
        /// the same ID.
        /// </summary>
        PresenceCommon.PresenceContactItem _currentUser = new PresenceCommon.PresenceContactItem();
        System.Windows.Forms.ContextMenuStrip _contextMenu = null;
        PresenceCommon.PresenceSrvrGlu.PresenceClientEventDelegate CriticalDelegate = null;
        /// <summary>
        /// CurrentPresenceImage, NextPresenceImage, tempImage and x hold the state of the
        /// column-by-column image change run by OnTimedEvent.
        /// </summary>
        System.Drawing.Bitmap CurrentPresenceImage = null;
        System.Windows.Forms.ToolStripDropDown dropDown = null;
        PresenceCommon.PresenceSrvrGlu.GluEventWrapper eventWrapper = null;
        bool _hooked = false;
        /// <summary>
        /// 0 picks the small image list, 1 the medium one and any other value the large one; it
        /// applies when the split button's form has a context menu.
        /// </summary>
        int _iconSize = 0;
        /// <summary>
        /// Rebuilt by LoadStateDescriptors and read by state number: Images[(int)state] is the icon
        /// for that state.
        /// </summary>
        System.Windows.Forms.ImageList _stateImagesLarge = null;
        System.Windows.Forms.ImageList _stateImagesMedium = null;
        System.Windows.Forms.ImageList _stateImagesSmall = null;
        /// <summary>
        /// Handle of the asynchronous main call; BeginShutdown waits on it with EndInvoke.
        /// </summary>
        mainDelegate mainAsyncInvoker = null;
        IAsyncResult mainAsyncResult = null;
        AppLogger.Logger myLogger = null;
        System.Drawing.Bitmap NextPresenceImage = null;
        System.Runtime.Remoting.Channels.Tcp.TcpChannel PresenceChannel = null;
        /// <summary>
        /// Contacts keyed by UniqueID, taken from the server's PresenceContactList in main and kept
        /// current by PresenceClientEventHandler. It is null until main has connected, which the
        /// CurrentUserID setter checks.
        /// </summary>
        System.Collections.Hashtable _presenceContacts = null;
        frmPresenceDetail PresenceDetailForm = null;
        PresenceCommon.PresenceSrvrGlu.IPresenceGlue PresenceDir = null;
        string PresenceServer = string.Empty;
        string AppName = APPLICATION_NAME;
        /// <summary>
        /// While this is true, the UI_Control setter ignores any new control.
        /// </summary>
        bool _PresentingUI = false;
        /// <summary>
        /// Set true at the end of a successful main. IsConnected clears it when a ping fails, and
        /// BeginShutdown clears it on shutdown.
        /// </summary>
        bool _ready = false;
        string remotePresencePort = string.Empty;
        Array savecmdargs = null;
        shutdownDelegate shutdownAsyncInvoker = null;
        IAsyncResult shutdownAsyncResult = null;
        /// <summary>
        /// Guards BeginShutdown so that a second call does nothing.
        /// </summary>
        bool shuttingDown = false;
        /// <summary>
        /// Cached copy of the server's descriptors; PresenceStateString reads entry (int)state for
        /// a custom label.
        /// </summary>
        PresenceCommon.PresenceStateDescriptor[] _stateDescriptors = null;
        string StatusText = string.Empty;
        System.Drawing.Bitmap tempImage = null;
        /// <summary>
        /// Fires on a pool thread. OnTimedEvent stops it on each tick and starts it again while
        /// columns remain to copy.
        /// </summary>
        System.Timers.Timer tmrAnimate = new System.Timers.Timer();
        /// <summary>
        /// 60000 ms, so once main has finished the hook is checked once a minute.
        /// </summary>
        System.Timers.Timer tmrCheckEventHook = new System.Timers.Timer(60000);
        object _UI_Control = null;
        string _voiceMail = string.Empty;
        /// <summary>
        /// Holds an ID set through CurrentUserID before the contact table exists; main applies it
        /// once the table has loaded.
        /// </summary>
        string _pendingUserID = null;
        int x;

        /// <summary>
        /// Lists of open modeless forms: future-presence editors, matched by their Tag item, and
        /// list forms, kept to one per contact ID.
        /// </summary>
        System.Collections.Generic.List<frmSetFuturePresence> _childForms = null;
        System.Collections.Generic.List<frmListPresence> _listForms = null;

        /// <summary>
        /// One entry per PresenceStates value in enum order, holding that state's icon, or null
        /// when no descriptor names the state.
        /// </summary>
        System.Collections.ArrayList _StateIcons = null;
        System.Collections.Generic.List<string> _greetingNames = null;
        ElriNia.IProfilesManager _proManager = null;
        bool _enableGreetings = false;
        string _version = string.Empty;

        /// <summary>
        /// Backing delegates for the public events below. Every raise checks for null first, so a
        /// subscriber is never required.
        /// </summary>
        ContactAddedEventEventHandler ContactAddedEventEvent;
        ContactRemovedEventEventHandler ContactRemovedEventEvent;
        ContactUpdatedEventEventHandler ContactUpdatedEventEvent;
        DialogClosedEventEventHandler DialogClosedEventEvent;
        LogEventEventHandler LogEventEvent;
        MobileInfoChangedEventEventHandler MobileInfoChangedEventEvent;
        ReadyEventEventHandler ReadyEventEvent;
        ShutdownEventEventHandler ShutdownEventEvent;

        public event ContactAddedEventEventHandler ContactAddedEvent
        {
            add { ContactAddedEventEvent += value; }
            remove { ContactAddedEventEvent -= value; }
        }

        public event ContactRemovedEventEventHandler ContactRemovedEvent
        {
            add { ContactRemovedEventEvent += value; }
            remove { ContactRemovedEventEvent -= value; }
        }

        public event ContactUpdatedEventEventHandler ContactUpdatedEvent
        {
            add { ContactUpdatedEventEvent += value; }
            remove { ContactUpdatedEventEvent -= value; }
        }

        public event DialogClosedEventEventHandler DialogClosedEvent
        {
            add { DialogClosedEventEvent += value; }
            remove { DialogClosedEventEvent -= value; }
        }

        public event LogEventEventHandler LogEvent
        {
            add { LogEventEvent += value; }
            remove { LogEventEvent -= value; }
        }

        public event MobileInfoChangedEventEventHandler MobileInfoChangedEvent
        {
            add { MobileInfoChangedEventEvent += value; }
            remove { MobileInfoChangedEventEvent -= value; }
        }

        public event ReadyEventEventHandler ReadyEvent
        {
            add { ReadyEventEvent += value; }
            remove { ReadyEventEvent -= value; }
        }

        public event ShutdownEventEventHandler ShutdownEvent
        {
            add { ShutdownEventEvent += value; }
            remove { ShutdownEventEvent -= value; }
        }

        #endregion

        #region Delegates

        /// <summary>
        /// ID is the contact's UniqueID string, as carried by PRESENCE_CLIENT_ADD and
        /// PRESENCE_CLIENT_REMOVE.
        /// </summary>
        public delegate void ContactAddedEventEventHandler(string ID);

        public delegate void ContactRemovedEventEventHandler(string ID);

        public delegate void ContactUpdatedEventEventHandler(PresenceCommon.PresenceContactItem item);

        public delegate void DialogClosedEventEventHandler();

        public delegate void LogEventEventHandler(string s);

        public delegate void MobileInfoChangedEventEventHandler(PresenceCommon.MobileAccountData info);

        public delegate void ReadyEventEventHandler();

        public delegate void ShutdownEventEventHandler();

        /// <summary>
        /// Used with Control.Invoke to rerun a parameterless method on the control's UI thread.
        /// </summary>
        private delegate void VoidDelegate();

        /// <summary>
        /// Started with BeginInvoke, so main and BeginShutdown run on thread-pool threads.
        /// </summary>
        private delegate void mainDelegate(string[] cmdargs);

        private delegate void shutdownDelegate();

        #endregion

        /// <summary>
        /// The UI_Control setter assigns these values from the runtime type of the control it is
        /// given.
        /// </summary>
        private enum UI_CONTROL_TYPE
        {
            None = 0,
            StatusBarPanel = 1,
            ToolStripSplitButton = 2,
            ToolStripStatusLabel = 3,
        }

        #region Properties

        /// <summary>
        /// Comes from AllowMobileExt in the Features section; it is false when the file or the key
        /// is missing.
        /// </summary>
        public bool AllowMobileExtension
        {
            get
            {
                return _allowMobileExt;
            }
        }

        public PresenceCommon.PresenceContactItem CurrentUser
        {
            get
            {
                return this._currentUser;
            }
        }

        public string CurrentUserID
        {
            get
            {
                return this._currentUser.UniqueID;
            }
            set
            {
                // A non-empty ID set before connection is parked in _pendingUserID. After
                // connection the contact is looked up and the status is redrawn.
                if (!string.IsNullOrEmpty(value))
                {
                    if (this._presenceContacts == null)
                    {
                        this._pendingUserID = value;
                        return;
                    }
                    // Indexing a Hashtable gives null for an unknown ID; the log line sent to the
                    // server below is skipped in that case.
                    this._currentUser = (PresenceCommon.PresenceContactItem)this._presenceContacts[value];
                    this.Log("PresenceClient.CurrentUser = " + value);

                    // add message indicating current user changed in PresenceGlue.LOG
                    if (PresenceDir != null)
                    {
                        if (_currentUser != null)
                        {
                            PresenceDir.Log(string.Format (" {0} ({1}) PresenceClient Set Current User", _currentUser.Name, _currentUser.Number));
                        }
                    }

                    this.SetStatusText();
                }
                else
                {
                    // An empty ID keeps the same contact but marks it unknown, which blanks the
                    // panel and label text.
                    this._currentUser.PresenceStatus = PresenceCommon.PresenceStates.PresenceUnknown;
                    this.SetStatusText();
                }
            }
        }
        public bool EnableGreetings
        {
            get
            {
                return this._enableGreetings;
            }
            set
            {
                this._enableGreetings = value;
            }
        }

        public bool Hooked
        {
            get
            {
                return this._hooked;
            }
        }

        public int IconSize
        {
            get
            {
                return _iconSize;
            }
            set
            {
                // Redraws only on a real change, so setting the same size again costs nothing.
                if (_iconSize != value)
                {
                    _iconSize = value;
                    SetStatusText();
                }
            }
        }

        public bool IsConnected
        {
            get
            {
                try
                {
                    // Pings the server, and a throw marks the client not ready. A successful ping
                    // leaves _ready unchanged, so this getter never sets it back to true.
                    if (PresenceDir != null)
                    {
                        PresenceDir.no_op();
                    }
                }
                catch (Exception ex)
                {
                    this.Log("PresenceClient.IsConnected Error: " + ex.Message);
                    this._ready = false;
                }

                return this._ready;
            }
        }

        /// <summary>
        /// Null when there is no server proxy; otherwise whatever the server returns.
        /// </summary>
        public PresenceCommon.MobileAccountData MobileAccount
        {
            get
            {
                PresenceCommon.MobileAccountData info = null;
                if (PresenceDir != null)
                {
                    info = PresenceDir.GetMobileInfo();
                }
                return (info);
            }
            set
            {
                if (this.PresenceDir != null)
                {
                    this.PresenceDir.SetMobileInfo(value);
                }
            }
        }

        /// <summary>
        /// Returns the live table rather than a copy, so changes made through either reference show
        /// in both.
        /// </summary>
        public System.Collections.Hashtable PresenceContactItems
        {
            get
            {
                if (this._presenceContacts != null)
                {
                    return this._presenceContacts;
                }
                else
                {
                    return null;
                }
            }
        }

        public bool PresentingUI
        {
            get
            {
                return this._PresentingUI;
            }
        }
        public bool Ready
        {
            get
            {
                return this._ready;
            }
        }

        // 3.25.2008  Add list of state icons to aid database
        public System.Collections.ArrayList StateIcons
        {
            get
            {
                return _StateIcons;
            }
        }
        public System.Windows.Forms.ImageList StateImagesLarge
        {
            get
            {
                return (this._stateImagesLarge);
            }
        }
        public System.Windows.Forms.ImageList StateImagesMedium
        {
            get
            {
                return (this._stateImagesMedium);
            }
        }
        public System.Windows.Forms.ImageList StateImagesSmall
        {
            get
            {
                return (this._stateImagesSmall);
            }
        }
        /// <summary>
        /// A new control is accepted only when it differs from the current one and no UI is being
        /// presented. Old handlers are removed first, then the control is wired by type: a status
        /// bar panel through its parent's PanelClick, a split button through its drop-down, and a
        /// status label through a context menu and MouseDown. Any other type clears the control.
        /// </summary>
        public object UI_Control
        {
            get
            {
                return _UI_Control;
            }
            set
            {
                if (value != this._UI_Control && !this._PresentingUI)
                {
                    Log ("PresenceClient.SetUI_Control: Build UI");
                    this.RemoveUI_Handlers();

                    if (value is System.Windows.Forms.StatusBarPanel)
                    {
                        this.controlType = UI_CONTROL_TYPE.StatusBarPanel;
                        this._UI_Control = value;
                        ((System.Windows.Forms.StatusBarPanel)value).Parent.PanelClick += new System.Windows.Forms.StatusBarPanelClickEventHandler(this.StatusBarPanelClickEventHandler);
                    }
                    else if (value is System.Windows.Forms.ToolStripSplitButton)
                    {
                        this.controlType = UI_CONTROL_TYPE.ToolStripSplitButton;
                        this._UI_Control = value;
                        ((System.Windows.Forms.ToolStripSplitButton)_UI_Control).Tag = new TorvoTix.Controls.ImageWiper((System.Windows.Forms.ToolStripSplitButton)_UI_Control);
                        // CreateDropDown fills the split button's own drop-down with one item per
                        // enabled state.
                        dropDown = ((System.Windows.Forms.ToolStripSplitButton)value).DropDown;
                        this.CreateDropDown();
                    }
                    else if (value is System.Windows.Forms.ToolStripStatusLabel)
                    {
                        this.controlType = UI_CONTROL_TYPE.ToolStripStatusLabel;
                        this._UI_Control = value;
                        CreateContextMenu();
                        ((System.Windows.Forms.ToolStripStatusLabel)value).MouseDown += new System.Windows.Forms.MouseEventHandler(this.ToolStripStatusLabelMouseDownEventHandler);
                    }
                    else
                    {
                        this.controlType = UI_CONTROL_TYPE.None;
                        this._UI_Control = null;
                    }

                    this.SetStatusText();
                }
            }
        }
        /// <summary>
        /// Returns a boxed bool: the Connection/UseSoap value from Config.ini beside the
        /// executable, or false when the file is absent, the key is missing or reading throws.
        /// InitializeRemoting uses it to choose SOAP or binary formatters.
        /// </summary>
        public object UseSoap
        {
            get
            {
                bool temp = false;
                try
                {
                    string inifile = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Config.ini");
                    if (System.IO.File.Exists(inifile))
                    {
                        Localization.IniFile ini = new Localization.IniFile(inifile);
                        temp = ini.ReadBoolean("Connection","UseSoap",false);
                    }
                } catch { }
                return (temp);
            }
        }
        /// <summary>
        /// AggregateContactMethods adds this number to the contact methods when it is not empty.
        /// </summary>
        public string VoiceMail
        {
            get { return _voiceMail; }
            set { _voiceMail = value; }
        }

        // 4.15.2009 Add Correct Greeting To Contact Item
        public System.Collections.Generic.List<string> GreetingNames
        {
            get
            {
                return this._greetingNames;
            }
            set
            {
                _greetingNames = value;
            }
        }

        // 4.16.2009 Add IProfileManager Interface To Client
        public ElriNia.IProfilesManager ProManager
        {
            get
            {
                return this._proManager;
            }
            set
            {
                this._proManager = value;
            }
        }

        #endregion

        /// <summary>
        /// Every constructor creates the detail form, stores its arguments and calls Begin.
        /// Exceptions are swallowed, so a failed start shows only as ReadyEvent never firing and
        /// Ready staying false.
        /// </summary>
        public PresenceClient()
            : base()
        {
            this.PresenceDetailForm = new frmPresenceDetail(this);
            try
            {
                string[] cmdargs = new string[] { };
                this.Begin(cmdargs);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// A server address and port given here win over the registry values, which
        /// InitializeRemoting reads only into empty fields.
        /// </summary>
        public PresenceClient(string ServerAddress, string ServerPort)
            : base()
        {
            this.PresenceDetailForm = new frmPresenceDetail(this);
            try
            {
                this.PresenceServer = ServerAddress;
                this.remotePresencePort = ServerPort;

                string[] cmdargs = new string[] { };
                this.Begin(cmdargs);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// App replaces the application name passed to the logger.
        /// </summary>
        public PresenceClient(string ServerAddress, string ServerPort, string App)
            : base()
        {
            this.PresenceDetailForm = new frmPresenceDetail(this);
            try
            {
                this.PresenceServer = ServerAddress;
                this.remotePresencePort = ServerPort;
                this.AppName = App;

                string[] cmdargs = new string[] { };
                this.Begin(cmdargs);
            }
            catch (Exception ex)
            {

            }
        }

        public PresenceClient(string[] cmdargs)
            : base()
        {
            this.PresenceDetailForm = new frmPresenceDetail(this);
            try
            {
                this.Begin(cmdargs);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Builds the image lists and logger synchronously, then returns as soon as main has been
        /// started asynchronously, so the caller never waits for the connection.
        /// </summary>
        void Begin(string[] cmdargs)
        {
            try
            {
                this._stateImagesLarge = new System.Windows.Forms.ImageList();
                this._stateImagesMedium = new System.Windows.Forms.ImageList();
                this._stateImagesSmall = new System.Windows.Forms.ImageList();
                // Large icons are 32 by 32 and medium icons 24 by 24; the small list keeps the
                // ImageList default of 16 by 16.
                this._stateImagesLarge.ImageSize = new System.Drawing.Size(32, 32);
                this._stateImagesMedium.ImageSize = new System.Drawing.Size(24, 24);
                this._stateImagesLarge.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
                this._stateImagesMedium.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
                this._stateImagesSmall.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;

                // The logger writes under CommonApplicationData, in a fixed folder with a
                // PresenceClient subfolder; both are created when missing.
                string logDir = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "Contoso");
                if (!System.IO.Directory.Exists(logDir))
                {
                    System.IO.Directory.CreateDirectory(logDir);
                }
                logDir = System.IO.Path.Combine(logDir, PresenceClient.APPLICATION_NAME);
                if (!System.IO.Directory.Exists(logDir))
                {
                    System.IO.Directory.CreateDirectory(logDir);
                }

                if (this.myLogger == null)
                {
                    this.myLogger = new AppLogger.Logger(this.AppName, logDir);
                }

                // The suffix set here selects the icon resource set for every later icon load. For
                // example, state PresenceInMeeting becomes resource
                // "PresenceClient.PresenceInMeeting" + _version + ".ico".
                if (AllowProfileImages())
                {
                    _version = "R6";
                }
                // Loads a first icon set from the embedded resources, one per state name;
                // LoadStateDescriptors clears and refills these lists once the server is reached.
                // A missing icon is logged and the loop moves on.
                foreach (string s in System.Enum.GetNames(typeof(PresenceCommon.PresenceStates)))
                {
                    try
                    {
                        _stateImagesLarge.Images.Add(new System.Drawing.Icon(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PresenceClient." + s + _version + ".ico")));
                        _stateImagesMedium.Images.Add(new System.Drawing.Icon(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PresenceClient." + s + _version + ".ico")));
                        _stateImagesSmall.Images.Add(new System.Drawing.Icon(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PresenceClient." + s + _version + ".ico")));
                    }
                    catch (Exception exception)
                    {
                        Log("icon not found for " + s);
                    }
                }

                _childForms = new System.Collections.Generic.List<frmSetFuturePresence>();
                _listForms = new System.Collections.Generic.List<frmListPresence>();

                this.mainAsyncInvoker = new mainDelegate(this.main);
                // main runs on a pool thread with cmdargs, and its handle is kept for
                // BeginShutdown.
                this.mainAsyncResult = this.mainAsyncInvoker.BeginInvoke(cmdargs, null, null);
            }
            catch (Exception ex)
            {
                this.Log("Begin: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs once per client on a pool thread, and the order of steps matters. Strings are
        /// initialized before any lookup, the channel before the proxy, the contacts before the
        /// pending user, and the descriptors and handlers before the UI is built. ReadyEvent comes
        /// only after all of these, and any failure shuts the client down.
        /// </summary>
        public void main(string[] cmdargs)
        {
            try
            {
                System.IO.Directory.SetCurrentDirectory(System.Windows.Forms.Application.StartupPath);

                // If another process with this executable's name is already running, main returns
                // quietly: no connection is made and Ready stays false.
                string t_exe1 = System.Diagnostics.Process.GetCurrentProcess().MainModule.ModuleName;
                string t_appname = System.IO.Path.GetFileNameWithoutExtension(t_exe1);
                System.Diagnostics.Process[] procs = System.Diagnostics.Process.GetProcessesByName(t_appname);
                if (procs.Length > 1)
                {
                    return;
                }

                this.savecmdargs = cmdargs;

                // The working directory was just set to the startup path, so AppDirectory is that
                // path with a trailing backslash.
                AppDirectory = System.Environment.CurrentDirectory + "\\";

                // register strings
                Constants.Strings.Initialize("Strings", AppDomain.CurrentDomain.BaseDirectory);

                this.Log("Starting up Presence Client...");
                this.Log("Application Version: " + System.Windows.Forms.Application.ProductVersion);

                // If no channel can be registered, the client shuts down before the server is ever
                // contacted.
                if (this.InitializeRemoting() == false)
                {
                    this.Log("Failed to initialize Presence remoting, shutting down Presence Client.");
                    this.Shutdown();
                    return;
                }
                this.PresenceDir = (PresenceCommon.PresenceSrvrGlu.IPresenceGlue)System.Activator.GetObject(typeof(PresenceCommon.PresenceSrvrGlu.IPresenceGlue), "tcp://" + this.PresenceServer + ":" + this.remotePresencePort + "/PresenceGlue.binary");
                try
                {
                    this.PresenceDir.no_op();
                }
                catch (Exception e)
                {
                    Log(Constants.Strings.GetString("PresenceServerNotFound"));
                    PresenceDir = null;
                    Shutdown();
                    return;
                }

                // Hands this client's log file to the server proxy.
                this.PresenceDir.logFile = myLogger.logFile;
                this._presenceContacts = this.PresenceDir.PresenceContactList;
                // Applies an ID that the host set before the contact table was loaded.
                if (this._pendingUserID != null && this._presenceContacts != null)
                {
                    this.CurrentUserID = this._pendingUserID;
                }

                // load client configuration
                LoadIniFile(PresenceClient.CONFIG_FILE);
                this.LoadStateDescriptors();
                // AddHandlers and the UI build below depend on the descriptors and image lists
                // loaded just before.
                if (this.AddHandlers() == false)
                {
                    this.Log("Failed to add event handlers, shutting down Presence Client.");
                    this.Shutdown();
                    return;
                }
                if (controlType != UI_CONTROL_TYPE.None)
                {
                    this.Log("PresenceClient.main:  Build UI Control");
                    LoadUIControl();
                }

                // ReadyEvent fires before _ready is set, so a handler that reads Ready or
                // IsConnected still sees false.
                if (ReadyEventEvent != null)
                {
                    ReadyEventEvent();
                }
                this._ready = true;

                // From this point, CheckEventHook verifies the server hook once a minute.
                this.tmrCheckEventHook.Start();
            }
            catch (Exception exception)
            {
                Log("main: " + exception.Message);
                this.Shutdown();
            }
        }

        /// <summary>
        /// Builds the choices for a contact-method list. A blank entry comes first, then each
        /// alternate number, the voice-mail number, the supervisor and the assistant, skipping any
        /// entry that ArrayList.Contains already finds. If an error occurs, the list is returned as
        /// far as it got.
        /// </summary>
        internal System.Collections.ArrayList AggregateContactMethods(PresenceCommon.PresenceContactItem user)
        {
            System.Collections.ArrayList contactMethods = new System.Collections.ArrayList();

            try
            {
                // add empty entry for selection
                contactMethods.Add(new PresenceCommon.NameAndNumber(string.Empty, string.Empty));

                PresenceCommon.NameAndNumber candidateMethod = null;
                foreach (TorvoTix.Directory.AlternateNumber alt in user.AlternateNumbers)
                {
                    if (alt != null)
                    {
                        candidateMethod = new PresenceCommon.NameAndNumber(alt.Type, alt.Number);
                        if (contactMethods.Contains(candidateMethod) == false)
                        {
                            contactMethods.Add(candidateMethod);
                        }
                    }
                }

                if (!string.IsNullOrEmpty(this._voiceMail))
                {
                    candidateMethod = new PresenceCommon.NameAndNumber(Constants.Strings.GetString("VoiceMail"), this._voiceMail);
                    if (contactMethods.Contains(candidateMethod) == false)
                    {
                        contactMethods.Add(candidateMethod);
                    }
                }

                // The supervisor and the assistant are added only when their number is not empty.
                if (user.Supervisor.Number.Length > 0 && contactMethods.Contains(user.Supervisor) == false)
                {
                    contactMethods.Add(user.Supervisor);
                }

                if (user.Assistant.Number.Length > 0 && contactMethods.Contains(user.Assistant) == false)
                {
                    contactMethods.Add(user.Assistant);
                }
            }
            catch (Exception exception)
            {
                Log("AggregateContactMethods: " + exception.Message);
            }
            return (contactMethods);
        }

        /// <summary>
        /// Chooses the icon set. Returns true when DevVersion in the Features section of Config.ini
        /// (or of SvcConfig.ini when Config.ini is absent) is 650 or more. The key defaults to 650,
        /// so a file without it allows profile images, and with neither file the result is true. An
        /// error returns false. DevVersion 600 gives false and the plain icon names.
        /// </summary>
        private bool AllowProfileImages()
        {
            bool bResult = false;
            try
            {
                // Read DevVersion from Config.ini, else from SvcConfig.ini; without either file, allow profile images.
                int devVersion = 650;
                string iniFile = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Config.ini");
                if (System.IO.File.Exists(iniFile))
                {
                    Localization.IniFile ini = new Localization.IniFile(iniFile);
                    devVersion = ini.ReadInteger(FEATURES_SECTION, "DevVersion", 650);
                    bResult = (devVersion >= 650);
                }
                else
                {
                    iniFile = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "SvcConfig.ini");
                    if (System.IO.File.Exists(iniFile))
                    {
                        Localization.IniFile ini = new Localization.IniFile(iniFile);
                        devVersion = ini.ReadInteger(FEATURES_SECTION, "DevVersion", 650);
                        bResult = (devVersion >= 650);
                    }
                    else
                    {
                        bResult = true;
                    }
                }
            }
            catch (Exception exception)
            {
                Log("PresenceClient.AllowProfileImages: " + exception.Message);
            }
            return (bResult);
        }

        /// <summary>
        /// Rebuilds the status label's context menu from the server's descriptors, disposing any
        /// earlier menu. Each enabled state except unknown gets an item with its small icon and its
        /// state in Tag. After a separator comes the list item with Tag -1, which the click
        /// handlers treat as a request to show the events list.
        /// </summary>
        private void CreateContextMenu()
        {
            try
            {
                if (_contextMenu != null)
                {
                    _contextMenu.Dispose();
                }
                _contextMenu = new System.Windows.Forms.ContextMenuStrip();
                _contextMenu.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
                System.Windows.Forms.ToolStripItem item = null;

                PresenceCommon.PresenceStateDescriptor[] descriptors = GetStateDescriptors();
                foreach (PresenceCommon.PresenceStateDescriptor descriptor in descriptors)
                {
                    if (!(descriptor.IsEnabled && descriptor.State != PresenceCommon.PresenceStates.PresenceUnknown))
                        continue;

                    // The small image is taken by state number, so the icon list must be filled in
                    // state order.
                    item = _contextMenu.Items.Add(this.GetStateText(descriptor.State), _stateImagesSmall.Images[(int)descriptor.State], dropDownItemsClick);
                    item.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    item.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
                    item.Tag = descriptor.State;
                    if (_currentUser.PresenceStatus == descriptor.State)
                        item.Select();
                }

                // add lists item
                _contextMenu.Items.Add(new System.Windows.Forms.ToolStripSeparator());
                item = _contextMenu.Items.Add(Constants.Strings.GetString("PresenceViewEvents"));
                item.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                item.Tag = -1;
                item.Click += contextMenuItemsClick;

                // The Opening handler highlights the current state each time the menu appears.
                _contextMenu.Opening += contextMenuOpening;
            }
            catch (Exception exception)
            {
                Log("CreateContextMenu: " + exception.Message);
            }
        }

        /// <summary>
        /// Same layout as CreateContextMenu, placed in the split button's drop-down after clearing
        /// it; every item, including the list item, goes to dropDownItemsClick.
        /// </summary>
        private void CreateDropDown()
        {
            try
            {
                dropDown.Items.Clear();
                dropDown.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
                System.Windows.Forms.ToolStripMenuItem item = null;

                PresenceCommon.PresenceStateDescriptor[] descriptors = GetStateDescriptors();
                foreach (PresenceCommon.PresenceStateDescriptor descriptor in descriptors)
                {
                    if (!(descriptor.IsEnabled && descriptor.State != PresenceCommon.PresenceStates.PresenceUnknown))
                        continue;

                    item = (System.Windows.Forms.ToolStripMenuItem)dropDown.Items.Add(this.GetStateText(descriptor.State), _stateImagesSmall.Images[(int)descriptor.State], dropDownItemsClick);
                    item.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    item.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
                    item.Tag = descriptor.State;
                    if (_currentUser.PresenceStatus == descriptor.State)
                        item.Select();
                }

                // add lists item
                dropDown.Items.Add(new System.Windows.Forms.ToolStripSeparator());
                item = (System.Windows.Forms.ToolStripMenuItem)dropDown.Items.Add(Constants.Strings.GetString("PresenceViewEvents"));
                item.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                item.Tag = -1;
                item.Click += dropDownItemsClick;

                // Added again on every rebuild; RemoveUI_Handlers removes it before LoadUIControl
                // calls this method again.
                dropDown.Opening += new System.ComponentModel.CancelEventHandler(this.dropDownOpening);
            }
            catch (Exception exception)
            {
                Log("CreateDropDown: " + exception.Message);
            }
        }

        /// <summary>
        /// Raises DialogClosedEvent. The form methods call it after a modal dialog returns, and
        /// ShowSetFuturePresenceForm calls it right after showing its modeless form.
        /// </summary>
        public void DialogClosed()
        {
            try
            {
                if (DialogClosedEventEvent != null)
                {
                    DialogClosedEventEvent();
                }
            }
            catch (Exception exception)
            {
                Log("DialogClosed: " + exception.Message);
            }
        }

        // 1.23.2008 Modify Interface To Accept State And User Id (New Csta Interface)
        public System.Windows.Forms.DialogResult EditFutureItem(string userID, PresenceCommon.PresenceScheduleItem item)
        {
            System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.Cancel;
            try
            {
                // Opens or refocuses a modeless editor with AutoSave on, so closing it with OK
                // writes the change to the server. The result is OK only when an editor for the
                // item was already open.
                result = ShowFuturePresenceForm(userID, item, true);
            }
            catch (Exception exception)
            {
                Log("EditFutureItem Error: " + exception.Message);
            }
            return (result);
        }

        // 8.4.2008 Get Information from VM if Applicable
        public System.Windows.Forms.DialogResult EditForeignItem(string userID, PresenceCommon.PresenceScheduleItem item, ElriNia.IVoiceMail ivm)
        {
            // Works like ShowFuturePresenceForm but modal, marked foreign, given the voice-mail
            // object, and with AutoSave off. On OK the close handler is called directly because no
            // FormClosed handler is attached. It copies the form's values into the item and
            // reloads the list form, but with AutoSave off it sends nothing to the server.
            System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.Cancel;
            try
            {
                PresenceCommon.PresenceContactItem user = (PresenceCommon.PresenceContactItem)this._presenceContacts[userID];
                frmSetFuturePresence form = new frmSetFuturePresence(this, user);

                if (item.Equals(user.CurrentDetails))
                {
                    form.IsCurrent = true;
                }
                form.CurrentScheduleItem = item;
                form.IsForeign = true;

                form.PresenceStatus = item.Status;
                form.PresenceTitle = item.Title;
                form.PresenceLocationHistory = user.PresenceLocationHistory;
                form.PresenceStartTime = item.StartTime;
                form.PresenceReturnTime = item.ReturnTime;
                form.PresenceContactMethodHistory = user.PresenceContactMethodHistory;
                form.PresenceContactMethods = AggregateContactMethods(user);
                form.PresenceContactMethod = item.ContactMethod;
                form.PresenceForwardMode = item.ForwardMode;
                form.PresenceNote = item.Note;
                form.PresenceUniqueID = item.UniqueID;
                form.PresenceEndApplyStatus = item.EndApplyStatus;
                form.PresenceEndContactMethod = item.EndContactMethod;
                form.PresenceEndForwardMode = item.EndForwardMode;
                form.PresenceEndStatus = item.EndStatus;
                form.Text = string.Format(Constants.Strings.GetString("PresenceSetFuturePresenceFor"), user.Name);
                form.IVM = ivm;
                form.Init();
                if (!string.IsNullOrEmpty(item.Location))
                {
                    form.PresenceLocation = item.Location;
                }
                form.Tag = item;
                form.AutoSave = false;

                result = form.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    this.OnEditFutureFormClosed(form, new System.Windows.Forms.FormClosedEventArgs(System.Windows.Forms.CloseReason.UserClosing));
                }
            }
            catch (Exception exception)
            {
                Log("ShowFuturePresenceForm: " + exception.Message);
            }

            return (result);
        }

        // 8.4.2008 Get Information from VM if Applicable
        public System.Windows.Forms.DialogResult EditFutureUI(string userID, ElriNia.IVoiceMail ivm)
        {
            System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.Cancel;
            try
            {
                // PresenceUnknown means the form starts from the contact's current status.
                result = ShowSetFuturePresenceForm(userID, PresenceCommon.PresenceStates.PresenceUnknown, ivm);
            }
            catch (Exception exception)
            {
                Log("EditFutureUI: " + exception.Message);
            }

            return (result);
        }

        public System.Windows.Forms.DialogResult EditStates()
        {
            System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.Cancel;
            try
            {
                result = ShowEditStatesForm();
            }
            catch (Exception exception)
            {
                Log("EditFutureStates: " + exception.Message);
            }
            return (result);
        }

        // 8.4.2008 Pass vm information if applicable
        public System.Windows.Forms.DialogResult EditUI(string userID)
        {
            System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.Cancel;
            try
            {
                // Passes no voice-mail object, so an OK result is saved with the one-argument
                // UpdateContact.
                result = EditUI(userID, null);
            }
            catch (Exception exception)
            {
                Log("EditUI: " + exception.Message);
            }
            return (result);
        }

        public System.Windows.Forms.DialogResult EditUI(string userID, ElriNia.IVoiceMail ivm)
        {
            System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.Cancel;
            try
            {
                result = ShowSetPresenceForm(userID, PresenceCommon.PresenceStates.PresenceUnknown, ivm);
            }
            catch (Exception exception)
            {
                Log("EditUI: " + exception.Message);
            }
            return (result);
        }

        /// <summary>
        /// Asks the server for the state's stored icon bytes; returns null when there are none or
        /// the call fails.
        /// </summary>
        public System.Drawing.Icon GetCustomIcon(PresenceCommon.PresenceStates state)
        {
            System.Drawing.Icon ico = null;
            try
            {
                byte[] data = PresenceDir.GetCustomIcon(state);
                if ((data != null) && (data.Length > 0))
                {
                    System.IO.MemoryStream stream = new System.IO.MemoryStream(data);
                    ico = new System.Drawing.Icon(stream);
                }
            }
            catch (Exception ex)
            {
                Log("GetCustomIcon Error: " + ex.Message);
            }

            return ico;
        }

        /// <summary>
        /// Loads the embedded icon for the state from the current icon set; a missing resource
        /// returns null and writes a log line.
        /// </summary>
        public System.Drawing.Icon GetDefaultIcon(PresenceCommon.PresenceStates state)
        {
            System.Drawing.Icon ico = null;
            try
            {
                string s = Enum.GetName(typeof(PresenceCommon.PresenceStates), state);
                ico = new System.Drawing.Icon(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PresenceClient." + s + _version + ".ico"));
            }
            catch (Exception ex)
            {
                Log("PresenceClient.GetDefaultIcon Error: " + ex.Message);
            }
            return ico;
        }

        /// <summary>
        /// Always asks the server rather than the cached copy; returns null after an error.
        /// </summary>
        public PresenceCommon.PresenceStateDescriptor[] GetStateDescriptors()
        {
            try
            {
                return PresenceDir.StateDescriptors;
            }
            catch (Exception ex)
            {
                Log("GetStateDescriptors Error: " + ex.Message);
            }
            return null;
        }

        public string GetStateText(PresenceCommon.PresenceStates state)
        {
            return PresenceStateString(state);
        }

        /// <summary>
        /// Returns the status name, plus a return line when the return time for that status is
        /// later than now and earlier than MAX_DATE. The "g" format prints that time as the current
        /// culture's short date and time.
        /// </summary>
        public string GetStatusText(PresenceCommon.PresenceContactItem user)
        {
            string txtStatus = string.Empty;
            try
            {
                txtStatus = PresenceStateString(user.PresenceStatus);
                if (DateTime.Compare(user.GetPresenceReturnTime(user.PresenceStatus), DateTime.Now) > 0 && DateTime.Compare(user.GetPresenceReturnTime(user.PresenceStatus), PresenceCommon.PresenceConstants.MAX_DATE) < 0)
                {
                    txtStatus += "\r\n" + string.Format(Constants.Strings.GetString("PresenceReturn"), Microsoft.VisualBasic.Strings.Format(user.GetPresenceReturnTime(user.PresenceStatus), "g"));
                }
            }
            catch (Exception exception)
            {
                Log("GetStatusText: " + exception.Message);
            }
            return txtStatus;
        }

        /// <summary>
        /// Builds a multi-line tooltip from the state name, title, location, return time,
        /// forwarding target, a do-not-disturb line for voice-mail-only forwarding, and the note,
        /// adding each line only when it has content.
        /// </summary>
        public string GetToolTipText(PresenceCommon.PresenceContactItem user)
        {

            string toolTip = string.Empty;

            try
            {
                toolTip = PresenceStateString(user.PresenceStatus);
                if (!string.IsNullOrEmpty(user.CurrentTitle))
                {
                    toolTip = toolTip + "\r\n" + user.CurrentTitle;
                }
                if (!string.IsNullOrEmpty(user.CurrentLocation))
                {
                    toolTip = toolTip + "\r\n" + user.GetPresenceLocation(user.PresenceStatus);
                }
                // The return time is left out for in-the-office and unknown, and for any state
                // whose return time is MAX_DATE.
                switch (user.PresenceStatus)
                {
                    case PresenceCommon.PresenceStates.PresenceInTheOffice:
                    case PresenceCommon.PresenceStates.PresenceUnknown:
                        {
                            break;
                        }
                    default:
                        {
                            if (DateTime.Compare(user.ReturnTime, PresenceCommon.PresenceConstants.MAX_DATE) < 0)
                            {
                                toolTip += "\r\n";
                                toolTip += string.Format(Constants.Strings.GetString("PresenceReturn"), Microsoft.VisualBasic.Strings.Format(user.ReturnTime, "g"));
                            }
                            break;
                        }
                }
                if (user.CurrentForwardMode == PresenceCommon.PresenceForwardMode.ForwardAll ||
                    user.CurrentForwardMode == PresenceCommon.PresenceForwardMode.ForwardDuringMeetingsOnly)
                {
                    if (user.CurrentContactMethod != null)
                    {
                        // When the contact method has a name, the whole method is shown through
                        // its ToString; with only a number, just the number is shown.
                        if (!string.IsNullOrEmpty(user.CurrentContactMethod.Name) && !string.IsNullOrEmpty(user.CurrentContactMethod.Number))
                        {
                            toolTip += "\r\n";
                            toolTip += string.Format(Constants.Strings.GetString("PresenceFwdTo"), user.CurrentContactMethod.ToString());
                        }
                        else if (!string.IsNullOrEmpty(user.CurrentContactMethod.Number))
                        {
                            toolTip += "\r\n";
                            toolTip += string.Format(Constants.Strings.GetString("PresenceFwdTo"), user.CurrentContactMethod.Number);
                        }
                    }
                }
                else if (user.CurrentForwardMode == PresenceCommon.PresenceForwardMode.VoiceMailOnly)
                {
                    toolTip += "\r\n";
                    toolTip += Constants.Strings.GetString("Do Not Disturb");
                }
                if (!string.IsNullOrEmpty(user.CurrentNote))
                {
                    toolTip += "\r\n";
                    toolTip += user.CurrentNote;
                }
            }
            catch (Exception exception)
            {
                Log("GetToolTipText: " + exception.Message);
            }
            return toolTip;
        }

        /// <summary>
        /// Picks the local IPv4 address to bind the channel to. A LocalIP from Settings.xml is used
        /// when this host really owns it. Otherwise the server is resolved, and the first local
        /// unicast IPv4 address on the same subnet as the server, judged by each interface's own
        /// mask, is chosen. Returns that address as text, or null or empty when nothing matches.
        /// </summary>
        private string FindIpMatch(string server)
        {
            string sResult = null;
            System.Net.IPAddress serverAddress = System.Net.IPAddress.Any;
            string addressString = null;
            byte[] networkMask = new byte[] { 0xff, 0xff, 0xff, 0 };
            try
            {
                // 8.30.2010 First Look For Local IP In Settings File So It Is Not Mistakenly Overwritten
                try
                {
                    // Settings.xml is read from the working folder that LogUtil gives; a failure
                    // to load it is logged and the search continues.
                    string temp = System.IO.Path.Combine(global::TorvoTix.UdpEvent.LogUtil.WorkingFolder, "Settings.xml");
                    if (System.IO.File.Exists(temp))
                    {
                        ElriNia.CygSettings cs = ElriNia.CygSettings.Load(temp);
                        sResult = cs.LocalIP;
                    }
                }
                catch (Exception ex)
                {
                    Log("PresenceClient.FindIpMatch:  Error Loading Settings.xml " + ex.Message);
                }

                if (!String.IsNullOrEmpty(sResult))
                {
                    bool found = false;
                    System.Net.IPHostEntry host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
                    for (int X = 0; X < host.AddressList.Length; X++)
                    {
                        addressString = host.AddressList[X].ToString();
                        // Compared as text, ignoring case, against every address DNS lists for
                        // this host.
                        if (String.Compare(sResult, addressString, true) == 0)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        sResult = string.Empty;
                    }
                }

                if (string.IsNullOrEmpty(sResult))
                {
                    // A literal address is used as it is; a name takes its first IPv4,
                    // non-loopback DNS entry. A failed TryParse sets serverAddress to null, so a
                    // name with no such entry ends the search with an empty result.
                    if (!System.Net.IPAddress.TryParse(server, out serverAddress))
                    {
                        System.Net.IPHostEntry host = System.Net.Dns.GetHostEntry(server);
                        for (int addressListIndex = 0; addressListIndex < host.AddressList.Length; addressListIndex++)
                        {
                            if (host.AddressList[addressListIndex].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && !System.Net.IPAddress.IsLoopback(host.AddressList[addressListIndex]))
                            {
                                serverAddress = host.AddressList[addressListIndex];
                                break;
                            }
                        }
                    }
                    if (serverAddress == null)
                    {
                        return string.Empty;
                    }
                    byte[] revAdd = serverAddress.GetAddressBytes();
                    long serverRev = 0;
                    for (int X = 0; X < revAdd.Length; X++)
                    {
                        serverRev = serverRev << 8;
                        serverRev += (long)revAdd[X];
                    }
                    System.Net.NetworkInformation.NetworkInterface[] networkData = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
                    if (networkData == null || networkData.Length == 0)
                    {
                        return string.Empty;
                    }
                    foreach (System.Net.NetworkInformation.NetworkInterface networkInterface in networkData)
                    {
                        if (networkInterface.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback)
                        {
                            if (networkInterface.Supports(System.Net.NetworkInformation.NetworkInterfaceComponent.IPv4))
                            {
                                System.Net.NetworkInformation.UnicastIPAddressInformationCollection unicastAddress = networkInterface.GetIPProperties().UnicastAddresses;
                                if (unicastAddress != null)
                                {
                                    foreach (System.Net.NetworkInformation.UnicastIPAddressInformation ip in unicastAddress)
                                    {
                                        if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                        {
                                            if (ip.IPv4Mask != null)
                                            {
                                                networkMask = ip.IPv4Mask.GetAddressBytes();
                                                long maskRev = 0;
                                                for (int X = 0; X < networkMask.Length; X++)
                                                {
                                                    maskRev = maskRev << 8;
                                                    maskRev += (long)networkMask[X];
                                                }
                                                long thisRev = 0;
                                                byte[] address = ip.Address.GetAddressBytes();
                                                for (int X = 0; X < address.Length; X++)
                                                {
                                                    thisRev = thisRev << 8;
                                                    thisRev += (long)address[X];
                                                }
                                                if ((thisRev & maskRev) == (serverRev & maskRev))
                                                {
                                                    addressString = ip.Address.ToString();
                                                    Log(string.Format("PresenceClient.FindIpMatch Succeeded for local {0} with Server {1}", addressString, serverAddress));
                                                    sResult = addressString;
                                                    break;
                                                }
                                                else
                                                {
                                                    Log(string.Format("PresenceClient.FindIpMatch: No match for local {0}/{1} with Server {2}", addressString, ip.IPv4Mask, serverAddress));
                                                }
                                            }
                                        }
                                    }
                                }
                                // The break above leaves only the address loop; this one stops the
                                // interface loop once a match is found.
                                if (!string.IsNullOrEmpty(sResult))
                                {
                                    break;
                                }
                            }
                        }
                    }

                }
                else
                {
                    Log("PresenceClient.FindIpMatch: Use settings file local IP of " + sResult);
                }

            }
            catch (Exception exception)
            {
                Log("PresenceClient.FindIpMatch Error: " + exception.Message);
            }
            Log(string.Format("PresenceClient.FindIpMatch Use local {0} for server {1}", sResult, server));
            return sResult;
        }

        private bool InitializeRemoting()
        {
            bool finished = false;

            try
            {
                System.Runtime.Remoting.Channels.IClientFormatterSinkProvider clientProv = null;
                System.Runtime.Remoting.Channels.IServerFormatterSinkProvider serverProv = null;

                // get port from registry
                Microsoft.Win32.RegistryKey key = null;
                try
                {
                    // Host and port come from this registry key only when the constructor left
                    // them empty; the defaults are localhost and 8888.
                    key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Fabrikam\\CtiService", false);
                }
                catch (Exception ex)
                {
                    this.Log("Open RegKey error: " + ex.Message);
                }
                int port = 0;
                if (key != null)
                {
                    if (string.IsNullOrEmpty(remotePresencePort))
                    {
                        this.remotePresencePort = key.GetValue("Port", "8888").ToString();
                    }
                    if (string.IsNullOrEmpty(this.PresenceServer))
                    {
                        this.PresenceServer = key.GetValue("Host", "localhost").ToString();
                    }
                    key.Close();
                }

                Uri tempUri;
                System.Runtime.Remoting.Channels.ChannelDataStore cds;
                bool savePort = true;
                System.Collections.Generic.List<System.Runtime.Remoting.Channels.Tcp.TcpChannel> channels = new System.Collections.Generic.List<System.Runtime.Remoting.Channels.Tcp.TcpChannel>();
                foreach (System.Runtime.Remoting.Channels.IChannel busChannel in System.Runtime.Remoting.Channels.ChannelServices.RegisteredChannels)
                {
                    if (busChannel is System.Runtime.Remoting.Channels.Tcp.TcpChannel)
                    {
                        Log("PresenceClient.InitializeRemoting: tcp channel already registered:");

                        if (((System.Runtime.Remoting.Channels.Tcp.TcpChannel)busChannel).ChannelData != null)
                        {
                            cds = (System.Runtime.Remoting.Channels.ChannelDataStore)((System.Runtime.Remoting.Channels.Tcp.TcpChannel)busChannel).ChannelData;
                            foreach (string uri in cds.ChannelUris)
                            {
                                Log(uri);
                                tempUri = new Uri(uri);
                                // savePort is cleared after the first TCP channel, so only that
                                // channel can lend a port or be set aside.
                                if (tempUri.Host == "127.0.0.1")
                                {
                                    if (savePort)
                                    {
                                        port = tempUri.Port;
                                        channels.Add((System.Runtime.Remoting.Channels.Tcp.TcpChannel)busChannel);
                                    }
                                }
                            }
                        }
                        savePort = false;
                    }
                }
                // The saved channels are taken off while the new one is built on the same port,
                // and put back at the end.
                foreach (System.Runtime.Remoting.Channels.Tcp.TcpChannel curChannel in channels)
                {
                    System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(curChannel);
                }

                int tries = 1;
                do
                {
                    try
                    {
                        try
                        {
                            // SOAP formatters when UseSoap is true, binary ones otherwise; both
                            // server providers use TypeFilterLevel.Low.
                            if (Convert.ToBoolean(this.UseSoap) == true)
                            {
                                clientProv = new System.Runtime.Remoting.Channels.SoapClientFormatterSinkProvider();
                                serverProv = new System.Runtime.Remoting.Channels.SoapServerFormatterSinkProvider();
                                ((System.Runtime.Remoting.Channels.SoapServerFormatterSinkProvider)serverProv).TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
                            }
                            else
                            {
                                clientProv = new System.Runtime.Remoting.Channels.BinaryClientFormatterSinkProvider();
                                serverProv = new System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider();
                                ((System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider)serverProv).TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
                            }

                            System.Collections.IDictionary props = new System.Collections.Hashtable();
                            // When no channel lent a port, port 0 lets the system pick a free one.
                            // The GUID name keeps this channel's name unique among the registered
                            // channels.
                            props["port"] = port;
                            props["name"] = Guid.NewGuid().ToString();

                            // set bindTo,machineName to ip address of machine with same network mask as remote system
                            string foundIp = FindIpMatch(this.PresenceServer);
                            if (!string.IsNullOrEmpty(foundIp))
                            {
                                props["bindTo"] = foundIp;
                                props["machineName"] = foundIp;
                                Log("PresenceClient.InitializeRemoting:  Set bindTo and machineName to " + foundIp);
                            }
                            else
                            {
                                Log("PresenceClient.InitializeRemoting:  Unable to match IP address for server " + PresenceServer);
                            }

                            this.PresenceChannel = new System.Runtime.Remoting.Channels.Tcp.TcpChannel(props, clientProv, serverProv);
                        }
                        catch (Exception ex)
                        {
                            Log("New TcpChannel failed: " + ex.Message);
                            // continue in a do-while jumps to the loop test, but the finally block
                            // runs first, so a failed creation also waits 5 seconds.
                            continue;
                        }

                        System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(this.PresenceChannel, false);

                        finished = true;

                        Log("register attempts = " + tries.ToString());
                        Log("PresenceClient.InitializeRemoting: new tcp channel registered:");
                        if ( this.PresenceChannel.ChannelData != null)
                        {
                            cds = (System.Runtime.Remoting.Channels.ChannelDataStore) this.PresenceChannel.ChannelData;
                            foreach (string uri in cds.ChannelUris)
                            {
                                Log(uri);
                            }
                        }
                    }
                    catch (Exception registerException)
                    {
                        Log("PresenceClient.InitializeRemoting Error: " + registerException.Message);
                    }
                    finally
                    {
                        // The wait follows every failed attempt, including the last, so 25
                        // failures take 125 seconds.
                        if (!finished)
                        {
                            System.Threading.Thread.Sleep(5000);
                        }
                    }
                }
                while (finished == false && ++tries <= 25);
                //register channel
                try
                {
                    // Puts back the channels set aside above, whether or not a new channel was
                    // registered.
                    foreach (System.Runtime.Remoting.Channels.IChannel curChannel in channels)
                    {
                        System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(curChannel, false);
                    }
                }
                catch (Exception ex)
                {
                    Log("while trying to re-register: " + ex.Message);
                }

            }
            catch (Exception exception)
            {
                Log("InitializeRemoting: " + exception.Message);
            }
            return finished;
        }

        public void ListFutureEvents(string userID)
        {
            ShowFuturePresenceListForm(userID, null);
        }

        public void ListFutureEvents(string userID, ElriNia.IVoiceMail ivm)
        {
            ShowFuturePresenceListForm(userID, ivm);
        }

        // 1.21.2008 Add to retrieve information from ininame
        private void LoadIniFile(string ininame)
        {
            // A missing file or any read error leaves mobile extensions turned off.
            try
            {
                string path = AppDomain.CurrentDomain.BaseDirectory;
                string inifile = System.IO.Path.Combine(path, ininame);
                if (System.IO.File.Exists(inifile))
                {
                    Localization.IniFile ini = new Localization.IniFile(inifile);
                    this._allowMobileExt = ini.ReadBoolean(FEATURES_SECTION, ALLOW_MOBILE, false);
                }
            }
            catch { }
        }

        /// <summary>
        /// Refreshes the descriptor cache from the server and rebuilds all three image lists in
        /// descriptor order, one icon per descriptor. Each icon is the server's custom icon when
        /// HasCustomImage is set and the icon can be fetched, and the embedded icon otherwise.
        /// Image index i therefore matches state i only when descriptor i describes state i.
        /// </summary>
        public void LoadStateDescriptors()
        {
            try
            {
                this.Log("LoadStateDescriptors");
                this._stateDescriptors = PresenceDir.StateDescriptors;
                _stateImagesSmall.Images.Clear();
                _stateImagesMedium.Images.Clear();
                _stateImagesLarge.Images.Clear();

                // load any custom icons
                System.Drawing.Icon ico;
                System.Collections.Hashtable iconData = new System.Collections.Hashtable();
                for (int i = 0; i <= this._stateDescriptors.Length - 1; i++)
                {
                    ico = null;
                    if (_stateDescriptors[i].HasCustomImage)
                    {
                        ico = GetCustomIcon(_stateDescriptors[i].State);
                    }
                    if (ico == null)
                    {
                        string s = Enum.GetName(typeof(PresenceCommon.PresenceStates), this._stateDescriptors[i].State);
                        ico = new System.Drawing.Icon(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PresenceClient." + s + _version + ".ico"));
                    }
                    _stateImagesSmall.Images.Add(ico);
                    _stateImagesMedium.Images.Add(ico);
                    _stateImagesLarge.Images.Add(ico);
                    // A state listed twice makes Hashtable.Add throw; the catch logs it, and the
                    // lists stay as far as they were filled.
                    iconData.Add(_stateDescriptors[i].State, ico);
                }

                // 3.25.2008  Add list of state icons to aid database
                _StateIcons = new System.Collections.ArrayList();
                // Walks every enum value, so _StateIcons has a slot for each state even when the
                // server describes fewer.
                var states = (PresenceCommon.PresenceStates[])Enum.GetValues(typeof(PresenceCommon.PresenceStates));
                foreach (var state in states)
                {
                    // Use custom icon or default
                    if (iconData.ContainsKey(state))
                    {
                        _StateIcons.Add(iconData[state]);
                    }
                    else
                    {
                        _StateIcons.Add(null);
                    }
                }

                if (_stateDescriptors == null)
                {
                    this.Log("LoadStateDescriptors List is NULL");
                }
                else
                {
                    this.Log("LoadStateDescriptors Count = " + this._stateDescriptors.Length.ToString());
                }
            }
            catch (Exception exception)
            {
                Log("LoadStateDescriptors Error: " + exception.Message);
            }
        }

        /// <summary>
        /// Rewires the host control after the descriptors change. When the Control that owns the
        /// host item needs Invoke, the method reruns itself on the UI thread. A status bar panel
        /// resolves to its parent and a status label to its current strip. A split button is not a
        /// Control, so c stays null and the work runs on the calling thread. Errors are swallowed
        /// without a log.
        /// </summary>
        private void LoadUIControl()
        {
            try
            {
                if (controlType != UI_CONTROL_TYPE.None)
                {
                    System.Windows.Forms.Control c = null;
                    if (this._UI_Control is System.Windows.Forms.Control)
                    {
                        c = (System.Windows.Forms.Control)this._UI_Control;
                    }
                    else if (controlType == PresenceClient.UI_CONTROL_TYPE.StatusBarPanel)
                    {
                        c = ((System.Windows.Forms.StatusBarPanel)this._UI_Control).Parent;
                    }
                    else if (controlType == PresenceClient.UI_CONTROL_TYPE.ToolStripStatusLabel)
                    {
                        c = ((System.Windows.Forms.ToolStripStatusLabel)this._UI_Control).GetCurrentParent();
                    }
                    if (c != null)
                    {
                        if (c.InvokeRequired)
                        {
                            c.Invoke(new VoidDelegate(this.LoadUIControl));
                            return;
                        }
                    }

                    this.Log("LoadUIControl");
                    // Old handlers are removed first so that each one is attached only once.
                    this.RemoveUI_Handlers();
                    if (controlType == PresenceClient.UI_CONTROL_TYPE.StatusBarPanel)
                    {
                        ((System.Windows.Forms.StatusBarPanel)this._UI_Control).Parent.PanelClick += new System.Windows.Forms.StatusBarPanelClickEventHandler(this.StatusBarPanelClickEventHandler);
                    }
                    else if (controlType == PresenceClient.UI_CONTROL_TYPE.ToolStripSplitButton)
                    {
                        ((System.Windows.Forms.ToolStripSplitButton)_UI_Control).Tag = new TorvoTix.Controls.ImageWiper((System.Windows.Forms.ToolStripSplitButton)_UI_Control);
                        dropDown = ((System.Windows.Forms.ToolStripSplitButton)this._UI_Control).DropDown;
                        this.CreateDropDown();
                    }
                    else if (controlType == PresenceClient.UI_CONTROL_TYPE.ToolStripStatusLabel)
                    {
                        CreateContextMenu();
                        ((System.Windows.Forms.ToolStripStatusLabel)this._UI_Control).MouseDown += new System.Windows.Forms.MouseEventHandler(this.ToolStripStatusLabelMouseDownEventHandler);
                    }
                    this.SetStatusText();
                }
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Writes to the logger while it exists and raises LogEvent. After BeginShutdown closes the
        /// logger, only the event receives the text. Exceptions are dropped, so logging never
        /// throws into the caller.
        /// </summary>
        internal void Log(string s)
        {
            try
            {
                if (this.myLogger != null)
                {
                    this.myLogger.Log(s);
                }
                if (LogEventEvent != null)
                {
                    LogEventEvent(s);
                }
            }
            catch (Exception exception)
            {

            }
        }

        /// <summary>
        /// Text for a state: the localized string named after the state, or "PresenceUnknown" for
        /// any other value. It is then replaced by the Text of descriptor (int)state when the cache
        /// has that index and the text is not empty. After an error, the text found so far is
        /// returned.
        /// </summary>
        public string PresenceStateString(PresenceCommon.PresenceStates state)
        {
            string text = string.Empty;
            try
            {
                switch (state)
                {
                    case PresenceCommon.PresenceStates.PresenceBusinessTravel:
                        text = Constants.Strings.GetString("PresenceBusinessTravel");
                        break;

                    case PresenceCommon.PresenceStates.PresenceGoneForTheDay:
                        text = Constants.Strings.GetString("PresenceGoneForTheDay");
                        break;

                    case PresenceCommon.PresenceStates.PresenceInMeeting:
                        text = Constants.Strings.GetString("PresenceInMeeting");
                        break;

                    case PresenceCommon.PresenceStates.PresenceInTheOffice:
                        text = Constants.Strings.GetString("PresenceInTheOffice");
                        break;

                    case PresenceCommon.PresenceStates.PresenceOnVacation:
                        text = Constants.Strings.GetString("PresenceOnVacation");
                        break;

                    case PresenceCommon.PresenceStates.PresenceOutOfOffice:
                        text = Constants.Strings.GetString("PresenceOutOfOffice");
                        break;

                    case PresenceCommon.PresenceStates.PresenceOutToLunch:
                        text = Constants.Strings.GetString("PresenceOutToLunch");
                        break;

                    case PresenceCommon.PresenceStates.PresenceSick:
                        text = Constants.Strings.GetString("PresenceSick");
                        break;

                    case PresenceCommon.PresenceStates.PresenceUserDefined1:
                        text = Constants.Strings.GetString("PresenceUserDefined1");
                        break;

                    case PresenceCommon.PresenceStates.PresenceUserDefined2:
                        text = Constants.Strings.GetString("PresenceUserDefined2");
                        break;

                    case PresenceCommon.PresenceStates.PresenceUserDefined3:
                        text = Constants.Strings.GetString("PresenceUserDefined3");
                        break;

                    case PresenceCommon.PresenceStates.PresenceUserDefined4:
                        text = Constants.Strings.GetString("PresenceUserDefined4");
                        break;

                    case PresenceCommon.PresenceStates.PresenceUnavailable:
                        text = Constants.Strings.GetString("PresenceUnavailable");
                        break;

                    default:
                        text = Constants.Strings.GetString("PresenceUnknown");
                        break;
                }
                if (this._stateDescriptors != null)
                {
                    int num = (int)state;
                    if (num < this._stateDescriptors.Length && !string.IsNullOrEmpty(this._stateDescriptors[num].Text))
                    {
                        text = this._stateDescriptors[num].Text;
                    }
                }
            }
            catch (Exception exception)
            {
                Log("PresenceStateString: " + exception.Message);
            }
            return text;
        }

        /// <summary>
        /// Detaches whatever the UI_Control setter or LoadUIControl attached for the current
        /// control type. A freshly created delegate equals the one added, since delegate equality
        /// compares target and method, so -= removes it. For a split button, every menu item's
        /// click handler and the drop-down's Opening handler are removed.
        /// </summary>
        private void RemoveUI_Handlers()
        {
            try
            {
                if (this.UI_Control != null)
                {
                    switch (controlType)
                    {
                        case PresenceClient.UI_CONTROL_TYPE.StatusBarPanel:
                            ((System.Windows.Forms.StatusBarPanel)this._UI_Control).Parent.PanelClick -= new System.Windows.Forms.StatusBarPanelClickEventHandler(this.StatusBarPanelClickEventHandler);
                            return;

                        case PresenceClient.UI_CONTROL_TYPE.ToolStripSplitButton:
                            if (dropDown != null)
                            {
                                if (dropDown.Items != null)
                                {
                                    foreach (object childControl in dropDown.Items)
                                    {
                                        if (childControl is System.Windows.Forms.ToolStripMenuItem)
                                        {
                                            ((System.Windows.Forms.ToolStripMenuItem)childControl).Click -= new System.EventHandler(this.dropDownItemsClick);
                                        }
                                    }
                                }
                                dropDown.Opening -= new System.ComponentModel.CancelEventHandler(this.dropDownOpening);
                                return;
                            }

                            break;

                        case PresenceClient.UI_CONTROL_TYPE.ToolStripStatusLabel:
                            ((System.Windows.Forms.ToolStripStatusLabel)this._UI_Control).MouseDown -= new System.Windows.Forms.MouseEventHandler(this.ToolStripStatusLabelMouseDownEventHandler);
                            break;

                        default:
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                Log("RemoveUI_Handlers: " + exception.Message);
            }
        }

        /// <summary>
        /// Fetches the current user again by UniqueID; after an error the previous object is
        /// returned.
        /// </summary>
        public PresenceCommon.PresenceContactItem RefreshCurrentUser()
        {
            try
            {
                _currentUser = PresenceDir.GetContact(_currentUser.UniqueID);
            }
            catch (Exception ex)
            {
                this.Log("RefreshCurrentUser Error: " + ex.Message);
            }
            return this._currentUser;
        }

        public void ResetPresence(string userID)
        {
            try
            {
                this.Log("PresenceClient.ResetPresence for ID " + userID);
                this.PresenceDir.ResetContact(userID);
            }
            catch (Exception ex)
            {
                this.Log("ResetPresence: " + ex.Message);
            }
        }

        public void SetCustomIcon(PresenceCommon.PresenceStates state, System.Drawing.Icon ico)
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            try
            {
                this.Log("PresenceClient.SetCustomIcon for " + state.ToString());
                ico.Save(stream);
                PresenceDir.SetCustomIcon(state, stream.GetBuffer());
            }
            catch (Exception ex)
            {
                this.Log("SetCustomIcon Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Null or empty descriptor arrays are only logged. Any other array is sent to the server
        /// and then reloaded locally, which rebuilds the images.
        /// </summary>
        public void SetStateDescriptors(PresenceCommon.PresenceStateDescriptor[] details)
        {
            try
            {
                if (null == details)
                {
                    this.Log("PresenceClient.SetStateDescriptors value is NULL!");
                }
                else
                {
                    this.Log("PresenceClient.SetStateDescriptors count = " + details.Length.ToString());
                    if (details.Length == 0)
                    {
                        this.Log("PresenceClient.SetStateDescriptors list is empty!");
                    }
                    else
                    {
                        PresenceDir.StateDescriptors = details;
                        LoadStateDescriptors();
                    }
                }
            }
            catch (Exception ex)
            {
                this.Log("SetStateDescriptors Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Redraws the host control for the current user, and does nothing until there is both a
        /// control type and a user ID. Each branch hands itself to the UI thread with Invoke when
        /// needed and leaves, so the invoked call does the drawing.
        /// </summary>
        private void SetStatusText()
        {
            try
            {
                if (controlType != UI_CONTROL_TYPE.None &&
                    !string.IsNullOrEmpty(_currentUser.UniqueID))
                {
                    PresenceCommon.PresenceContactItem user = this._currentUser;
                    switch (controlType)
                    {
                        case PresenceClient.UI_CONTROL_TYPE.StatusBarPanel:
                            {
                                // Unknown shows no text on the panel or the label, whereas the
                                // split button always shows a state name.
                                if (user.PresenceStatus != PresenceCommon.PresenceStates.PresenceUnknown)
                                {
                                    StatusText = PresenceStateString(user.PresenceStatus);
                                }
                                else
                                {
                                    StatusText = string.Empty;
                                }
                                // On the UI thread the panel gets the text, an icon made from the
                                // small image through GetHicon, and the tooltip.
                                if (((System.Windows.Forms.StatusBarPanel)_UI_Control).Parent.InvokeRequired)
                                {
                                    ((System.Windows.Forms.StatusBarPanel)_UI_Control).Parent.Invoke(new VoidDelegate(this.SetStatusText), new object[] { });
                                    return;
                                }
                                ((System.Windows.Forms.StatusBarPanel)_UI_Control).Text = StatusText;
                                ((System.Windows.Forms.StatusBarPanel)_UI_Control).Icon = System.Drawing.Icon.FromHandle(((System.Drawing.Bitmap)(this._stateImagesSmall.Images[(int)user.PresenceStatus])).GetHicon());
                                ((System.Windows.Forms.StatusBarPanel)_UI_Control).ToolTipText = this.GetToolTipText(user);
                                break;
                            }
                        case PresenceClient.UI_CONTROL_TYPE.ToolStripSplitButton:
                            {
                                StatusText = PresenceStateString(user.PresenceStatus);
                                // The return line is added only while the return time for the
                                // status is still ahead of now.
                                if (DateTime.Compare(user.GetPresenceReturnTime(user.PresenceStatus), DateTime.Now) > 0)
                                {
                                    StatusText = StatusText + "\r\n" + string.Format(Constants.Strings.GetString("PresenceReturn"), Microsoft.VisualBasic.Strings.Format(user.GetPresenceReturnTime(user.PresenceStatus), "g"));
                                }
                                if (this.dropDown.InvokeRequired)
                                {
                                    this.dropDown.Invoke(new VoidDelegate(this.SetStatusText), new object[] { });
                                    return;
                                }
                                ((System.Windows.Forms.ToolStripSplitButton)_UI_Control).ToolTipText = this.GetToolTipText(user);
                                // 8.13.2008 If the owning form has no context menu, use large image
                                if (((System.Windows.Forms.ToolStripSplitButton)_UI_Control).Owner.FindForm().ContextMenuStrip == null)
                                {
                                    ((System.Windows.Forms.ToolStripSplitButton)this._UI_Control).Image = this._stateImagesLarge.Images[(int)user.PresenceStatus];
                                }
                                else
                                {
                                    // Follows the IconSize rule: 0 is small, 1 is medium and
                                    // anything else is large.
                                    switch (this._iconSize)
                                    {
                                        case 0:
                                            {
                                                ((System.Windows.Forms.ToolStripSplitButton)this._UI_Control).Image = this._stateImagesSmall.Images[(int)user.PresenceStatus];
                                                break;
                                            }
                                        case 1:
                                            {
                                                ((System.Windows.Forms.ToolStripSplitButton)this._UI_Control).Image = this._stateImagesMedium.Images[(int)user.PresenceStatus];
                                                break;
                                            }
                                        default:
                                            {
                                                ((System.Windows.Forms.ToolStripSplitButton)this._UI_Control).Image = this._stateImagesLarge.Images[(int)user.PresenceStatus];
                                                break;
                                            }
                                    }
                                }
                                if (user.PresenceStatus != PresenceCommon.PresenceStates.PresenceUnknown)
                                {
                                    // Selects the drop-down item at the state's number, so item
                                    // positions are read as state numbers.
                                    this.dropDown.Items[(int)user.PresenceStatus].Select();
                                }
                                break;
                            }
                        case PresenceClient.UI_CONTROL_TYPE.ToolStripStatusLabel:
                            if (user.PresenceStatus != PresenceCommon.PresenceStates.PresenceUnknown)
                            {
                                StatusText = PresenceStateString(user.PresenceStatus);
                            }
                            else
                            {
                                StatusText = string.Empty;
                            }
                            // Invokes through the context menu; this branch leaves with break,
                            // which has the same effect as the return in the others.
                            if (this._contextMenu.InvokeRequired)
                            {
                                this._contextMenu.Invoke(new VoidDelegate(this.SetStatusText), new object[] { });
                                break;
                            }
                            ((System.Windows.Forms.ToolStripStatusLabel)_UI_Control).Text = StatusText;
                            ((System.Windows.Forms.ToolStripStatusLabel)_UI_Control).Image = (System.Drawing.Image)this._stateImagesSmall.Images[(int)user.PresenceStatus];
                            ((System.Windows.Forms.ToolStripStatusLabel)_UI_Control).ToolTipText = this.GetToolTipText(user);
                            if (user.PresenceStatus != PresenceCommon.PresenceStates.PresenceUnknown)
                            {
                                this._contextMenu.Items[(int)user.PresenceStatus].Select();
                            }
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                Log("SetStatusText Error: " + exception.Message);
                Log(exception.StackTrace);
            }
        }

        /// <summary>
        /// Shows the state editor modally over the server's descriptors, and DialogClosed fires
        /// whatever the result. On OK, every descriptor with a custom image first sends its icon to
        /// the server. The descriptors are then stored and reloaded so the new icons and labels
        /// take effect.
        /// </summary>
        private System.Windows.Forms.DialogResult ShowEditStatesForm()
        {
            System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.Cancel;
            try
            {
                frmEditStates form = new frmEditStates(this, this.GetStateDescriptors());
                result = form.ShowDialog();
                DialogClosed();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    PresenceCommon.PresenceStateDescriptor[] details = form.GetDescriptors();
                    {
                        for (int i = 0; i <= details.Length - 1; i++)
                        {
                            if (details[i].HasCustomImage)
                            {
                                System.Drawing.Icon ico = form.GetImage(details[i].State);
                                if (ico != null)
                                {
                                    System.IO.MemoryStream stream = new System.IO.MemoryStream();
                                    ico.Save(stream);
                                    PresenceDir.SetCustomIcon(details[i].State,stream.GetBuffer());
                                }
                            }
                        }
                    }
                    PresenceDir.StateDescriptors = details;
                    LoadStateDescriptors();
                }
            }
            catch (Exception exception)
            {
                Log("ShowEditStates: " + exception.Message);
            }
            return result;
        }

        /// <summary>
        /// Shows the detail form modally for the current user, filled from the user's history
        /// lists. On OK, the chosen status is copied back, along with the contact method, location,
        /// return time and note for each state. The overall return time comes from the chosen
        /// status, or is MAX_DATE when the status is unknown, and the user is sent to the server.
        /// </summary>
        private void ShowPresenceDetailForm()
        {
            try
            {
                PresenceCommon.PresenceContactItem user = this._currentUser;
                frmPresenceDetail form = this.PresenceDetailForm;
                form.PresenceStatus = user.PresenceStatus;
                form.PresenceLocationHistory = user.PresenceLocationHistory;
                form.PresenceReturnTimeHistory = user.PresenceReturnTimeHistory;
                form.PresenceContactMethodHistory = user.PresenceContactMethodHistory;
                form.PresenceContactMethods = AggregateContactMethods(user);
                form.PresenceNoteHistory = user.PresenceNoteHistory;
                form.Init();

                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    user.PresenceStatus = form.PresenceStatus;
                    // Nine passes, for states 0 through 8; any state numbered higher keeps its old
                    // values.
                    for (int i = 0; i <= 8; i++)
                    {
                        user.SetPresenceContactMethod(form[(PresenceCommon.PresenceStates)i]);
                        user.SetPresenceLocation((PresenceCommon.PresenceStates)i, form.get_PresenceLocation((PresenceCommon.PresenceStates)i));
                        user.SetPresenceReturnTime((PresenceCommon.PresenceStates)i, form.get_PresenceReturnTime((PresenceCommon.PresenceStates)i));
                        user.SetPresenceNote((PresenceCommon.PresenceStates)i, form.get_PresenceNote((PresenceCommon.PresenceStates)i));
                    }
                    if (user.PresenceStatus != PresenceCommon.PresenceStates.PresenceUnknown)
                    {
                        user.ReturnTime = user.GetPresenceReturnTime(user.PresenceStatus);
                    }
                    else
                    {
                        user.ReturnTime = PresenceCommon.PresenceConstants.MAX_DATE;
                    }
                    PresenceDir.UpdateContact(user);
                }
                // Raised for both OK and Cancel.
                DialogClosed();
            }
            catch (Exception exception)
            {
                Log("ShowPresenceDetailForm: " + exception.Message);
            }
        }

        // 1.23.2008 Add for ci interface
        private System.Windows.Forms.DialogResult ShowFuturePresenceForm (string userID, PresenceCommon.PresenceScheduleItem item, bool autoSave)
        {
            System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.Cancel;
            try
            {
                // An editor already open for an equal item is brought to the front instead of
                // opening a second one; that path returns OK.
                foreach (frmSetFuturePresence childForm in this._childForms)
                {
                    if (childForm.Tag != null)
                    {
                        if (item.Equals(childForm.Tag))
                        {
                            childForm.Show();
                            childForm.BringToFront();
                            return (System.Windows.Forms.DialogResult.OK);
                        }
                    }
                }

                // A new modeless editor, tracked in _childForms and closed through
                // OnEditFutureFormClosed. On this path result stays Cancel; the outcome arrives
                // when the form closes.
                PresenceCommon.PresenceContactItem user = (PresenceCommon.PresenceContactItem)this._presenceContacts[userID];
                frmSetFuturePresence form = new frmSetFuturePresence(this, user);

                if (item.Equals(user.CurrentDetails))
                {
                    form.IsCurrent = true;
                }
                form.CurrentScheduleItem = item;

                form.PresenceStatus = item.Status;
                form.PresenceTitle = item.Title;
                form.PresenceLocationHistory = user.PresenceLocationHistory;
                form.PresenceStartTime = item.StartTime;
                form.PresenceReturnTime = item.ReturnTime;
                form.PresenceContactMethodHistory = user.PresenceContactMethodHistory;
                form.PresenceContactMethods = AggregateContactMethods(user);
                form.PresenceContactMethod = item.ContactMethod;
                form.PresenceForwardMode = item.ForwardMode;
                form.PresenceNote = item.Note;
                form.PresenceUniqueID = item.UniqueID;
                form.PresenceEndApplyStatus = item.EndApplyStatus;
                form.PresenceEndContactMethod = item.EndContactMethod;
                form.PresenceEndForwardMode = item.EndForwardMode;
                form.PresenceEndStatus = item.EndStatus;
                form.Text = string.Format(Constants.Strings.GetString("PresenceSetFuturePresenceFor"), user.Name);
                form.Init();
                // The location is set after Init, and only when the item has one.
                if (!string.IsNullOrEmpty(item.Location))
                {
                    form.PresenceLocation = item.Location;
                }
                // Tag holds the item itself: the search above matches on it, and the close handler
                // writes into this same object.
                form.Tag = item;
                form.AutoSave = autoSave;

                form.Show();
                form.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnEditFutureFormClosed);
                this._childForms.Add(form);
            }
            catch (Exception exception)
            {
                Log("ShowFuturePresenceForm: " + exception.Message);
            }
            return result;
        }

        // 8.4.2008 Get Voice MailInformation
        private bool ShowFuturePresenceListForm(string userID, ElriNia.IVoiceMail ivm)
        {
            // Shows the events list for a contact, reusing the open list for that UniqueID.
            // Returns false for an unknown ID or an error, and true otherwise.
            try
            {
                PresenceCommon.PresenceContactItem user = (PresenceCommon.PresenceContactItem)this._presenceContacts[userID];
                if (user == null)
                {
                    return false;
                }

                frmListPresence listPresence = null;
                foreach (frmListPresence curList in this._listForms)
                {
                    if (curList.PresenceItemID.Equals(user.UniqueID))
                    {
                        listPresence = curList;
                        break;
                    }
                }

                if (listPresence == null)
                {
                    // A new list gets the voice-mail object only when it is created; a reused list
                    // keeps the one it already has.
                    listPresence = new frmListPresence(this, user.UniqueID);
                    // 8.4.2008 Get Voice MailInformation
                    listPresence.IVM = ivm;
                    _listForms.Add(listPresence);
                    listPresence.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnListFormClosed);
                }
                // Show then BringToFront, so a hidden or covered list comes forward.
                listPresence.Show();
                listPresence.BringToFront();

            }
            catch (Exception exception)
            {
                Log("ShowFuturePresenceListForm: " + exception.Message);
                return (false);
            }

            return (true);
        }

        // 8.7.2008 Get Vm Infomation
        private System.Windows.Forms.DialogResult ShowSetFuturePresenceForm (string userID, PresenceCommon.PresenceStates state, ElriNia.IVoiceMail ivm)
        {
            System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.Cancel;
            try
            {
                // Opens a modeless editor for a new future presence. The start defaults to the
                // next whole hour and the return to one hour after that: at 14:37 the start is
                // 15:00 and the return 16:00. DialogClosed fires right after the form is shown,
                // the result is always Cancel, and saving happens in OnSetFutureFormClosed.
                PresenceCommon.PresenceContactItem user = (PresenceCommon.PresenceContactItem)this._presenceContacts[userID];
                frmSetFuturePresence form = new frmSetFuturePresence(this, user);
                if (state == PresenceCommon.PresenceStates.PresenceUnknown)
                {
                    form.PresenceStatus = user.PresenceStatus;
                }
                else
                {
                    form.PresenceStatus = state;
                }
                form.PresenceLocationHistory = user.PresenceLocationHistory;
                DateTime start = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0);
                start = start.Add(System.TimeSpan.FromHours(1));
                DateTime returnTime = start.Add(System.TimeSpan.FromHours(1));
                form.PresenceReturnTime = returnTime;
                form.PresenceStartTime = start;
                form.PresenceContactMethodHistory = user.PresenceContactMethodHistory;
                form.PresenceContactMethods = AggregateContactMethods(user);
                // The note comes from the contact's current status, not from the state passed in.
                form.PresenceNote = user.GetPresenceNote(user.PresenceStatus);
                form.Text = string.Format(Constants.Strings.GetString("PresenceSetFuturePresenceFor"), user.Name);
                form.IVM = ivm;
                form.Init();
                form.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnSetFutureFormClosed);
                form.Show();
                DialogClosed();
            }
            catch (Exception exception)
            {
                Log("ShowSetPresenceForm: " + exception.Message);
            }
            return result;
        }

        // 8.7.2008 Added To Accept Vm Information For Client: Pass null if not available
        private System.Windows.Forms.DialogResult ShowSetPresenceForm(string userID, PresenceCommon.PresenceStates state, ElriNia.IVoiceMail ivm)
        {
            // Shows the set-presence form modally. On OK its fields become a schedule item that
            // SetPresence(item, true) applies at once, and the voice-mail greeting for the status
            // is stored. The contact is then sent to the server, using the two-argument
            // UpdateContact when a voice-mail object was given. The form is disposed on every path
            // that reaches the end.
            System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.Cancel;
            try
            {
                frmSetPresence form = new frmSetPresence(this);
                form.UserID = userID;
                // 8.7.2008 Provide Vm Info To Form If Available - Form May Handle Null
                form.IVM = ivm;
                form.PresenceStatus = state;
                result = form.ShowDialog();
                DialogClosed();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    PresenceCommon.PresenceContactItem user = form.User;
                    PresenceCommon.PresenceScheduleItem item = new PresenceCommon.PresenceScheduleItem();
                    item.Status = form.PresenceStatus;
                    item.ForwardMode = form.PresenceForwardMode;
                    // A contact method is kept only when calls are forwarded, either always or
                    // during meetings only.
                    if (item.ForwardMode == PresenceCommon.PresenceForwardMode.ForwardAll ||
                        item.ForwardMode == PresenceCommon.PresenceForwardMode.ForwardDuringMeetingsOnly)
                    {
                        item.ContactMethod = form.PresenceContactMethod;
                    }
                    item.Location = form.PresenceLocation;
                    item.ReturnTime = form.PresenceReturnTime;
                    item.Note = form.PresenceNote;
                    item.Title = form.PresenceTitle;
                    this.Log(string.Format("PresenceClient.SetPresence for {0} to {1}", user.Name.ToString(), item));

                    user.SetPresence(item, true);
                    // 4.15.2009 Add Correct Greeting To Contact Item
                    user.SetVmGreeting(form.PresenceStatus, form.CurrentVmGreeting);

                    // 8.7.2008 Call Appropriate Overload
                    if (ivm == null)
                    {
                        PresenceDir.UpdateContact(user);
                    }
                    else
                    {
                        PresenceDir.UpdateContact(user, true);
                    }
                }
                form.Dispose();
            }
            catch (Exception exception)
            {
                Log("ShowSetPresenceForm: " + exception.Message);
            }
            return result;
        }

        /// <summary>
        /// Forwards the contact to the server; an error is only logged.
        /// </summary>
        public bool UpdateContact(PresenceCommon.PresenceContactItem item)
        {
            bool result = false;
            try
            {
                PresenceDir.UpdateContact(item);
            }
            catch (Exception exception)
            {
                Log("UpdateContact: " + exception.Message);
            }
            return result;
        }

        /// <summary>
        /// Passes ID to the server's VmConnected, just as VmConnectionEnded does for its own call;
        /// errors are only logged.
        /// </summary>
        public bool VmConnected(string ID)
        {
            bool result = false;
            try
            {
                PresenceDir.VmConnected(ID);
            }
            catch (Exception exception)
            {
                Log("VmConnected: " + exception.Message);
            }
            return result;
        }

        public bool VmConnectionEnded(string ID)
        {
            bool result = false;
            try
            {
                PresenceDir.VmConnectionEnded(ID);
            }
            catch (Exception exception)
            {
                Log("VmConnectionEnded: " + exception.Message);
            }
            return result;
        }

        #region Shutdown

        /// <summary>
        /// Runs once, guarded by shuttingDown. It calls RemoveHandlers, unregisters the channel,
        /// waits for main to finish, raises ShutdownEvent, closes the logger and clears the ready
        /// flag.
        /// </summary>
        public void BeginShutdown()
        {
            try
            {
                if (!this.shuttingDown)
                {
                    this.shuttingDown = true;

                    this.RemoveHandlers();
                    try
                    {
                        System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(this.PresenceChannel);
                    }
                    catch (Exception ex)
                    {
                    }

                    // Blocks until main has returned. main itself calls Shutdown on failure, which
                    // is why this work goes through BeginInvoke: run inline, main would wait on
                    // its own completion.
                    this.mainAsyncInvoker.EndInvoke(this.mainAsyncResult);

                    if (ShutdownEventEvent != null)
                    {
                        ShutdownEventEvent();
                    }

                    // From here on, Log only raises LogEvent, because myLogger is null.
                    this.myLogger.Close();
                    this.myLogger = null;

                    _ready = false;
                }
            }
            catch (Exception exception)
            {
                Log("BeginShutdown: " + exception.Message);
            }
        }

        /// <summary>
        /// Starts BeginShutdown on a pool thread and returns at once, so main can call it without
        /// waiting on itself.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                this.shutdownAsyncInvoker = new shutdownDelegate(this.BeginShutdown);
                this.shutdownAsyncResult = this.shutdownAsyncInvoker.BeginInvoke(null, null);
            }
            catch (Exception ex)
            {
                this.Log("Shutdown: " + ex.Message);
            }
        }
        private void ShutdownUIwithMessage(string text)
        {
            try
            {
                this.ShutdownUIwithMessage(text, string.Empty);
            }
            catch (Exception ex)
            {
                this.Log("ShutdownUIwithMessage: " + ex.Message);
            }
        }

        /// <summary>
        /// Asks the server to send PRESENCE_CLIENT_SHUTDOWN, with the text first and the caption
        /// second.
        /// </summary>
        private void ShutdownUIwithMessage(string text, string caption)
        {
            try
            {
                System.Collections.Specialized.StringCollection param = new System.Collections.Specialized.StringCollection();
                param.Add(text);
                param.Add(caption);

                this.PresenceDir.SendPresenceClientEvent(PresenceCommon.PresenceSrvrGlu.PRESENCE_CLIENT_EVENTS.PRESENCE_CLIENT_SHUTDOWN, param);
            }
            catch (Exception ex)
            {
                this.Log("ShutdownUIwithMessage: " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Handles each timer tick. The timer is stopped for the check and started again at the
        /// end, even after an error, so checks never overlap. When the server now reports
        /// CriticalDelegate hooked for the current user but it was not before, _hooked is set and
        /// ReadyEvent is raised again. When it is not hooked, _hooked is cleared and Hook is
        /// called, every minute until the hook succeeds.
        /// </summary>
        private void CheckEventHook(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                tmrCheckEventHook.Stop();
                if (this.PresenceDir.EventIsHooked(this.CriticalDelegate, this.CurrentUserID))
                {
                    if (this._hooked == false)
                    {
                        this._hooked = true;
                        this.Log("PresenceClient.CheckEventHook: re-hooked");
                        if (ReadyEventEvent != null)
                        {
                            ReadyEventEvent();
                        }
                    }
                }
                else
                {
                    if (this._hooked == true)
                    {
                        this._hooked = false;
                        this.Log("PresenceClient.CheckEventHook: un-hooked");
                    }
                    Hook();
                }
            }
            catch (Exception ex)
            {
                Log("PresenceClient.CheckEventHook: " + ex.Message);
            }
            tmrCheckEventHook.Start();
        }

        /// <summary>
        /// A Tag of 0 or more is a state and opens the set-presence form for it; a Tag of -1 is the
        /// events-list item. The VB Operators and Conversions helpers compare and convert the boxed
        /// enum or int without a type mismatch.
        /// </summary>
        public void contextMenuItemsClick(object sender, System.EventArgs e)
        {
            try
            {
                PresenceCommon.PresenceStates state = PresenceCommon.PresenceStates.PresenceUnknown;
                PresenceCommon.PresenceContactItem user = this._currentUser;
                if (Operators.ConditionalCompareObjectGreaterEqual(((System.Windows.Forms.ToolStripMenuItem)sender).Tag, 0, false))
                {
                    state = (PresenceCommon.PresenceStates)Conversions.ToInteger(((System.Windows.Forms.ToolStripMenuItem)sender).Tag);
                    ShowSetPresenceForm(user.UniqueID, state, null);
                }
                else
                {
                    ShowFuturePresenceListForm(user.UniqueID, null);
                }
            }
            catch (Exception exception)
            {
                Log("contextMenuItemsClick: " + exception.Message);
            }
        }

        /// <summary>
        /// Highlights the item whose Tag equals the current status; nothing is selected while the
        /// status is unknown.
        /// </summary>
        public void contextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (this._currentUser.PresenceStatus != PresenceCommon.PresenceStates.PresenceUnknown)
                {
                    int loopTo = (this._contextMenu.Items.Count) - 1;
                    for (int i = 0; i <= loopTo; i++)
                    {
                        if (Operators.ConditionalCompareObjectEqual(_contextMenu.Items[i].Tag, this._currentUser.PresenceStatus, false))
                        {
                            _contextMenu.Items[i].Select();
                            break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log("contextMenuOpening: " + exception.Message);
            }
        }

        /// <summary>
        /// Same as contextMenuItemsClick, but for the split button's drop-down.
        /// </summary>
        public void dropDownItemsClick(object sender, System.EventArgs e)
        {
            try
            {
                PresenceCommon.PresenceStates state = PresenceCommon.PresenceStates.PresenceUnknown;
                PresenceCommon.PresenceContactItem user = this._currentUser;
                if (Operators.ConditionalCompareObjectGreaterEqual(((System.Windows.Forms.ToolStripMenuItem)sender).Tag, 0, false))
                {
                    state = (PresenceCommon.PresenceStates)Conversions.ToInteger(((System.Windows.Forms.ToolStripMenuItem)sender).Tag);
                    ShowSetPresenceForm(user.UniqueID, state, null);
                }
                else
                {
                    ShowFuturePresenceListForm(user.UniqueID, null);
                }
            }
            catch (Exception exception)
            {
                Log("dropDownItemsClick: " + exception.Message);
            }
        }

        /// <summary>
        /// Same as contextMenuOpening, but for the drop-down.
        /// </summary>
        public void dropDownOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (this._currentUser.PresenceStatus != PresenceCommon.PresenceStates.PresenceUnknown)
                {
                    int loopTo = (this.dropDown.Items.Count) - 1;
                    for (int i = 0; i <= loopTo; i++)
                    {
                        if (Operators.ConditionalCompareObjectEqual(dropDown.Items[i].Tag, this._currentUser.PresenceStatus, false))
                        {
                            dropDown.Items[i].Select();
                            break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log("dropDownOpening: " + exception.Message);
            }
        }

        /// <summary>
        /// Close handler for the future editors, also called directly by EditForeignItem. The form
        /// is removed from _childForms. On OK its values are written into the Tag item in place.
        /// With AutoSave, the item is applied as the current presence when it equals
        /// CurrentDetails, or as a scheduled event otherwise, and is sent to the server. The open
        /// list for that contact is then reloaded. The handler is detached and the form disposed
        /// every time.
        /// </summary>
        private void OnEditFutureFormClosed(object source, System.Windows.Forms.FormClosedEventArgs e)
        {
            try
            {
                frmSetFuturePresence form = (frmSetFuturePresence)source;
                System.Windows.Forms.DialogResult result = form.DialogResult;

                if (this._childForms.Contains(form))
                {
                    this._childForms.Remove(form);
                }

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    PresenceCommon.PresenceContactItem user = form.PresenceUser;

                    PresenceCommon.PresenceScheduleItem item = (PresenceCommon.PresenceScheduleItem)form.Tag;
                    item.Status = form.PresenceStatus;
                    item.ContactMethod = form.PresenceContactMethod;
                    item.ForwardMode = form.PresenceForwardMode;
                    item.Location = form.PresenceLocation;
                    item.ReturnTime = form.PresenceReturnTime;
                    item.Note = form.PresenceNote;
                    item.StartTime = form.PresenceStartTime;
                    item.Title = form.PresenceTitle;

                    item.EndApplyStatus = form.PresenceEndApplyStatus;
                    item.EndContactMethod = form.PresenceEndContactMethod;
                    item.EndForwardMode = form.PresenceEndForwardMode;
                    item.EndStatus = form.PresenceEndStatus;

                    // 4.15.2009 Set Greetingname
                    item.Greeting = form.VmForwardGreeting;
                    item.EndGreeting = form.VmEndGreeting;

                    if (form.AutoSave)
                    {
                        if (item.Equals (user.CurrentDetails))
                        {
                            this.Log(string.Format("PresenceClient.UpdateCurrentPresence for {0} to {1}", user.Name.ToString(), item));
                            user.SetPresence(item);
                        }
                        else
                        {
                            this.Log(string.Format("PresenceClient.UpdateFuturePresence for {0} to {1}", user.Name.ToString(), item));
                            user.UpdateScheduledEvent(item);
                        }
                        PresenceDir.UpdateContact(user);
                    }

                    foreach (frmListPresence listPresence in this._listForms)
                    {
                        if (listPresence.PresenceItemID.Equals(user.UniqueID))
                        {
                            listPresence.LoadGrid();
                            break;
                        }
                    }

                }
                form.FormClosed -= this.OnEditFutureFormClosed;
                form.Dispose();
            }
            catch (Exception exception)
            {
                Log("PresenceClient.OnEditFutureFormClosed Error: " + exception.Message);
            }
        }

        /// <summary>
        /// Disposes only forms that are still tracked, so a second call does nothing.
        /// </summary>
        private void OnListFormClosed(object source, System.Windows.Forms.FormClosedEventArgs e)
        {
            try
            {
                frmListPresence form = (frmListPresence)source;
                if (this._listForms.Contains(form))
                {
                    this._listForms.Remove(form);
                    form.FormClosed -= this.OnListFormClosed;
                    form.Dispose();
                }
            }
            catch (Exception ex)
            {
                this.Log("PresenceClient.OnListFormClosed Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Close handler for ShowSetFuturePresenceForm; on OK it builds a new item. The end contact
        /// method is kept only for ForwardAll, while the start contact method also allows
        /// meetings-only forwarding.
        /// </summary>
        private void OnSetFutureFormClosed(object source, System.Windows.Forms.FormClosedEventArgs e)
        {
            try
            {
                frmSetFuturePresence form = (frmSetFuturePresence)source;
                System.Windows.Forms.DialogResult result = form.DialogResult;
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    PresenceCommon.PresenceContactItem user = form.PresenceUser;
                    PresenceCommon.PresenceScheduleItem item = new PresenceCommon.PresenceScheduleItem();
                    item.Status = form.PresenceStatus;
                    item.ForwardMode = form.PresenceForwardMode;
                    if (item.ForwardMode == PresenceCommon.PresenceForwardMode.ForwardAll ||
                        item.ForwardMode == PresenceCommon.PresenceForwardMode.ForwardDuringMeetingsOnly)
                    {
                        item.ContactMethod = form.PresenceContactMethod;
                    }
                    item.Location = form.PresenceLocation;
                    item.ReturnTime = form.PresenceReturnTime;
                    item.Note = form.PresenceNote;
                    item.StartTime = form.PresenceStartTime;
                    item.Title = form.PresenceTitle;
                    item.EndApplyStatus = form.PresenceEndApplyStatus;
                    item.EndForwardMode = form.PresenceEndForwardMode;
                    if (item.EndForwardMode == PresenceCommon.PresenceForwardMode.ForwardAll)
                    {
                        item.EndContactMethod = form.PresenceEndContactMethod;
                    }
                    item.EndStatus = form.PresenceEndStatus;

                    // 4.15.2009 Set Greetingname
                    item.Greeting = form.VmForwardGreeting;
                    item.EndGreeting = form.VmEndGreeting;

                    // A current return time later than the new start is pulled back to the start:
                    // returning at 17:00 with a 15:00 start gives 15:00, and CurrentDetails is
                    // updated to match.
                    if (DateTime.Compare(user.ReturnTime, item.StartTime) > 0)
                    {
                        this.Log(string.Format("ShowSetPresenceForm:  Adjust return time from {0} to {1}", user.ReturnTime, item.StartTime));
                        user.ReturnTime = item.StartTime;
                        if (user.CurrentDetails != null)
                        {
                            user.CurrentDetails.ReturnTime = user.ReturnTime;
                        }
                    }

                    // A start later than now is scheduled; any other start is applied at once.
                    if (DateTime.Compare(form.PresenceStartTime, DateTime.Now) > 0)
                    {
                        this.Log(string.Format("PresenceClient.SetFuturePresence for {0} to {1}", user.Name.ToString(), item));
                        user.UpdateScheduledEvent(item);
                    }
                    else
                    {
                        this.Log(string.Format("PresenceClient.SetPresence for {0} to {1}", user.Name.ToString(), item));
                        user.SetPresence(item);
                    }
                    PresenceDir.UpdateContact(user);

                    foreach (frmListPresence listPresence in this._listForms)
                    {
                        if (listPresence.PresenceItemID.Equals(user.UniqueID))
                        {
                            listPresence.LoadGrid();
                            break;
                        }
                    }

                }
                form.FormClosed -= this.OnSetFutureFormClosed;
                form.Dispose();
            }
            catch (Exception ex)
            {
                this.Log("PresenceClient.OnSetFutureFormClosed Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Each tick copies one pixel column of NextPresenceImage into tempImage and shows it, so a
        /// 16-pixel-wide image changes over 16 ticks. After the last column, the next image is
        /// shown and becomes the current one.
        /// </summary>
        private void OnTimedEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                tmrAnimate.Stop();

                if (this.x < this.CurrentPresenceImage.Width)
                {
                    // 8.13.2008 Tempimage May Be Disposed (Prevent Exception)
                    try
                    {
                        // If tempImage has been disposed, the code inside this block throws; the
                        // empty catch skips the column copy and the tick carries on.
                        for (int i = 0; i <= this.tempImage.Height - 1; i++)
                        {
                            this.tempImage.SetPixel(x, i, this.NextPresenceImage.GetPixel(x, i));
                        }
                    }
                    catch { }
                    x++;

                    ((System.Windows.Forms.ToolStripSplitButton)_UI_Control).Image = (System.Drawing.Image)this.tempImage;
                    ((System.Windows.Forms.ToolStripSplitButton)_UI_Control).Owner.Refresh();
                    this.tmrAnimate.Start();
                }
                else
                {
                    this.tmrAnimate.Stop();
                    this.CurrentPresenceImage = this.NextPresenceImage;
                    ((System.Windows.Forms.ToolStripSplitButton)this._UI_Control).Image = (System.Drawing.Image)this.CurrentPresenceImage;
                }
            }
            catch (Exception exception)
            {
                Log("PresenceClient.OnTimedEvent: " + exception.Message);
            }
        }

        /// <summary>
        /// A right-click on this client's own panel opens the detail form; other panels on the same
        /// bar are ignored.
        /// </summary>
        public void StatusBarPanelClickEventHandler(object sender, System.Windows.Forms.StatusBarPanelClickEventArgs e)
        {
            try
            {
                if ((object)e.StatusBarPanel == this.UI_Control)
                {
                    if (e.Button == System.Windows.Forms.MouseButtons.Right)
                    {
                        ShowPresenceDetailForm();
                    }
                }
            }
            catch (Exception exception)
            {
                Log("StatusBarPanelClickEventHandler: " + exception.Message);
            }
        }

        public void ToolStripStatusLabelMouseDownEventHandler(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    // Shows the context menu on the label's owning strip at the event's location.
                    _contextMenu.Show(((System.Windows.Forms.ToolStripStatusLabel)_UI_Control).Owner, e.Location);
                }
            }
            catch (Exception exception)
            {
                Log("ToolStripStatusLabelMouseDownEventHandler: " + exception.Message);
            }
        }

        /// <summary>
        /// Releasing the right button opens the detail form.
        /// </summary>
        public void ToolStripStatusLabelMouseUpEventHandler(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    ShowPresenceDetailForm();
                }
            }
            catch (Exception exception)
            {
                Log("ToolStripStatusLabelMouseUpEventHandler: " + exception.Message);
            }
        }

        /// <summary>
        /// Handles events pushed by the server. ADD and REMOVE carry a contact ID string, UPDATE a
        /// contact item and MOBILEINFO mobile account data. DEFN reloads the descriptors and
        /// rebuilds the control, and DISPLAY only logs. The last three events are ignored, and any
        /// public event is raised after the table has changed.
        /// </summary>
        public void PresenceClientEventHandler(PresenceCommon.PresenceSrvrGlu.PRESENCE_CLIENT_EVENTS evt, object arg)
        {
            try
            {
                switch (evt)
                {
                    case PresenceCommon.PresenceSrvrGlu.PRESENCE_CLIENT_EVENTS.PRESENCE_CLIENT_ADD:
                        if (!this._presenceContacts.Contains(Conversions.ToString(arg)))
                        {
                            Log("PresenceClientEventHandler:  Add Contact " + arg.ToString ());
                            // The new contact is read from the server's list by its ID;
                            // ContactAddedEvent is raised even when the contact was already known.
                            this._presenceContacts.Add(Conversions.ToString(arg), PresenceDir.PresenceContactList[Conversions.ToString(arg)]);
                        }
                        if (ContactAddedEventEvent != null)
                        {
                            ContactAddedEventEvent(Conversions.ToString(arg));
                        }
                        break;

                    case PresenceCommon.PresenceSrvrGlu.PRESENCE_CLIENT_EVENTS.PRESENCE_CLIENT_DEFN:
                        Log("PresenceClientEventHandler:  Definitions Change ");
                        LoadStateDescriptors();
                        LoadUIControl();
                        break;

                    case PresenceCommon.PresenceSrvrGlu.PRESENCE_CLIENT_EVENTS.PRESENCE_CLIENT_DISPLAY:
                        Log(Conversions.ToString(arg));
                        break;

                    case PresenceCommon.PresenceSrvrGlu.PRESENCE_CLIENT_EVENTS.PRESENCE_CLIENT_MOBILEINFO:
                        Log("PresenceClientEventHandler:  Mobility Change ");
                        if (MobileInfoChangedEventEvent != null)
                        {
                            MobileInfoChangedEventEvent((PresenceCommon.MobileAccountData)arg);
                        }
                        break;

                    case PresenceCommon.PresenceSrvrGlu.PRESENCE_CLIENT_EVENTS.PRESENCE_CLIENT_REMOVE:
                        if (this._presenceContacts.Contains(Conversions.ToString(arg)))
                        {
                            this._presenceContacts.Remove(Conversions.ToString(arg));
                        }
                        Log("PresenceClientEventHandler:  Remove Contact " + arg.ToString());
                        if (ContactRemovedEventEvent != null)
                        {
                            ContactRemovedEventEvent(Conversions.ToString(arg));
                        }
                        break;

                    case PresenceCommon.PresenceSrvrGlu.PRESENCE_CLIENT_EVENTS.PRESENCE_CLIENT_UPDATE:
                        Log("PresenceClientEventHandler:  Update Contact " + arg.ToString());
                        if (this._presenceContacts.Contains(((PresenceCommon.PresenceContactItem)arg).UniqueID))
                        {
                            // A known contact is replaced by a Clone of the item, while an unknown
                            // one is stored as received.
                            this._presenceContacts[((PresenceCommon.PresenceContactItem)arg).UniqueID] = (PresenceCommon.PresenceContactItem)((PresenceCommon.PresenceContactItem)arg).Clone();
                        }
                        else
                        {
                            this._presenceContacts.Add(((PresenceCommon.PresenceContactItem)arg).UniqueID, (PresenceCommon.PresenceContactItem)arg);
                        }
                        // IDs are compared ordinally. The current user becomes the received item
                        // itself rather than the clone, and the display is redrawn.
                        if (string.Compare(((PresenceCommon.PresenceContactItem)arg).UniqueID, this._currentUser.UniqueID, StringComparison.Ordinal) == 0)
                        {
                            this._currentUser = (PresenceCommon.PresenceContactItem)arg;
                            this.SetStatusText();
                        }
                        if (ContactUpdatedEventEvent != null)
                        {
                            ContactUpdatedEventEvent((PresenceCommon.PresenceContactItem)arg);
                        }
                        break;

                    case PresenceCommon.PresenceSrvrGlu.PRESENCE_CLIENT_EVENTS.PRESENCE_CLIENT_UPDATE_PHASE2:
                        break;

                    case PresenceCommon.PresenceSrvrGlu.PRESENCE_CLIENT_EVENTS.PRESENCE_CLIENT_COMMAND_DATA:
                        break;

                    case PresenceCommon.PresenceSrvrGlu.PRESENCE_CLIENT_EVENTS.PRESENCE_CLIENT_SHUTDOWN:
                        break;

                }
            }
            catch (Exception exception)
            {
                Log("PresenceClientEventHandler: " + exception.Message);
                Log(exception.StackTrace);
            }
        }
    }
}
