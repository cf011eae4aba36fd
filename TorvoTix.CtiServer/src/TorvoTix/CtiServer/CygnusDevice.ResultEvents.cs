using System.Collections;
using System.Diagnostics;
using System.Threading;
using System.ComponentModel;
using TorvoTix.UdpEvent;
using BraviRia;
using ElriNia;
using System;
using System.Net.Sockets;
using System.Collections.Generic;


namespace TorvoTix.CtiServer
{
    public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
    {
        private void OnCallStateSpecialInfo(int keyNumber, int callKind)
        {
            lock (CtiLock)
            {
                try
                {
                    CallDescriptor call = FindCallByAddress(keyNumber, callKind);
                    if (call == null)
                    {
                        call = AddCall(keyNumber, callKind);
                    }
                    if (call != null)
                    {
                        call.State = CallStates.SpecialInfo;
                        call.IsRecalling = false;
                        call.RedirectingID = string.Empty;
                        call.RedirectingName = string.Empty;
                        m_curCall = call;

                        Log(String.Format("OnCallStateSpecialInfo call {0}", call.ToString()));

                        UpdateFeatureMask(false);

                        QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(call)));
                    }
                }
                catch (Exception error)
                {
                    Log("OnCallStateSpecialInfo Error: " + error.Message);
                }
            }
        }

        private void OnCallStateUnknown(int keyNumber, int callKind)
        {
            lock (CtiLock)
            {
                try
                {
                    bool busyDelayIdle = false;
                    CallDescriptor call = FindCallByAddress(keyNumber, callKind, false, false);
                    if (call == null)
                    {
                        Log("OnCallStateUnknown:  Ignore call on key {0} kind {1}", keyNumber, callKind);
                        return;
                    }
                    if (call != null)
                    {
                        Log(String.Format("OnCallStateUnknown call {0}", call.ToString()));

                        if (call.State == CallStates.Offering ||
                            call.State == CallStates.Connected)
                        {
                            if (call.Trunk > 0 && call.Address > 0)
                            {
                                //Delay the unknown with
                                KeyLamp lamp = FindLamp(keyNumber);
                                if (lamp != null)
                                {
                                    if (lamp.KeyType == DeviceTypes.Extension ||
                                        lamp.Code.Equals("*08"))
                                    {
                                        bool is_busy = false;
                                        if (lamp.KeyNumber > 40)
                                        {
                                            is_busy = (lamp.GreenPattern == LampPattern.Steady);
                                        }
                                        else
                                        {
                                            is_busy = (lamp.Pattern == LampPattern.Steady &&
                                                lamp.Color == LampColor.Green);
                                        }
                                        if (is_busy)
                                        {
                                            Log("OnCallStateUnknown:  Delay unknown with steady green lamp on key {0}", keyNumber);
                                            busyDelayIdle = true;
                                        }
                                    }
                                }
                            }
                        }
                        else if (call == pendingCall)
                        {
                            Log("OnCallStateUnknown:  Delete pending call {0}", call);
                            pendingCall = null;
                            DeleteCall(call);
                            return;
                        }
                        call.State = CallStates.Unknown;
                        call.IsRecalling = false;
                        call.RedirectingID = string.Empty;
                        call.RedirectingName = string.Empty;
                        if (call == m_actCall)
                        {
                            m_actCall = null;
                        }
                        if (call == m_curCall)
                        {
                            m_curCall = null;
                        }
                        if (call.IsHidden || !busyDelayIdle)
                        {
                            Log("OnCallStateUnknown: Hide call {0}", call);
                            call.IsHidden = true;
                            UpdateFeatureMask(false);
                            QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(call)));
                        }
                        else
                        {
                            Log("OnCallStateUnknown:  Call UnknownWait");
                            ThreadPool.QueueUserWorkItem(UnknownWait, call);
                        }
                    }
                }
                catch (Exception error)
                {
                    Log("OnCallStateUnknown Error: " + error.Message);
                }
            }
        }

        void RefreshCallDelay(object state)
        {
            // delays half a second when busy to wait for Notify call based on lamp as last resort
            System.Threading.Thread.Sleep(500);
            CallDescriptor call = state as CallDescriptor;
            if (call != null)
            {
                CallStates oldState = call.State;
                this.RefreshCall(state);
                if (oldState == call.State)
                {
                    KeyLamp keyLamp = FindLamp(call.Address);
                    if (keyLamp != null)
                    {
                        bool forceIdle = false;
                        if (keyLamp.Pattern == LampPattern.Off &&
                            call.State != CallStates.Idle)
                        {
                            forceIdle = true;
                        }
                        else if (call.State == CallStates.OnHoldPendTransfer &&
                            keyLamp.Pattern != LampPattern.Flash)
                        {
                            forceIdle = true;
                        }
                        if (forceIdle)
                        {
                            Thread.Sleep(500);
                            Log("RefreshCallDelay: Force idle for call {0}", call);
                            OnCallStateIdle(call.Address, call.Kind);
                        }
                    }
                }
            }
        }

        void RefreshCall(object state)
        {
            try
            {
                CallDescriptor call = state as CallDescriptor;
                CallDescriptor found = FindCallByHandle(call.Handle);
                if (found == null)
                {
                    Log("CygnusDevice.RefreshCall:  Call {0} has been removed", call);
                    return;
                }
                CallStates dwState = found.State;
                int value = (int)dwState;
                int err = m_telBasic.GetCallState(found.Address, found.Kind, out value);
                if (err == 0)
                {
                    dwState = (CallStates)value;
                    if (dwState != found.State)
                    {
                        Log("CygnusDevice.RefreshCall: Switch call state to {0} for {1}", dwState, found);
                        switch (dwState)
                        {
                            case CallStates.Busy:
                                OnCallStateBusy(found.Address, found.Kind);
                                break;
                            case CallStates.Connected:
                                OnCallStateConnected(found.Address, found.Kind);
                                break;
                            case CallStates.Dialing:
                                OnCallStateDialing(found.Address, found.Kind);
                                break;
                            case CallStates.Dialtone:
                                OnCallStateDialTone(found.Address, found.Kind);
                                break;
                            case CallStates.Idle:
                                OnCallStateIdle(found.Address, found.Kind);
                                break;
                            case CallStates.Offering:
                                {
                                    int stateFlags = 4;
                                    if (found.CanRedirect)
                                        stateFlags = stateFlags + BUTTON_MASK;
                                    OnCallStateOffering(found.Address, found.Kind, stateFlags);
                                }
                                break;
                            case CallStates.Ringback:
                                OnCallStateRingBack(found.Address, found.Kind);
                                break;
                            case CallStates.SpecialInfo:
                                OnCallStateSpecialInfo(found.Address, found.Kind);
                                break;
                            case CallStates.Unknown:
                                OnCallStateUnknown(found.Address, found.Kind);
                                break;
                            case CallStates.Conferenced:
                                OnCallStateConferenced(found.Address, found.Kind);
                                break;
                            case CallStates.Disconnected:
                                OnCallStateDisconnected(found.Address, found.Kind);
                                break;
                            case CallStates.OnHold:
                                OnCallStateOnHold(found.Address, found.Kind);
                                break;
                            case CallStates.OnHoldPendConf:
                                OnCallStateOnHoldPendConf(found.Address, found.Kind);
                                break;
                            case CallStates.OnHoldPendTransfer:
                                OnCallStateOnHoldPendingTransfer(found.Address, found.Kind);
                                break;
                            case CallStates.Proceeding:
                                OnCallStateProceeding(found.Address, found.Kind);
                                break;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void OnDialResult(int reqId, int result, int keyNumber)
        {
            lock (CtiLock)
            {
                try
                {
                    replyPending = 0;
                    if (result != 0)
                    {
                        Log(String.Format("OnDialResult Failure {0}", Convert.ToString(result, 16)));
                        QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new CallReplyArgs(0, result)));
                    }
                    else
                    {
                        Log("OnDialResult OK for key {0}", keyNumber);
                    }
                }
                catch (Exception error)
                {
                    Log("OnDialResult Error: " + error.Message);
                }
                SendTspReply(reqId, result);
            }
        }

        private void OnCompleteTransferResult(int requestId, int result)
        {
            replyPending = 0;
            if (result != 0)
            {
                QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new CallReplyArgs(0, result)));
            }
            Log("OnCompleteTransferResult {0}", Convert.ToString(result, 16));

            SendTspReply(requestId, result);
        }

        private void OnDropResult(int requestId, int result)
        {
            replyPending = 0;

            Log("OnDropResult {0}", Convert.ToString(result, 16));
            if (result != 0 && !m_ignoreDrop)
            {
                QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new CallReplyArgs(0, result)));
            }
            SendTspReply(requestId, result);
            m_ignoreDrop = false;
        }

        private void OnFontCode(int fontCode)
        {
#if DEBUG
            Log("OnFontCode {0}", fontCode);
#endif
        }

        private void OnCompleteCallResult(int requestId, int result)
        {
            replyPending = 0;

            Log("OnCompleteCallResult {0}", Convert.ToString(result, 16));

            if (result != 0)
            {
                QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new CallReplyArgs(0, result)));
            }
            SendTspReply(requestId, result);
        }

        private void OnForwardResult(int reqId, int result, Object forwardMode, Object setMode, Object number, int ringNoAns)
        {
            lock (CtiLock)
            {
                try
                {
                    replyPending = 0;
                    if (result != 0)
                    {
                        Log(String.Format("OnForwardResult Failure {0}", Convert.ToString(result, 16)));
                        QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new CallReplyArgs(0, result)));
                    }
                    else
                    {
                        Log("OnForwardResult OK.  Let OnForwardInfo handle state change");
                    }
                }
                catch (Exception error)
                {
                    Log("OnForwardResult Error: " + error.Message);
                }
                SendTspReply(reqId, result);
            }
        }

        private void OnHoldResult(int reqId, int result, int keyNumber)
        {
            lock (CtiLock)
            {
                try
                {
                    replyPending = 0;
                    if (result != 0)
                    {
                        Log(String.Format("OnHoldResult Failure {0}", Convert.ToString(result, 16)));
                        QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new CallReplyArgs(0, result)));
                    }
                }
                catch (Exception error)
                {
                    Log("OnHoldResult Error: " + error.Message);
                }
                SendTspReply(reqId, result);

            }
        }

        private void OnIncomingCall(int state, int origin, int trunkNo, string callerId)
        {
            if (state == 0)
            {
                Log("OnIncomingCall: {0} on {1} from {2}", (CallOrigins)origin, trunkNo, callerId);
                sipIncoming = true;
            }
            else
            {
                sipIncoming = false;
                Log("OnIncomingCall End: {0} on {1} from {2}", (CallOrigins)origin, trunkNo, callerId);
                int kind, orig;
                string from;
                int err = m_telBasic.GetStateIncomingCall(out kind, out orig, out from);
                if (err == 0)
                {
                    Log("OnIncomingCall: Still incoming call {0} on {1} from {2}", (CallOrigins)origin, trunkNo, callerId);
                    sipIncoming = true;
                }
            }
        }

        private void OnLoginCompleteByCti(string extensionNumber)
        {
            lock (CtiLock)
            {
                try
                {
                    Log("LoginByCti Complete for {0}", extensionNumber);
                    replyPending = 0;
                    if (!String.IsNullOrEmpty(extensionNumber))
                    {
                        m_desc.Number = extensionNumber;
                        m_desc.Name = string.Format("Extension {0}", m_desc.Number);
                        if (extensionNumber.Length > CtiManager.settings.DialPlanLength)
                        {
                            CtiManager.settings.DialPlanLength = extensionNumber.Length;
                        }
                    }
                    m_loggedIn = true;
                    m_ctiMode = true;
                    UpdateFeatureMask(true);
                }
                catch (Exception error)
                {
                    Log("OnLoginCompleteByCti Error: " + error.Message);
                }
            }
        }

        private void OnLoginCompleteBySoftPhone(string extensionNumber)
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
                        m_desc.Name = string.Format("Extension {0}", m_desc.Number);
                        if (extensionNumber.Length > CtiManager.settings.DialPlanLength)
                        {
                            CtiManager.settings.DialPlanLength = extensionNumber.Length;
                        }
                    }
                    m_loggedIn = true;
                    m_ctiMode = false;
                    UpdateFeatureMask(true);
                }
                catch (Exception error)
                {
                    Log("OnLoginCompleteBySoftPhone Error: " + error.Message);
                }
            }
        }

        private void OnLoginErrorByCti(int errorCode)
        {
            lock (CtiLock)
            {
                try
                {
                    CtiManager.lastError = errorCode;
                    replyPending = 0;
                    Log(String.Format("OnLoginErrorByCti Failure {0}", Convert.ToString(errorCode, 16)));
                }
                catch (Exception error)
                {
                    Log("OnLoginErrorByCti Error: " + error.Message);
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
                catch (Exception error)
                {
                    Log("OnLoginErrorBySoftphone Error: " + error.Message);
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
                    needOverride = true;
                    replyPending = 0;

                }
                catch (Exception error)
                {
                    Log("OnLoginOverrideBySoftphone Error: " + error.Message);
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
                    if (CtiManager.lastError == 0)
                    {
                        CtiManager.lastError = reason;
                    }
                    m_loggedIn = false;
                    UpdateFeatureMask(true);
                    if (reason != 0)
                    {
                        m_initDone = false;
                        QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new CallReplyArgs(-1, reason)));
                    }
                }
                catch (Exception error)
                {
                    Log("OnLogout Error: " + error.Message);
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
                        QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new CallReplyArgs(0, result)));
                    }
                    else
                    {
                        Log("OnMakeCallResult Find Or Create Call on Key " + keyNumber);
                        CallDescriptor call = FindCallByAddress(keyNumber, 1, true, false);
                        call.Outbound = true;
                        if (!string.IsNullOrEmpty(lastDialed))
                        {
                            call.CalledID = lastDialed;
                        }
                        if (pagePending)
                        {
                            pageCall = call;
                            pagePending = false;
                            Log("OnMakeCallResult:  Set call {0} as page call", call);
                        }
                    }
                    lastDialed = string.Empty;
                }
                catch (Exception error)
                {
                    Log("OnMakeCallResult Error: " + error.Message);
                }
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
                        if (parker != null && String.IsNullOrEmpty(parker.ParkLocation))
                        {
                            parker.ParkLocation = parkNumber.ToString();
                        }
                        Log(String.Format("OnParkResult Succeeded for orbit {0}", parkNumber));
                    }
                    parker = null;

                    QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new CallReplyArgs(handle, result)));
                }
                catch (Exception error)
                {
                    Log("OnParkResult Error: " + error.Message);
                }
                SendTspReply(reqId, result);
            }
        }


        private void OnPhoneClearDisplay()
        {
            Log("OnPhoneClearDisplay");
            lastDisplay = "\r\n\r\n\r\n";
        }

        private void OnPhoneDateTime(int timeKind, int year, int month, int day, int hour, int min, int sec, int week)
        {
            DateTime now = new DateTime(year, month, day, hour, min, sec);
            Log("OnPhoneDateTime {0} Kind = {1}", now.ToString(), timeKind);
        }

        private void OnPhoneShowDisplay(String dispChar, string detailStatus, int timeDisp, int doubleTargetArea, int cursorFlashLine, int cursorFlashFigure)
        {
            lock (_DisplayLock)
            {
                try
                {
                    String disp = dispChar;
                    m_rawDisplay = dispChar;
                    String showTime = string.Empty;
                    m_showTime = (timeDisp != 0);
                    if (m_showTime)
                    {
                        if (!string.IsNullOrEmpty(m_timeFormat))
                        {
                            showTime = DateTime.Now.ToString(m_timeFormat);
                        }
                        else
                        {
                            showTime = DateTime.Now.ToString("MM-d ddd h:mmtt");
                        }
                        m_lastTime = DateTime.Now;
                        if (m_timeLine < 1)
                        {
                            disp = showTime + dispChar;
                        }
                        else
                        {
                            int col = 0;
                            int row = 0;
                            int lineBegin = 0;
                            for (row = 0; row < m_timeLine; row++)
                            {
                                col = dispChar.IndexOf("\r\n", lineBegin);
                                if (col < 0)
                                {
                                    break;
                                }
                                if (row < m_timeLine - 1)
                                {
                                    lineBegin = col + 2;
                                }
                            }
                            if (col < 0)	// empty display
                            {
                                col = 0;
                                while (col < m_timeCol)
                                {
                                    disp += " ";
                                    col++;
                                }
                                disp += showTime;
                            }
                            else
                            {
                                // find end of line
                                while (col > lineBegin + m_timeCol)
                                {
                                    col--;
                                }
                                // pad to col
                                while (col < lineBegin + m_timeCol)
                                {
                                    disp = disp.Insert(col, " ");
                                    col++;
                                }
                                disp = disp.Insert(col, showTime);
                            }
                        }
                    }
                    if (String.Compare(disp, lastDisplay) != 0)
                    {
                        if (LogUtil.Verbose)
                        {
                            Log("OnPhoneShowDisplay: {0}", disp);
                        }
                        lastDisplay = disp;
                        QueueEvent(new DevEventArgs(this, DevEventType.Display, lastDisplay));
                    }
                    else
                    {
                        if (LogUtil.Verbose)
                        {
                            Log("OnPhoneShowDisplay:  Display is unchanged");
                        }
                        QueueEvent(new DevEventArgs(this, DevEventType.Display, lastDisplay));
                    }
                }
                catch (Exception error)
                {
                    Log("OnPhoneShowDisplay Error: {0}", error.Message);
                    Log(error.StackTrace);
                }
            }
        }

        private void OnPhoneShowTalkTime(int dispMode, int dispTime, string hour, string min, string sec, int countSet, int row, int column)
        {
            Log("OnPhoneShowTalkTime Mode {0} dispTime {1} hour {2} min {3} sec {4} countSet {5} row {6} col {7}",
                dispMode, dispTime, hour, min, sec, countSet, row, column);
            m_talkTime = 0;
        }

        private void OnPhoneStatusKeyLampQ(Object keyKind, Object keyNumber, Object keyLampStatus, Object keyLampColor)
        {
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


        private void OnPhoneStatusKeyLamp(Object arg)
        {
            lock (CtiLock)
            {
                try
                {
                    Log("OnPhoneStatusKeyLamp Event");
                    KeyLampArgs args = (KeyLampArgs)arg;
                    int[] kind = (int[])args.kind;
                    int[] number = (int[])args.number;
                    int[] pattern = (int[])args.pattern;
                    int[] color = (int[])args.color;

                    KeyLamp lamp = null;
                    int keyNumber = 0;
                    DeviceTypes keyType = DeviceTypes.Unknown;
                    FKeyTypes kindCode = FKeyTypes.FKEY_EXT;
                    bool configKey = false;
                    LampColor lampColor = 0;
                    LampPattern lampPattern = 0;
                    for (int i = 0; i < kind.Length; i++)
                    {
                        lamp = null;
                        configKey = false;
                        kindCode = (FKeyTypes)kind[i];
                        keyNumber = number[i];
                        if (kindCode == FKeyTypes.FKEY_EXTGRN)
                        {
                            keyNumber += 24;
                        }
                        else if (kindCode == FKeyTypes.FKEY_BRANDGREEN)
                        {
                            keyNumber += 40;
                            configKey = true;
                        }
                        lampColor = (LampColor)color[i];
                        lampPattern = (LampPattern)pattern[i];
                        foreach (KeyLamp candidate in m_lamps)
                        {
                            if (candidate.KeyNumber == keyNumber)
                            {
                                if (kindCode == FKeyTypes.FKEY_EXT ||
                                    kindCode == FKeyTypes.FKEY_EXTRED)
                                {
                                    if (candidate.KeyType != DeviceTypes.Unknown)
                                    {
                                        continue;
                                    }
                                    lamp = candidate;
                                    break;
                                }
                                lamp = candidate;
                                break;
                            }
                        }
                        if (lamp == null)
                        {
                            lamp = new KeyLamp();
                            lamp.KeyType = keyType;
                            lamp.KeyNumber = keyNumber;
                            lamp.Description = string.Empty;
                            Log("OnPhoneStatusKeyLamp:  Add Lamp " + lamp.ToString());
                            m_lamps.Add(lamp);
                        }
                        Log("OnPhoneStatusKeyLamp Type: {0} Number: {1} Color: {2} Pattern: {3}",
                                kindCode, keyNumber, lampColor, lampPattern);
                        if (configKey &&
                            lampColor == LampColor.Green)
                        {
                            lamp.GreenPattern = lampPattern;
                            QueueEvent(new DevEventArgs(this, DevEventType.LampChange, new LampChangeArgs(lamp.KeyType, lamp.KeyNumber, lampPattern, lampColor)));
                        }
                        else if (lampColor != lamp.Color ||
                            lampPattern != lamp.Pattern)
                        {
                            lamp.Color = (LampColor)color[i];
                            lamp.Pattern = (LampPattern)pattern[i];
                            Log("Lamp Change " + lamp.ToString());
                            if (lamp.KeyType == DeviceTypes.Unknown &&
                                lamp.KeyNumber == 8)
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

                            switch (kindCode)
                            {
                                case FKeyTypes.FKEY_LINE:
                                case FKeyTypes.FKEY_EXTGRN:
                                case FKeyTypes.FKEY_BRANDGREEN:
                                    {
                                        DeviceDescriptor desc = CtiManager.CurrentDescriptorList.Find(lamp.KeyNumber);
                                        if (desc != null)
                                        {
                                            UpdateDeviceViaLamp(lamp, desc);
                                        }
                                        else if (lamp.KeyType == DeviceTypes.Extension &&
                                            lamp.Pattern != LampPattern.Steady &&
                                            m_desc.Number.Equals(lamp.Description))
                                        {
                                            Log("OnPhoneStatusKeyLamp: Check forward status for self");
                                            OnForwardInfo();
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            Log(String.Format("Ignore Lamp Change for {0} with color {1} and pattern {2}",
                                lamp.ToString(),
                                lamp.Color,
                                lamp.Pattern
                                ));
                        }

                        // if lamp is a line, check if it has a call
                        if (lamp.KeyType == DeviceTypes.Extension)
                        {
                            CallDescriptor call = FindCallByAddress(lamp.KeyNumber, 1);
                            if (call != null)
                            {
                                // delayed check of call state to wait for Notify call
                                ThreadPool.QueueUserWorkItem(RefreshCallDelay, call);
                            }
                        }
                    }
                }
                catch (Exception error)
                {
                    Log("OnPhoneStatusKeyLamp Error: " + error.Message);
                }
            }
        }

        void CheckDndForward(object state)
        {
            try
            {
                DeviceDescriptor desc = (DeviceDescriptor)state;
                if (desc != null &&
                    desc.CurrentState == DeviceStates.Idle)
                {
                    UcExtStatus extStatus = CtiManager.CheckForward(desc);
                    if (extStatus != null &&
                        desc.Number.Equals(m_desc.Number))
                    {
                        m_extStatus = extStatus;
                        m_fwdSettings = CtiManager.xpWrapper.GetForwardStatus(desc.Number);
                    }
                    QueueEvent(new DevEventArgs(this, DevEventType.DevChange, new DeviceChangeArgs(desc, string.Empty)));
                }
            }
            catch (Exception error)
            {
                Log("CheckDndForward Error: {0}", error.Message);
            }
        }
    }
}
