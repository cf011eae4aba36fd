/*
 * Raises the device's notification events and drives its audio recording and playback, data
 * conference and agent queue (ACD) features through the m_record, m_dataConf and m_cygAcd objects.
 * Each Fire method receives its arguments boxed as object, casts them, and calls subscribers so
 * that a throwing handler is contained. Recording, licensing and ACD requests share the
 * replyPending field: a request sets it and the recorder callbacks clear it, which lets RecordStop
 * poll for the file-made reply. With a subscriber, recorder callbacks call it directly; with none,
 * they queue a device event. Return codes from the recorder, conference and ACD calls are compared
 * with 0 where the code checks them, and non-zero codes are logged in hex.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using ElriNia;
using Localization;
using AcdCommon;
using BELNETIA.Network;
using WaveLib;
using BraviRia;
using Vision.Data;
using System.IO;

namespace TorvoTix.CtiServer
{
    public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
    {
        /// <summary>
        /// Expects a FeatureChangeArgs boxed as object; any other type makes the cast throw
        /// InvalidCastException before any subscriber is reached.
        /// </summary>
        public void FireFeatureChange(object state)
        {
            FeatureChangeArgs args = (FeatureChangeArgs)state;
            if (m_featureChanged != null)
            {
                Delegate[] dels = null;
                // The invocation list is copied under _EventLock and the callbacks then run
                // outside the lock on that snapshot, so subscribers can add or remove handlers
                // while a dispatch is in progress.
                lock (_EventLock)
                {
                    try { dels = m_featureChanged.GetInvocationList(); }
                    catch { dels = null; }
                }
                // A null snapshot means reading the list threw; in that case no subscriber is
                // called.
                if (dels == null) return;
                foreach (Delegate del in dels)
                {
                    FeatureChangeEvent cbDel = (FeatureChangeEvent)del;
                    try
                    {
                        cbDel(args);
                    }
                    catch
                    {
                        // A subscriber that throws is removed through the event's remove accessor,
                        // so it gets no later feature changes, while the remaining delegates in
                        // the snapshot are still called.
                        FeatureChanged -= cbDel;
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches LampChangeArgs with the same snapshot-and-remove pattern; a throwing
        /// subscriber is dropped from LampChanged.
        /// </summary>
        public void FireLampChange(object state)
        {
            LampChangeArgs args = (LampChangeArgs)state;
            if (m_lampChanged != null)
            {
                Delegate[] dels = null;
                lock (_EventLock)
                {
                    try { dels = m_lampChanged.GetInvocationList(); }
                    catch { dels = null; }
                }
                if (dels == null) return;
                foreach (Delegate del in dels)
                {
                    LampChangeEvent cbDel = (LampChangeEvent)del;
                    try
                    {
                        cbDel(args);
                    }
                    catch
                    {
                        LampChanged -= cbDel;
                    }
                }
            }
        }

        public void FireDevChange(object state)
        {
            // The whole dispatch runs under _StateLock, with _EventLock taken inside it only for
            // the snapshot, so a second device-state notification waits until every subscriber of
            // the first has returned, and a slow subscriber holds _StateLock for that time.
            lock (_StateLock)
            {
                DeviceChangeArgs args = (DeviceChangeArgs)state;
                if (m_stateChanged != null)
                {
                    Delegate[] dels = null;
                    lock (_EventLock)
                    {
                        try { dels = m_stateChanged.GetInvocationList(); }
                        catch { dels = null; }
                    }
                    // Returning here leaves both lock blocks normally, so _StateLock is released.
                    if (dels == null) return;
                    foreach (Delegate del in dels)
                    {
                        DeviceStateChangeEvent cbDel = (DeviceStateChangeEvent)del;
                        try
                        {
                            cbDel(args);
                        }
                        catch (Exception ex)
                        {
                            // Among the Fire methods, only this one logs the exception message
                            // before removing the subscriber.
                            Log("DeviceStateChange Error: " + ex.Message);
                            StateChanged -= cbDel;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches MsgWaitingArgs with the same snapshot-and-remove pattern; a throwing
        /// subscriber is dropped from MsgWaitingChanged.
        /// </summary>
        public void FireMsgWaiting(object state)
        {
            MsgWaitingArgs args = (MsgWaitingArgs)state;
            if (m_msgWaitChanged != null)
            {
                Delegate[] dels = null;
                lock (_EventLock)
                {
                    try { dels = m_msgWaitChanged.GetInvocationList(); }
                    catch { dels = null; }
                }
                if (dels == null) return;
                foreach (Delegate del in dels)
                {
                    MessageWaitingChangeEvent cbDel = (MessageWaitingChangeEvent)del;
                    try
                    {
                        cbDel(args);
                    }
                    catch
                    {
                        MsgWaitingChanged -= cbDel;
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches AgentStateArgs with the same snapshot-and-remove pattern; a throwing
        /// subscriber is dropped from AgentStateChanged.
        /// </summary>
        public void FireAgentState(object state)
        {
            AgentStateArgs args = (AgentStateArgs)state;
            if (m_agentStateChanged != null)
            {
                Delegate[] dels = null;
                lock (_EventLock)
                {
                    try { dels = m_agentStateChanged.GetInvocationList(); }
                    catch { dels = null; }
                }
                if (dels == null) return;
                foreach (Delegate del in dels)
                {
                    AcdAgentStateEvent cbDel = (AcdAgentStateEvent)del;
                    try
                    {
                        cbDel(args);
                    }
                    catch
                    {
                        AgentStateChanged -= cbDel;
                    }
                }
            }
        }

        public void FireParkState(object state)
        {
            var args = (ParkChangeArgs)state;
            // The snapshot is taken from the _ParkOrbitChanged backing field, and a throwing
            // subscriber is removed through the ParkOrbitChanged event.
            if (_ParkOrbitChanged != null)
            {
                Delegate[] dels = null;
                lock (_EventLock)
                {
                    try { dels = _ParkOrbitChanged.GetInvocationList(); }
                    catch { dels = null; }
                }
                if (dels == null) return;
                foreach (Delegate del in dels)
                {
                    ParkStateEvent cbDel = (ParkStateEvent)del;
                    try
                    {
                        cbDel(args);
                    }
                    catch
                    {
                        ParkOrbitChanged -= cbDel;
                    }
                }
            }
        }

        public void FireVmResult(object state)
        {
            // Accepts either a VmEventArgs wrapper, whose Args is cast with as, or a bare
            // VmResultArgs; for any other state, or for a wrapper holding another args type,
            // OnVmResult is still raised, with null.
            VmResultArgs args = null;
            if (state is VmEventArgs)
            {
                VmEventArgs args2 = state as VmEventArgs;
                args = args2.Args as VmResultArgs;
            }
            else if (state is VmResultArgs)
            {
                args = (VmResultArgs)state;
            }
            try
            {
                // OnVmResult is invoked as one multicast call, so a handler that throws stops the
                // handlers after it; the exception is swallowed without logging, and the handler
                // stays subscribed.
                if (OnVmResult != null)
                {
                    OnVmResult(args);
                }
            }
            catch { }
        }

        public void FireVmMsgCount(object state)
        {
            // Unwraps VmMessageCountArgs the same way as FireVmResult; an unmatched state raises
            // OnVmMessageCount with null, and exceptions from the handlers are swallowed.
            VmMessageCountArgs args = null;
            if (state is VmEventArgs)
            {
                VmEventArgs args2 = state as VmEventArgs;
                args = args2.Args as VmMessageCountArgs;
            }
            else if (state is VmMessageCountArgs)
            {
                args = (VmMessageCountArgs)state;
            }
            try
            {
                if (OnVmMessageCount != null)
                {
                    OnVmMessageCount(args);
                }
            }
            catch { }
        }

        public void FireVmMsgInfo(object state)
        {
            // Here the unwrapping also sits inside the try, so an exception from either the casts
            // or the OnVmMessageInfo handlers is swallowed.
            try
            {
                VmMessageArgs args = null;
                if (state is VmEventArgs)
                {
                    VmEventArgs args2 = state as VmEventArgs;
                    args = args2.Args as VmMessageArgs;
                }
                else if (state is VmMessageArgs)
                {
                    args = (VmMessageArgs)state;
                }
                if (OnVmMessageInfo != null)
                {
                    OnVmMessageInfo(args);
                }
            }
            catch { }
        }

        public void FireVmPlayFinished(object state)
        {
            try
            {
                // Nothing is read from state; m_vmPlayFinished is the backing field of the
                // OnVmPlayFinished event, and a throwing handler stops the later ones in the
                // multicast call.
                if (m_vmPlayFinished != null)
                {
                    m_vmPlayFinished();
                }
            }
            catch { }
        }

        #region IAudioDevice Members

        /// <summary>
        /// Event indicating a Playback was completed
        /// </summary>
        private PlaybackCompleteEvent m_playbackComplete;
        public event PlaybackCompleteEvent OnPlaybackComplete
        {
            // m_playbackComplete is also checked by RecordOnMessageEvent. With a subscriber it is called directly;
            // otherwise the completion is queued as a device event.
            add { m_playbackComplete += value; }
            remove { m_playbackComplete -= value; }
        }
        /// <summary>
        /// Event indicating a recording was saved
        /// </summary>
        private RecordingSaved m_recordSaved;
        public event RecordingSaved OnRecordSaved
        {
            // m_recordSaved is checked the same way by RecordOnFileMakedEvent.
            add { m_recordSaved += value; }
            remove { m_recordSaved -= value; }
        }
        /// <summary>
        /// Fired when an invalid audio format is detected
        /// </summary>
        private System.EventHandler m_invalidAudioFormat;
        public event System.EventHandler InvalidAudioFormat
        {
            add { m_invalidAudioFormat += value; }
            remove { m_invalidAudioFormat -= value; }
        }

        /// <summary>
        /// True if media is RTP, false for TAPI
        /// </summary>
        public bool IsRtp
        {
            // In CTI mode the media is not RTP, and only in that mode do the RecordingDevice and
            // PlaybackDevice setters take effect.
            get { return !m_ctiMode; }
        }

        /// <summary>
        /// True if Record or Playback is available
        /// </summary>
        /// <returns></returns>
        public bool IsAudioAvailable
        {
            // m_recordOK is set by the license callbacks: true after an activation that reports a
            // non-zero result, false after an activation reporting 0 or after any deactivation.
            get { return m_recordOK; }
        }

        /// <summary>
        /// True if the recording format is compatible between agent and IPCC
        /// </summary>
        public bool IsValidFormat
        {
            get { return m_validWaveFmt; }
            // The setter only stores the flag; nothing is sent to the recorder.
            set { m_validWaveFmt = value; }
        }

        /// <summary>
        /// Get/Set the "Live Record Confirmation" configuration
        /// </summary>
        public LiveRecordConfig LiveRecordConfirmation
        {
            get
            {
                string cfgFile = string.Empty;
                int cfgSwitch = 0;
                int cfgRepeat = 0;
                int cfgCyclSec = 120;
                // Get switch
                int rc = ((ICygRecord)m_record).GetLiveRecConfirmToneSwitch(out cfgSwitch);
                if (rc == 0)
                {
                    // Get confirm details
                    rc = ((ICygRecord)m_record).GetLiveRecConfirmToneConfig(out cfgFile, out cfgRepeat, out cfgCyclSec);
                    // FileName and CycleTime are copied from the config read even when that read
                    // returned an error, which is only logged afterwards.
                    m_recCfg.FileName = cfgFile;
                    m_recCfg.CycleTime = cfgCyclSec;
                    if (cfgSwitch == 0) // Function is OFF
                    {
                        m_recCfg.PlayTone = false;
                        m_recCfg.Repeat = false;
                    }
                    else // Function is ON
                    {
                        m_recCfg.PlayTone = true;
                        m_recCfg.Repeat = false;    // Take it down to at least a known state
                        // Repeat is true only for a raw repeat value of exactly 1; for example, a
                        // value of 2 leaves it false.
                        if (cfgRepeat == 1)
                            m_recCfg.Repeat = true;
                    }
                    // Convert.ToString(rc, 16) prints hex without a prefix, so 4096 is logged as
                    // "1000" and -1 as "ffffffff".
                    if (rc != 0)
                        Log("GetLiveRecConfirmToneConfig Error: {0}", Convert.ToString(rc, 16));
                }
                else
                {
                    Log("GetLiveRecordConfirmToneSwitch Error: {0}", Convert.ToString(rc, 16));
                }
                return m_recCfg;
            }
            set
            {
                // The new value is cached before any recorder call, so a later failed switch read
                // still returns it even if the writes below fail.
                m_recCfg = value;
                try
                {
                    Log("SetLiveRecordConfirmation to {0}", m_recCfg);
                    int switchOn = 0;
                    if (m_recCfg.PlayTone)
                        switchOn = 1;
                    int rc = ((ICygRecord)m_record).SetLiveRecConfirmToneSwitch(switchOn);
                    if (rc != 0)
                    {
                        Log("SetLiveRecConfirmToneSwitch Error: {0}", Convert.ToString(rc, 16));
                    }
                    // With PlayTone false only the switch is written; the stored FileName, Repeat
                    // and CycleTime are not sent.
                    if (m_recCfg.PlayTone) // Set the other switches only if the main switch is ON
                    {
                        switchOn = 0;
                        // Inside this branch PlayTone is already true, so the repeat flag is 1
                        // exactly when Repeat is set.
                        if (m_recCfg.Repeat && m_recCfg.PlayTone)
                            switchOn = 1;
                        rc = ((ICygRecord)m_record).SetLiveRecConfirmToneConfig(m_recCfg.FileName, switchOn, m_recCfg.CycleTime);
                        if (rc != 0)
                        {
                            Log("SetLiveRecConfirmToneConfig Error: {0}", Convert.ToString(rc, 16));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("SetLiveRecordConfirmation Error: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Get the current Compression setting
        /// </summary>
        /// <returns></returns>
        public Compression CurrentCompression
        {
            get
            {
                // G726_32 is the default; a positive flag from GetRecordType reports G711, while 0
                // or a negative flag keeps G726_32.
                Compression compressVal = Compression.G726_32;
                int g726Flag = 0;
                ((ICygRecord)m_record).GetRecordType(out g726Flag);
                if (g726Flag > 0)
                {
                    compressVal = Compression.G711;
                }
                return compressVal;
            }
            set
            {
                int g726Flag = 0;
                // Writes 0 for G726_32 and 1 for every other Compression value, so reading back
                // gives G711 for anything other than G726_32.
                if (value != Compression.G726_32)
                {
                    g726Flag = 1;
                }
                ((ICygRecord)m_record).SetRecordType(g726Flag);
            }
        }

        /// <summary>
        /// Get an Event object for the current Recording session to get Duration length or other info.
        /// May only be used during "Recording", "Pausing" or "Stopping" states.  
        /// </summary>
        public RecordingSession CurrentSession
        {
            // m_recSess is replaced by RecordStart and by a successful file-made callback, and it
            // is set to null when StartRec fails.
            get { return m_recSess; }
        }

        /// <summary>
        /// Get/Set desired RECORDING device ID
        /// </summary>
        public int RecordingDevice
        {
            get { return m_recDevice; }
            set
            {
                // Outside CTI mode the value is ignored, and the getter keeps returning the
                // previous device.
                if (m_ctiMode)
                {
                    int rc = m_record.SetSoundCardInputForAda(value);
                    // The device id is stored and logged even when SetSoundCardInputForAda returns
                    // an error.
                    m_recDevice = value;
                    Log("CygnusDevice.SetRecordingDevice {0}", m_recDevice);
                    if (rc != 0)
                    {
                        Log("SetRecordingDevice (ADA) failed {0}", Convert.ToString(rc, 16));
                    }
                }
            }
        }
        /// <summary>
        /// Get/Set desired PLAYBACK device ID
        /// </summary>
        public int PlaybackDevice
        {
            get { return m_playDevice; }
            set
            {
                if (m_ctiMode)
                {
                    // The return code is not examined, so in CTI mode the stored playback id
                    // always changes to value.
                    m_record.SetSoundCardOutputForAda(value);
                    m_playDevice = value;
                }
            }
        }

        /// <summary>
        /// Playback the specified WAV file.  File format must be uncompressed WAV format (MS PNC)
        /// </summary>
        /// <param name="fileName">The WAV file to play</param>
        /// <returns>True for success or False for failure</returns>
        public bool PlaybackAudio(string fileName)
        {
            bool ret = true;
            // FileInfo splits the path because PlayRecordFile takes the directory and the file
            // name separately; a relative name resolves against the process working directory.
            FileInfo nfo = new FileInfo(fileName);
            Log("PlayRecordFile({0}, {1})", nfo.DirectoryName, nfo.Name);
            int rc = m_record.PlayRecordFile(nfo.DirectoryName, nfo.Name);
            if (rc != 0)
            {
                ret = false;
                Log("PlaybackAudio Failed: {0}", Convert.ToString(rc, 16));
            }
            // Clearing m_greetActive makes RecordOnMessageEvent end this as a file playback with
            // StopRecordFile rather than StopAnswerMessage.
            m_greetActive = false;
            return ret;
        }

        /// <summary>
        /// If Playback is active then stop it.
        /// </summary>
        public void PlaybackStop()
        {
            Log("CygnusDevice.PlaybackStop");
            m_record.StopRecordFile();
        }

        /// <summary>
        /// Plays fileName as the answer message, passing 0 as the third argument, and returns false
        /// if PlayAnswerMessage reports an error.
        /// </summary>
        public bool PlayGreetingStart(string fileName)
        {
            bool ret = true;
            var nfo = new FileInfo(fileName);
            Log("PlayAnswerMessage({0}, {1}, 0)", nfo.DirectoryName, nfo.Name);
            int rc = m_record.PlayAnswerMessage(nfo.DirectoryName, nfo.Name, 0);
            if (rc != 0)
            {
                ret = false;
                Log("PlaybackAudio Failed: {0}", Convert.ToString(rc, 16));
            }
            // Set even when the call failed; RecordOnMessageEvent reads it to choose
            // StopAnswerMessage, and it stays true until the next PlaybackAudio.
            m_greetActive = true;
            return ret;
        }

        /// <summary>
        /// Only asks the recorder to stop; m_greetActive is left as it is.
        /// </summary>
        public void PlayGreetingStop()
        {
            Log("StopAnswerMessage");
            m_record.StopAnswerMessage();
        }

        /// <summary>
        /// Start recording from the MIKE/Line In to the specified WAV file.
        /// </summary>
        /// <param name="fileName">WAV file to save the recording to.  File must not already exist.</param>
        /// <returns>Event object to be used in Record* methods</returns>
        public RecordingSession RecordStart(string fileName)
        {
            // The file name is only stored in the session here; the file is written later by
            // MakeRecordFile in RecordStop.
            m_recSess = new RecordingSession(fileName);
            if (m_recSess != null)
            {
                int track = 0;
                Log("RecordStart");
                // StartRec returns the track number that RecordPause, RecordResume and RecordStop
                // pass back to the recorder.
                int rc = m_record.StartRec(out track);
                if (rc != 0)
                {
                    Log("RecordStart Failed {0}", Convert.ToString(rc, 16));
                    // On failure the shared session field is cleared and null is returned, so
                    // callers have to check the result before passing it to the other Record
                    // methods.
                    m_recSess = null;
                }
                else
                {
                    m_recSess.State = RecordState.STARTED;
                    m_recSess.Track = track;
                    Log("Recording Started on Track {0}", track);
                }
            }
            return m_recSess;
        }

        /// <summary>
        /// Put the current recording on hold
        /// </summary>
        /// <param name="session"></param>
        public void RecordPause(RecordingSession session)
        {
            Log("RecordPause");
            // session.Track is read directly, so a null session throws NullReferenceException
            // here.
            int rc = m_record.SuspendRec(session.Track);
            if (rc != 0)
            {
                Log("RecordPause Failed {0}", Convert.ToString(rc, 16));
            }
            // The session becomes PAUSED even when SuspendRec returned an error.
            session.State = RecordState.PAUSED;
            Log("Recording Paused on Track {0}", session.Track);
        }

        /// <summary>
        /// Resume a recording that was put on hold
        /// </summary>
        /// <param name="session"></param>
        public void RecordResume(RecordingSession session)
        {
            Log("RecordResume");
            int rc = m_record.ResumeRec(session.Track);
            if (rc != 0)
            {
                Log("RecordResume Failed {0}", Convert.ToString(rc, 16));
            }
            else
            {
                Log("Recording Resumed on Track {0}", session.Track);
            }
            // The session becomes STARTED whether or not ResumeRec succeeded.
            session.State = RecordState.STARTED;
        }

        /// <summary>
        /// Stop the current recording
        /// </summary>
        /// <param name="session"></param>
        public void RecordStop(RecordingSession session)
        {
            // Stops the track, asks the recorder to write it to session.FileName, then blocks the
            // calling thread for up to about two seconds waiting for the reply.
            int rc = m_record.StopRec(session.Track);
            if (rc != 0)
            {
                Log("RecordStop Failed {0}", Convert.ToString(rc, 16));
            }
            Log("Recording Stopped on Track {0}", session.Track);
            // The wait allows 20 polls of 100 ms each. Any callback that clears
            // replyPending ends it early, including the license and message callbacks. The session
            // is marked Saved after the wait whether the file was made, failed or timed out.
            int retries = 20;
            FileInfo nfo = new FileInfo(session.FileName);
            // replyPending is set before MakeRecordFile is called, so a reply that arrives before
            // the loop starts is not lost; the loop then ends at once.
            replyPending = 1;
            // m_recFile records the requested file, which RecordOnFileMakedEvent checks before it
            // replaces m_recSess.
            m_recFile = session.FileName;
            rc = m_record.MakeRecordFile(session.Track, nfo.DirectoryName, nfo.Name);
            if (rc != 0)
            {
                Log("MakeRecordFile Failed {0}", Convert.ToString(rc, 16));
            }
            // With no reply, retries is tested at 20, 19, … 1, giving 20 sleeps, then the test at
            // 0 fails and leaves retries at -1, about 2000 ms in all.
            while ((replyPending > 0) && (retries-- > 0))
            {
                Thread.Sleep(100);
            }
            // If the file-made callback ran, m_recSess already refers to a new session for the
            // saved file, so CLOSED is set on the caller's object and not on that field.
            session.State = RecordState.CLOSED;
        }

        private void RecordOnLicenseActivateEvent(int result)
        {
            replyPending = 0;
            // A result of 0 marks audio unavailable, and any other value marks it available.
            m_recordOK = (result) == 0 ? false : true;
            Log(string.Format("RecordOnLicenseActivateEvent {0}, rc = {1}", m_recordOK, Convert.ToString(result, 16)));
        }

        private void RecordOnLicenseDeActivateEvent(int result)
        {
            replyPending = 0;
            // Deactivation disables audio whatever the result.
            m_recordOK = false;
            Log(string.Format("RecordOnLicenseDeActivateEvent {0}", Convert.ToString(result, 16)));
        }

        private void RecordOnMessageEvent(int result)
        {
            // Clears replyPending, then on a 0 result stops either the greeting or the file
            // playback according to m_greetActive.
            replyPending = 0;
            Log(string.Format("RecordOnMessageEvent {0}", Convert.ToString(result, 16)));
            // Stop any greeting activity here
            if (0 == result)
            {
                if (m_greetActive)
                    m_record.StopAnswerMessage();
                else
                    m_record.StopRecordFile();
            }
            // Notify anyone that the event occurred
            if (m_playbackComplete != null)
            {
                // The handler and the queued event both get false for result 0 and true for any
                // non-zero result.
                m_playbackComplete(result == 0 ? false : true);
            }
            else
                QueueEvent(
                new DevEventArgs(this, DevEventType.PlaybackComplete, new AudioEventArgs(DevEventType.PlaybackComplete, new AudioEventData((result == 0 ? false : true), 0, null))));
        }

        private void RecordOnFileMakedEvent(int result, int track, string fileName)
        {
            Log(string.Format("RecordOnFileMakedEvent {0}", Convert.ToString(result, 16)));
            // When result is 0 and a file was requested, the current session becomes a fresh
            // RecordingSession for the file name the recorder reports.
            if ((0 == result) && !string.IsNullOrEmpty(m_recFile))
            {
                m_recSess = new RecordingSession(fileName);
            }
            // replyPending is cleared only after m_recSess has been replaced, so a waiting
            // RecordStop sees the updated session when it resumes.
            replyPending = 0;
            if (m_recordSaved != null)
            {
                // Here result 0 maps to true, the opposite of the mapping in RecordOnMessageEvent.
                m_recordSaved(new AudioEventData(result == 0 ? true : false, track, fileName));
            }
            else
                QueueEvent(
                new DevEventArgs(this, DevEventType.RecordingSaved, new AudioEventArgs(DevEventType.RecordingSaved, new AudioEventData((result == 0 ? true : false), track, fileName))));
        }

        #endregion

        #region IDataConference Members

        /// <summary>
        /// Set the event listener for Data Conference Events
        /// </summary>
        public IDataConfEvent DataConferenceListener
        {
            set { m_dcEvent = value; }
            get { return m_dcEvent; }
        }

        /// <summary>
        /// Returns true if Data Conference is available
        /// </summary>
        public bool IsConfAvailable
        {
            get
            {
                // Needs both a created m_dataConf and the m_dcOK flag; DataConfRestart clears
                // m_dcOK before it calls InitDataConf.
                return m_dcOK && m_dataConf != null;
            }
        }

        /// <summary>
        /// InitiateConference:  Send a conference invite
        /// </summary>
        /// <param name="requests">An array of the members to invite</param>
        /// <returns></returns>
        public int OpenConference(string[] requestExt, string[] requestIp)
        {
            // -1 is returned when the conference is unavailable or any step throws, for example
            // when requestExt is null; otherwise the result is Open's code or the noFlash code.
            int rc = -1;
            try
            {
                if ((m_dataConf != null) && m_dcOK)
                {
                    // requestExt sets the member count, and requestIp is passed unchanged, so
                    // callers keep the two arrays the same length. Every member gets the same
                    // local host myIP, port 6000, timeout 6000 and mode 1.
                    string[] hosts = new string[requestExt.Length];
                    int[] ports = new int[requestExt.Length];
                    int[] timeouts = new int[requestExt.Length];
                    int[] modes = new int[requestExt.Length];
                    for (int i = 0; i < hosts.Length; ++i)
                    {
                        hosts[i] = myIP;
                        ports[i] = 6000;
                        timeouts[i] = 6000;
                        modes[i] = 1;
                    }
                    // When noFlash is set, Open is not called and the fixed code 264209 is
                    // returned.
                    if (noFlash)
                    {
                        rc = 264209;
                    }
                    else
                    {
                        rc = m_dataConf.Open(hosts, ports, requestExt, requestIp, timeouts, modes, 0, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("OpenConference Error: {0}", ex.Message);
            }
            return rc;
        }

        /// <summary>
        /// ReplyToInvite:  Accept/Reject a conference invite
        /// </summary>
        /// <param name="confId">The conference that the invitation is for</param>
        /// <param name="accept">True to accept, False to reject</param>
        /// <returns></returns>
        public int ReplyToInvite(string confId, bool accept)
        {
            int rc = -1;
            // Accepting sends mode 1 and rejecting sends mode 0; -1 comes back when the conference
            // is unavailable.
            int mode = 0; // reject
            try
            {
                if (accept)
                    mode = 1;  // accept
                if ((m_dataConf != null) && m_dcOK)
                {
                    rc = m_dataConf.ReplyToInvite(confId, mode);
                }
            }
            catch (Exception ex)
            {
                Log("ReplyToInvite Error: {0}", ex.Message);
            }
            return rc;
        }

        /// <summary>
        /// AddConferenceMember:  Add a new member to an existing conference
        /// </summary>
        /// <param name="request">The item to add to our conference</param>
        /// <returns></returns>
        /// 
        public int AddConferenceMember(string[] requestExt, string[] requestIp)
        {
            int rc = -1;
            try
            {
                if ((m_dataConf != null) && m_dcOK)
                {
                    // Uses the same per-member host, port and mode as OpenConference but no
                    // timeouts; the ports array is passed in two argument positions.
                    string[] hosts = new string[requestExt.Length];
                    int[] ports = new int[requestExt.Length];
                    int[] modes = new int[requestExt.Length];
                    for (int i = 0; i < hosts.Length; ++i)
                    {
                        hosts[i] = myIP;
                        ports[i] = 6000;
                        modes[i] = 1;
                    }
                    rc = m_dataConf.AddMember(hosts, ports, requestExt, requestIp, ports, modes);
                }
            }
            catch (Exception ex)
            {
                Log("AddConferenceMember Error: {0}", ex.Message);
            }
            return rc;
        }

        /// <summary>
        /// CloseConference:  Tear down our conference
        /// </summary>
        /// <returns></returns>
        public int CloseConference()
        {
            int rc = -1;
            try
            {
                if ((m_dataConf != null) && m_dcOK)
                {
                    // DataConfRestart calls this when m_dcOwner is set and calls LeaveConference
                    // otherwise.
                    rc = m_dataConf.Close();
                }
            }
            catch (Exception ex)
            {
                Log("CloseConference Error: {0}", ex.Message);
            }
            return rc;
        }

        /// <summary>
        /// LeaveConference:  Leave the conference without closing it.
        /// </summary>
        /// <returns></returns>
        public int LeaveConference()
        {
            int rc = -1;
            try
            {
                if ((m_dataConf != null) && m_dcOK)
                {
                    rc = m_dataConf.Leave();
                }
            }
            catch (Exception ex)
            {
                Log("LeaveConference Error: {0}", ex.Message);
            }
            return rc;
        }

        /// <summary>
        /// GetMemberList:  Request list of members from the device.
        /// The NotifyDone() callback will be called when list
        /// is completed.
        /// </summary>
        /// <returns></returns>
        public int GetMemberList()
        {
            int rc = -1;
            try
            {
                if ((m_dataConf != null) && m_dcOK)
                {
                    // The returned code only reports whether the request was accepted; the list
                    // itself arrives through the listener callback.
                    rc = m_dataConf.GetMemberList();
                }
            }
            catch (Exception ex)
            {
                Log("GetMemberList Error: {0}", ex.Message);
            }
            return rc;
        }

        /// <summary>
        /// Get/Set the the user identification for this device.
        /// An empty name will prevent this device from participating 
        /// in Conferences by identifying itself to other conferees.
        /// </summary>
        public string MyConferenceUserName
        {
            get
            {
                // Returns an empty string when the conference is unavailable or the call throws;
                // on a non-zero code, ret holds whatever GetMyUserName wrote.
                string ret = string.Empty;
                int rc = 0;
                try
                {
                    if ((m_dataConf != null) && m_dcOK)
                    {
                        rc = m_dataConf.GetMyUserName(out ret);
                        if (rc != 0)
                        {
                            Log("Get MyConferenceUserName Failed: 0x{0}", Convert.ToString(rc, 16));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("Get MyConferenceUserName Error: {0}", ex.Message);
                }
                return ret;
            }
            set
            {
                int rc = 0;
                try
                {
                    // Without an available conference the name is not sent, and only a log line
                    // records it.
                    if ((m_dataConf != null) && m_dcOK)
                    {
                        rc = m_dataConf.SetMyUserName(value);
                        if (rc != 0)
                        {
                            Log("Set MyConferenceUserName Failed: 0x{0}", Convert.ToString(rc, 16));
                        }
                        else
                        {
                            Log("Set MyConferenceUserName to {0}", value);
                        }
                    }
                    else
                    {
                        Log("Set MyConferenceUserName:  Unable to set user name");
                    }
                }
                catch (Exception ex)
                {
                    Log("Set MyConferenceUserName Error: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Ends the current conference, waits up to five seconds (50 polls of 100 ms) for
        /// m_dcActive to clear, then shuts m_dataConf down and re-initializes it after a 500 ms
        /// pause.
        /// </summary>
        private void DataConfRestart(object state)
        {
            try
            {
                if (m_dcOwner)
                {
                    Log("CygnusDevice.DataConfRestart:  Close current conference");
                    CloseConference();
                }
                else if (m_dcActive)
                {
                    Log("CygnusDevice.DataConfRestart:  Leave current conference");
                    LeaveConference();
                }
                int retries = 0;
                // m_dcActive is cleared by code outside this method; if it stays true, the restart
                // still goes ahead after the 50th poll.
                while (retries < 50 && m_dcActive)
                {
                    retries++;
                    if (m_dcActive) Thread.Sleep(100);
                }
                Log("CygnusDevice.DataConfRestart:  Shutdown");
                // If m_dataConf is null, the exception is logged by the catch below and
                // InitDataConf is not reached.
                m_dataConf.Shutdown(0);
                // m_dcOK is cleared before the pause, so during it the conference methods return
                // -1.
                m_dcOK = false;
                Thread.Sleep(500);
                InitDataConf();
            }
            catch (Exception ex)
            {
                Log("CygnusDevice.DataConfRestart Error:  {0}", ex.Message);
            }
        }

        #endregion

        #region IAcdDevice Members

        public AcdButtons AcdCommands
        {
            get { return m_acdCommands; }
        }

        public bool AcdIsLoggedIn
        {
            // Every state other than Out counts as logged in, including OffDuty and WrapUp.
            get { return (m_acdState == AcdAgentStates.Out) ? false : true; }
        }

        public AcdAgentStates AcdState
        {
            get { return m_acdState; }
        }

        /// <summary>
        /// When an agent is already logged in, aic is non-empty and loginKey is positive, the AIC
        /// is entered by simulated key presses; otherwise LoginAcd is called with id and aic.
        /// </summary>
        public bool AcdLogin(string id, string aic)
        {
            bool rc = true;
            // replyPending is set on both paths; on the LoginAcd path the out argument then
            // overwrites it with the value the ACD object returns.
            replyPending = 1;
            Log("AcdLogin: {0}/{1}", id, aic);
            if ((!string.IsNullOrEmpty(aic)) && (AcdState != AcdAgentStates.Out) && loginKey > 0)
            {
                Log(string.Format("AcdLogin: Add AIC {0} to existing agent login", aic));
                List<ButtonIds> keyList = new List<ButtonIds>();
                for (int j = 0; j < aic.Length; ++j)
                {
                    // Each character's position in DIALPAD is cast to ButtonIds, so this relies on
                    // DIALPAD order matching those enum values; characters not found are dropped,
                    // so four characters with one unknown give three keys.
                    int keypad = DIALPAD.IndexOf(aic[j]);
                    if (keypad >= 0)
                    {
                        ButtonIds btn = (ButtonIds)keypad;
                        keyList.Add(btn);
                    }
                }
                // If no character maps to a key, nothing is pressed and the method still returns
                // true.
                if (keyList.Count > 0)
                {
                    Log("AcdLogin via button presses");
                    // loginKey counts from K3: loginKey 1 presses K3, and loginKey 3 presses the
                    // ButtonIds value two above K3.
                    ButtonIds func = (ButtonIds)((int)ButtonIds.K3 + (loginKey - 1));
                    KeyPress(func);
                    // The function key is followed by Dialpad0 and then the AIC keys in their
                    // original order.
                    KeyPress(ButtonIds.Dialpad0);
                    foreach(ButtonIds id1 in keyList)
                    {
                        KeyPress(id1);
                    }
                    rc = true;
                }
            }
            else
            {
                int result = m_cygAcd.LoginAcd(id, aic, out replyPending);
                if (result != 0)
                {
                    rc = false;
                    Log("AcdLogin Failed: " + Convert.ToString(result, 16));
                }
            }
            return rc;
        }

        public bool AcdLogout()
        {
            bool rc = true;
            replyPending = 1;
            Log("AcdLogout");
            // The out argument replaces the replyPending value set just above; the return is false
            // only when LogoutAcd reports a non-zero code.
            int result = m_cygAcd.LogoutAcd(out replyPending);
            if (result != 0)
            {
                rc = false;
                Log("AcdLogout Failed: " + Convert.ToString(result, 16));
            }
            return rc;
        }

        public bool AcdSetAgentState(AcdAgentStates state)
        {
            bool rc = true;
            replyPending = 1;
            // Any state other than OffDuty (2) and WrapUp (128) is sent as 4; the log shows the
            // value in hex, so WrapUp appears as 80.
            int stateVal = 4;
            if (state == AcdAgentStates.OffDuty)
            {
                stateVal = 2;
            }
            else if (state == AcdAgentStates.WrapUp)
            {
                stateVal = 128;
            }
            Log("AcdSetAgentState: {0}/{1}", state, Convert.ToString(stateVal, 16));
            int result = m_cygAcd.SetAcdStatus(stateVal, out replyPending);
            if (result != 0)
            {
                rc = false;
                Log("AcdSetAgentState Failed: " + Convert.ToString(result, 16));
            }
            return rc;
        }

        public bool AcdCallMonitor(string ext)
        {
            // Starts as false and becomes true only when AcdMonitor returns 0.
            bool rc = false;
            replyPending = 1;
            Log("AcdCallMonitor: {0}", ext);
            int result = m_cygAcd.AcdMonitor(ext, out replyPending);
            if (result != 0)
            {
                Log("AcdCallMonitor Failed: " + Convert.ToString(result, 16));
            }
            else
            {
                rc = true;
            }
            return rc;
        }

        public bool AcdEmergencyCall(AcdEmergencyModes mode, string info)
        {
            bool rc = false;
            replyPending = 1;
            // terminateEmergency maps to 1, silentMonitor to 3, silentCoach to 6, and any other
            // mode to 0.
            int modeVal = 0;
            if (mode == AcdEmergencyModes.terminateEmergency)
            {
                modeVal = 1;
            }
            else if (mode == AcdEmergencyModes.silentMonitor)
            {
                modeVal = 3;
            }
            else if (mode == AcdEmergencyModes.silentCoach)
            {
                modeVal = 6;
            }
            Log("AcdEmergencyCall: {0}/{1}", mode, modeVal);
            int result = m_cygAcd.AcdEmergencyCall(modeVal, info, out replyPending);
            if (result != 0)
            {
                Log("AcdSetAgentState Failed: " + Convert.ToString(result, 16));
            }
            else
            {
                rc = true;
            }
            return rc;
        }

        #endregion
        #region IVoiceMail Members

        /// <summary>
        /// Backing field for OnVmPlayFinished, called by FireVmPlayFinished.
        /// </summary>
        private VmVoidEvent m_vmPlayFinished;
        public event VmVoidEvent OnVmPlayFinished
        {
            add { m_vmPlayFinished += value; }
            remove { m_vmPlayFinished -= value; }
        }
        #endregion
    }
}
