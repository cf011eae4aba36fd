/*
 * Callbacks for results and events from the telephony interface held in m_telBasic, plus deferred
 * work queued on the thread pool. The request-result handlers clear replyPending and pass their
 * request id and result to SendTspReply. Failures reach clients as CommandError events through
 * QueueEvent. Phone events update shared device state: the display text in lastDisplay, the key
 * lamps in m_lamps, the login flags, CtiManager.lastError and the tracked calls. Key-lamp events
 * are handed to the thread pool, or held in m_pendLamps until m_opened is set, and then processed
 * under CtiLock. A change on a Line lamp schedules RefreshCallDelay for that key's call.
 * RefreshCall asks the device for a call's state again and dispatches to the matching OnCallState
 * handler only when that state has changed.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Collections.Generic;

using ElriNia;
using TorvoTix.UdpEvent;
using BELNETIA.Consumer.Common.Network;
using Constants;
using BraviRia;

namespace TorvoTix.CtiServer
{
    public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
    {
        // Asynchronous update methods, defined in the order they appear below
        private void RefreshCall(object state)
        {
            // The state object serves only to supply a Handle, which is used to look up the call
            // the device is tracking now, so the dispatch works on that tracked call. A null state
            // or one of another type makes the `as` cast yield null and throws on call.Handle.
            // That exception, like any from the handlers below, ends in the empty catch with
            // nothing logged.
            try
            {
                CallDescriptor call = state as CallDescriptor;
                CallDescriptor realCall = FindCallByHandle(call.Handle);
                // No tracked call has this handle any more, so the refresh stops with only a log
                // line.
                if (realCall == null)
                {
                    Log("CygnusDevice.RefreshCall:  Call {0} has been removed", call);
                    return;
                }
                CallStates loop = realCall.State;
                int va = (int)loop;
                // GetCallState fills va through an out parameter, so the value copied from
                // realCall.State on the line above is never read by it. A non-zero hr leaves the
                // call untouched.
                int hr = m_telBasic.GetCallState(realCall.Address, realCall.Kind, out va);
                if (hr == 0)
                {
                    loop = (CallStates)va;
                    // Handlers run only on a transition. When the device reports the state already
                    // recorded, nothing is dispatched, so repeated refreshes of a stable call do
                    // nothing.
                    if (loop != realCall.State)
                    {
                        Log("CygnusDevice.RefreshCall: Switch call state to {0} for {1}", loop, realCall);
                        switch (loop)
                        {
                            case CallStates.Idle:
                                OnCallStateIdle(realCall.Address, realCall.Kind);
                                break;
                            case CallStates.Offering:
                                // The Offering flags are built by addition, so a redirectable call
                                // passes 4 + BUTTON_MASK and any other call passes 4.
                                int f = 4;
                                if (realCall.CanRedirect) f += BUTTON_MASK;
                                OnCallStateOffering(realCall.Address, realCall.Kind, f);
                                break;
                            case CallStates.DialTone:
                                OnCallStateDialTone(realCall.Address, realCall.Kind);
                                break;
                            case CallStates.Dialing:
                                OnCallStateDialing(realCall.Address, realCall.Kind);
                                break;
                            case CallStates.RingBack:
                                OnCallStateRingBack(realCall.Address, realCall.Kind);
                                break;
                            case CallStates.Busy:
                                OnCallStateBusy(realCall.Address, realCall.Kind);
                                break;
                            case CallStates.SpecialInfo:
                                OnCallStateSpecialInfo(realCall.Address, realCall.Kind);
                                break;
                            case CallStates.Connected:
                                OnCallStateConnected(realCall.Address, realCall.Kind);
                                break;
                            case CallStates.Proceeding:
                                OnCallStateProceeding(realCall.Address, realCall.Kind);
                                break;
                            case CallStates.OnHold:
                                OnCallStateOnHold(realCall.Address, realCall.Kind);
                                break;
                            case CallStates.OnHoldPendConf:
                                OnCallStateOnHoldPendConf(realCall.Address, realCall.Kind);
                                break;
                            case CallStates.OnHoldPendingTransfer:
                                OnCallStateOnHoldPendingTransfer(realCall.Address, realCall.Kind);
                                break;
                            case CallStates.Conferenced:
                                OnCallStateConferenced(realCall.Address, realCall.Kind);
                                break;
                            case CallStates.DisConnected:
                                OnCallStateDisconnected(realCall.Address, realCall.Kind);
                                break;
                            case CallStates.Unknown:
                                OnCallStateUnknown(realCall.Address, realCall.Kind);
                                break;
                            // State values outside the listed members are dropped without a log
                            // line.
                            default:
                                break;
                        }
                    }
                    else if (loop == CallStates.OnHoldPendingTransfer)
                    {
                        // An unchanged OnHoldPendingTransfer state is logged. Every other
                        // unchanged state produces nothing.
                        Log("RefreshCall: Call state unchanged for {0}", realCall);
                    }                    
                }
            }
            catch
            {
            }
        }

        // TellaViaControl TelBasic COM interface asynchronous event handlers
        private void OnDialResult(int reqId, int result, int keyNumber)
        {
            // In this handler and most result handlers below, replyPending is cleared and a
            // non-zero result is queued as a CommandError with handle 0. SendTspReply sits after
            // the catch but inside the lock, so the reply is still sent when logging or queuing
            // throws.
            lock (CtiLock)
            {
                try
                {
                    replyPending = 0;
                    if (result != 0)
                    {
                        // Result codes are logged in hexadecimal by Convert.ToString(result, 16).
                        // For example, 255 prints as ff, and -1 prints its 32-bit two's
                        // complement, ffffffff.
                        Log(String.Format("OnDialResult Failure {0}", Convert.ToString(result, 16)));
                        QueueEvent(new DevEventArgs(this, DevEventType.CommandError, new CallReplyArgs(0, result)));
                    }
                    else
                    {
                        Log("OnDialResult OK for key {0}", keyNumber);
                    }
                }
                catch (Exception ex)
                {
                    Log("OnDialResult Error: " + ex.Message);
                }
                SendTspReply(reqId, result);
            }
        }

        /// <summary>
        /// This handler takes no lock. It queues the error event first, logs the result for both
        /// outcomes, and then sends the reply.
        /// </summary>
        private void OnCompleteTransferResult(int requestId, int result)
        {
            replyPending = 0;
            if (result != 0)
            {
                QueueEvent(new DevEventArgs(this, DevEventType.CommandError, new CallReplyArgs(0, result)));
            }
            Log("OnCompleteTransferResult {0}", Convert.ToString(result, 16));
            SendTspReply(requestId, result);
        }

        private void OnDropResult(int requestId, int result)
        {
            replyPending = 0;
            Log("OnDropResult {0}", Convert.ToString(result, 16));
            // m_ignoreDrop suppresses the error event for one drop result only. It is reset to
            // false after the reply is sent, whatever the result was.
            if (result != 0 && !m_ignoreDrop)
            {
                QueueEvent(new DevEventArgs(this, DevEventType.CommandError, new CallReplyArgs(0, result)));
            }
            SendTspReply(requestId, result);
            m_ignoreDrop = false;
        }

        /// <summary>
        /// The font code is accepted and ignored; nothing is stored or logged.
        /// </summary>
        private void OnFontCode(int fontCode)
        {
        }

        private void OnCompleteCallResult(int requestId, int result)
        {
            replyPending = 0;
            Log("OnCompleteCallResult {0}", Convert.ToString(result, 16));
            if (result != 0)
            {
                QueueEvent(new DevEventArgs(this, DevEventType.CommandError, new CallReplyArgs(0, result)));
            }
            SendTspReply(requestId, result);
        }

        private void OnForwardResult(int reqId, int result, object forwardMode,
            object setMode, object number, int ringNoAns)
        {
            lock (CtiLock)
            {
                try
                {
                    // On success this handler only logs. The forward mode, set mode, number and
                    // ring-no-answer arguments are not read.
                    replyPending = 0;
                    if (result != 0)
                    {
                        Log(String.Format("OnForwardResult Failure {0}", Convert.ToString(result, 16)));
                        QueueEvent(new DevEventArgs(this, DevEventType.CommandError, new CallReplyArgs(0, result)));
                    }
                    else
                    {
                        Log("OnForwardResult OK.  Let OnForwardInfo handle state change");
                    }
                }
                catch (Exception ex)
                {
                    Log("OnForwardResult Error: " + ex.Message);
                }
                SendTspReply(reqId, result);
            }
        }

        private void OnHoldResult(int reqId, int result, int keyNumber)
        {
            bool commandError;
            lock (CtiLock)
            {
                try
                {
                    // commandError records whether a reply was still pending before replyPending
                    // is cleared. A failed hold reaches clients as a CommandError only in that
                    // case. A failure arriving with replyPending already at zero still goes to
                    // SendTspReply. Success is not logged.
                    commandError = (replyPending > 0);
                    replyPending = 0;
                    if (result != 0)
                    {
                        if (commandError)
                        {
                            Log(String.Format("OnHoldResult Failure {0}", Convert.ToString(result, 16)));
                            QueueEvent(new DevEventArgs(this, DevEventType.CommandError, new CallReplyArgs(0, result)));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("OnHoldResult Error: " + ex.Message);
                }
                SendTspReply(reqId, result);
            }
        }

        private void OnIncomingCall(int state, int origin, int trunkNo, String callerId)
        {
            // A state of 0 marks the start of an incoming call and any other value marks its end.
            // origin is cast to CallOrigins only for the log text.
            bool start = (state == 0);
            CallOrigins origEnum = (CallOrigins)origin;
            if (start)
            {
                Log("OnIncomingCall: {0} on {1} from {2}", origEnum, trunkNo, callerId);
                sipIncoming = true;
            }
            else
            {
                sipIncoming = false;
                Log("OnIncomingCall End: {0} on {1} from {2}", origEnum, trunkNo, callerId);
                int va, vb;
                string vc;
                // On an end notification the phone is asked again through GetStateIncomingCall. An
                // hr of 0 means an incoming call is still present, so sipIncoming goes back to
                // true. The three out values are not used.
                int hr = m_telBasic.GetStateIncomingCall(out va, out vb, out vc);
                if (hr == 0)
                {
                    Log("OnIncomingCall: Still incoming call {0} on {1} from {2}", origEnum, trunkNo, callerId);
                    sipIncoming = true;
                }
            }
        }

        private void OnLoginCompleteByCti(String extensionNumber)
        {
            lock (CtiLock)
            {
                try
                {
                    Log("LoginByCti Complete for {0}", extensionNumber);
                    replyPending = 0;
                    // A null or empty extension keeps the previous number and name in m_desc, but
                    // the login still completes below.
                    if (!String.IsNullOrEmpty(extensionNumber))
                    {
                        m_desc.Number = extensionNumber;
                        m_desc.Name = String.Format("Extension {0}", m_desc.Number);
                        // DialPlanLength only grows here. With a length of 3 and extension "4501"
                        // it becomes 4, while a shorter extension leaves it unchanged.
                        if (extensionNumber.Length > CtiManager.settings.DialPlanLength)
                        {
                            CtiManager.settings.DialPlanLength = extensionNumber.Length;
                        }
                    }
                    m_loggedIn = true;
                    // A CTI login sets m_ctiMode true; the softphone login below sets it false.
                    // Both mark the device logged in and refresh the feature mask.
                    m_ctiMode = true;
                    UpdateFeatureMask(true);
                }
                catch (Exception ex)
                {
                    Log("OnLoginCompleteByCti Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Same steps as OnLoginCompleteByCti, except that m_ctiMode ends up false.
        /// </summary>
        private void OnLoginCompleteBySoftPhone(String extensionNumber)
        {
            lock (CtiLock)
            {
                try
                {
                    Log("LoginBySoftphone Complete for {0}", extensionNumber);
                    replyPending = 0;
                    if (!String.IsNullOrEmpty(extensionNumber))
                    {
                        m_desc.Number = extensionNumber;
                        m_desc.Name = String.Format("Extension {0}", m_desc.Number);
                        if (extensionNumber.Length > CtiManager.settings.DialPlanLength)
                        {
                            CtiManager.settings.DialPlanLength = extensionNumber.Length;
                        }
                    }
                    m_loggedIn = true;
                    m_ctiMode = false;
                    UpdateFeatureMask(true);
                }
                catch (Exception ex)
                {
                    Log("OnLoginCompleteBySoftPhone Error: " + ex.Message);
                }
            }
        }

        private void OnLoginErrorByCti(int errorCode)
        {
            lock (CtiLock)
            {
                try
                {
                    // A login failure only records the code in CtiManager.lastError and clears
                    // replyPending. m_loggedIn is left as it was and no client event is queued.
                    CtiManager.lastError = errorCode;
                    replyPending = 0;
                    Log(String.Format("OnLoginErrorByCti Failure {0}", Convert.ToString(errorCode, 16)));
                }
                catch (Exception ex)
                {
                    Log("OnLoginErrorByCti Error: " + ex.Message);
                }
            }
        }

        private void OnLoginErrorBySoftphone(int errorCode)
        {
            lock (CtiLock)
            {
                try
                {
                    CtiManager.lastError = errorCode;
                    replyPending = 0;
                    Log(String.Format("OnLoginErrorBySoftphone Failure {0}", Convert.ToString(errorCode, 16)));
                }
                catch (Exception ex)
                {
                    Log("OnLoginErrorBySoftphone Error: " + ex.Message);
                }
            }
        }

        private void OnLoginOverride()
        {
            lock (CtiLock)
            {
                try
                {
                    Log("OnLoginOverrideBySoftphone");
                    // Only needOverride and replyPending change. No event is queued and the login
                    // flags are untouched.
                    needOverride = true;
                    replyPending = 0;
                }
                catch (Exception ex)
                {
                    Log("OnLoginOverrideBySoftphone Error: " + ex.Message);
                }
            }
        }

        private void OnLogout(int reason)
        {
            lock (CtiLock)
            {
                try
                {
                    Log("OnLogout Reason " + Convert.ToString(reason, 16));
                    replyPending = 0;
                    // lastError is overwritten only while it is still zero, so a code stored
                    // earlier by a login error survives the logout reason.
                    if (CtiManager.lastError == 0) CtiManager.lastError = reason;
                    m_loggedIn = false;
                    UpdateFeatureMask(true);    // tell clients fewer features are available
                    // report a command error if reason is not successful
                    if (reason != 0)
                    {
                        // A non-zero reason also clears m_initDone and reports a CommandError with
                        // handle -1, not the 0 used by the result handlers. A reason of 0 only
                        // logs out and updates the feature mask.
                        m_initDone = false;
                        QueueEvent(new DevEventArgs(this, DevEventType.CommandError, new CallReplyArgs(-1, reason)));
                    }
                }
                catch (Exception ex)
                {
                    Log("OnLogout Error: " + ex.Message);
                }
            }
        }

        private void OnMakeCallResult(int reqId, int result, int keyNumber)
        {
            lock (CtiLock)
            {
                try
                {
                    replyPending = 0;
                    if (result != 0)
                    {
                        Log("OnMakeCallResult: {0} on key {1}", Convert.ToString(result, 16), keyNumber);
                        QueueEvent(new DevEventArgs(this, DevEventType.CommandError, new CallReplyArgs(0, result)));
                    }
                    else
                    {
                        Log("OnMakeCallResult Find Or Create Call on Key " + keyNumber);
                        // On success the call on keyNumber is obtained from FindCallByAddress with
                        // these flags and marked outbound. lastDialed, when set, becomes its
                        // CalledID.
                        CallDescriptor call = FindCallByAddress(keyNumber, (int)CallKinds.Address, true, false);
                        call.Outbound = true;
                        if (!string.IsNullOrEmpty(lastDialed))
                        {
                            call.CalledID = lastDialed;
                        }
                        // A pending page request turns this call into pageCall and is consumed by
                        // it.
                        if (pagePending)
                        {
                            pageCall = call;
                            pagePending = false;
                            Log("OnMakeCallResult:  Set call {0} as page call", call);
                        }
                    }
                    // lastDialed is cleared in both outcomes, so a dialled number is attached to
                    // at most one call.
                    lastDialed = string.Empty;
                }
                catch (Exception ex)
                {
                    Log("OnMakeCallResult Error: " + ex.Message);
                }
                // pagePending is cleared again outside the try, so it does not survive any result,
                // including a failed one or one whose handling threw.
                pagePending = false;
                SendTspReply(reqId, result);
            }
        }

        private void OnParkResult(int reqId, int result, int parkNumber)
        {
            lock (CtiLock)
            {
                try
                {
                    // The parked call's handle is captured before parker is cleared below. Without
                    // a parker the handle stays 0.
                    int handle = 0;
                    if (parker != null)
                    {
                        handle = parker.Handle;
                    }
                    replyPending = 0;
                    if (result != 0)
                    {
                        Log("OnParkResult Failure: " + Convert.ToString(result, 16));
                    }
                    else
                    {
                        // An existing ParkLocation is kept. The orbit from the result fills it
                        // only when it is empty; for example, parkNumber 7 gives "7".
                        if (parker != null && string.IsNullOrEmpty(parker.ParkLocation))
                        {
                            parker.ParkLocation = parkNumber.ToString();
                        }
                        Log(String.Format("OnParkResult Succeeded for orbit {0}", parkNumber));
                    }
                    // parker is cleared and the event is queued for both outcomes. Clients
                    // therefore receive a CommandError carrying the parked call's handle and the
                    // result, which is 0 on success.
                    parker = null;
                    QueueEvent(new DevEventArgs(this, DevEventType.CommandError, new CallReplyArgs(handle, result)));
                }
                catch (Exception ex)
                {
                    Log("OnParkResult Error: " + ex.Message);
                }
                SendTspReply(reqId, result);
            }
        }

        private void OnPhoneClearDisplay()
        {
            Log("OnPhoneClearDisplay");
            // The cleared display is stored as three CRLFs, so the next OnPhoneShowDisplay
            // compares its text against those blank lines.
            lastDisplay = "\r\n\r\n\r\n";
        }

        private void OnPhoneDateTime(int timeKind, int year, int month, int day, int hour, int min, int sec, int week)
        {
            // The fields are combined only for the log. Out-of-range values make the DateTime
            // constructor throw ArgumentOutOfRangeException, which is not caught here. week is not
            // used.
            DateTime dt = new DateTime(year, month, day, hour, min, sec);
            Log("OnPhoneDateTime {0} Kind = {1}", dt.ToString(), timeKind);
        }

        private void OnPhoneShowDisplay(string dispChar, string detailStatus, int timeDisp,
            int doubleTargetArea, int cursorFlashLine, int cursorFlashFigure)
        {
            // Display updates are serialized on _DisplayLock, not CtiLock. dispChar is kept raw in
            // m_rawDisplay. When timeDisp is non-zero, the current time is merged into a copy at
            // the line and column given by m_timeLine and m_timeCol. The time is formatted with
            // m_timeFormat or, when that is empty, with the built-in pattern.
            lock (_DisplayLock)
            {
                try
                {
                    string display = dispChar;

                    m_rawDisplay = dispChar;
                    string date = String.Empty;
                    m_showTime = (timeDisp != 0);
                    if (m_showTime) // 0=Not Show 1=Show
                    {
                        if (!String.IsNullOrEmpty(m_timeFormat))
                        {
                            date = DateTime.Now.ToString(m_timeFormat);
                        }
                        else
                        {
                            date = DateTime.Now.ToString("MM-d ddd h:mmtt");
                        }
                        m_lastTime = DateTime.Now;
                        // An m_timeLine below 1 puts the time in front of the whole text, with no
                        // separator.
                        if (m_timeLine < 1)
                        {
                            display = date + dispChar;
                        }
                        else
                        {
                            // m_timeLine counts lines from 1. The loop leaves first at the CRLF
                            // that ends that line and next at the line's start. With dispChar
                            // "AB\r\nCDEFG\r\n" and m_timeLine 2, the first pass gives first 2 and
                            // next 4. The second pass gives first 9 and leaves next at 4.
                            int first = 0;
                            int next = 0;
                            for (int li = 0; li < m_timeLine; li++)
                            {
                                first = dispChar.IndexOf("\r\n", next);
                                if (first < 0)
                                {
                                    // there are only li lines
                                    break;
                                }
                                if (li < (m_timeLine - 1))
                                {
                                    next = first + 2;
                                }
                            }
                            // With fewer CRLFs than m_timeLine, m_timeCol spaces and then the time
                            // are appended to the very end of the text.
                            if (first < 0)
                            {
                                // the change needs to be on a line beyond the existing ones
                                for (first = 0; first < m_timeCol; first++)
                                {
                                    display = display + " ";
                                }
                                display = display + date;
                            }
                            else
                            {
                                // first should be postion of first \r\n of the line we are updating
                                for (; first > next + m_timeCol; first--) ;
                                // Continuing the example with m_timeCol 3, first is walked back
                                // from 9 to 7. The time is then inserted at column 3 of the second
                                // line, giving "AB\r\nCDE" + time + "FG\r\n". A line shorter than
                                // the column is padded instead; for example, line "CD" with
                                // m_timeCol 4 gets two spaces before the time.
                                for (; first < next + m_timeCol; first++) display = display.Insert(first, " ");

                                display = display.Insert(first, date);
                            }
                        }

                    }
                    // Both branches queue DisplayChanged with lastDisplay. New text only adds the
                    // update of lastDisplay and a different verbose log line. The time part is
                    // regenerated on every event, so a new minute alone counts as a changed
                    // display.
                    if (String.Compare(display, lastDisplay, false) != 0)
                    {
                        if (LogUtil.Verbose)
                        {
                            Log("OnPhoneShowDisplay: {0}", display);
                        }
                        lastDisplay = display;
                        QueueEvent(new DevEventArgs(this, DevEventType.DisplayChanged, lastDisplay));
                    }
                    else
                    {
                        if (LogUtil.Verbose)
                        {
                            Log("OnPhoneShowDisplay:  Display is unchanged");
                        }
                        QueueEvent(new DevEventArgs(this, DevEventType.DisplayChanged, lastDisplay));
                        // Because we don't know the client devices display, we are always going to queue an event.
                        // Clients are going to get duplicates when this happens.
                    }
                }
                catch (Exception ex)
                {
                    Log("OnPhoneShowDisplay Error: {0}", ex.Message);
                    Log(ex.StackTrace);
                }
            }
        }


        private void OnPhoneShowTalkTime(int dispMode, int dispTime, string hour, string min, string sec,
            int countSet, int row, int column)
        {
            Log("OnPhoneShowTalkTime Mode {0} dispTime {1} hour {2} min {3} sec {4} countSet {5} row {6} col {7}",
                    dispMode, dispTime, hour, min, sec, countSet, row, column);
            m_talkTime = 0;
        }

        /// <summary>
        /// This event can be fired a lot of times.  We should queue it for later processing where it can be thrown
        /// away
        /// </summary>
        private void OnPhoneStatusKeyLampQ(object keyKind, object keyNumber, object keyLampStatus, object keyLampColor)
        {
            // The four arrays are stored as received; the worker casts them later. Until m_opened
            // is true, the arguments are parked in m_pendLamps instead of being queued. Otherwise
            // they go to the thread pool, so this callback returns without waiting for CtiLock.
            KeyLampArgs args = new KeyLampArgs();
            args.kind = keyKind;
            args.number = keyNumber;
            args.pattern = keyLampStatus;
            args.color = keyLampColor;
            if (!m_opened)
            {
                Log("Queue event until open complete");
                m_pendLamps.Add(args);
                return;
            }
            ThreadPool.QueueUserWorkItem(OnPhoneStatusKeyLamp, args);
        }

        private void OnPhoneStatusKeyLamp(object arg)
        {

            lock (CtiLock)
            {
                try
                {
                    Log("OnPhoneStatusKeyLamp Event");
                    // kind, number, pattern and color must be int arrays at least as long as kind,
                    // because the loop indexes all four by the same position. A shorter array
                    // throws into the catch and abandons the remaining entries.
                    KeyLampArgs e = (KeyLampArgs)arg;
                    int[] kind = (int[])e.kind;
                    int[] number = (int[])e.number;
                    int[] pattern = (int[])e.pattern;
                    int[] color = (int[])e.color;
                    KeyLamp lamp = null;

                    int keyNo = 0;
                    // dKind is never reassigned, so every lamp created below gets KeyType Button.
                    DeviceTypes dKind = DeviceTypes.Button;
                    FKeyTypes fKind = FKeyTypes.DN;
                    // doGreen is reset per key, so it is true only for a STATION_MESSAGE entry.
                    bool doGreen = false;
                    LampColor lColor = LampColor.Dark;
                    LampPattern lPattern = LampPattern.Off;

                    for (int kk = 0; kk < kind.Length; kk++)
                    {
                        // find the lamp
                        lamp = null;
                        doGreen = false;
                        fKind = (FKeyTypes)kind[kk];
                        keyNo = number[kk];
                        lColor = (LampColor)color[kk];
                        lPattern = (LampPattern)pattern[kk];

                        // Key numbers are shifted into one space. DN and other kinds keep their
                        // number, SELF_LAMP adds 24 and STATION_MESSAGE adds 40. For example,
                        // SELF_LAMP key 3 becomes 27 and STATION_MESSAGE key 3 becomes 43.
                        if (fKind == FKeyTypes.DN)
                        {
                            // key numbers are 24-39 for self button
                        }
                        else if (fKind == FKeyTypes.SELF_LAMP)
                        {
                            keyNo += 24;
                        }
                        else if (fKind == FKeyTypes.STATION_MESSAGE)
                        {
                            keyNo += 40;
                            doGreen = true;
                        }

                        // DN and CO entries take the first lamp with the key number, whatever its
                        // type. Other kinds match only a Button lamp and skip any other lamp
                        // sharing that number.
                        foreach (KeyLamp l in m_lamps)
                        {
                            if (l.KeyNumber == keyNo)
                            {
                                if (fKind != FKeyTypes.DN && fKind != FKeyTypes.CO)
                                {
                                    if (l.KeyType != DeviceTypes.Button) continue;
                                    lamp = l;
                                    break;
                                }
                                lamp = l;
                                break;
                            }
                        }

                        // An unknown key is added to m_lamps as a Button lamp with an empty
                        // Description before its colour and pattern are compared.
                        if (lamp == null)
                        {
                            lamp = new KeyLamp();
                            lamp.KeyType = dKind;
                            lamp.KeyNumber = keyNo;
                            lamp.Description = String.Empty;
                            Log("OnPhoneStatusKeyLamp:  Add Lamp " + lamp.ToString());
                            m_lamps.Add(lamp);
                        }
                        Log("OnPhoneStatusKeyLamp Type: {0} Number: {1} Color: {2} Pattern: {3}",
                            fKind, keyNo, lColor, lPattern);
                        // Don't do this for star keys 8 or 9 as they only blink
                        // The backlight is dark when those keys blink
                        if (doGreen && lColor == LampColor.Green)
                        {
                            // A green STATION_MESSAGE entry updates only GreenPattern and queues
                            // LampChange with the reported pattern and colour. Color and Pattern
                            // are left alone, and neither the device refresh nor the call refresh
                            // below runs.
                            lamp.GreenPattern = lPattern;
                            QueueEvent(new DevEventArgs(this, DevEventType.LampChange, new LampChangeArgs(lamp.KeyType, lamp.KeyNumber, lPattern, lColor)));
                        }
                        else if (lColor != lamp.Color || lPattern != lamp.Pattern)
                        {
                            // Only a real change in colour or pattern is applied and published. An
                            // identical report falls to the final else and is only logged.
                            lamp.Color = (LampColor)color[kk];
                            lamp.Pattern = (LampPattern)pattern[kk];
                            Log("Lamp Change " + lamp.ToString());

                            // The speaker-call button's pattern drives m_speakerOffhook: any
                            // pattern other than Off counts as off-hook. UpdateDeviceState runs
                            // after each change to that button.
                            if (lamp.KeyType == DeviceTypes.Button && lamp.KeyNumber == PhoneButtons.PHBTN_SPKR_CALL)
                            {
                                if (lamp.Pattern == LampPattern.Off)
                                {
                                    m_speakerOffhook = false;
                                }
                                else
                                {
                                    m_speakerOffhook = true;
                                }
                                UpdateDeviceState();
                            }

                            QueueEvent(new DevEventArgs(this, DevEventType.LampChange, new LampChangeArgs(lamp.KeyType, lamp.KeyNumber, lamp.Pattern, lamp.Color)));

                            // If the lights under one or more side keys change, we mightNeed to update our state
                            // accordingly
                            if (fKind == FKeyTypes.DN || fKind == FKeyTypes.CO || fKind == FKeyTypes.SELF_LAMP)
                            {
                                // Actually get the descriptor again from the device manager rather than the copy that we
                                // saved.  It might have changed
                                DeviceDescriptor realDesc = CtiManager.CurrentDescriptorList.Find(lamp.KeyNumber);
                                // The descriptor is found by the lamp's key number. Without one, a
                                // lit Line lamp whose Description equals this device's number
                                // triggers OnForwardInfo instead.
                                if (realDesc != null)
                                {
                                    UpdateDeviceViaLamp(lamp, realDesc);
                                }
                                else if (lamp.KeyType == DeviceTypes.Line && lamp.Pattern != LampPattern.Off && m_desc.Number.Equals(lamp.Description))
                                {
                                    // Might be checking forward for self
                                    // In the hide number case, the lamp is not part of any DN key, it's just some other key
                                    // that looks like our own DN key.  Self ACDs appear here
                                    Log("OnPhoneStatusKeyLamp: Check forward status for self");
                                    OnForwardInfo();
                                }
                            }

                            // Should always be refreshing Call State on a lamp change for a CO key
                            if (lamp.KeyType == DeviceTypes.Line)
                            {
                                // The call on this key is looked up by address, and its refresh is
                                // handed to the thread pool through RefreshCallDelay. With no call
                                // on the key, nothing is scheduled.
                                CallDescriptor call = FindCallByAddress(lamp.KeyNumber, (int)CallKinds.Address);
                                if (call != null)
                                {
                                    ThreadPool.QueueUserWorkItem(RefreshCallDelay, call);
                                }
                            }

                        }
                        else
                        {
                            // Reached when colour and pattern match the stored values, so m_lamps
                            // and the clients are left unchanged.
                            Log(String.Format("Ignore Lamp Change for {0} with color {1} and pattern {2}", lamp.ToString(), lamp.Color, lamp.Pattern));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("OnPhoneStatusKeyLamp Error: " + ex.Message);
                }
            }
        }

        // Helper event to operate offline
        private void CheckDndForward(object state)
        {
            // Only an Idle descriptor is checked. DND runs first, and forwarding is checked only
            // when DND did not leave the state at Forwarding. A StateChange event is queued for
            // every idle descriptor, whether or not its state changed.
            DeviceDescriptor desc = (DeviceDescriptor)state;
            if (desc.CurrentState == DeviceStates.Idle) // Never call if in call
            {
                CtiManager.CheckDnd(desc);
                if (desc.CurrentState != DeviceStates.Forwarding)
                {
                    CtiManager.CheckForward(desc);
                }
                QueueEvent(new DevEventArgs(this, DevEventType.StateChange, new DeviceChangeArgs(desc.ID, desc.CurrentState, string.Empty)));
            }
        }

        /// <summary>
        /// Takes the descriptor as object, which matches the WaitCallback signature used for
        /// thread-pool work.
        /// </summary>
        internal void CheckDnd(object state)
        {
            DeviceDescriptor desc = (DeviceDescriptor)state;
            Log("CheckDnd for {0} with state {1}", desc.Number, desc.CurrentState);
            // oldState is kept so that an event is queued only on a change, or whenever the
            // descriptor ends up Forwarded, even if it was Forwarded before. The forward check is
            // skipped when the descriptor is already Forwarded or Forwarding.
            DeviceStates oldState = desc.CurrentState;
            // Forwarding can work when toggling incoming calls DND for a different device
            // So always check forward
            if (desc.CurrentState != DeviceStates.Forwarded &&
                desc.CurrentState != DeviceStates.Forwarding)
            {
                Log("CheckForward for {0} with state {1}", desc.Number, desc.CurrentState);
                CtiManager.CheckForward(desc);
            }
            CtiManager.CheckDnd(desc);
            if (oldState != desc.CurrentState || desc.CurrentState == DeviceStates.Forwarded)
            {
                QueueEvent(new DevEventArgs(this, DevEventType.StateChange, new DeviceChangeArgs(desc.ID, desc.CurrentState, string.Empty)));
            }
        }

        private void CheckForward(object state)
        {
            DeviceDescriptor desc = (DeviceDescriptor)state;
            // Busy and Incoming descriptors are skipped. Otherwise StateChange is queued after the
            // check, whether or not the state changed.
            if (desc.CurrentState != DeviceStates.Busy && desc.CurrentState != DeviceStates.Incoming)
            {
                CtiManager.CheckForward(desc);
                QueueEvent(new DevEventArgs(this, DevEventType.StateChange, new DeviceChangeArgs(desc.ID, desc.CurrentState, string.Empty)));
            }
        }

        private void OnPhoneStatusLamp(int lampStatus, int lampColor)
        {
            LampPattern pattern = (LampPattern)lampStatus;
            LampColor color = (LampColor)lampColor;
            Log(String.Format("OnPhoneStatusLamp: Pattern = {0} Color = {1}", pattern, color));
            // m_MWLamp mirrors the message-waiting lamp. Every change is published as the
            // PHBTN_VOICE_MAIL button lamp before any hidden-call handling.
            m_MWLamp.Pattern = pattern;
            m_MWLamp.Color = color;
            QueueEvent(new DevEventArgs(this, DevEventType.LampChange,
                new LampChangeArgs(DeviceTypes.Button, PhoneButtons.PHBTN_VOICE_MAIL, pattern, color)));

            if (m_desc.CurrentState != DeviceStates.Incoming)
            {
                // While the device is not Incoming, a FlutterInc pattern reveals hidden Offering
                // calls whose address maps to a Line lamp. Each revealed call queues a CallState
                // event. UpdateFeatureMask(false) runs once after the loop if any call was
                // revealed.
                if (pattern == LampPattern.FlutterInc)
                {
                    // Check out hidden calls in case they are now offering status
                    CallDescriptor call;

                    bool updateMask = false;

                    for (int cc = 0; cc < m_calls.Count; cc++)
                    {
                        call = m_calls[cc];
                        if (call.State == CallStates.Offering && call.IsHidden)
                        {
                            KeyLamp l = FindLamp(call.Address);
                            if (l != null && l.KeyType == DeviceTypes.Line)
                            {
                                call.IsHidden = false;
                                QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(call)));
                                updateMask = true;
                            }
                        }
                    }

                    if (updateMask)
                    {
                        UpdateFeatureMask(false);
                    }
                }
            }
        }

        private void OnPickupResult(int reqId, int result, int keyNumber)
        {
            lock (CtiLock)
            {
                try
                {
                    // A failure becomes a CommandError with handle 0. Success only logs the key,
                    // with no change to calls here.
                    replyPending = 0;
                    if (result != 0)
                    {
                        Log("OnPickupResult Failure: " + Convert.ToString(result, 16));
                        QueueEvent(new DevEventArgs(this, DevEventType.CommandError, new CallReplyArgs(0, result)));
                    }
                    else
                    {
                        // Just log this operation.  Inside OnPickupInfo the pickup info will be propagated
                        Log(String.Format("OnPickupResult answered on key {0}", keyNumber));
                    }
                }
                catch (Exception ex)
                {
                    Log("OnPickupResult Error: " + ex.Message);
                }
                SendTspReply(reqId, result);
            }
        }

        private void OnRedirectResult(int requestId, int result)
        {
            lock (CtiLock)
            {
                try
                {
                    replyPending = 0;
                    Log("OnRedirectResult: " + Convert.ToString(result, 16));
                    // The result is queued as a CommandError with handle 0 for any value,
                    // including 0 on success. Clients therefore learn the redirect outcome through
                    // that event.
                    QueueEvent(new DevEventArgs(this, DevEventType.CommandError, new CallReplyArgs(0, result)));
                }
                catch (Exception ex)
                {
                    Log("OnRedirectpResult Error: " + ex.Message);
                }
                SendTspReply(requestId, result);
            }
        }

        private void OnPrepareAddToConferenceResult(int reqId, int result, int keyNumber)
        {
            lock (CtiLock)
            {
                try
                {
                    replyPending = 0;
                    // confPending is cleared for any outcome of the prepare step.
                    // OnSetupConferenceResult clears it only on failure. Both then call
                    // ClearIdleCalls inside the try, so an exception there skips only the
                    // remaining logging before the reply.
                    confPending = false;
                    if (result != 0)
                    {
                        Log("OnPrepareAddToConferenceResult Failure: " + Convert.ToString(result, 16));
                        QueueEvent(new DevEventArgs(this, DevEventType.CommandError, new CallReplyArgs(0, result)));
                    }
                    else
                    {
                        Log(String.Format("OnPrepareAddToConferenceResult Succeeded for on key {0}", keyNumber));
                    }
                    ClearIdleCalls();
                }
                catch (Exception ex)
                {
                    Log("OnPrepareAddToConferenceResult Error: " + ex.Message);
                }
                SendTspReply(reqId, result);
            }
        }

        private void OnSetupConferenceResult(int reqId, int result, int keyNumber)
        {
            lock (CtiLock)
            {
                try
                {
                    replyPending = 0;
                    if (result != 0)
                    {
                        // Only a failed setup clears confPending; a successful one leaves it as it
                        // was.
                        confPending = false;
                        Log("OnSetupConferenceResult Failure: " + Convert.ToString(result, 16));
                        QueueEvent(new DevEventArgs(this, DevEventType.CommandError, new CallReplyArgs(0, result)));
                    }
                    else
                    {
                        Log(String.Format("OnSetupConferenceResult Succeeded for on key {0}", keyNumber));
                    }
                    ClearIdleCalls();
                }
                catch (Exception ex)
                {
                    Log("OnSetupConferenceResult Error: " + ex.Message);
                }
                SendTspReply(reqId, result);
            }
        }
    }
}
