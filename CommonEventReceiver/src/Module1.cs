// Module1 of the bridge program that relays the engine's events to its COM clients (the program
// itself is not in the tree): the callbacks its receivers call, written from those calls.
namespace Remoting
{
	/// <summary>
	/// Hands each event on to the COM side of the bridge: every Callback raises EventToCom with the
	/// callback's name and arguments, in the order the receiver passed them.
	/// </summary>
	static class Module1
	{
		/// <summary>
		/// Every subscriber must match this signature. callback is the method's name as a string
		/// literal, and args holds that callback's parameters as objects. A subscriber can tell
		/// events apart only by the string and by the count and position of the array's elements,
		/// because the signature itself carries no type information about them.
		/// </summary>
		public delegate void EventToComHandler(string callback, object[] args);
		/// <summary>
		/// Being static, there is one subscriber list for the whole process, not one per instance.
		/// A handler added here stays attached until it is removed, and it receives the events of
		/// every callback below. When nothing is subscribed, Raise drops the event, and nothing is
		/// queued or replayed for a later subscriber.
		/// </summary>
		public static event EventToComHandler EventToCom;

		/// <summary>
		/// Each callback runs through this one method, so the forwarding logic lives in one place.
		/// Because args is params, C# builds a fresh array at each call site. Ints are boxed, and
		/// strings and object arguments go in as the same references. A call with no arguments
		/// yields an empty array of length zero, not null, so a subscriber can read args.Length
		/// without a null check.
		/// </summary>
		static void Raise(string callback, params object[] args)
		{
			// Reading the field once into a local means the null test and the invocation see the
			// same delegate. If another thread removed the last handler between the two, reading
			// the field twice could invoke null and throw NullReferenceException.
			EventToComHandler handler = EventToCom;
			// A multicast delegate runs its handlers synchronously on the caller's thread, in the
			// order they were added. All of them share the same args array, so if one handler
			// changes an element, the later ones see the change. If a handler throws, the
			// exception goes back out through the callback method to its caller, and the handlers
			// after it do not run.
			if (handler != null) handler(callback, args);
		}

		/// <summary>
		/// Single-argument callbacks like this take the expanded params form, because a string is
		/// not an object[]. args becomes a one-element array holding the string. A null
		/// extensionNumber still arrives with args.Length equal to 1 and args[0] null.
		/// </summary>
		public static void CallbackTellaViaBasicOnLoginCompleteBySoftPhone(string extensionNumber) { Raise("CallbackTellaViaBasicOnLoginCompleteBySoftPhone", extensionNumber); }
		public static void CallbackTellaViaBasicOnLoginCompleteByCti(string extensionNumber) { Raise("CallbackTellaViaBasicOnLoginCompleteByCti", extensionNumber); }
		/// <summary>
		/// The int error code is boxed, so a subscriber must unbox args[0] as int. For example,
		/// errorCode 5 arrives as a boxed Int32, and unboxing it straight to long would throw
		/// InvalidCastException.
		/// </summary>
		public static void CallbackTellaViaBasicOnLoginErrorBySoftphone(int errorCode) { Raise("CallbackTellaViaBasicOnLoginErrorBySoftphone", errorCode); }
		public static void CallbackTellaViaBasicOnLoginErrorByCti(int errorCode) { Raise("CallbackTellaViaBasicOnLoginErrorByCti", errorCode); }
		/// <summary>
		/// With no arguments, args is an empty array and the event name alone carries the
		/// information. A subscriber must not index args[0] here, nor for the other parameterless
		/// callbacks such as PhoneClearDisplay, MessageWaiting and the data conference end events.
		/// </summary>
		public static void CallbackTellaViaBasicOnLoginOverride() { Raise("CallbackTellaViaBasicOnLoginOverride"); }
		/// <summary>
		/// The call-state callbacks that follow share one shape: keyNumber then callKind. Both
		/// args[0] and args[1] are boxed ints, and only the callback string says which state was
		/// entered.
		/// </summary>
		public static void CallbackTellaViaBasicOnCallStateIdle(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallStateIdle", keyNumber, callKind); }
		public static void CallbackTellaViaBasicOnCallStateDialTone(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallStateDialTone", keyNumber, callKind); }
		public static void CallbackTellaViaBasicOnCallStateDialing(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallStateDialing", keyNumber, callKind); }
		public static void CallbackTellaViaBasicOnCallStateRingBack(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallStateRingBack", keyNumber, callKind); }
		public static void CallbackTellaViaBasicOnCallStateBusy(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallStateBusy", keyNumber, callKind); }
		public static void CallbackTellaViaBasicOnCallStateConnected(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallStateConnected", keyNumber, callKind); }
		public static void CallbackTellaViaBasicOnCallStateProceeding(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallStateProceeding", keyNumber, callKind); }
		public static void CallbackTellaViaBasicOnCallStateOnHold(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallStateOnHold", keyNumber, callKind); }
		public static void CallbackTellaViaBasicOnCallStateOnHoldPendingTransfer(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallStateOnHoldPendingTransfer", keyNumber, callKind); }
		public static void CallbackTellaViaBasicOnCallStateUnknown(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallStateUnknown", keyNumber, callKind); }
		/// <summary>
		/// Offering is the one call-state callback with a third element: callFeature arrives as
		/// args[2]. For example, Offering(2, 1, 4) gives args {2, 1, 4} with length 3, so a routine
		/// written for every call state that reads only two elements ignores it.
		/// </summary>
		public static void CallbackTellaViaBasicOnCallStateOffering(int keyNumber, int callKind, int callFeature) { Raise("CallbackTellaViaBasicOnCallStateOffering", keyNumber, callKind, callFeature); }
		public static void CallbackTellaViaBasicOnCallStateConferenced(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallStateConferenced", keyNumber, callKind); }
		public static void CallbackTellaViaBasicOnCallStateOnHoldPendConf(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallStateOnHoldPendConf", keyNumber, callKind); }
		public static void CallbackTellaViaBasicOnCallStateDisconnected(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallStateDisconnected", keyNumber, callKind); }
		public static void CallbackTellaViaBasicOnCallStateSpecialInfo(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallStateSpecialInfo", keyNumber, callKind); }
		/// <summary>
		/// The call-info callbacks pass only the same key and kind pair. The arguments say which
		/// key's information changed but carry no value for that information.
		/// </summary>
		public static void CallbackTellaViaBasicOnCallInfoStateBearerMode(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallInfoStateBearerMode", keyNumber, callKind); }
		public static void CallbackTellaViaBasicOnCallInfoStateCallerId(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallInfoStateCallerId", keyNumber, callKind); }
		public static void CallbackTellaViaBasicOnCallInfoStateCalledId(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallInfoStateCalledId", keyNumber, callKind); }
		public static void CallbackTellaViaBasicOnCallInfoStateRedirectingId(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallInfoStateRedirectingId", keyNumber, callKind); }
		public static void CallbackTellaViaBasicOnCallInfoStateConnectedId(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallInfoStateConnectedId", keyNumber, callKind); }
		public static void CallbackTellaViaBasicOnCallInfoStateOrigin(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallInfoStateOrigin", keyNumber, callKind); }
		public static void CallbackTellaViaBasicOnCallInfoStateReason(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallInfoStateReason", keyNumber, callKind); }
		public static void CallbackTellaViaBasicOnCallInfoStateTrunk(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallInfoStateTrunk", keyNumber, callKind); }
		/// <summary>
		/// This array mixes types: args[0] and args[1] are strings, and args[2] through args[5] are
		/// boxed ints. A subscriber must cast each position to its own type, and args.Length is 6.
		/// </summary>
		public static void CallbackTellaViaBasicOnPhoneShowDisplay(string dispChar, string detailStatus, int timeDisp, int doubleTargetArea, int cursorFlashLine, int cursorFlashFigure) { Raise("CallbackTellaViaBasicOnPhoneShowDisplay", dispChar, detailStatus, timeDisp, doubleTargetArea, cursorFlashLine, cursorFlashFigure); }
		public static void CallbackTellaViaBasicOnPhoneClearDisplay() { Raise("CallbackTellaViaBasicOnPhoneClearDisplay"); }
		/// <summary>
		/// Unlike the neighbouring key callbacks, these four parameters are typed object. Whatever
		/// the receiver passed, whether a boxed number, an array or a COM object, is stored by
		/// reference without conversion. A subscriber has to check the runtime type instead of
		/// assuming int.
		/// </summary>
		public static void CallbackTellaViaBasicOnPhoneStatusKeyLamp(object keyKind, object keyNumber, object keyLampStatus, object keyLampColor) { Raise("CallbackTellaViaBasicOnPhoneStatusKeyLamp", keyKind, keyNumber, keyLampStatus, keyLampColor); }
		public static void CallbackTellaViaBasicOnPhoneStatusLamp(int lampStatus, int lampColor) { Raise("CallbackTellaViaBasicOnPhoneStatusLamp", lampStatus, lampColor); }
		/// <summary>
		/// There are eight elements. hour, min and sec are strings in args[2], args[3] and args[4],
		/// while dispMode, dispTime, countSet, row and column are boxed ints.
		/// </summary>
		public static void CallbackTellaViaBasicOnPhoneShowTalkTime(int dispMode, int dispTime, string hour, string min, string sec, int countSet, int row, int column) { Raise("CallbackTellaViaBasicOnPhoneShowTalkTime", dispMode, dispTime, hour, min, sec, countSet, row, column); }
		/// <summary>
		/// The date and time parts are ints here, with week last. The system date-time callback
		/// further down passes each part as a string in a different order, so a subscriber handling
		/// both must convert each one separately.
		/// </summary>
		public static void CallbackTellaViaBasicOnPhoneDateTime(int timeKind, int year, int month, int day, int hour, int min, int sec, int week) { Raise("CallbackTellaViaBasicOnPhoneDateTime", timeKind, year, month, day, hour, min, sec, week); }
		public static void CallbackTellaViaBasicOnTimeFormat(int dispLine) { Raise("CallbackTellaViaBasicOnTimeFormat", dispLine); }
		/// <summary>
		/// reason is one boxed int. Because Raise calls handlers synchronously, the event reaches
		/// subscribers before this method returns, and a subscriber that blocks holds up the
		/// caller.
		/// </summary>
		public static void CallbackTellaViaBasicOnLogout(int reason) { Raise("CallbackTellaViaBasicOnLogout", reason); }
		/// <summary>
		/// Each result callback pairs a requestId with a result, so a subscriber can match the
		/// reply to the request it issued. This group adds a third int, here keyNumber, making args
		/// length 3; the two-argument result callbacks below carry only the pair.
		/// </summary>
		public static void CallbackTellaViaBasicOnMakeCallResult(int requestId, int result, int keyNumber) { Raise("CallbackTellaViaBasicOnMakeCallResult", requestId, result, keyNumber); }
		public static void CallbackTellaViaBasicOnDialResult(int requestId, int result, int keyNumber) { Raise("CallbackTellaViaBasicOnDialResult", requestId, result, keyNumber); }
		/// <summary>
		/// This has the same three-int shape, but the third element is holdType, not a key number.
		/// Code that reads args[2] as a key for every three-element result would take a hold type
		/// for a key here.
		/// </summary>
		public static void CallbackTellaViaBasicOnHoldResult(int requestId, int result, int holdType) { Raise("CallbackTellaViaBasicOnHoldResult", requestId, result, holdType); }
		public static void CallbackTellaViaBasicOnAnswerResult(int requestId, int result, int keyNumber) { Raise("CallbackTellaViaBasicOnAnswerResult", requestId, result, keyNumber); }
		public static void CallbackTellaViaBasicOnPrepareAddToConferenceResult(int requestId, int result, int keyNumber) { Raise("CallbackTellaViaBasicOnPrepareAddToConferenceResult", requestId, result, keyNumber); }
		public static void CallbackTellaViaBasicOnSetupConferenceResult(int requestId, int result, int keyNumber) { Raise("CallbackTellaViaBasicOnSetupConferenceResult", requestId, result, keyNumber); }
		/// <summary>
		/// There are six elements of mixed types. requestId and result are boxed ints; forwardMode,
		/// setMode and destNumber are object references of whatever type the receiver supplied;
		/// numRingsNoAnswer is a boxed int in args[5].
		/// </summary>
		public static void CallbackTellaViaBasicOnForwardResult(int requestId, int result, object forwardMode, object setMode, object destNumber, int numRingsNoAnswer) { Raise("CallbackTellaViaBasicOnForwardResult", requestId, result, forwardMode, setMode, destNumber, numRingsNoAnswer); }
		public static void CallbackTellaViaBasicOnParkResult(int requestId, int result, int parkNumber) { Raise("CallbackTellaViaBasicOnParkResult", requestId, result, parkNumber); }
		public static void CallbackTellaViaBasicOnUnparkResult(int requestId, int result, int keyNumber) { Raise("CallbackTellaViaBasicOnUnparkResult", requestId, result, keyNumber); }
		public static void CallbackTellaViaBasicOnPickupResult(int requestId, int result, int keyNumber) { Raise("CallbackTellaViaBasicOnPickupResult", requestId, result, keyNumber); }
		/// <summary>
		/// This is the plain result shape: args is {requestId, result} with length 2. For example,
		/// DropResult(7, 0) raises with args {7, 0}. The result callbacks through BreakInResult
		/// share this shape.
		/// </summary>
		public static void CallbackTellaViaBasicOnDropResult(int requestId, int result) { Raise("CallbackTellaViaBasicOnDropResult", requestId, result); }
		public static void CallbackTellaViaBasicOnUnholdResult(int requestId, int result) { Raise("CallbackTellaViaBasicOnUnholdResult", requestId, result); }
		public static void CallbackTellaViaBasicOnSetupTransferResult(int requestId, int result) { Raise("CallbackTellaViaBasicOnSetupTransferResult", requestId, result); }
		public static void CallbackTellaViaBasicOnCompleteTransferResult(int requestId, int result) { Raise("CallbackTellaViaBasicOnCompleteTransferResult", requestId, result); }
		public static void CallbackTellaViaBasicOnBlindTransferResult(int requestId, int result) { Raise("CallbackTellaViaBasicOnBlindTransferResult", requestId, result); }
		public static void CallbackTellaViaBasicOnRedirectResult(int requestId, int result) { Raise("CallbackTellaViaBasicOnRedirectResult", requestId, result); }
		public static void CallbackTellaViaBasicOnSwapHoldResult(int requestId, int result) { Raise("CallbackTellaViaBasicOnSwapHoldResult", requestId, result); }
		public static void CallbackTellaViaBasicOnAddToConferenceResult(int requestId, int result) { Raise("CallbackTellaViaBasicOnAddToConferenceResult", requestId, result); }
		public static void CallbackTellaViaBasicOnSecureCallResult(int requestId, int result) { Raise("CallbackTellaViaBasicOnSecureCallResult", requestId, result); }
		public static void CallbackTellaViaBasicOnCompleteCallResult(int requestId, int result) { Raise("CallbackTellaViaBasicOnCompleteCallResult", requestId, result); }
		public static void CallbackTellaViaBasicOnUncompleteCallResult(int requestId, int result) { Raise("CallbackTellaViaBasicOnUncompleteCallResult", requestId, result); }
		public static void CallbackTellaViaBasicOnBreakInResult(int requestId, int result) { Raise("CallbackTellaViaBasicOnBreakInResult", requestId, result); }
		/// <summary>
		/// This call-info callback is declared apart from the others but carries the same keyNumber
		/// and callKind pair, so a subscriber handling call info by name must list it separately.
		/// </summary>
		public static void CallbackTellaViaBasicOnCallInfoStateRedirectionId(int keyNumber, int callKind) { Raise("CallbackTellaViaBasicOnCallInfoStateRedirectionId", keyNumber, callKind); }
		/// <summary>
		/// These are six boxed ints in declared order: keyIconStatus is args[4] and keyIconColor is
		/// args[5].
		/// </summary>
		public static void CallbackTellaViaBasicOnPhoneStatusKeyIcon(int keyKind, int keyNumber, int iconNumber, int dispFigure, int keyIconStatus, int keyIconColor) { Raise("CallbackTellaViaBasicOnPhoneStatusKeyIcon", keyKind, keyNumber, iconNumber, dispFigure, keyIconStatus, keyIconColor); }
		public static void CallbackTellaViaBasicOnPhoneStatusKeyDisplay(int keyKind, int keyNumber, string keyDispChar, string keyDetailStatus) { Raise("CallbackTellaViaBasicOnPhoneStatusKeyDisplay", keyKind, keyNumber, keyDispChar, keyDetailStatus); }
		/// <summary>
		/// pageNumber is the only element, a boxed int in args[0].
		/// </summary>
		public static void CallbackTellaViaBasicOnDisplayPageDesiless(int pageNumber) { Raise("CallbackTellaViaBasicOnDisplayPageDesiless", pageNumber); }
		public static void CallbackTellaViaBasicOnForwardInfo() { Raise("CallbackTellaViaBasicOnForwardInfo"); }
		/// <summary>
		/// The shape is three ints then a string. callerId is args[3] and may be null, which still
		/// leaves args.Length at 4.
		/// </summary>
		public static void CallbackTellaViaBasicOnIncomingCall(int state, int origin, int trunkNo, string callerId) { Raise("CallbackTellaViaBasicOnIncomingCall", state, origin, trunkNo, callerId); }
		/// <summary>
		/// The Expand callbacks begin here. This one forwards a single string, so args holds one
		/// element even when data is null or empty.
		/// </summary>
		public static void CallbackTellaViaExpandOnPhoneStateDisplay(string data) { Raise("CallbackTellaViaExpandOnPhoneStateDisplay", data); }
		public static void CallbackTellaViaExpandOnPhoneStateConnected() { Raise("CallbackTellaViaExpandOnPhoneStateConnected"); }
		public static void CallbackTellaViaExpandOnPhoneStateDisConnected() { Raise("CallbackTellaViaExpandOnPhoneStateDisConnected"); }
		/// <summary>
		/// keyNumber is an int, but functionNumber and exData are strings, so args is {int, string,
		/// string}.
		/// </summary>
		public static void CallbackTellaViaExpandOnPhoneButtonInfo(int keyNumber, string functionNumber, string exData) { Raise("CallbackTellaViaExpandOnPhoneButtonInfo", keyNumber, functionNumber, exData); }
		public static void CallbackTellaViaExpandOnPhoneButtonState(int keyNumber, int buttonState) { Raise("CallbackTellaViaExpandOnPhoneButtonState", keyNumber, buttonState); }
		/// <summary>
		/// The hook-switch and volume callbacks for handset, headset and speaker each pass one int.
		/// The device is named only by the callback string, not by an argument, so a subscriber
		/// must switch on the name to tell them apart.
		/// </summary>
		public static void CallbackTellaViaExpandOnPhoneStateHandsetHookSwitch(int hookSwitchMode) { Raise("CallbackTellaViaExpandOnPhoneStateHandsetHookSwitch", hookSwitchMode); }
		public static void CallbackTellaViaExpandOnPhoneStateHandsetVolume(int volume) { Raise("CallbackTellaViaExpandOnPhoneStateHandsetVolume", volume); }
		public static void CallbackTellaViaExpandOnPhoneStateHeadsetHookSwitch(int hookSwitchMode) { Raise("CallbackTellaViaExpandOnPhoneStateHeadsetHookSwitch", hookSwitchMode); }
		public static void CallbackTellaViaExpandOnPhoneStateHeadsetVolume(int volume) { Raise("CallbackTellaViaExpandOnPhoneStateHeadsetVolume", volume); }
		public static void CallbackTellaViaExpandOnPhoneStateSpeakerHookSwitch(int hookSwitchMode) { Raise("CallbackTellaViaExpandOnPhoneStateSpeakerHookSwitch", hookSwitchMode); }
		public static void CallbackTellaViaExpandOnPhoneStateSpeakerVolume(int volume) { Raise("CallbackTellaViaExpandOnPhoneStateSpeakerVolume", volume); }
		/// <summary>
		/// These are three boxed ints with the key first. The ring callback below also has three
		/// ints but no key at all.
		/// </summary>
		public static void CallbackTellaViaExpandOnPhoneStateLamp(int keyNumber, int lightPattern, int color) { Raise("CallbackTellaViaExpandOnPhoneStateLamp", keyNumber, lightPattern, color); }
		/// <summary>
		/// ringMode, ringVolume and ringType are boxed ints, with ringVolume in args[1].
		/// </summary>
		public static void CallbackTellaViaExpandOnPhoneStateRing(int ringMode, int ringVolume, int ringType) { Raise("CallbackTellaViaExpandOnPhoneStateRing", ringMode, ringVolume, ringType); }
		public static void CallbackTellaViaExpandOnFtpEvent(int ftpStatus) { Raise("CallbackTellaViaExpandOnFtpEvent", ftpStatus); }
		/// <summary>
		/// otherParties is a boxed int, while the five list-like parameters are typed object. They
		/// are forwarded as the same references, so if the receiver passes arrays, a subscriber
		/// gets those arrays, not copies.
		/// </summary>
		public static void CallbackTellaViaExpandOnCallingPartyList(int otherParties, object termKind, object nickName, object partyNumber, object name, object jpnSyllabary) { Raise("CallbackTellaViaExpandOnCallingPartyList", otherParties, termKind, nickName, partyNumber, name, jpnSyllabary); }
		/// <summary>
		/// There are eight elements: a string, a boxed int, then six object references passed
		/// through untouched.
		/// </summary>
		public static void CallbackTellaViaExpandOnTermInfoList(string nickName, int loginTerminals, object extensionNumber, object termKind, object ipAddress, object videoSignalingPortNumber, object myIpAddress, object myVideoSignalingPortNumber) { Raise("CallbackTellaViaExpandOnTermInfoList", nickName, loginTerminals, extensionNumber, termKind, ipAddress, videoSignalingPortNumber, myIpAddress, myVideoSignalingPortNumber); }
		/// <summary>
		/// This is the single-terminal counterpart of the list callback above, with concrete types:
		/// strings for the extension and both addresses, boxed ints for termKind and both port
		/// numbers.
		/// </summary>
		public static void CallbackTellaViaExpandOnTermInfo(string extensionNumber, int termKind, string ipAddress, int videoSignalingPortNumber, string myIpAddress, int myVideoSignalingPortNumber) { Raise("CallbackTellaViaExpandOnTermInfo", extensionNumber, termKind, ipAddress, videoSignalingPortNumber, myIpAddress, myVideoSignalingPortNumber); }
		public static void CallbackTellaViaExpandOnMessageWaiting() { Raise("CallbackTellaViaExpandOnMessageWaiting"); }
		/// <summary>
		/// The Expand result callbacks share the two-int {requestId, result} shape of the basic
		/// ones, so only the callback string says which kind of request a result answers.
		/// </summary>
		public static void CallbackTellaViaExpandOnPhoneButtonControlResult(int requestId, int result) { Raise("CallbackTellaViaExpandOnPhoneButtonControlResult", requestId, result); }
		public static void CallbackTellaViaExpandOnPhoneSetDisplayResult(int requestId, int result) { Raise("CallbackTellaViaExpandOnPhoneSetDisplayResult", requestId, result); }
		public static void CallbackTellaViaExpandOnPhoneSetButtonInfoResult(int requestId, int result) { Raise("CallbackTellaViaExpandOnPhoneSetButtonInfoResult", requestId, result); }
		public static void CallbackTellaViaExpandOnPhoneSetHookSwitchResult(int requestId, int result) { Raise("CallbackTellaViaExpandOnPhoneSetHookSwitchResult", requestId, result); }
		public static void CallbackTellaViaExpandOnPhoneSetLampResult(int requestId, int result) { Raise("CallbackTellaViaExpandOnPhoneSetLampResult", requestId, result); }
		public static void CallbackTellaViaExpandOnPhoneSetRingResult(int requestId, int result) { Raise("CallbackTellaViaExpandOnPhoneSetRingResult", requestId, result); }
		public static void CallbackTellaViaExpandOnPhoneSetVolumeResult(int requestId, int result) { Raise("CallbackTellaViaExpandOnPhoneSetVolumeResult", requestId, result); }
		public static void CallbackTellaViaExpandOnPhoneSetStatusMessagesResult(int requestId, int result) { Raise("CallbackTellaViaExpandOnPhoneSetStatusMessagesResult", requestId, result); }
		public static void CallbackTellaViaExpandOnPhoneDisplayControlResult(int requestId, int result) { Raise("CallbackTellaViaExpandOnPhoneDisplayControlResult", requestId, result); }
		public static void CallbackTellaViaExpandOnPhoneLampControlResult(int requestId, int result) { Raise("CallbackTellaViaExpandOnPhoneLampControlResult", requestId, result); }
		/// <summary>
		/// status is a single boxed int, not a requestId and result pair, even though it sits among
		/// the result callbacks.
		/// </summary>
		public static void CallbackTellaViaExpandOnRtpEncryptionStatus(int status) { Raise("CallbackTellaViaExpandOnRtpEncryptionStatus", status); }
		public static void CallbackTellaViaExpandOnResetTerminalResult(int requestId, int result) { Raise("CallbackTellaViaExpandOnResetTerminalResult", requestId, result); }
		/// <summary>
		/// Every date and time part here is a string. The order is year, month, day, week, then
		/// hour, min, sec, so week sits in args[3], unlike the int-based phone date-time callback
		/// where week comes last.
		/// </summary>
		public static void CallbackTellaViaExpandOnSystemDateTime(string year, string month, string day, string week, string hour, string min, string sec) { Raise("CallbackTellaViaExpandOnSystemDateTime", year, month, day, week, hour, min, sec); }
		public static void CallbackTellaViaExpandOnShortcutIconUpdate(int iconType, int iconIndicate) { Raise("CallbackTellaViaExpandOnShortcutIconUpdate", iconType, iconIndicate); }
		public static void CallbackTellaViaExpandOnPhoneStateOffhookRequest() { Raise("CallbackTellaViaExpandOnPhoneStateOffhookRequest"); }
		/// <summary>
		/// The prefix differs from the Tella callbacks, but this raises the same event in the same
		/// way; eventId is one boxed int.
		/// </summary>
		public static void CallbackCygUsbDevCtrlOnDeviceEvent(int eventId) { Raise("CallbackCygUsbDevCtrlOnDeviceEvent", eventId); }
		public static void CallbackTellaViaExpSystemVmOnFinishPlayingVmMessage() { Raise("CallbackTellaViaExpSystemVmOnFinishPlayingVmMessage"); }
		/// <summary>
		/// There are five elements: state int, boxNo string, messageNo int, and dateTime and
		/// information strings. The date-time stays a string and is not parsed here.
		/// </summary>
		public static void CallbackTellaViaExpSystemVmOnFinishRecordingVm(int state, string boxNo, int messageNo, string dateTime, string information) { Raise("CallbackTellaViaExpSystemVmOnFinishRecordingVm", state, boxNo, messageNo, dateTime, information); }
		/// <summary>
		/// This is the largest payload in the class, with eleven elements. count is a boxed int and
		/// the ten others are object references forwarded unchanged. Nothing here checks count
		/// against the lengths of those objects.
		/// </summary>
		public static void CallbackTellaViaExpSystemVmOnVmMessageInfo(int count, object messageNos, object dateTimes, object informations, object callerName1, object callerNumber1, object length1, object dateTimes2, object callerName2, object callerNumber2, object length2) { Raise("CallbackTellaViaExpSystemVmOnVmMessageInfo", count, messageNos, dateTimes, informations, callerName1, callerNumber1, length1, dateTimes2, callerName2, callerNumber2, length2); }
		/// <summary>
		/// There are three elements: count plus two object references, with no check that count
		/// matches what the objects hold.
		/// </summary>
		public static void CallbackTellaViaExpSystemVmOnVmBoxInfo(int count, object boxNos, object informations) { Raise("CallbackTellaViaExpSystemVmOnVmBoxInfo", count, boxNos, informations); }
		public static void CallbackTellaViaExpSystemVmOnResult(int requestId, int result) { Raise("CallbackTellaViaExpSystemVmOnResult", requestId, result); }
		public static void CallbackTellaViaExpSystemVmOnVmHazard() { Raise("CallbackTellaViaExpSystemVmOnVmHazard"); }
		/// <summary>
		/// count is the only element, a boxed int.
		/// </summary>
		public static void CallbackTellaViaExpSystemVmOnVmBoxCounts(int count) { Raise("CallbackTellaViaExpSystemVmOnVmBoxCounts", count); }
		/// <summary>
		/// These are five boxed ints; ogmbitmask goes in args[2] as a plain int and is not
		/// interpreted at this layer.
		/// </summary>
		public static void CallbackTellaViaExpSystemVmOnVmMessageCounts(int count, int archive, int ogmbitmask, int status, int selectGreetingNo) { Raise("CallbackTellaViaExpSystemVmOnVmMessageCounts", count, archive, ogmbitmask, status, selectGreetingNo); }
		public static void CallbackTellaViaExpSystemVmOnDeleteVmMessage(string boxNo, int messageNo, string dateTime) { Raise("CallbackTellaViaExpSystemVmOnDeleteVmMessage", boxNo, messageNo, dateTime); }
		/// <summary>
		/// The All variants carry only boxNo, while their single-message counterparts add
		/// messageNo. The element count, 1 versus 2, therefore also tells them apart.
		/// </summary>
		public static void CallbackTellaViaExpSystemVmOnDeleteVmMessageAll(string boxNo) { Raise("CallbackTellaViaExpSystemVmOnDeleteVmMessageAll", boxNo); }
		public static void CallbackTellaViaExpSystemVmOnSaveVmMessage(string boxNo, int messageNo) { Raise("CallbackTellaViaExpSystemVmOnSaveVmMessage", boxNo, messageNo); }
		public static void CallbackTellaViaExpSystemVmOnSaveVmMessageAll(string boxNo) { Raise("CallbackTellaViaExpSystemVmOnSaveVmMessageAll", boxNo); }
		public static void CallbackTellaViaExpSystemVmOnNewVmMessage(string boxNo, int messageNo) { Raise("CallbackTellaViaExpSystemVmOnNewVmMessage", boxNo, messageNo); }
		public static void CallbackTellaViaExpSystemVmOnNewVmMessageAll(string boxNo) { Raise("CallbackTellaViaExpSystemVmOnNewVmMessageAll", boxNo); }
		public static void CallbackTellaViaExpSystemVmOnVmBoxStatusChange(string boxNo) { Raise("CallbackTellaViaExpSystemVmOnVmBoxStatusChange", boxNo); }
		public static void CallbackTellaViaExpSystemVmOnSetActiveGreetingVm(string boxNo, int greetingNo) { Raise("CallbackTellaViaExpSystemVmOnSetActiveGreetingVm", boxNo, greetingNo); }
		/// <summary>
		/// Each Acd agent-state callback passes one int, acdGroup. As with call states, the state
		/// itself is carried only in the callback string.
		/// </summary>
		public static void CallbackTellaViaExpAcdOnAgentStateLoggedOff(int acdGroup) { Raise("CallbackTellaViaExpAcdOnAgentStateLoggedOff", acdGroup); }
		public static void CallbackTellaViaExpAcdOnAgentStateBusyAcd(int acdGroup) { Raise("CallbackTellaViaExpAcdOnAgentStateBusyAcd", acdGroup); }
		public static void CallbackTellaViaExpAcdOnAgentStateReady(int acdGroup) { Raise("CallbackTellaViaExpAcdOnAgentStateReady", acdGroup); }
		public static void CallbackTellaViaExpAcdOnAgentStateNotReady(int acdGroup) { Raise("CallbackTellaViaExpAcdOnAgentStateNotReady", acdGroup); }
		public static void CallbackTellaViaExpAcdOnAgentStateUnknown(int acdGroup) { Raise("CallbackTellaViaExpAcdOnAgentStateUnknown", acdGroup); }
		public static void CallbackTellaViaExpAcdOnAgentStateWorkingAfterCall(int acdGroup) { Raise("CallbackTellaViaExpAcdOnAgentStateWorkingAfterCall", acdGroup); }
		/// <summary>
		/// There are four elements: three boxed ints, then the information string in args[3].
		/// </summary>
		public static void CallbackTellaViaExpAcdOnAcdEmergencyOffering(int acdGroup, int keyNumber, int callKind, string information) { Raise("CallbackTellaViaExpAcdOnAcdEmergencyOffering", acdGroup, keyNumber, callKind, information); }
		public static void CallbackTellaViaExpAcdOnResult(int requestId, int result) { Raise("CallbackTellaViaExpAcdOnResult", requestId, result); }
		/// <summary>
		/// There are three elements: result and recordingTrack as boxed ints, then fileName as a
		/// string.
		/// </summary>
		public static void CallbackCygRecordOnFileMakedEvent(int result, int recordingTrack, string fileName) { Raise("CallbackCygRecordOnFileMakedEvent", result, recordingTrack, fileName); }
		public static void CallbackCygRecordOnMessageEvent(int result) { Raise("CallbackCygRecordOnMessageEvent", result); }
		/// <summary>
		/// License activate and deactivate callbacks with one int result appear for the Record,
		/// LcsCollabo, Video and DataConference prefixes. The prefix in the string is what tells a
		/// subscriber which one fired.
		/// </summary>
		public static void CallbackCygRecordOnLicenseActivateEvent(int result) { Raise("CallbackCygRecordOnLicenseActivateEvent", result); }
		public static void CallbackCygRecordOnLicenseDeActivateEvent(int result) { Raise("CallbackCygRecordOnLicenseDeActivateEvent", result); }
		public static void CallbackCygLcsCollaboOnSelectOfficeSmartTagInfo(string menuInfo) { Raise("CallbackCygLcsCollaboOnSelectOfficeSmartTagInfo", menuInfo); }
		public static void CallbackCygLcsCollaboOnLcsSigninStatusChange(int signinStatus) { Raise("CallbackCygLcsCollaboOnLcsSigninStatusChange", signinStatus); }
		/// <summary>
		/// These are two strings then a boxed int, with buddyStatus in args[2].
		/// </summary>
		public static void CallbackCygLcsCollaboOnUpdateLcsPresence(string buddyName, string buddySipUri, int buddyStatus) { Raise("CallbackCygLcsCollaboOnUpdateLcsPresence", buddyName, buddySipUri, buddyStatus); }
		public static void CallbackCygLcsCollaboOnDeleteLcsPresenceBuddy(string buddySipUri) { Raise("CallbackCygLcsCollaboOnDeleteLcsPresenceBuddy", buddySipUri); }
		public static void CallbackCygLcsCollaboOnLcsPresenceWatcherOffer(string watcherName, string watcherSipUri) { Raise("CallbackCygLcsCollaboOnLcsPresenceWatcherOffer", watcherName, watcherSipUri); }
		/// <summary>
		/// watcherSipUri is a string in args[0] and permission is a boxed int in args[1].
		/// </summary>
		public static void CallbackCygLcsCollaboOnUpdateLcsPresenceWatcher(string watcherSipUri, int permission) { Raise("CallbackCygLcsCollaboOnUpdateLcsPresenceWatcher", watcherSipUri, permission); }
		public static void CallbackCygLcsCollaboOnDeleteLcsPresenceWatcher(string watcherSipUri) { Raise("CallbackCygLcsCollaboOnDeleteLcsPresenceWatcher", watcherSipUri); }
		public static void CallbackCygLcsCollaboOnUpdateSessionConnectStatusChange(int sessionId, int sessionStatus, int sessionType) { Raise("CallbackCygLcsCollaboOnUpdateSessionConnectStatusChange", sessionId, sessionStatus, sessionType); }
		/// <summary>
		/// These are three boxed ints followed by memberName and memberInfo as strings.
		/// </summary>
		public static void CallbackCygLcsCollaboOnInviteForAppShareOrWhiteBoard(int sessionId, int sessionStatus, int sessionType, string memberName, string memberInfo) { Raise("CallbackCygLcsCollaboOnInviteForAppShareOrWhiteBoard", sessionId, sessionStatus, sessionType, memberName, memberInfo); }
		public static void CallbackCygLcsCollaboOnErrorInfo(int errKind, int errInfo) { Raise("CallbackCygLcsCollaboOnErrorInfo", errKind, errInfo); }
		/// <summary>
		/// sessionId is an int, followed by three strings. message in args[3] is the same string
		/// reference the receiver passed.
		/// </summary>
		public static void CallbackCygLcsCollaboOnReceiveMessage(int sessionId, string memberName, string memberInfo, string message) { Raise("CallbackCygLcsCollaboOnReceiveMessage", sessionId, memberName, memberInfo, message); }
		public static void CallbackCygLcsCollaboOnUpdateMember(int sessionId, string memberName, string memberInfo, int myMemberStatus) { Raise("CallbackCygLcsCollaboOnUpdateMember", sessionId, memberName, memberInfo, myMemberStatus); }
		public static void CallbackCygLcsCollaboOnLicenseActivateEvent(int result) { Raise("CallbackCygLcsCollaboOnLicenseActivateEvent", result); }
		public static void CallbackCygLcsCollaboOnLicenseDeActivateEvent(int result) { Raise("CallbackCygLcsCollaboOnLicenseDeActivateEvent", result); }
		public static void CallbackCygVideoOnEndVideoSession(string conferenceHandle) { Raise("CallbackCygVideoOnEndVideoSession", conferenceHandle); }
		/// <summary>
		/// There are five elements. The only int, passed as repuestTerminal, sits in args[2]
		/// between nickname and extension.
		/// </summary>
		public static void CallbackCygVideoOnStartVideoSessionRequest(string conferenceHandle, string requestNickname, int repuestTerminal, string requestExtension, string requestIpAddress) { Raise("CallbackCygVideoOnStartVideoSessionRequest", conferenceHandle, requestNickname, repuestTerminal, requestExtension, requestIpAddress); }
		/// <summary>
		/// windowsSystemErrorCode is forwarded as a raw int, with no translation into a message.
		/// </summary>
		public static void CallbackCygVideoOnStartVideoSessionAnswer(string conferenceHandle, int answerCode, int windowsSystemErrorCode) { Raise("CallbackCygVideoOnStartVideoSessionAnswer", conferenceHandle, answerCode, windowsSystemErrorCode); }
		public static void CallbackCygVideoOnErrorVideo(int videoErrorCode, string makeErrorHandle, int windowsSystemErrorCode) { Raise("CallbackCygVideoOnErrorVideo", videoErrorCode, makeErrorHandle, windowsSystemErrorCode); }
		/// <summary>
		/// The Cyg License activate and deactivate callbacks carry four ints, unlike the single-int
		/// license callbacks of the other prefixes. A subscriber that reads only args[0] loses
		/// reason, error and number.
		/// </summary>
		public static void CallbackCygLicenseOnLicenseActivateEvent(int result, int reason, int error, int number) { Raise("CallbackCygLicenseOnLicenseActivateEvent", result, reason, error, number); }
		public static void CallbackCygVideoOnLicenseActivateEvent(int result) { Raise("CallbackCygVideoOnLicenseActivateEvent", result); }
		public static void CallbackCygLicenseOnLicenseDeActivateEvent(int result, int reason, int error, int number) { Raise("CallbackCygLicenseOnLicenseDeActivateEvent", result, reason, error, number); }
		public static void CallbackCygVideoOnLicenseDeActivateEvent(int result) { Raise("CallbackCygVideoOnLicenseDeActivateEvent", result); }
		/// <summary>
		/// There are seven elements with alternating types: ints at args[0], args[3] and args[6],
		/// and strings elsewhere.
		/// </summary>
		public static void CallbackCygVideoOnUpdateIndirectVideoMemberList(int updateType, string videoClientHandle, string nickname, int terminal, string extension, string ipAddress, int signalingPortNumber) { Raise("CallbackCygVideoOnUpdateIndirectVideoMemberList", updateType, videoClientHandle, nickname, terminal, extension, ipAddress, signalingPortNumber); }
		/// <summary>
		/// These are six strings; mainStatus and subStatus arrive as text, not as numeric codes.
		/// </summary>
		public static void CallbackCygPresenceOnPresenceInformationEvent(string nickName, string extensionNumber, string terminalType, string mainStatus, string subStatus, string comment) { Raise("CallbackCygPresenceOnPresenceInformationEvent", nickName, extensionNumber, terminalType, mainStatus, subStatus, comment); }
		/// <summary>
		/// The only parameter is typed object, which does not convert to object[], so the compiler
		/// uses the expanded form. args is a one-element array holding subStatusList. Even if
		/// subStatusList is itself an object[] at run time, it sits in args[0] and does not replace
		/// args.
		/// </summary>
		public static void CallbackCygPresenceOnSubstatusInformationEvent(object subStatusList) { Raise("CallbackCygPresenceOnSubstatusInformationEvent", subStatusList); }
		/// <summary>
		/// There are four elements: two ints, then nickName and extensionNumber as strings.
		/// </summary>
		public static void CallbackCygPresenceOnPresenceUpDateResponceEvent(int result, int cause, string nickName, string extensionNumber) { Raise("CallbackCygPresenceOnPresenceUpDateResponceEvent", result, cause, nickName, extensionNumber); }
		public static void CallbackCygPresenceOnPresenceResponceEvent(int result, int cause, int execId) { Raise("CallbackCygPresenceOnPresenceResponceEvent", result, cause, execId); }
		/// <summary>
		/// There are three elements: result and reason as ints, then activateLicenses as an object
		/// reference.
		/// </summary>
		public static void CallbackCygLicenseOnLicenseInfoEvent(int result, int reason, object activateLicenses) { Raise("CallbackCygLicenseOnLicenseInfoEvent", result, reason, activateLicenses); }
		public static void CallbackCygLicenseOnLicenseForcedDeActivateEvent() { Raise("CallbackCygLicenseOnLicenseForcedDeActivateEvent"); }
		public static void CallbackCygDataConferenceOnLicenseActivate(int result) { Raise("CallbackCygDataConferenceOnLicenseActivate", result); }
		public static void CallbackCygDataConferenceOnLicenseDeActivate(int result) { Raise("CallbackCygDataConferenceOnLicenseDeActivate", result); }
		/// <summary>
		/// startCode is one boxed int.
		/// </summary>
		public static void CallbackCygDataConferenceOnStart(int startCode) { Raise("CallbackCygDataConferenceOnStart", startCode); }
		/// <summary>
		/// Invite and InviteCancel pass the same three strings in the same order, so only the
		/// callback name tells a subscriber whether an invitation arrived or was withdrawn.
		/// </summary>
		public static void CallbackCygDataConferenceOnInvite(string gId, string masterExtension, string masterIpAddress) { Raise("CallbackCygDataConferenceOnInvite", gId, masterExtension, masterIpAddress); }
		public static void CallbackCygDataConferenceOnInviteCancel(string gId, string masterExtension, string masterIpAddress) { Raise("CallbackCygDataConferenceOnInviteCancel", gId, masterExtension, masterIpAddress); }
		/// <summary>
		/// answerCode is an int followed by two strings.
		/// </summary>
		public static void CallbackCygDataConferenceOnReply(int answerCode, string answerExtension, string answerIpAddress) { Raise("CallbackCygDataConferenceOnReply", answerCode, answerExtension, answerIpAddress); }
		public static void CallbackCygDataConferenceOnReplyToInvite(int replyCode) { Raise("CallbackCygDataConferenceOnReplyToInvite", replyCode); }
		public static void CallbackCygDataConferenceOnAddMember() { Raise("CallbackCygDataConferenceOnAddMember"); }
		public static void CallbackCygDataConferenceOnEnd() { Raise("CallbackCygDataConferenceOnEnd"); }
		public static void CallbackCygDataConferenceOnLeave(string leaveExtension, string leaveIpAddress) { Raise("CallbackCygDataConferenceOnLeave", leaveExtension, leaveIpAddress); }
		/// <summary>
		/// These are five object references forwarded as they are. There is no count argument, so a
		/// subscriber must learn the number of members from the objects themselves.
		/// </summary>
		public static void CallbackCygDataConferenceOnMemberList(object memberUserName, object memberIpAddress, object memberExtension, object memberParticipate, object memberIsMaster) { Raise("CallbackCygDataConferenceOnMemberList", memberUserName, memberIpAddress, memberExtension, memberParticipate, memberIsMaster); }
		public static void CallbackCygDataConferenceOnEndRequest() { Raise("CallbackCygDataConferenceOnEndRequest"); }
		/// <summary>
		/// There are three elements: errorCode as a boxed int, then the gId and ipAddress strings.
		/// </summary>
		public static void CallbackCygDataConferenceOnErrorInfo(int errorCode, string gId, string ipAddress) { Raise("CallbackCygDataConferenceOnErrorInfo", errorCode, gId, ipAddress); }
	}
}
