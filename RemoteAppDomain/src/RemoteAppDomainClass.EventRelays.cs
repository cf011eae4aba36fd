/*
 * Relays events raised inside this application domain out to caller-supplied delegates, and stores
 * the Basic-event delegates a caller passes in through IRemoteAppDomainClass. Each private
 * forwarder invokes one delegate field with its own arguments, in the same order and with the same
 * types, and adds no checks, conversion, buffering or state. Each explicit interface setter writes
 * one delegate into one field by plain assignment. The class derives from MarshalByRefObject, so a
 * caller in another application domain reaches these setters through a proxy. Forwarders and
 * setters meet only in the shared delegate fields, each of which is read once per invocation.
 */
using System;


namespace RemoteAppDomain
{
    public partial class RemoteAppDomainClass : MarshalByRefObject, IRemoteAppDomainClass
    {
        /// <summary>
        /// These private forwarders call the stored delegate directly, with no null check. If the
        /// matching handler field has not been assigned, raising the event throws
        /// NullReferenceException inside this domain instead of being silently ignored. Every
        /// handler must therefore be supplied before the source of these events is started.
        /// </summary>
        private void TellaViaExpandOnPhoneButtonState(int keyNumber, int buttonState) { this.AppDomainTellaViaExpandOnPhoneButtonStateEventHandler(keyNumber, buttonState); }
        /// <summary>
        /// Handset, headset and speaker each have their own hook-switch forwarder, and each invokes
        /// a separate field. The hookSwitchMode int reaches the callback exactly as received, with
        /// no range check.
        /// </summary>
        private void TellaViaExpandOnPhoneStateHandsetHookSwitch(int hookSwitchMode) { this.AppDomainTellaViaExpandOnPhoneStateHandsetHookSwitchEventHandler(hookSwitchMode); }
        /// <summary>
        /// volume is passed on unscaled and unclamped, so a value such as -1 or 1000 arrives at the
        /// callback unchanged.
        /// </summary>
        private void TellaViaExpandOnPhoneStateHandsetVolume(int volume) { this.AppDomainTellaViaExpandOnPhoneStateHandsetVolumeEventHandler(volume); }
        /// <summary>
        /// This has the same shape as the handset hook-switch relay but is bound to the headset
        /// field. If a line copied between the two groups kept the wrong field name, headset events
        /// would reach the handset callback with no compile error.
        /// </summary>
        private void TellaViaExpandOnPhoneStateHeadsetHookSwitch(int hookSwitchMode) { this.AppDomainTellaViaExpandOnPhoneStateHeadsetHookSwitchEventHandler(hookSwitchMode); }
        /// <summary>
        /// The headset volume goes to its own field, apart from the handset and speaker volume
        /// fields.
        /// </summary>
        private void TellaViaExpandOnPhoneStateHeadsetVolume(int volume) { this.AppDomainTellaViaExpandOnPhoneStateHeadsetVolumeEventHandler(volume); }
        /// <summary>
        /// The speaker hook switch completes the three-way split. A host that handles only one
        /// audio path still leaves the other two fields for these events.
        /// </summary>
        private void TellaViaExpandOnPhoneStateSpeakerHookSwitch(int hookSwitchMode) { this.AppDomainTellaViaExpandOnPhoneStateSpeakerHookSwitchEventHandler(hookSwitchMode); }
        private void TellaViaExpandOnPhoneStateSpeakerVolume(int volume) { this.AppDomainTellaViaExpandOnPhoneStateSpeakerVolumeEventHandler(volume); }
        /// <summary>
        /// keyNumber, lightPattern and color are all int, so only their position tells them apart.
        /// The delegate receives them in exactly this order.
        /// </summary>
        private void TellaViaExpandOnPhoneStateLamp(int keyNumber, int lightPattern, int color) { this.AppDomainTellaViaExpandOnPhoneStateLampEventHandler(keyNumber, lightPattern, color); }
        /// <summary>
        /// ringMode, ringVolume and ringType travel in this order. All three are int, so
        /// transposing any two still compiles.
        /// </summary>
        private void TellaViaExpandOnPhoneStateRing(int ringMode, int ringVolume, int ringType) { this.AppDomainTellaViaExpandOnPhoneStateRingEventHandler(ringMode, ringVolume, ringType); }
        /// <summary>
        /// ftpStatus is handed on as a single int. Nothing here keeps earlier statuses, so each
        /// call stands alone.
        /// </summary>
        private void TellaViaExpandOnFtpEvent(int ftpStatus) { this.AppDomainTellaViaExpandOnFtpEventEventHandler(ftpStatus); }
        /// <summary>
        /// The object-typed arguments are handed on without casting or inspection. Whatever crosses
        /// the domain boundary with them follows .NET Remoting rules: it must be serializable or a
        /// MarshalByRefObject, or the cross-domain call fails.
        /// </summary>
        private void TellaViaExpandOnCallingPartyList(int otherParties, object termKind, object nickName, object partyNumber, object name, object jpnSyllabary) { this.AppDomainTellaViaExpandOnCallingPartyListEventHandler(otherParties, termKind, nickName, partyNumber, name, jpnSyllabary); }
        /// <summary>
        /// Here nickName and loginTerminals are typed, while the per-terminal values are objects,
        /// presumably one entry per logged-in terminal. Only their order in the call is fixed by
        /// this code.
        /// </summary>
        private void TellaViaExpandOnTermInfoList(string nickName, int loginTerminals, object extensionNumber, object termKind, object ipAddress, object videoSignalingPortNumber, object myIpAddress, object myVideoSignalingPortNumber) { this.AppDomainTellaViaExpandOnTermInfoListEventHandler(nickName, loginTerminals, extensionNumber, termKind, ipAddress, videoSignalingPortNumber, myIpAddress, myVideoSignalingPortNumber); }
        /// <summary>
        /// This is the single-terminal counterpart of the list event above, so its values arrive as
        /// concrete string and int types.
        /// </summary>
        private void TellaViaExpandOnTermInfo(string extensionNumber, int termKind, string ipAddress, int videoSignalingPortNumber, string myIpAddress, int myVideoSignalingPortNumber) { this.AppDomainTellaViaExpandOnTermInfoEventHandler(extensionNumber, termKind, ipAddress, videoSignalingPortNumber, myIpAddress, myVideoSignalingPortNumber); }
        /// <summary>
        /// This event has no arguments, so the callback learns only that it happened and cannot
        /// tell one occurrence from another.
        /// </summary>
        private void TellaViaExpandOnMessageWaiting() { this.AppDomainTellaViaExpandOnMessageWaitingEventHandler(); }
        /// <summary>
        /// From here the result forwarders each pass a requestId with a result. This class keeps no
        /// table of outstanding requests, so pairing a result with the request that caused it is
        /// left to the callback, by requestId.
        /// </summary>
        private void TellaViaExpandOnPhoneButtonControlResult(int requestId, int result) { this.AppDomainTellaViaExpandOnPhoneButtonControlResultEventHandler(requestId, result); }
        /// <summary>
        /// Display results go to their own field, apart from the button-control result above, even
        /// though both carry the same two ints.
        /// </summary>
        private void TellaViaExpandOnPhoneSetDisplayResult(int requestId, int result) { this.AppDomainTellaViaExpandOnPhoneSetDisplayResultEventHandler(requestId, result); }
        private void TellaViaExpandOnPhoneSetButtonInfoResult(int requestId, int result) { this.AppDomainTellaViaExpandOnPhoneSetButtonInfoResultEventHandler(requestId, result); }
        private void TellaViaExpandOnPhoneSetHookSwitchResult(int requestId, int result) { this.AppDomainTellaViaExpandOnPhoneSetHookSwitchResultEventHandler(requestId, result); }
        /// <summary>
        /// The lamp set-result and the lamp control-result further down use different fields. Each
        /// one must be registered for its own event to be delivered.
        /// </summary>
        private void TellaViaExpandOnPhoneSetLampResult(int requestId, int result) { this.AppDomainTellaViaExpandOnPhoneSetLampResultEventHandler(requestId, result); }
        private void TellaViaExpandOnPhoneSetRingResult(int requestId, int result) { this.AppDomainTellaViaExpandOnPhoneSetRingResultEventHandler(requestId, result); }
        private void TellaViaExpandOnPhoneSetVolumeResult(int requestId, int result) { this.AppDomainTellaViaExpandOnPhoneSetVolumeResultEventHandler(requestId, result); }
        /// <summary>
        /// requestId comes first and result second, the same as in every other result relay in this
        /// class.
        /// </summary>
        private void TellaViaExpandOnPhoneSetStatusMessagesResult(int requestId, int result) { this.AppDomainTellaViaExpandOnPhoneSetStatusMessagesResultEventHandler(requestId, result); }
        /// <summary>
        /// The display control-result is distinct from the display set-result relayed earlier.
        /// </summary>
        private void TellaViaExpandOnPhoneDisplayControlResult(int requestId, int result) { this.AppDomainTellaViaExpandOnPhoneDisplayControlResultEventHandler(requestId, result); }
        private void TellaViaExpandOnPhoneLampControlResult(int requestId, int result) { this.AppDomainTellaViaExpandOnPhoneLampControlResultEventHandler(requestId, result); }
        /// <summary>
        /// status is forwarded as received and is not retained, so the callback sees only the
        /// latest value at the moment it changes.
        /// </summary>
        private void TellaViaExpandOnRtpEncryptionStatus(int status) { this.AppDomainTellaViaExpandOnRtpEncryptionStatusEventHandler(status); }
        /// <summary>
        /// requestId and result travel together in this order, the same as in the phone result
        /// relays above, but to their own field.
        /// </summary>
        private void TellaViaExpandOnResetTerminalResult(int requestId, int result) { this.AppDomainTellaViaExpandOnResetTerminalResultEventHandler(requestId, result); }
        /// <summary>
        /// The date and time parts arrive as separate strings and are forwarded without parsing. An
        /// empty or malformed part reaches the callback unchanged.
        /// </summary>
        private void TellaViaExpandOnSystemDateTime(string year, string month, string day, string week, string hour, string min, string sec) { this.AppDomainTellaViaExpandOnSystemDateTimeEventHandler(year, month, day, week, hour, min, sec); }
        /// <summary>
        /// iconType and iconIndicate are both int and are passed by position alone.
        /// </summary>
        private void TellaViaExpandOnShortcutIconUpdate(int iconType, int iconIndicate) { this.AppDomainTellaViaExpandOnShortcutIconUpdateEventHandler(iconType, iconIndicate); }
        /// <summary>
        /// This event carries no arguments. The fact that the call happened is the whole message.
        /// </summary>
        private void TellaViaExpandOnPhoneStateOffhookRequest() { this.AppDomainTellaViaExpandOnPhoneStateOffhookRequestEventHandler(); }
        /// <summary>
        /// The Vm relays start here. Like the earlier ones, each reads its own field at the moment
        /// it is called.
        /// </summary>
        private void TellaViaExpSystemVmOnFinishPlayingVmMessage() { this.AppDomainTellaViaExpSystemVmOnFinishPlayingVmMessageEventHandler(); }
        /// <summary>
        /// state, boxNo, messageNo, dateTime and information are forwarded in this order. dateTime
        /// stays a string and is never parsed here, so its format is whatever the source supplied.
        /// </summary>
        private void TellaViaExpSystemVmOnFinishRecordingVm(int state, string boxNo, int messageNo, string dateTime, string information) { this.AppDomainTellaViaExpSystemVmOnFinishRecordingVmEventHandler(state, boxNo, messageNo, dateTime, information); }
        /// <summary>
        /// The two caller and length groups (1 and 2) and the parallel object arrays are forwarded
        /// in exactly this positional order. Reordering parameters here, or in the handler's
        /// delegate type, would silently swap data, because several of them share the type object.
        /// </summary>
        private void TellaViaExpSystemVmOnVmMessageInfo(int count, object messageNos, object dateTimes, object informations, object callerName1, object callerNumber1, object length1, object dateTimes2, object callerName2, object callerNumber2, object length2) { this.AppDomainTellaViaExpSystemVmOnVmMessageInfoEventHandler(count, messageNos, dateTimes, informations, callerName1, callerNumber1, length1, dateTimes2, callerName2, callerNumber2, length2); }
        /// <summary>
        /// count is forwarded alongside the arrays, not derived from them, so a mismatch between
        /// count and the array lengths is not detected here.
        /// </summary>
        private void TellaViaExpSystemVmOnVmBoxInfo(int count, object boxNos, object informations) { this.AppDomainTellaViaExpSystemVmOnVmBoxInfoEventHandler(count, boxNos, informations); }
        /// <summary>
        /// This has the same requestId and result pair as the phone result relays, but it is
        /// delivered through a separate Vm field.
        /// </summary>
        private void TellaViaExpSystemVmOnResult(int requestId, int result) { this.AppDomainTellaViaExpSystemVmOnResultEventHandler(requestId, result); }
        /// <summary>
        /// This is an argument-free notification with its own field. It needs a registered handler
        /// just like the relays that carry arguments.
        /// </summary>
        private void TellaViaExpSystemVmOnVmHazard() { this.AppDomainTellaViaExpSystemVmOnVmHazardEventHandler(); }
        /// <summary>
        /// count is forwarded as a bare int. Nothing here compares it with the count passed to the
        /// box-info relay.
        /// </summary>
        private void TellaViaExpSystemVmOnVmBoxCounts(int count) { this.AppDomainTellaViaExpSystemVmOnVmBoxCountsEventHandler(count); }
        /// <summary>
        /// All five integers share the type int, so swapping any two of them still compiles while
        /// delivering wrong values. The order must match the delegate's declaration exactly.
        /// </summary>
        private void TellaViaExpSystemVmOnVmMessageCounts(int count, int archive, int ogmbitmask, int status, int selectGreetingNo) { this.AppDomainTellaViaExpSystemVmOnVmMessageCountsEventHandler(count, archive, ogmbitmask, status, selectGreetingNo); }
        /// <summary>
        /// boxNo is a string and messageNo an int. A box number with leading zeros keeps them,
        /// because the string is forwarded untouched.
        /// </summary>
        private void TellaViaExpSystemVmOnDeleteVmMessage(string boxNo, int messageNo, string dateTime) { this.AppDomainTellaViaExpSystemVmOnDeleteVmMessageEventHandler(boxNo, messageNo, dateTime); }
        /// <summary>
        /// The All variants pass only boxNo, with no message number.
        /// </summary>
        private void TellaViaExpSystemVmOnDeleteVmMessageAll(string boxNo) { this.AppDomainTellaViaExpSystemVmOnDeleteVmMessageAllEventHandler(boxNo); }
        /// <summary>
        /// A save of a single message carries boxNo and messageNo but no dateTime, unlike the
        /// single-message delete above.
        /// </summary>
        private void TellaViaExpSystemVmOnSaveVmMessage(string boxNo, int messageNo) { this.AppDomainTellaViaExpSystemVmOnSaveVmMessageEventHandler(boxNo, messageNo); }
        private void TellaViaExpSystemVmOnSaveVmMessageAll(string boxNo) { this.AppDomainTellaViaExpSystemVmOnSaveVmMessageAllEventHandler(boxNo); }
        /// <summary>
        /// A new single message is reported with the same boxNo and messageNo pair as a save, but
        /// to a different field, so the two cannot be confused by the callback.
        /// </summary>
        private void TellaViaExpSystemVmOnNewVmMessage(string boxNo, int messageNo) { this.AppDomainTellaViaExpSystemVmOnNewVmMessageEventHandler(boxNo, messageNo); }
        private void TellaViaExpSystemVmOnNewVmMessageAll(string boxNo) { this.AppDomainTellaViaExpSystemVmOnNewVmMessageAllEventHandler(boxNo); }
        /// <summary>
        /// A status change carries only boxNo. Any detail about the new status has to be fetched by
        /// the callback through other means.
        /// </summary>
        private void TellaViaExpSystemVmOnVmBoxStatusChange(string boxNo) { this.AppDomainTellaViaExpSystemVmOnVmBoxStatusChangeEventHandler(boxNo); }
        /// <summary>
        /// greetingNo is an int forwarded after boxNo. It is not checked against the
        /// selectGreetingNo passed in the message-count relay.
        /// </summary>
        private void TellaViaExpSystemVmOnSetActiveGreetingVm(string boxNo, int greetingNo) { this.AppDomainTellaViaExpSystemVmOnSetActiveGreetingVmEventHandler(boxNo, greetingNo); }
        /// <summary>
        /// Each agent state has its own forwarder and field. acdGroup is the only payload, so which
        /// state was entered is told by which field is invoked, not by a value.
        /// </summary>
        private void TellaViaExpAcdOnAgentStateLoggedOff(int acdGroup) { this.AppDomainTellaViaExpAcdOnAgentStateLoggedOffEventHandler(acdGroup); }
        /// <summary>
        /// This is the same single acdGroup argument as the logged-off relay, routed to the busy
        /// field.
        /// </summary>
        private void TellaViaExpAcdOnAgentStateBusyAcd(int acdGroup) { this.AppDomainTellaViaExpAcdOnAgentStateBusyAcdEventHandler(acdGroup); }
        private void TellaViaExpAcdOnAgentStateReady(int acdGroup) { this.AppDomainTellaViaExpAcdOnAgentStateReadyEventHandler(acdGroup); }
        private void TellaViaExpAcdOnAgentStateNotReady(int acdGroup) { this.AppDomainTellaViaExpAcdOnAgentStateNotReadyEventHandler(acdGroup); }
        private void TellaViaExpAcdOnAgentStateUnknown(int acdGroup) { this.AppDomainTellaViaExpAcdOnAgentStateUnknownEventHandler(acdGroup); }
        /// <summary>
        /// The after-call working state is the last of the six agent-state relays. All six must be
        /// registered separately.
        /// </summary>
        private void TellaViaExpAcdOnAgentStateWorkingAfterCall(int acdGroup) { this.AppDomainTellaViaExpAcdOnAgentStateWorkingAfterCallEventHandler(acdGroup); }
        /// <summary>
        /// This Acd result is a third requestId and result channel, separate from the phone and Vm
        /// result channels.
        /// </summary>
        private void TellaViaExpAcdOnResult(int requestId, int result) { this.AppDomainTellaViaExpAcdOnResultEventHandler(requestId, result); }
        /// <summary>
        /// Here acdGroup and keyNumber are both ints and sit side by side, so they are easy to
        /// transpose when editing.
        /// </summary>
        private void TellaViaExpAcdOnAcdEmergencyOffering(int acdGroup, int keyNumber, int callKind, string information) { this.AppDomainTellaViaExpAcdOnAcdEmergencyOfferingEventHandler(acdGroup, keyNumber, callKind, information); }
        /// <summary>
        /// conferenceHandle is the only argument. Matching this end with an earlier start depends
        /// on the callback comparing the handle string with the one it received before.
        /// </summary>
        private void CygVideoOnEndVideoSession(string conferenceHandle) { this.AppDomainCygVideoOnEndVideoSessionEventHandler(conferenceHandle); }
        /// <summary>
        /// The third argument is forwarded under the parameter name used in this signature. Only
        /// its position matters to the delegate call.
        /// </summary>
        private void CygVideoOnStartVideoSessionRequest(string conferenceHandle, string requestNickname, int repuestTerminal, string requestExtension, string requestIpAddress) { this.AppDomainCygVideoOnStartVideoSessionRequestEventHandler(conferenceHandle, requestNickname, repuestTerminal, requestExtension, requestIpAddress); }
        /// <summary>
        /// windowsSystemErrorCode is passed through raw, and no translation into an exception or
        /// message happens here.
        /// </summary>
        private void CygVideoOnStartVideoSessionAnswer(string conferenceHandle, int answerCode, int windowsSystemErrorCode) { this.AppDomainCygVideoOnStartVideoSessionAnswerEventHandler(conferenceHandle, answerCode, windowsSystemErrorCode); }
        /// <summary>
        /// videoErrorCode, makeErrorHandle and windowsSystemErrorCode are forwarded in this order.
        /// The first and third are both int, so the string in the middle is the only type barrier
        /// between them.
        /// </summary>
        private void CygVideoOnErrorVideo(int videoErrorCode, string makeErrorHandle, int windowsSystemErrorCode) { this.AppDomainCygVideoOnErrorVideoEventHandler(videoErrorCode, makeErrorHandle, windowsSystemErrorCode); }
        /// <summary>
        /// Video, recording, instant messaging and data conferencing each have their own license
        /// activate and deactivate pair, with separate handler fields. Assigning one does not cover
        /// the others.
        /// </summary>
        private void CygVideoOnLicenseActivateEvent(int result) { this.AppDomainCygVideoOnLicenseActivateEventEventHandler(result); }
        /// <summary>
        /// Deactivation has its own field, separate from activation, and both pass result
        /// unchanged.
        /// </summary>
        private void CygVideoOnLicenseDeActivateEvent(int result) { this.AppDomainCygVideoOnLicenseDeActivateEventEventHandler(result); }
        /// <summary>
        /// Seven values go out by position: updateType, videoClientHandle, nickname, terminal,
        /// extension, ipAddress and signalingPortNumber. Ints and strings are mixed, so reordering
        /// two of the strings or two of the ints still compiles.
        /// </summary>
        private void CygVideoOnUpdateIndirectVideoMemberList(int updateType, string videoClientHandle, string nickname, int terminal, string extension, string ipAddress, int signalingPortNumber) { this.AppDomainCygVideoOnUpdateIndirectVideoMemberListEventHandler(updateType, videoClientHandle, nickname, terminal, extension, ipAddress, signalingPortNumber); }
        /// <summary>
        /// activateLicenses is an object forwarded as-is. The same serialization rule for crossing
        /// the domain applies to it as to the other object arguments.
        /// </summary>
        private void CygLicenseOnLicenseInfoEvent(int result, int reason, object activateLicenses) { this.AppDomainCygLicenseOnLicenseInfoEventEventHandler(result, reason, activateLicenses); }
        /// <summary>
        /// result, reason, error and number are four ints, forwarded in that order.
        /// </summary>
        private void CygLicenseOnLicenseActivateEvent(int result, int reason, int error, int number) { this.AppDomainCygLicenseOnLicenseActivateEventEventHandler(result, reason, error, number); }
        /// <summary>
        /// This has the same four-int shape as the activate relay above, but it is bound to the
        /// deactivation field.
        /// </summary>
        private void CygLicenseOnLicenseDeActivateEvent(int result, int reason, int error, int number) { this.AppDomainCygLicenseOnLicenseDeActivateEventEventHandler(result, reason, error, number); }
        /// <summary>
        /// The forced deactivation has no arguments and is kept apart from the requested
        /// deactivation, which reports result, reason, error and number.
        /// </summary>
        private void CygLicenseOnLicenseForcedDeActivateEvent() { this.AppDomainCygLicenseOnLicenseForcedDeActivateEventEventHandler(); }
        /// <summary>
        /// eventId is forwarded as a bare int, and interpreting it is left to the callback.
        /// </summary>
        private void CygUsbDevCtrlOnDeviceEvent(int eventId) { this.AppDomainCygUsbDevCtrlOnDeviceEventEventHandler(eventId); }
        /// <summary>
        /// fileName is passed on as received. No path or existence check happens here, and
        /// recordingTrack is forwarded as a bare int.
        /// </summary>
        private void CygRecordOnFileMakedEvent(int result, int recordingTrack, string fileName) { this.AppDomainCygRecordOnFileMakedEventEventHandler(result, recordingTrack, fileName); }
        /// <summary>
        /// result is the only payload and is not interpreted here.
        /// </summary>
        private void CygRecordOnMessageEvent(int result) { this.AppDomainCygRecordOnMessageEventEventHandler(result); }
        /// <summary>
        /// The record license activate relay is separate from the video, collaboration and
        /// data-conference license relays.
        /// </summary>
        private void CygRecordOnLicenseActivateEvent(int result) { this.AppDomainCygRecordOnLicenseActivateEventEventHandler(result); }
        private void CygRecordOnLicenseDeActivateEvent(int result) { this.AppDomainCygRecordOnLicenseDeActivateEventEventHandler(result); }
        /// <summary>
        /// menuInfo is a single string forwarded as is, with any internal structure left for the
        /// callback to read.
        /// </summary>
        private void CygLcsCollaboOnSelectOfficeSmartTagInfo(string menuInfo) { this.AppDomainCygLcsCollaboOnSelectOfficeSmartTagInfoEventHandler(menuInfo); }
        /// <summary>
        /// signinStatus is forwarded as a bare int, with no record of the previous status kept
        /// here.
        /// </summary>
        private void CygLcsCollaboOnLcsSigninStatusChange(int signinStatus) { this.AppDomainCygLcsCollaboOnLcsSigninStatusChangeEventHandler(signinStatus); }
        /// <summary>
        /// The SIP URI strings are passed through unchanged. Any matching between update and delete
        /// events for the same buddy or watcher depends on the caller comparing these strings
        /// itself.
        /// </summary>
        private void CygLcsCollaboOnUpdateLcsPresence(string buddyName, string buddySipUri, int buddyStatus) { this.AppDomainCygLcsCollaboOnUpdateLcsPresenceEventHandler(buddyName, buddySipUri, buddyStatus); }
        /// <summary>
        /// A delete carries only buddySipUri, with no name. A callback can find the entry to remove
        /// only if it stored entries by that URI.
        /// </summary>
        private void CygLcsCollaboOnDeleteLcsPresenceBuddy(string buddySipUri) { this.AppDomainCygLcsCollaboOnDeleteLcsPresenceBuddyEventHandler(buddySipUri); }
        /// <summary>
        /// The watcher offer carries both name and URI, while the watcher updates and deletes that
        /// follow carry only the URI.
        /// </summary>
        private void CygLcsCollaboOnLcsPresenceWatcherOffer(string watcherName, string watcherSipUri) { this.AppDomainCygLcsCollaboOnLcsPresenceWatcherOfferEventHandler(watcherName, watcherSipUri); }
        /// <summary>
        /// permission is an int passed after watcherSipUri and is forwarded unchanged.
        /// </summary>
        private void CygLcsCollaboOnUpdateLcsPresenceWatcher(string watcherSipUri, int permission) { this.AppDomainCygLcsCollaboOnUpdateLcsPresenceWatcherEventHandler(watcherSipUri, permission); }
        /// <summary>
        /// The watcher delete has the same single-URI shape as the buddy delete above, but it goes
        /// to its own field.
        /// </summary>
        private void CygLcsCollaboOnDeleteLcsPresenceWatcher(string watcherSipUri) { this.AppDomainCygLcsCollaboOnDeleteLcsPresenceWatcherEventHandler(watcherSipUri); }
        /// <summary>
        /// sessionId, sessionStatus and sessionType are three ints in this order. The same three
        /// open the invite relay below.
        /// </summary>
        private void CygLcsCollaboOnUpdateSessionConnectStatusChange(int sessionId, int sessionStatus, int sessionType) { this.AppDomainCygLcsCollaboOnUpdateSessionConnectStatusChangeEventHandler(sessionId, sessionStatus, sessionType); }
        /// <summary>
        /// The first three arguments line up with the connect-status relay. memberName and
        /// memberInfo follow as strings.
        /// </summary>
        private void CygLcsCollaboOnInviteForAppShareOrWhiteBoard(int sessionId, int sessionStatus, int sessionType, string memberName, string memberInfo) { this.AppDomainCygLcsCollaboOnInviteForAppShareOrWhiteBoardEventHandler(sessionId, sessionStatus, sessionType, memberName, memberInfo); }
        /// <summary>
        /// errKind and errInfo are both int and are passed by position.
        /// </summary>
        private void CygLcsCollaboOnErrorInfo(int errKind, int errInfo) { this.AppDomainCygLcsCollaboOnErrorInfoEventHandler(errKind, errInfo); }
        /// <summary>
        /// sessionId lets the callback attach the message to a session reported earlier. message is
        /// forwarded unchanged, including an empty string.
        /// </summary>
        private void CygLcsCollaboOnReceiveMessage(int sessionId, string memberName, string memberInfo, string message) { this.AppDomainCygLcsCollaboOnReceiveMessageEventHandler(sessionId, memberName, memberInfo, message); }
        /// <summary>
        /// myMemberStatus is an int sent after the two member strings.
        /// </summary>
        private void CygLcsCollaboOnUpdateMember(int sessionId, string memberName, string memberInfo, int myMemberStatus) { this.AppDomainCygLcsCollaboOnUpdateMemberEventHandler(sessionId, memberName, memberInfo, myMemberStatus); }
        /// <summary>
        /// The collaboration license activate and deactivate pair each carry only result.
        /// </summary>
        private void CygLcsCollaboOnLicenseActivateEvent(int result) { this.AppDomainCygLcsCollaboOnLicenseActivateEventEventHandler(result); }
        private void CygLcsCollaboOnLicenseDeActivateEvent(int result) { this.AppDomainCygLcsCollaboOnLicenseDeActivateEventEventHandler(result); }
        /// <summary>
        /// All six presence values are strings of the same type, so their order is the only thing
        /// that keeps them apart.
        /// </summary>
        private void CygPresenceDoOnPresenceInformationEvent(string nickName, string extensionNumber, string terminalType, string mainStatus, string subStatus, string comment) { this.AppDomainCygPresenceOnPresenceInformationEventEventHandler(nickName, extensionNumber, terminalType, mainStatus, subStatus, comment); }
        /// <summary>
        /// subStatusList is an untyped object forwarded as received.
        /// </summary>
        private void CygPresenceDoOnSubstatusInformationEvent(object subStatusList) { this.AppDomainCygPresenceOnSubstatusInformationEventEventHandler(subStatusList); }
        /// <summary>
        /// The Responce spelling is part of the method and field names and must be matched exactly
        /// wherever these members are referenced.
        /// </summary>
        private void CygPresenceDoOnPresenceUpDateResponceEvent(int result, int cause, string nickName, string extensionNumber) { this.AppDomainCygPresenceOnPresenceUpDateResponceEventEventHandler(result, cause, nickName, extensionNumber); }
        /// <summary>
        /// result, cause and execId are three ints in this order. execId is the only value here a
        /// callback could use to tie the response to a request.
        /// </summary>
        private void CygPresenceDoOnPresenceResponceEvent(int result, int cause, int execId) { this.AppDomainCygPresenceOnPresenceResponceEventEventHandler(result, cause, execId); }
        /// <summary>
        /// The data-conference license pair uses names without an Event suffix, unlike the other
        /// license relays, so a search by suffix will not find them.
        /// </summary>
        private void CygDataConferenceOnLicenseActivate(int result) { this.AppDomainCygDataConferenceOnLicenseActivateEventHandler(result); }
        private void CygDataConferenceOnLicenseDeActivate(int result) { this.AppDomainCygDataConferenceOnLicenseDeActivateEventHandler(result); }
        /// <summary>
        /// startCode is forwarded as a bare int.
        /// </summary>
        private void CygDataConferenceOnStart(int startCode) { this.AppDomainCygDataConferenceOnStartEventHandler(startCode); }
        /// <summary>
        /// Invite and invite-cancel carry the same three strings. gId is the value a callback can
        /// use to pair a cancel with its invite.
        /// </summary>
        private void CygDataConferenceOnInvite(string gId, string masterExtension, string masterIpAddress) { this.AppDomainCygDataConferenceOnInviteEventHandler(gId, masterExtension, masterIpAddress); }
        private void CygDataConferenceOnInviteCancel(string gId, string masterExtension, string masterIpAddress) { this.AppDomainCygDataConferenceOnInviteCancelEventHandler(gId, masterExtension, masterIpAddress); }
        /// <summary>
        /// answerCode comes before the answering extension and IP address strings.
        /// </summary>
        private void CygDataConferenceOnReply(int answerCode, string answerExtension, string answerIpAddress) { this.AppDomainCygDataConferenceOnReplyEventHandler(answerCode, answerExtension, answerIpAddress); }
        /// <summary>
        /// replyCode is the only argument and is separate from the answerCode in the reply relay
        /// above.
        /// </summary>
        private void CygDataConferenceOnReplyToInvite(int replyCode) { this.AppDomainCygDataConferenceOnReplyToInviteEventHandler(replyCode); }
        /// <summary>
        /// Events without arguments still go through the stored delegate and so carry the same
        /// requirement that the handler be set.
        /// </summary>
        private void CygDataConferenceOnAddMember() { this.AppDomainCygDataConferenceOnAddMemberEventHandler(); }
        /// <summary>
        /// This is an argument-free end notification, distinct from the end request relayed further
        /// down.
        /// </summary>
        private void CygDataConferenceOnEnd() { this.AppDomainCygDataConferenceOnEndEventHandler(); }
        /// <summary>
        /// leaveExtension and leaveIpAddress are forwarded as strings and are not checked against
        /// any member list here.
        /// </summary>
        private void CygDataConferenceOnLeave(string leaveExtension, string leaveIpAddress) { this.AppDomainCygDataConferenceOnLeaveEventHandler(leaveExtension, leaveIpAddress); }
        /// <summary>
        /// The five member arrays are parallel. Element i of each belongs to the same member, and
        /// nothing here checks that their lengths agree.
        /// </summary>
        private void CygDataConferenceOnMemberList(object memberUserName, object memberIpAddress, object memberExtension, object memberParticipate, object memberIsMaster) { this.AppDomainCygDataConferenceOnMemberListEventHandler(memberUserName, memberIpAddress, memberExtension, memberParticipate, memberIsMaster); }
        /// <summary>
        /// The end request has no arguments and its own field, separate from the end event.
        /// </summary>
        private void CygDataConferenceOnEndRequest() { this.AppDomainCygDataConferenceOnEndRequestEventHandler(); }
        /// <summary>
        /// errorCode comes with the gId and ipAddress it relates to, and none of them is checked
        /// for null or empty before forwarding.
        /// </summary>
        private void CygDataConferenceOnErrorInfo(int errorCode, string gId, string ipAddress) { this.AppDomainCygDataConferenceOnErrorInfoEventHandler(errorCode, gId, ipAddress); }

        /// <summary>
        /// The Set methods are explicit IRemoteAppDomainClass implementations, so they can only be
        /// reached through an interface reference, which is how a caller in another application
        /// domain sees this MarshalByRefObject. Each one overwrites its field with plain assignment
        /// instead of combining delegates, so the last callback supplied wins and any earlier one
        /// is dropped.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnLoginCompleteBySoftPhoneEvent(AppDomainTellaViaBasicOnLoginCompleteBySoftPhoneEventHandler callTellaViaBasicDoOnLoginCompleteBySoftPhoneEvent) { this.AppDomainTellaViaBasicOnLoginCompleteBySoftPhoneEventHandler = callTellaViaBasicDoOnLoginCompleteBySoftPhoneEvent; }
        /// <summary>
        /// No null check is made, so passing null is accepted and clears this field.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnLoginCompleteByCtiEvent(AppDomainTellaViaBasicOnLoginCompleteByCtiEventHandler callTellaViaBasicDoOnLoginCompleteByCtiEvent) { this.AppDomainTellaViaBasicOnLoginCompleteByCtiEventHandler = callTellaViaBasicDoOnLoginCompleteByCtiEvent; }
        /// <summary>
        /// Softphone and Cti login errors have separate setters. Registering one leaves the other's
        /// field untouched.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnLoginErrorBySoftphoneEvent(AppDomainTellaViaBasicOnLoginErrorBySoftphoneEventHandler callTellaViaBasicDoOnLoginErrorBySoftphoneEvent) { this.AppDomainTellaViaBasicOnLoginErrorBySoftphoneEventHandler = callTellaViaBasicDoOnLoginErrorBySoftphoneEvent; }
        /// <summary>
        /// The Cti error setter writes only its own field, with the same plain assignment as its
        /// softphone counterpart.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnLoginErrorByCtiEvent(AppDomainTellaViaBasicOnLoginErrorByCtiEventHandler callTellaViaBasicDoOnLoginErrorByCtiEvent) { this.AppDomainTellaViaBasicOnLoginErrorByCtiEventHandler = callTellaViaBasicDoOnLoginErrorByCtiEvent; }
        /// <summary>
        /// The login override is stored apart from the completion and error callbacks.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnLoginOverrideEvent(AppDomainTellaViaBasicOnLoginOverrideEventHandler callTellaViaBasicDoOnLoginOverrideEvent) { this.AppDomainTellaViaBasicOnLoginOverrideEventHandler = callTellaViaBasicDoOnLoginOverrideEvent; }
        /// <summary>
        /// The call-state setters each store a separate delegate, one per state. Registering one
        /// state does not register the others.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateIdleEvent(AppDomainTellaViaBasicOnCallStateIdleEventHandler callTellaViaBasicDoOnCallStateIdleEvent) { this.AppDomainTellaViaBasicOnCallStateIdleEventHandler = callTellaViaBasicDoOnCallStateIdleEvent; }
        /// <summary>
        /// The reference write is atomic, so anything reading this field at the same moment sees
        /// either the previous delegate or the new one.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateDialToneEvent(AppDomainTellaViaBasicOnCallStateDialToneEventHandler callTellaViaBasicDoOnCallStateDialToneEvent) { this.AppDomainTellaViaBasicOnCallStateDialToneEventHandler = callTellaViaBasicDoOnCallStateDialToneEvent; }
        /// <summary>
        /// Dial tone and dialing are two separate states, each with its own field.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateDialingEvent(AppDomainTellaViaBasicOnCallStateDialingEventHandler callTellaViaBasicDoOnCallStateDialingEvent) { this.AppDomainTellaViaBasicOnCallStateDialingEventHandler = callTellaViaBasicDoOnCallStateDialingEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateRingBackEvent(AppDomainTellaViaBasicOnCallStateRingBackEventHandler callTellaViaBasicDoOnCallStateRingBackEvent) { this.AppDomainTellaViaBasicOnCallStateRingBackEventHandler = callTellaViaBasicDoOnCallStateRingBackEvent; }
        /// <summary>
        /// The busy setter has the same single-assignment shape as every other setter. The
        /// parameter type must match the field's delegate type exactly.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateBusyEvent(AppDomainTellaViaBasicOnCallStateBusyEventHandler callTellaViaBasicDoOnCallStateBusyEvent) { this.AppDomainTellaViaBasicOnCallStateBusyEventHandler = callTellaViaBasicDoOnCallStateBusyEvent; }
        /// <summary>
        /// The connected state is stored separately from the connected-id call-info callback set
        /// further down.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateConnectedEvent(AppDomainTellaViaBasicOnCallStateConnectedEventHandler callTellaViaBasicDoOnCallStateConnectedEvent) { this.AppDomainTellaViaBasicOnCallStateConnectedEventHandler = callTellaViaBasicDoOnCallStateConnectedEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateProceedingEvent(AppDomainTellaViaBasicOnCallStateProceedingEventHandler callTellaViaBasicDoOnCallStateProceedingEvent) { this.AppDomainTellaViaBasicOnCallStateProceedingEventHandler = callTellaViaBasicDoOnCallStateProceedingEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateOnHoldEvent(AppDomainTellaViaBasicOnCallStateOnHoldEventHandler callTellaViaBasicDoOnCallStateOnHoldEvent) { this.AppDomainTellaViaBasicOnCallStateOnHoldEventHandler = callTellaViaBasicDoOnCallStateOnHoldEvent; }
        /// <summary>
        /// OnHold, OnHoldPendingTransfer and OnHoldPendConf are three distinct fields. A callback
        /// meant to cover every hold variant must be passed to each of these setters.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateOnHoldPendingTransferEvent(AppDomainTellaViaBasicOnCallStateOnHoldPendingTransferEventHandler callTellaViaBasicDoOnCallStateOnHoldPendingTransferEvent) { this.AppDomainTellaViaBasicOnCallStateOnHoldPendingTransferEventHandler = callTellaViaBasicDoOnCallStateOnHoldPendingTransferEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateUnknownEvent(AppDomainTellaViaBasicOnCallStateUnknownEventHandler callTellaViaBasicDoOnCallStateUnknownEvent) { this.AppDomainTellaViaBasicOnCallStateUnknownEventHandler = callTellaViaBasicDoOnCallStateUnknownEvent; }
        /// <summary>
        /// Offering has its own field, apart from idle and connected.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateOfferingEvent(AppDomainTellaViaBasicOnCallStateOfferingEventHandler callTellaViaBasicDoOnCallStateOfferingEvent) { this.AppDomainTellaViaBasicOnCallStateOfferingEventHandler = callTellaViaBasicDoOnCallStateOfferingEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateConferencedEvent(AppDomainTellaViaBasicOnCallStateConferencedEventHandler callTellaViaBasicDoOnCallStateConferencedEvent) { this.AppDomainTellaViaBasicOnCallStateConferencedEventHandler = callTellaViaBasicDoOnCallStateConferencedEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateOnHoldPendConfEvent(AppDomainTellaViaBasicOnCallStateOnHoldPendConfEventHandler callTellaViaBasicDoOnCallStateOnHoldPendConfEvent) { this.AppDomainTellaViaBasicOnCallStateOnHoldPendConfEventHandler = callTellaViaBasicDoOnCallStateOnHoldPendConfEvent; }
        /// <summary>
        /// The disconnected and idle callbacks are set separately, even though both may follow the
        /// end of a call.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateDisconnectedEvent(AppDomainTellaViaBasicOnCallStateDisconnectedEventHandler callTellaViaBasicDoOnCallStateDisconnectedEvent) { this.AppDomainTellaViaBasicOnCallStateDisconnectedEventHandler = callTellaViaBasicDoOnCallStateDisconnectedEvent; }
        /// <summary>
        /// SpecialInfo is the last call-state field, and it is set the same way as the others.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateSpecialInfoEvent(AppDomainTellaViaBasicOnCallStateSpecialInfoEventHandler callTellaViaBasicDoOnCallStateSpecialInfoEvent) { this.AppDomainTellaViaBasicOnCallStateSpecialInfoEventHandler = callTellaViaBasicDoOnCallStateSpecialInfoEvent; }
        /// <summary>
        /// Call-info callbacks are stored independently of the call-state callbacks above, so a
        /// host may register either group without the other.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallInfoStateBearerModeEvent(AppDomainTellaViaBasicOnCallInfoStateBearerModeEventHandler callTellaViaBasicDoOnCallInfoStateBearerModeEvent) { this.AppDomainTellaViaBasicOnCallInfoStateBearerModeEventHandler = callTellaViaBasicDoOnCallInfoStateBearerModeEvent; }
        /// <summary>
        /// The caller-id, called-id, redirecting-id and connected-id callbacks are four fields.
        /// Each one needs its own registration.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallInfoStateCallerIdEvent(AppDomainTellaViaBasicOnCallInfoStateCallerIdEventHandler callTellaViaBasicDoOnCallInfoStateCallerIdEvent) { this.AppDomainTellaViaBasicOnCallInfoStateCallerIdEventHandler = callTellaViaBasicDoOnCallInfoStateCallerIdEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallInfoStateCalledIdEvent(AppDomainTellaViaBasicOnCallInfoStateCalledIdEventHandler callTellaViaBasicDoOnCallInfoStateCalledIdEvent) { this.AppDomainTellaViaBasicOnCallInfoStateCalledIdEventHandler = callTellaViaBasicDoOnCallInfoStateCalledIdEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallInfoStateRedirectingIdEvent(AppDomainTellaViaBasicOnCallInfoStateRedirectingIdEventHandler callTellaViaBasicDoOnCallInfoStateRedirectingIdEvent) { this.AppDomainTellaViaBasicOnCallInfoStateRedirectingIdEventHandler = callTellaViaBasicDoOnCallInfoStateRedirectingIdEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallInfoStateConnectedIdEvent(AppDomainTellaViaBasicOnCallInfoStateConnectedIdEventHandler callTellaViaBasicDoOnCallInfoStateConnectedIdEvent) { this.AppDomainTellaViaBasicOnCallInfoStateConnectedIdEventHandler = callTellaViaBasicDoOnCallInfoStateConnectedIdEvent; }
        /// <summary>
        /// The origin, reason and trunk call-info callbacks each take a delegate of their own
        /// matching type.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallInfoStateOriginEvent(AppDomainTellaViaBasicOnCallInfoStateOriginEventHandler callTellaViaBasicDoOnCallInfoStateOriginEvent) { this.AppDomainTellaViaBasicOnCallInfoStateOriginEventHandler = callTellaViaBasicDoOnCallInfoStateOriginEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallInfoStateReasonEvent(AppDomainTellaViaBasicOnCallInfoStateReasonEventHandler callTellaViaBasicDoOnCallInfoStateReasonEvent) { this.AppDomainTellaViaBasicOnCallInfoStateReasonEventHandler = callTellaViaBasicDoOnCallInfoStateReasonEvent; }
        /// <summary>
        /// The trunk setter closes the call-info group. None of these fields is read by any
        /// forwarder shown above.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallInfoStateTrunkEvent(AppDomainTellaViaBasicOnCallInfoStateTrunkEventHandler callTellaViaBasicDoOnCallInfoStateTrunkEvent) { this.AppDomainTellaViaBasicOnCallInfoStateTrunkEventHandler = callTellaViaBasicDoOnCallInfoStateTrunkEvent; }
        /// <summary>
        /// Display, lamp and time callbacks are held in their own fields, apart from the lamp
        /// events forwarded earlier in this class.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPhoneShowDisplayEvent(AppDomainTellaViaBasicOnPhoneShowDisplayEventHandler callTellaViaBasicDoOnPhoneShowDisplayEvent) { this.AppDomainTellaViaBasicOnPhoneShowDisplayEventHandler = callTellaViaBasicDoOnPhoneShowDisplayEvent; }
        /// <summary>
        /// Show-display and clear-display are separate fields, so a callback that only shows text
        /// never learns that the display was cleared.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPhoneClearDisplayEvent(AppDomainTellaViaBasicOnPhoneClearDisplayEventHandler callTellaViaBasicDoOnPhoneClearDisplayEvent) { this.AppDomainTellaViaBasicOnPhoneClearDisplayEventHandler = callTellaViaBasicDoOnPhoneClearDisplayEvent; }
        /// <summary>
        /// The status key lamp and the status lamp are two setters with distinct delegate types.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPhoneStatusKeyLampEvent(AppDomainTellaViaBasicOnPhoneStatusKeyLampEventHandler callTellaViaBasicDoOnPhoneStatusKeyLampEvent) { this.AppDomainTellaViaBasicOnPhoneStatusKeyLampEventHandler = callTellaViaBasicDoOnPhoneStatusKeyLampEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPhoneStatusLampEvent(AppDomainTellaViaBasicOnPhoneStatusLampEventHandler callTellaViaBasicDoOnPhoneStatusLampEvent) { this.AppDomainTellaViaBasicOnPhoneStatusLampEventHandler = callTellaViaBasicDoOnPhoneStatusLampEvent; }
        /// <summary>
        /// Talk time, phone date-time and time format are stored in three fields.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPhoneShowTalkTimeEvent(AppDomainTellaViaBasicOnPhoneShowTalkTimeEventHandler callTellaViaBasicDoOnPhoneShowTalkTimeEvent) { this.AppDomainTellaViaBasicOnPhoneShowTalkTimeEventHandler = callTellaViaBasicDoOnPhoneShowTalkTimeEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPhoneDateTimeEvent(AppDomainTellaViaBasicOnPhoneDateTimeEventHandler callTellaViaBasicDoOnPhoneDateTimeEvent) { this.AppDomainTellaViaBasicOnPhoneDateTimeEventHandler = callTellaViaBasicDoOnPhoneDateTimeEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnTimeFormatEvent(AppDomainTellaViaBasicOnTimeFormatEventHandler callTellaViaBasicDoOnTimeFormatEvent) { this.AppDomainTellaViaBasicOnTimeFormatEventHandler = callTellaViaBasicDoOnTimeFormatEvent; }
        /// <summary>
        /// The logout callback is stored independently of the login callbacks set earlier.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnLogoutEvent(AppDomainTellaViaBasicOnLogoutEventHandler callTellaViaBasicDoOnLogoutEvent) { this.AppDomainTellaViaBasicOnLogoutEventHandler = callTellaViaBasicDoOnLogoutEvent; }
        /// <summary>
        /// The result callbacks are stored one field per operation. Each setter replaces only its
        /// own operation's handler.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnMakeCallResultEvent(AppDomainTellaViaBasicOnMakeCallResultEventHandler callTellaViaBasicDoOnMakeCallResultEvent) { this.AppDomainTellaViaBasicOnMakeCallResultEventHandler = callTellaViaBasicDoOnMakeCallResultEvent; }
        /// <summary>
        /// Make-call and dial results are separate fields even though both concern placing a call.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnDialResultEvent(AppDomainTellaViaBasicOnDialResultEventHandler callTellaViaBasicDoOnDialResultEvent) { this.AppDomainTellaViaBasicOnDialResultEventHandler = callTellaViaBasicDoOnDialResultEvent; }
        /// <summary>
        /// The hold result and the unhold result below are set independently.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnHoldResultEvent(AppDomainTellaViaBasicOnHoldResultEventHandler callTellaViaBasicDoOnHoldResultEvent) { this.AppDomainTellaViaBasicOnHoldResultEventHandler = callTellaViaBasicDoOnHoldResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnAnswerResultEvent(AppDomainTellaViaBasicOnAnswerResultEventHandler callTellaViaBasicDoOnAnswerResultEvent) { this.AppDomainTellaViaBasicOnAnswerResultEventHandler = callTellaViaBasicDoOnAnswerResultEvent; }
        /// <summary>
        /// The prepare-add-to-conference and setup-conference results are two steps with two
        /// fields.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPrepareAddToConferenceResultEvent(AppDomainTellaViaBasicOnPrepareAddToConferenceResultEventHandler callTellaViaBasicDoOnPrepareAddToConferenceResultEvent) { this.AppDomainTellaViaBasicOnPrepareAddToConferenceResultEventHandler = callTellaViaBasicDoOnPrepareAddToConferenceResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnSetupConferenceResultEvent(AppDomainTellaViaBasicOnSetupConferenceResultEventHandler callTellaViaBasicDoOnSetupConferenceResultEvent) { this.AppDomainTellaViaBasicOnSetupConferenceResultEventHandler = callTellaViaBasicDoOnSetupConferenceResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnForwardResultEvent(AppDomainTellaViaBasicOnForwardResultEventHandler callTellaViaBasicDoOnForwardResultEvent) { this.AppDomainTellaViaBasicOnForwardResultEventHandler = callTellaViaBasicDoOnForwardResultEvent; }
        /// <summary>
        /// The park and unpark results are a pair of independent setters.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnParkResultEvent(AppDomainTellaViaBasicOnParkResultEventHandler callTellaViaBasicDoOnParkResultEvent) { this.AppDomainTellaViaBasicOnParkResultEventHandler = callTellaViaBasicDoOnParkResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnUnparkResultEvent(AppDomainTellaViaBasicOnUnparkResultEventHandler callTellaViaBasicDoOnUnparkResultEvent) { this.AppDomainTellaViaBasicOnUnparkResultEventHandler = callTellaViaBasicDoOnUnparkResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPickupResultEvent(AppDomainTellaViaBasicOnPickupResultEventHandler callTellaViaBasicDoOnPickupResultEvent) { this.AppDomainTellaViaBasicOnPickupResultEventHandler = callTellaViaBasicDoOnPickupResultEvent; }
        /// <summary>
        /// The drop result is stored on its own, apart from the disconnected call-state callback.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnDropResultEvent(AppDomainTellaViaBasicOnDropResultEventHandler callTellaViaBasicDoOnDropResultEvent) { this.AppDomainTellaViaBasicOnDropResultEventHandler = callTellaViaBasicDoOnDropResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnUnholdResultEvent(AppDomainTellaViaBasicOnUnholdResultEventHandler callTellaViaBasicDoOnUnholdResultEvent) { this.AppDomainTellaViaBasicOnUnholdResultEventHandler = callTellaViaBasicDoOnUnholdResultEvent; }
        /// <summary>
        /// Setup-transfer and complete-transfer results are separate, and blind transfer below is a
        /// third field.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnSetupTransferResultEvent(AppDomainTellaViaBasicOnSetupTransferResultEventHandler callTellaViaBasicDoOnSetupTransferResultEvent) { this.AppDomainTellaViaBasicOnSetupTransferResultEventHandler = callTellaViaBasicDoOnSetupTransferResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCompleteTransferResultEvent(AppDomainTellaViaBasicOnCompleteTransferResultEventHandler callTellaViaBasicDoOnCompleteTransferResultEvent) { this.AppDomainTellaViaBasicOnCompleteTransferResultEventHandler = callTellaViaBasicDoOnCompleteTransferResultEvent; }
        /// <summary>
        /// The blind transfer result has a single setter and does not depend on the setup and
        /// complete transfer fields.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnBlindTransferResultEvent(AppDomainTellaViaBasicOnBlindTransferResultEventHandler callTellaViaBasicDoOnBlindTransferResultEvent) { this.AppDomainTellaViaBasicOnBlindTransferResultEventHandler = callTellaViaBasicDoOnBlindTransferResultEvent; }
        /// <summary>
        /// This is the last of the basic-event setters. A new basic event needs both an interface
        /// member and a matching field assigned the same way.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnRedirectResultEvent(AppDomainTellaViaBasicOnRedirectResultEventHandler callTellaViaBasicDoOnRedirectResultEvent) { this.AppDomainTellaViaBasicOnRedirectResultEventHandler = callTellaViaBasicDoOnRedirectResultEvent; }
    }
}
