/*
 * Works out which telephony features this device offers and which device state it reports, and
 * reacts to line notifications from the telephony layer. UpdateFeatureMask scans m_Calls under its
 * lock to choose the current and active calls. It then builds m_FeatureMask from idle, busy or
 * ringing rules, adjusts the state for forwarding, and queues a DevChange event when the state
 * changes or a caller forces one. addressStateChange, newCall and callInfoChange run under
 * TapiLock: address changes either schedule a delayed forward check on the thread pool or rebuild
 * park-orbit data through GetParkInfo. callInfoChange copies redirect, caller, called and
 * connected details into call descriptors, hides duplicate trunk calls, and calls
 * UpdateFeatureMask(true) when identity data changed, so its DevChange event is queued ahead of
 * the matching CallInfo event.
 */
using ElriNia;
using MimeVio;
using System;
using System.Threading;

namespace TorvoTix.CtiServer
{
    public partial class CALTETIXDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, ILineListener, IPhoneListener, IVoiceMail
    {
        /// <summary>
        /// Recomputes m_FeatureMask and the reported device state from the calls in m_Calls and
        /// from the current, active, transfer, consult and conference call fields. Any exception is
        /// logged and swallowed, so callers never see a failure, but the mask may then be left
        /// partly rebuilt. With forceEvent true a DevChange event is queued even when the state is
        /// unchanged; callInfoChange relies on this after caller or called data changes.
        /// </summary>
        public virtual void UpdateFeatureMask(bool forceEvent)
        {
            try {
                bool hasActiveCall = false;
                // hasDial stays true unless the current or active call sits on a trunk numbered
                // above zero.
                bool hasDial = true;
                bool hasSecondaryCall = false;
                bool hasBusyCall = false;
                // hasRelease gates Drop at the first mask assignment, Conference, Transfer and
                // Park; secondary, busy or voice-over calls and call cycling clear it.
                bool hasRelease = true;
                // Cleared only when a connected active call is neither a conference call nor a
                // child call.
                bool canConference = true;
                bool hasOutboundCall = false;
                bool makeCallOk = CtiManager.makeCallWithOffering;
                bool hasMonitor = false;
                DeviceStates newState = m_desc.CurrentState;
                ICall call;
                // Counts waiting, queued or abandoned calls that are not on a trunk, not child
                // calls and not conferences. More than zero limits the idle mask to Dial; more
                // than one collapses the busy mask.
                int count = 0;
                String fwdDestination = String.Empty;


                // A current call that has become hidden or is waiting on hold is dropped here, so
                // the scan below can pick a new one.
                if (m_CurrentCall != null) {
                    if (m_CurrentCall.isHidden() || m_CurrentCall.State == CallStates.WaitOnHold) {
                        m_CurrentCall = null;
                    }
                }

                // The list is locked so it cannot change while it is walked by index.
                lock (m_Calls) {
                    // Iterate through the calls to collect all properties of interest
                    for (int index = 0; index < m_Calls.Count; index++) {
                        call = (ICall)m_Calls[index];
                        if (call.State == CallStates.WaitForDial || call.State == CallStates.Queued || call.State == CallStates.Abandoned) {
                            if (call.Trunk <= 0 && !call.ChildCall && !call.isConferenceCall())
                                count++;
                        } else if (call.State == CallStates.Ringback || call.State == CallStates.Proceeding) {
                            // Ringback and proceeding calls mark an outbound secondary call, and
                            // the first one becomes current only if nothing was chosen yet.
                            hasSecondaryCall = true;
                            if (m_CurrentCall == null) {
                                m_CurrentCall = call;
                            }
                            hasOutboundCall = true;
                        } else if (call.State == CallStates.Offering) {
                            // Only a visible offering call may become current; hidden offering
                            // calls are left for CheckDelayRing.
                            if (!call.isHidden() && m_CurrentCall == null) {
                                log("UpdateFeatureMask:  Set current call to " + call.Descriptor.ToString());
                                m_CurrentCall = call;
                            }
                            if (makeCallOk && call.Trunk < 0) {
                                makeCallOk = false;
                            }
                        } else if (call.State == CallStates.Connected)
                        {
                            // A connected call always replaces any earlier choice, so the last
                            // connected call in the list wins. This method never clears
                            // m_ActiveCall, so a value from an earlier run stays unless a
                            // connected call replaces it.
                            m_ActiveCall = call;
                            m_CurrentCall = call;
                        } else if (call.State == CallStates.Dialing || call.State == CallStates.OnHoldPendConf) {
                            hasOutboundCall = true;
                            if (m_CurrentCall == null) {
                                m_CurrentCall = call;
                            }
                        }
                    }
                }

                // No current call: the device is idle and gets the idle feature set.
                if (m_CurrentCall == null) {
                    // If no current call, set features for idle
                    if (count > 0) {
                        // Pending waiting calls restrict the idle device to Dial only, but the
                        // state is still reported as Idle.
                        m_FeatureMask = TelephonyFeatures.Dial;
                    } else {
                        m_FeatureMask =
                            TelephonyFeatures.Dial |
                            TelephonyFeatures.Forward |
                            TelephonyFeatures.Intercom |
                            TelephonyFeatures.CallForwardActive |
                            TelephonyFeatures.MessageWaiting |
                            TelephonyFeatures.DoNotDisturb |
                            TelephonyFeatures.Pickup |
                            TelephonyFeatures.Unpark |
                            TelephonyFeatures.AcdLogIn |
                            TelephonyFeatures.AcdLogOut |
                            TelephonyFeatures.AcdNotReady;
                        m_FeatureMask |= TelephonyFeatures.LaunchMonitor;
                    }
                    newState = DeviceStates.Idle;
                } else {
                    newState = DeviceStates.Busy;
                    // Without a connected call, the state of the current call alone decides the
                    // features.
                    if (m_ActiveCall == null) {
                        CallStates currState = m_CurrentCall.State;
                        if (currState == CallStates.Offering) {
                            if (!hasOutboundCall) {
                                // The only time a phone device should have a current call in Offered state is an inbound alerting call
                                if (m_CurrentCall.Address == 0 || m_CurrentCall.Address >= 250) {
                                    newState = DeviceStates.Ringing;
                                    log("UpdateFeatureMask:  Set Device State ringing with call " + m_CurrentCall.ToString());
                                } else if (IsAlerting) {
                                    newState = DeviceStates.Ringing;
                                    log("UpdateFeatureMask:  Set Device State ringing with call " + m_CurrentCall.ToString());
                                } else {
                                    newState = DeviceStates.Idle;
                                    log("UpdateFeatureMask:  Set Device State idle with call " + m_CurrentCall.ToString());
                                }
                            } else {
                                log("UpdateFeatureMask:  Set Device State busy (outbound) with current call " + m_CurrentCall.ToString());
                            }
                        }
                        // These states count as an active call. Proceeding or Ringback mark a
                        // secondary call, Busy marks a busy call and VoiceOver marks a monitor;
                        // any of the three hides release.
                        if (currState == CallStates.Busy || currState == CallStates.Dialing || currState == CallStates.Disconnected ||
                            currState == CallStates.Proceeding || currState == CallStates.Ringback || currState == CallStates.VoiceOver ||
                            currState == CallStates.OnHoldPendConf)
                        {
                            hasActiveCall = true;
                            hasSecondaryCall = currState == CallStates.Proceeding || currState == CallStates.Ringback;
                            hasBusyCall = currState == CallStates.Busy;
                            hasMonitor = currState == CallStates.VoiceOver;
                            if (m_CurrentCall.Trunk > 0)
                                hasDial = false;
                            if (hasSecondaryCall || hasBusyCall || hasMonitor) {
                                hasRelease = false;
                            }
                        } else if (currState == CallStates.Conferenced || currState == CallStates.OnHoldPendConf) {
                            hasActiveCall = true;
                            m_FeatureMask = TelephonyFeatures.Drop;
                            return;
                        }
                    } else {
                        // has two matrix calls
                        hasActiveCall = true;
                        // With a connected plain call, conferencing is withdrawn. On a non-trunk
                        // call, release is also hidden when a conference call exists or other
                        // calls are waiting.
                        if (!m_ActiveCall.isConferenceCall() && !m_ActiveCall.ChildCall) {
                            canConference = false;
                            if (m_ActiveCall.Trunk <= 0) {
                                if (m_ConfCall != null || count > 0) {
                                    hasRelease = false; // multiple calls so hide special release during call cycling 
                                }
                            }
                        }
                        if (m_ActiveCall.Trunk > 0) {
                            hasDial = false;
                        }
                    }
                    if (hasActiveCall) {
                        // An idle page call is removed and cleared without touching the mask in
                        // this run, so the previous mask stays. A live page call limits the mask
                        // to Drop.
                        if (pageCall != null) {
                            if (pageCall.State == CallStates.Idle) {
                                log("UpdateFeatureMask:  Remove Idle page call");
                                removeCall(pageCall);
                                pageCall = null;
                            } else {
                                log("UpdateFeatureMask:  Only Drop with page active " + pageCall.ToString());
                                m_FeatureMask = TelephonyFeatures.Drop;
                            }
                        } else if (m_CurrentCall.State != CallStates.Disconnected) {
                            if (hasRelease) {
                                m_FeatureMask = TelephonyFeatures.Hold | TelephonyFeatures.Drop | TelephonyFeatures.Dial;
                            } else {
                                m_FeatureMask = TelephonyFeatures.Hold | TelephonyFeatures.Dial;
                            }

                            // With no transfer pending, Conference and Transfer are offered when
                            // release is allowed and no conference exists. With an existing
                            // conference under 31 children, only Conference is added, and only if
                            // canConference. HoldOther is added when the consult call is
                            // connected, or in ringback on a trunk.
                            if (m_XfrCall == null) {
                                if (hasRelease) {
                                    if (m_ConfCall == null) {
                                        m_FeatureMask |= TelephonyFeatures.Conference;
                                        m_FeatureMask |= TelephonyFeatures.Transfer;
                                    } else if (m_ConfCall.ChildCount < 31) {
                                        if (canConference) {
                                            m_FeatureMask |= TelephonyFeatures.Conference;
                                            if (m_ConsultCall != null &&
                                                ((m_ConsultCall.Trunk > 0 && m_ConsultCall.State == CallStates.Ringback) ||
                                                m_ConsultCall.State == CallStates.Connected)) {
                                                m_FeatureMask |= TelephonyFeatures.HoldOther;
                                            }
                                        }
                                    }
                                }
                            } else {
                                // During a transfer, an outbound current call is adopted as the
                                // consult call and flagged in its descriptor when no consult call
                                // exists yet.
                                if (m_ConsultCall == null && m_CurrentCall != null && m_CurrentCall.Outbound) {
                                    log("UpdateFeatureMask:  Set consult call to " + m_CurrentCall.ToString());
                                    m_ConsultCall = m_CurrentCall;
                                    m_ConsultCall.Descriptor.IsConsultCall = true;
                                }
                                // CompleteTransfer needs a consult call that is connected,
                                // proceeding, in ringback or dialing, and it is held back while
                                // dialing if waitCompleteTransfer is set.
                                if (m_ConsultCall != null &&
                                    (m_ConsultCall.State == CallStates.Connected ||
                                    m_ConsultCall.State == CallStates.Proceeding ||
                                    m_ConsultCall.State == CallStates.Ringback ||
                                    m_ConsultCall.State == CallStates.Dialing))
                                {
                                    if (m_ConsultCall.State == CallStates.Dialing && waitCompleteTransfer) {
                                        log("UpdateFeatureMask:  Defer Complete Transfer while dialing");
                                    } else {
                                        m_FeatureMask |= TelephonyFeatures.CompleteTransfer;
                                    }
                                } else {
                                    log("UpdateFeatureMask:  No valid consult call for transfer call " + m_XfrCall.ToString());
                                }
                            }

                            // More than one waiting call with release hidden keeps only the
                            // CompleteTransfer and HoldOther bits already built, then adds Drop
                            // and Dial. Example: Hold|Dial|CompleteTransfer becomes
                            // CompleteTransfer|Drop|Dial.
                            if (count > 1 && !hasRelease) {
                                m_FeatureMask &= TelephonyFeatures.CompleteTransfer | TelephonyFeatures.HoldOther;
                                m_FeatureMask |= TelephonyFeatures.Drop | TelephonyFeatures.Dial;
                            }
                            call = findOfferingCall();
                            if (call != null) {
                                // The exclusive-or flips the Intercom bit rather than setting it,
                                // so the result depends on whether Intercom was already in the
                                // mask.
                                m_FeatureMask ^= TelephonyFeatures.Intercom;
                                // Redirect here needs a trunk of zero or more or a redirectable
                                // descriptor; the ringing branch below uses Trunk > 0 instead.
                                if (call.Trunk >= 0 || call.Descriptor.CanRedirect) {
                                    m_FeatureMask |= TelephonyFeatures.Redirect;
                                    log("UpdateFeatureMask: add Redirect to command mask");
                                }
                            }
                            // Drop is set at this point whatever hasRelease is; Park still needs
                            // release to be allowed and no voice-over monitor.
                            m_FeatureMask |= TelephonyFeatures.Drop;
                            if (!hasMonitor) {
                                if (hasRelease) {
                                    m_FeatureMask |= TelephonyFeatures.Park;
                                }
                            }

                            // When dialing is allowed, a busy or secondary call adds AutoCallback,
                            // plus VmMonitor if voicemail exists. Recording is added only without
                            // a connected active call or a monitor.
                            if (hasDial) {
                                if (hasBusyCall) {
                                    m_FeatureMask |= TelephonyFeatures.AutoCallback;
                                    if (hasVoiceMail()) {
                                        m_FeatureMask |= TelephonyFeatures.VmMonitor;
                                    }
                                } else if (hasSecondaryCall) {
                                    m_FeatureMask |= TelephonyFeatures.AutoCallback;
                                    if (hasVoiceMail()) {
                                        m_FeatureMask |= TelephonyFeatures.VmMonitor;
                                    }
                                }
                                if (m_ActiveCall == null && !hasMonitor) {
                                    m_FeatureMask |= TelephonyFeatures.Recording;
                                }
                            } else {
                                // On a trunk call, PageFollow is offered unless the first 24
                                // characters of lastDisplay, trimmed, have ':' third from the end.
                                // For example, trimmed text "ABC 1:23" has ':' at index 5 of 8
                                // characters, so it is not a page call. A display of 24 characters
                                // or fewer always counts as a page call.
                                bool isPageCall = true;
                                if (lastDisplay.Length > 24) {
                                    fwdDestination = lastDisplay.Substring(0, 24).Trim();
                                    if (fwdDestination.Length > 3 && fwdDestination[fwdDestination.Length - 3] == ':') {
                                        isPageCall = false;
                                    }
                                }
                                if (isPageCall) {
                                    m_FeatureMask |= TelephonyFeatures.PageFollow;
                                }
                            }
                            // A voice-over monitor overrides everything built above and leaves
                            // only Drop.
                            if (hasMonitor) {
                                log("UpdateFeatureMask:  Only Drop with Voice Over active");
                                m_FeatureMask = TelephonyFeatures.Drop;
                            }
                        } else {
                            // A disconnected current call offers only Drop and Dial.
                            m_FeatureMask = TelephonyFeatures.Drop | TelephonyFeatures.Dial;
                        }
                    } else {
                        // Ringing or held states with no active call start from an empty mask.
                        // Answer is offered if the current call or any other call is offering,
                        // Drop if a secondary call exists, and Redirect for a trunk call or a
                        // redirectable descriptor.
                        m_FeatureMask = 0;
                        if (m_CurrentCall.State == CallStates.Offering || findOfferingCall() != null) {
                            m_FeatureMask = TelephonyFeatures.Answer;
                            if (hasSecondaryCall) {
                                m_FeatureMask |= TelephonyFeatures.Drop;
                            }
                            if (m_CurrentCall.Trunk > 0 || m_CurrentCall.Descriptor.CanRedirect) {
                                m_FeatureMask |= TelephonyFeatures.Redirect;
                            }
                        }
                        // When the phone is not alerting, the idle features are added and the
                        // device reports Idle even though a current call exists.
                        if (!this.IsAlerting) {
                            m_FeatureMask |=
                                    TelephonyFeatures.Dial |
                                    TelephonyFeatures.Intercom |
                                    TelephonyFeatures.Forward |
                                    TelephonyFeatures.CallForwardActive |
                                    TelephonyFeatures.MessageWaiting |
                                    TelephonyFeatures.Unpark |
                                    TelephonyFeatures.LaunchMonitor |
                                    TelephonyFeatures.Pickup |
                                    TelephonyFeatures.DoNotDisturb;
                            newState = DeviceStates.Idle;
                            log("Setting idle device with call in state " + m_CurrentCall.State.ToString());
                        }
                    }
                    // More than one waiting call collapses a mask that holds Drop to Drop|Hold, or
                    // a mask that holds Dial to Dial alone. Any other mask is left as built.
                    if (count > 1) {
                        if ((m_FeatureMask & TelephonyFeatures.Drop) != 0) {
                            m_FeatureMask = TelephonyFeatures.Drop | TelephonyFeatures.Hold;
                        } else if ((m_FeatureMask & TelephonyFeatures.Dial) != 0) {
                            m_FeatureMask = TelephonyFeatures.Dial;
                        }
                    }
                }

                // Decision to modify state based on forwarding
                if (newState == DeviceStates.Idle) {
                    // When phones are not monitored, CheckDisplay runs with the stored state
                    // briefly set to Idle, then restored, so the real state changes only at the
                    // event step below.
                    if (!CtiManager.monitorPhones) {
                        DeviceStates tmp = m_desc.CurrentState;
                        m_desc.CurrentState = newState;
                        CheckDisplay();
                        m_desc.CurrentState = tmp;
                    }
                    // An idle device with forwarding On reports Forward, and one with ForwardStale
                    // reports Dnd.
                    if (m_fwdState == ForwardStates.On) {
                        log("UpdateFeatureMask: Forcing Forward On", true);
                        newState = DeviceStates.Forward;
                    } else if (m_fwdState == ForwardStates.ForwardStale) {
                        newState = DeviceStates.Dnd;
                    } else if (m_fwdState == ForwardStates.On) {
                        newState = DeviceStates.ForwardOnButBusy;
                    }
                } else if (newState == DeviceStates.Busy && m_desc.CurrentState == DeviceStates.Offline) {
                    newState = m_desc.CurrentState;
                }

                // An invalid line state overrides every earlier decision with Unknown.
                if (m_curState == LineStates.Invalid) {
                    newState = DeviceStates.Unknown;
                }


                // Generate event if mask changes
                if (forceEvent || newState != m_desc.CurrentState) {
                    if (newState != m_desc.CurrentState) {
                        log(String.Format("CaltetixDevice.UpdateFeatureMask: Change state from {0} to {1}", m_desc.CurrentState, newState));
                        m_desc.CurrentState = newState;
                    }
                    fwdDestination = String.Empty;
                    // The event carries the descriptor returned by CloneDescriptor for the current
                    // call, or no call when the device is idle or has no current call.
                    if (m_CurrentCall != null && m_desc.CurrentState != DeviceStates.Idle) {
                        m_desc.CurrentCall = this.CloneDescriptor(m_CurrentCall.Descriptor);
                    } else {
                        if (m_desc.CurrentState == DeviceStates.Busy)
                            log("CaltetixDevice.UpdateFeatureMask:  Device is busy with no current call", true);
                        m_desc.CurrentCall = null;
                    }
                    // The forward destination is sent only for the Forward and ForwardOnButBusy
                    // states; otherwise it is empty.
                    if (m_desc.CurrentState == DeviceStates.Forward || m_desc.CurrentState == DeviceStates.ForwardOnButBusy) {
                        log("UpdateFeatureMask: Forward on with destination " + m_fwdDest);
                        fwdDestination = m_fwdDest;
                    }
                        
                    // The change is queued rather than raised, so listeners run outside this
                    // method and the locks it took.
                    QueueEvent(new DevEventArgs(this, DevEventType.DevChange, new DeviceChangeArgs(m_desc, fwdDestination)));
                }
            } catch (Exception ex) {
                log("UpdateFeatureMask Exception: " + ex.Message);
                log(ex.StackTrace);
            }

        }


        /// <summary>
        /// Check if recall is to be a delay ring
        /// </summary>
        internal bool CheckDelayRing()
        {
            // Returns true when at least one hidden offering call has a Flash lamp. All work runs
            // under TapiLock, and any exception is swallowed, leaving the result found so far.
            bool result = false;
            KeyLamp lamp;

            try {
                lock (TapiLock) {
                    if (m_Phone != null) {
                        // Skipped entirely while the device already reports Ringing or has no
                        // phone.
                        if (m_desc.CurrentState != DeviceStates.Ringing) {
                            foreach (ICall call in m_Calls) {
                                if (call.isHidden() && call.State == CallStates.Offering) {
                                    if (call.Address > 0 && call.Address < 250) {
                                        // Lamps are found at the call address plus 27; for
                                        // example, address 5 maps to lamp 32. Only addresses 1 to
                                        // 249 are checked.
                                        lamp = FindLamp(call.Address + 28 - 1);
                                        if (lamp != null && lamp.KeyType == DeviceTypes.Flash) {
                                            // Only the first match refreshes BIG_LED and stores
                                            // the result in lampPending; later matches change
                                            // nothing.
                                            if (!result) {
                                                result = true;
                                                lampPending = ((CPhone)m_Phone).RefreshLamp(BIG_LED);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            } catch {
            }
            return result;
        }

        /// <summary>
        /// Check if phone is in DND or forwarded after an optional delay
        /// </summary>
        /// <param name="state">Delay duration in milliseconds</param>
        internal void CheckForwardDelay(object state)
        {
            try {
                // The state object is a delay in milliseconds that blocks this thread-pool thread
                // before the check; null means no delay.
                if (state != null) {
                    int delayTime = Convert.ToInt32(state);
                    System.Threading.Thread.Sleep(delayTime);
                }
                CheckDndForward();
            } catch {

            }
            // The pending flag is cleared even if the check throws, so addressStateChange can
            // schedule the next check.
            this.m_fwdCheckPending = false;
        }

        #region Implementation of ILineListener
        public virtual void addressStateChange(ILine line, int addressId, int state, int reason)
        {
            const int forwardAddressState = 64;
            const int parkAddressState = 2;
            int ix;
            bool lockTaken = false;
            try {
                // lockTaken ensures the finally block exits the monitor only if it was really
                // entered.
                Monitor.Enter(TapiLock, ref lockTaken);
                try {
                    // A forward state change on address 0 schedules a single check after 2000 ms.
                    // The pending flag stops further changes from queuing more checks until that
                    // one finishes.
                    if (state == forwardAddressState && addressId == 0) {
                        log("CaltetixDevice.AddressStateChange(Forward) for address "+addressId.ToString(), true);
                        if (!m_fwdCheckPending) {
                            ThreadPool.QueueUserWorkItem(new WaitCallback(this.CheckForwardDelay), 2000);
                            m_fwdCheckPending = true;
                        }
                    } else if (state == parkAddressState && addressId > 255) {
                        // Addresses above 255 map to park orbits; for example, address 258 is
                        // orbit 3.
                        int orbit = addressId - 255;
                        ParkChangeArgs pUpdate;
                        if (((ParkOrbitState)reason) == ParkOrbitState.Used) {
                            log("CaltetixDevice.AddressStateChange:  Park Orbit Occupied " + orbit.ToString());
                        } else
                            log("CaltetixDevice.AddressStateChange:  Park Orbit Free " + orbit.ToString());
                        // A reason of zero is only logged. Other reasons update the orbit list and
                        // send an event only while the device is open or monitored.
                        if (reason > 0) {
                            if (IsOpen || m_monitors.Count > 0) {
                                ix = 0;
                                // Any earlier entry for this orbit is removed first (the first
                                // match only), so the list holds at most one entry per orbit after
                                // a Used update.
                                while (ix < m_usedOrbits.Count) {
                                    if (m_usedOrbits[ix].Orbit == orbit) {
                                        m_usedOrbits.RemoveAt(ix);
                                        break;
                                    }
                                    ix++;
                                }
                                pUpdate = GetParkInfo(orbit, (ParkOrbitState)reason);
                                if (pUpdate.State == ParkOrbitState.Used) {
                                    m_usedOrbits.Add(pUpdate);
                                }
                                // A ParkState event is queued for both used and freed orbits.
                                QueueEvent(new DevEventArgs(this, DevEventType.ParkState, pUpdate));
                            }
                        }
                    }
                } catch (Exception ex) {
                    log("CALTETIXDevice.addressStateChange Error: " + ex.Message);
                    log(ex.StackTrace);
                }
            } finally {
                if (lockTaken) Monitor.Exit(TapiLock);
            }
        }


        /// <summary>
        /// Collect information on a parking orbit
        /// </summary>
        /// <param name="orbit">Orbit</param>
        /// <param name="reason">ParkOrbitState.Occupied or ParkOrbitState.Available</param>
        /// <returns></returns>
        internal ParkChangeArgs GetParkInfo(int orbit, ParkOrbitState reason)
        {
            // Reverses the orbit mapping used by addressStateChange: orbit 3 reads address 258.
            int lineAddress = orbit + 255;
            CLineAddressStatus status = m_Line.getAddressStatus(lineAddress) as CLineAddressStatus;
            ParkInfo parkInfo = null;
            CallDescriptor pInfo = null;
            int group = 0;
            ILineCallInfo lineInfo;
            string callerID;
            string calledID;
            string callerName;
            string calledName;

            // Without an address status, the result carries only the orbit, group 0 and the
            // reason, with no parker or call details.
            if (status != null) {
                parkInfo = status.GetParkInfo();
                log("GetParkInfo: " + parkInfo.ToString());
                // Call details are built only when the park info reports call info. Names are
                // copied only when the matching ID is present, so a caller name without a caller
                // ID is ignored.
                if (parkInfo.CallInfoFlag > 0) {
                    lineInfo = status.GetLineCallInfo(parkInfo);
                    if (lineInfo != null) {
                        callerID = String.Empty;
                        calledID = String.Empty;
                        callerName = String.Empty;
                        calledName = String.Empty;
                        if (lineInfo.CallerIDSize > 0) {
                            callerID = this.getDisplayableNumber(lineInfo.CallerID);
                            {
                                if (lineInfo.CallerIDNameSize > 0) {
                                    callerName = lineInfo.CallerIDName;
                                }
                            }
                        }
                        if (lineInfo.CalledIDSize > 0) {
                            calledID = this.getDisplayableNumber(lineInfo.CalledID);
                            if (lineInfo.CalledIDNameSize > 0) {
                                calledName = lineInfo.CalledIDName;
                            }
                        }
                        log(String.Format("GetParkInfo:  CallInfo - CallID:0x{0} CallerID:{1} CalledID:{2}",
                            Convert.ToString(lineInfo.CallID), callerID, calledID));
                        pInfo = new CallDescriptor();
                        pInfo.Handle = orbit;
                        pInfo.Address = lineAddress;
                        pInfo.CallerID = callerID;
                        pInfo.CallerName = callerName;
                        pInfo.CalledID = calledID;
                        pInfo.CalledName = calledName;
                        pInfo.Trunk = lineInfo.Trunk;
                        // A used orbit gives a call waiting on hold; any other reason gives an
                        // idle call.
                        if (reason == ParkOrbitState.Used) {
                            pInfo.State = CallStates.WaitOnHold;
                        } else
                            pInfo.State = CallStates.Idle;
                        pInfo.Origin = (CallOrigins)lineInfo.Origin;
                        // Origin is a bit set; any Outbound bit marks the parked call as outbound.
                        if ((pInfo.Origin & CallOrigins.Outbound) != 0) {
                            log(String.Format("GetParkInfo: Mark call {0} as Outbound", pInfo));
                            pInfo.Outbound = true;
                        }
                        lineInfo = null;
                    }
                }
            }
            if (parkInfo != null) {
                group = parkInfo.ParkGroup;
            }
            ParkChangeArgs upd = new ParkChangeArgs(orbit, group, reason);
            if (parkInfo != null) {
                // The parking number is read only for Used, the unparking number only for
                // Disconnected, and the parked number whenever park info exists.
                if (reason == ParkOrbitState.Used) {
                    upd.Parker = parkInfo.GetParkingNumber();
                }
                if (reason == ParkOrbitState.Disconnected) {
                    upd.Unparker = parkInfo.GetUnparkingNumber();
                }
                upd.Parked = parkInfo.GetParkedNumber();
                if (pInfo != null) {
                    upd.CallDetails = pInfo;
                }
            }
            return upd;
        }

        /// <summary>
        /// NewCall notification is received for calls with leftover owner privilege after missing call handoff
        /// </summary>
        public virtual void newCall(ILine line, int addressId, ICall call, int priv)
        {
            int xx;
            bool lockTaken = false;
            try {
                Monitor.Enter(TapiLock, ref lockTaken);
                // A call received with any privilege other than Terminate is asked to take
                // Terminate. A negative result is only logged, and exceptions are not caught here
                // but pass to the caller after the lock is released.
                if (priv != (int)PrivilegeTypes.Terminate) {
                    xx = call.SetCallPrivilege((int)PrivilegeTypes.Terminate);
                    if (xx < 0) {
                        log("Unable to own call " + call.ToString());
                    }
                }
            } finally {
                if (lockTaken) Monitor.Exit(TapiLock);
            }
        }

        /// <summary>
        /// Respond to a callinfo change.  If a duplicate call is found, hide it since the address won't change
        /// </summary>
        public virtual void callInfoChange(ICall call, int state)
        {
            int index = -1;
            ILineCallInfo info = null;
            String raw = String.Empty;
            bool stateChange = false;
            CallInfoStates cstate;
            bool lockTaken = false;
            try {
                Monitor.Enter(TapiLock, ref lockTaken);
                // Ignore the callinfo change of call switching line address
                if (state != (int)CallInfoStates.Origin) {
                    cstate = (CallInfoStates)state;
                    index = findCall(call);
                    // Calls not found in this device's list are ignored.
                    if (index >= 0) {
                        info = ((CCall)call).CallInfo;
                        log(string.Format("CallInfoChange {0} for Call {1}", cstate, call.ToString()));
                        // On a redirect change, a hidden call is made visible again unless it is
                        // HiddenJoined or the coDuplicate call.
                        if ((state & (int)(CallInfoStates.RedirectionId | CallInfoStates.RedirectingId)) != 0) {
                            if (call.isHidden() && call.State != CallStates.HiddenJoined && call != this.coDuplicate) {
                                log("Unhiding call " + call.ToString() + " due to redirecting");
                                ((CCall)call).setHidden(false);
                            }
                            if (info != null) {
                                raw = info.RedirectingID;
                                if (!String.IsNullOrEmpty(raw)) {
                                    call.Descriptor.RedirectingID = this.getDisplayableNumber(raw);
                                    call.Descriptor.RedirectingName = info.RedirectingIDName;
                                    log(String.Format("Redirecting ID: {0} Redirection ID: {1}", raw, info.RedirectionID));
                                }
                                // Trunk devices with a trunk number and an ACD proxy report
                                // CallTransferred with the redirection ID. A non-empty
                                // TransferDest replaces that ID.
                                if (CtiManager.acdProxy != null && !String.IsNullOrEmpty(info.RedirectionID) &&
                                    m_desc.DeviceType == DeviceTypes.Trunk && this.m_trunkNo > 0)
                                {
                                    // ACD Server only considers the previous state.  If the consult call is connected, do not change it to transferred
                                    if (call.State != CallStates.Connected) {
                                        raw = info.RedirectionID;
                                        if (!String.IsNullOrEmpty(this.TransferDest)) {
                                            log(String.Format("callInfoChange: override transfer dest from VM {0} to Mailbox {1}", raw, this.TransferDest), true);
                                            raw = this.TransferDest;
                                        }
                                        log(String.Format("callInfoChange: push Transferred state {0} to Contact Center", raw), true);
                                        CtiManager.acdProxy.PushTrunkState(m_trunkNo, AcdCommon.CallStates.CallTransferred, raw);
                                    } else {
                                        log("callInfoChange: don't push transferred state with call already connected");
                                    }
                                }
                                // TransferDest is cleared whenever call info exists, so an
                                // override applies to one redirect at most.
                                this.TransferDest = String.Empty;
                            }
                        }
                        if ((state & (int)CallInfoStates.Reason) != 0) {

                            // Unhide a transferred call
                            CallReasons cReason = (CallReasons)info.Reason;
                            log(String.Format("CallInfoState Reason = {0} for call {1}", cReason, call.Descriptor));
                            // A transfer reason unhides the call under the same conditions as a
                            // redirect.
                            if (cReason == CallReasons.Transfer) {
                                if (call.isHidden() && call.State != CallStates.HiddenJoined && call != this.coDuplicate) {
                                    log("Unhiding call " + call.ToString() + " due to transfer");
                                    ((CCall)call).setHidden(false);
                                }
                                // The pending call is marked invalid and its CallState event is queued
                                // before removeCall, so listeners see it disappear.
                                if (call == this.pendingCall) {
                                    log(String.Format("callInfoState Reason = Transfer hiding pending call {0}", pendingCall.Descriptor));
                                    ((CCall)pendingCall).setHidden(true);
                                    pendingCall.Descriptor.IsValid = false;
                                    QueueEvent(new DevEventArgs(this, DevEventType.CallInfo, pendingCall.Descriptor));
                                    removeCall(pendingCall);
                                }
                            } else if (cReason == CallReasons.Reminder) {
                                // A reminder reason marks the call as recalling; a pickup reason
                                // turns a call that is not inbound into an inbound one.
                                call.Descriptor.IsRecalling = true;
                            } else if (cReason == CallReasons.Pickup && !call.Inbound) {
                                log("CallInfoState Reason Pickup: Switch outbound call to inbound");
                                call.Descriptor.Outbound = false;
                            }
                            call.Descriptor.Reason = cReason;
                        }
                        if ((state & (int)CallInfoStates.CallerId) != 0) {
                            // The first call whose text is "Conference" becomes the conference
                            // call, but only while no conference call is set.
                            if (m_ConfCall == null && call.ToString().Equals("Conference")) {
                                ((CCall)call).setConferenceCall(true);
                                m_ConfCall = call;
                                log(String.Concat("CallInfoChange: Set conference call = ", call));
                            }
                            raw = info.CallerID;
                            if (!String.IsNullOrEmpty(raw)) {
                                raw = getDisplayableNumber(raw);
                                if (String.Compare(raw, call.Descriptor.CallerID) != 0) {
                                    call.Descriptor.CallerID = raw;
                                }
                                // Switch to manual outbound entry to original caller
                                if (String.Compare(this.m_desc.Number, call.Descriptor.CallerID, true) == 0 && call.Inbound)
                                {
                                    log("Switch call from inbound to outbound with self as CallerID");
                                    call.Descriptor.Outbound = true;
                                }
                            } else {
                                call.Descriptor.CallerID = "";
                            }
                            log(String.Format("Updating caller ID for call {0} to {1}; raw = {2}", call.ToString(), call.Descriptor.CallerID, raw));
                            raw = info.CallerIDName;
                            if (!String.IsNullOrEmpty(raw)) {
                                raw = raw.Trim();
                                log(String.Format("Set CallerName to {0} for {1}", raw, call));
                                call.Descriptor.CallerName = raw;
                                // Inbound caller names go to the ACD proxy. A trunk device reports
                                // its own trunk number with no extension, and other devices report
                                // the call trunk with their number; calls with no trunk are not
                                // reported.
                                if (call.Inbound && CtiManager.acdProxy != null) {
                                    if (m_desc.DeviceType == DeviceTypes.Trunk) {
                                        log(String.Format("AcdProxy.SetCallerName({0}, null, {1})", this.TrunkNumber, raw));
                                        CtiManager.acdProxy.SetCallerName(this.TrunkNumber, null, raw);
                                    } else if (call.Trunk > 0) {
                                        log(String.Format("AcdProxy.SetCallerName({0}, {1}, {2})", call.Trunk, this.m_desc.Number, raw));
                                        CtiManager.acdProxy.SetCallerName(call.Trunk, this.m_desc.Number, raw);
                                    }
                                }
                            } else {
                                call.Descriptor.CallerName = string.Empty;
                            }
                            stateChange = true;

                        }
                        if ((state & (int)CallInfoStates.CalledId) != 0) {
                            raw = info.CalledID;
                            raw = info.CalledID;
                            if (!String.IsNullOrEmpty(raw)) {
                                raw = getDisplayableNumber(raw);
                                // An existing called ID on an outbound call is kept when useDialed
                                // is set, so the dialed digits are not replaced by switch data.
                                if (!String.IsNullOrEmpty(call.CalledID) && call.Outbound && CtiManager.useDialed) {
                                    log(String.Format("Leave CalledID of {0} with CallInfo CalledID of {1}", call.CalledID, raw));
                                } else {
                                    log(String.Format("Update CalledID from {0} to {1}", call.Descriptor.CalledID, raw));
                                    call.Descriptor.CalledID = raw;
                                    // A called ID equal to this device's own number flips an
                                    // outbound call back to inbound.
                                    if (String.Compare(this.m_desc.Number, raw, true) == 0 && call.Outbound) {
                                        log("Switch call from outbound to inbound with self as CalledID");
                                        call.Descriptor.Outbound = false;
                                    }
                                }
                            } else {
                                call.Descriptor.CalledID = "";
                                call.Descriptor.CalledName = String.Empty;
                            }
                            log(String.Format("Updating called ID for call {0} to {1}", call.ToString(), call.Descriptor.CalledID));
                            raw = info.CalledIDName;
                            if (!String.IsNullOrEmpty(raw)) {
                                raw = raw.Trim();
                                log(String.Format("Set CalledName to {0} for {1}", raw, call));
                                call.Descriptor.CalledName = raw;
                            } else {
                                call.Descriptor.CalledName = String.Empty;
                            }
                            stateChange = true;
                        }
                        if ((state & (int)CallInfoStates.ConnectedId) != 0) {
                            // A connected ID on the local park call ends the park link. The
                            // original call becomes ParkIdle and the originator is told, unless
                            // that call is already connected.
                            if (m_localParkCall != null && call.Equals(m_localParkCall)) {
                                log(string.Format("callInfoChange:  Remove park linkage call {0} for {1}", m_parkOrigCall, this.m_parkOriginator.Descriptor.Number), true);
                                if (m_parkOrigCall.State != CallStates.Connected) {
                                    m_parkOrigCall.State = CallStates.ParkIdle;
                                    m_parkOriginator.callStateChange(m_parkOrigCall, CallStates.ParkIdle, 0, 0);
                                }
                                call.Descriptor.ParkLocation = String.Empty;
                                m_parkOrigCall = this.m_localParkCall = null;
                                m_parkOriginator = null;
                            }
                            // Connected data shows the line is in use, so an Offline device is
                            // moved to Busy here without an event.
                            if (this.m_desc.CurrentState == DeviceStates.Offline)
                                m_desc.CurrentState = DeviceStates.Busy;
                            raw = info.ConnectedID;
                            if (String.IsNullOrEmpty(raw)) {
                                raw = String.Empty;
                            } else if (!raw.Equals(this.m_desc.Number)) {
                                raw = getDisplayableNumber(raw);
                                if (call.Inbound) {
                                    if (!raw.Equals(call.Descriptor.CallerID)) {
                                        call.Descriptor.CallerID = raw;
                                        log(String.Format("Updating connected caller ID for call {0} to {1}; raw = {2}", call.ToString(), call.Descriptor.CallerID, raw));
                                        stateChange = true;
                                    }
                                } else {
                                    if (!String.IsNullOrEmpty(call.Descriptor.CalledID) && CtiManager.useDialed) {
                                        log(String.Format("Leave CalledID for {0} with Connected ID of {1}", call, raw));
                                    } else {
                                        call.Descriptor.CalledID = raw;
                                        String connectedName = info.ConnectedIDName;
                                        if (String.IsNullOrEmpty(connectedName)) {
                                            call.Descriptor.CalledName = String.Empty;
                                        } else
                                            call.Descriptor.CalledName = connectedName.Trim();
                                        log(String.Format("Updating connected called ID for call {0} to {1}", call, call.Descriptor.CalledID));
                                        stateChange = true;
                                    }
                                }
                            }
                        }
                        // Device-specific data is only logged, and read errors are ignored.
                        if ((state & (int)CallInfoStates.DevSpecific) != 0 && info.DevSpecificSize > 0) {
                            try {
                                raw = info.DevSpecific;
                                log(String.Format("CallInfoChange DevSpecific {0}", raw));
                            } catch {
                            }
                        }
                        // A display change on a trunk call looks for a visible duplicate on the
                        // same trunk that is not waiting on hold.
                        if ((cstate & CallInfoStates.Display) != 0 && call.Trunk > 0) {
                            ICall dupCall = findDuplicateCall(call.Trunk, call.CallHandle);
                            if (dupCall != null && !dupCall.isHidden() && dupCall.State != CallStates.WaitOnHold) {
                                log(String.Format("CallInfoChange: Duplicate call {0} for trunk", dupCall.ToString()));
                                // When this call is at address 0, 250 or 251, it is hidden instead
                                // of the duplicate found.
                                if (call.Address == 0 || call.Address == 250 || call.Address == 251) {
                                    dupCall = call;
                                }
                                dupCall.Descriptor.IsHidden = true;
                                dupCall.State = CallStates.HiddenJoined;
                                log(String.Format("CallInfoChange: Hide/Remove call {0}", dupCall.ToString()));
                                QueueEvent(new DevEventArgs(this, DevEventType.CallInfo, dupCall.Descriptor));
                            }
                        }
                        // Hidden calls get no CallInfo event here. For visible calls, an identity
                        // change first runs UpdateFeatureMask(true), so its DevChange event is
                        // queued before the CallInfo event.
                        if (!call.isHidden()) {
                            if (stateChange) {
                                UpdateFeatureMask(true);
                            }
                            QueueEvent(new DevEventArgs(this, DevEventType.CallInfo, new CallInfoArgs(call.Descriptor, cstate)));
                        }
                    }
                }
            } catch (Exception ex) {
                // Errors are logged without a stack trace, and the finally block still releases
                // TapiLock.
                log("callInfoChange Error: " + ex.Message);
            } finally {
                if (lockTaken) Monitor.Exit(TapiLock);
            }
            if (info != null) info = null;
        }
        #endregion
    }
}
