/// <summary>
/// AddInClient is the main class for the Outlook Extension.  It maintains the connection with the 
/// Call center Desktop Suite and manages the telephone calls.
/// </summary>
using System;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Threading;
using System.Timers;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Lifetime;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml.Serialization;
using Microsoft.Win32;
using ElriNia;
using TorvoTix.Directory;
using TorvoTix.CtiClient;
using PresenceClient;
using PresenceCommon;
using TorvoTix.UdpEvent;
using Constants;

using Outlook = Microsoft.Office.Interop.Outlook;
using AddinExpress.MSO;

namespace CygnusAddIn
{
	/// <summary>
	/// Connects the add-in to a separately running phone application, or to a shared server, over
	/// .NET Remoting, and turns that link into call control, contact pops and presence. Initialize
	/// finds or launches the phone process. InitProc then registers a TCP channel through
	/// InitRemoting, fetches the manager proxies, and starts a UDP event receiver and a keep-alive
	/// timer. OpenDevice opens one device and hooks a CtiEventMonitor, whose events reach
	/// CallStateChange, CallInfoChange and RemoveCall; these keep m_calls, m_callEntries and
	/// m_callXref in step. Transfer and conference requests pass through one reusable destination
	/// form and run on thread-pool workers. Power events and the timer suspend, resume or shut down
	/// the connection.
	/// </summary>
	internal class AddInClient
    {
        /// <summary>
        /// Process name that MonitorProcess searches for. It stays fixed, while m_exeName can be
        /// replaced by SetPaths with the name of whatever phone executable it finds.
        /// ApplicationActive and MonitorProcess can therefore look for different process names.
        /// </summary>
        internal const string REMOTE_APP_NAME = "CaltetixPhone";
        /// <summary>
        /// Registry key under the current user that SetPaths and Initialize read. It is consulted
        /// only when the phone executable is not found beside the add-in assembly. Its Path, Exe
        /// and BindTo values are read from it.
        /// </summary>
        internal const string BASE_KEY = @"Software\TorvoTix\CtiPhone";
        /// <summary>
        /// Registry value holding a folder; the phone executable name is appended to it to form the
        /// launch path.
        /// </summary>
        internal const string REMOTE_APP_DIR= "Path";
        /// <summary>
        /// Registry value holding a full executable path. It is read after the Path value, so when
        /// both are present it wins over the folder-based path.
        /// </summary>
        internal const string EXE_KEY = "Exe";
        /// <summary>
        /// Registry value holding a boolean string such as "True". It is parsed into boundToIp,
        /// which makes InitRemoting bind the TCP channel to m_settings.LocalIP instead of all
        /// interfaces.
        /// </summary>
        internal const string BIND_TO_KEY = "BindTo";
        /// <summary>
        /// Size of the m_addrNames cache. GetNameForAddress caches names only for addresses below
        /// this bound; larger addresses are fetched from the device on every call.
        /// </summary>
        internal const int MAX_ADDRS = 240;
        #region private Members
        /// <summary>
        /// Identifier of this client instance. InitProc registers it with the remote manager,
        /// KeepAliveProc sends it with each keep-alive, and Shutdown and the InitProc error path
        /// release it, so the same value must be used for the whole connection.
        /// </summary>
        internal string m_guid = Guid.NewGuid().ToString();
        /// <summary>
        /// Process name without extension, as Process.GetProcessesByName expects. ApplicationActive
        /// uses it to decide whether the phone application runs, and Initialize appends ".exe" to
        /// build the launch path.
        /// </summary>
        internal string m_exeName = "CaltetixPhone";
        internal string m_exePath = string.Empty;
        internal string m_user = string.Empty;
        /// <summary>
        /// Settings shared with the phone application. InitProc and KeepAliveProc replace this
        /// object wholesale with a newly loaded CygSettings, so a reference taken earlier by other
        /// code may point to an outdated copy.
        /// </summary>
        internal CygSettings m_settings = new CygSettings();
        /// <summary>
        /// Launch guard for Initialize. Only the call that sees true may spawn the phone process;
        /// it is cleared on that first attempt, or as soon as a running process is found, so later
        /// calls with no process return false instead of launching again.
        /// </summary>
        internal bool m_firstTime = true;
        /// <summary>
        /// Raised by EnableCommands with the refreshed feature mask so menu and ribbon commands can
        /// update; it may be null, in which case nothing is notified.
        /// </summary>
        internal EnableCommandsEvent CommandUpdate;
        /// <summary>
        /// Time of the most recent call or device event, refreshed by CallStateChange and
        /// DeviceChange.
        /// </summary>
        internal DateTime m_lastEventTime = DateTime.Now;
        /// <summary>
        /// Serializes CallStateChange, CallInfoChange and CallReply, which read and replace entries
        /// in m_calls, m_callEntries and m_callXref. Monitor locks are reentrant, so
        /// CallStateChange can call CallInfoChange on the same thread without blocking.
        /// </summary>
        private object _EventLock = new object();
        /// <summary>
        /// Lock used only by DeviceChange. It is separate from _EventLock, so device-state updates
        /// do not wait for call-event processing.
        /// </summary>
        private object _BlfLock = new object();
        #endregion
        #region Remoting Members
        /// <summary>
        /// Host passed to the UDP event receiver. InitProc replaces it with m_settings.LocalIP, the
        /// shared-services server address or Settings.Server, depending on the connection mode.
        /// </summary>
        internal string m_server = "127.0.0.1";
        /// <summary>
        /// Held only for the ServerPort property; the connection code uses m_port and Settings.Port
        /// instead.
        /// </summary>
        internal string m_svrPort = "8888";
        internal string m_providerName = string.Empty;
        /// <summary>
        /// User-side presence switch. OpenDevice ANDs it with the licence check to produce
        /// m_enablePresence, so false here keeps presence off even when the licence allows it.
        /// </summary>
        internal bool m_allowPresence = true;
        /// <summary>
        /// Proxy for the phone application's remote manager. It is null in shared-services mode,
        /// and Resume uses its presence to decide whether the device comes from the manager object
        /// or from ICtiManager.OpenDevice.
        /// </summary>
        internal RmtMgr m_remote;
        /// <summary>
        /// CTI manager proxy. Null means not connected; Initialize reports failure and most calls
        /// are skipped while it is null.
        /// </summary>
        internal ICtiManager m_manager;
        internal SelteLioDevice m_device;
        /// <summary>
        /// True once the manager proxy came from ConnectSharedServices. CreatePresenceClient then
        /// reuses m_manager for presence, and KeepAliveProc does not renew the presence manager's
        /// lease separately because it is the same object.
        /// </summary>
        internal bool m_remoteCC = false;
        /// <summary>
        /// Descriptor of the opened device. It supplies CurrentExtension and the device ID passed
        /// to CloseDevice, MonitorDevice, Suspend and Resume.
        /// </summary>
        internal DeviceDescriptor m_devDesc;
        internal CtiUser m_curUser;
        /// <summary>
        /// Cached device list. GetDevices fetches it only while it is null, and Initialize resets
        /// it to null so a new connection lists devices again.
        /// </summary>
        internal DeviceDescriptorList m_devList = null;
        /// <summary>
        /// Feature bits last read from the device. The Can* properties and Dial test single bits
        /// here, so a stale mask can allow or refuse a command until EnableCommands refreshes it.
        /// </summary>
        internal TelephonyFeatures m_curMask;
        #endregion

        #region Phone State Members
        /// <summary>
        /// Latest descriptor of every known call, keyed by handle through Find. Each event replaces
        /// the stored descriptor with the newer one.
        /// </summary>
        internal CallDescriptorList m_calls;
        /// <summary>
        /// Rows of the call table. One row can hold several calls, for example a call and its
        /// consult call, or the members of a conference.
        /// </summary>
        internal CallEntryList m_callEntries;
        /// <summary>
        /// Maps each call handle to the row that holds it. Several handles can map to the same row,
        /// and RemoveCall deletes the handle's entry only when the row was found.
        /// </summary>
        internal Dictionary<int, CallTableEntry> m_callXref;
        /// <summary>
        /// Name cache indexed by address number. Null means the name has not been fetched yet; an
        /// empty string means it was fetched and is empty.
        /// </summary>
        internal string[] m_addrNames;
        /// <summary>
        /// First conference call seen. CallStateChange uses it to merge calls on the same address
        /// into the conference row, and RemoveCall clears it when that call goes away.
        /// </summary>
        internal CallDescriptor confCall;
        /// <summary>
        /// Most recent call reported Connected. It is cleared when that same call reports any other
        /// state, and EnableDestination uses it to pick the row for a transfer or conference.
        /// </summary>
        internal CallDescriptor actCall;
        /// <summary>
        /// Row of the active call, captured when the destination window opens. While set, new
        /// consult calls are added to this row instead of getting their own.
        /// </summary>
        internal CallTableEntry activeEntry;
        /// <summary>
        /// First row that reached a settled state. It is assigned only while null, and it is the
        /// fallback row for consult and conference calls that arrive without one.
        /// </summary>
        internal CallTableEntry currentRow;
        #endregion
        #region Path Members
        /// <summary>
        /// Number of digits in an internal number, from the manager. A caller ID longer than this
        /// counts as external for PopExternal: with a length of 4, "2045" is internal and "5551234"
        /// external.
        /// </summary>
        internal int m_dialPlanLength;
        // Application Execution Paths
        internal string m_appPath;
        /// <summary>
        /// True between a suspend and the end of Resume. OpenDevice refuses to open a device while
        /// it is set.
        /// </summary>
        internal bool m_suspended;
        /// <summary>
        /// Timer that runs KeepAliveProc. InitProc starts it with a 60-second period, Suspend
        /// pauses it, Resume restarts it with 30 seconds, and Shutdown disposes it.
        /// </summary>
        internal System.Threading.Timer m_keepAlive;
        internal LicenseMode m_acquiredLicense;
        /// <summary>
        /// True when the UDP notification test failed. OpenDevice copies it into the listener so
        /// events are fetched by polling instead of being pushed.
        /// </summary>
        internal bool m_polled = false;
        /// <summary>
        /// Chooses SOAP instead of binary formatters in InitRemoting. It has effect only if set
        /// before the first channel is registered, because InitRemoting registers a channel only
        /// once per process.
        /// </summary>
        internal bool m_useSoap = false;
        /// <summary>
        /// UDP receiver for server events. The listener is built on it, and InitProc replaces it on
        /// every connect after shutting down any previous one.
        /// </summary>
        internal UdpEventReceiver m_evtReceiver;
        /// <summary>
        /// Event monitor created once in OpenDevice and reused on later opens. CloseDevice unhooks
        /// its handlers and releases it.
        /// </summary>
        internal CtiEventMonitor m_listener;
        #endregion
        #region Presence API Members
        /// <summary>
        /// Set by ClientShutdownEvent once the presence client reports it has shut down, so
        /// DestroyPresenceClient does not ask it to shut down again.
        /// </summary>
        private bool ClientShutdownComplete;
        // Special Presence objects
        private PresenceClient.PresenceClient myPresenceClient = null;
        /// <summary>
        /// Null when the shared-services manager could not be fetched. EditScheduledItem then
        /// passes no voice-mail object, so no greeting names are offered.
        /// </summary>
        private ICtiManager presCtiManager = null;        // Private instances of remote objects to avoid mismatch with Desktop Suite Client
        /// <summary>
        /// True when a presence contact matched this extension. CreatePresenceClient clears it
        /// before re-raising the ready event so the match is recomputed.
        /// </summary>
        private bool presenceClientReady = false;
        #endregion
        #region Event Handlers
        /// <summary>
        /// The handler delegates are stored so CloseDevice can remove the exact instances that
        /// OpenDevice added to the listener.
        /// </summary>
        private CallStateEvent m_callStateHandler;
        private CallRemoveEvent m_callRemoveHandler;
        private CallInfoEvent m_callInfoHandler;
        private CallReplyEvent m_callReplyHandler;
        private DisplayChangeEvent m_displayChangeHandler;
        private DeviceStateChangeEvent m_deviceChangeHandler;
        #endregion

        // Local override to accommodate conferences and transfers
        internal int m_port;
        /// <summary>
        /// Local TCP port of the remoting channel, set by InitRemoting to m_port + 3 and raised by
        /// 2 after each failed registration. InitProc also uses it as the first port tried for the
        /// UDP receiver.
        /// </summary>
        internal int myPort;
        /// <summary>
        /// Set from the BindTo registry value. When true and LocalIP is known, InitRemoting binds
        /// the channel to that address.
        /// </summary>
        internal bool boundToIp;
        internal bool m_standAlone;
        /// <summary>
        /// Set at the end of InitProc even after an exception. Initialize returns it only when a
        /// manager proxy exists, so a failed connect still reports false.
        /// </summary>
        internal bool m_initComplete = false;
        /// <summary>
        /// True once the connection is treated as lost. KeepAliveProc stops its timer when it sees
        /// this. Shutdown and Remote_Exited set it; InitProc and Resume clear it.
        /// </summary>
        internal bool m_connectionDead = false;
        /// <summary>
        /// Local time minus server time, recomputed on every ServerTime read; zero while no manager
        /// exists.
        /// </summary>
        internal TimeSpan m_svrTimeBias;
        internal DateTime m_svrTime;
        /// <summary>
        /// Contact manager that receives pops and call-state notifications. When null, no contact
        /// lookup or pop happens.
        /// </summary>
        protected ContactMapper m_crm;
        /// <summary>
        /// Cleared on every call state event and every call reply.
        /// </summary>
        internal bool m_dialing = false;
        internal bool m_enablePresence = false;
        /// <summary>
        /// Call that was active when the destination window opened. StopConference unholds it when
        /// no conference exists, and RemoveCall clears it when that call ends.
        /// </summary>
        protected CallDescriptor destCall;
        /// <summary>
        /// Conference call saved by StopConference. When CallStateChange later sees this call on
        /// hold, it queues an unhold and clears the field, so the unhold is issued once.
        /// </summary>
        protected CallDescriptor restoreCall;
        /// <summary>
        /// Guard checked by UnholdCall. It is cleared when CallStateChange receives any event for
        /// this call.
        /// </summary>
        protected CallDescriptor unheldCall;
        /// <summary>
        /// Single destination form shared by transfer and conference. EnableDestination swaps the
        /// panel inside it rather than creating a new form.
        /// </summary>
        protected System.Windows.Forms.Form fDest;
		protected System.Windows.Forms.Panel pnlDest;
		/// <summary>
		/// Current destination operation; NoDest means no transfer or conference dialog is in use.
		/// It gates the Can* properties through DestinationActive.
		/// </summary>
		protected DestinationStates destState = DestinationStates.NoDest;
		protected TransferPanel transferPanel;
		protected ConfPanel confPanel;

		/// <summary>
		/// Watches for the dial hot key and delivers highlighted text to OnHighlightTextReceived.
		/// </summary>
		internal HighlightGrabber m_hlGrabber;
        /// <summary>
        /// Raised at the end of ClientReadyEvent whether or not a presence contact matched this
        /// extension.
        /// </summary>
        internal PresenceClient.PresenceClient.ReadyEventEventHandler PresenceReady;
        /// <summary>
        /// Phone process found by MonitorProcess. ApplicationActive calls Remote_Exited when this
        /// process has exited, and Remote_Exited clears the field.
        /// </summary>
        private Process pRemote;

        /// <summary>
        /// AddInClient Constructor
        /// </summary>
        internal AddInClient()
        {
            // Device and connection fields start empty; Initialize and OpenDevice fill them later.
            m_manager = null;
            m_device = null;
            m_devDesc = null;
            m_devList = null;
            m_suspended = false;
            m_curMask = TelephonyFeatures.None;
            // Create Call list
            m_calls = new CallDescriptorList();
            // Settings starts as a fresh AddinSettings. Initialize, InitProc and OpenDevice read
            // its shared-services flags, server and port, so its values must be set before they
            // run.
            Settings = new AddinSettings();
            // Clear member arrays
            m_addrNames = new string[MAX_ADDRS];
            for (int i = 0; i < MAX_ADDRS; i++)
                m_addrNames[i] = null;
            // Application Paths from registry
            m_appPath = LogUtil.WorkingFolder;
            m_user = string.Empty;
            m_callEntries = new CallEntryList();
            m_callXref = new Dictionary<int, CallTableEntry>();
            // The static power event keeps a reference to this instance. A suspend closes the
            // device, and a resume queues Resume on the thread pool.
            SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(PowerModeChanged);
			pnlDest = new Panel();
            // The form is built once and reused; EnableDestination later clears and refills its
            // controls.
            fDest = new Form();
			fDest.Controls.Add(pnlDest);
            fDest.Top = 200;
            fDest.Left = 200;
			fDest.FormBorderStyle = FormBorderStyle.FixedSingle;
			fDest.StartPosition = FormStartPosition.CenterScreen;
			// With no control box the caption offers no close button, so the window is hidden
			// through DisableDestination or EnableDestination.
			fDest.ControlBox = false;
			System.Reflection.Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            try
            {
                // The icon comes from an embedded resource. If the stream cannot be read, the Icon
                // constructor throws, the error is logged, and the form keeps its default icon.
                System.IO.Stream file = thisExe.GetManifestResourceStream("CygnusAddIn.Phone.ico");
                fDest.Icon = new Icon(file);
            }
            catch (Exception ex)
            {
                Log(@"Load Icon Error: " + ex.Message);
            }
			pnlDest.Dock = DockStyle.Fill;
            // Both panels are created once and get this client as Owner so their buttons can call
            // back into it.
            transferPanel = new TransferPanel();
            transferPanel.Owner = this;
            confPanel = new ConfPanel();
            confPanel.Owner = this;
            m_hlGrabber = new HighlightGrabber();
            // Highlighted text is checked and dialled by OnHighlightTextReceived; log lines from
            // the grabber go to the add-in log.
            m_hlGrabber.HighlightTextReceived += new HighlightTextHandler(OnHighlightTextReceived);
            m_hlGrabber.LogMessage += new HighlightTextHandler(OnHighlightLogMessage);
            // SetPaths runs last so m_exeName is known before Initialize calls ApplicationActive.
            SetPaths();
        }

        /// <summary>
        /// Locate the Desktop Suite executable from the add-in folder or the registry.
        /// </summary>
        private void SetPaths()
        {
            // Search order for the phone executable: first beside the add-in assembly; then the
            // registry Path folder, overridden by the Exe value; then any file in the working
            // folder whose name ends in "phone.exe". The name found becomes m_exeName.
            try
            {
                RegistryKey MyKey;
                // Check for residual port key in the registry
                MyKey = Registry.CurrentConfig.OpenSubKey(@"Software\TorvoTix\RemoteManager", true);
                if (MyKey != null)
                {
                    // A leftover Port value would make Initialize connect to a port from an
                    // earlier run, so it is removed before any launch.
                    MyKey.DeleteValue("Port");
                    MyKey.Close();
                }
                MyKey = Registry.CurrentUser.OpenSubKey(BASE_KEY);
                string dir;
                System.Reflection.Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                System.IO.FileInfo file = new System.IO.FileInfo(thisExe.Location);
                string workDir = file.Directory.FullName;
                string exePath = Path.Combine(workDir, "CaltetixPhone.exe");
                // The registry is read only when the executable is missing beside the assembly, so
                // a copy next to the add-in always takes precedence.
                if (MyKey != null && !File.Exists(exePath))
                {
                    dir = (string)MyKey.GetValue(REMOTE_APP_DIR, string.Empty);
                    if (!string.IsNullOrEmpty(dir))
                    {
                        workDir = dir;
                        exePath = Path.Combine(workDir, "CaltetixPhone.exe");
                    }
                    // A non-empty Exe value replaces the whole path, including any path built from
                    // the Path folder.
                    dir = (string)MyKey.GetValue(EXE_KEY, string.Empty);
                    if (!string.IsNullOrEmpty(dir))
                    {
                        exePath = dir;
                    }
                    // A missing BindTo value yields "False", and a value that does not parse sets
                    // boundToIp to false through TryParse.
                    dir = MyKey.GetValue(BIND_TO_KEY, bool.FalseString) as string;
                    if (!string.IsNullOrEmpty(dir))
                    {
                        Boolean.TryParse(dir, out boundToIp);
                    }
                }
                if (!File.Exists(exePath))
                {
                    LogUtil.Log("AddInClient.Initialize:  Application path {0} doesn't exist", exePath);
                    // Look for any phone executable in the working folder
                    string[] exeFiles = System.IO.Directory.GetFiles(workDir, "*.exe");
                    foreach (string exeFile in exeFiles)
                    {
                        // The first match in GetFiles order is taken, ignoring case; for example,
                        // "Desk.exe" is skipped and "MyPhone.EXE" is chosen.
                        if (exeFile.ToLower().EndsWith("phone.exe"))
                        {
                            exePath = Path.Combine(workDir, exeFile);
                            break;
                        }
                    }
                }
                if (File.Exists(exePath))
                {
                    System.IO.FileInfo exeInfo = new System.IO.FileInfo(exePath);
                    // The extension is dropped because GetProcessesByName expects a bare name:
                    // "MyPhone.exe" becomes "MyPhone".
                    m_exeName = exeInfo.Name;
                    if (m_exeName.ToLower().EndsWith(".exe"))
                    {
                        m_exeName = m_exeName.Substring(0, m_exeName.Length - 4);
                    }
                    Log("Desktop Suite Path = " + exePath);
                }
                else
                {
                    Log("Unable to locate Desktop Suite Path " + exePath);
                }
                // The path is kept even when no file was found, and the log records the failure.
                m_exePath = exePath;
            }
            catch (Exception ex)
            {
                LogUtil.Log("AddInClient.SetPaths Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Hiding the form while a destination operation is in progress resets that operation
        /// through DisableDestination, so commands become available again.
        /// </summary>
        private void fDest_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (!fDest.Visible && destState != DestinationStates.NoDest)
                {
                    DisableDestination();
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("Destination VisibleChanged Error: " + ex.Message);
            }
        }

        /// <summary>
        /// AddInClient Destructor
        /// </summary>
        ~AddInClient()
        {
            // The finalizer shuts down only if some remoting channel is registered. The channel
            // list is process-wide, so a channel registered by other code in the process also
            // triggers Shutdown.
            if (ChannelServices.RegisteredChannels.Length > 0)
            {
                Shutdown();
            }
        }

        /// <summary>
        /// Empty until a device has been opened and its descriptor cached.
        /// </summary>
        public string CurrentExtension
        {
            get
            {
                string extension = string.Empty;
                if (m_devDesc != null)
                {
                    extension = m_devDesc.Number;
                }
                return extension;
            }
        }

        /// <summary>
        /// Access the Desktop Suite Settings created from Data/Settings.xml.
        /// </summary>
        public ElriNia.CygSettings CygnusSettings
        {
            get
            {
                return m_settings;
            }
            set
            {
                m_settings = value;
            }
        }

        /// <summary>
        /// Expose the cached CurrentDevice to commands executed by Outlook toolbar menu and Ribbon.
        /// </summary>
        public DeviceDescriptor CurrentDevice
        {
            get
            {
                return m_devDesc;
            }
        }

        public TelephonyFeatures CurrentMask
        {
            get
            {
                return m_curMask;
            }
        }

        /// <summary>
        /// Read-only access for AddIn code to determine if voice mail transfer is a valid command.
        /// </summary>
        public bool CanVMTransfer
        {
            get
            {
                bool candoit = false;
                // True only when the device reports a voice mailbox and the phone type is not one
                // of the "AJ" types; it reads m_device, so a device must be open.
                if (m_device.hasVoiceMail() && !this.IsJapan)
                {
                    candoit = true;
                }
                return candoit;
            }
        }

        /// <summary>
        /// Falls back to 1 when no manager exists or the remote read fails; the failure is
        /// swallowed.
        /// </summary>
        public int CountryCode
        {
            get
            {
                int code = 1;
                try
                {
                    if (m_manager != null)
                    {
                        code = m_manager.CountryCode;
                    }
                }
                catch
                { }
                return code;
            }
        }

        public bool IsTypeB
        {
            get
            {
                bool isB = false;
                return isB;
            }
        }

        /// <summary>
        /// Tests the configured phone type for the "AJ" prefix. InitProc sets "A-24" when no
        /// settings file exists, which is not a Japan type.
        /// </summary>
        public bool IsJapan
        {
            get
            {
                return m_settings.PhoneType.StartsWith("AJ");
            }
        }

        /// <summary>
        /// Server-based time is required for shared hot desk users and CDR date-based event times.
        /// </summary>
        public DateTime ServerTime
        {
            // Each read is a remote call. When it succeeds it records the bias: local 10:00:05 and
            // server 10:00:00 give a bias of +5 s. A failure throws to the caller, which is why
            // KeepAliveProc uses this read to test the connection.
            get
            {
                DateTime now = DateTime.Now;
                if (m_manager != null)
                {
                    now = m_manager.ServerTime;
                    m_svrTimeBias = DateTime.Now.Subtract(now);
                }
                else
                {
                    m_svrTimeBias = new TimeSpan(0);
                }
                m_svrTime = now;
                return now;
            }
        }

        public TimeSpan ServerTimeBias
        {
            get
            {
                return m_svrTimeBias;
            }
        }

        /// <summary>
        /// These four flags pass through to Settings. UpdateActiveTable, CallInfoChange,
        /// CallStateChange and RemoveCall combine them to decide when a contact is shown and when
        /// the contact manager is told about a call.
        /// </summary>
        public bool PopRinging
        {
            get
            {
                return this.Settings.PopRinging;
            }
        }

        public bool PopAnswer
        {
            get
            {
                return this.Settings.PopAnswer;
            }
        }

        public bool PopExternal
        {
            get
            {
                return this.Settings.PopExternal;
            }
        }

        public bool PopAllCalls
        {
            get
            {
                return this.Settings.PopAllCalls;
            }
        }

        /// <summary>
        /// Server name or address
        /// </summary>
        public string Server
        {
            get
            {
                return m_server;
            }
            set
            {
                m_server = value;
            }
        }

        /// <summary>
        /// Server Port.
        /// </summary>
        public string ServerPort
        {
            get
            {
                return m_svrPort;
            }
            set
            {
                m_svrPort = value;
            }
        }

        /// <summary>
        /// The active contact manager.
        /// </summary>
        public ContactMapper CurrentCrm
        {
            get
            {
                return m_crm;
            }
            set
            {
                m_crm = value;
            }
        }

        /// <summary>
        /// The current command state. 
        /// </summary>
        public bool HasCallControl
        {
            // True while a device is open; the feature mask decides which commands are usable.
            get { return m_device != null; }
        }

        /// <summary>
        /// The current command state for Dial requests.  True to allow a new outbound call request.
        /// </summary>
        public bool CanDial
        {
            // False while a transfer or conference dialog is active, even if the device allows
            // dialling, so a second call cannot start mid-operation.
            get { return !DestinationActive && ((m_curMask & TelephonyFeatures.Dial) != 0); }
        }
        /// <summary>
        /// The current command state for Drop requests.
        /// </summary>
        public bool CanDrop
        {
            get { return !DestinationActive && ((m_curMask & TelephonyFeatures.Drop) != 0); }
        }
        /// <summary>
        /// The current command state for Transfer requests.  True if a transfer can be initiated on an active call.
        /// </summary>
        public bool CanTransfer
        {
            get { return !DestinationActive && ((m_curMask & TelephonyFeatures.Transfer) != 0); }
        }
        /// <summary>
        /// The current command state for Conference requests.  True if a conference can be initiated on an active call.
        /// </summary>
        public bool CanConference
        {
            get { return !DestinationActive && ((m_curMask & TelephonyFeatures.Conference) != 0); }
        }

        /// <summary>
        /// Monitor the connection to the Desktop Suite.
        /// </summary>
        public bool IsConnected
        {
            // Reads a remote property only to force a round trip. A reachable manager returns
            // true; if the proxy fails, the exception reaches the caller rather than turning into
            // false.
            get
            {
                bool state = false;
                if (m_manager != null)
                {
                    bool tracing = m_manager.TraceLogging;
                    state = true;
                }
                return state;
            }
        }

        /// <summary>
        /// Used to throttle background polling threads when the default user suspends the computer.
        /// </summary>
		internal bool IsSuspended
        {
            // PowerModeChanged sets this on suspend, and Resume clears it when it finishes.
            get { return m_suspended; }
        }

        internal bool FirstSpawn
        {
            get { return m_firstTime; }
            set { m_firstTime = value; }
        }

        /// <summary>
        /// Specify Remoting mode.
        /// </summary>
        internal bool UseSoap
        {
            get { return m_useSoap; }
            set { m_useSoap = value; }
        }

        /// <summary>
        /// Determine if the Desktop Suite setting allow for Presence.
        /// </summary>
        internal bool AllowPresence
        {
            get { return m_allowPresence; }
            set { m_allowPresence = value;  }
        }

        /// <summary>
        /// Folder holding Settings.xml. InitProc's local path and KeepAliveProc combine it with the
        /// file name, so it must be set before they run.
        /// </summary>
        internal string CommonAppData { get; set; }

        internal AddinSettings Settings { get; set; }

        /// <summary>
        /// Reports whether a process named m_exeName is running. If the monitored process has
        /// exited, it also calls Remote_Exited, which shuts the client down, and returns false. Any
        /// exception is ignored and leaves the result as computed so far.
        /// </summary>
        public bool ApplicationActive()
        {
            bool active = true;
            try
            {
                Process[] processes = Process.GetProcessesByName(m_exeName);
                if (processes == null || processes.Length == 0)
                {
                    active = false;
                }
                if (pRemote != null && pRemote.HasExited)
                {
                    Remote_Exited(this, new EventArgs());
                    active = false;
                }
            }
            catch
            { }
            return active;
        }

        internal bool ConnectSharedServices()
        {
            bool ok = false;
            try
            {
                string cmLoc = "tcp://" + Settings.Server + ":" + Settings.Port;
                string cmType = cmLoc + "/CtiManager";
                Log("AddInClient.ConnectSharedServices:  Fetching remote CTI Manager from " + cmType);
                m_manager = (ICtiManager)Activator.GetObject(typeof(ICtiManager), cmType);
                m_remoteCC = true;
                presCtiManager = m_manager;
            }
            catch (Exception ex)
            {
                Log(@"AddInClient.ConnectSharedServices Error: " + ex.Message);
            }
            return ok;
        }

        internal bool MatchSubnet(ElriNia.CygSettings settings)
        {
            bool success = false;
            string localAddr = string.Empty;
            int n;
            StringCollection skipAddr = new StringCollection();
            try
            {
                IPAddress service = IPAddress.Any;
                // A host name is resolved through DNS, and the first IPv4 address that is not
                // loopback is used.
                if (!IPAddress.TryParse(settings.ServiceIP, out service))
                {
                    IPHostEntry remoteEntry = Dns.GetHostEntry(settings.ServiceIP);
                    for (n = 0; n < remoteEntry.AddressList.Length; n++)
                    {
                        if (remoteEntry.AddressList[n].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork &&
                            !IPAddress.IsLoopback(remoteEntry.AddressList[n]))
                        {
                            service = remoteEntry.AddressList[n];
                            break;
                        }
                    }
                }
                LogUtil.Log("MatchSubnet:  CPU IP {0}", service.ToString());

                byte[] serial = service.GetAddressBytes();
                long serviceILong = 0;
                for (n = 0; n < serial.Length; n++)
                {
                    serviceILong = serviceILong << 8;
                    serviceILong += serial[n];
                }

                System.Net.NetworkInformation.NetworkInterface[] adapters = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
                // Without adapters the method returns false before touching settings.LocalIP.
                if (adapters == null || adapters.Length == 0)
                    return false;

                foreach (System.Net.NetworkInformation.NetworkInterface adapter in adapters)
                {
                    // Loopback adapters are skipped, since they can never share a subnet with the
                    // server.
                    if (adapter.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Loopback)
                    {
                        LogUtil.Log("MatchSubnet: Skip loopback adapter");
                        continue;
                    }
                    if (adapter.Supports(System.Net.NetworkInformation.NetworkInterfaceComponent.IPv4))
                    {
                        System.Net.NetworkInformation.UnicastIPAddressInformationCollection addresses = adapter.GetIPProperties().UnicastAddresses;
                        if (addresses != null)
                        {
                            foreach (System.Net.NetworkInformation.UnicastIPAddressInformation info in addresses)
                            {
                                if (info.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                {
                                    // Addresses that report no mask cannot be compared and are
                                    // skipped without being counted for the fallback.
                                    if (info.IPv4Mask == null)
                                    {
                                        LogUtil.Log("MatchSubnet: No mask for address {0}", info.Address);
                                        continue;
                                    }
                                    localAddr = info.Address.ToString();
                                    // Track distinct IP addresses
                                    if (skipAddr.Contains(localAddr))
                                    {
                                        LogUtil.Log("MatchSubnet: Skip duplicate IP address of {0}", localAddr);
                                    }
                                    else
                                    {
                                        skipAddr.Add(localAddr);
                                    }
                                    byte[] iAddr = info.IPv4Mask.GetAddressBytes();
                                    long maskLong = 0;
                                    for (n = 0; n < iAddr.Length; n++)
                                    {
                                        maskLong = maskLong << 8;
                                        if (n == iAddr.Length - 1 && iAddr[n] == 0xff)
                                        {
                                            LogUtil.Log(@"MatchSubnet: Ignore final tuple of 0xff for mask {0}", info.IPv4Mask);
                                            continue;
                                        }
                                        maskLong += iAddr[n];
                                    }
                                    long localLong = 0;
                                    byte[] local = info.Address.GetAddressBytes();
                                    // The loop runs over the service byte count; both addresses
                                    // are IPv4, so both have four bytes.
                                    for (n = 0; n < serial.Length; n++)
                                    {
                                        localLong = localLong << 8;
                                        localLong += local[n];
                                    }
                                    // Equal network parts mean a match, and the first matching
                                    // address wins.
                                    if ((localLong & maskLong) == (serviceILong & maskLong))
                                    {
                                        success = true;
                                        localAddr = info.Address.ToString();
                                        LogUtil.Log("MatchSubnet Succeeded for local {0} with PBX {1}", localAddr, service);
                                        settings.LocalIP = localAddr;
                                        break;
                                    }
                                    else
                                    {
                                        LogUtil.Log("MatchSubnet: No match for local {0}/{1} with PBX {2}", localAddr, info.IPv4Mask, service);
                                    }
                                }
                            }
                        }
                    }
                    // Stops scanning adapters once an address matched.
                    if (success)
                    {
                        break;
                    }
                }
                if (!success && skipAddr.Count == 1)
                {
                    settings.LocalIP = skipAddr[0];
                    success = true;
                    LogUtil.Log("MatchSubnet: No match found, using only valid IP address of {0}", settings.LocalIP);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("MatchSubnet:  Unable to compare addresses {0}", ex.Message);
            }
            return success;
        }

        // Called when the add-in is loaded
        internal bool Initialize()
        {
            // Check for running CtiApp.exe
            m_devList = null;
            // Clearing m_devList forces GetDevices to fetch a fresh list on this connection.
            Log(@"Checking for running phone process");
            try
            {
                // In shared-services mode the local phone application is not needed, and InitProc
                // connects straight to the server.
                if (Settings.UseSharedServices)
                {
                    InitProc();
                }
                else
                {
                    string dir;
                    RegistryKey MyKey;
                    // Check for residual port key in the registry
                    MyKey = Registry.CurrentConfig.OpenSubKey(@"Software\TorvoTix\RemoteManager", true);
                    if (MyKey != null)
                    {
                        // Delete the key so it isn't accesses if the Phone app is crashing
                        MyKey.DeleteValue("Port");
                        MyKey.Close();
                    }
                    // Check the registry path.
                    MyKey = Registry.CurrentUser.OpenSubKey(BASE_KEY);
                    System.Reflection.Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                    System.IO.FileInfo file = new System.IO.FileInfo(thisExe.Location);
                    string workDir = file.Directory.FullName;
                    string exePath = Path.Combine(workDir, m_exeName + ".exe");
                    // This repeats the SetPaths search with m_exeName, so the launch path follows
                    // whatever name SetPaths found.
                    if (MyKey != null && !File.Exists(exePath))
                    {
                        // The mast is to look for the regsitry entry since the Outlook add in might be running as a user or administrator and not the installing user.
                        dir = (string)MyKey.GetValue(REMOTE_APP_DIR, string.Empty);
                        if (!string.IsNullOrEmpty(dir))
                        {
                            workDir = dir;
                            exePath = Path.Combine(workDir, m_exeName + ".exe");
                        }
                        dir = (string)MyKey.GetValue(EXE_KEY, string.Empty);
                        if (!string.IsNullOrEmpty(dir))
                        {
                            exePath = dir;
                        }
                        string ipMode = MyKey.GetValue(BIND_TO_KEY, bool.FalseString) as string;
                        if (!string.IsNullOrEmpty(ipMode))
                        {
                            Boolean.TryParse(ipMode, out boundToIp);
                        }
                    }
                    // If the process is not running, only the first call may launch it; later
                    // calls return false at once.
                    if (!ApplicationActive())
                    {
                        Log(@"No running process");
                        if (m_firstTime)
                        {
                            m_firstTime = false;
                        }
                        else
                        {
                            return false;
                        }
                        // No app is running.
                        // Auto spawn the app so allow Unpacked App with all files in the shared folder.
                        Log("Outlook AddIn Version " + thisExe.GetName().Version.ToString());
                        // The working directory is the executable's folder so the application
                        // finds its own files.
                        ProcessStartInfo appInfo = new ProcessStartInfo(exePath);
                        appInfo.WorkingDirectory = workDir;
                        if (File.Exists(exePath))
                        {
                            // We could use the ClickOnce API to spawn the program, but would also have to check the registry version for the installed complete product.
                            Log(@"Launching Phone Process " + exePath);
                            // Write an empty port to the registry so we know when its ready
                            MyKey = Registry.CurrentUser.CreateSubKey(@"Software\TorvoTix\RemoteManager");
                            MyKey.SetValue("Port", string.Empty);
                            MyKey.Close();
                            // Launch the App
                            Process.Start(appInfo);
                            // Wait for the App to set the correct port number.
                            for (int n = 300; n > 0; n--)
                            {
                                System.Threading.Thread.Sleep(2000);
                                // Note the following check sometimes leads to the registry value for
                                // the port being the value from the base exe even though the base exe 
                                // has been found to not be the running process.
                                if (ApplicationActive())
                                {
                                    // Check the registry value
                                    Log(@"Found Phone Process");
                                    MyKey = Registry.CurrentUser.OpenSubKey(@"Software\TorvoTix\RemoteManager");
                                    if (MyKey != null)
                                    {
                                        dir = (string)MyKey.GetValue("Port", string.Empty);
                                        MyKey.Close();
                                        if (!string.IsNullOrEmpty(dir))
                                        {
                                            Log(@"Found Port Key " + dir);
                                            // Give app a chance to finish initialization
                                            System.Threading.Thread.Sleep(10000);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            LogUtil.Log(@"Unable to open Phone Application {0}", exePath);
                        }
                    }
                    else
                    {
                        m_firstTime = false;
                    }
                    // The Port value written by the running application gives the remoting port.
                    // An empty or non-numeric value leaves InitProc uncalled, so Initialize
                    // returns false.
                    MyKey = Registry.CurrentUser.OpenSubKey(@"Software\TorvoTix\RemoteManager");
                    // Remoting connect with shared TCP server
                    if (MyKey != null)
                    {
                        // If we have a port number, for the running remoted object, continue by setting up a TCP connection
                        string portNo = (string)MyKey.GetValue("Port", string.Empty);
                        if (!string.IsNullOrEmpty(portNo))
                        {
                            if (Int32.TryParse(portNo, out m_port))
                            {
                                // The BindTo flag is read again from this key just before InitProc
                                // uses it for channel binding.
                                string ipMode = MyKey.GetValue(BIND_TO_KEY, bool.FalseString) as string;
                                if (!string.IsNullOrEmpty(ipMode))
                                {
                                    Boolean.TryParse(ipMode, out boundToIp);
                                }
                                InitProc();
                            }
                        }
                        MyKey.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and handled like a missing connection; the result then depends
                // on m_manager.
                Log(@"AddInClient.Initialize Error: " + ex.Message);
            }
            if (m_manager != null)
            {
                // The exit watcher is attached only once a manager proxy exists.
                MonitorProcess();
            }
            if (m_manager != null)
            {
                // Reports success only when a manager proxy exists and InitProc has finished.
                return m_initComplete;
            }
            return false;
        }

        /// <summary>
        /// Closes the device on the manager under the stored user, ignoring remote errors. It then
        /// unhooks every listener handler, releases the listener and stops the hot key. Removing a
        /// newly created EventHandler works because delegates with the same target and method are
        /// equal. It always returns true and leaves m_device and m_listener null.
        /// </summary>
        public bool CloseDevice()
        {
            try
            {
                LogUtil.Log("AddInClient.CloseDevice");
                if (m_manager != null && m_device != null)
                {
                    // Close the device
                    try
                    {
                        LogUtil.Log("AddInClient.CloseDevice {0} for {1}", m_devDesc.Number, m_user);
                        m_manager.CloseDevice(m_devDesc.ID, m_user );
                    }
                    catch
                    { }
                }
                LogUtil.Log("AddInClient.CloseDevice:  Reset event listener");
				if (m_listener != null)
				{
					m_listener.CallInfoChange -= m_callInfoHandler;
					m_listener.CallReply -= m_callReplyHandler;
					m_listener.CallStateChange -= m_callStateHandler;
					m_listener.RemoveCall -= m_callRemoveHandler;
					m_listener.DisplayChange -= m_displayChangeHandler;
					m_listener.DeviceChange -= m_deviceChangeHandler;
					m_listener.FetchError -= new EventHandler(DeviceEventFetchError);
					m_listener.Release();
					m_listener = null;
				}
                if (m_hlGrabber != null)
                {
                    StopHighlightDial();
                }
            }
            catch (Exception exp)
            {
                LogUtil.Log(@"Error closing device: " + exp.Message);
                LogUtil.Log(exp.StackTrace);
            }
            m_device = null;
            m_listener = null;
            return true;
        } // CloseDevice

        public void Log(String msg)
        {
            LogUtil.Log(msg);
        }

        /// <summary>
        /// Sends the number unchanged to the device, but only when the cached mask has the Dial
        /// bit; otherwise the request is logged and dropped. Remote errors are caught and logged.
        /// </summary>
        public void Dial( string number )
        {
            try
            {
                if (m_device != null)
                {
                    if ((m_curMask & TelephonyFeatures.Dial) != 0)
                    {
                        Log("AddInClient Dialing " + number);
                        m_device.dial(number);
    	            }
                    else
                    {
                        Log("AddInClient Invalid state for Dial");
                    }
                } // device
                else
                {
                    Log("AddInClient No device for dial");
                }
            }
            catch (Exception exp)
            {
                Log("Dial Error: " + exp.Message);
            }
        }

        /// <summary>
        /// Drops the current call without checking the feature mask; the device decides whether the
        /// drop is valid.
        /// </summary>
        public void Drop()
        {
            try
            {
                if (m_device != null)
                {
                    Log("AddInClient.Drop");
                    m_device.drop();
    	        }
                else
                {
                    Log("AddInClient No device for drop");
                }
            }
            catch (Exception exp)
            {
                Log("Drop Error: " + exp.Message);
            }
        }

        /// <summary>
        /// Fetches the device list once per connection and caches it. It returns null when there is
        /// no manager and no cached list.
        /// </summary>
        public DeviceDescriptorList GetDevices()
        {
            if (m_manager != null && m_devList == null)
            {
                m_devList = m_manager.ListDevices();
            }
            return m_devList;
        }

        /// <summary>
        /// Picks the licence text by testing Value, then Basic, then Superior; the first set flag
        /// wins. Outside Japan an EnhanceCrm flag appends a suffix: Basic|EnhanceCrm gives the
        /// Basic_US text plus a space and the Enhanced text. The Japan texts get no suffix, and
        /// with no level flags the text stays "None".
        /// </summary>
        public string GetLicenseString()
        {
            string license = Constants.Strings.GetString("None");
            if (IsJapan)
            {
                 if ((m_settings.License & LicenseMode.Value) != 0)
                    license = Constants.Strings.GetString("LicenseValue_JP");
                 else if ((m_settings.License & LicenseMode.Basic) != 0)
                     license = Constants.Strings.GetString("LicenseBasic_JP");
                 else if ((m_settings.License & LicenseMode.Superior) != 0)
                     license = Constants.Strings.GetString("LicenseSuperior_JP");
            }
            else
            {
                if (IsTypeB)
                {
                    if ((m_settings.License & LicenseMode.Value) != 0)
                        license = Constants.Strings.GetString("LicenseValue_B");
                    else if ((m_settings.License & LicenseMode.Basic) != 0)
                        license = Constants.Strings.GetString("LicenseBasic_B");
                    else if ((m_settings.License & LicenseMode.Superior) != 0)
                        license = Constants.Strings.GetString("LicenseSuperior_B");
                }
                else
                {
                    if ((m_settings.License & LicenseMode.Value) != 0)
                        license = Constants.Strings.GetString("LicenseValue_US");
                    else if ((m_settings.License & LicenseMode.Basic) != 0)
                        license = Constants.Strings.GetString("LicenseBasic_US");
                    else if ((m_settings.License & LicenseMode.Superior) != 0)
                        license = Constants.Strings.GetString("LicenseSuperior_US");
                }
                if ((m_settings.License & LicenseMode.EnhanceCrm) != 0)
                {
                    license = license + " " + Constants.Strings.GetString("LicenseEnhanced");
                }
            }
            return license;
        }

        /// <summary>
        /// Returns null when no manager proxy exists.
        /// </summary>
        public CtiUserList GetUsers()
        {
            if (m_manager != null)
            {
                return m_manager.Users;
            }
            return null;
        }

        /// <summary>
        /// Opens the device for the given user and starts event monitoring. With shared services or
        /// remote call control, the device is chosen by matching the configured extension;
        /// otherwise device ID 0 is opened. On success the mask is cached, existing calls are
        /// replayed and presence eligibility is computed from the licence. Any failure leaves
        /// m_device null, destroys the presence client and returns false.
        /// </summary>
        public bool OpenDevice(string user)
        {
            if (m_manager != null)
            {
                try
                {
                    // The user is stored first so CloseDevice, Suspend and Resume close and reopen
                    // under the same name.
                    m_user = user;
                    // Close previously opened device
                    m_device = null;
                    // Don't allow a call to OpenDevice if we're suspended
                    // The Desktop Suite STA lets the close for the device proceed wihout waiting for a timeout.
                    if (IsSuspended)
                    {
                        Log("AddInClient.OpenDevice:  Return due to suspended state");
                        return false;
                    }
                    LogUtil.Log("AddInClient.OpenDevice from thread " + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                    Log("AddInClient.OpenDevice:  Fetch device list");
                    DeviceDescriptorList devices = GetDevices();
                    // ID 0 is what the manager receives when no extension matched or no matching
                    // was requested.
                    int devID = 0;
                    // Configure as client if shared services enabled in Shared Services settings dialog.
                    if (Settings.UseSharedServices)
                    {
                        // Find the entry for the current extension and open that device.
                        m_settings.CtiExtension = Settings.Extension;
                        m_settings.EnableSvc = true;
                        m_settings.UseRemoteCallControl = true;
                    }
                    if (Settings.UseSharedServices || m_settings.UseRemoteCallControl)
                    {
                        Log("AddInClient.OpenDevice:  Looking for device descriptor for extension " + m_settings.CtiExtension);
                        // With several devices, the extension is compared ignoring case and the
                        // first match is taken; with exactly one device, that device is used
                        // without comparing.
                        if (devices.Count > 1)
                        {
                            // Find the entry for the current extension and open that device.
                            for (int i = 0; i < devices.Count; i++)
                            {
                                if (string.Compare(m_settings.CtiExtension, devices[i].Number, true) == 0)
                                {
                                    devID = devices[i].ID;
                                    m_devDesc = devices[i];
                                    Log(string.Format("AddInClient.OpenDevice:  Found device ID {0} for extension {1}", devID, m_settings.CtiExtension));
                                    break;
                                }
                            }
                        }
                        else if (devices.Count == 1)
                        {
                            Log("AddInClient.OpenDevice:  Only one device to open");
                            m_devDesc = devices[0];
                        }
                        else
                        {
                            Log("AddInClient.OpenDevice: No device descriptors");
                        }
                    }

                    // Open the device and create a call monitor
                    Log("AddInClient.OpenDevice:  Invoke CtiManager.OpenDevice for device ID=" + devID.ToString());
                    m_device = m_manager.OpenDevice(devID, user);
                    if (m_device != null)
                    {
                        // If no descriptor was chosen from the list, the opened device's own
                        // descriptor is cached.
                        if (m_devDesc == null)
                        {
                            m_devDesc = m_device.Descriptor;
                        }
                        Log("AddInClient.OpenDevice Succeeded for " + m_devDesc.Number);
                        // See if we've already created an event monitor.
                        if (m_listener == null)
                        {
                            LogUtil.Log("AddInClient.OpenDevice:  Create event listener with Polled = " + m_polled.ToString());
                            m_listener = new CtiEventMonitor( m_manager, m_evtReceiver);
                            m_listener.Polled = m_polled;
                            m_callStateHandler = new CallStateEvent(CallStateChange);
                            m_listener.CallStateChange += m_callStateHandler;
                            m_callInfoHandler = new CallInfoEvent(CallInfoChange);
                            m_listener.CallInfoChange += m_callInfoHandler;
                            m_callReplyHandler = new CallReplyEvent(CallReply);
                            m_listener.CallReply += m_callReplyHandler;
                            m_callRemoveHandler = new CallRemoveEvent(RemoveCall);
                            m_listener.RemoveCall += m_callRemoveHandler;
                            m_displayChangeHandler = new DisplayChangeEvent(DisplayChange);
                            m_listener.DisplayChange += m_displayChangeHandler;
                            m_deviceChangeHandler = new DeviceStateChangeEvent(DeviceChange);
                            m_listener.DeviceChange += m_deviceChangeHandler;
                            m_listener.FetchError += new EventHandler(DeviceEventFetchError);
                        }
                        else
                        {
                            LogUtil.Log("AddInClient.OpenDevice:  Reuse existing event listener");
                        }
                        // Start event monitor
                        if (m_listener.MonitorDevice(m_devDesc.ID, false))
                        {
                            Log("AddInClient.OpenDevice:  Monitoring device " + m_devDesc.Number);
                        }
                        else
                        {
                            Log("AddInClient.OpenDevice:  Unable to monitor device " + m_devDesc.Number);
                        }

                        // Get initial features ok mask and cache
                        m_curMask = m_device.FeatureMask;
                        // Get all the call states for any preexisting calls
                        RefreshCallStates();
                        LicenseMode license = 0;

                        /* Use Device to Get License Level */
                        Log("AddInClient Use CTI Device to get current license");
                        // The licence acquired by the device decides whether shared services, and
                        // thus presence, are allowed.
                        license = m_device.AcquiredLicense;
                        Log("AddInClient Actual License = " + license.ToString());
                        m_acquiredLicense = license;

                        // Presence needs shared services enabled in either settings object, the
                        // SharedServices licence bit, and AllowPresence. With EnableSvc true and
                        // the bit present but AllowPresence false, presence stays off.
                        bool sharedAllowed = (Settings.UseSharedServices || m_settings.EnableSvc) && (license & LicenseMode.SharedServices) != 0;
                        m_enablePresence = sharedAllowed && m_allowPresence;

                        if (m_enablePresence)
                        {
                            Log("AddInClient:  Presence Allowed");
                        }
                        else
                        {
                            Log("AddInClient:  Disable presence with Shared Services = " + m_settings.EnableSvc.ToString() );
                        }
                    }
                    else
                    {
                        Log(@"AddInClient.OpenDevice:  Unable to retrieve device");
                    }

                }
                catch (Exception ex)
                {
                    Log(@"Error Opening Device: " + ex.Message);
                    Log(ex.StackTrace);
                    // The device is cleared so the method returns false.
                    m_device = null;
                    // Shutdown Presence Client
                    DestroyPresenceClient();
                }
            } // m_manager
            return m_device != null;
        } // OpenDevice

        /// <summary>
        /// Tears the connection down in order. Setting m_connectionDead first makes a concurrently
        /// running KeepAliveProc stop. Then it stops the timer, closes the device, stops the hot
        /// key, shuts the UDP receiver, releases the remote registration by m_guid, ends presence,
        /// and unregisters the "OutlookAddIn" channel. Unregistering matters because InitRemoting
        /// registers a channel only when none exists. Errors are logged, and the device, listener
        /// and mask are cleared regardless.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                m_connectionDead = true;
                Log("AddInClient Shutdown Entered");
                if (m_keepAlive != null)
                {
                    // The timer is stopped before disposal so no new callback starts while
                    // shutdown runs.
                    m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                    m_keepAlive.Dispose();
                    m_keepAlive = null;
                }
                CloseDevice();
                StopHighlightDial();
                if (m_evtReceiver != null)
                {
                    Log("Event Receiver Shutdown");
                    m_evtReceiver.Shutdown();
                    m_evtReceiver = null;
                }
                m_manager = null;
                if (m_remote != null)
                {
                    Log("Remote Release");
                    try
                    {
                        // Release errors are ignored, since the remote side may already be gone.
                        m_remote.Release(m_guid);
                    }
                    catch
                    { }
                    m_remote = null;
                }
                if (myPresenceClient != null)
                {
                    // Shutdown Presence Client
                    DestroyPresenceClient();
                    myPresenceClient = null;
                    presCtiManager = null;
                }
                // This is the channel name InitRemoting gives through props["name"].
                IChannel chan = ChannelServices.GetChannel("OutlookAddIn");
                if (chan != null)
                {
                    ChannelServices.UnregisterChannel(chan);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("Client Shutdown Error: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
            m_device = null;
            m_listener = null;
            m_curMask = TelephonyFeatures.None;
            // Forces a collection so released proxies and handles are cleaned up promptly.
            System.GC.Collect();
            Log("AddInClient Shutdown Exiting");
        } // Shutdown

		/// <summary>
		/// Shows the transfer or conference window. If a destination operation is already active
		/// and another is requested, the window is only re-shown and the state is not switched.
		/// Otherwise the state is set, the matching panel is installed and sized, and the window is
		/// shown. The active call's row and descriptor are captured so later consult calls join
		/// that row. Any other state hides the window.
		/// </summary>
		public virtual void EnableDestination(DestinationStates state, string dest)
		{
			try
			{
				// Both the current and the requested state are active, so this is a repeat or a
				// conflicting request; the existing dialog is kept.
				if (destState != DestinationStates.NoDest && state != DestinationStates.NoDest)
				{
					// Just show the window
					if (fDest != null)
					{
						if (fDest.Visible)
						{
							fDest.BringToFront();
						}
						else
						{
							fDest.Show();
						}
					}
					if (destState == state)
					{
						Log("EnableDestination Ignore duplicate enable for state " + state);
					}
					else
					{
						Log(string.Format("EnableDestination Invalid switch from {0} to {1}", destState, state));
					}
					// Commands are refreshed so DestinationActive is reflected in the UI.
					EnableCommands();
				}
				else
				{
					// Prior to or after transfer
					destState = state;
					// Just change the state in the already visible window
					if (state != DestinationStates.NoDest)
					{
							// Change the state if the dest window has already been displayed
							fDest.Controls.Clear();
							fDest.Controls.Add(pnlDest);
							pnlDest.Dock = DockStyle.Fill;
							Log("Enable Dialog State for " + state.ToString());
					}
					switch (state)
					{
						case DestinationStates.Transfer:
							pnlDest.Controls.Clear();
							// The form's client area takes the panel's size before the panel is
							// docked to fill it.
							fDest.ClientSize = transferPanel.Size;
							pnlDest.Controls.Add(transferPanel);
							transferPanel.Dock = DockStyle.Fill;
							pnlDest.Enabled = true;
							transferPanel.EnablePanel = true;
							fDest.Text = Strings.GetString("TransferCall");
							if (!string.IsNullOrEmpty(dest))
							{
								// A non-empty destination is pre-filled; an empty one leaves the
								// panel's previous value.
								transferPanel.Destination = dest;
							}
							break;
						case DestinationStates.Conference:
							pnlDest.Controls.Clear();
							fDest.ClientSize = confPanel.Size;
							pnlDest.Controls.Add(confPanel);
							confPanel.Dock = DockStyle.Fill;
							pnlDest.Enabled = true;
							confPanel.EnablePanel = true;
							fDest.Text = Strings.GetString("ConferenceCall");
							if (!string.IsNullOrEmpty(dest))
							{
								confPanel.Destination = dest;
							}
							break;
						default:
							state = DestinationStates.NoDest;
							break;
					}
					if (state != DestinationStates.NoDest)
					{
						Log("CtiClient.EnableDestination Show " + state.ToString());
						fDest.ShowInTaskbar = true;
						fDest.Show();
						// Without an active call no row is remembered, and consult calls fall back
						// to currentRow in CallStateChange.
						if (actCall == null)
						{
							activeEntry = null;
						}
						else
						{
							activeEntry = FindEntry(actCall);
							destCall = actCall;
						}
						EnableCommands();
					}
					else
					{
						// States other than Transfer and Conference end up here and hide the
						// window.
						Log("CitClient.EnableDestination Hide Destination Window");
						fDest.ShowInTaskbar = false;
						if (fDest.Visible)
						{
							fDest.Visible = false;
						}
						pnlDest.Enabled = false;
					}
				}
			}
			catch (Exception ex)
			{
				Log("CtiClient.EnableDestination Error: " + ex.Message);
			}
		}

		//
		// DisableDestination
		//
		// This function hides the destination window and clears
		// the destination state.
		//
		public void DisableDestination()
		{
			// Work items on the thread pool call this too, so it is marshalled to the form's
			// thread with a blocking Invoke. The marshalled call does the reset, and this call
			// returns right away.
			try
			{
				if (fDest.InvokeRequired)
				{
					fDest.Invoke(new DisableDest(DisableDestination));
					return;
				}
				Log("DisableDestination " + this.destState);
				if (fDest.Visible)
				{
					fDest.Visible = false;
				}
				// Disabling the panel makes DestinationActive false even before the state is
				// reset.
				pnlDest.Enabled = false;
				activeEntry = null;
				destCall = null;
				if (destState != DestinationStates.NoDest)
				{
					Log("Disable destination dialog state " + destState.ToString());
				}
			}
			catch (Exception ex)
			{
				Log("DisableDestination Error: " + ex.Message);
			}
			// The state reset and command refresh run even if hiding the form threw.
			destState = DestinationStates.NoDest;
			EnableCommands();
		} // DisableDestination

		/// <summary>
		/// A dialog submit always starts the operation.
		/// </summary>
		public void ProcessDestination(string dest)
		{
			ProcessDestination(dest, true);
		}

		//
		// processDestination
		//
		// This processes the information output from a submit
		// on the dialog and issues the command to the desktop phone.
		// Unlike the pre-dated XML version, the actual queries of the
		// commands are managed locally to avoid having to restate telephony states.
		//
		public virtual void ProcessDestination(string dest, bool start)
		{
			Log(string.Format("AddInClient.ProcessDestination {0}  with target {1}", destState, dest));
			// An empty destination is accepted only for Night, GroupPickup and Pickup. Those
			// states fall to the default branch, which just closes the dialog.
			if (!string.IsNullOrEmpty(dest) ||
			    destState == DestinationStates.Night ||
			    destState == DestinationStates.GroupPickup ||
			    destState == DestinationStates.Pickup)
			{
				// Process finishing the transfer by clearing out database
				// Transfer to directed extension
				switch (this.destState)
				{
					case DestinationStates.Transfer:
						// The panel keeps the target. With start false nothing else happens; with
						// start true the transfer runs on a worker thread so the UI does not block
						// on the remote call.
						transferPanel.Destination = dest;
						if (start)
						{
							ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessTransfer), dest);
							// If the window was already hidden, the dialog state is cleared at
							// once rather than waiting for the worker.
							if (!fDest.Visible)
							{
								DisableDestination();
							}
						}
						break;
					case DestinationStates.Conference:
						confPanel.Destination = dest;
						if (start)
						{
							// Conference works the same way: the worker chooses between set-up,
							// extend and add.
							ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessConference), dest);
							if (!fDest.Visible)
							{
								DisableDestination();
							}
						}
						break;
					default:
						Log("ProcessDestination:  Disable for state " + destState.ToString());
						DisableDestination();
						break;
				}
			}
			else
			{
				Log("Ignore ProcessDestination with Destination " + dest);
			}
		} // ProcessDestination

		/// <summary>
		/// True only while the panel is enabled and a destination state is set. DisableDestination
		/// clears both, so either one alone can end the active state.
		/// </summary>
		public bool DestinationActive
		{
			get { return pnlDest.Enabled && destState != DestinationStates.NoDest; }
		}

		//
		// These functions actually perform the transfers to initiate transfer states in a secondary thread.
		//
		internal void ProcessBlindTransfer(Object state)
		{
			try
			{
				// Runs on a worker thread with the destination string as state. The dialog is
				// closed afterwards even when the transfer failed.
				string target = state.ToString();
				LogUtil.Log("AddInClient.ProcessBlindTransfer to " + target);
				m_device.blindTransfer(target);
			}
			catch (Exception exp)
			{
				Log("ProcessBlindTransfer Error: " + exp.Message);
			}
            DisableDestination();
        }

        /// <summary>
        /// Conference steps driven by repeated submits. If a consult call exists, it is added and
        /// the dialog closes. If no conference exists, one is set up with the target. Otherwise the
        /// conference is extended. For example, the first submit of 201 starts a consult, and a
        /// later submit after 201 answers adds it. Errors close the dialog.
        /// </summary>
        internal void ProcessConference(Object state)
        {
            try
            {
                string target = state.ToString();
                // Check to see if the CtiClient is ready to issue a take back
                if (m_device.ConsultCall != null)
                {
                    Log("AddToConference Called");
                    m_device.addToConference();
                    DisableDestination();
                }
                else if (m_device.ConferenceCall == null)
                {
                    Log("SetupConference for " + target);
                    m_device.setupConference(target);
                }
                else
                {
                    Log("ExtendConference for " + target);
                    m_device.extendConference(target);
                }
            }
            catch (Exception exp)
            {
                Log("ProcessConference Error: " + exp.Message);
                DisableDestination();
            }
        }

        /// <summary>
        /// Two-step transfer. With no consult call the first submit sets one up to the target; the
        /// next submit completes the transfer and closes the dialog. Errors also close it.
        /// </summary>
        internal void ProcessTransfer(Object state)
        {
            try
            {
                string target = state.ToString();
                if (m_device.ConsultCall == null)
                {
					Log("AddInClient.ProcessTrasnfer: Setup Transfer to " + target);
                    m_device.setupTransfer(target);
                }
                else
                {
					Log("AddInClient.ProcessTransfer:  CompleteTransfer");
                    m_device.completeTransfer();
					DisableDestination();
                }
            }
            catch (Exception exp)
            {
                Log("ProcessTransfer Error: " + exp.Message);
				DisableDestination();
            }
        }


        internal void ProcessHold(Object state)
        {
            try
            {
                // The state must be a CallDescriptor; a wrong type throws, and the error is only
                // logged.
                CallDescriptor call = (CallDescriptor)state;
				Log("AddInClient.ProcessHold " + call.ToString());
                m_device.hold(call.Handle);
            }
            catch (Exception exp)
            {
                Log("ProcessHold Error: " + exp.Message);
            }
        }

        internal void ProcessUnhold(Object state)
        {
            try
            {
                CallDescriptor call = (CallDescriptor)state;
                // Delegates to UnholdCall, so its guard and hold-then-unhold order apply here too.
                UnholdCall(call);
            }
            catch (Exception exp)
            {
                Log("ProcessUnhold Error: " + exp.Message);
            }
        }

        public bool SetFuturePresence(string apptId)
        {
            bool success = false;
            return success;
        }
        
        /// <summary>
        /// Takes a held call off hold. A pending unheldCall makes it return without doing anything.
        /// Any open destination dialog is closed first. A connected active call is put on hold
        /// before the unhold is sent. Errors are logged and close the dialog.
        /// </summary>
        public void UnholdCall(CallDescriptor call)
        {
            try
            {
                // Unhold this selected call
                LogUtil.Log("AddInClient.UnholdCall " + call.ToString());
                if (unheldCall != null)
                {
                    Console.WriteLine("Already unholding call " + unheldCall);
                    LogUtil.Log("Already unholding call " + unheldCall);
                    return;
                }
                if (destState != DestinationStates.NoDest)
                {
					LogUtil.Log("UnholdCall:  Disable Destination");
                    DisableDestination();
                }
                
                // ProcessHold runs synchronously here, so the hold request for the connected call
                // is sent before the unhold request.
                if (actCall != null && actCall.State == CallStates.Connected)
                {
                    // Starting with client v1.3.0, the user is safe in submitting multiple unhold commands.
                    // Only one command is actually sent to the server.  This avoids the problem of the 
                    // UI having to block repeat commands except by system crashes.
                    this.ProcessHold(actCall);
                }
                {
                    LogUtil.Log("Provider.unhold called");
                    m_device.unhold(call.Handle);
                }
            }
            catch (Exception exp)
            {
                Log("UnholdCall Error: " + exp.Message);
                DisableDestination();
            }
        } // unhold

        /// <summary>
        /// Adds the consult or active call to the conference and closes the dialog; with neither
        /// call present it only logs.
        /// </summary>
        internal void AddToConference()
        {
            try
            {
                LogUtil.Log("AddInClient.AddToConference");
                if (m_device.ConsultCall != null || m_device.ActiveCall != null)
                {
                    // Clear the transfer process
                    LogUtil.Log("Adding consult Call to Conference:  disableDestination");
                    m_device.addToConference();
                    DisableDestination();
                }
                else
                {
                    LogUtil.Log("AddInClient.AddToConference: No Call to Add");
                }
            }
            catch (Exception exp)
            {
                Log("AddToConference Error: " + exp.Message);
                DisableDestination();
            }
        } // AddToConference

        /// <summary>
        /// Cancels a conference in progress. With a conference call, only the consult leg is
        /// dropped, and the conference call is saved in restoreCall so CallStateChange unholds it
        /// once it reports hold. With no conference, the held destination call is unheld. The
        /// dialog is closed in every case.
        /// </summary>
        public void StopConference()
        {
            try
            {
                // Make sure the task state is clear
                LogUtil.Log("AddInClient.StopConference");
                restoreCall = m_device.ConferenceCall;
                if (restoreCall != null)
                {
                    LogUtil.Log("Conference Child Count: " + restoreCall.ChildCallCount);
                    // Drop the consult call
                    CallDescriptor consult = m_device.ConsultCall;
                    if (consult != null)
                    {
                        m_device.drop(consult.Handle);
                        LogUtil.Log("Drop Consult Call " + consult.ToString());
                    }
                }
                else if (destCall != null)
                {
                    /* (11.2.6.0) The user might be hearing the background party on hold with the focus call of background party 2.
                     * Since both parties would be dropped by cleaning up the consult, we unconditionally force a check for a
                     * held destination party.  At worst, the device state doesn't reflect the hold. 
                     */
                    LogUtil.Log("Stop Conference Unhold of " + destCall.ToString());
                    m_device.unhold(destCall.Handle);
                }
            }
            catch (Exception exp)
            {
                Log("StopConference Error: " + exp.Message);
            }
            DisableDestination();
        } // StopConference

        /// <summary>
        /// A blind transfer skips the dialog and runs on a worker thread.
        /// </summary>
        public void BlindTransfer(string dest)
        {
            InitiateTransfer(dest, true);
        }

        /// <summary>
        /// Blind transfers run straight away on a worker thread. Otherwise the first request opens
        /// the transfer dialog and starts the panel. A request while the dialog is active re-shows
        /// the window and queues ProcessTransfer, which completes the transfer if a consult call
        /// exists.
        /// </summary>
        public void InitiateTransfer(string dest, bool blind)
        {
            if (blind)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessBlindTransfer), dest);
            }
            else
            {
                Log(string.Format("AddInClient.InitiateTransfer to {0} from state {1}", dest, destState));
                if (!DestinationActive)
                {
                    transferPanel.Destination = dest;
                    this.EnableDestination(DestinationStates.Transfer, dest);
                    transferPanel.Initiate();
                }
                else
                {
                    try
                    {
                        if (!fDest.Visible)
                        {
                            fDest.Show();
                            fDest.BringToFront();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log(@"AddInClient.InitiateTransfer:  Show Dest Error: " + ex.Message);
                    }
                    ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessTransfer), dest);
                }
            }
        }

        /// <summary>
        /// The first request opens the conference dialog; a request while it is active is handled
        /// like a submit, stepping through set-up, extend or add.
        /// </summary>
        public void InitiateConference(string dest)
        {
            Log(string.Format("AddInClient.InitiateConference to {0} from state {1}", dest, destState));
            if (this.DestinationActive)
            {
                this.ProcessDestination(dest, true);
            }
            else
            {
                confPanel.Destination = dest;
                this.EnableDestination(DestinationStates.Conference, dest);
                confPanel.Initiate();
            }
        }

        /// <summary>
        /// A state beginning with a digit is taken as a mailbox number: "305" goes to
        /// voiceMailTransfer("305"). Null, empty or non-numeric text uses the plain voice-mail
        /// transfer instead. Errors are logged only.
        /// </summary>
        internal void TransferVMail(Object state)
        {
            try
            {
                bool boxNo = false;
                string box = string.Empty;
                if (state != null)
                {
                    box = state.ToString();
                    if (box.Length > 0 && Char.IsDigit(box[0]))
                    {
                        boxNo = true;
                    }
                }
                Log("AddInClient.TransferVMail: " + box);
                if (boxNo)
                {
                    m_device.voiceMailTransfer(box);
                }
                else
                {
                    m_device.transferVoiceMail();
                }
            }
            catch (Exception exp)
            {
                Log("TransferVMail Error: " + exp.Message);
            }
        }

        public void TransferVoiceMail()
        {
            // An empty string selects the plain voice-mail transfer in TransferVMail.
            TransferVoiceMail(string.Empty);
        }

        public void TransferVoiceMail(string dest)
        {
            // The transfer is queued before the dialog is closed, so closing does not wait for the
            // remote call.
            ThreadPool.QueueUserWorkItem(new WaitCallback(TransferVMail), dest);
            // The unadorned transfer to voice mail requstes a dialog box that must be dismissed.
            if (destState != DestinationStates.NoDest)
            {
                Log("TransferVoiceMail:  DisableDestination");
                DisableDestination();
            }
        }

       /// <summary>
       /// The dialog is closed before the stop request, so the UI resets even if the request
       /// throws.
       /// </summary>
       public void StopTransfer()
        {
            try
            {
                Log("AddInClient.StopTransfer");
                DisableDestination();
                m_device.stopTransfer();
            }
            catch (Exception exp)
            {
                Log("StopTransfer Error: " + exp.Message);
            }
        } // StopTransfer

        /// <summary>
        /// Works only through the phone application's remote manager, and only when its client
        /// object implements IContactManager. In shared-services mode m_remote is null and nothing
        /// is added.
        /// </summary>
        public void AddToSpeedDial(TorvoTix.Directory.ContactItem item)
        {
            try
            {
                if (m_remote != null)
                {
                    MarshalByRefObject client = m_remote.GetClient();
                    if (client != null && client is IContactManager)
                    {
                        IContactManager mgr = client as IContactManager;
                        if (mgr.AddSpeedDialEntry(item))
                        {
                            LogUtil.Log("Added {0} to speed dial", item.Name);
                        }
                        else
                        {
                            LogUtil.Log("Unable to add {0} to speed dial", item.Name);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Log("AddToSpeedDial Error: " + exp.Message);
            }
        } // AddToSpeedDial

        /// <summary>
        /// Looks the row up by call handle and returns null when the handle has none.
        /// </summary>
        public CallTableEntry FindEntry(CallDescriptor call)
        {
            CallTableEntry entry = null;
            if (m_callXref.ContainsKey(call.Handle))
            {
                entry = m_callXref[call.Handle];
            }
            return entry;
        }

        public string GetString(string key)
        {
            return Strings.GetString( key );
        }

        internal bool CheckEventSink()
        {
            bool retVal = false;
            try
            {
                // First try a UDP Ping call to the server.  More robust in networks with multiple routes to and from server.
                bool checked_ok = false;
                string response = m_evtReceiver.Ping();
                if (!string.IsNullOrEmpty(response))
                {
                    // Ping should be answered with the IP:Port of the originator from the client IP:Port
                    int scan = response.IndexOf(':');
                    // The reply is split at the first colon. An IPv6 address contains colons, so
                    // its text fails to parse here and the endpoint is left unchanged.
                    if (scan > 0)
                    {
                        string strIP = response.Substring(0, scan);
                        string strPort = response.Substring(scan + 1);
                        IPAddress addr = IPAddress.Any;
                        Int32 port = 0;
                        if (IPAddress.TryParse(strIP, out addr) && Int32.TryParse(strPort, out port))
                        {
                            m_evtReceiver.LocalEndpoint = new IPEndPoint(addr, port);
                            checked_ok = true;
                        }
                    }
                }
                if (checked_ok)
                {
                    LogUtil.Log("CheckEventSink:  Set local endpoint based on UDP server PING to " + m_evtReceiver.LocalEndpoint.ToString());
                }
                else
                {
                    LogUtil.Log("CheckEventSink:  Unable to set local endpoint based on UDP PING to server from " + m_evtReceiver.LocalEndpoint.ToString());
                }
            }
            catch (Exception ex)
            {
                Log("CheckEventSink Ping Error: " + ex.Message);
            }
            // The notification test runs whether or not the ping succeeded, using whatever
            // endpoint is current.
            retVal = CheckEventSink(m_evtReceiver.LocalEndpoint.Address);
            if (!retVal)
            {
                Log("Unable to use IP Address " + m_evtReceiver.LocalEndpoint.Address.ToString());
                IPHostEntry localHost = Dns.GetHostEntry(Dns.GetHostName());
                // Each candidate address is written into the endpoint by the overload below. After
                // a full failure the endpoint holds the last address tried, which is why InitProc
                // restores it.
                for (int i = 0; i < localHost.AddressList.Length; i++)
                {
                    if (localHost.AddressList[i].AddressFamily == m_evtReceiver.RemoteEndpoint.AddressFamily)
                    {
                        Log("CheckEventSink local address " + localHost.AddressList[i].ToString());
                        retVal = CheckEventSink(localHost.AddressList[i]);
                        if (retVal)
                        {
                            Log("Using local address " + localHost.AddressList[i].ToString());
                            break;
                        }
                    }
                }
            }
            else
            {
                Log("CheckEventSink:  Using local address " + m_evtReceiver.LocalEndpoint.Address.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Tests one address. It registers a throw-away event source for the endpoint, asks the
        /// server to notify it, and watches the source's LastFetchTime, which changes only when a
        /// notification arrives. The wait is 20 polls of 200 ms, about 4 s. The source is removed
        /// afterwards whatever the result.
        /// </summary>
        internal bool CheckEventSink(IPAddress addr)
        {
            bool retVal = false;
            try
            {
                // The address is changed in place on the receiver's endpoint, so it stays changed
                // even when this test fails.
                m_evtReceiver.LocalEndpoint.Address = addr;
                // First create a detached event source.
                UdpEventSource source = new UdpEventSource(System.Guid.NewGuid(), m_evtReceiver.LocalEndpoint);
                // This complicated call fetches the local time at the client when the receive Last Fetch time is updated in the event receiver.
                // It is a way to test if the event notification works from the server without the extra messages and calculations otherwise
                // required to synchronize a double hop back to the server.
                DateTime saveFetch = source.LastFetchTime;

                // Add the source as if we had this endpoint registered.
                m_evtReceiver.AddSource(source);
                // Automatically designate that the server should check our proposed endpoint.
                m_manager.SendNotify(source.ID, m_evtReceiver.LocalEndpoint);
                // Wait for answer for up to 4 seconds.
                int retry = 20;
                // Stops as soon as the fetch time moves or the retries run out.
                while (retry > 0 && source.LastFetchTime.Equals(saveFetch))
                {
                    Thread.Sleep(200);
                    retry--;
                }
                if (source.LastFetchTime.Equals(saveFetch))
                {
                    retVal = false;
                    LogUtil.Log("CheckEventSink with local endpoint {0} failed", m_evtReceiver.LocalEndpoint);
                }
                else
                {
                    // The gap between the saved and new fetch time is logged as the notification
                    // delay.
                    TimeSpan delta = source.LastFetchTime.Subtract(saveFetch);
                    // Output a debug message and configure the client to prepare to receive this message type.
                    LogUtil.Log("CheckEventSink OK with local endpoint {0} and notify time of {1} seconds", m_evtReceiver.LocalEndpoint, delta.TotalSeconds);
                    retVal = true;
                }
                // Remove the newly added source so the server won't waste time answering PING for an invalid source.
                m_evtReceiver.RemoveSource(source);
            }
            catch (Exception eventEx)
            {
                Log("CheckEventSink Error: " + eventEx.Message);
            }
            return retVal;
        }

        // Sync with Server State
        internal void EnableCommands()
        {
            // Reads the feature mask from the device, which is a remote call. A failure, or no
            // device, clears the mask so every Can* property is false. CommandUpdate is raised on
            // the calling thread every time, even when the mask is unchanged.
            try
            {
                if (m_device != null)
                {
                    m_curMask = m_device.FeatureMask;
                }
                else
                {
                    m_curMask = TelephonyFeatures.None;
                }
            }
            catch (Exception e)
            {
                m_curMask = TelephonyFeatures.None;
                LogUtil.Log("Error Contacting Device: " + e.Message);
            }
            if (this.CommandUpdate != null)
            {
                CommandUpdate(m_curMask);
            }
        }

        /// <summary>
        /// Replays every call that existed before monitoring started through CallStateChange, so
        /// the call table matches the device. It reads m_device directly, so a device must be open.
        /// </summary>
        internal void RefreshCallStates()
        {
            CallDescriptor call;
            int callCount = m_device.CallCount;
            for (int i = 0; i < callCount; i++)
            {
                call = m_device.GetCallAt(i);
                if (call != null)
                {
                    CallStateChange(call);
                }
            }
        }

        #region PresenceClient
        /// <summary>
        /// Watches the phone process only when exactly one process with that name exists.
        /// ApplicationActive checks pRemote.HasExited and calls Remote_Exited itself.
        /// </summary>
        private void MonitorProcess()
        {
            try
            {
                Process[] processes = Process.GetProcessesByName(REMOTE_APP_NAME);
                if (processes != null && processes.Length == 1)
                {
                    pRemote = processes[0];
                    pRemote.Exited += new EventHandler(this.Remote_Exited);
                    LogUtil.Log("AddInClient.MonitorProcess Add Exited Handler for {0}:{1}", pRemote.Id, pRemote.ProcessName);
                }
                else
                    Log("AddInClient.MonitorProcess:  Unable to find process to monitor");
            }
            catch (Exception ex)
            {
                Log("AddInClient.MonitorProcess Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Treats the phone application's exit as a lost connection. It stops the timer, shuts down
        /// and pushes an empty mask to the UI; pRemote is cleared even if those steps throw.
        /// </summary>
        private void Remote_Exited(object sender, EventArgs e)
        {
            try
            {
                LogUtil.Log("Remote process {0} has exited.", pRemote.ProcessName);
                m_connectionDead = true;
                m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                m_device = null;
                this.Shutdown();
                this.EnableCommands();
            }
            finally
            {
                pRemote = null;
            }
        }

        /// <summary>
        /// Connects to the manager. In shared-services mode it matches the subnet, registers the
        /// channel and connects to the server. Otherwise it loads Settings.xml, copying the master
        /// file if needed, and registers with the local remote manager. From there it either
        /// fetches the local manager or, when configured, connects to shared services. It then
        /// creates the UDP receiver, tests push delivery and falls back to polling. On success it
        /// starts the keep-alive timer. Any exception shuts everything down and leaves m_manager
        /// null.
        /// </summary>
        private void InitProc()
        {
            // The default manager URL points at localhost and the port read from the registry.
            string loc = String.Format(@"tcp://{0}:{1}", "localhost", m_port);
            string mgr = loc + "/RmtMgr";
            try
            {
                if (Settings.UseSharedServices)
                {
                    // In shared-services mode the server and port come from the add-in settings.
                    m_port = 8888;
                    int.TryParse(Settings.Port, out m_port);
                    m_settings.ServiceIP = Settings.Server;
                    // A subnet match fills LocalIP, which InitRemoting uses when binding is
                    // requested.
                    if (this.MatchSubnet(m_settings))
                    {
                        Log(string.Format("AddInClient.InitProc: Matched subnet of {0} to {1}", m_settings.ServiceIP, m_settings.LocalIP));
                    }
                    // The channel must be registered before proxies are used, so the server can
                    // call back over it.
                    InitRemoting();
                    ConnectSharedServices();
                    m_server = Settings.Server;
                }
                else
                {
                    // Check for master settings
                    string settingsFile = Path.Combine(this.CommonAppData, "Settings.xml");
                    // If the data folder has no Settings.xml, the master copy in the application's
                    // startup folder is copied once. With neither file, the phone type becomes
                    // "A-24" and current settings are kept.
                    if (!File.Exists(settingsFile))
                    {
                        Log("AddInClient.InitProc:  Data Settings file not found.  Look for master");
                        string startupSettings = Path.Combine(Application.StartupPath, "Settings.xml");
                        if (File.Exists(startupSettings))
                        {
                            Log("AddInClient.InitProc:  Copy master settings to data folder");
                            File.Copy(startupSettings, settingsFile);
                        }
                        else
                        {
                            Log("AddInClient.InitProc:  Master settings file not found");
                            if (m_settings != null)
                                m_settings.PhoneType = "A-24";
                        }
                    }
                    // Still can't find a settings file?
                    if (File.Exists(settingsFile))
                    {
                        // Load the settings
                        m_settings = CygSettings.Load(settingsFile);
                        LogUtil.Log("Loaded Settings from {0}", settingsFile);
                        // If the user has set contact manager to bind to a specific IP Address, recalculate addressing information
                        if (!string.IsNullOrEmpty(m_settings.LocalIP))
                        {
                            m_server = m_settings.LocalIP;
                            loc = String.Format(@"tcp://{0}:{1}", m_server, m_port);
                            mgr = loc + "/RmtMgr";
                        }
                    }

                    // Get a TCP channel to the remote manager.
                    InitRemoting();
                    Log("AddInClient.InitProc:  Get RmtMgr from " + mgr);
                    m_remote = (RmtMgr)Activator.GetObject(typeof(RmtMgr), mgr);
                    // Register is the first remote call, so an unreachable manager fails here and
                    // goes to the catch block.
                    m_remote.Register(m_guid, Process.GetCurrentProcess().Id);
                    /* Version 2.3.1.6
                     * m_settings.CtiOnly set if the setting for CTI to use Shared Settings is set in the User Settings tab.
                     */
                    if (m_settings.UseRemoteCallControl && m_settings.CtiOnly &&
                        !(string.IsNullOrEmpty(m_settings.ServiceIP) || string.IsNullOrEmpty(m_settings.CtiExtension)))
                    {
                        // Set defaults for server endpoint
                        m_server = m_settings.ServiceIP;
                        m_port = m_settings.ServicePort;
                        Settings.Server = m_server;
                        Settings.Port = m_port.ToString();
                        Settings.Extension = m_settings.CtiExtension;
                        Log("AddInClient.InitProc: Connect to shared services even with Desktop Suite active at " + Settings.Server + ":" + Settings.Port);
                        ConnectSharedServices();
                    }
                    else
                    {
                        // The local application's manager is used. presCtiManager is cleared so
                        // CreatePresenceClient fetches the shared server's manager separately.
                        m_manager = m_remote.GetManager();
                        presCtiManager = null;
                    }
                }
                if (m_manager != null)
                {
                    if (!Settings.UseSharedServices && !m_settings.UseRemoteCallControl)
                    {
                        // Only for the local application: waits up to 10 s, in 1-second steps, for
                        // it to publish its settings, then continues either way.
                        int countDown = 10;
                        // Wait for settings to get set from Desktop Suite
                        while (m_manager.CygnusSettings == null)
                        {
                            System.Threading.Thread.Sleep(1000);
                            countDown--;
                            if (countDown == 0)
                            {
                                break;
                            }
                        }
                    }
                    // Call native methods to get local settings
                    m_dialPlanLength = m_manager.DialPlanLength;
                    // Reading ServerTime primes m_svrTimeBias and confirms the manager answers.
                    DateTime currTime = this.ServerTime;
                    /* Clean up previous instance if we're opening the manager due to a suspend state. If we are
                     * using a shared TCP socket for all connections, we need to close the socket before we try
                     * to re-open it.
                     */
                    if (m_evtReceiver != null)
                    {
						m_evtReceiver.Shutdown();
						m_evtReceiver = null;
                    }
					// Tries ports myPort, myPort + 1, and so on up to myPort + 10, eleven attempts
					// in all. If every attempt fails, the last receiver is kept uninitialized.
					m_evtReceiver = new UdpEventReceiver(m_server, m_port, myPort);
					int tries = 0;
                    while (!m_evtReceiver.Initialize() && tries < 10)
                    {
						tries++;
						m_evtReceiver = new UdpEventReceiver(m_server, m_port, myPort + tries);
					}
                    string version;
                    try
                    {
                        version = m_manager.GetVersion();
                        Log("Server Version = " + version);
                    }
                    catch
                    {
                        Log("Unable to retrieve server version.  Please upgrade server.");
                    }
                    // Java RMI over TCP was unacceptable when messages didn't get through without explanation.  
                    // The polled mode is retained to maintain backwards compatibility.
                    DateTime fetchStart = DateTime.Now;
                    m_polled = false;
                    // The address found so far is saved, because CheckEventSink rewrites the
                    // endpoint address while it tests.
                    IPAddress checkAddr = m_evtReceiver.LocalEndpoint.Address;
                    if (!CheckEventSink())
                    {
                        // Without push delivery the listener polls for events, and an existing
                        // listener is switched to polling at once.
                        m_polled = true;
                        m_evtReceiver.LocalEndpoint.Address = checkAddr;    // Restore the address discovered if it passed a UDP PING test
                        Log("InitProc:  Unable to receive event using UDP. Fallback to polled mode");
                        if (m_listener != null)
                        {
                            m_listener.Polled = true;
                        }
                    }
                    TimeSpan interval = DateTime.Now.Subtract(fetchStart);
                    Log("EventSink delay = " + interval.TotalMilliseconds.ToString());
                }
            }
            catch (Exception exp)
            {
                Log("Initialize Exception: " + exp.Message);
                Log(exp.StackTrace);
                // A failure tears down whatever was set up. m_initComplete is still set, but
                // Initialize returns false because m_manager is null.
                Shutdown();
                m_manager = null;
                if (m_remote != null)
                {
                    m_remote.Release(m_guid);
                }
                m_remote = null;
                m_initComplete = true;
            }
            /* Was outside the manager check but my causes a problem during an exception where
             * the manager is not complete. 
             */
            if (m_manager != null)
            {
                // Start the keep alive timer
                Log("AddInClient.InitProc:  Create Keep Alive Timer");
                // The timer's first tick comes 60 s after connecting and then every 60 s.
                m_connectionDead = false;
                m_keepAlive = new System.Threading.Timer(new TimerCallback(KeepAliveProc), string.Empty,
                    60000, 60000);
            }
            m_initComplete = true;
        }

        /// <summary>
        /// Registers one TCP channel for the process, named "OutlookAddIn", on m_port + 3. A
        /// failure moves up 2 ports each time: 8888 gives 8891, then 8893, and so on; the 20th
        /// failure rethrows. The server formatter accepts only low-level type filtering. When
        /// binding is requested, the channel listens on LocalIP and advertises it as its machine
        /// name.
        /// </summary>
        internal void InitRemoting()
        {
            // The application name is set only if nobody has set one, because it cannot be changed
            // once remoting has used it.
            if (RemotingConfiguration.ApplicationName == null || RemotingConfiguration.ApplicationName.Length == 0)
            {
                RemotingConfiguration.ApplicationName = "CALTETIXOutlook.AddIn";
            }
            // Nothing is done when any channel is already registered, so SOAP, port and binding
            // choices apply only to the first registration.
            if (ChannelServices.RegisteredChannels.Length == 0)
            {
                myPort = m_port + 3;
                int tries = 0;
                for (; ; )
                {
                    try
                    {
                        IClientFormatterSinkProvider clientProvider = null;
                        IServerFormatterSinkProvider serverProvider = null;
                        if (UseSoap)
                        {
                            clientProvider = new SoapClientFormatterSinkProvider();
                            serverProvider = new SoapServerFormatterSinkProvider();
                            (serverProvider as SoapServerFormatterSinkProvider).TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
                        }
                        else
                        {
                            clientProvider = new BinaryClientFormatterSinkProvider();
                            serverProvider = new BinaryServerFormatterSinkProvider();
                            (serverProvider as BinaryServerFormatterSinkProvider).TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
                        }
                        System.Collections.IDictionary props = new System.Collections.Hashtable();
                        props["port"] = myPort;
                        props["name"] = "OutlookAddIn";
						/* ManagedDevices in lab server fail since IP address 127.0.0.1 is returned for host name.
						 * The application binds to the physical IP address for the server to resolve this.
						 */
						if (boundToIp && !string.IsNullOrEmpty(m_settings.LocalIP))
						{
							props["bindTo"] = m_settings.LocalIP;
							props["machineName"] = m_settings.LocalIP;
							LogUtil.Log("AddInClient.InitRemoting: Bind channel to address {0}", m_settings.LocalIP);
						}
						TcpChannel chan = new TcpChannel(props, clientProvider, serverProvider);
                        ChannelServices.RegisterChannel(chan, false);
                        LogUtil.Log("AddInClient.InitRemoting: Registered channel on port {0}", myPort);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(@"Channel Error: " + ex.Message);
                        tries++;
                        myPort += 2;
                        if (tries >= 20)
                            throw ex;
                        continue;
                    }
                    break;
                }
            }
        }
        #endregion // Remoting

        /// <summary>
        /// Closes the device and ends presence before the machine sleeps, and pauses the timer. The
        /// manager and remote proxies are kept so Resume can reopen through them. Errors are logged
        /// only.
        /// </summary>
        public void Suspend()
        {
            try
            {
                m_suspended = true;
                LogUtil.Log(@"CtiClient Suspending");
                if (m_manager != null)
                {
                    if (m_device != null)
                    {
                        m_manager.CloseDevice(m_devDesc.ID, m_user);
                        m_device = null;
                    }
                    if (myPresenceClient != null)
                    {
                        DestroyPresenceClient();
                        myPresenceClient = null;
                        presCtiManager = null;
                    }
                    if (m_keepAlive != null)
                    {
                        m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                    }
                } // m_manager
                LogUtil.Log(@"CtiClient.Suspend complete");
            }
            catch (Exception ex)
            {
                LogUtil.Log(@"Suspend Error: " + ex.Message);
            }
        } // Suspend

        /// <summary>
        /// Runs on a worker thread after the machine wakes. It waits 20 s, then probes ServerTime
        /// up to 10 times, 200 ms apart, until the network answers. The device is reopened through
        /// the remote manager or by the cached descriptor, and presence is recreated. The timer
        /// restarts at 30-second intervals. m_suspended is cleared and commands refreshed even if
        /// resuming failed.
        /// </summary>
        internal void Resume(Object state)
        {
            // Make sure all is ready to resume
            try
            {
                System.Threading.Thread.Sleep(20000);
                LogUtil.Log(@"CtiClient.Resume start");
                if (m_manager != null)
                {
                    // Wait until the network supports an issued server time query indicating the stack has resumed.
                    int retry = 10;
                    // A probe that keeps failing does not stop the resume; the reopen below is
                    // still attempted.
                    while (retry > 0)
                    {
                        try
                        {
                            DateTime stest = m_manager.ServerTime;
                            break;
                        }
                        catch
                        {
                        }
                        retry--;
                        System.Threading.Thread.Sleep(200);
                    }
                    if (m_remote != null)
                    {
						LogUtil.Log("AddinClient.Resume:  RmtMgr.GetDevice");
                        // With the local application, its manager hands back the device it already
                        // holds.
                        m_device = m_remote.GetDevice();
                    }
                    else if (m_devDesc != null)
                    {
                        LogUtil.Log("Resume OpenDevice " + m_devDesc.Number);
                        // In shared-services mode, the device is reopened with the descriptor and
                        // user cached before the suspend.
                        m_device = m_manager.OpenDevice(m_devDesc.ID, m_user);
                    }
                    if (m_device != null)
                    {
                        m_suspended = false;
                        LogUtil.Log("Resume Create Presence client");
                    	this.CreatePresenceClient();
                    }
                    if (m_keepAlive != null)
                    {
                        m_connectionDead = false;
                        // After a resume the timer period is 30 s, against 60 s after the first
                        // connect.
                        m_keepAlive.Change(30000, 30000);
                    }
                } // m_manager
                LogUtil.Log("CtiClient.Resume complete");
            }
            catch (Exception ex)
            {
                LogUtil.Log(@"Resume Error: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
            m_suspended = false;
            EnableCommands();
        } // Resume

        /// <summary>
        /// Shows the contact for rows from startIdx to endIdx, stopping at the end of the list;
        /// each row is shown at most once. An inbound call with caller ID qualifies. Under
        /// PopExternal it must also be on a trunk or longer than the dial plan: with a length of 4,
        /// "2045" is skipped and "5551234" shown. PopRinging shows while offering or connected, and
        /// PopAnswer only when connected.
        /// </summary>
        internal void UpdateActiveTable(int startIdx, int endIdx)
        {
            try
            {
                CallTableEntry updEntry;
                CallDescriptor call1;
                for (int i = startIdx; i <= endIdx; i++)
                {
                    if (i >= m_callEntries.Count)
                    {
                        break;
                    }
                    updEntry = m_callEntries[i];
                    if (this.m_crm != null)
                    {
                        // Get the node object and pop the contact record if required on certain updates.
                        if (PopRinging || PopAnswer)
                        {
                            if (updEntry.IsCall)
                            {
                                call1 = updEntry.FirstCall;
                                if (call1 != null && call1.CallerID != null && call1.CallerID.Length > 0 && !call1.Outbound)
                                {
                                    // Without PopExternal every inbound caller ID qualifies; with
                                    // it, only trunk calls or numbers longer than an internal one
                                    // do.
                                    if (!PopExternal || call1.Trunk > 0 || call1.CallerID.Length > this.m_dialPlanLength)
                                    {
                                        if (!updEntry.entryDisplayed)
                                        {
                                            // The number is reformatted by the device and stored
                                            // on the row for later CRM checks.
                                            string number = m_device.getDisplayableNumber(call1.CallerID);
                                            updEntry.ContactNumber = number;
                                            if (PopRinging)
                                            {
                                                if (call1.State == CallStates.Offering || call1.State == CallStates.Connected)
                                                {
                                                    Log("Show Contact for call " + number);
                                                    this.m_crm.ShowContact(number, updEntry);
                                                    // Marking the row prevents another pop on its next
                                                    // update.
                                                    updEntry.entryDisplayed = true;
                                                }
                                            }
                                            else if (this.PopAnswer)
                                            {
                                                if (call1.State == CallStates.Connected)
                                                {
                                                    Log("Show Contact for call " + number);
                                                    this.m_crm.ShowContact(number, updEntry);
                                                    updEntry.entryDisplayed = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log(@"UpdateActiveTable Error: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs on each timer tick. It probes the server by reading ServerTime and renews the
        /// leases of the remote manager, manager and device for 5 minutes. It also recreates or
        /// reconnects presence. Any exception stops the timer and shuts down once. Finally, if
        /// events are pending but none were fetched for over 300 s, the client shuts down rather
        /// than retrying.
        /// </summary>
        internal void KeepAliveProc(Object state)
        {
            try
            {
                // A connection already marked dead only stops the timer.
                if (m_connectionDead)
                {
                    Log(@"AddInClient.KeepAlive:  Connection Lost");
                    if (m_keepAlive != null)
                    {
                        m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                    }
                    return;
                }
                // Always call server time to determine connection.
                DateTime time = this.ServerTime;
                if (m_remote != null)
                {
                    // The keep-alive and the 5-minute lease renewal keep the server from
                    // discarding this client's objects between ticks.
                    m_remote.KeepAlive(m_guid);
                    ILease lease = m_remote.GetLifetimeService() as ILease;
                    lease.Renew(TimeSpan.FromMinutes(5));
                }
                if (m_manager != null)
                {
                    ILease lease = (m_manager as MarshalByRefObject).GetLifetimeService() as ILease;
                    lease.Renew(TimeSpan.FromMinutes(5));
                }
                if (m_device != null)
                {
                    TelephonyFeatures mask = m_device.FeatureMask;    // Since server timeout removed, this isn't necessary.
                    LicenseMode license = m_device.AcquiredLicense;
                    // Here presence depends only on EnableSvc and the licence bit, so a licence
                    // change on the server takes effect on the next tick.
                    bool sharedAllowed = m_settings.EnableSvc && (license & LicenseMode.SharedServices) != 0;
                    m_enablePresence = sharedAllowed;
                    ILease lease = (m_device as MarshalByRefObject).GetLifetimeService() as ILease;
                    lease.Renew(TimeSpan.FromMinutes(5));
                }
                if (myPresenceClient != null)
                {
                    // A disconnected presence client is shut down and dropped; a later tick
                    // recreates it through the branch below.
                    if (!myPresenceClient.IsConnected)
                    {
                        Log(@"AddInClient.KeepAlive:  PresenceClient not usable");
                        myPresenceClient.Shutdown();
                        myPresenceClient = null;
                    }
                    // Renew presence manager
                    if (presCtiManager != null && !m_remoteCC)
                    {
                        ILease lease = (presCtiManager as MarshalByRefObject).GetLifetimeService() as ILease;
                        lease.Renew(TimeSpan.FromMinutes(5));
                    }
                }
                else if (this.PresenceAllowed)
                {
                    // Reload settings in case the service address has changed: LAN, WAN, VPN
                    try
                    {
                        // The settings are reloaded so a changed server address, for example after
                        // switching between LAN and VPN, is used by the new presence client.
                        string settingsFile = Path.Combine(this.CommonAppData, "Settings.xml");
                        if (File.Exists(settingsFile))
                        {
                            CygSettings config = CygSettings.Load(settingsFile);
                            if (!string.IsNullOrEmpty(config.ServiceIP) && !config.ServiceIP.Equals(m_settings.ServiceIP))
                            {
                                LogUtil.Log("KeepAliveProc:  Service IP address changed from {0} to {1}", m_settings.ServiceIP, config.ServiceIP);
                                m_settings = config;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log("KeepAliveProc:  Load Settings error " + ex.Message);
                    }
                    CreatePresenceClient();
                }
                m_connectionDead = false;
            }
            catch (Exception excep)
            {
                Log(@"AddInClient.KeepAlive Error: " + excep.Message);
                try
                {
                    if (m_keepAlive != null)
                    {
                        m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                    }
                    // Only the first failure shuts down; later failures find m_connectionDead
                    // already set.
                    if (!m_connectionDead)
                    {
                        Log(@"AddInClient.KeepAlive:  Lost Connection");
                        m_connectionDead = true;
                        Shutdown();
                    }
                }
                catch
                { }
                m_connectionDead = true;
            }
            try
            {
                // Make sure that the events are still being processed.
                if (m_listener != null && m_listener.IsEventPending)
                {
                    // The time since the listener last fetched events measures how long events
                    // have stalled.
                    TimeSpan lost = DateTime.Now.Subtract(m_listener.LastFetchTime);
                    if (!m_connectionDead && lost.TotalSeconds > 300)
                    {
                        Log(@"AddInClient.KeepAlive:  Event Connection Lost");
                        // Close down the devide and don't retry or we'll lose complete sync with shared devices.
                        m_connectionDead = true;
                        if (m_keepAlive != null)
                        {
                            m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                        }
                        Shutdown();
                    }
                }
            }
            catch (Exception liex)
            {
                Log("AddinClient.KeepAliveProc:  Listener Error: " + liex.Message);
            } // Test listener
        } // KeepAliveProc

        /// <summary>
        /// Sets the displayable name for a call.
        /// </summary>
        internal void SetDisplayName(CallTableEntry entry, CallDescriptor call)
        {
            // Set the displayed entry name
            if (entry.DisplayName == null || entry.DisplayName.Length == 0)
            {
                StringBuilder disp = new StringBuilder();
                string name = GetNameForAddress(call.Address);
                if (call.Inbound && call.CalledID != null && call.CalledID.Length >= this.CurrentExtension.Length)
                {
                    // There are multiple access paths to this extension.
                    name = call.CalledName;
                    string disp_ext = call.CalledID;
                    if (disp_ext.Length > this.m_dialPlanLength)
                    {
                        disp_ext = disp_ext.Substring(disp_ext.Length - this.m_dialPlanLength);
                    }
                    if (name != null && name.Length > 0)
                    {
                        disp.Append(call.CalledID);
                        disp.Append(":");
                        disp.Append(name);
                    }
                    else
                    {
                        disp.Append(Strings.GetString("Line"));
                        disp.Append(" ");
                        disp.Append(call.CalledID);
                    }
                }
                else
                {
                    name = GetNameForAddress(call.Address);
                    if (string.Compare(name, call.Address.ToString(), true) == 0 || name.StartsWith("CO"))
                    {
                        if (call.Trunk > 0 || name.StartsWith("CO"))
                        {
                            disp.Append(Strings.GetString("Trunk"));
                            disp.Append(" ");
                            if (call.Trunk <= 0)
                            {
                                // With no trunk number on the call, it is parsed from the name
                                // after "CO": "CO12" gives trunk 12, which is also stored on the
                                // call.
                                call.Trunk = Convert.ToInt32(name.Substring(2));
                            }
                            disp.Append(call.Trunk.ToString());
                        }
                        else
                        {
                            disp.Append(Strings.GetString("Key"));
                            disp.Append(" ");
                            disp.Append(name);
                        }
                    }
                    else
                    {
                        disp.Append(Strings.GetString("Line"));
                        disp.Append(" ");
                        if (name.StartsWith("VE"))
                        {
                            // Virtual Extension
                            name = name.Substring(2);
                        }
                        else if (name.StartsWith("EXT"))
                        {
                            // System Extension
                            name = name.Substring(3);
                        }
                        else if (name.StartsWith("ANS"))
                        {
                            name = m_devDesc.Number;
                        }
                        disp.Append(name);
                    }
                }
                entry.DisplayName = disp.ToString();
            }
        }

        #region Optimized Interop
        /// <summary>
        /// Returns the device's name for an address, falling back to the number as text. Names
        /// below MAX_ADDRS are cached for the connection; an empty name keeps the numeric fallback.
        /// A negative address throws on the array, and the error is logged with the number
        /// returned.
        /// </summary>
        public string GetNameForAddress(int addr)
        {
            string retVal = addr.ToString();
            try
            {
                if (m_device != null)
                {
                    // Optimized to handle names as array since the list is alwasy static for the duration of the client connected to the device.
					if (addr < MAX_ADDRS)
					{
						if (m_addrNames[addr] == null)
						{
							m_addrNames[addr] = m_device.GetNameForAddress(addr);
						}
						if (!string.IsNullOrEmpty(m_addrNames[addr]))
						{
							retVal = m_addrNames[addr];
						}
					}
					else
					{
                    	retVal = m_device.GetNameForAddress(addr);
					}
                }
            }
            catch (Exception ex)
            {
                this.Log(string.Format(@"CtiClient.GetNameForAddress({0}) Error: {1}", addr, ex.Message));
            }
            return retVal;
        }

        #endregion

        /// <summary>
        /// A suspend closes the connection at once. A resume queues Resume on the thread pool,
        /// because it sleeps for 20 s. m_suspended makes repeated notifications of the same kind
        /// harmless.
        /// </summary>
        private void PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            try
            {
                if (e.Mode == PowerModes.Suspend)
                {
                    if (!m_suspended)
                    {
                        m_suspended = true;
                        this.Suspend();
                    }
                }
                else if (e.Mode == PowerModes.Resume)
                {
                    if (m_suspended)
                    {
                        System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(this.Resume), null);
                    }
                }
            }
            catch (Exception exp)
            {
                LogUtil.Log("CtiClient.PowerModeChanged Error: " + exp.Message);
            }
        } // PowerModeChanged

        /// <summary>
        /// Called from event threads, so it re-posts itself to the form's thread without waiting. A
        /// conference enables its Complete button. A transfer enables Complete and turns off the
        /// voice-mail option, since a consult call is now up.
        /// </summary>
        internal void CheckDestination()
        {
			if (fDest.InvokeRequired)
			{
				fDest.BeginInvoke(new CheckDelegate(this.CheckDestination));
				return;
			}
            if (this.destState == DestinationStates.Conference)
            {
                confPanel.CompleteEnabled = true;
                return;
            }
            if (this.destState == DestinationStates.Transfer)
            {
                transferPanel.VMailEnabled = false;
				transferPanel.CompleteEnabled = true;
            }
        }
        #region Presence related functions

        internal bool PresenceAllowed
        {
            // Presence needs both the licence decision from OpenDevice or KeepAliveProc and an
            // open device.
            get { return m_enablePresence && m_device != null; }
        }

        internal bool PresenceAvailable
        {
            // True only once the presence client has resolved a current user.
            get { return myPresenceClient != null && myPresenceClient.CurrentUser != null; }
        }

        internal System.Windows.Forms.ImageList PresenceIcons
        {
            get
            {
                // Null when no presence client exists.
                ImageList il = null;
                if (myPresenceClient != null)
                {
                    il = myPresenceClient.StateImagesSmall;
                }
                return il;
            }
        }

        /// <summary>
        /// When presence is allowed and no client exists, it creates one for the configured service
        /// address and subscribes to its events. It also picks the presence manager: m_manager when
        /// connected to shared services, otherwise a separate proxy fetched from the server. An
        /// existing client gets its ready logic re-run instead. When presence is not allowed, the
        /// client is shut down.
        /// </summary>
        internal void CreatePresenceClient()
        {
            try
            {
                if (PresenceAllowed)
                {
                    if (myPresenceClient == null)
                    {
                        LogUtil.Log("AddinClient.CreatePresenceClient on thread " + Thread.CurrentThread.ManagedThreadId.ToString());
                        ClientShutdownComplete = false;
                        myPresenceClient = new PresenceClient.PresenceClient(m_settings.ServiceIP, m_settings.ServicePort.ToString(), "OutlookAddIn");
                        myPresenceClient.ReadyEvent += new PresenceClient.PresenceClient.ReadyEventEventHandler(ClientReadyEvent);
                        myPresenceClient.ShutdownEvent += new PresenceClient.PresenceClient.ShutdownEventEventHandler(ClientShutdownEvent);
                        myPresenceClient.LogEvent += new PresenceClient.PresenceClient.LogEventEventHandler(ClientLogEvent);
                        myPresenceClient.ContactUpdatedEvent += new PresenceClient.PresenceClient.ContactUpdatedEventEventHandler(ClientContactUpdatedEvent);

                        myPresenceClient.IconSize = 0;      // Icons are 16x16
                        myPresenceClient.EnableGreetings = true;
										
						// The manager is chosen afresh for each new client, so a previous proxy is
						// dropped first.
						presCtiManager = null;
						if (m_remoteCC)
						{
							presCtiManager = m_manager;
						}
						else
						{
							try
							{
								string cmLoc = "tcp://" + m_settings.ServiceIP + ":" + m_settings.ServicePort.ToString();
								string cmType = cmLoc + "/CtiManager";
								Log("AddInClient.CreatePresenceClient:  Fetching Shared Services CTI Manager from " + cmType);
								presCtiManager = (ICtiManager)Activator.GetObject(typeof(ICtiManager), cmType);
                                // GetVersion forces a round trip, since GetObject alone does not
                                // contact the server; a failure leaves presCtiManager null.
                                string version = presCtiManager.GetVersion();
                                Log("Shared Services version = " + version);
							}
							catch (Exception ex)
							{
								Log("AddInClient.CreatePresenceClient Error fetching Shared Services CTI Manager: " + ex.Message);
								presCtiManager = null;
							}
						}
                    }
                    else
                    {
                        // Resume Case where we've lost our connection to the TCP server
                        presenceClientReady = false;                // Must be able to regenerate this event to be effective
                        // Re-running the ready handler matches the current user again after a lost
                        // connection.
                        ClientReadyEvent();
                    }
                }
                else
                {
                    DestroyPresenceClient();
                }
            }
            catch (Exception ex)
            {
                Log(@"CreatePresenceClient: " + ex.Message);
            }
        }

        /// <summary>
        /// Only asks the client to shut down. The field is cleared by ClientShutdownEvent or by the
        /// caller, and a client that already reported shutdown is skipped.
        /// </summary>
        private void DestroyPresenceClient()
        {
            try
            {
                // Release the TCP connection.
                if (myPresenceClient != null && !ClientShutdownComplete)
                {
                    myPresenceClient.Shutdown();
                }
            }
            catch (Exception ex)
            {
                Log(@"DestroyPresenceClient: " + ex.Message);
            }
        }

        /// <summary>
        /// Removes an appointment's presence item. If it is the current item, the current presence
        /// is ended instead. If direct removal fails, the first future item with the same start
        /// time is removed. If no such item exists, the item's ForeignID is cleared, saved and
        /// removal tried again. The updated contact is published at the end.
        /// </summary>
        internal void DeleteScheduledItem(PresenceScheduleItem item)
        {
            PresenceScheduleItem curDet = null;
            bool foundMatch = false;
            try
            {
                if (myPresenceClient != null)
                {
                    myPresenceClient.RefreshCurrentUser();
                    curDet = myPresenceClient.CurrentUser.CurrentDetails;
                    // Check if the item deleted is the current detail.
                    if (curDet != null && string.Compare(item.ForeignID, curDet.ForeignID, true) == 0)
                    {
                        LogUtil.Log("AddInClient.DeleteScheduledItem:  Item is already current.  Set End Presence for item {0}/{1}", item.StartTime, item.Title);
                        myPresenceClient.CurrentUser.SetEndPresence();
                    }
                    else if (myPresenceClient.CurrentUser.RemoveScheduledEvent(item))
                    {
                        LogUtil.Log("AddInClient.DeleteScheduledItem {0}/{1}", item.StartTime, item.Title);
                    }
                    else
                    {
                        LogUtil.Log("AddInClient.DeleteScheduleditem:  Unable to remove item {0}/{1}", item.StartTime, item.Title);
                        // List out the possibilities and see if we can match the dates by start.
                        ArrayList allItems = myPresenceClient.CurrentUser.FutureEvents;
                        if (allItems != null && allItems.Count > 0)
                        {
                            string delId = string.Empty;
                            foundMatch = false;
                            for (int i = 0; i < allItems.Count; i++)
                            {
                                curDet = allItems[i] as PresenceScheduleItem;
                                LogUtil.Log("   Check scheduled item {0}/{1}", curDet.StartTime, curDet.Title);
                                // Only the first item with an equal start time is tried; the loop
                                // stops after it, whether the removal worked or not.
                                if (curDet.StartTime.Equals(item.StartTime))
                                {
                                    // The Javascript parameter conversion or usage is obscuring the exact ID.  Use the odd match.

                                    if (myPresenceClient.CurrentUser.RemoveScheduledEvent(curDet))
                                    {
                                        if (string.IsNullOrEmpty(curDet.ForeignID))
                                        {
                                            delId = curDet.UniqueID;
                                        }
                                        else
                                        {
                                            delId = curDet.ForeignID;
                                        }
                                        foundMatch = true;
                                        LogUtil.Log("AddInClient.DeleteScheduledItem:  Removed item {0} with same start time as {1}", delId, item.ForeignID);
                                        break;

                                    }
                                    else
                                    {
                                        LogUtil.Log("AddInClient.DeleteScheduledItem:  Unable to delete item {0} with same start time", curDet.UniqueID);
                                    }
                                    break;                          // Don't keep going in loop
                                }
                            }
                            // The last attempt clears the foreign ID so the server can match the
                            // item by its own fields.
                            if (!foundMatch && allItems.Count > 0)
                            {
                                LogUtil.Log("AddInClient.DeleteScheduledItem:  Failed to delete scheduled item.  Resetting ForeignID {0}", item.ForeignID);
                                item.ForeignID = string.Empty;
                                if (myPresenceClient.CurrentUser.UpdateScheduledEvent(item))
                                {
                                    LogUtil.Log("AddInClient.DeleteScheduledItem:  ForeignID reset");
                                    if (myPresenceClient.CurrentUser.RemoveScheduledEvent(item))
                                    {
                                        LogUtil.Log("AddInClient.DeleteScheduledItem:  Removed appointment");
                                    }
                                    else
                                    {
                                        LogUtil.Log("AddInClient.DeleteScheduledItem:  Still cannot remove appointment");
                                    }
                                }
                                else
                                {
                                    LogUtil.Log("AddInClient.DeleteScheduledItem:  Unable to reset ForeignID");
                                }
                            }
                        }
                        else
                        {
                            LogUtil.Log("AddInClient.DeleteScheduledItem:  No events in list to delete");
                        }
                    }
                    // Changes are pushed to the server once, after whichever branch ran.
                    myPresenceClient.UpdateContact(myPresenceClient.CurrentUser);
                }
            }
            catch (Exception ex)
            {
                Log("DeleteScheduledItem Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the presence editor for an item and returns true only when the user confirms with
        /// OK. If the presence manager supplies a voice-mail object for this extension, its
        /// greeting names are offered; otherwise the editor gets none.
        /// </summary>
        internal bool EditScheduledItem(PresenceScheduleItem item)
        {
            bool updateOk = false;
            try
            {
                if (myPresenceClient != null)
                {
                    myPresenceClient.RefreshCurrentUser();
                    IVoiceMail ivm = null;
                    if (presCtiManager != null)
                    {
                        try
                        {
                            ivm = presCtiManager.GetIVM(m_devDesc.Number);
                        }
                        catch (Exception iex)
                        {
                            Log("AddInClient.EditScheduledItem Error getting IVoiceMail: " + iex.Message);
                        }
                    }
                    if (ivm != null)
                    {
                        myPresenceClient.GreetingNames = ivm.VmGreetingNames;
                    }
                    if (myPresenceClient.EditForeignItem(myPresenceClient.CurrentUserID, item, ivm) == DialogResult.OK)
                    {
                        updateOk = true;
                    }
                }
                else
                {
                    Log("AddInClient.EditScheduledItem: No presence client");
                }
            }
            catch (Exception ex)
            {
                Log("EditScheduledItem Error: " + ex.Message);
            }
            return updateOk;
        }

        /// <summary>
        /// Finds an item by foreign ID, ignoring case. The current item is checked first, then
        /// future events. Items without a foreign ID never match, and null means no match or no
        /// presence user.
        /// </summary>
        internal PresenceScheduleItem FindScheduledItem(string id)
        {
            PresenceScheduleItem foundItem = null;
            PresenceContactItem current;
            try
            {
                if (myPresenceClient != null && myPresenceClient.CurrentUser != null)
                {
                    myPresenceClient.RefreshCurrentUser();
                    current = myPresenceClient.CurrentUser;
                    // Check the current item first.
                    if (current.CurrentDetails != null && current.CurrentDetails.ForeignID != null && string.Compare(id, current.CurrentDetails.ForeignID, true) == 0)
                    {
                        foundItem = current.CurrentDetails;
                    }
                    // Scan scheduled items for matches
                    if (foundItem == null)
                    {
                        foreach (PresenceScheduleItem searchItem in current.FutureEvents)
                        {
                            if (!string.IsNullOrEmpty(searchItem.ForeignID) && string.Compare(id, searchItem.ForeignID, true) == 0)
                            {
                                foundItem = searchItem;
                                // Break out of the enumeration
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("FindScheduledItem Error: " + ex.Message);
            }
            return foundItem;
        }

        /// <summary>
        /// Uses the client's display text when a presence client exists, otherwise the enum name.
        /// </summary>
        internal string GetPresenceStateString(PresenceCommon.PresenceStates state)
        {
            String retVal = state.ToString();
            if (myPresenceClient != null)
            {
                retVal = myPresenceClient.GetStateText(state);
            }
            return retVal;
        }

        /// <summary>
        /// Returns an empty array when there is no presence client, so callers can iterate without
        /// a null check.
        /// </summary>
        internal PresenceScheduleItem[] GetScheduledItems()
        {
            PresenceScheduleItem[] openSchedule = new PresenceScheduleItem[0];
            if (myPresenceClient != null)
            {
                myPresenceClient.RefreshCurrentUser();
                ArrayList scheduled = myPresenceClient.CurrentUser.FutureEvents;
                openSchedule = (PresenceScheduleItem[])scheduled.ToArray(typeof(PresenceScheduleItem));
            }
            return openSchedule;
        }

        /// <summary>
        /// An item equal to the current one updates the live presence; any other item updates the
        /// schedule. The contact is then published.
        /// </summary>
        internal void UpdateScheduledItem(PresenceScheduleItem item)
        {
            try
            {
                if (myPresenceClient != null && myPresenceClient.CurrentUser != null)
                {
                    myPresenceClient.RefreshCurrentUser();
                    this.Log("UpdateScheduledItem " + item.Title);
                    // Update the currently active item instead of the scheduled item if so indicated
                    if (item.Equals(myPresenceClient.CurrentUser.CurrentDetails))
                    {
                        myPresenceClient.CurrentUser.SetPresence(item);
                    }
                    else
                    {
                        myPresenceClient.CurrentUser.UpdateScheduledEvent(item);
                    }
                    myPresenceClient.UpdateContact(myPresenceClient.CurrentUser);
                }
                else
                {
                    this.Log("UpdateScheduledItem:  Unable to update schedule item");
                }
            }
            catch (Exception ex)
            {
                Log("UpdateScheduledItem Error: " + ex.Message);
            }
        }
        #endregion

        #region Presence Event Members
        private void ClientContactUpdatedEvent(PresenceContactItem item)
        {
            try
            {
                // Only logged.
                Log("PresenceContactUpdate of " + item.Name.ToString());
            }
            catch (Exception ex)
            {
                Log("ClientContactUpdatedEvent: " + ex.Message);
            }
        }
        private void ClientLogEvent(String s)
        {
            try
            {
                Log(s);
            }
            catch (Exception ex)
            {
                Console.WriteLine("CtiClient.ClientLogEvent: " + ex.Message);
            }
        }
        /// <summary>
        /// Marks presence ready when a contact's number equals this extension, and makes that
        /// contact the current user. Without a match, the current user is cleared so no changes can
        /// be made. PresenceReady is raised in both cases.
        /// </summary>
        private void ClientReadyEvent()
        {
            try
            {
                LogUtil.Log("AddinClient.ClientReadyEvent:  Presence Client Ready");
                foreach (DictionaryEntry de in myPresenceClient.PresenceContactItems)
                {
                    // Use phone instead of email
                    if (((PresenceContactItem)de.Value).Number == this.CurrentExtension)
                    {
                        presenceClientReady = true;
                        myPresenceClient.CurrentUserID = ((PresenceContactItem)de.Value).UniqueID;
                        break;
                    }
                }
                if (presenceClientReady)
                {
                    // Do the configuration for the current presence manager.
                    myPresenceClient.VoiceMail = String.Empty;
                }
                else
                {
                    // A presence user account wasn't found for this extension. Don't allow modifications.
                    myPresenceClient.CurrentUserID = String.Empty;
                }
                // Allow parent Add-inclient to know we're done.
                if (this.PresenceReady != null)
                {
                    this.PresenceReady();
                }
            }
            catch (Exception ex)
            {
                Log("ClientReadyEvent Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Unsubscribes and drops the client after it reports shutdown. Removing new delegates
        /// works because delegates with the same target and method are equal. KeepAliveProc later
        /// creates a new client.
        /// </summary>
        private void ClientShutdownEvent()
        {
            try
            {
                ClientShutdownComplete = true;
                presenceClientReady = false;
                if (myPresenceClient != null)
                {
	                Log("AddInClient.ClientShutdownEvent");
                    myPresenceClient.ReadyEvent -= new PresenceClient.PresenceClient.ReadyEventEventHandler(ClientReadyEvent);
                    myPresenceClient.ShutdownEvent -= new PresenceClient.PresenceClient.ShutdownEventEventHandler(ClientShutdownEvent);
                    myPresenceClient.LogEvent -= new PresenceClient.PresenceClient.LogEventEventHandler(ClientLogEvent);
                    myPresenceClient.ContactUpdatedEvent -= new PresenceClient.PresenceClient.ContactUpdatedEventEventHandler(ClientContactUpdatedEvent);
                    myPresenceClient = null;
                }
            }
            catch (Exception ex)
            {
                Log("ClientShutdownEvent: " + ex.Message);
            }
        }
        #endregion
        #region Event Members 
        /// <summary>
        /// Applies one call state event. Hidden calls are removed. The stored descriptor is
        /// replaced, carrying over an earlier caller name. The call's row is found or created, and
        /// consult or conference calls are attached to the row of the call they belong to. Then
        /// commands are refreshed, the contact manager is notified, and the transfer or conference
        /// buttons are adjusted. A row is created for a first event in any state except dialtone,
        /// disconnected, idle or hold.
        /// </summary>
        private void CallStateChange(CallDescriptor call)
        {
            m_dialing = false;
            // Hidden calls are removed before the lock, and no further processing happens for
            // them.
            if (call.IsHidden)
            {
                Log("CallStateChange removing call " + call.ToString() + " in state " + call.State.ToString());
                RemoveCall(call.Handle);
                return;
            }
            lock (_EventLock)
            {
                try
                {
                    m_lastEventTime = DateTime.Now;
                    CallStates state = call.State;
                    // Check if we're a valid call
                    if (state == CallStates.Connected)
                    {
                        actCall = call;
                    }
                    else if (actCall != null && call.Equals(actCall))
                    {
                        actCall = null;
                    }
                    if (call.IsConferenceCall && confCall == null)
                    {
                        confCall = call;
                    }
                    // Remove idle calls.
                    // First check if the call already exists
                    int idx = -1;
                    Log("CallStateChange " + state.ToString() + " for call " + Convert.ToString(call.Handle, 16));
                    // An inbound call often loses its caller name on a later transition, so the
                    // earlier name is copied onto the new descriptor.
                    CallDescriptor oldCall = m_calls.Find(call.Handle);
                    if (oldCall != null)
                    {
                        // Replace existing reference
                        m_calls[m_calls.IndexOf(oldCall)] = call;
                        // Get CallerName from previous event since call extension left will arrive in different state transition.
                        if (call.Inbound && call.CallerID != null && call.CallerID.Length > 0 &&
                            (call.CallerName == null || call.CallerName.Length == 0) &&
                            (oldCall.CallerName != null && oldCall.CallerName.Length > 0))
                        {
                            call.CallerName = oldCall.CallerName;
                        }
                    }
                    else
                    {
                        // A call first seen idle or disconnected is not stored; the handler
                        // returns before commands are refreshed.
                        switch (state)
                        {
                            case CallStates.Idle:
                            case CallStates.Disconnected:
                                return;
                            default:
                                m_calls.Add(call);
                                break;
                        }
                    }

                    // First locate the table entry for this call
                    CallTableEntry entry = FindEntry(call);
                    if (entry != null)
                    {
                        entry.replaceCall(call);
                        idx = m_callEntries.IndexOf(entry);
                        // currentRow is set only once, by the first row that reaches a state other
                        // than hold or offering.
                        if (currentRow == null && state != CallStates.OnHold && state != CallStates.Offering)
                        {
                            /* These states are transient and fluctuate during screen pops.  Hence, it
                             * would cause the idle table to be displayed during an inbound call ringing event.
                             */
                            currentRow = entry;
                        }
                        // Check if this call joined a conference
                        if (state == CallStates.Conferenced)
                        {
                            if (confCall == null)
                            {
                                confCall = m_device.ConferenceCall;
                            }
                            // Drop case where we haven't received a conferenceCall
                            if (entry.CallCount == 1 && confCall != null)
                            {
                                CallTableEntry confEntry = FindEntry(confCall);
                                if (confEntry != null)
                                {
                                    // Remove the old line.
                                    RemoveCall(call.Handle);
                                    // Add the call again to generate a new entry for the call.
                                    confEntry.addCall(call);
                                    // Update the XRef table
                                    m_callXref[call.Handle] = confEntry;
                                    entry = confEntry;
                                    idx = m_callEntries.IndexOf(confEntry);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Change to check for entry existence instead of
                        // an idle check.
                        if (state == CallStates.HiddenJoined)
                        {
                            return;
                        }
                        // Check if this is an internal call redirect
                        if (activeEntry != null && call.IsConsultCall)
                        {
                            Log("Adding consult call to active entry");
                            activeEntry.addCall(call);
                            m_callXref[call.Handle] = activeEntry;
                            idx = m_callEntries.IndexOf(activeEntry);
                            entry = activeEntry;
                        }
                        else if (call.IsConferenceCall)
                        {
                            // A new conference call joins the active call's row, or the dialog's
                            // row when no call is active.
                            if (actCall != null)
                            {
                                entry = m_callXref[actCall.Handle];
                            }
                            else if (activeEntry != null)
                            {
                                entry = activeEntry;
                            }
                            if (entry != null)
                            {
                                entry.addCall(call);
                                m_callXref[call.Handle] = entry;
                                idx = m_callEntries.IndexOf(entry);
                            }
                        }
                        else if (confCall != null && call.Address == confCall.Address && !call.IsConferenceCall && call.State != CallStates.Idle)
                        {
                            if (call.State == CallStates.Offering)
                            {
                                Log("Incoming call with Conference active");
                            }
                            else
                            {
                                Log("Added call " + call + " to conference entry ");
                                entry = FindEntry(call);
                                if (entry != null)
                                {
                                    entry.addCall(call);
                                    m_callXref[call.Handle] = entry;
                                    idx = m_callEntries.IndexOf(entry);
                                }
                            }
                        }

                    }

                    // Construct new entry for this call
                    if (idx < 0)
                    {
                        switch (state)
                        {
                            case CallStates.Dialtone:
                            case CallStates.Disconnected:
                            case CallStates.Idle:
                            case CallStates.OnHold:
                                // Ignore these events at server
                                break;
                            default:
                                if (!call.IsConsultCall && !call.IsConferenceCall && (confCall == null || call.Handle != confCall.Handle))
                                {
                                    entry = new CallTableEntry(call);
                                    StringBuilder disp = new StringBuilder();
                                    if (call.Inbound && call.CalledID != null && call.CalledID.Length >= this.CurrentExtension.Length)
                                    {
                                        string extno = call.CalledID;
                                        disp.Append(@"Line ");
                                        disp.Append(extno);
                                    }
                                    else if (call.Trunk > 0)
                                    {
                                        disp.Append(@"Trunk ");
                                        disp.Append(call.Trunk);
                                    }
                                    else
                                    {
                                        disp.Append(@"Key ");
                                        disp.Append(call.Address);
                                    }
                                    entry.DisplayName = disp.ToString();
                                    m_callXref[call.Handle] = entry;
                                    m_callEntries.Add(entry);
                                    idx = m_callEntries.IndexOf(entry);
                                    Log("CallStateChange: Added call " + call.ToString() + " at " + idx + " with state = " + state.ToString());
                                    UpdateActiveTable(idx, idx);
                                }
                                else if (call.IsConsultCall)
                                {
                                    if (currentRow != null)
                                    {
                                        entry = currentRow;
                                    }
                                    if (entry != null)
                                    {
                                        Log("Adding call " + call.ToString() + " to existing entry");
                                        entry.addCall(call);
                                        m_callXref[call.Handle] = entry;
                                        idx = m_callEntries.IndexOf(entry);
                                    }
                                }
                                else if (call.IsConferenceCall)
                                {
                                    if (currentRow != null)
                                    {
                                        entry = currentRow;
                                    }

                                    if (entry != null)
                                    {
                                        Log("Adding call " + call.ToString() + " to existing entry");
                                        entry.addCall(call);
                                        m_callXref[call.Handle] = entry;
                                        idx = m_callEntries.IndexOf(entry);
                                    }
                                    else
                                    {
                                        entry = new CallTableEntry(call);
                                        m_callXref[call.Handle] = entry;
                                        m_callEntries.Add(entry);
                                        idx = m_callEntries.IndexOf(entry);
                                        Log("CallStateChange: Added call " + call.ToString() + " at " + idx + " with state = " + state.ToString());
                                        UpdateActiveTable(idx, idx);
                                    }
                                }
                                else
                                {
                                    LogUtil.Log("Ignoring call " + call.ToString() + " isConsult=" + call.IsConsultCall);
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Alerting event with cached CSTA Caller ID could be available
                        UpdateActiveTable(idx, idx);
                    }
                    // Commands are refreshed after every processed event.
                    EnableCommands();
                    // Notify callback function for IA call processing.
                    try
                    {
                        // The contact manager is told about inbound calls past ringing that have a
                        // row. This happens when PopAllCalls is set, or when PopExternal is set
                        // and the stored number is longer than an internal one.
                        if (call.Inbound && this.m_crm != null)
                        {
                            if (state != CallStates.Offering && entry != null)
                            {
                                if (PopAllCalls || (PopExternal && entry.ContactNumber.Length > this.m_dialPlanLength))
                                {
                                    this.m_crm.CallStateChanged(call);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogUtil.Log(@"Crm.CallStateChanged Error: " + ex.Message);
                        LogUtil.Log(ex.StackTrace);
                    }
                    // If we're the active call and the destination window is visible, clear the display
                    if (state == CallStates.Connected)
                    {
                        if (currentRow == null)
                        {
                            currentRow = entry;
                        }
                        if (call.IsConsultCall)
                        {
                            if (this.destState != DestinationStates.NoDest)
                            {
                                this.CheckDestination();
                            }
                        }
                    }
                    // Any event for the call being unheld ends the wait; a refused unhold only
                    // shows up in the log.
                    if (unheldCall != null && call.Equals(unheldCall))
                    {
                        switch (state)
                        {
                            case CallStates.OnHold:
                            case CallStates.OnHoldPendTransfer:
                                // Unhold was refused by Provider
                                Log("unheldCall with state: " + unheldCall.State.ToString());
                                break;
                        }
                        unheldCall = null;
                    }
                    // When the saved conference call reports hold, the unhold is queued once and
                    // the field is cleared.
                    if (restoreCall != null && call.Equals(restoreCall))
                    {
                        if (state == CallStates.OnHold || state == CallStates.OnHoldPendTransfer)
                        {
                            restoreCall = null;
                            LogUtil.Log("Unhold of call " + call.ToString());
                            ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessUnhold), call);
                        }
                        else
                        {
                            Log("Restore Call State = " + state.ToString());
                        }
                    }
                    switch(state)
                    {
                        case CallStates.Offering:
                            if (call.CallerID != null && call.CallerID.Length > 0)
                            {
                                // A caller ID on a ringing call goes through CallInfoChange. It
                                // re-enters _EventLock on this thread, which Monitor allows.
                                CallInfoChange(new CallInfoArgs(call, CallInfoStates.CallerId));
                            }
                            break;
                        case CallStates.Connected:
                        case CallStates.Ringback:
		                    if (call.IsConsultCall)
		                    {
		                        if (this.destState != DestinationStates.NoDest)
		                        {
	                        		// Clear out the controls if they aren't valid
	                        		if (this.destState == DestinationStates.Transfer)
	                        		{
		                        		// A connected or ringing consult call enables Complete
		                        		// only when the device currently allows transfer or
		                        		// conference.
		                        		if ((this.m_curMask & TelephonyFeatures.Transfer) != 0)
		                        		{
		                            		this.CheckDestination();
		                        		}
	                        		}
	                        		else if (this.destState == DestinationStates.Conference)
	                        		{
		                        		if ((this.m_curMask & TelephonyFeatures.Conference) != 0)
		                        		{
			                            	this.CheckDestination();
		                        		}
	                        		}
		                        }
		                    }
                            break;
		                case CallStates.OnHold:
		                    if (call.IsConsultCall)
		                    {
		                        // A held consult call during a transfer still enables Complete.
		                        if (this.destState == DestinationStates.Transfer)
		                        {
		                            this.transferPanel.CompleteEnabled = true;
		                        }
		                    }
		                    break;
		                case CallStates.Disconnected:
		                    if (call.IsConsultCall)
		                    {
		                        // When the consult call disconnects, Complete is turned off, so
		                        // the dialog cannot finish without a consult call.
		                        CallDescriptor consult = this.m_device.ConsultCall;
		                        if (consult != null && call.Equals(consult))
		                        {
		                            Log("Disconnect with Consult = " + consult + " and destState = " + destState);
		                            if (this.destState == DestinationStates.Transfer)
		                            {
		                                transferPanel.CompleteEnabled = false;
		                            }
		                            else if (this.destState == DestinationStates.Conference)
		                            {
		                                confPanel.CompleteEnabled = false;
		                            }
		                        }
		                    }
		                    break;
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Log(@"CallStateChange error: " + ex.Message);
                    LogUtil.Log(ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Applies caller information to a known call. The stored descriptor is replaced, keeping
        /// an earlier caller name if the new one is blank. The call's row takes the new descriptor.
        /// For an inbound call that has not been connected and carries a caller ID, the number is
        /// stored and looked up in the contact manager once per row. The row is then refreshed.
        /// </summary>
        private void CallInfoChange(CallInfoArgs args)
        {
            lock (_EventLock)
            {
                try
                {
                    CallDescriptor call = args.Descriptor;
                    CallInfoStates states = args.States;
                    // Update call descriptor for local copy, if any
                    int idx = -1;
                    CallDescriptor oldCall = m_calls.Find(call.Handle);
                    if (oldCall != null)
                    {
                        // Replace existing reference
                        m_calls[m_calls.IndexOf(oldCall)] = call;
                        if (call.Inbound && call.CallerID != null && call.CallerID.Length > 0)
                        {
                            if (call.CallerName == null || call.CallerName.Length == 0)
                            {
                                if (oldCall.CallerName != null && oldCall.CallerName.Length > 0)
                                {
                                    call.CallerName = oldCall.CallerName;
                                }
                            }
                            else
                            {
                                Log("For call " + call.CallerID + " old Name = " + oldCall.CallerName + " new = " + call.CallerName);
                            }
                        }
                    }
                    // Find table entry for the call if available
                    CallTableEntry entry = FindEntry(call);
                    if (entry != null)
                    {
                        idx = m_callEntries.IndexOf(entry);
                        entry.replaceCall(call);
                    }
                    // Only updates that carry the CallerId flag start a contact lookup.
                    bool processCaller = false;
                    if ( ((states & CallInfoStates.CallerId) != 0) ||
                        ((states & CallInfoStates.CallerId) != 0) )
                    {
                        processCaller = true;
                    }
                    if (processCaller && call.Inbound)
                    {
                        if (!call.HasBeenConnected)
                        {
                            Log("CallerID for call " + call.ToString() + " = " + call.CallerID);
                            if (entry != null && call.CallerID.Trim().Length > 0)
                            {
                                // LookupComplete and entryDisplayed keep a row from being looked
                                // up again after a lookup or a pop.
                                if (this.m_crm != null && !entry.LookupComplete && !entry.entryDisplayed)
                                {
                                    string number = call.CallerID;
                                    entry.ContactNumber = number;
                                    // Lookups follow the same PopAllCalls or PopExternal rule as
                                    // the call-state notifications.
                                    if (PopAllCalls || (PopExternal && entry.ContactNumber.Length > this.m_dialPlanLength))
                                    {
                                        Log("FindContact " + entry.ContactNumber);
                                        this.m_crm.FindContact(number, entry);
                                    }
                                }
                            }
                            else
                            {
                                Log("No entry for Call");
                            }
                        }
                    }
                    if (idx >= 0)
                    {
                        // Update Table
                        UpdateActiveTable(idx, idx);
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Log(@"CallInfoChange Exception: " + ex.Message);
                    LogUtil.Log(ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Logs a non-zero reply status in hex, for example 0x1a, with the call's state if the call
        /// is known, and clears m_dialing in every case.
        /// </summary>
        private void CallReply(CallReplyArgs args)
        {
            lock (_EventLock)
            {
                int callHandle = args.CallHandle;
                int status = args.Status;
                CallDescriptor call = m_calls.Find(callHandle);
                if (status != 0)
                {
                    if (call != null)
                    {
                        Log("Reply for call " + call + " status = 0x"
                            + Convert.ToString(status, 16) + " with callState = " + call.State.ToString());
                    }
                    else
                    {
                        Log("CallReply: 0x" + Convert.ToString(status, 16) + " with no valid call");
                    }

                }
                m_dialing = false;
            }
        }

        /// <summary>
        /// Forgets a call. Unknown handles return at once. The cached conference and destination
        /// calls are cleared if they match. The call is removed from its row, and the row is
        /// deleted once it holds no calls. When the destination call of a Page or Park dialog goes,
        /// the dialog closes. Commands are refreshed, and the contact manager is told the call went
        /// idle unless it was already disconnected.
        /// </summary>
        private void RemoveCall(int callHandle)
        {
            try
            {
                int idx = -1;
                CallDescriptor call = m_calls.Find(callHandle);
                if (call == null)
                {
                    return;     // We never got to Alerting, RemoteActive, or Connected state.
                }
                m_calls.Remove(call);
                // Clean up any cached objects
                if (confCall != null && call.Equals(confCall))
                {
                    confCall = null;
                }
                if (this.destCall != null && this.destCall.Handle == callHandle)
                {
                    this.destCall = null;
                }

				CallTableEntry entry = null;
				if (m_callXref.ContainsKey(callHandle))
				{
					entry = m_callXref[callHandle];
				}
                if (entry != null)
                {
                    // The row is locked while its calls change; a row with calls left stays, so a
                    // two-call conference row keeps its remaining member.
                    lock (entry)
                    {
                        idx = m_callEntries.IndexOf(entry);
                        CallDescriptor first = entry.FirstCall;
                        int callCount = entry.removeCall(call);
                        Log("removeCall: Remaining call count = " + callCount);
                        if (callCount == 0)
                        {
                            int row = idx;
                            if (row < m_callEntries.Count && row >= 0)
                            {
                                CallTableEntry oldEntry = m_callEntries[row];
                                m_callEntries.Remove(oldEntry);
                            }
                        }
                        else
                        {
                            Log("Remaining call: " + entry.FirstCall);
                        }
                    }
                }
                else if (this.destCall != null && callHandle == destCall.Handle)
                {
                    if (this.destState == DestinationStates.Page || this.destState == DestinationStates.Park)
                    {
                        this.DisableDestination();
                    }
                    // Remove dialog. if the the call is gone.
                    this.destCall = null;
                }
                if (idx >= 0)
                {
                    // Remove the cross reference for the removed call.
                    if (call != null)
                    {
                        // The index entry is removed only when the row was found.
                        m_callXref.Remove(callHandle);
                    }
                    if (m_device != null)
                    {
                        if (m_device.CurrentCall == null)
                        {
                            // Just query the call count to force adjustment in the CtiClient's
                            // internal list.
                            m_device.GetCallAt(0);
                            EnableCommands();
                        }
                        else
                        {
                            EnableCommands();
                        }
                    }
                }
                else
                {
                    EnableCommands();
                }
                // Notify callback mechanism
                try
                {
                    // The call is reported as idle, with its state overwritten, under the same pop
                    // rule as CallStateChange. A call whose previous state was Disconnected is not
                    // reported again.
                    if (this.m_crm != null &&
                        call.PreviousState != CallStates.Disconnected && entry != null)
                    {
                        if (PopAllCalls || (PopExternal && entry.ContactNumber.Length > this.m_dialPlanLength))
                        {
                            call.State = CallStates.Idle;
                            this.m_crm.CallStateChanged(call);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Log("Crm.CallStateChanged Error: " + ex.Message);
                    LogUtil.Log(ex.StackTrace);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log(@"RemoveCall Error: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
        }

        private void DisplayChange(string display)
        {
        }

        /// <summary>
        /// Copies a device's new state into the cached device list. When the device is the one
        /// opened here, the separately cached descriptor is updated too. Events for unknown
        /// devices, or with no change, are ignored.
        /// </summary>
        private void DeviceChange(DeviceChangeArgs args)
        {
            lock (_BlfLock)
            {
                try
                {
                    m_lastEventTime = DateTime.Now;
                    if (m_devList != null)
                    {
                        DeviceDescriptor device = m_devList.Find(args.ID);
                        if (device != null && device.CurrentState != args.State)
                        {
                            LogUtil.Log(@"Device change event for " + device.Number + " state = " + args.State.ToString());
                            if (device.ID == m_devDesc.ID)
                            {
                                m_devDesc.CurrentState = args.State;
                            }
                            device.CurrentState = args.State;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Log("DeviceChange Error: " + ex.Message);
                    LogUtil.Log(ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Logs the fetch error's message when the arguments carry one, otherwise a bare notice.
        /// </summary>
        private void DeviceEventFetchError(object sender, EventArgs e)
        {
            Exception err = null;
            if (e is FetchErrorArgs)
            {
                err = (e as FetchErrorArgs).Error;
                if (err != null)
                {
                    LogUtil.Log("CtiClient.DeviceEventFetchError: " + err.Message);
                    return;
                }
            }
            LogUtil.Log("CtiClient.DeviceEventFetchError");
        }
        #endregion

        #region Hot Keys
        /// <summary>
        /// Registers the hot key and logs its readable form.
        /// </summary>
        public bool RegisterHotKey(Keys hotkey)
        {
            bool success = false;
            success = m_hlGrabber.RegisterHighlightedDialHotKey( hotkey );
            if (!success)
            {
                LogUtil.Log("AddInClient.RegisterHotKey Unable to register hot key " + this.ToKeyString(hotkey));
            }
            else
            {
                LogUtil.Log("AddInClient.RegisterHotKey: Registered hot key " + this.ToKeyString(hotkey));
            }
            return success;
        }

        /// <summary>
        /// Starts the hot-key grabber only when highlight dialling is on, shared services are used
        /// and a hot key is set; otherwise it returns false.
        /// </summary>
        public bool StartHighlightDial()
        {
            bool success = false;
            try
            {
                if (this.Settings.EnableHighlightDial && this.Settings.UseSharedServices && this.Settings.DialHotkey != Keys.None)
                {
                    success = m_hlGrabber.Start(this.Settings.DialHotkey);
                    if (!success)
                    {
                        LogUtil.Log("AddInClient.StartHighlightDial Unable to register hot key " + this.ToKeyString(this.Settings.DialHotkey));
                    }
                    else
                    {
                        LogUtil.Log("AddInClient.StartHighlightDial: Registered hot key " + this.ToKeyString(this.Settings.DialHotkey));
                    }

                }
                else
                {
                    LogUtil.Log("AddInClient.StartHighlightDial: Skip");
                }
            }
            catch
            { }
            return success;
        }

        /// <summary>
        /// Failures while stopping are ignored, because Shutdown and CloseDevice both call this.
        /// </summary>
        public void StopHighlightDial()
        {
            try
            {
                LogUtil.Log("AddInClient.StopHighlightDial");
                m_hlGrabber.Stop();
            }
            catch
            { }
        }

        private void OnHighlightLogMessage(string data)
        {
            Log( data );
        }

        /// <summary>
        /// Dials highlighted text only if it is non-empty and every character is a digit or one of
        /// validChars. "(555) 123-4567" is dialled unchanged, while "555-CALL" is ignored.
        /// </summary>
        private void OnHighlightTextReceived(string clipText)
        {
            try
            {
                if (this.Settings.EnableHighlightDial)
                {
                    // Check characters for validity
                    char chkch;
                    bool isValid = clipText.Length > 0;

                    for (int i = 0; i < clipText.Length; i++)
                    {
                        chkch = clipText[i];
                        if (!Char.IsDigit(chkch) && validChars.IndexOf(chkch) < 0)
                        {
                            isValid = false;
                            break;
                        }
                    }
                    if (isValid)
                    {
                        Dial(clipText);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("OnHighlightTextReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds a readable hot-key name: Control plus Alt plus D gives "Ctl-Alt-D", and a key
        /// without modifiers gives just its name.
        /// </summary>
        public string ToKeyString(Keys key)
        {
            string retVal = "";
            if ((key & Keys.Modifiers) != Keys.None)
            {
                Keys optKey = key & Keys.KeyCode;
                if ((key & Keys.Control) != Keys.None)
                    retVal += "Ctl-";
                if ((key & Keys.Alt) != Keys.None)
                    retVal += "Alt-";
                if ((key & Keys.Shift) != Keys.None)
                    retVal += "Shift-";
                retVal += optKey.ToString();
            }
            else
            {
                retVal = key.ToString();
            }
            return retVal;
        }
        #endregion
        #region Shared members

        protected string m_contactMgr = string.Empty;
        /// <summary>
        /// Non-digit characters allowed in a highlighted number.
        /// </summary>
        private const string validChars = "()-#* +.";

        /// <summary>
        /// Delegate used by CheckDestination to post itself to the form's thread.
        /// </summary>
        private delegate void CheckDelegate();
        /// <summary>
        /// Delegate used by DisableDestination to marshal itself to the form's thread.
        /// </summary>
        internal delegate void DisableDest();

        #endregion
	} // AddInClient
}
