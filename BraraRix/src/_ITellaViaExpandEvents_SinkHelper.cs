#pragma warning disable 1591

namespace BraraRix {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    ///Stores information for managing event listeners for the specified event interface
    ///</summary>
    [TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _ITellaViaExpandEvents_SinkHelper : _ITellaViaExpandEvents {
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneStateOffhookRequest event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneStateOffhookRequestEventHandler m_OnPhoneStateOffhookRequestDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnCallingPartyList event
        ///</summary>
        public _ITellaViaExpandEvents_OnCallingPartyListEventHandler m_OnCallingPartyListDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnTermInfoList event
        ///</summary>
        public _ITellaViaExpandEvents_OnTermInfoListEventHandler m_OnTermInfoListDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnTermInfo event
        ///</summary>
        public _ITellaViaExpandEvents_OnTermInfoEventHandler m_OnTermInfoDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnFtpEvent event
        ///</summary>
        public _ITellaViaExpandEvents_OnFtpEventEventHandler m_OnFtpEventDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneStateDisplay event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneStateDisplayEventHandler m_OnPhoneStateDisplayDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneStateConnected event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneStateConnectedEventHandler m_OnPhoneStateConnectedDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneStateDisConnected event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneStateDisConnectedEventHandler m_OnPhoneStateDisConnectedDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneButtonInfo event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneButtonInfoEventHandler m_OnPhoneButtonInfoDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneButtonState event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneButtonStateEventHandler m_OnPhoneButtonStateDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneStateHandsetHookSwitch event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneStateHandsetHookSwitchEventHandler m_OnPhoneStateHandsetHookSwitchDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneStateHandsetVolume event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneStateHandsetVolumeEventHandler m_OnPhoneStateHandsetVolumeDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneStateHeadsetHookSwitch event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneStateHeadsetHookSwitchEventHandler m_OnPhoneStateHeadsetHookSwitchDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneStateHeadsetVolume event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneStateHeadsetVolumeEventHandler m_OnPhoneStateHeadsetVolumeDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneStateSpeakerHookSwitch event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneStateSpeakerHookSwitchEventHandler m_OnPhoneStateSpeakerHookSwitchDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneStateSpeakerVolume event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneStateSpeakerVolumeEventHandler m_OnPhoneStateSpeakerVolumeDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneStateLamp event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneStateLampEventHandler m_OnPhoneStateLampDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneStateRing event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneStateRingEventHandler m_OnPhoneStateRingDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnMessageWaiting event
        ///</summary>
        public _ITellaViaExpandEvents_OnMessageWaitingEventHandler m_OnMessageWaitingDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneButtonControlResult event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneButtonControlResultEventHandler m_OnPhoneButtonControlResultDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneSetDisplayResult event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneSetDisplayResultEventHandler m_OnPhoneSetDisplayResultDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneSetButtonInfoResult event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneSetButtonInfoResultEventHandler m_OnPhoneSetButtonInfoResultDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneSetHookSwitchResult event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneSetHookSwitchResultEventHandler m_OnPhoneSetHookSwitchResultDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneSetLampResult event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneSetLampResultEventHandler m_OnPhoneSetLampResultDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneSetRingResult event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneSetRingResultEventHandler m_OnPhoneSetRingResultDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneSetVolumeResult event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneSetVolumeResultEventHandler m_OnPhoneSetVolumeResultDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneSetStatusMessagesResult event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneSetStatusMessagesResultEventHandler m_OnPhoneSetStatusMessagesResultDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneDisplayControlResult event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneDisplayControlResultEventHandler m_OnPhoneDisplayControlResultDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnPhoneLampControlResult event
        ///</summary>
        public _ITellaViaExpandEvents_OnPhoneLampControlResultEventHandler m_OnPhoneLampControlResultDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnRtpEncryptionStatus event
        ///</summary>
        public _ITellaViaExpandEvents_OnRtpEncryptionStatusEventHandler m_OnRtpEncryptionStatusDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnResetTerminalResult event
        ///</summary>
        public _ITellaViaExpandEvents_OnResetTerminalResultEventHandler m_OnResetTerminalResultDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnSystemDateTime event
        ///</summary>
        public _ITellaViaExpandEvents_OnSystemDateTimeEventHandler m_OnSystemDateTimeDelegate;
        
        /// <summary>
        ///Event handler for the delegate of the OnShortcutIconUpdate event
        ///</summary>
        public _ITellaViaExpandEvents_OnShortcutIconUpdateEventHandler m_OnShortcutIconUpdateDelegate;
        
        /// <summary>
        ///Connection point cookie
        ///</summary>
        public int m_dwCookie;
        
        /// <summary>
        ///Sink helper for the event OnPhoneStateOffhookRequest
        ///</summary>
        public void OnPhoneStateOffhookRequest() {
            // This null check is the rule every forwarding method follows. An event with no
            // registered handler returns at once and nothing reaches the host, so the component
            // never sees an exception caused by a missing handler.
            if ((this.m_OnPhoneStateOffhookRequestDelegate != null)) {
                // The handler runs on whatever thread the COM component uses to raise the event.
                // Any exception the handler throws goes back to the caller through interop instead
                // of being caught here.
                this.m_OnPhoneStateOffhookRequestDelegate();
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnCallingPartyList
        ///</summary>
        public void OnCallingPartyList(int a, object b, object c, object d, object e, object f) {
            // The five object arguments are passed on exactly as they came in, with no unpacking
            // or type checks. Their types and contents are whatever the component sends, and they
            // may be arrays or null.
            if ((this.m_OnCallingPartyListDelegate != null)) {
                // The argument order is kept exactly as received. Changing the order here would
                // quietly mix up values, because several arguments share the type object and the
                // compiler could not catch it.
                this.m_OnCallingPartyListDelegate(a, b, c, d, e, f);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnTermInfoList
        ///</summary>
        public void OnTermInfoList(string a, int b, object c, object d, object e, object f, object g, object h) {
            // The six object arguments arrive untyped and are passed on unchanged. It is up to the
            // handler to check their types and contents, including whether any of them are null.
            if ((this.m_OnTermInfoListDelegate != null)) {
                // The eight arguments are forwarded in the same order as the interface method
                // declares them.
                this.m_OnTermInfoListDelegate(a, b, c, d, e, f, g, h);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnTermInfo
        ///</summary>
        public void OnTermInfo(string a, int b, string c, int d, string e, int f) {
            // The string and int arguments alternate in this signature. The delegate must match
            // them position by position, or the call will not compile.
            if ((this.m_OnTermInfoDelegate != null)) {
                this.m_OnTermInfoDelegate(a, b, c, d, e, f);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnFtpEvent
        ///</summary>
        public void OnFtpEvent(int a) {
            // This handler receives a single int as its only data and gets no extra context with
            // it.
            if ((this.m_OnFtpEventDelegate != null)) {
                this.m_OnFtpEventDelegate(a);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneStateDisplay
        ///</summary>
        public void OnPhoneStateDisplay(string a) {
            // The display text is passed through unchanged, and it may be null or empty if the
            // component sends that.
            if ((this.m_OnPhoneStateDisplayDelegate != null)) {
                this.m_OnPhoneStateDisplayDelegate(a);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneStateConnected
        ///</summary>
        public void OnPhoneStateConnected() {
            // This event carries no arguments, so the handler only learns that the event happened.
            if ((this.m_OnPhoneStateConnectedDelegate != null)) {
                this.m_OnPhoneStateConnectedDelegate();
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneStateDisConnected
        ///</summary>
        public void OnPhoneStateDisConnected() {
            // This event also carries no arguments, like OnPhoneStateConnected.
            if ((this.m_OnPhoneStateDisConnectedDelegate != null)) {
                this.m_OnPhoneStateDisConnectedDelegate();
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneButtonInfo
        ///</summary>
        public void OnPhoneButtonInfo(int a, string b, string c) {
            // The int and the two strings are passed through in the order received.
            if ((this.m_OnPhoneButtonInfoDelegate != null)) {
                this.m_OnPhoneButtonInfoDelegate(a, b, c);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneButtonState
        ///</summary>
        public void OnPhoneButtonState(int a, int b) {
            // Both ints are passed on without any range check.
            if ((this.m_OnPhoneButtonStateDelegate != null)) {
                this.m_OnPhoneButtonStateDelegate(a, b);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneStateHandsetHookSwitch
        ///</summary>
        public void OnPhoneStateHandsetHookSwitch(int a) {
            // Handset, headset and speaker each have their own hook switch event and their own
            // volume event. Each of these forwards one int with no checks, so a handler is needed
            // for each device it wants to hear about.
            if ((this.m_OnPhoneStateHandsetHookSwitchDelegate != null)) {
                this.m_OnPhoneStateHandsetHookSwitchDelegate(a);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneStateHandsetVolume
        ///</summary>
        public void OnPhoneStateHandsetVolume(int a) {
            // The volume value is passed through exactly as the component reports it, without
            // clamping or scaling.
            if ((this.m_OnPhoneStateHandsetVolumeDelegate != null)) {
                this.m_OnPhoneStateHandsetVolumeDelegate(a);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneStateHeadsetHookSwitch
        ///</summary>
        public void OnPhoneStateHeadsetHookSwitch(int a) {
            // This is the headset counterpart of the handset hook switch event and follows the
            // same rule.
            if ((this.m_OnPhoneStateHeadsetHookSwitchDelegate != null)) {
                this.m_OnPhoneStateHeadsetHookSwitchDelegate(a);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneStateHeadsetVolume
        ///</summary>
        public void OnPhoneStateHeadsetVolume(int a) {
            // This is the headset counterpart of the handset volume event.
            if ((this.m_OnPhoneStateHeadsetVolumeDelegate != null)) {
                this.m_OnPhoneStateHeadsetVolumeDelegate(a);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneStateSpeakerHookSwitch
        ///</summary>
        public void OnPhoneStateSpeakerHookSwitch(int a) {
            // This is the speaker counterpart of the handset hook switch event.
            if ((this.m_OnPhoneStateSpeakerHookSwitchDelegate != null)) {
                this.m_OnPhoneStateSpeakerHookSwitchDelegate(a);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneStateSpeakerVolume
        ///</summary>
        public void OnPhoneStateSpeakerVolume(int a) {
            // This is the speaker counterpart of the handset volume event.
            if ((this.m_OnPhoneStateSpeakerVolumeDelegate != null)) {
                this.m_OnPhoneStateSpeakerVolumeDelegate(a);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneStateLamp
        ///</summary>
        public void OnPhoneStateLamp(int a, int b, int c) {
            // The three ints are forwarded in the same order as they were received.
            if ((this.m_OnPhoneStateLampDelegate != null)) {
                this.m_OnPhoneStateLampDelegate(a, b, c);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneStateRing
        ///</summary>
        public void OnPhoneStateRing(int a, int b, int c) {
            // These three ints are forwarded in their original order as well, like in
            // OnPhoneStateLamp.
            if ((this.m_OnPhoneStateRingDelegate != null)) {
                this.m_OnPhoneStateRingDelegate(a, b, c);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnMessageWaiting
        ///</summary>
        public void OnMessageWaiting() {
            // This event has no arguments.
            if ((this.m_OnMessageWaitingDelegate != null)) {
                this.m_OnMessageWaitingDelegate();
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneButtonControlResult
        ///</summary>
        public void OnPhoneButtonControlResult(int a, int b) {
            // All of the result events below pass two ints through unchanged. No result is judged
            // to be success or failure here, so the handler must read the values itself.
            if ((this.m_OnPhoneButtonControlResultDelegate != null)) {
                this.m_OnPhoneButtonControlResultDelegate(a, b);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneSetDisplayResult
        ///</summary>
        public void OnPhoneSetDisplayResult(int a, int b) {
            // This result event passes its two ints on in the same way as
            // OnPhoneButtonControlResult.
            if ((this.m_OnPhoneSetDisplayResultDelegate != null)) {
                this.m_OnPhoneSetDisplayResultDelegate(a, b);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneSetButtonInfoResult
        ///</summary>
        public void OnPhoneSetButtonInfoResult(int a, int b) {
            // This result event passes its two ints on in the same way as
            // OnPhoneButtonControlResult.
            if ((this.m_OnPhoneSetButtonInfoResultDelegate != null)) {
                this.m_OnPhoneSetButtonInfoResultDelegate(a, b);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneSetHookSwitchResult
        ///</summary>
        public void OnPhoneSetHookSwitchResult(int a, int b) {
            // This result event passes its two ints on in the same way as
            // OnPhoneButtonControlResult.
            if ((this.m_OnPhoneSetHookSwitchResultDelegate != null)) {
                this.m_OnPhoneSetHookSwitchResultDelegate(a, b);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneSetLampResult
        ///</summary>
        public void OnPhoneSetLampResult(int a, int b) {
            // This result event passes its two ints on in the same way as
            // OnPhoneButtonControlResult.
            if ((this.m_OnPhoneSetLampResultDelegate != null)) {
                this.m_OnPhoneSetLampResultDelegate(a, b);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneSetRingResult
        ///</summary>
        public void OnPhoneSetRingResult(int a, int b) {
            // This result event passes its two ints on in the same way as
            // OnPhoneButtonControlResult.
            if ((this.m_OnPhoneSetRingResultDelegate != null)) {
                this.m_OnPhoneSetRingResultDelegate(a, b);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneSetVolumeResult
        ///</summary>
        public void OnPhoneSetVolumeResult(int a, int b) {
            // This result event passes its two ints on in the same way as
            // OnPhoneButtonControlResult.
            if ((this.m_OnPhoneSetVolumeResultDelegate != null)) {
                this.m_OnPhoneSetVolumeResultDelegate(a, b);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneSetStatusMessagesResult
        ///</summary>
        public void OnPhoneSetStatusMessagesResult(int a, int b) {
            // This result event passes its two ints on in the same way as
            // OnPhoneButtonControlResult.
            if ((this.m_OnPhoneSetStatusMessagesResultDelegate != null)) {
                this.m_OnPhoneSetStatusMessagesResultDelegate(a, b);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneDisplayControlResult
        ///</summary>
        public void OnPhoneDisplayControlResult(int a, int b) {
            // This result event passes its two ints on in the same way as
            // OnPhoneButtonControlResult.
            if ((this.m_OnPhoneDisplayControlResultDelegate != null)) {
                this.m_OnPhoneDisplayControlResultDelegate(a, b);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnPhoneLampControlResult
        ///</summary>
        public void OnPhoneLampControlResult(int a, int b) {
            // This result event passes its two ints on in the same way as
            // OnPhoneButtonControlResult.
            if ((this.m_OnPhoneLampControlResultDelegate != null)) {
                this.m_OnPhoneLampControlResultDelegate(a, b);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnRtpEncryptionStatus
        ///</summary>
        public void OnRtpEncryptionStatus(int a) {
            // This event forwards a single int status unchanged.
            if ((this.m_OnRtpEncryptionStatusDelegate != null)) {
                this.m_OnRtpEncryptionStatusDelegate(a);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnResetTerminalResult
        ///</summary>
        public void OnResetTerminalResult(int a, int b) {
            // The two ints are passed through without being interpreted here.
            if ((this.m_OnResetTerminalResultDelegate != null)) {
                this.m_OnResetTerminalResultDelegate(a, b);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnSystemDateTime
        ///</summary>
        public void OnSystemDateTime(string a, string b, string c, string d, string e, string f, string g) {
            // All seven values arrive as strings and are forwarded as they are. They are not
            // parsed into a date or time here, so any format or validation is left to the handler.
            if ((this.m_OnSystemDateTimeDelegate != null)) {
                this.m_OnSystemDateTimeDelegate(a, b, c, d, e, f, g);
            }
        }
        
        /// <summary>
        ///Sink helper for the event OnShortcutIconUpdate
        ///</summary>
        public void OnShortcutIconUpdate(int a, int b) {
            // The two ints are forwarded in the order received.
            if ((this.m_OnShortcutIconUpdateDelegate != null)) {
                this.m_OnShortcutIconUpdateDelegate(a, b);
            }
        }
        
        /// <summary>
        /// Only code inside this assembly can create a sink, so the sink is always built by the
        /// interop layer. It starts with no handlers and a cookie of zero, which means it is not
        /// yet registered with a connection point.
        /// </summary>
        internal _ITellaViaExpandEvents_SinkHelper() {
            // The cookie stays zero until the connection point hands back a real value after
            // Advise. The same value must be passed to Unadvise to detach this sink, so it must
            // not be overwritten while the sink is attached.
            this.m_dwCookie = 0;
            // Every handler starts out null, so any event raised before the host sets a delegate
            // is silently dropped rather than failing. Each handler is set to null explicitly
            // here, though a new object would already hold null in these fields.
            this.m_OnPhoneStateOffhookRequestDelegate = null;
            this.m_OnCallingPartyListDelegate = null;
            this.m_OnTermInfoListDelegate = null;
            this.m_OnTermInfoDelegate = null;
            this.m_OnFtpEventDelegate = null;
            this.m_OnPhoneStateDisplayDelegate = null;
            this.m_OnPhoneStateConnectedDelegate = null;
            this.m_OnPhoneStateDisConnectedDelegate = null;
            this.m_OnPhoneButtonInfoDelegate = null;
            this.m_OnPhoneButtonStateDelegate = null;
            this.m_OnPhoneStateHandsetHookSwitchDelegate = null;
            this.m_OnPhoneStateHandsetVolumeDelegate = null;
            this.m_OnPhoneStateHeadsetHookSwitchDelegate = null;
            this.m_OnPhoneStateHeadsetVolumeDelegate = null;
            this.m_OnPhoneStateSpeakerHookSwitchDelegate = null;
            this.m_OnPhoneStateSpeakerVolumeDelegate = null;
            this.m_OnPhoneStateLampDelegate = null;
            this.m_OnPhoneStateRingDelegate = null;
            this.m_OnMessageWaitingDelegate = null;
            this.m_OnPhoneButtonControlResultDelegate = null;
            this.m_OnPhoneSetDisplayResultDelegate = null;
            this.m_OnPhoneSetButtonInfoResultDelegate = null;
            this.m_OnPhoneSetHookSwitchResultDelegate = null;
            this.m_OnPhoneSetLampResultDelegate = null;
            this.m_OnPhoneSetRingResultDelegate = null;
            this.m_OnPhoneSetVolumeResultDelegate = null;
            this.m_OnPhoneSetStatusMessagesResultDelegate = null;
            this.m_OnPhoneDisplayControlResultDelegate = null;
            this.m_OnPhoneLampControlResultDelegate = null;
            this.m_OnRtpEncryptionStatusDelegate = null;
            this.m_OnResetTerminalResultDelegate = null;
            this.m_OnSystemDateTimeDelegate = null;
            this.m_OnShortcutIconUpdateDelegate = null;
        }
    }
}
