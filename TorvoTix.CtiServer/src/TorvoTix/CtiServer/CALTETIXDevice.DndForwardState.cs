/*
 * Scans the phone's buttons to sort line, trunk and virtual-extension keys and to find the DND,
 * forward, headset, park and ACD keys. It then works out the device's forward/DND and ACD agent
 * state and exposes it through the device interface properties. FindDndForwardKeys builds
 * m_localLamps indexed by raw button number, and LocalLamps renumbers the line-key part of that
 * list into m_lineKeys, which IsAlerting later matches against call addresses. CheckDndForward
 * takes extension and forward data from CtiManager.xpWrapper when it has any and otherwise falls
 * back to the TAPI address forward table; it then maps the result onto m_desc and queues a
 * DevChange event when the device state changes. The key indices found by the scan are read later
 * by CheckAcd and SetUseHeadset, so the scan has to run first. The remaining members manage park
 * linkage, monitor lists, logging and call answering.
 */
using System;
using System.Collections.Generic;
using TorvoTix.UdpEvent;
using ElriNia;
using MimeVio;

namespace TorvoTix.CtiServer
{
    public partial class CALTETIXDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, ILineListener, IPhoneListener, IVoiceMail
    {
        /// <summary>
        /// Makes one pass over every button lamp the phone reports and rebuilds all key indices
        /// from scratch. Each index starts at -1, and the later checks treat only values above zero
        /// as a found key. Any exception is caught and logged; m_lineKeys is assigned only on the
        /// last line, so it keeps its old value, while m_localLamps may be left partly rebuilt.
        /// </summary>
        internal virtual void FindDndForwardKeys()
        {
            try
            {
                IButtonInfo bi;
                PhoneButtonFunctions btnFunction;
                ButtonIds button;
                ButtonFunctions func;
                string buttonText = "";
                KeyLamp extLamp;
                int trunk;
                List<UcButtonDef> virtuals = null;
                // m_acdCommands is a flag set into which the loop ORs AcdButtons values, so it is
                // cleared first; after the scan it shows which ACD keys the phone has.
                m_acdCommands = 0;

                // The capability count decides how many button indices are read; getButtonInfo is
                // called for each index from 0 to NumButtonLamps - 1.
                IPhoneCapabilities caps = tapiPhone.getDeviceCapabilities(m_phoneDesc.ID, m_phoneDesc.ApiVersion, m_phoneDesc.ExtendedVersion);
                int cnt = caps.NumButtonLamps;
                dndKey = -1;
                fwdKey = -1;
                headsetKey = -1;
                loginKey = -1;
                restKey = -1;
                wrapKey = -1;
                emgKey = -1;

                // m_localLamps gets one KeyLamp per button index, even when getButtonInfo returns
                // null, so KeyNumber equals the list position and the ACD code below can index the
                // list directly by key. coTrunks is rebuilt from the trunk keys found in this
                // pass.
                m_localLamps = new List<KeyLamp>(cnt);
                coTrunks = new List<int>();
                for (int i = 0; i < cnt; i++)
                {
                    extLamp = new KeyLamp();
                    extLamp.KeyNumber = i;
                    m_localLamps.Add(extLamp);
                    bi = m_Phone.getButtonInfo(i);
                    if (bi != null)
                    {
                        btnFunction = (PhoneButtonFunctions)bi.ButtonFunction;
                        // The same raw function value is read as two enum types; the
                        // ButtonFunctions view drives every decision below.
                        func = (ButtonFunctions)bi.ButtonFunction;
                        // buttonText is reset for each key so that text from an earlier button
                        // never leaks into the label matches below; a TextSize of zero leaves it
                        // empty.
                        buttonText = string.Empty;
                        if (bi.TextSize > 0)
                            buttonText = bi.Text.Trim();

                        extLamp.Description = buttonText;

                        // Key index 28 maps to LineKey1, index 29 to LineKey2, and so on. Indices
                        // below 28 give values before LineKey1 and are used only in log text.
                        button = ButtonIds.LineKey1 + (i - FIRST_LINEKEY);
                        // Virtual extension keys use the device-specific text as their
                        // description, in place of the button label, when that text is present.
                        // WillRing later decides whether an offering call on this key counts as
                        // alerting in IsAlerting.
                        if (func == ButtonFunctions.VirtExt)
                        {
                            if (bi.DevSpecificSize > 0)
                                extLamp.Description = bi.DevSpecific;

                            extLamp.KeyType = DeviceTypes.VirtualExtension;
                            if (CtiManager.makeCallWithOffering)
                            {
                                // The ringing-virtuals list is fetched at most once per scan once
                                // it comes back non-null; a null result is retried at the next
                                // virtual key, and the current key then defaults to ringing.
                                if (CtiManager.xpWrapper != null && virtuals == null)
                                    virtuals = CtiManager.xpWrapper.GetRingingVirtuals(m_desc.Number);

                                if (virtuals != null)
                                {
                                    extLamp.WillRing = false;
                                    foreach (UcButtonDef ub in virtuals)
                                    {
                                        // ButtonNo is a zero-based line key offset, so button
                                        // index 30 matches ButtonNo 2. A virtual key absent from
                                        // the list stays marked as not ringing.
                                        if (ub.ButtonNo == i - FIRST_LINEKEY)
                                        {
                                            extLamp.WillRing = true;
                                            break;
                                        }
                                    }
                                }
                                else
                                    extLamp.WillRing = true;
                            }
                            else
                            {
                                // Without offering-style call setup, every virtual key counts as
                                // ringing, and the forced value is logged.
                                extLamp.WillRing = true;
                                log("FindDndForwardKeys: Force WillRing = true with MakeCallWithOffering = false in config file", true);
                            }
                            LogUtil.Log("{0} VE Key {1} WillRing = {2}", m_desc.Number, button, extLamp.WillRing);
                        }
                        else if (func == ButtonFunctions.PhoneButtonLine)
                        {
                            if (bi.DevSpecificSize > 0)
                                extLamp.Description = bi.DevSpecific;
                            extLamp.KeyType = DeviceTypes.Ordinary;
                        }
                        else if (func == ButtonFunctions.PhoneButtonTrunk)
                        {
                            // Trunk keys keep their device-specific text as their description.
                            // When that text parses as a positive integer, the number is added to
                            // coTrunks: "7" adds 7, while "0" or "A7" add nothing.
                            extLamp.KeyType = DeviceTypes.Trunk;
                            if (bi.DevSpecificSize > 0)
                            {
                                extLamp.Description = bi.DevSpecific;
                                trunk = 0;
                                if (int.TryParse(extLamp.Description, out trunk))
                                {
                                    if (trunk > 0) coTrunks.Add(trunk);
                                }
                            }
                        }
                        // This chain is separate from the key-type chain above, so a line or trunk
                        // key can also be recognised here. A DndKey button function takes
                        // precedence over any text. After that, labels are compared
                        // case-insensitively with the named constants, and the first match wins.
                        if (func == ButtonFunctions.DndKey)
                        {
                               dndKey = i;
                        }
                        else if (func == ButtonFunctions.PhoneButtonCfwdToggle)
                        {
                            // A call-forward toggle button is only logged; fwdKey is set only by a
                            // key labelled with CALLFORWARD.
                            LogUtil.Log(m_desc.Number + " Forward Lamp = " + button.ToString());
                        }
                        else if (string.Compare(buttonText, DNDKEY, true) == 0)
                        {
                            dndKey = i;
                        }
                        else if (string.Compare(buttonText, CALLFORWARD, true) == 0)
                        {
                            fwdKey = i;
                        }
                        else if (string.Compare(buttonText, HEADSET, true) == 0)
                        {
                            headsetKey = i;
                            LogUtil.Log("{0} HeadsetKey = {1}", m_desc.Number, button);
                            #region Check Headset registry
                            // The headset key is kept only while this device's registry value
                            // CallMode is 2, which is also the value assumed when CallMode is
                            // missing. Any other value clears headsetKey, so SetUseHeadset then
                            // reports that there is no headset key. If the registry key itself
                            // does not exist, the headset key stays.
                            string key = @"Software\CALTETIX\N2IPCTI\N2IPTSP\3rdParty\Device" + m_desc.ID.ToString();

                            Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key, true);
                            if (regKey != null)
                            {
                                int cm = Convert.ToInt32(regKey.GetValue("CallMode", 2));
                                if (cm != 2)
                                {
                                    log("Reset Headset Key due to TSP Auto Headset mode", true);
                                    headsetKey = -1;
                                }
                                regKey.Close();
                            }
                            #endregion
                        }
                        else if (string.Compare(buttonText, "PARKHOLD", true) == 0)
                        {
                            // For park keys, the device-specific text is taken as the orbit and is
                            // used only in the log line.
                            buttonText = bi.DevSpecific;
                            LogUtil.Log("{0} ParkKey {1} Orbit {2}", m_desc.Number, button, buttonText);
                        }
                        else if (string.Compare(buttonText, ACDLOGIN, true) == 0)
                        {
                            // Each ACD label adds its flag to m_acdCommands and records its button
                            // index in the matching key field.
                            m_acdCommands |= AcdButtons.Login;
                            loginKey = i;
                            LogUtil.Log("{0} ACD Login Key = {1}/{2}", m_desc.Number, i, button);
                        }
                        else if (string.Compare(buttonText, ACDOFFDUTY, true) == 0)
                        {
                            m_acdCommands |= AcdButtons.OffDuty;
                            LogUtil.Log("{0} ACD Off Duty Key = {1}/{2}", m_desc.Number, i, button);
                            restKey = i;
                        }
                        else if (string.Compare(buttonText, ACDWRAPUP, true) == 0)
                        {
                            m_acdCommands |= AcdButtons.Wrapup;
                            LogUtil.Log("{0} ACD Wrapup Key = {1}/{2}", m_desc.Number, i, button);
                            wrapKey = i;
                        }
                        else if (string.Compare(buttonText, ACDEMERGENCYCALL, true) == 0)
                        {
                            m_acdCommands |= AcdButtons.Emergency;
                            LogUtil.Log("{0} ACD Emergency Key = {1}/{2}", m_desc.Number, i, button);
                            emgKey = i;
                        }
                    }
                }
                // The starting agent state is read from lamp modes only when a login key exists
                // and its lamp is steady. Wrap-up, off-duty and emergency are then checked in that
                // order, and each steady one overwrites m_acdState, so the last steady lamp wins:
                // with both wrap and rest steady, the state ends as OffDuty. A login lamp that is
                // not steady leaves m_acdState unchanged.
                if (loginKey > 0)
                {
                    LampModes lampState = (LampModes)getLamp(loginKey);
                    if (lampState == LampModes.Steady)
                    {
                        m_acdState = AcdAgentStates.Ready;
                        // A steady lamp is mirrored locally as a fluttering pattern on the
                        // m_localLamps entry with the same index.
                        m_localLamps[loginKey].Pattern = LampPattern.Flutter;
                        m_localLamps[loginKey].Color = (LampColor)0xff0000; // Red
                        if (wrapKey > 0)
                        {
                            lampState = (LampModes)getLamp(wrapKey);
                            if (lampState == LampModes.Steady)
                            {
                                m_acdState = AcdAgentStates.WrapUp;
                                m_localLamps[wrapKey].Pattern = LampPattern.Flutter;
                                m_localLamps[wrapKey].Color = (LampColor)0xff0000; // Red
                            }
                        }
                        if (restKey > 0)
                        {
                            lampState = (LampModes)getLamp(restKey);
                            if (lampState == LampModes.Steady)
                            {
                                m_acdState = AcdAgentStates.OffDuty;
                                m_localLamps[restKey].Pattern = LampPattern.Flutter;
                                m_localLamps[restKey].Color = (LampColor)0xff0000; // Red
                            }
                        }
                        if (emgKey > 0)
                        {
                            lampState = (LampModes)getLamp(emgKey);
                            if (lampState == LampModes.Steady)
                            {
                                m_acdState = AcdAgentStates.Emergency;
                                m_localLamps[emgKey].Pattern = LampPattern.Flutter;
                                m_localLamps[emgKey].Color = (LampColor)0xff0000; // Red
                            }
                        }
                    }
                }
                // m_lineKeys receives a renumbered copy of the line-key section of the lamp list,
                // which IsAlerting compares with call addresses.
                m_lineKeys = LocalLamps;
            }
            catch (Exception x)
            {
                LogUtil.Log(m_phoneDesc.Number + " Exception reading phone capabilities: " + x.Message);
            }
        }

        /// <summary>
        /// Searches m_localLamps in order by KeyNumber and returns null when no lamp has that
        /// number. Lamps built by FindDndForwardKeys are numbered by position, so for them the key
        /// equals the list index.
        /// </summary>
        internal KeyLamp FindLamp(int key)
        {
            KeyLamp lamp = null;
            for (int i = 0; i < m_localLamps.Count; i++)
            {
                if (m_localLamps[i].KeyNumber == key)
                {
                    lamp = m_localLamps[i];
                    break;
                }
            }
            return lamp;
        }

        /// <summary>
        /// Re-reads the login, wrap-up and rest lamps directly from the phone; the object parameter
        /// is not read. The method only ever sets loggedIn to true, and it changes m_acdState only
        /// when the login lamp is steady; a login lamp in any other mode leaves both as they were.
        /// Unlike the startup scan, it does not read the emergency lamp or touch m_localLamps.
        /// </summary>
        internal void CheckAcd(object dummy)
        {
            try
            {
                // loginKey comes from FindDndForwardKeys, so nothing is checked until that scan
                // has found a login key at an index above zero.
                if (loginKey > 0)
                {
                    LampModes lampState = (LampModes)m_Phone.getPhoneLamp(loginKey);
                    log("CheckAcd: Check Login lamp = " + lampState.ToString());
                    if (lampState == LampModes.Steady)
                    {
                        loggedIn = true;
                        m_acdState = AcdAgentStates.Ready;
                        if (wrapKey > 0)
                        {
                            lampState = (LampModes)m_Phone.getPhoneLamp(wrapKey);
                            log("CheckAcd: Check Wrap lamp = " + lampState.ToString());
                            if (lampState == LampModes.Steady)
                            {
                                m_acdState = AcdAgentStates.WrapUp;
                            }
                        }
                        if (restKey > 0)
                        {
                            lampState = (LampModes)m_Phone.getPhoneLamp(restKey);
                            log("CheckAcd: Check Rest lamp = " + lampState.ToString());
                            if (lampState == LampModes.Steady)
                            {
                                m_acdState = AcdAgentStates.OffDuty;
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                log("CheckAcd Error: " + x.Message);
            }
        }

        /// <summary>
        /// This form passes nulls, so CheckDndForward fetches both the extension status and the
        /// forward settings itself.
        /// </summary>
        internal void CheckDndForward()
        {
            CheckDndForward(null, null);
        }

        /// <summary>
        /// Works out m_fwdState and m_fwdDest from the first source that answers: extension status
        /// (passed in or fetched from xpWrapper), then forward settings, then the TAPI address
        /// forward table. getStatus stays true only when xpWrapper is absent or returned neither
        /// status nor settings, and that is what lets the TAPI block run. Callers that already hold
        /// a status or settings object can pass it in to avoid a fetch.
        /// </summary>
        internal void CheckDndForward(UcExtStatus status, UcForwardSetting fwdSettings)
        {
            try
            {

                // oldFwd is kept for the change log at the end, because the branches below
                // overwrite m_fwdState.
                ForwardStates oldFwd = m_fwdState;
                ForwardModes mode = ForwardModes.ForwardImmediate;
                string immediate = null;
                string voicemail = null;
                string sim_ring = null;
                bool getStatus = true;

                // The destination is cleared first so that any branch which sets no destination
                // leaves it empty.
                m_fwdDest = string.Empty;
                if (CtiManager.xpWrapper != null)
                {
                    if (status == null)
                        status = CtiManager.xpWrapper.GetExtensionStatus(m_desc.Number);
                    // Settings passed in replace m_fwdSettings as they are; otherwise they are
                    // fetched, and the fetched result is stored even when it is null.
                    if (fwdSettings == null)
                    {
                        m_fwdSettings = CtiManager.xpWrapper.GetForwardStatus(m_desc.Number);
                        if (m_fwdSettings == null)
                            log("CheckDndForward: Unable to retrieve settings from XML Pro");
                        else
                            log("CheckDndForward: Retrieved settings from XML Pro");
                    }
                    else
                        m_fwdSettings = fwdSettings;

                    if (status != null)
                    {
                        // DND on the extension wins over any forward state. Forward-all sets
                        // immediate, so the destination is formatted further down; forward-busy
                        // turns forwarding on but keeps the raw destination.
                        m_extStatus = status;
                        m_fwdDest = string.Empty;
                        getStatus = false;
                        // Use XML Pro
                        if (status.DoNotDisturb != UcDndModes.DndOff)
                            m_fwdState = ForwardStates.Dnd;
                        else if (status.ForwardState == UcForwardState.ForwardAll)
                        {
                            m_fwdState = ForwardStates.On;
                            immediate = status.ForwardDestination;
                            m_fwdDest = status.ForwardDestination;
                            log("CheckDndForward: Set forward on with dest " + status.ForwardDestination);
                        }
                        else if (status.ForwardState == UcForwardState.ForwardBusy)
                        {
                            m_fwdState = ForwardStates.On;
                            m_fwdDest = status.ForwardDestination;
                        }
                        else
                            m_fwdState = ForwardStates.Off;

                        log(string.Format("CheckDndForward: Forward/DND state is {0}", m_fwdState));
                    }
                    else if (m_fwdSettings != null)
                    {
                        getStatus = false;
                        // Forward settings are used only when no extension status came back. They
                        // carry no DND flag, so this path can only give On or Off.
                        if (m_fwdSettings.ForwardType == UcForwardState.ForwardAll)
                        {
                            m_fwdState = ForwardStates.On;
                            immediate = m_fwdSettings.InternalDestination;
                            m_fwdDest = m_fwdSettings.InternalDestination;
                            log("CheckDndForward: Set forward on with dest " + m_fwdSettings.InternalDestination);
                        }
                        else if (m_fwdSettings.ForwardType == UcForwardState.ForwardBusy)
                        {
                            m_fwdState = ForwardStates.On;
                            m_fwdDest = m_fwdSettings.InternalDestination;
                        }
                        else
                            m_fwdState = ForwardStates.Off;

                        log(string.Format("CheckDndForward: VE Forward/DND state is {0}", m_fwdState));
                    }
                    else
                    {
                        // With neither source available, the last error text is logged and
                        // getStatus stays true, so the TAPI table is tried next.
                        log("CheckDndForward: No status returned from XML Pro", true);
                        log(CtiManager.xpWrapper.LastErrorText, true);
                    }
                }


                if (getStatus)
                {
                    #region Native TAPI
                    // Reads the forward entries of address 0. Virtual extension devices are
                    // skipped here, so when xpWrapper supplies nothing their forward state keeps
                    // its previous value; the same happens when addrStatus is null.
                    ILineAddressStatus addrStatus = m_Line.getAddressStatus(0);

                    if (addrStatus != null && m_desc.DeviceType != DeviceTypes.VirtualExtension)
                    {
                        log("CheckDndForward");
                        m_fwdState = ForwardStates.Off;
                        if (addrStatus.ForwardNumEntries > 0)
                        {
                            ILineForward tapiFwd;
                            // Each entry is classed by its mode. An immediate forward with no
                            // destination means DND and ends the scan; one with a destination
                            // turns forwarding on. Busy and no-answer destinations are only
                            // collected for the check below and never turn forwarding on by
                            // themselves.
                            for (int i = 0; i < addrStatus.ForwardNumEntries; i++)
                            {
                                tapiFwd = addrStatus.GetForwardEntry(i);

                                if (tapiFwd != null)
                                {
                                    string desto = string.Empty;
                                    if (tapiFwd.DestAddressSize > 0)
                                        desto = tapiFwd.DestAddress;

                                    mode = (ForwardModes)tapiFwd.ForwardMode;

                                    if (mode == ForwardModes.ForwardImmediate)
                                    {
                                        if (string.IsNullOrEmpty(desto))
                                        {
                                            log("Set DND", true);
                                            m_fwdState = ForwardStates.Dnd;
                                            break;
                                        }
                                        else
                                        {
                                            immediate = desto;
                                            log("Forward Immediate is set to " + desto, true);
                                            m_fwdState = ForwardStates.On;
                                        }
                                    }
                                    else
                                    {
                                        log(String.Format("Forward Mode = {0} to {1}", mode, desto), true);
                                        if (mode == ForwardModes.Busy)
                                            voicemail = desto;
                                        else if (mode == ForwardModes.NoAnswer)
                                            sim_ring = desto;
                                    }
                                }
                            }

                            #region Simulforward
                            // Three forwards set together are read as DND: the busy destination
                            // equals the immediate one, and the immediate destination is the
                            // no-answer destination written twice. For example, no-answer "201"
                            // with immediate and busy both "201201" gives Dnd, while an immediate
                            // "2012" fails the length test, since 4 is not 2 × 3.
                            if (immediate != null && voicemail != null && sim_ring != null &&
                                voicemail.Equals(immediate) &&
                                immediate.StartsWith(sim_ring) &&
                                immediate.EndsWith(sim_ring) &&
                                immediate.Length == 2 * sim_ring.Length)
                            {
                                m_fwdState = ForwardStates.Dnd;
                            }
                            #endregion
                        }
                    }
                    
                    #endregion
                }

                // A change is logged only when the previous state was known, so the first
                // evaluation after start is silent.
                if (oldFwd != m_fwdState && oldFwd != ForwardStates.Unknown)
                    log("CheckDndForward: Change Forward State from " + oldFwd.ToString() + " to " + m_fwdState.ToString(), true);


                // The device state is derived only while the device is in a known, online state.
                // Offline and Unknown devices keep their state, even though m_fwdState and
                // m_fwdDest have already been updated.
                if (m_desc.CurrentState != DeviceStates.Offline && m_desc.CurrentState != DeviceStates.Unknown)
                {
                    string info = string.Empty;

                    DeviceStates oldState = m_desc.CurrentState;

                    // When forwarding is on, an immediate destination is formatted with
                    // formatPhoneNumber, saved in m_fwdDest and sent as the event info; a
                    // busy-only forward reuses the raw destination already held in m_fwdDest.
                    if (m_fwdState == ForwardStates.On)
                    {
                        m_desc.CurrentState = DeviceStates.Forward;
                        if (immediate != null)
                        {
                            info = CtiManager.formatPhoneNumber(immediate, false, false, m_desc.Number);
                            m_fwdDest = info;
                            log("Save forward destination of " + info);
                        }
                        else if (m_fwdState == ForwardStates.On && !string.IsNullOrEmpty(m_fwdDest))
                            info = m_fwdDest;
                        else
                            m_fwdDest = string.Empty;
                    }
                    else if (m_fwdState == ForwardStates.Dnd)
                    {
                        m_desc.CurrentState = DeviceStates.Dnd;
                    }
                    else if (m_fwdState == ForwardStates.On  && CtiManager.DualRingState)
                        m_desc.CurrentState = DeviceStates.DualRinging;
                    else
                        m_desc.CurrentState = DeviceStates.Idle;

                    // A parked line shows as Busy, whatever the forward state.
                    if (m_curState == LineStates.Parked)
                        m_desc.CurrentState = DeviceStates.Busy;

                    // The descriptor's forward fields are refreshed every time, but a DevChange
                    // event is queued only when CurrentState itself changes, so a new destination
                    // with an unchanged state raises no event.
                    m_desc.ForwardDestination = m_fwdDest;
                    m_desc.ForwardState = m_fwdState;

                    if (oldState != m_desc.CurrentState)
                    {
                        log(string.Format("CheckDndForward: Change state from {0} to {1}", oldState, m_desc.CurrentState));
                        QueueEvent(new DevEventArgs(this, DevEventType.DevChange, new DeviceChangeArgs(m_desc, info)));
                    }
                }
            }
            catch (Exception x)
            {
                // Errors are logged together with their stack trace and are forced past the open
                // check.
                log("CheckDndForward Error: " + x.Message, true);
                log(x.StackTrace, true);
            }
        }

        /// <summary>
        /// Logging is forced when either the global verbose flag or this device's ForceLogging is
        /// set.
        /// </summary>
        public virtual void log(string msg)
        {
            bool force = CtiManager.verbose || ForceLogging;
            log(msg, force);
        }

        /// <summary>
        /// Messages are written only while the device is open, unless forced, and are prefixed with
        /// the device number when a descriptor exists.
        /// </summary>
        public virtual void log(string msg, bool force)
        {
            if (IsOpen || force)
            {
                if (m_desc != null) LogUtil.Log(m_desc.Number + " " + msg);
                else LogUtil.Log(msg);
            }
        }

        /// <summary>
        /// Links a call on this device to a call from the originating device so that the two are
        /// tracked together as one park. The local call is chosen in this order: the active call,
        /// then the current call, then the only call when exactly one exists. With no calls at all,
        /// it returns false without logging. It returns true once the linkage is stored, whether or
        /// not a park location was applied.
        /// </summary>
        public virtual bool CreateParkLinkage(CALTETIXDevice originator, ICall origCall)
        {
            bool linked = false;
            try
            {
                m_localParkCall = null;
                if (m_Calls.Count > 0)
                {
                    if (m_ActiveCall != null)
                    {
                        m_localParkCall = m_ActiveCall;
                    }
                    if (m_localParkCall == null && m_CurrentCall != null)
                    {
                        m_localParkCall = m_CurrentCall;
                    }
                    if (m_localParkCall == null && m_Calls.Count == 1)
                    {
                        m_localParkCall = (ICall)m_Calls[0];
                    }
                    if (m_localParkCall != null)
                    {
                        // Clear any existing linkages
                        if (m_parkOriginator != null && m_parkOrigCall != null)
                        {
                            // The previous originator's call is marked Disconnected, and that
                            // originator is told through callStateChange, so the old linked call
                            // is dropped before the new link replaces it.
                            log(string.Format("CaltetixDevice.CreateParkLinkage:  Force removal of linked call {0} for {1}",
                                m_parkOrigCall, m_parkOriginator.Descriptor.Number), true);
                            m_parkOrigCall.State = CallStates.Disconnected;
                            m_parkOriginator.callStateChange(m_parkOrigCall, CallStates.Disconnected, 0, 0);
                        }
                        m_parkOriginator = originator;
                        m_parkOrigCall = origCall;
                        // SetParked acts only on a trunk device whose current call is on hold;
                        // otherwise the origin call's location is not recorded on this device.
                        if (!string.IsNullOrEmpty(origCall.ParkLocation))
                            SetParked(origCall.ParkLocation);
                        log(String.Format("CaltetixDevice.CreateParkLinkage:  Created linkage to originator call " +
                            m_parkOrigCall.ToString()), true);
                        linked = true;
                    }
                    else
                    {
                        log("CreateParkLinkage:  Unable to find local call for originator " + origCall.ToString(), true);
                    }
                }

            }
            catch (Exception x)
            {
                log("Exception creating Park linkage: " + x.Message, true);
            }
            return linked;
        }

        /// <summary>
        /// Reverses CreateParkLinkage: it clears the park location on the local call, drops all
        /// three link fields and then recalculates the feature mask.
        /// </summary>
        public virtual void RemoveParkLinkage()
        {
            if (m_localParkCall != null)
                m_localParkCall.Descriptor.ParkLocation = string.Empty;
            m_localParkCall = null;
            m_parkOrigCall = null;
            m_parkOriginator = null;

            UpdateFeatureMask(true);
        }

        #region SelteLioDevice Members

        public virtual CtiUser CurrentUser
        {
            get
            {
                return m_curUser;
            }
            // Setting a user who blocks BLF details clears the current call held on the shared
            // device descriptor.
            set
            {
                m_curUser = value;
                if (m_curUser.BlockBlfDetails)
                {
                    m_desc.CurrentCall = null;
                }
            }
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
            get { return m_desc.Name; }
        }

        /// <summary>
        /// Each call property returns the descriptor of the matching internal call, or null when no
        /// such call exists.
        /// </summary>
        public virtual CallDescriptor CurrentCall
        {
            get
            {
                if (m_CurrentCall != null)
                    return m_CurrentCall.Descriptor;
                return null;
            }
        }
        public virtual CallDescriptor ActiveCall
        {
            get
            {
                if (m_ActiveCall != null)
                    return m_ActiveCall.Descriptor;
                return null;
            }
        }

        public virtual CallDescriptor ConsultCall
        {
            get
            {
                if (m_ConsultCall != null)
                    return m_ConsultCall.Descriptor;
                return null;
            }
        }

        public virtual CallDescriptor ConferenceCall
        {
            get
            {
                if (m_ConfCall != null)
                    return m_ConfCall.Descriptor;
                return null;
            }
        }

        public virtual CallDescriptor TransferCall
        {
            get
            {
                if (m_XfrCall != null)
                    return m_XfrCall.Descriptor;
                return null;
            }
        }
        public virtual int CallCount
        {
            get
            {
                return m_Calls.Count;
            }
        }

        public virtual TelephonyFeatures SupportedFeatures
        {
            get { return m_SupportedFeatures; }
        }

        /// <summary>
        /// Every read of the mask also updates lastContact with the current time. The result is the
        /// intersection of the two masks, so a feature set in m_FeatureMask but missing from
        /// m_SupportedFeatures is dropped.
        /// </summary>
        public virtual TelephonyFeatures FeatureMask
        {
            get
            {
                lastContact = DateTime.Now;
                return m_FeatureMask & m_SupportedFeatures;
            }
        }

        public virtual ForwardStates ForwardState
        {
            get
            {
                return m_fwdState;
            }
        }

        public string ForwardDestination
        {
            get { return m_fwdDest; }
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
            get { return 0; }
        }

        /// <summary>
        /// Builds a new list on each call from the lamps at index 28 upward, numbered from 1, so
        /// index 28 becomes key 1 and index 31 becomes key 4. Only KeyNumber, KeyType, Description
        /// and WillRing are copied; the pattern and color set during the ACD scan are not carried
        /// over. With 28 or fewer lamps, the list is empty.
        /// </summary>
        public virtual List<KeyLamp> LocalLamps
        {
            get
            {
                List<KeyLamp> keys = new List<KeyLamp>();
                if (m_localLamps != null && m_localLamps.Count > 0)
                {
                    KeyLamp kl;
                    for (int i = 28; i < m_localLamps.Count; i++)
                    {
                        kl = new KeyLamp();
                        kl.KeyNumber = m_localLamps[i].KeyNumber - 28 + 1;
                        kl.KeyType = m_localLamps[i].KeyType;
                        kl.Description = m_localLamps[i].Description;
                        kl.WillRing = m_localLamps[i].WillRing;
                        keys.Add(kl);
                    }
                }
                return keys;
            }
        }

        /// <summary>
        /// Returns a new list holding the same KeyLamp objects as m_extLamps. Adding or removing
        /// entries does not affect m_extLamps, but changing a lamp's fields does.
        /// </summary>
        public virtual List<KeyLamp> ExtendedLamps
        {
            get
            {
                List<KeyLamp> keys = new List<KeyLamp>();
                if (m_extLamps != null && m_extLamps.Count > 0)
                {
                    for (int i = 0; i < m_extLamps.Count; i++)
                    {
                        keys.Add(m_extLamps[i]);
                    }
                }
                return keys;
            }
        }

        public string CurrentDisplay
        {
            get { return lastDisplay; }
        }

        /// <summary>
        /// The device is alerting when any offering call sits on address 0 or 250 and above, on a
        /// line key that will ring, or on an address that has no line key at all. An offering call
        /// on a virtual extension key whose WillRing is false does not count, because bingo still
        /// marks that lamp as found. On an exception, the error is logged and the value found so
        /// far is returned.
        /// </summary>
        internal bool IsAlerting
        {
            get
            {
                bool alerting = false;
                try
                {
                    bool bingo;
                    foreach (ICall call in m_Calls)
                    {
                        bingo = false;
                        if (call.State == CallStates.Offering)
                        {
                            if (call.Address == 0 || call.Address >= 250)
                            {
                                alerting = true;
                                break;
                            }
                            foreach (KeyLamp kl in m_lineKeys)
                            {
                                if (kl.KeyNumber == call.Address)
                                {
                                    bingo = true;
                                    if (kl.KeyType == DeviceTypes.VirtualExtension)
                                    {
                                        // continue moves on to the next lamp while bingo stays
                                        // true, so unless another lamp shares the address, this
                                        // call is not counted.
                                        if (!kl.WillRing)
                                            continue;
                                    }
                                    alerting = true;
                                    break;
                                }
                            }
                            if (!alerting && !bingo)
                            {
                                // "Blue" ring without lamp, must be SAC status of a redirected call
                                alerting = true;
                                break;
                            }
                        }
                    }
                }
                catch (Exception x)
                {
                    log(string.Format("CaltetixDevice.IsAlering Error: {0}", x.Message), true);
                }
                return alerting;
            }
        }

        public bool IsOffhook
        {
            get
            {
                return false;
            }
        }

        public bool IsOpen
        {
            get
            {
                return m_open;
            }
            set { m_open = value; }
        }

        public bool IsOnline
        {
            get
            {
                // Online means a TAPI line object is held.
                return m_Line != null;
            }
        }

        /// <summary>
        /// Records an orbit on the current call only for a trunk device whose current call is on
        /// hold. The orbit is compared case-insensitively with the stored one; a match is only
        /// logged and returns false. A new orbit sets the call's park location, puts the device
        /// into Parked, recalculates the feature mask and returns true.
        /// </summary>
        public bool SetParked(string orbit)
        {
            bool parked = false;
            if (m_desc.DeviceType == DeviceTypes.Trunk && m_CurrentCall != null && m_CurrentCall.State == CallStates.OnHold)
            {
                if (string.Compare(orbit, m_CurrentCall.ParkLocation, true) == 0)
                    log(string.Format("CaltetixDevice.SetParked({0}) location already set for call {1}",
                        orbit, m_CurrentCall), true);
                else
                {
                    log(string.Format("CaltetixDevice.SetParked({0}) location for call {1}",
                        orbit, m_CurrentCall), true);
                    m_CurrentCall.Descriptor.ParkLocation = orbit;
                    m_desc.CurrentState = DeviceStates.Parked;
                    parked = true;
                    UpdateFeatureMask(true);
                }
            }
            return parked;
        }

        public bool CanControlHook
        {
            get
            {
                return false;
            }
        }

        public bool RtpEncrypted
        {
            get { return false; }
        }

        public bool IsMsgWaiting
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The flag is stored whatever the result. The return value reports only whether a headset
        /// key was found at an index above zero, and the CallMode check in FindDndForwardKeys may
        /// have cleared that key.
        /// </summary>
        public bool SetUseHeadset(bool headset)
        {
            bool ret = false;

            try
            {
                autoHeadset = headset;
                ret = headsetKey > 0;
            }
            catch (Exception x)
            {
                log("CaltetixDevice.SetUseHeadset Error: " + x.Message);
            }

            return ret;
        }

        public int Volume
        {
            get { return -1; }
            set { }
        }

        public int HeadsetKey
        {
            get { return headsetKey; }
        }

        public bool AutoHeadset
        {
            get { return autoHeadset; }
        }

        public bool ShowAllInbound
        {
            get { return m_showAll; }
            set { m_showAll = value; }
        }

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
        /// Blind transfer applies only when both this device's flag and the global telephony
        /// setting are on; the setter changes only the device flag.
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

        /// <summary>
        /// Adds the monitor under the list lock and ignores duplicates. A newly added monitor is
        /// sent the device descriptor at once, with the current call as an INI string when the
        /// device is not Idle, so it starts with the present state.
        /// </summary>
        public virtual void AddMonitor(UdpEventSource mon)
        {
            lock (m_monitors)
            {
                try
                {
                    if (!m_monitors.Contains(mon))
                    {
                        m_monitors.Add(mon);
                        string callInfo = string.Empty;
                        if (m_CurrentCall != null && m_desc.CurrentState != DeviceStates.Idle)
                            callInfo = m_CurrentCall.Descriptor.ToIniString();
                        mon.QueueEvent(new DeviceChangeArgs(m_desc,callInfo));
                    }
                }
                catch (Exception x)
                {
                    log("CaltetixDevice.AddMonitor Error: " + x.Message);
                }
            }
        }

        /// <summary>
        /// Removes the monitor under the same lock; a monitor that is not in the list is ignored.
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
                catch (Exception x)
                {
                    log("CaltetixDevice.RemoveMonitor Error: " + x.Message);
                }
            }
        }

       /// <summary>
       /// Works like AddMonitor but on the BLF monitor list, which is guarded by its own lock.
       /// </summary>
       public virtual void AddBlfMonitor(UdpEventSource mon)
        {
            lock (m_blfMonitors)
            {
                try
                {
                    if (!m_blfMonitors.Contains(mon))
                    {
                        m_blfMonitors.Add(mon);
                        string callInfo = string.Empty;
                        if (m_CurrentCall != null && m_desc.CurrentState != DeviceStates.Idle)
                            callInfo = m_CurrentCall.Descriptor.ToIniString();
                        mon.QueueEvent(new DeviceChangeArgs(m_desc, callInfo));
                    }
                }
                catch (Exception x)
                {
                    log("CaltetixDevice.AddBlfMonitor Error: " + x.Message);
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
                catch (Exception x)
                {
                    log("CaltetixDevice.RemoveBlfMonitor Error: " + x.Message);
                }
            }
        }

        #endregion

        /// <summary>
        /// Addresses 49 and 50, and any value at or below zero, give primaryName; any other address
        /// is returned as its number text, so 7 gives "7".
        /// </summary>
        public virtual string GetNameForAddress(int addr)
        {
            string ret = addr.ToString();
            if ( addr == 50 || addr == 49 || addr <= 0)
                ret = primaryName;
            return ret;
        }

        /// <summary>
        /// Under a lock on the device, answers the current call if it is offering, and otherwise
        /// the call that findOfferingCall returns; when neither exists, nothing happens.
        /// </summary>
        public virtual void answer()
        {
            ICall tapiCall;
            lock (this)
            {
                tapiCall = null;
                if (m_CurrentCall != null && m_CurrentCall.State == CallStates.Offering)
                {
                    tapiCall = m_CurrentCall;
                }
                else
                    tapiCall = findOfferingCall();

                if (tapiCall != null)
                    answer(tapiCall);
            }
        }

        /// <summary>
        /// Answers the call found by its handle; an unknown handle does nothing.
        /// </summary>
        public virtual void answer(int callHandle)
        {
            ICall tapiCall = findCallByHandle(callHandle);
            if (tapiCall != null)
                answer(tapiCall);
        }
    }
}
