/*
 * Loads the RemoteAppDomain assembly into a separate AppDomain whose base directory is a BIN
 * folder under the CommonProgramFiles path, and reaches it only through the IRemoteAppDomainClass
 * interface. The constructor runs three steps in order: it builds the domain and the remote object
 * and runs that object's initial call, then hands the object one delegate per event, then stores a
 * new EventKick in a static field. Each handler registered in the constructor passes its
 * arguments, unchanged and in the same order, to the EventKick method of the same name. Each
 * public Client* method passes its arguments to the AppDomain* method with the same suffix. If
 * that call throws for any reason, the method sets rvResult to S_REMOTING_NO_OBJECT and fills its
 * other out parameters with 0, an empty string or null. The lease override keeps this object
 * reachable from the other domain, which holds delegates that point back into it.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;

namespace ClientDomain
{
	/// <summary>
	/// Derives from MarshalByRefObject, so the delegates passed to the other domain stay bound to
	/// this instance and their calls are made through a proxy back into this domain, not run on a
	/// copy.
	/// </summary>
	public class ClientRemoteObject : System.MarshalByRefObject
	{
		/// <summary>
		/// The remoting infrastructure calls this when the object is first marshaled, and the lease
		/// it returns decides how long a proxy in the other domain stays usable. TimeSpan.Zero as
		/// InitialLeaseTime gives a lease with no expiry, so the lease manager never disconnects
		/// this object while the remote side still holds its callback delegates.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			// デフォルトの有効期限を、infteの時間に設定する
			ILease lease = (ILease)base.InitializeLifetimeService();
			// Lease times may only be changed while the lease is still Initial; changing them in
			// any later state throws. A lease that is already active is therefore returned
			// untouched.
			if(lease.CurrentState == LeaseState.Initial)
			{
				lease.InitialLeaseTime = TimeSpan.Zero;
			}
			return lease;
		}

		// endpoint command error defines
		public const int S_REMOTING_NO_OBJECT		   = 1;
		/// <summary>
		/// S_REMOTING_NO_OBJECT (1) is what each Client* wrapper writes to rvResult when its remote
		/// call throws. The three OUT_* values are what the wrappers put into int, string and
		/// object out parameters in that case, so after rvResult 1 those outs are placeholders and
		/// not data.
		/// </summary>
		public const int OUT_INT_REMOTING_NO_OBJECT   = 0;
		public const string OUT_STR_REMOTING_NO_OBJECT = "";
		/// <summary>
		/// Object outs, such as button, device, video and member lists, come back as null on the
		/// failure path, so callers must check rvResult before casting them.
		/// </summary>
		public const object OUT_OBJ_REMOTING_NO_OBJECT = null;

		/// <summary>
		/// Because this field is static, every instance shares it and each constructor run replaces
		/// it. Handlers read it at call time, so a callback reaches whichever EventKick was stored
		/// last, even if that came from a newer instance.
		/// </summary>
		public static EventKick m_eventKicker;

		/// <summary>
		/// Set once in the constructor, with ApplicationBase pointing at the library BIN folder, so
		/// assembly loads inside this domain are probed from that folder.
		/// </summary>
		private System.AppDomain m_remoteAppDomain;
		/// <summary>
		/// Typed handle to the object created inside the other domain. Each registration in the
		/// constructor and each Client* wrapper goes through it. It stays null if the first
		/// constructor step fails before the cast, and any later call on it then throws and is
		/// reported as S_REMOTING_NO_OBJECT.
		/// </summary>
		private RemoteAppDomain.IRemoteAppDomainClass m_remoteAppDomainInterface;

		/// <summary>
		/// The three try blocks are independent. A failure in one shows a message box with its own
		/// caption and construction goes on to the next block, so the constructor does not throw
		/// from these steps and may return a partly set-up object.
		/// </summary>
		public ClientRemoteObject()
		{
			try
			{
				//配布するDLLが入っているPATHを取得
				string CommonProgramFiles = System.Environment.GetEnvironmentVariable("CommonProgramFiles");
				// String concatenation treats a missing environment variable (null) as empty. In
				// that case the path becomes a bare "\\LorvoNix\\..." relative to the current drive
				// root.
				string appDllPath = CommonProgramFiles + "\\LorvoNix\\CygnusClientApiLIB\\BIN";
				//AppDomainの別条件を設定
				System.AppDomainSetup appDomainSetup = new System.AppDomainSetup();
				// ApplicationBase is the directory the new domain probes for assemblies, so the
				// RemoteAppDomain assembly created next must be in appDllPath. The remote object
				// is created and unwrapped inside that domain and cast to the interface, and its
				// RemoteAppDomainClass call runs before any handler is registered.
				appDomainSetup.ApplicationBase = appDllPath;
				//create AppDomain
				m_remoteAppDomain = AppDomain.CreateDomain("NewAppDomain",null,appDomainSetup);
				//AppDomain内のObjectを作成
				m_remoteAppDomainInterface = (RemoteAppDomain.IRemoteAppDomainClass)m_remoteAppDomain.CreateInstanceAndUnwrap(
					"RemoteAppDomain","RemoteAppDomain.RemoteAppDomainClass");
				//AppDomain内のInitialize関数を実行
				m_remoteAppDomainInterface.RemoteAppDomainClass();
			}
			catch(Exception ex)
			{
				// Catches failures in reading the path, creating the domain, loading the assembly,
				// casting or the initial call. If the failure came before the cast, the interface
				// field is still null and the first registration in the next block throws.
				MessageBox.Show(ex.Message, "client configure fail...");
			}

			//delegate イベント処理の登録
			try
			{
				//TellaViaBasic
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnLoginCompleteBySoftPhoneEvent(TellaViaBasicOnLoginCompleteBySoftPhone);
				// Each Set...Event call gives the remote object a delegate for one handler of this
				// instance. All registrations share one try block, so the first call that throws
				// skips every registration after it, and those events then have no handler here.
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnLoginCompleteByCtiEvent(TellaViaBasicOnLoginCompleteByCti);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnLoginErrorBySoftphoneEvent(TellaViaBasicOnLoginErrorBySoftphone);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnLoginErrorByCtiEvent(TellaViaBasicOnLoginErrorByCti);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnLoginOverrideEvent(TellaViaBasicOnLoginOverride);
				// Every call-state handler takes the pair (keyNumber, callKind), the same pair
				// that ClientTellaViaBasicGetCallState takes as input. Offering, registered a few
				// calls below, is the only one that adds a third callFeature argument.
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallStateIdleEvent(TellaViaBasicOnCallStateIdle);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallStateDialToneEvent(TellaViaBasicOnCallStateDialTone);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallStateDialingEvent(TellaViaBasicOnCallStateDialing);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallStateRingBackEvent(TellaViaBasicOnCallStateRingBack);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallStateBusyEvent(TellaViaBasicOnCallStateBusy);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallStateConnectedEvent(TellaViaBasicOnCallStateConnected);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallStateProceedingEvent(TellaViaBasicOnCallStateProceeding);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallStateOnHoldEvent(TellaViaBasicOnCallStateOnHold);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallStateOnHoldPendingTransferEvent(TellaViaBasicOnCallStateOnHoldPendingTransfer);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallStateUnknownEvent(TellaViaBasicOnCallStateUnknown);
				// Offering is the one call-state callback with three ints. Its handler forwards
				// callFeature along with the key and call kind.
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallStateOfferingEvent(TellaViaBasicOnCallStateOffering);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallStateConferencedEvent(TellaViaBasicOnCallStateConferenced);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallStateOnHoldPendConfEvent(TellaViaBasicOnCallStateOnHoldPendConf);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallStateDisconnectedEvent(TellaViaBasicOnCallStateDisconnected);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallStateSpecialInfoEvent(TellaViaBasicOnCallStateSpecialInfo);
				// The call-info handlers receive only (keyNumber, callKind). They carry no
				// details, so the matching ClientTellaViaBasicGetCallInfoState* getter must be
				// called to read the data.
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallInfoStateBearerModeEvent(TellaViaBasicOnCallInfoStateBearerMode);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallInfoStateCallerIdEvent(TellaViaBasicOnCallInfoStateCallerId);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallInfoStateCalledIdEvent(TellaViaBasicOnCallInfoStateCalledId);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallInfoStateRedirectingIdEvent(TellaViaBasicOnCallInfoStateRedirectingId);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallInfoStateConnectedIdEvent(TellaViaBasicOnCallInfoStateConnectedId);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallInfoStateOriginEvent(TellaViaBasicOnCallInfoStateOrigin);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallInfoStateReasonEvent(TellaViaBasicOnCallInfoStateReason);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallInfoStateTrunkEvent(TellaViaBasicOnCallInfoStateTrunk);
				// The phone display, lamp, talk-time, date and time-format handlers from here to
				// TimeFormat report what the phone shows, with the values split into individual
				// arguments.
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnPhoneShowDisplayEvent(TellaViaBasicOnPhoneShowDisplay);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnPhoneClearDisplayEvent(TellaViaBasicOnPhoneClearDisplay);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnPhoneStatusKeyLampEvent(TellaViaBasicOnPhoneStatusKeyLamp);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnPhoneStatusLampEvent(TellaViaBasicOnPhoneStatusLamp);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnPhoneShowTalkTimeEvent(TellaViaBasicOnPhoneShowTalkTime);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnPhoneDateTimeEvent(TellaViaBasicOnPhoneDateTime);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnTimeFormatEvent(TellaViaBasicOnTimeFormat);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnLogoutEvent(TellaViaBasicOnLogout);
				// From MakeCall to BreakIn, each result handler receives a requestId and a result
				// first. MakeCall, Dial, Answer, PrepareAddToConference, SetupConference, Unpark
				// and Pickup add a keyNumber; Hold adds a holdType, Park a parkNumber, and Forward
				// the forwarding settings.
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnMakeCallResultEvent(TellaViaBasicOnMakeCallResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnDialResultEvent(TellaViaBasicOnDialResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnHoldResultEvent(TellaViaBasicOnHoldResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnAnswerResultEvent(TellaViaBasicOnAnswerResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnPrepareAddToConferenceResultEvent(TellaViaBasicOnPrepareAddToConferenceResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnSetupConferenceResultEvent(TellaViaBasicOnSetupConferenceResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnForwardResultEvent(TellaViaBasicOnForwardResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnParkResultEvent(TellaViaBasicOnParkResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnUnparkResultEvent(TellaViaBasicOnUnparkResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnPickupResultEvent(TellaViaBasicOnPickupResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnDropResultEvent(TellaViaBasicOnDropResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnUnholdResultEvent(TellaViaBasicOnUnholdResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnSetupTransferResultEvent(TellaViaBasicOnSetupTransferResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCompleteTransferResultEvent(TellaViaBasicOnCompleteTransferResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnBlindTransferResultEvent(TellaViaBasicOnBlindTransferResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnRedirectResultEvent(TellaViaBasicOnRedirectResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnSwapHoldResultEvent(TellaViaBasicOnSwapHoldResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnAddToConferenceResultEvent(TellaViaBasicOnAddToConferenceResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnSecureCallResultEvent(TellaViaBasicOnSecureCallResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCompleteCallResultEvent(TellaViaBasicOnCompleteCallResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnUncompleteCallResultEvent(TellaViaBasicOnUncompleteCallResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnBreakInResultEvent(TellaViaBasicOnBreakInResult);
				// Although registered after the result handlers, RedirectionId has the same
				// (keyNumber, callKind) shape as the other call-info handlers, and its data is
				// read with ClientTellaViaBasicGetCallInfoStateRedirectionId.
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnCallInfoStateRedirectionIdEvent(TellaViaBasicOnCallInfoStateRedirectionId);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnPhoneStatusKeyIconEvent(TellaViaBasicOnPhoneStatusKeyIcon);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnPhoneStatusKeyDisplayEvent(TellaViaBasicOnPhoneStatusKeyDisplay);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnDisplayPageDesilessEvent(TellaViaBasicOnDisplayPageDesiless);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnForwardInfoEvent(TellaViaBasicOnForwardInfo);
				m_remoteAppDomainInterface.SetAppDomainTellaViaBasicDoOnIncomingCallEvent(TellaViaBasicOnIncomingCall);
				//TellaViaExpand
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneStateDisplayEvent(TellaViaExpandOnPhoneStateDisplay);
				// Handlers for the hardware-key events. Connected, DisConnected and MessageWaiting
				// carry no arguments; the others pass display text, button, hook, volume, lamp or
				// ring values.
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneStateConnectedEvent(TellaViaExpandOnPhoneStateConnected);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneStateDisConnectedEvent(TellaViaExpandOnPhoneStateDisConnected);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneButtonInfoEvent(TellaViaExpandOnPhoneButtonInfo);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneButtonStateEvent(TellaViaExpandOnPhoneButtonState);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneStateHandsetHookSwitchEvent(TellaViaExpandOnPhoneStateHandsetHookSwitch);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneStateHandsetVolumeEvent(TellaViaExpandOnPhoneStateHandsetVolume);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneStateHeadsetHookSwitchEvent(TellaViaExpandOnPhoneStateHeadsetHookSwitch);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneStateHeadsetVolumeEvent(TellaViaExpandOnPhoneStateHeadsetVolume);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneStateSpeakerHookSwitchEvent(TellaViaExpandOnPhoneStateSpeakerHookSwitch);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneStateSpeakerVolumeEvent(TellaViaExpandOnPhoneStateSpeakerVolume);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneStateLampEvent(TellaViaExpandOnPhoneStateLamp);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneStateRingEvent(TellaViaExpandOnPhoneStateRing);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnFtpEventEvent(TellaViaExpandOnFtpEvent);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnCallingPartyListEvent(TellaViaExpandOnCallingPartyList);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnTermInfoListEvent(TellaViaExpandOnTermInfoList);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnTermInfoEvent(TellaViaExpandOnTermInfo);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnMessageWaitingEvent(TellaViaExpandOnMessageWaiting);
				// The Expand result handlers, from ButtonControl to LampControl plus
				// ResetTerminal, all take (requestId, result). The Expand Phone* requests below
				// also hand back a requestId out value.
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneButtonControlResultEvent(TellaViaExpandOnPhoneButtonControlResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneSetDisplayResultEvent(TellaViaExpandOnPhoneSetDisplayResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneSetButtonInfoResultEvent(TellaViaExpandOnPhoneSetButtonInfoResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneSetHookSwitchResultEvent(TellaViaExpandOnPhoneSetHookSwitchResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneSetLampResultEvent(TellaViaExpandOnPhoneSetLampResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneSetRingResultEvent(TellaViaExpandOnPhoneSetRingResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneSetVolumeResultEvent(TellaViaExpandOnPhoneSetVolumeResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneSetStatusMessagesResultEvent(TellaViaExpandOnPhoneSetStatusMessagesResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneDisplayControlResultEvent(TellaViaExpandOnPhoneDisplayControlResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneLampControlResultEvent(TellaViaExpandOnPhoneLampControlResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnRtpEncryptionStatusEvent(TellaViaExpandOnRtpEncryptionStatus);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnResetTerminalResultEvent(TellaViaExpandOnResetTerminalResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnSystemDateTimeEvent(TellaViaExpandOnSystemDateTime);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnShortcutIconUpdateEvent(TellaViaExpandOnShortcutIconUpdate);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpandDoOnPhoneStateOffhookRequestEvent(TellaViaExpandOnPhoneStateOffhookRequest);
				//TellaViaExpSystemVm
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpSystemVmDoOnFinishPlayingVmMessageEvent(TellaViaExpSystemVmOnFinishPlayingVmMessage);
				// Voice-mail handlers. Several requests in the VM wrapper section return only a
				// requestId, so their data can reach this class only through these handlers, for
				// example box counts through VmBoxCounts.
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpSystemVmDoOnFinishRecordingVmEvent(TellaViaExpSystemVmOnFinishRecordingVm);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpSystemVmDoOnVmMessageInfoEvent(TellaViaExpSystemVmOnVmMessageInfo);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpSystemVmDoOnVmBoxInfoEvent(TellaViaExpSystemVmOnVmBoxInfo);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpSystemVmDoOnResultEvent(TellaViaExpSystemVmOnResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpSystemVmDoOnVmHazardEvent(TellaViaExpSystemVmOnVmHazard);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpSystemVmDoOnVmBoxCountsEvent(TellaViaExpSystemVmOnVmBoxCounts);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpSystemVmDoOnVmMessageCountsEvent(TellaViaExpSystemVmOnVmMessageCounts);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpSystemVmDoOnDeleteVmMessageEvent(TellaViaExpSystemVmOnDeleteVmMessage);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpSystemVmDoOnDeleteVmMessageAllEvent(TellaViaExpSystemVmOnDeleteVmMessageAll);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpSystemVmDoOnSaveVmMessageEvent(TellaViaExpSystemVmOnSaveVmMessage);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpSystemVmDoOnSaveVmMessageAllEvent(TellaViaExpSystemVmOnSaveVmMessageAll);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpSystemVmDoOnNewVmMessageEvent(TellaViaExpSystemVmOnNewVmMessage);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpSystemVmDoOnNewVmMessageAllEvent(TellaViaExpSystemVmOnNewVmMessageAll);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpSystemVmDoOnVmBoxStatusChangeEvent(TellaViaExpSystemVmOnVmBoxStatusChange);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpSystemVmDoOnSetActiveGreetingVmEvent(TellaViaExpSystemVmOnSetActiveGreetingVm);
				//TellaViaExpAcd
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpAcdDoOnAgentStateLoggedOffEvent(TellaViaExpAcdOnAgentStateLoggedOff);
				// Every agent-state handler takes only an acdGroup int.
				// ClientTellaViaExpAcdGetAcdStatus returns no state itself, so state changes reach
				// this class only here.
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpAcdDoOnAgentStateBusyAcdEvent(TellaViaExpAcdOnAgentStateBusyAcd);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpAcdDoOnAgentStateReadyEvent(TellaViaExpAcdOnAgentStateReady);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpAcdDoOnAgentStateNotReadyEvent(TellaViaExpAcdOnAgentStateNotReady);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpAcdDoOnAgentStateUnknownEvent(TellaViaExpAcdOnAgentStateUnknown);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpAcdDoOnAgentStateWorkingAfterCallEvent(TellaViaExpAcdOnAgentStateWorkingAfterCall);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpAcdDoOnResultEvent(TellaViaExpAcdOnResult);
				m_remoteAppDomainInterface.SetAppDomainTellaViaExpAcdDoOnAcdEmergencyOfferingEvent(TellaViaExpAcdOnAcdEmergencyOffering);
				//CygVideo
				m_remoteAppDomainInterface.SetAppDomainCygVideoDoOnEndVideoSessionEvent(CygVideoOnEndVideoSession);
				// Video handlers identify a session by the conferenceHandle string, the same type
				// that ClientCygVideoStartVideoSessionRequest returns and the other session
				// wrappers take.
				m_remoteAppDomainInterface.SetAppDomainCygVideoDoOnStartVideoSessionRequestEvent(CygVideoOnStartVideoSessionRequest);
				m_remoteAppDomainInterface.SetAppDomainCygVideoDoOnStartVideoSessionAnswerEvent(CygVideoOnStartVideoSessionAnswer);
				m_remoteAppDomainInterface.SetAppDomainCygVideoDoOnErrorVideoEvent(CygVideoOnErrorVideo);
				m_remoteAppDomainInterface.SetAppDomainCygVideoDoOnLicenseActivateEventEvent(CygVideoOnLicenseActivateEvent);
				m_remoteAppDomainInterface.SetAppDomainCygVideoDoOnLicenseDeActivateEventEvent(CygVideoOnLicenseDeActivateEvent);
				m_remoteAppDomainInterface.SetAppDomainCygVideoDoOnUpdateIndirectVideoMemberListEvent(CygVideoOnUpdateIndirectVideoMemberList);
				//CygLicense
				m_remoteAppDomainInterface.SetAppDomainCygLicenseDoOnLicenseInfoEventEvent(CygLicenseOnLicenseInfoEvent);
				// License handlers. Activate and DeActivate carry result, reason, error and
				// number; LicenseInfo carries an object of activated licenses; ForcedDeActivate
				// carries nothing.
				m_remoteAppDomainInterface.SetAppDomainCygLicenseDoOnLicenseActivateEventEvent(CygLicenseOnLicenseActivateEvent);
				m_remoteAppDomainInterface.SetAppDomainCygLicenseDoOnLicenseDeActivateEventEvent(CygLicenseOnLicenseDeActivateEvent);
				m_remoteAppDomainInterface.SetAppDomainCygLicenseDoOnLicenseForcedDeActivateEventEvent(CygLicenseOnLicenseForcedDeActivateEvent);
				//CygUsbDevCtrl
				m_remoteAppDomainInterface.SetAppDomainCygUsbDevCtrlDoOnDeviceEventEvent(CygUsbDevCtrlOnDeviceEvent);
				//CygRecord
				m_remoteAppDomainInterface.SetAppDomainCygRecordDoOnFileMakedEventEvent(CygRecordOnFileMakedEvent);
				// Recording handlers. FileMaked reports a result, the recording track and a file
				// name; the other three report only a result.
				m_remoteAppDomainInterface.SetAppDomainCygRecordDoOnMessageEventEvent(CygRecordOnMessageEvent);
				m_remoteAppDomainInterface.SetAppDomainCygRecordDoOnLicenseActivateEventEvent(CygRecordOnLicenseActivateEvent);
				m_remoteAppDomainInterface.SetAppDomainCygRecordDoOnLicenseDeActivateEventEvent(CygRecordOnLicenseDeActivateEvent);
				//CygLcsCollabo
				m_remoteAppDomainInterface.SetAppDomainCygLcsCollaboDoOnSelectOfficeSmartTagInfoEvent(CygLcsCollaboOnSelectOfficeSmartTagInfo);
				// Collaboration handlers keyed by session ID or SIP URI strings. Session-related
				// ones take the same int sessionId that ClientCygLcsCollaboStartSession returns.
				m_remoteAppDomainInterface.SetAppDomainCygLcsCollaboDoOnLcsSigninStatusChangeEvent(CygLcsCollaboOnLcsSigninStatusChange);
				m_remoteAppDomainInterface.SetAppDomainCygLcsCollaboDoOnUpdateLcsPresenceEvent(CygLcsCollaboOnUpdateLcsPresence);
				m_remoteAppDomainInterface.SetAppDomainCygLcsCollaboDoOnDeleteLcsPresenceBuddyEvent(CygLcsCollaboOnDeleteLcsPresenceBuddy);
				m_remoteAppDomainInterface.SetAppDomainCygLcsCollaboDoOnLcsPresenceWatcherOfferEvent(CygLcsCollaboOnLcsPresenceWatcherOffer);
				m_remoteAppDomainInterface.SetAppDomainCygLcsCollaboDoOnUpdateLcsPresenceWatcherEvent(CygLcsCollaboOnUpdateLcsPresenceWatcher);
				m_remoteAppDomainInterface.SetAppDomainCygLcsCollaboDoOnDeleteLcsPresenceWatcherEvent(CygLcsCollaboOnDeleteLcsPresenceWatcher);
				m_remoteAppDomainInterface.SetAppDomainCygLcsCollaboDoOnUpdateSessionConnectStatusChangeEvent(CygLcsCollaboOnUpdateSessionConnectStatusChange);
				m_remoteAppDomainInterface.SetAppDomainCygLcsCollaboDoOnInviteForAppShareOrWhiteBoardEvent(CygLcsCollaboOnInviteForAppShareOrWhiteBoard);
				m_remoteAppDomainInterface.SetAppDomainCygLcsCollaboDoOnErrorInfoEvent(CygLcsCollaboOnErrorInfo);
				m_remoteAppDomainInterface.SetAppDomainCygLcsCollaboDoOnReceiveMessageEvent(CygLcsCollaboOnReceiveMessage);
				m_remoteAppDomainInterface.SetAppDomainCygLcsCollaboDoOnUpdateMemberEvent(CygLcsCollaboOnUpdateMember);
				m_remoteAppDomainInterface.SetAppDomainCygLcsCollaboDoOnLicenseActivateEventEvent(CygLcsCollaboOnLicenseActivateEvent);
				m_remoteAppDomainInterface.SetAppDomainCygLcsCollaboDoOnLicenseDeActivateEventEvent(CygLcsCollaboOnLicenseDeActivateEvent);
				//CygPresence
				m_remoteAppDomainInterface.SetAppDomainCygPresenceDoOnPresenceInformationEventEvent(CygPresenceDoOnPresenceInformationEvent);
				// The presence handlers are the only group whose method names keep the Do prefix
				// (CygPresenceDoOn...). The EventKick methods they call use the same names.
				m_remoteAppDomainInterface.SetAppDomainCygPresenceDoOnSubstatusInformationEventEvent(CygPresenceDoOnSubstatusInformationEvent);
				m_remoteAppDomainInterface.SetAppDomainCygPresenceDoOnPresenceUpDateResponceEventEvent(CygPresenceDoOnPresenceUpDateResponceEvent);
				m_remoteAppDomainInterface.SetAppDomainCygPresenceDoOnPresenceResponceEventEvent(CygPresenceDoOnPresenceResponceEvent);
				//CygDataConference
				m_remoteAppDomainInterface.SetAppDomainCygDataConferenceDoOnLicenseActivateEvent(CygDataConferenceOnLicenseActivate);
				// Data-conference handlers. Invite, InviteCancel and ErrorInfo carry a gId string,
				// the same type that ClientCygDataConferenceReplyToInvite takes.
				m_remoteAppDomainInterface.SetAppDomainCygDataConferenceDoOnLicenseDeActivateEvent(CygDataConferenceOnLicenseDeActivate);
				m_remoteAppDomainInterface.SetAppDomainCygDataConferenceDoOnStartEvent(CygDataConferenceOnStart);
				m_remoteAppDomainInterface.SetAppDomainCygDataConferenceDoOnInviteEvent(CygDataConferenceOnInvite);
				m_remoteAppDomainInterface.SetAppDomainCygDataConferenceDoOnInviteCancelEvent(CygDataConferenceOnInviteCancel);
				m_remoteAppDomainInterface.SetAppDomainCygDataConferenceDoOnReplyEvent(CygDataConferenceOnReply);
				m_remoteAppDomainInterface.SetAppDomainCygDataConferenceDoOnReplyToInviteEvent(CygDataConferenceOnReplyToInvite);
				m_remoteAppDomainInterface.SetAppDomainCygDataConferenceDoOnAddMemberEvent(CygDataConferenceOnAddMember);
				m_remoteAppDomainInterface.SetAppDomainCygDataConferenceDoOnEndEvent(CygDataConferenceOnEnd);
				m_remoteAppDomainInterface.SetAppDomainCygDataConferenceDoOnLeaveEvent(CygDataConferenceOnLeave);
				m_remoteAppDomainInterface.SetAppDomainCygDataConferenceDoOnMemberListEvent(CygDataConferenceOnMemberList);
				m_remoteAppDomainInterface.SetAppDomainCygDataConferenceDoOnEndRequestEvent(CygDataConferenceOnEndRequest);
				m_remoteAppDomainInterface.SetAppDomainCygDataConferenceDoOnErrorInfoEvent(CygDataConferenceOnErrorInfo);
			}
			catch(Exception ex)
			{
				// Reached if any registration throws, including the NullReferenceException raised
				// when the first step left the interface null.
				MessageBox.Show(ex.Message, "client Event fail...");
			}

			//client event process kicker
			try
			{
				// Created only after all handlers are registered, and it replaces any EventKick an
				// earlier instance stored in the static field.
				m_eventKicker = new EventKick();
			}
			catch(Exception ex)
			{
				// If this fails, the static field keeps its previous value, which is null when no
				// instance has set it before.
				MessageBox.Show(ex.Message, "client EventKick fail...");
			}
		}

		#region:  delegate イベント処理
		/// <summary>
		/// Passes value to EventKick.NotifyLongValue on the shared kicker. It does no work of its
		/// own.
		/// </summary>
		void OnNotifyLongValueProc(int value)
		{
			//delegate callback in CRemoteAppDomain.dll

			//client event process kick
			m_eventKicker.NotifyLongValue(value);
		}

		/// <summary>
		/// Passes value to EventKick.TestA. Like every handler here, it adds no checks.
		/// </summary>
		void OnTestAProc(int value)
		{
			//delegate callback in CRemoteAppDomain.dll

			//client event process kick
			m_eventKicker.TestA(value);
		}
		#endregion

		#region:  delegate イベント処理：APIライブラリ向け
		//TellaViaBasic
		void TellaViaBasicOnLoginCompleteBySoftPhone(String extensionNumber)
		{
			// Each handler in this region runs on the thread that invokes the remote delegate and
			// passes its arguments unchanged and in order to the EventKick method of the same
			// name. m_eventKicker must be set before callbacks arrive; if it is null, the call
			// throws a NullReferenceException back to the invoking side.
			m_eventKicker.TellaViaBasicOnLoginCompleteBySoftPhone(extensionNumber);
		}

		void TellaViaBasicOnLoginCompleteByCti(String extensionNumber)
		{
			// Same payload as the softphone variant: only the extension number string, with no
			// separate device name.
			m_eventKicker.TellaViaBasicOnLoginCompleteByCti(extensionNumber);
		}

		void TellaViaBasicOnLoginErrorBySoftphone(int errorCode)
		{
			// Login failures report only an int errorCode. The code's meaning is defined by the
			// remote library, not here.
			m_eventKicker.TellaViaBasicOnLoginErrorBySoftphone(errorCode);
		}

		void TellaViaBasicOnLoginErrorByCti(int errorCode)
		{
			m_eventKicker.TellaViaBasicOnLoginErrorByCti(errorCode);
		}

		void TellaViaBasicOnLoginOverride()
		{
			// Carries no data. The only override request path in this class is
			// ClientTellaViaBasicLoginOverride, whose overrideType comes from the caller.
			m_eventKicker.TellaViaBasicOnLoginOverride();
		}

		void TellaViaBasicOnCallStateIdle(int keyNumber, int callKind)
		{
			// keyNumber and callKind together identify the call whose state changed. The same pair
			// can be passed to ClientTellaViaBasicGetCallState to read the state as an int.
			m_eventKicker.TellaViaBasicOnCallStateIdle(keyNumber,callKind);
		}

		void TellaViaBasicOnCallStateDialTone(int keyNumber, int callKind)
		{
			m_eventKicker.TellaViaBasicOnCallStateDialTone(keyNumber,callKind);
		}

		void TellaViaBasicOnCallStateDialing(int keyNumber, int callKind)
		{
			m_eventKicker.TellaViaBasicOnCallStateDialing(keyNumber,callKind);
		}

		void TellaViaBasicOnCallStateRingBack(int keyNumber, int callKind)
		{
			m_eventKicker.TellaViaBasicOnCallStateRingBack(keyNumber,callKind);
		}

		void TellaViaBasicOnCallStateBusy(int keyNumber, int callKind)
		{
			m_eventKicker.TellaViaBasicOnCallStateBusy(keyNumber,callKind);
		}

		void TellaViaBasicOnCallStateConnected(int keyNumber, int callKind)
		{
			m_eventKicker.TellaViaBasicOnCallStateConnected(keyNumber,callKind);
		}

		void TellaViaBasicOnCallStateProceeding(int keyNumber, int callKind)
		{
			// Proceeding, like every state handler except Offering, forwards exactly two ints.
			m_eventKicker.TellaViaBasicOnCallStateProceeding(keyNumber,callKind);
		}

		void TellaViaBasicOnCallStateOnHold(int keyNumber, int callKind)
		{
			m_eventKicker.TellaViaBasicOnCallStateOnHold(keyNumber,callKind);
		}

		void TellaViaBasicOnCallStateOnHoldPendingTransfer(int keyNumber, int callKind)
		{
			m_eventKicker.TellaViaBasicOnCallStateOnHoldPendingTransfer(keyNumber,callKind);
		}

		void TellaViaBasicOnCallStateUnknown(int keyNumber, int callKind)
		{
			m_eventKicker.TellaViaBasicOnCallStateUnknown(keyNumber,callKind);
		}

		void TellaViaBasicOnCallStateOffering(int keyNumber, int callKind, int callFeature)
		{
			// callFeature is forwarded as a third argument, which no other call-state handler has.
			m_eventKicker.TellaViaBasicOnCallStateOffering(keyNumber,callKind,callFeature);
		}

		void TellaViaBasicOnCallStateConferenced(int keyNumber, int callKind)
		{
			m_eventKicker.TellaViaBasicOnCallStateConferenced(keyNumber,callKind);
		}

		void TellaViaBasicOnCallStateOnHoldPendConf(int keyNumber, int callKind)
		{
			m_eventKicker.TellaViaBasicOnCallStateOnHoldPendConf(keyNumber,callKind);
		}

		void TellaViaBasicOnCallStateDisconnected(int keyNumber, int callKind)
		{
			// Disconnected is reported with the same key and call-kind pair as the earlier states
			// of that call.
			m_eventKicker.TellaViaBasicOnCallStateDisconnected(keyNumber,callKind);
		}

		void TellaViaBasicOnCallStateSpecialInfo(int keyNumber, int callKind)
		{
			m_eventKicker.TellaViaBasicOnCallStateSpecialInfo(keyNumber,callKind);
		}

		void TellaViaBasicOnCallInfoStateBearerMode(int keyNumber, int callKind)
		{
			// For BearerMode, the pull call ClientTellaViaBasicGetCallInfoStateBearerMode returns
			// a single int for this key and call kind.
			m_eventKicker.TellaViaBasicOnCallInfoStateBearerMode(keyNumber,callKind);
		}

		void TellaViaBasicOnCallInfoStateCallerId(int keyNumber, int callKind)
		{
			// The caller-ID getter returns three values for this key and call kind: the ID string,
			// an int of flags and a name string.
			m_eventKicker.TellaViaBasicOnCallInfoStateCallerId(keyNumber,callKind);
		}

		void TellaViaBasicOnCallInfoStateCalledId(int keyNumber, int callKind)
		{
			// The called-ID getter returns the same three-value shape as caller ID: ID, flags and
			// name.
			m_eventKicker.TellaViaBasicOnCallInfoStateCalledId(keyNumber,callKind);
		}

		void TellaViaBasicOnCallInfoStateRedirectingId(int keyNumber, int callKind)
		{
			m_eventKicker.TellaViaBasicOnCallInfoStateRedirectingId(keyNumber,callKind);
		}

		void TellaViaBasicOnCallInfoStateConnectedId(int keyNumber, int callKind)
		{
			m_eventKicker.TellaViaBasicOnCallInfoStateConnectedId(keyNumber,callKind);
		}

		void TellaViaBasicOnCallInfoStateOrigin(int keyNumber, int callKind)
		{
			// The origin and reason getters return a single int each, and the trunk getter returns
			// an int trunk number.
			m_eventKicker.TellaViaBasicOnCallInfoStateOrigin(keyNumber,callKind);
		}

		void TellaViaBasicOnCallInfoStateReason(int keyNumber, int callKind)
		{
			m_eventKicker.TellaViaBasicOnCallInfoStateReason(keyNumber,callKind);
		}

		void TellaViaBasicOnCallInfoStateTrunk(int keyNumber, int callKind)
		{
			m_eventKicker.TellaViaBasicOnCallInfoStateTrunk(keyNumber,callKind);
		}

		void TellaViaBasicOnPhoneShowDisplay(String dispChar, String detailStatus, int timeDisp,
			int doubleTargetArea, int cursorFlashLine, int cursorFlashFigure)
		{
			// Six values describe one display update: the display text, a detail status string and
			// four ints for time display, double-size area and cursor flash position.
			m_eventKicker.TellaViaBasicOnPhoneShowDisplay(dispChar,detailStatus,timeDisp,
				doubleTargetArea,cursorFlashLine,cursorFlashFigure);
		}

		void TellaViaBasicOnPhoneClearDisplay()
		{
			// Carries no arguments; only the clear itself is signalled.
			m_eventKicker.TellaViaBasicOnPhoneClearDisplay();
		}

		void TellaViaBasicOnPhoneStatusKeyLamp(object keyKind,object keyNumber,
			object keyLampStatus,object keyLampColor)
		{
			// All four arguments arrive as object and are passed on without conversion, so their
			// runtime type, scalar or array, is whatever the remote side supplies.
			m_eventKicker.TellaViaBasicOnPhoneStatusKeyLamp(keyKind,keyNumber,keyLampStatus,keyLampColor);
		}

		void TellaViaBasicOnPhoneStatusLamp(int lampStatus, int lampColor)
		{
			// Whole-phone lamp status and color as two ints, unlike the per-key lamp event just
			// above, which is object-typed.
			m_eventKicker.TellaViaBasicOnPhoneStatusLamp(lampStatus,lampColor);
		}

		void TellaViaBasicOnPhoneShowTalkTime( int dispMode, int dispTime, String hour,String min,String sec,
			int countSet,int row, int column)
		{
			// The time parts hour, min and sec arrive as strings, while the mode, time value,
			// count setting, row and column are ints.
			m_eventKicker.TellaViaBasicOnPhoneShowTalkTime(dispMode,dispTime,hour,min,sec,countSet,row,column);
		}

		void TellaViaBasicOnPhoneDateTime( int timeKind, int year, int month, int day,
			int hour, int min, int sec, int week)
		{
			// Unlike TellaViaExpandOnSystemDateTime, which uses strings, this date event uses
			// integer fields.
			m_eventKicker.TellaViaBasicOnPhoneDateTime(timeKind,year,month,day,hour,min,sec,week);
		}

		void TellaViaBasicOnTimeFormat(int dispLine)
		{
			m_eventKicker.TellaViaBasicOnTimeFormat(dispLine);
		}

		void TellaViaBasicOnLogout(int reason)
		{
			// Only an int reason accompanies the logout.
			m_eventKicker.TellaViaBasicOnLogout(reason);
		}

		void TellaViaBasicOnMakeCallResult(int requestId, int result, int keyNumber)
		{
			// requestId is the value ClientTellaViaBasicMakeCall returned as an out parameter. The
			// keyNumber here tells which key the call uses.
			m_eventKicker.TellaViaBasicOnMakeCallResult(requestId,result,keyNumber);
		}

		void TellaViaBasicOnDialResult(int requestId, int result, int keyNumber)
		{
			m_eventKicker.TellaViaBasicOnDialResult(requestId,result,keyNumber);
		}

		void TellaViaBasicOnHoldResult(int requestId, int result, int holdType)
		{
			// The Hold result carries a holdType in third place, where most results carry a
			// keyNumber.
			m_eventKicker.TellaViaBasicOnHoldResult(requestId,result,holdType);
		}

		void TellaViaBasicOnAnswerResult(int requestId, int result, int keyNumber)
		{
			m_eventKicker.TellaViaBasicOnAnswerResult(requestId,result,keyNumber);
		}

		void TellaViaBasicOnPrepareAddToConferenceResult(int requestId, int result, int keyNumber)
		{
			m_eventKicker.TellaViaBasicOnPrepareAddToConferenceResult(requestId,result,keyNumber);
		}

		void TellaViaBasicOnSetupConferenceResult(int requestId, int result, int keyNumber)
		{
			m_eventKicker.TellaViaBasicOnSetupConferenceResult(requestId,result,keyNumber);
		}

		void TellaViaBasicOnForwardResult(int requestId, int result, object forwardMode,
			object setMode, object destNumber, int numRingsNoAnswer)
		{
			// forwardMode, setMode and destNumber are object-typed, matching the object parameters
			// that ClientTellaViaBasicForward takes. numRingsNoAnswer is a plain int.
			m_eventKicker.TellaViaBasicOnForwardResult(requestId,result,forwardMode,setMode,
				destNumber,numRingsNoAnswer);
		}

		void TellaViaBasicOnParkResult(int requestId, int result, int parkNumber)
		{
			// The Park result returns the parkNumber the call was parked on.
			m_eventKicker.TellaViaBasicOnParkResult(requestId,result,parkNumber);
		}

		void TellaViaBasicOnUnparkResult(int requestId, int result, int keyNumber)
		{
			m_eventKicker.TellaViaBasicOnUnparkResult(requestId,result,keyNumber);
		}

		void TellaViaBasicOnPickupResult(int requestId, int result, int keyNumber)
		{
			m_eventKicker.TellaViaBasicOnPickupResult(requestId,result,keyNumber);
		}

		void TellaViaBasicOnDropResult(int requestId, int result)
		{
			// The results from Drop to BreakIn carry only requestId and result, with no key or
			// mode.
			m_eventKicker.TellaViaBasicOnDropResult(requestId,result);
		}

		void TellaViaBasicOnUnholdResult(int requestId, int result)
		{
			m_eventKicker.TellaViaBasicOnUnholdResult(requestId,result);
		}

		void TellaViaBasicOnSetupTransferResult(int requestId, int result)
		{
			m_eventKicker.TellaViaBasicOnSetupTransferResult(requestId,result);
		}

		void TellaViaBasicOnCompleteTransferResult(int requestId, int result)
		{
			m_eventKicker.TellaViaBasicOnCompleteTransferResult(requestId,result);
		}

		void TellaViaBasicOnBlindTransferResult(int requestId, int result)
		{
			m_eventKicker.TellaViaBasicOnBlindTransferResult(requestId,result);
		}

		void TellaViaBasicOnRedirectResult(int requestId, int result)
		{
			m_eventKicker.TellaViaBasicOnRedirectResult(requestId,result);
		}

		void TellaViaBasicOnSwapHoldResult(int requestId, int result)
		{
			m_eventKicker.TellaViaBasicOnSwapHoldResult(requestId,result);
		}

		void TellaViaBasicOnAddToConferenceResult(int requestId, int result)
		{
			m_eventKicker.TellaViaBasicOnAddToConferenceResult(requestId,result);
		}

		void TellaViaBasicOnSecureCallResult(int requestId, int result)
		{
			m_eventKicker.TellaViaBasicOnSecureCallResult(requestId,result);
		}

		void TellaViaBasicOnCompleteCallResult(int requestId, int result)
		{
			m_eventKicker.TellaViaBasicOnCompleteCallResult(requestId,result);
		}

		void TellaViaBasicOnUncompleteCallResult(int requestId, int result)
		{
			m_eventKicker.TellaViaBasicOnUncompleteCallResult(requestId,result);
		}

		void TellaViaBasicOnBreakInResult(int requestId, int result)
		{
			m_eventKicker.TellaViaBasicOnBreakInResult(requestId,result);
		}

		void TellaViaBasicOnCallInfoStateRedirectionId(int keyNumber, int callKind)
		{
			m_eventKicker.TellaViaBasicOnCallInfoStateRedirectionId(keyNumber,callKind);
		}

		void TellaViaBasicOnPhoneStatusKeyIcon(int keyKind, int keyNumber, int iconNumber,
			int dispFigure,int keyIconStatus, int keyIconColor)
		{
			// Describes one key icon with six ints: key kind, key number, icon number, display
			// figure, status and color.
			m_eventKicker.TellaViaBasicOnPhoneStatusKeyIcon(keyKind,keyNumber,iconNumber,dispFigure,
				keyIconStatus,keyIconColor);
		}

		void TellaViaBasicOnPhoneStatusKeyDisplay(int keyKind, int keyNumber,
			String keyDispChar, String keyDetailStatus)
		{
			// Per-key display text and detail status arrive as strings, with key kind and number
			// as ints.
			m_eventKicker.TellaViaBasicOnPhoneStatusKeyDisplay(keyKind,keyNumber,keyDispChar,keyDetailStatus);
		}

		void TellaViaBasicOnDisplayPageDesiless(int pageNumber)
		{
			// pageNumber is also returned by ClientTellaViaBasicGetDisplayPageDesiless.
			m_eventKicker.TellaViaBasicOnDisplayPageDesiless(pageNumber);
		}

		void TellaViaBasicOnForwardInfo()
		{
			// Carries no data. The forwarding settings themselves are read with
			// ClientTellaViaBasicGetForwardInfo.
			m_eventKicker.TellaViaBasicOnForwardInfo();
		}

		/// <summary>
		/// state, origin and trunkNo are ints and callerId is a string.
		/// </summary>
		void TellaViaBasicOnIncomingCall(int state, int origin, int trunkNo, String callerId)
		{
			// The incoming-call event carries the same fields that
			// ClientTellaViaBasicGetStateIncomingCall returns.
			m_eventKicker.TellaViaBasicOnIncomingCall(state,origin,trunkNo,callerId);
		}
		//TellaViaExpand
		void TellaViaExpandOnPhoneStateDisplay(String data)
		{
			// The whole display content arrives as one string.
			m_eventKicker.TellaViaExpandOnPhoneStateDisplay(data);
		}

		void TellaViaExpandOnPhoneStateConnected()
		{
			m_eventKicker.TellaViaExpandOnPhoneStateConnected();
		}

		void TellaViaExpandOnPhoneStateDisConnected()
		{
			m_eventKicker.TellaViaExpandOnPhoneStateDisConnected();
		}

		void TellaViaExpandOnPhoneButtonInfo(int keyNumber, String functionNumber, String exData)
		{
			// A single key's info: int key number plus function number and extra data as strings.
			// ClientTellaViaExpandPhoneGetButtonInfo returns the same three as objects.
			m_eventKicker.TellaViaExpandOnPhoneButtonInfo(keyNumber, functionNumber, exData);
		}

		void TellaViaExpandOnPhoneButtonState(int keyNumber, int buttonState)
		{
			m_eventKicker.TellaViaExpandOnPhoneButtonState(keyNumber, buttonState);
		}

		void TellaViaExpandOnPhoneStateHandsetHookSwitch(int hookSwitchMode)
		{
			// The handset, headset and speaker hook handlers each receive one int mode. The
			// matching volume handlers each receive one int volume.
			m_eventKicker.TellaViaExpandOnPhoneStateHandsetHookSwitch(hookSwitchMode);
		}

		void TellaViaExpandOnPhoneStateHandsetVolume(int volume)
		{
			m_eventKicker.TellaViaExpandOnPhoneStateHandsetVolume(volume);
		}

		void TellaViaExpandOnPhoneStateHeadsetHookSwitch(int hookSwitchMode)
		{
			m_eventKicker.TellaViaExpandOnPhoneStateHeadsetHookSwitch(hookSwitchMode);
		}

		void TellaViaExpandOnPhoneStateHeadsetVolume(int volume)
		{
			m_eventKicker.TellaViaExpandOnPhoneStateHeadsetVolume(volume);
		}

		void TellaViaExpandOnPhoneStateSpeakerHookSwitch(int hookSwitchMode)
		{
			m_eventKicker.TellaViaExpandOnPhoneStateSpeakerHookSwitch(hookSwitchMode);
		}

		void TellaViaExpandOnPhoneStateSpeakerVolume(int volume)
		{
			m_eventKicker.TellaViaExpandOnPhoneStateSpeakerVolume(volume);
		}

		void TellaViaExpandOnPhoneStateLamp(int keyNumber, int lightPattern,int color)
		{
			// keyNumber, lightPattern and color match the inputs of
			// ClientTellaViaExpandPhoneSetLamp and the outputs of
			// ClientTellaViaExpandPhoneGetLamp.
			m_eventKicker.TellaViaExpandOnPhoneStateLamp(keyNumber, lightPattern, color);
		}

		void TellaViaExpandOnPhoneStateRing(int ringMode, int ringVolume, int ringType)
		{
			// Ring mode, volume and type. ClientTellaViaExpandPhoneGetRing returns only the first
			// two.
			m_eventKicker.TellaViaExpandOnPhoneStateRing(ringMode, ringVolume, ringType);
		}

		void TellaViaExpandOnFtpEvent(int ftpStatus)
		{
			// Only an int status is passed for FTP transfer events.
			m_eventKicker.TellaViaExpandOnFtpEvent(ftpStatus);
		}

		void TellaViaExpandOnCallingPartyList(int otherParties,
			object termKind,object nickName,object partyNumber,object name,object jpnSyllabary)
		{
			// otherParties is an int; the five party fields are objects passed through untouched.
			m_eventKicker.TellaViaExpandOnCallingPartyList(otherParties,termKind,nickName,
				partyNumber,name,jpnSyllabary);
		}

		void TellaViaExpandOnTermInfoList(String nickName, int loginTerminals,
			object extensionNumber,object termKind,
			object ipAddress, object videoSignalingPortNumber,
			object myIpAddress, object myVideoSignalingPortNumber)
		{
			// nickName and loginTerminals are scalars; the six terminal fields are objects and go
			// to EventKick as received.
			m_eventKicker.TellaViaExpandOnTermInfoList(nickName,loginTerminals,
				extensionNumber,termKind,
				ipAddress,videoSignalingPortNumber,
				myIpAddress,myVideoSignalingPortNumber);
		}

		void TellaViaExpandOnTermInfo(String extensionNumber, int termKind,
			String ipAddress,int videoSignalingPortNumber,
			String myIpAddress,int myVideoSignalingPortNumber)
		{
			// The single-terminal form of TellaViaExpandOnTermInfoList, with scalar values.
			m_eventKicker.TellaViaExpandOnTermInfo(extensionNumber,termKind,
				ipAddress,videoSignalingPortNumber,
				myIpAddress,myVideoSignalingPortNumber);
		}

		void TellaViaExpandOnMessageWaiting()
		{
			m_eventKicker.TellaViaExpandOnMessageWaiting();
		}

		void TellaViaExpandOnPhoneButtonControlResult(int requestId, int result)
		{
			// Result for ClientTellaViaExpandPhoneButtonControl's request, keyed by requestId.
			m_eventKicker.TellaViaExpandOnPhoneButtonControlResult(requestId,result);
		}

		void TellaViaExpandOnPhoneSetDisplayResult(int requestId, int result)
		{
			m_eventKicker.TellaViaExpandOnPhoneSetDisplayResult(requestId,result);
		}

		void TellaViaExpandOnPhoneSetButtonInfoResult(int requestId, int result)
		{
			m_eventKicker.TellaViaExpandOnPhoneSetButtonInfoResult(requestId,result);
		}

		void TellaViaExpandOnPhoneSetHookSwitchResult(int requestId, int result)
		{
			m_eventKicker.TellaViaExpandOnPhoneSetHookSwitchResult(requestId,result);
		}

		void TellaViaExpandOnPhoneSetLampResult(int requestId, int result)
		{
			m_eventKicker.TellaViaExpandOnPhoneSetLampResult(requestId,result);
		}

		void TellaViaExpandOnPhoneSetRingResult(int requestId, int result)
		{
			m_eventKicker.TellaViaExpandOnPhoneSetRingResult(requestId,result);
		}

		void TellaViaExpandOnPhoneSetVolumeResult(int requestId, int result)
		{
			m_eventKicker.TellaViaExpandOnPhoneSetVolumeResult(requestId,result);
		}

		void TellaViaExpandOnPhoneSetStatusMessagesResult(int requestId, int result)
		{
			m_eventKicker.TellaViaExpandOnPhoneSetStatusMessagesResult(requestId,result);
		}

		void TellaViaExpandOnPhoneDisplayControlResult(int requestId, int result)
		{
			m_eventKicker.TellaViaExpandOnPhoneDisplayControlResult(requestId,result);
		}

		void TellaViaExpandOnPhoneLampControlResult(int requestId, int result)
		{
			m_eventKicker.TellaViaExpandOnPhoneLampControlResult(requestId,result);
		}

		void TellaViaExpandOnRtpEncryptionStatus(int status)
		{
			// Same status int that ClientTellaViaExpandGetRtpEncryptionStatus returns on request.
			m_eventKicker.TellaViaExpandOnRtpEncryptionStatus(status);
		}

		void TellaViaExpandOnResetTerminalResult(int requestId, int result)
		{
			m_eventKicker.TellaViaExpandOnResetTerminalResult(requestId,result);
		}

		void TellaViaExpandOnSystemDateTime(String year,String month,String day,
			String week,String hour,String min,String sec)
		{
			// All seven date parts are strings, and week comes before hour.
			// TellaViaBasicOnPhoneDateTime uses ints and puts week last, so the two must not be
			// mixed up.
			m_eventKicker.TellaViaExpandOnSystemDateTime(year,month,day,week,hour,min,sec);
		}

		void TellaViaExpandOnShortcutIconUpdate(int iconType, int iconIndicate)
		{
			// Two ints: icon type and indicator.
			m_eventKicker.TellaViaExpandOnShortcutIconUpdate(iconType,iconIndicate);
		}

		void TellaViaExpandOnPhoneStateOffhookRequest()
		{
			m_eventKicker.TellaViaExpandOnPhoneStateOffhookRequest();
		}
		//TellaViaExpSystemVm
		void TellaViaExpSystemVmOnFinishPlayingVmMessage()
		{
			// No arguments.
			m_eventKicker.TellaViaExpSystemVmOnFinishPlayingVmMessage();
		}

		void TellaViaExpSystemVmOnFinishRecordingVm(
			int state, String boxNo, int messageNo,
			String dateTime, String information)
		{
			// Reports the recording's state, box number string, message number, dateTime string
			// and information string.
			m_eventKicker.TellaViaExpSystemVmOnFinishRecordingVm(state, boxNo, messageNo,
				dateTime, information);
		}

		void TellaViaExpSystemVmOnVmMessageInfo(int count,

			object messageNos, object dateTimes,
			object informations, object callerName1 ,
			object callerNumber1 , object length1 ,
			object dateTimes2 , object callerName2 , object callerNumber2 ,
			object length2)
		{
			// One count followed by ten objects: message numbers, date-times and information, then
			// two sets of caller name, caller number and length.
			m_eventKicker.TellaViaExpSystemVmOnVmMessageInfo(count,

				messageNos, dateTimes,
				informations, callerName1,
				callerNumber1, length1,
				dateTimes2, callerName2, callerNumber2,
				length2);
		}

		void TellaViaExpSystemVmOnVmBoxInfo(int count,   object boxNos, object informations)
		{
			// count with two object lists, box numbers and information.
			m_eventKicker.TellaViaExpSystemVmOnVmBoxInfo(count, boxNos, informations);
		}

		void TellaViaExpSystemVmOnResult(int requestId, int result)
		{
			// Shared result handler for the VM requests, matched by requestId.
			m_eventKicker.TellaViaExpSystemVmOnResult(requestId, result);
		}

		void TellaViaExpSystemVmOnVmHazard()
		{
			m_eventKicker.TellaViaExpSystemVmOnVmHazard();
		}

		void TellaViaExpSystemVmOnVmBoxCounts(int count)
		{
			m_eventKicker.TellaViaExpSystemVmOnVmBoxCounts(count);
		}

		void TellaViaExpSystemVmOnVmMessageCounts(int count, int archive, int ogmbitmask,
			int status, int selectGreetingNo )
		{
			// Message count, archive count, greeting bitmask, status and selected greeting number,
			// all ints.
			m_eventKicker.TellaViaExpSystemVmOnVmMessageCounts(count, archive, ogmbitmask,
				status, selectGreetingNo );
		}

		void TellaViaExpSystemVmOnDeleteVmMessage(String boxNo, int messageNo,String dateTime)
		{
			// Identifies one deleted message by box string, message number and date-time string.
			m_eventKicker.TellaViaExpSystemVmOnDeleteVmMessage(boxNo, messageNo,dateTime);
		}

		void TellaViaExpSystemVmOnDeleteVmMessageAll(String boxNo)
		{
			// The All variants for delete, save and new messages carry only the box number.
			m_eventKicker.TellaViaExpSystemVmOnDeleteVmMessageAll(boxNo);
		}

		void TellaViaExpSystemVmOnSaveVmMessage(String boxNo, int messageNo)
		{
			m_eventKicker.TellaViaExpSystemVmOnSaveVmMessage(boxNo, messageNo);
		}

		void TellaViaExpSystemVmOnSaveVmMessageAll(String boxNo)
		{
			m_eventKicker.TellaViaExpSystemVmOnSaveVmMessageAll(boxNo);
		}

		void TellaViaExpSystemVmOnNewVmMessage(String boxNo, int messageNo)
		{
			m_eventKicker.TellaViaExpSystemVmOnNewVmMessage(boxNo, messageNo);
		}

		void TellaViaExpSystemVmOnNewVmMessageAll(String boxNo)
		{
			m_eventKicker.TellaViaExpSystemVmOnNewVmMessageAll(boxNo);
		}

		void TellaViaExpSystemVmOnVmBoxStatusChange(String boxNo)
		{
			m_eventKicker.TellaViaExpSystemVmOnVmBoxStatusChange(boxNo);
		}

		void TellaViaExpSystemVmOnSetActiveGreetingVm(String boxNo, int greetingNo)
		{
			// greetingNo echoes what ClientTellaViaExpSystemVmSetActiveGreetingVm sets.
			m_eventKicker.TellaViaExpSystemVmOnSetActiveGreetingVm(boxNo, greetingNo);
		}
		//TellaViaExpAcd
		void TellaViaExpAcdOnAgentStateLoggedOff(int acdGroup)
		{
			// Each ACD state handler passes only the ACD group number.
			m_eventKicker.TellaViaExpAcdOnAgentStateLoggedOff(acdGroup);
		}

		void TellaViaExpAcdOnAgentStateBusyAcd(int acdGroup)
		{
			m_eventKicker.TellaViaExpAcdOnAgentStateBusyAcd(acdGroup);
		}

		void TellaViaExpAcdOnAgentStateReady(int acdGroup)
		{
			m_eventKicker.TellaViaExpAcdOnAgentStateReady(acdGroup);
		}

		void TellaViaExpAcdOnAgentStateNotReady(int acdGroup)
		{
			m_eventKicker.TellaViaExpAcdOnAgentStateNotReady(acdGroup);
		}

		void TellaViaExpAcdOnAgentStateUnknown(int acdGroup)
		{
			m_eventKicker.TellaViaExpAcdOnAgentStateUnknown(acdGroup);
		}

		void TellaViaExpAcdOnAgentStateWorkingAfterCall(int acdGroup)
		{
			m_eventKicker.TellaViaExpAcdOnAgentStateWorkingAfterCall(acdGroup);
		}

		void TellaViaExpAcdOnResult(int requestId, int result)
		{
			// Shared result for the ACD requests, matched by requestId.
			m_eventKicker.TellaViaExpAcdOnResult(requestId, result);
		}

		void TellaViaExpAcdOnAcdEmergencyOffering(int acdGroup, int keyNumber,
			int callKind, String information)
		{
			// Emergency offering: ACD group, the key and call kind of the call, and an information
			// string.
			m_eventKicker.TellaViaExpAcdOnAcdEmergencyOffering(acdGroup, keyNumber,
				callKind, information);
		}
		//CygVideo
		void CygVideoOnEndVideoSession(String conferenceHandle)
		{
			// Only the conferenceHandle string is passed when a session ends.
			m_eventKicker.CygVideoOnEndVideoSession(conferenceHandle);
		}

		void CygVideoOnStartVideoSessionRequest(String conferenceHandle,String requestNickname,
			int repuestTerminal, String requestExtension,
			String requestIpAddress)
		{
			// An incoming session request. The handle, nickname, terminal int, extension and IP
			// address are passed on for EventKick to decide the answer made through
			// ClientCygVideoAnswerStartVideoSessionRequest.
			m_eventKicker.CygVideoOnStartVideoSessionRequest(conferenceHandle,requestNickname,
				repuestTerminal,requestExtension,
				requestIpAddress);

		}

		void CygVideoOnStartVideoSessionAnswer(String conferenceHandle,
			int answerCode, int windowsSystemErrorCode)
		{
			// answerCode plus a Windows system error code for this conferenceHandle.
			m_eventKicker.CygVideoOnStartVideoSessionAnswer(conferenceHandle,
				answerCode, windowsSystemErrorCode);
		}

		void CygVideoOnErrorVideo(int videoErrorCode,
			String makeErrorHandle, int windowsSystemErrorCode)
		{
			// A video error with its code, the handle string of the failing object and a Windows
			// system error code.
			m_eventKicker.CygVideoOnErrorVideo(videoErrorCode, makeErrorHandle, windowsSystemErrorCode);
		}

		void CygVideoOnLicenseActivateEvent(int result)
		{
			// The video license handlers carry only a result int.
			m_eventKicker.CygVideoOnLicenseActivateEvent(result);
		}

		void CygVideoOnLicenseDeActivateEvent(int result)
		{
			m_eventKicker.CygVideoOnLicenseDeActivateEvent(result);
		}

		void CygVideoOnUpdateIndirectVideoMemberList(int updateType, String videoClientHandle,
			String nickname, int terminal, String extension,
			String ipAddress, int signalingPortNumber)
		{
			// An update type and the six fields of one indirect video member.
			// ClientCygVideoGetIndirectVideoMemberList returns the same six fields as object
			// lists.
			m_eventKicker.CygVideoOnUpdateIndirectVideoMemberList(updateType, videoClientHandle,
				nickname, terminal, extension, ipAddress, signalingPortNumber);
		}
		//CygLicense
		void CygLicenseOnLicenseInfoEvent(int result, int reason,  object activateLicenses)
		{
			// activateLicenses is an object and is passed on without inspection.
			m_eventKicker.CygLicenseOnLicenseInfoEvent(result, reason,  activateLicenses);
		}

		void CygLicenseOnLicenseActivateEvent(int result, int reason, int error, int number)
		{
			// Activate and DeActivate both carry result, reason, error and number ints.
			m_eventKicker.CygLicenseOnLicenseActivateEvent(result, reason, error, number);
		}

		void CygLicenseOnLicenseDeActivateEvent(int result, int reason, int error, int number)
		{
			m_eventKicker.CygLicenseOnLicenseDeActivateEvent(result, reason, error, number);
		}

		void CygLicenseOnLicenseForcedDeActivateEvent()
		{
			// No arguments; marks a forced release.
			m_eventKicker.CygLicenseOnLicenseForcedDeActivateEvent();
		}
		//CygUsbDevCtrl
		void CygUsbDevCtrlOnDeviceEvent(int eventId)
		{
			// A USB device event reports only an int event ID.
			m_eventKicker.CygUsbDevCtrlOnDeviceEvent(eventId);
		}
		//CygRecord
		void CygRecordOnFileMakedEvent(int result, int recordingTrack, string fileName)
		{
			// recordingTrack is the same kind of int that ClientCygRecordStartRec returns.
			// fileName is the file that was produced.
			m_eventKicker.CygRecordOnFileMakedEvent(result, recordingTrack, fileName);
		}

		void CygRecordOnMessageEvent(int result)
		{
			// A recording message event carries only a result int.
			m_eventKicker.CygRecordOnMessageEvent(result);
		}

		void CygRecordOnLicenseActivateEvent(int result)
		{
			m_eventKicker.CygRecordOnLicenseActivateEvent(result);
		}

		void CygRecordOnLicenseDeActivateEvent(int result)
		{
			m_eventKicker.CygRecordOnLicenseDeActivateEvent(result);
		}
		//CygLcsCollabo
		void CygLcsCollaboOnSelectOfficeSmartTagInfo(string menuInfo)
		{
			// menuInfo is a single string describing the selected menu.
			m_eventKicker.CygLcsCollaboOnSelectOfficeSmartTagInfo(menuInfo);
		}

		void CygLcsCollaboOnLcsSigninStatusChange(int signinStatus)
		{
			// Only the new sign-in status int.
			m_eventKicker.CygLcsCollaboOnLcsSigninStatusChange(signinStatus);
		}

		void CygLcsCollaboOnUpdateLcsPresence(string buddyName, string buddySipUri, int buddyStatus)
		{
			// A buddy's name, SIP URI and status int.
			m_eventKicker.CygLcsCollaboOnUpdateLcsPresence(buddyName, buddySipUri, buddyStatus);
		}

		void CygLcsCollaboOnDeleteLcsPresenceBuddy(string buddySipUri)
		{
			m_eventKicker.CygLcsCollaboOnDeleteLcsPresenceBuddy(buddySipUri);
		}

		void CygLcsCollaboOnLcsPresenceWatcherOffer(string watcherName, string watcherSipUri)
		{
			// Watcher name and SIP URI. ClientCygLcsCollaboSetLcsPresenceWatcherStatus takes that
			// URI with a permission.
			m_eventKicker.CygLcsCollaboOnLcsPresenceWatcherOffer(watcherName, watcherSipUri);
		}

		void CygLcsCollaboOnUpdateLcsPresenceWatcher(string watcherSipUri, int permission)
		{
			m_eventKicker.CygLcsCollaboOnUpdateLcsPresenceWatcher(watcherSipUri, permission);
		}

		void CygLcsCollaboOnDeleteLcsPresenceWatcher(string watcherSipUri)
		{
			m_eventKicker.CygLcsCollaboOnDeleteLcsPresenceWatcher(watcherSipUri);
		}

		void CygLcsCollaboOnUpdateSessionConnectStatusChange(int sessionId, int sessionStatus,int sessionType)
		{
			// Session ID, status and type as three ints.
			m_eventKicker.CygLcsCollaboOnUpdateSessionConnectStatusChange(sessionId, sessionStatus,sessionType);
		}

		void CygLcsCollaboOnInviteForAppShareOrWhiteBoard(int sessionId, int sessionStatus,int sessionType,
			string memberName, string memberInfo)
		{
			// Same three session ints as the status change, plus the inviting member's name and
			// info strings.
			m_eventKicker.CygLcsCollaboOnInviteForAppShareOrWhiteBoard(sessionId, sessionStatus,sessionType,
				memberName, memberInfo);
		}

		void CygLcsCollaboOnErrorInfo(int errKind,int errInfo)
		{
			// Error kind and error detail, both ints.
			m_eventKicker.CygLcsCollaboOnErrorInfo(errKind,errInfo);
		}

		void CygLcsCollaboOnReceiveMessage(
			int sessionId, string memberName, string memberInfo, string message)
		{
			// An instant message for the given session ID, with sender name and info.
			m_eventKicker.CygLcsCollaboOnReceiveMessage(
				sessionId, memberName, memberInfo, message);
		}

		void CygLcsCollaboOnUpdateMember(
			int sessionId, string memberName, string memberInfo, int myMemberStatus)
		{
			// myMemberStatus is this user's status within the session.
			m_eventKicker.CygLcsCollaboOnUpdateMember(
				sessionId, memberName, memberInfo, myMemberStatus);
		}

		void CygLcsCollaboOnLicenseActivateEvent(int result)
		{
			m_eventKicker.CygLcsCollaboOnLicenseActivateEvent(result);
		}

		void CygLcsCollaboOnLicenseDeActivateEvent(int result)
		{
			m_eventKicker.CygLcsCollaboOnLicenseDeActivateEvent(result);
		}
		//CygPresence
		void CygPresenceDoOnPresenceInformationEvent(String nickName, String extensionNumber,
			String terminalType, String mainStatus,
			String subStatus, String comment)
		{
			// Six presence strings for one member, from nickname through comment.
			m_eventKicker.CygPresenceDoOnPresenceInformationEvent(nickName, extensionNumber,
				terminalType, mainStatus, subStatus, comment);
		}

		void CygPresenceDoOnSubstatusInformationEvent(object subStatusList)
		{
			// The substatus list arrives as a single object.
			m_eventKicker.CygPresenceDoOnSubstatusInformationEvent(subStatusList);
		}

		void CygPresenceDoOnPresenceUpDateResponceEvent(int result, int cause,
			String nickName, String extensionNumber)
		{
			// Result and cause ints plus the nickname and extension the update was for.
			m_eventKicker.CygPresenceDoOnPresenceUpDateResponceEvent(result, cause,
				nickName, extensionNumber);
		}

		void CygPresenceDoOnPresenceResponceEvent(int result, int cause, int execId)
		{
			// execId is a third int besides result and cause.
			m_eventKicker.CygPresenceDoOnPresenceResponceEvent(result, cause, execId);
		}

		//CygDataConference
		void CygDataConferenceOnLicenseActivate(int result)
		{
			// The data-conference license handlers carry only a result int.
			m_eventKicker.CygDataConferenceOnLicenseActivate(result);
		}

		void CygDataConferenceOnLicenseDeActivate(int result)
		{
			m_eventKicker.CygDataConferenceOnLicenseDeActivate(result);
		}

		void CygDataConferenceOnStart(int startCode)
		{
			// startCode is the only argument when a conference starts.
			m_eventKicker.CygDataConferenceOnStart(startCode);
		}

		void CygDataConferenceOnInvite(string gId, string masterExtension, string masterIpAddress)
		{
			// Invite and InviteCancel carry the same gId, master extension and master IP address
			// strings.
			m_eventKicker.CygDataConferenceOnInvite(gId, masterExtension, masterIpAddress);
		}

		void CygDataConferenceOnInviteCancel(string gId, string masterExtension, string masterIpAddress)
		{
			m_eventKicker.CygDataConferenceOnInviteCancel(gId, masterExtension, masterIpAddress);
		}

		void CygDataConferenceOnReply(int answerCode, string answerExtension, string answerIpAddress)
		{
			// A reply's answer code with the answering extension and IP address.
			m_eventKicker.CygDataConferenceOnReply(answerCode, answerExtension, answerIpAddress);
		}

		void CygDataConferenceOnReplyToInvite(int replyCode)
		{
			// replyToInvite reports only a code.
			m_eventKicker.CygDataConferenceOnReplyToInvite(replyCode);
		}

		void CygDataConferenceOnAddMember()
		{
			// AddMember, End and EndRequest carry no arguments.
			m_eventKicker.CygDataConferenceOnAddMember();
		}

		void CygDataConferenceOnEnd()
		{
			m_eventKicker.CygDataConferenceOnEnd();
		}

		void CygDataConferenceOnLeave(string leaveExtension, string leaveIpAddress)
		{
			// Identifies who left by extension and IP address.
			m_eventKicker.CygDataConferenceOnLeave(leaveExtension, leaveIpAddress);
		}

		void CygDataConferenceOnMemberList(object memberUserName, object memberIpAddress,
			object memberExtension, object memberParticipate, object memberIsMaster)
		{
			// Five object lists: user names, IPs, extensions, participation and master flags.
			m_eventKicker.CygDataConferenceOnMemberList(memberUserName, memberIpAddress,
				memberExtension, memberParticipate, memberIsMaster);
		}

		void CygDataConferenceOnEndRequest()
		{
			m_eventKicker.CygDataConferenceOnEndRequest();
		}

		void CygDataConferenceOnErrorInfo(int errorCode, string gId, string ipAddress)
		{
			// errorCode with the gId and IP address involved.
			m_eventKicker.CygDataConferenceOnErrorInfo(errorCode, gId, ipAddress);
		}



		#endregion:  delegate

		#region: CygCmn AppDomain送信関数

		#region:  CygCmn/* Cygnus-Client-API のブロードキャスト通信用 */

		// ブロードキャスト制御（メディアを利用する際に必要）
		public void ClientCygCmnInitialize(int mode, out int rvResult)
		{
			// This try/catch is repeated in every wrapper below. On success the remote method
			// fills rvResult and any other outs. If it throws for any reason, the bare catch
			// swallows the exception and stores S_REMOTING_NO_OBJECT, so no wrapper throws.
			// Example: if the constructor's first step failed, the interface is null, the call
			// throws NullReferenceException, and rvResult comes back as 1.
			try
			{
				m_remoteAppDomainInterface.AppDomainCygCmnInitialize(mode, out rvResult);
			}
			catch
			{
				// The compiler requires each out parameter to be assigned on every exit path. The
				// exception may come before the remote side assigned rvResult, so the catch
				// assigns it here.
				rvResult = S_REMOTING_NO_OBJECT;
			}

		}

		// ブロードキャスト制御（メディアを利用する際に必要）
		public void ClientCygCmnShutdown(out int rvResult)
		{
			try
			{
				// Shutdown takes no input and returns only rvResult.
				m_remoteAppDomainInterface.AppDomainCygCmnShutdown(out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 電話／データUI仕様の設定
		public void ClientCygCmnSetPhoneUiSpec(string phoneUiType, out int rvResult)
		{
			try
			{
				// phoneUiType is passed as a string, not a numeric code.
				m_remoteAppDomainInterface.AppDomainCygCmnSetPhoneUiSpec(phoneUiType, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// NAT/ルータ使用可否設定
		public void ClientCygCmnSetNatUse(int useNatIs, out int rvResult)
		{
			try
			{
				// useNatIs is an int switch passed straight through; any range check happens on
				// the remote side.
				m_remoteAppDomainInterface.AppDomainCygCmnSetNatUse(useNatIs, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// IPDKモード設定
		public void ClientCygCmnSetSystemMode(int systemMode, out int rvResult)
		{
			try
			{
				// The value stored here is what ClientCygCmnGetSystemMode returns later.
				m_remoteAppDomainInterface.AppDomainCygCmnSetSystemMode(systemMode, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// IPDKモード取得
		public void ClientCygCmnGetSystemMode(out int systemMode, out int rvResult)
		{
			try
			{
				// Both outs come from the remote call on success.
				m_remoteAppDomainInterface.AppDomainCygCmnGetSystemMode(out systemMode, out rvResult);
			}
			catch
			{
				// systemMode 0 here only marks the failure path, so check rvResult before using
				// systemMode.
				systemMode = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// クライアントIPアドレス設定
		public void ClientCygCmnSetLocalIpAddress(string localIpAddress, out int rvResult)
		{
			try
			{
				// The address string is passed without any format check.
				m_remoteAppDomainInterface.AppDomainCygCmnSetLocalIpAddress(localIpAddress, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// サーバ情報設定
		public void ClientCygCmnSetServerInfo(string ipAddress, int sipPortNumber, int ctiPortNumber, out int rvResult)
		{
			try
			{
				// The server address and two port numbers, SIP and CTI, go over in a single call.
				m_remoteAppDomainInterface.AppDomainCygCmnSetServerInfo(ipAddress, sipPortNumber, ctiPortNumber, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// サーバ情報取得
		public void ClientCygCmnGetServerInfo(out string ipAddress, out int sipPortNumber, out int ctiPortNumber, out int rvResult)
		{
			try
			{
				// Counterpart of ClientCygCmnSetServerInfo, returning the same three values.
				m_remoteAppDomainInterface.AppDomainCygCmnGetServerInfo(out ipAddress, out sipPortNumber, out ctiPortNumber, out rvResult);
			}
			catch
			{
				// These literals equal OUT_STR_REMOTING_NO_OBJECT and OUT_INT_REMOTING_NO_OBJECT,
				// so the failure outputs match the wrappers that use the constants.
				ipAddress = "";
				sipPortNumber = 0;
				ctiPortNumber = 0;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// E911ダイアログ表示文言の設定
		public void ClientCygCmnSetE911DialogWording(string mainDialogString, string moreInfoDialogString, out int rvResult)
		{
			try
			{
				// Both dialog texts are sent together, so setting one of them means passing the
				// other as well.
				m_remoteAppDomainInterface.AppDomainCygCmnSetE911DialogWording(mainDialogString, moreInfoDialogString, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// E911ダイアログ表示文言の取得
		public void ClientCygCmnGetE911DialogWording(out string mainDialogString, out string moreInfoDialogString, out int rvResult)
		{
			try
			{
				m_remoteAppDomainInterface.AppDomainCygCmnGetE911DialogWording(out mainDialogString, out moreInfoDialogString, out rvResult);
			}
			catch
			{
				// Both strings are reset so neither is left unassigned when the call fails.
				mainDialogString = "";
				moreInfoDialogString = "";
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// クライアントIPアドレス取得
		public void ClientCygCmnGetLocalIpAddress(out string localIpAddress, out int rvResult)
		{
			try
			{
				// Reads back the address given to ClientCygCmnSetLocalIpAddress.
				m_remoteAppDomainInterface.AppDomainCygCmnGetLocalIpAddress(out localIpAddress, out rvResult);
			}
			catch
			{
				localIpAddress = "";
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// クライアント録音再生用wavファイル検索パス設定
		public void ClientCygCmnSetWaveFilePath(string path, out int rvResult)
		{
			try
			{
				// The WAV path and the INI path are set by separate calls and read back by
				// ClientCygCmnGetWaveFilePath and ClientCygCmnGetIniFilePath.
				m_remoteAppDomainInterface.AppDomainCygCmnSetWaveFilePath(path, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}

		}

		// クライアントIni・Wavファイル検索パス設定
		public void ClientCygCmnSetIniFilePath(string path, out int rvResult)
		{
			try
			{
				m_remoteAppDomainInterface.AppDomainCygCmnSetIniFilePath(path, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// クライアント録音再生用wavファイル検索パス取得
		public void ClientCygCmnGetWaveFilePath(out string path, out int rvResult)
		{
			try
			{
				// path is reset on failure in the same way as in the INI getter.
				m_remoteAppDomainInterface.AppDomainCygCmnGetWaveFilePath(out path, out rvResult);
			}
			catch
			{
				path = "";
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// クライアントIni・Wavファイル検索パス取得
		public void ClientCygCmnGetIniFilePath(out string path, out int rvResult)
		{
			try
			{
				m_remoteAppDomainInterface.AppDomainCygCmnGetIniFilePath(out path, out rvResult);
			}
			catch
			{
				path = "";
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// スタンドアロン時無償提供設定
		public void ClientCygCmnSetLicenseFree(int useLicenseFree, string password, out int rvResult)
		{
			try
			{
				// password is passed on as given and nothing in this class stores or inspects it.
				m_remoteAppDomainInterface.AppDomainCygCmnSetLicenseFree(useLicenseFree, password, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// サーバ情報設定（TAPIのみ）
		public void ClientCygCmnSetServerInfoOnlyTapi(string ipAddress, int ctiPortNumber, int termLicensePortNumber, out int rvResult)
		{
			try
			{
				// Unlike ClientCygCmnSetServerInfo, this variant takes a CTI port and a
				// terminal-license port, with no SIP port.
				m_remoteAppDomainInterface.AppDomainCygCmnSetServerInfoOnlyTapi(ipAddress, ctiPortNumber, termLicensePortNumber, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// サーバ情報取得（TAPIのみ）
		public void ClientCygCmnGetServerInfoOnlyTapi(out string ipAddress, out int ctiPortNumber, out int termLicensePortNumber, out int rvResult)
		{
			try
			{
				m_remoteAppDomainInterface.AppDomainCygCmnGetServerInfoOnlyTapi(out ipAddress, out ctiPortNumber, out termLicensePortNumber, out rvResult);
			}
			catch
			{
				// All three data outs are reset with literals equal to the failure constants.
				ipAddress = "";
				ctiPortNumber = 0;
				termLicensePortNumber = 0;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// SIP受信ポート設定(TCP)
		public void ClientCygCmnSetLocalSipRecvPort(int minport, int maxport, out int rvResult)
		{
			try
			{
				// minport and maxport are forwarded unchecked, so whether min ≤ max is decided
				// remotely.
				m_remoteAppDomainInterface.AppDomainCygCmnSetLocalSipRecvPort(minport, maxport, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// SIP受信ポート取得(TCP)
		public void ClientCygCmnGetLocalSipRecvPort(out int minport, out int maxport, out int rvResult)
		{
			try
			{
				m_remoteAppDomainInterface.AppDomainCygCmnGetLocalSipRecvPort(out minport, out maxport, out rvResult);
			}
			catch
			{
				// Both ends of the range become 0 on failure, which is not a usable port range.
				minport = OUT_INT_REMOTING_NO_OBJECT;
				maxport = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// RTP受信ポート設定(UDP)
		public void ClientCygCmnSetLocalRtpRecvPort(int minport, int maxport, out int rvResult)
		{
			try
			{
				// Same shape as the SIP port setter, but for the RTP range.
				m_remoteAppDomainInterface.AppDomainCygCmnSetLocalRtpRecvPort(minport, maxport, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// RTP受信ポート取得(UDP)
		public void ClientCygCmnGetLocalRtpRecvPort(out int minport, out int maxport, out int rvResult)
		{
			try
			{
				// Returns the RTP range set by ClientCygCmnSetLocalRtpRecvPort.
				m_remoteAppDomainInterface.AppDomainCygCmnGetLocalRtpRecvPort(out minport, out maxport, out rvResult);
			}
			catch
			{
				minport = OUT_INT_REMOTING_NO_OBJECT;
				maxport = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// オーディオオプション情報設定
		public void ClientCygCmnSetAudioOption(int audioOption, out int rvResult)
		{
			try
			{
				// audioOption is a single int and its bits or values are interpreted remotely.
				m_remoteAppDomainInterface.AppDomainCygCmnSetAudioOption(audioOption,
					out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// オーディオオプション情報取得
		public void ClientCygCmnGetAudioOption(out int audioOption, out int rvResult)
		{
			try
			{
				m_remoteAppDomainInterface.AppDomainCygCmnGetAudioOption(out audioOption,
					out rvResult);
			}
			catch
			{
				// audioOption 0 on this path is a placeholder, not a read setting.
				audioOption = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}

		}
		// #end#  <CygCmn/*/>

		#endregion
		#region:  TellaViaBasic/* Cygnus-Client-API の通話系(基本)サービス用 */

		// 初期化(遅延起動を行う)
		public void ClientTellaViaBasicInitialize(int showWarningE911, out int rvResult)
		{
			try
			{
				// showWarningE911 is the only input. Like every wrapper, this one returns
				// immediately with rvResult and does not wait for any later event.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicInitialize(showWarningE911, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ソフトフォンログイン
		public void ClientTellaViaBasicLoginBySoftPhone(string id, string password, string extensionNumber,
			string macAddress, out int rvResult)
		{
			try
			{
				// The credentials, extension and MAC address are passed through. Completion or
				// failure is later signalled through the LoginCompleteBySoftPhone or
				// LoginErrorBySoftphone handler registered in the constructor.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicLoginBySoftPhone(id, password,extensionNumber,
					macAddress, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 電話機ログイン
		public void ClientTellaViaBasicLoginByCti(string deviceName, string id, string password, string macAddress, out int rvResult)
		{
			try
			{
				// The CTI login takes the device name first, then id, password and MAC address.
				// Its outcome handlers are LoginCompleteByCti and LoginErrorByCti.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicLoginByCti(deviceName, id, password,
					macAddress, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ログインオーバーライド(別の sipURi で SIP端末がログインしている場合)
		public void ClientTellaViaBasicLoginOverride(int overrideType, out int rvResult)
		{
			try
			{
				// overrideType is the caller's choice; the wrapper passes it on untouched.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicLoginOverride(overrideType, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ログアウト
		public void ClientTellaViaBasicLogout(out int rvResult)
		{
			try
			{
				// Logout returns only rvResult. The TellaViaBasicOnLogout handler receives a
				// reason int.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicLogout(out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 通話開始_ソフトフォンのみサポート
		public void ClientTellaViaBasicMakeCall(string dialNumber, int keyNumber, out int requestId, out int rvResult)
		{
			try
			{
				// requestId identifies this request. TellaViaBasicOnMakeCallResult receives a
				// requestId and a result as its first two arguments.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicMakeCall(dialNumber, keyNumber,
					out requestId, out rvResult);
			}
			catch
			{
				// requestId 0 comes from the failure path, so check rvResult before waiting for a
				// result with that ID.
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ダイヤル
		public void ClientTellaViaBasicDial(string dialNumber, out int requestId, out int rvResult)
		{
			try
			{
				// Dial takes no keyNumber, unlike MakeCall.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicDial(dialNumber, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ドロップ
		public void ClientTellaViaBasicDrop(int keyNumber, out int requestId, out int rvResult)
		{
			try
			{
				// keyNumber selects which call to drop.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicDrop(keyNumber, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ホールド
		public void ClientTellaViaBasicHold(out int requestId, out int rvResult)
		{
			try
			{
				// Hold takes no key, while Unhold below needs the keyNumber of the held call.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicHold(out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ホールド解除
		public void ClientTellaViaBasicUnhold(int keyNumber, out int requestId, out int rvResult)
		{
			try
			{
				// Its result arrives through TellaViaBasicOnUnholdResult, which carries no
				// keyNumber.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicUnhold(keyNumber, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 通話応答
		public void ClientTellaViaBasicAnswer(int keyNumber, out int requestId, out int rvResult)
		{
			try
			{
				// Answer targets a call by keyNumber, for example the key reported by a call-state
				// Offering event.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicAnswer(keyNumber, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 転送準備
		public void ClientTellaViaBasicSetupTransfer(int keyNumber, out int requestId, out int rvResult)
		{
			try
			{
				// Setting up a transfer takes a keyNumber; completing it takes a transferMode
				// instead.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicSetupTransfer(keyNumber, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 転送実行
		public void ClientTellaViaBasicCompleteTransfer(int transferMode, out int requestId, out int rvResult)
		{
			try
			{
				// transferMode is the only input to complete the transfer.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicCompleteTransfer(transferMode, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// #ignore Media# 転送（リダイレクト）
		public void ClientTellaViaBasicRedirect(string number, int transferMode, out int requestId, out int rvResult)
		{
			try
			{
				// Redirect passes the target number together with a transferMode.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicRedirect(number, transferMode, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 通話切替
		public void ClientTellaViaBasicSwapHold(out int requestId, out int rvResult)
		{
			try
			{
				// No inputs; swaps between the current and held calls as the remote side defines.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicSwapHold(out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 会議参加準備
		public void ClientTellaViaBasicPrepareAddToConference(int keyNumber, out int requestId, out int rvResult)
		{
			try
			{
				// Preparation is keyed by keyNumber; the follow-up AddToConference takes no key.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicPrepareAddToConference(keyNumber,
					out requestId,
					out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 会議参加
		public void ClientTellaViaBasicAddToConference(out int requestId, out int rvResult)
		{
			try
			{
				// No inputs; relies on state left by the preceding prepare call.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicAddToConference(out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 会議開始
		public void ClientTellaViaBasicSetupConference(int keyNumber, out int requestId, out int rvResult)
		{
			try
			{
				// keyNumber picks the call that starts the conference.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicSetupConference(keyNumber, out requestId,
					out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ブラインド転送
		public void ClientTellaViaBasicBlindTransfer(string number, out int requestId, out int rvResult)
		{
			try
			{
				// Only the target number is needed for a blind transfer.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicBlindTransfer(number, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 転送設定
		public void ClientTellaViaBasicForward(int numEntries, object forwardMode, object setMode,
			object destNumber, int numRingsNoAnswer, out int requestId, out int rvResult)
		{
			try
			{
				// numEntries is passed beside the object-typed forwardMode, setMode and
				// destNumber, and nothing here checks that their lengths agree with it.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicForward(numEntries, forwardMode, setMode,
					destNumber, numRingsNoAnswer, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// パーク（キー指定）
		public void ClientTellaViaBasicPark(int parkNumber, out int requestId, out int rvResult)
		{
			try
			{
				// parkNumber identifies the park slot, and the Park result echoes a parkNumber.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicPark(parkNumber, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// アンパーク（キー指定）
		public void ClientTellaViaBasicUnpark(int parkNumber, out int requestId, out int rvResult)
		{
			try
			{
				// The input is named parkNumber but goes to the unpark call. The Unpark result
				// reports a keyNumber.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicUnpark(parkNumber, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ピックアップ
		public void ClientTellaViaBasicPickup(string number, string groupNumber, out int requestId, out int rvResult)
		{
			try
			{
				// number and groupNumber are both strings passed through.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicPickup(number, groupNumber, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// #ignore Media# 秘話通話
		public void ClientTellaViaBasicSecureCall(out int requestId, out int rvResult)
		{
			try
			{
				// No inputs; applies to the current call as defined remotely.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicSecureCall(out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// コールコンプリート
		public void ClientTellaViaBasicCompleteCall(int completionMode, out int completionId, out int requestId, out int rvResult)
		{
			try
			{
				// completionId is the handle that ClientTellaViaBasicUncompleteCall takes to cancel
				// the completion.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicCompleteCall(completionMode,
					out completionId, out requestId, out rvResult);
			}
			catch
			{
				// completionId 0 is only a placeholder, so do not pass it to
				// ClientTellaViaBasicUncompleteCall after a failure.
				completionId = OUT_INT_REMOTING_NO_OBJECT;
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// コールコンプリート解除
		public void ClientTellaViaBasicUncompleteCall(int completionId, out int requestId, out int rvResult)
		{
			try
			{
				// completionId must be the value returned by ClientTellaViaBasicCompleteCall.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicUncompleteCall(completionId,
					out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 端末情報取得
		public void ClientTellaViaBasicGetDeviceInfo(out string deviceName, out string deviceExtName, out int phoneModel,
			out int phoneUiSpec, out int totalPkey, out int totalLineKey, out int totalDssKey, out int rvResult)
		{
			try
			{
				// Seven device values come back in one call: two name strings and five ints for
				// model, UI spec and key totals.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicGetDeviceInfo(out deviceName,
					out deviceExtName, out phoneModel, out phoneUiSpec, out totalPkey, out totalLineKey,
					out totalDssKey, out rvResult);
			}
			catch
			{
				// Every out is reset here, because any of them may be unassigned when the remote
				// call throws.
				deviceName = OUT_STR_REMOTING_NO_OBJECT;
				deviceExtName = OUT_STR_REMOTING_NO_OBJECT;
				phoneModel = OUT_INT_REMOTING_NO_OBJECT;
				phoneUiSpec = OUT_INT_REMOTING_NO_OBJECT;
				totalPkey = OUT_INT_REMOTING_NO_OBJECT;
				totalLineKey = OUT_INT_REMOTING_NO_OBJECT;
				totalDssKey = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 参照メソッド
		// 通話状態取得
		public void ClientTellaViaBasicGetCallState(int keyNumber, int callKind, out int callState, out int rvResult)
		{
			try
			{
				// callState is an int whose codes are defined remotely.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicGetCallState(keyNumber, callKind,
					out callState, out rvResult);
			}
			catch
			{
				callState = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 呼確認情報の回線速度通知唯通話種別取得
		public void ClientTellaViaBasicGetCallInfoStateBearerMode(int keyNumber, int callKind, out int bearerMode, out int rvResult)
		{
			try
			{
				// The bearer mode for the key and call-kind pair given by the BearerMode event.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicGetCallInfoStateBearerMode(keyNumber,
					callKind, out bearerMode, out rvResult);
			}
			catch
			{
				bearerMode = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 呼確認情報の被呼ID情報取得
		public void ClientTellaViaBasicGetCallInfoStateCalledId(int keyNumber, int callKind, out string calledId, out int calledIdFlags, out string calledName, out int rvResult)
		{
			try
			{
				// Returns the called ID, its flags and the called name together.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicGetCallInfoStateCalledId(keyNumber,
					callKind, out calledId, out calledIdFlags, out calledName, out rvResult);
			}
			catch
			{
				calledId = OUT_STR_REMOTING_NO_OBJECT;
				calledIdFlags = OUT_INT_REMOTING_NO_OBJECT;
				calledName = OUT_STR_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 呼確認情報の発呼ID情報取得
		public void ClientTellaViaBasicGetCallInfoStateCallerId(int keyNumber, int callKind, out string callerId, out int callerIdFlags, out string callerName, out int rvResult)
		{
			try
			{
				// Returns the caller ID, its flags and the caller name for the given key and call
				// kind.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicGetCallInfoStateCallerId(keyNumber,
					callKind, out callerId, out callerIdFlags, out callerName, out rvResult);
			}
			catch
			{
				callerId = OUT_STR_REMOTING_NO_OBJECT;
				callerIdFlags = OUT_INT_REMOTING_NO_OBJECT;
				callerName = OUT_STR_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 呼確認情報のリダイレクト元ID情報取得
		public void ClientTellaViaBasicGetCallInfoStateRedirectingId(int keyNumber, int callKind, out string redirectingId, out int redirectingIdFlags, out string redirectingName, out int rvResult)
		{
			try
			{
				// Same three-value shape for the redirecting party.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicGetCallInfoStateRedirectingId(keyNumber,
					callKind, out redirectingId, out redirectingIdFlags, out redirectingName, out rvResult);
			}
			catch
			{
				redirectingId = OUT_STR_REMOTING_NO_OBJECT;
				redirectingIdFlags = OUT_INT_REMOTING_NO_OBJECT;
				redirectingName = OUT_STR_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 呼確認情報の発発信元情報取得
		public void ClientTellaViaBasicGetCallInfoStateOrigin(int keyNumber, int callKind, out int origin, out int rvResult)
		{
			try
			{
				// origin is a single int for the pair.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicGetCallInfoStateOrigin(keyNumber,
					callKind, out origin, out rvResult);
			}
			catch
			{
				origin = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 呼確認情報の呼種別情報取得
		public void ClientTellaViaBasicGetCallInfoStateReason(int keyNumber, int callKind, out int reason, out int rvResult)
		{
			try
			{
				// reason is a single int for the pair.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicGetCallInfoStateReason(keyNumber,
					callKind, out reason, out rvResult);
			}
			catch
			{
				reason = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 呼確認情報の被呼接続ID情報取得
		public void ClientTellaViaBasicGetCallInfoStateConnectedId(int keyNumber, int callKind, out string connectedId, out int connectedIdFlags, out string connectedName, out int rvResult)
		{
			try
			{
				// Connected ID, flags and name for the party actually connected.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicGetCallInfoStateConnectedId(keyNumber,
					callKind, out connectedId, out connectedIdFlags, out connectedName, out rvResult);
			}
			catch
			{
				connectedId = OUT_STR_REMOTING_NO_OBJECT;
				connectedIdFlags = OUT_INT_REMOTING_NO_OBJECT;
				connectedName = OUT_STR_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 呼確認情報のトランク番号情報取得
		public void ClientTellaViaBasicGetCallInfoStateTrunk(int keyNumber, int callKind, out int trunkNo, out int rvResult)
		{
			try
			{
				// Returns the trunk number as an int.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicGetCallInfoStateTrunk(keyNumber,
					callKind, out trunkNo, out rvResult);
			}
			catch
			{
				trunkNo = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// #ignore Media# ブレイクイン
		public void ClientTellaViaBasicBreakIn(string number, int type, int keyNumber, out int requestId, out int rvResult)
		{
			try
			{
				// Takes the number, a type and a keyNumber, and returns a requestId that the
				// BreakIn result handler can be matched against.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicBreakIn(number, type, keyNumber,
					out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 呼確認情報の被転送発発信元情報取得
		public void ClientTellaViaBasicGetCallInfoStateRedirectionId(int keyNumber, int callKind, out string redirectionId, out int redirectionIdFlags, out string redirectionName, out int rvResult)
		{
			try
			{
				// Same shape as the other ID getters, for the redirection party.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicGetCallInfoStateRedirectionId(keyNumber,
					callKind, out redirectionId, out redirectionIdFlags, out redirectionName, out rvResult);
			}
			catch
			{
				redirectionId = OUT_STR_REMOTING_NO_OBJECT;
				redirectionIdFlags = OUT_INT_REMOTING_NO_OBJECT;
				redirectionName = OUT_STR_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ログインオプションコード設定
		public void ClientTellaViaBasicSetLoginOption(int loginOptionCode, out int rvResult)
		{
			try
			{
				// loginOptionCode is forwarded; when it takes effect relative to login is decided
				// remotely.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicSetLoginOption(loginOptionCode, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 着信携帯メール通知画面応答
		public void ClientTellaViaBasicGetDisplayPageDesiless(out int pageNumber, out int rvResult)
		{
			try
			{
				// Pull counterpart of the DisplayPageDesiless event, returning the same
				// pageNumber.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicGetDisplayPageDesiless(out pageNumber, out rvResult);
			}
			catch
			{
				pageNumber = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 転送情報取得
		public void ClientTellaViaBasicGetForwardInfo(out int dndSet, out string addressOfUncondInternal, out string addressOfUncondExternal, out string addressOfBusyInternal, out string addressOfBusyExternal, out string addressOfNoAnswInternal, out string addressOfNoAnswExternal, out string addressOfDualRingInternal, out string addressOfDualRingExternal, out int numRingsNoAnswer, out int rvResult)
		{
			try
			{
				// Returns the do-not-disturb flag, eight forwarding addresses, internal and
				// external, for unconditional, busy, no-answer and dual-ring, and the no-answer
				// ring count.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicGetForwardInfo(out dndSet,
					out addressOfUncondInternal, out addressOfUncondExternal, out addressOfBusyInternal,
					out addressOfBusyExternal, out addressOfNoAnswInternal, out addressOfNoAnswExternal,
					out addressOfDualRingInternal, out addressOfDualRingExternal, out numRingsNoAnswer, out rvResult);
			}
			catch
			{
				// All ten data outs are reset, so a failed call never leaves any address
				// unassigned.
				dndSet = OUT_INT_REMOTING_NO_OBJECT;
				addressOfUncondInternal = OUT_STR_REMOTING_NO_OBJECT;
				addressOfUncondExternal = OUT_STR_REMOTING_NO_OBJECT;
				addressOfBusyInternal = OUT_STR_REMOTING_NO_OBJECT;
				addressOfBusyExternal = OUT_STR_REMOTING_NO_OBJECT;
				addressOfNoAnswInternal = OUT_STR_REMOTING_NO_OBJECT;
				addressOfNoAnswExternal = OUT_STR_REMOTING_NO_OBJECT;
				addressOfDualRingInternal = OUT_STR_REMOTING_NO_OBJECT;
				addressOfDualRingExternal = OUT_STR_REMOTING_NO_OBJECT;
				numRingsNoAnswer = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// フック操作（端末側も状態変更されるタイミングで無効化API API呼出）
		public void ClientTellaViaBasicPhoneOperateHook(int hookState, out int rvResult)
		{
			try
			{
				// hookState is passed as an int to drive the hook.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicPhoneOperateHook(hookState, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ハンドセットハンドセットOUTポジション取得
		public void ClientTellaViaBasicGetPhoneOperateHookAvailability(out int hookAvailability, out int rvResult)
		{
			try
			{
				// hookAvailability is read as an int; 0 on the failure path is a placeholder.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicGetPhoneOperateHookAvailability(
					out hookAvailability, out rvResult);
			}
			catch
			{
				hookAvailability = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// キー操作
		public void ClientTellaViaBasicPhoneOperateKey(int keyKind, int keyNumber,
			int buttonStatus, out int rvResult)
		{
			try
			{
				// keyKind, keyNumber and buttonStatus describe a single key press or release.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicPhoneOperateKey(keyKind,
					keyNumber, buttonStatus, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 着信取得
		public void ClientTellaViaBasicGetStateIncomingCall(out int origin, out int trunkNo, out string callerId, out int rvResult)
		{
			try
			{
				// Pull form of the incoming-call data; the event version also carries a state int.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicGetStateIncomingCall(out origin, out trunkNo, out callerId, out rvResult);
			}
			catch
			{
				origin = OUT_INT_REMOTING_NO_OBJECT;
				trunkNo = OUT_INT_REMOTING_NO_OBJECT;
				callerId = OUT_STR_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 自分の内線番号
		public void ClientTellaViaBasicGetSipRegistExtensionNumber(out string extensionNumber, out int rvResult)
		{
			try
			{
				// The extension this client registered with, as a string.
				m_remoteAppDomainInterface.AppDomainTellaViaBasicGetSipRegistExtensionNumber(out extensionNumber, out rvResult);
			}
			catch
			{
				extensionNumber = OUT_STR_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}
		#endregion // end region TellaViaBasic/

		#region:  CygRecord/* Cygnus-Client-API の録音亜Service用 */
		/// <summary>
		/// confirmSwitch is an int switch that ClientCygRecordGetLiveRecConfirmToneSwitch reads
		/// back.
		/// </summary>
		public void ClientCygRecordSetLiveRecConfirmToneSwitch(int confirmSwitch, out int rvResult)
		{
			try
			{
				m_remoteAppDomainInterface.AppDomainCygRecordSetLiveRecConfirmToneSwitch(confirmSwitch, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		public void ClientCygRecordGetLiveRecConfirmToneSwitch(out int confirmSwitch, out int rvResult)
		{
			try
			{
				// On failure confirmSwitch becomes 0 along with rvResult 1.
				m_remoteAppDomainInterface.AppDomainCygRecordGetLiveRecConfirmToneSwitch(out confirmSwitch, out rvResult);
			}
			catch
			{
				confirmSwitch = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		public void ClientCygRecordStartRec(out int recordingTrack, out int rvResult)
		{
			try
			{
				// recordingTrack is the track handle that StopRec, SuspendRec, ResumeRec and
				// MakeRecordFile take as input.
				m_remoteAppDomainInterface.AppDomainCygRecordStartRec(out recordingTrack, out rvResult);
			}
			catch
			{
				// A 0 track here comes from the failure path and should not be passed to the stop
				// or suspend calls.
				recordingTrack = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		public void ClientCygRecordStopRec(int recordingTrack, out int rvResult)
		{
			try
			{
				// Stops the track returned by ClientCygRecordStartRec.
				m_remoteAppDomainInterface.AppDomainCygRecordStopRec(recordingTrack, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		public void ClientCygRecordSuspendRec(int recordingTrack, out int rvResult)
		{
			try
			{
				// Suspend and ResumeRec both take the same recordingTrack.
				m_remoteAppDomainInterface.AppDomainCygRecordSuspendRec(recordingTrack, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		public void ClientCygRecordPlayRecordFile(string path, string fileName, out int rvResult)
		{
			try
			{
				// path and fileName are passed as separate strings.
				m_remoteAppDomainInterface.AppDomainCygRecordPlayRecordFile(path, fileName, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		public void ClientCygRecordStopRecordFile(out int rvResult)
		{
			try
			{
				// No inputs; stops the playback started by ClientCygRecordPlayRecordFile.
				m_remoteAppDomainInterface.AppDomainCygRecordStopRecordFile(out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		public void ClientCygRecordMakeRecordFile(int recordingTrack, string path,
			string name, out int rvResult)
		{
			try
			{
				// Builds a file from a recorded track, named by the given path and name. The
				// CygRecordOnFileMakedEvent handler reports a result, track and file name.
				m_remoteAppDomainInterface.AppDomainCygRecordMakeRecordFile(
					recordingTrack, path, name, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		public void ClientCygRecordGetRecordFile( out string file, out int rvResult)
		{
			try
			{
				// file comes back as one string.
				m_remoteAppDomainInterface.AppDomainCygRecordGetRecordFile(out file,out rvResult);
			}
			catch
			{
				file = OUT_STR_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}


		public void ClientCygRecordSetRecordType(int formatType, out int rvResult)
		{
			try
			{
				// formatType is the setting that ClientCygRecordGetRecordType returns.
				m_remoteAppDomainInterface.AppDomainCygRecordSetRecordType(formatType,
					out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		/// <summary>
		/// formatType is reset to 0 on failure.
		/// </summary>
		public void ClientCygRecordGetRecordType(out int formatType, out int rvResult)
		{
			try
			{
				m_remoteAppDomainInterface.AppDomainCygRecordGetRecordType(
					out formatType, out rvResult);
			}
			catch
			{
				formatType = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		public void ClientCygRecordSetLiveRecConfirmToneConfig(string file,
			int confirmCyclePlayType, int confirmCycleInterval, out int rvResult)
		{

			try
			{
				// A tone file plus two ints for play type and interval.
				m_remoteAppDomainInterface.AppDomainCygRecordSetLiveRecConfirmToneConfig(
					file, confirmCyclePlayType, confirmCycleInterval, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		public void ClientCygRecordGetLiveRecConfirmToneConfig(out string file,
			out int confirmCyclePlayType, out int confirmCycleInterval, out int rvResult)
		{
			try
			{
				// Returns the three values set by ClientCygRecordSetLiveRecConfirmToneConfig.
				m_remoteAppDomainInterface.AppDomainCygRecordGetLiveRecConfirmToneConfig(
					out file, out confirmCyclePlayType, out confirmCycleInterval, out rvResult);
			}
			catch
			{
				file = OUT_STR_REMOTING_NO_OBJECT;
				confirmCyclePlayType = OUT_INT_REMOTING_NO_OBJECT;
				confirmCycleInterval = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		public void ClientCygRecordPlayAnswerMessage(string path, string fileName,
			int playPatarnType, out int rvResult)
		{
			try
			{
				// playPatarnType selects how the answer message file is played.
				m_remoteAppDomainInterface.AppDomainCygRecordPlayAnswerMessage(path,
					fileName, playPatarnType, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		/// <summary>
		/// No inputs; stops the answer message started by ClientCygRecordPlayAnswerMessage.
		/// </summary>
		public void ClientCygRecordStopAnswerMessage(out int rvResult)
		{
			try
			{
				m_remoteAppDomainInterface.AppDomainCygRecordStopAnswerMessage(out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		/// <summary>
		/// type selects the record source as an int.
		/// </summary>
		public void ClientCygRecordSetRecordSource(int type, out int rvResult)
		{
			try
			{
				m_remoteAppDomainInterface.AppDomainCygRecordSetRecordSource(type, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		public void ClientCygRecordSetSoundCardInputForAda(int deviceId, out int rvResult)
		{
			try
			{
				// deviceId selects the sound card input.
				m_remoteAppDomainInterface.AppDomainCygRecordSetSoundCardInputForAda(
					deviceId, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		/// <summary>
		/// type selects where recorded files play out.
		/// </summary>
		public void ClientCygRecordSetRecFilePlayOutput(int type, out int rvResult)
		{
			try
			{
				m_remoteAppDomainInterface.AppDomainCygRecordSetRecFilePlayOutput(
					type, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		/// <summary>
		/// deviceId selects the sound card output.
		/// </summary>
		public void ClientCygRecordSetSoundCardOutputForAda(int deviceId, out int rvResult)
		{

			try
			{
				m_remoteAppDomainInterface.AppDomainCygRecordSetSoundCardOutputForAda(
					deviceId, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		/// <summary>
		/// type selects where answer messages play out.
		/// </summary>
		public void ClientCygRecordSetAnsMessageOutput(int type, out int rvResult)
		{
			try
			{
				m_remoteAppDomainInterface.AppDomainCygRecordSetAnsMessageOutput(
					type, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		public void ClientCygRecordInitialize(int licenseDeActivateMode, out int rvResult)
		{
			try
			{
				// licenseDeActivateMode is the only initialization input; the video, collaboration
				// and data-conference initializers take the same kind of argument.
				m_remoteAppDomainInterface.AppDomainCygRecordInitialize(
					licenseDeActivateMode, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		public void ClientCygRecordShutdown(int licenseRelease, out int rvResult)
		{
			try
			{
				// licenseRelease is an int flag passed to shutdown.
				m_remoteAppDomainInterface.AppDomainCygRecordShutdown(licenseRelease, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		public void ClientCygRecordResumeRec(int recordingTrack, out int rvResult)
		{
			try
			{
				// Resumes a track previously suspended with ClientCygRecordSuspendRec.
				m_remoteAppDomainInterface.AppDomainCygRecordResumeRec(recordingTrack, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}
		#endregion

		#region:  TellaViaExpand/* Cygnus-Client-API のハードキー制御用 */

		// 端末リセット
		public void ClientTellaViaExpandResetTerminal(out int requestId, out int rvResult)
		{
			try
			{
				// Returns a requestId, and the ResetTerminal result handler receives requestId and
				// result.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandResetTerminal(out requestId,
					out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// LCD表示文字ビット列の取得
		public void ClientTellaViaExpandPhoneGetDisplay(out string displayChar, out int rvResult)
		{
			try
			{
				// The display content as one string.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandPhoneGetDisplay(out displayChar, out rvResult);
			}
			catch
			{
				displayChar = OUT_STR_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ボタン情報取得
		public void ClientTellaViaExpandPhoneGetButtonInfo(out object keyNumber, out object functionNumber,
			out object exData, out int rvResult)
		{
			try
			{
				// All three data outs are objects, so callers cast them according to what the
				// remote side returns.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandPhoneGetButtonInfo(out keyNumber,
					out functionNumber, out exData, out rvResult);
			}
			catch
			{
				// Each object out becomes null on failure, so casts must be guarded.
				keyNumber = OUT_OBJ_REMOTING_NO_OBJECT;
				functionNumber = OUT_OBJ_REMOTING_NO_OBJECT;
				exData = OUT_OBJ_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// フック取得
		public void ClientTellaViaExpandPhoneGetHookSwitch(out int hookSwitchDev,
			out int hookSwitchMode, out int rvResult)
		{
			try
			{
				// Returns which device is active and its hook mode.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandPhoneGetHookSwitch(
					out hookSwitchDev, out hookSwitchMode, out rvResult);
			}
			catch
			{
				hookSwitchDev = OUT_INT_REMOTING_NO_OBJECT;
				hookSwitchMode = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ランプ取得
		public void ClientTellaViaExpandPhoneGetLamp(int keyNumber, out int lightPattern, out int color, out int rvResult)
		{
			try
			{
				// keyNumber is an input; lightPattern and color are outputs for that key.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandPhoneGetLamp(keyNumber,
					out lightPattern, out color, out rvResult);
			}
			catch
			{
				lightPattern = OUT_INT_REMOTING_NO_OBJECT;
				color = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 着信音取得
		public void ClientTellaViaExpandPhoneGetRing(out int ringMode, out int ringVolume,
			out int rvResult)
		{
			try
			{
				// Only mode and volume are returned, with no ring type.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandPhoneGetRing(
					out ringMode, out ringVolume, out rvResult);
			}
			catch
			{
				ringMode = OUT_INT_REMOTING_NO_OBJECT;
				ringVolume = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// スピーカ音量取得
		public void ClientTellaViaExpandPhoneGetVolume(int hookSwitchDev, out int volume,
			out int rvResult)
		{
			try
			{
				// hookSwitchDev selects which device's volume is read.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandPhoneGetVolume(
					hookSwitchDev, out volume, out rvResult);
			}
			catch
			{
				volume = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ボタン操作実行
		public void ClientTellaViaExpandPhoneButtonControl(int keyNumber, int buttonState,
			out int requestId, out int rvResult)
		{
			try
			{
				// Each Expand Phone* command returns a requestId for its asynchronous result.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandPhoneButtonControl(
					keyNumber, buttonState, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// LCD表示ビット列書込み
		public void ClientTellaViaExpandPhoneSetDisplay(int row, int column, string data,
			out int requestId, out int rvResult)
		{
			try
			{
				// row and column place the data string on the display.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandPhoneSetDisplay(row, column,
					data, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ボタン情報書込み
		public void ClientTellaViaExpandPhoneSetButtonInfo(int keyNumber,
			string functionNumber, string exData, out int requestId, out int rvResult)
		{
			try
			{
				// Writes a key's function number and extra data as strings.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandPhoneSetButtonInfo(keyNumber,
					functionNumber, exData, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// フック操作
		public void ClientTellaViaExpandPhoneSetHookSwitch(int hookSwitchDev, int hookSwitch,
			out int requestId, out int rvResult)
		{
			try
			{
				// hookSwitchDev selects the device and hookSwitch is the new state.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandPhoneSetHookSwitch(hookSwitchDev,
					hookSwitch, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ランプ操作
		public void ClientTellaViaExpandPhoneSetLamp(int keyNumber,
			int lightPattern, int color, out int requestId, out int rvResult)
		{
			try
			{
				// Sets a key's lamp pattern and color; the same values can be read with
				// ClientTellaViaExpandPhoneGetLamp.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandPhoneSetLamp(keyNumber,
					lightPattern, color, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 着信音操作
		public void ClientTellaViaExpandPhoneSetRing(int ringMode, int ringVolume,
			int ringType, out int requestId, out int rvResult)
		{
			try
			{
				// Takes ring mode, volume and type, one more value than the getter returns.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandPhoneSetRing(ringMode,
					ringVolume, ringType, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// スピーカ音量操作
		public void ClientTellaViaExpandPhoneSetVolume(int hookSwitchDev, int volume,
			out int requestId, out int rvResult)
		{
			try
			{
				// Takes the device and the new volume.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandPhoneSetVolume(hookSwitchDev,
					volume, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// キャラクタボリューム操作
		public void ClientTellaViaExpandSetVolume(int item,
			int volume, out int rvResult)
		{
			try
			{
				// item selects which volume is changed, unlike the per-device
				// ClientTellaViaExpandPhoneSetVolume.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandSetVolume(item,
					volume, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// キャラクタボリューム取得
		public void ClientTellaViaExpandGetVolume(int item,
			out int volume, out int rvResult)
		{
			try
			{
				// Reads the volume for the given item.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandGetVolume(item,
					out volume, out rvResult);
			}
			catch
			{
				volume = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 暗号化設定
		public void ClientTellaViaExpandSetEncryption(int enableEncryption,
			out int rvResult)
		{
			try
			{
				// enableEncryption is an int switch.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandSetEncryption(
					enableEncryption, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 暗号化取得
		public void ClientTellaViaExpandGetEncryption(out int enableEncryption,
			out int rvResult)
		{
			try
			{
				// Returns the switch set by ClientTellaViaExpandSetEncryption.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandGetEncryption(
					out enableEncryption, out rvResult);
			}
			catch
			{
				enableEncryption = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// RTP受信警告チェック設定
		public void ClientTellaViaExpandSetRtpReciveAlarmConfig(string file, out int rvResult)
		{
			try
			{
				// file names the alarm configuration passed to the remote side.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandSetRtpReciveAlarmConfig(
					file, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// RTP受信警告チェック取得
		public void ClientTellaViaExpandGetRtpReciveAlarmConfig(out string file,
			out int rvResult)
		{
			try
			{
				// file is reset on failure.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandGetRtpReciveAlarmConfig(
					out file, out rvResult);
			}
			catch
			{
				file = OUT_STR_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// FTPファイルGET(自動設定リスト取得)
		public void ClientTellaViaExpandGetFtpFilesInfo(string saveDirectory, string getDirectory,
			out int rvResult)
		{
			try
			{
				// Local save directory and remote get directory for the list fetch.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandGetFtpFilesInfo(
					saveDirectory, getDirectory, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// FTPファイルGET(自動設定ファイルGET)
		public void ClientTellaViaExpandGetFtpFilesAuto(string saveDirectory, string getDirectory,
			out int rvResult)
		{
			try
			{
				// Same two directories, for the automatic file fetch.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandGetFtpFilesAuto(
					saveDirectory, getDirectory, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// FTPファイルGET(手動設定GET)
		public void ClientTellaViaExpandGetFtpFilesManual(string ftpServerAddress, string loginId,
			string loginPassword, string saveDirectory, string getDirectory,
			string getFileList, out int rvResult)
		{
			try
			{
				// Manual fetch passes the server address, login ID and password, and the
				// directories and file list. The credentials are forwarded as given. Progress
				// arrives through the FtpEvent handler as a status int.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandGetFtpFilesManual(ftpServerAddress,
					loginId, loginPassword, saveDirectory, getDirectory, getFileList, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 発着信表示一覧取得
		public void ClientTellaViaExpandGetCallingPartyList(out int rvResult)
		{
			try
			{
				// Returns only rvResult; the list itself comes in through the CallingPartyList
				// handler.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandGetCallingPartyList(out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 端末一覧表示（任意のニックネーム）
		public void ClientTellaViaExpandGetTermInfoListByNickName(string nickName, out int rvResult)
		{
			try
			{
				// Requests terminal info by nickname. The list comes in through the TermInfoList
				// handler.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandGetTermInfoListByNickName(nickName,
					out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 端末情報（任意の内線番号）
		public void ClientTellaViaExpandGetTermInfoByExtensionNumber(string extensionNumber, out int rvResult)
		{
			try
			{
				// Requests one terminal by extension. The data comes in through the TermInfo
				// handler.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandGetTermInfoByExtensionNumber(
					extensionNumber, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// メールランプ状態取得
		public void ClientTellaViaExpandGetMassageWaiting(out int messageWaitLamp,
			out int rvResult)
		{
			try
			{
				// messageWaitLamp is the lamp state int.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandGetMassageWaiting(
					out messageWaitLamp, out rvResult);
			}
			catch
			{
				messageWaitLamp = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 状態通知（発着信・ボタン・運用）
		public void ClientTellaViaExpandPhoneSetStatusMessages(int phoneStates, int buttonModes,
			int buttonStates, out int requestId, out int rvResult)
		{
			try
			{
				// Three masks select which phone, button-mode and button-state messages are sent.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandPhoneSetStatusMessages(
					phoneStates, buttonModes, buttonStates,
					out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 状態通知状態取得（発着信・ボタン・運用）
		public void ClientTellaViaExpandPhoneGetStatusMessages(out int phoneStates,
			out int buttonModes, out int buttonStates, out int rvResult)
		{
			try
			{
				// Reads back the three masks set above.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandPhoneGetStatusMessages(
					out phoneStates, out buttonModes, out buttonStates, out rvResult);
			}
			catch
			{
				// All three masks become 0 on failure.
				phoneStates = OUT_INT_REMOTING_NO_OBJECT;
				buttonModes = OUT_INT_REMOTING_NO_OBJECT;
				buttonStates = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// LCD表示アイドル表示周期設定
		public void ClientTellaViaExpandPhoneDisplayControl(int mode, int row,
			out int requestId, out int rvResult)
		{
			try
			{
				// mode and row control the idle display cycle.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandPhoneDisplayControl(
					mode, row, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ランプ操作(アイドル表示周期)
		public void ClientTellaViaExpandPhoneLampControl(int mode, int numEntries,
			object keyNumber, out int requestId, out int rvResult)
		{
			try
			{
				// keyNumber is an object holding numEntries keys, and nothing here checks that the
				// two agree.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandPhoneLampControl(
					mode, numEntries, keyNumber, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 暗号化状態
		public void ClientTellaViaExpandGetRtpEncryptionStatus(out int status,
			out int rvResult)
		{
			try
			{
				// Pull counterpart of the RtpEncryptionStatus event.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandGetRtpEncryptionStatus(
					out status, out rvResult);
			}
			catch
			{
				status = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// #ignore Media# インストール
		public void ClientTellaViaExpandInstallConsolePKey(int keyType, out int rvResult)
		{
			try
			{
				// keyType selects the console key set to install.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandInstallConsolePKey(
					keyType, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// #ignore Media# アンインストール
		public void ClientTellaViaExpandUninstallConsolePKey(out int rvResult)
		{
			try
			{
				// No inputs; removes the console key set.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandUninstallConsolePKey(
					out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// #ignore Media# オプションインストール
		public void ClientTellaViaExpandInstallOptionPKey(int keyType, out int rvResult)
		{
			try
			{
				// keyType selects the option key set to install.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandInstallOptionPKey(
					keyType, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// #ignore Media# オプションアンインストール
		public void ClientTellaViaExpandUninstallOptionPKey(out int rvResult)
		{
			try
			{
				// No inputs; removes the option key set.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandUninstallOptionPKey(
					out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// #ignore Media# トークモード指定
		public void ClientTellaViaExpandSetTalkMode(int talkMode,out int rvResult)
		{
			try
			{
				// talkMode is passed as an int.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandSetTalkMode(talkMode,out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ソフトフォンプログラムの日時情報を取得する
		public void ClientTellaViaExpandGetSystemDateTime(out int rvResult)
		{
			try
			{
				// Returns only rvResult; the date and time come in through the SystemDateTime
				// handler as strings.
				m_remoteAppDomainInterface.AppDomainTellaViaExpandGetSystemDateTime(out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}
		#endregion
		#region:  TellaViaExpSystemVm/* Cygnus-Client-API のVM機能用 */

		// 初期化
		public void ClientTellaViaExpSystemVmInitializeVm(out int requestId, out int rvResult)
		{
			try
			{
				// The VM requests from here on return only a requestId, and their outcomes arrive
				// through the VM handlers registered in the constructor.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmInitializeVm(out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 着信メッセージ蓄積ＢＯＸ書込
		public void ClientTellaViaExpSystemVmSetEventVmBox(string boxNo, out int requestId, out int rvResult)
		{
			try
			{
				// boxNo is a string box identifier.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmSetEventVmBox(boxNo, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ＢＯＸ情報取得
		public void ClientTellaViaExpSystemVmGetVmBoxCounts(out int requestId, out int rvResult)
		{
			try
			{
				// The count comes in through the VmBoxCounts handler.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmGetVmBoxCounts(out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ＢＯＸ情報一覧取得
		public void ClientTellaViaExpSystemVmGetVmBoxLists(int type, out int requestId, out int rvResult)
		{
			try
			{
				// type selects which box list to fetch; entries come in through the VmBoxInfo
				// handler.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmGetVmBoxLists(type,
					out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 終了
		public void ClientTellaViaExpSystemVmShutdownVm(out int requestId, out int rvResult)
		{
			try
			{
				// No inputs; ends the VM session.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmShutdownVm(out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 通話録音
		public void ClientTellaViaExpSystemVmStartCallRecordingVm(out int requestId, out int rvResult)
		{
			try
			{
				// Starts recording the current call into VM.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmStartCallRecordingVm(out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 通話録音ＢＯＸ書込
		public void ClientTellaViaExpSystemVmSetCallRecordingVmBox(string boxNo, out int requestId, out int rvResult)
		{
			try
			{
				// Writes the call recording into the given box.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmSetCallRecordingVmBox(boxNo, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 通話録音停止
		public void ClientTellaViaExpSystemVmStopCallRecordingVm(out int requestId, out int rvResult)
		{
			try
			{
				// Stops the call recording.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmStopCallRecordingVm(out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 停止
		public void ClientTellaViaExpSystemVmPauseVm(out int requestId, out int rvResult)
		{
			try
			{
				// Pause and RestartVm form a pair with no inputs.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmPauseVm(out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 再開
		public void ClientTellaViaExpSystemVmRestartVm(out int requestId, out int rvResult)
		{
			try
			{
				// Resumes after ClientTellaViaExpSystemVmPauseVm.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmRestartVm(out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// キャンセル
		public void ClientTellaViaExpSystemVmCancelVm(out int requestId, out int rvResult)
		{
			try
			{
				// Cancels the current VM operation.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmCancelVm(out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ＢＯＸオープン
		public void ClientTellaViaExpSystemVmOpenVm(string boxNo, string password, out int requestId, out int rvResult)
		{
			try
			{
				// Opens a box with its number and password; both are forwarded as given.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmOpenVm(boxNo, password, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ＢＯＸオープン(管理者用)
		public void ClientTellaViaExpSystemVmSetVmBox(string boxNo, string password, out int requestId, out int rvResult)
		{
			try
			{
				// Same inputs as OpenVm, for the administrator form.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmSetVmBox(boxNo, password, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ＢＯＸクローズ
		public void ClientTellaViaExpSystemVmCloseVm(out int requestId, out int rvResult)
		{
			try
			{
				// No inputs; closes the open box.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmCloseVm(out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// メッセージ情報取得
		public void ClientTellaViaExpSystemVmGetVmMessageCounts(out int requestId, out int rvResult)
		{
			try
			{
				// Counts come in through the VmMessageCounts handler.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmGetVmMessageCounts(out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// メッセージ一覧情報取得
		public void ClientTellaViaExpSystemVmGetVmMessageLists(int messageNo, out int requestId, out int rvResult)
		{
			try
			{
				// messageNo is forwarded; the entries come in through the VmMessageInfo handler.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmGetVmMessageLists(
					messageNo, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// メッセージ録音
		public void ClientTellaViaExpSystemVmStartMessageRecordingVm(int type, string boxNo,
			out int requestId, out int rvResult)
		{
			try
			{
				// type and boxNo choose what is recorded and where.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmStartMessageRecordingVm(
					type, boxNo, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// メッセージ録音停止
		public void ClientTellaViaExpSystemVmStopMessageRecordingVm(out int requestId, out int rvResult)
		{
			try
			{
				// Stops the recording started by StartMessageRecordingVm.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmStopMessageRecordingVm(
					out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// メッセージ再生
		public void ClientTellaViaExpSystemVmPlayVmMessage(int messageNo,
			out int requestId, out int rvResult)
		{
			try
			{
				// Plays one message by number; the FinishPlayingVmMessage handler signals the end.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmPlayVmMessage(messageNo,
					out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// メッセージ再生実行高速
		public void ClientTellaViaExpSystemVmPlayVmMessageFastForward(int step,
			out int requestId, out int rvResult)
		{
			try
			{
				// step sets how far fast-forward moves.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmPlayVmMessageFastForward(step,
					out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// メッセージ再生実行巻戻し
		public void ClientTellaViaExpSystemVmPlayVmMessageRewind(int step,
			out int requestId, out int rvResult)
		{
			try
			{
				// step sets how far rewind moves.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmPlayVmMessageRewind(step,
					out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// メッセージ削除
		public void ClientTellaViaExpSystemVmDeleteVmMessage(int messageNo,
			out int requestId, out int rvResult)
		{
			try
			{
				// The DeleteVmMessage handler reports the deleted message by box, number and
				// date-time.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmDeleteVmMessage(messageNo,
					out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// メッセージ転送
		public void ClientTellaViaExpSystemVmTransferVmMessage(int messageNo, string boxNo,
			out int requestId, out int rvResult)
		{
			try
			{
				// Sends messageNo to the boxNo box.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmTransferVmMessage(
					messageNo, boxNo, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// コメントを通話録音メッセージに追加
		public void ClientTellaViaExpSystemVmAddCommentToCallRecordingVm(out int requestId, out int rvResult)
		{
			try
			{
				// No inputs; applies to the call recording in progress.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmAddCommentToCallRecordingVm(
					out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// メッセージを保存する
		public void ClientTellaViaExpSystemVmSetSaveVmMessage(int messageNo,
			out int requestId, out int rvResult)
		{
			try
			{
				// Marks messageNo as saved; the SaveVmMessage handler echoes box and number.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmSetSaveVmMessage(
					messageNo, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 新規メッセージを設定する
		public void ClientTellaViaExpSystemVmSetNewVmMessage(int messageNo,
			out int requestId, out int rvResult)
		{
			try
			{
				// Marks messageNo as new; the NewVmMessage handler echoes box and number.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmSetNewVmMessage(
					messageNo, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// グリーティングアクティブ状態変更
		public void ClientTellaViaExpSystemVmSetActiveGreetingVm(int greetingNo,
			out int requestId, out int rvResult)
		{
			try
			{
				// The SetActiveGreetingVm handler reports the box and greetingNo.
				m_remoteAppDomainInterface.AppDomainTellaViaExpSystemVmSetActiveGreetingVm(
					greetingNo, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}
		#endregion
		#region:  TellaViaExpAcd/* Cygnus-Client-API のACD機能用 */

		// ログイン
		public void ClientTellaViaExpAcdLoginAcd(string loginId, string aicCode,
			out int requestId, out int rvResult)
		{
			try
			{
				// loginId and aicCode are forwarded as strings. The ACD result handler receives a
				// requestId and result.
				m_remoteAppDomainInterface.AppDomainTellaViaExpAcdLoginAcd(loginId, aicCode,
					out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ログアウト
		public void ClientTellaViaExpAcdLogoutAcd(out int requestId, out int rvResult)
		{
			try
			{
				// No inputs besides the outs.
				m_remoteAppDomainInterface.AppDomainTellaViaExpAcdLogoutAcd(out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// エージェント状態設定
		public void ClientTellaViaExpAcdSetAcdStatus(int state, out int requestId,
			out int rvResult)
		{
			try
			{
				// state is the requested agent state; changes arrive through the AgentState
				// handlers.
				m_remoteAppDomainInterface.AppDomainTellaViaExpAcdSetAcdStatus(state, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 緊急呼要求発信
		public void ClientTellaViaExpAcdAcdEmergencyCall(int controlMode,
			string information, out int requestId, out int rvResult)
		{
			try
			{
				// controlMode and information go with the emergency call request.
				m_remoteAppDomainInterface.AppDomainTellaViaExpAcdAcdEmergencyCall(controlMode,
					information, out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// #ignore Expand# モニター
		public void ClientTellaViaExpAcdAcdMonitor(string number, out int requestId, out int rvResult)
		{
			try
			{
				// number is the target to monitor.
				m_remoteAppDomainInterface.AppDomainTellaViaExpAcdAcdMonitor(number,
					out requestId, out rvResult);
			}
			catch
			{
				requestId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// エージェント状態取得
		public void ClientTellaViaExpAcdGetAcdStatus(out int rvResult)
		{
			try
			{
				// Returns only rvResult; agent state comes in through the AgentState handlers.
				m_remoteAppDomainInterface.AppDomainTellaViaExpAcdGetAcdStatus(out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 初期化抹消
		public void ClientTellaViaExpAcdInitializeAcd(out int rvResult)
		{
			try
			{
				// No inputs and no requestId, unlike most ACD calls.
				m_remoteAppDomainInterface.AppDomainTellaViaExpAcdInitializeAcd(out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		#endregion
		#region:  CygUsbDevCtrl/* Cygnus-Client-API のデバイス用 */
		// #ignore Media# オーディオデバイス選択
		public void ClientCygUsbDevCtrlSelectAudioDevice(int deviceId, out int rvResult)
		{
			try
			{
				// deviceId selects the audio device.
				m_remoteAppDomainInterface.AppDomainCygUsbDevCtrlSelectAudioDevice(deviceId, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// #ignore Media# オーディオデバイス一覧取得
		public void ClientCygUsbDevCtrlGetAudioDeviceList(out object deviceId,
			out object deviceName, out int rvResult)
		{
			try
			{
				// Returns device IDs and names as two objects, which become null on failure.
				m_remoteAppDomainInterface.AppDomainCygUsbDevCtrlGetAudioDeviceList(
					out deviceId, out deviceName, out rvResult);
			}
			catch
			{
				deviceId = OUT_OBJ_REMOTING_NO_OBJECT;
				deviceName = OUT_OBJ_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// #ignore Media# 特殊オーディオデバイス選択
		public void ClientCygUsbDevCtrlSelectSpecialAudioDevice(int deviceId, out int rvResult)
		{
			try
			{
				// Same as SelectAudioDevice, for special devices.
				m_remoteAppDomainInterface.AppDomainCygUsbDevCtrlSelectSpecialAudioDevice(deviceId, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// #ignore Media# 特殊オーディオデバイス一覧取得
		public void ClientCygUsbDevCtrlGetSpecialAudioDeviceList(out object deviceId,
			out object deviceName, out int rvResult)
		{
			try
			{
				// Same object pair as the regular device list.
				m_remoteAppDomainInterface.AppDomainCygUsbDevCtrlGetSpecialAudioDeviceList(
					out deviceId, out deviceName, out rvResult);
			}
			catch
			{
				deviceId = OUT_OBJ_REMOTING_NO_OBJECT;
				deviceName = OUT_OBJ_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// #ignore Media# 特殊オーディオデバイス特有設定
		public void ClientCygUsbDevCtrlSetSpecialAudioDeviceConfig(object configList,
			out int rvResult)
		{
			try
			{
				// configList is an object passed through without inspection.
				m_remoteAppDomainInterface.AppDomainCygUsbDevCtrlSetSpecialAudioDeviceConfig(
					configList, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// #ignore Media# 特殊オーディオデバイス特有設定取得
		public void ClientCygUsbDevCtrlGetSpecialAudioDeviceConfig(out object configList,
			out int rvResult)
		{
			try
			{
				// configList becomes null on failure.
				m_remoteAppDomainInterface.AppDomainCygUsbDevCtrlGetSpecialAudioDeviceConfig(
					out configList, out rvResult);
			}
			catch
			{
				configList = OUT_OBJ_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}



		#endregion
		#region:  CygLcsCollabo/* Cygnus-Client-API のホワイトボード機能用 */

		// OfficeスマートタグISO設定
		public void ClientCygLcsCollaboSetOfficeSmartTagNotifyConfig(int enableSmartTag,
			out int rvResult)
		{
			try
			{
				// enableSmartTag is an int switch.
				m_remoteAppDomainInterface.AppDomainCygLcsCollaboSetOfficeSmartTagNotifyConfig(
					enableSmartTag, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 初期化ホワイトボード機能初期化処理ライセンス亜処理時処理モード指定
		public void ClientCygLcsCollaboLcInitialize(int licenseDeActivateMode,
			out int rvResult)
		{
			try
			{
				// licenseDeActivateMode has the same role as in the other Initialize wrappers.
				m_remoteAppDomainInterface.AppDomainCygLcsCollaboLcInitialize(
					licenseDeActivateMode, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 終了ホワイトボード機能終了処理
		public void ClientCygLcsCollaboLcClose(int licenseDeActivate, out int rvResult)
		{
			try
			{
				// licenseDeActivate is an int flag.
				m_remoteAppDomainInterface.AppDomainCygLcsCollaboLcClose(
					licenseDeActivate, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// LCS初期化情報設定
		public void ClientCygLcsCollaboSetLcsAccount(string account, string password,
			string sipUri, string lcsIpAddress, string protocol, out int rvResult)
		{
			try
			{
				// Account, password, SIP URI, server IP and protocol go over together; the
				// password is forwarded as given.
				m_remoteAppDomainInterface.AppDomainCygLcsCollaboSetLcsAccount(account,
					password, sipUri, lcsIpAddress, protocol, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// サインインLCS接続指示
		public void ClientCygLcsCollaboLcsSignin(out int rvResult)
		{
			try
			{
				// Sign-in status changes come in through the LcsSigninStatusChange handler.
				m_remoteAppDomainInterface.AppDomainCygLcsCollaboLcsSignin(out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// サインアウトLCS切断指示
		public void ClientCygLcsCollaboLcsSignout(out int rvResult)
		{
			try
			{
				// No inputs.
				m_remoteAppDomainInterface.AppDomainCygLcsCollaboLcsSignout(out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// セッション開始
		public void ClientCygLcsCollaboStartSession(int sessionType, string destination,
			out int sessionId, int portNumber, out int rvResult)
		{
			try
			{
				// sessionId is an out placed before the input portNumber, so callers must pass the
				// arguments in exactly this order.
				m_remoteAppDomainInterface.AppDomainCygLcsCollaboStartSession(
					sessionType, destination, out sessionId, portNumber, out rvResult);
			}
			catch
			{
				// sessionId 0 is a placeholder and not a session to close.
				sessionId = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 画面付加復元
		public void ClientCygLcsCollaboAddOrRestoreShareItemToSession(int sessionId,
			int sessionType, out int rvResult)
		{
			try
			{
				// Keyed by sessionId and sessionType.
				m_remoteAppDomainInterface.AppDomainCygLcsCollaboAddOrRestoreShareItemToSession(
					sessionId, sessionType, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 最新応答
		public void ClientCygLcsCollaboAnswerForNewShareItem(int sessionId, int answer,
			out int rvResult)
		{
			try
			{
				// answer is the reply for a new shared item in that session.
				m_remoteAppDomainInterface.AppDomainCygLcsCollaboAnswerForNewShareItem(sessionId,
					answer, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// セッション終了
		public void ClientCygLcsCollaboCloseSession(int sessionId, out int rvResult)
		{
			try
			{
				// Closes the session returned by ClientCygLcsCollaboStartSession.
				m_remoteAppDomainInterface.AppDomainCygLcsCollaboCloseSession(sessionId, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 状態変更
		public void ClientCygLcsCollaboModifyLcsPresence(int status, out int rvResult)
		{
			try
			{
				// status is the new presence value.
				m_remoteAppDomainInterface.AppDomainCygLcsCollaboModifyLcsPresence(status, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// メンバー状態追加
		public void ClientCygLcsCollaboAddLcsPresenceBuddy(string addSipUri, out int rvResult)
		{
			try
			{
				// Adds a buddy by SIP URI; updates come in through UpdateLcsPresence.
				m_remoteAppDomainInterface.AppDomainCygLcsCollaboAddLcsPresenceBuddy(
					addSipUri, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// メンバー状態削除
		public void ClientCygLcsCollaboDeleteLcsPresenceBuddy(string deleteSipUri, out int rvResult)
		{
			try
			{
				m_remoteAppDomainInterface.AppDomainCygLcsCollaboDeleteLcsPresenceBuddy(
					deleteSipUri, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ウォッチャ状態設定
		public void ClientCygLcsCollaboSetLcsPresenceWatcherStatus(string watcherSipUri,
			int permission, out int rvResult)
		{
			try
			{
				// permission is set for one watcher URI.
				m_remoteAppDomainInterface.AppDomainCygLcsCollaboSetLcsPresenceWatcherStatus(
					watcherSipUri, permission, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ウォッチャ削除
		public void ClientCygLcsCollaboDeleteLcsPresenceWatcher(string deleteSipUri, out int rvResult)
		{
			try
			{
				// Removes a watcher by URI.
				m_remoteAppDomainInterface.AppDomainCygLcsCollaboDeleteLcsPresenceWatcher(deleteSipUri, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// メッセージ送信
		public void ClientCygLcsCollaboSendImMessage(int sessionId,
			string message, out int rvResult)
		{
			try
			{
				// Sends the message string in the given session.
				m_remoteAppDomainInterface.AppDomainCygLcsCollaboSendImMessage(sessionId,
					message, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// メンバー追加
		public void ClientCygLcsCollaboAddMemberForIm(int sessionId, string sipUri, out int rvResult)
		{
			try
			{
				// Adds a SIP URI to the IM session.
				m_remoteAppDomainInterface.AppDomainCygLcsCollaboAddMemberForIm(
					sessionId, sipUri, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}
		#endregion
		#region:  CygVideo/* Cygnus-Client-API のビデオ機能用 */

		// 初期化ビデオ機能初期化処理ライセンス亜処理時処理モード指定
		public void ClientCygVideoInitializeVideo(int licenseDeActivateMode, out int rvResult)
		{
			try
			{
				// Must precede the other video calls in the remote library's usage; this wrapper
				// only forwards the mode.
				m_remoteAppDomainInterface.AppDomainCygVideoInitializeVideo(
					licenseDeActivateMode, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 終了ビデオ機能終了処理
		public void ClientCygVideoShutdownVideo(int licenseRelease, out int rvResult)
		{
			try
			{
				// licenseRelease is an int flag.
				m_remoteAppDomainInterface.AppDomainCygVideoShutdownVideo(licenseRelease, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ビデオの開始
		public void ClientCygVideoStartMyVideo(int showWindowHandle, int showWindowWidth,
			int showWindowHeight, out string myVideoHandle, out int rvResult)
		{
			try
			{
				// The window handle is passed as an int with its width and height. myVideoHandle
				// identifies this preview for EndMyVideo and the MyVideoShowSetting calls.
				m_remoteAppDomainInterface.AppDomainCygVideoStartMyVideo(showWindowHandle,
					showWindowWidth, showWindowHeight, out myVideoHandle, out rvResult);
			}
			catch
			{
				myVideoHandle = OUT_STR_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 自分のビデオ終了
		public void ClientCygVideoEndMyVideo(string myVideoHandle, out int rvResult)
		{
			try
			{
				// myVideoHandle must be a value returned by ClientCygVideoStartMyVideo.
				m_remoteAppDomainInterface.AppDomainCygVideoEndMyVideo(myVideoHandle, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 自分のビデオ一覧取得
		public void ClientCygVideoGetMyVideoList(out object myVideoHandleList, out int rvResult)
		{
			try
			{
				// Returns the list of preview handles as an object.
				m_remoteAppDomainInterface.AppDomainCygVideoGetMyVideoList(out myVideoHandleList, out rvResult);
			}
			catch
			{
				myVideoHandleList = OUT_STR_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ビデオ会議終了
		public void ClientCygVideoEndVideoSession(String conferenceHandle, out int rvResult)
		{
			try
			{
				// Ends the session named by conferenceHandle.
				m_remoteAppDomainInterface.AppDomainCygVideoEndVideoSession(conferenceHandle, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ビデオ会議開始要求
		public void ClientCygVideoStartVideoSessionRequest(string myIpAddress,
			int mySignalingPortNumber, string requestIpAddress, int requestSignalingPortNumber,
			int showWindowHandle, int showWindowWidth, int showWindowHeight,
			out string conferenceHandle, out int rvResult)
		{
			try
			{
				// Local and remote addresses and ports plus the window for display.
				// conferenceHandle is the key for the other session calls.
				m_remoteAppDomainInterface.AppDomainCygVideoStartVideoSessionRequest(myIpAddress,
					mySignalingPortNumber, requestIpAddress, requestSignalingPortNumber,
					showWindowHandle, showWindowWidth, showWindowHeight,
					out conferenceHandle, out rvResult);
			}
			catch
			{
				// A failed request leaves conferenceHandle as the string constant, which names no
				// session.
				conferenceHandle = OUT_STR_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ビデオ会議開始要求に対する応答
		public void ClientCygVideoAnswerStartVideoSessionRequest(String conferenceHandle,
			int answerParticipant, int showWindowHandle, int showWindowWidth,
			int showWindowHeight, out int rvResult)
		{
			try
			{
				// conferenceHandle comes from the StartVideoSessionRequest handler;
				// answerParticipant is the reply.
				m_remoteAppDomainInterface.AppDomainCygVideoAnswerStartVideoSessionRequest(
					conferenceHandle, answerParticipant, showWindowHandle,
					showWindowWidth, showWindowHeight, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 送信映像を開始
		public void ClientCygVideoSendVideoOn(string conferenceHandle, out int rvResult)
		{
			try
			{
				// SendVideoOn and SendVideoOff toggle sending for one session.
				m_remoteAppDomainInterface.AppDomainCygVideoSendVideoOn(
					conferenceHandle, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 送信映像を停止
		public void ClientCygVideoSendVideoOff(string conferenceHandle, out int rvResult)
		{
			try
			{
				// Stops sending for this session only.
				m_remoteAppDomainInterface.AppDomainCygVideoSendVideoOff(
					conferenceHandle, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 送信映像状態を取得
		public void ClientCygVideoGetVideoSendingState(string conferenceHandle,
			out int videoSendingState, out int rvResult)
		{
			try
			{
				// Reads the sending state for one session.
				m_remoteAppDomainInterface.AppDomainCygVideoGetVideoSendingState(
					conferenceHandle, out videoSendingState, out rvResult);
			}
			catch
			{
				videoSendingState = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ビデオ会議状態一覧を取得
		public void ClientCygVideoGetVideoSessionList(out object videoConferenceHandleList,
			out object videoConferenceStateList, out int rvResult)
		{
			try
			{
				// Returns handles and states as two objects.
				m_remoteAppDomainInterface.AppDomainCygVideoGetVideoSessionList(
					out videoConferenceHandleList, out videoConferenceStateList, out rvResult);
			}
			catch
			{
				videoConferenceHandleList = OUT_OBJ_REMOTING_NO_OBJECT;
				videoConferenceStateList = OUT_OBJ_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ビデオ会議状態を取得
		public void ClientCygVideoGetVideoSessionState(string conferenceHandle,
			out int videoConferenceState, out int rvResult)
		{
			try
			{
				// Reads one session's state.
				m_remoteAppDomainInterface.AppDomainCygVideoGetVideoSessionState(
					conferenceHandle, out videoConferenceState, out rvResult);
			}
			catch
			{
				videoConferenceState = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ビデオ会議相手情報を取得
		public void ClientCygVideoGetVideoSessionPartnerInformation(
			string conferenceHandle,
			out string partnerNickname, out int partnerTerminal,
			out string partnerExtension, out string partnerIpAddress,
			out int rvResult)
		{
			try
			{
				// Four partner fields for one session.
				m_remoteAppDomainInterface.AppDomainCygVideoGetVideoSessionPartnerInformation(
					conferenceHandle, out partnerNickname, out partnerTerminal,
					out partnerExtension, out partnerIpAddress, out rvResult);
			}
			catch
			{
				partnerNickname = OUT_STR_REMOTING_NO_OBJECT;
				partnerTerminal = OUT_INT_REMOTING_NO_OBJECT;
				partnerExtension = OUT_STR_REMOTING_NO_OBJECT;
				partnerIpAddress = OUT_STR_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 自分のビデオ鏡像表示設定取得
		public void ClientCygVideoGetMyVideoMirrorSetting(
			out int mirrorShowSetting, out int rvResult)
		{
			try
			{
				// Reads the mirror setting as an int.
				m_remoteAppDomainInterface.AppDomainCygVideoGetMyVideoMirrorSetting(
					out mirrorShowSetting, out rvResult);
			}
			catch
			{
				mirrorShowSetting = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 自分のビデオ鏡像表示設定
		public void ClientCygVideoSetMyVideoMirrorSetting(
			int mirrorShowSetting, out int rvResult)
		{
			try
			{
				// Sets the mirror setting.
				m_remoteAppDomainInterface.AppDomainCygVideoSetMyVideoMirrorSetting(
					mirrorShowSetting, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 自分のビデオの一時停止状態
		public void ClientCygVideoGetMyVideoPauseStatus(
			out int pauseStatus, out int rvResult)
		{
			try
			{
				// Reads the pause state.
				m_remoteAppDomainInterface.AppDomainCygVideoGetMyVideoPauseStatus(out pauseStatus, out rvResult);
			}
			catch
			{
				pauseStatus = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 自分のビデオの一時停止設定
		public void ClientCygVideoPauseMyVideo(int pauseStatus, out int rvResult)
		{
			try
			{
				// pauseStatus sets the new pause state.
				m_remoteAppDomainInterface.AppDomainCygVideoPauseMyVideo(pauseStatus, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ビデオ会議の相手画面表示設定取得
		public void ClientCygVideoGetVideoSessionShowSetting(string conferenceHandle,
			out int showWindowHandle,
			out int showWindowWidth, out int showWindowHeight,
			out int rvResult)
		{
			try
			{
				// Reads the window handle and size used for a session.
				m_remoteAppDomainInterface.AppDomainCygVideoGetVideoSessionShowSetting(
					conferenceHandle,
					out showWindowHandle, out showWindowWidth, out showWindowHeight,
					out rvResult);
			}
			catch
			{
				showWindowHandle = OUT_INT_REMOTING_NO_OBJECT;
				showWindowWidth = OUT_INT_REMOTING_NO_OBJECT;
				showWindowHeight = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ビデオ会議の相手画面表示設定
		public void ClientCygVideoSetVideoSessionShowSetting(string conferenceHandle,
			int showWindowHandle,
			int showWindowWidth, int showWindowHeight,
			out int rvResult)
		{
			try
			{
				// Changes the window handle and size for a session.
				m_remoteAppDomainInterface.AppDomainCygVideoSetVideoSessionShowSetting(
					conferenceHandle,
					showWindowHandle, showWindowWidth, showWindowHeight,
					out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ビデオの表示設定取得
		public void ClientCygVideoGetMyVideoShowSetting(string myVideoHandle,
			out int showWindowHandle,
			out int showWindowWidth, out int showWindowHeight,
			out int rvResult)
		{
			try
			{
				// Same three display values, for a local preview handle.
				m_remoteAppDomainInterface.AppDomainCygVideoGetMyVideoShowSetting(myVideoHandle,
					out showWindowHandle,out showWindowWidth,out showWindowHeight,out rvResult);
			}
			catch
			{
				showWindowHandle = OUT_INT_REMOTING_NO_OBJECT;
				showWindowWidth = OUT_INT_REMOTING_NO_OBJECT;
				showWindowHeight = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ビデオの表示設定
		public void ClientCygVideoSetMyVideoShowSetting(string myVideoHandle,
			int showWindowHandle,
			int showWindowWidth, int showWindowHeight,
			out int rvResult)
		{
			try
			{
				// Sets them for a local preview handle.
				m_remoteAppDomainInterface.AppDomainCygVideoSetMyVideoShowSetting(myVideoHandle,
					showWindowHandle,showWindowWidth,showWindowHeight,out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 送信映像レート設定取得
		public void ClientCygVideoGetSendVideoRateSetting(
			out int frameRate, out int bitRate, out int rvResult)
		{
			try
			{
				// Frame rate and bit rate as ints.
				m_remoteAppDomainInterface.AppDomainCygVideoGetSendVideoRateSetting(
					out frameRate, out bitRate, out rvResult);
			}
			catch
			{
				frameRate = OUT_INT_REMOTING_NO_OBJECT;
				bitRate = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 送信映像レート設定
		public void ClientCygVideoSetSendVideoRateSetting(
			int frameRate, int bitRate,
			out int rvResult)
		{
			try
			{
				// Sets both rates in one call.
				m_remoteAppDomainInterface.AppDomainCygVideoSetSendVideoRateSetting(
					frameRate, bitRate, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 利用中のビデオキャプチャデバイスの確認
		public void ClientCygVideoGetUseVideoCaptureDevice(out string videoCaptureDeviceName,
			out int rvResult)
		{
			try
			{
				// Returns the device name as a string.
				m_remoteAppDomainInterface.AppDomainCygVideoGetUseVideoCaptureDevice(
					out videoCaptureDeviceName, out rvResult);
			}
			catch
			{
				videoCaptureDeviceName = OUT_STR_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 利用するビデオキャプチャデバイスの指定
		public void ClientCygVideoSetUseVideoCaptureDevice(string videoCaptureDeviceName,
			out int rvResult)
		{
			try
			{
				// Selects a capture device by name.
				m_remoteAppDomainInterface.AppDomainCygVideoSetUseVideoCaptureDevice(
					videoCaptureDeviceName, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ビデオキャプチャデバイスの一覧を取得
		public void ClientCygVideoGetVideoCaptureDeviceList(out object videoCaptureDeviceName,
			out int rvResult)
		{
			try
			{
				// The device names come back as one object.
				m_remoteAppDomainInterface.AppDomainCygVideoGetVideoCaptureDeviceList(
					out videoCaptureDeviceName, out rvResult);
			}
			catch
			{
				videoCaptureDeviceName = OUT_OBJ_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ビデオの中継初期設定を取得
		public void ClientCygVideoGetMemberInfoRelayInitialSetting(
			out int relayMode, out int rvResult)
		{
			try
			{
				// relayMode is the default relay setting.
				m_remoteAppDomainInterface.AppDomainCygVideoGetMemberInfoRelayInitialSetting(
					out relayMode, out rvResult);
			}
			catch
			{
				relayMode = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ビデオの中継初期設定を設定
		public void ClientCygVideoSetMemberInfoRelayInitialSetting(int relayMode, out int rvResult)
		{
			try
			{
				// Sets the default relay mode.
				m_remoteAppDomainInterface.AppDomainCygVideoSetMemberInfoRelayInitialSetting(relayMode, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ビデオの中継設定を取得
		public void ClientCygVideoGetMemberInfoRelay(string conferenceHandleint,
			out int relayMode, out int rvResult)
		{
			try
			{
				// Reads the relay mode for one session.
				m_remoteAppDomainInterface.AppDomainCygVideoGetMemberInfoRelay(
					conferenceHandleint, out relayMode, out rvResult);
			}
			catch
			{
				relayMode = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ビデオの中継設定を変更（video接続中）
		public void ClientCygVideoChangeMemberInfoRelay(string conferenceHandleint,
			int relayMode, out int rvResult)
		{
			try
			{
				// Changes the relay mode for a connected session.
				m_remoteAppDomainInterface.AppDomainCygVideoChangeMemberInfoRelay(
					conferenceHandleint, relayMode, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 間接接続メンバー一覧を取得
		public void ClientCygVideoGetIndirectVideoMemberList(out object videoClientHandleList,
			out object nicknameList, out object terminalList, out object extensionList,
			out object ipAddressList, out object signalingPortNumberList, out int rvResult)
		{
			try
			{
				// Six object lists for the indirect members; the UpdateIndirectVideoMemberList
				// handler reports changes to single entries.
				m_remoteAppDomainInterface.AppDomainCygVideoGetIndirectVideoMemberList(
					out videoClientHandleList, out nicknameList, out terminalList,
					out extensionList, out ipAddressList, out signalingPortNumberList,
					out rvResult);
			}
			catch
			{
				// All six lists become null on failure.
				videoClientHandleList = OUT_OBJ_REMOTING_NO_OBJECT;
				nicknameList = OUT_OBJ_REMOTING_NO_OBJECT;
				terminalList = OUT_OBJ_REMOTING_NO_OBJECT;
				extensionList = OUT_OBJ_REMOTING_NO_OBJECT;
				ipAddressList = OUT_OBJ_REMOTING_NO_OBJECT;
				signalingPortNumberList = OUT_OBJ_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}
		#endregion
		#region:  CygLicense/* Cygnus-Client-API のライセンス機能用 */
		// ライセンス情報チェック
		public void ClientCygLicenseLicenseInfoCheck(out int rvResult)
		{
			try
			{
				// Returns only rvResult; details come in through the LicenseInfo handler.
				m_remoteAppDomainInterface.AppDomainCygLicenseLicenseInfoCheck(out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ライセンス取得
		public void ClientCygLicenseActivate(int featureCode, int activateNumber,
			out int rvResult)
		{
			try
			{
				// featureCode and activateNumber select the license and how many to take.
				m_remoteAppDomainInterface.AppDomainCygLicenseActivate(featureCode,
					activateNumber, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ライセンス解放
		public void ClientCygLicenseDeActivate(int featureCode, int deActivateNumber, out int rvResult)
		{
			try
			{
				// featureCode and deActivateNumber select what to release.
				m_remoteAppDomainInterface.AppDomainCygLicenseDeActivate(featureCode,
					deActivateNumber, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// （スタンドアロン時）ライセンス削除コード取得
		public void ClientCygLicenseGetLicenseDeleteCodeOnlyTapi(out string licenseDeleteCode,
			out int rvResult)
		{
			try
			{
				// Returns the delete code as a string.
				m_remoteAppDomainInterface.AppDomainCygLicenseGetLicenseDeleteCodeOnlyTapi(
					out licenseDeleteCode, out rvResult);
			}
			catch
			{
				licenseDeleteCode = OUT_STR_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}
		#endregion
		#region:  CygPresence/* Cygnus-Client-API の在席情報機能用 */

		// 相手の状態リアルタイム更新設定
		public void ClientCygPresenceSetPresenceRealtimeUpdate(int setRealtimeUpdate, out int rvResult)
		{
			try
			{
				// setRealtimeUpdate is an int switch.
				m_remoteAppDomainInterface.AppDomainCygPresenceSetPresenceRealtimeUpdate(
					setRealtimeUpdate, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// メンバ情報リクエスト
		public void ClientCygPresenceGetPresenceUpdate(string nickName, string extensionNumber, out int rvResult)
		{
			try
			{
				// Requests one member's presence; the reply comes in through the presence
				// handlers.
				m_remoteAppDomainInterface.AppDomainCygPresenceGetPresenceUpdate(
					nickName, extensionNumber, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// バディリスト登録
		public void ClientCygPresenceAddToBuddyList(string nickName,
			string extensionNumber, out int rvResult)
		{
			try
			{
				// Adds a member by nickname and extension.
				m_remoteAppDomainInterface.AppDomainCygPresenceAddToBuddyList(
					nickName, extensionNumber, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// バディリスト削除
		public void ClientCygPresenceDeleteBuddyList(string nickName,
			string extensionNumber, out int rvResult)
		{
			try
			{
				// Removes a member by nickname and extension.
				m_remoteAppDomainInterface.AppDomainCygPresenceDeleteBuddyList(
					nickName, extensionNumber, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 詳細状態変更
		public void ClientCygPresenceChangeSubStatus(string subStatus, out int rvResult)
		{
			try
			{
				// subStatus is a string.
				m_remoteAppDomainInterface.AppDomainCygPresenceChangeSubStatus(
					subStatus, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// コメント変更
		public void ClientCygPresenceChangeComment(string comment, out int rvResult)
		{
			try
			{
				// comment is a string.
				m_remoteAppDomainInterface.AppDomainCygPresenceChangeComment(comment, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}
		#endregion
		#region:  CygDataConference/* Cygnus-Client-API のデータ会議用 */
		// 初期化
		public void ClientCygDataConferenceInitialize(int selectedLanguage, int licenseDeActivateMode,
			out int rvResult)
		{
			try
			{
				// selectedLanguage is passed beside the license mode.
				m_remoteAppDomainInterface.AppDomainCygDataConferenceInitialize(selectedLanguage,
					licenseDeActivateMode, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 終了データ会議機能終了処理
		public void ClientCygDataConferenceShutdown(int licenseRelease, out int rvResult)
		{
			try
			{
				// licenseRelease is an int flag.
				m_remoteAppDomainInterface.AppDomainCygDataConferenceShutdown(licenseRelease, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// データ会議開始
		public void ClientCygDataConferenceOpen(object myIpAddress, object mySignalingPort,
			object requestExtension, object requestIpAddress,
			object requestSignalingPort, object requestStatus,
			int xPos, int yPos, out int rvResult)
		{
			try
			{
				// The six address, port and status arguments are objects; xPos and yPos are ints
				// for the window position.
				m_remoteAppDomainInterface.AppDomainCygDataConferenceOpen(myIpAddress, mySignalingPort,
					requestExtension, requestIpAddress,
					requestSignalingPort, requestStatus,
					xPos, yPos, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// データ会議終了
		public void ClientCygDataConferenceClose(out int rvResult)
		{
			try
			{
				// No inputs; closes the conference.
				m_remoteAppDomainInterface.AppDomainCygDataConferenceClose(out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// データ会議とに対する応答
		public void ClientCygDataConferenceReplyToInvite(string gId, int answer, out int rvResult)
		{
			try
			{
				// gId is taken from the Invite handler; answer is the reply.
				m_remoteAppDomainInterface.AppDomainCygDataConferenceReplyToInvite(gId,
					answer, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 参加者追加
		public void ClientCygDataConferenceAddMember(object myIpAddress, object mySignalingPort,
			object requestExtension, object requestIpAddress,
			object requestSignalingPort, object requestStatus,
			out int rvResult)
		{
			try
			{
				// Same six object arguments as Open, without a position.
				m_remoteAppDomainInterface.AppDomainCygDataConferenceAddMember(myIpAddress, mySignalingPort,
					requestExtension, requestIpAddress,
					requestSignalingPort, requestStatus,
					out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 脱退
		public void ClientCygDataConferenceLeave(out int rvResult)
		{
			try
			{
				// No inputs; leaves the conference.
				m_remoteAppDomainInterface.AppDomainCygDataConferenceLeave(out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 参加者情報の取得
		public void ClientCygDataConferenceGetMemberList(out int rvResult)
		{
			try
			{
				// Returns only rvResult; members come in through the MemberList handler.
				m_remoteAppDomainInterface.AppDomainCygDataConferenceGetMemberList(out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 自分のユーザ名の指定
		public void ClientCygDataConferenceSetMyUserName(string myUserName, out int rvResult)
		{
			try
			{
				// myUserName is a string.
				m_remoteAppDomainInterface.AppDomainCygDataConferenceSetMyUserName(
					myUserName, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 自分のユーザ名の取得
		public void ClientCygDataConferenceGetMyUserName(out string myUserName, out int rvResult)
		{
			try
			{
				// myUserName becomes the string constant on failure.
				m_remoteAppDomainInterface.AppDomainCygDataConferenceGetMyUserName(
					out myUserName, out rvResult);
			}
			catch
			{
				myUserName = OUT_STR_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// 自分のステータスの取得
		public void ClientCygDataConferenceGetMyStatus(out int myStatus, out int rvResult)
		{
			try
			{
				// myStatus is an int.
				m_remoteAppDomainInterface.AppDomainCygDataConferenceGetMyStatus(
					out myStatus, out rvResult);
			}
			catch
			{
				myStatus = OUT_INT_REMOTING_NO_OBJECT;
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// ダイアログ表示に使用する他言語ファイルのパスを指定する
		public void ClientCygDataConferenceSetLanguagePath(string languagePath, out int rvResult)
		{
			try
			{
				// languagePath is forwarded as given.
				m_remoteAppDomainInterface.AppDomainCygDataConferenceSetLanguagePath(
					languagePath, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}

		// アプリケーションのヘルプを参照する
		public void ClientCygDataConferenceSetHelpPath(string helpPath, out int rvResult)
		{
			try
			{
				// helpPath is forwarded as given.
				m_remoteAppDomainInterface.AppDomainCygDataConferenceSetHelpPath(
					helpPath, out rvResult);
			}
			catch
			{
				rvResult = S_REMOTING_NO_OBJECT;
			}
		}
		#endregion

		#endregion


	}
}
