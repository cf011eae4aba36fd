/*
 * Processes telephony events for one phone device and keeps its call list and call-role fields in
 * step with them. callStateChange handles each call state change while holding TapiLock. It adds
 * new calls to the list, hides or invalidates duplicate calls, and tracks which calls play the
 * current, active, consult, transfer, conference and park roles. It queues a CallState event for
 * clients or removes Idle calls. Thread-pool and timer helpers (DeleteWait, WaitForCOCall,
 * WaitDrop) check a call again after a short delay. KeyPress converts button IDs to key numbers
 * and waits for the phone's reply, while lineClose and devSpecific handle line shutdown, ACD agent
 * states and voice mail events.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace TorvoTix.CtiServer
{
	/// <summary>
	/// Device wrapper for CALTETIX IP telephones
	/// </summary>
	public partial class CALTETIXDevice : System.MarshalByRefObject, ElriNia.SelteLioDevice, ElriNia.DeviceEventHandler, ElriNia.BlfHandler, MimeVio.ILineListener, MimeVio.IPhoneListener, ElriNia.IVoiceMail
	{
		/// <summary>
		/// Call State Change Callback Handler
		/// </summary>
		public virtual void callStateChange(MimeVio.ICall call, ElriNia.CallStates state, int stateDetail, int priv)
		{
			// Passed to UpdateFeatureMask at the end for every state except Idle; only the
			// Connected and Offering branches set it to true.
			bool sendInfo = false;
			// Captured before anything below changes visibility, so the final event check can tell
			// whether the call was visible when this event arrived.
			bool wasHidden = call.isHidden();
			// Every call field of this device is read and written while holding this lock,
			// including the nested callStateChange on the park originator device further down.
			lock (TapiLock)
			{
				// An exception is logged and swallowed, so fields already changed by earlier steps
				// keep their new values and no event is queued for this change.
				try
				{
                // Keeps the current call as it was before this event, because the steps below may
                // replace or clear m_CurrentCall.
                saveCurrent = m_CurrentCall;
                        // A negative Address means the address has not been read yet; getAddress
                        // is called, with its result discarded, before the Address checks further
                        // down.
                        if (call.Address < 0)
                        {
                            call.getAddress();
                        }

                        log("CallState Change for Call: " + call.ToString());
                        // A hidden call that reaches ParkHold is made visible so the parked call
                        // can be shown.
                        if (state == ElriNia.CallStates.ParkHold 
                            && call.isHidden())
                        {
                            ((MimeVio.CCall)call).setHidden(false);
                        }
                        // Any call activity moves a device out of Parked and back to Busy.
                        if (m_desc.CurrentState == ElriNia.DeviceStates.Parked)
                        {
                            log("CallStateChange:  Reset device state from Parked to Busy");
                            m_desc.CurrentState = ElriNia.DeviceStates.Busy;
                        }

                        // Call activity proves the line works, so an OutOfService line is forced
                        // back InService and CtiManager is told once.
                        if (m_curState == ElriNia.LineStates.OutOfService)
                        {
                            log("CallStateChange: Force out of service device In Service due to call activity", true);
                            m_curState = ElriNia.LineStates.InService;
                            CtiManager.OnServiceStateChanged(this, m_curState);
                        }

                        // The recall flag is cleared on every state change, whatever the new state
                        // is.
                        call.Descriptor.IsRecalling = false;

						/////////////////////////
						// Add Call if not in list
						int ca = findCall(call);
						if (ca < 0)
						{
							/////////////////////////
							// Get call info for offering call
							if (call.Trunk < 0)
							{
								// Only calls with a negative Trunk read the NewCallInfo getter,
								// which forces new call info as the log line says.
								var info = ((MimeVio.CCall)call).NewCallInfo;
                                log("CallStateChange: Force new CallInfo for call " + call.ToString());
							}
							//////////////////////////
							// Process new call
							//
							//  dial tone
							//
							if (state == ElriNia.CallStates.Dialtone)
							{
								// A new Dialtone call is outbound; saveTrunk is reset to -1, and
								// the call is claimed by at most one waiting request, a headset
								// request first and a consult request second.
								log("New dialtone call " + System.Convert.ToString(call.CallHandle, 16) + "  hash: " + call.GetHashCode());
								saveTrunk = -1;
								call.Outbound = true;
								ca = addCall(call);
								///////////////////////////////////////////////
								// check for new headset call
								if (this.headsetPending)
								{
									// headsetPending acts as a one-shot flag: the first Dialtone
									// call after it is set becomes headsetCall.
									headsetPending = false;
									headsetCall = call;
								}
                                else if (waitForConsult)
                                {
                                    // The first Dialtone call after waitForConsult becomes
                                    // m_ConsultCall; it is flagged as a consult call unless
                                    // fakeConsult was set, and both flags are reset.
                                    waitForConsult = false;
                                    m_ConsultCall = call;
                                    m_ConsultCall.Descriptor.IsConsultCall = !fakeConsult;
                                    fakeConsult = false;
                                    if (parking)
                                    {
                                        // While a park is in progress, the consult call that
                                        // carries it is hidden.
                                        log("callStateChange Hiding park call " + call.ToString());
                                        ((MimeVio.CCall)call).setHidden(true);
                                    }
                                    else
                                    {
                                        log("callStateChange setting Consult call " + call.ToString());
                                    }
                                }
                                
							}
							//
							// Add handler for other new calls
							//
							else if (state != ElriNia.CallStates.Disconnected
								&& state != ElriNia.CallStates.Idle
								&& state != ElriNia.CallStates.Unknown)
							{
                                // A trunk call that offers may duplicate a call already in the
                                // list with the same trunk and handle; the older call is discarded
                                // in favour of the new one.
                                if (ElriNia.CallStates.Offering == state
                                && call.Trunk > 0)
                                {
                                    MimeVio.ICall d = findDuplicateCall(call.Trunk, call.CallHandle);
                                    if (d != null)
                                    {
                                        // If the duplicate is the pendingCall, it is hidden and
                                        // invalidated, and an event is queued so clients drop it
                                        // before it is removed from the list.
                                        if (d == this.pendingCall)
                                        {
                                            log(string.Format("callStateChange:  Hide pending call {0} for new offering call {1}"
                                                , pendingCall.Descriptor
                                                , call.Descriptor));
                                            ((MimeVio.CCall)pendingCall).setHidden(true);
                                            pendingCall.Descriptor.IsValid = false;
                                            QueueEvent(new ElriNia.DevEventArgs(this, ElriNia.DevEventType.CallState, pendingCall.Descriptor));
                                            removeCall(pendingCall);
                                        }
                                        else
                                        {
                                            // A duplicate that is already hidden is skipped, so
                                            // clients get the invalidating event only once.
                                            if (!d.isHidden())
                                            {
                                                ((MimeVio.CCall)d).setHidden(true);
                                                d.Descriptor.IsValid = false;
                                                log(string.Format("Removing duplicate original {0} for new offering call {1}"
                                                    , d
                                                    , call));
                                                QueueEvent(new ElriNia.DevEventArgs(this, ElriNia.DevEventType.CallState, d.Descriptor));
                                            }
                                        }
                                    }
                                    else if (call.Address > 249)
                                    {
                                        // Extension offering transfer call
                                        if (coTrunks != null
                                            && coTrunks.IndexOf(call.Trunk) >= 0)
                                        {
                                            // queue up the call to see if the CO sends
                                            // a duplicate call soon.  If not, unhide this call
                                            log("callStateChange: Hide offering trunk call while waiting for call on CO");
                                            // An offering call on an Address above 249 whose trunk
                                            // is in coTrunks stays hidden and is stored in
                                            // coDuplicate; WaitForCOCall checks it again after 500
                                            // ms and either unhides it or marks it invalid.
                                            call.Descriptor.IsHidden = true;
                                            this.coDuplicate = call;
                                            ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForCOCall)
                                                , call);
                                        }
                                    }
                                    // A pendingCall without a trunk (Trunk zero or below) is
                                    // discarded when a trunk call offers.
                                    if (pendingCall != null
                                        && pendingCall.Trunk <= 0)
                                    {
                                        log(string.Format("callStateChange:  Hide pending call {0} for offering call {1}"
                                            , pendingCall.Descriptor
                                            , call.Descriptor));
                                        ((MimeVio.CCall)pendingCall).setHidden(true);
                                        pendingCall.Descriptor.IsValid = false;
                                        QueueEvent(new ElriNia.DevEventArgs(this, ElriNia.DevEventType.CallState, pendingCall.Descriptor));
                                        removeCall(pendingCall);
                                    }
                                }
                                else if (state == ElriNia.CallStates.Connected
                                    && pendingCall != null
                                    && pendingCall.State == ElriNia.CallStates.Idle)
                                {
                                    // The answered call takes over the Idle pending call's
                                    // descriptor Handle, so clients keep seeing the same handle
                                    // for this call.
                                    log(string.Format("callStateChange:  Replace pending call {0} with answered call {1}"
                                        , pendingCall.Descriptor
                                        , call.Descriptor));
                                    ((MimeVio.CCall)pendingCall).setHidden(true);
                                    pendingCall.Descriptor.IsValid = false;
                                    call.Descriptor.Handle = pendingCall.Descriptor.Handle;
                                    removeCall(pendingCall, false);
                                }

                                log("Add call " + call + " state = " + callStateToText(state));
								ca = addCall(call);
                                // m_barging is cleared for each newly added call, so the barging
                                // branch below only applies to calls that were already in the
                                // list.
                                m_barging = false;
                            }
                            else if (state == ElriNia.CallStates.Unknown)
                            {
                                // may change "ring back" state
                                call.AutoGenerated = true;
                            }
						}


                        if (state == ElriNia.CallStates.Offering
                            || state == ElriNia.CallStates.Connected)
                        {
                            call.AutoGenerated = false;
                            if (call.Trunk > 0)
                            {
                                CheckParkedTrunks(call);
                            }
                            else
                            {
                                String callerID = call.CallerID;
                                log("Offering/Connected internal call from " + callerID);
                            }
                        }

						// Don't Process Held Call during stutter/unknown
						// called party's phone not yet registered
                        if (state == ElriNia.CallStates.OnHold 
                            && call.PreviousState == ElriNia.CallStates.Unknown)
                        {
                            // A call put on hold straight from Unknown stays hidden.
                            log("Leaving held call hidden with previous state Unknown");
                            ((MimeVio.CCall)call).setHidden(true);
                        }

                        // A call in OnHoldPendConf with no children becomes the conference parent;
                        // its child is m_ActiveCall or, failing that, the first call in m_Calls
                        // that is in the Conferenced state.
                        if (state == ElriNia.CallStates.OnHoldPendConf
                            && call.ChildCount == 0)
						{
							MimeVio.ICall actCall = m_ActiveCall;
							log("Setting call " + call + " as conference call");
							((MimeVio.CCall)call).setConferenceCall(true);
							if (actCall == null)
							{
								log("No active call for conference.  Search for 'Conferenced' call");
								for (int i=0; i < m_Calls.Count; i++)
								{
									if (((MimeVio.ICall)m_Calls[i]).State == ElriNia.CallStates.Conferenced)
									{
										actCall = m_Calls[i] as MimeVio.ICall;
										log(string.Format("Found child call {0} for conference call", actCall));
										break;
									}
								}
							}
							if (actCall != null)
							{
								log("Adding call " + actCall + " as child of conference");
								if (actCall.Equals(call)) // shouldn't happen
								{
									log("Active call is conference call??");
								}
								((MimeVio.CCall)call).addChild(actCall);
								((MimeVio.CCall)actCall).Child = true;
                            }
							else
							{
								// With no child found, the conference flag is undone and the call
								// is hidden, and its removal is queued to the thread pool instead
								// of being done inside this lock.
								log("CallStateChange:  Unable to find child call for conference");
								((MimeVio.CCall)call).setConferenceCall(false);
								((MimeVio.CCall)call).setHidden(true);
								ThreadPool.QueueUserWorkItem(new WaitCallback(QueuedRemoveCall), call);
							}
							// add child for transferring party
							if (m_XfrCall != null)
							{
								// The call being transferred also joins as a child and m_XfrCall
								// is cleared; this happens whether or not the other child was
								// found.
								log("Adding " + m_XfrCall + " as child of conference");
								((MimeVio.CCall)call).addChild(m_XfrCall);
								((MimeVio.CCall)m_XfrCall).Child = true;
								m_XfrCall = null;
							}
							// m_ConfCall is set even when no child was found for the conference.
							m_ConfCall = call;
						}
						else if (m_barging && state == ElriNia.CallStates.OnHold)
						{
							((MimeVio.CCall)call).setConferenceCall(true);
							// While barging, the first call already in the list that goes OnHold
							// becomes the conference call.
							m_ConfCall = call;
							log("Set call " + call + " as Conference call");
                        }

                        if (state == ElriNia.CallStates.ParkIdle)
                        {
                            // ParkIdle and Undefined are rewritten to Idle in both the local state
                            // and call.State, so the Idle handling below (clearing the current
                            // call, removal) applies to them too.
                            state = ElriNia.CallStates.Idle;
                            call.State = ElriNia.CallStates.Idle;
                            log("callStateChange:  Switch ParkIdle to real Idle");
                        }
                        else if (state == ElriNia.CallStates.Undefined)
                        {
                            state = ElriNia.CallStates.Idle;
                            call.State = ElriNia.CallStates.Idle;
                            log("callStateChange:  Changing Undefined state to Idle");
                            // An Undefined state is unexpected, so the stack trace is logged to
                            // show where the event came from.
                            var stack = new System.Diagnostics.StackTrace();
                            log(stack.ToString());
                        }

						/////////////////////////////////////////
						// Set current call based on state
						// Clear active call for call states that indicate end of active call
						////////////  For specific states
						switch(state)
						{
							// Idle and Disconnected skip the duplicate check, the Unknown hiding
							// and the current-call update in the default case below.
							case ElriNia.CallStates.Idle: // preserve pending display after Idle
							case ElriNia.CallStates.Disconnected: // don't change current
								break;

						default:

						// For these four states a hidden call, other than the one WaitForCOCall is
						// still checking, is unhidden if its trunk has no duplicate; if the call
						// is Connected, the duplicate is hidden and invalidated instead.
						if (state == ElriNia.CallStates.Connected || state == ElriNia.CallStates.Offering
							|| state == ElriNia.CallStates.OnHoldPendTransfer || state == ElriNia.CallStates.OnHoldPendConf)
						{
							///////////////////////
							// hide duplicate call
							//
							if (call.Descriptor.IsHidden && call != this.coDuplicate)
							{
								MimeVio.ICall other = null;
								if (call.Trunk > 0)
								{
									other = findDuplicateCall(call.Trunk, call.CallHandle);
								}
								if (other == null)
								{
									log("Unhiding call "+call+" in state "+state);
									call.Descriptor.IsHidden = false;
								}
								else if (call.State == ElriNia.CallStates.Connected)
								{
									other.Descriptor.IsHidden = true;
									other.Descriptor.IsValid = false;
									log(string.Format("callStateChange Connected:  Hide call {0} for duplicate call {1}", other, call));
									QueueEvent(new ElriNia.DevEventArgs(this, ElriNia.DevEventType.CallState, other.Descriptor));
								}
								else
								{
									// An offering call whose trunk already has a duplicate stays
									// hidden.
									log("Ignoring offering call with duplicate on address "+other.getAddress());
								}
							}
						}

						// A valid call entering Unknown is hidden unless it is a call without a
						// trunk that came from Offering.
						if (state == ElriNia.CallStates.Unknown
							&& call.Descriptor.IsValid)
						{
							if (call.Trunk > 0 || call.PreviousState != ElriNia.CallStates.Offering)
							{
								log("Hiding call "+call+" with previous state of "+call.PreviousState);
								call.Descriptor.IsHidden = true;
								// On Proprietary or DSS devices, a trunk call that leaves
								// Conferenced for Unknown is reported to the ACD proxy as leaving
								// the conference.
								if (m_desc.DeviceType == ElriNia.DeviceTypes.Proprietary
									|| m_desc.DeviceType == ElriNia.DeviceTypes.DSS)
								{
									if (call.Trunk > 0 && call.PreviousState == ElriNia.CallStates.Conferenced
										&& CtiManager.acdProxy != null)
									{
										CtiManager.acdProxy.ConferenceLeave(m_desc.Number, call.Trunk);
									}
								}
								// A child call that becomes hidden is also removed from the
								// conference call's children.
								if (m_ConfCall != null && call.Descriptor.IsChildCall)
								{
									((MimeVio.CCall)m_ConfCall).removeChild(call);
								}
							}
						}
						// Update current Call
						if (!call.isHidden())
						{
							// An offering call does not replace a current call that is still in
							// Ringback or Proceeding.
							if (state == ElriNia.CallStates.Offering
								&& m_CurrentCall != null
								&& (m_CurrentCall.State == ElriNia.CallStates.Ringback || m_CurrentCall.State == ElriNia.CallStates.Proceeding))
							{
								log("Leaving Ringback call as current");
							}
							else switch(state)
							{
                                // Hold-type states leave no current call; the first call to reach
                                // OnHoldPendTransfer while m_XfrCall is empty becomes the transfer
                                // call.
                                case ElriNia.CallStates.OnHold:
                                case ElriNia.CallStates.OnHoldPendConf:
								case ElriNia.CallStates.OnHoldPendTransfer:
								case ElriNia.CallStates.ParkHold:
								{
									m_CurrentCall = null;
									if (state == ElriNia.CallStates.OnHoldPendTransfer && m_XfrCall == null)
									{
										log(string.Format("OnCallStateOnHoldPendTransfer: Set call {0} as transfer call", call));
										m_XfrCall = call;
									}
									break;
								}
								default:
								{
									// Any other visible state makes this call the current call.
									m_CurrentCall = call;
									break;
								}
							}
							// offering call to non-keyset for Alerting/hidden status
							if (state == ElriNia.CallStates.Offering && !m_showAll && call.Address > 0 && call.Address < 250)
							{
								// The address gives the key number: Address 1 gives key 28, and
								// Address 249 gives key 276.
								int fkn = call.Address + 28 - 1;
								ElriNia.KeyLamp fk = this.FindLamp(fkn);
								if (fk != null)
								{
									if (fk.KeyType == ElriNia.DeviceTypes.Extension || fk.KeyType == ElriNia.DeviceTypes.Extension)
									{
										// When m_showAll is off, an offering call on an Extension
										// key is shown only while the device is alerting.
										call.Descriptor.IsHidden = !this.IsAlerting;
									}
								}
							}
						}
						break;
						}

						// Check for Park Linkage
						if (m_localParkCall != null && call.Equals(m_localParkCall))
						{
                            // When the local park call leaves OnHold in any way, the originator
                            // device gets a ParkIdle for its original call through its own
                            // callStateChange, and all three park fields are cleared.
                            if (state != ElriNia.CallStates.OnHold)
                            {
                                log(string.Format("callStateChange:  Remove park linkage call {0} for {1}"
                                , m_parkOrigCall
                                , m_parkOriginator.Descriptor.Number), true);
                                m_parkOrigCall.State = ElriNia.CallStates.ParkIdle;
                                m_parkOriginator.callStateChange(m_parkOrigCall, ElriNia.CallStates.ParkIdle, 0, 0);
                                m_localParkCall.Descriptor.ParkLocation = string.Empty;
                                m_parkOrigCall = null;
                                m_parkOriginator = null;
                                m_localParkCall = null;
                            }
                        }

                        if (state == ElriNia.CallStates.Disconnected 
                            && call == parker)
                        {
                            // Changing the parker's Disconnected state to ParkHold here also skips
                            // the Disconnected/Busy handling below.
                            log("callStateChange:  Treat disconnect as ParkHold");
                            state = ElriNia.CallStates.ParkHold;
                            call.State = ElriNia.CallStates.ParkHold;
                        }

                        if (state == ElriNia.CallStates.Conferenced)
						{
							// A Conferenced call that does not yet report ChildCall is marked
							// Child and added to m_ConfCall when a conference call exists.
							if (!call.ChildCall)
							{
								log(string.Format("callStateChange: Set call {0} as child of conference", call.Descriptor));
								((MimeVio.CCall)call).Child = true;
								if (this.m_ConfCall != null)
								{
									((MimeVio.CCall)m_ConfCall).addChild(call);
								}
								else
								{
									log("callStateChange: No conference for child call");
								}
							}
							else
							{
								log("CallStateChange(Conferenced): call already is child");
							}
							if (call.Trunk > 0 && CtiManager.acdProxy != null)
							{
								if (m_desc.DeviceType == ElriNia.DeviceTypes.Proprietary || m_desc.DeviceType == ElriNia.DeviceTypes.DSS)
								{
									// fore is true only when the call joined the conference
									// straight from Connected.
									bool fore = call.PreviousState == ElriNia.CallStates.Connected;
                                    log("CallStateChange: Raise Conference Join to ACD");
									CtiManager.acdProxy.ConferenceJoin(m_desc.Number, call.Trunk, fore);
                                }
							}
						}

						// set to null before doing remove call so the
						// compiler won't misunderstand the sequence
						if (state == ElriNia.CallStates.Idle
							&& call.Equals(this.internalHold))
						{
							// This check is kept outside the else-if chain below, so internalHold
							// is cleared even when the Idle call is also the current call.
							this.internalHold = null;
						}

						// Only one branch of this chain runs: an Idle call clears the current call
						// or voCall when it matches, and an Idle call that matches neither falls
						// through to the else block.
						if (state == ElriNia.CallStates.Idle && call.Equals(m_CurrentCall))
						{
							m_CurrentCall = null;
						}
						else if (state == ElriNia.CallStates.Idle && call.Equals(voCall))
						{
							voCall = null;
						}
						else if (state == ElriNia.CallStates.Connected)
						{
							// The Connected call becomes the active call and sets the sendInfo,
							// checkTrunk and autoAnswer flags.
							m_ActiveCall = call;
							sendInfo = true;
							checkTrunk = true;
							autoAnswer = true;
							if (call.isHidden())
							{
								log("Unhiding call "+call+" due to connected");
								((MimeVio.CCall)call).setHidden(false);
							}
							// A call that connects from Unknown while a conference exists joins
							// that conference as a child.
							if (call.PreviousState == ElriNia.CallStates.Unknown && this.m_ConfCall != null
								&& !call.ChildCall)
							{
								((MimeVio.CCall)call).Child = true;
								((MimeVio.CCall)m_ConfCall).addChild(call);
							}
							if (call.Equals(this.internalHold))
							{
								this.internalHold = null;
							}
							if (call == this.m_XfrCall)
							{
								m_XfrCall = null;
							}
							// A consult call that connects while there is neither a transfer call
							// nor a conference call is no longer treated as a consult call.
							if (call.isConsultCall() && m_XfrCall == null && m_ConfCall == null)
							{
								log("CallState.Connected: Reset IsConsult with no transfer or conference call present");
								call.Descriptor.IsConsultCall = false;
							}
							// The first call that connects while voice mail is playing, and before
							// any playback call is set, becomes the playback call.
							if (m_vmPlaying && m_vmCall == null)
							{
								m_vmCall = call;
							    log("CallStateChange: set Vmail playback call");
							}
							log("Done processing connected event");
						}
						else
						{
						if (state == ElriNia.CallStates.Offering)
						/////////////////
						// Update caller ID when TAPI loses call originator info
						//
						{
							// The caller ID is captured before checkForIDUpdate may change it, so
							// it can be restored below.
							String callID = call.CallerID;
							((MimeVio.CCall)call).checkForIDUpdate((int)ElriNia.CallStates.Unknown);
							// If the descriptor shows this device's own primaryName as the caller,
							// the caller and called IDs are swapped, and SaveID keeps the new
							// caller ID.
							if (call.Descriptor.CallerID != null && call.Descriptor.CallerID.Equals(this.primaryName))
							{
								// we don't want forwarded-from id.  flip
								string tmp = call.Descriptor.CallerID;
								call.Descriptor.CallerID = call.CalledID;
								((MimeVio.CCall)call).SaveID = call.Descriptor.CallerID;
								call.Descriptor.CalledID = tmp;
							}
							// If the caller ID still equals primaryName after the swap, the value
							// captured before the update is put back, as long as that value was
							// not empty.
							if (!string.IsNullOrEmpty(callID)
								&& call.Descriptor.CallerID == this.primaryName)
							{
								log(string.Format("CallStateChange:  Restore caller ID to {0} for {1}"
									, callID, call.Descriptor));
								call.Descriptor.CallerID = callID;
							}
							//
							// Update feature set based on call info
							//
							MimeVio.ILineCallStatus lcs = call.getCallStatus();
							if (lcs != null)
							{
                                // CanRedirect follows the Redirect bit of the call's feature bits;
                                // if no call status is returned, CanRedirect keeps its previous
                                // value.
                                ElriNia.CallFeatures cf = (ElriNia.CallFeatures)lcs.CallFeatures;
								//
								//  Set appearance redirect capability
								//
								if ((cf & ElriNia.CallFeatures.Redirect) != 0)
								{
									call.Descriptor.CanRedirect = true;
								}
								else
								{
									call.Descriptor.CanRedirect = false;
								}
								log(string.Format("CallStateChange:  CallFeatures = 0x{0}/{1}", Convert.ToString(lcs.CallFeatures,16), cf));
								lcs = null;
							}
							else
							{
								log(string.Format("CallStateChange:  Unable to retrieve call status for {0}", call));
							}
                            // An offering call sends feature info and becomes the current call by
                            // the same Ringback/Proceeding rule as the switch above.
                            sendInfo = true;
                            if (!call.isHidden())
                            {
                                if (state == ElriNia.CallStates.Offering
                                    && m_CurrentCall != null
                                    && (m_CurrentCall.State == ElriNia.CallStates.Ringback || m_CurrentCall.State == ElriNia.CallStates.Proceeding))
                                {
                                    log("Leaving Ringback call as current");
                                }
                                else
                                {
                                    m_CurrentCall = call;
                                }
                            }
                        }
                        else if (state == ElriNia.CallStates.Proceeding)
						{
							// trick because sometimes we don't see the outbound flag
							// can happen if calls overlap TAPI events
							if (call.Inbound)
							{
								// A Proceeding call marked Inbound is relabelled Outbound; its
								// caller ID becomes the device number if it differs, and the
								// caller name is cleared.
								log(string.Format("CallStateChange: change call {0} to Outbound and update CallerID to {1}", call.Descriptor, m_desc.Number));
								call.Descriptor.Outbound = true;
								if (string.Compare(call.CallerID, m_desc.Number) != 0) // m_desc.Number is already formatted
								{
									call.Descriptor.CallerID = m_desc.Number;
									call.Descriptor.CallerName = string.Empty;
								}
							}
                            if (!call.isHidden())
                            {
                                m_CurrentCall = call;
                            }
                        }
						else if (state == ElriNia.CallStates.Ringback)
						{
							// When a voCall exists, Ringback is turned into PendSetup for voCall
							// and for the local state, so the checks further down see PendSetup.
							waitCompleteTransfer = false;
							if (voCall != null)
							{
								voCall.State = ElriNia.CallStates.PendSetup;
								state = ElriNia.CallStates.PendSetup;
							}
						}
						else if (state == ElriNia.CallStates.Dialtone)
						{
							// A repeated Dialtone on a call with a negative Trunk gives it trunk
							// 99, so this happens at most once for each call.
							if (call.PreviousState == ElriNia.CallStates.Dialtone && call.Trunk < 0)
							{
								((MimeVio.CCall)call).setTrunk(99);
							}
						}
						else if (state == ElriNia.CallStates.Unknown 
                            && call.PreviousState == ElriNia.CallStates.Offering 
                            && call.Trunk > 0)
						{
							// A trunk call that goes from Offering to Unknown is hidden.
							log("Hiding call "+call+" state=Unknown with Trunk = "+call.Trunk);
							call.Descriptor.IsHidden = true;
						}
						////////////////////
						//
						// if active goes to hold or null, make null
						else if (call.Equals(m_ActiveCall) || (m_ActiveCall == null && call.Equals(m_CurrentCall)))
						{
							if (state != ElriNia.CallStates.Connected)
							{
								if (state == ElriNia.CallStates.OnHold
									&& call.getAddress() == 0 && call.Trunk <= 0) // don't count trunk calls
								{
									// A call held on address 0 with no trunk is remembered as
									// internalHold.
									internalHold = call;
								}
								m_ActiveCall = null;
							}
						}

						////////////
						//  Drop calls if in state idle after CALTETIX call control disconnect

						if (state == ElriNia.CallStates.Disconnected || state == ElriNia.CallStates.Busy)
						{
							// A call that disconnects straight from Offering becomes pendingCall;
							// if a pending call is already set, the first one is kept.
							if (call.Descriptor.PreviousState == ElriNia.CallStates.Offering)
							{
								if (pendingCall == null)
								{
									log(string.Format("OnCallStateDisconnected:  Set {0} as Pending Call", call.Descriptor));
									pendingCall = call;
								}
								else
								{
									log(string.Format("OnCallStateDisconnected:  Pending call already set to {0}", pendingCall.Descriptor));
								}
							}
							else if (!string.IsNullOrEmpty(m_desc.Owner))
							{
								// For devices with an Owner, a consult call that goes Busy is
								// dropped at once.
								if (call == this.m_ConsultCall)
								{
									if (state == ElriNia.CallStates.Busy)
									{
										log("OnCallStateDisconnected:  Drop busy consult call");
										drop(call);
									}
								}
								else if (call.PreviousState == ElriNia.CallStates.Connected)
								{
									// A one-shot timer runs WaitDrop once after 1000 ms; WaitDrop
									// drops the call only if it is still Busy by then.
									new Timer(WaitDrop, call, 1000, -1);
								}
							}
						}
						}

					// Remove IDLE call
					if (state == ElriNia.CallStates.Idle)
					{
						// test for ParkSystemIdle call being removed for parker
						if (parker != null && call.Equals(parker))
						{
							// For a parker trunk call, the device that owns the trunk decides
							// whether the call is still parked (ParkHold) or really Idle.
							if (call.Trunk > 0)
							{
								ElriNia.CallStates defState = ElriNia.CallStates.Idle;
								CALTETIXDevice d = CtiManager.FindDeviceForTrunk(call.Trunk);
								if (d != null && d.IsParked(call))
								{
									log("callStateChange: Set ParkHold");
									defState = ElriNia.CallStates.ParkHold;
								}
								call.State = defState;
							}
							// A ParkHold parker call stays in the list, and the feature mask is
							// updated and an event queued instead of removing it.
							if (call.State == ElriNia.CallStates.ParkHold)
							{
								log("callStateChange NOT Removing ParkHold call " + call);
								this.UpdateFeatureMask(true);
								QueueEvent(new ElriNia.DevEventArgs(this, ElriNia.DevEventType.CallState, call.Descriptor));
							}
							else
							{
								log("callStateChange Removing call " + call);
								// Only these removal branches and the ParkHold one handle Idle
								// calls; the event rule below does not apply to them.
								ca = removeCall(call);
							}
						}
                        else if (call == this.pendingCall)
                        {
                            // do not remove the call, or we have no
                            // outbound reference for the call
                            log("callStateChange:  don't remove idle pending call");
                        }
                        else
						{
							// Every Idle call is removed except a parker still in ParkHold and the
							// pending call.
							log("callStateChange: Removing call "+call);
							ca = removeCall(call);
						}
					}
					else
					{
						// update feature mask based on tapi info
						UpdateFeatureMask(sendInfo);

						// pendingCall special handling
						if (call == this.pendingCall)
						{
							// wait to see if a new active call event arrives
							ThreadPool.QueueUserWorkItem(new WaitCallback(DeleteWait),
								call);
						}
						else if (state == ElriNia.CallStates.Unknown || !wasHidden || !call.isHidden())
						{
							// A call that was hidden before and after this event produces no event
							// unless the new state is Unknown; a pendingCall is instead checked
							// again by DeleteWait after one second.
							QueueEvent(new ElriNia.DevEventArgs(this, ElriNia.DevEventType.CallState, call.Descriptor));
						}
					}
				}
				catch (Exception ex)
				{
					// Only the message is logged, without the stack trace.
					log("callStateChange Error: "+ex.Message);
				}
			}

		}
		/// <summary>
		/// serialized delete call handling
		/// </summary>
		/// <param name="cd"></param>
		public void DeleteCall(ElriNia.CallDescriptor cd)
		{
			// The call is found by the descriptor's Handle; an unknown handle does nothing.
			MimeVio.ICall call = findCallByHandle(cd.Handle);
			if (call != null)
			{
				removeCall(call);
			}
		}

		/// <summary>
		/// It reads the pendingCall field after a one-second sleep instead of using the call it was
		/// queued with, so a pending call replaced in the meantime is the one acted on.
		/// </summary>
		internal void DeleteWait(object state)
		{
			System.Threading.Thread.Sleep(1000);
			MimeVio.ICall call = this.pendingCall;
			if (call != null)
			{
				ElriNia.CallDescriptor cd = call.Descriptor;

				// Still Idle after the wait means no new active call took over, so the pending
				// call is removed; otherwise its current state is sent to clients.
				if (cd.State == ElriNia.CallStates.Idle)
				{
					log("DeleteWait:  Delete pending call " + cd.ToString());
					removeCall(call);
				}
				else
				{
					log("DeleteWait:  Leave call " + cd.ToString());
					QueueEvent(new ElriNia.DevEventArgs(this, ElriNia.DevEventType.CallState, cd));
				}
			}
			else
			{
				log("DeleteWait:  Pending call was cleared");
			}
        }

        /// <summary>
        /// Timer callback: a call still Busy one second after disconnecting is dropped; any
        /// exception is ignored.
        /// </summary>
        private void WaitDrop(object state)
        {
            try
            {
                MimeVio.ICall call = (MimeVio.ICall)state;
                if (call.State == ElriNia.CallStates.Busy)
                {
                    drop(call);
                }
            }
            catch
            {
            }
        }

        private void WaitForCOCall(object state)
        {
            try
            {
                // The 500 ms wait gives the CO trunk time to deliver a duplicate of this offering
                // call.
                System.Threading.Thread.Sleep(500);
                // A state that is not a call gives null here; the exception that follows is caught
                // and logged.
                MimeVio.ICall call = state as MimeVio.ICall;
                // Only a call that is still hidden and still offering is decided here; one already
                // unhidden or answered is left as it is.
                if (call.isHidden() && call.State == ElriNia.CallStates.Offering)
                {
                    // duplicate not superseded
                    MimeVio.ICall d = findDuplicateCall(call.Trunk, call.CallHandle);
                    if (d == null)
                    {
                        // With no duplicate on the same trunk and handle, the call is unhidden and
                        // clients get an event.
                        log(string.Format("WaitForCOCall: Unhide call {0} with no CO duplicate", call.Descriptor));
                        call.Descriptor.IsHidden = false;
                        QueueEvent(new ElriNia.DevEventArgs(this, ElriNia.DevEventType.CallState, call.Descriptor));
                    }
                    else
                    {
                        log(string.Format("WaitForCOCall: Call {0} has been superseded(mark invalid) by duplicate {1}", call.Descriptor, d.Descriptor));
                        // A superseded call is only marked invalid and no event is queued for it.
                        call.Descriptor.IsValid = false;
                    }
                }
                else
                {
                    log(string.Format("WaitForCOCall: Call {0} is no longer hidden and offering", call.Descriptor));
                }
            }
            catch (Exception ex)
            {
                log("WaitForCOCall Error: " + ex.Message);
            }
        }
     
		/// <summary>
		/// Handle keypress from keyset host
		/// </summary>
        /// <param name="button"></param>
		public virtual void KeyPress(ElriNia.ButtonIds button)
		{
			// Key presses need the phone object; without one the press is logged and dropped.
			if (m_Phone != null)
			{
				// convert from Button IDs to DS keyset key numbers
				log(string.Format("KeyPress of {0}", button), true);
				// Buttons up to Speaker pass through unchanged. Appearance and function buttons
				// shift down by 5. Keys from LineKey1 are offset by FUNCTION_SPEAKER, so LineKey1
				// gives FIRST_LINEKEY and OptKey1 to OptKey16 give FIRST_DSS to LAST_DSS. Buttons from
				// XStart map to LAST_LINE_KEY upward: XStart gives LAST_LINE_KEY, XStart + 2 gives
				// LAST_LINE_KEY + 2.
				int kn = (int)button;
                if (button > ElriNia.ButtonIds.Speaker)
				{
					if (button < ElriNia.ButtonIds.LineKey1) // appr+func
					{
						kn = (int)button - 5; // appr button come first + speaker button gap in sequence
					}
					else if (button < ElriNia.ButtonIds.XStart) // new functions
					{
                        kn = (int)button - FUNCTION_SPEAKER;
					}
					else // pseudo keys+exp addresses
					{
						kn = (int)button - (int)ElriNia.ButtonIds.XStart + LAST_LINE_KEY;
					}
				}
				// The converted number goes to keyPress, which lets only one press run at a time
				// and waits for the phone's reply.
				keyPress(kn);
			}
			else
			{
				log(string.Format("No phone device for keypress of {0}", button), true);
			}
		}

		/// <summary>
		/// lock(this) lets only one key press run at a time; a positive value from m_Phone.keyPress
		/// is stored in keyPending and waited on, while zero or a negative value is logged as a
		/// failure without waiting.
		/// </summary>
		internal virtual void keyPress(int keyNumber)
		{
			lock(this)
			{
				try
				{
					log("KeyPress 0x" + System.Convert.ToString(keyNumber, 16), true);
					// keyPending must be set back to 0 when the reply arrives, or waitForKeyPress
					// reports a timeout.
					keyPending = m_Phone.keyPress(keyNumber);
					if (keyPending > 0)
					{
						log(string.Format("Wait for KeyPress reply {0}", Convert.ToString(keyPending,16)), true);
						if (!waitForKeyPress())
						{
							log("KeyPress did not complete", true);
						}
						else
						{
							log("KeyPress Complete", true);
						}
					}
					else
					{
						log("KeyPress failed: 0x"+Convert.ToString(keyPending,16), true);
					}
				}
				catch(Exception ex)
				{
					log("KeyPress Error: "+ex.Message, true);
					// The stack trace is written with the other overload of log, without the extra
					// flag.
					log(ex.StackTrace);
				}
			}


		}

		/// <summary>
		/// Wait for keypress to complete.  No lock on this!!
		/// </summary>
		/// <returns>true if completed before timeout, false otherwise</returns>
		protected internal virtual bool waitForKeyPress()
		{
			// Polls at most 20 times with 50 ms sleeps, about one second in all; the result is
			// true only if keyPending is exactly 0, so a negative value also ends the loop but
			// counts as failure.
			bool result = false;
			try
			{
				for (int i=20; keyPending > 0 && i>0; i--)
				{
					log("WaitForKeyPress " + i.ToString());
					System.Threading.Thread.Sleep(50);
				}
				result = (keyPending == 0);
			}
			catch (ThreadInterruptedException ie)
			{
				log("Interrupt from wait: " + ie.Message);
			}
			catch (Exception ex)
			{
				log("WaitForKeyPress unexpected exception: " + ex.Message);
			}
			return result;
		}


		/// <summary>
		/// Line closed
		/// </summary>
		/// <param name="line"></param>
		public virtual void lineClose(MimeVio.ILine line)
		{
			// Each removeCall must take the first call out of m_Calls, otherwise this loop never
			// ends.
			log("Line Close: "+line.DeviceID, true);
			// remove any remaining calls
			while (this.m_Calls.Count > 0)
			{
                var c = (MimeVio.ICall)this.m_Calls[0];
				removeCall(c);
            }
            // After the calls are removed, the device is marked Offline and clients get a
            // DevChange event.
            m_desc.CurrentState = ElriNia.DeviceStates.Offline;
            var args = new ElriNia.DevEventArgs(this, ElriNia.DevEventType.DevChange, new ElriNia.DeviceChangeArgs(m_desc, string.Empty));
            this.QueueEvent(args);
			if (!this.shuttingDown)
			{
				// A line that closes while the server is not shutting down asks CtiManager to
				// reset the TAPI side.
				CtiManager.needReset = true; // no Tapi->PBX control, re-init
			}
		}

		/// <summary>
		/// Device open event.  no particular use.
		/// </summary>
		/// <param name="line"></param>
		public virtual void lineCreate(MimeVio.ILine line)
		{
			// Only logged; opening a line does not change any device state.
			log("Line Create for Device "+line.DeviceID);
		}

		/// <summary>
		/// Process device specific events sent by TAPI Server
		/// </summary>
		/// <param name="lineOrCall"></param>
		/// <param name="dspec1"></param>
		/// <param name="dspec2"></param>
		/// <param name="dspec3"></param>
		public virtual void devSpecific(int lineOrCall, int dspec1, int dspec2, int dspec3)
		{
			//
			// Map acd state events from api
			// 22(Address) 1=idle
			//       2=logging in
			//       4=working
			//       8=logging off
			// 128=gone off hook w/o ACD key hitseg
			// or= 3
			//
			if (dspec1 == 22) // ACD event
			{
				// dspec2 values not listed below leave the state at Ready (idle). dspec3 is the agent
				// group.
				ElriNia.AcdAgentStates evt = ElriNia.AcdAgentStates.Ready;
                // dspec2 values 1 and 2 both map to Ready.
                switch (dspec2)
                {
                    case 1:
						evt = ElriNia.AcdAgentStates.Ready;
                        break;
                    case 2:
						evt = ElriNia.AcdAgentStates.Ready;
                        break;
                    case 4:
						evt = ElriNia.AcdAgentStates.Busy;
                        break;
                    case 8:
						evt = ElriNia.AcdAgentStates.Out;
                        break;
                    case 128:
						evt = ElriNia.AcdAgentStates.NonAcd;
                        break;
                }
                // Out becomes Emergency when emgKey is positive and that local lamp is steady.
                if (evt == ElriNia.AcdAgentStates.Out && emgKey > 0 && m_localLamps[emgKey].Pattern == ElriNia.LampPattern.Steady)
                {
                    evt = ElriNia.AcdAgentStates.Emergency;
				}
				// The state and group are stored on the device and sent to clients as an AcdState
				// event.
				m_acdState = evt;
                m_acdGrp = dspec3;
                log(string.Format("AgentState Event {0} for group {1}"
					, m_acdState, m_acdGrp));
				QueueEvent(new ElriNia.DevEventArgs(this, ElriNia.DevEventType.AcdState, new ElriNia.AgentStateArgs(m_desc.Number, evt, dspec3)));
			}
			else if (dspec1 == int.MinValue) // voice mail event #1
			{
				// Only the first voice mail event queues VmGetEvent with dspec2; later events only
				// increase the count.
				m_vmEvtCount ++;
				if (m_vmEvtCount == 1)
				{
					ThreadPool.QueueUserWorkItem(new WaitCallback(VmGetEvent), dspec2); // cookie = TAPI line handle
				}
			}
            else if (dspec1 >= 0x2000000 && dspec1 <= 0x4600000)
            {
                // dspec1 values in this range are cast to MaintenanceMsg and only logged.
                var m = (MimeVio.MaintenanceMsg)dspec1;
                log(string.Format("MaintenanceMsg Received: {0} {1} {2}", m, dspec2, dspec3));
            }
            else
            {
                // Any other event is only logged, with each value in hexadecimal.
                this.log("Device Specific Event " + System.Convert.ToString(lineOrCall, 16)
                    + " " + System.Convert.ToString(dspec1, 16)
                    + " " + System.Convert.ToString(dspec2, 16)
                    + " " + System.Convert.ToString(dspec3, 16));
            }
        }
        /// <summary>
        /// Generic device specific handler
        /// </summary>
        /// <param name="lineOrCall"></param>
        /// <param name="dspec1"></param>
        /// <param name="dspec2"></param>
        /// <param name="dspec3"></param>
        public virtual void devSpecificFeature(int lineOrCall, int dspec1, int dspec2, int dspec3)
		{
				// Feature events are only logged in hexadecimal and change no state.
				this.log("Device Specific Feature " + System.Convert.ToString(lineOrCall, 16) 
					+ " " + System.Convert.ToString(dspec1, 16) 
					+ " " + System.Convert.ToString(dspec2, 16) 
					+ " " + System.Convert.ToString(dspec3, 16));
		}

		/// <summary>
		/// DTE digit gather terminated
		/// </summary>
		/// <param name="call"></param>
		/// <param name="reason"></param>
		public virtual void gatherDigits(MimeVio.ICall call, int reason)
		{
			// Only logged; the reason is written in hexadecimal.
			this.log("Gather Digits Terminated " + call + " Reason = " + Convert.ToString(reason,16)); 
		}
		/// <summary>
		/// DTE ring or tone generating task complete
		/// </summary>
		/// <param name="call"></param>
		/// <param name="reason"></param>
		public virtual void generation(MimeVio.ICall call, int reason)
		{
			// Only logged; the reason is written in hexadecimal.
			this.log("Generate Tone Complete " + call + " Reason = " + Convert.ToString(reason,16));
		}
	}
}
