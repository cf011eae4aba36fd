/*
 * Turns callbacks from the phone device into state changes and queued device events for one
 * CygnusDevice. ACD agent-state callbacks record the agent state and group and report them through
 * QueueEvent, and USB callbacks update hook state or flag an invalid wave format. Call-state and
 * call-info callbacks arrive through the ...Q methods, which only push a CallEventData through
 * Enqueue; CallEventDispatch drains that queue on its own thread and routes each item to the
 * matching handler, with m_qLock guarding the queue and m_callSignal waking the consumer. Results
 * for answer, break-in and blind-transfer requests clear replyPending, report failures as call
 * replies and pass the result on to SendTspReply. Forward settings and called/caller IDs are read
 * back from m_telBasic under CtiLock, and forward lookups plus caller-ID lookups for unknown calls
 * are moved onto pool threads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

using AcdServer;

using BraviRia;

using ElriNia;

using UdpEvent;

using Audc = BelnetiaControl;
using Belnetia = BELNETIA.Network;
using Cfg = AcdConfigData;
using WL = WaveLib;
using VM = VmApi;

using CtiFeaturesCls = HoldScrConfigData.CtiFeatures;
using Localized = Localization.LocalizedStrings;

namespace TorvoTix.CtiServer
{
    /// <summary>
    /// Implement events so that COM object becomes Thread Safe
    /// Note:  The AD-749Sv2 proved to be exquisitely twitchy when assigning event handlers
    /// at certain times during its start-up.  Don't get smart and move anything unless you've
    /// Actually debugged it and know for sure that it will work.
    /// </summary>
    public partial class CygnusDevice : System.MarshalByRefObject, SelteLioDevice,
        DeviceEventHandler, BlfHandler,
        IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
    {
        internal const int PHONE_STATES_NORMAL = 102;
        internal const int PHONE_STATES_OTHER = 103;
        internal const int BUTTON_STATES_NORMAL = 1;
        internal const int BUTTON_MODES_NORMAL = 55;
        /// <summary>
        /// Single-bit masks: DSS_MASK is bit 20 (1 &lt;&lt; 20 = 1048576) and BUTTON_MASK is bit 17
        /// (1 &lt;&lt; 17 = 131072), so they never overlap and can be combined with | and tested
        /// with &amp;.
        /// </summary>
        internal const int DSS_MASK = 1 << 20;
        internal const int BUTTON_MASK = 1 << 17;
        /// <summary>
        /// Holds the twelve dial-pad characters in order: digits 0 to 9, then * and #.
        /// </summary>
        internal const string DIALPAD = "0123456789*#";
        internal const string ACDLOGIN = "*10";
        internal const string ACDEMERGENCYCALL = "*12";
        internal const string ACDOFFDUTY = "*13";
        internal const string ACDWRAPUP = "*17";
        internal const string DATAHELP = "DataMeeting.chm";
        internal const string DATASTRINGS = "message_data.ddb";

        private const int DESKTOP_CODE = 5300;
        private const int SOFTPHONE_CODE = 1;
        private const int ASSISTANT_CODE = 5;
        private const int ATTENDANT_CODE = 4;
        private const int ENHANCEMENT_CODE = 3;
        private const int JAPAN_CODE = 6;
        private const int CALENDAR_CODE = 9;
        private const int CRM_CODE = 10;
        private const int VMAIL_CODE = 12;

        private const int MAX_LICENSE = 255;

        internal TellaViaBasic m_telBasic;
        internal TellaViaExpand m_telExpand;
        internal CygUsbDevCtrl m_usb;
        internal CygCmn m_common;
        internal CygLcsCollabo m_collab;
        internal CygLicense m_license;
        internal CygRecord m_record;
        internal CygDataConference m_dataConf;
        internal TellaViaExpAcd m_cygAcd;
        internal TellaViaExpSystemVm m_cygVm;
        internal bool m_opened;
        internal bool m_ctiMode;
        internal bool m_sipOnly;

        private ArrayList m_monitors = null;
        private ArrayList m_blfMonitors;
        /// <summary>
        /// GetForwardInfo and the called/caller ID handlers hold this for their whole body, so
        /// those handlers never run at the same time as each other.
        /// </summary>
        private Object CtiLock;		/* Used to protect access to CTI methods */

        internal string[] m_cameraNames;
        internal string[] m_audioNames;
        internal string[] m_audioIds;
        internal string[] m_specialAudioNames;
        internal string[] m_specialAudioIds;

        internal bool loginPending;
        internal bool needOverride;

        internal List<RtcSession> m_rtcSessions;
        internal List<KeyLamp> m_lamps;
        internal TerminalInfo lastTermInfo;
        internal List<TerminalInfo> termInfoList;
        internal List<CallingPartyInfo> partyList;

        internal string m_phoneSpec;
        internal bool m_isJapan;
        internal bool m_isAspire;
        internal string myIP;
        internal bool m_offhook;
        internal bool m_canHook;
        internal bool m_speakerOffhook;
        internal KeyLamp m_MWLamp;
        internal bool confPending;
        internal bool sipIncoming;
        internal bool stoppingTransfer;
        // Optional feature equipment
        internal bool m_opt16;
        internal bool m_dss60;

        internal List<KeyLampArgs> m_pendLamps;

        // Display Manager Block
        private List<string> _greetingNames;

        internal string m_timeFormat;
        internal bool m_24Hour;
        internal int m_timeLine;
        internal int m_timeCol;
        internal bool m_zeroAM;
        internal bool m_zeroPM;

        // Date/Time Formatting Data
        internal StringCollection m_monthStrings;
        internal StringCollection m_dayStrings;

        // Display Update
        internal System.Threading.Timer m_timeHandler;
        internal int m_talkTime;
        internal DateTime m_lastTime;
        internal bool m_showTime;
        internal string m_rawDisplay;
        internal int OwnerCount;
        internal bool m_initDone;
        internal int MaxHold;

        // ACD Stuff
        internal AcdButtons m_acdCommands;
        internal AcdAgentStates m_acdState;
        internal int loginKey;
        internal int wrapKey;
        internal int restKey;
        internal int emgKey;
        internal bool loggedIn;
        internal int m_acdGrp;
        internal bool m_autoHead;

        bool licPending;
        bool licOK;
        int licShortage;
        LicenseMode m_acquiredLicense;
        bool m_enhancedCrm;
        bool m_calendar;

        System.Timers.Timer tmrWaitForMsgCounts;

        /// <summary>
        /// FIFO of CallEventData. The ...Q callbacks fill it through Enqueue, and only
        /// CallEventDispatch drains it. Every change to the queue happens while m_qLock is held.
        /// </summary>
        Queue m_callEvents;
        /// <summary>
        /// Auto-reset event that Enqueue sets to wake CallEventDispatch. A Set that arrives while
        /// the dispatcher is still busy stays signaled until its next WaitOne, so that wake-up is
        /// not lost.
        /// </summary>
        AutoResetEvent m_callSignal;
        /// <summary>
        /// Used as a mutex rather than as a signal: WaitOne takes it and Set releases it, and
        /// auto-reset lets one waiter through per Set. It has to start in the signaled state, or
        /// the first Enqueue blocks forever.
        /// </summary>
        AutoResetEvent m_qLock;
        Thread m_callQThread;

        private CallRemoveEvent _callRemoved;
        private CallStateEvent _callStateChanged;
        private CallInfoEvent _callInfoChanged;
        private CallReplyEvent _callReply;
        private DisplayChangeEvent _displayChanged;
        private LampChangeEvent _lampChanged;
        private FeatureChangeEvent _featureChanged;
        private DeviceStateChangeEvent _deviceStateChanged;
        private MessageWaitingChangeEvent _messageWaitingChanged;
        private AcdAgentStateEvent _agentStateChanged;
        internal ParkStateEvent _ParkOrbitChanged;

        internal object _EventLock;
        internal object _CallLock;
        internal object _StateLock;
        internal object _DisplayLock;

        internal CtiUser m_curUser;
        internal DeviceDescriptor m_desc;
        internal int m_headsetKey;
        internal int m_fixedType;
        internal bool m_loggedIn;
        internal bool m_ignoreDrop;
        internal bool m_rtpEncrypt;
        internal bool m_msgWait;
        internal bool m_showAll;

        /// <summary>
        /// Only logs the group. Unlike the agent-state handlers below, it changes no state and
        /// queues no event.
        /// </summary>
        void OnAcdEmergencyOffering(int acdGroup, int keyNumber, int callKind, string information)
        {
            Log("OnAcdEmergencyOffering: Group {0}", acdGroup);
        }

        /// <summary>
        /// Records the state and group, then reports them through QueueEvent as
        /// AT_AGENT_STATE_CHANGED, tagged with this device's number. Each OnAgentState handler
        /// follows this pattern and differs only in the state it stores.
        /// </summary>
        void OnAgentStateBusyAcd(int acdGroup)
        {
            Log("OnAgentStateBusy: Group {0}", acdGroup);
            m_acdState = AcdAgentStates.AS_BUSY;
            m_acdGrp = acdGroup;
            QueueEvent(new DevEventArgs(this, DevEventType.AT_AGENT_STATE_CHANGED,
                new AgentStateArgs(m_desc.Number, m_acdState, acdGroup)));
        }

        /// <summary>
        /// Logged-off is reported to listeners as AS_OUT_OF_SERVICE.
        /// </summary>
        void OnAgentStateLoggedOff(int acdGroup)
        {
            Log("OnAgentStateLoggedOff: Group {0}", acdGroup);
            m_acdGrp = acdGroup;
            m_acdState = AcdAgentStates.AS_OUT_OF_SERVICE;
            QueueEvent(new DevEventArgs(this, DevEventType.AT_AGENT_STATE_CHANGED,
                new AgentStateArgs(m_desc.Number, m_acdState, acdGroup)));
        }

        void OnAgentStateNotReady(int acdGroup)
        {
            Log("OnAgentStateNotReady: Group {0}", acdGroup);
            m_acdState = AcdAgentStates.AS_NOT_READY;
            m_acdGrp = acdGroup;
            QueueEvent(new DevEventArgs(this, DevEventType.AT_AGENT_STATE_CHANGED,
                new AgentStateArgs(m_desc.Number, m_acdState, acdGroup)));
        }

        void OnAgentStateReady(int acdGroup)
        {
            Log("OnAgentStateReady: Group {0}", acdGroup);
            m_acdState = AcdAgentStates.AS_READY;
            m_acdGrp = acdGroup;
            QueueEvent(new DevEventArgs(this, DevEventType.AT_AGENT_STATE_CHANGED,
                new AgentStateArgs(m_desc.Number, m_acdState, acdGroup)));
        }

        /// <summary>
        /// Unknown is mapped to AS_NOT_READY, so listeners cannot tell it apart from
        /// OnAgentStateNotReady; only the log shows the difference.
        /// </summary>
        void OnAgentStateUnknown(int acdGroup)
        {
            Log("OnAgentStateUnkown: Group {0}", acdGroup);
            m_acdState = AcdAgentStates.AS_NOT_READY;
            m_acdGrp = acdGroup;
            QueueEvent(new DevEventArgs(this, DevEventType.AT_AGENT_STATE_CHANGED,
                new AgentStateArgs(m_desc.Number, m_acdState, acdGroup)));
        }

        /// <summary>
        /// Working-after-call is reported as AS_WRAP_UP.
        /// </summary>
        void OnAgentStateWorkingAfterCall(int acdGroup)
        {
            Log("OnAgentStateWorkingAfterCall: Group {0}", acdGroup);
            m_acdState = AcdAgentStates.AS_WRAP_UP;
            m_acdGrp = acdGroup;
            QueueEvent(new DevEventArgs(this, DevEventType.AT_AGENT_STATE_CHANGED,
                new AgentStateArgs(m_desc.Number, m_acdState, acdGroup)));
        }

        /// <summary>
        /// A success (0) is silent, and any other result is only logged in hex: 255 logs as "ff",
        /// and -1 logs as "ffffffff". Unlike the answer, break-in and transfer result handlers,
        /// this sends no event and no TSP reply.
        /// </summary>
        void OnAcdResult(int requestId, int result)
        {
            if (result != 0)
            {
                Log("OnAcdResult: {0}", Convert.ToString(result, 16));
            }
        }

        /// <summary>
        /// Maps raw USB event codes to hook state or an audio-format failure. Codes other than the
        /// three tested here are only logged.
        /// </summary>
        void UsbOnDeviceEvent(int eventId)
        {
            if (eventId == 0x40)
            {
                Log("UsbDeviceEvent OnHook");
                m_offhook = false;
            }
            else if (eventId == 0x41)
            {
                Log("UsbDeviceEvent OffHook");
                m_offhook = true;
            }
            else if (eventId == -2147483616)
            {
                Log("UsbDeviceEvent Wave Format Error 0x{0}", Convert.ToString(eventId, 16));
                m_validWaveFmt = false;
                if (_usbAudioDeviceFail != null)
                {
                    Log("UsbOnDeviceEvent:  Raise InavlidAudioFormat");
                    _usbAudioDeviceFail(this, new EventArgs());
                }
                else
                {
                    Log("UsbOnDeviceEvent:  Queue InvalidAudio Event");
                    QueueEvent(new DevEventArgs(this, DevEventType.AT_INVALID_AUDIO_FORMAT,
                        new AudioEventArgs(DevEventType.AT_INVALID_AUDIO_FORMAT, new AudioEventData(false, 0, null))));
                }
            }
            else
            {
                Log("UsbDeviceEvent Unexpected Value 0x{0}", Convert.ToString(eventId, 16));
            }
        }

        /// <summary>
        /// Runs on the finalizer thread. Logout is sent only while still logged in, and the other
        /// references are just dropped. The whole body sits in try/catch because an exception
        /// leaving a finalizer ends the process.
        /// </summary>
        ~CygnusDevice()
        {
            try
            {
                if (m_telBasic != null && m_loggedIn)
                {
                    m_telBasic.Logout();
                    m_telBasic = null;
                }
                if (m_telExpand != null)
                {
                    m_telExpand = null;
                }
                if (m_usb != null)
                {
                    m_usb = null;
                }
            }
            catch (Exception e)
            {
                Log("Finalizer Failure: " + e.Message);
            }
        }

        public CygCmn CygnusCommon
        {
            get { return m_common; }
            set { m_common = value; }
        }

        /// <summary>
        /// Body of the call-event thread. It waits for m_callSignal, then drains the whole queue,
        /// routing each item by IsCallInfo to a call-info or a call-state handler. Because every
        /// handler runs here one after another, events for all keys are handled in the order they
        /// were enqueued. The loop ends only through ThreadAbortException, which is caught and
        /// logged.
        /// </summary>
        internal void CallEventDispatch()
        {
            try
            {
                while (true)
                {
                    // The 500 ms timeout means the queue is rechecked even without a signal. The
                    // return value is ignored because the Count check below decides either way.
                    m_callSignal.WaitOne(500, false);
                    // Dequeue takes m_qLock, as Enqueue does; this thread is the only one that
                    // dequeues.
                    while (m_callEvents.Count > 0)
                    {
                        CallEventData d;
                        m_qLock.WaitOne();
                        try
                        {
                            d = (CallEventData)m_callEvents.Dequeue();
                        }
                        finally
                        {
                            m_qLock.Set();
                        }
                        // Only the offering state passes Flags on; every other handler gets just
                        // the key and call kind. States or info kinds without a case here are
                        // dropped without a log entry.
                        if (d.IsCallInfo)
                        {
                            switch (d.InfoState)
                            {
                                case CallInfoStates.CS_BEARERMODE:
                                    OnCallInfoStateBearerMode(d.Key, d.Kind);
                                    break;
                                case CallInfoStates.CS_CALLEDID:
                                    OnCallInfoStateCalledId(d.Key, d.Kind);
                                    break;
                                case CallInfoStates.CS_CALLERID:
                                    OnCallInfoStateCallerId(d.Key, d.Kind);
                                    break;
                                case CallInfoStates.CS_CONNECTEDID:
                                    OnCallInfoStateConnectedId(d.Key, d.Kind);
                                    break;
                                case CallInfoStates.CS_ORIGIN:
                                    OnCallInfoStateOrigin(d.Key, d.Kind);
                                    break;
                                case CallInfoStates.CS_REASON:
                                    OnCallInfoStateReason(d.Key, d.Kind);
                                    break;
                                case CallInfoStates.CS_REDIRECTINGID:
                                    OnCallInfoStateRedirectingId(d.Key, d.Kind);
                                    break;
                                case CallInfoStates.CS_TRUNK:
                                    OnCallInfoStateTrunk(d.Key, d.Kind);
                                    break;
                            }
                        }
                        else
                        {
                            switch (d.State)
                            {
                                case CallStates.CSTATE_IDLE:
                                    OnCallStateIdle(d.Key, d.Kind);
                                    break;
                                case CallStates.CSTATE_OFFERING:
                                    OnCallStateOffering(d.Key, d.Kind, d.Flags);
                                    break;
                                case CallStates.CSTATE_DIALTONE:
                                    OnCallStateDialTone(d.Key, d.Kind);
                                    break;
                                case CallStates.CSTATE_DIALING:
                                    OnCallStateDialing(d.Key, d.Kind);
                                    break;
                                case CallStates.CSTATE_BUSY:
                                    OnCallStateBusy(d.Key, d.Kind);
                                    break;
                                case CallStates.CSTATE_CONNECTED:
                                    OnCallStateConnected(d.Key, d.Kind);
                                    break;
                                case CallStates.CSTATE_PROCEEDING:
                                    OnCallStateProceeding(d.Key, d.Kind);
                                    break;
                                case CallStates.CSTATE_DISCONNECTED:
                                    OnCallStateDisconnected(d.Key, d.Kind);
                                    break;
                                case CallStates.CSTATE_ON_HOLD:
                                    OnCallStateOnHold(d.Key, d.Kind);
                                    break;
                                case CallStates.CSTATE_ON_HOLD_PEND_TRANS:
                                    OnCallStateOnHoldPendingTransfer(d.Key, d.Kind);
                                    break;
                                case CallStates.CSTATE_ON_HOLD_PEND_CONF:
                                    OnCallStateOnHoldPendConf(d.Key, d.Kind);
                                    break;
                                case CallStates.CSTATE_CONFERENCED:
                                    OnCallStateConferenced(d.Key, d.Kind);
                                    break;
                                case CallStates.CSTATE_RINGBACK:
                                    OnCallStateRingBack(d.Key, d.Kind);
                                    break;
                                case CallStates.CSTATE_SPECIAL_INFO:
                                    OnCallStateSpecialInfo(d.Key, d.Kind);
                                    break;
                                case CallStates.CSTATE_UNKNOWN:
                                    OnCallStateUnknown(d.Key, d.Kind);
                                    break;
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException e)
            {
                Log("CallEventDispatch Abort {0}", e.Message);
            }
        }

        /// <summary>
        /// Called on device callback threads. The signal is set before m_qLock is released. The
        /// dispatcher may therefore wake and block briefly on m_qLock, but it never sees the signal
        /// before the item is in the queue.
        /// </summary>
        private void Enqueue(CallEventData item)
        {
            m_qLock.WaitOne();
            m_callEvents.Enqueue(item);
            m_callSignal.Set();
            m_qLock.Set();
        }

        /// <summary>
        /// Each ...Q method is a device callback for one call event. It only wraps the key and call
        /// kind in a CallEventData and enqueues it, so the device thread returns at once and the
        /// real handler runs later on the dispatch thread.
        /// </summary>
        void OnCallInfoStateBearerModeQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallInfoStates.CS_BEARERMODE, keyNum, callKind));
        }


        void OnCallInfoStateCalledIdQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallInfoStates.CS_CALLEDID, keyNum, callKind));
        }


        void OnCallInfoStateCallerIdQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallInfoStates.CS_CALLERID, keyNum, callKind));
        }

        void OnCallInfoStateConnectedIdQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallInfoStates.CS_CONNECTEDID, keyNum, callKind));
        }

        void OnCallInfoStateOriginQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallInfoStates.CS_ORIGIN, keyNum, callKind));
        }


        void OnCallInfoStateReasonQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallInfoStates.CS_REASON, keyNum, callKind));
        }

        void OnCallInfoStateRedirectingIdQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallInfoStates.CS_REDIRECTINGID, keyNum, callKind));
        }

        void OnCallInfoStateTrunkQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallInfoStates.CS_TRUNK, keyNum, callKind));
        }

        void OnCallStateBusyQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.CSTATE_BUSY, keyNum, callKind));
        }

        void OnCallStateConferencedQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.CSTATE_CONFERENCED, keyNum, callKind));
        }

        void OnCallStateConnectedQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.CSTATE_CONNECTED, keyNum, callKind));
        }

        void OnCallStateDialingQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.CSTATE_DIALING, keyNum, callKind));
        }

        void OnCallStateDialToneQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.CSTATE_DIALTONE, keyNum, callKind));
        }

        void OnCallStateDisconnectedQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.CSTATE_DISCONNECTED, keyNum, callKind));
        }

        void OnCallStateIdleQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.CSTATE_IDLE, keyNum, callKind));
        }


        /// <summary>
        /// Offering is the one call event that also carries flags, which CallEventDispatch later
        /// hands to OnCallStateOffering.
        /// </summary>
        void OnCallStateOfferingQ(int keyNum, int callKind, int flags)
        {
            Enqueue(new CallEventData(CallStates.CSTATE_OFFERING, keyNum, callKind, flags));
        }

        void OnCallStateOnHoldQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.CSTATE_ON_HOLD, keyNum, callKind));
        }

        void OnCallStateOnHoldPendConfQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.CSTATE_ON_HOLD_PEND_CONF, keyNum, callKind));
        }

        void OnCallStateOnHoldPendingTransferQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.CSTATE_ON_HOLD_PEND_TRANS, keyNum, callKind));
        }

        void OnCallStateProceedingQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.CSTATE_PROCEEDING, keyNum, callKind));
        }

        void OnCallStateRingBackQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.CSTATE_RINGBACK, keyNum, callKind));
        }

        void OnCallStateSpecialInfoQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.CSTATE_SPECIAL_INFO, keyNum, callKind));
        }

        void OnCallStateUnknownQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.CSTATE_UNKNOWN, keyNum, callKind));
        }

        /// <summary>
        /// The answer, break-in and blind-transfer result callbacks clear this to 0 as soon as the
        /// device reports an outcome, whether success or failure.
        /// </summary>
        internal int replyPending;
        internal int nextRequest;
        internal bool waitForConsult;
        internal bool waitCompleteTransfer;
        internal int completeTransferWaitTime;
        internal string lastDisplay;
        internal string lastDialed;

        /// <summary>
        /// GetForwardInfo rebuilds these from the device's forward settings. m_fwdMode is a set of
        /// ForwardModes flags combined with | and tested with &amp;.
        /// </summary>
        internal ForwardStates m_fwdState;
        internal ForwardModes m_fwdMode;
        internal TelephonyFeatures m_FeatureMask;
        internal CallDescriptor m_curCall;
        internal CallDescriptor m_actCall;
        internal CallDescriptor m_xferCall;
        internal CallDescriptor m_confCall;
        internal CallDescriptor m_consultCall;
        internal CallDescriptor parker;
        internal List<int> m_confKeys;
        internal CallDescriptor voCall;
        internal CallDescriptor pageCall;
        internal bool pagePending;
        /// <summary>
        /// OnAnswerResult clears this when an answer on its key fails while the call is still live.
        /// </summary>
        internal CallDescriptor pendingCall;
        internal CallDescriptor campCall;
        internal CallDescriptorList m_calls;

        private CallInfoEvent _secondaryCallInfo;
        private CallStateEvent _secondaryCallState;
        private CallReplyEvent _secondaryCallReply;

        // Video
        internal CygVideo m_video;
        internal IVideoEvent m_vidEvent;
        internal int m_localPort;
        internal int m_lastVidErr;
        internal bool m_videoOK;
        internal VideoDescriptor m_myVidSettings;
        internal List<VideoDescriptor> m_sessions;

        // Collaboration
        internal ICollabEvent m_rtcHandler;
        internal RtcSession rtcCurSession;
        internal bool m_collabOK;

        // Audio
        internal WL.RecordingSession m_recSess;
        internal bool m_recordOK;
        /// <summary>
        /// UsbOnDeviceEvent sets this to false when it gets the wave-format error code.
        /// </summary>
        internal bool m_validWaveFmt;
        internal int m_playDevice;
        internal int m_recDevice;
        internal string m_recFile;
        internal LiveRecordConfig m_recCfg;
        internal bool m_greetActive;
        private PlaybackCompleteEvent _playbackComplete;
        private RecordingSaved _recordingSaved;
        private EventHandler _usbAudioDeviceFail;

        // Data Conference
        private bool m_dcOK;
        private IDataConfEvent m_dcEvent;
        private bool m_dcOwner;
        private bool m_dcActive;
        private bool noFlash;

        // Voice Mail
        internal bool m_vmAvail;
        internal bool _signedIn;
        internal int vmPending;
        internal int vmResult;
        internal object VmLock;
        internal bool m_vmPlaying;
        private VmVoidEvent _vmVoidEvent;
        private VmRecordingEvent _vmRecordingEvent;
        private VmMessageEvent _vmMessageEvent;
        private VmBoxInfoEvent _vmBoxInfoEvent;
        private VmBoxCountEvent _vmBoxCountEvent;
        private VmMessageCountEvent _vmMessageCountEvent;
        private VmResultEvent _vmResultEvent;
        private VmVoidEvent _vmVoidEvent2;
        private VmStringEvent _vmStringEvent;
        private VmVoidEvent _vmVoidEvent3;
        private VmStringEvent _vmStringEvent2;
        private VmStringEvent _vmStringEvent3;

        /// <summary>
        /// Handles the device's reply to an answer request. On success it only logs, and notes when
        /// the answered key differs from pendingCall. On failure it queues a call reply for the
        /// call found on that key with kind 1, unless that call is already connected, and may clear
        /// pendingCall. The raw result always goes to SendTspReply last.
        /// </summary>
        void OnAnswerResult(int reqId, int result, int keyNumber)
        {
            replyPending = 0;
            if (result == 0)
            {
                Log("OnAnswerResult OK for key {0}", keyNumber);
                if (pendingCall != null && pendingCall.Address != keyNumber)
                {
                    Log("OnAnswerResult key {0} different from call {1}", keyNumber, pendingCall);
                }
            }
            else
            {
                Log("Answer Call Error {0} on key {1}", Convert.ToString(result, 16), keyNumber);
                CallDescriptor cd = FindCallByAddress(keyNumber, 1);
                if (cd != null && cd.State != CallStates.CSTATE_CONNECTED)
                {
                    QueueEvent(new DevEventArgs(this, DevEventType.AT_CALL_REPLY,
                        new CallReplyArgs(cd.Handle, result)));
                }
                // pendingCall is cleared only when it is on the failed key and is neither
                // disconnected nor idle. Example: an answer on key 5 fails while pendingCall sits
                // on key 5 in the offering state, so pendingCall becomes null; if it were already
                // disconnected, or on key 6, it would stay.
                if (pendingCall != null)
                {
                    if (pendingCall.Address == keyNumber)
                    {
                        if (pendingCall.State != CallStates.CSTATE_DISCONNECTED
                            && pendingCall.State != CallStates.CSTATE_IDLE)
                        {
                            Log("OnAnswerResult:  Reset pending call {0}", pendingCall);
                            pendingCall = null;
                        }
                        else Log("OnAnswerResult:  [1] Leave pending call {0}", pendingCall);
                    }
                    else Log("OnAnswerResult:  [2] Leave pending call {0}", pendingCall);
                }
            }
            SendTspReply(reqId, result);
        }

        /// <summary>
        /// Failure is reported with handle 0, since no call is looked up here. Success and failure
        /// both end with SendTspReply.
        /// </summary>
        void OnBreakInResult(int requestId, int result)
        {
            replyPending = 0;
            if (result == 0)
            {
                Log("OnBreakInResult OK");
            }
            else
            {
                Log("Break In Error {0}", Convert.ToString(result, 16));
                QueueEvent(new DevEventArgs(this, DevEventType.AT_CALL_REPLY,
                    new CallReplyArgs(0, result)));
            }
            SendTspReply(requestId, result);
        }

        /// <summary>
        /// The failure reply names m_actCall as it stands when the reply arrives, or handle 0 if
        /// there is no active call at that moment.
        /// </summary>
        void OnBlindTransferResult(int requestId, int result)
        {
            replyPending = 0;
            if (result == 0)
            {
                Log("OnBlindTransferResult OK");
            }
            else
            {
                Log("BlindTransfer Error {0}", Convert.ToString(result, 16));
                int handle = 0;
                if (m_actCall != null)
                {
                    handle = m_actCall.Handle;
                }
                QueueEvent(new DevEventArgs(this, DevEventType.AT_CALL_REPLY,
                    new CallReplyArgs(handle, result)));
            }
            SendTspReply(requestId, result);
        }

        /// <summary>
        /// Reading forward info takes CtiLock and makes a blocking device query, so the work moves
        /// to a pool thread and this callback returns at once. GetForwardInfo ignores the
        /// string.Empty argument.
        /// </summary>
        void OnForwardInfo()
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetForwardInfo), string.Empty);
        }

        /// <summary>
        /// Reads the forwarding setup from the device and rebuilds m_fwdState and m_fwdMode under
        /// CtiLock. A nonzero result leaves both fields untouched and skips UpdateFeatureMask.
        /// Exceptions are only logged.
        /// </summary>
        void GetForwardInfo(object arg0)
        {
            lock (CtiLock)
            {
                try
                {
                    int mode;
                    string all;
                    string internalFwd;
                    string busy;
                    string busyAll;
                    string busyInt;
                    string noAns;
                    string noAnsAll;
                    string noAnsInt;
                    int timeLimit;
                    int result;

                    ForwardModes fm;

                    result = m_telBasic.GetForwardInfo(out mode,
                        out all,
                        out internalFwd,
                        out busy,
                        out busyAll,
                        out busyInt,
                        out noAns,
                        out noAnsAll,
                        out noAnsInt,
                        out timeLimit);
                    if (result == 0)
                    {
                        // Both fields are reset first, so a setting that is absent from this query
                        // never carries over from an earlier one.
                        m_fwdMode = ForwardModes.FWD_NONE;
                        m_fwdState = ForwardStates.FS_OFF;
                        // A nonzero mode means do-not-disturb, but it is kept only if it includes
                        // FWD_IF_INTERNAL or FWD_ALL. Example: a mode with neither bit falls back
                        // to FS_OFF and FWD_NONE, and the destination strings below are read
                        // instead.
                        if (mode != (int)ForwardModes.FWD_NONE)
                        {
                            m_fwdState = ForwardStates.FS_DND;
                            m_fwdMode = (ForwardModes)mode;
                            if ((int)(m_fwdMode & (ForwardModes.FWD_IF_INTERNAL | ForwardModes.FWD_ALL)) == 0)
                            {
                                m_fwdState = ForwardStates.FS_OFF;
                                m_fwdMode = ForwardModes.FWD_NONE;
                                Log("GetForwardInfo: Ignore DND for non-internal/all calls");
                            }
                        }
                        // Destination strings are read only when DND is not in force. Each
                        // non-empty string adds its flag, and some pairs add a combined flag: with
                        // both busy and busyAll set, the result is FWD_BUSY | FWD_BUSY_ALL |
                        // FWD_IF_BUSY, and internalFwd together with all also adds
                        // FWD_IF_INTERNAL.
                        if (m_fwdState != ForwardStates.FS_DND)
                        {
                            if (!string.IsNullOrEmpty(all))
                            {
                                m_fwdMode = ForwardModes.FWD_ALL;
                            }
                            if (!string.IsNullOrEmpty(internalFwd))
                            {
                                m_fwdMode |= ForwardModes.FWD_INTERNAL;
                                if ((int)(m_fwdMode & ForwardModes.FWD_ALL) != 0)
                                {
                                    m_fwdMode |= ForwardModes.FWD_IF_INTERNAL;
                                }
                            }
                            if (!string.IsNullOrEmpty(busy))
                            {
                                m_fwdMode |= ForwardModes.FWD_BUSY;
                            }
                            if (!string.IsNullOrEmpty(busyAll))
                            {
                                m_fwdMode |= ForwardModes.FWD_BUSY_ALL;
                                if ((int)(m_fwdMode & ForwardModes.FWD_BUSY) != 0)
                                {
                                    m_fwdMode |= ForwardModes.FWD_IF_BUSY;
                                }
                            }
                            if (!string.IsNullOrEmpty(busyInt))
                            {
                                m_fwdMode |= ForwardModes.FWD_BUSY_INTERNAL;
                            }
                            if (!string.IsNullOrEmpty(noAns))
                            {
                                m_fwdMode |= ForwardModes.FWD_NO_ANSWER;
                                if ((int)(m_fwdMode & ForwardModes.FWD_BUSY_INTERNAL) != 0)
                                {
                                    m_fwdMode |= ForwardModes.FWD_IF_NO_ANSWER;
                                }
                            }
                            if (!string.IsNullOrEmpty(noAnsAll))
                            {
                                m_fwdMode |= ForwardModes.FWD_NO_ANSWER_ALL;
                            }
                            if (!string.IsNullOrEmpty(noAnsInt))
                            {
                                m_fwdMode |= ForwardModes.FWD_NO_ANSWER_INTERNAL;
                                if ((int)(m_fwdMode & ForwardModes.FWD_NO_ANSWER_ALL) != 0)
                                {
                                    m_fwdMode |= ForwardModes.FWD_NO_ANSWER_ALL_INTERNAL;
                                }
                            }
                            // Only these three flags make the state FS_FWD. With just a busy
                            // destination, m_fwdMode is FWD_BUSY but m_fwdState stays FS_OFF; with
                            // an all-calls destination, the state becomes FS_FWD.
                            fm = ForwardModes.FWD_IF_INTERNAL
                                | ForwardModes.FWD_ALL
                                | ForwardModes.FWD_INTERNAL;
                            if ((int)(fm & m_fwdMode) != 0)
                            {
                                m_fwdState = ForwardStates.FS_FWD;
                            }
                        }
                        Log("GetForwardInfo ForwardState {0} ForwardMode {1}", m_fwdState, m_fwdMode);
                        // Runs only after a successful query, so the feature mask is rebuilt from
                        // the state set just above.
                        UpdateFeatureMask(true);
                    }
                }
                catch (Exception e)
                {
                    Log("GetForwardInfo Error: {0}", e.Message);
                }
            }
        }


        void OnCallInfoStateBearerMode(int keyNumber, int callKind)
        {
        }

        /// <summary>
        /// Runs on the dispatch thread and holds CtiLock while GetCalledId queries the device
        /// synchronously. If no call matches the key and kind, that is only logged and no event is
        /// sent.
        /// </summary>
        void OnCallInfoStateCalledId(int keyNumber, int callKind)
        {
            lock (CtiLock)
            {
                try
                {
                    Log("OnCallInfoStateCalledId for key {0} kind {1}", keyNumber, callKind);
                    CallDescriptor cd = FindCallByAddress(keyNumber, callKind);
                    if (cd != null)
                    {
                        GetCalledId(cd);
                    }
                    else Log("OnCallInfoStateCalledId:  Unable to find call on key {0} with kind {1}",
                        keyNumber, callKind);
                }
                catch (Exception e)
                {
                    Log("CallInfo CalledId Error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// When a call matches, GetCallerId runs inline under CtiLock. When none does, a new
        /// descriptor holding just the key and kind goes to a pool thread. That lookup then does
        /// not run under the lock held here, and this method does not add the descriptor to
        /// m_calls.
        /// </summary>
        void OnCallInfoStateCallerId(int keyNumber, int callKind)
        {
            lock (CtiLock)
            {
                try
                {
                    Log("OnCallInfoStateCallerId for key {0} kind {1}", keyNumber, callKind);
                    CallDescriptor cd = FindCallByAddress(keyNumber, callKind);
                    if (cd == null)
                    {
                        cd = new CallDescriptor();
                        cd.Address = keyNumber;
                        cd.Kind = callKind;
                        if (cd != null) ThreadPool.QueueUserWorkItem(new WaitCallback(GetCallerId), cd);
                    }
                    else GetCallerId(cd);
                }
                catch (Exception e)
                {
                    Log("CallInfo CallerId Error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Takes object so it can also serve as a WaitCallback. On a zero result it fills in
        /// CalledID, and sometimes CalledName, then queues an AT_CALL_INFO event with CS_CALLEDID.
        /// The event is sent even if the ID came back empty, in which case CalledID keeps its old
        /// value. Nonzero results and exceptions are only logged.
        /// </summary>
        internal void GetCalledId(object state)
        {
            int specialFlags = 0;
            string calledId = string.Empty;
            string calledName = string.Empty;
            CallDescriptor cd = (CallDescriptor)state;
            try
            {
                int result = m_telBasic.GetCallInfoStateCalledId(cd.Address, cd.Kind,
                    out calledId, out specialFlags, out calledName);
                if (result == 0)
                {
                    if (!string.IsNullOrEmpty(calledId))
                    {
                        cd.CalledID = calledId;
                    }
                    if (!string.IsNullOrEmpty(calledId))
                    {
                        // When an outbound call reports this device's own number as the called ID,
                        // the raw number stored above is kept and calledName is ignored. Otherwise
                        // CalledID is replaced by its getDisplayableNumber form, and a non-empty
                        // name overwrites CalledName. Example: on an outbound call from extension
                        // 200, a called ID of "200" stays "200" unformatted.
                        if (calledId.Equals(m_desc.Number) && cd.Outbound)
                        {
                            Log("GetCalledId:  Outbound calledID = current device {0}", calledId);
                        }
                        else
                        {
                            cd.CalledID = getDisplayableNumber(calledId);
                            if (!string.IsNullOrEmpty(calledName))
                            {
                                cd.CalledName = calledName;
                            }
                        }
                    }
                    Log("GetCalledId {0} for {1}", cd.CalledID, cd.ToString());
                    QueueEvent(new DevEventArgs(
                        this,
                        DevEventType.AT_CALL_INFO,
                        new CallInfoArgs(cd, CallInfoStates.CS_CALLEDID)));
                }
                else
                {
                    Log("GetCalledId Error {0} for {1}", result, cd);
                }
            }
            catch (Exception e)
            {
                Log("CygnusDevice.GetCalledId Error: {0}", e.Message);
            }
        }
    }
}
