/*
 * Holds the constants, the public links to RemoteObject types and a long set of private handler
 * fields for RemoteAppDomainClass. The object stays in the application domain that created it and
 * is used from other domains through a remoting proxy, because it derives from MarshalByRefObject
 * and implements IRemoteAppDomainClass. A caller in another domain holds only the proxy, so its
 * calls to members and its reads or writes of public fields travel as remoting messages to this
 * one instance. The lifetime override makes the object's lease never expire. This keeps the
 * instance, and everything its fields reference, reachable until it is disconnected or its domain
 * is unloaded, instead of it being dropped after an idle period.
 */
using System;
using System.Windows.Forms;
using System.IO;				// file
using System.Diagnostics;		// Trace, TraceSwitch

namespace RemoteAppDomain
{
    public partial class RemoteAppDomainClass : System.MarshalByRefObject, IRemoteAppDomainClass
	{
        /***** const member proterties *****/
        public const int S_REMOTING_NO_OBJECT = 1;
        /// <summary>
        /// Because this is const, every assembly that reads it copies the value 0 into its own code
        /// when that assembly is compiled. Changing the number here has no effect on an already
        /// built caller until that caller is rebuilt. The same applies to the other constants in
        /// this block.
        /// </summary>
        public const int OUT_INT_REMOTING_NO_OBJECT = 0;
        /// <summary>
        /// A const string can hold only a compile-time literal, and literals are interned. When a
        /// caller tests a result against this constant with ==, C# compares string contents, so any
        /// equal string matches, not only this instance.
        /// </summary>
        public const string OUT_STR_REMOTING_NO_OBJECT = "";
        /// <summary>
        /// C# allows a const of type object only when its value is null, so this field can never
        /// hold anything else. A test such as result == OUT_OBJ_REMOTING_NO_OBJECT is a reference
        /// comparison against null.
        /// </summary>
        public const object OUT_OBJ_REMOTING_NO_OBJECT = null;


        /********************/
        /* Specifying the out-process method for which comparison verification is sent */
        /********************/
        public RemoteObject.RemoteObjectEvent m_remoteObj_EventHandler;
        /// <summary>
        /// These two fields are public and not readonly, so any holder of the instance may read or
        /// replace them at any time. When the holder is in another domain, the read or assignment
        /// goes through the proxy as a remoting call to this object rather than touching memory
        /// directly. A value assigned that way therefore crosses the domain boundary under
        /// remoting's rules for its type.
        /// </summary>
        public RemoteObject.RemoteObjectClass m_remoteObjMethod;

        #region ■event related
        /***** event related *****/
        /* P/G Export definitions */
        private AppDomainTellaViaBasicOnLoginCompleteBySoftPhoneEventHandler AppDomainTellaViaBasicOnLoginCompleteBySoftPhoneEventHandler;
        /// <summary>
        /// Each field here has exactly the same name as its type. In C#, when a member has the same
        /// name as its type, an expression such as
        /// AppDomainTellaViaBasicOnLoginCompleteByCtiEventHandler.Member can bind either to an
        /// instance member through the field or to a static member through the type. Both kinds of
        /// access therefore compile inside this class.
        /// </summary>
        private AppDomainTellaViaBasicOnLoginCompleteByCtiEventHandler AppDomainTellaViaBasicOnLoginCompleteByCtiEventHandler;
        private AppDomainTellaViaBasicOnLoginErrorBySoftphoneEventHandler AppDomainTellaViaBasicOnLoginErrorBySoftphoneEventHandler;
        private AppDomainTellaViaBasicOnLoginErrorByCtiEventHandler AppDomainTellaViaBasicOnLoginErrorByCtiEventHandler;
        private AppDomainTellaViaBasicOnLoginOverrideEventHandler AppDomainTellaViaBasicOnLoginOverrideEventHandler;
        /// <summary>
        /// Being private, none of these fields is part of IRemoteAppDomainClass or visible through
        /// a remoting proxy. Code in another domain can affect them only by calling members of this
        /// class that read or assign them.
        /// </summary>
        private AppDomainTellaViaBasicOnCallStateIdleEventHandler AppDomainTellaViaBasicOnCallStateIdleEventHandler;
        private AppDomainTellaViaBasicOnCallStateDialToneEventHandler AppDomainTellaViaBasicOnCallStateDialToneEventHandler;
        private AppDomainTellaViaBasicOnCallStateDialingEventHandler AppDomainTellaViaBasicOnCallStateDialingEventHandler;
        private AppDomainTellaViaBasicOnCallStateRingBackEventHandler AppDomainTellaViaBasicOnCallStateRingBackEventHandler;
        private AppDomainTellaViaBasicOnCallStateBusyEventHandler AppDomainTellaViaBasicOnCallStateBusyEventHandler;
        private AppDomainTellaViaBasicOnCallStateConnectedEventHandler AppDomainTellaViaBasicOnCallStateConnectedEventHandler;
        private AppDomainTellaViaBasicOnCallStateProceedingEventHandler AppDomainTellaViaBasicOnCallStateProceedingEventHandler;
        private AppDomainTellaViaBasicOnCallStateOnHoldEventHandler AppDomainTellaViaBasicOnCallStateOnHoldEventHandler;
        private AppDomainTellaViaBasicOnCallStateOnHoldPendingTransferEventHandler AppDomainTellaViaBasicOnCallStateOnHoldPendingTransferEventHandler;
        private AppDomainTellaViaBasicOnCallStateUnknownEventHandler AppDomainTellaViaBasicOnCallStateUnknownEventHandler;
        private AppDomainTellaViaBasicOnCallStateOfferingEventHandler AppDomainTellaViaBasicOnCallStateOfferingEventHandler;
        private AppDomainTellaViaBasicOnCallStateConferencedEventHandler AppDomainTellaViaBasicOnCallStateConferencedEventHandler;
        private AppDomainTellaViaBasicOnCallStateOnHoldPendConfEventHandler AppDomainTellaViaBasicOnCallStateOnHoldPendConfEventHandler;
        private AppDomainTellaViaBasicOnCallStateDisconnectedEventHandler AppDomainTellaViaBasicOnCallStateDisconnectedEventHandler;
        private AppDomainTellaViaBasicOnCallStateSpecialInfoEventHandler AppDomainTellaViaBasicOnCallStateSpecialInfoEventHandler;
        /// <summary>
        /// None of these fields has an initializer, so each starts at its type's default value in
        /// every new instance and stays there until class code assigns it. Any code that uses one
        /// has to allow for it still being unset.
        /// </summary>
        private AppDomainTellaViaBasicOnCallInfoStateBearerModeEventHandler AppDomainTellaViaBasicOnCallInfoStateBearerModeEventHandler;
        private AppDomainTellaViaBasicOnCallInfoStateCallerIdEventHandler AppDomainTellaViaBasicOnCallInfoStateCallerIdEventHandler;
        private AppDomainTellaViaBasicOnCallInfoStateCalledIdEventHandler AppDomainTellaViaBasicOnCallInfoStateCalledIdEventHandler;
        private AppDomainTellaViaBasicOnCallInfoStateRedirectingIdEventHandler AppDomainTellaViaBasicOnCallInfoStateRedirectingIdEventHandler;
        private AppDomainTellaViaBasicOnCallInfoStateConnectedIdEventHandler AppDomainTellaViaBasicOnCallInfoStateConnectedIdEventHandler;
        private AppDomainTellaViaBasicOnCallInfoStateOriginEventHandler AppDomainTellaViaBasicOnCallInfoStateOriginEventHandler;
        private AppDomainTellaViaBasicOnCallInfoStateReasonEventHandler AppDomainTellaViaBasicOnCallInfoStateReasonEventHandler;
        private AppDomainTellaViaBasicOnCallInfoStateTrunkEventHandler AppDomainTellaViaBasicOnCallInfoStateTrunkEventHandler;
        private AppDomainTellaViaBasicOnPhoneShowDisplayEventHandler AppDomainTellaViaBasicOnPhoneShowDisplayEventHandler;
        private AppDomainTellaViaBasicOnPhoneClearDisplayEventHandler AppDomainTellaViaBasicOnPhoneClearDisplayEventHandler;
        private AppDomainTellaViaBasicOnPhoneStatusKeyLampEventHandler AppDomainTellaViaBasicOnPhoneStatusKeyLampEventHandler;
        private AppDomainTellaViaBasicOnPhoneStatusLampEventHandler AppDomainTellaViaBasicOnPhoneStatusLampEventHandler;
        private AppDomainTellaViaBasicOnPhoneShowTalkTimeEventHandler AppDomainTellaViaBasicOnPhoneShowTalkTimeEventHandler;
        private AppDomainTellaViaBasicOnPhoneDateTimeEventHandler AppDomainTellaViaBasicOnPhoneDateTimeEventHandler;
        private AppDomainTellaViaBasicOnTimeFormatEventHandler AppDomainTellaViaBasicOnTimeFormatEventHandler;
        private AppDomainTellaViaBasicOnLogoutEventHandler AppDomainTellaViaBasicOnLogoutEventHandler;
        /// <summary>
        /// These are instance fields, not static ones, so each RemoteAppDomainClass object keeps
        /// its own set. Two instances in the same domain share none of these values.
        /// </summary>
        private AppDomainTellaViaBasicOnMakeCallResultEventHandler AppDomainTellaViaBasicOnMakeCallResultEventHandler;
        private AppDomainTellaViaBasicOnDialResultEventHandler AppDomainTellaViaBasicOnDialResultEventHandler;
        private AppDomainTellaViaBasicOnHoldResultEventHandler AppDomainTellaViaBasicOnHoldResultEventHandler;
        private AppDomainTellaViaBasicOnAnswerResultEventHandler AppDomainTellaViaBasicOnAnswerResultEventHandler;
        private AppDomainTellaViaBasicOnPrepareAddToConferenceResultEventHandler AppDomainTellaViaBasicOnPrepareAddToConferenceResultEventHandler;
        private AppDomainTellaViaBasicOnSetupConferenceResultEventHandler AppDomainTellaViaBasicOnSetupConferenceResultEventHandler;
        private AppDomainTellaViaBasicOnForwardResultEventHandler AppDomainTellaViaBasicOnForwardResultEventHandler;
        private AppDomainTellaViaBasicOnParkResultEventHandler AppDomainTellaViaBasicOnParkResultEventHandler;
        private AppDomainTellaViaBasicOnUnparkResultEventHandler AppDomainTellaViaBasicOnUnparkResultEventHandler;
        private AppDomainTellaViaBasicOnPickupResultEventHandler AppDomainTellaViaBasicOnPickupResultEventHandler;
        private AppDomainTellaViaBasicOnDropResultEventHandler AppDomainTellaViaBasicOnDropResultEventHandler;
        private AppDomainTellaViaBasicOnUnholdResultEventHandler AppDomainTellaViaBasicOnUnholdResultEventHandler;
        private AppDomainTellaViaBasicOnSetupTransferResultEventHandler AppDomainTellaViaBasicOnSetupTransferResultEventHandler;
        private AppDomainTellaViaBasicOnCompleteTransferResultEventHandler AppDomainTellaViaBasicOnCompleteTransferResultEventHandler;
        private AppDomainTellaViaBasicOnBlindTransferResultEventHandler AppDomainTellaViaBasicOnBlindTransferResultEventHandler;
        private AppDomainTellaViaBasicOnRedirectResultEventHandler AppDomainTellaViaBasicOnRedirectResultEventHandler;
        private AppDomainTellaViaBasicOnSwapHoldResultEventHandler AppDomainTellaViaBasicOnSwapHoldResultEventHandler;
        private AppDomainTellaViaBasicOnAddToConferenceResultEventHandler AppDomainTellaViaBasicOnAddToConferenceResultEventHandler;
        private AppDomainTellaViaBasicOnSecureCallResultEventHandler AppDomainTellaViaBasicOnSecureCallResultEventHandler;
        private AppDomainTellaViaBasicOnCompleteCallResultEventHandler AppDomainTellaViaBasicOnCompleteCallResultEventHandler;
        private AppDomainTellaViaBasicOnUncompleteCallResultEventHandler AppDomainTellaViaBasicOnUncompleteCallResultEventHandler;
        private AppDomainTellaViaBasicOnBreakInResultEventHandler AppDomainTellaViaBasicOnBreakInResultEventHandler;
        private AppDomainTellaViaBasicOnCallInfoStateRedirectionIdEventHandler AppDomainTellaViaBasicOnCallInfoStateRedirectionIdEventHandler;
        private AppDomainTellaViaBasicOnPhoneStatusKeyIconEventHandler AppDomainTellaViaBasicOnPhoneStatusKeyIconEventHandler;
        private AppDomainTellaViaBasicOnPhoneStatusKeyDisplayEventHandler AppDomainTellaViaBasicOnPhoneStatusKeyDisplayEventHandler;
        private AppDomainTellaViaBasicOnDisplayPageDesilessEventHandler AppDomainTellaViaBasicOnDisplayPageDesilessEventHandler;
        private AppDomainTellaViaBasicOnForwardInfoEventHandler AppDomainTellaViaBasicOnForwardInfoEventHandler;
        private AppDomainTellaViaBasicOnIncomingCallEventHandler AppDomainTellaViaBasicOnIncomingCallEventHandler;
        /// <summary>
        /// The lease set in InitializeLifetimeService never expires, so this object stays reachable
        /// while remoting holds it, and so does every object these fields reference. Clearing a
        /// field removes this object's hold on its target, which lets the target be collected once
        /// nothing else refers to it.
        /// </summary>
        private AppDomainTellaViaExpandOnPhoneStateDisplayEventHandler AppDomainTellaViaExpandOnPhoneStateDisplayEventHandler;
        private AppDomainTellaViaExpandOnPhoneStateConnectedEventHandler AppDomainTellaViaExpandOnPhoneStateConnectedEventHandler;
        private AppDomainTellaViaExpandOnPhoneStateDisConnectedEventHandler AppDomainTellaViaExpandOnPhoneStateDisConnectedEventHandler;
        private AppDomainTellaViaExpandOnPhoneButtonInfoEventHandler AppDomainTellaViaExpandOnPhoneButtonInfoEventHandler;
        private AppDomainTellaViaExpandOnPhoneButtonStateEventHandler AppDomainTellaViaExpandOnPhoneButtonStateEventHandler;
        private AppDomainTellaViaExpandOnPhoneStateHandsetHookSwitchEventHandler AppDomainTellaViaExpandOnPhoneStateHandsetHookSwitchEventHandler;
        private AppDomainTellaViaExpandOnPhoneStateHandsetVolumeEventHandler AppDomainTellaViaExpandOnPhoneStateHandsetVolumeEventHandler;
        private AppDomainTellaViaExpandOnPhoneStateHeadsetHookSwitchEventHandler AppDomainTellaViaExpandOnPhoneStateHeadsetHookSwitchEventHandler;
        private AppDomainTellaViaExpandOnPhoneStateHeadsetVolumeEventHandler AppDomainTellaViaExpandOnPhoneStateHeadsetVolumeEventHandler;
        private AppDomainTellaViaExpandOnPhoneStateSpeakerHookSwitchEventHandler AppDomainTellaViaExpandOnPhoneStateSpeakerHookSwitchEventHandler;
        private AppDomainTellaViaExpandOnPhoneStateSpeakerVolumeEventHandler AppDomainTellaViaExpandOnPhoneStateSpeakerVolumeEventHandler;
        private AppDomainTellaViaExpandOnPhoneStateLampEventHandler AppDomainTellaViaExpandOnPhoneStateLampEventHandler;
        private AppDomainTellaViaExpandOnPhoneStateRingEventHandler AppDomainTellaViaExpandOnPhoneStateRingEventHandler;
        private AppDomainTellaViaExpandOnFtpEventEventHandler AppDomainTellaViaExpandOnFtpEventEventHandler;
        private AppDomainTellaViaExpandOnCallingPartyListEventHandler AppDomainTellaViaExpandOnCallingPartyListEventHandler;
        private AppDomainTellaViaExpandOnTermInfoListEventHandler AppDomainTellaViaExpandOnTermInfoListEventHandler;
        private AppDomainTellaViaExpandOnTermInfoEventHandler AppDomainTellaViaExpandOnTermInfoEventHandler;
        private AppDomainTellaViaExpandOnMessageWaitingEventHandler AppDomainTellaViaExpandOnMessageWaitingEventHandler;
        private AppDomainTellaViaExpandOnPhoneButtonControlResultEventHandler AppDomainTellaViaExpandOnPhoneButtonControlResultEventHandler;
        private AppDomainTellaViaExpandOnPhoneSetDisplayResultEventHandler AppDomainTellaViaExpandOnPhoneSetDisplayResultEventHandler;
        private AppDomainTellaViaExpandOnPhoneSetButtonInfoResultEventHandler AppDomainTellaViaExpandOnPhoneSetButtonInfoResultEventHandler;
        private AppDomainTellaViaExpandOnPhoneSetHookSwitchResultEventHandler AppDomainTellaViaExpandOnPhoneSetHookSwitchResultEventHandler;
        private AppDomainTellaViaExpandOnPhoneSetLampResultEventHandler AppDomainTellaViaExpandOnPhoneSetLampResultEventHandler;
        private AppDomainTellaViaExpandOnPhoneSetRingResultEventHandler AppDomainTellaViaExpandOnPhoneSetRingResultEventHandler;
        private AppDomainTellaViaExpandOnPhoneSetVolumeResultEventHandler AppDomainTellaViaExpandOnPhoneSetVolumeResultEventHandler;
        private AppDomainTellaViaExpandOnPhoneSetStatusMessagesResultEventHandler AppDomainTellaViaExpandOnPhoneSetStatusMessagesResultEventHandler;
        private AppDomainTellaViaExpandOnPhoneDisplayControlResultEventHandler AppDomainTellaViaExpandOnPhoneDisplayControlResultEventHandler;
        private AppDomainTellaViaExpandOnPhoneLampControlResultEventHandler AppDomainTellaViaExpandOnPhoneLampControlResultEventHandler;
        private AppDomainTellaViaExpandOnRtpEncryptionStatusEventHandler AppDomainTellaViaExpandOnRtpEncryptionStatusEventHandler;
        private AppDomainTellaViaExpandOnResetTerminalResultEventHandler AppDomainTellaViaExpandOnResetTerminalResultEventHandler;
        private AppDomainTellaViaExpandOnSystemDateTimeEventHandler AppDomainTellaViaExpandOnSystemDateTimeEventHandler;
        private AppDomainTellaViaExpandOnShortcutIconUpdateEventHandler AppDomainTellaViaExpandOnShortcutIconUpdateEventHandler;
        private AppDomainTellaViaExpandOnPhoneStateOffhookRequestEventHandler AppDomainTellaViaExpandOnPhoneStateOffhookRequestEventHandler;
        /// <summary>
        /// None of these fields is readonly, so any member of this class may replace a value after
        /// construction, not only the constructor.
        /// </summary>
        private AppDomainTellaViaExpSystemVmOnFinishPlayingVmMessageEventHandler AppDomainTellaViaExpSystemVmOnFinishPlayingVmMessageEventHandler;
        private AppDomainTellaViaExpSystemVmOnFinishRecordingVmEventHandler AppDomainTellaViaExpSystemVmOnFinishRecordingVmEventHandler;
        private AppDomainTellaViaExpSystemVmOnVmMessageInfoEventHandler AppDomainTellaViaExpSystemVmOnVmMessageInfoEventHandler;
        private AppDomainTellaViaExpSystemVmOnVmBoxInfoEventHandler AppDomainTellaViaExpSystemVmOnVmBoxInfoEventHandler;
        private AppDomainTellaViaExpSystemVmOnResultEventHandler AppDomainTellaViaExpSystemVmOnResultEventHandler;
        private AppDomainTellaViaExpSystemVmOnVmHazardEventHandler AppDomainTellaViaExpSystemVmOnVmHazardEventHandler;
        private AppDomainTellaViaExpSystemVmOnVmBoxCountsEventHandler AppDomainTellaViaExpSystemVmOnVmBoxCountsEventHandler;
        private AppDomainTellaViaExpSystemVmOnVmMessageCountsEventHandler AppDomainTellaViaExpSystemVmOnVmMessageCountsEventHandler;
        private AppDomainTellaViaExpSystemVmOnDeleteVmMessageEventHandler AppDomainTellaViaExpSystemVmOnDeleteVmMessageEventHandler;
        private AppDomainTellaViaExpSystemVmOnDeleteVmMessageAllEventHandler AppDomainTellaViaExpSystemVmOnDeleteVmMessageAllEventHandler;
        private AppDomainTellaViaExpSystemVmOnSaveVmMessageEventHandler AppDomainTellaViaExpSystemVmOnSaveVmMessageEventHandler;
        private AppDomainTellaViaExpSystemVmOnSaveVmMessageAllEventHandler AppDomainTellaViaExpSystemVmOnSaveVmMessageAllEventHandler;
        private AppDomainTellaViaExpSystemVmOnNewVmMessageEventHandler AppDomainTellaViaExpSystemVmOnNewVmMessageEventHandler;
        private AppDomainTellaViaExpSystemVmOnNewVmMessageAllEventHandler AppDomainTellaViaExpSystemVmOnNewVmMessageAllEventHandler;
        private AppDomainTellaViaExpSystemVmOnVmBoxStatusChangeEventHandler AppDomainTellaViaExpSystemVmOnVmBoxStatusChangeEventHandler;
        private AppDomainTellaViaExpSystemVmOnSetActiveGreetingVmEventHandler AppDomainTellaViaExpSystemVmOnSetActiveGreetingVmEventHandler;
        private AppDomainTellaViaExpAcdOnAgentStateLoggedOffEventHandler AppDomainTellaViaExpAcdOnAgentStateLoggedOffEventHandler;
        private AppDomainTellaViaExpAcdOnAgentStateBusyAcdEventHandler AppDomainTellaViaExpAcdOnAgentStateBusyAcdEventHandler;
        private AppDomainTellaViaExpAcdOnAgentStateReadyEventHandler AppDomainTellaViaExpAcdOnAgentStateReadyEventHandler;
        private AppDomainTellaViaExpAcdOnAgentStateNotReadyEventHandler AppDomainTellaViaExpAcdOnAgentStateNotReadyEventHandler;
        private AppDomainTellaViaExpAcdOnAgentStateUnknownEventHandler AppDomainTellaViaExpAcdOnAgentStateUnknownEventHandler;
        private AppDomainTellaViaExpAcdOnAgentStateWorkingAfterCallEventHandler AppDomainTellaViaExpAcdOnAgentStateWorkingAfterCallEventHandler;
        private AppDomainTellaViaExpAcdOnResultEventHandler AppDomainTellaViaExpAcdOnResultEventHandler;
        private AppDomainTellaViaExpAcdOnAcdEmergencyOfferingEventHandler AppDomainTellaViaExpAcdOnAcdEmergencyOfferingEventHandler;
        /// <summary>
        /// Declaration order in this block has no effect on behavior. Fields are looked up by name,
        /// and reflection's GetFields does not promise to return them in this order, so the groups
        /// can be rearranged without changing results.
        /// </summary>
        private AppDomainCygVideoOnEndVideoSessionEventHandler AppDomainCygVideoOnEndVideoSessionEventHandler;
        private AppDomainCygVideoOnStartVideoSessionRequestEventHandler AppDomainCygVideoOnStartVideoSessionRequestEventHandler;
        private AppDomainCygVideoOnStartVideoSessionAnswerEventHandler AppDomainCygVideoOnStartVideoSessionAnswerEventHandler;
        private AppDomainCygVideoOnErrorVideoEventHandler AppDomainCygVideoOnErrorVideoEventHandler;
        private AppDomainCygVideoOnLicenseActivateEventEventHandler AppDomainCygVideoOnLicenseActivateEventEventHandler;
        private AppDomainCygVideoOnLicenseDeActivateEventEventHandler AppDomainCygVideoOnLicenseDeActivateEventEventHandler;
        private AppDomainCygVideoOnUpdateIndirectVideoMemberListEventHandler AppDomainCygVideoOnUpdateIndirectVideoMemberListEventHandler;
        /// <summary>
        /// Some names here repeat the word Event, as in ...EventEventHandler. They are used exactly
        /// as declared, and each field name still matches its type name character for character,
        /// which the same-name member access described above depends on.
        /// </summary>
        private AppDomainCygLicenseOnLicenseInfoEventEventHandler AppDomainCygLicenseOnLicenseInfoEventEventHandler;
        private AppDomainCygLicenseOnLicenseActivateEventEventHandler AppDomainCygLicenseOnLicenseActivateEventEventHandler;
        private AppDomainCygLicenseOnLicenseDeActivateEventEventHandler AppDomainCygLicenseOnLicenseDeActivateEventEventHandler;
        private AppDomainCygLicenseOnLicenseForcedDeActivateEventEventHandler AppDomainCygLicenseOnLicenseForcedDeActivateEventEventHandler;
        private AppDomainCygUsbDevCtrlOnDeviceEventEventHandler AppDomainCygUsbDevCtrlOnDeviceEventEventHandler;
        private AppDomainCygRecordOnFileMakedEventEventHandler AppDomainCygRecordOnFileMakedEventEventHandler;
        private AppDomainCygRecordOnMessageEventEventHandler AppDomainCygRecordOnMessageEventEventHandler;
        private AppDomainCygRecordOnLicenseActivateEventEventHandler AppDomainCygRecordOnLicenseActivateEventEventHandler;
        private AppDomainCygRecordOnLicenseDeActivateEventEventHandler AppDomainCygRecordOnLicenseDeActivateEventEventHandler;
        private AppDomainCygLcsCollaboOnSelectOfficeSmartTagInfoEventHandler AppDomainCygLcsCollaboOnSelectOfficeSmartTagInfoEventHandler;
        private AppDomainCygLcsCollaboOnLcsSigninStatusChangeEventHandler AppDomainCygLcsCollaboOnLcsSigninStatusChangeEventHandler;
        private AppDomainCygLcsCollaboOnUpdateLcsPresenceEventHandler AppDomainCygLcsCollaboOnUpdateLcsPresenceEventHandler;
        private AppDomainCygLcsCollaboOnDeleteLcsPresenceBuddyEventHandler AppDomainCygLcsCollaboOnDeleteLcsPresenceBuddyEventHandler;
        private AppDomainCygLcsCollaboOnLcsPresenceWatcherOfferEventHandler AppDomainCygLcsCollaboOnLcsPresenceWatcherOfferEventHandler;
        private AppDomainCygLcsCollaboOnUpdateLcsPresenceWatcherEventHandler AppDomainCygLcsCollaboOnUpdateLcsPresenceWatcherEventHandler;
        private AppDomainCygLcsCollaboOnDeleteLcsPresenceWatcherEventHandler AppDomainCygLcsCollaboOnDeleteLcsPresenceWatcherEventHandler;
        private AppDomainCygLcsCollaboOnUpdateSessionConnectStatusChangeEventHandler AppDomainCygLcsCollaboOnUpdateSessionConnectStatusChangeEventHandler;
        private AppDomainCygLcsCollaboOnInviteForAppShareOrWhiteBoardEventHandler AppDomainCygLcsCollaboOnInviteForAppShareOrWhiteBoardEventHandler;
        private AppDomainCygLcsCollaboOnErrorInfoEventHandler AppDomainCygLcsCollaboOnErrorInfoEventHandler;
        private AppDomainCygLcsCollaboOnReceiveMessageEventHandler AppDomainCygLcsCollaboOnReceiveMessageEventHandler;
        private AppDomainCygLcsCollaboOnUpdateMemberEventHandler AppDomainCygLcsCollaboOnUpdateMemberEventHandler;
        private AppDomainCygLcsCollaboOnLicenseActivateEventEventHandler AppDomainCygLcsCollaboOnLicenseActivateEventEventHandler;
        private AppDomainCygLcsCollaboOnLicenseDeActivateEventEventHandler AppDomainCygLcsCollaboOnLicenseDeActivateEventEventHandler;
        private AppDomainCygPresenceOnPresenceInformationEventEventHandler AppDomainCygPresenceOnPresenceInformationEventEventHandler;
        private AppDomainCygPresenceOnSubstatusInformationEventEventHandler AppDomainCygPresenceOnSubstatusInformationEventEventHandler;
        private AppDomainCygPresenceOnPresenceUpDateResponceEventEventHandler AppDomainCygPresenceOnPresenceUpDateResponceEventEventHandler;
        private AppDomainCygPresenceOnPresenceResponceEventEventHandler AppDomainCygPresenceOnPresenceResponceEventEventHandler;
        private AppDomainCygDataConferenceOnLicenseActivateEventHandler AppDomainCygDataConferenceOnLicenseActivateEventHandler;
        private AppDomainCygDataConferenceOnLicenseDeActivateEventHandler AppDomainCygDataConferenceOnLicenseDeActivateEventHandler;
        private AppDomainCygDataConferenceOnStartEventHandler AppDomainCygDataConferenceOnStartEventHandler;
        private AppDomainCygDataConferenceOnInviteEventHandler AppDomainCygDataConferenceOnInviteEventHandler;
        private AppDomainCygDataConferenceOnInviteCancelEventHandler AppDomainCygDataConferenceOnInviteCancelEventHandler;
        private AppDomainCygDataConferenceOnReplyEventHandler AppDomainCygDataConferenceOnReplyEventHandler;
        private AppDomainCygDataConferenceOnReplyToInviteEventHandler AppDomainCygDataConferenceOnReplyToInviteEventHandler;
        private AppDomainCygDataConferenceOnAddMemberEventHandler AppDomainCygDataConferenceOnAddMemberEventHandler;
        private AppDomainCygDataConferenceOnEndEventHandler AppDomainCygDataConferenceOnEndEventHandler;
        private AppDomainCygDataConferenceOnLeaveEventHandler AppDomainCygDataConferenceOnLeaveEventHandler;
        private AppDomainCygDataConferenceOnMemberListEventHandler AppDomainCygDataConferenceOnMemberListEventHandler;
        private AppDomainCygDataConferenceOnEndRequestEventHandler AppDomainCygDataConferenceOnEndRequestEventHandler;
        private AppDomainCygDataConferenceOnErrorInfoEventHandler AppDomainCygDataConferenceOnErrorInfoEventHandler;
        #endregion

        #region InitializeLifetimeService
        /***** InitializeLifetimeService *****/
        public override object InitializeLifetimeService()
        {
            // The base implementation returns the lease that the remoting lifetime service
            // attaches to this object, typed as object. The explicit cast throws
            // InvalidCastException if the returned value is not an ILease.
            System.Runtime.Remoting.Lifetime.ILease lease = (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
            // Lease properties can be changed only while the lease is in the Initial state, before
            // the object is first marshaled; setting them later throws a RemotingException. The
            // check skips the change when this override runs against a lease that is already
            // active.
            if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
            {
                // A zero InitialLeaseTime gives the lease an infinite lifetime, so the lease
                // manager never disconnects the object. With the usual defaults, a 5-minute
                // initial lease and a 2-minute renew-on-call time, consider an object created at
                // minute 0 and last called at minute 4. It would have 1 minute left, be topped up
                // to 2 minutes, and expire at minute 6, so a later call through the proxy would
                // fail with a RemotingException.
                lease.InitialLeaseTime = TimeSpan.Zero;
            }

            // Returning the lease, rather than replacing it, keeps this object's lifetime under
            // lease control, now with no expiry. The remoting infrastructure registers whatever
            // this method returns as the object's lifetime service.
            return lease;
        }
        #endregion
    }
}
