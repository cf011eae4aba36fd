/*
 * Receives the calls of the _ITellaViaBasicEvents interface and hands each one to a handler that
 * other code has stored in this object. Each interface method has its own public delegate field.
 * The matching method checks that field and, if it is set, calls it with the same arguments in the
 * same order. If the field is null, the method returns and the call is dropped without error. The
 * constructor starts with every field null and m_dwCookie at 0, so a new instance ignores every
 * call until some delegate field is assigned.
 */
namespace BraraRix {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// FHidden marks the type as hidden in a type library, so tools that browse it leave it out of
    /// their lists. ClassInterfaceType.None stops a class interface from being generated, so COM
    /// callers reach this object only through the interfaces it implements, here
    /// _ITellaViaBasicEvents. Being sealed, the class cannot be subclassed to change how calls are
    /// forwarded.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _ITellaViaBasicEvents_SinkHelper : _ITellaViaBasicEvents {
        /// <summary>
        /// One public delegate field per interface method. Owning code sets or clears it directly.
        /// A null field means the matching method drops its call. Because these are plain fields
        /// and not events, assigning with = replaces any handler already stored, while += adds
        /// another one to the same delegate.
        /// </summary>
        public _ITellaViaBasicEvents_OnCallInfoStateConnectedIdEventHandler m_OnCallInfoStateConnectedIdDelegate;
        
        /// <summary>
        /// Each field here is read only by the method of the same name below. The delegate type
        /// fixes the parameter list, so it must stay in line with that method's signature.
        /// </summary>
        public _ITellaViaBasicEvents_OnCallInfoStateOriginEventHandler m_OnCallInfoStateOriginDelegate;
        
        public _ITellaViaBasicEvents_OnCallInfoStateReasonEventHandler m_OnCallInfoStateReasonDelegate;
        
        /// <summary>
        /// Like the other OnCallInfoState fields, this one receives two int arguments.
        /// </summary>
        public _ITellaViaBasicEvents_OnCallInfoStateTrunkEventHandler m_OnCallInfoStateTrunkDelegate;
        
        /// <summary>
        /// The handler for OnLogout takes a single int.
        /// </summary>
        public _ITellaViaBasicEvents_OnLogoutEventHandler m_OnLogoutDelegate;
        
        /// <summary>
        /// The result fields from here to m_OnPickupResultDelegate take three ints. The exception
        /// is m_OnForwardResultDelegate, which mixes ints and objects.
        /// </summary>
        public _ITellaViaBasicEvents_OnDialResultEventHandler m_OnDialResultDelegate;
        
        public _ITellaViaBasicEvents_OnHoldResultEventHandler m_OnHoldResultDelegate;
        
        public _ITellaViaBasicEvents_OnAnswerResultEventHandler m_OnAnswerResultDelegate;
        
        public _ITellaViaBasicEvents_OnPrepareAddToConferenceResultEventHandler m_OnPrepareAddToConferenceResultDelegate;
        
        public _ITellaViaBasicEvents_OnSetupConferenceResultEventHandler m_OnSetupConferenceResultDelegate;
        
        public _ITellaViaBasicEvents_OnForwardResultEventHandler m_OnForwardResultDelegate;
        
        public _ITellaViaBasicEvents_OnParkResultEventHandler m_OnParkResultDelegate;
        
        public _ITellaViaBasicEvents_OnUnparkResultEventHandler m_OnUnparkResultDelegate;
        
        public _ITellaViaBasicEvents_OnPickupResultEventHandler m_OnPickupResultDelegate;
        
        /// <summary>
        /// From m_OnDropResultDelegate through m_OnBreakInResultDelegate, each result handler takes
        /// two ints, one fewer than the dial, hold and answer results above.
        /// </summary>
        public _ITellaViaBasicEvents_OnDropResultEventHandler m_OnDropResultDelegate;
        
        public _ITellaViaBasicEvents_OnUnholdResultEventHandler m_OnUnholdResultDelegate;
        
        public _ITellaViaBasicEvents_OnSetupTransferResultEventHandler m_OnSetupTransferResultDelegate;
        
        public _ITellaViaBasicEvents_OnCompleteTransferResultEventHandler m_OnCompleteTransferResultDelegate;
        
        public _ITellaViaBasicEvents_OnBlindTransferResultEventHandler m_OnBlindTransferResultDelegate;
        
        public _ITellaViaBasicEvents_OnRedirectResultEventHandler m_OnRedirectResultDelegate;
        
        public _ITellaViaBasicEvents_OnSwapHoldResultEventHandler m_OnSwapHoldResultDelegate;
        
        public _ITellaViaBasicEvents_OnAddToConferenceResultEventHandler m_OnAddToConferenceResultDelegate;
        
        public _ITellaViaBasicEvents_OnSecureCallResultEventHandler m_OnSecureCallResultDelegate;
        
        public _ITellaViaBasicEvents_OnCompleteCallResultEventHandler m_OnCompleteCallResultDelegate;
        
        /// <summary>
        /// The name is spelled as it is in the interface and the delegate type. Renaming it here
        /// alone would no longer match the method that reads it.
        /// </summary>
        public _ITellaViaBasicEvents_OnUnompleteCallResultEventHandler m_OnUnompleteCallResultDelegate;
        
        public _ITellaViaBasicEvents_OnBreakInResultEventHandler m_OnBreakInResultDelegate;
        
        public _ITellaViaBasicEvents_OnCallInfoStateRedirectionIdEventHandler m_OnCallInfoStateRedirectionIdDelegate;
        
        public _ITellaViaBasicEvents_OnPhoneStatusKeyIconEventHandler m_OnPhoneStatusKeyIconDelegate;
        
        public _ITellaViaBasicEvents_OnPhoneStatusKeyDisplayEventHandler m_OnPhoneStatusKeyDisplayDelegate;
        
        public _ITellaViaBasicEvents_OnDisplayPageDesilessEventHandler m_OnDisplayPageDesilessDelegate;
        
        public _ITellaViaBasicEvents_OnForwardInfoEventHandler m_OnForwardInfoDelegate;
        
        public _ITellaViaBasicEvents_OnIncomingCallEventHandler m_OnIncomingCallDelegate;
        
        public _ITellaViaBasicEvents_OnLoginCompleteBySoftPhoneEventHandler m_OnLoginCompleteBySoftPhoneDelegate;
        
        public _ITellaViaBasicEvents_OnPhoneShowTalkTimeEventHandler m_OnPhoneShowTalkTimeDelegate;
        
        public _ITellaViaBasicEvents_OnLoginCompleteByCtiEventHandler m_OnLoginCompleteByCtiDelegate;
        
        public _ITellaViaBasicEvents_OnPhoneDateTimeEventHandler m_OnPhoneDateTimeDelegate;
        
        /// <summary>
        /// m_OnPhoneShowDisplayDelegate takes two strings followed by four ints.
        /// m_OnPhoneClearDisplayDelegate takes no arguments at all.
        /// </summary>
        public _ITellaViaBasicEvents_OnPhoneShowDisplayEventHandler m_OnPhoneShowDisplayDelegate;
        
        public _ITellaViaBasicEvents_OnPhoneClearDisplayEventHandler m_OnPhoneClearDisplayDelegate;
        
        public _ITellaViaBasicEvents_OnPhoneStatusLampEventHandler m_OnPhoneStatusLampDelegate;
        
        /// <summary>
        /// m_OnPhoneStatusKeyLampDelegate is the only handler whose parameters are all object, four
        /// of them.
        /// </summary>
        public _ITellaViaBasicEvents_OnPhoneStatusKeyLampEventHandler m_OnPhoneStatusKeyLampDelegate;
        
        public _ITellaViaBasicEvents_OnLoginOverrideEventHandler m_OnLoginOverrideDelegate;
        
        public _ITellaViaBasicEvents_OnTimeFormatEventHandler m_OnTimeFormatDelegate;
        
        public _ITellaViaBasicEvents_OnLoginErrorBySoftphoneEventHandler m_OnLoginErrorBySoftphoneDelegate;
        
        public _ITellaViaBasicEvents_OnMakeCallResultEventHandler m_OnMakeCallResultDelegate;
        
        public _ITellaViaBasicEvents_OnLoginErrorByCtiEventHandler m_OnLoginErrorByCtiDelegate;
        
        /// <summary>
        /// The OnCallState fields each take two ints, except m_OnCallStateOfferingDelegate, which
        /// takes three.
        /// </summary>
        public _ITellaViaBasicEvents_OnCallStateIdleEventHandler m_OnCallStateIdleDelegate;
        
        public _ITellaViaBasicEvents_OnCallStateDialToneEventHandler m_OnCallStateDialToneDelegate;
        
        public _ITellaViaBasicEvents_OnCallStateDialingEventHandler m_OnCallStateDialingDelegate;
        
        public _ITellaViaBasicEvents_OnCallStateRingBackEventHandler m_OnCallStateRingBackDelegate;
        
        public _ITellaViaBasicEvents_OnCallStateBusyEventHandler m_OnCallStateBusyDelegate;
        
        public _ITellaViaBasicEvents_OnCallStateConnectedEventHandler m_OnCallStateConnectedDelegate;
        
        public _ITellaViaBasicEvents_OnCallStateProceedingEventHandler m_OnCallStateProceedingDelegate;
        
        public _ITellaViaBasicEvents_OnCallStateOnHoldEventHandler m_OnCallStateOnHoldDelegate;
        
        public _ITellaViaBasicEvents_OnCallStateOnHoldPendingTransferEventHandler m_OnCallStateOnHoldPendingTransferDelegate;
        
        public _ITellaViaBasicEvents_OnCallStateUnknownEventHandler m_OnCallStateUnknownDelegate;
        
        public _ITellaViaBasicEvents_OnCallStateOfferingEventHandler m_OnCallStateOfferingDelegate;
        
        public _ITellaViaBasicEvents_OnCallStateConferencedEventHandler m_OnCallStateConferencedDelegate;
        
        public _ITellaViaBasicEvents_OnCallStateOnHoldPendConfEventHandler m_OnCallStateOnHoldPendConfDelegate;
        
        public _ITellaViaBasicEvents_OnCallStateDisconnectedEventHandler m_OnCallStateDisconnectedDelegate;
        
        public _ITellaViaBasicEvents_OnCallStateSpecialInfoEventHandler m_OnCallStateSpecialInfoDelegate;
        
        public _ITellaViaBasicEvents_OnCallInfoStateBearerModeEventHandler m_OnCallInfoStateBearerModeDelegate;
        
        public _ITellaViaBasicEvents_OnCallInfoStateCallerIdEventHandler m_OnCallInfoStateCallerIdDelegate;
        
        public _ITellaViaBasicEvents_OnCallInfoStateCalledIdEventHandler m_OnCallInfoStateCalledIdDelegate;
        
        public _ITellaViaBasicEvents_OnCallInfoStateRedirectingIdEventHandler m_OnCallInfoStateRedirectingIdDelegate;
        
        /// <summary>
        /// The constructor sets this to 0. No method in this class reads or changes it afterwards,
        /// so any other value comes from code outside the class.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Every forwarding method works the same way. If the field is null, the call does nothing.
        /// If it is set, the handler runs with the arguments unchanged. For example, with a handler
        /// h stored, OnCallInfoStateConnectedId(5, 7) runs h(5, 7). With no handler stored, the
        /// same call just returns.
        /// </summary>
        public void OnCallInfoStateConnectedId(int a, int b) {
            if ((this.m_OnCallInfoStateConnectedIdDelegate != null)) {
                // If several handlers were combined into this delegate, they run in the order they
                // were added. An exception from one of them is not caught here, so the later
                // handlers do not run and the exception goes back to whoever called this method.
                this.m_OnCallInfoStateConnectedIdDelegate(a, b);
                // Leaves after the handler runs. Nothing follows the if statement, so the method
                // ends the same way when the field is null.
                return;
            }
        }
        
        public void OnCallInfoStateOrigin(int a, int b) {
            if ((this.m_OnCallInfoStateOriginDelegate != null)) {
                this.m_OnCallInfoStateOriginDelegate(a, b);
                return;
            }
        }
        
        public void OnCallInfoStateReason(int a, int b) {
            if ((this.m_OnCallInfoStateReasonDelegate != null)) {
                this.m_OnCallInfoStateReasonDelegate(a, b);
                return;
            }
        }
        
        public void OnCallInfoStateTrunk(int a, int b) {
            if ((this.m_OnCallInfoStateTrunkDelegate != null)) {
                this.m_OnCallInfoStateTrunkDelegate(a, b);
                return;
            }
        }
        
        /// <summary>
        /// Single-argument forward. The int reaches m_OnLogoutDelegate as received, with no range
        /// check.
        /// </summary>
        public void OnLogout(int a) {
            if ((this.m_OnLogoutDelegate != null)) {
                this.m_OnLogoutDelegate(a);
                return;
            }
        }
        
        /// <summary>
        /// The three-int result methods, from OnDialResult to OnPickupResult, pass a, b and c
        /// through in their given order. Swapping parameters here would silently reorder what every
        /// handler receives.
        /// </summary>
        public void OnDialResult(int a, int b, int c) {
            if ((this.m_OnDialResultDelegate != null)) {
                this.m_OnDialResultDelegate(a, b, c);
                return;
            }
        }
        
        public void OnHoldResult(int a, int b, int c) {
            if ((this.m_OnHoldResultDelegate != null)) {
                this.m_OnHoldResultDelegate(a, b, c);
                return;
            }
        }
        
        public void OnAnswerResult(int a, int b, int c) {
            if ((this.m_OnAnswerResultDelegate != null)) {
                this.m_OnAnswerResultDelegate(a, b, c);
                return;
            }
        }
        
        public void OnPrepareAddToConferenceResult(int a, int b, int c) {
            if ((this.m_OnPrepareAddToConferenceResultDelegate != null)) {
                this.m_OnPrepareAddToConferenceResultDelegate(a, b, c);
                return;
            }
        }
        
        public void OnSetupConferenceResult(int a, int b, int c) {
            if ((this.m_OnSetupConferenceResultDelegate != null)) {
                this.m_OnSetupConferenceResultDelegate(a, b, c);
                return;
            }
        }
        
        /// <summary>
        /// The object arguments c, d and e pass through as they arrive, with no cast, conversion or
        /// null check. Any handler must test their runtime types itself and must cope with null.
        /// </summary>
        public void OnForwardResult(int a, int b, object c, object d, object e, int f) {
            if ((this.m_OnForwardResultDelegate != null)) {
                this.m_OnForwardResultDelegate(a, b, c, d, e, f);
                return;
            }
        }
        
        public void OnParkResult(int a, int b, int c) {
            if ((this.m_OnParkResultDelegate != null)) {
                this.m_OnParkResultDelegate(a, b, c);
                return;
            }
        }
        
        public void OnUnparkResult(int a, int b, int c) {
            if ((this.m_OnUnparkResultDelegate != null)) {
                this.m_OnUnparkResultDelegate(a, b, c);
                return;
            }
        }
        
        public void OnPickupResult(int a, int b, int c) {
            if ((this.m_OnPickupResultDelegate != null)) {
                this.m_OnPickupResultDelegate(a, b, c);
                return;
            }
        }
        
        /// <summary>
        /// The two-int result methods, from here to OnBreakInResult, all forward a and b without
        /// change.
        /// </summary>
        public void OnDropResult(int a, int b) {
            if ((this.m_OnDropResultDelegate != null)) {
                this.m_OnDropResultDelegate(a, b);
                return;
            }
        }
        
        public void OnUnholdResult(int a, int b) {
            if ((this.m_OnUnholdResultDelegate != null)) {
                this.m_OnUnholdResultDelegate(a, b);
                return;
            }
        }
        
        public void OnSetupTransferResult(int a, int b) {
            if ((this.m_OnSetupTransferResultDelegate != null)) {
                this.m_OnSetupTransferResultDelegate(a, b);
                return;
            }
        }
        
        public void OnCompleteTransferResult(int a, int b) {
            if ((this.m_OnCompleteTransferResultDelegate != null)) {
                this.m_OnCompleteTransferResultDelegate(a, b);
                return;
            }
        }
        
        public void OnBlindTransferResult(int a, int b) {
            if ((this.m_OnBlindTransferResultDelegate != null)) {
                this.m_OnBlindTransferResultDelegate(a, b);
                return;
            }
        }
        
        public void OnRedirectResult(int a, int b) {
            if ((this.m_OnRedirectResultDelegate != null)) {
                this.m_OnRedirectResultDelegate(a, b);
                return;
            }
        }
        
        public void OnSwapHoldResult(int a, int b) {
            if ((this.m_OnSwapHoldResultDelegate != null)) {
                this.m_OnSwapHoldResultDelegate(a, b);
                return;
            }
        }
        
        public void OnAddToConferenceResult(int a, int b) {
            if ((this.m_OnAddToConferenceResultDelegate != null)) {
                this.m_OnAddToConferenceResultDelegate(a, b);
                return;
            }
        }
        
        public void OnSecureCallResult(int a, int b) {
            if ((this.m_OnSecureCallResultDelegate != null)) {
                this.m_OnSecureCallResultDelegate(a, b);
                return;
            }
        }
        
        public void OnCompleteCallResult(int a, int b) {
            if ((this.m_OnCompleteCallResultDelegate != null)) {
                this.m_OnCompleteCallResultDelegate(a, b);
                return;
            }
        }
        
        /// <summary>
        /// Kept under the same spelling as the interface member. A different name would leave the
        /// interface method unimplemented, and the class would not compile.
        /// </summary>
        public void OnUnompleteCallResult(int a, int b) {
            if ((this.m_OnUnompleteCallResultDelegate != null)) {
                this.m_OnUnompleteCallResultDelegate(a, b);
                return;
            }
        }
        
        public void OnBreakInResult(int a, int b) {
            if ((this.m_OnBreakInResultDelegate != null)) {
                this.m_OnBreakInResultDelegate(a, b);
                return;
            }
        }
        
        /// <summary>
        /// Forwards to m_OnCallInfoStateRedirectionIdDelegate, which is a separate field from
        /// m_OnCallInfoStateRedirectingIdDelegate further down. A handler stored in one is never
        /// called for the other.
        /// </summary>
        public void OnCallInfoStateRedirectionId(int a, int b) {
            if ((this.m_OnCallInfoStateRedirectionIdDelegate != null)) {
                this.m_OnCallInfoStateRedirectionIdDelegate(a, b);
                return;
            }
        }
        
        /// <summary>
        /// All six ints are passed in declaration order. The handler sees a first and f last.
        /// </summary>
        public void OnPhoneStatusKeyIcon(
                    int a, 
                    int b, 
                    int c, 
                    int d, 
                    int e, 
                    int f) {
            if ((this.m_OnPhoneStatusKeyIconDelegate != null)) {
                this.m_OnPhoneStatusKeyIconDelegate(a, b, c, d, e, f);
                return;
            }
        }
        
        /// <summary>
        /// The strings c and d are handed on as the same references, so a null or empty string
        /// reaches the handler as it is.
        /// </summary>
        public void OnPhoneStatusKeyDisplay(int a, int b, string c, string d) {
            if ((this.m_OnPhoneStatusKeyDisplayDelegate != null)) {
                this.m_OnPhoneStatusKeyDisplayDelegate(a, b, c, d);
                return;
            }
        }
        
        /// <summary>
        /// One-int forward to m_OnDisplayPageDesilessDelegate, keeping the name as it stands.
        /// </summary>
        public void OnDisplayPageDesiless(int a) {
            if ((this.m_OnDisplayPageDesilessDelegate != null)) {
                this.m_OnDisplayPageDesilessDelegate(a);
                return;
            }
        }
        
        /// <summary>
        /// Carries no arguments, so the handler learns only that the call happened.
        /// </summary>
        public void OnForwardInfo() {
            if ((this.m_OnForwardInfoDelegate != null)) {
                this.m_OnForwardInfoDelegate();
                return;
            }
        }
        
        /// <summary>
        /// Three ints and then one string, forwarded in that order. The string may be null and is
        /// passed unchanged.
        /// </summary>
        public void OnIncomingCall(int a, int b, int c, string d) {
            if ((this.m_OnIncomingCallDelegate != null)) {
                this.m_OnIncomingCallDelegate(a, b, c, d);
                return;
            }
        }
        
        /// <summary>
        /// Passes the single string on as received. The twin method OnLoginCompleteByCti below does
        /// the same with a separate field, so each needs its own handler.
        /// </summary>
        public void OnLoginCompleteBySoftPhone(string a) {
            if ((this.m_OnLoginCompleteBySoftPhoneDelegate != null)) {
                this.m_OnLoginCompleteBySoftPhoneDelegate(a);
                return;
            }
        }
        
        /// <summary>
        /// Eight arguments in the order int, int, three strings, then three ints. The handler's
        /// delegate type has to list them the same way, or this call does not compile.
        /// </summary>
        public void OnPhoneShowTalkTime(
                    int a, 
                    int b, 
                    string c, 
                    string d, 
                    string e, 
                    int f, 
                    int g, 
                    int h) {
            if ((this.m_OnPhoneShowTalkTimeDelegate != null)) {
                this.m_OnPhoneShowTalkTimeDelegate(a, b, c, d, e, f, g, h);
                return;
            }
        }
        
        public void OnLoginCompleteByCti(string a) {
            if ((this.m_OnLoginCompleteByCtiDelegate != null)) {
                this.m_OnLoginCompleteByCtiDelegate(a);
                return;
            }
        }
        
        /// <summary>
        /// Forwards eight ints without checking their values. Any range limits are left to the
        /// handler.
        /// </summary>
        public void OnPhoneDateTime(int a, int b, int c, int d, int e, int f, int g, int h) {
            if ((this.m_OnPhoneDateTimeDelegate != null)) {
                this.m_OnPhoneDateTimeDelegate(a, b, c, d, e, f, g, h);
                return;
            }
        }
        
        /// <summary>
        /// The strings come first here, unlike OnPhoneShowTalkTime, where two ints come before
        /// them.
        /// </summary>
        public void OnPhoneShowDisplay(string a, string b, int c, int d, int e, int f) {
            if ((this.m_OnPhoneShowDisplayDelegate != null)) {
                this.m_OnPhoneShowDisplayDelegate(a, b, c, d, e, f);
                return;
            }
        }
        
        /// <summary>
        /// No-argument forward, like OnForwardInfo and OnLoginOverride.
        /// </summary>
        public void OnPhoneClearDisplay() {
            if ((this.m_OnPhoneClearDisplayDelegate != null)) {
                this.m_OnPhoneClearDisplayDelegate();
                return;
            }
        }
        
        public void OnPhoneStatusLamp(int a, int b) {
            if ((this.m_OnPhoneStatusLampDelegate != null)) {
                this.m_OnPhoneStatusLampDelegate(a, b);
                return;
            }
        }
        
        /// <summary>
        /// All four parameters are object and reach the handler untouched. Any unboxing or casting
        /// happens in the handler.
        /// </summary>
        public void OnPhoneStatusKeyLamp(object a, object b, object c, object d) {
            if ((this.m_OnPhoneStatusKeyLampDelegate != null)) {
                this.m_OnPhoneStatusKeyLampDelegate(a, b, c, d);
                return;
            }
        }
        
        /// <summary>
        /// The handler receives no data, only the call itself.
        /// </summary>
        public void OnLoginOverride() {
            if ((this.m_OnLoginOverrideDelegate != null)) {
                this.m_OnLoginOverrideDelegate();
                return;
            }
        }
        
        /// <summary>
        /// Single int handed to m_OnTimeFormatDelegate unchanged.
        /// </summary>
        public void OnTimeFormat(int a) {
            if ((this.m_OnTimeFormatDelegate != null)) {
                this.m_OnTimeFormatDelegate(a);
                return;
            }
        }
        
        /// <summary>
        /// The two login-error methods each take one int and use separate fields. Setting one
        /// handler does not cover the other.
        /// </summary>
        public void OnLoginErrorBySoftphone(int a) {
            if ((this.m_OnLoginErrorBySoftphoneDelegate != null)) {
                this.m_OnLoginErrorBySoftphoneDelegate(a);
                return;
            }
        }
        
        /// <summary>
        /// Three ints, the same shape as the dial and hold results above.
        /// </summary>
        public void OnMakeCallResult(int a, int b, int c) {
            if ((this.m_OnMakeCallResultDelegate != null)) {
                this.m_OnMakeCallResultDelegate(a, b, c);
                return;
            }
        }
        
        public void OnLoginErrorByCti(int a) {
            if ((this.m_OnLoginErrorByCtiDelegate != null)) {
                this.m_OnLoginErrorByCtiDelegate(a);
                return;
            }
        }
        
        /// <summary>
        /// The call-state methods, from here to OnCallStateSpecialInfo, forward two ints each.
        /// Which handler runs depends only on which interface method was called.
        /// </summary>
        public void OnCallStateIdle(int a, int b) {
            if ((this.m_OnCallStateIdleDelegate != null)) {
                this.m_OnCallStateIdleDelegate(a, b);
                return;
            }
        }
        
        public void OnCallStateDialTone(int a, int b) {
            if ((this.m_OnCallStateDialToneDelegate != null)) {
                this.m_OnCallStateDialToneDelegate(a, b);
                return;
            }
        }
        
        public void OnCallStateDialing(int a, int b) {
            if ((this.m_OnCallStateDialingDelegate != null)) {
                this.m_OnCallStateDialingDelegate(a, b);
                return;
            }
        }
        
        public void OnCallStateRingBack(int a, int b) {
            if ((this.m_OnCallStateRingBackDelegate != null)) {
                this.m_OnCallStateRingBackDelegate(a, b);
                return;
            }
        }
        
        public void OnCallStateBusy(int a, int b) {
            if ((this.m_OnCallStateBusyDelegate != null)) {
                this.m_OnCallStateBusyDelegate(a, b);
                return;
            }
        }
        
        public void OnCallStateConnected(int a, int b) {
            if ((this.m_OnCallStateConnectedDelegate != null)) {
                this.m_OnCallStateConnectedDelegate(a, b);
                return;
            }
        }
        
        public void OnCallStateProceeding(int a, int b) {
            if ((this.m_OnCallStateProceedingDelegate != null)) {
                this.m_OnCallStateProceedingDelegate(a, b);
                return;
            }
        }
        
        public void OnCallStateOnHold(int a, int b) {
            if ((this.m_OnCallStateOnHoldDelegate != null)) {
                this.m_OnCallStateOnHoldDelegate(a, b);
                return;
            }
        }
        
        public void OnCallStateOnHoldPendingTransfer(int a, int b) {
            if ((this.m_OnCallStateOnHoldPendingTransferDelegate != null)) {
                this.m_OnCallStateOnHoldPendingTransferDelegate(a, b);
                return;
            }
        }
        
        public void OnCallStateUnknown(int a, int b) {
            if ((this.m_OnCallStateUnknownDelegate != null)) {
                this.m_OnCallStateUnknownDelegate(a, b);
                return;
            }
        }
        
        /// <summary>
        /// The only call-state method that takes a third int. Its delegate type must accept three
        /// ints to match.
        /// </summary>
        public void OnCallStateOffering(int a, int b, int c) {
            if ((this.m_OnCallStateOfferingDelegate != null)) {
                this.m_OnCallStateOfferingDelegate(a, b, c);
                return;
            }
        }
        
        public void OnCallStateConferenced(int a, int b) {
            if ((this.m_OnCallStateConferencedDelegate != null)) {
                this.m_OnCallStateConferencedDelegate(a, b);
                return;
            }
        }
        
        public void OnCallStateOnHoldPendConf(int a, int b) {
            if ((this.m_OnCallStateOnHoldPendConfDelegate != null)) {
                this.m_OnCallStateOnHoldPendConfDelegate(a, b);
                return;
            }
        }
        
        public void OnCallStateDisconnected(int a, int b) {
            if ((this.m_OnCallStateDisconnectedDelegate != null)) {
                this.m_OnCallStateDisconnectedDelegate(a, b);
                return;
            }
        }
        
        public void OnCallStateSpecialInfo(int a, int b) {
            if ((this.m_OnCallStateSpecialInfoDelegate != null)) {
                this.m_OnCallStateSpecialInfoDelegate(a, b);
                return;
            }
        }
        
        /// <summary>
        /// The four OnCallInfoState methods from here to the end are two-int forwards, like the
        /// first four methods in the class.
        /// </summary>
        public void OnCallInfoStateBearerMode(int a, int b) {
            if ((this.m_OnCallInfoStateBearerModeDelegate != null)) {
                this.m_OnCallInfoStateBearerModeDelegate(a, b);
                return;
            }
        }
        
        public void OnCallInfoStateCallerId(int a, int b) {
            if ((this.m_OnCallInfoStateCallerIdDelegate != null)) {
                this.m_OnCallInfoStateCallerIdDelegate(a, b);
                return;
            }
        }
        
        public void OnCallInfoStateCalledId(int a, int b) {
            if ((this.m_OnCallInfoStateCalledIdDelegate != null)) {
                this.m_OnCallInfoStateCalledIdDelegate(a, b);
                return;
            }
        }
        
        /// <summary>
        /// Last forwarding method. Each interface member needs one of these, and leaving any out
        /// stops the class from compiling against _ITellaViaBasicEvents.
        /// </summary>
        public void OnCallInfoStateRedirectingId(int a, int b) {
            if ((this.m_OnCallInfoStateRedirectingIdDelegate != null)) {
                this.m_OnCallInfoStateRedirectingIdDelegate(a, b);
                return;
            }
        }
        
        /// <summary>
        /// Internal, so only code in the same assembly can create a helper. The new instance
        /// forwards nothing until a delegate field is assigned.
        /// </summary>
        internal _ITellaViaBasicEvents_SinkHelper() {
            // Starts the cookie at 0. This class never sets it to anything else.
            this.m_dwCookie = 0;
            // Each field is set to null, which is also its default value. So at the start every
            // forwarding method takes the do-nothing path.
            this.m_OnCallInfoStateConnectedIdDelegate = null;
            this.m_OnCallInfoStateOriginDelegate = null;
            this.m_OnCallInfoStateReasonDelegate = null;
            this.m_OnCallInfoStateTrunkDelegate = null;
            this.m_OnLogoutDelegate = null;
            this.m_OnDialResultDelegate = null;
            this.m_OnHoldResultDelegate = null;
            this.m_OnAnswerResultDelegate = null;
            this.m_OnPrepareAddToConferenceResultDelegate = null;
            this.m_OnSetupConferenceResultDelegate = null;
            this.m_OnForwardResultDelegate = null;
            this.m_OnParkResultDelegate = null;
            this.m_OnUnparkResultDelegate = null;
            this.m_OnPickupResultDelegate = null;
            this.m_OnDropResultDelegate = null;
            this.m_OnUnholdResultDelegate = null;
            this.m_OnSetupTransferResultDelegate = null;
            this.m_OnCompleteTransferResultDelegate = null;
            this.m_OnBlindTransferResultDelegate = null;
            this.m_OnRedirectResultDelegate = null;
            this.m_OnSwapHoldResultDelegate = null;
            this.m_OnAddToConferenceResultDelegate = null;
            this.m_OnSecureCallResultDelegate = null;
            this.m_OnCompleteCallResultDelegate = null;
            this.m_OnUnompleteCallResultDelegate = null;
            this.m_OnBreakInResultDelegate = null;
            this.m_OnCallInfoStateRedirectionIdDelegate = null;
            this.m_OnPhoneStatusKeyIconDelegate = null;
            this.m_OnPhoneStatusKeyDisplayDelegate = null;
            this.m_OnDisplayPageDesilessDelegate = null;
            this.m_OnForwardInfoDelegate = null;
            this.m_OnIncomingCallDelegate = null;
            this.m_OnLoginCompleteBySoftPhoneDelegate = null;
            this.m_OnPhoneShowTalkTimeDelegate = null;
            this.m_OnLoginCompleteByCtiDelegate = null;
            this.m_OnPhoneDateTimeDelegate = null;
            this.m_OnPhoneShowDisplayDelegate = null;
            this.m_OnPhoneClearDisplayDelegate = null;
            this.m_OnPhoneStatusLampDelegate = null;
            this.m_OnPhoneStatusKeyLampDelegate = null;
            this.m_OnLoginOverrideDelegate = null;
            this.m_OnTimeFormatDelegate = null;
            this.m_OnLoginErrorBySoftphoneDelegate = null;
            this.m_OnMakeCallResultDelegate = null;
            this.m_OnLoginErrorByCtiDelegate = null;
            this.m_OnCallStateIdleDelegate = null;
            this.m_OnCallStateDialToneDelegate = null;
            this.m_OnCallStateDialingDelegate = null;
            this.m_OnCallStateRingBackDelegate = null;
            this.m_OnCallStateBusyDelegate = null;
            this.m_OnCallStateConnectedDelegate = null;
            this.m_OnCallStateProceedingDelegate = null;
            this.m_OnCallStateOnHoldDelegate = null;
            this.m_OnCallStateOnHoldPendingTransferDelegate = null;
            this.m_OnCallStateUnknownDelegate = null;
            this.m_OnCallStateOfferingDelegate = null;
            this.m_OnCallStateConferencedDelegate = null;
            this.m_OnCallStateOnHoldPendConfDelegate = null;
            this.m_OnCallStateDisconnectedDelegate = null;
            this.m_OnCallStateSpecialInfoDelegate = null;
            this.m_OnCallInfoStateBearerModeDelegate = null;
            this.m_OnCallInfoStateCallerIdDelegate = null;
            this.m_OnCallInfoStateCalledIdDelegate = null;
            // Adding a new event to this class means adding a field, a forwarding method, and, to
            // keep this list complete, a null assignment here.
            this.m_OnCallInfoStateRedirectingIdDelegate = null;
        }
    }
}
