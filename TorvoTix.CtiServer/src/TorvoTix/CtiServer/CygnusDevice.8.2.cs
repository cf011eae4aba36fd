/*
 * Carries out the device's call-control commands: answering, dialing, dropping, holding and
 * unholding, transfers, conferences, parking, paging and unparking. Most commands take the object
 * lock and call a method on m_telBasic that returns an error code and an out replyPending value. A
 * nonzero code is logged in hex, and several commands also queue an EventTypeAckFailure event. The
 * commands share call state through m_actCall, m_curCall, m_consultCall, m_xferCall, m_confCall
 * and pendingCall. Transfers and conferences run in steps: setup creates and dials a consult call,
 * ConsultWait follows it on a pool thread, and a complete, add or stop command ends the sequence.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using ElriNia;

using BraviRia;

namespace TorvoTix.CtiServer
{
    public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
    {
        #region SelteLioDevice Members

        /// <summary>
        /// Returns a description for a key address, falling back to the device number. Addresses 0,
        /// 250 and 251 map straight to m_desc.Number. Any other address looks for the first lamp
        /// with that KeyNumber and uses its Description only when that lamp is an analog line, SLAC
        /// or virtual extension. Any other lamp type, no matching lamp, or a null or empty
        /// description ends in m_desc.Number. For example, address 5 on a virtual-extension lamp
        /// described "Sales" yields "Sales", while address 5 on a lamp of another type yields the
        /// device number.
        /// </summary>
        public String GetNameForAddress(int addr)
        {
            String desc = null;
            switch (addr)
            {
                case 0:
                case 250:
                case 251:
                    desc = m_desc.Number;
                    break;
                default:
                    {
                        for (int i = 0; i < m_lamps.Count; i++)
                        {
                            if (m_lamps[i].KeyNumber == addr)
                            {
                                DeviceTypes t = m_lamps[i].KeyType;
                                if (t == DeviceTypes.DeviceTypeAnalogLine ||
                                    t == DeviceTypes.DeviceTypeSLAC ||
                                    t == DeviceTypes.DeviceTypeVirtualExtension)
                                {
                                    desc = m_lamps[i].Description;
                                }
                                // The search stops at the first lamp whose key number matches,
                                // even when its type is not one of the three, so later lamps with
                                // the same key are never examined.
                                break;
                            }
                        }
                    }
                    break;
            }
            if (String.IsNullOrEmpty(desc))
            {
                desc = m_desc.Number;
            }
            return desc;
        }

        /// <summary>
        /// Answers the offering call found by FindOfferingCall through answer(int). When there is
        /// none and the device is SIP-only with an incoming SIP call, it answers by key press
        /// instead: off hook on a hookable handset, otherwise the speaker button, and nothing at
        /// all if already off hook. The whole command is ignored while pendingCall is set, that is
        /// while an earlier answer or unhold is still outstanding.
        /// </summary>
        public void answer()
        {
            if (pendingCall == null)
            {
                CallDescriptor cd;
                lock (this)
                {
                    try
                    {
                        cd = FindOfferingCall();
                        if (cd != null)
                        {
                            // answer(int) takes the same lock again; C# monitors are reentrant, so
                            // the nested lock on this thread does not block.
                            answer(cd.Handle);
                        }
                        else if (m_sipOnly && sipIncoming)
                        {
                            if (!m_offhook)
                            {
                                if (m_canHook)
                                {
                                    KeyPress(ButtonIds.BTN_OFFHOOK);
                                }
                                else
                                {
                                    KeyPress(ButtonIds.BTN_SPEAKER);
                                }
                            }
                        }
                        else
                        {
                            Log("No call to answer");
                        }
                    }
                    catch (System.Exception e)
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

        /// <summary>
        /// Answers the call with the given handle; an unknown handle does nothing. Any active call
        /// is first moved aside, then the call is answered on its key by an emergency key press, a
        /// virtual-extension key press, or m_telBasic.Answer. Only the last of these records
        /// pendingCall, so key-press answers leave later answer requests unblocked.
        /// </summary>
        public void answer(int handle)
        {
            if (pendingCall == null)
            {
                lock (this)
                {
                    try
                    {
                        CallDescriptor cd = FindCallByHandle(handle);
                        if (cd != null)
                        {
                            if (m_actCall != null)
                            {
                                // A positive Trunk selects hold, so that call is kept; an active
                                // call with Trunk 0 or less is dropped instead.
                                if (m_actCall.Trunk > 0)
                                {
                                    hold();
                                }
                                else
                                {
                                    drop();
                                }
                                // The 250 ms pause happens only when waitForReply returns true,
                                // giving the hold or drop time to take effect before the new
                                // answer.
                                if (waitForReply())
                                {
                                    Thread.Sleep(250);
                                }
                            }
                            Log(String.Format("Answer call on key {0}", cd.Address));
                            // replyPending is raised before the command; m_telBasic.Answer
                            // overwrites it through its out parameter, and the success branch sets
                            // it back to 1.
                            replyPending = 1;
                            int key = cd.Address;
                            // The emergency key is answered by a key press. The code maps key n to
                            // BTN_A + (n - 1), so with emgKey 3 the press is BTN_A + 2.
                            if (key == emgKey) // Emergency Key
                            {
                                ButtonIds bt = ButtonIds.BTN_A + (emgKey - 1);
                                Log("Answer using ACD emergency key press {0}", bt);
                                KeyPress(bt);
                            }
                            else
                            {
	                            bool useAnswer = true;
	                            // Virtual extensions cannot be answered via Answer(), but they CAN be answered via a keypress
	                            if (CtiManager.keyAnswer)
	                            {
		                            // The lamp is checked only when the keyAnswer setting is on;
		                            // with it off, a virtual-extension call goes through
		                            // m_telBasic.Answer like any other.
		                            KeyLamp lamp = FindLamp(key);
		                            if (lamp != null && lamp.KeyType == DeviceTypes.DeviceTypeVirtualExtension)
		                            {
			                            ButtonIds bt = ButtonIds.BTN_A + (key - 1);
			                            Log("Answer using virtual extension key press {0}/{1}", bt, lamp.Description);
			                            KeyPress(bt);
			                            useAnswer = false;
		                            }
	                            }

	                            if (useAnswer) 
	                            {
		                            // A nonzero hr is only logged; pendingCall stays null, so a
		                            // later answer is not blocked.
		                            int hr = m_telBasic.Answer(key, out replyPending);
		                            if (hr != 0)
		                            {
			                            Log("Answer failure: {0}", 
				                            Convert.ToString(hr, 16));
		                            }
		                            else
		                            {
			                            // Setting pendingCall makes both answer overloads ignore
			                            // further requests until it is cleared, which
			                            // StopTransferProc does when it matches the consult call.
			                            pendingCall = cd;
			                            replyPending = 1;
			                            Log("Answer:  Set Pending call {0}", pendingCall);
		                            }
	                            }
                            }
                        }
                    }
                    catch (System.Exception e)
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

        /// <summary>
        /// Starts a call with a null destination, without taking the lock. A nonzero hr is logged
        /// in hex and reported as an EventTypeAckFailure event with handle 0; exceptions are only
        /// logged.
        /// </summary>
        public void NewCall()
        {
            try
            {
                Log("CygnusDevice.NewCall");
                int hr = m_telBasic.MakeCall(null, 0, out replyPending);
                if (hr != 0)
                {
                    Log("MakeCall Failed " + Convert.ToString(hr, 16));
                    QueueEvent(new DevEventArgs(this,
                        DevEventType.EventTypeAckFailure,
                        new CallReplyArgs(0, hr)));
                }
            }
            catch (System.Exception e)
            {
                Log("CygnusDevice.NewCall Error: " + e.Message);
            }
        }

        /// <summary>
        /// A leading letter marks the rest of the string as final: the letter is removed and
        /// translation is turned off. For example "X1234" dials "1234" untranslated, while "1234"
        /// goes through translateNumber.
        /// </summary>
        public void dial(String dest)
        {
            bool translate = true;
            if (Char.IsLetter(dest[0]))
            {
                translate = false;
                dest = dest.Substring(1);
            }
            dial(dest, translate);
        }

        /// <summary>
        /// Builds the digits to send and chooses how to send them. Translation applies only when
        /// requested and there is no current call or the current call is still offering. Otherwise
        /// the string is reduced to digits, '#' and '*', so "(555) 12-34#" becomes "5551234#".
        /// </summary>
        public void dial(String dest, bool translate)
        {
            lock (this)
            {
                string newDest = dest;
                if (translate && (m_curCall == null || m_curCall.State == CallStates.Offering))
                {
                    newDest = translateNumber(dest);
                }
                else
                {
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
                    newDest = sb.ToString();
                }
                Log(String.Format("Dial {0} from original {1}", newDest, dest));
                try
                {
                    int hr = 0;
                    // replyPending is set before the command; MakeCall and Dial overwrite it,
                    // while the SIP-only key presses leave it at 1.
                    replyPending = 1;
                    if (m_sipOnly)
                    {
                        // A SIP-only line dials by pressing keys, going off hook first when it is on hook.
                        // Characters missing from DIALPAD are skipped, and a character's position
                        // in DIALPAD is its button id.
                        if (!m_offhook && m_canHook)
                        {
                            KeyPress(ButtonIds.BTN_OFFHOOK);
                        }
                        for (int i = 0; i < newDest.Length; i++)
                        {
                            int key = DIALPAD.IndexOf(newDest[i]);
                            if (key >= 0)
                            {
                                KeyPress((ButtonIds)key);
                            }
                        }
                    }
                    else if (m_curCall == null || m_curCall.State == CallStates.Offering)
                    {
                        // With no current call, or an offering one, a new call is made, and
                        // lastDialed keeps the displayable form of the untranslated input.
                        hr = m_telBasic.MakeCall(newDest, 0, out replyPending);
                        lastDialed = getDisplayableNumber(dest);
                    }
                    else
                    {
                        // During a call past the offering state the digits are sent on that call
                        // with Dial instead of starting a new one.
                        hr = m_telBasic.Dial(newDest, out replyPending);
                    }
                    // hr stays 0 on the SIP-only path, so only a failed MakeCall or Dial raises
                    // the ack-failure event.
                    if (hr != 0)
                    {
                        Log("MakeCall/Dial Failed " + Convert.ToString(hr, 16));
                        QueueEvent(new DevEventArgs(this,
                            DevEventType.EventTypeAckFailure,
                            new CallReplyArgs(0, hr)));
                    }
                }
                catch (System.Exception e)
                {
                    // An exception resets replyPending to 0, unlike a nonzero hr, which leaves the
                    // value the command returned.
                    replyPending = 0;
                    Log(String.Format("Dial Error: {0}", e.Message));
                }
            }
        }

        /// <summary>
        /// Chooses which call to drop: the active call first, then the current call if it is past
        /// offering. If the current call is still offering, the first call in m_calls that is not
        /// offering, offering2, conferenced, transferring or in the DSS_MASK state is dropped, so a
        /// call in progress is ended rather than the incoming one. A SIP-only device with no known
        /// call hangs up by key press.
        /// </summary>
        public void drop()
        {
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
                        if (m_calls[i].State != CallStates.Offering &&
                            m_calls[i].State != CallStates.Offering2 &&
                            m_calls[i].State != CallStates.Conferenced &&
                            m_calls[i].State != CallStates.Transfering &&
                            (int)m_calls[i].State != DSS_MASK)
                        {
                            found = true;
                            drop(m_calls[i].Handle);
                            break;
                        }
                    }
                    // When no call qualifies, every call in m_calls is logged for inspection and
                    // nothing is dropped.
                    if (!found)
                    {
                        Log("CygnusDevice.drop:  Unable to find suitable call to drop");
                        foreach (CallDescriptor c in m_calls)
                        {
                            Log("    {0}", c);
                        }
                    }
                }
            }
            else if (m_sipOnly)
            {
                Log("SipOnly Drop via keypress");
                // A SIP-only line hangs up with keypresses. The hook goes on when the phone
                // is off hook on a hookable handset, and the speaker button is pressed if the
                // speaker is in use.
                if (m_canHook && m_offhook)
                {
                    KeyPress(ButtonIds.HookOn);
                }
                if (m_speakerOffhook)
                {
                    KeyPress(ButtonIds.BTN_SPEAKER);
                }
            }
            else
            {
                Log("No Call to Drop");
            }
        }

        /// <summary>
        /// Converts a handle into the key passed to m_telBasic.Drop. A child call of a conference
        /// is replaced by m_confCall, and a Normal conference call drops key 0 instead of its own
        /// address. An unknown handle falls back to the current call's key, and with no current
        /// call key 0 is used. For example, dropping a child of a Normal conference sends Drop(0),
        /// while a child of a conference of another kind sends the child's own address.
        /// </summary>
        public void drop(int handle)
        {
            lock (this)
            {
                try
                {
                    int key = 0;
                    // Any drop cancels a pending conference addition, so a later ConsultWait will
                    // not attach the consult call to the conference.
                    confPending = false;
                    CallDescriptor cd = FindCallByHandle(handle);
                    if (cd != null)
                    {
                        key = cd.Address;
                        if (cd.IsChildCall && m_confCall != null)
                        {
                            cd = m_confCall;
                        }
                        if (cd.IsConferenceCall && cd.Kind == CallKinds.Normal)
                        {
                            Log("Drop of Conference call {0}", ((Object)cd).ToString());
                            key = 0;
                        }
                    }
                    else if (m_curCall != null)
                    {
                        key = m_curCall.Address;
                        cd = m_curCall;
                    }
                    else
                    {
                        Log("Cannot find call to drop.  Try key 0");
                    }

                    if (cd != null)
                    {
                        Log(String.Format("Drop call on key {0} with kind {1}",
                            key, cd.Kind));
                    }
                    else
                    {
                        Log("Drop call on Key {0} with no Call Descriptor", key);
                    }
                    replyPending = 1;
                    m_ignoreDrop = false;
                    int hr = m_telBasic.Drop(key, out replyPending);
                    if (hr != 0)
                    {
                        Log("Drop Failed: {0}",
                                      Convert.ToString(hr, 16));
                        // On failure replyPending is forced to 0, overriding whatever Drop
                        // returned.
                        replyPending = 0;
                    }
                }
                catch (System.Exception e)
                {
                    Log("Drop Error {0}", e.Message);
                }
            }
        }

        public CallDescriptor setupTransfer(String dest)
        {
            return setupTransfer(dest, true);
        }

        /// <summary>
        /// Starts a consult transfer of the active call and returns the consult call or null. It
        /// records the active call as m_xferCall, asks m_telBasic.SetupTransfer for a consult call,
        /// and polls up to 51 times at 50 ms, about 2.5 seconds, for m_consultCall to be set. The
        /// destination is stored as the transfer call's RedirectingID, optionally translated, and
        /// dialed on the consult call, which ConsultWait then follows on a pool thread. Without an
        /// active call nothing happens.
        /// </summary>
        public CallDescriptor setupTransfer(String dest, bool translate)
        {
            int hr = 0;
            lock (this)
            {
                try
                {
                    if (m_actCall != null )
                    {
						Log(String.Format("SetupTransfer for call {0} to {1}",  m_actCall, dest));
						// These flags mark the transfer as in progress; the failure paths below
						// clear waitForConsult and m_xferCall, and ConsultWait clears
						// waitForConsult when it ends.
						waitForConsult = true;
						waitCompleteTransfer = true;
						m_xferCall   = m_actCall;
						// m_consultCall is emptied so the poll below only sees a consult call
						// created after this setup.
						m_consultCall = null;
						replyPending = 1;
						hr = m_telBasic.SetupTransfer(0, out replyPending);
                        if (hr != 0)
                        {
                            // A failed setup is reported to OnSetupTransferResult with the
                            // returned reply value and code; with m_consultCall just emptied, it
                            // then normally reaches the no-consult branch, which clears
                            // m_xferCall.
                            OnSetupTransferResult(replyPending, hr);
                            Log("SetupTransfer Failed: 0x{0}", 
                                Convert.ToString(hr, 16));
                        }
						else
						{
							waitForReply();
							int cnt = 0;
							while (m_consultCall == null)
							{
								Thread.Sleep(50);
								cnt++;
								if (cnt > 50)
								{
									break;
								}
							}
						}
                        // replyPending is reset between the two commands and raised again just
                        // before Dial.
                        replyPending = 0;
                        if (m_consultCall != null)
                        {
                            replyPending = 1;
                            if (m_xferCall == null)
                            {
                                Log("SetupTransfer:  Transfer call is null!");
                            }
                            else
                            {
                                // RedirectingID keeps the untranslated destination, since
                                // translation happens after this assignment.
                                m_xferCall.RedirectingID = dest;
                            }
                            if (translate)
                            {
                                dest = translateNumber(dest);
                            }

                            hr = m_telBasic.Dial(dest, out replyPending);
                            // Consult call may have the wrong number until it is connected. So pass along what was dialed.
                            if (hr != 0)
                            {
                                Log("SetupTransfer Dial Failed: {0}",
                                    Convert.ToString(hr, 16));
								waitForConsult = false;
								m_xferCall = null;
                                if (m_consultCall != null)
                                {
                                    // The failed consult call is dropped through drop(int), which
                                    // reenters the lock already held here.
                                    drop(m_consultCall.Handle);
                                }
                            }
                            else
                            {
                                // ConsultWait receives the translated destination when translation
                                // is on, and stores it as the consult call's CalledID.
                                ThreadPool.QueueUserWorkItem(new WaitCallback(ConsultWait), dest);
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
                catch (System.Exception e)
                {
                    Log("SetupTransfer Error: {0}", e.Message);
                }
            }
            // The return value is read after the lock is released, so it reflects m_consultCall at
            // that moment; it is null when no consult call appeared during the poll.
            return m_consultCall;
        }

        /// <summary>
        /// Runs on a pool thread after a consult call is dialed, for both transfers and
        /// conferences. It waits for a reply, then polls m_consultCall until it has a positive
        /// trunk or is proceeding, ringing back or busy. It then marks the call as a consult call
        /// with the dialed destination, adds it to m_confCall when a conference addition is
        /// pending, and clears waitCompleteTransfer unless the call is still dialing. Finally it
        /// clears waitForConsult and either waits out a still-dialing trunk call or drops a busy
        /// one.
        /// </summary>
        internal void ConsultWait(object state)
        {
            try
            {
                string dest = state as string;
                waitForReply();
                int cnt = 0;
                // Each pass sleeps CRM_CODE milliseconds, so the poll lasts at most 500 × CRM_CODE
                // milliseconds unless a progress state ends it sooner.
                while (cnt < 500)
                {
                    Thread.Sleep(CRM_CODE);
                    cnt++;
                    if (m_consultCall != null && (m_consultCall.Trunk > 0 ||
                            m_consultCall.State == CallStates.Proceeding ||
                            m_consultCall.State == CallStates.Ringback ||
                            m_consultCall.State == CallStates.Busy ))
                    {
                        break;
                    }
                }
                if (m_consultCall != null)
                {
                    Log("ConsultWait complete for call {0}", m_consultCall);
                    m_consultCall.IsConsultCall = true;
                    m_consultCall.CalledID   = dest;
                    // confPending is set by setupConference and cleared by drop and
                    // addToConference, so only a consult call for a conference still being built
                    // becomes a child.
                    if (m_confCall != null && confPending)
                    {
                        Log("ConsultWait:  Add call {0} to Conference", m_consultCall);
                        m_confCall.AddChild(m_consultCall.Handle);
                        m_consultCall.IsChildCall = true;
                    }
                    // A consult call still in the Dialing state keeps waitCompleteTransfer set;
                    // the trunk check below decides when to release it.
                    if (m_consultCall.State != CallStates.Dialing)
                    {
                        waitCompleteTransfer = false;
                    }
                }
                else if (m_xferCall != null)
                {
                    // No consult call appeared, so the transfer is abandoned by clearing
                    // m_xferCall.
                    Log("ConsultWait:  Reset Transfer Call {0}", m_xferCall);
                    m_xferCall = null;
                    waitCompleteTransfer = false;
                }
            }
            catch (System.Exception e)
            {
                Log("ConsultWait Error: {0}", e.Message);
            }
            waitForConsult = false;
            if (m_consultCall != null)
            {
                try
                {
                    // The field is copied to a local so the checks below all use one call, even if
                    // m_consultCall is replaced meanwhile.
                    var call = m_consultCall;   
                    // A trunk call still Dialing gets an optional wait of completeTransferWaitTime
                    // milliseconds; if it is still dialing afterwards, the feature mask is
                    // refreshed with waitCompleteTransfer now off.
                    if (call.Trunk > 0 && call.State == CallStates.Dialing)
                    {
                        if (completeTransferWaitTime > 0)
                        {
                            Thread.Sleep(completeTransferWaitTime);
                        }
                        waitCompleteTransfer = false;
                        if (call.State == CallStates.Dialing) // Is it still dialing?
                        {
                            UpdateFeatureMask(true);
                        }
                    }
                    else if (call.State == CallStates.Busy)
                    {
                        Log("ConsultWait:  Consult call is busy {0}", call);
                        // The busy consult call is dropped through drop(int), which takes the
                        // device lock from this pool thread.
                        drop(call.Handle);
                    }
                }
                catch (System.Exception err)
                {
                    Log("ConsultWait:  Check trunk consult call error: {0}", err.Message);
                }
            }
            else
            {
                Log("ConsultWait:  No consult call present");
            }
        }

        /// <summary>
        /// Finishes a transfer using the active call, else the consult call, else the current call.
        /// When the keyTransfer setting is off and that call is connected or ringing back,
        /// m_telBasic.CompleteTransfer(1) is used. In every other case, including no call at all,
        /// the transfer key is pressed, and after 100 ms drop() ends whichever call its own rules
        /// select.
        /// </summary>
        public void completeTransfer()
        {
            lock (this)
            {
                try
                {
                    int hr = 0;
                    Log("Complete Transfer");

                    CallDescriptor call = m_actCall;
                    if (call == null)
                    {
                        call = m_consultCall;
                        if (call == null)
                        {
                            call = m_curCall;
                        }
                    }
                    if (!CtiManager.keyTransfer && call != null && (call.State == CallStates.Connected || call.State == CallStates.Ringback))
                    {
                        Log("CompleteTransfer with Consult {0}", call);
                        hr = m_telBasic.CompleteTransfer(1, out replyPending);
                    }
                    else
                    {
                        Log("CompleteTransfer:  Use transfer key to complete with consult call {0}", call);
                        // The key-press path ends with drop(), which takes this lock again
                        // reentrantly.
                        KeyPress(ButtonIds.BTN_TRANSFER);
                        Thread.Sleep(100);
                        drop();
                    }
                    // stopTransfer only queues StopTransferProc, which waits for this lock; the
                    // early return leaves m_xferCall and m_consultCall set so that procedure can
                    // drop the consult call and unhold the original.
                    if (hr != 0)
                    {
                        Log("CompleteTransfer Error: {0}", Convert.ToString(hr, 16));
                        stopTransfer();
                        return;
                    }
                }
                catch (System.Exception e)
                {
                    Log("CompleteTransfer Error: {0}", e.Message);
                }
                // Transfer state is cleared unless a failed transfer was handed to the stop procedure.
                m_xferCall = null;
                m_consultCall = null;
            }
        }

        /// <summary>
        /// Returns at once; the cancel work runs later on a pool thread and begins by taking the
        /// device lock.
        /// </summary>
        public void stopTransfer()
        {
            System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(StopTransferProc), 0);
        }

        /// <summary>
        /// Cancels a consult transfer. With a consult call, it drops that call and, except on
        /// m_isJapan or m_isAspire devices, waits up to 16 × 100 ms for m_consultCall to clear,
        /// then unholds the original call's key unless that call is already connected again.
        /// Without a consult call it unholds m_xferCall, or else every call in the Transfering
        /// state. It ends by clearing m_xferCall and refreshing the feature mask.
        /// </summary>
        internal void StopTransferProc(object state)
        {
            lock (this)
            {
                try
                {
                    if (m_consultCall != null)
                    {
                        int key = -1;
                        // The original call and its key are captured before the drop so the later
                        // unhold still has them.
                        CallDescriptor oc = m_xferCall;
                        if (m_xferCall != null)
                        {
                            key = m_xferCall.Address;
                        }
                        Log("Stop Transfer");
                        drop(m_consultCall.Handle);
                        waitForReply();
                        // For JPN/ASP the drop will reconnect & unhold the call
                        if (!m_isJapan && !m_isAspire)
                        {
                            // stoppingTransfer stays set unless the original key is missing or
                            // Unhold fails.
                            stoppingTransfer = true;
                            if (key < 0)
                            {
                                Log("StopTransfer:  No Original call to unhold");
                                stoppingTransfer = false;
                            }
                            else
                            {
                                // Wait for the notification of the drop of the consult call
                                int cnt = 0;
                                while (m_consultCall != null)
                                {
                                    // A pendingCall that points at the consult call is cleared,
                                    // otherwise it would keep both answer overloads from acting.
                                    if (pendingCall != null && pendingCall == m_consultCall)
                                    {
                                        Log("StopTransfer:  Clear pending call {0}", pendingCall);
                                        pendingCall = null;
                                    }
                                    Thread.Sleep(100);
                                    cnt++;
                                    if (cnt > 15)
                                    {
                                        Log("StopTransfer:  Consult call not null after drop");
                                        break;
                                    }
                                }
                                // oc is the call captured before the drop; when it is already
                                // Connected again no Unhold is sent.
                                if (oc != null && oc.State == CallStates.Connected)
                                {
                                    Log("StopTransfer:  Automatically reconnected to original call {0}", oc);
                                }
                                else
                                {
                                    Log("StopTransfer Unhold Original");
                                    int hrUnhold = m_telBasic.Unhold(key, out replyPending);
                                    if (hrUnhold != 0)
                                    {
                                        stoppingTransfer = false;
                                        Log("StopTransfer Unhold Error: {0}", Convert.ToString(hrUnhold, 16));
                                    }
                                }
                            }
                        }
                        else
                        {
                            Log("StopTransfer:  No unhold required");
                        }
                    }
                    else // Consult call is null
                    {
                        Log("StopTransfer: No Consult Call");
                        if (m_xferCall != null)
                        {
                            Log("StopTransfer:  Unhold Transfer call {0}", m_xferCall);
                            // unhold(int) looks the call up by handle and may hold a trunk active
                            // call first.
                            unhold(m_xferCall.Handle);
                        }
                        else
                        {
                            // With neither call known, every call in the Transfering state is
                            // unheld, which can be more than one.
                            for (int i = 0; i < m_calls.Count; i++)
                            {
                                if (m_calls[i].State == CallStates.Transfering)
                                {
                                    Log("StopTransfer:  Unhold call {0}", m_calls[i]);
                                    unhold(m_calls[i].Handle);
                                }
                            }
                        }
                    }
                }
                catch (System.Exception e)
                {
                    Log("StopTransfer Error: {0}", e.Message);
                }
            }
            // These run after the lock is released, on every path including an exception.
            m_xferCall = null;
            UpdateFeatureMask(true);
        }

        /// <summary>
        /// Starts adding a party: the active call is saved in held and a consult call is requested,
        /// with SetupConference when no conference exists yet or PrepareAddToConference when
        /// m_confCall is set. Like setupTransfer, it polls about 2.5 seconds for m_consultCall,
        /// dials the translated number on it, and hands it to ConsultWait. When a conference
        /// already exists, held is recorded as one of its children. Without an active call nothing
        /// happens.
        /// </summary>
        public CallDescriptor setupConference(String dest)
        {
            lock (this)
            {
                try
                {
                    int hr;
                    var held = m_actCall;
                    if (m_actCall != null)
                    {
                        waitForConsult = true;
                        // confPending tells ConsultWait to add the consult call to m_confCall once
                        // it progresses; drop and addToConference clear it.
                        confPending = true;
                        replyPending = 1;
                        m_consultCall      = null;
                        if (m_confCall == null)
                        {
							Log("SetupConference");						
							hr = m_telBasic.SetupConference(0, out replyPending);
                        }
                        else
                        {
							Log(String.Format("PrepareAddToConference on {0}", m_confCall.Address));
							hr = m_telBasic.PrepareAddToConference(0, out replyPending);
                        }
                        if (hr != 0)
                        {
							Log("SetupConference Error: 0x{0}", 
								Convert.ToString(hr, 16));
							OnSetupConferenceResult(replyPending, hr, 0); 
							replyPending = 0;
                        }
						else
						{
							waitForReply();
							int cnt = 0;
							while (m_consultCall == null)
							{
								Thread.Sleep(50);
								cnt++;
								if (cnt > 50)
								{
									break;
								}
							}
						}

                        if (m_consultCall != null)
                        {
                            // CalledID first gets the untranslated text; ConsultWait later
                            // overwrites it with the translated number. Unlike setupTransfer,
                            // translation here is unconditional.
                            m_consultCall.CalledID = dest;
							dest = translateNumber(dest);
							replyPending = 1;
                            hr = m_telBasic.Dial(dest, out replyPending);
                            if (hr == 0)
                            {
                                // Unlike setupTransfer, this path waits for the Dial reply before
                                // starting ConsultWait.
                                waitForReply();
                                ThreadPool.QueueUserWorkItem(new WaitCallback(ConsultWait), dest);
							}
							else
							{
								Log("SetupConference Dial failed: {0}", 
									Convert.ToString(hr, 16));
								waitForConsult = false; 
							}
							replyPending = 0;
                        }
                        else
                        {
                            Log("SetupConference:  No consult call found");
                            waitForConsult = false;
                        }

                        // held is the call that was active on entry; it is added only if not
                        // already a child, so it is not added twice.
                        if (m_confCall != null && !held.IsChildCall)
                        {
                            Log("Add call {0} to Conference", held);
                            m_confCall.AddChild(held.Handle);
                            held.IsChildCall = true;
                        }
                    }
                }
                catch(System.Exception e)
                {
                    Log("SetupConference Error {0}", e.Message);
                }
            }
            return m_consultCall;
        }

        public CallDescriptor extendConference(String dest)
        {
            return setupConference(dest);
        }

        /// <summary>
        /// Merges the active call into the conference and returns true when the command reports
        /// success. Without m_confCall, a pending transfer is finished with CompleteTransfer(2)
        /// instead of AddToConference; with m_confCall, the active call is first made a child if it
        /// is not one already. Unless an exception occurs, the consult and transfer state is
        /// cleared afterwards whatever the result.
        /// </summary>
        public bool addToConference()
        {
            bool retsts = false;
            lock (this)
            {
                try
                {
                    confPending = false;
                    bool doTransferComplete = false;
                    if (m_actCall != null)
                    {
                        Log("AddToConference");
                        int hr;
                        if (m_confCall == null)
                        {
                            Log("AddToConference Conference Call NULL");
                            if (m_xferCall != null)
                            {
                                doTransferComplete = true;
                            }
                        }
                        else
                        {
                            if (!m_confCall.HasChild(m_actCall.Handle))
                            {
                                Log("AddToConference Add active call to conference children");                              
                                m_actCall.IsChildCall = true;
                                m_confCall.AddChild(m_actCall.Handle);
                            }
                        }
                        // confPending is raised only around the command and cleared right after,
                        // so a ConsultWait still running attaches nothing.
                        confPending = true;
                        hr = 0;
                        if (doTransferComplete)
                        {
                            hr = m_telBasic.CompleteTransfer(2, out replyPending);
                        }
                        else
                        {
                            hr = m_telBasic.AddToConference(out replyPending);
                        }
                        if (hr != 0)
                        {
                            Log("CygnusDevice.AddToConference Error: {0}", 
                                Convert.ToString(hr, 16));
                        }
                        else
                        {
                            retsts = true;
                        }
                        confPending = false;
                        if (m_consultCall != null)
                        {
                            m_consultCall.IsConsultCall = false;
                        }
                        m_consultCall = null;
                        m_xferCall = null;
                    }
                    else
                    {
                        Log("AddToConference: No Active Call");
                    }
                }
                catch(System.Exception e)
                {
                    Log("AddToConference Error {0}", e.Message);
                }
            }
            return retsts;
        }

        /// <summary>
        /// Sends m_telBasic.Hold whether or not an active call is known; the only difference is the
        /// log line. A failure resets replyPending to 0.
        /// </summary>
        public void hold()
        {
            lock (this)
            {
                try
                {
                    int hr;
                    replyPending = 1;
                    if (m_actCall != null)
                    {
						Log( String.Format("Hold {0}", ((Object)m_actCall).ToString()));
                        hr = m_telBasic.Hold(out replyPending);
                    }
                    else
                    {
                        Log("No active call to hold");
                        hr = m_telBasic.Hold(out replyPending);
                    }

                    if (hr != 0)
                    {
                        replyPending = 0;
                        Log("Hold Failed: 0x{0}", 
                            Convert.ToString(hr, 16));
                    }
                }
                catch(System.Exception e)
                {
                    Log("Hold Error: {0}", e.Message);
                }
            }
        }

        /// <summary>
        /// The handle is not used; this forwards to hold(), which sends Hold without naming a call.
        /// </summary>
        public void hold(int callHandle)
        {
            hold();
        }

        /// <summary>
        /// Unholds the current call; without one it does nothing.
        /// </summary>
        public void unhold()
        {
            if (m_curCall != null)
            {
                unhold(m_curCall.Handle);
            }
        }

        /// <summary>
        /// Resumes the call with the given handle. An active call with a positive trunk is held
        /// first, with a 250 ms pause when waitForReply returns true. A call in the DSS_MASK state
        /// with a park location is resumed by unpark on that location; any other call is unheld on
        /// its key, a failure raising an ack-failure event with the handle and a success setting
        /// pendingCall.
        /// </summary>
        public void unhold(int handle)
        {
            lock (this)
            {
                try
                {
                    CallDescriptor cd = FindCallByHandle(handle);
                    if (cd != null)
                    {
                        int hr = 0;
                        if (m_actCall != null && m_actCall.Trunk > 0)
                        {
                            hold();
                            if (waitForReply())
                            {
                                Thread.Sleep(250);
                            }
                        }
                        // The state is compared to DSS_MASK as an integer; together with a
                        // non-empty ParkLocation, which park sets, it sends the call through
                        // unpark instead of Unhold.
                        if ((int)cd.State == DSS_MASK && !String.IsNullOrEmpty(cd.ParkLocation))
                        {
                            unpark(cd.ParkLocation);
                        }
                        else
                        {
                            Log(String.Format("Unhold call on key {0}", cd.Address));
                            hr = m_telBasic.Unhold(cd.Address, out replyPending);
                            if (hr != 0)
                            {
                                Log("Unhold Failed: {0}",
                                    Convert.ToString(hr, 16));
                                QueueEvent(new DevEventArgs(this,
                                    DevEventType.EventTypeAckFailure,
                                    new CallReplyArgs(handle, hr)));
                            }
                            else
                            {
                                pendingCall = cd;
                                Log("Unhold:  Set Pending call {0}", pendingCall);
                            }
                        }
                    }
                    else
                    {
                        Log("Unhold:  Unable to find call for handle {0}", Convert.ToString(handle, 16));
                    }
                }
                catch (System.Exception e)
                {
                    Log("Unhold Error: {0}", e.Message);
                }
            }
        }

        public void blindTransfer(String dest)
        {
            blindTransfer(dest, true);
        }

        /// <summary>
        /// Transfers the active call, or else the current call. When UseBlindTransfer is on and the
        /// destination fits the dial plan, BlindTransfer is sent directly; with dialPlanLen 4,
        /// "1234" fits and "91234" does not, and an untranslated request always fits. Otherwise
        /// setupTransfer dials the translated number, the code polls up to 31 times at 200 ms for
        /// the current call to reach Ringback, and completeTransfer finishes it.
        /// </summary>
        public void blindTransfer(String dest, bool translate)
        {
            lock (this)
            {
                try
                {
                    CallDescriptor cd = m_actCall;
                    if (m_actCall == null)
                    {
                        Log("BlindTransfer:  Active call is null");
                        cd = m_curCall;
                    }
                    if (cd != null)
                    {
                        string tDest = dest;
                        bool fullNp = true;
                        if (translate)
                        {
                            tDest = translateNumber(dest);
                            // fullNp compares the length of the untranslated input, not of the
                            // translated number.
                            fullNp = dest.Length <= CtiManager.dialPlanLen;
                        }
                        if (CtiManager.TelephonySettings.UseBlindTransfer && fullNp != false)
                        {
                            Log(String.Format("BlindTransfer to {0} from original {1}", tDest, dest));
                            int hr = m_telBasic.BlindTransfer(tDest, out replyPending);
                            // RedirectingID is set before hr is checked, so it is recorded even
                            // when BlindTransfer reports a failure.
                            cd.RedirectingID = dest;
                            // The transfer may have been sucessfull
                            if (hr != 0)
                            {
                                Log("BlindTransfer failed: {0}",
                                    Convert.ToString(hr, 16));
                                QueueEvent(new DevEventArgs(this,
                                    DevEventType.EventTypeAckFailure,
                                    new CallReplyArgs(cd.Handle, hr)));
                            }
                        }
                        else
                        {
                            Log("blindTransfer special processing using consult");
                            // Translation already happened above, so setupTransfer is told not to
                            // translate again.
                            var call = setupTransfer(tDest, false);
                            if (call != null)
                            {
                                // Errors during the wait are swallowed so completeTransfer still
                                // runs.
                                try
                                {
                                    waitForReply();
                                    int cnt = 0;
                                    while (m_curCall == null || m_curCall.State != CallStates.Ringback)
                                    {
                                        Thread.Sleep(200);
                                        cnt++;
                                        if (cnt > 30)
                                        {
                                            break;
                                        }
                                    }
                                }
                                catch { }
                                Log("BlindTransfer via consult Complete Called");
                                completeTransfer();
                                // waitForConsult is cleared right after completion, which can be
                                // before ConsultWait clears it.
                                waitForConsult = false;
                            }
                        }
                    }
                    else
                    {
                        Log("BlindTransfer:  No Active/Current Call");
                    }
                }
                catch (System.Exception e)
                {
                    Log("BlindTransfer Error: {0}", e.Message);
                }
            }
        }

        /// <summary>
        /// Parks the active call, or else the current call, at the orbit number in dest. On success
        /// the call's ParkLocation becomes dest when the orbit is positive and empty otherwise, and
        /// parker records that call.
        /// </summary>
        public void park(String dest)
        {
            lock (this)
            {
                try
                {
                    CallDescriptor cd = m_actCall;
                    if (cd == null)
                    {
                        cd = m_curCall;
                    }
                    Log("Park call {0} at orbit {1}", cd, dest);
                    int parkOrbit = 0;
                    if (!String.IsNullOrEmpty(dest))
                    {
                        // TryParse writes 0 on failure, so "A5" parks at orbit 0 just like an
                        // empty or null dest.
                        Int32.TryParse(dest, out parkOrbit);
                    }
                    int hr = m_telBasic.Park(parkOrbit, out replyPending);
                    if (hr == 0)
                    {
                        if (cd != null)
                        {
                            if (parkOrbit > 0)
                            {
                                cd.ParkLocation = dest;
                            }
                            else
                            {
                                cd.ParkLocation = String.Empty;
                            }
                        }
                        parker = cd;
                    }
                    else
                    {
                        Log("Park call failed: 0x{0}", Convert.ToString(hr, 16));
                    }
                }
                catch (System.Exception e)
                {
                    Log("Park Error: {0}", e.Message);
                }
            }
        }

        public CallDescriptor page(String dest)
        {
            return page(PagingType.PagingTypePage, dest);
        }

        /// <summary>
        /// Pages by dialing a feature access code followed by the zone. The access code comes from
        /// the intercom, night group page or page zone feature code and is left out when missing or
        /// empty. The number is dialed untranslated, and after the lock the current call becomes
        /// pageCall.
        /// </summary>
        public CallDescriptor page(PagingType pageType, String dest)
        {
            lock (this)
            {
                try
                {
                    // Only PagingTypePage pads, and only when there are more than nine internal
                    // zones: zone "3" becomes "03" and an empty zone becomes "0".
                    if (dest.Length < 2 && CtiManager.InternalZones > 9 && pageType == PagingType.PagingTypePage)
                    {
                        dest = "0" + dest;
                    }
                    FeatureCode fc = null;
                    if (pageType == PagingType.PagingTypeIntercom)
                    {
                        fc = CtiManager.GetFeatureCode(FeatureCodes.FCIntercom);
                    }
                    else if (pageType == PagingType.PagingTypeNightServicePage)
                    {
                        fc = CtiManager.GetFeatureCode(FeatureCodes.FCNightGroupPage);
                    }
                    else
                    {
                        fc = CtiManager.GetFeatureCode(FeatureCodes.FCPageZone);
                    }
                    if (fc != null && fc.AccessCode.Length > 0)
                    {
                        dest = fc.AccessCode + dest;
                    }
                    // dial(dest, false) skips translation but still reduces the string to digits,
                    // '#' and '*'.
                    dial(dest, false);
                    waitForReply();
                }
                catch (System.Exception e)
                {
                    Log("Page Error: " + e.Message);
                }
            }
            // These are set outside the lock even when dialing threw; pagePending is true when
            // m_curCall is still null at this point.
            pageCall = m_curCall;
            pagePending = (pageCall == null);
            return m_curCall;
        }

        /// <summary>
        /// Retrieves a parked call from the orbit in dest when the feature mask allows unpark;
        /// otherwise it only logs. Returns the command's hr, or 0 when unpark is unavailable or
        /// dest is not a number, since Int32.Parse throws before hr is assigned and the exception
        /// is caught.
        /// </summary>
        public int unpark(String dest)
        {
            int hr = 0;
            lock (this)
            {
                try
                {
                    // The tfUnPark bit in m_FeatureMask decides whether the Unpark command is sent
                    // at all.
                    if ((m_FeatureMask & TelephonyFeatures.tfUnPark) != 0)
                    {
                        Log(String.Format("Unpark Orbit {0}", dest));
                        replyPending = 1;
                        hr = m_telBasic.Unpark(Int32.Parse(dest), out replyPending);
                        if (hr != 0)
                        {
                            Log("Unpark Failed: {0}",
                                Convert.ToString(hr, 16));
                            QueueEvent(new DevEventArgs(this,
                                DevEventType.EventTypeAckFailure,
                                new CallReplyArgs(0, hr)));
                        }
                    }
                    else
                    {
                        Log(String.Format("Unpark:  Unavailable with current call {0}", ((Object)m_curCall).ToString()));
                    }
                }
                catch (System.Exception e)
                {
                    Log("Unpark Error: {0}", e.Message);
                }
            }
            return hr;
        }
        #endregion
    }

}
