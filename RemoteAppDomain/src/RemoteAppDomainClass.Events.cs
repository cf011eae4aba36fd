/*
 * Declares RemoteAppDomainClass's public events for ACD, video, license, USB device, recording,
 * collaboration, presence and data-conference notifications, each typed by an AppDomain handler
 * delegate. Because the class derives from MarshalByRefObject, code in another application domain
 * reaches it through a proxy. A handler added from there must have a target that is
 * MarshalByRefObject or serializable for the callback to cross back. Each event is field-like, so
 * its backing delegate is null until a handler is added, and code raising one must test for null
 * first.
 */
using System;
using System.Runtime.Remoting;
using RemoteObject;

namespace RemoteAppDomain
{
	public partial class RemoteAppDomainClass : MarshalByRefObject, IRemoteAppDomainClass
	{
		#region RemoteObjeect IRemoteAppDomainClass メンバ

        #region TellaVia.ExtParts.Acd
        /// <summary>
        /// Both ACD events use TellaViaExp handler types rather than the AppDomainTellaViaBasic
        /// signatures.
        /// </summary>
        public event AppDomainTellaViaExpAcdOnResultEventHandler CoreTellaViaExpAcdOnResult;
        public event AppDomainTellaViaExpAcdOnAcdEmergencyOfferingEventHandler CoreTellaViaExpAcdOnAcdEmergencyOffering;
        #endregion
        #region CygVideoActiveXLib
        /// <summary>
        /// The video events form their own set, including a separate license activate and
        /// deactivate pair.
        /// </summary>
        public event AppDomainCygVideoOnEndVideoSessionEventHandler CoreCygVideoOnEndVideoSession;
        public event AppDomainCygVideoOnStartVideoSessionRequestEventHandler CoreCygVideoOnStartVideoSessionRequest;
        public event AppDomainCygVideoOnStartVideoSessionAnswerEventHandler CoreCygVideoOnStartVideoSessionAnswer;
        public event AppDomainCygVideoOnErrorVideoEventHandler CoreCygVideoOnErrorVideo;
        public event AppDomainCygVideoOnLicenseActivateEventEventHandler CoreCygVideoOnLicenseActivateEvent;
        public event AppDomainCygVideoOnLicenseDeActivateEventEventHandler CoreCygVideoOnLicenseDeActivateEvent;
        public event AppDomainCygVideoOnUpdateIndirectVideoMemberListEventHandler CoreCygVideoOnUpdateIndirectVideoMemberList;
        #endregion
        #region CygLicenseActiveXLib
        /// <summary>
        /// These are the license library's own events. Subscribing here does not deliver the
        /// separate license activate and deactivate events of the video, recording, collaboration
        /// and data-conference groups.
        /// </summary>
        public event AppDomainCygLicenseOnLicenseInfoEventEventHandler CoreCygLicenseOnLicenseInfoEvent;
        public event AppDomainCygLicenseOnLicenseActivateEventEventHandler CoreCygLicenseOnLicenseActivateEvent;
        public event AppDomainCygLicenseOnLicenseDeActivateEventEventHandler CoreCygLicenseOnLicenseDeActivateEvent;
        /// <summary>
        /// Forced deactivation has no arguments, so a subscriber can react only to the fact that it
        /// happened.
        /// </summary>
        public event AppDomainCygLicenseOnLicenseForcedDeActivateEventEventHandler CoreCygLicenseOnLicenseForcedDeActivateEvent;
        #endregion
        #region CygUsbDevCtrlActiveXLib
        /// <summary>
        /// The USB device group exposes a single event.
        /// </summary>
        public event AppDomainCygUsbDevCtrlOnDeviceEventEventHandler CoreCygUsbDevCtrlOnDeviceEvent;
        #endregion
        #region CygRecordActiveXLib
        /// <summary>
        /// Arguments passed across a domain boundary are marshaled by remoting. The int and string
        /// values here cross as copies, so a handler cannot change the raiser's values through
        /// them.
        /// </summary>
        public event AppDomainCygRecordOnFileMakedEventEventHandler CoreCygRecordOnFileMakedEvent;
        public event AppDomainCygRecordOnMessageEventEventHandler CoreCygRecordOnMessageEvent;
        public event AppDomainCygRecordOnLicenseActivateEventEventHandler CoreCygRecordOnLicenseActivateEvent;
        public event AppDomainCygRecordOnLicenseDeActivateEventEventHandler CoreCygRecordOnLicenseDeActivateEvent;
        #endregion
        #region CygLcsCollaboActiveXLib
        /// <summary>
        /// Collaboration events follow the delegate set one to one. Each handler receives exactly
        /// the arguments its delegate declares.
        /// </summary>
        public event AppDomainCygLcsCollaboOnSelectOfficeSmartTagInfoEventHandler CoreCygLcsCollaboOnSelectOfficeSmartTagInfo;
        public event AppDomainCygLcsCollaboOnLcsSigninStatusChangeEventHandler CoreCygLcsCollaboOnLcsSigninStatusChange;
        public event AppDomainCygLcsCollaboOnUpdateLcsPresenceEventHandler CoreCygLcsCollaboOnUpdateLcsPresence;
        public event AppDomainCygLcsCollaboOnDeleteLcsPresenceBuddyEventHandler CoreCygLcsCollaboOnDeleteLcsPresenceBuddy;
        public event AppDomainCygLcsCollaboOnLcsPresenceWatcherOfferEventHandler CoreCygLcsCollaboOnLcsPresenceWatcherOffer;
        public event AppDomainCygLcsCollaboOnUpdateLcsPresenceWatcherEventHandler CoreCygLcsCollaboOnUpdateLcsPresenceWatcher;
        public event AppDomainCygLcsCollaboOnDeleteLcsPresenceWatcherEventHandler CoreCygLcsCollaboOnDeleteLcsPresenceWatcher;
        public event AppDomainCygLcsCollaboOnUpdateSessionConnectStatusChangeEventHandler CoreCygLcsCollaboOnUpdateSessionConnectStatusChange;
        public event AppDomainCygLcsCollaboOnInviteForAppShareOrWhiteBoardEventHandler CoreCygLcsCollaboOnInviteForAppShareOrWhiteBoard;
        public event AppDomainCygLcsCollaboOnErrorInfoEventHandler CoreCygLcsCollaboOnErrorInfo;
        public event AppDomainCygLcsCollaboOnReceiveMessageEventHandler CoreCygLcsCollaboOnReceiveMessage;
        public event AppDomainCygLcsCollaboOnUpdateMemberEventHandler CoreCygLcsCollaboOnUpdateMember;
        public event AppDomainCygLcsCollaboOnLicenseActivateEventEventHandler CoreCygLcsCollaboOnLicenseActivateEvent;
        public event AppDomainCygLcsCollaboOnLicenseDeActivateEventEventHandler CoreCygLcsCollaboOnLicenseDeActivateEvent;
        #endregion
        #region CygPresenceActiveXLib
        /// <summary>
        /// SubstatusInformation passes an object-typed list. If a subscriber lives in another
        /// domain, that list must be serializable or MarshalByRefObject, or remoting fails when the
        /// event is raised.
        /// </summary>
        public event AppDomainCygPresenceOnPresenceInformationEventEventHandler CoreCygPresenceOnPresenceInformationEvent;
        public event AppDomainCygPresenceOnSubstatusInformationEventEventHandler CoreCygPresenceOnSubstatusInformationEvent;
        public event AppDomainCygPresenceOnPresenceUpDateResponceEventEventHandler CoreCygPresenceOnPresenceUpDateResponceEvent;
        public event AppDomainCygPresenceOnPresenceResponceEventEventHandler CoreCygPresenceOnPresenceResponceEvent;
        #endregion
        #region CygDataConferenceActiveXLib
        /// <summary>
        /// Data-conference events cover license state, invitations, replies, membership and errors.
        /// Start, reply-to-invite and error events carry int codes whose values are not interpreted
        /// here.
        /// </summary>
        public event AppDomainCygDataConferenceOnLicenseActivateEventHandler CoreCygDataConferenceOnLicenseActivate;
        public event AppDomainCygDataConferenceOnLicenseDeActivateEventHandler CoreCygDataConferenceOnLicenseDeActivate;
        public event AppDomainCygDataConferenceOnStartEventHandler CoreCygDataConferenceOnStart;
        public event AppDomainCygDataConferenceOnInviteEventHandler CoreCygDataConferenceOnInvite;
        public event AppDomainCygDataConferenceOnInviteCancelEventHandler CoreCygDataConferenceOnInviteCancel;
        public event AppDomainCygDataConferenceOnReplyEventHandler CoreCygDataConferenceOnReply;
        public event AppDomainCygDataConferenceOnReplyToInviteEventHandler CoreCygDataConferenceOnReplyToInvite;
        public event AppDomainCygDataConferenceOnAddMemberEventHandler CoreCygDataConferenceOnAddMember;
        public event AppDomainCygDataConferenceOnEndEventHandler CoreCygDataConferenceOnEnd;
        public event AppDomainCygDataConferenceOnLeaveEventHandler CoreCygDataConferenceOnLeave;
        /// <summary>
        /// The member list's five object arguments face the same cross-domain rule: each must be
        /// serializable or MarshalByRefObject when a handler sits in another domain.
        /// </summary>
        public event AppDomainCygDataConferenceOnMemberListEventHandler CoreCygDataConferenceOnMemberList;
        public event AppDomainCygDataConferenceOnEndRequestEventHandler CoreCygDataConferenceOnEndRequest;
        public event AppDomainCygDataConferenceOnErrorInfoEventHandler CoreCygDataConferenceOnErrorInfo;
        #endregion

		#endregion
	}
}
