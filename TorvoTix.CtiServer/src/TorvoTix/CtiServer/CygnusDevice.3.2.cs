/*
 * Turns per-key call state notifications from the telephony layer into CallDescriptor updates for
 * this device, with one handler for each state. Each handler takes CtiLock and finds, reuses or
 * adds the descriptor for the key number and call kind. It then updates shared fields such as
 * pendingCall, m_curCall, m_actCall, m_consultCall, m_confCall, pageCall and voCall, calls
 * UpdateFeatureMask and queues a StateChanged event. pendingCall holds a disconnected descriptor
 * that a later dial tone, offering or proceeding handler can reuse instead of adding a new one.
 * Delayed work (conference wait, deferred delete, unknown wait, state refresh) is handed to the
 * thread pool rather than done under the lock. Most handlers log any exception and do not rethrow
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Net.Sockets;
using System.Threading;
using BraviRia;
using ElriNia;
using TorvoTix.UdpEvent;
using BELNETIA.Constants;
using TorvoTix.CtiServer;
using Localization;

namespace TorvoTix.CtiServer
{
	public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
	{
		#region Call State Handlers

		/// <summary>
		/// Handles dial tone on a key. It finds or builds an outbound descriptor and, unless the
		/// tone belongs to a conference being built, marks it DialTone, makes it current and queues
		/// an event.
		/// </summary>
		private void OnCallStateDialTone(int keyNumber, int callKind)
		{
			// Decides whether the state change and event at the end happen; reusing a live pending
			// call turns it off.
			bool bNewCall = true;
			CallDescriptor cd = null;

			lock (CtiLock)
			{
				try
				{
					bNewCall = true;
					cd = FindCallByAddress(keyNumber, callKind);
					if (null == cd)
					{
						//First try to reuse pendingCall
						if (null == pendingCall)
						{
							cd = AddCall(keyNumber, callKind);
						}
						else
						{
							// The pending call is taken out of pendingCall and moved to this key
							// and kind, so it is no longer held as pending.
							cd = pendingCall;
							pendingCall = null;
							cd.Kind = callKind;
							cd.Address = keyNumber;
							bNewCall = false;
							Log("OnCallStateDialtone Reuse existing call {0}", cd);
							// Only a pending call that had already ended counts as new. For
							// example, a pending call in Disconnected gets DialTone and an event,
							// while one still in Dialing keeps its state and gets no event.
							if (CallStates.Disconnected == cd.State || CallStates.Idle == cd.State)
							{
								bNewCall = true;
							}
						}

						// lastDialed is used once: it is copied to this call and cleared, so a
						// later call does not pick it up.
						if (!string.IsNullOrEmpty(lastDialed))
						{
							cd.CalledID = lastDialed;
							lastDialed = string.Empty;
						}
						cd.Outbound = true;

						// If add conference flag is true this is the dial tone when we are 
						// adding participants to a conference call.  Don't fire any events.
						if (confPending)
						{
							// While a conference is being built, the call gets Unknown and is
							// hidden, and no event fires here; ConfWait gets the descriptor on a
							// pool thread and runs outside this handler.
							cd.State = CallStates.Unknown;
							Log("OnCallStateDialtone:  Defer event with ConfPending for call {0}", cd);
							bNewCall = false;
							cd.IsHidden = true;
							ThreadPool.QueueUserWorkItem(ConfWait, cd);
						}
						else if (waitForConsult)
						{
							Log("OnCallStateDialtone:  Set call {0} as consult", cd);
							m_consultCall = cd;
							cd.IsConsultCall = true;
						}
					}
					else if (CallStates.HoldPendingTransfer == cd.State || CallStates.HoldPendingConference == cd.State)
					{
						// If any call is already in DialTone, this event is a repeat and is
						// dropped with no change; otherwise bNewCall is still true and the held
						// call moves to DialTone below.
						foreach (CallDescriptor call in m_calls)
						{
							if (call.State == CallStates.DialTone)
							{
								Log("OnCallStateDialTone Ignore duplicate on key {0} for call {1}", keyNumber, call);
								return;
							}
						}
					}
					// Also reached for a found call in another state, which is moved to DialTone
					// as well.
					if (bNewCall && cd != null)
					{
						cd.State = CallStates.DialTone;

						cd.IsRecalling = false;
						cd.RedirectingID = string.Empty;
						cd.RedirectingName = string.Empty;
						cd.Outbound = true;
						if (cd.IsHidden)
						{
							Log("OnCallStateDialtone Reset Hidden flag for {0}", cd);
							cd.IsHidden = false;
						}

						// Catches a found call that is still the pending call; a reused pending
						// call was already cleared above.
						if (cd == pendingCall)
						{
							Log("OnCallStateDialtone:  Clear pending call");
							pendingCall = null;
						}

						m_curCall = cd;

						// pagePending is a one-shot flag: the first dial tone after it is set
						// becomes pageCall.
						if (pagePending)
						{
							pageCall = cd;
							pagePending = false;
							Log("OnCallStateDialTone:  Set call {0} as page call", cd);
						}
						Log(string.Format("OnCallStateDialTone call {0}", cd.ToString()));
						UpdateFeatureMask();
						// Repeats the consult marking for calls that were found rather than
						// created, which the earlier block does not reach.
						if (waitForConsult)
						{
							m_consultCall = cd;
							cd.IsConsultCall = true;
						}
						QueueEvent(new DevEventArgs(this, DevEventType.StateChanged, new CallStateArgs(cd)));
					}
				}
				catch (Exception ex)
				{
					Log("OnCallStateDialTone Error: " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Handles a disconnect on a key. It either drops a conference party's key or marks the
		/// call Disconnected, may keep it as pendingCall for reuse, and queues an event.
		/// </summary>
		private void OnCallStateDisconnected(int keyNumber, int callKind)
		{

			lock (CtiLock)
			{
				try
				{
					// This may be a call on a conferenced party.  Get the CallDescriptor and remove it from the list.
					if (callKind == (int)BraviRia.CTI_SERVICE_CALL_KIND.CTI_SERVICE_CALL_KIND_OUTGOING && m_confKeys.Contains(keyNumber))
					{
						m_confKeys.Remove(keyNumber);
						if (m_confKeys.Count == 0 && null != m_confCall)
						{
							DeleteCall(m_confCall);
						}
					}
					else
					{
						CallDescriptor cd = FindCallByAddress(keyNumber, callKind);
						if (null != cd)
						{
							Log("OnCallStateDisconnected call {0}", cd);
							// When an offering call disconnects while a different call is pending,
							// the older pending call is deleted so this one can take the slot.
							if (null != pendingCall && pendingCall != cd && cd.State == CallStates.Offering)
							{
								Log("OnCallStateDisconnected:  Deleting current pending call {0}", pendingCall);
								DeleteCall(pendingCall);
							}

							// Chooses whether to keep the call as pendingCall: offering calls,
							// dialing calls with no trunk, the consult call unless Busy, and
							// connected calls that are parked (parker or a ParkLocation). Any
							// other call is not kept.
							if (null == pendingCall)
							{
								if (cd.State == CallStates.Offering)
								{
									Log("OnCallStateDisconnected:  Set {0} as Pending Call", cd);
									pendingCall = cd;
								}
								else if (cd.State == CallStates.Dialing && cd.Trunk <= 0)
								{
									Log("OnCallStateDisconnected:  Set {0} as Pending Call", cd);
									pendingCall = cd;
								}
								else if (cd == m_consultCall && cd.State != CallStates.Busy)
								{
									Log("OnCallStateDisconnected:  Set Consult call {0} as Pending Call", cd);
									pendingCall = cd;
								}
								else if (cd.State == CallStates.Connected)
								{
									if (cd == parker || !string.IsNullOrEmpty(cd.ParkLocation))
									{
										Log("OnCalLStateDisconnected:  Set parked call {0} as Pending Call", cd);
										pendingCall = cd;
									}
								}

							}

							// A parked call keeps ParkHeld, is not held as pending, and gets its
							// address shifted as in OnCallStateParkHold; for example 5 becomes
							// 1005, and 1005 is left as it is.
							if (cd.State == CallStates.ParkHeld)
							{
								Log("OnCallStateDisconnected:  Ignore disconnect for parked call {0}", cd);
								if (cd == pendingCall)
								{
									pendingCall = null;
								}
								if (cd.Address < 1000)
								{
									cd.Address += 1000;
								}
							}
							else
							{
								cd.State = CallStates.Disconnected;
							}
							cd.IsRecalling = false;
							cd.RedirectingID = string.Empty;
							cd.RedirectingName = string.Empty;

							// When another descriptor shares this call's trunk, this one is hidden
							// so the call shows once.
							if (cd.Trunk > 0)
							{
								CallDescriptor dup = FindDuplicateCall(cd);
								if (null != dup && !cd.IsHidden)
								{
									Log("OnCallStateDisconnected Hide Duplicate on address {0}", cd.Address);
									cd.IsHidden = true;
								}
							}
							// Only a visible call becomes the current call.
							if (!cd.IsHidden)
							{
								m_curCall = cd;
							}
							if (cd == m_actCall)
							{
								m_actCall = null;
							}
							// DeleteWait gets the pending descriptor on a pool thread and runs
							// outside this handler, so the call stays in place until then.
							if (cd == pendingCall)
							{
								ThreadPool.QueueUserWorkItem(DeleteWait, cd);
							}
							QueueEvent(new DevEventArgs(this, DevEventType.StateChanged, new CallStateArgs(cd)));
						}
						else
						{
							Log("OnCallStateDisconnected:  No call for key {0} kind {1}", keyNumber, callKind);
						}
					}
				}
				catch (Exception ex)
				{
					Log("OnCallStateDisconnected Error: " + ex.Message);
				}
				// Runs under the lock even when the try block threw.
				UpdateFeatureMask();
			}
		}

		/// <summary>
		/// Handles idle on a key. It drops idle events the switch contradicts, leaves parked and
		/// pending calls in place, deletes other calls, and may finish voicemail playback.
		/// </summary>
		private void OnCallStateIdle(int keyNumber, int callKind)
		{
			lock (CtiLock)
			{
				// Captured before the try, so the voicemail finish step still runs after an
				// exception, unless an inbound call going idle clears it below.
				bool playingVM = m_vmPlaying;
				try
				{
					CallDescriptor cd = FindCallByAddress(keyNumber, callKind);
					if (null != cd)
					{
						//Ignore false idle if the switch still reports the call as active.
						if (cd.State == CallStates.Connected || cd.State == CallStates.Offering || cd.State == CallStates.Ringback)
						{
							// For calls still Offering, Connected or Ringback, the switch is asked
							// for the key's state. A reply of Connected or Ringback drops this
							// event, with no state change and no voicemail finish.
							int state = (int)CallStates.Idle;
							m_telBasic.GetCallState(keyNumber, callKind, out state);
							if (state == (int)CallStates.Connected ||
								state == (int)CallStates.Ringback)
							{
								Log("Ignore false OnCallStateIdle for {0}", cd);
								return;
							}
						}
						Log(string.Format("OnCallStateIdle call {0}", cd.ToString()));
						// A parked call keeps ParkHeld and only stops being the current call.
						if (cd.State == CallStates.ParkHeld)
						{
							Log("OnCallStateIdle:  Ignore idle for parked call {0}", cd);
							if (cd == m_curCall)
							{
								m_curCall = null;
							}
							UpdateFeatureMask(true);
						}
						else
						{
							cd.State = CallStates.Idle;

							if (cd == m_curCall)
							{
								m_curCall = null;
							}

							if (cd == voCall)
							{
								voCall = null;
							}

							// The pending call is not passed to DeleteCall here, so it stays
							// available for a later handler to reuse.
							if (cd != pendingCall)
							{
								DeleteCall(cd);
							}
							else
							{
								Log("OnCallStateIdle:  Defer delete of pending call");
							}
							// An inbound call ending clears the flag, so
							// OnFinishPlayingVmMessageHandler is not called for it.
							if (cd.Inbound)
							{
								playingVM = false;
							}
						}
					}
					else
					{
						Log("OnCallStateIdle for key {0} kind {1}", keyNumber, callKind);
						// With no descriptor for an off-hook kind but one for the on-hook kind on
						// the same key, RefreshCallStates is queued on the pool with 500 as its
						// argument.
						if (callKind == (int)BraviRia.CTI_SERVICE_CALL_KIND.CTI_SERVICE_CALL_KIND_OFF_HOOK)
						{
							//Try to recover from missed CallIdle events on the consult call.
							cd = FindCallByAddress(keyNumber, (int)BraviRia.CTI_SERVICE_CALL_KIND.CTI_SERVICE_CALL_KIND_ON_HOOK);
							if (null != cd)
							{
								Log("OnCallStateIdle invoke RefreshCallStates for {0}", cd);
								ThreadPool.QueueUserWorkItem(RefreshCallStates, 500);
							}
						}
						else if (null != m_curCall)
						{
							UpdateFeatureMask(true);
						}
					}
				}
				catch (Exception ex)
				{
					Log("OnCallStateIdle Error: " + ex.Message);
				}
				if (playingVM)
				{
					OnFinishPlayingVmMessageHandler();
				}

			}
		}

		/// <summary>
		/// Handles an incoming offering. It finds, reuses or adds a descriptor, reads trunk and
		/// caller data, hides duplicates, sets Offering, queues an event and then calls
		/// OnCallInfoStateReasonQ.
		/// </summary>
		private void OnCallStateOffering(int keyNumber, int callKind, int callFeature)
		{

			// A zero feature value is a phantom call on a line appearance, and is ignored.
			if (callFeature == 0)
			{
				Log("Ignore Offering call on key {0} with null callFeature", keyNumber);
				return;
			}

			lock (CtiLock)
			{
				try
				{
					// callFeature is a bit set; only the Redirect bit is read below.
					CallFeatures callFeatures = (CallFeatures)callFeature;
					CallDescriptor cd = FindCallByAddress(keyNumber, callKind);
					if (null != cd)
					{
						// The descriptor found sits under another key number, so it is moved to
						// this key and kind.
						if (cd.Address != keyNumber)
						{
							Log("OnCallStateOffering:  Switch call address to {0} for call {1}", keyNumber, cd);
							cd.Address = keyNumber;
							cd.Kind = callKind;
						}
						else if (cd == pendingCall)
						{
							// A pending call that rings again on the same key is deleted, and a
							// fresh descriptor is chosen below.
							Log("OnCallStateOffering:  Delete pending call {0} with new offering on key", cd);
							DeleteCall(cd);
							cd = null;
						}
						else if (pendingCall != null && cd.IsHidden)
						{
							// A hidden call on this key is replaced by the pending call, whose
							// consult flag, called party and redirecting data are cleared for the
							// new call.
							Log("OnCallStateOffering: Reuse Pending call {0} for hidden call {1}", pendingCall, cd);
							DeleteCall(cd);
							cd = pendingCall;
							cd.Address = keyNumber;
							cd.Kind = callKind;
							cd.IsConsultCall = false;
							cd.CalledID = string.Empty;
							cd.CalledName = string.Empty;
							cd.RedirectingID = string.Empty;
							cd.RedirectingName = string.Empty;
							pendingCall = null;
						}

					}
					// A new descriptor is needed when none was found or the found one is
					// Connected.
					if (null == cd || CallStates.Connected == cd.State)
					{
						// Only pendingCall is cleared here. If no call was found, cd stays null
						// and the rest of the handler is skipped.
						if ((null != pendingCall) && (keyNumber == pendingCall.Address) && (callKind == pendingCall.Kind))
						{
							Log("OnCallStateOffering:  Clear Pending delete of call {0}", pendingCall);
							pendingCall = null;
						}
						else
						{
							// A pending call is reused only if it never connected and sits at
							// address 0, 250 or 251; any other case adds a new inbound descriptor.
							if ((null != pendingCall) && (!pendingCall.HasBeenConnected) &&
								((pendingCall.Address == 0) || (pendingCall.Address == 250) || (pendingCall.Address == 251)))
							{
								//We've got a pending call that hasn't been connected
								cd = pendingCall;
								cd.Address = keyNumber;
								cd.Kind = callKind;
								pendingCall = null;
								Log("OnCallStateOffering:  Reuse pending call {0}", cd);
							}
							else
							{
								cd = AddCall(keyNumber, callKind);
								cd.Outbound = false;
								Log("OnCallStateOffering:  Add call {0}", cd);
							}
						}
					}

					if (null != cd)
					{
						if (cd.IsHidden)
						{
							Log("OnCallStateOffering Reset Hidden flag for {0}", cd);
							cd.IsHidden = false;
						}
						if (null != pendingCall && cd.Equals(pendingCall))
						{
							Log("OnCallStateOffering:  Clear Pending delete of call {0}", pendingCall);
							pendingCall = null;
						}
						// The trunk is looked up only while unknown; the error code is logged in
						// hex, so 255 logs as "ff". A new trunk value clears and refetches the
						// caller data.
						if (cd.Trunk <= 0)
						{
							int trunk;
							int err = m_telBasic.GetCallInfoStateTrunk(keyNumber, callKind, out trunk);
							if (0 != err)
							{
								Log("OnCallStateOffering Get Trunk Error: {0}", Convert.ToString(err, 16));
							}
							if (0 < trunk)
							{
								if (trunk != cd.Trunk)
								{
									cd.CallerID = string.Empty;
									cd.CallerName = string.Empty;
									GetCallerId(cd);
								}
								cd.Trunk = trunk;
								CallDescriptor dup = FindDuplicateCall(cd);
								// Of two descriptors on one trunk, the one at address 0, 250 or
								// 251 is hidden, gets this CanRedirect and gets its own event;
								// otherwise this call is hidden.
								if (null != dup)
								{
									if (0 == dup.Address || 250 == dup.Address || 251 == dup.Address)
									{
										dup.IsHidden = true;
										dup.CanRedirect = ((callFeatures & CallFeatures.Redirect) != 0);
										QueueEvent(new DevEventArgs(this, DevEventType.StateChanged, new CallStateArgs(dup)));
										Log("Hiding duplicate offering call on {0} for trunk {1}", dup, trunk);
									}
									else
									{
										cd.IsHidden = true;
										Log("Hiding duplicate offering call on {0} for trunk {1}", cd, trunk);
									}
								}
							}
						}

						cd.State = CallStates.Offering;
						cd.IsRecalling = false;

						cd.RedirectingID = string.Empty;
						cd.RedirectingName = string.Empty;
						cd.IsValid = true;	// Offering means we have alerted

						// Unless m_showAll is set, a visible call on a key address from 1 to 249
						// with a Line or Loop lamp whose color is not 0x8000 is hidden unless
						// IsAlerting.
						if (!cd.IsHidden && !m_showAll && 0 < cd.Address && 250 > cd.Address)
						{
							KeyLamp lamp = FindLamp(cd.Address);
							if (null != lamp)
							{
								if (DeviceTypes.Line == lamp.KeyType ||
														DeviceTypes.Loop == lamp.KeyType)
								{
									if (0x8000 != (int)lamp.Color)
									{
										cd.IsHidden = !IsAlerting;
									}
								}
							}
						}
						if (!cd.IsHidden)
						{
							m_curCall = cd;
						}

						cd.CanRedirect = ((callFeatures & CallFeatures.Redirect) != 0);
						// Caller and called data are fetched only when still empty, so values read
						// earlier are kept.
						if (string.IsNullOrEmpty(cd.CallerID))
						{
							GetCallerId(cd);
						}
						if (string.IsNullOrEmpty(cd.CalledID))
						{
							GetCalledId(cd);
						}

						Log(string.Format("OnCallStateOffering call {0} with features {1}", cd.ToString(), callFeatures));
						UpdateFeatureMask();
						QueueEvent(new DevEventArgs(this, DevEventType.StateChanged, new CallStateArgs(cd)));
						// Runs after the state event is queued, for the same key and kind.
						OnCallInfoStateReasonQ(keyNumber, callKind);
					}

				}
				catch (Exception ex)
				{
					Log("OnCallStateOffering Error: " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Handles hold on a key. It finds or adds the descriptor, sets OnHold, clears it as the
		/// active and current call, hides it where needed and queues an event.
		/// </summary>
		private void OnCallStateOnHold(int keyNumber, int callKind)
		{
			lock (CtiLock)
			{
				try
				{
					CallDescriptor cd = FindCallByAddress(keyNumber, callKind);
					if (null == cd)
					{
						cd = AddCall(keyNumber, callKind);
					}
					if (null != cd)
					{
						cd.State = CallStates.OnHold;
						cd.IsRecalling = false;
						cd.RedirectingID = string.Empty;
						cd.RedirectingName = string.Empty;
						Log(string.Format("OnCallStateOnHold call {0}", cd.ToString()));
						if (cd == m_actCall)
						{
							m_actCall = null;
						}
						if (cd == m_curCall)
						{
							m_curCall = null;
						}
						// A call whose PreviousState is Unknown is hidden rather than shown on
						// hold.
						if (cd.PreviousState == CallStates.Unknown)
						{
							cd.IsHidden = true;
							Log(string.Format("OnCallStateOnHold:  Leave call hidden with previous state Unknown for {0}", cd.ToString()));
						}
						// When another descriptor shares the trunk, this held one is hidden.
						if (cd.Trunk > 0)
						{
							CallDescriptor dup = FindDuplicateCall(cd);
							if (null != dup && !cd.IsHidden)
							{
								Log(string.Format("OnCallStateOnHold Hide Duplicate on address {0}", cd.Address));
								cd.IsHidden = true;
							}
						}
						UpdateFeatureMask();

						QueueEvent(new DevEventArgs(this, DevEventType.StateChanged, new CallStateArgs(cd)));
					}
				}
				catch (Exception ex)
				{
					Log("OnCallStateOnHold Error: " + ex.Message);
				}
			}
		}


		/// <summary>
		/// Handles hold pending conference. The first call to arrive becomes the conference call
		/// and later calls become its children; a quick repeat on the connected conference call is
		/// debounced.
		/// </summary>
		private void OnCallStateOnHoldPendConf(int keyNumber, int callKind)
		{
			lock (CtiLock)
			{
				try
				{
					// Clearing this ends the dial tone deferral that OnCallStateDialTone applies
					// while a conference is being built.
					confPending = false;
					CallDescriptor cd = FindCallByAddress(keyNumber, callKind);
					if (null == cd)
					{
						cd = AddCall(keyNumber, callKind);
					}
					if (null != cd)
					{
						if (null == m_confCall)
						{
							Log("OnCallStateOnHoldPendConf:  Setting {0} as Conference call", cd);
							m_confCall = cd;
							cd.IsConferenceCall = true;
							AddChildrenToConference();
						}
						else if (!cd.Equals(m_confCall))
						{
							// A call in DialTone or already a child is not added here.
							if (cd.State != CallStates.DialTone && !m_confCall.HasChild(cd.Handle))
							{
								Log("OnCallStateOnHoldPendConf:  Add call {0} to Conference", cd);
								cd.IsChildCall = true;
								m_confCall.AddChild(cd.Handle);
							}
						}
						else if (cd.State == CallStates.Connected)
						{
							// Test for too short a duration, skip event if true
							TimeSpan span = DateTime.Now.Subtract(cd.LastStateChangeTime);
							if (span.TotalSeconds < 1)
							{
								Log("OnCallStateOnHoldPendConf:  Debounce conference state change");

								ThreadPool.QueueUserWorkItem(ConfDebounce, cd.LastStateChangeTime);
								return;
							}
						}

						cd.State = CallStates.HoldPendingConference;
						cd.IsRecalling = false;
						cd.RedirectingID = string.Empty;
						cd.RedirectingName = string.Empty;
						cd.IsHidden = false;
						if (cd == m_actCall)
						{
							m_actCall = null;
						}
						if (cd == m_curCall)
						{
							m_curCall = null;
						}
						// A call skipped above because it was in DialTone is added as a child
						// here, now that its state has changed.
						if (null != m_confCall && cd != m_confCall && !cd.IsChildCall)
						{
							cd.IsChildCall = true;
							m_confCall.AddChild(cd.Handle);
							Log("OnCallStateOnHoldPendConf:  Adding call {0} to Conference", cd);
						}
						Log(string.Format("OnCallStateOnHoldPendConf call {0}", cd.ToString()));
						UpdateFeatureMask();
						QueueEvent(new DevEventArgs(this, DevEventType.StateChanged, new CallStateArgs(cd)));
					}
				}
				catch (Exception ex)
				{
					Log("OnCallStateOnHoldPendConf Error: " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Handles hold pending transfer. It finds or adds the descriptor, sets
		/// HoldPendingTransfer, clears it as the current and active call, and queues an event.
		/// </summary>
		private void OnCallStateOnHoldPendingTransfer(int keyNumber, int callKind)
		{
			lock (CtiLock)
			{
				try
				{
					CallDescriptor cd = FindCallByAddress(keyNumber, callKind);
					if (null == cd)
					{
						cd = AddCall(keyNumber, callKind);
					}
					if (null != cd)
					{

						cd.State = CallStates.HoldPendingTransfer;

						cd.IsRecalling = false;
						cd.RedirectingID = string.Empty;
						cd.RedirectingName = string.Empty;
						if (cd == m_curCall)
						{
							m_curCall = null;
						}
						if (cd == m_actCall)
						{
							m_actCall = null;
						}
						Log(string.Format("OnCallStateOnHoldPendTransfer call {0}", cd.ToString()));
						UpdateFeatureMask();
						QueueEvent(new DevEventArgs(this, DevEventType.StateChanged, new CallStateArgs(cd)));
					}
				}
				catch (Exception ex)
				{
					Log("OnCallStateOnHoldPendTransfer Error: " + ex.Message);
				}
			}
		}
		/// <summary>
		/// Marks a given descriptor ParkHeld, shifts its address, clears it as the active call and
		/// queues an event. Any exception is dropped without logging.
		/// </summary>
		public void OnCallStateParkHold(CallDescriptor cd)
		{
			// Don't invoke a CTI API here.  It will cause the the idle event to come back.

			lock (CtiLock)
			{
				try
				{
					cd.State = CallStates.ParkHeld;
					// The shift runs once: 12 becomes 1012, and a second park leaves 1012 as it
					// is. The disconnect and idle handlers treat ParkHeld calls as still present.
					if (cd.Address < 1000)
					{
						cd.Address += 1000;
					}
					if (cd == m_actCall)
					{
						m_actCall = null;
					}
					Log(string.Format("OnCallStateParkHold call {0}", cd.ToString()));
					UpdateFeatureMask();
					QueueEvent(new DevEventArgs(this, DevEventType.StateChanged, new CallStateArgs(cd)));
				}
				catch (Exception)
				{
				}
			}
		}



		/// <summary>
		/// Handles proceeding on a key. It reuses a dialing call where it can, sets Proceeding
		/// unless the call is already at Ringback, and makes the call current and visible.
		/// </summary>
		private void OnCallStateProceeding(int keyNumber, int callKind)
		{
			lock (CtiLock)
			{
				try
				{
					CallDescriptor cd = FindCallByAddress(keyNumber, callKind);
					if (null == cd)
					{
						// For a negative key or on-hook kind, the first Dialing call is reused. It
						// takes this key only if the key is positive and not 250 or 251; otherwise
						// its address is kept.
						if (keyNumber < 0 || callKind == (int)BraviRia.CTI_SERVICE_CALL_KIND.CTI_SERVICE_CALL_KIND_ON_HOOK)
						{
							//Chamada sainte
							for (int i = 0; i < m_calls.Count; i++)
							{
								CallDescriptor call = m_calls[i];
								if (call.State == CallStates.Dialing)
								{
									cd = call;
									Log("OnCallStateProceeding:  Reuse call {0} for key {1}", cd, keyNumber);
									if (keyNumber > 0 && keyNumber != 250 && keyNumber != 251)
									{
										cd.Address = keyNumber;
										cd.Kind = callKind;
										break;
									}
									Log("OnCallStateProceeding:  Leaving key number unchanged for call");
									break;
								}
							}
						}
						else if (callKind == (int)BraviRia.CTI_SERVICE_CALL_KIND.CTI_SERVICE_CALL_KIND_OFF_HOOK)
						{
							// For an off-hook kind, the on-hook call on the same key is reused
							// only while in DialTone or Dialing.
							cd = FindCallByAddress(keyNumber, (int)BraviRia.CTI_SERVICE_CALL_KIND.CTI_SERVICE_CALL_KIND_ON_HOOK);
							if (null != cd)
							{
								if (cd.State == CallStates.DialTone || cd.State == CallStates.Dialing)
								{
									Log("OnCallStateProceeding:  Using primary call on key {0}", keyNumber);
								}
								else
								{
									cd = null;
								}
							}
						}
						if (null == cd)
						{
							cd = AddCall(keyNumber, callKind);
						}
					}
					if (null != cd)
					{
						// Ringback is not moved back to Proceeding, but the other updates below
						// still apply.
						if (cd.State == CallStates.Ringback)
						{
							Log("OnCallStateProceeding:  Ignore state change after Ringback for call {0}", cd);
						}
						else
						{
							cd.State = CallStates.Proceeding;
						}

						cd.IsRecalling = false;
						cd.RedirectingID = string.Empty;
						cd.RedirectingName = string.Empty;
						cd.IsValid = true;

						if (cd.IsHidden)
						{
							Log("OnCallStateProceeding Reset Hidden flag for {0}", cd);
							cd.IsHidden = false;
						}
						m_curCall = cd;
						Log(string.Format("OnCallStateProceeding call {0}", cd.ToString()));
						UpdateFeatureMask();
						QueueEvent(new DevEventArgs(this, DevEventType.StateChanged, new CallStateArgs(cd)));
					}
				}

				catch (Exception ex)
				{
					Log("OnCallStateProceeding Error: " + ex.Message);
				}
			}

		}

		/// <summary>
		/// Handles ringback on a key. It reuses the first Proceeding call when none is found, sets
		/// Ringback or RemoteAlerting, treats the call as outbound and fills in the called party.
		/// </summary>
		private void OnCallStateRingBack(int keyNumber, int callKind)
		{
			lock (CtiLock)
			{
				try
				{
					CallDescriptor cd = FindCallByAddress(keyNumber, callKind);
					if (null == cd)
					{
						for (int i = 0; i < m_calls.Count; i++)
						{
							if (CallStates.Proceeding == m_calls[i].State)
							{
								cd = m_calls[i];
								Log("OnCallStateRingback:  Reuse call {0} for key {1}", cd, keyNumber);
								// A negative key leaves the reused call's address and kind
								// unchanged.
								if (keyNumber < 0)
								{
									break;
								}
								cd.Address = keyNumber;
								cd.Kind = callKind;
								break;
							}
						}
						if (null == cd)
						{
							cd = AddCall(keyNumber, callKind);
						}
					}
					if (null != cd)
					{
						cd.IsValid = true;
						cd.State = CallStates.Ringback;
						cd.IsRecalling = false;
						cd.RedirectingID = string.Empty;
						cd.RedirectingName = string.Empty;
						if (cd.IsHidden)
						{
							Log("OnCallStateRingback Reset Hidden flag for {0}", cd);
							cd.IsHidden = false;
						}
						m_curCall = cd;
						if (cd == voCall)
						{
							// The voice call's state is replaced by RemoteAlerting after Ringback
							// was set.
							cd.State = CallStates.RemoteAlerting;
						}
						if (cd.Inbound)
						{
							cd.Outbound = true;
							Log("OnCallStateRingback:  Switch inbound to outbound call from state {0}", cd.PreviousState);
						}
						// The called ID is fetched when empty or equal to this device's number,
						// compared case-insensitively. It is taken only if the lookup succeeds and
						// returns a non-empty ID that is not the device's own number.
						if (string.IsNullOrEmpty(cd.CalledID) || 0 == string.Compare(cd.CalledID, m_desc.Number, true))
						{
							string id = string.Empty;
							string name = string.Empty;
							int type = 0;
							int err = m_telBasic.GetCallInfoStateCalledId(cd.Address, cd.Kind, out id, out type, out name);
							if (0 == err)
							{
								if (!string.IsNullOrEmpty(id) && 0 != string.Compare(id, m_desc.Number, true))
								{
									cd.CalledID = id;
									if (!string.IsNullOrEmpty(name))
									{
										cd.CalledName = name;
									}
								}
							}
						}
						Log(string.Format("OnCallStateRingback call {0}", cd.ToString()));
						// Ringback clears waitCompleteTransfer before the feature mask is updated.
						waitCompleteTransfer = false;
						UpdateFeatureMask();
						QueueEvent(new DevEventArgs(this, DevEventType.StateChanged, new CallStateArgs(cd)));
					}
				}
				catch (Exception ex)
				{
					Log("OnCallStateRingback Error: " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Finds or adds the descriptor, sets SpecialInfo, makes it the current call and queues an
		/// event.
		/// </summary>
		private void OnCallStateSpecialInfo(int keyNumber, int callKind)
		{
			lock (CtiLock)
			{
				try
				{
					CallDescriptor cd = FindCallByAddress(keyNumber, callKind);
					if (null == cd)
					{
						cd = AddCall(keyNumber, callKind);
					}
					if (null != cd)
					{
						cd.State = CallStates.SpecialInfo;
						cd.IsRecalling = false;
						cd.RedirectingID = string.Empty;
						cd.RedirectingName = string.Empty;
						m_curCall = cd;
						Log(string.Format("OnCallStateSpecialInfo call {0}", cd.ToString()));
						UpdateFeatureMask();
						QueueEvent(new DevEventArgs(this, DevEventType.StateChanged, new CallStateArgs(cd)));
					}
				}
				catch (Exception ex)
				{
					Log("OnCallStateSpecialInfo Error: " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Handles unknown state on a key. Untracked calls are ignored and a pending call is
		/// deleted; other calls get Unknown and are hidden at once, or handed to UnknownWait for
		/// some trunk calls.
		/// </summary>
		private void OnCallStateUnknown(int keyNumber, int callKind)
		{
			lock (CtiLock)
			{
				try
				{
					bool delay = false;
					// Ignore old calls in other call kinds so they don't get reused
					CallDescriptor cd = FindCallByAddress(keyNumber, callKind, false, false);
					if (null == cd)
					{
						Log("OnCallStateUnknown:  Ignore call on key {0} kind {1}", keyNumber, callKind);
						return;
					}
					if (null != cd)
					{
						Log(string.Format("OnCallStateUnknown call {0}", cd.ToString()));
						// Delay applies only to Offering or Connected calls with a trunk and a
						// positive address, on a Line key or one with code "*08".
						if (cd.State == CallStates.Offering || cd.State == CallStates.Connected)
						{
							// Delay unknown with CO offering or line off-hook
							if (cd.Trunk > 0 && cd.Address > 0)
							{
								KeyLamp lamp = FindLamp(keyNumber);
								if (null != lamp && (DeviceTypes.Line == lamp.KeyType || lamp.Code.Equals("*08")))
								{
									bool notify = false;
									// Keys above 40 check only a steady green pattern; lower keys
									// need a steady pattern and color 0x8000.
									if (lamp.KeyNumber > 40)
									{
										notify = (LampPattern.Steady == lamp.GreenPattern);
									}
									else
									{
										notify = (LampPattern.Steady == lamp.Pattern) && (0x8000 == (int) lamp.Color);
									}
									if (notify)									
									{
										Log("OnCallStateUnknown:  Delay unknown with steady green lamp on key {0}", keyNumber);
										delay = true;
									}
								}
							}
						}
						else if (cd == pendingCall)
						{
							// A pending call is removed with no Unknown state and no event.
							Log("OnCallStateUnknown:  Delete pending call {0}", cd);
							pendingCall = null;
							DeleteCall(cd);
							return;
						}
						cd.State = CallStates.Unknown;
						cd.IsRecalling = false;
						cd.RedirectingID = string.Empty;
						cd.RedirectingName = string.Empty;
						if (cd == m_actCall)
						{
							m_actCall = null;
						}
						if (cd == m_curCall)
						{
							m_curCall = null;
						}

						// A hidden call, or one not delayed, is hidden with an event now.
						// Otherwise no event fires here; UnknownWait gets the call on a pool
						// thread.
						if (cd.IsHidden || !delay)
						{
							Log("OnCallStateUnknown: Hide call {0}", cd);
							cd.IsHidden = true;
							UpdateFeatureMask();
							QueueEvent(new DevEventArgs(this, DevEventType.StateChanged, new CallStateArgs(cd)));
						}
						else
						{
							Log("OnCallStateUnknown:  Call UnknownWait");
							ThreadPool.QueueUserWorkItem(UnknownWait, cd);
						}
					}
				}
				catch (Exception ex)
				{
					Log("OnCallStateUnknown Error: " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Takes a CallDescriptor as its state object and does nothing for any other object. It
		/// does not take CtiLock itself; OnCallStateIdle, called at the end, takes it.
		/// </summary>
		private void RefreshCallDelay(object state)
		{
			Thread.Sleep(500);
			CallDescriptor cd = state as CallDescriptor;
			if (null != cd)
			{
				CallStates oldState = cd.State;
				RefreshCall(state);
				// If RefreshCall left the state as it was, for example still Connected, and the
				// lamp for the address is Off, it waits another 500 ms and forces the idle
				// handler.
				if (oldState == cd.State)
				{
					KeyLamp lamp = FindLamp(cd.Address);
					if (null != lamp && lamp.Pattern == LampPattern.Off && cd.State != CallStates.Idle)
					{
						Thread.Sleep(500);
						Log("RefreshDelay: Force idle for call {0} with lamp off", cd);
						OnCallStateIdle(cd.Address, cd.Kind);
					}
				}
			}
		}
		#endregion Call State Handlers
	}
}
