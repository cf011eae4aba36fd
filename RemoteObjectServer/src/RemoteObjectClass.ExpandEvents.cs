/*
 * Receives notifications from remote callers and hands each one to local subscribers. Each one-way
 * method pairs with an event of matching signature. The method only invokes that event, passing
 * its arguments unchanged. So the remoting call, the method and the event form one pass-through
 * with no shared state and no required call order. Because the class derives from
 * MarshalByRefObject, callers in other application domains or processes reach this instance
 * through a proxy. Every method assumes at least one handler is attached to its event before the
 * call arrives.
 */
using System;
using System.Runtime.Remoting.Messaging;
using BraraRix;

namespace RemoteObject
{
    public partial class RemoteObjectClass : System.MarshalByRefObject
    {

        /// <summary>
        /// Subscribers attach here and receive the four key values in the order the caller sent
        /// them. A handler must be attached before any call arrives: invoking an event with no
        /// subscribers throws a NullReferenceException. This holds for every event in this class.
        /// </summary>
        public event DelegateTellaViaBasicOnPhoneStatusKeyDisplay TellaViaBasicOnPhoneStatusKeyDisplayReceived;
        /// <summary>
        /// OneWay makes the remoting call fire-and-forget: the caller gets no return value and no
        /// exception back. A failure inside a handler is therefore invisible to the sender, and the
        /// same holds for every method marked this way below.
        /// </summary>
        [OneWay()]
        public void TellaViaBasicOnPhoneStatusKeyDisplay(Int32 keyKind, Int32 keyNumber, string keyDispChar, string keyDetailStatus)
        {
            // The event runs on the thread that delivers the remoting call, so handlers that touch
            // a user interface must switch threads themselves. With several handlers they run in
            // subscription order, and one that throws stops those attached after it.
            this.TellaViaBasicOnPhoneStatusKeyDisplayReceived(keyKind, keyNumber, keyDispChar, keyDetailStatus);
        }

        public event DelegateTellaViaBasicOnDisplayPageDesiless TellaViaBasicOnDisplayPageDesilessReceived;
        [OneWay()]
        public void TellaViaBasicOnDisplayPageDesiless(Int32 pageNumber)
        {
            // pageNumber is not range-checked here, so zero, negative or very large values reach
            // subscribers as sent.
            this.TellaViaBasicOnDisplayPageDesilessReceived(pageNumber);
        }

        public event DelegateTellaViaBasicOnForwardInfo TellaViaBasicOnForwardInfoReceived;
        [OneWay()]
        public void TellaViaBasicOnForwardInfo()
        {
            // This event carries no payload, so subscribers learn only that the notification
            // arrived. Repeated calls raise the event once each, with nothing here filtering
            // duplicates.
            this.TellaViaBasicOnForwardInfoReceived();
        }

        public event DelegateTellaViaBasicOnIncomingCall TellaViaBasicOnIncomingCallReceived;
        [OneWay()]
        public void TellaViaBasicOnIncomingCall(Int32 state, Int32 origin, Int32 trunkNo, string callerId)
        {
            // callerId is forwarded without a null or empty check, so handlers must cope with
            // both.
            this.TellaViaBasicOnIncomingCallReceived(state, origin, trunkNo, callerId);
        }

        public event DelegateTellaViaExpandOnPhoneStateDisplay TellaViaExpandOnPhoneStateDisplayReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneStateDisplay(string data)
        {
            // data arrives as one string and is handed over unparsed; any splitting or decoding is
            // left to the handler.
            this.TellaViaExpandOnPhoneStateDisplayReceived(data);
        }

        public event DelegateTellaViaExpandOnPhoneStateConnected TellaViaExpandOnPhoneStateConnectedReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneStateConnected()
        {
            // Connected and DisConnected are separate events, and no connection state is kept
            // between them here. Two connects in a row reach subscribers as two events, so
            // handlers that track call state must tolerate that.
            this.TellaViaExpandOnPhoneStateConnectedReceived();
        }

        public event DelegateTellaViaExpandOnPhoneStateDisConnected TellaViaExpandOnPhoneStateDisConnectedReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneStateDisConnected()
        {
            this.TellaViaExpandOnPhoneStateDisConnectedReceived();
        }

        public event DelegateTellaViaExpandOnPhoneButtonInfo TellaViaExpandOnPhoneButtonInfoReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneButtonInfo(Int32 keyNumber, string functionNumber, string exData)
        {
            // functionNumber and exData are strings passed through unchanged, so an empty or null
            // value reaches the handler as is.
            this.TellaViaExpandOnPhoneButtonInfoReceived(keyNumber, functionNumber, exData);
        }

        public event DelegateTellaViaExpandOnPhoneButtonState TellaViaExpandOnPhoneButtonStateReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneButtonState(Int32 keyNumber, Int32 buttonState)
        {
            // keyNumber and buttonState are not validated against each other or against any known
            // key range before the event fires.
            this.TellaViaExpandOnPhoneButtonStateReceived(keyNumber, buttonState);
        }

        public event DelegateTellaViaExpandOnPhoneStateHandsetHookSwitch TellaViaExpandOnPhoneStateHandsetHookSwitchReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneStateHandsetHookSwitch(Int32 hookSwitchMode)
        {
            // Handset, headset and speaker each have their own hook-switch and volume events. A
            // handler that wants the whole audio state must subscribe to all six and combine them
            // itself.
            this.TellaViaExpandOnPhoneStateHandsetHookSwitchReceived(hookSwitchMode);
        }

        public event DelegateTellaViaExpandOnPhoneStateHandsetVolume TellaViaExpandOnPhoneStateHandsetVolumeReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneStateHandsetVolume(Int32 volume)
        {
            this.TellaViaExpandOnPhoneStateHandsetVolumeReceived(volume);
        }

        public event DelegateTellaViaExpandOnPhoneStateHeadsetHookSwitch TellaViaExpandOnPhoneStateHeadsetHookSwitchReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneStateHeadsetHookSwitch(Int32 hookSwitchMode)
        {
            this.TellaViaExpandOnPhoneStateHeadsetHookSwitchReceived(hookSwitchMode);
        }

        public event DelegateTellaViaExpandOnPhoneStateHeadsetVolume TellaViaExpandOnPhoneStateHeadsetVolumeReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneStateHeadsetVolume(Int32 volume)
        {
            this.TellaViaExpandOnPhoneStateHeadsetVolumeReceived(volume);
        }

        public event DelegateTellaViaExpandOnPhoneStateSpeakerHookSwitch TellaViaExpandOnPhoneStateSpeakerHookSwitchReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneStateSpeakerHookSwitch(Int32 hookSwitchMode)
        {
            this.TellaViaExpandOnPhoneStateSpeakerHookSwitchReceived(hookSwitchMode);
        }

        public event DelegateTellaViaExpandOnPhoneStateSpeakerVolume TellaViaExpandOnPhoneStateSpeakerVolumeReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneStateSpeakerVolume(Int32 volume)
        {
            this.TellaViaExpandOnPhoneStateSpeakerVolumeReceived(volume);
        }

        public event DelegateTellaViaExpandOnPhoneStateLamp TellaViaExpandOnPhoneStateLampReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneStateLamp(Int32 keyNumber, Int32 lightPattern, Int32 color)
        {
            // keyNumber, lightPattern and color arrive together in one call, so a handler always
            // sees a consistent triple for that key.
            this.TellaViaExpandOnPhoneStateLampReceived(keyNumber, lightPattern, color);
        }

        public event DelegateTellaViaExpandOnPhoneStateRing TellaViaExpandOnPhoneStateRingReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneStateRing(Int32 ringMode, Int32 ringVolume, Int32 ringType)
        {
            // The three ring values are forwarded in one call and not interpreted here.
            this.TellaViaExpandOnPhoneStateRingReceived(ringMode, ringVolume, ringType);
        }

        public event DelegateTellaViaExpandOnFtpEvent TellaViaExpandOnFtpEventReceived;
        [OneWay()]
        public void TellaViaExpandOnFtpEvent(Int32 ftpStatus)
        {
            // ftpStatus is passed straight through; nothing here keeps the last status, so a late
            // subscriber misses earlier ones.
            this.TellaViaExpandOnFtpEventReceived(ftpStatus);
        }

        public event DelegateTellaViaExpandOnCallingPartyList TellaViaExpandOnCallingPartyListReceived;
        [OneWay()]
        public void TellaViaExpandOnCallingPartyList(Int32 otherParties, object termKind, object nickName, object partyNumber, object name, object jpnSyllabary)
        {
            // The five object values are forwarded uncast and unchecked against otherParties, so
            // handlers must cast them to whatever the caller marshalled. Any value passed for them
            // must be serializable or marshal-by-reference for the remoting call to succeed.
            this.TellaViaExpandOnCallingPartyListReceived(otherParties, termKind, nickName, partyNumber, name, jpnSyllabary);
        }

        public event DelegateTellaViaExpandOnTermInfoList TellaViaExpandOnTermInfoListReceived;
        [OneWay()]
        public void TellaViaExpandOnTermInfoList(string nickName, Int32 loginTerminals, object extensionNumber, object termKind, object ipAddress, object videoSignalingPortNumber, object myIpAddress, object myVideoSignalingPortNumber)
        {
            // Only nickName and loginTerminals are typed; the six object values pass through as
            // received and need casting by the handler.
            this.TellaViaExpandOnTermInfoListReceived(nickName, loginTerminals, extensionNumber, termKind, ipAddress, videoSignalingPortNumber, myIpAddress, myVideoSignalingPortNumber);
        }

        public event DelegateTellaViaExpandOnTermInfo TellaViaExpandOnTermInfoReceived;
        [OneWay()]
        public void TellaViaExpandOnTermInfo(string extensionNumber, Int32 termKind, string ipAddress, Int32 videoSignalingPortNumber, string myIpAddress, Int32 myVideoSignalingPortNumber)
        {
            // Carries typed values for a single terminal, where the list event above carries
            // untyped values.
            this.TellaViaExpandOnTermInfoReceived(extensionNumber, termKind, ipAddress, videoSignalingPortNumber, myIpAddress, myVideoSignalingPortNumber);
        }

        public event DelegateTellaViaExpandOnMessageWaiting TellaViaExpandOnMessageWaitingReceived;
        [OneWay()]
        public void TellaViaExpandOnMessageWaiting()
        {
            // This event has no arguments; handlers that need the waiting count must get it some
            // other way.
            this.TellaViaExpandOnMessageWaitingReceived();
        }

        /// <summary>
        /// Each Result method passes a requestId and a result code. Nothing here records
        /// outstanding requests, so subscribers must match a result to its request and handle a
        /// result that never arrives.
        /// </summary>
        public event DelegateTellaViaExpandOnPhoneButtonControlResult TellaViaExpandOnPhoneButtonControlResultReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneButtonControlResult(Int32 requestId, Int32 result)
        {
            this.TellaViaExpandOnPhoneButtonControlResultReceived(requestId, result);
        }

        public event DelegateTellaViaExpandOnPhoneSetDisplayResult TellaViaExpandOnPhoneSetDisplayResultReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneSetDisplayResult(Int32 requestId, Int32 result)
        {
            // Each request kind has its own event, so a subscriber sees only the results for the
            // kinds it attached to. A result whose event has no handler makes this method throw.
            this.TellaViaExpandOnPhoneSetDisplayResultReceived(requestId, result);
        }

        public event DelegateTellaViaExpandOnPhoneSetButtonInfoResult TellaViaExpandOnPhoneSetButtonInfoResultReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneSetButtonInfoResult(Int32 requestId, Int32 result)
        {
            this.TellaViaExpandOnPhoneSetButtonInfoResultReceived(requestId, result);
        }

        public event DelegateTellaViaExpandOnPhoneSetHookSwitchResult TellaViaExpandOnPhoneSetHookSwitchResultReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneSetHookSwitchResult(Int32 requestId, Int32 result)
        {
            this.TellaViaExpandOnPhoneSetHookSwitchResultReceived(requestId, result);
        }

        public event DelegateTellaViaExpandOnPhoneSetLampResult TellaViaExpandOnPhoneSetLampResultReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneSetLampResult(Int32 requestId, Int32 result)
        {
            this.TellaViaExpandOnPhoneSetLampResultReceived(requestId, result);
        }

        public event DelegateTellaViaExpandOnPhoneSetRingResult TellaViaExpandOnPhoneSetRingResultReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneSetRingResult(Int32 requestId, Int32 result)
        {
            this.TellaViaExpandOnPhoneSetRingResultReceived(requestId, result);
        }

        public event DelegateTellaViaExpandOnPhoneSetVolumeResult TellaViaExpandOnPhoneSetVolumeResultReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneSetVolumeResult(Int32 requestId, Int32 result)
        {
            this.TellaViaExpandOnPhoneSetVolumeResultReceived(requestId, result);
        }

        public event DelegateTellaViaExpandOnPhoneSetStatusMessagesResult TellaViaExpandOnPhoneSetStatusMessagesResultReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneSetStatusMessagesResult(Int32 requestId, Int32 result)
        {
            this.TellaViaExpandOnPhoneSetStatusMessagesResultReceived(requestId, result);
        }

        public event DelegateTellaViaExpandOnPhoneDisplayControlResult TellaViaExpandOnPhoneDisplayControlResultReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneDisplayControlResult(Int32 requestId, Int32 result)
        {
            this.TellaViaExpandOnPhoneDisplayControlResultReceived(requestId, result);
        }

        public event DelegateTellaViaExpandOnPhoneLampControlResult TellaViaExpandOnPhoneLampControlResultReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneLampControlResult(Int32 requestId, Int32 result)
        {
            this.TellaViaExpandOnPhoneLampControlResultReceived(requestId, result);
        }

        public event DelegateTellaViaExpandOnRtpEncryptionStatus TellaViaExpandOnRtpEncryptionStatusReceived;
        [OneWay()]
        public void TellaViaExpandOnRtpEncryptionStatus(Int32 status)
        {
            // status is forwarded unchanged, and this class keeps no record of the current
            // encryption state.
            this.TellaViaExpandOnRtpEncryptionStatusReceived(status);
        }

        public event DelegateTellaViaExpandOnResetTerminalResult TellaViaExpandOnResetTerminalResultReceived;
        [OneWay()]
        public void TellaViaExpandOnResetTerminalResult(Int32 requestId, int result)
        {
            // int and Int32 are the same type, so this signature matches the other Result methods.
            this.TellaViaExpandOnResetTerminalResultReceived(requestId, result);
        }

        public event DelegateTellaViaExpandOnSystemDateTime TellaViaExpandOnSystemDateTimeReceived;
        [OneWay()]
        public void TellaViaExpandOnSystemDateTime(string year, string month, string day, string week, string hour, string min, string sec)
        {
            // The date and time parts arrive as seven separate strings. Nothing here parses or
            // combines them, so the handler must build a DateTime and deal with empty or malformed
            // parts.
            this.TellaViaExpandOnSystemDateTimeReceived(year, month, day, week, hour, min, sec);
        }

        public event DelegateTellaViaExpandOnShortcutIconUpdate TellaViaExpandOnShortcutIconUpdateReceived;
        [OneWay()]
        public void TellaViaExpandOnShortcutIconUpdate(Int32 iconType, Int32 iconIndicate)
        {
            // iconType and iconIndicate are forwarded as a pair so the handler can tell which icon
            // the indication belongs to.
            this.TellaViaExpandOnShortcutIconUpdateReceived(iconType, iconIndicate);
        }

        public event DelegateTellaViaExpandOnPhoneStateOffhookRequest TellaViaExpandOnPhoneStateOffhookRequestReceived;
        [OneWay()]
        public void TellaViaExpandOnPhoneStateOffhookRequest()
        {
            // Like the other argument-less events, only the fact of the call reaches subscribers.
            this.TellaViaExpandOnPhoneStateOffhookRequestReceived();
        }

        public event DelegateCygUsbDevCtrlOnDeviceEvent CygUsbDevCtrlOnDeviceEventReceived;
        [OneWay()]
        public void CygUsbDevCtrlOnDeviceEvent(Int32 eventId)
        {
            // This device event follows the same pass-through pattern as the rest: eventId reaches
            // subscribers without interpretation.
            this.CygUsbDevCtrlOnDeviceEventReceived(eventId);
        }

        public event DelegateTellaViaExpSystemVmOnFinishPlayingVmMessage TellaViaExpSystemVmOnFinishPlayingVmMessageReceived;
        [OneWay()]
        public void TellaViaExpSystemVmOnFinishPlayingVmMessage()
        {
            // Signals only completion; which message finished is not passed along, so the handler
            // must already know what it started.
            this.TellaViaExpSystemVmOnFinishPlayingVmMessageReceived();
        }

        public event DelegateTellaViaExpSystemVmOnFinishRecordingVm TellaViaExpSystemVmOnFinishRecordingVmReceived;
        [OneWay()]
        public void TellaViaExpSystemVmOnFinishRecordingVm(Int32 state, string boxNo, Int32 messageNo, string dateTime, string information)
        {
            // dateTime is a string rather than a DateTime, so its format depends entirely on the
            // sender.
            this.TellaViaExpSystemVmOnFinishRecordingVmReceived(state, boxNo, messageNo, dateTime, information);
        }

        public event DelegateTellaViaExpSystemVmOnVmMessageInfo TellaViaExpSystemVmOnVmMessageInfoReceived;
        [OneWay()]
        public void TellaViaExpSystemVmOnVmMessageInfo(Int32 count, object messageNos, object dateTimes, object informations, object callerName1, object callerNumber1, object length1, object dateTimes2, object callerName2, object callerNumber2, object length2)
        {
            // Nothing here relates count to the ten object values, which are forwarded uncast. A
            // handler that reads them using count must first check that they actually hold that
            // much data.
            this.TellaViaExpSystemVmOnVmMessageInfoReceived(count, messageNos, dateTimes, informations, callerName1, callerNumber1, length1, dateTimes2, callerName2, callerNumber2, length2);
        }

        public event DelegateTellaViaExpSystemVmOnVmBoxInfo TellaViaExpSystemVmOnVmBoxInfoReceived;
        [OneWay()]
        public void TellaViaExpSystemVmOnVmBoxInfo(Int32 count, object boxNos, object informations)
        {
            // count, boxNos and informations follow the same rule: they are forwarded without
            // checking that they agree with one another.
            this.TellaViaExpSystemVmOnVmBoxInfoReceived(count, boxNos, informations);
        }

        public event DelegateTellaViaExpSystemVmOnResult TellaViaExpSystemVmOnResultReceived;
        [OneWay()]
        public void TellaViaExpSystemVmOnResult(Int32 requestId, Int32 result)
        {
            // This is the result channel for the ExpSystemVm requests. requestId correlation is
            // again left to subscribers.
            this.TellaViaExpSystemVmOnResultReceived(requestId, result);
        }

        public event DelegateTellaViaExpSystemVmOnVmHazard TellaViaExpSystemVmOnVmHazardReceived;
        [OneWay()]
        public void TellaViaExpSystemVmOnVmHazard()
        {
            // There is no payload; subscribers must decide how to react without any detail from
            // this call.
            this.TellaViaExpSystemVmOnVmHazardReceived();
        }

        public event DelegateTellaViaExpSystemVmOnVmBoxCounts TellaViaExpSystemVmOnVmBoxCountsReceived;
        [OneWay()]
        public void TellaViaExpSystemVmOnVmBoxCounts(Int32 count)
        {
            this.TellaViaExpSystemVmOnVmBoxCountsReceived(count);
        }

        public event DelegateTellaViaExpSystemVmOnVmMessageCounts TellaViaExpSystemVmOnVmMessageCountsReceived;
        [OneWay()]
        public void TellaViaExpSystemVmOnVmMessageCounts(Int32 count, Int32 archive, Int32 ogmbitmask, Int32 status, Int32 selectGreetingNo)
        {
            // ogmbitmask is passed as a plain Int32. Any bit decoding happens in the handler, not
            // here.
            this.TellaViaExpSystemVmOnVmMessageCountsReceived(count, archive, ogmbitmask, status, selectGreetingNo);
        }

        public event DelegateTellaViaExpSystemVmOnDeleteVmMessage TellaViaExpSystemVmOnDeleteVmMessageReceived;
        [OneWay()]
        public void TellaViaExpSystemVmOnDeleteVmMessage(string boxNo, Int32 messageNo, string dateTime)
        {
            // boxNo and dateTime are strings forwarded unchanged with messageNo, so the handler
            // must locate the deleted entry from these three values itself.
            this.TellaViaExpSystemVmOnDeleteVmMessageReceived(boxNo, messageNo, dateTime);
        }
    }
}
