/*
 * Relays event notifications into one EventSource instance, held in m_EventIF and created by the
 * constructor. Each public method takes an event's arguments and hands them, unchanged and in the
 * same order, to the matching EventSource method. For most methods the target name is the caller's
 * name with Do inserted before On. The methods fall into families by prefix: TellaViaBasic,
 * TellaViaExpand, TellaViaExpSystemVm, TellaViaExpAcd, and the Cyg groups for video, license, USB
 * device, record, LcsCollabo, presence and data conference. No method keeps state, checks or
 * converts arguments, or returns a value, so how an event is handled is decided inside
 * EventSource.
 */
using System;
using System.Windows.Forms;

	namespace ClientDomain
	{
	
	/// <summary>
	/// Works as a pass-through in front of EventSource. Every call made on an EventKick lands on
	/// the object held in m_EventIF at the moment of the call. Because there is no buffering here,
	/// events reach EventSource in exactly the order callers invoke these methods, on the caller's
	/// thread.
	/// </summary>
	public class EventKick
	{

		/// <summary>
		/// The only state in the class. It is created once in the constructor, returned by
		/// EventSourceGet, and read by every forwarding method. It is public, so code outside can
		/// replace it; later forwards then go to the replacement. If it were set to null, each
		/// forward would throw NullReferenceException, because no method checks it.
		/// </summary>
		public EventSource m_EventIF;

		/// <summary>
		/// Creates the EventSource before any method can run, so forwards made right after
		/// construction already have a target. Each EventKick gets its own EventSource; two
		/// EventKick objects never share one unless m_EventIF is reassigned.
		/// </summary>
		public EventKick ()
		{
			m_EventIF=new EventSource();
		}

		/// <summary>
		/// Returns the same reference the forwarding methods use, not a copy. Code that attaches to
		/// this object therefore sees every event passed through this EventKick, as long as
		/// m_EventIF is not replaced afterwards.
		/// </summary>
		public EventSource EventSourceGet ()
		{
			return(m_EventIF);
		}

		/// <summary>
		/// One of two methods whose target keeps the caller's exact name with no Do inserted; the
		/// int value is passed through as is.
		/// </summary>
		public void NotifyLongValue (int value)
		{
			m_EventIF.NotifyLongValue(value);
		}

		/// <summary>
		/// Also forwards under an identical name; the int goes through untouched.
		/// </summary>
		public void TestA (int value)
		{
			m_EventIF.TestA(value);
		}

		/// <summary>
		/// The login-complete pair differs only by the SoftPhone or Cti suffix, so the suffix picks
		/// which EventSource method runs. The extension string is passed on without a null or empty
		/// check; a null reaches EventSource as null.
		/// </summary>
		public void TellaViaBasicOnLoginCompleteBySoftPhone (string extensionNumber)
		{
			m_EventIF.TellaViaBasicDoOnLoginCompleteBySoftPhone(extensionNumber);
		}

		public void TellaViaBasicOnLoginCompleteByCti (string extensionNumber)
		{
			m_EventIF.TellaViaBasicDoOnLoginCompleteByCti(extensionNumber);
		}

		/// <summary>
		/// The login-error pair mirrors the completion pair but carries an int error code instead
		/// of an extension. The code is not interpreted here, so zero or negative values go through
		/// unchanged.
		/// </summary>
		public void TellaViaBasicOnLoginErrorBySoftphone (int errorCode)
		{
			m_EventIF.TellaViaBasicDoOnLoginErrorBySoftphone(errorCode);
		}

		public void TellaViaBasicOnLoginErrorByCti (int errorCode)
		{
			m_EventIF.TellaViaBasicDoOnLoginErrorByCti(errorCode);
		}
		/// <summary>
		/// Takes no arguments. The event itself is the whole message.
		/// </summary>
		public void TellaViaBasicOnLoginOverride ()
		{
			m_EventIF.TellaViaBasicDoOnLoginOverride();
		}
		/// <summary>
		/// Starts the call-state family that runs through the Disconnected and SpecialInfo
		/// forwards. Each one carries keyNumber and callKind in that order, and only the method
		/// chosen tells EventSource which state was reached. Swapping the two ints at a call site
		/// would not be caught, since both are plain int.
		/// </summary>
		public void TellaViaBasicOnCallStateIdle (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallStateIdle(keyNumber,callKind);
		}
		public void TellaViaBasicOnCallStateDialTone (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallStateDialTone(keyNumber,callKind);
		}
		public void TellaViaBasicOnCallStateDialing (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallStateDialing(keyNumber,callKind);
		}
		public void TellaViaBasicOnCallStateRingBack (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallStateRingBack(keyNumber,callKind);
		}
		public void TellaViaBasicOnCallStateBusy (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallStateBusy(keyNumber,callKind);
		}
		public void TellaViaBasicOnCallStateConnected (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallStateConnected(keyNumber,callKind);
		}
		public void TellaViaBasicOnCallStateProceeding (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallStateProceeding(keyNumber,callKind);
		}
		public void TellaViaBasicOnCallStateOnHold (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallStateOnHold(keyNumber,callKind);
		}
		public void TellaViaBasicOnCallStateOnHoldPendingTransfer (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallStateOnHoldPendingTransfer(keyNumber,callKind);
		}
		public void TellaViaBasicOnCallStateUnknown (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallStateUnknown(keyNumber,callKind);
		}
		/// <summary>
		/// The only call-state forward with a third argument: callFeature is appended after
		/// keyNumber and callKind and forwarded in the same position.
		/// </summary>
		public void TellaViaBasicOnCallStateOffering (int keyNumber,int callKind,int callFeature)
		{
			m_EventIF.TellaViaBasicDoOnCallStateOffering(keyNumber,callKind,callFeature);
		}
		public void TellaViaBasicOnCallStateConferenced (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallStateConferenced(keyNumber,callKind);
		}
		public void TellaViaBasicOnCallStateOnHoldPendConf (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallStateOnHoldPendConf(keyNumber,callKind);
		}
		public void TellaViaBasicOnCallStateDisconnected (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallStateDisconnected(keyNumber,callKind);
		}
		public void TellaViaBasicOnCallStateSpecialInfo (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallStateSpecialInfo(keyNumber,callKind);
		}
		/// <summary>
		/// Starts the call-info family, running through the Trunk forward and the later
		/// RedirectionId forward. It uses the same keyNumber and callKind pair as the call-state
		/// family. No identifier text travels with the event; only the method name says which kind
		/// of information changed.
		/// </summary>
		public void TellaViaBasicOnCallInfoStateBearerMode (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallInfoStateBearerMode(keyNumber,callKind);
		}
		public void TellaViaBasicOnCallInfoStateCallerId (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallInfoStateCallerId(keyNumber,callKind);
		}
		public void TellaViaBasicOnCallInfoStateCalledId (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallInfoStateCalledId(keyNumber,callKind);
		}
		public void TellaViaBasicOnCallInfoStateRedirectingId (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallInfoStateRedirectingId(keyNumber,callKind);
		}
		public void TellaViaBasicOnCallInfoStateConnectedId (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallInfoStateConnectedId(keyNumber,callKind);
		}
		public void TellaViaBasicOnCallInfoStateOrigin (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallInfoStateOrigin(keyNumber,callKind);
		}
		public void TellaViaBasicOnCallInfoStateReason (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallInfoStateReason(keyNumber,callKind);
		}
		public void TellaViaBasicOnCallInfoStateTrunk (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallInfoStateTrunk(keyNumber,callKind);
		}
		/// <summary>
		/// Forwards the display text, its detail status and four int layout values in declaration
		/// order. A maintainer adding a parameter must keep this order matched with EventSource,
		/// because positional mismatches among the four ints would compile silently.
		/// </summary>
		public void TellaViaBasicOnPhoneShowDisplay (string dispChar,string detailStatus,int timeDisp,int doubleTargetArea,int cursorFlashLine,int cursorFlashFigure)
		{
			m_EventIF.TellaViaBasicDoOnPhoneShowDisplay(dispChar,detailStatus,timeDisp,doubleTargetArea,cursorFlashLine,cursorFlashFigure);
		}
		public void TellaViaBasicOnPhoneClearDisplay ()
		{
			m_EventIF.TellaViaBasicDoOnPhoneClearDisplay();
		}
		/// <summary>
		/// All four parameters are typed Object rather than int, so any value, including null or an
		/// array, passes through here. What runtime types are expected is decided by EventSource.
		/// </summary>
		public void TellaViaBasicOnPhoneStatusKeyLamp (Object keyKind,Object keyNumber,Object keyLampStatus,Object keyLampColor)
		{
			m_EventIF.TellaViaBasicDoOnPhoneStatusKeyLamp(keyKind,keyNumber,keyLampStatus,keyLampColor);
		}
		public void TellaViaBasicOnPhoneStatusLamp (int lampStatus,int lampColor)
		{
			m_EventIF.TellaViaBasicDoOnPhoneStatusLamp(lampStatus,lampColor);
		}
		/// <summary>
		/// Hour, min and sec arrive as strings while the mode, time, count, row and column values
		/// are ints. They are forwarded in the mixed order given, with no parsing or range check.
		/// </summary>
		public void TellaViaBasicOnPhoneShowTalkTime (int dispMode,int dispTime,string hour,string min,string sec,int countSet,int row,int column)
		{
			m_EventIF.TellaViaBasicDoOnPhoneShowTalkTime(dispMode,dispTime,hour,min,sec,countSet,row,column);
		}
		/// <summary>
		/// Unlike the Expand system date-time forward further down, every date and time part here
		/// is an int, and timeKind comes first. Out-of-range values, such as month 13, are not
		/// rejected here.
		/// </summary>
		public void TellaViaBasicOnPhoneDateTime (int timeKind,int year,int month,int day,int hour,int min,int sec,int week)
		{
			m_EventIF.TellaViaBasicDoOnPhoneDateTime(timeKind,year,month,day,hour,min,sec,week);
		}
		public void TellaViaBasicOnTimeFormat (int dispLine)
		{
			m_EventIF.TellaViaBasicDoOnTimeFormat(dispLine);
		}
		/// <summary>
		/// Forwards the int reason code as given.
		/// </summary>
		public void TellaViaBasicOnLogout (int reason)
		{
			m_EventIF.TellaViaBasicDoOnLogout(reason);
		}
		/// <summary>
		/// Starts the request-result family, which runs through the BreakIn forward. Every member
		/// starts with requestId and result, so EventSource can match a result to the request that
		/// caused it. Some members add a third int (keyNumber, holdType or parkNumber) after those
		/// two.
		/// </summary>
		public void TellaViaBasicOnMakeCallResult (int requestId,int result,int keyNumber)
		{
			m_EventIF.TellaViaBasicDoOnMakeCallResult(requestId,result,keyNumber);
		}
		public void TellaViaBasicOnDialResult (int requestId,int result,int keyNumber)
		{
			m_EventIF.TellaViaBasicDoOnDialResult(requestId,result,keyNumber);
		}
		public void TellaViaBasicOnHoldResult (int requestId,int result,int holdType)
		{
			m_EventIF.TellaViaBasicDoOnHoldResult(requestId,result,holdType);
		}
		public void TellaViaBasicOnAnswerResult (int requestId,int result,int keyNumber)
		{
			m_EventIF.TellaViaBasicDoOnAnswerResult(requestId,result,keyNumber);
		}
		public void TellaViaBasicOnPrepareAddToConferenceResult (int requestId,int result,int keyNumber)
		{
			m_EventIF.TellaViaBasicDoOnPrepareAddToConferenceResult(requestId,result,keyNumber);
		}
		public void TellaViaBasicOnSetupConferenceResult (int requestId,int result,int keyNumber)
		{
			m_EventIF.TellaViaBasicDoOnSetupConferenceResult(requestId,result,keyNumber);
		}
		/// <summary>
		/// The widest result forward. It keeps requestId and result as ints but passes forwardMode,
		/// setMode and destNumber as Object, with numRingsNoAnswer last. Those Object values are
		/// not unwrapped or type-checked here.
		/// </summary>
		public void TellaViaBasicOnForwardResult (int requestId,int result,Object forwardMode,Object setMode,Object destNumber,int numRingsNoAnswer)
		{
			m_EventIF.TellaViaBasicDoOnForwardResult(requestId,result,forwardMode,setMode,destNumber,numRingsNoAnswer);
		}
		public void TellaViaBasicOnParkResult (int requestId,int result,int parkNumber)
		{
			m_EventIF.TellaViaBasicDoOnParkResult(requestId,result,parkNumber);
		}
		public void TellaViaBasicOnUnparkResult (int requestId,int result,int keyNumber)
		{
			m_EventIF.TellaViaBasicDoOnUnparkResult(requestId,result,keyNumber);
		}
		public void TellaViaBasicOnPickupResult (int requestId,int result,int keyNumber)
		{
			m_EventIF.TellaViaBasicDoOnPickupResult(requestId,result,keyNumber);
		}
		/// <summary>
		/// From here to the BreakIn forward, results carry only requestId and result, with no key
		/// or extra value.
		/// </summary>
		public void TellaViaBasicOnDropResult (int requestId,int result)
		{
			m_EventIF.TellaViaBasicDoOnDropResult(requestId,result);
		}
		public void TellaViaBasicOnUnholdResult (int requestId,int result)
		{
			m_EventIF.TellaViaBasicDoOnUnholdResult(requestId,result);
		}
		public void TellaViaBasicOnSetupTransferResult (int requestId,int result)
		{
			m_EventIF.TellaViaBasicDoOnSetupTransferResult(requestId,result);
		}
		public void TellaViaBasicOnCompleteTransferResult (int requestId,int result)
		{
			m_EventIF.TellaViaBasicDoOnCompleteTransferResult(requestId,result);
		}
		public void TellaViaBasicOnBlindTransferResult (int requestId,int result)
		{
			m_EventIF.TellaViaBasicDoOnBlindTransferResult(requestId,result);
		}
		public void TellaViaBasicOnRedirectResult (int requestId,int result)
		{
			m_EventIF.TellaViaBasicDoOnRedirectResult(requestId,result);
		}
		public void TellaViaBasicOnSwapHoldResult (int requestId,int result)
		{
			m_EventIF.TellaViaBasicDoOnSwapHoldResult(requestId,result);
		}
		public void TellaViaBasicOnAddToConferenceResult (int requestId,int result)
		{
			m_EventIF.TellaViaBasicDoOnAddToConferenceResult(requestId,result);
		}
		public void TellaViaBasicOnSecureCallResult (int requestId,int result)
		{
			m_EventIF.TellaViaBasicDoOnSecureCallResult(requestId,result);
		}
		public void TellaViaBasicOnCompleteCallResult (int requestId,int result)
		{
			m_EventIF.TellaViaBasicDoOnCompleteCallResult(requestId,result);
		}
		public void TellaViaBasicOnUncompleteCallResult (int requestId,int result)
		{
			m_EventIF.TellaViaBasicDoOnUncompleteCallResult(requestId,result);
		}
		public void TellaViaBasicOnBreakInResult (int requestId,int result)
		{
			m_EventIF.TellaViaBasicDoOnBreakInResult(requestId,result);
		}
		/// <summary>
		/// Belongs with the call-info family above despite its position, and uses the same
		/// keyNumber and callKind pair.
		/// </summary>
		public void TellaViaBasicOnCallInfoStateRedirectionId (int keyNumber,int callKind)
		{
			m_EventIF.TellaViaBasicDoOnCallInfoStateRedirectionId(keyNumber,callKind);
		}
		/// <summary>
		/// Six ints in a fixed order, from key kind and number to icon status and color, all
		/// forwarded positionally.
		/// </summary>
		public void TellaViaBasicOnPhoneStatusKeyIcon (int keyKind,int keyNumber,int iconNumber,int dispFigure,int keyIconStatus,int keyIconColor)
		{
			m_EventIF.TellaViaBasicDoOnPhoneStatusKeyIcon(keyKind,keyNumber,iconNumber,dispFigure,keyIconStatus,keyIconColor);
		}
		/// <summary>
		/// Mixes int key identifiers with two strings; the strings may be null and are not checked.
		/// </summary>
		public void TellaViaBasicOnPhoneStatusKeyDisplay (int keyKind,int keyNumber,string keyDispChar,string keyDetailStatus)
		{
			m_EventIF.TellaViaBasicDoOnPhoneStatusKeyDisplay(keyKind,keyNumber,keyDispChar,keyDetailStatus);
		}
		/// <summary>
		/// Forwards the page number as given.
		/// </summary>
		public void TellaViaBasicOnDisplayPageDesiless (int pageNumber)
		{
			m_EventIF.TellaViaBasicDoOnDisplayPageDesiless(pageNumber);
		}
		/// <summary>
		/// Takes no arguments.
		/// </summary>
		public void TellaViaBasicOnForwardInfo ()
		{
			m_EventIF.TellaViaBasicDoOnForwardInfo();
		}
		/// <summary>
		/// Forwards a raw int state, origin and trunk number plus the caller id string. Nothing
		/// ties these values to a keyNumber, unlike the call-state family.
		/// </summary>
		public void TellaViaBasicOnIncomingCall (int state,int origin,int trunkNo,string callerId)
		{
			m_EventIF.TellaViaBasicDoOnIncomingCall(state,origin,trunkNo,callerId);
		}

		/// <summary>
		/// Starts the TellaViaExpand family. The display data arrives as one string and is not
		/// split or parsed here.
		/// </summary>
		public void TellaViaExpandOnPhoneStateDisplay(string data)
		{
			m_EventIF.TellaViaExpandDoOnPhoneStateDisplay(data);
		}

		public void TellaViaExpandOnPhoneStateConnected()
		{
			m_EventIF.TellaViaExpandDoOnPhoneStateConnected();
		}
		public void TellaViaExpandOnPhoneStateDisConnected()
		{
			m_EventIF.TellaViaExpandDoOnPhoneStateDisConnected();
		}

		/// <summary>
		/// functionNumber is a string even though keyNumber is an int; both go through with exData
		/// unchanged.
		/// </summary>
		public void TellaViaExpandOnPhoneButtonInfo(int keyNumber,string functionNumber,string exData)
		{
			m_EventIF.TellaViaExpandDoOnPhoneButtonInfo(keyNumber,functionNumber,exData);
		}
		public void TellaViaExpandOnPhoneButtonState(int keyNumber, int buttonState)
		{
			m_EventIF.TellaViaExpandDoOnPhoneButtonState(keyNumber, buttonState);
		}
		/// <summary>
		/// The hook-switch and volume forwards come in handset, headset and speaker pairs. The
		/// device is chosen only by method name, and each carries a single int.
		/// </summary>
		public void TellaViaExpandOnPhoneStateHandsetHookSwitch(int hookSwitchMode)
		{
			m_EventIF.TellaViaExpandDoOnPhoneStateHandsetHookSwitch(hookSwitchMode);
		}
		public void TellaViaExpandOnPhoneStateHandsetVolume(int volume)
		{
			m_EventIF.TellaViaExpandDoOnPhoneStateHandsetVolume(volume);
		}
		public void TellaViaExpandOnPhoneStateHeadsetHookSwitch(int hookSwitchMode)
		{
			m_EventIF.TellaViaExpandDoOnPhoneStateHeadsetHookSwitch(hookSwitchMode);
		}
		public void TellaViaExpandOnPhoneStateHeadsetVolume(int volume)
		{
			m_EventIF.TellaViaExpandDoOnPhoneStateHeadsetVolume(volume);
		}
		public void TellaViaExpandOnPhoneStateSpeakerHookSwitch(int hookSwitchMode)
		{
			m_EventIF.TellaViaExpandDoOnPhoneStateSpeakerHookSwitch(hookSwitchMode);
		}
		public void TellaViaExpandOnPhoneStateSpeakerVolume(int volume)
		{
			m_EventIF.TellaViaExpandDoOnPhoneStateSpeakerVolume(volume);
		}
		/// <summary>
		/// keyNumber, lightPattern and color are passed in that order.
		/// </summary>
		public void TellaViaExpandOnPhoneStateLamp(int keyNumber,int lightPattern,int color)
		{
			m_EventIF.TellaViaExpandDoOnPhoneStateLamp(keyNumber, lightPattern, color);
		}
		public void TellaViaExpandOnPhoneStateRing(int ringMode,int ringVolume,int ringType)
		{
			m_EventIF.TellaViaExpandDoOnPhoneStateRing(ringMode, ringVolume, ringType);
		}
		/// <summary>
		/// Forwards the FTP status int as given.
		/// </summary>
		public void TellaViaExpandOnFtpEvent(int ftpStatus)
		{
			m_EventIF.TellaViaExpandDoOnFtpEvent(ftpStatus);
		}

		/// <summary>
		/// The party lists come as Object values next to an int count. The count is not compared
		/// with the list lengths here, so any mismatch reaches EventSource unchanged.
		/// </summary>
		public void TellaViaExpandOnCallingPartyList(int otherParties,Object termKind,Object nickName,Object partyNumber,Object name,Object jpnSyllabary)
		{
			m_EventIF.TellaViaExpandDoOnCallingPartyList(otherParties, termKind, nickName, partyNumber, name, jpnSyllabary);
		}
		/// <summary>
		/// The nick name and terminal count are typed, while the per-terminal fields are Object.
		/// That suggests parallel collections, but no shape is enforced here.
		/// </summary>
		public void TellaViaExpandOnTermInfoList(string nickName,int loginTerminals,Object extensionNumber,Object termKind,Object ipAddress,Object videoSignalingPortNumber,Object myIpAddress,Object myVideoSignalingPortNumber)
		{
			m_EventIF.TellaViaExpandDoOnTermInfoList(nickName, loginTerminals, extensionNumber, termKind, ipAddress, videoSignalingPortNumber, myIpAddress, myVideoSignalingPortNumber);
		}
		/// <summary>
		/// The single-terminal counterpart to the list above, with every field typed as a string or
		/// int instead of Object.
		/// </summary>
		public void TellaViaExpandOnTermInfo(string extensionNumber,int termKind,string ipAddress,int videoSignalingPortNumber,string myIpAddress,int myVideoSignalingPortNumber)
		{
			m_EventIF.TellaViaExpandDoOnTermInfo(extensionNumber,termKind,ipAddress,videoSignalingPortNumber,myIpAddress,myVideoSignalingPortNumber);
		}
		/// <summary>
		/// Takes no arguments.
		/// </summary>
		public void TellaViaExpandOnMessageWaiting()
		{
			m_EventIF.TellaViaExpandDoOnMessageWaiting();
		}

		/// <summary>
		/// From here to the LampControl forward, each Expand result carries only requestId and
		/// result, like the Basic result family.
		/// </summary>
		public void TellaViaExpandOnPhoneButtonControlResult(int requestId,int result)
		{
			m_EventIF.TellaViaExpandDoOnPhoneButtonControlResult(requestId,result);
		}
		public void TellaViaExpandOnPhoneSetDisplayResult(int requestId,int result)
		{
			m_EventIF.TellaViaExpandDoOnPhoneSetDisplayResult(requestId,result);
		}
		public void TellaViaExpandOnPhoneSetButtonInfoResult(int requestId,int result)
		{
			m_EventIF.TellaViaExpandDoOnPhoneSetButtonInfoResult(requestId,result);
		}
		public void TellaViaExpandOnPhoneSetHookSwitchResult(int requestId,int result)
		{
			m_EventIF.TellaViaExpandDoOnPhoneSetHookSwitchResult(requestId,result);
		}
		public void TellaViaExpandOnPhoneSetLampResult(int requestId,int result)
		{
			m_EventIF.TellaViaExpandDoOnPhoneSetLampResult(requestId,result);
		}
		public void TellaViaExpandOnPhoneSetRingResult(int requestId,int result)
		{
			m_EventIF.TellaViaExpandDoOnPhoneSetRingResult(requestId,result);
		}
		public void TellaViaExpandOnPhoneSetVolumeResult(int requestId,int result)
		{
			m_EventIF.TellaViaExpandDoOnPhoneSetVolumeResult(requestId,result);
		}
		public void TellaViaExpandOnPhoneSetStatusMessagesResult(int requestId,int result)
		{
			m_EventIF.TellaViaExpandDoOnPhoneSetStatusMessagesResult(requestId,result);
		}
		public void TellaViaExpandOnPhoneDisplayControlResult(int requestId,int result)
		{
			m_EventIF.TellaViaExpandDoOnPhoneDisplayControlResult(requestId,result);
		}
		public void TellaViaExpandOnPhoneLampControlResult(int requestId,int result)
		{
			m_EventIF.TellaViaExpandDoOnPhoneLampControlResult(requestId, result);
		}

		/// <summary>
		/// Forwards the status int as given.
		/// </summary>
		public void TellaViaExpandOnRtpEncryptionStatus(int status)
		{
			m_EventIF.TellaViaExpandDoOnRtpEncryptionStatus(status);
		}

		/// <summary>
		/// Another requestId and result pair, placed apart from the other Expand results.
		/// </summary>
		public void TellaViaExpandOnResetTerminalResult(int requestId,int result)
		{
			m_EventIF.TellaViaExpandDoOnResetTerminalResult(requestId,result);
		}
		/// <summary>
		/// Every part is a string, including week, which comes between day and hour. This order
		/// differs from the Basic date-time forward, so the two cannot be interchanged.
		/// </summary>
		public void TellaViaExpandOnSystemDateTime(string year,string month,string day,string week,string hour,string min,string sec)
		{
			m_EventIF.TellaViaExpandDoOnSystemDateTime(year,month,day,week,hour,min,sec);
		}
		/// <summary>
		/// Forwards the icon type and indicate values in that order.
		/// </summary>
		public void TellaViaExpandOnShortcutIconUpdate(int iconType, int iconIndicate)
		{
			m_EventIF.TellaViaExpandDoOnShortcutIconUpdate(iconType, iconIndicate);
		}
		/// <summary>
		/// Takes no arguments.
		/// </summary>
		public void TellaViaExpandOnPhoneStateOffhookRequest()
		{
			m_EventIF.TellaViaExpandDoOnPhoneStateOffhookRequest();
		}

		/// <summary>
		/// Starts the TellaViaExpSystemVm family, where the target name inserts Do after the Vm
		/// prefix.
		/// </summary>
		public void TellaViaExpSystemVmOnFinishPlayingVmMessage()
		{
			m_EventIF.TellaViaExpSystemVmDoOnFinishPlayingVmMessage();
		}
		/// <summary>
		/// boxNo is a string while messageNo is an int, and the two are forwarded with the state
		/// and text fields in the order received.
		/// </summary>
		public void TellaViaExpSystemVmOnFinishRecordingVm(int state, string boxNo, int messageNo, string dateTime, string information)
		{
			m_EventIF.TellaViaExpSystemVmDoOnFinishRecordingVm(state, boxNo, messageNo, dateTime, information);
		}
		/// <summary>
		/// Forwards an int count and ten object values that appear to be parallel collections, all
		/// in the order received. The count is not checked against them here.
		/// </summary>
		public void TellaViaExpSystemVmOnVmMessageInfo(int count, object messageNos, object dateTimes, object informations ,object callerName1, object callerNumber1, object length1, object dateTimes2, object callerName2, object callerNumber2,  object length2)
		{
			m_EventIF.TellaViaExpSystemVmDoOnVmMessageInfo(count, messageNos, dateTimes, informations , callerName1, callerNumber1, length1, dateTimes2, callerName2, callerNumber2, length2);
		}
		/// <summary>
		/// Same pattern as the message info forward: a count followed by object collections.
		/// </summary>
		public void TellaViaExpSystemVmOnVmBoxInfo(int count, object boxNos, object informations)
		{
			m_EventIF.TellaViaExpSystemVmDoOnVmBoxInfo(count, boxNos, informations);
		}
		/// <summary>
		/// The voice-mail family's single request result, carrying requestId and result.
		/// </summary>
		public void TellaViaExpSystemVmOnResult(int requestId,int result)
		{
			m_EventIF.TellaViaExpSystemVmDoOnResult(requestId, result);
		}
		/// <summary>
		/// Takes no arguments.
		/// </summary>
		public void TellaViaExpSystemVmOnVmHazard()
		{
			m_EventIF.TellaViaExpSystemVmDoOnVmHazard();
		}
		/// <summary>
		/// Forwards the count as given.
		/// </summary>
		public void TellaViaExpSystemVmOnVmBoxCounts(int count)
		{
			m_EventIF.TellaViaExpSystemVmDoOnVmBoxCounts(count);
		}
		/// <summary>
		/// Five ints, including the mask value, forwarded without interpreting any bit.
		/// </summary>
		public void TellaViaExpSystemVmOnVmMessageCounts(int count, int archive, int ogmbitmask, int status, int selectGreetingNo)
		{
			m_EventIF.TellaViaExpSystemVmDoOnVmMessageCounts(count, archive, ogmbitmask, status, selectGreetingNo);
		}
		/// <summary>
		/// The delete, save and new forwards come as single-message and All pairs. The All variants
		/// carry only boxNo, and the single variants add messageNo.
		/// </summary>
		public void TellaViaExpSystemVmOnDeleteVmMessage(string boxNo, int messageNo, string dateTime)
		{
			m_EventIF.TellaViaExpSystemVmDoOnDeleteVmMessage(boxNo, messageNo, dateTime);
		}
		public void TellaViaExpSystemVmOnDeleteVmMessageAll(string boxNo)
		{
			m_EventIF.TellaViaExpSystemVmDoOnDeleteVmMessageAll(boxNo);
		}
		public void TellaViaExpSystemVmOnSaveVmMessage(string boxNo, int messageNo)
		{
			m_EventIF.TellaViaExpSystemVmDoOnSaveVmMessage(boxNo, messageNo);
		}
		public void TellaViaExpSystemVmOnSaveVmMessageAll(string boxNo)
		{
			m_EventIF.TellaViaExpSystemVmDoOnSaveVmMessageAll(boxNo);
		}
		public void TellaViaExpSystemVmOnNewVmMessage(string boxNo, int messageNo)
		{
			m_EventIF.TellaViaExpSystemVmDoOnNewVmMessage(boxNo, messageNo);
		}
		public void TellaViaExpSystemVmOnNewVmMessageAll(string boxNo)
		{
			m_EventIF.TellaViaExpSystemVmDoOnNewVmMessageAll(boxNo);
		}
		/// <summary>
		/// Forwards only the box number.
		/// </summary>
		public void TellaViaExpSystemVmOnVmBoxStatusChange(string boxNo)
		{
			m_EventIF.TellaViaExpSystemVmDoOnVmBoxStatusChange(boxNo);
		}
		/// <summary>
		/// Pairs the box number with the greeting number.
		/// </summary>
		public void TellaViaExpSystemVmOnSetActiveGreetingVm(string boxNo, int greetingNo)
		{
			m_EventIF.TellaViaExpSystemVmDoOnSetActiveGreetingVm(boxNo, greetingNo);
		}

		/// <summary>
		/// Starts the TellaViaExpAcd family. Each agent-state forward carries only the acdGroup
		/// int, and the state is named only by the method.
		/// </summary>
		public void TellaViaExpAcdOnAgentStateLoggedOff(int acdGroup)
		{
			m_EventIF.TellaViaExpAcdDoOnAgentStateLoggedOff(acdGroup);
		}
		public void TellaViaExpAcdOnAgentStateBusyAcd(int acdGroup)
		{
			m_EventIF.TellaViaExpAcdDoOnAgentStateBusyAcd(acdGroup);
		}
		public void TellaViaExpAcdOnAgentStateReady(int acdGroup)
		{
			m_EventIF.TellaViaExpAcdDoOnAgentStateReady(acdGroup);
		}
		public void TellaViaExpAcdOnAgentStateNotReady(int acdGroup)
		{
			m_EventIF.TellaViaExpAcdDoOnAgentStateNotReady(acdGroup);
		}
		public void TellaViaExpAcdOnAgentStateUnknown(int acdGroup)
		{
			m_EventIF.TellaViaExpAcdDoOnAgentStateUnknown(acdGroup);
		}
		public void TellaViaExpAcdOnAgentStateWorkingAfterCall(int acdGroup)
		{
			m_EventIF.TellaViaExpAcdDoOnAgentStateWorkingAfterCall(acdGroup);
		}
		/// <summary>
		/// The ACD family's request result, shaped like the others as requestId then result.
		/// </summary>
		public void TellaViaExpAcdOnResult(int requestId,int result)
		{
			m_EventIF.TellaViaExpAcdDoOnResult(requestId, result);
		}
		/// <summary>
		/// The only ACD forward with call details: the group, key number and call kind ints, then a
		/// string.
		/// </summary>
		public void TellaViaExpAcdOnAcdEmergencyOffering(int acdGroup, int keyNumber, int callKind, string information)
		{
			m_EventIF.TellaViaExpAcdDoOnAcdEmergencyOffering(acdGroup, keyNumber, callKind, information);
		}

		/// <summary>
		/// Starts the CygVideo family. Sessions are identified by the conferenceHandle string,
		/// which is not checked for null or empty.
		/// </summary>
		public void CygVideoOnEndVideoSession(string conferenceHandle)
		{
			m_EventIF.CygVideoDoOnEndVideoSession(conferenceHandle);
		}
		/// <summary>
		/// The parameter spelled repuestTerminal is forwarded in the fourth-from-last position like
		/// any other int.
		/// </summary>
		public void CygVideoOnStartVideoSessionRequest(string conferenceHandle, string requestNickname, int repuestTerminal, string requestExtension, string requestIpAddress)
		{
			m_EventIF.CygVideoDoOnStartVideoSessionRequest(conferenceHandle, requestNickname, repuestTerminal, requestExtension, requestIpAddress);
		}
		/// <summary>
		/// Carries the answer code and a separate system error code, both forwarded as given.
		/// </summary>
		public void CygVideoOnStartVideoSessionAnswer(string conferenceHandle, int answerCode, int windowsSystemErrorCode)
		{
			m_EventIF.CygVideoDoOnStartVideoSessionAnswer(conferenceHandle, answerCode, windowsSystemErrorCode);
		}
		/// <summary>
		/// The error code comes first, then the handle string, then the system error code.
		/// </summary>
		public void CygVideoOnErrorVideo(int videoErrorCode, string makeErrorHandle, int windowsSystemErrorCode)
		{
			m_EventIF.CygVideoDoOnErrorVideo(videoErrorCode, makeErrorHandle, windowsSystemErrorCode);
		}
		/// <summary>
		/// Video license activate and deactivate results carry only a result int.
		/// </summary>
		public void CygVideoOnLicenseActivateEvent(int result)
		{
			m_EventIF.CygVideoDoOnLicenseActivateEvent(result);
		}
		public void CygVideoOnLicenseDeActivateEvent(int result)
		{
			m_EventIF.CygVideoDoOnLicenseDeActivateEvent(result);
		}
		/// <summary>
		/// Seven values describing one member update are forwarded in declaration order.
		/// </summary>
		public void CygVideoOnUpdateIndirectVideoMemberList(int updateType, string videoClientHandle, string nickname, int terminal, string extension, string ipAddress, int signalingPortNumber)
		{
			m_EventIF.CygVideoDoOnUpdateIndirectVideoMemberList(updateType, videoClientHandle, nickname, terminal, extension, ipAddress, signalingPortNumber);
		}


		/// <summary>
		/// Starts the CygLicense family. The activated licenses arrive as an object, not a typed
		/// collection.
		/// </summary>
		public void CygLicenseOnLicenseInfoEvent(int result, int reason, object activateLicenses)
		{
			m_EventIF.CygLicenseDoOnLicenseInfoEvent(result, reason, activateLicenses);
		}
		/// <summary>
		/// Activate and deactivate results share the same four-int shape: result, reason, error and
		/// number.
		/// </summary>
		public void CygLicenseOnLicenseActivateEvent(int result, int reason, int error, int number)
		{
			m_EventIF.CygLicenseDoOnLicenseActivateEvent(result, reason, error, number);
		}
		public void CygLicenseOnLicenseDeActivateEvent(int result, int reason, int error, int number)
		{
			m_EventIF.CygLicenseDoOnLicenseDeActivateEvent(result, reason, error, number);
		}
		/// <summary>
		/// Takes no arguments.
		/// </summary>
		public void CygLicenseOnLicenseForcedDeActivateEvent()
		{
			m_EventIF.CygLicenseDoOnLicenseForcedDeActivateEvent();
		}

		/// <summary>
		/// The only USB device forward, carrying a single event id.
		/// </summary>
		public void CygUsbDevCtrlOnDeviceEvent(int eventId)
		{
			m_EventIF.CygUsbDevCtrlDoOnDeviceEvent(eventId);
		}

		
		/// <summary>
		/// Starts the CygRecord family. It forwards the result, track and file name string; the
		/// file name is not checked here.
		/// </summary>
		public void CygRecordOnFileMakedEvent(int result, int recordingTrack, string fileName)
		{
			m_EventIF.CygRecordDoOnFileMakedEvent(result, recordingTrack, fileName);
		}
		/// <summary>
		/// Record message and license results each carry a single result int.
		/// </summary>
		public void CygRecordOnMessageEvent(int result)
		{
			m_EventIF.CygRecordDoOnMessageEvent(result);
		}
		public void CygRecordOnLicenseActivateEvent(int result)
		{
			m_EventIF.CygRecordDoOnLicenseActivateEvent(result);
		}
		public void CygRecordOnLicenseDeActivateEvent(int result)
		{
			m_EventIF.CygRecordDoOnLicenseDeActivateEvent(result);
		}

		/// <summary>
		/// Starts the CygLcsCollabo family. The menu info arrives as one string and is passed on
		/// unparsed.
		/// </summary>
		public void CygLcsCollaboOnSelectOfficeSmartTagInfo(string menuInfo)
		{
			m_EventIF.CygLcsCollaboDoOnSelectOfficeSmartTagInfo(menuInfo);
		}
		/// <summary>
		/// Forwards the sign-in status int as given.
		/// </summary>
		public void CygLcsCollaboOnLcsSigninStatusChange(int signinStatus)
		{
			m_EventIF.CygLcsCollaboDoOnLcsSigninStatusChange(signinStatus);
		}
		/// <summary>
		/// Presence buddy and watcher forwards identify the party by its SIP URI string, plus a
		/// name or a status or permission int where given.
		/// </summary>
		public void CygLcsCollaboOnUpdateLcsPresence(string buddyName, string buddySipUri, int buddyStatus)
		{
			m_EventIF.CygLcsCollaboDoOnUpdateLcsPresence(buddyName, buddySipUri, buddyStatus);
		}
		public void CygLcsCollaboOnDeleteLcsPresenceBuddy(string buddySipUri)
		{
			m_EventIF.CygLcsCollaboDoOnDeleteLcsPresenceBuddy(buddySipUri);
		}
		public void CygLcsCollaboOnLcsPresenceWatcherOffer(string watcherName, string watcherSipUri)
		{
			m_EventIF.CygLcsCollaboDoOnLcsPresenceWatcherOffer(watcherName, watcherSipUri);
		}
		public void CygLcsCollaboOnUpdateLcsPresenceWatcher(string watcherSipUri, int permission)
		{
			m_EventIF.CygLcsCollaboDoOnUpdateLcsPresenceWatcher(watcherSipUri, permission);
		}
		public void CygLcsCollaboOnDeleteLcsPresenceWatcher(string watcherSipUri)
		{
			m_EventIF.CygLcsCollaboDoOnDeleteLcsPresenceWatcher(watcherSipUri);
		}
		/// <summary>
		/// Session forwards start with sessionId, then status and type ints, so EventSource can
		/// relate updates to one session.
		/// </summary>
		public void CygLcsCollaboOnUpdateSessionConnectStatusChange(int sessionId, int sessionStatus, int sessionType)
		{
			m_EventIF.CygLcsCollaboDoOnUpdateSessionConnectStatusChange(sessionId, sessionStatus, sessionType);
		}
		/// <summary>
		/// Adds the member name and info strings after the session values.
		/// </summary>
		public void CygLcsCollaboOnInviteForAppShareOrWhiteBoard(int sessionId, int sessionStatus, int sessionType, string memberName, string memberInfo)
		{
			m_EventIF.CygLcsCollaboDoOnInviteForAppShareOrWhiteBoard(sessionId, sessionStatus, sessionType, memberName, memberInfo);
		}
		/// <summary>
		/// Forwards the error kind and info ints in that order.
		/// </summary>
		public void CygLcsCollaboOnErrorInfo(int errKind, int errInfo)
		{
			m_EventIF.CygLcsCollaboDoOnErrorInfo(errKind, errInfo);
		}
		/// <summary>
		/// Carries the session id, member details and message text, all unchanged.
		/// </summary>
		public void CygLcsCollaboOnReceiveMessage(int sessionId, string memberName, string memberInfo, string message)
		{
			m_EventIF.CygLcsCollaboDoOnReceiveMessage(sessionId, memberName, memberInfo, message);
		}
		/// <summary>
		/// Ends with the member status int after the member strings.
		/// </summary>
		public void CygLcsCollaboOnUpdateMember(int sessionId, string memberName, string memberInfo, int myMemberStatus)
		{
			m_EventIF.CygLcsCollaboDoOnUpdateMember(sessionId, memberName, memberInfo, myMemberStatus);
		}
		/// <summary>
		/// LcsCollabo license activate and deactivate results each carry a single result int.
		/// </summary>
		public void CygLcsCollaboOnLicenseActivateEvent(int result)
		{
			m_EventIF.CygLcsCollaboDoOnLicenseActivateEvent(result);
		}
		public void CygLcsCollaboOnLicenseDeActivateEvent(int result)
		{
			m_EventIF.CygLcsCollaboDoOnLicenseDeActivateEvent(result);
		}

		/// <summary>
		/// In the CygPresence group the caller's name already contains DoOn, so each method
		/// forwards to an EventSource method of exactly the same name. All six presence fields here
		/// are strings.
		/// </summary>
		public void CygPresenceDoOnPresenceInformationEvent(string nickName, string extensionNumber, string terminalType, string mainStatus, string subStatus, string comment)
		{
			m_EventIF.CygPresenceDoOnPresenceInformationEvent(nickName, extensionNumber, terminalType, mainStatus, subStatus, comment);
		}
		/// <summary>
		/// The sub-status list is an untyped object passed through as is.
		/// </summary>
		public void CygPresenceDoOnSubstatusInformationEvent(object subStatusList)
		{
			m_EventIF.CygPresenceDoOnSubstatusInformationEvent(subStatusList);
		}
		/// <summary>
		/// Both presence response forwards lead with result and cause ints; this one then names the
		/// party, while the next carries an execId.
		/// </summary>
		public void CygPresenceDoOnPresenceUpDateResponceEvent(int result, int cause, string nickName, string extensionNumber)
		{
			m_EventIF.CygPresenceDoOnPresenceUpDateResponceEvent(result, cause, nickName, extensionNumber);
		}
		/// <summary>
		/// Follows the response shape above, ending with the execId int.
		/// </summary>
		public void CygPresenceDoOnPresenceResponceEvent(int result, int cause, int execId)
		{
			m_EventIF.CygPresenceDoOnPresenceResponceEvent(result, cause, execId);
		}

		/// <summary>
		/// Starts the CygDataConference family with license activate and deactivate results, each a
		/// single result int.
		/// </summary>
		public void CygDataConferenceOnLicenseActivate(int result)
		{
			m_EventIF.CygDataConferenceDoOnLicenseActivate(result);
		}
		public void CygDataConferenceOnLicenseDeActivate(int result)
		{
			m_EventIF.CygDataConferenceDoOnLicenseDeActivate(result);
		}
		/// <summary>
		/// Forwards the start code as given.
		/// </summary>
		public void CygDataConferenceOnStart(int startCode)
		{
			m_EventIF.CygDataConferenceDoOnStart(startCode);
		}

		/// <summary>
		/// Invite and invite-cancel share the same gId, master extension and master address
		/// strings, so only the method chosen separates them.
		/// </summary>
		public void CygDataConferenceOnInvite(string gId, string masterExtension, string masterIpAddress)
		{
			m_EventIF.CygDataConferenceDoOnInvite(gId, masterExtension, masterIpAddress);
		}
		public void CygDataConferenceOnInviteCancel(string gId, string masterExtension, string masterIpAddress)
		{
			m_EventIF.CygDataConferenceDoOnInviteCancel(gId, masterExtension, masterIpAddress);
		}
		/// <summary>
		/// The answer code comes before the extension and address strings.
		/// </summary>
		public void CygDataConferenceOnReply(int answerCode, string answerExtension, string answerIpAddress)
		{
			m_EventIF.CygDataConferenceDoOnReply(answerCode, answerExtension, answerIpAddress);
		}
		/// <summary>
		/// Forwards the reply code as given.
		/// </summary>
		public void CygDataConferenceOnReplyToInvite(int replyCode)
		{
			m_EventIF.CygDataConferenceDoOnReplyToInvite(replyCode);
		}
		/// <summary>
		/// Add-member and end take no arguments.
		/// </summary>
		public void CygDataConferenceOnAddMember()
		{
			m_EventIF.CygDataConferenceDoOnAddMember();
		}
		public void CygDataConferenceOnEnd()
		{
			m_EventIF.CygDataConferenceDoOnEnd();
		}
		/// <summary>
		/// Forwards the extension and address of the member who left.
		/// </summary>
		public void CygDataConferenceOnLeave(string leaveExtension, string leaveIpAddress)
		{
			m_EventIF.CygDataConferenceDoOnLeave(leaveExtension, leaveIpAddress);
		}
		/// <summary>
		/// Five Object values describe the members, apparently as parallel collections. Their
		/// lengths are not compared here.
		/// </summary>
		public void CygDataConferenceOnMemberList(Object memberUserName, Object memberIpAddress, Object memberExtension, Object memberParticipate, Object memberIsMaster)
		{
			m_EventIF.CygDataConferenceDoOnMemberList(memberUserName, memberIpAddress, memberExtension, memberParticipate, memberIsMaster);
		}
		/// <summary>
		/// Takes no arguments.
		/// </summary>
		public void CygDataConferenceOnEndRequest()
		{
			m_EventIF.CygDataConferenceDoOnEndRequest();
		}
		/// <summary>
		/// The error code is forwarded first, then the gId and address strings.
		/// </summary>
		public void CygDataConferenceOnErrorInfo(int errorCode, string gId, string ipAddress)
		{
			m_EventIF.CygDataConferenceDoOnErrorInfo(errorCode, gId, ipAddress);
		}
	}
	}
