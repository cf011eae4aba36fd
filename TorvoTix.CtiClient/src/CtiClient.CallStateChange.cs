/*
 * Handles call state and call info events from the telephony device and keeps the client's call
 * tables in step with them. CallStateChange replaces the stored descriptor in m_calls and places
 * each call in a CallTableEntry row, using m_callXref to map handles to rows. Consult, conference
 * and child legs are merged into an existing row rather than given their own. It then drives
 * display names, contact lookups, CRM and open API notices, recording, greetings and the transfer
 * and conference panels. Both event handlers take _EventLock. A greeting held back on Connected
 * because the trunk is unknown (checkGreeting) is played later by CallInfoChange when a trunk
 * update arrives.
 */
using AcdCommon;
using AcdClient;
using CtiClientCommon;
using PresenceClient;
using PresenceCommon;
using TorvoTix.CtiClient.Properties;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;
using ElriNia;
using System;
using System.Data;
using System.Threading;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using TorvoTix.QuickMessage;
using Constants;
using System.Resources;
using WaveLib;
using System.Security.Cryptography;
using System.ServiceProcess;
using Localization;
using static AcdCommon.Constants;
using CallStates = ElriNia.CallStates;


namespace TorvoTix.CtiClient
{
    public partial class CtiClient : MarshalByRefObject, ICtiClient, ITelephonyApplication, IPhoneMsgClient, IVideoEvent, ICollabEvent, IDataConfEvent, IContactManager, IVmPlayer
	{
        /// <summary>
        /// Entry point for one state event. The descriptor passed in becomes the current copy of
        /// the call, and the rest of the client reads from m_calls, m_callEntries and the shared
        /// fields set here (actCall, confCall, currentRow, destCall, checkGreeting).
        /// </summary>
        private void CallStateChange(CallDescriptor call)
		{
            // Any state event ends the dialing phase, whichever call it is for.
            m_dialing = false;
			bool showCallControl = false;
            // The stored copy is looked up before the lock so the hidden-call path below can use
            // it without taking _EventLock.
            CallDescriptor cd = m_calls.Find(call.Handle);
			// Hidden calls and calls joined in the hidden state never get a row. The stored copy
			// is replaced first so that RemoveCall works on the newest descriptor for this handle.
			if (call.IsHidden || call.State == CallStates.HiddenJoined) 
			{
                Log("CallStateChange removing call " + call + " in state " + call.State.ToString());
                if (cd != null)
                {
                    m_calls[m_calls.IndexOf(cd)] = call;
                }
                RemoveCall(call.Handle);
				return;
			}

			CallStates callState = call.State;
			int index = -1;
			CallTableEntry entry = null;

			// CallInfoChange takes the same lock, so the two handlers never update m_calls,
			// m_callEntries or m_callXref at the same time. CallInfoChange is also called from
			// inside this lock further down, which works because the lock can be re-entered by the
			// same thread.
			lock(_EventLock)
			{
				try 
				{
                m_lastEventTime = DateTime.Now;
                Log("CallStateChange " + callState.ToString() + " for call " + call.ToString());

				// actCall follows the call that last reached Connected. An event taking that same
				// call to any other state clears it.
				if(callState == CallStates.Connected)
				{
					actCall = call;
				}
				else if(actCall != null && call.Equals(actCall))
				{
					Log("Reset Active Call");
					actCall = null;
				}

				// The first conference call seen is kept in confCall. Later conference calls do
				// not replace it while it is set.
				if(call.IsConferenceCall && confCall == null) 
				{
					confCall = call;
				}

				// Any state event for the redirected call ends the redirection.
				if(redirCall != null && call.Equals(redirCall)) 
				{
					Log("CallStateChange:  Reset Redirecton Call");
					redirCall = null;
				}

					if (cd != null)
					{
						m_calls[m_calls.IndexOf(cd)] = call;
                        // A new descriptor can arrive without the caller name. When both copies
                        // have the same caller ID (case ignored), the old name is carried over.
                        // For example, an old copy with 5551234/Smith and a new one with 5551234
                        // and no name ends up as 5551234/Smith.
                        if (call.Inbound && !String.IsNullOrEmpty(call.CallerID) && !String.IsNullOrEmpty(cd.CallerID) &&
                            String.IsNullOrEmpty(call.CallerName) && !String.IsNullOrEmpty(cd.CallerName) &&
                            String.Compare(call.CallerID, cd.CallerID, true) == 0)
                        {
                            call.CallerName = cd.CallerName;
                            Log(String.Format("CallStateChange: [0] Set Caller Name to {0} for {1}", call.CallerName, call));
                        }
					}
					else
					{
						// A call not seen before that is already idle has nothing to show, so it
						// is not added.
						if(callState == CallStates.HiddenJoined || callState == CallStates.Idle)
						{
							return;
						}
						m_calls.Add(call);
					}

                    entry = FindEntry(call);
					if (entry != null)
					{
                        entry.replaceCall(call);
                        index = m_callEntries.IndexOf(entry);
                        // When no row is current, the first call that is neither held nor offering
                        // makes its row current, and the saved display is restored.
                        if (currentRow == null && callState != CallStates.OnHold && callState != CallStates.Offering)
						{
							currentRow = entry;
                            Display = lastDisplay;
						}
						// A conferenced leg or a connected child call that sits alone in its row
						// is moved into the conference row. Its own row is removed,
						// RemoveCallEntry is raised, and the handle is remapped, so index then
						// points at the conference row.
						if((callState == CallStates.Conferenced && !call.IsConferenceCall) 
							||
                            (callState == CallStates.Connected && call.IsChildCall))
						{
							if(confCall == null)
							{
								confCall = m_device.ConferenceCall;
							}
							if(entry.CallCount == 1 && confCall != null)
							{
								CallTableEntry newEntry = FindEntry(confCall.Handle);
								if(newEntry != null && newEntry != entry)
								{
									Log("CallStateChange: [1] Remove Entry for child call " + call);
                                    m_callEntries.Remove(entry);                                    
                                    if (RemoveCallEntry != null)
                                        RemoveCallEntry(entry);

									newEntry.addCall(call);
									m_callXref[call.Handle] = newEntry;
									entry = newEntry;
                                    index = m_callEntries.IndexOf(newEntry);
								}
								else
								{
									Log("CtiClient.CallStateChange:  No conference entry for conference call");
								}
							}
						}
						else if(call.IsConferenceCall && entry.CallCount == 1)
						{
                            CallTableEntry newEntry = null;
                            for (int i = 0; i < m_calls.Count; i++)
                            {
                                cd = m_calls[i];

                                if (cd.IsChildCall)
                                {
                                    newEntry = FindEntry(cd);
                                    Log("CallStateChange: [2] Remove Entry for child call " + cd);
                                    m_callEntries.Remove(newEntry);
                                    if (RemoveCallEntry != null)
                                        RemoveCallEntry(newEntry);

                                    entry.addCall(cd);
                                    m_callXref[cd.Handle] = entry;
                                }
                            }

						}
					}
					else
					{
						// Calls in the Unknown state with no row are dropped before any placement
						// is tried.
						if(callState == CallStates.Unknown)
                        {
                            Log("CallStateChange ignore call with state unknown");
							return;
                        }
                        if(verbose)
                        {
                            LogUtil.Log("No entry for call {0} with activeEntry {1}", call, this.activeEntry);
                        }

                        // A consult call joins the active row unless a transfer is being set up.
                        // Without an active row, it joins the row of each held call in m_calls.
                        // index is not set in that loop, so the new-entry step below also runs its
                        // consult branch.
                        if(call.IsConsultCall)
						{
                            if (activeEntry != null)
                            {
                                if (destState != DestinationStates.Transfer)
                                {
                                    Log("Adding consult call to active entry");
                                    activeEntry.addCall(call);
                                    m_callXref[call.Handle] = activeEntry;
                                    index = m_callEntries.IndexOf(activeEntry);
                                    entry = activeEntry;
                                }
                            }
                            else
                            {
                                for (int i = 0; i < m_calls.Count; i++)
                                {
                                    if (m_calls[i].State == CallStates.OnHold)
                                    {
                                        if(m_callXref.ContainsKey(m_calls[i].Handle))
                                        {
                                            entry = m_callXref[m_calls[i].Handle];
                                            entry.addCall(call);
                                            m_callXref[call.Handle] = entry;
                                        }
                                    }
                                }
                            }
						}
					    else if(call.IsConferenceCall)
					    {
						    if(actCall != null)
						    {
							    entry = FindEntry(actCall.Handle);
						    }
						    else if(this.activeEntry != null)
						    {
							    entry =this.activeEntry;
						    }
						    if(entry != null)
						    {
							    if(verbose)
							    {
								    Log("Added conference to current entry ");
							    }
							    entry.addCall(call);
							    m_callXref[call.Handle] = entry;
                                index = m_callEntries.IndexOf(entry);
						    }
					    }
					    else 
					    {
						    // A plain call on the same address as the conference joins the
						    // conference row. When it is still offering it is only logged, so it
						    // falls through to the new-entry step and gets its own row.
						    if(confCall != null && call.Address == confCall.Address && !call.IsConferenceCall && call.State != CallStates.HiddenJoined)
						    {
							    if(call.State == CallStates.Offering)
							    {
								    Log("Incoming call with Conference active");
							    }
							    else
							    {
                                    Log("Added call " + call + " to conference entry ");
								    entry = FindEntry(confCall.Handle);
								    if(entry != null)
								    {
									    entry.addCall(call);
									    m_callXref[call.Handle] = entry;
                                        index = m_callEntries.IndexOf(entry);
								    }
							    }
						    }
					    }

					}

					// index is still -1 when no existing row took the call, so a new row may be
					// made here.
					if(index < 0)	//new entry
					{
						if(callState != CallStates.Idle && callState != CallStates.HiddenJoined)	//disregard idle calls
						{
							if(!call.IsConsultCall &&
								!call.IsConferenceCall && 
								(confCall == null || call.Handle != confCall.Handle))
							{
                                // While a transfer destination is being set up, only offering
                                // calls get a new row. The first other call seen is kept as
                                // destCall instead.
                                if (destState != DestinationStates.Transfer || callState == CallStates.Offering)
                                {
                                    entry = new CallTableEntry(this, call);                                    
									SetDisplayName(entry, call, true);
									m_callXref[call.Handle] = entry;
									m_callEntries.Add(entry);
                                    index = m_callEntries.IndexOf(entry);
                                    // For offering or connected calls with a caller ID but no
                                    // name, the name comes from the contact lookup, if it finds
                                    // one.
                                    if(callState == CallStates.Offering ||
                                        callState == CallStates.Connected)
                                    {
                                        if (!String.IsNullOrEmpty(call.CallerID) && String.IsNullOrEmpty(call.CallerName))
                                        {
                                            ContactItem item = LookupContact(call);
                                            if (item != null)
                                            {
                                                string name = item.Name.ToString();
                                                if (!String.IsNullOrEmpty(name))
                                                {
                                                    call.CallerName = name;
                                                    Log(String.Format("CallStateChange: [1] Set CallerName to {0} for {1}", call.CallerName, call));
                                                }
                                            }
                                        }
                                    }
                                    Log("CallStateChange: Added call " + call + " at " + index + " with state = " + callState.ToString());
						            UpdateActiveTable(index, index);
                                    if (callState == CallStates.Offering)
                                    {
                                        // The window is raised on its own thread: this event runs under the device's call lock.
                                        // Before the window has a handle (during the start) it is not raised.
                                        if ((m_popup || m_makeTop) && mainForm.IsHandleCreated)
                                        mainForm.BeginInvoke((MethodInvoker)delegate {
                                        if (m_popup)
                                        {
                                            if (mainForm.WindowState == FormWindowState.Minimized)
                                                mainForm.WindowState = FormWindowState.Normal;
                                            mainForm.Show();
                                        }
                                        if (m_makeTop && !mainForm.TopMost)
                                        {
                                            mainForm.TopMost = true;
                                            Log("CtiClient.CallStateChange mainForm.TopMost = true");
                                            mainForm.TopMost = false;
                                            Log("CtiClient.CallStateChange mainForm.TopMost = false");
                                            mainForm.Activate();
                                        }
                                        });

                                        // An incoming call ends destination entry when dialing, or
                                        // when picking up without the Hold feature in the current
                                        // mask.
                                        if (destState == DestinationStates.Dial ||
                                            (destState == DestinationStates.Pickup && (m_curMask & TelephonyFeatures.Hold) == 0))
                                        {
                                            DisableDestination();
                                        }
                                    }
								}
                                else if(destCall == null)
                                {
                                    Log("Setting destCall " + call + " in state " + callState.ToString());
                                    destCall = call;
                                }
							}
							else if(call.IsConsultCall)
							{
                                // A consult call that reaches this point attaches to the current
                                // row if there is one; otherwise it uses whatever entry the search
                                // above found.
                                if (currentRow != null)
                                {
                                    entry = currentRow;
                                }
								if(entry != null)
								{
									Log("Adding call " + call + " to existing entry");
									entry.addCall(call);
									m_callXref[call.Handle] = entry;
                                    index = m_callEntries.IndexOf(entry);
								}
							}
							else if (call.IsConferenceCall)
							{
                                // A conference call attaches to the current row. With no current
                                // row and no entry found, it gets a row of its own.
                                if (currentRow != null)
                                {
                                    entry = currentRow;
                                }
                                if (entry != null)
                                {
                                    Log("Adding call " + call + " to existing entry");
                                    entry.addCall(call);
                                    m_callXref[call.Handle] = entry;
                                    index = m_callEntries.IndexOf(entry);
                                }
								else
                                {
									entry = new CallTableEntry(this, call);
									m_callXref[call.Handle] = entry;
									m_callEntries.Add(entry);
					                index = m_callEntries.IndexOf(entry);
                                    Log("CallStateChange: Added call " + call + " at " + index + " with state = " + callState.ToString());
                                    UpdateActiveTable(index, index);

								}
							}
							else
							{
							    Log("Ignoring call " + call + " isConsult=" + call.IsConsultCall);
							}
						}
					}
					else
					{
                        // For a call that already has a row, a Connected event fills in a missing
                        // caller name and sets the display name only if the row has none yet
                        // (force is false).
                        if (callState == CallStates.Connected)
                        {
                            if (!String.IsNullOrEmpty(call.CallerID) && String.IsNullOrEmpty(call.CallerName))
                            {
                                ContactItem cx = LookupContact(call);
                                if (cx != null)
                                {
                                    call.CallerName = cx.Name.ToString();
                                    Log(String.Format("CallStateChange:  [2] Set Caller Name from Contact to {0} for {1}", call.CallerName, call));
                                }
                            }

                            SetDisplayName(entry, call, false);
                        }
                        UpdateActiveTable(index, index);
					}
                // Commands are enabled again after the tables change so that they match the new
                // call states.
                EnableCommands();

                try
                {
                    if (m_crm != null && entry != null && !showCallControl)
                    {
                        // The CRM is told about the call when contacts are shown for all calls, or
                        // only for external ones, meaning numbers longer than the dial plan. With
                        // m_dialPlanLength 4, 5551234 (7 digits) counts as external and 1234 does
                        // not.
                        if (m_contactShow || (m_contactShowExternal && entry.ContactNumber.Length > m_dialPlanLength))
                            m_crm.CallStateChanged(call);
                    }
                    if (m_openApi != null)
                    {
                        m_openApi.CallStateChanged(call);
                    }
                }
                catch (Exception cx4)
                {
                    LogUtil.Log("Crm.CallStateChanged Error: " + cx4.Message);
                    LogUtil.Log(cx4.StackTrace);
                }

				if(callState == CallStates.Connected)
				{
					checkGreeting = false;
                    // Connecting a different call pauses the recording that is running on the
                    // previously current row before this row becomes current.
                    if (currentRow != null && currentRow != entry && currentRow.Session != null && currentRow.Session.State == RecordState.STARTED)
                    {
                        PauseRecording(currentRow.Session);
                    }

                    currentRow = entry;

                    // A greeting is played at most once per handle (m_greetPlayed), and only for
                    // an inbound call connecting for the first time. If the trunk is not known
                    // yet, checkGreeting defers it to the trunk update handled in CallInfoChange.
                    if (!m_greetPlayed.Contains(call.Handle) && !call.HasBeenConnected && call.Inbound)
                    {
                        if (call.Trunk > 0)
                        {
                            m_greetPlayed.Add(call.Handle);
                            PlayGreeting(call);
                        }
                        else
                        {
                            checkGreeting = true;
                        }
                    }

					// Once the consult leg is connected, the pending conference or transfer can be
					// completed. Voice mail is turned off as a transfer target.
					if(destState == DestinationStates.Conference)
					{
						confPanel.CompleteEnabled = true;
					}
					else if(destState == DestinationStates.Transfer)
					{
						transferPanel.CompleteEnabled = true;
						transferPanel.VMailEnabled = false;
					}

                    if (entry == null)
                    {
                        Log("No entry for call " + call + " state " + callState.ToString());
                    }
                    else if (entry.Session == null)
                    {
                        // A row without a session gets one set up when recordAll is on. A row in
                        // AUTO mode whose session is not started has recording turned on here.
                        if(recordAll)
                        {
                            currentRow = entry;
                            setupRecording(true, false);                            
                        }
                        Display = lastDisplay;
                    }
                    else if (entry.RecordingMode == RecordMode.AUTO)
                    {
                        RecordingSession session = entry.Session;
                        if (session.State != RecordState.STARTED)
                        {
                            currentRow = entry;
                            ToggleRecording(true);
                        }
                    }
                    else
                    {
                        Display = lastDisplay;
                    }
				}
				else if(callState == CallStates.Dialing || callState == CallStates.Accepted)
				{
                    // Outbound calls get a recording session as soon as they are dialing or
                    // accepted, if recordAll is on and the row has none.
                    if (recordAll && entry != null && entry.Session == null)
					{
						currentRow = entry;
						setupRecording(true, true);
					}
                    // The complete buttons are enabled only when the device reports the matching
                    // feature in the current mask.
                    if (destState == DestinationStates.Transfer && (CurrentMask & TelephonyFeatures.CompleteTransfer) != 0)
                    {
                        transferPanel.CompleteEnabled = true;
                    }
                    if (destState == DestinationStates.Conference && (CurrentMask & TelephonyFeatures.CompleteConference) != 0)
                    {
                        confPanel.CompleteEnabled = true;
                    }
                    // Only real, visible, non-consult calls with a called number are added to the
                    // dialed list.
                    if (!call.IsConsultCall && call.CalledID != null && call.CalledID.Length > 0 && !call.IsHidden && call.IsValid)
                    {
                        AddToDialedMRU(call.CalledID);
                    }
				}
				else if(callState == CallStates.Ringback)
				{
					// A ringing consult leg is enough to allow completing a transfer.
					if(call.IsConsultCall && destState == DestinationStates.Transfer)
					{
						transferPanel.CompleteEnabled = true;
					}
				}
                else if (callState == CallStates.Idle)
                {
                    // When the device's current consult call goes idle, completing the pending
                    // transfer or conference is disabled again.
                    if (call.IsConsultCall)
                    {
                        CallDescriptor consult = m_device.ConsultCall;
                        if (consult != null && call.Equals(consult))
                        {
                            Log("Disconnect with Consult = " + consult + " and destState = " + destState);
                            if (destState == DestinationStates.Transfer)
                            {
                                transferPanel.CompleteEnabled = false;
                            }
                            else if (destState == DestinationStates.Conference)
                            {
                                confPanel.CompleteEnabled = false;
                            }
                        }
                    }
                }
                else if (callState == CallStates.ParkHold)
                {
                    // Reaching the park-hold state ends the pending park.
                    parkingCall = null;
                }

				// unheldCall is cleared on any event for that call; a state that is not OnHold is
				// only logged first.
				if(unheldCall != null)
				{
					if(call.Equals(unheldCall))
					{
						if(callState != CallStates.OnHold && callState != CallStates.OnHold)
						{
							unheldCall = null;
						}
						else
						{
							Log("unheldCall with state: " + unheldCall.State.ToString());
							unheldCall = null;
						}
					}
				}

				// When the call waiting to be restored reaches OnHold, the unhold is queued on a
				// thread pool thread instead of being run inside this handler and its lock.
				if(restoreCall != null && call.Equals(restoreCall))
				{
						if(callState == CallStates.OnHold || callState == CallStates.OnHold)
						{
							restoreCall = null;
                            if (verbose)
                            {
                                Log("Unhold of call " + call);
                            }
                            ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessUnhold), call);
						}
						else
						{
                            Log("Restore Call State = " + callState.ToString());
						}
				}
                else if (callState == CallStates.Offering)
                {
                    if (call.CallerID != null && call.CallerID.Length > 0)
                    {
                        CallInfoChange(new CallInfoArgs(call, CallInfoStates.CallerId));
                    }
                    else if (m_crm != null)
                    {
                        m_crm.CallStateChanged(call);
                    }
                }
				}
				catch (Exception ex)
				{
                    LogUtil.Log("CallStateChange error: " + ex.Message);
                    LogUtil.Log(ex.StackTrace);
				}
			}
        }


        /// <summary>
        /// Builds the label shown for a row. An existing label is kept unless force is set. Inbound
        /// calls are named after the called number and its owner, a trunk label, or the line. Other
        /// calls are named from the name configured for their address.
        /// </summary>
        internal void SetDisplayName(CallTableEntry entry, CallDescriptor call, bool force)
        {
            if (String.IsNullOrEmpty(entry.DisplayName) || force)
            {
                StringBuilder text = new StringBuilder();
                string deviceName = GetNameForAddress(call.Address);

                ContactItem conflict = null;
                bool haveEntry = false;

                // Called numbers shorter than the current extension are not used and fall through
                // to naming by address.
                if (call.Inbound && call.CalledID != null && call.CalledID.Length >= CurrentExtension.Length)
                {
                    deviceName = call.CalledName;

                    string search = call.CalledID;
                    // Only the last m_dialPlanLength digits are searched. For example, with a dial
                    // plan of 4, 5551234 becomes 1234.
                    if (search.Length > m_dialPlanLength)
                        search = search.Substring(search.Length - m_dialPlanLength);

                    if (String.IsNullOrEmpty(deviceName))
                    {
                        // The search drops one leading digit at a time until a named contact is
                        // found or the string is shorter than the extension. With a 3-digit
                        // extension, 1234 and then 234 are tried.
                        while (search.Length >= CurrentExtension.Length)
                        {
                            if (String.IsNullOrEmpty(deviceName))
                            {
                                ContactItem cx = m_extensions.FindByPhone(search);
                                if (cx != null)
                                {
                                    deviceName = cx.Name.ToString();
                                    if (!String.IsNullOrEmpty(deviceName))
                                        break;
                                }
                            }
                            search = search.Substring(1);
                        }

                    }
                    // A name was found, so the label takes the form CalledID/Name, for example
                    // 1234/Reception.
                    if (!String.IsNullOrEmpty(deviceName))
                    {
                        text.Append(call.CalledID);
                        text.Append("/");
                        text.Append(deviceName);
                        haveEntry = true;
                    }
                    else
                    {
                        // With no name, a known trunk with a BLF label gives Trunk N/label;
                        // otherwise the label falls back to Line plus the called number.
                        if (call.Trunk > 0)
                        {
                            DeviceDescriptor descriptor = FindTrunkDevice(call.Trunk);
                            if (descriptor != null)
                            {
                                if(descriptor.BlfLabel != null && descriptor.BlfLabel.Length > 0)
                                {
                                    text.Append(Strings.GetString("Trunk"));
                                    text.Append(" ");
                                    text.Append(call.Trunk.ToString());
                                    text.Append("/");
                                    text.Append(descriptor.BlfLabel);
                                    haveEntry = true;
                                }
                            }
                        }
                        if (!haveEntry)
                        {
                            text.Append(Strings.GetString("Line"));
                            text.Append(" ");
                            text.Append(call.CalledID);
                            haveEntry = true;
                        }
                    }
                }

                if (!haveEntry)
                {
                    deviceName = GetNameForAddress(call.Address);
                    // A name equal to the address string means no friendly name is configured for
                    // it. That case, and names starting with CO, are shown as trunks or keys.
                    if (deviceName.Equals(call.Address.ToString(), StringComparison.CurrentCultureIgnoreCase) || deviceName.StartsWith("CO"))
                    {
                        if (call.Trunk > 0 || deviceName.StartsWith("CO"))
                        {
                            text.Append(Strings.GetString("Trunk"));
                            text.Append(" ");
                            // With no trunk number set, it is taken from the digits after CO and
                            // stored on the call. For example, CO12 sets Trunk to 12.
                            if (call.Trunk <= 0)
                                call.Trunk = Convert.ToInt32(deviceName.Substring(2));
                            text.Append(call.Trunk.ToString());
                            DeviceDescriptor descriptor = FindTrunkDevice(call.Trunk);
                            if(descriptor != null)
                            {
                                if(descriptor.BlfLabel != null && descriptor.BlfLabel.Length > 0)
                                {
                                    text.Append("/");
                                    text.Append(descriptor.BlfLabel);
                                }
                            }

                        }
                        else
                        {
                            text.Append(Strings.GetString("Key"));
                            text.Append(" ");
                            text.Append(deviceName);
                        }
                    }
                    else
                    {
                        text.Append(Strings.GetString("Line"));
                        text.Append(" ");
                        // VE and EXT prefixes are stripped so the bare number can be shown and
                        // matched to a contact name. ANS names show the device's own number
                        // instead.
                        if (deviceName.StartsWith("VE"))
                        {
                            deviceName = deviceName.Substring(2);
                            conflict = FindContactByPhone(deviceName);
                        }
                        else if (deviceName.StartsWith("EXT"))
                        {
                            deviceName = deviceName.Substring(3);
                            conflict = FindContactByPhone(deviceName);
                        }
                        else if (deviceName.StartsWith("ANS"))
                        {
                            deviceName = m_devDesc.Number;
                            conflict = null;
                        }
                        text.Append(deviceName);
                        if (conflict != null)
                        {
                            text.Append("/");
                            text.Append(conflict.Name.ToString());
                            Log(String.Format("Resolve Call Address {0} to {1}:{2}", call.Address, deviceName, conflict.Name.ToString()));
                        }
                    }
                }

                entry.DisplayName = text.ToString();
                Log(String.Format("SetDisplayName to {0} for call {1}", entry.DisplayName, call));
            }
            else
            {
                Log(String.Format("SetDisplayName:  Use existing {0} for call {1}", entry.DisplayName, call));
            }
        }
        /// <summary>
        /// Handles call info updates such as caller, called and connected IDs, trunk and reason. It
        /// refreshes the stored descriptor and the row, and runs contact lookups. doContact is set
        /// when a change should reach the CRM and open API again as a state notice. CallStateChange
        /// also calls this method directly for offering calls, while already holding the lock.
        /// </summary>
        private void CallInfoChange(CallInfoArgs args)
        {
            lock (_EventLock)
            {
                bool doContact = false;
                CallDescriptor call = args.Descriptor;
                CallInfoStates states = args.States;

                int index = -1;

                try
                {
                    CallDescriptor cd = m_calls.Find(call.Handle);
                    if (cd != null)
                    {
                        // The stored copy is replaced first. The old copy cd is kept so that its
                        // caller ID and name can be compared with the new ones.
                        m_calls[m_calls.IndexOf(cd)] = call;
                        if (call.Inbound)
                        {
                            if (!String.IsNullOrEmpty(call.CallerID) && !String.IsNullOrEmpty(cd.CallerID))
                            {
                                // A different caller ID on an inbound call, for example after a
                                // transfer, forces a new CRM and open API notice. With the same
                                // ID, a missing name is copied from the old copy.
                                if (String.Compare(cd.CallerID, call.CallerID, true) != 0)
                                {
                                    Log("CtiClient.CallInfoChange:  force call state due to CallerID change");
                                    doContact = true;
                                }
                                else if (String.IsNullOrEmpty(call.CallerName))
                                {
                                    if (!String.IsNullOrEmpty(cd.CallerName))
                                    {
                                        call.CallerName = cd.CallerName;
                                        Log(String.Format("CallInfoChange:  [1] Set Caller Name to {0} for {1}", call.CallerName, call));
                                    }
                                }
                                else
                                {
                                    Log("For call " + call.CallerID + " old Name = " + cd.CallerName + " new = " + call.CallerName);
                                }
                            }
                            // A trunk change on an inbound call also forces the notice.
                            if (!doContact && (states & CallInfoStates.Trunk) != 0)
                            {
                                doContact = true;
                                Log("Force State Change for Trunk Change");
                            }
                        }
                    }
                    // Hidden calls are dropped from the tables, as in CallStateChange.
                    if (call.IsHidden)
                    {
                        Log("CallInfoChange removing call " + call + " in state " + call.State.ToString());
                        RemoveCall(call.Handle);
                        return;
                    }

                    LogUtil.Log("CtiClient.CallInfoChange {0} for call {1}", states, call);
                    CallTableEntry entry = FindEntry(call);

                    if (entry != null)
                    {
                        index = m_callEntries.IndexOf(entry);
                        entry.replaceCall(call);
                    }
                    bool doProcessing = false;
                    if ((states & CallInfoStates.CallerId) != 0 || (states & CallInfoStates.ConnectedId) != 0)
                    {
                        // A caller or connected ID update whose reason includes Transfer forces
                        // the notice as well.
                        if ((states & CallInfoStates.Reason) == CallInfoStates.Reason && (call.Reason & CallReasons.Transfer) == CallReasons.Transfer)
                        {
                            Log("CtiClient.CallInfoChange:  Force state event due to transfer");
                            doContact = true;
                        }
                        doProcessing = true;
                    }
                    if (doProcessing && call.Inbound)
                    {
                        Log("CtiClient.CallInfoChange:  CallerID for call " + call + " = " + call.CallerID);
                        // A missing or blank CallerID skips the lookups below.
                        if (entry != null && call.CallerID != null && call.CallerID.Trim().Length > 0)
                        {
                            // The CRM lookup runs only before the call has first been connected.
                            // It is skipped once a row's lookup is complete or its contact has
                            // been shown, so each row searches at most once.
                            if (!call.HasBeenConnected)
                            {
                                if (m_crm != null)
                                {
                                    if (!entry.LookupComplete && !entry.entryDisplayed)
                                    {
                                        string number = call.CallerID;
                                        entry.ContactNumber = number;
                                        if (m_contactShow || (m_contactShowExternal && entry.ContactNumber.Length > m_dialPlanLength))
                                        {
                                            Log("FindContact " + entry.ContactNumber);
                                            m_crm.FindContact(number, entry);
                                        }
                                    }
                                    if (doContact)
                                    {
                                        m_crm.CallStateChanged(call);
                                    }
                                }
                                if (doContact && m_openApi != null)
                                {
                                    m_openApi.CallStateChanged(call);
                                }
                            }
                            // The local contact lookup runs at any stage whenever the name is
                            // still missing.
                            if (String.IsNullOrEmpty(call.CallerName))
                            {
                                ContactItem cx = LookupContact(call);
                                if (cx != null)
                                {
                                    string name = cx.Name.ToString();
                                    call.CallerName = name;
                                    Log(String.Format("CallInfoChange:  [2] Set Caller Name from Contact to {0} for {1}", call.CallerName, call));
                                }
                            }
                        }
                        else
                        {
                            Log("No entry for Call");
                        }
                    }
                    else if ((states & CallInfoStates.CalledId) != 0 && entry != null)
                    {
                        SetDisplayName(entry, call, true);

                    }
                    if ((states & CallInfoStates.ConnectedId) != 0)
                    {
                        // When the video window is open and set to start with voice, the connected
                        // party is invited as soon as its ID is known.
                        if (m_vidWindow != null && m_vidWindow.Visible && m_vidSettings.VoiceSyncStart)
                        {
                            InviteCaller(call, call.Inbound);
                        }
                        if (call.Inbound && entry != null)
                        {
                            SetDisplayName(entry, call, true);
                        }
                    }

                    // This is the deferred greeting from CallStateChange. It plays only if
                    // checkGreeting is set, the call is connected and came from Offering or Busy,
                    // and the trunk is now known.
                    if (((states & CallInfoStates.Trunk) != 0)
                        && call.State == CallStates.Connected && checkGreeting)
                    {
                        checkGreeting = false;
                        if (call.PreviousState == CallStates.Offering || call.PreviousState == CallStates.Busy)
                        {
                            if (!call.HasBeenConnected && call.Trunk > 0)
                            {
                                m_greetPlayed.Add(call.Handle);
                                PlayGreeting(call);
                            }
                        }
                    }
                    // The table row is refreshed only when the call has a row.
                    if (index >= 0)
                    {
                        UpdateActiveTable(index, index);
                    }
                }
                catch (Exception cx)
                {
                    LogUtil.Log("CallInfoChange Error: {0}", cx.Message);
                    LogUtil.Log(cx.StackTrace);
                }
            }
        }
    }
}
