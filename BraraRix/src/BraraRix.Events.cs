// Generated from the sink helpers, event providers and source interfaces of this interop
// (and of its twin, the same COM server under the other namespace): each event source interface,
// its _Event interface, handler delegates and coclass interface that no file declares.
// An event interface that no file declares gets its IID from its event provider; its dispatch ids
// are not in the sources and are left to the runtime.
namespace BraraRix
{
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Managed event face of the _ITellaViaBasicEvents source interface. ComEventInterface names
	/// that source and its event provider: when a handler is added to one of these events on a COM
	/// object, the runtime creates the provider. The provider connects a sink to the object's
	/// connection point for the source and forwards each incoming call to the delegate registered
	/// under the same event name. ComVisible(false) and FHidden keep this managed-only interface
	/// out of what COM clients see.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ITellaViaBasicEvents), typeof(_ITellaViaBasicEvents_EventProvider))]
	public interface _ITellaViaBasicEvents_Event
	{
		/// <summary>
		/// The two login-completion events share one delegate shape, a single extension number
		/// string, and differ only in which login path they are named for.
		/// </summary>
		event _ITellaViaBasicEvents_OnLoginCompleteBySoftPhoneEventHandler OnLoginCompleteBySoftPhone;
		event _ITellaViaBasicEvents_OnPhoneShowTalkTimeEventHandler OnPhoneShowTalkTime;
		event _ITellaViaBasicEvents_OnLoginCompleteByCtiEventHandler OnLoginCompleteByCti;
		event _ITellaViaBasicEvents_OnPhoneDateTimeEventHandler OnPhoneDateTime;
		/// <summary>
		/// OnPhoneShowDisplay passes two text strings with four ints for time display, target area
		/// and cursor position. OnPhoneClearDisplay carries no data at all.
		/// </summary>
		event _ITellaViaBasicEvents_OnPhoneShowDisplayEventHandler OnPhoneShowDisplay;
		event _ITellaViaBasicEvents_OnPhoneClearDisplayEventHandler OnPhoneClearDisplay;
		/// <summary>
		/// The plain lamp event reports status and colour as ints, while the per-key lamp event
		/// below packs its four values into VARIANTs.
		/// </summary>
		event _ITellaViaBasicEvents_OnPhoneStatusLampEventHandler OnPhoneStatusLamp;
		event _ITellaViaBasicEvents_OnPhoneStatusKeyLampEventHandler OnPhoneStatusKeyLamp;
		/// <summary>
		/// OnLoginOverride takes no arguments, so a handler learns only that it fired.
		/// </summary>
		event _ITellaViaBasicEvents_OnLoginOverrideEventHandler OnLoginOverride;
		event _ITellaViaBasicEvents_OnTimeFormatEventHandler OnTimeFormat;
		/// <summary>
		/// Login errors come as two events with one int errorCode each, split by path the same way
		/// as the completion events.
		/// </summary>
		event _ITellaViaBasicEvents_OnLoginErrorBySoftphoneEventHandler OnLoginErrorBySoftphone;
		/// <summary>
		/// Request results like this one carry a requestId and a result code, plus a third int
		/// naming the key where one applies; nothing else in the event links it to the call that
		/// caused it.
		/// </summary>
		event _ITellaViaBasicEvents_OnMakeCallResultEventHandler OnMakeCallResult;
		event _ITellaViaBasicEvents_OnLoginErrorByCtiEventHandler OnLoginErrorByCti;
		/// <summary>
		/// Each call state has its own event rather than one event with a state code. All but
		/// Offering pass the same keyNumber and callKind pair, so one handler method with that
		/// signature can be attached to many of them.
		/// </summary>
		event _ITellaViaBasicEvents_OnCallStateIdleEventHandler OnCallStateIdle;
		event _ITellaViaBasicEvents_OnCallStateDialToneEventHandler OnCallStateDialTone;
		event _ITellaViaBasicEvents_OnCallStateDialingEventHandler OnCallStateDialing;
		event _ITellaViaBasicEvents_OnCallStateRingBackEventHandler OnCallStateRingBack;
		event _ITellaViaBasicEvents_OnCallStateBusyEventHandler OnCallStateBusy;
		/// <summary>
		/// Each state event stands alone, so a client that wants a call's current state has to
		/// record the last state event seen for each keyNumber.
		/// </summary>
		event _ITellaViaBasicEvents_OnCallStateConnectedEventHandler OnCallStateConnected;
		event _ITellaViaBasicEvents_OnCallStateProceedingEventHandler OnCallStateProceeding;
		event _ITellaViaBasicEvents_OnCallStateOnHoldEventHandler OnCallStateOnHold;
		event _ITellaViaBasicEvents_OnCallStateOnHoldPendingTransferEventHandler OnCallStateOnHoldPendingTransfer;
		event _ITellaViaBasicEvents_OnCallStateUnknownEventHandler OnCallStateUnknown;
		/// <summary>
		/// Offering alone adds a third int, callFeature, so its handler needs a different signature
		/// from the other state events.
		/// </summary>
		event _ITellaViaBasicEvents_OnCallStateOfferingEventHandler OnCallStateOffering;
		event _ITellaViaBasicEvents_OnCallStateConferencedEventHandler OnCallStateConferenced;
		event _ITellaViaBasicEvents_OnCallStateOnHoldPendConfEventHandler OnCallStateOnHoldPendConf;
		event _ITellaViaBasicEvents_OnCallStateDisconnectedEventHandler OnCallStateDisconnected;
		event _ITellaViaBasicEvents_OnCallStateSpecialInfoEventHandler OnCallStateSpecialInfo;
		/// <summary>
		/// The CallInfoState events report call details one field per event; the Trunk handler has
		/// the same keyNumber and callKind shape as the state events.
		/// </summary>
		event _ITellaViaBasicEvents_OnCallInfoStateBearerModeEventHandler OnCallInfoStateBearerMode;
		event _ITellaViaBasicEvents_OnCallInfoStateCallerIdEventHandler OnCallInfoStateCallerId;
		event _ITellaViaBasicEvents_OnCallInfoStateCalledIdEventHandler OnCallInfoStateCalledId;
		event _ITellaViaBasicEvents_OnCallInfoStateRedirectingIdEventHandler OnCallInfoStateRedirectingId;
		event _ITellaViaBasicEvents_OnCallInfoStateConnectedIdEventHandler OnCallInfoStateConnectedId;
		event _ITellaViaBasicEvents_OnCallInfoStateOriginEventHandler OnCallInfoStateOrigin;
		event _ITellaViaBasicEvents_OnCallInfoStateReasonEventHandler OnCallInfoStateReason;
		event _ITellaViaBasicEvents_OnCallInfoStateTrunkEventHandler OnCallInfoStateTrunk;
		/// <summary>
		/// OnLogout reports a single int reason, separate from the two login error events that pass
		/// an int errorCode.
		/// </summary>
		event _ITellaViaBasicEvents_OnLogoutEventHandler OnLogout;
		event _ITellaViaBasicEvents_OnDialResultEventHandler OnDialResult;
		/// <summary>
		/// OnHoldResult's third int is holdType rather than a key number, so the result handlers
		/// cannot all share one signature.
		/// </summary>
		event _ITellaViaBasicEvents_OnHoldResultEventHandler OnHoldResult;
		event _ITellaViaBasicEvents_OnAnswerResultEventHandler OnAnswerResult;
		event _ITellaViaBasicEvents_OnPrepareAddToConferenceResultEventHandler OnPrepareAddToConferenceResult;
		event _ITellaViaBasicEvents_OnSetupConferenceResultEventHandler OnSetupConferenceResult;
		/// <summary>
		/// OnForwardResult mixes ints with three VARIANT values for forward mode, set mode and
		/// destination, followed by an int ring count.
		/// </summary>
		event _ITellaViaBasicEvents_OnForwardResultEventHandler OnForwardResult;
		event _ITellaViaBasicEvents_OnParkResultEventHandler OnParkResult;
		event _ITellaViaBasicEvents_OnUnparkResultEventHandler OnUnparkResult;
		event _ITellaViaBasicEvents_OnPickupResultEventHandler OnPickupResult;
		/// <summary>
		/// From here, the drop, unhold, transfer, redirect, swap, secure and complete results carry
		/// only requestId and result, with no key number.
		/// </summary>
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
		/// <summary>
		/// OnUnompleteCallResult has the same two-int shape as OnCompleteCallResult but its own
		/// delegate type, so each needs its own subscription.
		/// </summary>
		event _ITellaViaBasicEvents_OnUnompleteCallResultEventHandler OnUnompleteCallResult;
		event _ITellaViaBasicEvents_OnBreakInResultEventHandler OnBreakInResult;
		/// <summary>
		/// OnCallInfoStateRedirectionId uses the same keyNumber and callKind shape as the state
		/// events.
		/// </summary>
		event _ITellaViaBasicEvents_OnCallInfoStateRedirectionIdEventHandler OnCallInfoStateRedirectionId;
		/// <summary>
		/// The key icon and key display events address a key by keyKind and keyNumber as plain
		/// ints, unlike the per-key lamp event, whose key values come as VARIANTs.
		/// </summary>
		event _ITellaViaBasicEvents_OnPhoneStatusKeyIconEventHandler OnPhoneStatusKeyIcon;
		event _ITellaViaBasicEvents_OnPhoneStatusKeyDisplayEventHandler OnPhoneStatusKeyDisplay;
		/// <summary>
		/// OnDisplayPageDesiless passes a page number, and OnForwardInfo passes nothing.
		/// </summary>
		event _ITellaViaBasicEvents_OnDisplayPageDesilessEventHandler OnDisplayPageDesiless;
		event _ITellaViaBasicEvents_OnForwardInfoEventHandler OnForwardInfo;
		/// <summary>
		/// OnIncomingCall passes state, origin and trunk number as ints and the caller id as a BSTR
		/// string.
		/// </summary>
		event _ITellaViaBasicEvents_OnIncomingCallEventHandler OnIncomingCall;
	}

	/// <summary>
	/// Handler signatures for the Basic events. Each lists the parameters of the matching source
	/// method in the same order and with the same types, because the sink forwards the arguments as
	/// they arrive. [In] marks values flowing only from the COM server to the handler. Strings
	/// marked BStr arrive already converted to .NET strings, so the handler never frees them.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnLoginCompleteBySoftPhoneEventHandler([In, MarshalAs(UnmanagedType.BStr)] string extensionNumber);
	/// <summary>
	/// Talk time arrives already split into hour, min and sec strings, with separate ints for
	/// display mode, display time, count setting, and screen row and column.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPhoneShowTalkTimeEventHandler([In] int dispMode, [In] int dispTime, [In, MarshalAs(UnmanagedType.BStr)] string hour, [In, MarshalAs(UnmanagedType.BStr)] string min, [In, MarshalAs(UnmanagedType.BStr)] string sec, [In] int countSet, [In] int row, [In] int column);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnLoginCompleteByCtiEventHandler([In, MarshalAs(UnmanagedType.BStr)] string extensionNumber);
	/// <summary>
	/// Unlike talk time, date and time arrive as eight ints, week included, led by a timeKind
	/// selector.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPhoneDateTimeEventHandler([In] int timeKind, [In] int year, [In] int month, [In] int day, [In] int hour, [In] int min, [In] int sec, [In] int week);
	/// <summary>
	/// Display text and detail status come as two strings, ahead of the four layout ints.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPhoneShowDisplayEventHandler([In, MarshalAs(UnmanagedType.BStr)] string dispChar, [In, MarshalAs(UnmanagedType.BStr)] string detailStatus, [In] int timeDisp, [In] int doubleTargetArea, [In] int cursorFlashLine, [In] int cursorFlashFigure);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPhoneClearDisplayEventHandler();
	/// <summary>
	/// Status and colour arrive as ints here, in contrast to the VARIANT values of the per-key lamp
	/// delegate.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPhoneStatusLampEventHandler([In] int lampStatus, [In] int lampColor);
	/// <summary>
	/// UnmanagedType.Struct on object marks a VARIANT, so the handler receives a boxed value or an
	/// array and must check its runtime type before casting.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPhoneStatusKeyLampEventHandler([In, MarshalAs(UnmanagedType.Struct)] object keyKind, [In, MarshalAs(UnmanagedType.Struct)] object keyNumber, [In, MarshalAs(UnmanagedType.Struct)] object keyLampStatus, [In, MarshalAs(UnmanagedType.Struct)] object keyLampColor);
	/// <summary>
	/// Parameterless delegates like this one and OnPhoneClearDisplay accept any void method that
	/// takes no arguments.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnLoginOverrideEventHandler();
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnTimeFormatEventHandler([In] int dispLine);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnLoginErrorBySoftphoneEventHandler([In] int errorCode);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnMakeCallResultEventHandler([In] int requestId, [In] int result, [In] int keyNumber);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnLoginErrorByCtiEventHandler([In] int errorCode);
	/// <summary>
	/// The per-state delegates are separate types with identical parameter lists. A delegate of one
	/// type cannot be assigned to an event of another, though the same method can back both.
	/// </summary>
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
	/// <summary>
	/// The extra callFeature parameter comes last, after keyNumber and callKind.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateOfferingEventHandler([In] int keyNumber, [In] int callKind, [In] int callFeature);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateConferencedEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateOnHoldPendConfEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateDisconnectedEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallStateSpecialInfoEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallInfoStateTrunkEventHandler([In] int keyNumber, [In] int callKind);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnLogoutEventHandler([In] int reason);
	/// <summary>
	/// Dial, prepare-add-to-conference, setup-conference, unpark and pickup results share the
	/// requestId, result, keyNumber shape with make-call.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnDialResultEventHandler([In] int requestId, [In] int result, [In] int keyNumber);
	/// <summary>
	/// holdType takes the place of keyNumber as the third int.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnHoldResultEventHandler([In] int requestId, [In] int result, [In] int holdType);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPrepareAddToConferenceResultEventHandler([In] int requestId, [In] int result, [In] int keyNumber);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnSetupConferenceResultEventHandler([In] int requestId, [In] int result, [In] int keyNumber);
	/// <summary>
	/// Mixed shape: two ints, three VARIANTs, then an int, in that exact order.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnForwardResultEventHandler([In] int requestId, [In] int result, [In, MarshalAs(UnmanagedType.Struct)] object forwardMode, [In, MarshalAs(UnmanagedType.Struct)] object setMode, [In, MarshalAs(UnmanagedType.Struct)] object destNumber, [In] int numRingsNoAnswer);
	/// <summary>
	/// parkNumber takes the place of keyNumber as the third int.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnParkResultEventHandler([In] int requestId, [In] int result, [In] int parkNumber);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnUnparkResultEventHandler([In] int requestId, [In] int result, [In] int keyNumber);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPickupResultEventHandler([In] int requestId, [In] int result, [In] int keyNumber);
	/// <summary>
	/// Drop and the results after it stop at requestId and result.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnDropResultEventHandler([In] int requestId, [In] int result);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnUnholdResultEventHandler([In] int requestId, [In] int result);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnSetupTransferResultEventHandler([In] int requestId, [In] int result);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCompleteTransferResultEventHandler([In] int requestId, [In] int result);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnRedirectResultEventHandler([In] int requestId, [In] int result);
	/// <summary>
	/// result has no [In] attribute here, but for an int passed by value In is already the
	/// marshalling direction, so this delegate behaves like its neighbours.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnSwapHoldResultEventHandler([In] int requestId, int result);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnSecureCallResultEventHandler([In] int requestId, [In] int result);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCompleteCallResultEventHandler([In] int requestId, [In] int result);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnUnompleteCallResultEventHandler([In] int requestId, [In] int result);
	/// <summary>
	/// Same keyNumber and callKind pair as the per-state delegates.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnCallInfoStateRedirectionIdEventHandler([In] int keyNumber, [In] int callKind);
	/// <summary>
	/// Six ints in a row: key kind and number, icon number, figure, status and colour. Argument
	/// order is the only thing that tells them apart.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPhoneStatusKeyIconEventHandler([In] int keyKind, [In] int keyNumber, [In] int iconNumber, [In] int dispFigure, [In] int keyIconStatus, [In] int keyIconColor);
	/// <summary>
	/// Key text comes as two BSTR strings, the displayed characters and a detail status.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnPhoneStatusKeyDisplayEventHandler([In] int keyKind, [In] int keyNumber, [In, MarshalAs(UnmanagedType.BStr)] string keyDispChar, [In, MarshalAs(UnmanagedType.BStr)] string keyDetailStatus);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnDisplayPageDesilessEventHandler([In] int pageNumber);
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnForwardInfoEventHandler();
	[ComVisible(false)] public delegate void _ITellaViaBasicEvents_OnIncomingCallEventHandler([In] int state, [In] int origin, [In] int trunkNo, [In, MarshalAs(UnmanagedType.BStr)] string callerId);

	public partial class TellaViaBasicClass
	{
		/// <summary>
		/// The coclass declares the same events as the Basic _Event interface, in the same order
		/// and with the same delegate types. virtual extern leaves the add and remove accessors
		/// without a C# body for the runtime's COM interop support to supply, so these events have
		/// no backing field of their own.
		/// </summary>
		public virtual extern event _ITellaViaBasicEvents_OnLoginCompleteBySoftPhoneEventHandler OnLoginCompleteBySoftPhone;
		public virtual extern event _ITellaViaBasicEvents_OnPhoneShowTalkTimeEventHandler OnPhoneShowTalkTime;
		public virtual extern event _ITellaViaBasicEvents_OnLoginCompleteByCtiEventHandler OnLoginCompleteByCti;
		public virtual extern event _ITellaViaBasicEvents_OnPhoneDateTimeEventHandler OnPhoneDateTime;
		public virtual extern event _ITellaViaBasicEvents_OnPhoneShowDisplayEventHandler OnPhoneShowDisplay;
		public virtual extern event _ITellaViaBasicEvents_OnPhoneClearDisplayEventHandler OnPhoneClearDisplay;
		public virtual extern event _ITellaViaBasicEvents_OnPhoneStatusLampEventHandler OnPhoneStatusLamp;
		public virtual extern event _ITellaViaBasicEvents_OnPhoneStatusKeyLampEventHandler OnPhoneStatusKeyLamp;
		public virtual extern event _ITellaViaBasicEvents_OnLoginOverrideEventHandler OnLoginOverride;
		public virtual extern event _ITellaViaBasicEvents_OnTimeFormatEventHandler OnTimeFormat;
		public virtual extern event _ITellaViaBasicEvents_OnLoginErrorBySoftphoneEventHandler OnLoginErrorBySoftphone;
		public virtual extern event _ITellaViaBasicEvents_OnMakeCallResultEventHandler OnMakeCallResult;
		public virtual extern event _ITellaViaBasicEvents_OnLoginErrorByCtiEventHandler OnLoginErrorByCti;
		/// <summary>
		/// The state events keep the interface's order here too, which makes the two lists easy to
		/// compare when one of them changes.
		/// </summary>
		public virtual extern event _ITellaViaBasicEvents_OnCallStateIdleEventHandler OnCallStateIdle;
		public virtual extern event _ITellaViaBasicEvents_OnCallStateDialToneEventHandler OnCallStateDialTone;
		public virtual extern event _ITellaViaBasicEvents_OnCallStateDialingEventHandler OnCallStateDialing;
		public virtual extern event _ITellaViaBasicEvents_OnCallStateRingBackEventHandler OnCallStateRingBack;
		public virtual extern event _ITellaViaBasicEvents_OnCallStateBusyEventHandler OnCallStateBusy;
		public virtual extern event _ITellaViaBasicEvents_OnCallStateConnectedEventHandler OnCallStateConnected;
		public virtual extern event _ITellaViaBasicEvents_OnCallStateProceedingEventHandler OnCallStateProceeding;
		public virtual extern event _ITellaViaBasicEvents_OnCallStateOnHoldEventHandler OnCallStateOnHold;
		public virtual extern event _ITellaViaBasicEvents_OnCallStateOnHoldPendingTransferEventHandler OnCallStateOnHoldPendingTransfer;
		public virtual extern event _ITellaViaBasicEvents_OnCallStateUnknownEventHandler OnCallStateUnknown;
		public virtual extern event _ITellaViaBasicEvents_OnCallStateOfferingEventHandler OnCallStateOffering;
		public virtual extern event _ITellaViaBasicEvents_OnCallStateConferencedEventHandler OnCallStateConferenced;
		public virtual extern event _ITellaViaBasicEvents_OnCallStateOnHoldPendConfEventHandler OnCallStateOnHoldPendConf;
		public virtual extern event _ITellaViaBasicEvents_OnCallStateDisconnectedEventHandler OnCallStateDisconnected;
		public virtual extern event _ITellaViaBasicEvents_OnCallStateSpecialInfoEventHandler OnCallStateSpecialInfo;
		public virtual extern event _ITellaViaBasicEvents_OnCallInfoStateBearerModeEventHandler OnCallInfoStateBearerMode;
		public virtual extern event _ITellaViaBasicEvents_OnCallInfoStateCallerIdEventHandler OnCallInfoStateCallerId;
		public virtual extern event _ITellaViaBasicEvents_OnCallInfoStateCalledIdEventHandler OnCallInfoStateCalledId;
		public virtual extern event _ITellaViaBasicEvents_OnCallInfoStateRedirectingIdEventHandler OnCallInfoStateRedirectingId;
		public virtual extern event _ITellaViaBasicEvents_OnCallInfoStateConnectedIdEventHandler OnCallInfoStateConnectedId;
		public virtual extern event _ITellaViaBasicEvents_OnCallInfoStateOriginEventHandler OnCallInfoStateOrigin;
		public virtual extern event _ITellaViaBasicEvents_OnCallInfoStateReasonEventHandler OnCallInfoStateReason;
		public virtual extern event _ITellaViaBasicEvents_OnCallInfoStateTrunkEventHandler OnCallInfoStateTrunk;
		public virtual extern event _ITellaViaBasicEvents_OnLogoutEventHandler OnLogout;
		public virtual extern event _ITellaViaBasicEvents_OnDialResultEventHandler OnDialResult;
		public virtual extern event _ITellaViaBasicEvents_OnHoldResultEventHandler OnHoldResult;
		public virtual extern event _ITellaViaBasicEvents_OnAnswerResultEventHandler OnAnswerResult;
		public virtual extern event _ITellaViaBasicEvents_OnPrepareAddToConferenceResultEventHandler OnPrepareAddToConferenceResult;
		public virtual extern event _ITellaViaBasicEvents_OnSetupConferenceResultEventHandler OnSetupConferenceResult;
		public virtual extern event _ITellaViaBasicEvents_OnForwardResultEventHandler OnForwardResult;
		public virtual extern event _ITellaViaBasicEvents_OnParkResultEventHandler OnParkResult;
		public virtual extern event _ITellaViaBasicEvents_OnUnparkResultEventHandler OnUnparkResult;
		public virtual extern event _ITellaViaBasicEvents_OnPickupResultEventHandler OnPickupResult;
		public virtual extern event _ITellaViaBasicEvents_OnDropResultEventHandler OnDropResult;
		public virtual extern event _ITellaViaBasicEvents_OnUnholdResultEventHandler OnUnholdResult;
		public virtual extern event _ITellaViaBasicEvents_OnSetupTransferResultEventHandler OnSetupTransferResult;
		public virtual extern event _ITellaViaBasicEvents_OnCompleteTransferResultEventHandler OnCompleteTransferResult;
		public virtual extern event _ITellaViaBasicEvents_OnBlindTransferResultEventHandler OnBlindTransferResult;
		public virtual extern event _ITellaViaBasicEvents_OnRedirectResultEventHandler OnRedirectResult;
		public virtual extern event _ITellaViaBasicEvents_OnSwapHoldResultEventHandler OnSwapHoldResult;
		public virtual extern event _ITellaViaBasicEvents_OnAddToConferenceResultEventHandler OnAddToConferenceResult;
		public virtual extern event _ITellaViaBasicEvents_OnSecureCallResultEventHandler OnSecureCallResult;
		public virtual extern event _ITellaViaBasicEvents_OnCompleteCallResultEventHandler OnCompleteCallResult;
		public virtual extern event _ITellaViaBasicEvents_OnUnompleteCallResultEventHandler OnUnompleteCallResult;
		public virtual extern event _ITellaViaBasicEvents_OnBreakInResultEventHandler OnBreakInResult;
		public virtual extern event _ITellaViaBasicEvents_OnCallInfoStateRedirectionIdEventHandler OnCallInfoStateRedirectionId;
		public virtual extern event _ITellaViaBasicEvents_OnPhoneStatusKeyIconEventHandler OnPhoneStatusKeyIcon;
		public virtual extern event _ITellaViaBasicEvents_OnPhoneStatusKeyDisplayEventHandler OnPhoneStatusKeyDisplay;
		public virtual extern event _ITellaViaBasicEvents_OnDisplayPageDesilessEventHandler OnDisplayPageDesiless;
		public virtual extern event _ITellaViaBasicEvents_OnForwardInfoEventHandler OnForwardInfo;
		public virtual extern event _ITellaViaBasicEvents_OnIncomingCallEventHandler OnIncomingCall;
	}

	/// <summary>
	/// Coclass interface: CoClass lets C# code write new TellaViaBasic(), which creates a
	/// TellaViaBasicClass object. Inheriting both ITellaViaBasic and the _Event interface lets one
	/// reference reach both the methods and the events. ComImport marks the type as defined by COM,
	/// and the Guid is the interface id used when the runtime queries the object for it.
	/// </summary>
	[ComImport, Guid("42247FB1-8387-4CC4-A1B5-265B370A29F6"), CoClass(typeof(TellaViaBasicClass))]
	public interface TellaViaBasic : ITellaViaBasic, _ITellaViaBasicEvents_Event
	{
	}

	/// <summary>
	/// Source interface for the Expand events, implemented by the client's sink and called by the
	/// COM server. InterfaceIsIDispatch makes it a dispinterface, so calls arrive through
	/// IDispatch::Invoke rather than vtable slots, and FDispatchable records that in the type
	/// library flags. Parameters are named a to h; only their types and positions tie them to the
	/// server's calls, so a handler must not reorder them.
	/// </summary>
	[ComImport, Guid("282604BB-250D-4CA1-A7C2-2DFA575AC168"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ITellaViaExpandEvents
	{
		/// <summary>
		/// PreserveSig keeps each signature as written, with no translation of HRESULTs into
		/// exceptions, and InternalCall marks the body as supplied by the runtime; every method
		/// here repeats the pair.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateOffhookRequest();
		/// <summary>
		/// One int is followed by five plain object values. On a dispinterface these arrive as
		/// VARIANTs, so the handler has to inspect their runtime types.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnCallingPartyList(int a, object b, object c, object d, object e, object f);
		/// <summary>
		/// Mixed order: a string, an int, then six objects, which a handler must take in exactly
		/// that order.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnTermInfoList(string a, int b, object c, object d, object e, object f, object g, object h);
		/// <summary>
		/// Term info alternates strings and ints, three of each, starting with a string.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnTermInfo(string a, int b, string c, int d, string e, int f);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnFtpEvent(int a);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateDisplay(string a);
		/// <summary>
		/// Connected and disconnected are separate parameterless events, so a client that wants the
		/// current connection state has to track whichever of the two arrived last.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateConnected();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateDisConnected();
		/// <summary>
		/// Button info gives one int and two strings; button state gives two ints.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneButtonInfo(int a, string b, string c);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneButtonState(int a, int b);
		/// <summary>
		/// Hook switch and volume come in three pairs, for handset, headset and speaker, each
		/// passing a single int.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateHandsetHookSwitch(int a);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateHandsetVolume(int a);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateHeadsetHookSwitch(int a);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateHeadsetVolume(int a);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateSpeakerHookSwitch(int a);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateSpeakerVolume(int a);
		/// <summary>
		/// Lamp and ring both pass three ints: the same shape, but separate delegates.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateLamp(int a, int b, int c);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPhoneStateRing(int a, int b, int c);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnMessageWaiting();
		/// <summary>
		/// The result methods from here pass just two ints, a and b, and nothing in these
		/// declarations fixes what either one means.
		/// </summary>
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
		/// <summary>
		/// The system date and time arrive as seven strings rather than ints, so a handler must
		/// parse them before using them.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSystemDateTime(string a, string b, string c, string d, string e, string f, string g);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnShortcutIconUpdate(int a, int b);
	}

	/// <summary>
	/// Event face of _ITellaViaExpandEvents, built like the Basic one: its ComEventInterface
	/// attribute points the runtime at the Expand event provider when a handler is first added.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ITellaViaExpandEvents), typeof(_ITellaViaExpandEvents_EventProvider))]
	public interface _ITellaViaExpandEvents_Event
	{
		/// <summary>
		/// Each event takes the name of its source method and a delegate with that method's
		/// parameter list.
		/// </summary>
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
		/// <summary>
		/// OnMessageWaiting carries no arguments, like the offhook request and the two connection
		/// events.
		/// </summary>
		event _ITellaViaExpandEvents_OnMessageWaitingEventHandler OnMessageWaiting;
		/// <summary>
		/// Each result has its own event, so each can be subscribed alone; a handler with the
		/// two-int shape can be attached to any of them.
		/// </summary>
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

	/// <summary>
	/// Each Expand delegate repeats its source method's parameter list, with the same types, the
	/// same letters and the same order.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnPhoneStateOffhookRequestEventHandler();
	/// <summary>
	/// The five objects stay untyped here too, so converting the VARIANT contents is left to each
	/// handler.
	/// </summary>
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
	/// <summary>
	/// Same three-int shape as the ring delegate, yet a separate type, so an instance of one cannot
	/// be stored in the other's event.
	/// </summary>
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
	/// <summary>
	/// Seven strings with no explicit marshalling attribute; in a COM call a string parameter
	/// travels as a BSTR by default.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnSystemDateTimeEventHandler(string a, string b, string c, string d, string e, string f, string g);
	[ComVisible(false)] public delegate void _ITellaViaExpandEvents_OnShortcutIconUpdateEventHandler(int a, int b);

	public partial class TellaViaExpandClass
	{
		/// <summary>
		/// Expand coclass events, mirroring the _Event interface in name, order and delegate type,
		/// with accessors supplied at run time.
		/// </summary>
		public virtual extern event _ITellaViaExpandEvents_OnPhoneStateOffhookRequestEventHandler OnPhoneStateOffhookRequest;
		public virtual extern event _ITellaViaExpandEvents_OnCallingPartyListEventHandler OnCallingPartyList;
		public virtual extern event _ITellaViaExpandEvents_OnTermInfoListEventHandler OnTermInfoList;
		public virtual extern event _ITellaViaExpandEvents_OnTermInfoEventHandler OnTermInfo;
		public virtual extern event _ITellaViaExpandEvents_OnFtpEventEventHandler OnFtpEvent;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneStateDisplayEventHandler OnPhoneStateDisplay;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneStateConnectedEventHandler OnPhoneStateConnected;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneStateDisConnectedEventHandler OnPhoneStateDisConnected;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneButtonInfoEventHandler OnPhoneButtonInfo;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneButtonStateEventHandler OnPhoneButtonState;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneStateHandsetHookSwitchEventHandler OnPhoneStateHandsetHookSwitch;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneStateHandsetVolumeEventHandler OnPhoneStateHandsetVolume;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneStateHeadsetHookSwitchEventHandler OnPhoneStateHeadsetHookSwitch;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneStateHeadsetVolumeEventHandler OnPhoneStateHeadsetVolume;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneStateSpeakerHookSwitchEventHandler OnPhoneStateSpeakerHookSwitch;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneStateSpeakerVolumeEventHandler OnPhoneStateSpeakerVolume;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneStateLampEventHandler OnPhoneStateLamp;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneStateRingEventHandler OnPhoneStateRing;
		public virtual extern event _ITellaViaExpandEvents_OnMessageWaitingEventHandler OnMessageWaiting;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneButtonControlResultEventHandler OnPhoneButtonControlResult;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneSetDisplayResultEventHandler OnPhoneSetDisplayResult;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneSetButtonInfoResultEventHandler OnPhoneSetButtonInfoResult;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneSetHookSwitchResultEventHandler OnPhoneSetHookSwitchResult;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneSetLampResultEventHandler OnPhoneSetLampResult;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneSetRingResultEventHandler OnPhoneSetRingResult;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneSetVolumeResultEventHandler OnPhoneSetVolumeResult;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneSetStatusMessagesResultEventHandler OnPhoneSetStatusMessagesResult;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneDisplayControlResultEventHandler OnPhoneDisplayControlResult;
		public virtual extern event _ITellaViaExpandEvents_OnPhoneLampControlResultEventHandler OnPhoneLampControlResult;
		public virtual extern event _ITellaViaExpandEvents_OnRtpEncryptionStatusEventHandler OnRtpEncryptionStatus;
		public virtual extern event _ITellaViaExpandEvents_OnResetTerminalResultEventHandler OnResetTerminalResult;
		public virtual extern event _ITellaViaExpandEvents_OnSystemDateTimeEventHandler OnSystemDateTime;
		public virtual extern event _ITellaViaExpandEvents_OnShortcutIconUpdateEventHandler OnShortcutIconUpdate;
	}

	/// <summary>
	/// new TellaViaExpand() creates a TellaViaExpandClass through CoClass, and the combined
	/// interface gives both the ITellaViaExpand calls and the Expand events on one reference.
	/// </summary>
	[ComImport, Guid("4708E605-CFF6-4F61-ABDE-EA0A4209D1C1"), CoClass(typeof(TellaViaExpandClass))]
	public interface TellaViaExpand : ITellaViaExpand, _ITellaViaExpandEvents_Event
	{
	}

	/// <summary>
	/// Dispinterface whose six agent-state methods each pass one agentId int, one method per state,
	/// followed by a request result and an emergency offering.
	/// </summary>
	[ComImport, Guid("60EEEF49-C2C1-47F4-B377-BECF63A0F60C"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ITellaViaExpAcdEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAgentStateLoggedOff(int agentId);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAgentStateBusyAcd(int agentId);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAgentStateReady(int agentId);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAgentStateNotReady(int agentId);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAgentStateUnknown(int agentId);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAgentStateWorkingAfterCall(int agentId);
		/// <summary>
		/// OnResult here takes requestId and resultCode. The SystemVm source also has an OnResult,
		/// with command and result, and the two use unrelated delegate types.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnResult(int requestId, int resultCode);
		/// <summary>
		/// The emergency offering is the only method here that passes a string, callerNumber, after
		/// three int ids.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAcdEmergencyOffering(int callId, int lineId, int agentId, string callerNumber);
	}

	/// <summary>
	/// Event face of _ITellaViaExpAcdEvents, wired through its own event provider like the Basic
	/// and Expand ones.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ITellaViaExpAcdEvents), typeof(_ITellaViaExpAcdEvents_EventProvider))]
	public interface _ITellaViaExpAcdEvents_Event
	{
		/// <summary>
		/// The six agent-state events share the single-int agentId shape, so one handler method can
		/// serve all of them through six subscriptions.
		/// </summary>
		event _ITellaViaExpAcdEvents_OnAgentStateLoggedOffEventHandler OnAgentStateLoggedOff;
		event _ITellaViaExpAcdEvents_OnAgentStateBusyAcdEventHandler OnAgentStateBusyAcd;
		event _ITellaViaExpAcdEvents_OnAgentStateReadyEventHandler OnAgentStateReady;
		event _ITellaViaExpAcdEvents_OnAgentStateNotReadyEventHandler OnAgentStateNotReady;
		event _ITellaViaExpAcdEvents_OnAgentStateUnknownEventHandler OnAgentStateUnknown;
		event _ITellaViaExpAcdEvents_OnAgentStateWorkingAfterCallEventHandler OnAgentStateWorkingAfterCall;
		event _ITellaViaExpAcdEvents_OnResultEventHandler OnResult;
		event _ITellaViaExpAcdEvents_OnAcdEmergencyOfferingEventHandler OnAcdEmergencyOffering;
	}

	/// <summary>
	/// Separate delegate types per state keep each subscription independent, while repeating the
	/// same one-int signature six times.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAgentStateLoggedOffEventHandler(int agentId);
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAgentStateBusyAcdEventHandler(int agentId);
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAgentStateReadyEventHandler(int agentId);
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAgentStateNotReadyEventHandler(int agentId);
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAgentStateUnknownEventHandler(int agentId);
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAgentStateWorkingAfterCallEventHandler(int agentId);
	/// <summary>
	/// Named OnResult like the SystemVm handler but a different type; only the full delegate name,
	/// with its interface prefix, tells them apart.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnResultEventHandler(int requestId, int resultCode);
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAcdEmergencyOfferingEventHandler(int callId, int lineId, int agentId, string callerNumber);

	public partial class TellaViaExpAcdClass
	{
		/// <summary>
		/// Class-side ExpAcd events with runtime-bound accessors, matching the _Event interface one
		/// to one.
		/// </summary>
		public virtual extern event _ITellaViaExpAcdEvents_OnAgentStateLoggedOffEventHandler OnAgentStateLoggedOff;
		public virtual extern event _ITellaViaExpAcdEvents_OnAgentStateBusyAcdEventHandler OnAgentStateBusyAcd;
		public virtual extern event _ITellaViaExpAcdEvents_OnAgentStateReadyEventHandler OnAgentStateReady;
		public virtual extern event _ITellaViaExpAcdEvents_OnAgentStateNotReadyEventHandler OnAgentStateNotReady;
		public virtual extern event _ITellaViaExpAcdEvents_OnAgentStateUnknownEventHandler OnAgentStateUnknown;
		public virtual extern event _ITellaViaExpAcdEvents_OnAgentStateWorkingAfterCallEventHandler OnAgentStateWorkingAfterCall;
		public virtual extern event _ITellaViaExpAcdEvents_OnResultEventHandler OnResult;
		public virtual extern event _ITellaViaExpAcdEvents_OnAcdEmergencyOfferingEventHandler OnAcdEmergencyOffering;
	}

	/// <summary>
	/// Coclass interface for ExpAcd: new TellaViaExpAcd() yields a TellaViaExpAcdClass object that
	/// carries both ITellaViaExpAcd and these events.
	/// </summary>
	[ComImport, Guid("3DB7DEEB-3144-4482-BE8B-5695416C59C6"), CoClass(typeof(TellaViaExpAcdClass))]
	public interface TellaViaExpAcd : ITellaViaExpAcd, _ITellaViaExpAcdEvents_Event
	{
	}

	/// <summary>
	/// Dispinterface for the Vm events; most methods name a box by a boxId string and a message by
	/// an int messageIndex.
	/// </summary>
	[ComImport, Guid("C829018C-F298-4A60-BAC4-C64340FDCE12"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ITellaViaExpSystemVmEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnFinishPlayingVmMessage();
		/// <summary>
		/// Recording completion reports a result code, the boxId and messageIndex it went to, a
		/// file name and an info string.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnFinishRecordingVm(int result, string boxId, int messageIndex, string fileName, string info);
		/// <summary>
		/// Message details come as an index plus ten untyped VARIANT values, info1 to info10, whose
		/// meaning the declaration leaves open.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnVmMessageInfo(int messageIndex, object info1, object info2, object info3, object info4, object info5, object info6, object info7, object info8, object info9, object info10);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnVmBoxInfo(int boxIndex, object info1, object info2);
		/// <summary>
		/// A single result event pairs a command int with a result int.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnResult(int command, int result);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnVmHazard();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnVmBoxCounts(int count);
		/// <summary>
		/// Five separate counts arrive in one call, and their order is the only thing that
		/// distinguishes them.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnVmMessageCounts(int count1, int count2, int count3, int count4, int count5);
		/// <summary>
		/// Delete, save and new events each come in two forms: one per message, taking boxId and
		/// messageIndex, and an All form taking only boxId.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnDeleteVmMessage(string boxId, int messageIndex, string info);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnDeleteVmMessageAll(string boxId);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSaveVmMessage(string boxId, int messageIndex);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSaveVmMessageAll(string boxId);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnNewVmMessage(string boxId, int messageIndex);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnNewVmMessageAll(string boxId);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnVmBoxStatusChange(string boxId);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSetActiveGreetingVm(string boxId, int greetingNo);
	}

	/// <summary>
	/// Event face of _ITellaViaExpSystemVmEvents with its own provider, so Vm handlers connect
	/// separately from the other TellaVia sources.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ITellaViaExpSystemVmEvents), typeof(_ITellaViaExpSystemVmEvents_EventProvider))]
	public interface _ITellaViaExpSystemVmEvents_Event
	{
		/// <summary>
		/// OnFinishPlayingVmMessage and OnVmHazard pass no arguments.
		/// </summary>
		event _ITellaViaExpSystemVmEvents_OnFinishPlayingVmMessageEventHandler OnFinishPlayingVmMessage;
		event _ITellaViaExpSystemVmEvents_OnFinishRecordingVmEventHandler OnFinishRecordingVm;
		event _ITellaViaExpSystemVmEvents_OnVmMessageInfoEventHandler OnVmMessageInfo;
		event _ITellaViaExpSystemVmEvents_OnVmBoxInfoEventHandler OnVmBoxInfo;
		event _ITellaViaExpSystemVmEvents_OnResultEventHandler OnResult;
		event _ITellaViaExpSystemVmEvents_OnVmHazardEventHandler OnVmHazard;
		event _ITellaViaExpSystemVmEvents_OnVmBoxCountsEventHandler OnVmBoxCounts;
		event _ITellaViaExpSystemVmEvents_OnVmMessageCountsEventHandler OnVmMessageCounts;
		event _ITellaViaExpSystemVmEvents_OnDeleteVmMessageEventHandler OnDeleteVmMessage;
		event _ITellaViaExpSystemVmEvents_OnDeleteVmMessageAllEventHandler OnDeleteVmMessageAll;
		event _ITellaViaExpSystemVmEvents_OnSaveVmMessageEventHandler OnSaveVmMessage;
		event _ITellaViaExpSystemVmEvents_OnSaveVmMessageAllEventHandler OnSaveVmMessageAll;
		event _ITellaViaExpSystemVmEvents_OnNewVmMessageEventHandler OnNewVmMessage;
		event _ITellaViaExpSystemVmEvents_OnNewVmMessageAllEventHandler OnNewVmMessageAll;
		event _ITellaViaExpSystemVmEvents_OnVmBoxStatusChangeEventHandler OnVmBoxStatusChange;
		event _ITellaViaExpSystemVmEvents_OnSetActiveGreetingVmEventHandler OnSetActiveGreetingVm;
	}

	/// <summary>
	/// Vm delegates repeat the source method parameters in order; the info values in the message
	/// and box info delegates stay typed as object.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaExpSystemVmEvents_OnFinishPlayingVmMessageEventHandler();
	[ComVisible(false)] public delegate void _ITellaViaExpSystemVmEvents_OnFinishRecordingVmEventHandler(int result, string boxId, int messageIndex, string fileName, string info);
	/// <summary>
	/// Eleven parameters, one int and ten objects, a long list that must stay in step with
	/// OnVmMessageInfo on the dispinterface.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaExpSystemVmEvents_OnVmMessageInfoEventHandler(int messageIndex, object info1, object info2, object info3, object info4, object info5, object info6, object info7, object info8, object info9, object info10);
	[ComVisible(false)] public delegate void _ITellaViaExpSystemVmEvents_OnVmBoxInfoEventHandler(int boxIndex, object info1, object info2);
	[ComVisible(false)] public delegate void _ITellaViaExpSystemVmEvents_OnResultEventHandler(int command, int result);
	[ComVisible(false)] public delegate void _ITellaViaExpSystemVmEvents_OnVmHazardEventHandler();
	[ComVisible(false)] public delegate void _ITellaViaExpSystemVmEvents_OnVmBoxCountsEventHandler(int count);
	[ComVisible(false)] public delegate void _ITellaViaExpSystemVmEvents_OnVmMessageCountsEventHandler(int count1, int count2, int count3, int count4, int count5);
	[ComVisible(false)] public delegate void _ITellaViaExpSystemVmEvents_OnDeleteVmMessageEventHandler(string boxId, int messageIndex, string info);
	[ComVisible(false)] public delegate void _ITellaViaExpSystemVmEvents_OnDeleteVmMessageAllEventHandler(string boxId);
	[ComVisible(false)] public delegate void _ITellaViaExpSystemVmEvents_OnSaveVmMessageEventHandler(string boxId, int messageIndex);
	[ComVisible(false)] public delegate void _ITellaViaExpSystemVmEvents_OnSaveVmMessageAllEventHandler(string boxId);
	[ComVisible(false)] public delegate void _ITellaViaExpSystemVmEvents_OnNewVmMessageEventHandler(string boxId, int messageIndex);
	[ComVisible(false)] public delegate void _ITellaViaExpSystemVmEvents_OnNewVmMessageAllEventHandler(string boxId);
	[ComVisible(false)] public delegate void _ITellaViaExpSystemVmEvents_OnVmBoxStatusChangeEventHandler(string boxId);
	[ComVisible(false)] public delegate void _ITellaViaExpSystemVmEvents_OnSetActiveGreetingVmEventHandler(string boxId, int greetingNo);

	public partial class TellaViaExpSystemVmClass
	{
		/// <summary>
		/// Class-side Vm events, one per _Event member, with accessors bound at run time.
		/// </summary>
		public virtual extern event _ITellaViaExpSystemVmEvents_OnFinishPlayingVmMessageEventHandler OnFinishPlayingVmMessage;
		public virtual extern event _ITellaViaExpSystemVmEvents_OnFinishRecordingVmEventHandler OnFinishRecordingVm;
		public virtual extern event _ITellaViaExpSystemVmEvents_OnVmMessageInfoEventHandler OnVmMessageInfo;
		public virtual extern event _ITellaViaExpSystemVmEvents_OnVmBoxInfoEventHandler OnVmBoxInfo;
		public virtual extern event _ITellaViaExpSystemVmEvents_OnResultEventHandler OnResult;
		public virtual extern event _ITellaViaExpSystemVmEvents_OnVmHazardEventHandler OnVmHazard;
		public virtual extern event _ITellaViaExpSystemVmEvents_OnVmBoxCountsEventHandler OnVmBoxCounts;
		public virtual extern event _ITellaViaExpSystemVmEvents_OnVmMessageCountsEventHandler OnVmMessageCounts;
		public virtual extern event _ITellaViaExpSystemVmEvents_OnDeleteVmMessageEventHandler OnDeleteVmMessage;
		public virtual extern event _ITellaViaExpSystemVmEvents_OnDeleteVmMessageAllEventHandler OnDeleteVmMessageAll;
		public virtual extern event _ITellaViaExpSystemVmEvents_OnSaveVmMessageEventHandler OnSaveVmMessage;
		public virtual extern event _ITellaViaExpSystemVmEvents_OnSaveVmMessageAllEventHandler OnSaveVmMessageAll;
		public virtual extern event _ITellaViaExpSystemVmEvents_OnNewVmMessageEventHandler OnNewVmMessage;
		public virtual extern event _ITellaViaExpSystemVmEvents_OnNewVmMessageAllEventHandler OnNewVmMessageAll;
		public virtual extern event _ITellaViaExpSystemVmEvents_OnVmBoxStatusChangeEventHandler OnVmBoxStatusChange;
		public virtual extern event _ITellaViaExpSystemVmEvents_OnSetActiveGreetingVmEventHandler OnSetActiveGreetingVm;
	}

	/// <summary>
	/// new TellaViaExpSystemVm() creates the class through CoClass, and this interface joins
	/// ITellaViaExpSystemVm with the Vm events.
	/// </summary>
	[ComImport, Guid("83B9E2C1-3C7E-4016-8CA9-2129C0336282"), CoClass(typeof(TellaViaExpSystemVmClass))]
	public interface TellaViaExpSystemVm : ITellaViaExpSystemVm, _ITellaViaExpSystemVmEvents_Event
	{
	}

	/// <summary>
	/// _ICygCmnEvents declares no methods, and its _Event interface below accordingly declares no
	/// events.
	/// </summary>
	[ComImport, Guid("2666EB12-6506-4213-B217-1A84D7A7E3FE"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ICygCmnEvents
	{
	}

	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ICygCmnEvents), typeof(_ICygCmnEvents_EventProvider))]
	public interface _ICygCmnEvents_Event
	{
	}

	/// <summary>
	/// CygCmn merges ICygCmn and the empty event interface into one type, so code holding it
	/// reaches the Cmn methods through a single reference. With no CoClass attribute, it cannot be
	/// created with new.
	/// </summary>
	public interface CygCmn : ICygCmn, _ICygCmnEvents_Event
	{
	}

	/// <summary>
	/// Single-method dispinterface that reports one int deviceEvent per call.
	/// </summary>
	[ComImport, Guid("7C5A56AF-375B-4D5A-ADAD-26C069969E32"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ICygUsbDevCtrlEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnDeviceEvent(int deviceEvent);
	}

	/// <summary>
	/// Event face for the device control source; adding an OnDeviceEvent handler connects through
	/// the _ICygUsbDevCtrlEvents event provider.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ICygUsbDevCtrlEvents), typeof(_ICygUsbDevCtrlEvents_EventProvider))]
	public interface _ICygUsbDevCtrlEvents_Event
	{
		event _ICygUsbDevCtrlEvents_OnDeviceEventEventHandler OnDeviceEvent;
	}

	[ComVisible(false)] public delegate void _ICygUsbDevCtrlEvents_OnDeviceEventEventHandler(int deviceEvent);

	public partial class CygUsbDevCtrlClass
	{
		/// <summary>
		/// The class event matches the interface event and its delegate, with accessors bound at
		/// run time.
		/// </summary>
		public virtual extern event _ICygUsbDevCtrlEvents_OnDeviceEventEventHandler OnDeviceEvent;
	}

	/// <summary>
	/// Unlike CygCmn and the other Cyg combinations, this one has ComImport and CoClass, so new
	/// CygUsbDevCtrl() creates a CygUsbDevCtrlClass object.
	/// </summary>
	[ComImport, Guid("E23A0ACB-DD6D-4308-B5CB-0A9BC3AEC041"), CoClass(typeof(CygUsbDevCtrlClass))]
	public interface CygUsbDevCtrl : ICygUsbDevCtrl, _ICygUsbDevCtrlEvents_Event
	{
	}

	/// <summary>
	/// Record source: a file-made event with channel, result and file name, a message code, and
	/// license activate and deactivate results as single ints.
	/// </summary>
	[ComImport, Guid("AB1B6386-F6C3-48F8-836D-3B6E7AFCA9B8"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ICygRecordEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnFileMakedEvent(int channel, int result, string fileName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnMessageEvent(int message);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseActivateEvent(int result);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseDeActivateEvent(int result);
	}

	/// <summary>
	/// Record events are reached through the _ICygRecordEvents provider, the same way as the other
	/// sources.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ICygRecordEvents), typeof(_ICygRecordEvents_EventProvider))]
	public interface _ICygRecordEvents_Event
	{
		event _ICygRecordEvents_OnFileMakedEventEventHandler OnFileMakedEvent;
		event _ICygRecordEvents_OnMessageEventEventHandler OnMessageEvent;
		/// <summary>
		/// These license events take one int result, while the ICygLicense source declares
		/// same-named events with four ints; the delegate types differ, so their handlers are not
		/// interchangeable.
		/// </summary>
		event _ICygRecordEvents_OnLicenseActivateEventEventHandler OnLicenseActivateEvent;
		event _ICygRecordEvents_OnLicenseDeActivateEventEventHandler OnLicenseDeActivateEvent;
	}

	/// <summary>
	/// Record delegates mirror the source methods in order; fileName is the only string among them.
	/// </summary>
	[ComVisible(false)] public delegate void _ICygRecordEvents_OnFileMakedEventEventHandler(int channel, int result, string fileName);
	[ComVisible(false)] public delegate void _ICygRecordEvents_OnMessageEventEventHandler(int message);
	[ComVisible(false)] public delegate void _ICygRecordEvents_OnLicenseActivateEventEventHandler(int result);
	[ComVisible(false)] public delegate void _ICygRecordEvents_OnLicenseDeActivateEventEventHandler(int result);

	/// <summary>
	/// CygRecord joins ICygRecord with the Record events on one reference. Like CygCmn, it has no
	/// CoClass, so it is not created with new.
	/// </summary>
	public interface CygRecord : ICygRecord, _ICygRecordEvents_Event
	{
	}

	/// <summary>
	/// LcsCollabo source: sign-in status, presence buddy and watcher changes, session and
	/// invitation events keyed by an int deviceId, messages, and license results.
	/// </summary>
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
		/// <summary>
		/// From here most methods start with an int deviceId, the only value that links session
		/// status, invitations, errors, messages and member updates to one another.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnUpdateSessionConnectStatusChange(int deviceId, int type, int iFlag);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnInviteForAppShareOrWhiteBoard(int deviceId, int applicationType, int mediaFlag, string contextMessage, string applicationName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnErrorInfo(int deviceId, int iErrorCode);
		/// <summary>
		/// The message date arrives as a string next to the sender and text, so it has to be parsed
		/// before it can be compared.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnReceiveMessage(int deviceId, string date, string from, string msg);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnUpdateMember(int deviceId, string memberId, string memberName, int state);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseActivateEvent(int result);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseDeActivateEvent(int result);
	}

	/// <summary>
	/// Event face for the LcsCollabo source, wired through its own provider.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ICygLcsCollaboEvents), typeof(_ICygLcsCollaboEvents_EventProvider))]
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
		/// <summary>
		/// These license events repeat the one-int result shape used by the Record and Video
		/// sources, each with its own delegate type.
		/// </summary>
		event _ICygLcsCollaboEvents_OnLicenseActivateEventEventHandler OnLicenseActivateEvent;
		event _ICygLcsCollaboEvents_OnLicenseDeActivateEventEventHandler OnLicenseDeActivateEvent;
	}

	/// <summary>
	/// LcsCollabo delegates mirror the dispinterface parameter lists in order. deviceid in the
	/// smart-tag delegate is a string, while the session delegates take deviceId as an int.
	/// </summary>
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

	/// <summary>
	/// CygLcsCollabo joins ICygLcsCollabo with these events; it has no CoClass, so it is not
	/// created with new.
	/// </summary>
	public interface CygLcsCollabo : ICygLcsCollabo, _ICygLcsCollaboEvents_Event
	{
	}

	/// <summary>
	/// Video source: session start request and answer, session end, errors, license results and a
	/// member list update.
	/// </summary>
	[ComImport, Guid("C55CECAD-7D2C-4EF4-8E0A-CF630700318A"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ICygVideoEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnEndVideoSession(string sessionName);
		/// <summary>
		/// A start request brings a session name, an ID string, a port, an address and a user name
		/// in one call.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnStartVideoSessionRequest(string sessionName, string ID, int port, string ipaddress, string userName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnStartVideoSessionAnswer(string sessionName, int state, int port);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnErrorVideo(int errorCode, string errorMsg, int port);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseActivateEvent(int result);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseDeActivateEvent(int result);
		/// <summary>
		/// The member list and the available port list each arrive as one string, with counts
		/// passed alongside as ints.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnUpdateIndirectVideoMemberList(int sessionValue, string mainSessionName, string myPreSessionName, int memberCount, string memberList, string availableP2PVideoPortlist, int repairCount);
	}

	/// <summary>
	/// Event face for the Video source, connected through the _ICygVideoEvents provider.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ICygVideoEvents), typeof(_ICygVideoEvents_EventProvider))]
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

	/// <summary>
	/// Video delegates mirror their source methods; only the member list delegate takes seven
	/// arguments.
	/// </summary>
	[ComVisible(false)] public delegate void _ICygVideoEvents_OnEndVideoSessionEventHandler(string sessionName);
	[ComVisible(false)] public delegate void _ICygVideoEvents_OnStartVideoSessionRequestEventHandler(string sessionName, string ID, int port, string ipaddress, string userName);
	[ComVisible(false)] public delegate void _ICygVideoEvents_OnStartVideoSessionAnswerEventHandler(string sessionName, int state, int port);
	[ComVisible(false)] public delegate void _ICygVideoEvents_OnErrorVideoEventHandler(int errorCode, string errorMsg, int port);
	[ComVisible(false)] public delegate void _ICygVideoEvents_OnLicenseActivateEventEventHandler(int result);
	[ComVisible(false)] public delegate void _ICygVideoEvents_OnLicenseDeActivateEventEventHandler(int result);
	[ComVisible(false)] public delegate void _ICygVideoEvents_OnUpdateIndirectVideoMemberListEventHandler(int sessionValue, string mainSessionName, string myPreSessionName, int memberCount, string memberList, string availableP2PVideoPortlist, int repairCount);

	/// <summary>
	/// CygVideo joins ICygVideo with the Video events; it has no CoClass, so it is not created with
	/// new.
	/// </summary>
	public interface CygVideo : ICygVideo, _ICygVideoEvents_Event
	{
	}

	/// <summary>
	/// Presence source with single-letter parameters, whose meaning rests only on order and type.
	/// </summary>
	[ComImport, Guid("C6647B86-DC76-4BA3-B499-BFB40E3C93B9"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ICygPresenceEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPresenceInformationEvent(string a, string b, string c, string d, string e, string f);
		/// <summary>
		/// The substatus event passes one VARIANT object, so its contents have to be checked at run
		/// time.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSubstatusInformationEvent(object a);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPresenceUpDateResponceEvent(int a, int b, string c, string d);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPresenceResponceEvent(int a, int b, int c);
	}

	/// <summary>
	/// Event face of the Presence source, with its own provider.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ICygPresenceEvents), typeof(_ICygPresenceEvents_EventProvider))]
	public interface _ICygPresenceEvents_Event
	{
		event _ICygPresenceEvents_OnPresenceInformationEventEventHandler OnPresenceInformationEvent;
		event _ICygPresenceEvents_OnSubstatusInformationEventEventHandler OnSubstatusInformationEvent;
		event _ICygPresenceEvents_OnPresenceUpDateResponceEventEventHandler OnPresenceUpDateResponceEvent;
		event _ICygPresenceEvents_OnPresenceResponceEventEventHandler OnPresenceResponceEvent;
	}

	/// <summary>
	/// Presence delegates repeat the source methods' parameter letters and types.
	/// </summary>
	[ComVisible(false)] public delegate void _ICygPresenceEvents_OnPresenceInformationEventEventHandler(string a, string b, string c, string d, string e, string f);
	[ComVisible(false)] public delegate void _ICygPresenceEvents_OnSubstatusInformationEventEventHandler(object a);
	[ComVisible(false)] public delegate void _ICygPresenceEvents_OnPresenceUpDateResponceEventEventHandler(int a, int b, string c, string d);
	[ComVisible(false)] public delegate void _ICygPresenceEvents_OnPresenceResponceEventEventHandler(int a, int b, int c);

	/// <summary>
	/// CygPresence joins ICygPresence with the Presence events and has no CoClass.
	/// </summary>
	public interface CygPresence : ICygPresence, _ICygPresenceEvents_Event
	{
	}

	/// <summary>
	/// License source: an info event with two ints and a VARIANT, activate and deactivate results
	/// with four ints each, and a parameterless forced deactivate.
	/// </summary>
	[ComImport, Guid("B65E1ADF-2694-40DE-830C-1E2EBACD9839"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ICygLicenseEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseInfoEvent(int a, int b, object c);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseActivateEvent(int a, int b, int c, int d);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseDeActivateEvent(int a, int b, int c, int d);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseForcedDeActivateEvent();
	}

	/// <summary>
	/// Event face for the License source, separate from the one-int license events on the Record,
	/// LcsCollabo and Video sources.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ICygLicenseEvents), typeof(_ICygLicenseEvents_EventProvider))]
	public interface _ICygLicenseEvents_Event
	{
		event _ICygLicenseEvents_OnLicenseInfoEventEventHandler OnLicenseInfoEvent;
		event _ICygLicenseEvents_OnLicenseActivateEventEventHandler OnLicenseActivateEvent;
		event _ICygLicenseEvents_OnLicenseDeActivateEventEventHandler OnLicenseDeActivateEvent;
		event _ICygLicenseEvents_OnLicenseForcedDeActivateEventEventHandler OnLicenseForcedDeActivateEvent;
	}

	/// <summary>
	/// License delegates mirror the source methods; activate and deactivate share four ints but are
	/// distinct types.
	/// </summary>
	[ComVisible(false)] public delegate void _ICygLicenseEvents_OnLicenseInfoEventEventHandler(int a, int b, object c);
	[ComVisible(false)] public delegate void _ICygLicenseEvents_OnLicenseActivateEventEventHandler(int a, int b, int c, int d);
	[ComVisible(false)] public delegate void _ICygLicenseEvents_OnLicenseDeActivateEventEventHandler(int a, int b, int c, int d);
	[ComVisible(false)] public delegate void _ICygLicenseEvents_OnLicenseForcedDeActivateEventEventHandler();

	/// <summary>
	/// CygLicense joins ICygLicense with the License events and has no CoClass.
	/// </summary>
	public interface CygLicense : ICygLicense, _ICygLicenseEvents_Event
	{
	}

	/// <summary>
	/// DataConference source: per-session license results, start, invite and cancel, replies,
	/// member changes, end, a member list as five VARIANTs, and error info.
	/// </summary>
	[ComImport, Guid("309E18FA-524E-4D9D-8980-779E54C03903"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ICygDataConferenceEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseActivate(int lSessionID);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseDeActivate(int lSessionID);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnStart(int dwHandle);
		/// <summary>
		/// Invite and invite cancel share three strings, a name, an address and an id; reply puts
		/// an int code before the name and address.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnInvite(string bstrFromName, string bstrFromAddress, string bstrCID);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnInviteCancel(string bstrFromName, string bstrFromAddress, string bstrCID);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnReply(int lCode, string bstrFromName, string bstrFromAddress);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnReplyToInvite(int lCode);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAddMember();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnEnd();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLeave(string bstrFromName, string bstrFromAddress);
		/// <summary>
		/// The member list comes as five VARIANTs for name, address, URI, uid and status, each left
		/// as object for the handler to unpack.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnMemberList(object pvarName, object pvarAddress, object pvarUri, object pvarUid, object pvarStatus);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnEndRequest();
		/// <summary>
		/// Error info pairs an int status with the function name and the last error text.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnErrorInfo(int lStatus, string bstrFuncName, string bstrLastError);
	}

	/// <summary>
	/// Event face for the DataConference source, with one event per source method and the matching
	/// delegate.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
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

	/// <summary>
	/// DataConference delegates keep the source parameter names, including their l, dw and bstr
	/// prefixes, in the same order.
	/// </summary>
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnLicenseActivateEventHandler(int lSessionID);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnLicenseDeActivateEventHandler(int lSessionID);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnStartEventHandler(int dwHandle);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnInviteEventHandler(string bstrFromName, string bstrFromAddress, string bstrCID);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnInviteCancelEventHandler(string bstrFromName, string bstrFromAddress, string bstrCID);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnReplyEventHandler(int lCode, string bstrFromName, string bstrFromAddress);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnReplyToInviteEventHandler(int lCode);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnAddMemberEventHandler();
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnEndEventHandler();
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnLeaveEventHandler(string bstrFromName, string bstrFromAddress);
	/// <summary>
	/// Five object parameters, in the same order as OnMemberList.
	/// </summary>
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnMemberListEventHandler(object pvarName, object pvarAddress, object pvarUri, object pvarUid, object pvarStatus);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnEndRequestEventHandler();
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnErrorInfoEventHandler(int lStatus, string bstrFuncName, string bstrLastError);

	/// <summary>
	/// CygDataConference joins ICygDataConference with the DataConference events; it has no
	/// CoClass, so it is not created with new.
	/// </summary>
	public interface CygDataConference : ICygDataConference, _ICygDataConferenceEvents_Event
	{
	}
}
