/*
 * Computes the device's telephony feature mask and device state from its list of calls, routes
 * incoming TSP commands to the m_telBasic interface, and fans device events out to registered
 * listeners and UDP monitors. It also holds thin wrappers over m_video for video sessions, and
 * blocking lookups over m_telExpand that set replyPending to 1, issue a request and then wait for
 * the reply. UpdateFeatureMask first repairs the m_curCall and m_actCall pointers from m_calls,
 * then builds m_FeatureMask from them, and finally queues a DevChange event through QueueEvent
 * when the state moved or an event is forced. The call list, the current, active, conference,
 * consult and transfer call fields, replyPending and m_FeatureMask are shared by these methods.
 */
using System;
using System.Reflection;
using System.IO;
using System.Net;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Forms;
using TorvoTix.UdpEvent;
using ElriNia;
using BraviRia;
using Constants;
using Localization;

namespace TorvoTix.CtiServer 
{
    public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler,
        IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
    {

        /// <summary>
        /// Plain pass-through to m_lastVidErr; the video methods below log their failures rather
        /// than storing them here.
        /// </summary>
        public virtual int LastVideoError
        {
            get
            {
                return m_lastVidErr;
            }
            set
            {
                m_lastVidErr = value;
            }
        }

        /// <summary>
        /// Stores the video event sink in m_vidEvent with no checks, so null is accepted and
        /// returned as is.
        /// </summary>
        public virtual IVideoEvent EventHandler
        {
            get
            {
                return m_vidEvent;
            }
            set
            {
                m_vidEvent = value;
            }
        }

        /// <summary>
        /// Read-only view of m_videoOK; with no setter here, the value changes only through the
        /// field.
        /// </summary>
        public virtual bool IsVideoAvailable
        {
            get
            {
                return m_videoOK;
            }
        }

        #region Additional Methods
        /// <summary>
        /// Works in three passes: it repairs m_actCall and m_curCall and scans m_calls for held,
        /// alerting, dialing and connected calls; it builds m_FeatureMask from whether there is a
        /// current call, a connected active call and an end-call state; then it applies the
        /// SIP-only or SupportedFeatures limits and the forward states. A DevChange event is queued
        /// only when forceEvent is set or the state differs from m_desc.CurrentState. Exceptions
        /// are logged and swallowed, leaving the mask as last assigned.
        /// </summary>
        public virtual void UpdateFeatureMask(bool forceEvent)
        {
            try
            {
                // Conference, button and make-call support start enabled and are only narrowed
                // below, while the end-call flags start false and are set only by the current-call
                // branches.
                bool videoSupport = false;
                bool anyAlerting = false;
                bool anyHeld = false;
                bool conferenceSupport = true;
                bool isBtnSupported = true;
                bool makeCallOk = true;
                bool hasEndCall = false;
                bool swhasEndCall = false;

                // the bools below are all factors in determining what features are enabled
                bool tmp_conference = CtiManager.makeCallWithOffering;
                // When true, an offering call only counts as alerting if IsAlerting says so;
                // otherwise any offering call counts.
                bool tmp_virt_ring = CtiManager.checkVirtualRinging;
                // Starts from the published state so the comparison before queuing the event can
                // detect a change.
                ElriNia.DeviceStates newState = m_desc.CurrentState;
                CallDescriptor offeringCall;
                CallStates callState = CallStates.Undefined;
                // Counts only visible, non-trunk (Trunk <= 0), non-child, non-conference held
                // calls; this count is compared against MaxHold in several places below.
                int holdCount = 0;
                // Only the last idle call found in the scan is kept, so at most one idle call is
                // deleted per pass.
                CallDescriptor idleCall = null;
                // The active call must be Connected; any other state clears it here, so the
                // branches below treat the device as having no active call until the scan finds a
                // connected one.
                if (m_actCall != null && m_actCall.State != CallStates.Connected)
                {   // fix something that shouldn't have happened
                    Log("UpdateFeatureMask:  Clear active call {0}", m_actCall);
                    m_actCall = null;
                }
                if (m_curCall != null)
                {
                    // A held or hidden call cannot stay current; the scan below may pick a new
                    // current call.
                    if (m_curCall.State == CallStates.OnHold || m_curCall.IsHidden)
                    {   //  Current Call is no longer alive or is hidden
                        m_curCall = null;
                    }
                }
                // Calls are visited in list order, so a Connected call overwrites both m_curCall
                // and m_actCall, and the last connected call in the list wins.
                for (int idx = 0; idx < m_calls.Count; idx++)
                {
                    offeringCall = m_calls[idx];
                    if (offeringCall.State == CallStates.OnHold
                        || offeringCall.State == CallStates.OnHold
                        || offeringCall.State == CallStates.PrivateHold)
                    {   // count the hold calls only
                        // Trunk calls, hidden calls, children of a conference and the conference
                        // call itself do not use up hold capacity.
                        if (!offeringCall.IsHidden && offeringCall.Trunk <= 0 && !offeringCall.IsChildCall && !offeringCall.IsConferenceCall)
                        {
                            holdCount++;
                        }
                    }
                    else if (offeringCall.State == CallStates.Ringback || offeringCall.State == CallStates.Offering)
                    {   // remember we need answer enable
                        // Both Ringback and Offering enable answer handling; the first such call
                        // becomes current only if none was set.
                        anyAlerting = true;
                        if (m_curCall == null)
                        {   // just in case the current call is wrong
                            Log("UpdateFeaturemask:  Set current call {0}", offeringCall);
                            m_curCall = offeringCall;
                        }
                        // anyHeld is also set for alerting calls; the Offering check further down
                        // reads it to report Busy instead of Idle when the device is not alerting.
                        anyHeld = true;
                    }
                    else if (offeringCall.State == CallStates.Offering)
                    {   // Make sure we don't overwrite current call
                        if (!offeringCall.IsHidden && m_curCall == null)
                        {
                            Log("UpdateFeaturemask:  Set current call {0}", offeringCall);
                            m_curCall = offeringCall;
                        }
                        if (tmp_conference && offeringCall.Trunk < 0)
                        {
                            tmp_conference = false;
                        }
                    }
                    else if (offeringCall.State == CallStates.Connected)
                    {   // just in case current isn't findable
                        // A connected call overrides any current call chosen earlier in the scan,
                        // even one that is alerting.
                        Log("UpdateFeaturemask:  Set active call {0}", offeringCall);
                        m_curCall = offeringCall;
                        m_actCall = offeringCall;
                    }
                    else if (!offeringCall.IsHidden && offeringCall.State != CallStates.Undefined)
                    {   // in case we removed the current call and it didn't exist
                        // pendingCall is skipped so a call that was just created, and is still
                        // Idle, is not deleted before it progresses.
                        if (offeringCall.State == CallStates.Idle && offeringCall != pendingCall)  // don't clear a call just created
                        {
                            Log("UpdateFeatureMask:  Found Idle non-pending call {0}", offeringCall);
                            idleCall = offeringCall;
                        }
                        else if (offeringCall.State == CallStates.Dialing || offeringCall.State == CallStates.Proceeding)
                        {
                            // Dialing and Proceeding calls become current only when nothing else
                            // was chosen, and they mark the device as busy through anyHeld.
                            if (m_curCall == null)
                                m_curCall = offeringCall;
                            anyHeld = true;
                        }
                    }
                }
                // Deletion happens after the loop so m_calls is not changed while it is being
                // indexed.
                if (idleCall != null)
                {   // try to delete an idle call
                    DeleteCall(idleCall);
                }    // Done Calls


                // BEGIN DETERMINE STATE
                if (m_curCall == null)
                {       // set Idle State
                    // With no current call, more held calls than MaxHold allows leaves the idle
                    // device with no features at all.
                    if (holdCount > MaxHold)
                    {     // no more calls allowed
                        m_FeatureMask = TelephonyFeatures.None;
                    }
                    else
                    {     // idle with buttons
                        // Idle mask: every button needed to start, retrieve or redirect a call.
                        m_FeatureMask = TelephonyFeatures.Dial | TelephonyFeatures.Speaker | TelephonyFeatures.Hold
                            | TelephonyFeatures.Transfer | TelephonyFeatures.Directory | TelephonyFeatures.Pickup
                            | TelephonyFeatures.Park | TelephonyFeatures.HistoryCall | TelephonyFeatures.DoNotDisturb
                            | TelephonyFeatures.Forward | TelephonyFeatures.Intercom;
                        m_FeatureMask |= TelephonyFeatures.HuntGroupButtons;
                        // Soft keys for voice mail are added while idle only on Japanese devices
                        // that have voice mail and a non-empty pilot number.
                        if (m_isJapan && CtiManager.HasVoiceMail &&
                            !string.IsNullOrEmpty(CtiManager.settings.VoiceMailPilot))
                            m_FeatureMask |= TelephonyFeatures.DigitalSoftKeys;
                    }
                    // Idle may still become Forward or Dnd in the forward-state check near the
                    // end.
                    newState = ElriNia.DeviceStates.Idle;
                }  // Idle
                else
                {       // set active call state
                    // Busy is the default whenever a current call exists; only the Offering case
                    // and the no-alert path below change it.
                    newState = ElriNia.DeviceStates.Busy;
                    callState = m_curCall.State;
                    if (m_curCall.State == CallStates.Connected)
                        m_actCall = m_curCall;          //  If current is connect, Active call is current
                    //
                    // Set state and feature masks based on call state
                    //
                    if (m_actCall == null)
                    {
                        // An offering current call with no active call shows Ringing while
                        // alerting, Busy if another call is in progress, and Idle otherwise.
                        if (callState == CallStates.Offering)
                        {
                            if (IsAlerting)
                                newState = DeviceStates.Ringing;
                            else if (anyHeld)
                                newState = DeviceStates.Busy;
                            else
                                newState = DeviceStates.Idle;
                        }
                        // For example, a current Ringback call on trunk 3 sets hasEndCall and
                        // anyAlerting, clears isBtnSupported because Trunk > 0, and clears
                        // makeCallOk because it is alerting.
                        if (callState == CallStates.Busy || callState == CallStates.Dialing || callState == CallStates.OnHooking
                            || callState == CallStates.Offering || callState == CallStates.Ringback || callState == CallStates.OnHoldPendConf
                            || callState == CallStates.Proceeding)
                        {   // bad spec decision that mask state is not consistent
                            hasEndCall = true;
                            // This replaces the value from the scan, so alerting calls elsewhere
                            // in the list stop counting once the current call is, for instance,
                            // Dialing.
                            anyAlerting = callState == CallStates.Offering || callState == CallStates.Ringback;
                            swhasEndCall = callState == CallStates.Busy;
                            // In this method videoSupport marks an OnHoldPendConf current call;
                            // later it blocks AutoRedial and VideoCall.
                            videoSupport = callState == CallStates.OnHoldPendConf;
                            if (m_curCall.Trunk > 0)
                                isBtnSupported = false;     // disable button support on line call
                            if (anyAlerting || swhasEndCall || videoSupport)
                                makeCallOk = false;   // no further calls if alerting or line does not support make call
                        }
                        else
                        {   // other states don't have end call
                            if (callState == CallStates.Dialtone || callState == CallStates.Proceeding
                                || callState == CallStates.Dialing)
                            {   // for supplement no button support
                                // Returns with Drop only, so this path skips the SupportedFeatures
                                // filter, the forward-state mapping and the DevChange event below.
                                hasEndCall = true;
                                m_FeatureMask = TelephonyFeatures.Drop;
                                return;
                            }
                            // A held or conferenced current call keeps end-call handling;
                            // conferencing stays allowed only while a conference call exists and
                            // is not itself on hold.
                            if (callState == CallStates.OnHold || callState == CallStates.Conferenced)
                            {   // for hold include drop but no other features
                                hasEndCall = true;
                                isBtnSupported = m_curCall.Trunk <= 0;
                                conferenceSupport = false;
                                if (m_confCall != null && m_confCall.State != CallStates.OnHold)
                                {   // standard hold state
                                    conferenceSupport = true;
                                }
                                else
                                    Log("UpdateFeatureMask:  Disallow Conference for Current Call {0}", m_curCall);
                            }
                        }
                    }
                    else
                    {   // connected call, let CCS set active mask rules
                        // A connected active call always gets end-call handling.
                        hasEndCall = true;
                        // A plain two-party call loses conference support; for a non-trunk call,
                        // an existing conference call or too many held calls also blocks new
                        // calls.
                        if (!m_actCall.IsConferenceCall && !m_actCall.IsChildCall)
                        {
                            conferenceSupport = false;      // disable transfer
                            if (m_actCall.Trunk <= 0)
                            {   // trunk calls don't get the 3 way help
                                if ((m_confCall != null) || holdCount > MaxHold)
                                    makeCallOk = false;     // alert applies to consult and conference mode
                            }
                        }
                        // Trunk calls never get the extra button features.
                        if (m_actCall.Trunk > 0)
                            isBtnSupported = false;
                    }
                    // END DETERMINE MASK
                    if (hasEndCall)
                    {
                        // The full mask is built only when no page call exists and the current
                        // call is not OnHooking; those cases fall to the branches further down.
                        if (pageCall == null && m_curCall.State != CallStates.OnHooking)
                        {
                            if (makeCallOk)
                                m_FeatureMask = TelephonyFeatures.Dial | TelephonyFeatures.Dial | TelephonyFeatures.AutoRedial;
                            else
                                m_FeatureMask = TelephonyFeatures.Dial | TelephonyFeatures.AutoRedial;
                            // A null m_xferCall means no transfer is in progress, so transfer and
                            // conference setup can be offered.
                            if (m_xferCall == null)
                            {   // setup new call headset
                                if (makeCallOk)
                                {
                                    if (m_confCall == null)
                                    {   // no conference call, check if drop can cause transfer
                                        // Transfer is only offered when no other call is held,
                                        // while Conference is added whenever no conference call
                                        // exists yet.
                                        if (holdCount == 0)
                                        {
                                            m_FeatureMask |= TelephonyFeatures.Transfer;
                                        }
                                        m_FeatureMask |= TelephonyFeatures.Conference;
                                    }
                                    else if (m_confCall.ChildCallCount < 31)
                                    {
                                        // Reached only while the conference call has fewer than 31
                                        // children; at 31 or more neither Transfer nor HoldOther
                                        // is added.
                                        if (conferenceSupport)
                                        {
                                            m_FeatureMask |= TelephonyFeatures.Transfer;
                                            // Because && binds tighter than ||, this reads as
                                            // (trunk > 0 and Ringback) or Connected, so a
                                            // connected consult call on any trunk enables
                                            // HoldOther; the null check covers both parts.
                                            if (m_consultCall != null && (m_consultCall.Trunk > 0 &&
                                                m_consultCall.State == CallStates.Ringback ||
                                                m_consultCall.State == CallStates.Connected))
                                                m_FeatureMask |= TelephonyFeatures.HoldOther;
                                        }
                                    }
                                }
                            }
                            else if (m_consultCall != null)
                            {   // xferring
                                // During a transfer, completion is offered once the consult call
                                // is connected, ringing back or dialing.
                                if (m_consultCall.State == CallStates.Connected ||
                                    m_consultCall.State == CallStates.Ringback || m_consultCall.State == CallStates.Dialing)
                                {   // allow transfer complete, but defer if still dialing
                                    // While waitCompleteTransfer is set, a still-dialing consult
                                    // call does not yet get CompleteTransfer.
                                    if ((m_consultCall.State == CallStates.Dialing) && waitCompleteTransfer)
                                    {
                                        Log("UpdateFeatureMask:  Defer complete transfer while dialing");
                                    }
                                    else
                                        m_FeatureMask |= TelephonyFeatures.CompleteTransfer;
                                }
                            }
                            if (holdCount > MaxHold || !makeCallOk)
                            {    // no more calls allowed
                                // Keeps only the CompleteTransfer and HoldOther bits, then adds
                                // Dial and Drop; for example
                                // Dial|AutoRedial|Transfer|CompleteTransfer becomes
                                // CompleteTransfer|Dial|Drop.
                                m_FeatureMask &= TelephonyFeatures.CompleteTransfer | TelephonyFeatures.HoldOther;
                                m_FeatureMask |= TelephonyFeatures.Dial | TelephonyFeatures.Drop;
                                // Here makeCallOk is still true, so the limit came only from
                                // holdCount; that case is logged.
                                if (makeCallOk)
                                {
                                    Log("Oops");
                                }
                            }
                            // Offering adjustments
                            offeringCall = FindOfferingCall();
                            if (offeringCall != null)
                            {
                                m_FeatureMask |= TelephonyFeatures.Answer;        // allow answer for incoming calls or g-call
                                m_FeatureMask &= ~TelephonyFeatures.Hold;   // don't allow hold so answer fails if no holding line available
                                if (offeringCall.CanRedirect)
                                {
                                    m_FeatureMask |= TelephonyFeatures.Forward; // Enable Send to Vmail
                                }
                            }
                            // Drop is always present on this path, even after the hold-limit
                            // trimming above.
                            m_FeatureMask |= TelephonyFeatures.Drop;
                            // AutoRedial, removed by the hold-limit trim, comes back only when
                            // calls can still be made and the current call is not OnHoldPendConf.
                            if (!videoSupport && makeCallOk)
                                m_FeatureMask |= TelephonyFeatures.AutoRedial;
                            // Button features are for non-trunk calls; trunk calls take the DCP
                            // branch instead.
                            if (isBtnSupported)
                            {   // extra buttons for non trunk calls
                                // A Busy current call and an alerting current call get the same
                                // conference and video buttons; voice-mail soft keys are added
                                // there only on non-Japanese devices.
                                if (swhasEndCall)
                                {
                                    m_FeatureMask |= TelephonyFeatures.CompleteConference | TelephonyFeatures.VideoConference;
                                    if (hasVoiceMail() && !m_isJapan)
                                        m_FeatureMask |= TelephonyFeatures.DigitalSoftKeys;
                                }
                                else if (anyAlerting)
                                {
                                    m_FeatureMask |= TelephonyFeatures.CompleteConference | TelephonyFeatures.VideoConference;
                                    if (hasVoiceMail() && !m_isJapan)
                                        m_FeatureMask |= TelephonyFeatures.DigitalSoftKeys;
                                }
                                // VideoCall is offered only when there is no connected active call
                                // and the current call is not OnHoldPendConf.
                                if (m_actCall == null && !videoSupport) // don't allow camera while in a call
                                    m_FeatureMask |= TelephonyFeatures.VideoCall;
                            }
                            else
                            {   // enable DCP
                                bool enableDcp = true;
                                // Only display text longer than 24 characters is checked: its
                                // first 24 characters are trimmed and, for example, a result
                                // ending in "10:45" has ':' third from the end, which turns DCP
                                // off.
                                if (lastDisplay.Length > 24)
                                {   // check on display for Conference display
                                    string tmp = lastDisplay.Substring(0, 24).Trim();
                                    if (tmp.Length > 3 && tmp[tmp.Length - 3] == ':')
                                    {
                                        enableDcp = false;
                                    }
                                }
                                if (enableDcp)
                                    m_FeatureMask |= TelephonyFeatures.DataConference;
                            }
                        }  // Done hasEndCall
                        else if (m_curCall.State == CallStates.OnHooking)
                        {   // this state has to allow the drop to cancel dial
                            // OnHooking keeps only Drop and Dial.
                            m_FeatureMask = TelephonyFeatures.Drop | TelephonyFeatures.Dial;
                        }
                        else
                        {
                            if (m_curCall != null)
                                Log("Set drop enable with current call {0}", m_curCall);
                            // Reached when a page call exists; only Drop is offered.
                            m_FeatureMask = TelephonyFeatures.Drop;    // Adjustment
                        }
                    } 
                    else 
                    {  // no hasEndCall
                        // Without end-call handling the mask is rebuilt from None, so nothing from
                        // earlier branches survives.
                        bool hasAlertTerm = false;
                        m_FeatureMask = TelephonyFeatures.None;
                        // Answer is offered when the current call is offering or any offering call
                        // exists in the list.
                        if (m_curCall.State == CallStates.Offering || FindOfferingCall() != null)
                        {
                            m_FeatureMask = TelephonyFeatures.Answer;
                            // Alerting adds Drop so the call can be rejected; otherwise Dial is
                            // added when makeCallWithOffering is set.
                            if (anyAlerting)
                            {    // alert
                                m_FeatureMask |= TelephonyFeatures.Drop;
                            }
                            else if (tmp_conference)
                                m_FeatureMask |= TelephonyFeatures.Dial;

                            if( m_curCall.CanRedirect )
                            {
                                m_FeatureMask |= TelephonyFeatures.Forward; // Enable Vmail Activation
                            }

                            // With virtual ringing checked, an offering call only blocks the idle
                            // buttons while the device is actually alerting.
                            if (tmp_virt_ring) {
                                hasAlertTerm = IsAlerting;
                            }
                            else
                            {
                                hasAlertTerm = true;
                            }
                        } // idle, offering
                        // With no alerting terminal the device is shown Idle with the idle
                        // buttons, even though m_curCall is still set.
                        if (!hasAlertTerm)
                        {   // idle or newly constructed like box call (not accepted yet)
                            m_FeatureMask |= TelephonyFeatures.Dial;
                            m_FeatureMask |= TelephonyFeatures.Hold;
                            m_FeatureMask |= TelephonyFeatures.Speaker;
                            m_FeatureMask |= TelephonyFeatures.Transfer;
                            m_FeatureMask |= TelephonyFeatures.Directory;
                            m_FeatureMask |= TelephonyFeatures.HistoryCall;
                            m_FeatureMask |= TelephonyFeatures.HuntGroupButtons;   // button features
                            m_FeatureMask |= TelephonyFeatures.Park;
                            m_FeatureMask |= TelephonyFeatures.Pickup;
                            newState = ElriNia.DeviceStates.Idle;
                            if (UdpEvent.LogUtil.Verbose)
                                Log("Setting idle device with call in state " + m_curCall.State.ToString());
                        }
                    }
                    // Over the hold limit, a mask with Drop shrinks to Drop|AutoRedial, a mask
                    // with Dial but no Drop shrinks to Dial, and any other mask is left as built.
                    if (holdCount > MaxHold)
                    {   // no more calls allowed
                        if ((m_FeatureMask & TelephonyFeatures.Drop) != 0)
                            m_FeatureMask = TelephonyFeatures.Drop | TelephonyFeatures.AutoRedial;
                        else if ((m_FeatureMask & TelephonyFeatures.Dial) != 0)
                            m_FeatureMask = TelephonyFeatures.Dial;
                    }
                   // end else Active
                }

                // SIP-only devices replace the whole mask with Dial|Drop, plus Answer for an
                // incoming call while on hook, and bypass the SupportedFeatures filter.
                if (m_sipOnly)
                {   // set for sip mask
                    m_FeatureMask = TelephonyFeatures.Dial | TelephonyFeatures.Drop;
                    if (sipIncoming && !m_offhook)
                    {
                        m_FeatureMask |= TelephonyFeatures.Answer;
                        Log("UpdateFeatureMask:  SipOnly Answer mask: {0}", m_FeatureMask);
                    }
                }
                else
                    m_FeatureMask &= SupportedFeatures;
                // Only an idle device is re-labelled: forwarding on gives Forward, and
                // ForwardStates.Off gives Dnd.
                if (newState == ElriNia.DeviceStates.Idle)
                {   // check forward states
                    if (m_fwdState == ForwardStates.On)
                    {   // send idle forwarded state
                        Log(MethodInfo.GetCurrentMethod().Name + ": Forcing Forward On");
                        newState = ElriNia.DeviceStates.Forward;
                    }
                    else if (m_fwdState == ForwardStates.Off)
                    {   // do not disturb
                        newState = ElriNia.DeviceStates.Dnd;
                    }
                }

                // The event goes out only on a state change unless forceEvent is set, so mask-only
                // changes are not announced by themselves.
                if (forceEvent || newState != m_desc.CurrentState)
                {
                    m_desc.CurrentState = newState;
                    string displayText = String.Empty;
                    // Forward and Dnd are not Idle, so they still carry m_curCall when one exists;
                    // Idle always clears CurrentCall.
                    if (m_curCall != null && m_desc.CurrentState != DeviceStates.Idle)
                    {   // don't send a call state if idle
                        displayText = m_curCall.ToString();
                        m_desc.CurrentCall = m_curCall;
                    }
                    else
                        m_desc.CurrentCall = null;
                    QueueEvent(new DevEventArgs(this, DevEventType.DevChange, new DeviceChangeArgs(m_desc, displayText)));
                }
                // Diagnostic only: a Drop-only mask while a conference call exists is logged
                // together with the current call.
                if (m_FeatureMask == TelephonyFeatures.Drop && m_confCall != null)
                {  
                    Log("UpdateFeatureMask:  Drop with Current Call {0} in state {1}", m_curCall, m_curCall.State);
                }
            }
            catch (Exception ex)
            {   // should never hit this
                // Anything assigned to m_FeatureMask, m_curCall or m_desc before the exception
                // stays as it was.
                Log("UpdateFeatureMask Exception: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// SIP-only devices outside CTI mode derive their state from the hook flags and the
        /// message-waiting lamp and always queue a DevChange event; other devices only send a
        /// ButtonsEnabled call-info event for the current call, if there is one.
        /// </summary>
        internal void UpdateDeviceState()
        {
            if (m_sipOnly && !m_ctiMode)
            {   // sip calls will indicate phone mode
                // Off hook on either handset or speaker wins over the lamp, and a red winking lamp
                // is reported as Ringing.
                if (m_speakerOffhook || m_offhook)
                    m_desc.CurrentState = DeviceStates.Busy;
                else if (m_MWLamp.Color == LampColor.Red && m_MWLamp.Pattern == LampPattern.Wink)
                    m_desc.CurrentState = DeviceStates.Ringing;
                else
                    m_desc.CurrentState = DeviceStates.Idle;
                // Queued even when the state did not change, with an empty display text.
                QueueEvent(new DevEventArgs(this, DevEventType.DevChange, new DeviceChangeArgs(m_desc, string.Empty)));
            }
            else
            {   // Confirm hack for TT128 (clear 3-way active flag)
                if (m_curCall != null)
                    QueueEvent(new DevEventArgs(this, DevEventType.CallInfo, new CallInfoArgs(m_curCall, CallInfoStates.ButtonsEnabled)));
            }
        }

        /// <summary>
        /// Marks every Conferenced call that the conference call does not yet hold as a child and
        /// adds its handle; the HasChild check keeps repeated calls from adding a handle twice.
        /// </summary>
        internal void AddChildrenToConference()
        {
            if (m_confCall == null)        // Only a problem if not confCall
                return;
            for (int idx = 0; idx < m_calls.Count; idx++)
            {
                if (m_calls[idx].State == CallStates.Conferenced && m_confCall.HasChild(m_calls[idx].Handle) == false) {
                    m_calls[idx].IsChildCall = true;
                    m_confCall.AddChild(m_calls[idx].Handle);
                }

            }
        }

        /// <summary>
        /// Asks m_telBasic for the trunk of the key and kind; a nonzero result is logged in hex,
        /// and the call is still built from whatever trunk value came back. Trunk calls (trunk &gt;
        /// 0) reuse an existing duplicate of the same kind instead of being added again; all other
        /// calls are appended to m_calls as a new descriptor.
        /// </summary>
        internal CallDescriptor AddCall(int keyNumber, int callKind) 
        {
            int trunk = -1;
            int hResult = m_telBasic.GetCallInfoStateTrunk(keyNumber, callKind, out trunk);
            if (hResult != 0)
                Log("AddCall: GetCallInfoStateTrunk Error: {0}", Convert.ToString(hResult, 16));


            CallDescriptor call = new CallDescriptor();
            call.Address = keyNumber;
            call.Kind = callKind;
           

            if (trunk > 0)
            {
                call.Trunk = trunk;
                CallDescriptor oldcall = FindDuplicateCall(call);
                // A duplicate found with a different kind does not count, so a second descriptor
                // is added for the same trunk.
                if ((oldcall != null) && (oldcall.Kind == callKind) ) {
                    call = null;
                    Log("Reuse call {0} on key {1}", oldcall, keyNumber);
                    return oldcall;
                }
            }
            m_calls.Add(call);
            Log(String.Format("Add call {0} kind {1}", call, callKind));
            return call;

        }


        /// <summary>
        /// Returns an empty string for null, trims whitespace, then strips trailing NUL characters
        /// one at a time. String.Trim does not remove NUL, so " 12 \0" becomes "12 \0" and then "12
        /// ", keeping the inner space.
        /// </summary>
        internal string CleanString(string id)
        {
            if (id == null)
                return string.Empty;
            id = id.Trim();
            while (id.Length > 0 && id[id.Length - 1] == 0)
            {
                if (id.Length > 1)
                    id = id.Substring(0, id.Length - 1);
                else
                    id = string.Empty;
            }
            return id;
        }

        /// <summary>
        /// Invokes OnTspReply if one is set; any exception from the handler is swallowed so it
        /// cannot escape into ProcessTspCommand.
        /// </summary>
        internal void SendTspReply(int reqId, int result)
        {
            try
            {
                if (OnTspReply != null)
                    OnTspReply(new CallReplyArgs(reqId, result));
            }
            catch { }
        }

        /// <summary>
        /// Runs under a lock on the device and maps each command to one m_telBasic request;
        /// commands not handled by the switch, and MakeCall, Dial or BlindTransfer with an empty
        /// number, keep the invalid-call-state default. On success it returns replyPending as the
        /// request id; any nonzero result is replaced by the invalid-call-state code and reported
        /// through SendTspReply. After an exception, hResult is returned as it was when the
        /// exception occurred.
        /// </summary>
        public int ProcessTspCommand(TspCommands cmd, int handle, string number)
        {
            int hResult = unchecked((int)MimeVio.LineErrReturn.LINEERR_INVALCALLSTATE);
            CallDescriptor call = null;


            lock (this)
                try
                {
                    switch (cmd)
                    {
                        case TspCommands.MakeCall:
                            if (!string.IsNullOrEmpty(number))
                            {
                                Log("OnReceiveTsp MakeCall {0}", number);
                                hResult = m_telBasic.MakeCall(number, 0, out replyPending);
                            }
                            break;
                        case TspCommands.Dial:
                            if (!string.IsNullOrEmpty(number))
                            {
                                Log("OnReceiveTsp Dial {0}", number);
                                hResult = m_telBasic.Dial(number, out replyPending);
                            }
                            break;
                        case TspCommands.Drop:
                            // The unavailable-call code set for handle commands is still nonzero,
                            // so it is turned into the invalid-call-state code after the switch.
                            hResult = unchecked((int)MimeVio.LineErrReturn.LINEERR_CALLUNAVAIL);
                            if (handle > 0)
                            {
                                if ((call = m_calls.Find(handle)) != null)
                                {
                                    Log("OnReceiveTsp Drop {0}", call);
                                    hResult = m_telBasic.Drop(call.Address, out replyPending);
                                }
                            }
                            break;
                        case TspCommands.Answer:
                            hResult = unchecked((int)MimeVio.LineErrReturn.LINEERR_CALLUNAVAIL);
                            if (handle > 0)
                            {
                                if ((call = m_calls.Find(handle)) != null)
                                {
                                    Log("OnReceiveTsp Answer {0}", call);
                                    hResult = m_telBasic.Answer(call.Address, out replyPending);
                                }
                            }
                            break;
                        case TspCommands.Hold:
                            hResult = unchecked((int)MimeVio.LineErrReturn.LINEERR_CALLUNAVAIL);
                            if (handle > 0)
                            {
                                if ((call = m_calls.Find(handle)) != null)
                                {
                                    // The handle must match a known call, but the hold request
                                    // itself takes no address, so it acts on whatever call
                                    // m_telBasic holds.
                                    Log("OnReceiveTsp Hold");
                                    hResult = m_telBasic.Hold(out replyPending);
                                }
                            }
                            break;
                        case TspCommands.Unhold:
                            hResult = unchecked((int)MimeVio.LineErrReturn.LINEERR_CALLUNAVAIL);
                            if (handle > 0)
                            {
                                if ((call = m_calls.Find(handle)) != null)
                                {
                                    Log("OnReceiveTsp Unhold {0}", call);
                                    hResult = m_telBasic.Unhold(call.Address, out replyPending);
                                }
                            }
                            break;
                        case TspCommands.BlindTransfer:
                            if (!string.IsNullOrEmpty(number))
                            {
                                Log("OnReceiveTsp BlindTransfer to {0}", number);
                                hResult = m_telBasic.BlindTransfer(number, out replyPending);
                            }
                            break;
                        case TspCommands.SetupTransfer:
                            Log("OnReceiveTsp SetupTransfer");
                            hResult = m_telBasic.SetupTransfer(0, out replyPending);
                            break;
                        case TspCommands.SetupConference:
                            Log("OnReceiveTsp SetupConference");
                            hResult = m_telBasic.SetupConference(0, out replyPending);
                            if (hResult == 0)
                                confPending = true;     // Suppress device state and display change
                            break;
                        case TspCommands.CompleteTransfer:
                            Log("OnReceiveTsp CompleteTransfer");
                            hResult = m_telBasic.CompleteTransfer(1, out replyPending);
                            break;
                        case TspCommands.AddToConference:
                            Log("OnReceiveTsp AddToConference");
                            hResult = m_telBasic.AddToConference(out replyPending);
                            break;
                        case TspCommands.PrepareAddToConference:
                            Log("OnReceiveTsp PrepareAddToConference");
                            hResult = m_telBasic.PrepareAddToConference(0, out replyPending);
                            break;
                    }
                    if (hResult != 0)
                    {
                        hResult = unchecked((int)MimeVio.LineErrReturn.LINEERR_INVALCALLSTATE);
                        SendTspReply(replyPending, hResult);
                    }
                    else
                        hResult = replyPending;
                }
                catch (Exception ex)
                {
                    Log("ProcessTspCommand Error: {0}", ex.Message);
                    Log(ex.StackTrace);
                }
            return hResult;
        }


        // Listeners of the event kinds that no client interface of this device subscribes to:
        // they stay empty, so QueueEvent does not deliver those kinds.
        private DevEventHandler evCallTransfer, evCameraChange, evPhoneAction, evBtnFeature, evByBuddyList;

        /// <summary>
        /// For each event type it checks the matching listener, builds a trace argument and, for
        /// CallInfo and CallState, also invokes the TSP callback at once. Only events with a
        /// listener are handed to CtiEventDispatch, but the trace goes to the UDP monitors whether
        /// or not a listener exists. Unknown types are never dispatched yet are still traced.
        /// </summary>
        internal void QueueEvent(DevEventArgs args)
        {
            bool doEvent = true;
            CtiEventArgs trace = null;

            switch (args.EventType)
            {
                case DevEventType.CallInfo:
                    if (m_callInfoChange == null)
                        doEvent = false;
                    // The cast assumes the event data matches the type; data of another type
                    // throws InvalidCastException here.
                    trace = (CtiEventArgs)args.EventData;
                    if (m_tspCallInfo != null)
                        m_tspCallInfo((CallInfoArgs)trace);
                    break;
                case DevEventType.CallRemove:
                    if (m_removeCall == null)
                        doEvent = false;
                    // For CallRemove the event data is the call handle as a boxed int, wrapped
                    // into a new CallRemoveArgs.
                    trace = new CallRemoveArgs((int)args.EventData);
                    break;
                case DevEventType.CallTransfer:
                    if (evCallTransfer == null)
                        doEvent = false;
                    trace = (CtiEventArgs)args.EventData;
                    break;
                case DevEventType.CallState:
                    if (m_callStateChange == null)
                        doEvent = false;
                    trace = (CallStateArgs)args.EventData;
                    CallDescriptor call = ((CallStateArgs)trace).Descriptor;
                    if( m_tspCallState != null )
                    {
                        // The TSP state callback is skipped for the pending call while it sits in
                        // Dialtone.
                        if (call.State == CallStates.Dialtone && call == pendingCall)
                        {
                            Log("CygnusDevice.QueueEvent:  Skip OnTspCallState for pending call {0}", call);
                        }
                        else 
                            m_tspCallState(call);
                    }
                    break;
                case DevEventType.DevChange:
                    if (m_stateChanged == null)
                        doEvent = false;
                    trace = (DeviceChangeArgs)args.EventData;
                    break;
                case DevEventType.Display:
                    if (m_displayChanged == null)
                        doEvent = false;
                    trace = new DisplayChangeArgs((string)args.EventData);
                    break;
                case DevEventType.CameraChange:
                    if (evCameraChange == null)
                        doEvent = false;
                    trace = (CtiEventArgs)args.EventData;
                    break;
                case DevEventType.PhoneAction:
                    if (evPhoneAction == null)
                        doEvent = false;
                    trace = (CtiEventArgs)args.EventData;
                    break;
                case DevEventType.BlfState:
                    if (evBtnFeature == null)
                        doEvent = false;
                    trace = (CtiEventArgs)args.EventData;
                    break;
                case DevEventType.ByBuddyList:
                    if (evByBuddyList == null)
                        doEvent = false;
                    trace = (CtiEventArgs)args.EventData;
                    break;
                case DevEventType.ParkState:
                    if (_ParkOrbitChanged == null)
                        doEvent = false;
                    trace = (CtiEventArgs)args.EventData;
                    break;
                default:
                    doEvent = false;
                    trace = (CtiEventArgs)args.EventData;
                    break;
            }
            if (doEvent)
            {   // don't queue if no listeners
                CtiEventDispatch.QueueEvent(args);
            }
            // The trace's own EventType picks the target: DevChange goes to the BLF monitors,
            // every other type to the general monitors.
            if (trace != null) 
            {
                if (trace.EventType == DevEventType.DevChange) {
                    foreach (UdpEventSource m_monitor in m_blfMonitors) {
                        m_monitor.QueueEvent(trace);
                    }
                } 
                else 
                {
                    foreach (UdpEventSource m_monitor in m_monitors)
                    {
                        m_monitor.QueueEvent(trace);
                    }
                }
            }
        }

        /// <summary>
        /// Redraws only when the current minute differs from the minute of m_lastTime, time display
        /// is on and raw display text exists; it reads m_lastTime without changing it.
        /// </summary>
        internal void TimeHandler(object state)
        {
            if (DateTime.Now.Minute != m_lastTime.Minute)
            {   // don't show time and display if no display node exists
                if (m_showTime && !string.IsNullOrEmpty(m_rawDisplay))
                {
                    OnPhoneShowDisplay(m_rawDisplay, String.Empty, 1, 0, 0, 0);
                }
            }
        }

        void tmrWaitForMsgCounts_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // The timer is stopped first so each start leads to at most one message-count
                // request from this handler.
                tmrWaitForMsgCounts.Stop();
                VmGetMessageCounts();
            }
            catch (Exception ex)
            {
                // Failures from the request are logged and not rethrown to the timer.
                Log("tmrWaitForMsgCounts_Elapsed: " + ex.Message);
            }
        }
        #endregion

        #region Video Methods

        /// <summary>
        /// Creates a fresh partyList, sets replyPending to 1 and blocks in waitForReply only when
        /// the request succeeds; on failure it resets replyPending and returns the empty list
        /// created here.
        /// </summary>
        public virtual List<CallingPartyInfo> GetCallingParties()
        {
            partyList = new List<CallingPartyInfo>();
            replyPending = 1;
            int hResult = m_telExpand.GetCallingPartyList();
            if (hResult == 0)
            {
                waitForReply();
            }
            else
            {
                Log("GetCallingPartyList Error: {0}", Convert.ToString(hResult, 16));
                replyPending = 0;
            }
            return partyList;
        }

        /// <summary>
        /// True only if every character appears in DIALPAD; an empty string returns true and null
        /// throws.
        /// </summary>
        internal bool IsNumber(string text)
        {
            bool isNumber = true;
            for (int idx = 0; idx < text.Length; idx++)
            {
                if (DIALPAD.IndexOf(text[idx]) < 0)
                {
                    isNumber = false;
                    break;
                }
            }
            return isNumber;
        }

        /// <summary>
        /// Text made only of dial-pad characters, including an empty string, is resolved as an
        /// extension; otherwise a nickname lookup runs, returning null when the request fails
        /// because lastTermInfo is cleared first.
        /// </summary>
        public virtual TerminalInfo ResolveNickname(string name)
        {
            if (IsNumber(name))
            {
                return ResolveExtension(name);
            }
            replyPending = 1;
            lastTermInfo = null;
            int hResult = m_telExpand.GetTermInfoListByNickName(name);
            if (hResult == 0)
            {
                waitForReply();
            }

            return lastTermInfo;
        }

        public virtual TerminalInfo ResolveExtension(string ext)
        {
            // The request result is always logged in hex; on failure no wait happens and the
            // cleared lastTermInfo, which is null, is returned.
            replyPending = 1;
            lastTermInfo = null;
            int hResult = m_telExpand.GetTermInfoByExtensionNumber(ext);
            Log("GetTermInfo Returned " + Convert.ToString(hResult, 16));
            if (hResult == 0)
            {
                waitForReply();
            }

            return lastTermInfo;
        }

        // video api
        public virtual string StartVideo(string rmtIP, IntPtr hwnd, int width, int height)
        {
            // Returns the session handle on success and an empty string on failure.
            string strRet = string.Empty;
            string locIP;

            // Falls back to myIP when the local address comes back null or empty.
            m_common.GetLocalIpAddress(out locIP);
            if (string.IsNullOrEmpty(locIP))
            {
                locIP = myIP;
            }

            VideoDescriptor desc = new VideoDescriptor();
            desc.Hwnd = hwnd;
            desc.Width = width;
            desc.Height = height;
            // The same m_localPort is passed as both the local and the remote port.
            int hResult = m_video.StartVideoSessionRequest(locIP,
                    m_localPort, rmtIP, m_localPort, hwnd.ToInt32(), width, height, out desc.Handle);
            if (hResult == 0)
            {
                // The session is recorded only after a successful request.
                m_sessions.Add(desc);
                Log(String.Format("StartVideo to {0}", rmtIP));
                strRet = desc.Handle;
            }
            else
            {
                Log("StartVideo Failed: {0}", Convert.ToString(hResult, 16));
            }
            return strRet;
        }

        public virtual void AnswerVideo(string handle, bool accept, IntPtr hwnd, int width, int height)
        {
            int hResult;
            int answer = 0;
            // The accept flag is inverted into the request value: accept gives 0, reject gives 1.
            if (accept == false)
                answer = 1;
            Log(String.Format("AnswerVideo = {0}", accept));
            hResult = m_video.AnswerStartVideoSessionRequest(handle, answer, hwnd.ToInt32(), width, height);
            if (hResult != 0)
            {
                Log("AnswerVideo Failed: {0}", Convert.ToString(hResult, 16));
            }
        }

        public virtual void SendVideo(string handle)
        {
            Log(String.Format("SendVideo for {0}", handle));
            // Polls up to 10 times at 100 ms, about one second in all, for session state 1, then
            // sends whether or not that state was reached; the caller's thread blocks meanwhile.
            int count = 10;		// only try so long
            int vidState;
            while (count > 0)
            {
                m_video.GetVideoSessionState(handle, out vidState);
                if (vidState == 1)
                {      // use exact state
                    break;
                }
                count--;
                Thread.Sleep(100);      // delay between polls
            }

            int hResult = m_video.SendVideoOn(handle);
            if (hResult != 0)
            {
                Log("SendVideo Failed: {0}", Convert.ToString(hResult, 16));
            }
        }

        public virtual void StopVideo(string handle)
        {
            Log(String.Format("StopVideo for {0}", handle));
            int hResult = m_video.SendVideoOff(handle);
            if (hResult != 0)
            {
                Log("StopVideo Failed: {0}", Convert.ToString(hResult, 16));
            }
        }

        public virtual bool VideoActive(string handle)
        {
            int state = 0;
            int hResult = m_video.GetVideoSendingState(handle, out state);
            if (hResult != 0)
            {
                Log("GetVideoSendingState Failed: {0}", Convert.ToString(hResult, 16));
            }
            // Any nonzero sending state counts as active; after a failed query the value is
            // whatever the call wrote back.
            return state == 0 ? false : true;
        }

        public virtual void EndVideo(string handle)
        {
            Log(String.Format("EndVideo for {0}", handle));
            int hResult = m_video.EndVideoSession(handle);
            if (hResult != 0)
            {
                Log("EndVideo Failed: {0}", Convert.ToString(hResult, 16));
            }
        }

        public virtual VideoDescriptor[] GetVideoSessions()
        {
            // Returns a copy of the session list, so later additions do not change the returned
            // array.
            VideoDescriptor[] items = new VideoDescriptor[m_sessions.Count];
            m_sessions.CopyTo(items);
            return items;
        }

        public virtual int GetVideoState(string handle)
        {
            int state = 0;
            int hResult = m_video.GetVideoSessionState(handle, out state);
            if (hResult != 0)
            {
                Log("GetVideoState Failed: {0} for handle {1}", Convert.ToString(hResult, 16), handle);
            }

            // The state is returned even after a failed query, so callers cannot tell a failure
            // from a state of the same value.
            return state;
        }

        public virtual VideoPartnerInfo GetPartnerInfo(string handle)
        {
            VideoPartnerInfo info = new VideoPartnerInfo();
            int termType;
            int hResult = m_video.GetVideoSessionPartnerInformation(handle, out info.NickName, out termType, out info.Extension, out info.IPAddress);
            if (hResult != 0)
            {
                Log("GetPartnerInfo Failed: {0}", Convert.ToString(hResult, 16));
            }
            // The terminal type is cast from the raw value even when the query failed.
            info.TerminalType = (TerminalType)termType;
            return info;
        }

        #endregion
    }
}
