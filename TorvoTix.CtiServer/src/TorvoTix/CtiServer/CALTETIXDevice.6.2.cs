using System;
using System.Text;
using System.Threading;
using MimeVio;
using ElriNia;
using TorvoTix.UdpEvent;
using Localization=OandM.Tools.Localization;

namespace TorvoTix.CtiServer
{
	public partial class CALTETIXDevice: MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, ILineListener, IPhoneListener, IVoiceMail
	{
		#region Phone Display and Soft Key Support
		//* methods below support CALTETIX soft key monitoring
		public int SendPhoneMessage(PhoneMsg request, IPhoneMsgClient handler, UdpEventSource monitor)
		{
			int status = 0;
			string dispBuf = request.Message.Trim();
			StringBuilder promptBuf = new StringBuilder();

			try {
				// The display is reserved only once; when rows are already held, status stays 0
				// and the existing reservation is reused.
				if (m_allocRows == 0) {
					log("Reserve display for " + request.Extension, true);
					status = ReserveDisplay(DisplayRows.All);
				}
				// A message already showing is answered as "Overwritten" to its handler and
				// monitor before the new one replaces it, so no client is left waiting on a reply
				// that never comes.
				if (m_displayReq != null) {
					log("Overwrite Phone Display Message", true);
					PhoneMsgResponse r = new PhoneMsgResponse(m_desc.Number, m_displayReq.Message, "Overwritten");
					if (m_skHandler != null) {
						m_skHandler.PhoneResponse(r);
						m_skHandler = null;
					}
					if (m_skMonitor != null) {
						m_skMonitor.QueueEvent(r);
						m_skMonitor = null;
					}
				}
				if (status >= 0) {
					if (dispBuf.Length > m_displayWidth) {
						dispBuf = dispBuf.Substring(0, m_displayWidth);
					}
					int promptSize = m_displayWidth / 4;
					for (int i = 0; i < request.Prompts.Count; i++) {
						// Every prompt but the last is cut to a quarter of the display width; the
						// last one is kept whole and padded, so it may overrun its slot. With a
						// width of 24, each slot is 6 characters.
						if ((request.Prompts[i].Length > promptSize) && (i < (request.Prompts.Count -1))) {
							promptBuf.Append(request.Prompts[i].Substring(0, promptSize));
						} else {
							// padding to post-pad strings to promptSize-1
							// preceded/followed by a space to force left justification in the SK labels
							int pos = request.Prompts[i].Length;
							// Prompts shorter than 4 get a leading space, and the first prompt
							// gets one more. After padding to promptSize-1 and adding a trailing
							// space, a 2-character first prompt becomes "  AB  " in a 6-wide slot.
							if (pos < 5) {
								if (pos < 4) {
									promptBuf.Append(' ');
									pos++;
								}
								if (i == 0) {
									promptBuf.Append(' ');
									pos++;
								}
							}
							promptBuf.Append(request.Prompts[i]);
							for (; pos < promptSize - 1; pos++) {
								promptBuf.Append(' ');
							}
							if ((i < 3) && (request.Prompts[i].Length < promptSize)) {
								promptBuf.Append(' ');
							}
						}
						// At most four soft-key labels are built; any further prompts are ignored.
						if (i == 3) {
							break;
						}
					}
					status = SetDisplay(2, 0, dispBuf);
					if (status >= 0) {
						if (handler != null) {
							status = ReserveSoftKeys(handler);
						}
						if (monitor != null) {
							m_skMonitor = monitor;
						}
						dispBuf = promptBuf.ToString();
						status = SetDisplay(3, 0, dispBuf);
						if (CtiManager.RingOnPhoneMsg) {
							// May arrive late to phone
							// Better timing if generated where ReserveDisplay is called
							m_ringRequest = GenerateRing(RingTypes.Feature, 2000);	// generate ring
						}
						// The high bit is OR'd onto the flutter mode when the message-waiting lamp
						// is set for a display message. ReleaseDisplay later restores the saved
						// mode, which is written without this bit.
						int setResult = m_Phone.setLamp(BIG_LED, (uint)LampModes.MsgWaitFlutter | 0x80000000);
						if (setResult < 0) {
							log(String.Format("SendPhoneMessage Set MW Lamp Error: {0}", Convert.ToString(setResult, MAX_FUNC_LEDS)), true);
						}
					}
					// A failed SetDisplay or soft-key reservation frees the display, so the phone
					// is not left locked with a half-written screen.
					if (status < 0) {
						ReleaseDisplay();
					} else {
						// Stored only on success. phoneButton uses this request to turn a soft-key
						// index into the chosen prompt text.
						m_displayReq = request;
						m_writeTime = DateTime.Now;
					}
				}
			} catch (Exception e) {
				log("SendPhoneMessage Error: " + e.Message, true);
				log(e.StackTrace, true);
			}
			return(status);
		}

		public virtual int ReserveDisplay(DisplayRows rows)
		{
			int status = -1;	// assume error
			
			try {
				if (m_Phone != null) {
					log(String.Format("ReserveDisplay {0}", rows), true);
					// The request id from the phone is kept in keyPending so waitForKeyPress can
					// wait for its reply; phoneReply clears it.
					keyPending = m_Phone.DisplayControlStart(rows);
					if (keyPending >= 0) {
						waitForKeyPress();
						// Rows add up across calls. ReleaseDisplay is the only place that resets
						// this to zero.
						if (m_allocRows == 0) {
							m_allocRows = rows;
						} else {
							m_allocRows |= rows;
						}
						status = m_Phone.setStatusMessages(PHONE_STATES_OTHER, 0x26, 2);
						if (status < 0) {
							log(String.Format("ReserveDisplay:  Set Phone Status Messages failed: 0x{0}", 
								Convert.ToString(status, MAX_FUNC_LEDS)));
						} else {
							keyPending = status;
							waitForKeyPress();		// log errors, but do not fail on that error
						}
					}
				}
			} catch (Exception e) {
				log("ReserveDisplay Error: " + e.Message, true);
			}
			
			return(status);
		}
		
		public virtual int SetDisplay(int row, int col, string text)
		{
			int status = -1;	// assume error

			try {
				if (m_Phone != null) {
					// Every display write starts with a character of code 1 before the text.
					string msg = Convert.ToChar(1).ToString() + text;
					log(String.Format("Set Display Row {0} to {1}", row, text), true);
					status = m_Phone.setDisplay(row, col, msg);
				}
			} catch (Exception e) {
				log("SetDisplay Error: " + e.Message, true);
			}

			return(status);
		}
			
		public virtual int ReleaseDisplay()
		{
			int status = -1;	// assume error
			
			try {
				if (m_allocRows != 0) {
					// The lamp goes back to the mode tracked before the display was taken. During
					// ringback the separately saved ring mode is used instead.
					LampModes mwMode = m_saveMW;
					if (m_desc.CurrentState == DeviceStates.Ringback) {
						mwMode = m_ringMW;
					}
					log("Restore MW Lamp to " + mwMode.ToString(), true);
					uint mode = (uint)mwMode;
					status = m_Phone.setLamp(BIG_LED, mode);
					if (status < 0) {
						log("Restore MW Lamp failed 0x" + Convert.ToString(status, MAX_FUNC_LEDS), true);
					}

					status = m_Phone.DisplayControlEnd();
					m_allocRows = 0;
					m_displayReq = null;
					m_skHandler = null;
					m_skMonitor = null;
					// Status-message reporting returns to the normal monitored set, or is turned
					// off when phones are not monitored.
					if (CtiManager.monitorPhones) {
						m_Phone.setStatusMessages(m_phoneStates, 0x6, 0x2);
					} else {
						m_Phone.setStatusMessages(0, 0, 0);
					}
					log("Release Display Control", true);
				}
			} catch (Exception e) {
				log("ReleaseDisplay Error: " + e.Message, true);
			}
		   
			return(status);
		}
			
		public virtual int ReserveSoftKeys(IPhoneMsgClient handler)
		{
			int status = 1;	// assume OK
			
			try {
				if (m_Phone != null) {
					// we only want to allocate the softkey handler
					if (status >= 0) {
						m_skHandler = handler;
					}
				}
			} catch (Exception e) {
				log("ReserveSoftKeys Error: " + e.Message, true);
			}
			
			return status;
		}
		
		public virtual int ReleaseSoftKeys()
		{
			int status = -1;	// assume error

			try {
				m_skHandler = null;
				m_skMonitor = null;
				m_displayReq = null;
				
				if (m_Phone != null) {
					status = m_Phone.LampControlEnd();
				}
			} catch (Exception e) {
				log("ReleaseSoftKeys Error: " + e.Message, true);
			}

			return(status);
		}
		
		public virtual int GenerateRing(RingTypes ring, int duration)
		{
			int status = -1;	// assume error

			try {
				if (m_Phone != null) {
					log("Generate Ring", true);
					status = m_Phone.GenerateRing(ring, duration);
				}
			} catch (Exception e) {
				log("GenerateRing Error: " + e.Message, true);
			}

			return(status);
		}
		#endregion
		
		public virtual int refreshLineLamps()
		{
			int status = -1;	// assume error

			return(status);
		}

		internal virtual LampModes convertCaltetixToTapi(int state)
		{
			
			// Only the low three bits of the CALTETIX lamp state are used. Value 5 or 6 falls through
			// to On.
			switch (state & 7) {
				case 0:		// off
				return(LampModes.Off);
				case 1:		// wink
				return(LampModes.Fast);
				case 2:		// flutter
				return(LampModes.Flutter);
				case 3:		// blink
				return(LampModes.MsgWaitFlutter);
				case 7:		// flash
				return(LampModes.Slow);
				case 4:		// steady
				return(LampModes.MsgWaitOn);
				default:
				return(LampModes.On);
				
			}
		}
		
		public virtual uint getLamp(int lamp)
		{
			uint rc = 0;
			try {
				if ((m_Phone != null) && (CtiManager.monitorPhones)) {
					rc = m_Phone.getLamp(lamp);
				}
			} catch (Exception e) {
				log("GetLamp Error: " + e.Message);
			}
			return(rc);
		}
		
		protected internal virtual bool waitForReply()
		{
			lock (this) {
				bool status = false;
				try {
					// Polls up to 100 times at 100 ms, so it waits about 10 seconds at most. It
					// returns true only if replyPending has reached zero.
					for (int i = 100; replyPending > 0 && i > 0; i--) {
						Thread.Sleep(100);
					}
					status = (replyPending == 0);
				} catch (ThreadInterruptedException e) {
					this.log("Interrupt from wait: " + e.Message);
				} catch (Exception e) {
					this.log("WaitForReply unexpected exception: " + e.Message);
				}
				return(status);
			}
		}

		#region IPhoneListener Members
		
		public virtual void phoneCreate(IPhone phone)
		{
			this.log("Phone Created", true);
		}
		
		public virtual void phoneClose(IPhone phone)
		{
			this.log("Phone Closed", true);
		}
		
		public virtual void phoneRemove(IPhone phone)
		{
			this.log("Phone Removed", true);
		}
		
		public virtual void phoneButton(IPhone phone, int buttonID, int mode, int state)
		{
			try {
				PhoneKeyEventArgs phoneEvent = null;
				
				PhoneButtonModes bMode = (PhoneButtonModes)mode;
				PhoneButtonStates bState = (PhoneButtonStates)state;
				ButtonIds bId = (ButtonIds)buttonID;
				// Buttons are ignored unless a soft-key display has a handler or monitor.
				if ((m_skHandler != null) || (m_skMonitor != null)) {	// skip this if there is no active SK display
					if (bMode == PhoneButtonModes.DssInUse) {		// convert DSS buttons to offset (253-256)
						// DSS keys are rebased onto the soft-key ids: key LAST_LINE_KEY maps to
						// CALTETIX_SOFTKEY_1, so the last four DSS keys land on soft keys 1-4.
						bId = (ButtonIds)((int)bId - LAST_LINE_KEY + (int)ButtonIds.CALTETIX_SOFTKEY_1);
					} else if (bMode == PhoneButtonModes.KEMUpKey) {	// convert goes-to buttons
						if (bId == ButtonIds.TELO_GOES_TO_LINE_BUTTON_1) {
							bId = ButtonIds.CALTETIX_CLEAR;
						} else if (bId == ButtonIds.TELO_GOES_TO_LINE_BUTTON_2) {
							bId = ButtonIds.KEM_DOWN;
						}
					}
					log("Phone Button " + bId + " Mode=" + bMode + " State=" + bState, true);
					bool sendEvent = false;
					PhoneMsgShimArgs e = null;
					if (((int)bId >= (int)ButtonIds.CALTETIX_SOFTKEY_1) && ((int)bId <= (int)ButtonIds.CALTETIX_SOFTKEY_4)) {
						bool clearPhone = false;
						sendEvent = true;
						if (m_displayReq != null) {
							int index = (int)bId - (int)ButtonIds.CALTETIX_SOFTKEY_1;
							// A soft key beyond the number of prompts does not answer the message;
							// it is sent as a raw key event instead.
							if (index < m_displayReq.Prompts.Count) {
								PhoneMsgResponse r = new PhoneMsgResponse(m_desc.Number, m_displayReq.Message, m_displayReq.Prompts[index]);
								if (m_skHandler != null) {
									// Handler callbacks run on the thread pool so the TAPI
									// callback thread is not blocked. Monitors are queued
									// directly.
									e = new PhoneMsgShimArgs(m_skHandler, r);
									ThreadPool.QueueUserWorkItem(SendPhoneMsgResponse, e);
								}
								if (m_skMonitor != null) {
									m_skMonitor.QueueEvent(r);
								}
								m_displayReq = null;	// clear it
								clearPhone = true;
							}
						}
						if (!clearPhone) {
							phoneEvent = new PhoneKeyEventArgs(m_desc.Number, bId);
							if (m_skHandler != null) {
								e = new PhoneMsgShimArgs(m_skHandler, phoneEvent);
								ThreadPool.QueueUserWorkItem(SendPhoneMsgResponse, e);
							}
							if (m_skMonitor != null) {
								m_skMonitor.QueueEvent(phoneEvent);
							}
						}
					} else if (bId == ButtonIds.CALTETIX_CLEAR) {
						sendEvent = true;
						phoneEvent = new PhoneKeyEventArgs(m_desc.Number, bId);
						if (m_skHandler != null) {
							e = new PhoneMsgShimArgs(m_skHandler, phoneEvent);
							ThreadPool.QueueUserWorkItem(SendPhoneMsgResponse, e);
						}
						if (m_skMonitor != null) {
							m_skMonitor.QueueEvent(phoneEvent);
						}
					}
					// Any soft key or Clear ends the session: the soft keys are released first,
					// then the display and lamp.
					if (sendEvent) {
						ReleaseSoftKeys();
						ReleaseDisplay();
					}
				}
			} catch (Exception e) {
				log("phoneButton Error: " + e.Message, true);
			}
		}
		
		public virtual void phoneReply(IPhone phone, int requestID, int status)
		{
			try {
				if (status != 0) {
					this.log("Phone Reply " + Convert.ToString(requestID, MAX_FUNC_LEDS) + " " +
						Convert.ToString(status, MAX_FUNC_LEDS) + "(" + status.ToString() + ")", true);
					// Errors for the pending lamp request only clear it. Ring request errors are
					// skipped, so a failed ring does not cancel the message.
					if (requestID == lampPending) {
						lampPending = 0;	// error message already printed
					} else if ((requestID != m_ringRequest) && ((m_skHandler != null) || (m_skMonitor != null))) {
						PhoneMsgError r = new PhoneMsgError(m_desc.Number, status);
						if (m_skHandler != null) {
							PhoneMsgShimArgs e = new PhoneMsgShimArgs(m_skHandler, r);
							ThreadPool.QueueUserWorkItem(SendPhoneMsgResponse, e);
						}
						if (m_skMonitor != null) {
							m_skMonitor.QueueEvent(r);
						}
						ReleaseSoftKeys();
						ReleaseDisplay();
					}
				} else {
					if (requestID == lampPending) {
						lampPending = 0;
					}
					if (LogUtil.Verbose) {
						log(String.Format("PhoneReply Success for {0}", Convert.ToString(requestID, MAX_FUNC_LEDS)), false);
					}
				}
				keyPending = 0;	// all operation are completed, safe to clear
			} catch (Exception e) {
				log("PhoneReply Error: " + e.Message, true);
			}
		}
		
		/// <summary>
		/// Return Component State
		/// </summary>
		/// <param name="phone">Phone that changed state</param>
		/// <param name="phoneState">State info</param>
		/// <param name="details">Additional Details</param>
		public virtual void phoneState(IPhone phone, int phoneState, int details)
		{
			bool displayCheckDone = false;
			lock (TapiLock) {
				try {
					if ((phoneState & PhoneEventMasks.phonestatesDisplay) != 0) {
						string d = phone.getDisplay();
						try {
							if (!this.tapiLine.Online) {
								log("Tapi Line is Offline!");
							}
							lastDisplay = d;

							// The phone sends no event when the message-waiting lamp flickers for
							// a display, so the mask is re-read here. When it clears during a
							// call, the call info is sent again.
							if ((m_FeatureMask & TelephonyFeatures.MsgWaitDlgMask) != 0) {
								// There is no CALTETIX event for display at the same time message waiting lamp flickers
								// If the last status of message waiting is on, revalidate display.
								UpdateFeatureMask();
								if ((m_FeatureMask & TelephonyFeatures.MsgWaitDlgMask) == 0 && m_ActiveCall != null) {
									// Notify the device/station it is actively on a call.
									QueueEvent(new DevEventArgs(this, DevEventType.SetCallInfo, m_ActiveCall.Descriptor));
								}
							}
							CheckDisplay();
							QueueEvent(new DevEventArgs(this, DevEventType.IsWatched, lastDisplay));
							// Trunk debugging - sometimes we get the delayed display info after login
							// and/or agent state changed events, so we save the two-digit number and
							// compare later.
							if (d.Length > 24) {
								d = d.Substring(0, 24);
							}
							d = d.Trim();
							// check for ":" on 3rd character of display to detect the trunk information
							if (d.Length >= 3 && d.Trim()[2] == ':') {
								try {
									int t = int.Parse(d.Substring(0,2));
									saveTrunk = t;
									if (m_ActiveCall != null && checkTrunk) {
										log("Checking trunk " + t);
										if (m_ActiveCall != null) {
											log("Checking for ActiveCall Trunk number " + t);
											// Trunk 0 is never applied. The check runs only once
											// after checkTrunk is set, because checkTrunk is
											// cleared below.
											if (t > 0 && t != m_ActiveCall.Trunk) {
												((CCall)m_ActiveCall).setTrunk(t);
											}
										}
									}
								} catch (Exception e2) {
									log("PhoneState Exception: " + e2.Message);
								}
							}
						} catch (Exception e) {
							log("phoneDisplay Error: " + e.Message);
							log(e.StackTrace);
						}
						checkTrunk = false;
						displayCheckDone = true;
					}
					
					// Handle status lamp updates
					if ((phoneState & PhoneEventMasks.phonestatesLamp) != 0) {
						LampModes mode = (LampModes)phone.getLamp(details);
						// Lamp ids 28..LAST_LINE_KEY are line keys, mapped so that 28 is Line1, 29
						// is Line2, and so on; other ids are logged by number.
						if (details >= 28 && details <= LAST_LINE_KEY) {
							ButtonIds id = (ButtonIds)((int)ButtonIds.Line1 + (details - 28));
							log(String.Format("CaltetixDevice.phoneState: {0} mode = {1}", id, mode), false);
						} else {
							log(String.Format("CaltetixDevice.phoneState:  Lamp update {0} mode = {1}", details, mode), false);
						}
						// for Message Waiting lamp (light), perform additional processing
						if (details == BIG_LED) {
							// The lamp mode is tracked only while no display is reserved;
							// otherwise the display flutter would overwrite the state to restore.
							if (m_allocRows == DisplayRows.None) {
								// track last MW lamp setting (restore after display release)
								if (m_desc.CurrentState == DeviceStates.Ringback) { // last mode may not be accurate for ring					
									// During ringback, only a non-flutter mode that is off or
									// reflects voicemail is saved as the real state. Anything else
									// is kept as the ring mode.
									if ((mode != LampModes.MsgWaitFlutter) && 
										((m_msgWait) || (mode == LampModes.Off))) {
										// lamp state changed to reflect either voice message present or turned off
										// and there is no flutter indicating a display message - set to save
										m_saveMW = mode;
									} else {
										// probably in ring state and flutter overwrites otherwise saved on/off state
										m_ringMW = mode;	// save flutter/ring for homing back to original state
									}
								} else {
									m_saveMW = mode;		// normal operation save mode
								}
								if (LogUtil.Verbose) {
									log("MW Lamp = " + mode.ToString() + " with phone state = " + m_desc.CurrentState.ToString());
								}
							}

							// There is no CALTETIX event to inform Unhide...try to detect now
							if ((mode == LampModes.MsgWaitFlutter) || (mode == LampModes.MsgWaitOn)) {
								// A held, hidden call whose line key is on this phone is unhidden
								// when the lamp flutters or is on. The phone sends no event for
								// unhide.
								if (m_desc.CurrentState != DeviceStates.Ringback) {
									for (int i = 0; i < m_Calls.Count; i++) {
										ICall c = m_Calls[i] as ICall;
										if ((c.isHidden() == true) && (c.State == CallStates.OnHold)) {
											// If the call appears on the phone and is hidden
											KeyLamp key = FindLamp(c.Address + 28 - 1); 
											if ((key != null) && (key.KeyType == DeviceTypes.Line)) {
												c.Descriptor.IsHidden = false;
												log("MW Lamp flutter Unhide call " + c.Descriptor);
												QueueEvent(new DevEventArgs(this, DevEventType.SetCallInfo, c.Descriptor));
											}
										}
									} // end for
								}
							}
							UpdateFeatureMask();
						} else if (details == loginKey) {
							// A slow-flashing login lamp means logged in; any other mode means
							// logged out.
							if (mode == LampModes.Slow) {
								loggedIn = true;
							} else {
								loggedIn = false;
							}
						} else if (details == emgKey) {
							m_localLamps[emgKey].Pattern = m_Phone.getLampPattern(emgKey);
							AcdAgentStates oldState = m_acdState;
							// The emg lamp toggles only between NotReady and AuxWork. Other ACD
							// states are left as they are, and an event is queued only on a real
							// change.
							if (mode == LampModes.Slow) {
								if (m_acdState == AcdAgentStates.NotReady) {
									m_acdState = AcdAgentStates.AuxWork;
								}
							} else {
								if (m_acdState == AcdAgentStates.AuxWork) {
									m_acdState = AcdAgentStates.NotReady;
								}
							}
							if (oldState != m_acdState) {
								log(String.Format("phoneStateLamp:  Update Agent State from {0} to {1}",
								                  oldState, m_acdState));
								QueueEvent(new DevEventArgs(this, DevEventType.AgentState,
									new AgentStateArgs(m_desc.Number, m_acdState, m_acdGrp)));
							}
						}
					} else if (displayCheckDone == false) {
						PhoneStates state = (PhoneStates)phoneState;
						log(String.Format("Phone State Event: {0}/0x{1}; Details: {2}", state,
						                  Convert.ToString(phoneState, MAX_FUNC_LEDS),
						                  Convert.ToString(details, MAX_FUNC_LEDS)));
						// Phone has been reset; all the screen is blank except for Conf and Trans
						// refresh button definitions.
						if (state == PhoneStates.Reset) {
							// After a phone reset, the button definitions are read again.
							log("Refresh button definitions from Phone State Other event");
							FindDndForwardKeys();
						}
					}
				} catch (Exception e) {
					log(String.Format("PhoneState Error: {0}", e.Message));
				}
			}
		}
		
		public virtual void phoneDevSpecific(IPhone phone, int parm1, int parm2, int parm3)
		{
			this.log("Phone Dev Specific " + Convert.ToString(parm1, MAX_FUNC_LEDS) + " " +
				Convert.ToString(parm2, MAX_FUNC_LEDS) + " " +
				Convert.ToString(parm3, MAX_FUNC_LEDS));
		}
		
		#endregion
		
		public virtual void UpdateFeatureMask()
		{
			UpdateFeatureMask(false);
		}

	}
}
