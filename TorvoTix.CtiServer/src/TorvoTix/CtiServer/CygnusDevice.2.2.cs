/*
 * Turns switch notifications about call info (caller, connected, redirecting and trunk identities,
 * origin, reason) and call state (busy, conferenced, connected, dialing) into changes on
 * CallDescriptor objects and queued device events. Each handler asks m_telBasic for the details of
 * a key number and call kind. It then finds or creates the matching call with FindCallByAddress or
 * AddCall, changes it, and reports it through QueueEvent or by invoking o. Most handlers run under
 * CtiLock and share m_curCall, m_confCall, pendingCall and similar fields. GetCallerId, CheckBusy,
 * RefreshTrunk and DeleteWait are also queued as thread-pool work items, and GetCallerId and
 * CheckBusy poll or wait before they touch a call.
 */
using System;
using System.Text;
using BraviRia;
using System.Threading;
using System.Diagnostics;
using ElriNia;
using TorvoTix.UdpEvent;
using System.Data;

namespace TorvoTix.CtiServer
{
    public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, 
        IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
    {
        /// <summary>
        /// Fills in the caller number and name of a call that is not yet Connected. It takes the
        /// CallDescriptor as an object so it can be queued with ThreadPool.QueueUserWorkItem, and
        /// OnCallInfoStateTrunk also calls it directly while holding CtiLock. It does not take
        /// CtiLock itself, and any exception is only logged.
        /// </summary>
        internal void GetCallerId(object state)
        {
            int AddType = 0;
            int count = 0;
            string sAddress = string.Empty;
            string sName = string.Empty;
            // The passed descriptor only supplies the key and kind; all updates are made on the
            // instance found again below.
            CallDescriptor call = (CallDescriptor)state;

            try
            {
                // Find the call
                CallDescriptor curCall = FindCallByAddress(call.Address, call.Kind, false, false);
                // The call may not be registered yet when this runs, so it polls every 100 ms. The
                // loop breaks once count exceeds CRM_CODE, so at most CRM_CODE + 1 sleeps happen,
                // e.g. 11 sleeps (about 1.1 s) if CRM_CODE were 10.
                while (curCall == null)
                {
                    count++;
                    Thread.Sleep(100);
                    curCall = FindCallByAddress(call.Address, call.Kind, false, false);
                    if (count > CRM_CODE)
                    {
                        break;
                    }
                }

                // Call not found or already defunct
                if (curCall == null || curCall.State == CallStates.Removed || curCall.State == CallStates.Idle)
                {
                    return;
                }

                // Only calls not yet Connected are updated here; the null test repeats the guard
                // above.
                if (curCall != null && curCall.State != CallStates.Connected)
                {
                    // A nonzero return code or an empty address leaves the call unchanged.
                    int rc = m_telBasic.GetCallInfoStateCallerId(curCall.Address, curCall.Kind, out sAddress, out AddType, out sName);
                    if (rc == 0 && !string.IsNullOrEmpty(sAddress))
                    {
                        // A caller ID equal to the device's own number is only logged; processing
                        // continues and it is stored like any other number.
                        if (curCall.Inbound && sAddress.Equals(m_desc.Number))
                        {
                            Log("GetCallerId:  Inbound call Caller ID = self");
                        }
                        // The comparison uses the displayable form, which is the form this code
                        // stores in CallerID, so the same number reported twice does not count as
                        // a change.
                        String id = getDisplayableNumber(sAddress);
                        if (id.Equals(curCall.CallerID))
                        {
                            // Same number: only a missing name is filled in, and no event is
                            // queued for it.
                            if (!string.IsNullOrEmpty(sName) && string.IsNullOrEmpty(curCall.CallerName))
                            {
                                Log("GetCallerID:  CallerID match.  Set caller name for {0} to {1}", curCall, sName);
                                curCall.CallerName = sName.Trim();
                            }
                        }
                        else
                        {
                            // New number: the ID is replaced, but the name only when one was
                            // reported, so an empty sName keeps any earlier CallerName.
                            curCall.CallerID = id;
                            if (!string.IsNullOrEmpty(sName))
                            {
                                curCall.CallerName = sName.Trim();
                            }

                            Log("GetCallerId {0} for {1}", curCall.CallerID, curCall.ToString());
                            // Hidden calls are updated silently; visible ones get a CallerId
                            // CallInfo event.
                            if (!curCall.IsHidden)
                            {
                                QueueEvent(new DevEventArgs(this, DevEventType.CallInfo, new CallInfoArgs(curCall, CallInfoStates.CallerId)));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("CygnusDevice.GetCallerId Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Handles a connected-ID notification by recording the party actually reached, as CalledID
        /// on outbound calls or as CallerID on inbound calls, and ignores reports of the device's
        /// own number.
        /// </summary>
        private void OnCallInfoStateConnectedId(int keyNumber, int callKind)
        {
            int addType = 0;
            string address = null;
            string name = null;

            lock (this.CtiLock)
            {
                try
                {
                    CallDescriptor call = FindCallByAddress(keyNumber, callKind);

                    if (call != null && call.State != CallStates.Removed)
                    {
                        // A failed query is logged with its code in hex, e.g. rc 255 logs ff, and
                        // nothing changes.
                        int rc = m_telBasic.GetCallInfoStateConnectedId(keyNumber, callKind, out address, out addType, out name);
                        if (rc != 0)
                        {
                            Log("GetConnectedId Error: {0}", Convert.ToString(rc, 16));
                            return;
                        }
                        if (string.IsNullOrEmpty(address))
                        {
                            return;
                        }
                        // An address equal to m_desc.Number is the device itself and is dropped
                        // without any event.
                        if (!address.Equals(m_desc.Number))
                        {
                            bool update = false;
                            if (call.Outbound)
                            {
                                // A null name clears CalledName instead of keeping the earlier
                                // one.
                                if (!address.Equals(call.CalledID))
                                {
                                    update = true;
                                    call.CalledID = getDisplayableNumber(address);
                                    if (name == null) call.CalledName = String.Empty;
                                    else call.CalledName = name;
                                }
                                // This is logged for every outbound report, including ones that
                                // changed nothing.
                                Log("GetConnectedId Override Called ID to {0} Name {1}", call.CalledID, call.CalledName);
                            }
                            else if (call.Inbound && !address.Equals(call.CallerID))
                            {
                                // Inbound calls get the same override on the caller side; a call
                                // flagged neither Outbound nor Inbound is left unchanged.
                                update = true;
                                call.CallerID = getDisplayableNumber(address);
                                if (name == null) call.CallerName = String.Empty;
                                else call.CallerName = name;
                                Log("GetConnectedId Override Caller ID to {0} and Name {1}", call.CallerID, call.CallerName);
                            }
                            if (update)
                            {
                                QueueEvent(new DevEventArgs(this, DevEventType.CallInfo, new CallInfoArgs(call, CallInfoStates.ConnectedId)));
                            }
                            else
                            {
                                QueueEvent(new DevEventArgs(this, DevEventType.CallInfo, new CallInfoArgs(call, CallInfoStates.ConnectedId)));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("CallInfo CallerId Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Records where the switch says a call came from. A Conference origin with no conference
        /// yet makes this key's call the device-wide m_confCall.
        /// </summary>
        private void OnCallInfoStateOrigin(int keyNumber, int callKind)
        {
            int dwVal = 0;

            lock (this.CtiLock)
            {
                try
                {
                    dwVal = 0;
                    // The return code is not checked, so the reported value is used even when the
                    // query fails.
                    m_telBasic.GetCallInfoStateOrigin(keyNumber, callKind, out dwVal);
                    CallOrigins origin = (CallOrigins)dwVal;
                    Log("OnCallInfoStateOrigin {0} on key {1}", origin, keyNumber);

                    CallDescriptor call = FindCallByAddress(keyNumber, callKind);
                    // Only the first Conference origin creates the conference call; later ones,
                    // with m_confCall already set, fall through to the ordinary per-call update
                    // below.
                    if (origin == CallOrigins.Conference && m_confCall == null)
                    {
                        if (call == null)
                        {
                            // No descriptor is known for the key yet, so one is created for it.
                            m_confCall = AddCall(keyNumber, callKind);
                        }
                        else
                        {
                            m_confCall = call;
                        }
                        m_confCall.Origin = origin;
                        m_confCall.IsConferenceCall = true;
                        // Both names show the localized Conference string, so the call reads the
                        // same whichever side is displayed.
                        m_confCall.CalledName = Constants.Strings.GetString("Conference");
                        m_confCall.CallerName = m_confCall.CalledName;

                        // Runs only after m_confCall and its flags are set.
                        AddChildrenToConference();

                        Log("OnCallInfoStateOrigin Add Conference Call {0}", m_confCall);
                    }
                    else if (call != null)
                    {
                        Log(String.Format("OnCallInfoStateOrigin {0} for call {1}", origin, call));
                        call.Origin = origin;
                        // Origin is tested as bit flags, and Incoming is checked first. A value
                        // carrying both the Incoming and Outgoing bits marks the call inbound, and
                        // one with neither keeps the old direction.
                        if ((origin & CallOrigins.Incoming) > 0)
                        {
                            call.Outbound = false;
                        }
                        else if ((origin & CallOrigins.Outgoing) > 0)
                        {
                            call.Outbound = true;
                        }

                        // Hidden calls are not passed to o.
                        if (!call.IsHidden && o != null)
                        {
                            o(new CallInfoArgs(call, CallInfoStates.Origin));
                        }

                        // This is an exact equality with External, not a flag test. A trunk of
                        // zero or less means none has been assigned yet, so RefreshTrunk is queued
                        // on the thread pool instead of being waited for under the lock.
                        if (call.Origin == CallOrigins.External && call.Trunk <= 0)
                        {
                            // It is still waiting for its trunk number
                            Log("OnCallInfoStateOrigin:  Call RefreshTrunk for external call {0}", call);
                            ThreadPool.QueueUserWorkItem(new WaitCallback(RefreshTrunk), call);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("OnCallInfoStateOrigin Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Applies a call reason (transfer, park recall, pickup) to the call on a key, adjusting
        /// its hidden, pending and direction state. It reports the change either as a queued event
        /// or by invoking o.
        /// </summary>
        private void OnCallInfoStateReason(int keyNumber, int callKind)
        {
            int count = 0;
            int dwVal = 0;

            lock (this.CtiLock)
            {
                try
                {
                    count = 0;
                    dwVal = 0;

                    // count holds the query's return code. The lookup below runs before the code
                    // is checked, but a nonzero code returns before any call is touched.
                    count = m_telBasic.GetCallInfoStateReason(keyNumber, callKind, out dwVal);
                    CallReasons reason = (CallReasons)dwVal;

                    CallDescriptor call = FindCallByAddress(keyNumber, callKind);
                    if (count != 0)
                    {
                        Log("GetCallInfoStateReason failed 0x{0}", Convert.ToString(count, 16));
                        return;
                    }
                    bool update = false;
                    if (call != null)
                    {
                        Log(String.Format("OnCallInfoStateReason {0} for call {1}", reason, call));
                        call.Reason = reason;
                        // A Transfer reason is handled by the call's state. A hidden call is
                        // revealed, or the consult call is hidden; a Removed call becomes
                        // pendingCall; a Connected call is just reported.
                        if (reason == CallReasons.Transfer)
                        {
                            if (call.IsHidden)
                            {
                                // unhide if it is connected
                                if (call.State != CallStates.Unknown)
                                {
                                    Log("OnCallInfoStateReason Unhide Transfer Call " + call.ToString());
                                    call.IsHidden = false;
                                    update = true;
                                }
                                // See if consult call should be hidden.
                                // Transfer and Intrude set reason to transfer
                                else if (call.Trunk > 0)
                                {
                                    // From here call refers to the call at address 0, kind 1, not
                                    // the one the notification named, and the reporting at the end
                                    // uses this reassigned value.
                                    call = FindCallByAddress(0, 1);
                                    if (call != null && call.State == CallStates.Offering)
                                    {
                                        Log("OnCallInfoStateReason: Transfer - Hide consult call {0}", call);
                                        call.IsHidden = true;
                                        // Force removal of button just in case UpdateFeatureMask keeps it present
                                        call.IsConsultCall = true;
                                        // This is reported as a CallState change and update stays
                                        // false. Because that call is now hidden, o is not invoked
                                        // for it either.
                                        QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(call)));
                                    }
                                }
                            }
                            else if (call.State == CallStates.Removed)
                            {
                                // Mark as pending call so we can delete it if it is not used to handle a call
                                if (pendingCall == null)
                                {
                                    // Only one pending call is kept, so a second Removed transfer
                                    // call while one is pending is left as it is. A call that was
                                    // never connected is hidden while pending, and DeleteWait is
                                    // queued on the thread pool with it.
                                    pendingCall = call;
                                    call.IsHidden = !call.HasBeenConnected;
                                    Log("OnCallInfoStateReason Transfer set {0} as pending call", call);
                                    ThreadPool.QueueUserWorkItem(new WaitCallback(DeleteWait), call);
                                }
                            }
                            else if (call.State == CallStates.Connected)
                            {
                                // The call is already connected and is changed to transfer, so it
                                // should indicate it is involved in a transfer.
                                update = true;
                            }
                        }
                        else if (reason == CallReasons.RecallPark)
                        {
                            // A park recall sets IsRecalling, which the Busy, Conferenced,
                            // Connected and Dialing handlers below clear again.
                            call.IsRecalling = true;
                            update = true;
                        }
                        else if (reason == CallReasons.Pickup && call.Outbound)
                        {
                            Log("OnCallInfoStateReason = Pickup: Switch outbound to inbound");
                            // A picked-up call only changes direction; no event is queued, but o
                            // still receives it if the call is visible.
                            call.Outbound = false;
                        }
                        // Changes that altered visible state go through QueueEvent. The rest are
                        // passed to o directly while the lock is held, and only for visible calls.
                        if (update)
                        {
                            QueueEvent(new DevEventArgs(this, DevEventType.CallInfo, new CallInfoArgs(call, CallInfoStates.Reason)));
                        }
                        else if (o != null && !call.IsHidden)
                        {
                            o(new CallInfoArgs(call, CallInfoStates.Reason));
                        }
                    }
                    else
                    {
                        // With no call on the key, only a transfer on a positive key leads to a
                        // look at the call at address 0, kind 1, and even then the code only logs
                        // and changes nothing.
                        Log("OnCallInfoStateReason {0} on key {1}", reason, keyNumber);
                        if (reason == CallReasons.Transfer && keyNumber > 0)
                        {
                            // Consult call should be the one we need to hide
                            // don't hide prematurely, however. Only hide when the call is offering
                            call = FindCallByAddress(0, 1);
                            if (call != null && call.State == CallStates.Offering)
                            {
                                Log("OnCallInfoStateReason: Transfer - Consult call {0}.  Not hiding yet.", call);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("OnCallInfoStateReason Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Stores the redirecting party of a call. For outbound calls it also replaces the called
        /// party with the redirection target, and it unhides a hidden call whose state is known.
        /// </summary>
        private void OnCallInfoStateRedirectingId(int keyNumber, int callKind)
        {
            int addType = 0;
            string address;
            string name;
            int rc;

            lock (this.CtiLock)
            {
                try
                {
                    addType = 0;
                    address = null;
                    name = null;
                    // Only a non-empty address matters; the return code of this query is not
                    // checked.
                    rc = m_telBasic.GetCallInfoStateRedirectingId(keyNumber, callKind, out address, out addType, out name);
                    if (!string.IsNullOrEmpty(address))
                    {
                        CallDescriptor call = FindCallByAddress(keyNumber, callKind);
                        if (call != null)
                        {
                            // The address is stored trimmed, so the comparison with m_desc.Number
                            // below uses the trimmed value.
                            call.RedirectingID = address.Trim();
                            Log("OnCallInfoStateRedirectingId: {0} for call {1}", call.RedirectingID, call);
                            if (call.Outbound)
                            {
                                string rStation;
                                string rName;

                                addType = 0;

                                // A second query fetches the redirection target. Only a zero
                                // return with a non-empty station replaces the called party.
                                rc = m_telBasic.GetCallInfoStateRedirectionId(
                                  keyNumber,
                                  callKind,
                                  out rStation,
                                  out addType,
                                  out rName
                                  );

                                if (rc == 0 && !string.IsNullOrEmpty(rStation))
                                {
                                    // Gets set incorrectly due to extra event of the same type
                                    Log("OnCallInfoStateRedirectingId:  Set called ID to {0} for {1}", rStation, call);
                                    // Unlike the connected-ID path, the station is stored as
                                    // reported, not through getDisplayableNumber.
                                    call.CalledID = rStation;
                                    if (rName != null) call.CalledName = rName;
                                    else call.CalledName = String.Empty;
                                }
                            }
                            // A redirection from the device's own number is cleared, and
                            // RedirectingName is then left as it was.
                            if (call.RedirectingID.Equals(m_desc.Number))
                            {
                                call.RedirectingID = string.Empty;
                                Log("OnCallInfoStateRedirectingId:  Reset Redirecting ID for self");
                            }
                            else if (name != null)
                            {
                                call.RedirectingName = name.Trim();
                            }
                            else
                            {
                                call.RedirectingName = string.Empty;
                            }
                            // This is the only place in this handler that queues an event; a
                            // visible call's redirecting data is stored without any notification.
                            if (call.IsHidden && call.State != CallStates.Unknown)
                            {
                                Log("OnCallInfoStateRedirectingId Unhide Transfer Call " + call.ToString());
                                call.IsHidden = false;
                                QueueEvent(new DevEventArgs(this, DevEventType.CallInfo, new CallInfoArgs(call, CallInfoStates.RedirectingId)));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("OnCallInfoStateRedirectingId Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Records the trunk carrying a call. A changed trunk on an inbound call triggers a fresh
        /// caller-ID lookup, and an offering call that shares its trunk with another call may have
        /// one of the two deleted.
        /// </summary>
        private void OnCallInfoStateTrunk(int keyNumber, int callKind)
        {
            int trunk = 0;
            // update starts true and is cleared only when the trunk is unchanged, so the Trunk
            // CallInfo event fires only for new or changed trunks.
            bool update = true;
            int rc = 0;

            lock (this.CtiLock)
            {
                try
                {
                    trunk = 0;
                    update = true;

                    rc = m_telBasic.GetCallInfoStateTrunk(keyNumber, callKind, out trunk);

                    if (rc != 0)
                    {
                        // A failed query is logged here, but the handler goes on to the lookup so
                        // that the retry below can be queued.
                        Log("OnCallInfoStateTrunk Get Trunk Error: {0}", Convert.ToString(rc, 16));
                    }
                    CallDescriptor call = FindCallByAddress(keyNumber, callKind);
                    if (call != null)
                    {
                        if (rc != 0)
                        {
                            // Still waiting for the call to be Offered
                            // Chunk possibly has not been set on the call yet
                            // Spawn a new sampling thread
                            ThreadPool.QueueUserWorkItem(new WaitCallback(RefreshTrunk), call);
                            // Returning leaves call.Trunk as it was and queues no event.
                            return;
                        }
                        // The trunk differs from the stored one, e.g. 0 to 12 on the first report.
                        // An inbound call's caller identity is then cleared and re-read for the
                        // new trunk, while an outbound call only gets the new number.
                        if (call.Trunk != trunk)
                        {
                            if (call.Inbound)
                            {
                                Log("OnCallInfoStateTrunk:  Reset caller ID for {0} on trunk {1}", call, trunk);
                                call.CallerID = string.Empty;
                                call.CallerName = string.Empty;
                                // Runs synchronously while CtiLock is held. With CallerID emptied,
                                // a successful non-empty read on a call that is not Connected
                                // replaces it.
                                GetCallerId(call);
                            }
                        }
                        else
                        {
                            update = false;
                        }

                        // The trunk is stored, even when unchanged, before the duplicate search
                        // below.
                        call.Trunk = trunk;

                        if (call.State == CallStates.Offering
                            && trunk > 0)
                        {
                            // Search for prior offering call and extra call with the same trunk
                            CallDescriptor dup = FindDuplicateCall(call);
                            // Of two offering calls on one trunk, the one at address 0, 250 or 251
                            // is deleted and the other kept. dup is checked first, so if both sit
                            // on those addresses the duplicate goes, and if neither does both
                            // remain.
                            if (dup != null)
                            {
                                // OnCallStateOffered should have hidden the prior call.
                                // Otherwise, we need to manually deal with it here.
                                if (dup.Address == 0 || dup.Address == 250 || dup.Address == 251)
                                {
                                    Log(String.Format("Remove duplicate offering call on {0} for trunk {1}", dup.Address, trunk));
                                    DeleteCall(dup);
                                }
                                else if (call.Address == 0 || call.Address == 250 || call.Address == 251)
                                {
                                    Log(String.Format("Remove duplicate offering call on {0} for trunk {1}", call.Address, trunk));
                                    DeleteCall(call);
                                    // After call is deleted, the surviving dup is the one logged
                                    // and reported below.
                                    call = dup;
                                }
                            }
                        }
                        Log(String.Format("OnCallInfoStateTrunk {0} for call {1}", trunk, call.ToString()));
                        if (update)
                        {
                            QueueEvent(new DevEventArgs(this, DevEventType.CallInfo, new CallInfoArgs(call, CallInfoStates.Trunk)));
                        }
                    }
                    else
                    {
                        // With no known call on the key, the trunk is only logged, even if the
                        // query failed.
                        Log("OnCallInfoStateTrunk {0} on key {1}", trunk, keyNumber);
                    }
                }
                catch (Exception ex)
                {
                    Log("OnCallInfoStateTrunk Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Thread-pool follow-up for a busy report on an unknown key. After a one-second wait it
        /// adds the deferred call only if the key still has no call and the device still reports
        /// Busy with a lit lamp. It sleeps and queries outside CtiLock and swallows every exception
        /// without logging.
        /// </summary>
        private void CheckBusy(Object state)
        {
            try
            {
                Thread.Sleep(1000);
                CallDescriptor call = (CallDescriptor)state;
                int casState = 0;
                // If another event created a call on the key during the wait, the deferred
                // descriptor is discarded.
                CallDescriptor curCall = FindCallByAddress(call.Address, call.Kind);
                if (curCall == null)
                {
                    // A nonzero return code ends the check silently.
                    int rc = m_telBasic.GetCallState(call.Address, call.Kind, out casState);
                    if (rc == 0)
                    {
                        CallStates state2 = (CallStates)casState;
                        if (state2 == CallStates.Busy)
                        {
                            // If the lamp is off, don't add a busy call
                            // It should be a reset that occurred after the call was 
                            // dropped in the case of Override
                            KeyLamp lamp = FindLamp(call.Address);
                            // Both the normal and the green lamp pattern must be Off for the busy
                            // to be ignored; a missing lamp does not block the add.
                            if (lamp != null && lamp.Pattern == LampPattern.Off && lamp.GreenPattern == LampPattern.Off)
                            {
                                Log("CheckBusy:  Ignore busy with lamp off for {0}", call);
                                return;
                            }
                            // The add and the re-entry into OnCallStateBusy happen under one hold
                            // of CtiLock. A C# lock is re-entrant, so the nested lock there does
                            // not block, and the handler runs again with the call now in m_calls.
                            lock (CtiLock)
                            {
                                Log("CheckBusy:  Add busy call {0}", call);
                                m_calls.Add(call);
                                OnCallStateBusy(call.Address, call.Kind);
                            }
                        }
                        else Log("CheckBusy:  State is {0} for call {1}", state2, call);
                    }
                }
                else
                {
                    Log("CheckBusy:  Already a call on key {0}", call.Address);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks a call busy and reports it. A busy report for a key with no call is not added
        /// straight away but handed to CheckBusy to confirm.
        /// </summary>
        private void OnCallStateBusy(int keyNumber, int callKind)
        {
            CallDescriptor call;

            lock (this.CtiLock)
            {
                try
                {
                    call = FindCallByAddress(keyNumber, callKind);
                    if (call == null)
                    {
                        // Busy event does not have a message to call state.
                        // For the time being, defer the addition until one is confirmed.
                        call = new CallDescriptor();
                        // The placeholder is outbound and already Busy, and it is not in m_calls
                        // until CheckBusy adds it.
                        call.Address = keyNumber;
                        call.Kind = callKind;
                        call.Outbound = true;
                        call.State = CallStates.Busy;
                        Log("OnCallStateBusy:  Defer unexpected busy on key {0}", keyNumber);
                        ThreadPool.QueueUserWorkItem(new WaitCallback(CheckBusy), call);
                        // This return exits the whole method, so the voicemail check after the try
                        // block is skipped on this path.
                        return;
                    }
                    else if (call != null)
                    {
                        // Busy clears recall and redirection data, as the Conferenced, Connected
                        // and Dialing handlers do too.
                        call.State = CallStates.Busy;
                        call.IsRecalling = false;
                        call.RedirectingID = string.Empty;
                        call.RedirectingName = string.Empty;
                        Log(String.Format("OnCallStateBusy call {0}", call));

                        // Note: HeldLocal call object becomes hidden.
                        if (call.Trunk > 0)
                        {
                            // A call on a trunk that another call also uses is hidden, so the pair
                            // is not shown twice, and it then does not become m_curCall.
                            CallDescriptor dup = FindDuplicateCall(call);
                            if (dup != null && !call.IsHidden)
                            {
                                Log(String.Format("OnCallStateBusy Hide Duplicate on address {0}", call.Address));
                                call.IsHidden = true;
                            }
                        }

                        // Active call button takes precendence
                        if (!call.IsHidden) m_curCall = call;

                        // If this is a consult call, drop it if not being used to handle a call
                        if (call == m_consultCall)
                        {
                            // A consult call whose previous state was Dialing went busy while
                            // being dialed and is dropped through its handle; the busy event is
                            // still queued below.
                            Log("OnCallStateBusy:  call {0} is consult call", call);
                            if (call.PreviousState == CallStates.Dialing)
                            {
                                drop(call.Handle);
                            }
                        }

                        // The mask is recomputed after all field changes and before the event is
                        // queued.
                        UpdateFeatureMask(false);

                        QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(call)));
                    }
                }
                catch (Exception ex)
                {
                    Log("OnCallStateBusy Error: " + ex.Message);
                }
                // Runs after the try but still inside the lock, so it happens even when the update
                // above threw.
                if (m_vmPlaying)
                {
                    OnFinishPlayingVmMessageHandler();
                }
            }
        }

        /// <summary>
        /// Builds the conference view. Kind 0 reports stand for the conference itself on a key, and
        /// any other kind marks a member call as a child of m_confCall. Both paths end by setting
        /// the chosen call Conferenced, visible and current, and reporting it.
        /// </summary>
        private void OnCallStateConferenced(int keyNumber, int callKind)
        {
            CallDescriptor call;
            lock (this.CtiLock)
            {
                try
                {
                    call = null;
                    if (callKind == 0)
                    {
                        // m_confKeys records each key at most once, however many reports arrive.
                        if (!m_confKeys.Contains(keyNumber))
                        {
                            Log("Add key {0} to conference set", keyNumber);
                            m_confKeys.Add(keyNumber);
                        }
                        // The first conferenced key creates m_confCall; later keys reuse it, so a
                        // single conference call covers all the keys.
                        if (m_confCall == null)
                        {
                            m_confCall = AddCall(keyNumber, callKind);
                            m_confCall.IsConferenceCall = true;
                            Log("Create Conference Call {0}", m_confCall);

                            AddChildrenToConference();
                        }

                        // Convert local call into a child call
                        CallDescriptor child = FindCallByAddress(keyNumber, 1);
                        // The kind 1 call on the same key becomes a child. It is attached to the
                        // conference by handle only once and gets its own CallState event before
                        // the conference call's event.
                        if (child != null && !child.IsChildCall)
                        {
                            Log("OnCallStateConferenced:  Convert call {0} to child of conference", child);
                            child.IsChildCall = true;
                            if (!m_confCall.HasChild(child.Handle))
                            {
                                m_confCall.AddChild(child.Handle);
                            }
                            QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(child)));
                        }

                        // From here on the conference call, not the key's local call, gets the
                        // Conferenced state.
                        call = m_confCall;
                    }
                    else
                    {
                        call = FindCallByAddress(keyNumber, callKind);
                        if (call == null)
                        {
                            // A member call that is not yet known is created so that it can be
                            // flagged and attached.
                            call = AddCall(keyNumber, callKind);
                        }
                        call.IsChildCall = true;
                        // If no conference call exists yet, the member is only flagged as a child
                        // and not attached.
                        if (m_confCall != null && !m_confCall.HasChild(call.Handle))
                        {
                            Log("OnCallStateConferenced:  Add call {0} to Conference", call);
                            m_confCall.AddChild(call.Handle);
                        }
                    }

                    if (call != null)
                    {
                        call.State = CallStates.Conferenced;
                        call.IsHidden = false;
                        call.IsRecalling = false;
                        call.RedirectingID = string.Empty;
                        call.RedirectingName = string.Empty;
                        Log(String.Format("OnCallStateConferenced call {0}", call.ToString()));
                        // m_curCall becomes the conference call on kind 0 and the member call
                        // otherwise.
                        m_curCall = call;

                        UpdateFeatureMask(false);

                        QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(call)));
                    }
                }
                catch (Exception ex)
                {
                    Log("OnCallStateConnected Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Works out which descriptor a connected report belongs to, reusing a Dialing call or
        /// pendingCall where the key has no call of its own. It then marks that call Connected,
        /// visible and current, and reports it.
        /// </summary>
        private void OnCallStateConnected(int keyNumber, int callKind)
        {
            CallDescriptor call, dup;

            lock (this.CtiLock)
            {
                try
                {
                    call = FindCallByAddress(keyNumber, callKind);
                    if (call == null)
                    {
                        // With no call on the key, it first looks for a Dialing call at address 0,
                        // kind 1, and then at 250, kind 1.
                        CallDescriptor extcall = FindCallByAddress(0, 1);
                        if (extcall == null)
                        {
                            extcall = FindCallByAddress(250, 1); // Monitored Call on Monitored device
                        }
                        if (extcall != null && extcall.State == CallStates.Dialing)
                        {
                            Log("OnCallStateConnected: Reuse Dialing call {0} for connected call on key {1}", extcall, keyNumber);
                            // This can happen because the switch does not generate a Dialing call
                            // The dialing state is simulated by the device controller
                            // Use the dialing call to report the connected event
                            call = extcall;
                            // The reused call moves to the key that reported the connection.
                            call.Address = keyNumber;
                            call.Kind = callKind;
                        }
                        else if (pendingCall != null)
                        {
                            /* Change this so that tPendingCall is not reused if there is
                             * a dialing call with a different trunk
                             */ 
                            if (extcall != null && extcall.Trunk > 0 && pendingCall.Trunk > 0 && extcall.Trunk != pendingCall.Trunk)
                            {
                                Log("OnCallStateConnected:  Do not reuse pending call {0}", pendingCall);
                                // Leave pending call for later use and create a new key-based call
                            }
                            else
                            {
                                // pendingCall is taken over and cleared, so a later report cannot
                                // reuse it again.
                                Log("OnCallStateConnected: Reuse Pending call {0} for connected call on key {1}", pendingCall, keyNumber);
                                // This can happen in a case where the device is paired to the line using
                                // both line and device centric modes.
                                // In the device centric mode, calls start with a pending state. That call
                                // is hidden and deleted and we start using Connected state Events to create
                                // calls with source line key numbers.
                                call = pendingCall;
                                call.Address = keyNumber;
                                call.Kind = callKind;
                                pendingCall = null;
                            }
                        }
                        else
                        {
                            // With no Dialing or pending call to reuse, a new call is added for
                            // the key.
                            call = AddCall(keyNumber, callKind);
                        }
                    }
                    else if (pendingCall != null && call.IsHidden)
                    {
                        // A hidden call on the key is replaced by pendingCall: the hidden one is
                        // deleted and the pending one takes over its key and kind.
                        Log("OnCallStateConnected: Reuse Pending call {0} for hidden call {1}", pendingCall, call);
                        DeleteCall(call);
                        call = pendingCall;
                        call.Address = keyNumber;
                        call.Kind = callKind;
                        pendingCall = null;
                    }

                    // Cleans up a pendingCall that is still set after the resolution above.
                    if (pendingCall != null)
                    {
                        // This is reached when the key lookup itself returned the pending call
                        // while it was visible.
                        if (call == pendingCall)
                        {
                            pendingCall = null;
                            Log("OnCallStateConnected:  Reset pending call for Connected");
                        }
                        else if (pendingCall.State == CallStates.Removed)
                        {
                            // A Removed pending call is queried again only for the log. The state
                            // read is not applied, and the field is cleared without deleting the
                            // call.
                            int rc, chk = 0;
                            Log("OnCallStateConnected:  Recheck pending call {0}", pendingCall);
                            rc = m_telBasic.GetCallState(pendingCall.Address, pendingCall.Kind, out chk);
                            CallStates devState = (CallStates)chk;
                            Log("OnCallStateConnected:  Recheck pending call {0} now in state {1}", pendingCall, devState);
                            pendingCall = null;
                        }
                        else if (pendingCall.State == CallStates.Idle)
                        {
                            // An Idle pending call is deleted.
                            Log("OnCallStateConnected:  Delete pending {0}", pendingCall);
                            DeleteCall(pendingCall);
                        }
                    }

                    if (call != null)
                    {
                        // Connected clears recall, redirection and park data, and a Transfer
                        // reason set before the connection is reset to None.
                        call.IsRecalling = false;
                        call.RedirectingID = string.Empty;
                        call.RedirectingName = string.Empty;
                        call.ParkLocation = string.Empty;
                        // Fix a missed RecallPark for a call coming into a queue group
                        if (call.Reason == CallReasons.Transfer) call.Reason = CallReasons.None;
                        if (call.Address != keyNumber)
                        {
                            Log("OnCallStateConnected:  Switch address of call {0} to {1}", call, keyNumber);
                            call.Address = keyNumber;
                        }
                        // A repeated Connected event is logged, but it still passes through the
                        // rest of the handler and queues another CallState event.
                        if (call.State == CallStates.Connected)
                        {
                            Log("OnCallStateConnected Duplicate Event for {0}", call);
                        }
                        else
                        {
                            // With dial tone we do not know if it is outbound yet until Offering is reported
                            if (call.State == CallStates.Dialtone)
                            {
                                call.Outbound = false;
                            }
                            call.State = CallStates.Connected;
                            if (call.IsHidden)
                            {
                                Log("OnCallStateConnected unhide call {0}", call);
                                call.IsHidden = false;
                            }
                        }

                        // Call is no longer a transferring call.  OnCallInfoReason sets this call
                        // as a transfer call before the state is fully established.
                        // After the state is establish set it back to normal
                        if (m_xferCall != null && call.Equals(m_xferCall))
                        {
                            Log("OnCallStateConnected for Transfer Call.  Reset Transfer Call");
                            m_xferCall = null;
                        }
                        Log(String.Format("OnCallStateConnected call {0} from state {1}", call.ToString(), call.PreviousState));
                        // IsValid is set only while HasBeenConnected is false.
                        if (!call.HasBeenConnected)
                        {
                            call.IsValid = true;
                        }

                        // Search for prior offering call and extra call with the same trunk
                        if (call.Trunk > 0)
                        {
                            // A duplicate on the same trunk that is pendingCall is hidden, and a
                            // duplicate that is not pendingCall changes nothing. With no
                            // duplicate, a call still hidden, e.g. one whose repeated Connected
                            // event skipped the unhide above, is unhidden.
                            dup = FindDuplicateCall(call);
                            if (dup != null)
                            {
                                if (dup == pendingCall)
                                {
                                    Log("OnCallStateConnected:  Hide pending call {0} on same trunk", dup);
                                    dup.IsHidden = true;
                                }
                            }
                            else if (call.IsHidden)
                            {
                                call.IsHidden = false;
                                // The handle is logged in hex, e.g. handle 4096 logs 1000.
                                Log(String.Format("Unhide Connected call {0} on address {1} with handle {2}", call, call.Address, Convert.ToString(call.Handle, 16)));
                            }
                        }

                        // Hidden call gets reported, but not as the main call.
                        if (!call.IsHidden)
                        {
                            // A hidden call is still reported, but it does not become m_curCall or
                            // m_actCall.
                            m_curCall = call;
                            m_actCall = call;
                        }

                        // ParkLocation is cleared again after the steps above.
                        call.ParkLocation = string.Empty;

                        UpdateFeatureMask(false);

                        QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(call)));
                    }

                }
                catch (Exception ex)
                {
                    Log("OnCallStateConnected Error: " + ex.Message);
                    Log(ex.StackTrace);
                }
                // This is logged after the try, so the feature mask is written out even when the
                // update threw.
                Log(String.Format("Post-Connect Mask = {0}", m_FeatureMask));
            }
        }

        /// <summary>
        /// Creates or updates the dialing call on a key and makes it current. When a consult call
        /// is awaited it records the call as m_consultCall, and it queues the CallState event only
        /// when the call was not already Dialing.
        /// </summary>
        private void OnCallStateDialing(int keyNumber, int callKind)
        {
            CallDescriptor call;

            lock (this.CtiLock)
            {
                try
                {
                    call = FindCallByAddress(keyNumber, callKind);
                    if (call == null)
                    {
                        // Reported by the switch because dialing is not a standard
                        call = AddCall(keyNumber, callKind);
                        // A call created on a Dialing report is outbound. lastDialed is used up
                        // once, so a later new dialing call does not inherit it.
                        call.Outbound = true;
                        // Don't know if connected yet
                        if (!string.IsNullOrEmpty(lastDialed))
                        {
                            call.CalledID = lastDialed;
                            lastDialed = string.Empty;
                        }
                    }
                    if (call != null)
                    {
                        // used to filter out duplicate Dialing reports of the same state
                        bool wasNotDialing = call.State != CallStates.Dialing;
                        // wasNotDialing is captured before the state change. A Busy call stays
                        // Busy, but since Busy is not Dialing, each Dialing report on it still
                        // queues an event.
                        if (call.State == CallStates.Busy)
                        {
                            // Also don't change to dialing;  Wait until we see Preoffering
                            Log("OnCallStateDialing:  Leave state = Busy for call {0}", call);
                        }
                        else
                        {
                            call.State = CallStates.Dialing;
                        }
                        call.IsRecalling = false;
                        call.RedirectingID = string.Empty;
                        call.RedirectingName = string.Empty;

                        // The call is unhidden here first. The duplicate check below may hide it
                        // again after it has already become m_curCall.
                        if (call.IsHidden)
                        {
                            Log("OnCallStateDialing Reset Hidden flag for {0}", call);
                            call.IsHidden = false;
                        }

                        Log(String.Format("OnCallStateDialing call {0}", call.ToString()));
                        m_curCall = call;
                        // no media stream creation yet
                        // Dialing call comes before "Connected" State

                        // Note: HeldLocal call object becomes hidden.
                        if (call.Trunk > 0)
                        {
                            CallDescriptor dup = FindDuplicateCall(call);
                            if (dup != null && !call.IsHidden)
                            {
                                Log(String.Format("OnCallStateDialing Hide Duplicate on address {0}", call.Address));
                                call.IsHidden = true;
                            }
                        }

                        // This is the transfer call. Only update this if requested because we don't
                        // want to erase its identity just because it is being dialed.
                        if (waitForConsult)
                        {
                            // While waitForConsult is set, each dialing call reported replaces
                            // m_consultCall. OnCallStateBusy drops that call if it goes busy
                            // straight from Dialing.
                            m_consultCall = call;
                        }

                        UpdateFeatureMask(false);

                        // Avoid double reporting of Dialing and need for media stream
                        if (wasNotDialing)
                        {
                            QueueEvent(new DevEventArgs(this, DevEventType.CallState,
                                                            new CallStateArgs(call)));
                        }
                        else
                        {
                            Log("OnCallStateDialing:  Don't raise duplicate event");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("OnCallStateDialing Error: " + ex.Message);
                }
            }
        }
    }
}
