/*
 * Lets a caller in another application domain hand this object the callbacks it will use later,
 * with one setter per notification. Each setter is an explicit implementation of
 * IRemoteAppDomainClass and does a single assignment of its delegate argument to a member of this
 * class, so nothing here raises, checks or copies anything. The setters are grouped by prefix
 * (TellaViaBasic, TellaViaExpand, TellaViaExpSystemVm, TellaViaExpAcd, CygVideo, CygLicense,
 * CygUsbDevCtrl, CygRecord, CygLcsCollabo), and each writes only its own member. The stored
 * delegates are the state shared between these setters and whatever code in the class invokes
 * them. No setter depends on another having been called first.
 */
namespace RemoteAppDomain
{
	using System;
	using System.Windows.Forms;

	public partial class RemoteAppDomainClass : MarshalByRefObject , IRemoteAppDomainClass
	{
		 /// <summary>
		 /// Being an explicit interface implementation, this can only be called through an
		 /// IRemoteAppDomainClass reference, such as a remoting proxy held in another application
		 /// domain, since the class derives from MarshalByRefObject. Code inside the class would
		 /// need to cast to the interface to call it.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnSwapHoldResultEvent(AppDomainTellaViaBasicOnSwapHoldResultEventHandler callTellaViaBasicDoOnSwapHoldResultEvent)
		{
			// This is plain assignment, not +=, so a second call replaces the delegate from the
			// first instead of adding to an invocation list. For example, calling this setter with
			// A and then with B leaves only B stored. A null argument is not rejected; it is
			// stored as given, which drops any earlier delegate.
			AppDomainTellaViaBasicOnSwapHoldResultEventHandler = callTellaViaBasicDoOnSwapHoldResultEvent;
		}

		 /// <summary>
		 /// The add-to-conference result has its own member, so replacing one TellaViaBasic result
		 /// callback never touches another.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnAddToConferenceResultEvent(AppDomainTellaViaBasicOnAddToConferenceResultEventHandler callTellaViaBasicDoOnAddToConferenceResultEvent)
		{
			AppDomainTellaViaBasicOnAddToConferenceResultEventHandler = callTellaViaBasicDoOnAddToConferenceResultEvent;
		}

		 /// <summary>
		 /// The parameter type is specific to the secure-call result, so the compiler rejects a
		 /// delegate of another setter's type here. Each setter's parameter type matches its target
		 /// member exactly.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnSecureCallResultEvent(AppDomainTellaViaBasicOnSecureCallResultEventHandler callTellaViaBasicDoOnSecureCallResultEvent)
		{
			AppDomainTellaViaBasicOnSecureCallResultEventHandler = callTellaViaBasicDoOnSecureCallResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCompleteCallResultEvent(AppDomainTellaViaBasicOnCompleteCallResultEventHandler callTellaViaBasicDoOnCompleteCallResultEvent)
		{
			AppDomainTellaViaBasicOnCompleteCallResultEventHandler = callTellaViaBasicDoOnCompleteCallResultEvent;
		}

		 /// <summary>
		 /// Complete and uncomplete call results are separate delegate types and separate members.
		 /// A host that wants both outcomes has to call both setters, because setting one leaves
		 /// the other at its previous value.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnUncompleteCallResultEvent(AppDomainTellaViaBasicOnUncompleteCallResultEventHandler callTellaViaBasicDoOnUncompleteCallResultEvent)
		{
			AppDomainTellaViaBasicOnUncompleteCallResultEventHandler = callTellaViaBasicDoOnUncompleteCallResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnBreakInResultEvent(AppDomainTellaViaBasicOnBreakInResultEventHandler callTellaViaBasicDoOnBreakInResultEvent)
		{
			AppDomainTellaViaBasicOnBreakInResultEventHandler = callTellaViaBasicDoOnBreakInResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallInfoStateRedirectionIdEvent(AppDomainTellaViaBasicOnCallInfoStateRedirectionIdEventHandler callTellaViaBasicDoOnCallInfoStateRedirectionIdEvent)
		{
			AppDomainTellaViaBasicOnCallInfoStateRedirectionIdEventHandler = callTellaViaBasicDoOnCallInfoStateRedirectionIdEvent;
		}

		 /// <summary>
		 /// The status-key icon and status-key display notifications use two separate slots, so a
		 /// handler stored for the icon one is not stored for the display one.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPhoneStatusKeyIconEvent(AppDomainTellaViaBasicOnPhoneStatusKeyIconEventHandler callTellaViaBasicDoOnPhoneStatusKeyIconEvent)
		{
			AppDomainTellaViaBasicOnPhoneStatusKeyIconEventHandler = callTellaViaBasicDoOnPhoneStatusKeyIconEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPhoneStatusKeyDisplayEvent(AppDomainTellaViaBasicOnPhoneStatusKeyDisplayEventHandler callTellaViaBasicDoOnPhoneStatusKeyDisplayEvent)
		{
			AppDomainTellaViaBasicOnPhoneStatusKeyDisplayEventHandler = callTellaViaBasicDoOnPhoneStatusKeyDisplayEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnDisplayPageDesilessEvent(AppDomainTellaViaBasicOnDisplayPageDesilessEventHandler callTellaViaBasicDoOnDisplayPageDesilessEvent)
		{
			AppDomainTellaViaBasicOnDisplayPageDesilessEventHandler = callTellaViaBasicDoOnDisplayPageDesilessEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnForwardInfoEvent(AppDomainTellaViaBasicOnForwardInfoEventHandler callTellaViaBasicDoOnForwardInfoEvent)
		{
			AppDomainTellaViaBasicOnForwardInfoEventHandler = callTellaViaBasicDoOnForwardInfoEvent;
		}

		 /// <summary>
		 /// This is the last TellaViaBasic setter. Like the rest, it returns nothing and gives the
		 /// caller no sign of whether a delegate was already stored.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnIncomingCallEvent(AppDomainTellaViaBasicOnIncomingCallEventHandler callTellaViaBasicDoOnIncomingCallEvent)
		{
			AppDomainTellaViaBasicOnIncomingCallEventHandler = callTellaViaBasicDoOnIncomingCallEvent;
		}

		 /// <summary>
		 /// The TellaViaExpand setters store into their own fields. Nothing set in the TellaViaBasic
		 /// group above carries over here, even where the event names look alike.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateDisplayEvent(AppDomainTellaViaExpandOnPhoneStateDisplayEventHandler callTellaViaExpandDoOnPhoneStateDisplayEvent)
		{
			// Replacing this handler only changes what later invocations reach. The setter calls
			// neither the old delegate nor the new one.
			AppDomainTellaViaExpandOnPhoneStateDisplayEventHandler = callTellaViaExpandDoOnPhoneStateDisplayEvent;
		}

		 /// <summary>
		 /// Connected and disconnected state changes go to two different members, so a host that
		 /// registers only one of them leaves the other member unchanged.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateConnectedEvent(AppDomainTellaViaExpandOnPhoneStateConnectedEventHandler callTellaViaExpandDoOnPhoneStateConnectedEvent)
		{
			AppDomainTellaViaExpandOnPhoneStateConnectedEventHandler = callTellaViaExpandDoOnPhoneStateConnectedEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateDisConnectedEvent(AppDomainTellaViaExpandOnPhoneStateDisConnectedEventHandler callTellaViaExpandDoOnPhoneStateDisConnectedEvent)
		{
			AppDomainTellaViaExpandOnPhoneStateDisConnectedEventHandler = callTellaViaExpandDoOnPhoneStateDisConnectedEvent;
		}

		 /// <summary>
		 /// Button info and button state are separate members, so a handler set for one is not
		 /// stored for the other.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneButtonInfoEvent(AppDomainTellaViaExpandOnPhoneButtonInfoEventHandler callTellaViaExpandDoOnPhoneButtonInfoEvent)
		{
			AppDomainTellaViaExpandOnPhoneButtonInfoEventHandler = callTellaViaExpandDoOnPhoneButtonInfoEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneButtonStateEvent(AppDomainTellaViaExpandOnPhoneButtonStateEventHandler callTellaViaExpandDoOnPhoneButtonStateEvent)
		{
			AppDomainTellaViaExpandOnPhoneButtonStateEventHandler = callTellaViaExpandDoOnPhoneButtonStateEvent;
		}

		 /// <summary>
		 /// Hook-switch and volume notifications are split per device (handset, headset, speaker),
		 /// giving six independent slots across this run of setters. Registering the handset pair
		 /// does not cover the headset or speaker ones.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateHandsetHookSwitchEvent(AppDomainTellaViaExpandOnPhoneStateHandsetHookSwitchEventHandler callTellaViaExpandDoOnPhoneStateHandsetHookSwitchEvent)
		{
			AppDomainTellaViaExpandOnPhoneStateHandsetHookSwitchEventHandler = callTellaViaExpandDoOnPhoneStateHandsetHookSwitchEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateHandsetVolumeEvent(AppDomainTellaViaExpandOnPhoneStateHandsetVolumeEventHandler callTellaViaExpandDoOnPhoneStateHandsetVolumeEvent)
		{
			AppDomainTellaViaExpandOnPhoneStateHandsetVolumeEventHandler = callTellaViaExpandDoOnPhoneStateHandsetVolumeEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateHeadsetHookSwitchEvent(AppDomainTellaViaExpandOnPhoneStateHeadsetHookSwitchEventHandler callTellaViaExpandDoOnPhoneStateHeadsetHookSwitchEvent)
		{
			AppDomainTellaViaExpandOnPhoneStateHeadsetHookSwitchEventHandler = callTellaViaExpandDoOnPhoneStateHeadsetHookSwitchEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateHeadsetVolumeEvent(AppDomainTellaViaExpandOnPhoneStateHeadsetVolumeEventHandler callTellaViaExpandDoOnPhoneStateHeadsetVolumeEvent)
		{
			AppDomainTellaViaExpandOnPhoneStateHeadsetVolumeEventHandler = callTellaViaExpandDoOnPhoneStateHeadsetVolumeEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateSpeakerHookSwitchEvent(AppDomainTellaViaExpandOnPhoneStateSpeakerHookSwitchEventHandler callTellaViaExpandDoOnPhoneStateSpeakerHookSwitchEvent)
		{
			AppDomainTellaViaExpandOnPhoneStateSpeakerHookSwitchEventHandler = callTellaViaExpandDoOnPhoneStateSpeakerHookSwitchEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateSpeakerVolumeEvent(AppDomainTellaViaExpandOnPhoneStateSpeakerVolumeEventHandler callTellaViaExpandDoOnPhoneStateSpeakerVolumeEvent)
		{
			AppDomainTellaViaExpandOnPhoneStateSpeakerVolumeEventHandler = callTellaViaExpandDoOnPhoneStateSpeakerVolumeEvent;
		}

		 /// <summary>
		 /// The lamp and ring state setters store notification handlers. PhoneSetLampResult and
		 /// PhoneSetRingResult further down have separate members, and registering one kind does
		 /// not register the other.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateLampEvent(AppDomainTellaViaExpandOnPhoneStateLampEventHandler callTellaViaExpandDoOnPhoneStateLampEvent)
		{
			AppDomainTellaViaExpandOnPhoneStateLampEventHandler = callTellaViaExpandDoOnPhoneStateLampEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateRingEvent(AppDomainTellaViaExpandOnPhoneStateRingEventHandler callTellaViaExpandDoOnPhoneStateRingEvent)
		{
			AppDomainTellaViaExpandOnPhoneStateRingEventHandler = callTellaViaExpandDoOnPhoneStateRingEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnFtpEventEvent(AppDomainTellaViaExpandOnFtpEventEventHandler callTellaViaExpandDoOnFtpEventEvent)
		{
			AppDomainTellaViaExpandOnFtpEventEventHandler = callTellaViaExpandDoOnFtpEventEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnCallingPartyListEvent(AppDomainTellaViaExpandOnCallingPartyListEventHandler callTellaViaExpandDoOnCallingPartyListEvent)
		{
			AppDomainTellaViaExpandOnCallingPartyListEventHandler = callTellaViaExpandDoOnCallingPartyListEvent;
		}

		 /// <summary>
		 /// The term-info list handler and the single term-info handler below are stored apart. A
		 /// host that handles both shapes must pass a delegate to each setter.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnTermInfoListEvent(AppDomainTellaViaExpandOnTermInfoListEventHandler callTellaViaExpandDoOnTermInfoListEvent)
		{
			AppDomainTellaViaExpandOnTermInfoListEventHandler = callTellaViaExpandDoOnTermInfoListEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnTermInfoEvent(AppDomainTellaViaExpandOnTermInfoEventHandler callTellaViaExpandDoOnTermInfoEvent)
		{
			AppDomainTellaViaExpandOnTermInfoEventHandler = callTellaViaExpandDoOnTermInfoEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnMessageWaitingEvent(AppDomainTellaViaExpandOnMessageWaitingEventHandler callTellaViaExpandDoOnMessageWaitingEvent)
		{
			AppDomainTellaViaExpandOnMessageWaitingEventHandler = callTellaViaExpandDoOnMessageWaitingEvent;
		}

		 /// <summary>
		 /// From here through the lamp-control setter, each result setter stores into a separate
		 /// member per request kind: button control, set display, set button info, hook switch,
		 /// lamp, ring, volume, status messages, display control and lamp control.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneButtonControlResultEvent(AppDomainTellaViaExpandOnPhoneButtonControlResultEventHandler callTellaViaExpandDoOnPhoneButtonControlResultEvent)
		{
			AppDomainTellaViaExpandOnPhoneButtonControlResultEventHandler = callTellaViaExpandDoOnPhoneButtonControlResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneSetDisplayResultEvent(AppDomainTellaViaExpandOnPhoneSetDisplayResultEventHandler callTellaViaExpandDoOnPhoneSetDisplayResultEvent)
		{
			AppDomainTellaViaExpandOnPhoneSetDisplayResultEventHandler = callTellaViaExpandDoOnPhoneSetDisplayResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneSetButtonInfoResultEvent(AppDomainTellaViaExpandOnPhoneSetButtonInfoResultEventHandler callTellaViaExpandDoOnPhoneSetButtonInfoResultEvent)
		{
			AppDomainTellaViaExpandOnPhoneSetButtonInfoResultEventHandler = callTellaViaExpandDoOnPhoneSetButtonInfoResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneSetHookSwitchResultEvent(AppDomainTellaViaExpandOnPhoneSetHookSwitchResultEventHandler callTellaViaExpandDoOnPhoneSetHookSwitchResultEvent)
		{
			AppDomainTellaViaExpandOnPhoneSetHookSwitchResultEventHandler = callTellaViaExpandDoOnPhoneSetHookSwitchResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneSetLampResultEvent(AppDomainTellaViaExpandOnPhoneSetLampResultEventHandler callTellaViaExpandDoOnPhoneSetLampResultEvent)
		{
			AppDomainTellaViaExpandOnPhoneSetLampResultEventHandler = callTellaViaExpandDoOnPhoneSetLampResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneSetRingResultEvent(AppDomainTellaViaExpandOnPhoneSetRingResultEventHandler callTellaViaExpandDoOnPhoneSetRingResultEvent)
		{
			AppDomainTellaViaExpandOnPhoneSetRingResultEventHandler = callTellaViaExpandDoOnPhoneSetRingResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneSetVolumeResultEvent(AppDomainTellaViaExpandOnPhoneSetVolumeResultEventHandler callTellaViaExpandDoOnPhoneSetVolumeResultEvent)
		{
			AppDomainTellaViaExpandOnPhoneSetVolumeResultEventHandler = callTellaViaExpandDoOnPhoneSetVolumeResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneSetStatusMessagesResultEvent(AppDomainTellaViaExpandOnPhoneSetStatusMessagesResultEventHandler callTellaViaExpandDoOnPhoneSetStatusMessagesResultEvent)
		{
			AppDomainTellaViaExpandOnPhoneSetStatusMessagesResultEventHandler = callTellaViaExpandDoOnPhoneSetStatusMessagesResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneDisplayControlResultEvent(AppDomainTellaViaExpandOnPhoneDisplayControlResultEventHandler callTellaViaExpandDoOnPhoneDisplayControlResultEvent)
		{
			AppDomainTellaViaExpandOnPhoneDisplayControlResultEventHandler = callTellaViaExpandDoOnPhoneDisplayControlResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneLampControlResultEvent(AppDomainTellaViaExpandOnPhoneLampControlResultEventHandler callTellaViaExpandDoOnPhoneLampControlResultEvent)
		{
			AppDomainTellaViaExpandOnPhoneLampControlResultEventHandler = callTellaViaExpandDoOnPhoneLampControlResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnRtpEncryptionStatusEvent(AppDomainTellaViaExpandOnRtpEncryptionStatusEventHandler callTellaViaExpandDoOnRtpEncryptionStatusEvent)
		{
			AppDomainTellaViaExpandOnRtpEncryptionStatusEventHandler = callTellaViaExpandDoOnRtpEncryptionStatusEvent;
		}

		 /// <summary>
		 /// The reset-terminal result has its own slot and shares nothing with the other result
		 /// setters above, so overwriting it affects only that one member.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnResetTerminalResultEvent(AppDomainTellaViaExpandOnResetTerminalResultEventHandler callTellaViaExpandDoOnResetTerminalResultEvent)
		{
			AppDomainTellaViaExpandOnResetTerminalResultEventHandler = callTellaViaExpandDoOnResetTerminalResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnSystemDateTimeEvent(AppDomainTellaViaExpandOnSystemDateTimeEventHandler callTellaViaExpandDoOnSystemDateTimeEvent)
		{
			AppDomainTellaViaExpandOnSystemDateTimeEventHandler = callTellaViaExpandDoOnSystemDateTimeEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnShortcutIconUpdateEvent(AppDomainTellaViaExpandOnShortcutIconUpdateEventHandler callTellaViaExpandDoOnShortcutIconUpdateEvent)
		{
			AppDomainTellaViaExpandOnShortcutIconUpdateEventHandler = callTellaViaExpandDoOnShortcutIconUpdateEvent;
		}

		 /// <summary>
		 /// This is the last TellaViaExpand setter. The offhook-request handler is kept apart from
		 /// the handset, headset and speaker hook-switch handlers set above.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateOffhookRequestEvent(AppDomainTellaViaExpandOnPhoneStateOffhookRequestEventHandler callTellaViaExpandDoOnPhoneStateOffhookRequestEvent)
		{
			AppDomainTellaViaExpandOnPhoneStateOffhookRequestEventHandler = callTellaViaExpandDoOnPhoneStateOffhookRequestEvent;
		}

		 /// <summary>
		 /// The TellaViaExpSystemVm setters keep one slot per voicemail notification. Each replaces
		 /// only its own field, so the order in which the host calls them does not matter.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnFinishPlayingVmMessageEvent(AppDomainTellaViaExpSystemVmOnFinishPlayingVmMessageEventHandler callTellaViaExpSystemVmDoOnFinishPlayingVmMessageEvent)
		{
			// This group has its own OnResult slot. It is a different member with a different
			// delegate type from the TellaViaExpAcd OnResult slot further down.
			AppDomainTellaViaExpSystemVmOnFinishPlayingVmMessageEventHandler = callTellaViaExpSystemVmDoOnFinishPlayingVmMessageEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnFinishRecordingVmEvent(AppDomainTellaViaExpSystemVmOnFinishRecordingVmEventHandler callTellaViaExpSystemVmDoOnFinishRecordingVmEvent)
		{
			AppDomainTellaViaExpSystemVmOnFinishRecordingVmEventHandler = callTellaViaExpSystemVmDoOnFinishRecordingVmEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnVmMessageInfoEvent(AppDomainTellaViaExpSystemVmOnVmMessageInfoEventHandler callTellaViaExpSystemVmDoOnVmMessageInfoEvent)
		{
			AppDomainTellaViaExpSystemVmOnVmMessageInfoEventHandler = callTellaViaExpSystemVmDoOnVmMessageInfoEvent;
		}

		 /// <summary>
		 /// Box info and message info are separate slots from the box-count and message-count slots
		 /// below. Setting the info handlers leaves the count handlers as they were.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnVmBoxInfoEvent(AppDomainTellaViaExpSystemVmOnVmBoxInfoEventHandler callTellaViaExpSystemVmDoOnVmBoxInfoEvent)
		{
			AppDomainTellaViaExpSystemVmOnVmBoxInfoEventHandler = callTellaViaExpSystemVmDoOnVmBoxInfoEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnResultEvent(AppDomainTellaViaExpSystemVmOnResultEventHandler callTellaViaExpSystemVmDoOnResultEvent)
		{
			AppDomainTellaViaExpSystemVmOnResultEventHandler = callTellaViaExpSystemVmDoOnResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnVmHazardEvent(AppDomainTellaViaExpSystemVmOnVmHazardEventHandler callTellaViaExpSystemVmDoOnVmHazardEvent)
		{
			AppDomainTellaViaExpSystemVmOnVmHazardEventHandler = callTellaViaExpSystemVmDoOnVmHazardEvent;
		}

		 /// <summary>
		 /// Box counts and message counts are kept in two members, so a host that wants both totals
		 /// registers both.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnVmBoxCountsEvent(AppDomainTellaViaExpSystemVmOnVmBoxCountsEventHandler callTellaViaExpSystemVmDoOnVmBoxCountsEvent)
		{
			AppDomainTellaViaExpSystemVmOnVmBoxCountsEventHandler = callTellaViaExpSystemVmDoOnVmBoxCountsEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnVmMessageCountsEvent(AppDomainTellaViaExpSystemVmOnVmMessageCountsEventHandler callTellaViaExpSystemVmDoOnVmMessageCountsEvent)
		{
			AppDomainTellaViaExpSystemVmOnVmMessageCountsEventHandler = callTellaViaExpSystemVmDoOnVmMessageCountsEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnDeleteVmMessageEvent(AppDomainTellaViaExpSystemVmOnDeleteVmMessageEventHandler callTellaViaExpSystemVmDoOnDeleteVmMessageEvent)
		{
			AppDomainTellaViaExpSystemVmOnDeleteVmMessageEventHandler = callTellaViaExpSystemVmDoOnDeleteVmMessageEvent;
		}

		 /// <summary>
		 /// The All variants for delete, save and new messages are separate setters with their own
		 /// delegate types. A host must register both the single-message handler and the
		 /// all-messages handler to have both stored.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnDeleteVmMessageAllEvent(AppDomainTellaViaExpSystemVmOnDeleteVmMessageAllEventHandler callTellaViaExpSystemVmDoOnDeleteVmMessageAllEvent)
		{
			AppDomainTellaViaExpSystemVmOnDeleteVmMessageAllEventHandler = callTellaViaExpSystemVmDoOnDeleteVmMessageAllEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnSaveVmMessageEvent(AppDomainTellaViaExpSystemVmOnSaveVmMessageEventHandler callTellaViaExpSystemVmDoOnSaveVmMessageEvent)
		{
			AppDomainTellaViaExpSystemVmOnSaveVmMessageEventHandler = callTellaViaExpSystemVmDoOnSaveVmMessageEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnSaveVmMessageAllEvent(AppDomainTellaViaExpSystemVmOnSaveVmMessageAllEventHandler callTellaViaExpSystemVmDoOnSaveVmMessageAllEvent)
		{
			AppDomainTellaViaExpSystemVmOnSaveVmMessageAllEventHandler = callTellaViaExpSystemVmDoOnSaveVmMessageAllEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnNewVmMessageEvent(AppDomainTellaViaExpSystemVmOnNewVmMessageEventHandler callTellaViaExpSystemVmDoOnNewVmMessageEvent)
		{
			AppDomainTellaViaExpSystemVmOnNewVmMessageEventHandler = callTellaViaExpSystemVmDoOnNewVmMessageEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnNewVmMessageAllEvent(AppDomainTellaViaExpSystemVmOnNewVmMessageAllEventHandler callTellaViaExpSystemVmDoOnNewVmMessageAllEvent)
		{
			AppDomainTellaViaExpSystemVmOnNewVmMessageAllEventHandler = callTellaViaExpSystemVmDoOnNewVmMessageAllEvent;
		}

		 /// <summary>
		 /// The box status-change handler is separate from the box-info and box-count handlers, so
		 /// each of these three needs its own call.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnVmBoxStatusChangeEvent(AppDomainTellaViaExpSystemVmOnVmBoxStatusChangeEventHandler callTellaViaExpSystemVmDoOnVmBoxStatusChangeEvent)
		{
			AppDomainTellaViaExpSystemVmOnVmBoxStatusChangeEventHandler = callTellaViaExpSystemVmDoOnVmBoxStatusChangeEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnSetActiveGreetingVmEvent(AppDomainTellaViaExpSystemVmOnSetActiveGreetingVmEventHandler callTellaViaExpSystemVmDoOnSetActiveGreetingVmEvent)
		{
			AppDomainTellaViaExpSystemVmOnSetActiveGreetingVmEventHandler = callTellaViaExpSystemVmDoOnSetActiveGreetingVmEvent;
		}

		 /// <summary>
		 /// The TellaViaExpAcd setters give each agent state its own member: logged off, busy ACD,
		 /// ready, not ready, unknown and working after call. There are also a result member and an
		 /// emergency-offering member. Only the delegate is stored; no agent state value is kept
		 /// here.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpAcdDoOnAgentStateLoggedOffEvent(AppDomainTellaViaExpAcdOnAgentStateLoggedOffEventHandler callTellaViaExpAcdDoOnAgentStateLoggedOffEvent)
		{
			AppDomainTellaViaExpAcdOnAgentStateLoggedOffEventHandler = callTellaViaExpAcdDoOnAgentStateLoggedOffEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpAcdDoOnAgentStateBusyAcdEvent(AppDomainTellaViaExpAcdOnAgentStateBusyAcdEventHandler callTellaViaExpAcdDoOnAgentStateBusyAcdEvent)
		{
			AppDomainTellaViaExpAcdOnAgentStateBusyAcdEventHandler = callTellaViaExpAcdDoOnAgentStateBusyAcdEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpAcdDoOnAgentStateReadyEvent(AppDomainTellaViaExpAcdOnAgentStateReadyEventHandler callTellaViaExpAcdDoOnAgentStateReadyEvent)
		{
			AppDomainTellaViaExpAcdOnAgentStateReadyEventHandler = callTellaViaExpAcdDoOnAgentStateReadyEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpAcdDoOnAgentStateNotReadyEvent(AppDomainTellaViaExpAcdOnAgentStateNotReadyEventHandler callTellaViaExpAcdDoOnAgentStateNotReadyEvent)
		{
			AppDomainTellaViaExpAcdOnAgentStateNotReadyEventHandler = callTellaViaExpAcdDoOnAgentStateNotReadyEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpAcdDoOnAgentStateUnknownEvent(AppDomainTellaViaExpAcdOnAgentStateUnknownEventHandler callTellaViaExpAcdDoOnAgentStateUnknownEvent)
		{
			AppDomainTellaViaExpAcdOnAgentStateUnknownEventHandler = callTellaViaExpAcdDoOnAgentStateUnknownEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpAcdDoOnAgentStateWorkingAfterCallEvent(AppDomainTellaViaExpAcdOnAgentStateWorkingAfterCallEventHandler callTellaViaExpAcdDoOnAgentStateWorkingAfterCallEvent)
		{
			AppDomainTellaViaExpAcdOnAgentStateWorkingAfterCallEventHandler = callTellaViaExpAcdDoOnAgentStateWorkingAfterCallEvent;
		}

		 /// <summary>
		 /// This is distinct from the TellaViaExpSystemVm OnResult setter even though the names end
		 /// alike. The parameter types differ, so covering both needs one delegate of each type.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpAcdDoOnResultEvent(AppDomainTellaViaExpAcdOnResultEventHandler callTellaViaExpAcdDoOnResultEvent)
		{
			AppDomainTellaViaExpAcdOnResultEventHandler = callTellaViaExpAcdDoOnResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpAcdDoOnAcdEmergencyOfferingEvent(AppDomainTellaViaExpAcdOnAcdEmergencyOfferingEventHandler callTellaViaExpAcdDoOnAcdEmergencyOfferingEvent)
		{
			AppDomainTellaViaExpAcdOnAcdEmergencyOfferingEventHandler = callTellaViaExpAcdDoOnAcdEmergencyOfferingEvent;
		}

		 /// <summary>
		 /// The CygVideo setters cover the video session steps (start request, start answer, end,
		 /// error), license activation and deactivation, and the indirect member list. The start
		 /// request and the start answer are stored in separate members.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainCygVideoDoOnEndVideoSessionEvent(AppDomainCygVideoOnEndVideoSessionEventHandler callCygVideoDoOnEndVideoSessionEvent)
		{
			AppDomainCygVideoOnEndVideoSessionEventHandler = callCygVideoDoOnEndVideoSessionEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygVideoDoOnStartVideoSessionRequestEvent(AppDomainCygVideoOnStartVideoSessionRequestEventHandler callCygVideoDoOnStartVideoSessionRequestEvent)
		{
			AppDomainCygVideoOnStartVideoSessionRequestEventHandler = callCygVideoDoOnStartVideoSessionRequestEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygVideoDoOnStartVideoSessionAnswerEvent(AppDomainCygVideoOnStartVideoSessionAnswerEventHandler callCygVideoDoOnStartVideoSessionAnswerEvent)
		{
			AppDomainCygVideoOnStartVideoSessionAnswerEventHandler = callCygVideoDoOnStartVideoSessionAnswerEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygVideoDoOnErrorVideoEvent(AppDomainCygVideoOnErrorVideoEventHandler callCygVideoDoOnErrorVideoEvent)
		{
			AppDomainCygVideoOnErrorVideoEventHandler = callCygVideoDoOnErrorVideoEvent;
		}

		 /// <summary>
		 /// CygVideo, CygLicense and CygRecord each have their own license activate and deactivate
		 /// setters with different delegate types. Setting the CygVideo one leaves the CygLicense
		 /// and CygRecord members untouched, so each must be registered on its own.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainCygVideoDoOnLicenseActivateEventEvent(AppDomainCygVideoOnLicenseActivateEventEventHandler callCygVideoDoOnLicenseActivateEventEvent)
		{
			AppDomainCygVideoOnLicenseActivateEventEventHandler = callCygVideoDoOnLicenseActivateEventEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygVideoDoOnLicenseDeActivateEventEvent(AppDomainCygVideoOnLicenseDeActivateEventEventHandler callCygVideoDoOnLicenseDeActivateEventEvent)
		{
			AppDomainCygVideoOnLicenseDeActivateEventEventHandler = callCygVideoDoOnLicenseDeActivateEventEvent;
		}

		 /// <summary>
		 /// The indirect video member list handler is the last CygVideo slot. It is kept apart from
		 /// the CygLcsCollabo presence handlers further down.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainCygVideoDoOnUpdateIndirectVideoMemberListEvent(AppDomainCygVideoOnUpdateIndirectVideoMemberListEventHandler callCygVideoDoOnUpdateIndirectVideoMemberListEvent)
		{
			AppDomainCygVideoOnUpdateIndirectVideoMemberListEventHandler = callCygVideoDoOnUpdateIndirectVideoMemberListEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygLicenseDoOnLicenseInfoEventEvent(AppDomainCygLicenseOnLicenseInfoEventEventHandler callCygLicenseDoOnLicenseInfoEventEvent)
		{
			AppDomainCygLicenseOnLicenseInfoEventEventHandler = callCygLicenseDoOnLicenseInfoEventEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygLicenseDoOnLicenseActivateEventEvent(AppDomainCygLicenseOnLicenseActivateEventEventHandler callCygLicenseDoOnLicenseActivateEventEvent)
		{
			AppDomainCygLicenseOnLicenseActivateEventEventHandler = callCygLicenseDoOnLicenseActivateEventEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygLicenseDoOnLicenseDeActivateEventEvent(AppDomainCygLicenseOnLicenseDeActivateEventEventHandler callCygLicenseDoOnLicenseDeActivateEventEvent)
		{
			AppDomainCygLicenseOnLicenseDeActivateEventEventHandler = callCygLicenseDoOnLicenseDeActivateEventEvent;
		}

		 /// <summary>
		 /// Forced deactivation has a member of its own, separate from the ordinary deactivate
		 /// handler set just above. No other group here has a forced variant.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainCygLicenseDoOnLicenseForcedDeActivateEventEvent(AppDomainCygLicenseOnLicenseForcedDeActivateEventEventHandler callCygLicenseDoOnLicenseForcedDeActivateEventEvent)
		{
			AppDomainCygLicenseOnLicenseForcedDeActivateEventEventHandler = callCygLicenseDoOnLicenseForcedDeActivateEventEvent;
		}

		 /// <summary>
		 /// CygUsbDevCtrl has a single setter here. It stores whatever device-event delegate is
		 /// passed, and the setter does no filtering by device.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainCygUsbDevCtrlDoOnDeviceEventEvent(AppDomainCygUsbDevCtrlOnDeviceEventEventHandler callCygUsbDevCtrlDoOnDeviceEventEvent)
		{
			AppDomainCygUsbDevCtrlOnDeviceEventEventHandler = callCygUsbDevCtrlDoOnDeviceEventEvent;
		}

		 /// <summary>
		 /// The CygRecord setters store the file-made and message handlers alongside this group's
		 /// own license handlers, with no link to the CygVideo or CygLicense ones.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainCygRecordDoOnFileMakedEventEvent(AppDomainCygRecordOnFileMakedEventEventHandler callCygRecordDoOnFileMakedEventEvent)
		{
			AppDomainCygRecordOnFileMakedEventEventHandler = callCygRecordDoOnFileMakedEventEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygRecordDoOnMessageEventEvent(AppDomainCygRecordOnMessageEventEventHandler callCygRecordDoOnMessageEventEvent)
		{
			AppDomainCygRecordOnMessageEventEventHandler = callCygRecordDoOnMessageEventEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygRecordDoOnLicenseActivateEventEvent(AppDomainCygRecordOnLicenseActivateEventEventHandler callCygRecordDoOnLicenseActivateEventEvent)
		{
			AppDomainCygRecordOnLicenseActivateEventEventHandler = callCygRecordDoOnLicenseActivateEventEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygRecordDoOnLicenseDeActivateEventEvent(AppDomainCygRecordOnLicenseDeActivateEventEventHandler callCygRecordDoOnLicenseDeActivateEventEvent)
		{
			AppDomainCygRecordOnLicenseDeActivateEventEventHandler = callCygRecordDoOnLicenseDeActivateEventEvent;
		}

		 /// <summary>
		 /// The CygLcsCollabo setters split presence into update and delete for buddies and,
		 /// separately, offer, update and delete for watchers. They also cover sign-in status,
		 /// smart-tag selection and session connect status, and each slot is replaced
		 /// independently.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnSelectOfficeSmartTagInfoEvent(AppDomainCygLcsCollaboOnSelectOfficeSmartTagInfoEventHandler callCygLcsCollaboDoOnSelectOfficeSmartTagInfoEvent)
		{
			AppDomainCygLcsCollaboOnSelectOfficeSmartTagInfoEventHandler = callCygLcsCollaboDoOnSelectOfficeSmartTagInfoEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnLcsSigninStatusChangeEvent(AppDomainCygLcsCollaboOnLcsSigninStatusChangeEventHandler callCygLcsCollaboDoOnLcsSigninStatusChangeEvent)
		{
			AppDomainCygLcsCollaboOnLcsSigninStatusChangeEventHandler = callCygLcsCollaboDoOnLcsSigninStatusChangeEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnUpdateLcsPresenceEvent(AppDomainCygLcsCollaboOnUpdateLcsPresenceEventHandler callCygLcsCollaboDoOnUpdateLcsPresenceEvent)
		{
			AppDomainCygLcsCollaboOnUpdateLcsPresenceEventHandler = callCygLcsCollaboDoOnUpdateLcsPresenceEvent;
		}

		 /// <summary>
		 /// Buddy deletion and watcher deletion go to different members, so replacing one of them
		 /// with null leaves the other in place.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnDeleteLcsPresenceBuddyEvent(AppDomainCygLcsCollaboOnDeleteLcsPresenceBuddyEventHandler callCygLcsCollaboDoOnDeleteLcsPresenceBuddyEvent)
		{
			AppDomainCygLcsCollaboOnDeleteLcsPresenceBuddyEventHandler = callCygLcsCollaboDoOnDeleteLcsPresenceBuddyEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnLcsPresenceWatcherOfferEvent(AppDomainCygLcsCollaboOnLcsPresenceWatcherOfferEventHandler callCygLcsCollaboDoOnLcsPresenceWatcherOfferEvent)
		{
			AppDomainCygLcsCollaboOnLcsPresenceWatcherOfferEventHandler = callCygLcsCollaboDoOnLcsPresenceWatcherOfferEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnUpdateLcsPresenceWatcherEvent(AppDomainCygLcsCollaboOnUpdateLcsPresenceWatcherEventHandler callCygLcsCollaboDoOnUpdateLcsPresenceWatcherEvent)
		{
			AppDomainCygLcsCollaboOnUpdateLcsPresenceWatcherEventHandler = callCygLcsCollaboDoOnUpdateLcsPresenceWatcherEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnDeleteLcsPresenceWatcherEvent(AppDomainCygLcsCollaboOnDeleteLcsPresenceWatcherEventHandler callCygLcsCollaboDoOnDeleteLcsPresenceWatcherEvent)
		{
			AppDomainCygLcsCollaboOnDeleteLcsPresenceWatcherEventHandler = callCygLcsCollaboDoOnDeleteLcsPresenceWatcherEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnUpdateSessionConnectStatusChangeEvent(AppDomainCygLcsCollaboOnUpdateSessionConnectStatusChangeEventHandler callCygLcsCollaboDoOnUpdateSessionConnectStatusChangeEvent)
		{
			// Like every setter here, this one finishes after a single assignment and throws
			// nothing of its own. The host may call the setters in any order and call any of them
			// again later to swap the delegate.
			AppDomainCygLcsCollaboOnUpdateSessionConnectStatusChangeEventHandler = callCygLcsCollaboDoOnUpdateSessionConnectStatusChangeEvent;
		}
	}
}
