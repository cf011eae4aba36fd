/*
 * Declares the void handler signatures, grouped by source library, for telephony, license,
 * recording, collaboration, presence and data-conference notifications. RemoteAppDomainClass
 * declares its license, recording, collaboration, presence and data-conference events with them.
 * Because every delegate returns void, raising an event only hands values to subscribers and gets
 * nothing back. Outcomes arrive as int result or reason codes, and calls, sessions and members are
 * identified by int or string parameters.
 */
using RemoteObject;

namespace RemoteAppDomain
{
    #region TellaViaExp
    /// <summary>
    /// Carries only a page number, with no request id, so it cannot be tied to a particular
    /// request.
    /// </summary>
    public delegate void AppDomainTellaViaBasicOnDisplayPageDesilessEventHandler(int pageNumber);
    /// <summary>
    /// Result handlers in this group pair requestId with an int result so a subscriber can match
    /// each outcome to the request it issued. The meaning of the result codes is not defined here.
    /// </summary>
    public delegate void AppDomainTellaViaBasicOnBreakInResultEventHandler(int requestId, int result);
    /// <summary>
    /// Answer and Dial results also carry keyNumber. The call-state handlers below take that same
    /// first parameter, so an answered or dialed call can be followed through its later state
    /// events.
    /// </summary>
    public delegate void AppDomainTellaViaBasicOnAnswerResultEventHandler(int requestId, int result, int keyNumber);
    public delegate void AppDomainTellaViaBasicOnCompleteCallResultEventHandler(int requestId, int result);
    public delegate void AppDomainTellaViaBasicOnDropResultEventHandler(int requestId, int result);
    public delegate void AppDomainTellaViaBasicOnCompleteTransferResultEventHandler(int requestId, int result);
    public delegate void AppDomainTellaViaBasicOnBlindTransferResultEventHandler(int requestId, int result);
    /// <summary>
    /// Takes no arguments, so the event itself is the whole notification.
    /// </summary>
    public delegate void AppDomainTellaViaBasicOnForwardInfoEventHandler();
    /// <summary>
    /// forwardMode, setMode and destNumber are typed object, so a handler must cast them to
    /// whatever runtime type the raiser supplies. A wrong cast fails only at run time, not at
    /// compile time.
    /// </summary>
    public delegate void AppDomainTellaViaBasicOnForwardResultEventHandler(int requestId, int result, object forwardMode,
        object setMode, object destNumber, int numRingsNoAnswer);
    public delegate void AppDomainTellaViaBasicOnDialResultEventHandler(int requestId, int result, int keyNumber);
    public delegate void AppDomainTellaViaBasicOnAddToConferenceResultEventHandler(int requestId, int result);
    /// <summary>
    /// Every CallInfoState handler has the same (keyNumber, callKind) shape, so one method can be
    /// subscribed to all of them. A delegate instance of one of these types still cannot be
    /// assigned to another, because matching signatures do not make delegate types interchangeable.
    /// </summary>
    public delegate void AppDomainTellaViaBasicOnCallInfoStateReasonEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallInfoStateOriginEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallInfoStateBearerModeEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallInfoStateRedirectionIdEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallInfoStateCallerIdEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallInfoStateCalledIdEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallInfoStateConnectedIdEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallInfoStateRedirectingIdEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallInfoStateTrunkEventHandler(int keyNumber, int callKind);
    /// <summary>
    /// There is one CallState delegate per state rather than a single handler with a state code, so
    /// a subscriber chooses which states it hears about by which events it subscribes to.
    /// </summary>
    public delegate void AppDomainTellaViaBasicOnCallStateDisconnectedEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallStateConnectedEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallStateOnHoldEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallStateIdleEventHandler(int keyNumber, int callKind);
    /// <summary>
    /// Offering is the only call-state handler with a third argument, callFeature. A method written
    /// for the two-argument shape cannot be subscribed to it.
    /// </summary>
    public delegate void AppDomainTellaViaBasicOnCallStateOfferingEventHandler(int keyNumber, int callKind, int callFeature);
    public delegate void AppDomainTellaViaBasicOnCallStateDialToneEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallStateDialingEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallStateRingBackEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallStateBusyEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallStateSpecialInfoEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallStateConferencedEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallStateOnHoldPendConfEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallStateProceedingEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallStateOnHoldPendingTransferEventHandler(int keyNumber, int callKind);
    public delegate void AppDomainTellaViaBasicOnCallStateUnknownEventHandler(int keyNumber, int callKind);
    #endregion
    #region CygLicenseActiveXLib
    /// <summary>
    /// activateLicenses is typed object, so its runtime type, and any casting by the handler,
    /// depend on the raiser.
    /// </summary>
    public delegate void AppDomainCygLicenseOnLicenseInfoEventEventHandler(int result, int reason, object activateLicenses);
    /// <summary>
    /// Activation and deactivation report result, reason, error and number together, so a handler
    /// can inspect the detail codes alongside the overall result.
    /// </summary>
    public delegate void AppDomainCygLicenseOnLicenseActivateEventEventHandler(int result, int reason, int error, int number);
    public delegate void AppDomainCygLicenseOnLicenseDeActivateEventEventHandler(int result, int reason, int error, int number);
    /// <summary>
    /// Forced deactivation carries no data, so a handler learns only that it happened.
    /// </summary>
    public delegate void AppDomainCygLicenseOnLicenseForcedDeActivateEventEventHandler();
    #endregion
    #region CygUsbDevCtrlActiveXLib
    #endregion
    #region CygRecordActiveXLib
    /// <summary>
    /// Reports the recording track and the file name together, letting a handler match each
    /// produced file to its track.
    /// </summary>
    public delegate void AppDomainCygRecordOnFileMakedEventEventHandler(int result, int recordingTrack, string fileName);
    public delegate void AppDomainCygRecordOnMessageEventEventHandler(int result);
    public delegate void AppDomainCygRecordOnLicenseActivateEventEventHandler(int result);
    public delegate void AppDomainCygRecordOnLicenseDeActivateEventEventHandler(int result);
    #endregion
    #region CygLcsCollaboActiveXLib
    /// <summary>
    /// Collaboration notifications pass buddies and watchers as strings. The SIP URI is the value
    /// shared by the update and delete handlers, so it serves as the key for finding an entry
    /// again.
    /// </summary>
    public delegate void AppDomainCygLcsCollaboOnSelectOfficeSmartTagInfoEventHandler(string menuInfo);
    public delegate void AppDomainCygLcsCollaboOnLcsSigninStatusChangeEventHandler(int signinStatus);
    public delegate void AppDomainCygLcsCollaboOnUpdateLcsPresenceEventHandler(string buddyName, string buddySipUri, int buddyStatus);
    public delegate void AppDomainCygLcsCollaboOnDeleteLcsPresenceBuddyEventHandler(string buddySipUri);
    /// <summary>
    /// A watcher offer carries both a name and a SIP URI, while the later update and delete
    /// handlers carry only the URI.
    /// </summary>
    public delegate void AppDomainCygLcsCollaboOnLcsPresenceWatcherOfferEventHandler(string watcherName, string watcherSipUri);
    public delegate void AppDomainCygLcsCollaboOnUpdateLcsPresenceWatcherEventHandler(string watcherSipUri, int permission);
    public delegate void AppDomainCygLcsCollaboOnDeleteLcsPresenceWatcherEventHandler(string watcherSipUri);
    /// <summary>
    /// Session handlers are keyed by an int sessionId. The invite handler adds the member name and
    /// info to the same three session values.
    /// </summary>
    public delegate void AppDomainCygLcsCollaboOnUpdateSessionConnectStatusChangeEventHandler(
                            int sessionId, int sessionStatus, int sessionType);
    public delegate void AppDomainCygLcsCollaboOnInviteForAppShareOrWhiteBoardEventHandler(
                            int sessionId, int sessionStatus, int sessionType, string memberName, string memberInfo);
    public delegate void AppDomainCygLcsCollaboOnErrorInfoEventHandler(int errKind, int errInfo);
    /// <summary>
    /// Messages and member updates reuse sessionId, so a handler can route them to the session
    /// announced by the status-change event.
    /// </summary>
    public delegate void AppDomainCygLcsCollaboOnReceiveMessageEventHandler(int sessionId, string memberName, string memberInfo, string message);
    public delegate void AppDomainCygLcsCollaboOnUpdateMemberEventHandler(int sessionId, string memberName, string memberInfo, int myMemberStatus);
    public delegate void AppDomainCygLcsCollaboOnLicenseActivateEventEventHandler(int result);
    public delegate void AppDomainCygLcsCollaboOnLicenseDeActivateEventEventHandler(int result);
    #endregion
    #region CygPresenceActiveXLib
    /// <summary>
    /// Presence details arrive as six separate strings rather than one structured value.
    /// </summary>
    public delegate void AppDomainCygPresenceOnPresenceInformationEventEventHandler(string nickName, string extensionNumber, string terminalType, string mainStatus, string subStatus, string comment);
    /// <summary>
    /// subStatusList is typed object, so a handler must cast it to the type the raiser supplies.
    /// </summary>
    public delegate void AppDomainCygPresenceOnSubstatusInformationEventEventHandler(object subStatusList);
    /// <summary>
    /// Update responses identify the target by nickname and extension, while plain responses
    /// identify it only by an int execId.
    /// </summary>
    public delegate void AppDomainCygPresenceOnPresenceUpDateResponceEventEventHandler(int result, int cause, string nickName, string extensionNumber);
    public delegate void AppDomainCygPresenceOnPresenceResponceEventEventHandler(int result, int cause, int execId);
    #endregion
    #region CygDataConferenceActiveXLib
    public delegate void AppDomainCygDataConferenceOnLicenseActivateEventHandler(int result);
    public delegate void AppDomainCygDataConferenceOnLicenseDeActivateEventHandler(int result);
    public delegate void AppDomainCygDataConferenceOnStartEventHandler(int startCode);
    /// <summary>
    /// Invite and invite-cancel share one signature (gId, master extension, master IP address), so
    /// gId can match a cancellation to its invite.
    /// </summary>
    public delegate void AppDomainCygDataConferenceOnInviteEventHandler(string gId, string masterExtension, string masterIpAddress);
    public delegate void AppDomainCygDataConferenceOnInviteCancelEventHandler(string gId, string masterExtension, string masterIpAddress);
    public delegate void AppDomainCygDataConferenceOnReplyEventHandler(int answerCode, string answerExtension, string answerIpAddress);
    public delegate void AppDomainCygDataConferenceOnReplyToInviteEventHandler(int replyCode);
    public delegate void AppDomainCygDataConferenceOnAddMemberEventHandler();
    public delegate void AppDomainCygDataConferenceOnEndEventHandler();
    public delegate void AppDomainCygDataConferenceOnLeaveEventHandler(string leaveExtension, string leaveIpAddress);
    /// <summary>
    /// Each of the five member attributes is passed as a separate object, so their runtime types
    /// must be known and cast by the handler.
    /// </summary>
    public delegate void AppDomainCygDataConferenceOnMemberListEventHandler(
              object memberUserName, object memberIpAddress, object memberExtension,
              object memberParticipate, object memberIsMaster);
    public delegate void AppDomainCygDataConferenceOnEndRequestEventHandler();
    /// <summary>
    /// Error reports carry gId and an IP address alongside the code, tying the error to a
    /// conference and a peer.
    /// </summary>
    public delegate void AppDomainCygDataConferenceOnErrorInfoEventHandler(int errorCode, string gId, string ipAddress);
    #endregion
}
