/*
 * Drives ACD agent actions and a voice-mail channel through the line's device-specific request
 * interface, and reports voice-mail results to subscribers as events. ACD actions are short text
 * commands ("AL:", "AS:", "AM:", "AE:") sent with m_Line.SendDevSpecific and followed by
 * waitForReply. When a login key or emergency key is configured, simulated key presses are used
 * instead. Voice-mail traffic goes through two pinned 258-byte buffers that VmInitialize creates,
 * "SR:" for responses and "RD:" for events, so VmInitialize must run before VmGetEvent or
 * VmGetResponse use them. Outcomes are wrapped in DevEventArgs for QueueEvent, and the Fire
 * methods deliver them to handler lists that are guarded either by _EventLock or by
 * compare-exchange loops.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Threading;
using OandM;
using ElriNia;
using MimeVio;
using Vision.Data;

namespace TorvoTix.CtiServer
{
    public partial class CALTETIXDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, ILineListener, IPhoneListener, IVoiceMail
    {
        /// <summary>
        /// Accepts either a VmEventArgs that wraps VmMessageArgs or a bare VmMessageArgs. For any
        /// other state, or a wrapper whose Args is some other type, handlers are still invoked with
        /// null.
        /// </summary>
        public void FireVmMsgInfo(object state)
        {
            VmMessageArgs args = null;
            if (state is VmEventArgs)
            {
                VmEventArgs evt = state as VmEventArgs;
                args = evt.Args as VmMessageArgs;
            }
            else if (state is VmMessageArgs)
            {
                args = (VmMessageArgs)state;
            }
            // When no handler is subscribed, nothing is called and the unpacked args are
            // discarded.
            if (_VmMsgInfoHandler != null)
            {
                Delegate[] inv;
                lock (_EventLock)
                {
                    try
                    {
                        // The invocation list is copied under _EventLock, the same lock the
                        // OnVmMessageInfo accessors take. Handlers then run outside the lock on
                        // that copy, so a concurrent subscribe or unsubscribe cannot change the
                        // list mid-loop.
                        inv = _VmMsgInfoHandler.GetInvocationList();
                    }
                    catch
                    {
                        inv = null;
                    }
                }
                if (inv == null)
                {
                    return;
                }
                foreach (Delegate del in inv)
                {
                    VmMessageEvent handler = (VmMessageEvent)del;
                    try
                    {
                        handler(args);
                    }
                    catch
                    {
                        // A handler that throws is unsubscribed through the event's remove
                        // accessor and the loop continues, so one failing subscriber cannot block
                        // delivery to the rest.
                        OnVmMessageInfo -= handler;
                    }
                }
            }
        }
        /// <summary>
        /// Same snapshot-and-invoke pattern as FireVmMsgInfo, but the state argument is ignored and
        /// handlers take no arguments.
        /// </summary>
        public void FireVmPlayFinished(object state)
        {
            if (_VmPlayFinished != null)
            {
                Delegate[] inv;
                lock (_EventLock)
                {
                    try
                    {
                        inv = _VmPlayFinished.GetInvocationList();
                    }
                    catch
                    {
                        inv = null;
                    }
                }
                if (inv == null)
                {
                    return;
                }
                foreach (Delegate del in inv)
                {
                    VmVoidEvent handler = (VmVoidEvent)del;
                    try
                    {
                        handler();
                    }
                    catch
                    {
                        // A throwing handler is dropped for all later VmPlayFinished
                        // notifications, not just this one.
                        OnVmPlayFinished -= handler;
                    }
                }
            }
        }
        /// <summary>
        /// Relays one reply to a client, chosen by priority: Response first, else Button, else
        /// ReturnCode. Only the first non-null field is sent, and if all three are null nothing is
        /// sent.
        /// </summary>
        internal void SendPhoneMsgResponse(object state)
        {
            try
            {
                // A state that is not PhoneMsgShimArgs throws here and ends up in the catch below.
                PhoneMsgShimArgs pa = (PhoneMsgShimArgs)state;
                if (pa.Response != null)
                {
                    pa.Client.PhoneResponse(pa.Response);
                }
                else if (pa.Button != null)
                {
                    pa.Client.PhoneKeyPress(pa.Button);
                }
                else if (pa.ReturnCode != null)
                {
                    pa.Client.RequestError(pa.ReturnCode);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the code that queued this call never learns that
                // delivery failed.
                log("SendPhoneMsgResponse Error: " + ex.Message, true);
            }
        }
        public AcdButtons AcdCommands
        {
            get
            {
                return m_acdCommands;
            }
        }
        /// <summary>
        /// Reports false whenever no login key is configured (loginKey zero or below), whatever
        /// loggedIn holds.
        /// </summary>
        public bool AcdIsLoggedIn
        {
            get
            {
                bool result = false;
                if (loginKey > 0)
                {
                    result = loggedIn;
                }
                return result;
            }
        }
        public AcdAgentStates AcdState
        {
            get
            {
                return m_acdState;
            }
        }
        /// <summary>
        /// Null id or aic are treated as empty strings. The result is true only when the final
        /// confirmation wait succeeds.
        /// </summary>
        public bool AcdLogin(String id, String aic)
        {
            bool result = false;
            if (id == null)
            {
                id = String.Empty;
            }
            if (aic == null)
            {
                aic = String.Empty;
            }
            // The key-press path is taken only when an AIC is given, the agent is not in the Out
            // state and a login key is configured. Every other case, including a plain login with
            // no AIC, sends the AL:1 command.
            if (!String.IsNullOrEmpty(aic) && m_acdState != AcdAgentStates.Out && loginKey>0)
            {   // don't use reference count
                // adding an AIC to an existing agent login also can be accomplished with Login Key
                log(String.Format("AcdLogin: Add AIC {0} to existing agent login", aic));
                List<ButtonIds> buttons = new List<ButtonIds>();
                // Each AIC character maps to the button whose ButtonIds value is its index in
                // DIALPAD. Characters not found in DIALPAD are dropped, so an AIC with none of
                // them presses no keys and returns false.
                for (int i = 0; i < aic.Length; i++)
                {
                    int x = CALTETIXDevice.DIALPAD.IndexOf(aic[i]);
                    if (x >= 0)
                    {
                        ButtonIds bid = (ButtonIds)x;
                        buttons.Add(bid);
                    }
                }
                if (buttons.Count > 0)
                {
                    // Order matters: first the login key, then Dialpad0, then the digits. Each press
                    // waits for confirmation before the next one.
                    keyPress(loginKey);
                    // If the login key press or the Dialpad0 press is not confirmed, no digits are
                    // sent and the method returns false.
                    if (waitForKeyPress())
                    {
                        KeyPress(ButtonIds.Dialpad0);
                        if (waitForKeyPress())
                        {
                            foreach (ButtonIds button in buttons)
                            {
                                KeyPress(button);
                                // result is overwritten for every digit, so the return value is
                                // the outcome of the wait after the last digit.
                                result = waitForKeyPress();
                            }
                        }
                    }
                }
            }
            else
            {
                // Builds AL:1=<id>=<aic>; for example, id 4711 with no AIC gives AL:1=4711=.
                string cmd = String.Format("AL:1={0}={1}", id, aic);
                log(String.Format("AcdLogin: {0}/{1} ({2})", id, aic, cmd));
                // SendDevSpecific yields a negative error code on failure, which is logged in hex.
                // Any other value is kept in replyPending before waitForReply is called.
                replyPending = m_Line.SendDevSpecific(cmd);
                if (replyPending < 0)
                {
                    log("AcdLogin failed: " + Convert.ToString(replyPending, 16));
                }
                else
                {
                    result = waitForReply();
                }
            }
            return result;
        }
        /// <summary>
        /// Sends AL:0== with empty id and AIC fields. Returns the waitForReply outcome, or false if
        /// the request was rejected.
        /// </summary>
        public bool AcdLogout()
        {
            bool result = false;
            String cmd = "AL:0==";
            log("AcdLogout: " + cmd);
            replyPending = m_Line.SendDevSpecific(cmd);
            if (replyPending < 0)
            {
                log("AcdLogout failed: " + Convert.ToString(replyPending, 16));
            }
            else
            {
                result = waitForReply();
            }
            return result;
        }
        public bool AcdSetAgentState(AcdAgentStates state)
        {
            bool result = false;
            // The command carries the enum's integer value, so a state whose value is 2 becomes
            // AS:2.
            int s = (int)state;
            String cmd = String.Format("AS:{0}", s);
            log(String.Format("AcdSetAgentState: {0} ({1})", state, cmd));
            // Same send-then-wait pattern as AcdLogin; a rejected request returns false without
            // waiting.
            replyPending = m_Line.SendDevSpecific(cmd);
            if (replyPending < 0)
            {
                log("AcdSetAgentState failed: " + Convert.ToString(replyPending, 16));
            }
            else
            {
                result = waitForReply();
            }
            return result;
        }
        public bool AcdCallMonitor(String ext)
        {
            bool result = false;
            log("AcdCallMonitor: " + ext);
            // A null ext formats as an empty string, giving AM:.
            String cmd = String.Format("AM:{0}", ext);
            replyPending = m_Line.SendDevSpecific(cmd);
            if (replyPending < 0)
            {
                log("AcdCallMonitor failed: " + Convert.ToString(replyPending, 16));
            }
            else
            {
                result = waitForReply();
            }
            return result;
        }
        /// <summary>
        /// With an emergency key configured, the emergency is raised only by pressing that key, and
        /// mode and info are not sent. Otherwise the AE command is used. A null info is treated as
        /// empty.
        /// </summary>
        public bool AcdEmergencyCall(AcdEmergencyModes mode, String info)
        {
            bool result = false;
            int md = (int)mode;
            if (info == null)
            {
                info = String.Empty;
            }
            log("AcdEmergencyCall: " + mode.ToString());
            if (emgKey > 0)
            {
                // Pressed as the line key offset from LineKey1 (key 28). For example, emgKey 30 presses
                // LineKey1 + 2.
                KeyPress(ButtonIds.LineKey1 + (emgKey-FIRST_LINEKEY));
                result = waitForKeyPress();
            }
            else
            {
                // The mode value and info are joined with no separator, so mode 1 with info abc
                // gives AE:1abc.
                String cmd = String.Format("AE:{0}{1}", md, info);
                replyPending = m_Line.SendDevSpecific(cmd);
                if (replyPending < 0)
                {
                    log("AcdEmergencyCall failed: " + Convert.ToString(replyPending, 16));
                }
                result = waitForReply();
            }
            return result;
        }
        #region Events
        /// <summary>
        /// add uses Monitor.Enter with lockTaken so that Exit runs only if the lock was actually
        /// acquired. remove uses a plain lock on the same _EventLock, which FireVmPlayFinished also
        /// takes when it copies the list.
        /// </summary>
        public event VmVoidEvent OnVmPlayFinished
        {
            add
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(_EventLock, ref lockTaken);
                    _VmPlayFinished = (VmVoidEvent)Delegate.Combine(_VmPlayFinished, value);
                }
                finally
                {
                    if (lockTaken)
                        System.Threading.Monitor.Exit(_EventLock);
                }
            }
            // Removing a handler that was never added leaves the delegate unchanged, and removing
            // the last one sets it to null.
            remove
            {
                lock (_EventLock)
                {
                    _VmPlayFinished = (VmVoidEvent)Delegate.Remove(_VmPlayFinished, value);
                }
            }
        }
        /// <summary>
        /// Backing delegate for OnVmRecordingFinished, updated without any lock by the loop below.
        /// </summary>
        private VmRecordingEvent _VmRecordingFinished;
        /// <summary>
        /// Each accessor builds a new combined or reduced delegate and publishes it with
        /// Interlocked.CompareExchange. If another thread replaced the field between the read and
        /// the swap, CompareExchange returns that newer value and the loop retries on it, so
        /// concurrent subscriptions never overwrite each other.
        /// </summary>
        public event VmRecordingEvent OnVmRecordingFinished
        {
            add
            {
                VmRecordingEvent OnVmRecordingFinished2;
                VmRecordingEvent OnVmRecordingFinished3 = _VmRecordingFinished;
                do
                {
                    OnVmRecordingFinished2 = OnVmRecordingFinished3;
                    VmRecordingEvent value2 = (VmRecordingEvent)Delegate.Combine(OnVmRecordingFinished2, value);
                    OnVmRecordingFinished3 = Interlocked.CompareExchange<VmRecordingEvent>(ref _VmRecordingFinished, value2, OnVmRecordingFinished2);
                }
                while (OnVmRecordingFinished3 != OnVmRecordingFinished2);
            }
            // Same retry loop as add, using Delegate.Remove; a handler that is absent leaves the
            // field as it was.
            remove
            {
                VmRecordingEvent OnVmRecordingFinished2;
                VmRecordingEvent OnVmRecordingFinished3 = _VmRecordingFinished;
                do
                {
                    OnVmRecordingFinished2 = OnVmRecordingFinished3;
                    VmRecordingEvent value2 = (VmRecordingEvent)Delegate.Remove(OnVmRecordingFinished2, value);
                    OnVmRecordingFinished3 = Interlocked.CompareExchange<VmRecordingEvent>(ref _VmRecordingFinished, value2, OnVmRecordingFinished2);
                }
                while (OnVmRecordingFinished3 != OnVmRecordingFinished2);
            }
        }
        /// <summary>
        /// Shares _EventLock with FireVmMsgInfo, which calls this event's remove accessor to drop
        /// handlers that throw.
        /// </summary>
        public event VmMessageEvent OnVmMessageInfo
        {
            add
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(_EventLock, ref lockTaken);
                    _VmMsgInfoHandler = (VmMessageEvent)Delegate.Combine(_VmMsgInfoHandler, value);
                }
                finally
                {
                    if (lockTaken)
                        System.Threading.Monitor.Exit(_EventLock);
                }
            }
            remove
            {
                lock (_EventLock)
                {
                    _VmMsgInfoHandler = (VmMessageEvent)Delegate.Remove(_VmMsgInfoHandler, value);
                }
            }
        }
        /// <summary>
        /// Backing delegate for OnVmBoxInfo, kept by the same compare-exchange loop as
        /// _VmRecordingFinished rather than by _EventLock.
        /// </summary>
        private VmBoxInfoEvent _VmBoxInfo;
        public event VmBoxInfoEvent OnVmBoxInfo
        {
            add
            {
                VmBoxInfoEvent OnVmBoxInfo2;
                VmBoxInfoEvent OnVmBoxInfo3 = _VmBoxInfo;
                do
                {
                    OnVmBoxInfo2 = OnVmBoxInfo3;
                    VmBoxInfoEvent value2 = (VmBoxInfoEvent)Delegate.Combine(OnVmBoxInfo2, value);
                    // Example: thread A reads null and builds {A}; thread B swaps in {B} first;
                    // A's CompareExchange then returns {B}, which differs from null, so A loops
                    // and publishes {B, A}.
                    OnVmBoxInfo3 = Interlocked.CompareExchange<VmBoxInfoEvent>(ref _VmBoxInfo, value2, OnVmBoxInfo2);
                }
                while (OnVmBoxInfo3 != OnVmBoxInfo2);
            }
            // Removal retries the same way until the swap succeeds against an unchanged field.
            remove
            {
                VmBoxInfoEvent OnVmBoxInfo2;
                VmBoxInfoEvent OnVmBoxInfo3 = _VmBoxInfo;
                do
                {
                    OnVmBoxInfo2 = OnVmBoxInfo3;
                    VmBoxInfoEvent value2 = (VmBoxInfoEvent)Delegate.Remove(OnVmBoxInfo2, value);
                    OnVmBoxInfo3 = Interlocked.CompareExchange<VmBoxInfoEvent>(ref _VmBoxInfo, value2, OnVmBoxInfo2);
                }
                while (OnVmBoxInfo3 != OnVmBoxInfo2);
            }
        }
        /// <summary>
        /// Backing delegate for OnVmBoxCount, also updated lock-free.
        /// </summary>
        private VmBoxCountEvent _VmBoxCount;
        public event VmBoxCountEvent OnVmBoxCount
        {
            add
            {
                VmBoxCountEvent OnVmBoxCount2;
                VmBoxCountEvent OnVmBoxCount3 = _VmBoxCount;
                do
                {
                    OnVmBoxCount2 = OnVmBoxCount3;
                    VmBoxCountEvent value2 = (VmBoxCountEvent)Delegate.Combine(OnVmBoxCount2, value);
                    OnVmBoxCount3 = Interlocked.CompareExchange<VmBoxCountEvent>(ref _VmBoxCount, value2, OnVmBoxCount2);
                }
                while (OnVmBoxCount3 != OnVmBoxCount2);
            }
            remove
            {
                VmBoxCountEvent OnVmBoxCount2;
                VmBoxCountEvent OnVmBoxCount3 = _VmBoxCount;
                do
                {
                    OnVmBoxCount2 = OnVmBoxCount3;
                    VmBoxCountEvent value2 = (VmBoxCountEvent)Delegate.Remove(OnVmBoxCount2, value);
                    OnVmBoxCount3 = Interlocked.CompareExchange<VmBoxCountEvent>(ref _VmBoxCount, value2, OnVmBoxCount2);
                }
                while (OnVmBoxCount3 != OnVmBoxCount2);
            }
        }
        /// <summary>
        /// Guarded by _EventLock like OnVmMessageInfo, using the same lockTaken pattern for add.
        /// </summary>
        public event VmMessageCountEvent OnVmMessageCount
        {
            add
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(_EventLock, ref lockTaken);
                    _VmMsgCountHandler = (VmMessageCountEvent)Delegate.Combine(_VmMsgCountHandler, value);
                }
                finally
                {
                    if (lockTaken)
                        System.Threading.Monitor.Exit(_EventLock);
                }
            }
            remove
            {
                lock (_EventLock)
                {
                    _VmMsgCountHandler = (VmMessageCountEvent)Delegate.Remove(_VmMsgCountHandler, value);
                }
            }
        }
        /// <summary>
        /// Guarded by _EventLock. Its handlers receive the VmResult outcomes that VmGetResponse
        /// queues.
        /// </summary>
        public event VmResultEvent OnVmResult
        {
            add
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(_EventLock, ref lockTaken);
                    _VmResultHandler = (VmResultEvent)Delegate.Combine(_VmResultHandler, value);
                }
                finally
                {
                    if (lockTaken)
                        System.Threading.Monitor.Exit(_EventLock);
                }
            }
            remove
            {
                lock (_EventLock)
                {
                    _VmResultHandler = (VmResultEvent)Delegate.Remove(_VmResultHandler, value);
                }
            }
        }
        /// <summary>
        /// Backing delegate for OnVmConnectionEnded, updated lock-free by compare-exchange.
        /// </summary>
        private VmVoidEvent _VmConnectionEnded;
        public event VmVoidEvent OnVmConnectionEnded
        {
            add
            {
                VmVoidEvent OnVmConnectionEnded2;
                VmVoidEvent OnVmConnectionEnded3 = _VmConnectionEnded;
                do
                {
                    OnVmConnectionEnded2 = OnVmConnectionEnded3;
                    VmVoidEvent value2 = (VmVoidEvent)Delegate.Combine(OnVmConnectionEnded2, value);
                    OnVmConnectionEnded3 = Interlocked.CompareExchange<VmVoidEvent>(ref _VmConnectionEnded, value2, OnVmConnectionEnded2);
                }
                while (OnVmConnectionEnded3 != OnVmConnectionEnded2);
            }
            remove
            {
                VmVoidEvent OnVmConnectionEnded2;
                VmVoidEvent OnVmConnectionEnded3 = _VmConnectionEnded;
                do
                {
                    OnVmConnectionEnded2 = OnVmConnectionEnded3;
                    VmVoidEvent value2 = (VmVoidEvent)Delegate.Remove(OnVmConnectionEnded2, value);
                    OnVmConnectionEnded3 = Interlocked.CompareExchange<VmVoidEvent>(ref _VmConnectionEnded, value2, OnVmConnectionEnded2);
                }
                while (OnVmConnectionEnded3 != OnVmConnectionEnded2);
            }
        }
        /// <summary>
        /// Backing delegate for OnVmMessageBegin, updated lock-free by compare-exchange.
        /// </summary>
        private VmStringEvent _VmMessageBegin;
        public event VmStringEvent OnVmMessageBegin
        {
            add
            {
                VmStringEvent OnVmMessageBegin2;
                VmStringEvent OnVmMessageBegin3 = _VmMessageBegin;
                do
                {
                    OnVmMessageBegin2 = OnVmMessageBegin3;
                    VmStringEvent value2 = (VmStringEvent)Delegate.Combine(OnVmMessageBegin2, value);
                    OnVmMessageBegin3 = Interlocked.CompareExchange<VmStringEvent>(ref _VmMessageBegin, value2, OnVmMessageBegin2);
                }
                while (OnVmMessageBegin3 != OnVmMessageBegin2);
            }
            remove
            {
                VmStringEvent OnVmMessageBegin2;
                VmStringEvent OnVmMessageBegin3 = _VmMessageBegin;
                do
                {
                    OnVmMessageBegin2 = OnVmMessageBegin3;
                    VmStringEvent value2 = (VmStringEvent)Delegate.Remove(OnVmMessageBegin2, value);
                    OnVmMessageBegin3 = Interlocked.CompareExchange<VmStringEvent>(ref _VmMessageBegin, value2, OnVmMessageBegin2);
                }
                while (OnVmMessageBegin3 != OnVmMessageBegin2);
            }
        }
        /// <summary>
        /// Backing delegate for OnVmMessageEnd, updated lock-free by compare-exchange.
        /// </summary>
        private VmVoidEvent _VmMessageEnd;
        public event VmVoidEvent OnVmMessageEnd
        {
            add
            {
                VmVoidEvent OnVmMessageEnd2;
                VmVoidEvent OnVmMessageEnd3 = _VmMessageEnd;
                do
                {
                    OnVmMessageEnd2 = OnVmMessageEnd3;
                    VmVoidEvent value2 = (VmVoidEvent)Delegate.Combine(OnVmMessageEnd2, value);
                    OnVmMessageEnd3 = Interlocked.CompareExchange<VmVoidEvent>(ref _VmMessageEnd, value2, OnVmMessageEnd2);
                }
                while (OnVmMessageEnd3 != OnVmMessageEnd2);
            }
            remove
            {
                VmVoidEvent OnVmMessageEnd2;
                VmVoidEvent OnVmMessageEnd3 = _VmMessageEnd;
                do
                {
                    OnVmMessageEnd2 = OnVmMessageEnd3;
                    VmVoidEvent value2 = (VmVoidEvent)Delegate.Remove(OnVmMessageEnd2, value);
                    OnVmMessageEnd3 = Interlocked.CompareExchange<VmVoidEvent>(ref _VmMessageEnd, value2, OnVmMessageEnd2);
                }
                while (OnVmMessageEnd3 != OnVmMessageEnd2);
            }
        }
        /// <summary>
        /// Backing delegate for OnVmWaiting, updated lock-free by compare-exchange.
        /// </summary>
        private VmStringEvent _VmWaiting;
        public event VmStringEvent OnVmWaiting
        {
            add
            {
                VmStringEvent OnVmWaiting2;
                VmStringEvent OnVmWaiting3 = _VmWaiting;
                do
                {
                    OnVmWaiting2 = OnVmWaiting3;
                    VmStringEvent value2 = (VmStringEvent)Delegate.Combine(OnVmWaiting2, value);
                    OnVmWaiting3 = Interlocked.CompareExchange<VmStringEvent>(ref _VmWaiting, value2, OnVmWaiting2);
                }
                while (OnVmWaiting3 != OnVmWaiting2);
            }
            remove
            {
                VmStringEvent OnVmWaiting2;
                VmStringEvent OnVmWaiting3 = _VmWaiting;
                do
                {
                    OnVmWaiting2 = OnVmWaiting3;
                    VmStringEvent value2 = (VmStringEvent)Delegate.Remove(OnVmWaiting2, value);
                    OnVmWaiting3 = Interlocked.CompareExchange<VmStringEvent>(ref _VmWaiting, value2, OnVmWaiting2);
                }
                while (OnVmWaiting3 != OnVmWaiting2);
            }
        }
        /// <summary>
        /// Backing delegate for OnVmDoneWaiting, updated lock-free by compare-exchange.
        /// </summary>
        private VmStringEvent _VmDoneWaiting;
        public event VmStringEvent OnVmDoneWaiting
        {
            add
            {
                VmStringEvent OnVmDoneWaiting2;
                VmStringEvent OnVmDoneWaiting3 = _VmDoneWaiting;
                do
                {
                    OnVmDoneWaiting2 = OnVmDoneWaiting3;
                    VmStringEvent value2 = (VmStringEvent)Delegate.Combine(OnVmDoneWaiting2, value);
                    OnVmDoneWaiting3 = Interlocked.CompareExchange<VmStringEvent>(ref _VmDoneWaiting, value2, OnVmDoneWaiting2);
                }
                while (OnVmDoneWaiting3 != OnVmDoneWaiting2);
            }
            remove
            {
                VmStringEvent OnVmDoneWaiting2;
                VmStringEvent OnVmDoneWaiting3 = _VmDoneWaiting;
                do
                {
                    OnVmDoneWaiting2 = OnVmDoneWaiting3;
                    VmStringEvent value2 = (VmStringEvent)Delegate.Remove(OnVmDoneWaiting2, value);
                    OnVmDoneWaiting3 = Interlocked.CompareExchange<VmStringEvent>(ref _VmDoneWaiting, value2, OnVmDoneWaiting2);
                }
                while (OnVmDoneWaiting3 != OnVmDoneWaiting2);
            }
        }
        #endregion
        #region Private
        /// <summary>
        /// Drains m_vmEvtCount by fetching one event per count through the pinned RD: buffer and
        /// passing its text to VmProcessEvent. Holding VmLock serializes this with
        /// VmGetMessageInfo. VmInitialize must already have created m_vmEvent and its handle.
        /// </summary>
        internal void VmGetEvent(object state)
        {
            lock (VmLock)
            {
                while (m_vmEvtCount > 0)
                {
                    String text = String.Empty;
                    // Stamped before every fetch. This is the same time stamp that
                    // VmGetMessageInfo's 20-second timeout is measured from.
                    this.m_vmLastEventTime = DateTime.Now;
                    try
                    {
#pragma warning disable 612
                        m_vmEvtPtr = this.m_vmEvtHandle.AddrOfPinnedObject();
                        // Bytes from index 3 onward are reset to spaces, so the RD: prefix stays
                        // in place and leftover text from an earlier event cannot appear after a
                        // shorter new reply.
                        for (int i = 3; i < m_vmEvent.Length; i++)
                        {
                            m_vmEvent[i] = 0x20;
                        }
                        // The buffer is passed by address, so it must stay pinned. The reply is
                        // read back from this same buffer once waitForVM reports completion.
                        this.m_vmEvtPending = m_Line.SendDevSpecific(m_vmEvtPtr, m_vmEvent.Length);
#pragma warning restore 612
                        // Only a positive value counts as sent. Zero or a negative error code goes
                        // to the else branch, which logs it as a LineErrReturn name and in hex.
                        if (m_vmEvtPending > 0)
                        {
                            if (waitForVM(VM_TIMEOUT))
                            {
                                string s = Encoding.ASCII.GetString(m_vmEvent);
                                s = s.Trim();
                                // A trimmed reply of three characters or fewer holds only the
                                // prefix and is ignored. Otherwise the part after the prefix is
                                // the event; for example, RD:XYZ yields XYZ.
                                if (s.Length > 3)
                                {
                                    text = s.Substring(3);
                                    // process vm event
                                    VmClearEvent();
                                    // The text has already been copied into a string before the
                                    // buffer is blanked again, so VmProcessEvent works on the
                                    // string and not on the buffer.
                                    VmProcessEvent(text);
                                }
                            }
                            else
                            {
                                log("VmGetEvent Failed.  Response to request error", true);
                            }
                        }
                        else
                        {
                            LineErrReturn ler = (LineErrReturn)m_vmEvtPending;
                            log(String.Format("VmGetEvent Failed.  Unable to request event {0}/0x{1}", ler, Convert.ToString(m_vmEvtPending, 16)), true);
                        }
                    }
                    catch (Exception ex)
                    {
                        log("VmGetEvent Error: " + ex.Message, true);
                    }
                    // The count is decremented after every attempt, including failures and
                    // exceptions. A failed fetch is therefore not retried, and the loop always
                    // ends.
                    this.m_vmEvtCount--;
                }
            }
        }
        /// <summary>
        /// Skips the request while m_vmDetailsPending is set, which VmGetMessageInfo does after an
        /// OK reply to an ALL request. The unused state parameter gives it a void(object) callback
        /// shape.
        /// </summary>
        private void VmGetMsgDetails(object state)
        {
            if (!this.m_vmDetailsPending)
            {
                this.VmGetAllMessageInfo();
            }
            else
            {
                log("VmGetMsgDetails: Skip with pending request", true);
            }
        }
        /// <summary>
        /// Wrapper with a void(object) callback shape around VmGetMessageCounts; state is ignored.
        /// </summary>
        private void VmGetMsgCounts(object state)
        {
            VmGetMessageCounts();
        }
        /// <summary>
        /// Reads the reply to the preceding voice-mail request through the pinned SR: buffer. It
        /// always queues a VmResult event carrying that request id and 0 for an OK reply or -1
        /// otherwise. Returns the text after the prefix, or an empty string on any failure.
        /// </summary>
        internal string VmGetResponse()
        {
            String text = String.Empty;
            // The id is read before the SR: read request is sent, so it names the request made
            // before this call and not the read itself. This cast requires m_Line to be a CLine.
            int lastReq = ((CLine)m_Line).LastRequest;
            try
            {
                lock (this.VmRespLock)
                {
#pragma warning disable 612
                    this.m_vmRespPtr = this.m_vmRespHandle.AddrOfPinnedObject();
#pragma warning restore 612
                    VmClearResponse();
                    // A previous request that is still awaiting its reply is waited out first,
                    // because the new send overwrites replyPending.
                    if (replyPending > 0)
                    {
                        // finish replying on old request
                        this.waitForReply();
                    }
#pragma warning disable 612
                    // Same pinned-buffer exchange as VmGetEvent, but completion is awaited with
                    // waitForReply instead of waitForVM.
                    this.replyPending = m_Line.SendDevSpecific(this.m_vmRespPtr, this.m_vmResponse.Length);
#pragma warning restore 612
                    if (replyPending > 0)
                    {
                        if (this.waitForReply())
                        {
                            text = VmGetResponseText();
                        }
                        else
                        {
                            log("VmGetRespone Failed.  Response to request error", true);
                        }
                    }
                    else
                    {
                        LineErrReturn ler = (LineErrReturn)replyPending;
                        log(String.Format("VmGetResponse Failed.  Unable to request response {0}/0x{1}", ler, Convert.ToString(replyPending, 16)), true);
                    }
                }
            }
            catch (Exception ex)
            {
                log("VmGetResponse Error: " + ex.Message, true);
            }
            int ret = 0;
            // Empty text, from a failed send, a failed wait or an exception, also yields -1.
            // ToUpper makes the OK test case-insensitive.
            if (!text.ToUpper().StartsWith("OK"))
            {
                ret = -1;
            }
            VmResultArgs va = new VmResultArgs();
            va.RequestId = lastReq;
            va.Result = ret;
            VmEventArgs dt = new VmEventArgs(DevEventType.VmResult, va);
            // The event is queued rather than raised directly, so subscribers see it
            // asynchronously through QueueEvent.
            QueueEvent(new DevEventArgs(this, DevEventType.VmResult, dt));
            return text;
        }
#pragma warning disable 612
        /// <summary>
        /// Decodes the whole 258-byte buffer as ASCII, trims the space padding and strips the
        /// three-character prefix. A reply that is only the prefix gives an empty string. The
        /// logged value still includes the prefix.
        /// </summary>
        internal string VmGetResponseText()
        {
            String result = String.Empty;
            String s = Encoding.ASCII.GetString(m_vmResponse);
            s = s.Trim();
            if (s.Length > 3)
            {
                result = s.Substring(3);
            }
            log("VmGetResponseText = " + s);
            return result;
        }
#pragma warning restore 612
        /// <summary>
        /// Overwrites everything after the three-byte SR: prefix with ASCII spaces (0x20), which
        /// the readers' Trim removes; the prefix itself is never changed.
        /// </summary>
        internal void VmClearResponse()
        {
            for (int i = 3; i < m_vmResponse.Length; i++)
            {
                m_vmResponse[i] = 0x20;
            }
        }
        /// <summary>
        /// Counterpart of VmClearResponse for the RD: event buffer.
        /// </summary>
        internal void VmClearEvent()
        {
            for (int i = 3; i < m_vmEvent.Length; i++)
            {
                m_vmEvent[i] = 0x20;
            }
        }
        /// <summary>
        /// Single-digit numbers are only zero-padded, so 7 gives 007. Larger numbers have their
        /// decimal tens and units digits read as hexadecimal digits: 25 gives 16*2+5 = 37,
        /// formatted 037, and 10 gives 016.
        /// </summary>
        internal string VmConvertMsgNo(int num)
        {
            String msg;
            if (num < 10)
            {
                msg = num.ToString("000");
            }
            else
            {
                msg = ((16 * (num / 10)) + (num % 10)).ToString("000");
            }
            return msg;
        }
        /// <summary>
        /// Sends SD:AT!M=ML=&lt;msgNo&gt; under VmLock, waits for the voice-mail completion, then
        /// reads the result text through VmGetResponse. Returns true only when that text starts
        /// with OK. Exceptions are logged and give false.
        /// </summary>
        internal bool VmGetMessageInfo(String msgNo)
        {
            bool result = false;
            try
            {
                lock (VmLock)
                {
                    string cmd = "SD:AT!M=ML=" + msgNo;
                    log(String.Format("VmGetMessageInfo({0}) Cmd = {1}", msgNo, cmd));
                    this.m_vmLastEventTime = DateTime.Now;
                    this.m_vmEvtPending = m_Line.SendDevSpecific(cmd);
                    if (m_vmEvtPending > 0)
                    {
                        // The loop ends once m_vmEvtPending falls to zero or below, or when a
                        // 20-second wait fails and more than 20 seconds have passed since
                        // m_vmLastEventTime, which was set just before the send.
                        while (this.m_vmEvtPending > 0)
                        {
                            if (!this.waitForVM(20 * 1000))
                            {
                                TimeSpan ts = DateTime.Now.Subtract(this.m_vmLastEventTime);
                                if (ts.TotalMilliseconds > (20 * 1000))
                                {
                                    break;
                                }
                            }
                        }
                        if (m_vmEvtPending > 0)
                        {
                            log("VmGetMessageInfo Failed");
                        }
                        // The response is read even after a timeout, so a VmResult event is queued
                        // either way.
                        string s = VmGetResponse();
                        if (s.Length > 0)
                        {
                            if (s.ToUpper().StartsWith("OK"))
                            {
                                result = true;
                                log("VMGetMessageInfo OK");
                                // An OK reply to ALL (matched case-insensitively) sets
                                // m_vmDetailsPending, which makes VmGetMsgDetails skip further
                                // detail requests.
                                if (String.Compare(msgNo, "ALL", true) == 0)
                                {
                                    this.m_vmDetailsPending = true;
                                }
                            }
                            else
                            {
                                log("VMGetMessageInfo Result = " + s);
                            }
                        }
                    }
                    else
                    {
                        LineErrReturn ler = (LineErrReturn)m_vmEvtPending;
                        log(String.Format("VmGetMessageInfo Request Error: {0}/0x{1}", ler, Convert.ToString(m_vmEvtPending, 16)));
                    }
                }
            }
            catch (Exception ex)
            {
                log("VmGetMessageInfo Error: " + ex.Message);
            }
            return result;
        }
        /// <summary>
        /// Setup runs only while voice mail is unavailable and the buffers do not exist yet.
        /// Otherwise nothing is sent and the stored m_vmAvail is returned. The outcome is stored
        /// back into m_vmAvail.
        /// </summary>
        internal bool VmInitialize()
        {
            bool result = m_vmAvail;
            try
            {
                if (!m_vmAvail && this.m_vmResponse == null)
                {
                    log("VmInitialize");
                    // Both buffers are 258 bytes and pinned with GCHandle, so their addresses stay
                    // fixed while SendDevSpecific passes them by pointer. VmGetEvent and
                    // VmGetResponse read these addresses from the handles.
                    m_vmResponse = new byte[258];
                    Array.Clear(m_vmResponse, 0, m_vmResponse.Length);
                    this.m_vmRespHandle = GCHandle.Alloc(m_vmResponse, GCHandleType.Pinned);

                    // The response buffer starts with SR:, and the rest is padded with spaces.
                    byte[] nm = Encoding.ASCII.GetBytes("SR:");
                    Array.Copy(nm, m_vmResponse, nm.Length);
                    VmClearResponse();

                    this.m_vmEvent = new byte[258];
                    m_vmEvtHandle = GCHandle.Alloc(m_vmEvent, GCHandleType.Pinned);
                    // The event buffer starts with RD:, and its remaining bytes stay zero until
                    // VmGetEvent pads them.
                    nm = Encoding.ASCII.GetBytes("RD:");
                    Array.Copy(nm, m_vmEvent, nm.Length);

                    // If the request is accepted and waitForVM succeeds, result becomes true
                    // whatever text the reply holds. A rejected request or a failed wait leaves
                    // result false, and because the buffers now exist, later calls return false
                    // without sending again.
                    String cmd = "SD:AT!M=GS";
                    m_vmEvtPending = m_Line.SendDevSpecific(cmd);
                    if (m_vmEvtPending > 0)
                    {
                        if (this.waitForVM(VM_TIMEOUT))
                        {
                            // VmGetResponse also queues a VmResult event for this request.
                            String res = VmGetResponse().ToUpper();
                            if (res.StartsWith("OK"))
                            {
                                result = true;
                            }
                            if (!result)
                            {
                                result = true;
                            }
                        }
                    }
                    else
                    {
                        LineErrReturn ler = (LineErrReturn)m_vmEvtPending;
                        log(String.Format("VmInitialize Request Error: {0}/0x{1}", ler, Convert.ToString(m_vmEvtPending, 16)), true);
                    }
                }
            }
            catch (Exception ex)
            {
                log("VmInitialize Error: " + ex.Message, true);
            }
            // An exception before result is set leaves the earlier m_vmAvail value in place.
            m_vmAvail = result;
            return result;
        }
        /// <summary>
        /// Clears the playing and paused flags, then queues a VmPlayFinished event that carries no
        /// message data.
        /// </summary>
        internal void VmPlayComplete()
        {
            m_vmPlaying = false;
            m_vmPaused = false;
            QueueEvent(new DevEventArgs(this, DevEventType.VmPlayFinished, new VmEventArgs(DevEventType.VmPlayFinished, null)));
        }
        #endregion
    }
}
