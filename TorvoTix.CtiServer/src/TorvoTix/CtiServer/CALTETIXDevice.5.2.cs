/*
 * Probes a phone's programmable keys by pressing each one and reading the text that appears in
 * lastDisplay. It compares that text with the expected definitions in m_KeyDefs, records the
 * detected definition on the matching ButtonDef in m_btnDefs, and returns a text report.
 * UpdateButtonDefinitions then copies those detected definitions into the registry for the current
 * line. The rest keeps m_Calls and the device's call slots (active, consult, conference, transfer,
 * park, page) consistent as calls are created, found, removed or repaired, and announces changes
 * through QueueEvent. checkButtons only polls lastDisplay while sleeping, so it relies on
 * CheckDisplay or other code refreshing that field during the probe.
 */
using System;
using System.Collections;
using System.Text;
using System.Threading;
using ElriNia;
using MimeVio;
using System.Collections.Generic;

namespace TorvoTix.CtiServer
{
	public partial class CALTETIXDevice : MarshalByRefObject , SelteLioDevice , DeviceEventHandler , BlfHandler , ILineListener , IPhoneListener , IVoiceMail
	{
		/// <summary>
		/// Returns "&lt;Details&gt;…&lt;/Details&gt;" with one line per probed key. When any CAP,
		/// SIE or headset key is set up differently from what is expected, an
		/// "&lt;Error&gt;…&lt;/Error&gt;" block listing those keys is put in front. If m_Line is
		/// null, no key is pressed and only the empty wrappers come back.
		/// </summary>
		public virtual string checkButtons()
		{
			StringBuilder sb = new StringBuilder();
			StringBuilder reservedFeatures = new StringBuilder();
			bool reserved = false;
			// Snapshot taken so the end of the method can log when HEAD detection changed
			// headsetKey.
			int startHeadset = headsetKey;
			string buttonName;
			ButtonDef b;
			
			// oneTouch switches the second pass to FIRST_DSS key codes and BTN_OT names.
			// oneTouchLimit allows that pass only when buttonCount is exactly 36.
			bool oneTouch = false;
			bool oneTouchLimit = false;
			int j;

			if (m_Line != null)
			{
				j = 0;
				string disp = null;

				int numButtons = lineKeyCount;
				string prefix = "BTN_L";

				// No more than MAX_FUNC_LEDS keys are probed per pass, whatever lineKeyCount says.
				if (numButtons > MAX_FUNC_LEDS) {
					numButtons = MAX_FUNC_LEDS;
				}
				if (buttonCount == 36) {
					oneTouchLimit = true;
				}
				
				sb.Append("<Details>\n");
				reservedFeatures.Append("<Error>");
				
				// The Substring(0, 23) and Substring(0, 24) calls below need at least 24
				// characters, so a missing or short display is replaced with a 30-character
				// filler. Because the filler is not blank, the first wait loop runs until the
				// display is refreshed or it times out.
				if (lastDisplay == null || lastDisplay.Length < 24) {
					lastDisplay = "123456789012345678901234567890";
				}

				
				while (j < numButtons) {
					keyPress(17); // clear all reservations to start
					
					// Waits at most 100 × 10 ms, about 1 s, for the first 23 characters to go
					// blank after the reset press.
					int i = 100;
					try {
						Thread.Sleep(100);
					} catch {
					}
					
					while ( i > 0 && lastDisplay.Substring(0, 23).Trim().Length != 0 ) {
						--i;
						try {
							Thread.Sleep(10);
						} catch (Exception e) {
							log("Button Check Exception: " + e.Message);
						}
					}
					// i reaching 0 means the display never cleared. A longer wait of up to 100 ×
					// 100 ms, about 10 s, follows, and then the reset key is pressed again whether
					// or not it cleared.
					if (i == 0) {
						log("Non-blank starting display: " + lastDisplay.Substring(0, 24));
						i = 100;

						while (i > 0 && lastDisplay.Substring(0, 23).Trim().Length != 0) {
							--i;
							try {
								Thread.Sleep(100);
							} catch (Exception e) {
								log("Check Buttons Exception: " + e.Message);
							}
						}

						log("Re-Pressing key with count = " + i);
						keyPress(17);
					}

					log("Pushing button " + j);
					// The key code is the pass base plus j, so j = 2 presses FIRST_DSS + 2 in the
					// one-touch pass and 0x1C + 2 otherwise.
					if (oneTouch) {
						keyPress(FIRST_DSS + j);
					} else {
						keyPress(0x1C + j);
					}

					// Waits up to 60 × 100 ms, about 6 s, for the key's description to fill the
					// first 24 characters.
					i = 60;
					while ( i > 0 && lastDisplay.Substring(0, 24).Trim().Length == 0 )
					{
						--i;
						try {
							Thread.Sleep(100);
						} catch (Exception e) {
							log("Check Buttons Exception: " + e.Message);
						}
					}

					// After a timeout disp can be empty, and such a key falls into the "Unknown"
					// branch below.
					disp = lastDisplay.Substring(0, 24).Trim();
					if (i == 0) {
						log("No display update: " + disp);
					}
					
					if (oneTouch) {
						sb.Append("One Touch Key ");
					} else {
						sb.Append("Line/Feature Key ");
					}
					sb.Append(j + 1);
					sb.Append(":");

					// The order of these tests matters: display prefixes are tried first, then a
					// leading digit, then an OTHER expectation, then VACANT/EMPTY, and anything
					// left is treated as an extension label.
					if ( disp.Length == 0 ) {
						sb.Append(" Unknown: " + lastDisplay);
					} else if ( disp.StartsWith("DIT") || disp.StartsWith("DID") || disp.StartsWith("CO") ) {
						if ( !m_KeyDefs[j].StartsWith("CO") ) {
							sb.Append("should be CO/PBX not ");
							sb.Append(m_KeyDefs[j]);
						} else {
							sb.Append("OK");
						}
						buttonName = prefix + Convert.ToString(j+1);
						b = m_btnDefs.Find(buttonName);
						if ( b != null ) {
							// Keeps the last two characters, e.g. a display of "CO 05" yields
							// "CO05:". A mismatch here is reported in the details only, not in the
							// Error block.
							buttonName = "CO" + disp.Substring(disp.Length - 2) + ":";
							b.ActualDefinition = buttonName;
						}
						
					} else if ( disp.StartsWith("CAP") ) {
						// Unlike the CO branch, a CAP mismatch sets reserved and is copied into
						// the Error block as well.
						if ( !m_KeyDefs[j].StartsWith("CAP") ) {
							reserved = true;
							sb.Append("should be CAP not ");
							
							reservedFeatures.Append("Line/Feature Key ");
							reservedFeatures.Append(j + 1);
							reservedFeatures.Append(":");
							reservedFeatures.Append("should be CAP not ");
							
							sb.Append(m_KeyDefs[j]);
							reservedFeatures.Append(m_KeyDefs[j]);
							reservedFeatures.Append("\n");
						} else {
							sb.Append("OK -- ");
							sb.Append(disp);
						}
						
						buttonName = prefix + Convert.ToString(j+1);
						b = m_btnDefs.Find(buttonName);
						if ( b != null ) {
							// Keeps the last five characters, so a display ending in "12345"
							// yields "CAP12345".
							buttonName = "CAP" + disp.Substring(disp.Length-5);
							b.ActualDefinition = buttonName;
						}
						
					} else if ( disp.StartsWith("SIE") ) {
						if ( !m_KeyDefs[j].StartsWith("SIE") ) {
							reserved = true;
							sb.Append("should be SIE/CAR not ");
							sb.Append(m_KeyDefs[j]);
							
							reservedFeatures.Append("Line/Feature Key ");
							reservedFeatures.Append(j + 1);
							reservedFeatures.Append(":");
							reservedFeatures.Append("should be SIE/CAR not ");
							reservedFeatures.Append(m_KeyDefs[j]);
							reservedFeatures.Append("\n");
						}else {
							sb.Append("OK -- ");
							sb.Append(disp);
						}
						
						buttonName = prefix + Convert.ToString(j+1);
						b = m_btnDefs.Find(buttonName);
						if ( b != null ) {
							// Takes the text after the last space, e.g. "SIE CAR 3" yields
							// "SIECAR3".
							buttonName = "SIECAR" + disp.Substring(disp.LastIndexOf(" ")).Trim();
							b.ActualDefinition = buttonName;
						}
						
					} else if (disp.StartsWith("HEAD")) {
						// With autoHeadset the headset position is fixed, and finding HEAD
						// elsewhere is a reserved-key error. Without it, the first HEAD key found
						// becomes headsetKey (1-based), which the final log reports.
						if (autoHeadset) {
							if ( headsetKey != (j + 1) ) {
								reserved = true;
								sb.Append("should be Headset Control Key ");
								
								reservedFeatures.Append("Line/Feature Key ");
								reservedFeatures.Append(j + 1);
								reservedFeatures.Append(":");
								reservedFeatures.Append("should be Headset Control Key ");
								reservedFeatures.Append("\n");
							} else {
								sb.Append("OK -- ");
								sb.Append(disp);
							}
						} else {
							headsetKey = j + 1;
							sb.Append("OK -- ");
							sb.Append(disp);
						}
						
						buttonName = prefix + Convert.ToString(j+1);
						b = m_btnDefs.Find(buttonName);
						// IsHeadset is what later makes UpdateButtonDefinitions write HEADSET_TAG
						// for this key.
						if ( b != null ) {
							buttonName = "OTHER";
							b.ButtonType = ButtonTypes.OTHER;
							b.ActualDefinition = buttonName;
							b.IsHeadset = true;
						}
					} else if (disp.StartsWith("RT ADV")) {
						// If the expected definition is neither RT nor OTHER, nothing is appended,
						// and the report line shows only the key label.
						if ( m_KeyDefs[j].StartsWith("RT") ) {
							sb.Append("OK -- RT ADV");
						} else if (m_KeyDefs[j].StartsWith("OTHER")) {
							sb.Append("should be ");
							sb.Append(disp);
							sb.Append(" not OTHER");
						}
						buttonName = prefix + Convert.ToString(j+1);
						b = m_btnDefs.Find(buttonName);
						if ( b != null ) {
							// E.g. "RT ADV 7" yields "RA7".
							buttonName = "RA" + disp.Substring(disp.LastIndexOf(" ")).Trim();
							b.ActualDefinition = buttonName;
						}
					} else if (disp.StartsWith("TRK")) {
						if (m_KeyDefs[j].StartsWith("LG")) {
							sb.Append("OK -- TRKG");
						} else if (m_KeyDefs[j].StartsWith("OTHER")) {
							sb.Append("should be ");
							sb.Append(disp);
							sb.Append(" not OTHER");
						}
						buttonName = prefix + Convert.ToString(j+1);
						b = m_btnDefs.Find(buttonName);
						if ( b != null ) {
							// E.g. "TRKG 3" yields "LG3". The report stays silent unless the
							// expectation is LG or OTHER.
							buttonName = "LG" + disp.Substring(disp.LastIndexOf(" ")).Trim();
							b.ActualDefinition = buttonName;
						}
					} else if (char.IsDigit(disp, 0)) {
						// Speed-dial text: the part after the last colon is kept. A trailing ">"
						// means the number continues, so the display is reset, the code waits up
						// to about 6 s for it to change, and the new text minus its first
						// character is appended. E.g. "...:555>" then "x1234" gives "SPD5551234".
						if (disp.IndexOf("CALL") > 0) {
							string spd = disp.Substring(disp.LastIndexOf(":") + 1);
							if (spd.EndsWith(">")) {
								spd = spd.Substring(0, spd.Length - 1);
								keyPress(17); // clear reserved display
								i = 60;

								while ( i > 0 && lastDisplay.Substring(0, 24).Trim().Equals(disp) )
								{
									--i;
									try {
										Thread.Sleep(100);
									} catch (Exception e) {
										log("Check Buttons Exception: " + e.Message);
									}
								}

								disp = lastDisplay.Substring(0, 24).Trim();
								if (disp.Length > 0) {
									spd += disp.Substring(1);
								}
							}
							buttonName = "SPD" + spd;
						} else {
							// Without CALL, the text after the last colon must be all digits, else
							// "OTHER"; "12:345" gives "345" and "12:AB" gives "OTHER". With no
							// colon, LastIndexOf returns -1, so the whole text is used.
							buttonName = disp.Substring(disp.LastIndexOf(":") + 1);
							for (i = 0; i < buttonName.Length; i++) {
								if (!char.IsDigit(buttonName, i)) {
									buttonName = "OTHER";
									break;
								}
							}
						}
						// This branch appends nothing to the report, so such keys show only their
						// label.
						b = m_btnDefs.Find(prefix + Convert.ToString(j+1));
						if ( b != null ) {
							b.ActualDefinition = buttonName;
						}
					} else if (m_KeyDefs[j].StartsWith("OTHER")) {
						// OTHER type, but action and name are not important
						if (disp.IndexOf("VACANT") >= 0 || disp.IndexOf("EMPTY") >= 0) {
							sb.Append("OK -- OTHER");
						} else {
							sb.Append("should be ");
							sb.Append(disp);
							sb.Append(" not OTHER");
						}
					} else if (disp.IndexOf("EMPTY") >= 0 || disp.IndexOf("VACANT") >= 0) {
						// The key is empty on the phone but expected as something else, so it is
						// recorded as OTHER.
						sb.Append("OK, but should be OTHER not ");
						sb.Append(m_KeyDefs[j]);
						buttonName = prefix + Convert.ToString(j+1);
						b = m_btnDefs.Find(buttonName);
						if ( b != null ) {
							buttonName = "OTHER";
							b.ActualDefinition = buttonName;
						}
					} else {
						// Fallback for any other label. extStart > 0 ignores a colon at position
						// 0. Both outcomes are reported as OK, and the ButtonDef is always set to
						// OTHER.
						int extStart = disp.LastIndexOf(':');
						if ( extStart > 0 ) {
							string ext = disp.Substring(extStart + 1);
							if ( ext.Equals(m_KeyDefs[j]) ) {
								sb.Append("OK -- ");
								sb.Append(ext);
							} else {
								sb.Append("OK -- actual = ");
								sb.Append(disp);
								sb.Append(" TAPI = ");
								sb.Append(m_KeyDefs[j]);
							}
						} else {
							sb.Append("OK -- actual = ");
							sb.Append(disp);
							sb.Append(" TAPI = ");
							sb.Append(m_KeyDefs[j]);
						}
						buttonName = prefix + Convert.ToString(j+1);
						b = m_btnDefs.Find(buttonName);
						if ( b != null ) {
							buttonName = "OTHER";
							b.ActualDefinition = buttonName;
						}
					}
					++j;

					// At the end of the first pass on a 36-button set, j restarts at 0 for the
					// one-touch keys. This happens once, because oneTouch stays true afterwards.
					if ( j == numButtons )
					{
						if (oneTouchLimit && !oneTouch) {
							oneTouch = true;
							j = 0;
							prefix = "BTN_OT";
						}
					}
					sb.Append("\n");
				}
			}

			string result = null;

			sb.Append("</Details>");
			reservedFeatures.Append("</Error>");
			// The Error block is placed before the details so reserved-key problems lead the
			// result.
			if (reserved) {
				result = reservedFeatures.ToString() + sb.ToString();
			} else {
				result = sb.ToString();
			}

			log("CheckButtons result:\n" + result);
			// Only logged here; the new headsetKey is not saved by this method.
			if (startHeadset != headsetKey) {
				log("Save config for headset Key change from " + startHeadset.ToString() + " to " + headsetKey.ToString());
			}
			log(m_btnDefs.ToString());
			return result;
		}

		public virtual bool UpdateButtonDefinitions()
		{
			// Returns true only when both Button\TSP and Button\UI keys exist and every ButtonDef
			// was written. A negative line, a missing key or any exception (all swallowed) gives
			// false. The values are the ActualDefinition strings that checkButtons fills in.
			bool success = false;
			string baseKey = "Software\\CALTETIX\\Ktscti\\Necksu32.tsp\\Config\\Line";
			string regKeyRoot;
			Microsoft.Win32.RegistryKey regButtonTsp = null;
			Microsoft.Win32.RegistryKey regButtonUi = null;
            
			try {
				if (curCALTETIXLine < 0) return false;

				regKeyRoot = baseKey + curCALTETIXLine.ToString() + "\\Button\\";
				regButtonTsp = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regKeyRoot + "TSP" , true);
				regButtonUi = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regKeyRoot + "UI" , true);
				
				if (regButtonTsp != null && regButtonUi != null) {
					for (int i = 0; i < m_btnDefs.Count; i++) {
						ButtonDef b = m_btnDefs[i];
						regButtonTsp.SetValue(b.ID, b.ActualDefinition);
						regButtonUi.SetValue(b.ID, b.ActualDefinition);

						if (b.IsHeadset) {
							//  There need to be a separate tag in the system section
							//	of the registry denoting headset; i.e. a key called "HeadsetKey
							Microsoft.Win32.RegistryKey regHeadset = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(baseKey + curCALTETIXLine.ToString() + "\\System" , true);

							if (regHeadset != null) {
								int keyNumber = 0;

								// Skips the ID's leading non-digits, so "BTN_L12" writes 12 and
								// "BTN_OT4" writes 4. An ID without digits indexes past its end,
								// and the outer catch turns that into a false result.
								while (!char.IsDigit(b.ID, keyNumber)) {
									keyNumber++;
								}

								keyNumber = int.Parse(b.ID.Substring(keyNumber));

								regHeadset.SetValue(HEADSET_TAG, keyNumber);
								regHeadset.Close();
							}
						}
					}

					regButtonTsp.Close();
					regButtonUi.Close();
					success = true;
				}
			} catch {
			}
			
			return success;
		}

		/// <summary>
		/// New call on this device
		/// </summary>
		public virtual ICall newCall()
		{
			// With internalHold set the call is created off-hook, otherwise on-hook.
			bool bOffhook = (this.internalHold != null);
			return this.newCall(bOffhook);
		}

		/// <summary>
		/// New call on this device
		/// </summary>
		public virtual ICall newCall(bool offhook) {
			// Creation runs under the device lock. Off-hook calls get up to 20 × 100 ms, about 2
			// s, to reach ACTIVE, but the call is returned whatever state it ends in. Null comes
			// back when m_Line is null, creation returns null, or it throws (logged).
			ICall aCall = null;
			lock (this) {
				try {
					if (m_Line != null) {
						aCall = m_Line.createCall(offhook);

						if (offhook && aCall != null) {
							// wait for call state active as required
							for (int i = 20; i > 0; --i) {
								if (aCall.State == CallStates.ACTIVE) {
									break;
								}
								Thread.Sleep(100);
							}
						}
					}
				} catch (Exception ex) {
					log("NewCall Error: " + ex.Message);
				}
			}

			return aCall;
		}

		/// <summary>
		/// Release assigned resources
		/// </summary>
		public virtual void shutdown()
		{
			// shuttingDown stays true for the whole teardown and is reset even when an error was
			// logged.
			shuttingDown = true;
			try {
				if (m_allocRows != DisplayRows.NONE) {
					ReleaseDisplay();
				}

				ICall aCall = null;

				// Iterates over a copy because removeCall takes entries out of m_Calls while the
				// loop runs.
				ArrayList callArray = new ArrayList(m_Calls);

				for (int j = 0; j < callArray.Count; j++) {
					aCall = (ICall)callArray[j];

					if (aCall != null) {
						drop(aCall);
						removeCall(aCall);
					}
				}

				// Clears anything the per-call removal left behind before the line and phone
				// handles are closed.
				m_Calls.Clear();
				if (m_Line != null) {
					tapiLine.lineClose(m_Line);
					m_Line = null;
				}

				if (m_Phone != null) {
					tapiPhone.phoneClose(m_Phone);
					m_Phone = null;
				}
			} catch (Exception e) {
				log("Shutdown Error: " + e.Message);
			}
			GC.Collect();

			shuttingDown = false;
		}

		private ICall findCallByHandle(int handle)
		{
			CCall aCall;
			for (int j = 0; j < m_Calls.Count; j++ ) {
				aCall = (CCall)m_Calls[j];
				if (aCall.CallHandle == handle)
					return aCall;
			}
			return null;
		}

		public string callStateToText(int state)
		{
			// Values with no matching CallStates member come back as their number in text.
			CallStates newState = (CallStates) state;
			return newState.ToString();
		}

		public string callStateToText(CallStates state)
		{
			return state.ToString();
		}

		/// <summary>
		/// Internal - add call to this device
		/// </summary>
		protected internal virtual int addCall(ICall call)
		{
			// Returns the new call's position. No duplicate check is made, so adding a call twice
			// stores it twice.
			m_Calls.Add(call);
			return m_Calls.Count-1;
		}

		private void QueuedRemoveCall(object state) {
			ICall call = state as ICall;
            try {
                if (call != null) {
                    // Runs on the thread pool after removeCall detached the last conference child,
                    // and gives pending events 600 ms first. The call is only hidden, set IDLE and
                    // announced as removed; it is not taken out of m_Calls here.
                    Thread.Sleep(600);

                    if (call.ChildCount == 0 && m_Calls.Contains(call) && (call.State == CallStates.CONFERENCED) ) {
                        log("QueuedRemoveCall: Force delete of conference call " + call);
                        ((CCall)call).setConferenceCall(false);
                        call.State = CallStates.IDLE;
                        call.Descriptor.IsHidden = true;
                        QueueEvent(new DevEventArgs(this, DevEventType.CallRemoved, call.Descriptor.Handle));
                    } else {
                        log("QueuedRemoveCall: Don't drop/remove call " + call);
                    }
                }
            } catch (Exception ex) {
                log("QueuedRemoveCall Error: " + ex.Message);
            }
		}

		/// <summary>
		/// Internal - remove call from this device
		/// </summary>
		protected internal virtual int removeCall(ICall call)
		{
			// Set when this call was the conference's last child; the conference itself is handled
			// at the end.
			bool removeConf = false;
			// Processing continues even when the call is not in the list, and the index found
			// before removal is returned (-1 if absent).
			int index = findCall(call);
            try {
                if (index >= 0) {
                    lock (m_Calls) {
                        m_Calls.Remove(call);
                    }
                }

                if (tapiLine != null) {
                    tapiLine.removeCall(call);
                }

                log("Remove call " + call);
                int ret = call.deallocate();
                // A negative result is cast to LineErrReturn only for logging; cleanup still
                // proceeds.
                if (ret < 0) {
                    LineErrReturn lret = (LineErrReturn)ret;
                    log(string.Format("CaltetixDevice.RemoveCall: Error deallocating call {0} -- {1}", call, lret), true);
                }

                if (call.Equals(m_ConsultCall)) {
                    m_ConsultCall = null;
                }

                // Removing the conference itself detaches all of its children.
                if (call.Equals(m_ConfCall)) {
                    m_ConfCall = null;
                    call.removeAllChildren();
                }

                // A child leaving the conference is unlinked, and if that leaves zero children the
                // conference is queued for delayed removal.
                if (call.ChildCall && m_ConfCall != null && ((CCall)m_ConfCall).hasChild(call)) {
                    log("RemoveCall: Remove child from conference " + call.ToString());
                    if (((CCall)m_ConfCall).removeChild(call) && m_ConfCall.ChildCount == 0) {
                        removeConf = true;
                    }
                }

                if (call.Equals(m_ActiveCall)) {
                    m_ActiveCall = null;
                }

                if (call.Equals(pendingCall)) {
                    pendingCall = null;
                }

                if (call.Equals(pageCall)) {
                    log("CaltetixDevice.removeCall:  clear page call");
                    pageCall = null;
                }

                // When the local park call goes away, the originating device is told its call is
                // UNPARKED unless it is already PARKED, and then the linkage is cleared.
                if (call.Equals(m_localParkCall)) {
                    m_localParkCall = null;
                    if (m_parkOriginator != null && m_parkOrigCall != null) {
                        // remove linkage and notify originating device
                        log(string.Format("CaltetixDevice.removeCall:  Remove park linkage call {0} for {1}", m_parkOrigCall, m_parkOriginator.Descriptor.Number), true);

                        if (m_parkOrigCall.State != CallStates.PARKED) {
                            m_parkOrigCall.State = CallStates.UNPARKED;
                            m_parkOriginator.callStateChange(m_parkOrigCall, CallStates.UNPARKED, 0, 0);
                        }

                        m_parkOrigCall = null;
                        m_parkOriginator = null;
                        m_localParkCall = null;
                    }
                }

                // m_ActiveCall was already cleared above if it was this call, so in that case
                // m_CurrentCall becomes null.
                if (call.Equals(saveCurrent)) {
                    m_CurrentCall = m_ActiveCall; // restore active as appropriate
                }

                // Ending the transfer call turns the consult call back into a normal call and
                // re-announces it with CallAdded if it is still listed.
                if (call.Equals(m_XfrCall)) {
                    m_XfrCall = null;
                    if (m_ConsultCall != null) {
                        ((CCall)m_ConsultCall).setConsultCall(false);
                        int i = findCall(m_ConsultCall);
                        if (i >= 0) {
                            QueueEvent(new DevEventArgs(this, DevEventType.CallAdded, m_ConsultCall.Descriptor));
                        }

                        m_ConsultCall = null;
                    }
                }
                // Runs after every slot above has been cleared, so the feature mask reflects the
                // state after removal.
                UpdateFeatureMask(true);

                // CallRemoved is queued either way; an unknown call is only logged in addition.
                if (index >= 0) {
                    QueueEvent(new DevEventArgs(this, DevEventType.CallRemoved, call.Descriptor.Handle));
                } else {
                    log("removeCall:  No record of call " + call.Descriptor.ToString());
                    QueueEvent(new DevEventArgs(this, DevEventType.CallRemoved, call.Descriptor.Handle));
                }
                if (m_vmPlaying) {
                    VmPlayComplete();
                }

                // remove stale display -- call log does it here
                // this should be after event is queued to interrupt log window
                CallDescriptor desc = call.Descriptor;
                bool aBtnOnly = false;

                // Only Phone devices with a call logger log here, and only valid calls that are
                // neither consult nor conference. aBtnOnly is set when the address is between 1
                // and 249 and its lamp is a Trunk key.
                if (m_desc.DeviceType == DeviceTypes.Phone && CtiManager.CallLogger != null && desc.IsValid && !desc.IsConsultCall && !desc.IsConferenceCall) {
                    if (desc.Address > 0 && desc.Address < 250) {
                        KeyLamp k = FindLamp(desc.Address);
                        if (k != null && k.KeyType == DeviceTypes.Trunk) {
                            aBtnOnly = true;
                        }
                    }
                    CtiManager.LogCall(m_desc.Number, desc, aBtnOnly);
                }

                // m_ConfCall is cleared before queuing so later removals no longer see the
                // conference, and the 600 ms delay runs off this thread.
                if (removeConf && m_ConfCall != null) {
                    ICall confCall = m_ConfCall;
                    m_ConfCall = null;
                    ThreadPool.QueueUserWorkItem(new WaitCallback(QueuedRemoveCall), confCall);
                }
            } catch (Exception ex) {
                log("CaltetixDevice.removeCall Error: " + ex.Message);
            }
			
			return index;
		}

		/// <summary>
		/// Internal - locate call on this device
		/// </summary>
		protected internal virtual int findCall(ICall call)
		{
			// Matches by Equals under the m_Calls lock and returns the first index, or -1.
			int index = -1;
			lock (m_Calls) {
				for (int i = 0; i < m_Calls.Count; i++) {
					if (call.Equals(m_Calls[i])) {
						index = i;
						break;
					}
				}
			}
			return index;
		}

		protected internal virtual ICall findOfferingCall()
		{
			// Returns the first visible call that is OFFERING or has just gone IDLE from OFFERING;
			// list order decides between several.
			ICall aCall = null;
			ICall found = null;

			lock (m_Calls) {
				for (int i = 0; i < m_Calls.Count; i++) {
					aCall = (ICall)m_Calls[i];

					if (aCall.State == CallStates.OFFERING && !aCall.isHidden()) {
						found = aCall;
						break;
					}

					if (aCall.State == CallStates.IDLE && !aCall.isHidden() && aCall.PreviousState == CallStates.OFFERING) {
						found = aCall;
						break;
					}
				}
			}
			return found;
		}

		/// <summary>
		/// A trunk of 0 or less always gives null. Otherwise it returns the first call on that
		/// trunk whose handle differs from ignoreHandle.
		/// </summary>
		protected internal virtual ICall findDuplicateCall(int trunk, int ignoreHandle)
		{
			ICall aCall;
			ICall found = null;

			lock (m_Calls) {
				if (trunk > 0) {
					for (int i = 0; i < m_Calls.Count; i++) {
						aCall = (ICall)m_Calls[i];
						if (aCall.Trunk == trunk && aCall.CallHandle != ignoreHandle) {
							found = aCall;
							break;
						}
					}
				}
			}
			return found;
		}

		protected internal virtual ICall FindParkedCall(string orbit)
		{
			// Returns the first HOLD_PARKED call whose ParkLocation equals orbit, or null.
			ICall aCall = null;
			ICall found = null;

			lock (m_Calls) {
				for (int i = 0; i < m_Calls.Count; i++) {
					aCall = (ICall)m_Calls[i];

					if (aCall.State == CallStates.HOLD_PARKED && aCall.ParkLocation.Equals(orbit)) {
						found = aCall;
						break;
					}
				}
			}
			return found;
		}

		protected internal virtual bool offeringOnLine()
		{
			// Address 0 or answerAddress counts as this line's offering call.
			ICall aCall;
			bool found = false;

			lock (m_Calls) {
				for (int i = 0; i < m_Calls.Count; i++) {
					aCall = (ICall)m_Calls[i];

					if (aCall.State == CallStates.OFFERING) {
						if (aCall.getAddress() == 0 || aCall.getAddress() == answerAddress) {
							found = true;
							break;
						}
					}
				}
			}
			return found;
		}

		private void ReInitialize(object state)
		{
			// Every 30 s the address status is checked while maxCount counts down from 5 to 0,
			// which allows six checks. After that, or when m_Line is null, each pass runs shutdown
			// and Open, repeating until Open returns 0. riw is cleared once recovered.
			int result = -1;
			int maxCount = 5;

			while (result != 0) {
				try {
					Thread.Sleep(30000); // wait 30 seconds to clear
				} catch (Exception e) {
					log("Re-Initialize TAPI Exception: " + e.Message);
				}

				if (maxCount >= 0 && m_Line != null) {
					ILineAddressStatus addressStatus = m_Line.getAddressStatus(0);
					if (addressStatus != null) {
						result = 0;
						log("Recovered from refresh OK");
					} else {
						log("Not recovered from refresh");
					}

					maxCount--;
				} else {
					// Close and re-open
					shutdown();
					result = Open();
					log("Tapi re-init return: " + result);
				}
			}

			riw = null;
		}

		/// <summary>
		/// Called by listener for phone display change (last 40 chars)
		/// </summary>
		public void CheckDisplay() {
			// When CtiManager.monitorPhones is set, the display is not read here, and whatever
			// lastDisplay already holds is used.
			if (m_Phone != null && !CtiManager.monitorPhones) {
				lastDisplay = m_Phone.getDisplay(); // should use TAPI timer when available
			}

			// A display shorter than NUM_BLF characters is ignored entirely.
			if (lastDisplay == null || lastDisplay.Length < NUM_BLF)
				return;

			// check for forwarding here
			if (m_CurrentCall == null && !m_IPK2)
			{
				int idx = -1;
				// idx > 0 below means "OFF-PREMISE" found at position 0 does not count.
				idx = lastDisplay.IndexOf("OFF-PREMISE");
				// Only an Idle device with no current call, and not m_IPK2, is switched to
				// ForwardOn. The event is queued only when that switch happened.
				if (m_desc.CurrentState == DeviceStates.Idle)
				{
					if (idx > 0)
					{
						m_fwdState = ForwardStates.Both;
						m_desc.CurrentState = DeviceStates.ForwardOn;
						log("CheckDisplay:  Set Forward On for Off-Premise" , true);
						m_offPremActive = true;
					}
					else
					{
						m_offPremActive = false;
					}
					// Deliver the state change event if the state changed in the above processing
					if (m_desc.CurrentState != DeviceStates.Idle)
					{
                        // This event happens too quickly, the CTI proxy can't handle it!!
                        QueueEvent(new DevEventArgs(this, DevEventType.DeviceStateChange, new DeviceChangeArgs(m_desc.ID, m_desc.CurrentState, string.Empty, m_desc.CurrentCall)));
                    }
				}
			}
			
			if (lastDisplay.IndexOf("NIGHT SERVICE SWITCHING") >= 0) {
				CheckNightMode();
			}
		}

		internal void CheckNightMode() {
			// The mode text starts after the first 24 characters. Any unrecognized or empty text
			// means Day, and a display of 24 characters or fewer leaves the mode unchanged.
			if (lastDisplay.Length > 24) {
				string mode = lastDisplay.Substring(24).Trim();
				if (mode.StartsWith("<Night>")) {
					CtiManager.curNightMode = NightServiceModes.Night;
				} else if (mode.StartsWith("<Mid-night>")) {
					CtiManager.curNightMode = NightServiceModes.MidNight;
				} else if (mode.StartsWith("<Rest>")) {
					CtiManager.curNightMode = NightServiceModes.Rest;
				} else if (mode.StartsWith("<Day2>")) {
					CtiManager.curNightMode = NightServiceModes.Day2;
				} else if (mode.StartsWith("<Night2>")) {
					CtiManager.curNightMode = NightServiceModes.Night2;
				} else if (mode.StartsWith("<Midnight2>")) {
					CtiManager.curNightMode = NightServiceModes.MidNight2;
				} else if (mode.StartsWith("<Rest2>")) {
					CtiManager.curNightMode = NightServiceModes.Rest2;
				} else {
					// Day
					CtiManager.curNightMode = NightServiceModes.Day;
				}
			}
		}

		internal void CheckParkedTrunks() {
			// Check for a call held when associated trunk is parked on a different phone (linkage on this device will be broken)
			ICall activeCall = null;

			try {
				CallStates state;

				// Only the first HOLD_PARKED trunk call found, scanning from the end, is checked,
				// and every outcome breaks out of the loop. That also ends the held-call checks
				// for entries earlier in the list.
				for (int j = m_Calls.Count - 1; j >= 0; --j) {
					activeCall = (ICall)m_Calls[j];

					if (activeCall.State == CallStates.HOLD_PARKED && activeCall.Trunk > 0) {
						CALTETIXDevice dev = CtiManager.FindDeviceForTrunk(activeCall.Trunk);
						if (dev != null) {
							// If the trunk's device still holds this call as PARKED, the linkage
							// is valid and nothing changes.
							if (dev.IsParked(activeCall)) {
								// normal -- originated at another device
								break;
							} else {
								// remove linkage
								log("CheckParkedTrunks:  Remove park linkage for " + activeCall.ToString());
								activeCall.State = CallStates.UNPARKED;
								callStateChange(activeCall, activeCall.State, 0, (int)CallReasons.Unparked);
								dev.RemoveParkLinkage();
								break;
							}
						} else {
							// device not found
							log("CheckParkedTrunks:  No device - Remove park linkage for " + activeCall.ToString());
							activeCall.State = CallStates.UNPARKED;
							callStateChange(activeCall, activeCall.State, 0, (int)CallReasons.Unparked);
							break;
						}
					} else {
						// A call held unchanged for more than 10 s has its state refreshed; any
						// state other than HOLD is fed through callStateChange.
						if (activeCall.State == CallStates.HOLD) {
							TimeSpan t = DateTime.Now.Subtract(activeCall.LastChangeTime);
							if (t.TotalSeconds > 10) {
								// check state if we've missed the unhold event -- only for CALTETIX-RP links
								state = ((CCall)activeCall).RefreshState();

								if (state != CallStates.HOLD) {
									log("CaltetixDevice.CheckParkedTrunks:  Missed call state for held call " + activeCall.ToString());
									// handle like normal callState event
									callStateChange(activeCall, state, 0, (int)CallReasons.Unparked);
								}
							}
						}
					}
				}
			} catch (Exception e) {
				log("CaltetixDevice.CheckParkedTrunks Error: " + e.Message, true);
			}
		}

		internal bool IsParked(ICall call) {
			bool isParked = false;
			try {
				// True only for the exact call recorded as the park origin, and only while the
				// local park call is PARKED.
				if (call == m_parkOrigCall) {
					if (m_localParkCall != null) {
						isParked = m_localParkCall.State == CallStates.PARKED;
					}
				}
			} catch (Exception e) {
				log("CaltetixDevice.IsParked Error: " + e.Message, true);
			}

			return isParked;
		}

		internal void CheckParkedTrunks(ICall call) {
			ICall activeCall = null;
			bool removeDup = false;

			for (int j = 0; j < m_Calls.Count; j++) {
				activeCall  = (ICall)m_Calls[j];

				// Finds the first HOLD_PARKED call on the same trunk as the incoming call, which
				// is treated as a duplicate of it.
				if (activeCall.State == CallStates.HOLD_PARKED && activeCall.Trunk > 0 && call.Trunk == activeCall.Trunk) {
					CALTETIXDevice parkedDevice = CtiManager.FindDeviceForTrunk(call.Trunk);
					if (parkedDevice != null) {
						// found a device with the same trunk held (unknown reason) -- remove the previous link (UAW)
						// between this device and parked call and merge call to this device
						log("CheckParkedTrunks:  Remove park linkage for " + call.ToString());
						parkedDevice.RemoveParkLinkage();
					}

					// copy parked call times and descriptor into real call
					call.Descriptor.Handle = activeCall.Descriptor.Handle;
					call.Descriptor.CreateTime = activeCall.Descriptor.CreateTime;
					call.Descriptor.ConnectTime = activeCall.Descriptor.ConnectTime;
					call.Descriptor.HasBeenConnected = activeCall.Descriptor.HasBeenConnected;
					call.Descriptor.Outbound = activeCall.Descriptor.Outbound;
					call.Descriptor.LastStateChangeTime = DateTime.Now;  // time of unhold state change from CALTETIX

					log("Original Call Handle = " + Convert.ToString(activeCall.CallHandle, 16) + " Handle = " + Convert.ToString(((CCall)activeCall).GetHCall(), 16));
					log("New Call Handle = " + Convert.ToString(call.CallHandle, 16) + " Handle = " + Convert.ToString(((CCall)call).GetHCall(), 16));

					removeDup = true;
					break;
				}
			}

			if (removeDup && activeCall != null) {
				log("CheckParkedTrunks:  Remove parked call " + activeCall);
				// force an idle state
				activeCall.State = CallStates.IDLE;
				// IsValid false keeps removeCall from logging the duplicate. CallAdded is queued
				// with the invalidated descriptor, and removeCall then queues CallRemoved for it.
				activeCall.Descriptor.IsValid = false;
				activeCall.Descriptor.HasBeenConnected = false;

				QueueEvent(new DevEventArgs(this, DevEventType.CallAdded, activeCall.Descriptor));
				removeCall(activeCall);
			}
		}
    }
}
