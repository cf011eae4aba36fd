/*
 * Connects this device to two callback-driven media services: a video engine behind m_video and a
 * collaboration engine behind m_collab. Public members pass window handles, sizes, rates and
 * session ids through to those engines, log failure codes in hexadecimal and cache what later
 * reads need: m_myVidSettings, m_cameraNames, m_sessions and m_rtcSessions. The private On…
 * callbacks turn engine notifications into argument objects and hand them to the registered
 * handler (m_vidEvent or m_rtcHandler) when one is set, or else queue a DevEventArgs through
 * QueueEvent. Collaboration members and callbacks serialize on lock(this), so the session list and
 * rtcCurSession change under one monitor. The Fire… methods raise the device-manager events from a
 * snapshot of each delegate list and unsubscribe any handler that throws.
 */
using System;
using System.Threading;
using TorvoTix.UdpEvent;
using BraviRia;
using System.Collections.Generic;
using ElriNia;
namespace TorvoTix.CtiServer
{
    public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice,
        IVideoDevice, ICollaboration
    {
        #region IVideoDevice
        /// <summary>
        /// start my video stream
        /// </summary>
        /// <param name="hwnd">windows window handle to draw video in</param>
        /// <param name="width">width in pixels</param>
        /// <param name="height">height in pixels</param>
        /// <returns>video handle</returns>
        public virtual string StartMyVideo(IntPtr hwnd, int width, int height)
        {
            // The engine writes the new stream handle straight into the cached descriptor, so
            // m_myVidSettings.Handle is set before the window and size fields are. IntPtr.ToInt32
            // throws OverflowException when the handle does not fit in 32 bits.
            int rslt = m_video.StartMyVideo(hwnd.ToInt32(), width, height, out m_myVidSettings.Handle);
            m_myVidSettings.Hwnd = hwnd;
            m_myVidSettings.Height = height;
            m_myVidSettings.Width = width;
            // Result codes are printed in hexadecimal; for example, 255 is logged as "ff".
            Log("StartMyVideo {0} result = {1}", m_myVidSettings.Handle, Convert.ToString(rslt, 16));
            return m_myVidSettings.Handle;
        }
        /// <summary>
        /// my stream ended
        /// </summary>
        /// <param name="handle"></param>
        public virtual void EndMyVideo(string handle)
        {
            // The handle passed in is the one ended, whichever stream it names.
            Log("EndMyVideo {0}", handle);
            int rslt = m_video.EndMyVideo(handle);
            if (rslt != 0)
                Log("EndMyVideo Failed: {0}", Convert.ToString(rslt, 16));
            // The cached handle is cleared even when the engine reports a failure. After this,
            // OnEndVideoSession no longer treats a late end notice for that handle as the local
            // stream.
            m_myVidSettings.Handle = string.Empty;
        }
        /// <summary>
        /// get current video camera(s)
        /// </summary>
        /// <returns>LCS capable device(s)</returns>
        public virtual string[] GetMyVideoList()
        {
            // The array is passed through an object out parameter and cast back with "as", so any
            // result that is not a string[] comes back as null.
            string[] result = null;
            object oResult = result;
            m_video.GetMyVideoList(out oResult);
            result = oResult as string[];
            return result;
        }
        /// <summary>
        /// True when the engine reports a nonzero mirror mode, and false for zero.
        /// </summary>
        public virtual Boolean MirrorSelf
        {
            get 
            {
                int mode;
                m_video.GetMyVideoMirrorSetting(out mode);
                return mode != 0;
            }
            set
            {
                // true maps to mode 1 and false to mode 0.
                int newmode = 0;
                if (value)
                    newmode = 1;
                if (m_video != null)
                {
                    int rslt = m_video.SetMyVideoMirrorSetting(newmode);
                    // Only failures are stored in m_lastVidErr; a success leaves any earlier error
                    // code in place.
                    if (rslt != 0)
                        m_lastVidErr = rslt;
                }
            }
        }
        /// <summary>
        /// Reports whether the local stream is paused, read as the engine's nonzero pause status.
        /// </summary>
        public virtual Boolean PauseSelf
        {
            get
            {
                int mode;
                m_video.GetMyVideoPauseStatus(out mode);
                return mode != 0;
            }
            set
            {
                // true maps to 1 and false to 0; the engine's return value is not checked, only
                // the requested mode is logged.
                int newmode = 0;
                if (value)
                    newmode = 1;
                m_video.PauseMyVideo(newmode);
                Log(string.Format("Pause Video {0}", newmode));
            }
        }
        /// <summary>
        /// Returns the first descriptor in m_sessions whose Handle equals the argument. When none
        /// matches, it builds a fresh descriptor from the engine's current window and size for that
        /// handle.
        /// </summary>
        public virtual VideoDescriptor GetVideoSessionSettings(string handle)
        {
            VideoDescriptor result;
            for (int i = 0; i < m_sessions.Count; i++)
            {
                if (m_sessions[i].Handle.Equals(handle))
                {
                    result = m_sessions[i];
                    return result;
                }
            }
            // With no engine, the fallback descriptor keeps its default width and height and gets
            // a zero window handle.
            result = new VideoDescriptor();
            int hwnd = 0;
            if (m_video != null)
                m_video.GetVideoSessionShowSetting(handle, out hwnd, out result.Width, out result.Height);
            result.Hwnd = new IntPtr(hwnd);
            return result;
            
        }
        /// <summary>
        /// set Session video structure
        /// </summary>
        /// <param name="settings"></param>
        public virtual void SetVideoSessionSettings(VideoDescriptor settings)
        {
            // Without an engine the call does nothing; the descriptor is not stored in m_sessions
            // here.
            if (m_video != null)
                m_video.SetVideoSessionShowSetting(settings.Handle, settings.Hwnd.ToInt32(), settings.Width, settings.Height);
        }
        /// <summary>
        /// Get my video settings and handle
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        public virtual VideoDescriptor GetMyVideoSettings(string handle)
        {
            // The handle argument is not consulted; the cached local-stream descriptor is always
            // returned.
            return m_myVidSettings;
        }
        /// <summary>
        /// Set my video settings
        /// </summary>
        /// <param name="settings"></param>
        public virtual void SetMyVideoSettings(VideoDescriptor settings)
        {
            if (m_video != null)
            {
                // Window handle and size go to the engine as int values, the same way StartMyVideo
                // passes them.
                int rslt = m_video.SetMyVideoShowSetting(settings.Handle, settings.Hwnd.ToInt32(), settings.Width, settings.Height);
                if (rslt != 0)
                    Log("SetMyVideoSettings Failed: {0}", Convert.ToString(rslt, 16));
                // The new settings are cached even when the engine call failed, so later reads
                // return what was asked for, not what was applied.
                m_myVidSettings = settings;
            }
        }
        /// <summary>
        /// transmission frame rate and bit rate
        /// </summary>
        public virtual VideoFrameSettings TransmitSettings
        {
            // Both rates stay 0 when there is no engine, so callers get a zeroed
            // VideoFrameSettings instead of an exception.
            get 
            {
                int frameRate = 0;
                int bitRate = 0;
                VideoFrameSettings result = new VideoFrameSettings();
                if (m_video != null)
                    m_video.GetSendVideoRateSetting(out frameRate, out bitRate);
                result.FrameRate = frameRate;
                result.BitRate = bitRate;
                return result;
            }
            set
            { 
                if (m_video != null)
                {
                   // Frame rate and bit rate are applied in one call, so a failure leaves neither
                   // known to be changed; the code is kept in m_lastVidErr and logged.
                   int rslt = m_video.SetSendVideoRateSetting(value.FrameRate, value.BitRate);
                   if (rslt != 0)
                   {
                       m_lastVidErr = rslt;
                       Log("VideoTransmitSettings Set Error: {0}", Convert.ToString(rslt, 16));
                   }
                }
            }  
        }
        /// <summary>
        /// Get list of Video Capture Device
        /// </summary>
        /// <returns></returns>
        public virtual string[] GetVideoCaptureDevices()
        {

            // Works as a one-time cache: the engine is asked for devices only while m_cameraNames
            // is null or empty. Example: on the first call m_cameraNames is null, video
            // initializes and the engine returns two names; both are logged as 0 and 1, cached and
            // returned. Later calls skip the engine. An empty result leaves the cache empty, so
            // the next call asks again.
            try
            {
                // An empty array is the default, so with no engine the cache becomes an empty
                // array instead of staying null.
                string[] captureDevice = new string[0];
                if (m_video != null)
                {
                    object oResult = captureDevice;
                    if (m_cameraNames == null || m_cameraNames.Length == 0)
                    {
                        // InitVideo is tried only when video is not already marked usable; if it
                        // fails, no list is requested.
                        if (m_videoOK || InitVideo())
                        {
                            Log("CygVideo.GetVideoCaptureDevices");
                            m_video.GetVideoCaptureDeviceList(out oResult);
                            // A direct cast is used here, so a non-array result throws and ends in
                            // the catch below with the cache unchanged.
                            captureDevice = (string[])oResult;
                        }
                    }
                }
                // A null engine result skips this block, so the method then returns whatever
                // m_cameraNames already held, which can be null.
                if ((m_cameraNames == null || m_cameraNames.Length == 0) && captureDevice != null)
                {
                    for (int i = 0; i < captureDevice.Length; ++i)
                    {
                        Log("GetVideoCaptureDevice: {0} = {1}", i, captureDevice[i]);
                    }
                    m_cameraNames = captureDevice;
                }
                return m_cameraNames;
            }
            catch (Exception ex)
            {
                Log("CygVideo.GetVideoCaptureDeviceList Error: {0}", ex.Message);
            }
            // Reached only after an exception; the previous cache is returned as is.
            return m_cameraNames;
        }
        /// <summary>
        /// Get video source name
        /// </summary>
        public virtual string VideoCaptureDevice
        {
            get 
            {
                // Stays null when there is no engine or when the engine gives no name.
                string devName = null;
                if (m_video != null)
                    m_video.GetUseVideoCaptureDevice(out devName);
                return devName;
            }
            set
            {
                // Null or empty names are ignored, so the current device cannot be cleared through
                // this setter.
                if (m_video != null && ! string.IsNullOrEmpty(value))
                {
                    Log("Set VideoCaptureDevice to {0}", value);
                    int rslt = m_video.SetUseVideoCaptureDevice(value);
                    // Only a nonzero result updates m_lastVidErr; success leaves the earlier code
                    // in place.
                    if (rslt != 0 && !string.IsNullOrEmpty(value))
                        m_lastVidErr = rslt;
                }
            }

        }
        /// <summary>
        /// Called by the engine when a stream ends. The handle is compared with the local stream's
        /// cached handle to decide which cleanup applies; the end notice is forwarded in both
        /// cases.
        /// </summary>
        private void OnEndVideoSession(string handle)
        {
            try
            {
                Log("OnEndVideoSession {0}", handle);
                // A handle that is not the local stream's is treated as a remote session: the
                // stream is ended, then the first m_sessions entry with that handle is removed.
                if (! handle.Equals(m_myVidSettings.Handle))
                {
                    EndVideo(handle);
                    // find video session
                    for (int i = 0; i < m_sessions.Count; i++)
                    {
                        if (m_sessions[i].Handle.Equals(handle))
                        {
                            m_sessions.RemoveAt(i);
                            break;
                        }
                    }
                }
                else // my video
                    EndMyVideo(handle);
                VideoEventArgs ve = new VideoEventArgs();
                ve.Handle = handle;
                // Delivery rule used by every callback in this file: a registered handler is
                // called directly on the callback's thread; otherwise the event is queued as a
                // DevEventArgs.
                if (m_vidEvent != null)
                    m_vidEvent.OnEndVideo(ve);
                else
                    QueueEvent(new DevEventArgs(this, DevEventType.VideoEnd, new VideoArgs(DevEventType.VideoEnd, ve)));
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed so they do not go back into the engine
                // callback.
                LogUtil.Log("EndVideo Error: " + ex.Message);
            }
        }
        private void OnErrorVideo(int videoErrorCode, string handle, int windowsSystemErrorCode)
        {
            try
            {
                // Only the video error code is logged; the handle and the system code reach
                // listeners only through the event args.
                Log(string.Format("OnErrorVideo {0}", Convert.ToString(videoErrorCode, 16)));
                VideoEventArgs ve = new VideoEventArgs();
                ve.Handle = handle;
                // Mode carries the engine's error code, and SystemCode carries the separate system
                // error value.
                ve.Mode = videoErrorCode;
                ve.SystemCode = windowsSystemErrorCode;
                if (m_vidEvent != null)
                    m_vidEvent.OnVideoError(ve);
                else
                    QueueEvent(new DevEventArgs(this, DevEventType.VideoError, new VideoArgs(DevEventType.VideoError, ve)));
            }
            catch (Exception ex)
            {
                LogUtil.Log("OnErrorVideo Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Passes the remote side's answer to a video request on, with the answer code in Mode and
        /// any system error in SystemCode.
        /// </summary>
        private void OnStartVideoSessionAnswer(string conferenceHandle, int answerCode, int windowsSystemErrorCode)
        {
            try
            {
                Log("OnStartVideoSessionAnswer");
                VideoEventArgs ve = new VideoEventArgs();
                ve.Handle = conferenceHandle;
                ve.Mode = answerCode;
                ve.SystemCode = windowsSystemErrorCode;
                if (m_vidEvent != null)
                    m_vidEvent.OnStartVideoAnswer(ve);
                else
                    QueueEvent(new DevEventArgs(this, DevEventType.VideoAnswer, new VideoArgs(DevEventType.VideoAnswer, ve)));

            }
            catch (Exception ex)
            {
                LogUtil.Log("OnVideoAnswer Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Builds a VideoPartnerInfo for an incoming video request so a listener can decide on it.
        /// The terminal number is cast to TerminalType without a range check, so an unknown value
        /// stays as a plain number in the enum.
        /// </summary>
        private void OnStartVideoSessionRequest(string conferenceHandle,
            string requestNickname, int repuestTerminal,
            string requestExtension, string requestIpAddress)
        {
            try
            {
                Log(string.Format("OnStartVideoSessionRequest for {0} ext {1}", requestIpAddress, requestExtension));
                VideoPartnerInfo vi = new VideoPartnerInfo();
                vi.Handle = conferenceHandle;
                vi.NickName = requestNickname;
                vi.Extension = requestExtension;
                vi.IPAddress = requestIpAddress;
                vi.TerminalType = (TerminalType)repuestTerminal;
                if (m_vidEvent != null)
                    m_vidEvent.OnStartVideoRequest(vi);
                else
                    QueueEvent(new DevEventArgs(this, DevEventType.VideoRequest, new VideoPartnerArgs(DevEventType.VideoRequest, vi)));
            }
            catch (Exception ex)
            {
                LogUtil.Log("OnVideoRequest Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Reports members joining or leaving the indirect video member list. Unlike the other
        /// video callbacks this one has no try/catch, so an exception from a handler or from
        /// QueueEvent goes back to the engine's caller.
        /// </summary>
        private void OnVideoUpdateIndirectVideoMemberList(int updateType,
            string videoClientHandle, string nickName,
            int terminal, string extension, 
            string ipAddress, int signalingPortNumber)
        {
            Log("OnVideoUpdateIndirectVideoMemberList {0} client {1} nickname {2} terminal {3} ext {4} ip {5} port {6}",
                updateType, videoClientHandle, nickName, terminal, extension, ipAddress, signalingPortNumber);
            VideoPartnerInfo vi = new VideoPartnerInfo();
            vi.Handle = videoClientHandle;
            vi.NickName = nickName;
            vi.Extension = extension;
            vi.IPAddress = ipAddress;
            vi.SignalPort = signalingPortNumber;
            vi.TerminalType = (TerminalType)terminal;
            // Only updateType 0 counts as an add. Example: 0 sets Adding to true, while 1 or any
            // other value sets it false and marks a removal.
            bool isAdd = updateType == 0;
            vi.Adding = isAdd;
            if (m_vidEvent != null)
                m_vidEvent.OnIndirectMemberListChange(vi);
            else
                QueueEvent(new DevEventArgs(this, DevEventType.VideoMember, new VideoPartnerArgs(DevEventType.VideoMember, vi)));

        }
        private void OnVideoLicenseDeActivateEvent(int result)
        {
            // Clearing replyPending marks the pending license request as answered, whatever the
            // result.
            replyPending = 0;
            // Deactivation always marks video as unusable, so the next GetVideoCaptureDevices call
            // tries InitVideo again.
            m_videoOK = false;
            Log("Video.OnLicenseDeactivateEvent {0}", result);
        }
        private void OnVideoLicenseActivateEvent(int result)
        {
            replyPending = 0;
            // Any nonzero result counts as activated. Example: 1 gives true and 0 gives false.
            m_videoOK = result != 0;
            Log("Video.OnLicenseActivateEvent {0}", result);
        }
        #endregion IVideoDevice

        #region ICollaboration
        /// <summary>
        /// When this is null, collaboration callbacks fall back to queued DevEventArgs.
        /// </summary>
        public ICollabEvent RtcEventHandler
        {
            get
            {
                return m_rtcHandler;
            }
            set
            {
                m_rtcHandler = value;
            }
        }

        public bool IsRtcAvailable
        {
            // The flag is written by both the sign-in callback and the license callbacks, so
            // whichever of them ran last decides the value.
            get { return m_collabOK; }
        }

        /// <summary>
        /// Asks the collaboration engine for a new session and returns it only when the engine gave
        /// it a nonzero id; otherwise it returns null. The engine's result code is only logged, so
        /// success is decided by the id alone.
        /// </summary>
        public RtcSession StartSession(RtcSessionType type, string dest)
        {
            RtcSession result = null;
            lock (this)
            {
                // rtcCurSession holds the session being built while the engine call runs, under
                // the same lock the callbacks take.
                rtcCurSession = new RtcSession();
                rtcCurSession.SessionType = type;
                rtcCurSession.Destination = dest;
                Log("CygnusDevice.StartSession: {0} to {1}", type, dest);
                int rslt = m_collab.StartSession((int)type, dest, out rtcCurSession.SessionId, 0);
                if (rtcCurSession.SessionId != 0)
                {
                    // Successful sessions join m_rtcSessions, so FindSession can match later
                    // status, member and message callbacks to this object.
                    m_rtcSessions.Add(rtcCurSession);
                    result = rtcCurSession;
                    Log("CygnusDevice.StartSession Add Session {0} Type {1} to list", result.SessionId, result.SessionType);
                    rtcCurSession = null;
                }
                else
                    Log("CygnusDevice.StartSession Failed {0}", Convert.ToString(rslt, 16));
            }
            return result;
        }

        /// <summary>
        /// Closes the session in the engine, then drops it from the local list. Because Monitor is
        /// reentrant, this can also be called from the status callback while that thread already
        /// holds lock(this).
        /// </summary>
        public void CloseSession(RtcSession session)
        {
            lock (this)
            {
                try
                {
                    Log("CygnusDevice.CloseSession {0} Type {1} to {2}", session.SessionId, session.SessionType, session.Destination);
                    rtcCurSession = session;
                    int rslt = m_collab.CloseSession(session.SessionId);
                    // The list entry is removed even when the engine reports failure, so a failed
                    // close still forgets the session locally.
                    rtcCurSession = null;
                    if (rslt != 0)
                        Log("CygnusDevice.CloseSession Failed {0}", Convert.ToString(rslt, 16));
                    // remove from sessions list
                    if (m_rtcSessions.Contains(session))
                    {
                        Log("CygnusDevice.CloseSession Remove Session {0} Type {1} from list", session.SessionId, session.SessionType);
                        m_rtcSessions.Remove(session);
                    }
                }
                catch (Exception ex)
                {
                    // Errors, for example a null session, are logged with their stack trace and
                    // not rethrown.
                    Log("CygnusDevice.CloseSession Error: {0}", ex.Message);
                    Log(ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Sends text on an existing session id; the engine's failure code is only logged, and
        /// callers get no return value.
        /// </summary>
        public void SendInstantMessage(RtcSession session, string text)
        {
            lock (this)
            {
                Log("CygnusDevice.SendIM to {0}", session.Destination);
                int rslt = m_collab.SendImMessage(session.SessionId, text);
                if (rslt != 0)
                    Log("CygnusDevice.SendInstantMessage Failed {0}", Convert.ToString(rslt, 16));
            }
        }
        /// <summary>
        /// Adds (or restores) a share of the given type to an open session. rtcCurSession is set
        /// only while the engine call runs.
        /// </summary>
        public void AddShareItem(RtcSession session, RtcSessionType type)
        {
            lock (this)
            {
                rtcCurSession = session;
                Log("CygnusDevice.AddShareItem {0} to {1}", type, session.Destination);
                int rslt = m_collab.AddOrRestoreShareItemToSession(session.SessionId, (int)type);
                rtcCurSession = null;
                if (rslt != 0)
                    Log("CygnusDevice.AddShareItem Failed {0}", Convert.ToString(rslt, 16));
            }
        }

        public void AnswerNewShare(RtcSession session, bool answer)
        {
            lock (this)
            {
                // true maps to 1 and false to 0 for the engine.
                int iAnswer = 0;
                if (answer)
                    iAnswer = 1;
                rtcCurSession = session;
                Log("CygnusDevice.AnswerNewShare {0} for {1}", answer, session.Destination);
                int rslt = m_collab.AnswerForNewShareItem(session.SessionId, iAnswer);
                rtcCurSession = null;
                if (rslt != 0)
                    Log("CygnusDevice.AnswerNewShare Failed {0}", Convert.ToString(rslt, 16));
            }
        }

        /// <summary>
        /// Returns the live list object itself, the same one the callbacks change under lock(this),
        /// not a copy.
        /// </summary>
        public List<RtcSession> GetSessions()
        {
            return m_rtcSessions;
        }

        /// <summary>
        /// Linear search that returns the first session with a matching id, or null; callers hold
        /// lock(this) while using it.
        /// </summary>
        private RtcSession FindSession(int sessionId)
        {
            foreach (RtcSession s in m_rtcSessions)
            {
                if (s.SessionId == sessionId)
                    return s;
            }
            return null;
        }
        private void OnLcsSigninStatusChange(int signinStatus)
        {
            LcsSigninStates status;
            lock (this)
            {
                status = (LcsSigninStates)signinStatus;
                Log("OnLcsSigninStatusChange: " + status);
                // Collaboration counts as available only in the None sign-in state; every other
                // state turns it off.
                m_collabOK = status == LcsSigninStates.None;
            }
        }
        /// <summary>
        /// Keeps m_rtcSessions in step with engine status reports. An unknown id gets a new session
        /// object. A Failed or Disconnected state removes a listed session and closes it. A new
        /// session in any other state is added. Listeners are notified in every case.
        /// </summary>
        private void OnCollabUpdateSessionConnectStatusChange(int sessionId, int sessionStatus, int sessionType)
        {
            lock (this)
            {
                RtcSession s = FindSession(sessionId);
                RtcSessionState status = (RtcSessionState)sessionStatus;
                bool isNew = false;
                Log(String.Format("OnCollabUpdateSessionStatus {0} Status {1}", Convert.ToString(sessionId, 16), status));
                if (s == null)
                {
                    s = new RtcSession();
                    s.State = status;
                    s.SessionId = sessionId;
                    s.SessionType = (RtcSessionType)sessionType;
                    isNew = true;
                }
                // Always true at this point, since a missing session was just created.
                if (s != null)
                {
                    s.State = status;
                    // A session whose type was not known yet takes the type the engine reports.
                    if (s.SessionType == RtcSessionType.Unknown)
                        s.SessionType = (RtcSessionType)sessionType;
                    // remove from sessions list
                    if (s.State == RtcSessionState.Failed || s.State == RtcSessionState.Disconnected)
                    {
                        // A brand-new session that arrives already failed is not in the list, so
                        // it is neither added nor closed, but it is still reported below.
                        if (m_rtcSessions.Contains(s))
                        {
                            Log("CygnusDevice.RtcUpdate Remove Session {0} Type {1} from list", s.SessionId, s.SessionType);
                            m_rtcSessions.Remove(s);
                            // The session is removed first, so CloseSession finds no list entry to
                            // drop and only asks the engine to close it.
                            CloseSession(s);
                        }
                    }
                    else if (isNew)
                    {
                        Log("CygnusDevice.RtcUpdate Add Session {0} Type {1} to list", s.SessionId, s.SessionType);
                        m_rtcSessions.Add(s);
                    }
                    if (m_rtcHandler != null)
                        m_rtcHandler.OnSessionStatusChange(s);
                    else
                        QueueEvent(new DevEventArgs(this, DevEventType.RtcStatus, new RtcEventArgs(DevEventType.RtcStatus, s)));
                }
            }
        }
        /// <summary>
        /// Updates the single member record of a known session; reports for unknown session ids are
        /// only logged.
        /// </summary>
        private void OnCollabUpdateMember(int sessionId, string memberName, string memberInfo, int myMemberStatus)
        {
            lock (this)
            {
                RtcMemberState status = ((RtcMemberState)myMemberStatus);
                Log("OnCollabUpdateMember {0} Name {1} Info {2} status {3}", sessionId, memberName, memberInfo, status);
                RtcSession s = FindSession(sessionId);
                if (s != null)
                {
                    if (s.Member == null)
                        s.Member = new RtcMember();
                    s.Member.SessionId = s.SessionId;
                    // Empty or null name and info keep the earlier values, while the state is
                    // always replaced.
                    if (!String.IsNullOrEmpty(memberName))
                        s.Member.Name = memberName;
                    if (!String.IsNullOrEmpty(memberInfo))
                        s.Member.Info = memberInfo;
                    s.Member.State = status;
                    if (m_rtcHandler != null)
                        m_rtcHandler.OnMemberUpdate(s.Member);
                    else
                        QueueEvent(new DevEventArgs(this, DevEventType.RtcMember, new RtcMemberArgs(s.Member)));
                }
            }
        }
        /// <summary>
        /// Delivers an incoming message for a known session; messages for unknown ids are only
        /// logged.
        /// </summary>
        private void OnCollabReceiveMessage(int sessionId, string memberName, string memberInfo, string message)
        {
            lock (this)
            {
                Log("OnCollabReceiveMessage Session {0} Name {1} Info {2} Message {3}", sessionId, memberName, memberInfo, message);
                RtcSession s = FindSession(sessionId);
                if (s != null)
                {
                    if (s.Member == null)
                        s.Member = new RtcMember();
                    s.Member.SessionId = s.SessionId;
                    if (!String.IsNullOrEmpty(memberName))
                        s.Member.Name = memberName;
                    if (!String.IsNullOrEmpty(memberInfo))
                        s.Member.Info = memberInfo;
                    // The first message on an InProgress session moves it to Connected, and the
                    // status change is raised before the message, so listeners see the session
                    // connected first.
                    if (s.State == RtcSessionState.InProgress)
                    {
                        s.State = RtcSessionState.Connected;
                        if (m_rtcHandler != null)
                            m_rtcHandler.OnSessionStatusChange(s);
                        else
                            QueueEvent(new DevEventArgs(this, DevEventType.RtcStatus, new RtcEventArgs(DevEventType.RtcStatus, s)));

                    }
                    RtcMessageData md = new RtcMessageData(s, message);
                    if (m_rtcHandler != null)
                        m_rtcHandler.OnReceiveMessage(md);
                    else
                        QueueEvent(new DevEventArgs(this, DevEventType.RtcMsg, new RtcMessageArgs(md)));
                }
            }
        }
        /// <summary>
        /// Error reports are always forwarded, whether or not they belong to a known session, with
        /// the raw info value kept in RtcErrorData.
        /// </summary>
        private void OnCollabErrorInfo(int errKind, int errInfo)
        {
            lock (this)
            {
                RtcError kind = (RtcError)errKind;
                Log("OnCollabErrorInfo: Kind = {0} Info = {1}", kind, Convert.ToString(errInfo, 16));
                RtcErrorData err = new RtcErrorData(kind, errInfo);
                if (m_rtcHandler != null)
                    m_rtcHandler.OnErrorInfo(err);
                else
                    QueueEvent(new DevEventArgs(this, DevEventType.RtcError, new RtcErrorArgs(err)));
            }
        }
        /// <summary>
        /// An invite can come before any status report, so an unknown id is added to the list right
        /// away, before its state and type are filled in below.
        /// </summary>
        private void OnInviteForAppShareOrWhiteBoard(int sessionId, int sessionStatus, int sessionType,
            string memberName, string memberInfo)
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
                    // State and type are always taken from the invite, replacing any values a
                    // known session had.
                    s.State = (RtcSessionState)sessionStatus;
                    s.SessionType = (RtcSessionType)sessionType;
                    if (s.Member == null)
                        s.Member = new RtcMember();
                    s.Member.SessionId = s.SessionId; 
                    if (!String.IsNullOrEmpty(memberName))
                        s.Member.Name = memberName;
                    if (!String.IsNullOrEmpty(memberInfo))
                        s.Member.Info = memberInfo;
                    Log(String.Format("OnInviteForAppShareOrWhiteboard: {0} status {1} member {2}:{3}",
                               sessionId, s.State, memberName, memberInfo));
                    if (m_rtcHandler != null)
                        m_rtcHandler.OnInvite(s);
                    else
                        QueueEvent(new DevEventArgs(this, DevEventType.RtcInvite, new RtcEventArgs(DevEventType.RtcInvite, s)));
                }
            }
        }
        /// <summary>
        /// Any nonzero result counts as active; this writes the same flag as the sign-in callback.
        /// </summary>
        private void OnCollabLicenseActivateEvent(int result)
        {
            m_collabOK = result != 0;
            Log("OnCollabLicenseActivateEvent:  Active = {0}", m_collabOK);
        }
        private void OnCollabLicenseDeactivateEvent(int result)
        {
            m_collabOK = false;
            Log("OnCollabLicenseDeactivateEvent {0}", result);
        }
        #endregion ICollaboration


        #region Event handlers for Device Manager
        //*************************************

        public void FireDisplayChange(object state)
        {
            // This cast throws InvalidCastException when state is not a string; the value itself
            // is not used further.
            string sDisplay = (string)state;
            if (this.m_displayChanged != null)
            {
                Delegate[] delegateArray = null;
                bool lockTaken = false;
                try
                {
                    // The invocation list is copied under _EventLock and the handlers are called
                    // after the lock is released, so a handler that subscribes or unsubscribes
                    // does not change the copy being walked.
                    Monitor.Enter(this._EventLock, ref lockTaken);
                    try
                    {
                        // If the field became null after the check above, this throws; the catch
                        // turns that into a null snapshot and nothing is raised.
                        delegateArray = this.m_displayChanged.GetInvocationList();
                    }
                    catch
                    {
                        delegateArray = null;
                    }
                }
                finally
                {
                    // lockTaken ensures Exit runs only when Enter actually got the lock.
                    if (lockTaken)
                    {
                        Monitor.Exit(this._EventLock);
                    }
                }
                if (delegateArray == null)
                {
                    return;
                }
                foreach (Delegate delegate2 in delegateArray)
                {
                    DisplayChangeEvent event2 = (DisplayChangeEvent)delegate2;
                    try
                    {
                        event2(this.lastDisplay);
                    }
                    catch
                    {
                        // A handler that throws is unsubscribed through the event's remove
                        // accessor and gets no later notifications; the other handlers still run.
                        this.DisplayChanged -= event2;
                    }
                }
            }
        }
        /// <summary>
        /// Raises the call-state event with the descriptor carried in a CallStateArgs state object.
        /// Holding _CallLock for the whole dispatch keeps this from running at the same time as
        /// FireCallRemove. The lock order is always _CallLock, then _EventLock.
        /// </summary>
        public void FireCallState(object state)
        {
            bool callLockTaken = false;
            object callLock = null;
            object eventLock = null;
            try
            {
                Monitor.Enter(callLock = this._CallLock, ref callLockTaken);
                CallStateArgs args = (CallStateArgs)state;
                if (this.m_callStateChange != null)
                {
                    Delegate[] delegateArray = null;
                    bool lockTaken = false;
                    try
                    {
                        Monitor.Enter(eventLock = this._EventLock, ref lockTaken);
                        try
                        {
                            delegateArray = this.m_callStateChange.GetInvocationList();
                        }
                        catch
                        {
                            delegateArray = null;
                        }
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(eventLock);
                        }
                    }
                    if (delegateArray == null)
                    {
                        // Returning here still releases _CallLock through the outer finally.
                        return;
                    }
                    foreach (Delegate delegate2 in delegateArray)
                    {
                        CallStateEvent event2 = (CallStateEvent)delegate2;
                        try
                        {
                            event2(args.Descriptor);
                        }
                        catch (Exception ex)
                        {
                            // This handler, unlike the others, logs the message before
                            // unsubscribing the failed handler.
                            Log("CallStateChange Error: " + ex.Message);
                            this.CallStateChange -= event2;
                        }
                    }
                }
            }
            finally
            {
                if (callLockTaken)
                {
                    Monitor.Exit(callLock);
                }
            }
        }
        /// <summary>
        /// Same pattern as FireCallState, including holding _CallLock for the whole dispatch; here
        /// state must be a boxed int, since unboxing anything else throws.
        /// </summary>
        public void FireCallRemove(object state)
        {
            bool callLockTaken = false;
            object callLock = null;
            object eventLock = null;
            try
            {
                Monitor.Enter(callLock = this._CallLock, ref callLockTaken);
                int code = (int)state;
                if (this.m_removeCall != null)
                {
                    Delegate[] delegateArray = null;
                    bool lockTaken = false;
                    try
                    {
                        Monitor.Enter(eventLock = this._EventLock, ref lockTaken);
                        try
                        {
                            delegateArray = this.m_removeCall.GetInvocationList();
                        }
                        catch
                        {
                            delegateArray = null;
                        }
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(eventLock);
                        }
                    }
                    if (delegateArray == null)
                    {
                        return;
                    }
                    foreach (Delegate delegate2 in delegateArray)
                    {
                        CallRemoveEvent event2 = (CallRemoveEvent)delegate2;
                        try
                        {
                            event2(code);
                        }
                        catch
                        {
                            this.RemoveCall -= event2;
                        }
                    }
                }
            }
            finally
            {
                if (callLockTaken)
                {
                    Monitor.Exit(callLock);
                }
            }
        }
        /// <summary>
        /// Raises the call-info event with the whole CallInfoArgs. Only _EventLock is taken, for
        /// the snapshot, so this can run alongside the call-lock dispatchers.
        /// </summary>
        public void FireCallInfo(object state)
        {
            CallInfoArgs args = (CallInfoArgs)state;
            if (this.m_callInfoChange != null)
            {
                Delegate[] delegateArray = null;
                bool lockTaken = false;
                object eventLock = null;
                try
                {
                    Monitor.Enter(eventLock = this._EventLock, ref lockTaken);
                    try
                    {
                        delegateArray = this.m_callInfoChange.GetInvocationList();
                    }
                    catch
                    {
                        delegateArray = null;
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(eventLock);
                    }
                }
                if (delegateArray != null)
                {
                    foreach (Delegate delegate2 in delegateArray)
                    {
                        CallInfoEvent event2 = (CallInfoEvent)delegate2;
                        try
                        {
                            event2(args);
                        }
                        catch
                        {
                            // Throwing handlers are dropped without logging.
                            this.CallInfoChange -= event2;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Raises the call-reply event in the same snapshot-then-invoke way as FireCallInfo,
        /// without taking _CallLock.
        /// </summary>
        public void FireCallReply(object state)
        {
            CallReplyArgs args = (CallReplyArgs)state;
            if (this.m_callReply != null)
            {
                Delegate[] delegateArray = null;
                bool lockTaken = false;
                object eventLock = null;
                try
                {
                    Monitor.Enter(eventLock = this._EventLock, ref lockTaken);
                    try
                    {
                        delegateArray = this.m_callReply.GetInvocationList();
                    }
                    catch
                    {
                        delegateArray = null;
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(eventLock);
                    }
                }
                if (delegateArray != null)
                {
                    foreach (Delegate delegate2 in delegateArray)
                    {
                        CallReplyEvent event2 = (CallReplyEvent)delegate2;
                        try
                        {
                            event2(args);
                        }
                        catch
                        {
                            // Throwing handlers are unsubscribed without logging, and the rest
                            // still receive the reply.
                            this.CallReply -= event2;
                        }
                    }
                }
            }
        }   
        //******** End - handlers for Device Manager

        #endregion Event handlers for Device Manager

    }

}
