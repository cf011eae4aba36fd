using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Threading;
using System.ServiceProcess;
using System.Resources;
using Microsoft.Win32;
using ElriNia;
using CtiClientCommon;
using Localization;
using ChatDB;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;
using System.Management;
using SoundUtilities;

using WaveLib;

namespace TorvoTix.CtiClient
{
    /// <summary>
    /// CtiClient provides access to the call table and the event processing for
    /// the client side of the ElriNia
    /// </summary>
    public partial class CtiClient : MarshalByRefObject, CtiClientCommon.ICtiClient, CtiClientCommon.ITelephonyApplication, IPhoneMsgClient, IVideoEvent, ICollabEvent, IDataConfEvent, IContactManager, IVmPlayer
    {
        #region Event Handling Methods/Callbacks

        #region Call Handling Methods

        /// <summary>
        /// Redirect the offering call by raising the redirector form
        /// thru the EnableDestination method
        /// </summary>
        public void HandleRedirect(CallTableEntry entry)
        {
            // Passes StraightToVoicemail as false, so the user gets the redirect panel instead of
            // the call going straight to voice mail.
            HandleRedirect(entry, false);

        }//HandleRedirect
        
        /// <summary>
        /// Picks the call to redirect and stores it in the redirCall field: the given entry's first
        /// call if that call is Offering, otherwise whatever FindOfferingCall returns. If neither
        /// gives a call, nothing further happens and no panel opens. When StraightToVoicemail is
        /// true the call is sent to the voice mail pilot number at once; otherwise the redirect
        /// panel opens for the user to enter a destination.
        /// </summary>
        public void HandleRedirect(CallTableEntry entry, bool StraightToVoicemail)
        {
            try
            {
                // Clearing first means a call left over from an earlier redirect is never reused
                // when neither lookup below finds an offering call.
                redirCall = null;

                // Use the selected call if applicable
                if ((entry != null) && (entry.IsCall) &&
                    (entry.FirstCall != null) &&
                    (entry.FirstCall.State == CallStates.Offering) )
                {
                    redirCall = entry.FirstCall;
                }

                // If no call selected, try to find an offered call
                if (redirCall == null)
                {
                    redirCall = FindOfferingCall();
                }

                // If there is an offering call, perform the send to
                // voicemail or activate the redirect panel
                if (redirCall != null)
                {
                    if (StraightToVoicemail)
                    {
                        destState = DestinationStates.Redirect;
                        // Sets destState to Redirect first, as EnableDestination would, then hands
                        // the voice mail pilot number to ProcessDestination. No destination window
                        // is shown on this path. A failed cast of ActiveManager throws and is only
                        // logged by the catch below.
                        ProcessDestination(((ElriNiaManager)ActiveManager).VoiceMailPilot, true);
                    }
                    else
                    {
                        // If another destination state is already active, EnableDestination does
                        // not switch to Redirect; it only brings the existing window forward and
                        // logs the attempt.
                        EnableDestination(DestinationStates.Redirect);
                    }
                }//if redirCall
            }//try
            catch (System.Exception e)
            {
                Log("HandleRedirect Error: " + e.Message);
            }
        }//HandleRedirect
        #endregion

        #region Do Not Disturb Methods
        /// <summary>
        /// If the DND/Pages indicator is clear (No DND or Pages)
        /// initiate DND by sending a PhoneMessage to the call server
        /// otherwise cancel the Do Not Disturb by sending a PhoneMessage
        /// to the call server
        /// </summary>
        private void HandleDND()
        {
            try
			{
                // Without a device the method does nothing and shows no message.
                if (m_device != null)
                {
                    DndTypes type = DndTypes.Cancel;
                    // The first 24 characters of the last display text act as the DND/pages
                    // indicator. Blank means nothing is active, so DND for all calls is requested;
                    // any text means the current DND is cancelled. For example, 24 spaces gives
                    // AllCalls, and text such as "DND" in that span gives Cancel. A display
                    // shorter than 24 characters makes Substring throw, and the catch below logs
                    // it.
                    string indicator = lastDisplay.Substring(0, 24).Trim();
                    if (indicator.Length == 0)
                    {
                        type = DndTypes.AllCalls;
                    }
                    bool result = m_device.DoNotDisturb(type);
                    // On success the message depends on the request: MsgBox7 after setting DND and
                    // MsgBox8 after cancelling it. A false result from the device shows MsgBox9 in
                    // both cases.
                    if (result)
                    {
                        if (type != DndTypes.Cancel)
                        {
                            MessageBox.Show(mainForm, GetString("CtiClient_MsgBox7"), GetString("DoNotDisturb"));
                        }
                        else
                        {
                            MessageBox.Show(mainForm, GetString("CtiClient_MsgBox8"), GetString("DoNotDisturb"));
                        }
                    }
                    else
                    {
                        MessageBox.Show(mainForm, GetString("CtiClient_MsgBox9"), GetString("DoNotDisturb"));
                    }
                }
            }//try
            catch (System.Exception e)
            {
                Log("HandleDND Error: " + e.Message);
            }
        }//HandleDND
        #endregion

        #region Message Panel Methods
        /// <summary>
        /// Update the message panel indicator
        /// </summary>
        /// <param name="dest"></param>
        internal void HandleCustomMessage(Object dest)
        {
            // The panel's data and message number are read before the try, outside the error
            // handling that covers the device calls.
            string data = custPanel.GetData;
            int messageNumber = custPanel.MessageNumber;
            try
            {
                if (m_device != null)
                {
                    // ClearMessage takes precedence: when it is set, the panel's data and number
                    // are ignored and the current message is cancelled.
                    if (custPanel.ClearMessage)
                    {
                        m_device.CancelMessage();
                    }
                    else
                    {
                        m_device.CustomMessage(messageNumber, data);
                    }
                }
            }
            catch (System.Exception e)
            {
                Log("CustomMessage Error: " + e.Message);
            }
            // Runs after the try/catch, so the destination window is closed whether or not the
            // device call succeeded.
            DisableDestination();
        }//HandleCustomMessage
        #endregion

        #region Method to Initiate a New Call from an Idle IP Handset

        /// <summary>
        /// Initiate a new call through the device.
        /// </summary>
        public void NewCall()
        {
            try
            {
                // m_device is not checked here. Any exception, including one from a null device,
                // is logged and the request is dropped.
                m_device.NewCall();
            }
            catch (System.Exception e)
            {
                Log("CtiClient.NewCall Error: " + e.Message);
            }
        }
        #endregion

        #region Answer Methods
        /// <summary>
        /// Wraps the low level acceptCall method in device and starts
        /// a ThreadPool thread to call the low level method.  This
        /// should be used when the user initiates the action, otherwise
        /// the client window may appear to be hung pending the low level
        /// answer action.
        /// </summary>
        public void HandleAnswer()
        {
            // The same guard appears in HandleHold and HandleDrop: DisableDestination is called
            // only while a destination state is active, before the method acts on a call.
            if (destState != DestinationStates.NoDest)
            {
                DisableDestination();
            }
            // Answer always targets an offering call from FindOfferingCall, never actCall. With no
            // offering call the method does nothing, and the recording state is left untouched.
            CallDescriptor cd = FindOfferingCall();
            if (cd != null)
            {
                // When another call is still connected, its recording is detached before the new
                // call is answered. A started recording is marked AUTO and the recording flag is
                // cleared. curSession is cleared if it is that call's session. Because the flag is
                // false, a later ToggleRecording goes down its resume/start branch and looks up
                // the entry for the new active call instead of pausing the old one.
                if ((actCall != null) && (actCall.State == CallStates.Connected))
                {
                    CallTableEntry active = FindEntry(actCall);
                    if (active != null)
                    {
                        if (active.Session != null)
                        {
                            try
                            {
                                RecordingSession rs = active.Session;
                                if (rs.State == WaveLib.RecordState.STARTED)
                                {
                                    active.RecordingMode = RecordMode.AUTO;
                                    recording = false;
                                }
                                if (rs.Equals(curSession))
                                {
                                    curSession = null;
                                }
                            }//try
                            catch (System.Exception e)
                            {
                                LogUtil.Log("Answer Recording Error: " + e.Message);
                                LogUtil.Log(e.StackTrace);
                            }
                        }
                    }
                }
                // The descriptor found above is the work item's state. ProcessAnswer runs only
                // after it is queued, so the recording changes above always come before the answer
                // request.
                ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessAnswer), cd);
            }
        }//HandleAnswer
        #endregion

        #region Drop Methods
        /// <summary>
        /// Drops the given call, or the best active call when none is given.
        /// </summary>
        public void HandleDrop(CallDescriptor cd)
        {
            // A null descriptor falls back to the parameterless overload, which closes the
            // destination and uses actCall. A given descriptor is dropped directly: the
            // destination window is not closed, and device exceptions reach the caller instead of
            // being logged.
            if (cd == null)
            {
                HandleDrop();
            }
            else
            {
                m_device.drop(cd.Handle);
            }
        }//HandleDrop

		/// <summary>
        /// Wraps the low level holdCall method in device and starts
        /// a ThreadPool thread to call the low level method.  This
        /// should be used when the user initiates the action, otherwise
        /// the client window may appear to be hung pending the low level
        /// held action.
        /// </summary>
        public void HandleHold()
        {
            if (destState != DestinationStates.NoDest)
            {
                DisableDestination();
            }
            // Only a connected active call is held; in any other state the method only closes the
            // destination.
            if ((actCall != null) && (actCall.State == CallStates.Connected))
            {
                // The hold request is queued to the thread pool before ChangeRecording runs on the
                // calling thread, so the two can run at the same time and in either order.
                ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessHold), actCall);
                CallTableEntry active = FindEntry(actCall);
                ChangeRecording(active, false);
            }
        }//HandleHold

        /// <summary>
        /// Method to request that the RP Device drop the best active call.
        /// This will attempt to drop the last known active call or
        /// let the device drop a call.
        /// </summary>
        public void HandleDrop()
        {
            if (destState != DestinationStates.NoDest)
            {
                DisableDestination();
            }
            try
            {
                // With a known active call, its handle is dropped. Without one, the parameterless
                // device drop decides which call to end.
                if (actCall != null)
                {
                    m_device.drop(actCall.Handle);
                }
                else
                {
                    Log("No active call to drop");
                    m_device.drop();
                }
            }//try
            catch (System.Exception e)
            {
                Log("HandleDrop Error: " + e.Message);
            }
        }//HandleDrop()

        #endregion
        #endregion

        #region Callback to update the display when call state changes

        /// <summary>
        /// If we have specified a UI Update listener, notify the listener
        /// of new call state and then update call contact if contact manager
        /// enabled and alerting or connecting a call.
        /// 
        /// Executes in system thread.
        /// </summary>
        /// <param name="startIdx">starting row to be updated</param>
        /// <param name="endIdx">ending row to be updated</param>
        internal void UpdateActiveTable(int startIdx, int endIdx)
        {
            try
            {
                // The listener is told about the whole range before any contact pop-ups, even when
                // no contact manager is configured.
                if (UpdateCallTable != null)
                {
                    UpdateCallTable.Invoke(startIdx, endIdx);
                }//if (UpdateCallTable != null)
                // The range is inclusive and clipped to the table. For example, startIdx 2 and
                // endIdx 5 with three entries handles only index 2, then breaks at index 3.
                for (int i = startIdx; i <= endIdx; i++)
                {
                    if (i >= m_callEntries.Count)
                    {
                        break;
                    }
                    CallTableEntry currentRow = m_callEntries[i];
                    // A contact pops up only if all of these hold: a contact manager exists, pop
                    // on ringing or on answer is enabled, the row is a call, and its first call is
                    // inbound with a non-empty caller ID.
                    if (m_crm != null)
                    {
                        if (m_popRinging || m_popAnswer)
                        {
                            if (currentRow.IsCall)
                            {
                                CallDescriptor fcall = currentRow.FirstCall;
                                // When m_contactShowExternal is true, only calls with a trunk
                                // above zero or a caller ID longer than m_dialPlanLength get past
                                // the nested checks. With a dial plan length of 4, "1234" on trunk
                                // 0 is skipped and "5551234" passes. When the flag is false, every
                                // inbound call with a caller ID passes.
                                if (fcall != null)
                                    if ( fcall.CallerID != null && fcall.CallerID.Length > 0 && !fcall.Outbound )
                                        if (!m_contactShowExternal || fcall.Trunk > 0 || fcall.CallerID.Length > m_dialPlanLength)
                                        {
                                            // external call and contact only displayed if 
                                            // non-local calls are to be contacted.  Local
                                            // calls are within the dial plan length
                                            // or have incoming trunk access codes.
                                            if (!currentRow.entryDisplayed)
                                            {
                                                // ContactNumber is stored on the row before the
                                                // state checks, so it is set even when the call is
                                                // not yet in a state that pops the contact.
                                                string tempContact = fcall.CallerID;
                                                currentRow.ContactNumber = tempContact;
                                                // With pop on ringing, either Offering or Connected
                                                // shows the contact. The continue skips the answer
                                                // check, so ShowContact is not called twice for one
                                                // row in one pass. entryDisplayed stops later
                                                // updates from showing the same row again.
                                                if (m_popRinging)
                                                {
                                                    if ((fcall.State == CallStates.Offering)
                                                        || (fcall.State == CallStates.Connected))
                                                    {
                                                        Log("Show Contact for call " + tempContact);
                                                        m_crm.ShowContact(tempContact, currentRow);
                                                        currentRow.entryDisplayed = true;
                                                        continue;
                                                    }
                                                }
                                                // Reached only when the ringing check did not pop
                                                // the contact. For example, with pop on ringing off
                                                // and pop on answer on, an Offering update does
                                                // nothing and the later Connected update shows the
                                                // contact once.
                                                if (m_popAnswer && (fcall.State == CallStates.Connected))
                                                {
                                                    Log("Show Contact for call " + tempContact);
                                                    m_crm.ShowContact(tempContact, currentRow);
                                                    currentRow.entryDisplayed = true;
                                                }
                                            }//if not displayed
                                        }//not a local call
                            }//if IsCall
                        }//PopUp for any new call
                    }//if contact databae controllable
                }//for
            }//try
            catch (System.Exception e)
            {
                // An exception stops processing of the rest of the range; rows after the failing
                // one are not checked until the next update.
                LogUtil.Log("UpdateActiveTable Error: " + e.Message);
                LogUtil.Log(e.StackTrace);
            }
        }//UpdateActiveTable

        #endregion
        #region Recording Methods

        /// <summary>
        /// toggles the recording - pauses or resumes.  Error
        /// if this method is invoked without an active recording and
        /// the active call.
        /// </summary>
        /// <param name="auto">automatic (incoming) call</param>
        public void ToggleRecording(bool auto)
        {
            // The recording flag decides the branch: true pauses the current session; false
            // resumes the session on the active row or starts a new one.
            if (recording)
            {
                try
                {
                    // If PauseRecording throws, recording stays true and the error is only logged,
                    // so the next toggle tries to pause again.
                    PauseRecording(curSession);
                    recording = false;
                    Log("Pause Recording " + curSession.FileName);
                    if (currentRow != null)
                    {
                        // MANUAL records that the user paused the recording. A pause with auto set
                        // leaves the row's mode unchanged.
                        if (!auto)
                        {
                            currentRow.RecordingMode = RecordMode.MANUAL;
                        }
                    }				
                }
                catch (System.Exception e)
                {
                    LogUtil.Log("Pause Recording Error: " + e.Message);
                    LogUtil.Log(e.StackTrace);
                }
            }
            else
            {
                try
                {
                    // currentRow is refreshed from actCall only when there is an active call;
                    // otherwise the row from the previous toggle is used again.
                    if (actCall != null)
                    {
                        currentRow = FindEntry(actCall);
                    }
                    if (currentRow != null)
                    {
                        curSession = currentRow.Session;
                        // A session already on the row is resumed. With none, setupRecording
                        // starts a new file with quickPause false, so recording begins at once and
                        // gets the mode that auto implies.
                        if (curSession != null)
                        {
                            ResumeRecording(curSession);
                            recording = true;
                            Log("Resume Recording " + curSession.FileName);
                        }//if ( curSession != null )
                        else
                        {
                            setupRecording(auto, false);
                        }
                    }
                }//try
                catch (System.Exception e)
                {
                    LogUtil.Log("Resume Recording Error: " + e.Message);
                    LogUtil.Log(e.StackTrace);
                }
            }
            // Runs after either branch, including after a logged error, so the buttons reflect the
            // resulting recording state.
            EnableCommands();
        }//ToggleRecording

        /// <summary>
        /// Setup for recording the active call.  If an unpaused (active)
        /// recording is already present, this method will have no effect. 
        /// </summary>
        protected internal virtual void setupRecording(bool auto, bool quickPause)
        {
            try
            {
                // These diagnostics go to standard error, not to the client log used elsewhere in
                // this class.
                if (recordOutput == null)
                {
                    Console.Error.WriteLine("!!!!RecordOutput is NULL!!!");
                }
                Console.Error.WriteLine("RecordDir = " + recordOutput.FullName);
                // The file name is m_user followed by a millisecond count and ".wav", placed in
                // recordOutput. A fixed offset is subtracted from DateTime.Now.Ticks, and the
                // result is divided by 10000 to turn 100-nanosecond ticks into milliseconds. For
                // example, a difference of 25,000,000 ticks gives 2500, and user "u7" gets
                // "u72500.wav", with no separator.
                FileInfo newFile = 
                    new FileInfo(recordOutput.FullName + "\\" +
                     new StringBuilder(m_user + 
                     ((DateTime.Now.Ticks - 621355968000000000) / 10000) + ".wav").ToString());
                string fileStr = newFile.FullName;
                Console.Error.WriteLine("RecordFile = " + newFile.FullName);
                
                // When StartRecording returns null, nothing is registered, the row is not touched,
                // and the recording flag keeps its previous value.
                curSession = StartRecording(fileStr);

                if (curSession != null)
                {
                    // quickPause creates the session and pauses it at once. recording stays false,
                    // so a later ToggleRecording finds the session on the row and resumes it
                    // instead of creating another file.
                    if (quickPause)
                    {
                        PauseRecording(curSession);
                    }
                    else
                    {
                        recording = true;
                        Log("Start recording " + fileStr);
                    }
                    // currentRow must already point at the call's entry; ToggleRecording sets it
                    // before calling here. Each new session is both kept in recordingSessions and
                    // attached to that row.
                    recordingSessions.Add(curSession);
                    currentRow.Session = curSession;
                    if (!auto)
                    {
                        currentRow.RecordingMode = RecordMode.MANUAL;
                    }
                    else
                    {
                        currentRow.RecordingMode = RecordMode.AUTO;
                    }
                }//if curSession != null
            }//try
            catch (System.Exception e)
            {
                // On any failure both curSession and recording are cleared, so the next toggle
                // takes the resume/start branch instead of pausing a half-created session.
                curSession = null;
                recording = false;
                LogUtil.Log("Start Recording Error: " + e.Message);
                LogUtil.Log(e.StackTrace);
            }
            EnableCommands();
        }//setupRecording(boolean)
        #endregion

        #region GUI Updates


        /// <summary>
        /// enters the client into the destination state specified
        /// by the user.  The method disables the main GUI (via raised event
        /// GUIEvent) and then enables only the panel associated with the state.
        /// </summary>
        /// <param name="state">state being activated</param>
        public void EnableDestination(DestinationStates state)
        {
            // An empty destination means the Dial state opens the panel without a number filled in
            // and never auto-dials.
            this.EnableDestination(state, string.Empty);
        }//EnableDestination

        /// <summary>
        /// enters the client into the destination state specified
        /// by the user.  The method disables the main GUI (via raised event
        /// GUIEvent) and then enables only the panel associated with the state.
        /// </summary>
        /// <param name="state">state being activated</param>
        /// <param name="dest">destination number</param>
        public void EnableDestination(DestinationStates state, string dest)
        {
            // The current cursor is saved and the wait cursor shown for the whole method. The
            // saved cursor is put back after the try/catch, even when an error was logged.
            Cursor save = Cursors.Default;
            if (mainForm != null)
            {
                save = mainForm.Cursor;
                mainForm.Cursor = Cursors.WaitCursor;
            }
                try
            {
                // Only one destination state can be active. For example, with Transfer active, a
                // request for Park only brings the window forward and logs an invalid switch, and
                // destState stays Transfer; a second Transfer request logs a duplicate. A NoDest
                // request always takes the else branch.
                if ((destState != DestinationStates.NoDest) && (state != DestinationStates.NoDest))
                {
                    if (fDest != null)
                    {
                        if (fDest.Visible)
                        {
                            fDest.BringToFront();
                        }
                        else
                        {
                            fDest.Show();
                        }
                    }
                    if (destState == state)
                        Log("EnableDestination Ignore duplicate enable for state " + state);
                        else 
                            Log(string.Format("EnableDestination Invalid switch from {0} to {1}", destState, state));

                    EnableCommands();
                }//if
                else
                {
                    // Every accepted transition, including NoDest, replaces destState and clears
                    // restoreCall.
                    destState = state;
                    restoreCall = null;

                    if (state != DestinationStates.NoDest)
                    {
                        // The main form gives up ownership before fDest may be replaced and takes
                        // it back once the panel is installed, so it never keeps owning a disposed
                        // window.
                        if (fDest != null)
                        {
                            if (mainForm != null)
                            {   
                                mainForm.RemoveOwnedForm(fDest);
                            }
                        }
                        // A closed form is disposed and cannot be shown again, so a new frmDest is
                        // built. Handlers are removed from the old instance before they are
                        // attached to the new one, so each handler sits on one form only.
                        if (fDest == null || fDest.IsDisposed)
                        {
                            if (fDest != null)
                            {
                                fDest.FormClosed -= new FormClosedEventHandler(fDest_FormClosed);
                                fDest.VisibleChanged -= new EventHandler(fDest_VisibleChanged);
                            }
                            
                            fDest = new frmDest();
                            fDest.Top = 200;
                            fDest.Left = 200;
                            fDest.FormClosed += new FormClosedEventHandler(fDest_FormClosed);
                            fDest.VisibleChanged += new EventHandler(fDest_VisibleChanged);
                        }
                        // pnlDest is one shared host moved into whichever frmDest exists. Each
                        // case below clears it, adds exactly one panel, and sizes the window's
                        // client area to that panel.
                        fDest.Controls.Clear();
                        fDest.Controls.Add(pnlDest);
                        pnlDest.Dock = DockStyle.Fill;
                        if (mainForm != null)
                        {
                            mainForm.AddOwnedForm(fDest);
                        }
                        Log("Enable Dialog State for " + state.ToString());
                    } //if state
                    
                    // NoDest has no case, so hiding leaves the panels as they are. The Page,
                    // CustMsg and Night cases do not set EnablePanel, unlike the others.
                    switch (state)
                    {
                        case DestinationStates.Transfer:
                            pnlDest.Controls.Clear();
                            fDest.ClientSize = transferPanel.Size;
                            pnlDest.Controls.Add(transferPanel);
                            transferPanel.Dock = DockStyle.Fill;
                            pnlDest.Enabled = true;
                            transferPanel.EnablePanel = true;
                            fDest.Text = GetString("TransferCall");
                            break;
                        case DestinationStates.Conference:
                            pnlDest.Controls.Clear();
                            fDest.ClientSize = confPanel.Size;
                            pnlDest.Controls.Add(confPanel);
                            confPanel.Dock = DockStyle.Fill;
                            pnlDest.Enabled = true;
                            confPanel.EnablePanel = true;
                            fDest.Text = GetString("ConferenceCall");
                            break;

                        case DestinationStates.Park:
                            pnlDest.Controls.Clear();
                            fDest.ClientSize = parkPanel.Size;
                            pnlDest.Controls.Add(parkPanel);
                            parkPanel.Dock = DockStyle.Fill;
                            pnlDest.Enabled = true;
                            fDest.Text = GetString("ParkCall");
                            parkPanel.EnablePanel = true;
                            break;

                        case DestinationStates.Unpark:
                            pnlDest.Controls.Clear();
                            fDest.ClientSize = unparkPanel.Size;
                            pnlDest.Controls.Add(unparkPanel);
                            unparkPanel.Dock = DockStyle.Fill;
                            pnlDest.Enabled = true;
                            fDest.Text = GetString("UnparkCall");
                            unparkPanel.EnablePanel = true;
                            break;

                        case DestinationStates.Dial:
                        case DestinationStates.Redirect:
                        case DestinationStates.Redial:
                            pnlDest.Controls.Clear();
                            fDest.ClientSize = dialPanel.Size;
                            pnlDest.Controls.Add(dialPanel);
                            dialPanel.Dock = DockStyle.Fill;
                            pnlDest.Enabled = true;
                            // Dial, Redirect and Redial share dialPanel. Only Redirect passes true
                            // to SetImage, and only Dial fills in the destination, and only when
                            // it is non-empty.
                            if (state == DestinationStates.Dial)
                            {
                                fDest.Text = GetString("DialNumber");
                                dialPanel.SetImage(false);
                                if (dest.Length > 0)
                                {
									dialPanel.Destination = dest;
                                }
                            }
                            else if (state == DestinationStates.Redirect)
                            {
                                fDest.Text = GetString("CallRedirect");
                                dialPanel.SetImage(true);
                            }
                            else if (state == DestinationStates.Redial)
                            {
                                fDest.Text = GetString("LastNumberRedial");
                                dialPanel.SetImage(false);
                            }
                            dialPanel.EnablePanel = true;
                            break;

                        case DestinationStates.Page:
                            pnlDest.Controls.Clear();
                            fDest.ClientSize = pagePanel.Size;
                            pnlDest.Controls.Add(pagePanel);
                            pagePanel.Dock = DockStyle.Fill;
                            pnlDest.Enabled = true;
                            fDest.Text = GetString("Page");
                            break;

                        case DestinationStates.Forward:
                            pnlDest.Controls.Clear();
                            fDest.ClientSize = forwardPanel.Size;
                            pnlDest.Controls.Add(forwardPanel);
                            forwardPanel.Dock = DockStyle.Fill;
                            pnlDest.Enabled = true;
                            forwardPanel.EnablePanel = true;
                            fDest.Text = GetString("CallForward");
                            break;

                        case DestinationStates.Dnd:
                            pnlDest.Controls.Clear();
                            fDest.ClientSize = dndPanel.Size;
                            pnlDest.Controls.Add(dndPanel);
                            dndPanel.Dock = DockStyle.Fill;
                            pnlDest.Enabled = true;
                            dndPanel.EnablePanel = true;
                            fDest.Text = GetString("DoNotDisturb");
                            break;

                        case DestinationStates.Pickup:
                        case DestinationStates.GroupPickup:
                            pnlDest.Controls.Clear();
                            fDest.ClientSize = pickupPanel.Size;
                            pnlDest.Controls.Add(pickupPanel);
                            // Pickup codes are loaded on demand the first time they are found
                            // empty. GroupPickup then preselects the element at index 1 of that
                            // array.
                            if (PickupCodes == null || PickupCodes.Length == 0)
                            {
                                Log("EnableDestination Pickup but PickupCodes is empty");
                                InitPickupCodes();
                            }
                            pickupPanel.Codes = PickupCodes;
                            if (state == DestinationStates.GroupPickup)
                            {
                                pickupPanel.Code = PickupCodes[1];
                                fDest.Text = GetString("GroupPickup");
                            }
                            else
                            {
                                fDest.Text = GetString("SelectPickup");
                            }

                            pickupPanel.Dock = DockStyle.Fill;
                            pnlDest.Enabled = true;
                            pickupPanel.EnablePanel = true;
                            break;

                        case DestinationStates.Barge:
                            pnlDest.Controls.Clear();
                            fDest.ClientSize = bargePanel.Size;
                            pnlDest.Controls.Add(bargePanel);
                            bargePanel.Dock = DockStyle.Fill;
                            pnlDest.Enabled = true;
                            bargePanel.EnablePanel = true;
                            fDest.Text = GetString("BargeIn");
                            break;

                        case DestinationStates.CustMsg:
                            pnlDest.Controls.Clear();
                            fDest.ClientSize = custPanel.Size;
                            pnlDest.Controls.Add(custPanel);
                            custPanel.Dock = DockStyle.Fill;
                            pnlDest.Enabled = true;
                            fDest.Text = GetString("Message");
                            break;

                        case DestinationStates.Night:
                            pnlDest.Controls.Clear();
                            fDest.ClientSize = nightPanel.Size;
                            pnlDest.Controls.Add(nightPanel);
                            nightPanel.Dock = DockStyle.Fill;
                            pnlDest.Enabled = true;
                            fDest.Text = GetString("NightMode");
                            break;


                    }//switch state

                    if (state != DestinationStates.NoDest)
                    {
                        Log("CtiClient.EnableDestination Show " + state);

                        // Auto-dial happens only for Dial with a non-empty number while
                        // m_EnableAutomaticDial is on. The number is processed at once, and the
                        // window is not shown on this path.
                        if ((state == DestinationStates.Dial) && (dest.Length > 0) && (m_EnableAutomaticDial))
                        {
                            /*
                             * If destination number is specified auto-dial
                             * and clear the clipboard.  Never set dest to blank, a blank
                             * string in the clipboard prevents(?) copying.  This prevents
                             * the unintential manual dial of a number when Ctrl-V is 
                             * pressed by the user for no reason.
                             */
                            Log("EnabledDestination: auto dial " + dest);
                            ProcessDestination(dest);
                            try
                            {
                                Clipboard.SetText(" ");
                            }
                            catch (System.Exception ec)
                            {
                                Log("CtiClient.EnableDestination:  Error setting clipboard text to single space: " + ec.Message);
                                Clipboard.Clear();
                            }
                        }
                        else
                        {
                            fDest.ShowInTaskbar = true;
                            fDest.Show();
                        }//if Dial/Clear
                        // Records the call that was active when the window opened. With no active
                        // call only activeEntry is cleared, and destCall keeps its earlier value.
                        if (actCall == null)
                        {
                            activeEntry = null;
                        }
                        else
                        {
                            activeEntry = FindEntry(actCall);
                            destCall = actCall;
                        }
                        
                        EnableCommands();
                    }
                    else
                    {
                        Log("CitClient.EnableDestination Hide Destination Window");
                        // Hiding keeps the form alive for reuse by the next EnableDestination,
                        // unless the user closed it. EnableCommands is not called on this path.
                        fDest.ShowInTaskbar = false;
                        if (fDest.Visible)
                        {
                            fDest.Visible = false;
                        }
                        pnlDest.Enabled = false;
                    }
                }//if
            }//try
            catch (System.Exception e)
            {
                Log("CtiClient.EnableDestination Error: " + e.Message);
            }
            if (mainForm != null)
            {
                mainForm.Cursor = save;
            }
        }//EnableDestination

        /// <summary>
        /// Method to create a modal dialog to allow the end user to edit the notes 
        /// </summary>
        /// <param name="entry">entry to be edited</param>
        public void EditNote(CallTableEntry entry)
        {
            // The existing note is loaded into the dialog, which is shown modal and topmost over
            // the main form. The entry changes only when the user confirms with OK. A form shown
            // with ShowDialog is not disposed when it closes, so it is disposed here.
            frmNote note = new frmNote();
            if (entry.Note != null)
            {
                note.Note = entry.Note;
            }
            if (IsTypeB)
            {
                note.SetTypeB();
            }
            if (mainForm != null)
            {
            	note.Icon = mainForm.Icon;
            	note.ShowInTaskbar = true;
            }
			note.TopMost = true;
            DialogResult dr = note.ShowDialog(mainForm);
            if (dr == DialogResult.OK)
            {
                entry.Note = note.Note;
            }
           	note.Dispose();
        }//EditNote

        #endregion

        #region GUI Enable Methods

        /// <summary>
        /// Method determines if the phone device better defines 
        /// the valid function mask, then raises an
        /// event to accomplish the actual button handling.
        /// </summary>
        public void EnableCommands()
        {
            try
            {
                // The mask is chosen in this order: a dead remote connection gives None even if a
                // device exists; a missing device gives None; otherwise the device supplies the
                // mask.
                if (m_connectionDead && m_remoteCC)
                {
                    // REMOTE - Connection is lost, all buttons are dead.
                    m_curMask = TelephonyFeatures.None;
                }
                else if (m_device == null)
                {
                    m_curMask = TelephonyFeatures.None;
                }
                else
                {
                    m_curMask = m_device.FeatureMask;
                }
            }//try
            catch (System.Exception e)
            {
                // If reading the mask fails, the mask becomes None, and in remote mode
                // KeepAliveProc is called. The early return skips EnableButtons, so the buttons
                // keep their previous state and no ringing loop starts.
                m_curMask = TelephonyFeatures.None;
                LogUtil.Log("Error Contacting Device: " + e.Message);
                if (m_remoteCC)
                {
                    KeepAliveProc(null);
                }
                return;
            }

            if (EnableButtons != null)
            {
                LogUtil.Log("Raise EnableButtons " + m_curMask.ToString());
                EnableButtons(m_curMask);
            }
           
			// Ringing starts only when the ringing flag is set, no loop is already playing, there
			// is no active call, and Answer is in the mask. m_ringPlaying is set before queueing,
			// so repeated EnableCommands calls never start a second loop; PlayRinging clears it
			// when it exits.
			if (m_ringing && !m_ringPlaying && actCall == null && 
				((m_curMask & TelephonyFeatures.Answer) != 0))
            {
                m_ringPlaying = true;
                ThreadPool.QueueUserWorkItem(new WaitCallback(PlayRinging), 5000);
            }
        }//EnableCommands
        #endregion

        #region Callback to show the Communications Failure Message

        /// <summary>
        /// Show the system error message and close the main form.
        /// 
        /// Executes on the UI thread
        /// </summary>
        /// <param name="fmain">owner form</param>
        internal void ShowCommFailure(Object fmain)
        {
			// A null or non-Form argument gives a null f: the message box then shows without an
			// owner and the main form is not closed.
			Form f = fmain as Form;
			if(f!=null && f.InvokeRequired)
			{
				// Re-enters this method on the form's UI thread with the same form and returns, so
				// the message box and the close always happen on the UI thread.
				f.Invoke(new WaitCallback(ShowCommFailure), new Object[]{f});
				return;
			}

            MessageBox.Show(f,
				GetString("CtiClient_MsgBox10"),
                GetString("Comm_Failure"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            if (f != null)
            {
				// f is only used to decide whether to close; mainForm is the form that gets
				// closed.
				mainForm.Close();
            }
        }//ShowCommFailure
        #endregion

        #region Ringing Method - Plays the Ringin.wav if a call is offered.
        /// <summary>
        /// Loop until the call is answered or dropped.  If the call is not answered
        /// or dropped, play the sound file Ringin.wav in the default sound card output
        /// buffer.
        /// </summary>
        /// <param name="state"></param>
        internal void PlayRinging(Object state)
        {
            try
            {
                // The condition is checked again on each pass. The loop ends once a call becomes
                // active, Answer leaves the mask, or a destination window is active. Each pass
                // plays once and then sleeps 5 seconds, so stopping can lag by up to that long
                // plus the sound's length.
                while ((actCall == null) &&
                    ((m_curMask & TelephonyFeatures.Answer) != 0) &&
                    !DestinationActive)
                {
                    // A Ringin.wav in the working directory is used first. Otherwise the embedded
                    // resource named after the assembly is used; for an assembly named "CtiClient"
                    // that is "CtiClient.embedded.Ringin.wav". Any error on the resource path is
                    // ignored and the loop goes on.
                    if (File.Exists("Ringin.wav")) 
                    {
                        PlaySound.WPlaySound.PlaySound("Ringin.wav");
                    } else 
                    {
                        try
                        {
                            Assembly thisExe;
                          
                            thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                            String str;
                            str = thisExe.GetName().Name;
                            str = str + "." + "embedded" + ".";
                            str = str + "Ringin.wav";
                            Stream file 
                                = thisExe.GetManifestResourceStream( str );
 
                            // The whole resource is read into a buffer sized by the stream's
                            // length and handed to SoundPlayer.Play as bytes.
                            byte[] bytes = new byte[file.Length];
                            // Create an array to store bytes.
                            file.Read(bytes, 0, Convert.ToInt32(file.Length));
                            // Read the bytes from the input stream.
                            SoundPlayer.Play(bytes);
                       } catch 
                        {
                       }
                    }
                    Thread.Sleep(5000);
                }//while
            }//try
            catch (System.Exception e)
            {
                Log("CtiClient.PlayRinging Error: " + e.Message);
            }
			// Cleared whether the loop ended normally or through an error, which lets a later
			// EnableCommands start a new ringing loop.
			m_ringPlaying = false;
        }//PlayRinging
        #endregion

        #region Voice Mail Dialing Methods

        /// <summary>
        /// The Object parameter fits the WaitCallback signature. The dial string comes from the
        /// state's ToString, which runs before the try, and device errors are only logged.
        /// </summary>
        internal void VMDial(Object state)
        {
            String str = state.ToString();
            try
            {
                m_device.voiceMailDial(str);
            }//try
            catch (System.Exception e)
            {
                Log("VMDial Error: " + e.Message);
            }
        }

        /// <summary>
        /// Same pattern as VMDial: the state's text is passed as the destination, and device errors
        /// are only logged.
        /// </summary>
        internal void VMTransfer(Object state)
        {
            String str = state.ToString();
            try
            {
                m_device.voiceMailTransfer(str);
            }//try
            catch (System.Exception e)
            {
                Log("VMTransfer Error: " + e.Message);
            }
        }

        /// <summary>
        /// The mailbox count is only written to the log; no display or state is updated.
        /// </summary>
        private void VMDevice_OnVmBoxCount(int count)
        {
            try
            {
                Log("VMDevice_OnVmBoxCount: " + count);
        
            }//try
            catch (System.Exception e)
            {
                Log("VMDevice_OnVmBoxCount: " + e.Message);
            }
        }

        /// <summary>
        /// Chooses between a transfer to a given number and the device's default voice mail
        /// transfer. The Object parameter fits the WaitCallback signature.
        /// </summary>
        internal void TransferVMail(Object state)
        {
            try
            {
                // Only a destination starting with a digit is treated as a number. "123" calls
                // voiceMailTransfer("123"). "abc", an empty string or a null state calls
                // transferVoiceMail with no number.
                bool numericDestination = false;
                String dest = String.Empty;
                if (state != null)
                {
                    dest = state.ToString();
                    if (dest.Length > 0) 
                    {
                        Char[] charArr = dest.ToCharArray();
                        if (Char.IsDigit(charArr[0])) {
                            numericDestination = true;
                        }
                    }
                }
                if (numericDestination) 
                {
                    m_device.voiceMailTransfer(dest);
                } else {
                    m_device.transferVoiceMail();
                }
            }//try
            catch (System.Exception e)
            {
                Log("TransferVMail Error: " + e.Message);
            }
        }
        #endregion
    }//class CtiClient
}//namespace
