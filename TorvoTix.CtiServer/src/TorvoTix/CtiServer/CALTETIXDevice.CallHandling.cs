/*
 * Carries out the device's call-control requests: answering, dialing, dropping, holding,
 * retrieving, transferring and conferencing calls. Most public operations take this object's
 * monitor with Monitor.Enter(this) and release it in finally; the monitor is reentrant, so one
 * operation can call another, such as answer calling hold. They share the call slots m_ActiveCall,
 * m_CurrentCall, m_ConsultCall, m_XfrCall and m_ConfCall, and the flags waitForConsult,
 * waitCompleteTransfer and confPending. A request on a call or line returns a positive request id,
 * which is stored in replyPending and then waited on with waitForReply. Transfer and conference
 * set up a consult call, dial it, and queue ConsultWait on the thread pool to watch its progress;
 * completeTransfer, addToConference or stopTransfer then finish or abandon the operation.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Contexts;
using System.Resources;
using Microsoft.Win32;
using TorvoTix;
using ElriNia;
using MimeVio;
using System.Windows.Forms;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
	#region CALTETIXDevice
	public partial class CALTETIXDevice : MarshalByRefObject, ElriNia.SelteLioDevice, ElriNia.DeviceEventHandler, ElriNia.BlfHandler, MimeVio.ILineListener, MimeVio.IPhoneListener, IVoiceMail
	{
		#region Call Handling
		/// <summary>
		/// Answers a ringing call, first holding any connected active call. A call that has dropped
		/// from Offering to Unknown is instead taken with an off-hook call and directed pickup.
		/// Errors are logged and swallowed, so callers get no result.
		/// </summary>
		public virtual void answer(MimeVio.ICall call)
		{
			try
			{
				System.Threading.Monitor.Enter(this); // Added to protect CALTETIXDevice from cross thread issues when closing windows.

				bool holdCurrent = false;
				int reply = 0;

				// Offering is the normal ringing case; the branch after it handles a call whose
				// state went from Offering to Unknown.
				if (call.State == CallStates.Offering)
				{	// Incoming call flagged as ringing
					if (m_ActiveCall != null && m_ActiveCall.State == CallStates.Connected)
					{
						holdCurrent = true;
					}
					// The connected call is held first and its reply awaited, followed by a 100 ms
					// pause, before the new call is answered.
					if (holdCurrent)
					{
						log("Holding current call " + m_ActiveCall);
						hold(m_ActiveCall);
						waitForReply();
						System.Threading.Thread.Sleep(100);
					}
					
					log("Answering call " + call + " on Address " + call.getAddress());
                    // Line addresses map to key numbers as key = address + 27, and key 28 is
                    // LineKey1. With emgKey 30 the emergency key matches address 3 and presses
                    // LineKey1 + 2. An emgKey of zero or less disables this path.
                    if (call.Address == (emgKey - FIRST_LINEKEY + 1) && emgKey > 0)
                    {
                        ButtonIds keyId = ButtonIds.LineKey1 + (emgKey - FIRST_LINEKEY);
                        log(String.Format("Answer via Emergency Key button press: {0}", keyId));
                        KeyPress(keyId);
                        // The same rule appears in each answer path: when autoHeadset is on and
                        // headsetKey is positive, the headset key is pressed after the answer so
                        // audio goes to the headset.
                        if (autoHeadset && headsetKey > 0)
                        {
                            log("answer:  Press headset key");
                            keyPress(headsetKey);
                        }
                    }
                    else
                    {
                        // Stays true unless a line key press has already answered the call, in
                        // which case the terminal answer request is skipped.
                        bool doTerminalAnswer = true;
                        if (CtiManager.keyAnswer)
                        {
                            // Uses the same mapping of key number = address + 27. For example,
                            // address 2 looks up key 29. If no lamp is found, or it is not an
                            // Extension key, the call falls through to call.answer.
                            ElriNia.KeyLamp lamp = FindLamp(call.Address + 27);
                            if (lamp != null)
                            {
                                if (lamp.KeyType == ElriNia.DeviceTypes.Extension)
                                { // Virtual extension on line key (handset lift, conferenced call)
                                    // The offset from the first line key picks the button. For
                                    // example, key 29 presses LineKey1 + 1.
                                    ButtonIds keyId = ButtonIds.LineKey1 + (lamp.KeyNumber - FIRST_LINEKEY);
                                    log(String.Format("Answer using virtual extension key press {0}/{1}", keyId, lamp.Description));
                                    KeyPress(keyId);
                                    doTerminalAnswer = false;
                                    if (autoHeadset && headsetKey > 0)
                                    {
                                        log("answer:  Press headset key");
                                        keyPress(headsetKey);
                                    }
                                }
                            }
                        }
                        if (doTerminalAnswer)
                        { // Not a virtual extension on a line key
						    // A positive reply means the request was accepted. Zero or negative is
						    // logged in hex, and then no headset key is pressed. This path does
						    // not store the reply in replyPending.
						    reply = call.answer(null);
						    if (reply > 0)
						    {
							    if (autoHeadset && headsetKey > 0)
							    {
								    log("answer:  Press headset key");
								    keyPress(headsetKey);
							    }
						    }
						    else
							    log("Answer failed: 0x" + Convert.ToString(reply, 16));
                        }
                    }
				} // Call flagged as ringing
				else if (call.State == CallStates.Unknown && call.PreviousState == CallStates.Offering)
				{
					// Incoming call flagged as ringing
					log("Answering call " + call + " on Address " + call.getAddress() + " in Unknown state via offhook");
					// The off-hook call is used only if it reaches Dialtone and the original call
					// has a called ID. Otherwise nothing more is done.
					MimeVio.ICall offhookCall = newCall(true);
					if (offhookCall.State == CallStates.Dialtone && call.Descriptor.CalledID != null && call.Descriptor.CalledID.Length > 0)
					{
						if (autoHeadset && headsetKey > 0)
						{
							log("answer:  Press headset key");
							keyPress(headsetKey);
						}
						// If no DirectedCallPickup feature code is configured, nothing is dialed
						// and the off-hook call stays at dial tone.
						FeatureCode fc = CtiManager.GetFeatureCode(FeatureCodes.DirectedCallPickup);

                        if (fc != null)
						{
							String dest = call.Descriptor.CalledID;
							// Keeps only as many trailing digits as the device's own number has.
							// For example, called ID "5551234" with a four-digit own number gives
							// "1234", and an access code "*8" makes the dial string "*81234".
							if (dest.Length > m_desc.Number.Length)
							{
								dest = dest.Substring(dest.Length - m_desc.Number.Length);
							}
							dest = fc.AccessCode + dest;
							log("Attempting answer via directed pickup");
							offhookCall.dial(dest, 0);
						}
					}
				}
			}
			catch(Exception e)
			{
				log("Answer Error: " + e.Message);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Creates a call on the line without taking the monitor; failures are only logged.
		/// </summary>
		public virtual void NewCall()
		{
			try
			{
				m_Line.createCall(true);
			}
			catch(Exception e)
			{
				log("CaltetixDevice.NewCall Error: " + e.Message);
			}
		}

		/// <summary>
		/// A destination that starts with a letter is dialed untranslated. dest must be non-empty,
		/// since its first character is read.
		/// </summary>
		public virtual void dial(string dest)
		{
			bool translate = true;

			if (Char.IsLetter(dest[0]))
				translate = false;
			dial(dest, translate);
		}

		/// <summary>
		/// Dials dest and returns the call used for it, or null. It reuses the current call or a
		/// held internal call, or gets dial tone with the headset key; failing those, it asks the
		/// line to make the call.
		/// </summary>
		public virtual MimeVio.ICall dial(string dest, bool translate)
		{
			bool lampOff = true;
			MimeVio.ICall call = null;
			string Number = null;

			try
			{
				System.Threading.Monitor.Enter(this); // Added to protect CALTETIXDevice from cross thread issues when closing windows.

				// When the Dial bit is missing from the feature mask, the method returns null at
				// once; finally still releases the monitor.
				if (((int)m_FeatureMask & (int)TelephonyFeatures.Dial) == 0)
				{
					log("CaltetixDevice.Dial:  Dial feature is disabled");
					return call;
				}
                
				// If translation gives null or an empty string, the raw dest is dialed unchanged.
				if (translate)
					Number = translateNumber(dest);
				if (Number == null || Number.Length == 0)
					Number = dest;
                // When commas are not allowed, every comma is removed. For example, "9,5551234"
                // becomes "95551234".
                if (!CtiManager.AllowCommas)
                {
                    if (Number.IndexOf(',') >= 0)
                    {
                        string str = String.Empty;

                        for (int i = 0; i < Number.Length; i++)
                        {
                            if (Number[i] != ',')
                                str += Number.Substring(i, 1);
                        }
                        Number = str;
                    }
                }

				// An existing current call is reused for dialing unless it is still ringing.
				if (m_CurrentCall != null && m_CurrentCall.State != CallStates.Offering)
				{
					call = m_CurrentCall;
					log("CaltetixDevice.Dial using call " + call.Descriptor);
				}
                
				if (call == null)
				{
					// With m_IPK2 set, the held internal call is retrieved and polled up to 20 ×
					// 100 ms (2 s) for Connected. A transfer with an empty destination then leaves
					// the consult call at dial tone, and that call is dialed.
					if (m_IPK2 && internalHold != null)
					{ // Use un-held internal call
						MimeVio.ICall hold = internalHold;

						unhold(hold);
						for (int i = 20; i > 0; i--)
						{
							if (hold.State == CallStates.Connected)
								break;
							else
								System.Threading.Thread.Sleep(100);
						}
						if (hold.State == CallStates.Connected)
						{
							fakeConsult = true;
							// This two-argument overload leaves fakeConsult as set here; the
							// one-argument setupTransfer clears it.
							if (setupTransfer(String.Empty, false) != null)
							{
								call = m_ConsultCall;
							}
							if (call == null)
							{
								log("Unable to setup transfer from internal held call " + hold);
							}
						}
						else
						{
							log("Unable to unhold internal call " + hold);
							// If the internal call does not reconnect, the code falls back to a
							// fresh call from newCall().
							call = newCall();
						}
					}
					else if (autoHeadset && headsetKey > 0)
					{
						// Check headsetKey lamp to see if auto dial worked
						// If header key lamp is ON, dial tone call is existing or TAPI is in a bad state
						//
						lampOff = true;
						// A steady headset lamp means the headset is already off-hook, so the key
						// is not pressed again. Pressing it toggles it, and the code then polls up
						// to 10 × 100 ms for a current call in Dialtone.
						ElriNia.KeyLamp lamp = FindLamp(headsetKey);

						if (lamp != null)
						{
							if (lamp.Pattern == LampPattern.Steady)
								lampOff = false;
						}
						if (lampOff)
						{
							log("dial:  Press headsetKey to get dialtone call");
							keyPress(headsetKey);
							for (int i = 10; i > 0; i--)
							{ // Verify dial tone call
								if (m_CurrentCall != null && m_CurrentCall.State == CallStates.Dialtone)
								{
									call = m_CurrentCall;
									break;
								}
								System.Threading.Thread.Sleep(100);
							}
						}
						else
						{
							log("dial:  Headset lamp already on");
						}
					}
				}
				// The display ID is forced from the untranslated dest only when the call has no
				// called ID yet and dest does not start with a letter. The translated Number is
				// what gets dialed.
				if (call != null)
				{
					if (System.Char.IsLetter(dest[0]))
						log("Don't Force Called ID for " + dest);
					else if (string.IsNullOrEmpty(call.Descriptor.CalledID))
						((MimeVio.CCall)call).forceID(
							getDisplayableNumber(dest, true));
					// A non-positive reply is logged in hex and the call is nulled, so the wait
					// block below is skipped and null is returned.
					replyPending = call.dial(Number, 0);
					log("Dialed " + Number, true);
					if (replyPending <= 0)
					{
						log(String.Format("Dial Error: {0}", Convert.ToString(replyPending, 16)), true);
						call = null;
					}
					else
						log("Dial returned " + Convert.ToString(replyPending, 16), true);
				}
				else
				{
					log("MakeCall to " + Number, true);
					int result;

					// When no call is available, the line places the call itself. Only a positive
					// result is stored in replyPending.
					result = m_Line.makeCall(Number, 0);
					if (result > 0)
					{
						replyPending = result;
						log("MakeCall Result = " + Convert.ToString(replyPending, 16));
					}
				}
				// After the reply, a missing current call is polled for up to 10 × 100 ms when
				// replyPending reads zero. Whatever call is then current is returned, with its
				// display ID forced if it is empty.
				if (replyPending > 0)
				{
					waitForReply();
					if (replyPending == 0 && m_CurrentCall == null)
					{
						log("CaltetixDevice.dial:  MakeCall succeeded, but no call.  Wait a bit...");
						for (int i = 10; i > 0 && m_CurrentCall == null; i--)
							System.Threading.Thread.Sleep(100);
					}
					if (m_CurrentCall != null)
					{
						call = m_CurrentCall;
						if (string.IsNullOrEmpty(call.Descriptor.CalledID))
							((MimeVio.CCall)call).forceID(
							getDisplayableNumber(dest, true));
					}
				}
			}
			catch(Exception e)
			{
				log("Dial Error: " + e.Message);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			// Runs after the monitor is released; a null result is only logged.
			if (call == null) log("Dial:  Returned call is NULL", true);
			return call;
		}

		/// <summary>
		/// Drops one call. It picks, in order, the active call, then the current call unless it is
		/// ringing, then the first call in m_Calls that is not held, ringing, pending transfer or
		/// suspended. Only that first eligible call is tried.
		/// </summary>
		public virtual void drop()
		{
			try
			{
				int nrc = 0;

				System.Threading.Monitor.Enter(this); // Added to protect CALTETIXDevice from cross thread issues when closing windows.

				// confPending is cleared on every drop, so a later ConsultWait no longer treats
				// the consult call as a conference addition.
				confPending = false;
				if (m_ActiveCall != null)
				{
					log("Dropping active call " + m_ActiveCall);
					// In this branch the dropped call is not added to m_dropList; the other
					// branches add it when the drop succeeds.
					nrc = m_ActiveCall.drop(null);
				}
				else if (m_CurrentCall != null && m_CurrentCall.State != CallStates.Offering)
				{
					log("Dropping current call " + m_CurrentCall);
					nrc = m_CurrentCall.drop(null);
					if (nrc > 0)
						m_dropList.Add(m_CurrentCall);
				}
				else
				{
					// Pick one from the list
					MimeVio.ICall call = null;
					bool foundCall = false;

					for (int i = 0; i < m_Calls.Count; i++)
					{
						call = (MimeVio.ICall)m_Calls[i];
						if (call.State != CallStates.OnHold &&
							call.State != CallStates.Offering &&
							call.State != CallStates.Offering &&
							call.State != CallStates.OnHoldPendTransfer &&
							call.State != CallStates.Suspended)
						{
							log("Dropping call " + call);
							nrc = call.drop(null);
							if (nrc > 0)
							{
								m_dropList.Add(call);
								foundCall = true;
							}
							break;
						}
					}
					if (!foundCall)
					{
						log("CaltetixDevice.drop:  Unable to find suitable call to drop");
					}
				}
				// A positive result is stored in replyPending for a later waitForReply. This
				// method does not wait itself.
				if (nrc > 0)
				{
					this.replyPending = nrc;
					log(String.Format("CaltetixDevice.drop result 0x{0}", nrc));
				}
				else
				{
					log(String.Format("CaltetixDevice.drop failed 0x{0}", Convert.ToString(nrc, 16)));
				}
			}
			catch(Exception e)
			{
				log("Drop Error: " + e.Message);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Drops the call with the given handle. An unknown handle is logged in hex and falls back
		/// to drop(), which chooses a call by its own order.
		/// </summary>
		public virtual void drop(int callHandle)
		{
			MimeVio.ICall call = findCallByHandle(callHandle);

			if (call != null)
			{
				drop(call);
				return;
			}
			log("CaltetixDevice.drop: Unable to find call with handle " + Convert.ToString(callHandle, 16));
			drop();
		}

		/// <summary>
		/// The active or current call goes through drop() so its ordering and bookkeeping apply.
		/// Any other call is dropped directly without taking the monitor, and is recorded in
		/// m_dropList on success.
		/// </summary>
		public virtual void drop(MimeVio.ICall call)
		{
			if (call == m_ActiveCall || call == m_CurrentCall)
			{
				drop();
				return;
			}
			log(String.Format("Drop call {0}", call.ToString()));
			int nrc = call.drop(null);

			if (nrc > 0)
			{
				m_dropList.Add(call);
				this.replyPending = nrc;
				log(String.Format("CaltetixDevice.drop result 0x{0}", nrc));
			}
			else
			{
				log(String.Format("CaltetixDevice.drop failed 0x{0}", Convert.ToString(nrc, 16)));
			}
		}

		/// <summary>
		/// Clears fakeConsult and starts a transfer with number translation and consult watching
		/// enabled.
		/// </summary>
		public virtual ElriNia.CallDescriptor setupTransfer(string dest)
		{
			this.fakeConsult = false;
			return setupTransfer(dest, true);
		}

		public virtual ElriNia.CallDescriptor setupTransfer(string dest, bool translate)
		{
			return setupTransfer(dest, translate, true);
		}

		/// <summary>
		/// Starts a transfer only when there is an active call and no transfer in progress;
		/// otherwise nothing changes. It returns the consult call's descriptor, or null.
		/// </summary>
		private ElriNia.CallDescriptor setupTransfer(string dest, bool translate, bool waitForValid)
		{
			int nrc = 1; // Success

			try
			{
				System.Threading.Monitor.Enter(this); // Added to protect CALTETIXDevice from cross thread issues when closing windows.

				if (m_ActiveCall != null && m_XfrCall == null)
				{
					// The active call becomes the call being transferred. Both wait flags are set
					// before the request so that completion can be tracked.
					m_XfrCall = m_ActiveCall;
					m_ConsultCall = null;
					waitForConsult = true;
					waitCompleteTransfer = true;
					System.Threading.Thread.Sleep(100);
					log("Setup Transfer to " + dest);
					nrc = m_XfrCall.setupTransfer();
					int cnt = 0;
					try
					{
						if (nrc > 0)
						{
							// Polls up to 50 × 100 ms (5 s) while waitForConsult stays set, giving
							// the consult call time to appear.
							do
							{
								System.Threading.Thread.Sleep(100);
								cnt++;
							} while (cnt < 50 && waitForConsult);
						}
					}
					catch(Exception e)
					{
						log("Transfer Exception: " + e.Message);
					}
					// The consult call must be at dial tone. An empty dest leaves it there
					// undialed, which the dial path uses for internal held calls.
					if (m_ConsultCall != null && m_ConsultCall.State == CallStates.Dialtone)
					{
						if (dest.Length > 0)
						{
							((MimeVio.CCall)m_ConsultCall).forceID(
								getDisplayableNumber(dest,false));
							if (translate)
								dest = translateNumber(dest);
							log("Dialing Transfer Destination " + dest);
							replyPending = m_ConsultCall.dial(dest, 0);
							if (replyPending > 0)
							{
								if (waitForValid)
								{
									// ConsultWait runs on the thread pool with the translated
									// destination, after this method has released the monitor.
									// Both public overloads pass waitForValid as true.
									ThreadPool.QueueUserWorkItem(
										new WaitCallback(ConsultWait),dest);
								}
							}
						}
					}
					else
					{
						// Abort because we didn't get transfer call
						if (m_ConsultCall != null)
						{
							// Without a usable consult call, any partial consult call is dropped
							// and both transfer slots are cleared, which cancels the transfer.
							drop(m_ConsultCall);
							log("Xfer Quit: Consult Call State = " + callStateToText(m_ConsultCall.State));
						}
						m_ConsultCall = null;
						m_XfrCall = null;
					}
				}
			}
			catch(Exception e)
			{
				log("Transfer Error: " + e.Message);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}

			// Read after the monitor is released, so the returned descriptor reflects
			// m_ConsultCall at that moment.
			ElriNia.CallDescriptor ccall = null;

			if (m_ConsultCall != null)
				ccall = m_ConsultCall.Descriptor;

			return ccall;
		}

		/// <summary>
		/// Runs on a thread-pool thread without the monitor. It waits for the dial reply, then
		/// polls up to 500 × 10 ms (about 5 s) until the consult call has a trunk or is Proceeding,
		/// Ringback or Busy. consultingCall holds the last descriptor seen; it becomes null if
		/// m_ConsultCall disappears.
		/// </summary>
		internal void ConsultWait(object state)
		{
            ElriNia.CallDescriptor consultingCall = null;
			try
			{
				String dest = state as String;

				waitForReply();
				int cnt = 0;
                while (cnt++ < 500)
				{
					Thread.Sleep(10);
					if (m_ConsultCall != null)
					{
                        consultingCall = m_ConsultCall.Descriptor;
						if (consultingCall.Trunk > 0 ||
							consultingCall.State == CallStates.Proceeding ||
							consultingCall.State == CallStates.Ringback)
                            break;
						else if (consultingCall.State == CallStates.Busy)
							break;
					}
                    else
                        consultingCall = null;
				}
                // A non-null descriptor means the consult progressed or timed out while still
                // present. It is marked as a consult call and given the dialed string as its
                // called ID.
                if (consultingCall != null)
				{
					// Completed
                    log(String.Format("ConsultWait complete for call {0}", consultingCall));
                    consultingCall.IsConsultCall = true;
                    consultingCall.CalledID = dest;
					// During a conference setup, the consult call is linked as a child of the
					// conference call by handle.
					if (m_ConfCall != null && confPending)
					{ // Add to conference call
                        log(String.Format("ConsultWait:  Add call {0} to Conference", consultingCall));
                        m_ConfCall.Descriptor.AddChild(consultingCall.Handle);
						m_ConsultCall.Descriptor.IsChildCall = true;
					}
                    // waitCompleteTransfer is released here unless the call is already
                    // Conferenced; that case is handled after the trunk wait below.
                    if (consultingCall.State != CallStates.Conferenced)
                    {
                        log(String.Format("ConsultWait:  Reset waitCompleteTransfer with call {0}", consultingCall));
                        waitCompleteTransfer = false;
                    }
				}
				else if (m_XfrCall != null)
				{ // Unable to consult
					log(String.Format("ConsultWait:  Reset Transfer Call {0}", m_XfrCall));
					m_XfrCall = null;
					waitCompleteTransfer = false;
				}
			}
			catch(Exception e)
			{
				log("ConsultWait Error: " + e.Message);
			}
			// Cleared in every case, including after an exception, so waiters on waitForConsult
			// are released.
			waitForConsult = false;

            if (consultingCall != null)
			{
				try
				{
					if (consultingCall.Trunk > 0 && consultingCall.State == CallStates.Conferenced)
					{
						// Unfortunately, T2 doesn't give a call connected event until the call has been altered
						// due to a transfer.  This code will wait to allow the telco to alert the other side, then
						// drop out of TAPI.  The idea is to then mimic an answer by having RPOne so that the agent
						// is placed in talk.
	                    if (completeTransferWaitTime > 0)
						{
							Thread.Sleep(completeTransferWaitTime);
						}
						waitCompleteTransfer = false;
	                    // The state is checked again after the sleep, because the call may have
	                    // changed while this thread waited.
	                    if (consultingCall.State == CallStates.Conferenced)
						{ // Don't update, the call may already have been connected on a child
	                        log(String.Format("ConsultWait:  Update feature mask for {0}", consultingCall));
							UpdateFeatureMask(true);
						}
	                    else
	                    {
	                        log(String.Format("ConsultWait:  Skip update feature mask for {0}", consultingCall));
	                    }
					}
				}
				catch(Exception e)
				{
					log("ConsultWait:  Check trunk consult call error: " + e.Message);
				}
			}
		}

		/// <summary>
		/// Completes a pending transfer onto the consult call, or onto the current call if there is
		/// none. Both transfer slots are cleared whenever a transfer call and target exist, whether
		/// or not the request succeeds.
		/// </summary>
		public virtual void completeTransfer()
		{
			try
			{
				System.Threading.Monitor.Enter(this); // Added to protect CALTETIXDevice from cross thread issues when closing windows.

				int nrc = 0;
				MimeVio.ICall target = m_ConsultCall;

				if (target == null)
					target = m_CurrentCall;
				if (target != null)
				{
					if (m_XfrCall != null)
					{
						// Uses the normal path only when the original call is held pending
						// transfer and the target is ringing or connected. CtiManager.keyTransfer
						// then chooses between pressing the Transfer key and calling
						// completeTransfer.
						if (m_XfrCall.State == CallStates.OnHoldPendTransfer &&
							(target.State == CallStates.Ringback || target.State == CallStates.Connected))
						{
							log(String.Format("CaltetixDevice.CompleteTransfer of {0} to {1}", m_XfrCall, target)); 
							if (CtiManager.keyTransfer)
							{
								log("Attempt transfer via KeyPress(Transfer)");
								KeyPress(ButtonIds.Transfer);
							}
							else
							{
								nrc = m_XfrCall.completeTransfer(target);
								if (nrc < 0)
								{
									log("CaltetixDevice.CompleteTransfer Error: 0x" + Convert.ToString(nrc, 16));
								}
							}
							m_ConsultCall = null;
							m_XfrCall = null;
						}
						else
						{
							// In any other state the Transfer key is pressed anyway.
							log(String.Format("Transfer invalid state to complete transfer of {0} to {1}", m_XfrCall, target));
							log("Attempt transfer via KeyPress(Transfer)");
							KeyPress(ButtonIds.Transfer);
							m_ConsultCall = null;
							m_XfrCall = null;
						}
					}
					else
					{
						log("CaltetixDevice.CompleteTransfer:  No transfer call");
					}
				}
				else
				{
					log("CaltetixDevice.CompleteTransfer:  No consult call");
				}
			}
			catch(Exception e)
			{
				log("Complete Transfer Error: " + e.Message);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Cancels a transfer. It uses m_XfrCall, or else the first call in m_Calls held pending
		/// transfer.
		/// </summary>
		public virtual void stopTransfer()
		{
			try
			{
				System.Threading.Monitor.Enter(this); // Added to protect CALTETIXDevice from cross thread issues when closing windows.

				log("CaltetixDevice.stopTransfer");
				MimeVio.ICall call = m_XfrCall;

				if (call == null)
				{
					for (int i = 0; i < m_Calls.Count; i++)
					{
						if ((m_Calls[i] as MimeVio.ICall).State == CallStates.OnHoldPendTransfer)
						{
							call = (m_Calls[i] as MimeVio.ICall);
							break;
						}
					}
				}
				if (call != null)
				{
					if (call.Address > 0 && call.Address < 250)
					{ // Real Call via line key
						log("StopTransfer via key press of line key " + call.Address.ToString());
						// Address N maps to LineKey1 + (N - 1), the same key that answer() derives
						// from key number N + 27. Addresses 1 to 249 are treated as line keys and
						// anything else as a phantom call.
						ButtonIds keyId = ButtonIds.LineKey1 + (call.Address - 1);
						KeyPress(keyId);
					}
					else
					{ // Phantom Call
						// Drops the consult call, then waits while m_ConsultCall stays set, for up
						// to 16 × 100 ms (1.6 s). The original call is then retrieved if it is not
						// already connected.
						int count = 0;
						if (m_ConsultCall != null)
						{
							log("StopTransfer: Drop consult call " + m_ConsultCall.ToString());
							drop(m_ConsultCall);
						}
						while(m_ConsultCall != null)
						{
							System.Threading.Thread.Sleep(100);
							count++;
							if (count > 15)
								break;
						}
						if (call.State != CallStates.Connected)
						{
							log("StopTransfer: Unhold original call " + call.ToString());
							unhold(call);
						}
					}
				}
			}
			catch(Exception e)
			{
				log("StopTransfer Error: " + e.Message);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Starts or extends a conference from the active call and dials dest on the resulting
		/// consult call. It returns the consult call's descriptor, or null.
		/// </summary>
		public virtual ElriNia.CallDescriptor setupConference(string dest)
		{
			try
			{
				System.Threading.Monitor.Enter(this); // Added to protect CALTETIXDevice from cross thread issues when closing windows.

				MimeVio.ICall consult = null;
				if (m_ActiveCall != null)
				{
					if (m_ConfCall != null)
					{
						// When a conference call already exists, the line only prepares to add
						// another party.
						replyPending = m_Line.prepareAddToConference(m_ConfCall);
						if (replyPending > 0)
						{
							log(String.Format("PrepareAddToConference result: {0}", Convert.ToString(replyPending, 16)));
						}
					}
					else
					{
						waitForConsult = true;
						log(String.Format("CaltetixDevice.SetupConference to {0}", dest));
						int result = m_Line.setupConference(m_ActiveCall, 4); // KIRK_2_0 = 4
						replyPending = result;
						// A negative result returns null at once; finally still releases the
						// monitor.
						if (result < 0)
						{
							log("Error setting up conference call: " + Convert.ToString(result, 16));
							return null;
						}
						else
						{
							log(String.Format("SetupConference result: {0}", Convert.ToString(replyPending, 16)));
						}
					}
					waitForReply();

					int count = 0;

					try
					{
						// Polls the line up to 50 × 100 ms (5 s) for a consult call at dial tone.
						while (count < 50)
						{
							System.Threading.Thread.Sleep(100);
							count++;
							consult = m_Line.getConsultCall();
							if (consult != null && consult.State == CallStates.Dialtone)
								break;
						}
					}
					catch(Exception e)
					{
						log("Conference Exception: " + e.Message);
					}
					if (m_ConfCall == null)
					{ // We need to find a new call
						m_ConfCall = m_Line.getConferenceCall();
					}
					// Something else can cause the consult call to drop/re-generate
					// we need to watch for this condition and avoid sending a TAPI dial
					if (consult == null)
						consult = m_ConsultCall;
					if (consult == null)
						return (null);

					// Only a consult call at dial tone is dialed. An empty dest leaves it
					// undialed, and m_ConsultCall is not updated in that case.
					if (consult.State == CallStates.Dialtone)
					{
						consult.Descriptor.IsConsultCall = true;
						if (!string.IsNullOrEmpty(dest))
						{
							((MimeVio.CCall)consult).forceID(
								getDisplayableNumber(dest,false));
							dest = translateNumber(dest);
							log("CaltetixDevice.SetupConference:  Dial " + dest);
							int nrc = consult.dial(dest, 0);
							if (nrc > 0)
							{
								// On a successful dial, the call becomes m_ConsultCall and
								// confPending is set before ConsultWait is queued, so ConsultWait
								// adds it to the conference.
								m_ConsultCall = consult;
								confPending = true;
								waitForReply();
								ThreadPool.QueueUserWorkItem(
									new WaitCallback(ConsultWait),dest);
							}
							else
							{
								waitForConsult = false;
							}
							if (m_ConfCall == null)
							{
								m_ConfCall = m_Line.getConferenceCall();
							}
						}
					}
					else
					{
						log("CaltetixDevice.SetupConference:  Unexpected consult state " + consult.State.ToString());
						// A consult call in any other state is dropped and forgotten.
						drop(consult);
						m_ConsultCall = null;
						log("Conference Quit: Consult Call State = " + callStateToText(consult.State));
					}
				}
				else
				{
					log("No active Call for Conference");
				}
			}
			catch(Exception e)
			{
				log("SetupConference Error: " + e.Message);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			if (m_ConsultCall != null)
				return m_ConsultCall.Descriptor;
			return null;
		}

		public virtual ElriNia.CallDescriptor extendConference(String dest)
		{
			return setupConference(dest);
		}

		/// <summary>
		/// Joins the active call into the existing conference and returns true only on a positive
		/// reply. m_ConsultCall is cleared whether or not the join succeeds.
		/// </summary>
		public virtual bool addToConference()
		{
			bool result = false;

			try
			{
				System.Threading.Monitor.Enter(this); // Added to protect CALTETIXDevice from cross thread issues when closing windows.

				if (m_ActiveCall != null)
				{
					if (m_ConfCall != null)
					{
						try
						{
							log("AddToConference: " + m_ActiveCall);
							int nrc;
							nrc = m_ConfCall.addToConference(m_ActiveCall);
							m_ConsultCall = null;
							if (nrc > 0)
                                result = true;
							else
								log("AddToConference Error: " + Convert.ToString(nrc, 16));
						}
						catch (Exception e)
						{
							log("AddToConference Error: " + e.Message);
						}
					}
					else
						log("AddToConference:  No Conference Call");
				}
				else
				{
					log("AddToConference:  No active call");
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return (result);
		}

		/// <summary>
		/// Holds the active call, or else the current call if it is connected. Otherwise nothing
		/// happens.
		/// </summary>
		public virtual void hold()
		{
			if (m_ActiveCall != null)
			{
				hold(m_ActiveCall);
				return;
			}
			if (m_CurrentCall != null && m_CurrentCall.State == ElriNia.CallStates.Connected)
			{
				hold(m_CurrentCall);
			}
		}

		/// <summary>
		/// An unknown handle is ignored without logging.
		/// </summary>
		public virtual void hold(int callHandle)
		{
			MimeVio.ICall call = findCallByHandle(callHandle);

			if (call != null)
			{
				hold(call);
			}
		}

		public virtual void hold(MimeVio.ICall call)
		{  
			try
			{
				System.Threading.Monitor.Enter(this); // Added to protect CALTETIXDevice from cross thread issues when closing windows.

				// With UseParkForHold, a trunk call is parked instead of held. Otherwise the hold
				// reply is left in replyPending for the caller to wait on.
				if (call.Trunk > 0 && CtiManager.UseParkForHold)
				{
					this.log("Park Hold call " + call);
					this.park(String.Empty);
				}
				else
				{
					log("Holding call " + call);
					this.replyPending = call.hold();
				}
			}
			catch(Exception e)
			{
				log("Hold Error: " + e.Message);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Retrieves the current call only when it is held or held pending transfer.
		/// </summary>
		public virtual void unhold()
		{
			if (m_CurrentCall != null)
			{
				if (m_CurrentCall.State == CallStates.OnHold || m_CurrentCall.State == CallStates.OnHoldPendTransfer)
				{
					unhold(m_CurrentCall);
				}
			}
		}

		public virtual void unhold(int callHandle)
		{
			MimeVio.ICall call = findCallByHandle(callHandle);

			if (call != null)
			{
				unhold(call);
				return;
			}
			log("CaltetixDevice.unhold:  Unable to find TAPI call for handle " + Convert.ToString(callHandle, 16));
		}

		/// <summary>
		/// Retrieves a held, conferenced or parked call. When holding is enabled and another
		/// current call exists, that call is cleared first so the retrieved call can take over.
		/// </summary>
		public virtual void unhold(MimeVio.ICall call)
		{
			try
			{
				System.Threading.Monitor.Enter(this); // Added to protect CALTETIXDevice from cross thread issues when closing windows.

				if (((int)m_FeatureMask & (int)TelephonyFeatures.Hold) != 0 && m_CurrentCall != null)
				{ // Drop current non-connected call
					MimeVio.ICall preCall = m_CurrentCall;
					int i;

					// If the call being retrieved is already active, the method returns at once;
					// finally still releases the monitor.
					if (m_ActiveCall == call)
					{ // Ignore, user is in the midst of selecting
						log(String.Format("Unhold:  call is already connected {0}", call));
						return;
					}
					else if (replyPending > 0)
					{
						waitForReply();
					}
					else
					{
						log("Drop call " + preCall + " before unhold");
						drop();
						waitForReply();
					}
					for (i = 0; preCall.State != CallStates.Idle && i < 20; i++)
					{
						try
						{
							System.Threading.Thread.Sleep(100);
						}
						catch
						{}
					}
					// Occasionally (random), this call doesn't come back
					System.Threading.Thread.Sleep(200);

					// A call that is still current after the wait is only logged; the retrieval
					// continues.
					if (preCall == m_CurrentCall)
					{
						log("Unable to drop call " + preCall);
					}
				}
				// A child of a conference is retrieved by retrieving the conference call itself.
				if (call.ChildCall && m_ConfCall != null)
				{
					log("Unhold conference call");
					replyPending = m_ConfCall.unhold();
					if (replyPending > 0 && autoHeadset && headsetKey > 0)
					{ // Away Mode
						waitForReply();
						log("unhold:  Press headset key");
						keyPress(headsetKey);
					}
					return;
				}
				if (call.State == CallStates.Suspended)
				{ // Virtual call appearance needs to be unparked first, not held first
                    if (!string.IsNullOrEmpty(call.ParkLocation))
					{
						// With m_IPK2 set, the device-level unpark is used. Otherwise the call is
						// marked OnHold with its handle zeroed before the call-level unpark.
						if (m_IPK2)
						{
							unpark(call.ParkLocation);
						}
						else
						{
							call.State = CallStates.OnHold;
							int preHandle = call.CallHandle;
							call.CallHandle = 0;
							log("Unparking call " + call + " from " + call.ParkLocation);
							replyPending = call.unpark(call.ParkLocation);

	                        if (replyPending > 0)
	                        {
	                            // After a successful unpark, the device owning the call's trunk
	                            // drops its park linkage. preHandle is compared with the call's
	                            // handle afterwards to log whether the call came back under a new
	                            // handle.
	                            CALTETIXDevice op = CtiManager.FindDeviceForTrunk(call.Trunk);

	                            if (op != null)
	                            {
	                                log("CaltetixDevice.unhold:  Remove park linkage for " + call.ToString());
	                                op.RemoveParkLinkage();
	                            }
							    waitForReply();

							    int newHandle = ((MimeVio.CCall)call).GetHCall();
							    if (newHandle != preHandle)
							    {
								    log("CaltetixDevice.unhold:  New call handle " + Convert.ToString(newHandle, 16)
									    + " for call " + call);
							    }
							}
	                        else
	                        {
	                            log("CALTETIXDevice.unhold: failed to un-park. rc = " + replyPending);
	                            // On a failed unpark, the parked trunks are checked against this
	                            // call.
	                            CheckParkedTrunks(call);
	                        }
						}
					}
                    else
                    {
                        log("CaltetixDevice.unhold:  No park location to use for call " + call.Descriptor);
                    }
				}
				else
				{
					log("TAPI Unhold of call " + call);
					replyPending = call.unhold();
					if (replyPending > 0 && autoHeadset && headsetKey > 0)
					{ // Away Mode
						waitForReply();
						log("unhold:  Press headset key");
						keyPress(headsetKey);
					}
				}
			}
			catch(Exception e)
			{
				log("Unhold Error: " + e.Message);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Blind transfer with number translation enabled.
		/// </summary>
		public virtual void blindTransfer(string dest)
		{
			blindTransfer(dest, true);
		}
		#endregion
	}
	#endregion
}
