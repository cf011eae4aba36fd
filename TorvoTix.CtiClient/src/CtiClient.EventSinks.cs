/*
 * Handles events pushed from the telephony server and the company directory into the CtiClient
 * partial class, and checks that the server's UDP notifications can reach this client. CallReply
 * and DeviceChange each run under their own lock (_EventLock and _BlfLock) and update shared call,
 * destination and device state. RemoveCall tears a finished call out of the call list, the alias
 * fields and the call table, then logs it and notifies the CRM and open API. The directory
 * handlers keep m_extensions in step with contact adds, deletes and updates. CheckEventSink learns
 * the local endpoint through a UDP ping, then probes local addresses until a server notify
 * arrives, and Suspend releases monitors, listeners and timers before the connection is given up.
 */
using System;
using System.IO;
using System.Net;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Channels;
using System.Text;
using ElriNia;
using System.Windows.Forms;
using System.Media;
using System.ServiceProcess;
using System.Threading;
using System.Timers;
using Timer = System.Threading.Timer;
using WaveLib;

using Constants;
using CtiClientCommon;

using static TorvoTix.UdpEvent.LogUtil;
using TorvoTix.UdpEvent;
using TorvoTix.Directory;

namespace TorvoTix.CtiClient {
    public partial class CtiClient : MarshalByRefObject,
        CtiClientCommon.ICtiClient,
        CtiClientCommon.ITelephonyApplication,
        ElriNia.IPhoneMsgClient,
        ElriNia.IVideoEvent,
        ElriNia.ICollabEvent,
        ElriNia.IDataConfEvent
        ,
        TorvoTix.Directory.IContactManager
        ,
        ElriNia.IVmPlayer
    {

        #region CallReply event handler implementation

        /// <summary>
        /// Processes the server's reply to a call request. A nonzero Status is a failure: the reply
        /// is matched to a tracked call by handle, falling back to actCall, and a failure is
        /// reported according to destState. A handle of -1 means the connection itself was lost,
        /// which ends the client for a restart. A zero Status with linked parking on completes a
        /// pending park by having the manager monitor the parked trunk.
        /// </summary>
        void CallReply(ElriNia.CallReplyArgs args)
        {
            int callHandle;
            int reason;
            CallDescriptor call;
            // Set when a failed reply names a handle that matches no tracked call and there is no
            // active call; it suppresses the generic failure message in the NoDest branch below.
            bool exit;

            // _EventLock serializes this handler with other code that takes the same lock, so the
            // call list, destState and the alias fields are not changed in the middle of a reply.
            lock (_EventLock)
            {
                try
                {
                    callHandle = args.CallHandle;
                    reason = args.Status;
                    call = m_calls.Find(callHandle);
                    exit = false;

                    // Status 0 is success; any other value is a failure code, logged in hex, e.g.
                    // status 31 is logged as "0x1f".
                    if (reason != 0)
                    {
                        if (call != null)
                        {
                            Log("Reply for call " + call + " status = 0x" + Convert.ToString(reason, 16) + " with callState = " + (call.State).ToString() + " and destState = " + (destState).ToString());
                        }
                        else if (actCall != null && callHandle != -1)
                        {
                            LogUtil.Log("Reply for active call {0} Status = 0x{1}"
                                , actCall, Convert.ToString(reason, 16));
                            // With no tracked call for the handle, the active call stands in so
                            // the error handling below still has a call to act on.
                            call = actCall;
                        }
                        else if (callHandle != -1)
                        {
                            Log("CallReply: 0x" +
                                System.Convert.ToString(reason, 16)
                                + " with no valid call");
                            // A failure for an unknown handle other than -1, with no active call,
                            // is only logged and marked with exit.
                            exit = true;

                        }

                        // Within a failed reply, handle -1 signals that the server connection was
                        // lost; the link is marked dead and both exit and restart are requested.
                        if (callHandle == -1)
                        {
                            Log("CtiClient.CallReply:  Connection Lost");
                            m_connectionDead = true;

                            m_forceExit = true;
                            if (m_keepAlive != null)
                            {
                                Log("CtiClient.CallReply:  Turn off Keep Alive Timer");
                                // Stopping the keep-alive timer keeps it from firing against a
                                // dead connection while the client shuts down.
                                m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                            }
                            m_forceExit = true;
                            m_restart = true;
                            if (mainForm != null)
                            {
                                // With a main form, shutdown goes through closing the form;
                                // without one Shutdown is called directly. The return below also
                                // skips the parkingCall reset after the lock.
                                mainForm.Close();
                            }
                            else
                            {
                                Shutdown();
                            }
                            return;
                        }

                        // With no destination operation pending, the failure belongs to a plain
                        // dial or call action; commands are re-enabled first so the user can act
                        // again after the message.
                        if (destState == CtiClientCommon.DestinationStates.NoDest)
                        {
                            EnableCommands();
                            // m_dialing marks an outstanding dial; a failed dial shows its message
                            // only when callGen is null, and always leaves destination mode.
                            if (m_dialing == true)
                            {
                                // Either connection lost, or no Goup Assignment
                                if (callGen == null)
                                {
                                    MessageBox.Show(mainForm, GetString("CtiClient_MsgBox14"), GetString("Operation_Failed"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                DisableDestination();
                            }
                            else if (call != null && call == parkingCall)
                            {
                                // A failed reply for the call being parked gets the park error
                                // text instead of the generic one.
                                MessageBox.Show(mainForm, GetString("CtiClient_MsgBox16"), GetString("Operation_Failed"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else if (!exit)
                            {
                                MessageBox.Show(mainForm, GetString("CtiClient_MsgBox14"), GetString("Operation_Failed"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                    else if (this.m_linkParked == true && parkingCall != null && !m_remoteCC)
                    {
                        // Reached on success with linked parking, a pending parkingCall and local
                        // call control: the manager is asked to monitor the call's trunk as parked
                        // at its ParkLocation. The trunk must be positive, a manager must exist
                        // and the call must not be OnHold.
                        if (parkingCall.Trunk > 0 && m_manager != null
                            && parkingCall.State != CallStates.OnHold)
                        {
                            if (m_manager.SetTrunkAsParked(parkingCall.Trunk, parkingCall.ParkLocation))
                            {
                                Log("CtiClient.CallReply:  Set ParkHold for call "
                                    + parkingCall.ToString() + " for orbit " + parkingCall.ParkLocation);
                                if (parkingCall.State == CallStates.Unknown)
                                {
                                    // Since we may end up calling SetTrunkAsParked with
                                    // state = ParkHold before a SetCallState, we
                                    // don't know what the previous state of the call was!
                                    parkingCall.Address += 1000;
                                }
                                // ParkHold is set only when the manager accepted the trunk;
                                // otherwise the failure is only logged and the call state stays as
                                // it was.
                                parkingCall.State = CallStates.ParkHold;
                            }
                            else
                            {
                                Log("Unable to monitor parked trunk for call "
                                    + parkingCall.ToString());
                            }
                        }
                        else
                        {
                            Log("Unable to monitor parked trunk for call "
                                + parkingCall.ToString());
                        }
                    }

                    // Any reply, success or failure, ends an outstanding dial.
                    m_dialing = false;
                    // With a destination operation pending, a failure shows the message for that
                    // operation; Conference, Transfer, Redirect, Page and any other state also
                    // leave destination mode, while Park and Unpark failures keep it.
                    if (destState != CtiClientCommon.DestinationStates.NoDest)
                    {
                        if (reason != 0)
                        {
                            if (destState == CtiClientCommon.DestinationStates.Park)
                            {
                                MessageBox.Show(mainForm, GetString("CtiClient_MsgBox16"), GetString("Park_Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                                // After a failed park, a call left OnHold or ParkHold is unheld on
                                // a pool thread, so this handler, which still holds _EventLock,
                                // does not wait on that request.
                                if (call.State == CallStates.OnHold
                                    || call.State == CallStates.ParkHold)
                                {
                                    if (verbose)
                                    {
                                        Log("Attempting unhold of " + call);
                                    }
                                    ThreadPool.QueueUserWorkItem(
                                        new WaitCallback(ProcessUnhold), new object[] { call });
                                    // restoreCall records the unheld call; the next successful
                                    // Park or Unpark reply then clears this marker instead of
                                    // leaving destination mode.
                                    restoreCall = call;
                                }
                            }
                            else if (destState == CtiClientCommon.DestinationStates.Unpark)
                            {
                                MessageBox.Show(mainForm, GetString("CtiClient_MsgBox17"), GetString("Unpark_Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else if (destState == CtiClientCommon.DestinationStates.Conference)
                            {
                                DisableDestination();
                                MessageBox.Show(mainForm, GetString("CtiClient_MsgBox18"), GetString("Conference_Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else if (destState == CtiClientCommon.DestinationStates.Transfer)
                            {
                                DisableDestination();
                                MessageBox.Show(mainForm, GetString("CtiClient_MsgBox19"), GetString("Transfer_Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else if (destState == CtiClientCommon.DestinationStates.Redirect)
                            {
                                DisableDestination();
                                MessageBox.Show(mainForm, GetString("CtiClient_MsgBox4"), GetString("Dial_Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else if (destState == CtiClientCommon.DestinationStates.Page)
                            {
                                DisableDestination();
                                MessageBox.Show(mainForm, GetString("CtiClient_MsgBox20"), GetString("Page_Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                DisableDestination();
                            }
                        }
                        else if (destState == CtiClientCommon.DestinationStates.Park ||
                            destState == CtiClientCommon.DestinationStates.Unpark)
                        {
                            // A successful Park or Unpark leaves destination mode, unless
                            // restoreCall is set from a failed park, in which case only that
                            // marker is cleared and destination mode stays.
                            if (restoreCall == null)
                            {
                                DisableDestination();
                            }
                            else
                            {
                                Log("Clearing restoreCall");
                                restoreCall = null;
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Exceptions are logged and swallowed, so none escapes to the caller of this
                    // handler.
                    Log("CtiClient.CallReply Error: " + ex.Message);
                }
            }
            // End of Lock...

            parkingCall = null;

        }
        #endregion

        #region RemoveCall implementation

        /// <summary>
        /// Removes a finished call by handle from the places this class tracks it: the call list
        /// and alias fields, the greeting list, its call table entry (stopping any recording when
        /// the entry empties), the cross-reference map, the open API and the CRM. The call is
        /// logged with its recording file and note when its entry goes away or it had none. Errors
        /// are logged, and EnableCommands runs at the end in every case.
        /// </summary>
        void RemoveCall(int callHandle)
        {
            try
            {
                // toRemove decides whether the call is logged; recordFile and note are captured
                // from the entry before the entry may be discarded.
                bool toRemove = false;
                int index = -1;
                string recordFile = null;
                string note = null;

                // The call may already be gone from m_calls; the handle is still used below to
                // clean the other tables.
                CallDescriptor call = m_calls.Find(callHandle);

                // Remove the Call from the call list...
                if (call == null)
                {
                    Log("RemoveCall:  Cannot find call for handle " + Convert.ToString(callHandle, 16));
                }
                else
                {
                    Log("CtiClient.RemoveCall " + call.ToString());
                    m_calls.Remove(call);

                    // Each alias field that still refers to this call is cleared, so no later
                    // command acts on a removed call.
                    if (confCall != null && call.Equals(confCall))
                    {
                        confCall = null;
                    }

                    if (actCall != null && call.Equals(actCall))
                    {
                        actCall = null;
                    }

                    if (parkingCall != null && call.Equals(parkingCall))
                    {
                        parkingCall = null;
                    }

                    if (redirCall != null && call.Equals(redirCall))
                    {
                        redirCall = null;
                    }

                    if (consultCall != null && call.Equals(consultCall))
                    {
                        consultCall = null;
                    }
                }

                // Delete call from greet played list...
                if (m_greetPlayed.Contains(callHandle))
                {
                    m_greetPlayed.Remove(callHandle);
                }

                // Remove the call from the call entry list
                CallTableEntry entry = FindEntry(callHandle);
                // A call without a table entry is logged straight away; with an entry, logging
                // waits until the entry has no calls left.
                toRemove = (entry == null);
                if (entry != null)
                {
                    // Locking the entry keeps its call list steady while the call is removed and
                    // the remaining count is read.
                    lock (entry)
                    {
                        // The first call is read before removal so the check below can tell
                        // whether the entry's leading call is the one leaving.
                        CallDescriptor first = entry.FirstCall;
                        index = m_callEntries.IndexOf(entry);

                        // Remove the call in this entry
                        RecordingSession session = null;
                        // removeCall returns how many calls remain in the entry; zero means the
                        // whole entry is removed.
                        int count = entry.removeCall(call);
                        session = entry.Session;
                        if (session != null)
                        {
                            recordFile = session.FileName;
                        }
                        note = entry.Note;

                        if (count == 0)
                        {
                            // Last call left, remove the entry
                            toRemove = true;

                            if (session != null)
                            {
                                try
                                {
                                    // If stopping the recording throws, the partial recording file
                                    // is deleted from disk.
                                    StopRecording(session);
                                }
                                catch (System.Exception recEx)
                                {
                                    Log("StopRecording Error: " + recEx.Message);
                                    FileInfo finfo = new FileInfo(session.FileName);
                                    if (File.Exists(finfo.FullName))
                                    {
                                        File.Delete(finfo.FullName);
                                    }
                                }

                                // When the stopped session was the current one, curSession and
                                // recording are cleared so nothing is shown as recording.
                                if (session.Equals(curSession))
                                {
                                    curSession = null;
                                    recording = false;
                                }

                                recordingSessions.Remove(session);
                            }

                            int entryIndex = index;
                            // If the entry was the selected row, the selection is cleared and the
                            // display reverts to lastDisplay.
                            if (entry == currentRow)
                            {
                                currentRow = null;
                                Display = lastDisplay;
                            }

                            // The entry is fetched again by the index taken before removal; if
                            // that index is out of range the entry itself is used and the mismatch
                            // logged. E.g. index 2 with three entries removes m_callEntries[2].
                            CallTableEntry rmEntry = entry;
                            if (entryIndex < m_callEntries.Count && entryIndex >= 0)
                            {
                                rmEntry = m_callEntries[entryIndex];
                            }
                            else
                            {
                                Log(string.Format("CtiClient.RemoveCall:  Entry index of {0} is inconsistent with count {1}", index, m_callEntries.Count));
                            }

                            // RemoveCallEntry subscribers hear of the removal before the entry
                            // leaves m_callEntries.
                            if (RemoveCallEntry != null)
                            {
                                RemoveCallEntry(rmEntry);
                            }

                            Log("CtiClient.RemoveCall:  Remove call entry " + rmEntry.DisplayName);
                            m_callEntries.Remove(rmEntry);
                            // Removing the entry a destination operation targets ends that
                            // operation; a failure there is logged so the rest of the cleanup
                            // still runs.
                            if (rmEntry == activeEntry && destState != DestinationStates.NoDest)
                            {
                                Log(string.Format("CtiClient.RemoveCall:  Entry is active entry for destState = {0} -- Disable Destination", destState));
                                try
                                {
                                    DisableDestination();
                                }
                                catch (System.Exception ex)
                                {
                                    Log("CtiClient.RemoveCall Error disabling destination: " + ex.Message);
                                }
                            }
                        }
                        else
                        {
                            // Remove present call call from entry
                            if (call.IsConferenceCall && entry.CallCount > 1)
                            {
                                for (index = 0; index < entry.CallCount; index++)
                                {
                                    if (entry.getCallAt(index).IsConferenceCall)
                                    {
                                        confCall = entry.getCallAt(index);
                                    }
                                }
                            }

                            // If the leaving call was the entry's first call and the entry is the
                            // active one, any pending destination operation is abandoned.
                            if (first != null && callHandle == first.Handle)
                            {
                                Log("Idle for call " + first);
                                if (entry.Equals(activeEntry))
                                {
                                    Log("Remove call during state = " + destState);
                                    if (destState != DestinationStates.NoDest)
                                    {
                                        Log("Disable dest from state = " + destState.ToString());
                                        DisableDestination();
                                    }
                                }
                            }
                            else
                            {
                                Log("Remaining call: " + entry.FirstCall);
                            }
                        }
                    }
                }
                else if (destCall != null && callHandle == destCall.Handle)
                {
                    // With no entry, a call that was the target of a page, park or transfer ends
                    // that operation; destCall is cleared whatever the state.
                    if (destState == DestinationStates.Page ||
                        destState == DestinationStates.Park)
                    {
                        DisableDestination();
                    }
                    else if (destState == DestinationStates.Transfer)
                    {
                        Log("RemoveCall:  Disable Transfer Dest for call " + destCall.ToString());
                        DisableDestination();
                    }
                    destCall = null;
                }

                // A greeting playing to this call is stopped once the call goes.
                if (greetingCall != null && callHandle == greetingCall.Handle)
                {
                    greetingCall = null;
                    StopGreeting();
                }

                // With VoiceSyncEnd set, ending a local call (Trunk <= 0) also ends indirect video
                // with the other party: the caller for an inbound call, the called party for an
                // outbound one.
                if (m_vidSettings.VoiceSyncEnd == true)
                {
                    if (call != null && call.Trunk <= 0)
                    {
                        // This is a local (internal) call...
                        string remParty = call.CallerID;
                        if (call.Outbound)
                        {
                            remParty = call.CalledID;
                        }
                        if (m_vidWindow != null && !string.IsNullOrEmpty(remParty))
                        {
                            m_vidWindow.EndIndirectVideo(remParty);
                        }
                    }
                }

                // Logging needs a found call and toRemove, meaning the entry was removed or there
                // was none; calls that are not IsValid are skipped with a log line.
                if (toRemove && call != null)
                {
                    if (call.IsValid)
                    {
                        // A conference leg is logged under the conference name from CONF_MRU_TAG,
                        // in the called or caller name by direction, with its create time set to
                        // the entry's SendTime when there is an entry.
                        if (call.IsConferenceCall)
                        {
                            Log("CtiClient.RemoveCall:  Reset IsConference for call " + call);
                            call.IsConferenceCall = false;
                            if (call.Outbound)
                            {
                                call.CalledName = Constants.Strings.GetString(CONF_MRU_TAG);
                            }
                            else
                            {
                                call.CallerName = Constants.Strings.GetString(CONF_MRU_TAG);
                            }
                            if (entry != null)
                            {
                                call.CreateTime = entry.SendTime;
                            }
                        }
                        if (call.IsConsultCall)
                        {
                            Log("CtiClient.RemoveCall:  Reset IsConsult for call " + call);
                            call.IsConsultCall = false;
                        }
                        if (!call.HasBeenConnected && !call.IsValid)
                        {
                            // We won't log this call...
                            // Call is suspect from a SIP ghort call!...
                            if (recordFile != null)
                            {
                                try
                                {
                                    FileInfo finfo = new FileInfo(recordFile);
                                    if (File.Exists(finfo.FullName))
                                    {
                                        File.Delete(finfo.FullName);
                                    }
                                }
                                catch { }
                                recordFile = null;
                            }
                        }
                        // The note and recording file captured from the entry are logged with the
                        // call.
                        LogCall(call, recordFile, note);
                    }
                    else
                    {
                        Log("CtiClient.RemoveCall: Skip logging of invalid call " + call);
                    }
                }
                else
                {
                    Log("CtiClient.RemoveCall: Skip logging for call");
                }

                if (m_callXref.ContainsKey(callHandle))
                {
                    m_callXref.Remove(callHandle);
                }

                try
                {
                    // Open API and CRM notifications have their own try, so their errors are
                    // logged with a stack trace and do not skip EnableCommands.
                    if (m_openApi != null)
                    {
                        m_openApi.RemoveCall(callHandle);
                    }

                    if (m_crm != null)
                    {
                        // The CRM hears of the call only if it had a known previous state and an
                        // entry, and contacts are shown for all calls or for external ones,
                        // meaning contact numbers longer than m_dialPlanLength; e.g. with a length
                        // of 4, a 7-digit number counts as external. The state is set to Idle
                        // before notifying.
                        if (call != null && call.PreviousState != CallStates.Unknown && entry != null)
                        {
                            if (m_contactShow || (m_contactShowExternal && entry.ContactNumber.Length > m_dialPlanLength))
                            {
                                call.State = CallStates.Idle;
                                m_crm.CallStateChanged(call);
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    LogUtil.Log("Crm.CallStateChanged Error: " + ex.Message);
                    LogUtil.Log(ex.StackTrace);
                }
            }
            catch (System.Exception ex)
            {
                LogUtil.Log("RemoveCall Error: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
            }

            // EnableCommands runs after both success and error, so command availability reflects
            // the removal.
            EnableCommands();
        }
        #endregion


        #region LampChange implementation
        /// <summary>
        /// Logs a lamp change and forwards it to OnLampChange subscribers; a subscriber's exception
        /// is caught and logged separately from errors in the logging itself.
        /// </summary>
        void LampChange(ElriNia.LampChangeArgs args)
        {
            try
            {
                Log(string.Format("LampChange: {0} = {1}", args.Number, args.State ));
                if (OnLampChange != null)
                {
                    try
                    {
                        OnLampChange(args);
                    }
                    catch (System.Exception ex)
                    {
                        Log("CtiClient.OnLampChange Error: " + ex.Message);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log("CtiClient.LampChange Error " + ex.Message);
            }
        }
        #endregion

        #region DisplayChange implementation
        /// <summary>
        /// Stores the display text through the Display property and then raises OnDisplayChange
        /// with the same text; errors are logged.
        /// </summary>
        void DisplayChange(string display)
        {
            try
            {
                Display = display;		// Use property to send display events to app
                if (OnDisplayChange != null)
                {
                    OnDisplayChange(display);
                }
            }
            catch (System.Exception ex)
            {
                Log("CtiClient.DisplayChange Error: " + ex.Message);
            }
        }
        #endregion



        #region DeviceChange implementation
        /// <summary>
        /// Applies a device state change under _BlfLock: finds the device in m_devList, stores its
        /// new state and current call, fills missing caller or called names, refetches devices on a
        /// "BLF Hide" description, mirrors this client's own device to the open API and raises
        /// BlfChange. Null args, a missing list or an unknown device are logged and dropped.
        /// </summary>
        void DeviceChange(ElriNia.DeviceChangeArgs args)
        {
            DeviceDescriptor devDesc;
            CallDescriptor prevCall = null;
            ElriNia.CallDescriptor parkedCall = null;

            lock (_BlfLock)
            {
                try
                {
                    if (args == null)
                    {
                        LogUtil.Log("DeviceChange args is NULL!!!");
                        return;
                    }

                    // m_lastEventTime is stamped for every non-null event, even one for a device
                    // that is not found.
                    m_lastEventTime = DateTime.Now;

                    if (m_devList != null)
                    {
                        devDesc = m_devList.Find(args.ID);
                        if (devDesc != null)
                        {
                            prevCall = null;
                            ContactItem contact = null;
                            // Only a real state change is logged and stored; the park check below
                            // compares against the state the device had before this event.
                            if (devDesc.CurrentState != args.State)
                            {
                                LogUtil.Log("Device change event for {0} state = {1}", devDesc.Number, args.State);
                                // During break INCOMING (with MsgWaitOn) is sent as device containing the
                                // ringing trunk -- Lets look for this condition to unpark
                                if (devDesc.CurrentState == DeviceStates.Ringing &&
                                    devDesc.DeviceType == DeviceTypes.Extension)
                                {
                                    // The device number, minus its first character when longer
                                    // than three characters, is read as a trunk number; e.g. 7012
                                    // gives trunk 12, while 301 is parsed whole as 301.
                                    string trunkNum = devDesc.Number;
                                    if (trunkNum.Length > 3)
                                    {
                                        trunkNum = trunkNum.Substring(1);
                                    }
                                    int trunk = -1;
                                    if (Int32.TryParse(trunkNum, out trunk))
                                    {
                                        // The first tracked call on that trunk is taken; if it is
                                        // in ParkHold it is set Idle, deleted at the device and
                                        // removed through RemoveCall, while any other state is
                                        // only logged.
                                        foreach (CallDescriptor parked in m_calls)
                                        {
                                            if (parked.Trunk == trunk)
                                            {
                                                parkedCall = parked;
                                                break;
                                            }
                                        }
                                    }
                                    if (parkedCall != null)
                                    {
                                        if (parkedCall.State == CallStates.ParkHold)
                                        {
                                            Log(string.Format("CtiClient.DeviceChange: Remove Parked call {0} for trunk change {1}", parkedCall, trunk));
                                            parkedCall.State = CallStates.Idle;
                                            m_device.DeleteCall(parkedCall);
                                            RemoveCall(parkedCall.Handle);
                                        }
                                        else
                                        {
                                            Log(string.Format("CtiClient.DeviceChange: Ignore unpark {0} for trunk change {1}", parkedCall, trunk));
                                        }
                                    }

                                }
                                devDesc.CurrentState = args.State;
                            }


                            // The device's previous call is kept so names can be carried over when
                            // the server reports the same call handle again.
                            prevCall = null;
                            if (devDesc.CurrentCall != null)
                            {
                                prevCall = devDesc.CurrentCall;
                            }
                            devDesc.CurrentCall = args.CurrentCall;

                            if (devDesc.CurrentCall != null)
                            {
                                LogUtil.Log("Device change event for {0} state = {1} and call {2}", devDesc.Number, args.State, args.CurrentCall);
                                if (prevCall != null && prevCall.Handle == devDesc.CurrentCall.Handle)
                                {
                                    // Check to see if the ID on the device didn;t change from
                                    // previous, call if so...
                                    if (prevCall.Inbound)
                                    {
                                        if (devDesc.CurrentCall.CallerID == prevCall.CallerID)
                                        {
                                            // Oops!, no information changed. Populate name from
                                            // previous call
                                            // This addresses info being populated when CID
                                            // is changed during monitor refresh...
                                            devDesc.CurrentCall.CallerName = prevCall.CallerName;
                                        }
                                    }
                                    else
                                    {
                                        if (devDesc.CurrentCall.CalledID == prevCall.CalledID)
                                        {
                                            // Oops!, no information changed. Populate name from
                                            // previous call
                                            // This addresses info being populated when CID
                                            // is changed during monitor refresh...
                                            devDesc.CurrentCall.CalledName = prevCall.CalledName;
                                        }
                                    }
                                }

                                // Device may be monitoring an internal where couple have CID but no name
                                // We should always perorm internal directory lookup to populate name...
                                if (devDesc.CurrentCall.Inbound)
                                {
                                    if (!string.IsNullOrEmpty(devDesc.CurrentCall.CallerID) &&
                                        string.IsNullOrEmpty(devDesc.CurrentCall.CallerName))
                                    {
                                        // Lookup runs only when a number is present and the name
                                        // is empty, so names already set or carried over from the
                                        // previous call are kept.
                                        contact = LookupContact(devDesc.CurrentCall);
                                        if (contact != null)
                                        {
                                            devDesc.CurrentCall.CallerName = contact.Name.ToString();
                                        }
                                    }
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(devDesc.CurrentCall.CalledID) &&
                                        string.IsNullOrEmpty(devDesc.CurrentCall.CalledName))
                                    {
                                        contact = LookupContact(devDesc.CurrentCall);
                                        if (contact != null)
                                        {
                                            devDesc.CurrentCall.CalledName = contact.Name.ToString();
                                        }
                                    }
                                }
                            }
                            else if (devDesc.CurrentState == DeviceStates.Busy)
                            {
                                // Busy without a current call is only logged.
                                LogUtil.Log("CtiClientDeviceChange:  Device {0} busy with no call", devDesc.Number);
                            }

                            // A "BLF Hide" description triggers a full device refetch; devDesc is
                            // looked up again afterwards, and the event is dropped if the device
                            // is no longer in the list.
                            if (Manager != null && args.Description == "BLF Hide")
                            {
                                FetchDevices();
                                devDesc = m_devList.Find(args.ID);
                                if (devDesc == null)
                                {
                                    Log("Failed to refresh BLF list from server");
                                    return;
                                }
                                Log("DeviceChange:  BLF Hide change for " + devDesc.Number);
                            }


                            // m_lastLogHour is advanced to the current hour; nothing else in this
                            // method reads it.
                            if (DateTime.Now.Hour != m_lastLogHour)
                            {
                                m_lastLogHour = DateTime.Now.Hour;
                            }

                            // Refresh mirror device state, and send to OpenClientAPI...
                            if (m_devDesc != null && devDesc.ID == m_devDesc.ID)
                            {
                                m_devDesc.CurrentState = args.State;
                                if (m_openApi != null)
                                {
                                    m_openApi.DeviceChange(m_devDesc);
                                }
                            }

                            // BlfChange receives the device after all updates, together with the
                            // raw state and description from the event.
                            if (BlfChange != null)
                            {
                                BlfChange(devDesc, args.State, args.Description);
                            }

                        }
                        else
                        {
                            LogUtil.Log("DeviceChange: Unable to find device");
                        }
                    }
                    else
                    {
                        LogUtil.Log("DeviceChange:  Device List is NULL!!");
                    }
                }
                catch (System.Exception ex)
                {
                    LogUtil.Log("DeviceChange Error: " + ex.Message);
                    LogUtil.Log(ex.StackTrace);
                }
            }
            // End of Lock...
        }
        #endregion

        #region MsgWaitingChanged implementation

        /// <summary>
        /// Shows the voicemail alert when voicemail becomes pending and removes it when cleared,
        /// only when voicemail alerts are enabled in the notify settings; other message-waiting
        /// changes are only logged.
        /// </summary>
        void MsgWaitingChanged(ElriNia.MsgWaitingArgs args)
        {
            LogUtil.Log("CtiClient.MsgWaitingChange: VM={0} Pending={1}", args.IsVoiceMail, args.IsPending);
            try
            {
                if (args.IsVoiceMail && currentSettings.NotifySettings.AlertVoiceMail)
                {
                    if (args.IsPending)
                    {
                        ShowAlert(Constants.NotifyType.VOICEMAIL);
                    }
                    else
                    {
                        RemoveAlert(Constants.NotifyType.VOICEMAIL);

                    }
                }
            }
            catch (System.Exception ex)
            {
                Log("MsgWaitingChanged Error: " + ex.Message);
                Log(ex.StackTrace);
            }
        }
        #endregion

        #region AgentStateChanged implementation
        /// <summary>
        /// Copies the new agent state to the ACD connection when one exists; otherwise the change
        /// is only logged.
        /// </summary>
        void AgentStateChanged(ElriNia.AgentStateArgs args)
        {
            LogUtil.Log("AgentStateChanged: {0}", args);
            if (m_acdConn != null)
            {
                m_acdConn.CurrentState = args.State;
            }

        }
        #endregion

        #region ParkOrbitChanged implementation
        /// <summary>
        /// Passes a park orbit change to OrbitChanged subscribers, first filling an empty caller
        /// name from the contact directory; with no subscribers the event is only logged.
        /// </summary>
        void ParkOrbitChanged(ElriNia.ParkChangeArgs args)
        {
            LogUtil.Log("ParkOrbitChanged: {0}", args);
            if (OrbitChanged != null)
            {
                if (args.CallDetails.CallerName == string.Empty)
                {
                    ContactItem contact = LookupContact(args.CallDetails);
                    if (contact != null)
                    {
                        args.CallDetails.CallerName = contact.Name.ToString();
                    }
                }
                OrbitChanged(args);
            }
        }
        #endregion

        #region Load Contact list/XRef methods

        #region EntryAdd implementation
        /// <summary>
        /// Adds a directory contact under a lock on m_extensions, or hands it to EntryUpdate when a
        /// contact with the same UniqueID already exists.
        /// </summary>
        void EntryAdd(TorvoTix.Directory.ContactItem entry)
        {
            ContactList contacts;
            ContactItem otherEntry;

            lock (contacts = m_extensions)
            {
                otherEntry = m_extensions.FindById(entry.UniqueID);
                if (otherEntry == null)
                {
                    m_extensions.Add(entry);
                }
                else
                {
                    EntryUpdate(entry);
                }
            }
        }
        #endregion

        #region EntryDelete implementation
        /// <summary>
        /// Removes the contact by UniqueID from m_extensions and from the speed list, drops any
        /// custom-window function tied to it and asks the custom window to redraw. Only the
        /// m_extensions step runs under the lock.
        /// </summary>
        void EntryDelete(TorvoTix.Directory.ContactItem entry)
        {
            ContactItem item = null;
            ContactList contacts;
            lock (contacts = m_extensions)
            {
                item = m_extensions.FindById(entry.UniqueID);
                if (item != null)
                {
                    m_extensions.Remove(entry.UniqueID);
                }
            }

            if (m_speedList.Contains(entry.UniqueID))
            {
                m_speedList.Remove(entry.UniqueID);
            }

            currentSettings.CustomWindowSettings.RemoveFunction(entry.UniqueID);
            if (UpdateCustomWindow != null)
            {
                UpdateCustomWindow();
            }
        }
        #endregion

        #region EntryUpdate implementation
        /// <summary>
        /// Replaces the contact that has the same UniqueID, or adds it when absent, then updates
        /// custom-window functions using m_blfSort and redraws only when UpdateFunction reports a
        /// change.
        /// </summary>
        void EntryUpdate(TorvoTix.Directory.ContactItem entry)
        {

            int index = m_extensions.IndexOf(entry.UniqueID);
            if (index >= 0)
            {
                m_extensions[index] = entry;
            }
            else
            {
                m_extensions.Add(entry);
            }

            if (currentSettings.CustomWindowSettings.UpdateFunction(entry, m_blfSort))
            {
                if (UpdateCustomWindow != null)
                {
                    UpdateCustomWindow();
                }
            }

            // When the contact is this client's own number and data conferencing is available, the
            // conference user name becomes the contact's name, or the device number when the name
            // is empty; errors in this step are ignored.
            if (entry.Number.Equals(m_devDesc.Number))
            {
                // If call is Conference Server User, then update user name
                // with this updated user name
                try
                {
                    if (m_canDC && m_device is ElriNia.IDataConference)
                    {
                        ElriNia.IDataConference dc = (ElriNia.IDataConference)m_device;
                        string userName = m_devDesc.Number;
                        string name = entry.Name.ToString();
                        if (!string.IsNullOrEmpty(name))
                        {
                            userName = name;
                        }
                        dc.MyConferenceUserName = userName;
                    }
                }
                catch
                {

                }
            }

        }
        #endregion

        #region MergeEntries implementation
        /// <summary>
        /// Ignores the changed entries passed in and reloads the whole extension list from the
        /// company directory, replacing the m_extensions object.
        /// </summary>
        void MergeEntries(ContactList changedEntries)
        {
            m_extensions = m_companyDir.GetEntries();
        }
        #endregion

        #endregion

        #region CheckEventSink implementation

        /// <summary>
        /// Finds a local address at which the server's UDP notifications reach this client and
        /// leaves rcvr.LocalEndpoint set to it. A ping reply of the form address:port sets the
        /// endpoint first; that address is tested, and on failure each local address of the
        /// server's address family is tried in turn until one works. Returns false when none does.
        /// </summary>
        internal bool CheckEventSink(ICtiManager mgr, UdpEventReceiver rcvr)
        {
            bool exists = false;

            try
            {
                bool bHavePing = false;
                string outMsg = rcvr.Ping();
                if (!string.IsNullOrEmpty(outMsg))
                {
                    // idx > 0 requires text before the colon; a reply with no colon or a leading
                    // colon leaves the endpoint unchanged.
                    int idx = outMsg.IndexOf(':');
                    if (idx > 0)
                    {
                        string ip = outMsg.Substring(0, idx);
                        string portNum = outMsg.Substring(idx + 1);
                        IPAddress addr = IPAddress.Any;
                        int port = 0;
                        if (IPAddress.TryParse(ip, out addr) && Int32.TryParse(portNum, out port))
                        {
                            rcvr.LocalEndpoint = new IPEndPoint(addr, port);
                            bHavePing = true;
                        }
                    }
                }
                if (bHavePing)
                {
                    Log("CheckEventSink:  Set local endpoint based on UDP PING to server to " + rcvr.LocalEndpoint.ToString());
                }
                else
                {
                    Log("CheckEventSink:  Unable to set local endpoint based on UDP PING to server");
                }
            }
            catch (System.Exception ex)
            {
                Log("CheckEventSink Ping Error: " + ex.Message);
            }

            // The endpoint is tested even when the ping failed, using whatever address it already
            // had.
            exists = CheckEventSink(mgr, rcvr, rcvr.LocalEndpoint.Address);
            if (!exists)
            {
                Log("Unable to use IP Address " + rcvr.LocalEndpoint.Address.ToString());

                // Try all local addresses...

                IPHostEntry hostAddr = Dns.GetHostEntry(Dns.GetHostName());
                for (int i = 0; i < hostAddr.AddressList.Length; i++)
                {
                    if (hostAddr.AddressList[i].AddressFamily == rcvr.RemoteEndpoint.AddressFamily)
                    {
                        // Loopback addresses are skipped unless the server itself is at that
                        // loopback address.
                        if (IPAddress.IsLoopback(hostAddr.AddressList[i]) &&
                            !rcvr.RemoteEndpoint.Address.Equals(hostAddr.AddressList[i]))
                        {
                            Log("CheckEventSink:  Ignore loopback address");
                        }
                        else
                        {
                            Log("CheckEventSink local address " + hostAddr.AddressList[i].ToString());
                            exists = CheckEventSink(mgr, rcvr, hostAddr.AddressList[i]);
                            if (exists)
                            {
                                Log("Using local address " + hostAddr.AddressList[i].ToString());
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                Log("CheckEventSink OK for " + rcvr.LocalEndpoint.ToString());
            }
            return exists;
        }

        /// <summary>
        /// Tests one address: a temporary event source with a fresh Guid is registered on the
        /// receiver, the manager is asked to send a notify to it, and the method polls until
        /// LastFetchTime moves off DateTime.MinValue. Polling is 100 rounds of 200 ms, so one
        /// address waits at most about 20 seconds. The source is then removed and the result
        /// returned.
        /// </summary>
        internal bool CheckEventSink(ICtiManager mgr, UdpEventReceiver rcvr, IPAddress addr)
        {
            bool exists = false;

            try
            {
                // Setting Address on the endpoint object changes the receiver's endpoint in place,
                // so the address last tested stays set for the caller.
                rcvr.LocalEndpoint.Address = addr;
                UdpEventSource source = new UdpEventSource(Guid.NewGuid(), rcvr.LocalEndpoint);
                // MinValue marks that nothing has arrived; the loop below treats any other value
                // as proof that the notify reached this address.
                source.LastFetchTime = DateTime.MinValue;
                rcvr.AddSource(source);
                LogUtil.Log("CheckEventSink for local address {0}", addr.ToString());
                mgr.SendNotify(source.ID, rcvr.LocalEndpoint);
                int count = 100;
                while (count > 0 && source.LastFetchTime.Equals(DateTime.MinValue))
                {
                    Thread.Sleep(200);
                    --count;
                }
                exists = (!source.LastFetchTime.Equals(DateTime.MinValue));
                rcvr.RemoveSource(source);
            }
            catch (System.Exception ex)
            {
                LogUtil.Log("CheckEventSink Error for LocalEndpoint {0}: {1}",
                    addr.ToString(), ex.Message);
            }

            return exists;
        }

        #endregion
        /// <summary>
        /// Called to suspend all pending communications with the PBX
        /// This method releases all device monitors and releases the SDK
        /// </summary>
        private void Suspend()
        {
            try
            {
                // m_suspended is set first, before anything is released.
                m_suspended = true;
                LogUtil.Log("CtiClient Suspending");

                // With manual BLF sorting on a console form, layouts and lamp order are saved
                // together with the settings before devices are released.
                if (mainForm is CtiClientCommon.IConsoleForm && BlfSort == BlfSortModes.Manual)
                {
                    ((CtiClientCommon.IConsoleForm)mainForm).SaveLayouts();
                    ((CtiClientCommon.IConsoleForm)mainForm).SortLamps();
                    SaveSettings();
                }

                // The device is closed and quick messages and chat are logged out only while a
                // device and an active manager exist; an active or pending data conference is
                // ended as well.
                if (m_device != null && ActiveManager != null)
                {
                    CloseDevice();
                    loginQuickMessage(false, false);
                    loginChat(false, false);
                    if (m_DCActive || m_DCPending)
                    {
                        OnConfEnd();
                    }
                }

                if (m_keepAlive != null)
                {
                    Log("CtiClient.Suspend:  Turn off Keep Alive Timer");
                    // The keep-alive timer is stopped so it does not fire against a suspended
                    // connection.
                    m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                }

                m_qmserver = null;
                m_dirProvider = null;

                if (m_qmProcCls != null)
                {
                    m_qmProcCls.Suspend();
                }

                if (m_chatClient != null)
                {
                    m_chatClient.Suspend();
                }

                if (m_dirListener != null)
                {
                    m_dirListener.Release();
                }

                if (m_conListener != null)
                {
                    m_conListener.Release();
                }

                if (m_privListener != null)
                {
                    m_privListener.Release();
                }

                // The listener releases its device monitors and surrogate and is removed from the
                // event receiver before both the manager and listener references are cleared.
                if (m_manager != null)
                {
                    if (m_listener != null)
                    {
                        m_listener.ReleaseAllDevices();
                        m_listener.ReleaseSurrogate();
                        EvtReceiver.RemoveSource((UdpEventSource)m_listener);
                    }
                    m_manager = null;
                    m_listener = null;
                }

                if (myPresenceClient != null)
                {
                    DestroyPresenceClient();
                }

                // Sleep to give sdkserver a chance to drop all requests 
                // before completing the Suspend operation...
                if (!m_remoteCC)
                {
                    // The four-second wait applies only with local call control.
                    Log("CtiClient.Suspend:  Wait for SDK/CTI logic to suspend");

                    Thread.Sleep(4000);
                }
                if (m_standAlone == false)
                {
                    // Tell the listen logic we don't care about this connection anymore...
                    m_connectionDead = true;
                }
                // No telephony features are offered while suspended.
                m_curMask = ElriNia.TelephonyFeatures.None;
                LogUtil.Log("CtiClient.Suspend complete");
            }
            catch (System.Exception ex)
            {
                LogUtil.Log("Suspend Error: " + ex.Message);
            }
        }

    } // End of class

} // End of namespace
