using System;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Threading;
using TorvoTix.UdpEvent;
using ElriNia;
using MimeVio;

namespace TorvoTix.CtiServer {
	public partial class CALTETIXDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, ILineListener, IPhoneListener, IVoiceMail {
		
		//  Transfer calls using blind transfer if available, otherwise use consult call
		public virtual void blindTransfer(string dest, bool translate) {
			int err;
			string dialStr;
			bool goodDest;
			bool doBlind = UseBlindTransfer;
			DeviceDescriptor d;

			lock(this) {
				try {
					if(m_ActiveCall != null && m_ActiveCall.State == CallStates.Connected) {
						err = 0;
						dialStr = dest;
						// A destination longer than the dial plan length is treated as external.
						// Blind transfer is used only for numbers within the plan; anything else
						// goes through the consult path.
						goodDest = dest.Length <= CtiManager.dialPlanLen;
						if(goodDest && doBlind) {
							//  Blind transfer to internal may not work to forwarded device - use consult instead
							d = CtiManager.CurrentDescriptorList.FindByNumber(dest);
							// Blind transfer is used only when the destination is a known device
							// that is not forwarded. An unknown number also falls back to consult.
							if(d != null) {
								if(d.CurrentState == DeviceStates.Forward) {
									doBlind = false;
									log("BlindTransfer:  Use consult with device forward " + dest);
								}
							}
							else {
								log("BlindTransfer:  Use consult with no device found for " + dest);
								doBlind = false;
							}
						}
						// The descriptor is captured before the transfer because m_ActiveCall can
						// change once the transfer starts. Error events carry this saved handle.
						CallDescriptor saveDesc = m_ActiveCall.Descriptor;
						if(translate) {
							//  Translate internal destination only if a match is found in the redirect list
							dialStr = translateNumber(dest);
						}
						log("Blind transfer call to " + dest);
						if(doBlind && goodDest) {
							err = m_ActiveCall.blindTransfer(dialStr, 0);
							// Records the untranslated destination, not the translated dial
							// string.
							m_ActiveCall.Descriptor.RedirectingID = dest;
							if(err < 0) {
								log(string.Format("BlindTransfer failed: {0}", Convert.ToString(err, 16)));
								QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new CallReplyArgs(saveDesc.Handle, err)));
							}
						}
						else {
							log("blindTransfer special processing using consult");
							CallDescriptor consult;
							//  Try transfer with consult without complete due to special processing
							consult = setupTransfer(dialStr, false);
							if(consult != null) {
								try {
									int count = 0;
									// Polls every 20 ms and gives up after 1001 passes, so about
									// 20 seconds while still holding the lock. completeTransfer
									// below runs even if the consult call never reached Dialing or
									// Connected.
									while(m_CurrentCall == null || 
										(m_CurrentCall.State != CallStates.Dialing &&
										 m_CurrentCall.State != CallStates.Connected)
									) {
										Thread.Sleep(20);
										count ++;
										if(count > 1000) break; // Leave if still nothing after a while
									}
								}
								catch {
								}
								log("BlindTransfer via consult Complete Called");
								completeTransfer();
								waitForConsult = false;
							}
							else {
								log(string.Format("BlindTransfer failed: {0}", Convert.ToString(err, 16)));
								QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new CallReplyArgs(saveDesc.Handle, err)));
							}
						}
					}
				}
				catch(Exception ex) {
					log("BlindTransfer Error: " + ex.Message);
				}
			}
		}

		//  Park or set up call park monitor
		public virtual void park(string dest) {
			int ph;
			CALTETIXDevice d;
			ICall destCall;
			bool iamparker;

			lock(this) {
				try {
					if(m_ActiveCall != null) {
						// ph is 1 when a destination is given and 2 when it is null or empty.
						ph = 1;
						if(dest == null || dest.Length == 0) {
							ph = 2;
						}
						else if(dest.Length == 1) {
							dest = "0" + dest;	//  Prepend a 0 so that zone name will be accepted by UL
						}
						// Cleared on every park so a parker from an earlier park does not carry
						// over.
						parker = null;
						d = null;
						destCall = null;
						// With park monitoring on at the manager level, parker stays null, so no
						// linkage is made and the method does not wait for the Parked state.
						if(!CtiManager.monitorPark) {
							iamparker = (m_ActiveCall.Trunk > 0);
							//  Don't set parker for CO key call
							if(iamparker && m_ActiveCall.Address > 0 && m_ActiveCall.Address < 250) {
								KeyLamp k = FindLamp(m_ActiveCall.Address + 28 - 1);
								if(k != null && k.KeyType == DeviceTypes.Extension) {
									log("CaltetixDevice.park: Don't set parker for CO key call " + m_ActiveCall.ToString());
									iamparker = false;
								}
							}
							
							if(iamparker) {
								parker = m_ActiveCall;

								d = CtiManager.FindDeviceForTrunk(m_ActiveCall.Trunk);
								if(d != null) {
									destCall = d.m_ActiveCall;
									if(destCall == null) {
										log("CaltetixDevice.Park:  Unable to find active call for trunk " + parker.Trunk);
									}
								}
								else {
									log("CaltetixDevice.Park:  Unable to find device for trunk " + parker.Trunk);
								}
							}
						}
						// A positive reply ID means the request was accepted. Zero or negative is
						// an error code and clears replyPending and parker.
						replyPending = m_ActiveCall.park(ph, dest);
						log(string.Format("Parking call {0} at {1} with ReplyID={2}", m_ActiveCall, dest, Convert.ToString(replyPending, 16)));
						if(replyPending > 0) {	// wait for the reply to dialog
							if(parker != null) {
								ICall c = parker;
								CallStates resultState = CallStates.Unknown;
								if(d != null && destCall != null) {
									// The trunk device's active call is checked again because it
									// may have changed since it was captured above.
									if(destCall == d.m_ActiveCall) {
										log("CaltetixDevice.Park: CreateParkLinkage");
										if(d.CreateParkLinkage(this, c)) {
											resultState = CallStates.ParkHold;
										}
									}
									else {
										log("CaltetixDevice.Park:  Trunk has a different active call");
									}
								}

								if(resultState == CallStates.ParkHold) {
									//  Wait up to 2 seconds for call state to become Parked
									int count = 20;
									while(c.State != CallStates.ParkHold && replyPending > 0) {
										Thread.Sleep(100);
										count --;
										if(count < 0) break;
									}
									waitForReply();
									parker = null;

									// If the call never reached Parked, the linkage is removed so
									// the trunk device does not keep monitoring a call that is not
									// parked.
									if(c.State != CallStates.ParkHold) {
										resultState = CallStates.SpecialInfo;
										if(d != null) {
											log("CaltetixDevice.Park:  Unable to park call:  Remove park linkage");
											d.RemoveParkLinkage();
										}
									}

									if(resultState == CallStates.ParkHold) {
										log("CaltetixDevice.Park:  Created park linkage for " + c.ToString());
									}
									else {
										((CCall) c).RefreshState();
										log("CaltetixDevice.Park:  Unable to monitor park of call " + c.ToString());
									}

									if(c.State != CallStates.Undefined) {
										// Listeners are told the final state even when the park
										// failed, but not when the call has gone to None.
										callStateChange(c, c.State, 0, 4);
									}
								}
								else {
									parker = null;
								}
							}
						}
						else {
							log("Park failed: " + Convert.ToString(replyPending, 16));
							replyPending = 0;
							parker = null;
						}
						
					}
				}
				catch(Exception ex) {
					log("Park Error: " + ex.Message);
				}
			}
		}

		//  Page a place
		public virtual CallDescriptor page(string dest) {
			return page(PagingType.Internal, dest);
		}

		//  Page a place
		public virtual CallDescriptor page(PagingType pageType, string dest) {
			try {
				// Only internal (basic) paging pads a one-digit zone, and only when more than 9 internal
				// zones exist; for example, "5" becomes "05".
				if(dest.Length < 2 && CtiManager.InternalZones > 9 && pageType == PagingType.Internal) {
					dest = "0" + dest;
				}
				FeatureCode fc = null;
				if(pageType == PagingType.PaGroup) {	//  Group paging
					fc = CtiManager.GetFeatureCode(FeatureCodes.GroupPage);
				}
				else if(pageType == PagingType.PaCustom) {	//  Custom paging
					fc = CtiManager.GetFeatureCode(FeatureCodes.CustomPage);
				}
				else {	//  Basic paging
					fc = CtiManager.GetFeatureCode(FeatureCodes.PagingInternal);
				}
				if(fc != null && fc.AccessCode.Length > 0) {
					// The access code is a prefix; zone "05" with code "*7" dials "*705".
					dest = fc.AccessCode + dest;
				}
				pageCall = dial(dest, false);
			}
			catch(Exception ex) {
				log("Page Error: " + ex.Message);
			}
			if(pageCall != null) {
				log("CaltetixDevice.Page:  Set page call to " + pageCall.ToString());
				return pageCall.Descriptor;
			}
			return null;
		}
		
		//  Unpark call from destination
		//  Return is the new check out code for the park result
		public virtual int unpark(string dest) {
			lock(this) {
				try {
					// A null destination throws here, is caught, and returns 0.
					if(dest.Length == 1) {
						dest = "0" + dest;	//  Prepend a 0 so that zone name will be accepted by UL
					}
					ICall call = null;
					call = FindParkedCall(dest);
					// With no tracked parked call, the orbit is unparked directly and the method
					// returns 0 even on success. Only a tracked call returns the reply ID.
					if(call == null) {
						log("Unpark from orbit " + dest);
						replyPending = m_Line.unpark(dest);
						if(replyPending > 0) {
							if(autoHeadset && headsetKey > 0) {
								waitForReply();
								log("unpark:  Press headset key");
								keyPress(headsetKey);
							}
						}
					}
					else {
						call.State = CallStates.ParkIdle;
						// The original handle is kept so a handle change made by the line after
						// the unpark can be detected and logged.
						int origHandle = call.CallHandle;
						log("Unparking call " + call + " from " + call.ParkLocation);
						call.CallHandle = 0;
						replyPending = m_Line.unpark(call.ParkLocation);
						if(replyPending > 0) {
							int result = replyPending;
							// The trunk device drops its park linkage because the call is leaving
							// the orbit.
							if(call.Trunk > 0) {
								CALTETIXDevice d = CtiManager.FindDeviceForTrunk(call.Trunk);
								if(d != null) {
									log("CaltetixDevice.unpark:  Remove park linkage for " + call.ToString());
									d.RemoveParkLinkage();
								}
							}
							if(m_Line.UpdateCallHandle(call)) {
								waitForReply();
								//	Check for call handle change
								int newHandle = ((CCall) call).GetHCall();
								if(newHandle != origHandle) {
									log("CaltetixDevice.unpark:  New call handle " + Convert.ToString(newHandle, 16) + " for call " + call);
								}
							}
							if(replyPending > 0) {
								if(autoHeadset && headsetKey > 0) {
									waitForReply();
									log("unpark:  Press headset key");
									keyPress(headsetKey);
								}
							}
							return result;
						}
						else {
							//  Teams will fail this - try to find the park check again on a trunk
							if(call.Trunk > 0) {
								log("CALTETIXDevice.unpark: failed to unpark: 0x " + Convert.ToString(replyPending, 16));
								CheckParkedTrunks(call);
							}
							else {
								log("CaltetixDevice.unpark:  Unpark failed: 0x " + Convert.ToString(replyPending, 16));
								call.State = CallStates.Idle;
								call.Descriptor.ParkLocation = string.Empty;
								callStateChange(call, call.State, 0, (int) ButtonStates.Idle);
							}
						}
					}
				}
				catch(Exception ex) {
					log("Unpark Error: " + ex.Message);
				}
			}
			return 0;
		}
		
		//  Do some form of call pickup
		public virtual int pickup(FeatureCodes code, string dest) {
			int ret = 0;
			lock(this) {
				try {
					FeatureCode pickupCode = CtiManager.GetFeatureCode(code);
					if(pickupCode != null && pickupCode.AccessCode.Length > 0) {
						string dialStr = pickupCode.AccessCode;
						// Only directed and group pickup append the destination. Other pickup
						// codes are dialed alone.
						if(code == FeatureCodes.DirectedCallPickup || code == FeatureCodes.GroupPickupSpecified) {
							dialStr += dest;
						}
						log("Pickup code " + code + " for " + dest);
						ICall call = dial(dialStr, false);
						if(call != null) {
							if(code == FeatureCodes.DirectedCallPickup || code == FeatureCodes.GroupPickupSpecified) {
								//  Directed pickup to ringing device must be made with passing destination ID
								((CCall) call).forceID(dest);
							}
							// Returns 0 when no pickup code is defined or the dial fails.
							ret = call.CallHandle;
						}
					}
				}
				catch(Exception ex) {
					log("Pickup Error: " + ex.Message);
				}
			}
			return ret;
		}
		
		//  Barge in on a call - either extension or call on trunk
		public virtual CallDescriptor bargeIn(string dest, bool trunk) {
			lock(this) {
				try {
					ICall call = null;
					if(trunk) {
						// The resulting string is "BI:0*" followed by the destination. A positive
						// result means the request was accepted. No call object exists for this
						// path, so null is returned either way.
						string br = "BI:0";
						if(trunk) br += "*";
						br += dest;
						log("Trunk BreakIn " + dest);
						int result = m_Line.SendDevSpecific(br);
						if(result > 0) {
							m_barging = true;
							return null;
						}
					}
					else {
						FeatureCode fc = CtiManager.GetFeatureCode(FeatureCodes.BargeIn);
						if(fc == null || string.IsNullOrEmpty(fc.AccessCode)) {
							fc = CtiManager.GetFeatureCode(FeatureCodes.TrunkBargeIn);
						}
						if(fc != null && !string.IsNullOrEmpty(fc.AccessCode)) {
							string brCode = fc.AccessCode + dest;
							// A BargeIn code goes before the destination, while the TrunkBargeIn
							// fallback code goes after it.
							if(fc.Feature == FeatureCodes.TrunkBargeIn) {
								brCode = dest + fc.AccessCode;
							}
							log("BargeIn " + dest);
							call = dial(brCode, false);
							if(call != null) {
								//  Set the outbound info directly because we won't see the CID info again
								((CCall)call).forceID(getDisplayableNumber(dest, false));
								m_barging = true;
								return call.Descriptor;
							}
						}
					}
				}
				catch(Exception ex) {
					log("BargeIn Error: " + ex.Message);
				}
			}
			return null;
		}
		
		//  Switch to voice signaling instead of data 
		public virtual bool SwitchVoiceSignaling(int callHandle) {
			bool ret = false;
			try {
				FeatureCode b = CtiManager.GetFeatureCode(FeatureCodes.SwitchVoiceSignaling);
				ICall call = findCallByHandle(callHandle);
				if(b != null && call != null && !string.IsNullOrEmpty(b.AccessCode)) {
					int r = call.dial(b.AccessCode, 0);
					ret = (r > 0);
				}
			}
			catch(Exception ex) {
				log("CaltetixDevice.SwitchVoiceSignaling Error: " + ex.Message);
			}
			return ret;
		}
		
		//  Voice over another call
		//  Will place the current call on hold and dial the destination with the voice over code
		public virtual bool VoiceOver(int callHandle) {
			bool ret = false;
			try {
				ICall call = findCallByHandle(callHandle);
				FeatureCode voFE = null;
				if(call != null) {
					voFE = CtiManager.GetFeatureCode(FeatureCodes.VoiceOver);
				}
				// This overload prefers VoiceOver and falls back to VoiceOverOneDigit. The string
				// overload below uses the opposite order.
				if(voFE == null || string.IsNullOrEmpty(voFE.AccessCode)) {
					voFE = CtiManager.GetFeatureCode(FeatureCodes.VoiceOverOneDigit);
				}
				if(call != null && voFE != null && !string.IsNullOrEmpty(voFE.AccessCode)) {
					log("Voice Over for call " + call);
					replyPending = call.dial(voFE.AccessCode, 0);
					if(replyPending > 0) {
						waitForReply();
						ret = true;
						// The VoiceOver state is set only after the dial request is accepted and
						// answered.
						call.State = CallStates.VoiceOver;
						callStateChange(call, call.State, 0, 0);
						voCall = call;
					}
				}
			}
			catch(Exception ex) {
				log("VoiceOver Error: " + ex.Message);
			}
			return ret;
		}

		public virtual bool VoiceOver(string dest) {
			bool ret = false;
			ICall vo = null;
			try {
				//  Accept voice over code from device level first - may be device specific
				FeatureCode voFE = CtiManager.GetFeatureCode(FeatureCodes.VoiceOverOneDigit);
				if(voFE == null || string.IsNullOrEmpty(voFE.AccessCode)) {
					voFE = CtiManager.GetFeatureCode(FeatureCodes.VoiceOver);
				}
				if(voFE != null && !string.IsNullOrEmpty(voFE.AccessCode)) {
					log("Voice Over for " + dest);
					if(m_ActiveCall != null) {
						//  Place our call on hold unless the active call is a trunk, which uses transfer mechanism
						if(m_ActiveCall.Trunk <= 0) {
							// Set before setupTransfer so the consult it creates is treated as a
							// voice over rather than a real transfer.
							fakeConsult = true;
							setupTransfer(dest + voFE.AccessCode, false);
							vo = m_ConsultCall;
						}
						else {
							hold();
							waitForReply();
						}
					}
					// Also reached when setupTransfer produced no consult call, so the voice over
					// falls back to a plain dial.
					if(vo == null) {
						//  Active call is trunk or we don't have an active call.  Start voice over with a just a dial
						vo = dial(dest + voFE.AccessCode, false);
					}
					if(vo != null) {
						vo.Descriptor.CalledID = dest;
						voCall = vo;
						ret = true;
					}
				}
			}
			catch(Exception ex) {
				log("VoiceOver Error: " + ex.Message);
			}
			return ret;
		}
		
		//  Request callback for busy or no answer for an existing call
		public virtual void AutoCallback(int callHandle) {
			try {
				ICall call = findCallByHandle(callHandle);
				if(call != null) {
					FeatureCode cb = CtiManager.GetFeatureCode(FeatureCodes.CampOnOneDigit);
					// Busy callback is preferred; no-answer callback is used only when no busy
					// code is defined.
					if(cb == null || string.IsNullOrEmpty(cb.AccessCode)) {
						cb = CtiManager.GetFeatureCode(FeatureCodes.NoAnswerCallback);
					}
					if(cb != null && !string.IsNullOrEmpty(cb.AccessCode)) {
						replyPending = call.dial(cb.AccessCode, 0);
						if(replyPending > 0) {
							waitForReply();
							//  Wait a bit before dropping to allow callback access code to be processed by unit
							System.Threading.Thread.Sleep(500);
							drop(call);
						}
					}
				}
			}
			catch(Exception ex) {
				log("AutoCallback Error: " + ex.Message);
			}
		}

		//  Request automatic redial of busy number or no answer for an existing call
		public virtual void AutoRedial(int callHandle) {
			//UL not supported
		}
		
		//  Request callback for a device on a call - is this any different than camp on ?
		public virtual void CallbackRequest(int callHandle) {
			ICall call = findCallByHandle(callHandle);
			//  UL not supported
		}
		
		//  Camp on a busy extension
		public virtual void CampOn(string dest) {
			try {
				FeatureCode cp = CtiManager.GetFeatureCode(FeatureCodes.CampOnOneDigit);
				if(cp != null && cp.AccessCode.Length > 0) {
					log("Camp On " + dest);
					// The camp-on code is a suffix after the busy extension.
					ICall call = dial(dest + cp.AccessCode, false);
					if(call != null) {
						call.Descriptor.CalledID = dest;
					}
				}
			}
			catch(Exception ex) {
				log("CampOn Error: " + ex.Message);
			}
		}
		
		//  Camp on a busy extension by call handle
		public virtual void CampOn(int callHandle) {
			try {
				ICall call = findCallByHandle(callHandle);
				if(call != null) {
					FeatureCode cp = CtiManager.GetFeatureCode(FeatureCodes.CampOnOneDigit);
					if(cp != null) {
						log("Camp On " + call);
						call.dial(cp.AccessCode, 0);
					}
				}
			}
			catch(Exception ex) {
				log("CampOn Error: " + ex.Message);
			}
		}
		
		//  Issue a redirect command to redirect a call to a specified destination
		public virtual void Redirect(int callHandle, string dest) {
			try {
				ICall call = findCallByHandle(callHandle);
				if(call != null) {
					log(string.Format("Redirect call {0} to {1}", call, dest));
					call.redirect(dest, 0);
				}
			}
			catch(Exception ex) {
				log("Redirect Error: " + ex.Message);
			}
		}
		
		//  Redial the last number called
		public virtual void LastNumberRedial() {
			try {
				FeatureCode lnk = CtiManager.GetFeatureCode(FeatureCodes.LastNumberRedial);
				if(lnk != null && lnk.AccessCode.Length > 0) {
					log("LastNumberRedial");
					dial(lnk.AccessCode, false);
				}
			}
			catch(Exception ex) {
				log("LastNumberRedial Error: " + ex.Message);
			}
		}

		//  Get a specific call (used by CtiService when asking for transfer returns)
		public virtual CallDescriptor GetCallAt(int idx) {
			// An out-of-range index returns null.
			if(idx >= 0 && idx < m_Calls.Count) {
				ICall c = (ICall) m_Calls[idx];
				return c.Descriptor;
			}
			return null;
		}
		
		public virtual void refreshLamps() {
		}
		
		public virtual bool hasVoiceMail() {
			return CtiManager.HasVoiceMail;
		}

		public void CheckVoiceMail() {		//  Call voice mail of the extension owner
			lock(this) {
				try {
					log("CheckVoiceMail");
					FeatureCode vmf = CtiManager.GetFeatureCode(FeatureCodes.VoiceMailLocal);
					if(vmf != null && vmf.AccessCode.Length > 0) {
						dial(vmf.AccessCode, false);
					}
					else {
						log("CheckVoiceMail:  No local voice mail code defined");
					}
				}
				catch(Exception ex) {
					log("CheckVoiceMail Error: " + ex.Message);
				}
			}
		}

		private CallDescriptor CloneDescriptor(CallDescriptor original) {
			CallDescriptor d = original.Clone() as CallDescriptor;
			// Returns null when this device's number is blocked or the user chose to hide BLF
			// details, so callers must handle null.
			if(CtiManager.BlockedNumbers.Contains(m_desc.Number)) {
				d = null;
			}
			//  Check if the user is allowed to see the endpoint details
			else if(m_curUser != null && m_curUser.CanBlockDetails && m_curUser.BlockBlfDetails) {
				d = null;
			}
			return d;
		}		
		public virtual int voiceMailTransfer(int callHandle, string mailBox) {
			return 0;
		}

		public virtual int voiceMailTransfer(string mailBox) {
			// Stays -1 unless a consult call was set up and the transfer was started.
			int result = -1;
			log("VoiceMail Transfer to " + mailBox);
			try {
				if(m_ActiveCall != null) {
					//  Allow using device level override of VM transfer code based on prefix
					string dialBy = CtiManager.settings.VoiceMailPilot;
					// The pilot path is used only when a voice mail pilot is set and no
					// BelnetiaAddress is configured. Otherwise the call is consulted to the mailbox
					// and the mail code is dialed.
					bool doBlind = !string.IsNullOrEmpty(dialBy) && string.IsNullOrEmpty(CtiManager.settings.BelnetiaAddress);
					if(doBlind) {
						//  Now only for non TAPI servers
						//  First check for override at the trunk device level
						if(m_ActiveCall.Trunk > 0) {
							CALTETIXDevice d = CtiManager.FindDeviceForTrunk(m_ActiveCall.Trunk);
							if(d != null) {
								log("VoiceMailTransfer: Override transfer dest on trunk " + d.Descriptor.Number);
								// The trunk device's transfer destination is overridden with the
								// mailbox.
								d.TransferDest = mailBox;
							}
						}
						setupTransfer(dialBy, false, false);
						if(m_ConsultCall != null) {
							waitForReply();
							dial(mailBox);  //  Via standard SIP method, it's complete call
							waitForReply();
							log("CaltetixDevice.voiceMailTransfer:  Complete Transfer");
							completeTransfer();
							result = 0;
						}
					}
					else {
						string dialStr = CtiManager.vMailDialTerm;
						FeatureCode q = CtiManager.GetFeatureCode(FeatureCodes.VoiceMailTransfer);
						// A defined VoiceMailTransfer feature replaces vMailDialTerm even when
						// its access code is empty.
						if(q != null) {
							dialStr = q.AccessCode;
						}
						setupTransfer(mailBox, false);
						if(m_ConsultCall != null) {
							waitForReply();
							dial(dialStr, false);
							waitForReply();
							//  Add some delay to allow connection to VM to be made before attempting transfer
							for(int idx = 0; idx < 3; idx ++) {
								if(m_ConsultCall != null && m_ConsultCall.State == CallStates.Connected) {
									break;
								}
								System.Threading.Thread.Sleep(200);
							}
							System.Threading.Thread.Sleep(200);
							log("VoiceMailTransfer:  Attempt transfer via KeyPress(Transfer)");
							KeyPress(ButtonIds.Transfer);
							// The transfer is done by key press rather than completeTransfer, so
							// the consult and transfer fields are cleared here.
							m_ConsultCall = null;
							m_XfrCall = null;
							result = 0;
							waitForConsult = false;
						}
					}
				}
			}
			catch(Exception ex) {
				log("VoiceMailTransfer Error: " + ex.Message);
			}
			return result;
		}

		protected internal virtual ICall dialMailbox(ICall call, string mailbox) {
			int count = 0;
			bool retryState = false;
			try {
				//  Allow extra time for CO lines
				for(; count < 200; count ++) {
					System.Threading.Thread.Sleep(100);
					if(call.State == CallStates.Connected || call.State == CallStates.Offering) {
						log("Connected to voice mail pilot: " + call.State);
						break;
					}
					//  Some systems don't update the state as expected
					if(lastDisplay != null && lastDisplay.IndexOf("TALKING TO") > 0) {
						log("Connected to voice mail via Display Read");
						retryState = true;
						break;
					}
				}
			}
			catch(Exception ex) {
				log("dialMailbox Exception: " + ex.Message);
			}
			if((call.State == CallStates.Connected) || retryState) {
				// Read from HKLM, value VMDelay. A missing key or an unparsable value leaves the
				// 2000 ms default.
				int delay = 2000;  //  Setup user configurable path
				try {
					RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\TorvoTix\CtiService");
					if(key != null) {
						object val = key.GetValue("VMDelay", "2000");
						delay = Convert.ToInt32(val);
						key.Close();
					}
				}
				catch {
				}
				System.Threading.Thread.Sleep(delay);
				
				log("Dialing mailbox " + mailbox);
				replyPending = call.dial(mailbox, 0);
				// A negative reply drops the call and returns null, so callers must handle a null
				// call.
				if(replyPending < 0) {
					log("Error dialing mailbox: " + Convert.ToString(replyPending, 16));
					drop(call);
					call = null;
					replyPending = 0;
				}
				else if(!waitForReply()) {
					log("Failed to dial mailbox");
				}
			}
			else {
				log("Failed to dial mailbox");
				// If the pilot never connected, the call is dropped and null is returned.
				drop(call);
				call = null;
			}
			return call;
		}
		
		public virtual int transferVoiceMail() {
			int result = -1;
			try {
				string vmDial = CtiManager.vMailDialTerm;
				FeatureCode vf = CtiManager.GetFeatureCode(FeatureCodes.VoiceMailTransfer);
				if(vf != null) {
					vmDial = vf.AccessCode;
				}
				if(vmDial != null && vmDial.Length > 0) {

					if(m_ConsultCall != null) {
						//  Allow differences in states where voicemail answer may not be picked up
						CallDescriptor cap = m_ConsultCall.Descriptor;
						waitForReply();
						log("Dialing quick voicemail transfer code " + vmDial);
						replyPending = m_ConsultCall.dial(vmDial, 0);
						waitForReply();
						// The descriptor was captured before the waits. This allows up to 10 × 200
						// ms, about 2 seconds, for it to reach Connected before completing.
						for(int idx = 0; cap.State != CallStates.Connected && idx < 10; idx ++) {
							System.Threading.Thread.Sleep(200);
						}
						log("Completing transfer to mailbox");
						completeTransfer();	//  Complete any pending transfer
						result = 0;
						waitForConsult = false;
					}
					else if(m_CurrentCall != null) {
						//  If we have called out to the pilot, send the mailbox to the app level
						if(m_CurrentCall.State == CallStates.Proceeding || m_CurrentCall.State == CallStates.Ringback ||
							m_CurrentCall.State == CallStates.Dialing) {
							m_CurrentCall.dial(vmDial, 0);
							result = 0;
						}
					}
				}
			}
			catch(Exception ex) {
				log("TransferVoiceMail Error: " + ex.Message);
			}
			return result;
		}
		
		//  Dial the specified mailbox - used when we don't know the owner of the mailbox
		public virtual CallDescriptor voiceMailDial(string mailBox) {
			CallDescriptor cd = null;
			try {
				//  If this is our own device, use the check voice mail code
				if(mailBox.Equals(m_desc.Number)) {
					log(string.Format("voiceMailDial:  Mailbox {0} = self.  Use CheckVoiceMail", mailBox));
					CheckVoiceMail();
				}
				else {
					FeatureCode vm = CtiManager.GetFeatureCode(FeatureCodes.VoiceMailTransfer);
					if(vm != null && vm.AccessCode.Length > 0) {
						// The mailbox number comes first and the mail code is appended as a
						// suffix.
						ICall call = dial(mailBox + vm.AccessCode, false);
						if(call != null) {
							cd = call.Descriptor;
							cd.CalledID = mailBox;
						}
					}
				}
			}
			catch(Exception ex) {
				log("VoiceMailDial Error: " + ex.Message);
			}
			return cd;
		}
		
		//  Called from device manager
		public virtual void setupLineConfig() {
			//  Not currently used
		}
		
		public virtual bool forwardAllCalls(string dest) {
			//  Follow-me forwarding
			bool ret = false;
			ret = setForward(dest, ForwardModes.Unconditional);
			// The forward state is updated only when setForward succeeds.
			if(ret) m_fwdState = ForwardStates.On;
			return ret;
		}
	}
}
