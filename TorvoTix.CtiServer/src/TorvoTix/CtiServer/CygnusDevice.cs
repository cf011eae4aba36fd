using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.SQLite;
using System.ComponentModel;
using System.Reflection;
using System.Timers;

using BraviRia;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using ElriNia;
using CallStates = ElriNia.CallStates;
using AcdCommon;
using TorvoTix.UdpEvent;
using OandM;
using Vision.Data;

using Localization;

namespace TorvoTix.CtiServer
{
    public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, IVideoDevice,
        ICollaboration, IAudioDevice, IDataConference, IVoiceMail
    {
        internal TellaViaBasic m_telBasic = null;      // CygnusCOM Telephony Basic Control
        internal TellaViaExpand m_telExpand = null;         // CygnusCOM Telephony Expansion Control
        internal CygUsbDevCtrl m_usb = null;          // CygnusCOM USB Device Control
        internal CygCmn m_common = null;
        internal CygLcsCollabo m_collab = null;   // CygnusCOM Collaboration Module
        internal CygLicense m_license = null;      // CygnusCOM License Module
        internal CygRecord m_record = null;       // CygnusCOM Record Module
        internal CygDataConference m_dataConf = null;   // CygnusCOM Data Conference Module
        internal TellaViaExpAcd m_cygAcd = null;      // CygnusCOM Acd Module
        public CygCmn CygnusCommon
        {
            get { return m_common; }
            set { m_common = value; }
        }

        internal TellaViaExpSystemVm m_cygVm = null;   // CygnusCOM Voice Mail Module

        internal const int PHONE_STATES_NORMAL = 102;
        internal const int PHONE_STATES_OTHER = 103;
        internal const int BUTTON_STATES_NORMAL = 1;
        internal const int BUTTON_MODES_NORMAL = 55;

        internal const int DSS_MASK = (1 << 20);
        internal const int BUTTON_MASK = (1 << 17);

        internal const string DIALPAD = "0123456789*#"; 

        internal const string ACDLOGIN = "*10";
        internal const string ACDEMERGENCYCALL = "*12";
        internal const string ACDOFFDUTY = "*13";
        internal const string ACDWRAPUP = "*17";

        internal const string DATAHELP = "DataMeeting.chm";
        internal const string DATASTRINGS = "message_data.ddb";

        private const int DESKTOP_CODE = 5300;    // model 5300
        private const int SOFTPHONE_CODE = 1;
        private const int ASSISTANT_CODE = 5;
        private const int ATTENDANT_CODE = 4;
        private const int ENHANCEMENT_CODE = 3;
        private const int JAPAN_CODE = 6;
        private const int CALENDAR_CODE = 9;
        private const int VERSION_CODE = 20;    // new license system
        private const int CRM_CODE = 10;        // new license
        private const int VMAIL_CODE = 12;      // new license
        private const int MAX_LICENSE = 255;

        internal bool m_opened = false;

        private ArrayList m_monitors = new ArrayList();
        private ArrayList m_blfMonitors = new ArrayList();

        // Have to handle multi-threaded use 
        private Object CtiLock = new Object();  // lock for CTI process and data

        internal string[] m_cameraNames = null;
        internal string[] m_audioNames = null;
        internal string[] m_audioIds = null;
        internal string[] m_specialAudioNames = null;
        internal string[] m_specialAudioIds = null;

        internal bool loginPending = false;
        internal bool needOverride = false;

        internal List<RtcSession> m_rtcSessions = new List<RtcSession>();
        internal List<KeyLamp> m_lamps = new List<KeyLamp>();

        internal TerminalInfo lastTermInfo; // last receivedterminal info (UCID/physical connections)
        internal List<TerminalInfo> termInfoList = new List<TerminalInfo>();
        internal List<CallingPartyInfo> partyList = new List<CallingPartyInfo>();

        internal string m_phoneSpec;
        internal bool m_isJapan = false;    // some operations won't work for Cygnus Japan phones
        internal bool m_isAspire = false;   // support for Aspire icons
        internal string myIP = string.Empty;

        internal bool m_offhook = false;
        internal bool m_canHook = true;
        internal bool m_speakerOffhook = false;

        // use for multi-way
        internal KeyLamp m_MWLamp;          // lamp for next single key new call
        internal bool confPending = false;   // pending conference key pressed
        internal bool sipIncoming = false;  // indicates incoming was SIP enabled

        internal bool stoppingTransfer = false;     // flag to bypass phantom  'call transferred' messages

        internal bool m_opt16 = false;  // used to select different phone location maps
        internal bool m_dss60 = false;  // using handset with dss2-60

        internal List<KeyLampArgs> m_pendLamps = new List<KeyLampArgs>();

        // Greeting recording support
        private List<string> _greetingNames = new List<string>();

        // Display handling
        internal string m_timeFormat;
        internal bool m_24Hour;
        internal int m_timeLine;
        internal int m_timeCol;
        internal bool m_zeroAM;
        internal bool m_zeroPM;

        internal StringCollection m_monthStrings;
        internal StringCollection m_dayStrings;

        internal System.Threading.Timer m_timeHandler;
        internal int m_talkTime;
        internal DateTime m_lastTime = DateTime.MinValue;
        internal bool m_showTime = false;
        internal string m_rawDisplay;

        internal int OwnerCount = 0;

        //////////////////////////////////////////////////////////
        // ACD

        internal bool m_initDone;

        internal int MaxHold = 8;
        internal AcdButtons m_acdCommands = new AcdButtons();
        internal AcdAgentStates m_acdState;
        internal int loginKey = 0;
        internal int wrapKey = 0;
        internal int restKey = 0;
        internal int emgKey = 0;

        // Need loginkey to check unduplicated login buttons
        internal bool loggedIn = false;
        internal int m_acdGrp;

        private System.Timers.Timer tmrWaitForMsgCounts;

        // queued call event handling
        private Queue m_callEvents;
        private AutoResetEvent m_callSignal;
        private AutoResetEvent m_qLock;
        private Thread m_callQThread;

        // licensing
        private bool licPending;
        private bool licOK;
        private int licShortage;
        private LicenseMode m_acquiredLicense;
        private bool m_enhancedCrm;
        private bool m_calendar;

        internal ParkStateEvent _ParkOrbitChanged;

        internal object _EventLock;
        internal object _CallLock;
        internal object _StateLock;
        internal object _DisplayLock;

        internal CtiUser m_curUser;
        internal DeviceDescriptor m_desc;
        internal bool m_ctiMode;
        internal bool m_sipOnly;
        internal bool IsAnalog;
        internal int m_headsetKey;
        internal bool m_autoHeadset;
        internal int m_fixedType;
        internal bool m_loggedIn;
        internal bool m_ignoreDrop;
        internal bool m_rtpEncrypt;
        internal bool m_msgWait;
        internal bool m_showAll;
        internal int replyPending;
        internal int nextRequest;
        internal bool waitForConsult;
        internal bool waitCompleteTransfer;
        internal int completeTransferWaitTime;
        internal string lastDisplay;
        internal string lastDialed;

        // forwarding
        internal ForwardStates m_fwdState;
        internal string m_fwdDest;
        internal ForwardModes m_fwdMode;
        internal UcExtStatus m_extStatus;
        internal UcForwardSetting m_fwdSettings;
        internal TelephonyFeatures m_FeatureMask;

        // calls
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
        internal CallDescriptor pendingCall;
        internal CallDescriptor campCall;
        internal CallDescriptorList m_calls;

        // video
        internal CygVideo m_video;
        internal IVideoEvent m_vidEvent;
        internal int m_localPort;
        internal int m_lastVidErr;
        internal bool m_videoOK;
        internal VideoDescriptor m_myVidSettings;
        internal List<VideoDescriptor> m_sessions;

        // collaboration
        internal ICollabEvent m_rtcHandler;
        internal RtcSession rtcCurSession;
        internal bool m_collabOK;

        // audio and recording
        internal WaveLib.RecordingSession m_recSess;
        internal bool m_recordOK;
        internal bool m_validWaveFmt;
        internal int m_playDevice;
        internal int m_recDevice;
        internal string m_recFile;
        internal LiveRecordConfig m_recCfg;
        internal bool m_greetActive;

        // data conference
        private bool m_dcOK;
        private IDataConfEvent m_dcEvent;
        private bool m_dcOwner;
        private bool m_dcActive;
        private bool noFlash;

        // voice mail
        internal bool m_vmAvail;
        internal bool _signedIn;
        internal int vmPending;
        internal int vmResult;
        internal object VmLock;
        internal bool m_vmPlaying;

        private void OnAcdEmergencyOffering(int acdGroup, int keyNumber, int callKind, string information)
        {
            Log("OnAcdEmergencyOffering: Group {0}", acdGroup);
        }

        private void OnAgentStateBusyAcd(int acdGroup)
        {
            Log("OnAgentStateBusy: Group {0}", acdGroup);

            m_acdState = AcdAgentStates.Busy;
            m_acdGrp = acdGroup;
            QueueEvent(new DevEventArgs(this, DevEventType.AcdState,
                new AgentStateArgs(m_desc.Number, m_acdState, acdGroup)));
        }

        private void OnAgentStateLoggedOff(int acdGroup)
        {
            Log("OnAgentStateLoggedOff: Group {0}", acdGroup);
            m_acdGrp = acdGroup;
            m_acdState = AcdAgentStates.Out;
            QueueEvent(new DevEventArgs(this, DevEventType.AcdState,
                new AgentStateArgs(m_desc.Number, m_acdState, acdGroup)));
        }

        private void OnAgentStateNotReady(int acdGroup)
        {
            Log("OnAgentStateNotReady: Group {0}", acdGroup);
            m_acdState = AcdAgentStates.OffDuty;
            m_acdGrp = acdGroup;
            QueueEvent(new DevEventArgs(this, DevEventType.AcdState,
                new AgentStateArgs(m_desc.Number, m_acdState, acdGroup)));
        }

        private void OnAgentStateReady(int acdGroup)
        {
            Log("OnAgentStateReady: Group {0}", acdGroup);
            m_acdState = AcdAgentStates.Ready;
            m_acdGrp = acdGroup;
            QueueEvent(new DevEventArgs(this, DevEventType.AcdState,
                new AgentStateArgs(m_desc.Number, m_acdState, acdGroup)));
        }

        private void OnAgentStateUnknown(int acdGroup)
        {
            Log("OnAgentStateUnkown: Group {0}", acdGroup);
            m_acdState = AcdAgentStates.OffDuty;
            m_acdGrp = acdGroup;
            QueueEvent(new DevEventArgs(this, DevEventType.AcdState,
                new AgentStateArgs(m_desc.Number, m_acdState, acdGroup)));
        }

        private void OnAgentStateWorkingAfterCall(int acdGroup)
        {
            Log("OnAgentStateWorkingAfterCall: Group {0}", acdGroup);
            m_acdState = AcdAgentStates.OffDuty;
            m_acdGrp = acdGroup;
            QueueEvent(new DevEventArgs(this, DevEventType.AcdState,
                new AgentStateArgs(m_desc.Number, m_acdState, acdGroup)));
        }

        private void OnAcdResult(int requestId, int result)
        {
            if (result != 0)
                Log("OnAcdResult: {0}", Convert.ToString(result, 16));
        }
        // end Acd
        /////////////////////////////////////////////////////////////

        // handle Usb events
        private void UsbOnDeviceEvent(int eventId)
        {
#if DEBUG
            Log("UsbDeviceEvent 0x{0}", Convert.ToString(eventId, 16));
#endif
            if (eventId == 64)
            {
                Log("UsbDeviceEvent OnHook");
                m_offhook = false;
            }
            else if (eventId == 65)
            {
                Log("UsbDeviceEvent OffHook");
                m_offhook = true;
            }
            else if (eventId == unchecked((int)0x80000020))
            {
                Log("UsbDeviceEvent Wave Format Error 0x{0}", Convert.ToString(eventId, 16));
                m_validWaveFmt = false;
                if (m_invalidAudioFormat != null)
                {
                    Log("UsbOnDeviceEvent:  Raise InavlidAudioFormat");
                    m_invalidAudioFormat(this, new EventArgs());
                }
                else
                {
                    Log("UsbOnDeviceEvent:  Queue InvalidAudio Event");
                    QueueEvent(new DevEventArgs(this, DevEventType.InvalidAudio,
                        new AudioEventArgs(DevEventType.InvalidAudio,
                        new AudioEventData(false, 0, null))));
                }
            }
            else
                Log("UsbDeviceEvent Unexpected Value 0x{0}", Convert.ToString(eventId, 16));

        }

        /////////////////////////////////////////////////////////
        // Finalizer
        // Called by Garbage Collector to free resources
        // in the destructor, we should only care about
        // the cygnuscom stuff, as the base class
        // won't do that for us

        /// <summary>
        /// Builds the device on the softphone engine that CtiManager created (common): the call
        /// control (TellaViaBasic), phone emulation (TellaViaExpand), ACD, system voice mail and
        /// USB handset objects of the engine, with their events routed to this device's handlers.
        /// callEvents routes the call events, guiEvents the display, lamp and key events. The
        /// engine's objects are COM objects of the engine's own type library; where the engine is
        /// not installed (or COM is missing, as under Mono) creating them throws, and so does this
        /// constructor.
        /// </summary>
        public CygnusDevice(CygCmn common, bool callEvents, bool guiEvents)
        {
            m_common = common;
            _EventLock = new object();
            _CallLock = new object();
            _StateLock = new object();
            _DisplayLock = new object();
            VmLock = new object();
            m_desc = new DeviceDescriptor();
            m_calls = new CallDescriptorList();
            m_confKeys = new List<int>();
            m_sessions = new List<VideoDescriptor>();
            m_monthStrings = new StringCollection();
            m_dayStrings = new StringCollection();
            m_callEvents = new Queue();
            m_callSignal = new AutoResetEvent(false);
            m_qLock = new AutoResetEvent(true);

            m_telBasic = CreateEngineObject<TellaViaBasic>(typeof(BraraRix.TellaViaBasicClass));
            m_telExpand = CreateEngineObject<TellaViaExpand>(typeof(BraraRix.TellaViaExpandClass));
            m_cygAcd = CreateEngineObject<TellaViaExpAcd>(typeof(BraraRix.TellaViaExpAcdClass));
            m_cygVm = CreateEngineObject<TellaViaExpSystemVm>(typeof(BraraRix.TellaViaExpSystemVmClass));
            m_usb = new CygUsbDevCtrlClass();

            if (callEvents)
            {
                m_telBasic.OnLoginCompleteBySoftPhone += OnLoginCompleteBySoftPhone;
                m_telBasic.OnPhoneShowTalkTime += OnPhoneShowTalkTime;
                m_telBasic.OnLoginCompleteByCti += OnLoginCompleteByCti;
                m_telBasic.OnPhoneDateTime += OnPhoneDateTime;
                m_telBasic.OnPhoneShowDisplay += OnPhoneShowDisplay;
                m_telBasic.OnPhoneClearDisplay += OnPhoneClearDisplay;
                m_telBasic.OnPhoneStatusLamp += OnPhoneStatusLamp;
                m_telBasic.OnPhoneStatusKeyLamp += OnPhoneStatusKeyLampQ;
                m_telBasic.OnLoginOverride += OnLoginOverride;
                m_telBasic.OnTimeFormat += OnTimeFormat;
                m_telBasic.OnLoginErrorBySoftphone += OnLoginErrorBySoftphone;
                m_telBasic.OnMakeCallResult += OnMakeCallResult;
                m_telBasic.OnLoginErrorByCti += OnLoginErrorByCti;
                m_telBasic.OnCallStateIdle += OnCallStateIdle;
                m_telBasic.OnCallStateDialTone += OnCallStateDialTone;
                m_telBasic.OnCallStateDialing += OnCallStateDialing;
                m_telBasic.OnCallStateRingBack += OnCallStateRingBack;
                m_telBasic.OnCallStateBusy += OnCallStateBusy;
                m_telBasic.OnCallStateConnected += OnCallStateConnected;
                m_telBasic.OnCallStateProceeding += OnCallStateProceeding;
                m_telBasic.OnCallStateOnHold += OnCallStateOnHold;
                m_telBasic.OnCallStateOnHoldPendingTransfer += OnCallStateOnHoldPendingTransfer;
                m_telBasic.OnCallStateUnknown += OnCallStateUnknown;
                m_telBasic.OnCallStateOffering += OnCallStateOffering;
                m_telBasic.OnCallStateConferenced += OnCallStateConferenced;
                m_telBasic.OnCallStateOnHoldPendConf += OnCallStateOnHoldPendConf;
                m_telBasic.OnCallStateDisconnected += OnCallStateDisconnected;
                m_telBasic.OnCallStateSpecialInfo += OnCallStateSpecialInfo;
                m_telBasic.OnCallInfoStateBearerMode += OnCallInfoStateBearerMode;
                m_telBasic.OnCallInfoStateCallerId += OnCallInfoStateCallerId;
                m_telBasic.OnCallInfoStateCalledId += OnCallInfoStateCalledId;
                m_telBasic.OnCallInfoStateRedirectingId += OnCallInfoStateRedirectingId;
                m_telBasic.OnCallInfoStateConnectedId += OnCallInfoStateConnectedId;
                m_telBasic.OnCallInfoStateOrigin += OnCallInfoStateOrigin;
                m_telBasic.OnCallInfoStateReason += OnCallInfoStateReason;
                m_telBasic.OnCallInfoStateTrunk += OnCallInfoStateTrunk;
                m_telBasic.OnLogout += OnLogout;
                m_telBasic.OnDialResult += OnDialResult;
                m_telBasic.OnHoldResult += OnHoldResult;
                m_telBasic.OnAnswerResult += OnAnswerResult;
                m_telBasic.OnPrepareAddToConferenceResult += OnPrepareAddToConferenceResult;
                m_telBasic.OnSetupConferenceResult += OnSetupConferenceResult;
                m_telBasic.OnForwardResult += OnForwardResult;
                m_telBasic.OnParkResult += OnParkResult;
                m_telBasic.OnUnparkResult += OnUnparkResult;
                m_telBasic.OnPickupResult += OnPickupResult;
                m_telBasic.OnDropResult += OnDropResult;
                m_telBasic.OnUnholdResult += OnUnholdResult;
                m_telBasic.OnSetupTransferResult += OnSetupTransferResult;
                m_telBasic.OnCompleteTransferResult += OnCompleteTransferResult;
                m_telBasic.OnBlindTransferResult += OnBlindTransferResult;
                m_telBasic.OnRedirectResult += OnRedirectResult;
                m_telBasic.OnAddToConferenceResult += OnAddToConferenceResult;
                m_telBasic.OnCompleteCallResult += OnCompleteCallResult;
                m_telBasic.OnBreakInResult += OnBreakInResult;
                m_telBasic.OnForwardInfo += OnForwardInfo;
                m_telBasic.OnIncomingCall += OnIncomingCall;
            }
            if (guiEvents)
            {
                m_telExpand.OnCallingPartyList += OnCallingPartyList;
                m_telExpand.OnTermInfoList += OnTermInfoList;
                m_telExpand.OnTermInfo += OnTermInfo;
                m_telExpand.OnFtpEvent += OnFtpEvent;
                m_telExpand.OnPhoneStateDisplay += OnPhoneStateDisplay;
                m_telExpand.OnPhoneStateConnected += OnPhoneStateConnected;
                m_telExpand.OnPhoneStateDisConnected += OnPhoneStateDisConnected;
                m_telExpand.OnPhoneButtonInfo += OnPhoneButtonInfo;
                m_telExpand.OnPhoneButtonState += OnPhoneButtonState;
                m_telExpand.OnPhoneStateHandsetHookSwitch += OnPhoneStateHandsetHookSwitch;
                m_telExpand.OnPhoneStateHandsetVolume += OnPhoneStateHandsetVolume;
                m_telExpand.OnPhoneStateHeadsetHookSwitch += OnPhoneStateHeadsetHookSwitch;
                m_telExpand.OnPhoneStateHeadsetVolume += OnPhoneStateHeadsetVolume;
                m_telExpand.OnPhoneStateSpeakerHookSwitch += OnPhoneStateSpeakerHookSwitch;
                m_telExpand.OnPhoneStateSpeakerVolume += OnPhoneStateSpeakerVolume;
                m_telExpand.OnPhoneStateLamp += OnPhoneStateLamp;
                m_telExpand.OnPhoneStateRing += OnPhoneStateRing;
                m_telExpand.OnMessageWaiting += OnMessageWaiting;
                m_telExpand.OnPhoneButtonControlResult += OnPhoneButtonControlResult;
                m_telExpand.OnPhoneSetStatusMessagesResult += OnPhoneSetStatusMessagesResult;
                m_telExpand.OnRtpEncryptionStatus += OnRtpEncryptionStatus;
                m_telExpand.OnShortcutIconUpdate += OnShortcutIconUpdate;
            }
            m_cygAcd.OnAgentStateLoggedOff += OnAgentStateLoggedOff;
            m_cygAcd.OnAgentStateBusyAcd += OnAgentStateBusyAcd;
            m_cygAcd.OnAgentStateReady += OnAgentStateReady;
            m_cygAcd.OnAgentStateNotReady += OnAgentStateNotReady;
            m_cygAcd.OnAgentStateUnknown += OnAgentStateUnknown;
            m_cygAcd.OnAgentStateWorkingAfterCall += OnAgentStateWorkingAfterCall;
            m_cygAcd.OnAcdEmergencyOffering += OnAcdEmergencyOffering;
            m_cygVm.OnFinishPlayingVmMessage += OnFinishPlayingVmMessageHandler;
            m_cygVm.OnFinishRecordingVm += OnFinishRecordingVmHandler;
            m_cygVm.OnVmMessageInfo += OnVmMessageInfoHandler;
            m_cygVm.OnVmBoxInfo += OnVmBoxInfoHandler;
            m_cygVm.OnVmHazard += OnVmHazardHandler;
            m_cygVm.OnVmBoxCounts += OnVmBoxCountsHandler;
            m_cygVm.OnVmMessageCounts += OnVmMessageCountsHandler;
            m_cygVm.OnDeleteVmMessage += OnDeleteVmMessageHandler;
            m_cygVm.OnDeleteVmMessageAll += OnDeleteVmMessageAllHandler;
            m_cygVm.OnSaveVmMessage += OnSaveVmMessageHandler;
            m_cygVm.OnSaveVmMessageAll += OnSaveVmMessageAllHandler;
            m_cygVm.OnNewVmMessage += OnNewVmMessageHandler;
            m_cygVm.OnNewVmMessageAll += OnNewVmMessageAllHandler;
            m_cygVm.OnVmBoxStatusChange += OnVmBoxStatusChange;
            m_usb.OnDeviceEvent += UsbOnDeviceEvent;

            m_callQThread = new Thread(new ThreadStart(CallEventDispatch));
            m_callQThread.Name = "Cygnus Call Events";
            m_callQThread.IsBackground = true;
            m_callQThread.Start();
        }

        /// <summary>Creates the engine's COM object of the given class and reaches it through T.</summary>
        static T CreateEngineObject<T>(Type engineClass) where T : class
        {
            return (T)Activator.CreateInstance(Type.GetTypeFromCLSID(engineClass.GUID, true));
        }

        ~CygnusDevice()
        {
            try
            {
                if (m_telBasic != null)
                {
                    if (m_loggedIn)
                    {
                        m_telBasic.Logout();        // must logout or phoneserver will keep trying
                        m_telBasic = null;
                    }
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
            catch (Exception ex)
            {
                Log("Finalizer Failure: " + ex.Message);
            }
        }

        /////////////////////////////////////////////////////////
        // Queued call event handling //

        // This is the event handler for queued call events
        internal void CallEventDispatch()
        {
            try
            {
                while (true)
                {
                    // wait up to half a second for arrival of new event
                    m_callSignal.WaitOne(500, false);

                    while (m_callEvents.Count > 0)
                    {
                        CallEventData item;
                        m_qLock.WaitOne();
                        try
                        {
                            item = (CallEventData)m_callEvents.Dequeue();
                        }
                        finally
                        {
                            m_qLock.Set();
                        }
                        if (item.IsCallInfo)
                        {
                            switch (item.InfoState)
                            {
                                case CallInfoStates.BearerMode:
                                    OnCallInfoStateBearerMode(item.Key, item.Kind);
                                    break;
                                case CallInfoStates.CalledId:
                                    OnCallInfoStateCalledId(item.Key, item.Kind);
                                    break;
                                case CallInfoStates.CallerId:
                                    OnCallInfoStateCallerId(item.Key, item.Kind);
                                    break;
                                case CallInfoStates.ConnectedId:
                                    OnCallInfoStateConnectedId(item.Key, item.Kind);
                                    break;
                                case CallInfoStates.Origin:
                                    OnCallInfoStateOrigin(item.Key, item.Kind);
                                    break;
                                case CallInfoStates.Reason:
                                    OnCallInfoStateReason(item.Key, item.Kind);
                                    break;
                                case CallInfoStates.RedirectingId:
                                    OnCallInfoStateRedirectingId(item.Key, item.Kind);
                                    break;
                                case CallInfoStates.Trunk:
                                    OnCallInfoStateTrunk(item.Key, item.Kind);
                                    break;
                            }
                        }
                        else
                        {
                            switch (item.State)
                            {
                                case CallStates.Busy:
                                    OnCallStateBusy(item.Key, item.Kind);
                                    break;
                                case CallStates.Conferenced:
                                    OnCallStateConferenced(item.Key, item.Kind);
                                    break;
                                case CallStates.Connected:
                                    OnCallStateConnected(item.Key, item.Kind);
                                    break;
                                case CallStates.Dialing:
                                    OnCallStateDialing(item.Key, item.Kind);
                                    break;
                                case CallStates.Dialtone:
                                    OnCallStateDialTone(item.Key, item.Kind);
                                    break;
                                case CallStates.Disconnected:
                                    OnCallStateDisconnected(item.Key, item.Kind);
                                    break;
                                case CallStates.Idle:
                                    OnCallStateIdle(item.Key, item.Kind);
                                    break;
                                case CallStates.Offering:
                                    OnCallStateOffering(item.Key, item.Kind, item.Flags);
                                    break;
                                case CallStates.OnHold:
                                    OnCallStateOnHold(item.Key, item.Kind);
                                    break;
                                case CallStates.OnHoldPendConf:
                                    OnCallStateOnHoldPendConf(item.Key, item.Kind);
                                    break;
                                case CallStates.OnHoldPendTransfer:
                                    OnCallStateOnHoldPendingTransfer(item.Key, item.Kind);
                                    break;
                                case CallStates.Proceeding:
                                    OnCallStateProceeding(item.Key, item.Kind);
                                    break;
                                case CallStates.Ringback:
                                    OnCallStateRingBack(item.Key, item.Kind);
                                    break;
                                case CallStates.SpecialInfo:
                                    OnCallStateSpecialInfo(item.Key, item.Kind);
                                    break;
                                case CallStates.Unknown:
                                    OnCallStateUnknown(item.Key, item.Kind);
                                    break;
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException ex)
            {
                Log("CallEventDispatch Abort {0}", ex.Message);
            }
        }

        // This class holds information about a single queued event
        private struct CallEventData
        {
            public bool IsCallInfo { get; set; }
            public CallInfoStates InfoState { get; set; }
            public CallStates State { get; set; }
            public int Key { get; set; }
            public int Kind { get; set; }
            public int Flags { get; set; }

            public CallEventData(CallInfoStates state, int key, int kind)
                : this()
            {
                IsCallInfo = true;
                InfoState = state;
                Key = key;
                Kind = kind;
            }

            public CallEventData(CallStates state, int key, int kind)
                : this()
            {
                IsCallInfo = false;
                State = state;
                Key = key;
                Kind = kind;
            }

            public CallEventData(CallStates state, int key, int kind, int flags)
                : this()
            {
                IsCallInfo = false;
                State = state;
                Key = key;
                Kind = kind;
                Flags = flags;
            }
        }

        // this procedure queues a single eventdata structure and wakes up the dispatch
        private void Enqueue(CallEventData item)
        {
            // enqueue the event data
            m_qLock.WaitOne();
            m_callEvents.Enqueue(item);
            m_callSignal.Set();     // signal that event is pending
            m_qLock.Set();
        }

        // these procedures are the same as the normal event handling procedures
        // except they do not do anything other than enqueue the incoming data
        // for later handling in the call dispatch thread

        private void OnCallInfoStateBearerModeQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallInfoStates.BearerMode, keyNum, callKind));
        }

        private void OnCallInfoStateCalledIdQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallInfoStates.CalledId, keyNum, callKind));
        }

        private void OnCallInfoStateCallerIdQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallInfoStates.CallerId, keyNum, callKind));
        }

        private void OnCallInfoStateConnectedIdQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallInfoStates.ConnectedId, keyNum, callKind));
        }

        private void OnCallInfoStateOriginQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallInfoStates.Origin, keyNum, callKind));
        }

        private void OnCallInfoStateReasonQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallInfoStates.Reason, keyNum, callKind));
        }

        private void OnCallInfoStateRedirectingIdQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallInfoStates.RedirectingId, keyNum, callKind));
        }

        private void OnCallInfoStateTrunkQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallInfoStates.Trunk, keyNum, callKind));
        }

        private void OnCallStateBusyQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.Busy, keyNum, callKind));
        }

        private void OnCallStateConferencedQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.Conferenced, keyNum, callKind));
        }

        private void OnCallStateConnectedQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.Connected, keyNum, callKind));
        }

        private void OnCallStateDialingQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.Dialing, keyNum, callKind));
        }

        private void OnCallStateDialToneQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.Dialtone, keyNum, callKind));
        }

        private void OnCallStateDisconnectedQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.Disconnected, keyNum, callKind));
        }

        private void OnCallStateIdleQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.Idle, keyNum, callKind));
        }

        private void OnCallStateOfferingQ(int keyNum, int callKind, int flags)
        {
            Enqueue(new CallEventData(CallStates.Offering, keyNum, callKind, flags));
        }

        private void OnCallStateOnHoldQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.OnHold, keyNum, callKind));
        }

        private void OnCallStateOnHoldPendConfQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.OnHoldPendConf, keyNum, callKind));
        }

        private void OnCallStateOnHoldPendingTransferQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.OnHoldPendTransfer, keyNum, callKind));
        }


        private void OnCallStateProceedingQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.Proceeding, keyNum, callKind));
        }

        private void OnCallStateRingBackQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.Ringback, keyNum, callKind));
        }

        private void OnCallStateSpecialInfoQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.SpecialInfo, keyNum, callKind));
        }

        private void OnCallStateUnknownQ(int keyNum, int callKind)
        {
            Enqueue(new CallEventData(CallStates.Unknown, keyNum, callKind));
        }

        // SelteLioDevice event handlers //
        private void OnAnswerResult(int reqId, int result, int keyNumber)
        {
            replyPending = 0;
            if (result == 0)
            {
                Log("OnAnswerResult OK for key {0}", keyNumber);
                if (pendingCall != null && (pendingCall.Address != keyNumber))
                {
                    Log("OnAnswerResult key {0} different from call {1}",
                        keyNumber, pendingCall);
                }
            }
            else
            {
                Log(string.Format("Answer Call Error {0} on key {1}", Convert.ToString(result, 16), keyNumber));

                CallDescriptor call = FindCallByAddress(keyNumber, 1);

                if (call != null && (call.State != CallStates.Connected))
                {
                    QueueEvent(new DevEventArgs(this, DevEventType.CallReply,
                        new CallReplyArgs(call.Handle, result)));
                }

                if (pendingCall != null)
                {
                    if (pendingCall.Address == keyNumber)
                    {
                        if (pendingCall.State != CallStates.Disconnected &&
                            pendingCall.State != CallStates.Idle)
                        {
                            Log("OnAnswerResult:  Reset pending call {0}",
                                pendingCall);
                            pendingCall = null;
                        }
                        else
                        {
                            Log("OnAnswerResult:  [1] Leave pending call {0}",
                                pendingCall);
                        }
                    }
                    else
                    {
                        Log("OnAnswerResult:  [2] Leave pending call {0}",
                            pendingCall);
                    }
                }
            }
            SendTspReply(reqId, result);
        }

        private void OnBreakInResult(int requestId, int result)
        {
            replyPending = 0;
            if (result == 0)
            {
                Log("OnBreakInResult OK");
            }
            else
            {
                Log(string.Format("Break In Error {0}", Convert.ToString(result, 16)));
                QueueEvent(new DevEventArgs(this, DevEventType.CallReply,
                        new CallReplyArgs(0, result)));
            }
            SendTspReply(requestId, result);
        }

        private void OnBlindTransferResult(int requestId, int result)
        {
            replyPending = 0;
            if (result == 0)
            {
                Log("OnBlindTransferResult OK");
            }
            else
            {
                Log(string.Format("BlindTransfer Error {0}", Convert.ToString(result, 16)));
                int callHandle = 0;
                if (m_actCall != null)
                {
                    callHandle = m_actCall.Handle;
                }
                QueueEvent(new DevEventArgs(this, DevEventType.CallReply,
                        new CallReplyArgs(callHandle, result)));
            }
            SendTspReply(requestId, result); ;
        }

        private void OnForwardInfo()
        {
            ThreadPool.QueueUserWorkItem(GetForwardInfo, string.Empty);
        }
        // this function must be run on its own thread due to deadlock
        // in the CYGNUSCOM server
        private void GetForwardInfo(Object arg0)
        {
            int mode;
            string forwardTo;
            string forwardToB;
            string voicemail;
            string FToIvHC;
            string FToIvHNC;
            string FToIvOC;
            string FToIvONC;
            string FToIvBCC;
            int extra;

            bool gotIt = false;
            try
            {
                Monitor.Enter(CtiLock, ref gotIt);

                m_fwdDest = string.Empty;

                int result = m_telBasic.GetForwardInfo(out mode, out forwardTo, out forwardToB,
                    out FToIvBCC, out FToIvHC, out FToIvOC, out FToIvONC, out voicemail,
                    out FToIvHNC, out extra);

                if (result == 0)
                {
                    m_fwdMode = ForwardModes.None;
                    m_fwdState = ForwardStates.Off;

                    if (mode != 0)
                    {
                        m_fwdState = ForwardStates.Ignore;
                        m_fwdMode = (ForwardModes)mode;
                        // the phone reports all ftoDnd as ftoDndes, so fix non-internal forwards
                        if ((m_fwdMode & ForwardModes.AllCallsMask) == ForwardModes.None)
                        {
                            m_fwdState = ForwardStates.Off;
                            m_fwdMode = ForwardModes.None;
                            Log("GetForwardInfo: Ignore DND for non-internal/all calls");
                        }

                    }
                    if (m_fwdState != ForwardStates.Ignore)
                    {
                        // found ftoAll, ftoByLine or FOtoOveride, special (card handles 0xC0000000)
                        if (!string.IsNullOrEmpty(forwardTo))
                        {
                            m_fwdMode = ForwardModes.Unconditional;
                            m_fwdDest = forwardTo;
                        }
                        // found ftoAllEx
                        if (!string.IsNullOrEmpty(forwardToB))
                        {
                            m_fwdMode |= ForwardModes.UnconditionalExternal;
                            if ((m_fwdMode & ForwardModes.Unconditional) != 0)
                                m_fwdMode |= ForwardModes.UnconditionalExternal;
                        }

                        // found ftoBus
                        if (!string.IsNullOrEmpty(FToIvBCC))
                        {
                            m_fwdMode |= ForwardModes.Busy;
                            if (string.IsNullOrEmpty(m_fwdDest))
                                m_fwdDest = FToIvBCC;
                        }
                        // found ftoBusEx
                        if (!string.IsNullOrEmpty(FToIvHC))
                        {
                            m_fwdMode |= ForwardModes.BusyExternal;
                            if ((m_fwdMode & ForwardModes.Busy) != 0)
                                m_fwdMode |= ForwardModes.BusyExternal;
                        }

                        // found ftoNR all
                        if (!string.IsNullOrEmpty(FToIvOC))
                        {
                            m_fwdMode |= ForwardModes.NoAnswer;
                            if (string.IsNullOrEmpty(m_fwdDest))
                                m_fwdDest = FToIvOC;
                        }
                        // found ftoNRex
                        if (!string.IsNullOrEmpty(FToIvONC))
                        {
                            m_fwdMode |= ForwardModes.NoAnswerExternal;
                            if ((m_fwdMode & ForwardModes.NoAnswer) != 0)
                                m_fwdMode |= ForwardModes.NoAnswerExternal;
                        }

                        // found ftoVm
                        if (!string.IsNullOrEmpty(voicemail))
                        {
                            m_fwdMode |= ForwardModes.VoicemailCalls;
                        }

                        // found ftoFtoVm
                        if (!string.IsNullOrEmpty(FToIvHNC))
                        {
                            m_fwdMode |= ForwardModes.VoicemailExCalls;
                            if ((m_fwdMode & ForwardModes.VoicemailCalls) != 0)
                            {
                                m_fwdMode |= ForwardModes.ExVoicemail;
                                if (string.IsNullOrEmpty(m_fwdDest))
                                    m_fwdDest = voicemail;
                            }
                        }

                        // all-calls forward modes
                        ForwardModes keyMask = ForwardModes.AllCallsMask | ForwardModes.UnconditionalExternal;

                        if (((keyMask & m_fwdMode) != ForwardModes.None))
                            m_fwdState = ForwardStates.On;
                    }

                    Log("GetForwardInfo ForwardState {0} ForwardMode {1}", m_fwdState, m_fwdMode);

                    UpdateFeatureMask(true);
                }
            }
            catch (Exception ex)
            {
                Log("GetForwardInfo Error: {0}", ex.Message);
            }
            finally
            {
                if (gotIt)
                    Monitor.Exit(CtiLock);
            }
        }

        private void OnCallInfoStateBearerMode(int keyNumber, int callKind)
        {
        }

        private void OnCallInfoStateCalledId(int keyNumber, int callKind)
        {
            bool gotIt = false;
            object ctiLock = default(object);
            try
            {
                Monitor.Enter(ctiLock = CtiLock, ref gotIt);

                Log("OnCallInfoStateCalledId for key {0} kind {1}",
                    keyNumber, callKind);

                CallDescriptor call = FindCallByAddress(keyNumber, callKind);

                if (call != null)
                {
                    GetCalledId(call);
                }
                else
                {
                    Log("OnCallInfoStateCalledId:  Unable to find call on key {0} with kind {1}",
                        keyNumber, callKind);
                }
            }
            catch (Exception ex)
            {
                Log("CallInfo CalledId Error: " + ex.Message);
            }
            finally
            {
                if (gotIt)
                    Monitor.Exit(ctiLock);
            }
        }

        private void OnCallInfoStateCallerId(int keyNumber, int callKind)
        {
            CallDescriptor call;
            bool gotIt = false;
            object ctiLock = default(object);
            try
            {
                Monitor.Enter(ctiLock = CtiLock, ref gotIt);

                Log("OnCallInfoStateCallerId for key {0} kind {1}",
                    keyNumber, callKind);

                call = FindCallByAddress(keyNumber, callKind);
                if (call == null)   // only happens when caller id is first event
                {
                    call = new CallDescriptor();
                    call.Address = keyNumber;
                    call.Kind = callKind;

                    if (call != null)
                    {
                        ThreadPool.QueueUserWorkItem(GetCallerId, call);
                    }
                }
                else
                {
                    GetCallerId(call);
                }
            }
            catch (Exception ex)
            {
                Log("CallInfo CallerId Error: " + ex.Message);
            }
            finally
            {
                if (gotIt)
                    Monitor.Exit(ctiLock);
            }
        }
    }
}
