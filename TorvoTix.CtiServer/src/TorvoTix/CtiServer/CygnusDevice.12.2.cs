/*
 * Routes device events from the phone engine to direct dispatch and to UDP monitor sources, drives
 * video sessions through m_video, and tracks collaboration sessions through m_collab. Outgoing
 * calls wrap an engine request, log any nonzero result code in hex, and either return a value or
 * record an error. Engine callbacks report to a registered handler interface when one is set.
 * Otherwise they wrap their data in DevEventArgs and send it through QueueEvent. Shared state
 * includes m_sessions and m_myVidSettings for video, m_rtcSessions and rtcCurSession for
 * collaboration (under lock(this)), and replyPending for requests that block in waitForReply.
 */
using System;
using System.Collections.Generic;
using ElriNia;
using BraviRia;

namespace TorvoTix.CtiServer
{
    /// <summary>
    /// Class to manage both sets of Cygnus Add-Ons on one IP phone
    /// </summary>
    public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
    {
        /// <summary>
        /// Queue an event in the appropriate order for this family
        /// </summary>
        /// <param name="args"></param>
        internal void QueueEvent(DevEventArgs args)
        {
            // bDirect starts true and is cleared when the matching handler field for the event
            // type is null, so CtiEventDispatch only gets events that have a listener. The default
            // branch always clears it. That includes the video and collaboration event types
            // queued later in this file, which therefore reach only the monitor sources.
            bool bDirect = true;
            // data is the payload forwarded to the UDP monitors after the switch. Every branch
            // casts or wraps args.EventData, so EventData of the wrong type throws
            // InvalidCastException here.
            CtiEventArgs data = null;
            switch( args.EventType )
            {
                // Besides normal queueing, an added call is also pushed straight to
                // OnPhoneDisplayUpdate. That cast requires the payload to be a CallInfoArgs.
                case DevEventType.OnTspAddCall:
                    if( onAddCall == null ) bDirect = false;
                    data = (CtiEventArgs)args.EventData;
                     if (OnPhoneDisplayUpdate != null)
                         OnPhoneDisplayUpdate((CallInfoArgs)data);           
                    break;
                case DevEventType.OnTspRemoveCall:
                    if( onRemoveCall == null ) bDirect = false;
                    // For a removed call, EventData carries a boxed int call identifier. It is
                    // unboxed and wrapped so the monitors receive a CtiEventArgs.
                    data = new CallRemoveArgs( (int)args.EventData );
                    break;
                case DevEventType.OnCtiRingNumberUpdate:
                    if( onRingUpdate == null ) bDirect = false;
                    data = (CtiEventArgs)args.EventData;
                    break;
                case DevEventType.OnTspCallState:
                    if( onCallState == null ) bDirect = false;

                    data = (CallStateArgs)args.EventData;

                    // The descriptor is read out so the state can also be raised synchronously
                    // through OnTspCallState, separately from the queued copy.
                    CallDescriptor curr = ((CallStateArgs)data).Descriptor;

                    if( OnTspCallState != null )
                    {
                        // A RINGOUT report for the call held in pendingCall is not raised through
                        // OnTspCallState, but it is still queued and sent to monitors. Any other
                        // state, or RINGOUT for a different call, is raised.
                        if ((curr.State == CALLSTATE.RINGOUT) && (curr == pendingCall))
                            Log("CygnusDevice.QueueEvent:  Skip OnTspCallState for pending call {0}", curr);
                        else OnTspCallState(curr);
                    }
                    break;
                case DevEventType.OnCtiRemoteDeviceChanged:
                    if( onRemoteDeviceChange == null ) bDirect = false;
                    data = (DeviceChangeArgs)args.EventData;
                    break;
                case DevEventType.OnTspDisplayChange:
                    if( onDisplayUpdate == null ) bDirect = false;
                    // Display changes arrive as a raw string and are wrapped in DisplayChangeArgs
                    // before queueing.
                    data = new DisplayChangeArgs( (string)args.EventData );
                    break;
                case DevEventType.OnCtiSoftKeyChanged:
                    if( onSoftKeyChange == null ) bDirect = false;
                    data = (CtiEventArgs)args.EventData;
                    break;
                case DevEventType.OnCtiMonitorStateChanged:
                    if( onMonitorStateChange == null ) bDirect = false;
                    data = (CtiEventArgs)args.EventData;
                    break;
                case DevEventType.OnUCRingingCallChanged:
                    if (OnUCRingingCallChanged == null) bDirect = false;
                    data = (CtiEventArgs)args.EventData;
                    break;
                case DevEventType.ICallCenter_GotAgentState:
                    if (OnGotAgentState == null) bDirect = false;
                    data = (CtiEventArgs)args.EventData;
                    break;
                case DevEventType.OnParkOrbitChanged:
                    if (_ParkOrbitChanged == null) bDirect = false;
                    data = (CtiEventArgs)args.EventData;
                    break;
                default:
                     bDirect = false;
                    data = (CtiEventArgs)args.EventData;
                    break;
            }
            // Direct dispatch gets the original DevEventArgs, while the monitors below get the
            // unwrapped payload.
            if( bDirect ) CtiEventDispatch.QueueEvent( args );

            // queue for large scale monitors
            if( data != null )
            {
                // Remote device (BLF) changes go only to m_blfMonitors. Every other payload goes
                // only to m_monitors, so no event reaches both lists.
                if( data.EventType == DevEventType.OnCtiRemoteDeviceChanged )
                    foreach( UdpEvent.UdpEventSource src in m_blfMonitors )
                        src.QueueEvent( data );
                else
                    foreach( UdpEvent.UdpEventSource src in m_monitors )
                        src.QueueEvent( data );
            }
        }


        /// <summary>
        /// Timer callback: the state argument is ignored.
        /// </summary>
        internal void TimeHandler(object state)
        {
            // Redraws only when the current minute differs from the minute in m_lastTime and
            // m_showTime is on. For example, m_lastTime at 10:04 and now 10:05 redraws, while
            // 10:04:59 does not. An empty m_rawDisplay is never redrawn.
            if (DateTime.Now.Minute != m_lastTime.Minute && m_showTime == true)
                if(!string.IsNullOrEmpty(m_rawDisplay))
                    OnPhoneShowDisplay(m_rawDisplay, string.Empty, 1, 0, 0, 0);
        }

        /// <summary>
        /// Stopping the timer first makes it fire once per start. An exception from
        /// VmGetMessageCounts is logged and goes no further.
        /// </summary>
        private void tmrWaitForMsgCounts_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                tmrWaitForMsgCounts.Stop();
                VmGetMessageCounts();
            }
            catch (Exception x)
            {
                Log("tmrWaitForMsgCounts_Elapsed: " + x.Message);
            }
        }

		// Video Section
        public virtual int LastVideoError
        {
            // Holds the last nonzero result recorded by the MirrorSelf, TransmitSettings and
            // VideoCaptureDevice setters. Other video calls only log their failures.
            get { return m_lastVidErr; }
            set { m_lastVidErr = value; }
        }

        public virtual IVideoEvent EventHandler
        {
            // When this is set, the video callbacks below call it directly. When it is null, they
            // route their event through QueueEvent instead.
            get { return m_vidEvent; }
            set { m_vidEvent = value; }
        }

        /// <summary>
        /// Return availability state
        /// </summary>
        public virtual bool IsVideoAvailable { get { return m_videoOK; } }
        #region VideoFunctions
        /// <summary>
        /// Get calling party info in response to a ringing call
        /// </summary>
        /// <returns></returns>
        public virtual List<CallingPartyInfo> GetCallingParties()
        {
            // partyList is a field that is replaced with a new empty list on every call. The
            // method returns whatever that field holds once waitForReply returns. If the request
            // itself fails, replyPending is cleared and the empty list is returned.
            partyList = new List<CallingPartyInfo>();
            replyPending = 1;
            int lRet;

            lRet = m_telExpand.GetCallingPartyList();
            if( lRet == 0 )
                waitForReply();
            else
            {
                // Result codes are logged in hex, so a code of -1 appears as ffffffff.
                Log("GetCallingPartyList Error: {0}", Convert.ToString(lRet, 16));
                replyPending = 0;
            }
            return partyList;
        }

        /// <summary>
        /// Returns true only if every character appears in DIALPAD. An empty string has no
        /// characters to reject, so it counts as a number.
        /// </summary>
        internal bool IsNumber(string text)
        {
            bool bNum = true;
            for(int i = 0; i < text.Length; i++)
                if( DIALPAD.IndexOf(text[i]) < 0 )
                {
                    bNum = false;
                    break;
                }
            return bNum;
        }

        /// <summary>
        /// Resolve a nickname into a terminal ID
        /// </summary>
        /// <param name="name">nickname or extension</param>
        /// <returns></returns>
        public virtual TerminalInfo ResolveNickname(string name)
        {
            // Input made only of dial-pad characters, including an empty string, is treated as an
            // extension. Anything else is looked up by nickname.
            if( IsNumber( name ) ) return ResolveExtension( name );

            replyPending = 1;
            // lastTermInfo is cleared first, so a failed request or an unanswered lookup returns
            // null instead of the previous result.
            lastTermInfo = null;
            int lRet = m_telExpand.GetTermInfoListByNickName( name );

            if( lRet == 0 ) waitForReply();

            return lastTermInfo;
        }

        /// <summary>
        /// Resolve an extension into a terminal ID
        /// </summary>
        /// <param name="ext">extension</param>
        /// <returns></returns>
        public virtual TerminalInfo ResolveExtension(string ext)
        {
            // Same pattern as the nickname lookup: reset lastTermInfo, issue the request, and wait
            // only when the engine accepted it (result 0).
            replyPending = 1;
            lastTermInfo = null;
            int lRet = m_telExpand.GetTermInfoByExtensionNumber( ext );
            Log("GetTermInfo Returned " + Convert.ToString(lRet, 16));
            if( lRet == 0 ) waitForReply();
            return lastTermInfo;
        }
        #endregion

        #region VideoMethods

        #region  VideoConferenceOtherParty
        /// <summary>
        /// Start a video session with an IP address
        /// </summary>
        /// <param name="rmtIP">IP address of receiving station</param>
        /// <param name="hwnd">window handle for Windows photo</param>
        /// <param name="width">Size of receive Windows to port</param>
        /// <param name="height">Size of receive Windows to port</param>
        /// <returns></returns>
        public virtual string StartVideo(string rmtIP, IntPtr hwnd, int width, int height)
        {
            // handle stays empty unless the engine accepts the request, so an empty return means
            // the start failed.
            string ip, handle = string.Empty;
            int result;
            m_common.GetLocalIpAddress(out ip);
            // The address reported by m_common takes precedence. myIP is used only when that
            // lookup yields null or empty.
            if (string.IsNullOrEmpty(ip)) ip = myIP;
            VideoDescriptor desc = new VideoDescriptor();
            desc.Hwnd = hwnd;
            desc.Width = width;
            desc.Height = height;
            // m_localPort is passed as both the local and the remote port. On a 64-bit process, a
            // window handle outside the Int32 range makes ToInt32 throw OverflowException.
            result = m_video.StartVideoSessionRequest(ip, m_localPort, rmtIP, m_localPort, hwnd.ToInt32(), width, height, out desc.Handle);
         
            if (result == 0)
            {
                // Only accepted sessions are recorded. GetVideoSessions, GetVideoSessionSettings
                // and OnEndVideoSession all work from this list.
                m_sessions.Add(desc);
				   Log(string.Format("StartVideo to {0}", rmtIP));
                handle = desc.Handle;
            }
            else
                Log("StartVideo Failed: {0}", Convert.ToString(result, 16));
            return handle;
        }

      
        /// <summary>
        /// Answer an incoming video offer
        /// </summary>
        /// <param name="handle">handle provided at request</param>
        /// <param name="accept">true to accept</param>
        /// <param name="hwnd">window handle</param>
        /// <param name="width">window width</param>
        /// <param name="height">windows height</param>
        public virtual void AnswerVideo(string handle, bool accept, IntPtr hwnd, int width, int height)
        {
            // The engine flag is inverted relative to the parameter: accept=true sends 0 and
            // accept=false sends 1.
            int bAccept = 0;
            if (!accept) bAccept = 1;
            Log(string.Format("AnswerVideo = {0}", accept));
            int result = m_video.AnswerStartVideoSessionRequest(handle, bAccept, hwnd.ToInt32(), width, height);
            if (result != 0)
                Log("AnswerVideo Failed: {0}", Convert.ToString(result, 16));
        }

        /// <summary>
        /// Send video to the other site
        /// </summary>
        /// <param name="handle">video session handle</param>
        public virtual void SendVideo(string handle)
        {
            // Blocks the calling thread, polling every 100 ms until the session state reads 1 or
            // CRM_CODE attempts are used up. SendVideoOn is called either way. The status returned
            // by GetVideoSessionState is not checked.
            Log(string.Format("SendVideo for {0}", handle));
            int tries = CRM_CODE;
            int state;
            while (tries > 0)
            {
                m_video.GetVideoSessionState(handle, out state);
                if (state == 1) break;
                tries--;
                System.Threading.Thread.Sleep(100);
            }
            int result = m_video.SendVideoOn(handle);
            if (result != 0)
                Log("SendVideo Failed: {0}", Convert.ToString(result, 16));
        }

        /// <summary>
        /// Stop sending video
        /// </summary>
        /// <param name="handle">video session handle</param>
        public virtual void StopVideo(string handle)
        {
            // Turns off only the outgoing stream. The session stays open and stays in m_sessions
            // until EndVideo or the end callback.
            Log(string.Format("StopVideo for {0}", handle));
            int result = m_video.SendVideoOff(handle);
            if (result != 0)
                Log("StopVideo Failed: {0}", Convert.ToString(result, 16));
        }

        /// <summary>
        /// Query as to whether a session is sending or not
        /// </summary>
        /// <param name="handle">session handle</param>
        /// <returns></returns>
        public virtual bool VideoActive(string handle)
        {
            // Any nonzero sending state counts as active. The engine's result code is only logged.
            int state = 0;
            int result = m_video.GetVideoSendingState(handle, out state);
            if (result != 0)
                Log("GetVideoSendingState Failed: {0}", Convert.ToString(result, 16));
            return state == 0 ? false : true;
        }

        /// <summary>
        /// End a video session
        /// </summary>
        /// <param name="handle">session handle</param>
        public virtual void EndVideo(string handle)
        {
            // Asks the engine to end the session. Removing it from m_sessions happens in
            // OnEndVideoSession, not here.
            Log(string.Format("EndVideo for {0}", handle));
            int result = m_video.EndVideoSession(handle);
            if (result != 0)
                Log("EndVideo Failed: {0}", Convert.ToString(result, 16));
        }

        /// <summary>
        /// Return a copy of the list of sessions
        /// </summary>
        /// <returns></returns>
        public virtual VideoDescriptor[] GetVideoSessions()
        {
            // The array is a snapshot. Sessions added or removed later do not change it, but the
            // descriptors it holds are the ones stored in m_sessions.
            VideoDescriptor[] rc = new VideoDescriptor[m_sessions.Count];
            m_sessions.CopyTo(rc);
            return rc;
        }

        /// <summary>
        /// Get the state of a particular session
        /// </summary>
        /// <param name="handle">session handle</param>
        /// <returns>returned state</returns>
        public virtual int GetVideoState(string handle)
        {
            // Returns the raw engine state. A failed query is logged, and the out value is still
            // returned.
            int state = 0;
            int result = m_video.GetVideoSessionState(handle, out state);
            if (result != 0)
                Log("GetVideoState Failed: {0} for handle {1}", Convert.ToString(result, 16), handle);
            return state;
        }

        /// <summary>
        /// Get the nickname and IP for a given handle
        /// </summary>
        /// <param name="handle">session handle</param>
        /// <returns></returns>
        public virtual VideoPartnerInfo GetPartnerInfo(string handle)
        {
            // The engine fills the name, extension and address directly into info. The numeric
            // terminal value is cast to TerminalType. info is returned even when the call fails.
            VideoPartnerInfo info = new VideoPartnerInfo();
            int terminal = 0;
            int result = m_video.GetVideoSessionPartnerInformation(handle, out info.NickName, out terminal, out info.Extension, out info.IPAddress);
            if (result != 0)
                Log("GetPartnerInfo Failed: {0}", Convert.ToString(result, 16));
            info.TerminalType = (TerminalType)terminal;
            return info;
        }
        #endregion
        #region VideoSettings
        /// <summary>
        /// Get local video set ready for preview
        /// </summary>
        /// <param name="hwnd">window into form</param>
        /// <param name="width">window width</param>
        /// <param name="height">window height</param>
        /// <returns></returns>
        public virtual string StartMyVideo(IntPtr hwnd, int width, int height)
        {
            // The whole preview descriptor is kept in m_myVidSettings. Its Handle is what
            // OnEndVideoSession compares against to tell the local preview apart from remote
            // sessions. The handle is returned even when result is nonzero.
            int result = m_video.StartMyVideo(hwnd.ToInt32(), width, height, out m_myVidSettings.Handle);
            m_myVidSettings.Hwnd = hwnd;
            m_myVidSettings.Height = height;
            m_myVidSettings.Width = width;
            Log("StartMyVideo {0} result = {1}", m_myVidSettings.Handle, Convert.ToString(result, 16));
            return m_myVidSettings.Handle;
        }
        /// <summary>
        /// Halt local video preview
        /// </summary>
        /// <param name="handle">session handle</param>
        public virtual void EndMyVideo(string handle)
        {
            // The stored preview handle is cleared even if the engine reports failure, so
            // OnEndVideoSession will no longer treat this handle as the preview.
            Log("EndMyVideo {0}", handle);
            int result = m_video.EndMyVideo(handle);
            if (result != 0)
                Log("EndMyVideo Failed: {0}", Convert.ToString(result, 16));
            m_myVidSettings.Handle = string.Empty;
        }

        /// <summary>
        /// Get list of available handles
        /// </summary>
        /// <returns></returns>
        public virtual string[] GetMyVideoList()
        {
            // The engine returns an object. The `as` cast yields null when it is not a string
            // array, so callers must handle null.
            string[] rc = null;
            object list = rc;
            m_video.GetMyVideoList(out list);
            rc = list as string[];
            return rc;
        }

        /// <summary>
        /// Set Mirroring of video
        /// </summary>
        public virtual bool MirrorSelf
        {
            get
            {
                // Any nonzero engine mirror state reads as true.
                int state;
                m_video.GetMyVideoMirrorSetting(out state);
                return (state == 0) ? false : true;
            }
            set
            {
                // true maps to 1 and false to 0. Failures are stored in m_lastVidErr rather than
                // logged, and nothing happens when m_video is null.
                int mirror = 0;
                if (value) mirror = 1;
                if (m_video != null)
                {
                    int result = m_video.SetMyVideoMirrorSetting(mirror);
                    if (result != 0)
                        m_lastVidErr = result;
                }
            }
        }

        /// <summary>
        /// Set local video pause state
        /// </summary>
        public virtual bool PauseSelf
        {
            get
            {
                int state;
                m_video.GetMyVideoPauseStatus(out state);
                return (state == 0) ? false : true;
            }
            set
            {
                // true maps to 1. The engine's result is not checked, and the requested value is
                // logged regardless.
                int pause = 0;
                if (value) pause = 1;
                m_video.PauseMyVideo(pause);
                Log(string.Format("Pause Video {0}", pause));
            }
        }

        /// <summary>
        /// Get the display settings for a video session
        /// </summary>
        /// <param name="handle">video session handle</param>
        /// <returns></returns>
        public virtual VideoDescriptor GetVideoSessionSettings(string handle)
        {
            // Sessions started through StartVideo return their stored descriptor, using the first
            // handle match. Any other handle is queried from the engine, and the returned int
            // window value is rebuilt into an IntPtr.
            VideoDescriptor rc;
            for(int i = 0; i < m_sessions.Count; i++)
                if( m_sessions[i].Handle.Equals( handle ) )
                {
                    rc = m_sessions[i];
                    return rc;
                }
            rc = new VideoDescriptor();
            int hwnd = 0;
            if (m_video != null)
                m_video.GetVideoSessionShowSetting(handle, out hwnd, out rc.Width, out rc.Height);
            rc.Hwnd = new IntPtr(hwnd);
            return rc;
        }

        /// <summary>
        /// Update the settings for an incoming video channel
        /// </summary>
        /// <param name="settings">new video session settings</param>
        public virtual void SetVideoSessionSettings( VideoDescriptor settings )
        {
            // Only the engine is updated. The descriptor stored in m_sessions keeps its start
            // values, so GetVideoSessionSettings for that handle still returns those.
            if (m_video != null)
                m_video.SetVideoSessionShowSetting(settings.Handle, settings.Hwnd.ToInt32(), settings.Width, settings.Height);
        }

        /// <summary>
        /// Return local video session settings
        /// </summary>
        /// <param name="handle">my handle</param>
        /// <returns></returns>
        public virtual VideoDescriptor GetMyVideoSettings(string handle)
        {
            // The handle argument is ignored. The stored preview descriptor is always returned.
            return m_myVidSettings;
        }

        /// <summary>
        /// Change the my video settings
        /// </summary>
        /// <param name="settings">new window settings</param>
        public virtual void SetMyVideoSettings(VideoDescriptor settings)
        {
            // The new settings replace m_myVidSettings even when the engine reports failure. When
            // m_video is null, neither the engine nor the stored copy changes.
            if (m_video != null)
            {
                int result = m_video.SetMyVideoShowSetting(settings.Handle, settings.Hwnd.ToInt32(), settings.Width, settings.Height);
                if (result != 0)
                    Log("SetMyVideoSettings Failed: {0}", Convert.ToString(result, 16));
                m_myVidSettings = settings;
            }
        }

        /// <summary>
        /// Control the frame rate and bandwidth of my video feed
        /// </summary>
        public virtual VideoFrameSettings TransmitSettings
        {
            // With no video engine, both rates read back as 0.
            get
            {
                int rate = 0;
                int bits = 0;
                VideoFrameSettings rc = new VideoFrameSettings();
                if (m_video != null)
                    m_video.GetSendVideoRateSetting(out rate, out bits);
                rc.FrameRate = rate;
                rc.BitRate = bits;
                return rc;
            }
            set
            {
                // A failed update is both logged and stored in m_lastVidErr.
                if (m_video != null)
                {
                    int result = m_video.SetSendVideoRateSetting(value.FrameRate, value.BitRate);
                    if (result != 0)
                    {
                        m_lastVidErr = result;
						   Log("VideoTransmitSettings Set Error: {0}", Convert.ToString(result, 16));
                    }
                }
            }
        }

        /// <summary>
        /// Get a list of devices that can act as the input video source on windows
        /// </summary>
        /// <returns></returns>
        public virtual string[] GetVideoCaptureDevices()
        {
            // rc starts as an empty array so that the cache below can be filled even when there is
            // no engine or video cannot be initialised.
            string[] rc = new string[0];
            try
            {
                if (m_video != null)
                {
                    object names = rc;
                    // The device list is queried only while the cache m_cameraNames is empty. If
                    // video is not yet available, InitVideo is tried first, and the query is
                    // skipped if that returns false.
                    if (m_cameraNames == null || m_cameraNames.Length == 0)
                        if (m_videoOK == true || InitVideo())
                        {
                            Log("CygVideo.GetVideoCaptureDevices");
                            m_video.GetVideoCaptureDeviceList(out names);
                            rc = (string[])names;
                        }
                }
                // The first non-null result, even an empty array, is logged and cached. A
                // non-empty cache is never refreshed by this method.
                if( (m_cameraNames == null || m_cameraNames.Length == 0) && rc != null )
                {
                    for (int i = 0; i < rc.Length; i++)
                        Log("GetVideoCaptureDevice: {0} = {1}", i, rc[i]);
                    m_cameraNames = rc;
                }
            }
            catch(Exception e)
            {
                Log("CygVideo.GetVideoCaptureDeviceList Error: {0}", e.Message);
            }
            // Returns the cache rather than rc. If an exception occurs before the cache was ever
            // set, this can be null.
            return m_cameraNames;
        }

        /// <summary>
        /// Control the video device to use
        /// </summary>
        public virtual string VideoCaptureDevice
        {
            get
            {
                // name stays null when there is no engine.
                string name = null;
                if (m_video != null)
                    m_video.GetUseVideoCaptureDevice(out name);
                return name;
            }
            set
            {
                // A null or empty device name is ignored. A failed selection is recorded in
                // m_lastVidErr.
                if (m_video != null && !string.IsNullOrEmpty(value))
                {
                    Log("Set VideoCaptureDevice to {0}", value);
                    int result = m_video.SetUseVideoCaptureDevice(value);
                    if (result != 0 && !string.IsNullOrEmpty(value))
                        m_lastVidErr = result;
                }
            }
        }
        #endregion
        #endregion
        #region VideoCallbacks
 
        /// <summary>
        /// Engine callback for a closed video session. Exceptions, including those from a null
        /// handle, are logged through UdpEvent.LogUtil and not raised.
        /// </summary>
        private void OnEndVideoSession(string handle)
        {
            try
            {
                Log("OnEndVideoSession {0}", handle);
                // A handle matching the stored preview handle ends the local preview. Any other
                // handle ends the remote session and removes its first matching entry from
                // m_sessions.
                if (!handle.Equals(m_myVidSettings.Handle))
                {
                    EndVideo(handle);
                    int cnt;
                    for (cnt = 0; cnt < m_sessions.Count; cnt++)
                        if (m_sessions[cnt].Handle.Equals(handle))
                        {
                            m_sessions.RemoveAt(cnt);
                            break;
                        }
                }
                else EndMyVideo(handle);
                // The notification is sent after the cleanup, to m_vidEvent when one is set and
                // otherwise as a queued event.
                VideoEventArgs args = new VideoEventArgs();
                args.Handle = handle;
                if (m_vidEvent != null)
                    m_vidEvent.OnEndVideo(args);
                else QueueEvent(new DevEventArgs(this, DevEventType.OnEndVideoSession, new VideoArgs(DevEventType.OnEndVideoSession, args)));
            }
            catch (Exception x)
            {
                UdpEvent.LogUtil.Log("EndVideo Error: " + x.Message);
            }
        }

        /// <summary>
        /// Engine error callback. The video error code goes into Mode and the Windows system code
        /// into SystemCode. Nothing is removed from m_sessions here.
        /// </summary>
        private void OnErrorVideo(int videoErrorCode, string handle, int windowsSystemErrorCode)
        {
            try
            {
                Log(string.Format("OnErrorVideo {0}", Convert.ToString(videoErrorCode, 16)));
                VideoEventArgs args = new VideoEventArgs();
                args.Handle = handle;
                args.Mode = videoErrorCode;
                args.SystemCode = windowsSystemErrorCode;
                if (m_vidEvent != null)
                    m_vidEvent.OnVideoError(args);
                else QueueEvent(new DevEventArgs(this, DevEventType.OnErrorVideo, new VideoArgs(DevEventType.OnErrorVideo, args)));
            }
            catch (Exception x)
            {
                UdpEvent.LogUtil.Log("OnErrorVideo Error: " + x.Message);
            }
        }

        /// <summary>
        /// Carries the remote side's answer code in Mode. This callback does not add the session to
        /// m_sessions.
        /// </summary>
        private void OnStartVideoSessionAnswer( string conferenceHandle, int answerCode, int windowsSystemErrorCode )
        {
            try
            {
                Log("OnStartVideoSessionAnswer");
                VideoEventArgs args = new VideoEventArgs();
                args.Handle = conferenceHandle;
                args.Mode = answerCode;
                args.SystemCode = windowsSystemErrorCode;
                if (m_vidEvent != null)
                    m_vidEvent.OnStartVideoAnswer(args);
                else QueueEvent( new DevEventArgs( this, DevEventType.OnVideoAnswer, new VideoArgs(DevEventType.OnVideoAnswer, args ) ) );
            }
            catch (Exception x)
            {
                UdpEvent.LogUtil.Log("OnVideoAnswer Error: " + x.Message);
            }
        }

        /// <summary>
        /// An incoming request is only reported. The session is not recorded, and the handler is
        /// expected to call AnswerVideo with the conference handle.
        /// </summary>
        private void OnStartVideoSessionRequest( string conferenceHandle, string requestNickname, int repuestTerminal, string requestExtension, string requestIpAddress )
        {
            try
            {
                Log(string.Format("OnStartVideoSessionRequest for {0} ext {1}", requestIpAddress, requestExtension));
                VideoPartnerInfo part = new VideoPartnerInfo();
                part.Handle = conferenceHandle;
                part.NickName = requestNickname;
                part.Extension = requestExtension;
                part.IPAddress = requestIpAddress;
                part.TerminalType = (TerminalType)repuestTerminal;
                if (m_vidEvent != null)
                    m_vidEvent.OnStartVideoRequest(part);
                else QueueEvent(new DevEventArgs(this, DevEventType.OnVideoRequest, new VideoPartnerArgs(DevEventType.OnVideoRequest, part)));
            }
            catch (Exception x)
            {
                UdpEvent.LogUtil.Log("OnVideoRequest Error: " + x.Message);
            }
        }

        /// <summary>
        /// Unlike the other video callbacks, this one has no try/catch, so exceptions from the
        /// handler or QueueEvent reach the caller.
        /// </summary>
        private void OnVideoUpdateIndirectVideoMemberList( int updateType, string videoClientHandle, string nickName, int terminal, string extension, string ipAddress, int signalingPortNumber )
        {
            Log("OnVideoUpdateIndirectVideoMemberList {0} client {1} nickname {2} terminal {3} ext {4} ip {5} port {6}", updateType, videoClientHandle, nickName, terminal, extension, ipAddress, signalingPortNumber);
            VideoPartnerInfo part = new VideoPartnerInfo();
            part.Handle = videoClientHandle;
            part.NickName = nickName;
            part.Extension = extension;
            part.IPAddress = ipAddress;
            part.SignalPort = signalingPortNumber;
            part.TerminalType = (TerminalType)terminal;
            // An updateType of 0 marks an addition. Any other value is reported with Adding false.
            bool bAdding = (updateType == 0);
            part.Adding = bAdding;
            if (m_vidEvent != null)
                m_vidEvent.OnIndirectMemberListChange(part);
            else QueueEvent(new DevEventArgs(this, DevEventType.OnVideoMemberListChange, new VideoPartnerArgs(DevEventType.OnVideoMemberListChange, part)));
        }

        /// <summary>
        /// Clears replyPending, which ends a blocked waitForReply. Video is marked unavailable
        /// regardless of result.
        /// </summary>
        private void OnVideoLicenseDeActivateEvent( int result )
        {
            replyPending = 0;
            m_videoOK = false;
            Log("Video.OnLicenseDeactivateEvent {0}", result);
        }

        /// <summary>
        /// A nonzero result marks video available. A result of 0 marks it unavailable.
        /// </summary>
        private void OnVideoLicenseActivateEvent( int result )
        {
            replyPending = 0;
            m_videoOK = (result != 0);
            Log("Video.OnLicenseActivateEvent {0}", result);
        }
        #endregion
        #region Collaboration
        #region CollabEvents
        /// <summary>
        /// When this is set, collaboration callbacks call it directly instead of queueing
        /// OnSessionsUpdated or OnMemberUpdated events.
        /// </summary>
        public ICollabEvent RtcEventHandler
        {
            get { return m_rtcHandler; }
            set { m_rtcHandler = value; }
        }
        #endregion

        #region Properties and Methods
        /// <summary>
        /// Mirrors the sign-in state set in OnLcsSigninStatusChange. It is true only while signed
        /// in.
        /// </summary>
        public  bool IsRtcAvailable { get { return m_collabOK; } }

        /// <summary>
        /// Start a new RTC session
        /// </summary>
        /// <param name="type">session type</param>
        /// <param name="dest">destination</param>
        /// <returns></returns>
        public  RtcSession StartSession(RtcSessionType type, string dest)
        {
            // rc stays null unless the engine produced a session id, so callers must handle a null
            // return.
            RtcSession rc = null;
            // lock(this) serialises collaboration calls with the engine callbacks below, which
            // take the same lock. rtcCurSession holds the session being worked on only while the
            // engine call runs.
            lock (this)
            {
                rtcCurSession = new RtcSession();
			 
                rtcCurSession.SessionType = type;
                rtcCurSession.Destination = dest;
                Log("CygnusDevice.StartSession: {0} to {1}", type, dest);
                int result = m_collab.StartSession((int)type, dest, out rtcCurSession.SessionId, 0);
                // Success is judged by a nonzero SessionId, not by the result code. A session id
                // of 0 means nothing is added to m_rtcSessions.
                if (rtcCurSession.SessionId != 0)
                {
                    m_rtcSessions.Add(rtcCurSession);
                    rc = rtcCurSession;
                    Log("CygnusDevice.StartSession Add Session {0} Type {1} to list", rc.SessionId, rc.SessionType);
                    rtcCurSession = null;
                }
                else
                    Log("CygnusDevice.StartSession Failed {0}", Convert.ToString(result, 16));
            }
            return rc;
        }

        /// <summary>
        /// Close an existing session
        /// </summary>
        /// <param name="session">session descriptor</param>
        public  void CloseSession(RtcSession session)
        {
            // Monitor locks are re-entrant, so this can be called from
            // OnCollabUpdateSessionConnectStatusChange while that callback already holds the lock.
            // Exceptions, including those from a null session, are logged with their stack trace.
            lock (this)
            {
                try
                {
                    Log("CygnusDevice.CloseSession {0} Type {1} to {2}", session.SessionId, session.SessionType, session.Destination);
                    rtcCurSession = session;
                    // rtcCurSession is set only for the duration of the engine close call.
                    int result = m_collab.CloseSession(session.SessionId);
                    rtcCurSession = null;
                    if (result != 0)
                        Log("CygnusDevice.CloseSession Failed {0}", Convert.ToString(result, 16));
                    // remove this session if it exists and was not already removed
                    if (m_rtcSessions.Contains(session))
                    {
                        Log("CygnusDevice.CloseSession Remove Session {0} Type {1} from list", session.SessionId, session.SessionType);
                        m_rtcSessions.Remove(session);
                    }
                }
                catch (Exception e)
                {
                    Log("CygnusDevice.CloseSession Error: {0}", e.Message);
                    Log(e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Send an Instant Message
        /// </summary>
        /// <param name="session">existing session to use for IM</param>
        /// <param name="text">text of message</param>
        public  void SendInstantMessage(RtcSession session, string text)
        {
            // Uses the session's id only. rtcCurSession is not set for instant messages.
            lock (this)
            {
                Log("CygnusDevice.SendIM to {0}", session.Destination);
                int result = m_collab.SendImMessage(session.SessionId, text);
                if (result != 0)
                    Log("CygnusDevice.SendInstantMessage Failed {0}", Convert.ToString(result, 16));
            }
        }

        /// <summary>
        /// Add a new collaboration item to an existing session
        /// </summary>
        /// <param name="session">session descriptor</param>
        /// <param name="type">type of collaboration</param>
        public  void AddShareItem(RtcSession session, RtcSessionType type)
        {
            // The engine call adds or restores the share item of the given type on the session's
            // id. The result code is only logged.
            lock (this)
            {
                rtcCurSession = session;
                Log("CygnusDevice.AddShareItem {0} to {1}", type, session.Destination);
                int result = m_collab.AddOrRestoreShareItemToSession(session.SessionId, (int)type);
                rtcCurSession = null;
                if (result != 0)
                    Log("CygnusDevice.AddShareItem Failed {0}", Convert.ToString(result, 16));
            }
        }

        /// <summary>
        /// Action conference
        /// </summary>
        /// <param name="session">associated existing session</param>
        /// <param name="answer">true to select conference</param>
        public  void AnswerNewShare(RtcSession session, bool answer)
        {
            // true is sent as 1 and false as 0. The reply goes to the session's id.
            lock (this)
            {
                int write = 0;
                if (answer) write = 1;
                rtcCurSession = session;
                Log("CygnusDevice.AnswerNewShare {0} for {1}", answer, session.Destination);
                int result = m_collab.AnswerForNewShareItem(session.SessionId, write);
                rtcCurSession = null;
                if (result != 0)
                    Log("CygnusDevice.AnswerNewShare Failed {0}", Convert.ToString(result, 16));
            }
        }

        /// <summary>
        /// Get all existing sessions
        /// </summary>
        /// <returns></returns>
        public  List<RtcSession> GetSessions()
        { return m_rtcSessions; }

        #endregion
        #region Callbacks
        /// <summary>
        /// Linear search that returns the first session with the id, or null. Callers hold the lock
        /// while the list is read.
        /// </summary>
        private RtcSession FindSession(int sessionId)
        {
            foreach( RtcSession s in m_rtcSessions )
                if( s.SessionId == sessionId ) return s;
            return null;
        }

        /// <summary>
        /// Only the SignedIn state enables collaboration. Every other state disables it.
        /// </summary>
        private void OnLcsSigninStatusChange(int signinStatus)
        {
            lock (this)
            {
                LcsSigninStates state = (LcsSigninStates)signinStatus;
                Log("OnLcsSigninStatusChange: " + state);
                m_collabOK = (state == LcsSigninStates.SignedIn);
            }
        }

        /// <summary>
        /// An unknown session id produces a new descriptor, which is marked written so it can be
        /// added to the list later.
        /// </summary>
        private void OnCollabUpdateSessionConnectStatusChange(int sessionId, int sessionStatus, int sessionType)
        {
            lock (this)
            {
                RtcSession desc = FindSession(sessionId);
                RtcSessionState status = (RtcSessionState)sessionStatus;
                bool written = false;
                Log(string.Format("OnCollabUpdateSessionStatus {0} Status {1}", Convert.ToString(sessionId, 16), status));
                if (desc == null)
                {
                    desc = new RtcSession();
                    desc.State = status;
                    desc.SessionId = sessionId;
                    desc.SessionType = (RtcSessionType)sessionType;
                    written = true;
                }
                if (desc != null)
                {
                    // The reported status always overwrites State. The type is filled in only
                    // while it is still Unknown, so a known type is never replaced.
                    desc.State = status;
                    if (desc.SessionType == RtcSessionType.Unknown)
                        desc.SessionType = (RtcSessionType)sessionType;
                    // A Lost or End status removes a listed session and then closes it in the
                    // engine. A new session that first arrives as Lost or End is reported but
                    // never added.
                    if (desc.State == RtcSessionState.Lost || desc.State == RtcSessionState.End)
                    {
                        if (m_rtcSessions.Contains(desc))
                        {
                            Log("CygnusDevice.RtcUpdate Remove Session {0} Type {1} from list", desc.SessionId, desc.SessionType);
                            m_rtcSessions.Remove(desc);
                            this.CloseSession(desc);
                        }
                    }
                    else if (written)
                    {
                        Log("CygnusDevice.RtcUpdate Add Session {0} Type {1} to list", desc.SessionId, desc.SessionType);
                        m_rtcSessions.Add(desc);
                    }
                    // Every status change is reported, including removals, to m_rtcHandler when
                    // set and otherwise as a queued event.
                    if (m_rtcHandler != null)
                        m_rtcHandler.OnSessionStatusChange(desc);
                    else QueueEvent(new DevEventArgs(this, DevEventType.OnSessionsUpdated, new RtcEventArgs(DevEventType.OnSessionsUpdated, desc)));
                }
            }
        }

        /// <summary>
        /// Updates go only to sessions already in m_rtcSessions. Unknown session ids are dropped
        /// without an event.
        /// </summary>
        private void OnCollabUpdateMember(int sessionId, string memberName, string memberInfo, int myMemberStatus)
        {
            lock (this)
            {
                RtcMemberState myState = (RtcMemberState)myMemberStatus;
                Log("OnCollabUpdateMember {0} Name {1} Info {2} status {3}", sessionId, memberName, memberInfo, myState);
                RtcSession desc = FindSession(sessionId);
                if (desc != null)
                {
                    // The member record is created on first use. Empty name or info values leave
                    // the previous values in place, while the state is always overwritten.
                    if (desc.Member == null)
                        desc.Member = new RtcMember();
                    desc.Member.SessionId = desc.SessionId;
                    if (!string.IsNullOrEmpty(memberName))
                        desc.Member.Name = memberName;
                    if (!string.IsNullOrEmpty(memberInfo))
                        desc.Member.Info = memberInfo;
                    desc.Member.State = myState;
                    if (m_rtcHandler != null)
                        m_rtcHandler.OnMemberUpdate(desc.Member);
                    else QueueEvent(new DevEventArgs(this, DevEventType.OnMemberUpdated, new RtcMemberArgs(desc.Member)));
                }
            }
        }
        #endregion
        #endregion
    }
}
