/*
 * Forwards notifications from a sender to any number of subscribers across .NET Remoting. A sender
 * holding a proxy calls a one-way method, and the server-side instance invokes the matching
 * event's multicast delegate with the same arguments, unchanged and unchecked. The event fields
 * are the only state, and they change only through += and -= on the events, so handlers must be
 * attached before the sender starts calling. Every relay method is one-way, so the sender never
 * waits and never learns whether any handler ran or failed. InitializeLifetimeService at the end
 * gives the instance a lease that never expires, so proxies to it do not go stale between calls.
 */
using System;
using BraraRix;

namespace RemoteObject
{
    /// <summary>
    /// Relay object that clients reach by reference through .NET Remoting. Each Cascade method
    /// below raises the event declared just above it with the same arguments, in the same order.
    /// Each event's delegate type comes from the BraraRix interop namespace, so a
    /// method's parameter list must match that delegate exactly. A client attaches handlers to the
    /// events, and the event source calls the Cascade methods to fan each event out to those
    /// handlers.
    /// </summary>
    public class RemoteObjectEvent : MarshalByRefObject
    {
        /// <summary>
        /// The event field stays null until a handler is attached with +=, and it returns to null
        /// when -= removes the last one. Attaching the same handler twice puts it in the invocation
        /// list twice, so it then runs twice per call.
        /// </summary>
        public event OnNotifyLongValueEventDelegate CascadeOnNotifyLongValueReceived;
        /// <summary>
        /// OneWay makes the caller return as soon as the message is sent. There is no return value
        /// or out parameter, and any exception raised here, including one thrown by a handler, is
        /// not carried back to the caller.
        /// </summary>
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeOnNotifyLongValue(int value)
        {
            // Handlers must be attached before the sender calls, because the field is invoked
            // directly. With none attached the field is null and the invocation throws on the
            // server side, where the one-way sender never sees it. Example:
            // CascadeOnNotifyLongValue(42) with handlers A then B attached runs A(42), then B(42).
            CascadeOnNotifyLongValueReceived(value);
        }
        /// <summary>
        /// OnTestAEventDelegate has the same int payload as the long-value event above but is a
        /// distinct delegate type. A lambda or method group converts to either type, but an
        /// existing delegate instance of one type cannot be added to the other event.
        /// </summary>
        public event OnTestAEventDelegate CascadeOnTestAReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeOnTestA(int value)
        {
            // If a handler throws, the handlers attached after it in the invocation list do not
            // run for this call. The exception stops here because the method is one-way.
            CascadeOnTestAReceived(value);
        }
        /// <summary>
        /// The soft-phone and CTI login events below come in matching pairs with identical
        /// signatures. The sender chooses which one to raise, so a subscriber that wants both
        /// outcomes must attach to both events.
        /// </summary>
        public event DelegateTellaViaBasicOnLoginCompleteBySoftPhone CascadeTellaViaBasicOnLoginCompleteBySoftPhoneReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnLoginCompleteBySoftPhone(string extensionNumber)
        {
            // extensionNumber is handed on exactly as received, so a null string from the sender
            // reaches every handler as null. No trimming or validation happens here.
            CascadeTellaViaBasicOnLoginCompleteBySoftPhoneReceived(extensionNumber);
        }
        public event DelegateTellaViaBasicOnLoginCompleteByCti CascadeTellaViaBasicOnLoginCompleteByCtiReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnLoginCompleteByCti(string extensionNumber)
        {
            // Example: CascadeTellaViaBasicOnLoginCompleteByCti("1001") raises only the CTI event,
            // so handlers attached only to the soft-phone login event are not called.
            CascadeTellaViaBasicOnLoginCompleteByCtiReceived(extensionNumber);
        }
        /// <summary>
        /// The delegate type spells Softphone with a lower-case p, while the event and method spell
        /// SoftPhone, so a search by one spelling will miss the other.
        /// </summary>
        public event DelegateTellaViaBasicOnLoginErrorBySoftphone CascadeTellaViaBasicOnLoginErrorBySoftPhoneReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnLoginErrorBySoftPhone(int errorCode)
        {
            // errorCode is forwarded as a raw int. This class attaches no meaning to it and keeps
            // no record of it, so a handler that needs the last error must store it itself.
            CascadeTellaViaBasicOnLoginErrorBySoftPhoneReceived(errorCode);
        }
        public event DelegateTellaViaBasicOnLoginErrorByCti CascadeTellaViaBasicOnLoginErrorByCtiReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnLoginErrorByCti(int errorCode)
        {
            CascadeTellaViaBasicOnLoginErrorByCtiReceived(errorCode);
        }
        /// <summary>
        /// This event and the other parameterless events in this class carry no payload, so a
        /// handler learns only that the sender called the method.
        /// </summary>
        public event DelegateTellaViaBasicOnLoginOverride CascadeTellaViaBasicOnLoginOverrideReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnLoginOverride()
        {
            // Two calls in quick succession raise the event twice, because nothing here merges or
            // drops repeats.
            CascadeTellaViaBasicOnLoginOverrideReceived();
        }
        /// <summary>
        /// From here through the call-information events, each method takes (keyNumber, callKind)
        /// in that order, and only the Offering method adds a third argument. Each state has its
        /// own event rather than one event with a state code, so a handler tracking a call's state
        /// has to attach to every event it cares about.
        /// </summary>
        public event DelegateTellaViaBasicOnCallStateIdle CascadeTellaViaBasicOnCallStateIdleReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallStateIdle(int keyNumber, int callKind)
        {
            // Both parameters are int, so swapping them at a call site still compiles, and the
            // values reach handlers in exactly the positions the sender used. Example:
            // CascadeTellaViaBasicOnCallStateIdle(3, 1) gives each handler keyNumber 3 and
            // callKind 1.
            CascadeTellaViaBasicOnCallStateIdleReceived(keyNumber, callKind);
        }
        public event DelegateTellaViaBasicOnCallStateDialTone CascadeTellaViaBasicOnCallStateDialToneReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallStateDialTone(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallStateDialToneReceived(keyNumber, callKind);
        }
        public event DelegateTellaViaBasicOnCallStateDialing CascadeTellaViaBasicOnCallStateDialingReceived;
        /// <summary>
        /// Because the caller does not wait, a later one-way call can be dispatched before an
        /// earlier one has finished. The class adds no locking or sequencing, so handlers for a
        /// series of call states must tolerate overlap and reordering.
        /// </summary>
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallStateDialing(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallStateDialingReceived(keyNumber, callKind);
        }
        public event DelegateTellaViaBasicOnCallStateRingBack CascadeTellaViaBasicOnCallStateRingBackReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallStateRingBack(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallStateRingBackReceived(keyNumber, callKind);
        }
        public event DelegateTellaViaBasicOnCallStateBusy CascadeTellaViaBasicOnCallStateBusyReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallStateBusy(int keyNumber, int callKind)
        {
            // Each call-state method touches only its own event field. Raising Busy does not
            // clear, reset or otherwise affect any other event or its handlers.
            CascadeTellaViaBasicOnCallStateBusyReceived(keyNumber, callKind);
        }
        public event DelegateTellaViaBasicOnCallStateConnected CascadeTellaViaBasicOnCallStateConnectedReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallStateConnected(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallStateConnectedReceived(keyNumber, callKind);
        }
        public event DelegateTellaViaBasicOnCallStateProceeding CascadeTellaViaBasicOnCallStateProceedingReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallStateProceeding(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallStateProceedingReceived(keyNumber, callKind);
        }
        public event DelegateTellaViaBasicOnCallStateOnHold CascadeTellaViaBasicOnCallStateOnHoldReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallStateOnHold(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallStateOnHoldReceived(keyNumber, callKind);
        }
        /// <summary>
        /// OnHold, OnHoldPendingTransfer and OnHoldPendConf are three separate events, so a handler
        /// attached only to OnHold is not called for the two pending variants.
        /// </summary>
        public event DelegateTellaViaBasicOnCallStateOnHoldPendingTransfer CascadeTellaViaBasicOnCallStateOnHoldPendingTransferReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallStateOnHoldPendingTransfer(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallStateOnHoldPendingTransferReceived(keyNumber, callKind);
        }
        public event DelegateTellaViaBasicOnCallStateUnknown CascadeTellaViaBasicOnCallStateUnknownReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallStateUnknown(int keyNumber, int callKind)
        {
            // The pair is passed through as received, and this class does not map it to any other
            // state event.
            CascadeTellaViaBasicOnCallStateUnknownReceived(keyNumber, callKind);
        }
        /// <summary>
        /// Offering is the only call-state event with three parameters. callFeature comes last,
        /// after keyNumber and callKind, and the delegate type must declare it in that position.
        /// </summary>
        public event DelegateTellaViaBasicOnCallStateOffering CascadeTellaViaBasicOnCallStateOfferingReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallStateOffering(int keyNumber, int callKind, int callFeature)
        {
            // Example: CascadeTellaViaBasicOnCallStateOffering(2, 0, 5) reaches each handler as
            // keyNumber 2, callKind 0 and callFeature 5.
            CascadeTellaViaBasicOnCallStateOfferingReceived(keyNumber, callKind, callFeature);
        }
        public event DelegateTellaViaBasicOnCallStateConferenced CascadeTellaViaBasicOnCallStateConferencedReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallStateConferenced(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallStateConferencedReceived(keyNumber, callKind);
        }
        public event DelegateTellaViaBasicOnCallStateOnHoldPendConf CascadeTellaViaBasicOnCallStateOnHoldPendConfReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallStateOnHoldPendConf(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallStateOnHoldPendConfReceived(keyNumber, callKind);
        }
        public event DelegateTellaViaBasicOnCallStateDisconnected CascadeTellaViaBasicOnCallStateDisconnectedReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallStateDisconnected(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallStateDisconnectedReceived(keyNumber, callKind);
        }
        public event DelegateTellaViaBasicOnCallStateSpecialInfo CascadeTellaViaBasicOnCallStateSpecialInfoReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallStateSpecialInfo(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallStateSpecialInfoReceived(keyNumber, callKind);
        }
        /// <summary>
        /// The call-information events below reuse the (keyNumber, callKind) shape of the
        /// call-state events. Each one carries only these two ints; which event is raised is the
        /// only other information a handler gets.
        /// </summary>
        public event DelegateTellaViaBasicOnCallInfoStateBearerMode CascadeTellaViaBasicOnCallInfoStateBearerModeReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallInfoStateBearerMode(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallInfoStateBearerModeReceived(keyNumber, callKind);
        }
        public event DelegateTellaViaBasicOnCallInfoStateCallerId CascadeTellaViaBasicOnCallInfoStateCallerIdReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallInfoStateCallerId(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallInfoStateCallerIdReceived(keyNumber, callKind);
        }
        public event DelegateTellaViaBasicOnCallInfoStateCalledId CascadeTellaViaBasicOnCallInfoStateCalledIdReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallInfoStateCalledId(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallInfoStateCalledIdReceived(keyNumber, callKind);
        }
        /// <summary>
        /// RedirectingId here and RedirectionId further down are separate events with separate
        /// delegate types, and raising one does not raise the other.
        /// </summary>
        public event DelegateTellaViaBasicOnCallInfoStateRedirectingId CascadeTellaViaBasicOnCallInfoStateRedirectingIdReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallInfoStateRedirectingId(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallInfoStateRedirectingIdReceived(keyNumber, callKind);
        }
        public event DelegateTellaViaBasicOnCallInfoStateConnectedId CascadeTellaViaBasicOnCallInfoStateConnectedIdReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallInfoStateConnectedId(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallInfoStateConnectedIdReceived(keyNumber, callKind);
        }
        public event DelegateTellaViaBasicOnCallInfoStateOrigin CascadeTellaViaBasicOnCallInfoStateOriginReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallInfoStateOrigin(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallInfoStateOriginReceived(keyNumber, callKind);
        }
        public event DelegateTellaViaBasicOnCallInfoStateReason CascadeTellaViaBasicOnCallInfoStateReasonReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallInfoStateReason(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallInfoStateReasonReceived(keyNumber, callKind);
        }
        public event DelegateTellaViaBasicOnCallInfoStateTrunk CascadeTellaViaBasicOnCallInfoStateTrunkReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallInfoStateTrunk(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallInfoStateTrunkReceived(keyNumber, callKind);
        }
        /// <summary>
        /// The display event passes two strings followed by four ints in a fixed order. Any change
        /// to this parameter list must be matched in the delegate type, or the invocation no longer
        /// compiles.
        /// </summary>
        public event DelegateTellaViaBasicOnPhoneShowDisplay CascadeTellaViaBasicOnPhoneShowDisplayReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnPhoneShowDisplay(string dispChar, string detailStatus, int timeDisp, int doubleTargetArea, int cursorFlashLine, int cursorFlashFigure)
        {
            // A null dispChar or detailStatus reaches handlers as null, and the four ints are
            // passed with no range check.
            CascadeTellaViaBasicOnPhoneShowDisplayReceived(dispChar, detailStatus, timeDisp, doubleTargetArea, cursorFlashLine, cursorFlashFigure);
        }
        public event DelegateTellaViaBasicOnPhoneClearDisplay CascadeTellaViaBasicOnPhoneClearDisplayReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnPhoneClearDisplay()
        {
            CascadeTellaViaBasicOnPhoneClearDisplayReceived();
        }
        /// <summary>
        /// All four parameters are object, unlike the int-typed key-icon event further down. The
        /// sender may pass any value, and a handler must cast or unbox each one to the runtime type
        /// actually sent.
        /// </summary>
        public event DelegateTellaViaBasicOnPhoneStatusKeyLamp CascadeTellaViaBasicOnPhoneStatusKeyLampReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnPhoneStatusKeyLamp(object keyKind, object keyNumber, object keyLampStatus, object keyLampColor)
        {
            // Values that cross a Remoting boundary as object must be serializable or
            // MarshalByRefObject instances. A value that is neither fails during marshalling,
            // before this line runs.
            CascadeTellaViaBasicOnPhoneStatusKeyLampReceived(keyKind, keyNumber, keyLampStatus, keyLampColor);
        }
        /// <summary>
        /// lampStatus and lampColor are plain ints here, whereas the per-key lamp event above takes
        /// objects. The two events are unrelated in this class.
        /// </summary>
        public event DelegateTellaViaBasicOnPhoneStatusLamp CascadeTellaViaBasicOnPhoneStatusLampReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnPhoneStatusLamp(int lampStatus, int lampColor)
        {
            CascadeTellaViaBasicOnPhoneStatusLampReceived(lampStatus, lampColor);
        }
        /// <summary>
        /// hour, min and sec arrive as strings between int parameters. A handler that needs numbers
        /// must parse them and decide what to do when parsing fails, since nothing here checks
        /// their format.
        /// </summary>
        public event DelegateTellaViaBasicOnPhoneShowTalkTime CascadeTellaViaBasicOnPhoneShowTalkTimeReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnPhoneShowTalkTime(int dispMode, int dispTime, string hour, string min, string sec, int countSet, int row, int column)
        {
            // hour, min and sec share the string type, and row and column share int, so swapping
            // any two of them in the delegate or in this call still compiles.
            CascadeTellaViaBasicOnPhoneShowTalkTimeReceived(dispMode, dispTime, hour, min, sec, countSet, row, column);
        }
        /// <summary>
        /// Every part here is an int, and timeKind comes first, ahead of year.
        /// </summary>
        public event DelegateTellaViaBasicOnPhoneDateTime CascadeTellaViaBasicOnPhoneDateTimeReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnPhoneDateTime(int timeKind, int year, int month, int day, int hour, int min, int sec, int week)
        {
            // No range checks are made, so a month of 0 or 13 from the sender is handed on as is.
            // Any validation belongs to the handlers.
            CascadeTellaViaBasicOnPhoneDateTimeReceived(timeKind, year, month, day, hour, min, sec, week);
        }
        public event DelegateTellaViaBasicOnTimeFormat CascadeTellaViaBasicOnTimeFormatReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnTimeFormat(int dispLine)
        {
            CascadeTellaViaBasicOnTimeFormatReceived(dispLine);
        }
        /// <summary>
        /// A handler attached after the sender has already called a method never sees that call,
        /// because nothing is queued or replayed. Subscribers should attach before the sender
        /// starts.
        /// </summary>
        public event DelegateTellaViaBasicOnLogout CascadeTellaViaBasicOnLogoutReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnLogout(int reason)
        {
            CascadeTellaViaBasicOnLogoutReceived(reason);
        }
        /// <summary>
        /// The result events from here on start with (requestId, result). requestId lets a
        /// subscriber match a result to its request, but this class keeps no table of requests, so
        /// the matching is entirely the handler's job.
        /// </summary>
        public event DelegateTellaViaBasicOnMakeCallResult CascadeTellaViaBasicOnMakeCallResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnMakeCallResult(int requestId, int result, int keyNumber)
        {
            // Example: CascadeTellaViaBasicOnMakeCallResult(12, 0, 4) reaches each handler as
            // requestId 12, result 0 and keyNumber 4.
            CascadeTellaViaBasicOnMakeCallResultReceived(requestId, result, keyNumber);
        }
        public event DelegateTellaViaBasicOnDialResult CascadeTellaViaBasicOnDialResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnDialResult(int requestId, int result, int keyNumber)
        {
            CascadeTellaViaBasicOnDialResultReceived(requestId, result, keyNumber);
        }
        /// <summary>
        /// The third argument here is holdType, not keyNumber, although it sits where the
        /// neighbouring result events put keyNumber. A handler shared across several result events
        /// must not read it as a key.
        /// </summary>
        public event DelegateTellaViaBasicOnHoldResult CascadeTellaViaBasicOnHoldResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnHoldResult(int requestId, int result, int holdType)
        {
            CascadeTellaViaBasicOnHoldResultReceived(requestId, result, holdType);
        }
        public event DelegateTellaViaBasicOnAnswerResult CascadeTellaViaBasicOnAnswerResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnAnswerResult(int requestId, int result, int keyNumber)
        {
            CascadeTellaViaBasicOnAnswerResultReceived(requestId, result, keyNumber);
        }
        /// <summary>
        /// The PrepareAddToConference and SetupConference results, and the two-argument
        /// AddToConference result further down, are separate events. A subscriber following one
        /// conference operation may need to attach to all three.
        /// </summary>
        public event DelegateTellaViaBasicOnPrepareAddToConferenceResult CascadeTellaViaBasicOnPrepareAddToConferenceResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnPrepareAddToConferenceResult(int requestId, int result, int keyNumber)
        {
            CascadeTellaViaBasicOnPrepareAddToConferenceResultReceived(requestId, result, keyNumber);
        }
        public event DelegateTellaViaBasicOnSetupConferenceResult CascadeTellaViaBasicOnSetupConferenceResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnSetupConferenceResult(int requestId, int result, int keyNumber)
        {
            CascadeTellaViaBasicOnSetupConferenceResultReceived(requestId, result, keyNumber);
        }
        /// <summary>
        /// ForwardResult mixes types. forwardMode, setMode and destNumber are object, while
        /// numRingsNoAnswer, in last place, is int, so handlers must cast the three object values
        /// to whatever the sender supplied.
        /// </summary>
        public event DelegateTellaViaBasicOnForwardResult CascadeTellaViaBasicOnForwardResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnForwardResult(int requestId, int result, object forwardMode, object setMode, object destNumber, int numRingsNoAnswer)
        {
            // Example: a call with requestId 9, result 0 and numRingsNoAnswer 4 forwards 9 first
            // and 4 last, with the three object values passed through between them.
            CascadeTellaViaBasicOnForwardResultReceived(requestId, result, forwardMode, setMode, destNumber, numRingsNoAnswer);
        }
        /// <summary>
        /// parkNumber takes the third slot here, and the unpark result below puts keyNumber there
        /// instead, so park and unpark handlers read different values from the same position.
        /// </summary>
        public event DelegateTellaViaBasicOnParkResult CascadeTellaViaBasicOnParkResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnParkResult(int requestId, int result, int parkNumber)
        {
            CascadeTellaViaBasicOnParkResultReceived(requestId, result, parkNumber);
        }
        public event DelegateTellaViaBasicOnUnparkResult CascadeTellaViaBasicOnUnparkResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnUnparkResult(int requestId, int result, int keyNumber)
        {
            CascadeTellaViaBasicOnUnparkResultReceived(requestId, result, keyNumber);
        }
        public event DelegateTellaViaBasicOnPickupResult CascadeTellaViaBasicOnPickupResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnPickupResult(int requestId, int result, int keyNumber)
        {
            CascadeTellaViaBasicOnPickupResultReceived(requestId, result, keyNumber);
        }
        /// <summary>
        /// From the drop result through the break-in result, each result event carries only
        /// (requestId, result). A handler learns nothing more about the operation than what
        /// requestId lets it look up.
        /// </summary>
        public event DelegateTellaViaBasicOnDropResult CascadeTellaViaBasicOnDropResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnDropResult(int requestId, int result)
        {
            // Example: CascadeTellaViaBasicOnDropResult(7, 1) gives requestId 7 and result 1, and
            // the values are passed through with no interpretation.
            CascadeTellaViaBasicOnDropResultReceived(requestId, result);
        }
        public event DelegateTellaViaBasicOnUnholdResult CascadeTellaViaBasicOnUnholdResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnUnholdResult(int requestId, int result)
        {
            CascadeTellaViaBasicOnUnholdResultReceived(requestId, result);
        }
        /// <summary>
        /// The SetupTransfer and CompleteTransfer results arrive as two independent events, and
        /// nothing here enforces that one precedes the other.
        /// </summary>
        public event DelegateTellaViaBasicOnSetupTransferResult CascadeTellaViaBasicOnSetupTransferResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnSetupTransferResult(int requestId, int result)
        {
            CascadeTellaViaBasicOnSetupTransferResultReceived(requestId, result);
        }
        public event DelegateTellaViaBasicOnCompleteTransferResult CascadeTellaViaBasicOnCompleteTransferResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCompleteTransferResult(int requestId, int result)
        {
            CascadeTellaViaBasicOnCompleteTransferResultReceived(requestId, result);
        }
        public event DelegateTellaViaBasicOnBlindTransferResult CascadeTellaViaBasicOnBlindTransferResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnBlindTransferResult(int requestId, int result)
        {
            CascadeTellaViaBasicOnBlindTransferResultReceived(requestId, result);
        }
        public event DelegateTellaViaBasicOnRedirectResult CascadeTellaViaBasicOnRedirectResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnRedirectResult(int requestId, int result)
        {
            CascadeTellaViaBasicOnRedirectResultReceived(requestId, result);
        }
        public event DelegateTellaViaBasicOnSwapHoldResult CascadeTellaViaBasicOnSwapHoldResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnSwapHoldResult(int requestId, int result)
        {
            CascadeTellaViaBasicOnSwapHoldResultReceived(requestId, result);
        }
        public event DelegateTellaViaBasicOnAddToConferenceResult CascadeTellaViaBasicOnAddToConferenceResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnAddToConferenceResult(int requestId, int result)
        {
            CascadeTellaViaBasicOnAddToConferenceResultReceived(requestId, result);
        }
        public event DelegateTellaViaBasicOnSecureCallResult CascadeTellaViaBasicOnSecureCallResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnSecureCallResult(int requestId, int result)
        {
            CascadeTellaViaBasicOnSecureCallResultReceived(requestId, result);
        }
        public event DelegateTellaViaBasicOnCompleteCallResult CascadeTellaViaBasicOnCompleteCallResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCompleteCallResult(int requestId, int result)
        {
            CascadeTellaViaBasicOnCompleteCallResultReceived(requestId, result);
        }
        public event DelegateTellaViaBasicOnUncompleteCallResult CascadeTellaViaBasicOnUncompleteCallResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnUncompleteCallResult(int requestId, int result)
        {
            CascadeTellaViaBasicOnUncompleteCallResultReceived(requestId, result);
        }
        public event DelegateTellaViaBasicOnBreakInResult CascadeTellaViaBasicOnBreakInResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnBreakInResult(int requestId, int result)
        {
            CascadeTellaViaBasicOnBreakInResultReceived(requestId, result);
        }
        /// <summary>
        /// This RedirectionId event shares the (keyNumber, callKind) shape of the call-information
        /// events declared further up, but it has its own delegate type.
        /// </summary>
        public event DelegateTellaViaBasicOnCallInfoStateRedirectionId CascadeTellaViaBasicOnCallInfoStateRedirectionIdReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnCallInfoStateRedirectionId(int keyNumber, int callKind)
        {
            CascadeTellaViaBasicOnCallInfoStateRedirectionIdReceived(keyNumber, callKind);
        }
        /// <summary>
        /// Every parameter here is int, including keyKind and keyNumber, which the per-key lamp
        /// event takes as object. A handler cannot serve both events with one signature.
        /// </summary>
        public event DelegateTellaViaBasicOnPhoneStatusKeyIcon CascadeTellaViaBasicOnPhoneStatusKeyIconReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnPhoneStatusKeyIcon(int keyKind, int keyNumber, int iconNumber, int dispFigure, int keyIconStatus, int keyIconColor)
        {
            // Six ints are forwarded by position, so swapping any two in the sender's call still
            // compiles. dispFigure sits between iconNumber and keyIconStatus.
            CascadeTellaViaBasicOnPhoneStatusKeyIconReceived(keyKind, keyNumber, iconNumber, dispFigure, keyIconStatus, keyIconColor);
        }
        /// <summary>
        /// Two ints, keyKind and keyNumber, come before two strings, keyDispChar and
        /// keyDetailStatus. Either string may be null and is forwarded as is.
        /// </summary>
        public event DelegateTellaViaBasicOnPhoneStatusKeyDisplay CascadeTellaViaBasicOnPhoneStatusKeyDisplayReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnPhoneStatusKeyDisplay(int keyKind, int keyNumber, string keyDispChar, string keyDetailStatus)
        {
            CascadeTellaViaBasicOnPhoneStatusKeyDisplayReceived(keyKind, keyNumber, keyDispChar, keyDetailStatus);
        }
        /// <summary>
        /// pageNumber is forwarded with no range check, so a zero or negative value reaches
        /// handlers unchanged.
        /// </summary>
        public event DelegateTellaViaBasicOnDisplayPageDesiless CascadeTellaViaBasicOnDisplayPageDesilessReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnDisplayPageDesiless(int pageNumber)
        {
            CascadeTellaViaBasicOnDisplayPageDesilessReceived(pageNumber);
        }
        /// <summary>
        /// ForwardInfo carries no arguments, unlike ForwardResult above.
        /// </summary>
        public event DelegateTellaViaBasicOnForwardInfo CascadeTellaViaBasicOnForwardInfoReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnForwardInfo()
        {
            CascadeTellaViaBasicOnForwardInfoReceived();
        }
        /// <summary>
        /// IncomingCall combines the state, origin and trunkNo ints with a callerId string. It is a
        /// separate event from the Offering call-state event, and this class does not link the two.
        /// </summary>
        public event DelegateTellaViaBasicOnIncomingCall CascadeTellaViaBasicOnIncomingCallReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaBasicOnIncomingCall(int state, int origin, int trunkNo, string callerId)
        {
            // Example: CascadeTellaViaBasicOnIncomingCall(1, 2, 3, null) hands each handler state
            // 1, origin 2 and trunkNo 3, with callerId passed through as null.
            CascadeTellaViaBasicOnIncomingCallReceived(state, origin, trunkNo, callerId);
        }
        /// <summary>
        /// data is a single string that this class neither parses nor splits, so any structure in
        /// it is for handlers to decode.
        /// </summary>
        public event DelegateTellaViaExpandOnPhoneStateDisplay CascadeTellaViaExpandOnPhoneStateDisplayReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneStateDisplay(string data)
        {
            CascadeTellaViaExpandOnPhoneStateDisplayReceived(data);
        }
        /// <summary>
        /// Connected and DisConnected, below, are parameterless events. The capital C in
        /// DisConnected appears in its delegate, event and method names alike.
        /// </summary>
        public event DelegateTellaViaExpandOnPhoneStateConnected CascadeTellaViaExpandOnPhoneStateConnectedReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneStateConnected()
        {
            CascadeTellaViaExpandOnPhoneStateConnectedReceived();
        }
        public event DelegateTellaViaExpandOnPhoneStateDisConnected CascadeTellaViaExpandOnPhoneStateDisConnectedReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneStateDisConnected()
        {
            CascadeTellaViaExpandOnPhoneStateDisConnectedReceived();
        }
        /// <summary>
        /// functionNumber is a string despite its name, and exData follows it; only keyNumber is
        /// typed int.
        /// </summary>
        public event DelegateTellaViaExpandOnPhoneButtonInfo CascadeTellaViaExpandOnPhoneButtonInfoReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneButtonInfo(int keyNumber, string functionNumber, string exData)
        {
            CascadeTellaViaExpandOnPhoneButtonInfoReceived(keyNumber, functionNumber, exData);
        }
        /// <summary>
        /// buttonState follows keyNumber. Both are int, so their order is a rule the sender and
        /// handlers share, and the compiler does not check it.
        /// </summary>
        public event DelegateTellaViaExpandOnPhoneButtonState CascadeTellaViaExpandOnPhoneButtonStateReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneButtonState(int keyNumber, int buttonState)
        {
            CascadeTellaViaExpandOnPhoneButtonStateReceived(keyNumber, buttonState);
        }
        /// <summary>
        /// Handset, headset and speaker each have a hook-switch event and a volume event, six in
        /// all. They share payload shapes pairwise, but each has its own delegate type and field,
        /// so a handler must be attached to each one it wants.
        /// </summary>
        public event DelegateTellaViaExpandOnPhoneStateHandsetHookSwitch CascadeTellaViaExpandOnPhoneStateHandsetHookSwitchReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneStateHandsetHookSwitch(int hookSwitchMode)
        {
            CascadeTellaViaExpandOnPhoneStateHandsetHookSwitchReceived(hookSwitchMode);
        }
        /// <summary>
        /// volume is forwarded with no bounds. This class does not clamp it or compare it with an
        /// earlier value, so repeated equal volumes each raise the event.
        /// </summary>
        public event DelegateTellaViaExpandOnPhoneStateHandsetVolume CascadeTellaViaExpandOnPhoneStateHandsetVolumeReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneStateHandsetVolume(int volume)
        {
            CascadeTellaViaExpandOnPhoneStateHandsetVolumeReceived(volume);
        }
        public event DelegateTellaViaExpandOnPhoneStateHeadsetHookSwitch CascadeTellaViaExpandOnPhoneStateHeadsetHookSwitchReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneStateHeadsetHookSwitch(int hookSwitchMode)
        {
            CascadeTellaViaExpandOnPhoneStateHeadsetHookSwitchReceived(hookSwitchMode);
        }
        public event DelegateTellaViaExpandOnPhoneStateHeadsetVolume CascadeTellaViaExpandOnPhoneStateHeadsetVolumeReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneStateHeadsetVolume(int volume)
        {
            CascadeTellaViaExpandOnPhoneStateHeadsetVolumeReceived(volume);
        }
        public event DelegateTellaViaExpandOnPhoneStateSpeakerHookSwitch CascadeTellaViaExpandOnPhoneStateSpeakerHookSwitchReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneStateSpeakerHookSwitch(int hookSwitchMode)
        {
            CascadeTellaViaExpandOnPhoneStateSpeakerHookSwitchReceived(hookSwitchMode);
        }
        public event DelegateTellaViaExpandOnPhoneStateSpeakerVolume CascadeTellaViaExpandOnPhoneStateSpeakerVolumeReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneStateSpeakerVolume(int volume)
        {
            CascadeTellaViaExpandOnPhoneStateSpeakerVolumeReceived(volume);
        }
        /// <summary>
        /// Example: CascadeTellaViaExpandOnPhoneStateLamp(4, 1, 2) gives keyNumber 4, lightPattern
        /// 1 and color 2. Unlike the basic lamp events, this payload includes the key number.
        /// </summary>
        public event DelegateTellaViaExpandOnPhoneStateLamp CascadeTellaViaExpandOnPhoneStateLampReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneStateLamp(int keyNumber, int lightPattern, int color)
        {
            CascadeTellaViaExpandOnPhoneStateLampReceived(keyNumber, lightPattern, color);
        }
        /// <summary>
        /// ringMode, ringVolume and ringType are three ints in that order, so only their position
        /// tells handlers which is which.
        /// </summary>
        public event DelegateTellaViaExpandOnPhoneStateRing CascadeTellaViaExpandOnPhoneStateRingReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneStateRing(int ringMode, int ringVolume, int ringType)
        {
            CascadeTellaViaExpandOnPhoneStateRingReceived(ringMode, ringVolume, ringType);
        }
        /// <summary>
        /// ftpStatus is the only value and is forwarded as received.
        /// </summary>
        public event DelegateTellaViaExpandOnFtpEvent CascadeTellaViaExpandOnFtpEventReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnFtpEvent(int ftpStatus)
        {
            CascadeTellaViaExpandOnFtpEventReceived(ftpStatus);
        }
        /// <summary>
        /// otherParties is an int, and the five values after it are object. The sender decides
        /// their runtime types, and a handler must cast each one.
        /// </summary>
        public event DelegateTellaViaExpandOnCallingPartyList CascadeTellaViaExpandOnCallingPartyListReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnCallingPartyList(int otherParties, object termKind, object nickName, object partyNumber, object name, object jpnSyllabary)
        {
            CascadeTellaViaExpandOnCallingPartyListReceived(otherParties, termKind, nickName, partyNumber, name, jpnSyllabary);
        }
        /// <summary>
        /// nickName is a string and loginTerminals an int. The remaining six values are object and
        /// must be cast by handlers.
        /// </summary>
        public event DelegateTellaViaExpandOnTermInfoList CascadeTellaViaExpandOnTermInfoListReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnTermInfoList(string nickName, int loginTerminals, object extensionNumber, object termKind, object ipAddress, object videoSignalingPortNumber, object myIpAddress, object myVideoSignalingPortNumber)
        {
            // Eight values are forwarded in order, ending with myIpAddress and
            // myVideoSignalingPortNumber. Six of them are object, so a reordering of those six in
            // the delegate would still compile.
            CascadeTellaViaExpandOnTermInfoListReceived(nickName, loginTerminals, extensionNumber, termKind, ipAddress, videoSignalingPortNumber, myIpAddress, myVideoSignalingPortNumber);
        }
        public event DelegateTellaViaExpandOnTermInfo CascadeTellaViaExpandOnTermInfoReceived;
        /// <summary>
        /// This is the single-terminal form of CascadeTellaViaExpandOnTermInfoList, with every value
        /// strongly typed.
        /// </summary>
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnTermInfo(string extensionNumber, int termKind, string ipAddress, int videoSignalingPortNumber, string myIpAddress, int myVideoSignalingPortNumber)
        {
            // After termKind, the parameters alternate between string and int, so swapping
            // ipAddress with myIpAddress, or either port with the other, is not caught by the
            // compiler.
            CascadeTellaViaExpandOnTermInfoReceived(extensionNumber, termKind, ipAddress, videoSignalingPortNumber, myIpAddress, myVideoSignalingPortNumber);
        }
        public event DelegateTellaViaExpandOnMessageWaiting CascadeTellaViaExpandOnMessageWaitingReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnMessageWaiting()
        {
            // MessageWaiting carries no count or box number.
            CascadeTellaViaExpandOnMessageWaitingReceived();
        }
        /// <summary>
        /// The Expand result events from here to the lamp-control result each carry only
        /// (requestId, result). Each has its own event, so a subscriber must attach to the event
        /// that matches the kind of request it tracks.
        /// </summary>
        public event DelegateTellaViaExpandOnPhoneButtonControlResult CascadeTellaViaExpandOnPhoneButtonControlResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneButtonControlResult(int requestId, int result)
        {
            // Example: CascadeTellaViaExpandOnPhoneButtonControlResult(20, 0) raises only the
            // button-control result event, with requestId 20 and result 0.
            CascadeTellaViaExpandOnPhoneButtonControlResultReceived(requestId, result);
        }
        public event DelegateTellaViaExpandOnPhoneSetDisplayResult CascadeTellaViaExpandOnPhoneSetDisplayResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneSetDisplayResult(int requestId, int result)
        {
            CascadeTellaViaExpandOnPhoneSetDisplayResultReceived(requestId, result);
        }
        public event DelegateTellaViaExpandOnPhoneSetButtonInfoResult CascadeTellaViaExpandOnPhoneSetButtonInfoResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneSetButtonInfoResult(int requestId, int result)
        {
            CascadeTellaViaExpandOnPhoneSetButtonInfoResultReceived(requestId, result);
        }
        public event DelegateTellaViaExpandOnPhoneSetHookSwitchResult CascadeTellaViaExpandOnPhoneSetHookSwitchResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneSetHookSwitchResult(int requestId, int result)
        {
            CascadeTellaViaExpandOnPhoneSetHookSwitchResultReceived(requestId, result);
        }
        public event DelegateTellaViaExpandOnPhoneSetLampResult CascadeTellaViaExpandOnPhoneSetLampResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneSetLampResult(int requestId, int result)
        {
            CascadeTellaViaExpandOnPhoneSetLampResultReceived(requestId, result);
        }
        public event DelegateTellaViaExpandOnPhoneSetRingResult CascadeTellaViaExpandOnPhoneSetRingResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneSetRingResult(int requestId, int result)
        {
            CascadeTellaViaExpandOnPhoneSetRingResultReceived(requestId, result);
        }
        public event DelegateTellaViaExpandOnPhoneSetVolumeResult CascadeTellaViaExpandOnPhoneSetVolumeResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneSetVolumeResult(int requestId, int result)
        {
            CascadeTellaViaExpandOnPhoneSetVolumeResultReceived(requestId, result);
        }
        public event DelegateTellaViaExpandOnPhoneSetStatusMessagesResult CascadeTellaViaExpandOnPhoneSetStatusMessagesResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneSetStatusMessagesResult(int requestId, int result)
        {
            CascadeTellaViaExpandOnPhoneSetStatusMessagesResultReceived(requestId, result);
        }
        public event DelegateTellaViaExpandOnPhoneDisplayControlResult CascadeTellaViaExpandOnPhoneDisplayControlResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneDisplayControlResult(int requestId, int result)
        {
            CascadeTellaViaExpandOnPhoneDisplayControlResultReceived(requestId, result);
        }
        public event DelegateTellaViaExpandOnPhoneLampControlResult CascadeTellaViaExpandOnPhoneLampControlResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneLampControlResult(int requestId, int result)
        {
            CascadeTellaViaExpandOnPhoneLampControlResultReceived(requestId, result);
        }
        /// <summary>
        /// Unlike the neighbouring result events, this one carries a single status int and no
        /// requestId.
        /// </summary>
        public event DelegateTellaViaExpandOnRtpEncryptionStatus CascadeTellaViaExpandOnRtpEncryptionStatusReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnRtpEncryptionStatus(int status)
        {
            CascadeTellaViaExpandOnRtpEncryptionStatusReceived(status);
        }
        public event DelegateTellaViaExpandOnResetTerminalResult CascadeTellaViaExpandOnResetTerminalResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnResetTerminalResult(int requestId, int result)
        {
            CascadeTellaViaExpandOnResetTerminalResultReceived(requestId, result);
        }
        public event DelegateTellaViaExpandOnSystemDateTime CascadeTellaViaExpandOnSystemDateTimeReceived;
        /// <summary>
        /// Every part arrives as a string, and the order puts week fourth, before hour.
        /// CascadeTellaViaBasicOnPhoneDateTime instead takes ints with week last, so a handler must
        /// not assume the two orders match.
        /// </summary>
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnSystemDateTime(string year, string month, string day, string week, string hour, string min, string sec)
        {
            // year, month, day, week, hour, min and sec are forwarded as strings without parsing,
            // so a handler that converts them must deal with malformed or null values itself.
            CascadeTellaViaExpandOnSystemDateTimeReceived(year, month, day, week, hour, min, sec);
        }
        /// <summary>
        /// iconType and iconIndicate are two ints passed in that order, with no check on either.
        /// </summary>
        public event DelegateTellaViaExpandOnShortcutIconUpdate CascadeTellaViaExpandOnShortcutIconUpdateReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnShortcutIconUpdate(int iconType, int iconIndicate)
        {
            CascadeTellaViaExpandOnShortcutIconUpdateReceived(iconType, iconIndicate);
        }
        /// <summary>
        /// OffhookRequest carries no payload. It is raised once for each call from the sender, so a
        /// handler that must act only once has to guard against repeats itself.
        /// </summary>
        public event DelegateTellaViaExpandOnPhoneStateOffhookRequest CascadeTellaViaExpandOnPhoneStateOffhookRequestReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpandOnPhoneStateOffhookRequest()
        {
            CascadeTellaViaExpandOnPhoneStateOffhookRequestReceived();
        }
        /// <summary>
        /// This device event has one int eventId and its own delegate family, and nothing here ties
        /// it to the phone events above.
        /// </summary>
        public event DelegateCygUsbDevCtrlOnDeviceEvent CascadeCygUsbDevCtrlOnDeviceEventReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygUsbDevCtrlOnDeviceEvent(int eventId)
        {
            CascadeCygUsbDevCtrlOnDeviceEventReceived(eventId);
        }
        /// <summary>
        /// In the voice-mail events from here to the greeting event, a box is given by a boxNo
        /// string and a message by an int messageNo.
        /// </summary>
        public event DelegateTellaViaExpSystemVmOnFinishPlayingVmMessage CascadeTellaViaExpSystemVmOnFinishPlayingVmMessageReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpSystemVmOnFinishPlayingVmMessage()
        {
            CascadeTellaViaExpSystemVmOnFinishPlayingVmMessageReceived();
        }
        public event DelegateTellaViaExpSystemVmOnFinishRecordingVm CascadeTellaViaExpSystemVmOnFinishRecordingVmReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpSystemVmOnFinishRecordingVm(int state, string boxNo, int messageNo, string dateTime, string information)
        {
            // dateTime is a string, so its format is whatever the sender produced.
            CascadeTellaViaExpSystemVmOnFinishRecordingVmReceived(state, boxNo, messageNo, dateTime, information);
        }
        /// <summary>
        /// VmMessageInfo takes an int count followed by ten object values. This class neither reads
        /// count nor checks the ten values against it, so keeping them consistent is up to the
        /// sender and the handlers.
        /// </summary>
        public event DelegateTellaViaExpSystemVmOnVmMessageInfo CascadeTellaViaExpSystemVmOnVmMessageInfoReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpSystemVmOnVmMessageInfo(int count, object messageNos, object dateTimes, object informations, object callerName1, object callerNumber1, object length1, object dateTimes2, object callerName2, object callerNumber2, object length2)
        {
            // Eleven arguments are forwarded in order. dateTimes2 sits between length1 and
            // callerName2, so a handler must follow the delegate's order rather than grouping the
            // values by name.
            CascadeTellaViaExpSystemVmOnVmMessageInfoReceived(count, messageNos, dateTimes, informations, callerName1, callerNumber1, length1, dateTimes2, callerName2, callerNumber2, length2);
        }
        /// <summary>
        /// VmBoxInfo follows the same pattern on a smaller scale: count, then boxNos and
        /// informations as object.
        /// </summary>
        public event DelegateTellaViaExpSystemVmOnVmBoxInfo CascadeTellaViaExpSystemVmOnVmBoxInfoReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpSystemVmOnVmBoxInfo(int count, object boxNos, object informations)
        {
            // A count of 0 is forwarded like any other value, and nothing here skips the event or
            // substitutes empty lists.
            CascadeTellaViaExpSystemVmOnVmBoxInfoReceived(count, boxNos, informations);
        }
        /// <summary>
        /// The voice-mail result event carries (requestId, result) like the phone result events,
        /// but it is a separate event, so a handler attached to phone results does not see
        /// voice-mail results.
        /// </summary>
        public event DelegateTellaViaExpSystemVmOnResult CascadeTellaViaExpSystemVmOnResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpSystemVmOnResult(int requestId, int result)
        {
            CascadeTellaViaExpSystemVmOnResultReceived(requestId, result);
        }
        public event DelegateTellaViaExpSystemVmOnVmHazard CascadeTellaViaExpSystemVmOnVmHazardReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpSystemVmOnVmHazard()
        {
            CascadeTellaViaExpSystemVmOnVmHazardReceived();
        }
        /// <summary>
        /// VmBoxCounts carries only count, while VmMessageCounts below adds archive, ogmbitmask,
        /// status and selectGreetingNo.
        /// </summary>
        public event DelegateTellaViaExpSystemVmOnVmBoxCounts CascadeTellaViaExpSystemVmOnVmBoxCountsReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpSystemVmOnVmBoxCounts(int count)
        {
            CascadeTellaViaExpSystemVmOnVmBoxCountsReceived(count);
        }
        public event DelegateTellaViaExpSystemVmOnVmMessageCounts CascadeTellaViaExpSystemVmOnVmMessageCountsReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpSystemVmOnVmMessageCounts(int count, int archive, int ogmbitmask, int status, int selectGreetingNo)
        {
            // ogmbitmask is passed as a plain int, and this class does no masking. Example: (3, 1,
            // 6, 0, 2) arrives as count 3, archive 1, ogmbitmask 6, status 0 and selectGreetingNo
            // 2.
            CascadeTellaViaExpSystemVmOnVmMessageCountsReceived(count, archive, ogmbitmask, status, selectGreetingNo);
        }
        /// <summary>
        /// DeleteVmMessage identifies one message by boxNo, messageNo and dateTime, and the All
        /// variant below gives only the box. The save and new-message events follow the same single
        /// and All split.
        /// </summary>
        public event DelegateTellaViaExpSystemVmOnDeleteVmMessage CascadeTellaViaExpSystemVmOnDeleteVmMessageReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpSystemVmOnDeleteVmMessage(string boxNo, int messageNo, string dateTime)
        {
            CascadeTellaViaExpSystemVmOnDeleteVmMessageReceived(boxNo, messageNo, dateTime);
        }
        public event DelegateTellaViaExpSystemVmOnDeleteVmMessageAll CascadeTellaViaExpSystemVmOnDeleteVmMessageAllReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpSystemVmOnDeleteVmMessageAll(string boxNo)
        {
            CascadeTellaViaExpSystemVmOnDeleteVmMessageAllReceived(boxNo);
        }
        public event DelegateTellaViaExpSystemVmOnSaveVmMessage CascadeTellaViaExpSystemVmOnSaveVmMessageReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpSystemVmOnSaveVmMessage(string boxNo, int messageNo)
        {
            CascadeTellaViaExpSystemVmOnSaveVmMessageReceived(boxNo, messageNo);
        }
        public event DelegateTellaViaExpSystemVmOnSaveVmMessageAll CascadeTellaViaExpSystemVmOnSaveVmMessageAllReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpSystemVmOnSaveVmMessageAll(string boxNo)
        {
            CascadeTellaViaExpSystemVmOnSaveVmMessageAllReceived(boxNo);
        }
        /// <summary>
        /// NewVmMessage and NewVmMessageAll are separate events, so a subscriber interested in both
        /// must attach to both.
        /// </summary>
        public event DelegateTellaViaExpSystemVmOnNewVmMessage CascadeTellaViaExpSystemVmOnNewVmMessageReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpSystemVmOnNewVmMessage(string boxNo, int messageNo)
        {
            CascadeTellaViaExpSystemVmOnNewVmMessageReceived(boxNo, messageNo);
        }
        public event DelegateTellaViaExpSystemVmOnNewVmMessageAll CascadeTellaViaExpSystemVmOnNewVmMessageAllReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpSystemVmOnNewVmMessageAll(string boxNo)
        {
            CascadeTellaViaExpSystemVmOnNewVmMessageAllReceived(boxNo);
        }
        /// <summary>
        /// VmBoxStatusChange passes only boxNo, and the status itself is not part of the payload.
        /// </summary>
        public event DelegateTellaViaExpSystemVmOnVmBoxStatusChange CascadeTellaViaExpSystemVmOnVmBoxStatusChangeReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpSystemVmOnVmBoxStatusChange(string boxNo)
        {
            CascadeTellaViaExpSystemVmOnVmBoxStatusChangeReceived(boxNo);
        }
        /// <summary>
        /// greetingNo follows boxNo. It is a different value from selectGreetingNo in the
        /// message-counts event.
        /// </summary>
        public event DelegateTellaViaExpSystemVmOnSetActiveGreetingVm CascadeTellaViaExpSystemVmOnSetActiveGreetingVmReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpSystemVmOnSetActiveGreetingVm(string boxNo, int greetingNo)
        {
            CascadeTellaViaExpSystemVmOnSetActiveGreetingVmReceived(boxNo, greetingNo);
        }
        /// <summary>
        /// The six agent-state events each take a single acdGroup int. The state is conveyed only
        /// by which event is raised, so a handler tracking an agent must attach to all six to see
        /// every change.
        /// </summary>
        public event DelegateTellaViaExpAcdOnAgentStateLoggedOff CascadeTellaViaExpAcdOnAgentStateLoggedOffReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpAcdOnAgentStateLoggedOff(int acdGroup)
        {
            // Example: CascadeTellaViaExpAcdOnAgentStateLoggedOff(2) calls only the logged-off
            // handlers, with acdGroup 2.
            CascadeTellaViaExpAcdOnAgentStateLoggedOffReceived(acdGroup);
        }
        public event DelegateTellaViaExpAcdOnAgentStateBusyAcd CascadeTellaViaExpAcdOnAgentStateBusyAcdReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpAcdOnAgentStateBusyAcd(int acdGroup)
        {
            CascadeTellaViaExpAcdOnAgentStateBusyAcdReceived(acdGroup);
        }
        public event DelegateTellaViaExpAcdOnAgentStateReady CascadeTellaViaExpAcdOnAgentStateReadyReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpAcdOnAgentStateReady(int acdGroup)
        {
            CascadeTellaViaExpAcdOnAgentStateReadyReceived(acdGroup);
        }
        public event DelegateTellaViaExpAcdOnAgentStateNotReady CascadeTellaViaExpAcdOnAgentStateNotReadyReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpAcdOnAgentStateNotReady(int acdGroup)
        {
            CascadeTellaViaExpAcdOnAgentStateNotReadyReceived(acdGroup);
        }
        public event DelegateTellaViaExpAcdOnAgentStateUnknown CascadeTellaViaExpAcdOnAgentStateUnknownReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpAcdOnAgentStateUnknown(int acdGroup)
        {
            CascadeTellaViaExpAcdOnAgentStateUnknownReceived(acdGroup);
        }
        public event DelegateTellaViaExpAcdOnAgentStateWorkingAfterCall CascadeTellaViaExpAcdOnAgentStateWorkingAfterCallReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpAcdOnAgentStateWorkingAfterCall(int acdGroup)
        {
            CascadeTellaViaExpAcdOnAgentStateWorkingAfterCallReceived(acdGroup);
        }
        /// <summary>
        /// EmergencyOffering adds keyNumber, callKind and information after acdGroup. The keyNumber
        /// and callKind pair keeps the order used by the call-state events.
        /// </summary>
        public event DelegateTellaViaExpAcdOnAcdEmergencyOffering CascadeTellaViaExpAcdOnAcdEmergencyOfferingReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpAcdOnAcdEmergencyOffering(int acdGroup, int keyNumber, int callKind, string information)
        {
            CascadeTellaViaExpAcdOnAcdEmergencyOfferingReceived(acdGroup, keyNumber, callKind, information);
        }
        /// <summary>
        /// The ACD result event has the common (requestId, result) shape, but it is separate from
        /// the phone and voice-mail result events.
        /// </summary>
        public event DelegateTellaViaExpAcdOnResult CascadeTellaViaExpAcdOnResultReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeTellaViaExpAcdOnResult(int requestId, int result)
        {
            CascadeTellaViaExpAcdOnResultReceived(requestId, result);
        }
        /// <summary>
        /// FileMakedEvent carries result, recordingTrack and fileName. fileName is passed as a
        /// string with no checks.
        /// </summary>
        public event DelegateCygRecordOnFileMakedEvent CascadeCygRecordOnFileMakedEventReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygRecordOnFileMakedEvent(int result, int recordingTrack, string fileName)
        {
            CascadeCygRecordOnFileMakedEventReceived(result, recordingTrack, fileName);
        }
        public event DelegateCygRecordOnMessageEvent CascadeCygRecordOnMessageEventReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygRecordOnMessageEvent(int result)
        {
            CascadeCygRecordOnMessageEventReceived(result);
        }
        /// <summary>
        /// The recording, collaboration, video and data-conference events each have their own
        /// license activate and deactivate pair taking one int result, while the license events
        /// further down take four ints. None of these events is connected to another here.
        /// </summary>
        public event DelegateCygRecordOnLicenseActivateEvent CascadeCygRecordOnLicenseActivateEventReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygRecordOnLicenseActivateEvent(int result)
        {
            CascadeCygRecordOnLicenseActivateEventReceived(result);
        }
        public event DelegateCygRecordOnLicenseDeActivateEvent CascadeCygRecordOnLicenseDeActivateEventReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygRecordOnLicenseDeActivateEvent(int result)
        {
            CascadeCygRecordOnLicenseDeActivateEventReceived(result);
        }
        /// <summary>
        /// menuInfo is one string, forwarded unparsed.
        /// </summary>
        public event DelegateCygLcsCollaboOnSelectOfficeSmartTagInfo CascadeCygLcsCollaboOnSelectOfficeSmartTagInfoReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygLcsCollaboOnSelectOfficeSmartTagInfo(string menuInfo)
        {
            CascadeCygLcsCollaboOnSelectOfficeSmartTagInfoReceived(menuInfo);
        }
        public event DelegateCygLcsCollaboOnLcsSigninStatusChange CascadeCygLcsCollaboOnLcsSigninStatusChangeReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygLcsCollaboOnLcsSigninStatusChange(int signinStatus)
        {
            CascadeCygLcsCollaboOnLcsSigninStatusChangeReceived(signinStatus);
        }
        /// <summary>
        /// buddyName and buddySipUri are strings and buddyStatus is an int. The delete event below
        /// identifies a buddy by buddySipUri alone.
        /// </summary>
        public event DelegateCygLcsCollaboOnUpdateLcsPresence CascadeCygLcsCollaboOnUpdateLcsPresenceReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygLcsCollaboOnUpdateLcsPresence(string buddyName, string buddySipUri, int buddyStatus)
        {
            CascadeCygLcsCollaboOnUpdateLcsPresenceReceived(buddyName, buddySipUri, buddyStatus);
        }
        public event DelegateCygLcsCollaboOnDeleteLcsPresenceBuddy CascadeCygLcsCollaboOnDeleteLcsPresenceBuddyReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygLcsCollaboOnDeleteLcsPresenceBuddy(string buddySipUri)
        {
            CascadeCygLcsCollaboOnDeleteLcsPresenceBuddyReceived(buddySipUri);
        }
        /// <summary>
        /// The watcher events follow the same pattern: the offer carries a name and URI, the update
        /// adds permission, and the delete carries only the URI.
        /// </summary>
        public event DelegateCygLcsCollaboOnLcsPresenceWatcherOffer CascadeCygLcsCollaboOnLcsPresenceWatcherOfferReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygLcsCollaboOnLcsPresenceWatcherOffer(string watcherName, string watcherSipUri)
        {
            CascadeCygLcsCollaboOnLcsPresenceWatcherOfferReceived(watcherName, watcherSipUri);
        }
        public event DelegateCygLcsCollaboOnUpdateLcsPresenceWatcher CascadeCygLcsCollaboOnUpdateLcsPresenceWatcherReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygLcsCollaboOnUpdateLcsPresenceWatcher(string watcherSipUri, int permission)
        {
            CascadeCygLcsCollaboOnUpdateLcsPresenceWatcherReceived(watcherSipUri, permission);
        }
        public event DelegateCygLcsCollaboOnDeleteLcsPresenceWatcher CascadeCygLcsCollaboOnDeleteLcsPresenceWatcherReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygLcsCollaboOnDeleteLcsPresenceWatcher(string watcherSipUri)
        {
            CascadeCygLcsCollaboOnDeleteLcsPresenceWatcherReceived(watcherSipUri);
        }
        /// <summary>
        /// sessionId, sessionStatus and sessionType are three ints in that order. The invite event
        /// below repeats them and adds the memberName and memberInfo strings.
        /// </summary>
        public event DelegateCygLcsCollaboOnUpdateSessionConnectStatusChange CascadeCygLcsCollaboOnUpdateSessionConnectStatusChangeReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygLcsCollaboOnUpdateSessionConnectStatusChange(int sessionId, int sessionStatus, int sessionType)
        {
            CascadeCygLcsCollaboOnUpdateSessionConnectStatusChangeReceived(sessionId, sessionStatus, sessionType);
        }
        public event DelegateCygLcsCollaboOnInviteForAppShareOrWhiteBoard CascadeCygLcsCollaboOnInviteForAppShareOrWhiteBoardReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygLcsCollaboOnInviteForAppShareOrWhiteBoard(int sessionId, int sessionStatus, int sessionType, string memberName, string memberInfo)
        {
            CascadeCygLcsCollaboOnInviteForAppShareOrWhiteBoardReceived(sessionId, sessionStatus, sessionType, memberName, memberInfo);
        }
        /// <summary>
        /// errKind comes before errInfo, and both are raw ints.
        /// </summary>
        public event DelegateCygLcsCollaboOnErrorInfo CascadeCygLcsCollaboOnErrorInfoReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygLcsCollaboOnErrorInfo(int errKind, int errInfo)
        {
            CascadeCygLcsCollaboOnErrorInfoReceived(errKind, errInfo);
        }
        /// <summary>
        /// ReceiveMessage and UpdateMember share (sessionId, memberName, memberInfo) as their first
        /// three values. Then ReceiveMessage adds a message string and UpdateMember a
        /// myMemberStatus int.
        /// </summary>
        public event DelegateCygLcsCollaboOnReceiveMessage CascadeCygLcsCollaboOnReceiveMessageReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygLcsCollaboOnReceiveMessage(int sessionId, string memberName, string memberInfo, string message)
        {
            CascadeCygLcsCollaboOnReceiveMessageReceived(sessionId, memberName, memberInfo, message);
        }
        public event DelegateCygLcsCollaboOnUpdateMember CascadeCygLcsCollaboOnUpdateMemberReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygLcsCollaboOnUpdateMember(int sessionId, string memberName, string memberInfo, int myMemberStatus)
        {
            CascadeCygLcsCollaboOnUpdateMemberReceived(sessionId, memberName, memberInfo, myMemberStatus);
        }
        public event DelegateCygLcsCollaboOnLicenseActivateEvent CascadeCygLcsCollaboOnLicenseActivateEventReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygLcsCollaboOnLicenseActivateEvent(int result)
        {
            CascadeCygLcsCollaboOnLicenseActivateEventReceived(result);
        }
        public event DelegateCygLcsCollaboOnLicenseDeActivateEvent CascadeCygLcsCollaboOnLicenseDeActivateEventReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygLcsCollaboOnLicenseDeActivateEvent(int result)
        {
            CascadeCygLcsCollaboOnLicenseDeActivateEventReceived(result);
        }
        /// <summary>
        /// The video events identify a session by the conferenceHandle string, and EndVideoSession
        /// carries nothing else.
        /// </summary>
        public event DelegateCygVideoOnEndVideoSession CascadeCygVideoOnEndVideoSessionReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygVideoOnEndVideoSession(string conferenceHandle)
        {
            CascadeCygVideoOnEndVideoSessionReceived(conferenceHandle);
        }
        /// <summary>
        /// repuestTerminal is this method's parameter name. The delegate's own parameter names do
        /// not matter for the call, only position and type.
        /// </summary>
        public event DelegateCygVideoOnStartVideoSessionRequest CascadeCygVideoOnStartVideoSessionRequestReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygVideoOnStartVideoSessionRequest(string conferenceHandle, string requestNickname, int repuestTerminal, string requestExtension, string requestIpAddress)
        {
            CascadeCygVideoOnStartVideoSessionRequestReceived(conferenceHandle, requestNickname, repuestTerminal, requestExtension, requestIpAddress);
        }
        /// <summary>
        /// windowsSystemErrorCode appears here and in the video error event, and it is forwarded as
        /// an int with no translation.
        /// </summary>
        public event DelegateCygVideoOnStartVideoSessionAnswer CascadeCygVideoOnStartVideoSessionAnswerReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygVideoOnStartVideoSessionAnswer(string conferenceHandle, int answerCode, int windowsSystemErrorCode)
        {
            CascadeCygVideoOnStartVideoSessionAnswerReceived(conferenceHandle, answerCode, windowsSystemErrorCode);
        }
        /// <summary>
        /// The error event puts videoErrorCode first and makeErrorHandle between the two ints.
        /// </summary>
        public event DelegateCygVideoOnErrorVideo CascadeCygVideoOnErrorVideoReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygVideoOnErrorVideo(int videoErrorCode, string makeErrorHandle, int windowsSystemErrorCode)
        {
            CascadeCygVideoOnErrorVideoReceived(videoErrorCode, makeErrorHandle, windowsSystemErrorCode);
        }
        public event DelegateCygVideoOnLicenseActivateEvent CascadeCygVideoOnLicenseActivateEventReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygVideoOnLicenseActivateEvent(int result)
        {
            CascadeCygVideoOnLicenseActivateEventReceived(result);
        }
        public event DelegateCygVideoOnLicenseDeActivateEvent CascadeCygVideoOnLicenseDeActivateEventReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygVideoOnLicenseDeActivateEvent(int result)
        {
            CascadeCygVideoOnLicenseDeActivateEventReceived(result);
        }
        /// <summary>
        /// Seven values are forwarded: updateType, videoClientHandle, nickname, terminal,
        /// extension, ipAddress and signalingPortNumber, with strings and ints interleaved.
        /// </summary>
        public event DelegateCygVideoOnUpdateIndirectVideoMemberList CascadeCygVideoOnUpdateIndirectVideoMemberListReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygVideoOnUpdateIndirectVideoMemberList(int updateType, string videoClientHandle, string nickname, int terminal, string extension, string ipAddress, int signalingPortNumber)
        {
            CascadeCygVideoOnUpdateIndirectVideoMemberListReceived(updateType, videoClientHandle, nickname, terminal, extension, ipAddress, signalingPortNumber);
        }
        /// <summary>
        /// In the presence events, the event names contain Do but the methods that raise them do
        /// not. CascadeCygPresenceOnPresenceInformationEvent raises
        /// CascadeCygPresenceDoOnPresenceInformationEventReceived, so searches must allow for the
        /// difference.
        /// </summary>
        public event DelegateCygPresenceDoOnPresenceInformationEvent CascadeCygPresenceDoOnPresenceInformationEventReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygPresenceOnPresenceInformationEvent(string nickName, string extensionNumber, string terminalType, string mainStatus, string subStatus, string comment)
        {
            // All six values are strings, so their order is all that tells handlers which is
            // which, and swapping mainStatus with subStatus at a call site compiles.
            CascadeCygPresenceDoOnPresenceInformationEventReceived(nickName, extensionNumber, terminalType, mainStatus, subStatus, comment);
        }
        public event DelegateCygPresenceDoOnSubstatusInformationEvent CascadeCygPresenceDoOnSubstatusInformationEventReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygPresenceOnSubstatusInformationEvent(object subStatusList)
        {
            // subStatusList is a single object, and handlers must cast it to whatever type the
            // sender passed.
            CascadeCygPresenceDoOnSubstatusInformationEventReceived(subStatusList);
        }
        /// <summary>
        /// Responce is spelled this way in the delegate, event and method names alike, here and in
        /// the next event.
        /// </summary>
        public event DelegateCygPresenceDoOnPresenceUpDateResponceEvent CascadeCygPresenceDoOnPresenceUpDateResponceEventReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygPresenceOnPresenceUpDateResponceEvent(int result, int cause, string nickName, string extensionNumber)
        {
            CascadeCygPresenceDoOnPresenceUpDateResponceEventReceived(result, cause, nickName, extensionNumber);
        }
        public event DelegateCygPresenceDoOnPresenceResponceEvent CascadeCygPresenceDoOnPresenceResponceEventReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygPresenceOnPresenceResponceEvent(int result, int cause, int execId)
        {
            // Example: CascadeCygPresenceOnPresenceResponceEvent(0, 0, 15) hands each handler
            // result 0, cause 0 and execId 15.
            CascadeCygPresenceDoOnPresenceResponceEventReceived(result, cause, execId);
        }
        /// <summary>
        /// LicenseInfoEvent passes result and reason as ints and activateLicenses as object.
        /// </summary>
        public event DelegateCygLicenseOnLicenseInfoEvent CascadeCygLicenseOnLicenseInfoEventReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygLicenseOnLicenseInfoEvent(int result, int reason, object activateLicenses)
        {
            CascadeCygLicenseOnLicenseInfoEventReceived(result, reason, activateLicenses);
        }
        /// <summary>
        /// Activate and deactivate here take result, reason, error and number, four ints in that
        /// order, unlike the single-int license events above.
        /// </summary>
        public event DelegateCygLicenseOnLicenseActivateEvent CascadeCygLicenseOnLicenseActivateEventReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygLicenseOnLicenseActivateEvent(int result, int reason, int error, int number)
        {
            CascadeCygLicenseOnLicenseActivateEventReceived(result, reason, error, number);
        }
        public event DelegateCygLicenseOnLicenseDeActivateEvent CascadeCygLicenseOnLicenseDeActivateEventReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygLicenseOnLicenseDeActivateEvent(int result, int reason, int error, int number)
        {
            CascadeCygLicenseOnLicenseDeActivateEventReceived(result, reason, error, number);
        }
        /// <summary>
        /// ForcedDeActivate carries no arguments.
        /// </summary>
        public event DelegateCygLicenseOnLicenseForcedDeActivateEvent CascadeCygLicenseOnLicenseForcedDeActivateEventReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygLicenseOnLicenseForcedDeActivateEvent()
        {
            CascadeCygLicenseOnLicenseForcedDeActivateEventReceived();
        }
        /// <summary>
        /// The data-conference events start here with their own license pair, followed by events
        /// for start, invitation, reply, membership, end and errors.
        /// </summary>
        public event DelegateCygDataConferenceOnLicenseActivate CascadeCygDataConferenceOnLicenseActivateReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygDataConferenceOnLicenseActivate(int result)
        {
            CascadeCygDataConferenceOnLicenseActivateReceived(result);
        }
        public event DelegateCygDataConferenceOnLicenseDeActivate CascadeCygDataConferenceOnLicenseDeActivateReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygDataConferenceOnLicenseDeActivate(int result)
        {
            CascadeCygDataConferenceOnLicenseDeActivateReceived(result);
        }
        public event DelegateCygDataConferenceOnStart CascadeCygDataConferenceOnStartReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygDataConferenceOnStart(int startCode)
        {
            CascadeCygDataConferenceOnStartReceived(startCode);
        }
        /// <summary>
        /// Invite and InviteCancel share the (gId, masterExtension, masterIpAddress) signature but
        /// are separate events.
        /// </summary>
        public event DelegateCygDataConferenceOnInvite CascadeCygDataConferenceOnInviteReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygDataConferenceOnInvite(string gId, string masterExtension, string masterIpAddress)
        {
            CascadeCygDataConferenceOnInviteReceived(gId, masterExtension, masterIpAddress);
        }
        public event DelegateCygDataConferenceOnInviteCancel CascadeCygDataConferenceOnInviteCancelReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygDataConferenceOnInviteCancel(string gId, string masterExtension, string masterIpAddress)
        {
            CascadeCygDataConferenceOnInviteCancelReceived(gId, masterExtension, masterIpAddress);
        }
        /// <summary>
        /// Reply carries answerCode, answerExtension and answerIpAddress, while ReplyToInvite next
        /// carries only replyCode.
        /// </summary>
        public event DelegateCygDataConferenceOnReply CascadeCygDataConferenceOnReplyReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygDataConferenceOnReply(int answerCode, string answerExtension, string answerIpAddress)
        {
            CascadeCygDataConferenceOnReplyReceived(answerCode, answerExtension, answerIpAddress);
        }
        public event DelegateCygDataConferenceOnReplyToInvite CascadeCygDataConferenceOnReplyToInviteReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygDataConferenceOnReplyToInvite(int replyCode)
        {
            CascadeCygDataConferenceOnReplyToInviteReceived(replyCode);
        }
        /// <summary>
        /// AddMember, End and EndRequest have no arguments.
        /// </summary>
        public event DelegateCygDataConferenceOnAddMember CascadeCygDataConferenceOnAddMemberReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygDataConferenceOnAddMember()
        {
            CascadeCygDataConferenceOnAddMemberReceived();
        }
        public event DelegateCygDataConferenceOnEnd CascadeCygDataConferenceOnEndReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygDataConferenceOnEnd()
        {
            CascadeCygDataConferenceOnEndReceived();
        }
        public event DelegateCygDataConferenceOnLeave CascadeCygDataConferenceOnLeaveReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygDataConferenceOnLeave(string leaveExtension, string leaveIpAddress)
        {
            CascadeCygDataConferenceOnLeaveReceived(leaveExtension, leaveIpAddress);
        }
        /// <summary>
        /// MemberList passes five object values, and this class does not check that they have
        /// matching lengths or types.
        /// </summary>
        public event DelegateCygDataConferenceOnMemberList CascadeCygDataConferenceOnMemberListReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygDataConferenceOnMemberList(object memberUserName, object memberIpAddress, object memberExtension, object memberParticipate, object memberIsMaster)
        {
            CascadeCygDataConferenceOnMemberListReceived(memberUserName, memberIpAddress, memberExtension, memberParticipate, memberIsMaster);
        }
        public event DelegateCygDataConferenceOnEndRequest CascadeCygDataConferenceOnEndRequestReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygDataConferenceOnEndRequest()
        {
            CascadeCygDataConferenceOnEndRequestReceived();
        }
        /// <summary>
        /// ErrorInfo puts errorCode before gId and ipAddress.
        /// </summary>
        public event DelegateCygDataConferenceOnErrorInfo CascadeCygDataConferenceOnErrorInfoReceived;
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CascadeCygDataConferenceOnErrorInfo(int errorCode, string gId, string ipAddress)
        {
            CascadeCygDataConferenceOnErrorInfoReceived(errorCode, gId, ipAddress);
        }

        /// <summary>
        /// Remoting calls this when the object is first marshalled, to obtain its lease, so the
        /// override sets the lifetime of the instance that every proxy reaches.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            // The base method returns the default lease as object, so it is cast to ILease to
            // change its settings.
            System.Runtime.Remoting.Lifetime.ILease lease =
                (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
            // Lease properties can be changed only while the lease is in the Initial state, and
            // setting them later throws, so the change is guarded.
            if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
            {
                // A zero initial lease time means the lease never expires. The instance is
                // therefore not disconnected after a period without calls, and attached handlers
                // stay in place.
                lease.InitialLeaseTime = TimeSpan.Zero;
            }
            // The lease is returned with its new setting, and Remoting then uses it for this
            // instance.
            return lease;
        }
    }
}
