/*
 * Runs the forwarding, do-not-disturb, hall message, background music and night service features
 * of one phone device, plus the bookkeeping for its calls and monitors. Each feature either sends
 * a forward request through m_telBasic.Forward, or dials a feature code, waits for the resulting
 * call to show up in m_curCall, hides that call and drops it. Requests to m_telBasic pass
 * replyPending by out, and waitForReply polls that field until the request clears. Added monitors
 * get a DeviceState event queued straight away. The timer helpers near the end run with a state
 * object, sleep first so pending events can arrive, then take CtiLock or this and recheck the
 * shared call fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Threading;
using System.Text;

namespace TorvoTix.CtiServer
{
	using BraviRia;
	using ElriNia;
	using TorvoTix.UdpEvent;

	public partial class CygnusDevice: MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
	{
		#region Members

        // Implment SelteLioDevice interface
        public bool forwardAllCalls(string dest)
        {
            bool result = false;

            // m_fwdState becomes Pending only when setForward returns true. That means the request
            // was sent or the feature code was dialed and dropped, not that the switch confirmed
            // anything.
            result = setForward(dest, ForwardModes.All);
            if (result)
            {
                m_fwdState = ForwardStates.Pending;
            }
            return result;
        }

        /// <summary>
        /// Picks one of two paths. A destination no longer than the configured dial plan length,
        /// with a mode other than DSS, goes to m_telBasic.Forward with the matching
        /// ForwardConditions value. A DSS mode or a longer destination is set by dialing a feature
        /// code followed by the destination, as a hidden call that is then dropped. Errors are
        /// logged and give false. A short destination with a mode missing from the switch keeps
        /// cond at ForwardConditions.All.
        /// </summary>
        public bool setForward(string dest, ForwardModes mode)
        {
            bool result = false;
            bool isDSS = false;
            bool unk = false;

            // Holding this for the whole sequence keeps another operation that locks this from
            // dialing or pressing keys in the middle of the dial-hide-drop steps.
            lock (this)
            {
                try
                {
                    Log("Set Forward {0} to {1}", mode, dest);
                    int[] targets = new int[1];
                    ForwardConditions cond = ForwardConditions.All;
                    // With a dial plan length of 4, for example, "205" or "2050" goes through the
                    // condition switch, while a ten-digit number goes straight to the dialing
                    // path.
                    if (dest.Length <= CtiManager.settings.DialPlanLength)
                    {
                        switch (mode)
                        {
                            case ForwardModes.All:
                            case ForwardModes.AllExternal:
                            case ForwardModes.AllInternal:
                                cond = ForwardConditions.All;
                                break;
                            case ForwardModes.Busy:
                            case ForwardModes.BusyNoAns:
                            case ForwardModes.NoAnsOnBsy:
                                cond = ForwardConditions.Busy;
                                break;
                            case ForwardModes.NoAns:
                            case ForwardModes.NoAnsExternal:
                            case ForwardModes.NoAnsInternal:
                                cond = ForwardConditions.NoAns;
                                break;
                            case ForwardModes.Away:
                            case ForwardModes.AwayExternal:
                            case ForwardModes.AwayInternal:
                                cond = ForwardConditions.Away;
                                break;
                            case ForwardModes.DND_Bsy:
                            case ForwardModes.DND_Icpt:
                            case ForwardModes.DND_Unavail:
                                cond = ForwardConditions.DND;
                                break;
                            case ForwardModes.DSS:
                                // Fwd condition in string is DSS
                                isDSS = true;
                                break;
                        }
                    }
                    else
                    {
                        // Probably DSS using directory entry name, or direct dial to external number
                        isDSS = true;
                    }

                    if (!isDSS)
                    {
                        // The third argument holds one flag per target. It is 1 here, and 0 in
                        // cancelForward and in DoNotDisturb for Idle, so it switches the condition
                        // on or off. The 3 is the schedule value sent when setting.
                        targets[0] = (int)cond;
                        int[] answering = { 1 };
                        string[] dests = { dest };

                        int result2 = m_telBasic.Forward(1, targets, answering, dests, 3, out replyPending);
                        // A non-zero return code is only logged and does not change the result.
                        if (result2 != 0)
                        {
                            Log("SetForward Result: {0}", result2);
                        }
                        result = true;
                    }
                    else
                    {
                        // Use speeddial XFER hidden
                        FeatureCode fc = null;
                        string xferDigits = null;

                        // When m_isAspire is set, the mode is ignored. The speed-dial access code,
                        // then 6, then the untranslated destination are dialed. For example,
                        // access code "*7" and destination "5551234" give "*765551234". unk
                        // records that XFER_PARK must be pressed before the drop.
                        if (m_isAspire)
                        {
                            fc = CtiManager.GetFeatureCode(FeatureCodes.SPEEDDIAL);
                            if (fc != null)
                            {
                                xferDigits = fc.AccessCode;
                                xferDigits += "6";
                                xferDigits += dest;
                                unk = true;
                            }
                        }
                        else
                        {
                            // Otherwise the feature code is chosen per mode and followed by 1 and
                            // the translated destination. DSS has no case here, so fc stays null,
                            // nothing is dialed and the result stays false.
                            switch (mode)
                            {
                                case ForwardModes.All:
                                case ForwardModes.AllExternal:
                                case ForwardModes.AllInternal:
                                    fc = CtiManager.GetFeatureCode(FeatureCodes.FWD_ALL);
                                    break;
                                case ForwardModes.Busy:
                                case ForwardModes.BusyNoAns:
                                case ForwardModes.NoAnsOnBsy:
                                    fc = CtiManager.GetFeatureCode(FeatureCodes.FWD_BUSY);
                                    break;
                                case ForwardModes.NoAns:
                                case ForwardModes.NoAnsExternal:
                                case ForwardModes.NoAnsInternal:
                                    fc = CtiManager.GetFeatureCode(FeatureCodes.FWD_NOANS);
                                    break;
                                case ForwardModes.DND_Bsy:
                                case ForwardModes.DND_Icpt:
                                case ForwardModes.DND_Unavail:
                                    fc = CtiManager.GetFeatureCode(FeatureCodes.FWD_DND);
                                    break;
                                case ForwardModes.Away:
                                case ForwardModes.AwayExternal:
                                case ForwardModes.AwayInternal:
                                    fc = CtiManager.GetFeatureCode(FeatureCodes.FWD_AWAY);
                                    break;
                            }

                            if (fc != null)
                            {
                                // translateNumber may leave the number unchanged, or strip a
                                // leading letter from the translated form.
                                dest = translateNumber(dest);
                                xferDigits = fc.AccessCode;
                                xferDigits += "1";
                                xferDigits += dest;
                            }
                        }

                        // Null when the needed feature code is not configured, in which case
                        // nothing is dialed and result stays false.
                        if (xferDigits != null)
                        {
                            if (xferDigits.Length > 0)
                            {
                                Log("Set Forward via Dialing {0}", xferDigits);
                                dial(xferDigits, false);
                                waitForReply();
                                Thread.Sleep(500);
                                // Read once into a local so the null check and the later uses all
                                // see the same call.
                                CallDescriptor curCall = m_curCall;
                                if (curCall != null)
                                {
                                    // A hidden call is skipped by the trunk reuse in
                                    // FindCallByAddress and gets no call-state events from
                                    // FindDuplicateCall.
                                    curCall.IsHidden = true;
                                    waitForReply();
                                    // Small pause here to let delete occur before drop
                                    try
                                    {
                                        Thread.Sleep(500);
                                    }
                                    catch
                                    {
                                    }

                                    if (unk)
                                    {
                                        // Only on the m_isAspire path, where unk was set.
                                        KeyPress(ButtonIds.XFER_PARK);
                                    }

                                    drop();
                                    result = true;
                                }
                                else
                                {
                                    // No call appeared after dialing, so Drop is sent for address
                                    // 0 and the result stays false.
                                    Log("SetForward:  No call to drop.  Try Key 0");
                                    m_telBasic.Drop(0, out replyPending);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("SetForward Error: " + ex.Message);
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the same mode-to-condition mapping as setForward but looks only at the mode, not at
        /// a destination length. A DSS cancel dials the speed-dial code plus 6 with no destination,
        /// then hides the call, presses XFER_PARK and drops it. Any other mode sends Forward with
        /// enable flag 0 and a null destination. result starts true and is never set false. There
        /// is no lock or try here, so exceptions from dial or Forward reach the caller.
        /// </summary>
        public bool cancelForward(ForwardModes mode)
        {
            bool result = true;
            bool isDSS = mode == ForwardModes.DSS;

            int[] targets = new int[1];
            ForwardConditions cond = ForwardConditions.All;
            switch (mode)
            {
                case ForwardModes.All:
                case ForwardModes.AllExternal:
                case ForwardModes.AllInternal:
                    cond = ForwardConditions.All;
                    break;
                case ForwardModes.Busy:
                case ForwardModes.BusyNoAns:
                case ForwardModes.NoAnsOnBsy:
                    cond = ForwardConditions.Busy;
                    break;
                case ForwardModes.NoAns:
                case ForwardModes.NoAnsExternal:
                case ForwardModes.NoAnsInternal:
                    cond = ForwardConditions.NoAns;
                    break;
                case ForwardModes.Away:
                case ForwardModes.AwayExternal:
                case ForwardModes.AwayInternal:
                    cond = ForwardConditions.Away;
                    break;
                case ForwardModes.DND_Unavail:
                case ForwardModes.DND_Icpt:
                case ForwardModes.DND_Bsy:
                    cond = ForwardConditions.DND;
                    break;
                case ForwardModes.DSS:
                    isDSS = true;
                    break;
            }

            if (isDSS)
            {
                FeatureCode fc = CtiManager.GetFeatureCode(FeatureCodes.SPEEDDIAL);
                if (fc != null)
                {
                    string xferDigits = fc.AccessCode;
                    xferDigits += "6";
                    dial(xferDigits, false);
                    waitForReply();
                    CallDescriptor curCall = m_curCall;
                    if (curCall != null)
                    {
                        curCall.IsHidden = true;
                        waitForReply();
                        try
                        {
                            // Waits a full second, twice setForward's pause, before pressing
                            // XFER_PARK.
                            System.Threading.Thread.Sleep(1000);
                        }
                        catch { }
                        KeyPress(ButtonIds.XFER_PARK);
                        drop();
                        result = true;
                    }
                }
            }
            else
            {
                // answering is a fresh int array, so its single flag is 0, which clears the
                // condition.
                targets[0] = (int)cond;
                int[] answering = new int[1];
                string[] dests = new string[1];
                dests[0] = null;

                // Pass no schedule to cancel
                m_telBasic.Forward(1, targets, answering, dests, 0, out replyPending);
            }

            return result;
        }

        public bool forwardCancel()
        {
            bool result = false;

            // Only the All condition is cancelled. cancelForward returns true unless it throws, so
            // m_fwdState normally ends Inactive.
            result = cancelForward(ForwardModes.All);
            if (result)
            {
                m_fwdState = ForwardStates.Inactive;
            }

            return result;
        }

        /// <summary>
        /// Sends DND as a forward target whose code is DSS_MASK plus the DndTypes value, with
        /// enable flag 1. Idle instead sends target DSS_MASK + 1 with flag 0, which turns it off.
        /// For example, a mode whose value is 2 sends DSS_MASK + 2 enabled.
        /// </summary>
        public bool DoNotDisturb(DndTypes  mode)
        {
            bool result = false;

            lock (this)
            {
                try
                {
                    int[] forwards = new int[1];
                    int[] enable = new int[1];
                    enable[0] = 1;

                    forwards[0] = DSS_MASK + (int)mode;
                    if (mode == DndTypes.Idle)
                    {
                        forwards[0] = DSS_MASK + 1;
                        enable[0] = 0;
                    }

                    string[] dests = new string[1];
                    dests[0] = null;

                    // Set before the request, so a non-zero return code is only logged in hex.
                    // False comes only from an exception.
                    result = true;
                    int res = m_telBasic.Forward(1, forwards, enable, dests, 0, out replyPending);
                    Log("Forward {0} result {1}", mode, Convert.ToString(res, 16));
                }
                catch (Exception ex)
                {
                    Log("DoNotDisturb Error: " + ex.Message);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the digit data for message num from back. Numbers 7 and CRM_CODE get hour then
        /// minute. Numbers 1, 3, 5 and 6 get month then day. Any other number gets empty data. Each
        /// part gets a leading '0' when its value is below CRM_CODE. The string overload then keys
        /// the result.
        /// </summary>
        public void CustomMessage(int num, DateTime back)
        {
            StringBuilder sb = new StringBuilder();
            if (num == 7 || num == CRM_CODE)
            {
                if (back.Hour < CRM_CODE)
                {
                    sb.Append('0');
                }
                sb.Append(back.Hour.ToString());
                if (back.Minute < CRM_CODE)
                {
                    sb.Append('0');
                }
                sb.Append(back.Minute.ToString());
            }
            else if (num == 1 || num == 3 || num == 5 || num == 6)
            {
                if (back.Month < CRM_CODE)
                {
                    sb.Append('0');
                }
                sb.Append(back.Month.ToString());
                if (back.Day < CRM_CODE)
                {
                    sb.Append('0');
                }
                sb.Append(back.Day.ToString());
            }
            
            CustomMessage(num, sb.ToString());
        }

        /// <summary>
        /// Sets or clears the message with key presses. It presses XFER_NEXT, then the HALLMSG
        /// access code, then, for num above 0, the message number (padded below CRM_CODE) and the
        /// digits of data, then XFER_NEXT again. With num 0 or less only the access code is keyed
        /// between the two XFER_NEXT presses, which is how CancelMessage clears the message.
        /// Nothing is pressed when HALLMSG has no access code.
        /// </summary>
        public void CustomMessage(int num, string data)
        {
            lock (this)
            {
                try
                {
                    FeatureCode fc = CtiManager.GetFeatureCode(FeatureCodes.HALLMSG);
                    if (fc != null && fc.AccessCode.Length > 0)
                    {
                        // First clear the existing
                        StringBuilder sb = new StringBuilder();
                        KeyPress(ButtonIds.XFER_NEXT);
                        sb.Append(fc.AccessCode);
                        int key = 0;
                        if (num > 0)
                        {
                            if (num < CRM_CODE)
                            {
                                sb.Append('0');
                            }
                            sb.Append(num.ToString());
                            if (!String.IsNullOrEmpty(data))
                            {
                                for (int x = 0; x < data.Length; ++x)
                                {
                                    // Non-digits are dropped, so data of "12:30" contributes
                                    // "1230".
                                    if (char.IsDigit(data, x))
                                    {
                                        sb.Append(data[x]);
                                    }
                                }
                            }
                        }
                        
                        string dial = sb.ToString();
                        for (int index = 0; index < dial.Length; ++index)
                        {
                            // A character's position in DIALPAD is used as its ButtonIds value.
                            // Characters not in DIALPAD are skipped.
                            key = DIALPAD.IndexOf(dial[index]);
                            if ( key >= 0 )
                                KeyPress((ButtonIds)key);
                        }
                        KeyPress(ButtonIds.XFER_NEXT);
                    }
                }
                catch (Exception er)
                {
                    Log("CustomMessage Set Error: " + er.Message);
                }
            }
        }

        public void CancelMessage()
        {
            lock (this)
            {
                try
                {
                    Log("CancelMessage");
                    // CustomMessage takes lock(this) again, which is allowed because Monitor locks
                    // are reentrant on the same thread.
                    CustomMessage(0, string.Empty);
                }
                catch (Exception ex)
                {
                    Log("Cancel CustomMessage Error: " + ex.Message);
                }
            }
        }

        public bool ToggleBackgroundMusic()
        {
            bool result = false;

            lock (this)
            {
                // The result only says the work was queued. BGMSwitch runs later on a pool thread,
                // without lock(this), and reports failures to the log only.
                ThreadPool.QueueUserWorkItem(BGMSwitch, 0);
                result = true;
            }

            return result;
        }
		
        /// <summary>
        /// Dials the MOH access code and then looks for the call it produced. If m_curCall is
        /// already set after the reply clears, that call is used at once. Otherwise it polls every
        /// 100 ms and gives up after 51 sleeps, about five seconds. Once m_curCall is non-null and
        /// not Connected, it waits another 500 ms and takes it. The found call is hidden and marked
        /// invalid, and Drop is sent for its address, or for address 0 when none was found.
        /// </summary>
        internal void BGMSwitch(object state)
        {
            try
            {
                Log("ToggleBackgroundMusic");

                FeatureCode fc = CtiManager.GetFeatureCode(FeatureCodes.MOH);
                if (fc != null && fc.AccessCode.Length > 0)
                {
                    dial(fc.AccessCode, false);
                    waitForReply();

                    // Wait for ack from the feature code dialing.
                    int retries = 0;
                    CallDescriptor cd = m_curCall;
                    while (cd == null)
                    {
                        Thread.Sleep(100);
                        retries++;
                        if (retries > 50)  // waits 5 seconds max
                            break;
                        if (m_curCall != null && m_curCall.State != CallStates.Connected)
                        {
                            Thread.Sleep(500);
                            cd = m_curCall;
                            break;
                        }
                    }
                    int call_addr = 0;
                    if (cd != null)
                    {
                        call_addr = cd.Address;
                        cd.IsHidden = true;
                        cd.IsValid = false;
                    }

                    m_telBasic.Drop(call_addr, out replyPending);
                }
            }
            catch (Exception ex)
            {
                Log("ToggleBackgroundMusic Error: " + ex.Message);
            }
        }

        public int ProgramSpeedDial(int loc, string dest, string label)
        {
            return -1;
        }

        public SpeedDial GetSpeedDial(int loc)
        {
            return null;
        }

        public int ProgramOneTouch(int loc, string dest, bool isLineKey)
        {
            return -1;
        }

        /// <summary>
        /// Dials the NIGHT_SVC access code, or the literal default when none is configured, and
        /// waits up to about one second for m_curCall to appear. It then keys the optional password
        /// followed by the numeric value of mode, and waits two seconds. Finally it hides the call
        /// and drops it by address. The password itself is never logged.
        /// </summary>
        public void SetNightService(string password, NightServiceModes mode)
        {
            lock (this)
            {
                try
                {
                    if (password != null)
                    {
                        Log(string.Format("SetNightService to {0} with password ****", mode));
                    }
                    else
                    {
                        Log(string.Format("SetNightService to {0}", mode));
                    }

                    FeatureCode nightSvc = CtiManager.GetFeatureCode(FeatureCodes.NIGHT_SVC);
                    string dialDigits = "818"; // default
                    if (nightSvc != null)
                    {
                        dialDigits = nightSvc.AccessCode;
                    }

                    // dials access code for setting night service (or default to 818)
                    dial(dialDigits, false);
                    waitForReply();

                    // Wait for ack from the feature code dialing.
                    if (m_curCall == null)
                    {
                        for (int retries = 10; retries > 0; retries--)
                        {
                            Thread.Sleep(100);
                            if (m_curCall != null)
                                break;
                        }
                    }

                    dialDigits = string.Empty;
                    if (password != null)
                    {
                        dialDigits += password;
                    }
                    // Convert.ToInt32 gives the enum's underlying value. For example, password
                    // "1234" with a mode whose value is 2 keys "12342". A multi-digit value keys
                    // every digit.
                    int num = Convert.ToInt32(mode);
                    dialDigits += num.ToString();

                    // dials the password and one digit to toggle night service mode
                    string dialplan = DIALPAD;
                    for (int index = 0; index < dialDigits.Length; index++)
                    {
                        num = dialplan.IndexOf(dialDigits[index]);
                        // Each character's position in DIALPAD becomes the ButtonIds value that is
                        // pressed.
                        KeyPress((ButtonIds)num);
                    }
                    Thread.Sleep(2000);

                    CallDescriptor curCall = m_curCall;
                    // dropping the call, could also hang up handset instead
                    if (curCall != null)
                    {
                        curCall.IsHidden = true;
                        Thread.Sleep(500);
                        Log("Drop NightService Call");
                        // Drops by the call's own address. Without a call, the parameterless drop
                        // is used instead.
                        drop(curCall.Address);
                    }
                    else
                    {
                        Log("SetNightService:  Drop with no current call");
                        drop();
                    }
                }
                catch (Exception ex)
                {
                    Log("SetNightService Error: " + ex.Message);
                }
            }
        }

        public NightServiceModes toggleNightMode()
        {
            return NightServiceModes.ToggleNightMode;
        }

        /// <summary>
        /// A number longer than CtiManager.dialPlanLen that equals the Description of a Station key
        /// lamp is returned unchanged. Every other number goes through CtiManager.TranslateNumber,
        /// and a leading letter in that result is removed, so "X912345" becomes "912345".
        /// </summary>
        public string translateNumber(string number)
        {
            string result = number;
            bool translate = true;

            if (number.Length > CtiManager.dialPlanLen)
            {
                // Don't translate numbers that are in the directory
                foreach (KeyLamp kl in m_lamps)
                {
                    if (kl.KeyType == DeviceTypes.Station && kl.Description.Equals(number))
                    {
                        Log("CygnusDevice.TranslateNumber:  Skip translation of {0} on key {1}", number, kl.KeyNumber);
                        translate = false;
                        break;
                    }
                }
            }
            if (translate)
            {
                result = CtiManager.TranslateNumber(number);
                if (Char.IsLetter(result[0]))
                {
                    result = result.Substring(1);
                }
            }

            return result;
        }

        public string getDisplayableNumber(string number)
        {
            // Normalised with both flags false. Only results longer than CtiManager.PlanLength are
            // passed to formatPhoneNumber; shorter ones come back just normalised.
            string stripLeadingOne = CtiManager.normalizeNumber(number, false, false);
            string result = stripLeadingOne;
            if (stripLeadingOne.Length > CtiManager.PlanLength)
            {
                result = CtiManager.formatPhoneNumber(stripLeadingOne, false);
            }

            return result;
        }

        // deprecated code
        public string checkButtons()
        {
            return null;
        }
        
        // deprecated code
        public bool UpdateButtonDefinitions()
        {
            return false;
        }

        // monitor message queue from here on
        public void AddMonitor(UdpEventSource mon)
        {
            // Adding the same monitor twice is ignored and queues nothing. A new monitor causes a
            // DeviceState event with the current state. Call text is included only when a current
            // call exists and the state is not NoRing.
            if (!m_monitors.Contains(mon))
            {
                m_monitors.Add(mon);
                Log("CygnusDevice.AddMonitor {0}", mon.Receiver);
                string callData = string.Empty;
                if (m_curCall != null)
                {
                    if (m_desc.CurrentState != DeviceStates.NoRing)
                        callData = m_curCall.ToString();
                }
                QueueEvent(new DevEventArgs(this, DevEventType.DeviceState, new DeviceChangeArgs(m_desc.ID, m_desc.CurrentState, callData)));
            }
        }

        public void AddBlfMonitor(UdpEventSource mon)
        {
            // Same as AddMonitor, but for m_blfMonitors and without logging.
            if (!m_blfMonitors.Contains(mon))
            {
                m_blfMonitors.Add(mon);
                string callData = string.Empty;
                if (m_curCall != null)
                {
                    if (m_desc.CurrentState != DeviceStates.NoRing)
                        callData = m_curCall.ToString();
                }
                QueueEvent(new DevEventArgs(this, DevEventType.DeviceState, new DeviceChangeArgs(m_desc.ID, m_desc.CurrentState, callData)));
            }
        }

        public void RemoveMonitor(UdpEventSource mon)
        {
            // Removing a monitor that is not in the list does nothing.
            if (m_monitors.Contains(mon))
            {
                m_monitors.Remove(mon);
                Log("CygnusDevice.RemoveMonitor {0}", mon.Receiver);
            }
        }

        public void RemoveBlfMonitor(UdpEventSource mon)
        {
            if (m_blfMonitors.Contains(mon))
            {
                m_blfMonitors.Remove(mon);
            }
        }

        #endregion

        #region Internal Functions

        internal void Log(string msg)
        {
            LogUtil.Log(msg);
        }

        internal void Log(string msg, object arg)
        {
            LogUtil.Log(msg, arg);
        }

        internal void Log(string msg, object arg0, object arg1)
        {
            LogUtil.Log(msg, arg0, arg1);
        }

        internal void Log(string msg, object[] args)
        {
            LogUtil.Log(msg, args);
        }

		public CallDescriptor FindOfferingCall()
		{
			CallDescriptor result = null;

			// Returns the first Offering call in m_calls order, hidden or not, or null.
			foreach (CallDescriptor cd in m_calls)
			{
                if (cd.State == CallStates.Offering)
                {
                    result = cd;
                    break;
                }
			}

			return result;
		}

		public CallDescriptor FindCallByHandle(int handle)
		{
			CallDescriptor result = null;

			foreach (CallDescriptor cd in m_calls)
			{
				// First call with a matching handle, or null.
				if (cd.Handle == handle) 
				{
					result = cd;
					break;
				}
			}

			return result;
		}

		public CallDescriptor FindCallByAddress(int keyNumber, int callKind)
		{
			// Defaults to no creation, with the trunk fallback enabled.
			return FindCallByAddress(keyNumber, callKind, false, true);
		}

		/// <summary>
		/// Resolves a key number and call kind in up to four steps. It checks the consult call,
		/// then m_calls by address, then a trunk match through m_telBasic, and finally calls
		/// AddCall when create is set. A negative callKind matches any kind in the first two steps.
		/// </summary>
		public CallDescriptor FindCallByAddress(int keyNumber, int callKind, bool create, bool checkTrunk)
		{
			CallDescriptor result = null;

			if (m_consultCall != null && m_consultCall.Address == keyNumber)
			{
				if (callKind < 0 || m_consultCall.Kind == callKind)
				{
					result = m_consultCall;
				}
			}

			if (result == null)
			{
				foreach (CallDescriptor cd in m_calls)
				{
					if (cd.Address == keyNumber)
					{
						if (callKind < 0 || callKind == cd.Kind)
						{
							result = cd;
							break;
						}
					}
				}
			}

			if (result == null)
			{
                if (checkTrunk)
                {
                    int trunk = 0;
				    // The return code is ignored. A trunk of 0 or less skips the fallback.
				    m_telBasic.GetCallInfoStateTrunk(keyNumber, callKind, out trunk);
                    if (trunk > 0)
                    {
				        foreach (CallDescriptor cd in m_calls)
				        {
					        // A visible call on the same trunk under a different key is taken as
					        // this call. This loop has no break, so when several calls match, the
					        // last one in m_calls is returned.
					        if (cd.Trunk == trunk && !cd.IsHidden && cd.Address != keyNumber)
					        {
						        result = cd;
						        Log("FindCallByAddress Reusing call {0} for key {1}", result, keyNumber);
						        // Handset call that has not been identified for this key yet
						        if (result.Address == 0 || result.Address == 250 || result.Address == 251)
						        {
							        // True whenever reached, since the loop only admits calls
							        // whose address differs from keyNumber.
							        if (result.Address != keyNumber)
							        {
								        // Right answer - update the existing cd
								        Log("FindCallByTrunk change address from {0} to {1}", result.Address, keyNumber);
								        // Rebinds the call to this key and kind, then reads the
								        // switch's state for the key. A changed state is applied
								        // and published, and an Unknown state also hides the call.
								        result.Address = keyNumber;
								        result.Kind = callKind;
                                        int state = 0;
                                        m_telBasic.GetCallState(keyNumber, callKind, out state);
                                        CallStates newState = (CallStates)state;
								        if (newState != result.State)
								        {
									        Log("FindCallByTrunk:  Change call state to {0} for {1}", newState, result);
									        result.State = newState;
									        if (newState == CallStates.Unknown)
                                                result.IsHidden = true;
									        QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(result)));
								        }
							        }
						        }
					        }
				        }
				    }
                }
			}

			if (create && result == null)
			{
				// Runs only when every lookup failed and the caller asked for creation.
				result = AddCall(keyNumber, callKind);
			}

			return result;
		}

		/// <summary>
		/// Scans for calls on the same trunk as check but with a different handle. Each match other
		/// than pendingCall takes check's state, and gets a CallState event when it is visible and
		/// the state changed. The first visible match is returned. Hidden matches are updated but
		/// the loop goes on past them.
		/// </summary>
		protected internal virtual CallDescriptor FindDuplicateCall(CallDescriptor check)
		{
			CallDescriptor result = null;

			foreach (CallDescriptor cd in m_calls)
			{
				if (cd.Trunk == check.Trunk && cd.Handle != check.Handle)
				{
					if (cd == pendingCall)
					{
						Log("CygnusDevice.FindDuplicateCall:  Ignore pending call {0}", cd);
					}
					else
					{
						if (cd.State != check.State)
						{
							cd.State = check.State;
							if (!cd.IsHidden)
							{
								Log("CygnusDevice.FindDuplicateCall:  Queue call state event for {0}", cd);
								QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(cd)));
							}
						}
					}
					if (!cd.IsHidden)
					{
						result = cd;
						break;
					}
				}
			}

			return result;
		}

        internal KeyLamp FindLamp(int key)
        {
            KeyLamp result = null;

            // Linear search by key number. Returns null when no lamp has that key.
            for (int index = 0; index < m_lamps.Count; index++)
            {
                if (m_lamps[index].KeyNumber == key)
                {
                    result = m_lamps[index];
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Polls replyPending every 100 ms and gives up after 101 sleeps, about ten seconds.
        /// Returns whether replyPending reached zero or below. The callers here ignore the result
        /// and carry on either way.
        /// </summary>
        internal bool waitForReply()
		{
			int retry = 100;
			while (replyPending > 0)
			{
				Thread.Sleep(100);  // wait for replyPending to clear ... hopefully quickly
				retry--;
				if (retry < 0)
				{
					break;
				}
			}
			return replyPending <= 0;
		}

		internal void ClearIdleCalls()
		{
			CallDescriptorList removed = null;
			// Idle and Disconnected calls are collected first and deleted afterwards, so m_calls
			// is not changed while it is being indexed.
			for (int index = 0; index < m_calls.Count; index++)
			{
                if (m_calls[index].State == CallStates.Idle
                  || m_calls[index].State == CallStates.Disconnected)
                {
					if (removed == null)
						removed = new CallDescriptorList();
					removed.Add(m_calls[index]);
				}
			}
			if (removed != null)
			{
				foreach (CallDescriptor cd in removed)
				{
					DeleteCall(cd);
				}
			}

			// Runs even when nothing was deleted.
			UpdateFeatureMask(true);
		}

		/// <summary>
		/// state is the DateTime of the state change that scheduled this run. After a one-second
		/// wait, m_confCall's state is reread only if its LastStateChangeTime still equals that
		/// time, meaning no later event has touched it. A CallState event is published when the
		/// switch reports a different state. A non-zero code from GetCallState leaves the call
		/// alone.
		/// </summary>
		internal void ConfDebounce(object state)
		{
			Thread.Sleep(1000);  // wait for the conferenced call's real state to show
            lock (CtiLock)
			{
                if (m_confCall != null)
                {
                    DateTime sent = (DateTime)state;
                    if (sent.Equals(m_confCall.LastStateChangeTime))
                    {
                        int code;
                        int state2 = 0;
                        code = m_telBasic.GetCallState(m_confCall.Address, m_confCall.Kind, out state2);
                        if (code == 0)
                        {
                            CallStates newState = (CallStates)state2;
                            if (newState != m_confCall.State)
                            {
                                Log("ConfDebounce:  Conference call {0} state changed to {1}", m_confCall, newState);
                                m_confCall.State = newState;
                                QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(m_confCall)));
                            }
                        }
                    }
                    else
                    {
                        Log("ConfDebounce:  Another event changed the state of {0}", m_confCall);
                    }
                }
                else
                {
                    Log("ConfDebounce:  m_confCall was cleared");
                }
			}
		}

		/// <summary>
		/// After a one-second wait, acts only if confPending is still set, and clears it. A passed
		/// call that is hidden in Unknown state is shown again as Connected and published. If
		/// something else cleared confPending first, nothing changes.
		/// </summary>
		internal void ConfWait(Object state)
		{
			Thread.Sleep(1000);  // wait for the conferenced call's setup to complete
            lock (CtiLock)
			{
                if (confPending)
                {
                    confPending = false;
                    CallDescriptor susCall = state as CallDescriptor;
                    if (susCall != null && susCall.IsHidden && (int)susCall.State == (int)CallStates.Unknown)
                    {
                        Log("CygnusDevice.CallWait:  Unhide call {0}", susCall);
                        susCall.IsHidden = false;
                        susCall.State = CallStates.Connected;
                        QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(susCall)));
                    }
                }
                else
                {
                    Log("ConfWait:  confPending was cleared");
                }
			}
		}

		/// <summary>
		/// Watches pendingCall for about one second in ten 100 ms polls. A state value equal to
		/// DSS_MASK is logged as parked; the call is cleared from pendingCall and the feature mask
		/// refreshed. Otherwise, under CtiLock, an Idle pending call is deleted and any other call
		/// is kept but stops being pending. pendingCall is null on every exit.
		/// </summary>
		internal void DeleteWait(object state)
		{
			try
			{
				CallDescriptor parkedCall;
				for (int i = 10; i > 0; i--)
				{
					Thread.Sleep(100);  // the call stack must be serviced
					parkedCall = pendingCall;
					if (parkedCall == null)
						break;
					if ((int)parkedCall.State == DSS_MASK)
					{
						Log("DeleteWait:  Pending call {0} was parked", parkedCall);
						pendingCall = null;
						UpdateFeatureMask(true);
						return;
					}
				}

				lock (CtiLock)
				{
					parkedCall = pendingCall;
					if (parkedCall != null)
					{
						if (parkedCall.State == CallStates.Idle)
						{
							Log("DeleteWait:  Delete pending call {0}", parkedCall);
							DeleteCall(parkedCall);
						}
						else
						{
							Log("DeleteWait:  Leave call {0}", parkedCall);
							pendingCall = null;
						}
					}
					else
					{
						Log("DeleteWait:  Pending call was cleared");
					}
				}
			}
			catch(Exception ex)
			{
				Log("DeleteWait Error: {0}", ex.Message);
			}
			pendingCall = null;
		}

		/// <summary>
		/// After one second, acts only on a call still in Unknown state. It hides the call when its
		/// previous state was Connected, Alerting or DialTone, or when it is valid and is either
		/// not a child call or no conference is pending. Otherwise it leaves the call visible.
		/// Either way the feature mask is refreshed and a CallState event is queued. Hiding the
		/// current call also clears m_curCall. This helper locks this, not CtiLock.
		/// </summary>
		internal void UnknownWait(object state)
		{
			Thread.Sleep(1000);  // wait for possibly reused call to become valid before hiding this call
			CallDescriptor unkCall;
			lock (this)
			{
				unkCall = state as CallDescriptor;
				if (unkCall != null && (int)unkCall.State == (int)CallStates.Unknown)
				{
					if (unkCall.PreviousState == CallStates.Connected
					 || unkCall.PreviousState == CallStates.Alerting || unkCall.PreviousState == CallStates.DialTone
                     || unkCall.IsValid && (!unkCall.IsChildCall || !confPending))
					{
						Log(string.Format("Hiding call {0} in Unknown state with previous state of {1}", unkCall.ToString(), unkCall.PreviousState));
						unkCall.IsHidden = true;
						if (unkCall == m_curCall)
							m_curCall = null;
					}
					else
					{
						Log("CygnusDevice.UnknownWait: Not hiding call {0}", unkCall);
					}
					UpdateFeatureMask(false);
					QueueEvent(new DevEventArgs(this, DevEventType.CallState, new CallStateArgs(unkCall)));
				}
			}
		}

		/// <summary>
		/// After 100 ms, deletes a conference call that has no child calls and is not in
		/// Conferenced state. The m_calls.Contains check skips a call that has already been
		/// removed.
		/// </summary>
		private void QueuedDeleteCall(object state)
		{
			CallDescriptor disco = state as CallDescriptor;
			try
			{
				if (disco != null)
				{
					Thread.Sleep(100);
                    if (disco.ChildCallCount == 0 && disco.State != CallStates.Conferenced && disco.IsConferenceCall && m_calls.Contains(disco))
					{
						Log("QueuedDeleteCall: Force delete of conference call " + disco);
						DeleteCall(disco);
					}
				}
			}
			catch (Exception ex)
			{
				Log("QueuedDeleteCall Error: " + ex.Message);
			}
		}
        
        #endregion
    }
}
