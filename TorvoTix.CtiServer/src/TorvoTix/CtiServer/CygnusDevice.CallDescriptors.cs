/*
 * Keeps the device's list of call descriptors (m_calls) and the role pointers into it: current,
 * active, consult, conference, transfer, pending, camp and page calls. It finds calls by handle,
 * key number or trunk, deletes them while repairing those pointers, and reports each change
 * through QueueEvent as DevEventArgs. Several methods take a single object argument, sleep first
 * and then recheck shared state under a lock before acting, because other events may have changed
 * the call in the meantime; QueuedDeleteCall is run this way through ThreadPool.QueueUserWorkItem.
 * RefreshCallStates polls the switch through m_telBasic and replays every mismatch through the
 * matching OnCallState handler. BLF monitor registration and logging wrappers complete the file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using BraviRia;
using ElriNia;
using Call = ElriNia.CallDescriptor;
using MonitorPacket = TorvoTix.UdpEvent.UdpEventSource;
using DevEventArgs = ElriNia.DevEventArgs;
using CallStateArgs = ElriNia.CallStateArgs;

namespace TorvoTix.CtiServer
{
    public partial class CygnusDevice : MarshalByRefObject,
        SelteLioDevice, DeviceEventHandler, BlfHandler, IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
    {
        #region Monitor Methods

        // this can be called multiple times from different monitors
        public void AddBlfMonitor(MonitorPacket mon)
        {
            // Duplicate adds are ignored, so each monitor gets exactly one initial DevChange event.
            if (!m_blfMonitors.Contains(mon))
            {
                // The monitor is registered before the event is queued, so the DevChange below is
                // built for a monitor that is already in the list.
                m_blfMonitors.Add(mon);
                // Report current call state
                string b = string.Empty;
                // When there is no current call, or the device is Idle, b stays empty and the
                // DevChange carries only the device descriptor.
                if (m_curCall != null && m_desc.CurrentState != DeviceStates.Idle)
                {
                    b = m_curCall.ToString();
                }
                QueueEvent(
                    new DevEventArgs(this, DevEventType.DevChange,
                        new DeviceChangeArgs(m_desc, b)
                        )
                    );
            }
        }
        /// <summary>
        /// Works on m_monitors, not the BLF list; a monitor that is not registered is ignored, and
        /// the log line is written only when something was actually removed.
        /// </summary>
        public void RemoveMonitor(MonitorPacket mon)
        {
            if (m_monitors.Contains(mon))
            {
                m_monitors.Remove(mon);
                Log("CygnusDevice.RemoveMonitor {0}", mon.Receiver);
            }
        }
        /// <summary>
        /// Removing a monitor that was never added, or was already removed, does nothing.
        /// </summary>
        public void RemoveBlfMonitor(MonitorPacket mon)
        {
            if (m_blfMonitors.Contains(mon))
            {
                m_blfMonitors.Remove(mon);
            }
        }

        #endregion

        #region Logging

        /// <summary>
        /// These overloads only forward to LogUtil.Log, so call sites in this class can pass format
        /// arguments without naming the utility class.
        /// </summary>
        internal void Log(string msg)
        {
            TorvoTix.UdpEvent.LogUtil.Log(msg);
        }
        internal void Log(string msg, object arg)
        {
            TorvoTix.UdpEvent.LogUtil.Log(msg, arg);
        }
        internal void Log(string msg, object arg0, object arg1)
        {
            TorvoTix.UdpEvent.LogUtil.Log(msg, arg0, arg1);
        }
        /// <summary>
        /// Catch-all overload for three or more arguments; RefreshCallStates passes its arguments
        /// as an explicit object array.
        /// </summary>
        internal void Log(string msg, params object[] args)
        {
            TorvoTix.UdpEvent.LogUtil.Log(msg, args);
        }

        #endregion


        #region Call Descriptor Management

        /// <summary>
        /// Returns the first Offering call in list order, or null if there is none; hidden calls
        /// are not skipped.
        /// </summary>
        public CallDescriptor FindOfferingCall()
        {
            foreach (CallDescriptor d in m_calls)
            {
                if (d.State == CallStates.Offering)
                {
                    return d;
                }
            }

            return null;
        }

        /// <summary>
        /// Linear search by handle; returns null when no descriptor has that handle.
        /// </summary>
        public CallDescriptor FindCallByHandle(int handle)
        {
            foreach (CallDescriptor d in m_calls)
            {
                if (d.Handle == handle)
                {
                    return d;
                }
            }

            return null;
        }

        /// <summary>
        /// Shorthand that never creates a call but does use the trunk fallback.
        /// </summary>
        public CallDescriptor FindCallByAddress(int keyNumber, int callKind)
        {
            return FindCallByAddress(keyNumber, callKind, false, true);
        }

        /// <summary>
        /// Lookup runs in stages, and each stage runs only if the ones before found nothing: the
        /// consult call, then m_calls by address, then the same trunk under another key, then an
        /// optional AddCall. A negative callKind acts as a wildcard in the first two stages. For
        /// example, keyNumber 5 with callKind -1 matches a consult call at address 5 whatever its
        /// kind.
        /// </summary>
        public CallDescriptor FindCallByAddress(int keyNumber, int callKind, bool create, bool checkTrunk)
        {
            CallDescriptor result = null;
            // The consult call is checked before the list, so it wins over any list entry with the
            // same address.
            if (m_consultCall != null && m_consultCall.Address == keyNumber)
            {
                if (callKind < 0 || m_consultCall.Kind == callKind)
                {
                    result = m_consultCall;
                }
            }

            if (result == null)
            {
                // The first matching descriptor in list order is taken.
                foreach (CallDescriptor d in m_calls)
                {
                    if (d.Address == keyNumber)
                    {
                        if (callKind < 0 || callKind == d.Kind)
                        {
                            result = d;
                            break;
                        }
                    }
                }
            }
            if (result == null)
            {
                if (checkTrunk)
                {
                    // We didnt find the call by the key number
                    // Maybe its already in our list under a different key number, but same trunk
                    int trunk = 0;
                    // The trunk is used only when it comes back greater than zero; the return code
                    // of this call is not examined.
                    m_telBasic.GetCallInfoStateTrunk(keyNumber, callKind, out trunk);
                    if (trunk > 0)
                    {
                        // This loop has no break, so when several visible calls share the trunk,
                        // result ends up as the last one, and every match whose address is 0, 250
                        // or 251 is moved to keyNumber.
                        foreach (CallDescriptor d in m_calls)
                        {
                            if (d.Trunk == trunk && !d.IsHidden && d.Address != keyNumber)
                            {
                                result = d;
                                Log("FindCallByAddress Reusing call {0} for key {1}", result, keyNumber);
                                // Only descriptors at address 0, 250 or 251 take over the new key
                                // number and kind. Any other trunk match is returned with its own
                                // address left unchanged.
                                if (result.Address == 0 || result.Address == 250 || result.Address == 251)
                                {
                                    if (result.Address != keyNumber)
                                    {
                                        Log("FindCallByTrunk change address from {0} to {1}", result.Address, keyNumber);
                                        result.Address = keyNumber;
                                        result.Kind = callKind;
                                        // Look up the real call state
                                        int state;
                                        // The state is read again from the switch for the new key,
                                        // because the descriptor's stored state belonged to its
                                        // previous address.
                                        m_telBasic.GetCallState(keyNumber, callKind, out state);
                                        CallStates cs = (CallStates)state;
                                        if (cs != result.State)
                                        {
                                            Log("FindCallByTrunk:  Change call state to {0} for {1}", cs, result);
                                            result.State = cs;
                                            // A call that comes back Unknown is hidden, but the
                                            // CallState event is still queued so listeners see the
                                            // change.
                                            if (cs == CallStates.Unknown)
                                            {
                                                result.IsHidden = true;
                                            }
                                            QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(result)));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // A call is created only when every lookup stage has failed, and the new descriptor
            // from AddCall is returned.
            if (create && result == null)
            {
                result = AddCall(keyNumber, callKind);
            }

            return result;
        }

        /// <summary>
        /// Looks for another descriptor on the same trunk but with a different handle. Each such
        /// call takes the state of check, and a CallState event is queued if it is visible. The
        /// first visible match is returned. Hidden matches still get their state synced while the
        /// search continues. The pending call keeps its own state, but it can still be returned if
        /// it is visible.
        /// </summary>
        protected internal virtual CallDescriptor FindDuplicateCall(CallDescriptor check)
        {
            foreach (CallDescriptor d in m_calls)
            {
                if (d.Trunk == check.Trunk && d.Handle != check.Handle)
                {
                    if (d == pendingCall)
                    {
                        Log("CygnusDevice.FindDuplicateCall:  Ignore pending call {0}", d);
                    }
                    else if (d.State != check.State)
                    {
                        d.State = check.State;
                        if (!d.IsHidden)
                        {
                            Log("CygnusDevice.FindDuplicateCall:  Queue call state event for {0}", d);
                            QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(d)));
                        }
                    }
                    if (!d.IsHidden)
                    {
                        return d;
                    }
                }
            }

            return null;
        }

        #endregion

        #region LampDescriptor Management

        /// <summary>
        /// Linear search for the first lamp with this key number; returns null if none matches.
        /// </summary>
        internal KeyLamp FindLamp(int key)
        {
            KeyLamp result = null;
            for (int i = 0; i < m_lamps.Count; i++)
            {
                if (m_lamps[i].KeyNumber == key)
                {
                    result = m_lamps[i];
                    break;
                }
            }
            return result;
        }

        #endregion

        #region Private members

        /// <summary>
        /// Polls replyPending every 100 ms. timeout counts down from 100 and the loop breaks once
        /// it drops below zero, which allows up to 101 sleeps, about 10.1 s. The result is true
        /// only if replyPending reached zero or below; a reply still outstanding at the timeout
        /// returns false.
        /// </summary>
        internal bool waitForReply()
        {
            int timeout = 100;	// 10 seconds
            while (replyPending > 0)
            {
                Thread.Sleep(100);
                timeout--;
                if (timeout < 0)
                {
                    break;
                }
            }
            return (replyPending <= 0);
        }

        /// <summary>
        /// Idle and Disconnected calls are first collected into a separate list and then deleted.
        /// DeleteCall removes entries from m_calls, and doing that inside the indexed loop would
        /// shift the indices and skip calls.
        /// </summary>
        internal void ClearIdleCalls()
        {
            CallDescriptorList oldCalls = null;
            for (int i = 0; i < m_calls.Count; i++)
            {
                if (m_calls[i].State == CallStates.Idle || m_calls[i].State == CallStates.Disconnected)
                {
                    if (oldCalls == null)
                    {
                        oldCalls = new CallDescriptorList();
                    }
                    oldCalls.Add(m_calls[i]);
                }
            }
            if (oldCalls != null)
            {
                foreach (CallDescriptor call in oldCalls)
                {
                    DeleteCall(call);
                }
            }

            // The feature mask is recalculated even when no call was deleted.
            UpdateFeatureMask(true);
        }

        /// <summary>
        /// state is the DateTime captured when the check was scheduled. After one second, under
        /// CtiLock, the conference call counts as stable only if its LastStateChangeTime still
        /// equals that stamp; otherwise a newer event has already handled it and only a log line is
        /// written.
        /// </summary>
        internal void ConfDebounce(object state)
        {
            Thread.Sleep(1000);

            lock (CtiLock)
            {
                if (m_confCall != null)
                {
                    DateTime stamp = (DateTime)state;
                    if (stamp.Equals(m_confCall.LastStateChangeTime))
                    {
                        // The conf call is stable
                        //	but get state just to be sure it hasnt changed
                        int callState = 0;
                        int rc = m_telBasic.GetCallState(m_confCall.Address, m_confCall.Kind, out callState);
                        // If the switch query fails (rc not 0), the stored state is left as it is
                        // and nothing is reported.
                        if (rc == 0)
                        {
                            CallStates cs = (CallStates)callState;
                            // A difference from the switch is applied to the call and reported.
                            if (cs != m_confCall.State)
                            {
                                Log("ConfDebounce:  Conference call {0} state changed to {1}", m_confCall, cs);
                                m_confCall.State = cs;
                                QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(m_confCall)));
                            }
                        }
                    }
                    else
                    {
                        Log("ConfDebounce:  Another event changed the state of {0}", m_confCall);
                    }
                }
                else
                {
                    Log("ConfDebounce:  m_confCall was cleared");
                }
            }
        }

        /// <summary>
        /// After one second, if confPending is still set, it is cleared, and the passed call is
        /// shown again in Dialtone if it is still hidden and Unknown. If something else cleared
        /// confPending first, the call is left untouched.
        /// </summary>
        internal void ConfWait(object state)
        {
            Thread.Sleep(1000);

            lock (CtiLock)
            {
                if (confPending)
                {
                    // confPending is cleared even when state is not a CallDescriptor.
                    confPending = false;
                    CallDescriptor d = state as CallDescriptor;
                    if (d != null)
                    {
                        if (d.IsHidden && d.State == CallStates.Unknown)
                        {
                            Log("CygnusDevice.CallWait:  Unhide call {0}", d);
                            d.IsHidden = false;
                            d.State = CallStates.Dialtone;
                            QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(d)));
                        }
                    }
                }
                else
                {
                    Log("ConfWait:  confPending was cleared");
                }
            }
        }

        /// <summary>
        /// For about one second (10 polls, 100 ms apart), and outside the lock, this watches
        /// pendingCall. It stops early if pendingCall becomes null, and returns at once if the call
        /// gets parked. It then decides under CtiLock whether to delete the call or keep it.
        /// pendingCall always ends as null, including after an exception.
        /// </summary>
        internal void DeleteWait(object state)
        {

            try
            {
                int count;
                for (count = 0x0A; count > 0; count--)
                {
                    Thread.Sleep(100);
                    CallDescriptor d = pendingCall;
                    if (d == null)
                    {
                        // Assume it was deleted and overwritten
                        break;
                    }
                    if (d.State == CallStates.ParkHold)
                    {
                        Log("DeleteWait:  Pending call {0} was parked", d);
                        pendingCall = null;
                        UpdateFeatureMask(true);
                        // The early return skips the final clear, but pendingCall was already set
                        // to null just above.
                        return;
                    }
                }
                lock (CtiLock)
                {
                    CallDescriptor d = pendingCall;
                    if (d != null)
                    {
                        if (d.State == CallStates.Idle)
                        {
                            Log("DeleteWait:  Delete pending call {0}", d);
                            // DeleteCall clears pendingCall itself when it deletes it.
                            DeleteCall(d);
                        }
                        else
                        {
                            Log("DeleteWait:  Leave call {0}", d);
                            // A pending call that is no longer Idle is kept; it only loses its
                            // pending role.
                            pendingCall = null;
                        }
                    }
                    else
                    {
                        Log("DeleteWait:  Pending call was cleared");
                    }
                }
            }
            catch (Exception exc)
            {
                Log("DeleteWait Error: {0}", exc.Message);
            }
            pendingCall = null;
        }

        /// <summary>
        /// After one second, a call still in Unknown is either hidden or kept visible, and in both
        /// cases the feature mask is updated and a CallState event is queued. The lock taken here
        /// is on the device instance itself, not on CtiLock.
        /// </summary>
        internal void UnknownWait(object state)
        {

            Thread.Sleep(1000);
            lock (this)
            {
                CallDescriptor d = state as CallDescriptor;
                if (d != null && d.State == CallStates.Unknown)
                {
                    // Because && binds tighter than ||, this reads: previous state Dialtone, Busy
                    // or Dialing, or else a valid call that is not a child call while a conference
                    // is pending. For example, a valid child call with confPending set and
                    // previous state Connected stays visible.
                    if (d.PreviousState == CallStates.Dialtone ||
                        d.PreviousState == CallStates.Busy ||
                        d.PreviousState == CallStates.Dialing ||
                        d.IsValid && (!d.IsChildCall || !confPending)
                        )
                    {
                        Log(String.Format("Hiding call {0} in Unknown state with previous state of {1}",
                            d.ToString(), d.PreviousState));
                        d.IsHidden = true;
                        // A hidden call must not remain the current call, so the current-call slot
                        // is emptied.
                        if (d == m_curCall)
                        {
                            m_curCall = null;
                        }
                    }
                    else
                    {
                        Log("CygnusDevice.UnknownWait: Not hiding call {0}", d);
                    }
                    UpdateFeatureMask(false);
                    QueueEvent(
                        new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(d))
                        );

                }
            }
        }

        // call within a ThreadPool queued task to allow the call state events
        // to get processed before we delete the call
        private void QueuedDeleteCall(object state)
        {
            // After a 100 ms pause, which lets queued call-state events run, the conference call
            // is deleted only if it is still in m_calls, is a conference call, has no children and
            // is not Connected. Otherwise it is left alone. Exceptions are logged and not
            // rethrown.
            CallDescriptor call = state as CallDescriptor;
            try
            {
                if (call != null)
                {
                    Thread.Sleep(100);
                    lock (CtiLock)
                    {
                        if (call.ChildCallCount == 0 && call.State != CallStates.Connected && call.IsConferenceCall && m_calls.Contains(call))
                        {
                            Log("QueuedDeleteCall: Force delete of conference call " + call);
                            DeleteCall(call);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log("QueuedDeleteCall Error: " + exc.Message);
            }
        }

        #endregion

        #region Internal Operations

        /// <summary>
        /// The call is removed from m_calls first, and then every role pointer that references it
        /// is cleared. A deleted conference call releases its children. A deleted child shrinks its
        /// conference, and an emptied conference is handed to QueuedDeleteCall to be deleted later.
        /// A new current call is chosen, a transfer releases its consult call, and CallRemove is
        /// queued before the TSP callback runs.
        /// </summary>
        public void DeleteCall(CallDescriptor call)
        {
            Log(String.Format("DeleteCall {0}", call));
            m_calls.Remove(call);
            if (call.Equals(m_consultCall)) m_consultCall = null;
            if (call.Equals(pendingCall))
            {
                Log("DeleteCall:  Clear pending call");
                pendingCall = null;
            }
            if (call.Equals(campCall)) campCall = null;
            if (call.Equals(m_confCall))
            {
                Log("DeleteCall:  Removing Conference call {0}", call);
                m_confCall = null;
                for (int i = 0; i < call.ChildCallCount; i++)
                {
                    // Children are looked up by handle in m_calls, so a child that has already
                    // been removed from the list is skipped.
                    CallDescriptor child = m_calls.Find(call.GetChildHandleAt(i));
                    if (child != null)
                    {
                        Log("Reset child flag for call {0}", child.ToString());
                        child.IsChildCall = false;
                    }
                }
                call.RemoveAllChildren();
            }
            // remove it from our list of children
            if (call.IsChildCall && m_confCall != null)
            {
                // When the deleted call was itself the conference, m_confCall was nulled just
                // above, so this branch does not run for it.
                Log(String.Format("Remove call {0} from Conference", call.ToString()));
                m_confCall.RemoveChild(call.Handle);
                Log(String.Format("Conference Child Count = {0}", m_confCall.ChildCallCount));
                if (m_confCall.ChildCallCount == 0)
                {
                    Log("Reset Conference call");
                    if (m_confCall == m_actCall) m_actCall = null;
                    if (m_confCall == m_curCall) m_curCall = null;
                    // allow call-state events in process to be processed
                    // before deleting the conference call
                    ThreadPool.QueueUserWorkItem(QueuedDeleteCall, this.m_confCall);
                    // The work item already holds the conference descriptor, so clearing
                    // m_confCall here does not stop the delayed deletion; QueuedDeleteCall checks
                    // the call's own IsConferenceCall flag.
                    m_confCall = null;
                }
            }
            if (call.Equals(m_actCall)) m_actCall = null;
            if (call.Equals(pageCall))
            {
                Log("CygnusDevice.DeleteCall: Set page call is invalid");
                call.IsHidden = true;
                call.IsValid = false;
                pageCall = null;
            }
            if (call.Equals(m_curCall))
            {
                // can't find current call so set to active call
                m_curCall = m_actCall;
                // m_actCall has already been cleared above if it was the deleted call. In that
                // case the search picks the first visible call that is not on hold, and makes it
                // active as well if it is Connected. The loop stops at that first candidate either
                // way.
                if (m_actCall == null)
                {
                    // no active call so look for another vaild call
                    Log("Attempting to set current call");
                    for (int i = 0; i < m_calls.Count; i++)
                    {
                        if (!m_calls[i].IsHidden)
                        {
                            if (m_calls[i].State != CallStates.OnHold &&
                                m_calls[i].State != CallStates.OnHoldPendTransfer)
                            {
                                if (m_curCall == null) m_curCall = m_calls[i];
                                if (m_calls[i].State == CallStates.Connected)
                                {
                                    // set connected call as current
                                    m_actCall = m_calls[i];
                                    m_curCall = m_actCall;
                                }
                                break;
                            }
                        }
                    }
                }
            }
            // The consult call stops being a consult call, gets a CallState event if it is still
            // listed, and is then dropped from its role.
            if (call.Equals(m_xferCall))
            {
                // Always happens with blind transfer
                Log("CygnusDevice.DeleteCall:  Clear Transfer call {0}", m_xferCall);
                m_xferCall = null;
                if (m_consultCall != null)
                {
                    m_consultCall.IsConsultCall = false;
                    if (m_calls.Contains(m_consultCall))
                    {
                        QueueEvent(
                            new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(m_consultCall))
                            );
                    }
                    m_consultCall = null;
                }
            }
            UpdateFeatureMask(true);
            // A call that never connected and lived under 2 seconds is marked invalid and hidden.
            // For example, a call created 1.5 s ago is hidden, while one created 2.5 s ago keeps
            // its flags. CallRemove is queued in both cases.
            if (!call.HasBeenConnected)
            {
                TimeSpan span = DateTime.Now.Subtract(call.CreateTime);
                if (span.TotalSeconds < 2)
                {
                    Log("CygnusDevice.DeleteCall:  Hide spurious/short call {0}", call);
                    call.IsValid = false;
                    call.IsHidden = true;
                }
            }
            QueueEvent(
                new DevEventArgs(this, DevEventType.CallRemove, call.Handle)
                );
            // The TSP callback runs last, after every pointer has been repaired and the event
            // queued.
            if (m_tspCallState != null) m_tspCallState(call);
        }

        #endregion

        #region Call State Events

        /// <summary>
        /// Runs in two phases. The first collects a temporary descriptor (address, kind, new state)
        /// for each call whose switch state differs from its stored state. The second dispatches
        /// those to the OnCallState handlers. Keeping the phases apart means handlers that add or
        /// delete calls do not disturb the scan of m_calls. The delay is applied only when it is a
        /// boxed int greater than zero.
        /// </summary>
        private void RefreshCallStates(object delay)
        {
            try
            {
                int wait = 0;
                if (delay is int)
                {
                    wait = (int)delay;
                }
                CallDescriptorList newStates = new CallDescriptorList();
                if (wait > 0)
                {
                    Thread.Sleep(wait);
                }
                for (int i = 0; i < m_calls.Count; i++)
                {
                    CallDescriptor call = m_calls[i];
                    int state;
                    int rc = m_telBasic.GetCallState(call.Address, call.Kind, out state);
                    if (rc == 0)
                    {
                        CallStates newState = (CallStates)state;
                        if (newState != call.State)
                        {
                            Log("RefreshCallStates Mismatch for {0} was {1} now {2}", new object[] { call, call.State, newState });
                            CallDescriptor xchg = new CallDescriptor();
                            xchg.Address = call.Address;
                            xchg.Kind = call.Kind;
                            xchg.State = newState;
                            newStates.Add(xchg);
                        }
                    }
                    else
                    {
                        // A failed query is logged with rc in hexadecimal, and that call is left
                        // out of the refresh.
                        Log("RefreshCallStates Error: {0} Unable to retrieve call state for {1}", Convert.ToString(rc, 16), call);
                    }
                }

                for (int i = 0; i < newStates.Count; i++)
                {
                    CallDescriptor xchg = newStates[i];
                    switch (xchg.State)
                    {
                        case CallStates.Idle:
                            OnCallStateIdle(xchg.Address, xchg.Kind);
                            break;
                        case CallStates.Offering:
                            // The flags value passed on is 4, or 4 plus 0x20000 when CanRedirect
                            // is set on the temporary descriptor.
                            int extra = 4;
                            if (xchg.CanRedirect) extra += 0x20000;
                            OnCallStateOffering(xchg.Address, xchg.Kind, extra);
                            break;
                        case CallStates.Ringback:
                            OnCallStateRingBack(xchg.Address, xchg.Kind);
                            break;
                        case CallStates.Busy:
                            OnCallStateBusy(xchg.Address, xchg.Kind);
                            break;
                        case CallStates.SpecialInfo:
                            OnCallStateSpecialInfo(xchg.Address, xchg.Kind);
                            break;
                        case CallStates.Dialing:
                            OnCallStateDialing(xchg.Address, xchg.Kind);
                            break;
                        case CallStates.Dialtone:
                            OnCallStateDialTone(xchg.Address, xchg.Kind);
                            break;
                        case CallStates.Proceeding:
                            OnCallStateProceeding(xchg.Address, xchg.Kind);
                            break;
                        case CallStates.Connected:
                            OnCallStateConnected(xchg.Address, xchg.Kind);
                            break;
                        case CallStates.OnHold:
                            OnCallStateOnHold(xchg.Address, xchg.Kind);
                            break;
                        case CallStates.OnHoldPendConf:
                            OnCallStateOnHoldPendConf(xchg.Address, xchg.Kind);
                            break;
                        case CallStates.OnHoldPendTransfer:
                            OnCallStateOnHoldPendingTransfer(xchg.Address, xchg.Kind);
                            break;
                        case CallStates.Conferenced:
                            OnCallStateConferenced(xchg.Address, xchg.Kind);
                            break;
                        case CallStates.Disconnected:
                            OnCallStateDisconnected(xchg.Address, xchg.Kind);
                            break;
                        case CallStates.Unknown:
                            // The call is found without being created. Only the first other
                            // descriptor with the same address and kind but a different handle is
                            // deleted as a merge. The survivor is then set to Unknown before the
                            // handler runs.
                            CallDescriptor call = FindCallByAddress(xchg.Address, xchg.Kind);
                            if (call != null)
                            {
                                for (int j = 0; j < m_calls.Count; j++)
                                {
                                    if (m_calls[j].Address == call.Address && m_calls[j].Kind == call.Kind && m_calls[j].Handle != call.Handle)
                                    {
                                        Log("RefreshCallStates:  Merge Calls {0} with {1}", m_calls[j], call);
                                        DeleteCall(m_calls[j]);
                                        break;
                                    }
                                }
                                call.State = CallStates.Unknown;
                                OnCallStateUnknown(xchg.Address, xchg.Kind);
                            }
                            break;
                    }
                }
                newStates.Clear();
                newStates = null;
            }
            catch (Exception exc)
            {
                Log("RefreshCallStates Error: {0}", exc.Message);
            }
        }

        /// <summary>
        /// After a 200 ms pause, the trunk is queried again and, if the query succeeds,
        /// OnCallInfoStateTrunk is run again for the call. A null or non-CallDescriptor state
        /// throws, and that exception is caught and logged.
        /// </summary>
        private void RefreshTrunk(object state)
        {
            try
            {
                Thread.Sleep(200); //Invoke CTIs follow thread
                CallDescriptor call = state as CallDescriptor;
                int trunk = 0;
                int hr = m_telBasic.GetCallInfoStateTrunk(call.Address, call.Kind, out trunk);
                if (hr == 0)
                {
                    Log("RefreshTrunk:  Re-call OnCallInfoStateTrunk for {0}", call);
                    OnCallInfoStateTrunk(call.Address, call.Kind);
                }
            }
            catch (Exception exc)
            {
                Log("RefreshTrunk Error: {0}", exc.Message);
            }
        }

        /// <summary>
        /// Waits half a second before the full feature mask recalculation, so state changes already
        /// in progress can settle first.
        /// </summary>
        internal void UpdateFeatures(object state)
        {
            Thread.Sleep(500);
            UpdateFeatureMask(true);
        }

        #endregion
    }
}
