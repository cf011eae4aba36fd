/*
 * Processes telephony line notifications for one phone device and turns them into queued device
 * events for clients. callStateChange runs under TapiLock and follows a fixed sequence. It matches
 * the call against the local list and adds new calls. It hides or retires duplicate and pending
 * calls. It tracks the consult, conference, park, current and active calls. It then either removes
 * an idle call or updates the feature mask and queues a PELRAVIO_CALL event. DeleteWait and
 * WaitDrop revisit a call about one second later from the thread pool or a timer. KeyPress maps
 * external button IDs to phone key numbers, and keyPress blocks until keyPending reads zero or the
 * wait times out. The remaining listener methods handle line close, agent state, message waiting,
 * service state and request replies.
 */
using System;
using System.Diagnostics;
using System.Threading;
using MimeVio;
using ElriNia;

namespace TorvoTix.CtiServer
{
    /// <summary>
    /// CALTETIX implementation of device and phone interfaces
    /// </summary>
    public partial class CALTETIXDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, MimeVio.ILineListener, MimeVio.IPhoneListener, BlfHandler, IVoiceMail
    {
        #region callStateChange - handles most event processing
        /// <summary>
        /// Main state handler for every call on this line. The steps run in order: register or
        /// match the call, fix visibility, handle conference and park links, choose the current and
        /// active calls, then remove the call or notify clients. Several later checks read the
        /// local state variable rather than call.State, so the state rewrites partway through
        /// (ParkIdle, Undefined, Disconnected, Ringback) change which branches run further down.
        /// </summary>
        public virtual void callStateChange(ICall call, CallStates state, int stateDetail, int priv)
        {
            int cLoc = -1;
            // Set true only for Connected and Offering, and passed to UpdateFeatureMask at the end
            // when the call is not idle.
            bool isActive = false;
            // Captured before any step can change it, so the final event gate can tell a call that
            // was hidden on arrival from one that became hidden during this pass.
            bool checkHidden = call.isHidden();

            // All reads and writes of the call list and of the current, active, consult,
            // conference and pending fields happen inside this lock, so two notifications cannot
            // interleave their updates.
            lock (TapiLock)
            {
                try
                {
                    // Keeps the current call as it was before this notification changes
                    // m_CurrentCall.
                    saveCurrent = m_CurrentCall;
                    log("CallState Change for Call: " + call + " ;State = " + call.State +
                         " Call handle: " + Convert.ToString(((CCall)call).CallHandle, 16) + " Address = " + call.getAddress() + " Trunk = " + call.Trunk);

                    // A call reaching ParkHold is made visible first, so the checks below treat it
                    // as a shown call.
                    if (state == CallStates.ParkHold && call.isHidden())
                    {
                        ((CCall)call).setHidden(false);
                    }

                    // If the device state indicates parked, call has been reconnected so set state back to busy
                    if (m_desc.CurrentState == DeviceStates.Parked)
                    {
                        // A parked device that receives any call state change is treated as
                        // reconnected.
                        log("CallStateChange:  Reset device state from Parked to Busy");
                        m_desc.CurrentState = DeviceStates.Busy;
                    }

                    // The recall flag is cleared on every state change, whatever the new state is.
                    call.Descriptor.IsRecalling = false;

                    // A negative result means the call is not yet in the local list, so it must be
                    // added or classified.
                    cLoc = findCall(call);	// Find call in local call list
                    if (cLoc < 0)
                    {
                        //Setting Analog Ports As Outbound Calls
                        if (state == CallStates.DialTone)
                        {
                            log("New dialtone call " + Convert.ToString(call.CallHandle, 16) + "  hash: " + call.GetHashCode());
                            // A new dial-tone call has no trunk yet, so any saved trunk is
                            // discarded.
                            saveTrunk = -1;
                            // Only a call first seen in DialTone is marked outbound. Calls first
                            // seen in any other state keep their Outbound value.
                            call.Outbound = true;
                            cLoc = addCall(call);
                            // This is the headset call, save it.
                            if (headsetPending)
                            {
                                // headsetPending is one-shot: only the next new dial-tone call
                                // becomes headsetCall, and the flag is cleared here.
                                headsetPending = false;
                                headsetCall = call;
                            }
                            // This is the attendant consult, save it.
                            else if (waitForConsult)
                            {
                                // waitForConsult is also one-shot. IsConsultCall is the inverse of
                                // fakeConsult: when fakeConsult is true the call is tracked as
                                // m_ConsultCall but not flagged as a consult. Both flags are reset
                                // here.
                                waitForConsult = false;
                                m_ConsultCall = call;
                                m_ConsultCall.Descriptor.IsConsultCall = !fakeConsult;
                                fakeConsult = false;
                                // When a park is in progress, the new consult call is hidden so
                                // the park leg never shows on the display.
                                if (!parking)
                                {
                                    log("callStateChange setting Consult call " + call.ToString());
                                }
                                else
                                {
                                    log("callStateChange Hiding park call " + call.ToString());
                                    ((CCall)call).setHidden(true);
                                }
                            }
                        }
                        else if (state != CallStates.Disconnected && state != CallStates.Idle && state != CallStates.Unknown)
                        {
                            // Added 25-Jun-2012. If we have dueling incoming calls, transfer pending call to hidden so
                            // it doesn't show up on the display.  Endpoint should be sent inactive voice event with invalid condition
                            // since it doesn't appear in the thinhead database.
                            // Added 13-Jul-2012.  Apparently sometimes Connected calls can appear as separate call.
                            // This seems to be an async issue as when the call is up for awhile, the problem is not evident.
                            // Since the Connected state is preceded by an Offering state, we look for the duplicate call then
                            // hide the old one.
                            // Added 17-Jul-2012.  Another problem was found where a park call is already hidden in the consult state
                            // and the new answer of a parked call comes through as a duplicate.  Some of these appear with an address
                            // and no trunk, so we check for a pending call with no trunk and hide it.
                            if (state == CallStates.Offering && call.Trunk > 0)
                            {
                                // Only trunk calls arriving as Offering are checked.
                                // findDuplicateCall gets the trunk and this call's handle, and any
                                // call it returns is retired before this call is added.
                                ICall dupCall = findDuplicateCall(call.Trunk, call.CallHandle);
                                if ( dupCall != null )
                                {
                                    // A duplicate that is also the pending call is hidden, made
                                    // invalid, announced with an event so clients drop it, and
                                    // removed from the list. Any other duplicate is hidden, made
                                    // invalid and announced, but stays in the list.
                                    if ( dupCall == pendingCall)
                                    {
                                        log(String.Format("callStateChange:  Hide pending call {0} for new offering call {1}", pendingCall.Descriptor, call.Descriptor));
                                        ((CCall)pendingCall).setHidden(true);
                                        pendingCall.Descriptor.IsValid = false;
                                        QueueEvent(new DevEventArgs(this, DevEventType.PELRAVIO_CALL, pendingCall.Descriptor));
                                        removeCall(pendingCall);
                                    }
                                    else
                                    {
                                        ((CCall)dupCall).setHidden(true);
                                        dupCall.Descriptor.IsValid = false;
                                        log(String.Format("Removing duplicate original {0} for new offering call {1}", dupCall, call));
                                        QueueEvent(new DevEventArgs(this, DevEventType.PELRAVIO_CALL, dupCall.Descriptor));
                                    }
                                }

                                // This is separate from the duplicate check. A pending call with
                                // no trunk (Trunk of zero or less) is retired the same way
                                // whenever a new trunk call is offered.
                                if (pendingCall != null && pendingCall.Trunk <= 0)
                                {
                                    log(String.Format("callStateChange:  Hide pending call {0} for offering call {1}", pendingCall.Descriptor, call.Descriptor));
                                    ((CCall)pendingCall).setHidden(true);
                                    pendingCall.Descriptor.IsValid = false;
                                    QueueEvent(new DevEventArgs(this, DevEventType.PELRAVIO_CALL, pendingCall.Descriptor));
                                    removeCall(pendingCall);
                                }
                            }
                            else if (state == CallStates.Connected && pendingCall != null && pendingCall.State == CallStates.Idle)
                            {
                                log(String.Format("callStateChange:  Hide pending call {0} for answered call {1}", pendingCall.Descriptor, call.Descriptor));
                                ((CCall)pendingCall).setHidden(true);
                                pendingCall.Descriptor.IsValid = false;
                                QueueEvent(new DevEventArgs(this, DevEventType.PELRAVIO_CALL, pendingCall.Descriptor));
                                removeCall(pendingCall);
                            }
                            log("Add call " + call + " state = " + callStateToText(state));
                            // Every new call in a state other than Disconnected, Idle, Unknown or
                            // DialTone is added after the pending and duplicate cleanup above.
                            cLoc = addCall(call);
                            // Clearing m_barging here means the barge OnHold handling further down
                            // does not apply once a new call has appeared.
                            m_barging = false;
                        }
                        // Not sure why this name is returned...
                        else if (state == CallStates.Unknown)
                        {
                            // An unmatched call in Unknown state is only flagged, not added to the
                            // list. The Offering/Connected step below clears the flag again if the
                            // call later becomes real.
                            call.AutoGenerated = true;
                        }
                    }        // End if no matching handle for the call

                    // Offering or Connected confirms a real call. Trunk calls are checked against
                    // parked trunks, and internal calls (Trunk of zero or less) are only logged.
                    if (state == CallStates.Offering || state == CallStates.Connected)
                    {
                        call.AutoGenerated = false;
                        if (call.Trunk > 0)
                        {
                            CheckParkedTrunks(call);
                        }
                        else
                        {
                            String callerID = call.CallerID;
                            log("Offering/Connected internal call from " + callerID);
                        }
                    }

                    // Hide this call if it is being dropped before it can be offered.
                    if (state == CallStates.OnHold && call.PreviousState == CallStates.Unknown)
                    {
                        // A call that goes from Unknown straight to OnHold was never offered, so
                        // it stays hidden.
                        log("Leaving held call hidden with previous state Unknown");
                        ((CCall)call).setHidden(true);
                    }
                    // Mark call as a conference call if a conference state is received.
                    if (state == CallStates.OnHoldPendConf && call.ChildCount == 0)
                    {
                        // The child for a new conference is m_ActiveCall. If there is none, it is
                        // the first listed call in Conferenced state. The ChildCount of zero check
                        // keeps a repeated OnHoldPendConf from adding the child twice.
                        ICall activeCall = m_ActiveCall;
                        log("Setting call " + call + " as conference call");
                        ((CCall)call).setConferenceCall(true);
                        if (activeCall == null)
                        {
                            log("No active call for conference.  Search for 'Conferenced' call");
                            for (int i = 0; i < m_Calls.Count; i++)
                            {
                                if ((m_Calls[i] as ICall).State == CallStates.Conferenced)
                                {
                                    activeCall = m_Calls[i] as ICall;
                                    log(String.Format("Found child call {0} for conference call", activeCall));
                                    break;
                                }
                            }
                        }
                        if (activeCall != null)
                        {
                            log("Adding call " + activeCall + " as child of conference");
                            // Equality is only logged. The call is still added as its own child.
                            if ( activeCall.Equals(call))
                            {
                                log("Active call is conference call??");
                            }
                            ((CCall)call).addChild(activeCall);
                            ((CCall)activeCall).Child = true;
                        }
                        else
                        {
                            // With no child found, the conference mark is undone, the call is
                            // hidden, and its removal is queued to the thread pool instead of
                            // being done inside this handler.
                            log("CallStateChange:  Unable to find child call for conference");
                            ((CCall)call).setConferenceCall(false);
                            ((CCall)call).setHidden(true);
                            ThreadPool.QueueUserWorkItem(new WaitCallback(QueuedRemoveCall), call);
                        }
                        // A pending transfer call also joins the conference, and m_XfrCall is
                        // cleared so it is attached to only one parent.
                        if (m_XfrCall != null)
                        {
                            log("Adding " + m_XfrCall + " as child of conference");
                            ((CCall)call).addChild(m_XfrCall);
                            ((CCall)m_XfrCall).Child = true;
                            m_XfrCall = null;
                        }
                        // Remembered so that later Conferenced calls and Connected calls coming
                        // from Unknown are added as children of this call.
                        m_ConfCall = call;
                    }
                    // This is the Barge trick
                    else if (m_barging && state == CallStates.OnHold)
                    {
                        ((CCall)call).setConferenceCall(true);
                        // While barging, the call that goes OnHold becomes the conference parent,
                        // without the child search above.
                        m_ConfCall = call;
                        log("Set call " + call + " as Conference call");
                    }

                    // We might not even need this...
                    if (state == CallStates.ParkIdle)
                    {
                        // ParkIdle is rewritten to Idle in both the local variable and the call,
                        // so the removal logic at the end treats it as a normal idle call.
                        state = CallStates.Idle;
                        call.State = CallStates.Idle;
                        log("CaltetixDevice.callStateChange:  Switch ParkIdle to real Idle");
                    }
                    else if (state == CallStates.Undefined)
                    {
                        // Undefined is handled like ParkIdle. A stack trace is also logged to show
                        // which path delivered it.
                        state = CallStates.Idle;
                        call.State = CallStates.Idle;
                        log("CaltetixDevice.callStateChange:  Changing Undefined state to Idle");
                        StackTrace st = new StackTrace();
                        log(st.ToString());
                    }

                    // Only non-idle, non-disconnected states go through the visibility and
                    // current-call logic below.
                    switch (state)
                    {
                        // In these states, the button does not appear active
                        case CallStates.Idle:
                        case CallStates.Disconnected:
                            break;
                        default:
                            // A hidden call reaching one of these four states is unhidden unless
                            // another call matches it.
                            if (state == CallStates.Connected || state == CallStates.Offering || state == CallStates.OnHoldPendTransfer || state == CallStates.OnHoldPendConf)
                            {
                                if (call.Descriptor.IsHidden)
                                {
                                    // Check for duplicates before unhiding
                                    ICall dupCall = null;
                                    // Only trunk calls are checked for duplicates. An internal
                                    // hidden call (Trunk of zero or less) is always unhidden.
                                    if (call.Trunk > 0)
                                    {
                                        dupCall = findDuplicateCall(call.Trunk, call.CallHandle);
                                    }
                                    if (dupCall == null)
                                    {
                                        log("Unhiding call " + call.ToString() + " in state " + state.ToString());
                                        call.Descriptor.IsHidden = false;
                                    }
                                    else if (call.State == CallStates.Connected)
                                    {
                                        // If this call is already Connected, the other copy loses
                                        // instead: it is hidden, invalidated and announced. An
                                        // Offering call with a duplicate stays hidden.
                                        dupCall.Descriptor.IsHidden = true;
                                        dupCall.Descriptor.IsValid = false;
                                        log(String.Format("callStateChange Connected:  Hide call {0} for duplicate call {1}", dupCall, call));
                                        QueueEvent(new DevEventArgs(this, DevEventType.PELRAVIO_CALL, dupCall.Descriptor));
                                    }
                                    else
                                    {
                                        log("Ignoring offering call with duplicate on address " + dupCall.getAddress());
                                    }
                                }
                            }
                            // A valid call in Unknown state is hidden if it has a trunk or did not
                            // come from Offering. An internal call that was Offering stays visible
                            // at this step.
                            if (state == CallStates.Unknown && call.Descriptor.IsValid)
                            {
                                if (call.Trunk > 0 || call.PreviousState != CallStates.Offering)
                                {
                                    log("Hiding call " + call.ToString() + " in Unknown state with previous state of " + call.PreviousState.ToString());
                                    call.Descriptor.IsHidden = true;
                                }
                            }
                            // Set as current call if not ignoring queued call
                            if (!call.isHidden())
                            {
                                // An incoming Offering call does not take over the current call
                                // while that call is in Ringback or Queued.
                                bool keepRingback = false;
                                if (state == CallStates.Offering && m_CurrentCall != null)
                                {// Ringback should take precedence over queued calls.
                                    if ( m_CurrentCall.State == CallStates.Ringback || m_CurrentCall.State == CallStates.Queued)
                                    {
                                        log("Leaving Ringback call as current");
                                        keepRingback = true;
                                    }
                                }
                                if (!keepRingback)
                                {
                                    // Any hold state clears the current call. Every other visible
                                    // state makes this call current. For example, a call going
                                    // OnHold sets m_CurrentCall to null, and a Connected call
                                    // becomes current.
                                    switch (state)
                                    {
                                        case CallStates.OnHold:
                                        case CallStates.OnHoldPendConf:
                                        case CallStates.OnHoldPendTransfer:
                                        case CallStates.ParkHold:
                                            m_CurrentCall = null;
                                            break;
                                        default:
                                            m_CurrentCall = call;
                                            break;
                                    }
                                }
                                // For an offered call on addresses 1 to 249 with m_showAll off, a
                                // lamp key is derived from the address. For example, address 5
                                // gives key 5 + 28 - 1 = 32. If that key is a BLF or SPK_BLF type,
                                // the call is shown only while IsAlerting is true.
                                if (state == CallStates.Offering && !m_showAll && call.Address > 0 && call.Address < 250 )
                                {
                                    // Check back lamp.  If it's solid on, don't bring the call up on the PC.
                                    int key = call.Address + 28 - 1;
                                    KeyLamp kl = FindLamp(key);
                                    if ( kl != null)
                                    {
                                        if (kl.KeyType == DeviceTypes.SPK_BLF || kl.KeyType == DeviceTypes.BLF)
                                        {
                                            call.Descriptor.IsHidden = !IsAlerting;
                                        }
                                    }
                                }
                            }
                            break;
                    }
                    // Handle linked Park Unhold call
                    if (m_localParkCall != null && call.Equals(m_localParkCall) && state != CallStates.OnHold)
                    {
                        log(String.Format("CaltetixDevice.callStateChange:  Remove park linkage call {0} for {1}", m_parkOrigCall, m_parkOriginator.Descriptor.Number), true);
                        m_parkOrigCall.State = CallStates.ParkIdle;
                        m_parkOriginator.callStateChange(m_parkOrigCall, CallStates.ParkIdle, 0, 0);
                        m_localParkCall.Descriptor.ParkLocation = string.Empty;
                        m_parkOrigCall = null;
                        m_parkOriginator = null;
                        m_localParkCall = null;
                    }
                    // Treat disconnect as ParkHold
                    if (state == CallStates.Disconnected && call == parker)
                    {
                        // The parked call disconnecting is rewritten to ParkHold. This keeps it
                        // out of the Busy/Disconnected handling and the removal step below.
                        log("CaltetixDevice.callStateChange:  Treat disconnect as ParkHold");
                        state = CallStates.ParkHold;
                        call.State = CallStates.ParkHold;
                    }

                    // Indicate this is a child call and add to parent
                    if (state == CallStates.Conferenced && !call.ChildCall)
                    {
                        ((CCall)call).Child = true;
                        // A Conferenced call is marked as a child only once. It is attached to the
                        // remembered conference parent, if there is one.
                        if (m_ConfCall != null)
                        {
                            ((CCall)m_ConfCall).addChild(call);
                        }
                    }
                    // OnHold analog calls are hidden, so clear this if the call goes idle
                    if (state == CallStates.Idle && call.Equals(internalHold))
                    {
                        // internalHold is released when the held call goes idle.
                        internalHold = null;
                    }

                    // This chain is exclusive. An idle call that is the current call clears
                    // m_CurrentCall but not voCall. An idle call that is neither falls through to
                    // the final else, which can clear m_ActiveCall.
                    if (state == CallStates.Idle && call.Equals(m_CurrentCall))
                    {
                        m_CurrentCall = null;
                    }
                    else if (state == CallStates.Idle && call.Equals(voCall))
                    {
                        voCall = null;
                    }
                    // Remove connected calls from internal hold...
                    else if (state == CallStates.Connected)
                    {
                        // Connected makes this the active call and sets the checkTrunk and
                        // autoAnswer flags.
                        m_ActiveCall = call;
                        isActive = true;
                        checkTrunk = true;
                        autoAnswer = true;
                        if (call.isHidden())
                        {
                            log("Unhiding call " + call.ToString() + " due to connected");
                            ((CCall)call).setHidden(false);
                        }
                        // Indicate this is a child call and add to parent
                        if (call.PreviousState == CallStates.Unknown && m_ConfCall != null && !call.ChildCall)
                        {
                            ((CCall)call).Child = true;
                            ((CCall)m_ConfCall).addChild(call);
                        }
                        if (call.Equals(internalHold))
                        {
                            internalHold = null;
                        }

                        // The transfer target has connected, so it is no longer tracked as pending
                        // transfer.
                        if (call == m_XfrCall)
                        {
                            m_XfrCall = null;
                        }
                        log("Done processing connected event");
                    }
                    // Indicate alerting for offering and ringback calls, track current call state, etc...
                    else if (state == CallStates.Offering)
                    {
                        // Holds the caller ID as it was before checkForIDUpdate, so it can be put
                        // back below.
                        String trimmed = call.CallerID;

                        ((CCall)call).checkForIDUpdate(0x8000);
                        // If caller ID = main line ID, put ID back in the CalledID and
                        // put savedID containing real number in caller ID
                        if (call.Descriptor.CallerID != null && call.Descriptor.CallerID.Equals(primaryName))
                        {
                            // Swap example: CallerID is primaryName and CalledID is "X".
                            // Afterwards CallerID is "X", SaveID is "X", and CalledID is
                            // primaryName.
                            String saveName = call.Descriptor.CallerID;
                            call.Descriptor.CallerID = call.CalledID;
                            ((CCall)call).SaveID = call.Descriptor.CallerID;
                            call.Descriptor.CalledID = saveName;
                        }
                        // If the caller ID still equals primaryName after the swap and the earlier
                        // ID was not empty, the earlier ID is restored.
                        if (!String.IsNullOrEmpty(trimmed) && call.Descriptor.CallerID == primaryName)
                        {
                            log(String.Format("CallStateChange:  Restore caller ID to {0} for {1}",
                                trimmed, call.Descriptor));
                            call.Descriptor.CallerID = trimmed;
                        }
                        // CanRedirect follows the CanRedirect bit of the line's call features. If
                        // no status is returned, the previous value is left unchanged.
                        ILineCallStatus cs = call.getCallStatus();
                        if (cs != null)
                        {
                            CallFeatures cf = (CallFeatures)cs.CallFeatures;
                            if ((cf & CallFeatures.CanRedirect) != 0)
                            {
                                call.Descriptor.CanRedirect = true;
                            }
                            else
                            {
                                call.Descriptor.CanRedirect = false;
                            }
                            log(String.Format("CallStateChange:  CallFeatures = 0x{0}/{1}", Convert.ToString(cs.CallFeatures, 16), cf));
                            cs = null;
                        }
                        else
                        {
                            log(String.Format("CallStateChange:  Unable to retrieve call status for {0}", call.Descriptor));
                        }
                        isActive = true;

                        // Set this as the current call only if it's not hidden(dueling call)
                        if (!call.isHidden())
                        {
                            // This repeats the ringback rule above: an Offering call becomes
                            // current only if the current call is not in Ringback or Queued.
                            bool keepRingback = false;
                            if (state == CallStates.Offering && m_CurrentCall != null)
                            {// Ringback should take precedence over queued calls.
                                if (m_CurrentCall.State == CallStates.Ringback || m_CurrentCall.State == CallStates.Queued)
                                {
                                    log("Leaving Ringback call as current");
                                    keepRingback = true;
                                }
                            }
                            if (!keepRingback)
                            {
                                m_CurrentCall = call;
                            }
                        }
                    }
                    // Queued is probably never sent...
                    else if (state == CallStates.Queued)
                    {
                        if (!call.isHidden())
                        {
                            // A visible queued call always becomes current, with no ringback
                            // check.
                            m_CurrentCall = call;
                        }
                    }
                    else if (state == CallStates.Ringback)
                    {
                        // Ringback ends any wait for a transfer to complete. With a voCall
                        // present, voCall and the local state become VoiceConnected, while this
                        // call's own State is left unchanged.
                        waitCompleteTransfer = false;
                        // This is really stupid.  Setting to CONNECTED to get around problem
                        // of when to notify UI to pop up the UI
                        if (voCall != null)
                        {
                            voCall.State = CallStates.VoiceConnected;
                            state = CallStates.VoiceConnected;
                        }
                    }
                    else if (state == CallStates.DialTone)
                    {
                        // A second DialTone on a call with a negative trunk assigns trunk 99.
                        // Later checks then see Trunk greater than zero.
                        if (call.PreviousState == CallStates.DialTone && call.Trunk < 0)
                        {
                            ((CCall)call).setTrunk(99);
                        }
                    }
                    else if ( state == CallStates.Unknown &&
                              call.PreviousState == CallStates.Offering && call.Trunk > 0 )
                    {
                        // Frankly, I have no fucking idea what these things are
                        // Observed that when calling in on BRI trunk, having the call
                        // dropped by ANI, we would get this on the way down.  OK, let''s Hide em...
                        log("Hiding call " + call.ToString() + " state=Unknown with Trunk = " + call.Trunk);
                        // A trunk call dropping from Offering through Unknown is hidden, so its
                        // final Unknown event still passes the event gate but the call stays off
                        // the display.
                        call.Descriptor.IsHidden = true;
                    }
                    else
                    {
                        // This covers every remaining state, including Idle and hold states. The
                        // active call, or the current call when there is no active call, stops
                        // being active. An internal call held on address 0 with no trunk is
                        // remembered as internalHold.
                        if (call.Equals(m_ActiveCall) || (m_ActiveCall == null && call.Equals(m_CurrentCall)))
                        {
                            if (state != CallStates.Connected)
                            {
                                if (state == CallStates.OnHold && call.getAddress() == 0 && call.Trunk <= 0)
                                {
                                    internalHold = call;
                                }
                                m_ActiveCall = null;
                            }
                        }
                    }

                    // Busy and Disconnected are followed up only for devices with an Owner set.
                    if (state == CallStates.Busy || state == CallStates.Disconnected )
                    {
                        if (m_desc.Owner != null && m_desc.Owner.Length > 0)
                        {
                            // A call that drops while still being offered becomes the pending
                            // call. Only the first one is kept.
                            if (call.Descriptor.PreviousState == CallStates.Offering)
                            {
                                if (pendingCall == null)
                                {
                                    log(String.Format("OnCallStateDisconnected:  Set {0} as Pending Call", call.Descriptor));
                                    pendingCall = call;
                                }
                                else
                                {
                                    log(String.Format("OnCallStateDisconnected:  Pending call already set to {0}", pendingCall.Descriptor));
                                }
                            }
                            // Handle busy/drop for attendant consult
                            else if (call == m_ConsultCall)
                            {
                                // A busy attendant consult call is dropped immediately. A consult
                                // that is only disconnected is left alone.
                                if (state == CallStates.Busy)
                                {
                                    log("OnCallStateDisconnected:  Drop busy consult call");
                                    drop(call);
                                }
                            }
                            // This is for line drop before attendant routes to station, conference call causes this too
                            else if (call.PreviousState == CallStates.Connected)
                            {
                                // A one-shot timer fires WaitDrop once after 1000 ms. A period of
                                // -1 means it does not repeat.
                                new Timer(new TimerCallback(WaitDrop), call, 1000, -1);
                            }
                        }
                    }

                    // Determine if call should be removed from list
                    if (state == CallStates.Idle)
                    {
                        // The parked call going idle is kept if the device that owns its trunk
                        // still holds it parked. It is then set to ParkHold, announced, and the
                        // feature mask is updated. Otherwise it is removed like any other call.
                        if (parker != null && call.Equals(parker) )
                        {
                            if ( call.Trunk > 0)
                            {
                                // Init to idle
                                CallStates newState = CallStates.Idle;
                                CALTETIXDevice parkedDevice = CtiManager.FindDeviceForTrunk(call.Trunk);
                                if ( parkedDevice != null )
                                {
                                    if (parkedDevice.IsParked(call))
                                    {
                                        newState = CallStates.ParkHold;
                                    }
                                }
                                call.State = newState;
                            }
                            if (call.State == CallStates.ParkHold)
                            {
                                log("CALTETIXDevice.callStateChange NOT Removing ParkHold call " + call.ToString());
                                UpdateFeatureMask(true);
                                QueueEvent(new DevEventArgs(this, DevEventType.PELRAVIO_CALL, call.Descriptor));
                            }
                            else
                            {
                                log("CALTETIXDevice.callStateChange Removing call " + call.ToString());
                                cLoc = removeCall(call);
                            }
                        }
                        else if (call == pendingCall)
                        {
                            // The idle pending call stays listed. It is removed later by the
                            // duplicate handling or by DeleteWait.
                            log("CaltetixDevice.callStateChange:  don't remove idle pending call");
                        }
                        else
                        {
                            log("CALTETIXDevice Removing call " + call + " hash = " + call.GetHashCode());
                            cLoc = removeCall(call);
                        }
                    }
                    else
                    {
                        // Every non-idle state refreshes the feature mask. isActive is true only
                        // for Connected and Offering.
                        UpdateFeatureMask(isActive);
                        // If call is a pending call send a delete event and delete 1 second later... hacky, lame...
                        if (call == pendingCall)
                        {
                            // A pending call in a non-idle state gets no event here. DeleteWait
                            // handles it after a one-second pause.
                            ThreadPool.QueueUserWorkItem(new WaitCallback(DeleteWait), call);
                        }
                        // Only fire event if this wasn't hidden and ignored(CallStates.Unknown)
                        else
                        {
                            // The event is suppressed only when the call was hidden on arrival, is
                            // still hidden, and the state is not Unknown.
                            if (state == CallStates.Unknown || !checkHidden || !call.isHidden())
                            {
                                QueueEvent(new DevEventArgs(this, DevEventType.PELRAVIO_CALL, call.Descriptor));
                            }
                        }
                    }
                }
                catch (Exception except)
                {
                    // Any exception is logged and swallowed. The call list keeps whatever changes
                    // were made before the failure, and the lock is released.
                    log("CaltetixDevice.callStateChange Error: " + except.Message);
                }
            }
        }
        #endregion

        public void DeleteCall(CallDescriptor cd)
        {
            // Looks up the call by the descriptor's handle and removes it if found. No event is
            // queued.
            ICall call = findCallByHandle(cd.Handle);
            if ( call != null )
            {
                removeCall(call);
            }
        }
        /// <summary>
        /// Called to remove a call delayed for a short time after notification.  Done to avoid
        /// potential mutex access to a variable which is being disposed.
        /// </summary>
        /// <param name="state"></param>
        internal void DeleteWait(object state)
        {
            // After the pause, the method works on whatever pendingCall holds at that moment, not
            // on the object passed in.
            Thread.Sleep(1000);
            ICall call = pendingCall;
            if ( call != null )
            {
                CallDescriptor desc = call.Descriptor;
                // An idle pending call is removed. A pending call in any other state is announced
                // again.
                if (desc.State == CallStates.Idle)
                {
                    log("DeleteWait:  Delete pending call " + desc.ToString());
                    removeCall(call);
                }
                else
                {
                    log("DeleteWait:  Leave call " + desc.ToString());
                    QueueEvent(new DevEventArgs(this, DevEventType.PELRAVIO_CALL, desc));
                }
            }
            else
            {
                log("DeleteWait:  Pending call was cleared");
            }
        }

        /// <summary>
        /// Called to check call state after timeout to see if call is still busy.
        /// This avoids hanging around with idle calls which don't get removed by Vid.
        /// What the hell's wrong with this API???
        /// </summary>
        /// <param name="state"></param>
        private void WaitDrop(object state)
        {
            try
            {
                ICall call = (ICall)state;
                // The call is dropped only if it is still Busy after the delay. Any exception is
                // ignored, because the call may already be gone.
                if (call.State == CallStates.Busy)
                {
                    drop(call);
                }
            }
            catch
            {
            }
        }

        #region KeyPress Related
        /// <summary>
        /// Called by external application to press a button
        /// </summary>
        /// <param name="button"></param>
        public virtual void KeyPress(ButtonIds button)
        {
            if (m_Phone != null)
            {
                log(String.Format("KeyPress of {0}", button), true);
                // Button IDs up to 11 pass through unchanged. IDs 12 to 48 drop by 5 (12 becomes
                // 7), IDs 49 to 252 drop by 21 (49 becomes 28), and 253 and above count up from
                // LAST_LINE_KEY (255 becomes LAST_LINE_KEY + 2).
                int keyVal = (int)button;
                if ((int)button > 11)
                {
                    if ((int)button < 49)
                    {
                        keyVal -= 5;
                    }
                    else if ((int)button < 253)
                    {
                        keyVal -= 21;
                    }
                    else
                    {
                        keyVal = (int)button - 253 + LAST_LINE_KEY;
                    }
                }
                keyPress(keyVal);
            }
            else
            {
                log(String.Format("No phone device for keypress of {0}", button), true);
            }
        }

        /// <summary>
        /// Simulate a hardware button press
        /// </summary>
        /// <param name="keyNumber">Button number</param>
        internal virtual void keyPress(int keyNumber)
        {
            // Prevent multiple threads from stepping on each other...
            lock (this)
            {
                try
                {
                    // The lock lets only one simulated key press wait for its reply at a time.
                    log("KeyPress 0x" + Convert.ToString(keyNumber, 16), true);
                    // Save pending request ID
                    keyPending = m_Phone.keyPress(keyNumber);
                    if (keyPending > 0)
                    {
                        log(String.Format("Wait for KeyPress reply {0}", Convert.ToString(keyPending, 16)), true);
                        if (!waitForKeyPress())
                        {
                            log("KeyPress did not complete", true);
                        }
                        else
                        {
                            log("KeyPress Complete", true);
                        }

                    }
                    else
                    {
                        log("KeyPress failed: 0x" + Convert.ToString(keyPending, 16), true);
                    }
                }
                catch (Exception except)
                {
                    log("KeyPress Error: " + except.Message, true);
                    log(except.StackTrace);
                }
            }
        }

        protected virtual internal bool waitForKeyPress()
        {
            bool result = false;
            try
            {
                // Polls at most 20 times with 50 ms sleeps, about one second in total. The loop
                // changes nothing itself: it only waits for keyPending to read zero.
                for (int i = 20; keyPending > 0 && i > 0; i--)
                {
                    log("WaitForKeyPress " + i.ToString());
                    Thread.Sleep(50);
                }
                // Success only when keyPending reached exactly zero. A timeout leaves a positive
                // value and returns false.
                result = keyPending == 0;
            }
            catch (ThreadInterruptedException iex)
            {
                // An interrupted wait returns false, as a timeout does.
                log("Interrupt from wait: " + iex.Message);
            }
            catch (Exception except)
            {
                log("WaitForKeyPress unexpected exception: " + except.Message);
            }
            return result;
        }

        #endregion

        //=======================================================================
        //====  ILineListener methods
        //=======================================================================
        #region ILineListener methods
        public virtual void lineClose(ILine line)
        {
            log("Line Close: " + line.DeviceID, true);

            // Remove all active calls before exiting...
            while (m_Calls.Count > 0)
            {
                ICall call = (ICall)m_Calls[0];
                removeCall(call);
            }

            // Clients are told the line is down. A manager reset is requested unless the device is
            // already shutting down.
            m_desc.CurrentState = DeviceStates.LineDown;
            QueueEvent(new DevEventArgs(this, DevEventType.DEVICE_STATECHANGE, 
                new DeviceChangeArgs(m_desc.ID, m_desc.CurrentState, string.Empty)));
            // Only reset if not shutting down already
            if ( !shuttingDown )
            {
                CtiManager.needReset = true;
            }
        }

        public virtual void lineCreate(ILine line)
        {
            log("Line Create for Device " + line.DeviceID);
        }

        public virtual void devSpecific(int lineOrCall, int dspec1, int dspec2, int dspec3)
        {
            log("Device Specific Event " +
                Convert.ToString(lineOrCall, 16) + " " +
                Convert.ToString(dspec1, 16) + " " +
                Convert.ToString(dspec2, 16) + " " +
                Convert.ToString(dspec3, 16));
            // When dspec1 is 22, dspec2 gives the agent state and dspec3 the group. Values other
            // than 1, 2, 4, 8 and 128 leave the state at LoggedOut.
            if (dspec1 == 22)
            {
                AcdAgentStates state = AcdAgentStates.LoggedOut; // Initialize to catch bad update from switch
                switch (dspec2)
                {
                    case 1:
                        state = AcdAgentStates.LoggedOut;
                        break;
                    case 2:
                        state = AcdAgentStates.LoggedIn;
                        break;
                    case 4:
                        state = AcdAgentStates.Available;
                        break;
                    case 8:
                        state = AcdAgentStates.NotAvailable;
                        break;
                    case 128:
                        state = AcdAgentStates.AfterCallWork;
                        break;
                }
                // Continuous emergency form does not send ready...
                // Do I really need to keep track of emergency, or can I just call the key...
                if ( state == AcdAgentStates.NotAvailable && emgKey > 0 && m_localLamps[emgKey].Pattern == LampPattern.ReallyFast)
                {
                    // NotAvailable is reported as Emergency while the emergency key's lamp flashes
                    // with the ReallyFast pattern.
                    state = AcdAgentStates.Emergency;
                }
                // The agent state and group are stored before the AGENT_STATE event is queued.
                m_acdState = state;
                m_acdGrp = dspec3;
                QueueEvent(new DevEventArgs(this, DevEventType.AGENT_STATE,
                    new AgentStateArgs(m_desc.Number, state, dspec3)));
            }

            // Search for revert call back which we might not get!!!
            else if (dspec1 == int.MinValue)
            {
                // For this marker value, dspec2 is passed to VmGetEvent on the thread pool instead
                // of being handled inline.
                ThreadPool.QueueUserWorkItem(new WaitCallback(VmGetEvent), dspec2);
            }

        }
        public virtual void devSpecificFeature(int lineOrCall, int dspec1, int dspec2, int dspec3)
        {
            log("Device Specific Feature " +
                Convert.ToString(lineOrCall, 16) + " " +
                Convert.ToString(dspec1, 16) + " " +
                Convert.ToString(dspec2, 16) + " " +
                Convert.ToString(dspec3, 16));
        }

        public virtual void gatherDigits(ICall call, int reason)
        {
            log("Gather Digits Terminated " + call + " Reason = " + Convert.ToString(reason, 16));
        }

        public virtual void generation(ICall call, int reason)
        {
            log("Generate Tone Complete " + call + " Reason = " + Convert.ToString(reason, 16));
        }
        public virtual void deviceStateChange(ILine line, int state, int detail1, int detail2)
        {
            // Indicate message waiting
            if (state == (int)LineStates.MsgWaitOff)
            {
                log("Message Waiting Off", true);
                // The flag follows the switch. When phones are monitored, the BIG_LED lamp is
                // refreshed and its request ID is kept in lampPending.
                m_msgWait = false;
                if ( CtiManager.monitorPhones )
                {
                    lampPending = ((CPhone)m_Phone).RefreshLamp(BIG_LED);
                }
            }
            else if (state == (int)LineStates.MsgWaitOn)
            {
                log("Message Waiting On", true);
                m_msgWait = true;
                if ( CtiManager.monitorPhones )
                {
                    lampPending = ((CPhone)m_Phone).RefreshLamp(BIG_LED);
                }
            }
            else
            {
                // Any other state is cast to LineStates and logged. Only in-service and
                // out-of-service changes are forwarded to CtiManager.
                LineStates newState = (LineStates)state;
                log(String.Format("DeviceStateChange: {0}, 0x{1}, 0x{2}",
                    newState, Convert.ToString(detail1, 16), Convert.ToString(detail2, 16)));
                if (newState == LineStates.ServiceStateInService || newState == LineStates.ServiceStateOutOfService)
                {
                    CtiManager.OnServiceStateChanged(this, newState);
                }
            }
         }

        public virtual void monitorDigits(ICall call, int digit, int digitMode)
        {
            log("Monitor Digits " + call + " Digit=" +
                Convert.ToString(digit, 16) + " Mode=" + Convert.ToString(digitMode, 16));
        }

        public virtual void monitorMedia(ICall call, int mode, int tickCount)
        {
            log("Monitor Media " + call + " mode=" +
                Convert.ToString(mode, 16) + " TickCount=" + Convert.ToString(tickCount, 16));
        }

        public virtual void monitorTone(ICall call, int appSpec)
        {
            log("Monitor Tone " + call + " AppSpec=" + Convert.ToString(appSpec, 16));
        }

        public virtual void lineRemove(ILine line)
        {
            log("Line Remove " + line.DeviceID);
        }
        public virtual void reply(ILine line, int status)
        {
            if (bh != null)
            {
                // bh is called before replyPending is reset, so the handler receives the request
                // ID this reply belongs to.
                bh(new CallReplyArgs(replyPending, status));
            }
            if (m_tspReq)
            {
                // m_tspReq is one-shot: only the next reply after it is set produces a
                // DEVICE_TSPCOMPLETE event, with request ID -1.
                m_tspReq = false;
                QueueEvent(new DevEventArgs(this, DevEventType.DEVICE_TSPCOMPLETE,
                    new CallReplyArgs(-1, status)));
            }
            if (status != 0)
            {
                // A non-zero status is converted through uint so negative error codes map to their
                // LineErrReturn names in the log. replyPending then becomes -1, and a zero status
                // sets it to 0.
                LineErrReturn errVal = (LineErrReturn)(uint)status;
                log(String.Format("LineReply: Status = {0}/0x{1}", errVal, Convert.ToString(status, 16)), true);
                replyPending = -1;
            }
            else
            {
                replyPending = 0;
            }
        }
        #endregion
    }
}
