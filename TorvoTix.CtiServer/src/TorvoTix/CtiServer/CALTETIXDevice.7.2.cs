/*
 * Tracks a phone device's telephony state for a CTI server. UpdateFeatureMask scans the device's
 * calls to choose a current call and an active call, works out which telephony features are
 * allowed and what the device state is, and queues a DeviceChanged event when that state changes
 * or the caller forces one. The line callbacks addressStateChange, newCall and callInfoChange run
 * under TapiLock. Address changes trigger a forward/DND recheck or a park-orbit event built by
 * GetParkInfo. Call-info changes update caller, called, redirecting and connected IDs on the call
 * descriptor, then re-run UpdateFeatureMask and queue CallInfoChanged.
 */
namespace TorvoTix.CtiServer {
	using System;
	using System.Threading;

	using ElriNia;
	using MimeVio;

	public partial class CALTETIXDevice {
		/// <summary>
		/// Recomputes m_FeatureMask and the device state from m_Calls. When forceEvent is true,
		/// DeviceChanged is queued even if the state is unchanged; callInfoChange passes true after
		/// ID updates. Any exception is logged and swallowed, so the mask can stay as it was
		/// partway through a pass.
		/// </summary>
		public virtual void UpdateFeatureMask(bool forceEvent) {
			try {
				bool calledPartyActive = false;
				// calledParty, hasConf and internalCall start true and are only ever cleared
				// below, so true means "not ruled out".
				bool calledParty = true;
				bool hasActive = false;
				bool holding = false;
				bool hasConf = true;
				bool internalCall = true;
				bool ringing = false;
				bool makeCallWithOffering = CtiManager.makeCallWithOffering;
				bool voiceOver = false;
				ElriNia.DeviceStates newState = this.m_desc.CurrentState;
				// A current call that is hidden or already idle is dropped here so that the scan
				// below can pick a new one.
				if (m_CurrentCall != null) {
					if (m_CurrentCall.isHidden() || (int)m_CurrentCall.State == (int)MimeVio.CallStates.CS_IDLE) {
						m_CurrentCall = null;
					}
				}
				MimeVio.ICall call;
				int i;
				// numIdle counts trunkless, non-child, non-conference calls at dial tone,
				// collecting digits or dialing. Above zero, it limits the idle mask to CallDial.
				// Above one, it trims the busy mask at the end.
				int numIdle = 0;
				// A connected call always overwrites m_ActiveCall and m_CurrentCall. Every other
				// state only fills m_CurrentCall when it is empty, so an alerting call seen
				// earlier in the list does not displace a later connected one.
				lock (m_Calls) {
					for (i = 0; i < m_Calls.Count; i++) {
						call = (MimeVio.ICall)m_Calls[i];
						if ((int)call.State == (int)ElriNia.CallStates.RPDialTone ||
							(int)call.State == (int)ElriNia.CallStates.RPCollectDigits ||
							(int)call.State == (int)ElriNia.CallStates.RPDialing) {
							if (call.Trunk <= 0 && !call.ChildCall && !call.isConferenceCall()) {
								numIdle++;
							}
						}
						else if (call.State == ElriNia.CallStates.RPOutboundAlert || (int)call.State == (int)ElriNia.CallStates.RPLineAccess) {
							calledPartyActive = true;
							if (m_CurrentCall == null) {
								m_CurrentCall = call;
							}
							ringing = true;
						}
						else if (call.State == ElriNia.CallStates.RPInboundAlerting) {
							// A hidden inbound alerting call never becomes the current call.
							if (!call.isHidden() && m_CurrentCall == null) {
								log("UpdateFeatureMask:  Set current call to " + call.Descriptor.ToString());
								m_CurrentCall = call;
							}
							if (makeCallWithOffering && call.Trunk < 0) {
								makeCallWithOffering = false;
							}
						}
						else if ((int)call.State == (int)ElriNia.CallStates.RPConnected) {
							this.m_ActiveCall = call;
							this.m_CurrentCall = call;
						}
						else if (call.State == ElriNia.CallStates.RPAlerting || (int)call.State == (int)MimeVio.CallStates.CS_PARKING) {
							ringing = true;
							if (m_CurrentCall == null) {
								m_CurrentCall = call;
							}
						}
					}
				}
				// With no current call the device is idle. While a call is being dialled only
				// CallDial is offered; otherwise the full idle set is offered.
				if (m_CurrentCall == null) {
					if (numIdle > 0) {
						this.m_FeatureMask = ElriNia.TelephonyFeatures.CallDial;
					} else {
						this.m_FeatureMask = (ElriNia.TelephonyFeatures.CallDial |
							ElriNia.TelephonyFeatures.CallPark |
							ElriNia.TelephonyFeatures.CallPickup |
							ElriNia.TelephonyFeatures.CallForward |
							ElriNia.TelephonyFeatures.DoNotDisturb |
							ElriNia.TelephonyFeatures.SpeedDial |
							ElriNia.TelephonyFeatures.CheckVoiceMail |
							ElriNia.TelephonyFeatures.CallUnpark |
							ElriNia.TelephonyFeatures.AgentLogin |
							ElriNia.TelephonyFeatures.AgentLogout |
							ElriNia.TelephonyFeatures.AgentReady);
						this.m_FeatureMask |= (ElriNia.TelephonyFeatures.PageCall);
					}
					newState = ElriNia.DeviceStates.Idle;
				} else {
					newState = ElriNia.DeviceStates.Busy;
					// With nothing connected, the current call's state decides. An inbound
					// alerting call makes the device Ringing only when the scan set no ringing
					// flag and either its address is 0, its address is at or above
					// UserAssignedMax, or IsAlerting holds. Otherwise the device is Idle.
					if (m_ActiveCall == null) {
						ElriNia.CallStates state = this.m_CurrentCall.State;
						if (state == ElriNia.CallStates.RPInboundAlerting) {
							if (!ringing) {
								if (this.m_CurrentCall.Address == 0 || this.m_CurrentCall.Address >= (int)MimeVio.AddressType.UserAssignedMax) {
									newState = ElriNia.DeviceStates.Ringing;
									log("UpdateFeatureMask:  Set Device State ringing with call " + m_CurrentCall);
								} else if (IsAlerting) {

									newState = ElriNia.DeviceStates.Ringing;
									log("UpdateFeatureMask:  Set Device State ringing with call " + m_CurrentCall);
								} else {
									newState = ElriNia.DeviceStates.Idle;
									log("UpdateFeatureMask:  Set Device State idle with call " + m_CurrentCall);
								}
							} else {
								log("UpdateFeatureMask:  Set Device State busy (outbound) with current call " + m_CurrentCall);
							}
						}
						// These states count as an active call. Here calledPartyActive is
						// recomputed from the current call alone, and any of line access, outbound
						// alert, hold or voice over clears calledParty.
						if (state == ElriNia.CallStates.RPOnHold || state == ElriNia.CallStates.RPAlerting ||
							state == ElriNia.CallStates.RPParked || (int)state == (int)ElriNia.CallStates.RPLineAccess ||
							state == ElriNia.CallStates.RPOutboundAlert || (int)state == (int)ElriNia.CallStates.RPVoiceOver ||
							(int)state == (int)MimeVio.CallStates.CS_PARKING) {
							hasActive = true;
							calledPartyActive = (int)state == (int)ElriNia.CallStates.RPLineAccess ||
									state == ElriNia.CallStates.RPOutboundAlert;
							holding = state == ElriNia.CallStates.RPOnHold;
							voiceOver = (int)state == (int)ElriNia.CallStates.RPVoiceOver;
							if (m_CurrentCall.Trunk > 0) {
								internalCall = false;
							}
							if (calledPartyActive || holding || voiceOver) {
								calledParty = false;
							}
						} else if ((int)state == (int)ElriNia.CallStates.RPOutboundInitiated) {
							// While an outbound call is only initiated, the mask is CallDrop alone
							// and the method returns before the device-state and event steps.
							hasActive = true;
							this.m_FeatureMask = ElriNia.TelephonyFeatures.CallDrop;
							return;
						}
					} else {
						// With a connected call, a plain call (neither conference nor child)
						// clears hasConf. If that call also has no trunk, calledParty is cleared
						// when a conference call exists or a call is being dialled.
						hasActive = true;
						if (!m_ActiveCall.isConferenceCall() && !m_ActiveCall.ChildCall) {
							hasConf = false;
							if (m_ActiveCall.Trunk <= 0) {
								if (m_ConfCall != null || numIdle > 0) {
									calledParty = false;
								}
							}
						}
						if (m_ActiveCall.Trunk > 0) {
							internalCall = false;
						}
					}
					if (hasActive) {
						// A page call that is not idle overrides everything with CallDrop alone.
						// An idle page call is removed and cleared, and this pass does not
						// recompute the mask.
						if (pageCall != null) {
							if (pageCall.State == ElriNia.CallStates.RPIdle) {
								//Remove page as can't be active.
								log("UpdateFeatureMask:  Remove Idle page call");
								this.removeCall(pageCall);
								pageCall = null;
							} else {
								//page has priority UI to drop
								log("UpdateFeatureMask:  Only Drop with page active " + pageCall.ToString());
								this.m_FeatureMask = ElriNia.TelephonyFeatures.CallDrop;
							}
						} else if (m_CurrentCall.State != ElriNia.CallStates.RPParked) {
							if (calledParty) {
								this.m_FeatureMask =
									ElriNia.TelephonyFeatures.CallConference |
									ElriNia.TelephonyFeatures.CallDial |
									ElriNia.TelephonyFeatures.CallHold;
							} else {
								this.m_FeatureMask =
									ElriNia.TelephonyFeatures.CallDial |
									ElriNia.TelephonyFeatures.CallHold;
							}
							// With no transfer in progress, transfer and reconnect are offered
							// only when no conference call exists. With a conference holding fewer
							// than CP_MAX_KEYS children, transfer, and cancel, also need hasConf.
							if (m_XfrCall == null) {
								if (calledParty) {
									if (m_ConfCall == null) {
										this.m_FeatureMask |= ElriNia.TelephonyFeatures.CallTransfer;
										this.m_FeatureMask |= ElriNia.TelephonyFeatures.ReconnectCall;
									} else if (m_ConfCall.ChildCount < (int)MimeVio.Constants.CP_MAX_KEYS) {
										if (hasConf) {
											this.m_FeatureMask |= ElriNia.TelephonyFeatures.CallTransfer;
											//Check if consult call was valid for cancel transfer.
											if (m_ConsultCall != null && (m_ConsultCall.Trunk > 0 && m_ConsultCall.State == ElriNia.CallStates.RPOutboundAlert || (int)m_ConsultCall.State == (int)ElriNia.CallStates.RPConnected)) {
												this.m_FeatureMask |= ElriNia.TelephonyFeatures.CallCancel;
											}
										}
									}
								}
							} else {
								//Verify we are allowed to complete transfer.  Check current call if appropriate.
								if (m_ConsultCall == null && m_CurrentCall != null && m_CurrentCall.Outbound) {
									log("UpdateFeatureMask:  Set consult call to " + m_CurrentCall.ToString());
									// An outbound current call is adopted as the consult call and
									// flagged on its descriptor, so later passes keep using it.
									this.m_ConsultCall = m_CurrentCall;
									this.m_ConsultCall.Descriptor.IsConsultCall = true;
								}
								//Without a valid consult call in one of these states, we can't complete the transfer.
								if (m_ConsultCall != null &&
									((int)m_ConsultCall.State == (int)ElriNia.CallStates.RPConnected ||
									(int)m_ConsultCall.State == (int)ElriNia.CallStates.RPLineAccess ||
									m_ConsultCall.State == ElriNia.CallStates.RPOutboundAlert ||
									m_ConsultCall.State == ElriNia.CallStates.RPAlerting)) {
									// waitCompleteTransfer holds back CompleteTransfer only while
									// the consult call is still alerting.
									if (m_ConsultCall.State == ElriNia.CallStates.RPAlerting && waitCompleteTransfer) {
										log("UpdateFeatureMask:  Defer Complete Transfer while dialing");
									} else {
										this.m_FeatureMask |= ElriNia.TelephonyFeatures.CallCompleteTransfer;
									}
								} else {
									log("UpdateFeatureMask:  No valid consult call for transfer call " + m_XfrCall.ToString());
								}
							}
							// With two or more dialing calls and calledParty cleared, the AND
							// keeps only the CompleteTransfer and Cancel bits that are already
							// set, and then Dial and Drop are added. For example,
							// Dial|Hold|CompleteTransfer becomes CompleteTransfer|Dial|Drop.
							if (numIdle > 1 && !calledParty) {
								this.m_FeatureMask &= ElriNia.TelephonyFeatures.CallCompleteTransfer | ElriNia.TelephonyFeatures.CallCancel;
								this.m_FeatureMask |= ElriNia.TelephonyFeatures.CallDial | ElriNia.TelephonyFeatures.CallDrop;
							}
							MimeVio.ICall offering = this.findOfferingCall();
							if (offering != null) {
								// The XOR flips the CallPickup bit rather than setting it.
								// Redirect is offered when the offering call's trunk is not
								// negative or its descriptor allows redirect.
								this.m_FeatureMask ^= ElriNia.TelephonyFeatures.CallPickup;
								if (offering.Trunk >= 0 || offering.Descriptor.CanRedirect) {
									this.m_FeatureMask |= ElriNia.TelephonyFeatures.CallRedirect;
								}
							}
							this.m_FeatureMask |= ElriNia.TelephonyFeatures.CallDrop;
							if (!voiceOver) {
								if (calledParty) {
									this.m_FeatureMask |= ElriNia.TelephonyFeatures.CallHold;
								}
							}
							// Calls on no positive trunk get VoiceMail while held or while the
							// called party rings, get CallJoin only if hasVoiceMail() is true, and
							// get CallRetrieve when nothing is connected and no voice over is
							// active.
							if (internalCall) {
								if (holding) {
									this.m_FeatureMask |= ElriNia.TelephonyFeatures.VoiceMail;
									if (hasVoiceMail()) {
										this.m_FeatureMask |= ElriNia.TelephonyFeatures.CallJoin;
									}
								} else if (calledPartyActive) {
									this.m_FeatureMask |= ElriNia.TelephonyFeatures.VoiceMail;
									if (hasVoiceMail()) {
										this.m_FeatureMask |= ElriNia.TelephonyFeatures.CallJoin;
									}
								}
								if (this.m_ActiveCall == null && !voiceOver) {
									this.m_FeatureMask |= (ElriNia.TelephonyFeatures.CallRetrieve);
								}
							} else {
								bool hideMonitor = true;
								if (lastDisplay.Length > 24) {
									string sss = lastDisplay.Substring(0, 24).Trim();
									if (sss.Length > 3 && sss[sss.Length - 3] == ':') {
										hideMonitor = false;
									}
								}
								if (hideMonitor) {
									this.m_FeatureMask |= ElriNia.TelephonyFeatures.CallMonitor;
								}
							}
							// Voice over replaces everything gathered above with CallDrop alone.
							if (voiceOver) {
								log("UpdateFeatureMask:  Only Drop with Voice Over active");
								this.m_FeatureMask = ElriNia.TelephonyFeatures.CallDrop;
							}
						} else {
							//Parked call
							this.m_FeatureMask = ElriNia.TelephonyFeatures.CallDial | ElriNia.TelephonyFeatures.CallDrop;
						}
					} else {
						// With no active call, an inbound alerting current call or any offering
						// call allows Accept. Drop is added while a called party rings, and
						// Redirect is added for positive-trunk calls or when the descriptor allows
						// it.
						if (m_CurrentCall.State == ElriNia.CallStates.RPInboundAlerting ||
							findOfferingCall() != null) {
							this.m_FeatureMask = ElriNia.TelephonyFeatures.CallAccept;
							if (calledPartyActive) {
								this.m_FeatureMask |= ElriNia.TelephonyFeatures.CallDrop;
							}
							if (m_CurrentCall.Trunk > 0 || this.m_CurrentCall.Descriptor.CanRedirect) {
								this.m_FeatureMask |= ElriNia.TelephonyFeatures.CallRedirect;
							}
						} else {
							// Otherwise the device counts as idle. This set leaves out the agent
							// login, logout and ready bits that the no-call set includes.
							this.m_FeatureMask = ElriNia.TelephonyFeatures.CallDial;
							this.m_FeatureMask |= (ElriNia.TelephonyFeatures.CallPickup |
												ElriNia.TelephonyFeatures.CallPark |
												ElriNia.TelephonyFeatures.CallForward |
												ElriNia.TelephonyFeatures.DoNotDisturb |
												ElriNia.TelephonyFeatures.CallUnpark |
												ElriNia.TelephonyFeatures.PageCall |
												ElriNia.TelephonyFeatures.CheckVoiceMail |
												ElriNia.TelephonyFeatures.SpeedDial);
							newState = ElriNia.DeviceStates.Idle;
							log("Setting idle device with call in state " + m_CurrentCall.State);
						}
					}
					// With two or more dialing calls, the mask collapses to Drop|Hold if Drop was
					// set, or else to Dial alone if Dial was set; any other mask is kept.
					if (numIdle > 1) {
						if (((int)this.m_FeatureMask & (int)ElriNia.TelephonyFeatures.CallDrop) != 0) {
							this.m_FeatureMask = ElriNia.TelephonyFeatures.CallDrop | ElriNia.TelephonyFeatures.CallHold;
						} else if (((int)this.m_FeatureMask & (int)ElriNia.TelephonyFeatures.CallDial) != 0) {
							this.m_FeatureMask = ElriNia.TelephonyFeatures.CallDial;
						}
					}
				}
				if (newState == ElriNia.DeviceStates.Idle) {
					// CheckDisplay runs with the descriptor briefly set to Idle, and the old state
					// is then restored. The restore lets the comparison below still see the
					// change, so the event fires.
					if (!CtiManager.monitorPhones) {
						ElriNia.DeviceStates saveState = m_desc.CurrentState;
						m_desc.CurrentState = newState;
						CheckDisplay();
						m_desc.CurrentState = saveState;
					}
					// The forward setting turns Idle into Forward or Forward50, so a forwarded
					// idle phone reports its forward state.
					if (m_fwdState == ElriNia.ForwardStates.On) {
						log("UpdateFeatureMask: Forcing Forward On", true);
						newState = ElriNia.DeviceStates.Forward;
					} else if (m_fwdState == ElriNia.ForwardStates.On50) {
						newState = ElriNia.DeviceStates.Forward50;
					}
				} else if (newState == ElriNia.DeviceStates.Busy && this.m_desc.CurrentState == ElriNia.DeviceStates.Parked) {
					//Park state is sticky regardless of calls
					newState = this.m_desc.CurrentState;
				}
				// The event carries the current call's text, or its park location when Parked,
				// plus a clone of its descriptor. An idle device or a missing call sends an empty
				// number and no call.
				if (forceEvent || newState != this.m_desc.CurrentState) {
					this.m_desc.CurrentState = newState;
					string origNumber = String.Empty;
					if (m_CurrentCall != null && this.m_desc.CurrentState != ElriNia.DeviceStates.Idle) {
						origNumber = m_CurrentCall.ToString();
						if (this.m_desc.CurrentState == ElriNia.DeviceStates.Parked) {
							origNumber = m_CurrentCall.ParkLocation;
							this.m_desc.CurrentCall = null;
						}
						this.m_desc.CurrentCall = CloneDescriptor(m_CurrentCall.Descriptor);
					} else {
						if (this.m_desc.CurrentState == ElriNia.DeviceStates.Busy) {
							log("CaltetixDevice.UpdateFeatureMask:  Device is busy with no current call", true);
						}
						this.m_desc.CurrentCall = null;
					}
					QueueEvent(new DevEventArgs(this, DevEventType.DeviceChanged, new DeviceChangeArgs(
						this.m_desc.ID, this.m_desc.CurrentState, origNumber, this.m_desc.CurrentCall)));
				}
			} catch (Exception e) {
				log("UpdateFeatureMask Exception: " + e.Message);
				log(e.StackTrace);
			}
		}
		/// <summary>
		/// Returns true when the device is not already Ringing and a hidden inbound alerting call
		/// on an address from 1 to UserAssignedMax-1 has a ringing lamp of BL key type. The lamp id
		/// is the address plus Lx_MODE_RINGING minus one. Only the first match refreshes BIG_LED
		/// and stores the result in lampPending. After an exception, the value found so far is
		/// returned.
		/// </summary>
		internal bool CheckDelayRing() {
			bool isringing = false;
			try {
				lock (TapiLock) {
					if (m_Phone != null && this.m_desc.CurrentState != ElriNia.DeviceStates.Ringing) {
						foreach (MimeVio.ICall c in m_Calls) {
							ElriNia.KeyLamp lamp;
							if (c.isHidden() && c.State == ElriNia.CallStates.RPInboundAlerting &&
								c.Address > 0 && c.Address < (int)MimeVio.AddressType.UserAssignedMax) {
								lamp = this.FindLamp(c.Address + (int)MimeVio.PhoneLampxMode.Lx_MODE_RINGING - 1);
								if (lamp != null && lamp.KeyType == ElriNia.DeviceTypes.MCD_DEVICE_BL && !isringing) {
									isringing = true;
									this.lampPending = ((MimeVio.CPhone)m_Phone).RefreshLamp(BIG_LED);
								}
							}
						}
					}
				}
			} catch { }
			return isringing;
		}
		/// <summary>
		/// A non-null state is converted to milliseconds and slept on the calling thread before
		/// CheckDndForward runs. All errors are ignored.
		/// </summary>
		internal void CheckForwardDelay(object state) {
			try {
				if (state != null) {
					int ms = Convert.ToInt32(state);
					Thread.Sleep(ms);
				}
				this.CheckDndForward();
			} catch { }
		}
		/// <summary>
		/// Runs under TapiLock. State 0x40 on address 0 triggers a forward/DND recheck. Park orbit
		/// states are logged, and a positive reason becomes a ParkChanged event, but only while the
		/// device is open or monitored.
		/// </summary>
		public virtual void addressStateChange(MimeVio.ILine line, int addressId, int state, int reason) {
			lock (TapiLock) {
				try {
					if (state == 0x40 && addressId == 0) {
						log("CaltetixDevice.AddressStateChange(Forward) for address " + addressId, true);
						this.CheckDndForward();
					} else if (state == (int)MimeVio.LineAddressState.RPORBITSTATE && addressId > (int)MimeVio.Constants.CP_FIRST_ORBIT) {
						// Orbit numbers are relative: address CP_FIRST_ORBIT + 3 gives orbit 3.
						// Because the test is strictly greater, orbit 0 is never reported.
						int orbit = addressId - (int)MimeVio.Constants.CP_FIRST_ORBIT;
						if (reason == (int)MimeVio.ParkOrbitState.RPORBITSTATE_OCC) {
							log("CaltetixDevice.AddressStateChange:  Park Orbit Occupied " + orbit);
						} else {
							log("CaltetixDevice.AddressStateChange:  Park Orbit Free " + orbit);
						}
						if (reason > 0) {
							if (IsOpen || m_monitors.Count > 0) {
								ElriNia.ParkChangeArgs pargs = this.GetParkInfo(orbit, (ElriNia.ParkOrbitState)reason);
								this.QueueEvent(new DevEventArgs(this, DevEventType.ParkChanged, pargs));
							}
						}
					}
				} catch (Exception ex) {
					log("CALTETIXDevice.addressStateChange Error: " + ex.Message);
					log(ex.StackTrace);
				}
			}
		}
		/// <summary>
		/// Builds park-change arguments for an orbit from its address status on m_Line. Without a
		/// status, only the orbit, group 0 and the reason are filled. When the park record has call
		/// info, a CallDescriptor is attached with the orbit as its handle, in state RPHeldOrbit if
		/// the orbit is occupied or RPIdle otherwise.
		/// </summary>
		internal ElriNia.ParkChangeArgs GetParkInfo(int orbit, ElriNia.ParkOrbitState reason) {
			int addr = orbit + (int)MimeVio.Constants.CP_FIRST_ORBIT;
			MimeVio.CLineAddressStatus status = m_Line.getAddressStatus(addr) as MimeVio.CLineAddressStatus;
			MimeVio.ParkInfo park = null;
			ElriNia.CallDescriptor call = null;
			int group = 0;
			MimeVio.ILineCallInfo info;
			string callerID;
			string calledID;
			string callerName;
			string calledName;
			if (status != null) {
				park = status.GetParkInfo();
				log("GetParkInfo: " + park.ToString());
				//Create call desc for active park
				if (park.CallInfoFlag > 0) {
					info = status.GetLineCallInfo(park);
					if (info != null) {
						callerID = string.Empty;
						calledID = string.Empty;
						callerName = string.Empty;
						calledName = string.Empty;
						// A name is read only when its matching number is present, so a name
						// without a number stays empty.
						if (info.CallerIDSize > 0) {
							callerID = getDisplayableNumber(info.CallerID);
							if (info.CallerIDNameSize > 0) {
								callerName = info.CallerIDName;
							}
						}
						if (info.CalledIDSize > 0) {
							calledID = getDisplayableNumber(info.CalledID);
							if (info.CalledIDNameSize > 0) {
								calledName = info.CalledIDName;
							}
						}
						log(string.Format("GetParkInfo:  CallInfo - CallID:0x{0} CallerID:{1} CalledID:{2}",
							Convert.ToString(info.CallID), callerID, calledID));
						call = new ElriNia.CallDescriptor();
						call.Handle = orbit;
						call.Address = addr;
						call.CallerID = callerID;
						call.CallerName = callerName;
						call.CalledID = calledID;
						call.CalledName = calledName;
						call.Trunk = info.Trunk;
						if (reason == ElriNia.ParkOrbitState.Occupied) {
							call.State = ElriNia.CallStates.RPHeldOrbit;
						} else {
							call.State = ElriNia.CallStates.RPIdle;
						}
						info = null;
					}
				}
			}
			if (park != null) {
				group = park.ParkGroup;
			}
			ElriNia.ParkChangeArgs pargs = new ElriNia.ParkChangeArgs(orbit, group, reason);
			if (park != null) {
				// Parker is set only for Occupied and Unparker only for Ready. The parked number
				// is copied whenever park info exists.
				if (reason == ElriNia.ParkOrbitState.Occupied) {
					pargs.Parker = park.GetParkingNumber();
				}
				if (reason == ElriNia.ParkOrbitState.Ready) {
					pargs.Unparker = park.GetUnparkingNumber();
				}
				pargs.Parked = park.GetParkedNumber();
				if (call != null) {
					pargs.CallDetails = call;
				}
			}
			return pargs;
		}
		public virtual void newCall(MimeVio.ILine line, int addressId, MimeVio.ICall call, int priv) {
			lock (TapiLock) {
				// A new call not already reported with owner-monitor privilege gets a request for
				// that privilege. A negative result is only logged, and the call is still left in
				// place.
				if (priv != (int)MimeVio.CallPriv.CR_OWNERMONITOR) {
					int err = call.SetCallPrivilege((int)MimeVio.CallPriv.CR_OWNERMONITOR);
					if (err < 0) {
						log("Unable to own call " + call.ToString());
					}
				}
			}
		}
		/// <summary>
		/// Handles calls that findCall knows, one flag bit at a time in the order below. Afterwards
		/// it re-runs UpdateFeatureMask(true) if an ID changed, and queues CallInfoChanged unless
		/// the call ends up hidden. A state of 0x100000 is skipped entirely, and errors are logged.
		/// </summary>
		public virtual void callInfoChange(MimeVio.ICall call, int state) {
			int index = -1;
			MimeVio.ILineCallInfo info = null;
			string num = string.Empty;
			bool updateFeature = false;
			lock (TapiLock) {
				try {
					if (state != 0x100000) {
						ElriNia.CallInfoStates mask = (ElriNia.CallInfoStates)state;
						index = findCall(call);
						if (index >= 0) {
							info = ((MimeVio.CCall)call).CallInfo;
							log(string.Format("CaltetixDevice.CallInfoChange {0} for Call {1}", mask, call.ToString()));

							// A redirection unhides the call unless it is finishing. The
							// redirecting number and name are stored only when a number is
							// present.
							if ((state & (int)MimeVio.CallInfoState.RPCALLINFOSTATE_REDIRECTIONREASON) != 0) {
								if (call.isHidden() && (int)call.State != (int)MimeVio.CallStates.CS_FINISHING) {
									log("Unhiding call " + call.ToString() + " due to redirecting");
									((MimeVio.CCall)call).setHidden(false);
								}
								if (info != null) {
									num = info.RedirectingID;
									if (!string.IsNullOrEmpty(num)) {
										call.Descriptor.RedirectingID = this.getDisplayableNumber(num);
										call.Descriptor.RedirectingName = info.RedirectingIDName;
										log(string.Format("Redirecting ID: {0} Redirection ID: {1}", num, info.RedirectionID));
									}
								}
							}
							if ((state & (int)MimeVio.CallInfoState.RPCALLINFOSTATE_CALRREASON) != 0) {
								ElriNia.CallReasons reason = (ElriNia.CallReasons)info.Reason;
								log(string.Format("CallInfoState Reason = {0} for call {1}", reason, call.Descriptor));
								// A transfer first unhides the call. If it is the pending call,
								// that call is then hidden again, marked invalid, reported as
								// ended and removed.
								if (reason == ElriNia.CallReasons.CallTransfer) {
									if (call.isHidden() && (int)call.State != (int)MimeVio.CallStates.CS_FINISHING) {
										log("Unhiding call " + call.ToString() + " due to transfer");
										((MimeVio.CCall)call).setHidden(false);
									}
									if (call == this.pendingCall) {
										log(string.Format("callInfoState Reason = Transfer hiding pending call {0}",
											pendingCall.Descriptor));
										((MimeVio.CCall)pendingCall).setHidden(true);
										pendingCall.Descriptor.IsValid = false;
										QueueEvent(new DevEventArgs(this, DevEventType.CallEnded, pendingCall.Descriptor));
										removeCall(pendingCall);
									}
								} else if (reason == ElriNia.CallReasons.CallPickup) {
									call.Descriptor.IsRecalling = true;
								} else if (reason == ElriNia.CallReasons.Pickup && !call.Inbound) {
									//An outbound call reported as picked up is treated as inbound.
									log("CallInfoState Reason = Pickup: Switch outbound to inbound");
									call.Descriptor.Outbound = false;
								}
								call.Descriptor.Reason = reason;
							}
							// While no conference call is set, a call whose text is "Conference"
							// becomes m_ConfCall. Caller number and name are then replaced, and
							// are blank when the info is empty.
							if ((state & (int)MimeVio.CallInfoState.RPCALLINFOSTATE_NUMBER) != 0) {
								if (this.m_ConfCall == null) {
									if (call.ToString().Equals("Conference")) {
										((MimeVio.CCall)call).setConferenceCall(true);
										this.m_ConfCall = call;
										log("CaltetixDevice.CallInfoChange: Set conference call = " + call);
									}
								}
								num = info.CallerID;
								if (!string.IsNullOrEmpty(num)) {
									call.Descriptor.CallerID = this.getDisplayableNumber(num);
								} else {
									call.Descriptor.CallerID = string.Empty;
								}
								log(string.Format("Updating caller ID for call {0} to {1}", call, call.Descriptor.CallerID));
								num = info.CallerIDName;
								if (!string.IsNullOrEmpty(num)) {
									call.Descriptor.CallerName = num;
								} else {
									call.Descriptor.CallerName = string.Empty;
								}
								updateFeature = true;
							}
							if ((state & (int)MimeVio.CallInfoState.RPCALLINFOSTATE_CALLEDID) != 0) {
								num = info.CalledID;
								if (!string.IsNullOrEmpty(num)) {
									call.Descriptor.CalledID = this.getDisplayableNumber(num);
								} else {
									call.Descriptor.CalledID = string.Empty;
								}
								log(String.Format("Updating called ID for call {0} to {1}", call, call.Descriptor.CalledID));
								num = info.CalledIDName;
								if (!string.IsNullOrEmpty(num)) {
									call.Descriptor.CalledName = num;
								} else {
									call.Descriptor.CalledName = string.Empty;
								}
								updateFeature = true;
							}
							if ((state & (int)MimeVio.CallInfoState.RPCALLINFOSTATE_CONNECTEDID) != 0) {
								// A connected ID on the local park call ends the park linkage. The
								// originator's call moves to RPNoActivity unless it is connected,
								// and all three park fields are cleared.
								if (this.m_localParkCall != null && call.Equals(this.m_localParkCall)) {
									log(String.Format("CaltetixDevice.callInfoChange:  Remove park linkage call {0} for {1}", this.m_parkOrigCall, this.m_parkOriginator.Descriptor.Number), true);
									if ((int)this.m_parkOrigCall.State != (int)MimeVio.CallStates.CS_CONNECTED) {
										this.m_parkOrigCall.State = ElriNia.CallStates.RPNoActivity;
										this.m_parkOriginator.callStateChange(this.m_parkOrigCall, ElriNia.CallStates.RPNoActivity, 0, 0);
									}
									call.Descriptor.ParkLocation = String.Empty;
									this.m_parkOrigCall = null;
									this.m_parkOriginator = null;
									this.m_localParkCall = null;
								}
								if (this.m_desc.CurrentState == ElriNia.DeviceStates.Parked) {
									this.m_desc.CurrentState = ElriNia.DeviceStates.Busy;
								}
								num = info.ConnectedID;
								if (String.IsNullOrEmpty(num)) {
									num = String.Empty;
								}
								// The connected number replaces the caller ID only on inbound
								// calls, and only when it differs from the device's own number.
								// That difference still sets updateFeature for outbound calls.
								if (!num.Equals(this.m_desc.Number)) {
									if (call.Inbound) {
										call.Descriptor.CallerID = this.getDisplayableNumber(num);
									}
									log(string.Format("Updating caller ID for call {0} to {1}", call, call.Descriptor.CallerID));
									updateFeature = true;
								}
							}
							if ((state & (int)MimeVio.CallInfoState.RPCALLINFOSTATE_DEVSPECIFIC) != 0 && info.DevSpecificSize > 0) {
								try {
									num = info.DevSpecific;
									log(string.Format("CallInfoChange DevSpecific {0}", num));
									//ignore devspecific as we get the Connected ID.
								} catch { }
							}
							//Hide trunk duplicate calls
							if (((int)mask & (int)MimeVio.CallInfoState.RPCALLINFOSTATE_TARGETID) != 0 &&
								call.Trunk > 0) {
								// When the found call is visible and not idle, this call is hidden
								// instead if it sits on address 0 or on a programmable DN address;
								// otherwise the duplicate is hidden. The hidden call gets RPHidden
								// and a CallEnded event.
								MimeVio.ICall dup = this.findDuplicateCall(call.Trunk, call.CallHandle);
								if (dup != null && !dup.isHidden() && (int)dup.State != (int)MimeVio.CallStates.CS_IDLE) {
									log(String.Format("CaltetixDevice.CallInfoChange: Duplicate call {0} for trunk", dup.ToString()));
									if (call.Address == 0 || call.Address == (int)MimeVio.AddressType.ProgrammableDN ||
										call.Address == (int)MimeVio.AddressType.ProgrammableDN2) {
										//prefer current call and set dup to current.
										dup = call;
									}
									dup.Descriptor.IsHidden = true;
									dup.State = ElriNia.CallStates.RPHidden;
									log(String.Format("CaltetixDevice.CallInfoChange: Hide/Remove call {0}", dup.ToString()));
									QueueEvent(new DevEventArgs(this, DevEventType.CallEnded, dup.Descriptor));
								}
							}
							// A call hidden by this pass, including one hidden just above, raises
							// no feature update and no info event.
							if (!call.isHidden()) {
								if (updateFeature) {
									this.UpdateFeatureMask(true);
								}
								CallInfoArgs iargs = new CallInfoArgs(call.Descriptor, mask);
								QueueEvent(new DevEventArgs(this, DevEventType.CallInfoChanged, iargs));
							}
						}
					}
				} catch (Exception ex) {
					log("CaltetixDevice.CallInfoChange Error: " + ex.Message);
				}
			}
			info = null;
		}
	}
}
