using System;
using DrameRix.AppDomainDelegate;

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
        private void TellaViaExpandOnPhoneButtonState(int keyNumber, int buttonState) { this.tellaViaExpandOnPhoneButtonStateHandler(keyNumber, buttonState); }
        private void TellaViaExpandOnPhoneStateHandsetHookSwitch(int hookSwitchMode) { this.tellaViaExpandOnPhoneStateHandsetHookSwitchHandler(hookSwitchMode); }
        private void TellaViaExpandOnPhoneStateHandsetVolume(int volume) { this.tellaViaExpandOnPhoneStateHandsetVolumeHandler(volume); }
        private void TellaViaExpandOnPhoneStateHeadsetHookSwitch(int hookSwitchMode) { this.tellaViaExpandOnPhoneStateHeadsetHookSwitchHandler(hookSwitchMode); }
        private void TellaViaExpandOnPhoneStateHeadsetVolume(int volume) { this.tellaViaExpandOnPhoneStateHeadsetVolumeHandler(volume); }
        private void TellaViaExpandOnPhoneStateSpeakerHookSwitch(int hookSwitchMode) { this.tellaViaExpandOnPhoneStateSpeakerHookSwitchHandler(hookSwitchMode); }
        private void TellaViaExpandOnPhoneStateSpeakerVolume(int volume) { this.tellaViaExpandOnPhoneStateSpeakerVolumeHandler(volume); }
        private void TellaViaExpandOnPhoneStateLamp(int keyNumber, int lightPattern, int color) { this.tellaViaExpandOnPhoneStateLampHandler(keyNumber, lightPattern, color); }
        private void TellaViaExpandOnPhoneStateRing(int ringMode, int ringVolume, int ringType) { this.tellaViaExpandOnPhoneStateRingHandler(ringMode, ringVolume, ringType); }
        private void TellaViaExpandOnFtpEvent(int ftpStatus) { this.tellaViaExpandOnFtpEventHandler(ftpStatus); }
        /// <summary>
        /// The object-typed arguments are handed on without casting or inspection. Whatever crosses
        /// the domain boundary with them follows .NET Remoting rules: it must be serializable or a
        /// MarshalByRefObject, or the cross-domain call fails.
        /// </summary>
        private void TellaViaExpandOnCallingPartyList(int otherParties, object termKind, object nickName, object partyNumber, object name, object jpnSyllabary) { this.tellaViaExpandOnCallingPartyListHandler(otherParties, termKind, nickName, partyNumber, name, jpnSyllabary); }
        /// <summary>
        /// Here nickName and loginTerminals are typed, while the per-terminal values are objects,
        /// presumably one entry per logged-in terminal. Only their order in the call is fixed by
        /// this code.
        /// </summary>
        private void TellaViaExpandOnTermInfoList(string nickName, int loginTerminals, object extensionNumber, object termKind, object ipAddress, object videoSignalingPortNumber, object myIpAddress, object myVideoSignalingPortNumber) { this.tellaViaExpandOnTermInfoListHandler(nickName, loginTerminals, extensionNumber, termKind, ipAddress, videoSignalingPortNumber, myIpAddress, myVideoSignalingPortNumber); }
        /// <summary>
        /// This is the single-terminal counterpart of the list event above, so its values arrive as
        /// concrete string and int types.
        /// </summary>
        private void TellaViaExpandOnTermInfo(string extensionNumber, int termKind, string ipAddress, int videoSignalingPortNumber, string myIpAddress, int myVideoSignalingPortNumber) { this.tellaViaExpandOnTermInfoHandler(extensionNumber, termKind, ipAddress, videoSignalingPortNumber, myIpAddress, myVideoSignalingPortNumber); }
        private void TellaViaExpandOnMessageWaiting() { this.tellaViaExpandOnMessageWaitingHandler(); }
        private void TellaViaExpandOnPhoneButtonControlResult(int requestId, int result) { this.tellaViaExpandOnPhoneButtonControlResultHandler(requestId, result); }
        private void TellaViaExpandOnPhoneSetDisplayResult(int requestId, int result) { this.tellaViaExpandOnPhoneSetDisplayResultHandler(requestId, result); }
        private void TellaViaExpandOnPhoneSetButtonInfoResult(int requestId, int result) { this.tellaViaExpandOnPhoneSetButtonInfoResultHandler(requestId, result); }
        private void TellaViaExpandOnPhoneSetHookSwitchResult(int requestId, int result) { this.tellaViaExpandOnPhoneSetHookSwitchResultHandler(requestId, result); }
        private void TellaViaExpandOnPhoneSetLampResult(int requestId, int result) { this.tellaViaExpandOnPhoneSetLampResultHandler(requestId, result); }
        private void TellaViaExpandOnPhoneSetRingResult(int requestId, int result) { this.tellaViaExpandOnPhoneSetRingResultHandler(requestId, result); }
        private void TellaViaExpandOnPhoneSetVolumeResult(int requestId, int result) { this.tellaViaExpandOnPhoneSetVolumeResultHandler(requestId, result); }
        private void TellaViaExpandOnPhoneSetStatusMessagesResult(int requestId, int result) { this.tellaViaExpandOnPhoneSetStatusMessagesResultHandler(requestId, result); }
        private void TellaViaExpandOnPhoneDisplayControlResult(int requestId, int result) { this.tellaViaExpandOnPhoneDisplayControlResultHandler(requestId, result); }
        private void TellaViaExpandOnPhoneLampControlResult(int requestId, int result) { this.tellaViaExpandOnPhoneLampControlResultHandler(requestId, result); }
        private void TellaViaExpandOnRtpEncryptionStatus(int status) { this.tellaViaExpandOnRtpEncryptionStatusHandler(status); }
        private void TellaViaExpandOnResetTerminalResult(int requestId, int result) { this.tellaViaExpandOnResetTerminalResultHandler(requestId, result); }
        /// <summary>
        /// The date and time parts arrive as separate strings and are forwarded without parsing. An
        /// empty or malformed part reaches the callback unchanged.
        /// </summary>
        private void TellaViaExpandOnSystemDateTime(string year, string month, string day, string week, string hour, string min, string sec) { this.tellaViaExpandOnSystemDateTimeHandler(year, month, day, week, hour, min, sec); }
        private void TellaViaExpandOnShortcutIconUpdate(int iconType, int iconIndicate) { this.tellaViaExpandOnShortcutIconUpdateHandler(iconType, iconIndicate); }
        private void TellaViaExpandOnPhoneStateOffhookRequest() { this.tellaViaExpandOnPhoneStateOffhookRequestHandler(); }
        private void TellaViaExpSystemVmOnFinishPlayingVmMessage() { this.tellaViaExpSystemVmOnFinishPlayingVmMessageHandler(); }
        private void TellaViaExpSystemVmOnFinishRecordingVm(int state, string boxNo, int messageNo, string dateTime, string information) { this.tellaViaExpSystemVmOnFinishRecordingVmHandler(state, boxNo, messageNo, dateTime, information); }
        /// <summary>
        /// The two caller and length groups (1 and 2) and the parallel object arrays are forwarded
        /// in exactly this positional order. Reordering parameters here, or in the handler's
        /// delegate type, would silently swap data, because several of them share the type object.
        /// </summary>
        private void TellaViaExpSystemVmOnVmMessageInfo(int count, object messageNos, object dateTimes, object informations, object callerName1, object callerNumber1, object length1, object dateTimes2, object callerName2, object callerNumber2, object length2) { this.tellaViaExpSystemVmOnVmMessageInfoHandler(count, messageNos, dateTimes, informations, callerName1, callerNumber1, length1, dateTimes2, callerName2, callerNumber2, length2); }
        /// <summary>
        /// count is forwarded alongside the arrays, not derived from them, so a mismatch between
        /// count and the array lengths is not detected here.
        /// </summary>
        private void TellaViaExpSystemVmOnVmBoxInfo(int count, object boxNos, object informations) { this.tellaViaExpSystemVmOnVmBoxInfoHandler(count, boxNos, informations); }
        private void TellaViaExpSystemVmOnResult(int requestId, int result) { this.tellaViaExpSystemVmOnResultHandler(requestId, result); }
        private void TellaViaExpSystemVmOnVmHazard() { this.tellaViaExpSystemVmOnVmHazardHandler(); }
        private void TellaViaExpSystemVmOnVmBoxCounts(int count) { this.tellaViaExpSystemVmOnVmBoxCountsHandler(count); }
        /// <summary>
        /// All five integers share the type int, so swapping any two of them still compiles while
        /// delivering wrong values. The order must match the delegate's declaration exactly.
        /// </summary>
        private void TellaViaExpSystemVmOnVmMessageCounts(int count, int archive, int ogmbitmask, int status, int selectGreetingNo) { this.tellaViaExpSystemVmOnVmMessageCountsHandler(count, archive, ogmbitmask, status, selectGreetingNo); }
        private void TellaViaExpSystemVmOnDeleteVmMessage(string boxNo, int messageNo, string dateTime) { this.tellaViaExpSystemVmOnDeleteVmMessageHandler(boxNo, messageNo, dateTime); }
        private void TellaViaExpSystemVmOnDeleteVmMessageAll(string boxNo) { this.tellaViaExpSystemVmOnDeleteVmMessageAllHandler(boxNo); }
        private void TellaViaExpSystemVmOnSaveVmMessage(string boxNo, int messageNo) { this.tellaViaExpSystemVmOnSaveVmMessageHandler(boxNo, messageNo); }
        private void TellaViaExpSystemVmOnSaveVmMessageAll(string boxNo) { this.tellaViaExpSystemVmOnSaveVmMessageAllHandler(boxNo); }
        private void TellaViaExpSystemVmOnNewVmMessage(string boxNo, int messageNo) { this.tellaViaExpSystemVmOnNewVmMessageHandler(boxNo, messageNo); }
        private void TellaViaExpSystemVmOnNewVmMessageAll(string boxNo) { this.tellaViaExpSystemVmOnNewVmMessageAllHandler(boxNo); }
        private void TellaViaExpSystemVmOnVmBoxStatusChange(string boxNo) { this.tellaViaExpSystemVmOnVmBoxStatusChangeHandler(boxNo); }
        private void TellaViaExpSystemVmOnSetActiveGreetingVm(string boxNo, int greetingNo) { this.tellaViaExpSystemVmOnSetActiveGreetingVmHandler(boxNo, greetingNo); }
        private void TellaViaExpAcdOnAgentStateLoggedOff(int acdGroup) { this.tellaViaExpAcdOnAgentStateLoggedOffHandler(acdGroup); }
        private void TellaViaExpAcdOnAgentStateBusyAcd(int acdGroup) { this.tellaViaExpAcdOnAgentStateBusyAcdHandler(acdGroup); }
        private void TellaViaExpAcdOnAgentStateReady(int acdGroup) { this.tellaViaExpAcdOnAgentStateReadyHandler(acdGroup); }
        private void TellaViaExpAcdOnAgentStateNotReady(int acdGroup) { this.tellaViaExpAcdOnAgentStateNotReadyHandler(acdGroup); }
        private void TellaViaExpAcdOnAgentStateUnknown(int acdGroup) { this.tellaViaExpAcdOnAgentStateUnknownHandler(acdGroup); }
        private void TellaViaExpAcdOnAgentStateWorkingAfterCall(int acdGroup) { this.tellaViaExpAcdOnAgentStateWorkingAfterCallHandler(acdGroup); }
        private void TellaViaExpAcdOnResult(int requestId, int result) { this.tellaViaExpAcdOnResultHandler(requestId, result); }
        /// <summary>
        /// Here acdGroup and keyNumber are both ints and sit side by side, so they are easy to
        /// transpose when editing.
        /// </summary>
        private void TellaViaExpAcdOnAcdEmergencyOffering(int acdGroup, int keyNumber, int callKind, string information) { this.tellaViaExpAcdOnAcdEmergencyOfferingHandler(acdGroup, keyNumber, callKind, information); }
        private void CygVideoOnEndVideoSession(string conferenceHandle) { this.cygVideoOnEndVideoSessionHandler(conferenceHandle); }
        /// <summary>
        /// The third argument is forwarded under the parameter name used in this signature. Only
        /// its position matters to the delegate call.
        /// </summary>
        private void CygVideoOnStartVideoSessionRequest(string conferenceHandle, string requestNickname, int repuestTerminal, string requestExtension, string requestIpAddress) { this.cygVideoOnStartVideoSessionRequestHandler(conferenceHandle, requestNickname, repuestTerminal, requestExtension, requestIpAddress); }
        /// <summary>
        /// windowsSystemErrorCode is passed through raw, and no translation into an exception or
        /// message happens here.
        /// </summary>
        private void CygVideoOnStartVideoSessionAnswer(string conferenceHandle, int answerCode, int windowsSystemErrorCode) { this.cygVideoOnStartVideoSessionAnswerHandler(conferenceHandle, answerCode, windowsSystemErrorCode); }
        private void CygVideoOnErrorVideo(int videoErrorCode, string makeErrorHandle, int windowsSystemErrorCode) { this.cygVideoOnErrorVideoHandler(videoErrorCode, makeErrorHandle, windowsSystemErrorCode); }
        /// <summary>
        /// Video, recording, instant messaging and data conferencing each have their own license
        /// activate and deactivate pair, with separate handler fields. Assigning one does not cover
        /// the others.
        /// </summary>
        private void CygVideoOnLicenseActivateEvent(int result) { this.cygVideoOnLicenseActivateHandler(result); }
        private void CygVideoOnLicenseDeActivateEvent(int result) { this.cygVideoOnLicenseDeActivateHandler(result); }
        private void CygVideoOnUpdateIndirectVideoMemberList(int updateType, string videoClientHandle, string nickname, int terminal, string extension, string ipAddress, int signalingPortNumber) { this.cygVideoOnUpdateIndirectVideoMemberListHandler(updateType, videoClientHandle, nickname, terminal, extension, ipAddress, signalingPortNumber); }
        /// <summary>
        /// activateLicenses is an object forwarded as-is. The same serialization rule for crossing
        /// the domain applies to it as to the other object arguments.
        /// </summary>
        private void CygLicenseOnLicenseInfoEvent(int result, int reason, object activateLicenses) { this.cygLicenseOnLicenseInfoHandler(result, reason, activateLicenses); }
        private void CygLicenseOnLicenseActivateEvent(int result, int reason, int error, int number) { this.cygLicenseOnLicenseActivateHandler(result, reason, error, number); }
        private void CygLicenseOnLicenseDeActivateEvent(int result, int reason, int error, int number) { this.cygLicenseOnLicenseDeActivateHandler(result, reason, error, number); }
        private void CygLicenseOnLicenseForcedDeActivateEvent() { this.cygLicenseOnLicenseForcedDeActivateHandler(); }
        /// <summary>
        /// eventId is forwarded as a bare int, and interpreting it is left to the callback.
        /// </summary>
        private void CygUsbDevCtrlOnDeviceEvent(int eventId) { this.cygUsbDevCtrlOnDeviceEventHandler(eventId); }
        private void CygRecordOnFileMakedEvent(int result, int recordingTrack, string fileName) { this.cygRecordOnFileMakedHandler(result, recordingTrack, fileName); }
        private void CygRecordOnMessageEvent(int result) { this.cygRecordOnMessageHandler(result); }
        private void CygRecordOnLicenseActivateEvent(int result) { this.cygRecordOnLicenseActivateHandler(result); }
        private void CygRecordOnLicenseDeActivateEvent(int result) { this.cygRecordOnLicenseDeActivateHandler(result); }
        private void CygLcsCollaboOnSelectOfficeSmartTagInfo(string menuInfo) { this.cygLcsCollaboOnSelectOfficeSmartTagInfoHandler(menuInfo); }
        private void CygLcsCollaboOnLcsSigninStatusChange(int signinStatus) { this.cygLcsCollaboOnLcsSigninStatusChangeHandler(signinStatus); }
        /// <summary>
        /// The SIP URI strings are passed through unchanged. Any matching between update and delete
        /// events for the same buddy or watcher depends on the caller comparing these strings
        /// itself.
        /// </summary>
        private void CygLcsCollaboOnUpdateLcsPresence(string buddyName, string buddySipUri, int buddyStatus) { this.cygLcsCollaboOnUpdateLcsPresenceHandler(buddyName, buddySipUri, buddyStatus); }
        private void CygLcsCollaboOnDeleteLcsPresenceBuddy(string buddySipUri) { this.cygLcsCollaboOnDeleteLcsPresenceBuddyHandler(buddySipUri); }
        private void CygLcsCollaboOnLcsPresenceWatcherOffer(string watcherName, string watcherSipUri) { this.cygLcsCollaboOnLcsPresenceWatcherOfferHandler(watcherName, watcherSipUri); }
        private void CygLcsCollaboOnUpdateLcsPresenceWatcher(string watcherSipUri, int permission) { this.cygLcsCollaboOnUpdateLcsPresenceWatcherHandler(watcherSipUri, permission); }
        private void CygLcsCollaboOnDeleteLcsPresenceWatcher(string watcherSipUri) { this.cygLcsCollaboOnDeleteLcsPresenceWatcherHandler(watcherSipUri); }
        private void CygLcsCollaboOnUpdateSessionConnectStatusChange(int sessionId, int sessionStatus, int sessionType) { this.cygLcsCollaboOnUpdateSessionConnectStatusChangeHandler(sessionId, sessionStatus, sessionType); }
        private void CygLcsCollaboOnInviteForAppShareOrWhiteBoard(int sessionId, int sessionStatus, int sessionType, string memberName, string memberInfo) { this.cygLcsCollaboOnInviteForAppShareOrWhiteBoardHandler(sessionId, sessionStatus, sessionType, memberName, memberInfo); }
        private void CygLcsCollaboOnErrorInfo(int errKind, int errInfo) { this.cygLcsCollaboOnErrorInfoHandler(errKind, errInfo); }
        private void CygLcsCollaboOnReceiveMessage(int sessionId, string memberName, string memberInfo, string message) { this.cygLcsCollaboOnReceiveMessageHandler(sessionId, memberName, memberInfo, message); }
        private void CygLcsCollaboOnUpdateMember(int sessionId, string memberName, string memberInfo, int myMemberStatus) { this.cygLcsCollaboOnUpdateMemberHandler(sessionId, memberName, memberInfo, myMemberStatus); }
        private void CygLcsCollaboOnLicenseActivateEvent(int result) { this.cygLcsCollaboOnLicenseActivateHandler(result); }
        private void CygLcsCollaboOnLicenseDeActivateEvent(int result) { this.cygLcsCollaboOnLicenseDeActivateHandler(result); }
        /// <summary>
        /// All six presence values are strings of the same type, so their order is the only thing
        /// that keeps them apart.
        /// </summary>
        private void CygPresenceDoOnPresenceInformationEvent(string nickName, string extensionNumber, string terminalType, string mainStatus, string subStatus, string comment) { this.cygPresenceDoOnPresenceInformationHandler(nickName, extensionNumber, terminalType, mainStatus, subStatus, comment); }
        /// <summary>
        /// subStatusList is an untyped object forwarded as received.
        /// </summary>
        private void CygPresenceDoOnSubstatusInformationEvent(object subStatusList) { this.cygPresenceDoOnSubstatusInformationHandler(subStatusList); }
        private void CygPresenceDoOnPresenceUpDateResponceEvent(int result, int cause, string nickName, string extensionNumber) { this.cygPresenceDoOnPresenceUpDateResponceHandler(result, cause, nickName, extensionNumber); }
        private void CygPresenceDoOnPresenceResponceEvent(int result, int cause, int execId) { this.cygPresenceDoOnPresenceResponceHandler(result, cause, execId); }
        private void CygDataConferenceOnLicenseActivate(int result) { this.cygDataConferenceOnLicenseActivateHandler(result); }
        private void CygDataConferenceOnLicenseDeActivate(int result) { this.cygDataConferenceOnLicenseDeActivateHandler(result); }
        private void CygDataConferenceOnStart(int startCode) { this.cygDataConferenceOnStartHandler(startCode); }
        private void CygDataConferenceOnInvite(string gId, string masterExtension, string masterIpAddress) { this.cygDataConferenceOnInviteHandler(gId, masterExtension, masterIpAddress); }
        private void CygDataConferenceOnInviteCancel(string gId, string masterExtension, string masterIpAddress) { this.cygDataConferenceOnInviteCancelHandler(gId, masterExtension, masterIpAddress); }
        private void CygDataConferenceOnReply(int answerCode, string answerExtension, string answerIpAddress) { this.cygDataConferenceOnReplyHandler(answerCode, answerExtension, answerIpAddress); }
        private void CygDataConferenceOnReplyToInvite(int replyCode) { this.cygDataConferenceOnReplyToInviteHandler(replyCode); }
        /// <summary>
        /// Events without arguments still go through the stored delegate and so carry the same
        /// requirement that the handler be set.
        /// </summary>
        private void CygDataConferenceOnAddMember() { this.cygDataConferenceOnAddMemberHandler(); }
        private void CygDataConferenceOnEnd() { this.cygDataConferenceOnEndHandler(); }
        private void CygDataConferenceOnLeave(string leaveExtension, string leaveIpAddress) { this.cygDataConferenceOnLeaveHandler(leaveExtension, leaveIpAddress); }
        /// <summary>
        /// The five member arrays are parallel. Element i of each belongs to the same member, and
        /// nothing here checks that their lengths agree.
        /// </summary>
        private void CygDataConferenceOnMemberList(object memberUserName, object memberIpAddress, object memberExtension, object memberParticipate, object memberIsMaster) { this.cygDataConferenceOnMemberListHandler(memberUserName, memberIpAddress, memberExtension, memberParticipate, memberIsMaster); }
        private void CygDataConferenceOnEndRequest() { this.cygDataConferenceOnEndRequestHandler(); }
        /// <summary>
        /// errorCode comes with the gId and ipAddress it relates to, and none of them is checked
        /// for null or empty before forwarding.
        /// </summary>
        private void CygDataConferenceOnErrorInfo(int errorCode, string gId, string ipAddress) { this.cygDataConferenceOnErrorInfoHandler(errorCode, gId, ipAddress); }

        /// <summary>
        /// The Set methods are explicit IRemoteAppDomainClass implementations, so they can only be
        /// reached through an interface reference, which is how a caller in another application
        /// domain sees this MarshalByRefObject. Each one overwrites its field with plain assignment
        /// instead of combining delegates, so the last callback supplied wins and any earlier one
        /// is dropped.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnLoginCompleteBySoftPhoneEvent(AppDomainTellaViaBasicOnLoginCompleteBySoftPhoneEventHandler callTellaViaBasicDoOnLoginCompleteBySoftPhoneEvent) { this.tellaViaBasicOnLoginCompleteBySoftPhoneHandler = callTellaViaBasicDoOnLoginCompleteBySoftPhoneEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnLoginCompleteByCtiEvent(AppDomainTellaViaBasicOnLoginCompleteByCtiEventHandler callTellaViaBasicDoOnLoginCompleteByCtiEvent) { this.tellaViaBasicOnLoginCompleteByCtiHandler = callTellaViaBasicDoOnLoginCompleteByCtiEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnLoginErrorBySoftphoneEvent(AppDomainTellaViaBasicOnLoginErrorBySoftphoneEventHandler callTellaViaBasicDoOnLoginErrorBySoftphoneEvent) { this.tellaViaBasicOnLoginErrorBySoftphoneHandler = callTellaViaBasicDoOnLoginErrorBySoftphoneEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnLoginErrorByCtiEvent(AppDomainTellaViaBasicOnLoginErrorByCtiEventHandler callTellaViaBasicDoOnLoginErrorByCtiEvent) { this.tellaViaBasicOnLoginErrorByCtiHandler = callTellaViaBasicDoOnLoginErrorByCtiEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnLoginOverrideEvent(AppDomainTellaViaBasicOnLoginOverrideEventHandler callTellaViaBasicDoOnLoginOverrideEvent) { this.tellaViaBasicOnLoginOverrideHandler = callTellaViaBasicDoOnLoginOverrideEvent; }
        /// <summary>
        /// The call-state setters each store a separate delegate, one per state. Registering one
        /// state does not register the others.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateIdleEvent(AppDomainTellaViaBasicOnCallStateIdleEventHandler callTellaViaBasicDoOnCallStateIdleEvent) { this.tellaViaBasicOnCallStateIdleHandler = callTellaViaBasicDoOnCallStateIdleEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateDialToneEvent(AppDomainTellaViaBasicOnCallStateDialToneEventHandler callTellaViaBasicDoOnCallStateDialToneEvent) { this.tellaViaBasicOnCallStateDialToneHandler = callTellaViaBasicDoOnCallStateDialToneEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateDialingEvent(AppDomainTellaViaBasicOnCallStateDialingEventHandler callTellaViaBasicDoOnCallStateDialingEvent) { this.tellaViaBasicOnCallStateDialingHandler = callTellaViaBasicDoOnCallStateDialingEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateRingBackEvent(AppDomainTellaViaBasicOnCallStateRingBackEventHandler callTellaViaBasicDoOnCallStateRingBackEvent) { this.tellaViaBasicOnCallStateRingBackHandler = callTellaViaBasicDoOnCallStateRingBackEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateBusyEvent(AppDomainTellaViaBasicOnCallStateBusyEventHandler callTellaViaBasicDoOnCallStateBusyEvent) { this.tellaViaBasicOnCallStateBusyHandler = callTellaViaBasicDoOnCallStateBusyEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateConnectedEvent(AppDomainTellaViaBasicOnCallStateConnectedEventHandler callTellaViaBasicDoOnCallStateConnectedEvent) { this.tellaViaBasicOnCallStateConnectedHandler = callTellaViaBasicDoOnCallStateConnectedEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateProceedingEvent(AppDomainTellaViaBasicOnCallStateProceedingEventHandler callTellaViaBasicDoOnCallStateProceedingEvent) { this.tellaViaBasicOnCallStateProceedingHandler = callTellaViaBasicDoOnCallStateProceedingEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateOnHoldEvent(AppDomainTellaViaBasicOnCallStateOnHoldEventHandler callTellaViaBasicDoOnCallStateOnHoldEvent) { this.tellaViaBasicOnCallStateOnHoldHandler = callTellaViaBasicDoOnCallStateOnHoldEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateOnHoldPendingTransferEvent(AppDomainTellaViaBasicOnCallStateOnHoldPendingTransferEventHandler callTellaViaBasicDoOnCallStateOnHoldPendingTransferEvent) { this.tellaViaBasicOnCallStateOnHoldPendingTransferHandler = callTellaViaBasicDoOnCallStateOnHoldPendingTransferEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateUnknownEvent(AppDomainTellaViaBasicOnCallStateUnknownEventHandler callTellaViaBasicDoOnCallStateUnknownEvent) { this.tellaViaBasicOnCallStateUnknownHandler = callTellaViaBasicDoOnCallStateUnknownEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateOfferingEvent(AppDomainTellaViaBasicOnCallStateOfferingEventHandler callTellaViaBasicDoOnCallStateOfferingEvent) { this.tellaViaBasicOnCallStateOfferingHandler = callTellaViaBasicDoOnCallStateOfferingEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateConferencedEvent(AppDomainTellaViaBasicOnCallStateConferencedEventHandler callTellaViaBasicDoOnCallStateConferencedEvent) { this.tellaViaBasicOnCallStateConferencedHandler = callTellaViaBasicDoOnCallStateConferencedEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateOnHoldPendConfEvent(AppDomainTellaViaBasicOnCallStateOnHoldPendConfEventHandler callTellaViaBasicDoOnCallStateOnHoldPendConfEvent) { this.tellaViaBasicOnCallStateOnHoldPendConfHandler = callTellaViaBasicDoOnCallStateOnHoldPendConfEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateDisconnectedEvent(AppDomainTellaViaBasicOnCallStateDisconnectedEventHandler callTellaViaBasicDoOnCallStateDisconnectedEvent) { this.tellaViaBasicOnCallStateDisconnectedHandler = callTellaViaBasicDoOnCallStateDisconnectedEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallStateSpecialInfoEvent(AppDomainTellaViaBasicOnCallStateSpecialInfoEventHandler callTellaViaBasicDoOnCallStateSpecialInfoEvent) { this.tellaViaBasicOnCallStateSpecialInfoHandler = callTellaViaBasicDoOnCallStateSpecialInfoEvent; }
        /// <summary>
        /// Call-info callbacks are stored independently of the call-state callbacks above, so a
        /// host may register either group without the other.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallInfoStateBearerModeEvent(AppDomainTellaViaBasicOnCallInfoStateBearerModeEventHandler callTellaViaBasicDoOnCallInfoStateBearerModeEvent) { this.tellaViaBasicOnCallInfoStateBearerModeHandler = callTellaViaBasicDoOnCallInfoStateBearerModeEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallInfoStateCallerIdEvent(AppDomainTellaViaBasicOnCallInfoStateCallerIdEventHandler callTellaViaBasicDoOnCallInfoStateCallerIdEvent) { this.tellaViaBasicOnCallInfoStateCallerIdHandler = callTellaViaBasicDoOnCallInfoStateCallerIdEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallInfoStateCalledIdEvent(AppDomainTellaViaBasicOnCallInfoStateCalledIdEventHandler callTellaViaBasicDoOnCallInfoStateCalledIdEvent) { this.tellaViaBasicOnCallInfoStateCalledIdHandler = callTellaViaBasicDoOnCallInfoStateCalledIdEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallInfoStateRedirectingIdEvent(AppDomainTellaViaBasicOnCallInfoStateRedirectingIdEventHandler callTellaViaBasicDoOnCallInfoStateRedirectingIdEvent) { this.tellaViaBasicOnCallInfoStateRedirectingIdHandler = callTellaViaBasicDoOnCallInfoStateRedirectingIdEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallInfoStateConnectedIdEvent(AppDomainTellaViaBasicOnCallInfoStateConnectedIdEventHandler callTellaViaBasicDoOnCallInfoStateConnectedIdEvent) { this.tellaViaBasicOnCallInfoStateConnectedIdHandler = callTellaViaBasicDoOnCallInfoStateConnectedIdEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallInfoStateOriginEvent(AppDomainTellaViaBasicOnCallInfoStateOriginEventHandler callTellaViaBasicDoOnCallInfoStateOriginEvent) { this.tellaViaBasicOnCallInfoStateOriginHandler = callTellaViaBasicDoOnCallInfoStateOriginEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallInfoStateReasonEvent(AppDomainTellaViaBasicOnCallInfoStateReasonEventHandler callTellaViaBasicDoOnCallInfoStateReasonEvent) { this.tellaViaBasicOnCallInfoStateReasonHandler = callTellaViaBasicDoOnCallInfoStateReasonEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallInfoStateTrunkEvent(AppDomainTellaViaBasicOnCallInfoStateTrunkEventHandler callTellaViaBasicDoOnCallInfoStateTrunkEvent) { this.tellaViaBasicOnCallInfoStateTrunkHandler = callTellaViaBasicDoOnCallInfoStateTrunkEvent; }
        /// <summary>
        /// Display, lamp and time callbacks are held in their own fields, apart from the lamp
        /// events forwarded earlier in this class.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPhoneShowDisplayEvent(AppDomainTellaViaBasicOnPhoneShowDisplayEventHandler callTellaViaBasicDoOnPhoneShowDisplayEvent) { this.tellaViaBasicOnPhoneShowDisplayHandler = callTellaViaBasicDoOnPhoneShowDisplayEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPhoneClearDisplayEvent(AppDomainTellaViaBasicOnPhoneClearDisplayEventHandler callTellaViaBasicDoOnPhoneClearDisplayEvent) { this.tellaViaBasicOnPhoneClearDisplayHandler = callTellaViaBasicDoOnPhoneClearDisplayEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPhoneStatusKeyLampEvent(AppDomainTellaViaBasicOnPhoneStatusKeyLampEventHandler callTellaViaBasicDoOnPhoneStatusKeyLampEvent) { this.tellaViaBasicOnPhoneStatusKeyLampHandler = callTellaViaBasicDoOnPhoneStatusKeyLampEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPhoneStatusLampEvent(AppDomainTellaViaBasicOnPhoneStatusLampEventHandler callTellaViaBasicDoOnPhoneStatusLampEvent) { this.tellaViaBasicOnPhoneStatusLampHandler = callTellaViaBasicDoOnPhoneStatusLampEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPhoneShowTalkTimeEvent(AppDomainTellaViaBasicOnPhoneShowTalkTimeEventHandler callTellaViaBasicDoOnPhoneShowTalkTimeEvent) { this.tellaViaBasicOnPhoneShowTalkTimeHandler = callTellaViaBasicDoOnPhoneShowTalkTimeEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPhoneDateTimeEvent(AppDomainTellaViaBasicOnPhoneDateTimeEventHandler callTellaViaBasicDoOnPhoneDateTimeEvent) { this.tellaViaBasicOnPhoneDateTimeHandler = callTellaViaBasicDoOnPhoneDateTimeEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnTimeFormatEvent(AppDomainTellaViaBasicOnTimeFormatEventHandler callTellaViaBasicDoOnTimeFormatEvent) { this.tellaViaBasicOnTimeFormatHandler = callTellaViaBasicDoOnTimeFormatEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnLogoutEvent(AppDomainTellaViaBasicOnLogoutEventHandler callTellaViaBasicDoOnLogoutEvent) { this.tellaViaBasicOnLogoutHandler = callTellaViaBasicDoOnLogoutEvent; }
        /// <summary>
        /// The result callbacks are stored one field per operation. Each setter replaces only its
        /// own operation's handler.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnMakeCallResultEvent(AppDomainTellaViaBasicOnMakeCallResultEventHandler callTellaViaBasicDoOnMakeCallResultEvent) { this.tellaViaBasicOnMakeCallResultHandler = callTellaViaBasicDoOnMakeCallResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnDialResultEvent(AppDomainTellaViaBasicOnDialResultEventHandler callTellaViaBasicDoOnDialResultEvent) { this.tellaViaBasicOnDialResultHandler = callTellaViaBasicDoOnDialResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnHoldResultEvent(AppDomainTellaViaBasicOnHoldResultEventHandler callTellaViaBasicDoOnHoldResultEvent) { this.tellaViaBasicOnHoldResultHandler = callTellaViaBasicDoOnHoldResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnAnswerResultEvent(AppDomainTellaViaBasicOnAnswerResultEventHandler callTellaViaBasicDoOnAnswerResultEvent) { this.tellaViaBasicOnAnswerResultHandler = callTellaViaBasicDoOnAnswerResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPrepareAddToConferenceResultEvent(AppDomainTellaViaBasicOnPrepareAddToConferenceResultEventHandler callTellaViaBasicDoOnPrepareAddToConferenceResultEvent) { this.tellaViaBasicOnPrepareAddToConferenceResultHandler = callTellaViaBasicDoOnPrepareAddToConferenceResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnSetupConferenceResultEvent(AppDomainTellaViaBasicOnSetupConferenceResultEventHandler callTellaViaBasicDoOnSetupConferenceResultEvent) { this.tellaViaBasicOnSetupConferenceResultHandler = callTellaViaBasicDoOnSetupConferenceResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnForwardResultEvent(AppDomainTellaViaBasicOnForwardResultEventHandler callTellaViaBasicDoOnForwardResultEvent) { this.tellaViaBasicOnForwardResultHandler = callTellaViaBasicDoOnForwardResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnParkResultEvent(AppDomainTellaViaBasicOnParkResultEventHandler callTellaViaBasicDoOnParkResultEvent) { this.tellaViaBasicOnParkResultHandler = callTellaViaBasicDoOnParkResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnUnparkResultEvent(AppDomainTellaViaBasicOnUnparkResultEventHandler callTellaViaBasicDoOnUnparkResultEvent) { this.tellaViaBasicOnUnparkResultHandler = callTellaViaBasicDoOnUnparkResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPickupResultEvent(AppDomainTellaViaBasicOnPickupResultEventHandler callTellaViaBasicDoOnPickupResultEvent) { this.tellaViaBasicOnPickupResultHandler = callTellaViaBasicDoOnPickupResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnDropResultEvent(AppDomainTellaViaBasicOnDropResultEventHandler callTellaViaBasicDoOnDropResultEvent) { this.tellaViaBasicOnDropResultHandler = callTellaViaBasicDoOnDropResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnUnholdResultEvent(AppDomainTellaViaBasicOnUnholdResultEventHandler callTellaViaBasicDoOnUnholdResultEvent) { this.tellaViaBasicOnUnholdResultHandler = callTellaViaBasicDoOnUnholdResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnSetupTransferResultEvent(AppDomainTellaViaBasicOnSetupTransferResultEventHandler callTellaViaBasicDoOnSetupTransferResultEvent) { this.tellaViaBasicOnSetupTransferResultHandler = callTellaViaBasicDoOnSetupTransferResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCompleteTransferResultEvent(AppDomainTellaViaBasicOnCompleteTransferResultEventHandler callTellaViaBasicDoOnCompleteTransferResultEvent) { this.tellaViaBasicOnCompleteTransferResultHandler = callTellaViaBasicDoOnCompleteTransferResultEvent; }
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnBlindTransferResultEvent(AppDomainTellaViaBasicOnBlindTransferResultEventHandler callTellaViaBasicDoOnBlindTransferResultEvent) { this.tellaViaBasicOnBlindTransferResultHandler = callTellaViaBasicDoOnBlindTransferResultEvent; }
        /// <summary>
        /// This is the last of the basic-event setters. A new basic event needs both an interface
        /// member and a matching field assigned the same way.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnRedirectResultEvent(AppDomainTellaViaBasicOnRedirectResultEventHandler callTellaViaBasicDoOnRedirectResultEvent) { this.tellaViaBasicOnRedirectResultHandler = callTellaViaBasicDoOnRedirectResultEvent; }
    }
}
