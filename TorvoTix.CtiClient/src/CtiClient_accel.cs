/*
 * Builds the client's table of accelerator keys and turns user actions into requests on the
 * telephony device m_device. LoadAccelerators fills accelKeys in a fixed order, leaving out many
 * features unless m_currentPbx sorts below PbxType.Generic, and HotkeyAvailable searches that
 * array. ProcessEntryClick and ProcessDestination run on the UI thread, and ProcessDestination
 * re-posts itself there if needed. Both hand the real work to ThreadPool callbacks such as
 * ProcessDial, ProcessTransfer and ProcessPark, which call m_device and most often end the
 * destination mode through DisableDestination. They share the fields destState, actCall,
 * unheldCall, redirCall, parkingCall and the input panels, and each worker catches and logs its
 * own exceptions.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data;
using System.IO;
using TorvoTix.Controls;
using TorvoTix.UdpEvent;
using System.Xml.XPath;
using WaveLib;
using System.Threading;

using ElriNia;
using CtiClientCommon;
using VelraLin;

namespace TorvoTix.CtiClient
{
    public partial class CtiClient : MarshalByRefObject, ICtiClient
    {

        /// <summary>
        /// Rebuilds accelKeys from scratch on each call, so the order entries are added here is the
        /// order of the array. Entries gated on m_currentPbx &lt; PbxType.Generic exist only for
        /// PBX types that sort before Generic in the enum. Entries with Keys.None have no hotkey
        /// but still take a slot. This must run before HotkeyAvailable, which reads accelKeys
        /// without a null check.
        /// </summary>
        internal virtual void LoadAccelerators()
        {
            // An ArrayList is used because the final count depends on the PBX type and on the
            // AllowCustomWindow, HasXLMeeting and AllowDataConference flags; it is copied into the
            // typed array at the end.
            ArrayList keys = new ArrayList();
            AcceleratorKey temp = new AcceleratorKey(Keys.F5, GetString("Dial"), Accelerators.Dial);
            temp.Enabled = true;
            keys.Add(temp);
            // For example, when m_currentPbx is Generic or sorts after it, this block is skipped
            // along with every later block gated the same way, so PhoneImage, Message, Record,
            // Night, VoiceOver, CustomMessage, Video and the others are absent and the array is
            // shorter.
            if (m_currentPbx < ElriNia.PbxType.Generic)
            {
                temp = new AcceleratorKey(Keys.None, GetString("TogglePhoneImage"), Accelerators.PhoneImage);
                temp.Enabled = true;
                keys.Add(temp);
            }
            temp = new AcceleratorKey(Keys.F1, GetString("Answer"), Accelerators.Answer);
            temp.Enabled = true;
            keys.Add(temp);
            temp = new AcceleratorKey(Keys.F2, GetString("Hold"), Accelerators.Hold);
            temp.Enabled = true;
            keys.Add(temp);
            // Transfer and Conference take their labels from the TRANSFER_MRU_TAG and CONF_MRU_TAG
            // constants rather than from literal resource names.
            temp = new AcceleratorKey(Keys.F3, GetString(TRANSFER_MRU_TAG), Accelerators.Transfer);
            temp.Enabled = true;
            keys.Add(temp);
            temp = new AcceleratorKey(Keys.F4, GetString("HangUp"), Accelerators.Drop);
            temp.Enabled = true;
            keys.Add(temp);
            temp = new AcceleratorKey(Keys.F6, GetString(CONF_MRU_TAG), Accelerators.Conference);
            temp.Enabled = true;
            keys.Add(temp);
            if (m_currentPbx < ElriNia.PbxType.Generic)
            {
                temp = new AcceleratorKey(Keys.F7, GetString("QuickMsg"), Accelerators.Message);
                temp.Enabled = true;
                keys.Add(temp);
                temp = new AcceleratorKey(Keys.F8, GetString("Record"), Accelerators.Record);
                temp.Enabled = true;
                keys.Add(temp);
            }

            temp.Enabled = true;

            temp = new AcceleratorKey(Keys.F9, GetString("Page"), Accelerators.Page);
            temp.Enabled = true;
            keys.Add(temp);
            temp = new AcceleratorKey(Keys.F10, GetString("ParkCall"), Accelerators.Park);
            temp.Enabled = true;
            keys.Add(temp);
            temp = new AcceleratorKey(Keys.F11, GetString("UnparkCall"), Accelerators.Unpark);
            temp.Enabled = true;
            keys.Add(temp);
            if (m_currentPbx < ElriNia.PbxType.Generic)
            {
                temp = new AcceleratorKey(Keys.F12, GetString("NightMode"), Accelerators.Night);
                temp.Enabled = true;
                keys.Add(temp);
            }

            // Modifier keys are OR-ed into the Keys value, so F3 | Alt is a distinct value from
            // plain F3 (Transfer) when HotkeyAvailable compares keys.
            temp = new AcceleratorKey(Keys.F3 | Keys.Alt, GetString("BargeIn"), Accelerators.Barge);
            temp.Enabled = true;
            keys.Add(temp);

            temp = new AcceleratorKey(Keys.F11 | Keys.Alt, GetString("DirectedCallPickup"), Accelerators.Pickup);
            temp.Enabled = true;
            keys.Add(temp);
            temp = new AcceleratorKey(Keys.F12 | Keys.Alt, GetString("GroupPickup"), Accelerators.GroupPickup);
            temp.Enabled = true;
            keys.Add(temp);
            
            temp = new AcceleratorKey(Keys.F8 | Keys.Alt, GetString("LastNumberRedial"), Accelerators.LastNumberRedial);
            temp.Enabled = true;
            keys.Add(temp);

            if (m_currentPbx < ElriNia.PbxType.Generic)
            {
                temp = new AcceleratorKey(Keys.F5 | Keys.Alt, GetString("VoiceOver"), Accelerators.VoiceOver);
                temp.Enabled = true;
                keys.Add(temp);
                temp = new AcceleratorKey(Keys.None, GetString("SwitchVoiceSignaling"), Accelerators.SwitchVoiceSignaling);
                temp.Enabled = true;
                keys.Add(temp);
            }

            temp = new AcceleratorKey(Keys.F9 | Keys.Alt, GetString("CallRedirect"), Accelerators.Redirect);
            temp.Enabled = true;
            keys.Add(temp);

            temp = new AcceleratorKey(Keys.F7 | Keys.Alt, GetString("ForwardCalls"), Accelerators.Forward);
            temp.Enabled = true;
            keys.Add(temp);

            temp = new AcceleratorKey(Keys.F10 | Keys.Alt, GetString(VMAIL), Accelerators.VoiceMail);
            temp.Enabled = true;
            keys.Add(temp);

            temp = new AcceleratorKey(Keys.F1 | Keys.Alt, GetString("DoNotDisturb"), Accelerators.DND);
            temp.Enabled = true;
            keys.Add(temp);

            if (m_currentPbx < ElriNia.PbxType.Generic)
            {
                temp = new AcceleratorKey(Keys.F2 | Keys.Alt, GetString("CustomMessage"), Accelerators.CustomMessage);
                temp.Enabled = true;
                keys.Add(temp);

                temp = new AcceleratorKey(Keys.F4 | Keys.Alt, GetString("BackgroundMusic"), Accelerators.BackgroundMusic);
                temp.Enabled = true;
                keys.Add(temp);

                temp = new AcceleratorKey(Keys.F6 | Keys.Alt, GetString("CallbackRequest"), Accelerators.CallbackRequest);
                temp.Enabled = true;
                keys.Add(temp);

                // Control-modified keys form a third set beside the plain and Alt-modified
                // function keys; F7 | Control is a different value from F7 | Alt (Forward).
                temp = new AcceleratorKey(Keys.F7 | Keys.Control, GetString("AutoCallback"), Accelerators.AutoCallback);
                temp.Enabled = true;
                keys.Add(temp);

                temp = new AcceleratorKey(Keys.None, GetString("AutoRedial"), Accelerators.AutoRedial);
                temp.Enabled = true;
                keys.Add(temp);
            }

            // Group pickup of another group gets its hotkey on every PBX type, unlike the gated
            // entries around it.
            temp = new AcceleratorKey(Keys.F8 | Keys.Control, GetString("PickupOtherGroup"), Accelerators.GroupPickupOther);
            temp.Enabled = true;
            keys.Add(temp);

            if (m_currentPbx < ElriNia.PbxType.Generic)
            {
                temp = new AcceleratorKey(Keys.F9 | Keys.Control, GetString("AddNote"), Accelerators.Note);
                temp.Enabled = true;
                keys.Add(temp);

                temp = new AcceleratorKey(Keys.F6 | Keys.Alt, GetString("PhoneMessage"), Accelerators.PhoneMsg);
                temp.Enabled = true;
                keys.Add(temp);

                temp = new AcceleratorKey(Keys.None, GetString("Video"), Accelerators.Video);
                temp.Enabled = true;
                keys.Add(temp);

                temp = new AcceleratorKey(Keys.None, GetString("Whiteboard"), Accelerators.Whiteboard);
                temp.Enabled = true;
                keys.Add(temp);

                temp = new AcceleratorKey(Keys.None, GetString("Share"), Accelerators.Sharing);
                temp.Enabled = true;
                keys.Add(temp);

                temp = new AcceleratorKey(Keys.None, GetString("Chat"), Accelerators.Chat);
                temp.Enabled = true;
                keys.Add(temp);

                temp = new AcceleratorKey(Keys.None, GetString("FTP"), Accelerators.FTP);
                temp.Enabled = true;
                keys.Add(temp);
                temp = new AcceleratorKey(Keys.None, GetString("SwitchLogin"), Accelerators.SwitchLogin);
                temp.Enabled = true;
                keys.Add(temp);
            }

            // The headset entry is added unconditionally with Keys.None, so after any load at
            // least one entry holds Keys.None.
            temp = new AcceleratorKey(Keys.None, GetString("AutoHeadHand"), Accelerators.Headset);
            temp.Enabled = true;
            keys.Add(temp);

            // The custom-window entry needs both the AllowCustomWindow flag and a PBX type below
            // Generic.
            if (AllowCustomWindow && (m_currentPbx < ElriNia.PbxType.Generic))
            {
                temp = new AcceleratorKey(Keys.None, GetString("ToggleCustomWindow"), Accelerators.CustomWindow);
                temp.Enabled = true;
                keys.Add(temp);
            }

            // Besides adding the menu entry, this creates m_xlLink pointing at XLMeeting.url in
            // the application's startup folder; the else branch sets it to null so a link made by
            // an earlier call does not survive a reload where the condition no longer holds.
            if (HasXLMeeting && (m_currentPbx < ElriNia.PbxType.Generic))
            {
                temp = new AcceleratorKey(Keys.None, GetString("XL_Meeting"), Accelerators.XLMeeting);
                temp.Enabled = true;
                keys.Add(temp);
                m_xlLink = new AppLink();
                m_xlLink.Path = Path.Combine(Application.StartupPath, "XLMeeting.url");
                m_xlLink.Name = Constants.Strings.GetString("XL_Meeting");
            }
            else
                m_xlLink = null;

            if (AllowDataConference && (m_currentPbx < ElriNia.PbxType.Generic))
            {
                temp = new AcceleratorKey(Keys.None, GetString("DataConference"), Accelerators.DataConference);
                temp.Enabled = true;
                keys.Add(temp);
            }

            if (m_currentPbx < ElriNia.PbxType.Generic)
            {
                // Instant Messaging
                temp = new AcceleratorKey(Keys.None, GetString("Instant_Message"), Accelerators.IM);
                temp.Enabled = true;
                keys.Add(temp);
            }

            // Replaces the accelKeys reference with a new array sized to the collected count, so
            // readers see either the old table or the finished new one.
            accelKeys = new AcceleratorKey[keys.Count];
            
            for (int i = 0; i < accelKeys.Length; ++i)
            {
                temp = (AcceleratorKey) keys[i];
                accelKeys[i] = temp;
            }
        }

        /// <summary>
        /// Linear scan comparing the full Keys value, modifiers included: after LoadAccelerators,
        /// Keys.F3 is taken by Transfer while Keys.F3 | Keys.Shift is reported free. Because the
        /// headset entry always uses Keys.None, asking about Keys.None returns false.
        /// </summary>
        public bool HotkeyAvailable (Keys key)
        {
            bool available = true;
            for (int i=0; i<accelKeys.Length; ++i)
            {
                if (accelKeys[i].Key == key)
                {
                    available = false;
                    break;
                }
            }
            return available;
        }

        // look for the oldest offering call
        public CallDescriptor FindOfferingCall()
        {
            // Keeps the Offering call with the smallest CreateTime. With offering calls created at
            // times 5 then 3, the second replaces the first and is returned. Equal times keep the
            // earlier list entry because the comparison is strict. Returns null when no call is
            // offering.
            CallDescriptor call;
            CallDescriptor offering = null;

            for (int i=0; i<m_calls.Count; ++i)
            {
                call = m_calls[i];
                if (call.State == CallStates.Offering)
                {
                    if (offering == null)
                        offering = call;
                    else if (offering.CreateTime > call.CreateTime)
                        offering = call;
                }
            }

            return offering;
        }


        /// <summary>
        /// Handles a click on a call-table row. It does nothing while a destination mode is active
        /// or when the entry holds no call. The work itself is queued to the thread pool so the UI
        /// thread is not held by device calls. The wait cursor is restored after the try/catch, so
        /// it is reset even when an exception is swallowed.
        /// </summary>
        public void ProcessEntryClick(CallTableEntry entry)
        {
            mainForm.Cursor = Cursors.WaitCursor;
            try
            {
                if (entry != null && (!DestinationActive) && entry.IsCall)
                {
                    CallStates state;
                    CallDescriptor call;
                    call = entry.FirstCall;
                    // A child call is not acted on directly: the loop starts at index 1 and takes
                    // the first non-child call in the entry. If every call is a child, FirstCall
                    // stays selected.
                    if (call.IsChildCall)
                    {
                        CallDescriptor parent;
                        parent = null;
                        for (int i=1; i<entry.CallCount; ++i)
                        {
                            parent = entry.getCallAt(i);
                            if (!parent.IsChildCall)
                            {
                                call = parent;
                                break;
                            }
                        }
                    }
                    state = call.State;
                    if (state == CallStates.Offering)
                    {
                        // stop recording active call - switch out of record mode
                        CallDescriptor temp;
                        // The active call's recording is paused and the call is set to manual
                        // recording before a new call is answered; ProcessAnswer repeats this for
                        // actCall on the worker thread.
                        temp = this.actCall;
                        if (temp != null && temp.State == CallStates.Connected)
                        {
                            CallTableEntry tempEntry = FindEntry(temp);
                            ChangeRecording(tempEntry, true);
                        }		
                        // disable TransferState
                        if (destState != DestinationStates.NoDest)
                            DisableDestination();
                        ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessAnswer), call);
                    }
                    else if (state == CallStates.OnHold || state == CallStates.OnHold)
                    {
                        // Only one unhold may be outstanding. While unheldCall is set, the click
                        // is just logged; UnholdCall checks the same field again.
                        if (unheldCall == null)
                        {
                            ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessUnhold), call);
                        }
                        else
                            Log("Cannot Unhold with unhold pending of " + unheldCall.ToString());

                    }
                    else if ((state == CallStates.OnHoldPendTransfer || state == CallStates.OnHoldPendConf) && destState == DestinationStates.NoDest)
                        ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessUnhold), call);
                    else
                        Log("Left Click with Call State " + state.ToString() + " for call " + call.ToString());
                }
            }
            catch
            {
            }
            mainForm.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Applies the text submitted in the current destination mode (destState). When start is
        /// false, only the Transfer, Conference and Dial/NoDest/Blind cases do anything, and they
        /// only copy the text into their panel. When start is true, the matching worker is queued
        /// on the thread pool.
        /// </summary>
        private void ProcessDestination(String dest, bool start)
        {
            if (mainForm != null)
            {
                // Called off the UI thread, it re-posts itself with the same arguments through
                // BeginInvoke and returns at once, so the panel updates below always run on the
                // form's thread.
                if (mainForm.InvokeRequired)
                {
                    ProcessDelegate temp = new ProcessDelegate(this.ProcessDestination);
                    mainForm.BeginInvoke(temp, new object[] { dest, start });
                    return;
                }
            }

            Log(String.Format("CtiClient.ProcessDestination {0}  with target {1}", destState, dest));

            // An empty destination is accepted only for GroupPickup, Pickup, Park and Night, which
            // can act without a typed target. For example, Transfer with "" is logged and ignored,
            // while Park with "" reaches ProcessPark.
            if (String.IsNullOrEmpty(dest) && (destState != DestinationStates.GroupPickup)
                && (destState != DestinationStates.Pickup)
                && (destState != DestinationStates.Park)
                && (destState != DestinationStates.Night))
            {
                Log("Ignore ProcessDestination with Destination " + dest);
                return;
            }

            switch (destState)
            {
                case DestinationStates.Transfer:
                    // The panel text is set synchronously before the worker is queued, so the
                    // panel shows the destination even when start is false.
                    transferPanel.Destination = dest;
                    if (start)
                        ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessTransfer), dest);
                    break;
                case DestinationStates.Conference:
                    confPanel.Destination = dest;
                    if (start)
                        ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessConference), dest);
                    break;
                case DestinationStates.Park:
                    if (start)
                        ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessPark), dest);
                    break;
                case DestinationStates.Unpark:
                    if (start)
                        ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessUnpark), unparkPanel.Destination);
                    break;
                case DestinationStates.Dial:
                // Dial, NoDest and Blind all route to ProcessDial, so a submission with no
                // destination mode open is treated as a dial.
                case DestinationStates.NoDest:
                case DestinationStates.Blind:
                    dialPanel.Destination = dest;
                    if (start)
                        ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessDial), dest);
                    break;
                case DestinationStates.Page:
                    if (start)
                        ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessPage), pagePanel.Destination);
                    break;
                case DestinationStates.Forward:
                    if (start)
                        ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessForward), dest);
                    break;
                case DestinationStates.Dnd:
                    if (start)
                        ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessDnd), dest);
                    break;
                case DestinationStates.Pickup:
                case DestinationStates.GroupPickup:
                    if (start)
                        ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessPickup), dest);
                    break;
                case DestinationStates.Barge:
                    if (start)
                        ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessBargeIn), dest);
                    break;
                case DestinationStates.CustMsg:
                    if (start)
                        ThreadPool.QueueUserWorkItem(new WaitCallback(HandleCustomMessage), dest);
                    break;
                case DestinationStates.Redirect:
                    if (start)
                        ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessRedirect), dest);
                    break;
                case DestinationStates.Night:
                    if (start)
                        ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessNight), dest);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs on a pool thread. It closes the destination mode first, then dials only when no
        /// call is offering and m_curMask has the Dial feature bit, setting m_dialing after the
        /// request. When the dial is refused, the error box is shown only if callGen is null.
        /// </summary>
        internal void ProcessDial(object state)
        {
            try
            {
                string text = state.ToString();
                text = text.Trim();
                DisableDestination(); 
                if ((FindOfferingCall() == null) && ((m_curMask & TelephonyFeatures.Dial) != 0))
                {
                    m_device.dial(text);
                    m_dialing = true;
                }
                else if (callGen == null)
                    MessageBox.Show(mainForm, GetString("CtiClient_MsgBox4"), GetString("Dial_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception e)
            {
                Log("ProcessDial Error: " + e.Message);
            }
        }

        /// <summary>
        /// Targets redirCall when one was set beforehand, otherwise the oldest offering call.
        /// redirCall is cleared after either outcome so the next redirect starts fresh.
        /// DisableDestination sits after the try/catch, so the mode closes even on failure.
        /// </summary>
        internal void ProcessRedirect(object state)
        {
            try
            {
                string text = state.ToString();
                text = text.Trim();
                if (redirCall == null)
                    redirCall = FindOfferingCall();
                if (redirCall != null)
                {
                    Log("ProcessRedirect for call " + redirCall);
                    m_device.Redirect(redirCall.Handle, text);
                }
                else
                    Log("ProcessRedirect:  Unable to find call to redirect");
                redirCall = null;
            }
            catch (Exception e)
            {
                Log("ProcessRedirect Error: " + e.Message);
            }
            DisableDestination();
        }

        internal void ProcessNight(object state)
        {
            try
            {
                string text = state.ToString();
                // The Day value is replaced at once by the mode chosen in nightPanel.
                NightServiceModes mode = NightServiceModes.Day;
                mode = nightPanel.NightMode;
                text = text.Trim();
                // Night service is refused while any call is offering; DisableDestination still
                // runs after the try/catch either way.
                if (FindOfferingCall() == null)
                {
                    m_device.SetNightService(text, mode);
                }
                else
                    MessageBox.Show(mainForm, GetString("CtiClient_MsgBox5"), GetString("Dial_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception e)
            {
                Log("ProcessNight Error: " + e.Message);
            }
            DisableDestination();
        }

        /// <summary>
        /// Transfer takes two submissions. While the device has no consult call, the first sets up
        /// a consult call to text and leaves the destination mode open. The next submission
        /// completes the transfer and closes the mode. An exception closes the mode at either step.
        /// </summary>
        internal void ProcessTransfer(object state)
        {
            try
            {
                string text = state.ToString();
                if (m_device.ConsultCall == null)
                {
                    consultCall = m_device.setupTransfer(text);
                }
                else
                {
                    m_device.completeTransfer();
                    DisableDestination();
                }
            }
            catch (Exception e)
            {
                Log("ProcessTransfer Error: " + e.Message);
                DisableDestination();
            }
        }
        /// <summary>
        /// With a consult call present, it is joined to the conference and the mode closes.
        /// Otherwise the text starts a new conference, or extends the existing one, and the mode
        /// stays open so the next submission can add that consult call.
        /// </summary>
        internal void ProcessConference(object state)
        {

            try
            {
                string text = state.ToString();
                if (m_device.ConsultCall != null)
                {
                    m_device.addToConference();
                    DisableDestination();
                }
                else
                {
                    if (m_device.ConferenceCall == null)
                        m_device.setupConference(text);
                    else
                        m_device.extendConference(text);
                }
            }
            catch (Exception e)
            {
                Log("ProcessConference Error: " + e.Message);
                DisableDestination();
            }
        }
        /// <summary>
        /// When the entry's session is STARTED, it pauses it if pause is true, switches the entry
        /// to manual recording and clears the recording flag. With pause false, the mode still
        /// becomes manual but the session is not paused. Separately, curSession is cleared whenever
        /// it is this session, started or not. Errors are logged with their stack trace.
        /// </summary>
        internal void ChangeRecording(CallTableEntry temp, bool pause)
        {
            if (temp != null)
            {
                if (temp.Session != null)
                {
                    try
                    {
                        RecordingSession session;
                        session = temp.Session;
                        if (session.State == RecordState.STARTED)
                        {
                            if (pause)
                                PauseRecording(session);
                            temp.RecordingMode = RecordMode.MANUAL;
                            recording = false;
                        }
                        if (session.Equals(curSession))
                            curSession = null;
                    }
                    catch (Exception e)
                    {
                        LogUtil.Log("Pause Recording Error: " + e.Message);
                        LogUtil.Log(e.StackTrace);
                    }
                }
            }
        }

        /// <summary>
        /// Pauses the active call's recording, then answers the given call by handle. With a null
        /// call it uses the device's parameterless answer().
        /// </summary>
        public void ProcessAnswer(object state)
        {
            try
            {
                CallDescriptor call = (CallDescriptor)state;
                if (actCall != null)
                {
                    CallTableEntry temp = FindEntry(actCall);
                    ChangeRecording(temp, true);
                }
                if (call != null)
                    m_device.answer(call.Handle);
                else
                    m_device.answer();
            }
            catch (Exception e)
            {
                Log("ProcessAnswer Error: " + e.Message);
            }
        }

        /// <summary>
        /// Holds by handle first, then pauses that call's recording. ProcessPage and UnholdCall
        /// call this directly, so it runs on their thread rather than being queued.
        /// </summary>
        public void ProcessHold(object state)
        {
            try
            {
                CallDescriptor call = (CallDescriptor)state;   
                m_device.hold(call.Handle);
                CallTableEntry temp = FindEntry(call);
                ChangeRecording(temp, true);
            }
            catch (Exception e)
            {
                Log("ProcessHold Error: " + e.Message);
            }
        }
        
        /// <summary>
        /// A pool-thread wrapper that casts the state to a call and defers to UnholdCall, which
        /// carries the pending-unhold guard.
        /// </summary>
        internal void ProcessUnhold(object state)
        {
            try
            {
                CallDescriptor call = (CallDescriptor)state;   
                Log(String.Format("ProcessUnhold of {0}", call));
                UnholdCall(call);
            }
            catch (Exception e)
            {
                Log("ProcessUnhold Error: " + e.Message);
            }
        }

        /// <summary>
        /// Requests a blind transfer to the given text. The destination mode is closed after the
        /// try/catch whether or not the request succeeded.
        /// </summary>
        internal void ProcessBlindTransfer(object state)
        {
            try
            {
                string text = state.ToString();   
                Log("ProcessBlindTransfer to " + text);
                m_device.blindTransfer(text);
            }
            catch (Exception e)
            {
                Log("ProcessBlindTransfer Error: " + e.Message);
            }
            DisableDestination();
        }

        /// <summary>
        /// Blank or whitespace text makes no device call and does not call DisableDestination.
        /// Otherwise the Combined default is replaced by the pagePanel mode, and paging proceeds
        /// only with no offering call. The active call is held before paging.
        /// </summary>
        internal void ProcessPage(object state)
        {
            try
            {
                string text = state.ToString();   
                PagingType type = PagingType.Combined;
                if ((text != null) && (text.Trim().Length > 0))
                {
                    text = text.Trim();
                    type = pagePanel.PagingMode;
                    if (FindOfferingCall() == null)
                    {
                        if (actCall != null)
                            ProcessHold(actCall);
                        Log(String.Format("ProcessPage: {0} Zone {1}", type, text));
                        m_device.page(type, text);
                        DisableDestination();
                    }
                    else
                    {
                        DisableDestination();
                        MessageBox.Show(mainForm, GetString("CtiClient_MsgBox5"), GetString("Page_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
            catch (Exception e)
            {
                Log("ProcessPage Error: " + e.Message);
                DisableDestination();
            }
        }

        /// <summary>
        /// Non-blank text is copied to unparkPanel.Destination so a later unpark is prefilled with
        /// the same location. parkingCall is updated only when there is an active call, so with
        /// none it keeps its earlier value, and the log line may name that older call. park is
        /// called even with empty text, which ProcessDestination allows for Park.
        /// </summary>
        public void ProcessPark(object state)
        {
            try
            {
                string text = state.ToString();
                
               
                if (text != null)
                {
                    text = text.Trim();
                    if (text.Length > 0)
                        unparkPanel.Destination = text;
                }

                if (actCall != null)
                    parkingCall = actCall;

                m_device.park(text);
                if (parkingCall != null)
                    Log(String.Format("CtiClient.ProcessPark: {0} at Orbit {1} with Dest = {2}", parkingCall, parkingCall.ParkLocation, text)); 
                DisableDestination();
            }
            catch (Exception e)
            {
                Log("ProcessPark Error: " + e.Message);
                DisableDestination();
            }
        }

        /// <summary>
        /// The text comes from unparkPanel.Destination. Blank text does nothing, and a non-blank
        /// one is sent only when CurrentMask has the Unpark feature bit. The mode is closed after
        /// the try/catch in every case.
        /// </summary>
        public void ProcessUnpark(object state)
        {
            try
            {
                string text = state.ToString();
                
                if ((text != null) && (text.Trim().Length > 0))
                {
                    text = text.Trim();
                    if ((CurrentMask & TelephonyFeatures.Unpark) != 0 )
                    {
                        m_device.unpark(text);
                    }
                    else
                        MessageBox.Show(mainForm, GetString("CtiClient_MsgBox6"), GetString("Unpark_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            catch (Exception e)
            {
                Log("ProcessUnpark Error: " + e.Message);
            }
            DisableDestination();
        }

        /// <summary>
        /// The state argument is ignored; the setting comes from dndPanel.DndMode, and the mode is
        /// closed before the device call.
        /// </summary>
        internal void ProcessDnd(object state)
        {
            DisableDestination();
            try
            {
                m_device.DoNotDisturb(dndPanel.DndMode);
            }
            catch (Exception e)
            {
                Log("ProcessDnd Error: " + e.Message);
            }
        }

        /// <summary>
        /// When the panel asks to disable forwarding, forwarding is cancelled for the panel's mode
        /// and the destination is not read. Otherwise forwarding is set only for a non-empty
        /// destination, so an empty one with forwarding enabled changes nothing.
        /// </summary>
        internal void ProcessForward(object state)
        {
            try
            {
                DisableDestination();
                string dest;
                ForwardModes mode = forwardPanel.Mode;
                if (this.forwardPanel.DisableForwarding)
                {
                    m_device.cancelForward(mode);
                }
                else
                {
                    dest = state.ToString();
                    if (dest.Length > 0)
                    {
                        m_device.setForward(dest, mode);
                    }
                }
            }
            catch (Exception e)
            {
                Log("ProcessForwardError: " + e.Message);
            }
        }

        /// <summary>
        /// The pickup feature comes from pickupPanel.CurrentCode and origin is the typed text,
        /// which may be empty for pickup. The call is skipped when m_device is null, and the mode
        /// is closed afterwards either way.
        /// </summary>
        internal void ProcessPickup(object state)
        {
            try
            {
                string origin = state.ToString();
                FeatureCode code = pickupPanel.CurrentCode;

                Log(String.Format("CtiClient.ProcessPickup {0} {1}", code.Feature, origin));
                if (m_device != null)
                {
                    m_device.pickup(code.Feature, origin);
                }

            }
            catch (Exception e)
            {
                Log("ProcessPickup Error: " + e.Message);
            }
            DisableDestination();
        }

        /// <summary>
        /// The trunk flag comes from bargePanel.IsTrunk. The mode is closed after the try/catch
        /// whether the barge succeeded or not.
        /// </summary>
        internal void ProcessBargeIn(object state)
        {
            try
            {
                string origin = state.ToString();
                bool isTrunk = bargePanel.IsTrunk;

                if (m_device != null)
                {
                    m_device.bargeIn(origin, isTrunk);
                }

            }
            catch (Exception e)
            {
                Log("ProcessBargeIn Error: " + e.Message);
            }
            DisableDestination();
        }

        /// <summary>
        /// Acts only with no destination mode open and at least one pickup code. It searches for
        /// GroupPickupSpecified when other is true and OwnGroupPickup otherwise, falling back to
        /// PickupCodes[0]. For example, with codes [X, OwnGroupPickup], other false picks
        /// OwnGroupPickup, while other true finds no match and uses X. The origin passed is always
        /// String.Empty, and the request runs on the caller's thread.
        /// </summary>
        public void GroupPickup(Boolean other)
        {

            try
            {
                if ((destState == DestinationStates.NoDest)
                    && (PickupCodes.Length > 0))
                {
                    FeatureCode code = PickupCodes[0];
                    for (int i = 0; i < PickupCodes.Length; ++i)
                    {
                        if (other)
                        {
                            if (PickupCodes[i].Feature == FeatureCodes.GroupPickupSpecified)
                            {
                                code = PickupCodes[i];
                                break;
                            }
                        }
                        else if (PickupCodes[i].Feature == FeatureCodes.OwnGroupPickup)
                        {
                            code = PickupCodes[i];
                            break;
                        }
                    }
                    m_device.pickup(code.Feature, String.Empty);
                }
            }
            catch (Exception e)
            {
                Log("GroupPickup Error: " + e.Message);
                Log(e.StackTrace);
            }
        }

        /// <summary>
        /// Refuses while another unhold is pending; this method only reads unheldCall. It closes
        /// any destination mode, then holds a connected active call before resuming the target, so
        /// the resumed call does not join a second connected call. Failures close the destination
        /// mode.
        /// </summary>
        public void UnholdCall(CallDescriptor call)
        {
            try
            {
                if (unheldCall != null)
                {
                    Log("Already unholding call " + unheldCall);
                    return;
                }
                if (destState != DestinationStates.NoDest)
                    DisableDestination();
                if (actCall != null && actCall.State == CallStates.Connected)
                    ProcessHold(actCall);
                Log("Provider.unhold called");
                m_device.unhold(call.Handle);
            }
            catch (Exception e)
            {
                Log("UnholdCall Error: " + e.Message);
                DisableDestination();
            }
        }

        /// <summary>
        /// Does nothing without a consult call. Otherwise it joins that call to the conference and
        /// leaves the destination mode, the same step ProcessConference takes on its second
        /// submission.
        /// </summary>
        internal void AddToConference()
        {
            try
            {
                if (m_device.ConsultCall != null)
                {
                    Log("Adding consult Call to Conference:  disableDestination");
                    m_device.addToConference();
                    DisableDestination();
                }
            }

            catch (Exception e)
            {
                Log("AddToConference Error: " + e.Message);
                DisableDestination();
            }
        }

        /// <summary>
        /// This and the handlers that follow act on m_device.CurrentCall and quietly do nothing
        /// when the device or the current call is null; errors are only logged.
        /// </summary>
        public void HandleCallbackRequest()
        {
            try
            {
                if (m_device != null)
                {
                    CallDescriptor temp = m_device.CurrentCall;
                    if (temp != null)
                    {
                        m_device.CallbackRequest(temp.Handle);
                    }
                }
            }
            catch (Exception e)
            {
                Log("HandleCallbackRequest Error: " + e.Message);
            }
        }

        public void HandleAutoCallback()
        {
            try
            {
                if (m_device != null)
                {
                    CallDescriptor temp = m_device.CurrentCall;
                    if (temp != null)
                    {
                        m_device.AutoCallback(temp.Handle);
                    }
                }
            }
            catch (Exception e)
            {
                Log("HandleAutoCallback Error: " + e.Message);
            }
        }

        /// <summary>
        /// Unlike its neighbours, this falls back to LastNumberRedial when there is no current call
        /// instead of doing nothing.
        /// </summary>
        public void HandleAutoRedial()
        {
            try
            {
                if (m_device != null)
                {
                    CallDescriptor temp = m_device.CurrentCall;
                    if (temp != null)
                    {
                        m_device.AutoRedial(temp.Handle);
                    }
                    else
                        m_device.LastNumberRedial();
                }
            }
            catch (Exception e)
            {
                Log("HandleAutoRedial Error: " + e.Message);
            }
        }

        /// <summary>
        /// Voice announce is carried out through the device's SwitchVoiceSignaling on the current
        /// call's handle.
        /// </summary>
        public void HandleVoiceAnnounce()
        {
            try
            {
                if (m_device != null)
                {
                    CallDescriptor temp = m_device.CurrentCall;
                    if (temp != null)
                    {
                        m_device.SwitchVoiceSignaling(temp.Handle);
                    }
                }
            }
            catch (Exception e)
            {
                Log("HandleVoiceAnnounce Error: " + e.Message);
            }
        }
        
        public void HandleVoiceOver()
        {
            try
            {
                if (m_device != null)
                {
                    CallDescriptor temp = m_device.CurrentCall;
                    if (temp != null)
                    {
                        m_device.VoiceOver(temp.Handle);
                    }
                }
            }
            catch (Exception e)
            {
                Log("HandleVoiceOver Error: " + e.Message);
            }
        }

        /// <summary>
        /// Toggles background music on the device itself and needs no current call.
        /// </summary>
        public void HandleBackgroundMusic()
        {
            try
            {
                if (m_device != null)
                {
                    m_device.ToggleBackgroundMusic();
                }
            }
            catch (Exception e)
            {
                Log("HandleBackgroundMusic Error: " + e.Message);
            }
        }

    }

}
