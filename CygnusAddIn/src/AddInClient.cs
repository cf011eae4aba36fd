/*
 * Links an add-in to a separately running phone application and exposes its call control.
 * Initialize finds or launches the phone executable, reads the port that application publishes in
 * the registry and calls InitProc. InitProc registers a remoting TCP channel, fetches the remote
 * and CTI managers, and starts the UDP event receiver and a keep-alive timer. OpenDevice opens a
 * device and routes its events into CallStateChange, CallInfoChange and RemoveCall, which keep
 * m_calls, m_callEntries and m_callXref in step and drive contact pop-ups and the command mask. A
 * small form hosts the transfer and conference panels, tracked by destState. Shutdown, suspend,
 * resume and keep-alive failures reset the shared fields, so device calls must tolerate nulls.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting.Lifetime;

namespace CygnusAddIn
{
	/// <summary>
	/// Client link between the add-in and the phone application.
	/// </summary>
	internal class AddInClient
	{
        #region Delegates

        /// <summary>
        /// Signature used to re-enter DisableDestination on the destination form's UI thread
        /// through Invoke.
        /// </summary>
        internal delegate void DisableDest();

        #endregion

        #region Class Constants

        /// <summary>
        /// Default process name of the phone application. m_exeName starts with this value and
        /// SetPaths may replace it, while MonitorProcess still searches by this constant.
        /// </summary>
        internal const string REMOTE_APP_NAME = "CaltetixPhone";
        /// <summary>
        /// Subkey under the current-user hive where the phone application's directory
        /// (REMOTE_APP_DIR) and full executable path (EXE_KEY) may be recorded.
        /// </summary>
        internal const string BASE_KEY = "Software\\TorvoTix\\CtiPhone";
        internal const string REMOTE_APP_DIR = "Path";
        internal const string EXE_KEY = "Exe";
        /// <summary>
        /// Size of the m_addrNames cache. GetNameForAddress caches names only for addresses 0 to
        /// 239 and asks the device directly for anything higher.
        /// </summary>
        internal const int MAX_ADDRS = 240;

        #endregion

        #region Class Data

        /// <summary>
        /// Raised by EnableCommands with the latest feature mask so the UI can enable or disable
        /// its call commands. It may be null when nothing is subscribed, and EnableCommands checks
        /// for that.
        /// </summary>
        internal EnableCommandsEvent CommandUpdate;

        /// <summary>
        /// Proxy to the phone application's remote manager, obtained in InitProc. It is null before
        /// initialisation and after Shutdown, and when set it also supplies the license and the
        /// reopened device on resume.
        /// </summary>
        internal ElriNia.RmtMgr m_remote;
        /// <summary>
        /// CTI manager proxy, either obtained from m_remote or connected directly to a configured
        /// service. Many guards test it, and a non-null value is what IsConnected reports as
        /// connected.
        /// </summary>
        internal ElriNia.ICtiManager m_manager;
        /// <summary>
        /// Open device proxy. It is null when no device is open, after CloseDevice or Shutdown, and
        /// between Suspend and a successful Resume.
        /// </summary>
        internal ElriNia.SelteLioDevice m_device;
        /// <summary>
        /// Descriptor of the opened device. It is kept after CloseDevice so Resume can reopen the
        /// same ID, and its Number feeds CurrentExtension.
        /// </summary>
        internal ElriNia.DeviceDescriptor m_devDesc;
        internal ElriNia.CtiUser m_curUser;
        /// <summary>
        /// Device list cached by GetDevices. DeviceChange updates device states inside it, and
        /// Initialize clears it so a new connection fetches it again.
        /// </summary>
        internal ElriNia.DeviceDescriptorList m_devList;
        /// <summary>
        /// Feature mask of the open device, refreshed by EnableCommands and reset to None when
        /// there is no device or the remote call fails. Dial and the Can* properties read this
        /// cached value rather than asking the device.
        /// </summary>
        internal ElriNia.TelephonyFeatures m_curMask;
        /// <summary>
        /// Latest descriptor for each call handle seen in events. CallStateChange and
        /// CallInfoChange replace entries in place, and RemoveCall deletes them.
        /// </summary>
        internal ElriNia.CallDescriptorList m_calls;
        /// <summary>
        /// Rows shown for calls. One entry may group several calls, such as an original call
        /// together with its consult or conference calls.
        /// </summary>
        internal CallEntryList m_callEntries;
        /// <summary>
        /// Maps each call handle to the entry holding it. Several handles can point at the same
        /// entry, so removing one handle does not by itself remove the entry.
        /// </summary>
        internal System.Collections.Generic.Dictionary<Int32, CallTableEntry> m_callXref;
        /// <summary>
        /// Lazy name cache indexed by address. Null means the name has not been fetched yet; an
        /// empty string means the device returned no name.
        /// </summary>
        internal string[] m_addrNames;
        /// <summary>
        /// Identity this client registers, keeps alive and releases with the remote manager. It is
        /// generated once per instance, so a reconnect reuses the same value.
        /// </summary>
        internal string m_guid = System.Guid.NewGuid().ToString();
        /// <summary>
        /// First conference call seen in events. It is cleared by RemoveCall when that call goes
        /// away, and new conference calls do not replace it while it is set.
        /// </summary>
        internal ElriNia.CallDescriptor confCall = null;
        /// <summary>
        /// Most recent call reported Connected. It is cleared only when that same call changes to
        /// another state.
        /// </summary>
        internal ElriNia.CallDescriptor actCall = null;
        /// <summary>
        /// Entry of the call the open transfer or conference dialog acts on. Consult calls arriving
        /// while it is set are grouped into it instead of getting their own row.
        /// </summary>
        internal CallTableEntry activeEntry = null;
        /// <summary>
        /// First entry seen in a state other than Disconnected or Offering. Consult and conference
        /// calls that have no row of their own are attached to it.
        /// </summary>
        internal CallTableEntry currentRow = null;

        /// <summary>
        /// Length of internal numbers as reported by the CTI manager. Numbers longer than this are
        /// treated as external when deciding on contact pop-ups and CRM notifications.
        /// </summary>
        internal int m_dialPlanLength = 0;
        /// <summary>
        /// Process name without the .exe suffix. It is used both to build the executable path and
        /// to look for a running process.
        /// </summary>
        internal string m_exeName = REMOTE_APP_NAME;
        /// <summary>
        /// Full executable path chosen by SetPaths. It is stored even when no such file exists.
        /// </summary>
        internal string m_exePath = String.Empty;
        internal string m_user = String.Empty;
        internal string m_appPath;
        /// <summary>
        /// User settings. InitProc replaces them with the contents of Settings.xml, and
        /// KeepAliveProc may replace them when the service address changes.
        /// </summary>
        internal ElriNia.CygSettings m_settings = new ElriNia.CygSettings();

        /// <summary>
        /// True until the first Initialize call. Only that call may launch the phone application;
        /// FirstSpawn can set it again.
        /// </summary>
        internal bool m_firstTime = true;
        /// <summary>
        /// Set while the machine is suspended, so repeated power events neither suspend twice nor
        /// resume without a prior suspend.
        /// </summary>
        internal bool m_suspended = false;
        /// <summary>
        /// True when the UDP notification test in InitProc fails. It is copied into each new event
        /// listener's Polled setting.
        /// </summary>
        internal bool m_polled = false;
        /// <summary>
        /// Selects SOAP formatters for the remoting channel instead of the default binary ones. It
        /// only has effect if set before InitProc registers the channel.
        /// </summary>
        internal bool m_useSoap = false;
        /// <summary>
        /// Timer that drives KeepAliveProc. It is created in InitProc, paused on suspend and on
        /// failure, and disposed by Shutdown.
        /// </summary>
        internal System.Threading.Timer m_keepAlive;
        internal System.DateTime m_lastEventTime = DateTime.Now;

        /// <summary>
        /// UDP receiver for events pushed by the CTI manager. It is recreated in each InitProc run
        /// and shut down by Shutdown.
        /// </summary>
        internal TorvoTix.UdpEvent.UdpEventReceiver m_evtReceiver;
        /// <summary>
        /// Monitor that raises call and device events from the receiver. OpenDevice creates it once
        /// and CloseDevice releases it.
        /// </summary>
        internal ElriNia.CtiEventMonitor m_listener;

        /// <summary>
        /// Set by ClientShutdownEvent once the presence client has shut down, so
        /// DestroyPresenceClient does not ask it to shut down again.
        /// </summary>
        private bool ClientShutdownComplete = false;
        private PresenceClient.PresenceClient myPresenceClient;
        /// <summary>
        /// True once ClientReadyEvent finds a presence contact whose number matches this device's
        /// extension.
        /// </summary>
        private bool presenceClientReady = false;

        /// <summary>
        /// Handler delegates are kept in fields so CloseDevice can unsubscribe exactly the
        /// instances OpenDevice subscribed.
        /// </summary>
        private ElriNia.CallStateEvent m_callStateHandler;
        private ElriNia.CallRemoveEvent m_callRemoveHandler;
        private ElriNia.CallInfoEvent m_callInfoHandler;
        private ElriNia.CallReplyEvent m_callReplyHandler;
        private ElriNia.DisplayChangeEvent m_displayChangeHandler;
        private ElriNia.DeviceStateChangeEvent m_deviceChangeHandler;

        /// <summary>
        /// Phone process watched for exit. MonitorProcess sets it and Remote_Exited clears it.
        /// </summary>
        private System.Diagnostics.Process pRemote;
        /// <summary>
        /// Serialises call state, call info and call reply handling, which may arrive on listener
        /// threads.
        /// </summary>
        private object _EventLock = new object();
        /// <summary>
        /// Separate lock for device-state events, so they do not wait behind call-event processing.
        /// </summary>
        private object _BlfLock = new object();

        // Client/Server Settings
        internal int m_port;
        /// <summary>
        /// Local port of this add-in's remoting channel. It starts two above m_port and steps by
        /// two while channel registration fails.
        /// </summary>
        internal int myPort;
        /// <summary>
        /// Address handed to the UDP event receiver. InitProc replaces it with the configured
        /// service address when connecting straight to a remote CTI service.
        /// </summary>
        internal string m_server = "127.0.0.1";
        internal bool m_standAlone = false;
        /// <summary>
        /// Set at the end of InitProc whether or not it succeeded. Initialize returns it only when
        /// a manager was obtained.
        /// </summary>
        internal bool m_initComplete = false;
        /// <summary>
        /// Set when the link is lost or shut down. KeepAliveProc stops the timer while it is set,
        /// and InitProc or Resume clear it when the link is rebuilt.
        /// </summary>
        internal bool m_connectionDead = false;

        internal DateTime m_svrTime;
        /// <summary>
        /// Local time minus server time, as last measured by ServerTime.
        /// </summary>
        internal TimeSpan m_svrTimeBias;

        /// <summary>
        /// Cleared by every call-state change and every call reply.
        /// </summary>
        internal bool m_dialing = false;
        /// <summary>
        /// Whether settings and the acquired license allow presence. OpenDevice sets it and
        /// KeepAliveProc refreshes it on every tick with an open device.
        /// </summary>
        internal bool m_enablePresence = false;

        internal string m_providerName = String.Empty;
        protected bool m_popRinging = false;
        protected bool m_popAnswer = false;
        protected bool m_contactShowExternal = false;
        protected bool m_contactShow = true;
        protected string m_contactMgr = String.Empty;
        /// <summary>
        /// Contact lookup target. While it is null, no pop-ups, contact lookups or CRM state
        /// notifications happen.
        /// </summary>
        protected ContactMapper m_crm;

        // Destination data
        protected ElriNia.CallDescriptor destCall;
        /// <summary>
        /// Conference call recorded by StopConference. When it is next reported Disconnected or
        /// WaitForOrig, CallStateChange queues an unhold of it.
        /// </summary>
        protected ElriNia.CallDescriptor restoreCall;
        /// <summary>
        /// While set, UnholdCall refuses to start another unhold. CallStateChange clears it on the
        /// next event for that call.
        /// </summary>
        protected ElriNia.CallDescriptor unheldCall;
        /// <summary>
        /// Fixed-size form without a control box that hosts either the transfer or the conference
        /// panel. One instance is reused for the life of the client.
        /// </summary>
        protected System.Windows.Forms.Form fDest;
        protected System.Windows.Forms.Panel pnlDest;
        /// <summary>
        /// Current destination dialog mode. NoDest means no transfer, conference or other
        /// destination action is in progress.
        /// </summary>
        protected DestinationStates destState = DestinationStates.NoDest;

        protected TorvoTix.CtiClient.TransferPanel transferPanel;
        protected TorvoTix.CtiClient.ConfPanel confPanel;

        #endregion

        #region Construction

        /// <summary>
        /// Creates empty call tables and address cache, subscribes to power-mode changes, builds
        /// the destination form and its two panels, then runs SetPaths to locate the phone
        /// executable. No connection is made here; Initialize does that.
        /// </summary>
        internal AddInClient()
        {
            m_manager = null;
            m_device = null;
            m_devDesc = null;
            m_devList = null;
            m_suspended = false;
            m_curMask = ElriNia.TelephonyFeatures.None;
            m_calls = new ElriNia.CallDescriptorList();
            m_addrNames = new string[MAX_ADDRS];
            for (int i = 0; i < MAX_ADDRS; i++)
            {
                // A null slot marks an address whose name has not been fetched yet.
                m_addrNames[i] = null;
            }

            m_appPath = TorvoTix.UdpEvent.LogUtil.WorkingFolder;

            m_user = String.Empty;
            m_callEntries = new CallEntryList();
            m_callXref = new System.Collections.Generic.Dictionary<Int32, CallTableEntry>();

            // Power events arrive on a system thread; PowerModeChanged turns them into Suspend and
            // a queued Resume. SystemEvents is static, so the subscription lasts as long as the
            // process.
            Microsoft.Win32.SystemEvents.PowerModeChanged +=
                new Microsoft.Win32.PowerModeChangedEventHandler(PowerModeChanged);

            // setup destination dialog for transfer/conference
            pnlDest = new System.Windows.Forms.Panel();

            // Top and Left are overridden by CenterScreen when the form is shown.
            fDest = new System.Windows.Forms.Form();
            fDest.Controls.Add(pnlDest);
            fDest.Top = 200;
            fDest.Left = 200;
            fDest.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            fDest.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            fDest.ControlBox = false;

            // try to load default icon
            System.Reflection.Assembly assm = System.Reflection.Assembly.GetExecutingAssembly();
            // A missing icon resource only logs the error; the form still works with the default
            // icon.
            try
            {
                System.IO.Stream s = assm.GetManifestResourceStream("CygnusAddIn.Phone.ico");
                fDest.Icon = new System.Drawing.Icon(s);
            }
            catch (Exception ee)
            {
                Log("Load Icon Error: " + ee.Message);
            }

            pnlDest.Dock = System.Windows.Forms.DockStyle.Fill;

            transferPanel = new TorvoTix.CtiClient.TransferPanel();
            transferPanel.Owner = this;
            confPanel = new TorvoTix.CtiClient.ConfPanel();
            confPanel.Owner = this;

            // Runs in the constructor so m_exeName is settled before ApplicationActive or
            // Initialize look for the process.
            SetPaths();
        }

        /// <summary>
        /// Resolves the phone executable in a fixed order. It first tries a fixed file name next to
        /// this assembly. Otherwise it uses the directory from REMOTE_APP_DIR and then the full
        /// path from EXE_KEY in the registry. If that file is still missing, it takes the first
        /// *.exe in the chosen directory whose name ends in phone.exe. When a file is found, its
        /// name without .exe becomes m_exeName. Any exception is logged and leaves the earlier
        /// values in place.
        /// </summary>
        private void SetPaths()
        {
            try
            {
                // Remove any stale port value from the registry
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentConfig.OpenSubKey("Software\\TorvoTix\\RemoteManager", true);
                if (key != null)
                {
                    key.DeleteValue("Port");
                    key.Close();
                }                

                // Look for installed CaltetixPhone.exe Application
                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(BASE_KEY);

                String s;
                System.Reflection.Assembly assm = System.Reflection.Assembly.GetExecutingAssembly();
                System.IO.FileInfo fi = new System.IO.FileInfo(assm.Location);

                // Set path to executing assembly and add expected executable file name
                String appDir = fi.Directory.FullName;
                String fileName = System.IO.Path.Combine(appDir, "CaltetixPhone.exe");

                // Check that desktop suite isn't already here (developer scenario)
                if (key != null && !System.IO.File.Exists(fileName))
                {
                    // Look for path to CaltetixPhone.exe in the registry
                    s = (String)key.GetValue(REMOTE_APP_DIR, String.Empty);
                    
                    if (!String.IsNullOrEmpty(s))
                    {
                        // Use application directory
                        appDir = s;

                        // Look for 'relative path' to CaltetixPhone.exe in the registry
                        fileName = System.IO.Path.Combine(appDir, "CaltetixPhone.exe");
                    }

                    // If exact file path is in the registry, use it (old, outdated installers only)
                    s = (String)key.GetValue(EXE_KEY, String.Empty);
                    if (!String.IsNullOrEmpty(s))
                    {
                        fileName = s;
                    }
                }

                // If we found the path from there entries do we verify the directory and executable file exist?
                if (!File.Exists(fileName))
                {
                    TorvoTix.UdpEvent.LogUtil.Log("AddInClient.Initialize:  Application path {0} doesn't exist", fileName);
                    // No, then check for any '*.exe' file with name ending in 'phone.exe'
                    // in the application directory
                    string[] fileList = Directory.GetFiles(appDir, "*.exe");

                    // GetFiles returns rooted paths, so Combine simply returns s1. The match
                    // ignores case: for example C:\App\DeskPhone.exe qualifies.
                    foreach (string s1 in fileList)
                    {
                        if (s1.ToLower().EndsWith("phone.exe"))
                        {
                            fileName = System.IO.Path.Combine(appDir, s1);
                            break;
                        }
                    }
                }

                // OK, check IF we found exe file.  If so, set private variables to use
                // path and file name
                if (System.IO.File.Exists(fileName))
                {
                    // Get the actual app name, including any format specific text etc.
                    FileInfo fai = new FileInfo(fileName);
                    m_exeName = fai.Name;
                    // Remove the '.exe' ending (this is what's passed to ProcessStartInfo constructor which the code uses)
                    if (m_exeName.ToLower().EndsWith(".exe"))
                    {
                        // Foo.exe has 7 characters; removing the last 4 leaves Foo.
                        m_exeName = m_exeName.Substring(0, m_exeName.Length - 4);
                    }

                    // Remember the app path (for debugging only)
                    Log("Desktop Suite Path = " + fileName);
                }
                else
                {
                    Log("Unable to locate Desktop Suite Path " + fileName);
                }

                // Store the .exe path
                m_exePath = fileName;
            }
            catch (Exception e)
            {
                TorvoTix.UdpEvent.LogUtil.Log("AddInClient.SetPaths Error: {0}", e.Message);
            }
        }

        /// <summary>
        /// Hiding the destination form while a dialog state is active cancels that state through
        /// DisableDestination.
        /// </summary>
        private void fDest_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (!fDest.Visible)
                {
                    if (destState != DestinationStates.NoDest)
                    {
                        DisableDestination();
                    }
                }
            }
            catch (System.Exception ee)
            {
                TorvoTix.UdpEvent.LogUtil.Log("Destination VisibleChanged Error: " + ee.Message);
            }
        }

        /// <summary>
        /// Runs Shutdown when any remoting channel is still registered; that also unregisters the
        /// first channel.
        /// </summary>
        ~AddInClient()
        {
            if (System.Runtime.Remoting.Channels.ChannelServices.RegisteredChannels.Length > 0)
                Shutdown();
        }

        #endregion

        /// <summary>
        /// Get the devices extension
        /// </summary>
        public String CurrentExtension
        {
            // Empty string until a device has been opened.
            get
            {
                String ext = String.Empty;
                if (m_devDesc != null)
                {
                    ext = m_devDesc.Number;
                }
                return ext;
            }
        }

        /// <summary>
        /// Return/Set stored user settings for current device/license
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
        /// Return connected device descriptor
        /// </summary>
        public ElriNia.DeviceDescriptor CurrentDevice
        {
            get { return m_devDesc; }
        }

        /// <summary>
        /// Return command enable/disable (feature mask) for connected device
        /// </summary>
        public ElriNia.TelephonyFeatures CurrentMask
        {
            get
            {
                return m_curMask;
            }
        }

        /// <summary>
        /// Returns true if the server and connected device and license
        /// support voicemail transfer
        /// </summary>
        public bool CanVMTransfer
        {
            get
            {
                bool vmTransfer = false;

                // Needs m_device to be set. The result is true only when the device reports voice
                // mail and the phone type is not in the AJ family.
                if (m_device.hasVoiceMail() && !IsJapan)
                {
                    vmTransfer = true;
                }
                return vmTransfer;
            }
        }

        /// <summary>
        /// Return server's country code for dialing
        /// </summary>
        public int CountryCode
        {
            get
            {
                // Defaults to 1 when there is no manager or the remote read throws.
                int code = 1;
                try
                {
                    if (m_manager != null)
                    {                   
                        code = m_manager.CountryCode;
                    }
                }
                catch
                {
                }
                return code;
            }
        }

        public bool IsTypeB
        {
            get 
            {                                 
                return false; 
            }
        }

        public bool IsJapan
        {
            get
            {
                // Decided only by the AJ prefix of PhoneType in the settings. A null PhoneType
                // makes this getter throw.
                return m_settings.PhoneType.StartsWith("AJ");
            }
        }

        public DateTime ServerTime
        {
            get
            {
                // Reading this property makes a remote call and, as a side effect, refreshes
                // m_svrTime and m_svrTimeBias. For example, local 10:00:05 and server 10:00:00
                // give a bias of +5 seconds. With no manager the local time is returned and the
                // bias becomes zero.
                DateTime svrTime = DateTime.Now;

                if (m_manager != null)
                {
                    svrTime = m_manager.ServerTime; 
                    m_svrTimeBias = DateTime.Now.Subtract(svrTime);
                }
                else
                {
                    m_svrTimeBias = new TimeSpan();                    
                }
                m_svrTime = svrTime;
                return svrTime;
            }
        }

        public TimeSpan ServerTimeBias
        {
            get 
            {                 
                // Holds the value from the last ServerTime read, and stays zero until ServerTime
                // has been read with a manager present.
                return m_svrTimeBias;
            }        
        }

        /// <summary>
        /// Get/Set value to cause addIn to display contact dialog for ringing call.
        /// </summary>
        public bool PopRinging
        {
            get
            {
                return m_popRinging;
            }

            set
            {
                m_popRinging = value;
            }
        }

        /// <summary>
        /// Get/Set value to cause addIn to display contact dialog when call is answered
        /// </summary>
        public bool PopAnswer
        {
            get
            {
                return m_popAnswer;
            }

            set
            {
                m_popAnswer = value;
            }
        }

        /// <summary>
        /// True if only display popup for external calls.
        /// </summary>
        public bool PopExternal
        {
            get
            {
                return m_contactShowExternal;
            }

            set
            {
                m_contactShowExternal = value;
            }
        }

        /// <summary>
        /// True to consider all calls, including internal calls, for a CRM lookup
        /// </summary>
        public bool PopAllCalls
        {
            get
            {
                return m_contactShow;
            }

            set
            {
                m_contactShow = value;
            }
        }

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

        public bool HasCallControl
        {
            get
            {
                return m_device != null;
            }
        }

        public bool CanDial
        {
            get
            {
                // Each Can* property also returns false while the transfer or conference dialog is
                // active, so the main commands stay disabled until the dialog closes.
                return !DestinationActive && (m_curMask & ElriNia.TelephonyFeatures.CanDial) != 0;
            }
        }

        public bool CanDrop
        {
            get
            {
                return !DestinationActive && (m_curMask & ElriNia.TelephonyFeatures.CanDrop) != 0;
            }
        }

        public bool CanTransfer
        {
            get
            {
                return !DestinationActive && (m_curMask & ElriNia.TelephonyFeatures.CanTransfer) != 0;
            }
        }

        public bool CanConference
        {
            get
            {
                return !DestinationActive && (m_curMask & ElriNia.TelephonyFeatures.CanConference) != 0;
            }
        }

        public bool IsConnected
        {
            get
            {
                // True whenever a manager proxy exists. Reading TraceLogging makes a remote call,
                // so a broken proxy throws here instead of returning false.
                bool ret = false;
                if (m_manager != null)
                {
                    bool isLoggingEnabled = false;
                    isLoggingEnabled = m_manager.TraceLogging;
                    ret = true;
                }
                return ret;
            }
        }

        internal bool FirstSpawn
        {
            get
            {
                return m_firstTime;
            }

            set
            {
                m_firstTime = value;
            }
        }

        internal bool UseSoap
        {
            get
            {
                return m_useSoap;
            }

            set
            {
                m_useSoap = value;
            }
        }

        /// <summary>
        /// Check for an existing desktop suite application
        /// </summary>
        /// <returns></returns>
        public bool ApplicationActive()
        {
            // Starts from true, so an exception while enumerating processes still reports the
            // application as active. It returns false when no process named m_exeName exists, or
            // when the watched process has exited; in that case it first runs Remote_Exited, which
            // shuts the client down.
            bool active = true;

            try
            {
                Process[] pa = Process.GetProcessesByName(m_exeName);
                if (pa == null || pa.Length == 0)
                {
                    active = false;
                }

                if( pRemote != null && pRemote.HasExited )
                {
                    Remote_Exited(this,new EventArgs());
                    active = false;
                }
            }
            catch
            {
            }
            return active;
        }

        /// <summary>
        /// Load current information for active device.
        /// </summary>
        /// <returns></returns>
        public bool Initialize()
        {
            // Clearing the cached device list makes GetDevices fetch a fresh one from the new
            // manager.
            m_devList = null;
            Log("Checking for running phone process");
            try
            {
                string s;
                // Same port cleanup as SetPaths, repeated here because Initialize can run several
                // times during the client's life.
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentConfig.OpenSubKey("Software\\TorvoTix\\RemoteManager", true);
                if (key != null)
                {
                    key.DeleteValue("Port");
                    key.Close();
                }

                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(BASE_KEY);

                System.Reflection.Assembly assm = System.Reflection.Assembly.GetExecutingAssembly();
                System.IO.FileInfo fi = new System.IO.FileInfo(assm.Location);
 
                string appDir = fi.Directory.FullName;
                // The executable path is rebuilt from m_exeName, following the same directory and
                // registry rules as SetPaths.
                string fileName = System.IO.Path.Combine(appDir, m_exeName + ".exe");

                if (key != null && !System.IO.File.Exists(fileName))
                {
                    s = (String)key.GetValue(REMOTE_APP_DIR, String.Empty);
                    if (!String.IsNullOrEmpty(s))
                    {                        
                        appDir = s;
                        fileName = System.IO.Path.Combine(appDir, m_exeName + ".exe");
                    }

                    s = (String)key.GetValue(EXE_KEY, String.Empty);
                    if (!String.IsNullOrEmpty(s))
                    {
                        fileName = s;
                    }
                }

                if (!ApplicationActive())
                {    
                    Log("No running process");

                    // Only the first call may launch the phone application. Later calls that find
                    // no running process return false at once and leave the connection down.
                    if (m_firstTime)
                    {
                        m_firstTime = false;
                    }
                    else
                    {
                        return false;
                    }

                    Log("Outlook AddIn Version " + assm.GetName().Version.ToString());
                    ProcessStartInfo pi = new ProcessStartInfo(fileName);
                    pi.WorkingDirectory = appDir;
                    if (System.IO.File.Exists(fileName))
                    {
                        Log("Launching Phone Process " + fileName);

                        // prepare for getting phone application to tell us what port to use

                        key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\TorvoTix\\RemoteManager");
                        key.SetValue("Port", String.Empty);
                        key.Close();
                        Process.Start(pi);
                        // wait for phone processor to start up
                        for (int i = 300; i > 0; i--)
                        {
                            // Polls every 2 seconds for up to 300 rounds, about ten minutes, until
                            // the process exists and Port is filled. It then waits another 10
                            // seconds before connecting. If time runs out, the code carries on and
                            // reads whatever Port holds.
                            System.Threading.Thread.Sleep(2000);
                            if (ApplicationActive())
                            {
                                Log("Found Phone Process");
                                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\TorvoTix\\RemoteManager");
                                if (key != null)
                                {
                                    s = (String)key.GetValue("Port", String.Empty);
                                    key.Close();
                                    if (!String.IsNullOrEmpty(s))
                                    {
                                        Log("Found Port Key " + s);
                                        System.Threading.Thread.Sleep(10000);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        TorvoTix.UdpEvent.LogUtil.Log("Unable to open Phone Application {0}",fileName);
                    }
                }
                else
                {
                    m_firstTime = false;
                }

                // Port is read here for both the launched and the already-running cases. An empty
                // or non-numeric value skips InitProc, so Initialize returns false.
                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\TorvoTix\\RemoteManager");
                if (key != null)
                {
                    s = (String)key.GetValue("Port", String.Empty);
                    key.Close();
                    if (!String.IsNullOrEmpty(s))
                    {
                        if (Int32.TryParse(s, out m_port))
                        {
                            InitProc();
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Log("AddInClient.Initialize Error: " + e.Message);
            }

            // Process watching is set up only after a manager was obtained.
            if (m_manager != null)
            {
                MonitorProcess();
            }

            // True only when InitProc obtained a manager and reached its end.
            return (m_manager != null) ? m_initComplete : false;
        }

        /// <summary>
        /// Closes link to device
        /// </summary>
        /// <returns></returns>
        public bool CloseDevice()
        {
            // Closes the device on the CTI manager, then detaches and releases the event listener.
            // Remote failures while closing are ignored. It always returns true and always leaves
            // m_device and m_listener null, while m_devDesc is kept.
            try
            {
                TorvoTix.UdpEvent.LogUtil.Log("AddInClient.CloseDevice");
                if ((m_manager != null) && (m_device != null))
                {
                    try
                    {
                        TorvoTix.UdpEvent.LogUtil.Log("AddInClient.CloseDevice {0} for {1}",m_devDesc.Number,m_user);
                        m_manager.CloseDevice(m_devDesc.ID, m_user);
                    }
                    catch
                    {
                    } // out of process

                }

                TorvoTix.UdpEvent.LogUtil.Log("AddInClient.CloseDevice:  Reset event listener");
                if (m_listener != null)
                {
                    m_listener.CallInfoChange -= m_callInfoHandler;
                    m_listener.CallReply -= m_callReplyHandler;
                    m_listener.CallStateChange -= m_callStateHandler;
                    m_listener.RemoveCall -= m_callRemoveHandler;
                    m_listener.DisplayChange -= m_displayChangeHandler;
                    m_listener.DeviceChange -= m_deviceChangeHandler;
                    // A fresh delegate still removes the earlier subscription, because delegates
                    // compare equal when their target and method match.
                    m_listener.FetchError -= new EventHandler(DeviceEventFetchError);
                    m_listener.Release();
                    m_listener = null;
                }
            }
            catch (Exception e)
            {
                TorvoTix.UdpEvent.LogUtil.Log("Error closing device: " + e.Message);
                TorvoTix.UdpEvent.LogUtil.Log(e.StackTrace);
            }
            m_device = null;
            m_listener = null;

            return true;
        }

        public void Log(string msg)
        {
            TorvoTix.UdpEvent.LogUtil.Log(msg);
        }

        // ICallMgr

        public void Dial(string number)
        {
            try
            {
                // Checks the cached mask rather than asking the device, so EnableCommands must
                // have refreshed it for a new state to allow dialing.
                if (m_device != null)
                {
                    if ((m_curMask & ElriNia.TelephonyFeatures.CanDial) != 0)
                    {
                        Log("AddInClient Dialing " + number);
                        m_device.dial(number);
                    }
                    else
                    {
                        Log("AddInClient Invalid state for Dial");
                    }
                }
                else
                {
                    Log("AddInClient No device for dial");
                }
            }
            catch (System.Exception e0)
            {
                Log("Dial Error: " + e0.Message);
            }
        }

        public void Drop()
        {
            try
            {
                if (m_device != null)
                {
                    Log("AddInClient.Drop");
                    // Unlike Dial, the feature mask is not checked before the device is asked to
                    // drop.
                    m_device.drop();
                }
                else
                {
                    Log("AddInClient No device for drop");
                }
            }
            catch (System.Exception e0)
            {
                Log("Drop Error: " + e0.Message);
            }
        }

        public ElriNia.DeviceDescriptorList GetDevices()
        {
            // The list is fetched once per connection and cached, and Initialize clears it.
            // Returns null when there is no manager.
            if ((m_manager != null) && (m_devList == null))
            {
                m_devList = m_manager.ListDevices();
            }
            return m_devList;
        }

        public string GetLicenseString()
        {
            // Picks one tier name by flag priority: Value, then Basic, then Superior. The string
            // table is chosen by region (Japan, type B, otherwise US), and the None string is the
            // fallback. Outside Japan an EnhancedCti flag appends a suffix, so Basic plus
            // EnhancedCti gives the Basic name, a space and the enhanced name.
            String licenseString = Constants.Strings.GetString("None"); ;
                      
            if (IsJapan)
            {
                if ((m_settings.License & ElriNia.LicenseMode.Value) != 0)
                {
                    licenseString = Constants.Strings.GetString("LicenseValue_JP");
                }
                else if ((m_settings.License & ElriNia.LicenseMode.Basic) != 0)
                {
                    licenseString = Constants.Strings.GetString("LicenseBasic_JP");
                }
                else if ((m_settings.License & ElriNia.LicenseMode.Superior) != 0)
                {
                    licenseString = Constants.Strings.GetString("LicenseSuperior_JP");
                }
            }
            else
            {
                if (IsTypeB)
                {
                    if ((m_settings.License & ElriNia.LicenseMode.Value) != 0)
                    {
                        licenseString = Constants.Strings.GetString("LicenseValue_B");
                    }
                    else if ((m_settings.License & ElriNia.LicenseMode.Basic) != 0)
                    {
                        licenseString = Constants.Strings.GetString("LicenseBasic_B");
                    }
                    else if ((m_settings.License & ElriNia.LicenseMode.Superior) != 0)
                    {
                        licenseString = Constants.Strings.GetString("LicenseSuperior_B");
                    }
                }
                else
                {
                    if ((m_settings.License & ElriNia.LicenseMode.Value) != 0)
                    {
                        licenseString = Constants.Strings.GetString("LicenseValue_US");
                    }
                    else if ((m_settings.License & ElriNia.LicenseMode.Basic) != 0)
                    {
                        licenseString = Constants.Strings.GetString("LicenseBasic_US");
                    }
                    else if ((m_settings.License & ElriNia.LicenseMode.Superior) != 0)
                    {
                        licenseString = Constants.Strings.GetString("LicenseSuperior_US");
                    }
                }

                if ((m_settings.License & ElriNia.LicenseMode.EnhancedCti) != 0)
                {
                    licenseString = licenseString + " " + Constants.Strings.GetString("LicenseEnhanced");
                }
            }
            return licenseString;
        }

        public ElriNia.CtiUserList GetUsers()
        {
            // Returns null without a manager.
            if (m_manager != null)
            {
                return m_manager.Users;
            }
            return null;
        }

        /// <summary>
        /// Opens the phone-personality device (ID 0) or, behind a remote CTI proxy, the device
        /// whose number matches CtiExtension. It then attaches event handling, caches the mask,
        /// replays existing calls and sets up presence. Returns false with no manager or on any
        /// failure; a failure also shuts down the presence client.
        /// </summary>
        public bool OpenDevice(string user)
        {
            if (m_manager != null)
            {
                try
                {
                    m_user = user;
                    // Cleared first so a failed open leaves no device from an earlier call behind.
                    m_device = null;

                    TorvoTix.UdpEvent.LogUtil.Log("AddInClient.OpenDevice");                
                    TorvoTix.UdpEvent.LogUtil.Log("AddInClient.OpenDevice:  Fetch device list");
                    ElriNia.DeviceDescriptorList devices = GetDevices();

                    int id = 0; // zero device ID "opens" Phone Personality

                    // Are we behind a remote CTI proxy?
                    if (m_settings.UseRemoteCallControl == true)
                    {
                        // Look for a device with an extension that matches the CTI extension
                        // in our settings.  This allows us to 'open' the CTI only device.
                        TorvoTix.UdpEvent.LogUtil.Log("AddInClient.OpenDevice:  Looking for device descriptor for extension " + m_settings.CtiExtension);
                        // The search runs only when more than one device is listed; with zero or
                        // one device, ID 0 is kept. Matching ignores case and the first match
                        // wins.
                        if (devices.Count > 1)
                        {
                            // Loop through all the devices and use the CTI extension, NOT the 'control' one
                            for (int i = 0; i < devices.Count; i++)
                            {
                                if (String.Compare(m_settings.CtiExtension, devices[i].Number, true) == 0)
                                {
                                    id = devices[i].ID;
                                    TorvoTix.UdpEvent.LogUtil.Log("AddInClient.OpenDevice:  Found device ID {0} for extension {1}", id, m_settings.CtiExtension);
                                    break;
                                }
                            }
                        }
                    } // else open phone personality

                    TorvoTix.UdpEvent.LogUtil.Log("AddInClient.OpenDevice:  Invoke CtiManager.OpenDevice for device ID=" + id.ToString());
                    m_device = m_manager.OpenDevice(id, user);

                    if (m_device != null)
                    {
                        m_devDesc = m_device.Descriptor;
                        Log("AddInClient.OpenDevice Succeeded for " + m_devDesc.Number);
                        // An existing listener is reused. Handlers are added only when a listener
                        // is created, so reopening on the same listener never subscribes them
                        // twice.
                        if (m_listener == null)
                        {
                            TorvoTix.UdpEvent.LogUtil.Log("AddInClient.OpenDevice:  Create event listener");
                            m_listener = new ElriNia.CtiEventMonitor(m_manager, m_evtReceiver);
                            // Polled mirrors the result of the notification test in InitProc.
                            m_listener.Polled = m_polled;

                            m_callStateHandler = new ElriNia.CallStateEvent(CallStateChange);
                            m_listener.CallStateChange += m_callStateHandler;
                            m_callInfoHandler = new ElriNia.CallInfoEvent(CallInfoChange);
                            m_listener.CallInfoChange += m_callInfoHandler;
                            m_callReplyHandler = new ElriNia.CallReplyEvent(CallReply);
                            m_listener.CallReply += m_callReplyHandler;
                            m_callRemoveHandler = new ElriNia.CallRemoveEvent(RemoveCall);
                            m_listener.RemoveCall += m_callRemoveHandler;
                            m_displayChangeHandler = new ElriNia.DisplayChangeEvent(DisplayChange);
                            m_listener.DisplayChange += m_displayChangeHandler;
                            m_deviceChangeHandler = new ElriNia.DeviceStateChangeEvent(DeviceChange);
                            m_listener.DeviceChange += m_deviceChangeHandler;
                            m_listener.FetchError += new EventHandler(DeviceEventFetchError);
                        }
                        else
                        {
                            TorvoTix.UdpEvent.LogUtil.Log("AddInClient.OpenDevice:  Reuse existing event listener");
                        }

                        m_listener.MonitorDevice(m_devDesc.ID, false);
                        m_curMask = m_device.FeatureMask;
                        // After monitoring starts, RefreshCallStates feeds each existing call
                        // through CallStateChange to fill the call table.
                        RefreshCallStates();

                        ElriNia.LicenseMode lic = 0;

                        // Get the actual license value from the remote manager or the CTI device
                        if (m_remote != null)
                        {
                            // When connected through the remote manager, the license comes from
                            // it; otherwise it comes from the device itself.
                            Log("AddInClient Use RmtMgr to get current license");
                            lic = m_remote.GetCurrentLicense();
                        }
                        else
                        {
                            Log("AddInClient Use CTI Device to get current license");
                            lic = m_device.AcquiredLicense;
                        }
                        Log("AddInClient Actual License = " + lic.ToString());

                        // Presence requires shared services enabled and a license that allows it
                        bool presenceCapable = ((m_settings.EnableSvc) && ((lic & ElriNia.LicenseMode.ExtendedServices) != 0));
                        m_enablePresence = presenceCapable;

                        // Create presence client
                        if (presenceCapable)
                        {
                            CreatePresenceClient();
                        }
                        else
                        {
                            Log("AddInClient:  Disable presence with Shared Services = " + m_settings.EnableSvc.ToString());
                        }
                    }
                    else
                    {
                        Log("AddInClient.OpenDevice:  Unable to retrieve device");
                    }
                }
                catch (Exception e)
                {
                    Log("Error Opening Device: " + e.Message);
                    Log(e.StackTrace);
                    // Cleared so callers see a failed open through the false return value.
                    m_device = null;

                    // Blow away Presence Client
                    DestroyPresenceClient();
                }
            }
            return (m_device != null);
        }

        /// <summary>
        /// Tears the connection down in order. It marks the link dead and stops the keep-alive
        /// timer so no tick runs mid-teardown, then closes the device and listener and stops the
        /// UDP receiver. It drops the manager, releases this client's registration, stops presence
        /// and unregisters the first remoting channel. Fields are reset and the mask goes to None
        /// even if a step throws.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                m_connectionDead = true;

                Log("AddInClient Shutdown Entered");

                if (m_keepAlive != null)
                {                    
                    m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                    m_keepAlive.Dispose();
                    m_keepAlive = null;
                }
        
                CloseDevice();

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
                        m_remote.Release(m_guid);
                    }
                    catch
                    {
                    } // out of process

                    m_remote = null;
                }

                if (myPresenceClient != null)
                {
                    DestroyPresenceClient();
                    myPresenceClient = null;
                }

                // Unregistering the channel lets the next InitProc register a new one, since it
                // only registers when none exist.
                if (System.Runtime.Remoting.Channels.ChannelServices.RegisteredChannels.Length > 0)
                    System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(
                        System.Runtime.Remoting.Channels.ChannelServices.RegisteredChannels[0]);
            }
            catch (Exception e)
            {
                TorvoTix.UdpEvent.LogUtil.Log("Client Shutdown Error: " + e.Message);
                TorvoTix.UdpEvent.LogUtil.Log(e.StackTrace);
            }
            m_device = null;
            m_listener = null;
            m_curMask = ElriNia.TelephonyFeatures.None;
            System.GC.Collect();
            Log("AddInClient Shutdown Exiting");
        }

        /// <summary>
        /// Opens the destination form for Transfer or Conference, or closes it for any other state.
        /// If a dialog is already open and another open is requested, the form is only shown or
        /// raised and destState is kept. This holds whether the request repeats the state or asks
        /// for a different one, so the current dialog must be closed before changing mode.
        /// </summary>
        public virtual void EnableDestination(DestinationStates state, String dest)
        {
            try
            {
                // special case, we don't need to setup show the destination window, and we don't need to switch
                // the destination dialog state
                if (destState != DestinationStates.NoDest && state != DestinationStates.NoDest)
                {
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
                        // Not a valid conbination
                        Log(String.Format("EnableDestination Invalid switch from {0} to {1}", destState, state));
                    }
                    EnableCommands();
                    return;
                }

                // destState takes the requested value even for states without a panel, such as
                // Night or Pickup. Those fall into the default branch, where the form stays hidden
                // and the panel disabled, so DestinationActive stays false while
                // ProcessDestination still sees the state.
                destState = state;
                if (state != DestinationStates.NoDest)
                {
                    // The form's controls are rebuilt each time so only the destination panel is
                    // hosted, and the form is then sized to the chosen panel.
                    fDest.Controls.Clear();
                    fDest.Controls.Add(pnlDest);
                    pnlDest.Dock = System.Windows.Forms.DockStyle.Fill;
                    Log("Enable Dialog State for " + state.ToString());
                }

                switch (state)
                {
                    case DestinationStates.Transfer:
                        pnlDest.Controls.Clear();
                        fDest.ClientSize = transferPanel.Size;
                        pnlDest.Controls.Add(transferPanel);
                        transferPanel.Dock = System.Windows.Forms.DockStyle.Fill;
                        pnlDest.Enabled = true;
                        transferPanel.EnablePanel = true;
                        fDest.Text = Constants.Strings.GetString("TransferCall");
                        if (String.IsNullOrEmpty(dest) == false)
                        {
                            transferPanel.Destination = dest;
                        }
                        break;

                    case DestinationStates.Conference:
                        pnlDest.Controls.Clear();
                        fDest.ClientSize = confPanel.Size;
                        pnlDest.Controls.Add(confPanel);
                        confPanel.Dock = System.Windows.Forms.DockStyle.Fill;
                        pnlDest.Enabled = true;
                        confPanel.EnablePanel = true;
                        fDest.Text = Constants.Strings.GetString("ConferenceCall");
                        if (String.IsNullOrEmpty(dest) == false)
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
                    // The call connected when the dialog opens becomes destCall. Its entry becomes
                    // activeEntry, so consult calls from the transfer or conference are grouped
                    // with it.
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
                    Log("CitClient.EnableDestination Hide Destination Window");
                    fDest.ShowInTaskbar = false;
                    if (fDest.Visible)
                    {
                        fDest.Visible = false;
                    }
                    pnlDest.Enabled = false;
                }
            }
            catch (System.Exception e0)
            {
                Log("CtiClient.EnableDestination Error: " + e0.Message);
            }

        }

        private delegate void CheckDelegate();

        /// <summary>
        /// Closes the destination dialog from any thread; off the UI thread it re-enters itself
        /// synchronously through Invoke. destState is reset and EnableCommands runs even if hiding
        /// the form throws, so the main commands are re-enabled in every case.
        /// </summary>
        public void DisableDestination()
        {
            try
            {
                // Check for caller trying to disable from another thread
                if (fDest.InvokeRequired == true)
                {
                    fDest.Invoke(new DisableDest(DisableDestination));
                    return;
                }

                Log("DisableDestination " + destState.ToString());
                if (fDest.Visible)
                {
                    fDest.Visible = false;
                }
                pnlDest.Enabled = false;
                activeEntry = null;
                destCall = null;
                if (destState != DestinationStates.NoDest)
                {
                    Log("Disable destination dialog state " + destState.ToString());
                }
            }
            catch (System.Exception e0)
            {
                Log("DisableDestination Error: " + e0.Message);
            }
            destState = DestinationStates.NoDest;
            EnableCommands();
        }

        /// <summary>
        /// The single-argument form always starts the action.
        /// </summary>
        public void ProcessDestination(String dest)
        {
            // by default act on the current entry
            ProcessDestination(dest, true);
        }


        /// <summary>
        /// Acts on a destination typed into the dialog. An empty dest is ignored unless the state
        /// is Night, GroupPickup or Pickup. Transfer and Conference store dest in their panel. When
        /// start is true they queue ProcessTransfer or ProcessConference on the thread pool,
        /// keeping the UI thread free, and a hidden form then closes the dialog state. Every other
        /// state just closes the dialog.
        /// </summary>
        public virtual void ProcessDestination(String dest, bool start)
        {
            Log(String.Format("AddInClient.ProcessDestination {0}  with target {1}", destState, dest));
            if (!String.IsNullOrEmpty(dest) ||
                destState == DestinationStates.Night ||
                destState == DestinationStates.GroupPickup ||
                destState == DestinationStates.Pickup)
            {
                switch (destState)
                {
                    case DestinationStates.Transfer:
                        transferPanel.Destination = dest;
                        if (start)
                        {
                            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ProcessTransfer), dest);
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
                            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ProcessConference), dest);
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
        }

        public bool DestinationActive
        {
            get
            {
                // Both conditions are needed: states without a panel leave pnlDest disabled, so
                // they do not count as active.
                return pnlDest.Enabled && (destState != DestinationStates.NoDest);
            }
        }

        /// <summary>
        /// Thread-pool worker for a blind transfer. The dialog state is cleared afterwards whether
        /// the transfer succeeded or not.
        /// </summary>
        internal void ProcessBlindTransfer(Object state)
        {
            try
            {
                String dest = state.ToString();
                Log("AddInClient.ProcessBlindTransfer to " + dest);
                m_device.blindTransfer(dest);
            }
            catch (System.Exception e0)
            {
                Log("ProcessBlindTransfer Error: " + e0.Message);
            }
            this.DisableDestination();
        }

        /// <summary>
        /// Thread-pool worker for a conference step. If a consult call exists, it is merged into
        /// the conference and the dialog closes. Otherwise a new conference to dest is set up, or
        /// the existing one extended, and the dialog stays open for a later complete. Errors also
        /// close the dialog.
        /// </summary>
        internal void ProcessConference(Object state)
        {
            try
            {
                String dest = state.ToString();

                if (m_device.ConsultCall != null)
                {
                    Log("AddToConference Called");
                    m_device.addToConference();
                    DisableDestination();
                }
                else
                {
                    if (m_device.ConferenceCall == null)
                    {
                        Log("SetupConference for " + dest);
                        m_device.setupConference(dest);
                    }
                    else
                    {
                        Log("ExtendConference for " + dest);
                        m_device.extendConference(dest);
                    }
                }
            }
            catch (System.Exception e0)
            {
                Log("ProcessConference Error: " + e0.Message);
                DisableDestination();
            }
        }

        /// <summary>
        /// Two-step transfer worker. With no consult call yet, it starts a consult to dest and
        /// keeps the dialog open. The next call, made while the consult exists, completes the
        /// transfer and closes the dialog; dest is ignored on that second step.
        /// </summary>
        internal void ProcessTransfer(Object state)
        {
            try
            {
                String dest = state.ToString(); ;
                if (m_device.ConsultCall == null)
                {
                    Log("AddInClient.ProcessTrasnfer: Setup Transfer to " + dest);
                    m_device.setupTransfer(dest);
                }
                else
                {
                    Log("AddInClient.ProcessTransfer:  CompleteTransfer");
                    m_device.completeTransfer();
                    DisableDestination();
                }
            }
            catch (System.Exception e0)
            {
                Log("ProcessTransfer Error: " + e0.Message);
                DisableDestination();
            }
        }

        /// <summary>
        /// Thread-pool worker; state must be a call descriptor, and hold failures are only logged.
        /// </summary>
        internal void ProcessHold(object state)
        {
            try
            {
                ElriNia.CallDescriptor call = (ElriNia.CallDescriptor)state;
                Log("AddInClient.ProcessHold " + call.ToString());
                m_device.hold(call.Handle);
            }
            catch (System.Exception e0)
            {
                Log("ProcessHold Error: " + e0.Message);
            }
        }

        /// <summary>
        /// Thread-pool worker used by CallStateChange to unhold a restored conference call.
        /// </summary>
        internal void ProcessUnhold(object state)
        {
            try
            {
                ElriNia.CallDescriptor call = (ElriNia.CallDescriptor)state;
                UnholdCall(call);
            }
            catch (System.Exception e0)
            {
                Log("ProcessUnhold Error: " + e0.Message);
            }
        }

        public bool SetFuturePresence(String apptId)
        {
            bool ret = false;
            return ret;
        }

        // Instance Methods
        /// <summary>
        /// Take a call off of hold
        /// </summary>
        public void UnholdCall(ElriNia.CallDescriptor call)
        {
            // Before a held call is retrieved, any open destination dialog is closed and the
            // currently connected call is put on hold, so only one call is connected afterwards.
            // The hold runs synchronously, before the unhold is requested.
            try
            {
                Log("AddInClient.UnholdCall " + call.ToString());
                // Guards against a second unhold while unheldCall is set; CallStateChange clears
                // it on the next event for that call.
                if (unheldCall != null)
                {
                    System.Console.WriteLine("Already unholding call " + unheldCall);
                    Log("Already unholding call " + unheldCall);
                    return;
                }

                if (destState != DestinationStates.NoDest)
                {
                    Log("UnholdCall:  Disable Destination");
                    DisableDestination();
                }

                if ((actCall != null) && (actCall.State == ElriNia.CallStates.Connected))
                {
                    ProcessHold(actCall);
                }

                Log("Provider.unhold called");
                m_device.unhold(call.Handle);
            }
            catch (System.Exception e0)
            {
                Log("UnholdCall Error: " + e0.Message);
                DisableDestination();
            }
        }

        /// <summary>
        /// Merges when the device has either a consult call or an active call, then closes the
        /// dialog; with neither it only logs.
        /// </summary>
        internal void AddToConference()
        {
            try
            {
                Log("AddInClient.AddToConference");
                if ((m_device.ConsultCall != null) || (m_device.ActiveCall != null))
                {
                    Log("Adding consult Call to Conference:  disableDestination");
                    m_device.addToConference();
                    DisableDestination();
                }
                else
                {
                    Log("AddInClient.AddToConference: No Call to Add");
                }
            }
            catch (System.Exception e0)
            {
                Log("AddToConference Error: " + e0.Message);
                DisableDestination();
            }
        }

        /// <summary>
        /// Cancels an in-progress conference step. With a conference call present, the consult call
        /// is dropped and the conference is kept in restoreCall for CallStateChange to unhold
        /// later. Without one, the call the dialog started from is unheld. The dialog closes in
        /// every case.
        /// </summary>
        public void StopConference()
        {
            try
            {
                Log("AddInClient.StopConference");
                restoreCall = m_device.ConferenceCall;
                if (restoreCall != null)
                {
                    Log("Conference Child Count: " + restoreCall.ChildCallCount);
                    ElriNia.CallDescriptor consultCall = m_device.ConsultCall;
                    if (consultCall != null)
                    {
                        m_device.drop(consultCall.Handle);
                        Log("Drop Consult Call " + consultCall.ToString());
                    }
                }
                else if (destCall != null)
                {
                    Log("Stop Conference Unhold of " + destCall.ToString());
                    m_device.unhold(destCall.Handle);
                }
            }
            catch (System.Exception e0)
            {
                Log("StopConference Error: " + e0.Message);
            }
            DisableDestination();
        }

        public void BlindTransfer(string dest)
        {
            InitiateTransfer(dest, true);
        }

        /// <summary>
        /// A blind transfer bypasses the dialog and runs on the thread pool. Otherwise the first
        /// request opens the transfer dialog with dest filled in. A request made while the dialog
        /// is active brings the form back and queues ProcessTransfer, which completes the transfer
        /// once a consult call exists.
        /// </summary>
        public void InitiateTransfer(string dest, bool blind)
        {
            if (blind)
            {
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ProcessBlindTransfer), dest);
                return;
            }
            Log(String.Format("AddInClient.InitiateTransfer to {0} from state {1}", dest, destState));
            if (!DestinationActive)
            {
                transferPanel.Destination = dest;
                EnableDestination(DestinationStates.Transfer, dest);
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
                catch (System.Exception e0)
                {
                    Log("AddInClient.InitiateTransfer:  Show Dest Error: " + e0.Message);
                }

                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ProcessTransfer), dest);
            }
        }

        /// <summary>
        /// Opens the conference dialog on first use. While the dialog is active, the request goes
        /// to ProcessDestination, which starts the conference step for dest.
        /// </summary>
        public void InitiateConference(string dest)
        {
            Log(String.Format("AddInClient.InitiateConference to {0} from state {1}", dest, destState));
            if (!DestinationActive)
            {
                confPanel.Destination = dest;
                EnableDestination(DestinationStates.Conference, dest);
                confPanel.Initiate();
            }
            else
            {
                ProcessDestination(dest);
            }
        }

        /// <summary>
        /// The first character of state selects the transfer. A leading digit, as in 201, sends the
        /// call to that mailbox through voiceMailTransfer. A null or empty state, or one starting
        /// with a non-digit, uses the device's default transferVoiceMail.
        /// </summary>
        internal void TransferVMail(Object state)
        {
            try
            {
                bool blind = false;
                String sdest = String.Empty;
                if (state != null)
                {
                    sdest = state.ToString();
                    if (sdest.Length > 0 && Char.IsDigit(sdest[0]))
                    {
                        blind = true;
                    }
                }

                Log("AddInClient.TransferVMail: " + sdest);
                if (blind)
                {
                    m_device.voiceMailTransfer(sdest);
                }
                else
                {
                    m_device.transferVoiceMail();
                }
            }
            catch (System.Exception e0)
            {
                Log("TransferVMail Error: " + e0.Message);
            }
        }

        /// <summary>
        /// Transfers active call to voice mail system.  Operation is 
        /// performed on separate thread, as UI apps cannot wait for the 
        /// server to call back to setup call for transfer complete.
        /// </summary>
        public void TransferVoiceMail()
        {
            TransferVoiceMail(String.Empty);
        }

        /// <summary>
        /// Queued so the UI thread does not wait for the server. The dialog is closed straight
        /// away, without waiting for the transfer result.
        /// </summary>
        public void TransferVoiceMail(String dest)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(TransferVMail), dest);

            if (destState != DestinationStates.NoDest)
            {
                Log("TransferVoiceMail:  DisableDestination");
                DisableDestination();
            }
        }

        /// <summary>
        /// The dialog closes before the device is told to stop, so the dialog state is cleared even
        /// if stopTransfer throws.
        /// </summary>
        public void StopTransfer()
        {
            try
            {
                Log("AddInClient.StopTransfer");
                DisableDestination();
                m_device.stopTransfer();
            }
            catch (System.Exception e0)
            {
                Log("StopTransfer Error: " + e0.Message);
            }
        }

        /// <summary>
        /// Add a contact to the speed dial list of the directory client.
        /// </summary>
        /// <param name="item"></param>
        public void AddToSpeedDial(TorvoTix.Directory.ContactItem item)
        {
            // Works only when connected through the remote manager and its client object
            // implements the directory contact interface; otherwise nothing happens.
            try
            {
                if (m_remote != null)
                {
                    // Get the directory client from the remote manager
                    System.MarshalByRefObject o = m_remote.GetClient();
                    if (o != null && o is TorvoTix.Directory.IContactManager)
                    {
                        TorvoTix.Directory.IContactManager i = o as TorvoTix.Directory.IContactManager;
                        if ( i.AddSpeedDialEntry(item))
                        {
                            TorvoTix.UdpEvent.LogUtil.Log("Added {0} to speed dial", item.Name);
                        }
                        else
                        {
                            TorvoTix.UdpEvent.LogUtil.Log("Unable to add {0} to speed dial", item.Name);
                        }
                    }
                }
            }
            catch (System.Exception e0)
            {
                Log("AddToSpeedDial Error: " + e0.Message);
            }
        }

        /// <summary>
        /// Looks the call up by handle in m_callXref and returns null when the call has no row.
        /// call must not be null.
        /// </summary>
        public CallTableEntry FindEntry(ElriNia.CallDescriptor call)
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
            return Constants.Strings.GetString(key);
        }

        /// <summary>
        /// Finds a local address on which UDP notifications actually arrive. It first tries the
        /// receiver's current local address, then every host address of the same family as the
        /// receiver's remote endpoint, stopping at the first one that works. On failure the
        /// receiver is left pointing at the last address tried, which InitProc restores.
        /// </summary>
        internal bool CheckEventSink()
        {
            bool ret = false;

            ret = CheckEventSink(m_evtReceiver.LocalEndpoint.Address);
            if (!ret)
            {
                Log("Unable to use IP Address " + m_evtReceiver.LocalEndpoint.Address.ToString());

                System.Net.IPHostEntry entry = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
                for (int i = 0; i < entry.AddressList.Length; i++)
                {
                    if (entry.AddressList[i].AddressFamily == m_evtReceiver.RemoteEndpoint.AddressFamily)
                    {
                        Log("CheckEventSink local address " + entry.AddressList[i].ToString());
                        ret = CheckEventSink(entry.AddressList[i]);
                        if (ret)
                        {
                            Log("Using local address " + entry.AddressList[i].ToString());
                            break;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Tests one address end to end. It points the receiver at the address and registers a
        /// temporary source whose LastFetchTime starts at DateTime.MinValue as a never-fetched
        /// marker. It then asks the manager for a notification and polls 20 times at 200 ms, about
        /// 4 seconds, for that time to change. Exceptions count as failure.
        /// </summary>
        internal bool CheckEventSink(System.Net.IPAddress addr)
        {
            bool ret = false;

            try
            {
                m_evtReceiver.LocalEndpoint.Address = addr;
                TorvoTix.UdpEvent.UdpEventSource source = new TorvoTix.UdpEvent.UdpEventSource(System.Guid.NewGuid(), m_evtReceiver.LocalEndpoint);
                source.LastFetchTime = DateTime.MinValue;
                m_evtReceiver.AddSource(source);

                // Address event source using local IP address
                m_manager.SendNotify(source.ID, m_evtReceiver.LocalEndpoint );

                // Wait up to 4 seconds for a notification
                int i = 20;
                while ((i > 0) && source.LastFetchTime.Equals(DateTime.MinValue))
                {
                    System.Threading.Thread.Sleep(200);
                    i--;
                }
                ret = !source.LastFetchTime.Equals(DateTime.MinValue);
                m_evtReceiver.RemoveSource(source);
            }
            catch (System.Exception e0)
            {
                Log("CheckEventSink Error: " + e0.Message);
            }
            return ret;
        }

        /// <summary>
        /// Refreshes m_curMask from the device and passes it to CommandUpdate. A missing device or
        /// a failed remote call yields None, so every command is disabled rather than left in an
        /// old state.
        /// </summary>
        internal void EnableCommands()
        {
            try
            {
                if (m_device != null)
                {
                    m_curMask = m_device.FeatureMask;
                }
                else
                {
                    m_curMask = ElriNia.TelephonyFeatures.None;
                }
            }
            catch (Exception ee)
            {
                m_curMask = ElriNia.TelephonyFeatures.None;
                TorvoTix.UdpEvent.LogUtil.Log("Error Contacting Device: " + ee.Message);
            }

            if (CommandUpdate != null)
            {
                CommandUpdate(m_curMask);
            }            
        }

        /// <summary>
        /// Replays each current call through CallStateChange to rebuild the tables; m_device must
        /// be set. Null slots are skipped.
        /// </summary>
        internal void RefreshCallStates()
        {
            ElriNia.CallDescriptor call;

            int cnt = m_device.CallCount;
            for (int i = 0; i < cnt; i++)
            {
                call = m_device.GetCallAt(i);
                if (call != null)
                {
                    CallStateChange(call);
                }
            }
        }

        // Find the phone application process and watch for it to exit
        private void MonitorProcess()
        {
            // Watches the phone process only when exactly one process named REMOTE_APP_NAME
            // exists. With none or several, nothing is watched, and ApplicationActive relies on
            // the process-name check alone.
            try
            {
                Process[] pa = Process.GetProcessesByName(REMOTE_APP_NAME);
                if ((pa != null) && (pa.Length == 1))
                {
                    pRemote = pa[0];
                    pRemote.Exited += new EventHandler(Remote_Exited);
                    TorvoTix.UdpEvent.LogUtil.Log("AddInClient.MonitorProcess Add Exited Handler for {0}:{1}", pRemote.Id, pRemote.ProcessName);
                }
                else
                {
                    Log("AddInClient.MonitorProcess:  Unable to find process to monitor");
                }
            }
            catch (Exception e)
            {
                Log("AddInClient.MonitorProcess Error: " + e.Message);
            }
        }

        // Remote process has exited, kill CTI device monitor and let timer loop
        // re-create the objects as needed
        private void Remote_Exited(object sender, EventArgs e)
        {
            // Marks the link dead, stops the timer, drops the device and shuts down, then
            // refreshes the commands, which become None. pRemote is cleared in finally, so a later
            // ApplicationActive does not run this again for the same process.
            try
            {
                TorvoTix.UdpEvent.LogUtil.Log("Remote process {0} has exited.", pRemote.ProcessName);
                m_connectionDead = true;
                m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                m_device = null;
                Shutdown();
                EnableCommands();
            }
            finally
            {
                pRemote = null;
            }
        }

        // Setup port and channel for remoting, restore filter level
        // and setup remote CtiManager for access to service
        private void InitProc()
        {
            string svcPoint = "tcp://127.0.0.1:" + m_port.ToString();
            string baseAddr = svcPoint + "/RmtMgr";

            try
            {           
                // Settings.xml in the working folder takes precedence. If it is absent, it is
                // seeded from the copy beside the executable; with no copy at all, only PhoneType
                // is set on the defaults.
                string settingsFile = System.IO.Path.Combine(TorvoTix.UdpEvent.LogUtil.WorkingFolder, "Settings.xml");
                if (!System.IO.File.Exists(settingsFile))
                {
                    Log("AddInClient.InitProc:  Data Settings file not found.  Look for master");
                    // Copy settings file into data folder
                    string settingsMaster = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Settings.xml");
                    if (System.IO.File.Exists(settingsMaster))
                    {
                        Log("AddInClient.InitProc:  Copy master settings to data folder");
                        System.IO.File.Copy(settingsMaster, settingsFile);
                    }
                    else
                    {
                        Log("AddInClient.InitProc:  Master settings file not found");
                        if (m_settings != null)
                            m_settings.PhoneType = "A-24";
                    }
                }

                // If file exists, load it now and save the settings
                if (System.IO.File.Exists(settingsFile))
                {
                    m_settings = ElriNia.CygSettings.Load(settingsFile);
                    TorvoTix.UdpEvent.LogUtil.Log("Loaded Settings from {0}", settingsFile);
                }

                // Sets a remoting application name only when none has been set yet.
                if ((System.Runtime.Remoting.RemotingConfiguration.ApplicationName == null) ||
                    (System.Runtime.Remoting.RemotingConfiguration.ApplicationName.Length == 0))
                    System.Runtime.Remoting.RemotingConfiguration.ApplicationName = "CALTETIXOutlook.AddIn";

                // Registers a channel only when none exists, so repeated InitProc runs reuse an
                // earlier channel unless Shutdown unregistered it.
                if (System.Runtime.Remoting.Channels.ChannelServices.RegisteredChannels.Length == 0)
                {
                    // Create a new port number
                    myPort = m_port + 2;
                    // Ports step by two on each failure. With m_port 9000 the tries are 9002, 9004
                    // and so on up to 9040 on the twentieth try; after that the exception is
                    // rethrown and the catch below cleans up.
                    for (int p = 0; p < 20; p++)
                    {
                        try
                        {
                            System.Runtime.Remoting.Channels.IClientFormatterSinkProvider clientProv;
                            System.Runtime.Remoting.Channels.IServerFormatterSinkProvider serverProv;
                            // loopbackOnly is false only when connecting straight to a configured
                            // remote CTI service. In that case the server formatter uses the Low
                            // type filter and the channel listens on all interfaces; otherwise it
                            // uses Full and binds to 127.0.0.1.
                            bool loopbackOnly = !(m_settings.UseRemoteCallControl == true &&
                                  m_settings.CtiOnly == true &&
                                  String.IsNullOrEmpty(m_settings.ServiceIP) == false);

                            // If SOAP is false, use binary (The default)
                            if (UseSoap)
                            {
                                clientProv = new
                                    System.Runtime.Remoting.Channels.SoapClientFormatterSinkProvider();
                                serverProv = new 
                                    System.Runtime.Remoting.Channels.SoapServerFormatterSinkProvider();
                                ((System.Runtime.Remoting.Channels.SoapServerFormatterSinkProvider)serverProv).TypeFilterLevel = loopbackOnly ? TypeFilterLevel.Full : TypeFilterLevel.Low;
                            }
                            else
                            {                                
                                clientProv = new
                                    System.Runtime.Remoting.Channels.BinaryClientFormatterSinkProvider();
                                serverProv = new
                                    System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider();
                                ((System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider)serverProv).TypeFilterLevel= loopbackOnly ? TypeFilterLevel.Full : TypeFilterLevel.Low;
                            }

                            System.Collections.IDictionary props = new System.Collections.Hashtable();
                            props["port"] = myPort;
                            props["name"] = "OutlookAddIn";
                            // Only listen on the loopback interface unless a direct remote CTI service is configured
                            if (!(m_settings.UseRemoteCallControl == true &&
                                  m_settings.CtiOnly == true &&
                                  String.IsNullOrEmpty(m_settings.ServiceIP) == false))
                            {
                                props["bindTo"] = "127.0.0.1";
                            }
                            System.Runtime.Remoting.Channels.Tcp.TcpChannel tcpChannel = new
                                System.Runtime.Remoting.Channels.Tcp.TcpChannel(props, clientProv, serverProv);
                            // The second argument turns channel security off.
                            System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(tcpChannel, false);
                            break;
                        }
                        catch (System.Exception e)
                        {
                            Console.WriteLine("Channel Error: " + e.Message);
                            myPort += 2;
                            if (p >= 19)
                            {
                                throw e;
                            }
                        }
                    }
                }

                // Registration gives the remote manager this client's GUID and process ID;
                // KeepAliveProc later refreshes it with the same GUID.
                this.m_remote = (ElriNia.RmtMgr) System.Activator.GetObject(typeof(ElriNia.RmtMgr), baseAddr);
                m_remote.Register(m_guid, Process.GetCurrentProcess().Id);
                // Setup direct connect to service
                if (m_settings.UseRemoteCallControl == true &&
                    m_settings.CtiOnly == true &&
                    String.IsNullOrEmpty (m_settings.ServiceIP) == false)
                {
                    // In direct mode, m_server and m_port are overwritten with the service
                    // address, which the UDP receiver below also uses.
                    m_server = m_settings.ServiceIP;
                    m_port = m_settings.ServicePort;
                    baseAddr = "tcp://" + m_server + ":" + m_port.ToString();
                    baseAddr += "/CtiManager";
                    Log("AddInClient.InitProc:  Fetching remote CTI Manager from " + baseAddr);
                    this.m_manager = (ElriNia.ICtiManager) System.Activator.GetObject(typeof(ElriNia.ICtiManager), baseAddr);
                }
                else
                {
                    this.m_manager = m_remote.GetManager();
                }

                // Setup CTI manager for object access
                if (m_manager != null)
                {
                    // Wait up to 10 seconds for settings object to be not NULL
                    if (m_settings.UseRemoteCallControl == false)
                    {
                        // Only for a local phone application: waits up to 10 one-second rounds for
                        // the manager's settings, then carries on even if they are still null.
                        int max = 10;
                        while (m_manager.CygnusSettings == null)
                        {
                            System.Threading.Thread.Sleep(1000);
                            max--;
                            if (max == 0)
                            {
                                break;
                            }
                        }
                    }
                    m_dialPlanLength = m_manager.DialPlanLength;
                    // Reading ServerTime here initialises the stored server time and bias.
                    DateTime dt = ServerTime;

                    // make sure the event sink is disposed
                    if (m_evtReceiver != null)
                    {
                        // A receiver left from an earlier connection is shut down before the new
                        // one is created.
                        m_evtReceiver.Shutdown();
                        m_evtReceiver = null;
                    }

                    // The receiver is given the manager's address and port, plus myPort as its own
                    // port number.
                    m_evtReceiver = new TorvoTix.UdpEvent.UdpEventReceiver(m_server, m_port,myPort);
                    m_evtReceiver.Initialize();

                    try
                    {
                        String ver = m_manager.GetVersion();
                        Log("Server Version = " + ver);
                    }
                    catch
                    {
                        Log("Unable to retrieve server version.  Please upgrade server.");
                    }

                    DateTime start = System.DateTime.Now;
                    m_polled = false;

                    // Record null or specific network adpater IP address used to build URL
                    System.Net.IPAddress ipa = m_evtReceiver.LocalEndpoint.Address;

                    // If no local address receives the test notification, events are polled. The
                    // receiver's original address is restored, since CheckEventSink may have left
                    // it on another address.
                    if (CheckEventSink() == false)
                    {
                        m_polled = true;
                        m_evtReceiver.LocalEndpoint.Address = ipa;
                    }

                    TimeSpan ts = DateTime.Now.Subtract(start);
                    Log("EventSink delay = " + ts.TotalMilliseconds.ToString());
                }
            }
            catch (Exception e)
            {
                // Any failure undoes the partial connection. m_initComplete is still set, but with
                // m_manager null, Initialize returns false.
                Log("Initialize Exception: " + e.Message);
                Log(e.StackTrace);
                // cleanup
                Shutdown();
                this.m_manager = null;
                if (this.m_remote != null)
                {
                    this.m_remote.Release(m_guid);
                }
                this.m_remote = null;
                m_initComplete = true;
            }

            if (m_manager != null)
            {
                Log("AddInClient.InitProc:  Create Keep Alive Timer");
                m_connectionDead = false;
                // First keep-alive after 60 seconds, then every 60 seconds.
                this.m_keepAlive = new System.Threading.Timer(new System.Threading.TimerCallback(this.KeepAliveProc),
                    string.Empty, 60000, 60000);
            }
            m_initComplete = true;
        }

        /// <summary>
        /// On power suspend, closes the device on the manager and stops presence and the keep-alive
        /// timer. m_devDesc and m_user are kept so Resume can reopen the same device, and the
        /// listener and connection objects stay in place.
        /// </summary>
        public void Suspend()
        {
            try
            {
                m_suspended = true;
                TorvoTix.UdpEvent.LogUtil.Log("CtiClient Suspending");

                if (m_manager != null)
                {
                    if (m_device != null)
                    {
                        m_manager.CloseDevice(m_devDesc.ID, m_user);
                        m_device = null;
                    }

                    DestroyPresenceClient();
                    myPresenceClient = null;

                    if (m_keepAlive != null)
                        m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                }
                TorvoTix.UdpEvent.LogUtil.Log("CtiClient.Suspend complete");
            }
            catch (System.Exception e0)
            {
                TorvoTix.UdpEvent.LogUtil.Log("Suspend Error: " + e0.Message);
            }
        }

        /// <summary>
        /// Runs on the thread pool after a power resume. It waits a second, then probes the manager
        /// with ServerTime up to 10 times at 200 ms, about 2 seconds more. It reopens the device
        /// through the remote manager, or directly by its saved ID. The keep-alive restarts with a
        /// 30-second period, and EnableCommands always runs so the UI shows the outcome.
        /// </summary>
        internal void Resume(Object state)
        {
            try
            {
                System.Threading.Thread.Sleep(1000);
                m_suspended = false;
                TorvoTix.UdpEvent.LogUtil.Log("CtiClient.Resume start");
                if (m_manager != null)
                {
                    int i = 10;
                    // wait up to 2 seconds to make sure the phone process and comm port are ready to go
                    while (i > 0)
                    {
                        try
                        {
                            DateTime dt = m_manager.ServerTime;
                            break;
                        }
                        catch
                        {
                        }
                        i--;
                        System.Threading.Thread.Sleep(200);
                    }

                    TorvoTix.UdpEvent.LogUtil.Log("Resume OpenDevice " + m_devDesc.Number);
                    if (m_remote != null)
                    {
                        m_device = m_remote.GetDevice();
                    }
                    else
                    {
                        m_device = m_manager.OpenDevice(m_devDesc.ID, m_user);
                    }

                    if (m_device != null)
                    {
                        TorvoTix.UdpEvent.LogUtil.Log("Resume Monitor Device");
                        CreatePresenceClient();
                    }

                    if (m_keepAlive != null)
                    {
                        m_connectionDead = false;
                        m_keepAlive.Change(30000, 30000);
                    }                    
                }
                TorvoTix.UdpEvent.LogUtil.Log("CtiClient.Resume complete");
            }
            catch (System.Exception e0)
            {
                TorvoTix.UdpEvent.LogUtil.Log("Resume Error: " + e0.Message);
                TorvoTix.UdpEvent.LogUtil.Log(e0.StackTrace);
            }
            EnableCommands();
        }

        /// <summary>
        /// Pops a contact for rows startIdx to endIdx, stopping at the end of the table. A row
        /// qualifies when a CRM is set, pop-ups are on, and its first call is inbound with a caller
        /// ID. With PopExternal, the call must also be external, meaning it has a trunk or a caller
        /// ID longer than the dial plan: with length 4, 5551234 qualifies but 2001 does not.
        /// entryDisplayed limits each entry to one pop-up.
        /// </summary>
        internal void UpdateActiveTable(int startIdx, int endIdx)
        {
            try
            {
                for (int i = startIdx; i <= endIdx; i++)
                {
                    if (i >= m_callEntries.Count)
                    {
                        return;
                    }

                    CallTableEntry entry = m_callEntries[i];
                    if (m_crm != null)
                    {
                        if (m_popRinging == true || this.m_popAnswer == true)
                        {
                            if (entry.IsCall == true)
                            {
                                ElriNia.CallDescriptor call = entry.FirstCall;
                                if (call != null && call.CallerID != null && call.CallerID.Length > 0 && !call.Outbound)
                                {
                                    if (m_contactShowExternal == false ||
                                        (call.Trunk > 0 || call.CallerID.Length > this.m_dialPlanLength))
                                    {
                                        if (!entry.entryDisplayed)
                                        {
                                            String crmNumber = m_device.getDisplayableNumber(call.CallerID);
                                            entry.ContactNumber = crmNumber;
                                            // PopRinging shows the contact on Offering or
                                            // Connected, while PopAnswer waits for Connected;
                                            // continue skips the second check once the contact is
                                            // shown.
                                            if (this.m_popRinging == true)
                                            {
                                                if (call.State == ElriNia.CallStates.Offering || call.State == ElriNia.CallStates.Connected)
                                                {
                                                    Log("Show Contact for call " + crmNumber);
                                                    m_crm.ShowContact(crmNumber, entry);
                                                    entry.entryDisplayed = true;
                                                    continue;
                                                }
                                            }
                                            if (this.m_popAnswer == true && call.State == ElriNia.CallStates.Connected)
                                            {
                                                Log("Show Contact for call " + crmNumber);
                                                m_crm.ShowContact(crmNumber, entry);
                                                entry.entryDisplayed = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }                          
            }
            catch (System.Exception e)
            {
                TorvoTix.UdpEvent.LogUtil.Log("UpdateActiveTable Error: " + e.Message);
                TorvoTix.UdpEvent.LogUtil.Log(e.StackTrace);
            }
        }

        /// <summary>
        /// Timer callback. If the link is already dead, it only stops the timer. Otherwise
        /// ServerTime acts as a liveness probe, and the remote, manager and device leases are
        /// renewed. Presence eligibility is refreshed, and presence is restarted when allowed but
        /// absent. Any failure stops the timer and shuts down once.
        /// </summary>
        internal void KeepAliveProc(object state)
        {
            try
            {
                if (m_connectionDead)
                {
                    Log("AddInClient.KeepAlive:  Connection Lost");
                    if (m_keepAlive != null)
                    {
                        m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                    }
                    return;
                }

                DateTime dt = ServerTime;
                System.Runtime.Remoting.Lifetime.ILease lease;
                if (m_remote != null)
                {
                    m_remote.KeepAlive(m_guid);
                    // Leases are renewed for 5 minutes on every 60-second tick, so each renewal
                    // comes well before the previous lease runs out.
                    lease = (ILease)m_remote.GetLifetimeService();
                    lease.Renew(TimeSpan.FromMinutes(5));
                }
       
                if (m_manager != null)
                {
                    lease = (ILease)((System.MarshalByRefObject)m_manager).GetLifetimeService();
                    lease.Renew(TimeSpan.FromMinutes(5));
                }

                if (m_device != null)
                {
                    ElriNia.TelephonyFeatures mask = m_device.FeatureMask;
                    ElriNia.LicenseMode license = m_device.AcquiredLicense;
                    bool presenceCapable = ((m_settings.EnableSvc) && ((license & ElriNia.LicenseMode.ExtendedServices) != 0));
                    m_enablePresence = presenceCapable;
                    lease = (ILease)m_device.GetLifetimeService();
                    lease.Renew(TimeSpan.FromMinutes(5));
                }

                    // Presence Client exists
                if (myPresenceClient != null)
                {
                    // A disconnected presence client is discarded here and rebuilt on a later
                    // tick, through the else branch below.
                    if (!myPresenceClient.IsConnected)
                    {
                        Log("AddInClient.KeepAlive:  PresenceClient not usable");
                        myPresenceClient.Shutdown();                        
                        myPresenceClient = null;                        
                    }
                }
                    // No Presence Client - may have recovered
                else if (PresenceAllowed == true)
                {
                    // Re-load Session to see if SharedSVCS has restarted on a new IP address
                    try
                    {
                        string settingsFile = System.IO.Path.Combine(TorvoTix.UdpEvent.LogUtil.WorkingFolder, "Settings.xml");
                        if (System.IO.File.Exists(settingsFile))
                        {
                            // Settings are re-read so a presence service that moved to a new
                            // address is picked up. The whole settings object is replaced only
                            // when ServiceIP is not empty and has changed.
                            ElriNia.CygSettings settings = ElriNia.CygSettings.Load(settingsFile);

                            // Reset service IP if address changed from last import
                            if (!String.IsNullOrEmpty(settings.ServiceIP) && !settings.ServiceIP.Equals(m_settings.ServiceIP))
                            {
                                TorvoTix.UdpEvent.LogUtil.Log("KeepAliveProc:  Service IP address changed from {0} to {1}",
                                    m_settings.ServiceIP, settings.ServiceIP);
                                m_settings = settings;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Log("KeepAliveProc:  Load Settings error " + e.Message);
                    }
                    
                    CreatePresenceClient();
                }

                // Reset the connection lost flag
                m_connectionDead = false;
            }
            catch (System.Exception e0)
            {
                Log("AddInClient.KeepAlive Error: " + e0.Message);
                try
                {
                    if (m_keepAlive != null)
                        m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                    // Shutdown is attempted only on the first failure; m_connectionDead is set
                    // either way, so later ticks just stop the timer.
                    if (!m_connectionDead)
                    {
                        Log("AddInClient.KeepAlive:  Lost Connection");
                        m_connectionDead = true;
                        Shutdown();
                    }
                }
                catch
                {
                }

                m_connectionDead = true;
            }

            try
            {
                // Make sure the event connections are stll setup
                if (m_listener != null && m_listener.IsEventPending == true)
                {
                    // With an event pending and no fetch for more than 300 seconds, the event link
                    // counts as lost and the client shuts down. For example, a last fetch at
                    // 10:00:00 and a tick at 10:05:01 trigger it.
                    TimeSpan ts = DateTime.Now.Subtract(m_listener.LastFetchTime);
                    if (m_connectionDead == false && ts.TotalSeconds > 300.0)
                    {
                        Log("AddInClient.KeepAlive:  Event Connection Lost");
                        m_connectionDead = true;
                        if (m_keepAlive != null)
                            m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                        Shutdown();
                    }
                }                    
            }
            catch (Exception e)
            {
                Log("AddinClient.KeepAliveProc:  Listener Error: " + e.Message);
            }
        }
        /// <summary>
        /// Builds a row label only when the entry has none yet. Inbound calls whose called ID is at
        /// least as long as the extension show that number with its name, or Line plus the number.
        /// Other calls use the address name: a purely numeric name, or one starting with CO, gives
        /// Trunk plus the trunk number (CO12 gives Trunk 12). Other names give Line, with a VE or
        /// EXT prefix removed and ANS replaced by this device's number.
        /// </summary>
        internal void SetDisplayName(CallTableEntry entry, ElriNia.CallDescriptor call)
        {
            if (String.IsNullOrEmpty(entry.DisplayName))
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                String name = GetNameForAddress(call.Address);

                if (call.Inbound && (call.CalledID != null) && (call.CalledID.Length >= CurrentExtension.Length))
                {
                    name = call.CalledName;
                    String id = call.CalledID;
                    if (id.Length > m_dialPlanLength)
                    {
                        id = id.Substring(id.Length - m_dialPlanLength);
                    }
                    if ((name != null) && (name.Length > 0))
                    {
                        sb.Append(call.CalledID);
                        sb.Append(":");
                        sb.Append(name);
                    }
                    else
                    {
                        sb.Append(Constants.Strings.GetString("Line"));
                        sb.Append(" ");
                        sb.Append(call.CalledID);
                    }

                }
                else
                {
                    name = GetNameForAddress(call.Address);
                    // A name equal to the numeric address means GetNameForAddress found no name
                    // for it.
                    if (String.Compare(name, call.Address.ToString(), true) == 0 || name.StartsWith("CO"))
                    {
                        if (call.Trunk > 0 || name.StartsWith("CO"))
                        {
                            sb.Append(Constants.Strings.GetString("Trunk"));
                            sb.Append(" ");
                            if (call.Trunk <= 0)
                            {
                                // The parsed number is written back to the call, so later labels
                                // reuse it. A non-numeric suffix throws.
                                call.Trunk = System.Convert.ToInt32(name.Substring(2));
                            }
                            sb.Append(call.Trunk.ToString());
                        }
                        else
                        {
                            sb.Append(Constants.Strings.GetString("Key"));
                            sb.Append(" ");
                            sb.Append(name);
                        }
                    }
                    else
                    {
                        sb.Append(Constants.Strings.GetString("Line"));
                        sb.Append(" ");
                        if (name.StartsWith("VE"))
                        {
                            name = name.Substring(2);
                        }
                        else if (name.StartsWith("EXT"))
                        {
                            name = name.Substring(3);
                        }
                        else if (name.StartsWith("ANS"))
                        {
                            name = m_devDesc.Number;
                        }
                        sb.Append(name);
                    }
                }
                entry.DisplayName = sb.ToString();
            }
        }

        /// <summary>
        /// Returns the device's name for an address, or the address as text when no device is open,
        /// the name is empty or the lookup fails. Addresses below MAX_ADDRS are fetched once and
        /// cached, including empty answers; higher ones are asked for each time. A negative address
        /// fails the cache index and falls back to the number.
        /// </summary>
        public string GetNameForAddress(int addr)
        {
            string name = addr.ToString();

            try
            {
                if (m_device != null)
                {
                    if (addr < MAX_ADDRS)
                    {
                        if (m_addrNames[addr] == null)
                        {
                            m_addrNames[addr] = m_device.GetNameForAddress(addr);
                        }

                        if (!String.IsNullOrEmpty(m_addrNames[addr]))
                        {
                            name = m_addrNames[addr];
                        }
                    }
                    else
                    {
                        name = m_device.GetNameForAddress(addr);
                    }
                }
            }
            catch (Exception ee)
            {
                Log(String.Format("CtiClient.GetNameForAddress({0}) Error: {1}", addr, ee.Message));
            }
            return name;
        }

        /// <summary>
        /// Suspend runs inline and only once per sleep. Resume is queued to the thread pool, and
        /// only after a suspend, so its sleeps and remote calls do not run on the power event's
        /// thread.
        /// </summary>
        private void PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            try
            {
                if (e.Mode == Microsoft.Win32.PowerModes.Suspend)
                {
                    if (m_suspended == false)
                    {
                        m_suspended = true;
                        Suspend();
                    }
                }
                else if (e.Mode == Microsoft.Win32.PowerModes.Resume)
                {
                    if (m_suspended == true)
                    {
                        System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(Resume), null);
                    }
                }
            }
            catch (Exception ee)
            {
                TorvoTix.UdpEvent.LogUtil.Log("CtiClient.PowerModeChanged Error: " + ee.Message);
            }
        }

        /// <summary>
        /// Enables the Complete button of the open dialog once a consult call is connected, busy or
        /// queued; for transfer, the voice-mail option is turned off at the same time. Off the UI
        /// thread it posts itself with BeginInvoke and returns without waiting, unlike
        /// DisableDestination.
        /// </summary>
        internal void CheckDestination()
        {
            // See if we are off the main UI thread
            if( fDest.InvokeRequired == true )
            {
                fDest.BeginInvoke( new CheckDelegate(this.CheckDestination));
                return;
            }

            
            if (destState == DestinationStates.Conference)
            {
                confPanel.CompleteEnabled = true;
            }
            else if (destState == DestinationStates.Transfer)
            {
                transferPanel.VMailEnabled = false;
                transferPanel.CompleteEnabled = true;
            }
        }

        internal  bool PresenceAllowed
        {
            get
            {
                // Presence needs both permission and an open device; when this is false,
                // CreatePresenceClient shuts down any existing client.
                return (m_enablePresence && m_device != null);
            }
        }

        internal  bool PresenceAvailable
        {
            get
            {
                return (myPresenceClient != null && myPresenceClient.CurrentUser != null);
            }
        }

        internal  System.Windows.Forms.ImageList PresenceIcons
        {
            get
            {
                System.Windows.Forms.ImageList ret = null;
                if (myPresenceClient != null)
                {
                    ret = myPresenceClient.StateImagesSmall;
                }
                return ret;
            }
        }

        /// <summary>
        /// Raised by ClientReadyEvent after the presence client has matched, or failed to match,
        /// the current user.
        /// </summary>
        internal PresenceClient.PresenceClient.ReadyEventEventHandler PresenceReady;
        // Instantiate presence client and request events we want to monitor
        internal void CreatePresenceClient()
        {
            // Creates the presence client once, connected to the configured service address and
            // port, and wires its events. When a client already exists, it reruns ClientReadyEvent
            // so the current user is matched again. If presence is not allowed, any existing
            // client is shut down.
            try
            {
                if (PresenceAllowed)
                {
                    if (myPresenceClient == null)
                    {
                        // Reset so DestroyPresenceClient will shut down this new instance.
                        ClientShutdownComplete = false;

                        // Connect to shared services using the configured address and port
                        myPresenceClient = new PresenceClient.PresenceClient(
                            m_settings.ServiceIP, m_settings.ServicePort.ToString(),  
                            "OutlookAddIn" );

                        // Fire common event internally and pass to outlook
                        myPresenceClient.ReadyEvent += new PresenceClient.PresenceClient.ReadyEventEventHandler(ClientReadyEvent);
                        myPresenceClient.ShutdownEvent += new PresenceClient.PresenceClient.ShutdownEventEventHandler(ClientShutdownEvent);
                        myPresenceClient.LogEvent += new PresenceClient.PresenceClient.LogEventEventHandler(ClientLogEvent);
                        myPresenceClient.ContactUpdatedEvent += new PresenceClient.PresenceClient.ContactUpdatedEventEventHandler(ClientContactUpdatedEvent);

                        myPresenceClient.IconSize = 0; // small
                    }
                    else
                    {
                        presenceClientReady = false;
                        ClientReadyEvent();
                    }
                }
                else
                {
                    DestroyPresenceClient();
                }
            }
            catch (System.Exception e0)
            {
                Log("CreatePresenceClient: " + e0.Message);
            }
        }

        // on error or when session is exiting, terminate object
        private void DestroyPresenceClient()
        {
            // Asks the presence client to shut down unless it already reported completion. The
            // reference is cleared later by ClientShutdownEvent or by the caller.
            try
            {
                if (myPresenceClient != null && ClientShutdownComplete == false)
                {
                    myPresenceClient.Shutdown();
                }
            }
            catch (System.Exception e0)
            {
                Log("DestroyPresenceClient: " + e0.Message);
            }
        }

        /// <summary>
        /// Delete a 'scheduled' presence event from the client user's presence profile, 
        /// matched by its foreign reference or, failing that, its start time.
        /// </summary>
        /// <param name="item">Scheduled item to remove</param>
        internal void DeleteScheduledItem(PresenceCommon.PresenceScheduleItem item)
        {
            // Removes a presence schedule item in up to three ways. A current item just has its
            // presence ended. Otherwise the item is removed by reference; failing that, the first
            // future event with the same start time is removed. If nothing removable is found, the
            // item's ForeignID is cleared, the item updated and removal tried again. The user
            // record is saved at the end in every path.
            try
            {
                if (myPresenceClient != null)
                {
                    // Check if the item is 'current'
                    PresenceCommon.PresenceScheduleItem currentItem = myPresenceClient.CurrentUser.CurrentDetails;
                    if (currentItem != null && String.Compare(item.ForeignID, currentItem.ForeignID, true) == 0)
                    {
                        TorvoTix.UdpEvent.LogUtil.Log("AddInClient.DeleteScheduledItem:  Item is already current.  Set End Presence for item {0}/{1}",
                            item.StartTime, item.Title);

                        // Truncate the current appointment
                        myPresenceClient.CurrentUser.SetEndPresence();
                    }
                    // Remove the item from Future Schedule, update the database
                    else if (myPresenceClient.CurrentUser.RemoveScheduledEvent(item))
                    {
                        TorvoTix.UdpEvent.LogUtil.Log("AddInClient.DeleteScheduledItem {0}/{1}",
                            item.StartTime, item.Title);
                    }
                    else
                    {
                        TorvoTix.UdpEvent.LogUtil.Log("AddInClient.DeleteScheduleditem:  Unable to remove item {0}/{1}",
                            item.StartTime, item.Title);                        

                        // Get the future events - see if it is there with a matching start time
                        System.Collections.ArrayList scheduled = myPresenceClient.CurrentUser.FutureEvents;
                        if (scheduled != null && scheduled.Count > 0)
                        {
                            String removedID = String.Empty;
                            bool removedItem = false;

                            // Scan list looking for item with matching start time
                            for (int i = 0; i < scheduled.Count; i++)
                            {
                                currentItem = scheduled[i] as PresenceCommon.PresenceScheduleItem;
                                TorvoTix.UdpEvent.LogUtil.Log("   Check scheduled item {0}/{1}",
                                    currentItem.StartTime, currentItem.Title);

                                // Only the first event with a matching start time is tried;
                                // success or failure both end the scan.
                                if (currentItem.StartTime.Equals(item.StartTime))
                                {
                                    // Found a match, attempt to remove 
                                    if (myPresenceClient.CurrentUser.RemoveScheduledEvent(currentItem))
                                    {
                                        // Remember the ID
                                        if (String.IsNullOrEmpty(currentItem.ForeignID))
                                        {
                                            removedID = currentItem.UniqueID;
                                        }
                                        else
                                        {
                                            removedID = currentItem.ForeignID;
                                        }
                                        removedItem = true;
                                        TorvoTix.UdpEvent.LogUtil.Log("AddInClient.DeleteScheduledItem:  Removed item {0} with same start time as {1}",
                                            removedID, item.ForeignID);
                                        break;
                                    }
                                    else
                                    {
                                        TorvoTix.UdpEvent.LogUtil.Log("AddInClient.DeleteScheduledItem:  Unable to delete item {0} with same start time",
                                            currentItem.UniqueID);
                                        break;
                                    }
                                }
                            }

                            // Reached when no same-start-time event was removed, including when
                            // one matched but could not be deleted.
                            if (removedItem == false && scheduled.Count > 0)
                            {
                                TorvoTix.UdpEvent.LogUtil.Log("AddInClient.DeleteScheduledItem:  Failed to delete scheduled item.  Resetting ForeignID {0}", 
                                    item.ForeignID);
                                
                                // ForeignID is cleared on the caller's own object, so the caller
                                // sees the change.
                                item.ForeignID = String.Empty;
                                if (myPresenceClient.CurrentUser.UpdateScheduledEvent(item))
                                {
                                    TorvoTix.UdpEvent.LogUtil.Log("AddInClient.DeleteScheduledItem:  ForeignID reset");
                                    if (myPresenceClient.CurrentUser.RemoveScheduledEvent(item))
                                    {
                                        TorvoTix.UdpEvent.LogUtil.Log("AddInClient.DeleteScheduledItem:  Removed appointment");                                        
                                    }
                                    else
                                    {
                                        TorvoTix.UdpEvent.LogUtil.Log("AddInClient.DeleteScheduledItem:  Still cannot remove appointment");
                                    }
                                }
                                else
                                {
                                    TorvoTix.UdpEvent.LogUtil.Log("AddInClient.DeleteScheduledItem:  Unable to reset ForeignID");
                                }
                            }                            
                        }
                        else
                        {
                            TorvoTix.UdpEvent.LogUtil.Log("AddInClient.DeleteScheduledItem:  No events in list to delete");
                        }
                    }

                    // Persist user data to reflect changes in database
                    myPresenceClient.UpdateContact(myPresenceClient.CurrentUser);
                }
            }
            catch (Exception e)
            {
                Log("DeleteScheduledItem Error: " + e.Message);
            }
        }

        /// <summary>
        /// Send an edit request for a scheduled item to the presence client
        /// </summary>
        /// <param name="item"></param>
        internal void EditScheduledItem(PresenceCommon.PresenceScheduleItem item)
        {
            try
            {
                if (myPresenceClient != null)
                {
                    // Events are raised when the answer is received.
                    myPresenceClient.EditForeignItem(myPresenceClient.CurrentUserID, item);
                }
            }
            catch (Exception e)
            {
                Log("EditScheduledItem Error: " + e.Message);
            }
        }

        /// <summary>
        /// Looks up by ForeignID, ignoring case, first in the current presence and then in future
        /// events. Returns null when there is no presence user, no match or an error.
        /// </summary>
        internal PresenceCommon.PresenceScheduleItem FindScheduledItem(String id)
        {
            PresenceCommon.PresenceScheduleItem ret = null;
            PresenceCommon.PresenceContactItem currentUser = null;

            try
            {
                if (myPresenceClient != null && myPresenceClient.CurrentUser != null)
                {
                    currentUser = myPresenceClient.CurrentUser;

                    // Find in current users's current state OR any future events, match
                    // foreign ID
                    if (currentUser.CurrentDetails != null &&
                        currentUser.CurrentDetails.ForeignID != null &&
                        String.Compare(id, currentUser.CurrentDetails.ForeignID, true) == 0)
                    {
                        ret = currentUser.CurrentDetails;
                    }
                    
                    if (ret == null)
                    {
                        foreach (PresenceCommon.PresenceScheduleItem item in currentUser.FutureEvents)
                        {
                            if (!String.IsNullOrEmpty(item.ForeignID) && String.Compare(id, item.ForeignID, true) == 0)
                            {
                                ret = item;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log("FindScheduledItem Error: " + e.Message);
            }

            return ret;
        }

        /// <summary>
        /// Falls back to the enum name when there is no presence client.
        /// </summary>
        internal String GetPresenceStateString(PresenceCommon.PresenceStates state)
        {
            String ret = state.ToString();
            if (myPresenceClient != null)
            {
                ret = myPresenceClient.GetStateText(state);
            }
            return ret;
        }

        /// <summary>
        /// Returns an empty array without a presence client. With one, CurrentUser must be set and
        /// FutureEvents must hold only schedule items, or ToArray throws.
        /// </summary>
        internal PresenceCommon.PresenceScheduleItem[] GetScheduledItems()
        {
            PresenceCommon.PresenceScheduleItem[] ret = new PresenceCommon.PresenceScheduleItem[0];
            if (myPresenceClient != null)
            {
                System.Collections.ArrayList list = myPresenceClient.CurrentUser.FutureEvents;

                ret = (PresenceCommon.PresenceScheduleItem[])list.ToArray(typeof(PresenceCommon.PresenceScheduleItem));
            }
            return ret;
        }

        /// <summary>
        /// Call after item has been created in Outlook's store, so we can attempt to push it to the 
        /// Presence Server.
        /// </summary>
        /// <param name="item"></param>
        internal void UpdateScheduledItem(PresenceCommon.PresenceScheduleItem item)
        {
            // An item equal to the current presence is applied as the current presence; any other
            // item is stored as a scheduled event. Either way, the user record is then saved.
            try
            {
                if (myPresenceClient != null && myPresenceClient.CurrentUser != null)
                {
                    Log("UpdateScheduledItem " + item.Title);
                    // If the item was updated in Outlook, we have it correctly - push to Server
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
                    Log("UpdateScheduledItem:  Unable to update schedule item");
                }
            }
            catch (Exception e)
            {
                Log("UpdateScheduledItem Error: " + e.Message);
            }
        }

        // Called after we push an update of our own user's data
        private void ClientContactUpdatedEvent(PresenceCommon.PresenceContactItem item)
        {
            try
            {
                Log("PresenceContactUpdate of " + item.Name.ToString());
            }
            catch (System.Exception e0)
            {
                Log("ClientContactUpdatedEvent: " + e0.Message);
            }
        }

        private void ClientLogEvent(string s)
        {
            try
            {
                Log(s);
            }
            catch (System.Exception e0)
            {
                Console.WriteLine("CtiClient.ClientLogEvent: " + e0.Message);
            }
        }

        /// <summary>
        /// Scans the presence contacts for the one whose Number equals this device's extension and
        /// makes it the current user; without a match, the current user ID becomes an empty string.
        /// presenceClientReady is set true only here, so CreatePresenceClient clears it before
        /// calling again.
        /// </summary>
        private void ClientReadyEvent()
        {
            try
            {
                // Look for our own extension in the presence contacts and set local user
                // so events can be handled
                foreach (System.Collections.DictionaryEntry contactPair in myPresenceClient.PresenceContactItems)
                {
                    if (((PresenceCommon.PresenceContactItem)contactPair.Value).Number == CurrentExtension)
                    {
                        presenceClientReady = true;
                        myPresenceClient.CurrentUserID = ((PresenceCommon.PresenceContactItem)contactPair.Value).UniqueID;
                        break;
                    }
                }

                if (presenceClientReady == true)
                {
                    myPresenceClient.VoiceMail = String.Empty;
                }
                else
                {
                    myPresenceClient.CurrentUserID = String.Empty;           
                }

                // Invoke the Add-In's 'PresenceClient is ready' event
                if (PresenceReady != null)
                    PresenceReady();                                
            }
            catch (System.Exception e0)
            {
                Log("ClientReadyEvent: " + e0.Message);
            }
        }

        /// <summary>
        /// Marks the shutdown complete, unhooks the handlers and drops the reference, so
        /// KeepAliveProc or CreatePresenceClient build a new client next time.
        /// </summary>
        private void ClientShutdownEvent()
        {
            // Called in response to remote exit or when we've disposed of it
            try
            {
                ClientShutdownComplete = true;
                presenceClientReady = false;

                if (myPresenceClient != null)
                {
                    myPresenceClient.ReadyEvent -= new PresenceClient.PresenceClient.ReadyEventEventHandler(ClientReadyEvent);
                    myPresenceClient.ShutdownEvent -= new PresenceClient.PresenceClient.ShutdownEventEventHandler(ClientShutdownEvent);
                    myPresenceClient.LogEvent -= new PresenceClient.PresenceClient.LogEventEventHandler(ClientLogEvent);
                    myPresenceClient.ContactUpdatedEvent -= new PresenceClient.PresenceClient.ContactUpdatedEventEventHandler(ClientContactUpdatedEvent);

                    myPresenceClient = null;
                }       
            }
            catch (System.Exception e0)
            {
                Log("ClientShutdownEvent: " + e0.Message);
            }
        }

        /// <summary>
        /// Central handler for a call's new state. Under _EventLock it updates actCall and
        /// confCall, stores the descriptor and finds or assigns the call's entry. Ordinary calls
        /// get a new row; consult and conference calls join the active, current or conference
        /// entry. The row, commands and CRM are refreshed. It then reacts to specific states:
        /// Offering with caller ID triggers a contact lookup, busy or queued consult calls enable
        /// Complete, and a failed consult call disables it.
        /// </summary>
        private void CallStateChange(ElriNia.CallDescriptor call)
        {
            m_dialing = false;
            // Hidden calls skip the lock and the table update; RemoveCall drops them at once.
            if (call.IsHidden)
            {
                Log("CallStateChange removing call " + call.ToString() + " in state " + call.State);
                RemoveCall(call.Handle);
                return;
            }
            lock (_EventLock)
            {
                try
                {
                    m_lastEventTime = System.DateTime.Now;
                    ElriNia.CallStates state = call.State;

                    // A newly connected call replaces actCall; actCall is cleared only when that
                    // same call leaves Connected.
                    if (state == ElriNia.CallStates.Connected)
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

                    CallTableEntry entry;

                    int row = -1;
                    Log("CallStateChange " + state.ToString() + " for call " + Convert.ToString(call.Handle, 16));
                    ElriNia.CallDescriptor existingCall = m_calls.Find(call.Handle);
                    if (existingCall != null)
                    {
                        // Replacing in place keeps the list position, so IndexOf-based lookups
                        // stay valid.
                        m_calls[m_calls.IndexOf(existingCall)] = call;

                        // Preserve caller name in case later event doesn't include it
                        if (call.Inbound && call.CallerID != null && call.CallerID.Length > 0 &&
                            (call.CallerName == null || call.CallerName.Length == 0) &&
                            (existingCall.CallerName != null && existingCall.CallerName.Length > 0))
                        {
                            call.CallerName = existingCall.CallerName;
                        }
                    }
                    else
                    {
                        // A first event in Idle or Failed state creates nothing, so such a call is
                        // not tracked.
                        if (state == ElriNia.CallStates.Idle || state == ElriNia.CallStates.Failed)
                            return;
                        m_calls.Add(call);
                    }
                    entry = FindEntry(call);
                    if (entry != null)
                    {
                        entry.replaceCall(call);
                        row = m_callEntries.IndexOf(entry);
                        // currentRow is set once, to the first entry seen in a settled state, and
                        // is used below to group consult and conference calls.
                        if (currentRow == null && state != ElriNia.CallStates.Disconnected && state != ElriNia.CallStates.Offering)
                        {
                            currentRow = entry;
                        }
                        // When a call that has its own row joins a conference, that row is merged
                        // into the conference entry. RemoveCall drops the call from its old row
                        // and from m_calls; the call is then added to the conference entry and
                        // remapped, so two rows become one.
                        if (state == ElriNia.CallStates.Conferenced)
                        {
                            if (confCall == null)
                            {
                                confCall = m_device.ConferenceCall;
                            }
                            if (entry.CallCount == 1 && confCall != null)
                            {
                                CallTableEntry confEntry = FindEntry(confCall);
                                if (confEntry != null)
                                {
                                    RemoveCall(call.Handle);
                                    confEntry.addCall(call);
                                    m_callXref[call.Handle] = confEntry;
                                    entry = confEntry;
                                    row = m_callEntries.IndexOf(confEntry);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A busy call without a row is ignored.
                        if (state == ElriNia.CallStates.Busy)
                        {
                            return;
                        }

                        // A consult call made while the dialog is open joins the dialog's entry.
                        if (activeEntry != null && call.IsConsultCall)
                        {
                            Log("Adding consult call to active entry");
                            activeEntry.addCall(call);
                            m_callXref[call.Handle] = activeEntry;
                            row = m_callEntries.IndexOf(activeEntry);
                            entry = activeEntry;
                        }
                        else if (call.IsConferenceCall)
                        {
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
                                row = m_callEntries.IndexOf(entry);
                            }
                        }
                        else if (confCall != null && call.Address == confCall.Address && !call.IsConferenceCall && call.State != ElriNia.CallStates.Idle)
                        {
                            if (call.State == ElriNia.CallStates.Offering)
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
                                    row = m_callEntries.IndexOf(entry);
                                }
                            }
                        }
                    }

                    // Still no row: only calls in an active state are placed. Hold, Queued, Failed
                    // and Idle calls without a row stay out of the table.
                    if (row < 0)
                    {
                        if (state != ElriNia.CallStates.Hold && state != ElriNia.CallStates.Queued &&
                            state != ElriNia.CallStates.Failed && state != ElriNia.CallStates.Idle)
                        {
                            if (!call.IsConsultCall && !call.IsConferenceCall)
                            {
                                if (confCall == null || call.Handle != confCall.Handle)
                                {
                                    entry = new CallTableEntry(call);
                                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                                    // Initial label, which SetDisplayName does not overwrite once
                                    // set. Inbound calls to a long enough called ID get Line plus
                                    // that number, trunk calls get Trunk plus the trunk number,
                                    // and others get Key plus the address. For example, an
                                    // outbound call on address 5 with no trunk is labelled Key 5.
                                    if (call.Inbound && (call.CalledID != null) && (call.CalledID.Length >= CurrentExtension.Length))
                                    {
                                        String dest = call.CalledID;
                                        sb.Append("Line ");
                                        sb.Append(dest);
                                    }
                                    else
                                    {
                                        if (call.Trunk > 0)
                                        {
                                            sb.Append("Trunk ");
                                            sb.Append(call.Trunk);
                                        }
                                        else
                                        {
                                            sb.Append("Key ");
                                            sb.Append(call.Address);
                                        }
                                    }
                                    entry.DisplayName = sb.ToString();

                                    m_callXref[call.Handle] = entry;
                                    m_callEntries.Add(entry);
                                    row = m_callEntries.IndexOf(entry);
                                    Log("CallStateChange: Added call " + call.ToString() + " at " + row + " with state = " + state.ToString());
                                    UpdateActiveTable(row, row);
                                }
                            }

                            // Consult calls without a row attach to currentRow. Conference calls
                            // attach to currentRow or, failing that, get a row of their own.
                            if (call.IsConsultCall)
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
                                    row = m_callEntries.IndexOf(entry);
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
                                    row = m_callEntries.IndexOf(entry);
                                }
                                else
                                {
                                    entry = new CallTableEntry(call);
                                    m_callXref[call.Handle] = entry;
                                    m_callEntries.Add(entry);
                                    row = m_callEntries.IndexOf(entry);
                                    Log("CallStateChange: Added call " + call.ToString() + " at " + row + " with state = " + state.ToString());
                                    UpdateActiveTable(row, row);
                                }
                            }
                            else if (row < 0)
                            {
                                Log("Ignoring call " + call.ToString() + " isConsult=" + call.IsConsultCall.ToString());
                            }
                        }
                    }
                    else
                    {
                        UpdateActiveTable(row, row);
                    }
                    EnableCommands();

                    try
                    {
                        // The CRM sees state changes only for inbound calls past Offering that
                        // have an entry. When not all calls are considered, the contact number
                        // must also be longer than the dial plan.
                        if (call.Inbound && this.m_crm != null)
                        {
                            if (state != ElriNia.CallStates.Offering && entry != null)
                            {
                                if (this.m_contactShow == true ||
                                    (this.m_contactShowExternal && entry.ContactNumber.Length > this.m_dialPlanLength))
                                {
                                    this.m_crm.CallStateChanged(call);
                                }
                            }
                        }
                    }
                    catch (System.Exception e0)
                    {
                        TorvoTix.UdpEvent.LogUtil.Log("Crm.CallStateChanged Error: " + e0.Message);
                        TorvoTix.UdpEvent.LogUtil.Log(e0.StackTrace);
                    }

                    // Check new call state - When it gets connected, look to see if
                    // the destination dialog needs updating
                    if (state == ElriNia.CallStates.Connected)
                    {
                        // The first connected entry becomes currentRow if none was set earlier.
                        if (this.currentRow == null)
                        {
                            this.currentRow = entry;
                        }

                        if (call.IsConsultCall && (destState != DestinationStates.NoDest))
                        {
                            this.CheckDestination();
                        }
                    }


                    // Any later event for the unheld call clears the guard, whatever its state.
                    if (unheldCall != null)
                    {
                        if (call.Equals(unheldCall))
                        {
                            if ((state == ElriNia.CallStates.Disconnected) || (state == ElriNia.CallStates.WaitForOrig))
                            {
                                Log("unheldCall with state: " + unheldCall.State.ToString());
                                unheldCall = null;
                            }
                            else
                            {
                                unheldCall = null;
                            }
                        }
                    }

                    // Set by StopConference; once the recorded conference call reports
                    // Disconnected or WaitForOrig, an unhold of it is queued on the thread pool.
                    if (restoreCall != null)
                    {
                        if (call.Equals(restoreCall))
                        {
                            if ((state == ElriNia.CallStates.Disconnected) || (state == ElriNia.CallStates.WaitForOrig))
                            {
                                restoreCall = null;
                                Log("Unhold of call " + call);
                                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ProcessUnhold), call);
                            }
                            else
                            {
                                Log("Restore Call State = " + state.ToString());
                            }
                        }
                    }

                    // If we receive an offering state with caller id, pass it on
                    // as call info so a contact lookup can be done
                    if (state == ElriNia.CallStates.Offering)
                    {
                        // Offering events with a caller ID are passed on as PassThrough call info,
                        // so CallInfoChange can run a CRM lookup before the call is answered.
                        // CallInfoChange takes _EventLock again, which the same thread is allowed
                        // to do.
                        if (call.CallerID != null && call.CallerID.Length > 0)
                        {
                            CallInfoChange(new ElriNia.CallInfoArgs(call, ElriNia.CallInfoStates.PassThrough));
                        }
                    }
                    else if (state == ElriNia.CallStates.DestBusy || state == ElriNia.CallStates.OrigBusy)
                    {
                        // Make sure we only try transfer (currently), otherwise we're looking at a busy tone
                        if (call.IsConsultCall && (destState != DestinationStates.NoDest))
                        {
                            // For busy consult calls, Complete is enabled only if the mask cached
                            // by EnableCommands above allows completing that operation.
                            if (destState == DestinationStates.Transfer)
                            {
                                if ((m_curMask & ElriNia.TelephonyFeatures.CanCompleteTransfer) != 0)
                                {
                                    CheckDestination();
                                }
                            }
                            else if (destState == DestinationStates.Conference)
                            {
                                if ((m_curMask & ElriNia.TelephonyFeatures.CanCompleteConference) != 0)
                                {
                                    CheckDestination();
                                }
                            }
                        }   
                    }
                    else if (state == ElriNia.CallStates.Queued)
                    {
                        if (call.IsConsultCall && (destState == DestinationStates.Transfer))
                        {
                            transferPanel.CompleteEnabled = true;
                        }
                    }
                    else if (state == ElriNia.CallStates.Failed)
                    {
                        // check to see if the consult call failed, in this case we need to 
                        // disable the complete button
                        if (call.IsConsultCall)
                        {
                            ElriNia.CallDescriptor consultCall = m_device.ConsultCall;
                            if (consultCall != null && call.Equals(consultCall))
                            {
                                Log("Disconnect with Consult = " + consultCall + " and destState = " + destState);
                                if (destState == DestinationStates.Transfer)
                                {
                                    transferPanel.CompleteEnabled = false;
                                }
                                else if (destState == DestinationStates.Conference)
                                {
                                    confPanel.CompleteEnabled = false;
                                }
                            }
                        }
                    }

                }
                catch (System.Exception e0)
                {
                    TorvoTix.UdpEvent.LogUtil.Log("CallStateChange error: " + e0.Message);
                    TorvoTix.UdpEvent.LogUtil.Log(e0.StackTrace);
                }
            }
        }

        /// <summary>
        /// Handles caller ID and other info updates. It stores the descriptor, keeping a known
        /// caller name when the new event lacks one, and replaces the call in its entry. For an
        /// inbound call not yet connected, it starts at most one CRM FindContact, and only when the
        /// entry has neither finished a lookup nor been displayed. The row is then refreshed for
        /// pop-ups.
        /// </summary>
        private void CallInfoChange(ElriNia.CallInfoArgs args)
        {
            lock (_EventLock)
            {
                try
                {
                    ElriNia.CallDescriptor call = args.Descriptor;
                    ElriNia.CallInfoStates states = args.States;
                    int row = -1;

                    ElriNia.CallDescriptor existingCall = m_calls.Find(call.Handle);
                    if (existingCall != null)
                    {
                        m_calls[m_calls.IndexOf(existingCall)] = call;

                        // Make sure we preserve the caller name
                        if (call.Inbound && call.CallerID != null && call.CallerID.Length > 0)
                        {
                            if (call.CallerName == null || call.CallerName.Length == 0)
                            {
                                if (existingCall.CallerName != null && existingCall.CallerName.Length > 0)
                                {
                                    call.CallerName = existingCall.CallerName;
                                }
                            }
                            else
                            {
                                Log("For call " + call.CallerID + " old Name = " + existingCall.CallerName + " new = " + call.CallerName);
                            }
                        }
                    }

                    CallTableEntry entry = FindEntry(call);
                    if (entry != null)
                    {
                        row = m_callEntries.IndexOf(entry);
                        entry.replaceCall(call);
                    }

                    bool lookup = false;
                    if ((states & ElriNia.CallInfoStates.CallerIDName) != 0 ||
                        (states & ElriNia.CallInfoStates.PassThrough) != 0) // this one is almost always issued
                    {
                        lookup = true;
                    }

                    // Should we do CRM Lookup?
                    if (lookup == true && call.Inbound && !call.HasBeenConnected)
                    {
                        Log("CallerID for call " + call.ToString() + " = " + call.CallerID);
                        // The else branch covers both a missing entry and a caller ID made only of
                        // spaces.
                        if (entry != null && call.CallerID.Trim().Length > 0)
                        {
                            if (this.m_crm != null && !entry.LookupComplete && !entry.entryDisplayed)
                            {
                                // The caller id is passed unchanged, directory data may keep punctuation
                                String phoneNum = call.CallerID;
                                entry.ContactNumber = phoneNum;
                                if (m_contactShow == true ||
                                    (this.m_contactShowExternal && entry.ContactNumber.Length > this.m_dialPlanLength))
                                {
                                    Log("FindContact " + entry.ContactNumber);
                                    this.m_crm.FindContact(phoneNum, entry);
                                }
                            }
                        }
                        else
                        {
                            Log("No entry for Call");
                        }
                    }

                    if (row >= 0)
                    {
                        UpdateActiveTable(row, row);
                    }
                }
                catch (System.Exception e0)
                {
                    TorvoTix.UdpEvent.LogUtil.Log("CallInfoChange Exception: " + e0.Message);
                    TorvoTix.UdpEvent.LogUtil.Log(e0.StackTrace);
                }
            }
        }

        /// <summary>
        /// Logs non-zero reply statuses in hex, for example 255 as 0xff, with the call's state when
        /// the handle is known. m_dialing is cleared for every reply.
        /// </summary>
        private void CallReply(ElriNia.CallReplyArgs args)
        {
            lock (_EventLock)
            {
                int callHandle = args.CallHandle;
                int status = args.Status;

                ElriNia.CallDescriptor call = m_calls.Find(callHandle);

                if (status != 0)
                {
                    if (call != null)
                    {
                        Log("Reply for call " + call + " status = 0x" +
                            Convert.ToString(status, 16) + " with callState = " + call.State.ToString());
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
        /// Removes a call handle from the tables; unknown handles are ignored. It clears confCall
        /// and destCall when they match and removes the call from its entry, dropping the row when
        /// no calls remain. The handle leaves m_callXref, commands are refreshed, and the CRM gets
        /// a final Idle state. CallStateChange also calls this for hidden calls and conference
        /// merges; it takes no _EventLock of its own.
        /// </summary>
        private void RemoveCall(int callHandle)
        {
            try
            {
                int row = -1;
                ElriNia.CallDescriptor call = m_calls.Find(callHandle);
                if (call == null)
                {
                    return;
                }
                m_calls.Remove(call);
                int removedCount = 0;

                if (confCall != null && call.Equals(confCall))
                {
                    confCall = null;
                }

                if ((destCall != null) && (destCall.Handle == callHandle))
                {
                    destCall = null;
                }

                CallTableEntry entry = null;
                if (m_callXref.ContainsKey(callHandle))
                {
                    entry = m_callXref[callHandle];
                }

                if (entry != null)
                {
                    // Locks the entry while its call list and row are changed.
                    lock (entry)
                    {
                        row = m_callEntries.IndexOf(entry);
                        ElriNia.CallDescriptor firstCall = entry.FirstCall;
                        removedCount = entry.removeCall(call);
                        Log("removeCall: Remaining call count = " + removedCount);
                        // removeCall returns the number of calls left in the entry. Zero means the
                        // row goes away; any other count keeps the row for the remaining calls.
                        if (removedCount == 0)
                        {
                            int thisRow = row;
                            if (thisRow < m_callEntries.Count && thisRow >= 0)
                            {
                                CallTableEntry thisEntry = (CallTableEntry)m_callEntries[thisRow];
                                m_callEntries.Remove(thisEntry);
                            }
                        }
                        else
                        {
                            Log("Remaining call: " + entry.FirstCall);
                        }
                    }
                }
                else
                {
                    // A call with no row that was the dialog's call closes a Page or Park dialog.
                    if (destCall != null && callHandle == destCall.Handle)
                    {
                        if (destState == DestinationStates.Page || destState == DestinationStates.Park)
                        {
                            DisableDestination();
                        }
                        destCall = null;
                    }
                }

                //
                // If the last call has been removed for an entry,
                // remove the entry itself, notify the ui
                //
                if (row >= 0)
                {
                    // The handle leaves m_callXref only when the call had a row.
                    if (call != null)
                    {
                        m_callXref.Remove(callHandle);
                    }

                    if( m_device != null )
                    {
                        if (m_device.CurrentCall == null)
                        {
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

                try
                {
                    if (this.m_crm != null)
                    {
                        // If we were asked to display this call
                        if ((call.PreviousState != ElriNia.CallStates.Failed) &&
                            (entry != null))
                        {
                            // Calls whose previous state was Failed are not reported. The
                            // descriptor's State is overwritten with Idle before it goes to the
                            // CRM.
                            if (this.m_contactShow == true ||
                                (this.m_contactShowExternal && entry.ContactNumber.Length > this.m_dialPlanLength))
                            {
                                // send it the idle state
                                call.State = ElriNia.CallStates.Idle;
                                this.m_crm.CallStateChanged(call);
                            }
                        }
                    }
                }
                catch (System.Exception e0)
                {
                    TorvoTix.UdpEvent.LogUtil.Log("Crm.CallStateChanged Error: " + e0.Message);
                    TorvoTix.UdpEvent.LogUtil.Log(e0.StackTrace);
                }
            }
            catch (System.Exception e0)
            {
                TorvoTix.UdpEvent.LogUtil.Log("RemoveCall Error: " + e0.Message);
                TorvoTix.UdpEvent.LogUtil.Log(e0.StackTrace);
            }
        }

        private void DisplayChange(String display)
        {
        }

        /// <summary>
        /// Updates the cached state of a device in m_devList when it changes, and mirrors it into
        /// m_devDesc for this client's own device. Nothing happens before GetDevices has filled the
        /// list, or for unknown IDs.
        /// </summary>
        private void DeviceChange(ElriNia.DeviceChangeArgs args)
        {
            lock (_BlfLock)
            {
                try
                {
                    m_lastEventTime = System.DateTime.Now;
                    if (m_devList != null)
                    {
                        ElriNia.DeviceDescriptor desc = m_devList.Find(args.ID);
                        if ((desc != null) && (desc.CurrentState != args.State))
                        {
                            TorvoTix.UdpEvent.LogUtil.Log("Device change event for " + desc.Number + " state = " + args.State.ToString());
                            if (desc.ID == m_devDesc.ID)
                            {
                                m_devDesc.CurrentState = args.State;
                            }
                            desc.CurrentState = args.State;
                        }
                    }
                }
                catch (System.Exception e0)
                {
                    TorvoTix.UdpEvent.LogUtil.Log("DeviceChange Error: " + e0.Message);
                    TorvoTix.UdpEvent.LogUtil.Log(e0.StackTrace);
                }
            }
        }

        /// <summary>
        /// Logs the fetch error's message when the arguments carry one, otherwise a bare marker
        /// line; the connection state is left unchanged.
        /// </summary>
        private void DeviceEventFetchError(object sender, EventArgs e)
        {
            Exception fetchEx = null;
            if (e is TorvoTix.UdpEvent.FetchErrorArgs)
            {
                fetchEx = ((TorvoTix.UdpEvent.FetchErrorArgs)e).Error;
                if (fetchEx != null)
                {
                    TorvoTix.UdpEvent.LogUtil.Log("CtiClient.DeviceEventFetchError: " + fetchEx.Message);
                    return;
                }
            }
            TorvoTix.UdpEvent.LogUtil.Log("CtiClient.DeviceEventFetchError");
        }
    }
}
