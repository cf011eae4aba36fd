/*
 * Relays notifications from remote callers to local subscribers, one event per notification. Each
 * public method is marked OneWay, so a caller that reaches this MarshalByRefObject through a
 * remoting proxy sends its arguments and goes on without waiting for a reply. The method then
 * raises the matching event with the same arguments in the same order. No method stores state,
 * checks or changes an argument, or returns a value. An event must have a subscriber before its
 * method is called, because every method invokes the event without a null check.
 */
using System;
using System.Runtime.Remoting.Messaging;

namespace RemoteObject
{
    /// <summary>
    /// RemoteObject のクラス
    /// </summary>
    public partial class RemoteObjectClass : MarshalByRefObject
    {

        // TellaViaExpSystemVmOnDeleteVmMessageAllイベントを転送するメンバ
        public event DelegateTellaViaExpSystemVmOnDeleteVmMessageAll TellaViaExpSystemVmOnDeleteVmMessageAllReceived;

        /// <summary>
        /// TellaViaExpSystemVmOnDeleteVmMessageAll も一方通行
        /// </summary>
        /// <param name="boxNo"></param>
        [OneWay()]
        public void TellaViaExpSystemVmOnDeleteVmMessageAll(String boxNo)
        {
            // The event is raised synchronously on the thread that serves the call. Handlers run
            // in subscription order, and if one throws, the later ones are skipped. boxNo reaches
            // them unchanged, so a call with "101" delivers "101".
            this.TellaViaExpSystemVmOnDeleteVmMessageAllReceived(boxNo);
        }


        // TellaViaExpSystemVmOnSaveVmMessageイベントを転送するメンバ
        public event DelegateTellaViaExpSystemVmOnSaveVmMessage TellaViaExpSystemVmOnSaveVmMessageReceived;

        /// <summary>
        /// TellaViaExpSystemVmOnSaveVmMessage も一方通行
        /// </summary>
        /// <param name="boxNo"></param>
        /// <param name="messageNo"></param>
        [OneWay()]
        public void TellaViaExpSystemVmOnSaveVmMessage(String boxNo, int messageNo)
        {
            // Both arguments are passed in declaration order, so boxNo "101" with messageNo 3
            // reaches each handler as ("101", 3). messageNo has no range check, so zero or
            // negative values pass straight through.
            this.TellaViaExpSystemVmOnSaveVmMessageReceived(boxNo, messageNo);
        }


        // TellaViaExpSystemVmOnSaveVmMessageAllイベントを転送するメンバ
        public event DelegateTellaViaExpSystemVmOnSaveVmMessageAll TellaViaExpSystemVmOnSaveVmMessageAllReceived;

        /// <summary>
        /// TellaViaExpSystemVmOnSaveVmMessageAll も一方通行
        /// </summary>
        /// <param name="boxNo"></param>
        [OneWay()]
        public void TellaViaExpSystemVmOnSaveVmMessageAll(String boxNo)
        {
            // With no handler attached the event is null and this call throws
            // NullReferenceException. Because the method is OneWay, that exception stays on the
            // server side and the caller is never told.
            this.TellaViaExpSystemVmOnSaveVmMessageAllReceived(boxNo);
        }


        // TellaViaExpSystemVmOnNewVmMessageイベントを転送するメンバ
        public event DelegateTellaViaExpSystemVmOnNewVmMessage TellaViaExpSystemVmOnNewVmMessageReceived;

        /// <summary>
        /// TellaViaExpSystemVmOnNewVmMessage も一方通行
        /// </summary>
        /// <param name="boxNo"></param>
        /// <param name="messageNo"></param>
        [OneWay()]
        public void TellaViaExpSystemVmOnNewVmMessage(String boxNo, int messageNo)
        {
            // This has the same two-argument shape as the save method above but raises a separate
            // event, so handlers attached to one never see calls made to the other.
            this.TellaViaExpSystemVmOnNewVmMessageReceived(boxNo, messageNo);
        }


        // TellaViaExpSystemVmOnNewVmMessageAllイベントを転送するメンバ
        public event DelegateTellaViaExpSystemVmOnNewVmMessageAll TellaViaExpSystemVmOnNewVmMessageAllReceived;

        /// <summary>
        /// TellaViaExpSystemVmOnNewVmMessageAll も一方通行
        /// </summary>
        /// <param name="boxNo"></param>
        [OneWay()]
        public void TellaViaExpSystemVmOnNewVmMessageAll(String boxNo)
        {
            // Only boxNo is carried. Nothing here tells an empty string from a real box number, so
            // any such rule belongs to the handlers.
            this.TellaViaExpSystemVmOnNewVmMessageAllReceived(boxNo);
        }


        // TellaViaExpSystemVmOnVmBoxStatusChangeイベントを転送するメンバ
        public event DelegateTellaViaExpSystemVmOnVmBoxStatusChange TellaViaExpSystemVmOnVmBoxStatusChangeReceived;

        /// <summary>
        /// TellaViaExpSystemVmOnVmBoxStatusChange も一方通行
        /// </summary>
        /// <param name="boxNo"></param>
        [OneWay()]
        public void TellaViaExpSystemVmOnVmBoxStatusChange(String boxNo)
        {
            // A OneWay caller does not wait for this body, so it never learns when or whether the
            // handlers finished.
            this.TellaViaExpSystemVmOnVmBoxStatusChangeReceived(boxNo);
        }


        // TellaViaExpSystemVmOnSetActiveGreetingVmイベントを転送するメンバ
        public event DelegateTellaViaExpSystemVmOnSetActiveGreetingVm TellaViaExpSystemVmOnSetActiveGreetingVmReceived;

        /// <summary>
        /// TellaViaExpSystemVmOnSetActiveGreetingVm も一方通行
        /// </summary>
        /// <param name="boxNo"></param>
        /// <param name="greetingNo"></param>
        [OneWay()]
        public void TellaViaExpSystemVmOnSetActiveGreetingVm(String boxNo, int greetingNo)
        {
            // greetingNo follows boxNo and is passed as received. A call with ("101", 2) reaches
            // handlers as ("101", 2), and nothing checks that greeting 2 exists.
            this.TellaViaExpSystemVmOnSetActiveGreetingVmReceived(boxNo, greetingNo);
        }


        // TellaViaExpAcdOnAgentStateLoggedOffイベントを転送するメンバ
        public event DelegateTellaViaExpAcdOnAgentStateLoggedOff TellaViaExpAcdOnAgentStateLoggedOffReceived;

        /// <summary>
        /// TellaViaExpAcdOnAgentStateLoggedOff も一方通行
        /// </summary>
        /// <param name="acdGroup"></param>
        [OneWay()]
        public void TellaViaExpAcdOnAgentStateLoggedOff(int acdGroup)
        {
            // Each agent-state method from here on takes one int acdGroup and raises its own
            // event. A call with acdGroup 5 reaches handlers as 5, and zero or negative groups are
            // not filtered.
            this.TellaViaExpAcdOnAgentStateLoggedOffReceived(acdGroup);
        }


        // TellaViaExpAcdOnAgentStateBusyAcdイベントを転送するメンバ
        public event DelegateTellaViaExpAcdOnAgentStateBusyAcd TellaViaExpAcdOnAgentStateBusyAcdReceived;

        /// <summary>
        /// TellaViaExpAcdOnAgentStateBusyAcd も一方通行
        /// </summary>
        /// <param name="acdGroup"></param>
        [OneWay()]
        public void TellaViaExpAcdOnAgentStateBusyAcd(int acdGroup)
        {
            // This differs from the ready and not-ready methods only in which event it raises. The
            // argument type is the same, so wiring a handler to the wrong event still compiles.
            this.TellaViaExpAcdOnAgentStateBusyAcdReceived(acdGroup);
        }


        // TellaViaExpAcdOnAgentStateReadyイベントを転送するメンバ
        public event DelegateTellaViaExpAcdOnAgentStateReady TellaViaExpAcdOnAgentStateReadyReceived;

        /// <summary>
        /// TellaViaExpAcdOnAgentStateReady も一方通行
        /// </summary>
        /// <param name="acdGroup"></param>
        [OneWay()]
        public void TellaViaExpAcdOnAgentStateReady(int acdGroup)
        {
            // Handlers run on the thread that serves the remoting call, not on a UI thread. A
            // subscriber that touches user-interface controls must marshal that work itself.
            this.TellaViaExpAcdOnAgentStateReadyReceived(acdGroup);
        }


        // TellaViaExpAcdOnAgentStateNotReadyイベントを転送するメンバ
        public event DelegateTellaViaExpAcdOnAgentStateNotReady TellaViaExpAcdOnAgentStateNotReadyReceived;

        /// <summary>
        /// TellaViaExpAcdOnAgentStateNotReady も一方通行
        /// </summary>
        /// <param name="acdGroup"></param>
        [OneWay()]
        public void TellaViaExpAcdOnAgentStateNotReady(int acdGroup)
        {
            // An exception from a handler stops the invocation list at that handler and is not
            // reported to the OneWay caller, so a failing subscriber hides this state from the
            // subscribers after it.
            this.TellaViaExpAcdOnAgentStateNotReadyReceived(acdGroup);
        }


        // TellaViaExpAcdOnAgentStateUnknownイベントを転送するメンバ
        public event DelegateTellaViaExpAcdOnAgentStateUnknown TellaViaExpAcdOnAgentStateUnknownReceived;

        /// <summary>
        /// TellaViaExpAcdOnAgentStateUnknown も一方通行
        /// </summary>
        /// <param name="acdGroup"></param>
        [OneWay()]
        public void TellaViaExpAcdOnAgentStateUnknown(int acdGroup)
        {
            // No state is kept between calls. A subscriber that wants the latest state per group
            // must keep it itself, for example in a map from acdGroup to its most recent event.
            this.TellaViaExpAcdOnAgentStateUnknownReceived(acdGroup);
        }


        // TellaViaExpAcdOnAgentStateWorkingAfterCallイベントを転送するメンバ
        public event DelegateTellaViaExpAcdOnAgentStateWorkingAfterCall TellaViaExpAcdOnAgentStateWorkingAfterCallReceived;

        /// <summary>
        /// TellaViaExpAcdOnAgentStateWorkingAfterCall も一方通行
        /// </summary>
        /// <param name="acdGroup"></param>
        [OneWay()]
        public void TellaViaExpAcdOnAgentStateWorkingAfterCall(int acdGroup)
        {
            // acdGroup is passed unchanged, as in the other agent-state methods. Adding a new
            // state takes a new delegate type, an event and a method of this same shape.
            this.TellaViaExpAcdOnAgentStateWorkingAfterCallReceived(acdGroup);
        }


        // TellaViaExpAcdOnAcdEmergencyOfferingイベントを転送するメンバ
        public event DelegateTellaViaExpAcdOnAcdEmergencyOffering TellaViaExpAcdOnAcdEmergencyOfferingReceived;

        /// <summary>
        /// TellaViaExpAcdOnAcdEmergencyOffering も一方通行
        /// </summary>
        /// <param name="acdGroup"></param>
        /// <param name="keyNumber"></param>
        /// <param name="callKind"></param>
        /// <param name="information"></param>
        [OneWay()]
        public void TellaViaExpAcdOnAcdEmergencyOffering(int acdGroup, int keyNumber, int callKind, String information)
        {
            // All four arguments go through in declaration order, so (1, 20, 3, "x") arrives as
            // (1, 20, 3, "x"). acdGroup, keyNumber and callKind are all ints, so reordering them
            // here would compile yet hand handlers swapped values.
            this.TellaViaExpAcdOnAcdEmergencyOfferingReceived(acdGroup, keyNumber, callKind, information);
        }


        // TellaViaExpAcdOnResultイベントを転送するメンバ
        public event DelegateTellaViaExpAcdOnResult TellaViaExpAcdOnResultReceived;

        /// <summary>
        /// TellaViaExpAcdOnResult も一方通行
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="result"></param>
        [OneWay()]
        public void TellaViaExpAcdOnResult(int requestId, int result)
        {
            // Both arguments are ints, so their order must match the delegate's. A call (42, 0)
            // arrives as requestId 42 and result 0, and a swap here would still compile.
            this.TellaViaExpAcdOnResultReceived(requestId, result);
        }


        // CygRecordOnFileMakedEventイベントを転送するメンバ
        public event DelegateCygRecordOnFileMakedEvent CygRecordOnFileMakedEventReceived;

        /// <summary>
        /// CygRecordOnFileMakedEvent も一方通行
        /// </summary>
        /// <param name="result"></param>
        /// <param name="recordingTrack"></param>
        /// <param name="fileName"></param>
        [OneWay()]
        public void CygRecordOnFileMakedEvent(int result, int recordingTrack, string fileName)
        {
            // result, recordingTrack and fileName are passed unchanged. fileName is not checked
            // for null, for emptiness or for a file on disk, so any file access is up to the
            // handlers.
            this.CygRecordOnFileMakedEventReceived(result, recordingTrack, fileName);
        }


        // CygRecordOnMessageEventイベントを転送するメンバ
        public event DelegateCygRecordOnMessageEvent CygRecordOnMessageEventReceived;

        /// <summary>
        /// CygRecordOnMessageEvent も一方通行
        /// </summary>
        /// <param name="result"></param>
        [OneWay()]
        public void CygRecordOnMessageEvent(int result)
        {
            // The single int is forwarded with no interpretation, and zero or negative values
            // reach handlers exactly like positive ones.
            this.CygRecordOnMessageEventReceived(result);
        }


        // CygRecordOnLicenseActivateEventイベントを転送するメンバ
        public event DelegateCygRecordOnLicenseActivateEvent CygRecordOnLicenseActivateEventReceived;

        /// <summary>
        /// CygRecordOnLicenseActivateEvent も一方通行
        /// </summary>
        /// <param name="result"></param>
        [OneWay()]
        public void CygRecordOnLicenseActivateEvent(int result)
        {
            // Several groups here have their own license-activate method. This one raises only
            // CygRecordOnLicenseActivateEventReceived, so subscribers must attach to each group's
            // event separately.
            this.CygRecordOnLicenseActivateEventReceived(result);
        }


        // CygRecordOnLicenseDeActivateEventイベントを転送するメンバ
        public event DelegateCygRecordOnLicenseDeActivateEvent CygRecordOnLicenseDeActivateEventReceived;

        /// <summary>
        /// CygRecordOnLicenseDeActivateEvent も一方通行
        /// </summary>
        /// <param name="result"></param>
        [OneWay()]
        public void CygRecordOnLicenseDeActivateEvent(int result)
        {
            // This mirrors the activate method above but has its own event, so a handler attached
            // only to the activate event receives nothing from this call.
            this.CygRecordOnLicenseDeActivateEventReceived(result);
        }


        // CygLcsCollaboOnSelectOfficeSmartTagInfoイベントを転送するメンバ
        public event DelegateCygLcsCollaboOnSelectOfficeSmartTagInfo CygLcsCollaboOnSelectOfficeSmartTagInfoReceived;

        /// <summary>
        /// CygLcsCollaboOnSelectOfficeSmartTagInfo も一方通行
        /// </summary>
        /// <param name="menuInfo"></param>
        [OneWay()]
        public void CygLcsCollaboOnSelectOfficeSmartTagInfo(String menuInfo)
        {
            // menuInfo is passed on as one string. Parsing its contents is left to the handlers,
            // and nothing here rejects null or empty text.
            this.CygLcsCollaboOnSelectOfficeSmartTagInfoReceived(menuInfo);
        }


        // CygLcsCollaboOnLcsSigninStatusChangeイベントを転送するメンバ
        public event DelegateCygLcsCollaboOnLcsSigninStatusChange CygLcsCollaboOnLcsSigninStatusChangeReceived;

        /// <summary>
        /// CygLcsCollaboOnLcsSigninStatusChange も一方通行
        /// </summary>
        /// <param name="signinStatus"></param>
        [OneWay()]
        public void CygLcsCollaboOnLcsSigninStatusChange(int signinStatus)
        {
            // signinStatus is forwarded unchanged and not recorded, so the last status seen is
            // known only to subscribers that store it themselves.
            this.CygLcsCollaboOnLcsSigninStatusChangeReceived(signinStatus);
        }


        // CygLcsCollaboOnUpdateLcsPresenceイベントを転送するメンバ
        public event DelegateCygLcsCollaboOnUpdateLcsPresence CygLcsCollaboOnUpdateLcsPresenceReceived;

        /// <summary>
        /// CygLcsCollaboOnUpdateLcsPresence も一方通行
        /// </summary>
        /// <param name="buddyName"></param>
        /// <param name="buddySipUri"></param>
        /// <param name="buddyStatus"></param>
        [OneWay()]
        public void CygLcsCollaboOnUpdateLcsPresence(String buddyName, String buddySipUri, int buddyStatus)
        {
            // The arguments pass as buddyName, buddySipUri, buddyStatus. Both strings share a
            // type, so swapping them here would compile but deliver the URI as the name.
            this.CygLcsCollaboOnUpdateLcsPresenceReceived(buddyName, buddySipUri, buddyStatus);
        }


        // CygLcsCollaboOnDeleteLcsPresenceBuddyイベントを転送するメンバ
        public event DelegateCygLcsCollaboOnDeleteLcsPresenceBuddy CygLcsCollaboOnDeleteLcsPresenceBuddyReceived;

        /// <summary>
        /// CygLcsCollaboOnDeleteLcsPresenceBuddy も一方通行
        /// </summary>
        /// <param name="buddySipUri"></param>
        [OneWay()]
        public void CygLcsCollaboOnDeleteLcsPresenceBuddy(String buddySipUri)
        {
            // Only buddySipUri is passed. Matching it to an earlier update is the handlers' job,
            // and a URI never seen before is forwarded the same way.
            this.CygLcsCollaboOnDeleteLcsPresenceBuddyReceived(buddySipUri);
        }


        // CygLcsCollaboOnLcsPresenceWatcherOfferイベントを転送するメンバ
        public event DelegateCygLcsCollaboOnLcsPresenceWatcherOffer CygLcsCollaboOnLcsPresenceWatcherOfferReceived;

        /// <summary>
        /// CygLcsCollaboOnLcsPresenceWatcherOffer も一方通行
        /// </summary>
        /// <param name="watcherName"></param>
        /// <param name="watcherSipUri"></param>
        [OneWay()]
        public void CygLcsCollaboOnLcsPresenceWatcherOffer(String watcherName, String watcherSipUri)
        {
            // Name and then URI are forwarded unchanged. The update and delete watcher methods
            // below take only the URI, so the URI is the one value shared by all three.
            this.CygLcsCollaboOnLcsPresenceWatcherOfferReceived(watcherName, watcherSipUri);
        }


        // CygLcsCollaboOnUpdateLcsPresenceWatcherイベントを転送するメンバ
        public event DelegateCygLcsCollaboOnUpdateLcsPresenceWatcher CygLcsCollaboOnUpdateLcsPresenceWatcherReceived;

        /// <summary>
        /// CygLcsCollaboOnUpdateLcsPresenceWatcher も一方通行
        /// </summary>
        /// <param name="watcherSipUri"></param>
        /// <param name="permission"></param>
        [OneWay()]
        public void CygLcsCollaboOnUpdateLcsPresenceWatcher(String watcherSipUri, int permission)
        {
            // permission has no range check, so any int value reaches the handlers untouched.
            this.CygLcsCollaboOnUpdateLcsPresenceWatcherReceived(watcherSipUri, permission);
        }


        // CygLcsCollaboOnDeleteLcsPresenceWatcherイベントを転送するメンバ
        public event DelegateCygLcsCollaboOnDeleteLcsPresenceWatcher CygLcsCollaboOnDeleteLcsPresenceWatcherReceived;

        /// <summary>
        /// CygLcsCollaboOnDeleteLcsPresenceWatcher も一方通行
        /// </summary>
        /// <param name="watcherSipUri"></param>
        [OneWay()]
        public void CygLcsCollaboOnDeleteLcsPresenceWatcher(String watcherSipUri)
        {
            // No watcher list is kept here, so deleting an unknown URI is not detected and the
            // event is still raised.
            this.CygLcsCollaboOnDeleteLcsPresenceWatcherReceived(watcherSipUri);
        }


        // CygLcsCollaboOnUpdateSessionConnectStatusChangeイベントを転送するメンバ
        public event DelegateCygLcsCollaboOnUpdateSessionConnectStatusChange CygLcsCollaboOnUpdateSessionConnectStatusChangeReceived;

        /// <summary>
        /// CygLcsCollaboOnUpdateSessionConnectStatusChange も一方通行
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="sessionStatus"></param>
        /// <param name="sessionType"></param>
        [OneWay()]
        public void CygLcsCollaboOnUpdateSessionConnectStatusChange(int sessionId, int sessionStatus, int sessionType)
        {
            // Three ints go in the order sessionId, sessionStatus, sessionType, and the compiler
            // cannot catch a reordering. A call (7, 1, 2) must arrive as session 7, status 1, type
            // 2.
            this.CygLcsCollaboOnUpdateSessionConnectStatusChangeReceived(sessionId, sessionStatus, sessionType);
        }


        // CygLcsCollaboOnInviteForAppShareOrWhiteBoardイベントを転送するメンバ
        public event DelegateCygLcsCollaboOnInviteForAppShareOrWhiteBoard CygLcsCollaboOnInviteForAppShareOrWhiteBoardReceived;

        /// <summary>
        /// CygLcsCollaboOnInviteForAppShareOrWhiteBoard も一方通行
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="sessionStatus"></param>
        /// <param name="sessionType"></param>
        /// <param name="memberName"></param>
        /// <param name="memberInfo"></param>
        [OneWay()]
        public void CygLcsCollaboOnInviteForAppShareOrWhiteBoard(int sessionId, int sessionStatus, int sessionType, string memberName, string memberInfo)
        {
            // memberName and memberInfo are added after the same three session ints. All five
            // arguments are forwarded in declaration order, with no filtering on sessionType.
            this.CygLcsCollaboOnInviteForAppShareOrWhiteBoardReceived(sessionId, sessionStatus, sessionType, memberName, memberInfo);
        }


        // CygLcsCollaboOnErrorInfoイベントを転送するメンバ
        public event DelegateCygLcsCollaboOnErrorInfo CygLcsCollaboOnErrorInfoReceived;

        /// <summary>
        /// CygLcsCollaboOnErrorInfo も一方通行
        /// </summary>
        /// <param name="errKind"></param>
        /// <param name="errInfo"></param>
        [OneWay()]
        public void CygLcsCollaboOnErrorInfo(int errKind, int errInfo)
        {
            // errKind and errInfo are both ints and reach handlers unchanged. Because the call is
            // OneWay, the sender gets no sign that the error was handled.
            this.CygLcsCollaboOnErrorInfoReceived(errKind, errInfo);
        }


        // CygLcsCollaboOnReceiveMessageイベントを転送するメンバ
        public event DelegateCygLcsCollaboOnReceiveMessage CygLcsCollaboOnReceiveMessageReceived;

        /// <summary>
        /// CygLcsCollaboOnReceiveMessage も一方通行
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="memberName"></param>
        /// <param name="memberInfo"></param>
        /// <param name="message"></param>
        [OneWay()]
        public void CygLcsCollaboOnReceiveMessage(int sessionId, string memberName, string memberInfo, string message)
        {
            // sessionId comes first, as in the other session methods. The member strings and
            // message are forwarded as received, with no length limit or text change applied here.
            this.CygLcsCollaboOnReceiveMessageReceived(sessionId, memberName, memberInfo, message);
        }


        // CygLcsCollaboOnUpdateMemberイベントを転送するメンバ
        public event DelegateCygLcsCollaboOnUpdateMember CygLcsCollaboOnUpdateMemberReceived;

        /// <summary>
        /// CygLcsCollaboOnUpdateMember も一方通行
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="memberName"></param>
        /// <param name="memberInfo"></param>
        /// <param name="myMemberStatus"></param>
        [OneWay()]
        public void CygLcsCollaboOnUpdateMember(int sessionId, string memberName, string memberInfo, int myMemberStatus)
        {
            // myMemberStatus is the only int after the two strings, so (7, "a", "b", 1) arrives as
            // sessionId 7, memberName "a", memberInfo "b", status 1.
            this.CygLcsCollaboOnUpdateMemberReceived(sessionId, memberName, memberInfo, myMemberStatus);
        }


        // CygLcsCollaboOnLicenseActivateEventイベントを転送するメンバ
        public event DelegateCygLcsCollaboOnLicenseActivateEvent CygLcsCollaboOnLicenseActivateEventReceived;

        /// <summary>
        /// CygLcsCollaboOnLicenseActivateEvent も一方通行
        /// </summary>
        /// <param name="result"></param>
        [OneWay()]
        public void CygLcsCollaboOnLicenseActivateEvent(int result)
        {
            // This forwarder has the same method name as the recording and video license-activate
            // methods but raises its own event, so each group's result reaches only that group's
            // subscribers.
            this.CygLcsCollaboOnLicenseActivateEventReceived(result);
        }


        // CygLcsCollaboOnLicenseDeActivateEventイベントを転送するメンバ
        public event DelegateCygLcsCollaboOnLicenseDeActivateEvent CygLcsCollaboOnLicenseDeActivateEventReceived;

        /// <summary>
        /// CygLcsCollaboOnLicenseDeActivateEvent も一方通行
        /// </summary>
        /// <param name="result"></param>
        [OneWay()]
        public void CygLcsCollaboOnLicenseDeActivateEvent(int result)
        {
            // This is the deactivation counterpart of the method above: the int result is
            // forwarded unchanged to a separate event.
            this.CygLcsCollaboOnLicenseDeActivateEventReceived(result);
        }


        // CygVideoOnEndVideoSessionイベントを転送するメンバ
        public event DelegateCygVideoOnEndVideoSession CygVideoOnEndVideoSessionReceived;

        /// <summary>
        /// CygVideoOnEndVideoSession も一方通行
        /// </summary>
        /// <param name="conferenceHandle"></param>
        [OneWay()]
        public void CygVideoOnEndVideoSession(string conferenceHandle)
        {
            // conferenceHandle is passed through without any lookup, so an unknown handle is
            // forwarded like any other.
            this.CygVideoOnEndVideoSessionReceived(conferenceHandle);
        }


        // CygVideoOnStartVideoSessionRequestイベントを転送するメンバ
        public event DelegateCygVideoOnStartVideoSessionRequest CygVideoOnStartVideoSessionRequestReceived;

        /// <summary>
        /// CygVideoOnStartVideoSessionRequest も一方通行
        /// </summary>
        /// <param name="conferenceHandle"></param>
        /// <param name="requestNickname"></param>
        /// <param name="repuestTerminal"></param>
        /// <param name="requestExtension"></param>
        /// <param name="requestIpAddress"></param>
        [OneWay()]
        public void CygVideoOnStartVideoSessionRequest(string conferenceHandle, string requestNickname, int repuestTerminal, string requestExtension, string requestIpAddress)
        {
            // The five arguments keep their declared order. repuestTerminal is the only int and
            // sits third, so a call (h, n, 2, e, a) reaches handlers with terminal 2 in the third
            // position.
            this.CygVideoOnStartVideoSessionRequestReceived(conferenceHandle, requestNickname, repuestTerminal, requestExtension, requestIpAddress);
        }


        // CygVideoOnStartVideoSessionAnswerイベントを転送するメンバ
        public event DelegateCygVideoOnStartVideoSessionAnswer CygVideoOnStartVideoSessionAnswerReceived;

        /// <summary>
        /// CygVideoOnStartVideoSessionAnswer も一方通行
        /// </summary>
        /// <param name="conferenceHandle"></param>
        /// <param name="answerCode"></param>
        /// <param name="windowsSystemErrorCode"></param>
        [OneWay()]
        public void CygVideoOnStartVideoSessionAnswer(string conferenceHandle, int answerCode, int windowsSystemErrorCode)
        {
            // answerCode and windowsSystemErrorCode are both ints after the handle. Their order
            // must match the delegate's, because a swap would compile and mislabel the codes.
            this.CygVideoOnStartVideoSessionAnswerReceived(conferenceHandle, answerCode, windowsSystemErrorCode);
        }


        // CygVideoOnErrorVideoイベントを転送するメンバ
        public event DelegateCygVideoOnErrorVideo CygVideoOnErrorVideoReceived;

        /// <summary>
        /// CygVideoOnErrorVideo も一方通行
        /// </summary>
        /// <param name="videoErrorCode"></param>
        /// <param name="makeErrorHandle"></param>
        /// <param name="windowsSystemErrorCode"></param>
        [OneWay()]
        public void CygVideoOnErrorVideo(int videoErrorCode, string makeErrorHandle, int windowsSystemErrorCode)
        {
            // Here the int code comes first and the string handle second, the opposite of the
            // answer method above. Copying an argument list between these two methods would break
            // the order.
            this.CygVideoOnErrorVideoReceived(videoErrorCode, makeErrorHandle, windowsSystemErrorCode);
        }


        // CygVideoOnLicenseActivateEventイベントを転送するメンバ
        public event DelegateCygVideoOnLicenseActivateEvent CygVideoOnLicenseActivateEventReceived;

        /// <summary>
        /// CygVideoOnLicenseActivateEvent も一方通行
        /// </summary>
        /// <param name="result"></param>
        [OneWay()]
        public void CygVideoOnLicenseActivateEvent(int result)
        {
            // This is the video group's license-activate forwarder, with its own event. result is
            // passed through with no interpretation.
            this.CygVideoOnLicenseActivateEventReceived(result);
        }


        // CygVideoOnLicenseDeActivateEventイベントを転送するメンバ
        public event DelegateCygVideoOnLicenseDeActivateEvent CygVideoOnLicenseDeActivateEventReceived;

        /// <summary>
        /// CygVideoOnLicenseDeActivateEvent も一方通行
        /// </summary>
        /// <param name="result"></param>
        [OneWay()]
        public void CygVideoOnLicenseDeActivateEvent(int result)
        {
            // This is the deactivation counterpart, with a separate event. If no handler is
            // attached, the call throws on the server side and the OneWay caller never sees it.
            this.CygVideoOnLicenseDeActivateEventReceived(result);
        }


        // CygVideoOnUpdateIndirectVideoMemberListイベントを転送するメンバ
        public event DelegateCygVideoOnUpdateIndirectVideoMemberList CygVideoOnUpdateIndirectVideoMemberListReceived;

        /// <summary>
        /// CygVideoOnUpdateIndirectVideoMemberList も一方通行
        /// </summary>
        /// <param name="updateType"></param>
        /// <param name="videoClientHandle"></param>
        /// <param name="nickname"></param>
        /// <param name="terminal"></param>
        /// <param name="extension"></param>
        /// <param name="ipAddress"></param>
        /// <param name="signalingPortNumber"></param>
        [OneWay()]
        public void CygVideoOnUpdateIndirectVideoMemberList(int updateType, string videoClientHandle, string nickname, int terminal, string extension, string ipAddress, int signalingPortNumber)
        {
            // Seven arguments are forwarded in declaration order. Every updateType value is
            // treated alike here, so handlers must branch on it themselves, and terminal and
            // signalingPortNumber are not checked.
            this.CygVideoOnUpdateIndirectVideoMemberListReceived(updateType, videoClientHandle, nickname, terminal, extension, ipAddress, signalingPortNumber);
        }


        // CygPresenceOnPresenceInformationEventイベントを転送するメンバ
        public event DelegateCygPresenceDoOnPresenceInformationEvent CygPresenceOnPresenceInformationEventReceived;

        /// <summary>
        /// CygPresenceOnPresenceInformationEvent も一方通行
        /// </summary>
        /// <param name="nickName"></param>
        /// <param name="extensionNumber"></param>
        /// <param name="terminalType"></param>
        /// <param name="mainStatus"></param>
        /// <param name="subStatus"></param>
        [OneWay()]
        public void CygPresenceOnPresenceInformationEvent(string nickName, string extensionNumber, string terminalType, string mainStatus, string subStatus, string comment)
        {
            // All six parameters are strings, so the compiler cannot catch a reordering. nickName,
            // extensionNumber, terminalType, mainStatus, subStatus and comment must stay in this
            // order to match the delegate.
            this.CygPresenceOnPresenceInformationEventReceived(nickName, extensionNumber, terminalType, mainStatus, subStatus, comment);
        }


        // CygPresenceOnSubstatusInformationEventイベントを転送するメンバ
        public event DelegateCygPresenceDoOnSubstatusInformationEvent CygPresenceOnSubstatusInformationEventReceived;

        /// <summary>
        /// CygPresenceOnSubstatusInformationEvent も一方通行
        /// </summary>
        /// <param name="subStatusList"></param>
        [OneWay()]
        public void CygPresenceOnSubstatusInformationEvent(object subStatusList)
        {
            // subStatusList is typed object and passed on as is. Over remoting it must be
            // serializable or a MarshalByRefObject to arrive, and handlers must cast it before
            // use.
            this.CygPresenceOnSubstatusInformationEventReceived(subStatusList);
        }


        // CygPresenceOnPresenceUpDateResponceEventイベントを転送するメンバ
        public event DelegateCygPresenceDoOnPresenceUpDateResponceEvent CygPresenceOnPresenceUpDateResponceEventReceived;

        /// <summary>
        /// CygPresenceOnPresenceUpDateResponceEvent も一方通行
        /// </summary>
        /// <param name="result"></param>
        /// <param name="cause"></param>
        [OneWay()]
        public void CygPresenceOnPresenceUpDateResponceEvent(int result, int cause, string nickName, string extensionNumber)
        {
            // Two ints come before two strings, so (0, 0, n, e) arrives with result 0 and cause 0
            // ahead of the nickname and extension.
            this.CygPresenceOnPresenceUpDateResponceEventReceived(result, cause, nickName, extensionNumber);
        }


        // CygPresenceOnPresenceResponceEventイベントを転送するメンバ
        public event DelegateCygPresenceDoOnPresenceResponceEvent CygPresenceOnPresenceResponceEventReceived;

        /// <summary>
        /// CygPresenceOnPresenceResponceEvent も一方通行
        /// </summary>
        /// <param name="result"></param>
        /// <param name="cause"></param>
        [OneWay()]
        public void CygPresenceOnPresenceResponceEvent(int result, int cause, int execId)
        {
            // execId is a third int after result and cause. All three share a type, so only
            // matching the delegate's signature keeps their order right.
            this.CygPresenceOnPresenceResponceEventReceived(result, cause, execId);
        }


        // CygLicenseOnLicenseInfoEventイベントを転送するメンバ
        public event DelegateCygLicenseOnLicenseInfoEvent CygLicenseOnLicenseInfoEventReceived;

        /// <summary>
        /// CygLicenseOnLicenseInfoEvent も一方通行
        /// </summary>
        /// <param name="result"></param>
        /// <param name="reason"></param>
        /// <param name="activateLicenses"></param>
        [OneWay()]
        public void CygLicenseOnLicenseInfoEvent(int result, int reason, object activateLicenses)
        {
            // activateLicenses is typed object and forwarded untouched. Like subStatusList, it
            // must be something remoting can carry, and handlers cast it to read it.
            this.CygLicenseOnLicenseInfoEventReceived(result, reason, activateLicenses);
        }


        // CygLicenseOnLicenseActivateEventイベントを転送するメンバ
        public event DelegateCygLicenseOnLicenseActivateEvent CygLicenseOnLicenseActivateEventReceived;

        /// <summary>
        /// CygLicenseOnLicenseActivateEvent も一方通行
        /// </summary>
        /// <param name="result"></param>
        /// <param name="reason"></param>
        /// <param name="error"></param>
        /// <param name="number"></param>
        [OneWay()]
        public void CygLicenseOnLicenseActivateEvent(int result, int reason, int error, int number)
        {
            // Four ints go in the order result, reason, error, number, and none is checked. Each
            // keeps its position, so (1, 0, 0, 3) arrives unchanged.
            this.CygLicenseOnLicenseActivateEventReceived(result, reason, error, number);
        }


        // CygLicenseOnLicenseDeActivateEventイベントを転送するメンバ
        public event DelegateCygLicenseOnLicenseDeActivateEvent CygLicenseOnLicenseDeActivateEventReceived;
    }
}
