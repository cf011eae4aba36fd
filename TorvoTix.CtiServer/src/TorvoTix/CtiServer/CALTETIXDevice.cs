/*
 * Models one telephone device (a set, trunk or ACD group, depending on its descriptor) and holds
 * the shared state that the rest of this partial class works on: calls, lamps, keys, forwarding,
 * voice mail and ACD data. The constructor builds the thread-safe lists, parses a trunk number
 * from the descriptor, picks a feature bitmask and fills the speed-dial slots and the
 * key-to-character map. Subscribers attach to the public events through accessors that serialize
 * on _EventLock, while the three TSP events use a lock-free compare-and-swap loop instead. License
 * state is cached in m_acquiredLicenses and updated by the acquire, release and property paths
 * through CtiManager's license client.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;
using MimeVio;
using System.Windows.Forms;
using System.Timers;
using System.Net.Sockets;
using System.IO;
using ElriNia;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
    /// <summary>
    /// Handle all CALTETIX telephone sets and emulated CALTETIX telephone sets.
    /// </summary>
    public partial class CALTETIXDevice : MarshalByRefObject, ElriNia.SelteLioDevice, ElriNia.DeviceEventHandler, ElriNia.BlfHandler, ILineListener, IPhoneListener, IVoiceMail
    {
        /// <summary>
        /// Set by the constructor from the descriptor's device type; with a null descriptor it
        /// keeps its default value.
        /// </summary>
        private TelephonyFeatures m_SupportedFeatures;
        private TelephonyFeatures m_FeatureMask;
        private DeviceDescriptor m_desc;
        private DeviceDescriptor m_phoneDesc;
        /// <summary>
        /// Filled only for trunk descriptors by parsing Number after its first character, so a
        /// Number of "9017" gives "017" and then 17; it stays 0 otherwise.
        /// </summary>
        private int m_trunkNo;
        private DateTime m_writeTime = DateTime.Now;
        /// <summary>
        /// ReleaseLicenses refuses to release while this list holds any entry, and logs the entries
        /// instead.
        /// </summary>
        private List<string> m_owners = new List<string>();

        #region Constants

        /// <summary>
        /// Starting value of m_phoneStates.
        /// </summary>
        internal const int PHONE_STATES_NORMAL = 224;
        internal const int PHONE_STATES_OTHER = 225;
        /// <summary>
        /// These trackers start at -1 rather than at zero, which is a valid index for the key and
        /// lamp numbering below.
        /// </summary>
        internal int curCALTETIXLine = -1;
        internal int replyPending = -1;
        internal int keyPending = -1;
        internal int lampPending = -1;

        /// <summary>
        /// Both message-waiting lamp modes start as Flash.
        /// </summary>
        internal LampModes m_saveMW = LampModes.Flash;
        internal LampModes m_ringMW = LampModes.Flash;

        internal ArrayList m_dropList = new ArrayList();

        internal string lastDisplay = "";

        internal int dndKey = -1;
        internal int fwdKey = -1;
        internal int ansKey = -1;
        internal int headsetKey = -1;

        internal int loginKey = -1;
        internal int wrapKey = -1;
        internal int restKey = -1;
        internal int emgKey = -1;
        internal AcdAgentStates m_acdState = AcdAgentStates.Out;


        internal int saveTrunk = -1;
        internal int answerAddress = -1;
        internal int completeTransferWaitTime = -1;
        internal bool m_useBlindTransfer = true;
        internal bool m_showAll = true;

        /// <summary>
        /// Evaluates to "4*"; it is an instance field, so each device can be given its own code.
        /// </summary>
        internal string parkCode = new System.Text.StringBuilder("4*").ToString();

        /// <summary>
        /// Key and lamp layout: FIRST_DSS to LAST_DSS covers keys 52 through 67, which is 16 keys,
        /// the same width as the address range FIRST_DSS_ADDR to LAST_DSS_ADDR (26 through 41).
        /// </summary>
        private const int MAX_LOCAL_LAMPS = 44;
        private const int MAX_EXT_LAMPS = 96;
        private const int FIRST_LINEKEY = 28;
        private const int FIRST_LAMP = 28;
        private const int LAST_LINE_KEY = 76;
        private const int FIRST_DSS = 52;
        private const int LAST_DSS = 67;
        /// <summary>
        /// Initial value of m_NumExtDSS, set in the constructor.
        /// </summary>
        private const int NUM_BLF = 40;
        private const int LAST_LINE_ADDRESS = 24;
        private const int FIRST_DSS_ADDR = 26;
        private const int LAST_DSS_ADDR = 41;
        /// <summary>
        /// Unit is seconds, unlike the other timing values in this class, which carry no stated
        /// unit.
        /// </summary>
        private const int ANSWER_TIMEOUT = 20; // Seconds
        private const int BIG_LED = 80;
        internal const int FUNCTION_TRANSFER = 2;
        internal const int FUNCTION_REDIAL = 35;
        internal const int FUNCTION_CONF = 1;
        internal const int FUNCTION_HOLD = 4;
        internal const int FUNCTION_RECALL = 5;
        internal const int FUNCTION_SPEAKER = 21;
        internal const int FUNCTION_VOL_DOWN = 20;
        internal const int FUNCTION_VOL_UP = 19;
        internal const int FUNCTION_BASE = -0x70000000;

        private const int FIRST_LINE_LED = 0;
        private const int MAX_LINE_LEDS = 24;
        private const int MAX_FUNC_LEDS = 16;
        private const int MAX_BLF_LEDS = 20;


        /// <summary>
        /// Lamp off.
        /// </summary>
        private const int LED_OFF = 0x0;

        /// <summary>
        /// Extinguishes or blinks intermittently.
        /// </summary>
        private const int LED_FLUTTER = 0x1;

        /// <summary>
        /// Extinguishes or blinks slowly.
        /// </summary>
        private const int LED_WINK = 0x2;

        /// <summary>
        /// Extinguishes or blinks quickly.
        /// </summary>
        private const int LED_FLASHING = 0x3;

        /// <summary>
        /// Extinguishes or blinks rapidly and continuously.
        /// </summary>
        private const int LED_RAPIDWINK = 0x4;

        /// <summary>
        /// Illuminates intermittently.
        /// </summary>
        private const int LED_INTUNLIT = 0x6;

        /// <summary>
        /// Illuminates continuously.
        /// </summary>
        private const int LED_STEADY = 0x7;

        private const string CALLFORWARD = "CALLFORWARD";
        private const string DNDKEY = "DNDKEY";
        private const string HEADSET = "HEADSET";

        private const string ACDLOGIN = "ACDLOGIN/OUT";
        private const string ACDOFFDUTY = "ACDOFFDUTY";
        private const string ACDWRAPUP = "ACDWRAPUP";
        private const string ACDWAITING = "ACDWAITING";
        private const string ACDMONITOR = "ACDMONITOR";
        private const string ACDEMERGENCYCALL = "ACDEMERGENCYCALL";


        /// <summary>
        /// Twelve characters, the same count as the entries the constructor puts in CharMap.
        /// </summary>
        internal const string DIALPAD = "0123456789*#";

        #region Local Config definitions
        /// <summary>
        /// Element and attribute names for reading and writing TapiConfig.xml; a change to any of
        /// them breaks files written with the old name.
        /// </summary>
        private const string CONFIG_FILE_NAME = "TapiConfig.xml";
        private const string CONFIG_TAG = "TapiConfig";
        private const string HEADSET_TAG = "HeadsetKey";
        private const string LOCAL_TAG = "Local";
        private const string EXTENDED_TAG = "Extended";
        private const string LAMP_TAG = "Lamp";
        private const string NUMBER_TAG = "Number";
        private const string EXTENSION_TAG = "Extension";
        private const string ICM_TAG = "ICM";
        private const string LABEL_TAG = "Label";
        private const string DIRECTORY_TAG = "Directory";
        private const string TYPE_TAG = "Type";
        private const string LOCATION_TAG = "Location";
        private const string CDATA_TOKEN = "CDATA";
        private const string EMPTY_STRING = "";
        private const string VOICE_MAIL_TAG = "VoiceMail";
        private const string VMAIL_ENABLED_TAG = "Enabled";
        private const string TERMINATOR_TAG = "Terminator";
        private const string DIAL_TERM_TAG = "DialTerminator";
        private const string SPEED_DIAL_TAG = "SpeedDial";
        private const string PAGING_TAG = "Paging";
        private const string ZONE_TAG = "Zone";
        private const string CODE_TAG = "Code";
        private const string INT_A = "InternalA";
        private const string INT_B = "InternalB";
        private const string INT_C = "InternalC";
        private const string INT_ALL = "InternalAll";
        private const string EXT_A = "ExternalA";
        private const string EXT_B = "ExternalB";
        private const string EXT_C = "ExternalC";
        private const string EXT_ALL = "ExternalAll";
        private const string ALL_ZONES = "AllZones";
        private const string EMERGENCY_NUMBER = "EmergencyNumber";
        private const string DIAL_RULE = "DialingRule";
        private const string PLAN_LENGTH = "PlanLength";
        private const string FEATURE_TAG = "Feature";
        /// <summary>
        /// Voice-mail command codes, kept internal so other parts of the partial class can build
        /// requests with them.
        /// </summary>
        internal const string VM_BI = "BI";
        internal const string VM_ML = "ML";
        internal const string VM_MD = "MD";
        internal const string VM_MS = "MS";
        internal const string VM_MN = "MN";
        internal const string VM_SC = "SC";
        internal const string VM_AG = "AG";
        #endregion
        private const int VM_TIMEOUT = 5000;

        internal const string BOGUS_PASSWORD = "0000";

        #endregion

        /// <summary>
        /// Default display width in characters, used until something sets another value.
        /// </summary>
        internal int m_displayWidth = 28;
        internal int m_phoneStates = PHONE_STATES_NORMAL;

        #region ForwardingInfo
        /// <summary>
        /// Starts as an empty array rather than null, so callers can enumerate it before forwarding
        /// data arrives.
        /// </summary>
        internal ForwardingMode[] m_fwdModeList = new ForwardingMode[0];
        internal ForwardingMode m_dnd = new ForwardingMode(ForwardModes.None);
        internal string m_fwdDest = String.Empty;
        internal string m_autoCallback = "0";
        internal string m_CBRequest = "#";
        #endregion

        /// <summary>
        /// The constructor replaces this empty array with 20 slots.
        /// </summary>
        internal SpeedDial[] m_speedDials = new SpeedDial[0];
        internal List<ParkChangeArgs> m_usedOrbits = new List<ParkChangeArgs>();
        internal DateTime lastContact = DateTime.Now;
        internal DateTime m_lastUC = DateTime.Now;
        internal LineStates m_curState = LineStates.InService;
        internal string TransferDest = String.Empty;

        #region Member variables
        private IPhoneMsgClient m_skHandler;
        private UdpEventSource m_skMonitor;
        private PhoneMsg m_displayReq;
        /// <summary>
        /// Wrapped with ArrayList.Synchronized in the constructor; single calls are locked, but
        /// enumeration still needs an outside lock such as _CallLock.
        /// </summary>
        internal ArrayList m_Calls;
        internal ITapiLine tapiLine;
        internal ITapiPhone tapiPhone;
        internal IPhone m_Phone;
        internal ILine m_Line;
        internal bool m_isElite;
        /// <summary>
        /// Copied from the constructor's ipk argument.
        /// </summary>
        internal bool m_IPK2;
        internal int linePermID;
        internal bool m_open;
        internal bool m_tspReq;
        internal int m_ringRequest;
        internal bool m_msgWait;
        internal bool refreshing;
        internal ForwardStates m_fwdState;
        internal UcForwardState m_fmode;
        internal UcExtStatus m_extStatus;
        internal UcForwardSetting m_fwdSettings;
        internal bool ForceLogging;
        internal bool LongOffering;
        private ArrayList m_monitors;
        private ArrayList m_blfMonitors;
        internal CtiUser m_curUser;
        /// <summary>
        /// Cached license bits. The AcquiredLicense getter refreshes it, CheckLicenses only reads
        /// it, and Acquire/ReleaseLicenses update it under lock(this).
        /// </summary>
        internal LicenseMode m_acquiredLicenses = LicenseMode.None;
        internal bool m_hasAssistantLicense = false;

        /// <summary>
        /// Allocate display rows on a per instance basis; change when users login/off
        /// </summary>
        internal DisplayRows m_allocRows;

        internal int phoneMappingVersion;
        internal ICall m_ConsultCall;
        internal ICall m_ConfCall;
        internal ICall m_ActiveCall;

        internal ICall m_CurrentCall;
        internal ICall m_XfrCall;
        ICall pendingCall;
        ICall coDuplicate;
        internal ICall saveCurrent;
        internal ICall internalHold;

        internal bool lineKeysOnOneTouch;
        internal int buttonCount;
        internal int lineKeyCount;

        internal bool loaded;
        internal int m_NumExtDSS;

        internal int periodicUpdate;

        internal int m_buttonStates;
        internal List<KeyLamp> m_localLamps;
        internal List<KeyLamp> m_extLamps;
        internal List<KeyLamp> m_lineKeys;

        internal string[] m_KeyDefs;
        internal ButtonList m_btnDefs;
        internal List<int> coTrunks;
        internal bool m_fwdCheckPending;
        internal string primaryName;
        internal System.Threading.Timer riw;
        internal bool shuttingDown;
        internal bool headsetPending;
        internal bool autoHeadset;
        internal bool loggedIn;
        internal AcdButtons m_acdCommands;
        internal int m_acdGrp;
        internal ICall headsetCall;
        internal bool checkTrunk;
        internal bool autoAnswer;
        internal bool waitForConsult;
        internal bool waitCompleteTransfer;
        internal bool confPending;
        internal bool fakeConsult;
        internal bool parking;
        internal ICall parker;
        internal ICall pageCall;
        internal ICall voCall;
        internal bool holding;
        internal bool m_barging;
        private bool m_offPremActive;
        internal CALTETIXDevice m_parkOriginator;
        internal ICall m_parkOrigCall;
        internal ICall m_localParkCall;
        #endregion

        /// <summary>
        /// Filled by the constructor with twelve entries.
        /// </summary>
        internal string[] CharMap;

        #region Phone events
        internal CallRemoveEvent _RemoveCall;
        internal CallStateEvent _CallStateChange;
        internal CallInfoEvent _CallInfoChange;
        internal CallReplyEvent _CallReply;
        internal DisplayChangeEvent _DisplayChanged;
        internal LampChangeEvent _LampChanged;
        internal FeatureChangeEvent _FeatureChanged;
        internal DeviceStateChangeEvent _StateChanged;
        internal MessageWaitingChangeEvent _MsgWaitChanged;
        internal AcdAgentStateEvent _AgentStateChanged;
        internal ParkStateEvent _ParkOrbitChanged;

        /// <summary>
        /// Three separate lock objects keep event subscription, call handling and state changes
        /// from blocking each other.
        /// </summary>
        internal object _EventLock = new object();
        internal object _CallLock = new object();
        internal object _StateLock = new object();

        /// <summary>
        /// Raised when call record is removed.
        /// </summary>
        public event CallRemoveEvent RemoveCall
        {
            // A delegate combination is a read, a build and a write, so two subscribers added at
            // once could lose one handler without the lock; every event below follows the same
            // pattern.
            add
            {
                lock (_EventLock)
                    _RemoveCall += value;
            }
            remove
            {
                lock (_EventLock)
                    _RemoveCall -= value;
            }
        }

        /// <summary>
        /// Raised when CallState value has changed.
        /// </summary>
        public event CallStateEvent CallStateChange
        {
            add
            {
                lock (_EventLock)
                    _CallStateChange += value;
            }
            remove
            {
                lock (_EventLock)
                    _CallStateChange -= value;
            }
        }
        /// <summary>
        /// Raised when CallInfo value has changed.
        /// </summary>
        public event CallInfoEvent CallInfoChange
        {
            add
            {
                lock (_EventLock)
                    _CallInfoChange += value;
            }
            remove
            {
                lock (_EventLock)
                    _CallInfoChange -= value;
            }
        }
        /// <summary>
        /// Raised when responding to an API function.
        /// </summary>
        public event CallReplyEvent CallReply
        {
            add
            {
                lock (_EventLock)
                    _CallReply += value;
            }
            remove
            {
                lock (_EventLock)
                    _CallReply -= value;
            }
        }
        /// <summary>
        /// Raised when device displays some text.
        /// </summary>
        public event DisplayChangeEvent DisplayChanged
        {
            add
            {
                lock (_EventLock)
                    _DisplayChanged += value;
            }
            remove
            {
                lock (_EventLock)
                    _DisplayChanged -= value;
            }
        }
        /// <summary>
        /// Raised when device lamp state has changed.
        /// </summary>
        public event LampChangeEvent LampChanged
        {
            add
            {
                lock (_EventLock)
                    _LampChanged += value;
            }
            remove
            {
                lock (_EventLock)
                    _LampChanged -= value;
            }
        }
        /// <summary>
        /// Raised when device state has changed.
        /// </summary>
        public event FeatureChangeEvent FeatureChanged
        {
            add
            {
                lock (_EventLock)
                    _FeatureChanged += value;
            }
            remove
            {
                lock (_EventLock)
                    _FeatureChanged -= value;
            }
        }
        /// <summary>
        /// Raised when device State has changed.
        /// </summary>
        public event DeviceStateChangeEvent StateChanged
        {
            add
            {
                lock (_EventLock)
                    _StateChanged += value;
            }
            remove
            {
                lock (_EventLock)
                    _StateChanged -= value;
            }
        }
        /// <summary>
        /// Raised when Message Waiting lamp blink state has changed.
        /// </summary>
        public event MessageWaitingChangeEvent MsgWaitingChanged
        {
            add
            {
                lock (_EventLock)
                    _MsgWaitChanged += value;
            }
            remove
            {
                lock (_EventLock)
                    _MsgWaitChanged -= value;
            }
        }
        /// <summary>
        /// Raised when ACD Agent State has changed.
        /// </summary>
        public event AcdAgentStateEvent AgentStateChanged
        {
            add
            {
                lock (_EventLock)
                    _AgentStateChanged += value;
            }
            remove
            {
                lock (_EventLock)
                    _AgentStateChanged -= value;
            }
        }
        /// <summary>
        /// Raised when Park State has changed.
        /// </summary>
        public event ParkStateEvent ParkOrbitChanged
        {
            add
            {
                lock (_EventLock)
                    _ParkOrbitChanged += value;
            }
            remove
            {
                lock (_EventLock)
                    _ParkOrbitChanged -= value;
            }
        }


        #endregion

        #region Vmail Variables
        internal bool m_vmAvail;
        internal bool m_vmOpen;
        internal int m_vmOpenCount;
        internal bool m_vmPlaying;
        internal bool m_vmPaused;
        internal ICall m_vmCall;

        /// <summary>
        /// Starts empty; greeting updates are guarded by VmGreetLock.
        /// </summary>
        private List<string> _greetingNames = new List<string>();

        /// <summary>
        /// These pointers stay IntPtr.Zero until the response and event buffers are pinned through
        /// the GCHandle fields below.
        /// </summary>
        internal IntPtr m_vmEvtPtr = IntPtr.Zero;
        internal IntPtr m_vmRespPtr = IntPtr.Zero;
        internal object VmLock = new object();
        internal object VmRespLock = new object();
        /// <summary>
        /// Created signaled, so the first waiter passes at once and the event then resets itself;
        /// every later waiter blocks until Set is called.
        /// </summary>
        internal System.Threading.AutoResetEvent VmGreetLock = new System.Threading.AutoResetEvent(true);
        internal DateTime m_vmLastEventTime = DateTime.Now;
        #endregion

        private CallInfoEvent m_tspCallInfo;
        private CallStateEvent m_tspCallState;
        private CallReplyEvent m_tspReply;
        private VmRecordingEvent m_vmRecordingHandler;
        private VmBoxInfoEvent m_vmBoxInfoHandler;
        private VmBoxCountEvent m_vmBoxCountHandler;
        private VmVoidEvent m_vmVoidHandler1;
        private VmStringEvent m_vmStringHandler1;
        private VmVoidEvent m_vmVoidHandler2;
        private VmStringEvent m_vmStringHandler2;
        private VmStringEvent m_vmStringHandler3;

        internal VmVoidEvent _VmPlayFinished;
        internal VmResultEvent _VmResultHandler;
        internal VmMessageCountEvent _VmMsgCountHandler;
        internal VmMessageEvent _VmMsgInfoHandler;

        internal bool m_vmInfoPending;
        internal bool m_vmDetailsPending;
        internal int m_vmEvtCount;
        internal int m_vmEvtPending;
        internal VmMessageCountArgs m_vmInfo;
        internal List<VmMessageInfo> m_vmMsgInfo;
        internal byte[] m_vmResponse;
        internal byte[] m_vmEvent;

        /// <summary>
        /// A GCHandle must be freed once the buffer is no longer needed, or the byte array stays
        /// pinned in memory.
        /// </summary>
        internal GCHandle m_vmEvtHandle;
        internal GCHandle m_vmRespHandle;

        public event CallInfoEvent OnTspCallInfo
        {
            add
            {
                // Lock-free add: take a snapshot, build the combined delegate, then store it only
                // if the field still equals the snapshot. CompareExchange returns the value it
                // found; if another thread swapped in handler B after our snapshot A, the result B
                // differs from A, so the loop retries with B as the new snapshot.
                CallInfoEvent callInfoEvent = m_tspCallInfo;
                CallInfoEvent callInfoEvent2 = null;
                do
                {
                    callInfoEvent2 = callInfoEvent;
                    CallInfoEvent value2 = (CallInfoEvent)Delegate.Combine(callInfoEvent2, value);
                    callInfoEvent =
                            System.Threading.Interlocked.CompareExchange<CallInfoEvent>(ref m_tspCallInfo, value2, callInfoEvent2);
                } while ((object)callInfoEvent != callInfoEvent2);
            }
            remove
            {
                // Same retry loop for removal; Delegate.Remove returns null when the last handler
                // goes, which leaves the field null.
                CallInfoEvent callInfoEvent = m_tspCallInfo;
                CallInfoEvent callInfoEvent2 = null;
                do
                {
                    callInfoEvent2 = callInfoEvent;
                    CallInfoEvent value2 = (CallInfoEvent)Delegate.Remove(callInfoEvent2, value);
                    callInfoEvent =
                            System.Threading.Interlocked.CompareExchange<CallInfoEvent>(ref m_tspCallInfo, value2, callInfoEvent2);
                } while ((object)callInfoEvent != callInfoEvent2);
            }
        }
        /// <summary>
        /// Same compare-and-swap pattern as OnTspCallInfo, applied to m_tspCallState.
        /// </summary>
        public event CallStateEvent OnTspCallState
        {
            add
            {
                CallStateEvent callStateEvent = m_tspCallState;
                CallStateEvent callStateEvent2 = null;
                do
                {
                    callStateEvent2 = callStateEvent;
                    CallStateEvent value2 = (CallStateEvent)Delegate.Combine(callStateEvent2, value);
                    callStateEvent =
                            System.Threading.Interlocked.CompareExchange<CallStateEvent>(ref m_tspCallState, value2, callStateEvent2);
                } while ((object)callStateEvent != callStateEvent2);
            }
            remove
            {
                CallStateEvent callStateEvent = m_tspCallState;
                CallStateEvent callStateEvent2 = null;
                do
                {
                    callStateEvent2 = callStateEvent;
                    CallStateEvent value2 = (CallStateEvent)Delegate.Remove(callStateEvent2, value);
                    callStateEvent =
                            System.Threading.Interlocked.CompareExchange<CallStateEvent>(ref m_tspCallState, value2, callStateEvent2);
                } while ((object)callStateEvent != callStateEvent2);
            }
        }
        /// <summary>
        /// Same compare-and-swap pattern, applied to m_tspReply.
        /// </summary>
        public event CallReplyEvent OnTspReply
        {
            add
            {
                CallReplyEvent callReplyEvent = m_tspReply;
                CallReplyEvent callReplyEvent2 = null;
                do
                {
                    callReplyEvent2 = callReplyEvent;
                    CallReplyEvent value2 = (CallReplyEvent)Delegate.Combine(callReplyEvent2, value);
                    callReplyEvent =
                            System.Threading.Interlocked.CompareExchange<CallReplyEvent>(ref m_tspReply, value2, callReplyEvent2);
                } while ((object)callReplyEvent != callReplyEvent2);
            }
            remove
            {
                CallReplyEvent callReplyEvent = m_tspReply;
                CallReplyEvent callReplyEvent2 = null;
                do
                {
                    callReplyEvent2 = callReplyEvent;
                    CallReplyEvent value2 = (CallReplyEvent)Delegate.Remove(callReplyEvent2, value);
                    callReplyEvent =
                            System.Threading.Interlocked.CompareExchange<CallReplyEvent>(ref m_tspReply, value2, callReplyEvent2);
                } while ((object)callReplyEvent != callReplyEvent2);
            }
        }

        /// <summary>
        /// Each read asks the license client again and overwrites the cached field, so this getter
        /// has a side effect that CheckLicenses does not.
        /// </summary>
        public ElriNia.LicenseMode AcquiredLicense
        {
            get
            {
                m_acquiredLicenses = CtiManager.LicenseClient.GetAssignedLicenses(this.m_desc.Number);
                // Falls back to the shared pool only when nothing is assigned and the device is
                // open; a closed device with no assignment reports None.
                if ((m_acquiredLicenses == LicenseMode.None) && IsOpen)
                    m_acquiredLicenses = CtiManager.sharedLicenses;
                return m_acquiredLicenses;
            }
        }

        /// <summary>
        /// Returns the cached value without contacting the license client.
        /// </summary>
        public LicenseMode CheckLicenses()
        {
            return m_acquiredLicenses;
        }

        public LicenseMode AcquireLicenses(bool ctiMode, LicenseMode requested)
        {
            // Snapshot is taken before the lock; the catch leaves m_acquiredLicenses untouched, so
            // a failure returns the previous value.
            LicenseMode currentAssigned = m_acquiredLicenses;

            lock (this)
            {
                try
                {
                    // Shared bits are cleared before the comparison. If the device holds shared|X
                    // and requests X, the two are equal after masking and no server call is made.
                    currentAssigned &= ~CtiManager.sharedLicenses;
                    if (requested != currentAssigned)
                    {
                        PbxLicenseClient client = CtiManager.LicenseClient;

                        // Builds a client from the configured server address and port when the
                        // manager has none.
                        if (client == null)
                            client = new PbxLicenseClient(CtiManager.cygnusSettings.ServerIP, CtiManager.cygnusSettings.LicensePort, CtiManager.currentPbx);

                        currentAssigned = client.AssignLicenses(this.m_desc.Number, requested);
                        // The shared bits are added back, so the cached value always carries the
                        // shared licenses after a successful assignment.
                        currentAssigned |= CtiManager.sharedLicenses;
                        this.m_acquiredLicenses = currentAssigned;
                    }
                }
                catch (Exception e) { log("AcquireLicenses Error: " + e.Message); }
            }

            log(String.Format("AcquireLicenses({0}) returns {1}", requested, m_acquiredLicenses), true);
            return m_acquiredLicenses;
        }

        /// <summary>
        /// The return value is true on every path, including skips and caught errors; callers learn
        /// the outcome only from the log.
        /// </summary>
        public bool ReleaseLicenses()
        {
            bool result = true;

            lock (this)
            {
                try
                {
                    // Nothing is released when the device holds no licenses or only the shared
                    // ones.
                    if ((m_acquiredLicenses != LicenseMode.None) && (m_acquiredLicenses != CtiManager.sharedLicenses))
                    {
                        // Licenses go back only when no owner is listed and the descriptor has no
                        // owner; either one keeps them held.
                        if ((m_owners.Count == 0) && String.IsNullOrEmpty(m_desc.Owner))
                        {
                            PbxLicenseClient client = CtiManager.LicenseClient;
                            // The client's returned mode is only logged; the cached field is
                            // cleared whatever it reports.
                            LicenseMode rtn = client.ReleaseLicenses(this.m_desc.Number, m_acquiredLicenses);
                            m_desc.Owner = String.Empty;
                            // Releasing also marks the device closed, which turns off the
                            // shared-license fallback in AcquiredLicense.
                            IsOpen = false;
                            log(String.Format("ReleaseLicenses({0}) result {1}", m_acquiredLicenses, rtn), true);
                            m_acquiredLicenses = LicenseMode.None;
                        }
                        else
                        {
                            // Joins owners with ", ", so owners "a" and "b" log as "a, b".
                            string lst = String.Empty;
                            foreach (string str in m_owners)
                            {
                                if (lst.Length > 0)
                                    lst += ", ";
                                lst += str;
                            }
                            log("ReleaseLicenses: Skip with owners: " + lst);
                        }
                    }
                }
                catch (Exception e) { log("ReleaseLicenses Error: " + e.Message); }
            }
            return result;
        }

        /// <summary>
        /// Passes null descriptors, which skips the whole descriptor block below and leaves
        /// m_SupportedFeatures at its default.
        /// </summary>
        public CALTETIXDevice()
            : this(null, null, false)
        {
        }

        public CALTETIXDevice(DeviceDescriptor desc, DeviceDescriptor phone, bool ipk)
        {
            m_IPK2 = ipk;
            m_desc = desc;
            m_phoneDesc = phone;
            // Synchronized wrappers, because calls and monitors are touched from event threads as
            // well as from API callers.
            m_Calls = ArrayList.Synchronized(new ArrayList());
            m_monitors = ArrayList.Synchronized(new ArrayList());
            m_blfMonitors = ArrayList.Synchronized(new ArrayList());

            if (m_desc != null)
            {
                m_desc.CurrentState = DeviceStates.Idle;
                // Length above 1 ensures that Substring(1) leaves at least one character to parse.
                if ((m_desc.DeviceType == DeviceTypes.Trunk) && !String.IsNullOrEmpty(m_desc.Number) && (m_desc.Number.Length > 1))
                {
                    string st = m_desc.Number.Substring(1);
                    // When parsing fails, TryParse sets m_trunkNo to 0 and the failure is logged;
                    // construction goes on.
                    if (!int.TryParse(st, out m_trunkNo))
                    {
                        log("CaltetixDevice: Unable to parse trunk number for " + m_desc.Number);
                    }
                }
                // ACD groups get a different supported-feature bitmask from all other device
                // types.
                if (m_desc.DeviceType != DeviceTypes.ACD_Group)
                    m_SupportedFeatures = (TelephonyFeatures)923713535;
                else
                    m_SupportedFeatures = (TelephonyFeatures)805832253;
            }
            // Set whether or not a descriptor was given, unlike m_SupportedFeatures.
            m_FeatureMask = (TelephonyFeatures)17178497;
            m_ConsultCall = null;
            m_ConfCall = null;
            m_ActiveCall = null;
            m_CurrentCall = null;
            m_XfrCall = null;
            // Each of the 20 slots gets its own SpeedDial object, so no slot is null.
            m_speedDials = new SpeedDial[20];
            for (int i = 0; i < m_speedDials.Length; i++)
                m_speedDials[i] = new SpeedDial();
            m_localLamps = new List<KeyLamp>();
            m_extLamps = new List<KeyLamp>();
            m_NumExtDSS = NUM_BLF;
            periodicUpdate = 0;

            // Each entry lists the characters grouped with one key; entries 2 through 9 hold
            // upper- and lower-case letters followed by the key's digit.
            CharMap = new string[12];//Key-char association.
            CharMap[0] = "0!\"#$%&'()";
            // Built by concatenation to include a backslash, a tilde and the DEL character U+007F.
            CharMap[1] = "1@[" + '\\' + "]^_`{|}" + '~' + '\u007F';
            CharMap[2] = "ABCabc2";
            CharMap[3] = "DEFdef3";
            CharMap[4] = "GHIghi4";
            CharMap[5] = "JKLjkl5";
            CharMap[6] = "MNOmno6";
            CharMap[7] = "PQRSpqrs7";
            CharMap[8] = "TUVtuv8";
            CharMap[9] = "WXYZwxyz9";
            CharMap[10] = "*+,-./:;<=>?";
            CharMap[11] = " ";
        }

        /// <summary>
        /// Reads 0 for devices that are not trunks, for a null descriptor and when the number could
        /// not be parsed.
        /// </summary>
        internal int TrunkNumber
        {
            get { return m_trunkNo; }
        }
    }
}
