/*
 * Handles call replies and requests from the telephony provider (TSP), fans device events out to
 * subscribers and UDP monitors, and sends ACD agent commands. reply() runs when a line request
 * completes. It settles park state, clears the pending transaction in replyPending, and posts a
 * CallReply event when the request failed or came from the TSP. ProcessTspCommand sets m_tspReq
 * under a lock on the device, runs the call operation and returns either replyPending or a failure
 * code. QueueEvent passes events to CtiEventDispatch and to the monitor lists, and the Fire*
 * methods deliver each event type to its delegate subscribers. The ACD members turn agent actions
 * into short command strings for m_Line.SendDevSpecific.
 */
using System;
using System.Collections.Generic;

using ElriNia;
using OandM;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
    public partial class CALTETIXDevice : MarshalByRefObject, ElriNia.SelteLioDevice, ElriNia.DeviceEventHandler, ElriNia.BlfHandler, MimeVio.ILineListener, MimeVio.IPhoneListener, ElriNia.IVoiceMail
    {
        #region MimeVio.ILineListener overrides
        /// <summary>
        /// Completion handler for a line request on call. A status of 0 means success and anything
        /// else is a failure. The steps run in a fixed order. CallReplyNotify sees replyPending
        /// before it is cleared, park bookkeeping runs next, and then the pending transaction is
        /// released. After that a TSP reply may be queued, failed holds are removed, and finally
        /// the drop list is checked.
        /// </summary>
        public virtual void reply(MimeVio.ICall call, int status)
        {
            // Convert.ToString(int, int) takes MAX_FUNC_LEDS as the radix, and that overload
            // accepts only 2, 8, 10 or 16. Any other value throws ArgumentException before reply
            // changes any state.
            log(string.Format("Call Reply {0} Status={1}", call, Convert.ToString(status, MAX_FUNC_LEDS)), true);

            // Handle CTI state request reply
            if (CallReplyNotify != null)
                CallReplyNotify(new CallReplyArgs(replyPending, status));

            // Handle next parking spot request
            if ((parker == call) || (call.State == ElriNia.CallStates.Parked))
            {
                // The park branch is entered when this call is the one recorded in parker, or when
                // it already reports Parked. A Parked call is handled here even if parker now
                // points at a different call.
                MimeVio.ICall pc = call;

                // A failed park clears parker so the next park request is not matched against this
                // call. The call is then forced back to Conversation and re-published through
                // callStateChange.
                if (status != 0)
                {
                    parker = null;
                    log("CallReply:  Park failed for " + pc.ToString());

                    // Back to conversation state
                    pc.State = ElriNia.CallStates.Conversation;
                    ((MimeVio.CCall)pc).RefreshState();
                    callStateChange(pc, pc.State, 0, 4);
                }
                else
                {
                    // On success the call is marked Parked if it reached here only through the
                    // parker match. The owning trunk device is told where the call now sits, and
                    // the call handle is released.
                    log("CallReply:  Park succeeded for " + pc.ToString());
                    if (pc.State != ElriNia.CallStates.Parked)
                    {
                        pc.State = ElriNia.CallStates.Parked;
                    }

                    // The trunk device is updated only when the call has a positive trunk number
                    // and a non-empty park location. If CtiManager finds no device for that trunk,
                    // this step is skipped.
                    if (pc.Trunk > 0 && !string.IsNullOrEmpty(pc.ParkLocation))
                    {
                        CALTETIXDevice dev = CtiManager.FindDeviceForTrunk(pc.Trunk);
                        if (dev != null)
                        {
                            dev.SetParked(pc.ParkLocation);
                        }
                    }
                
                    // Self deallocate
                    log("CallReply:  Deallocate call handle for parked call " + pc.ToString());
                    // The handle is deallocated before parker is cleared and the state event is
                    // queued. The CallStateChange event carries pc.Descriptor as it was read after
                    // the deallocate.
                    pc.deallocate();

                    parker = null;
                    // Subscribers and monitors receive the Parked descriptor as a CallStateChange
                    // event through QueueEvent.
                    QueueEvent(new ElriNia.DevEventArgs(this, ElriNia.DevEventType.CallStateChange, pc.Descriptor));
                }
            }

            // clear previous handle
            int preq = replyPending;

            // release transaction
            replyPending = 0;

            // TSP needs a response for EVERYTHING
            if (status != 0 || m_tspReq)
            {
                // m_tspReq is cleared here so the TSP gets one CallReply per request. SendTspReply
                // checks the same flag, so it will not queue a second reply for the same request.
                m_tspReq = false;
                // A call still reported Parked at this point is moved to Idle and re-published.
                // After a TSP-requested park succeeds, subscribers therefore see Parked and then
                // Idle.
                if (call.State == ElriNia.CallStates.Parked)
                {
                    log("Removing ParkHold call " + call.ToString());
                    call.State = ElriNia.CallStates.Idle;
                    callStateChange(call, call.State, 0, 4);
                }
                // Visible calls with an address of zero or more are answered under their own
                // descriptor handle. Hidden calls, or calls with a negative address, are answered
                // under preq. preq is the replyPending value captured just before it was reset to
                // 0.
                if (!call.isHidden() && call.Address >= 0)
                {
                    // The CallReplyArgs carry the call's handle and the raw status. FireCallReply
                    // later drops any reply whose status is 0.
                    QueueEvent(new ElriNia.DevEventArgs(this, ElriNia.DevEventType.CallReply, new ElriNia.CallReplyArgs(call.Descriptor.Handle, status)));
                }
                else
                {
                    log("Ignoring reply for hidden call");
                    // For a hidden call the reply is still queued, under the transaction id in
                    // preq rather than the call handle.
                    QueueEvent(new ElriNia.DevEventArgs(this, ElriNia.DevEventType.CallReply, new ElriNia.CallReplyArgs(preq, status)));
                }
            }

            // After a failure, a call with a negative address or a CallHandle of 0 is removed as a
            // leftover entry. Calls that have both an address and a handle stay in place.
            if (status != 0)
            {
                // May be non-existent hold, remove it
                if (call.Address < 0 || ((MimeVio.CCall)call).CallHandle == 0)
                {
                    log("CallReply:  Remove call " + call.Descriptor.ToString());
                    // removeCall runs after the TSP reply is queued, so the reply can still refer
                    // to the call's descriptor.
                    removeCall(call);
                }
            }

            // Check drop list
            if (m_dropList.Contains(call))
            {
                // A call queued for dropping leaves m_dropList on its first reply, whatever the
                // status. The call is also cleared from the active and current slots, and those
                // checks use Equals.
                m_dropList.Remove(call);
                if (call.Equals(m_ActiveCall))
                {
                    m_ActiveCall = null;
                }
                if (call.Equals(m_CurrentCall))
                {
                    m_CurrentCall = null;
                }
                // The feature mask is recomputed only after both call slots are updated, because
                // the available features depend on which calls remain.
                UpdateFeatureMask();
            }
        }
        /// <summary>
        /// Only logs the request. The four integers are printed in the MAX_FUNC_LEDS radix, and
        /// nothing else is done with them.
        /// </summary>
        public virtual void newRequest(int registration, int reqMode, int detail1, int detail2)
        {
            log("New Line Request " + Convert.ToString(registration, MAX_FUNC_LEDS) + 
                " Mode=" + Convert.ToString(reqMode, MAX_FUNC_LEDS) + 
                " Details=" + Convert.ToString(detail1, MAX_FUNC_LEDS) + " " +
                Convert.ToString(detail2, MAX_FUNC_LEDS));
        }
        #endregion // ILineListener overrides

        #region MimeVio.IPhoneListener overrides

        /// <summary>
        /// Runs one TSP command while holding the monitor lock on this device. m_tspReq is set
        /// before the lock is taken, and reply() and SendTspReply read it to decide whether to
        /// queue a CallReply. On success the method returns replyPending, which is the transaction
        /// id a later reply() resolves. On failure it returns -2147483620 after queuing that code
        /// through SendTspReply.
        /// </summary>
        public int ProcessTspCommand(ElriNia.TspCommands cmd, int handle, string number)
        {
            // This is the default failure code. It stays in place for any command not handled by
            // the switch, and for an empty number on the commands that need one.
            int reqId = -2147483620;
            MimeVio.ICall call = null;
            m_tspReq = true;
            // Monitor.Enter on the device object serializes TSP commands with any other code that
            // locks on this instance. The finally block below always releases the lock.
            System.Threading.Monitor.Enter(this);
            try
            {
                switch (cmd)
                {
                    // OriginateCall and Dial are handled the same way. Both call dial(number,
                    // false), and both count as success whenever the number is non-empty, whatever
                    // dial returns.
                    case ElriNia.TspCommands.OriginateCall:
                        if (!string.IsNullOrEmpty(number))
                        {
                            log(string.Format("OnReceiveTsp MakeCall {0}", number));
                            call = dial(number, false);
                            reqId = 0;
                        }
                        break;
                    case ElriNia.TspCommands.Dial:
                        if (!string.IsNullOrEmpty(number))
                        {
                            log(string.Format("OnReceiveTsp Dial {0}", number));
                            call = dial(number, false);
                            reqId = 0;
                        }
                        break;
                    // Drop, Answer, Hold and Retrieve first set -2147483643 as their own failure
                    // code. They succeed only when the handle is positive and findCallByHandle
                    // finds the call. For example, a handle of 0 leaves -2147483643 in place, and
                    // the check after the switch then replaces it with -2147483620.
                    case ElriNia.TspCommands.Drop:
                        reqId = -2147483643;
                        if (handle > 0)
                        {
                            call = findCallByHandle(handle);
                            if (call != null)
                            {
                                log(string.Format("OnReceiveTsp Drop {0}", call.Descriptor));
                                drop(call);
                                reqId = 0;
                            }
                        }
                        break;
                    case ElriNia.TspCommands.Answer:
                        reqId = -2147483643;
                        if (handle > 0)
                        {
                            call = findCallByHandle(handle);
                            if (call != null)
                            {
                                log(string.Format("OnReceiveTsp Answer {0}", call.Descriptor));
                                answer(call);
                                reqId = 0;
                            }
                        }
                        break;
                    case ElriNia.TspCommands.Hold:
                        reqId = -2147483643;
                        if (handle > 0)
                        {
                            call = findCallByHandle(handle);
                            if (call != null)
                            {
                                log("OnReceiveTsp Hold");
                                hold(call);
                                reqId = 0;
                            }
                        }
                        break;
                    case ElriNia.TspCommands.Retrieve:
                        reqId = -2147483643;
                        if (handle > 0)
                        {
                            call = findCallByHandle(handle);
                            if (call != null)
                            {
                                log(string.Format("OnReceiveTsp Unhold {0}", call.Descriptor));
                                unhold(call);
                                reqId = 0;
                            }
                        }
                        break;
                    // BlindTransfer takes no handle, only the target number. It counts as
                    // successful whenever that number is non-empty.
                    case ElriNia.TspCommands.BlindTransfer:
                        if (!string.IsNullOrEmpty(number))
                        {
                            log(string.Format("OnReceiveTsp BlindTransfer to {0}", number));
                            blindTransfer(number, false);
                            reqId = 0;
                        }
                        break;
                    // Setup commands pass an empty number and count as successful only if
                    // m_ConsultCall is non-null afterwards. If no consult call exists after the
                    // setup, the default failure code stays.
                    case ElriNia.TspCommands.SetupTransfer:
                        log("OnReceiveTsp SetupTransfer");
                        setupTransfer(string.Empty, false);
                        if (m_ConsultCall != null)
                        {
                            reqId = 0;
                        }
                        break;
                    case ElriNia.TspCommands.SetupConference:
                        log("OnReceiveTsp SetupConference");
                        setupConference(string.Empty);
                        if (m_ConsultCall != null)
                        {
                            reqId = 0;
                        }
                        break;
                    // Completion commands report success without checking what completeTransfer or
                    // addToConference did.
                    case ElriNia.TspCommands.CompleteTransfer:
                        log("OnReceiveTsp CompleteTransfer");
                        completeTransfer();
                        reqId = 0;
                        break;
                    case ElriNia.TspCommands.CompleteConference:
                        log("OnReceiveTsp AddToConference");
                        addToConference();
                        reqId = 0;
                        break;
                    case ElriNia.TspCommands.PrepareAddConference:
                        log("OnReceiveTsp PrepareAddToConference");
                        extendConference(string.Empty);
                        if (m_ConsultCall != null)
                        {
                            reqId = 0;
                        }
                        break;
                }

                // Check for special cases
                if (reqId != 0)
                {
                    //  Sending failure to TSP here could cause a double failure when BELNETIA bubbles up error...
                    reqId = -2147483620;
                    // The failure is queued under the current replyPending. SendTspReply queues it
                    // only while m_tspReq is still set, so a reply() that already answered the
                    // request is not repeated.
                    SendTspReply(replyPending, reqId);
                }
                else
                {
                    // On success the caller receives the pending transaction id. The matching
                    // CallReply is queued later by reply() when the line request completes.
                    reqId = replyPending;
                }
            }
            catch (Exception e)
            {
                // An exception is logged and the method returns whatever reqId held at that
                // moment. In that case no reply is sent from here.
                log(string.Format("ProcessTspCommand Error: {0}", e.Message));
                log(e.StackTrace);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
            return reqId;
        }

        /// <summary>
        /// SendTspReply - Enqueue an Async EventClaim response for a TSP.
        /// ...Events need to be serialized, TelephonyProvider is not 
        /// designed for threads.
        /// </summary>
        /// <param name="reqId">Request ID</param>
        /// <param name="result">reply value (0 = OK, anything else is error)</param>
        internal void SendTspReply(int reqId, int result)
        {
            // Async response?
            try
            {
                // CallReplyNotify is raised for every call, even when no TSP request is open.
                if (CallReplyNotify != null)
                    CallReplyNotify(new CallReplyArgs(reqId, result));

                if (m_tspReq)
                {
                    // The CallReply event is queued only for an open TSP request, and m_tspReq is
                    // then cleared. Each request gets at most one reply through this path, and any
                    // exception from the notify or queue step is swallowed.
                    QueueEvent(new ElriNia.DevEventArgs(this, ElriNia.DevEventType.CallReply, new ElriNia.CallReplyArgs(reqId, result)));
                    m_tspReq = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// QueueEvent - Enqueue event(s) notification async delegates
        /// </summary>
        /// <param name="args"></param>
        internal void QueueEvent(DevEventArgs args)
        {
            // hasDelegate stays true for event types the switch does not list, so those types are
            // still dispatched. trace stays null for them, however, and they reach no monitor.
            bool hasDelegate = true;
            CtiEventArgs trace = null;
            try
            {
                switch (args.EventType)
                {
                    case ElriNia.DevEventType.CallInfoChange:
                        if (_CallInfoChange == null) hasDelegate = false;
                        // CallInfoChange also calls CallChanged synchronously before the dispatch.
                        // A payload that is not CallInfoArgs makes the cast throw, and the outer
                        // catch then skips dispatch entirely.
                        trace = (CtiEventArgs)args.EventData;
                        if (CallChanged != null) CallChanged((ElriNia.CallInfoArgs)trace);
                        break;
                    case ElriNia.DevEventType.RemoveCall:
                        if (_RemoveCall == null) hasDelegate = false;
                        // For RemoveCall the event data is a boxed int call reference. Monitors
                        // receive it wrapped in CallRemoveArgs.
                        trace = new ElriNia.CallRemoveArgs((int)args.EventData);
                        break;
                    case ElriNia.DevEventType.CallReply:
                        if (_CallReply == null) hasDelegate = false;
                        trace = (CtiEventArgs)args.EventData;
                        break;
                    case ElriNia.DevEventType.CallStateChange:
                        if (_CallStateChange == null) hasDelegate = false;
                        // For CallStateChange the event data is a CallDescriptor. Monitors receive
                        // a CallStateArgs wrapper, and CallStateNotify is also invoked
                        // synchronously with the raw descriptor.
                        trace = new ElriNia.CallStateArgs((ElriNia.CallDescriptor)args.EventData);
                        if (CallStateNotify != null) CallStateNotify((ElriNia.CallDescriptor)args.EventData);
                        break;
                    case ElriNia.DevEventType.DeviceStateChange:
                        if (_StateChanged == null) hasDelegate = false;
                        // For DeviceStateChange the payload is cast to DeviceChangeArgs. The
                        // trace's EventType later sends it to the BLF monitor list instead of the
                        // device monitors.
                        trace = (ElriNia.DeviceChangeArgs)args.EventData;
                        break;
                    case ElriNia.DevEventType.DisplayChange:
                        if (_DisplayChanged == null) hasDelegate = false;
                        // For DisplayChange the event data is the display string. It is wrapped in
                        // DisplayChangeArgs for the monitors.
                        trace = new ElriNia.DisplayChangeArgs((string)args.EventData);
                        break;
                    case ElriNia.DevEventType.FeatureChange:
                        if (_FeatureChanged == null) hasDelegate = false;
                        // Feature, lamp, ACD, park and voicemail events carry a CtiEventArgs
                        // payload that is forwarded unchanged. If the payload has the wrong type,
                        // the cast throws and the event is lost in the outer catch.
                        trace = (CtiEventArgs)args.EventData;
                        break;
                    case ElriNia.DevEventType.LampChange:
                        if (_LampChanged == null) hasDelegate = false;
                        trace = (CtiEventArgs)args.EventData;
                        break;
                    case ElriNia.DevEventType.AcdStateChange:
                        if (_AgentStateChanged == null) hasDelegate = false;
                        trace = (CtiEventArgs)args.EventData;
                        break;
                    case ElriNia.DevEventType.ParkStateChange:
                        if (_ParkOrbitChanged == null) hasDelegate = false;
                        trace = (CtiEventArgs)args.EventData;
                        break;
                    case ElriNia.DevEventType.VmFolderInfo:
                        if (_VmFolderInfoHandler == null) hasDelegate = false;
                        trace = (CtiEventArgs)args.EventData;
                        break;
                    case ElriNia.DevEventType.VmMsgList:
                        if (_VmMsgListHandler == null) hasDelegate = false;
                        trace = (CtiEventArgs)args.EventData;
                        break;
                    case ElriNia.DevEventType.VmLoginResult:
                        if (_VmLoginHandler == null) hasDelegate = false;
                        trace = (CtiEventArgs)args.EventData;
                        break;
                    case ElriNia.DevEventType.VmPlayFinished:
                        if (_VmPlayFinished == null) hasDelegate = false;
                        trace = (CtiEventArgs)args.EventData;
                        break;
                    case ElriNia.DevEventType.VmMsgInfo:
                        if (_VmMsgInfoHandler == null) hasDelegate = false;
                        trace = (CtiEventArgs)args.EventData;
                        break;
                    case ElriNia.DevEventType.VmMsgCount:
                        if (_VmMsgCountHandler == null) hasDelegate = false;
                        trace = (CtiEventArgs)args.EventData;
                        break;
                    case ElriNia.DevEventType.VmGreetingInfo:
                        if (_VmGreetingHandler == null) hasDelegate = false;
                        trace = (CtiEventArgs)args.EventData;
                        break;
                    case ElriNia.DevEventType.VmMailboxInfo:
                        if (_VmMailboxHandler == null) hasDelegate = false;
                        trace = (CtiEventArgs)args.EventData;
                        break;
                    case ElriNia.DevEventType.VmRecordFinished:
                        if (_VmRecordFinished == null) hasDelegate = false;
                        trace = (CtiEventArgs)args.EventData;
                        break;
                    case ElriNia.DevEventType.VmResult:
                        if (_VmResultHandler == null) hasDelegate = false;
                        trace = (CtiEventArgs)args.EventData;
                        break;
                }

                // The event is handed to CtiEventDispatch only when this device has a subscriber
                // for that type. The monitor fan-out below runs regardless of subscribers.
                if (hasDelegate)
                    ElriNia.CtiEventDispatch.QueueEvent(args);

                if (trace != null)
                {
                    List<UdpEventSource> cleanup = null;
                    // Device state traces go only to m_blfMonitors, and every other trace goes
                    // only to m_monitors. A monitor registered on one list never sees the other
                    // list's events.
                    if (trace.EventType == DevEventType.DeviceStateChange)
                    {
                        // The list lock is held while each monitor enqueues the trace. A monitor
                        // that throws is logged and collected rather than removed at once, so the
                        // list being walked is not changed inside its own foreach.
                        lock (m_blfMonitors)
                        {
                            foreach (UdpEventSource cti in m_blfMonitors)
                            {
                                try
                                {
                                    cti.QueueEvent(trace);
                                }
                                catch (Exception e)
                                {
                                    log(string.Format("CaltetixDevice.QueueEvent Enqueue Error: {0} for {1}", e.Message, cti.Receiver.ToString()));

                                    // Make a list of recipients who are not responding, and remove them
                                    if (cleanup == null) cleanup = new List<UdpEventSource>();
                                    cleanup.Add(cti);
                                }
                            }
                        }

                        // Cleanup ...
                        if (cleanup != null)
                        {
                            for (int i = 0; i < cleanup.Count; i++)
                            {
                                log(string.Format("CaltetixDevice.QueueEvent: Remove BLF Monitor {0}", cleanup[i].ToString()));
                                // Failing BLF monitors are removed only after the lock and the
                                // loop have ended. Each one is removed through RemoveBlfMonitor.
                                this.RemoveBlfMonitor(cleanup[i]);
                            }
                            cleanup.Clear();
                        }
                    }
                    else
                    {
                        // This is the same fan-out and collect-then-remove pattern used for the
                        // BLF list, applied to the ordinary device monitors.
                        lock (m_monitors)
                        {
                            foreach (UdpEventSource cti in m_monitors)
                            {
                                try
                                {
                                    cti.QueueEvent(trace);
                                }
                                catch (Exception e)
                                {
                                    log(string.Format("CaltetixDevice.QueueEvent Enqueue Error: {0} for {1}", e.Message, cti.Receiver.ToString()));

                                    // Make a list of recipients who are not responding, and remove them
                                    if (cleanup == null) cleanup = new List<UdpEventSource>();
                                    cleanup.Add(cti);
                                }
                            }
                        }

                        if (cleanup != null)
                        {
                            for (int i = 0; i < cleanup.Count; i++)
                            {
                                log(string.Format("CaltetixDevice.QueueEvent: Remove Device Monitor {0}", cleanup[i].ToString()));
                                // Unresponsive device monitors are dropped through RemoveMonitor
                                // after the loop, so they receive no later events.
                                this.RemoveMonitor(cleanup[i]);
                            }
                            cleanup.Clear();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any cast or dispatch failure is logged with its stack trace and swallowed, so
                // QueueEvent never throws to its caller.
                log(string.Format("CaltetixDevice.QueueEvent Error: {0}", e.Message), true);
                log(e.StackTrace, true);
            }
        }

        /// <summary>
        /// Delivers a display string, passed as object state, to every DisplayChanged subscriber.
        /// The pattern is shared by all the Fire* methods below. The invocation list is copied
        /// under _EventLock, and each handler is then called outside that lock. A handler that
        /// throws is unsubscribed, and the remaining handlers are still called.
        /// </summary>
        public void FireDisplayChange(object state)
        {
            string display;

            // The cast requires state to be a string. Any other type throws InvalidCastException
            // out of this method.
            display = (string)state;
            if (_DisplayChanged != null)
            {
                Delegate[] invokeList = null;
                DisplayChangeEvent ce;

                // Only one listener should be connected at a time
                lock (this._EventLock)
                {
                    try
                    {
                        // The field is checked for null outside the lock and read again inside it.
                        // If the last handler is removed in between, GetInvocationList throws
                        // NullReferenceException, which leaves invokeList null.
                        invokeList = _DisplayChanged.GetInvocationList();
                    }
                    catch
                    {
                        invokeList = null;
                    } // in case list changes in the middle of this
                }

                if (invokeList == null)
                {
                    return;  // may have been deleted
                }

                // invokeList is a copy, so unsubscribing below does not disturb this loop.
                foreach (Delegate ev in invokeList)
                {
                    ce = (ElriNia.DisplayChangeEvent)ev;
                    try
                    {
                        ce(display);
                    }
                    catch
                    {
                        // Removal goes through the public DisplayChanged event accessor rather
                        // than the backing field _DisplayChanged, so whatever logic that accessor
                        // has also runs.
                        DisplayChanged -= ce;
                    }
                }
            }
        }

        /// <summary>
        /// Delivers a CallDescriptor to every CallStateChange subscriber. The whole delivery runs
        /// under _CallLock, so it cannot interleave with FireCallRemove. _EventLock is taken inside
        /// _CallLock.
        /// </summary>
        public void FireCallState(object state)
        {
            lock (this._CallLock)
            {
                ElriNia.CallDescriptor call = (ElriNia.CallDescriptor)state;
                if (_CallStateChange != null)
                {
                    Delegate[] invokeList = null;
                    CallStateEvent ce;

                    // Only one listener should be connected at a time
                    lock (this._EventLock)
                    {
                        try
                        {
                            invokeList = _CallStateChange.GetInvocationList();
                        }
                        catch
                        {
                            invokeList = null;
                        } // in case list changes in the middle of this
                    }

                    if (invokeList == null)
                    {
                        return;  // may have been deleted
                    }

                    foreach (Delegate ev in invokeList)
                    {
                        ce = (ElriNia.CallStateEvent)ev;
                        try
                        {
                            ce(call);
                        }
                        catch (Exception e)
                        {
                            // Failing call state handlers are logged and then unsubscribed. This
                            // is one of the few Fire* methods that records why a handler failed.
                            log("CallStateChange Error: " + e.Message);
                            this.CallStateChange -= ce;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delivers a call reference, unboxed from state as an int, to every RemoveCall subscriber,
        /// under the same _CallLock as FireCallState. A state that is not a boxed int throws before
        /// any handler runs.
        /// </summary>
        public void FireCallRemove(object state)
        {
            lock (this._CallLock)
            {
                int callref = (int)state;
                if (_RemoveCall != null)
                {
                    Delegate[] invokeList = null;
                    CallRemoveEvent ce;

                    // Only one listener should be connected at a time
                    lock (this._EventLock)
                    {
                        try
                        {
                            invokeList = _RemoveCall.GetInvocationList();
                        }
                        catch
                        {
                            invokeList = null;
                        } // in case list changes in the middle of this
                    }

                    if (invokeList == null)
                    {
                        return;  // may have been deleted
                    }

                    foreach (Delegate ev in invokeList)
                    {
                        ce = (ElriNia.CallRemoveEvent)ev;
                        try
                        {
                            ce(callref);
                        }
                        catch
                        {
                            this.RemoveCall -= ce;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delivers CallInfoArgs to every CallInfoChange subscriber. Unlike the call state methods,
        /// it does not take _CallLock.
        /// </summary>
        public void FireCallInfo(object state)
        {
            CallInfoArgs ci;
            ci = (CallInfoArgs)state;
            if (_CallInfoChange != null)
            {
                Delegate[] invokeList = null;
                CallInfoEvent ce;

                // Only one listener should be connected at a time
                lock (this._EventLock)
                {
                    try
                    {
                        invokeList = _CallInfoChange.GetInvocationList();
                    }
                    catch
                    {
                        invokeList = null;
                    } // in case list changes in the middle of this
                }

                if (invokeList == null)
                {
                    return;  // may have been deleted
                }

                foreach (Delegate ev in invokeList)
                {
                    ce = (ElriNia.CallInfoEvent)ev;
                    try
                    {
                        ce(ci);
                    }
                    catch
                    {
                        this.CallInfoChange -= ce;
                    }
                }
            }
        }

        /// <summary>
        /// Delivers only failed call replies to CallReply subscribers. For example,
        /// CallReplyArgs(handle, 0) returns at once, while a nonzero status goes on to every
        /// handler.
        /// </summary>
        public void FireCallReply(object state)
        {
            CallReplyArgs reply;
            reply = (CallReplyArgs)state;

            // Successful replies are never passed on, so subscribers hear only about failures. The
            // TSP reply queued by reply() still includes successes.
            if (reply.Status == 0)
                return;

            if (_CallReply != null)
            {
                Delegate[] invokeList = null;
                CallReplyEvent ce;

                // Only one listener should be connected at a time
                lock (this._EventLock)
                {
                    try
                    {
                        invokeList = _CallReply.GetInvocationList();
                    }
                    catch
                    {
                        invokeList = null;
                    } // in case list changes in the middle of this
                }

                if (invokeList == null)
                {
                    return;  // may have been deleted
                }

                foreach (Delegate ev in invokeList)
                {
                    ce = (ElriNia.CallReplyEvent)ev;
                    try
                    {
                        ce(reply);
                    }
                    catch
                    {
                        this.CallReply -= ce;
                    }
                }
            }
        }

        /// <summary>
        /// Delivers FeatureChangeArgs to every FeatureChanged subscriber, using the same snapshot
        /// and unsubscribe-on-throw pattern as the other Fire* methods.
        /// </summary>
        public void FireFeatureChange(object state)
        {
            ElriNia.FeatureChangeArgs args;
            args = (ElriNia.FeatureChangeArgs)state;
            if (_FeatureChanged != null)
            {
                Delegate[] invokeList = null;
                FeatureChangeEvent ce;

                // Only one listener should be connected at a time
                lock (this._EventLock)
                {
                    try
                    {
                        invokeList = _FeatureChanged.GetInvocationList();
                    }
                    catch
                    {
                        invokeList = null;
                    } // in case list changes in the middle of this
                }

                if (invokeList == null)
                {
                    return;  // may have been deleted
                }

                foreach (Delegate ev in invokeList)
                {
                    ce = (ElriNia.FeatureChangeEvent)ev;
                    try
                    {
                        ce(args);
                    }
                    catch
                    {
                        this.FeatureChanged -= ce;
                    }
                }
            }
        }

        /// <summary>
        /// Delivers LampChangeArgs to every LampChanged subscriber. A handler that throws is
        /// removed through the LampChanged accessor.
        /// </summary>
        public void FireLampChange(object state)
        {
            ElriNia.LampChangeArgs args;
            args = (ElriNia.LampChangeArgs)state;
            if (_LampChanged != null)
            {
                Delegate[] invokeList = null;
                LampChangeEvent ce;

                // Only one listener should be connected at a time
                lock (this._EventLock)
                {
                    try
                    {
                        invokeList = _LampChanged.GetInvocationList();
                    }
                    catch
                    {
                        invokeList = null;
                    } // in case list changes in the middle of this
                }

                if (invokeList == null)
                {
                    return;  // may have been deleted
                }

                foreach (Delegate ev in invokeList)
                {
                    ce = (ElriNia.LampChangeEvent)ev;
                    try
                    {
                        ce(args);
                    }
                    catch
                    {
                        this.LampChanged -= ce;
                    }
                }
            }
        }

        /// <summary>
        /// Delivers DeviceChangeArgs to every StateChanged subscriber under _StateLock, which keeps
        /// device state notifications in order with any other code that takes that lock. Handler
        /// failures are logged before the handler is removed.
        /// </summary>
        public void FireDevChange(object state)
        {
            lock (this._StateLock)
            {
                ElriNia.DeviceChangeArgs dc = (ElriNia.DeviceChangeArgs)state;
                if (_StateChanged != null)
                {
                    Delegate[] invokeList = null;
                    DeviceStateChangeEvent ce;

                    // Only one listener should be connected at a time
                    lock (this._EventLock)
                    {
                        try
                        {
                            invokeList = _StateChanged.GetInvocationList();
                        }
                        catch
                        {
                            invokeList = null;
                        } // in case list changes in the middle of this
                    }

                    if (invokeList == null)
                    {
                        return;  // may have been deleted
                    }

                    foreach (Delegate ev in invokeList)
                    {
                        ce = (ElriNia.DeviceStateChangeEvent)ev;
                        try
                        {
                            ce(dc);
                        }
                        catch (Exception e)
                        {
                            log("DeviceStateChange Error: " + e.Message, true);
                            this.StateChanged -= ce;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delivers MsgWaitingArgs to every MsgWaitingChanged subscriber. QueueEvent's switch has
        /// no message waiting case, so this method takes no part in its type-to-delegate mapping.
        /// </summary>
        public void FireMsgWaiting(object state)
        {
            ElriNia.MsgWaitingArgs args;
            args = (ElriNia.MsgWaitingArgs)state;
            if (_MsgWaitChanged != null)
            {
                Delegate[] invokeList = null;
                MessageWaitingChangeEvent ce;

                // Only one listener should be connected at a time
                lock (this._EventLock)
                {
                    try
                    {
                        invokeList = _MsgWaitChanged.GetInvocationList();
                    }
                    catch
                    {
                        invokeList = null;
                    } // in case list changes in the middle of this
                }

                if (invokeList == null)
                {
                    return;  // may have been deleted
                }

                foreach (Delegate ev in invokeList)
                {
                    ce = (ElriNia.MessageWaitingChangeEvent)ev;
                    try
                    {
                        ce(args);
                    }
                    catch
                    {
                        this.MsgWaitingChanged -= ce;
                    }
                }
            }
        }

        /// <summary>
        /// Delivers AgentStateArgs to every AgentStateChanged subscriber. This is the target of the
        /// AcdStateChange events that QueueEvent dispatches.
        /// </summary>
        public void FireAgentState(object state)
        {
            ElriNia.AgentStateArgs args;
            args = (ElriNia.AgentStateArgs)state;
            if (_AgentStateChanged != null)
            {
                Delegate[] invokeList = null;
                AcdAgentStateEvent ce;

                // Only one listener should be connected at a time
                lock (this._EventLock)
                {
                    try
                    {
                        invokeList = _AgentStateChanged.GetInvocationList();
                    }
                    catch
                    {
                        invokeList = null;
                    } // in case list changes in the middle of this
                }

                if (invokeList == null)
                {
                    return;  // may have been deleted
                }

                foreach (Delegate ev in invokeList)
                {
                    ce = (ElriNia.AcdAgentStateEvent)ev;
                    try
                    {
                        ce(args);
                    }
                    catch
                    {
                        this.AgentStateChanged -= ce;
                    }
                }
            }
        }

        /// <summary>
        /// Delivers ParkChangeArgs to every ParkOrbitChanged subscriber. A throwing handler is
        /// removed through the ParkOrbitChanged accessor.
        /// </summary>
        public void FireParkState(object state)
        {
            ElriNia.ParkChangeArgs args;
            args = (ElriNia.ParkChangeArgs)state;
            if (_ParkOrbitChanged != null)
            {
                Delegate[] invokeList = null;
                ParkStateEvent ce;

                // Only one listener should be connected at a time
                lock (this._EventLock)
                {
                    try
                    {
                        invokeList = _ParkOrbitChanged.GetInvocationList();
                    }
                    catch
                    {
                        invokeList = null;
                    } // in case list changes in the middle of this
                }

                if (invokeList == null)
                {
                    return;  // may have been deleted
                }

                foreach (Delegate ev in invokeList)
                {
                    ce = (ElriNia.ParkStateEvent)ev;
                    try
                    {
                        ce(args);
                    }
                    catch
                    {
                        this.ParkOrbitChanged -= ce;
                    }
                }
            }
        }

        /// <summary>
        /// Accepts either a VmEventArgs wrapper, whose Args are used, or a bare VmResultArgs. Any
        /// other state, or a wrapper whose Args are a different type, leaves args null, and
        /// handlers are then called with null.
        /// </summary>
        public void FireVmResult(object state)
        {
            ElriNia.VmResultArgs args = null;
            if (state is ElriNia.VmEventArgs)
            {
                ElriNia.VmEventArgs e = state as ElriNia.VmEventArgs;
                args = e.Args as ElriNia.VmResultArgs;
            }
            else if (state is ElriNia.VmResultArgs)
            {
                args = (ElriNia.VmResultArgs)state;
            }
            if (_VmResultHandler != null)
            {
                Delegate[] invokeList = null;
                VmResultEvent re;

                // Only one listener should be connected at a time
                lock (this._EventLock)
                {
                    try
                    {
                        invokeList = _VmResultHandler.GetInvocationList();
                    }
                    catch
                    {
                        invokeList = null;
                    } // in case list changes in the middle of this
                }

                if (invokeList == null)
                {
                    return;  // may have been deleted
                }

                foreach (Delegate ev in invokeList)
                {
                    re = (ElriNia.VmResultEvent)ev;
                    try
                    {
                        re(args);
                    }
                    catch
                    {
                        this.OnVmResult -= re;
                    }
                }
            }
        }

        /// <summary>
        /// The voicemail count works like FireVmResult. A wrapper or a bare VmMessageCountArgs is
        /// unpacked, and anything else reaches subscribers as null.
        /// </summary>
        public void FireVmMsgCount(object state)
        {
            ElriNia.VmMessageCountArgs args = null;

            if (state is ElriNia.VmEventArgs)
            {
                ElriNia.VmEventArgs e = state as ElriNia.VmEventArgs;
                args = e.Args as ElriNia.VmMessageCountArgs;
            }
            else if (state is ElriNia.VmMessageCountArgs)
            {
                args = (ElriNia.VmMessageCountArgs)state;
            }
        
            if (_VmMsgCountHandler != null)
            {
                Delegate[] invokeList = null;
                VmMessageCountEvent re;

                // Only one listener should be connected at a time
                lock (this._EventLock)
                {
                    try
                    {
                        invokeList = _VmMsgCountHandler.GetInvocationList();
                    }
                    catch
                    {
                        invokeList = null;
                    } // in case list changes in the middle of this
                }

                if (invokeList == null)
                {
                    return;  // may have been deleted
                }

                foreach (Delegate ev in invokeList)
                {
                    re = (ElriNia.VmMessageCountEvent)ev;
                    try
                    {
                        re(args);
                    }
                    catch
                    {
                        this.OnVmMessageCount -= re;
                    }
                }
            }
        }

        /// <summary>
        /// Message info is unpacked the same way. VmEventArgs.Args is used when present, a bare
        /// VmMessageArgs is used directly, and anything else becomes null.
        /// </summary>
        public void FireVmMsgInfo(object state)
        {
            ElriNia.VmMessageArgs args = null;

            if (state is ElriNia.VmEventArgs)
            {
                ElriNia.VmEventArgs e = state as ElriNia.VmEventArgs;
                args = e.Args as ElriNia.VmMessageArgs;
            }
            else if (state is ElriNia.VmMessageArgs)
            {
                args = (ElriNia.VmMessageArgs)state;
            }

            if ( _VmMsgInfoHandler != null )
            {
                Delegate[] invokeList = null;
                VmMessageEvent re;

                // Only one listener should be connected at a time
                lock ( this._EventLock )
                {
                    try
                    {
                        invokeList = _VmMsgInfoHandler.GetInvocationList();
                    }
                    catch
                    {
                        invokeList = null;
                    } // in case list changes in the middle of this
                }

                if ( invokeList == null )
                {
                    return;  // may have been deleted
                }

                foreach ( Delegate ev in invokeList )
                {
                    re = (ElriNia.VmMessageEvent)ev;
                    try
                    {
                        re( args );
                    }
                    catch
                    {
                        this.OnVmMessageInfo -= re;
                    }
                }
            }
        }

        /// <summary>
        /// Playback-finished handlers take no arguments, so state is ignored completely.
        /// </summary>
        public void FireVmPlayFinished(object state)
        {
            if (_VmPlayFinished != null)
            {
                Delegate[] invokeList = null;
                VmVoidEvent re;

                // Only one listener should be connected at a time
                lock (this._EventLock)
                {
                    try
                    {
                        invokeList = _VmPlayFinished.GetInvocationList();
                    }
                    catch
                    {
                        invokeList = null;
                    } // in case list changes in the middle of this
                }

                if (invokeList == null)
                {
                    return;  // may have been deleted
                }

                foreach (Delegate ev in invokeList)
                {
                    re = (ElriNia.VmVoidEvent)ev;
                    try
                    {
                        re();
                    }
                    catch
                    {
                        this.OnVmPlayFinished -= re;
                    }
                }
            }
        }

        /// <summary>
        /// Sends one queued phone message to its client. The first non-null field is used, in
        /// order: Response, then Button, then ReturnCode. When all three are null nothing is sent.
        /// A bad cast or a client failure is logged and not rethrown.
        /// </summary>
        internal void SendPhoneMsgResponse(object state)
        {
            try
            {
                PhoneMsgShimArgs pm = (PhoneMsgShimArgs)state;
                if (pm.Response != null)
                {
                    pm.Client.PhoneResponse(pm.Response);
                }
                else if (pm.Button != null)
                {
                    pm.Client.PhoneKeyPress(pm.Button);
                }
                else if (pm.ReturnCode != null)
                {
                    pm.Client.RequestError(pm.ReturnCode);
                }
            }
            catch (Exception e)
            {
                log("SendPhoneMsgResponse Error: " + e.Message, true);
            }
        }

        #endregion // IPhoneListener overrides

        #region ElriNia.SelteLioDevice Interface Implementation - ACD support

        public ElriNia.AcdButtons AcdCommands
        {
            get { return m_acdCommands; }
        }
        
        /// <summary>
        /// Reports logged-in only when loginKey is positive. With a loginKey of 0 or less the
        /// result is false, whatever loggedIn holds.
        /// </summary>
        public bool AcdIsLoggedIn
        {
            get
            {
                bool loggedin = false;
                if (loginKey > 0)
                {
                    loggedin = loggedIn;
                }
                return loggedin;
            }
        }

        public ElriNia.AcdAgentStates AcdState
        {
            get { return m_acdState; }
        }

        /// <summary>
        /// Builds the login command from the agent id and the second value, with '=' separators.
        /// Null values become empty strings. For example, id "1001" with a null aic gives
        /// "AL:1=1001=". The command is sent through m_Line, and a negative return code is only
        /// logged.
        /// </summary>
        public void AcdLogin(string id, string aic)
        {
            if (id == null)
            {
                id = string.Empty;
            }
            if (aic == null) 
            {
                aic = string.Empty;
            }

            string cmd = string.Format("AL:1={0}={1}", id, aic);
            log(string.Format("AcdLogin: {0}/{1} ({2})", id, aic, cmd));

            int rc = m_Line.SendDevSpecific(cmd);
            if (rc < 0)
            {
                log("AcdLogin failed: " + Convert.ToString(rc, MAX_FUNC_LEDS));
            }
        }
        
        public void AcdLogout()
        {
            // Logout sends the same command prefix with 0 and two empty fields. A failure is
            // logged, not raised.
            string cmd = "AL:0==";
            log("AcdLogout: " + cmd);

            int rc = m_Line.SendDevSpecific(cmd);
            if (rc < 0)
            {
                log("AcdLogout failed: " + Convert.ToString(rc, MAX_FUNC_LEDS));
            }
        }

        public void AcdSetAgentState(ElriNia.AcdAgentStates state)
        {
            // The agent state enum is sent as its integer value. For example, a member whose value
            // is 3 produces "AS:3".
            int astate = (int)state;
            string cmd = (string.Format("AS:{0}", astate));
            log(string.Format("AcdSetAgentState: {0} ({1})", state, cmd));

            int rc = m_Line.SendDevSpecific(cmd);
            if (rc < 0)
            {
                log("AcdSetAgentState failed: " + Convert.ToString(rc, MAX_FUNC_LEDS));
            }
        }
        
        public void AcdCallMonitor(string ext)
        {
            log("AcdCallMonitor: " + ext);
            // The extension is inserted as given. string.Format writes a null ext as empty, which
            // produces "AM:".
            string cmd = string.Format("AM:{0}", ext);
            int rc = m_Line.SendDevSpecific(cmd); 
            if (rc < 0)
            {
                log("AcdCallMonitor failed: " + Convert.ToString(rc, MAX_FUNC_LEDS));
            }
        }

        public void AcdEmergencyCall(ElriNia.AcdEmergencyModes mode, string info)
        {
            int emode = (int)mode;
            if (info == null)
            {
                info = string.Empty;
            }

            log("AcdEmergencyCall: " + mode.ToString());
            // When an emergency key is configured, the matching button is pressed and the method
            // waits for the press to finish, without sending any command. For example, an emgKey
            // of 30 presses ButtonId1 + 2. In this path info is not used, and mode is only logged.
            if (emgKey > 0)
            {
                KeyPress((ElriNia.ButtonIds)(ButtonIds.ButtonId1 + (emgKey - 28))); // 28 is first DSS address
                waitForKeyPress();
                return;
            }
            // The mode number and info are joined with no separator. For example, a mode value of
            // 1 with info "x" gives "AE:1x".
            string cmd = string.Format("AE:{0}{1}", emode, info);

            int rc = m_Line.SendDevSpecific(cmd);
            if (rc < 0)
            {
                log("AcdEmergencyCall failed: " + Convert.ToString(rc, MAX_FUNC_LEDS));
            }
        }
        #endregion // ElriNia.SelteLioDevice Interface Implementation - ACD support
    }
}
