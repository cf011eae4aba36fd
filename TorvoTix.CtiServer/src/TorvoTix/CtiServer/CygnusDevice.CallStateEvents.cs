/*
 * Turns per-key call-state notifications from the telephone layer into changes on CallDescriptor
 * objects and queued CallState events. Every handler takes CtiLock, looks up the call by key
 * number and call kind (or adds one), sets its state and flags, and updates the shared pointers
 * m_curCall, m_actCall, pendingCall, m_consultCall and m_confCall. It then refreshes the feature
 * mask and queues an event. A disconnected call can be parked in pendingCall so that its deletion
 * waits; later Offering, DialTone or Idle events reuse, delete or skip it. Calls on a trunk that
 * FindDuplicateCall matches to another call are hidden, and exceptions are caught inside the lock.
 */
using System;
using System.Timers;
using System.Collections.Generic;
using BraviRia;
using ElriNia;


namespace TorvoTix.CtiServer
{
    /// <summary>
    /// An implementation of a TorvoTix CtiDevice for CYGNUSCOM components
    /// </summary>
    public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler,
        IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
    {
        #region CYGNUSCOM Events
        // Call state changed events

        private void OnCallStateDialing(int keyNumber, int callKind)
        {
            // Handles a Dialing notification. All work happens under CtiLock so these handlers
            // never interleave with each other on the shared call list and pointers.
            CallDescriptor cd;
            bool queueIt;
            CallDescriptor dupCall;
            lock (CtiLock)
            {
                try
                {
                    // When no call exists for this key and kind, a new outbound call is created
                    // and takes lastDialed as its CalledID. lastDialed is then emptied so the
                    // number is used by one call only.
                    cd = FindCallByAddress(keyNumber, callKind);
                    if (cd == null)
                    {
                        cd = AddCall(keyNumber, callKind);
                        cd.Outbound = true;
                        if (!string.IsNullOrEmpty(lastDialed))
                        {
                            cd.CalledID = lastDialed;
                            lastDialed = string.Empty;
                        }
                    }
                    if (cd != null)
                    {
                        // Computed before the state is changed. A call already in Dialing gives
                        // false, so a repeated Dialing notification updates the call but raises no
                        // second event. A call in Dialtone gives true.
                        queueIt = cd.State != CallStates.Dialing;
                        // A Busy call keeps its Busy state. queueIt is still true for it, so an
                        // event is queued carrying the Busy state.
                        if (cd.State == CallStates.Busy)
                        {
                            Log("OnCallStateDialing:  Leave state = Busy for call {0}", cd);
                        }
                        else
                        {
                            cd.State = CallStates.Dialing;
                        }
                        // Recall and redirecting data are cleared on every state change in this
                        // file, so stale redirect details never follow a call into a new state.
                        cd.IsRecalling = false;
                        cd.RedirectingID = string.Empty;
                        cd.RedirectingName = string.Empty;
                        // Unhides the call so it can be shown while dialing. The trunk check below
                        // can hide it again in the same pass.
                        if (cd.IsHidden)
                        {
                            Log("OnCallStateDialing Reset Hidden flag for {0}", cd);
                            cd.IsHidden = false;
                        }
                        Log(string.Format("OnCallStateDialing call {0}", cd.ToString()));
                        m_curCall = cd;
                        // Only calls with a known trunk (above 0) are checked for duplicates. When
                        // another call matches, this one is hidden rather than the other.
                        if (cd.Trunk > 0)
                        {
                            dupCall = FindDuplicateCall(cd);
                            if (dupCall != null && !cd.IsHidden)
                            {
                                Log(string.Format("OnCallStateDialing Hide Duplicate on address {0}", cd.Address));
                                cd.IsHidden = true;
                            }
                        }
                        // While a consult is awaited, the dialing call becomes the consult call;
                        // waitForConsult itself is left set.
                        if (waitForConsult)
                        {
                            m_consultCall = cd;
                        }
                        // The feature mask is refreshed before the event is queued, and it is
                        // refreshed even when the event is skipped.
                        UpdateFeatureMask(false);
                        if (queueIt)
                        {
                            QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(cd)));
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

        /// <summary>
        /// Handles dial tone on a key. It first settles any pending call and carries its dialed
        /// number forward, then creates or reuses the call for this key and marks it as an outbound
        /// call in Dialtone.
        /// </summary>
        private void OnCallStateDialTone(int keyNumber, int callKind)
        {
            bool queueIt;
            CallDescriptor primaryCall, dialToneCall;

            lock (CtiLock)
            {
                try
                {
                    // Only the conference-pending branch below clears this, which stops the state
                    // update and the event for that call.
                    queueIt = true;
                    // A waiting disconnected call is deleted now. If it was outbound with a
                    // number, that number moves to lastDialed so the new dial-tone call below can
                    // inherit it.
                    if (pendingCall != null)
                    {
                        Log("OnCallStateDialtone: Delete pending call {0}", pendingCall);
                        if (pendingCall.Outbound && !string.IsNullOrEmpty(pendingCall.CalledID))
                        {
                            Log("OnCallStateDialtone: Set lastDialed = {0} from pendingCall", pendingCall.CalledID);
                            lastDialed = pendingCall.CalledID;
                        }
                        DeleteCall(pendingCall);
                    }
                    else
                    {
                        // With no pending call, the primary appearance (key 0, kind 1) is checked
                        // instead. Its number is carried over only if it is an outbound Dialing
                        // call with a CalledID and CtiManager.useDialed is set.
                        primaryCall = FindCallByAddress(0, 1);

                        if (primaryCall != null)
                        {
                            if (primaryCall.Outbound && primaryCall.State == CallStates.Dialing
                                && !string.IsNullOrEmpty(primaryCall.CalledID) && CtiManager.useDialed)
                            {
                                Log("OnCallStateDialtone: Set lastDialed = {0} from Dialing call ",
                                    primaryCall.CalledID, primaryCall.ToString());
                                lastDialed = primaryCall.CalledID;
                            }
                        }
                    }
                    // The call for this key may already exist, for example a held call that now
                    // gets dial tone, in which case it is reused and not re-created.
                    dialToneCall = FindCallByAddress(keyNumber, callKind);
                    if (dialToneCall == null)
                    {
                        dialToneCall = AddCall(keyNumber, callKind);

                        // lastDialed is consumed here as in OnCallStateDialing, so only the first
                        // call created after it was set receives it.
                        if (!string.IsNullOrEmpty(lastDialed))
                        {
                            dialToneCall.CalledID = lastDialed;
                            lastDialed = string.Empty;
                            Log("OnCallStateDialtone: Set CalledID to last dialed number of " + dialToneCall.CalledID);
                        }
                        dialToneCall.Outbound = true;
                        // While a conference is pending, the new call is kept hidden in state
                        // Unknown and no event is raised. ConfWait runs on the thread pool with
                        // this call. OnCallStateOnHoldPendConf clears confPending.
                        if (confPending)
                        {
                            dialToneCall.State = CallStates.Unknown;
                            Log("OnCallStateDialtone:  Defer event with ConfPending for call {0}", dialToneCall);
                            queueIt = false;
                            dialToneCall.IsHidden = true;
                            System.Threading.ThreadPool.QueueUserWorkItem(ConfWait, dialToneCall);
                        }
                        else if (waitForConsult)
                        {
                            Log("OnCallStateDialtone:  Set call {0} as consult", dialToneCall);
                            m_consultCall = dialToneCall;
                            dialToneCall.IsConsultCall = true;
                        }
                    }
                    else if (dialToneCall.State == CallStates.OnHoldPendTransfer || dialToneCall.State == CallStates.OnHoldPendConf)
                    {
                        // Ignore secondary dial tone on held calls
                        foreach (CallDescriptor call in m_calls)
                        {
                            // Look for an Outbound call on this key
                            if (call.State == CallStates.Dialtone)
                            {
                                Log("OnCallStateDialTone Ignore duplicate on key {0} for call {1}", keyNumber, call);
                                // There is already an active Outbound which covers this event
                                return;
                            }
                        }
                    }

                    // Skipped only for the call deferred by the conference-pending branch.
                    if (queueIt && dialToneCall != null)
                    {
                        // Outbound is forced to true even for an existing call, since a call at
                        // dial tone is one this device is placing.
                        dialToneCall.State = CallStates.Dialtone;
                        dialToneCall.IsRecalling = false;
                        dialToneCall.RedirectingID = string.Empty;
                        dialToneCall.RedirectingName = string.Empty;
                        dialToneCall.Outbound = true;
                        if (dialToneCall.IsHidden)
                        {
                            Log("OnCallStateDialtone Reset Hidden flag for {0}", dialToneCall);
                            dialToneCall.IsHidden = false;
                        }
                        // Stops this call from being treated as a call awaiting deletion once it
                        // is live again.
                        if (dialToneCall == pendingCall)
                        {
                            Log("OnCallStateDialtone:  Clear pending call");
                            pendingCall = null;
                        }
                        m_curCall = dialToneCall;

                        // pagePending is a one-shot flag. The first dial-tone call after it is set
                        // becomes pageCall and the flag is cleared.
                        if (pagePending)
                        {
                            pageCall = dialToneCall;
                            pagePending = false;
                            Log("OnCallStateDialTone:  Set call {0} as page call", dialToneCall);
                        }
                        Log(string.Format("OnCallStateDialTone call {0}", dialToneCall.ToString()));
                        UpdateFeatureMask(false);
                        // This covers existing calls as well as new ones, so a reused held call
                        // can become the consult call too.
                        if (waitForConsult)
                        {
                            m_consultCall = dialToneCall;
                            dialToneCall.IsConsultCall = true;
                        }

                        QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(dialToneCall)));
                    }
                }
                catch (Exception ex)
                {
                    Log("OnCallStateDialTone Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Handles a disconnect. Conference keys are only removed from m_confKeys. For other keys
        /// the call either becomes the pending call, whose deletion waits, or is marked
        /// Disconnected and later deleted by the Idle handler.
        /// </summary>
        private void OnCallStateDisconnected(int keyNumber, int callKind)
        {
            CallDescriptor disconnectedCall, dupCall;

            lock (CtiLock)
            {
                try
                {
                    // A kind 0 event on a key held in m_confKeys is a conference leg. Removing the
                    // last such key deletes m_confCall. This branch queues no event, but the
                    // feature mask is still refreshed after the try block.
                    if (callKind == 0 && m_confKeys.Contains(keyNumber))
                    {
                        m_confKeys.Remove(keyNumber);
                        if (m_confKeys.Count == 0 && m_confCall != null)
                        {
                            DeleteCall(m_confCall);
                        }
                    }
                    else
                    {
                        disconnectedCall = FindCallByAddress(keyNumber, callKind);
                        if (disconnectedCall != null)
                        {
                            Log("OnCallStateDisconnected call {0}", disconnectedCall);

                            // An Offering call that disconnects while a different call is pending
                            // causes that older pending call to be deleted, so the new one can
                            // take the slot.
                            if (pendingCall != null && pendingCall != disconnectedCall
                                && disconnectedCall.State == CallStates.Offering)
                            {
                                Log("OnCallStateDisconnected:  Deleting current pending call {0}", pendingCall);
                                DeleteCall(pendingCall);
                            }

                            // Decides whether this call becomes pendingCall. That happens for an
                            // Offering call (unless it is invalidated), a Dialing call with no
                            // trunk, the consult call unless Busy, and a Connected call that is
                            // the parker or has a ParkLocation.
                            if (pendingCall == null)
                            {
                                if (disconnectedCall.State == CallStates.Offering)
                                {
                                    bool makePending = true;
                                    if (m_actCall != null)
                                    {
                                        // Offering calls that match the active call are marked
                                        // invalid and not kept. For example, an active call on
                                        // trunk 5 and an offering call on trunk 5 give IsValid
                                        // false.
                                        if (m_actCall.Trunk > 0)
                                        {
                                            // Don't set an inbound call to pending if we have an active call and they are same trunk
                                            if (m_actCall.Trunk == disconnectedCall.Trunk)
                                            {
                                                Log("OnCallStateDisconnected: Set {0} as invalid with active call for same trunk", disconnectedCall);
                                                makePending = false;
                                                disconnectedCall.IsValid = false;
                                            }
                                        }
                                        else
                                        {
                                            // Don't set an inbound call to pending if we have an active call to the same caller ID
                                            if (m_actCall.Inbound && !string.IsNullOrEmpty(disconnectedCall.CallerID)
                                                && string.Compare(disconnectedCall.CallerID, m_actCall.CallerID) == 0)
                                            {
                                                Log("OnCallStateDisconnected: Set {0} as invalid with active call from same caller", disconnectedCall);
                                                makePending = false;
                                                disconnectedCall.IsValid = false;
                                            }
                                        }
                                    }
                                    if (makePending)
                                    {
                                        Log("OnCallStateDisconnected:  Set {0} as Pending Call", disconnectedCall);
                                        pendingCall = disconnectedCall;
                                    }
                                }
                                else if (disconnectedCall.State == CallStates.Dialing && disconnectedCall.Trunk <= 0)
                                {
                                    Log("OnCallStateDisconnected:  Set {0} as Pending Call", disconnectedCall);
                                    pendingCall = disconnectedCall;
                                }
                                else if (disconnectedCall == m_consultCall
                                    && disconnectedCall.State != CallStates.Busy)
                                {
                                    Log("OnCallStateDisconnected:  Set Consult call {0} as Pending Call", disconnectedCall);
                                    pendingCall = disconnectedCall;
                                }
                                else if (disconnectedCall.State == CallStates.Connected)
                                {
                                    if (disconnectedCall == parker || !string.IsNullOrEmpty(disconnectedCall.ParkLocation))
                                    {
                                        Log("OnCalLStateDisconnected:  Set parked call {0} as Pending Call", disconnectedCall);
                                        pendingCall = disconnectedCall;
                                    }
                                }
                            }
                            // A parked call keeps its ParkHold state and never stays pending. Its
                            // address is moved out of the key range once, so key 3 becomes 1003,
                            // while an address already at 1000 or above is left alone, as in
                            // OnCallStateParkHold.
                            if (disconnectedCall.State == CallStates.ParkHold)
                            {
                                Log("OnCallStateDisconnected:  Ignore disconnect for parked call {0}", disconnectedCall);
                                if (disconnectedCall == pendingCall)
                                {
                                    pendingCall = null;
                                }
                                if (disconnectedCall.Address < 1000)
                                {
                                    disconnectedCall.Address += 1000;
                                }
                            }
                            else
                            {
                                // All calls that are not parked are marked Disconnected, whether
                                // or not they became pending.
                                disconnectedCall.State = CallStates.Disconnected;
                            }
                            disconnectedCall.IsRecalling = false;
                            disconnectedCall.RedirectingID = string.Empty;
                            disconnectedCall.RedirectingName = string.Empty;
                            // Same duplicate-trunk rule as the other handlers: when
                            // FindDuplicateCall returns a match, this call is hidden.
                            if (disconnectedCall.Trunk > 0)
                            {
                                dupCall = FindDuplicateCall(disconnectedCall);
                                if (dupCall != null && !disconnectedCall.IsHidden)
                                {
                                    Log(string.Format("OnCallStateDisconnected Hide Duplicate on address {0}", disconnectedCall.Address));
                                    disconnectedCall.IsHidden = true;
                                }
                            }

                            // A hidden call never becomes the current call, so it cannot drive the
                            // feature mask.
                            if (!disconnectedCall.IsHidden)
                            {
                                m_curCall = disconnectedCall;
                            }
                            if (disconnectedCall == m_actCall)
                            {
                                m_actCall = null;
                            }
                            // The pending call's deletion runs later on the thread pool through
                            // DeleteWait. Other disconnected calls stay in the list until an Idle
                            // event deletes them.
                            if (disconnectedCall == pendingCall)
                            {
                                System.Threading.ThreadPool.QueueUserWorkItem(DeleteWait, disconnectedCall);
                            }

                            // The event is raised for every call found here, parked ones included.
                            QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(disconnectedCall)));
                        }
                        else
                        {
                            Log("OnCallStateDisconnected:  No call for key {0} kind {1}", keyNumber, callKind);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("OnCallStateDisconnected Error: " + ex.Message);
                }
                // Placed after the try block, so the mask is refreshed after conference-key
                // removal, after a missing call, and after an exception.
                UpdateFeatureMask(false);    
            }
        }

        /// <summary>
        /// Handles an Idle notification. It removes the call unless it is pending or parked, and it
        /// may end voicemail playback at the end.
        /// </summary>
        private void OnCallStateIdle(int keyNumber, int callKind)
        {
            bool finishVm;

            lock (CtiLock)
            {
                // Voicemail playback is finished at the end only if it was playing when the event
                // came in and no inbound call went idle. The early return for a false Idle skips
                // it.
                finishVm = m_vmPlaying;
                try
                {
                    CallDescriptor idleCall = FindCallByAddress(keyNumber, callKind);

                    if (idleCall != null)
                    {
                        // Ignore pseudo Idle event on a call that is still connected or ringing back
                        if (idleCall.State == CallStates.Connected || idleCall.State == CallStates.Offering || idleCall.State == CallStates.Ringback)
                        {
                            int realState = (int)CallStates.Idle;
                            m_telBasic.GetCallState(keyNumber, callKind, out realState);

                            if (realState == (int)CallStates.Connected || realState == (int)CallStates.Ringback)
                            {
                                Log("Ignore false OnCallStateIdle for {0}", idleCall);
                                return;
                            }
                        }

                        Log(string.Format("OnCallStateIdle call {0}", idleCall.ToString()));
                        // A parked call is kept in the list and no event is raised. It only stops
                        // being the current call, and the mask is refreshed with true.
                        if (idleCall.State == CallStates.ParkHold)
                        {
                            Log("OnCallStateIdle:  Ignore idle for parked call {0}", idleCall);
                            if (m_curCall == idleCall)
                            {
                                m_curCall = null;
                            }
                            UpdateFeatureMask(true);
                        }
                        else
                        {
                            // For other calls, the state is set to Idle and they stop being the
                            // current or voicemail call. This handler itself queues no CallState
                            // event.
                            idleCall.State = CallStates.Idle;
                            if (idleCall == m_curCall)
                            {
                                m_curCall = null;
                            }

                            if (idleCall == voCall)
                            {
                                voCall = null;
                            }

                            // The pending call is not deleted here. Its removal was already handed
                            // to DeleteWait when it disconnected, or a later Offering or DialTone
                            // event reuses or deletes it.
                            if (idleCall != pendingCall)
                            {
                                DeleteCall(idleCall);
                            }
                            else
                            {
                                Log("OnCallStateIdle:  Defer delete of pending call");
                            }

                            // An inbound call going idle cancels the voicemail finish step.
                            if (idleCall.Inbound)
                                finishVm = false;
                        }
                    }
                    else
                    {
                        Log("OnCallStateIdle for key {0} kind {1}", keyNumber, callKind);

                        // An unknown kind 2 (secondary) appearance whose key has a primary (kind
                        // 1) call schedules RefreshCallStates on the thread pool with 500 as its
                        // argument. It does nothing directly to the primary call.
                        if (callKind == 2)
                        {
                            CallDescriptor primaryCall = FindCallByAddress(keyNumber, 1);
                            if (primaryCall != null)
                            {
                                Log("OnCallStateIdle invoke RefreshCallStates for {0}", primaryCall);
                                // This is neccessary so that other line appearances that are out of sync will get updated.
                                System.Threading.ThreadPool.QueueUserWorkItem(RefreshCallStates, 500);
                            }
                        }
                        // refresh the feature mask when the idle call was not associated with a CallDescriptor
                        else if (m_curCall != null) UpdateFeatureMask(true);
                    }
                }
                catch (Exception ex)
                {
                    Log("OnCallStateIdle Error: " + ex.Message);
                }
                // Runs outside the try block but still under CtiLock, so the handler is called
                // while the lock is held.
                if (finishVm)
                    OnFinishPlayingVmMessageHandler();
            }
        }

        /// <summary>
        /// Handles an incoming Offering. It resolves which CallDescriptor represents the call,
        /// reusing a pending call where it can. It then reads the trunk, hides duplicates and
        /// non-alerting appearances, fills in caller and called data, and raises the event.
        /// </summary>
        private void OnCallStateOffering(int keyNumber, int callKind, int callFeature)
        {
            lock (CtiLock)
            {
                try
                {
                    // A zero feature value drops the whole event before any lookup, so no call is
                    // created for it.
                    if (callFeature == 0)
                    {
                        // Avaya sometimes puts a phantom call on a line appearance if it does not have a real call
                        Log("Ignore Offering call on key {0} with null callFeature", keyNumber);
                        return;
                    }
                    // The cast is done only when callFeature is nonzero.
                    CallFeatures features = (CallFeatures)callFeature;

                    // An existing call is handled in one of three ways. If it has a different
                    // address, it is re-keyed to this key. If it is the pending call, it is
                    // deleted and rebuilt below. If it is hidden while a pending call exists, it
                    // is replaced by the pending call with its identity fields cleared.
                    CallDescriptor cd = FindCallByAddress(keyNumber, callKind);
                    if (cd != null)
                    {
                        // There are multiple cases where a CallDescriptor found by key can have a different state
                        // and we don't want to delete and re-add it. We shouldn't test the state of an existing call.
                        if (cd.Address != keyNumber)
                        {
                            Log("OnCallStateOffering:  Switch call address to {0} for call {1}", keyNumber, cd);
                            cd.Address = keyNumber;
                            cd.Kind = callKind;
                        }
                        else if (cd == pendingCall)
                        {
                            Log("OnCallStateOffering:  Delete pending call {0} with new offering on key", cd);
                            DeleteCall(cd);
                            cd = null;
                        }
                        else if (pendingCall != null && cd.IsHidden)
                        {
                            // reuse the pendingCall for hidden calls instead of creating a more.
                            Log("OnCallStateOffering: Reuse Pending call {0} for hidden call {1}", pendingCall, cd);
                            DeleteCall(cd);
                            cd = pendingCall;
                            cd.Address = keyNumber;
                            cd.Kind = callKind;
                            cd.IsConsultCall = false;
                            cd.CalledID = string.Empty;
                            cd.CalledName = string.Empty;
                            cd.RedirectingID = string.Empty;
                            cd.RedirectingName = string.Empty;
                            pendingCall = null;
                        }
                    }

                    // A Connected call found on this key does not receive the offering. A new or
                    // reused descriptor takes its place in cd, and the connected one is left as it
                    // was.
                    if (cd == null || cd.State == CallStates.Connected)
                    {
                        // A pending call on exactly this key and kind is simply kept alive. cd is
                        // not replaced in that case, so when cd was null nothing further happens
                        // and no event is queued.
                        if (pendingCall != null && keyNumber == pendingCall.Address && callKind == pendingCall.Kind)
                        {
                            Log("OnCallStateOffering:  Clear Pending delete of call {0}", pendingCall);
                            pendingCall = null;
                        }
                        else
                        {
                            // A pending call that never connected and sits on address 0, 250 or
                            // 251 is reused for the new offering. Otherwise a new inbound call is
                            // added.
                            bool reusePendingCall = false;
                            if (pendingCall != null)
                            {
                                if (!pendingCall.HasBeenConnected)
                                {
                                    if (pendingCall.Address == 0 || pendingCall.Address == 250 ||
                                        pendingCall.Address == 251)
                                    {
                                        cd = pendingCall;
                                        cd.Address = keyNumber;
                                        cd.Kind = callKind;
                                        pendingCall = null;
                                        Log("OnCallStateOffering:  Reuse pending call {0}", cd);
                                        reusePendingCall = true;
                                    }
                                }
                            }
                            if (!reusePendingCall)
                            {
                                cd = AddCall(keyNumber, callKind);
                                cd.Outbound = false;
                                Log("OnCallStateOffering:  Add call {0}", cd);
                            }
                        }
                    }

                    if (cd != null)
                    {
                        if (cd.IsHidden)
                        {
                            Log("OnCallStateOffering Reset Hidden flag for {0}", cd);
                            cd.IsHidden = false;
                        }
                        // Covers a pending call reused through the hidden-call branch above, so it
                        // is no longer treated as awaiting deletion.
                        if (pendingCall != null && cd.Equals(pendingCall))
                        {
                            Log("OnCallStateOffering:  Clear Pending delete of call {0}", pendingCall);
                            pendingCall = null;
                        }
                        // The trunk is only looked up while unknown. A non-zero return is logged
                        // in hex (for example 31 is logged as 1f), and the trunk value is still
                        // used if positive.
                        if (cd.Trunk <= 0)
                        {
                            int trunk = 0;
                            int result = m_telBasic.GetCallInfoStateTrunk(keyNumber, callKind, out trunk);
                            if (result != 0)
                            {
                                Log("OnCallStateOffering Get Trunk Error: {0}", Convert.ToString(result, 16));
                            }
                            if (trunk > 0)
                            {
                                // cd.Trunk is at most 0 here, so any positive trunk differs. The
                                // caller ID is therefore always cleared and read again when a
                                // trunk first appears.
                                if (trunk != cd.Trunk)
                                {
                                    // A trunk that we previously ignored but now need to display
                                    // Get the caller ID even if it was already set (likely a dial tone call)
                                    cd.CallerID = string.Empty;
                                    cd.CallerName = string.Empty;
                                    GetCallerId(cd);
                                }
                                cd.Trunk = trunk;
                                // On a trunk match, if the other call sits on address 0, 250 or
                                // 251, that call is hidden and gets its own event with CanRedirect
                                // from these features. Otherwise this call is the one hidden.
                                CallDescriptor dupCall = FindDuplicateCall(cd);
                                if (dupCall != null)
                                {
                                    if (dupCall.Address == 0 || dupCall.Address == 250 || dupCall.Address == 251)
                                    {
                                        // On IP Office dupCall is real call and cd is virtual call. Swap so both show
                                        dupCall.IsHidden = true;
                                        dupCall.CanRedirect = (((int)features & BUTTON_MASK) != 0);
                                        QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(dupCall)));
                                        Log(string.Format("Hiding duplicate offering call on {0} for trunk {1}", dupCall, trunk));
                                    }
                                    else
                                    {
                                        // On true Cygnus, dupCall is virtual call and cd is real one. Swap not needed
                                        cd.IsHidden = true;
                                        Log(string.Format("Hiding duplicate offering call on {0} for trunk {1}", cd, trunk));
                                    }
                                }
                            }
                        }
                        // IsValid is set to true here, which undoes the invalid mark the
                        // disconnect handler may have put on a call on this key.
                        cd.State = CallStates.Offering;
                        cd.IsRecalling = false;
                        cd.RedirectingID = string.Empty;
                        cd.RedirectingName = string.Empty;
                        cd.IsValid = true;
                        // For visible calls on keys 1 to 249, and only when m_showAll is off, a
                        // call-appearance or fast-key lamp that is not green hides the call unless
                        // IsAlerting is true. A missing lamp or another key type leaves the flag
                        // as it is.
                        if (!cd.IsHidden && !m_showAll && cd.Address > 0 && cd.Address < 250)
                        {
                            // Check that the call's line appearance is alerting before we display it
                            // Need this check because session 0 could get the event out of order
                            // This check will cause IsHidden for a brief period of time if the alert event is late
                            KeyLamp lamp = FindLamp(cd.Address);
                            if (lamp != null && (lamp.KeyType == DeviceTypes.CallAppearance || lamp.KeyType == DeviceTypes.Fastkey))
                            {
                                if (lamp.Color != LampColor.Green)
                                {
                                    cd.IsHidden = !IsAlerting;
                                }
                            }
                        }
                        // Only a visible offering call becomes the current call.
                        if (!cd.IsHidden)
                        {
                            m_curCall = cd;
                        }
                        // Redirect is allowed when any bit of BUTTON_MASK is set in the feature
                        // value.
                        cd.CanRedirect = (((int)features & BUTTON_MASK) != 0);
                        // Caller and called numbers are fetched only when still empty, so numbers
                        // set earlier, for example by the trunk step, are kept.
                        if (string.IsNullOrEmpty(cd.CallerID))
                        {
                            // Do this before we raise event
                            GetCallerId(cd);
                        }
                        if (string.IsNullOrEmpty(cd.CalledID))
                        {
                            // Do this before we raise event
                            GetCalledId(cd);
                        }
                        Log(string.Format("OnCallStateOffering call {0} with features {1}", cd.ToString(), features));
                        UpdateFeatureMask(false);
                        // The reason query is made after the event is queued, for the same key and
                        // kind.
                        QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(cd)));

                        // Temporary fix for BLF issue where the state does not change going to Ringback and Redirect key not updated
                        OnCallInfoStateReasonQ(keyNumber, callKind);
                    }
                }
                catch (Exception ex)
                {
                    Log("OnCallStateOffering Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Marks a call on hold, creating one if the key has none. It stops being the active and
        /// current call.
        /// </summary>
        private void OnCallStateOnHold(int keyNumber, int callKind)
        {
            CallDescriptor cd, dupCall;

            lock (CtiLock)
            {
                try
                {
                    cd = FindCallByAddress(keyNumber, callKind);

                    if (cd == null)
                    {
                        cd = AddCall(keyNumber, callKind);
                    }

                    if (cd != null)
                    {
                        cd.State = CallStates.OnHold;
                        cd.IsRecalling = false;
                        cd.RedirectingID = string.Empty;
                        cd.RedirectingName = string.Empty;
                        Log(string.Format("OnCallStateOnHold call {0}", cd.ToString()));
                        if (cd == m_actCall)
                        {
                            m_actCall = null;
                        }
                        if (cd == m_curCall)
                        {
                            m_curCall = null;
                        }
                        // A call whose previous state was Unknown, such as the one deferred by the
                        // conference-pending dial-tone branch, is kept hidden. This handler never
                        // unhides a call.
                        if (cd.PreviousState == CallStates.Unknown)
                        {
                            cd.IsHidden = true;
                            Log(string.Format("OnCallStateOnHold:  Leave call hidden with previous state Unknown for {0}", cd.ToString()));
                        }
                        // Same duplicate-trunk rule: when FindDuplicateCall returns a match, this
                        // call is hidden.
                        if (cd.Trunk > 0)
                        {
                            dupCall = FindDuplicateCall(cd);
                            if (dupCall != null && !cd.IsHidden)
                            {
                                Log(string.Format("OnCallStateOnHold Hide Duplicate on address {0}", cd.Address));
                                cd.IsHidden = true;
                            }
                        }
                        UpdateFeatureMask(false);
                        QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(cd)));
                    }
                }
                catch (Exception ex)
                {
                    Log("OnCallStateOnHold Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Handles a call held while a conference is being set up. The first such call becomes
        /// m_confCall, and later ones become its children.
        /// </summary>
        private void OnCallStateOnHoldPendConf(int keyNumber, int callKind)
        {
            CallDescriptor cd;

            lock (CtiLock)
            {
                try
                {
                    // Cleared on every entry, which ends the deferral that OnCallStateDialTone
                    // applies to new dial-tone calls while a conference is pending.
                    confPending = false;
                    cd = FindCallByAddress(keyNumber, callKind);

                    if (cd == null)
                    {
                        cd = AddCall(keyNumber, callKind);
                    }

                    if (cd != null)
                    {
                        // With no conference yet, this call becomes m_confCall and
                        // AddChildrenToConference runs. A different call that is not in Dialtone
                        // and not already a child is added as a child.
                        if (m_confCall == null)
                        {
                            Log("OnCallStateOnHoldPendConf:  Setting {0} as Conference call", cd);
                            m_confCall = cd;
                            cd.IsConferenceCall = true;
                            AddChildrenToConference();
                        }
                        else if (!cd.Equals(m_confCall))
                        {
                            if (cd.State != CallStates.Dialtone && ! m_confCall.HasChild(cd.Handle))
                            {
                                Log("OnCallStateOnHoldPendConf:  Add call {0} to Conference", cd);
                                cd.IsChildCall = true;
                                m_confCall.AddChild(cd.Handle);
                            }
                        }
                        else if (cd.State == CallStates.Connected)
                        {
                            // Sometimes when conferencing between a line appearance on a Cygnus system
                            // we can get several State Change events very fast.
                            // We should ignore a change that follows too closely on the Conference call.
                            TimeSpan tDiff = DateTime.Now.Subtract(cd.LastStateChangeTime);
                            if (tDiff.TotalSeconds < 1.0)
                            {
                                Log("OnCallStateOnHoldPendConf:  Debounce conference state change");
                                // After 500 milliseconds, we will reset our state if needed
                                System.Threading.ThreadPool.QueueUserWorkItem(ConfDebounce, cd.LastStateChangeTime);
                                return;
                            }
                        }

                        cd.State = CallStates.OnHoldPendConf;
                        cd.IsRecalling = false;
                        cd.RedirectingID = string.Empty;
                        cd.RedirectingName = string.Empty;
                        // Unhides unconditionally, unlike the hold handler, so a call deferred
                        // hidden during conference setup becomes visible here.
                        cd.IsHidden = false;
                        if (cd == m_actCall)
                        {
                            m_actCall = null;
                        }
                        if (cd == m_curCall)
                        {
                            m_curCall = null;
                        }
                        // A call skipped above because it was in Dialtone is added as a child
                        // here, now that its state has changed, as is any other non-conference
                        // call not yet flagged as a child.
                        if (m_confCall != null && m_confCall != cd && !cd.IsChildCall)
                        {
                            cd.IsChildCall = true;
                            m_confCall.AddChild(cd.Handle);
                            Log("OnCallStateOnHoldPendConf:  Adding call {0} to Conference", cd);
                        }
                        Log(string.Format("OnCallStateOnHoldPendConf call {0}", cd.ToString()));
                        UpdateFeatureMask(false);
                        QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(cd)));
                    }
                }
                catch (Exception ex)
                {
                    Log("OnCallStateOnHoldPendConf Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Marks a call held for a pending transfer, creating one if the key has none. It clears
        /// the current and active pointers before refreshing the mask and queueing the event.
        /// </summary>
        private void OnCallStateOnHoldPendingTransfer(int keyNumber, int callKind)
        {
            CallDescriptor cd;

            lock (CtiLock)
            {
                try
                {
                    cd = FindCallByAddress(keyNumber, callKind);

                    if (cd == null)
                    {
                        cd = AddCall(keyNumber, callKind);
                    }

                    if (cd != null)
                    {
                        cd.State = CallStates.OnHoldPendTransfer;
                        cd.IsRecalling = false;
                        cd.RedirectingID = string.Empty;
                        cd.RedirectingName = string.Empty;
                        if (cd == m_curCall)
                        {
                            m_curCall = null;
                        }
                        if (cd == m_actCall)
                        {
                            m_actCall = null;
                        }
                        Log(string.Format("OnCallStateOnHoldPendTransfer call {0}", cd.ToString()));
                        UpdateFeatureMask(false);
                        QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(cd)));
                    }
                }
                catch (Exception ex)
                {
                    Log("OnCallStateOnHoldPendTransfer Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Public entry that parks a given call directly rather than by key. The address is moved
        /// above 999 once, for example 12 becomes 1012, which matches the disconnect handler. Any
        /// exception is dropped without logging.
        /// </summary>
        public void OnCallStateParkHold(CallDescriptor cd)
        {
            lock (CtiLock)
            {
                try
                {
                    cd.State = CallStates.ParkHold;
                    if (cd.Address < 1000)
                    {
                        cd.Address += 1000;
                    }
                    // Only the active pointer is cleared. m_curCall is left as is and is cleared
                    // later by the Idle handler when the parked call goes idle.
                    if (cd == m_actCall)
                    {
                        m_actCall = null;
                    }
                    Log(string.Format("OnCallStateParkHold call {0}", cd.ToString()));
                    UpdateFeatureMask(false);
                    QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(cd)));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Moves a call to Proceeding. If the key has no call, it first tries to find the Dialing
        /// or primary call the event refers to before creating a new one.
        /// </summary>
        private void OnCallStateProceeding(int keyNumber, int callKind)
        {
            lock (CtiLock)
            {
                try
                {
                    CallDescriptor cd = FindCallByAddress(keyNumber, callKind);

                    if (cd == null)
                    {
                        // Microsoft OCS sometimes sends this event with key 0
                        // The actual key for the Dialing call may have changed on Avaya
                        // in which case we need to find the call to change state
                        if (keyNumber < 0 || callKind == 1)
                        {
                            for (int cdx = 0; cdx < m_calls.Count; cdx++)
                            {
                                if (m_calls[cdx].State == CallStates.Dialing)
                                {
                                    cd = m_calls[cdx];
                                    Log("OnCallStateProceeding:  Reuse call {0} for key {1}", cd, keyNumber);
                                    if (keyNumber > 0 && keyNumber != 250 && keyNumber != 251)
                                    {
                                        cd.Address = keyNumber;
                                        cd.Kind = callKind;
                                        break;
                                    }
                                    else
                                    {
                                        Log("OnCallStateProceeding:  Leaving key number unchanged for call");
                                        break;
                                    }
                                }
                            }
                        }
                        else if (callKind == 2)
                        {
                            // And with OCS 2007 R2 this event is sent for the Primary appearance of a line
                            // on held line appearances but the call->doCallInfoState_Kind doesn't tell you
                            cd = FindCallByAddress(keyNumber, 1);
                            if (cd != null)
                            {
                                if (cd.State == CallStates.Dialtone
                                    || cd.State == CallStates.Dialing)
                                {
                                    Log("OnCallStateProceeding:  Using primary call on key {0}", keyNumber);
                                    // Found primary call OK for matching HELD key proceding on OCS 2007 R2
                                }
                                else
                                {
                                    cd = null; // not a OCS 2007 R2 Held line appearance event so will create a new call for this keyNumber/kind
                                }
                            }
                        }
                        // Reached when neither search found a call.
                        if (cd == null)
                        {
                            cd = AddCall(keyNumber, callKind);
                        }
                    }

                    if (cd != null)
                    {
                        // A call already in Ringback keeps that state, but the event is still
                        // raised.
                        if (cd.State == CallStates.Ringback)
                        {
                            Log("OnCallStateProceeding:  Ignore state change after Ringback for call {0}", cd);
                        }
                        else
                        {
                            cd.State = CallStates.Proceeding;
                        }
                        cd.IsRecalling = false;
                        cd.RedirectingID = string.Empty;
                        cd.RedirectingName = string.Empty;
                        // Proceeding revalidates, unhides and selects the call as current,
                        // whatever its earlier flags were.
                        cd.IsValid = true;
                        if (cd.IsHidden)
                        {
                            Log("OnCallStateProceeding Reset Hidden flag for {0}", cd);
                            cd.IsHidden = false;
                        }
                        m_curCall = cd;
                        Log(string.Format("OnCallStateProceeding call {0}", cd.ToString()));
                        UpdateFeatureMask(false);
                        QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(cd)));
                    }
                }
                catch (Exception ex)
                {
                    Log("OnCallStateProceeding Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Moves a call to Ringback. It reuses the first Proceeding call when the key has none, and
        /// it looks up the called number when it is missing or equals this device's own number.
        /// </summary>
        private void OnCallStateRingBack(int keyNumber, int callKind)
        {
            lock (CtiLock)
            {
                try
                {
                    CallDescriptor cd = FindCallByAddress(keyNumber, callKind);

                    // The first Proceeding call in m_calls is reused. Its address is kept for a
                    // negative key and replaced otherwise. A new call is added only when none is
                    // Proceeding.
                    if (cd == null)
                    {
                        // Find the Proceeding call that has recently become RingBack
                        for (int cdx = 0; cdx < m_calls.Count; cdx++)
                        {
                            if (m_calls[cdx].State == CallStates.Proceeding)
                            {
                                cd = m_calls[cdx];
                                Log("OnCallStateRingback:  Reuse call {0} for key {1}", cd, keyNumber);
                                if (keyNumber < 0)
                                    break;
                                cd.Address = keyNumber;
                                cd.Kind = callKind;
                                break;
                            }
                        }

                        if (cd == null)
                        {
                            cd = AddCall(keyNumber, callKind);
                        }
                    }

                    if (cd != null)
                    {
                        // The message transfer from Exchange 2007 to SIP sets hold and then connection to the exchange
                        // In this case, we have an Outbound call on the IP Office and the active key changes the
                        // call to RingBack but it is still Outbound
                        cd.IsValid = true;
                        cd.State = CallStates.Ringback;
                        cd.IsRecalling = false;
                        cd.RedirectingID = string.Empty;
                        cd.RedirectingName = string.Empty;
                        if (cd.IsHidden)
                        {
                            Log("OnCallStateRingback Reset Hidden flag for {0}", cd);
                            cd.IsHidden = false;
                        }
                        m_curCall = cd;

                        // We may get a ringback on a phantom voice mail call so set state back to active
                        if (cd == voCall)
                            cd.State = CallStates.VoiceMail;

                        if (cd.Inbound)
                        {
                            // Cygnus systems transfers sometimes change an Inbound call to Outbound with no state event
                            // This means they send an Inbound call and set it to ringback so need both here
                            cd.Outbound = true;
                            Log("OnCallStateRingback:  Switch inbound to outbound call from state {0}", cd.PreviousState);
                        }

                        // The lookup runs when CalledID is empty or equals m_desc.Number
                        // (case-insensitive). It uses cd.Address, which may have been changed just
                        // above.
                        if (string.IsNullOrEmpty(cd.CalledID)
                            || string.Compare(cd.CalledID, m_desc.Number, true) == 0)
                        {
                            string calledName = string.Empty;
                            string calledNum = string.Empty;
                            int numOfType = 0;
                            int result = m_telBasic.GetCallInfoStateCalledId(cd.Address, cd.Kind, out calledNum, out numOfType, out calledName);
                            // The result is taken only on success with a number that is not this
                            // device's own. For example, a CalledID of 200 equal to the device
                            // number and a lookup returning 305 gives the displayable form of 305.
                            // The name is set only when one is returned.
                            if (result == 0 && !string.IsNullOrEmpty(calledNum) && string.Compare(calledNum, m_desc.Number, true) != 0)
                            {
                                // If the old CalledID was empty, we will be getting the caller ID
                                cd.CalledID = getDisplayableNumber(calledNum);
                                if (!string.IsNullOrEmpty(calledName))
                                {
                                    cd.CalledName = calledName;
                                }
                                Log("OnCallStateRingback: Set CalledID to {0}", cd.CalledID);
                            }
                        }
                        Log(string.Format("OnCallStateRingback call {0}", cd.ToString()));
                        // Any ringback clears waitCompleteTransfer.
                        waitCompleteTransfer = false;
                        UpdateFeatureMask(false);
                        QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(cd)));
                    }
                }
                catch (Exception ex)
                {
                    Log("OnCallStateRingback Error: " + ex.Message);
                }
            }
        }
        #endregion
    }
}
