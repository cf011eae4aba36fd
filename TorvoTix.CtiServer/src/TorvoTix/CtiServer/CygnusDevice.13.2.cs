/*
 * Connects the Cygnus component's callbacks and calls to the device's collaboration, event, audio
 * and data-conference features. Collaboration callbacks update the RtcSession list under
 * lock(this) and report each change either to m_rtcHandler, when it is set, or as a device event
 * through QueueEvent. The Fire* methods take one object argument each, so they can be handed a
 * boxed argument, and pass it to their subscribers one at a time. Audio playback and recording go
 * through m_record cast to ICygRecord. The record callbacks clear replyPending, which RecordStop
 * polls, and read m_greetActive, which the play methods set, to choose which playback to stop.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Win32;

using TorvoTix;
using ElriNia;
using BraviRia;
using AcdCommon;
using Constants;
using System.Net.Sockets;

namespace TorvoTix.CtiServer
{
    /// <summary>
    /// ATS device manager implemenatation for the Cygnus device. The Cygnus device
    /// is an ISV media and telephony service. This object
    /// will interface to the Cygnus COM component in order to provide control of the Cygnus 
    /// device and access its media capabilities to the ATS domain.
    /// Handles stream setup for recording, DTMF, and setting up bridges for conferencing.
    /// </summary>
    public partial class CygnusDevice :
        MarshalByRefObject,
        SelteLioDevice,
        DeviceEventHandler,
        BlfHandler,
        IVideoDevice,
        ICollaboration,
        IAudioDevice,
        IDataConference,
        IVoiceMail
    {
        /// <summary>
        /// Event handler callback used with collaboration device to receive display
        /// information from a conferencing session.
        /// </summary>
        /// <param name="sessionId">the associated collaboration session ID</param>
        /// <param name="memberName">the member name</param>
        /// <param name="memberInfo">additional member information</param>
        /// <param name="message">the message data</param>
        private void OnCollabReceiveMessage(int sessionId, string memberName, string memberInfo, string message)
        {
            // Holding the instance lock keeps this callback from running alongside the invite
            // callback, which also changes the session list and the member data.
            lock (this)
            {
                Log("OnCollabReceiveMessage Session {0} Name {1} Info {2} Message {3}", sessionId, memberName, memberInfo, message);
                // A message for a session id that is not in the list is dropped without any log or
                // event beyond the entry line above.
                RtcSession s = FindSession(sessionId);
                if (s != null)
                {
                    // The member is created on first use and then reused, so details from earlier
                    // callbacks stay in place.
                    if (s.Member == null)
                        s.Member = new RtcMember();
                    s.Member.SessionId = s.SessionId;
                    // Empty or null name and info values leave the stored ones unchanged, so a
                    // later message without details does not erase a known member name.
                    if (!String.IsNullOrEmpty(memberName))
                        s.Member.Name = memberName;
                    if (!String.IsNullOrEmpty(memberInfo))
                        s.Member.Info = memberInfo;

                    // A message that arrives while an invite is still outstanding counts as
                    // acceptance. The status change is reported before the message itself, so
                    // listeners see the session as accepted when the message reaches them.
                    if (s.State == RtcSessionState.InviteSent)
                    {
                        // Invite accepted
                        s.State = RtcSessionState.InviteAccepted;
                        // A registered handler is called directly on this callback's thread.
                        // Without one, the change is queued as a device event wrapped in
                        // RtcEventArgs.
                        if (m_rtcHandler != null)
                            m_rtcHandler.OnSessionStatusChange(s);
                        else
                            QueueEvent(new DevEventArgs(this, DevEventType.RtcSessionStatusChange,
                                new RtcEventArgs(DevEventType.RtcSessionStatusChange, s)));
                    }
                    // The message is reported for every known session, whether or not the state
                    // changed above.
                    RtcMessageData d = new RtcMessageData(s, message);
                    if (m_rtcHandler != null)
                        m_rtcHandler.OnReceiveMessage(d);
                    else
                        QueueEvent(new DevEventArgs(this, DevEventType.RtcReceiveMessage, new RtcMessageArgs(d)));
                }
            }
        }
        /// <summary>
        /// Event handler for collaboration error events.
        /// </summary>
        /// <param name="errKind">Enumerated kind of error.</param>
        /// <param name="errInfo">Additional error information.</param>
        private void OnCollabErrorInfo(int errKind, int errInfo)
        {
            lock (this)
            {
                //	Error
                RtcError e = (RtcError)errKind;
                // The error detail is logged in hexadecimal. For example, errInfo 255 is logged as
                // "ff". The kind is cast to RtcError, so its enum name is shown where one is
                // defined.
                Log("OnCollabErrorInfo: Kind = {0} Info = {1}", e, Convert.ToString(errInfo, 16));
                RtcErrorData d = new RtcErrorData(e, errInfo);
                if (m_rtcHandler != null)
                    m_rtcHandler.OnErrorInfo(d);
                else
                    QueueEvent(new DevEventArgs(this, DevEventType.RtcStatusErrorInfo, new RtcErrorArgs(d)));
            }
        }
        /// <summary>
        /// Event handler for session invitation events.
        /// </summary>
        /// <param name="sessionId">The associated collaboration session ID.</param>
        /// <param name="sessionStatus">The status of the session.</param>
        /// <param name="sessionType">The kind of session, e.g. Chat, WB, App.</param>
        /// <param name="memberName">The member name that triggered the event.</param>
        /// <param name="memberInfo">Additional member information.</param>
        private void OnInviteForAppShareOrWhiteBoard(int sessionId, int sessionStatus, int sessionType, string memberName, string memberInfo)
        {
            lock (this)
            {
                RtcSession s = FindSession(sessionId);
                if (s == null)
                {
                    s = new RtcSession();
                    s.SessionId = sessionId;
                    m_rtcSessions.Add(s);
                    Log("CygnusDevice.RtcInvite Add Session {0} Type {1} to list", s.SessionId, s.SessionType);
                }
                if (s != null)
                {
                    s.State = (RtcSessionState)sessionStatus;
                    s.SessionType = (RtcSessionType)sessionType;
                    if (s.Member == null)
                        s.Member = new RtcMember();
                    s.Member.SessionId = s.SessionId;
                    if (!String.IsNullOrEmpty(memberName))
                        s.Member.Name = memberName;
                    if (!String.IsNullOrEmpty(memberInfo))
                        s.Member.Info = memberInfo;

                    Log("OnInviteForAppShareOrWhiteboard: {0} status {1} member {2}:{3}", sessionId, s.State, memberName, memberInfo);
                    if (m_rtcHandler != null)
                        m_rtcHandler.OnInvite(s);
                    else
                        QueueEvent(new DevEventArgs(this, DevEventType.RtcSessionInvite,
                            new RtcEventArgs(DevEventType.RtcSessionInvite, s)));
                }
            }
        }
        /// <summary>
        /// Event handler for reception of license activation event.
        /// </summary>
        /// <param name="result">The result of the activation process.</param>
        private void OnCollabLicenseActivateEvent(int result)
        {
            // Any nonzero result counts as an active license. The flag stays as it was until this
            // callback or the deactivate callback runs.
            m_collabOK = (result != 0);
            Log("OnCollabLicenseActivateEvent:  Active = {0}", m_collabOK); ;
        }
        private void OnCollabLicenseDeactivateEvent(int result)
        {
            // Deactivation clears the flag whatever result code arrives, and the code is logged
            // only.
            m_collabOK = false;
            Log("OnCollabLicenseDeactivateEvent {0}", result);
        }
        /// <summary>
        /// Signals display change event on a separate thread.
        /// </summary>
        /// <param name="state">The last message received on display thread.</param>
        public void FireDisplayChange(Object state)
        {
            // The state argument is cast but not used. Subscribers receive lastDisplay.
            string msg = (string)state;
            if (DisplayChanged != null)
            {
                Delegate[] invkList = null;
                // The invocation list is copied under _EventLock so that subscribers can be added
                // or removed while dispatch runs. The copy is then called outside that lock.
                lock (_EventLock)
                {
                    try { invkList = DisplayChanged.GetInvocationList(); }
                    catch (Exception) { invkList = null; }
                }
                if (invkList == null)
                    return;

                // Each subscriber is called separately. One that throws is unsubscribed, so a
                // failing remote or dead listener stops receiving events and does not block the
                // rest.
                foreach (DisplayChangeEvent ichgd in invkList)
                {
                    try { ichgd(lastDisplay); }
                    catch { DisplayChanged -= ichgd; }
                }
            }
        }
        public void FireCallState(Object state)
        {
            // Unlike most dispatchers here, the whole dispatch runs under _CallLock. Call-state
            // events are therefore delivered one at a time, in the order in which they take the
            // lock, and they do not interleave with FireCallRemove.
            lock (_CallLock)
            {
                CallStateArgs args = (CallStateArgs)state;
                if (CallStateChange != null)
                {
                    Delegate[] invkList = null;
                    lock (_EventLock)
                    {
                        try { invkList = CallStateChange.GetInvocationList(); }
                        catch (Exception) { invkList = null; }
                    }
                    if (invkList == null)
                        return;

                    foreach (CallStateEvent d in invkList)
                    {
                        // Subscribers receive only the descriptor from CallStateArgs, not the
                        // whole argument object.
                        try { d(args.Descriptor); }
                        catch (Exception e)
                        {
                            // A throwing subscriber is logged with the exception message and then
                            // removed.
                            Log("CallStateChange Error: " + e.Message);
                            CallStateChange -= d;
                        }
                    }
                }
            }
        }
        public void FireCallRemove(Object state)
        {
            // Uses the same _CallLock as FireCallState, so a removal cannot overlap a state
            // dispatch for calls.
            lock (_CallLock)
            {
                // The state must be a boxed int call id. Any other type throws an
                // InvalidCastException before any subscriber is called.
                int call = (int)state;
                if (RemoveCall != null)
                {
                    Delegate[] invkList = null;
                    lock (_EventLock)
                    {
                        try { invkList = RemoveCall.GetInvocationList(); }
                        catch (Exception) { invkList = null; }
                    }
                    if (invkList == null)
                        return;

                    foreach (CallRemoveEvent rcl in invkList)
                    {
                        try { rcl(call); }
                        catch { RemoveCall -= rcl; }
                    }
                }
            }
        }
        public void FireCallInfo(Object state)
        {
            // No dispatch-wide lock is taken, so call-info events can run alongside each other and
            // alongside call-state dispatch.
            CallInfoArgs args = (CallInfoArgs)state;
            if (CallInfoChange != null)
            {
                Delegate[] invkList = null;
                lock (_EventLock)
                {
                    try { invkList = CallInfoChange.GetInvocationList(); }
                    catch (Exception) { invkList = null; }
                }
                if (invkList == null)
                    return;

                foreach (CallInfoEvent cie in invkList)
                {
                    try { cie(args); }
                    catch { CallInfoChange -= cie; }
                }
            }
        }
        public void FireCallReply(Object state)
        {
            // Uses the same copy-then-call pattern without a dispatch lock. Subscribers receive
            // the full CallReplyArgs.
            CallReplyArgs args = (CallReplyArgs)state;
            if (CallReply != null)
            {
                Delegate[] invkList = null;
                lock (_EventLock)
                {
                    try { invkList = CallReply.GetInvocationList(); }
                    catch (Exception) { invkList = null; }
                }
                if (invkList == null)
                    return;

                foreach (CallReplyEvent e in invkList)
                {
                    try { e(args); }
                    catch { CallReply -= e; }
                }
            }
        }
        public void FireFeatureChange(Object state)
        {
            // The cast requires FeatureChangeArgs. A subscriber that throws is removed silently,
            // without a log entry.
            FeatureChangeArgs args = (FeatureChangeArgs)state;
            if (FeatureChanged != null)
            {
                Delegate[] invkList = null;
                lock (_EventLock)
                {
                    try { invkList = FeatureChanged.GetInvocationList(); }
                    catch (Exception) { invkList = null; }
                }
                if (invkList == null)
                    return;

                foreach (FeatureChangeEvent fc in invkList)
                {
                    try { fc(args); }
                    catch { FeatureChanged -= fc; }
                }
            }
        }
        public void FireLampChange(Object state)
        {
            // Lamp changes follow the same pattern: copy under _EventLock, call each subscriber,
            // drop any that throws.
            LampChangeArgs args = (LampChangeArgs)state;
            if (LampChanged != null)
            {
                Delegate[] invkList = null;
                lock (_EventLock)
                {
                    try { invkList = LampChanged.GetInvocationList(); }
                    catch (Exception) { invkList = null; }
                }
                if (invkList == null)
                    return;

                foreach (LampChangeEvent lc in invkList)
                {
                    try { lc(args); }
                    catch { LampChanged -= lc; }
                }
            }
        }
        public void FireDevChange(Object state)
        {
            // _StateLock serializes device-state dispatches with each other only. It is separate
            // from _CallLock, so call and device events can be delivered at the same time.
            lock (_StateLock)
            {
                DeviceChangeArgs args = (DeviceChangeArgs)state;
                if (StateChanged != null)
                {
                    Delegate[] invkList = null;
                    lock (_EventLock)
                    {
                        try { invkList = StateChanged.GetInvocationList(); }
                        catch (Exception) { invkList = null; }
                    }
                    if (invkList == null)
                        return;

                    foreach (DeviceStateChangeEvent dc in invkList)
                    {
                        try { dc(args); }
                        catch (Exception e)
                        {
                            // Unlike most dispatchers, this one logs the failing subscriber's
                            // exception message before removing it.
                            Log("DeviceStateChange Error: " + e.Message);
                            StateChanged -= dc;
                        }
                    }
                }
            }
        }
        public void FireMsgWaiting(Object state)
        {
            // Message-waiting changes are dispatched without a dispatch-wide lock, and failing
            // subscribers are dropped.
            MsgWaitingArgs args = (MsgWaitingArgs)state;
            if (MsgWaitingChanged != null)
            {
                Delegate[] invkList = null;
                lock (_EventLock)
                {
                    try { invkList = MsgWaitingChanged.GetInvocationList(); }
                    catch (Exception) { invkList = null; }
                }
                if (invkList == null)
                    return;

                foreach (MessageWaitingChangeEvent mc in invkList)
                {
                    try { mc(args); }
                    catch { MsgWaitingChanged -= mc; }
                }
            }
        }
        public void FireAgentState(Object state)
        {
            AgentStateArgs args = (AgentStateArgs)state;
            if (AgentStateChanged != null)
            {
                Delegate[] invkList = null;
                lock (_EventLock)
                {
                    // Here a bare catch guards the invocation-list copy, so any failure leaves the
                    // list null and the method returns without calling anyone.
                    try { invkList = AgentStateChanged.GetInvocationList(); }
                    catch { invkList = null; }
                }
                if (invkList == null)
                    return;

                foreach (AcdAgentStateEvent s in invkList)
                {
                    try { s(args); }
                    catch { AgentStateChanged -= s; }
                }
            }
        }

        public void FireParkState(Object state)
        {
            ParkChangeArgs args = (ParkChangeArgs)state;
            // The null check and the list copy read the _ParkOrbitChanged field, while a failing
            // subscriber is removed through the ParkOrbitChanged event accessor.
            if (_ParkOrbitChanged != null)
            {
                Delegate[] invkList = null;
                lock (_EventLock)
                {
                    try { invkList = _ParkOrbitChanged.GetInvocationList(); }
                    catch { invkList = null; }
                }
                if (invkList == null)
                    return;

                foreach (ParkStateEvent s in invkList)
                {
                    try { s(args); }
                    catch { ParkOrbitChanged -= s; }
                }
            }
        }

        public void FireVmResult(object state)
        {
            // Accepts either a VmEventArgs wrapper, whose Args is unwrapped, or a VmResultArgs
            // directly. For any other type, or for a wrapper holding some other argument type,
            // args stays null and the handler is still called with null.
            VmResultArgs args = null;
            if (state is VmEventArgs)
            {
                VmEventArgs e = state as VmEventArgs;
                args = e.Args as VmResultArgs;
            }
            else if (state is VmResultArgs)
                args = (VmResultArgs)state;

            // Voicemail dispatch calls the multicast delegate as a whole and ignores all
            // exceptions. A throwing subscriber stays subscribed, and subscribers after it in the
            // chain are not called.
            try
            {
                if (_VmResultEvent != null)
                    _VmResultEvent(args);
            }
            catch { }
        }

        public void FireVmMsgCount(object state)
        {
            // Unwraps VmEventArgs or takes VmMessageCountArgs directly, in the same way as
            // FireVmResult. Unmatched input still raises the event with null.
            VmMessageCountArgs args = null;
            if (state is VmEventArgs)
            {
                VmEventArgs e = state as VmEventArgs;
                args = e.Args as VmMessageCountArgs;
            }
            else if (state is VmMessageCountArgs)
                args = (VmMessageCountArgs)state;

            try
            {
                if (_VmMessageCountEvent != null)
                    _VmMessageCountEvent(args);
            }
            catch { }
        }

        public void FireVmMsgInfo(object state)
        {
            // The unwrapping sits inside the try, so an exception there is swallowed along with
            // any handler exception.
            try
            {
                VmMessageArgs args = null;
                if (state is ElriNia.VmEventArgs)
                {
                    ElriNia.VmEventArgs e = state as ElriNia.VmEventArgs;
                    args = e.Args as ElriNia.VmMessageArgs;
                }
                else if (state is ElriNia.VmMessageArgs)
                    args = (ElriNia.VmMessageArgs)state;
                if (_VmMessageEvent != null)
                    _VmMessageEvent(args);
            }
            catch { }
        }

        public void FireVmPlayFinished(object state)
        {
            // The state argument is ignored, and the completion event takes no arguments.
            try
            {
                if (_VmPlayCompleteEvent != null)
                    _VmPlayCompleteEvent();
            }
            catch { }
        }

        /// <summary>
        /// Raised when audio playback has completed.
        /// </summary>
        public event PlaybackCompleteEvent OnPlaybackComplete;

        /// <summary>
        /// Raised when a recording file has been saved.
        /// </summary>
        public event RecordingSaved OnRecordSaved;

        /// <summary>
        /// Raised when the audio format is not valid.
        /// </summary>
        public event EventHandler InvalidAudioFormat;

        /// <summary>
        /// Gets a value indicating whether device is RTP.
        /// </summary>
        public bool IsRtp
        {
            get
            {
                // RTP is reported whenever the device is not in CTI mode. The device setters below
                // act only when this is false.
                return !m_ctiMode;
            }
        }		//	read-only

        /// <summary>
        /// Gets a value indicating whether audio device is available (ADA and/or licensed).
        /// </summary>
        public bool IsAudioAvailable
        {
            // Reflects the last recorder license callback, where any nonzero activation result
            // counts as available and deactivation clears it.
            get { return m_recordOK; }
        }			//	read-only

        /// <summary>
        /// Gets or sets a value indicating whether format is supported for playback and recording.
        /// </summary>
        public bool IsValidFormat
        {
            get { return m_validWaveFmt; }
            set { m_validWaveFmt = value; }
        }		//	read-write

        /// <summary>
        /// Gets or sets the current settings for the live recording file confirmation.
        /// </summary>
        public LiveRecordConfig LiveRecordConfirmation
        {
            get
            {
                // Local defaults are used only if the component leaves the out values unchanged.
                // For example, cycle starts at 120.
                string name = String.Empty;
                int play = 0, repeat = 0;
                int cycle = 120;

                // The tone configuration is read only when the switch query returns 0. Otherwise
                // the cached m_recCfg is returned unchanged from the last get or set.
                int rc = ((ICygRecord)m_record).GetLiveRecConfirmToneSwitch(out play);
                if (rc == 0)
                {
                    rc = ((ICygRecord)m_record).GetLiveRecConfirmToneConfig(out name, out repeat, out cycle);

                    // The cache is updated from the out values even when the configuration query
                    // fails. That failure is only logged afterwards.
                    m_recCfg.FileName = name;
                    m_recCfg.CycleTime = cycle;
                    // Repeat is reported only when the tone is on and the component returns
                    // exactly 1. For example, play 1 with repeat 2 yields PlayTone true and Repeat
                    // false.
                    if (play == 0)
                    {
                        m_recCfg.PlayTone = false;
                        m_recCfg.Repeat = false;
                    }
                    else
                    {
                        m_recCfg.PlayTone = true;
                        m_recCfg.Repeat = false;
                        if (repeat == 1)
                            m_recCfg.Repeat = true;
                    }
                    if (rc != 0)
                        Log("GetLiveRecConfirmToneConfig Error: {0}", Convert.ToString(rc, 16));
                }
                else Log("GetLiveRecordConfirmToneSwitch Error: {0}", Convert.ToString(rc, 16));

                return m_recCfg;
            }
            set
            {
                // The cache takes the new value before any device call, so a later failed get
                // still returns what was set here.
                m_recCfg = value;
                try
                {
                    Log("SetLiveRecordConfirmation to {0}", m_recCfg);
                    int play = 0;
                    if (m_recCfg.PlayTone)
                        play = 1;

                    // A switch failure is logged, but the method goes on to send the configuration
                    // anyway.
                    int rc = ((ICygRecord)m_record).SetLiveRecConfirmToneSwitch(play);
                    if (rc != 0)
                    {
                        Log("SetLiveRecConfirmToneSwitch Error: {0}", Convert.ToString(rc, 16));
                    }

                    // File name, repeat flag and cycle time are sent only when the tone is
                    // enabled. Turning the tone off leaves the device's stored configuration as it
                    // was.
                    if (m_recCfg.PlayTone)
                    {
                        play = 0;
                        if (m_recCfg.Repeat && m_recCfg.PlayTone)
                            play = 1;
                        rc = ((ICygRecord)m_record).SetLiveRecConfirmToneConfig(m_recCfg.FileName, play, m_recCfg.CycleTime);
                        if (rc != 0)
                            Log("SetLiveRecConfirmToneConfig Error: {0}", Convert.ToString(rc, 16));
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from the component are logged and not rethrown, so callers of the
                    // setter never see them.
                    Log("SetLiveRecordConfirmation Error: {0}", e.Message);
                }
            }
        }	// read-write

        /// <summary>
        /// Gets or sets the current compression type for recording presently supported.
        /// </summary>
        public WaveLib.Compression CurrentCompression
        {
            get
            {
                // Any record type above 0 is reported as ADPCM. Zero or a negative value is
                // reported as no compression.
                WaveLib.Compression cs = WaveLib.Compression.None;
                int type;

                ((ICygRecord)m_record).GetRecordType(out type);
                if (type > 0)
                    cs = WaveLib.Compression.ADPCM;

                return cs;
            }
            set
            {
                int type = 0;

                // Every compression other than None is sent to the component as type 1.
                if (value != WaveLib.Compression.None)
                    type = 1;

                ((ICygRecord)m_record).SetRecordType(type);
            }
        }		//	read-write

        /// <summary>
        /// Holds the session from the last RecordStart, or null if that start failed. The file-made
        /// callback can replace it.
        /// </summary>
        public WaveLib.RecordingSession CurrentSession
        {
            get
            {
                return m_recSess;
            }
        }		//	read-only

        public int RecordingDevice
        {
            get { return m_recDevice; }
            set
            {
                // Outside CTI mode the value is ignored and the getter keeps returning the old
                // device number.
                if (m_ctiMode)
                {
                    int rc = ((ICygRecord)m_record).SetSoundCardInputForAda(value);
                    // The number is stored even when the component returns an error, so the getter
                    // may report a device that was not applied.
                    m_recDevice = value;
                    Log("CygnusDevice.SetRecordingDevice {0}", m_recDevice);
                    if (rc != 0)
                        Log("SetRecordingDevice (ADA) failed {0}", Convert.ToString(rc, 16));
                }
            }
        }

        public int PlaybackDevice
        {
            get { return m_playDevice; }
            set
            {
                // Only in CTI mode. The component's return code is ignored here, and the value is
                // stored in every case.
                if (m_ctiMode)
                {
                    ((ICygRecord)m_record).SetSoundCardOutputForAda(value);
                    m_playDevice = value;
                }
            }
        }

        /// <summary>
        /// Play back the specified audio file, this call is synchronous.
        /// A device event or callback handler is needed to receive an indication that playback has completed.
        /// </summary>
        /// <param name="fileName">the file name to play</param>
        public bool PlaybackAudio(string fileName)
        {
            bool success = true;
            // FileInfo splits the path into the directory and file name that the component expects
            // as separate arguments. A relative path is resolved against the current directory.
            FileInfo x = new FileInfo(fileName);
            Log("PlayRecordFile({0}, {1})", x.DirectoryName, x.Name);
            int rc = ((ICygRecord)m_record).PlayRecordFile(x.DirectoryName, x.Name);
            if (rc != 0)
            {
                success = false;
                Log("PlaybackAudio Failed: {0}", Convert.ToString(rc, 16));
            }
            // Clearing this flag makes the completion callback stop playback with StopRecordFile
            // rather than StopAnswerMessage. It is cleared even if the play call failed.
            m_greetActive = false;
            return success;
        }

        /// <summary>
        /// Stops any audio playback that may be in progress for this device.
        /// </summary>
        public void PlaybackStop()
        {
            Log("CygnusDevice.PlaybackStop");
            ((ICygRecord)m_record).StopRecordFile();
        }

        public bool PlayGreetingStart(string fileName)
        {
            bool success = true;
            FileInfo x = new FileInfo(fileName);
            Log("PlayAnswerMessage({0}, {1}, 0)", x.DirectoryName, x.Name);
            // Greeting playback uses the answer-message call, which is the call the completion
            // callback stops when m_greetActive is true.
            int rc = ((ICygRecord)m_record).PlayAnswerMessage(x.DirectoryName, x.Name, 0);
            if (rc != 0)
            {
                success = false;
                Log("PlaybackAudio Failed: {0}", Convert.ToString(rc, 16));
            }
            // The flag is set even on failure, so the next completion callback stops
            // answer-message playback.
            m_greetActive = true;
            return success;
        }
        public void PlayGreetingStop()
        {
            Log("StopAnswerMessage");
            ((ICygRecord)m_record).StopAnswerMessage();
        }

        /// <summary>
        /// Starts recording on a new track for the specified file.
        /// </summary>
        /// <param name="fileName">the file name of the recording</param>
        /// <returns>The recording session, or null if recording could not be started.</returns>
        public WaveLib.RecordingSession RecordStart(string fileName)
        {
            // The component chooses the track and returns it. The track is stored in the session
            // and passed back by pause, resume and stop.
            m_recSess = new WaveLib.RecordingSession(fileName);
            if (m_recSess != null)
            {
                int track = 0;
                Log("RecordStart");
                int rc = ((ICygRecord)m_record).StartRec(out track);
                // On failure the field is cleared as well, so CurrentSession reports null until
                // the next successful start.
                if (rc != 0)
                {
                    Log("RecordStart Failed {0}", Convert.ToString(rc, 16));
                    m_recSess = null;
                }
                else
                {
                    m_recSess.State = WaveLib.RecordState.Recording;
                    m_recSess.Track = track;
                    Log("Recording Started on Track {0}", track);
                }
            }
            return m_recSess;
        }

        /// <summary>
        /// Suspends the recording process on the indicated track.
        /// </summary>
        /// <param name="session"></param>
        public void RecordPause(WaveLib.RecordingSession session)
        {
            Log("RecordPause");
            int rc = ((ICygRecord)m_record).SuspendRec(session.Track);
            if (rc != 0)
            {
                Log("RecordPause Failed {0}", Convert.ToString(rc, 16));
            }
            // The session is marked paused even when SuspendRec fails, so its state can differ
            // from the device's.
            session.State = WaveLib.RecordState.Paused;
            Log("Recording Paused on Track {0}", session.Track);
        }

        /// <summary>
        /// Resumes the recording on a previously paused track.
        /// </summary>
        /// <param name="session"></param>
        public void RecordResume(WaveLib.RecordingSession session)
        {
            Log("RecordResume");
            int rc = ((ICygRecord)m_record).ResumeRec(session.Track);
            if (rc != 0)
            {
                Log("RecordResume Failed {0}", Convert.ToString(rc, 16));
            }
            else
                Log("Recording Resumed on Track {0}", session.Track);

            // Marked recording whether or not ResumeRec succeeded. Only the log shows the
            // difference.
            session.State = WaveLib.RecordState.Recording;
        }

        /// <summary>
        /// Stops the recording on the specified track.
        /// </summary>
        /// <param name="session"></param>
        public void RecordStop(WaveLib.RecordingSession session)
        {
            // Stopping and saving are two steps. StopRec ends the track, and MakeRecordFile writes
            // it to disk, which is confirmed asynchronously by RecordOnFileMakedEvent.
            int rc = ((ICygRecord)m_record).StopRec(session.Track);
            if (rc != 0)
            {
                Log("RecordStop Failed {0}", Convert.ToString(rc, 16));
            }
            Log("Recording Stopped on Track {0}", session.Track);
            // The wait allows 20 polls of 100 ms, so at most about 2 seconds, before RecordStop
            // returns whether or not the file was confirmed.
            int count = 20;
            FileInfo fi = new FileInfo(session.FileName);
            // replyPending is set before the save request so that a quick callback clearing it is
            // not lost. Any record callback that sets it to 0 ends the wait, including the license
            // and message callbacks.
            replyPending = 1;
            m_recFile = session.FileName;
            rc = ((ICygRecord)m_record).MakeRecordFile(session.Track, fi.DirectoryName, fi.Name);
            if (rc != 0)
                Log("MakeRecordFile Failed {0}", Convert.ToString(rc, 16));

            // This blocks the calling thread while it polls. A save callback that arrives after
            // the time limit still raises RecordSaved, but only after this method has returned.
            while (replyPending > 0 && count > 0)
            {
                Thread.Sleep(100);
                count--;
            }

            // The session is marked finished even if StopRec or MakeRecordFile failed or timed
            // out.
            session.State = WaveLib.RecordState.Finished;
        }

        /// <summary>
        /// Event received when license activated.
        /// </summary>
        /// <param name="result">License type chosen.</param>
        private void RecordOnLicenseActivateEvent(int result)
        {
            // Clearing replyPending here also ends a RecordStop wait, because the same flag is
            // shared by all record callbacks.
            replyPending = 0;
            // Any nonzero result makes IsAudioAvailable true. For example, result 2 sets it, and 0
            // leaves it false.
            m_recordOK = (result != 0);
            Log(String.Format("RecordOnLicenseActivateEvent {0}, rc = {1}", m_recordOK, Convert.ToString(result, 16)));
        }

        /// <summary>
        /// Event received when licence has been deactivated.
        /// </summary>
        /// <param name="result">Reason deactivated.</param>
        private void RecordOnLicenseDeActivateEvent(int result)
        {
            replyPending = 0;
            m_recordOK = false;
            Log(String.Format("RecordOnLicenseDeActivateEvent {0}", Convert.ToString(result, 16)));
        }

        private void RecordOnMessageEvent(int result)
        {
            // Playback completion also clears replyPending, which can end a RecordStop wait early.
            replyPending = 0;
            Log(String.Format("RecordOnMessageEvent {0}", Convert.ToString(result, 16)));
            // On result 0, m_greetActive decides which stop call is made, so it must match the
            // last play method that was used.
            if (result == 0)
            {
                if (m_greetActive)
                {
                    ((ICygRecord)m_record).StopAnswerMessage();
                }
                else
                {
                    ((ICygRecord)m_record).StopRecordFile();
                }
            }
            // Completion is reported as result != 0. For example, result 0 reports false and
            // result 1 reports true, the opposite of the file-made callback, which reports success
            // on 0.
            if (OnPlaybackComplete != null)
                OnPlaybackComplete(result != 0);
            else
                QueueEvent(new DevEventArgs(this, DevEventType.PlaybackComplete, new AudioEventArgs(DevEventType.PlaybackComplete,
                            new AudioEventData(result != 0, 0, null))));
        }

        private void RecordOnFileMakedEvent(int result, int track, string fileName)
        {
            Log(String.Format("RecordOnFileMakedEvent {0}", Convert.ToString(result, 16)));
            // A successful save replaces CurrentSession with a new session named after the file
            // the component reports, but only while m_recFile is set, which RecordStop does.
            if (result == 0)
            {
                if (!String.IsNullOrEmpty(m_recFile))
                    m_recSess = new WaveLib.RecordingSession(fileName);
            }
            // This clears the flag RecordStop polls, ending its wait. It happens before the saved
            // event is raised.
            replyPending = 0;
            // Success is reported as result == 0, together with the track and the component's file
            // name. The event is queued when no RecordSaved handler is attached.
            if (OnRecordSaved != null)
                OnRecordSaved(new AudioEventData(result == 0, track, fileName));
            else
                QueueEvent(new DevEventArgs(this, DevEventType.RecordSaved, new AudioEventArgs(DevEventType.RecordSaved,
                            new AudioEventData(result == 0, track, fileName))));
        }

        /// <summary>
        /// Gets or sets the IDataConfEvent that receives conference related events.
        /// </summary>
        public IDataConfEvent DataConferenceListener
        {
            get { return m_dcEvent; }
            set { m_dcEvent = value; }
        }		// read-write

        /// <summary>
        /// Boolean value indicates whether conferencing is present and operational.
        /// </summary>
        public bool IsConfAvailable
        {
            get
            {
                // Requires both the license flag and a component instance. Either one missing
                // makes conferencing unavailable.
                return (m_dcOK && m_dataConf != null);
            }
        }		//	read-only

        /// <summary>
        /// Returns the component's code, or -1 when conferencing is unavailable or an exception is
        /// caught and logged.
        /// </summary>
        public int OpenConference(string[] requestExt, string[] requestIp)
        {
            int rc = -1;
            try
            {
                if (m_dataConf != null && m_dcOK)
                {
                    // One entry is built per requested extension. Every entry uses this host's IP,
                    // port 6000 and protocol value 1. For example, three extensions produce three
                    // identical local entries.
                    string[] ip = new string[requestExt.Length];
                    int[] port = new int[requestExt.Length];
                    int[] prot = new int[requestExt.Length];
                    int[] supp = new int[requestExt.Length];
                    for (int i = 0; i < ip.Length; i++)
                    {
                        ip[i] = myIP;
                        port[i] = 6000;
                        supp[i] = 6000;
                        prot[i] = 1;
                    }

                    // When noFlash is set, a fixed nonzero code is returned and the component is
                    // never called.
                    if (noFlash)
                        rc = 0x40811;
                    else
                        rc = ((ICygDataConference)m_dataConf).Open(ip, port, requestExt, requestIp, supp, prot, 0, 0);
                }
            }
            catch (Exception e)
            {
                Log("OpenConference Error: {0}", e.Message);
            }
            return rc;
        }

        public int ReplyToInvite(string confId, bool accept)
        {
            int rc = -1;
            int reply = 0;
            try
            {
                // The component receives 1 for accept and 0 for decline.
                if (accept)
                    reply = 1;

                if (m_dataConf != null && m_dcOK)
                {
                    rc = ((ICygDataConference)m_dataConf).ReplyToInvite(confId, reply);
                }
            }
            catch (Exception e)
            {
                Log("ReplyToInvite Error: {0}", e.Message);
            }
            // -1 means conferencing was unavailable or an exception was caught. Any other value
            // comes from the component.
            return rc;
        }

        public int AddConferenceMember(string[] requestExt, string[] requestIp)
        {
            int rc = -1;
            try
            {
                if (m_dataConf != null && m_dcOK)
                {
                    // Builds the same per-extension local IP, port 6000 and protocol 1 entries as
                    // OpenConference, without the separate support-port array.
                    string[] ip = new string[requestExt.Length];
                    int[] port = new int[requestExt.Length];
                    int[] prot = new int[requestExt.Length];
                    for (int i = 0; i < ip.Length; i++)
                    {
                        ip[i] = myIP;
                        port[i] = 6000;
                        prot[i] = 1;
                    }
                    // The port array is passed both as the second argument and in the fifth
                    // position, where OpenConference passes its support-port array.
                    rc = ((ICygDataConference)m_dataConf).AddMember(ip, port, requestExt, requestIp, port, prot);
                }
            }
            catch (Exception e)
            {
                Log("AddConferenceMember Error: {0}", e.Message);
            }
            return rc;
        }
    }
}
