/*
 * Turns remote notifications into local events. Each public method is a OneWay remoting entry
 * point on this MarshalByRefObject, and its whole body raises the matching ...Received event with
 * the same arguments in the same order. A caller in another application domain or process reaches
 * the method through a proxy, so the method and its subscribed handlers run where the object
 * lives. Nothing is stored, checked, converted or filtered on the way through. Each event is
 * raised without a null check, so handlers have to be attached before notifications start to
 * arrive.
 */
using System;
using System.Runtime.Remoting.Messaging;

namespace RemoteObject
{
	public partial class RemoteObjectClass : MarshalByRefObject
	{
		/// <summary>
		/// TellaViaBasicOnCallStateOnHold raises this event with its keyNumber and callKind. Every
		/// call-state event down to SpecialInfo has this same two-int shape, except Offering.
		/// </summary>
		public event DelegateTellaViaBasicOnCallStateOnHold TellaViaBasicOnCallStateOnHoldReceived;

		/// <summary>
		/// OneWay lets the remoting call return to the caller once the message is dispatched,
		/// without waiting for handlers and without a reply, so the caller never learns whether any
		/// handler ran or failed.
		/// </summary>
		[OneWay]
		public void TellaViaBasicOnCallStateOnHold(int keyNumber, int callKind)
		{
			// Because the event is raised directly, at least one handler must be subscribed before
			// this call arrives. Under OneWay, an exception thrown here or inside a handler is not
			// sent back to the remote caller.
			TellaViaBasicOnCallStateOnHoldReceived(keyNumber, callKind);
		}

		public event DelegateTellaViaBasicOnCallStateOnHoldPendingTransfer TellaViaBasicOnCallStateOnHoldPendingTransferReceived;

		[OneWay]
		public void TellaViaBasicOnCallStateOnHoldPendingTransfer(int keyNumber, int callKind)
		{
			// keyNumber and callKind pass through unchanged, so no range check happens on this
			// side. A negative or out-of-range value reaches the handler as sent.
			TellaViaBasicOnCallStateOnHoldPendingTransferReceived(keyNumber, callKind);
		}

		public event DelegateTellaViaBasicOnCallStateUnknown TellaViaBasicOnCallStateUnknownReceived;

		[OneWay]
		public void TellaViaBasicOnCallStateUnknown(int keyNumber, int callKind)
		{
			TellaViaBasicOnCallStateUnknownReceived(keyNumber, callKind);
		}

		/// <summary>
		/// Offering is the only call-state event with a third argument, callFeature. Handlers for
		/// it must match DelegateTellaViaBasicOnCallStateOffering rather than the two-int shape of
		/// its neighbours.
		/// </summary>
		public event DelegateTellaViaBasicOnCallStateOffering TellaViaBasicOnCallStateOfferingReceived;

		[OneWay]
		public void TellaViaBasicOnCallStateOffering(int keyNumber, int callKind, int callFeature)
		{
			// The three ints keep their order: keyNumber first, callKind second, callFeature
			// third.
			TellaViaBasicOnCallStateOfferingReceived(keyNumber, callKind, callFeature);
		}

		public event DelegateTellaViaBasicOnCallStateConferenced TellaViaBasicOnCallStateConferencedReceived;

		[OneWay]
		public void TellaViaBasicOnCallStateConferenced(int keyNumber, int callKind)
		{
			TellaViaBasicOnCallStateConferencedReceived(keyNumber, callKind);
		}

		public event DelegateTellaViaBasicOnCallStateOnHoldPendConf TellaViaBasicOnCallStateOnHoldPendConfReceived;

		[OneWay]
		public void TellaViaBasicOnCallStateOnHoldPendConf(int keyNumber, int callKind)
		{
			TellaViaBasicOnCallStateOnHoldPendConfReceived(keyNumber, callKind);
		}

		public event DelegateTellaViaBasicOnCallStateDisconnected TellaViaBasicOnCallStateDisconnectedReceived;

		[OneWay]
		public void TellaViaBasicOnCallStateDisconnected(int keyNumber, int callKind)
		{
			TellaViaBasicOnCallStateDisconnectedReceived(keyNumber, callKind);
		}

		public event DelegateTellaViaBasicOnCallStateSpecialInfo TellaViaBasicOnCallStateSpecialInfoReceived;

		[OneWay]
		public void TellaViaBasicOnCallStateSpecialInfo(int keyNumber, int callKind)
		{
			TellaViaBasicOnCallStateSpecialInfoReceived(keyNumber, callKind);
		}

		/// <summary>
		/// The CallInfoState events from here through Trunk, and RedirectionId further down, also
		/// carry only keyNumber and callKind. No payload beyond those two ints reaches the handler.
		/// </summary>
		public event DelegateTellaViaBasicOnCallInfoStateBearerMode TellaViaBasicOnCallInfoStateBearerModeReceived;

		[OneWay]
		public void TellaViaBasicOnCallInfoStateBearerMode(int keyNumber, int callKind)
		{
			TellaViaBasicOnCallInfoStateBearerModeReceived(keyNumber, callKind);
		}

		public event DelegateTellaViaBasicOnCallInfoStateCallerId TellaViaBasicOnCallInfoStateCallerIdReceived;

		[OneWay]
		public void TellaViaBasicOnCallInfoStateCallerId(int keyNumber, int callKind)
		{
			TellaViaBasicOnCallInfoStateCallerIdReceived(keyNumber, callKind);
		}

		public event DelegateTellaViaBasicOnCallInfoStateCalledId TellaViaBasicOnCallInfoStateCalledIdReceived;

		[OneWay]
		public void TellaViaBasicOnCallInfoStateCalledId(int keyNumber, int callKind)
		{
			TellaViaBasicOnCallInfoStateCalledIdReceived(keyNumber, callKind);
		}

		/// <summary>
		/// RedirectingId and the later RedirectionId are separate events with separate delegate
		/// types. A subscriber attached to one is not called for the other.
		/// </summary>
		public event DelegateTellaViaBasicOnCallInfoStateRedirectingId TellaViaBasicOnCallInfoStateRedirectingIdReceived;

		[OneWay]
		public void TellaViaBasicOnCallInfoStateRedirectingId(int keyNumber, int callKind)
		{
			TellaViaBasicOnCallInfoStateRedirectingIdReceived(keyNumber, callKind);
		}

		public event DelegateTellaViaBasicOnCallInfoStateConnectedId TellaViaBasicOnCallInfoStateConnectedIdReceived;

		[OneWay]
		public void TellaViaBasicOnCallInfoStateConnectedId(int keyNumber, int callKind)
		{
			TellaViaBasicOnCallInfoStateConnectedIdReceived(keyNumber, callKind);
		}

		public event DelegateTellaViaBasicOnCallInfoStateOrigin TellaViaBasicOnCallInfoStateOriginReceived;

		[OneWay]
		public void TellaViaBasicOnCallInfoStateOrigin(int keyNumber, int callKind)
		{
			TellaViaBasicOnCallInfoStateOriginReceived(keyNumber, callKind);
		}

		public event DelegateTellaViaBasicOnCallInfoStateReason TellaViaBasicOnCallInfoStateReasonReceived;

		[OneWay]
		public void TellaViaBasicOnCallInfoStateReason(int keyNumber, int callKind)
		{
			TellaViaBasicOnCallInfoStateReasonReceived(keyNumber, callKind);
		}

		public event DelegateTellaViaBasicOnCallInfoStateTrunk TellaViaBasicOnCallInfoStateTrunkReceived;

		[OneWay]
		public void TellaViaBasicOnCallInfoStateTrunk(int keyNumber, int callKind)
		{
			TellaViaBasicOnCallInfoStateTrunkReceived(keyNumber, callKind);
		}

		/// <summary>
		/// The two strings and four ints reach the handler exactly as sent. A null or empty
		/// dispChar or detailStatus is passed on as is, since nothing here reads them.
		/// </summary>
		public event DelegateTellaViaBasicOnPhoneShowDisplay TellaViaBasicOnPhoneShowDisplayReceived;

		[OneWay]
		public void TellaViaBasicOnPhoneShowDisplay(string dispChar, string detailStatus, int timeDisp, int doubleTargetArea, int cursorFlashLine, int cursorFlashFigure)
		{
			TellaViaBasicOnPhoneShowDisplayReceived(dispChar, detailStatus, timeDisp, doubleTargetArea, cursorFlashLine, cursorFlashFigure);
		}

		public event DelegateTellaViaBasicOnPhoneClearDisplay TellaViaBasicOnPhoneClearDisplayReceived;

		/// <summary>
		/// ClearDisplay is the only notification with no arguments. Its handler learns only that
		/// the call happened.
		/// </summary>
		[OneWay]
		public void TellaViaBasicOnPhoneClearDisplay()
		{
			TellaViaBasicOnPhoneClearDisplayReceived();
		}

		public event DelegateTellaViaBasicOnPhoneStatusKeyLamp TellaViaBasicOnPhoneStatusKeyLampReceived;

		/// <summary>
		/// All four arguments are typed object, so the sender's values must be serializable or
		/// marshal-by-reference to cross the remoting boundary, and handlers must cast them.
		/// PhoneStatusKeyIcon at the end passes its key data as int instead.
		/// </summary>
		[OneWay]
		public void TellaViaBasicOnPhoneStatusKeyLamp(object keyKind, object keyNumber, object keyLampStatus, object keyLampColor)
		{
			TellaViaBasicOnPhoneStatusKeyLampReceived(keyKind, keyNumber, keyLampStatus, keyLampColor);
		}

		public event DelegateTellaViaBasicOnPhoneStatusLamp TellaViaBasicOnPhoneStatusLampReceived;

		/// <summary>
		/// lampStatus and lampColor are forwarded as plain ints, with no mapping to named values on
		/// this side.
		/// </summary>
		[OneWay]
		public void TellaViaBasicOnPhoneStatusLamp(int lampStatus, int lampColor)
		{
			TellaViaBasicOnPhoneStatusLampReceived(lampStatus, lampColor);
		}

		public event DelegateTellaViaBasicOnPhoneShowTalkTime TellaViaBasicOnPhoneShowTalkTimeReceived;

		/// <summary>
		/// Here hour, min and sec arrive as strings, while PhoneDateTime below sends the same kinds
		/// of fields as ints. Handlers must not assume the two share a format.
		/// </summary>
		[OneWay]
		public void TellaViaBasicOnPhoneShowTalkTime(int dispMode, int dispTime, string hour, string min, string sec, int countSet, int row, int column)
		{
			TellaViaBasicOnPhoneShowTalkTimeReceived(dispMode, dispTime, hour, min, sec, countSet, row, column);
		}

		public event DelegateTellaViaBasicOnPhoneDateTime TellaViaBasicOnPhoneDateTimeReceived;

		/// <summary>
		/// No date check happens here. A month of 13 or a day of 0 is forwarded to the handler
		/// exactly like a valid date.
		/// </summary>
		[OneWay]
		public void TellaViaBasicOnPhoneDateTime(int timeKind, int year, int month, int day, int hour, int min, int sec, int week)
		{
			TellaViaBasicOnPhoneDateTimeReceived(timeKind, year, month, day, hour, min, sec, week);
		}

		public event DelegateTellaViaBasicOnTimeFormat TellaViaBasicOnTimeFormatReceived;

		[OneWay]
		public void TellaViaBasicOnTimeFormat(int dispLine)
		{
			TellaViaBasicOnTimeFormatReceived(dispLine);
		}

		public event DelegateTellaViaBasicOnLogout TellaViaBasicOnLogoutReceived;

		/// <summary>
		/// The logout reason is a bare int passed straight through to the handler.
		/// </summary>
		[OneWay]
		public void TellaViaBasicOnLogout(int reason)
		{
			TellaViaBasicOnLogoutReceived(reason);
		}

		/// <summary>
		/// Each ...Result method from here through BreakIn starts with requestId and result.
		/// MakeCall through Pickup add more values after those two, and Drop onward carry only the
		/// two. Matching a requestId to an earlier request is left entirely to the handler.
		/// </summary>
		public event DelegateTellaViaBasicOnMakeCallResult TellaViaBasicOnMakeCallResultReceived;

		[OneWay]
		public void TellaViaBasicOnMakeCallResult(int requestId, int result, int keyNumber)
		{
			TellaViaBasicOnMakeCallResultReceived(requestId, result, keyNumber);
		}

		public event DelegateTellaViaBasicOnDialResult TellaViaBasicOnDialResultReceived;

		[OneWay]
		public void TellaViaBasicOnDialResult(int requestId, int result, int keyNumber)
		{
			TellaViaBasicOnDialResultReceived(requestId, result, keyNumber);
		}

		public event DelegateTellaViaBasicOnHoldResult TellaViaBasicOnHoldResultReceived;

		/// <summary>
		/// Hold's third argument is holdType, not the keyNumber that MakeCall, Dial and Answer send
		/// in that position.
		/// </summary>
		[OneWay]
		public void TellaViaBasicOnHoldResult(int requestId, int result, int holdType)
		{
			TellaViaBasicOnHoldResultReceived(requestId, result, holdType);
		}

		public event DelegateTellaViaBasicOnAnswerResult TellaViaBasicOnAnswerResultReceived;

		[OneWay]
		public void TellaViaBasicOnAnswerResult(int requestId, int result, int keyNumber)
		{
			TellaViaBasicOnAnswerResultReceived(requestId, result, keyNumber);
		}

		public event DelegateTellaViaBasicOnPrepareAddToConferenceResult TellaViaBasicOnPrepareAddToConferenceResultReceived;

		[OneWay]
		public void TellaViaBasicOnPrepareAddToConferenceResult(int requestId, int result, int keyNumber)
		{
			TellaViaBasicOnPrepareAddToConferenceResultReceived(requestId, result, keyNumber);
		}

		public event DelegateTellaViaBasicOnSetupConferenceResult TellaViaBasicOnSetupConferenceResultReceived;

		[OneWay]
		public void TellaViaBasicOnSetupConferenceResult(int requestId, int result, int keyNumber)
		{
			TellaViaBasicOnSetupConferenceResultReceived(requestId, result, keyNumber);
		}

		public event DelegateTellaViaBasicOnForwardResult TellaViaBasicOnForwardResultReceived;

		/// <summary>
		/// Forward mixes types: forwardMode, setMode and destNumber are object, while
		/// numRingsNoAnswer is int. The object arguments carry the same serialization and casting
		/// needs as those of PhoneStatusKeyLamp.
		/// </summary>
		[OneWay]
		public void TellaViaBasicOnForwardResult(int requestId, int result, object forwardMode, object setMode, object destNumber, int numRingsNoAnswer)
		{
			TellaViaBasicOnForwardResultReceived(requestId, result, forwardMode, setMode, destNumber, numRingsNoAnswer);
		}

		public event DelegateTellaViaBasicOnParkResult TellaViaBasicOnParkResultReceived;

		/// <summary>
		/// Park's third value is parkNumber rather than a keyNumber.
		/// </summary>
		[OneWay]
		public void TellaViaBasicOnParkResult(int requestId, int result, int parkNumber)
		{
			TellaViaBasicOnParkResultReceived(requestId, result, parkNumber);
		}

		public event DelegateTellaViaBasicOnUnparkResult TellaViaBasicOnUnparkResultReceived;

		[OneWay]
		public void TellaViaBasicOnUnparkResult(int requestId, int result, int keyNumber)
		{
			TellaViaBasicOnUnparkResultReceived(requestId, result, keyNumber);
		}

		public event DelegateTellaViaBasicOnPickupResult TellaViaBasicOnPickupResultReceived;

		[OneWay]
		public void TellaViaBasicOnPickupResult(int requestId, int result, int keyNumber)
		{
			TellaViaBasicOnPickupResultReceived(requestId, result, keyNumber);
		}

		public event DelegateTellaViaBasicOnDropResult TellaViaBasicOnDropResultReceived;

		/// <summary>
		/// Drop and every result after it pass only requestId and result.
		/// </summary>
		[OneWay]
		public void TellaViaBasicOnDropResult(int requestId, int result)
		{
			TellaViaBasicOnDropResultReceived(requestId, result);
		}

		public event DelegateTellaViaBasicOnUnholdResult TellaViaBasicOnUnholdResultReceived;

		[OneWay]
		public void TellaViaBasicOnUnholdResult(int requestId, int result)
		{
			TellaViaBasicOnUnholdResultReceived(requestId, result);
		}

		public event DelegateTellaViaBasicOnSetupTransferResult TellaViaBasicOnSetupTransferResultReceived;

		[OneWay]
		public void TellaViaBasicOnSetupTransferResult(int requestId, int result)
		{
			TellaViaBasicOnSetupTransferResultReceived(requestId, result);
		}

		public event DelegateTellaViaBasicOnCompleteTransferResult TellaViaBasicOnCompleteTransferResultReceived;

		[OneWay]
		public void TellaViaBasicOnCompleteTransferResult(int requestId, int result)
		{
			TellaViaBasicOnCompleteTransferResultReceived(requestId, result);
		}

		public event DelegateTellaViaBasicOnBlindTransferResult TellaViaBasicOnBlindTransferResultReceived;

		[OneWay]
		public void TellaViaBasicOnBlindTransferResult(int requestId, int result)
		{
			TellaViaBasicOnBlindTransferResultReceived(requestId, result);
		}

		public event DelegateTellaViaBasicOnRedirectResult TellaViaBasicOnRedirectResultReceived;

		[OneWay]
		public void TellaViaBasicOnRedirectResult(int requestId, int result)
		{
			TellaViaBasicOnRedirectResultReceived(requestId, result);
		}

		public event DelegateTellaViaBasicOnSwapHoldResult TellaViaBasicOnSwapHoldResultReceived;

		[OneWay]
		public void TellaViaBasicOnSwapHoldResult(int requestId, int result)
		{
			TellaViaBasicOnSwapHoldResultReceived(requestId, result);
		}

		public event DelegateTellaViaBasicOnAddToConferenceResult TellaViaBasicOnAddToConferenceResultReceived;

		[OneWay]
		public void TellaViaBasicOnAddToConferenceResult(int requestId, int result)
		{
			TellaViaBasicOnAddToConferenceResultReceived(requestId, result);
		}

		public event DelegateTellaViaBasicOnSecureCallResult TellaViaBasicOnSecureCallResultReceived;

		[OneWay]
		public void TellaViaBasicOnSecureCallResult(int requestId, int result)
		{
			TellaViaBasicOnSecureCallResultReceived(requestId, result);
		}

		public event DelegateTellaViaBasicOnCompleteCallResult TellaViaBasicOnCompleteCallResultReceived;

		[OneWay]
		public void TellaViaBasicOnCompleteCallResult(int requestId, int result)
		{
			TellaViaBasicOnCompleteCallResultReceived(requestId, result);
		}

		public event DelegateTellaViaBasicOnUncompleteCallResult TellaViaBasicOnUncompleteCallResultReceived;

		[OneWay]
		public void TellaViaBasicOnUncompleteCallResult(int requestId, int result)
		{
			TellaViaBasicOnUncompleteCallResultReceived(requestId, result);
		}

		public event DelegateTellaViaBasicOnBreakInResult TellaViaBasicOnBreakInResultReceived;

		[OneWay]
		public void TellaViaBasicOnBreakInResult(int requestId, int result)
		{
			TellaViaBasicOnBreakInResultReceived(requestId, result);
		}

		/// <summary>
		/// This event sits apart from the other CallInfoState events but has the same two-int
		/// shape. Do not confuse it with RedirectingId.
		/// </summary>
		public event DelegateTellaViaBasicOnCallInfoStateRedirectionId TellaViaBasicOnCallInfoStateRedirectionIdReceived;

		[OneWay]
		public void TellaViaBasicOnCallInfoStateRedirectionId(int keyNumber, int callKind)
		{
			TellaViaBasicOnCallInfoStateRedirectionIdReceived(keyNumber, callKind);
		}

		public event DelegateTellaViaBasicOnPhoneStatusKeyIcon TellaViaBasicOnPhoneStatusKeyIconReceived;

		/// <summary>
		/// Unlike PhoneStatusKeyLamp, every argument here is int, and there are six of them.
		/// iconNumber and dispFigure come between keyNumber and the status and colour values.
		/// </summary>
		[OneWay]
		public void TellaViaBasicOnPhoneStatusKeyIcon(int keyKind, int keyNumber, int iconNumber, int dispFigure, int keyIconStatus, int keyIconColor)
		{
			TellaViaBasicOnPhoneStatusKeyIconReceived(keyKind, keyNumber, iconNumber, dispFigure, keyIconStatus, keyIconColor);
		}
	}
}
