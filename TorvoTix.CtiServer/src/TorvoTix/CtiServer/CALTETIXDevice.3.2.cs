/*
 * Implements a telephony device's client-facing interface, which covers reporting call and lamp
 * state, registering event monitors, and driving answer, dial, drop and transfer on the underlying
 * line and call objects. Call-control methods serialize on lock(this) and share the fields
 * m_CurrentCall, m_ActiveCall, m_ConsultCall, m_XfrCall and m_Calls, plus replyPending, which each
 * operation sets from a positive call result before waitForReply is used. Transfer is a two-step
 * sequence: setupTransfer records the call being transferred, waits for a consult call, dials it
 * and queues ConsultWait on the thread pool to finish tagging that call, and completeTransfer
 * later joins the two calls and clears both references. Park linkage ties a local call to another
 * device's call so its park location appears here until RemoveParkLinkage clears it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MimeVio;
using BraviRia;
using TorvoTix.UdpEvent;
using ElriNia;
using Vision.Data;
using Localization;

namespace TorvoTix.CtiServer
{
    public partial class CALTETIXDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler , ILineListener, IPhoneListener, IVoiceMail 
    {
        /// <summary>
        /// Chooses the local call to link: the active call, else the current call, else the only
        /// call when exactly one exists. With no calls, or with several calls and neither active
        /// nor current set, nothing is linked and false is returned. Any earlier linkage is ended
        /// first by forcing the old originator call to IDLE and telling its device. The
        /// originator's park location is then applied through SetParked. Exceptions are logged and
        /// also yield false.
        /// </summary>
        public virtual bool CreateParkLinkage (CALTETIXDevice originator, ICall origCall)
        {
            bool rc = false;

            try
            {
                // Cleared up front so a failed attempt leaves no stale local call for
                // RemoveParkLinkage to reset.
                m_localParkCall = null;

                if (m_Calls.Count > 0)
                {
                    // Determine which call to link
                    if (m_ActiveCall != null)
                    {
                        m_localParkCall = m_ActiveCall;
                    }
                    else if (m_CurrentCall != null)
                    {
                        m_localParkCall = m_CurrentCall;
                    }
                    else if (m_Calls.Count == 1)
                    {
                        m_localParkCall = (ICall)m_Calls[0];
                    }

                    if (m_localParkCall != null)
                    {
                        // The previous originator's call is forced idle on its own device before
                        // the references are replaced, so that device does not keep showing a
                        // linked call.
                        if (m_parkOriginator != null && m_parkOrigCall != null)
                        {
                            log(String.Format("CaltetixDevice.CreateParkLinkage:  Force removal of linked call {0} for {1}", m_parkOrigCall, m_parkOriginator.Descriptor.Number), true);
                            m_parkOrigCall.State = CallStates.IDLE;
                            m_parkOriginator.callStateChange(m_parkOrigCall, CallStates.IDLE, 0, 0);
                        }

                        m_parkOriginator = originator;
                        m_parkOrigCall = origCall;

                        // SetParked only acts on a phone whose current call is connected, so this
                        // can change nothing while the method still returns true.
                        if (!String.IsNullOrEmpty(origCall.ParkLocation))
                        {
                            SetParked(origCall.ParkLocation);
                        }

                        log(String.Format("CaltetixDevice.CreateParkLinkage:  Created linkage to originator call " + m_parkOrigCall.ToString()), true);
                        rc = true;
                    }
                    else
                    {
                        log("CreateParkLinkage:  Unable to find local call for originator " + origCall.ToString(), true);
                    }
                }
            }
            catch (Exception e)
            {
                log("Exception creating Park linkage: " + e.Message, true);
            }

            return rc;
        }

        /// <summary>
        /// Safe to call with no linkage: the park location is cleared only when a local call was
        /// linked, all three references are nulled, and the feature mask is recomputed either way.
        /// </summary>
        public virtual void RemoveParkLinkage()
        {
            if (m_localParkCall != null)
            {
                m_localParkCall.Descriptor.ParkLocation = String.Empty;
            }

            m_localParkCall = null;
            m_parkOrigCall = null;
            m_parkOriginator = null;
            UpdateFeatureMask(true);
        }

        // Methods required for implementation of SelteLioDevice Interface

        public virtual CtiUser CurrentUser
        {
            get { return m_curUser; }
            set { m_curUser = value; }
        }

		public virtual DeviceDescriptor Descriptor
		{
			get { return m_desc; }
			set { m_desc = value; }
		}

        public virtual int DeviceID
        {
            get { return m_desc.ID; }
        }

        public virtual string DeviceName
        {
            get { return m_desc.Name;  }
        }

		public virtual TelephonyFeatures SupportedFeatures
        {
			get { return m_SupportedFeatures; }
        }

		/// <summary>
		/// Reading the mask also stamps lastContact, so a client polling features counts as recent
		/// contact.
		/// </summary>
		public virtual TelephonyFeatures FeatureMask
        {
			get { 
                this.lastContact = DateTime.Now;
                return m_FeatureMask; 
            }
        }

		/// <summary>
		/// Returns null when there is no current call; the active, consult, conference and transfer
		/// getters below follow the same pattern over their own fields.
		/// </summary>
		public virtual CallDescriptor CurrentCall
        {
			get { 
                if (m_CurrentCall != null) 
                { 
                    return m_CurrentCall.Descriptor; 
                } 

                return null; 
            }
        }

		public virtual CallDescriptor ActiveCall
        {
			get { 
                if (m_ActiveCall != null) 
                { 
                    return m_ActiveCall.Descriptor; 
                } 

                return null; 
            }
        }

		public virtual CallDescriptor ConsultCall
        {
			get { 
                if (m_ConsultCall != null) 
                { 
                    return m_ConsultCall.Descriptor; 
                } 

                return null; 
            }
        }

		public virtual CallDescriptor ConferenceCall
        {
			get { 
                if (m_ConfCall != null) 
                { 
                    return m_ConfCall.Descriptor; 
                } 

                return null; 
            }
        }

        public virtual CallDescriptor TransferCall
        {
            get
            {
                if (m_XfrCall != null)
                {
                    return m_XfrCall.Descriptor;
                }

                return null;
            }
        }

        public virtual int CallCount
        {
            get { return m_Calls.Count; }
        }

        public virtual ForwardStates ForwardState
        {
            get { return m_fwdState; }
        }

        public virtual int LineKeyCount
        {
            get { return lineKeyCount; }
        }

        public virtual int ButtonCount
        {
            get { return buttonCount; }
        }

        public virtual int SpeedDialCount
        {
            get { return 0;  }
        }

        /// <summary>
        /// Builds a new list on each read from entries at index 28 onward, renumbering so that key
        /// 28 becomes 1 (28 - 28 + 1) and key 30 becomes 3. Only the key number, type and
        /// description are carried over. An empty or null source gives an empty list.
        /// </summary>
        public virtual List<KeyLamp> LocalLamps
        {
            get 
            { 
                List<KeyLamp> retlamps = new List<KeyLamp>();
                if (m_localLamps != null && m_localLamps.Count > 0)
                {
                    for (int i = 28; i < m_localLamps.Count; i++)
                    {
                        KeyLamp l = new KeyLamp();
                        l.KeyNumber = m_localLamps[i].KeyNumber - 28 + 1;
                        l.KeyType = m_localLamps[i].KeyType;
                        l.Description = m_localLamps[i].Description;
                        retlamps.Add(l);
                    }
                }
                return retlamps; 
            }
        }

        /// <summary>
        /// Returns a new list on each read, so callers can add to or remove from it without
        /// changing m_extLamps itself.
        /// </summary>
        public virtual List<KeyLamp> ExtendedLamps
        {
            get 
            { 
                List<KeyLamp> retlamps = new List<KeyLamp>();
                if (m_extLamps != null && m_extLamps.Count > 0)
                {
                    for (int i = 0; i < m_extLamps.Count; i++)
                    {
                        retlamps.Add(m_extLamps[i]);
                    }
                }
                return retlamps; 
            }
        }

        public string CurrentDisplay
        {
            get { return lastDisplay; }
        }

        /// <summary>
        /// Without a phone object or with phone monitoring off, ringing cannot be observed and the
        /// result is true. Otherwise the checks are tried in order: either flash mode on BIG_LED,
        /// then the answer key's lamp when ansKey is set, and only when ansKey is 0 the display
        /// text. Because this is an else-if chain, a configured but non-flashing answer key means
        /// the display is never consulted. Any exception is logged and reported as false.
        /// </summary>
        internal bool IsAlerting
        {
            get 
            {
                try
                {
                    if (m_Phone == null || !CtiManager.monitorPhones)
                    {
                        // If we aren't monitoring phones, then we can't tell if ringing
                        // so always return true;
                        return true;
                    }
                    else
                    {
                        bool alerting = false;
                        LampModes state = (LampModes)getLamp(BIG_LED);
                        if (state == LampModes.FLASH_FAST || state == LampModes.FLASH_SLOW)
                        {
                            alerting = true;
                        }
                        else if (ansKey > 0)
                        {
                            state = (LampModes)getLamp(ansKey);
                            if (state == LampModes.FLASH_FAST || state == LampModes.FLASH_SLOW)
                            {
                                alerting = true;
                            }
                        }
                        else if (lastDisplay != null)
                        {
                            // Substring match, so a display reading "TRANSFER" counts as alerting
                            // through "TRANS".
                            if (lastDisplay.IndexOf("RING") >= 0 || lastDisplay.IndexOf("CALL") >= 0 ||
                                lastDisplay.IndexOf("TRANS") >= 0)
                            {
                                alerting = true;
                            }
                            else
                            {
                                log(String.Format("CaltetixDevice:  Leaving device idle with Offering call {0}", m_CurrentCall.Descriptor));
                            }
                        }

                        return alerting;
                    }
                }
                catch (Exception e)
                {
                    this.log(String.Format("CaltetixDevice.IsAlering Error: {0}", e.Message), true);
                }

                return false;
            }
        }

        /// <summary>
        /// Hook state cannot be read here, so this always reports on-hook.
        /// </summary>
        public bool IsOffhook
        {
            get 
            {
                return false;
            }
		}

        public bool IsOpen
        {
            get { return m_open; }
            set { m_open = value; }
        }

        /// <summary>
        /// Online only means a line object is attached, not that the line is in service.
        /// </summary>
        public bool IsOnline
        {
            get { return m_Line != null; }
        }

        /// <summary>
        /// Acts only on a PHONE device whose current call is CONNECTED. The case-insensitive
        /// compare means setting the same orbit again, e.g. "p1" over "P1", returns false and
        /// changes nothing. Otherwise the orbit is written to the call, the device becomes PARKED
        /// and the feature mask is refreshed, and only then is true returned.
        /// </summary>
        public bool SetParked(string orbit)
        {
            bool rc = false;

            if (m_desc.DeviceType == DeviceTypes.PHONE)
            {
                if (m_CurrentCall != null && m_CurrentCall.State == CallStates.CONNECTED)
                {
                    if (String.Compare(orbit, m_CurrentCall.ParkLocation, true) == 0)
                    {
                        log(String.Format("CaltetixDevice.SetParked({0}) location already set for call {1}", orbit, m_CurrentCall), true);
                    }
                    else
                    {
                        log(String.Format("CaltetixDevice.SetParked({0}) location for call {1}", orbit, m_CurrentCall), true);
                        m_CurrentCall.Descriptor.ParkLocation = orbit;
                        m_desc.CurrentState = DeviceStates.PARKED;
                        rc = true;
                        UpdateFeatureMask(true);
                    }
                }
            }

            return rc;
        }

        public bool CanControlHook
        {
            get 
            { 
                // We don't know if we can control the hook  
                return false;
            }
        }

        public bool RtpEncrypted
        {
            get
            {
                // Not supported
                return false;
            }
        }

        public bool IsMsgWaiting
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The preference is stored either way. The return only reports whether a headset key is
        /// configured, because answer and dial press the headset key only when autoHeadset is set
        /// and headsetKey &gt; 0.
        /// </summary>
        public bool SetUseHeadset(bool headset) 
        { 
            bool rc = false;

            try
            {
                autoHeadset = headset;
                rc = headsetKey > 0;
            }
            catch (Exception e)
            {
                log("CaltetixDevice.SetUseHeadset Error: " + e.Message);
            }

            return rc; 
        }

        /// <summary>
        /// Volume is not available on this device: reads give -1 and writes are discarded.
        /// </summary>
        public int Volume
        {
            get { return -1; }
            set { }
        }

        public int HeadsetKey
        {
            get { return headsetKey; }
        }

        public bool ShowAllInbound
        {
            get { return m_showAll;  }
            set { m_showAll = value; }
        }

        /// <summary>
        /// Audio device IDs are not available here, so both wave getters report -1.
        /// </summary>
        public int WaveInID
        {
            get
            {
                int waveid = -1;

                return waveid;
            }
        }

        public int WaveOutID
        {
            get
            {
                int waveid = -1;

                return waveid;
            }
        }

        /// <summary>
        /// Reads true only when both this device's flag and the global telephony setting are on, so
        /// setting true can still read back false.
        /// </summary>
        public bool UseBlindTransfer
        {
            get
            {
                return m_useBlindTransfer && CtiManager.TelephonySettings.UseBlindTransfer;
            }

            set
            {
                m_useBlindTransfer = value;
            }
        }

        // Methods required for implementation of DeviceEventHandler Interface
        public virtual void AddMonitor(UdpEventSource mon)
        {
            lock (m_monitors)
            {
                try
                {
                    if (!m_monitors.Contains(mon))
                    {
                        m_monitors.Add(mon);
                        string xfr = String.Empty;
                        if (m_CurrentCall != null && m_desc.CurrentState != DeviceStates.IDLE)
                        {
                            xfr = m_CurrentCall.Descriptor.ToIniString();
                        }
                        mon.QueueEvent(new DeviceChangeArgs(m_desc.ID, m_desc.CurrentState, xfr, m_desc.CurrentCall));
                    }
                }
                catch (Exception e)
                {
                    log("CaltetixDevice.AddMonitor Error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Removing a monitor that was never added does nothing.
        /// </summary>
        public virtual void RemoveMonitor(UdpEventSource mon)
        {
            lock (m_monitors)
            {
                try
                {
                    if (m_monitors.Contains(mon))
                    {
                        m_monitors.Remove(mon);
                    }
                }
                catch (Exception e)
                {
                    log("CaltetixDevice.RemoveMonitor Error: " + e.Message);
                }
            }
        }

        // Method required for implementation of BlfHandler Interface
        public virtual void AddBlfMonitor(UdpEventSource mon)
        {
            lock (m_blfMonitors)
            {
                try
                {
                    if (!m_blfMonitors.Contains(mon))
                    {
                        m_blfMonitors.Add(mon);
                        string xfr = String.Empty;
                        if (m_CurrentCall != null && m_desc.CurrentState != DeviceStates.IDLE)
                        {
                            xfr = m_CurrentCall.Descriptor.ToIniString();
                        }
                        mon.QueueEvent(new DeviceChangeArgs(m_desc.ID, m_desc.CurrentState, xfr, m_desc.CurrentCall));
                    }
                }
                catch (Exception e)
                {
                    log("CaltetixDevice.AddBlfMonitor Error: " + e.Message);
                }
            }
        }

        public virtual void RemoveBlfMonitor(UdpEventSource mon)
        {
            lock (m_blfMonitors)
            {
                try
                {
                    if (m_blfMonitors.Contains(mon))
                    {
                        m_blfMonitors.Remove(mon);
                    }
                }
                catch (Exception e)
                {
                    log("CaltetixDevice.RemoveBlfMonitor Error: " + e.Message);
                }
            }
        }

        /*
         * Return the name associated with the passed address
         * 
         */
        public virtual string GetNameForAddress(int addr)
        {
            string name = addr.ToString();

            if (addr == 50 || addr == 49 || addr == 0)
            {
                name = primaryName;
            }

            return name;
        }

        /*
         * answer the Current Call if its state is OFFERING
         * 
         */
        public virtual void answer()
        {
            lock (this)
            {
                ICall call = null;
                if (m_CurrentCall != null && m_CurrentCall.State == CallStates.OFFERING)
                {
                    call = m_CurrentCall;
                }
                else
                {
                    // see if any call is ringing
                    call = findOfferingCall();
                }

                if (call != null)
                {
                    answer(call);
                }
            }
        }

        /// <summary>
        /// An unknown handle is ignored without logging.
        /// </summary>
        public virtual void answer(int callHandle)
        {
            ICall call = findCallByHandle(callHandle);
            if (call != null)
            {
                answer(call);
            }
        }

        /// <summary>
        /// For an OFFERING call, a connected active call is put on hold first, followed by a wait
        /// for the reply and 100 ms. The call is then answered by one of three routes: an
        /// emergency-key button press, a line-key press found by lamp lookup, or the call's own
        /// answer. A call now UNKNOWN that was OFFERING before is picked up by going off-hook and
        /// dialing a directed-answer code. Calls in any other state are left alone. Exceptions are
        /// logged.
        /// </summary>
        public virtual void answer(ICall call)
        {
            lock (this)
            {
                try
                {
                    bool doHold = false;

                    int retval = 0;

                    if (call.State == CallStates.OFFERING)
                    {
                        if (m_ActiveCall != null && m_ActiveCall.State == CallStates.CONNECTED)
                        {
                            doHold = true;
                        }

                        if (doHold)
                        {
                            log("Holding current call " + m_ActiveCall);
                            hold(m_ActiveCall);
                            waitForReply();
                            Thread.Sleep(100);
                        }

                        log("Answering call " + call + " on Address " + call.getAddress());

                        // Address and key numbers map as address = emgKey - 27. For example,
                        // emgKey 30 matches address 3 and presses button id 49 + 2 = 51. The
                        // emgKey > 0 test keeps an unset key from matching.
                        if (call.Address == (this.emgKey-28+1) && this.emgKey > 0)
                        {
                            // For Emergency Key, simulate press of the button
                            ButtonIds key = (ButtonIds)(49 + (emgKey - 28));
                            log(String.Format("Answer via Emergency Key button press: {0}", key));
                            this.KeyPress(key);
                            if (autoHeadset && headsetKey > 0)
                            {
                                log("answer:  Press headset key");
                                keyPress(this.headsetKey);
                            }
                        }
                        else
                        {
                            bool doAnswer = true;

                            // Try Key Answer first but don't care if fails
                            if (CtiManager.keyAnswer )
                            {
                                // Lookup by Virtual Extension...
                                KeyLamp lamp = FindLamp(call.Address + 27);
                                if (lamp != null && lamp.KeyType == DeviceTypes.LINEKEY)
                                {
                                    ButtonIds key = (ButtonIds)(49 + (lamp.KeyNumber - 28));
                                    log(String.Format("Answer using virtual extension key press {0}/{1}", key, lamp.Description));
                                    this.KeyPress(key);
                                    // When a key press is used, the API answer is skipped; the key
                                    // press result is not checked.
                                    doAnswer = false;
                                    if (autoHeadset && headsetKey > 0)
                                    {
                                        log("answer:  Press headset key");
                                        keyPress(this.headsetKey);
                                    }
                                }
                            }

                            if (doAnswer)
                            {
                                // A positive result means the request was accepted; the headset
                                // key is then pressed if auto-headset is on. Zero or negative
                                // results are only logged.
                                retval = call.answer(null);

                                if (retval > 0)
                                {
                                    if (autoHeadset && headsetKey > 0)
                                    {
                                        log("answer:  Press headset key");
                                        keyPress(this.headsetKey);
                                    }
                                }
                                else
                                {
                                    log("Answer failed: 0x" + Convert.ToString(retval, MAX_FUNC_LEDS));
                                }
                            }
                        }
                    }
                    else if (call.State == CallStates.UNKNOWN && call.PreviousState == CallStates.OFFERING)
                    {
                        // newCall(true) takes the line off-hook. Pickup is tried only when that
                        // yields DIALTONE and the original call has a called ID to aim at.
                        log("Answering call " + call + " on Address " + call.getAddress() + " in Unknown state via offhook");
                        ICall newcall = newCall(true);

                        if (newcall.State == CallStates.DIALTONE && call.Descriptor.CalledID != null && 
                            call.Descriptor.CalledID.Length > 0)
                        {
                            // Attempt to "Directed Answer" ... this method is less ideal since
                            // the originator will be rerouted and lost vmail...
                            // BUT IT WORKS
                            if (autoHeadset && headsetKey > 0)
                            {
                                log("answer:  Press headset key");
                                keyPress(this.headsetKey);
                            }

                            FeatureCode fc = CtiManager.GetFeatureCode(FeatureCodes.DIRECTED_ANSWER);
                            if (fc != null)
                            {
                                // Keeps only as many trailing digits as our extension has. For
                                // example, extension "2105" and called ID "5552105" give "2105",
                                // which is then prefixed with the feature's access code. With no
                                // directed-answer feature configured, nothing is dialed.
                                string pickupcode = call.Descriptor.CalledID;
                                // Clip called ID to just be our extension
                                if (pickupcode.Length > m_desc.Number.Length)
                                {
                                    pickupcode = pickupcode.Substring(pickupcode.Length-m_desc.Number.Length);
                                }

                                pickupcode = fc.AccessCode + pickupcode;

                                log("Attempting answer via directed pickup");
                                newcall.dial(pickupcode, 0);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    log("Answer Error: " + e.Message);
                }
            }
        }


        /// <summary>
        /// Asks the line to create a call; any failure, including a missing line object, is logged
        /// rather than thrown.
        /// </summary>
        public virtual void NewCall()
        {
            // This call doesn't make sense in this environment
            try
            {
                this.m_Line.createCall(true);
            }
            catch (Exception e)
            {
                log("CaltetixDevice.NewCall Error: " + e.Message);
            }
        }

        /*
        * Dial the Destination number
        * 
        */
        public virtual void dial(string dest)
        {
            bool translate = true;

            // Force no translation if first char is a letter
            if (Char.IsLetter(dest[0]))
            {
                translate = false;
            }

            // Return value is ignored
            dial(dest, translate);
        }

        /// <summary>
        /// Requires the DIAL bit in the feature mask; without it, null is returned at once. The
        /// destination is translated when asked and falls back to the raw text. The method dials on
        /// the current call when it is not offering. Otherwise, on IPK2 it unholds an internally
        /// held call and builds a consult call from it; with auto-headset it presses the headset
        /// key to get dial tone. If still no call exists, it asks the line to make one. It returns
        /// the resulting call, or null on failure.
        /// </summary>
        public virtual ICall dial(string dest, bool translate)
        {
            ICall call = null;

            lock (this)
            {
                try
                {
                    if ((m_FeatureMask & TelephonyFeatures.DIAL) == TelephonyFeatures.DIAL)
                    {
                        string trans = null;
                        if (translate)
                        {
                            trans = translateNumber(dest);
                        }

                        // If no translation, or no translation found, just use dest as is.
                        if (trans == null || trans.Length == 0)
                        { 
                            trans = dest; 
                        }

                        // Commas are removed when the global setting forbids them, e.g.
                        // "9,,5551234" becomes "95551234".
                        if (!CtiManager.AllowCommas && trans.IndexOf(',') >= 0)
                        {
                            string newdest = String.Empty;
                            for (int i = 0; i < trans.Length; i++)
                            {
                                if (trans[i] != ',')
                                {
                                    newdest += trans.Substring(i, 1);
                                }
                            }
                            trans = newdest;
                        }

                        if (m_CurrentCall != null && m_CurrentCall.State != CallStates.OFFERING)
                        {
                            call = m_CurrentCall;
                            log("CaltetixDevice.Dial using call " + call.Descriptor.ToString());
                        }

                        if (call == null)
                        {
                            // Check if there is a call to unhold (IPK2) first to setup a fake consult
                            if (m_IPK2 && this.internalHold != null)
                            {
                                ICall xfrcall = this.internalHold;
                                unhold(xfrcall);
                                for (int i = 20; i > 0; i--)
                                {
                                    if (xfrcall.State == CallStates.CONNECTED)
                                    {
                                        break;
                                    }
                                    Thread.Sleep(100);
                                }

                                if (xfrcall.State == CallStates.CONNECTED)
                                {
                                    this.fakeConsult = true;
                                    if (setupTransfer(String.Empty, false) != null)
                                    {
                                        call = m_ConsultCall;
                                    }
                                    if (call == null)
                                    {
                                        log("Unable to setup transfer from internal held call " + xfrcall.ToString());
                                    }
                                }
                                else
                                {
                                    log("Unable to unhold internal call " + xfrcall.ToString());
                                    call = newCall();
                                }
                            }
                            else if (autoHeadset && headsetKey > 0)
                            {
                                bool pressHeadsetKey = true;

                                // A headset lamp that is already steadily on means the set is
                                // already off-hook, so pressing again is skipped. After a press,
                                // the code polls up to 10 times at 100 ms for a current call in
                                // DIALTONE.
                                KeyLamp lamp = FindLamp(this.headsetKey);
                                if (lamp != null && lamp.Pattern == LampPattern.CONSTANT_ON)
                                {
                                    pressHeadsetKey = false;
                                }

                                // No need to new call, just press headset key as that should trigger
                                // an offhook reaction
                                if (pressHeadsetKey)
                                {
                                    log("dial:  Press headsetKey to get dialtone call");
                                    keyPress(this.headsetKey);

                                    for (int i = 10; i > 0; i--)
                                    {
                                        if (m_CurrentCall != null && m_CurrentCall.State == CallStates.DIALTONE)
                                        {
                                            call = m_CurrentCall;
                                            break;
                                        }

                                        Thread.Sleep(100);
                                    }
                                }
                                else
                                {
                                    log("dial:  Headset lamp already on");
                                }
                            }
                        }

                        if (call != null)
                        {
                            // The called ID is forced only when still empty, and it is derived
                            // from the untranslated dest, not the dialed string. Destinations
                            // starting with a letter are left alone.
                            if (Char.IsLetter(dest[0]))
                            {
                                log("Don't Force Called ID for " + dest);
                            }
                            else if (String.IsNullOrEmpty(call.Descriptor.CalledID))
                            {
                                ((MimeVio.CCall)call).forceID(getDisplayableNumber(dest, true));
                            }

                            // A positive dial result is kept in replyPending for the wait below;
                            // zero or negative counts as failure and nulls the returned call.
                            replyPending = call.dial(trans, 0);

                            log("Dialed " + trans, true);
                            if (replyPending <= 0)
                            {
                                log(String.Format("Dial Error: {0}", Convert.ToString(replyPending, MAX_FUNC_LEDS)), true);
                                call = null;
                            }
                            else
                            {
                                log("Dial returned " + Convert.ToString(replyPending, MAX_FUNC_LEDS), true);
                            }
                        }
                        else
                        {
                            // Used when no existing call could be found or created. A non-positive
                            // result leaves replyPending as it was.
                            int retval = m_Line.makeCall(trans, 0);
                            if (retval > 0)
                            {
                                replyPending = retval;
                                log("MakeCall Result = " + Convert.ToString(replyPending, MAX_FUNC_LEDS));
                            }
                        }

                        if (replyPending > 0)
                        {
                            waitForReply();
                            // replyPending of 0 with no current call after the wait is treated as
                            // success that still awaits its call, and gets one extra 100 ms pause.
                            if (replyPending == 0 && m_CurrentCall == null)
                            {
                                log("CaltetixDevice.dial:  MakeCall succeeded, but no call.  Wait a bit...");
                                System.Threading.Thread.Sleep(100);
                            }

                            // The returned call is replaced by whatever is current now, which may
                            // be a different object from the one dialed.
                            if (m_CurrentCall != null)
                            {
                                call = m_CurrentCall;
                                if (String.IsNullOrEmpty(call.Descriptor.CalledID))
                                {
                                    ((MimeVio.CCall)call).forceID(getDisplayableNumber(dest, true));
                                }
                            }
                        }
                    }
                    else
                    {
                        this.log("CaltetixDevice.Dial:  Dial feature is disabled");
                        return call;
                    }
                }
                catch (Exception e)
                {
                    log("Dial Error: " + e.Message);
                }
            }

            if (call == null)
            {
                log("Dial:  Returned call is NULL", true);
            }
            return call;
        }

        /*
        * drop the Current Call
        * 
        */
        public virtual void drop()
        {
            lock (this)
            {
                try
                {
                    int retval = 0;
                    confPending = false;

                    if (m_ActiveCall != null)
                    {
                        log("Dropping active call " + m_ActiveCall);
                        retval = m_ActiveCall.drop(null);
                    }
                    else if (m_CurrentCall != null && m_CurrentCall.State != CallStates.OFFERING)
                    {
                        log("Dropping current call " + m_CurrentCall);
                        retval = m_CurrentCall.drop(null);
                        if (retval > 0)
                        {
                            // Successful drops of non-active calls are recorded in m_dropList.
                            m_dropList.Add(m_CurrentCall);
                        }
                    }
                    else
                    {
                        ICall call = null;
                        bool dropped = false;
                        for (int i = 0; i < m_Calls.Count; i++)
                        {
                            call = (ICall)m_Calls[i];
                            if (call.State != CallStates.ONHOLD && call.State != CallStates.OFFERING &&
                                call.State != CallStates.CONFERENCEHOLD && call.State != CallStates.CONSULTHOLD &&
                                call.State != CallStates.CONFERENCED)
                            {
                                log("Dropping call " + call);
                                retval = call.drop(null);
                                if (retval > 0)
                                {
                                    m_dropList.Add(call);
                                    dropped = true;
                                }
                                break;
                            }
                        }

                        if (!dropped)
                        {
                            log("CaltetixDevice.drop:  Unable to find suitable call to drop");
                        }
                    }

                    if (retval > 0)
                    {
                        replyPending = retval;
                        log(String.Format("CaltetixDevice.drop result 0x{0}", retval));
                    }
                    else
                    {
                        log(String.Format("CaltetixDevice.drop failed 0x{0}", Convert.ToString(retval, MAX_FUNC_LEDS)));
                    }
                }
                catch (Exception e)
                {
                    log("Drop Error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// An unknown handle is ignored.
        /// </summary>
        public virtual void drop(int callHandle)
        {
            ICall call = this.findCallByHandle(callHandle); 
            if (call != null)
            {
                drop(call);
            }
        }

        /// <summary>
        /// For the active or current call, the choice is handed to drop(), which picks by its own
        /// order: when the given call is current but a different active call exists, the active
        /// call is the one dropped. Other calls are dropped directly without taking the lock.
        /// </summary>
        public virtual void drop(ICall call)
        {
            if (call == this.m_ActiveCall || call == this.m_CurrentCall)
            {
                drop();
                return;
            }

            log(String.Format("Drop call {0}", call.ToString()));
            int retval = call.drop(null);
            if (retval > 0)
            {
                m_dropList.Add(call);
                replyPending = retval;
                log(String.Format("CaltetixDevice.drop result 0x{0}", retval));
            }
            else
            {
                log(String.Format("CaltetixDevice.drop failed 0x{0}", Convert.ToString(retval, MAX_FUNC_LEDS)));
            }
        }

        /*
        * setupTransfer the Current Call
        * 
        */
        public virtual CallDescriptor setupTransfer(string dest)
        {
            this.fakeConsult = false;
            return setupTransfer(dest, true);
        }

        /// <summary>
        /// Acts only when there is an active call and no transfer already in progress; otherwise it
        /// just returns the current consult descriptor. It marks the active call as the transfer
        /// call, raises both wait flags and asks the call to set up the transfer. It then waits for
        /// a consult call in DIALTONE, dials dest on it when dest is non-empty, and queues
        /// ConsultWait. If no usable consult call appears, it drops any consult call and resets
        /// both references.
        /// </summary>
        public virtual CallDescriptor setupTransfer(string dest, bool translate)
        {
            lock (this)
            {
                try
                {
                    int retval = 1;

                    if (m_ActiveCall != null && this.m_XfrCall == null)
                    {
                        m_XfrCall = m_ActiveCall;
                        m_ConsultCall = null;

                        waitForConsult = true;
                        waitCompleteTransfer = true;
                        Thread.Sleep(100);

                        this.log(String.Format("Setup Transfer of {0} to {1}", m_XfrCall, dest));
                        retval = m_XfrCall.setupTransfer();

                        // Wait here 'till consult available
                        int count = 0;
                        try
                        {
                            if (retval > 0)
                            {
                                // Polls every 100 ms until waitForConsult goes false or 50 passes,
                                // about 5 s, have elapsed.
                                do
                                {

                                    Thread.Sleep(100);
                                    count++;
                                    if (count >= 50)
                                    {
                                        break;
                                    }
                                } while (this.waitForConsult);
                            }
                            else
                            {
                                log("SetupTransfer failed: 0x" + Convert.ToString(retval, MAX_FUNC_LEDS));
                            }
                        }
                        catch (Exception e)
                        {
                            log("Transfer Exception: " + e.Message);
                        }
                        if (m_ConsultCall != null && m_ConsultCall.State == CallStates.DIALTONE)
                        {
                            // An empty dest leaves the consult call at dial tone undialed, which
                            // is how dial's IPK2 path obtains a call to dial on itself.
                            if (dest.Length > 0)
                            {
                                // Force calledid to be the new destination (if we can for existing environment)
                                ((MimeVio.CCall)m_ConsultCall).forceID(getDisplayableNumber(dest, false));

                                if (translate)
                                {
                                    // If no translation found, just use dest as is.
                                    string trans = translateNumber(dest);
                                    // If translation yields null or empty text, the untranslated
                                    // dest is dialed instead.
                                    if (!String.IsNullOrEmpty(trans))
                                    {
                                        dest = trans;
                                    }
                                }
                                log("Dialing Transfer Destination " + dest);
                                replyPending = m_ConsultCall.dial(dest, 0);

                                // Wait for the consult call to complete (meaning the Dial is done)
                                if (replyPending > 0)
                                {
                                    // ConsultWait receives the dialed (possibly translated) string
                                    // and runs on a pool thread after this lock is released.
                                    System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(ConsultWait), dest);
                                }
                            }
                        }
                        else
                        {
                            log("SetupTransfer: No valid Consult call or state");
                            if (m_ConsultCall != null)
                            {
                                log("Xfer Quit: Consult Call State = " + callStateToText(m_ConsultCall.State));
                                drop(m_ConsultCall);
                            }
                            m_ConsultCall = null;
                            m_XfrCall = null;
                        }
                    }
                }
                catch (Exception e)
                {
                    log("Transfer Error: " + e.Message);
                }
            }

            CallDescriptor newCall = null;
            if (m_ConsultCall != null)
            {
                newCall = m_ConsultCall.Descriptor;
            }
            return newCall;
        }

        /// <summary>
        /// Waits for the dial reply, then polls up to 500 times at 10 ms, about 5 s, until the
        /// consult call has a trunk or reaches PROCEEDING, RINGBACK or BUSY. If the consult call
        /// disappears, the transfer call is reset instead. If the loop times out with a consult
        /// call present, the last descriptor is still used. waitForConsult is always cleared
        /// afterwards.
        /// </summary>
        internal void ConsultWait(object state)
        {
            CallDescriptor call = null;
            try
            {
                string trans = state as string;
                waitForReply();

                int count = 0;
                while (count < 500)
                {
                    Thread.Sleep(10);
                    count++;
                    if (m_ConsultCall != null)
                    {
                        call = m_ConsultCall.Descriptor;
                        if (call.Trunk > 0 || call.State == CallStates.PROCEEDING || call.State == CallStates.RINGBACK ||
                            call.State == CallStates.BUSY)
                        {
                            break;
                        }
                    }
                    else
                    {
                        call = null;
                    }
                }

                if (call != null)
                {
                    this.log(String.Format("ConsultWait complete for call {0}", call));
                    // The consult call is tagged, and its called ID is overwritten with the string
                    // that was actually dialed.
                    call.IsConsultCall = true;
                    call.CalledID = trans;

                    // When a conference is pending, the consult call joins it as a child so
                    // conference state includes it.
                    if (m_ConfCall != null && confPending)
                    {
                        log(String.Format("ConsultWait:  Add call {0} to Conference", call));
                        m_ConfCall.Descriptor.AddChild(call.Handle);
                        m_ConsultCall.Descriptor.IsChildCall = true;
                    }

                    // A call already in conference keeps waitCompleteTransfer set for the trunk
                    // check below.
                    if (call.State != CallStates.INCONFERENCE)
                    {
                        log(String.Format("ConsultWait:  Reset waitCompleteTransfer with call {0}", call));
                        waitCompleteTransfer = false;
                    }
                }
                // We are still waiting for consult
                else if (m_XfrCall != null)
                {
                    log(String.Format("ConsultWait:  Reset Transfer Call {0}", this.m_XfrCall));
                    m_XfrCall = null;
                    waitCompleteTransfer = false;
                }
            }
            catch (Exception e)
            {
                log("ConsultWait Error: " + e.Message);
            }

            waitForConsult = false;

            // Check to see if this is a Trunk call waiting for Complete Transfer
            if (call != null)
            {
                try
                {
                    // Why?  Because even though the transfer is complete... CS databases don't get
                    // updated for a while...and hence no screenpops or VMail... so we wait a bit
                    // then we'll toggle updates on for a while
                    //
                    if (call.Trunk > 0 && call.State == CallStates.INCONFERENCE)
                    {
                        if (completeTransferWaitTime > 0)
                        {
                            Thread.Sleep(this.completeTransferWaitTime);
                        }

                        waitCompleteTransfer = false;

                        if (call.State == CallStates.INCONFERENCE)
                        {
                            log(String.Format("ConsultWait:  Update feature mask for {0}", call));
                            this.UpdateFeatureMask(true);
                        }
                        else
                        {
                            // This can occur if the timeout is not specified and the transfer completes quickly
                            log(String.Format("ConsultWait:  Skip update feature mask for {0}", call));
                        }
                    }
                }
                catch (Exception e)
                {
                    log("ConsultWait:  Check trunk consult call error: " + e.Message);
                }
            }
        }

        /*
        * completeTransfer the Current Call
        * 
        */
        public virtual void completeTransfer()
        {
            lock (this)
            {
                try
                {
                    int retval = 0;

                    ICall callB = m_ConsultCall;
                    if (callB == null && this.m_CurrentCall != null)
                    {
                        callB = m_CurrentCall;
                    }
                    
                    if (callB != null)
                    {
                        if (m_XfrCall != null)
                        {
                            if (m_XfrCall.State == CallStates.CONSULTHOLD &&
                                (callB.State == CallStates.RINGBACK ||
                                callB.State == CallStates.CONNECTED))
                            {
                                this.log(String.Format("CaltetixDevice.CompleteTransfer of {0} to {1}", m_XfrCall, callB));
                                if (CtiManager.keyTransfer)
                                {
                                    this.log("Attempt transfer via KeyPress(Transfer)");
                                    KeyPress(ButtonIds.TRANSFER);
                                }
                                else
                                {
                                    retval = m_XfrCall.completeTransfer(callB);
                                    // Only negative results are logged as errors; zero passes
                                    // silently.
                                    if (retval < 0)
                                    {
                                        log("CaltetixDevice.CompleteTransfer Error: 0x" + Convert.ToString(retval, MAX_FUNC_LEDS));
                                    }
                                }

                                m_ConsultCall = null;
                                m_XfrCall = null;
                            }
                            else
                            {
                                log(String.Format("Transfer invalid state to complete transfer of {0} to {1}", m_XfrCall, callB));
                                this.log("Attempt transfer via KeyPress(Transfer)");
                                KeyPress(ButtonIds.TRANSFER);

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
                catch (Exception e)
                {
                    log("Complete Transfer Error: " + e.Message);
                }
            }
        }
    }
}
