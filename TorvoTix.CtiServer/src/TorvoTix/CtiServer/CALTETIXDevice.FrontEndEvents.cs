/*
 * Handles the line and phone callbacks for one device, turns front-end TSP commands into call
 * actions, and fans device events out to subscribers. The line callbacks update message-waiting
 * state, service state and the pending-reply bookkeeping (replyPending, m_tspReq, m_vmEvtPending),
 * and ProcessTspCommand and SendTspReply read and write that same bookkeeping. Outgoing events go
 * through QueueEvent, which hands them to CtiEventDispatch when a local subscriber exists and
 * copies them to the registered UDP monitors. The Fire methods deliver one event to each local
 * subscriber from a snapshot of the handler list, and they unsubscribe any handler that throws.
 */
using HANDLE=System.Int32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using Microsoft.Win32;
using BraviRia;
using MimeVio;
using ElriNia;

using TorvoTix.UdpEvent;
namespace TorvoTix.CtiServer {
	public partial class CALTETIXDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, ILineListener, IPhoneListener, IVoiceMail 	{

#region ILineListener and IPhoneListener members
    /// <summary>
    /// Applies a line state change. Message-waiting on and off set m_msgWait and, when phones are
    /// monitored, ask the phone to refresh BIG_LED, keeping the result in lampPending. In-service
    /// and out-of-service are acted on only when they differ from m_curState, so a repeated state
    /// raises no service event and no feature update.
    /// </summary>
    public virtual void deviceStateChange (ILine line, int state, int detail1, int detail2) {
      if ( state == (int) LineStates.MsgWaitOff ) {
        log ("Message Waiting Off", true);
        m_msgWait = false;
        if (CtiManager.monitorPhones) {
          lampPending = ((CPhone) m_Phone).RefreshLamp(BIG_LED);
        }
      } else if ( state == (int) LineStates.MsgWaitOn ) {
        log ("Message Waiting On", true);
        m_msgWait = true;
        if (CtiManager.monitorPhones) {
          lampPending = ((CPhone) m_Phone).RefreshLamp(BIG_LED);
        }
      } else {
        LineStates e = (LineStates) state;
        if ( e == LineStates.OutOfService ||
             e == LineStates.InService )
        {
          if (e != m_curState) {
              log("DeviceStateChange: " + e.ToString(), true);
              m_curState = e;
              CtiManager.OnServiceStateChanged(this, e);
              UpdateFeatureMask(true);
          }
        } else if ( e != LineStates.UPDATE_TELEPHONE ) {
          // Other states are only logged, with both details in hex. UPDATE_TELEPHONE is skipped
          // without logging.
          log (string.Format("DeviceStateChange: {0}, 0x{1}, 0x{2}", e, Convert.ToString(detail1,16), Convert.ToString(detail2,16)));
        }
	    }
    }

    /// <summary>
    /// The digit, media, tone, line-remove and new-request callbacks only log their arguments,
    /// mostly in hex. They change no device state.
    /// </summary>
    public virtual void monitorDigits (ICall call, int digit, int digitMode) {
      log ("Monitor Digits " + call + " Digit=" + Convert.ToString(digit,16) + " Mode=" + Convert.ToString(digitMode,16));
    }

    public virtual void monitorMedia (ICall call, int mode, int tickCount) {
      log ("Monitor Media " + call + " mode=" + Convert.ToString(mode, 16) + " TickCount=" + Convert.ToString(tickCount, 16));
    }

    public virtual void monitorTone (ICall call, int appSpec) {
      log ("Monitor Tone " + call + " AppSpec=" + Convert.ToString(appSpec,16));
    }

    public virtual void lineRemove (ILine line) {
      log ("Line Remove " + line.DeviceID);
    }

    /// <summary>
    /// Completes a line-level request. The m_tspReply callback, if set, always receives the current
    /// replyPending id. A CallReply event with id -1 is queued only while a TSP command is
    /// outstanding, and the flag is cleared so that only one event is queued. A failure is also
    /// logged with its error name and hex code.
    /// </summary>
    public virtual void reply (ILine line, int status, int reqID ) {

        if (m_tspReply!=null) m_tspReply.Invoke(new CallReplyArgs(replyPending, status));

      if ( m_tspReq ) {
        m_tspReq = false;
        QueueEvent(new DevEventArgs(this,DevEventType.CallReply,new CallReplyArgs(-1, status)));
      }

		if ( status != (int) LineErrReturn.LINEERR_OK) {
			LineErrReturn e = (LineErrReturn) status;
			log (string.Format("LineReply: Status = {0}/0x{1}", e, Convert.ToString(status,16)),true);
            // A reply whose reqID equals a positive m_vmEvtPending clears only that marker and
            // leaves replyPending alone. For example, with m_vmEvtPending at 7, a reply for
            // request 7 sets it to 0. A reply for request 3 instead sets replyPending to -1 on
            // failure or to 0 on success.
            if ((reqID == m_vmEvtPending) && (m_vmEvtPending > 0)) {
                m_vmEvtPending = 0;
            } else {
                replyPending = -1;
            }
		} else {
            if ((reqID == m_vmEvtPending) && (m_vmEvtPending > 0)) {
                m_vmEvtPending = 0;
            } else {
                replyPending = 0;
            }
		}
    }

	  /// <summary>
	  /// Completes a call-level request. Park outcomes are settled first. Then replyPending is
	  /// reset to 0, and a CallReply event is queued on failure or while a TSP command is
	  /// outstanding. A failed call with no address or no handle is removed, and a call waiting to
	  /// be dropped is cleared from the active and current slots.
	  /// </summary>
	  public virtual void reply (ICall call, int status) {
      log (string.Format("Call Reply {0} Status={1}",  call, Convert.ToString(status,16)), true);

      if (m_tspReply != null) m_tspReply.Invoke(new CallReplyArgs(replyPending, status));

        // Park is handled first because it may deallocate the call or push it to SpecialInfo
        // before the generic reply handling below reads call.State.
        if ( parker == call || call.State == CallStates.ParkHold ) {
        CCall ccall = (CCall) call;
        if ( status != (int) CallErrReturn.NONE ) {
          parker = null;
          log ("CallReply:  Park failed for " + ccall.ToString());
          // The failed park is reported as a call that cannot be completed (SpecialInfo) with
          // TRUNK_UNAVAILABLE as the detail,
          // so clients drop it instead of waiting on the park.
          ccall.State = CallStates.SpecialInfo;
		    ccall.RefreshState();
		    callStateChange (ccall, ccall.State, 0, (int) CallErrReturn.TRUNK_UNAVAILABLE);
        } else {
          log ("CallReply:  Park succeeded for " + ccall.ToString());
          // A successful park tells the device that owns the call's trunk which park location now
          // holds the call. A call with no trunk (0 or less) or with an empty location skips this
          // step.
          if ( ccall.Trunk > 0 && !string.IsNullOrEmpty(ccall.ParkLocation) ) {
            CALTETIXDevice d = CtiManager.FindDeviceForTrunk(ccall.Trunk);
            if ( d != null ) {
              d.SetParked (ccall.ParkLocation);
            }
          }
  	      log ("CallReply:  Deallocate call handle for parked call " + ccall.ToString());
          // After a successful park the call handle is released here. The CallState event below then
          // tells clients the call left this phone.
          ccall.deallocate();
		  // parker is cleared on both outcomes. After this, only a ParkHold state makes a later
		  // reply for this call go through the park branch.
		  parker = null;
          QueueEvent (new DevEventArgs (this, DevEventType.CallInfo, ccall.Descriptor));
        }
      }
      // oldId keeps the request id from before the reset. It is the id reported when the call is
      // hidden or has no address, because the call's own handle is not used in that case.
      int oldId =replyPending;
      replyPending  = 0;

	  // A reply event is queued for every failure, but for a success only when a TSP command is
	  // waiting. A plain successful call action therefore raises no CallReply here.
	  if ( status != (int) CallErrReturn.NONE || m_tspReq ) {
        m_tspReq = false;

        // A call still in ParkHold when a reply event is due is set back to Idle. That state is
        // reported through callStateChange with TRUNK_UNAVAILABLE as the detail.
        if(call.State == CallStates.ParkHold) {
            log ("Removing ParkHold call " + call.ToString());
            call.State = CallStates.Idle;
            callStateChange(call, call.State, (int)CallOriginations.ORIG_UNKNOWN, (int)CallErrReturn.TRUNK_UNAVAILABLE);
        }
        // A visible call with an address of 0 or more is answered with its own descriptor handle;
        // any other call is answered with oldId.
        if (!call.isHidden() && call.Address >= 0)
        {
            QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new CallReplyArgs(call.Descriptor.Handle, status)));
        }
        else
        {
            log("Ignoring reply for hidden call");
            QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new CallReplyArgs(oldId, status)));
        }
      }


	  // On failure, a call that never got an address (negative) or a call handle (0) is removed,
	  // because nothing else refers to it.
	  if ( status != (int) CallErrReturn.NONE ) {
        CCall ccall = (CCall) call;
        if ( call.Address < 0 || ccall.CallHandle == 0 ) {
            log("CallReply:  Remove call " + call.Descriptor.ToString());
            removeCall (call);
        }
      }
      // Any reply, success or failure, ends a pending drop. The call is taken off m_dropList and
      // released from m_ActiveCall and m_CurrentCall if it is held there, then the feature mask is
      // recomputed.
      if ( m_dropList.Contains (call) ) {
        m_dropList.Remove (call);
        if ( call.Equals (m_ActiveCall) ) m_ActiveCall = null;
        if ( call.Equals (m_CurrentCall) ) m_CurrentCall = null;
        UpdateFeatureMask();
      }
    }

    public virtual void newRequest (int registration, int reqMode, int detail1, int detail2) {
      log ("New Line Request " + Convert.ToString(registration,16) + " Mode=" + Convert.ToString(reqMode,16) + " Details=" + Convert.ToString(detail1,16) + " " + Convert.ToString(detail2,16));
    }
#endregion

#region FrontEnd events
  /// <summary>
  /// Runs one TSP command under the device lock. On success it returns the pending request id; on
  /// failure it returns an error code that has already been sent as a reply. Dial and MakeCall need
  /// a non-empty number. Drop, Answer, Hold and Unhold need a positive handle that matches a known
  /// call, and otherwise fail with LINEERR_CALLUNAVAIL.
  /// </summary>
  public int ProcessTspCommand (TspCommands cmd, HANDLE handle, string number) {
    int rc = unchecked((int)LineErrReturn.LINEERR_INVALCALLSTATE);
    ICall call = null;
    // m_tspReq is set before the action runs, so a reply caused by the action is also queued as a
    // CallReply event. SendTspReply and both reply methods clear it.
    m_tspReq = true;
    lock (this) {
      try {
          switch (cmd) {
            case TspCommands.MakeCall:
                if (!string.IsNullOrEmpty(number))
                {
                  log (string.Format("OnReceiveTsp MakeCall {0}", number));
                  call = dial (number, false);
                  rc = 0;
                }
                break;
            case TspCommands.Dial:
                if (!string.IsNullOrEmpty(number))
                {
                  log (string.Format("OnReceiveTsp Dial {0}", number));
                  call = dial (number,false);
                  rc = 0;
                }
                break;
            case TspCommands.Drop:
                rc = unchecked((int)LineErrReturn.LINEERR_CALLUNAVAIL);
                if (handle > 0)
                {
                  call = findCallByHandle (handle);
                  if (call != null)
                  {
                    log (string.Format("OnReceiveTsp Drop {0}", call.Descriptor));
                    drop (call);
                    rc = 0;
                  }
                }
                break;
            case TspCommands.Answer:
                rc = unchecked((int)LineErrReturn.LINEERR_CALLUNAVAIL);
                if (handle > 0)
                {
                  call = findCallByHandle (handle);
                  if (call != null)
                  {
                    log (string.Format("OnReceiveTsp Answer {0}", call.Descriptor));
                    answer (call);
                    rc = 0;
                  }
                }
                break;
            case TspCommands.Hold:
                rc = unchecked((int)LineErrReturn.LINEERR_CALLUNAVAIL);
                if (handle > 0)
                {
                  call = findCallByHandle (handle);
                  if (call != null)
                  {
                    log ("OnReceiveTsp Hold");
                    hold (call);
                    rc = 0;
                  }
                }
                break;
            case TspCommands.Unhold:
                rc = unchecked((int)LineErrReturn.LINEERR_CALLUNAVAIL);
                if (handle > 0)
                {
                  call = findCallByHandle (handle);
                  if (call != null)
                  {
                    log (string.Format("OnReceiveTsp Unhold {0}", call.Descriptor));
                    unhold (call);
                    rc = 0;
                  }
                }
                break;
            case TspCommands.BlindTransfer:
                if (!string.IsNullOrEmpty(number))
                {
                  log (string.Format("OnReceiveTsp BlindTransfer to {0}", number));
                  blindTransfer (number, false);
                  rc = 0;
                }
                break;
            case TspCommands.SetupTransfer:
                log ("OnReceiveTsp SetupTransfer");
                // For SetupTransfer, SetupConference and PrepareAddToConference, success is judged
                // only by m_ConsultCall being non-null after the call.
                setupTransfer (string.Empty, false);
                if (m_ConsultCall != null)
                {
                  rc = 0;
                }
                break;
            case TspCommands.SetupConference:
                log ("OnReceiveTsp SetupConference");
                setupConference (string.Empty);
                if (m_ConsultCall != null)
                {
                  rc = 0;
                }
                break;
            case TspCommands.CompleteTransfer:
                log ("OnReceiveTsp CompleteTransfer");
                // CompleteTransfer and AddToConference report success without checking any result.
                completeTransfer();
                rc = 0;
                break;
            case TspCommands.AddToConference:
                log ("OnReceiveTsp AddToConference");
                addToConference ();
                rc = 0;
                break;
            case TspCommands.PrepareAddToConference:
                log ("OnReceiveTsp PrepareAddToConference");
                extendConference (string.Empty);
                if ( m_ConsultCall != null ) {
                  rc = 0;
                }
                break;
          }
        // Every failure code, LINEERR_CALLUNAVAIL included, is replaced by LINEERR_INVALCALLSTATE
        // before it is sent and returned. An unknown command leaves rc at its starting value and
        // fails the same way.
        if (rc != 0)
        {
          rc		=	unchecked((int)LineErrReturn.LINEERR_INVALCALLSTATE);
          SendTspReply (replyPending, rc);
        }
        else
        {
          // On success the caller gets replyPending as the action left it. This is the same field
          // the reply methods later pass to m_tspReply.
          rc = replyPending;
        }
      } catch (Exception e) {
        // An exception is only logged. rc is returned as it stood when the exception was thrown,
        // and no reply is sent for it.
        log (string.Format("ProcessTspCommand Error: {0}", e.Message));
        log (e.StackTrace);
      }
    }
    return rc;
  }

  /// <summary>
  /// Reports a TSP result to the m_tspReply callback and, if a TSP command is outstanding, also as
  /// a queued CallReply event. The flag is then cleared so the event goes out only once. Any
  /// exception is swallowed, so a failing callback does not reach the caller.
  /// </summary>
  internal void SendTspReply (int reqId, int result) {
      try
      {
        if (m_tspReply != null) m_tspReply.Invoke(new CallReplyArgs(reqId, result));

        if (m_tspReq)
        {
            QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new CallReplyArgs(reqId, result)));
            m_tspReq = false;
        }
      } catch {
      }
  }

  /// <summary>
  /// An event goes to CtiEventDispatch only when the matching local subscriber list is non-empty.
  /// Types not listed keep delivered true but leave ev null, so they are dispatched locally and
  /// never sent to UDP monitors.
  /// </summary>
  // Listeners of the event kinds that no client interface of this device subscribes to: they
  // stay empty, so QueueEvent does not deliver those kinds.
  private DevEventHandler _SwitchStateChanged, _NextCall, _GetNextNumber, _VmBoxIndex, _VmBoxNameHandler;

  /// <summary>
  /// Routes one device event. It is handed to CtiEventDispatch only when the matching local handler
  /// is set. Its CtiEventArgs form is still built and sent to the UDP monitors when no local
  /// handler exists. CallInfo and CallState events also go straight to the TSP callbacks here, on
  /// the caller's thread.
  /// </summary>
  internal void QueueEvent (DevEventArgs args)
  {
	  bool delivered = true;
	  CtiEventArgs ev = null;
      try 
      {
		  switch ( args.EventType )
		  {
			  case DevEventType.CallInfo:
				  if ( _CallInfoChange == null ) {
  					  delivered = false;
				  }
				  ev = (CtiEventArgs) args.EventData;
                  if (m_tspCallInfo != null)
                  {
                      m_tspCallInfo((CallInfoArgs)ev);
                  }
                  break;
			  case DevEventType.CallRemove:
				  if ( _RemoveCall == null ) {
					  delivered = false;
				  }
				  // CallRemove carries a bare int call id and Display carries a bare string, so
				  // both are wrapped. CallState carries a CallDescriptor, and the other types
				  // already carry their args object.
				  ev = new CallRemoveArgs( (int) args.EventData );
				  break;
			  case DevEventType.CallReply:
				  if ( _CallReply == null ) {
					  delivered = false;
				  }
				  ev = (CtiEventArgs) args.EventData;		
				  break;
			  case DevEventType.CallState:
				  if ( _CallStateChange == null ) {
					  delivered = false;
				  }
				  ev = new CallStateArgs ( (CallDescriptor) args.EventData);
                  if (m_tspCallState != null)
                  {
                      m_tspCallState((CallDescriptor)args.EventData);
                  }
                  break;
			  case DevEventType.DevChange:
				  if ( _StateChanged == null ) {
					  delivered = false;
				  }
				  ev = (DeviceChangeArgs) args.EventData;
				  break;
			  case DevEventType.Display:
				  if ( _DisplayChanged == null ) {
					  delivered = false;
				  }
				  ev = new DisplayChangeArgs( (string) args.EventData);
				  break;
              case DevEventType.FeatureChange:
				  if ( _FeatureChanged == null) {
					  delivered = false;
				  }
				  ev = (CtiEventArgs) args.EventData;
				  break;
			  case DevEventType.LampChange:
				  if ( _LampChanged == null ) {
					  delivered = false;
				  }
				  ev = (CtiEventArgs) args.EventData;
				  break;
			  case DevEventType.AcdState:
				  if ( _AgentStateChanged == null ) {
					  delivered = false;
				  }
				  ev = (CtiEventArgs) args.EventData;
				  break;
			  case DevEventType.ParkState:
				  if ( _ParkOrbitChanged == null) {
					  delivered = false;
				  }
				  ev = (CtiEventArgs) args.EventData;
				  break;
			  case DevEventType.SwitchChange:
				  if ( _SwitchStateChanged == null ) {
					  delivered = false;
				  }
				  ev = (CtiEventArgs) args.EventData;
				  break;
			  case DevEventType.NextCall:
				  if ( _NextCall == null ) {
					  delivered = false;
				  }
				  ev = (CtiEventArgs) args.EventData;
				  break;
			  case DevEventType.GetNextNumber:
				  if ( _GetNextNumber == null ) {
					  delivered = false;
				  }
				  ev = (CtiEventArgs) args.EventData;
				  break;
			  case DevEventType.VmMsgCount:
				  if ( _VmMsgCountHandler == null ) {
					  delivered = false;
				  }
				  ev = (CtiEventArgs) args.EventData;
				  break;
			  case DevEventType.VmBoxInfo:
				  if ( _VmMsgInfoHandler == null ) {
					  delivered = false;
				  }
				  ev = (CtiEventArgs) args.EventData;
				  break;
			  case DevEventType.VoiceMailIndex:
				  if ( _VmBoxIndex == null ) {
					  delivered = false;
				  }
				  ev = (CtiEventArgs) args.EventData;
				  break;
			  case DevEventType.VoiceMailBoxName:
				  if ( _VmBoxNameHandler == null ) {
					  delivered = false;
				  }
				  ev = (CtiEventArgs) args.EventData;
				  break;
			  case DevEventType.VmPlayFinished:
				  if ( _VmPlayFinished == null ) {
					  delivered = false;
				  }
				  ev = (CtiEventArgs) args.EventData;
				  break;
			  case DevEventType.VmBoxCount:
				  if ( _VmBoxCount == null) {
					  delivered = false;
				  }
				  ev = (CtiEventArgs) args.EventData;
				  break;
			  case DevEventType.VmResult:
				  if ( _VmResultHandler == null ) {
					  delivered = false;
				  }
				  ev = (CtiEventArgs) args.EventData;
				  break;
			  default:
				  break;
		  }
		  if ( delivered ) {
			  CtiEventDispatch.QueueEvent (args);
		  }
		  if ( ev != null ) {
				  // Queue event to all Listeners

				  List<UdpEventSource> list = null;

				  // Device-state changes go only to the BLF monitors; every other event goes only
				  // to the device monitors.
				  if (ev.EventType == DevEventType.DevChange)
			  {
					  try {
						  Monitor.Enter (m_blfMonitors);
						  foreach (UdpEventSource monitor in m_blfMonitors)
						  {
							  try {
								  monitor.QueueEvent (ev);
							  } catch (Exception e) {
								  log(string.Format ("CaltetixDevice.QueueEvent Enqueue Error: {0} for {1}", e.Message, monitor.Receiver.ToString()));
								  if (list == null) list = new List<UdpEventSource> ();
								  list.Add(monitor);
							  }
						  }
					  } finally {
					  Monitor.Exit (m_blfMonitors);
					  }
					  // A monitor whose QueueEvent throws is collected, and it is removed only
					  // after the loop ends and the lock is released. This way the monitor
					  // collection is never changed while it is being enumerated.
					  if (list != null) {
						  for (int i = 0; i < list.Count; i++) {
							  log(string.Format("CaltetixDevice.QueueEvent: Remove BLF Monitor {0}", list[i].ToString()));
							  RemoveBlfMonitor (list[i]);
						  }
						  list.Clear ();
					  }
				  }
				  else {
					  try {
						  Monitor.Enter (m_monitors);
						  foreach (UdpEventSource monitor in m_monitors)
						  {
							  try {
								  monitor.QueueEvent (ev);
							  } catch (Exception e) {
								  log(string.Format ("CaltetixDevice.QueueEvent Enqueue Error: {0} for {1}", e.Message, monitor.Receiver.ToString())); 
								  if (list == null) list = new List<UdpEventSource> ();
								  list.Add(monitor);
							  }
						  }
					  } finally {
					  Monitor.Exit (m_monitors);
					  }
					  // The same deferred removal applies to device monitors, done through
					  // RemoveMonitor rather than RemoveBlfMonitor.
					  if (list != null) {
						  for (int i = 0; i < list.Count; i++) {
							  log (string.Format("CaltetixDevice.QueueEvent: Remove Device Monitor {0}", list[i].ToString()));
							  RemoveMonitor (list[i]);
						  }
						  list.Clear ();
					  }
				  }

		  }

		} catch ( Exception e ) {
			// Any failure here is logged and delivery stops at that point. A failure can be an
			// EventData of the wrong type for its event kind.
			log(string.Format("CaltetixDevice.QueueEvent Error: {0}", e.Message), true);
			log(e.StackTrace, true);
		}
  }


  /// <summary>
  /// Delivers a display string to each local subscriber. The handler list is copied under
  /// _EventLock and invoked outside that lock, so handlers may unsubscribe during delivery. A
  /// handler that throws is removed, and the remaining handlers still run.
  /// </summary>
  public void FireDisplayChange (object state)
  {
      string display = (string)state;
      if ( _DisplayChanged != null )
      {
          Delegate[] d = null;
          lock (_EventLock) {
              try {
                  // If the field became null after the check above, the exception is caught and
                  // delivery is skipped.
                  d = _DisplayChanged.GetInvocationList();
              }
              catch {
                  d = null;
              }
          }
          if ( d == null ) return;
          foreach ( Delegate del in d )
          {
              ElriNia.DisplayChangeEvent sender = (DisplayChangeEvent) del;

              try
              {
                  sender(display);
              }
              catch
              {
                DisplayChanged -= sender;
                }
          }
      }
  }


  /// <summary>
  /// Uses the same snapshot delivery as the other Fire methods, but holds _CallLock for the whole
  /// loop. Call-state and call-remove deliveries therefore never overlap, and each runs in the
  /// order it took the lock.
  /// </summary>
  public void FireCallState (object state)
  {
    lock (_CallLock) {
      CallDescriptor call = (CallDescriptor) state;
      if ( _CallStateChange != null ) {
        Delegate[] d = null;
        lock (_EventLock) {
          try {
            d = _CallStateChange.GetInvocationList();
          } catch {
            d = null;
          }
        }
        if ( d == null ) return;
        foreach ( Delegate del in d ) {
          ElriNia.CallStateEvent sender = (CallStateEvent)del;

          try {
            sender( call );
          } catch (Exception e) {
            log ("CallStateChange Error: " + e.Message);
            // Unlike most handlers in this file, a failing call-state handler is logged before it
            // is removed.
            CallStateChange -= sender;
          }
        }
      }
    } // End lock
  }

  /// <summary>
  /// Shares _CallLock with FireCallState, so a removal is never delivered while a call-state
  /// delivery is still running.
  /// </summary>
  public void FireCallRemove (object state)
  {
    lock (_CallLock) {
      int callId = (int) state;
      if ( _RemoveCall != null ) {
        Delegate[] d = null;
        lock (_EventLock) {
          try {
            d = _RemoveCall.GetInvocationList();
          } catch {
            d = null;
          }
        }
        if ( d == null ) return;
        foreach ( Delegate del in d ) {
          ElriNia.CallRemoveEvent sender = (CallRemoveEvent)del;

          try {
            sender( callId );
          } catch {
            RemoveCall -= sender;
          }
        }
      }
    } // End lock
  }

    /// <summary>
    /// Unlike FireCallState, call-info delivery takes no call lock and can run at the same time as
    /// other deliveries.
    /// </summary>
    public void FireCallInfo(object state)
    {
        CallInfoArgs info = (CallInfoArgs)state;
        if (_CallInfoChange != null)
        {
            Delegate[] d = null;
            lock (_EventLock)
            {
                try
                {
                    d = _CallInfoChange.GetInvocationList();
                }
                catch
                {
                    d = null;
                }
            }
            if (d == null) return;
            foreach (Delegate del in d)
            {
                ElriNia.CallInfoEvent sender = (CallInfoEvent)del;

                try
                {
                    sender(info);
                }
                catch
                {
                    CallInfoChange -= sender;
                }
            }
        }
    }

  public void FireCallReply (object state)
  {
	  CallReplyArgs info = (CallReplyArgs) state;
	  // Replies with status 0 are not delivered, so local subscribers hear only about failed
	  // requests.
	  if ( info.Status == 0 ) return;
	  if ( _CallReply != null )
	  {
		  Delegate[] d = null;
		  lock (_EventLock) {
			  try {
				  d = _CallReply.GetInvocationList();
			  } catch {
				  d = null;
			  }
		  }
		  if ( d == null ) return;
		  foreach ( Delegate del in d ) {
			  ElriNia.CallReplyEvent sender = (CallReplyEvent)del;

			  try {
				  sender( info );
			  } catch {
				  CallReply -= sender;
			  }
		  }
	  }
  }

  public void FireFeatureChange (object state)
  {
      FeatureChangeArgs info = (FeatureChangeArgs)state;
      if (_FeatureChanged != null)
      {
          Delegate[] d = null;
          lock (_EventLock) {
              try {
                  d = _FeatureChanged.GetInvocationList();
              }
              catch {
                  d = null;
              }
          }
          if ( d == null ) return;
          foreach ( Delegate del in d )
          {
              ElriNia.FeatureChangeEvent sender = (FeatureChangeEvent)del;

              try
              {
                  sender(info);
              }
              catch
              {
                  FeatureChanged -= sender;
              }
          }
      }
  }


  public void FireLampChange (object state)
  {
      LampChangeArgs info = (LampChangeArgs)state;
      if (_LampChanged != null)
      {
          Delegate[] d = null;
          lock (_EventLock) {
              try {
                  d = _LampChanged.GetInvocationList();
              }
              catch {
                  d = null;
              }
          }
          if ( d == null ) return;
          foreach ( Delegate del in d )
          {
              ElriNia.LampChangeEvent sender = (LampChangeEvent)del;

              try
              {
                  sender(info);
              }
              catch
              {
                  LampChanged -= sender;
              }
          }
      }
  }

  /// <summary>
  /// Device changes are delivered under _StateLock, so two device-state deliveries never run at the
  /// same time.
  /// </summary>
  public void FireDevChange (object state)
  {
      lock (_StateLock) {
        DeviceChangeArgs change = (DeviceChangeArgs) state;
        if ( _StateChanged != null )
        {
          Delegate[] d = null;
          lock (_EventLock) {
            try {
              d = _StateChanged.GetInvocationList();
            } catch {
              d = null;
            }
          }
          if ( d == null ) return;
          foreach ( Delegate del in d )
          {
            ElriNia.DeviceStateChangeEvent sender = (DeviceStateChangeEvent)del;

            try
            {
              sender(change);
            }
            catch (Exception e)
            {
              log("DeviceStateChange Error: " + e.Message,true);
              StateChanged -= sender;
            }
          }
        }
      } // End lock
  }

  /// <summary>
  /// Message-waiting changes use the same snapshot-and-unsubscribe delivery, without a call or
  /// state lock.
  /// </summary>
  public void FireMsgWaiting (object state)
  {
      MsgWaitingArgs info = (MsgWaitingArgs)state;
      if (_MsgWaitChanged != null)
      {
          Delegate[] d = null;
          lock (_EventLock) {
              try {
                  d = _MsgWaitChanged.GetInvocationList();
              }
              catch {
                  d = null;
              }
          }
          if ( d == null ) return;
          foreach ( Delegate del in d )
          {
              ElriNia.MessageWaitingChangeEvent sender = (MessageWaitingChangeEvent)del;

              try
              {
                  sender(info);
              }
              catch
              {
                  MsgWaitingChanged -= sender;
              }
          }
      }
  }


  public void FireAgentState (object state)
  {
      AgentStateArgs info = (AgentStateArgs)state;
      if (_AgentStateChanged != null)
      {
          Delegate[] d = null;
          lock (_EventLock) {
              try {
                  d = _AgentStateChanged.GetInvocationList();
              }
              catch {
                  d = null;
              }
          }
          if ( d == null ) return;
          foreach ( Delegate del in d )
          {
              ElriNia.AcdAgentStateEvent sender = (AcdAgentStateEvent)del;

              try
              {
                  sender(info);
              }
              catch
              {
                  AgentStateChanged -= sender;
              }
          }
      }
  }

  public void FireParkState (object state)
  {

      ParkChangeArgs info = (ParkChangeArgs)state;
      if (_ParkOrbitChanged != null)
      {
          Delegate[] d = null;
          lock (_EventLock) {
              try {
                  d = _ParkOrbitChanged.GetInvocationList();
              }
              catch {
                  d = null;
              }
          }
          if ( d == null ) return;
          foreach ( Delegate del in d )
          {
              ElriNia.ParkStateEvent sender = (ParkStateEvent)del;

              try
              {
                  sender(info);
              }
              catch
              {
                  ParkOrbitChanged -= sender;
              }
          }
      }
  }

  /// <summary>
  /// Accepts either a VmEventArgs wrapper or a bare VmResultArgs. If the wrapper holds some other
  /// args type, or state is neither type, evArgs stays null and each handler is called with null.
  /// </summary>
  public void FireVmResult (object state)
  {
	  object evArgs = null;
	  VmEventArgs vm = null;
	  if ( state is VmEventArgs ) {
		  vm = state as VmEventArgs;
		  evArgs = vm.Args as VmResultArgs;
	  } else if ( state is VmResultArgs ) {
		  evArgs = state as VmResultArgs;
	  }
		if ( _VmResultHandler != null )
	  {
		  Delegate[] d = null;
		  lock (_EventLock) {
			  try {
				  d = _VmResultHandler.GetInvocationList();
			  } catch {
				  d = null;
			  }
		  }
		  if ( d == null ) return;
		  foreach ( Delegate del in d ) {
			  ElriNia.VmResultEvent sender = (VmResultEvent)del;

			  try {
				  sender((VmResultArgs) evArgs);
			  } catch {
				  OnVmResult -= sender;
			  }
		  }
	  }
  }

  /// <summary>
  /// Mirrors FireVmResult for message counts. It accepts the same two shapes and passes null to
  /// handlers when neither matches.
  /// </summary>
  public void FireVmMsgCount (object state)
  {
	  object evArgs = null;
	  VmEventArgs vm = null;
	  if ( state is VmEventArgs ) {
		  vm = state as VmEventArgs;
		  evArgs = vm.Args as VmMessageCountArgs;
	  } else if ( state is VmMessageCountArgs ) {
		  evArgs = state as VmMessageCountArgs;
	  }
		if ( _VmMsgCountHandler != null )
	  {
		  Delegate[] d = null;
		  lock (_EventLock) {
			  try {
				  d = _VmMsgCountHandler.GetInvocationList();
			  } catch {
				  d = null;
			  }
		  }
		  if ( d == null ) return;
		  foreach ( Delegate del in d ) {
			  ElriNia.VmMessageCountEvent sender = (VmMessageCountEvent)del;

			  try {
				  sender((VmMessageCountArgs) evArgs);
			  } catch {
				  OnVmMessageCount -= sender;
			  }
		  }
	  }
  }
#endregion

}
}
