/*
 * Handles callbacks from the phone control library for one device and turns them into queued
 * device events and cached device state. The operation-result handlers share a pattern: they clear
 * replyPending and queue a CallReply event on a nonzero result. The handlers inside this pattern
 * that answer the TSP request do so last, and most take CtiLock while doing it. Lamp and button
 * callbacks keep the m_lamps list and the message-waiting lamp up to date, and they can unhide
 * offering calls or schedule call refreshes. License callbacks set m_acquiredLicense, licOK and
 * licPending. Data conference callbacks pass their data on to m_dcEvent and track owner, active
 * and restart state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ElriNia;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
	public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, IVideoDevice,
	                                    ICollaboration, IAudioDevice, IDataConference, IVoiceMail
	{
        #region CygnusDevice private methods

        /// <summary>
        /// The Object parameter fits a thread-pool or timer callback. The state captured here is
        /// compared after CtiManager.CheckForward, so a state that changed during the forward check
        /// gets reported.
        /// </summary>
        internal void CheckDnd(Object state)
        {
            DeviceDescriptor desc = (DeviceDescriptor)state;
			Log( "CheckDnd for {0} with state {1}", desc.Number, desc.CurrentState );
			DeviceStates prevState = desc.CurrentState;
            if (desc.CurrentState != DeviceStates.Busy && desc.CurrentState != DeviceStates.Busy)
            {
				Log( "CheckForward for {0} with state {1}", desc.Number, desc.CurrentState );
            }
            // Forward status is cached only when the descriptor is this device's own number.
            // Checks for other watched devices only refresh their state.
            UcExtStatus status = CtiManager.CheckForward(desc);
            if (status != null && desc.Number.Equals(m_desc.Number))
            {
                m_extStatus = status;
                m_fwdSettings = CtiManager.xpWrapper.GetForwardStatus(desc.Number);
            }
			// A DevChange event is queued when the state changed, and also whenever the state is
			// Busy, even if it did not change.
			if( prevState != desc.CurrentState || desc.CurrentState == DeviceStates.Busy)
			{
				QueueEvent( new DevEventArgs( this, DevEventType.DevChange, new DeviceChangeArgs( desc, string.Empty )));
			}
       }

		private void CheckForward(Object state)
		{
			DeviceDescriptor desc = (DeviceDescriptor)state;
			if (desc.CurrentState != DeviceStates.Forward || desc.CurrentState != DeviceStates.Dnd)
			{
				CheckDnd(desc);
			}
		}

		/// <summary>
		/// Updates the message-waiting lamp and queues a LampChange for it with
		/// DeviceTypes.MessageWaiting and key number 515. Then, unless the device is in DND, a
		/// Flutter pattern shows any hidden offering calls on line keys.
		/// </summary>
		private void OnPhoneStatusLamp(int lampStatus, int lampColor)
		{
			LampPattern pattern = (LampPattern)lampStatus;
			LampColor color = (LampColor)lampColor;
			Log(string.Format("OnPhoneStatusLamp: Pattern = {0} Color = {1}", pattern, color));
			m_MWLamp.Pattern = pattern;
			m_MWLamp.Color = color;
			QueueEvent( new DevEventArgs( this, DevEventType.LampChange,
			                              new LampChangeArgs(
				                              DeviceTypes.MessageWaiting,
				                              515,
				                              pattern, color) ) );
			// Check for hidden call and show it if lamp indicates call is present
			if (m_desc.CurrentState != DeviceStates.Dnd && pattern == LampPattern.Flutter)
			{
				// Only calls that are both Offering and hidden, and whose address maps to a lamp
				// of type Extension, are unhidden. Each one gets its own CallState event.
				CallDescriptor call;
				bool fShow = false;
				for (int i = 0; i < m_calls.Count; i++)
				{
					call = m_calls[i];
					if (call.State == CallStates.Offering && call.IsHidden)
					{
						KeyLamp lamp = FindLamp(call.Address);
						if (lamp != null && lamp.KeyType == DeviceTypes.Extension)
						{
							// hidden call on line key
							call.IsHidden = false;
							QueueEvent( new DevEventArgs( this, DevEventType.CallState,
							                              new CallStateArgs(call) ) );
							fShow = true;
						}
					}
				} // for each call
				// The feature mask is recalculated once after the loop, and only if at least one
				// call became visible.
				if (fShow)
				{
					UpdateFeatureMask(false);
				}
			} // end if !Dnd
		}

		/// <summary>
		/// Like the other result handlers, it runs under CtiLock. On failure it reports a CallReply
		/// with call handle 0 and the raw result; on success it only logs.
		/// </summary>
		private void OnPickupResult(int reqId,
										int result,
										int keyNumber)
		{
			lock (CtiLock)
			{
				try
				{
					replyPending = 0;
					if (result != 0)
					{
						Log("OnPickupResult Failure: " + Convert.ToString(result, 16));
						QueueEvent( new DevEventArgs( this, DevEventType.CallReply, new CallReplyArgs(0, result) ) );
					}
					else
					{
						Log(string.Format("OnPickupResult answered on key {0}", keyNumber));
					}
				}
				catch (Exception e)
				{
					Log("OnPickupResult Error: " + e.Message);
				}
				// This sits after the catch so the TSP request is answered with the original
				// result even if the handling above threw.
				SendTspReply(reqId, result);
			}
		}

        private void OnRedirectResult(int requestId, int result)
        {
			lock (CtiLock)
			{
				try
				{
					replyPending = 0;
					Log("OnRedirectResult: " + Convert.ToString(result, 16));
					QueueEvent( new DevEventArgs( this, DevEventType.CallReply, new CallReplyArgs(0, result) ) );
				} 
				catch(Exception e) 
				{
					Log("OnRedirectpResult Error: " + e.Message);
				}
				SendTspReply(requestId, result);
			}
        }

        /// <summary>
        /// confPending is cleared whatever the result, so a prepare step never leaves a conference
        /// pending.
        /// </summary>
        private void OnPrepareAddToConferenceResult(int reqId,
												int result,
												int keyNumber)
		{
			lock (CtiLock)
			{
				try
				{
					replyPending = 0;
					confPending = false;
					if (result != 0)
					{
						Log("OnPrepareAddToConferenceResult Failure: " + Convert.ToString(result, 16));
						QueueEvent( new DevEventArgs( this, DevEventType.CallReply, new CallReplyArgs(0, result) ) );
					}
					else
					{
						Log(string.Format("OnPrepareAddToConferenceResult Succeeded for on key {0}", keyNumber));
					}
					ClearIdleCalls();
				}
				catch (Exception e)
				{
					Log("OnPrepareAddToConferenceResult Error: " + e.Message);
				}
				SendTspReply(reqId, result);
			}
		}

		/// <summary>
		/// Unlike the prepare and add handlers, confPending is cleared here only on failure. On
		/// success the conference stays pending until OnAddToConferenceResult clears it.
		/// </summary>
		private void OnSetupConferenceResult(int reqId,
										int result,
										int keyNumber)
		{
			lock (CtiLock)
			{
				try
				{
					replyPending = 0;
					if (result != 0)
					{
						confPending = false;
						Log("OnSetupConferenceResult Failure: " + Convert.ToString(result, 16));
						QueueEvent( new DevEventArgs( this, DevEventType.CallReply, new CallReplyArgs(0, result) ) );
					}
					else
					{
						Log(string.Format("OnSetupConferenceResult Succeeded for on key {0}", keyNumber));
					}
					ClearIdleCalls();
				}
				catch (Exception e)
				{
					Log("OnSetupConferenceResult Error: " + e.Message);
				}
				SendTspReply(reqId, result);
			}
		}

		/// <summary>
		/// Ends the conference sequence by clearing confPending and idle calls. It then refreshes
		/// features on a thread-pool thread and updates the feature mask synchronously, whatever
		/// the result.
		/// </summary>
		private void OnAddToConferenceResult(int requestId, int result)
		{
			lock (CtiLock)
			{
				try
				{
					replyPending = 0;
					confPending = false;
					if (result != 0)
					{
						Log("OnAddToConferenceResult Failure: " + Convert.ToString(result, 16));
						QueueEvent( new DevEventArgs( this, DevEventType.CallReply, new CallReplyArgs(0, result) ) );
					}
					else
					{
						Log("OnAddToConferenceResult Succeeded");
					}
					ClearIdleCalls();
					ThreadPool.QueueUserWorkItem(UpdateFeatures, true);
					UpdateFeatureMask(true);
				}
				catch (Exception e)
				{
					Log("OnAddToConferenceResult Error: " + e.Message);
				}
				SendTspReply(requestId, result);
			}
		}

        /// <summary>
        /// Reports only failures as a CallReply. It does not touch confPending or the call list.
        /// </summary>
        private void OnSetupTransferResult(int requestId, int result)
        {
			lock (CtiLock)
			{
				try
				{
					replyPending = 0;
					if (result != 0)
					{
						Log("OnSetupTransferResult Failure: " + Convert.ToString(result, 16));
						QueueEvent( new DevEventArgs( this, DevEventType.CallReply, new CallReplyArgs(0, result) ) );
					}
					else
					{
						Log("OnSetupTransferResult Succeeded");
					}
				}
				catch (Exception e)
				{
					Log("OnSetupTransferResult Error: " + e.Message);
				}
				SendTspReply(requestId, result);
			}
        }

        /// <summary>
        /// The history, voicemail and directory numbers are ignored.
        /// </summary>
        private void OnSysService(int historyNumber, int vmailNumber, int dirNumber)
        {
        }

        /// <summary>
        /// Stores the display line index used for the time.
        /// </summary>
        private void OnTimeFormat(int dispLine)
		{
			m_timeLine = dispLine;
		}

		/// <summary>
		/// Rebuilds both name tables in fixed order: months index 0 is January, and days index 0 is
		/// Monday. That differs from System.DayOfWeek, where Sunday is 0.
		/// </summary>
		private void OnTimeString( string january, string february, string march, string april, string may, string june, string july, string august, string september, string october, string november, string december, string monday, string tuesday, string wednesday, string thursday, string friday, string saturday, string sunday )
		{
			m_monthStrings.Clear();
			m_monthStrings.Add( january );
			m_monthStrings.Add( february );
			m_monthStrings.Add( march );
			m_monthStrings.Add( april );
			m_monthStrings.Add( may );
			m_monthStrings.Add( june );
			m_monthStrings.Add( july );
			m_monthStrings.Add( august );
			m_monthStrings.Add( september );
			m_monthStrings.Add( october );
			m_monthStrings.Add( november );
			m_monthStrings.Add( december );

			m_dayStrings.Clear();
			m_dayStrings.Add( monday );
			m_dayStrings.Add( tuesday );
			m_dayStrings.Add( wednesday );
			m_dayStrings.Add( thursday );
			m_dayStrings.Add( friday );
			m_dayStrings.Add( saturday );
			m_dayStrings.Add( sunday );
		}

		/// <summary>
		/// On failure the CallReply carries the pending call's handle, or 0 if none is set. The
		/// report is suppressed while stoppingTransfer is set.
		/// </summary>
		private void OnUnholdResult(int requestId, int result)
		{
			int id;
			lock (CtiLock)
			{
				try
				{
					replyPending = 0;
					if (result != 0)
					{
						id = 0;
						if (pendingCall != null)
							id = pendingCall.Handle;
						Log("OnUnholdResult Failure: " + Convert.ToString(result, 16));
						if (!stoppingTransfer)
						{
							QueueEvent( new DevEventArgs( this, DevEventType.CallReply, new CallReplyArgs(id, result) ) );
						}
					}
					else
					{
						Log("OnUnholdResult Success");
					}
				}
				catch (Exception e)
				{
					Log("OnUnholdResult Error: " + e.Message);
				}
				// pendingCall and stoppingTransfer are reset after every unhold result, success or
				// failure, so the next request starts clean.
				pendingCall = null;
				stoppingTransfer = false;
				SendTspReply(requestId, result);
			}
		}

		/// <summary>
		/// On success, if the current call sits on the key reported as unparked, its park location
		/// is cleared. For example, with keyNumber 3 and m_curCall.Address 3, a call with
		/// ParkLocation "12" ends with an empty ParkLocation.
		/// </summary>
		private void OnUnparkResult(int reqId,int result, int keyNumber)
		{
			try
			{
				replyPending = 0;
				if (result != 0)
				{
					Log("OnUnparkResult Failure: " + Convert.ToString(result, 16));
					QueueEvent( new DevEventArgs( this, DevEventType.CallReply, new CallReplyArgs( 0, result )));
				}
				else
				{
					Log(string.Format("OnUnparkResult Call on key {0}", keyNumber));
					CallDescriptor call = m_curCall;
					if (call != null && keyNumber > 0 && 
						call.Address == keyNumber && 
						!string.IsNullOrEmpty(call.ParkLocation))
					{
						call.ParkLocation = string.Empty;
					}
				}
			}
			catch(Exception e)
			{
				Log("OnUnparkResult Error: " + e.Message);
			}
			SendTspReply(reqId, result);
		}

		/// <summary>
		/// Clears the pending flag and answers the TSP request. No CallReply event is queued, even
		/// on failure.
		/// </summary>
		private void OnUncompleteCallResult(int requestId, int result)
		{
			replyPending = 0;
			Log("OnUncompleteCallResult: {0}", Convert.ToString(result,16));
			SendTspReply(requestId, result);
		}

		/// <summary>
		/// The object arguments must be arrays of the cast types, each holding at least
		/// otherParties entries; index i across all five arrays describes one party.
		/// </summary>
		private void OnCallingPartyList( int otherParties,
										object termKind,
										object nickName,
										object partyNumber,
										object name,
										object jpnSyllabary )
		{
			int[] typeArray = (int[])termKind;
			string[] nicknameArray = (string[])nickName;
			string[] extensionArray = (string[])partyNumber;
			string[] nameArray = (string[])name;
			string[] jpnArray = (string[])jpnSyllabary;
			// partyList is replaced each time, so a count of zero or less leaves it empty rather
			// than keeping the previous list.
			partyList = new List<CallingPartyInfo>();
			if (otherParties > 0)
			{
				CallingPartyInfo party;
				for (int i = 0; i < otherParties; i++)
				{
					party = new CallingPartyInfo();
					party.Extension = extensionArray[i];
					party.Nickname = nicknameArray[i];
					party.TerminalKind = (TerminalType) typeArray[i];
					party.Name = nameArray[i];
					party.JapanSyllabary = jpnArray[i];
					Log("OnCallingPartyList: " + party.ToString());
					partyList.Add(party);
				}
			}
			// replyPending is cleared only after partyList is filled.
			replyPending = 0;
		}

		private void OnFtpEvent(int ftpStatus)
		{
		}

		/// <summary>
		/// Only logs: it returns early while the phone is alerting, and otherwise logs the
		/// message-waiting lamp pattern.
		/// </summary>
		private void OnMessageWaiting()
		{
			Log("OnMessageWaiting");
			if (IsAlerting)
			{
				Log("OnMessageWaiting:  Phone is alerting");
				return;
			}
			Log("OnMessageWaiting:  MW Lamp state is " + m_MWLamp.Pattern);
		}

		/// <summary>
		/// Only DSS keys (numbers above DSS_MASK) are handled; other key numbers are ignored.
		/// </summary>
		private void OnPhoneButtonInfo(int keyNumber, string functionNumber, string exData)
		{
			if (keyNumber > DSS_MASK)
			{
				// The DSS-relative number is offset by 40, the same offset OnPhoneStateLamp adds,
				// so both handlers address the same KeyLamp entries. For example, DSS_MASK + 5
				// becomes lamp key 45.
				int localCalcKeyNumber = keyNumber - DSS_MASK;
				int matchWithLampList = localCalcKeyNumber + 40;
				KeyLamp important = null;
				DeviceTypes keyType = DeviceTypes.Unknown; // unknown value

				// "*01" maps to Pooled, "1" and "01" to Feature, and "*03" to Extension. Any other
				// function number leaves the type Unknown.
				if (string.Compare("*01", functionNumber) == 0)
				{
					keyType = DeviceTypes.Pooled;
				}
				else
				{
					if (string.Compare("1", functionNumber) == 0)
					{
						keyType = DeviceTypes.Feature;
					}
					else
					{
						if (string.Compare("*03", functionNumber) == 0)
						{
							keyType = DeviceTypes.Extension;
						}
						else
						{
							if (string.Compare("01", functionNumber) == 0)
							{
								keyType = DeviceTypes.Feature;
							}
						}
					}
				}

				// Find "real" lamp object.
				foreach (KeyLamp ilmp in m_lamps)
				{
					if (ilmp.KeyNumber == matchWithLampList)
					{
						important = ilmp;
						break;
					}
				}
				// A missing lamp is created and added to m_lamps, so a later lamp callback for
				// this key finds it.
				if (important == null)
				{
					important = new KeyLamp();
					important.KeyNumber = matchWithLampList;
					important.KeyType = keyType;
					Log("Add Lamp " + important);
					m_lamps.Add(important);
				}
				// An existing lamp also takes the newly reported type, so reprogramming a key
				// changes its type.
				important.KeyType = keyType;
				// No exData if "000".
				if (string.IsNullOrEmpty(exData) || exData.Equals("000"))
				{
					// An empty exData or "000" clears the description, so stale data from a
					// previous programming does not remain.
					important.Description = string.Empty;
					return;
				}

				important.Description = exData;
				int tempInt;
				if (important.KeyType == DeviceTypes.Pooled)
				{
					// A numeric pooled description is zero-padded to three digits; for example "7"
					// becomes "007". Non-numeric text is kept as exData.
					if (int.TryParse(important.Description, out tempInt))
					{
						// Format data field for pooled buttons.
						important.Description = tempInt.ToString("000");
						return;
					}
					return;
				}
				if (important.KeyType == DeviceTypes.Feature)
				{
					// No special processing. 
					important.Description = exData;
					return;
				}
				if (important.KeyType == DeviceTypes.Extension)
				{ 
                    // No special processing. 
                    important.Description = exData;
                    return; 
                }

                // Unknown keytype has exdata which we ignore.
                important.Description = exData;
            }
        }

		/// <summary>
		/// Clears replyPending. Unlike the call result handlers, it sends no TSP reply and queues
		/// no event.
		/// </summary>
		private void OnPhoneButtonControlResult(int requestId, int result)
		{
			this.replyPending = 0;
			Log("OnPhoneButtonControlResult {0}", Convert.ToString(result,16));
		}

		/// <summary>
		/// Only logs the button state; nothing is stored.
		/// </summary>
		private void OnPhoneButtonState(int keyNumber, int buttonState)
		{
			ButtonStates state = (ButtonStates) buttonState;
			Log(string.Format("Key {0} state = {1}", keyNumber, state));
		}

		/// <summary>
		/// Clears replyPending and logs the result; no TSP reply is sent.
		/// </summary>
		private void OnPhoneSetStatusMessagesResult(int requestId, int result)
		{
			replyPending = 0;
			Log(string.Format("OnPhoneSetStausMessagesResult = {0}", result));
		}

		private void OnPhoneStateConnected()
		{
		}

		private void OnPhoneStateDisConnected()
		{
		}

		/// <summary>
		/// Passes the raw display string on as a Display event.
		/// </summary>
		private void OnPhoneStateDisplay(string data)
		{
			QueueEvent(new DevEventArgs(this, DevEventType.Display, data));
		}

		private void OnPhoneStateHandsetHookSwitch(int hookSwitchMode)
		{
		}

		private void OnPhoneStateHandsetVolume(int volume)
		{
		}

		private void OnPhoneStateHeadsetHookSwitch(int hookSwitchMode)
		{
		}

		private void OnPhoneStateHeadsetVolume(int volume)
		{
		}

		/// <summary>
		/// Queues a LampChange event for every report, known key or not. Only lamps found in
		/// m_lamps get their stored state updated and trigger the side effects further down.
		/// </summary>
		private void OnPhoneStateLamp(int keyNum, int lightPattern, int color)
		{
            LampPattern pattern = (LampPattern)lightPattern;
            LampColor lampColor = (LampColor)color;
            KeyLamp lamp = null;
            int keyNumber = keyNum;

			// DSS lamps are renumbered as 40 plus the low 16 bits of keyNum; for example, low bits
			// of 3 give key 43, which matches the numbering in OnPhoneButtonInfo.
			if ((keyNum & DSS_MASK) != 0)
			{
				keyNumber = 40 + (keyNum & 0xFFFF);
			}
            foreach (KeyLamp ilmp in m_lamps)
            {
                if (ilmp.KeyNumber == keyNumber)
                {
                    lamp = ilmp;
                    break;
                }
            }

			// An unknown key is reported as MessageWaiting by default.
			DeviceTypes keyType = DeviceTypes.MessageWaiting;
			if (lamp != null)
			{
                keyType = lamp.KeyType;
			}

			// With a BUTTON_MASK bit set, keyNum is a local lamp identifier rather than a key.
			// Only BigLed updates the message-waiting lamp.
			if ((keyNum & BUTTON_MASK) != 0)
			{
				LocalLamp type = (LocalLamp)keyNum;
				this.Log(string.Format("OnPhoneStateLamp {0} {1} {2}", type, pattern, lampColor));
				if ((type == LocalLamp.BigLed) && (m_MWLamp != null))
				{
					m_MWLamp.Color = lampColor;
					m_MWLamp.Pattern = pattern;
				}
			}
			else
			{
				Log(string.Format("OnPhoneStateLamp {0} {1} {2}", keyNumber, pattern, lampColor));
			}
			LampChangeArgs info = new LampChangeArgs(keyType, keyNumber, pattern,
			                                         lampColor);

			DevEventArgs de = new DevEventArgs(this, DevEventType.LampChange, info);
			QueueEvent(de);
			if (lamp != null)
			{
				// Comparing before assigning means repeated identical reports only log and never
				// re-trigger descriptor updates or call refreshes.
				if (lampColor != lamp.Color || pattern != lamp.Pattern)
				{
					lamp.Color = lampColor;
					lamp.Pattern = pattern;
					// A watched device's descriptor is updated from its lamp. Otherwise, a lit
					// Feature key whose description equals this device's own number is taken as
					// its forward key, and forward info is re-read.
					DeviceDescriptor desc = CtiManager.CurrentDescriptorList.Find(lamp.KeyNumber);
					// desc will be null if not watching
					if (desc != null)
					{
						UpdateDeviceViaLamp(lamp, desc);
					}
					// See if likely feature key
					else if (lamp.KeyType == DeviceTypes.Feature
						 && lamp.Pattern != LampPattern.Off
						 && m_desc.Number.Equals(lamp.Description))
					{
						Log("OnPhoneStateLamp:  Check forward status for lamp of self");
						OnForwardInfo();
					}
					// Call refresh runs on a thread-pool thread and only for Extension or Pooled
					// keys that have a call at this address.
					if (lamp.KeyType == DeviceTypes.Extension
					    || lamp.KeyType == DeviceTypes.Pooled)
					{
						// Only refresh hidden calls for Line or Pooled keytypes
						CallDescriptor call = FindCallByAddress(keyNumber, 1);
						if (call != null)
						{
							ThreadPool.QueueUserWorkItem(RefreshCallDelay, call);
						}
					}

				}
				else
				{
					Log(string.Format("Ignore Lamp Change for {0} with color {1} and pattern {2}", lamp,
					                  lamp.Color, lamp.Pattern));
				}
			}
		}

		private void OnPhoneStateRing(int ringMode, int ringVolume, int ringType)
		{
		}

		private void OnPhoneStateSpeakerHookSwitch(int hookSwitchMode)
		{
		}

		private void OnPhoneStateSpeakerVolume(int volume)
		{
		}

		/// <summary>
		/// Only status 1 counts as encrypted; any other value clears the flag.
		/// </summary>
		private void OnRtpEncryptionStatus(int status)
		{
			Log("OnRtpEncryptionStatus = {0}", status);
			m_rtpEncrypt = (status == 1);
		}

		/// <summary>
		/// Only icon type 1 is handled: any nonzero indication means messages are waiting, and a
		/// MsgWaiting event is queued only when that flag changes.
		/// </summary>
		private void OnShortcutIconUpdate(int iconType, int iconIndicate)
		{
			if (iconType == 1)
			{
				bool msgWait = !(iconIndicate == 0);
				Log("OnVoiceMail (IconUpdate) = {0}", msgWait);
				if (m_msgWait != msgWait)
				{
					m_msgWait = msgWait;
					QueueEvent( new DevEventArgs( this, DevEventType.MsgWaiting, new MsgWaitingArgs( true, msgWait )));
				}
			}
		}

		/// <summary>
		/// Replaces lastTermInfo with the single reported terminal and then clears replyPending.
		/// </summary>
		private void OnTermInfo(string extensionNumber, int termKind, string ipAddress, int videoSignalingPortNumber, string myIpAddress, int myVideoSignalingPortNumber)
		{
			lastTermInfo = new TerminalInfo();
			lastTermInfo.Extension = extensionNumber;
			lastTermInfo.TerminalKind = (TerminalType) termKind;
			lastTermInfo.IPAddress = ipAddress;
			lastTermInfo.SignalPort = videoSignalingPortNumber;
			lastTermInfo.MyIPAddress = myIpAddress;
			lastTermInfo.MySignalPort = myVideoSignalingPortNumber;
			Log("OnTermInfo: " + lastTermInfo.ToString());
			replyPending = 0;
		}

		/// <summary>
		/// The object arguments are parallel arrays, each with at least loginTerminals entries. All
		/// entries share the one nickname.
		/// </summary>
		private void OnTermInfoList(string nickName, int loginTerminals, object extensionNumber, object termKind, object ipAddress, object videoSignalingPortNumber, object myIpAddress, object myVideoSignalingPortNumber)
		{
			string[] extensionArray = (string[]) extensionNumber;
			int[] typeArray = (int[]) termKind;
			string[] ipArray = (string[]) ipAddress;
			int[] ports = (int[]) videoSignalingPortNumber;
			string[] myIpArray = (string[]) myIpAddress;
			int[] myPortArray = (int[]) myVideoSignalingPortNumber;
			// The list and lastTermInfo are reset first, so zero terminals leaves an empty list
			// and a null lastTermInfo.
			termInfoList.Clear();
			lastTermInfo = null;
			TerminalInfo info = null;
			if (loginTerminals > 0)
			{
				for (int i=0; i< loginTerminals; i++)
				{
					info = new TerminalInfo();
					info.Extension = extensionArray[i];
					info.Nickname = nickName;
					info.TerminalKind = (TerminalType) typeArray[i];
					info.IPAddress = ipArray[i];
					info.SignalPort = ports[i];
					info.MyIPAddress = myIpArray[i];
					info.MySignalPort = myPortArray[i];
					Log("OnTermInfoList: " + info.ToString());
					termInfoList.Add(info);
					// The first entry of kind Desktop or Suite becomes lastTermInfo. For kinds
					// [Other, Suite, Desktop], the Suite entry is chosen.
					if (info.TerminalKind == TerminalType.Desktop
						|| info.TerminalKind == TerminalType.Suite)
					{
						// Find desktop (or suite if no desktop)
						// primary terminal for this login id
						if (lastTermInfo == null)
						{
							lastTermInfo = info;
						}
					}
				}
				// If no Desktop or Suite entry exists, the last entry in the list is used.
				if (lastTermInfo == null)
				{
					lastTermInfo = info;
				}
			}
			replyPending = 0;
		}

        #endregion

        #region License Events

        /// <summary>
        /// Only result 1 recomputes the license. Any other result only logs, and m_acquiredLicense
        /// is left unchanged. licPending is cleared in both cases.
        /// </summary>
        private void OnLicenseInfoEvent(int result,
										int reason,
										object activateLicenses)
        {
            if(result == 1)
            {
                LicenseMode newLicense = LicenseMode.Demo;
                bool pc = false;
                // The array is read in triples of version, count and kind. The loop's own
                // increment plus two inside it advance i by three, so its length must be a
                // multiple of three.
                int[] kindList = (int[])activateLicenses;
                for (int i = 0; i < kindList.Length; i++)
                {
                    // Worked example: {1,2,0, 6,1,0} gives Partial from the first triple, then
                    // Full from the second. A triple with a count of 0 is logged but does not
                    // change the mode.
                    int versionInfo = kindList[i++];
                    int number = kindList[i++];
                    int kind = kindList[i];
                    if (number > 0)
                    {
                        switch (versionInfo)
                        {
                            case 1: // Basic
                                // The < comparisons depend on the ordering of the LicenseMode
                                // values, so a lower-ranked license never downgrades one already
                                // found.
                                if (newLicense < LicenseMode.Partial)
                                {
                                    newLicense = LicenseMode.Partial;
                                }
                                break;
                            case 5: // SVPOBLACKET1_5
                                // Without braces, the inner if/else is the whole body of this
                                // check: below Full, Japan gets Full and other regions get
                                // BlueBox.
                                if (newLicense < LicenseMode.Full)
                                    if (m_isJapan)
                                    {
                                        newLicense = LicenseMode.Full;
                                    }
                                    else
                                    {
                                        newLicense = LicenseMode.BlueBox;
                                    }
                                break;
                            case 4: // FreeSoftVideo
                                // Video is ORed in as a flag on top of whatever mode has been
                                // reached so far.
                                if (!m_isJapan)
                                {
                                    newLicense |= LicenseMode.Video;
                                }
                                break;
                            case 6: // MULTIVIEW2_0
                                if (newLicense < LicenseMode.Full)
                                {
                                    newLicense = LicenseMode.Full;
                                }
                                break;
                            case 10: // CTILICENSE
                                pc = true;
                                break;
                            default:
                                break;
                        }
                    }
                    LogUtil.Log("OnLicenseInfo Code: {0} Kind: {1} Number: {2}", versionInfo, kind, number);
                }
                // The PC flag is added after the mode is assigned, so it combines with whichever
                // mode won.
                m_acquiredLicense = newLicense;
                if (pc)
                {
                    m_acquiredLicense |= LicenseMode.PC;
                }
            }
            else
            {
                Log("CygnusDevice.OnLicenseInfoEvent Result {0} Reason {1}", Convert.ToString(result, 16), Convert.ToString(reason, 16));
            }
            licPending = false;
		}

		/// <summary>
		/// Only logs and clears licPending; licOK is left as it was.
		/// </summary>
		private void OnLicenseForcedDeActivateEvent()
		{
			Log("CygnusDevice.OnLicenseForcedDeactivateEvent");
			licPending = false;
		}

		/// <summary>
		/// Result 1 sets licOK to true. Other results leave it unchanged and only clear licPending.
		/// </summary>
		private void OnLicenseDeActivateEvent(int result,
										int reason,
										int error,
										int number)
		{
			LogUtil.Log("CygnusDevice.OnLicenseDeactivateEvent Result {0} Reason {1} Error {2} Number {3}", Convert.ToString(result, 16), Convert.ToString(reason, 16), Convert.ToString(error, 16), Convert.ToString(number, 16));
			if (result == 1)
			{
				licOK = true;
			}
			licPending = false;
		}

		private void OnLicenseActivateEvent(int result,
										int reason,
										int error,
										int number)
		{
			// licOK is cleared first, so any result other than 1 leaves it false and records the
			// shortfall count in licShortage.
			licOK = false;
			LogUtil.Log("CygnusDevice.OnLicenseActivateEvent Result {0} Reason {1} Error {2} Number {3}", Convert.ToString(result, 16), Convert.ToString(reason, 16), Convert.ToString(error, 16), Convert.ToString(number, 16));
            if (result == 1)
			{
				licOK = true;
			}
			else
			{
				licShortage = number;
			}
            licPending = false;
		}

		#endregion

		#region Data Conference

		/// <summary>
		/// The data conference handlers below pass events on to m_dcEvent when it is set and log
		/// any exception instead of letting it reach the caller.
		/// </summary>
		private void OnConfAddMember()
		{
			try
			{
				if (m_dcEvent != null)
				{
					m_dcEvent.OnConfAddMember();
				}
			}
			catch (Exception e)
			{
				Log("OnConfAddMember Error: {0}", e.Message);
			}
		}

		/// <summary>
		/// The owner and active flags are reset even when no m_dcEvent is set.
		/// </summary>
		private void OnConfEnd()
		{
			try
			{
				if (m_dcEvent != null)
				{
					m_dcEvent.OnConfEnd();
				}
				m_dcOwner = false;
				m_dcActive = false;
			}
			catch (Exception e)
			{
				Log("OnConfEnd Error: {0}", e.Message);
			}
		}

		private void OnConfEndRequest()
		{
			try
			{
				if (m_dcEvent != null)
				{
					m_dcEvent.OnConfEndRequest();
				}
			}
			catch (Exception e)
			{
				Log("OnConfEndRequest Error: {0}", e.Message);
			}
		}

		/// <summary>
		/// Codes outside the listed range, and codes inside it other than the three named ones, end
		/// the conference locally and queue a restart on a thread-pool thread.
		/// </summary>
		private void OnConfErrorInfo(int errorCode, string gId, string ipAddress)
		{
			try
			{
				if (m_dcEvent != null)
				{
					m_dcEvent.OnConfErrorInfo(errorCode, gId, ipAddress);
				}
				// Restart DC conference if error is not:
				// RequestNotExist (0x00040851), 
				// AlreadyExist (0x00040853), 
				// Details are already set (0x0004085d)
				bool doRestart = true;
				if (errorCode >= 0x00040851 && errorCode <= 0x0004085d)
				{
					DataConferenceError code = (DataConferenceError) errorCode;
					switch (code)
					{
							case DataConferenceError.RequestNotExist:
							case DataConferenceError.AlreadyExist:
							case DataConferenceError.DetailsAreSet:
							doRestart = false;
								break;
					}
				}
				if (doRestart)
				{
				OnConfEnd();
				Log("CygnusDevice.OnConfErrorInfo:  Force shutdown and restart of Data Conference");
				ThreadPool.QueueUserWorkItem(DataConfRestart, string.Empty);
				}
			}
			catch (Exception e)
			{
				Log("OnConfErrorInfo Error: {0}", e.Message);
			}
		}

		/// <summary>
		/// While noFlash is set, an invitation is declined and reported as DetailsAreSet.
		/// OnConfErrorInfo passes that error on but does not restart the conference.
		/// </summary>
		private void OnConfInvite(string gId, string masterExtension, string masterIpAddress)
		{
			try
			{
				if (m_dcEvent != null)
				{
					if (noFlash)
					{
						// Invitations rejected while on call
						ReplyToInvite(gId, false);
						OnConfErrorInfo((int) DataConferenceError.DetailsAreSet, gId, masterIpAddress);
					}
					else
					{
						m_dcEvent.OnConfInvite(gId, masterExtension, masterIpAddress);
					}
				}
			}
			catch (Exception e)
			{
				Log("OnConfInvite Error: {0}", e.Message);
			}
		}

		private void OnConfInviteCancel(string gId, string masterExtension, string masterIpAddress)
		{
			try
			{
				if (m_dcEvent != null)
				{
					m_dcEvent.OnConfInviteCancel(gId, masterExtension, masterIpAddress);
				}
			}
			catch (Exception e)
			{
				Log("OnConfInviteCancel Error: {0}", e.Message);
			}
		}

		private void OnConfLeave(string leaveExtension, string leaveIpAddress)
		{
			try
			{
				if (m_dcEvent != null)
				{
					m_dcEvent.OnConfLeave(leaveExtension, leaveIpAddress);
				}
			}
			catch (Exception e)
			{
				Log("OnConfLeave Error: {0}", e.Message);
			}
		}

		/// <summary>
		/// Any nonzero result counts as activated here, unlike OnLicenseActivateEvent, which
		/// accepts only 1.
		/// </summary>
		private void OnConfLicenseActivate(int result)
		{
			try
			{
				Log("OnConfLicenseActivate: {0}", result);
				m_dcOK = (result != 0);
			}
			catch (Exception e)
			{
				Log("OnConfLicenseDeactivate Error: {0}", e.Message);
			}
		}

		private void OnConfLicenseDeActivate(int result)
		{
			try
			{
				Log("OnConfLicenseDeactivate: {0}", result);
				m_dcOK = false;
			}
			catch (Exception e)
			{
				Log("OnConfLicenseDeactivate Error: {0}", e.Message);
			}
		}

		/// <summary>
		/// The member count comes from the user-name array; the other four arrays must be at least
		/// as long.
		/// </summary>
		private void OnConfMemberList(object memberUserName,
		                              object memberIpAddress,
		                              object memberExtension,
		                              object memberParticipate,
		                              object memberIsMaster)
		{
			try
			{
				List<ConfParticipant> list = new List<ConfParticipant>();
				ConfParticipant participant;
				string[] userNameList = (string[]) memberUserName;
				string[] ipAddressList = (string[]) memberIpAddress;
				string[] extensionList = (string[]) memberExtension;
				int[] activeList = (int[]) memberParticipate;
				int[] ownerList = (int[]) memberIsMaster;
				for (int i = 0; i < userNameList.Length; i++)
				{
					participant = new ConfParticipant();
					participant.UserName = userNameList[i];
					participant.IPAddress = ipAddressList[i];
					participant.Extension = extensionList[i];
					// These are what the CTI DLL calls them
					participant.IsActive = activeList[i] == 0;
					participant.IsOwner = ownerList[i] != 0;
					list.Add(participant);
				}
				if (m_dcEvent != null)
				{
					m_dcEvent.OnConfMemberList(list.ToArray());
				}
			}
			catch (Exception e)
			{
				Log("OnConfInviteCancel Error: {0}", e.Message);
			}
		}

		/// <summary>
		/// Only answer code 1 counts as a positive reply; the answer is passed on only when
		/// m_dcEvent is set.
		/// </summary>
		private void OnConfReply(int answerCode, string answerExtension, string answerIpAddress)
		{
			try
			{
				if (m_dcEvent != null)
				{
					bool positive = (answerCode == 1);
					Log("OnConfReply: {0} from {1}/{2}", positive, answerExtension, answerIpAddress);
					m_dcEvent.OnConfReply(positive, answerExtension, answerIpAddress);
				}
			}
			catch (Exception e)
			{
				Log("OnConfInviteCancel Error: {0}", e.Message);
			}
		}

		/// <summary>
		/// run is true only for the single reply code 0x0004080D; m_dcActive follows it whether or
		/// not m_dcEvent is set.
		/// </summary>
		private void OnConfReplyToInvite(int replyCode)
		{
			try
			{
				Log("OnConfReplyToInvite: 0x{0}", Convert.ToString(replyCode, 16));
				bool run = (replyCode == 0x0004080D);
				if (m_dcEvent != null)
				{
					m_dcEvent.OnConfReplyToInvite(run);
				}
				m_dcActive = run;
			}
			catch (Exception e)
			{
				Log("OnConfStart Error: {0}", e.Message);
			}
		}

		/// <summary>
		/// Any start code marks this device as the conference owner. OnConfEnd clears that flag
		/// again.
		/// </summary>
		private void OnConfStart(int startCode)
		{
			try
			{
				Log("OnConfStart: {0}", startCode);
				if (m_dcEvent != null)
				{
					m_dcEvent.OnConfStart();
				}
				m_dcOwner = true;
			}
			catch (Exception e)
			{
				Log("OnConfStart Error: {0}", e.Message);
			}
		}
		#endregion
	}
}
