namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallInfoStateConnectedIdEventHandler(ref string callID);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallInfoStateOriginEventHandler(ref string origin);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallInfoStateReasonEventHandler(ref string reason);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallInfoStateTrunkEventHandler(ref string trunk);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnLogoutEventHandler();
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnDialResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnHoldResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnAnswerResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnPrepareAddToConferenceResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnSetupConferenceResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnForwardResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnParkResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnUnparkResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnPickupResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnDropResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnUnholdResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnSetupTransferResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCompleteTransferResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnBlindTransferResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnRedirectResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnSwapHoldResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnAddToConferenceResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnSecureCallResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCompleteCallResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnUnompleteCallResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnBreakInResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallInfoStateRedirectionIdEventHandler(ref string redirectionID);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnPhoneStatusKeyIconEventHandler(int keyID, int currentIcon);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnPhoneStatusKeyDisplayEventHandler(int keyID, ref string text);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnDisplayPageDesilessEventHandler(int ID, ref string statusbar1, ref string statusbar2);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnForwardInfoEventHandler(int nForwardStatus);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnIncomingCallEventHandler(ref string UCID, ref string callerID, ref string trunk);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnLoginCompleteBySoftPhoneEventHandler();
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnPhoneShowTalkTimeEventHandler(int hour, int minute, int second);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnLoginCompleteByCtiEventHandler();
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnPhoneDateTimeEventHandler(int year, int month, int day, int hour, int minute);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnPhoneShowDisplayEventHandler(ref string text);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnPhoneClearDisplayEventHandler();
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnPhoneStatusLampEventHandler(int lampStatus);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnPhoneStatusKeyLampEventHandler(int lampStatus);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnLoginOverrideEventHandler();
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnTimeFormatEventHandler(int timeFormat);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnLoginErrorBySoftphoneEventHandler();
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnMakeCallResultEventHandler(ref string result, ref string message);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnLoginErrorByCtiEventHandler();
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallStateIdleEventHandler(ref string UCID);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallStateDialToneEventHandler(ref string UCID);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallStateDialingEventHandler(ref string UCID);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallStateRingBackEventHandler(ref string UCID);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallStateBusyEventHandler(ref string UCID);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallStateConnectedEventHandler(ref string UCID);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallStateProceedingEventHandler(ref string UCID);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallStateOnHoldEventHandler(ref string UCID);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallStateOnHoldPendingTransferEventHandler(ref string UCID);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallStateUnknownEventHandler(ref string UCID);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallStateOfferingEventHandler(ref string UCID);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallStateConferencedEventHandler(ref string UCID);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallStateOnHoldPendConfEventHandler(ref string UCID);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallStateDisconnectedEventHandler(ref string UCID);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallStateSpecialInfoEventHandler(ref string UCID);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallInfoStateBearerModeEventHandler(ref string bearerMode);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallInfoStateCallerIdEventHandler(ref string callerID);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallInfoStateCalledIdEventHandler(ref string calledID);
}

namespace BraraRix {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("tlbimp", "8.0.50727.42")]public delegate void _ITellaViaBasicEvents_OnCallInfoStateRedirectingIdEventHandler(ref string redirectingID);
}
