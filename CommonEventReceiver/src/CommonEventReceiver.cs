/*
 * Receives event notifications from several sources and relays each one to a matching static
 * callback on Module1. The sources are telephony, voicemail, ACD, recording, collaboration, video,
 * presence, license and data conferencing. Each handler makes exactly one call and passes its
 * arguments unchanged, in the order received. The class holds no fields, so it keeps no state and
 * imposes no call order; any tracking or ordering lives in the callbacks. Most callbacks are named
 * Callback plus the handler name. The CygVideo and CygLicense handlers break that pattern: they
 * lack a source prefix, and their two license overload pairs route to different callback families
 * by argument count.
 */
using Remoting;

/// <summary>
/// Only public instance methods are defined here, with no constructor or fields. Any instance
/// therefore behaves like any other, and creating several instances does not change where events
/// end up.
/// </summary>
class CommonEventReceiver
{
        // TellaViaBasic ***********************************************************

    public void TellaViaBasicOnLoginCompleteBySoftPhone(string extensionNumber)
    {
        // The SoftPhone and Cti login completions stay separate all the way to Module1. A change
        // to one callback therefore does not affect the other login path.
        Module1.CallbackTellaViaBasicOnLoginCompleteBySoftPhone(extensionNumber);
    }

    public void TellaViaBasicOnLoginCompleteByCti(string extensionNumber)
    {
        // extensionNumber is forwarded as the string it arrived as, with no trimming or null
        // check. An empty or null value reaches the callback as is.
        Module1.CallbackTellaViaBasicOnLoginCompleteByCti(extensionNumber);
    }

    public void TellaViaBasicOnLoginErrorBySoftphone(int errorCode)
    {
        // The error handler spells Softphone with a lowercase p, unlike the SoftPhone completion
        // handler above. C# names are case-sensitive, so callers and the Module1 method must match
        // this exact casing.
        Module1.CallbackTellaViaBasicOnLoginErrorBySoftphone(errorCode);
    }

    public void TellaViaBasicOnLoginErrorByCti(int errorCode)
    {
        // errorCode is not mapped or validated here. Interpreting the code is left entirely to the
        // callback.
        Module1.CallbackTellaViaBasicOnLoginErrorByCti(errorCode);
    }

    public void TellaViaBasicOnLoginOverride()
    {
        // This event has no arguments, so the callback learns only that it fired.
        Module1.CallbackTellaViaBasicOnLoginOverride();
    }

    public void TellaViaBasicOnCallStateIdle(int keyNumber, int callKind)
    {
        // Every TellaViaBasicOnCallState... handler forwards keyNumber and callKind in that order.
        // Only the Offering state adds a third argument.
        Module1.CallbackTellaViaBasicOnCallStateIdle(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallStateDialTone(int keyNumber, int callKind)
    {
        // Each call state has its own handler and callback instead of one method with a state
        // argument. Adding a state therefore means adding a method here and a matching Module1
        // method with the same name plus the Callback prefix.
        Module1.CallbackTellaViaBasicOnCallStateDialTone(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallStateDialing(int keyNumber, int callKind)
    {
        Module1.CallbackTellaViaBasicOnCallStateDialing(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallStateRingBack(int keyNumber, int callKind)
    {
        Module1.CallbackTellaViaBasicOnCallStateRingBack(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallStateBusy(int keyNumber, int callKind)
    {
        Module1.CallbackTellaViaBasicOnCallStateBusy(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallStateConnected(int keyNumber, int callKind)
    {
        Module1.CallbackTellaViaBasicOnCallStateConnected(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallStateProceeding(int keyNumber, int callKind)
    {
        Module1.CallbackTellaViaBasicOnCallStateProceeding(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallStateOnHold(int keyNumber, int callKind)
    {
        Module1.CallbackTellaViaBasicOnCallStateOnHold(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallStateOnHoldPendingTransfer(int keyNumber, int callKind)
    {
        Module1.CallbackTellaViaBasicOnCallStateOnHoldPendingTransfer(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallStateUnknown(int keyNumber, int callKind)
    {
        Module1.CallbackTellaViaBasicOnCallStateUnknown(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallStateOffering(int keyNumber, int callKind, int callFeature)
    {
        // All three arguments are ints. Swapping callFeature with keyNumber or callKind would
        // still compile, so keep this order aligned with the callback.
        Module1.CallbackTellaViaBasicOnCallStateOffering(keyNumber, callKind, callFeature);
    }

    public void TellaViaBasicOnCallStateConferenced(int keyNumber, int callKind)
    {
        Module1.CallbackTellaViaBasicOnCallStateConferenced(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallStateOnHoldPendConf(int keyNumber, int callKind)
    {
        Module1.CallbackTellaViaBasicOnCallStateOnHoldPendConf(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallStateDisconnected(int keyNumber, int callKind)
    {
        Module1.CallbackTellaViaBasicOnCallStateDisconnected(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallStateSpecialInfo(int keyNumber, int callKind)
    {
        Module1.CallbackTellaViaBasicOnCallStateSpecialInfo(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallInfoStateBearerMode(int keyNumber, int callKind)
    {
        // The CallInfoState handlers share the (keyNumber, callKind) shape of the call state
        // handlers but go to separate CallInfoState callbacks. No caller id text or other payload
        // travels with them.
        Module1.CallbackTellaViaBasicOnCallInfoStateBearerMode(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallInfoStateCallerId(int keyNumber, int callKind)
    {
        Module1.CallbackTellaViaBasicOnCallInfoStateCallerId(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallInfoStateCalledId(int keyNumber, int callKind)
    {
        Module1.CallbackTellaViaBasicOnCallInfoStateCalledId(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallInfoStateRedirectingId(int keyNumber, int callKind)
    {
        Module1.CallbackTellaViaBasicOnCallInfoStateRedirectingId(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallInfoStateConnectedId(int keyNumber, int callKind)
    {
        Module1.CallbackTellaViaBasicOnCallInfoStateConnectedId(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallInfoStateOrigin(int keyNumber, int callKind)
    {
        Module1.CallbackTellaViaBasicOnCallInfoStateOrigin(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallInfoStateReason(int keyNumber, int callKind)
    {
        Module1.CallbackTellaViaBasicOnCallInfoStateReason(keyNumber, callKind);
    }

    public void TellaViaBasicOnCallInfoStateTrunk(int keyNumber, int callKind)
    {
        Module1.CallbackTellaViaBasicOnCallInfoStateTrunk(keyNumber, callKind);
    }

    public void TellaViaBasicOnPhoneShowDisplay(string dispChar, string detailStatus, int timeDisp, int doubleTargetArea, int cursorFlashLine, int cursorFlashFigure)
    {
        // Two strings are followed by four ints. A reorder among timeDisp, doubleTargetArea,
        // cursorFlashLine and cursorFlashFigure would compile silently, so the order must match
        // the callback's parameter list.
        Module1.CallbackTellaViaBasicOnPhoneShowDisplay(dispChar, detailStatus, timeDisp, doubleTargetArea, cursorFlashLine, cursorFlashFigure);
    }

    public void TellaViaBasicOnPhoneClearDisplay()
    {
        // This event has no payload, so the callback gets no indication of which display area to
        // clear.
        Module1.CallbackTellaViaBasicOnPhoneClearDisplay();
    }

    public void TellaViaBasicOnPhoneStatusKeyLamp(object keyKind, object keyNumber, object keyLampStatus, object keyLampColor)
    {
        // Unlike most handlers, all four arguments here are object, not int. They are forwarded
        // without casting, so the callback has to handle the runtime type.
        // TellaViaExpandOnPhoneStateLamp takes typed ints for a similar event.
        Module1.CallbackTellaViaBasicOnPhoneStatusKeyLamp(keyKind, keyNumber, keyLampStatus, keyLampColor);
    }

    public void TellaViaBasicOnPhoneStatusLamp(int lampStatus, int lampColor)
    {
        // This takes only a status and a color, with no key number, unlike the key lamp handler
        // above.
        Module1.CallbackTellaViaBasicOnPhoneStatusLamp(lampStatus, lampColor);
    }

    public void TellaViaBasicOnPhoneShowTalkTime(int dispMode, int dispTime, string hour, string min, string sec, int countSet, int row, int column)
    {
        // hour, min and sec arrive as strings, while dispMode, dispTime, countSet, row and column
        // are ints. TellaViaBasicOnPhoneDateTime passes its time parts as ints instead.
        Module1.CallbackTellaViaBasicOnPhoneShowTalkTime(dispMode, dispTime, hour, min, sec, countSet, row, column);
    }

    public void TellaViaBasicOnPhoneDateTime(int timeKind, int year, int month, int day, int hour, int min, int sec, int week)
    {
        // All fields are ints, with timeKind first and week last. TellaViaExpandOnSystemDateTime
        // uses strings and places week before hour, so don't copy argument order between the two.
        Module1.CallbackTellaViaBasicOnPhoneDateTime(timeKind, year, month, day, hour, min, sec, week);
    }

    public void TellaViaBasicOnTimeFormat(int dispLine)
    {
        // dispLine is a single int passed straight through.
        Module1.CallbackTellaViaBasicOnTimeFormat(dispLine);
    }

    public void TellaViaBasicOnLogout(int reason)
    {
        // reason is passed as a bare int, with no mapping to a logout cause here.
        Module1.CallbackTellaViaBasicOnLogout(reason);
    }

    public void TellaViaBasicOnMakeCallResult(int requestId, int result, int keyNumber)
    {
        // Every Result handler leads with requestId and then result. The optional third argument
        // varies: keyNumber for most, holdType for hold and parkNumber for park. The result values
        // are never checked here.
        Module1.CallbackTellaViaBasicOnMakeCallResult(requestId, result, keyNumber);
    }

    public void TellaViaBasicOnDialResult(int requestId, int result, int keyNumber)
    {
        Module1.CallbackTellaViaBasicOnDialResult(requestId, result, keyNumber);
    }

    public void TellaViaBasicOnHoldResult(int requestId, int result, int holdType)
    {
        // The third argument here is holdType, not keyNumber, even though the surrounding result
        // handlers use keyNumber in that position.
        Module1.CallbackTellaViaBasicOnHoldResult(requestId, result, holdType);
    }

    public void TellaViaBasicOnAnswerResult(int requestId, int result, int keyNumber)
    {
        Module1.CallbackTellaViaBasicOnAnswerResult(requestId, result, keyNumber);
    }

    public void TellaViaBasicOnPrepareAddToConferenceResult(int requestId, int result, int keyNumber)
    {
        Module1.CallbackTellaViaBasicOnPrepareAddToConferenceResult(requestId, result, keyNumber);
    }

    public void TellaViaBasicOnSetupConferenceResult(int requestId, int result, int keyNumber)
    {
        Module1.CallbackTellaViaBasicOnSetupConferenceResult(requestId, result, keyNumber);
    }

    public void TellaViaBasicOnForwardResult(int requestId, int result, object forwardMode, object setMode, object destNumber, int numRingsNoAnswer)
    {
        // forwardMode, setMode and destNumber are objects sitting between int arguments. They are
        // forwarded without any cast, so the callback must handle whatever runtime type arrives.
        Module1.CallbackTellaViaBasicOnForwardResult(requestId, result, forwardMode, setMode, destNumber, numRingsNoAnswer);
    }

    public void TellaViaBasicOnParkResult(int requestId, int result, int parkNumber)
    {
        // The park result returns parkNumber in the slot where the unpark and pickup results
        // return keyNumber.
        Module1.CallbackTellaViaBasicOnParkResult(requestId, result, parkNumber);
    }

    public void TellaViaBasicOnUnparkResult(int requestId, int result, int keyNumber)
    {
        Module1.CallbackTellaViaBasicOnUnparkResult(requestId, result, keyNumber);
    }

    public void TellaViaBasicOnPickupResult(int requestId, int result, int keyNumber)
    {
        Module1.CallbackTellaViaBasicOnPickupResult(requestId, result, keyNumber);
    }

    public void TellaViaBasicOnDropResult(int requestId, int result)
    {
        // From here through BreakInResult, each result handler carries only requestId and result.
        // Nothing else arrives that would tell the callback which line the outcome refers to.
        Module1.CallbackTellaViaBasicOnDropResult(requestId, result);
    }

    public void TellaViaBasicOnUnholdResult(int requestId, int result)
    {
        Module1.CallbackTellaViaBasicOnUnholdResult(requestId, result);
    }

    public void TellaViaBasicOnSetupTransferResult(int requestId, int result)
    {
        Module1.CallbackTellaViaBasicOnSetupTransferResult(requestId, result);
    }

    public void TellaViaBasicOnCompleteTransferResult(int requestId, int result)
    {
        Module1.CallbackTellaViaBasicOnCompleteTransferResult(requestId, result);
    }

    public void TellaViaBasicOnBlindTransferResult(int requestId, int result)
    {
        Module1.CallbackTellaViaBasicOnBlindTransferResult(requestId, result);
    }

    public void TellaViaBasicOnRedirectResult(int requestId, int result)
    {
        Module1.CallbackTellaViaBasicOnRedirectResult(requestId, result);
    }

    public void TellaViaBasicOnSwapHoldResult(int requestId, int result)
    {
        Module1.CallbackTellaViaBasicOnSwapHoldResult(requestId, result);
    }

    public void TellaViaBasicOnAddToConferenceResult(int requestId, int result)
    {
        Module1.CallbackTellaViaBasicOnAddToConferenceResult(requestId, result);
    }

    public void TellaViaBasicOnSecureCallResult(int requestId, int result)
    {
        Module1.CallbackTellaViaBasicOnSecureCallResult(requestId, result);
    }

    public void TellaViaBasicOnCompleteCallResult(int requestId, int result)
    {
        Module1.CallbackTellaViaBasicOnCompleteCallResult(requestId, result);
    }

    public void TellaViaBasicOnUncompleteCallResult(int requestId, int result)
    {
        Module1.CallbackTellaViaBasicOnUncompleteCallResult(requestId, result);
    }

    public void TellaViaBasicOnBreakInResult(int requestId, int result)
    {
        // This is the last of the two-argument result handlers in the TellaViaBasic section.
        Module1.CallbackTellaViaBasicOnBreakInResult(requestId, result);
    }

    // ExtendCygnusTAPILibrary ***********************************************************

    public void TellaViaBasicOnCallInfoStateRedirectionId(int keyNumber, int callKind)
    {
        // Note the spelling RedirectionId here, alongside RedirectingId in the TellaViaBasic
        // section. They are separate events with separate callbacks.
        Module1.CallbackTellaViaBasicOnCallInfoStateRedirectionId(keyNumber, callKind);
    }

    public void TellaViaBasicOnPhoneStatusKeyIcon(int keyKind, int keyNumber, int iconNumber, int dispFigure, int keyIconStatus, int keyIconColor)
    {
        // All six arguments are ints, unlike TellaViaBasicOnPhoneStatusKeyLamp, whose arguments are
        // objects.
        Module1.CallbackTellaViaBasicOnPhoneStatusKeyIcon(keyKind, keyNumber, iconNumber, dispFigure, keyIconStatus, keyIconColor);
    }

    public void TellaViaBasicOnPhoneStatusKeyDisplay(int keyKind, int keyNumber, string keyDispChar, string keyDetailStatus)
    {
        // Two ints select the key, and two strings follow. The strings are named like the dispChar
        // and detailStatus pair of TellaViaBasicOnPhoneShowDisplay.
        Module1.CallbackTellaViaBasicOnPhoneStatusKeyDisplay(keyKind, keyNumber, keyDispChar, keyDetailStatus);
    }

    public void TellaViaBasicOnDisplayPageDesiless(int pageNumber)
    {
        // pageNumber is the only argument, and the callback name keeps the spelling Desiless
        // exactly.
        Module1.CallbackTellaViaBasicOnDisplayPageDesiless(pageNumber);
    }
    /// <summary>
    /// This handler takes no arguments and relays only the fact that the event fired.
    /// </summary>
    public void TellaViaBasicOnForwardInfo()
    {
        Module1.CallbackTellaViaBasicOnForwardInfo();
    }

    public void TellaViaBasicOnIncomingCall(int state, int origin, int trunkNo, string callerId)
    {
        // Three ints come first and the string callerId comes last. A null or empty callerId is
        // forwarded unchanged.
        Module1.CallbackTellaViaBasicOnIncomingCall(state, origin, trunkNo, callerId);
    }

    // TellaViaExpand ***********************************************************
    public void TellaViaExpandOnPhoneStateDisplay(string data)
    {
        // The whole display payload arrives as one string. Any parsing of it happens in the
        // callback.
        Module1.CallbackTellaViaExpandOnPhoneStateDisplay(data);
    }

    public void TellaViaExpandOnPhoneStateConnected()
    {
        // This handler and the next differ only in event, not shape. Note the capital C in
        // DisConnected, which the matching callback name must repeat.
        Module1.CallbackTellaViaExpandOnPhoneStateConnected();
    }

    public void TellaViaExpandOnPhoneStateDisConnected()
    {
        Module1.CallbackTellaViaExpandOnPhoneStateDisConnected();
    }

    public void TellaViaExpandOnPhoneButtonInfo(int keyNumber, string functionNumber, string exData)
    {
        // functionNumber is a string here even though keyNumber is an int. The callback must
        // accept that mix in this order.
        Module1.CallbackTellaViaExpandOnPhoneButtonInfo(keyNumber, functionNumber, exData);
    }

    public void TellaViaExpandOnPhoneButtonState(int keyNumber, int buttonState)
    {
        // keyNumber and buttonState are both ints, so their order must match the callback exactly.
        Module1.CallbackTellaViaExpandOnPhoneButtonState(keyNumber, buttonState);
    }

    public void TellaViaExpandOnPhoneStateHandsetHookSwitch(int hookSwitchMode)
    {
        // Handset, headset and speaker each have a hook switch handler and a volume handler. Every
        // one of them takes a single int and goes to its own callback.
        Module1.CallbackTellaViaExpandOnPhoneStateHandsetHookSwitch(hookSwitchMode);
    }

    public void TellaViaExpandOnPhoneStateHandsetVolume(int volume)
    {
        Module1.CallbackTellaViaExpandOnPhoneStateHandsetVolume(volume);
    }

    public void TellaViaExpandOnPhoneStateHeadsetHookSwitch(int hookSwitchMode)
    {
        Module1.CallbackTellaViaExpandOnPhoneStateHeadsetHookSwitch(hookSwitchMode);
    }

    public void TellaViaExpandOnPhoneStateHeadsetVolume(int volume)
    {
        Module1.CallbackTellaViaExpandOnPhoneStateHeadsetVolume(volume);
    }

    public void TellaViaExpandOnPhoneStateSpeakerHookSwitch(int hookSwitchMode)
    {
        Module1.CallbackTellaViaExpandOnPhoneStateSpeakerHookSwitch(hookSwitchMode);
    }

    public void TellaViaExpandOnPhoneStateSpeakerVolume(int volume)
    {
        Module1.CallbackTellaViaExpandOnPhoneStateSpeakerVolume(volume);
    }

    public void TellaViaExpandOnPhoneStateLamp(int keyNumber, int lightPattern, int color)
    {
        // This takes keyNumber first, then lightPattern and color, all typed ints. That contrasts
        // with the object-typed key lamp handler in the TellaViaBasic section.
        Module1.CallbackTellaViaExpandOnPhoneStateLamp(keyNumber, lightPattern, color);
    }

    public void TellaViaExpandOnPhoneStateRing(int ringMode, int ringVolume, int ringType)
    {
        // ringMode, ringVolume and ringType are all ints, so a reorder would compile without
        // complaint.
        Module1.CallbackTellaViaExpandOnPhoneStateRing(ringMode, ringVolume, ringType);
    }

    public void TellaViaExpandOnFtpEvent(int ftpStatus)
    {
        // The FTP status arrives as a single int with no request id.
        Module1.CallbackTellaViaExpandOnFtpEvent(ftpStatus);
    }

    public void TellaViaExpandOnCallingPartyList(int otherParties, object termKind, object nickName, object partyNumber, object name, object jpnSyllabary)
    {
        // otherParties is an int, and the remaining five arguments are objects passed without
        // casting. The callback must convert them and handle null.
        Module1.CallbackTellaViaExpandOnCallingPartyList(otherParties, termKind, nickName, partyNumber, name, jpnSyllabary);
    }

    public void TellaViaExpandOnTermInfoList(string nickName, int loginTerminals, object extensionNumber, object termKind, object ipAddress, object videoSignalingPortNumber, object myIpAddress, object myVideoSignalingPortNumber)
    {
        // nickName is a string and loginTerminals is an int. The six following values are objects
        // and are forwarded untyped in this exact order.
        Module1.CallbackTellaViaExpandOnTermInfoList(nickName, loginTerminals, extensionNumber, termKind, ipAddress, videoSignalingPortNumber, myIpAddress, myVideoSignalingPortNumber);
    }

    public void TellaViaExpandOnTermInfo(string extensionNumber, int termKind, string ipAddress, int videoSignalingPortNumber, string myIpAddress, int myVideoSignalingPortNumber)
    {
        // This is the single-terminal, typed counterpart of TellaViaExpandOnTermInfoList. It has no
        // nickName, and termKind and the port numbers are ints here rather than objects.
        Module1.CallbackTellaViaExpandOnTermInfo(extensionNumber, termKind, ipAddress, videoSignalingPortNumber, myIpAddress, myVideoSignalingPortNumber);
    }

    public void TellaViaExpandOnMessageWaiting()
    {
        // Message waiting carries no payload, such as a count or box number, to the callback.
        Module1.CallbackTellaViaExpandOnMessageWaiting();
    }

    public void TellaViaExpandOnPhoneButtonControlResult(int requestId, int result)
    {
        // These Expand result handlers all share the (requestId, result) shape. Each one routes to
        // a separately named callback, so the name alone tells the callback which request kind
        // finished.
        Module1.CallbackTellaViaExpandOnPhoneButtonControlResult(requestId, result);
    }

    public void TellaViaExpandOnPhoneSetDisplayResult(int requestId, int result)
    {
        Module1.CallbackTellaViaExpandOnPhoneSetDisplayResult(requestId, result);
    }

    public void TellaViaExpandOnPhoneSetButtonInfoResult(int requestId, int result)
    {
        Module1.CallbackTellaViaExpandOnPhoneSetButtonInfoResult(requestId, result);
    }

    public void TellaViaExpandOnPhoneSetHookSwitchResult(int requestId, int result)
    {
        Module1.CallbackTellaViaExpandOnPhoneSetHookSwitchResult(requestId, result);
    }

    public void TellaViaExpandOnPhoneSetLampResult(int requestId, int result)
    {
        Module1.CallbackTellaViaExpandOnPhoneSetLampResult(requestId, result);
    }

    public void TellaViaExpandOnPhoneSetRingResult(int requestId, int result)
    {
        Module1.CallbackTellaViaExpandOnPhoneSetRingResult(requestId, result);
    }

    public void TellaViaExpandOnPhoneSetVolumeResult(int requestId, int result)
    {
        Module1.CallbackTellaViaExpandOnPhoneSetVolumeResult(requestId, result);
    }

    public void TellaViaExpandOnPhoneSetStatusMessagesResult(int requestId, int result)
    {
        Module1.CallbackTellaViaExpandOnPhoneSetStatusMessagesResult(requestId, result);
    }

    public void TellaViaExpandOnPhoneDisplayControlResult(int requestId, int result)
    {
        Module1.CallbackTellaViaExpandOnPhoneDisplayControlResult(requestId, result);
    }

    public void TellaViaExpandOnPhoneLampControlResult(int requestId, int result)
    {
        Module1.CallbackTellaViaExpandOnPhoneLampControlResult(requestId, result);
    }

    public void TellaViaExpandOnRtpEncryptionStatus(int status)
    {
        // This is a status event with a single int and no requestId, even though it sits among
        // result handlers.
        Module1.CallbackTellaViaExpandOnRtpEncryptionStatus(status);
    }

    public void TellaViaExpandOnResetTerminalResult(int requestId, int result)
    {
        // The reset result uses the same (requestId, result) shape as the other Expand results.
        Module1.CallbackTellaViaExpandOnResetTerminalResult(requestId, result);
    }
    public void TellaViaExpandOnSystemDateTime(string year, string month, string day, string week, string hour, string min, string sec)
    {
        // Arguments arrive as strings in the order year, month, day, week, hour, min, sec, and the
        // week comes before the hour. That differs from TellaViaBasicOnPhoneDateTime, which takes
        // ints and puts week last. Passing these in that method's order would put the weekday
        // where the callback expects the hour.
        Module1.CallbackTellaViaExpandOnSystemDateTime(year, month, day, week, hour, min, sec);
    }

    public void TellaViaExpandOnShortcutIconUpdate(int iconType, int iconIndicate)
    {
        // iconType and iconIndicate are both ints, so keep their order aligned with the callback.
        Module1.CallbackTellaViaExpandOnShortcutIconUpdate(iconType, iconIndicate);
    }

    public void TellaViaExpandOnPhoneStateOffhookRequest()
    {
        // The offhook request carries no arguments.
        Module1.CallbackTellaViaExpandOnPhoneStateOffhookRequest();
    }



    // CygUsbDevCtrl ***********************************************************
    public void CygUsbDevCtrlOnDeviceEvent(int eventId)
    {
        // This is the only handler for the USB source. Every kind of device event shares it and
        // must be told apart by eventId in the callback.
        Module1.CallbackCygUsbDevCtrlOnDeviceEvent(eventId);
    }


    // TellaViaExpSystemVm ***********************************************************
    public void TellaViaExpSystemVmOnFinishPlayingVmMessage()
    {
        // Playback completion carries no payload, such as a box or message number.
        Module1.CallbackTellaViaExpSystemVmOnFinishPlayingVmMessage();
    }

    public void TellaViaExpSystemVmOnFinishRecordingVm(int state, string boxNo, int messageNo, string dateTime, string information)
    {
        // Box numbers are strings and message numbers are ints wherever a single one appears in
        // the voicemail section. dateTime and information are also strings.
        Module1.CallbackTellaViaExpSystemVmOnFinishRecordingVm(state, boxNo, messageNo, dateTime, information);
    }
    public void TellaViaExpSystemVmOnVmMessageInfo(int count
                                        , object messageNos
                                        , object dateTimes
                                        , object informations
                                        , object callerName1
                                        , object callerNumber1
                                        , object length1
                                        , object dateTimes2
                                        , object callerName2
                                        , object callerNumber2
                                        , object length2)
    {
        // count is an int, and the ten following arguments are objects forwarded positionally.
        // Their suffixes 1 and 2 and the dateTimes2 name must stay aligned with the callback,
        // because a swap between objects would compile.
        Module1.CallbackTellaViaExpSystemVmOnVmMessageInfo(count, messageNos, dateTimes, informations, callerName1, callerNumber1, length1, dateTimes2, callerName2, callerNumber2, length2);
    }
    public void TellaViaExpSystemVmOnVmBoxInfo(int count, object boxNos, object informations)
    {
        // count comes first, then boxNos and informations as objects with no casting or length
        // check.
        Module1.CallbackTellaViaExpSystemVmOnVmBoxInfo(count, boxNos, informations);
    }
    public void TellaViaExpSystemVmOnResult(int requestId, int result)
    {
        // The voicemail result handler uses the same (requestId, result) shape as the telephony
        // result handlers.
        Module1.CallbackTellaViaExpSystemVmOnResult(requestId, result);
    }
    public void TellaViaExpSystemVmOnVmHazard()
    {
        // The hazard event carries no detail, so the callback gets only the notification.
        Module1.CallbackTellaViaExpSystemVmOnVmHazard();
    }
    public void TellaViaExpSystemVmOnVmBoxCounts(int count)
    {
        // count is the single int argument here.
        Module1.CallbackTellaViaExpSystemVmOnVmBoxCounts(count);
    }
    public void TellaViaExpSystemVmOnVmMessageCounts(int count, int archive, int ogmbitmask, int status, int selectGreetingNo)
    {
        // All five arguments are ints, including ogmbitmask and selectGreetingNo. A reorder among
        // them would go unnoticed by the compiler.
        Module1.CallbackTellaViaExpSystemVmOnVmMessageCounts(count, archive, ogmbitmask, status, selectGreetingNo);
    }
    public void TellaViaExpSystemVmOnDeleteVmMessage(string boxNo, int messageNo, string dateTime)
    {
        Module1.CallbackTellaViaExpSystemVmOnDeleteVmMessage(boxNo, messageNo, dateTime);
    }
    public void TellaViaExpSystemVmOnDeleteVmMessageAll(string boxNo)
    {
        // Each All variant takes only boxNo, while its single-message partner also takes
        // messageNo. The delete, save and new events follow that pairing.
        Module1.CallbackTellaViaExpSystemVmOnDeleteVmMessageAll(boxNo);
    }
    public void TellaViaExpSystemVmOnSaveVmMessage(string boxNo, int messageNo)
    {
        Module1.CallbackTellaViaExpSystemVmOnSaveVmMessage(boxNo, messageNo);
    }
    public void TellaViaExpSystemVmOnSaveVmMessageAll(string boxNo)
    {
        Module1.CallbackTellaViaExpSystemVmOnSaveVmMessageAll(boxNo);
    }
    public void TellaViaExpSystemVmOnNewVmMessage(string boxNo, int messageNo)
    {
        Module1.CallbackTellaViaExpSystemVmOnNewVmMessage(boxNo, messageNo);
    }
    public void TellaViaExpSystemVmOnNewVmMessageAll(string boxNo)
    {
        Module1.CallbackTellaViaExpSystemVmOnNewVmMessageAll(boxNo);
    }
    public void TellaViaExpSystemVmOnVmBoxStatusChange(string boxNo)
    {
        // Only the box number is relayed, with no detail about which status changed.
        Module1.CallbackTellaViaExpSystemVmOnVmBoxStatusChange(boxNo);
    }
    public void TellaViaExpSystemVmOnSetActiveGreetingVm(string boxNo, int greetingNo)
    {
        // greetingNo is an int, while boxNo stays a string as elsewhere in this section.
        Module1.CallbackTellaViaExpSystemVmOnSetActiveGreetingVm(boxNo, greetingNo);
    }

    // TellaViaExpAcd ***********************************************************
    public void TellaViaExpAcdOnAgentStateLoggedOff(int acdGroup)
    {
        // Each ACD agent state has its own handler taking only acdGroup. The state is conveyed by
        // which callback runs.
        Module1.CallbackTellaViaExpAcdOnAgentStateLoggedOff(acdGroup);
    }
    public void TellaViaExpAcdOnAgentStateBusyAcd(int acdGroup)
    {
        Module1.CallbackTellaViaExpAcdOnAgentStateBusyAcd(acdGroup);
    }
    public void TellaViaExpAcdOnAgentStateReady(int acdGroup)
    {
        Module1.CallbackTellaViaExpAcdOnAgentStateReady(acdGroup);
    }
    public void TellaViaExpAcdOnAgentStateNotReady(int acdGroup)
    {
        Module1.CallbackTellaViaExpAcdOnAgentStateNotReady(acdGroup);
    }
    public void TellaViaExpAcdOnAgentStateUnknown(int acdGroup)
    {
        Module1.CallbackTellaViaExpAcdOnAgentStateUnknown(acdGroup);
    }
    public void TellaViaExpAcdOnAgentStateWorkingAfterCall(int acdGroup)
    {
        Module1.CallbackTellaViaExpAcdOnAgentStateWorkingAfterCall(acdGroup);
    }
    public void TellaViaExpAcdOnAcdEmergencyOffering(int acdGroup, int keyNumber, int callKind, string information)
    {
        // acdGroup leads, followed by keyNumber and callKind in the same order the telephony call
        // state handlers use, and then the information string.
        Module1.CallbackTellaViaExpAcdOnAcdEmergencyOffering(acdGroup, keyNumber, callKind, information);
    }
    public void TellaViaExpAcdOnResult(int requestId, int result)
    {
        // The ACD result uses the shared (requestId, result) shape.
        Module1.CallbackTellaViaExpAcdOnResult(requestId, result);
    }

    // CygRecord ***********************************************************
    public void CygRecordOnFileMakedEvent(int result, int recordingTrack, string fileName)
    {
        // result and recordingTrack are ints, and fileName is a string. The callback name keeps
        // the Maked spelling.
        Module1.CallbackCygRecordOnFileMakedEvent(result, recordingTrack, fileName);
    }

    public void CygRecordOnMessageEvent(int result)
    {
        // Only a result int is passed.
        Module1.CallbackCygRecordOnMessageEvent(result);
    }

    public void CygRecordOnLicenseActivateEvent(int result)
    {
        // The recording, collaboration and data conference license handlers each take a single
        // result int. Each one still routes to a callback specific to its source.
        Module1.CallbackCygRecordOnLicenseActivateEvent(result);
    }

    public void CygRecordOnLicenseDeActivateEvent(int result)
    {
        Module1.CallbackCygRecordOnLicenseDeActivateEvent(result);
    }


    // CygLcsCollabo ***********************************************************
    public void CygLcsCollaboOnSelectOfficeSmartTagInfo(string menuInfo)
    {
        // menuInfo is one string that is passed through unparsed.
        Module1.CallbackCygLcsCollaboOnSelectOfficeSmartTagInfo(menuInfo);
    }

    public void CygLcsCollaboOnLcsSigninStatusChange(int signinStatus)
    {
        // The sign-in status is a single int.
        Module1.CallbackCygLcsCollaboOnLcsSigninStatusChange(signinStatus);
    }

    public void CygLcsCollaboOnUpdateLcsPresence(string buddyName, string buddySipUri, int buddyStatus)
    {
        // The name, SIP URI and status arrive together here. The delete handler below takes only
        // buddySipUri.
        Module1.CallbackCygLcsCollaboOnUpdateLcsPresence(buddyName, buddySipUri, buddyStatus);
    }

    public void CygLcsCollaboOnDeleteLcsPresenceBuddy(string buddySipUri)
    {
        Module1.CallbackCygLcsCollaboOnDeleteLcsPresenceBuddy(buddySipUri);
    }

    public void CygLcsCollaboOnLcsPresenceWatcherOffer(string watcherName, string watcherSipUri)
    {
        // A watcher offer supplies name and URI. The update and delete handlers that follow
        // identify the watcher by watcherSipUri alone.
        Module1.CallbackCygLcsCollaboOnLcsPresenceWatcherOffer(watcherName, watcherSipUri);
    }

    public void CygLcsCollaboOnUpdateLcsPresenceWatcher(string watcherSipUri, int permission)
    {
        Module1.CallbackCygLcsCollaboOnUpdateLcsPresenceWatcher(watcherSipUri, permission);
    }

    public void CygLcsCollaboOnDeleteLcsPresenceWatcher(string watcherSipUri)
    {
        Module1.CallbackCygLcsCollaboOnDeleteLcsPresenceWatcher(watcherSipUri);
    }

    public void CygLcsCollaboOnUpdateSessionConnectStatusChange(int sessionId, int sessionStatus, int sessionType)
    {
        // sessionId, sessionStatus and sessionType are ints. The invite handler below repeats
        // these three in the same order and adds two strings.
        Module1.CallbackCygLcsCollaboOnUpdateSessionConnectStatusChange(sessionId, sessionStatus, sessionType);
    }

    public void CygLcsCollaboOnInviteForAppShareOrWhiteBoard(int sessionId, int sessionStatus, int sessionType, string memberName, string memberInfo)
    {
        Module1.CallbackCygLcsCollaboOnInviteForAppShareOrWhiteBoard(sessionId, sessionStatus, sessionType, memberName, memberInfo);
    }

    public void CygLcsCollaboOnErrorInfo(int errKind, int errInfo)
    {
        // errKind and errInfo are both ints in this order.
        Module1.CallbackCygLcsCollaboOnErrorInfo(errKind, errInfo);
    }

    public void CygLcsCollaboOnReceiveMessage(int sessionId, string memberName, string memberInfo, string message)
    {
        // sessionId leads, and three strings follow in the order memberName, memberInfo, message.
        Module1.CallbackCygLcsCollaboOnReceiveMessage(sessionId, memberName, memberInfo, message);
    }

    public void CygLcsCollaboOnUpdateMember(int sessionId, string memberName, string memberInfo, int myMemberStatus)
    {
        // myMemberStatus is the trailing int after the member strings.
        Module1.CallbackCygLcsCollaboOnUpdateMember(sessionId, memberName, memberInfo, myMemberStatus);
    }

    public void CygLcsCollaboOnLicenseActivateEvent(int result)
    {
        Module1.CallbackCygLcsCollaboOnLicenseActivateEvent(result);
    }

    public void CygLcsCollaboOnLicenseDeActivateEvent(int result)
    {
        Module1.CallbackCygLcsCollaboOnLicenseDeActivateEvent(result);
    }


    // CygVideo ***********************************************************
    public void OnEndVideoSession(string conferenceHandle)
    {
        // Handlers in this section drop the CygVideo prefix, but their callbacks keep it. Renaming
        // a handler therefore does not rename its callback.
        Module1.CallbackCygVideoOnEndVideoSession(conferenceHandle);
    }

    public void OnStartVideoSessionRequest(string conferenceHandle, string requestNickname, int repuestTerminal,
        string requestExtension, string requestIpAddress)
    {
        // The int repuestTerminal sits third, between string arguments. It is forwarded under that
        // parameter name.
        Module1.CallbackCygVideoOnStartVideoSessionRequest(
         conferenceHandle, requestNickname, repuestTerminal, requestExtension, requestIpAddress);
    }

    public void OnStartVideoSessionAnswer(string conferenceHandle, int answerCode, int windowsSystemErrorCode)
    {
        // conferenceHandle identifies the session, and two ints follow: answerCode and
        // windowsSystemErrorCode.
        Module1.CallbackCygVideoOnStartVideoSessionAnswer(conferenceHandle, answerCode, windowsSystemErrorCode);
    }

    public void OnErrorVideo(int videoErrorCode, string makeErrorHandle, int windowsSystemErrorCode)
    {
        // The string makeErrorHandle sits between two ints. Keep this order, because the
        // callback's ints would otherwise shift.
        Module1.CallbackCygVideoOnErrorVideo(videoErrorCode, makeErrorHandle, windowsSystemErrorCode);
    }

    public void OnLicenseActivateEvent(int result, int reason, int error, int number)
    {
        // Overload resolution picks the target. A call with four ints reaches this CygLicense
        // callback, and a call with one int reaches the CygVideo callback in the next overload.
        // For example, OnLicenseActivateEvent(0) goes to CallbackCygVideoOnLicenseActivateEvent.
        Module1.CallbackCygLicenseOnLicenseActivateEvent(result, reason, error, number);
    }

    public void OnLicenseActivateEvent(int result)
    {
        Module1.CallbackCygVideoOnLicenseActivateEvent(result);
    }

    public void OnLicenseDeActivateEvent(int result, int reason, int error, int number)
    {
        // The deactivate overloads split the same way. The four-int form goes to the CygLicense
        // callback and the one-int form to the CygVideo callback.
        Module1.CallbackCygLicenseOnLicenseDeActivateEvent(result, reason, error, number);
    }

    public void OnLicenseDeActivateEvent(int result)
    {
        Module1.CallbackCygVideoOnLicenseDeActivateEvent(result);
    }

    public void OnUpdateIndirectVideoMemberList(int updateType, string videoClientHandle, string nickname, int terminal,
            string extension, string ipAddress, int signalingPortNumber)
    {
        // Seven arguments are forwarded in order, with ints and strings interleaved. Any reorder
        // must be mirrored in the callback.
        Module1.CallbackCygVideoOnUpdateIndirectVideoMemberList(updateType, videoClientHandle, nickname, terminal,
            extension, ipAddress, signalingPortNumber);
    }

    // CygPresence ***********************************************************
    public void CygPresenceOnPresenceInformationEvent(string nickName,
                                                  string extensionNumber,
                                                  string terminalType,
                                                  string mainStatus,
                                                  string subStatus,
                                                  string comment)
    {
        // All six presence fields, including mainStatus and subStatus, are strings. A swap would
        // therefore compile without error.
        Module1.CallbackCygPresenceOnPresenceInformationEvent(
                               nickName,
                               extensionNumber,
                               terminalType,
                               mainStatus,
                               subStatus,
                               comment);
    }

    public void CygPresenceOnSubstatusInformationEvent(object subStatusList)
    {
        // subStatusList is an object passed without casting.
        Module1.CallbackCygPresenceOnSubstatusInformationEvent(subStatusList);
    }

    public void CygPresenceOnPresenceUpDateResponceEvent(int result,
                                                        int cause,
                                                        string nickName,
                                                        string extensionNumber)
    {
        // result and cause are ints, followed by the nickName and extensionNumber strings. The
        // callback keeps the UpDate and Responce spelling.
        Module1.CallbackCygPresenceOnPresenceUpDateResponceEvent(result,
                                       cause,
                                       nickName,
                                       extensionNumber);

    }

    public void CygPresenceOnPresenceResponceEvent(int result, int cause, int execId)
    {
        // All three arguments are ints, ending with execId.
        Module1.CallbackCygPresenceOnPresenceResponceEvent(result, cause, execId);
    }

    // CygLicense ***********************************************************
    public void OnLicenseInfoEvent(int result, int reason, object activateLicenses)
    {
        // activateLicenses is an object forwarded untyped after the result and reason ints.
        Module1.CallbackCygLicenseOnLicenseInfoEvent(result, reason, activateLicenses);

    }

    public void OnLicenseForcedDeActivateEvent()
    {
        // The forced deactivation event has no arguments.
        Module1.CallbackCygLicenseOnLicenseForcedDeActivateEvent();

    }

    // CygDataConference ***********************************************************

    public void CygDataConferenceOnLicenseActivate(int result)
    {
        Module1.CallbackCygDataConferenceOnLicenseActivate(result);
    }

    public void CygDataConferenceOnLicenseDeActivate(int result)
    {
        Module1.CallbackCygDataConferenceOnLicenseDeActivate(result);
    }

    public void CygDataConferenceOnStart(int startCode)
    {
        // startCode is the single int argument.
        Module1.CallbackCygDataConferenceOnStart(startCode);
    }

    public void CygDataConferenceOnInvite(string gId, string masterExtension, string masterIpAddress)
    {
        // Invite and InviteCancel share a signature but go to separate callbacks. Which event
        // occurred is known only from the handler that ran.
        Module1.CallbackCygDataConferenceOnInvite(gId, masterExtension, masterIpAddress);
    }

    public void CygDataConferenceOnInviteCancel(string gId, string masterExtension, string masterIpAddress)
    {
        Module1.CallbackCygDataConferenceOnInviteCancel(gId, masterExtension, masterIpAddress);
    }

    public void CygDataConferenceOnReply(int answerCode, string answerExtension, string answerIpAddress)
    {
        // Reply takes an answerCode plus an extension and IP address. ReplyToInvite below takes
        // only a replyCode.
        Module1.CallbackCygDataConferenceOnReply(answerCode, answerExtension, answerIpAddress);
    }

    public void CygDataConferenceOnReplyToInvite(int replyCode)
    {
        Module1.CallbackCygDataConferenceOnReplyToInvite(replyCode);
    }

    public void CygDataConferenceOnAddMember()
    {
        // AddMember carries no data about the member. The member list arrives through the member
        // list handler.
        Module1.CallbackCygDataConferenceOnAddMember();
    }

    public void CygDataConferenceOnEnd()
    {
        // End carries no arguments.
        Module1.CallbackCygDataConferenceOnEnd();
    }

    public void CygDataConferenceOnLeave(string leaveExtension, string leaveIpAddress)
    {
        // The leaving member is identified by extension and IP address strings.
        Module1.CallbackCygDataConferenceOnLeave(leaveExtension, leaveIpAddress);
    }

    public void CygDataConferenceOnMemberList(object memberUserName, object memberIpAddress, object memberExtension, object memberParticipate, object memberIsMaster)
    {
        // Five objects are forwarded untouched. Any pairing of entries across them is left to the
        // callback.
        Module1.CallbackCygDataConferenceOnMemberList(memberUserName, memberIpAddress, memberExtension, memberParticipate, memberIsMaster);

    }

    public void CygDataConferenceOnEndRequest()
    {
        // The end request has no payload.
        Module1.CallbackCygDataConferenceOnEndRequest();
    }

    public void CygDataConferenceOnErrorInfo(int errorCode, string gId, string ipAddress)
    {
        // errorCode is an int, followed by the gId and ipAddress strings.
        Module1.CallbackCygDataConferenceOnErrorInfo(errorCode, gId, ipAddress);
    }

}
