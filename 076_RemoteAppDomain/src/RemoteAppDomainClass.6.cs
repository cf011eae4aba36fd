namespace RemoteAppDomain
{
	using System;
	using System.Windows.Forms;

	public partial class RemoteAppDomainClass : MarshalByRefObject , IRemoteAppDomainClass
	{
		 /// <summary>
		 /// These are explicit interface implementations, so they can be called only through an
		 /// IRemoteAppDomainClass reference, such as the proxy another application domain holds for
		 /// this MarshalByRefObject. Code holding a RemoteAppDomainClass reference must cast to the
		 /// interface first. The delegate argument is serialized when it crosses the domain
		 /// boundary. An instance-method handler therefore needs a target that is serializable or
		 /// derives from MarshalByRefObject, or the call fails before this body runs.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnSwapHoldResultEvent(AppDomainTellaViaBasicOnSwapHoldResultEventHandler callTellaViaBasicDoOnSwapHoldResultEvent)
		{
			// Plain assignment, not +=, so each call replaces whatever handler the slot held
			// before. Registering twice keeps only the last delegate, and passing null empties the
			// slot. No null check is made here. Every setter in this class follows the same rule.
			TellaViaBasicDoOnSwapHoldResultEvent = callTellaViaBasicDoOnSwapHoldResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnAddToConferenceResultEvent(AppDomainTellaViaBasicOnAddToConferenceResultEventHandler callTellaViaBasicDoOnAddToConferenceResultEvent)
		{
			// No lock is taken. A reference write is atomic in the CLR, so a thread reading this
			// slot at the same moment sees either the old or the new delegate, never a torn value.
			TellaViaBasicDoOnAddToConferenceResultEvent = callTellaViaBasicDoOnAddToConferenceResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnSecureCallResultEvent(AppDomainTellaViaBasicOnSecureCallResultEventHandler callTellaViaBasicDoOnSecureCallResultEvent)
		{
			TellaViaBasicDoOnSecureCallResultEvent = callTellaViaBasicDoOnSecureCallResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCompleteCallResultEvent(AppDomainTellaViaBasicOnCompleteCallResultEventHandler callTellaViaBasicDoOnCompleteCallResultEvent)
		{
			TellaViaBasicDoOnCompleteCallResultEvent = callTellaViaBasicDoOnCompleteCallResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnUncompleteCallResultEvent(AppDomainTellaViaBasicOnUncompleteCallResultEventHandler callTellaViaBasicDoOnUncompleteCallResultEvent)
		{
			TellaViaBasicDoOnUncompleteCallResultEvent = callTellaViaBasicDoOnUncompleteCallResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnBreakInResultEvent(AppDomainTellaViaBasicOnBreakInResultEventHandler callTellaViaBasicDoOnBreakInResultEvent)
		{
			TellaViaBasicDoOnBreakInResultEvent = callTellaViaBasicDoOnBreakInResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnCallInfoStateRedirectionIdEvent(AppDomainTellaViaBasicOnCallInfoStateRedirectionIdEventHandler callTellaViaBasicDoOnCallInfoStateRedirectionIdEvent)
		{
			TellaViaBasicDoOnCallInfoStateRedirectionIdEvent = callTellaViaBasicDoOnCallInfoStateRedirectionIdEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPhoneStatusKeyIconEvent(AppDomainTellaViaBasicOnPhoneStatusKeyIconEventHandler callTellaViaBasicDoOnPhoneStatusKeyIconEvent)
		{
			TellaViaBasicDoOnPhoneStatusKeyIconEvent = callTellaViaBasicDoOnPhoneStatusKeyIconEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnPhoneStatusKeyDisplayEvent(AppDomainTellaViaBasicOnPhoneStatusKeyDisplayEventHandler callTellaViaBasicDoOnPhoneStatusKeyDisplayEvent)
		{
			TellaViaBasicDoOnPhoneStatusKeyDisplayEvent = callTellaViaBasicDoOnPhoneStatusKeyDisplayEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnDisplayPageDesilessEvent(AppDomainTellaViaBasicOnDisplayPageDesilessEventHandler callTellaViaBasicDoOnDisplayPageDesilessEvent)
		{
			TellaViaBasicDoOnDisplayPageDesilessEvent = callTellaViaBasicDoOnDisplayPageDesilessEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnForwardInfoEvent(AppDomainTellaViaBasicOnForwardInfoEventHandler callTellaViaBasicDoOnForwardInfoEvent)
		{
			TellaViaBasicDoOnForwardInfoEvent = callTellaViaBasicDoOnForwardInfoEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaBasicDoOnIncomingCallEvent(AppDomainTellaViaBasicOnIncomingCallEventHandler callTellaViaBasicDoOnIncomingCallEvent)
		{
			TellaViaBasicDoOnIncomingCallEvent = callTellaViaBasicDoOnIncomingCallEvent;
		}

		 /// <summary>
		 /// The TellaViaExpand setters store into their own fields. Nothing set in the TellaViaBasic
		 /// group above carries over here, even where the event names look alike.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateDisplayEvent(AppDomainTellaViaExpandOnPhoneStateDisplayEventHandler callTellaViaExpandDoOnPhoneStateDisplayEvent)
		{
			TellaViaExpandDoOnPhoneStateDisplayEvent = callTellaViaExpandDoOnPhoneStateDisplayEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateConnectedEvent(AppDomainTellaViaExpandOnPhoneStateConnectedEventHandler callTellaViaExpandDoOnPhoneStateConnectedEvent)
		{
			TellaViaExpandDoOnPhoneStateConnectedEvent = callTellaViaExpandDoOnPhoneStateConnectedEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateDisConnectedEvent(AppDomainTellaViaExpandOnPhoneStateDisConnectedEventHandler callTellaViaExpandDoOnPhoneStateDisConnectedEvent)
		{
			TellaViaExpandDoOnPhoneStateDisConnectedEvent = callTellaViaExpandDoOnPhoneStateDisConnectedEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneButtonInfoEvent(AppDomainTellaViaExpandOnPhoneButtonInfoEventHandler callTellaViaExpandDoOnPhoneButtonInfoEvent)
		{
			TellaViaExpandDoOnPhoneButtonInfoEvent = callTellaViaExpandDoOnPhoneButtonInfoEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneButtonStateEvent(AppDomainTellaViaExpandOnPhoneButtonStateEventHandler callTellaViaExpandDoOnPhoneButtonStateEvent)
		{
			TellaViaExpandDoOnPhoneButtonStateEvent = callTellaViaExpandDoOnPhoneButtonStateEvent;
		}

		 /// <summary>
		 /// Handset, headset and speaker each keep separate hook-switch and volume slots. Setting
		 /// the handset pair leaves the headset and speaker slots untouched.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateHandsetHookSwitchEvent(AppDomainTellaViaExpandOnPhoneStateHandsetHookSwitchEventHandler callTellaViaExpandDoOnPhoneStateHandsetHookSwitchEvent)
		{
			TellaViaExpandDoOnPhoneStateHandsetHookSwitchEvent = callTellaViaExpandDoOnPhoneStateHandsetHookSwitchEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateHandsetVolumeEvent(AppDomainTellaViaExpandOnPhoneStateHandsetVolumeEventHandler callTellaViaExpandDoOnPhoneStateHandsetVolumeEvent)
		{
			TellaViaExpandDoOnPhoneStateHandsetVolumeEvent = callTellaViaExpandDoOnPhoneStateHandsetVolumeEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateHeadsetHookSwitchEvent(AppDomainTellaViaExpandOnPhoneStateHeadsetHookSwitchEventHandler callTellaViaExpandDoOnPhoneStateHeadsetHookSwitchEvent)
		{
			TellaViaExpandDoOnPhoneStateHeadsetHookSwitchEvent = callTellaViaExpandDoOnPhoneStateHeadsetHookSwitchEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateHeadsetVolumeEvent(AppDomainTellaViaExpandOnPhoneStateHeadsetVolumeEventHandler callTellaViaExpandDoOnPhoneStateHeadsetVolumeEvent)
		{
			TellaViaExpandDoOnPhoneStateHeadsetVolumeEvent = callTellaViaExpandDoOnPhoneStateHeadsetVolumeEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateSpeakerHookSwitchEvent(AppDomainTellaViaExpandOnPhoneStateSpeakerHookSwitchEventHandler callTellaViaExpandDoOnPhoneStateSpeakerHookSwitchEvent)
		{
			TellaViaExpandDoOnPhoneStateSpeakerHookSwitchEvent = callTellaViaExpandDoOnPhoneStateSpeakerHookSwitchEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateSpeakerVolumeEvent(AppDomainTellaViaExpandOnPhoneStateSpeakerVolumeEventHandler callTellaViaExpandDoOnPhoneStateSpeakerVolumeEvent)
		{
			TellaViaExpandDoOnPhoneStateSpeakerVolumeEvent = callTellaViaExpandDoOnPhoneStateSpeakerVolumeEvent;
		}

		 /// <summary>
		 /// The lamp and ring state slots are separate from the PhoneSetLampResult and
		 /// PhoneSetRingResult slots further down. A host that wants both the state and the result
		 /// must set both.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateLampEvent(AppDomainTellaViaExpandOnPhoneStateLampEventHandler callTellaViaExpandDoOnPhoneStateLampEvent)
		{
			TellaViaExpandDoOnPhoneStateLampEvent = callTellaViaExpandDoOnPhoneStateLampEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateRingEvent(AppDomainTellaViaExpandOnPhoneStateRingEventHandler callTellaViaExpandDoOnPhoneStateRingEvent)
		{
			TellaViaExpandDoOnPhoneStateRingEvent = callTellaViaExpandDoOnPhoneStateRingEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnFtpEventEvent(AppDomainTellaViaExpandOnFtpEventEventHandler callTellaViaExpandDoOnFtpEventEvent)
		{
			TellaViaExpandDoOnFtpEventEvent = callTellaViaExpandDoOnFtpEventEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnCallingPartyListEvent(AppDomainTellaViaExpandOnCallingPartyListEventHandler callTellaViaExpandDoOnCallingPartyListEvent)
		{
			TellaViaExpandDoOnCallingPartyListEvent = callTellaViaExpandDoOnCallingPartyListEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnTermInfoListEvent(AppDomainTellaViaExpandOnTermInfoListEventHandler callTellaViaExpandDoOnTermInfoListEvent)
		{
			TellaViaExpandDoOnTermInfoListEvent = callTellaViaExpandDoOnTermInfoListEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnTermInfoEvent(AppDomainTellaViaExpandOnTermInfoEventHandler callTellaViaExpandDoOnTermInfoEvent)
		{
			TellaViaExpandDoOnTermInfoEvent = callTellaViaExpandDoOnTermInfoEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnMessageWaitingEvent(AppDomainTellaViaExpandOnMessageWaitingEventHandler callTellaViaExpandDoOnMessageWaitingEvent)
		{
			TellaViaExpandDoOnMessageWaitingEvent = callTellaViaExpandDoOnMessageWaitingEvent;
		}

		 /// <summary>
		 /// The ...Result slots from here on are distinct from the matching state slots above. For
		 /// example, PhoneStateLamp and PhoneSetLampResult are two fields, so registering for one
		 /// does not register for the other.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneButtonControlResultEvent(AppDomainTellaViaExpandOnPhoneButtonControlResultEventHandler callTellaViaExpandDoOnPhoneButtonControlResultEvent)
		{
			TellaViaExpandDoOnPhoneButtonControlResultEvent = callTellaViaExpandDoOnPhoneButtonControlResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneSetDisplayResultEvent(AppDomainTellaViaExpandOnPhoneSetDisplayResultEventHandler callTellaViaExpandDoOnPhoneSetDisplayResultEvent)
		{
			TellaViaExpandDoOnPhoneSetDisplayResultEvent = callTellaViaExpandDoOnPhoneSetDisplayResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneSetButtonInfoResultEvent(AppDomainTellaViaExpandOnPhoneSetButtonInfoResultEventHandler callTellaViaExpandDoOnPhoneSetButtonInfoResultEvent)
		{
			TellaViaExpandDoOnPhoneSetButtonInfoResultEvent = callTellaViaExpandDoOnPhoneSetButtonInfoResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneSetHookSwitchResultEvent(AppDomainTellaViaExpandOnPhoneSetHookSwitchResultEventHandler callTellaViaExpandDoOnPhoneSetHookSwitchResultEvent)
		{
			TellaViaExpandDoOnPhoneSetHookSwitchResultEvent = callTellaViaExpandDoOnPhoneSetHookSwitchResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneSetLampResultEvent(AppDomainTellaViaExpandOnPhoneSetLampResultEventHandler callTellaViaExpandDoOnPhoneSetLampResultEvent)
		{
			TellaViaExpandDoOnPhoneSetLampResultEvent = callTellaViaExpandDoOnPhoneSetLampResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneSetRingResultEvent(AppDomainTellaViaExpandOnPhoneSetRingResultEventHandler callTellaViaExpandDoOnPhoneSetRingResultEvent)
		{
			TellaViaExpandDoOnPhoneSetRingResultEvent = callTellaViaExpandDoOnPhoneSetRingResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneSetVolumeResultEvent(AppDomainTellaViaExpandOnPhoneSetVolumeResultEventHandler callTellaViaExpandDoOnPhoneSetVolumeResultEvent)
		{
			TellaViaExpandDoOnPhoneSetVolumeResultEvent = callTellaViaExpandDoOnPhoneSetVolumeResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneSetStatusMessagesResultEvent(AppDomainTellaViaExpandOnPhoneSetStatusMessagesResultEventHandler callTellaViaExpandDoOnPhoneSetStatusMessagesResultEvent)
		{
			TellaViaExpandDoOnPhoneSetStatusMessagesResultEvent = callTellaViaExpandDoOnPhoneSetStatusMessagesResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneDisplayControlResultEvent(AppDomainTellaViaExpandOnPhoneDisplayControlResultEventHandler callTellaViaExpandDoOnPhoneDisplayControlResultEvent)
		{
			TellaViaExpandDoOnPhoneDisplayControlResultEvent = callTellaViaExpandDoOnPhoneDisplayControlResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneLampControlResultEvent(AppDomainTellaViaExpandOnPhoneLampControlResultEventHandler callTellaViaExpandDoOnPhoneLampControlResultEvent)
		{
			TellaViaExpandDoOnPhoneLampControlResultEvent = callTellaViaExpandDoOnPhoneLampControlResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnRtpEncryptionStatusEvent(AppDomainTellaViaExpandOnRtpEncryptionStatusEventHandler callTellaViaExpandDoOnRtpEncryptionStatusEvent)
		{
			TellaViaExpandDoOnRtpEncryptionStatusEvent = callTellaViaExpandDoOnRtpEncryptionStatusEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnResetTerminalResultEvent(AppDomainTellaViaExpandOnResetTerminalResultEventHandler callTellaViaExpandDoOnResetTerminalResultEvent)
		{
			TellaViaExpandDoOnResetTerminalResultEvent = callTellaViaExpandDoOnResetTerminalResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnSystemDateTimeEvent(AppDomainTellaViaExpandOnSystemDateTimeEventHandler callTellaViaExpandDoOnSystemDateTimeEvent)
		{
			TellaViaExpandDoOnSystemDateTimeEvent = callTellaViaExpandDoOnSystemDateTimeEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnShortcutIconUpdateEvent(AppDomainTellaViaExpandOnShortcutIconUpdateEventHandler callTellaViaExpandDoOnShortcutIconUpdateEvent)
		{
			TellaViaExpandDoOnShortcutIconUpdateEvent = callTellaViaExpandDoOnShortcutIconUpdateEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpandDoOnPhoneStateOffhookRequestEvent(AppDomainTellaViaExpandOnPhoneStateOffhookRequestEventHandler callTellaViaExpandDoOnPhoneStateOffhookRequestEvent)
		{
			TellaViaExpandDoOnPhoneStateOffhookRequestEvent = callTellaViaExpandDoOnPhoneStateOffhookRequestEvent;
		}

		 /// <summary>
		 /// The TellaViaExpSystemVm setters keep one slot per voicemail notification. Each replaces
		 /// only its own field, so the order in which the host calls them does not matter.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnFinishPlayingVmMessageEvent(AppDomainTellaViaExpSystemVmOnFinishPlayingVmMessageEventHandler callTellaViaExpSystemVmDoOnFinishPlayingVmMessageEvent)
		{
			TellaViaExpSystemVmDoOnFinishPlayingVmMessageEvent = callTellaViaExpSystemVmDoOnFinishPlayingVmMessageEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnFinishRecordingVmEvent(AppDomainTellaViaExpSystemVmOnFinishRecordingVmEventHandler callTellaViaExpSystemVmDoOnFinishRecordingVmEvent)
		{
			TellaViaExpSystemVmDoOnFinishRecordingVmEvent = callTellaViaExpSystemVmDoOnFinishRecordingVmEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnVmMessageInfoEvent(AppDomainTellaViaExpSystemVmOnVmMessageInfoEventHandler callTellaViaExpSystemVmDoOnVmMessageInfoEvent)
		{
			TellaViaExpSystemVmDoOnVmMessageInfoEvent = callTellaViaExpSystemVmDoOnVmMessageInfoEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnVmBoxInfoEvent(AppDomainTellaViaExpSystemVmOnVmBoxInfoEventHandler callTellaViaExpSystemVmDoOnVmBoxInfoEvent)
		{
			TellaViaExpSystemVmDoOnVmBoxInfoEvent = callTellaViaExpSystemVmDoOnVmBoxInfoEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnResultEvent(AppDomainTellaViaExpSystemVmOnResultEventHandler callTellaViaExpSystemVmDoOnResultEvent)
		{
			TellaViaExpSystemVmDoOnResultEvent = callTellaViaExpSystemVmDoOnResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnVmHazardEvent(AppDomainTellaViaExpSystemVmOnVmHazardEventHandler callTellaViaExpSystemVmDoOnVmHazardEvent)
		{
			TellaViaExpSystemVmDoOnVmHazardEvent = callTellaViaExpSystemVmDoOnVmHazardEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnVmBoxCountsEvent(AppDomainTellaViaExpSystemVmOnVmBoxCountsEventHandler callTellaViaExpSystemVmDoOnVmBoxCountsEvent)
		{
			TellaViaExpSystemVmDoOnVmBoxCountsEvent = callTellaViaExpSystemVmDoOnVmBoxCountsEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnVmMessageCountsEvent(AppDomainTellaViaExpSystemVmOnVmMessageCountsEventHandler callTellaViaExpSystemVmDoOnVmMessageCountsEvent)
		{
			TellaViaExpSystemVmDoOnVmMessageCountsEvent = callTellaViaExpSystemVmDoOnVmMessageCountsEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnDeleteVmMessageEvent(AppDomainTellaViaExpSystemVmOnDeleteVmMessageEventHandler callTellaViaExpSystemVmDoOnDeleteVmMessageEvent)
		{
			TellaViaExpSystemVmDoOnDeleteVmMessageEvent = callTellaViaExpSystemVmDoOnDeleteVmMessageEvent;
		}

		 /// <summary>
		 /// The "All" variant has its own slot, separate from the single-message delete above.
		 /// Setting either one does not touch the other. The save and new-message pairs below
		 /// follow the same split.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnDeleteVmMessageAllEvent(AppDomainTellaViaExpSystemVmOnDeleteVmMessageAllEventHandler callTellaViaExpSystemVmDoOnDeleteVmMessageAllEvent)
		{
			TellaViaExpSystemVmDoOnDeleteVmMessageAllEvent = callTellaViaExpSystemVmDoOnDeleteVmMessageAllEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnSaveVmMessageEvent(AppDomainTellaViaExpSystemVmOnSaveVmMessageEventHandler callTellaViaExpSystemVmDoOnSaveVmMessageEvent)
		{
			TellaViaExpSystemVmDoOnSaveVmMessageEvent = callTellaViaExpSystemVmDoOnSaveVmMessageEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnSaveVmMessageAllEvent(AppDomainTellaViaExpSystemVmOnSaveVmMessageAllEventHandler callTellaViaExpSystemVmDoOnSaveVmMessageAllEvent)
		{
			TellaViaExpSystemVmDoOnSaveVmMessageAllEvent = callTellaViaExpSystemVmDoOnSaveVmMessageAllEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnNewVmMessageEvent(AppDomainTellaViaExpSystemVmOnNewVmMessageEventHandler callTellaViaExpSystemVmDoOnNewVmMessageEvent)
		{
			TellaViaExpSystemVmDoOnNewVmMessageEvent = callTellaViaExpSystemVmDoOnNewVmMessageEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnNewVmMessageAllEvent(AppDomainTellaViaExpSystemVmOnNewVmMessageAllEventHandler callTellaViaExpSystemVmDoOnNewVmMessageAllEvent)
		{
			TellaViaExpSystemVmDoOnNewVmMessageAllEvent = callTellaViaExpSystemVmDoOnNewVmMessageAllEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnVmBoxStatusChangeEvent(AppDomainTellaViaExpSystemVmOnVmBoxStatusChangeEventHandler callTellaViaExpSystemVmDoOnVmBoxStatusChangeEvent)
		{
			TellaViaExpSystemVmDoOnVmBoxStatusChangeEvent = callTellaViaExpSystemVmDoOnVmBoxStatusChangeEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpSystemVmDoOnSetActiveGreetingVmEvent(AppDomainTellaViaExpSystemVmOnSetActiveGreetingVmEventHandler callTellaViaExpSystemVmDoOnSetActiveGreetingVmEvent)
		{
			TellaViaExpSystemVmDoOnSetActiveGreetingVmEvent = callTellaViaExpSystemVmDoOnSetActiveGreetingVmEvent;
		}

		 /// <summary>
		 /// There is one slot per agent state rather than a single state-change callback. Setting
		 /// one leaves the other state slots, and the result and emergency-offering slots below,
		 /// unchanged.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpAcdDoOnAgentStateLoggedOffEvent(AppDomainTellaViaExpAcdOnAgentStateLoggedOffEventHandler callTellaViaExpAcdDoOnAgentStateLoggedOffEvent)
		{
			TellaViaExpAcdDoOnAgentStateLoggedOffEvent = callTellaViaExpAcdDoOnAgentStateLoggedOffEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpAcdDoOnAgentStateBusyAcdEvent(AppDomainTellaViaExpAcdOnAgentStateBusyAcdEventHandler callTellaViaExpAcdDoOnAgentStateBusyAcdEvent)
		{
			TellaViaExpAcdDoOnAgentStateBusyAcdEvent = callTellaViaExpAcdDoOnAgentStateBusyAcdEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpAcdDoOnAgentStateReadyEvent(AppDomainTellaViaExpAcdOnAgentStateReadyEventHandler callTellaViaExpAcdDoOnAgentStateReadyEvent)
		{
			TellaViaExpAcdDoOnAgentStateReadyEvent = callTellaViaExpAcdDoOnAgentStateReadyEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpAcdDoOnAgentStateNotReadyEvent(AppDomainTellaViaExpAcdOnAgentStateNotReadyEventHandler callTellaViaExpAcdDoOnAgentStateNotReadyEvent)
		{
			TellaViaExpAcdDoOnAgentStateNotReadyEvent = callTellaViaExpAcdDoOnAgentStateNotReadyEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpAcdDoOnAgentStateUnknownEvent(AppDomainTellaViaExpAcdOnAgentStateUnknownEventHandler callTellaViaExpAcdDoOnAgentStateUnknownEvent)
		{
			TellaViaExpAcdDoOnAgentStateUnknownEvent = callTellaViaExpAcdDoOnAgentStateUnknownEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpAcdDoOnAgentStateWorkingAfterCallEvent(AppDomainTellaViaExpAcdOnAgentStateWorkingAfterCallEventHandler callTellaViaExpAcdDoOnAgentStateWorkingAfterCallEvent)
		{
			TellaViaExpAcdDoOnAgentStateWorkingAfterCallEvent = callTellaViaExpAcdDoOnAgentStateWorkingAfterCallEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpAcdDoOnResultEvent(AppDomainTellaViaExpAcdOnResultEventHandler callTellaViaExpAcdDoOnResultEvent)
		{
			TellaViaExpAcdDoOnResultEvent = callTellaViaExpAcdDoOnResultEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainTellaViaExpAcdDoOnAcdEmergencyOfferingEvent(AppDomainTellaViaExpAcdOnAcdEmergencyOfferingEventHandler callTellaViaExpAcdDoOnAcdEmergencyOfferingEvent)
		{
			TellaViaExpAcdDoOnAcdEmergencyOfferingEvent = callTellaViaExpAcdDoOnAcdEmergencyOfferingEvent;
		}

		 /// <summary>
		 /// The CygVideo slots are independent of one another. A session request, answer, end and
		 /// error each need their own registration.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainCygVideoDoOnEndVideoSessionEvent(AppDomainCygVideoOnEndVideoSessionEventHandler callCygVideoDoOnEndVideoSessionEvent)
		{
			CygVideoDoOnEndVideoSessionEvent = callCygVideoDoOnEndVideoSessionEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygVideoDoOnStartVideoSessionRequestEvent(AppDomainCygVideoOnStartVideoSessionRequestEventHandler callCygVideoDoOnStartVideoSessionRequestEvent)
		{
			CygVideoDoOnStartVideoSessionRequestEvent = callCygVideoDoOnStartVideoSessionRequestEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygVideoDoOnStartVideoSessionAnswerEvent(AppDomainCygVideoOnStartVideoSessionAnswerEventHandler callCygVideoDoOnStartVideoSessionAnswerEvent)
		{
			CygVideoDoOnStartVideoSessionAnswerEvent = callCygVideoDoOnStartVideoSessionAnswerEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygVideoDoOnErrorVideoEvent(AppDomainCygVideoOnErrorVideoEventHandler callCygVideoDoOnErrorVideoEvent)
		{
			CygVideoDoOnErrorVideoEvent = callCygVideoDoOnErrorVideoEvent;
		}

		 /// <summary>
		 /// The video, license and record groups each keep their own activate and deactivate slots
		 /// under different names. Setting one of them leaves the others as they were, so a host
		 /// that wants every activation callback must register with all three groups.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainCygVideoDoOnLicenseActivateEventEvent(AppDomainCygVideoOnLicenseActivateEventEventHandler callCygVideoDoOnLicenseActivateEventEvent)
		{
			CygVideoDoOnLicenseActivateEventEvent = callCygVideoDoOnLicenseActivateEventEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygVideoDoOnLicenseDeActivateEventEvent(AppDomainCygVideoOnLicenseDeActivateEventEventHandler callCygVideoDoOnLicenseDeActivateEventEvent)
		{
			CygVideoDoOnLicenseDeActivateEventEvent = callCygVideoDoOnLicenseDeActivateEventEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygVideoDoOnUpdateIndirectVideoMemberListEvent(AppDomainCygVideoOnUpdateIndirectVideoMemberListEventHandler callCygVideoDoOnUpdateIndirectVideoMemberListEvent)
		{
			CygVideoDoOnUpdateIndirectVideoMemberListEvent = callCygVideoDoOnUpdateIndirectVideoMemberListEvent;
		}

		 /// <summary>
		 /// The CygLicense group holds the info, activate, deactivate and forced-deactivate slots.
		 /// Only the info slot has no counterpart in the video and record groups.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainCygLicenseDoOnLicenseInfoEventEvent(AppDomainCygLicenseOnLicenseInfoEventEventHandler callCygLicenseDoOnLicenseInfoEventEvent)
		{
			CygLicenseDoOnLicenseInfoEventEvent = callCygLicenseDoOnLicenseInfoEventEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygLicenseDoOnLicenseActivateEventEvent(AppDomainCygLicenseOnLicenseActivateEventEventHandler callCygLicenseDoOnLicenseActivateEventEvent)
		{
			CygLicenseDoOnLicenseActivateEventEvent = callCygLicenseDoOnLicenseActivateEventEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygLicenseDoOnLicenseDeActivateEventEvent(AppDomainCygLicenseOnLicenseDeActivateEventEventHandler callCygLicenseDoOnLicenseDeActivateEventEvent)
		{
			CygLicenseDoOnLicenseDeActivateEventEvent = callCygLicenseDoOnLicenseDeActivateEventEvent;
		}

		 /// <summary>
		 /// The forced deactivation handler is stored apart from the plain deactivate handler
		 /// above. Registering one does not fill the other.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainCygLicenseDoOnLicenseForcedDeActivateEventEvent(AppDomainCygLicenseOnLicenseForcedDeActivateEventEventHandler callCygLicenseDoOnLicenseForcedDeActivateEventEvent)
		{
			CygLicenseDoOnLicenseForcedDeActivateEventEvent = callCygLicenseDoOnLicenseForcedDeActivateEventEvent;
		}

		 /// <summary>
		 /// The USB device group has a single slot. Setting it again drops the previous handler, as
		 /// with every other setter here.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainCygUsbDevCtrlDoOnDeviceEventEvent(AppDomainCygUsbDevCtrlOnDeviceEventEventHandler callCygUsbDevCtrlDoOnDeviceEventEvent)
		{
			CygUsbDevCtrlDoOnDeviceEventEvent = callCygUsbDevCtrlDoOnDeviceEventEvent;
		}

		 /// <summary>
		 /// The CygRecord slots are kept under names of their own. Its license slots are the third
		 /// separate pair, besides the video and license groups.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainCygRecordDoOnFileMakedEventEvent(AppDomainCygRecordOnFileMakedEventEventHandler callCygRecordDoOnFileMakedEventEvent)
		{
			CygRecordDoOnFileMakedEventEvent = callCygRecordDoOnFileMakedEventEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygRecordDoOnMessageEventEvent(AppDomainCygRecordOnMessageEventEventHandler callCygRecordDoOnMessageEventEvent)
		{
			CygRecordDoOnMessageEventEvent = callCygRecordDoOnMessageEventEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygRecordDoOnLicenseActivateEventEvent(AppDomainCygRecordOnLicenseActivateEventEventHandler callCygRecordDoOnLicenseActivateEventEvent)
		{
			CygRecordDoOnLicenseActivateEventEvent = callCygRecordDoOnLicenseActivateEventEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygRecordDoOnLicenseDeActivateEventEvent(AppDomainCygRecordOnLicenseDeActivateEventEventHandler callCygRecordDoOnLicenseDeActivateEventEvent)
		{
			CygRecordDoOnLicenseDeActivateEventEvent = callCygRecordDoOnLicenseDeActivateEventEvent;
		}

		 /// <summary>
		 /// The CygLcsCollabo setters cover presence, buddy, watcher and session state. Watcher
		 /// offer, update and delete each have their own slot, so a host following watchers
		 /// registers all three.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnSelectOfficeSmartTagInfoEvent(AppDomainCygLcsCollaboOnSelectOfficeSmartTagInfoEventHandler callCygLcsCollaboDoOnSelectOfficeSmartTagInfoEvent)
		{
			CygLcsCollaboDoOnSelectOfficeSmartTagInfoEvent = callCygLcsCollaboDoOnSelectOfficeSmartTagInfoEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnLcsSigninStatusChangeEvent(AppDomainCygLcsCollaboOnLcsSigninStatusChangeEventHandler callCygLcsCollaboDoOnLcsSigninStatusChangeEvent)
		{
			CygLcsCollaboDoOnLcsSigninStatusChangeEvent = callCygLcsCollaboDoOnLcsSigninStatusChangeEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnUpdateLcsPresenceEvent(AppDomainCygLcsCollaboOnUpdateLcsPresenceEventHandler callCygLcsCollaboDoOnUpdateLcsPresenceEvent)
		{
			CygLcsCollaboDoOnUpdateLcsPresenceEvent = callCygLcsCollaboDoOnUpdateLcsPresenceEvent;
		}

		 /// <summary>
		 /// Deleting a presence buddy has its own slot, apart from the presence update above. A
		 /// handler set only for updates is not stored here.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnDeleteLcsPresenceBuddyEvent(AppDomainCygLcsCollaboOnDeleteLcsPresenceBuddyEventHandler callCygLcsCollaboDoOnDeleteLcsPresenceBuddyEvent)
		{
			CygLcsCollaboDoOnDeleteLcsPresenceBuddyEvent = callCygLcsCollaboDoOnDeleteLcsPresenceBuddyEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnLcsPresenceWatcherOfferEvent(AppDomainCygLcsCollaboOnLcsPresenceWatcherOfferEventHandler callCygLcsCollaboDoOnLcsPresenceWatcherOfferEvent)
		{
			CygLcsCollaboDoOnLcsPresenceWatcherOfferEvent = callCygLcsCollaboDoOnLcsPresenceWatcherOfferEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnUpdateLcsPresenceWatcherEvent(AppDomainCygLcsCollaboOnUpdateLcsPresenceWatcherEventHandler callCygLcsCollaboDoOnUpdateLcsPresenceWatcherEvent)
		{
			CygLcsCollaboDoOnUpdateLcsPresenceWatcherEvent = callCygLcsCollaboDoOnUpdateLcsPresenceWatcherEvent;
		}

		 void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnDeleteLcsPresenceWatcherEvent(AppDomainCygLcsCollaboOnDeleteLcsPresenceWatcherEventHandler callCygLcsCollaboDoOnDeleteLcsPresenceWatcherEvent)
		{
			CygLcsCollaboDoOnDeleteLcsPresenceWatcherEvent = callCygLcsCollaboDoOnDeleteLcsPresenceWatcherEvent;
		}

		 /// <summary>
		 /// This is the last slot. Like every slot above, it holds at most one delegate at a time,
		 /// and that delegate lives in this object's application domain by way of the serialized
		 /// copy or proxy passed in.
		 /// </summary>
		 void IRemoteAppDomainClass.SetAppDomainCygLcsCollaboDoOnUpdateSessionConnectStatusChangeEvent(AppDomainCygLcsCollaboOnUpdateSessionConnectStatusChangeEventHandler callCygLcsCollaboDoOnUpdateSessionConnectStatusChangeEvent)
		{
			CygLcsCollaboDoOnUpdateSessionConnectStatusChangeEvent = callCygLcsCollaboDoOnUpdateSessionConnectStatusChangeEvent;
		}
	}
}
