/*
 * Lets a caller hand this object one callback for each CygLcsCollabo, CygPresence and
 * CygDataConference notification, and exposes public events for TellaViaBasic login, call-state,
 * call-info, phone-display and call-operation results. The setters are explicit implementations of
 * IRemoteAppDomainClass, so they can be called only through a reference typed as that interface,
 * not through a RemoteAppDomainClass reference. Because the class derives from MarshalByRefObject,
 * a caller in another application domain reaches these methods through a remoting proxy, and each
 * assignment runs in the domain that owns the object. Each setter keeps one delegate in a member,
 * while each event keeps an invocation list that any number of subscribers can join.
 */
using RemoteObject;
using System;
using System.Runtime.CompilerServices;

namespace RemoteAppDomain
{
    public partial class RemoteAppDomainClass : MarshalByRefObject, IRemoteAppDomainClass
    {
        /// <summary>
        /// The six CygLcsCollabo setters begin here. Each writes to its own member, so setting the
        /// invite handler leaves the error, message, member-update and license handlers unchanged.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnInviteForAppShareOrWhiteBoardEvent(AppDomainCygLcsCollaboOnInviteForAppShareOrWhiteBoardEventHandler callRenvitraLcsCollaboDoOnInviteForAppShareOrWhiteBoardEvent)
        {
            this.AppDomainCygLcsCollaboOnInviteForAppShareOrWhiteBoardEventHandler = callRenvitraLcsCollaboDoOnInviteForAppShareOrWhiteBoardEvent;
        }
        /// <summary>
        /// This setter uses plain assignment rather than +=, as does every setter in this file. A
        /// second call therefore replaces the handler given by the first, and passing null leaves
        /// this member with no handler.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnErrorInfoEvent(AppDomainCygLcsCollaboOnErrorInfoEventHandler callRenvitraLcsCollaboDoOnErrorInfoEvent)
        {
            this.AppDomainCygLcsCollaboOnErrorInfoEventHandler = callRenvitraLcsCollaboDoOnErrorInfoEvent;
        }
        /// <summary>
        /// Calling these setters again at any time swaps in a new handler, and no order is required
        /// among them. Each value is taken as given, so a null argument is stored as it is.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnReceiveMessageEvent(AppDomainCygLcsCollaboOnReceiveMessageEventHandler callRenvitraLcsCollaboDoOnReceiveMessageEvent)
        {
            this.AppDomainCygLcsCollaboOnReceiveMessageEventHandler = callRenvitraLcsCollaboDoOnReceiveMessageEvent;
        }
        void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnUpdateMemberEvent(AppDomainCygLcsCollaboOnUpdateMemberEventHandler callRenvitraLcsCollaboDoOnUpdateMemberEvent)
        {
            this.AppDomainCygLcsCollaboOnUpdateMemberEventHandler = callRenvitraLcsCollaboDoOnUpdateMemberEvent;
        }
        /// <summary>
        /// License activation and deactivation are separate members with separate delegate types,
        /// so a caller that wants both notifications must call this setter and the next one.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnLicenseActivateEventEvent(AppDomainCygLcsCollaboOnLicenseActivateEventEventHandler callRenvitraLcsCollaboDoOnLicenseActivateEventEvent)
        {
            this.AppDomainCygLcsCollaboOnLicenseActivateEventEventHandler = callRenvitraLcsCollaboDoOnLicenseActivateEventEvent;
        }
        void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnLicenseDeActivateEventEvent(AppDomainCygLcsCollaboOnLicenseDeActivateEventEventHandler callRenvitraLcsCollaboDoOnLicenseDeActivateEventEvent)
        {
            this.AppDomainCygLcsCollaboOnLicenseDeActivateEventEventHandler = callRenvitraLcsCollaboDoOnLicenseDeActivateEventEvent;
        }
        /// <summary>
        /// The four CygPresence setters begin here. Their members are separate from the
        /// CygLcsCollabo ones above, so a presence handler never takes the place of a collaboration
        /// handler.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainCygPresenceDoOnPresenceInformationEventEvent(AppDomainCygPresenceOnPresenceInformationEventEventHandler callRenvitraPresenceDoOnPresenceInformationEventEvent)
        {
            this.AppDomainCygPresenceOnPresenceInformationEventEventHandler = callRenvitraPresenceDoOnPresenceInformationEventEvent;
        }
        void IRemoteAppDomainClass.SetAppDomainCygPresenceDoOnSubstatusInformationEventEvent(AppDomainCygPresenceOnSubstatusInformationEventEventHandler callRenvitraPresenceDoOnSubstatusInformationEventEvent)
        {
            this.AppDomainCygPresenceOnSubstatusInformationEventEventHandler = callRenvitraPresenceDoOnSubstatusInformationEventEvent;
        }
        /// <summary>
        /// The update-response member and the plain response member set next are distinct, and each
        /// needs its own call.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainCygPresenceDoOnPresenceUpDateResponceEventEvent(AppDomainCygPresenceOnPresenceUpDateResponceEventEventHandler callRenvitraPresenceDoOnPresenceUpDateResponceEventEvent)
        {
            this.AppDomainCygPresenceOnPresenceUpDateResponceEventEventHandler = callRenvitraPresenceDoOnPresenceUpDateResponceEventEvent;
        }
        void IRemoteAppDomainClass.SetAppDomainCygPresenceDoOnPresenceResponceEventEvent(AppDomainCygPresenceOnPresenceResponceEventEventHandler callRenvitraPresenceDoOnPresenceResponceEventEvent)
        {
            this.AppDomainCygPresenceOnPresenceResponceEventEventHandler = callRenvitraPresenceDoOnPresenceResponceEventEvent;
        }
        /// <summary>
        /// The thirteen CygDataConference setters begin here. This license-activate member is
        /// separate from the CygLcsCollabo license member set above, even though both carry license
        /// activation in their names.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainCygDataConferenceDoOnLicenseActivateEvent(AppDomainCygDataConferenceOnLicenseActivateEventHandler callRenvitraDataConferenceDoOnLicenseActivateEvent)
        {
            this.AppDomainCygDataConferenceOnLicenseActivateEventHandler = callRenvitraDataConferenceDoOnLicenseActivateEvent;
        }
        void IRemoteAppDomainClass.SetAppDomainCygDataConferenceDoOnLicenseDeActivateEvent(AppDomainCygDataConferenceOnLicenseDeActivateEventHandler callRenvitraDataConferenceDoOnLicenseDeActivateEvent)
        {
            this.AppDomainCygDataConferenceOnLicenseDeActivateEventHandler = callRenvitraDataConferenceDoOnLicenseDeActivateEvent;
        }
        void IRemoteAppDomainClass.SetAppDomainCygDataConferenceDoOnStartEvent(AppDomainCygDataConferenceOnStartEventHandler callRenvitraDataConferenceDoOnStartEvent)
        {
            this.AppDomainCygDataConferenceOnStartEventHandler = callRenvitraDataConferenceDoOnStartEvent;
        }
        /// <summary>
        /// Invite and invite-cancel are kept in separate members, so clearing one with null leaves
        /// the other in place.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainCygDataConferenceDoOnInviteEvent(AppDomainCygDataConferenceOnInviteEventHandler callRenvitraDataConferenceDoOnInviteEvent)
        {
            this.AppDomainCygDataConferenceOnInviteEventHandler = callRenvitraDataConferenceDoOnInviteEvent;
        }
        void IRemoteAppDomainClass.SetAppDomainCygDataConferenceDoOnInviteCancelEvent(AppDomainCygDataConferenceOnInviteCancelEventHandler callRenvitraDataConferenceDoOnInviteCancelEvent)
        {
            this.AppDomainCygDataConferenceOnInviteCancelEventHandler = callRenvitraDataConferenceDoOnInviteCancelEvent;
        }
        /// <summary>
        /// The Reply member and the ReplyToInvite member set next are distinct, and each has its
        /// own delegate type.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainCygDataConferenceDoOnReplyEvent(AppDomainCygDataConferenceOnReplyEventHandler callRenvitraDataConferenceDoOnReplyEvent)
        {
            this.AppDomainCygDataConferenceOnReplyEventHandler = callRenvitraDataConferenceDoOnReplyEvent;
        }
        void IRemoteAppDomainClass.SetAppDomainCygDataConferenceDoOnReplyToInviteEvent(AppDomainCygDataConferenceOnReplyToInviteEventHandler callRenvitraDataConferenceDoOnReplyToInviteEvent)
        {
            this.AppDomainCygDataConferenceOnReplyToInviteEventHandler = callRenvitraDataConferenceDoOnReplyToInviteEvent;
        }
        void IRemoteAppDomainClass.SetAppDomainCygDataConferenceDoOnAddMemberEvent(AppDomainCygDataConferenceOnAddMemberEventHandler callRenvitraDataConferenceDoOnAddMemberEvent)
        {
            this.AppDomainCygDataConferenceOnAddMemberEventHandler = callRenvitraDataConferenceDoOnAddMemberEvent;
        }
        /// <summary>
        /// End, Leave and EndRequest each have their own member, so a handler given here does not
        /// also receive the leave or end-request notifications.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainCygDataConferenceDoOnEndEvent(AppDomainCygDataConferenceOnEndEventHandler callRenvitraDataConferenceDoOnEndEvent)
        {
            this.AppDomainCygDataConferenceOnEndEventHandler = callRenvitraDataConferenceDoOnEndEvent;
        }
        void IRemoteAppDomainClass.SetAppDomainCygDataConferenceDoOnLeaveEvent(AppDomainCygDataConferenceOnLeaveEventHandler callRenvitraDataConferenceDoOnLeaveEvent)
        {
            this.AppDomainCygDataConferenceOnLeaveEventHandler = callRenvitraDataConferenceDoOnLeaveEvent;
        }
        void IRemoteAppDomainClass.SetAppDomainCygDataConferenceDoOnMemberListEvent(AppDomainCygDataConferenceOnMemberListEventHandler callRenvitraDataConferenceDoOnMemberListEvent)
        {
            this.AppDomainCygDataConferenceOnMemberListEventHandler = callRenvitraDataConferenceDoOnMemberListEvent;
        }
        void IRemoteAppDomainClass.SetAppDomainCygDataConferenceDoOnEndRequestEvent(AppDomainCygDataConferenceOnEndRequestEventHandler callRenvitraDataConferenceDoOnEndRequestEvent)
        {
            this.AppDomainCygDataConferenceOnEndRequestEventHandler = callRenvitraDataConferenceDoOnEndRequestEvent;
        }
        /// <summary>
        /// This data-conference error member is separate from the CygLcsCollabo error member, so
        /// each area needs its own error handler.
        /// </summary>
        void IRemoteAppDomainClass.SetAppDomainCygDataConferenceDoOnErrorInfoEvent(AppDomainCygDataConferenceOnErrorInfoEventHandler callRenvitraDataConferenceDoOnErrorInfoEvent)
        {
            this.AppDomainCygDataConferenceOnErrorInfoEventHandler = callRenvitraDataConferenceDoOnErrorInfoEvent;
        }


        /// <summary>
        /// These are field-like events. Outside code can only add or remove handlers with += and
        /// -=, and only code inside this class can raise them or read the delegate. Until something
        /// subscribes, the compiler-generated backing delegate is null.
        /// </summary>
        public event AppDomainTellaViaBasicOnLoginCompleteBySoftPhoneEventHandler CoreTellaViaBasicOnLoginCompleteBySoftPhone;
        /// <summary>
        /// Soft-phone and Cti logins each have their own complete event and their own error event,
        /// so a subscriber that wants both paths must attach to all four.
        /// </summary>
        public event AppDomainTellaViaBasicOnLoginCompleteByCtiEventHandler CoreTellaViaBasicOnLoginCompleteByCti;
        public event AppDomainTellaViaBasicOnLoginErrorBySoftphoneEventHandler CoreTellaViaBasicOnLoginErrorBySoftphone;
        public event AppDomainTellaViaBasicOnLoginErrorByCtiEventHandler CoreTellaViaBasicOnLoginErrorByCti;
        /// <summary>
        /// The login-override event is separate from both the complete and the error events above.
        /// </summary>
        public event AppDomainTellaViaBasicOnLoginOverrideEventHandler CoreTellaViaBasicOnLoginOverride;
        /// <summary>
        /// From here through the Disconnected and SpecialInfo lines there is one event for each
        /// call state, fifteen in all. A subscriber that follows every state change must attach to
        /// each one, since there is no single call-state event.
        /// </summary>
        public event AppDomainTellaViaBasicOnCallStateIdleEventHandler CoreTellaViaBasicOnCallStateIdle;
        public event AppDomainTellaViaBasicOnCallStateDialToneEventHandler CoreTellaViaBasicOnCallStateDialTone;
        public event AppDomainTellaViaBasicOnCallStateDialingEventHandler CoreTellaViaBasicOnCallStateDialing;
        public event AppDomainTellaViaBasicOnCallStateRingBackEventHandler CoreTellaViaBasicOnCallStateRingBack;
        public event AppDomainTellaViaBasicOnCallStateBusyEventHandler CoreTellaViaBasicOnCallStateBusy;
        public event AppDomainTellaViaBasicOnCallStateConnectedEventHandler CoreTellaViaBasicOnCallStateConnected;
        public event AppDomainTellaViaBasicOnCallStateProceedingEventHandler CoreTellaViaBasicOnCallStateProceeding;
        public event AppDomainTellaViaBasicOnCallStateOnHoldEventHandler CoreTellaViaBasicOnCallStateOnHold;
        /// <summary>
        /// OnHoldPendingTransfer, OnHold and OnHoldPendConf are separate events, so the different
        /// hold states reach different subscribers.
        /// </summary>
        public event AppDomainTellaViaBasicOnCallStateOnHoldPendingTransferEventHandler CoreTellaViaBasicOnCallStateOnHoldPendingTransfer;
        public event AppDomainTellaViaBasicOnCallStateUnknownEventHandler CoreTellaViaBasicOnCallStateUnknown;
        public event AppDomainTellaViaBasicOnCallStateOfferingEventHandler CoreTellaViaBasicOnCallStateOffering;
        public event AppDomainTellaViaBasicOnCallStateConferencedEventHandler CoreTellaViaBasicOnCallStateConferenced;
        public event AppDomainTellaViaBasicOnCallStateOnHoldPendConfEventHandler CoreTellaViaBasicOnCallStateOnHoldPendConf;
        public event AppDomainTellaViaBasicOnCallStateDisconnectedEventHandler CoreTellaViaBasicOnCallStateDisconnected;
        public event AppDomainTellaViaBasicOnCallStateSpecialInfoEventHandler CoreTellaViaBasicOnCallStateSpecialInfo;
        /// <summary>
        /// The eight call-info events begin here, one for each kind of information: bearer mode,
        /// caller, called, redirecting and connected ids, origin, reason and trunk.
        /// </summary>
        public event AppDomainTellaViaBasicOnCallInfoStateBearerModeEventHandler CoreTellaViaBasicOnCallInfoStateBearerMode;
        public event AppDomainTellaViaBasicOnCallInfoStateCallerIdEventHandler CoreTellaViaBasicOnCallInfoStateCallerId;
        public event AppDomainTellaViaBasicOnCallInfoStateCalledIdEventHandler CoreTellaViaBasicOnCallInfoStateCalledId;
        public event AppDomainTellaViaBasicOnCallInfoStateRedirectingIdEventHandler CoreTellaViaBasicOnCallInfoStateRedirectingId;
        public event AppDomainTellaViaBasicOnCallInfoStateConnectedIdEventHandler CoreTellaViaBasicOnCallInfoStateConnectedId;
        public event AppDomainTellaViaBasicOnCallInfoStateOriginEventHandler CoreTellaViaBasicOnCallInfoStateOrigin;
        public event AppDomainTellaViaBasicOnCallInfoStateReasonEventHandler CoreTellaViaBasicOnCallInfoStateReason;
        public event AppDomainTellaViaBasicOnCallInfoStateTrunkEventHandler CoreTellaViaBasicOnCallInfoStateTrunk;
        /// <summary>
        /// The seven phone-display events begin here, covering display text, clearing, lamps, talk
        /// time, date-time and time format.
        /// </summary>
        public event AppDomainTellaViaBasicOnPhoneShowDisplayEventHandler CoreTellaViaBasicOnPhoneShowDisplay;
        public event AppDomainTellaViaBasicOnPhoneClearDisplayEventHandler CoreTellaViaBasicOnPhoneClearDisplay;
        public event AppDomainTellaViaBasicOnPhoneStatusKeyLampEventHandler CoreTellaViaBasicOnPhoneStatusKeyLamp;
        public event AppDomainTellaViaBasicOnPhoneStatusLampEventHandler CoreTellaViaBasicOnPhoneStatusLamp;
        public event AppDomainTellaViaBasicOnPhoneShowTalkTimeEventHandler CoreTellaViaBasicOnPhoneShowTalkTime;
        public event AppDomainTellaViaBasicOnPhoneDateTimeEventHandler CoreTellaViaBasicOnPhoneDateTime;
        public event AppDomainTellaViaBasicOnTimeFormatEventHandler CoreTellaViaBasicOnTimeFormat;
        /// <summary>
        /// Logout has its own event, separate from the login events above.
        /// </summary>
        public event AppDomainTellaViaBasicOnLogoutEventHandler CoreTellaViaBasicOnLogout;
        /// <summary>
        /// The seventeen result events begin here, one for each call operation. They are separate
        /// from the call-state events, so a subscriber that needs both the result of an operation
        /// and the state it leads to must attach to both.
        /// </summary>
        public event AppDomainTellaViaBasicOnMakeCallResultEventHandler CoreTellaViaBasicOnMakeCallResult;
        public event AppDomainTellaViaBasicOnDialResultEventHandler CoreTellaViaBasicOnDialResult;
        public event AppDomainTellaViaBasicOnHoldResultEventHandler CoreTellaViaBasicOnHoldResult;
        public event AppDomainTellaViaBasicOnAnswerResultEventHandler CoreTellaViaBasicOnAnswerResult;
        public event AppDomainTellaViaBasicOnPrepareAddToConferenceResultEventHandler CoreTellaViaBasicOnPrepareAddToConferenceResult;
        public event AppDomainTellaViaBasicOnSetupConferenceResultEventHandler CoreTellaViaBasicOnSetupConferenceResult;
        public event AppDomainTellaViaBasicOnForwardResultEventHandler CoreTellaViaBasicOnForwardResult;
        public event AppDomainTellaViaBasicOnParkResultEventHandler CoreTellaViaBasicOnParkResult;
        public event AppDomainTellaViaBasicOnUnparkResultEventHandler CoreTellaViaBasicOnUnparkResult;
        public event AppDomainTellaViaBasicOnPickupResultEventHandler CoreTellaViaBasicOnPickupResult;
        public event AppDomainTellaViaBasicOnDropResultEventHandler CoreTellaViaBasicOnDropResult;
        public event AppDomainTellaViaBasicOnUnholdResultEventHandler CoreTellaViaBasicOnUnholdResult;
        /// <summary>
        /// Setup-transfer and complete-transfer results arrive on separate events, and the
        /// blind-transfer result on a third.
        /// </summary>
        public event AppDomainTellaViaBasicOnSetupTransferResultEventHandler CoreTellaViaBasicOnSetupTransferResult;
        public event AppDomainTellaViaBasicOnCompleteTransferResultEventHandler CoreTellaViaBasicOnCompleteTransferResult;
        public event AppDomainTellaViaBasicOnBlindTransferResultEventHandler CoreTellaViaBasicOnBlindTransferResult;
        public event AppDomainTellaViaBasicOnRedirectResultEventHandler CoreTellaViaBasicOnRedirectResult;
        /// <summary>
        /// The swap-hold result is the last event in this class part. As with every event here,
        /// several handlers can be attached, which differs from the single-delegate setters above.
        /// </summary>
        public event AppDomainTellaViaBasicOnSwapHoldResultEventHandler CoreTellaViaBasicOnSwapHoldResult;
    } // class
} // namespace
