/*
 * Declares void delegate types, one per component event plus two standalone int events, and the
 * state of RemoteObjectClass, a MarshalByRefObject, so callers in another application domain reach
 * one shared instance through a proxy. For each BraraRix component the class keeps a concrete
 * object, its method interface, its event interface and a jagged int array of method lock states.
 * Every component except the common one also gets a handler field and a private delegate field per
 * event, matched by event name. Reference fields start null, and no method is declared, so no call
 * order is fixed here.
 */
using System;

namespace RemoteObject
{
	/// <summary>
	/// These delegate types are declared at namespace level rather than inside the class. Server
	/// and client code can then name the same types when handlers cross the remoting boundary.
	/// </summary>
	public delegate void OnNotifyLongValueEventDelegate(int value);
	/// <summary>
	/// Has the same single int parameter as OnNotifyLongValueEventDelegate but is a distinct type.
	/// A method group converts to either, but an instance of one cannot be stored in a field of the
	/// other without wrapping it in a new delegate. Each of the two types backs exactly one private
	/// field in the class, onNotifyLongValueEvent and onTestAEvent.
	/// </summary>
	public delegate void OnTestAEventDelegate(int value);

	/// <summary>
	/// Every event delegate in these groups returns void and takes the arguments of the engine event
	/// it relays. The group prefix in each name matches the component field set further down.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnLoginCompleteBySoftPhone(string extensionNumber);
	/// <summary>
	/// Takes the same single extension-number string as the soft-phone completion type above, but
	/// it is a separate type. A delegate built for one login path cannot be put into the other
	/// path's field without being rebuilt. The matching class field is
	/// delegateTelBasicOnLoginCompleteByCti.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnLoginCompleteByCti(string extensionNumber);
	/// <summary>
	/// The type name spells Softphone with a lower-case p, unlike the SoftPhone completion type
	/// above. The delegate field delegateTelBasicOnLoginErrorBySoftphone follows this spelling, but
	/// the handler field eventTelBasicOnLoginErrorBySoftPhoneEventHandler does not, so a
	/// case-sensitive search for one misses the other. Only a bare int error code is passed, with
	/// no message text.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnLoginErrorBySoftphone(int errorCode);
	/// <summary>
	/// The CTI error type has the same single-int shape as the soft-phone error type. The two are
	/// still not interchangeable, because delegate types with equal signatures do not convert to
	/// each other.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnLoginErrorByCti(int errorCode);
	/// <summary>
	/// Takes no arguments, so a subscriber learns only that the override event fired. No extension
	/// number, error code or other detail travels with it.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnLoginOverride();
	/// <summary>
	/// Each call-state type from here down to SpecialInfo takes the key number and call kind as two
	/// ints, except Offering, which adds a third. One handler method can be converted to several of
	/// these types. A delegate instance of one type, however, cannot be reused for another, so each
	/// field needs its own delegate.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnCallStateIdle(int keyNumber, int callKind);
	public delegate void DelegateTellaViaBasicOnCallStateDialTone(int keyNumber, int callKind);
	public delegate void DelegateTellaViaBasicOnCallStateDialing(int keyNumber, int callKind);
	public delegate void DelegateTellaViaBasicOnCallStateRingBack(int keyNumber, int callKind);
	public delegate void DelegateTellaViaBasicOnCallStateBusy(int keyNumber, int callKind);
	public delegate void DelegateTellaViaBasicOnCallStateConnected(int keyNumber, int callKind);
	public delegate void DelegateTellaViaBasicOnCallStateProceeding(int keyNumber, int callKind);
	public delegate void DelegateTellaViaBasicOnCallStateOnHold(int keyNumber, int callKind);
	public delegate void DelegateTellaViaBasicOnCallStateOnHoldPendingTransfer(int keyNumber, int callKind);
	public delegate void DelegateTellaViaBasicOnCallStateUnknown(int keyNumber, int callKind);
	/// <summary>
	/// Offering is the only call-state type with a third int, callFeature, placed last. A method
	/// written for the two-int shape used by its neighbours does not convert to this type, and it
	/// must be given its own handler.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnCallStateOffering(int keyNumber, int callKind, int callFeature);
	public delegate void DelegateTellaViaBasicOnCallStateConferenced(int keyNumber, int callKind);
	public delegate void DelegateTellaViaBasicOnCallStateOnHoldPendConf(int keyNumber, int callKind);
	public delegate void DelegateTellaViaBasicOnCallStateDisconnected(int keyNumber, int callKind);
	public delegate void DelegateTellaViaBasicOnCallStateSpecialInfo(int keyNumber, int callKind);
	/// <summary>
	/// The call-info types from BearerMode down to Trunk pass only the key number and call kind.
	/// None of them carries the caller id, called id, trunk or reason value itself as an argument.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnCallInfoStateBearerMode(int keyNumber, int callKind);
	public delegate void DelegateTellaViaBasicOnCallInfoStateCallerId(int keyNumber, int callKind);
	public delegate void DelegateTellaViaBasicOnCallInfoStateCalledId(int keyNumber, int callKind);
	public delegate void DelegateTellaViaBasicOnCallInfoStateRedirectingId(int keyNumber, int callKind);
	public delegate void DelegateTellaViaBasicOnCallInfoStateConnectedId(int keyNumber, int callKind);
	public delegate void DelegateTellaViaBasicOnCallInfoStateOrigin(int keyNumber, int callKind);
	public delegate void DelegateTellaViaBasicOnCallInfoStateReason(int keyNumber, int callKind);
	public delegate void DelegateTellaViaBasicOnCallInfoStateTrunk(int keyNumber, int callKind);
	/// <summary>
	/// Mixes two strings, the display characters and a detail status, with four trailing ints for
	/// display time, target area, cursor line and cursor figure. All four ints share one type, so
	/// the compiler cannot catch a handler that reads them in the wrong position.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnPhoneShowDisplay(string dispChar, string detailStatus, int timeDisp, int doubleTargetArea, int cursorFlashLine, int cursorFlashFigure);
	/// <summary>
	/// The clear-display event passes nothing. A receiver only knows the display should be cleared,
	/// not which part of it.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnPhoneClearDisplay();
	/// <summary>
	/// All four arguments are plain object, unlike the all-int key-icon type and the typed
	/// key-display type further down. The receiver must cast each value, and an explicit cast to
	/// the wrong runtime type throws InvalidCastException inside the handler.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnPhoneStatusKeyLamp(object keyKind, object keyNumber, object keyLampStatus, object keyLampColor);
	/// <summary>
	/// Two ints only, lamp status then lamp colour. The same pair appears at the end of the
	/// key-lamp type above, but there as object values that need a cast.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnPhoneStatusLamp(int lampStatus, int lampColor);
	/// <summary>
	/// Carries the talk time twice: as the int dispTime and as separate hour, minute and second
	/// strings. A count setting and a row and column position follow. Nothing in the signature ties
	/// the int to the three strings, so a handler that reads one form gets no check that the other
	/// agrees.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnPhoneShowTalkTime(int dispMode, int dispTime, string hour, string min, string sec, int countSet, int row, int column);
	/// <summary>
	/// Eight ints, timeKind first and week last. The expansion OnSystemDateTime type further down
	/// passes the date fields as strings, but these can go straight into a DateTime constructor.
	/// Out-of-range values would then throw ArgumentOutOfRangeException there, since nothing checks
	/// them on the way in.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnPhoneDateTime(int timeKind, int year, int month, int day, int hour, int min, int sec, int week);
	/// <summary>
	/// A single int display-line value. The type name says format but no format string is passed.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnTimeFormat(int dispLine);
	/// <summary>
	/// Logout carries only an int reason code, with no extension or terminal identity.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnLogout(int reason);
	/// <summary>
	/// The operation-result types from MakeCall to Pickup, except Forward, share the shape
	/// requestId, result, then one more int. That third int is a key number for most of them but
	/// holdType for Hold and parkNumber for Park. A handler copied from a neighbour must be checked
	/// for what its third argument means.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnMakeCallResult(int requestId, int result, int keyNumber);
	public delegate void DelegateTellaViaBasicOnDialResult(int requestId, int result, int keyNumber);
	public delegate void DelegateTellaViaBasicOnHoldResult(int requestId, int result, int holdType);
	public delegate void DelegateTellaViaBasicOnAnswerResult(int requestId, int result, int keyNumber);
	public delegate void DelegateTellaViaBasicOnPrepareAddToConferenceResult(int requestId, int result, int keyNumber);
	public delegate void DelegateTellaViaBasicOnSetupConferenceResult(int requestId, int result, int keyNumber);
	/// <summary>
	/// Forward breaks the three-int pattern. After requestId and result come three object arguments
	/// for forward mode, set mode and destination number, then an int count of rings before no
	/// answer. The destination number needs a cast before it can be used as text.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnForwardResult(int requestId, int result, object forwardMode, object setMode, object destNumber, int numRingsNoAnswer);
	public delegate void DelegateTellaViaBasicOnParkResult(int requestId, int result, int parkNumber);
	public delegate void DelegateTellaViaBasicOnUnparkResult(int requestId, int result, int keyNumber);
	public delegate void DelegateTellaViaBasicOnPickupResult(int requestId, int result, int keyNumber);
	/// <summary>
	/// From Drop through BreakIn each result type carries only requestId and result. The twelve
	/// signatures are identical, but the types are distinct, so the twelve delegate fields behind
	/// them cannot share one delegate instance.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnDropResult(int requestId, int result);
	public delegate void DelegateTellaViaBasicOnUnholdResult(int requestId, int result);
	public delegate void DelegateTellaViaBasicOnSetupTransferResult(int requestId, int result);
	public delegate void DelegateTellaViaBasicOnCompleteTransferResult(int requestId, int result);
	public delegate void DelegateTellaViaBasicOnBlindTransferResult(int requestId, int result);
	public delegate void DelegateTellaViaBasicOnRedirectResult(int requestId, int result);
	public delegate void DelegateTellaViaBasicOnSwapHoldResult(int requestId, int result);
	public delegate void DelegateTellaViaBasicOnAddToConferenceResult(int requestId, int result);
	public delegate void DelegateTellaViaBasicOnSecureCallResult(int requestId, int result);
	public delegate void DelegateTellaViaBasicOnCompleteCallResult(int requestId, int result);
	public delegate void DelegateTellaViaBasicOnUncompleteCallResult(int requestId, int result);
	public delegate void DelegateTellaViaBasicOnBreakInResult(int requestId, int result);
	/// <summary>
	/// RedirectionId is declared apart from the RedirectingId type in the call-info group above.
	/// Both take key number and call kind, and each backs its own field. A subscriber to one
	/// receives nothing raised on the other.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnCallInfoStateRedirectionId(int keyNumber, int callKind);
	/// <summary>
	/// A fully typed key-status event: six ints for key kind, key number, icon number, display
	/// figure, icon status and icon colour. Unlike the key-lamp type, no cast is needed.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnPhoneStatusKeyIcon(int keyKind, int keyNumber, int iconNumber, int dispFigure, int keyIconStatus, int keyIconColor); 
	/// <summary>
	/// Key display pairs the int key kind and number with two strings, the displayed characters and
	/// a detail status.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnPhoneStatusKeyDisplay(int keyKind, int keyNumber, string keyDispChar, string keyDetailStatus);
	/// <summary>
	/// Only the int page number is passed.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnDisplayPageDesiless(int pageNumber);
	/// <summary>
	/// Forward info passes nothing. The forwarding settings themselves are not part of this event's
	/// arguments.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnForwardInfo();
	/// <summary>
	/// Incoming call passes state, origin and trunk number as ints and the caller id as a string.
	/// It is the one type in the basic group whose arguments include a caller id.
	/// </summary>
	public delegate void DelegateTellaViaBasicOnIncomingCall(int state, int origin, int trunkNo, string callerId);

	/// <summary>
	/// The expansion group opens with the display state as a single string, followed by two
	/// parameterless connection events.
	/// </summary>
	public delegate void DelegateTellaViaExpandOnPhoneStateDisplay(string data);
	public delegate void DelegateTellaViaExpandOnPhoneStateConnected();
	/// <summary>
	/// The capital C in DisConnected is kept in both matching fields,
	/// eventTelExpandOnPhoneStateDisConnectedEventHandler and
	/// delegateTelExpandOnPhoneStateDisConnected. Searches must use this spelling.
	/// </summary>
	public delegate void DelegateTellaViaExpandOnPhoneStateDisConnected();
	/// <summary>
	/// The button info arrives as a plain object. A receiver has to cast it to the runtime type
	/// that the component supplies.
	/// </summary>
	public delegate void DelegateTellaViaExpandOnPhoneButtonInfo(int keyNumber, string functionNumber, string exData);
	/// <summary>
	/// Button state pairs an int key number with an int state. The button-info type just above
	/// takes the key number with two strings, functionNumber and exData, so neither type needs a
	/// cast.
	/// </summary>
	public delegate void DelegateTellaViaExpandOnPhoneButtonState(int keyNumber, int buttonState);
	/// <summary>
	/// Handset, headset and speaker each get a hook-switch type and a volume type, each with one
	/// int. All six signatures are identical, so only the field a handler is added to tells the
	/// device and the kind of change apart.
	/// </summary>
	public delegate void DelegateTellaViaExpandOnPhoneStateHandsetHookSwitch(int hookSwitchMode);
	public delegate void DelegateTellaViaExpandOnPhoneStateHandsetVolume(int volume);
	public delegate void DelegateTellaViaExpandOnPhoneStateHeadsetHookSwitch(int hookSwitchMode);
	public delegate void DelegateTellaViaExpandOnPhoneStateHeadsetVolume(int volume);
	public delegate void DelegateTellaViaExpandOnPhoneStateSpeakerHookSwitch(int hookSwitchMode);
	public delegate void DelegateTellaViaExpandOnPhoneStateSpeakerVolume(int volume);
	/// <summary>
	/// The lamp data is passed as an object rather than a typed value, so the receiver must cast
	/// it.
	/// </summary>
	public delegate void DelegateTellaViaExpandOnPhoneStateLamp(int keyNumber, int lightPattern, int color);
	/// <summary>
	/// Ring settings come as three ints in the order mode, volume, type. They are positional, so
	/// swapping them compiles without complaint.
	/// </summary>
	public delegate void DelegateTellaViaExpandOnPhoneStateRing(int ringMode, int ringVolume, int ringType);
	/// <summary>
	/// The FTP event passes a single int status.
	/// </summary>
	public delegate void DelegateTellaViaExpandOnFtpEvent(int ftpStatus);
	/// <summary>
	/// The list is an untyped object, and the receiver needs to know its runtime shape before
	/// reading it.
	/// </summary>
	public delegate void DelegateTellaViaExpandOnCallingPartyList(int otherParties, object termKind, object nickName, object partyNumber, object name, object jpnSyllabary);
	/// <summary>
	/// The list form passes the nickname as a string and the terminal count as an int, but the six
	/// per-terminal fields as object. The single-terminal type on the next line carries the same
	/// fields typed as string and int. A list handler must cast each object, and nothing in the
	/// signature ties loginTerminals to those objects.
	/// </summary>
	public delegate void DelegateTellaViaExpandOnTermInfoList(string nickName, int loginTerminals, object extensionNumber, object termKind, object ipAddress, object videoSignalingPortNumber, object myIpAddress, object myVideoSignalingPortNumber);
	/// <summary>
	/// Same six fields as the list type, but typed: extension and both IP addresses as strings,
	/// terminal kind and both video signaling ports as ints.
	/// </summary>
	public delegate void DelegateTellaViaExpandOnTermInfo(string extensionNumber, int termKind, string ipAddress, int videoSignalingPortNumber, string myIpAddress, int myVideoSignalingPortNumber);
	/// <summary>
	/// Message waiting passes nothing, so a handler does not learn a count or a box from the event
	/// itself.
	/// </summary>
	public delegate void DelegateTellaViaExpandOnMessageWaiting();
	/// <summary>
	/// The result types from ButtonControl through LampControl all carry requestId and result ints.
	/// These are ten identical signatures as ten distinct types, each behind its own delegate
	/// field, so results of different requests never share a subscriber list.
	/// </summary>
	public delegate void DelegateTellaViaExpandOnPhoneButtonControlResult(int requestId, int result);
	public delegate void DelegateTellaViaExpandOnPhoneSetDisplayResult(int requestId, int result);
	public delegate void DelegateTellaViaExpandOnPhoneSetButtonInfoResult(int requestId, int result);
	public delegate void DelegateTellaViaExpandOnPhoneSetHookSwitchResult(int requestId, int result);
	public delegate void DelegateTellaViaExpandOnPhoneSetLampResult(int requestId, int result);
	public delegate void DelegateTellaViaExpandOnPhoneSetRingResult(int requestId, int result);
	public delegate void DelegateTellaViaExpandOnPhoneSetVolumeResult(int requestId, int result);
	public delegate void DelegateTellaViaExpandOnPhoneSetStatusMessagesResult(int requestId, int result);
	public delegate void DelegateTellaViaExpandOnPhoneDisplayControlResult(int requestId, int result);
	public delegate void DelegateTellaViaExpandOnPhoneLampControlResult(int requestId, int result);
	/// <summary>
	/// RTP encryption status is a single int, and it is declared among the result types without a
	/// request id.
	/// </summary>
	public delegate void DelegateTellaViaExpandOnRtpEncryptionStatus(int status);
	/// <summary>
	/// Reset terminal uses the same requestId-and-result shape as the result types above it.
	/// </summary>
	public delegate void DelegateTellaViaExpandOnResetTerminalResult(int requestId, int result);
	/// <summary>
	/// Date and time come as six separate ints rather than one DateTime, so the receiver must
	/// combine them and check their ranges itself.
	/// </summary>
	public delegate void DelegateTellaViaExpandOnSystemDateTime(string year, string month, string day, string week, string hour, string min, string sec);
	/// <summary>
	/// Two ints, icon type then icon indication.
	/// </summary>
	public delegate void DelegateTellaViaExpandOnShortcutIconUpdate(int iconType, int iconIndicate);
	/// <summary>
	/// The offhook request passes nothing.
	/// </summary>
	public delegate void DelegateTellaViaExpandOnPhoneStateOffhookRequest();

	/// <summary>
	/// The USB device component exposes one event carrying an int event id. The class keeps exactly
	/// one handler field and one delegate field for it.
	/// </summary>
	public delegate void DelegateCygUsbDevCtrlOnDeviceEvent(int eventId);

	/// <summary>
	/// Playback completion passes nothing. Recording completion on the next line passes a state,
	/// the box number string, an int message number, a date-time string and information text.
	/// </summary>
	public delegate void DelegateTellaViaExpSystemVmOnFinishPlayingVmMessage();
	public delegate void DelegateTellaViaExpSystemVmOnFinishRecordingVm(int state, string boxNo, int messageNo, string dateTime, string information);
	/// <summary>
	/// After the int count come ten object arguments: message numbers, date-times and informations,
	/// then caller name, caller number and length, then a second date-time, caller name, caller
	/// number and length set. Each must be cast by the receiver, and nothing in the signature
	/// checks that count matches their sizes.
	/// </summary>
	public delegate void DelegateTellaViaExpSystemVmOnVmMessageInfo(int count, object messageNos, object dateTimes, object informations, object callerName1, object callerNumber1, object length1, object dateTimes2, object callerName2, object callerNumber2, object length2);
	/// <summary>
	/// Box info passes an int count with box numbers and informations as two objects, which need a
	/// cast in the same way as the message-info arguments.
	/// </summary>
	public delegate void DelegateTellaViaExpSystemVmOnVmBoxInfo(int count, object boxNos, object informations);
	/// <summary>
	/// The voicemail result carries requestId and result ints, like the result types of the other
	/// components.
	/// </summary>
	public delegate void DelegateTellaViaExpSystemVmOnResult(int requestId, int result);
	/// <summary>
	/// The hazard event passes nothing.
	/// </summary>
	public delegate void DelegateTellaViaExpSystemVmOnVmHazard();
	/// <summary>
	/// Box counts is a single int.
	/// </summary>
	public delegate void DelegateTellaViaExpSystemVmOnVmBoxCounts(int count);
	/// <summary>
	/// Five ints: count, archive, ogmbitmask, status and selected greeting number. The mask arrives
	/// as a plain int, so any bit testing is left to the handler.
	/// </summary>
	public delegate void DelegateTellaViaExpSystemVmOnVmMessageCounts(int count, int archive, int ogmbitmask, int status, int selectGreetingNo);
	/// <summary>
	/// Box numbers travel as strings across the voicemail group, while message numbers are ints.
	/// Delete also carries the message date-time as a string.
	/// </summary>
	public delegate void DelegateTellaViaExpSystemVmOnDeleteVmMessage(string boxNo, int messageNo, string dateTime);
	/// <summary>
	/// Each All variant, for delete, save and new, takes only the box number string. The
	/// per-message variants add the int message number.
	/// </summary>
	public delegate void DelegateTellaViaExpSystemVmOnDeleteVmMessageAll(string boxNo);
	public delegate void DelegateTellaViaExpSystemVmOnSaveVmMessage(string boxNo, int messageNo);
	public delegate void DelegateTellaViaExpSystemVmOnSaveVmMessageAll(string boxNo);
	public delegate void DelegateTellaViaExpSystemVmOnNewVmMessage(string boxNo, int messageNo);
	public delegate void DelegateTellaViaExpSystemVmOnNewVmMessageAll(string boxNo);
	/// <summary>
	/// Status change names only the box. The new status itself is not an argument.
	/// </summary>
	public delegate void DelegateTellaViaExpSystemVmOnVmBoxStatusChange(string boxNo);
	/// <summary>
	/// Setting the active greeting passes the box number string and an int greeting number.
	/// </summary>
	public delegate void DelegateTellaViaExpSystemVmOnSetActiveGreetingVm(string boxNo, int greetingNo);

	/// <summary>
	/// The six agent-state types each take only the int ACD group. A single method added to several
	/// of these fields cannot tell from its argument which state fired.
	/// </summary>
	public delegate void DelegateTellaViaExpAcdOnAgentStateLoggedOff(int acdGroup);
	public delegate void DelegateTellaViaExpAcdOnAgentStateBusyAcd(int acdGroup);
	public delegate void DelegateTellaViaExpAcdOnAgentStateReady(int acdGroup);
	public delegate void DelegateTellaViaExpAcdOnAgentStateNotReady(int acdGroup);
	public delegate void DelegateTellaViaExpAcdOnAgentStateUnknown(int acdGroup);
	public delegate void DelegateTellaViaExpAcdOnAgentStateWorkingAfterCall(int acdGroup);
	/// <summary>
	/// Emergency offering passes the ACD group, key number and call kind as ints and an information
	/// string.
	/// </summary>
	public delegate void DelegateTellaViaExpAcdOnAcdEmergencyOffering(int acdGroup, int keyNumber, int callKind, string information);
	/// <summary>
	/// The ACD result uses the common requestId-and-result pair.
	/// </summary>
	public delegate void DelegateTellaViaExpAcdOnResult(int requestId, int result);

	/// <summary>
	/// File creation passes a result, the recording track and the file name. The file name string
	/// is the only locator a handler gets.
	/// </summary>
	public delegate void DelegateCygRecordOnFileMakedEvent(int result, int recordingTrack, string fileName);
	/// <summary>
	/// The recording message event carries a single int result.
	/// </summary>
	public delegate void DelegateCygRecordOnMessageEvent(int result);
	/// <summary>
	/// The license activate and deactivate types for recording, collaboration, video and data
	/// conference all take one int result, yet each component has its own pair of types and fields.
	/// The licensing component's own pair further down takes four ints instead.
	/// </summary>
	public delegate void DelegateCygRecordOnLicenseActivateEvent(int result);
	public delegate void DelegateCygRecordOnLicenseDeActivateEvent(int result);

	/// <summary>
	/// The smart-tag selection passes its menu information as one string.
	/// </summary>
	public delegate void DelegateCygLcsCollaboOnSelectOfficeSmartTagInfo(string menuInfo);
	/// <summary>
	/// Sign-in status changes arrive as a single int.
	/// </summary>
	public delegate void DelegateCygLcsCollaboOnLcsSigninStatusChange(int signinStatus);
	/// <summary>
	/// A presence update passes buddy name, buddy SIP URI and an int status. The delete type below
	/// identifies the buddy by SIP URI alone.
	/// </summary>
	public delegate void DelegateCygLcsCollaboOnUpdateLcsPresence(string buddyName, string buddySipUri, int buddyStatus);
	public delegate void DelegateCygLcsCollaboOnDeleteLcsPresenceBuddy(string buddySipUri);
	/// <summary>
	/// Watcher events are keyed the same way. Offer passes name and URI, update passes URI and an
	/// int permission, and delete passes only the URI.
	/// </summary>
	public delegate void DelegateCygLcsCollaboOnLcsPresenceWatcherOffer(string watcherName, string watcherSipUri);
	public delegate void DelegateCygLcsCollaboOnUpdateLcsPresenceWatcher(string watcherSipUri, int permission);
	public delegate void DelegateCygLcsCollaboOnDeleteLcsPresenceWatcher(string watcherSipUri);
	/// <summary>
	/// Session connect changes carry session id, session status and session type as three ints.
	/// </summary>
	public delegate void DelegateCygLcsCollaboOnUpdateSessionConnectStatusChange(int sessionId, int sessionStatus, int sessionType);
	/// <summary>
	/// The app-share or whiteboard invite repeats the three session ints and adds member name and
	/// member info strings.
	/// </summary>
	public delegate void DelegateCygLcsCollaboOnInviteForAppShareOrWhiteBoard(int sessionId, int sessionStatus, int sessionType, string memberName, string memberInfo);
	/// <summary>
	/// The collaboration error passes an int kind and an int detail.
	/// </summary>
	public delegate void DelegateCygLcsCollaboOnErrorInfo(int errKind, int errInfo);
	/// <summary>
	/// The received time is passed as a double. No conversion to DateTime happens in this
	/// declaration.
	/// </summary>
	public delegate void DelegateCygLcsCollaboOnReceiveMessage(int sessionId, string memberName, string memberInfo, string message);
	/// <summary>
	/// Update member passes the session id, member name and info strings, and an int
	/// myMemberStatus.
	/// </summary>
	public delegate void DelegateCygLcsCollaboOnUpdateMember(int sessionId, string memberName, string memberInfo, int myMemberStatus);
	public delegate void DelegateCygLcsCollaboOnLicenseActivateEvent(int result);
	public delegate void DelegateCygLcsCollaboOnLicenseDeActivateEvent(int result);

	/// <summary>
	/// The end, request and answer types all identify a video session by a conference handle
	/// string, passed as their first argument.
	/// </summary>
	public delegate void DelegateCygVideoOnEndVideoSession(string conferenceHandle);
	/// <summary>
	/// The request passes the handle, then requester nickname, the terminal as an int, and
	/// extension and IP address strings. The parameter spelled repuestTerminal is positional like
	/// the rest.
	/// </summary>
	public delegate void DelegateCygVideoOnStartVideoSessionRequest(string conferenceHandle, string requestNickname, int repuestTerminal, string requestExtension, string requestIpAddress);
	/// <summary>
	/// The answer passes the handle, an int answer code and an int Windows system error code.
	/// </summary>
	public delegate void DelegateCygVideoOnStartVideoSessionAnswer(string conferenceHandle, int answerCode, int windowsSystemErrorCode);
	/// <summary>
	/// The video error passes an int error code, a string handle named makeErrorHandle and an int
	/// Windows system error code.
	/// </summary>
	public delegate void DelegateCygVideoOnErrorVideo(int videoErrorCode, string makeErrorHandle, int windowsSystemErrorCode);
	public delegate void DelegateCygVideoOnLicenseActivateEvent(int result);
	public delegate void DelegateCygVideoOnLicenseDeActivateEvent(int result);
	/// <summary>
	/// The member count and member list are passed separately. The count is not checked against the
	/// list here.
	/// </summary>
	public delegate void DelegateCygVideoOnUpdateIndirectVideoMemberList(int updateType, string videoClientHandle, string nickname, int terminal, string extension, string ipAddress, int signalingPortNumber);

	/// <summary>
	/// Several fields here are plain objects, including the address, status, sub-status and time.
	/// Each needs a cast on the receiving side.
	/// </summary>
	public delegate void DelegateCygPresenceDoOnPresenceInformationEvent(string nickName, string extensionNumber, string terminalType, string mainStatus, string subStatus, string comment);
	/// <summary>
	/// The substatus list arrives as a single object, and the receiver must cast it.
	/// </summary>
	public delegate void DelegateCygPresenceDoOnSubstatusInformationEvent(object subStatusList);
	/// <summary>
	/// The response time is a double and the payload an object. Neither is converted here.
	/// </summary>
	public delegate void DelegateCygPresenceDoOnPresenceUpDateResponceEvent(int result, int cause, string nickName, string extensionNumber);
	/// <summary>
	/// The presence response carries result, cause and execId as ints.
	/// </summary>
	public delegate void DelegateCygPresenceDoOnPresenceResponceEvent(int result, int cause, int execId);

	/// <summary>
	/// Error information is an untyped object, while the license counts are plain ints.
	/// </summary>
	public delegate void DelegateCygLicenseOnLicenseInfoEvent(int result, int reason, object activateLicenses);
	/// <summary>
	/// The licensing component's activate and deactivate types take result, reason, error and
	/// number as four ints. Forced deactivation below takes no arguments.
	/// </summary>
	public delegate void DelegateCygLicenseOnLicenseActivateEvent(int result, int reason, int error, int number);
	public delegate void DelegateCygLicenseOnLicenseDeActivateEvent(int result, int reason, int error, int number);
	/// <summary>
	/// Forced deactivation passes nothing, so a handler cannot tell from the event which license
	/// was affected.
	/// </summary>
	public delegate void DelegateCygLicenseOnLicenseForcedDeActivateEvent();
	
	public delegate void DelegateCygDataConferenceOnLicenseActivate(int result);
	public delegate void DelegateCygDataConferenceOnLicenseDeActivate(int result);
	/// <summary>
	/// Data conference start passes a single int start code.
	/// </summary>
	public delegate void DelegateCygDataConferenceOnStart(int startCode);
	/// <summary>
	/// The handler writes its accept decision back through the ref parameter. Over a multicast
	/// delegate every subscriber sees the value left by the one before it, and the caller gets the
	/// value left by the last one.
	/// </summary>
	public delegate void DelegateCygDataConferenceOnInvite(string gId, string masterExtension, string masterIpAddress);
	/// <summary>
	/// Invite cancel takes the same three strings as the invite type: group id, master extension
	/// and master IP address. All are passed by value, so a handler cannot send a value back to the
	/// raiser through them.
	/// </summary>
	public delegate void DelegateCygDataConferenceOnInviteCancel(string gId, string masterExtension, string masterIpAddress);
	/// <summary>
	/// A reply passes an int answer code and the answering side's extension and IP address strings.
	/// </summary>
	public delegate void DelegateCygDataConferenceOnReply(int answerCode, string answerExtension, string answerIpAddress);
	/// <summary>
	/// Same ref contract as the invite delegate above: the accept flag set by the handler is what
	/// flows back to the caller, and chained subscribers can overwrite each other's choice.
	/// </summary>
	public delegate void DelegateCygDataConferenceOnReplyToInvite(int replyCode);
	/// <summary>
	/// Add member and end pass nothing.
	/// </summary>
	public delegate void DelegateCygDataConferenceOnAddMember();
	public delegate void DelegateCygDataConferenceOnEnd();
	/// <summary>
	/// Leave passes the leaving party's extension and IP address strings.
	/// </summary>
	public delegate void DelegateCygDataConferenceOnLeave(string leaveExtension, string leaveIpAddress);
	/// <summary>
	/// The flag is passed by ref so the handler can answer the end request. With several
	/// subscribers, the last writer decides.
	/// </summary>
	public delegate void DelegateCygDataConferenceOnEndRequest();
	/// <summary>
	/// The member list is an untyped object.
	/// </summary>
	public delegate void DelegateCygDataConferenceOnMemberList(object memberUserName, object memberIpAddress, object memberExtension, object memberParticipate, object memberIsMaster);
	/// <summary>
	/// The data-conference error passes an int code, the group id string and an IP address string.
	/// </summary>
	public delegate void DelegateCygDataConferenceOnErrorInfo(int errorCode, string gId, string ipAddress);

	public partial class RemoteObjectClass : System.MarshalByRefObject
	{
		#region Constants

		/// <summary>
		/// リモーティング対象外のメソッドにおいて、返却値がint値の時の値
		/// </summary>
		public const int S_REMOTING_EXCLUSION = 0x40601;

		/// <summary>
		/// リモーティング対象外のメソッドにおいて、返却値がint値の出力パラメータ値の時の値
		/// </summary>
		public const int OUT_INT_REMOTING_EXCLUSION = 0;

		/// <summary>
		/// リモーティング対象外のメソッドにおいて、返却値がString値の出力パラメータ値の時の値
		/// </summary>
		public const string OUT_STR_REMOTING_EXCLUSION = "";

		/// <summary>
		/// リモーティング対象外のメソッドにおいて、返却値がオブジェクト値の出力パラメータ値の時の値
		/// </summary>
		public const Object OUT_OBJ_REMOTING_EXCLUSION = null;

		#endregion

		#region Constants

		// プロパティ
		public const int stateIsLockOff						= 0;						// ロックOFF
		/// <summary>
		/// Lock states are plain ints, 0 for off and 1 for on. Any value written into the
		/// lock-state arrays should be one of these two.
		/// </summary>
		public const int stateIsLockOn						= 1;						// ロックON

		// メソッド（CT制御用）
		public const int methodIsSynchronization			= 0x00000000;				// 同期処理
		/// <summary>
		/// The CT-control pair below reuses the values 0 and 1. A stored int therefore cannot tell
		/// which constant set it came from; the meaning depends on which slot of a lock-state array
		/// is read.
		/// </summary>
		public const int methodIsAsynchronous				= 0x00000001;				// 非同期処理

		// メソッド（ライフサイクル制御用）
		public const int methodIsExclusion					= 0x00000000;				// 占有
		/// <summary>
		/// Exclusion and resident state share the numeric values of the synchronous and
		/// asynchronous constants above. Do not compare across the two sets.
		/// </summary>
		public const int methodIsState						= 0x00000001;				// 常駐状態

		#endregion

		#region Member Variable
		
		/// <summary>
		/// Recorded for the connected client. Nothing in this part of the class reads or writes it.
		/// </summary>
		private int m_clientProcessId;									// クライアントのプロセスID

		/// <summary>
		/// The component is reachable through three fields: the concrete class type, its interface
		/// type, and its event-source type. All three start null, so each must be checked, or
		/// assigned, before use.
		/// </summary>
		public BraraRix.CygCmn m_cygCmn = null;		// ICygCmnの内部実装オブジェクト
		/// <summary>
		/// Method calls should go through this interface-typed field. It starts null until
		/// assigned.
		/// </summary>
		public BraraRix.ICygCmn m_cygCmn_interface = null;		// ICygCmnのインターフェース
		/// <summary>
		/// Event subscription uses this event-interface field; handlers are added to and removed
		/// from it, not from the class-typed field.
		/// </summary>
		public BraraRix._ICygCmnEvents_Event m_cygCmn_delegate = null;		// ICygCmnの内部実装オブジェクト
												// ICygCmnのイベントを受信するためのデリゲート
		private int[][]		methodsIsStateCygCmn = null;					// ICygCmnのメソッドのロック状態を保持する配列


		// For [TellaViaBasic]
		public BraraRix.TellaViaBasic m_tellaViaBasic = null;		// ITellaViaBasicの内部実装オブジェクト
		/// <summary>
		/// Interface and event fields follow the same three-field pattern as the common component.
		/// Each one starts null independently of the others.
		/// </summary>
		public BraraRix.ITellaViaBasic m_tellaViaBasic_interface = null;		// ITellaViaBasicのインターフェース
		/// <summary>
		/// Typed as the event interface, this reference reaches only the component's events. Method
		/// calls need the interface-typed field above, which holds the same component under another
		/// type.
		/// </summary>
		public BraraRix._ITellaViaBasicEvents_Event m_tellaViaBasic_delegate = null;		// ITellaViaBasicの内部実装オブジェクト
												// ITellaViaBasicのイベントを受信するためのデリゲート
		
		/////////////////////////////////////////////////////////////
		// イベントハンドラ格納用
		// 同期対策用 
		public BraraRix._ITellaViaBasicEvents_OnLoginCompleteBySoftPhoneEventHandler   eventTelBasicOnLoginCompleteBySoftPhoneEventHandler = null;	        // OnLoginCompleteBySoftPhoneイベント
		/// <summary>
		/// Each field in this block holds one component handler instance for the event named in the
		/// field. Keeping the instance lets the same delegate be passed when it is removed from the
		/// event, and removal matches only a delegate with the same target and method. The field
		/// reference also keeps the handler reachable by the garbage collector while it is set.
		/// </summary>
		public BraraRix._ITellaViaBasicEvents_OnLoginCompleteByCtiEventHandler          eventTelBasicOnLoginCompleteByCtiEventHandler = null;	        // OnLoginCompleteByCtiイベント
		/// <summary>
		/// The field name spells SoftPhone while its handler type spells Softphone. Search for both
		/// spellings when tracing this event.
		/// </summary>
		public BraraRix._ITellaViaBasicEvents_OnLoginErrorBySoftphoneEventHandler       eventTelBasicOnLoginErrorBySoftPhoneEventHandler = null;	        // OnLoginErrorBySoftPhoneイベント
		public BraraRix._ITellaViaBasicEvents_OnLoginErrorByCtiEventHandler             eventTelBasicOnLoginErrorByCtiEventHandler = null;	        // OnLoginErrorByCtiイベント
		public BraraRix._ITellaViaBasicEvents_OnLoginOverrideEventHandler               eventTelBasicOnLoginOverrideEventHandler = null;	        // OnLoginOverrideイベント
		public BraraRix._ITellaViaBasicEvents_OnCallStateIdleEventHandler               eventTelBasicOnCallStateIdleEventHandler = null;	        // OnCallStateIdleイベント
		public BraraRix._ITellaViaBasicEvents_OnCallStateDialToneEventHandler           eventTelBasicOnCallStateDialToneEventHandler = null;	        // OnCallStateDialToneイベント
		public BraraRix._ITellaViaBasicEvents_OnCallStateDialingEventHandler            eventTelBasicOnCallStateDialingEventHandler = null;	        // OnCallStateDialingイベント
		public BraraRix._ITellaViaBasicEvents_OnCallStateRingBackEventHandler           eventTelBasicOnCallStateRingBackEventHandler = null;	        // OnCallStateRingBackイベント
		public BraraRix._ITellaViaBasicEvents_OnCallStateBusyEventHandler               eventTelBasicOnCallStateBusyEventHandler = null;	        // OnCallStateBusyイベント
		public BraraRix._ITellaViaBasicEvents_OnCallStateConnectedEventHandler          eventTelBasicOnCallStateConnectedEventHandler = null;	        // OnCallStateConnectedイベント
		public BraraRix._ITellaViaBasicEvents_OnCallStateProceedingEventHandler         eventTelBasicOnCallStateProceedingEventHandler = null;	        // OnCallStateProceedingイベント
		public BraraRix._ITellaViaBasicEvents_OnCallStateOnHoldEventHandler             eventTelBasicOnCallStateOnHoldEventHandler = null;	        // OnCallStateOnHoldイベント
		public BraraRix._ITellaViaBasicEvents_OnCallStateOnHoldPendingTransferEventHandler eventTelBasicOnCallStateOnHoldPendingTransferEventHandler = null;	        // OnCallStateOnHoldPendingTransferイベント
		public BraraRix._ITellaViaBasicEvents_OnCallStateUnknownEventHandler            eventTelBasicOnCallStateUnknownEventHandler = null;	        // OnCallStateUnknownイベント
		/// <summary>
		/// The offering handler is the only call-state handler whose matching namespace delegate
		/// type takes three ints rather than two.
		/// </summary>
		public BraraRix._ITellaViaBasicEvents_OnCallStateOfferingEventHandler           eventTelBasicOnCallStateOfferingEventHandler = null;	        // OnCallStateOfferingイベント
		public BraraRix._ITellaViaBasicEvents_OnCallStateConferencedEventHandler        eventTelBasicOnCallStateConferencedEventHandler = null;	        // OnCallStateConferencedイベント
		public BraraRix._ITellaViaBasicEvents_OnCallStateOnHoldPendConfEventHandler     eventTelBasicOnCallStateOnHoldPendConfEventHandler = null;	        // OnCallStateOnHoldPendConfイベント
		public BraraRix._ITellaViaBasicEvents_OnCallStateDisconnectedEventHandler       eventTelBasicOnCallStateDisconnectedEventHandler = null;	        // OnCallStateDisconnectedイベント
		public BraraRix._ITellaViaBasicEvents_OnCallStateSpecialInfoEventHandler        eventTelBasicOnCallStateSpecialInfoEventHandler = null;	        // OnCallStateSpecialInfoイベント
		public BraraRix._ITellaViaBasicEvents_OnCallInfoStateBearerModeEventHandler     eventTelBasicOnCallInfoStateBearerModeEventHandler = null;	        // OnCallInfoStateBearerModeイベント
		public BraraRix._ITellaViaBasicEvents_OnCallInfoStateCallerIdEventHandler       eventTelBasicOnCallInfoStateCallerIdEventHandler = null;	        // OnCallInfoStateCallerIdイベント
		public BraraRix._ITellaViaBasicEvents_OnCallInfoStateCalledIdEventHandler       eventTelBasicOnCallInfoStateCalledIdEventHandler = null;	        // OnCallInfoStateCalledIdイベント
		public BraraRix._ITellaViaBasicEvents_OnCallInfoStateRedirectingIdEventHandler  eventTelBasicOnCallInfoStateRedirectingIdEventHandler = null;	        // OnCallInfoStateRedirectingIdイベント
		public BraraRix._ITellaViaBasicEvents_OnCallInfoStateConnectedIdEventHandler    eventTelBasicOnCallInfoStateConnectedIdEventHandler = null;	        // OnCallInfoStateConnectedIdイベント
		public BraraRix._ITellaViaBasicEvents_OnCallInfoStateOriginEventHandler         eventTelBasicOnCallInfoStateOriginEventHandler = null;	        // OnCallInfoStateOriginイベント
		public BraraRix._ITellaViaBasicEvents_OnCallInfoStateReasonEventHandler         eventTelBasicOnCallInfoStateReasonEventHandler = null;	        // OnCallInfoStateReasonイベント
		public BraraRix._ITellaViaBasicEvents_OnCallInfoStateTrunkEventHandler          eventTelBasicOnCallInfoStateTrunkEventHandler = null;		// OnCallInfoStateTrunkイベント
		public BraraRix._ITellaViaBasicEvents_OnPhoneShowDisplayEventHandler            eventTelBasicOnPhoneShowDisplayEventHandler = null;	        // OnPhoneShowDisplayイベント
		public BraraRix._ITellaViaBasicEvents_OnPhoneClearDisplayEventHandler           eventTelBasicOnPhoneClearDisplayEventHandler = null;	        // OnPhoneClearDisplayイベント
		/// <summary>
		/// The key-lamp handler pairs with the namespace key-lamp delegate type, whose four
		/// arguments are all object.
		/// </summary>
		public BraraRix._ITellaViaBasicEvents_OnPhoneStatusKeyLampEventHandler          eventTelBasicOnPhoneStatusKeyLampEventHandler = null;	        // OnPhoneStatusKeyLampイベント
		public BraraRix._ITellaViaBasicEvents_OnPhoneStatusLampEventHandler             eventTelBasicOnPhoneStatusLampEventHandler = null;	        // OnPhoneStatusLampイベント
		public BraraRix._ITellaViaBasicEvents_OnPhoneShowTalkTimeEventHandler           eventTelBasicOnPhoneShowTalkTimeEventHandler = null;	        // OnPhoneShowTalkTimeイベント
		public BraraRix._ITellaViaBasicEvents_OnPhoneDateTimeEventHandler               eventTelBasicOnPhoneDateTimeEventHandler = null;	        // OnPhoneDateTimeイベント
		public BraraRix._ITellaViaBasicEvents_OnTimeFormatEventHandler                  eventTelBasicOnTimeFormatEventHandler = null;	        // OnTimeFormatイベント
		public BraraRix._ITellaViaBasicEvents_OnLogoutEventHandler                      eventTelBasicOnLogoutEventHandler = null;	        // OnLogoutイベント
		public BraraRix._ITellaViaBasicEvents_OnMakeCallResultEventHandler              eventTelBasicOnMakeCallResultEventHandler = null;	        // OnMakeCallResultイベント
		public BraraRix._ITellaViaBasicEvents_OnDialResultEventHandler                  eventTelBasicOnDialResultEventHandler = null;	        // OnDialResultイベント
		public BraraRix._ITellaViaBasicEvents_OnHoldResultEventHandler                  eventTelBasicOnHoldResultEventHandler = null;	        // OnHoldResultイベント
		public BraraRix._ITellaViaBasicEvents_OnAnswerResultEventHandler                eventTelBasicOnAnswerResultEventHandler = null;	        // OnAnswerResultイベント
		public BraraRix._ITellaViaBasicEvents_OnPrepareAddToConferenceResultEventHandler eventTelBasicOnPrepareAddToConferenceResultEventHandler = null;	        // OnPrepareAddToConferenceResultイベント
		public BraraRix._ITellaViaBasicEvents_OnSetupConferenceResultEventHandler       eventTelBasicOnSetupConferenceResultEventHandler = null;	        // OnSetupConferenceResultイベント
		/// <summary>
		/// The forward-result handler pairs with the forward-result delegate type that carries
		/// object arguments for mode and destination.
		/// </summary>
		public BraraRix._ITellaViaBasicEvents_OnForwardResultEventHandler               eventTelBasicOnForwardResultEventHandler = null;	        // OnForwardResultイベント
		public BraraRix._ITellaViaBasicEvents_OnParkResultEventHandler                  eventTelBasicOnParkResultEventHandler = null;		// OnParkResultイベント
		public BraraRix._ITellaViaBasicEvents_OnUnparkResultEventHandler                eventTelBasicOnUnparkResultEventHandler = null;	        // OnUnparkResultイベント
		public BraraRix._ITellaViaBasicEvents_OnPickupResultEventHandler                eventTelBasicOnPickupResultEventHandler = null;	        // OnPickupResultイベント
		public BraraRix._ITellaViaBasicEvents_OnDropResultEventHandler                  eventTelBasicOnDropResultEventHandler = null;		// OnDropResultイベント
		public BraraRix._ITellaViaBasicEvents_OnUnholdResultEventHandler                eventTelBasicOnUnholdResultEventHandler = null;	        // OnUnholdResultイベント
		public BraraRix._ITellaViaBasicEvents_OnSetupTransferResultEventHandler         eventTelBasicOnSetupTransferResultEventHandler = null;	        // OnSetupTransferResultイベント
		public BraraRix._ITellaViaBasicEvents_OnCompleteTransferResultEventHandler      eventTelBasicOnCompleteTransferResultEventHandler = null;	        // OnCompleteTransferResultイベント
		public BraraRix._ITellaViaBasicEvents_OnBlindTransferResultEventHandler         eventTelBasicOnBlindTransferResultEventHandler = null;	        // OnBlindTransferResultイベント
		public BraraRix._ITellaViaBasicEvents_OnRedirectResultEventHandler              eventTelBasicOnRedirectResultEventHandler = null;	        // OnRedirectResultイベント
		public BraraRix._ITellaViaBasicEvents_OnSwapHoldResultEventHandler              eventTelBasicOnSwapHoldResultEventHandler = null;	        // OnSwapHoldResultイベント
		public BraraRix._ITellaViaBasicEvents_OnAddToConferenceResultEventHandler       eventTelBasicOnAddToConferenceResultEventHandler = null;	        // OnAddToConferenceResultイベント
		public BraraRix._ITellaViaBasicEvents_OnSecureCallResultEventHandler            eventTelBasicOnSecureCallResultEventHandler = null;	        // OnSecureCallResultイベント
		public BraraRix._ITellaViaBasicEvents_OnCompleteCallResultEventHandler          eventTelBasicOnCompleteCallResultEventHandler = null;	        // OnCompleteCallResultイベント
		/// <summary>
		/// The handler type name and the field name are spelled differently. Searching for one will
		/// not find the other.
		/// </summary>
		public BraraRix._ITellaViaBasicEvents_OnUnompleteCallResultEventHandler         eventTelBasicOnUncompleteCallResultEventHandler = null;	        // OnUncompleteCallResultイベント
		/// <summary>
		/// The BreakIn handler and the ones below it, for RedirectionId, key icon, key display,
		/// display page, forward info and incoming call, follow the same one-field-per-event rule.
		/// Each is null until assigned.
		/// </summary>
		public BraraRix._ITellaViaBasicEvents_OnBreakInResultEventHandler               eventTelBasicOnBreakInResultEventHandler = null;	        // OnBreakInResultイベント
		public BraraRix._ITellaViaBasicEvents_OnCallInfoStateRedirectionIdEventHandler  eventTelBasicOnCallInfoStateRedirectionIdEventHandler = null;	        // OnCallInfoStateRedirectionIdイベント
		public BraraRix._ITellaViaBasicEvents_OnPhoneStatusKeyIconEventHandler          eventTelBasicOnPhoneStatusKeyIconEventHandler = null;		// OnPhoneStatusKeyIconイベント
		public BraraRix._ITellaViaBasicEvents_OnPhoneStatusKeyDisplayEventHandler       eventTelBasicOnPhoneStatusKeyDisplayEventHandler = null;	// OnPhoneStatusKeyDisplayイベント
		public BraraRix._ITellaViaBasicEvents_OnDisplayPageDesilessEventHandler         eventTelBasicOnDisplayPageDesilessEventHandler = null;		// OnDisplayPageDesilessイベント
		public BraraRix._ITellaViaBasicEvents_OnForwardInfoEventHandler                 eventTelBasicOnForwardInfoEventHandler = null;		// OnForwardInfoイベント
		public BraraRix._ITellaViaBasicEvents_OnIncomingCallEventHandler                eventTelBasicOnIncomingCallEventHandler = null;		// OnIncomingCallイベント

		
		/////////////////////////////////////////////////////////////

		private int[][]		methodsIsStateTellaViaBasic = null;			// ITellaViaBasicのメソッドのロック状態を保持する配列


		// For [TellaViaExpand]
		public BraraRix.TellaViaExpand m_tellaViaExpand = null;		// ITellaViaExpandの内部実装オブジェクト
		/// <summary>
		/// The expansion component repeats the three-reference layout: class object, method
		/// interface and event interface, each starting null on its own.
		/// </summary>
		public BraraRix.ITellaViaExpand m_tellaViaExpand_interface = null;		// ITellaViaExpandのインターフェース
		public BraraRix._ITellaViaExpandEvents_Event m_tellaViaExpand_delegate = null;		// ITellaViaExpandの内部実装オブジェクト
												// ITellaViaExpandのイベントを受信するためのデリゲート
		
		/////////////////////////////////////////////////////////////
		// イベントハンドラ格納用
		// 同期対策用 
		public BraraRix._ITellaViaExpandEvents_OnPhoneStateDisplayEventHandler eventTelExpandOnPhoneStateDisplayEventHandler = null;			// OnPhoneStateDisplayイベント
		/// <summary>
		/// The expansion handler fields follow the same order as the expansion delegate types
		/// declared at namespace level. A missing field in either list can be spotted by walking
		/// both side by side.
		/// </summary>
		public BraraRix._ITellaViaExpandEvents_OnPhoneStateConnectedEventHandler eventTelExpandOnPhoneStateConnectedEventHandler = null;		// OnPhoneStateConnectedイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneStateDisConnectedEventHandler  eventTelExpandOnPhoneStateDisConnectedEventHandler = null;	// OnPhoneStateDisConnectedイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneButtonInfoEventHandler        eventTelExpandOnPhoneButtonInfoEventHandler = null;		// OnPhoneButtonInfoイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneButtonStateEventHandler       eventTelExpandOnPhoneButtonStateEventHandler = null;		// OnPhoneButtonStateイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneStateHandsetHookSwitchEventHandler eventTelExpandOnPhoneStateHandsetHookSwitchEventHandler = null;	// OnPhoneStateHandsetHookSwitchイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneStateHandsetVolumeEventHandler   eventTelExpandOnPhoneStateHandsetVolumeEventHandler = null;		// OnPhoneStateHandsetVolumeイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneStateHeadsetHookSwitchEventHandler eventTelExpandOnPhoneStateHeadsetHookSwitchEventHandler = null;	// OnPhoneStateHeadsetHookSwitchイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneStateHeadsetVolumeEventHandler eventTelExpandOnPhoneStateHeadsetVolumeEventHandler = null;		// OnPhoneStateHeadsetVolumeイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneStateSpeakerHookSwitchEventHandler eventTelExpandOnPhoneStateSpeakerHookSwitchEventHandler = null;	// OnPhoneStateSpeakerHookSwitchイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneStateSpeakerVolumeEventHandler eventTelExpandOnPhoneStateSpeakerVolumeEventHandler = null;		// OnPhoneStateSpeakerVolumeイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneStateLampEventHandler        eventTelExpandOnPhoneStateLampEventHandler = null;		// OnPhoneStateLampイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneStateRingEventHandler        eventTelExpandOnPhoneStateRingEventHandler = null;		// OnPhoneStateRingイベント
		/// <summary>
		/// The name doubles Event as eventTelExpandOnFtpEventEventHandler because the event itself
		/// is named OnFtpEvent.
		/// </summary>
		public BraraRix._ITellaViaExpandEvents_OnFtpEventEventHandler              eventTelExpandOnFtpEventEventHandler = null;			// OnFtpEventイベント
		public BraraRix._ITellaViaExpandEvents_OnCallingPartyListEventHandler      eventTelExpandOnCallingPartyListEventHandler = null;		// OnCallingPartyListイベント
		public BraraRix._ITellaViaExpandEvents_OnTermInfoListEventHandler          eventTelExpandOnTermInfoListEventHandler = null;		// OnTermInfoListイベント
		public BraraRix._ITellaViaExpandEvents_OnTermInfoEventHandler              eventTelExpandOnTermInfoEventHandler = null;		// OnTermInfoイベント
		public BraraRix._ITellaViaExpandEvents_OnMessageWaitingEventHandler        eventTelExpandOnMessageWaitingEventHandler = null;		// OnMessageWaitingイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneButtonControlResultEventHandler eventTelExpandOnPhoneButtonControlResultEventHandler = null;	// OnPhoneButtonControlResultイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneSetDisplayResultEventHandler eventTelExpandOnPhoneSetDisplayResultEventHandler = null;		// OnPhoneSetDisplayResultイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneSetButtonInfoResultEventHandler eventTelExpandOnPhoneSetButtonInfoResultEventHandler = null;		// OnPhoneSetButtonInfoResultイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneSetHookSwitchResultEventHandler eventTelExpandOnPhoneSetHookSwitchResultEventHandler = null;	// OnPhoneSetHookSwitchResultイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneSetLampResultEventHandler    eventTelExpandOnPhoneSetLampResultEventHandler = null;		// OnPhoneSetLampResultイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneSetRingResultEventHandler    eventTelExpandOnPhoneSetRingResultEventHandler = null;		// OnPhoneSetRingResultイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneSetVolumeResultEventHandler  eventTelExpandOnPhoneSetVolumeResultEventHandler = null;		// OnPhoneSetVolumeResultイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneSetStatusMessagesResultEventHandler eventTelExpandOnPhoneSetStatusMessagesResultEventHandler = null;	// OnPhoneSetStatusMessagesResultイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneDisplayControlResultEventHandler eventTelExpandOnPhoneDisplayControlResultEventHandler = null;		// OnPhoneDisplayControlResultイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneLampControlResultEventHandler eventTelExpandOnPhoneLampControlResultEventHandler = null;		// OnPhoneLampControlResultイベント
		public BraraRix._ITellaViaExpandEvents_OnRtpEncryptionStatusEventHandler   eventTelExpandOnRtpEncryptionStatusEventHandler = null;		// OnRtpEncryptionStatusイベント
		public BraraRix._ITellaViaExpandEvents_OnResetTerminalResultEventHandler   eventTelExpandOnResetTerminalResultEventHandler = null;		// OnResetTerminalResultイベント
		public BraraRix._ITellaViaExpandEvents_OnSystemDateTimeEventHandler        eventTelExpandOnSystemDateTimeEventHandler = null;		// OnSystemDateTimeイベント
		public BraraRix._ITellaViaExpandEvents_OnShortcutIconUpdateEventHandler    eventTelExpandOnShortcutIconUpdateEventHandler = null;		// OnShortcutIconUpdateイベント
		public BraraRix._ITellaViaExpandEvents_OnPhoneStateOffhookRequestEventHandler eventTelExpandOnPhoneStateOffhookRequestEventHandler = null;		// OnPhoneStateOffhookRequestイベント
		
		/////////////////////////////////////////////////////////////

		private int[][]		methodsIsStateTellaViaExpand = null;			// ITellaViaExpandのメソッドのロック状態を保持する配列


		// For [CygUsbDevCtrl]
		public BraraRix.CygUsbDevCtrl m_cygUsbDevCtrl = null;		// ICygUsbDevCtrlの内部実装オブジェクト
		/// <summary>
		/// The USB component has its own class, interface and event-interface references,
		/// independent of all the other components.
		/// </summary>
		public BraraRix.ICygUsbDevCtrl m_cygUsbDevCtrl_interface = null;		// ICygUsbDevCtrlのインターフェース
		public BraraRix._ICygUsbDevCtrlEvents_Event m_cygUsbDevCtrl_delegate = null;		// ICygUsbDevCtrlの内部実装オブジェクト
												// ICygUsbDevCtrlのイベントを受信するためのデリゲート
		
		/////////////////////////////////////////////////////////////
		// イベントハンドラ格納用
		// 同期対策用 
		public BraraRix._ICygUsbDevCtrlEvents_OnDeviceEventEventHandler	eventUsbDevCtrlOnDeviceEventEventHandler = null;		// OnDeviceEventイベント
		
		/////////////////////////////////////////////////////////////

		private int[][]		methodsIsStateCygUsbDevCtrl = null;			// ICygUsbDevCtrlのメソッドのロック状態を保持する配列


		// For [TellaViaExpSystemVm]
		public BraraRix.TellaViaExpSystemVm m_tellaViaExpSystemVm = null;		// ITellaViaExpSystemVmの内部実装オブジェクト
		/// <summary>
		/// The voicemail component's three references start null, like those of every other
		/// component.
		/// </summary>
		public BraraRix.ITellaViaExpSystemVm m_tellaViaExpSystemVm_interface = null;		// ITellaViaExpSystemVmのインターフェース
		public BraraRix._ITellaViaExpSystemVmEvents_Event m_tellaViaExpSystemVm_delegate = null;		// ITellaViaExpSystemVmの内部実装オブジェクト
												// ITellaViaExpSystemVmのイベントを受信するためのデリゲート
		
		/////////////////////////////////////////////////////////////
		// イベントハンドラ格納用
		// 同期対策用 
		public BraraRix._ITellaViaExpSystemVmEvents_OnFinishPlayingVmMessageEventHandler eventTelExpSystemVmOnFinishPlayingVmMessageEventHandler = null;		// OnFinishPlayingVmMessageイベント
		/// <summary>
		/// The voicemail handler fields follow the order of the voicemail delegate types at
		/// namespace level.
		/// </summary>
		public BraraRix._ITellaViaExpSystemVmEvents_OnFinishRecordingVmEventHandler	eventTelExpSystemVmOnFinishRecordingVmEventHandler = null;		// OnFinishRecordingVmイベント
		public BraraRix._ITellaViaExpSystemVmEvents_OnVmMessageInfoEventHandler		eventTelExpSystemVmOnVmMessageInfoEventHandler = null;		// OnVmMessageInfoイベント
		public BraraRix._ITellaViaExpSystemVmEvents_OnVmBoxInfoEventHandler		eventTelExpSystemVmOnVmBoxInfoEventHandler = null;		// OnVmBoxInfoイベント
		/// <summary>
		/// This OnResult handler type comes from the voicemail event interface. The ACD group has
		/// its own OnResult handler type with the same short name, told apart only by the interface
		/// prefix and by TelExpSystemVm or TelExpAcd in the field name.
		/// </summary>
		public BraraRix._ITellaViaExpSystemVmEvents_OnResultEventHandler		eventTelExpSystemVmOnResultEventHandler = null;		// OnResultイベント
		public BraraRix._ITellaViaExpSystemVmEvents_OnVmHazardEventHandler		eventTelExpSystemVmOnVmHazardEventHandler = null;		// OnVmHazardイベント
		public BraraRix._ITellaViaExpSystemVmEvents_OnVmBoxCountsEventHandler		eventTelExpSystemVmOnVmBoxCountsEventHandler = null;		// OnVmBoxCountsイベント
		public BraraRix._ITellaViaExpSystemVmEvents_OnVmMessageCountsEventHandler		eventTelExpSystemVmOnVmMessageCountsEventHandler = null;		// OnVmMessageCountsイベント
		public BraraRix._ITellaViaExpSystemVmEvents_OnDeleteVmMessageEventHandler		eventTelExpSystemVmOnDeleteVmMessageEventHandler = null;		// OnDeleteVmMessageイベント
		public BraraRix._ITellaViaExpSystemVmEvents_OnDeleteVmMessageAllEventHandler	eventTelExpSystemVmOnDeleteVmMessageAllEventHandler = null;		// OnDeleteVmMessageAllイベント
		public BraraRix._ITellaViaExpSystemVmEvents_OnSaveVmMessageEventHandler		eventTelExpSystemVmOnSaveVmMessageEventHandler = null;		// OnSaveVmMessageイベント
		public BraraRix._ITellaViaExpSystemVmEvents_OnSaveVmMessageAllEventHandler	eventTelExpSystemVmOnSaveVmMessageAllEventHandler = null;		// OnSaveVmMessageAllイベント
		public BraraRix._ITellaViaExpSystemVmEvents_OnNewVmMessageEventHandler		eventTelExpSystemVmOnNewVmMessageEventHandler = null;		// OnNewVmMessageイベント
		public BraraRix._ITellaViaExpSystemVmEvents_OnNewVmMessageAllEventHandler	eventTelExpSystemVmOnNewVmMessageAllEventHandler = null;		// OnNewVmMessageAllイベント
		public BraraRix._ITellaViaExpSystemVmEvents_OnVmBoxStatusChangeEventHandler	eventTelExpSystemVmOnVmBoxStatusChangeEventHandler = null;		// OnVmBoxStatusChangeイベント
		public BraraRix._ITellaViaExpSystemVmEvents_OnSetActiveGreetingVmEventHandler	eventTelExpSystemVmOnSetActiveGreetingVmEventHandler = null;		// OnSetActiveGreetingVmイベント
		
		/////////////////////////////////////////////////////////////

		private int[][]		methodsIsStateTellaViaExpSystemVm = null;			// ITellaViaExpSystemVmのメソッドのロック状態を保持する配列


		// For [TellaViaExpAcd]
		public BraraRix.TellaViaExpAcd m_tellaViaExpAcd = null;		// ITellaViaExpAcdの内部実装オブジェクト
		/// <summary>
		/// The ACD component's references follow the same three-field layout.
		/// </summary>
		public BraraRix.ITellaViaExpAcd m_tellaViaExpAcd_interface = null;		// ITellaViaExpAcdのインターフェース
		public BraraRix._ITellaViaExpAcdEvents_Event m_tellaViaExpAcd_delegate = null;		// ITellaViaExpAcdの内部実装オブジェクト
												// ITellaViaExpAcdのイベントを受信するためのデリゲート
		
		/////////////////////////////////////////////////////////////
		// イベントハンドラ格納用
		// 同期対策用 
		public BraraRix._ITellaViaExpAcdEvents_OnAgentStateLoggedOffEventHandler eventTelExpAcdOnAgentStateLoggedOffEventHandler = null;		// OnAgentStateLoggedOffイベント
		/// <summary>
		/// The six agent-state handler fields each pair with an agent-state delegate type that
		/// takes only the ACD group.
		/// </summary>
		public BraraRix._ITellaViaExpAcdEvents_OnAgentStateBusyAcdEventHandler	eventTelExpAcdOnAgentStateBusyAcdEventHandler = null;		// OnAgentStateBusyAcdイベント
		public BraraRix._ITellaViaExpAcdEvents_OnAgentStateReadyEventHandler	eventTelExpAcdOnAgentStateReadyEventHandler = null;		// OnAgentStateReadyイベント
		public BraraRix._ITellaViaExpAcdEvents_OnAgentStateNotReadyEventHandler	eventTelExpAcdOnAgentStateNotReadyEventHandler = null;		// OnAgentStateNotReadyイベント
		public BraraRix._ITellaViaExpAcdEvents_OnAgentStateUnknownEventHandler	eventTelExpAcdOnAgentStateUnknownEventHandler = null;		// OnAgentStateUnknownイベント
		public BraraRix._ITellaViaExpAcdEvents_OnAgentStateWorkingAfterCallEventHandler eventTelExpAcdOnAgentStateWorkingAfterCallEventHandler = null;	// OnAgentStateWorkingAfterCallイベント
		public BraraRix._ITellaViaExpAcdEvents_OnAcdEmergencyOfferingEventHandler	eventTelExpAcdOnAcdEmergencyOfferingEventHandler = null;		// OnAcdEmergencyOfferingイベント
		public BraraRix._ITellaViaExpAcdEvents_OnResultEventHandler				eventTelExpAcdOnResultEventHandler = null;		// OnResultイベント
		
		/////////////////////////////////////////////////////////////

		private int[][]		methodsIsStateTellaViaExpAcd = null;			// ITellaViaExpAcdのメソッドのロック状態を保持する配列

		// For [CygRecord]
		public BraraRix.CygRecord m_cygRecord = null;		// ICygRecordの内部実装オブジェクト
		/// <summary>
		/// The recording component's three references start null.
		/// </summary>
		public BraraRix.ICygRecord m_cygRecord_interface = null;		// ICygRecordのインターフェース
		public BraraRix._ICygRecordEvents_Event m_cygRecord_delegate = null;		// ICygRecordの内部実装オブジェクト
												// ICygRecordのイベントを受信するためのデリゲート
		
		/////////////////////////////////////////////////////////////
		// イベントハンドラ格納用
		// 同期対策用 
		public BraraRix._ICygRecordEvents_OnFileMakedEventEventHandler eventRecordOnFileMakedEventEventHandler = null;		// OnFileMakedEventイベント
		/// <summary>
		/// The message and both license handlers complete the four recording events, matching the
		/// four recording delegate types.
		/// </summary>
		public BraraRix._ICygRecordEvents_OnMessageEventEventHandler eventRecordOnMessageEventEventHandler = null;		// OnMessageEventイベント
		public BraraRix._ICygRecordEvents_OnLicenseActivateEventEventHandler eventRecordOnLicenseActivateEventEventHandler = null;		// OnLicenseActivateEventイベント
		public BraraRix._ICygRecordEvents_OnLicenseDeActivateEventEventHandler eventRecordOnLicenseDeActivateEventEventHandler = null;		// OnLicenseDeActivateEventイベント
		
		/////////////////////////////////////////////////////////////

		private int[][]		methodsIsStateCygRecord = null;			// ICygRecordのメソッドのロック状態を保持する配列


		// For [CygLcsCollabo]
		public BraraRix.CygLcsCollabo m_cygLcsCollabo = null;		// ICygLcsCollaboの内部実装オブジェクト
		/// <summary>
		/// The collaboration component's references follow the same layout.
		/// </summary>
		public BraraRix.ICygLcsCollabo m_cygLcsCollabo_interface = null;		// ICygLcsCollaboのインターフェース
		public BraraRix._ICygLcsCollaboEvents_Event m_cygLcsCollabo_delegate = null;		// ICygLcsCollaboの内部実装オブジェクト
												// ICygLcsCollaboのイベントを受信するためのデリゲート
		
		/////////////////////////////////////////////////////////////
		// イベントハンドラ格納用
		// 同期対策用 
		public BraraRix._ICygLcsCollaboEvents_OnSelectOfficeSmartTagInfoEventHandler eventLcsCollaboOnSelectOfficeSmartTagInfoEventHandler = null;		// OnSelectOfficeSmartTagInfoイベント
		/// <summary>
		/// The collaboration handler fields match the collaboration delegate types one for one, in
		/// the same order.
		/// </summary>
		public BraraRix._ICygLcsCollaboEvents_OnLcsSigninStatusChangeEventHandler eventLcsCollaboOnLcsSigninStatusChangeEventHandler = null;		// OnLcsSigninStatusChangeイベント
		public BraraRix._ICygLcsCollaboEvents_OnUpdateLcsPresenceEventHandler eventLcsCollaboOnUpdateLcsPresenceEventHandler = null;		// OnUpdateLcsPresenceイベント
		public BraraRix._ICygLcsCollaboEvents_OnDeleteLcsPresenceBuddyEventHandler eventLcsCollaboOnDeleteLcsPresenceBuddyEventHandler = null;		// OnDeleteLcsPresenceBuddyイベント
		public BraraRix._ICygLcsCollaboEvents_OnLcsPresenceWatcherOfferEventHandler eventLcsCollaboOnLcsPresenceWatcherOfferEventHandler = null;		// OnLcsPresenceWatcherOfferイベント
		public BraraRix._ICygLcsCollaboEvents_OnUpdateLcsPresenceWatcherEventHandler eventLcsCollaboOnUpdateLcsPresenceWatcherEventHandler = null;		// OnUpdateLcsPresenceWatcherイベント
		public BraraRix._ICygLcsCollaboEvents_OnDeleteLcsPresenceWatcherEventHandler eventLcsCollaboOnDeleteLcsPresenceWatcherEventHandler = null;		// OnDeleteLcsPresenceWatcherイベント
		public BraraRix._ICygLcsCollaboEvents_OnUpdateSessionConnectStatusChangeEventHandler eventLcsCollaboOnUpdateSessionConnectStatusChangeEventHandler = null;		// OnUpdateSessionConnectStatusChangeイベント
		public BraraRix._ICygLcsCollaboEvents_OnInviteForAppShareOrWhiteBoardEventHandler eventLcsCollaboOnInviteForAppShareOrWhiteBoardEventHandler = null;		// OnInviteForAppShareOrWhiteBoardイベント
		public BraraRix._ICygLcsCollaboEvents_OnErrorInfoEventHandler eventLcsCollaboOnErrorInfoEventHandler = null;		// OnErrorInfoイベント
		public BraraRix._ICygLcsCollaboEvents_OnReceiveMessageEventHandler eventLcsCollaboOnReceiveMessageEventHandler = null;		// OnReceiveMessageイベント
		public BraraRix._ICygLcsCollaboEvents_OnUpdateMemberEventHandler eventLcsCollaboOnUpdateMemberEventHandler = null;		// OnUpdateMemberイベント
		public BraraRix._ICygLcsCollaboEvents_OnLicenseActivateEventEventHandler eventLcsCollaboOnLicenseActivateEventEventHandler = null;		// OnLicenseActivateEventイベント
		public BraraRix._ICygLcsCollaboEvents_OnLicenseDeActivateEventEventHandler eventLcsCollaboOnLicenseDeActivateEventEventHandler = null;		// OnLicenseDeActivateEventイベント
		
		/////////////////////////////////////////////////////////////

		private int[][]		methodsIsStateCygLcsCollabo = null;			// ICygLcsCollaboのメソッドのロック状態を保持する配列


		// For [CygVideo]
		public BraraRix.CygVideo m_cygVideo = null;		// ICygVideoの内部実装オブジェクト
		/// <summary>
		/// The video component's references start null independently.
		/// </summary>
		public BraraRix.ICygVideo m_cygVideo_interface = null;		// ICygVideoのインターフェース
		public BraraRix._ICygVideoEvents_Event m_cygVideo_delegate = null;		// ICygVideoの内部実装オブジェクト
												// ICygVideoのイベントを受信するためのデリゲート
		
		/////////////////////////////////////////////////////////////
		// イベントハンドラ格納用
		// 同期対策用 
		public BraraRix._ICygVideoEvents_OnEndVideoSessionEventHandler eventVideoOnEndVideoSessionEventHandler = null;		// OnEndVideoSessionイベント
		/// <summary>
		/// The video handler fields match the video delegate types in the same order.
		/// </summary>
		public BraraRix._ICygVideoEvents_OnStartVideoSessionRequestEventHandler eventVideoOnStartVideoSessionRequestEventHandler = null;		// OnStartVideoSessionRequestイベント
		public BraraRix._ICygVideoEvents_OnStartVideoSessionAnswerEventHandler eventVideoOnStartVideoSessionAnswerEventHandler = null;		// OnStartVideoSessionAnswerイベント
		public BraraRix._ICygVideoEvents_OnErrorVideoEventHandler eventVideoOnErrorVideoEventHandler = null;		// OnErrorVideoイベント
		public BraraRix._ICygVideoEvents_OnLicenseActivateEventEventHandler eventVideoOnLicenseActivateEventEventHandler = null;		// OnLicenseActivateEventイベント
		public BraraRix._ICygVideoEvents_OnLicenseDeActivateEventEventHandler eventVideoOnLicenseDeActivateEventEventHandler = null;		// OnLicenseDeActivateEventイベント
		public BraraRix._ICygVideoEvents_OnUpdateIndirectVideoMemberListEventHandler eventVideoOnUpdateIndirectVideoMemberListEventHandler = null;		// OnUpdateIndirectVideoMemberListイベント
		
		/////////////////////////////////////////////////////////////

		private int[][]		methodsIsStateCygVideo = null;			// ICygVideoのメソッドのロック状態を保持する配列


		// For [CygPresence]
		public BraraRix.CygPresence m_cygPresence = null;		// ICygPresenceの内部実装オブジェクト
		/// <summary>
		/// The presence component's references start null.
		/// </summary>
		public BraraRix.ICygPresence m_cygPresence_interface = null;		// ICygPresenceのインターフェース
		public BraraRix._ICygPresenceEvents_Event m_cygPresence_delegate = null;		// ICygPresenceの内部実装オブジェクト
												// ICygPresenceのイベントを受信するためのデリゲート
		
		/////////////////////////////////////////////////////////////
		// イベントハンドラ格納用
		// 同期対策用 
		public BraraRix._ICygPresenceEvents_OnPresenceInformationEventEventHandler eventPresenceOnPresenceInformationEventEventHandler = null;		// OnPresenceInformationEventイベント
		/// <summary>
		/// The handler types and fields keep the spelling Responce, as do the delegate types.
		/// Searches for Response will not find them.
		/// </summary>
		public BraraRix._ICygPresenceEvents_OnSubstatusInformationEventEventHandler eventPresenceOnSubstatusInformationEventEventHandler = null;		// OnSubstatusInformationEventイベント
		public BraraRix._ICygPresenceEvents_OnPresenceUpDateResponceEventEventHandler eventPresenceOnPresenceUpDateResponceEventEventHandler = null;		// OnPresenceUpDateResponceEventイベント
		public BraraRix._ICygPresenceEvents_OnPresenceResponceEventEventHandler eventPresenceOnPresenceResponceEventEventHandler = null;		// OnPresenceResponceEventイベント
		
		/////////////////////////////////////////////////////////////

		private int[][]		methodsIsStateCygPresence = null;			// ICygPresenceのメソッドのロック状態を保持する配列


		// For [CygLicense]
		public BraraRix.CygLicense m_cygLicense = null;		// ICygLicenseの内部実装オブジェクト
		/// <summary>
		/// The licensing component's references start null.
		/// </summary>
		public BraraRix.ICygLicense m_cygLicense_interface = null;		// ICygLicenseのインターフェース
		public BraraRix._ICygLicenseEvents_Event m_cygLicense_delegate = null;		// ICygLicenseの内部実装オブジェクト
												// ICygLicenseのイベントを受信するためのデリゲート
		
		/////////////////////////////////////////////////////////////
		// イベントハンドラ格納用
		// 同期対策用 
		public BraraRix._ICygLicenseEvents_OnLicenseInfoEventEventHandler eventLicenseOnLicenseInfoEventEventHandler = null;		// OnLicenseInfoEventイベント
		/// <summary>
		/// These license handlers pair with delegate types taking four ints, unlike the
		/// single-result license types of the other components.
		/// </summary>
		public BraraRix._ICygLicenseEvents_OnLicenseActivateEventEventHandler eventLicenseOnLicenseActivateEventEventHandler = null;		// OnLicenseActivateEventイベント
		public BraraRix._ICygLicenseEvents_OnLicenseDeActivateEventEventHandler eventLicenseOnLicenseDeActivateEventEventHandler = null;		// OnLicenseDeActivateEventイベント
		public BraraRix._ICygLicenseEvents_OnLicenseForcedDeActivateEventEventHandler eventLicenseOnLicenseForcedDeActivateEventEventHandler = null;		// OnLicenseForcedDeActivateEventイベント
		
		/////////////////////////////////////////////////////////////

		private int[][]		methodsIsStateCygLicense = null;			// ICygLicenseのメソッドのロック状態を保持する配列


		// For [CygDataConference]
		public BraraRix.CygDataConference m_cygDataConference = null;		// ICygDataConferenceの内部実装オブジェクト
		/// <summary>
		/// The data-conference component's references start null.
		/// </summary>
		public BraraRix.ICygDataConference m_cygDataConference_interface = null;		// ICygDataConferenceのインターフェース
		public BraraRix._ICygDataConferenceEvents_Event m_cygDataConference_delegate = null;		// ICygDataConferenceの内部実装オブジェクト
												// ICygDataConferenceのイベントを受信するためのデリゲート
		
		/////////////////////////////////////////////////////////////
		// イベントハンドラ格納用
		// 同期対策用 
		public BraraRix._ICygDataConferenceEvents_OnLicenseActivateEventHandler eventDataConferenceOnLicenseActivateEventHandler = null;		// OnLicenseActivateイベント
		/// <summary>
		/// The data-conference handler fields match the data-conference delegate types in the same
		/// order, from license activation through error info.
		/// </summary>
		public BraraRix._ICygDataConferenceEvents_OnLicenseDeActivateEventHandler eventDataConferenceOnLicenseDeActivateEventHandler = null;		// OnLicenseDeActivateイベント
		public BraraRix._ICygDataConferenceEvents_OnStartEventHandler eventDataConferenceOnStartEventHandler = null;		// OnStartイベント
		/// <summary>
		/// The invite handler pairs with the invite delegate type, whose three string arguments are
		/// by value.
		/// </summary>
		public BraraRix._ICygDataConferenceEvents_OnInviteEventHandler eventDataConferenceOnInviteEventHandler = null;		// OnInviteイベント
		public BraraRix._ICygDataConferenceEvents_OnInviteCancelEventHandler eventDataConferenceOnInviteCancelEventHandler = null;		// OnInviteCancelイベント
		public BraraRix._ICygDataConferenceEvents_OnReplyEventHandler eventDataConferenceOnReplyEventHandler = null;		// OnReplyイベント
		public BraraRix._ICygDataConferenceEvents_OnReplyToInviteEventHandler eventDataConferenceOnReplyToInviteEventHandler = null;		// OnReplyToInviteイベント
		public BraraRix._ICygDataConferenceEvents_OnAddMemberEventHandler eventDataConferenceOnAddMemberEventHandler = null;		// OnAddMemberイベント
		public BraraRix._ICygDataConferenceEvents_OnEndEventHandler eventDataConferenceOnEndEventHandler = null;		// OnEndイベント
		public BraraRix._ICygDataConferenceEvents_OnLeaveEventHandler eventDataConferenceOnLeaveEventHandler = null;		// OnLeaveイベント
		/// <summary>
		/// The end-request handler pairs with a delegate type that takes no arguments.
		/// </summary>
		public BraraRix._ICygDataConferenceEvents_OnEndRequestEventHandler eventDataConferenceOnEndRequestEventHandler = null;		// OnEndRequestイベント
		public BraraRix._ICygDataConferenceEvents_OnMemberListEventHandler eventDataConferenceOnMemberListEventHandler = null;		// OnMemberListイベント
		public BraraRix._ICygDataConferenceEvents_OnErrorInfoEventHandler eventDataConferenceOnErrorInfoEventHandler = null;		// OnErrorInfoイベント
		
		/////////////////////////////////////////////////////////////

		private int[][]		methodsIsStateCygDataConference = null;			// ICygDataConferenceのメソッドのロック状態を保持する配列


		/// <summary>
		/// This field holds a single multicast delegate, not an array. Invoking it calls each
		/// subscriber in order, and it stays null until something subscribes, so a caller must
		/// check for null before invoking.
		/// </summary>
		private OnNotifyLongValueEventDelegate  onNotifyLongValueEvent;					// OnNotifyLongValueマネージド用イベント配列
		/// <summary>
		/// Being private, this field can be combined or cleared only from inside RemoteObjectClass.
		/// Code holding the object through a remoting proxy reaches it only through members of the
		/// class.
		/// </summary>
		private OnTestAEventDelegate  onTestAEvent;							// OnTestAマネージド用イベント配列

		/// <summary>
		/// As with every delegate field below, invoking a combined delegate calls each subscriber in
		/// turn; a subscriber that throws stops the ones after it.
		/// </summary>
		private DelegateTellaViaBasicOnLoginCompleteBySoftPhone    delegateTelBasicOnLoginCompleteBySoftPhone;			// OnLoginCompleteBySoftPhone生イベント配列
		/// <summary>
		/// The fields from here to the incoming-call one hold the managed delegates of the
		/// namespace types. Nearly every name matches the handler field above with delegate in
		/// place of event and without the EventHandler suffix. The login-error soft-phone pair
		/// differs only in the case of one letter.
		/// </summary>
		private DelegateTellaViaBasicOnLoginCompleteByCti          delegateTelBasicOnLoginCompleteByCti;			// OnLoginCompleteByCti生イベント配列
		private DelegateTellaViaBasicOnLoginErrorBySoftphone       delegateTelBasicOnLoginErrorBySoftphone;			// OnLoginErrorBySoftPhone生イベント配列
		private DelegateTellaViaBasicOnLoginErrorByCti             delegateTelBasicOnLoginErrorByCti;			// OnLoginErrorByCti生イベント配列
		private DelegateTellaViaBasicOnLoginOverride               delegateTelBasicOnLoginOverride;			// OnLoginOverride生イベント配列
		private DelegateTellaViaBasicOnCallStateIdle               delegateTelBasicOnCallStateIdle;			// OnCallStateIdle生イベント配列
		private DelegateTellaViaBasicOnCallStateDialTone           delegateTelBasicOnCallStateDialTone;			// OnCallStateDialTone生イベント配列
		private DelegateTellaViaBasicOnCallStateDialing            delegateTelBasicOnCallStateDialing;			// OnCallStateDialing生イベント配列
		private DelegateTellaViaBasicOnCallStateRingBack           delegateTelBasicOnCallStateRingBack;			// OnCallStateRingBack生イベント配列
		private DelegateTellaViaBasicOnCallStateBusy           delegateTelBasicOnCallStateBusy;			// OnCallStateBusy生イベント配列
		private DelegateTellaViaBasicOnCallStateConnected          delegateTelBasicOnCallStateConnected;			// OnCallStateConnected生イベント配列
		private DelegateTellaViaBasicOnCallStateProceeding         delegateTelBasicOnCallStateProceeding;			// OnCallStateProceeding生イベント配列
		private DelegateTellaViaBasicOnCallStateOnHold             delegateTelBasicOnCallStateOnHold;			// OnCallStateOnHold生イベント配列
		private DelegateTellaViaBasicOnCallStateOnHoldPendingTransfer delegateTelBasicOnCallStateOnHoldPendingTransfer;			// OnCallStateOnHoldPendingTransfer生イベント配列
		private DelegateTellaViaBasicOnCallStateUnknown            delegateTelBasicOnCallStateUnknown;			// OnCallStateUnknown生イベント配列
		/// <summary>
		/// The offering delegate field is invoked with three ints, unlike the two-int call-state
		/// fields around it.
		/// </summary>
		private DelegateTellaViaBasicOnCallStateOffering           delegateTelBasicOnCallStateOffering;			// OnCallStateOffering生イベント配列
		private DelegateTellaViaBasicOnCallStateConferenced        delegateTelBasicOnCallStateConferenced;			// OnCallStateConferenced生イベント配列
		private DelegateTellaViaBasicOnCallStateOnHoldPendConf     delegateTelBasicOnCallStateOnHoldPendConf;			// OnCallStateOnHoldPendConf生イベント配列
		private DelegateTellaViaBasicOnCallStateDisconnected       delegateTelBasicOnCallStateDisconnected;			// OnCallStateDisconnected生イベント配列
		private DelegateTellaViaBasicOnCallStateSpecialInfo        delegateTelBasicOnCallStateSpecialInfo;			// OnCallStateSpecialInfo生イベント配列
		private DelegateTellaViaBasicOnCallInfoStateBearerMode     delegateTelBasicOnCallInfoStateBearerMode;			// OnCallInfoStateBearerMode生イベント配列
		private DelegateTellaViaBasicOnCallInfoStateCallerId       delegateTelBasicOnCallInfoStateCallerId;			// OnCallInfoStateCallerId生イベント配列
		private DelegateTellaViaBasicOnCallInfoStateCalledId       delegateTelBasicOnCallInfoStateCalledId;			// OnCallInfoStateCalledId生イベント配列
		private DelegateTellaViaBasicOnCallInfoStateRedirectingId  delegateTelBasicOnCallInfoStateRedirectingId;			// OnCallInfoStateRedirectingId生イベント配列
		private DelegateTellaViaBasicOnCallInfoStateConnectedId    delegateTelBasicOnCallInfoStateConnectedId;			// OnCallInfoStateConnectedId生イベント配列
		private DelegateTellaViaBasicOnCallInfoStateOrigin         delegateTelBasicOnCallInfoStateOrigin;			// OnCallInfoStateOrigin生イベント配列
		private DelegateTellaViaBasicOnCallInfoStateReason         delegateTelBasicOnCallInfoStateReason;			// OnCallInfoStateReason生イベント配列
		private DelegateTellaViaBasicOnCallInfoStateTrunk          delegateTelBasicOnCallInfoStateTrunk;			// OnCallInfoStateTrunk生イベント配列
		private DelegateTellaViaBasicOnPhoneShowDisplay            delegateTelBasicOnPhoneShowDisplay;			// OnPhoneShowDisplay生イベント配列
		private DelegateTellaViaBasicOnPhoneClearDisplay           delegateTelBasicOnPhoneClearDisplay;			// OnPhoneClearDisplay生イベント配列
		/// <summary>
		/// Invoking the key-lamp delegate passes four object values, which each subscriber must
		/// cast.
		/// </summary>
		private DelegateTellaViaBasicOnPhoneStatusKeyLamp          delegateTelBasicOnPhoneStatusKeyLamp;			// OnPhoneStatusKeyLamp生イベント配列
		private DelegateTellaViaBasicOnPhoneStatusLamp             delegateTelBasicOnPhoneStatusLamp;			// OnPhoneStatusLamp生イベント配列
		private DelegateTellaViaBasicOnPhoneShowTalkTime           delegateTelBasicOnPhoneShowTalkTime;			// OnPhoneShowTalkTime生イベント配列
		private DelegateTellaViaBasicOnPhoneDateTime               delegateTelBasicOnPhoneDateTime;			// OnPhoneDateTime生イベント配列
		private DelegateTellaViaBasicOnTimeFormat                  delegateTelBasicOnTimeFormat;			// OnTimeFormat生イベント配列
		private DelegateTellaViaBasicOnLogout                      delegateTelBasicOnLogout;			// OnLogout生イベント配列
		private DelegateTellaViaBasicOnMakeCallResult              delegateTelBasicOnMakeCallResult;			// OnMakeCallResult生イベント配列
		private DelegateTellaViaBasicOnDialResult                  delegateTelBasicOnDialResult;			// OnDialResult生イベント配列
		private DelegateTellaViaBasicOnHoldResult                  delegateTelBasicOnHoldResult;			// OnHoldResult生イベント配列
		private DelegateTellaViaBasicOnAnswerResult                delegateTelBasicOnAnswerResult;			// OnAnswerResult生イベント配列
		private DelegateTellaViaBasicOnPrepareAddToConferenceResult delegateTelBasicOnPrepareAddToConferenceResult;			// OnPrepareAddToConferenceResult生イベント配列
		private DelegateTellaViaBasicOnSetupConferenceResult       delegateTelBasicOnSetupConferenceResult;			// OnSetupConferenceResult生イベント配列
		/// <summary>
		/// The forward-result delegate passes three object values between the two leading ints and
		/// the trailing ring count.
		/// </summary>
		private DelegateTellaViaBasicOnForwardResult               delegateTelBasicOnForwardResult;			// OnForwardResult生イベント配列
		private DelegateTellaViaBasicOnParkResult                  delegateTelBasicOnParkResult;			// OnParkResult生イベント配列
		private DelegateTellaViaBasicOnUnparkResult                delegateTelBasicOnUnparkResult;			// OnUnparkResult生イベント配列
		private DelegateTellaViaBasicOnPickupResult                delegateTelBasicOnPickupResult;			// OnPickupResult生イベント配列
		private DelegateTellaViaBasicOnDropResult                  delegateTelBasicOnDropResult;			// OnDropResult生イベント配列
		private DelegateTellaViaBasicOnUnholdResult                delegateTelBasicOnUnholdResult;			// OnUnholdResult生イベント配列
		private DelegateTellaViaBasicOnSetupTransferResult         delegateTelBasicOnSetupTransferResult;			// OnSetupTransferResult生イベント配列
		private DelegateTellaViaBasicOnCompleteTransferResult      delegateTelBasicOnCompleteTransferResult;			// OnCompleteTransferResult生イベント配列
		private DelegateTellaViaBasicOnBlindTransferResult         delegateTelBasicOnBlindTransferResult;			// OnBlindTransferResult生イベント配列
		private DelegateTellaViaBasicOnRedirectResult              delegateTelBasicOnRedirectResult;			// OnRedirectResult生イベント配列
		private DelegateTellaViaBasicOnSwapHoldResult              delegateTelBasicOnSwapHoldResult;			// OnSwapHoldResult生イベント配列
		private DelegateTellaViaBasicOnAddToConferenceResult       delegateTelBasicOnAddToConferenceResult;			// OnAddToConferenceResult生イベント配列
		private DelegateTellaViaBasicOnSecureCallResult            delegateTelBasicOnSecureCallResult;			// OnSecureCallResult生イベント配列
		private DelegateTellaViaBasicOnCompleteCallResult          delegateTelBasicOnCompleteCallResult;			// OnCompleteCallResult生イベント配列
		/// <summary>
		/// Both this field and its type spell Uncomplete, and the handler field name agrees. Only
		/// the handler field's type spells it differently.
		/// </summary>
		private DelegateTellaViaBasicOnUncompleteCallResult        delegateTelBasicOnUncompleteCallResult;			// OnUncompleteCallResult生イベント配列
		private DelegateTellaViaBasicOnBreakInResult               delegateTelBasicOnBreakInResult;			// OnBreakInResult生イベント配列
		private DelegateTellaViaBasicOnCallInfoStateRedirectionId  delegateTelBasicOnCallInfoStateRedirectionId;			// OnCallInfoStateRedirectionId生イベント配列
		private DelegateTellaViaBasicOnPhoneStatusKeyIcon          delegateTelBasicOnPhoneStatusKeyIcon;			// OnPhoneStatusKeyIcon生イベント配列
		private DelegateTellaViaBasicOnPhoneStatusKeyDisplay		 delegateTelBasicOnPhoneStatusKeyDisplay;			// OnPhoneStatusKeyDisplay生イベント配列
		private DelegateTellaViaBasicOnDisplayPageDesiless         delegateTelBasicOnDisplayPageDesiless;			// OnDisplayPageDesiless生イベント配列
		private DelegateTellaViaBasicOnForwardInfo                 delegateTelBasicOnForwardInfo;			// OnForwardInfo生イベント配列
		/// <summary>
		/// The incoming-call delegate is the last of the basic group, and its subscribers receive
		/// the caller id string.
		/// </summary>
		private DelegateTellaViaBasicOnIncomingCall                delegateTelBasicOnIncomingCall;			// OnIncomingCall生イベント配列

		/// <summary>
		/// The expansion delegates follow the same multicast, null-until-subscribed,
		/// last-return-wins rules as the telephony-basic ones.
		/// </summary>
		private DelegateTellaViaExpandOnPhoneStateDisplay          delegateTelExpandOnPhoneStateDisplay;			// OnPhoneStateDisplay生イベント配列
		private DelegateTellaViaExpandOnPhoneStateConnected        delegateTelExpandOnPhoneStateConnected;			// OnPhoneStateConnected生イベント配列
		private DelegateTellaViaExpandOnPhoneStateDisConnected     delegateTelExpandOnPhoneStateDisConnected;			// OnPhoneStateDisConnected生イベント配列
		/// <summary>
		/// The button-info delegate passes the key number and two strings.
		/// </summary>
		private DelegateTellaViaExpandOnPhoneButtonInfo            delegateTelExpandOnPhoneButtonInfo;			// OnPhoneButtonInfo生イベント配列
		private DelegateTellaViaExpandOnPhoneButtonState           delegateTelExpandOnPhoneButtonState;			// OnPhoneButtonState生イベント配列
		private DelegateTellaViaExpandOnPhoneStateHandsetHookSwitch delegateTelExpandOnPhoneStateHandsetHookSwitch;			// OnPhoneStateHandsetHookSwitch生イベント配列
		private DelegateTellaViaExpandOnPhoneStateHandsetVolume    delegateTelExpandOnPhoneStateHandsetVolume;			// OnPhoneStateHandsetVolume生イベント配列
		private DelegateTellaViaExpandOnPhoneStateHeadsetHookSwitch delegateTelExpandOnPhoneStateHeadsetHookSwitch;			// OnPhoneStateHeadsetHookSwitch生イベント配列
		private DelegateTellaViaExpandOnPhoneStateHeadsetVolume    delegateTelExpandOnPhoneStateHeadsetVolume;			// OnPhoneStateHeadsetVolume生イベント配列
		private DelegateTellaViaExpandOnPhoneStateSpeakerHookSwitch delegateTelExpandOnPhoneStateSpeakerHookSwitch;			// OnPhoneStateSpeakerHookSwitch生イベント配列
		private DelegateTellaViaExpandOnPhoneStateSpeakerVolume    delegateTelExpandOnPhoneStateSpeakerVolume;			// OnPhoneStateSpeakerVolume生イベント配列
		private DelegateTellaViaExpandOnPhoneStateLamp             delegateTelExpandOnPhoneStateLamp;			// OnPhoneStateLamp生イベント配列
		private DelegateTellaViaExpandOnPhoneStateRing             delegateTelExpandOnPhoneStateRing;			// OnPhoneStateRing生イベント配列
		private DelegateTellaViaExpandOnFtpEvent                   delegateTelExpandOnFtpEvent;			// OnFtpEvent生イベント配列
		private DelegateTellaViaExpandOnCallingPartyList           delegateTelExpandOnCallingPartyList;			// OnCallingPartyList生イベント配列
		/// <summary>
		/// The terminal-list delegate passes six object values, while the single-terminal delegate
		/// on the next line passes typed ones.
		/// </summary>
		private DelegateTellaViaExpandOnTermInfoList               delegateTelExpandOnTermInfoList;			// OnTermInfoList生イベント配列
		private DelegateTellaViaExpandOnTermInfo                   delegateTelExpandOnTermInfo;			// OnTermInfo生イベント配列
		private DelegateTellaViaExpandOnMessageWaiting             delegateTelExpandOnMessageWaiting;			// OnMessageWaiting生イベント配列
		private DelegateTellaViaExpandOnPhoneButtonControlResult   delegateTelExpandOnPhoneButtonControlResult;			// OnPhoneButtonControlResult生イベント配列
		private DelegateTellaViaExpandOnPhoneSetDisplayResult	   delegateTelExpandOnPhoneSetDisplayResult;			// OnPhoneSetDisplayResult生イベント配列
		private DelegateTellaViaExpandOnPhoneSetButtonInfoResult   delegateTelExpandOnPhoneSetButtonInfoResult;			// OnPhoneSetButtonInfoResult生イベント配列
		private DelegateTellaViaExpandOnPhoneSetHookSwitchResult   delegateTelExpandOnPhoneSetHookSwitchResult;			// OnPhoneSetHookSwitchResult生イベント配列
		private DelegateTellaViaExpandOnPhoneSetLampResult		   delegateTelExpandOnPhoneSetLampResult;			// OnPhoneSetLampResult生イベント配列
		private DelegateTellaViaExpandOnPhoneSetRingResult		   delegateTelExpandOnPhoneSetRingResult;			// OnPhoneSetRingResult生イベント配列
		private DelegateTellaViaExpandOnPhoneSetVolumeResult	   delegateTelExpandOnPhoneSetVolumeResult;			// OnPhoneSetVolumeResult生イベント配列
		private DelegateTellaViaExpandOnPhoneSetStatusMessagesResult delegateTelExpandOnPhoneSetStatusMessagesResult;			// OnPhoneSetStatusMessagesResult生イベント配列
		private DelegateTellaViaExpandOnPhoneDisplayControlResult  delegateTelExpandOnPhoneDisplayControlResult;			// OnPhoneDisplayControlResult生イベント配列
		private DelegateTellaViaExpandOnPhoneLampControlResult	   delegateTelExpandOnPhoneLampControlResult;			// OnPhoneLampControlResult生イベント配列
		private DelegateTellaViaExpandOnRtpEncryptionStatus		   delegateTelExpandOnRtpEncryptionStatus;			// OnRtpEncryptionStatus生イベント配列
		private DelegateTellaViaExpandOnResetTerminalResult		   delegateTelExpandOnResetTerminalResult;			// OnResetTerminalResult生イベント配列
		/// <summary>
		/// The system date-time delegate passes seven strings, so subscribers must parse them
		/// before any date arithmetic.
		/// </summary>
		private DelegateTellaViaExpandOnSystemDateTime			   delegateTelExpandOnSystemDateTime;			// OnSystemDateTime生イベント配列
		private DelegateTellaViaExpandOnShortcutIconUpdate		   delegateTelExpandOnShortcutIconUpdate;			// OnShortcutIconUpdate生イベント配列
		private DelegateTellaViaExpandOnPhoneStateOffhookRequest   delegateTelExpandOnPhoneStateOffhookRequest;			// OnPhoneStateOffhookRequest生イベント配列

		/// <summary>
		/// The only USB delegate field, paired with the single USB handler field.
		/// </summary>
		private DelegateCygUsbDevCtrlOnDeviceEvent				 delegateUsbDevCtrlOnDeviceEvent;			// OnDeviceEvent生イベント配列

		/// <summary>
		/// The voicemail delegates follow the same rules: null until subscribed, each subscriber
		/// called in turn.
		/// </summary>
		private DelegateTellaViaExpSystemVmOnFinishPlayingVmMessage  delegateTelExpSystemVmOnFinishPlayingVmMessage;			// OnFinishPlayingVmMessage生イベント配列
		private DelegateTellaViaExpSystemVmOnFinishRecordingVm	   delegateTelExpSystemVmOnFinishRecordingVm;			// OnFinishRecordingVm生イベント配列
		/// <summary>
		/// Subscribers to the message-info delegate receive eleven arguments, ten of them object.
		/// </summary>
		private DelegateTellaViaExpSystemVmOnVmMessageInfo		   delegateTelExpSystemVmOnVmMessageInfo;			// OnVmMessageInfo生イベント配列
		private DelegateTellaViaExpSystemVmOnVmBoxInfo			   delegateTelExpSystemVmOnVmBoxInfo;			// OnVmBoxInfo生イベント配列
		private DelegateTellaViaExpSystemVmOnResult				   delegateTelExpSystemVmOnResult;			// OnResult生イベント配列
		private DelegateTellaViaExpSystemVmOnVmHazard				   delegateTelExpSystemVmOnVmHazard;			// OnVmHazard生イベント配列
		private DelegateTellaViaExpSystemVmOnVmBoxCounts			   delegateTelExpSystemVmOnVmBoxCounts;			// OnVmBoxCounts生イベント配列
		private DelegateTellaViaExpSystemVmOnVmMessageCounts		   delegateTelExpSystemVmOnVmMessageCounts;			// OnVmMessageCounts生イベント配列
		private DelegateTellaViaExpSystemVmOnDeleteVmMessage		   delegateTelExpSystemVmOnDeleteVmMessage;			// OnDeleteVmMessage生イベント配列
		private DelegateTellaViaExpSystemVmOnDeleteVmMessageAll	   delegateTelExpSystemVmOnDeleteVmMessageAll;			// OnDeleteVmMessageAll生イベント配列
		private DelegateTellaViaExpSystemVmOnSaveVmMessage		   delegateTelExpSystemVmOnSaveVmMessage;			// OnSaveVmMessage生イベント配列
		private DelegateTellaViaExpSystemVmOnSaveVmMessageAll		   delegateTelExpSystemVmOnSaveVmMessageAll;			// OnSaveVmMessageAll生イベント配列
		private DelegateTellaViaExpSystemVmOnNewVmMessage			   delegateTelExpSystemVmOnNewVmMessage;			// OnNewVmMessage生イベント配列
		private DelegateTellaViaExpSystemVmOnNewVmMessageAll		   delegateTelExpSystemVmOnNewVmMessageAll;			// OnNewVmMessageAll生イベント配列
		private DelegateTellaViaExpSystemVmOnVmBoxStatusChange	   delegateTelExpSystemVmOnVmBoxStatusChange;			// OnVmBoxStatusChange生イベント配列
		private DelegateTellaViaExpSystemVmOnSetActiveGreetingVm	   delegateTelExpSystemVmOnSetActiveGreetingVm;			// OnSetActiveGreetingVm生イベント配列

		/// <summary>
		/// The ACD delegate fields, one per ACD delegate type, each null until a subscriber is
		/// combined in.
		/// </summary>
		private DelegateTellaViaExpAcdOnAgentStateLoggedOff		   delegateTelExpAcdOnAgentStateLoggedOff;			// OnAgentStateLoggedOff生イベント配列
		private DelegateTellaViaExpAcdOnAgentStateBusyAcd			   delegateTelExpAcdOnAgentStateBusyAcd;			// OnAgentStateBusyAcd生イベント配列
		private DelegateTellaViaExpAcdOnAgentStateReady			   delegateTelExpAcdOnAgentStateReady;			// OnAgentStateReady生イベント配列
		private DelegateTellaViaExpAcdOnAgentStateNotReady			   delegateTelExpAcdOnAgentStateNotReady;			// OnAgentStateNotReady生イベント配列
		private DelegateTellaViaExpAcdOnAgentStateUnknown			   delegateTelExpAcdOnAgentStateUnknown;			// OnAgentStateUnknown生イベント配列
		private DelegateTellaViaExpAcdOnAgentStateWorkingAfterCall	   delegateTelExpAcdOnAgentStateWorkingAfterCall;			// OnAgentStateWorkingAfterCall生イベント配列
		private DelegateTellaViaExpAcdOnAcdEmergencyOffering		   delegateTelExpAcdOnAcdEmergencyOffering;			// OnAcdEmergencyOffering生イベント配列
		private DelegateTellaViaExpAcdOnResult						   delegateTelExpAcdOnResult;			// OnResult生イベント配列

		/// <summary>
		/// The recording delegate fields match the four recording handler fields.
		/// </summary>
		private DelegateCygRecordOnFileMakedEvent				   delegateRecordOnFileMakedEvent;			// OnFileMakedEvent生イベント配列
		private DelegateCygRecordOnMessageEvent					   delegateRecordOnMessageEvent;			// OnMessageEvent生イベント配列
		private DelegateCygRecordOnLicenseActivateEvent			   delegateRecordOnLicenseActivateEvent;			// OnLicenseActivateEvent生イベント配列
		private DelegateCygRecordOnLicenseDeActivateEvent		   delegateRecordOnLicenseDeActivateEvent;			// OnLicenseDeActivateEvent生イベント配列

		/// <summary>
		/// The collaboration delegate fields match the collaboration handler fields in order.
		/// </summary>
		private DelegateCygLcsCollaboOnSelectOfficeSmartTagInfo	   delegateLcsCollaboOnSelectOfficeSmartTagInfo;			// OnSelectOfficeSmartTagInfo生イベント配列
		private DelegateCygLcsCollaboOnLcsSigninStatusChange		   delegateLcsCollaboOnLcsSigninStatusChange;			// OnLcsSigninStatusChange生イベント配列
		private DelegateCygLcsCollaboOnUpdateLcsPresence		   delegateLcsCollaboOnUpdateLcsPresence;			// OnUpdateLcsPresence生イベント配列
		private DelegateCygLcsCollaboOnDeleteLcsPresenceBuddy	   delegateLcsCollaboOnDeleteLcsPresenceBuddy;			// OnDeleteLcsPresenceBuddy生イベント配列
		private DelegateCygLcsCollaboOnLcsPresenceWatcherOffer	   delegateLcsCollaboOnLcsPresenceWatcherOffer;			// OnLcsPresenceWatcherOffer生イベント配列
		private DelegateCygLcsCollaboOnUpdateLcsPresenceWatcher	   delegateLcsCollaboOnUpdateLcsPresenceWatcher;			// OnUpdateLcsPresenceWatcher生イベント配列
		private DelegateCygLcsCollaboOnDeleteLcsPresenceWatcher	   delegateLcsCollaboOnDeleteLcsPresenceWatcher;			// OnDeleteLcsPresenceWatcher生イベント配列
		private DelegateCygLcsCollaboOnUpdateSessionConnectStatusChange  delegateLcsCollaboOnUpdateSessionConnectStatusChange;			// OnUpdateSessionConnectStatusChange生イベント配列
		private DelegateCygLcsCollaboOnInviteForAppShareOrWhiteBoard   delegateLcsCollaboOnInviteForAppShareOrWhiteBoard;			// OnInviteForAppShareOrWhiteBoard生イベント配列
		private DelegateCygLcsCollaboOnErrorInfo					   delegateLcsCollaboOnErrorInfo;			// OnErrorInfo生イベント配列
		private DelegateCygLcsCollaboOnReceiveMessage				   delegateLcsCollaboOnReceiveMessage;			// OnReceiveMessage生イベント配列
		private DelegateCygLcsCollaboOnUpdateMember				   delegateLcsCollaboOnUpdateMember;			// OnUpdateMember生イベント配列
		private DelegateCygLcsCollaboOnLicenseActivateEvent			   delegateLcsCollaboOnLicenseActivateEvent;			// OnLicenseActivateEvent生イベント配列
		private DelegateCygLcsCollaboOnLicenseDeActivateEvent		   delegateLcsCollaboOnLicenseDeActivateEvent;			// OnLicenseDeActivateEvent生イベント配列

		/// <summary>
		/// The video delegate fields match the video handler fields in order.
		/// </summary>
		private DelegateCygVideoOnEndVideoSession					   delegateVideoOnEndVideoSession;			// OnEndVideoSession生イベント配列
		private DelegateCygVideoOnStartVideoSessionRequest			   delegateVideoOnStartVideoSessionRequest;			// OnStartVideoSessionRequest生イベント配列
		private DelegateCygVideoOnStartVideoSessionAnswer			   delegateVideoOnStartVideoSessionAnswer;			// OnStartVideoSessionAnswer生イベント配列
		private DelegateCygVideoOnErrorVideo						   delegateVideoOnErrorVideo;			// OnErrorVideo生イベント配列
		private DelegateCygVideoOnLicenseActivateEvent				   delegateVideoOnLicenseActivateEvent;			// OnLicenseActivateEvent生イベント配列
		private DelegateCygVideoOnLicenseDeActivateEvent			   delegateVideoOnLicenseDeActivateEvent;			// OnLicenseDeActivateEvent生イベント配列
		private DelegateCygVideoOnUpdateIndirectVideoMemberList		   delegateVideoOnUpdateIndirectVideoMemberList;			// OnUpdateIndirectVideoMemberList生イベント配列

		/// <summary>
		/// The presence delegate types carry CygPresenceDo in their names, while the fields use
		/// only Presence. Search by field name, not by type name, to find the uses.
		/// </summary>
		private DelegateCygPresenceDoOnPresenceInformationEvent	   delegatePresenceOnPresenceInformationEvent;			// OnPresenceInformationEvent生イベント配列
		private DelegateCygPresenceDoOnSubstatusInformationEvent	   delegatePresenceOnSubstatusInformationEvent;			// OnSubstatusInformationEvent生イベント配列
		private DelegateCygPresenceDoOnPresenceUpDateResponceEvent	   delegatePresenceOnPresenceUpDateResponceEvent;			// OnPresenceUpDateResponceEvent生イベント配列
		private DelegateCygPresenceDoOnPresenceResponceEvent		   delegatePresenceOnPresenceResponceEvent;			// OnPresenceResponceEvent生イベント配列

		/// <summary>
		/// The licensing delegate fields, three of them for four-int or parameterless events.
		/// </summary>
		private DelegateCygLicenseOnLicenseInfoEvent			   delegateLicenseOnLicenseInfoEvent;			// OnLicenseInfoEvent生イベント配列
		private DelegateCygLicenseOnLicenseActivateEvent		   delegateLicenseOnLicenseActivateEvent;			// OnLicenseActivateEvent生イベント配列
		private DelegateCygLicenseOnLicenseDeActivateEvent		   delegateLicenseOnLicenseDeActivateEvent;			// OnLicenseDeActivateEvent生イベント配列
		private DelegateCygLicenseOnLicenseForcedDeActivateEvent	   delegateLicenseOnLicenseForcedDeActivateEvent;			// OnLicenseForcedDeActivateEvent生イベント配列

		/// <summary>
		/// The data-conference delegate fields start here and run to the error-info field.
		/// </summary>
		private DelegateCygDataConferenceOnLicenseActivate		   delegateDataConferenceOnLicenseActivate;			// OnLicenseActivate生イベント配列
		private DelegateCygDataConferenceOnLicenseDeActivate		   delegateDataConferenceOnLicenseDeActivate;			// OnLicenseDeActivate生イベント配列
		private DelegateCygDataConferenceOnStart				   delegateDataConferenceOnStart;			// OnStart生イベント配列
		/// <summary>
		/// The invite delegate carries a ref parameter. When it is invoked, the updated value is
		/// read back from the variable that was passed in.
		/// </summary>
		private DelegateCygDataConferenceOnInvite					   delegateDataConferenceOnInvite;			// OnInvite生イベント配列
		/// <summary>
		/// Subscribers to invite cancel receive the group id, master extension and master IP
		/// address.
		/// </summary>
		private DelegateCygDataConferenceOnInviteCancel			   delegateDataConferenceOnInviteCancel;			// OnInviteCancel生イベント配列
		private DelegateCygDataConferenceOnReply					   delegateDataConferenceOnReply;			// OnReply生イベント配列
		/// <summary>
		/// Reply-to-invite passes only an int reply code.
		/// </summary>
		private DelegateCygDataConferenceOnReplyToInvite			   delegateDataConferenceOnReplyToInvite;			// OnReplyToInvite生イベント配列
		private DelegateCygDataConferenceOnAddMember				   delegateDataConferenceOnAddMember;			// OnAddMember生イベント配列
		private DelegateCygDataConferenceOnEnd						   delegateDataConferenceOnEnd;			// OnEnd生イベント配列
		private DelegateCygDataConferenceOnLeave					   delegateDataConferenceOnLeave;			// OnLeave生イベント配列
		/// <summary>
		/// End-request subscribers set the ref flag, and the value after the whole chain runs is
		/// what the caller sees.
		/// </summary>
		private DelegateCygDataConferenceOnEndRequest				   delegateDataConferenceOnEndRequest;			// OnEndRequest生イベント配列
		/// <summary>
		/// The member-list delegate passes five object values for user names, IP addresses,
		/// extensions, participation and master flags. Each must be cast.
		/// </summary>
		private DelegateCygDataConferenceOnMemberList				   delegateDataConferenceOnMemberList;			// OnMemberList生イベント配列
		/// <summary>
		/// The data-conference error delegate is the last event field before the lock object and
		/// its start flag.
		/// </summary>
		private DelegateCygDataConferenceOnErrorInfo				   delegateDataConferenceOnErrorInfo;			// OnErrorInfo生イベント配列


		/// <summary>
		/// This lock object is public, so code outside the class can lock on it too. All parties
		/// must use the same lock order to avoid deadlock. The constructor assigns it.
		/// </summary>
		public object thisLock;							// スレッドオブジェクト用
		/// <summary>
		/// A start flag paired with the lock object. A plain bool gives no ordering guarantee
		/// between threads unless it is read and written under the lock.
		/// </summary>
		public bool   thisLockStart;						// スレッド開始フラグ
		#endregion
	}
}
