/*
 * Handles the phone side of a device: park bookkeeping, pushing a text message with up to four
 * soft-key prompts to the phone display, tracking lamps, and the phone event callbacks.
 * SendPhoneMessage reserves display rows, writes the message to row 2 and the padded prompts to
 * row 3, and stores the request in m_displayReq along with m_skHandler and m_skMonitor.
 * phoneButton later matches a soft key to a prompt and sends the answer, then ReleaseSoftKeys and
 * ReleaseDisplay clear that shared state and restore the message-waiting lamp mode that phoneState
 * recorded. phoneReply zeroes keyPending after every reply, and ReserveDisplay stores request ids
 * there before calling waitForKeyPress. phoneState runs under TapiLock and also reads trunk
 * numbers from display text.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Threading;
using TorvoTix.UdpEvent;
using ElriNia;
using MimeVio;

namespace TorvoTix.CtiServer
{
	public partial class CALTETIXDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, ILineListener, IPhoneListener, IVoiceMail
	{
		#region Park Handling

		/// <summary>
		/// True only for the call recorded as m_parkOrigCall, and only while the local park call is
		/// Connected; any exception is logged and gives false.
		/// </summary>
		internal bool IsParked(ICall call)
		{
			bool parked = false;
			try
			{
				if (call == m_parkOrigCall && m_localParkCall != null)
				{
					parked = m_localParkCall.State == CallStates.Connected;
				}
			}
			catch (Exception ex)
			{
				log("CaltetixDevice.IsParked Error: " + ex.Message, true);
			}
			return parked;
		}

		/// <summary>
		/// Finds the first call in ParkHold on the same nonzero trunk as the given call. The given
		/// call inherits that call's handle and timing fields, any park linkage on the device
		/// owning the trunk is removed, and the parked call is invalidated, announced and dropped.
		/// </summary>
		internal void CheckParkedTrunks(ICall call)
		{
			ICall parkedCall = null;
			bool found = false;
			for (int i = 0; i < m_Calls.Count; i++)
			{
				parkedCall = (ICall)m_Calls[i];
				if (parkedCall.State == CallStates.ParkHold && parkedCall.Trunk > 0 && call.Trunk == parkedCall.Trunk)
				{
					CALTETIXDevice parkDevice = CtiManager.FindDeviceForTrunk(call.Trunk);
					if (parkDevice != null)
					{
						log("CheckParkedTrunks:  Remove park linkage for " + call.ToString());
						parkDevice.RemoveParkLinkage();
					}
					call.Descriptor.Handle = parkedCall.Descriptor.Handle;
					call.Descriptor.CreateTime = parkedCall.Descriptor.CreateTime;
					call.Descriptor.ConnectTime = parkedCall.Descriptor.ConnectTime;
					call.Descriptor.HasBeenConnected = parkedCall.Descriptor.HasBeenConnected;
					call.Descriptor.Outbound = parkedCall.Descriptor.Outbound;
					call.Descriptor.LastStateChangeTime = DateTime.Now;
					log("Original Call Handle = " + Convert.ToString(parkedCall.Descriptor.Handle, 16) + " HCall = " + Convert.ToString(((CCall)parkedCall).GetHCall(), 16));
					log("New Call Handle = " + Convert.ToString(call.Descriptor.Handle, 16) + " HCall = " + Convert.ToString(((CCall)call).GetHCall(), 16));
					found = true;
					break;
				}
			}
			// parkedCall holds the last examined call even when nothing matched, so found is what
			// shows a real match.
			if (found && parkedCall != null)
			{
				log("CheckParkedTrunks:  Remove parked call " + parkedCall);
				// The state event is queued with the descriptor already invalid, before removeCall
				// drops the call.
				parkedCall.State = CallStates.Unknown;
				parkedCall.Descriptor.IsValid = false;
				parkedCall.Descriptor.HasBeenConnected = false;
				QueueEvent(new DevEventArgs(this, DevEventType.CallState, parkedCall.Descriptor));
				removeCall(parkedCall);
			}
		}

		#endregion // Park Handling

		#region Phone Messages

		/// <summary>
		/// Returns a negative value when reserving the display or writing a row fails, and in that
		/// case the display is released again.
		/// </summary>
		public int SendPhoneMessage(PhoneMsg request, IPhoneMsgClient handler, UdpEventSource monitor)
		{
			int result = 0;
			string text = request.Message.Trim();
			StringBuilder prompts = new StringBuilder();
			try
			{
				// Rows 2 and 3 are reserved only when nothing is reserved yet; otherwise result
				// stays 0 and the existing reservation is reused.
				if (m_allocRows == DisplayRows.None)
				{
					log("Reserve display for " + request.Extension, true);
					result = ReserveDisplay(DisplayRows.Row2 | DisplayRows.Row3);
				}
				// A previous unanswered message gets an "Overwritten" response, and its handler
				// and monitor are cleared so they are not told again.
				if (m_displayReq != null)
				{
					log("Overwrite Phone Display Message", true);
					PhoneMsgResponse response = new PhoneMsgResponse(m_desc.Number, m_displayReq.Message, "Overwritten");
					if (m_skHandler != null)
					{
						m_skHandler.PhoneResponse(response);
						m_skHandler = null;
					}
					if (m_skMonitor != null)
					{
						m_skMonitor.QueueEvent(response);
						m_skMonitor = null;
					}
				}
				if (result >= 0)
				{
					if (text.Length > m_displayWidth)
					{
						text = text.Substring(0, m_displayWidth);
					}
					// Each prompt gets a quarter of the row, so a width of 40 gives 10 characters
					// per prompt.
					int promptWidth = m_displayWidth / 4;
					for (int i = 0; i < request.Prompts.Count; i++)
					{
						// Every prompt except the last is cut to promptWidth; the last one is not
						// cut.
						if (request.Prompts[i].Length > promptWidth && i < request.Prompts.Count - 1)
						{
							prompts.Append(request.Prompts[i].Substring(0, promptWidth));
						}
						else
						{
							// Short prompts are padded to fill their slot. For "OK" as the first
							// prompt with width 10: one space because length is below 4, one more
							// because i is 0, then "OK", then five spaces up to 9, then one
							// trailing space, giving exactly 10.
							int length = request.Prompts[i].Length;
							if (length < 5)
							{
								if (length < 4)
								{
									prompts.Append(' ');
									length++;
								}
								if (i == 0)
								{
									prompts.Append(' ');
									length++;
								}
							}
							prompts.Append(request.Prompts[i]);
							for (; length < promptWidth - 1; length++)
							{
								prompts.Append(' ');
							}
							// The trailing space brings a slot to full width; the fourth prompt
							// gets none and so ends one short.
							if (i < 3 && request.Prompts[i].Length < promptWidth)
							{
								prompts.Append(' ');
							}
						}
						// Prompts past the fourth are ignored.
						if (i == 3)
						{
							break;
						}
					}
					result = SetDisplay(2, 0, text);
					if (result >= 0)
					{
						if (handler != null)
						{
							result = ReserveSoftKeys(handler);
						}
						if (monitor != null)
						{
							m_skMonitor = monitor;
						}
						text = prompts.ToString();
						result = SetDisplay(3, 0, text);
						// The ring request id is kept so that phoneReply does not treat a failed
						// ring as a message error.
						if (CtiManager.RingOnPhoneMsg)
						{
							m_ringRequest = GenerateRing(RingTypes.Alarm, 2000);
						}
						// A lamp failure is only logged and does not change the returned result.
						int lampResult = m_Phone.setLamp(BIG_LED, unchecked((uint)(LampModes.Flutter | LampModes.OVERRIDE)));
						if (lampResult < 0)
						{
							log(string.Format("SendPhoneMessage Set MW Lamp Error: {0}", Convert.ToString(lampResult, 16)), true);
						}
					}
					if (result < 0)
					{
						ReleaseDisplay();
					}
					else
					{
						// The request is stored only on success, so phoneButton can match soft
						// keys against its prompts.
						m_displayReq = request;
						m_writeTime = DateTime.Now;
					}
				}
			}
			catch (Exception ex)
			{
				log("SendPhoneMessage Error: " + ex.Message, true);
				log(ex.StackTrace, true);
			}
			return result;
		}

		/// <summary>
		/// Starts display control, waits via waitForKeyPress, ORs the rows into m_allocRows and
		/// asks for status messages. Returns the status-message result, or -1 when there is no
		/// phone, display control could not start, or an exception occurs.
		/// </summary>
		public virtual int ReserveDisplay(DisplayRows rows)
		{
			int result = -1;
			try
			{
				if (m_Phone != null)
				{
					log(string.Format("ReserveDisplay {0}", rows), true);
					keyPending = m_Phone.DisplayControlStart(rows);
					if (keyPending >= 0)
					{
						waitForKeyPress();
						if (m_allocRows == DisplayRows.None)
						{
							m_allocRows = rows;
						}
						else
						{
							m_allocRows |= rows;
						}
						result = m_Phone.setStatusMessages(PHONE_STATES_OTHER, 38, 2);
						if (result < 0)
						{
							log(string.Format("ReserveDisplay:  Set Phone Status Messages failed: 0x{0}", Convert.ToString(result, 16)));
						}
						else
						{
							keyPending = result;
							waitForKeyPress();
						}
					}
				}
			}
			catch (Exception ex)
			{
				log("ReserveDisplay Error: " + ex.Message, true);
			}
			return result;
		}

		public virtual int SetDisplay(int row, int col, string text)
		{
			int result = -1;
			try
			{
				if (m_Phone != null)
				{
					// Every text sent to the phone gets a leading character with code 1; the log
					// shows the text without it.
					string displayText = Convert.ToChar(1) + text;
					log(string.Format("Set Display Row {0} to {1}", row, text), true);
					result = m_Phone.setDisplay(row, col, displayText);
				}
			}
			catch (Exception ex)
			{
				log("SetDisplay Error: " + ex.Message, true);
			}
			return result;
		}

		/// <summary>
		/// Does nothing and returns -1 unless rows are reserved. Otherwise it restores the lamp
		/// mode phoneState recorded, which is m_ringMW while ringing and m_saveMW otherwise. It
		/// then ends display control, clears the message state and resets status messages. The
		/// returned value is DisplayControlEnd's result.
		/// </summary>
		public virtual int ReleaseDisplay()
		{
			int result = -1;
			try
			{
				if (m_allocRows != DisplayRows.None)
				{
					LampModes mwMode = m_saveMW;
					if (m_desc.CurrentState == DeviceStates.Ringing)
					{
						mwMode = m_ringMW;
					}
					log("Restore MW Lamp to " + mwMode.ToString(), true);
					uint lampMode = (uint)mwMode;
					result = m_Phone.setLamp(BIG_LED, lampMode);
					if (result < 0)
					{
						log("Restore MW Lamp failed 0x" + Convert.ToString(result, 16), true);
					}
					result = m_Phone.DisplayControlEnd();
					m_allocRows = DisplayRows.None;
					m_displayReq = null;
					m_skHandler = null;
					m_skMonitor = null;
					// With phone monitoring on, the normal status subscription m_phoneStates is
					// restored; otherwise status messages are turned off.
					if (CtiManager.monitorPhones)
					{
						m_Phone.setStatusMessages(m_phoneStates, 6, 2);
					}
					else
					{
						m_Phone.setStatusMessages(0, 0, 0);
					}
					log("Release Display Control", true);
				}
			}
			catch (Exception ex)
			{
				log("ReleaseDisplay Error: " + ex.Message, true);
			}
			return result;
		}

		/// <summary>
		/// Always returns 1; it only records the handler when a phone exists.
		/// </summary>
		public virtual int ReserveSoftKeys(IPhoneMsgClient handler)
		{
			int result = 1;
			try
			{
				if (m_Phone != null && result >= 0)
				{
					m_skHandler = handler;
				}
			}
			catch (Exception ex)
			{
				log("ReserveSoftKeys Error: " + ex.Message, true);
			}
			return result;
		}

		/// <summary>
		/// The message state is cleared even when there is no phone, in which case -1 is returned.
		/// </summary>
		public virtual int ReleaseSoftKeys()
		{
			int result = -1;
			try
			{
				m_skHandler = null;
				m_skMonitor = null;
				m_displayReq = null;
				if (m_Phone != null)
				{
					result = m_Phone.LampControlEnd();
				}
			}
			catch (Exception ex)
			{
				log("ReleaseSoftKeys Error: " + ex.Message, true);
			}
			return result;
		}

		/// <summary>
		/// Returns the phone's result, whose value SendPhoneMessage keeps as the ring request id,
		/// or -1 without a phone.
		/// </summary>
		public virtual int GenerateRing(RingTypes ring, int duration)
		{
			int result = -1;
			try
			{
				if (m_Phone != null)
				{
					log("Generate Ring", true);
					result = m_Phone.GenerateRing(ring, duration);
				}
			}
			catch (Exception ex)
			{
				log("GenerateRing Error: " + ex.Message, true);
			}
			return result;
		}

		#endregion // Phone Messages

		#region Lamps

		/// <summary>
		/// Always returns -1.
		/// </summary>
		public virtual int refreshLineLamps()
		{
			int result = -1;
			return result;
		}

		/// <summary>
		/// Only the low three bits are used, so 0x0B maps like 3 to Flutter; values 5 and 6 give
		/// Dummy.
		/// </summary>
		internal virtual LampModes convertCaltetixToTapi(int state)
		{
			switch (state & 7)
			{
				case 0:
					return LampModes.Off;
				case 1:
					return LampModes.Flash;
				case 2:
					return LampModes.Wink;
				case 3:
					return LampModes.Flutter;
				case 7:
					return LampModes.Steady;
				case 4:
					return LampModes.BrokenFlutter;
				default:
					return LampModes.Dummy;
			}
		}

		/// <summary>
		/// Returns 0 when there is no phone, phone monitoring is off, or the read throws.
		/// </summary>
		public virtual uint getLamp(int lamp)
		{
			uint mode = 0u;
			try
			{
				if (m_Phone != null && CtiManager.monitorPhones)
				{
					mode = m_Phone.getLamp(lamp);
				}
			}
			catch (Exception ex)
			{
				log("GetLamp Error: " + ex.Message);
			}
			return mode;
		}

		#endregion // Lamps

		#region Waiting

		/// <summary>
		/// Waits up to 10 seconds.
		/// </summary>
		protected internal virtual bool waitForReply()
		{
			return waitForReply(10000);
		}

		/// <summary>
		/// Polls replyPending every 20 ms, up to milliseconds/20 times, holding the lock on this
		/// the whole time. It returns true only if replyPending reached zero. Below 20 ms it does
		/// not sleep and only checks the current value.
		/// </summary>
		internal bool waitForReply(int milliseconds)
		{
			lock (this)
			{
				bool replied = false;
				try
				{
					for (int count = milliseconds / 20; replyPending > 0 && count > 0; count--)
					{
						Thread.Sleep(20);
					}
					replied = replyPending == 0;
				}
				catch (ThreadInterruptedException ex)
				{
					log("Interrupt from wait: " + ex.Message);
				}
				catch (Exception ex)
				{
					log("WaitForReply unexpected exception: " + ex.Message);
				}
				return replied;
			}
		}

		/// <summary>
		/// Polls m_vmEvtPending every 10 ms, up to milliseconds/10 times, without taking a lock;
		/// true only if it reached zero.
		/// </summary>
		internal bool waitForVM(int milliseconds)
		{
			bool done = false;
			try
			{
				for (int count = milliseconds / 10; m_vmEvtPending > 0 && count > 0; count--)
				{
					Thread.Sleep(10);
				}
				done = m_vmEvtPending == 0;
			}
			catch (ThreadInterruptedException ex)
			{
				log("Interrupt from wait: " + ex.Message);
			}
			catch (Exception ex)
			{
				log("WaitForVM unexpected exception: " + ex.Message);
			}
			return done;
		}

		#endregion // Waiting

		#region IPhoneListener

		public virtual void phoneCreate(IPhone phone)
		{
			log("Phone Created", true);
		}

		public virtual void phoneClose(IPhone phone)
		{
			log("Phone Closed", true);
		}

		public virtual void phoneRemove(IPhone phone)
		{
			log("Phone Removed", true);
		}

		/// <summary>
		/// Buttons are handled only while a message handler or monitor is registered. Handler calls
		/// go through the thread pool so client code runs off this callback thread, while the
		/// monitor is queued directly.
		/// </summary>
		public virtual void phoneButton(IPhone phone, int buttonID, int mode, int state)
		{
			try
			{
				PhoneKeyEventArgs keyArgs = null;
				PhoneButtonModes buttonMode = (PhoneButtonModes)mode;
				PhoneButtonStates buttonState = (PhoneButtonStates)state;
				ButtonIds button = (ButtonIds)buttonID;
				if (m_skHandler != null || m_skMonitor != null)
				{
					if (buttonMode == PhoneButtonModes.Display)
					{
						// Display-mode IDs are shifted so that LAST_LINE_KEY becomes SoftKey1 and
						// the next ID becomes SoftKey2.
						button = (ButtonIds)((int)button - LAST_LINE_KEY + (int)ButtonIds.SoftKey1);
					}
					else if (buttonMode == PhoneButtonModes.Feature)
					{
						// In feature mode Clear is treated as Exit and RECALL as BACK before the
						// checks below.
						if (button == ButtonIds.Clear)
						{
							button = ButtonIds.Exit;
						}
						else if (button == ButtonIds.RECALL)
						{
							button = ButtonIds.BACK;
						}
					}
					log("Phone Button " + button.ToString() + " Mode=" + buttonMode.ToString() + " State=" + buttonState.ToString(), true);
					bool release = false;
					PhoneMsgShimArgs shimArgs = null;
					if (button >= ButtonIds.SoftKey1 && button <= ButtonIds.SoftKey4)
					{
						bool answered = false;
						release = true;
						if (m_displayReq != null)
						{
							// A soft key picks the prompt at the same position. SoftKey3 with two
							// prompts gives index 2, which is out of range, so a plain key event
							// is sent instead of a response.
							int promptIndex = (int)button - (int)ButtonIds.SoftKey1;
							if (promptIndex < m_displayReq.Prompts.Count)
							{
								PhoneMsgResponse response = new PhoneMsgResponse(m_desc.Number, m_displayReq.Message, m_displayReq.Prompts[promptIndex]);
								if (m_skHandler != null)
								{
									shimArgs = new PhoneMsgShimArgs(m_skHandler, response);
									ThreadPool.QueueUserWorkItem(new WaitCallback(SendPhoneMsgResponse), shimArgs);
								}
								if (m_skMonitor != null)
								{
									m_skMonitor.QueueEvent(response);
								}
								// Clearing the request means an answered message produces no
								// further prompt responses.
								m_displayReq = null;
								answered = true;
							}
						}
						if (!answered)
						{
							keyArgs = new PhoneKeyEventArgs(m_desc.Number, button);
							if (m_skHandler != null)
							{
								shimArgs = new PhoneMsgShimArgs(m_skHandler, keyArgs);
								ThreadPool.QueueUserWorkItem(new WaitCallback(SendPhoneMsgResponse), shimArgs);
							}
							if (m_skMonitor != null)
							{
								m_skMonitor.QueueEvent(keyArgs);
							}
						}
					}
					else if (button == ButtonIds.Exit)
					{
						release = true;
						keyArgs = new PhoneKeyEventArgs(m_desc.Number, button);
						if (m_skHandler != null)
						{
							shimArgs = new PhoneMsgShimArgs(m_skHandler, keyArgs);
							ThreadPool.QueueUserWorkItem(new WaitCallback(SendPhoneMsgResponse), shimArgs);
						}
						if (m_skMonitor != null)
						{
							m_skMonitor.QueueEvent(keyArgs);
						}
					}
					// Only soft keys and Exit end the message. Other buttons, including BACK, send
					// nothing and keep the display reserved.
					if (release)
					{
						// ReleaseSoftKeys clears the handlers first; ReleaseDisplay then restores
						// the lamp and ends display control if rows are reserved.
						ReleaseSoftKeys();
						ReleaseDisplay();
					}
				}
			}
			catch (Exception ex)
			{
				log("phoneButton Error: " + ex.Message, true);
			}
		}

		public virtual void phoneReply(IPhone phone, int requestID, int status)
		{
			try
			{
				// A nonzero status is a failure.
				if (status != 0)
				{
					log("Phone Reply " + Convert.ToString(requestID, 16) + " " + Convert.ToString(status, 16) + "(" + status.ToString() + ")", true);
					// A reply for the pending lamp request clears lampPending whether it failed or
					// succeeded.
					if (requestID == lampPending)
					{
						lampPending = 0;
					}
					else if (requestID != m_ringRequest && (m_skHandler != null || m_skMonitor != null))
					{
						PhoneMsgError error = new PhoneMsgError(m_desc.Number, status);
						if (m_skHandler != null)
						{
							PhoneMsgShimArgs shimArgs = new PhoneMsgShimArgs(m_skHandler, error);
							ThreadPool.QueueUserWorkItem(new WaitCallback(SendPhoneMsgResponse), shimArgs);
						}
						if (m_skMonitor != null)
						{
							m_skMonitor.QueueEvent(error);
						}
						ReleaseSoftKeys();
						ReleaseDisplay();
					}
				}
				else
				{
					if (requestID == lampPending)
					{
						lampPending = 0;
					}
					if (LogUtil.Verbose)
					{
						log(string.Format("PhoneReply Success for {0}", Convert.ToString(requestID, 16)), false);
					}
				}
				// keyPending is reset after every reply, success or failure.
				keyPending = 0;
			}
			catch (Exception ex)
			{
				log("PhoneReply Error: " + ex.Message, true);
			}
		}

		public virtual void phoneState(IPhone phone, int phoneState, int details)
		{
			bool displayHandled = false;
			lock (TapiLock)
			{
				try
				{
					// The display text is stored and published whole before it is trimmed for
					// trunk parsing.
					if ((phoneState & (int)PhoneStates.Display) != 0)
					{
						string display = phone.getDisplay();
						try
						{
							if (!tapiLine.Online)
							{
								log("Tapi Line is Offline!");
							}
							lastDisplay = display;
							// While the feature mask waits on the display, it is recomputed, and
							// the active call is republished once WAIT_DISPLAY clears.
							if ((m_FeatureMask & TelephonyFeatures.WAIT_DISPLAY) != 0)
							{
								UpdateFeatureMask();
								if ((m_FeatureMask & TelephonyFeatures.WAIT_DISPLAY) == 0 && m_ActiveCall != null)
								{
									QueueEvent(new DevEventArgs(this, DevEventType.CallState, m_ActiveCall.Descriptor));
								}
							}
							CheckDisplay();
							QueueEvent(new DevEventArgs(this, DevEventType.Display, lastDisplay));
							if (display.Length > 24)
							{
								display = display.Substring(0, 24);
							}
							display = display.Trim();
							// Text such as "07: ..." gives trunk 7. saveTrunk is always updated,
							// but the active call's trunk changes only when checkTrunk is set and
							// the value is positive and different. Non-numeric text like "AB:"
							// throws, and that is logged.
							if (display.Length >= 3 && display.Trim()[2] == ':')
							{
								try
								{
									int trunk = int.Parse(display.Substring(0, 2));
									saveTrunk = trunk;
									if (m_ActiveCall != null && checkTrunk)
									{
										log("Checking trunk " + trunk);
										if (m_ActiveCall != null)
										{
											log("Checking for ActiveCall Trunk number " + trunk);
											if (trunk > 0 && trunk != m_ActiveCall.Trunk)
											{
												((CCall)m_ActiveCall).setTrunk(trunk);
											}
										}
									}
								}
								catch (Exception ex)
								{
									log("PhoneState Exception: " + ex.Message);
								}
							}
						}
						catch (Exception ex)
						{
							log("phoneDisplay Error: " + ex.Message);
							log(ex.StackTrace);
						}
						// checkTrunk applies to one display update only.
						checkTrunk = false;
						displayHandled = true;
					}
					if ((phoneState & (int)PhoneStates.Lamp) != 0)
					{
						LampModes lampMode = (LampModes)phone.getLamp(details);
						bool forceLog = false;
						// Lamp ids from FIRST_LINEKEY up to LAST_LINE_KEY are logged as line keys,
						// with FIRST_LINEKEY named LineKey1.
						if (details >= FIRST_LINEKEY && details <= LAST_LINE_KEY)
						{
							ButtonIds lineButton = ButtonIds.LineKey1 + (details - FIRST_LINEKEY);
							log(string.Format("CaltetixDevice.phoneState: {0} mode = {1}", lineButton, lampMode), forceLog);
						}
						else
						{
							log(string.Format("CaltetixDevice.phoneState:  Lamp update {0} mode = {1}", details, lampMode), forceLog);
						}
						if (details == BIG_LED)
						{
							// The lamp mode is recorded only while no display is reserved, because
							// SendPhoneMessage overrides this lamp itself. While ringing, Off, or
							// a non-flutter mode when m_msgWait is set, counts as the saved mode;
							// anything else counts as the ring mode.
							if (m_allocRows == DisplayRows.None)
							{
								if (m_desc.CurrentState == DeviceStates.Ringing)
								{
									if ((lampMode != LampModes.Flutter && m_msgWait) || lampMode == LampModes.Off)
									{
										m_saveMW = lampMode;
									}
									else
									{
										m_ringMW = lampMode;
									}
								}
								else
								{
									m_saveMW = lampMode;
								}
								if (LogUtil.Verbose)
								{
									log("MW Lamp = " + lampMode.ToString() + " with phone state = " + m_desc.CurrentState.ToString());
								}
							}
							// A fluttering lamp outside ringing unhides offering calls whose
							// matching lamp is an extension key and publishes their state.
							if (lampMode == LampModes.Flutter || lampMode == LampModes.BrokenFlutter)
							{
								if (m_desc.CurrentState != DeviceStates.Ringing)
								{
									for (int i = 0; i < m_Calls.Count; i++)
									{
										ICall call = m_Calls[i] as ICall;
										if (call.isHidden() && call.State == CallStates.Offering)
										{
											KeyLamp lamp = FindLamp(call.Address + 28 - 1);
											if (lamp != null && lamp.KeyType == DeviceTypes.Extension)
											{
												call.Descriptor.IsHidden = false;
												log("MW Lamp flutter Unhide call " + call.Descriptor);
												QueueEvent(new DevEventArgs(this, DevEventType.CallState, call.Descriptor));
											}
										}
									}
								}
							}
							UpdateFeatureMask();
						}
						else if (details == loginKey)
						{
							// Only a steady login lamp counts as logged in.
							if (lampMode == LampModes.Steady)
							{
								loggedIn = true;
							}
							else
							{
								loggedIn = false;
							}
						}
						else if (details == emgKey)
						{
							m_localLamps[emgKey].Pattern = m_Phone.getLampPattern(emgKey);
							AcdAgentStates oldState = m_acdState;
							// Steady moves Ready to Emergency and any other mode moves Emergency
							// back to Ready. Other agent states are left alone, and an event is
							// sent only on a change.
							if (lampMode == LampModes.Steady)
							{
								if (m_acdState == AcdAgentStates.Ready)
								{
									m_acdState = AcdAgentStates.Emergency;
								}
							}
							else if (m_acdState == AcdAgentStates.Emergency)
							{
								m_acdState = AcdAgentStates.Ready;
							}
							if (oldState != m_acdState)
							{
								log(string.Format("phoneStateLamp:  Update Agent State from {0} to {1}", oldState, m_acdState));
								QueueEvent(new DevEventArgs(this, DevEventType.AcdState, new AgentStateArgs(m_desc.Number, m_acdState, m_acdGrp)));
							}
						}
					}
					else if (!displayHandled)
					{
						PhoneStates state = (PhoneStates)phoneState;
						log(string.Format("Phone State Event: {0}/0x{1}; Details: {2}", state, Convert.ToString(phoneState, 16), Convert.ToString(details, 16)));
						if (state == PhoneStates.Other)
						{
							log("Refresh button definitions from Phone State Other event");
							FindDndForwardKeys();
						}
					}
				}
				catch (Exception ex)
				{
					log(string.Format("PhoneState Error: {0}", ex.Message));
				}
			}
		}

		/// <summary>
		/// Only logs the three parameters in hex.
		/// </summary>
		public virtual void phoneDevSpecific(IPhone phone, int parm1, int parm2, int parm3)
		{
			log("Phone Dev Specific " + Convert.ToString(parm1, 16) + " " + Convert.ToString(parm2, 16) + " " + Convert.ToString(parm3, 16));
		}

		#endregion // IPhoneListener

		/// <summary>
		/// Forwards to the overload with false.
		/// </summary>
		public virtual void UpdateFeatureMask()
		{
			UpdateFeatureMask(false);
		}
	}
}
