using System;
using System.Collections.Generic;
using System.Collections;
using TorvoTix.UdpEvent;
using Microsoft.Win32;

namespace ElriNia
{
    /// <summary>
    /// An event source registered with a UdpEventReceiver. It keeps track of which devices it has
    /// asked the CTI manager to monitor, so it can release them or ask again after a fetch failure.
    /// </summary>
    public class CtiEventMonitor : UdpEventSource
    {
        #region Externally Supported Events

        /// <summary>
        /// Fired when a call is removed from the monitored device (idle)
        /// </summary>
        public event CallRemoveEvent RemoveCall;
        /// <summary>
        /// Fired when there is a call state change on the monitored device
        /// </summary>
        public event CallStateEvent CallStateChange;
        /// <summary>
        /// Fired when there is inforamtion about an established call
        /// </summary>
        public event CallInfoEvent CallInfoChange;
        /// <summary>
        /// Fired in reply to a device command
        /// </summary>
        public event CallReplyEvent CallReply;
        /// <summary>
        /// Fired when the monitored device updates it's display
        /// </summary>
        public event DisplayChangeEvent DisplayChange;
        /// <summary>
        /// Fired when a monitored device's MWI updates
        /// </summary>
        public event LampChangeEvent LampChange;
        /// <summary>
        /// Fired when the monitored device's features are updated
        /// </summary>
        public event FeatureChangeEvent FeatureChange;
        /// <summary>
        /// Fired when a monitored device's state changes between in service and out of service
        /// </summary>
        public event DeviceStateChangeEvent DeviceChange;
        /// <summary>
        /// Fired when the playback of an audio chance completes
        /// </summary>
        public event PlaybackCompleteEvent OnPlaybackComplete;
        /// <summary>
        /// Fired when a recording is completed and saved to Lister 
        /// </summary>
        public event RecordingSaved OnRecordingSaved;
        /// <summary>
        /// Fired when a video call ends
        /// </summary>
        public event VideoEndEvent OnVideoEnd;
        /// <summary>
        /// Fired in response to a video event resulting in an error
        /// </summary>
        public event VideoErrorEvent OnVideoError;
        /// <summary>
        /// Fired when a video partner is updated with new presence information
        /// </summary>
        public event VideoIndirectChange OnVideoIndirectMemberUpdate;
        /// <summary>
        /// Fired when the target of a video request responds to the request
        /// </summary>
        public event VideoStartAnswer OnVideoStartAnswer;
        /// <summary>
        /// Fired when a remote user requests a video session with this RP session.
        /// </summary>
        public event VideoStartRequest OnVideoStartRequest;
        /// <summary>
        /// Fired when a real time communication session experiences an error
        /// </summary>
        public event RtcErrorInfo OnRtcError;
        /// <summary>
        /// Fired when the monitored device receives a real-time communication invite
        /// </summary>
        public event RtcInvite OnRtcInvite;
        /// <summary>
        /// Fired when an RTC session member changes state.
        /// </summary>
        public event RtcMemberUpdate OnRtcMemberUpdate;
        /// <summary>
        /// Fired when a real-time communication session receives a message 
        /// </summary>
        public event RtcReceiveMessage OnRtcReceiveMessage;
        /// <summary>
        /// Fired when a real-time communication session changes state.
        /// </summary>
        public event RtcSessionStatusChange OnRtcSessionStatusChange;
        /// <summary>
        /// Fired when the monitored device receives an endpoint error message in response to an endpoint command
        /// </summary>
        public event PhoneMessageError OnPhoneMsgError;
        /// <summary>
        /// Fired when the monitored device receives a key event
        /// </summary>
        public event PhoneMessageKey OnPhoneMsgKey;
        /// <summary>
        /// Fired when the monitored device receives a response to an endpoint command
        /// </summary>
        public event PhoneMessageResponse OnPhoneMsgResponse;
        /// <summary>
        /// Fired when an ACD Agent changes state
        /// </summary>
        public event AcdAgentStateEvent OnAgentState;
        /// <summary>
        /// Fired when a park orbit changes state
        /// </summary>
        public event ParkStateEvent OnParkOrbitState;
        #region Voice Mail Events

        /// <summary>
        /// Fired when a message finishes playing
        /// </summary>
        public event VmVoidEvent OnVmPlayFinished;
        /// <summary>
        /// Fired when a message finishes recording normally
        /// </summary>
        public event VmRecordingEvent OnVmRecordingFinished;
        /// <summary>
        /// Fired when a message that you had started to play is being displayed
        /// </summary>
        public event VmMessageEvent OnVmMessageInfo;
        /// <summary>
        /// Fired when information about a voice mail box is being returned
        /// </summary>
        public event VmBoxInfoEvent OnVmBoxInfo;
        /// <summary>
        /// Fired when information about all of the mailboxes on a port is returned
        /// </summary>
        public event VmBoxCountEvent OnVmBoxCount;
        /// <summary>
        /// Fired in response to a method which requests the return of message header information
        /// </summary>
        public event VmMessageCountEvent OnVmMessageCount;
        /// <summary>
        /// Fired when a change occurs in player status
        /// </summary>
        public event VmResultEvent OnVmResult;
        /// <summary>
        /// Fired when the mail box is closed or the system is speaking ending the connection
        /// </summary>
        public event VmVoidEvent OnVmConnectionEnded;
        /// <summary>
        /// Fired when the voice mail application is going to record or play sound data which is associated with a message being deleted
        /// </summary>
        public event VmStringEvent OnVmMessageBegin;
        /// <summary>
        /// Fired when the voice mail application has finished recording or playing sound associated with the message being deleted
        /// </summary>
        public event VmVoidEvent OnVmMessageEnd;
        #endregion

        #endregion

        #region Internal Data

        /// <summary>
        /// When true, DispatchEvents logs the type of every event it raises.
        /// </summary>
        internal bool verbose = false;
        /// <summary>
        /// Event Receiver
        /// </summary>
        internal UdpEventReceiver m_receiver;
        /// <summary>
        /// The Cti Manager 
        /// </summary>
        internal ICtiManager m_manager;
        /// <summary>
        /// Is set to true if monitoring ProntoRP ADN, ACD and Lamp information
        /// </summary>
        internal bool m_allBlfs;
        /// <summary>
        /// List of LNIs being monitored
        /// </summary>
        internal ArrayList m_deviceList;
        /// <summary>
        /// List of LNIs being monitored just for lamp information.
        /// </summary>
        internal ArrayList m_blfList;
        /// <summary>
        /// Set to true when this object has been released
        /// </summary>
        internal bool m_released;

        #endregion

        /// <summary>
        /// Every instance gets a new Guid as its ID. All manager calls use that ID to name this
        /// monitor and its surrogate.
        /// </summary>
        public CtiEventMonitor(ICtiManager mgr, UdpEventReceiver receiver)
          : base(Guid.NewGuid(), receiver.LocalEndpoint)
            
        {
            m_manager = mgr;
            m_receiver = receiver;
            m_deviceList = new ArrayList();
            m_blfList = new ArrayList();
            m_allBlfs = false;
            m_released = false;

            // Registered with the receiver before the FetchError handler is attached.
            m_receiver.AddSource(this);
            FetchError += new EventHandler(CtiEventMonitor_FetchError);
            try
            {
                // Verbose logging is on only when this value is exactly the string
                // Boolean.TrueString. A missing value defaults to the false string. Other value
                // types never compare equal to the string. Any registry error is ignored and
                // leaves verbose false.
                RegistryKey k = Registry.CurrentUser.OpenSubKey("Software\\TorvoTix\\Logging");
                if (k != null)
                {
                    object verboseValue = k.GetValue("Verbose", Boolean.FalseString);
                    if (verboseValue.Equals(Boolean.TrueString))
                    {
                        verbose = true;
                    }
                    k.Close();
                }
            }
            catch
            {
            }

            
        }

        /// <summary>
        /// Releases every monitor held by this object, in order: receiver registration, all-device
        /// monitoring, lamp-only devices, full devices, then the surrogate. A second call does
        /// nothing.
        /// </summary>
        public void Release()
        {
            if (m_released) return;
            // Set before any work, so a call that re-enters during teardown returns at once.
            m_released = true;
            try
            {
                m_receiver.RemoveSource(this);
                if (m_allBlfs)
                {
                    ReleaseAllDevices();
                }
                if (m_blfList.Count > 0)
                {
                    // ReleaseMonitor removes each ID from m_blfList. Looping over a copy keeps the
                    // ArrayList from changing while it is being enumerated, which would throw.
                    int[] devs = new int[m_blfList.Count];
                    m_blfList.CopyTo(devs);
                    foreach (int lni in devs)
                    {
                        ReleaseMonitor(lni, true);
                    }
                    m_blfList.Clear();
                }
                if (m_deviceList.Count > 0)
                {
                    // Copied for the same reason as m_blfList above.
                    int[] devs = new int[m_deviceList.Count];
                    m_deviceList.CopyTo(devs);
                    foreach (int lni in devs)
                    {
                        ReleaseMonitor(lni, false);
                    }
                    m_deviceList.Clear();
                }
                if (m_surrogate != null)
                {
                    ReleaseSurrogate();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Creates the surrogate at most once. A failure is swallowed and leaves m_surrogate null,
        /// so the next call tries again.
        /// </summary>
        protected void CheckSurrogate()
        {
            try
            {
                if (m_surrogate == null)
                {
                    m_surrogate = m_manager.CreateMonitorSurrogate(ID, Receiver);
                    LogUtil.Log("RPBlfListener.CheckSurrogate for {0}:{1}", Receiver.ToString(), ID.ToString());
                }
            }
            catch
            {
            }
           
        }

        public void ReleaseSurrogate()
        {
            try
            {
                m_manager.ReleaseSurrogate(ID);
                LogUtil.Log("RPBlfListener.ReleaseSurrogate for {0}:{1}", Receiver.ToString(), ID.ToString());
            }
            catch
            {
            }
            // Cleared even when the manager call throws, so CheckSurrogate will make a new one.
            m_surrogate = null;
        }

        /// <summary>
        /// The manager is called only while all-device monitoring is off. A false result leaves
        /// m_allBlfs false, so a later call retries. Exceptions from the manager reach the caller.
        /// </summary>
        public bool MonitorAllDevices()
        {
            if (!m_allBlfs)
            {
                CheckSurrogate();
                m_allBlfs = m_manager.MonitorAllDevices(ID);
            }
            return m_allBlfs;
        }

        /// <summary>
        /// The ID is recorded before the manager is asked, and stays recorded even if the call
        /// returns false or throws. Release and recovery will then still act on it. A repeated ID
        /// is not stored twice, but the manager is called each time.
        /// </summary>
        public bool MonitorDevice(int deviceId, bool blfOnly)
        {
            CheckSurrogate();
            if (blfOnly)
            {
                if (!m_blfList.Contains(deviceId))
                {
                    m_blfList.Add(deviceId);
                }
            }
            else
            {
                if (!m_deviceList.Contains(deviceId))
                {
                    m_deviceList.Add(deviceId);
                }
            }
            return m_manager.MonitorDevice(ID, deviceId, blfOnly);
        }

        /// <summary>
        /// The local entry is always removed, even when the manager call fails, so the lists never
        /// hold IDs this object has stopped tracking. Removing an ID that is not listed does
        /// nothing.
        /// </summary>
        public void ReleaseMonitor(int deviceId, bool blfOnly)
        {
            try
            {
                m_manager.ReleaseMonitor(ID, deviceId, blfOnly);
            }
            catch (Exception e)
            {
                LogUtil.Log("RpBlfListener.ReleaseMonitor Error: {0}",e.Message);
            }
            if (blfOnly)
            {
                m_blfList.Remove(deviceId);
            }
            else
            {
                m_deviceList.Remove(deviceId);
            }
        }

        public void ReleaseAllDevices()
        {
            try
            {
                m_manager.ReleaseAllDevices(ID);
            }
            catch (Exception e)
            {
                LogUtil.Log("RpBlfListener.ReleaseAllDevices Error: {0}", e.Message);
            }
            // Reset even on failure, so MonitorAllDevices will ask the manager again.
            m_allBlfs = false;
        }

        /// <summary>
        /// Takes every queued event in one batch and raises the matching event. Types with no case
        /// are dropped. An exception from a cast or from a subscriber ends the batch. Events after
        /// it were already taken from the queue and are not raised.
        /// </summary>
        public override void DispatchEvents()
        {
            try
            {
                CtiEventArgs[] evts = GetPendingEvents();
                foreach (CtiEventArgs evt in evts)
                {
                    if (verbose)
                    {
                        LogUtil.Log("Dispatch Event: " + evt.EventType.ToString());
                    }
                    // Each case casts evt to the args class that goes with its EventType. A
                    // mismatch throws InvalidCastException and stops the batch.
                    switch (evt.EventType)
                    {
                        case (DevEventType.DevChange):
                            // A field-like event is null when it has no subscribers, so every case
                            // checks before raising.
                            if (DeviceChange != null)
                            {
                                DeviceChange((DeviceChangeArgs)evt);
                            }
                            break;
                        case (DevEventType.CallState):
                            if (CallStateChange != null)
                            {
                                CallStateChange(((CallStateArgs)evt).Descriptor);
                            }
                            break;
                        case (DevEventType.CallInfo):
                            if (CallInfoChange != null)
                            {
                                CallInfoChange((CallInfoArgs)evt);
                            }
                            break;
                        case (DevEventType.CallReply):
                            if (CallReply != null)
                            {
                                CallReply((CallReplyArgs)evt);
                            }
                            break;
                        case (DevEventType.CallRemove):
                            if (RemoveCall != null)
                            {
                                RemoveCall(((CallRemoveArgs)evt).CallHandle);
                            }
                            break;
                        case (DevEventType.Display):
                            if (DisplayChange != null)
                            {
                                DisplayChange(((DisplayChangeArgs)evt).CurrentDisplay);
                            }
                            break;
                        case (DevEventType.FeatureChange):
                            if (FeatureChange != null)
                            {
                                FeatureChange((FeatureChangeArgs)evt);
                            }

                            break;
                        case (DevEventType.LampChange):
                            if (LampChange != null)
                            {
                                LampChange((LampChangeArgs)evt);
                            }
                            break;
                        case (DevEventType.PlaybackComplete):
                            if (OnPlaybackComplete != null)
                            {
                                OnPlaybackComplete(((AudioEventArgs)evt).EventData.Success);
                            }
                            break;
                        case (DevEventType.RecordingSaved):
                            if (OnRecordingSaved != null)
                            {
                                OnRecordingSaved(((AudioEventArgs)evt).EventData);
                            }
                            break;
                        case (DevEventType.RtcError):
                            if (OnRtcError != null)
                            {
                                OnRtcError(((RtcErrorArgs)evt).Data);
                            }
                            break;
                        case (DevEventType.RtcInvite):
                            if (OnRtcInvite != null)
                            {
                                OnRtcInvite(((RtcEventArgs)evt).Session);
                            }
                            break;
                        case (DevEventType.RtcMember):
                            if (OnRtcMemberUpdate != null)
                            {
                                OnRtcMemberUpdate(((RtcMemberArgs)evt).Member);
                            }
                            break;
                        case (DevEventType.RtcMsg):
                            if (OnRtcReceiveMessage != null)
                            {
                                OnRtcReceiveMessage(((RtcMessageArgs)evt).Data);
                            }
                            break;
                        case (DevEventType.RtcStatus):
                            if (OnRtcSessionStatusChange != null)
                            {
                                OnRtcSessionStatusChange(((RtcEventArgs)evt).Session);
                            }
                            break;
                        case (DevEventType.VideoAnswer):
                            if (OnVideoStartAnswer != null)
                            {
                                OnVideoStartAnswer(((VideoArgs)evt).Args);
                            }
                            break;
                        case (DevEventType.VideoEnd):
                            if (OnVideoEnd != null)
                            {
                                OnVideoEnd(((VideoArgs)evt).Args);
                            }
                            break;
                        case (DevEventType.VideoError):
                            if (OnVideoError != null)
                            {
                                OnVideoError(((VideoArgs)evt).Args);
                            }
                            break;
                        case (DevEventType.VideoMember):
                            if (OnVideoIndirectMemberUpdate != null)
                            {
                                OnVideoIndirectMemberUpdate(((VideoPartnerArgs)evt).Info);
                            }
                            break;
                        case (DevEventType.VideoRequest):
                            if (OnVideoStartRequest != null)
                            {
                                OnVideoStartRequest(((VideoPartnerArgs)evt).Info);
                            }
                            break;
                        case (DevEventType.PhoneMsgError):
                            if (OnPhoneMsgError != null)
                            {
                                OnPhoneMsgError((PhoneMsgError)evt);
                            }
                            break;
                        case (DevEventType.PhoneMsgKey):
                            if (OnPhoneMsgKey != null)
                            {
                                OnPhoneMsgKey((PhoneKeyEventArgs)evt);
                            }
                            break;
                        case (DevEventType.PhoneMsgResponse):
                            if (OnPhoneMsgResponse != null)
                            {
                                OnPhoneMsgResponse((PhoneMsgResponse)evt);
                            }
                            break;
                        case (DevEventType.AcdState):
                            if (OnAgentState != null)
                            {
                                OnAgentState((AgentStateArgs)evt);
                            }
                            break;
                        case (DevEventType.ParkState):
                            if (OnParkOrbitState != null)
                            {
                                OnParkOrbitState((ParkChangeArgs)evt);
                            }
                            break;
                        case (DevEventType.VmBoxCount):
                             if (OnVmBoxCount != null)
                            {
                                // Args must be a boxed int, or the unboxing cast throws.
                                OnVmBoxCount((int) ((VmEventArgs)evt).Args);
                            }
                            break;
                        case (DevEventType.VmBoxInfo):
                             if (OnVmBoxInfo != null)
                             {
                                 // The "as" casts in the voice mail cases give null when Args is
                                 // some other type, and subscribers then receive null.
                                 VmBoxArgs boxinfo = ((VmEventArgs)evt).Args as VmBoxArgs;
                                 OnVmBoxInfo(boxinfo);
                             }
                            break;
                        case (DevEventType.VmConnectionEnded):
                            if (OnVmConnectionEnded != null)
                            {
                                OnVmConnectionEnded();
                            }
                            break;
                        case (DevEventType.VmMsgCount):
                             if (OnVmMessageCount != null)
                             {
                                 VmMessageCountArgs vmc = ((VmEventArgs)evt).Args as VmMessageCountArgs;
                                 OnVmMessageCount(vmc);
                             }
                            break;
                        case (DevEventType.VmMsgInfo):
                             if (OnVmMessageInfo != null)
                             {
                                 VmMessageArgs mi = ((VmEventArgs)evt).Args as VmMessageArgs;
                                 OnVmMessageInfo(mi);
                             }
                            break;
                        case(DevEventType.VmMsgRecordBegin):
                             if (OnVmMessageBegin != null)
                             {
                                 // Args must be a string or null. Any other type throws.
                                 OnVmMessageBegin((string)((VmEventArgs)evt).Args);
                             }
                             break;
                        case (DevEventType.VmMsgRecordEnd):
                             if (OnVmMessageEnd != null)
                             {
                                 OnVmMessageEnd();
                             }
                             break;
                        case (DevEventType.VmPlayFinished):
                             if (OnVmPlayFinished != null)
                             {
                                 OnVmPlayFinished();
                             }
                            break;
                        case (DevEventType.VmRecordingFinished):
                             if (OnVmRecordingFinished != null)
                             {
                                 VmRecordingArgs recinfo = ((VmEventArgs)evt).Args as VmRecordingArgs;
                                 OnVmRecordingFinished(recinfo);
                             }
                            break;
                        case (DevEventType.VmResult):
                            if (OnVmResult != null)
                            {
                                VmResultArgs r = ((VmEventArgs)evt).Args as VmResultArgs;
                                OnVmResult(r);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("CtiEventMonitor.DispatchEvents Error: " + e.Message);
            }
        }

        /// <summary>
        /// Empties the queue under its lock and clears both pending flags along with it. An empty
        /// queue gives a zero-length array, never null.
        /// </summary>
        public CtiEventArgs[] GetPendingEvents()
        {
            CtiEventArgs[] rt = new CtiEventArgs[m_events.Count];
            if (m_events.Count > 0)
            {
                lock (m_events)
                {
                    m_events.CopyTo(rt);
                    m_events.Clear();
                    m_hasEvents = false;
                    IsEventPending = false;
                }
            }
            return rt;
        }

        /// <summary>
        /// Recovery after a fetch failure. It tears down everything this monitor holds and asks the
        /// manager again for the full devices and, if it was on, all-device monitoring. Nothing
        /// happens once Release has been called from outside.
        /// </summary>
        private void CtiEventMonitor_FetchError(object sender, EventArgs e)
        {
            // Read before Release, because Release calls ReleaseAllDevices, which resets m_allBlfs
            // to false.
            bool blfMonitor = m_allBlfs;
            // The device IDs are copied out first because Release empties m_deviceList. Only
            // m_deviceList is copied, so lamp-only devices in m_blfList are not asked for again
            // here.
            ArrayList monlist = new ArrayList();
            LogUtil.Log("Attempting Event Recovery"); 
            try
            {
                if (!m_released)
                {
                    for (int i = 0; i < m_deviceList.Count; i++)
                    {
                        monlist.Add(m_deviceList[i]);
                    }
                    // Release sets m_released to true and removes this source from the receiver,
                    // so both are restored here before monitoring again.
                    Release();
                    m_released = false;
                    m_receiver.AddSource(this);

                    foreach (int l in monlist)
                    {
                        // Puts each ID back in m_deviceList and makes sure a surrogate exists
                        // again, since Release dropped it.
                        MonitorDevice(l, false);
                    }

                    if (blfMonitor)
                    {
                        MonitorAllDevices();
                    }
                }

            }
            catch (Exception x)
            {
                LogUtil.Log("CtiEventMonitor.FetchError Unable to Recover: " + x.Message);
            }
        }

    }
}
