// Generated from the sink helpers, event providers and source interfaces of this interop
// (and of its twin, the same COM server under the other namespace): each event source interface,
// its _Event interface, handler delegates and coclass interface that no file declares.
// An event interface that no file declares gets its IID from its event provider; its dispatch ids
// are not in the sources and are left to the runtime.
namespace BraviRia
{
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[ComImport, Guid("473F9F30-7ABA-4BA7-90F2-040346981EEB"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ITellaViaBasicEvents
	{
		[DispId(1)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLoginCompleteBySoftPhone([In, MarshalAs(UnmanagedType.BStr)] string extensionNumber);
		[DispId(2)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneShowTalkTime([In] int dispMode, [In] int dispTime, [In, MarshalAs(UnmanagedType.BStr)] string hour, [In, MarshalAs(UnmanagedType.BStr)] string min, [In, MarshalAs(UnmanagedType.BStr)] string sec, [In] int countSet, [In] int row, [In] int column);
		[DispId(3)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLoginCompleteByCti([In, MarshalAs(UnmanagedType.BStr)] string extensionNumber);
		[DispId(4)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneDateTime([In] int timeKind, [In] int year, [In] int month, [In] int day, [In] int hour, [In] int min, [In] int sec, [In] int week);
		[DispId(5)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneShowDisplay([In, MarshalAs(UnmanagedType.BStr)] string dispChar, [In, MarshalAs(UnmanagedType.BStr)] string detailStatus, [In] int timeDisp, [In] int doubleTargetArea, [In] int cursorFlashLine, [In] int cursorFlashFigure);
		[DispId(6)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneClearDisplay();
		[DispId(7)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStatusLamp([In] int lampStatus, [In] int lampColor);
		[DispId(8)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStatusKeyLamp([In, MarshalAs(UnmanagedType.Struct)] object keyKind, [In, MarshalAs(UnmanagedType.Struct)] object keyNumber, [In, MarshalAs(UnmanagedType.Struct)] object keyLampStatus, [In, MarshalAs(UnmanagedType.Struct)] object keyLampColor);
		[DispId(11)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLoginOverride();
		[DispId(12)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnTimeFormat([In] int dispLine);
		[DispId(13)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLoginErrorBySoftphone([In] int errorCode);
		[DispId(15)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnMakeCallResult([In] int requestId, [In] int result, [In] int keyNumber);
		[DispId(16)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLoginErrorByCti([In] int errorCode);
		[DispId(17)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallStateIdle([In] int keyNumber, [In] int callKind);
		[DispId(18)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallStateDialTone([In] int keyNumber, [In] int callKind);
		[DispId(19)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallStateDialing([In] int keyNumber, [In] int callKind);
		[DispId(20)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallStateRingBack([In] int keyNumber, [In] int callKind);
		[DispId(21)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallStateBusy([In] int keyNumber, [In] int callKind);
		[DispId(22)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallStateConnected([In] int keyNumber, [In] int callKind);
		[DispId(23)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallStateProceeding([In] int keyNumber, [In] int callKind);
		[DispId(24)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallStateOnHold([In] int keyNumber, [In] int callKind);
		[DispId(25)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallStateOnHoldPendingTransfer([In] int keyNumber, [In] int callKind);
		[DispId(26)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallStateUnknown([In] int keyNumber, [In] int callKind);
		[DispId(27)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallStateOffering([In] int keyNumber, [In] int callKind, [In] int callFeature);
		[DispId(28)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallStateConferenced([In] int keyNumber, [In] int callKind);
		[DispId(29)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallStateOnHoldPendConf([In] int keyNumber, [In] int callKind);
		[DispId(30)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallStateDisconnected([In] int keyNumber, [In] int callKind);
		[DispId(31)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallStateSpecialInfo([In] int keyNumber, [In] int callKind);
		[DispId(32)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallInfoStateBearerMode([In] int keyNumber, [In] int callKind);
		[DispId(33)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallInfoStateCallerId([In] int keyNumber, [In] int callKind);
		[DispId(34)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallInfoStateCalledId([In] int keyNumber, [In] int callKind);
		[DispId(35)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallInfoStateRedirectingId([In] int keyNumber, [In] int callKind);
		[DispId(36)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallInfoStateConnectedId([In] int keyNumber, [In] int callKind);
		[DispId(37)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallInfoStateOrigin([In] int keyNumber, [In] int callKind);
		[DispId(38)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallInfoStateReason([In] int keyNumber, [In] int callKind);
		[DispId(39)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallInfoStateTrunk([In] int keyNumber, [In] int callKind);
		[DispId(40)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLogout([In] int reason);
		[DispId(41)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnDialResult([In] int requestId, [In] int result, [In] int keyNumber);
		[DispId(42)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnHoldResult([In] int requestId, [In] int result, [In] int holdType);
		[DispId(43)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAnswerResult([In] int requestId, [In] int result, [In] int keyNumber);
		[DispId(44)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPrepareAddToConferenceResult([In] int requestId, [In] int result, [In] int keyNumber);
		[DispId(45)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSetupConferenceResult([In] int requestId, [In] int result, [In] int keyNumber);
		[DispId(46)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnForwardResult([In] int requestId, [In] int result, [In, MarshalAs(UnmanagedType.Struct)] object forwardMode, [In, MarshalAs(UnmanagedType.Struct)] object setMode, [In, MarshalAs(UnmanagedType.Struct)] object destNumber, [In] int numRingsNoAnswer);
		[DispId(47)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnParkResult([In] int requestId, [In] int result, [In] int parkNumber);
		[DispId(48)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnUnparkResult([In] int requestId, [In] int result, [In] int keyNumber);
		[DispId(49)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPickupResult([In] int requestId, [In] int result, [In] int keyNumber);
		[DispId(50)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnDropResult([In] int requestId, [In] int result);
		[DispId(51)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnUnholdResult([In] int requestId, [In] int result);
		[DispId(52)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSetupTransferResult([In] int requestId, [In] int result);
		[DispId(53)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCompleteTransferResult([In] int requestId, [In] int result);
		[DispId(54)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnBlindTransferResult([In] int requestId, [In] int result);
		[DispId(55)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnRedirectResult([In] int requestId, [In] int result);
		[DispId(56)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSwapHoldResult([In] int requestId, int result);
		[DispId(57)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAddToConferenceResult([In] int requestId, [In] int result);
		[DispId(58)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSecureCallResult([In] int requestId, [In] int result);
		[DispId(59)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCompleteCallResult([In] int requestId, [In] int result);
		[DispId(60)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnUnompleteCallResult([In] int requestId, [In] int result);
		[DispId(61)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnBreakInResult([In] int requestId, [In] int result);
		[DispId(62)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallInfoStateRedirectionId([In] int keyNumber, [In] int callKind);
		[DispId(63)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStatusKeyIcon([In] int keyKind, [In] int keyNumber, [In] int iconNumber, [In] int dispFigure, [In] int keyIconStatus, [In] int keyIconColor);
		[DispId(64)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStatusKeyDisplay([In] int keyKind, [In] int keyNumber, [In, MarshalAs(UnmanagedType.BStr)] string keyDispChar, [In, MarshalAs(UnmanagedType.BStr)] string keyDetailStatus);
		[DispId(65)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnDisplayPageDesiless([In] int pageNumber);
		[DispId(66)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnForwardInfo();
		[DispId(67)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnIncomingCall([In] int state, [In] int origin, [In] int trunkNo, [In, MarshalAs(UnmanagedType.BStr)] string callerId);
	}

	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface _ITellaViaBasicEvents_Event
	{
		event _ITellaViaBasicEvents_OnLoginCompleteBySoftPhoneEventHandler OnLoginCompleteBySoftPhone;
		event _ITellaViaBasicEvents_OnPhoneShowTalkTimeEventHandler OnPhoneShowTalkTime;
		event _ITellaViaBasicEvents_OnLoginCompleteByCtiEventHandler OnLoginCompleteByCti;
		event _ITellaViaBasicEvents_OnPhoneDateTimeEventHandler OnPhoneDateTime;
		event _ITellaViaBasicEvents_OnPhoneShowDisplayEventHandler OnPhoneShowDisplay;
		event _ITellaViaBasicEvents_OnPhoneClearDisplayEventHandler OnPhoneClearDisplay;
		event _ITellaViaBasicEvents_OnPhoneStatusLampEventHandler OnPhoneStatusLamp;
		event _ITellaViaBasicEvents_OnPhoneStatusKeyLampEventHandler OnPhoneStatusKeyLamp;
		event _ITellaViaBasicEvents_OnLoginOverrideEventHandler OnLoginOverride;
		event _ITellaViaBasicEvents_OnTimeFormatEventHandler OnTimeFormat;
		event _ITellaViaBasicEvents_OnLoginErrorBySoftphoneEventHandler OnLoginErrorBySoftphone;
		event _ITellaViaBasicEvents_OnMakeCallResultEventHandler OnMakeCallResult;
		event _ITellaViaBasicEvents_OnLoginErrorByCtiEventHandler OnLoginErrorByCti;
		event _ITellaViaBasicEvents_OnCallStateIdleEventHandler OnCallStateIdle;
		event _ITellaViaBasicEvents_OnCallStateDialToneEventHandler OnCallStateDialTone;
		event _ITellaViaBasicEvents_OnCallStateDialingEventHandler OnCallStateDialing;
		event _ITellaViaBasicEvents_OnCallStateRingBackEventHandler OnCallStateRingBack;
		event _ITellaViaBasicEvents_OnCallStateBusyEventHandler OnCallStateBusy;
		event _ITellaViaBasicEvents_OnCallStateConnectedEventHandler OnCallStateConnected;
		event _ITellaViaBasicEvents_OnCallStateProceedingEventHandler OnCallStateProceeding;
		event _ITellaViaBasicEvents_OnCallStateOnHoldEventHandler OnCallStateOnHold;
		event _ITellaViaBasicEvents_OnCallStateOnHoldPendingTransferEventHandler OnCallStateOnHoldPendingTransfer;
		event _ITellaViaBasicEvents_OnCallStateUnknownEventHandler OnCallStateUnknown;
		event _ITellaViaBasicEvents_OnCallStateOfferingEventHandler OnCallStateOffering;
		event _ITellaViaBasicEvents_OnCallStateConferencedEventHandler OnCallStateConferenced;
		event _ITellaViaBasicEvents_OnCallStateOnHoldPendConfEventHandler OnCallStateOnHoldPendConf;
		event _ITellaViaBasicEvents_OnCallStateDisconnectedEventHandler OnCallStateDisconnected;
		event _ITellaViaBasicEvents_OnCallStateSpecialInfoEventHandler OnCallStateSpecialInfo;
		event _ITellaViaBasicEvents_OnCallInfoStateBearerModeEventHandler OnCallInfoStateBearerMode;
		event _ITellaViaBasicEvents_OnCallInfoStateCallerIdEventHandler OnCallInfoStateCallerId;
		event _ITellaViaBasicEvents_OnCallInfoStateCalledIdEventHandler OnCallInfoStateCalledId;
		event _ITellaViaBasicEvents_OnCallInfoStateRedirectingIdEventHandler OnCallInfoStateRedirectingId;
		event _ITellaViaBasicEvents_OnCallInfoStateConnectedIdEventHandler OnCallInfoStateConnectedId;
		event _ITellaViaBasicEvents_OnCallInfoStateOriginEventHandler OnCallInfoStateOrigin;
		event _ITellaViaBasicEvents_OnCallInfoStateReasonEventHandler OnCallInfoStateReason;
		event _ITellaViaBasicEvents_OnCallInfoStateTrunkEventHandler OnCallInfoStateTrunk;
		event _ITellaViaBasicEvents_OnLogoutEventHandler OnLogout;
		event _ITellaViaBasicEvents_OnDialResultEventHandler OnDialResult;
		event _ITellaViaBasicEvents_OnHoldResultEventHandler OnHoldResult;
		event _ITellaViaBasicEvents_OnAnswerResultEventHandler OnAnswerResult;
		event _ITellaViaBasicEvents_OnPrepareAddToConferenceResultEventHandler OnPrepareAddToConferenceResult;
		event _ITellaViaBasicEvents_OnSetupConferenceResultEventHandler OnSetupConferenceResult;
		event _ITellaViaBasicEvents_OnForwardResultEventHandler OnForwardResult;
		event _ITellaViaBasicEvents_OnParkResultEventHandler OnParkResult;
		event _ITellaViaBasicEvents_OnUnparkResultEventHandler OnUnparkResult;
		event _ITellaViaBasicEvents_OnPickupResultEventHandler OnPickupResult;
		event _ITellaViaBasicEvents_OnDropResultEventHandler OnDropResult;
		event _ITellaViaBasicEvents_OnUnholdResultEventHandler OnUnholdResult;
		event _ITellaViaBasicEvents_OnSetupTransferResultEventHandler OnSetupTransferResult;
		event _ITellaViaBasicEvents_OnCompleteTransferResultEventHandler OnCompleteTransferResult;
		event _ITellaViaBasicEvents_OnBlindTransferResultEventHandler OnBlindTransferResult;
		event _ITellaViaBasicEvents_OnRedirectResultEventHandler OnRedirectResult;
		event _ITellaViaBasicEvents_OnSwapHoldResultEventHandler OnSwapHoldResult;
		event _ITellaViaBasicEvents_OnAddToConferenceResultEventHandler OnAddToConferenceResult;
		event _ITellaViaBasicEvents_OnSecureCallResultEventHandler OnSecureCallResult;
		event _ITellaViaBasicEvents_OnCompleteCallResultEventHandler OnCompleteCallResult;
		event _ITellaViaBasicEvents_OnUnompleteCallResultEventHandler OnUnompleteCallResult;
		event _ITellaViaBasicEvents_OnBreakInResultEventHandler OnBreakInResult;
		event _ITellaViaBasicEvents_OnCallInfoStateRedirectionIdEventHandler OnCallInfoStateRedirectionId;
		event _ITellaViaBasicEvents_OnPhoneStatusKeyIconEventHandler OnPhoneStatusKeyIcon;
		event _ITellaViaBasicEvents_OnPhoneStatusKeyDisplayEventHandler OnPhoneStatusKeyDisplay;
		event _ITellaViaBasicEvents_OnDisplayPageDesilessEventHandler OnDisplayPageDesiless;
		event _ITellaViaBasicEvents_OnForwardInfoEventHandler OnForwardInfo;
		event _ITellaViaBasicEvents_OnIncomingCallEventHandler OnIncomingCall;
	}

	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnLoginCompleteBySoftPhoneEventHandler([In, MarshalAs(UnmanagedType.BStr)] string extensionNumber);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPhoneShowTalkTimeEventHandler([In] int dispMode, [In] int dispTime, [In, MarshalAs(UnmanagedType.BStr)] string hour, [In, MarshalAs(UnmanagedType.BStr)] string min, [In, MarshalAs(UnmanagedType.BStr)] string sec, [In] int countSet, [In] int row, [In] int column);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnLoginCompleteByCtiEventHandler([In, MarshalAs(UnmanagedType.BStr)] string extensionNumber);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPhoneDateTimeEventHandler([In] int timeKind, [In] int year, [In] int month, [In] int day, [In] int hour, [In] int min, [In] int sec, [In] int week);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPhoneShowDisplayEventHandler([In, MarshalAs(UnmanagedType.BStr)] string dispChar, [In, MarshalAs(UnmanagedType.BStr)] string detailStatus, [In] int timeDisp, [In] int doubleTargetArea, [In] int cursorFlashLine, [In] int cursorFlashFigure);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPhoneClearDisplayEventHandler();
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPhoneStatusLampEventHandler([In] int lampStatus, [In] int lampColor);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPhoneStatusKeyLampEventHandler([In, MarshalAs(UnmanagedType.Struct)] object keyKind, [In, MarshalAs(UnmanagedType.Struct)] object keyNumber, [In, MarshalAs(UnmanagedType.Struct)] object keyLampStatus, [In, MarshalAs(UnmanagedType.Struct)] object keyLampColor);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnLoginOverrideEventHandler();
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnTimeFormatEventHandler([In] int dispLine);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnLoginErrorBySoftphoneEventHandler([In] int errorCode);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnMakeCallResultEventHandler([In] int requestId, [In] int result, [In] int keyNumber);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnLoginErrorByCtiEventHandler([In] int errorCode);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateIdleEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateDialToneEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateDialingEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateRingBackEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateBusyEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateConnectedEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateProceedingEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateOnHoldEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateOnHoldPendingTransferEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateUnknownEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateOfferingEventHandler([In] int keyNumber, [In] int callKind, [In] int callFeature);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateConferencedEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateOnHoldPendConfEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateDisconnectedEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateSpecialInfoEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallInfoStateBearerModeEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallInfoStateCallerIdEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallInfoStateCalledIdEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallInfoStateRedirectingIdEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallInfoStateConnectedIdEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallInfoStateOriginEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallInfoStateReasonEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallInfoStateTrunkEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnLogoutEventHandler([In] int reason);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnDialResultEventHandler([In] int requestId, [In] int result, [In] int keyNumber);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnHoldResultEventHandler([In] int requestId, [In] int result, [In] int holdType);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnAnswerResultEventHandler([In] int requestId, [In] int result, [In] int keyNumber);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPrepareAddToConferenceResultEventHandler([In] int requestId, [In] int result, [In] int keyNumber);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnSetupConferenceResultEventHandler([In] int requestId, [In] int result, [In] int keyNumber);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnForwardResultEventHandler([In] int requestId, [In] int result, [In, MarshalAs(UnmanagedType.Struct)] object forwardMode, [In, MarshalAs(UnmanagedType.Struct)] object setMode, [In, MarshalAs(UnmanagedType.Struct)] object destNumber, [In] int numRingsNoAnswer);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnParkResultEventHandler([In] int requestId, [In] int result, [In] int parkNumber);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnUnparkResultEventHandler([In] int requestId, [In] int result, [In] int keyNumber);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPickupResultEventHandler([In] int requestId, [In] int result, [In] int keyNumber);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnDropResultEventHandler([In] int requestId, [In] int result);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnUnholdResultEventHandler([In] int requestId, [In] int result);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnSetupTransferResultEventHandler([In] int requestId, [In] int result);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCompleteTransferResultEventHandler([In] int requestId, [In] int result);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnBlindTransferResultEventHandler([In] int requestId, [In] int result);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnRedirectResultEventHandler([In] int requestId, [In] int result);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnSwapHoldResultEventHandler([In] int requestId, int result);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnAddToConferenceResultEventHandler([In] int requestId, [In] int result);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnSecureCallResultEventHandler([In] int requestId, [In] int result);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCompleteCallResultEventHandler([In] int requestId, [In] int result);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnUnompleteCallResultEventHandler([In] int requestId, [In] int result);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnBreakInResultEventHandler([In] int requestId, [In] int result);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallInfoStateRedirectionIdEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPhoneStatusKeyIconEventHandler([In] int keyKind, [In] int keyNumber, [In] int iconNumber, [In] int dispFigure, [In] int keyIconStatus, [In] int keyIconColor);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPhoneStatusKeyDisplayEventHandler([In] int keyKind, [In] int keyNumber, [In, MarshalAs(UnmanagedType.BStr)] string keyDispChar, [In, MarshalAs(UnmanagedType.BStr)] string keyDetailStatus);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnDisplayPageDesilessEventHandler([In] int pageNumber);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnForwardInfoEventHandler();
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnIncomingCallEventHandler([In] int state, [In] int origin, [In] int trunkNo, [In, MarshalAs(UnmanagedType.BStr)] string callerId);

	[ComImport, Guid("282604BB-250D-4CA1-A7C2-2DFA575AC168"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ITellaViaExpandEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateOffhookRequest();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallingPartyList(int a, object b, object c, object d, object e, object f);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnTermInfoList(string a, int b, object c, object d, object e, object f, object g, object h);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnTermInfo(string a, int b, string c, int d, string e, int f);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnFtpEvent(int a);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateDisplay(string a);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateConnected();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateDisConnected();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneButtonInfo(int a, string b, string c);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneButtonState(int a, int b);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateHandsetHookSwitch(int a);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateHandsetVolume(int a);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateHeadsetHookSwitch(int a);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateHeadsetVolume(int a);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateSpeakerHookSwitch(int a);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateSpeakerVolume(int a);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateLamp(int a, int b, int c);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateRing(int a, int b, int c);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnMessageWaiting();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneButtonControlResult(int a, int b);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneSetDisplayResult(int a, int b);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneSetButtonInfoResult(int a, int b);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneSetHookSwitchResult(int a, int b);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneSetLampResult(int a, int b);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneSetRingResult(int a, int b);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneSetVolumeResult(int a, int b);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneSetStatusMessagesResult(int a, int b);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneDisplayControlResult(int a, int b);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneLampControlResult(int a, int b);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnRtpEncryptionStatus(int a);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnResetTerminalResult(int a, int b);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSystemDateTime(string a, string b, string c, string d, string e, string f, string g);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnShortcutIconUpdate(int a, int b);
	}

	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface _ITellaViaExpandEvents_Event
	{
		event _ITellaViaExpandEvents_OnPhoneStateOffhookRequestEventHandler OnPhoneStateOffhookRequest;
		event _ITellaViaExpandEvents_OnCallingPartyListEventHandler OnCallingPartyList;
		event _ITellaViaExpandEvents_OnTermInfoListEventHandler OnTermInfoList;
		event _ITellaViaExpandEvents_OnTermInfoEventHandler OnTermInfo;
		event _ITellaViaExpandEvents_OnFtpEventEventHandler OnFtpEvent;
		event _ITellaViaExpandEvents_OnPhoneStateDisplayEventHandler OnPhoneStateDisplay;
		event _ITellaViaExpandEvents_OnPhoneStateConnectedEventHandler OnPhoneStateConnected;
		event _ITellaViaExpandEvents_OnPhoneStateDisConnectedEventHandler OnPhoneStateDisConnected;
		event _ITellaViaExpandEvents_OnPhoneButtonInfoEventHandler OnPhoneButtonInfo;
		event _ITellaViaExpandEvents_OnPhoneButtonStateEventHandler OnPhoneButtonState;
		event _ITellaViaExpandEvents_OnPhoneStateHandsetHookSwitchEventHandler OnPhoneStateHandsetHookSwitch;
		event _ITellaViaExpandEvents_OnPhoneStateHandsetVolumeEventHandler OnPhoneStateHandsetVolume;
		event _ITellaViaExpandEvents_OnPhoneStateHeadsetHookSwitchEventHandler OnPhoneStateHeadsetHookSwitch;
		event _ITellaViaExpandEvents_OnPhoneStateHeadsetVolumeEventHandler OnPhoneStateHeadsetVolume;
		event _ITellaViaExpandEvents_OnPhoneStateSpeakerHookSwitchEventHandler OnPhoneStateSpeakerHookSwitch;
		event _ITellaViaExpandEvents_OnPhoneStateSpeakerVolumeEventHandler OnPhoneStateSpeakerVolume;
		event _ITellaViaExpandEvents_OnPhoneStateLampEventHandler OnPhoneStateLamp;
		event _ITellaViaExpandEvents_OnPhoneStateRingEventHandler OnPhoneStateRing;
		event _ITellaViaExpandEvents_OnMessageWaitingEventHandler OnMessageWaiting;
		event _ITellaViaExpandEvents_OnPhoneButtonControlResultEventHandler OnPhoneButtonControlResult;
		event _ITellaViaExpandEvents_OnPhoneSetDisplayResultEventHandler OnPhoneSetDisplayResult;
		event _ITellaViaExpandEvents_OnPhoneSetButtonInfoResultEventHandler OnPhoneSetButtonInfoResult;
		event _ITellaViaExpandEvents_OnPhoneSetHookSwitchResultEventHandler OnPhoneSetHookSwitchResult;
		event _ITellaViaExpandEvents_OnPhoneSetLampResultEventHandler OnPhoneSetLampResult;
		event _ITellaViaExpandEvents_OnPhoneSetRingResultEventHandler OnPhoneSetRingResult;
		event _ITellaViaExpandEvents_OnPhoneSetVolumeResultEventHandler OnPhoneSetVolumeResult;
		event _ITellaViaExpandEvents_OnPhoneSetStatusMessagesResultEventHandler OnPhoneSetStatusMessagesResult;
		event _ITellaViaExpandEvents_OnPhoneDisplayControlResultEventHandler OnPhoneDisplayControlResult;
		event _ITellaViaExpandEvents_OnPhoneLampControlResultEventHandler OnPhoneLampControlResult;
		event _ITellaViaExpandEvents_OnRtpEncryptionStatusEventHandler OnRtpEncryptionStatus;
		event _ITellaViaExpandEvents_OnResetTerminalResultEventHandler OnResetTerminalResult;
		event _ITellaViaExpandEvents_OnSystemDateTimeEventHandler OnSystemDateTime;
		event _ITellaViaExpandEvents_OnShortcutIconUpdateEventHandler OnShortcutIconUpdate;
	}

	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneStateOffhookRequestEventHandler();
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnCallingPartyListEventHandler(int a, object b, object c, object d, object e, object f);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnTermInfoListEventHandler(string a, int b, object c, object d, object e, object f, object g, object h);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnTermInfoEventHandler(string a, int b, string c, int d, string e, int f);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnFtpEventEventHandler(int a);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneStateDisplayEventHandler(string a);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneStateConnectedEventHandler();
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneStateDisConnectedEventHandler();
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneButtonInfoEventHandler(int a, string b, string c);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneButtonStateEventHandler(int a, int b);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneStateHandsetHookSwitchEventHandler(int a);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneStateHandsetVolumeEventHandler(int a);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneStateHeadsetHookSwitchEventHandler(int a);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneStateHeadsetVolumeEventHandler(int a);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneStateSpeakerHookSwitchEventHandler(int a);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneStateSpeakerVolumeEventHandler(int a);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneStateLampEventHandler(int a, int b, int c);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneStateRingEventHandler(int a, int b, int c);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnMessageWaitingEventHandler();
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneButtonControlResultEventHandler(int a, int b);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneSetDisplayResultEventHandler(int a, int b);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneSetButtonInfoResultEventHandler(int a, int b);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneSetHookSwitchResultEventHandler(int a, int b);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneSetLampResultEventHandler(int a, int b);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneSetRingResultEventHandler(int a, int b);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneSetVolumeResultEventHandler(int a, int b);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneSetStatusMessagesResultEventHandler(int a, int b);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneDisplayControlResultEventHandler(int a, int b);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneLampControlResultEventHandler(int a, int b);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnRtpEncryptionStatusEventHandler(int a);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnResetTerminalResultEventHandler(int a, int b);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnSystemDateTimeEventHandler(string a, string b, string c, string d, string e, string f, string g);

	[ComImport, Guid("74F6D255-59DE-4663-BC94-A589FE043D06"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ITellaViaExpAcdEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAgentStateLoggedOff(int code);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAgentStateBusyAcd(int code);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAgentStateReady(int phoneDirNo);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAgentStateNotReady(int code);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAgentStateUnknown(int code);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAgentStateWorkingAfterCall(int code);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnResult(int reason, int result);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAcdEmergencyOffering(int eventClass, int cookie, int state, string callingDevice);
	}

	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ITellaViaExpAcdEvents), typeof(_ITellaViaExpAcdEvents_EventProvider))]
	public interface _ITellaViaExpAcdEvents_Event
	{
		event _ITellaViaExpAcdEvents_OnAgentStateLoggedOffEventHandler OnAgentStateLoggedOff;
		event _ITellaViaExpAcdEvents_OnAgentStateBusyAcdEventHandler OnAgentStateBusyAcd;
		event _ITellaViaExpAcdEvents_OnAgentStateReadyEventHandler OnAgentStateReady;
		event _ITellaViaExpAcdEvents_OnAgentStateNotReadyEventHandler OnAgentStateNotReady;
		event _ITellaViaExpAcdEvents_OnAgentStateUnknownEventHandler OnAgentStateUnknown;
		event _ITellaViaExpAcdEvents_OnAgentStateWorkingAfterCallEventHandler OnAgentStateWorkingAfterCall;
		event _ITellaViaExpAcdEvents_OnResultEventHandler OnResult;
		event _ITellaViaExpAcdEvents_OnAcdEmergencyOfferingEventHandler OnAcdEmergencyOffering;
	}

	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAgentStateLoggedOffEventHandler(int code);
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAgentStateBusyAcdEventHandler(int code);
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAgentStateReadyEventHandler(int phoneDirNo);
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAgentStateNotReadyEventHandler(int code);
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAgentStateUnknownEventHandler(int code);
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAgentStateWorkingAfterCallEventHandler(int code);
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnResultEventHandler(int reason, int result);
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAcdEmergencyOfferingEventHandler(int eventClass, int cookie, int state, string callingDevice);

	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface _ICygCmnEvents_Event
	{
	}

	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface _ICygUsbDevCtrlEvents_Event
	{
		event _ICygUsbDevCtrlEvents_OnDeviceEventEventHandler OnDeviceEvent;
	}

	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ICygRecordEvents), typeof(_ICygRecordEvents_EventProvider))]
	public interface _ICygRecordEvents_Event
	{
		event _ICygRecordEvents_OnFileMakedEventEventHandler OnFileMakedEvent;
		event _ICygRecordEvents_OnMessageEventEventHandler OnMessageEvent;
		event _ICygRecordEvents_OnLicenseActivateEventEventHandler OnLicenseActivateEvent;
		event _ICygRecordEvents_OnLicenseDeActivateEventEventHandler OnLicenseDeActivateEvent;
	}

	[ComVisible(false)] public delegate void _ICygRecordEvents_OnFileMakedEventEventHandler([In] int result, [In] int recordingTrack, [MarshalAs(UnmanagedType.BStr), In] string fileName);

	[ComImport, Guid("67FEA87D-1AB0-4305-8CBC-E277D66D282D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ICygLcsCollaboEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSelectOfficeSmartTagInfo(string deviceid);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLcsSigninStatusChange(int iSignedIn);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnUpdateLcsPresence(string userName, string statusContinuity, int statusType);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnDeleteLcsPresenceBuddy(string userName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLcsPresenceWatcherOffer(string userName, string displayName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnUpdateLcsPresenceWatcher(string userName, int watcherAccess);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnDeleteLcsPresenceWatcher(string userName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnUpdateSessionConnectStatusChange(int deviceId, int type, int iFlag);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnInviteForAppShareOrWhiteBoard(int deviceId, int applicationType, int mediaFlag, string contextMessage, string applicationName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnErrorInfo(int deviceId, int iErrorCode);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnReceiveMessage(int deviceId, string date, string from, string msg);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnUpdateMember(int deviceId, string memberId, string memberName, int state);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseActivateEvent(int result);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseDeActivateEvent(int result);
	}

	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface _ICygLcsCollaboEvents_Event
	{
		event _ICygLcsCollaboEvents_OnSelectOfficeSmartTagInfoEventHandler OnSelectOfficeSmartTagInfo;
		event _ICygLcsCollaboEvents_OnLcsSigninStatusChangeEventHandler OnLcsSigninStatusChange;
		event _ICygLcsCollaboEvents_OnUpdateLcsPresenceEventHandler OnUpdateLcsPresence;
		event _ICygLcsCollaboEvents_OnDeleteLcsPresenceBuddyEventHandler OnDeleteLcsPresenceBuddy;
		event _ICygLcsCollaboEvents_OnLcsPresenceWatcherOfferEventHandler OnLcsPresenceWatcherOffer;
		event _ICygLcsCollaboEvents_OnUpdateLcsPresenceWatcherEventHandler OnUpdateLcsPresenceWatcher;
		event _ICygLcsCollaboEvents_OnDeleteLcsPresenceWatcherEventHandler OnDeleteLcsPresenceWatcher;
		event _ICygLcsCollaboEvents_OnUpdateSessionConnectStatusChangeEventHandler OnUpdateSessionConnectStatusChange;
		event _ICygLcsCollaboEvents_OnInviteForAppShareOrWhiteBoardEventHandler OnInviteForAppShareOrWhiteBoard;
		event _ICygLcsCollaboEvents_OnErrorInfoEventHandler OnErrorInfo;
		event _ICygLcsCollaboEvents_OnReceiveMessageEventHandler OnReceiveMessage;
		event _ICygLcsCollaboEvents_OnUpdateMemberEventHandler OnUpdateMember;
		event _ICygLcsCollaboEvents_OnLicenseActivateEventEventHandler OnLicenseActivateEvent;
		event _ICygLcsCollaboEvents_OnLicenseDeActivateEventEventHandler OnLicenseDeActivateEvent;
	}

	[ComVisible(false)] public delegate void _ICygLcsCollaboEvents_OnSelectOfficeSmartTagInfoEventHandler(string deviceid);
	[ComVisible(false)] public delegate void _ICygLcsCollaboEvents_OnLcsSigninStatusChangeEventHandler(int iSignedIn);
	[ComVisible(false)] public delegate void _ICygLcsCollaboEvents_OnUpdateLcsPresenceEventHandler(string userName, string statusContinuity, int statusType);
	[ComVisible(false)] public delegate void _ICygLcsCollaboEvents_OnDeleteLcsPresenceBuddyEventHandler(string userName);
	[ComVisible(false)] public delegate void _ICygLcsCollaboEvents_OnLcsPresenceWatcherOfferEventHandler(string userName, string displayName);
	[ComVisible(false)] public delegate void _ICygLcsCollaboEvents_OnUpdateLcsPresenceWatcherEventHandler(string userName, int watcherAccess);
	[ComVisible(false)] public delegate void _ICygLcsCollaboEvents_OnDeleteLcsPresenceWatcherEventHandler(string userName);
	[ComVisible(false)] public delegate void _ICygLcsCollaboEvents_OnUpdateSessionConnectStatusChangeEventHandler(int deviceId, int type, int iFlag);
	[ComVisible(false)] public delegate void _ICygLcsCollaboEvents_OnInviteForAppShareOrWhiteBoardEventHandler(int deviceId, int applicationType, int mediaFlag, string contextMessage, string applicationName);
	[ComVisible(false)] public delegate void _ICygLcsCollaboEvents_OnErrorInfoEventHandler(int deviceId, int iErrorCode);
	[ComVisible(false)] public delegate void _ICygLcsCollaboEvents_OnReceiveMessageEventHandler(int deviceId, string date, string from, string msg);
	[ComVisible(false)] public delegate void _ICygLcsCollaboEvents_OnUpdateMemberEventHandler(int deviceId, string memberId, string memberName, int state);
	[ComVisible(false)] public delegate void _ICygLcsCollaboEvents_OnLicenseActivateEventEventHandler(int result);
	[ComVisible(false)] public delegate void _ICygLcsCollaboEvents_OnLicenseDeActivateEventEventHandler(int result);

	[ComImport, Guid("C55CECAD-7D2C-4EF4-8E0A-CF630700318A"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ICygVideoEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnEndVideoSession(string sessionName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnStartVideoSessionRequest(string sessionName, string ID, int port, string ipaddress, string userName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnStartVideoSessionAnswer(string sessionName, int state, int port);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnErrorVideo(int errorCode, string errorMsg, int port);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseActivateEvent(int result);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseDeActivateEvent(int result);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnUpdateIndirectVideoMemberList(int sessionValue, string mainSessionName, string myPreSessionName, int memberCount, string memberList, string availableP2PVideoPortlist, int repairCount);
	}

	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface _ICygVideoEvents_Event
	{
		event _ICygVideoEvents_OnEndVideoSessionEventHandler OnEndVideoSession;
		event _ICygVideoEvents_OnStartVideoSessionRequestEventHandler OnStartVideoSessionRequest;
		event _ICygVideoEvents_OnStartVideoSessionAnswerEventHandler OnStartVideoSessionAnswer;
		event _ICygVideoEvents_OnErrorVideoEventHandler OnErrorVideo;
		event _ICygVideoEvents_OnLicenseActivateEventEventHandler OnLicenseActivateEvent;
		event _ICygVideoEvents_OnLicenseDeActivateEventEventHandler OnLicenseDeActivateEvent;
		event _ICygVideoEvents_OnUpdateIndirectVideoMemberListEventHandler OnUpdateIndirectVideoMemberList;
	}

	[ComVisible(false)] public delegate void _ICygVideoEvents_OnEndVideoSessionEventHandler(string sessionName);
	[ComVisible(false)] public delegate void _ICygVideoEvents_OnStartVideoSessionRequestEventHandler(string sessionName, string ID, int port, string ipaddress, string userName);
	[ComVisible(false)] public delegate void _ICygVideoEvents_OnStartVideoSessionAnswerEventHandler(string sessionName, int state, int port);
	[ComVisible(false)] public delegate void _ICygVideoEvents_OnErrorVideoEventHandler(int errorCode, string errorMsg, int port);
	[ComVisible(false)] public delegate void _ICygVideoEvents_OnUpdateIndirectVideoMemberListEventHandler(int sessionValue, string mainSessionName, string myPreSessionName, int memberCount, string memberList, string availableP2PVideoPortlist, int repairCount);

	[ComImport, Guid("BE5535BA-7C93-4E45-BD1C-F13D173130FB"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ICygPresenceEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPresenceInformationEvent(string a, string b, string c, string d, string e, string f);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSubstatusInformationEvent(object a);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPresenceUpDateResponceEvent(int a, int b, string c, string d);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPresenceResponceEvent(int a, int b, int c);
	}

	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ICygPresenceEvents), typeof(_ICygPresenceEvents_EventProvider))]
	public interface _ICygPresenceEvents_Event
	{
		event _ICygPresenceEvents_OnPresenceInformationEventEventHandler OnPresenceInformationEvent;
		event _ICygPresenceEvents_OnSubstatusInformationEventEventHandler OnSubstatusInformationEvent;
		event _ICygPresenceEvents_OnPresenceUpDateResponceEventEventHandler OnPresenceUpDateResponceEvent;
		event _ICygPresenceEvents_OnPresenceResponceEventEventHandler OnPresenceResponceEvent;
	}

	[ComVisible(false)] public delegate void _ICygPresenceEvents_OnPresenceInformationEventEventHandler(string a, string b, string c, string d, string e, string f);
	[ComVisible(false)] public delegate void _ICygPresenceEvents_OnSubstatusInformationEventEventHandler(object a);
	[ComVisible(false)] public delegate void _ICygPresenceEvents_OnPresenceUpDateResponceEventEventHandler(int a, int b, string c, string d);
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _ICygPresenceEvents_SinkHelper : _ICygPresenceEvents
    {

        public _ICygPresenceEvents_OnPresenceInformationEventEventHandler m_OnPresenceInformationEventDelegate;

        public _ICygPresenceEvents_OnSubstatusInformationEventEventHandler m_OnSubstatusInformationEventDelegate;

        public _ICygPresenceEvents_OnPresenceUpDateResponceEventEventHandler m_OnPresenceUpDateResponceEventDelegate;

        public _ICygPresenceEvents_OnPresenceResponceEventEventHandler m_OnPresenceResponceEventDelegate;

        public int m_dwCookie;

        public void OnPresenceInformationEvent(string a, string b, string c, string d, string e, string f)
        {
            if ((this.m_OnPresenceInformationEventDelegate != null))
            {
                this.m_OnPresenceInformationEventDelegate(a, b, c, d, e, f);
                return;
            }
        }

        public void OnSubstatusInformationEvent(object a)
        {
            if ((this.m_OnSubstatusInformationEventDelegate != null))
            {
                this.m_OnSubstatusInformationEventDelegate(a);
                return;
            }
        }

        public void OnPresenceUpDateResponceEvent(int a, int b, string c, string d)
        {
            if ((this.m_OnPresenceUpDateResponceEventDelegate != null))
            {
                this.m_OnPresenceUpDateResponceEventDelegate(a, b, c, d);
                return;
            }
        }

        public void OnPresenceResponceEvent(int a, int b, int c)
        {
            if ((this.m_OnPresenceResponceEventDelegate != null))
            {
                this.m_OnPresenceResponceEventDelegate(a, b, c);
                return;
            }
        }

        internal _ICygPresenceEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnPresenceInformationEventDelegate = null;
            this.m_OnSubstatusInformationEventDelegate = null;
            this.m_OnPresenceUpDateResponceEventDelegate = null;
            this.m_OnPresenceResponceEventDelegate = null;
        }
    }

	[ComImport, Guid("3B7A8AD2-E2D4-4D53-A61C-FD81768B77AE"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ICygLicenseEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseInfoEvent(int unknownRet, int unknownAct, object pWebAction);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseActivateEvent(int unknownRet, int LibNums, int GoldNums, int bpRet);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseDeActivateEvent(int unk1, int unk2, int unk3, int unk4);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseForcedDeActivateEvent();
	}

	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ICygLicenseEvents), typeof(_ICygLicenseEvents_EventProvider))]
	public interface _ICygLicenseEvents_Event
	{
		event _ICygLicenseEvents_OnLicenseInfoEventEventHandler OnLicenseInfoEvent;
		event _ICygLicenseEvents_OnLicenseActivateEventEventHandler OnLicenseActivateEvent;
		event _ICygLicenseEvents_OnLicenseDeActivateEventEventHandler OnLicenseDeActivateEvent;
		event _ICygLicenseEvents_OnLicenseForcedDeActivateEventEventHandler OnLicenseForcedDeActivateEvent;
	}

	[ComVisible(false)] public delegate void _ICygLicenseEvents_OnLicenseInfoEventEventHandler(int unknownRet, int unknownAct, object pWebAction);
	[ComVisible(false)] public delegate void _ICygLicenseEvents_OnLicenseActivateEventEventHandler(int unknownRet, int LibNums, int GoldNums, int bpRet);
	[ComVisible(false)] public delegate void _ICygLicenseEvents_OnLicenseDeActivateEventEventHandler(int unk1, int unk2, int unk3, int unk4);
	[ComVisible(false)] public delegate void _ICygLicenseEvents_OnLicenseForcedDeActivateEventEventHandler();

	[ComImport, Guid("309E18FA-524E-4D9D-8980-779E54C03903"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ICygDataConferenceEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseActivate(int arg1);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseDeActivate(int arg1);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnStart(int arg1);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnInvite(string arg1, string arg2, string arg3);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnInviteCancel(string arg1, string arg2, string arg3);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnReply(int arg1, string arg2, string arg3);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnReplyToInvite(int arg1);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAddMember();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnEnd();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLeave(string arg1, string arg2);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnMemberList(object arg1, object arg2, object arg3, object arg4, object arg5);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnEndRequest();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnErrorInfo(int arg1, string arg2, string arg3);
	}

	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ICygDataConferenceEvents), typeof(_ICygDataConferenceEvents_EventProvider))]
	public interface _ICygDataConferenceEvents_Event
	{
		event _ICygDataConferenceEvents_OnLicenseActivateEventHandler OnLicenseActivate;
		event _ICygDataConferenceEvents_OnLicenseDeActivateEventHandler OnLicenseDeActivate;
		event _ICygDataConferenceEvents_OnStartEventHandler OnStart;
		event _ICygDataConferenceEvents_OnInviteEventHandler OnInvite;
		event _ICygDataConferenceEvents_OnInviteCancelEventHandler OnInviteCancel;
		event _ICygDataConferenceEvents_OnReplyEventHandler OnReply;
		event _ICygDataConferenceEvents_OnReplyToInviteEventHandler OnReplyToInvite;
		event _ICygDataConferenceEvents_OnAddMemberEventHandler OnAddMember;
		event _ICygDataConferenceEvents_OnEndEventHandler OnEnd;
		event _ICygDataConferenceEvents_OnLeaveEventHandler OnLeave;
		event _ICygDataConferenceEvents_OnMemberListEventHandler OnMemberList;
		event _ICygDataConferenceEvents_OnEndRequestEventHandler OnEndRequest;
		event _ICygDataConferenceEvents_OnErrorInfoEventHandler OnErrorInfo;
	}

	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnLicenseActivateEventHandler(int arg1);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnLicenseDeActivateEventHandler(int arg1);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnStartEventHandler(int arg1);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnInviteEventHandler(string arg1, string arg2, string arg3);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnInviteCancelEventHandler(string arg1, string arg2, string arg3);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnReplyEventHandler(int arg1, string arg2, string arg3);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnReplyToInviteEventHandler(int arg1);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnAddMemberEventHandler();
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnEndEventHandler();
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnLeaveEventHandler(string arg1, string arg2);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnMemberListEventHandler(object arg1, object arg2, object arg3, object arg4, object arg5);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnEndRequestEventHandler();
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnErrorInfoEventHandler(int arg1, string arg2, string arg3);
}
