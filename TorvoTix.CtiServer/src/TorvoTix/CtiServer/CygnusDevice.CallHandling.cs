/*
 * Call control for one device. Properties report lamp, hook, volume and audio state. Methods
 * answer, dial, drop, hold, unhold, transfer and conference calls, either through the telephony
 * interfaces m_telBasic and m_telExpand or by simulated key presses. Most operations serialize on
 * lock(this) and share the call-tracking fields m_actCall, m_curCall, m_consultCall, m_xferCall,
 * m_confCall, pendingCall and replyPending. A transfer or conference runs as setup, then a polled
 * wait until m_consultCall is filled, then a dial, then ConsultWait on the thread pool;
 * completeTransfer, addToConference or stopTransfer ends it. Most failures are logged and not
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Runtime.Remoting;
using ElriNia;
using BraviRia;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
	public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
	{
        /// <summary>
        /// Returns the m_lamps list itself, not a copy, so callers see later changes to the key
        /// lamps and any change they make reaches IsAlerting and GetNameForAddress.
        /// </summary>
        public List<KeyLamp> LocalLamps
        {
            get
            {
                return m_lamps;
            }
        }
        /// <summary>
        /// This implementation has no extended lamps and returns null, so callers must test for
        /// null before iterating.
        /// </summary>
        public List<KeyLamp> ExtendedLamps
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the last display text held in lastDisplay.
        /// </summary>
        public String CurrentDisplay
        {
            get
            {
                return lastDisplay;
            }
        }
        /// <summary>
        /// True when at least one Offering call should make the device ring; any exception while
        /// scanning is logged and yields the value found so far.
        /// </summary>
        internal bool IsAlerting
        {
            get
            {
                bool alert = false;;
                try
                {
                    foreach (CallDescriptor call in m_calls)
                    {
                        if (call.State == CallStates.Offering)
                        {
                            bool found = false;
                            // Addresses 0 and 250 and above are not matched against key lamps and
                            // count as alerting at once.
                            if (call.Address == 0 || call.Address >= 250)
                            {
                                alert = true;
                                break;
                            }
                            // The first lamp whose KeyNumber equals the call address decides the
                            // result; only a virtual extension with WillRing false stops it from
                            // alerting.
                            foreach (KeyLamp kl in m_lamps)
                            {
                                if (kl.KeyNumber == call.Address)
                                {
                                    found = true;
                                    if (kl.KeyType == DeviceTypes.VirtualExtension)
                                    {
                                        // continue resumes the lamp loop, so a non-ringing virtual
                                        // extension leaves alert false and the scan goes on.
                                        // Example: an offering call on key 3 whose lamp 3 is a
                                        // virtual extension with WillRing false does not alert by
                                        // itself.
                                        if (!kl.WillRing)
                                            continue;
                                    }
                                    alert = true;
                                    break;
                                }
                            }
                            // An offering call whose address matches no lamp is treated as
                            // alerting, so calls on unknown keys are not missed.
                            if (!alert && !found)
                            {
                                alert = true;
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log(String.Format("CygnusDevice.IsAlerting Error: {0}", e.Message), true);
                }
                return alert;
            }
        }
        public bool IsOffhook
        {
            get
            {
                return m_offhook;
            }
        }
        public bool CanControlHook
        {
            get
            {
                return m_canHook;
            }
        }
        /// <summary>
        /// In CTI mode the handset volume goes through PhoneGetVolume/PhoneSetVolume; otherwise
        /// through GetVolume/SetVolume, each with its own channel argument. The getter returns 0
        /// when the call throws.
        /// </summary>
        public int Volume
        {
            get
            {
                int vol=0;
                try
                {
                    if (m_ctiMode)
                    {
                        ((ITellaViaExpand)m_telExpand).PhoneGetVolume(2, out vol);
                    }
                    else
                    {
                        ((ITellaViaExpand)m_telExpand).GetVolume(0, out vol);
                    }
                }
                catch
                {
                }
                return vol;
            }
            set
            {
                Log("SetVolume to {0}", value);
                try
                {
                    // Values above 9 are capped at 9 (12 becomes 9); lower values are passed
                    // through unchanged. Exceptions from the interface are swallowed.
                    int vol = value;
                    if (vol > 9)
                        vol = 9;
                    if (m_ctiMode)
                    {
                        int r2 = 1;
                        ((ITellaViaExpand)m_telExpand).PhoneSetVolume(2, vol, out r2);
                    }
                    else
                    {
                        ((ITellaViaExpand)m_telExpand).SetVolume(0, vol);
                    }
 
                }
                catch
                {
                }
                
            }
        }
        /// <summary>
        /// Ring volume is available only outside CTI mode. In CTI mode the getter returns 0 and the
        /// setter does nothing. Unlike Volume, exceptions are not caught here.
        /// </summary>
        public int RingVolume
        {
            get
            {
                int vol = 0;
                if (!m_ctiMode)
                {
                    ((ITellaViaExpand)m_telExpand).GetVolume(3, out vol);
                }
                return vol;
            }
            set
            {
                if (!m_ctiMode)
                {
                    int vol = value;
                    // Same cap as Volume: any value above 9 is sent as 9.
                    if (vol > 9)
                        vol = 9;
                    Log("CygnusDevice.setRingVolume:  Set ring volume to {0}", vol);
                    ((ITellaViaExpand)m_telExpand).SetVolume(3, vol);
                }
            }
        }
        public int HeadsetKey
        {
            get
            {
                return m_headsetKey;
            }
        }
        public bool AutoHeadset
        {
            get
            {
                return m_autoHeadset;
            }
        }
        /// <summary>
        /// Plain flag read and written by callers, with no side effects here.
        /// </summary>
        public bool ShowAllInbound
        {
            get
            {
                return m_showAll;
            }
            set
            {
                m_showAll = value;
            }
        }
        /// <summary>
        /// No wave device IDs are exposed; both properties return -1.
        /// </summary>
        public int WaveInID
        {
            get
            {
                return -1;
            }
        }
        public int WaveOutID
        {
            get
            {
                return -1;
            }
        }
        /// <summary>
        /// Reports m_rtpEncrypt only outside CTI mode; in CTI mode it is false.
        /// </summary>
        public bool RtpEncrypted
        {
            get
            {
                bool encrypted = false;
                try
                {
                    if (!m_ctiMode)
                    {
                         encrypted = m_rtpEncrypt;
					}
				}
				catch
				{}
				return encrypted;
			}
		}
        public bool IsMsgWaiting
        {
            get
            {
                return m_msgWait;
            }
        }
		/// <summary>
		/// Reads and writes the shared CtiManager.TelephonySettings, so a change here affects every
		/// user of those settings, not only this device.
		/// </summary>
		public bool UseBlindTransfer
		{
			get
			{
                return CtiManager.TelephonySettings.UseBlindTransfer;
			}
			set
			{
                CtiManager.TelephonySettings.UseBlindTransfer = value;
			}
		}
        /// <summary>
        /// Acts only when CtiManager.coreAudio is set. Option 1 is chosen only when the OS major
        /// version is above 5 and use is true; every other case sends option 0.
        /// </summary>
        public void UseCoreAudio(bool use)
        {
            try
            {
                if (CtiManager.coreAudio)
                {
                    int hr = 0;
                    if (OSVersionInfo.MajorVersion > 5 && use == true)
                    {
                        LogUtil.Log("CgyCmn.SetAudioOption(CoreAudio)");
                        hr = ((ICygCmn)CygnusCommon).SetAudioOption(1);
                    }
                    else
                    {
                        LogUtil.Log("CygCmn.SetAudioOption(DirectSound)");
                        hr = ((ICygCmn)CygnusCommon).SetAudioOption(0);
                    }
                    // A nonzero HRESULT is logged in hex and not thrown; exceptions are caught and
                    // logged as well.
                    if (hr != 0)
                    {
                        LogUtil.Log("   SetAudioOption failed: 0x{0}", Convert.ToString(hr, 16));
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("CygnusDevice.UseCoreAudio:  Error setting audio option on CygCmn: {0}", e.Message);
            }
        }
		/// <summary>
		/// Resolves a caller-visible name for a key address and falls back to the device number.
		/// </summary>
		public string GetNameForAddress(int addr)
		{
			string	n = null;
			switch (addr)
			{
				// Addresses 0, 250 and 251 map straight to the device's own number.
				case 0:
				case 250:
				case 251:
					n = m_desc.Number;
					break;
				default:
					// Only the first lamp with a matching KeyNumber is used; the inner break after
					// the type switch ends the search even when the type gave no name.
					for (int i=0; i<m_lamps.Count; i++)
					{
						if (m_lamps[i].KeyNumber == addr)
						{
							// Only Unknown, CallAppearance and VirtualExtension keys supply their
							// Description; other key types leave n null.
							switch(m_lamps[i].KeyType)
							{
								case DeviceTypes.Unknown:
								case DeviceTypes.CallAppearance:
								case DeviceTypes.VirtualExtension:
									n = m_lamps[i].Description;
									break;
							}
							break;
						}
					}
					break;
			}
			// A null or empty name from any branch falls back to m_desc.Number. Example: address 7
			// on a lamp of another type returns the device number.
			if (string.IsNullOrEmpty(n))
            {
                n = m_desc.Number;
            }
			return n;
		}

        /// <summary>Answer a call (all other calls will be held).</summary>
        public void answer()
        {
            // A set pendingCall means an answer or unhold is awaiting confirmation, so new answers
            // are refused until it is cleared.
            if (pendingCall == null)
            {
                lock (this)
                {
                    try
                    {
                        // Answers the first offering call found through the handle-based overload.
                        // With no such call, a SIP-only device with an incoming call is answered
                        // by going off hook.
                        CallDescriptor call = FindOfferingCall();
                        if (call != null)
                        {
                            answer(call.Handle);
                        }
                        else if (m_sipOnly && sipIncoming)
                        {
                            // The hook switch is used when the device can control its hook;
                            // otherwise the speaker key takes the line.
                            if (!m_offhook)
                            {
                                if (m_canHook)
                                    KeyPress(ButtonIds.HookSwitch);
                                else
                                    KeyPress(ButtonIds.Speaker);
                            }
                        }
                        else
                        {
                            Log("No call to answer");
                        }
                    }
                    catch (Exception e)
                    {
                        Log("Answer Error {0}", e.Message);
                    }
                }
            }
            else
            {
                Log("Ignore answer with pending call {0}", pendingCall);
            }
        }

        /// <summary>Answer a call (all other calls will be held).</summary>
        /// <param name="handle">Handle of the call to answer</param>
        public void answer(int handle)
        {
            // Same pendingCall guard as the parameterless answer; the whole step runs under the
            // device lock.
            if (pendingCall == null)
            {
                lock (this)
                {
                    try
                    {
                        CallDescriptor call = FindCallByHandle(handle);
                        if (call != null)
                        {
                            // An existing active call is put aside first: trunk calls (Trunk > 0)
                            // are held, and other calls are dropped.
                            if (m_actCall != null)
                            {
                                if (m_actCall.Trunk > 0)
                                {
                                    hold();
                                }
                                else
                                {
                                    drop();
                                }
                                // After the hold or drop, a 250 ms pause is added when
                                // waitForReply returns true, before the answer is sent.
                                if (waitForReply())
                                {
                                    Thread.Sleep(250);
                                }
                            }
                            Log(String.Format("Answer call on key {0}", call.Address));
                            // replyPending is set before each request; the Answer call overwrites
                            // it through its out parameter.
                            replyPending = 1;
                            int address = call.Address;
                            if (address == emgKey)
                            {
                                // Key buttons follow Directory, one button per key. Example:
                                // emgKey 3 presses Directory + 2. This path sets no pendingCall.
                                ButtonIds button = (ButtonIds)((int)ButtonIds.Directory + (emgKey - 1));
                                Log("Answer using ACD emergency key press {0}", button);
                                KeyPress(button);
                            }
                            else
                            {
                                bool doAnswer = true;
                                // When CtiManager.keyAnswer is set, a call on a virtual extension
                                // key is answered by pressing that key rather than through the
                                // Answer API.
                                if (CtiManager.keyAnswer)
                                {
                                    KeyLamp lamp = FindLamp(address);
                                    if (lamp != null && lamp.KeyType == DeviceTypes.VirtualExtension)
                                    {
                                        ButtonIds button = (ButtonIds)((int)ButtonIds.Directory + (address - 1));
                                        Log("Answer using virtual extension key press {0}/{1}", button, lamp.Description);
                                        KeyPress(button);
                                        doAnswer = false;
                                    }
                                }
                                if (doAnswer)
                                {
                                    // The answer is sent by key address, not by handle. A nonzero
                                    // HRESULT is only logged and leaves pendingCall null.
                                    int hr = ((ITellaViaBasic)m_telBasic).Answer(address, out replyPending);
                                    if (hr != 0)
                                    {
                                        Log("Answer failure: {0}", Convert.ToString(hr, 16));
                                    }
                                    else
                                    {
                                        // pendingCall is set only on success, and that blocks
                                        // further answers until other code clears it, such as
                                        // StopTransferProc when it equals the consult call.
                                        pendingCall = call;
                                        replyPending = 1;
                                        Log("Answer:  Set Pending call {0}", pendingCall);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Log("Answer Error {0}", e.Message);
                    }
                }
            }
            else
            {
                Log("Ignore answer with pending call {0}", pendingCall);
            }
        }

        /// <summary>Create a new outbound call (all other calls will be held).</summary>
		public void NewCall()
		{
			// Calls MakeCall with a null number to open a new line without dialing.
			try
			{
                Log("CygnusDevice.NewCall");
                int hr = ((ITellaViaBasic)m_telBasic).MakeCall(null, 0, out replyPending);
                if (hr != 0)
                {
                    Log("MakeCall Failed " + Convert.ToString(hr, 16));
                    // A failed MakeCall is reported to listeners as a queued CallReply event with
                    // handle 0 and the HRESULT.
                    QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new CallReplyArgs(0, hr)));
                }
			}
			catch (Exception e)
			{
				Log("CygnusDevice.NewCall Error: " + e.Message);
			}
		}

		/// <summary>Dial a phone number (all other calls will be held).</summary>
		/// <param name="dest">Phone number</param>
		public void dial(string dest)
		{
			// A leading letter marks the number as raw: the letter is stripped and translation is
			// turned off. Example: "X5551234" dials "5551234" untranslated. dest must not be
			// empty, because dest[0] is read unconditionally.
			bool	xlate = true;
			if (Char.IsLetter(dest[0]))
			{
				xlate = false;
				dest = dest.Substring(1);
			}
			dial(dest, xlate);
		}

		/// <summary>
		/// Chooses the dial string, then dials under the device lock by one of three paths: key
		/// presses for SIP-only devices, MakeCall when no call is in progress, or Dial into the
		/// current call.
		/// </summary>
		public void dial(string dest, bool translate)
		{
			lock(this)
			{
                String number = dest;
                // Translation applies only when there is no current call or the current call is
                // still Offering, that is, when a new call will be made.
                if (translate && ((m_curCall == null) || (m_curCall.State == CallStates.Offering)) )
                {
                    number = translateNumber(dest);
                }
                else
                {
                    // Otherwise every character except digits, '#' and '*' is removed. Example:
                    // "(555) 12-34#" becomes "5551234#".
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < dest.Length; i++)
                    {
                        if (Char.IsDigit(dest[i]))
                        {
                            sb.Append(dest[i]);
                        }
                        else if (dest[i] == '#' || dest[i] == '*')
                        {
                            sb.Append(dest[i]);
                        }
                    }
                    number = sb.ToString();
                }
                Log(String.Format("Dial {0} from original {1}", number, dest));
				try
				{
                    int hr = 0;
                    // replyPending is set before the request; MakeCall and Dial overwrite it
                    // through their out parameter.
                    replyPending = 1;
                    // A SIP-only device dials by pressing keys, going off hook first when on hook.
                    // Each character's index in DIALPAD is taken as the button, and characters not
                    // found are skipped. hr stays 0, so no Failure event can come from this path.
                    if (m_sipOnly)
                    {
                        if (!m_offhook && m_canHook)
                            KeyPress(ButtonIds.HookSwitch);
                        for (int i = 0; i < number.Length; i++)
                        {
                            int keyIndex = DIALPAD.IndexOf(number[i]);
                            if (keyIndex >= 0)
                                KeyPress((ButtonIds)keyIndex);
                        }
                    }
                    else if ((m_curCall == null) || (m_curCall.State == CallStates.Offering))
                    {
                        // With no current call, or one still Offering, a new call is made.
                        Log("MakeCall to {0}", number);
                        hr = ((ITellaViaBasic)m_telBasic).MakeCall(number, 0, out replyPending);
    					// Only numbers sent through MakeCall are saved to lastDialed; digits sent
    					// into an existing call are not.
    					lastDialed = getDisplayableNumber(number);		// remember for redial
                    }
                    else
                    {
                        Log("Dial {0} with current call {1}", number, m_curCall);
                        // Digits sent into an existing call, for example tones during a connected
                        // call.
                        hr = ((ITellaViaBasic)m_telBasic).Dial(number, out replyPending);
                    }
                    // A failed MakeCall or Dial is reported as a queued CallReply event with
                    // handle 0.
                    if (hr != 0)
                    {
                        Log("MakeCall/Dial Failed " + Convert.ToString(hr, 16));
                        QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new CallReplyArgs(0, hr)));
                    }
				}
                catch (Exception e)
                {
                    // On an exception replyPending is reset to 0.
                    replyPending = 0;
                    Log(String.Format("Dial Error: {0}", e.Message));
                }
			}
		}

        /// <summary>Drop a call (first call state will be optimal selection to drop; may set teardwon transfer).</summary>
        public void drop()
        {
            // Selection order: the active call first, then the current call unless it is Offering,
            // then the first listed call in a droppable state.
            if (m_actCall != null)
            {
                drop(m_actCall.Handle);
            }
            else if (m_curCall != null)
            {
                if (m_curCall.State != CallStates.Offering)
                {
                    drop(m_curCall.Handle);
                }
                else
                {
                    bool found = false;
                    for (int i = 0; i < m_calls.Count; i++)
                    {
                        // Skips Offering calls and the states given here as raw values and
                        // DSS_MASK, so a ringing or held call is not dropped by mistake.
                        if (m_calls[i].State != CallStates.Offering && (int)m_calls[i].State != 1024
                            && (int)m_calls[i].State != 4096 && (int)m_calls[i].State != 8192
                            && (int)m_calls[i].State != DSS_MASK
                            )
                        {
                            found = true;
                            drop(m_calls[i].Handle);
                            break;
                        }
                    }
                    if (!found)
                    {
                        // When no call qualifies, every tracked call is logged.
                        Log("CygnusDevice.drop:  Unable to find suitable call to drop");
                        foreach (CallDescriptor cd in m_calls)
                        {
                            Log("    {0}", cd);
                        }
                    }
                }
            }
            else if (m_sipOnly)
            {
                // A SIP-only device with no tracked calls hangs up by key presses: hook-on if it
                // is off hook with hook control, and the speaker key if the speaker is off hook.
                Log("SipOnly Drop via keypress");
                if (m_canHook && m_offhook)
                {
                    KeyPress(ButtonIds.HookOn);
                }
                if (m_speakerOffhook)
                {
                    KeyPress(ButtonIds.Speaker);
                }
            }
            else
            {
                Log("No Call to Drop");
            }
        }

		/// <summary>Drop a call (first call state will be optimal selection to drop; may set teardwon transfer).</summary>
		/// <param name="handle">Handle of the call to drop</param>
		public void drop(int handle)
		{
			// Resolves the key address to drop and sends Drop(address). Address 0 is used for a
			// whole conference or when no call is known.
			lock(this)
			{
                try
                {
                    int hr;
                    int address = 0;
                    // Any drop cancels a pending conference addition, so ConsultWait will not
                    // attach the consult call afterward.
                    confPending = false;
                    CallDescriptor call = FindCallByHandle(handle);
                    if (call != null)	
                    {
                        address = call.Address;
                        // Dropping a child of a conference drops the conference call instead; the
                        // address stays the child's unless the conference branch below resets it.
                        if (call.IsChildCall && m_confCall != null)
                        {
                            call = m_confCall;
                        }
					    // A conference call of kind Conference is dropped with address 0.
					    if (call.IsConferenceCall && call.Kind == CallKind.Conference)
					    {
						    Log("Drop of Conference call {0}", call);
						    address = 0;
					    }
                    }
                    else 
                    {
                        // An unknown handle falls back to the current call; with no current call,
                        // address 0 is sent.
                        if (m_curCall != null)
                        {
                            address = m_curCall.Address;
                            call = m_curCall;
                        }
                        else 
                        {
                            Log("Cannot find call to drop.  Try key 0");
                        }
				    }
                    if (call != null)
                    {
                        Log(String.Format("Drop call on key {0} with kind {1}", address, call.Kind));
                    }
                    else
                    {
                        Log("Drop call on Key {0} with no Call Descriptor", address);
                    }
                    replyPending = 1;
                    // m_ignoreDrop is reset before each drop request.
                    m_ignoreDrop = false;
                    // The request is made even when no call descriptor was found. A nonzero
                    // HRESULT is only logged.
                    hr = ((ITellaViaBasic)m_telBasic).Drop(address, out replyPending);
                    if (hr != 0)
				    {
					    Log("Drop Failed: {0}", Convert.ToString(hr, 16));
				    }
                }
                catch (Exception e)
                {
                    Log("Drop Error {0}", e.Message);
                }
			}
		}

		/// <summary>Setup a transfer of the active call to a local extension.</summary>
		/// <param name="dest">Destination extension (may be prefix)</param>
        /// <returns>Consult call descriptor (only valid after a successful dial)</returns>
        public CallDescriptor setupTransfer(String dest)
		{
			// Translates dest by default, and through the three-argument overload starts
			// ConsultWait after a successful dial.
			return setupTransfer(dest, true);
		}

		/// <summary>Setup a transfer of the active call to a local extension or special number transformation.</summary>
		/// <param name="dest">Destination extension</param>
		/// <param name="translate">Translate the number</param>
        /// <returns>Consult call descriptor (only valid after a successful dial)</returns>
        public CallDescriptor setupTransfer(string dest, bool translate)
		{
			return setupTransfer(dest, translate, true);
		}


        /// <summary>
        /// Needs an active call. Flow: SetupTransfer creates the consult call, a wait polls until
        /// m_consultCall is filled, dest is dialed on it, and ConsultWait runs on the thread pool.
        /// Returns m_consultCall, which may be null.
        /// </summary>
        private CallDescriptor setupTransfer(string dest, bool translate, bool waitForValid)
		{
			int	hr = 0;
			lock(this)
			{
                try
                {
                    if (m_actCall != null)
                    {
                        Log(String.Format("SetupTransfer for call {0} to {1}", m_actCall, dest));
                        waitForConsult = true;		// wait for the consult call to be setup
                        waitCompleteTransfer = true;// wait for the complete transfer (blind or after consultDial)
						// The active call becomes the call being transferred, and any earlier
						// consult call is forgotten before the new one is set up.
						m_xferCall = m_actCall;
                        m_consultCall = null;
                        replyPending = 1;
                        hr = ((ITellaViaBasic)m_telBasic).SetupTransfer(0, out replyPending);
                        if (hr != 0)
                        {
                            // A failed setup is passed to OnSetupTransferResult with the current
                            // replyPending and HRESULT. m_consultCall stays null, so the "No
                            // consult call found" branch below then resets the state.
                            OnSetupTransferResult(replyPending, hr);
                            Log("SetupTransfer Failed: 0x{0}", Convert.ToString(hr, 16));
                        }
                        else
                        {
                            // After the reply, the loop polls every 50 ms for m_consultCall to be
                            // filled; it gives up after 51 polls, about 2.55 s.
                            waitForReply();
                            int goto10sec = 0;
                            while (m_consultCall == null)
                            {
                                Thread.Sleep(50);
                                goto10sec++;
                                if (goto10sec > 50) break;
                            }
                        }
                        replyPending = 0;
                        if (m_consultCall != null)
                        {
                            replyPending = 1;
							// The original transfer call records the destination as typed, before
							// translation, in RedirectingID.
							if (m_xferCall == null)
							{
								Log("SetupTransfer:  Transfer call is null!");
							}
							else
							{
								m_xferCall.RedirectingID = dest;
							}
							if (translate)
							{
	                            dest = translateNumber(dest);
							}
                            // Dials on the consult line. On success with waitForValid, the
                            // translated string is passed to ConsultWait and later becomes the
                            // consult call's CalledID.
                            hr = ((ITellaViaBasic)m_telBasic).Dial(dest, out replyPending);
                            if (hr != 0)
                            {
                                Log("SetupTransfer Dial Failed: {0}", Convert.ToString(hr, 16));
                                // On dial failure the transfer state is cleared and the consult
                                // call is dropped through drop(handle) under the same lock, which
                                // is reentrant.
                                waitForConsult = false;
								m_xferCall = null;
								if (m_consultCall != null)
								{
									drop(m_consultCall.Handle);
								}
                            }
                            else if (waitForValid)
                            {
                                ThreadPool.QueueUserWorkItem(new WaitCallback(ConsultWait), dest);
                            }
                            else
                            {
                                // Without waitForValid no ConsultWait runs, so waitForConsult is
                                // released here.
                                waitForConsult = false; // move on with another reply event
                            }
                        }
                        else
                        {
                            Log("SetupTransfer:  No consult call found");
                            waitForConsult = false;
							m_xferCall = null;
                        }
                    }
                    else
                    {
                        Log("No Active Call to Transfer");
                    }
                }
                catch (Exception e)
                {
                    Log("SetupTransfer Error: {0}", e.Message);
                }
            }
            // Read after the lock is released, so the returned value reflects m_consultCall at
            // that moment.
            return m_consultCall;
        }

        /// <summary>Waits for the consult call to be setup.</summary>
        /// <param name="state">Called ID string for consult call</param>
        internal void ConsultWait(Object state)
        {
            // Runs on a thread pool thread after a consult dial: waits for the call to progress,
            // marks it as a consult call, and settles waitCompleteTransfer and waitForConsult.
            try
            {
                string number = state as string;
                waitForReply();
                int wait = 0;
                // Polls every 10 ms, up to 500 times (about 5 s), until the consult call has a
                // trunk or is Proceeding, Ringback or Busy.
                while (wait < 500)
                {
                    Thread.Sleep(10);
                    wait++;
                    if (m_consultCall != null && (m_consultCall.Trunk > 0 || m_consultCall.State == CallStates.Proceeding
						|| m_consultCall.State == CallStates.Ringback || m_consultCall.State == CallStates.Busy))
                    {
                        break;
                    }
                }
                if (m_consultCall != null)
                {
                    Log("ConsultWait complete for call {0}", m_consultCall);
                    m_consultCall.IsConsultCall = true;
                    // CalledID is replaced by the string handed to this method, which is the
                    // translated number in both callers.
                    m_consultCall.CalledID = number;
                    // During a conference setup (confPending still true), the consult call becomes
                    // a child of the conference.
                    if (m_confCall != null && confPending)
                    {
                        Log("ConsultWait:  Add call {0} to Conference", m_consultCall);
                        m_confCall.AddChild(m_consultCall.Handle);
                        m_consultCall.IsChildCall = true;
                    }
                    // waitCompleteTransfer is cleared when the consult call is not yet Connected;
                    // a connected trunk call clears it below after the wait.
                    if (m_consultCall.State != CallStates.Connected)
                    {
                        waitCompleteTransfer = false;
                    }
                }
                else if (m_xferCall != null)
                {
                    // If no consult call appeared, the pending transfer is abandoned so later
                    // operations do not act on a stale m_xferCall.
                    Log("ConsultWait:  Reset Transfer Call {0}", m_xferCall);
                    m_xferCall = null;
                    waitCompleteTransfer = false;
                }
            }
            catch (Exception e)
            {
                Log("ConsultWait Error: {0}", e.Message);
            }
            // Cleared on every exit path, including after an exception in the block above.
            waitForConsult = false; // move on with another reply event
            if (m_consultCall != null)
            {
                try
                {
                    CallDescriptor cd = m_consultCall;
                    // A trunk consult call that is already Connected has its feature mask
                    // refreshed, and only if it is still Connected after the wait.
                    if (cd.Trunk > 0 && cd.State == CallStates.Connected)
                    {
                        // The wait runs only when completeTransferWaitTime is positive.
                        if (completeTransferWaitTime > 0)
						{
							// This sleep is needed to allow time for Cygnus Server to make
							// the transfer call...
							Thread.Sleep(completeTransferWaitTime);
						}
                        waitCompleteTransfer = false;
                        if (cd.State == CallStates.Connected)
                        {
                            UpdateFeatureMask(true);
                        }
                    }
                    else if (cd.State == CallStates.Busy)
                    {
                        // A busy consult call is dropped at once.
                        Log("ConsultWait:  Consult call is busy {0}", cd);
                        drop(cd.Handle);
                    }
                }
                catch (Exception e2)
                {
                    Log("ConsultWait:  Check trunk consult call error: {0}", e2.Message);
                }
            }
            else
            {
                Log("ConsultWait:  No consult call present");
            }
        }

		/// <summary>Complete the transfer of the active call.</summary>
		public void completeTransfer()
		{
			// Under the device lock, completes a transfer either through the API or by the
			// transfer key.
			lock (this)
			{
                try
                {
                    int hr = 0;
                    Log("Complete Transfer");
                    // The call to act on is the active call, else the consult call, else the
                    // current call.
                    CallDescriptor ccd = m_actCall;
                    if (ccd == null)
                    {
                        ccd = m_consultCall;
                        if (ccd == null)
                        {
                            ccd = m_curCall;
                        }
                    }
					// The API is used only when key transfer is off and that call is Connected or
					// in Ringback; otherwise the transfer key is pressed.
					if (!CtiManager.keyTransfer && ccd != null
						&& ( ccd.State == CallStates.Connected || ccd.State == CallStates.Ringback ))
					{
						Log("CompleteTransfer with Consult {0}", ccd);
						// Mode 1 passed to CompleteTransfer; addToConference passes 2 to the same
						// method.
						hr = ((ITellaViaBasic)m_telBasic).CompleteTransfer(1, out replyPending);
					}
                    else
					{
						// The key path presses Transfer, waits 100 ms, then calls drop() to
						// release this device's leg; it leaves hr at 0.
						Log("CompleteTransfer:  Use transfer key to complete with consult call {0}", ccd);
						KeyPress(ButtonIds.Transfer);
						Thread.Sleep(100);
						drop();
					}
                    if (hr != 0)
                    {
                        Log("CompleteTransfer Error: {0}", Convert.ToString(hr, 16));
                        // Queued, not run inline; the stop procedure clears the transfer state
                        // itself.
                        stopTransfer();
                        return;
                    }
                }
                catch (Exception e)
                {
                    Log("CompleteTransfer Error: {0}", e.Message);
                }
				// Cleared unless a failed transfer was handed to the stop procedure.
				m_xferCall = null;
				m_consultCall = null;

			}
		}

		/// <summary>Stop the transfer of the active call (this call will be unheld automatically).</summary>
		public void stopTransfer()
		{
			// Runs StopTransferProc on the thread pool; the caller returns at once, before the
			// consult call is dropped.
			ThreadPool.QueueUserWorkItem(new WaitCallback(StopTransferProc), 0);
		}


		/// <summary>
		/// Under the device lock, abandons a transfer. With a consult call it drops it and may
		/// unhold the original; without one it unholds the transfer call or the held calls.
		/// </summary>
		internal void StopTransferProc(Object state)
		{
			lock (this)
			{
                try
                {
                    if (m_consultCall != null)
                    {
                        // The original call's address is captured before the drop, because the
                        // drop can change the transfer state.
                        int orig = -1;
						CallDescriptor prev = m_xferCall;
                        if (m_xferCall != null)
						{
							orig = m_xferCall.Address;
						}
						Log("Stop Transfer");
                        drop(m_consultCall.Handle);
                        waitForReply();
                        // When m_isJapan or m_isAspire is set, no unhold is sent after the drop.
                        if (!m_isJapan && !m_isAspire)
                        {
							// stoppingTransfer is raised while the original is recovered; it is
							// lowered again here only when there is no original or the unhold
							// fails.
							stoppingTransfer = true;
                            if (orig < 0)
                            {
                                Log("StopTransfer:  No Original call to unhold");
                                stoppingTransfer = false;
                            }
                            else
                            {
                                // Waits up to 16 × 100 ms (about 1.6 s) for m_consultCall to be
                                // cleared after the drop.
                                int waitTest = 0;
                                while (m_consultCall != null)
                                {
                                    // A pendingCall that is the dropped consult call is cleared,
                                    // so answer and unhold are not blocked by it.
                                    if (pendingCall != null && pendingCall == m_consultCall) 
                                    {
                                        Log("StopTransfer:  Clear pending call {0}", pendingCall);
                                        pendingCall = null;
                                    }
                                    Thread.Sleep(100);
                                    waitTest++;
                                    if (waitTest > 15)
                                    {
                                        Log("StopTransfer:  Consult call not null after drop");
                                        break;
                                    }
                                }
								// If the original call is already Connected, no unhold is sent;
								// otherwise it is unheld by its key address.
								if (prev != null && prev.State == CallStates.Connected)
								{
									Log("StopTransfer:  Automatically reconnected to original call {0}", prev);
								}
								else
								{
									Log("StopTransfer Unhold Original");
									int hr = ((ITellaViaBasic)m_telBasic).Unhold(orig, out replyPending);
									if (hr != 0)
									{
										stoppingTransfer = false;
										Log("StopTransfer Unhold Error: {0}", Convert.ToString(hr, 16));
									}
								}
                            }
                        }
                        else
                        {
                            Log("StopTransfer:  No unhold required");
                        }
                    }
                    else
					{
						Log("StopTransfer: No Consult Call");
                        // use the Transfer call first
						if (m_xferCall != null)
						{
							// With no consult call, the saved transfer call is taken off hold
							// through unhold(handle).
							Log("StopTransfer:  Unhold Transfer call {0}", m_xferCall);
							unhold(m_xferCall.Handle);
						}
						else
						{
							// With no transfer call either, every call in the state given here as
							// a raw value is unheld.
							for (int i = 0; i < m_calls.Count; i++)
							{
                                if ((int)m_calls[i].State == 8192)
								{
									Log("StopTransfer:  Unhold call {0}", m_calls[i]);
									unhold(m_calls[i].Handle);
								}
							}
						}
					}
                }
                catch (Exception e)
                {
                    Log("StopTransfer Error: {0}", e.Message);
                }
            }
			// Cleared after the lock is released, whichever branch ran; m_consultCall is not
			// cleared here.
			m_xferCall = null;
	        UpdateFeatureMask(true);
        }

		/// <summary>Setup a new conference call using the active call (newest destination will be held while ringing).</summary>
		/// <param name="dest">Destination extension</param>
        /// <returns>Consult call descriptor (only valid after a successful dial)</returns>
        public CallDescriptor setupConference(string dest)
		{
			// Needs an active call. Follows the same setup, poll, dial and ConsultWait sequence as
			// a transfer; confPending tells ConsultWait to attach the consult call to the
			// conference.
			lock(this)
			{
                try
                {
                    int hr;
                    // The active call is captured so it can be added to the conference after the
                    // consult dial.
                    CallDescriptor ccd = m_actCall;
                    if (m_actCall != null)
                    {
                        waitForConsult = true;		// wait for the consult call to be setup
                        confPending = true;
                        replyPending = 1;
                        m_consultCall = null;
                        // A new conference uses SetupConference; once m_confCall exists,
                        // PrepareAddToConference is used to add another party.
                        if (m_confCall == null)
                        {
                            Log("SetupConference");
                            hr = ((ITellaViaBasic)m_telBasic).SetupConference(0, out replyPending);
                        }
                        else
                        {
                            Log(String.Format("PrepareAddToConference on {0}", m_confCall.Address));
                            hr = ((ITellaViaBasic)m_telBasic).PrepareAddToConference(0, out replyPending);
                        }
                        if (hr != 0)
                        {
                            Log("SetupConference Error: 0x{0}", Convert.ToString(hr, 16));
                            // A failed setup is passed to OnSetupConferenceResult, and
                            // replyPending is reset.
                            OnSetupConferenceResult(replyPending, hr, 0);
                            replyPending = 0;
                        }
                        else
                        {
                            waitForReply();
                            // Polls every 50 ms, up to 51 times (about 2.55 s), as in
                            // setupTransfer.
                            int goto20sec = 0;
                            while (m_consultCall == null)
                            {
                                Thread.Sleep(50);
                                goto20sec++;
                                if (goto20sec > 50)
                                    break;
                            }
                        }
                        if (m_consultCall != null)
                        {
                            // CalledID first holds the untranslated destination; ConsultWait later
                            // replaces it with the translated one.
                            m_consultCall.CalledID = dest;
                            dest = translateNumber(dest);
                            replyPending = 1;
                            hr = ((ITellaViaBasic)m_telBasic).Dial(dest, out replyPending);
                            if (hr == 0)
                            {
                                waitForReply();
                                // Unlike setupTransfer, this waits for the dial reply before
                                // starting ConsultWait.
                                ThreadPool.QueueUserWorkItem(new WaitCallback(ConsultWait), dest);
                            }
                            else
                            {
                                Log("SetupConference Dial failed: {0}", Convert.ToString(hr, 16));
                                waitForConsult = false;
                            }
                            replyPending = 0;
                        }
                        else
                        {
                            Log("SetupConference:  No consult call found");
                            waitForConsult = false;
                        }
                        // When a conference already exists, the held original call is made its
                        // child once; IsChildCall prevents a second add.
                        if (m_confCall != null)
                        {
							if (ccd.IsChildCall == false)
							{
								Log("Add call {0} to Conference", ccd);
								m_confCall.AddChild(ccd.Handle);
    	                        ccd.IsChildCall = true;
							}
						}
                    }
                }
                catch (Exception e)
                {
                    Log("SetupConference Error {0}", e.Message);
                }
            }
            return m_consultCall;
        }

		/// <summary>Setup a new conference call using the active call (newest destination will be held while ringing).</summary>
		/// <param name="dest">Destination extension</param>
        /// <returns>Consult call descriptor (only valid after a successful dial)</returns>
        public CallDescriptor extendConference(string dest)
        {
            // Same as setupConference; no separate extend request is made.
            return setupConference(dest);
        }

        /// <summary>Add all calls to the conference.</summary>
        /// <returns>True if addition was successful, false otherwise</returns>
        public bool addToConference()
        {
            // Merges the calls into a conference under the device lock. Returns true only when the
            // request returns HRESULT 0.
            bool success = false;
            lock(this)
            {
                try
                {
					int hr;
                    bool tcc = false;
 					confPending = false;
                    if (m_actCall != null)
                    {
                        Log("AddToConference");
                        if (m_confCall == null)
                        {
                            Log("AddToConference Conference Call NULL");
							// With no conference call but a pending transfer, the merge is done
							// through CompleteTransfer mode 2 instead of AddToConference.
							if (m_xferCall != null)
							{
								tcc = true;
							}
                        }
                        else
                        {
                            // When a conference exists, the active call is added as its child
                            // unless it is one already.
                            if (m_confCall.HasChild(m_actCall.Handle) == false)
                            {
                                Log("AddToConference Add active call to conference children");
                                m_actCall.IsChildCall = true;
                                m_confCall.AddChild(m_actCall.Handle);
                            }
                        }
                        // confPending is true only while the request is made and is cleared right
                        // after.
                        confPending = true;
						hr = 0;
						if (tcc)
						{
							hr = ((ITellaViaBasic)m_telBasic).CompleteTransfer(2, out replyPending);
						}
						else
						{
							hr = ((ITellaViaBasic)m_telBasic).AddToConference(out replyPending);
						}
                        if (hr != 0)
                        {
                            Log("CygnusDevice.AddToConference Error: {0}", Convert.ToString(hr, 16));
                        }
                        else
                        {
                            success = true;
                        }
                        confPending = false;
                        if (m_consultCall != null)
						{
							m_consultCall.IsConsultCall = false;
						}
                        // The consult and transfer state is cleared whatever the HRESULT, so a
                        // failed merge cannot be retried through this state.
                        m_consultCall = null;
                        m_xferCall = null;
                    }
                    else
                    {
                        Log("AddToConference: No Active Call");
                    }
                }
                catch (Exception e)
                {
                    Log("AddToConference Error {0}", e.Message);
                }
            }
            return success;
        }

		/// <summary>Put the active call on hold.</summary>
		public void hold()
		{
			// Holds whatever the device treats as active; the request is made even when no active
			// call is tracked.
			lock(this)
			{
				try
				{
					replyPending = 1;
                    int hr = 0;
					if (m_actCall != null)
					{
						Log("Hold " + m_actCall);
						hr = ((ITellaViaBasic)m_telBasic).Hold(out replyPending);
					}
                    else
                    {
                        Log("No active call to hold");
                        hr = ((ITellaViaBasic)m_telBasic).Hold(out replyPending);
                    }
					if (hr != 0)
					{
						// replyPending is reset on failure so a reply is not awaited.
						replyPending = 0;
						Log("Hold Failed: 0x{0}", Convert.ToString(hr, 16));
					}
				}
				catch (Exception e)
				{
					Log("Hold Error: {0}", e.Message);
				}
			}
		}

        /// <summary>Put the specified call on hold.</summary>
        /// <param name="callHandle">Call handle to place on hold</param>
        public void hold(int callHandle)
        {
            // Delegates to the parameterless hold.
            this.hold();
        }

        /// <summary>
        /// Unholds the current call; does nothing when there is none.
        /// </summary>
        public void unhold()
        {
            if (m_curCall != null)
            {
                unhold(m_curCall.Handle);
            }
        }

		/// <summary>Take a call OffHold and make it active.</summary>
		/// <param name="handle">Call handle to unhold</param>
		public void unhold(int handle)
		{
			// Under the device lock, brings a held or parked call back and sets pendingCall on
			// success.
			lock (this)
			{
                try
                {
                    CallDescriptor call = FindCallByHandle(handle);
				    if (call != null)
				    {
                        int hr = 0;
					    // An active trunk call is held first, with a 250 ms pause when
					    // waitForReply returns true, before the target is taken.
					    if (m_actCall != null && m_actCall.Trunk > 0)
					    {
						    hold();
						    if (waitForReply())
						    {
							    Thread.Sleep(250);
						    }
					    }
                        // A call in state DSS_MASK that has a ParkLocation is taken back with
                        // unpark, not with Unhold.
                        if ((int)call.State == DSS_MASK && !String.IsNullOrEmpty(call.ParkLocation))
                        {
                            unpark(call.ParkLocation);
                        }
                        else
                        {
                            Log(String.Format("Unhold call on key {0}", call.Address));
                            hr = ((ITellaViaBasic)m_telBasic).Unhold(call.Address, out replyPending);
                            if (hr != 0)
                            {
                                Log("Unhold Failed: {0}", Convert.ToString(hr, 16));
                                // A failed unhold is reported as a queued CallReply event carrying
                                // this handle and the HRESULT.
                                QueueEvent(new DevEventArgs(this, DevEventType.CallReply, new CallReplyArgs(handle, hr)));
                            }
                            else
                            {
                                // As in answer, pendingCall blocks new answers until it is
                                // cleared.
                                pendingCall = call;
                                Log("Unhold:  Set Pending call {0}", pendingCall);
                            }
					    }
                    }
                    else
                    {
                        Log("Unhold:  Unable to find call for handle {0}", Convert.ToString(handle, 16));
                    }
                }
                catch (Exception e)
                {
                    Log("Unhold Error: {0}", e.Message);
                }
			}
		}
	}
}
