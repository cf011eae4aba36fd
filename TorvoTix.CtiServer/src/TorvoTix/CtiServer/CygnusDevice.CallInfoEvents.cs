/*
 * Keeps the device's call records up to date when the telephony layer reports new call details
 * (called, caller, connected, redirecting id, origin, reason, trunk) or a call goes busy,
 * conferenced or connected. Each event handler takes a key number and call kind and finds the
 * matching CallDescriptor with FindCallByAddress. It then reads the current value from m_telBasic,
 * changes the record, and publishes the change with QueueEvent or the m_tspCallInfo delegate. The
 * key-based handlers run inside CtiLock and share pendingCall, m_confCall, m_curCall and the other
 * call fields with the rest of the class. GetCalledId, GetCallerId and CheckBusy take an object so
 * they can run as WaitCallback work items. CheckBusy is queued by OnCallStateBusy, and
 * OnCallInfoStateTrunk also calls GetCallerId directly while it holds the lock.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

using ElriNia;
using Constants;
using Localization;
using BraviRia;


namespace TorvoTix.CtiServer
{
    public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
    {
        /// <summary>
        /// Delegate that receives origin and reason updates at once, on the current thread and
        /// while CtiLock is held, instead of through QueueEvent. Each use checks it for null first,
        /// so having no subscriber is allowed.
        /// </summary>
        private CallInfoEvent m_tspCallInfo;



        /// <summary>
        /// Expects state to be a CallDescriptor and updates that instance directly, without looking
        /// it up again and without taking CtiLock. A nonzero result from m_telBasic is logged and
        /// no event is sent.
        /// </summary>
        internal void GetCalledId(Object state)
        {
            int error = 0;
            String id = String.Empty;
            String name = String.Empty;

            CallDescriptor call = (CallDescriptor)state;
            try
            {
                int retval = m_telBasic.GetCallInfoStateCalledId(call.Address, call.Kind, out id, out error, out name);
                if (retval == 0)
                {
                    if (!String.IsNullOrEmpty(id))
                    {
                        // The raw id is compared with the device's own number before formatting.
                        // On an outbound call that match means the device itself was reported, so
                        // the existing CalledID is kept.
                        if (id.Equals(m_desc.Number) && call.Outbound)
                        {
                            Log("GetCalledId:  Outbound calledID = current device {0}", id);
                        }
                        else
                        {
                            // The stored CalledID is always the getDisplayableNumber form of the
                            // reported id, not the raw value.
                            id = this.getDisplayableNumber(id);
                            // With CtiManager.useDialed set, the first CalledID recorded wins.
                            // Later reports are only logged, and CalledName is not changed either.
                            if (!String.IsNullOrEmpty(call.CalledID) && CtiManager.useDialed)
                            {
                                Log("GetCalledId: Skip update with existing calledID = {0}", call.CalledID);
                            }
                            else
                            {
                                call.CalledID = id;
                                // An empty reported name keeps the previous CalledName instead of
                                // clearing it.
                                if (!String.IsNullOrEmpty(name))
                                {
                                    call.CalledName = name;
                                }
                            }
                        }
                    }
                    Log(String.Format("GetCalledId {0} for {1}", call.CalledID, call.ToString()));
                    // Queued whenever the query succeeds, even if id was empty or the update was
                    // skipped, so listeners always get a CalledId notification after a successful
                    // read.
                    QueueEvent(new DevEventArgs(this, DevEventType.CallInfo, new CallInfoArgs(call, CallInfoStates.CalledId)));
                }
                else
                {
                    Log("GetCalledId Error {0} for {1}", retval, call);
                }
            }
            catch (System.Exception e)
            {
                Log("CygnusDevice.GetCalledId Error: {0}", e.Message);
            }
        }

        /// <summary>
        /// Only Address and Kind are taken from state. The live record is then looked up again, so
        /// the changes land on the instance held in the call list, not on the descriptor that was
        /// queued.
        /// </summary>
        internal void GetCallerId(Object state)
        {
            int error = 0;
            int count = 0;
            String id = String.Empty;
            String name = String.Empty;


            CallDescriptor callIn = (CallDescriptor)state;
            try
            {
                CallDescriptor call = FindCallByAddress(callIn.Address, callIn.Kind, false, false);
                // The call record may be created by another event after this work item was queued.
                // The loop polls every 100 ms and gives up once count exceeds 10. That
                // is 11 sleeps, about 1.1 s.
                while (call == null)
                {
                    count++;
                    Thread.Sleep(100);
                    call = FindCallByAddress(callIn.Address, callIn.Kind, false, false);
                    if (count > 10)
                    {
                        break;
                    }
                }

                // A call that is missing after the wait, or that is already Disconnected or Idle,
                // gets no caller update and no event.
                if ((call == null) || (call.State == CallStates.Disconnected) || (call.State == CallStates.Idle))
                {
                    Log("CygnusDevice.GetCallerId: Ignore for call {0}", call);
                    return;
                }

                // don't update caller id once connected
                if ((call != null) && call.State != CallStates.Connected)
                {
                    // A nonzero result or an empty id ends the method quietly, with no log and no
                    // event.
                    int retval = m_telBasic.GetCallInfoStateCallerId(call.Address, call.Kind, out id, out error, out name);
                    if (retval == 0)
                    {
                        if (!String.IsNullOrEmpty(id))
                        {
                            // This is only logged. Processing continues, so the device's own
                            // number can still become the CallerID.
                            if (call.Inbound && id.Equals(m_desc.Number))
                            {
                                Log("GetCallerId:  Inbound call Caller ID = self");
                            }
                            
                            // Both sides are compared in displayable form. A number reported again
                            // in raw form therefore matches the CallerID already stored.
                            String displayableName = this.getDisplayableNumber(id);
                            if (displayableName.Equals(call.CallerID))
                            {
                                // When the number is unchanged, only a missing caller name is
                                // filled in, and no event is queued from this branch.
                                if (!String.IsNullOrEmpty(name) && String.IsNullOrEmpty(call.CallerName))
                                {
                                    Log("GetCallerID:  CallerID match.  Set caller name for {0} to {1}", call, name);
                                    call.CallerName = name.Trim();
                                }
                            }
                            else
                            {
                                // A new number replaces CallerID, but CallerName changes only when
                                // a name came with it. For example, a new id with an empty name
                                // keeps the old name next to the new number.
                                call.CallerID = displayableName;
                                if (!String.IsNullOrEmpty(name))
                                {
                                    call.CallerName = name.Trim();
                                }
                                Log(String.Format("GetCallerId {0} for {1}", call.CallerID, call.ToString()));
                                // Hidden calls still get the new caller details but send no
                                // CallerId event.
                                if (!call.IsHidden)
                                {
                                    QueueEvent(new DevEventArgs(this, DevEventType.CallInfo, new CallInfoArgs(call, CallInfoStates.CallerId)));
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Log("CygnusDevice.GetCallerId Error: {0}", e.Message);
            }
        }


        /// <summary>
        /// info starts as ConnectedId and gains CalledId or CallerId when that field is
        /// overwritten, so the one event tells listeners which fields changed. The handler runs
        /// under CtiLock.
        /// </summary>
        private void OnCallInfoStateConnectedId(int keyNumber, int callKind)
        {
            int err = 0;
            String id;
            String name;
            bool forceEvent = false;
            CallInfoStates info = CallInfoStates.ConnectedId;

            lock (this.CtiLock)
            {
                try
                {
                    err = 0;
                    id = null;
                    name = null;
                    CallDescriptor call = this.FindCallByAddress(keyNumber, callKind);
                    // Missing or Disconnected calls are skipped without querying m_telBasic.
                    if (call != null && call.State != CallStates.Disconnected)
                    {
                        int retval = this.m_telBasic.GetCallInfoStateConnectedId(keyNumber, callKind, out id, out err, out name);
                        if (retval != 0)
                        {
                            // The error code is logged in hexadecimal. For example, 255 appears as
                            // "ff".
                            Log("GetConnectedId Error: {0}", Convert.ToString(retval, 16));
                        }
                        else if (!String.IsNullOrEmpty(id))
                        {
                            // A connected id equal to the device's own number is ignored, and no
                            // event is queued for it.
                            if (!id.Equals(this.m_desc.Number))
                            {
                                if (call.Outbound)
                                {
                                    if (!id.Equals(call.CalledID))
                                    {
                                        // As in GetCalledId, CtiManager.useDialed keeps an
                                        // existing CalledID. In that case only the ConnectedId
                                        // flag goes out.
                                        if (!String.IsNullOrEmpty(call.CalledID) && CtiManager.useDialed)
                                        {
                                            Log("GetConnectedID: Keep original CalledID {0} with ConnectedID {1}", call.CalledID, id);
                                        }
                                        else
                                        {
                                            forceEvent = true;
                                            call.CalledID = this.getDisplayableNumber(id);
                                            // A null name clears CalledName here, unlike
                                            // GetCalledId, which keeps the old name when none is
                                            // reported.
                                            if (name == null)
                                            {
                                                call.CalledName = String.Empty;
                                            }
                                            else
                                            {
                                                call.CalledName = name;
                                            }
                                            Log("GetConnectedId Override Called ID to {0} Name {1}", call.CalledID, call.CalledName);
                                            info |= CallInfoStates.CalledId;
                                        }
                                    }
                                }
                                else if (call.Inbound)
                                {
                                    if (!id.Equals(call.CallerID))
                                    {
                                        forceEvent = true;
                                        call.CallerID = this.getDisplayableNumber(id);
                                        if (name == null)
                                        {
                                            call.CallerName = String.Empty;
                                        }
                                        else
                                        {
                                            call.CallerName = name;
                                        }
                                        Log("GetConnectedId Override Caller ID to {0} and Name {1}", call.CallerID, call.CallerName);
                                        info |= CallInfoStates.CallerId;
                                    }
                                }
                                // An event is queued on both paths, so every connected id other
                                // than the device's own produces a CallInfo event. That includes
                                // calls that are neither Outbound nor Inbound, which get only the
                                // ConnectedId flag.
                                if (forceEvent)
                                {
                                    this.QueueEvent(new DevEventArgs(this, DevEventType.CallInfo, new CallInfoArgs(call, info)));
                                }
                                else
                                {
                                    this.QueueEvent(new DevEventArgs(this, DevEventType.CallInfo, new CallInfoArgs(call, info)));
                                }
                            }
                        }
                    }
                }
                catch (System.Exception e)
                {
                    Log("CallInfo CallerId Error: " + e.Message);
                }
            }
        }


        private void OnCallInfoStateOrigin(int keyNumber, int callKind)
        {
            int retval = 0;
            lock (CtiLock)
            {
                try
                {
                    retval = 0;
                    // The origin arrives through the out parameter. The method's own return value
                    // is not checked.
                    m_telBasic.GetCallInfoStateOrigin(keyNumber, callKind, out retval);
                    CallOrigins orig = (CallOrigins)retval;

                    Log("OnCallInfoStateOrigin {0} on key {1}", orig, keyNumber);
                    CallDescriptor call = FindCallByAddress(keyNumber, callKind);

                    // Only the first Conference origin, seen while no conference call exists,
                    // takes this path. It turns the record at this key into the conference call,
                    // or creates one if there is none. It then sets both names to the localized
                    // "Conference" text and attaches children. The early return skips the
                    // direction update and the m_tspCallInfo notification. Later Conference
                    // origins, once m_confCall is set, fall through to the normal handling below.
                    if ((orig == CallOrigins.Conference) && (m_confCall == null))
                    {
                        if (call == null)
                        {
                            m_confCall = AddCall(keyNumber, callKind);
                        }
                        else
                        {
                            m_confCall = call;
                        }

                        m_confCall.Origin = orig;

                        m_confCall.IsConferenceCall = true;
                        m_confCall.CalledName = Strings.GetString("Conference");
                        m_confCall.CallerName = m_confCall.CalledName;

                        AddChildrenToConference();
                        Log("OnCallInfoStateOrigin Add Conference Call {0}", m_confCall);
                        return;
                    }
                    if (call != null)
                    {
                        Log(String.Format("OnCallInfoStateOrigin {0} for call {1}", orig, call));
                        // A call back at Dialtone after having been connected keeps the origin it
                        // had earlier.
                        if ((call.State == CallStates.Dialtone) && call.HasBeenConnected)
                        {
                            Log("Ignore Origin for Dialtone call previously connected");
                        }
                        else if ((call.State == CallStates.Disconnected) || (call.State == CallStates.Idle))
                        {
                            Log("Ignore Origin for Disconnected/Idle call");
                        }
                        else
                        {
                            call.Origin = orig;
                            // Origin is tested as bit flags. Inbound is checked first, so a value
                            // with both bits counts as inbound. A value with neither bit leaves
                            // Outbound as it was.
                            if ((orig & CallOrigins.Inbound) != 0)
                            {
                                call.Outbound = false;
                            }
                            else if ((orig & CallOrigins.Outbound) != 0)
                            {
                                call.Outbound = true;
                            }

                            if (!call.IsHidden && (m_tspCallInfo != null))
                            {
                                m_tspCallInfo(new CallInfoArgs(call, CallInfoStates.Origin));
                            }

                            // Only an origin exactly equal to External, on a call with no trunk
                            // yet (Trunk of zero or below), queues RefreshTrunk on the thread
                            // pool. The lookup is not done while the lock is held.
                            if ((call.Origin == CallOrigins.External) && (call.Trunk <= 0))
                            {
                                Log("OnCallInfoStateOrigin:  Call RefreshTrunk for external call {0}", call);
                                ThreadPool.QueueUserWorkItem(new WaitCallback(RefreshTrunk), call);
                            }
                        }
                    }
                }
                catch (System.Exception e)
                {
                    Log("OnCallInfoStateOrigin Error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Stores the reported reason on the call, then applies the transfer, reminder and pickup
        /// rules. These rules can hide or unhide calls, set pendingCall, or flip a call's
        /// direction.
        /// </summary>
        private void OnCallInfoStateReason(int keyNumber, int callKind)
        {
            int err = 0;
            int reason = 0;
            lock (this.CtiLock)
            {
                try
                {
                    err = 0;
                    reason = 0;
                    err = m_telBasic.GetCallInfoStateReason(keyNumber, callKind, out reason);
                    CallReasons cr = (CallReasons)reason;
                    // The call is looked up before the error check. A failed query returns without
                    // changing the call.
                    CallDescriptor call = this.FindCallByAddress(keyNumber, callKind);
                    if (err != 0)
                    {
                        Log("GetCallInfoStateReason failed 0x{0}", Convert.ToString(err, 16));
                        return;
                    }
                    bool postUpdate = false;
                    if (call != null)
                    {
                        Log(String.Format("OnCallInfoStateReason {0} for call {1}", cr, call));
                        // The reason is stored on every call found, before any reason-specific
                        // rule runs.
                        call.Reason = cr;
                        if (cr == CallReasons.Transfer)
                        {
                            if (call.IsHidden)
                            {
                                // A hidden transfer call that is no longer Offering is unhidden
                                // and announced through the event queue.
                                if (call.State != CallStates.Offering)
                                {
                                    Log("OnCallInfoStateReason Unhide Transfer Call " + call.ToString());
                                    call.IsHidden = false;
                                    postUpdate = true;
                                }
                                else if (call.Trunk > 0)
                                {
                                    call = this.FindCallByAddress(0, 1);
                                    if ((call != null) && (call.State == CallStates.Ringback))
                                    {
                                        Log("OnCallInfoStateReason: Transfer - Hide consult call {0}", call);
                                        call.IsHidden = true;
                                        call.IsConsultCall = true;
                                        QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(call)));
                                    }
                                }
                            }
                            else if (call.State == CallStates.Disconnected)
                            {
                                // A transfer reason on a Disconnected call makes it pendingCall,
                                // but only if no pending call exists yet. It stays visible only if
                                // it had been connected, and DeleteWait is queued for it.
                                // OnCallStateConnected may later reuse this record for the next
                                // connected call.
                                if (this.pendingCall == null)
                                {
                                    this.pendingCall = call;
                                    call.IsHidden = !call.HasBeenConnected;
                                    Log("OnCallInfoStateReason Transfer set {0} as pending call", call);
                                    ThreadPool.QueueUserWorkItem(new WaitCallback(DeleteWait), call);
                                }
                            }
                            else if (call.State == CallStates.Connected)
                            {
                                postUpdate = true;
                            }
                        }
                        else if (cr == CallReasons.Reminder)
                        {
                            // IsRecalling is cleared again by the busy, conferenced and connected
                            // handlers.
                            call.IsRecalling = true;
                            postUpdate = true;
                        }
                        else if ((cr == CallReasons.Pickup) && call.Outbound)
                        {
                            // A pickup reason turns an outbound call into an inbound one and
                            // forces a queued update.
                            Log("OnCallInfoStateReason: Switch outbound to inbound for Reason = Pickup");
                            call.Outbound = false;
                            postUpdate = true;
                        }
                        // Changes that need the client to re-read the call go through the event
                        // queue. A plain reason update on a visible call goes straight to m_tspCallInfo.
                        if (postUpdate)
                        {
                            QueueEvent(new DevEventArgs(this, DevEventType.CallInfo, new CallInfoArgs(call, CallInfoStates.Reason)));
                        }
                        else if (m_tspCallInfo != null)
                        {
                            if (!call.IsHidden)
                            {
                                m_tspCallInfo(new CallInfoArgs(call, CallInfoStates.Reason));
                            }
                        }
                    }
                    else
                    {
                        // With no call at the key, nothing changes. For a transfer on a key above
                        // 0, the Ringback call at address 0, kind 1 is only logged.
                        Log("OnCallInfoStateReason {0} on key {1}", cr, keyNumber);
                        if (cr == CallReasons.Transfer)
                        {
                            if (keyNumber > 0)
                            {
                                call = FindCallByAddress(0, 1);
                                if ((call != null) && (call.State == CallStates.Ringback))
                                {
                                    Log("OnCallInfoStateReason: Transfer - Consult call {0}.  Not hiding yet.", call);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log("OnCallInfoStateReason Error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Records who redirected the call. For outbound calls it also takes the called party from
        /// the redirection id. The result of the first query is not checked, and any non-empty id
        /// is used.
        /// </summary>
        private void OnCallInfoStateRedirectingId(int keyNumber, int callKind)
        {
            int err = 0;
            String id = null;
            String name = null;
            lock (this.CtiLock)
            {
                try
                {
                    err = 0;
                    id = null;
                    name = null;
                    int retval = this.m_telBasic.GetCallInfoStateRedirectingId(keyNumber, callKind, out id, out err, out name);
                    if (!string.IsNullOrEmpty(id))
                    {
                        CallDescriptor call = this.FindCallByAddress(keyNumber, callKind);
                        if (call != null)
                        {
                            // The trimmed id is stored, and it is this trimmed value that is later
                            // compared with the device's own number.
                            call.RedirectingID = id.Trim();
                            Log("OnCallInfoStateRedirectingId: {0} for call {1}", call.RedirectingID, call);
                            if (call.Outbound)
                            {
                                String callId = null;
                                String callName = null;
                                err = 0;
                                // err is reset and reused as the out error for the second query.
                                retval = this.m_telBasic.GetCallInfoStateRedirectionId(keyNumber, callKind, out callId, out err, out callName);
                                if ((retval == 0) && !String.IsNullOrEmpty(callId))
                                {
                                    Log("OnCallInfoStateRedirectingId:  Set called ID to {0} for {1}", callId, call);
                                    // On outbound calls, the redirection target replaces CalledID
                                    // in displayable form. A null name clears CalledName.
                                    call.CalledID = getDisplayableNumber(callId);
                                    if (callName != null)
                                    {
                                        call.CalledName = callName;
                                    }
                                    else
                                    {
                                        call.CalledName = String.Empty;
                                    }
                                }
                            }
                            // When the redirecting party is the device itself, RedirectingID is
                            // blanked and RedirectingName is left as it was.
                            if (call.RedirectingID.Equals(this.m_desc.Number))
                            {
                                call.RedirectingID = String.Empty;
                                Log("OnCallInfoStateRedirectingId:  Reset Redirecting ID for self");
                            }
                            else if (name != null)
                            {
                                call.RedirectingName = name.Trim();
                            }
                            else
                            {
                                call.RedirectingName = String.Empty;
                            }
                            // An event is queued only when a hidden call that is no longer
                            // Offering is unhidden. Otherwise the new redirecting fields are
                            // stored without being announced from here.
                            if (call.IsHidden && (call.State != CallStates.Offering))
                            {
                                Log("OnCallInfoStateRedirectingId Unhide Transfer Call " + call.ToString());
                                call.IsHidden = false;
                                this.QueueEvent(new DevEventArgs(this, DevEventType.CallInfo, new CallInfoArgs(call, CallInfoStates.RedirectingId)));
                            }
                        }
                    }
                }
                catch (System.Exception e)
                {
                    Log("OnCallInfoStateRedirectingId Error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// err carries the trunk number on success. display drops to false when the trunk is
        /// unchanged, so a repeated report updates nothing visible and queues no event.
        /// </summary>
        private void OnCallInfoStateTrunk(int keyNumber, int callKind)
        {
            int err = 0;
            int result = 0;
            bool display = true;
            lock (CtiLock)
            {
                try
                {
                    err = 0;
                    display = true;
                    result = m_telBasic.GetCallInfoStateTrunk(keyNumber, callKind, out err);
                    if (result != 0)
                    {
                        Log("OnCallInfoStateTrunk Get Trunk Error: {0}", Convert.ToString(result, 16));
                    }

                    CallDescriptor call = FindCallByAddress(keyNumber, callKind);
                    if (call != null)
                    {
                        // When the trunk query fails, RefreshTrunk is queued to try again off the
                        // lock, and the stored trunk is left untouched.
                        if (result != 0)
                        {
                            ThreadPool.QueueUserWorkItem(new WaitCallback(RefreshTrunk), call);
                            return;
                        }

                        if (call.Trunk != err)
                        {
                            // When an inbound call moves to a new trunk, its caller details are
                            // cleared and read again at once by calling GetCallerId inside
                            // CtiLock. This happens before call.Trunk is updated below.
                            if (call.Inbound)
                            {
                                Log("OnCallInfoStateTrunk:  Reset caller ID for {0} on trunk {1}", call, err);
                                call.CallerID = String.Empty;
                                call.CallerName = String.Empty;
                                GetCallerId(call);
                            }
                        }
                        else
                        {
                            display = false;
                        }

                        call.Trunk = err;

                        // Once a Ringback call has a trunk, a duplicate record for the same call
                        // is removed. A copy at address 0, 250 or 251 is preferred for deletion.
                        // For example, with this call on key 3 and a duplicate at address 0, the
                        // duplicate is deleted. If this call is at 250 and the duplicate is on key
                        // 4, this call is deleted and processing continues with the duplicate. If
                        // neither is at those addresses, both are kept.
                        if (call.State == CallStates.Ringback && err > 0)
                        {
                            CallDescriptor duplicate = FindDuplicateCall(call);
                            if (duplicate != null)
                            {
                                if ((duplicate.Address == 0) || (duplicate.Address == 250) || (duplicate.Address == 251))
                                {
                                    Log(String.Format("Remove duplicate offering call on {0} for trunk {1}", duplicate.Address, err));
                                    DeleteCall(duplicate);
                                }
                                else if ((call.Address == 0) || (call.Address == 250) || (call.Address == 251))
                                {
                                    Log(String.Format("Remove duplicate offering call on {0} for trunk {1}", call.Address, err));
                                    DeleteCall(call);
                                    // The log and the Trunk event below now refer to the surviving
                                    // duplicate.
                                    call = duplicate;
                                }
                            }
                        }


                        Log(String.Format("OnCallInfoStateTrunk {0} for call {1}", err, call));
                        if (display)
                        {
                            QueueEvent(new DevEventArgs(this, DevEventType.CallInfo, new CallInfoArgs(call, CallInfoStates.Trunk)));
                        }
                    }
                    else
                    {
                        Log("OnCallInfoStateTrunk {0} on key {1}", err, keyNumber);
                    }
                }
                catch (System.Exception e)
                {
                    Log("OnCallInfoStateTrunk Error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Runs on the thread pool with the unlisted descriptor built by OnCallStateBusy. It waits
        /// 1 s, then checks whether the busy state is still real before adopting it. The lookup and
        /// state query run outside CtiLock. Any exception ends the check quietly, because the catch
        /// logs nothing.
        /// </summary>
        private void CheckBusy(Object state)
        {
            try
            {
                Thread.Sleep(1000);
                CallDescriptor call = state as CallDescriptor;
                int val = 0;
                CallDescriptor curCall = FindCallByAddress(call.Address, call.Kind);

                // If another event created a call at this key during the wait, that call is kept
                // and the busy report is dropped.
                if (curCall == null)
                {
                    int result = m_telBasic.GetCallState(call.Address, call.Kind, out val);
                    if (result == 0)
                    {
                        CallStates state1 = (CallStates)val;
                        if (state1 == CallStates.Busy)
                        {
                            KeyLamp lamp = FindLamp(call.Address);
                            if (lamp != null)
                            {
                                // A busy state with both lamp patterns Off is ignored. If no lamp
                                // is found for the key, the busy is accepted.
                                if ((lamp.Pattern == LampPattern.Off) && (lamp.GreenPattern == LampPattern.Off))
                                {
                                    Log("CheckBusy:  Ignore busy with lamp off for {0}", call);
                                    return;
                                }
                            }
                            lock (CtiLock)
                            {
                                Log("CheckBusy:  Add busy call {0}", call);
                                // The descriptor is added straight to m_calls. OnCallStateBusy
                                // then finds it and takes its normal path. This works because lock
                                // is re-entrant for the thread that already holds CtiLock.
                                this.m_calls.Add(call);
                                OnCallStateBusy(call.Address, call.Kind);
                            }
                        }
                        else
                        {
                            Log("CheckBusy:  State is {0} for call {1}", state1, call);
                        }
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

        private void OnCallStateBusy(int keyNumber, int callKind)
        {
            CallDescriptor call;
            lock (CtiLock)
            {
                try
                {
                    // A busy report for a key with no call is not trusted at once. An outbound
                    // Busy descriptor is built but not listed, and CheckBusy is handed the
                    // decision. The return also skips the voicemail check at the end.
                    call = FindCallByAddress(keyNumber, callKind);
                    if (call == null)
                    {
                        call = new CallDescriptor();
                        call.Address = keyNumber;
                        call.Kind = callKind;
                        call.Outbound = true;
                        call.State = CallStates.Busy;
                        Log("OnCallStateBusy:  Defer unexpected busy on key {0}", keyNumber);
                        ThreadPool.QueueUserWorkItem(new WaitCallback(CheckBusy), call);
                        return;
                    }

                    if (call != null)
                    {
                        call.State = CallStates.Busy;
                        call.IsRecalling = false;
                        call.RedirectingID = String.Empty;
                        call.RedirectingName = String.Empty;
                        Log(String.Format("OnCallStateBusy call {0}", call));
                        // When a call with a trunk has a duplicate on that trunk, it is hidden, so
                        // only one record for the trunk stays visible.
                        if (call.Trunk > 0)
                        {
                            CallDescriptor duplicate = FindDuplicateCall(call);
                            if ((duplicate != null) && !call.IsHidden)
                            {
                                Log(String.Format("OnCallStateBusy Hide Duplicate on address {0}", call.Address));
                                call.IsHidden = true;
                            }
                        }
                        if (!call.IsHidden)
                        {
                            this.m_curCall = call;
                        }
                        // A consult call that was Dialing when busy arrived is dropped by handle.
                        if (call == m_consultCall)
                        {
                            Log("OnCallStateBusy:  call {0} is consult call", call);
                            if (call.PreviousState == CallStates.Dialing)
                            {
                                drop(call.Handle);
                            }
                        }
                        UpdateFeatureMask(false);
                        QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(call)));
                    }
                }
                catch (System.Exception e)
                {
                    Log("OnCallStateBusy Error: " + e.Message);
                }
                // Runs after the busy handling even if it threw, because the exception is caught
                // above, but only while a voicemail message is playing.
                if (m_vmPlaying)
                {
                    OnFinishPlayingVmMessageHandler();
                }
            }
        }

        /// <summary>
        /// Calls with kind 0 stand for the conference itself. The key is recorded in m_confKeys,
        /// with no repeats, and the conference call is created once. The kind-1 call on the same
        /// key is turned into a child. Other kinds become children of m_confCall. Either way the
        /// resulting record is set Conferenced, made visible and current, and announced.
        /// </summary>
        private void OnCallStateConferenced(int keyNumber, int callKind)
        {
            CallDescriptor call;
            lock (CtiLock)
            {
                try
                {
                    call = null;
                    if (callKind == 0)
                    {

                        if (!m_confKeys.Contains(keyNumber))
                        {
                            Log("Add key {0} to conference set", keyNumber);
                            m_confKeys.Add(keyNumber);
                        }

                        if (m_confCall == null)
                        {
                            // The conference record is created on the first kind-0 key. Later
                            // kind-0 keys reuse it, so the state update below always lands on that
                            // one record.
                            m_confCall = AddCall(keyNumber, callKind);
                            m_confCall.IsConferenceCall = true;
                            Log("Create Conference Call {0}", m_confCall);
                            AddChildrenToConference();
                        }
                        call = FindCallByAddress(keyNumber, 1);
                        // The child is linked by handle, and HasChild stops the same handle being
                        // added twice. The child gets its own CallState event before the
                        // conference record's event.
                        if ((call != null) && !call.IsChildCall)
                        {
                            Log("OnCallStateConferenced:  Convert call {0} to child of conference", call);
                            call.IsChildCall = true;
                            if (!m_confCall.HasChild(call.Handle))
                            {
                                m_confCall.AddChild(call.Handle);
                            }
                            QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(call)));
                        }
                        call = m_confCall;
                    }
                    else
                    {
                        call = FindCallByAddress(keyNumber, callKind);
                        if (call == null)
                        {
                            call = AddCall(keyNumber, callKind);
                        }
                        call.IsChildCall = true;
                        // When m_confCall is null, the call is only flagged as a child. It is not
                        // attached to any conference here.
                        if ((m_confCall != null) && !m_confCall.HasChild(call.Handle))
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
                        call.RedirectingID = String.Empty;
                        call.RedirectingName = String.Empty;
                        Log(String.Format("OnCallStateConferenced call {0}", call.ToString()));
                        m_curCall = call;
                        UpdateFeatureMask(false);
                        QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(call)));
                    }
                }
                catch (System.Exception e)
                {
                    Log("OnCallStateConnected Error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Decides which record becomes the connected call, then resets its transient fields and
        /// makes it current. The candidates, in order, are the call at this key, a Dialing call at
        /// address 0 or 250 with kind 1, pendingCall, and finally a new record from AddCall.
        /// </summary>
        private void OnCallStateConnected(int keyNumber, int callKind)
        {
            CallDescriptor call;
            lock (CtiLock)
            {
                try
                {
                    call = FindCallByAddress(keyNumber, callKind);
                    if (call == null)
                    {
                        // Address 250 is tried only when nothing exists at address 0, kind 1.
                        CallDescriptor ringback = FindCallByAddress(0, 1);
                        if (ringback == null)
                        {
                            ringback = FindCallByAddress(250, 1);
                        }
                        // A Dialing call is moved to this key, so the record that was dialing
                        // becomes the connected one.
                        if ((ringback != null) && (ringback.State == CallStates.Dialing))
                        {
                            Log("OnCallStateConnected: Reuse Dialing call {0} for connected call on key {1}", ringback, keyNumber);
                            call = ringback;
                            call.Address = keyNumber;
                            call.Kind = callKind;
                        }
                        else if (pendingCall != null)
                        {
                            // pendingCall is not reused when both it and the address-0/250 call
                            // have different positive trunks. For example, with trunks 5 and 9,
                            // call stays null, so the block below changes nothing and no CallState
                            // event is queued.
                            if ((ringback != null) && (ringback.Trunk > 0) &&
                                 (pendingCall.Trunk > 0) && (ringback.Trunk != pendingCall.Trunk))
                            {
                                Log("OnCallStateConnected:  Do not reuse pending call {0}", pendingCall);
                            }
                            else
                            {
                                Log("OnCallStateConnected: Reuse Pending call {0} for connected call on key {1}", pendingCall, keyNumber);
                                call = pendingCall; 
                                call.Address = keyNumber;
                                call.Kind = callKind;
                                pendingCall = null;
                            }
                        }
                        else
                        {
                            call = AddCall(keyNumber, callKind);                            
                        }
                    }
                    else if ((pendingCall != null) && call.IsHidden)
                    {
                        Log("OnCallStateConnected: Reuse Pending call {0} for hidden call {1}", pendingCall, call);
                        DeleteCall(call);
                        call = pendingCall;
                        call.Address = keyNumber;
                        call.Kind = callKind;
                        pendingCall = null;
                    }
                    // pendingCall is cleared when it became the connected call. A Disconnected
                    // pending call has its state read again, but only for logging, and is then
                    // cleared. An Idle pending call is deleted.
                    if (pendingCall != null)
                    {
                        if (call == pendingCall)
                        {
                            pendingCall = null;
                            Log("OnCallStateConnected:  Reset pending call for Connected");
                        }
                        else if (pendingCall.State == CallStates.Disconnected)
                        {
                            int val = 0;
                            Log("OnCallStateConnected:  Recheck pending call {0}", pendingCall);
                            m_telBasic.GetCallState(pendingCall.Address, pendingCall.Kind, out val);
                            CallStates state = (CallStates)val;
                            Log("OnCallStateConnected:  Recheck pending call {0} now in state {1}", pendingCall, state);
                            pendingCall = null;
                        }
                        else if (pendingCall.State == CallStates.Idle)
                        {
                            Log("OnCallStateConnected:  Delete pending {0}", pendingCall);
                            DeleteCall(pendingCall);
                        }
                    }
                    if (call != null)
                    {
                        call.IsRecalling = false;
                        call.RedirectingID = String.Empty;
                        call.RedirectingName = String.Empty;
                        call.ParkLocation = String.Empty;
                        // A finished transfer reason is cleared once the call connects. Other
                        // reasons stay.
                        if (call.Reason == CallReasons.Transfer)
                        {
                            call.Reason = CallReasons.None;
                        }
                        if (call.Address != keyNumber)
                        {
                            Log("OnCallStateConnected:  Switch address of call {0} to {1}", call, keyNumber);
                            call.Address = keyNumber;
                        }
                        // A repeated Connected event changes no state, but the field resets above
                        // still apply and the CallState event is still queued.
                        if (call.State == CallStates.Connected)
                        {
                            Log("OnCallStateConnected Duplicate Event for {0}", call);
                        }
                        else
                        {
                            // Reaching Connected straight from Dialtone marks the call as not
                            // outbound.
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
                        if ((m_xferCall != null) && call.Equals(m_xferCall))
                        {
                            Log("OnCallStateConnected for Transfer Call.  Reset Transfer Call");
                            m_xferCall = null;
                        }

                        Log(String.Format("OnCallStateConnected call {0} from state {1}", call.ToString(), call.PreviousState));
			            // IsValid is set only when HasBeenConnected is still false.
			            if (!call.HasBeenConnected)
            			   call.IsValid = true;
                        // When a call with a trunk has a duplicate that is the pending call, that
                        // duplicate is hidden. With no duplicate, a call that is still hidden, as
                        // can happen on the repeated-event path, is shown.
                        if (call.Trunk > 0)
                        {
                            CallDescriptor duplicate = FindDuplicateCall(call);

                            if (duplicate != null)
                            {
                                if (duplicate == pendingCall)
                                {
                                    Log("OnCallStateConnected:  Hide pending call {0} on same trunk", duplicate);
                                    duplicate.IsHidden = true;
                                }
                            }
                            else if (call.IsHidden)
                            {
                                call.IsHidden = false;
                                Log(String.Format("Unhide Connected call {0} on address {1} with handle {2}",
                                    call, call.Address, Convert.ToString(call.Handle, 16)));
                            }
                        }
                        // A visible connected call becomes both the current and the active call
                        // before the feature mask is recalculated.
                        if (!call.IsHidden)
                        {
                            m_curCall = call;
                            this.m_actCall = call;
                        }
                        call.ParkLocation = String.Empty;
                        UpdateFeatureMask(false);
                        QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(call)));
                    }
                }
                catch (System.Exception e)
                {
                    Log("OnCallStateConnected Error: " + e.Message);
                    Log(e.StackTrace);
                }
                // Logged after every connected event, including one that ended in an exception.
                Log(String.Format("Post-Connect Mask = {0}", m_FeatureMask));
            }
        }
    }
}
