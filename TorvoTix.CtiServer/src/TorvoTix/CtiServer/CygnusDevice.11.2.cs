/*
 * Keeps the device's call list and the call pointers that hang off it (current, active, consult,
 * transfer, conference, pending, camp and page calls), and from them works out the telephony
 * feature mask and the device state sent out in CtiDeviceChanged events. DeleteCall and
 * UpdateFeatureMask are the core pair. DeleteCall detaches a call from every pointer and then
 * recomputes the mask. UpdateFeatureMask re-picks the current and active calls from m_calls and
 * may delete one idle call, so each method can re-enter the other. RefreshCallStates, RefreshTrunk
 * and UpdateFeatures take a single object argument in the WaitCallback shape, sleep, then re-query
 * m_telBasic and replay state handlers or recompute the mask. ProcessTspCommand turns TSP commands
 * into m_telBasic requests while holding a lock on the device, reports failures through
 * SendTspReply, and every result reaches listeners as DevEventArgs passed to QueueEvent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Contexts;
using System.Threading;
using System.Configuration;
using System.Diagnostics;
using System.Security;
using AcdCommon;
using BraviRia;
using TorvoTix;
using TorvoTix.CtiServer;
using TorvoTix.Rpc;
using TorvoTix.UdpEvent;
using Vision.Data;
using ElriNia;
using System.Reflection.Emit;
using TorvoTix.UdpEvent.FileTransfer;
using Constants;
using TorvoTix.UdpEvent.Rpc;

namespace TorvoTix.CtiServer
{
    public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, IVideoDevice,
        ICollaboration, IAudioDevice, IDataConference, IVoiceMail
    {

        #region DeviceEventHandler Members
        /// <summary>
        /// Removes the specified call from the call list
        /// Also clears out device-level pointers to the call
        /// </summary>
        public void DeleteCall(CallDescriptor call)
        {
            int oldBtn = 0;

            Log(string.Format("DeleteCall {0}", call));

            // The call leaves m_calls before any pointer is touched, so the current-call search
            // further down can never pick the call being deleted.
            m_calls.Remove(call);

            if (call.Equals(m_consultCall))
            {
                m_consultCall = null;
            }

            if (call.Equals(pendingCall))
            {
                Log("DeleteCall:  Clear pending call");
                pendingCall = null;
            }
            if (call.Equals(campCall))
            {
                campCall = null;
            }

            // Deleting the conference call itself releases its children: each child still found in
            // m_calls by handle loses its child flag, and the handle list is emptied. A child
            // already removed from m_calls looks up as null and is skipped.
            if (call.Equals(m_confCall))
            {
                Log("DeleteCall:  Removing Conference call {0}", call);
                m_confCall = null;
                for (int i = 0; i < call.ChildCallCount; ++i)
                {
                    CallDescriptor child = m_calls.Find(call.GetChildHandleAt(i));
                    if (child != null)
                    {
                        Log("Reset child flag for call {0}", child.ToString());
                        child.IsChildCall = false;
                    }
                }
                call.RemoveAllChildren();
            }

            // Runs only for a child call. When the deleted call was the conference call,
            // m_confCall was cleared just above, so this block is skipped.
            if (call.IsChildCall && m_confCall != null)
            {
                Log(string.Format("Remove call {0} from Conference", call));
                m_confCall.RemoveChild(call.Handle);
                Log(string.Format("Conference Child Count = {0}", m_confCall.ChildCallCount));
                // Once the last child is gone, the conference call is detached from the active and
                // current pointers before it is handed off, so those pointers never refer to a
                // conference that is being torn down.
                if (m_confCall.ChildCallCount == 0)
                {
                    Log("Reset Conference call");
                    if (m_confCall == m_actCall)
                    {
                        m_actCall = null;
                    }
                    if (m_confCall == m_curCall)
                    {
                        m_curCall = null;
                    }
                    // The emptied conference call goes to QueuedDeleteCall on a thread-pool thread
                    // instead of being deleted inline. m_confCall is cleared right after, so any
                    // later pass sees no conference.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(QueuedDeleteCall), m_confCall);
                    m_confCall = null;
                }
            }

            if (call.Equals(m_actCall))
            {
                m_actCall = null;
            }

            // A page call is not only unlinked but also marked hidden and invalid on the
            // descriptor itself.
            if (call.Equals(pageCall))
            {
                Log("CygnusDevice.DeleteCall: Set page call is invalid");
                call.IsHidden = true;
                call.IsValid = false;
                pageCall = null;
            }

            // A new current call is chosen only when the deleted call was the current one. It
            // falls back to the active call, and if there is none it scans the remaining calls.
            // Example: with A hidden, B OnHold and C Offering, the scan skips A and B, sets C as
            // current, and stops with no active call.
            if (call.Equals(m_curCall))
            {
                m_curCall = m_actCall;
                if (m_actCall == null)
                {
                    Log("Attempting to set current call");

                    for (int i = 0; i < m_calls.Count; i++)
                    {
                        // Hidden calls and calls on hold or held pending transfer are never picked
                        // as current.
                        if (m_calls[i].IsHidden || m_calls[i].State == CallStates.OnHold || m_calls[i].State == CallStates.OnHoldPendingTransfer) continue;

                        if (m_curCall == null)
                        {
                            m_curCall = m_calls[i];
                        }

                        // The scan stops at the first eligible call in every case. That call also
                        // becomes the active call only when it is Connected.
                        if (m_calls[i].State != CallStates.Connected)
                        {
                            break;
                        }
                        m_actCall = m_calls[i];
                        m_curCall = m_actCall;
                        break;
                    }
                }
            }
            // Clearing the transfer call also ends any consult leg. The consult call is checked
            // here again because it is a different call from the deleted one; if the deleted call
            // had been the consult call, m_consultCall would already be null.
            if (call.Equals(m_xferCall))
            {
                Log("CygnusDevice.DeleteCall:  Clear Transfer call {0}", m_xferCall);
                m_xferCall = null;

                // If transfer gets cleared, we need to make sure to abort setup transfer state, too
                if (m_consultCall != null)
                {
                    m_consultCall.IsConsultCall = false;

                    // A state-change event for the former consult call goes out only while it is
                    // still listed, so listeners are not told about a call that has already left
                    // m_calls.
                    if (m_calls.Contains(m_consultCall))
                        QueueEvent(new DevEventArgs(this, DevEventType.CtiDeviceCallStateChanged, new CallStateArgs(m_consultCall)));
                        
                    m_consultCall = null;
                }
            }

            // The mask is rebuilt after all pointers are cleared. UpdateFeatureMask can itself
            // call DeleteCall for an idle call, so these two methods may nest.
            UpdateFeatureMask(true);
            // Never-connected calls that lived under two seconds are hidden and invalidated.
            // Example: a call created 1.5 seconds ago that never connected is hidden, while one
            // created 3 seconds ago is left visible. Both still raise CtiDeviceCallDropped below.
            if (!call.HasBeenConnected)
            {
                TimeSpan interval = DateTime.Now.Subtract(call.CreateTime);
                if (interval.TotalSeconds < 2)
                {
                    Log("CygnusDevice.DeleteCall:  Hide spurious/short call {0}", call);
                    call.IsValid = false;
                    call.IsHidden = true;
                }
            }
            // The drop event carries only the handle, because the descriptor is no longer in
            // m_calls.
            QueueEvent(new DevEventArgs(this, DevEventType.CtiDeviceCallDropped, call.Handle));
            // p is invoked with the removed descriptor only when it is set.
            if (p != null)
            {
                p(call);
            }

            if (oldBtn != 0)
            {
                QueueEvent(new DevEventArgs(this, DevEventType.CtiDeviceCallDropped, oldBtn));
            }
        }

        /// <summary>
        /// Re-reads the state of every listed call from m_telBasic and replays the matching
        /// OnCallState handler for each call whose stored state differs. Errors are logged and
        /// swallowed. The argument is a delay in milliseconds; any non-int value means no delay.
        /// </summary>
        private void RefreshCallStates(object delay)
        {
            try
            {
                int n_delay = 0;
                if (delay is int)
                {
                    n_delay = (int)delay;
                }
                // Mismatches are collected first and acted on afterwards because dispatch can
                // remove entries from m_calls (the Unknown case calls DeleteCall), which would
                // upset the index-based scan.
                ElriNia.CallDescriptorList mismatches = new CallDescriptorList();

                if (n_delay > 0)
                {
                    Thread.Sleep(n_delay);
                }
                for (int i = 0; i < m_calls.Count; ++i)
                {
                    ElriNia.CallDescriptor call;
                    call = m_calls[i];
                    int state;
                    // A zero return means success; any other value is logged in hexadecimal and
                    // that call is left unchanged.
                    int col = m_telBasic.GetCallState(call.Address, call.Kind, out state);
                    if (col == 0)
                    {
                        ElriNia.CallStates st = (ElriNia.CallStates)state;
                        if (st != call.State)
                        {
                            Log("RefreshCallStates Mismatch for {0} was {1} now {2}", call, call.State, st);
                            // The snapshot copies only Address, Kind and the new State; the
                            // handlers below are driven by address and kind, not by the stored
                            // descriptor.
                            ElriNia.CallDescriptor nc = new CallDescriptor();
                            nc.Address = call.Address;
                            nc.Kind = call.Kind;
                            nc.State = st;
                            mismatches.Add(nc);
                        }
                    }
                    else
                    {
                        Log("RefreshCallStates Error: {0} Unable to retrieve call state for {1}", Convert.ToString(col, 16), call);
                    }
                }
                for (int i = 0; i < mismatches.Count; i++)
                {
                    ElriNia.CallDescriptor call;
                    call = mismatches[i];
                    ElriNia.CallStates st = (ElriNia.CallStates)(call.State);
                    switch (st)
                    {
                        case ElriNia.CallStates.Busy:
                            OnCallStateBusy(call.Address, call.Kind);
                            break;
                        case ElriNia.CallStates.Connected:
                            OnCallStateConnected(call.Address, call.Kind);
                            break;
                        case ElriNia.CallStates.Conferenced:
                            OnCallStateConferenced(call.Address, call.Kind);
                            break;
                        case ElriNia.CallStates.Dialing:
                            OnCallStateDialing(call.Address, call.Kind);
                            break;
                        case ElriNia.CallStates.DialTone:
                            OnCallStateDialTone(call.Address, call.Kind);
                            break;
                        case ElriNia.CallStates.Disconnected:
                            OnCallStateDisconnected(call.Address, call.Kind);
                            break;
                        case ElriNia.CallStates.Idle:
                            OnCallStateIdle(call.Address, call.Kind);
                            break;
                        case ElriNia.CallStates.OnHold:
                            OnCallStateOnHold(call.Address, call.Kind);
                            break;
                        case ElriNia.CallStates.OnHoldPendingConference:
                            OnCallStateOnHoldPendConf(call.Address, call.Kind);
                            break;
                        case ElriNia.CallStates.OnHoldPendingTransfer:
                            OnCallStateOnHoldPendingTransfer(call.Address, call.Kind);
                            break;
                        // The Offering handler takes a flags value: the base 4, plus BUTTON_MASK
                        // when CanRedirect is set on the descriptor.
                        case ElriNia.CallStates.Offering:
                            int offerFlags = 4;
                            if (call.CanRedirect)
                            {
                                offerFlags += BUTTON_MASK;
                            }
                            OnCallStateOffering(call.Address, call.Kind, offerFlags);
                            break;
                        case ElriNia.CallStates.Proceeding:
                            OnCallStateProceeding(call.Address, call.Kind);
                            break;
                        case ElriNia.CallStates.RingBack:
                            OnCallStateRingBack(call.Address, call.Kind);
                            break;
                        case ElriNia.CallStates.SpecialInfo:
                            OnCallStateSpecialInfo(call.Address, call.Kind);
                            break;
                        // For Unknown, the listed call matching the address and kind is looked up.
                        // If another listed call shares that address and kind under a different
                        // handle, the first one found is deleted as a merge before the survivor is
                        // marked Unknown and the handler runs. Nothing happens when no listed call
                        // matches.
                        case ElriNia.CallStates.Unknown:
                            CallDescriptor dc = FindCallByAddress(call.Address, call.Kind);
                            if (dc != null)
                            {
                                //If the call address already exists with a different call handle, delete the old call with different call handle
                                for (int j = 0; j < m_calls.Count; j++ )
                                {
                                    if(m_calls[j].Address == dc.Address && m_calls[j].Kind == dc.Kind && m_calls[j].Handle != dc.Handle)
                                    {
                                        Log("RefreshCallStates:  Merge Calls {0} with {1}", m_calls[j], dc);
                                        DeleteCall(m_calls[j]);
                                        break;
                                    }
                                }
                                dc.State = CallStates.Unknown;
                                OnCallStateUnknown(call.Address, call.Kind);
                            }
                            break;
                        case ElriNia.CallStates.Ignore:
                        default:
                            break;
                    }
                }
                mismatches.Clear();
                mismatches = null;
            }
            catch (Exception e)
            {
                Log("RefreshCallStates Error: {0}", e.Message);
            }
        }

        /// <summary>
        /// Waits 200 ms, then asks m_telBasic for the trunk of the call passed as the argument and
        /// replays OnCallInfoStateTrunk when the query succeeds. A non-CallDescriptor argument
        /// becomes null, and the resulting exception is caught and logged.
        /// </summary>
        private void RefreshTrunk(object state)
        {
            try
            {
                Thread.Sleep(200);
                ElriNia.CallDescriptor call = state as ElriNia.CallDescriptor;
                int t = 0;
                // The trunk value returned in t is not used here; only a zero result code triggers
                // the replay.
                int tcode = m_telBasic.GetCallInfoStateTrunk(call.Address, call.Kind, out t);
                if (tcode == 0)
                {
                    Log("RefreshTrunk:  Re-call OnCallInfoStateTrunk for {0}", call);
                    OnCallInfoStateTrunk(call.Address, call.Kind);
                }
            }
            catch (Exception e)
            {
                Log("RefreshTrunk Error: {0}", e.Message);
            }
        }

        /// <summary>
        /// Waits 500 ms and then forces a feature-mask rebuild, so an event is queued even when the
        /// device state is unchanged.
        /// </summary>
        internal void UpdateFeatures(object state)
        {
            Thread.Sleep(500);
            UpdateFeatureMask(true);
        }



        /// <summary>
        /// Rebuilds m_FeatureMask and the device state from the call list, picks the current and
        /// active calls again, and queues CtiDeviceChanged when forced or when the state changed.
        /// Example: one Connected call with trunk 0, no conference, transfer, page call or held
        /// calls gives OffHook, Dial, Unhold, HoldCurrent, Conference and Drop, then AND with
        /// SupportedFeatures, and the state Busy.
        /// </summary>
        public virtual void UpdateFeatureMask(bool forceEvent)
        {
            try
            {
                bool drop = false;
                bool transfer = true;
                bool dial = true;
                bool pickup = false;
                bool busy = false;
                bool answer = true;
                bool offer = false;
                bool rbk = false;
                // mwLight starts from the global makeCallWithOffering setting and can only be
                // turned off by an offering call below.
                bool mwLight = CtiManager.makeCallWithOffering;
                ElriNia.DeviceStates state = m_desc.CurrentState;
                ElriNia.CallDescriptor call;
                ElriNia.CallStates curState = ElriNia.CallStates.Unknown;
                int extraCallCount = 0;
                ElriNia.CallDescriptor oldCall = null;

                // The active pointer is kept only for a Connected call, and the current pointer is
                // dropped when that call is hidden or Ignore. The scan then fills them in again.
                if (m_actCall != null)
                {
                    if (m_actCall.State != ElriNia.CallStates.Connected)
                    {
                        Log("UpdateFeatureMask:  Clear active call {0}", m_actCall);
                        m_actCall = null;
                    }
                }

                if (m_curCall != null)
                {
                    if (m_curCall.State == ElriNia.CallStates.Ignore || m_curCall.IsHidden)
                    {
                        m_curCall = null;
                    }
                }

                // The scan sets flags for the whole list. A Connected call overwrites both
                // pointers, so the last Connected call in list order wins. Ringing, dialing and
                // offering calls claim the current pointer only when it is still empty.
                for (int i = 0; i < m_calls.Count; ++i)
                {
                    call = m_calls[i];
                    switch (call.State)
                    {
                        case ElriNia.CallStates.OnHoldPendingTransfer:
                        case ElriNia.CallStates.OnHoldPendingConference:
                        case ElriNia.CallStates.OnHold:
                            // extraCallCount counts visible held calls with no positive trunk that
                            // are neither conference nor child calls. It is compared with MaxHold
                            // to narrow the features further down.
                            if (!call.IsHidden && call.Trunk <= 0)
                            {
                                if (!call.IsChildCall && !call.IsConferenceCall)
                                    extraCallCount++;
                            }
                            break;
                        // Any RingBack or Proceeding call in the list sets pickup and rbk, even
                        // when it is not the current call.
                        case ElriNia.CallStates.RingBack:
                        case ElriNia.CallStates.Proceeding:
                            pickup = true;
                            if (m_curCall == null)
                            {
                                Log("UpdateFeaturemask:  Set current call {0}", call);
                                m_curCall = call;
                            }
                            rbk = true;
                            break;
                        case ElriNia.CallStates.Offering:
                            if (!call.IsHidden && m_curCall == null)
                            {
                                Log("UpdateFeaturemask:  Set current call {0}", call);
                                m_curCall = call;
                            }

                            // An offering call with a negative trunk turns off the mwLight OffHook
                            // option used in the offering branch.
                            if ((mwLight) && (call.Trunk < 0)) //Need Trunk Value to display on button push if Port Value is negative in makecallwithoffering
                            {
                                mwLight = false;
                            }

                            break;

                        case ElriNia.CallStates.Connected:
                            Log("UpdateFeaturemask:  Set active call {0}", call);
                            m_curCall = call;
                            m_actCall = call;
                            break;
                        default:
                            // Only the last visible Idle call that is not the pending call is
                            // kept, so each pass deletes at most one idle call.
                            if (!call.IsHidden && call.State != ElriNia.CallStates.Unknown)
                            {
                                if (call.State == ElriNia.CallStates.Idle)
                                {
                                    if (call != pendingCall)
                                    {
                                        Log("UpdateFeatureMask:  Found Idle non-pending call {0}", call);
                                        oldCall = call;
                                    }
                                }
                                else if (call.State == CallStates.Dialing
                                    || call.State == CallStates.SpecialInfo)
                                {
                                    if ((m_curCall == null))
                                    {
                                        m_curCall = call;
                                    }
                                    rbk = true;
                                }
                            }
                            break;
                    }
                }
                // DeleteCall recomputes the mask on its own. This pass then carries on and
                // overwrites that result with its own.
                if (oldCall != null)
                {
                    DeleteCall(oldCall);
                }
                // With no current call the device is Idle. When more than MaxHold calls are held,
                // no features are offered at all.
                if (m_curCall == null)
                {
                    if (extraCallCount > MaxHold)
                    {
                        m_FeatureMask = ElriNia.TelephonyFeatures.None;
                    }
                    else
                    {
                        m_FeatureMask = ElriNia.TelephonyFeatures.OnHook;
                        m_FeatureMask |= (ElriNia.TelephonyFeatures)BUTTON_MASK; // SpeakerPhoneButtons
                        if (m_isJapan && CtiManager.HasVoiceMail && !String.IsNullOrEmpty(CtiManager.settings.VoiceMailPilot))
                        {
                            m_FeatureMask |= (ElriNia.TelephonyFeatures)DSS_MASK;
                        }
                    }
                    state = ElriNia.DeviceStates.Idle;
                }
                else
                {
                    state = ElriNia.DeviceStates.Busy;
                    curState = m_curCall.State;
                    if (m_curCall.State == ElriNia.CallStates.Connected)
                    {
                        m_actCall = m_curCall;
                    }
                    if (m_actCall == null)
                    {
                        // While an offering call is current and nothing is active, the device
                        // state is Offering only while IsAlerting. Otherwise it is Busy if any
                        // ringback or dialing call exists, and Idle if none does.
                        if (curState == CallStates.Offering)
                        {
                            if (IsAlerting)
                            {
                                state = DeviceStates.Offering;
                            }
                            else if (rbk)
                            {
                                state = DeviceStates.Busy;
                            }
                            else
                            {
                                state = DeviceStates.Idle;
                            }
                        }

                        // Call-setup states enable Drop. Pickup, busy and howler tone also switch
                        // off Dial, and a positive trunk switches off transfer.
                        if (curState == CallStates.Busy 
                            || curState == CallStates.Dialing 
                            || curState == CallStates.DialTone 
                            || curState == CallStates.Proceeding 
                            || curState == CallStates.RingBack 
                            || curState == CallStates.HowlerTone
                            || curState == CallStates.SpecialInfo)
                        {
                            drop = true;
                            pickup = curState == CallStates.Proceeding || curState == CallStates.RingBack;
                            busy = curState == CallStates.Busy;
                            offer = curState == CallStates.HowlerTone;
                            if (m_curCall.Trunk > 0)
                            {
                                transfer = false;
                            }
                            if (pickup || busy || offer)
                            {
                                dial = false;
                            }
                        }
                        else if (curState == CallStates.Disconnected || curState == CallStates.SpecialInfo || curState == CallStates.Dialing)
                        {
                            // Dialing and SpecialInfo are already taken by the branch above, so in
                            // practice only Disconnected gets here.
                            drop = true;

                            // This returns with Drop alone, before the SIP-only override, the
                            // SupportedFeatures filter and any CtiDeviceChanged event.
                            m_FeatureMask = ElriNia.TelephonyFeatures.Drop;
                            return;
                        }
                        else if (curState == CallStates.OnHoldPendingConference || curState == CallStates.Conferenced)
                        {
                            // For a conferenced or pending-conference current call, answer stays
                            // on only when a conference call exists and has already left
                            // OnHoldPendingConference.
                            drop = true;
                            transfer = m_curCall.Trunk <= 0;
                            answer = false;

                            if (m_confCall != null && m_confCall.State != CallStates.OnHoldPendingConference) // latest call is joined into the conference
                            {
                                answer = true;
                            }
                            else
                            {
                                Log("UpdateFeatureMask:  Disallow Conference for Current Call {0}", m_curCall);
                            }
                        }
                    }
                    else
                    {
                        // With an active call, Drop is always on. For a plain call (not a
                        // conference or child call), Dial is removed when a conference exists or
                        // too many calls are held, but only on calls with no positive trunk.
                        drop = true;
                        if (!m_actCall.IsConferenceCall && !m_actCall.IsChildCall)
                        {
                            answer = false;
                            if (m_actCall.Trunk <= 0)
                            {
                                if ((m_confCall != null) || (extraCallCount > MaxHold))
                                {
                                    dial = false;
                                }
                            }
                        }
                        if (m_actCall.Trunk > 0)
                        {
                            transfer = false;
                        }
                    }
                    // The drop block builds the mask step by step. A page call, or a current call
                    // at dial tone, takes one of the short masks further down instead.
                    if (drop)
                    {
                        if (pageCall == null && m_curCall.State != ElriNia.CallStates.DialTone)
                        {
                            if (dial)
                            {
                                m_FeatureMask = ElriNia.TelephonyFeatures.OffHook | ElriNia.TelephonyFeatures.Dial | ElriNia.TelephonyFeatures.Unhold;
                            }
                            else
                            {
                                m_FeatureMask = ElriNia.TelephonyFeatures.OffHook | ElriNia.TelephonyFeatures.Unhold;
                            }
                            // Without a transfer in progress, hold and conference features are
                            // offered. HoldCurrent with no conference needs zero extra held calls,
                            // and an existing conference takes more only while it has fewer than
                            // 31 children and answer is allowed.
                            if (m_xferCall == null)
                            {
                                if (dial)
                                {
                                    if (m_confCall == null)
                                    {
                                        if (extraCallCount == 0)
                                        {
                                            m_FeatureMask |= ElriNia.TelephonyFeatures.HoldCurrent;
                                        }
                                        m_FeatureMask |= ElriNia.TelephonyFeatures.Conference;
                                    }
                                    else if (m_confCall.ChildCallCount < 31)
                                    {
                                        if (answer)
                                        {
                                            m_FeatureMask |= ElriNia.TelephonyFeatures.HoldCurrent;

                                            // Immediate conference is offered when the consult
                                            // call is Connected, or is ringing back on a positive
                                            // trunk.
                                            if ((m_consultCall != null)
                                                && ((m_consultCall.Trunk > 0 && m_consultCall.State == CallStates.RingBack)
                                                    || m_consultCall.State == CallStates.Connected))
                                            {
                                                m_FeatureMask |= ElriNia.TelephonyFeatures.EnableImmediateConference;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (m_consultCall != null)
                            {
                                // During a transfer, CompleteTransfer is offered once the consult
                                // call is connected, ringing back or dialing. While dialing it is
                                // held back if waitCompleteTransfer is set.
                                if (m_consultCall.State == CallStates.Connected 
                                    || m_consultCall.State == CallStates.RingBack 
                                    || m_consultCall.State == CallStates.Dialing)
                                {
                                    if (m_consultCall.State == ElriNia.CallStates.Dialing && this.waitCompleteTransfer)
                                    {
                                        Log("UpdateFeatureMask:  Defer complete transfer while dialing");
                                    }
                                    else
                                    {
                                        m_FeatureMask |= ElriNia.TelephonyFeatures.CompleteTransfer;
                                    }
                                }
                            }
                            // With too many held calls or Dial off, everything so far except
                            // CompleteTransfer and EnableImmediateConference is cleared, then Drop
                            // and OffHook are restored.
                            if (extraCallCount > MaxHold || !dial)
                            {
                                m_FeatureMask &= (ElriNia.TelephonyFeatures.CompleteTransfer | ElriNia.TelephonyFeatures.EnableImmediateConference);
                                m_FeatureMask |= ElriNia.TelephonyFeatures.Drop | ElriNia.TelephonyFeatures.OffHook;
                                if (dial)
                                {
                                    Log("Oops");
                                }
                            }

                            // Any offering call in the list adds Answer and removes SpeakerPhone,
                            // and adds Redirect when that call can be redirected.
                            ElriNia.CallDescriptor offering = FindOfferingCall();
                            if (offering != null)
                            {
                                m_FeatureMask |= ElriNia.TelephonyFeatures.Answer;
                                m_FeatureMask &= ~ElriNia.TelephonyFeatures.SpeakerPhone;
                                if (offering.CanRedirect)
                                {
                                    m_FeatureMask |= ElriNia.TelephonyFeatures.Redirect;
                                }
                            }

                            m_FeatureMask |= ElriNia.TelephonyFeatures.Drop;
                            if (!offer)
                            {
                                if (dial)
                                {
                                    m_FeatureMask |= ElriNia.TelephonyFeatures.Unhold;
                                }
                            }
                            // Busy or ringback calls that may be transferred also get Deflect and
                            // Forward, plus DSS_MASK when voicemail exists outside the Japan mode.
                            // DropConsult is added only with no active call and no howler tone.
                            if (transfer)
                            {
                                if (busy)
                                {
                                    m_FeatureMask |= ElriNia.TelephonyFeatures.Deflect;
                                    m_FeatureMask |= ElriNia.TelephonyFeatures.Forward;
                                    if (hasVoiceMail() && !m_isJapan)
                                    {
                                        m_FeatureMask |= (ElriNia.TelephonyFeatures)DSS_MASK;
                                    }
                                }
                                else if (pickup)
                                {
                                    m_FeatureMask |= ElriNia.TelephonyFeatures.Deflect;
                                    m_FeatureMask |= ElriNia.TelephonyFeatures.Forward;
                                    if (hasVoiceMail() && !m_isJapan)
                                    {
                                        m_FeatureMask |= (ElriNia.TelephonyFeatures)DSS_MASK;
                                    }
                                }
                                if ((m_actCall == null) && (!offer))
                                {
                                    m_FeatureMask |= ElriNia.TelephonyFeatures.DropConsult;
                                }
                            }
                            else
                            {
                                // CallAppearance is held back when the first 24 characters of
                                // lastDisplay, trimmed, are longer than 3 and have ':' as the
                                // third character from the end. Example: the trimmed prefix
                                // "ABCD:EF" has length 7 with ':' at index 4, so no appearance is
                                // shown.
                                bool showAppearance = true;
                                if (lastDisplay.Length > 24)
                                {
                                    System.String lastDisplayX = lastDisplay.Substring(0, 24).Trim();

                                    if (lastDisplayX.Length > 3 && lastDisplayX[lastDisplayX.Length - 3] == ':')
                                    {
                                        showAppearance = false;
                                    }
                                }
                                if (showAppearance)
                                {
                                    m_FeatureMask |= ElriNia.TelephonyFeatures.CallAppearance;
                                }
                            }

                        }
                        else if (m_curCall.State == ElriNia.CallStates.DialTone)
                        {
                            // A current call at dial tone gets only Drop and OffHook.
                            m_FeatureMask = ElriNia.TelephonyFeatures.Drop | ElriNia.TelephonyFeatures.OffHook;
                        }
                        else
                        {
                            if (m_curCall != null)
                            {
                                Log("Set drop enable with current call {0}", m_curCall);
                            }
                            // Reached when a page call exists: only Drop is offered.
                            m_FeatureMask = ElriNia.TelephonyFeatures.Drop;
                        }
                    }
                    else if (m_curCall.State == ElriNia.CallStates.Offering || FindOfferingCall() != null)
                    {
                        // Any offering call replaces the whole mask with Answer. Drop is added
                        // when a ringback or proceeding call exists, otherwise OffHook is added if
                        // mwLight survived the scan.
                        m_FeatureMask &= ~ElriNia.TelephonyFeatures.SpeakerPhone;
                        m_FeatureMask = ElriNia.TelephonyFeatures.Answer;
                        if (pickup)
                        {
                            m_FeatureMask |= ElriNia.TelephonyFeatures.Drop;
                        }
                        else if (mwLight)
                        {
                            m_FeatureMask |= ElriNia.TelephonyFeatures.OffHook;
                        }
                        if (m_curCall.CanRedirect)
                        {
                            m_FeatureMask |= ElriNia.TelephonyFeatures.Redirect;
                        }
                    }
                    else
                    {
                        // Any other current call gets the full idle-style mask, and the device is
                        // reported Idle even though a current call exists.
                        m_FeatureMask = ElriNia.TelephonyFeatures.OffHook;
                        m_FeatureMask |= ElriNia.TelephonyFeatures.SpeakerPhone;
                        m_FeatureMask |= ElriNia.TelephonyFeatures.SilentMonitor;
                        m_FeatureMask |= ElriNia.TelephonyFeatures.Transfer;
                        m_FeatureMask |= ElriNia.TelephonyFeatures.Handset;
                        m_FeatureMask |= ElriNia.TelephonyFeatures.RingerCurrentCall;
                        m_FeatureMask |= (ElriNia.TelephonyFeatures)BUTTON_MASK;
                        m_FeatureMask |= ElriNia.TelephonyFeatures.MakeCall;
                        m_FeatureMask |= ElriNia.TelephonyFeatures.PickupCall;
                        state = DeviceStates.Idle;
                        if (LogUtil.Verbose)
                            Log("Setting idle device with call in state " + m_curCall.State);
                    }
                    // Over the hold limit, the mask collapses to Drop and Unhold if Drop was set,
                    // otherwise to OffHook alone if OffHook was set.
                    if (extraCallCount > MaxHold)
                    {
                        if ((m_FeatureMask & ElriNia.TelephonyFeatures.Drop) != 0)
                        {
                            m_FeatureMask = ElriNia.TelephonyFeatures.Drop | ElriNia.TelephonyFeatures.Unhold;
                        }
                        else if ((m_FeatureMask & ElriNia.TelephonyFeatures.OffHook) != 0)
                        {
                            m_FeatureMask = ElriNia.TelephonyFeatures.OffHook;
                        }
                    }
                }
                // SIP-only mode discards everything above and offers Drop and OffHook, plus Answer
                // for an incoming SIP call while not off hook. Only the non-SIP path is filtered
                // by SupportedFeatures.
                if (m_sipOnly)
                {
                    m_FeatureMask = ElriNia.TelephonyFeatures.Drop | ElriNia.TelephonyFeatures.OffHook;
                    if (sipIncoming && !m_offhook)
                    {
                        m_FeatureMask |= ElriNia.TelephonyFeatures.Answer;
                        Log("UpdateFeatureMask:  SipOnly Answer mask: {0}", m_FeatureMask);
                    }
                }
                else
                {
                    m_FeatureMask &= SupportedFeatures;
                }
                // An Idle result is reported as Forwarding or Error when the forward state says
                // so.
                if (state == DeviceStates.Idle)
                {
                    if (m_fwdState == ForwardStates.On)
                    {
                        Log("UpdateFeatureMask: Forcing Forward On");
                        state = DeviceStates.Forwarding;
                    }
                    else if (m_fwdState == ForwardStates.Error)
                    {
                        state = DeviceStates.Error;
                    }
                }
                if (forceEvent || state != m_desc.CurrentState)
                {
                    m_desc.CurrentState = state;
                    string s = string.Empty;
                    // The current call is published only with a non-Idle state; otherwise
                    // CurrentCall is cleared and the event carries an empty call string.
                    if ((m_curCall != null) && (m_desc.CurrentState != ElriNia.DeviceStates.Idle))
                    {
                        s = m_curCall.ToString();
                        m_desc.CurrentCall = m_curCall;
                    }
                    else
                    {
                        m_desc.CurrentCall = null;
                    }
                    QueueEvent(new DevEventArgs(this, ElriNia.DevEventType.CtiDeviceChanged
                        , new ElriNia.DeviceChangeArgs(m_desc.ID, m_desc.CurrentState, s)));
                }
                if (m_FeatureMask == ElriNia.TelephonyFeatures.Drop && m_confCall != null)
                {
                    Log("UpdateFeatureMask:  Drop with Current Call {0} in state {1}", m_curCall, m_curCall.State);
                }
            }
            catch (Exception e)
            {
                Log("UpdateFeatureMask Exception: " + e.Message);
                Log(e.StackTrace);
            }
        }

        /// <summary>
        /// In SIP-only mode without CTI mode, the state comes from hook status and the
        /// message-waiting lamp, and CtiDeviceChanged is always queued. Otherwise only a Feature
        /// call-info event for the current call is queued, and nothing at all when there is no
        /// current call.
        /// </summary>
        internal void UpdateDeviceState()
        {
            if (m_sipOnly && !m_ctiMode)
            {
                if (m_speakerOffhook || m_offhook)
                {
                    m_desc.CurrentState = DeviceStates.Busy;
                }
                else if (((int)this.m_MWLamp.Color == 0xFF0000) &&
                    (this.m_MWLamp.Pattern == LampPattern.BlinkSlow))
                {
                    // Offering is reported only when the lamp color value equals 0xFF0000 and the
                    // pattern is BlinkSlow together; other lamp values fall through to Idle.
                    m_desc.CurrentState = DeviceStates.Offering;
                }
                else
                {
                    m_desc.CurrentState = DeviceStates.Idle;
                }
                this.QueueEvent(new DevEventArgs(this, DevEventType.CtiDeviceChanged
                    , new DeviceChangeArgs(m_desc.ID, m_desc.CurrentState, "")));
                return;
            }
            if (m_curCall != null)
            {
                QueueEvent(new DevEventArgs(this, DevEventType.CtiDeviceCallChanged
                    , new CallInfoArgs(m_curCall, ElriNia.CallInfoStates.Feature)));
            }
        }

        /// <summary>
        /// Gathers every Conferenced call into the conference call and flags it as a child. The
        /// HasChild check keeps handles unique, so repeated runs add nothing twice. Without a
        /// conference call, nothing happens.
        /// </summary>
        internal void AddChildrenToConference()
        {
            if (m_confCall == null)
            {
                return;
            }
            for (int i = 0; i < m_calls.Count; ++i)
            {
                if (ElriNia.CallStates.Conferenced == m_calls[i].State)
                {
                    if (m_confCall.HasChild(m_calls[i].Handle) == false)
                    {
                        m_calls[i].IsChildCall = true;
                        m_confCall.AddChild(m_calls[i].Handle);
                    }
                }
            }
        }

        /// <summary>
        /// Creates and lists a descriptor for a key number and kind, unless a duplicate already
        /// exists on the same positive trunk. A failed trunk query is only logged.
        /// </summary>
        internal ElriNia.CallDescriptor AddCall(int keyNumber, int callKind)
        {
            int trunk = -1;
            int xcol = m_telBasic.GetCallInfoStateTrunk(keyNumber, callKind, out trunk);
            if (xcol != 0)
            {
                Log("AddCall: GetCallInfoStateTrunk Error: {0}", Convert.ToString(xcol, 16));
            }
            ElriNia.CallDescriptor cd = new ElriNia.CallDescriptor();
            cd.Address = keyNumber;
            cd.Kind = callKind;
            // Duplicate detection applies only with a positive trunk. The existing call is reused
            // when its Kind also matches, and the new descriptor is dropped without being listed.
            if (trunk > 0)
            {
                cd.Trunk = trunk;
                ElriNia.CallDescriptor dcall = FindDuplicateCall(cd);
                if (dcall != null && dcall.Kind == callKind)
                {
                    cd = null;
                    Log("Reuse call {0} on key {1}", dcall, keyNumber);
                    return dcall;
                }
            }
            m_calls.Add(cd);
            Log(string.Format("Add call {0} kind {1}", cd, callKind));
            return cd;
        }

        /// <summary>
        /// Returns an empty string for null. Otherwise it trims whitespace and then strips trailing
        /// NUL characters. Example: " 1234\0\0" becomes "1234", but "12 \0" becomes "12 ", because
        /// the space in front of the NUL is not trimmed again.
        /// </summary>
        internal string CleanString(string id)
        {
            if (id == null)
            {
                return string.Empty;
            }
            id = id.Trim();
            while (id.Length > 0 && id[id.Length - 1] == '\0')
            {
                if (id.Length > 1)
                {
                    id = id.Substring(0, id.Length - 1);
                }
                else
                {
                    id = string.Empty;
                }
            }
            return id;
        }

        /// <summary>
        /// Invokes q with the request id and result when q is set. Any exception thrown by it is
        /// discarded.
        /// </summary>
        internal void SendTspReply(int reqId, int result)
        {
            try
            {
                if (q != null)
                {
                    q(new ElriNia.CallReplyArgs(reqId, result));
                }
            }
            catch
            {
            }
        }

        #endregion //DeviceEventHandler Members


        #region SelteLioDevice Members



        /// <summary>
        /// Maps a TSP command to an m_telBasic request while holding a lock on the device object,
        /// so it never runs at the same time as other code that locks the same instance. It returns
        /// the pending request id on success.
        /// </summary>
        public int ProcessTspCommand(TspCommands cmd, int handle, string number)
        {
            // This default stays for unknown commands and for Dial, MakeCall and BlindTransfer
            // with an empty number.
            int error = unchecked((int)0x8000001C);

            ElriNia.CallDescriptor c = null;

            lock (this)
            {
                try
                {
                    switch (cmd)
                    {
                        case TspCommands.Dial:
                            if (!string.IsNullOrEmpty(number))
                            {
                                Log("OnReceiveTsp Dial {0}", number);
                                error = m_telBasic.Dial(number, out replyPending);
                            }
                            break;

                        case TspCommands.MakeCall:
                            if (!string.IsNullOrEmpty(number))
                            {
                                Log("OnReceiveTsp MakeCall {0}", number);
                                error = m_telBasic.MakeCall(number, 0, out replyPending);
                            }
                            break;
                        case TspCommands.Drop:
                            // Handle-based commands start from a separate error when the handle is
                            // not positive or not listed. That value is then replaced by the
                            // shared code below like any other non-zero result.
                            error = unchecked((int)0x80000005);
                            if (handle > 0)
                            {
                                c = m_calls.Find(handle);
                                if (c != null)
                                {
                                    Log("OnReceiveTsp Drop {0}", c);
                                    error = m_telBasic.Drop(c.Address, out replyPending);
                                }
                            }

                            break;

                        case TspCommands.Answer:
                            error = unchecked((int)0x80000005);
                            if (handle > 0)
                            {
                                c = m_calls.Find(handle);
                                if (c != null)
                                {
                                    Log("OnReceiveTsp Answer {0}", c);
                                    error = m_telBasic.Answer(c.Address, out replyPending);
                                }
                            }

                            break;

                        case TspCommands.Hold:
                            error = unchecked((int)0x80000005);
                            if (handle > 0)
                            {
                                c = m_calls.Find(handle);
                                if (c != null)
                                {
                                    Log("OnReceiveTsp Hold");
                                    // The handle lookup only gates this request; Hold itself is
                                    // sent without a call address.
                                    error = m_telBasic.Hold(out replyPending);
                                }
                            }

                            break;

                        case TspCommands.Unhold:
                            error = unchecked((int)0x80000005);
                            if (handle > 0)
                            {
                                c = m_calls.Find(handle);
                                if (c != null)
                                {
                                    Log("OnReceiveTsp Unhold {0}", c);
                                    error = m_telBasic.Unhold(c.Address, out replyPending);
                                }
                            }

                            break;

                        case TspCommands.BlindTransfer:
                            if (!string.IsNullOrEmpty(number))
                            {
                                Log("OnReceiveTsp BlindTransfer to {0}", number);
                                error = m_telBasic.BlindTransfer(number, out replyPending);
                            }

                            break;

                        case TspCommands.SetupTransfer:
                            Log("OnReceiveTsp SetupTransfer");
                            error = m_telBasic.SetupTransfer(0, out replyPending);

                            break;

                        case TspCommands.SetupConference:
                            Log("OnReceiveTsp SetupConference");
                            error = m_telBasic.SetupConference(0, out replyPending);

                            // confPending is set only when SetupConference reports success.
                            if (error == 0)
                            {
                                this.confPending = true;
                            }

                            break;

                        case TspCommands.CompleteTransfer:
                            Log("OnReceiveTsp CompleteTransfer");

                            error = m_telBasic.CompleteTransfer(1, out replyPending);


                            break;

                        case TspCommands.AddToConference:
                            Log("OnReceiveTsp AddToConference");
                            error = m_telBasic.AddToConference(out replyPending);

                            break;

                        case TspCommands.PrepareAddToConference:
                            Log("OnReceiveTsp PrepareAddToConference");
                            error = m_telBasic.PrepareAddToConference(0, out replyPending);

                            break;
                    }
                    // Every non-zero result becomes 0x8000001C and is also reported through
                    // SendTspReply with the current replyPending. On success the caller gets
                    // replyPending back instead of zero.
                    if (error != 0)
                    {
                        error = unchecked((int)0x8000001C);
                        SendTspReply(replyPending, error);
                    }
                    else
                    {
                        error = replyPending;
                    }
                }
                catch (Exception ex)
                {
                    // After an exception, error keeps the value it held when the throw occurred,
                    // and no reply is sent.
                    Log("ProcessTspCommand Error: {0}", ex.Message);
                    Log(ex.StackTrace);
                }
            }
            return error;
        }



        #endregion // SelteLioDevice Members
    }
}
