/*
 * Connects a Windows Forms application to a remote presence server over .NET Remoting and shows
 * the current user's presence state in a status-bar panel, tool-strip split button, tool-strip
 * label or label. Construction loads the state icons and starts main on a worker thread. main
 * registers a TCP channel, gets a proxy to the server, pulls the contact table and state
 * descriptors, wires the UI control, then raises ReadyEvent. Server notifications arrive through
 * PresenceClientEventHandler, which keeps the shared contact Hashtable and current user in step
 * and raises the matching events. The presence dialogs write their results back through the proxy,
 * and Shutdown tears down on another thread once main has finished.
 */
namespace PresenceClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Ipc;
    using System.Runtime.Remoting.Channels.Tcp;
    using System.Runtime.Serialization.Formatters;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;
    using System.Timers;
    using System.Windows.Forms;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using Microsoft.Win32;
    using PresenceCommon;
    using static PresenceCommon.PresenceSrvrGlu;
    using TorvoTix.Controls;
    using TorvoTix.Directory;
    using TorvoTix.UdpEvent;
    using ElriNia;


    public partial class PresenceClient : MarshalByRefObject, PresenceCommon.IPresenceClient
    {
        /// <summary>
        /// The add and remove accessors are marked Synchronized, so as instance methods they lock
        /// this PresenceClient object while changing the backing delegate; the same holds for every
        /// custom event accessor in this class.
        /// </summary>
        public event ContactAddedEventEventHandler ContactAddedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ContactAddedEventEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ContactAddedEventEvent -= value; }
        }

        /// <summary>
        /// Handler type for ContactAddedEvent; it receives the string key under which the contact
        /// was added to the shared contact table.
        /// </summary>
        public delegate void ContactAddedEventEventHandler(string ID);

        public event ContactRemovedEventEventHandler ContactRemovedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ContactRemovedEventEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ContactRemovedEventEvent -= value; }
        }

        /// <summary>
        /// Handler type for ContactRemovedEvent; it receives the string key that was removed from
        /// the contact table, or that was absent from it.
        /// </summary>
        public delegate void ContactRemovedEventEventHandler(string ID);

        public event DialogClosedEventEventHandler DialogClosedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { DialogClosedEventEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { DialogClosedEventEvent -= value; }
        }

        /// <summary>
        /// Handler type for DialogClosedEvent, which DialogClosed raises after the presence dialogs
        /// are shown or closed.
        /// </summary>
        public delegate void DialogClosedEventEventHandler();

        public event MobileInfoChangedEventEventHandler MobileInfoChangedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { MobileInfoChangedEventEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { MobileInfoChangedEventEvent -= value; }
        }

        /// <summary>
        /// Handler type for MobileInfoChangedEvent; it receives the MobileAccountData sent with a
        /// MOBILITY_CHANGE notification.
        /// </summary>
        public delegate void MobileInfoChangedEventEventHandler(MobileAccountData info);

        /// <summary>
        /// Backing delegates for all events. ContactUpdated, Log, Ready and Shutdown use the
        /// PresenceCommon delegate types, so the public events and the explicit IPresenceClient
        /// events share one field and a single raise reaches subscribers of both.
        /// </summary>
        private ContactAddedEventEventHandler ContactAddedEventEvent;
        private ContactRemovedEventEventHandler ContactRemovedEventEvent;
        private PresenceCommon.PresenceContactEvent ContactUpdatedEventEvent;
        private DialogClosedEventEventHandler DialogClosedEventEvent;
        private PresenceCommon.PresenceTextEvent LogEventEvent;
        private MobileInfoChangedEventEventHandler MobileInfoChangedEventEvent;
        private PresenceCommon.PresenceVoidEvent ReadyEventEvent;
        private PresenceCommon.PresenceVoidEvent ShutdownEventEvent;

        /// <summary>
        /// APPLICATION_NAME names the default log subfolder, the default logger name and the
        /// message-box caption in Log; the other three constants locate the AllowMobileExt flag
        /// that LoadIniFile reads.
        /// </summary>
        internal const string APPLICATION_NAME = "PresenceClient";
        private const string CONFIG_FILE = "config.ini";
        private const string FEATURES_SECTION = "Features";
        private const string ALLOW_MOBILE = "AllowMobileExt";

        /// <summary>
        /// Set only by LoadIniFile from the Features section, so it stays false when config.ini is
        /// missing or unreadable.
        /// </summary>
        private bool _allowMobileExt = false;
        private string AppDirectory;
        /// <summary>
        /// Records which kind of object UI_Control holds; None makes SetStatusText and
        /// LoadUIControl do nothing.
        /// </summary>
        private UI_CONTROL_TYPE controlType = UI_CONTROL_TYPE.None;
        /// <summary>
        /// Starts as a fresh item; SetStatusText draws nothing while its UniqueID has length zero,
        /// so the display stays blank until CurrentUserID is set.
        /// </summary>
        private PresenceContactItem _currentUser = new PresenceContactItem();
        private ContextMenuStrip _contextMenu = null;
        /// <summary>
        /// Passed to the server's EventIsHooked check in CheckEventHook, together with
        /// CurrentUserID.
        /// </summary>
        private PresenceCommon.PresenceSrvrGlu.PresenceClientEventDelegate CriticalDelegate = null;
        /// <summary>
        /// CurrentPresenceImage, NextPresenceImage, tempImage and x hold the state of the
        /// column-by-column image wipe that OnTimedEvent performs; x is the next pixel column to
        /// copy.
        /// </summary>
        private Bitmap CurrentPresenceImage = null;
        private ToolStripDropDown dropDown = null;
        private PresenceCommon.PresenceSrvrGlu.GluEventWrapper eventWrapper = null;
        /// <summary>
        /// Holds the last result of the server hook check, so CheckEventHook logs and raises
        /// ReadyEvent only when that result changes.
        /// </summary>
        private bool _hooked = false;
        /// <summary>
        /// A value of 0 selects the small image list and 1 the medium list, and any other value
        /// selects the large list. IconSize applies only when the split button's form has a
        /// ContextMenuStrip.
        /// </summary>
        private int _iconSize = 0;
        /// <summary>
        /// The three image lists hold the same icons in the same positions; SetStatusText and the
        /// menus index them by the integer value of a PresenceStates.
        /// </summary>
        private ImageList _stateImagesLarge = null;
        private ImageList _stateImagesMedium = null;
        private ImageList _stateImagesSmall = null;
        /// <summary>
        /// The delegate and its IAsyncResult for the asynchronous call to main; BeginShutdown
        /// passes mainAsyncResult to EndInvoke to wait until main has ended.
        /// </summary>
        private mainDelegate mainAsyncInvoker = null;
        private IAsyncResult mainAsyncResult = null;
        private AppLogger.Logger myLogger = null;
        private Bitmap NextPresenceImage = null;
        /// <summary>
        /// The TCP channel registered by InitializeRemoting, through which the server can call back
        /// into this MarshalByRefObject; BeginShutdown unregisters it.
        /// </summary>
        private System.Runtime.Remoting.Channels.Tcp.TcpChannel PresenceChannel = null;
        /// <summary>
        /// Contacts keyed by UniqueID string. main takes them from the server and
        /// PresenceClientEventHandler keeps them current; the table is null until main has loaded
        /// it.
        /// </summary>
        private Hashtable _presenceContacts = null;
        /// <summary>
        /// A single detail form, created by every constructor and reused on each
        /// ShowPresenceDetailForm call.
        /// </summary>
        private frmPresenceDetail PresenceDetailForm;
        /// <summary>
        /// Remoting proxy to the server's PresenceGlue object. It is null until main connects and
        /// is set back to null when the first no_op probe fails.
        /// </summary>
        private PresenceCommon.PresenceSrvrGlu.IPresenceGlue PresenceDir;
        /// <summary>
        /// PresenceServer and remotePresencePort come from the constructor arguments;
        /// InitializeRemoting fills either one from the registry only while it is still empty.
        /// </summary>
        private string PresenceServer = string.Empty;
        private string AppName = APPLICATION_NAME;
        private string WorkingFolder = null;        // Location for debug file
        private bool _PresentingUI = false;
        /// <summary>
        /// main sets this true at the end, after raising ReadyEvent; BeginShutdown and a failed
        /// IsConnected probe set it false.
        /// </summary>
        private bool _ready = false;
        private string remotePresencePort = string.Empty;
        private Array savecmdargs;
        private shutdownDelegate shutdownAsyncInvoker;
        private IAsyncResult shutdownAsyncResult;
        /// <summary>
        /// Ensures BeginShutdown runs its teardown once; later calls skip it.
        /// </summary>
        private bool shuttingDown = false;
        /// <summary>
        /// The descriptors last loaded by LoadStateDescriptors; PresenceStateString looks up custom
        /// state text here by the state's integer value.
        /// </summary>
        private PresenceCommon.PresenceStateDescriptor[] _stateDescriptors = null;
        private string StatusText = string.Empty;
        private Bitmap tempImage = null;
        private System.Timers.Timer tmrAnimate = new System.Timers.Timer();
        /// <summary>
        /// The interval is 60000 ms, so CheckEventHook runs about once a minute after main starts
        /// the timer.
        /// </summary>
        private System.Timers.Timer tmrCheckEventHook = new System.Timers.Timer(60000d);
        private object _UI_Control = null;
        /// <summary>
        /// When non-empty, AggregateContactMethods appends this voicemail number to every contact's
        /// method list.
        /// </summary>
        private string _voiceMail = string.Empty;
        private int x;
        /// <summary>
        /// Open modeless future-presence editors. ShowFuturePresenceForm reshows one whose Tag
        /// equals the requested item, and OnEditFutureFormClosed removes a closed one.
        /// </summary>
        private List<frmSetFuturePresence> _childForms;
        /// <summary>
        /// Holds at most one open list form per contact UniqueID; ShowFuturePresenceListForm reuses
        /// it, and OnListFormClosed removes and disposes it.
        /// </summary>
        private List<frmListPresence> _listForms;
        /// <summary>
        /// Position i holds the icon for the i-th value of Enum.GetValues(PresenceStates), or null
        /// when no descriptor covers that state.
        /// </summary>
        private ArrayList _StateIcons = null;        // A parallel list of images for all state icons
        private List<string> _greetingNames = null;
        private IProfilesManager _proManager = null;
        private bool _enableGreetings = false;
        private string _version = string.Empty;
        /// <summary>
        /// Begin sets this true, so icons come from PNG resources converted through GetHicon; only
        /// the ICO branch appends _version to the resource name.
        /// </summary>
        private bool _useBmp = false;                      // Use BMP files or ICO files
        private bool _isBelnetia = false;

        /// <summary>
        /// The public form takes this class's delegate type, converts it with AsEvent and stores it
        /// in the shared PresenceContactEvent field. Removal works because the converted delegate
        /// has the same target and method as the one added, so the two compare equal.
        /// </summary>
        public event ContactUpdatedEventEventHandler ContactUpdatedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ContactUpdatedEventEvent += AsEvent<PresenceContactEvent>(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ContactUpdatedEventEvent -= AsEvent<PresenceContactEvent>(value); }
        }

        public delegate void ContactUpdatedEventEventHandler(PresenceContactItem item);

        /// <summary>
        /// The IPresenceClient form adds its handler to the same field directly, so
        /// PresenceClientEventHandler invokes handlers from both forms in one raise.
        /// </summary>
        event PresenceContactEvent IPresenceClient.ContactUpdatedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ContactUpdatedEventEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ContactUpdatedEventEvent -= value; }
        }

        /// <summary>
        /// Uses the same conversion as ContactUpdatedEvent; Log raises this event with every
        /// message after writing it to the file logger.
        /// </summary>
        public event LogEventEventHandler LogEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { LogEventEvent += AsEvent<PresenceTextEvent>(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { LogEventEvent -= AsEvent<PresenceTextEvent>(value); }
        }

        public delegate void LogEventEventHandler(string s);

        event PresenceTextEvent IPresenceClient.LogEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { LogEventEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { LogEventEvent -= value; }
        }

        /// <summary>
        /// Raised at the end of main, before Ready turns true. CheckEventHook raises it again each
        /// time the server reports the hook restored.
        /// </summary>
        public event ReadyEventEventHandler ReadyEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ReadyEventEvent += AsEvent<PresenceVoidEvent>(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ReadyEventEvent -= AsEvent<PresenceVoidEvent>(value); }
        }

        public delegate void ReadyEventEventHandler();

        event PresenceVoidEvent IPresenceClient.ReadyEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ReadyEventEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ReadyEventEvent -= value; }
        }

        /// <summary>
        /// Raised by BeginShutdown after main has finished and before the logger is closed.
        /// </summary>
        public event ShutdownEventEventHandler ShutdownEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ShutdownEventEvent += AsEvent<PresenceVoidEvent>(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ShutdownEventEvent -= AsEvent<PresenceVoidEvent>(value); }
        }

        public delegate void ShutdownEventEventHandler();

        event PresenceVoidEvent IPresenceClient.ShutdownEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ShutdownEventEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ShutdownEventEvent -= value; }
        }

        /// <summary>
        /// The events are raised through the PresenceCommon delegate types of IPresenceClient; a
        /// handler given as one of this class's delegate types is held as the same method in that type.
        /// </summary>
        private static T AsEvent<T>(Delegate handler) where T : Delegate
        {
            // A null handler maps to null, and combining or removing null leaves the field as it
            // was, so += null and -= null change nothing.
            if (handler == null)
                return null;
            Delegate result = null;
            // Each entry of a multicast handler is rebuilt separately. For example, a handler
            // holding methods A and B becomes a T whose invocation list is A then B.
            // CreateDelegate throws if a method's signature does not fit T.
            foreach (Delegate d in handler.GetInvocationList())
                result = Delegate.Combine(result, Delegate.CreateDelegate(typeof(T), d.Target, d.Method));
            return (T)result;
        }

        /// <summary>
        /// Reflects config.ini as read during main; it is false until main reaches LoadIniFile.
        /// </summary>
        public bool AllowMobileExtension
        {
            get { return _allowMobileExt; }
        }

        public bool CanSchedule
        {
            get
            {
                return true;
            }
        }

        public PresenceCommon.PresenceContactItem CurrentUser
        {
            get
            {
                return _currentUser;
            }
        }

        public string CurrentUserID
        {
            get
            {
                return _currentUser.UniqueID;
            }
            set
            {
                // A non-empty ID is looked up in the contact table. An ID not in the table makes
                // _currentUser null, and the check below tests for that before logging to the
                // server.
                if (Strings.Len(value) != 0)
                {
                    _currentUser = (PresenceCommon.PresenceContactItem)_presenceContacts[value];
                    Log("PresenceClient.CurrentUser = " + value);
                    if (((PresenceDir == null) | (_currentUser == null)) == false)
                        PresenceDir.Log(string.Format(" {0} ({1}) PresenceClient Set Current User", _currentUser.Name, _currentUser.Number));
                    SetStatusText();
                }
                else
                {
                    // An empty or null ID keeps the existing item but marks it Unknown before the
                    // display is redrawn.
                    _currentUser.PresenceStatus = PresenceStates.Unknown;
                    SetStatusText();
                }
            }
        }

        public bool EnableGreetings
        {
            get
            {
                return _enableGreetings;
            }
            set
            {
                _enableGreetings = value;
            }
        }

        public bool Hooked
        {
            get { return _hooked; }
        }

        public int IconSize
        {
            get
            {
                return _iconSize;
            }
            set
            {
                // The display is redrawn only when the size actually changes; see _iconSize for
                // what each value selects.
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
                    // A remote no_op call serves as the probe. If it throws, the client is marked
                    // not ready and false is returned; with no proxy, the cached Ready value is
                    // returned without a probe.
                    if ((PresenceDir != null))
                        PresenceDir.no_op();
                }
                catch (Exception ex)
                {
                    Log("PresenceClient.IsConnected Error: " + ex.Message);
                    _ready = false;
                    ProjectData.ClearProjectError();
                }
                return _ready;
            }
        }

        public bool IsBelnetia
        {
            get { return _isBelnetia; }
            set { _isBelnetia = value; }
        }

        public MobileAccountData MobileAccount
        {
            get
            {
                // Without a server proxy the getter returns null and the setter does nothing.
                MobileAccountData info = null;
                if ((PresenceDir != null))
                    info = PresenceDir.GetMobileInfo();
                return info;
            }
            set
            {
                if ((PresenceDir != null))
                    PresenceDir.SetMobileInfo(value);
            }
        }

        public Hashtable PresenceContactItems
        {
            get
            {
                if ((_presenceContacts != null))
                    return _presenceContacts;
                else
                    return null;
            }
        }

        public bool PresentingUI
        {
            get { return _PresentingUI; }
        }

        public bool Ready
        {
            get
            {
                return _ready;
            }
        }

        public ArrayList StateIcons
        {
            get { return _StateIcons; }
        }

        public ImageList StateImagesLarge
        {
            get
            {
                return _stateImagesLarge;
            }
        }

        public ImageList StateImagesMedium
        {
            get
            {
                return _stateImagesMedium;
            }
        }

        public ImageList StateImagesSmall
        {
            get
            {
                return _stateImagesSmall;
            }
        }

        public object UI_Control
        {
            get
            {
                return _UI_Control;
            }
            set
            {
                // A new control is accepted only when it differs from the current one and no UI is
                // being presented. Handlers on the old control are removed first, while
                // controlType still describes it.
                if ((value != _UI_Control) & !_PresentingUI)
                {
                    Log("PresenceClient.SetUI_Control: Build UI");
                    RemoveUI_Handlers();
                    // Each control type is wired differently. A panel is reached through its
                    // parent StatusBar's PanelClick, and a split button gets an ImageWiper in its
                    // Tag plus a drop-down built from the state descriptors. The label types get a
                    // context menu that opens on MouseDown.
                    if (value is StatusBarPanel)
                    {
                        controlType = UI_CONTROL_TYPE.StatusBarPanel;
                        _UI_Control = value;
                        ((StatusBarPanel)value).Parent.PanelClick += this.StatusBarPanelClickEventHandler;
                    }
                    else if (value is ToolStripSplitButton)
                    {
                        controlType = UI_CONTROL_TYPE.ToolStripSplitButton;
                        _UI_Control = value;
                        ((ToolStripSplitButton)_UI_Control).Tag = new ImageWiper((ToolStripSplitButton)_UI_Control);
                        dropDown = ((ToolStripSplitButton)value).DropDown;
                        CreateDropDown();
                    }
                    else if (value is ToolStripStatusLabel)
                    {
                        controlType = UI_CONTROL_TYPE.ToolStripStatusLabel;
                        _UI_Control = value;
                        CreateContextMenu();
                        ((ToolStripStatusLabel)value).MouseDown += new MouseEventHandler(ToolStripStatusLabelMouseDownEventHandler);
                    }
                    else if (value is Label)
                    {
                        controlType = UI_CONTROL_TYPE.Label;
                        _UI_Control = value;
                        CreateContextMenu();
                        ((Label)value).MouseDown += new MouseEventHandler(LabelMouseDownEventHandler);
                    }
                    else
                    {
                        // Any other object type clears the control, which leaves the client with
                        // no UI.
                        controlType = UI_CONTROL_TYPE.None;
                        _UI_Control = null;
                    }
                    // If this runs before main has connected, GetStateDescriptors fails without a
                    // proxy and the menus stay empty. For the panel, split-button and
                    // tool-strip-label types, main rebuilds them through LoadUIControl once the
                    // descriptors are loaded.
                    SetStatusText();
                }
            }
        }

        public object UseSoap
        {
            get
            {
                // Reads Connection/UseSoap from Config.ini beside the executable. A missing file,
                // a missing key or a read error gives false, which makes InitializeRemoting use
                // the binary formatter.
                bool useSvr = false;
                try
                {
                    string configFile = Path.Combine(Application.StartupPath, "Config.ini");
                    if (File.Exists(configFile))
                    {
                        WinUtils.IniFile ini = new WinUtils.IniFile(configFile);
                        useSvr = ini.ReadBoolean("Connection", "UseSoap", false);
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.ClearProjectError();
                }
                return useSvr;
            }
        }

        public string VoiceMail
        {
            get
            {
                return _voiceMail;
            }
            set
            {
                _voiceMail = value;
            }
        }

        public List<string> GreetingNames
        {
            get
            {
                return _greetingNames;
            }
            set
            {
                _greetingNames = value;
            }
        }

        public IProfilesManager ProManager
        {
            get { return _proManager; }
            set { _proManager = value; }
        }

        public PresenceClient()
        {
            PresenceDetailForm = new frmPresenceDetail(this);
            // Begin starts main asynchronously, so the constructor returns before any server
            // connection exists. Until ReadyEvent, members that use the proxy fail and return
            // their defaults.
            try
            {
                string[] cmdargs = new string[0];
                Begin(cmdargs);
            }
            catch (Exception ex)
            {
                ProjectData.ClearProjectError();
            }
        }

        public PresenceClient(string ServerAddress, string ServerPort)
        {
            PresenceDetailForm = new frmPresenceDetail(this);
            try
            {
                // Values set here take priority, because InitializeRemoting reads the registry
                // only for a server or port that is still empty.
                PresenceServer = ServerAddress;
                remotePresencePort = ServerPort;
                string[] cmdargs = new string[0];
                Begin(cmdargs);
            }
            catch (Exception ex)
            {
                ProjectData.ClearProjectError();
            }
        }

        public PresenceClient(string ServerAddress, string ServerPort, string App)
        {
            PresenceDetailForm = new frmPresenceDetail(this);
            try
            {
                PresenceServer = ServerAddress;
                remotePresencePort = ServerPort;
                // AppName becomes the logger's name in Begin.
                AppName = App;
                string[] cmdargs = new string[0];
                Begin(cmdargs);
            }
            catch (Exception ex)
            {
                ProjectData.ClearProjectError();
            }
        }

        public PresenceClient(string ServerAddress, string ServerPort, string App, string workPath)
        {
            PresenceDetailForm = new frmPresenceDetail(this);
            try
            {
                PresenceServer = ServerAddress;
                remotePresencePort = ServerPort;
                AppName = App;
                // WorkingFolder replaces the default log folder in Begin.
                WorkingFolder = workPath;
                string[] cmdargs = new string[0];
                Begin(cmdargs);
            }
            catch (Exception ex)
            {
                ProjectData.ClearProjectError();
            }
        }

        public PresenceClient(string[] cmdargs)
        {
            PresenceDetailForm = new frmPresenceDetail(this);
            try
            {
                // main only stores these arguments in savecmdargs.
                Begin(cmdargs);
            }
            catch (Exception ex)
            {
                ProjectData.ClearProjectError();
            }
        }

        private void Begin(string[] cmdargs)
        {
            Bitmap bitmap;
            Icon icon;
            string state;
            string[] names;
            string folder;
            int last;
            try
            {
                // The large and medium lists are sized 32x32 and 24x24, and the small list keeps
                // the ImageList default of 16x16. All three use 32-bit colour depth.
                _stateImagesLarge = new ImageList();
                _stateImagesMedium = new ImageList();
                _stateImagesSmall = new ImageList();
                _stateImagesLarge.ImageSize = new Size(32, 32);
                _stateImagesMedium.ImageSize = new Size(24, 24);
                _stateImagesLarge.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
                _stateImagesMedium.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
                _stateImagesSmall.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
                // Without a WorkingFolder, the log goes to a fixed subfolder of the common
                // application data folder with APPLICATION_NAME beneath it. The folder is created
                // if absent.
                folder = WorkingFolder;
                if (Strings.Len(folder) == 0)
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LorvoNix");
                    folder = Path.Combine(folder, APPLICATION_NAME);
                }
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                // The logger is created once per instance.
                if (myLogger == null)
                {
                    myLogger = new AppLogger.Logger(AppName, folder);
                }

                _useBmp = true;

                // These first images come from embedded resources named "PresenceClient." plus the
                // state name plus ".png", in Enum.GetNames order; LoadStateDescriptors replaces
                // them once the server's descriptors arrive. A state whose resource is missing is
                // logged and adds no image, so each image after it sits one position lower.
                names = Enum.GetNames(typeof(PresenceStates));
                last = Information.UBound(names);
                int index = 0;
                while ((index <= last))
                {
                    state = names[index];
                    try
                    {
                        if (_useBmp)
                        {
                            // The bitmap can be disposed here because GetHicon creates a separate
                            // icon handle, which the Icon refers to.
                            bitmap = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PresenceClient." + state + ".png"));
                            icon = Icon.FromHandle(bitmap.GetHicon());
                            bitmap.Dispose();
                        }
                        else
                        {
                            icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("PresenceClient." + state + _version + ".ico"));
                        }
                        _stateImagesLarge.Images.Add(icon);
                        _stateImagesMedium.Images.Add(icon);
                        _stateImagesSmall.Images.Add(icon);
                    }
                    catch (Exception ex)
                    {
                        Log("icon not found for " + state);
                        ProjectData.ClearProjectError();
                    }
                    index += 1;
                }
                // The form caches must exist before main or any caller opens a dialog.
                _childForms = new List<frmSetFuturePresence>();
                _listForms = new List<frmListPresence>();
                // main runs on a thread-pool thread through the delegate's BeginInvoke;
                // mainAsyncResult is kept so BeginShutdown can wait for it.
                mainAsyncInvoker = new mainDelegate(main);
                mainAsyncResult = mainAsyncInvoker.BeginInvoke(cmdargs, null, null);
            }
            catch (Exception ex)
            {
                Log("Begin: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        public void main(string[] cmdargs)
        {
            try
            {
                // The current directory moves to the executable's folder so relative paths resolve
                // there; AppDirectory keeps that folder with a trailing backslash.
                Directory.SetCurrentDirectory(Application.StartupPath);
                savecmdargs = cmdargs;
                AppDirectory = Directory.GetCurrentDirectory() + @"\";
                // Localised strings are loaded here, before any GetString call below.
                global::Constants.Strings.Initialize("Strings", AppDomain.CurrentDomain.BaseDirectory);
                Log("Starting up Presence Client...");
                Log("Application Version: " + Application.ProductVersion);
                // A registered channel is needed for the server to call back into this
                // MarshalByRefObject, so remoting is set up before the proxy is used.
                if (!InitializeRemoting())
                {
                    Log("Failed to initialize Presence remoting, shutting down Presence Client.");
                    Shutdown();
                    return;
                }
                this.PresenceDir = (IPresenceGlue)Activator.GetObject(typeof(IPresenceGlue), "tcp://" + PresenceServer + ":" + remotePresencePort + "/PresenceGlue.binary");
                try
                {
                    PresenceDir.no_op();
                }
                catch (Exception ex)
                {
                    Log(global::Constants.Strings.GetString("PresenceServerNotFound"));
                    PresenceDir = null;
                    Shutdown();
                    ProjectData.ClearProjectError();
                    return;
                }
                PresenceDir.logFile = myLogger.logFile;
                // A full collection before and after the fetch makes the difference an estimate of
                // the memory taken by the deserialized contact table; the figure is only logged.
                long memoryBefore = GC.GetTotalMemory(true);
                _presenceContacts = PresenceDir.PresenceContactList;
                long memoryAfter = GC.GetTotalMemory(true);
                Log("SizeOf _presenceContacts is " + (memoryAfter - memoryBefore).ToString());
                // Descriptors and images are loaded before LoadUIControl, because the menus and
                // the status icon are built from them.
                LoadIniFile(CONFIG_FILE);
                LoadStateDescriptors();
                if (!AddHandlers())
                {
                    Log("Failed to add event handlers, shutting down Presence Client.");
                    Shutdown();
                    return;
                }
                // A UI control set before the connection existed is rebuilt here, now that
                // descriptors and images are present.
                if ((controlType == UI_CONTROL_TYPE.None) == false)
                {
                    Log("PresenceClient.main:  Build UI Control");
                    LoadUIControl();
                }
                // ReadyEvent fires before _ready is set, so a handler that reads Ready at that
                // moment sees false.
                PresenceVoidEvent readyEventEvent = ReadyEventEvent;
                if ((readyEventEvent != null))
                    readyEventEvent.Invoke();
                _ready = true;
                // Hook checking starts only after a successful start-up; a failure at any earlier
                // step shuts the client down instead.
                tmrCheckEventHook.Start();
            }
            catch (Exception ex)
            {
                // An unexpected error anywhere during start-up also leads to Shutdown.
                Log("main: " + ex.Message);
                Shutdown();
                ProjectData.ClearProjectError();
            }
        }

        internal ArrayList AggregateContactMethods(PresenceContactItem user)
        {
            ArrayList methods = new ArrayList();
            try
            {
                // The list always begins with an entry whose name and number are both empty.
                methods.Add(new NameAndNumber(string.Empty, string.Empty));
                NameAndNumber entry = null;
                // Alternate numbers come first, then voicemail, supervisor and assistant.
                // ArrayList.Contains compares with Equals, so an entry is skipped whenever
                // NameAndNumber's equality matches one already listed. Null alternates are
                // ignored.
                foreach (AlternateNumber alternate in user.AlternateNumbers)
                {
                    if ((alternate != null))
                    {
                        entry = new NameAndNumber(alternate.Type, alternate.Number);
                        if (!methods.Contains(entry))
                            methods.Add(entry);
                    }
                }
                // The voicemail entry comes from the VoiceMail property, so every contact passed
                // in gets the same number.
                if (Strings.Len(_voiceMail) != 0)
                {
                    entry = new NameAndNumber(global::Constants.Strings.GetString("VoiceMail"), _voiceMail);
                    if (!methods.Contains(entry))
                        methods.Add(entry);
                }
                // Supervisor and assistant are added as the contact's own objects when their
                // number is non-empty. If either is null, the exception ends the scan early and
                // the entries gathered so far are returned.
                if (user.Supervisor.Number.Length > 0)
                {
                    if (!methods.Contains(user.Supervisor))
                        methods.Add(user.Supervisor);
                }
                if (user.Assistant.Number.Length > 0)
                {
                    if (!methods.Contains(user.Assistant))
                        methods.Add(user.Assistant);
                }
            }
            catch (Exception ex)
            {
                Log("AggregateContactMethods: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return methods;
        }

        private bool AllowProfileImages()
        {
            bool allow = false;
            int dev;
            string cfg;
            WinUtils.IniFile ini;
            WinUtils.IniFile ini2;
            try
            {
                // Config.ini is checked first and SvcConfig.ini only when it is absent. DevVersion
                // defaults to 800 when the key is missing, and the result is true when the value
                // is at least 650: 700 gives true, 600 gives false. With neither file present the
                // answer is true, and a read error leaves false.
                cfg = Path.Combine(Application.StartupPath, "Config.ini");
                dev = 800;
                if (File.Exists(cfg))
                {
                    ini = new WinUtils.IniFile(cfg);
                    dev = ini.ReadInteger(FEATURES_SECTION, "DevVersion", 800);
                    allow = dev >= 650;
                }
                else
                {
                    cfg = Path.Combine(Application.StartupPath, "SvcConfig.ini");
                    if (File.Exists(cfg))
                    {
                        ini2 = new WinUtils.IniFile(cfg);
                        dev = ini2.ReadInteger(FEATURES_SECTION, "DevVersion", 800);
                        allow = dev >= 650;
                    }
                    else
                    {
                        allow = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log("PresenceClient.AllowProfileImages: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return allow;
        }

        private void CreateContextMenu()
        {
            PresenceCommon.PresenceStateDescriptor[] stateDescriptors;
            ToolStripItem item;
            try
            {
                // The previous menu is disposed because the menu is rebuilt on every UI setup,
                // including after definition changes.
                if ((_contextMenu != null))
                    _contextMenu.Dispose();
                _contextMenu = new ContextMenuStrip();
                _contextMenu.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                item = null;
                // When descriptors cannot be fetched, GetStateDescriptors returns null and the
                // loop throws; the menu then stays without items and the error is only logged.
                stateDescriptors = GetStateDescriptors();
                foreach (PresenceCommon.PresenceStateDescriptor descriptor in stateDescriptors)
                {
                    // Only enabled states other than Unknown get an item, in descriptor order.
                    // Each item's Tag is its PresenceStates value, and its image is the small icon
                    // at that state's integer position.
                    if (descriptor.IsEnabled & (descriptor.State != PresenceStates.Unknown))
                    {
                        // State items use dropDownItemsClick, which reads the Tag exactly as
                        // contextMenuItemsClick does.
                        item = _contextMenu.Items.Add(GetStateText(descriptor.State), _stateImagesSmall.Images[(int)descriptor.State], this.dropDownItemsClick);
                        item.ImageAlign = ContentAlignment.MiddleLeft;
                        item.ImageScaling = ToolStripItemImageScaling.None;
                        item.Tag = descriptor.State;
                        if (_currentUser.PresenceStatus == descriptor.State)
                            item.Select();
                    }
                }
                _contextMenu.Items.Add(new ToolStripSeparator());
                item = _contextMenu.Items.Add(global::Constants.Strings.GetString("PresenceViewEvents"));
                item.ImageAlign = ContentAlignment.MiddleLeft;
                // Tag -1 marks the view-events entry; both click handlers treat a negative Tag as
                // a request for the future-events list.
                item.Tag = -1;
                item.Click += this.contextMenuItemsClick;
                _contextMenu.Opening += this.contextMenuOpening;
            }
            catch (Exception ex)
            {
                Log("CreateContextMenu: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void CreateDropDown()
        {
            PresenceCommon.PresenceStateDescriptor[] stateDescriptors;
            ToolStripMenuItem item;
            try
            {
                // Items are cleared rather than the drop-down replaced, because the split button
                // owns this drop-down.
                dropDown.Items.Clear();
                dropDown.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                item = null;
                stateDescriptors = GetStateDescriptors();

                foreach (PresenceCommon.PresenceStateDescriptor descriptor in stateDescriptors)
                {
                    if (descriptor.IsEnabled & (descriptor.State != PresenceStates.Unknown))
                    {
                        // The items follow the same rules as the context menu: enabled states
                        // other than Unknown, each with its state in Tag and the small icon at
                        // that state's position.
                        item = (ToolStripMenuItem)dropDown.Items.Add(GetStateText(descriptor.State), _stateImagesSmall.Images[(int)descriptor.State], this.dropDownItemsClick);
                        item.ImageAlign = ContentAlignment.MiddleLeft;
                        item.ImageScaling = ToolStripItemImageScaling.None;
                        item.Tag = descriptor.State;
                        if (_currentUser.PresenceStatus == descriptor.State)
                            item.Select();
                    }
                }
                dropDown.Items.Add(new ToolStripSeparator());
                // The view-events entry also carries Tag -1 and uses dropDownItemsClick.
                item = (ToolStripMenuItem)dropDown.Items.Add(global::Constants.Strings.GetString("PresenceViewEvents"));
                item.ImageAlign = ContentAlignment.MiddleLeft;
                item.Tag = -1;
                item.Click += this.dropDownItemsClick;
                dropDown.Opening += this.dropDownOpening;
            }
            catch (Exception ex)
            {
                Log("CreateDropDown: " + ex.Message);
                ProjectData.ClearProjectError();
            }

        }

        public void DialogClosed()
        {
            try
            {
                // The delegate is copied to a local first, so an unsubscribe on another thread
                // cannot make it null between the test and the call.
                DialogClosedEventEventHandler dialogClosedEventEvent = this.DialogClosedEventEvent;
                if ((dialogClosedEventEvent != null))
                    dialogClosedEventEvent();
            }
            catch (Exception ex)
            {
                Log("DialogClosed: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        public DialogResult EditFutureItem(string userID, PresenceScheduleItem item)
        {
            DialogResult editFutureItem = DialogResult.Cancel;
            try
            {
                // With autoSave true, the modeless editor sends its changes to the server itself
                // when closed with OK.
                editFutureItem = ShowFuturePresenceForm(userID, item, true);
            }
            catch (Exception ex)
            {
                Log("EditFutureItem Error: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return editFutureItem;
        }

        public DialogResult EditForeignItem(string userID, PresenceScheduleItem item, IVoiceMail ivm)
        {
            return EditForeignItem(userID, item, ivm, string.Empty);
        }


        public DialogResult EditForeignItem(string userID, PresenceScheduleItem item, IVoiceMail ivm, string defProfile)
        {
            DialogResult editForeignItem = DialogResult.Cancel;
            try
            {
                // The ID must be in the contact table. An unknown ID leaves contact null, so the
                // first member access throws; the error is logged and Cancel is returned.
                PresenceContactItem contact = (PresenceContactItem)_presenceContacts[userID];
                frmSetFuturePresence presenceForm = new frmSetFuturePresence(this, contact);
                // IsCurrent is set when the item equals the contact's current details, as in
                // ShowFuturePresenceForm.
                if (item.Equals(contact.CurrentDetails))
                    presenceForm.IsCurrent = true;
                presenceForm.CurrentScheduleItem = item;
                presenceForm.IsForeign = true;
                presenceForm.PresenceStatus = item.Status;
                presenceForm.PresenceTitle = item.Title;
                presenceForm.PresenceLocationHistory = contact.PresenceLocationHistory;
                presenceForm.PresenceStartTime = item.StartTime;
                presenceForm.PresenceReturnTime = item.ReturnTime;
                presenceForm.PresenceContactMethodHistory = contact.PresenceContactMethodHistory;
                presenceForm.PresenceContactMethods = AggregateContactMethods(contact);
                presenceForm.PresenceContactMethod = item.ContactMethod;
                presenceForm.PresenceForwardMode = item.ForwardMode;
                presenceForm.PresenceNote = item.Note;
                presenceForm.PresenceUniqueID = item.UniqueID;
                presenceForm.PresenceEndApplyStatus = item.EndApplyStatus;
                presenceForm.PresenceEndContactMethod = item.EndContactMethod;
                presenceForm.PresenceEndForwardMode = item.EndForwardMode;
                presenceForm.PresenceEndStatus = item.EndStatus;
                presenceForm.Text = string.Format(global::Constants.Strings.GetString("PresenceSetFuturePresenceFor"), contact.Name);
                presenceForm.IVM = ivm;
                // A profile is applied only when one is given, and before Init.
                if (!string.IsNullOrEmpty(defProfile))
                    presenceForm.Profile = defProfile;
                presenceForm.Init();
                // The location is applied after Init, and only when it is non-empty.
                if (!string.IsNullOrEmpty(item.Location))
                    presenceForm.PresenceLocation = item.Location;
                presenceForm.Tag = item;
                // AutoSave is false and the dialog is modal. On OK, OnEditFutureFormClosed is
                // called directly to copy the form's values into the caller's item and reload a
                // matching list form, but nothing is sent to the server here. That handler also
                // disposes the form.
                presenceForm.AutoSave = false;
                editForeignItem = presenceForm.ShowDialog();
                if (editForeignItem == DialogResult.OK)
                    OnEditFutureFormClosed(presenceForm, new FormClosedEventArgs(CloseReason.UserClosing));
            }
            catch (Exception ex)
            {
                Log("ShowFuturePresenceForm: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return editForeignItem;
        }
    
        public DialogResult EditFutureUI(string userID, IVoiceMail ivm)
        {
            DialogResult editFutureUI = DialogResult.Cancel;
            try
            {
                // Unknown makes the editor start from the contact's current status. The editor is
                // modeless, and OnSetFutureFormClosed applies its outcome.
                editFutureUI = ShowSetFuturePresenceForm(userID, PresenceStates.Unknown, ivm);
            }
            catch (Exception ex)
            {
                Log("EditFutureUI: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return editFutureUI;
        }

        public DialogResult EditStates()
        {
            DialogResult editStates = DialogResult.Cancel;
            try
            {
                editStates = ShowEditStatesForm();
            }
            catch (Exception ex)
            {
                Log("EditFutureStates: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return editStates;
        }

        public DialogResult EditUI(string userID)
        {
            DialogResult editUI = DialogResult.Cancel;
            try
            {
                // Without an IVoiceMail, the final save in ShowSetPresenceForm uses the
                // one-argument UpdateContact.
                editUI = EditUI(userID, null);
            }
            catch (Exception ex)
            {
                Log("EditUI: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return editUI;
        }

        public DialogResult EditUI(string userID, IVoiceMail ivm)
        {
            DialogResult editUI = DialogResult.Cancel;
            try
            {
                // Opens the modal set-presence form; ShowSetPresenceForm describes how its values
                // reach the server.
                editUI = ShowSetPresenceForm(userID, PresenceStates.Unknown, ivm);
            }
            catch (Exception ex)
            {
                Log("EditUI: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return editUI;
        }

        public Icon GetCustomIcon(PresenceCommon.PresenceStates state)
        {
            Icon icon = null;
            try
            {
                // The server returns the icon's bytes. Null or empty means there is no custom icon
                // and null is returned, as it is on any read error, so callers fall back to the
                // embedded image.
                byte[] buffer = this.PresenceDir.GetCustomIcon(state);
                if (buffer != null)
                    if (buffer.Length > 0)
                    {
                        MemoryStream stream = new MemoryStream(buffer);
                        icon = new Icon(stream);
                    }
            }
            catch (Exception ex)
            {
                Log("GetCustomIcon Error: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return icon;
        }

        public Icon GetDefaultIcon(PresenceCommon.PresenceStates state)
        {
            Icon icon = null;
            string name;
            try
            {
                // The resource name is built from the state's enum name as Begin builds it; a
                // state with no such resource gives null.
                name = Enum.GetName(typeof(PresenceStates), state);
                if (_useBmp)
                {
                    Bitmap bm = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PresenceClient." + name + ".png"));
                    icon = Icon.FromHandle(bm.GetHicon());
                    bm.Dispose();
                }
                else
                {
                    icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("PresenceClient." + name + _version + ".ico"));
                }
            }
            catch (Exception ex)
            {
                Log("PresenceClient.GetDefaultIcon Error: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return icon;
        }

        public PresenceCommon.PresenceStateDescriptor[] GetStateDescriptors()
        {
            PresenceCommon.PresenceStateDescriptor[] descriptors;
            try
            {
                // Fetched from the server on every call rather than from the cached
                // _stateDescriptors. Returns null when the proxy is missing or the call fails.
                descriptors = PresenceDir.StateDescriptors;
            }
            catch (Exception ex)
            {
                Log("GetStateDescriptors Error: " + ex.Message);
                ProjectData.ClearProjectError();
                descriptors = null;
            }
            return descriptors;
        }

        public string GetStateText(PresenceCommon.PresenceStates state)
        {
            return PresenceStateString(state);
        }

        public string GetStatusText(PresenceCommon.PresenceContactItem user)
        {
            string text = String.Empty;
            try
            {
                text = PresenceStateString(user.PresenceStatus);
                // The return line is added only when the status's return time lies strictly
                // between now and PresenceConstants.MAX_DATE. At 10:00, a return time of 15:30 the
                // same day is shown, but 09:00 or MAX_DATE itself is not. Lines are separated by
                // CR LF, and the time uses the general "g" format.
                if ((DateTime.Compare(user.GetPresenceReturnTime(user.PresenceStatus), DateTime.Now) > 0) & (DateTime.Compare(user.GetPresenceReturnTime(user.PresenceStatus), PresenceConstants.MAX_DATE) < 0))
                    text = text + "\r\n" + string.Format(global::Constants.Strings.GetString("PresenceReturn"), Strings.Format(user.GetPresenceReturnTime(user.PresenceStatus), "g"));
            }
            catch (Exception ex)
            {
                Log("GetStatusText: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return text;
        }

        public string GetToolTipText(PresenceCommon.PresenceContactItem user)
        {
            string text = String.Empty;
            try
            {
                // The lines are joined with CR LF in this order: state text, title, location,
                // return time, forwarding target or Do Not Disturb, note.
                text = PresenceStateString(user.PresenceStatus);
                if (Strings.Len(user.CurrentTitle) > 0)
                    text = text + "\r\n" + user.CurrentTitle;
                // The test is on CurrentLocation, but the text added is the location stored for
                // the current status.
                if ((Strings.Len(user.CurrentLocation) != 0))
                    text = text + "\r\n" + user.GetPresenceLocation(user.PresenceStatus);
                // InTheOffice and Unknown never show a return time; other states show one unless
                // it is at or after MAX_DATE.
                switch (user.PresenceStatus)
                {
                    case PresenceStates.InTheOffice:
                    case PresenceStates.Unknown:
                        {
                            break;
                        }

                    default:
                        {
                            if (DateTime.Compare(user.ReturnTime, PresenceConstants.MAX_DATE) < 0)
                            {
                                text += "\r\n";
                                text += string.Format(global::Constants.Strings.GetString("PresenceReturn"), Strings.Format(user.ReturnTime, "g"));
                            }
                            break;
                        }
                }
                // A forwarding target appears only for immediate or both-ringing forwarding. Name
                // and number together are shown through the contact method's ToString, a number
                // alone is shown bare, and a name with no number adds nothing.
                if ((user.CurrentForwardMode == PresenceForwardMode.ForwardImmediate) | (user.CurrentForwardMode == PresenceForwardMode.ForwardBothRinging))
                {
                    if ((user.CurrentContactMethod != null))
                    {
                        if (Strings.Len(user.CurrentContactMethod.Name) > 0 & Strings.Len(user.CurrentContactMethod.Number) > 0)
                        {
                            text += "\r\n";
                            text += string.Format(global::Constants.Strings.GetString("PresenceFwdTo"), user.CurrentContactMethod.ToString());
                        }
                        else if (Strings.Len(user.CurrentContactMethod.Number) > 0)
                        {
                            text += "\r\n";
                            text += string.Format(global::Constants.Strings.GetString("PresenceFwdTo"), user.CurrentContactMethod.Number);
                        }
                    }
                }
                else if (user.CurrentForwardMode == PresenceForwardMode.DoNotDisturb)
                {
                    text += "\r\n";
                    text += global::Constants.Strings.GetString("Do Not Disturb");
                }
                if (Strings.Len(user.CurrentNote) != 0)
                {
                    text += "\r\n";
                    text += user.CurrentNote;
                }
            }
            catch (Exception ex)
            {
                Log("GetToolTipText: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return text;
        }

        private string FindIpMatch(string server)
        {
            byte[] addressBytes;
            byte[] localBytes;
            int index;
            int upper;
            string match = null;
            byte[] ba;
            int address = 0;
            string ip;
            long pingAddress;
            long ipv4Address;
            NetworkInterface[] nics;
            CygSettings settings;
            IPHostEntry addrs;
            long mask;
            IPAddress serverAddress = IPAddress.Any;

            ip = null;
            byte[] defaultMask = new byte[4];
            defaultMask[0] = 255;
            defaultMask[1] = 255;
            defaultMask[2] = 255;
            ba = defaultMask;
            try
            {
                ip = null;
                address = 0;
                
                // A LocalIP from Settings.xml under LogUtil.WorkingFolder takes priority. A
                // missing or unreadable file falls through to subnet matching.
                try
                {
                    string settingsPath = Path.Combine(LogUtil.WorkingFolder, "Settings.xml");
                    if (File.Exists(settingsPath))
                    {
                        settings = CygSettings.Load(settingsPath);
                        match = settings.LocalIP;
                    }
                }
                catch (Exception ex)
                {
                    Log("PresenceClient.FindIpMatch:  Error Loading Settings.xml " + ex.Message);
                    ProjectData.ClearProjectError();
                }
                // The configured IP is kept only when it equals, compared as text ignoring case,
                // one of the addresses this host's name resolves to; otherwise it is discarded.
                if (!string.IsNullOrEmpty(match))
                {
                    address = 0;
                    IPHostEntry hosts = Dns.GetHostEntry(Dns.GetHostName());
                    upper = hosts.AddressList.Length - 1;
                    index = 0;
                    while ((index <= upper))
                    {
                        ip = hosts.AddressList[index].ToString();
                        if (String.Compare(match, ip, true) == 0)
                        {
                            address = 1;
                            break;
                        }
                        else index += 1;
                    }
                    if (address == 0)
                        match = string.Empty;
                }

                if (string.IsNullOrEmpty(match))
                {
                    // A server given as a literal address is used as is. A host name is resolved
                    // and its first IPv4 address that is not loopback is chosen. If none
                    // qualifies, TryParse has left serverAddress null and an empty string is
                    // returned.
                    if (!IPAddress.TryParse(server, out serverAddress))
                    {
                        addrs = Dns.GetHostEntry(server);
                        upper = addrs.AddressList.Length - 1;
                        index = 0;
                        while ((index <= upper))
                        {
                            if ((addrs.AddressList[index].AddressFamily == AddressFamily.InterNetwork))
                            {
                                if (!(IPAddress.IsLoopback(addrs.AddressList[index])))
                                {
                                    serverAddress = addrs.AddressList[index];
                                    break;
                                }
                            }
                            index += 1;
                        }
                    }
                    if ((serverAddress == null))
                        return string.Empty;
                    addressBytes = serverAddress.GetAddressBytes();
                    ipv4Address = 0L;
                    upper = addressBytes.Length - 1;
                    index = 0;
                    while ((index <= upper))
                    {
                        ipv4Address = (ipv4Address << 8) + addressBytes[index];
                        index += 1;
                    }
                    nics = NetworkInterface.GetAllNetworkInterfaces();
                    if ((nics == null || nics.Length == 0))
                        return string.Empty;
                    foreach (NetworkInterface ni in nics)
                    {
                        if ((ni.NetworkInterfaceType == NetworkInterfaceType.Loopback))
                            continue;
                        if (ni.Supports(NetworkInterfaceComponent.IPv4))
                        {
                            UnicastIPAddressInformationCollection info = ni.GetIPProperties().UnicastAddresses;
                            if ((info != null))
                            {
                                foreach (UnicastIPAddressInformation addr in info)
                                {
                                    if (addr.Address.AddressFamily == AddressFamily.InterNetwork)
                                    {
                                        if ((addr.IPv4Mask != null))
                                        {
                                            ba = addr.IPv4Mask.GetAddressBytes();
                                            mask = 0L;
                                            upper = ba.Length - 1;
                                            index = 0;
                                            while ((index <= upper))
                                            {
                                                mask = (mask << 8) + ba[index];
                                                index += 1;
                                            }
                                            pingAddress = 0L;
                                            localBytes = addr.Address.GetAddressBytes();
                                            upper = localBytes.Length - 1;
                                            index = 0;
                                            while ((index <= upper))
                                            {
                                                pingAddress = (pingAddress << 8) + localBytes[index];
                                                index += 1;
                                            }
                                            if ((pingAddress & mask) == (ipv4Address & mask))
                                            {
                                                ip = addr.Address.ToString();
                                                Log(string.Format("PresenceClient.FindIpMatch Succeeded for local {0} with Server {1}", ip, serverAddress));
                                                match = ip;
                                                break;
                                            }
                                            Log(string.Format("PresenceClient.FindIpMatch: No match for local {0}/{1} with Server {2}", ip, addr.IPv4Mask, serverAddress));
                                        }
                                    }
                                }
                            }
                            // A match ends the interface scan as well as the address scan.
                            if (!string.IsNullOrEmpty(match))
                                break;
                        }
                    }
                }
                else
                {
                    Log("PresenceClient.FindIpMatch: Use settings file local IP of " + match);
                }
            }
            catch (Exception ex)
            {
                Log("PresenceClient.FindIpMatch Error: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            // The result is the configured IP, the matched local address, or null or empty when
            // nothing matched; InitializeRemoting treats null and empty alike.
            Log(string.Format("PresenceClient.FindIpMatch Use local {0} for server {1}", match, server));
            return match;
        }


        private bool InitializeRemoting()
        {
            bool initializeRemoting = false;
            try
            {
                IClientFormatterSinkProvider clientProvider = null;
                IServerFormatterSinkProvider serverProvider = null;
                RegistryKey regKey = null;
                IDictionary props = null;
                int port = 0;
                try
                {
                    // Host and port come from the registry only for values the constructor left
                    // empty, defaulting to localhost and 8888 when the values are absent. A
                    // missing key leaves both unchanged.
                    regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\TorvoTix\\CtiService");
                }
                catch (Exception ex)
                {
                    Log("Open RegKey error: " + ex.Message);
                    ProjectData.ClearProjectError();
                }
                if ((regKey != null))
                {
                    if (string.IsNullOrEmpty(remotePresencePort))
                        remotePresencePort = Conversions.ToString(regKey.GetValue("Port", "8888"));
                    if (string.IsNullOrEmpty(PresenceServer))
                        PresenceServer = Conversions.ToString(regKey.GetValue("Host", "localhost"));
                    regKey.Close();
                }

                Uri uri = null;
                IChannel channel = null;
                ChannelDataStore channelData = null;
                bool checkRegistered = true;
                List<TcpChannel> removed = new List<TcpChannel>();
                IChannel[] registered = ChannelServices.RegisteredChannels;
                for (int cx = 0; cx < registered.Length; cx++)
                {
                    channel = registered[cx];
                    if ((channel is TcpChannel))
                    {
                        Log("PresenceClient.InitializeRemoting: tcp channel already registered:");
                        if ((((TcpChannel)channel).ChannelData != null))
                        {
                            channelData = (ChannelDataStore)((TcpChannel)channel).ChannelData;
                            foreach (string uriString in channelData.ChannelUris)
                            {
                                Log(uriString);
                                uri = new Uri(uriString);
                                if (string.Compare(uri.Host, "127.0.0.1", false) == 0)
                                {
                                    if (checkRegistered)
                                    {
                                        port = uri.Port;
                                        removed.Add((TcpChannel)channel);
                                    }
                                }
                            }
                        }
                        checkRegistered = false;
                    }
                }
                foreach (TcpChannel c in removed)
                {
                    ChannelServices.UnregisterChannel(c);
                }

                // Now, create a new TCP channel for communications with this instance.
                for (int retry = 1; retry <= 25; retry++)
                {
                    try
                    {
                        try
                        {
                            // Each attempt builds fresh formatter sinks, SOAP or binary as UseSoap
                            // selects. Both use TypeFilterLevel.Low, which limits the types the
                            // server-side formatter will deserialize.
                            if (Conversions.ToBoolean(UseSoap))
                            {
                                clientProvider = new SoapClientFormatterSinkProvider();
                                serverProvider = new SoapServerFormatterSinkProvider();
                                ((SoapServerFormatterSinkProvider)serverProvider).TypeFilterLevel = TypeFilterLevel.Low;
                            }
                            else
                            {
                                clientProvider = new BinaryClientFormatterSinkProvider();
                                serverProvider = new BinaryServerFormatterSinkProvider();
                                ((BinaryServerFormatterSinkProvider)serverProvider).TypeFilterLevel = TypeFilterLevel.Low;
                            }

                            props = new Hashtable();
                            // The port is the remembered loopback port, or 0 when none was found,
                            // which lets the system pick a free port. A new GUID name keeps this
                            // channel's name distinct from every channel already registered, since
                            // registered channel names must differ.
                            props["port"] = port;
                            props["name"] = Guid.NewGuid().ToString();
                            // Binding to the local address on the server's subnet and using it as
                            // machineName puts an address the server can reach into the URIs this
                            // channel publishes.
                            string ip = FindIpMatch(PresenceServer);
                            if (!string.IsNullOrEmpty(ip))
                            {
                                props["bindTo"] = ip;
                                props["machineName"] = ip;
                                Log("PresenceClient.InitializeRemoting:  Set bindTo and machineName to " + ip);
                            }
                            else
                            {
                                Log("PresenceClient.InitializeRemoting:  Unable to match IP address for server " + PresenceServer);
                            }

                            PresenceChannel = new TcpChannel(props, clientProvider, serverProvider);
                        }
                        catch (Exception ex)
                        {
                            Log("New TcpChannel failed: " + ex.Message);
                            ProjectData.ClearProjectError();
                            continue;
                        }

                        // The second argument is ensureSecurity, passed as false.
                        ChannelServices.RegisterChannel(PresenceChannel, false);
                        initializeRemoting = true;
                        Log("register attempts = " + retry);
                        Log("PresenceClient.InitializeRemoting: new tcp channel registered:");
                        if ((PresenceChannel.ChannelData != null))
                        {
                            channelData = (ChannelDataStore)PresenceChannel.ChannelData;
                            foreach (string uriString in channelData.ChannelUris)
                            {
                                Log(uriString);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log("PresenceClient.InitializeRemoting Error: " + ex.Message);
                        ProjectData.ClearProjectError();
                    }
                    finally
                    {
                        // Every failed attempt waits 5 seconds before the next, including one that
                        // ended in the continue above. With 25 attempts, start-up can take about
                        // 125 seconds before it gives up.
                        if (!initializeRemoting)
                            Thread.Sleep(5000);
                    }

                    if (initializeRemoting)
                        break;
                }

                // Channels set aside earlier are registered again whether or not the new channel
                // succeeded; errors here are only logged.
                try
                {
                    foreach (TcpChannel c in removed)
                    {
                        ChannelServices.RegisterChannel(c, false);
                    }
                }
                catch (Exception ex)
                {
                    Log("while trying to re-register: " + ex.Message);
                    ProjectData.ClearProjectError();
                }
            }
            catch (Exception ex)
            {
                Log("InitializeRemoting: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            // True only when a new channel was registered.
            return initializeRemoting;
        }

        public void ListFutureEvents(string userID)
        {
            ShowFuturePresenceListForm(userID, null);
        }

        public void ListFutureEvents(string userID, IVoiceMail ivm)
        {
            ShowFuturePresenceListForm(userID, ivm);
        }

        private void LoadIniFile(string ininame)
        {
            string path;
            try
            {
                // Looks in the application base directory; a missing file or a read error leaves
                // _allowMobileExt unchanged.
                path = AppDomain.CurrentDomain.BaseDirectory;
                string inipath = Path.Combine(path, ininame);
                if (System.IO.File.Exists(inipath))
                {
                    WinUtils.IniFile ini = new WinUtils.IniFile(inipath);
                    _allowMobileExt = ini.ReadBoolean(FEATURES_SECTION, ALLOW_MOBILE, false);
                }
            }
            catch (Exception ex)
            {
                ProjectData.ClearProjectError();
            }
        }

        public void LoadStateDescriptors()
        {
            Bitmap bitmap;
            Icon icon;
            string state;
            Array values;
            Hashtable icons;
            try
            {
                Log("LoadStateDescriptors");
                // The server's descriptors replace the cached array, and then all three image
                // lists are cleared and refilled in descriptor order. Image positions therefore
                // follow the server's descriptor order.
                _stateDescriptors = PresenceDir.StateDescriptors;
                _stateImagesSmall.Images.Clear();
                _stateImagesMedium.Images.Clear();
                _stateImagesLarge.Images.Clear();
                icons = new Hashtable();
                int last = _stateDescriptors.Length - 1;
                int index = 0;
                while ((index <= last))
                {
                    icon = null;
                    // A descriptor with HasCustomImage tries the server's custom icon first; when
                    // that yields null, the embedded PNG for the state is used.
                    if ((_stateDescriptors[index].HasCustomImage))
                        icon = GetCustomIcon(_stateDescriptors[index].State);
                    if ((icon == null))
                    {
                        state = Enum.GetName(typeof(PresenceStates), _stateDescriptors[index].State);
                        if (_useBmp)
                        {
                            bitmap = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("PresenceClient." + state + ".png"));
                            icon = Icon.FromHandle(bitmap.GetHicon());
                            bitmap.Dispose();
                        }
                        else
                        {
                            icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("PresenceClient." + state + _version + ".ico"));
                        }
                    }
                    _stateImagesSmall.Images.Add(icon);
                    _stateImagesMedium.Images.Add(icon);
                    _stateImagesLarge.Images.Add(icon);
                    // icons maps each state to its icon. A state listed twice makes Hashtable.Add
                    // throw, which ends the load with the lists only partly filled.
                    icons.Add(_stateDescriptors[index].State, icon);
                    index += 1;
                }
                // _StateIcons is rebuilt in Enum.GetValues order, with null for states that have
                // no descriptor. If only InTheOffice and Sick have descriptors, every other
                // position holds null.
                _StateIcons = new ArrayList();
                values = Enum.GetValues(typeof(PresenceStates));
                foreach (PresenceStates value in values)
                {
                    if ((icons.ContainsKey(value)))
                        _StateIcons.Add(icons[value]);
                    else _StateIcons.Add(null);
                }
                if ((_stateDescriptors == null))
                    Log("LoadStateDescriptors List is NULL");
                else
                    Log("LoadStateDescriptors Count = " + Conversions.ToString(_stateDescriptors.Length));
            }
            catch (Exception ex)
            {
                Log("LoadStateDescriptors Error: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void LoadUIControl()
        {
            Control control;
            try
            {
                if ((controlType == UI_CONTROL_TYPE.None) == false)
                {
                    control = null;
                    // Finds the WinForms control behind the UI object so the work can move to its
                    // thread: the control itself, a panel's StatusBar, or a tool-strip label's
                    // current strip. A split button is a ToolStripItem, not a Control, so it
                    // continues on the calling thread.
                    if (_UI_Control is Control)
                        control = (Control)_UI_Control;
                    else if (controlType == UI_CONTROL_TYPE.StatusBarPanel)
                        control = ((StatusBarPanel)_UI_Control).Parent;
                    else if (controlType == UI_CONTROL_TYPE.ToolStripStatusLabel)
                        control = ((ToolStripStatusLabel)_UI_Control).GetCurrentParent();
                    if ((control != null))
                    {
                        // When called off the UI thread, for example from main's worker or a
                        // server notification, the method reruns itself synchronously on the
                        // control's thread and returns.
                        if (control.InvokeRequired)
                        {
                            control.Invoke(new VoidDelegate(LoadUIControl));
                            return;
                        }
                    }
                    Log("LoadUIControl");
                    // Old handlers are removed before new ones are attached, and the menus are
                    // rebuilt from the current descriptors.
                    RemoveUI_Handlers();
                    if (controlType == UI_CONTROL_TYPE.StatusBarPanel)
                        ((StatusBarPanel)_UI_Control).Parent.PanelClick += new StatusBarPanelClickEventHandler(this.StatusBarPanelClickEventHandler);
                    else if (controlType == UI_CONTROL_TYPE.ToolStripSplitButton)
                    {
                        ((ToolStripSplitButton)_UI_Control).Tag = new ImageWiper((ToolStripSplitButton)_UI_Control);
                        dropDown = ((ToolStripSplitButton)_UI_Control).DropDown;
                        CreateDropDown();
                    }
                    else if (controlType == UI_CONTROL_TYPE.ToolStripStatusLabel)
                    {
                        CreateContextMenu();
                        ((ToolStripStatusLabel)_UI_Control).MouseDown += new MouseEventHandler(ToolStripStatusLabelMouseDownEventHandler);
                    }
                    SetStatusText();
                }
            }
            catch (Exception ex)
            {
                ProjectData.ClearProjectError();
            }
        }

        internal void Log(string s)
        {
            try
            {
                // Once BeginShutdown has closed and released the file logger, file writing is
                // skipped, but LogEvent subscribers still receive the text.
                if ((myLogger != null))
                    myLogger.Log(s);
                PresenceTextEvent textEvent = LogEventEvent;
                if ((textEvent != null))
                    textEvent.Invoke(s);
            }
            catch (Exception ex)
            {
                // A failure in logging, or in a LogEvent handler, is shown in a message box,
                // because Log cannot log its own error.
                Interaction.MsgBox("Log: " + ex.Message, MsgBoxStyle.OkOnly, APPLICATION_NAME);
                ProjectData.ClearProjectError();
            }
        }

        public string PresenceStateString(PresenceCommon.PresenceStates state)
        {
            string text = String.Empty;
            try
            {
                // Each listed state has a default localised string; anything else, such as
                // Unknown, uses PresenceUnknown.
                switch (state)
                {
                    case PresenceStates.BusinessTravel:
                        text = global::Constants.Strings.GetString("PresenceBusinessTravel");
                        break;
                    case PresenceStates.GoneForTheDay:
                        text = global::Constants.Strings.GetString("PresenceGoneForTheDay");
                        break;
                    case PresenceStates.InMeeting:
                        text = global::Constants.Strings.GetString("PresenceInMeeting");
                        break;
                    case PresenceStates.InTheOffice:
                        text = global::Constants.Strings.GetString("PresenceInTheOffice");
                        break;
                    case PresenceStates.OnVacation:
                        text = global::Constants.Strings.GetString("PresenceOnVacation");
                        break;
                    case PresenceStates.OutOfOffice:
                        text = global::Constants.Strings.GetString("PresenceOutOfOffice");
                        break;
                    case PresenceStates.OutToLunch:
                        text = global::Constants.Strings.GetString("PresenceOutToLunch");
                        break;
                    case PresenceStates.Sick:
                        text = global::Constants.Strings.GetString("PresenceSick");
                        break;
                    case PresenceStates.UserDefined1:
                        text = global::Constants.Strings.GetString("PresenceUserDefined1");
                        break;
                    case PresenceStates.UserDefined2:
                        text = global::Constants.Strings.GetString("PresenceUserDefined2");
                        break;
                    case PresenceStates.UserDefined3:
                        text = global::Constants.Strings.GetString("PresenceUserDefined3");
                        break;
                    case PresenceStates.UserDefined4:
                        text = global::Constants.Strings.GetString("PresenceUserDefined4");
                        break;
                    case PresenceStates.Unavailable:
                        text = global::Constants.Strings.GetString("PresenceUnavailable");
                        break;
                    default:
                        text = global::Constants.Strings.GetString("PresenceUnknown");
                        break;
                }
                // Non-empty descriptor text replaces the default. The descriptor is chosen by the
                // state's integer value, not by its State field: a state with value 3 takes its
                // text from _stateDescriptors[3]. A value past the end of the array keeps the
                // default.
                if (_stateDescriptors != null)
                {
                    int stateIndex = (int)state;
                    if ((stateIndex < _stateDescriptors.Length))
                        if ((Strings.Len(_stateDescriptors[stateIndex].Text) != 0))
                            text = _stateDescriptors[stateIndex].Text;
                }
            }
            catch (Exception ex)
            {
                Log("PresenceStateString: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return text;
        }

        private void RemoveUI_Handlers()
        {
            try
            {
                // Relies on the current controlType and _UI_Control, so it has to run before those
                // fields move to a new control.
                if ((_UI_Control != null))
                {
                    // Removing with a freshly built delegate works because delegates to the same
                    // method and target compare equal.
                    switch (controlType)
                    {
                        case UI_CONTROL_TYPE.StatusBarPanel:
                            {
                                ((StatusBarPanel)_UI_Control).Parent.PanelClick -= new StatusBarPanelClickEventHandler(this.StatusBarPanelClickEventHandler);
                                break;
                            }

                        case UI_CONTROL_TYPE.ToolStripSplitButton:
                            {
                                if (dropDown != null ? dropDown.Items != null : false)
                                {
                                    foreach (object item in dropDown.Items)
                                    {
                                        if ((item is ToolStripMenuItem))
                                            ((ToolStripMenuItem)item).Click -= new EventHandler(this.dropDownItemsClick);
                                    }
                                    dropDown.Opening -= new CancelEventHandler(this.dropDownOpening);
                                }
                                break;
                            }

                        case UI_CONTROL_TYPE.ToolStripStatusLabel:
                            {
                                ((ToolStripStatusLabel)_UI_Control).MouseUp -= new MouseEventHandler(ToolStripStatusLabelMouseUpEventHandler);
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("RemoveUI_Handlers: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        public PresenceContactItem RefreshCurrentUser()
        {
            try
            {
                // Replaces the current user with a fresh copy from the server; on failure the
                // cached item is returned unchanged. The contact table is not touched here.
                _currentUser = PresenceDir.GetContact(_currentUser.UniqueID);
            }
            catch (Exception ex)
            {
                Log("RefreshCurrentUser Error: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return _currentUser;
        }

        public void ResetPresence(string userID)
        {
            try
            {
                Log("PresenceClient.ResetPresence for ID " + userID);
                PresenceDir.ResetContact(userID);
            }
            catch (Exception ex)
            {
                Log("ResetPresence: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        public void SetCustomIcon(PresenceStates state, Icon ico)
        {
            MemoryStream stream = new MemoryStream();
            try
            {
                Log("PresenceClient.SetCustomIcon for " + state.ToString());
                // The icon is saved into a memory stream and that buffer is sent to the server.
                // The local images stay as they are until LoadStateDescriptors runs.
                ico.Save(stream);
                PresenceDir.SetCustomIcon(state, stream.GetBuffer());
            }
            catch (Exception ex)
            {
                Log("SetCustomIcon Error: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        public void SetStateDescriptors(PresenceCommon.PresenceStateDescriptor[] details)
        {
            try
            {
                // A null or empty array is only logged, so this method never sends an empty
                // descriptor list. Otherwise the server copy is replaced and the local text and
                // images are reloaded.
                if ((details == null))
                    Log("PresenceClient.SetStateDescriptors value is NULL!");
                else
                {
                    Log("PresenceClient.SetStateDescriptors count = " + Conversions.ToString(details.Length));
                    if ((details.Length == 0))
                        Log("PresenceClient.SetStateDescriptors list is empty!");
                    else
                    {
                        PresenceDir.StateDescriptors = details;
                        LoadStateDescriptors();
                    }
                }
            }
            catch (Exception ex)
            {
                Log("SetStateDescriptors Error: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void SetStatusText()
        {
            PresenceCommon.PresenceContactItem user;
            try
            {
                // Nothing is drawn without a UI control, or before a current user with a non-empty
                // UniqueID.
                if ((controlType != UI_CONTROL_TYPE.None) & (Strings.Len(_currentUser.UniqueID) != 0))
                {
                    user = _currentUser;
                    switch (controlType)
                    {
                        case UI_CONTROL_TYPE.StatusBarPanel:
                            {
                                // The panel and the tool-strip label show no text for Unknown; the
                                // split button always shows the state text.
                                if ((user.PresenceStatus != PresenceStates.Unknown))
                                    StatusText = PresenceStateString(user.PresenceStatus);
                                else
                                {
                                    StatusText = string.Empty;
                                }
                                // Off the UI thread, the method invokes itself on the owning
                                // control and that nested call does the drawing; the status text
                                // is simply computed again there.
                                if (((StatusBarPanel)_UI_Control).Parent.InvokeRequired)
                                    ((StatusBarPanel)_UI_Control).Parent.Invoke(new VoidDelegate(SetStatusText));
                                else
                                {
                                    ((StatusBarPanel)_UI_Control).Text = StatusText;
                                    ((StatusBarPanel)_UI_Control).Icon = Icon.FromHandle(((Bitmap)_stateImagesSmall.Images[(int)user.PresenceStatus]).GetHicon());
                                    ((StatusBarPanel)_UI_Control).ToolTipText = GetToolTipText(user);
                                }
                                break;
                            }

                        case UI_CONTROL_TYPE.ToolStripSplitButton:
                            {
                                // For the split button, any future return time adds a return line.
                                StatusText = PresenceStateString(user.PresenceStatus);
                                if ((DateTime.Compare(user.GetPresenceReturnTime(user.PresenceStatus), DateTime.Now) > 0))
                                    StatusText = StatusText + "\r\n" + string.Format(global::Constants.Strings.GetString("PresenceReturn"), Strings.Format(user.GetPresenceReturnTime(user.PresenceStatus), "g"));
                                if (dropDown.InvokeRequired)
                                    dropDown.Invoke(new VoidDelegate(SetStatusText));
                                else
                                {
                                    ((ToolStripSplitButton)_UI_Control).ToolTipText = GetToolTipText(user);
                                    // Image size depends on the owning form: with no
                                    // ContextMenuStrip the large icon is always used, otherwise
                                    // IconSize decides.
                                    if ((((ToolStripSplitButton)_UI_Control).Owner.FindForm().ContextMenuStrip == null))
                                        ((ToolStripSplitButton)_UI_Control).Image = _stateImagesLarge.Images[(int)user.PresenceStatus];
                                    else
                                    {
                                        switch (_iconSize)
                                        {
                                            case 0:
                                                {
                                                    ((ToolStripSplitButton)_UI_Control).Image = _stateImagesSmall.Images[(int)user.PresenceStatus];
                                                    break;
                                                }
                                            case 1:
                                                {
                                                    ((ToolStripSplitButton)_UI_Control).Image = _stateImagesMedium.Images[(int)user.PresenceStatus];
                                                    break;
                                                }
                                            default:
                                                {
                                                    ((ToolStripSplitButton)_UI_Control).Image = _stateImagesLarge.Images[(int)user.PresenceStatus];
                                                    break;
                                                }
                                        }
                                    }
                                    // The item is selected by using the state's integer value as
                                    // its position in the drop-down.
                                    if ((user.PresenceStatus != PresenceStates.Unknown))
                                        dropDown.Items[(int)user.PresenceStatus].Select();
                                }
                                break;
                            }

                        case UI_CONTROL_TYPE.ToolStripStatusLabel:
                            {
                                if ((user.PresenceStatus != PresenceStates.Unknown))
                                    StatusText = PresenceStateString(user.PresenceStatus);
                                else
                                {
                                    StatusText = string.Empty;
                                }
                                if (_contextMenu.InvokeRequired)
                                    _contextMenu.Invoke(new VoidDelegate(SetStatusText));
                                else
                                {
                                    ((ToolStripStatusLabel)_UI_Control).Text = StatusText;
                                    ((ToolStripStatusLabel)_UI_Control).Image = _stateImagesSmall.Images[(int)user.PresenceStatus];
                                    ((ToolStripStatusLabel)_UI_Control).ToolTipText = GetToolTipText(user);
                                    if ((user.PresenceStatus != PresenceStates.Unknown))
                                        _contextMenu.Items[(int)user.PresenceStatus].Select();
                                }
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("SetStatusText Error: " + ex.Message);
                Log(ex.StackTrace);
                ProjectData.ClearProjectError();
            }
        }

        private DialogResult ShowEditStatesForm()
        {
            DialogResult showEditStates = DialogResult.Cancel;
            frmEditStates editForm;
            Icon ico;
            PresenceCommon.PresenceStateDescriptor[] discriptors;
            MemoryStream stream;
            int upper;
            int cx ;
            try
            {
                editForm = new frmEditStates(this, GetStateDescriptors());
                // The dialog is modal, and DialogClosed is raised whatever the result.
                showEditStates = editForm.ShowDialog();
                DialogClosed();
                // On OK, each descriptor marked HasCustomImage uploads the form's icon for its
                // state, skipping a missing icon. The whole descriptor array is then sent, and
                // LoadStateDescriptors reloads, fetching the uploaded icons back.
                if (showEditStates == System.Windows.Forms.DialogResult.OK)
                {
                    discriptors = editForm.GetDescriptors();
                    upper = discriptors.Length - 1;
                    cx = 0;
                    while ((cx <= upper))
                    {
                        if (discriptors[cx].HasCustomImage)
                        {
                            ico = editForm.GetImage(discriptors[cx].State);
                            if ((ico != null))
                            {
                                stream = new MemoryStream();
                                ico.Save(stream);
                                PresenceDir.SetCustomIcon(discriptors[cx].State, stream.GetBuffer());
                            }
                        }
                        cx += 1;
                    }
                    PresenceDir.StateDescriptors = discriptors;
                    LoadStateDescriptors();
                }
            }
            catch (Exception ex)
            {
                Log("ShowEditStates: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return showEditStates;
        }

        private void ShowPresenceDetailForm()
        {
            frmPresenceDetail detailForm;
            PresenceContactItem user;
            PresenceStates state;
            try
            {
                // Works on the current user object itself, so accepted edits change it in place
                // before it is sent.
                user = _currentUser;
                detailForm = PresenceDetailForm;
                detailForm.PresenceStatus = user.PresenceStatus;
                detailForm.PresenceLocationHistory = user.PresenceLocationHistory;
                detailForm.PresenceReturnTimeHistory = user.PresenceReturnTimeHistory;
                detailForm.PresenceContactMethodHistory = user.PresenceContactMethodHistory;
                detailForm.PresenceContactMethods = AggregateContactMethods(user);
                detailForm.PresenceNoteHistory = user.PresenceNoteHistory;
                detailForm.Init();
                if ((detailForm.ShowDialog() == System.Windows.Forms.DialogResult.OK))
                {
                    user.PresenceStatus = detailForm.PresenceStatus;
                    state = PresenceStates.InTheOffice;
                    // States from InTheOffice to Unavailable are walked with state++, which relies
                    // on their values being consecutive. Each state gets its contact method,
                    // location, return time and note from the form.
                    do
                    {
                        user.SetPresenceContactMethod(detailForm[state]);
                        user.SetPresenceLocation(state, detailForm.get_PresenceLocation(state));
                        user.SetPresenceReturnTime(state, detailForm.get_PresenceReturnTime(state));
                        user.SetPresenceNote(state, detailForm.get_PresenceNote(state));
                        state++;
                    } while ((state <= PresenceStates.Unavailable));
                    // ReturnTime follows the chosen status, or MAX_DATE when the status is
                    // Unknown.
                    if ((user.PresenceStatus != PresenceStates.Unknown))
                        user.ReturnTime = user.GetPresenceReturnTime(user.PresenceStatus);
                    else
                    {
                        user.ReturnTime = PresenceConstants.MAX_DATE;
                    }
                    PresenceDir.UpdateContact(user);
                }
                // DialogClosed is raised for both OK and Cancel.
                DialogClosed();
            }
            catch (Exception ex)
            {
                Log("ShowPresenceDetailForm: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        private DialogResult ShowFuturePresenceForm(string userID, PresenceScheduleItem item, bool autoSave)
        {
            DialogResult showFuturePresenceForm = DialogResult.Cancel;
            frmSetFuturePresence presenceForm;
            PresenceContactItem contact;
            try
            {
                // An editor already open for an equal item is brought forward instead of a second
                // one being opened.
                foreach (frmSetFuturePresence childForm in _childForms)
                {
                    if ((childForm.Tag != null))
                    {
                        if (item.Equals(childForm.Tag))
                        {
                            childForm.Show();
                            childForm.BringToFront();
                            return DialogResult.OK;
                        }
                    }
                }
                contact = (PresenceContactItem)_presenceContacts[userID];
                presenceForm = new frmSetFuturePresence(this, contact);
                if (item.Equals(contact.CurrentDetails))
                    presenceForm.IsCurrent = true;
                presenceForm.CurrentScheduleItem = item;
                presenceForm.PresenceStatus = item.Status;
                presenceForm.PresenceTitle = item.Title;
                presenceForm.PresenceLocationHistory = contact.PresenceLocationHistory;
                presenceForm.PresenceStartTime = item.StartTime;
                presenceForm.PresenceReturnTime = item.ReturnTime;
                presenceForm.PresenceContactMethodHistory = contact.PresenceContactMethodHistory;
                presenceForm.PresenceContactMethods = AggregateContactMethods(contact);
                presenceForm.PresenceContactMethod = item.ContactMethod;
                presenceForm.PresenceForwardMode = item.ForwardMode;
                presenceForm.PresenceNote = item.Note;
                presenceForm.PresenceUniqueID = item.UniqueID;
                presenceForm.PresenceEndApplyStatus = item.EndApplyStatus;
                presenceForm.PresenceEndContactMethod = item.EndContactMethod;
                presenceForm.PresenceEndForwardMode = item.EndForwardMode;
                presenceForm.PresenceEndStatus = item.EndStatus;
                presenceForm.Text = string.Format(global::Constants.Strings.GetString("PresenceSetFuturePresenceFor"), contact.Name);
                presenceForm.Init();
                if (!string.IsNullOrEmpty(item.Location))
                    presenceForm.PresenceLocation = item.Location;
                presenceForm.Tag = item;
                // The editor is modeless, so the method returns at once. OnEditFutureFormClosed
                // applies the result, saving to the server when autoSave is true.
                presenceForm.AutoSave = autoSave;
                presenceForm.Show();
                // The closed handler is attached after Show; it detaches itself and disposes the
                // form.
                presenceForm.FormClosed += this.OnEditFutureFormClosed;
            }
            catch (Exception ex)
            {
                Log("ShowFuturePresenceForm: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return showFuturePresenceForm;
        }

        private bool ShowFuturePresenceListForm(string userID, IVoiceMail ivm)
        {
            bool showFuturePresenceListForm = false;
            frmListPresence listForm;
            PresenceContactItem contact;
            try
            {
                contact = (PresenceContactItem)_presenceContacts[userID];
                // Returns false for an ID that is not in the contact table.
                if ((contact == null))
                    return false;
                listForm = null;
                // One list form per contact: an open form is reused, so the IVoiceMail given here
                // is applied only when the form is first created.
                foreach (frmListPresence cached in _listForms)
                {
                    if (cached.PresenceItemID.Equals(contact.UniqueID))
                    {
                        listForm = cached;
                        break;
                    }
                }
                if ((listForm == null))
                {
                    listForm = new frmListPresence(this, contact.UniqueID);
                    listForm.IVM = ivm;
                    _listForms.Add(listForm);
                    listForm.FormClosed += this.OnListFormClosed;
                }
                listForm.Show();
                listForm.BringToFront();
                showFuturePresenceListForm = true;
            }
            catch (Exception ex)
            {
                Log("ShowFuturePresenceListForm: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return showFuturePresenceListForm;
        }

        private DialogResult ShowSetFuturePresenceForm(string userID, PresenceStates state, IVoiceMail ivm)
        {
            DialogResult showSetPresenceForm = DialogResult.Cancel;
            DateTime returnTime;
            frmSetFuturePresence setFormFuture;
            DateTime startTime;
            PresenceContactItem user;
            try
            {
                user = (PresenceContactItem)_presenceContacts[userID];
                setFormFuture = new frmSetFuturePresence(this, user);
                // Unknown makes the editor start from the contact's current status.
                if (state == PresenceStates.Unknown)
                    setFormFuture.PresenceStatus = user.PresenceStatus;
                else
                {
                    setFormFuture.PresenceStatus = state;
                }
                setFormFuture.PresenceLocationHistory = user.PresenceLocationHistory;
                // The default start is the next whole hour and the return one hour after it. At
                // 14:37 the start is 15:00 and the return 16:00; at 23:20 both roll into the next
                // day as 00:00 and 01:00.
                startTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0);
                startTime = startTime.Add(TimeSpan.FromHours(1d));
                returnTime = startTime.Add(TimeSpan.FromHours(1d));
                setFormFuture.PresenceReturnTime = returnTime;
                setFormFuture.PresenceStartTime = startTime;
                setFormFuture.PresenceContactMethodHistory = user.PresenceContactMethodHistory;
                setFormFuture.PresenceContactMethods = AggregateContactMethods(user);
                setFormFuture.PresenceNote = user.GetPresenceNote(user.PresenceStatus);
                setFormFuture.Text = string.Format(global::Constants.Strings.GetString("PresenceSetFuturePresenceFor"), user.Name);
                setFormFuture.IVM = ivm;
                setFormFuture.Init();
                // The editor is modeless and OnSetFutureFormClosed applies its result.
                // DialogClosed is raised as soon as the form is shown, not when it closes.
                setFormFuture.FormClosed += this.OnSetFutureFormClosed;
                setFormFuture.Show();
                DialogClosed();
            }
            catch (Exception ex)
            {
                Log("ShowSetPresenceForm: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return showSetPresenceForm;
        }

        private DialogResult ShowSetPresenceForm(string userID, PresenceStates state, IVoiceMail ivm)
        {
            DialogResult showSetPresenceForm = DialogResult.Cancel;
            frmSetPresence setForm;
            PresenceScheduleItem details;
            PresenceContactItem user;
            
            try
            {
                setForm = new frmSetPresence(this);
                setForm.UserID = userID;
                setForm.IVM = ivm;
                setForm.PresenceStatus = state;
                // The dialog is modal, and DialogClosed fires before the result is applied.
                showSetPresenceForm = setForm.ShowDialog();
                DialogClosed();
                if ((showSetPresenceForm == System.Windows.Forms.DialogResult.OK))
                {
                    user = setForm.User;
                    details = new PresenceScheduleItem();
                    details.Status = setForm.PresenceStatus;
                    details.ForwardMode = setForm.PresenceForwardMode;
                    // A contact method is kept only for immediate or both-ringing forwarding;
                    // other modes leave it unset.
                    if (details.ForwardMode == PresenceForwardMode.ForwardImmediate | details.ForwardMode == PresenceForwardMode.ForwardBothRinging)
                        details.ContactMethod = setForm.PresenceContactMethod;
                    details.Location = setForm.PresenceLocation;
                    details.ReturnTime = setForm.PresenceReturnTime;
                    details.Note = setForm.PresenceNote;
                    details.Title = setForm.PresenceTitle;
                    Log(string.Format("PresenceClient.SetPresence for {0} to {1}", user.Name.ToString(), details));
                    // The details become the contact's current presence, together with the
                    // voicemail greeting chosen for that status. The contact is then sent to the
                    // server, using the two-argument UpdateContact with true when an IVoiceMail
                    // was given.
                    user.SetPresence(details, true);
                    user.SetVmGreeting(setForm.PresenceStatus, setForm.CurrentVmGreeting);
                    if ((ivm == null))
                        PresenceDir.UpdateContact(user);
                    else
                        PresenceDir.UpdateContact(user, true);
                }
                // The form is disposed whatever the result.
                setForm.Dispose();
            }
            catch (Exception ex)
            {
                Log("ShowSetPresenceForm: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return showSetPresenceForm;
        }

        public bool UpdateContact(PresenceContactItem item)
        {
            bool contact = false;
            try
            {
                // Returns the server's result, or false when the call fails or there is no proxy.
                contact = PresenceDir.UpdateContact(item);
            }
            catch (Exception ex)
            {
                Log("UpdateContact: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return contact;
        }

        public bool VmConnected(string ID)
        {
            bool vmConnected = false;
            try
            {
                // Passes the notification to the server; errors are only logged.
                PresenceDir.VmConnected(ID);
            }
            catch (Exception ex)
            {
                Log("VmConnected: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return vmConnected;
        }

        public bool VmConnectionEnded(string ID)
        {
            bool vmConnectionEnded = false;
            try
            {
                PresenceDir.VmConnectionEnded(ID);
            }
            catch (Exception ex)
            {
                Log("VmConnectionEnded: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return vmConnectionEnded;
        }

        public void BeginShutdown()
        {
            try
            {
                // The flag makes the teardown run once per instance.
                if (!shuttingDown)
                {
                    shuttingDown = true;
                    RemoveHandlers();
                    try
                    {
                        // Unregistering can fail, for example when no channel was ever registered;
                        // such an error is ignored.
                        ChannelServices.UnregisterChannel(PresenceChannel);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.ClearProjectError();
                    }
                    // EndInvoke waits for main to finish. That is why Shutdown runs this method on
                    // its own thread: called directly from main, it would wait on itself.
                    mainAsyncInvoker.EndInvoke(mainAsyncResult);
                    PresenceVoidEvent handler = this.ShutdownEventEvent;
                    if ((handler != null))
                        handler();
                    // ShutdownEvent is raised while the logger is still open; after this point Log
                    // only raises LogEvent.
                    myLogger.Close();
                    myLogger = null;
                    _ready = false;
                }
            }
            catch (Exception ex)
            {
                Log("BeginShutdown: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        public void Shutdown()
        {
            try
            {
                // Runs BeginShutdown on a thread-pool thread and returns at once. main can
                // therefore call Shutdown and return, which lets BeginShutdown's wait on main
                // complete.
                shutdownAsyncInvoker = new shutdownDelegate(BeginShutdown);
                shutdownAsyncResult = shutdownAsyncInvoker.BeginInvoke(null, null);
            }
            catch (Exception ex)
            {
                Log("Shutdown: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void ShutdownUIwithMessage(string text)
        {
            try
            {
                ShutdownUIwithMessage(text, string.Empty);
            }
            catch (Exception ex)
            {
                Log("ShutdownUIwithMessage: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void ShutdownUIwithMessage(string text, string caption)
        {
            try
            {
                // Text and caption go to the server as a two-string collection, in that order,
                // with SHUTDOWN_WITH_MESSAGE.
                StringCollection sc = new StringCollection();
                sc.Add(text);
                sc.Add(caption);
                PresenceDir.SendPresenceClientEvent(PRESENCE_CLIENT_EVENTS.SHUTDOWN_WITH_MESSAGE, sc);
            }
            catch (Exception ex)
            {
                Log("ShutdownUIwithMessage: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void CheckEventHook(object source, ElapsedEventArgs e)
        {
            try
            {
                // The timer is stopped during the check so a slow remote call cannot overlap the
                // next tick; it is restarted after the try block, even when the check throws.
                tmrCheckEventHook.Stop();
                // Asks the server whether CriticalDelegate is still hooked for the current user. A
                // change to hooked raises ReadyEvent again. While it is not hooked, Hook is called
                // on every tick until the server reports a hook.
                if (PresenceDir.EventIsHooked(CriticalDelegate, CurrentUserID))
                {
                    if (!_hooked)
                    {
                        _hooked = true;
                        Log("PresenceClient.CheckEventHook: re-hooked");
                        PresenceVoidEvent readyEventEvent = this.ReadyEventEvent;
                        if ((readyEventEvent != null))
                            readyEventEvent();
                    }
                }
                else
                {
                    if (_hooked)
                    {
                        _hooked = false;
                        Log("PresenceClient.CheckEventHook: un-hooked");
                    }
                    Hook();
                }
            }
            catch (Exception ex)
            {
                Log("PresenceClient.CheckEventHook: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            tmrCheckEventHook.Start();
        }

        public void contextMenuItemsClick(object sender, EventArgs e)
        {
            try
            {
                PresenceStates presenceStatus = PresenceStates.Unknown;
                PresenceContactItem user = _currentUser;
                // A Tag of zero or more is a PresenceStates value and opens the modal set-presence
                // form preset to that state; -1 opens the future-events list. Both act on the
                // current user, without an IVoiceMail.
                if (Conversions.ToInteger(((ToolStripMenuItem)sender).Tag) >= 0)
                {
                    presenceStatus = (PresenceStates)Conversions.ToInteger(((ToolStripMenuItem)sender).Tag);
                    ShowSetPresenceForm(user.UniqueID, presenceStatus, null);
                }
                else
                {
                    ShowFuturePresenceListForm(user.UniqueID, null);
                }
            }
            catch (Exception ex)
            {
                Log("contextMenuItemsClick: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        public void contextMenuOpening(object sender, CancelEventArgs e)
        {
            int cx ;
            try
            {
                // Selects the item whose Tag equals the current status. The separator's null Tag
                // and the events item's -1 never match, and nothing is selected for Unknown.
                if ((_currentUser.PresenceStatus != PresenceStates.Unknown))
                {
                    int last = _contextMenu.Items.Count - 1;
                    cx = 0;
                    while ((cx <= last))
                    {
                        if (Operators.ConditionalCompareObjectEqual(_contextMenu.Items[cx].Tag, _currentUser.PresenceStatus, false))
                        {
                            _contextMenu.Items[cx].Select();
                            break;
                        }
                        cx += 1;
                    }
                }
            }
            catch (Exception ex)
            {
                Log("contextMenuOpening: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        public void dropDownItemsClick(object sender, EventArgs e)
        {
            try
            {
                PresenceStates presenceStatus = PresenceStates.Unknown;
                PresenceContactItem user = _currentUser;
                // Applies the same rules as contextMenuItemsClick; it serves the split button's
                // drop-down and the state items of the context menu.
                if (Conversions.ToInteger(((ToolStripMenuItem)sender).Tag) >= 0)
                {
                    presenceStatus = (PresenceStates)Conversions.ToInteger(((ToolStripMenuItem)sender).Tag);
                    ShowSetPresenceForm(user.UniqueID, presenceStatus, null);
                }
                else
                {
                    ShowFuturePresenceListForm(user.UniqueID, null);
                }
            }
            catch (Exception ex)
            {
                Log("dropDownItemsClick: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        public void dropDownOpening(object sender, CancelEventArgs e)
        {
            int cx ;
            try
            {
                // Runs the same search as contextMenuOpening, over the drop-down's items.
                if ((_currentUser.PresenceStatus != PresenceStates.Unknown))
                {
                    int last = dropDown.Items.Count - 1;
                    cx = 0;
                    while ((cx <= last))
                    {
                        if (Operators.ConditionalCompareObjectEqual(dropDown.Items[cx].Tag, _currentUser.PresenceStatus, false))
                        {
                            dropDown.Items[cx].Select();
                            break;
                        }
                        cx += 1;
                    }
                }
            }
            catch (Exception ex)
            {
                Log("dropDownOpening: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void OnEditFutureFormClosed(object source, FormClosedEventArgs e)
        {
            frmSetFuturePresence presenceForm;
            DialogResult result;
            PresenceScheduleItem item;
            PresenceContactItem user;
            try
            {
                presenceForm = (frmSetFuturePresence)source;
                result = presenceForm.DialogResult;
                // The form leaves the open-editor list whatever its result.
                if (_childForms.Contains(presenceForm))
                    _childForms.Remove(presenceForm);
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    // On OK, every field of the form is copied back into the schedule item held in
                    // the form's Tag, so the caller's item shows the edit even when nothing is
                    // saved.
                    user = presenceForm.PresenceUser;
                    item = (PresenceScheduleItem)presenceForm.Tag;
                    item.Status = presenceForm.PresenceStatus;
                    item.ContactMethod = presenceForm.PresenceContactMethod;
                    item.ForwardMode = presenceForm.PresenceForwardMode;
                    item.Location = presenceForm.PresenceLocation;
                    item.ReturnTime = presenceForm.PresenceReturnTime;
                    item.Note = presenceForm.PresenceNote;
                    item.StartTime = presenceForm.PresenceStartTime;
                    item.Title = presenceForm.PresenceTitle;
                    item.EndApplyStatus = presenceForm.PresenceEndApplyStatus;
                    item.EndContactMethod = presenceForm.PresenceEndContactMethod;
                    item.EndForwardMode = presenceForm.PresenceEndForwardMode;
                    item.EndStatus = presenceForm.PresenceEndStatus;
                    item.Greeting = presenceForm.VmForwardGreeting;
                    item.EndGreeting = presenceForm.VmEndGreeting;
                    // With AutoSave, an item equal to the current details replaces the current
                    // presence, and any other item updates its scheduled event; the contact is
                    // then sent to the server.
                    if (presenceForm.AutoSave)
                    {
                        if (item.Equals(user.CurrentDetails))
                        {
                            Log(string.Format("PresenceClient.UpdateCurrentPresence for {0} to {1}", user.Name.ToString(), item));
                            user.SetPresence(item);
                        }
                        else
                        {
                            Log(string.Format("PresenceClient.UpdateFuturePresence for {0} to {1}", user.Name.ToString(), item));
                            user.UpdateScheduledEvent(item);
                        }
                        PresenceDir.UpdateContact(user);
                    }
                    // An open list form for the same contact reloads its grid.
                    foreach (frmListPresence listForm in _listForms)
                    {
                        if (listForm.PresenceItemID.Equals(user.UniqueID))
                        {
                            listForm.LoadGrid();
                            break;
                        }
                    }
                }
                // Detaching and disposing here ends the form's life, whether it was shown modally
                // or not.
                presenceForm.FormClosed -= this.OnEditFutureFormClosed;
                presenceForm.Dispose();
            }
            catch (Exception ex)
            {
                Log("PresenceClient.OnEditFutureFormClosed Error: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void OnListFormClosed(object source, FormClosedEventArgs e)
        {
            frmListPresence listForm;
            try
            {
                listForm = (frmListPresence)source;
                // Only a form held in the cache is detached and disposed.
                if (_listForms.Contains(listForm))
                {
                    _listForms.Remove(listForm);
                    listForm.FormClosed -= this.OnListFormClosed;
                    listForm.Dispose();
                }
            }
            catch (Exception ex)
            {
                Log("PresenceClient.OnListFormClosed Error: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void OnSetFutureFormClosed(object source, FormClosedEventArgs e)
        {
            frmSetFuturePresence setForm;
            DialogResult result;
            PresenceScheduleItem item;
            PresenceContactItem user;
            try
            {
                setForm = (frmSetFuturePresence)source;
                result = setForm.DialogResult;
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    // On OK a new schedule item is built. A contact method is kept only for
                    // forwarding modes that use one, both at the start and at the end.
                    user = setForm.PresenceUser;
                    item = new PresenceScheduleItem();
                    item.Status = setForm.PresenceStatus;
                    item.ForwardMode = setForm.PresenceForwardMode;
                    if (item.ForwardMode == PresenceForwardMode.ForwardImmediate | item.ForwardMode == PresenceForwardMode.ForwardBothRinging)
                        item.ContactMethod = setForm.PresenceContactMethod;
                    item.Location = setForm.PresenceLocation;
                    item.ReturnTime = setForm.PresenceReturnTime;
                    item.Note = setForm.PresenceNote;
                    item.StartTime = setForm.PresenceStartTime;
                    item.Title = setForm.PresenceTitle;
                    item.EndApplyStatus = setForm.PresenceEndApplyStatus;
                    item.EndForwardMode = setForm.PresenceEndForwardMode;
                    if (item.EndForwardMode == PresenceForwardMode.ForwardImmediate | item.EndForwardMode == PresenceForwardMode.ForwardBothRinging)
                        item.EndContactMethod = setForm.PresenceEndContactMethod;
                    item.EndStatus = setForm.PresenceEndStatus;
                    item.Greeting = setForm.VmForwardGreeting;
                    item.EndGreeting = setForm.VmEndGreeting;
                    // If the current presence would still run past the new item's start, its
                    // return time is cut back to that start. A return of 17:00 with a new start of
                    // 15:00 becomes 15:00, both in the contact and in its current details.
                    if (DateTime.Compare(user.ReturnTime, item.StartTime) > 0)
                    {
                        Log(string.Format("ShowSetPresenceForm:  Adjust return time from {0} to {1}", user.ReturnTime, item.StartTime));
                        user.ReturnTime = item.StartTime;
                        if ((user.CurrentDetails != null))
                            user.CurrentDetails.ReturnTime = user.ReturnTime;
                    }
                    // A start later than now becomes a scheduled event; a start now or earlier is
                    // applied at once as the current presence.
                    if (DateTime.Compare(setForm.PresenceStartTime, DateTime.Now) > 0)
                    {
                        Log(string.Format("PresenceClient.SetFuturePresence for {0} to {1}", user.Name.ToString(), item));
                        user.UpdateScheduledEvent(item);
                    }
                    else
                    {
                        Log(string.Format("PresenceClient.SetPresence for {0} to {1}", user.Name.ToString(), item));
                        user.SetPresence(item);
                    }
                    // The contact is sent to the server, and a matching open list form reloads its
                    // grid.
                    PresenceDir.UpdateContact(user);
                    foreach (frmListPresence listForm in _listForms)
                    {
                        if (listForm.PresenceItemID.Equals(user.UniqueID))
                        {
                            listForm.LoadGrid();
                            break;
                        }
                    }
                }
                setForm.FormClosed -= this.OnSetFutureFormClosed;
                setForm.Dispose();
            }
            catch (Exception ex)
            {
                Log("PresenceClient.OnSetFutureFormClosed Error: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void OnTimedEvent(object source, ElapsedEventArgs e)
        {
            try
            {
                // Each tick copies pixel column x from NextPresenceImage into tempImage, shows the
                // result and restarts the timer. A 16-pixel-wide image takes 16 ticks to wipe
                // across.
                tmrAnimate.Stop();
                if (x < CurrentPresenceImage.Width)
                {
                    try
                    {
                        int finish = tempImage.Height - 1;

                        for (int cx = 0; cx <= finish; cx++)
                            tempImage.SetPixel(x, cx, NextPresenceImage.GetPixel(x, cx));
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("OnTimedEvent" + ex.Message);
                        ProjectData.ClearProjectError();
                    }
                    x = x + 1;
                    ((ToolStripSplitButton)_UI_Control).Image = tempImage;
                    ((ToolStripSplitButton)_UI_Control).Owner.Refresh();
                    tmrAnimate.Start();
                }
                else
                {
                    // Once x reaches the width, the new image becomes current and is shown whole,
                    // and the timer stays stopped.
                    tmrAnimate.Stop();
                    CurrentPresenceImage = NextPresenceImage;
                    ((ToolStripSplitButton)_UI_Control).Image = CurrentPresenceImage;
                }
            }
            catch (Exception ex)
            {
                Log("PresenceClient.OnTimedEvent: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        public void PresenceClientEventHandler(PRESENCE_CLIENT_EVENTS evt, object arg)
        { 
            ContactRemovedEventEventHandler contactRemovedEventEvent;
            MobileInfoChangedEventEventHandler mobileInfoChangedEvent;
            ContactAddedEventEventHandler contactAddedEventEvent;
            PresenceContactEvent contactUpdatedEventEvent;

            try
            {
                switch (evt)
                {
                    // An added contact is copied from the server's contact list only when it is
                    // not already present; ContactAddedEvent is raised either way.
                    case PRESENCE_CLIENT_EVENTS.ADD_CONTACT:
                        {
                            if ((_presenceContacts.Contains(Conversions.ToString(arg)) == false))
                            {
                                Log("PresenceClientEventHandler:  Add Contact " + arg.ToString());
                                _presenceContacts.Add(Conversions.ToString(arg), PresenceDir.PresenceContactList[Conversions.ToString(arg)]);
                            }
                            contactAddedEventEvent = this.ContactAddedEventEvent;
                            if ((contactAddedEventEvent != null))
                                contactAddedEventEvent(Conversions.ToString(arg));
                            break;
                        }

                    // Definition changes reload descriptors and icons, then rebuild the menus and
                    // the status image.
                    case PRESENCE_CLIENT_EVENTS.DEFINITION_CHANGE:
                        {
                            Log("PresenceClientEventHandler:  Definitions Change ");
                            LoadStateDescriptors();
                            LoadUIControl();
                            break;
                        }

                    case PRESENCE_CLIENT_EVENTS.LOG:
                        {
                            Log(Conversions.ToString(arg));
                            break;
                        }

                    case PRESENCE_CLIENT_EVENTS.MOBILITY_CHANGE:
                        {
                            Log("PresenceClientEventHandler:  Mobility Change ");
                            mobileInfoChangedEvent = this.MobileInfoChangedEventEvent;
                            if ((mobileInfoChangedEvent != null))
                                mobileInfoChangedEvent((MobileAccountData)arg);
                            break;
                        }

                    case PRESENCE_CLIENT_EVENTS.REMOVE_CONTACT:
                        {
                            // Removing an absent ID changes nothing; ContactRemovedEvent is raised
                            // either way.
                            if (_presenceContacts.Contains(Conversions.ToString(arg)))
                                _presenceContacts.Remove(Conversions.ToString(arg));
                            Log("PresenceClientEventHandler:  Remove Contact " + arg.ToString());
                            contactRemovedEventEvent = this.ContactRemovedEventEvent;
                            if ((contactRemovedEventEvent != null))
                                contactRemovedEventEvent(Conversions.ToString(arg));
                            break;
                        }

                    case PRESENCE_CLIENT_EVENTS.UPDATE_CONTACT:
                        {
                            Log("PresenceClientEventHandler:  Update Contact " + arg.ToString());
                            // An existing entry is replaced by a clone of the item sent, while a
                            // new entry stores the item itself. When it is the current user, the
                            // item sent becomes _currentUser and the status display is redrawn.
                            if ((_presenceContacts.Contains(((PresenceContactItem)arg).UniqueID)))
                                _presenceContacts[((PresenceContactItem)arg).UniqueID] = (PresenceContactItem)((PresenceContactItem)arg).Clone();
                            else
                            {
                                _presenceContacts.Add(((PresenceContactItem)arg).UniqueID, (PresenceContactItem)arg);
                            }
                            if (0 == String.Compare(((PresenceContactItem)arg).UniqueID, _currentUser.UniqueID, false))
                            {
                                _currentUser = (PresenceContactItem)arg;
                                SetStatusText();
                            }
                            // ContactUpdatedEvent receives the item as sent, not the stored clone.
                            contactUpdatedEventEvent = this.ContactUpdatedEventEvent;
                            if ((contactUpdatedEventEvent != null))
                                contactUpdatedEventEvent((PresenceContactItem)arg);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as an argument of an unexpected type, is logged with its stack
                // trace.
                Log("PresenceClientEventHandler: " + ex.Message);
                Log(ex.StackTrace);
                ProjectData.ClearProjectError();
            }
        }

        public void StatusBarPanelClickEventHandler(object sender, StatusBarPanelClickEventArgs e)
        {
            try
            {
                // The StatusBar raises PanelClick for all of its panels, so only a right click on
                // this client's panel opens the detail form.
                if ((e.StatusBarPanel == UI_Control) && (e.Button == System.Windows.Forms.MouseButtons.Right))
                    ShowPresenceDetailForm();
            }
            catch (Exception ex)
            {
                Log("StatusBarPanelClickEventHandler: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        public void ToolStripStatusLabelMouseDownEventHandler(object sender, MouseEventArgs e)
        {
            try
            {
                // A right click opens the context menu at the mouse position, placed relative to
                // the label's owning strip.
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                    _contextMenu.Show(((ToolStripStatusLabel)_UI_Control).Owner, e.Location);
            }
            catch (Exception ex)
            {
                Log("ToolStripStatusLabelMouseDownEventHandler: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        public void ToolStripStatusLabelMouseUpEventHandler(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                    ShowPresenceDetailForm();
            }
            catch (Exception ex)
            {
                Log("ToolStripStatusLabelMouseUpEventHandler: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        public void LabelMouseDownEventHandler(object sender, MouseEventArgs e)
        {
            try
            {
                // Any mouse button on the label opens the context menu at the pointer.
                _contextMenu.Show((Label)_UI_Control, e.Location);
            }
            catch (Exception ex)
            {
                Log("LabelMouseDownEventHandler: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Used with Control.Invoke to rerun LoadUIControl and SetStatusText on the UI thread.
        /// </summary>
        private delegate void VoidDelegate();

        /// <summary>
        /// mainDelegate and shutdownDelegate exist for their BeginInvoke, which runs main and
        /// BeginShutdown on thread-pool threads.
        /// </summary>
        private delegate void mainDelegate(string[] a);

        private delegate void shutdownDelegate();

        /// <summary>
        /// The kinds of UI object the client can drive; the UI_Control setter chooses one, and
        /// every UI method branches on it.
        /// </summary>
        private enum UI_CONTROL_TYPE
        {
            None = 0,
            StatusBarPanel = 1,
            ToolStripSplitButton = 2,
            ToolStripStatusLabel = 3,
            Label = 4
        }
    }
}
