/*
 * Presents one telephony line, its extra appearances and an optional phone as a remotely usable
 * ElriNia device. Client commands look up a descriptor in m_calls and its call object in
 * m_tapiCalls by handle, send the request, and often poll replyPending or a call state that
 * listener callbacks change on another thread. Those callbacks, most of them serialized by the
 * static TapiLock, keep the role fields (current, active, consult, transfer, conference, pending)
 * in step. UpdateFeatureMask turns those fields into a feature mask and a device state, and every
 * change leaves through QueueEvent to the dispatcher and to UDP monitors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using MimeVio;
using TorvoTix.UdpEvent;
using ElriNia;

namespace TorvoTix.CtiServer
{
    /// <summary>
    /// MarshalByRefObject lets remote clients hold a proxy to this one device instead of a copy.
    /// The listener interfaces make the same object the target of the line, appearance and phone
    /// callbacks wired up in initializeTapi.
    /// </summary>
    public class CiscoDevice : MarshalByRefObject, ElriNia.SelteLioDevice,
        ElriNia.DeviceEventHandler, ElriNia.BlfHandler,
        MimeVio.ILineListener, MimeVio.IPhoneListener
    {
        /// <summary>
        /// Cisco Device Specific Commands
        /// </summary>
        public enum CiscoLineDevSpecificType : int
        {
            /// <summary>
            /// Numbering starts at 1 and each later name takes the next value, so
            /// SLDST_SET_STATUS_MESSAGES is 4 and SLDST_JOIN is 10. CiscoJoin, CiscoMessageWaiting
            /// and CiscoSetStatusMessages send one of these as their first field.
            /// </summary>
            SLDST_MSG_WAITING = 1,
            SLDST_MSG_WAITING_DIRN,
            SLDST_USER_CRTL_OF_RTP_STREAM,
            SLDST_SET_STATUS_MESSAGES,
            SLDST_NUM_TYPE,
            SLDST_SWAP_HOLD_SETUP_TRANSFER,
            SLDST_REDIRECT_RESET_ORIG_CALLED,
            SLDST_USER_RECEIVE_RTP_INFO,
            SLDST_USER_SET_RTP_INFO,
            SLDST_JOIN,
            SLDST_USER_SET_SRTP_ALGORITHM_ID,
            SLDST_SEND_LINE_OPEN
        };

        // Device Specific Status event flags
        [Flags]
        public enum CiscoDevSpecStatusFlags : int
        {
            /// <summary>
            /// Each member is one bit, so any set of them can be OR-ed into one mask. No member
            /// uses the bits from 0x10 to 0x40.
            /// </summary>
            MediaStream = 0x0001,
            CallToneChanged = 0x0002,
            IdleTransferReason = 0x0004,
            SpeedDialChanged = 0x008,
            ParkStatus = 0x80,
            DeviceState = 0x0100,
            SilentMonitoringTerminated = 0x0200,
            OtherDeviceStateNotify = 0x0400,
            GetIPPort = 0x0800
        };

        /// <summary>
        /// Static, so every CiscoDevice shares it and the callbacks of all devices run one at a
        /// time. DeleteCall can call a park originator's callStateChange, which takes this lock
        /// again; Monitor locks are reentrant on the same thread, so that nesting does not block.
        /// </summary>
        internal static object TapiLock = new Object();

        #region Cisco Specific Locals

        /// <summary>
        /// Extra appearances opened by initializeTapi. They use this object as listener, so their
        /// calls land in the same m_calls and m_tapiCalls lists as the main line's. Close and
        /// Shutdown close and clear them.
        /// </summary>
        private List<MimeVio.ILine> m_additionalLines = new List<MimeVio.ILine>();
        /// <summary>
        /// The main line: null until initializeTapi opens it, and null again after Close or
        /// Shutdown. Dialing, forwarding, parking and number translation all go through it.
        /// </summary>
        private MimeVio.ILine m_line;
        private MimeVio.IPhone m_phone;
        /// <summary>
        /// Shared provider objects copied from CtiManager at open. They open and close the line and
        /// phone handles and report LastOpenResult on failure.
        /// </summary>
        private MimeVio.ITapiLine tapiLine;
        private MimeVio.ITapiPhone tapiPhone;
        /// <summary>
        /// Call objects, searched by FindTapiCall. They parallel m_calls, which holds the
        /// descriptors; FindOrAddCall adds to both, and DeleteCall removes from both.
        /// </summary>
        private List<MimeVio.ICall> m_tapiCalls = new List<MimeVio.ICall>();
        private ElriNia.CallDescriptorList m_calls = new CallDescriptorList();
        /// <summary>
        /// Set by CheckDndForward from the switch's forward entries and by setForward. When the
        /// device is idle, UpdateFeatureMask and CheckDndForward turn it into a Forwarded or Dnd
        /// device state.
        /// </summary>
        private ElriNia.ForwardStates m_fwdState = ElriNia.ForwardStates.Normal;
        /// <summary>
        /// Latest display text from phoneState, never null. UpdateFeatureMask looks at its first 24
        /// characters.
        /// </summary>
        private string m_display = String.Empty;
        /// <summary>
        /// UseBlindTransfer reports true only when this flag and the global TelephonySettings flag
        /// are both set.
        /// </summary>
        private bool m_useBlindTransfer = true;
        private bool m_showAll = true;
        /// <summary>
        /// Display text read at open and on each display change. It is the payload of the
        /// Displayvent event.
        /// </summary>
        private string lastDisplay = String.Empty;
        /// <summary>
        /// A single slot for a call that went Busy or Disconnected straight from Offering on a
        /// device with an Owner. It is kept rather than removed when it goes Idle, so a later
        /// transfer, offer or answer can hide it and send it once as invalid. DeleteWait and later
        /// events clear it.
        /// </summary>
        private MimeVio.ICall pendingCall = null;
        /// <summary>
        /// The call handed to park(). reply() recognizes it to finish or undo the park, then clears
        /// it.
        /// </summary>
        private MimeVio.ICall parker = null;

        private IntPtr tempIntPtr = IntPtr.Zero;
        private CiscoJoin join = new CiscoJoin();
        /// <summary>
        /// Unmanaged buffer for CiscoSetStatusMessages. StartParkMonitoring or StopParkMonitoring
        /// allocates it on first use and reuses it afterwards, because AllocHGlobal memory is not
        /// managed by the garbage collector.
        /// </summary>
        private IntPtr pCiscoStatus = IntPtr.Zero;

        /// <summary>
        /// Backs IsOpen and gates Log(bool, string). Close and Shutdown clear it; Open itself does
        /// not set it, only the IsOpen setter does.
        /// </summary>
        private bool m_open;
        /// <summary>
        /// True when the descriptor's DeviceType is CTI_PORT. callStateChange then auto-accepts
        /// each offering call through AcceptProc.
        /// </summary>
        private bool m_isCtiPort;
        private ElriNia.CtiUser m_curUser;
        private ElriNia.DeviceDescriptor m_desc;
        private ElriNia.PhoneDescriptor m_phoneDesc;
        /// <summary>
        /// Extra line descriptors from the constructor. When this is null, only the main line
        /// opens.
        /// </summary>
        private ElriNia.DeviceDescriptorList m_appearances;
        /// <summary>
        /// Fixed in the constructor and only read afterwards.
        /// </summary>
        private ElriNia.TelephonyFeatures m_SupportedFeatures;
        /// <summary>
        /// Starts from a fixed value and is replaced by UpdateFeatureMask after every call change.
        /// IsOffhook reads it.
        /// </summary>
        private ElriNia.TelephonyFeatures m_FeatureMask;
        /// <summary>
        /// The call shown as current. callStateChange sets it for visible calls that are not held,
        /// and DeleteCall chooses a new one when it goes away.
        /// </summary>
        private ElriNia.CallDescriptor m_curCall;
        /// <summary>
        /// The call last seen Connected. It is cleared when the call leaves Connected or is
        /// deleted, and hold, transfer, park and conference act on it.
        /// </summary>
        private ElriNia.CallDescriptor m_activeCall;
        /// <summary>
        /// The call being transferred. setupTransfer sets it; completion, a new Connected event on
        /// it, conference creation or its deletion clears it.
        /// </summary>
        private ElriNia.CallDescriptor m_xferCall;
        private ElriNia.CallDescriptor campCall;
        /// <summary>
        /// Compared and cleared in DeleteCall. While it is non-null, UpdateFeatureMask offers only
        /// OFFHOOK.
        /// </summary>
        private ElriNia.CallDescriptor pageCall;
        /// <summary>
        /// The second leg of a transfer or conference. callStateChange sets it while waitForConsult
        /// is on, and setupConference sets it after a successful dial.
        /// </summary>
        private ElriNia.CallDescriptor m_consultCall;
        /// <summary>
        /// The conference parent. Its descriptor holds child handles added by callStateChange and
        /// ConsultWait, and DeleteCall removes the conference when the last child goes.
        /// </summary>
        private ElriNia.CallDescriptor m_confCall;
        /// <summary>
        /// Synchronized wrappers built in the constructor. QueueEvent sends DeviceState events to
        /// m_blfMonitors and every other event type to m_monitors.
        /// </summary>
        private ArrayList m_monitors;
        private ArrayList m_blfMonitors;

        /// <summary>
        /// Set on the orbit's device by CreateParkLinkage. Together with m_parkOriginator and
        /// m_parkOrigCall, it ties the local call to the parking device's call, so DeleteCall can
        /// end the originator's call when the local one goes.
        /// </summary>
        private ElriNia.CallDescriptor m_localParkCall;
        private CiscoDevice m_parkOriginator;
        private MimeVio.ICall m_parkOrigCall;
 
        #endregion

        /// <summary>
        /// Differs from PHONE_STATES_OTHER only in bit 0. initializeTapi passes PHONE_STATES_OTHER
        /// to setStatusMessages.
        /// </summary>
        internal const int PHONE_STATES_NORMAL = 0x3C0066;

        internal const int PHONE_STATES_OTHER = 0x3C0067;

        /// <summary>
        /// Guards the delegate fields. Every add and remove accessor combines under it, and each
        /// Fire method copies the invocation list under it.
        /// </summary>
        internal object _EventLock = new object();
        /// <summary>
        /// Held by FireCallState and FireCallRemove around the whole invocation.
        /// </summary>
        internal object _CallLock = new object();
        /// <summary>
        /// Held by FireDevChange, so device-state handlers never run concurrently with each other.
        /// </summary>
        internal object _StateLock = new object();

        /// <summary>
        /// Backs ForceLogging. When set, Log(string) writes even with verbose logging off.
        /// </summary>
        private bool m_force = false;
        /// <summary>
        /// Read only in callStateChange, where a Hold event with it set marks the call as the
        /// conference. Every live state event resets it to false.
        /// </summary>
        private bool m_barging = false;
        /// <summary>
        /// Limit on plain held calls counted by UpdateFeatureMask. Past 32, the feature mask is cut
        /// down to a small fixed set.
        /// </summary>
        internal const int MAX_HOLD = 32;
        /// <summary>
        /// Raised at the start of a line open and cleared when that open fails.
        /// </summary>
        private bool refreshing;
        /// <summary>
        /// Handshake between a command thread and the listener. setupTransfer, setupConference and
        /// a disconnecting consult call set it; callStateChange clears it on the next dial-tone
        /// call, and ConsultWait clears it when it ends.
        /// </summary>
        private bool waitForConsult = false;
        /// <summary>
        /// Set by setupTransfer. It is cleared once the consult call rings back, leaves Dialing, or
        /// is abandoned by ConsultWait.
        /// </summary>
        private bool waitCompleteTransfer = false;
        /// <summary>
        /// Set when setupConference dials a consult call, so ConsultWait adds that call to the
        /// conference as a child.
        /// </summary>
        private bool confPending = false;
        /// <summary>
        /// Request ID of the last asynchronous line request. It is positive while a reply is
        /// awaited, 0 after a successful reply, and negative after a failure; WaitForReply polls
        /// it.
        /// </summary>
        private int replyPending = 0;
        /// <summary>
        /// Request ID of the last phone request. phoneReply sets it to 0 on any reply, and
        /// WaitPhoneReply polls it.
        /// </summary>
        private int phonePending = 0;
        private int saveTrunk = 0;
        /// <summary>
        /// True while a TSP command awaits its result. The reply handlers and SendTspReply check it
        /// to decide whether to publish a CallReply event.
        /// </summary>
        internal bool m_tspReq = false;
        /// <summary>
        /// ReInitialize sets it to null once recovery succeeds.
        /// </summary>
        internal System.Threading.Timer riw;
        /// <summary>
        /// True only while Shutdown runs.
        /// </summary>
        internal bool shuttingDown = false;
        /// <summary>
        /// Message-waiting state tracked by deviceStateChange.
        /// </summary>
        private bool m_msgWait = false;
        /// <summary>
        /// Display column count from the phone capabilities. It stays 0 when the phone has no
        /// display columns.
        /// </summary>
        private int m_displayWidth = 0;
        private ElriNia.CallDescriptor saveCurrent = null;

        /// <summary>
        /// Backing delegates for the events below. They are internal so that QueueEvent and the
        /// Fire methods can test them for null.
        /// </summary>
        internal ElriNia.CallRemoveEvent _RemoveCall;
        internal ElriNia.CallStateEvent _CallStateChange;
        internal ElriNia.CallInfoEvent _CallInfoChange;
        internal ElriNia.CallReplyEvent _CallReply;
        internal ElriNia.DisplayChangeEvent _DisplayChanged;
        internal ElriNia.LampChangeEvent _LampChanged;
        internal ElriNia.FeatureChangeEvent _FeatureChanged;
        internal ElriNia.DeviceStateChangeEvent _StateChanged;
        internal ElriNia.MessageWaitingChangeEvent _MsgWaitChanged;
        internal ElriNia.AcdAgentStateEvent _AgentStateChanged;
        internal ElriNia.ParkStateEvent _ParkOrbitChanged;

        /// <summary>
        /// This event is fired when a call changes state.  The argument
        /// is the CallDescriptor that changed state.
        /// </summary>
        public event ElriNia.CallStateEvent CallStateChange
        {
            add
            {
                // Delegate.Combine builds a new delegate. The lock keeps two concurrent
                // subscribers from both reading the old value, which would lose one of them.
                lock (_EventLock)
                    _CallStateChange = (CallStateEvent)Delegate.Combine(_CallStateChange, value);
            }
            remove
            {
                // Delegate.Remove drops the last matching entry. Removing a handler that is not
                // subscribed leaves the delegate unchanged, and removing the last one leaves null.
                lock (_EventLock)
                    _CallStateChange = (CallStateEvent)Delegate.Remove(_CallStateChange, value);
            }
        }

        /// <summary>
        /// This event is fired when a call is removed from this device.  The
        /// argument is the integer TAPI call handle of the removed call.
        /// </summary>
        public event ElriNia.CallRemoveEvent RemoveCall
        {
            add
            {
                // Same pattern as CallStateChange. FireCallRemove also goes through the remove
                // accessor to drop handlers that throw, and that takes this lock again after the
                // list copy has released it.
                lock (_EventLock)
                    _RemoveCall = (CallRemoveEvent)Delegate.Combine(_RemoveCall, value);
            }
            remove
            {
                lock (_EventLock)
                    _RemoveCall = (CallRemoveEvent)Delegate.Remove(_RemoveCall, value);
            }
        }

        /// <summary>
        /// This event is fired when call information changes.  The arguments
        /// describe what CallInfoState has been set for what CallDescriptor
        /// </summary>
        public event ElriNia.CallInfoEvent CallInfoChange
        {
            add
            {
                lock (_EventLock)
                    _CallInfoChange = (CallInfoEvent)Delegate.Combine(_CallInfoChange, value);
            }
            remove
            {
                lock (_EventLock)
                    _CallInfoChange = (CallInfoEvent)Delegate.Remove(_CallInfoChange, value);
            }
        }

        /// <summary>
        /// This event is fired when a call reply is received.  The arguments
        /// contain the request id and the TAPI reply code.
        /// </summary>
        public event ElriNia.CallReplyEvent CallReply
        {
            add
            {
                lock (_EventLock)
                    _CallReply = (CallReplyEvent)Delegate.Combine(_CallReply, value);
            }
            remove
            {
                lock (_EventLock)
                    _CallReply = (CallReplyEvent)Delegate.Remove(_CallReply, value);
            }
        }

        /// <summary>
        /// This event is fired when the phone display changes.  The argument
        /// is the display text.
        /// </summary>
        public event ElriNia.DisplayChangeEvent DisplayChanged
        {
            add
            {
                lock (_EventLock)
                    _DisplayChanged = (DisplayChangeEvent)Delegate.Combine(_DisplayChanged, value);
            }
            remove
            {
                lock (_EventLock)
                    _DisplayChanged = (DisplayChangeEvent)Delegate.Remove(_DisplayChanged, value);
            }
        }

        /// <summary>
        /// This event is fired when a button lamp changes state.  The argument
        /// describes which button has changed lamp state.
        /// </summary>
        public event ElriNia.LampChangeEvent LampChanged
        {
            add
            {
                lock (_EventLock)
                    _LampChanged = (LampChangeEvent)Delegate.Combine(_LampChanged, value);
            }
            remove
            {
                lock (_EventLock)
                    _LampChanged = (LampChangeEvent)Delegate.Remove(_LampChanged, value);
            }
        }

        /// <summary>
        /// This event is fired when the device features change.  The argument
        /// contains the new device features
        /// </summary>
        public event ElriNia.FeatureChangeEvent FeatureChanged
        {
            add
            {
                lock (_EventLock)
                    _FeatureChanged = (FeatureChangeEvent)Delegate.Combine(_FeatureChanged, value);
            }
            remove
            {
                lock (_EventLock)
                    _FeatureChanged = (FeatureChangeEvent)Delegate.Remove(_FeatureChanged, value);
            }
        }

        /// <summary>
        /// This event is fired when the device state changes.  The argument
        /// is a DeviceChangeArgs object.
        /// </summary>
        public event ElriNia.DeviceStateChangeEvent StateChanged
        {
            add
            {
                lock (_EventLock)
                {
                    // Subscribers here receive every DeviceChangeArgs that FireDevChange delivers.
                    _StateChanged = (DeviceStateChangeEvent)Delegate.Combine(_StateChanged, value);
                }
            }
            remove
            {
                lock (_EventLock)
                    _StateChanged = (DeviceStateChangeEvent)Delegate.Remove(_StateChanged, value);
            }
        }

        /// <summary>
        /// This event is fired when the message waiting lamp changes.  The
        /// argument is a MsgWaitingArgs object that describes the new state.
        /// </summary>
        public event ElriNia.MessageWaitingChangeEvent MsgWaitingChanged
        {
            add
            {
                lock (_EventLock)
                    _MsgWaitChanged = (MessageWaitingChangeEvent)Delegate.Combine(_MsgWaitChanged, value);
            }
            remove
            {
                lock (_EventLock)
                    _MsgWaitChanged = (MessageWaitingChangeEvent)Delegate.Remove(_MsgWaitChanged, value);
            }
        }

        /// <summary>
        /// This event is fired when the ACD agent state is changed.  The
        /// argument describes the new state.
        /// </summary>
        public event ElriNia.AcdAgentStateEvent AgentStateChanged
        {
            add
            {
                lock (_EventLock)
                    _AgentStateChanged = (AcdAgentStateEvent)Delegate.Combine(_AgentStateChanged, value);
            }
            remove
            {
                lock (_EventLock)
                    _AgentStateChanged = (AcdAgentStateEvent)Delegate.Remove(_AgentStateChanged, value);
            }
        }

        /// <summary>
        /// FireParkState delivers to these subscribers.
        /// </summary>
        public event ElriNia.ParkStateEvent ParkOrbitChanged
        {
            add 
            {
                lock (_EventLock)
                    _ParkOrbitChanged = (ParkStateEvent)Delegate.Combine(_ParkOrbitChanged, value);
            }
            remove
            {
                lock (_EventLock)
                    _ParkOrbitChanged = (ParkStateEvent)Delegate.Remove(_ParkOrbitChanged, value);
            }
        }


        /// <summary>
        /// Passes a null appearance list, so only the main line is opened.
        /// </summary>
        public CiscoDevice(DeviceDescriptor line, PhoneDescriptor phone) : this(line, phone, null) { }
        public CiscoDevice(DeviceDescriptor line, PhoneDescriptor phone, DeviceDescriptorList moreLines)
        {
            m_desc = line;
            m_phoneDesc = phone;
            m_appearances = moreLines;
            // Recreated here even though the field initializer already built a list, so the list
            // is always empty at construction.
            m_tapiCalls = new List<ICall>();
            // ArrayList.Synchronized makes each single Add, Remove and Contains from different
            // threads run under the list's lock.
            m_monitors = ArrayList.Synchronized(new ArrayList());
            m_blfMonitors = ArrayList.Synchronized(new ArrayList());

            // A new device starts Idle. initializeTapi sets Idle again when the line opens, and
            // lineClose moves the device to Offline.
            m_desc.CurrentState = DeviceStates.Idle;
            // Fixed values. SupportedFeatures never changes afterwards, while m_FeatureMask is
            // replaced by UpdateFeatureMask.
            m_SupportedFeatures = (TelephonyFeatures)0x3707FFFF;
            m_FeatureMask = (TelephonyFeatures)0x1061F81;
        }

        /// <summary>
        /// Leases last 168 hours, one week, so remote clients keep the device between calls.
        /// </summary>
        public override Object InitializeLifetimeService()
        {
            System.Runtime.Remoting.Lifetime.ILease lease =
                (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
            // Lease times can be changed only while the lease is still in its Initial state, so
            // later calls return the existing lease unchanged.
            if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
            {
                lease.InitialLeaseTime = System.TimeSpan.FromHours(168);
                // RenewOnCallTime extends the lease to at least 168 hours on every remote call.
                // SponsorshipTimeout is how long the lease waits for a sponsor to answer.
                lease.SponsorshipTimeout = System.TimeSpan.FromHours(168);
                lease.RenewOnCallTime = System.TimeSpan.FromHours(168);
            }
            return lease;
        }

        #region Cisco Specific Events

        /// <summary>
        /// Plain events without the locking accessors. QueueEvent raises OnTspCallInfo and
        /// OnTspCallState, DeleteCall also raises OnTspCallState, and the reply handlers and
        /// SendTspReply raise OnTspReply, all on the calling thread.
        /// </summary>
        public event CallInfoEvent OnTspCallInfo;
        public event CallStateEvent OnTspCallState;
        public event CallReplyEvent OnTspReply;

        #endregion

        #region SelteLioDevice Members

        public int DeviceID { get { return m_desc.ID; } }
        public string DeviceName { get { return m_desc.Name; } }
        public bool IsOpen { get { return m_open; } set { m_open = value; } }
        /// <summary>
        /// CloneDescriptor reads this user's block settings when a device-state event is built.
        /// </summary>
        public virtual ElriNia.CtiUser CurrentUser { get { return m_curUser; } set { m_curUser = value; } }
        public DeviceDescriptor Descriptor { get { return m_desc; } set { m_desc = value; } }
        public TelephonyFeatures SupportedFeatures { get { return m_SupportedFeatures; } }
        public ElriNia.TelephonyFeatures FeatureMask { get { return m_FeatureMask; } }
        public ElriNia.CallDescriptor CurrentCall { get { return m_curCall; } }
        public ElriNia.CallDescriptor ActiveCall { get { return m_activeCall; } }
        public ElriNia.CallDescriptor ConsultCall { get { return m_consultCall; } }
        public ElriNia.CallDescriptor ConferenceCall { get { return m_confCall; } }
        public ElriNia.CallDescriptor TransferCall { get { return m_xferCall; } }
        /// <summary>
        /// Counts every descriptor in m_calls, hidden ones included.
        /// </summary>
        public int CallCount { get { return m_calls.Count; } }
        public ElriNia.ForwardStates ForwardState { get { return m_fwdState; } }
        /// <summary>
        /// These three counts are fixed at zero, so the device reports no line keys, buttons or
        /// speed dials.
        /// </summary>
        public int LineKeyCount { get { return 0; } }
        public int ButtonCount { get { return 0; } }
        public int SpeedDialCount { get { return 0; } }
        public List<ElriNia.KeyLamp> LocalLamps { get { throw new Exception("The method or operation is not implemented."); } }
        public List<ElriNia.KeyLamp> ExtendedLamps { get { throw new Exception("The method or operation is not implemented."); } }
        public string CurrentDisplay { get { return m_display; } }
        /// <summary>
        /// Derived from the last mask built by UpdateFeatureMask, not from the phone's hookswitch.
        /// </summary>
        public bool IsOffhook { get { return (m_FeatureMask & ElriNia.TelephonyFeatures.TAPI_STATE_OFFHOOK) != 0; } }
        /// <summary>
        /// Only lineClose sets Offline, so a device stays online between an Open and that callback.
        /// </summary>
        public bool IsOnline { get { return m_desc.CurrentState != DeviceStates.Offline; } }
        public bool CanControlHook { get { return false; } }      
        public bool RtpEncrypted { get { return false; } }

        /// <summary>
        /// Returns true if this phone has message waiting lamp on.
        /// </summary>
        public bool IsMsgWaiting { get { return false; } }

        /// <summary>
        /// Volume control of speaker.
        /// </summary>
        public int Volume { get { return 0; } set { } }

        public int HeadsetKey { get { return -1; } }
        public bool ShowAllInbound { get { return m_showAll; } set { m_showAll = value; } }
        public bool UseBlindTransfer { get { return m_useBlindTransfer && CtiManager.TelephonySettings.UseBlindTransfer; } set { m_useBlindTransfer = value; } }
        /// <summary>
        /// Asks the line for the ID of the device class named by the string. String.Format with no
        /// arguments returns the string as it is, and m_line must be open.
        /// </summary>
        public int WaveInID { get { int id = -1; id = m_line.getID(String.Format("ciscowave/in")); return id; } }
        public int WaveOutID { get { int id = -1; id = m_line.getID(String.Format("ciscowave/out")); return id; } }
        /// <summary>
        /// Returns initializeTapi's result: 0 when the line opened and 2 on failure. It returns -1
        /// only when initializeTapi throws past its own handlers; ReInitialize loops until this
        /// gives 0.
        /// </summary>
        public int Open()
        {
            try
            {
                int rc = initializeTapi();
                return Convert.ToInt32(rc);
            }
            catch (Exception ex) { Log("CiscoDevice.Open Error: {0}", ex.Message); }
            return -1;
        }
        /// <summary>
        /// Opens the main line, the extra appearances and, if given, the phone, all with monitor
        /// privilege. Returns 0 when the line opened and 2 when it failed. Phone failures are only
        /// logged and leave m_phone null.
        /// </summary>
        internal virtual int initializeTapi()
        {

            // Locks the device object itself, the same lock that NewCall, setupConference,
            // addToConference and ProcessTspCommand take, so an open cannot interleave with those
            // commands.
            lock (this)
            {
                // Both references are cleared first, so a failed line open leaves m_line null and
                // the phone block below is skipped.
                m_phone = null;
                m_line = null;
                int err = 0;

                tapiLine = CtiManager.tapiLine;
                tapiPhone = CtiManager.tapiPhone;

                /* open the tapi line */
                m_desc.HasDisplay = false;
                if (err == 0)
                {
                    try
                    {
                        refreshing = true;

                        int privilege;
                        Log("Opening Tapi Line Device");

                        // Monitor privilege only. Calls appear without being owned, and newCall
                        // then raises each one to owner.
                        privilege = (int)TapiProvider.LINECALLPRIVILEGE_MONITOR;

                        // lineOpen returns null on failure, and LastOpenResult then holds the
                        // error code, logged in hex.
                        m_line = tapiLine.lineOpen(m_desc.ID, m_desc.ApiVersion, m_desc.ExtendedVersion, privilege);
                        if (m_line == null)
                        {
                            refreshing = false;
                            err = 2;
                            LogUtil.Log("{0} LineOpen failed: {1}", m_desc.Name, Convert.ToString(tapiLine.LastOpenResult, 16));
                        }
                        else
                        {
                            LogUtil.Log("{0} LineOpen OK", m_desc.Name);
                            // From here on, the line's callbacks go to this object.
                            m_line.Listener = this;
                            err = 0;

                            m_desc.CurrentState = DeviceStates.Idle;
                            // Every line and address state message is requested, so callbacks such
                            // as forward changes reach addressStateChange.
                            m_line.setMonitorStates(0x1FFFFF, 0x1FF);
                            // Decided once per open, from the descriptor's device type.
                            m_isCtiPort = (m_desc.DeviceType == DeviceTypes.CTI_PORT);

                            if (m_appearances != null)
                            {
                                foreach (DeviceDescriptor pref in m_appearances)
                                {
                                    // Each appearance opens with its own ID and versions but the
                                    // same privilege. A failure is logged and skipped, so the
                                    // device still opens with fewer lines.
                                    MimeVio.ILine apLine = tapiLine.lineOpen(pref.ID, pref.ApiVersion, pref.ExtendedVersion, privilege);
                                    if (apLine == null)
                                        LogUtil.Log("{0} Unable to open additiona line {1}", m_desc.Number, pref.Name);
                                    else
                                    {
                                        LogUtil.Log("{0} Opened additional line {1}", m_desc.Number, pref.Name);
                                        apLine.Listener = this;
                                        // The appearance's own descriptor is set Idle here when it
                                        // opens.
                                        pref.CurrentState = DeviceStates.Idle;
                                        apLine.setMonitorStates(0x1FFFFF, 0x1FF);
                                        m_additionalLines.Add(apLine);
                                    }

                                }
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception during the line open counts as a failure, with the same
                        // code 2 as a null line.
                        err = 2;
                        LogUtil.Log("Line Init Exception: " + ex.Message);
                    }
                }
                else
                {
                    Log("TapiLine.initialize: " + Convert.ToString(err, 16));
                }

                // Open the phone if specified
                if (m_phoneDesc != null && m_line != null)
                {
                    try
                    {
                        int privilege;
                        privilege = (int)TapiProvider.LINECALLPRIVILEGE_MONITOR;

                        // The phone opens with the line's number and the same monitor privilege,
                        // and only after the main line opened.
                        m_phone = tapiPhone.phoneOpen(m_phoneDesc.ID, m_desc.Number, m_phoneDesc.ApiVersion,
                            m_phoneDesc.ExtendedVersion, privilege);
                        // Phone failures do not change the result. err is 0 here because only a
                        // successful line open reaches this block.
                        err = 0;
                        if (m_phone == null)
                        {
                            PhoneErrReturn er = (PhoneErrReturn)tapiPhone.LastOpenResult;
                            LogUtil.Log("{0} PhoneOpen failed: {1}", m_phoneDesc.Name, er);
                        }
                        else
                        {
                            LogUtil.Log("{0} PhoneOpen OK Version=0x{1} ExtVersion=0x{2}", m_phoneDesc.Name, Convert.ToString(m_phoneDesc.ApiVersion, 16), Convert.ToString(m_phoneDesc.ExtendedVersion, 16));
                            m_phone.Listener = this;
                            // Capabilities are read with the phone descriptor's own versions, not
                            // the line's.
                            MimeVio.IPhoneCapabilities caps = tapiPhone.getDeviceCapabilities(
                                m_phoneDesc.ID, m_phoneDesc.ApiVersion, m_phoneDesc.ExtendedVersion);
                            // A phone with no display columns keeps HasDisplay false and a width
                            // of 0.
                            if (caps.DisplayNumColumns > 0)
                            {
                                m_displayWidth = caps.DisplayNumColumns;
                                m_desc.HasDisplay = true;
                            }
                            LogUtil.Log("    {0} Display Width {1}", m_desc.Number, m_displayWidth);

                            // Status messages are set only on real phones. Each request waits for
                            // phoneReply before the next one is sent.
                            if (m_desc.DeviceType == DeviceTypes.PHONE)
                            {
                                // The three masks are passed as they stand. A negative return
                                // means the request was refused; a positive one is a request ID
                                // that phoneReply clears.
                                int phoneStates = PHONE_STATES_OTHER;
                                int hookSwitchDevs = 0x3F;
                                int ringModes = 0x3;
                                Log(true, String.Format("phoneSetStatusMessages(0x{0}, 0x{1}, 0x{2}", Convert.ToString(phoneStates, 16),
                                    Convert.ToString(hookSwitchDevs, 16), Convert.ToString(ringModes, 16)));
                                phonePending = m_phone.setStatusMessages(phoneStates, hookSwitchDevs, ringModes);
                                if (phonePending < 0)
                                    Log(true, "Phone.setStatusMessages Failed: 0x" + Convert.ToString(phonePending, 16));
                                else
                                {
                                    if (!WaitPhoneReply())
                                        Log(true, "Phone.setStatusMessages no reply received");
                                }

                                // 0xf sets the low four bits of the device-specific status mask.
                                // This request also waits for phoneReply before the code moves on.
                                phonePending = m_phone.setDevSpecificStatusMessages(0xf);
                                if (phonePending < 0)
                                    Log(true, "Phone.setDevSpecificStatusMessages Failed: 0x" + Convert.ToString(phonePending, 16));
                                else
                                {
                                    if (!WaitPhoneReply())
                                        Log(true, "Phone.setDevSpecificStatusMessages no reply received");
                                }
                            }
                            else
                            {
                                Log("CiscoDevice.Open Skip PhoneSetStatusMessages for device type {0}", m_desc.DeviceType);
                            }
                            // Only non-empty text replaces lastDisplay. m_display stays empty
                            // until the first display event.
                            string disp = m_phone.getDisplay();
                            if (!String.IsNullOrEmpty(disp))
                            {
                                LogUtil.Log("{0}  Display Size = {1}", m_desc.Number, disp.Length);
                                lastDisplay = disp;
                            }
                            // Reads the forward entries once at open, so the starting state can
                            // already be Forwarded or Dnd. Later changes arrive through
                            // addressStateChange.
                            CheckDndForward();
                            MimeVio.IPhoneStatus status = m_phone.getStatus();
                            if (status != null)
                            {
                                // A StatusFlags value of 2 is only logged as offline. The device
                                // stays open and its state is not changed.
                                int sw = status.StatusFlags;
                                if (sw == 2)
                                {
                                    Log(true, "Phone is offline");
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogUtil.Log("Phone Init Exception: " + ex.Message);
                    }
                }
                return err;
            }
        }
        /// <summary>
        /// Closes the phone, then the main line, then the appearances, clearing each reference.
        /// This method removes no calls from m_calls or m_tapiCalls.
        /// </summary>
        public void Close()
        {
            Log("CiscoDevice.Close");
            if (m_phone != null)
            {
                tapiPhone.phoneClose(m_phone);
                m_phone = null;
            }
            if (m_line != null)
            {
                tapiLine.lineClose(m_line);
                m_line = null;
            }
            foreach (MimeVio.ILine apLine in m_additionalLines)
                tapiLine.lineClose(apLine);
            m_additionalLines.Clear();
            m_open = false;
        }
        /// <summary>
        /// Addresses of zero or below map to the device's own number.
        /// </summary>
        public string GetNameForAddress(int addr)
        {
            // A positive address comes back as its decimal text, so 3 gives "3". Zero and negative
            // addresses give the device's number.
            string name = addr.ToString();
            if (addr <= 0)
            {
                name = m_desc.Number;
            }
            return name;
        }
        /// <summary>
        /// Creates a call without waiting for dial tone.
        /// </summary>
        public void NewCall() { NewCall(false); }
        /// <summary>
        /// With offhook set, waits up to 20 × 100 ms = 2 s for dial tone. The call is returned even
        /// if dial tone never comes.
        /// </summary>
        public virtual MimeVio.ICall NewCall(bool offhook)
        {
            MimeVio.ICall call = null;
            lock (this)
            {
                try
                {
                    if (m_line != null)
                    {
                        // offhook is passed through to the line. The poll below reads call.State,
                        // which the listener updates on another thread.
                        call = m_line.createCall(offhook);
                        if (offhook && call != null)
                        {
                            for (int c = 20; c > 0; c--)
                            {
                                if (call.State == ElriNia.CallStates.Dialtone)
                                    break;
                                System.Threading.Thread.Sleep(100);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("NewCall Error: " + ex.Message);
                }
            }
            return call;
        }
        public void answer()
        {
            try
            {

                // Answers the first Offering call in m_calls order. With none, nothing happens.
                CallDescriptor offeringCall = FindOfferingCall();
                if (offeringCall != null)
                {
                    answer(offeringCall.Handle);
                }
            }
            catch (Exception ex) { Log("Answer Error: {0}", ex.Message); }
        }
        public void answer(int callHandle)
        {
            try
            {
                // The handle must be in both lists. An unknown handle is silently ignored.
                CallDescriptor call = FindCall(callHandle);
                if (call != null)
                {
                    MimeVio.ICall ctiCall = FindTapiCall(callHandle);
                    if (ctiCall != null)
                    {
                        // null sends no user-user information with the answer.
                        ctiCall.answer(null);
                    }
                }
            }
            catch (Exception ex) { Log("Answer Error: {0}", ex.Message); }
        }
        public void dial(string dest) { dial(dest, true); }
        /// <summary>
        /// Dials on the current call, or on a new call when there is none. Line makeCall is used
        /// only when no call object can be had.
        /// </summary>
        public void dial(string dest, bool translate)
        {
            try
            {
                MimeVio.ICall call = null;
                string num = dest;
                // translate runs the number through CtiManager.TranslateNumber for this line.
                // ProcessTspCommand passes false, so TSP numbers are dialed as given.
                if (translate)
                    num = translateNumber(dest);
                // With no current call, a new call is created without waiting for dial tone.
                // Otherwise the digits go on the current call.
                if (m_curCall == null)
                {
                    call = this.NewCall(false);
                }
                else
                {
                    call = FindTapiCall(m_curCall.Handle);
                }
                if (call != null)
                {
                    // A leading letter means a name, which is not forced as the caller ID. This
                    // reads dest[0], so an empty dest throws and the exception is only logged.
                    if (Char.IsLetter(dest[0]))
                        Log("Don't Force Called ID for " + dest);
                    else if (String.IsNullOrEmpty(call.Descriptor.CallerID))
                        ((MimeVio.CCall)call).forceID(CtiManager.formatPhoneNumber(dest, true));
                    // Cleared before the request, so an older positive ID cannot be taken for this
                    // one.
                    replyPending = 0;
                    // The caller-ID handling above uses dest as formatted for display, while the
                    // switch is sent num, which may be the translated form.
                    int rc = call.dial(num, 0);
                    Log("Dialed " + num);
                    // Request IDs are positive. Zero or below is a failure, and the new call is
                    // dropped so it does not stay in dial tone.
                    if (rc <= 0)
                    {
                        Log(String.Format("Dial Error: {0}", Convert.ToString(rc, 16)));
                        call.drop(null);
                        call = null;
                    }
                    else
                    {
                        Log("Dial returned " + Convert.ToString(rc, 16));
                        replyPending = rc;
                    }
                }
                else
                {
                    int rc = 0;
                    // Fallback when no call object exists, for example when NewCall returned null
                    // or the current descriptor has no matching call. Only a positive request ID
                    // is recorded.
                    rc = m_line.makeCall(num, 0);
                    if (rc > 0)
                    {
                        replyPending = rc;
                        Log("MakeCall Result = " + Convert.ToString(replyPending, 16));
                    }

                }
            }
            catch (Exception ex) { Log("Dial Error: {0}", ex.Message); }
        }
        /// <summary>
        /// Drops the active call, else a current call that is not offering. Otherwise it drops the
        /// first call that is not held, offering or parked, so a ringing call is never rejected by
        /// a plain drop.
        /// </summary>
        public void drop()
        {
            if (m_activeCall != null)
            {
                // An active call always wins, whatever state m_curCall is in.
                drop(m_activeCall.Handle);
            }
            else if (m_curCall != null && m_curCall.State != ElriNia.CallStates.Offering)
                drop(m_curCall.Handle);
            else
            {
                ElriNia.CallDescriptor call = null;
                foreach (ElriNia.CallDescriptor c in m_calls)
                {
                    if ((c.State != ElriNia.CallStates.Hold) && c.State != ElriNia.CallStates.Offering && 
                        c.State != ElriNia.CallStates.HoldPendConference && c.State != ElriNia.CallStates.HoldPendTransfer &&
                        c.State != ElriNia.CallStates.ParkHold)
                    {
                        call = c;
                        break;
                    }
                }
                if (call == null)
                {
                    Log("CiscoDevice.drop:  Unable to find suitable call to drop");
                    return;
                }
                drop(call.Handle);
            }
        }
        public void drop(int callHandle)
        {
            try
            {
                // The handle must be in both lists. drop(null) sends no user-user information.
                ElriNia.CallDescriptor call = FindCall(callHandle);
                if (call != null)
                {
                    Log("Drop call {0}", call);
                    MimeVio.ICall ctiCall = FindTapiCall(callHandle);
                    if (ctiCall != null)
                    {
                        ctiCall.drop(null);
                    }
                }
            }
            catch (Exception ex) { Log("Drop Error: {0}", ex.Message); }
        }
        public ElriNia.CallDescriptor setupTransfer(string dest) { return setupTransfer(dest, true); }
        /// <summary>
        /// Puts the active call on transfer hold and waits up to 50 × 100 ms = 5 s for
        /// callStateChange to report the consult dial-tone call. Dialing then continues on
        /// ConsultWait in the background, so the method returns before the destination answers.
        /// </summary>
        public ElriNia.CallDescriptor setupTransfer(string dest, bool translate)
        {
            try
            {
                Log("SetupTransfer to {0}", dest);
                if (m_activeCall != null)
                {
                    // Recorded before any request is sent, so the transfer leg is known while the
                    // consult call is being set up.
                    m_xferCall = m_activeCall;
                    MimeVio.ICall call = FindTapiCall(m_activeCall.Handle);
                    if (call == null)
                    {
                        Log("SetupTransfer:  No active call to transfer");
                        return null;
                    }
                    // Both flags go up before the request, so a dial-tone callback that arrives
                    // before setupTransfer returns is still taken as the consult call.
                    waitForConsult = true;
                    waitCompleteTransfer = true;
                    // A positive return is a request ID. Zero or below skips the wait, and
                    // m_consultCall is returned as it stands.
                    int rc = call.setupTransfer();
                    if (rc > 0)
                    {
                        // Wait for consult call
                        try
                        {
                            int retries = 0;
                            do
                            {
                                // callStateChange clears waitForConsult on the listener thread.
                                // The flag is checked only every 100 ms, so the loop can overrun
                                // by up to one sleep.
                                System.Threading.Thread.Sleep(100);
                                retries++;
                            } while (retries < 50 && waitForConsult);
                        }
                        catch (Exception ex)
                        {
                            Log("Transfer Exception: " + ex.Message);
                        }
                        MimeVio.ICall consult = null;

                        // Dialing happens only once the consult call has dial tone. If it never
                        // arrives in time, null is returned and m_xferCall is left as it is.
                        if (m_consultCall != null && m_consultCall.State == ElriNia.CallStates.Dialtone)
                        {
                            consult = FindTapiCall(m_consultCall.Handle);
                            if (consult != null)
                            {
                                // Makes sure both lists hold the consult call and reads back its
                                // descriptor before dialing.
                                m_consultCall = FindOrAddCall(consult);
                                if (translate)
                                    dest = translateNumber(dest);
                                // The dial's request ID goes into replyPending, and ConsultWait
                                // starts by waiting on it.
                                replyPending = consult.dial(dest, 0);
                                // ConsultWait runs on a pool thread with dest as its state,
                                // possibly translated, and stores that string as the consult's
                                // CalledID.
                                if (replyPending > 0)
                                    ThreadPool.QueueUserWorkItem(new WaitCallback(ConsultWait), dest);
                            }
                            else
                            {
                                if (m_consultCall != null)
                                {
                                    drop(m_consultCall.Handle);
                                    Log("SetupTransfer Quit: Consult Call State = " + m_consultCall);
                                }
                                m_consultCall = null;
                                m_xferCall = null;
                            }
                        }

                    }

                }
            }
            catch (Exception ex) { Log("SetupTransfer Error: {0}", ex.Message); }
            return m_consultCall;
        }
        /// <summary>
        /// Polls every 50 ms for up to 300 × 50 ms = 15 s for the consult call to show a trunk,
        /// proceeding or ringback. It then marks the call as consult, links it into a pending
        /// conference, and clears waitForConsult.
        /// </summary>
        internal void ConsultWait(Object state)
        {
            string dest = state as string;
            // Waits up to 1 s for the dial request's reply before the trunk poll starts.
            WaitForReply();
            for (int c = 0; c < 300; c++)
            {
                System.Threading.Thread.Sleep(50);
                // m_consultCall can be cleared at any time by DeleteCall, so it is checked again
                // in every round.
                if (m_consultCall != null && (
                    m_consultCall.Trunk > 0 || 
                    m_consultCall.State == ElriNia.CallStates.Proceeding || 
                    m_consultCall.State == ElriNia.CallStates.RingBack))
                {
                    break;
                }
            }
            if (m_consultCall != null)
            {
                Log(String.Format("ConsultWait complete for call {0}", m_consultCall));
                // The dialed string overwrites CalledID, so the consult shows the number as
                // entered even before callInfoChange reports it.
                m_consultCall.IsConsultCall = true;
                m_consultCall.CalledID = dest;
                // confPending is set only by setupConference, so consult calls from setupTransfer
                // are never made conference children here.
                if (m_confCall != null && confPending)
                {
                    Log(String.Format("ConsultWait:  Add call {0} to Conference", m_consultCall));
                    m_confCall.AddChild(m_consultCall.Handle);
                    m_consultCall.IsChildCall = true;
                }
                // A consult call that has left Dialing no longer blocks completing the transfer.
                if (m_consultCall.State != ElriNia.CallStates.Dialing)
                    waitCompleteTransfer = false;
            }
            else if (m_xferCall != null)
            {
                Log(String.Format("ConsultWait:  Reset Transfer Call {0}", m_xferCall));
                // With the consult call gone, the transfer is abandoned and completeTransfer has
                // nothing to pair.
                m_xferCall = null;
                waitCompleteTransfer = false;
            }
            // Cleared only after the role fields are settled.
            waitForConsult = false;
            if (m_consultCall != null)
            {
                try
                {
                    ElriNia.CallDescriptor consult = m_consultCall;
                    // A trunk consult call still in Dialing is treated as ready: the completion
                    // wait is cleared and the feature mask is refreshed.
                    if (consult.Trunk > 0 && consult.State == ElriNia.CallStates.Dialing)
                    {
                        waitCompleteTransfer = false;
                        if (consult.State == ElriNia.CallStates.Dialing)
                        {
                            Log(String.Format("ConsultWait:  Update feature mask for {0}", consult));
                            UpdateFeatureMask(true);
                        }
                        else
                            Log(String.Format("ConsultWait:  Skip update feature mask for {0}", consult));
                    }
                }
                catch (Exception ex) { Log("ConsultWait:  Check trunk consult call error: " + ex.Message); }
            }
        }
        public void completeTransfer()
        {
            try
            {
                Log("CompleteTransfer");
                if (m_xferCall != null && m_consultCall != null)
                {
                    // Both legs need their call objects. If either is missing, nothing is sent and
                    // both role fields stay set.
                    MimeVio.ICall call = FindTapiCall(m_xferCall.Handle);
                    MimeVio.ICall consult = FindTapiCall(m_consultCall.Handle);
                    if (call != null && consult != null)
                    {
                        // Both role fields are cleared before the result is known, so a failed
                        // completion is not retried on the same pair.
                        int rc = call.completeTransfer(consult);
                        m_consultCall = null;
                        m_xferCall = null;
                        // A positive ID is only recorded; this method does not wait for the reply.
                        if (rc > 0)
                            replyPending = rc;
                        else
                            Log("CompleteTransfer Failed: " + Convert.ToString(rc, 16));
                    }
                }
            }
            catch (Exception ex) { Log("CompleteTransfer Error: {0}", ex.Message); }
        }
        public void stopTransfer()
        {
            try
            {
                if (m_xferCall != null && m_consultCall != null)
                {
                    // Cancelling means dropping the consult leg only. The held call stays held,
                    // and DeleteCall clears the consult and transfer fields as the calls go away.
                    drop(m_consultCall.Handle);
                }
            }
            catch (Exception ex) { Log("StopTransfer Error: {0}", ex.Message); }
        }
        public ElriNia.CallDescriptor setupConference(string dest) { return setupConference(dest, true); }
        /// <summary>
        /// Reuses the consult call of an existing conference when there is one. Otherwise it sets
        /// up a new conference (3 parties). It then waits up to 5 s for dial tone, fixes the shown
        /// called ID, dials, and hands off to ConsultWait. An empty destination stops after getting
        /// dial tone.
        /// </summary>
        public ElriNia.CallDescriptor setupConference(string dest, bool translate)
        {
            lock (this)
            {
                try
                {
                    MimeVio.ICall consult = null;
                    MimeVio.ICall call = null;
                    MimeVio.ICall newConf = null;
                    if (m_activeCall != null)
                    {
                        call = FindTapiCall(m_activeCall.Handle);
                        // An existing conference is extended: prepareAddToConference asks the
                        // conference for a new consult leg.
                        if (m_confCall != null)
                        {
                            newConf = FindTapiCall(m_confCall.Handle);
                            if (newConf != null)
                            {
                                replyPending = newConf.prepareAddToConference();
                                consult = newConf.getConsultCall();
                                if (consult == null)
                                {
                                    // A conference that yields no consult call is dropped, and a
                                    // new one is set up below.
                                    drop(m_confCall.Handle);
                                    m_confCall = null;
                                }
                            }
                            else
                                m_confCall = null;
                        }
                        // Reached when there was no conference, or after a conference that gave no
                        // consult call was dropped.
                        if (consult == null)
                        {
                            waitForConsult = true;
                            Log(String.Format("CiscoDevice.SetupConference to {0}", dest));
                            // Send setup conference
                            int rc = call.setupConference(3);
                            // A negative result returns null at once, and waitForConsult stays set
                            // until a later dial-tone call or ConsultWait clears it.
                            replyPending = rc;
                            if (rc < 0)
                            {
                                Log("Error setting up conference call: " + Convert.ToString(rc, 16));
                                return null;
                            }
                            else
                            {
                                // The consult and conference calls are read from the call object
                                // right after the request, before any reply arrives. The
                                // conference is taken only when none was known.
                                consult = call.getConsultCall();
                                if (m_confCall == null)
                                {
                                    newConf = call.getConferenceCall();
                                    m_confCall = newConf.Descriptor;
                                }
                            }

                        }

                        // Waits up to 1 s for the setup reply, then polls the consult leg every
                        // 100 ms for dial tone.
                        WaitForReply();
                        int retries = 0;
                        try
                        {
                            for (; retries < 50; retries++)
                            {
                                if (consult.State == ElriNia.CallStates.Dialtone)
                                    break;
                                System.Threading.Thread.Sleep(100);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log("Conference Exception: " + ex.Message);
                        }
                        // Only dial tone leads on to dialing. Any other state drops the consult
                        // leg.
                        if (consult.State == ElriNia.CallStates.Dialtone)
                        {
                            if (!String.IsNullOrEmpty(dest))
                            {

                                ((CCall)consult).forceID(CtiManager.formatPhoneNumber(dest, false));
                                // The called ID shown to clients is set from the destination as
                                // entered, while the switch receives the translated form.
                                dest = translateNumber(dest);
                                Log("SetupConference:  Dial " + dest);
                                int rc = consult.dial(dest, 0);
                                if (rc > 0)
                                {
                                    m_consultCall = consult.Descriptor;
                                    // Marks the consult as a conference leg, so ConsultWait adds
                                    // it to the conference children.
                                    confPending = true;
                                    WaitForReply();
                                    ThreadPool.QueueUserWorkItem(new WaitCallback(ConsultWait), dest);
                                }
                                else
                                    waitForConsult = false;
                                // A conference created by the setup reply is fetched again if it
                                // was not known before dialing.
                                if (m_confCall == null)
                                {
                                    newConf = call.getConferenceCall();
                                    if (newConf != null)
                                        m_confCall = newConf.Descriptor;
                                }
                            }
                        }
                        else
                        {
                            // Call setup failed
                            Log("SetupConference:  Unexpected consult state {0}", consult.State);
                            // A consult leg not at dial tone after the wait is dropped and
                            // forgotten. m_confCall is kept.
                            drop(consult.CallHandle);
                            m_consultCall = null;
                            Log("Conference Quit: Consult Call State = {0}", consult.State);
                        }
                    }
                    else
                    {
                        Log("No active Call for Conference");
                    }
                }
                catch (Exception ex)
                {
                    Log("SetupConference Error: " + ex.Message);
                }
            }
            // With an empty destination nothing is dialed and m_consultCall is not set here, so
            // the value returned is whatever callStateChange stored when the dial tone arrived.
            return m_consultCall;
        }
        public ElriNia.CallDescriptor extendConference(string dest) { return setupConference(dest); }
        /// <summary>
        /// Joins the active call into the conference. When no conference exists, the first held
        /// call is transferred into one together with the active call. Returns true only when the
        /// request was accepted.
        /// </summary>
        public bool addToConference()
        {
            bool success = false;
            lock (this)
            {
                if (m_activeCall != null)
                {
                    MimeVio.ICall active = FindTapiCall(m_activeCall.Handle);
                    if (m_confCall != null)
                    {
                        try
                        {
                            Log("AddToConference: {0}", m_activeCall);
                            MimeVio.ICall conf = FindTapiCall(m_confCall.Handle);
                            if (conf != null && active != null)
                            {
                                // The conference call takes the active call. m_consultCall is
                                // cleared at once, before the reply is known.
                                replyPending = conf.addToConference(active);
                                m_consultCall = null;
                                if (replyPending > 0 && WaitForReply())
                                {
                                    // replyPending is read again after the wait, because reply()
                                    // stores a negative status there on failure. In that case a
                                    // held conference is taken off hold so the parties are not
                                    // left waiting.
                                    if (replyPending < 0)
                                    {
                                        MimeVio.LineErrReturn er = (MimeVio.LineErrReturn)replyPending;
                                        Log("CiscoDevice.addToConference Failed: {0}", er);
                                        if ((active.State == ElriNia.CallStates.Connected) && (conf.State == ElriNia.CallStates.Hold))
                                            conf.unhold();
                                    }
                                    else
                                        success = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log("AddToConference Error: " + ex.Message);
                        }
                    }
                    else
                    {
                        Log("AddToConference:  No Conference Call");
                        MimeVio.ICall xfer = null;
                        // When several calls are held, m_tapiCalls order decides which one is
                        // used.
                        foreach (MimeVio.ICall call in m_tapiCalls)
                        {
                            if (call.State == ElriNia.CallStates.Hold)
                            {
                                xfer = call;
                                break;
                            }
                        }
                        if (xfer != null && active != null)
                        {
                            Log("AddToConference via complete transfer of {0} to {1}", xfer.Descriptor, active.Descriptor);
                            // Cast to CCall to reach its line. The held call is passed first and
                            // the active call second.
                            replyPending = ((MimeVio.CCall)xfer).Line.completeTransferToConference(xfer, active);
                            if (replyPending > 0)
                            {
                                // Waits up to 1 s for the reply before returning.
                                WaitForReply();
                                success = true;
                            }
                            else
                            {
                                Log("AddToConference:  Failed to complete transfer to conference 0x{0}", Convert.ToString(replyPending, 16));
                            }
                        }
                    }
                }
                else
                {
                    Log("AddToConference:  No active call");
                }
            }
            return success;
        } 
        public void hold()
        {
            try
            {
                // Holds only the active call. With none, nothing happens.
                if (m_activeCall != null)
                {
                    Log("Hold {0}", (object)m_activeCall);
                    MimeVio.ICall call = FindTapiCall(m_activeCall.Handle);
                    if (call != null)
                    {
                        call.hold();
                    }
                }
            }
            catch (Exception ex) { Log("Hold Error: {0}", ex.Message); }
        }
        public void hold(int callHandle)
        {
            try
            {
                ElriNia.CallDescriptor call = FindCall(callHandle);
                if (call != null)
                {
                    Log("Hold {0}", call);
                    MimeVio.ICall ctiCall = FindTapiCall(callHandle);
                    if (ctiCall != null)
                    {
                        ctiCall.hold();
                    }
                }
            }
            catch (Exception ex) { Log("Hold Error: {0}", ex.Message); }
        }
        public void unhold()
        {
            try
            {
                // Takes the first call in m_calls order whose state is exactly Hold. Pending-hold
                // and park-hold calls are skipped.
                foreach (ElriNia.CallDescriptor call in m_calls)
                {
                    if (call.State == ElriNia.CallStates.Hold)
                    {
                        this.unhold(call.Handle);
                        break;
                    }
                }
            }
            catch (Exception ex) { Log("Unhold Error: {0}", ex.Message); }
        }
        public void unhold(int callHandle)
        {
            try
            {
                // Only the call object is needed here. The descriptor lookup feeds the log and may
                // be null.
                MimeVio.ICall ctiCall = FindTapiCall(callHandle);
                if (ctiCall != null)
                {
                    ElriNia.CallDescriptor call = FindCall(callHandle);
                    Log("Unhold call {0}", call);
                    ctiCall.unhold();
                }
            }
            catch (Exception ex) { Log("Unhold Error: {0}", ex.Message); }
        }
        public void blindTransfer(string dest) { blindTransfer(dest, true); }
        public void blindTransfer(string dest, bool translate)
        {
            try
            {
                if (m_activeCall != null)
                {
                    Log("BlindTransfer {0} to {1}", m_activeCall, dest);
                    MimeVio.ICall ctiCall = FindTapiCall(m_activeCall.Handle);
                    if (ctiCall != null)
                    {
                        if (translate)
                            dest = translateNumber(dest);
                        // A negative return goes straight to reply(), which logs it, stores it in
                        // replyPending and may publish a CallReply. A positive ID waits up to 1 s
                        // for the switch's reply.
                        int reqId = ctiCall.blindTransfer(dest, 0);
                        replyPending = reqId;
                        if (reqId < 0)
                        {
                            MimeVio.LineErrReturn er = (MimeVio.LineErrReturn)reqId;
                            Log("BlindTransfer Failed: 0x{0}/{1}", Convert.ToString(reqId, 16), er);
                            reply(ctiCall, reqId);
                        }
                        else
                            WaitForReply();
                    }
                }
            }
            catch (Exception ex) { Log("BlindTransfer Error: {0}", ex.Message); }
        }
        /// <summary>
        /// An empty or null destination parks at any free orbit. Otherwise the named orbit is used.
        /// parker marks the call, so reply() finishes the park linkage.
        /// </summary>
        public void park(string dest)
        {
            try
            {
                if (m_activeCall != null)
                {
                    Log("Park call {0} at {1}", m_activeCall, dest);
                    MimeVio.ICall ctiCall = FindTapiCall(m_activeCall.Handle);
                    if (ctiCall != null)
                    {
                        int parkMode = (int)CommonTapi.ParkModes.LINEPARKMODE_NONDIRECTED;
                        if (dest != null && dest.Length > 0)
                            parkMode = (int)CommonTapi.ParkModes.LINEPARKMODE_DIRECTED;
                        // park returns a request ID. The orbit the switch chose comes back later
                        // in the call's ParkLocation, which reply() parses.
                        int rc = ctiCall.park(parkMode, dest);
                        if (rc > 0)
                        {
                            replyPending = rc;
                            parker = ctiCall;
                            // Gives reply() up to 1 s to build the park linkage before park
                            // returns.
                            WaitForReply();
                        }
                        else
                        {
                            MimeVio.LineErrReturn er = (MimeVio.LineErrReturn)rc;
                            Log("CiscoDevice.Park:  Unable to park call " + er.ToString());
                        }
                    }
                }
            }
            catch (Exception ex) { Log("Park Error: {0}", ex.Message); }
        }
        public ElriNia.CallDescriptor page(string dest) { throw new Exception("The method or operation is not implemented."); }
        public ElriNia.CallDescriptor page(ElriNia.PagingType pageType, string dest) { throw new Exception("The method or operation is not implemented."); }
        public int unpark(string dest)
        {
            int rc = 0;
            try
            {
                Log("Unpark from orbit {0}", dest);
                // Returns the line request's result as it is, or 0 when the call throws.
                rc = m_line.unpark(dest);
            }
            catch (Exception ex) { Log("Unpark Error: {0}", ex.Message); }
            return rc;
        }
        public int pickup(ElriNia.FeatureCodes code, string dest)
        {
            int rc = 0;
            try
            {
                Log("Pickup call on {0}", dest);
                // Picks up at dest with an empty group string. Returns the line's raw result, or 0
                // when the call throws.
                rc = m_line.pickup(dest, String.Empty);
            }
            catch (Exception ex) { Log("Pickup Error: {0}", ex.Message); }
            return rc;
        }
        public ElriNia.CallDescriptor bargeIn(string dest, bool trunk) { throw new Exception("The method or operation is not implemented."); }
        public bool SwitchVoiceSignaling(int callHandle) { throw new Exception("The method or operation is not implemented."); }
        public bool VoiceOver(int callHandle) { throw new Exception("The method or operation is not implemented."); }
        public bool VoiceOver(string dest) { throw new Exception("The method or operation is not implemented."); }
        public void AutoCallback(int callHandle) { throw new Exception("The method or operation is not implemented."); }
        public void AutoRedial(int callHandle) { throw new Exception("The method or operation is not implemented."); }
        public void CallbackRequest(int callHandle) { throw new Exception("The method or operation is not implemented."); }
        public void CampOn(string dest) { throw new Exception("The method or operation is not implemented."); }
        public void CampOn(int callHandle) { throw new Exception("The method or operation is not implemented."); }
        public void Redirect(int callHandle, string dest)
        {
            try
            {
                // Works on any tracked handle, not only the active call. A negative result goes
                // through reply() like a failed blind transfer.
                ElriNia.CallDescriptor call = FindCall(callHandle);
                if (call != null)
                {
                    Log("Redirect {0} to {1}", call, dest);
                    MimeVio.ICall ctiCall = FindTapiCall(callHandle);
                    if (ctiCall != null)
                    {
                        int reqId = ctiCall.redirect(dest, 0);
                        replyPending = reqId;
                        if (reqId < 0)
                        {
                            MimeVio.LineErrReturn er = (MimeVio.LineErrReturn)reqId;
                            Log("Redirect Failed: 0x{0}/{1}", Convert.ToString(reqId, 16), er);
                            reply(ctiCall, reqId);
                        }
                        else
                            WaitForReply();
                    }
                }
            }
            catch (Exception ex) { Log("Redirect Error: {0}", ex.Message); }
        }
        public void LastNumberRedial() { throw new Exception("The method or operation is not implemented."); }
        public void KeyPress(ElriNia.ButtonIds button) { throw new Exception("The method or operation is not implemented."); }
        /// <summary>
        /// Out-of-range indexes return null and do not throw.
        /// </summary>
        public ElriNia.CallDescriptor GetCallAt(int idx)
        {
            // Indexes m_calls directly, so hidden calls count toward the index.
            if (idx >= 0 && idx < m_calls.Count)
                return m_calls[idx];
            return null;
        }
        public void refreshLamps() { throw new Exception("The method or operation is not implemented."); }
        public bool hasVoiceMail() { return false; }
        public int voiceMailTransfer(int callHandle, string mailBox) { throw new Exception("The method or operation is not implemented."); }
        public int voiceMailTransfer(string mailBox) { throw new Exception("The method or operation is not implemented."); }
        public int transferVoiceMail() { throw new Exception("The method or operation is not implemented."); }
        public void CheckVoiceMail() { throw new Exception("The method or operation is not implemented."); }

        /// <summary>
        /// Returns null instead of a copy when the current user may block details and has chosen
        /// to, so BLF monitors get the state without call data.
        /// </summary>
        private ElriNia.CallDescriptor CloneDescriptor(ElriNia.CallDescriptor original)
        {
            ElriNia.CallDescriptor clone = original.Clone() as ElriNia.CallDescriptor;
            // Both flags must be set: CanBlockDetails grants the right, and BlockBlfDetails turns
            // it on.
            if (m_curUser != null && m_curUser.CanBlockDetails && m_curUser.BlockBlfDetails)
                clone = null;
            return clone;
        }

        public ElriNia.CallDescriptor voiceMailDial(string mailBox) { throw new Exception("The method or operation is not implemented."); }
        public void setupLineConfig() { throw new Exception("The method or operation is not implemented."); }

        public bool forwardAllCalls(string dest) { return setForward(dest, ForwardModes.AllCalls); }
        /// <summary>
        /// Mode values above 0x8000 fall back to all-calls forwarding. Success always sets the
        /// all-buttons forward state, even when the destination is empty.
        /// </summary>
        public bool setForward(string dest, ForwardModes mode)
        {          
            bool rc = false;
            try
            {
                Log("SetForward Mode {0} to {1}", mode, dest);
                int fmode = (int)mode;
                if ((int)mode > 0x8000)
                {
                    Log(true, "setForward:  Convert unsupported mode to Unconditional");
                    fmode = (int)ForwardModes.AllCalls;
                }
                int raw = m_line.setForward(dest, fmode);
                // A positive result is a request ID. No reply is awaited, and the forward state is
                // set at once.
                rc = raw > 0;
                if (!rc)
                {
                    Log(true, "setForward failed: 0x" + Convert.ToString(raw, 16));
                }
                else
                {
                    m_fwdState = ElriNia.ForwardStates.AllButtons;
                    // UpdateFeatureMask then reports Forwarded whenever the device is idle.
                    UpdateFeatureMask(true);
                }
            }
            catch (Exception ex) { Log("ForwardAllCall Error: {0}", ex.Message); }
            return rc;
        }
        public bool cancelForward(ElriNia.ForwardModes mode) { return forwardCancel(); }
        public bool forwardCancel()
        {
            bool rc = false;
            try
            {
                Log("CancelForward");
                // Reports success without sending anything to the line, so m_fwdState keeps its
                // value until CheckDndForward re-reads the switch.
                rc = true;
            }
            catch (Exception ex) { Log("CancelForward Error: {0}", ex.Message); }
            return rc;
        }
        /// <summary>
        /// DND is all-calls forwarding with an empty destination. Disabling goes through
        /// forwardCancel, which sends nothing to the line.
        /// </summary>
        public bool DoNotDisturb(ElriNia.DndTypes mode)
        {
            bool ok = false;
            if (mode == ElriNia.DndTypes.Disable)
            {
                ok = cancelForward(ForwardModes.AllCalls);
            }
            else
            {
                ok = this.setForward(String.Empty, ForwardModes.AllCalls);
            }

            return ok;
        }
        public void CustomMessage(int num, DateTime back) { throw new Exception("The method or operation is not implemented."); }
        public void CustomMessage(int num, string data) { throw new Exception("The method or operation is not implemented."); }
        public void CancelMessage() { throw new Exception("The method or operation is not implemented."); }
        public bool ToggleBackgroundMusic() { throw new Exception("The method or operation is not implemented."); }
        public int ProgramSpeedDial(int loc, string dest, string label) { throw new Exception("The method or operation is not implemented."); }
        public ElriNia.SpeedDial GetSpeedDial(int loc) { throw new Exception("The method or operation is not implemented."); }
        public int ProgramOneTouch(int loc, string dest, bool isLineKey) { throw new Exception("The method or operation is not implemented."); }
        public void SetNightService(string password, ElriNia.NightServiceModes mode) { throw new Exception("The method or operation is not implemented."); }
        public ElriNia.NightServiceModes toggleNightMode() { throw new Exception("The method or operation is not implemented."); }
        /// <summary>
        /// Translation is keyed to the line's device ID, so m_line must be open.
        /// </summary>
        public string translateNumber(string number) { return CtiManager.TranslateNumber(number, m_line.DeviceID); }
        public string getDisplayableNumber(string number) { return CtiManager.formatPhoneNumber(number, false); }
        public string checkButtons() { throw new Exception("The method or operation is not implemented."); }

        /// <summary>
        /// Rebuilds m_fwdState from the switch's forward list on address 0 and maps it onto the
        /// device state.
        /// </summary>
        internal virtual void CheckDndForward()
        {
            MimeVio.ILineAddressStatus status = m_line.getAddressStatus(0);
            ElriNia.ForwardStates orig = m_fwdState;
            ForwardModes mode = ForwardModes.AllCalls;
            // A null status, or a DIALOGIC_SCCP device, leaves m_fwdState exactly as it was.
            if (status != null && m_desc.DeviceType != DeviceTypes.DIALOGIC_SCCP)
            {
                Log("CheckDndForward");
                // Reset to Normal before the scan, so entries removed on the switch also clear the
                // state.
                m_fwdState = ElriNia.ForwardStates.Normal;
                if (status.ForwardNumEntries > 0)
                {
                    MimeVio.ILineForward forward = null;
                    string immed = null;
                    string busyDest = null;
                    string intDest = null;
                    for (int c = 0; c < status.ForwardNumEntries; c++)
                    {
                        forward = status.GetForwardEntry(c);
                        if (forward != null)
                        {
                            string addr = forward.DestAddress;
                            // The raw forward mode is cast to ElriNia.ForwardModes, so the two
                            // enums must share numeric values.
                            mode = (ElriNia.ForwardModes)forward.ForwardMode;
                            if (mode == ElriNia.ForwardModes.AllCalls)
                            {
                                // An all-calls forward with an empty destination means DND, and
                                // ends the scan.
                                if (String.IsNullOrEmpty(addr))
                                {
                                    Log("Set DND");
                                    m_fwdState = ElriNia.ForwardStates.Dnd;
                                    break;
                                }
                                else
                                {
                                    // A later all-calls entry overwrites immed, so the last
                                    // non-empty destination is the one compared below.
                                    immed = addr;
                                    Log("Forward Immediate is set to " + addr);
                                    m_fwdState = ElriNia.ForwardStates.AllButtons;
                                }
                            }
                            else
                            {
                                Log("Forward Mode = " + mode);
                                if (mode == ElriNia.ForwardModes.ForwardBusy)
                                {
                                    busyDest = addr;
                                }
                                else if (mode == ForwardModes.ForwardInternal)
                                {
                                    intDest = addr;
                                }
                            }
                        }
                    }
                    // An all-calls forward combined with matching busy and internal destinations
                    // also counts as DND. The immediate target must equal the busy target and be
                    // the internal target written twice. For example, internal "40" with immediate
                    // and busy "4040" gives DND.
                    if (immed != null && busyDest != null && intDest != null
                        && busyDest.Equals(immed) && immed.StartsWith(intDest)
                        && immed.EndsWith(intDest) && immed.Length == intDest.Length * 2)
                    {
                        m_fwdState = ElriNia.ForwardStates.Dnd;
                    }
                }
            }
            // The log records every change, even when the device state below is left alone.
            if (orig != m_fwdState)
                Log("Change Forward State from " + orig + " to " + m_fwdState);
            // Busy and silent-monitor states take priority, so a forward change does not overwrite
            // them. The forward state is shown once the device goes idle again through
            // UpdateFeatureMask.
            if (m_desc.CurrentState != DeviceStates.Busy && m_desc.CurrentState != DeviceStates.SilentMon)
            {
                DeviceStates previous = m_desc.CurrentState;
                if (m_fwdState == ElriNia.ForwardStates.AllButtons)
                    m_desc.CurrentState = DeviceStates.Forwarded;
                else if (m_fwdState == ElriNia.ForwardStates.Dnd)
                    m_desc.CurrentState = DeviceStates.Dnd;
                else
                    m_desc.CurrentState = DeviceStates.Idle;
                // An event is queued only on a real change. AddMonitor and UpdateFeatureMask send
                // the current state in the other cases.
                if (previous != m_desc.CurrentState)
                {
                    QueueEvent(new DevEventArgs(this, DevEventType.DeviceState, 
                        new DeviceChangeArgs(m_desc.ID, m_desc.CurrentState, String.Empty, m_desc.CurrentCall)));
                }
            }
        }
        public bool UpdateButtonDefinitions() { throw new Exception("The method or operation is not implemented."); }


        public virtual void AddMonitor(UdpEventSource mon)
        {
            // A monitor is added once. A new one immediately gets a DeviceState event, which
            // QueueEvent routes to m_blfMonitors.
            if (!m_monitors.Contains(mon))
            {
                m_monitors.Add(mon);
                string msg = String.Empty;
                // The message carries the current call's text only while the device is not idle.
                if (m_curCall != null && m_desc.CurrentState != DeviceStates.Idle)
                    msg = m_curCall.ToString();
                QueueEvent(new DevEventArgs(this, DevEventType.DeviceState, 
                    new DeviceChangeArgs(m_desc.ID, m_desc.CurrentState, msg, m_desc.CurrentCall)));
            }

        }
        public virtual void RemoveMonitor(UdpEventSource mon)
        {
            if (m_monitors.Contains(mon))
            {
                m_monitors.Remove(mon);
            }
        }

        #region BlfHandler
        public virtual void AddBlfMonitor(UdpEventSource mon)
        {
            // A new BLF monitor gets the present state at once, so it does not have to wait for
            // the next change.
            if (!m_blfMonitors.Contains(mon))
            {
                m_blfMonitors.Add(mon);
                string msg = String.Empty;
                if (m_curCall != null && m_desc.CurrentState != DeviceStates.Idle)
                    msg = m_curCall.ToString();
                QueueEvent(new DevEventArgs(this, DevEventType.DeviceState, 
                    new DeviceChangeArgs(m_desc.ID, m_desc.CurrentState, msg, m_desc.CurrentCall)));
            }
        }
        public virtual void RemoveBlfMonitor(UdpEventSource mon)
        {
            if (m_blfMonitors.Contains(mon))
            {
                m_blfMonitors.Remove(mon);
            }
        }
        #endregion BlfHandler

        /// <summary>
        /// Licensing always reports LicenseMode.None here, and releasing reports false.
        /// </summary>
        public ElriNia.LicenseMode AcquiredLicense { get { return ElriNia.LicenseMode.None; } }
        public LicenseMode CheckLicenses() { return LicenseMode.None; }
        public LicenseMode AcquireLicenses(bool ctiMode, LicenseMode requested) { return LicenseMode.None; }
        public bool ReleaseLicenses() { return false; }
        public bool SetUseHeadset(bool headset) { return false; }
        #endregion
        /// <summary>
        /// The phone is closed before the line, as in Close. m_open is cleared even when closing
        /// throws.
        /// </summary>
        internal void Shutdown()
        {

            // Raised for the length of the close and lowered at the end, even after an error.
            shuttingDown = true;
            try
            {
                Log("CiscoDevice.Shutdown");
                if (m_phone != null)
                {
                    tapiPhone.phoneClose(m_phone);
                    m_phone = null;
                }
                if (m_line != null)
                {
                    tapiLine.lineClose(m_line);
                    m_line = null;
                }
                foreach (MimeVio.ILine apLine in m_additionalLines)
                    tapiLine.lineClose(apLine);
                m_additionalLines.Clear();
                // Forces a garbage collection once the handles are closed.
                System.GC.Collect();
            }
            catch (Exception ex) { Log("Shutdown Error: {0}", ex.Message); }
            m_open = false;
            shuttingDown = false;
        }

        /// <summary>
        /// Retries every 30 s. While the line exists it probes the address status up to 6 times.
        /// After that, or with no line, it closes and reopens the device until Open returns 0.
        /// </summary>
        private void ReInitialize(object state)
        {
            int rc = -1;
            // retries counts down from 5. Once it reaches -1, every later round takes the reopen
            // branch.
            int retries = 5;
            while (rc != 0)
            {
                try
                {
                    // Every attempt starts after a 30 s sleep, the first one included.
                    System.Threading.Thread.Sleep(30000);
                }
                catch (Exception ex)
                {
                    Log("Re-Initialize TAPI Exception: " + ex.Message);
                }
                if (retries >= 0 && m_line != null)
                {
                    // A non-null address status is taken as proof that the line still answers.
                    MimeVio.ILineAddressStatus status = m_line.getAddressStatus(0);
                    if (status != null)
                    {
                        rc = 0;
                        Log("Recovered from refresh OK");
                    }
                    else
                        Log("Not recovered from refresh");
                    retries--;
                }
                else
                {
                    // Shutdown clears m_line, and a failed Open leaves it null. Each later round
                    // therefore reopens again, until Open returns 0 and ends the loop.
                    Shutdown();
                    rc = Open();
                    Log("Tapi re-init return: " + rc);
                }
            }
            riw = null;
        }
        
        /// <summary>
        /// Runs on a pool thread and accepts an offering call on a CTI port after 100 ms, unless
        /// the call has left Offering by then.
        /// </summary>
        internal void AcceptProc(Object state)
        {
            // This thread is fired off when we have an offering call on a port.  If the port
            // is in isCtiPort mode, then we auto-accept the call.
            try
            {
                System.Threading.Thread.Sleep(100);
                // state is the offering call queued by callStateChange.
                MimeVio.ICall call = state as MimeVio.ICall;
                if (call.State == ElriNia.CallStates.Offering)
                {
                    if (CtiManager.verbose)
                    {
                        Log("CiscoDevice.AcceptProc:  Accept call {0}", call.Descriptor);
                    }
                    // accept returns a request ID, or a negative error that is logged as a
                    // LineErrReturn. A failure is not retried.
                    int rc = call.accept();
                    if (rc < 0)
                    {
                        MimeVio.LineErrReturn er = (MimeVio.LineErrReturn)rc;
                        Log(String.Format("AcceptProc:  Accept Failed 0x{0}/{1}",
                            Convert.ToString(rc, 16), er));
                    }
                }
            }
            catch (Exception ex) { Log("AcceptProc:  Accept failed: {0}", ex.Message); }
        }
        internal void CheckCallerID(Object state)
        {
            // Replays a caller-ID info change for the call. It runs as a WaitCallback, so state
            // carries the call.
            MimeVio.ICall call = state as MimeVio.ICall;
            callInfoChange(call, (int)TapiProvider.LINECALLINFOSTATE_CALLERID);
        }
        internal ElriNia.CallDescriptor FindCall(int handle)
        {
            ElriNia.CallDescriptor call = null;
            // A linear search by handle that returns the first match.
            foreach (ElriNia.CallDescriptor test in m_calls)
            {
                if (test.Handle == handle)
                {
                    call = test;
                    break;
                }
            }
            return call;
        }
        internal ElriNia.CallDescriptor AddCall(int handle)
        {
            // Adds a descriptor with only its handle set. Duplicates are not checked here.
            ElriNia.CallDescriptor call = new ElriNia.CallDescriptor();
            call.Handle = handle;
            m_calls.Add(call);
            return call;
        }
        /// <summary>
        /// Returns the descriptor for the call and makes sure both lists hold it. A call without a
        /// descriptor gets a new one filled from the call's own fields.
        /// </summary>
        internal ElriNia.CallDescriptor FindOrAddCall(MimeVio.ICall call)
        {
            // The call's handle is converted to int for the lookup.
            int handle = Convert.ToInt32(call.CallHandle);
            ElriNia.CallDescriptor desc = FindCall(handle);
            if (desc == null)
            {
                // A call that already carries a descriptor keeps it, and the descriptor is added
                // to m_calls if it is missing.
                desc = call.Descriptor;
                if (desc == null)
                {
                    // Create trunk call
                    desc = AddCall(handle);
                    desc.CalledID = call.CalledID;
                    desc.CalledName = call.CalledName;
                    desc.CallerID = call.CallerID;
                    desc.CallerName = call.CallerName;
                    int address = call.Address;
                    desc.Address = address;
                    // Outbound comes from the origin bit mask, so any call whose origin includes
                    // the outbound bit counts as outbound.
                    desc.Outbound = ((call.Origin & TapiProvider.LINECALLORIGIN_OUTBOUND) != 0);
                    call.Descriptor = desc;
                }
                else if (m_calls.Contains(desc) == false)
                {
                    m_calls.Add(desc);
                }

            }
            // m_tapiCalls is kept separately, because FindTapiCall searches only that list, and
            // commands on a call fail silently when it is missing.
            if (!m_tapiCalls.Contains(call))
            {
                m_tapiCalls.Add(call);
            }

            return desc;
        }
        internal void removeCall(MimeVio.ICall call)
        {
            DeleteCall(call.Descriptor);
        }
        /// <summary>
        /// Removes the call from both lists, gives back its handle, and clears every role field
        /// that refers to it. It then recomputes the current call and publishes CallRemove. The
        /// order matters: the role fields are cleared before UpdateFeatureMask reads them.
        /// </summary>
        public void DeleteCall(ElriNia.CallDescriptor call)
        {
            try
            {
                Log(String.Format("DeleteCall {0}", call));
                // Removed first, so the current-call search below no longer sees this call.
                m_calls.Remove(call);
                MimeVio.ICall tapiCall = FindTapiCall(call.Handle);
                if (tapiCall != null)
                {
                    m_tapiCalls.Remove(tapiCall);

                    // Gives the call handle back to the API. A failure is logged and the rest of
                    // the cleanup still runs.
                    int rc = tapiCall.deallocate();
                    if (rc < 0)
                    {
                        MimeVio.LineErrReturn er = (MimeVio.LineErrReturn)rc;
                        Log(String.Format("CiscoDevice.DeleteCall: Error deallocating call {0} -- {1}",
                            call, er), true);
                    }  
                    tapiCall = null;
                    tapiCall = null;
                }
                // Equals against a null role field is false, so roles already cleared are skipped.
                if (call.Equals(m_consultCall))
                {

                    m_consultCall = null;
                }
                if (call.Equals(campCall))
                {

                    campCall = null;
                }
                if (call.Equals(m_confCall))
                {
                    Log("DeleteCall:  Removing Conference call {0}", call);
                    m_confCall = null;
                    // Children of a removed conference lose their child flag, so they count as
                    // normal calls again.
                    for (int c = 0; c < call.ChildCallCount; c++)
                    {
                        // Each child handle is looked up in m_calls. Children no longer tracked
                        // are skipped.
                        CallDescriptor child = m_calls.Find(call.GetChildHandleAt(c));
                        if (child != null)
                        {
                            Log("Reset child flag for call {0}", child.ToString());
                            child.IsChildCall = false;
                        }
                    }
                    call.RemoveAllChildren();
                }
                // A member of a conference that still exists is taken out of its child list.
                if (call.IsChildCall && m_confCall != null)
                {
                    Log(String.Format("Remove call {0} from Conference", call.ToString()));
                    m_confCall.RemoveChild(call.Handle);
                    Log(String.Format("Conference Child Count = {0}", m_confCall.ChildCallCount));
                    // Removing the last child also removes the conference call itself, along with
                    // its handle and role fields.
                    if (m_confCall.ChildCallCount == 0)
                    {
                        Log("Remove Conference call");
                        m_calls.Remove(m_confCall);
                        tapiCall = FindTapiCall(m_confCall.Handle);
                        if (tapiCall != null)
                        {
                            m_tapiCalls.Remove(tapiCall);
                            int rc = tapiCall.deallocate();
                            if (rc < 0)
                            {
                                MimeVio.LineErrReturn er = (MimeVio.LineErrReturn)rc;
                                Log(String.Format("CiscoDevice.DeleteCall: Error deallocating call {0} -- {1}",
                                    call, er), true);
                            }  
                            tapiCall = null;
                        }
                        // The conference descriptor is compared by reference with the active and
                        // current calls before it is cleared.
                        if (m_confCall == m_activeCall)
                            m_activeCall = null;
                        if (m_confCall == m_curCall)
                            m_curCall = null;
                        // The conference gets its own CallRemove event, queued before the one for
                        // the call being deleted.
                        QueueEvent(new DevEventArgs(this, DevEventType.CallRemove, m_confCall.Handle));
                        m_confCall = null;
                    }
                }
                if (call.Equals(m_activeCall))
                {
                    m_activeCall = null;
                }
                if (call.Equals(pageCall))
                {
                    // A page call is hidden as well as released from its role.
                    call.IsHidden = true;
                    pageCall = null;
                }
                if (call.Equals(m_curCall))
                {
                    // The active call becomes current first. Failing that, the first visible call
                    // that is not held, with Connected ones also made active. If every call is
                    // held, the current call stays null.
                    m_curCall = m_activeCall;
                    // Only when the active call is gone too is the list searched, with the first
                    // visible unheld call taking the place.
                    if (m_activeCall == null)
                    {
                        Log("Attempting to set current call");
                        for (int c = 0; c < m_calls.Count; c++)
                        {
                            if (!m_calls[c].IsHidden && m_calls[c].State != ElriNia.CallStates.Hold &&
                                m_calls[c].State != ElriNia.CallStates.HoldPendTransfer)
                            {
                                if (m_curCall == null)
                                    m_curCall = m_calls[c];
                                if (m_calls[c].State == ElriNia.CallStates.Connected)
                                {
                                    m_activeCall = m_calls[c];
                                    m_curCall = m_activeCall;
                                }
                                break;
                            }
                        }
                    }
                }
                // Ending the transfer leaves the consult call as an ordinary call, and it is sent
                // again so clients drop its consult marking.
                if (call.Equals(m_xferCall))
                {
                    Log("CygnusDevice.DeleteCall:  Clear Transfer call {0}", m_xferCall);
                    m_xferCall = null;
                    if (m_consultCall != null)
                    {
                        m_consultCall.IsConsultCall = false;
                        if (m_calls.Contains(m_consultCall))
                            QueueEvent(new DevEventArgs(this, DevEventType.CallState, m_consultCall));
                        m_consultCall = null;
                    }
                }
                // If the call removed was the current call when this event began, the current call
                // is recomputed. A changed state found by refreshing the new current call is
                // replayed through callStateChange.
                if (call.Equals(saveCurrent))
                {
                    // Uses the current call from before this event, because m_curCall may already
                    // have been changed by callStateChange.
                    m_curCall = m_activeCall;
                    if (m_activeCall == null)
                    {
                        Log("Attempting to set current call");
                        for (int c = 0; c < m_calls.Count; c++)
                        {
                            // Each call in turn is tried as current. Hidden and held ones reset it
                            // to null, and the loop stops at the first candidate whose call object
                            // is found.
                            m_curCall = m_calls[c];

                            if (!m_curCall.IsHidden)
                            {
                                if (m_curCall.State != ElriNia.CallStates.Hold &&
                                    m_curCall.State != ElriNia.CallStates.HoldPendTransfer &&
                                    m_curCall.State != ElriNia.CallStates.ParkHold)
                                {
                                    ElriNia.CallStates prev = m_curCall.State;
                                    MimeVio.ICall ctiCall = FindTapiCall(m_curCall.Handle);
                                    if (ctiCall != null)
                                    {
                                        ((CCall)ctiCall).RefreshState();
                                        if (prev == ctiCall.State)
                                            break;
                                        else
                                        {
                                            callStateChange(ctiCall, ctiCall.State, 0, 0);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    m_curCall = null;
                                }
                            }
                            else
                                m_curCall = null;
                        }
                    }
                }
                // When the parked call on this orbit device goes away, the originator's call is
                // sent to DevSpecific, which ends it as Idle, unless that call is connected again.
                if (call.Equals(m_localParkCall))
                {
                    // The linkage is ended on this orbit device only. The originator keeps its own
                    // fields.
                    m_localParkCall = null;
                    if (m_parkOriginator != null && m_parkOrigCall != null)
                    {
                        Log(true, String.Format("CiscoDevice.removeCall:  Remove park linkage call {0} for {1}",
                            m_parkOrigCall, m_parkOriginator.Descriptor.Number));
                        if (m_parkOrigCall.State != ElriNia.CallStates.Connected)
                        {
                            m_parkOrigCall.State = ElriNia.CallStates.DevSpecific;
                            m_parkOriginator.callStateChange(m_parkOrigCall, ElriNia.CallStates.DevSpecific, 0, 0);
                        }
                        m_parkOrigCall = null;
                        m_parkOriginator = null;
                        m_localParkCall = null;
                    }
                }
                // Runs after every role field is settled. CallRemove is then queued, and the TSP
                // hook receives the removed descriptor last.
                UpdateFeatureMask(true);
                QueueEvent(new DevEventArgs(this, DevEventType.CallRemove, call.Handle));
                if (OnTspCallState != null)
                    OnTspCallState(call);
            }
            catch (Exception ex) { Log("DeleteCall Error: {0}", ex.Message); }
        }
        /// <summary>
        /// Returns another tracked call on the same trunk, ignoring the given handle. A trunk of
        /// zero or below never matches.
        /// </summary>
        internal virtual MimeVio.ICall FindDuplicateCall(int trunk, int ignoreHandle)
        {
            if (trunk > 0)
            {
                for (int c = 0; c < m_tapiCalls.Count; c++)
                {
                    MimeVio.ICall call = m_tapiCalls[c];
                    // Compares trunk numbers only, so two calls on one trunk are treated as
                    // duplicates whatever their states.
                    if (call.Trunk == trunk && call.CallHandle != ignoreHandle)
                    {
                        return call;
                    }
                }
            }
            return null;
        }
        internal ElriNia.CallDescriptor FindOfferingCall()
        {
            ElriNia.CallDescriptor offer = null;
            // The first Offering call in list order, hidden or not.
            foreach (ElriNia.CallDescriptor c in m_calls)
            {
                if (c.State == ElriNia.CallStates.Offering)
                {
                    offer = c;
                    break;
                }
            }
            return offer;
        }
        internal void AddTapiCall(MimeVio.ICall call)
        {
            // Adds only the call object, not a descriptor.
            if (!m_tapiCalls.Contains(call))
                m_tapiCalls.Add(call);
        }
        internal MimeVio.ICall FindTapiCall(int handle)
        {
            MimeVio.ICall call = null;
            // A linear search of m_tapiCalls by handle.
            for (int c = 0; c < m_tapiCalls.Count; c++)
            {
                if (m_tapiCalls[c].CallHandle == handle)
                {
                    call = m_tapiCalls[c];
                    break;
                }
            }
            return call;
        }
        internal bool ForceLogging { get { return m_force; } set { m_force = value; } }
        internal void Log(bool force, string msg)
        {
            // force bypasses the IsOpen check. Otherwise messages from a closed device are
            // dropped.
            if (force || IsOpen)
            {
                LogUtil.Log("{0} {1}", m_desc.Name, msg);
            }
        }
        internal void Log(string msg)
        {
            // verbose or ForceLogging makes an ordinary message behave like a forced one.
            bool force = CtiManager.verbose || ForceLogging;
            this.Log(force, msg);
        }
        internal void Log(string msg, object arg)
        {
            // Formats with String.Format, so msg uses {0} style placeholders.
            Log(String.Format(msg, arg));
        }
        internal void Log(string msg, object arg0, object arg1)
        {
            Log(String.Format(msg, arg0, arg1));
        }

        internal void SendDeviceStatus(object state)
        {
            try
            {
                // The list is iterated over a copy because entries are removed inside the loop.
                foreach (MimeVio.ICall call in m_tapiCalls.ToArray())
                {
                    // Looks up by the descriptor's handle. A call object whose descriptor is not
                    // in m_calls is treated as left over.
                    ElriNia.CallDescriptor desc = FindCall(call.Descriptor.Handle);
                    if (desc == null)
                    {
                        Log("CiscoDevice.CheckStatus: No descriptor found for call {0}", call.Descriptor);
                        // A call whose handle has no descriptor is dropped from the list and
                        // deallocated. Idle calls go through the normal removal path so events are
                        // sent.
                        m_tapiCalls.Remove(call);
                        call.deallocate();
                    }
                    else if (call.State == ElriNia.CallStates.Idle)
                    {
                        // Idle calls with a descriptor go through removeCall, which also
                        // deallocates them and queues CallRemove.
                        removeCall(call);
                        
                    }
                }
            }
            catch (Exception ex) { Log("CiscoDevice.CheckStatus Error: {0}", ex.Message); }
        }

        #region Phone Commands
        public int SendXml(string xml)
        {
            int rc = 0;
            if (m_phone != null)
            {
                Log(true, "SendXml");
                // The phone request ID becomes phonePending and is returned, or 0 when there is no
                // phone. Nothing waits for the reply here.
                phonePending = m_phone.SendXml(xml);
                rc = phonePending;
            }
            return rc;
        }
        #endregion

        #region Cisco Specific Methods
        /// <summary>
        /// Rebuilds the feature bitmask and the device state from the call lists, and publishes a
        /// DeviceState event when the state changes or forceEvent is set. Callers must update
        /// m_curCall, m_activeCall and the call lists before calling this.
        /// </summary>
        internal void UpdateFeatureMask(bool forceEvent)
        {
            try
            {
                bool hasCurCall = false;
                bool seize = true;      // seize means only a single trunk call and no conf/consult going
                bool isRingback = false;
                bool isBusy = false;
                bool push = true;       // push means Conference is OK
                bool isIdle = true;
                bool isCampOn = false;
                ElriNia.DeviceStates newState = m_desc.CurrentState;
                int unk = 0;
                // One pass counts held calls toward MAX_HOLD and notes any ringing-back call in
                // the whole list, not only the current one.
                for (int c = 0; c < m_calls.Count; c++)
                {
                    ElriNia.CallDescriptor test = m_calls[c];
                    if (test.State == ElriNia.CallStates.HoldPendTransfer || test.State == ElriNia.CallStates.HoldPendConference ||
                        test.State == ElriNia.CallStates.Hold)
                    {
                        // Only plain held calls count toward the hold limit. Trunk, child and
                        // conference calls are left out.
                        if (test.Trunk <= 0 && !test.IsChildCall && !test.IsConferenceCall)
                            unk++;
                    }
                    else if (test.State == ElriNia.CallStates.RingBack || test.State == ElriNia.CallStates.Proceeding)
                        isRingback = true;
                }
                // With no current call the device is Idle and the mask takes one of two fixed
                // values. The smaller one applies past the hold limit; for example, 33 plain held
                // calls give 0x1.
                if (m_curCall == null)
                {
                    // No Current call
                    if (unk > MAX_HOLD)
                    {
                        m_FeatureMask = (ElriNia.TelephonyFeatures)0x1;
                    }
                    else
                        m_FeatureMask = (ElriNia.TelephonyFeatures)0x7041F81;
                    newState = ElriNia.DeviceStates.Idle;
                }
                else
                {
                    // Any current call starts out as Busy. The Offering and idle fallback cases
                    // below change that.
                    newState = ElriNia.DeviceStates.Busy;

                    if (m_activeCall == null)
                    {
                        ElriNia.CallStates callState = m_curCall.State;
                        if (callState == ElriNia.CallStates.Offering)
                        {
                            // Check for silent monitoring
                            if (m_curCall.Address == 0 && m_curCall.State == ElriNia.CallStates.Offering)
                                newState = ElriNia.DeviceStates.SilentMon;
                            else
                            {
                                // On other addresses an offering call keeps the present state,
                                // except that Idle also turns into SilentMon.
                                newState = m_desc.CurrentState;
                                if (newState == DeviceStates.Idle)
                                    newState = ElriNia.DeviceStates.SilentMon;
                            }
                        }

                        // Outbound progress states lead to the call-control mask below. A trunk
                        // call clears seize, and a ringing, busy or camped call clears push.
                        if (callState == ElriNia.CallStates.Busy || callState == ElriNia.CallStates.Dialing
                            || callState == ElriNia.CallStates.Dialtone || callState == ElriNia.CallStates.Proceeding
                            || callState == ElriNia.CallStates.RingBack || callState == ElriNia.CallStates.CampOn
                            || callState == ElriNia.CallStates.SpecialInfo)
                        {
                            hasCurCall = true;
                            isRingback = callState == ElriNia.CallStates.Proceeding || callState == ElriNia.CallStates.RingBack;
                            isBusy = callState == ElriNia.CallStates.Busy;
                            isCampOn = callState == ElriNia.CallStates.CampOn;
                            if (m_curCall.Trunk > 0)
                                seize = false;
                            if (isRingback || isBusy || isCampOn)
                                push = false;
                        }
                        else if (callState == ElriNia.CallStates.Disconnected || callState == ElriNia.CallStates.SpecialInfo)
                        {
                            hasCurCall = true;
                            m_FeatureMask = ElriNia.TelephonyFeatures.TPHONE_FEATURE_OFFHOOK;
                            // This returns early without the state update at the end, so no
                            // DeviceState event is sent and the device state is not changed here.
                            return;
                        }
                    }
                    else
                    {
                        // With an active call the control mask is always built, and a trunk active
                        // call clears seize.
                        hasCurCall = true;
                        // A plain active call clears isIdle and blocks conference when a
                        // conference already exists. Conference parents and children leave
                        // conference allowed.
                        if (!m_activeCall.IsConferenceCall && !m_activeCall.IsChildCall)
                        {
                            isIdle = false;
                            if (m_activeCall.Trunk <= 0 && m_confCall != null)
                                push = false;
                        }
                        if (m_activeCall.Trunk > 0)
                            seize = false;
                    }
                    if (hasCurCall)
                    {
                        // A page call, or a current call at dial tone, gets only OFFHOOK.
                        if (pageCall == null && m_curCall.State != ElriNia.CallStates.Dialtone)
                        {
                            // With push the mask starts from a fixed value; otherwise it starts
                            // from zero.
                            if (push)
                                m_FeatureMask = (TelephonyFeatures)0x4;
                            else
                                m_FeatureMask = 0;
                            // Conference features are offered only when no transfer is in
                            // progress. Both bits appear when no conference exists; only
                            // TCONF_PRESENT appears while the conference has under 31 children and
                            // there is no plain active call.
                            if (m_xferCall == null)
                            {
                                if (push)
                                {
                                    if (m_confCall == null)
                                    {
                                        m_FeatureMask |= ElriNia.TelephonyFeatures.TCONF_PRESENT;
                                        m_FeatureMask |= ElriNia.TelephonyFeatures.TCONF_PROV;
                                    }
                                    else if (m_confCall.ChildCallCount < 31)
                                    {
                                        if (isIdle)
                                            m_FeatureMask |= ElriNia.TelephonyFeatures.TCONF_PRESENT;
                                    }
                                }
                            }
                            else if (m_xferCall.State == ElriNia.CallStates.Connected || m_xferCall.State == ElriNia.CallStates.Proceeding
                                || m_xferCall.State == ElriNia.CallStates.RingBack)
                                m_FeatureMask |= ElriNia.TelephonyFeatures.TPHONE_FEATURE_STOPTRANSFER;
                            // Above the hold limit everything found so far is replaced by OFFHOOK
                            // alone. The bits below are still added afterwards.
                            if (unk > MAX_HOLD)
                            {
                                m_FeatureMask = ElriNia.TelephonyFeatures.TPHONE_FEATURE_OFFHOOK;
                            }
                            foreach (ElriNia.CallDescriptor check in m_calls)
                            {
                                if (check.State == ElriNia.CallStates.Offering)
                                {
                                    // XOR toggles ANSWER, so it can clear a bit that was already
                                    // set. Only the first offering call is checked.
                                    m_FeatureMask ^= ElriNia.TelephonyFeatures.TPHONE_FEATURE_ANSWER;
                                    if (check.Trunk >= 0)
                                        m_FeatureMask |= ElriNia.TelephonyFeatures.TPHONE_FEATURE_ANSWER_TRUNK2TRUNK;
                                    break;
                                }
                            }

                            // OFFHOOK is always set in this branch. PICKCALL is added when push
                            // holds and no call is camped on.
                            m_FeatureMask |= ElriNia.TelephonyFeatures.TPHONE_FEATURE_OFFHOOK;
                            if (!isCampOn)
                            {
                                if (push)
                                    m_FeatureMask |= ElriNia.TelephonyFeatures.TPHONE_FEATURE_PICKCALL;
                            }
                            // seize holds only when neither the current nor the active call has a
                            // trunk. Then UNHOLD is added for busy or ringing calls, and
                            // BLIND_XFER when nothing is active.
                            if (seize)
                            {
                                if (isBusy)
                                {
                                    m_FeatureMask |= ElriNia.TelephonyFeatures.TPHONE_FEATURE_UNHOLD;
                                    if (hasVoiceMail())
                                        m_FeatureMask |= ElriNia.TelephonyFeatures.TPHONE_FEATURE_XFERVOICEMAIL;
                                }
                                else if (isRingback)
                                {
                                    m_FeatureMask |= ElriNia.TelephonyFeatures.TPHONE_FEATURE_UNHOLD;
                                    if (hasVoiceMail())
                                        m_FeatureMask |= ElriNia.TelephonyFeatures.TPHONE_FEATURE_XFERVOICEMAIL;
                                }
                                if (m_activeCall == null && !isCampOn)
                                    m_FeatureMask |= ElriNia.TelephonyFeatures.TPHONE_FEATURE_BLIND_XFER;
                            }
                            else
                            {
                                bool displayAvailable = true;
                                // A display whose first 24 characters, trimmed, have ':' third
                                // from the end is treated as busy, and AVAILABLE is not offered.
                                // For example, "Line 1 12:30" is treated as busy.
                                if (m_display.Length > 24)
                                {
                                    string msg = m_display.Substring(0, 24).Trim();
                                    if (msg.Length > 3 && msg[msg.Length - 3] == ':')
                                    {
                                        displayAvailable = false;
                                    }
                                }
                                if (displayAvailable)
                                    m_FeatureMask |= ElriNia.TelephonyFeatures.TPHONE_FEATURE_AVAILABLE;

                            }
                        }
                        else
                        {
                            m_FeatureMask = ElriNia.TelephonyFeatures.TPHONE_FEATURE_OFFHOOK;
                        }

                    }
                    else if (m_curCall.State == ElriNia.CallStates.Offering || FindOfferingCall() != null)
                    {
                        // An offering call anywhere, with nothing active, gives a small fixed
                        // mask. OFFHOOK is added when something rings back, and trunk-to-trunk
                        // answer when the current call has a trunk.
                        m_FeatureMask = (TelephonyFeatures)0x2;
                        if (isRingback)
                            m_FeatureMask |= ElriNia.TelephonyFeatures.TPHONE_FEATURE_OFFHOOK;
                        if (m_curCall.Trunk > 0)
                            m_FeatureMask |= ElriNia.TelephonyFeatures.TPHONE_FEATURE_ANSWER_TRUNK2TRUNK;
                    }
                    else
                    {
                        // Any other current call, for example one in Unknown or Conferenced,
                        // leaves the device Idle with this fixed mask.
                        m_FeatureMask = (TelephonyFeatures)(0x1 | 0x100 | 0x80 | 0x200 |
                                        0x400 | 0x40000 | 0x1000 | 0x800);
                        newState = DeviceStates.Idle;
                        Log("Setting idle device with call in state " + m_curCall.State);
                    }
                    // Above the hold limit the mask is reduced again, to a fixed set when OFFHOOK
                    // is present or to the lowest bit when that bit is present.
                    if (unk > MAX_HOLD)
                    {
                        if ((m_FeatureMask & ElriNia.TelephonyFeatures.TPHONE_FEATURE_OFFHOOK) != 0)
                            m_FeatureMask = (TelephonyFeatures)0x48;
                        else if ((m_FeatureMask & (TelephonyFeatures)0x1) != 0)
                            m_FeatureMask = (TelephonyFeatures)0x1;
                    }
                }

                // When the device is idle, the forward and DND states are reported in place of
                // Idle.
                if (newState == ElriNia.DeviceStates.Idle)
                {
                    if (m_fwdState == ElriNia.ForwardStates.AllButtons)
                    {
                        Log("UpdateFeatureMask: Forcing Forward On");
                        newState = DeviceStates.Forwarded;
                    }
                    else if (m_fwdState == ElriNia.ForwardStates.Dnd)
                    {
                        newState = DeviceStates.Dnd;
                    }
                }

                // forceEvent lets callers publish even when the state is unchanged, for example
                // after a call-info update.
                if (forceEvent || newState != m_desc.CurrentState)
                {
                    // The new state is stored before the payload is built, so the Idle and Parked
                    // checks below see it.
                    m_desc.CurrentState = newState;
                    string msg = String.Empty;
                    if (m_curCall != null && m_desc.CurrentState != DeviceStates.Idle)
                    {
                        msg = m_curCall.ToString();
                        if (m_desc.CurrentState == ElriNia.DeviceStates.Parked)
                        {
                            msg = m_curCall.ParkLocation;
                            m_desc.CurrentCall = null;
                        }
                        // The clone replaces the null set for a parked device. It is also null
                        // when the user blocks details.
                        m_desc.CurrentCall = CloneDescriptor(m_curCall);
                    }
                    else
                    {
                        if (m_desc.CurrentState == ElriNia.DeviceStates.Busy)
                            Log("CaltetixDevice.UpdateFeatureMask:  Device is busy with no current call");
                        m_desc.CurrentCall = null;
                    }
                    QueueEvent(new DevEventArgs(this, DevEventType.DeviceState, 
                        new DeviceChangeArgs(m_desc.ID, m_desc.CurrentState, msg, m_desc.CurrentCall)));
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with their stack trace. The mask keeps whatever was assigned
                // before the throw, and no event is sent.
                Log("UpdateFeatureMask Exception: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        #region Events and Reply Handling

        /// <summary>
        /// Waits up to 20 × 50 ms = 1 s for reply() to bring replyPending to zero or below. It
        /// returns false on timeout, and replyPending then stays as it was.
        /// </summary>
        private bool WaitForReply()
        {
            // Returns at once when no request is outstanding, that is when replyPending is 0 or
            // negative.
            for (int c = 20; replyPending > 0 && c > 0; c--)
            {
                Thread.Sleep(50);
            }
            return (replyPending <= 0);
        }
        /// <summary>
        /// Waits up to 50 × 50 ms = 2.5 s for phoneReply to clear phonePending.
        /// </summary>
        public bool WaitPhoneReply()
        {
            for (int c = 50; phonePending > 0 && c > 0; c--)
            {
                Thread.Sleep(50);
            }
            return (phonePending <= 0);
        }

        #endregion
        #endregion
        #region CygnusDevice Methods

        /// <summary>
        /// ACD is not supported here: the agent always reports NotLoggedIn, and the commands do
        /// nothing.
        /// </summary>
        public ElriNia.AcdButtons AcdCommands { get { return ElriNia.AcdButtons.NONE; } }
        public bool AcdIsLoggedIn { get { return false; } }
        public ElriNia.AcdAgentStates AcdState { get { return AcdAgentStates.NotLoggedIn; } }
        public void AcdLogin(string id, string aic) { }
        public void AcdLogout() { }
        public void AcdSetAgentState(AcdAgentStates state) { }
        public void AcdCallMonitor(string ext) { }
        public void AcdEmergencyCall(AcdEmergencyModes mode, string info) { }

        #endregion

        #region Form-driven Events and Handling

        #region Generic event driver
        /// <summary>
        /// Sends the event to the global dispatcher only when a local handler is subscribed.
        /// Monitors get it in any case: DeviceState events go only to BLF monitors, and all other
        /// events only to regular monitors.
        /// </summary>
        internal void QueueEvent(DevEventArgs args)
        {
            // process decides only the global dispatch, while cargs decides monitor delivery, so
            // the two can differ.
            bool process = true;
            CtiEventArgs cargs = null;
            switch (args.EventType)
            {
                case DevEventType.CallInfo:
                    if (_CallInfoChange == null)
                    {
                        process = false;
                    }
                    // The TSP hook runs before dispatch and gets every CallInfo event, with or
                    // without subscribers.
                    cargs = (CtiEventArgs)args.EventData;
                    // Check for calls to be consumed by the external TSP device (i.e. CIPT)
                    if (OnTspCallInfo != null)
                        OnTspCallInfo((CallInfoArgs)cargs);
                    break;
                case DevEventType.CallRemove:
                    if (_RemoveCall == null)
                    {
                        process = false;
                    }
                    // CallRemove carries the int handle, which is wrapped here for the monitors.
                    cargs = new CallRemoveArgs((int)args.EventData);
                    break;
                case DevEventType.CallReply:
                    if (_CallReply == null)
                        process = false;
                    cargs = (CtiEventArgs)args.EventData;
                    break;
                case DevEventType.CallState:
                    if (_CallStateChange == null)
                    {
                        process = false;
                    }
                    // CallState events also feed the TSP hook. Event types not listed here leave
                    // cargs null and reach no monitor.
                    cargs = new CallStateArgs((ElriNia.CallDescriptor)args.EventData);
                    // Check for calls to be consumed by the external TSP device (i.e. CIPT)
                    if (OnTspCallState != null)
                        OnTspCallState((CallDescriptor)args.EventData);
                    break;
                case DevEventType.DeviceState:
                    if (_StateChanged == null) process = false;
                    // DeviceState events already carry DeviceChangeArgs, so monitors get the same
                    // object the dispatcher does.
                    cargs = (DeviceChangeArgs)args.EventData;
                    break;
                case DevEventType.Displayvent:
                    if (_DisplayChanged == null) process = false;
                    // Displayvent, spelled as in DevEventType, carries the display string.
                    cargs = new DisplayChangeArgs((string)args.EventData);
                    break;
                case DevEventType.Feature:
                    if (_FeatureChanged == null) process = false;
                    cargs = (CtiEventArgs)args.EventData;
                    break;
                case DevEventType.Lamp:
                    if (_LampChanged == null) process = false;
                    cargs = (CtiEventArgs)args.EventData;
                    break;
                case DevEventType.ParkState:
                    if (_ParkOrbitChanged == null) process = false;
                    cargs = (CtiEventArgs)args.EventData;
                    break;
            }
            if (process)
            {
                // The dispatcher receives the original DevEventArgs, not cargs.
                ElriNia.CtiEventDispatch.QueueEvent(args);
            }
            if (cargs != null)
            {
                if (cargs.EventType == ElriNia.DevEventType.DeviceState)
                {
                    foreach (UdpEventSource mon in m_blfMonitors)
                    {
                        mon.QueueEvent(cargs);
                    }
                }
                else
                {   
                    foreach (UdpEventSource mon in m_monitors)
                    {
                        mon.QueueEvent(cargs);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Display handlers that throw are unsubscribed, so a failed remote client does not fail
        /// later updates.
        /// </summary>
        public void FireDisplayChange(object state)
        {
            // state is the display string queued with the Displayvent event.
            string msg = (string)state;
            if (_DisplayChanged != null)
            {
                Delegate[] list = null;
                lock (_EventLock)
                {
                    try
                    {
                        // The invocation list is copied under the lock, so handlers run outside it
                        // and can unsubscribe safely. A handler that throws is removed, so one
                        // failed remote client does not stop the others.
                        list = _DisplayChanged.GetInvocationList();
                    }
                    catch { list = null; }
                }
                if (list == null)
                    return;
                foreach (Delegate test in list)
                {
                    ElriNia.DisplayChangeEvent work = (DisplayChangeEvent)test;
                    try
                    {
                        work(msg);
                    }
                    catch
                    {
                        DisplayChanged -= work;
                    }
                }
            }
        }
        public void FireCallState(object state)
        {
            // _CallLock keeps call-state and call-remove notifications in order with each other.
            lock (_CallLock)
            {
                // state is the descriptor queued with the CallState event.
                ElriNia.CallDescriptor args = (ElriNia.CallDescriptor)state;
                // The null test outside _EventLock only skips work. The list copied under the lock
                // is what actually runs.
                if (_CallStateChange != null)
                {
                    Delegate[] list = null;
                    lock (_EventLock)
                    {
                        try
                        {
                            list = _CallStateChange.GetInvocationList();
                        }
                        catch { list = null; }
                    }

                    if (list == null)
                        return;
                    foreach (Delegate test in list)
                    {
                        ElriNia.CallStateEvent work = (CallStateEvent)test;
                        try
                        {
                            work(args);
                        }
                        catch (Exception ex)
                        {
                            Log("CallStateChange Error: " + ex.Message);
                            // The error is logged before the failing handler is unsubscribed.
                            CallStateChange -= work;
                        }
                    }
                }
            }

        }
        public void FireCallRemove(object state)
        {
            lock (_CallLock)
            {
                // state is the boxed int handle queued with the CallRemove event.
                int handle = (int)state;
                if (_RemoveCall != null)
                {
                    Delegate[] list = null;
                    lock (_EventLock)
                    {
                        try
                        {
                            list = _RemoveCall.GetInvocationList();
                        }
                        catch { list = null; }
                    }
                    if (list == null)
                        return;
                    foreach (Delegate test in list)
                    {
                        ElriNia.CallRemoveEvent work = (CallRemoveEvent)test;
                        try
                        {
                            work(handle);
                        }
                        catch
                        {
                            RemoveCall -= work;
                        }
                    }
                }
            }
        }
        public void FireCallInfo(object state)
        {
            // state is the CallInfoArgs built in callInfoChange.
            ElriNia.CallInfoArgs args = (ElriNia.CallInfoArgs)state;
            if (_CallInfoChange != null)
            {
                Delegate[] list = null;
                lock (_EventLock)
                {
                    try
                    {
                        list = _CallInfoChange.GetInvocationList();
                    }
                    catch { list = null; }
                }
                if (list == null)
                    return;
                foreach (Delegate test in list)
                {
                    ElriNia.CallInfoEvent work = (CallInfoEvent)test;
                    try
                    {
                        work(args);
                    }
                    catch
                    {
                        CallInfoChange -= work;
                    }
                }
            }
        }
        public void FireCallReply(object state)
        {
            ElriNia.CallReplyArgs args = (ElriNia.CallReplyArgs)state;
            // A zero status is a success and is not forwarded to subscribers.
            if (args.Status == 0)
                return;
            if (_CallReply != null)
            {
                Delegate[] list = null;
                lock (_EventLock)
                {
                    try
                    {
                        list = _CallReply.GetInvocationList();
                    }
                    catch { list = null; }
                }
                if (list == null)
                    return;
                foreach (Delegate test in list)
                {
                    ElriNia.CallReplyEvent work = (CallReplyEvent)test;
                    try
                    {
                        work(args);
                    }
                    catch
                    {
                        CallReply -= work;
                    }
                }
            }
        }
        public void FireFeatureChange(object state)
        {
            // A handler that throws is unsubscribed and the rest still run.
            ElriNia.FeatureChangeArgs args = (ElriNia.FeatureChangeArgs)state;
            if (_FeatureChanged != null)
            {
                Delegate[] list = null;
                lock (_EventLock)
                {
                    try
                    {
                        list = _FeatureChanged.GetInvocationList();
                    }
                    catch { list = null; }
                }
                if (list == null)
                    return;
                foreach (Delegate test in list)
                {
                    ElriNia.FeatureChangeEvent work = (FeatureChangeEvent)test;
                    try
                    {
                        work(args);
                    }
                    catch
                    {
                        FeatureChanged -= work;
                    }
                }
            }
        }
        public void FireLampChange(object state)
        {
            ElriNia.LampChangeArgs args = (ElriNia.LampChangeArgs)state;
            if (_LampChanged != null)
            {
                Delegate[] list = null;
                lock (_EventLock)
                {
                    try
                    {
                        list = _LampChanged.GetInvocationList();
                    }
                    catch { list = null; }
                }
                if (list == null)
                    return;
                foreach (Delegate test in list)
                {
                    ElriNia.LampChangeEvent work = (LampChangeEvent)test;
                    try
                    {
                        work(args);
                    }
                    catch
                    {
                        LampChanged -= work;
                    }
                }
            }
        }
        public void FireDevChange(object state)
        {
            // _StateLock keeps device-state deliveries from overlapping, so subscribers see them
            // in the order they run.
            lock (_StateLock)
            {
                ElriNia.DeviceChangeArgs args = (ElriNia.DeviceChangeArgs)state;
                if (_StateChanged != null)
                {
                    Delegate[] list = null;
                    lock (_EventLock)
                    {
                        try
                        {
                            list = _StateChanged.GetInvocationList();
                        }
                        catch { list = null; }
                    }
                    if (list == null)
                        return;
                    foreach (Delegate test in list)
                    {
                        ElriNia.DeviceStateChangeEvent work = (DeviceStateChangeEvent)test;
                        try
                        {
                            work(args);
                        }
                        catch (Exception ex)
                        {
                            // Logged with force, so the failure shows even when verbose logging is
                            // off.
                            Log(true, "DeviceStateChange Error: " + ex.Message);
                            StateChanged -= work;
                        }
                    }
                }
            }
        }
        public void FireMsgWaiting(object state)
        {
            // Same copy-then-invoke pattern as the other Fire methods.
            ElriNia.MsgWaitingArgs args = (ElriNia.MsgWaitingArgs)state;
            if (_MsgWaitChanged != null)
            {
                Delegate[] list = null;
                lock (_EventLock)
                {
                    try
                    {
                        list = _MsgWaitChanged.GetInvocationList();
                    }
                    catch { list = null; }
                }
                if (list == null)
                    return;
                foreach (Delegate test in list)
                {
                    ElriNia.MessageWaitingChangeEvent work = (MessageWaitingChangeEvent)test;
                    try
                    {
                        work(args);
                    }
                    catch
                    {
                        MsgWaitingChanged -= work;
                    }
                }
            }

        }
        public void FireAgentState(object state)
        {
            ElriNia.AgentStateArgs args = (ElriNia.AgentStateArgs)state;
            if (_AgentStateChanged != null)
            {
                Delegate[] list = null;
                lock (_EventLock)
                {
                    try
                    {
                        list = _AgentStateChanged.GetInvocationList();
                    }
                    catch { list = null; }
                }
                if (list == null)
                    return;
                foreach (Delegate test in list)
                {
                    ElriNia.AcdAgentStateEvent work = (AcdAgentStateEvent)test;
                    try
                    {
                        work(args);
                    }
                    catch
                    {
                        AgentStateChanged -= work;
                    }
                }
            }
        }
        public void FireParkState(object state)
        {
            // A failing park handler is unsubscribed through ParkOrbitChanged's remove accessor.
            ElriNia.ParkChangeArgs args = (ElriNia.ParkChangeArgs)state;
            if (_ParkOrbitChanged != null)
            {
                Delegate[] list = null;
                lock (_EventLock)
                {
                    try
                    {
                        list = _ParkOrbitChanged.GetInvocationList();
                    }
                    catch { list = null; }
                }
                if (list == null)
                    return;
                foreach (Delegate test in list)
                {
                    ElriNia.ParkStateEvent work = (ParkStateEvent)test;
                    try
                    {
                        work(args);
                    }
                    catch
                    {
                        ParkOrbitChanged -= work;
                    }
                }
            }
        }
        /// <summary>
        /// The voice-mail notifications do nothing on this device.
        /// </summary>
        public void FireVmResult(object state) { }
        public void FireVmMsgCount(object state) { }
        public void FireVmMsgInfo(object state) { }
        public void FireVmPlayFinished(object state) { }

            #endregion

        #region Phone Message Shim

        /// <summary>
        /// This class hold a reply object for marshaling an async reply to a CtiMessageReceiver.
        /// </summary>
        internal class PhoneMsgShimArgs
        {
            /// <summary>
            /// Exactly one of Response, Button or ReturnCode is set, depending on the constructor
            /// used.
            /// </summary>
            internal ElriNia.IPhoneMsgClient Client;
            internal ElriNia.PhoneMsgResponse Response;
            internal ElriNia.PhoneKeyEventArgs Button;
            internal ElriNia.PhoneMsgError ReturnCode;
            internal PhoneMsgShimArgs(ElriNia.IPhoneMsgClient client, ElriNia.PhoneMsgResponse resp)
            {
                Client = client;
                Response = resp;
            }
            internal PhoneMsgShimArgs(ElriNia.IPhoneMsgClient client, ElriNia.PhoneMsgError error)
            {
                Client = client;
                ReturnCode = error;
            }
            internal PhoneMsgShimArgs(ElriNia.IPhoneMsgClient client, ElriNia.PhoneKeyEventArgs btn)
            {
                Client = client;
                Button = btn;
            }

        }

        internal void SendPhoneMsgResponse(object state)
        {
            try
            {
                // Response is checked first, then Button, then ReturnCode, and only the first one
                // set is delivered. Errors from the remote client are logged and swallowed.
                PhoneMsgShimArgs args = state as PhoneMsgShimArgs;
                if (args.Response != null)
                {
                    args.Client.PhoneResponse(args.Response);
                }
                else if (args.Button != null)
                {
                    args.Client.PhoneKeyPress(args.Button);
                }
                else if (args.ReturnCode != null)
                {
                    args.Client.RequestError(args.ReturnCode);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("SendPhoneMsgResponse Error: " + ex.Message);
            }
        }
        #endregion

        #region Telephony Events for TAPI

        #region ILineListener


        /// <summary>
        /// Only a forward change on address 0 is acted on. It re-reads the forward settings.
        /// </summary>
        public void addressStateChange(ILine line, int addressId, int state, int reason)
        {
            // Other address states are logged only when verbose or forced logging is on.
            if (state == (int)MimeVio.CommonTapi.LineAddressState.FORWARD && addressId == 0)
            {
                Log(true, "CiscoDevice.AddressStateChange(Forward) for address " + addressId);
                CheckDndForward();
            }
            else
                Log("CiscoDevice.AddressStateChange: {0} = {1}", addressId, Convert.ToString(state, 16));
        }

        /// <summary>
        /// Every new call reported with lesser privilege is taken over as owner, so the call can be
        /// controlled and not only monitored.
        /// </summary>
        public void newCall(ILine line, int addressId, ICall call, int priv)
        {
            int rc;
            // The privilege change runs under the same lock as the state callbacks.
            lock (TapiLock)
            {
                if (priv != TapiProvider.LINECALLPRIVILEGE_OWNER)
                {
                    // A negative result leaves the call monitored only. The call is not added to
                    // the lists here; callStateChange adds it on its first live state.
                    rc = call.SetCallPrivilege(TapiProvider.LINECALLPRIVILEGE_OWNER);
                    if (rc < 0)
                    {
                        Log("Unable to own call {0}", call.ToString());
                    }
                    else
                    {
                        Log("CiscoDevice.newCall {0}", call.Descriptor);

                    }
                }
            }
        }

        /// <summary>
        /// Copies caller, called, connected and redirect details from the switch into the call's
        /// descriptor. It ignores display updates and calls this device does not track. Hidden
        /// calls are updated but not published.
        /// </summary>
        public void callInfoChange(MimeVio.ICall call, int state)
        {
            MimeVio.ILineCallInfo callinfo = null;
            string info = String.Empty;
            bool valid = false;
            ElriNia.CallDescriptor desc = null;

            lock (TapiLock)
            {

                // Display-only info changes are ignored entirely.
                if (state != (int)TapiProvider.LINECALLINFOSTATE_DISPLAY)
                {
                    // A negative address is normalized to 0, as callStateChange also does.
                    if (call.Address < 0)
                        call.Address = 0;
                    ElriNia.CallInfoStates newState = (ElriNia.CallInfoStates)state;

                    // Calls this device does not track are ignored.
                    desc = FindCall(call.CallHandle);
                    if (desc != null)
                    {
                        // The info is read once and used for every bit handled below.
                        callinfo = ((MimeVio.CCall)call).NewCallInfo;
                        if ((state & (int)TapiProvider.LINECALLINFOSTATE_REDIRECTINGID) != 0) //redirecting
                        {
                            if (call.isHidden() && call.State != ElriNia.CallStates.Unknown)
                            {
                                Log("Unhiding call " + call.ToString() + " due to redirecting");
                                ((MimeVio.CCall)call).setHidden(false);
                            }
                            if (callinfo != null)
                            {
                                info = callinfo.RedirectingID;
                                if (!String.IsNullOrEmpty(info))
                                {
                                    // The number is formatted for display, while the name is
                                    // copied as received.
                                    call.Descriptor.RedirectingID = getDisplayableNumber(info);
                                    call.Descriptor.RedirectingName = callinfo.RedirectingIDName;
                                    Log(String.Format("CallInfoChange: Redirecting ID: {0} Redirection ID: {1}",
                                        info, callinfo.RedirectionID));
                                }
                            }

                        }
                        if ((state & (int)TapiProvider.LINECALLINFOSTATE_REDIRECTIONID) != 0) // redirection
                        {
                            if (callinfo != null)
                            {
                                info = callinfo.RedirectionID;
                                if (!String.IsNullOrEmpty(info))
                                {
                                    Log(String.Format("CallInfoChange: Redirecting ID: {0} Redirection ID: {1}",
                                        callinfo.RedirectingID, info));
                                }
                            }
                        }
                        if ((state & (int)TapiProvider.LINECALLINFOSTATE_REASON) != 0)
                        {
                            // The reason is saved on the descriptor after the transfer and recall
                            // cases.
                            ElriNia.CallReasons reason = (ElriNia.CallReasons)callinfo.Reason;
                            Log(String.Format("CallInfoState Reason = {0} for call {1}", reason, call.Descriptor));
                            if (reason == ElriNia.CallReasons.Transfer)
                            {
                                if (call.isHidden() && call.State != ElriNia.CallStates.Unknown)
                                {
                                    Log("Unhiding call " + call.ToString() + " due to transfer");
                                    ((MimeVio.CCall)call).setHidden(false);
                                }
                                // On a transfer, the call that was pending from an earlier
                                // disconnect is hidden, marked invalid and sent once so clients
                                // drop it, then removed.
                                if (call == pendingCall)
                                {
                                    Log(String.Format("callInfoState Reason = Transfer hiding pending call {0}",
                                        pendingCall.Descriptor));
                                    ((MimeVio.CCall)pendingCall).setHidden(true);
                                    pendingCall.Descriptor.IsValid = false;
                                    QueueEvent(new DevEventArgs(this, DevEventType.CallState, pendingCall.Descriptor));
                                    removeCall(pendingCall);
                                }
                            }
                            else if (reason == ElriNia.CallReasons.Recall)
                            {
                                // callStateChange clears IsRecalling again on the next state
                                // event.
                                call.Descriptor.IsRecalling = true;
                            }
                            call.Descriptor.Reason = reason;
                        }
                        if ((state & (int)TapiProvider.LINECALLINFOSTATE_CALLERID) != 0)
                        {
                            // A call whose text is "Conference" becomes the conference call when
                            // none is known yet.
                            if (m_confCall == null && call.ToString().Equals("Conference"))
                            {
                                ((MimeVio.CCall)call).setConferenceCall(true);
                                m_confCall = call.Descriptor;
                            }
                            // Caller ID is applied only to inbound calls. An inbound caller-ID
                            // event marks the call valid even when the number is ignored.
                            if (call.Inbound)
                            {
                                bool update = true;
                                info = callinfo.CallerID;
                                if (!String.IsNullOrEmpty(info))
                                {
                                    // A caller ID equal to this device's own number is ignored, so
                                    // outbound calls do not show the device calling itself.
                                    if (info.Equals(this.m_desc.Number))
                                    {
                                        Log("CallInfoChange:  Ignore CallerID = self for {0}", call.Descriptor);
                                        update = false;
                                    }
                                    else
                                        call.Descriptor.CallerID = getDisplayableNumber(info);
                                }
                                else
                                    call.Descriptor.CallerID = String.Empty;
                                if (update)
                                {
                                    Log(String.Format("Updating caller ID for call {0} to {1}",
                                        call.ToString(), call.Descriptor.CallerID));
                                    info = callinfo.CallerIDName;
                                    if (!String.IsNullOrEmpty(info))
                                    {
                                        call.Descriptor.CallerName = info;
                                    }
                                    else
                                        call.Descriptor.CallerName = String.Empty;
                                }
                                valid = true;
                            }
                        }
                        // The called ID is applied in both directions, and empty values clear the
                        // number and the name.
                        if ((state & (int)TapiProvider.LINECALLINFOSTATE_CALLEDID) != 0)
                        {
                            info = callinfo.CalledID;
                            if (!String.IsNullOrEmpty(info))
                                call.Descriptor.CalledID = getDisplayableNumber(info);
                            else
                                call.Descriptor.CalledID = String.Empty;
                            Log(String.Format("Updating called ID for call {0} to {1}", call.ToString(), call.Descriptor.CalledID));
                            info = callinfo.CalledIDName;
                            if (!String.IsNullOrEmpty(info))
                                call.Descriptor.CalledName = info;
                            else
                                call.Descriptor.CalledName = String.Empty;
                            valid = true;
                        }

                        if ((state & (int)TapiProvider.LINECALLINFOSTATE_CONNECTEDID) != 0)
                        {
                            // A connected-ID update moves a parked device back to Busy.
                            if (m_desc.CurrentState == ElriNia.DeviceStates.Parked)
                            {
                                m_desc.CurrentState = ElriNia.DeviceStates.Busy;
                            }
                            string id = callinfo.ConnectedID;
                            if (String.IsNullOrEmpty(id))
                                id = String.Empty;
                            // Only inbound calls take the connected ID as caller ID. Any change
                            // except this device's own number still marks the call valid for a
                            // feature update.
                            if (!id.Equals(m_desc.Number))
                            {
                                if (call.Inbound)
                                {
                                    call.Descriptor.CallerID = getDisplayableNumber(id);
                                }
                                Log(String.Format("Updating caller/connected ID for call {0} to {1}",
                                    call.ToString(), call.Descriptor.CallerID));
                                valid = true;
                            }
                        }

                        // Device-specific data is only logged, and a failure reading it is
                        // swallowed.
                        if ((state & (int)TapiProvider.LINECALLINFOSTATE_DEVSPECIFIC) != 0
                            && callinfo.DevSpecificSize > 0)
                        {
                            try
                            {
                                info = callinfo.DevSpecific;
                                Log(String.Format("CallInfoChange DevSpecific {0}", info));
                            }
                            catch { }
                        }



                        Log(String.Format("CiscoDevice.CallInfoChange {0} for Call {1}", newState, call.ToString()));
                        // When valid is set, the forced feature update queues its DeviceState
                        // event before the CallInfo event.
                        if (!call.isHidden())
                        {
                            if (valid)
                            {
                                UpdateFeatureMask(true);
                            }
                            QueueEvent(new DevEventArgs(this, DevEventType.CallInfo, new CallInfoArgs(call.Descriptor, (CallInfoStates)state)));
                        }
                    }
                }
            }
        }

        public virtual void callStateChange(MimeVio.ICall call, ElriNia.CallStates state, int stateDetail, int priv)
        {
            // prev starts at -1 and is never changed in this method.
            int prev = -1;
            bool check = false;
            // Read before any unhiding below. The final publish test uses it to tell whether the
            // call was hidden on entry.
            bool hidden = call.isHidden();

            lock (TapiLock)
            {
                if (call.Address < 0)
                    call.Address = 0;
                // This keeps the current call from before the event, so DeleteCall can recompute
                // the current call if that call is the one being removed during this event.
                saveCurrent = m_curCall;

                Log("CallState Change for Call: {0}", call.Descriptor);

                if (state == ElriNia.CallStates.Connected)
                {
                    ConnectedModes mode = (ConnectedModes)stateDetail;
                    Log("CallStateChange Connected:  ConnectedMode = {0}", mode);
                }
                else if (stateDetail > 0 && CtiManager.verbose)
                    Log("CallStateChange State Detail = {0}", Convert.ToString(stateDetail, 16));

                // A parked call is unhidden so that its ParkHold state reaches clients.
                if (state == ElriNia.CallStates.ParkHold && call.isHidden())
                {
                    ((MimeVio.CCall)call).setHidden(false);
                }
                // Every state event clears IsRecalling, and callInfoChange sets it again on a
                // recall reason.
                call.Descriptor.IsRecalling = false;
                CallDescriptor already = FindCall(call.CallHandle);
                // prev is always -1 here, so this block runs on every event.
                if (prev < 0)
                {
                    if (state == ElriNia.CallStates.Dialtone)
                    {
                        Log("New dialtone call " + Convert.ToString(((CCall)call).CallHandle, 16) +
                            "  hash: " + call.GetHashCode());
                        // A call first seen at dial tone is treated as outbound and tracked at
                        // once.
                        call.Outbound = true;
                        FindOrAddCall(call);
                        // setupTransfer sets waitForConsult and polls for it. The first dial-tone
                        // call that arrives while it is set becomes the consult call, and clearing
                        // the flag ends that poll early.
                        if (waitForConsult)
                        {
                            waitForConsult = false;
                            m_consultCall = call.Descriptor;
                            m_consultCall.IsConsultCall = true;

                            Log("callStateChange setting Consult call " + call.ToString());
                        }
                    }
                    else if (state != ElriNia.CallStates.Disconnected && state != ElriNia.CallStates.Idle && state != ElriNia.CallStates.Unknown)
                    {
                        // An offering trunk call replaces a non-trunk pending call left from an
                        // earlier disconnect. The pending call is sent once more as invalid before
                        // it is deleted, so clients drop it.
                        if (state == ElriNia.CallStates.Offering && call.Trunk > 0 && pendingCall != null && pendingCall.Trunk <= 0)
                        {
                            Log(String.Format("callStateChange:  Hide pending call {0} for offering call {1}",
                                pendingCall.Descriptor, call.Descriptor));
                            ((MimeVio.CCall)pendingCall).setHidden(true);
                            pendingCall.Descriptor.IsValid = false;
                            QueueEvent(new DevEventArgs(this, DevEventType.CallState, pendingCall.Descriptor));
                            DeleteCall(pendingCall.Descriptor);
                        }
                        else if (state == ElriNia.CallStates.Connected && pendingCall != null &&
                            pendingCall.State == ElriNia.CallStates.Idle)
                        {
                            Log(String.Format("callStateChange:  Hide pending call {0} for answered call {1}",
                                pendingCall.Descriptor, call.Descriptor));

                            ((MimeVio.CCall)pendingCall).setHidden(true);
                            pendingCall.Descriptor.IsValid = false;
                            QueueEvent(new DevEventArgs(this, DevEventType.CallState, pendingCall.Descriptor));
                            removeCall(pendingCall);
                        }
                        // Live states register the call. Idle and Disconnected events never add a
                        // call that is not tracked yet.
                        FindOrAddCall(call);
                        if (state == ElriNia.CallStates.Offering || state == ElriNia.CallStates.Connected)
                            call.AutoGenerated = false;
                        // A held call whose previous state is Unknown stays hidden. Unhiding
                        // happens only in Connected, Offering or the pending-hold states below.
                        if (state == ElriNia.CallStates.Hold && call.PreviousState == ElriNia.CallStates.Unknown)
                        {
                            Log("Leaving held call hidden with previous state Unknown");
                            ((MimeVio.CCall)call).setHidden(true);
                        }
                        // The first HoldPendConference call with no children becomes the
                        // conference. The active call, and any transfer call, are moved under it
                        // as children, and the transfer is cleared so it is not completed as a
                        // transfer as well.
                        if (state == ElriNia.CallStates.HoldPendConference && m_activeCall != null &&
                            call.ChildCount == 0)
                        {

                            Log("Adding active call " + m_activeCall + " as child of conference");
                            Log("Setting call " + call + " as conference call");
                            if (m_activeCall.Handle == call.CallHandle)
                                Log("Active call is conference call??");
                            ((MimeVio.CCall)call).setConferenceCall(true);
                            call.Descriptor.AddChild(m_activeCall.Handle);
                            m_activeCall.IsChildCall = true;
                            if (m_xferCall != null)
                            {
                                Log("Adding " + m_xferCall + " as child of conference");
                                call.Descriptor.AddChild(m_xferCall.Handle);
                                m_xferCall.IsChildCall = true;
                                m_xferCall = null;
                            }
                            m_confCall = call.Descriptor;
                        }
                        else if (m_barging && (state == ElriNia.CallStates.Hold))
                        {
                            ((MimeVio.CCall)call).setConferenceCall(true);
                            m_confCall = call.Descriptor;
                            Log("Set call {0} as Conference call", m_confCall);
                        }
                        // A barge affects only the one event that follows it.
                        m_barging = false;
                    }
                    else if (state == ElriNia.CallStates.Unknown)
                    {
                        // A call reported first in Unknown is flagged as generated by the switch
                        // and not registered.
                        call.AutoGenerated = true;
                    }

                }

                // DevSpecific is the state forced on a park originator's call when its linkage
                // ends. From here on it is handled as Idle, so the call is removed.
                if (state == ElriNia.CallStates.DevSpecific)
                {
                    state = ElriNia.CallStates.Idle;
                    call.State = ElriNia.CallStates.Idle;
                }


                // Idle and Disconnected leave the current call to the checks after the switch.
                // Every other state may unhide the call and move the current call.
                switch (state)
                {
                    case ElriNia.CallStates.Idle:
                        break;
                    case ElriNia.CallStates.Disconnected:
                        break;
                    default:
                        // A hidden call that becomes live is unhidden only when no other call
                        // shares its trunk. With a duplicate, a connected call hides the other
                        // one; an offering call stays hidden.
                        if ((state == ElriNia.CallStates.Connected || state == ElriNia.CallStates.Offering ||
                            state == ElriNia.CallStates.HoldPendTransfer || state == ElriNia.CallStates.HoldPendConference) && call.Descriptor.IsHidden)
                        {
                            MimeVio.ICall conflict = null;
                            if (call.Trunk > 0)
                            {
                                conflict = FindDuplicateCall(call.Trunk, call.CallHandle);
                            }
                            if (conflict == null)
                            {
                                Log("Unhiding call " + call.ToString() + " in state " + state);
                                call.Descriptor.IsHidden = false;
                            }
                            else if (call.State == ElriNia.CallStates.Connected)
                            {
                                conflict.Descriptor.IsHidden = true;
                                conflict.Descriptor.IsValid = false;
                                Log("callStateChange Connected:  Hide call {0} for duplicate call {1}",
                                    conflict, call);
                                QueueEvent(new DevEventArgs(this, DevEventType.CallState, conflict.Descriptor));
                            }
                            else
                            {
                                Log("Ignoring offering call with duplicate on address " + conflict.getAddress());
                            }
                        }
                        // An Unknown state hides trunk calls, and any call that was not just
                        // offering, so transient switch states never reach clients.
                        if (state == ElriNia.CallStates.Unknown && call.Descriptor.IsValid)
                        {
                            // Hide TRUNK calls going to unknown state
                            if (call.Trunk > 0 || call.PreviousState != ElriNia.CallStates.Offering)
                            {
                                Log("Hiding call " + call.ToString() + " in Unknown state with previous state of " +
                                    call.PreviousState);
                                call.Descriptor.IsHidden = true;
                            }
                        }
                        if (!call.isHidden())
                        {
                            // This break leaves the outer switch, so an outbound call that is
                            // ringing back keeps its place as the current call when a new call is
                            // offered.
                            if (state == ElriNia.CallStates.Offering && m_curCall != null)
                            {
                                if (m_curCall.State == ElriNia.CallStates.RingBack || m_curCall.State == ElriNia.CallStates.Proceeding)
                                {
                                    Log("Leaving Ringback call as current");
                                    break;
                                }
                            }
                            // Held, pending and parked calls are never current. Any other visible
                            // call becomes current.
                            switch (state)
                            {
                                case ElriNia.CallStates.Hold:
                                case ElriNia.CallStates.HoldPendConference:
                                case ElriNia.CallStates.HoldPendTransfer:
                                case ElriNia.CallStates.ParkHold:
                                    m_curCall = null;
                                    break;
                                default:
                                    m_curCall = call.Descriptor;
                                    break;
                            }
                        }
                        break;
                }
                // Check for conference child
                if (state == ElriNia.CallStates.Conferenced)
                {
                    // A Conferenced call becomes a child only once, because the Child flag keeps
                    // its handle from being added twice. With no known conference the flag is set,
                    // but no parent records the child.
                    if (!call.ChildCall)
                    {
                        ((MimeVio.CCall)call).Child = true;
                        if (m_confCall != null)
                            m_confCall.AddChild(call.CallHandle);
                    }
                }
                // An Idle event for the current call clears it, and DeleteCall then picks a
                // replacement.
                if (state == ElriNia.CallStates.Idle && call.Equals(m_curCall))
                    m_curCall = null;
                else if (state == ElriNia.CallStates.Connected)
                {
                    // Connected makes this the active call and forces a DeviceState event later.
                    m_activeCall = call.Descriptor;
                    check = true;
                    if (call.isHidden())
                    {
                        Log("Unhiding call " + call.ToString() + " due to connected");
                        ((MimeVio.CCall)call).setHidden(false);
                    }
                    // A call that connects out of Unknown while a conference exists is taken as a
                    // conference member.
                    if (call.PreviousState == ElriNia.CallStates.Unknown && m_confCall != null
                        && !call.ChildCall)
                    {
                        ((MimeVio.CCall)call).Child = true;
                        m_confCall.AddChild(call.CallHandle);
                    }
                    // saveTrunk is reapplied to a connected call whose trunk differs. It is never
                    // set above zero in this class.
                    if (saveTrunk > 0 && saveTrunk != call.Trunk)
                    {
                        ((MimeVio.CCall)call).setTrunk(saveTrunk);
                    }
                    // When the transfer leg itself reports Connected, the transfer is over.
                    if (call.Descriptor == m_xferCall)
                        m_xferCall = null;
                    Log("Done processing connected event");
                }
                else
                {
                    if (state == ElriNia.CallStates.Offering)
                    {
                        if (m_isCtiPort)
                        {
                            // CTI ports auto-accept on a pool thread after a short delay, so this
                            // lock is not held during the accept.
                            ThreadPool.QueueUserWorkItem(new WaitCallback(AcceptProc), call);
                        }
                        // A missing caller ID triggers an immediate caller-ID pass, so the
                        // offering event below can carry the number.
                        if (String.IsNullOrEmpty(call.CallerID))
                        {
                            callInfoChange(call, (int)TapiProvider.LINECALLINFOSTATE_CALLERID);
                        }
                        check = true;
                        if (!call.isHidden())
                        {
                            if (m_curCall != null &&
                                (m_curCall.State == ElriNia.CallStates.RingBack || m_curCall.State == ElriNia.CallStates.Proceeding))
                            {
                                Log("Leaving Ringback call as current");
                            }
                            else
                                m_curCall = call.Descriptor;
                        }
                    }
                    else if (state == ElriNia.CallStates.Proceeding)
                    {
                        // A visible call in Proceeding always becomes current.
                        if (!call.isHidden())
                            m_curCall = call.Descriptor;
                    }
                    else if (state == ElriNia.CallStates.RingBack)
                    {
                        // Ringback on any call clears the wait for completing a transfer.
                        waitCompleteTransfer = false;
                    }
                    else if (state == ElriNia.CallStates.Dialtone)
                    {
                        // A call that reports dial tone twice with no trunk gets trunk 99, which
                        // makes it count as a trunk (Trunk > 0) in UpdateFeatureMask and
                        // FindDuplicateCall.
                        if (call.PreviousState == ElriNia.CallStates.Dialtone &&
                            call.Trunk < 0)
                        {
                            ((MimeVio.CCall)call).setTrunk(99);
                        }
                    }
                    else if (state == ElriNia.CallStates.Unknown && call.PreviousState == ElriNia.CallStates.Offering && call.Trunk > 0)
                    {
                        Log("Hiding call " + call.ToString() + " state=Unknown with Trunk = " + call.Trunk);
                        call.Descriptor.IsHidden = true;
                    }
                    else if (call.Descriptor.Equals(m_activeCall) || (m_activeCall == null &&
                        call.Descriptor.Equals(m_curCall)))
                    {
                        // Leaving Connected clears the active call when this call was the active
                        // one, or when nothing is active and this is the current call.
                        if (state != ElriNia.CallStates.Connected)
                            m_activeCall = null;
                    }

                    // The disconnect handling below runs only for devices that have an Owner.
                    if (state == ElriNia.CallStates.Busy || state == ElriNia.CallStates.Disconnected)
                    {
                        if (!String.IsNullOrEmpty(m_desc.Owner))
                        {
                            // Only calls that were never answered, going straight from Offering to
                            // Busy or Disconnected, enter the pending slot.
                            if (call.Descriptor.PreviousState == ElriNia.CallStates.Offering)
                            {
                                // A pending call left Idle for more than 2 seconds is removed, so
                                // a newer disconnect can take its place. There is only one pending
                                // slot.
                                if (pendingCall != null && pendingCall.State == ElriNia.CallStates.Idle)
                                {
                                    TimeSpan diff = DateTime.Now.Subtract(pendingCall.LastChangeTime);
                                    if (diff.TotalSeconds > 2)
                                    {
                                        Log("OnCallStateDisconnected: Remove old pending call {0}", pendingCall.Descriptor);
                                        removeCall(pendingCall);
                                        pendingCall = null;
                                    }
                                }
                                if (pendingCall == null)
                                {
                                    Log(String.Format("OnCallStateDisconnected:  Set {0} as Pending Call", call.Descriptor));
                                    pendingCall = call;
                                }
                                else
                                {
                                    Log(String.Format("OnCallStateDisconnected:  Pending call already set to {0}", pendingCall.Descriptor));
                                }
                            }
                            else if (call.Descriptor.Equals(m_consultCall))
                            {
                                // A failing consult leg sets waitForConsult and restarts
                                // ConsultWait, so a new dial-tone call can take the consult role.
                                Log(String.Format("OnCallStateDisconnected:  Set waitForConsult for current consult {0}", call.Descriptor));
                                waitForConsult = true;
                                ThreadPool.QueueUserWorkItem(new WaitCallback(ConsultWait), call.CalledID);
                            }
                            else if (call.PreviousState == ElriNia.CallStates.Connected)
                            {
                                // This is a one-shot timer. After 1 s, WaitDrop drops the call
                                // only if it is still Busy.
                                new System.Threading.Timer(new TimerCallback(WaitDrop), call, 1000, Timeout.Infinite);
                            }
                        }
                    }
                }
                if (state == ElriNia.CallStates.Idle)
                {
                    // The idle pending call stays in the lists. DeleteWait or a later event
                    // removes it, so a replacing call can still hide it first.
                    if (call == pendingCall)        // Don't remove pending call, just hide it
                    {
                        Log("CiscoDevice.callStateChange:  don't remove idle pending call");
                    }
                    else
                    {
                        Log("CALTETIXDevice Removing call " + call + " hash = " + call.GetHashCode());
                        removeCall(call);
                    }
                }
                else
                {
                    // Every non-idle event updates the mask, and check forces the event for
                    // Connected and Offering.
                    UpdateFeatureMask(check);
                    if (call == pendingCall)
                    {
                        // The pending call is not published directly. DeleteWait checks it again
                        // after one second.
                        ThreadPool.QueueUserWorkItem(new WaitCallback(DeleteWait), call);
                    }
                    else if ((state == ElriNia.CallStates.Unknown || !hidden) || !call.isHidden())
                    {
                        // A call is published unless it was hidden on entry and is still hidden,
                        // while Unknown states are always sent.
                        QueueEvent(new DevEventArgs(this, DevEventType.CallState, call.Descriptor));
                    }
                }
            }
        }
        internal void DeleteWait(Object state)
        {
            // Runs on a pool thread and waits 1 s before looking at the pending call.
            Thread.Sleep(1000);
            // pendingCall is read once, because other threads can clear it while this waits.
            MimeVio.ICall curPending = pendingCall;
            if (curPending != null)
            {
                ElriNia.CallDescriptor call = curPending.Descriptor;
                // Idle means removed. Disconnected for over 2 s means dropped, with the slot
                // cleared. Any other state means published and kept.
                if (call.State == ElriNia.CallStates.Idle)
                {
                    Log("DeleteWait:  Delete pending call " + call);
                    removeCall(curPending);
                }
                else if (call.State == ElriNia.CallStates.Disconnected)
                {
                    // We want to give pending call some time to come out of disconnected state
                    TimeSpan diff = DateTime.Now.Subtract(call.LastStateChangeTime);
                    if (diff.TotalSeconds > 2)
                    {
                        Log("DeleteWait: Pending call {0} is still disconnected -- drop it", call);
                        // drop works by handle, so the call must still be in both lists.
                        drop(call.Handle);
                        pendingCall = null;
                    }
                    else
                    {
                        Log("DeleteWait: Pending call {0} still disconnected -- wait another second", call);
                        // This requeues itself every second until the call leaves Disconnected or
                        // has been there for more than 2 seconds.
                        ThreadPool.QueueUserWorkItem(new WaitCallback(DeleteWait), call);
                    }
                }
                else
                {
                    Log("DeleteWait:  Leave call " + call);
                    // A pending call that came back to life, for example one that went Connected,
                    // is finally published.
                    QueueEvent(new DevEventArgs(this, DevEventType.CallState, call));
                }
            }
            else
            {
                Log("DeleteWait:  Pending call was cleared");
            }
        }
        private void WaitDrop(object state)
        {
            try
            {
                MimeVio.ICall ctiCall = (MimeVio.ICall)state;
                // Any exception, for example from a call removed meanwhile, is swallowed.
                if (ctiCall.State == ElriNia.CallStates.Busy)
                {
                    drop(ctiCall.CallHandle);
                }
            }
            catch { };
        }
        /// <summary>
        /// Every call is removed, and events are sent, before the device is marked Offline.
        /// removeCall takes each call out of the list, so the loop ends.
        /// </summary>
        public virtual void lineClose(MimeVio.ILine line)
        {
            Log("Line Close: " + line.DeviceID);
            // Works on index 0 each round, because removeCall takes that call out of m_tapiCalls.
            while (m_tapiCalls.Count > 0)
            {
                MimeVio.ICall call = m_tapiCalls[0];
                removeCall(call);
            }
            m_desc.CurrentState = DeviceStates.Offline;
            // The Offline event carries no current call.
            QueueEvent(new DevEventArgs(this, DevEventType.DeviceState, new DeviceChangeArgs(m_desc.ID, m_desc.CurrentState, 
                String.Empty)));
        }
        public virtual void lineCreate(MimeVio.ILine line)
        {
            Log("Line Create for Device " + line.DeviceID);
        }
        public virtual void devSpecific(int lineOrCall, int dspec1, int dspec2, int dspec3)
        {
            // Only logged, and only when verbose is on.
            if (CtiManager.verbose)
                Log("Device Specific Event " + Convert.ToString(lineOrCall, 16) + " " +
                    Convert.ToString(dspec1, 16) + " " + Convert.ToString(dspec2, 16) + " " + Convert.ToString(dspec3, 16));
        }

        public virtual void devSpecificFeature(int lineOrCall, int dspec1, int dspec2, int dspec3) 
        {
            if (CtiManager.verbose)
                Log("Device Specific Feature " + Convert.ToString(lineOrCall, 16) + " " +
                    Convert.ToString(dspec1, 16) + " " + Convert.ToString(dspec2, 16) + " " + Convert.ToString(dspec3, 16));
        }
        public virtual void gatherDigits(MimeVio.ICall call, int reason)
        {
            Log("Gather Digits Terminated " + call + " Reason = " + Convert.ToString(reason, 16));
        }
        public virtual void generation(MimeVio.ICall call, int reason)
        {
            Log("Generate Tone Complete " + call + " Reason = " + Convert.ToString(reason, 16));
        }
        public virtual void deviceStateChange(MimeVio.ILine line, int state, int detail1, int detail2) 
        {
            // Tracks message waiting. Every other line device state is only logged.
            if (state == (int)TapiProvider.LINEDEVSTATE.LINEDEVSTATE_MSGWAITOFF)
            {
                Log("Message Waiting Off");
                m_msgWait = false;
            }
            else if (state == (int)TapiProvider.LINEDEVSTATE.LINEDEVSTATE_MSGWAITON)
            {
                Log("Message Waiting On");
                m_msgWait = true;
            }
            else
            {
                Log(String.Format("DeviceStatusChange({0}, {1}, {2})",
                    Convert.ToString(state, 16), Convert.ToString(detail1, 16), Convert.ToString(detail2, 16)));
            }
        }
        public virtual void monitorDigits(MimeVio.ICall call, int digit, int digitMode)
        {
            Log("Monitor Digits " + call + " Digit=" + Convert.ToString(digit, 16) + " Mode=" + Convert.ToString(digitMode, 16));
        }
        public virtual void monitorMedia(MimeVio.ICall call, int mode, int tickCount)
        {
            Log("Monitor Media " + call + " mode=" + Convert.ToString(mode, 16) + " TickCount=" +
                Convert.ToString(tickCount, 16));
        }
        public virtual void monitorTone(MimeVio.ICall call, int appSpec)
        {
            Log("Monitor Tone " + call + " AppSpec=" + Convert.ToString(appSpec, 16));
        }
        public virtual void lineRemove(MimeVio.ILine line)
        {
            Log("Line Remove " + line.DeviceID);
        }
        /// <summary>
        /// Line replies set replyPending to 0 on success and to -1 on failure. That ends
        /// WaitForReply, and callers can tell the two apart by the sign.
        /// </summary>
        public virtual void reply(MimeVio.ILine line, int status)
        {
            // The TSP hook gets the request ID as it stood before this reply changed it.
            if (OnTspReply != null)
                OnTspReply(new ElriNia.CallReplyArgs(replyPending, status));
            if (m_tspReq)
            {
                m_tspReq = false;
                // -1 is the request ID because a line reply is not tied to any call.
                QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new ElriNia.CallReplyArgs(-1, status)));
            }
            if (status != 0)
            {
                Log("Line Reply " + line.ToString() + " Status=" + Convert.ToString(status, 16));
                replyPending = -1;
            }
            else
                replyPending = 0;
        }
        public virtual void reply(MimeVio.ICall call, int status)
        {
            if (status != 0)
            {
                MimeVio.LineErrReturn er = (MimeVio.LineErrReturn)status;
                // The failure is logged before replyPending is touched, so the log shows the
                // status as received.
                Log(String.Format("Call Reply Error 0x{0}/{1} for call {2}", Convert.ToString(status, 16), er, call.Descriptor));
            }
            if (OnTspReply != null)
                OnTspReply(new ElriNia.CallReplyArgs(replyPending, status));
            // replyPending is reset before the failure check, so only a negative status is stored
            // back. Positive non-zero statuses leave it at 0.
            replyPending = 0;
            if (status != 0 || m_tspReq)
            {
                if (status < 0)
                    replyPending = status;
                m_tspReq = false;
                if (call.State == ElriNia.CallStates.ParkHold)
                {
                    Log("Removing ParkHold call " + call);
                    // Forcing a ParkHold call to Idle and running it through callStateChange makes
                    // the idle branch remove it, so a failed request does not leave the call
                    // parked in the lists.
                    call.State = ElriNia.CallStates.Idle;
                    callStateChange(call, call.State, 0, (int)TapiProvider.LINECALLPRIVILEGE_OWNER);
                }
                // Hidden calls still update replyPending but publish no CallReply.
                if (!call.isHidden())
                {
                    QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new ElriNia.CallReplyArgs(call.CallHandle, status)));
                }
                else
                    Log("Ignoring reply for hidden call");
            }
            // A call whose handle is zero never reached the switch. A failed reply for it is the
            // only point where it gets removed.
            if (status != 0 && ((MimeVio.CCall)call).CallHandle == 0)
            {
                removeCall(call);
            }
            // The parker check comes last, so the park result is applied after the reply has been
            // published and replyPending has been reset.
            if (parker == call || call.State == ElriNia.CallStates.ParkHold)
            {
                MimeVio.ICall local = call;
                if (status != 0)
                {
                    parker = null;
                    Log("CallReply:  Park failed for " + local);
                    // A failed park returns the call to Disconnected, refreshed from the API, and
                    // replays it so it is handled like any disconnect.
                    local.State = ElriNia.CallStates.Disconnected;
                    ((CCall)local).RefreshState();
                    callStateChange(local, local.State, 0, (int)TapiProvider.LINECALLPRIVILEGE_OWNER);
                }
                else
                {
                    Log("CallReply:  Park succeeded for " + local);
                    ElriNia.SelteLioDevice search = null;
                    if (!String.IsNullOrEmpty(local.ParkLocation))
                    {
                        Log("Park Location = [{0}]", local.ParkLocation);
                        // Only the digits after the first ':' are kept. IndexOf returns -1 when
                        // there is no colon, and the increment then starts the scan at index 0.
                        // For example, "Park:12 34" gives "1234" and "5678" stays "5678".
                        int idx = local.ParkLocation.IndexOf(':');
                        idx++;
                        StringBuilder buf = new StringBuilder();
                        for (int c = idx; c < local.ParkLocation.Length; c++)
                        {
                            if (Char.IsDigit(local.ParkLocation[c]))
                                buf.Append(local.ParkLocation[c]);
                            else
                                Log("Skip park location char " + local.ParkLocation[c]);
                        }
                        local.Descriptor.ParkLocation = buf.ToString();
                        // This looks up the device that owns the orbit number. Only a device
                        // managed here can hold the linkage; otherwise the parked call is shown as
                        // Idle.
                        search = CtiManager.CurrentDevices.FindByNumber(local.ParkLocation);
                    }
                    if (search == null)
                    {
                        local.State = ElriNia.CallStates.Idle;
                    }
                    else 
                    {
                        // The cast assumes every device in CurrentDevices is a CiscoDevice. Any
                        // other type throws here.
                        if (((CiscoDevice)search).CreateParkLinkage(this, local))
                        {
                            // A linked park shows as ParkHold, while a failed linkage turns a
                            // ParkHold call into Disconnected.
                            if (local.State != ElriNia.CallStates.ParkHold)
                                local.State = ElriNia.CallStates.ParkHold;
                        }
                        else if (local.State == ElriNia.CallStates.ParkHold)
                        {
                            local.State = ElriNia.CallStates.Disconnected;
                            ((CCall)local).RefreshState();
                        }
                    }

                    Log("CallReply:  Deallocate call handle for parked call " + local);
                    // The parked call's handle is given back after the switch accepts the park.
                    // The descriptor stays in the lists so subscribers still see the ParkHold or
                    // Idle state queued below.
                    local.deallocate();
                    // Cleared only after the linkage attempt, so a second reply for the same call
                    // no longer matches parker.
                    parker = null;
                    QueueEvent(new DevEventArgs(this, DevEventType.CallState, local.Descriptor));
                }
            }
        }
        public virtual void newRequest(int registration, int reqMode, int detail1, int detail2)
        {
            Log("New Line Request " + Convert.ToString(registration, 16) + " Mode=" +
                Convert.ToString(reqMode, 16) + " Details=" + Convert.ToString(detail1, 16) + " " + Convert.ToString(detail2, 16));
        }

        #endregion
        #endregion

        #region Telephony Commands from PM-Desktop

        /// <summary>
        /// Runs one command from the TSP client. m_tspReq marks the reply that follows for
        /// forwarding as a CallReply event. A non-zero result is replaced with LINEERR_NOREQUEST
        /// and answered at once, because the switch may send no reply for it.
        /// </summary>
        public int ProcessTspCommand(ElriNia.TspCommands cmd, int handle, string number)
        {
            // Default to unknown error
            int result = (int)MimeVio.TapiErrors.LINEERR_NOREQUEST;
            MimeVio.ICall tapiCall = null;
            // Set before the lock is taken. Every reply handler checks it, and the first one to
            // publish clears it.
            m_tspReq = true;
            lock (this)
            {
                try
                {
                    switch (cmd)
                    {
                        case ElriNia.TspCommands.MakeCall:
                            if (!String.IsNullOrEmpty(number))
                            {
                                Log(String.Format("OnReceiveTsp MakeCall {0}", number));
                                this.dial(number, false);
                                // dial() reports no failure, so MakeCall and Dial return 0
                                // whenever a number is given.
                                result = 0;
                            }
                            break;
                        case ElriNia.TspCommands.Dial:
                            if (!String.IsNullOrEmpty(number))
                            {
                                Log(String.Format("OnReceiveTsp Dial {0}", number));
                                this.dial(number, false);
                                result = 0;
                            }
                            break;
                        case ElriNia.TspCommands.Drop:
                            // Commands that take a handle start from CALLUNAVAIL and succeed only
                            // when the handle is positive and tracked.
                            result = (int)MimeVio.TapiErrors.LINEERR_CALLUNAVAIL;
                            if (handle > 0)
                            {
                                tapiCall = FindTapiCall(handle);
                                if (tapiCall != null)
                                {
                                    Log(String.Format("OnReceiveTsp Drop {0}", tapiCall.Descriptor));
                                    this.drop(tapiCall.CallHandle);
                                    result = 0;
                                }
                            }
                            break;
                        case ElriNia.TspCommands.Answer:
                            result = (int)MimeVio.TapiErrors.LINEERR_CALLUNAVAIL;
                            if (handle > 0)
                            {
                                tapiCall = FindTapiCall(handle);
                                if (tapiCall != null)
                                {
                                    Log(String.Format("OnReceiveTsp Answer {0}", tapiCall.Descriptor));
                                    answer(handle);
                                    result = 0;
                                }
                            }
                            break;
                        case ElriNia.TspCommands.Hold:
                            result = (int)MimeVio.TapiErrors.LINEERR_CALLUNAVAIL;
                            if (handle > 0)
                            {
                                tapiCall = FindTapiCall(handle);
                                if (tapiCall != null)
                                {
                                    Log("OnReceiveTsp Hold");
                                    hold(handle);
                                    result = 0;
                                }
                            }
                            break;
                        case ElriNia.TspCommands.Unhold:
                            result = (int)MimeVio.TapiErrors.LINEERR_CALLUNAVAIL;
                            if (handle > 0)
                            {
                                tapiCall = FindTapiCall(handle);
                                if (tapiCall != null)
                                {
                                    Log(String.Format("OnReceiveTsp Unhold {0}", tapiCall.Descriptor));
                                    unhold(handle);
                                    result = 0;
                                }
                            }
                            break;
                        case ElriNia.TspCommands.BlindTransfer:
                            if (!String.IsNullOrEmpty(number))
                            {
                                Log(String.Format("OnReceiveTsp BlindTransfer to {0}", number));
                                blindTransfer(number, false);
                                result = 0;
                            }
                            break;
                        case ElriNia.TspCommands.SetupTransfer:
                            Log("OnReceiveTsp SetupTransfer");
                            setupTransfer(String.Empty, false);
                            // Success means setupTransfer left a consult call in m_consultCall.
                            if (this.m_consultCall != null)
                            {
                                result = 0;
                            }
                            break;
                        case ElriNia.TspCommands.SetupConference:
                            Log("OnReceiveTsp SetupConference");
                            this.setupConference(String.Empty);
                            if (this.m_consultCall != null)
                            {
                                result = 0;
                            }
                            break;
                        case ElriNia.TspCommands.CompleteTransfer:
                            Log("OnReceiveTsp CompleteTransfer");
                            this.completeTransfer();
                            // CompleteTransfer and AddToConference report 0 at once, and their
                            // outcome arrives later as a reply.
                            result = 0;
                            break;
                        case ElriNia.TspCommands.AddToConference:
                            Log("OnReceiveTsp AddToConference");
                            this.addToConference();
                            result = 0;
                            break;
                        case ElriNia.TspCommands.PrepareAddToConference:
                            Log("OnReceiveTsp PrepareAddToConference");
                            this.extendConference(String.Empty);
                            if (this.m_consultCall != null)
                            {
                                result = 0;
                            }
                            break;
                    }
                    // For some of the commands processed above, we must 
                    // return a response now, because no reply event
                    // will come from the switch (i.e. many times there
                    // are no reply events for the Call.Blind_Transfer plugin command,
                    // most times however there will be a genuine reply...)
                    if (result != 0)
                    {
                        result = (int)MimeVio.TapiErrors.LINEERR_NOREQUEST;
                        SendTspReply(this.replyPending, result);
                    }
                }
                catch (Exception ex)
                {
                    Log(String.Format("ProcessTspCommand Error: {0}", ex.Message));
                    Log(ex.StackTrace);
                }
            }
            return result;
        }

        /// <summary>
        /// Clears m_tspReq after queueing, so each TSP request gets only one CallReply event.
        /// </summary>
        internal void SendTspReply(int reqId, int result)
        {
            try
            {
                // The TSP hook is always called, while the CallReply event goes out only for a
                // request still marked in m_tspReq.
                if (OnTspReply != null)
                    this.OnTspReply(new ElriNia.CallReplyArgs(reqId, result));
                if (m_tspReq)
                {
                    QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new ElriNia.CallReplyArgs(reqId, result)));
                    m_tspReq = false;
                }
            }
            catch { }
        }
        #endregion

        #region Telephony Events for Phone Devices

        #region IPhoneListener
        public virtual void phoneCreate(MimeVio.IPhone phone)
        {
            Log(true, "Phone Created");
        }
        public virtual void phoneClose(MimeVio.IPhone phone)
        {
            Log(true, "Phone Closed");
        }
        public virtual void phoneRemove(MimeVio.IPhone phone)
        {
            Log(true, "Phone Removed");
        }
        public virtual void phoneButton(MimeVio.IPhone phone, int buttonID, int mode, int state)
        {
            try
            {
                // Only logs the button with its mode and state. A failure is logged with force.
                PhoneButtonModes m = (PhoneButtonModes)mode;
                PhoneButtonStates s = (PhoneButtonStates)state;
                Log(String.Format("phoneButton: {0} mode {1} state {2}", buttonID,
                    m, s));
            }
            catch (Exception ex)
            {
                Log(true, "phoneButton Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Any phone reply, success or failure, clears phonePending, so WaitPhoneReply only reports
        /// that a reply arrived.
        /// </summary>
        public virtual void phoneReply(MimeVio.IPhone phone, int requestID, int status)
        {
            try
            {
                if (status != 0)
                {
                    Log("Phone Reply " + Convert.ToString(requestID, 16) + " " + Convert.ToString(status, 16) + "(" + status + ")");
                }
                else if (LogUtil.Verbose)
                    Log(String.Format("PhoneReply Success for {0}", Convert.ToString(requestID, 16)));
                // Cleared for success and failure alike.
                phonePending = 0;
            }
            catch (Exception ex)
            {
                Log(true, "PhoneReply Error: " + ex.Message);
            }
        }
        /// <summary>
        /// A display change is cached in lastDisplay and published. Lamp changes are only logged.
        /// </summary>
        public virtual void phoneState(MimeVio.IPhone phone, int phoneState, int details)
        {
            bool display = false;
            string msg;
            lock (TapiLock)
            {
                try
                {
                    if ((phoneState & (int)CommonTapi.PHONESTATE.PHONESTATE_DISPLAY) != 0)
                    {
                        msg = phone.getDisplay();
                        try
                        {
                            // tapiLine.Online is checked only to log.
                            if (!tapiLine.Online)
                            {
                                Log("Tapi Line is Offline!");
                            }
                            lastDisplay = msg;
                            // m_display never holds null, so UpdateFeatureMask can read its Length
                            // safely.
                            m_display = msg ?? String.Empty;
                            QueueEvent(new DevEventArgs(this, DevEventType.Displayvent, lastDisplay));
                        }
                        catch (Exception ex)
                        {
                            Log("phoneDisplay Error: " + ex.Message);
                            Log(ex.StackTrace);
                        }
                        display = true;
                    }
                    if ((phoneState & (int)CommonTapi.PHONESTATE.PHONESTATE_LAMP) != 0)
                    {
                        // details is the lamp's button ID, and its mode is only logged.
                        LampModes mode = (LampModes)phone.getPhoneLamp(details);
                        Log(String.Format("CiscoDevice.phoneState:  Lamp update {0} mode = {1}", details, mode));
                    }
                    else if (!display)
                        Log("Phone State Event: " + Convert.ToString(phoneState, 16) + "; Details: " + Convert.ToString(details, 16));
                }
                catch (Exception ex)
                {
                    Log(String.Format("PhoneState Error: {0}", ex.Message));
                }
            }
        }
        public virtual void phoneDevSpecific(MimeVio.IPhone phone, int parm1, int parm2, int parm3)
        {
            Log("Phone Dev Specific " + Convert.ToString(parm1, 16) + " " +
                Convert.ToString(parm2, 16) + " " + Convert.ToString(parm3, 16));
            // Reads the phone status to dump its device-specific bytes, so m_phone must be open.
            MimeVio.IPhoneStatus status = m_phone.getStatus();
            if (status != null)
            {
                {
                    StringBuilder buf = new StringBuilder();
                    byte[] array = status.DevSpecificBytes;
                    buf.Append("Data Length = ");
                    buf.Append(array.Length);
                    // Longer blocks print the first 12 bytes in hex and the rest as ASCII text; 20
                    // bytes, for example, give 12 hex values and 8 characters. Blocks of 12 bytes
                    // or fewer print every byte in hex.
                    if (array.Length > 12)
                    {
                        for (int a = 0; a < 12; a++)
                        {
                            if (a > 0)
                                buf.Append(", ");
                            buf.Append(String.Format("0x{0}", Convert.ToString(array[a], 16)));
                        }
                        string msg;
                        msg = UnicodeEncoding.ASCII.GetString(array, 12, array.Length - 12);
                        buf.Append("              \r\nDeviceSpecific Text = ");
                        buf.Append(msg);
                    }
                    else
                    {
                        for (int a = 0; a < array.Length; a++)
                        {
                            if (a > 0)
                                buf.Append(", ");
                            buf.Append(String.Format("0x{0}", Convert.ToString(array[a], 16)));
                        }
                    }
                    Log("DevSpecific Status = " + buf.ToString());
                }

            }

        }
        #endregion

        #region Hotline (Park Monitor) Logic
        /// <summary>
        /// Called on the orbit's device after a park succeeds. It links this device's active,
        /// current or only call to the originator's parked call. An older linkage is ended by
        /// sending its call to DevSpecific. Returns false when no local call can be found.
        /// </summary>
        public virtual bool CreateParkLinkage(CiscoDevice originator, MimeVio.ICall origCall)
        {
            bool retval = false;
            try
            {
                // Reset first, so when no local call can be found, m_localParkCall stays null.
                m_localParkCall = null;
                if (m_calls.Count > 0)
                {
                    // The order of preference is the active call, then the current call, then the
                    // only call when exactly one exists.
                    if (m_activeCall != null)
                    {
                        m_localParkCall = m_activeCall;
                    }
                    else if (m_curCall != null)
                    {
                        m_localParkCall = m_curCall;
                    }
                    else if (m_calls.Count == 1)
                    {
                        m_localParkCall = m_calls[0];
                    }
                    if (m_localParkCall != null)
                    {
                        if (m_parkOriginator != null && m_parkOrigCall != null)
                        {
                            Log(true, String.Format("CiscoDevice.CreateParkLinkage:  Force removal of linked call {0} for {1}",
                            m_parkOrigCall, m_parkOriginator.Descriptor.Number));
                            m_parkOrigCall.State = ElriNia.CallStates.DevSpecific;
                            m_parkOriginator.callStateChange(m_parkOrigCall, ElriNia.CallStates.DevSpecific, 0, 0);
                        }
                        m_parkOriginator = originator;
                        m_parkOrigCall = origCall;
                        Log(true, String.Format("CiscoDevice.CreateParkLinkage:  Created linkage to originator call " +
                            m_parkOrigCall, 0));
                        retval = true;
                    }
                    else
                    {
                        Log(true, "CreateParkLinkage:  Unable to find local call for originator " + origCall);
                    }
                }
            }
            catch (Exception ex)
            {
                Log(true, "Exception creating Park linkage: " + ex.Message);
            }
            return retval;
        }
        public virtual void RemoveParkLinkage()
        {
            // Clears the local call's ParkLocation and all three linkage fields without touching
            // the originator's call, then republishes the device state.
            if (m_localParkCall != null)
            {
                m_localParkCall.ParkLocation = String.Empty;
            }
            m_localParkCall = null;
            m_parkOrigCall = null;
            m_parkOriginator = null;
            UpdateFeatureMask(true);

        }
        /// <summary>
        /// Turns on all device-specific status flags, park status among them, with a single
        /// message. The buffer is allocated once and reused by StopParkMonitoring.
        /// </summary>
        public void StartParkMonitoring()
        {
            CiscoSetStatusMessages msg = new CiscoSetStatusMessages();
            // All nine flags together give 0xF8F.
            msg.dwStatusMessage = new IntPtr((int)(CiscoDevSpecStatusFlags.MediaStream |
                CiscoDevSpecStatusFlags.CallToneChanged | CiscoDevSpecStatusFlags.IdleTransferReason |
                CiscoDevSpecStatusFlags.SpeedDialChanged | CiscoDevSpecStatusFlags.ParkStatus |
                CiscoDevSpecStatusFlags.DeviceState | CiscoDevSpecStatusFlags.SilentMonitoringTerminated |
                CiscoDevSpecStatusFlags.OtherDeviceStateNotify | CiscoDevSpecStatusFlags.GetIPPort));
            if (pCiscoStatus == IntPtr.Zero)
            {
                // Allocated once and kept for later calls, because memory from AllocHGlobal is not
                // collected.
                pCiscoStatus = Marshal.AllocHGlobal(Marshal.SizeOf(msg));
            }
            // false because the old contents hold no references that would need freeing.
            Marshal.StructureToPtr(msg, pCiscoStatus, false);
            int size = Marshal.SizeOf(msg);
            
            Log("CiscoDevice.StartParkMonitoring:  Call lineDevSpecific");
            // Sent through the line wrapper. A negative result is an error, and a positive one is
            // a request ID that WaitForReply waits on for up to 1 s.
            replyPending = m_line.SendDevSpecific(pCiscoStatus, size);
            if (replyPending < 0)
            {
                Log("CiscoDevice.StartParkMonitoring failed 0x{0}", Convert.ToString(replyPending, 16));
            }
            else
            {
                if (WaitForReply())
                    Log("CiscoDevice.StartParkMonitoring complete.  Set state message to {0}/0x{1}",
                        msg.dwStatusMessage, Convert.ToString(msg.dwStatusMessage.ToInt32(), 16));
                else
                    Log("CiscoDevice.StartParkMonitoring never completed for request 0x{0}",
                        Convert.ToString(replyPending, 16));
            }
        }
        /// <summary>
        /// Sends a zero mask, which turns off every device-specific status message on the line.
        /// </summary>
        public void StopParkMonitoring()
        {
            CiscoSetStatusMessages msg = new CiscoSetStatusMessages();
            msg.dwStatusMessage = new IntPtr(0);
            if (pCiscoStatus == IntPtr.Zero)
            {
                pCiscoStatus = Marshal.AllocHGlobal(Marshal.SizeOf(msg));
            }
            Marshal.StructureToPtr(msg, pCiscoStatus, false);
            // Goes straight to TapiProvider.lineDevSpecific with address 0 and no call handle, not
            // through the line wrapper.
            replyPending = TapiProvider.lineDevSpecific(m_line.Handle, 0, 0,
                pCiscoStatus, Marshal.SizeOf(msg));
            if (replyPending < 0)
            {
                Log("CiscoDevice.StopParkMonitoring failed 0x{0}", Convert.ToString(replyPending, 16));                
            }
            else
            {
                WaitForReply();
                Log("CiscoDevice.StopParkMonitoring complete");
            }
        }
        #endregion

        /// <summary>
        /// lineDevSpecific with a CiscoJoin block passed by reference. dwSize gives the block's
        /// byte size.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineDevSpecific", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineDevSpecificJoin(
            IntPtr hLine,
            uint dwAddressID,
            IntPtr hCall,
            ref CiscoJoin lpParams,
            int dwSize
            );

        /// <summary>
        /// The same entry point taking a raw pointer, for blocks already marshaled, such as
        /// pCiscoStatus.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineDevSpecific", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineDevSpecific(
            IntPtr hLine,
            uint dwAddressID,
            IntPtr hCall,
            IntPtr lpParams,
            int dwSize);

        /// <summary>
        /// Sequential layout, with exactly 14 call slots, as the native call expects for this
        /// block.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class CiscoJoin
        {
            /// <summary>
            /// The block is 4 + 4 + 14 × 4 = 64 bytes, with dwCmd fixed at 10.
            /// </summary>
            public CiscoLineDevSpecificType dwCmd = CiscoLineDevSpecificType.SLDST_JOIN;
            public int dwCallCount = 0;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
            public uint[] dwCalls = new uint[14] ;
        };
        [StructLayout(LayoutKind.Sequential)]
        public class CiscoMessageWaiting
        {
            /// <summary>
            /// dwCmd is 1, and dwLamp defaults to 4, giving an 8-byte block.
            /// </summary>
            public CiscoLineDevSpecificType dwCmd = CiscoLineDevSpecificType.SLDST_MSG_WAITING;
            public int dwLamp = 4;
        }
        /// <summary>
        /// Both fields are IntPtr, so the block's size follows the process bit width.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class CiscoSetStatusMessages
        {
            /// <summary>
            /// dwCmd is 4, and the default mask is ParkStatus alone, 0x80. StartParkMonitoring and
            /// StopParkMonitoring overwrite the mask before sending.
            /// </summary>
            public IntPtr dwCmd = new IntPtr((int)CiscoLineDevSpecificType.SLDST_SET_STATUS_MESSAGES);
            public IntPtr dwStatusMessage = new IntPtr((int)CiscoDevice.CiscoDevSpecStatusFlags.ParkStatus);
        }
        #endregion
    }
}
