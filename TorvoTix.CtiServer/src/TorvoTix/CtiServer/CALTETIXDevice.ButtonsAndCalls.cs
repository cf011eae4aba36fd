/*
 * Probes a phone's programmable keys through its display, writes the key definitions it finds to
 * the registry, and keeps the device's call list and its line and phone open or closed.
 * checkButtons presses each key, reads lastDisplay and records an ActualDefinition on the matching
 * m_btnDefs entry, which UpdateButtonDefinitions later writes under HKEY_LOCAL_MACHINE. addCall
 * and the find methods work on the shared m_Calls list. removeCall unhooks a call from that list
 * and from every role field (active, consult, conference, transfer, park, page), then queues a
 * CallRemove event. shutdown and ReInitialize close and reopen the TAPI line and phone, while
 * CheckDisplay, CheckNightMode and CheckParkedTrunks update device state from the display and from
 * held or parked calls.
 */
using System;
using System.Text;
using System.Threading;
using System.Collections;

using ElriNia;
using MimeVio;
using TorvoTix;
using TorvoTix.UdpEvent;
using Microsoft.Win32;

namespace TorvoTix.CtiServer
{
    public partial class CALTETIXDevice
    {
        /// <summary>
        /// Returns a report in Details tags comparing each key's display with its TAPI definition
        /// in m_KeyDefs, led by an Error block when a CAP, SIE or headset check failed. It also
        /// sets ActualDefinition on m_btnDefs entries and may change headsetKey. Each key can take
        /// about 1 s of clearing plus up to 6 s of polling, and longer when the display won't
        /// clear, so the call blocks for a long time.
        /// </summary>
        public virtual string checkButtons()
        {
            StringBuilder details = new StringBuilder();
            StringBuilder errors = new StringBuilder();
            bool hasErrors = false;
            // Kept so that a headset key learned during the scan shows up in the closing log.
            int oldHeadsetKey = headsetKey;
            string def;
            ButtonDef btn;
            // hasOneTouch asks for a second pass over one-touch keys; doingOneTouch is set while
            // that second pass runs.
            bool hasOneTouch = false;
            bool doingOneTouch = false;
            int key, wait;
            string display;
            int keyCount;
            string prefix, speedDial;
            int colon;
            string tail;

            // With no line open nothing is probed and neither opening tag is written, so the
            // result is only the closing Details tag.
            if (m_Line != null)
            {
                key = 0;
                display = null;
                keyCount = lineKeyCount;
                prefix = "BTN_L";
                // Each pass covers at most MAX_FUNC_LEDS keys, even when the line reports more.
                if (keyCount > MAX_FUNC_LEDS)
                {
                    keyCount = MAX_FUNC_LEDS;
                }
                // Only a set that reports exactly 36 buttons gets the one-touch pass. That pass
                // reuses keyCount, so 24 line keys mean 48 key presses in all.
                if (buttonCount == 36)
                {
                    hasOneTouch = true;
                }
                details.Append("<Details>\n");
                errors.Append("<Error>");
                // Later reads take Substring(0, 24) or (0, 23), which need at least 24 characters.
                // Because the filler is not blank, the wait for a blank display can only end once
                // lastDisplay is replaced, for example by CheckDisplay.
                if (lastDisplay == null || lastDisplay.Length < 24)
                {
                    lastDisplay = "123456789012345678901234567890";
                }

                while (key < keyCount)
                {
                    // Key 17 is pressed before each probe, and the polling below waits for the
                    // first 23 display characters to go blank before the next key is pushed.
                    keyPress(17);
                    wait = 100;
                    try
                    {
                        // A fixed 100 ms pause comes first; then the display is polled up to 100
                        // times at 10 ms, about one more second.
                        Thread.Sleep(100);
                    }
                    catch
                    {
                    }
                    while (wait > 0 && lastDisplay.Substring(0, 23).Trim().Length != 0)
                    {
                        wait--;
                        try
                        {
                            Thread.Sleep(10);
                        }
                        catch (Exception ex)
                        {
                            log("Button Check Exception: " + ex.Message);
                        }
                    }
                    if (wait == 0)
                    {
                        log("Non-blank starting display: " + lastDisplay.Substring(0, 24));
                        wait = 100;
                        while (wait > 0 && lastDisplay.Substring(0, 23).Trim().Length != 0)
                        {
                            wait--;
                            try
                            {
                                Thread.Sleep(100);
                            }
                            catch (Exception ex)
                            {
                                log("Check Buttons Exception: " + ex.Message);
                            }
                        }
                        // The logged count is what remained of the 10 s wait, and 0 means the
                        // display never cleared; key 17 is pressed again either way.
                        log("Re-Pressing key with count = " + wait);
                        keyPress(17);
                    }

                    log("Pushing button " + key);
                    // The first pass presses keys from FIRST_LINEKEY and the one-touch pass
                    // presses keys from FIRST_DSS, each offset by the zero-based key.
                    if (doingOneTouch)
                    {
                        keyPress(FIRST_DSS + key);
                    }
                    else
                    {
                        keyPress(FIRST_LINEKEY + key);
                    }
                    // Waits up to 60 × 100 ms (6 s) for any text in the first 24 characters. On a
                    // timeout display can be empty and is reported as Unknown.
                    wait = 60;
                    while (wait > 0 && lastDisplay.Substring(0, 24).Trim().Length == 0)
                    {
                        wait--;
                        try
                        {
                            Thread.Sleep(100);
                        }
                        catch (Exception ex)
                        {
                            log("Check Buttons Exception: " + ex.Message);
                        }
                    }
                    // Only the first 24 characters are classified; the rest of lastDisplay appears
                    // only in the Unknown message.
                    display = lastDisplay.Substring(0, 24).Trim();
                    if (wait == 0)
                    {
                        log("No display update: " + display);
                    }

                    if (doingOneTouch)
                    {
                        details.Append("One Touch Key ");
                    }
                    else
                    {
                        details.Append("Line/Feature Key ");
                    }
                    // Keys are reported one-based, so key 0 appears as key 1.
                    details.Append(key + 1);
                    details.Append(":");

                    if (display.Length == 0)
                    {
                        // For an empty display the whole raw lastDisplay is copied into Details.
                        details.Append(" Unknown: " + lastDisplay);
                    }
                    else if (display.StartsWith("DIT") || display.StartsWith("DID") || display.StartsWith("CO"))
                    {
                        // A DIT, DID or CO display is matched against a CO TAPI definition. A
                        // mismatch here is noted only in Details and does not set hasErrors,
                        // unlike the CAP, SIE and headset cases.
                        if (!m_KeyDefs[key].StartsWith("CO"))
                        {
                            details.Append("should be CO/PBX not ");
                            details.Append(m_KeyDefs[key]);
                        }
                        else
                        {
                            details.Append("OK");
                        }
                        // The ButtonDef is found by prefix plus one-based key: BTN_L3 for key 2 in
                        // the first pass, BTN_OT3 in the one-touch pass. A missing entry is
                        // skipped.
                        def = prefix + Convert.ToString(key + 1);
                        btn = m_btnDefs.Find(def);
                        if (btn != null)
                        {
                            // The last two display characters become the definition, so a display
                            // ending in 05 gives CO05: with a trailing colon.
                            def = "CO" + display.Substring(display.Length - 2) + ":";
                            btn.ActualDefinition = def;
                        }
                    }
                    else if (display.StartsWith("CAP"))
                    {
                        // A CAP mismatch is written to both Details and the Error block, which
                        // puts the Error block into the result.
                        if (!m_KeyDefs[key].StartsWith("CAP"))
                        {
                            hasErrors = true;
                            details.Append("should be CAP not ");
                            errors.Append("Line/Feature Key ");
                            errors.Append(key + 1);
                            errors.Append(":");
                            errors.Append("should be CAP not ");
                            details.Append(m_KeyDefs[key]);
                            errors.Append(m_KeyDefs[key]);
                            errors.Append("\n");
                        }
                        else
                        {
                            details.Append("OK -- ");
                            details.Append(display);
                        }
                        def = prefix + Convert.ToString(key + 1);
                        btn = m_btnDefs.Find(def);
                        if (btn != null)
                        {
                            // The last five display characters follow the CAP prefix.
                            def = "CAP" + display.Substring(display.Length - 5);
                            btn.ActualDefinition = def;
                        }
                    }
                    else if (display.StartsWith("SIE"))
                    {
                        // SIE displays are handled like CAP: a mismatch sets hasErrors and is
                        // listed in both blocks.
                        if (!m_KeyDefs[key].StartsWith("SIE"))
                        {
                            hasErrors = true;
                            details.Append("should be SIE/CAR not ");
                            details.Append(m_KeyDefs[key]);
                            errors.Append("Line/Feature Key ");
                            errors.Append(key + 1);
                            errors.Append(":");
                            errors.Append("should be SIE/CAR not ");
                            errors.Append(m_KeyDefs[key]);
                            errors.Append("\n");
                        }
                        else
                        {
                            details.Append("OK -- ");
                            details.Append(display);
                        }
                        def = prefix + Convert.ToString(key + 1);
                        btn = m_btnDefs.Find(def);
                        if (btn != null)
                        {
                            // The text after the last space is kept, so a display of SIE CAR 12
                            // gives SIECAR12.
                            def = "SIECAR" + display.Substring(display.LastIndexOf(" ")).Trim();
                            btn.ActualDefinition = def;
                        }
                    }
                    else if (display.StartsWith("HEAD"))
                    {
                        // With autoHeadset on, the configured headsetKey must equal this one-based
                        // key or an error is recorded. With it off, the key seen here simply
                        // becomes headsetKey.
                        if (autoHeadset)
                        {
                            if (headsetKey != key + 1)
                            {
                                hasErrors = true;
                                details.Append("should be Headset Control Key ");
                                errors.Append("Line/Feature Key ");
                                errors.Append(key + 1);
                                errors.Append(":");
                                errors.Append("should be Headset Control Key ");
                                errors.Append("\n");
                            }
                            else
                            {
                                details.Append("OK -- ");
                                details.Append(display);
                            }
                        }
                        else
                        {
                            headsetKey = key + 1;
                            details.Append("OK -- ");
                            details.Append(display);
                        }
                        def = prefix + Convert.ToString(key + 1);
                        btn = m_btnDefs.Find(def);
                        if (btn != null)
                        {
                            // A headset key is stored as OTHER with IsHeadset set, and
                            // UpdateButtonDefinitions uses that flag to write the key number under
                            // the System registry key.
                            def = "OTHER";
                            btn.ButtonType = ButtonTypes.Other;
                            btn.ActualDefinition = def;
                            btn.IsHeadset = true;
                        }
                    }
                    else if (display.StartsWith("RT ADV"))
                    {
                        // RT ADV and TRK displays are checked loosely. A matching prefix prints OK
                        // and an OTHER definition prints the expected text. Any other definition
                        // adds nothing after the colon.
                        if (m_KeyDefs[key].StartsWith("RT"))
                        {
                            details.Append("OK -- RT ADV");
                        }
                        else if (m_KeyDefs[key].StartsWith("OTHER"))
                        {
                            details.Append("should be ");
                            details.Append(display);
                            details.Append(" not OTHER");
                        }
                        def = prefix + Convert.ToString(key + 1);
                        btn = m_btnDefs.Find(def);
                        if (btn != null)
                        {
                            // For example, RT ADV 3 gives RA3.
                            def = "RA" + display.Substring(display.LastIndexOf(" ")).Trim();
                            btn.ActualDefinition = def;
                        }
                    }
                    else if (display.StartsWith("TRK"))
                    {
                        if (m_KeyDefs[key].StartsWith("LG"))
                        {
                            details.Append("OK -- TRKG");
                        }
                        else if (m_KeyDefs[key].StartsWith("OTHER"))
                        {
                            details.Append("should be ");
                            details.Append(display);
                            details.Append(" not OTHER");
                        }
                        def = prefix + Convert.ToString(key + 1);
                        btn = m_btnDefs.Find(def);
                        if (btn != null)
                        {
                            // For example, a display of TRKG 4 gives LG4.
                            def = "LG" + display.Substring(display.LastIndexOf(" ")).Trim();
                            btn.ActualDefinition = def;
                        }
                    }
                    else if (char.IsDigit(display, 0))
                    {
                        // A display starting with a digit is either a speed dial, when CALL
                        // appears after the first character, or a key whose number follows the
                        // last colon. Nothing is added to Details for these keys.
                        if (display.IndexOf("CALL") > 0)
                        {
                            // The text after the last colon is the stored number. A trailing >
                            // shows that more digits follow, so key 17 is pressed to bring up the
                            // next screen.
                            speedDial = display.Substring(display.LastIndexOf(":") + 1);
                            if (speedDial.EndsWith(">"))
                            {
                                speedDial = speedDial.Substring(0, speedDial.Length - 1);
                                keyPress(17);
                                wait = 60;
                                // Waits up to 6 s for the display to change from the first screen.
                                while (wait > 0 && lastDisplay.Substring(0, 24).Trim().Equals(display))
                                {
                                    wait--;
                                    try
                                    {
                                        Thread.Sleep(100);
                                    }
                                    catch (Exception ex)
                                    {
                                        log("Check Buttons Exception: " + ex.Message);
                                    }
                                }
                                display = lastDisplay.Substring(0, 24).Trim();
                                if (display.Length > 0)
                                {
                                    // The first character of the follow-on screen is dropped and
                                    // the rest appended: a first screen ending 12345> followed by
                                    // x678 gives SPD12345678.
                                    speedDial += display.Substring(1);
                                }
                            }
                            def = "SPD" + speedDial;
                        }
                        else
                        {
                            // Without CALL, the digits after the last colon become the definition,
                            // so 1:204 gives 204. Any non-digit turns it into OTHER, and an empty
                            // tail stays empty.
                            def = display.Substring(display.LastIndexOf(":") + 1);
                            for (int i = 0; i < def.Length; i++)
                            {
                                if (!char.IsDigit(def, i))
                                {
                                    def = "OTHER";
                                    break;
                                }
                            }
                        }
                        btn = m_btnDefs.Find(prefix + Convert.ToString(key + 1));
                        if (btn != null)
                        {
                            btn.ActualDefinition = def;
                        }
                    }
                    else if (m_KeyDefs[key].StartsWith("OTHER"))
                    {
                        // An OTHER TAPI definition counts as OK only when the display shows VACANT
                        // or EMPTY. ActualDefinition is left unchanged in this branch.
                        if (display.IndexOf("VACANT") >= 0 || display.IndexOf("EMPTY") >= 0)
                        {
                            details.Append("OK -- OTHER");
                        }
                        else
                        {
                            details.Append("should be ");
                            details.Append(display);
                            details.Append(" not OTHER");
                        }
                    }
                    else if (display.IndexOf("EMPTY") >= 0 || display.IndexOf("VACANT") >= 0)
                    {
                        // A vacant key with a non-OTHER TAPI definition still counts as OK, but
                        // its ActualDefinition becomes OTHER.
                        details.Append("OK, but should be OTHER not ");
                        details.Append(m_KeyDefs[key]);
                        def = prefix + Convert.ToString(key + 1);
                        btn = m_btnDefs.Find(def);
                        if (btn != null)
                        {
                            def = "OTHER";
                            btn.ActualDefinition = def;
                        }
                    }
                    else
                    {
                        // Any other display is accepted. If the text after the last colon (a colon
                        // at position 0 doesn't count) equals the TAPI definition, only that text
                        // is printed; otherwise both sides are. The stored definition becomes
                        // OTHER in every case.
                        colon = display.LastIndexOf(':');
                        if (colon > 0)
                        {
                            tail = display.Substring(colon + 1);
                            if (tail.Equals(m_KeyDefs[key]))
                            {
                                details.Append("OK -- ");
                                details.Append(tail);
                            }
                            else
                            {
                                details.Append("OK -- actual = ");
                                details.Append(display);
                                details.Append(" TAPI = ");
                                details.Append(m_KeyDefs[key]);
                            }
                        }
                        else
                        {
                            details.Append("OK -- actual = ");
                            details.Append(display);
                            details.Append(" TAPI = ");
                            details.Append(m_KeyDefs[key]);
                        }
                        def = prefix + Convert.ToString(key + 1);
                        btn = m_btnDefs.Find(def);
                        if (btn != null)
                        {
                            def = "OTHER";
                            btn.ActualDefinition = def;
                        }
                    }

                    key++;
                    // After the last line key, a 36-button set restarts at key 0 with the BTN_OT
                    // prefix. The end of the second pass leaves key equal to keyCount, which ends
                    // the loop.
                    if (key == keyCount)
                    {
                        if (hasOneTouch && !doingOneTouch)
                        {
                            doingOneTouch = true;
                            key = 0;
                            prefix = "BTN_OT";
                        }
                    }
                    details.Append("\n");
                }
            }

            string result = null;
            details.Append("</Details>");
            errors.Append("</Error>");
            // The Error block goes ahead of Details only when a CAP, SIE or headset check failed.
            if (hasErrors)
            {
                result = errors.ToString() + details.ToString();
            }
            else
            {
                result = details.ToString();
            }
            log("CheckButtons result:\n" + result);
            // A learned headset key is only logged here.
            if (oldHeadsetKey != headsetKey)
            {
                log("Save config for headset Key change from " + oldHeadsetKey.ToString() + " to " + headsetKey.ToString());
            }
            // Logs the full button table, including every definition set above.
            log(m_btnDefs.ToString());
            return result;
        }

        /// <summary>
        /// Writes each ButtonDef's ActualDefinition, named by its ID, to the TSP and UI Button
        /// subkeys of the current line, and returns true only when both keys open and every value
        /// is written. A negative curCALTETIXLine, a missing key or any exception gives false, and
        /// values written before an exception stay written.
        /// </summary>
        public virtual bool UpdateButtonDefinitions()
        {
            bool updated = false;
            string basePath = "Software\\CALTETIX\\Ktscti\\Necksu32.tsp\\Config\\Line";
            string buttonPath;
            RegistryKey tspKey = null;
            RegistryKey uiKey = null;
            try
            {
                if (curCALTETIXLine >= 0)
                {
                    buttonPath = basePath + curCALTETIXLine.ToString() + "\\Button\\";
                    tspKey = Registry.LocalMachine.OpenSubKey(buttonPath + "TSP", true);
                    uiKey = Registry.LocalMachine.OpenSubKey(buttonPath + "UI", true);
                    if (tspKey != null && uiKey != null)
                    {
                        for (int i = 0; i < m_btnDefs.Count; i++)
                        {
                            ButtonDef btn = m_btnDefs[i];
                            // Both subkeys receive the same value under the button's ID.
                            tspKey.SetValue(btn.ID, btn.ActualDefinition);
                            uiKey.SetValue(btn.ID, btn.ActualDefinition);
                            if (btn.IsHeadset)
                            {
                                // For the headset button, the numeric tail of its ID is stored
                                // under HEADSET_TAG in the line's System subkey: BTN_L5 stores 5
                                // and BTN_OT12 stores 12.
                                RegistryKey systemKey = Registry.LocalMachine.OpenSubKey(basePath + curCALTETIXLine.ToString() + "\\System", true);
                                if (systemKey != null)
                                {
                                    int pos = 0;
                                    // Scans to the first digit. An ID with no digit runs past its
                                    // end and throws, and the empty catch turns that into a false
                                    // result.
                                    while (!char.IsDigit(btn.ID, pos))
                                    {
                                        pos++;
                                    }
                                    int keyNumber = int.Parse(btn.ID.Substring(pos));
                                    systemKey.SetValue(HEADSET_TAG, keyNumber);
                                    systemKey.Close();
                                }
                            }
                        }
                        tspKey.Close();
                        uiKey.Close();
                        updated = true;
                    }
                }
            }
            catch
            {
            }
            return updated;
        }

        /// <summary>
        /// Asks for an off-hook call when internalHold is set and an on-hook one otherwise.
        /// </summary>
        public virtual ICall newCall()
        {
            bool offhook = internalHold != null;
            return newCall(offhook);
        }

        /// <summary>
        /// Creates a call on the open line while holding the device lock. Returns null when no line
        /// is open or createCall throws; the exception is only logged.
        /// </summary>
        public virtual ICall newCall(bool offhook)
        {
            ICall call = null;
            lock (this)
            {
                try
                {
                    if (m_Line != null)
                    {
                        call = m_Line.createCall(offhook);
                        if (offhook && call != null)
                        {
                            // Polls every 100 ms, up to 20 times (about 2 s), for Dialtone, and
                            // returns the call whether or not dial tone arrived.
                            for (int retries = 20; retries > 0; retries--)
                            {
                                if (call.State == CallStates.Dialtone)
                                {
                                    break;
                                }
                                Thread.Sleep(100);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    log("NewCall Error: " + ex.Message);
                }
            }
            return call;
        }

        /// <summary>
        /// Releases the display and soft keys, closes voicemail, clears owners and licenses,
        /// removes every call, and closes the TAPI line and phone. shuttingDown stays true for the
        /// whole teardown and is reset even after an error. An exception skips the remaining steps,
        /// so the line or phone can stay open.
        /// </summary>
        public virtual void shutdown()
        {
            shuttingDown = true;
            try
            {
                if (m_allocRows != DisplayRows.None)
                {
                    ReleaseSoftKeys();
                    ReleaseDisplay();
                }
                if (m_vmOpen)
                {
                    // The open count is set to one before VmClose, however many opens were
                    // outstanding.
                    m_vmOpenCount = 1;
                    VmClose();
                }
                m_owners.Clear();
                m_desc.Owner = string.Empty;
                IsOpen = false;
                ReleaseLicenses();

                ICall call;
                // removeCall deletes from m_Calls, so the loop walks a copy; the final Clear
                // empties the list whatever removeCall did.
                ArrayList calls = new ArrayList(m_Calls);
                for (int i = 0; i < calls.Count; i++)
                {
                    call = (ICall)calls[i];
                    if (call != null)
                    {
                        removeCall(call);
                    }
                }
                m_Calls.Clear();

                if (m_Line != null)
                {
                    // m_Line is nulled after closing, so newCall and ReInitialize's probe treat
                    // the line as closed.
                    tapiLine.lineClose(m_Line);
                    m_Line = null;
                }
                if (m_Phone != null)
                {
                    tapiPhone.phoneClose(m_Phone);
                    m_Phone = null;
                }
            }
            catch (Exception ex)
            {
                log("Shutdown Error: " + ex.Message);
            }
            GC.Collect();
            shuttingDown = false;
        }

        /// <summary>
        /// Looks up a call by handle. A match on the descriptor Handle is returned at once;
        /// otherwise the last entry whose CallHandle matches is returned, or null. Every entry must
        /// be a CCall or the cast throws.
        /// </summary>
        private ICall findCallByHandle(int handle)
        {
            CCall match = null;
            CCall call = null;
            for (int i = 0; i < m_Calls.Count; i++)
            {
                call = (CCall)m_Calls[i];
                if (call.Descriptor.Handle == handle)
                {
                    return call;
                }
                if (call.CallHandle == handle)
                {
                    match = call;
                }
            }
            return match;
        }

        /// <summary>
        /// Casts a raw state number to CallStates. A value with no named member comes back as its
        /// digits, as Enum.ToString does.
        /// </summary>
        public string callStateToText(int state)
        {
            CallStates callState = (CallStates)state;
            return callState.ToString();
        }

        public string callStateToText(CallStates state)
        {
            return state.ToString();
        }

        /// <summary>
        /// Appends the call and returns its position, which later removals can shift.
        /// </summary>
        protected internal virtual int addCall(ICall call)
        {
            m_Calls.Add(call);
            return m_Calls.Count - 1;
        }

        /// <summary>
        /// Worker queued by removeCall on the thread pool. After 600 ms it settles a conference
        /// that is still listed and in OnHoldPendConf. With no children, or one child while no
        /// consult call exists, the conference is unflagged, set to Unknown, hidden and announced
        /// with CallRemove, but it stays in m_Calls. Two or more children, or one child during a
        /// consult, leave it untouched.
        /// </summary>
        private void QueuedRemoveCall(object state)
        {
            ICall confCall = state as ICall;
            try
            {
                if (confCall != null)
                {
                    Thread.Sleep(600);
                    // A call already gone from m_Calls or no longer pending conference is only
                    // logged.
                    if (m_Calls.Contains(confCall) && confCall.State == CallStates.OnHoldPendConf)
                    {
                        if (confCall.ChildCount == 0)
                        {
                            log("QueuedRemoveCall: Force delete of conference call " + confCall);
                            ((CCall)confCall).setConferenceCall(false);
                            confCall.State = CallStates.Unknown;
                            confCall.Descriptor.IsHidden = true;
                            QueueEvent(new DevEventArgs(this, DevEventType.CallRemove, confCall.Descriptor.Handle));
                        }
                        else if (confCall.ChildCount == 1 && m_ConsultCall == null)
                        {
                            ICall child = confCall.getChildAt(0);
                            // The remaining child is shown again as an ordinary call: IsChildCall
                            // is cleared and a CallState event raised before the conference is
                            // hidden.
                            if (child != null && child.ChildCall)
                            {
                                log(string.Format("QueuedRemoveCall: Delete conference with only child {0}", child));
                                child.Descriptor.IsChildCall = false;
                                QueueEvent(new DevEventArgs(this, DevEventType.CallState, child.Descriptor));
                            }
                            else
                            {
                                log(string.Format("QueuedRemoveCall: Delete conference {0}", confCall));
                            }
                            ((CCall)confCall).setConferenceCall(false);
                            confCall.State = CallStates.Unknown;
                            confCall.Descriptor.IsHidden = true;
                            QueueEvent(new DevEventArgs(this, DevEventType.CallRemove, confCall.Descriptor.Handle));
                        }
                    }
                    else
                    {
                        log("QueuedRemoveCall: Don't drop/remove call " + confCall);
                    }
                }
            }
            catch (Exception ex)
            {
                log("QueuedRemoveCall Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Removes the call with raiseEvent true, so CallRemove is always queued.
        /// </summary>
        protected internal virtual int removeCall(ICall call)
        {
            return removeCall(call, true);
        }

        /// <summary>
        /// Unhooks the call from m_Calls, from TAPI and from every role field, and returns its
        /// former index or -1; the cleanup still runs for an unlisted call. raiseEvent false
        /// suppresses CallRemove only when the call is also no longer valid. An exception is logged
        /// and skips the remaining steps.
        /// </summary>
        internal int removeCall(ICall call, bool raiseEvent)
        {
            bool removeConference = false;
            // The index is taken before removal and is the value returned.
            int index = findCall(call);
            try
            {
                if (index >= 0)
                {
                    lock (m_Calls)
                    {
                        m_Calls.Remove(call);
                    }
                }
                if (tapiLine != null)
                {
                    tapiLine.removeCall(call);
                }
                log("Remove call " + call);

                // A negative deallocate result is a TAPI error code. It is reinterpreted as
                // unsigned to name the LineErrReturn value in the log, and removal carries on.
                int result = call.deallocate();
                if (result < 0)
                {
                    LineErrReturn err = (LineErrReturn)(uint)result;
                    log(string.Format("CaltetixDevice.RemoveCall: Error deallocating call {0} -- {1}", call, err), true);
                }

                if (call.Equals(m_ConsultCall))
                {
                    m_ConsultCall = null;
                }
                // Removing the conference itself drops all of its children. On a trunk device it
                // also tells the ACD proxy that the conference ended, taking the trunk number as
                // Number without its first character, so T12 gives 12.
                if (call.Equals(m_ConfCall) || call.isConferenceCall())
                {
                    log("Setting ConfCall to null");
                    m_ConfCall = null;
                    call.removeAllChildren();
                    if (m_desc.DeviceType == DeviceTypes.Trunk && CtiManager.acdProxy != null && !string.IsNullOrEmpty(m_desc.Number))
                    {
                        int trunk = 0;
                        string trunkText = m_desc.Number.Substring(1);
                        if (int.TryParse(trunkText, out trunk))
                        {
                            CtiManager.acdProxy.ConferenceEnd(trunk);
                        }
                        else
                        {
                            log("removeCall: Conference notify unable to parse trunk number " + trunkText, true);
                        }
                    }
                }
                // A child leaving the conference lowers the child count. Below two,
                // removeConference hands the conference to delayed cleanup at the end.
                if (call.ChildCall)
                {
                    if (m_ConfCall != null && ((CCall)m_ConfCall).hasChild(call) && ((CCall)m_ConfCall).removeChild(call))
                    {
                        log("RemoveCall: Conference child count = " + m_ConfCall.ChildCount.ToString());
                        if (m_ConfCall.ChildCount < 2)
                        {
                            removeConference = true;
                        }
                    }
                    // A conference leave goes to the ACD proxy only for calls on a trunk and only
                    // when this device is an extension.
                    if (call.Trunk > 0 && CtiManager.acdProxy != null)
                    {
                        if (m_desc.DeviceType == DeviceTypes.Extension || m_desc.DeviceType == DeviceTypes.Extension)
                        {
                            log("RemoveCall: Raise ConferenceLeave for ACD");
                            CtiManager.acdProxy.ConferenceLeave(m_desc.Number, call.Trunk);
                        }
                        else
                        {
                            log("RemoveCall: Ignore conference leave for non-ext");
                        }
                    }
                }
                if (call.Equals(m_ActiveCall))
                {
                    m_ActiveCall = null;
                }
                if (call.Equals(pendingCall))
                {
                    pendingCall = null;
                }
                if (call.Equals(pageCall))
                {
                    log("CaltetixDevice.removeCall:  clear page call");
                    pageCall = null;
                }
                // Removing the local park call breaks the link to the originating device. Unless
                // that call is Connected it becomes ParkIdle, and the originator is told through
                // callStateChange.
                if (call.Equals(m_localParkCall))
                {
                    m_localParkCall = null;
                    if (m_parkOriginator != null && m_parkOrigCall != null)
                    {
                        log(string.Format("CaltetixDevice.removeCall:  Remove park linkage call {0} for {1}", m_parkOrigCall, m_parkOriginator.Descriptor.Number), true);
                        if (m_parkOrigCall.State != CallStates.Connected)
                        {
                            m_parkOrigCall.State = CallStates.ParkIdle;
                            m_parkOriginator.callStateChange(m_parkOrigCall, CallStates.ParkIdle, 0, 0);
                        }
                        m_parkOrigCall = null;
                        m_parkOriginator = null;
                        m_localParkCall = null;
                    }
                }
                // If this call was also m_ActiveCall, that field was already cleared above, so
                // m_CurrentCall can become null here.
                if (call.Equals(saveCurrent))
                {
                    m_CurrentCall = m_ActiveCall;
                    saveCurrent = null;
                }
                // When the transfer call goes, the consult call loses its consult flag and
                // m_ConsultCall is cleared. A CallState event is raised for it only if it is still
                // listed.
                if (call.Equals(m_XfrCall))
                {
                    m_XfrCall = null;
                    if (m_ConsultCall != null)
                    {
                        ((CCall)m_ConsultCall).setConsultCall(false);
                        int consultIndex = findCall(m_ConsultCall);
                        if (consultIndex >= 0)
                        {
                            QueueEvent(new DevEventArgs(this, DevEventType.CallState, m_ConsultCall.Descriptor));
                        }
                        m_ConsultCall = null;
                    }
                }

                // The feature mask is refreshed before CallRemove. The event is the same whether
                // or not the call was listed; the unlisted case only adds a log line.
                if (call.isValid() || raiseEvent)
                {
                    UpdateFeatureMask(true);
                    if (index >= 0)
                    {
                        QueueEvent(new DevEventArgs(this, DevEventType.CallRemove, call.Descriptor.Handle));
                    }
                    else
                    {
                        log("removeCall:  No record of call " + call.Descriptor.ToString());
                        QueueEvent(new DevEventArgs(this, DevEventType.CallRemove, call.Descriptor.Handle));
                    }
                }
                else
                {
                    log("removeCall: Don't raise event for call " + call.Descriptor.ToString());
                }

                // Any removal during voicemail playback ends it. If this was the playback call it
                // is marked invalid, which also keeps it out of the call log below.
                if (m_vmPlaying)
                {
                    VmPlayComplete();
                    if (ReferenceEquals(call, m_vmCall))
                    {
                        m_vmCall = null;
                        log("removeCall: Set VM playback call as invalid");
                        call.Descriptor.IsValid = false;
                    }
                }

                CallDescriptor desc = call.Descriptor;
                bool isLineKey = false;
                // Only extensions log calls, and only valid calls that are neither consult nor
                // conference calls. An address from 1 to 249 whose lamp is an extension key marks
                // the call as a line-key call.
                if (m_desc.DeviceType == DeviceTypes.Extension || m_desc.DeviceType == DeviceTypes.Extension)
                {
                    if (CtiManager.CallLogger != null && desc.IsValid && !desc.IsConsultCall && !desc.IsConferenceCall)
                    {
                        if (desc.Address > 0 && desc.Address < 250)
                        {
                            KeyLamp lamp = FindLamp(desc.Address);
                            if (lamp != null && lamp.KeyType == DeviceTypes.Extension)
                            {
                                isLineKey = true;
                            }
                        }
                        CtiManager.LogCall(m_desc.Number, desc, isLineKey);
                    }
                }

                // Conference cleanup is handed to QueuedRemoveCall on the thread pool. m_ConfCall
                // is cleared now, so further child removals no longer find it.
                if (removeConference && m_ConfCall != null)
                {
                    log("CaltetixDevice.removeCall: queue removal of conference call " + m_ConfCall.Descriptor.ToString());
                    ThreadPool.QueueUserWorkItem(new WaitCallback(QueuedRemoveCall), m_ConfCall);
                    m_ConfCall = null;
                }
            }
            catch (Exception ex)
            {
                log("CaltetixDevice.removeCall Error: " + ex.Message);
            }
            return index;
        }

        /// <summary>
        /// Returns the first index whose entry Equals the call, or -1. It takes the m_Calls lock,
        /// which removeCall also holds around Remove.
        /// </summary>
        protected internal virtual int findCall(ICall call)
        {
            int index = -1;
            lock (m_Calls)
            {
                for (int i = 0; i < m_Calls.Count; i++)
                {
                    if (call.Equals(m_Calls[i]))
                    {
                        index = i;
                        break;
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// Returns the first visible call that is Offering, or Unknown with Offering as its
        /// previous state; null if none.
        /// </summary>
        protected internal virtual ICall findOfferingCall()
        {
            ICall call = null;
            ICall found = null;
            lock (m_Calls)
            {
                for (int i = 0; i < m_Calls.Count; i++)
                {
                    call = (ICall)m_Calls[i];
                    if (call.State == CallStates.Offering && !call.isHidden())
                    {
                        found = call;
                        break;
                    }
                    if (call.State == CallStates.Unknown && !call.isHidden() && call.PreviousState == CallStates.Offering)
                    {
                        found = call;
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Finds another call on the same trunk, skipping the one whose CallHandle equals
        /// ignoreHandle. A trunk of 0 or below never matches and gives null.
        /// </summary>
        protected internal virtual ICall findDuplicateCall(int trunk, int ignoreHandle)
        {
            ICall call;
            ICall found = null;
            lock (m_Calls)
            {
                if (trunk > 0)
                {
                    for (int i = 0; i < m_Calls.Count; i++)
                    {
                        call = (ICall)m_Calls[i];
                        if (call.Trunk == trunk && call.CallHandle != ignoreHandle)
                        {
                            found = call;
                            break;
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Returns the first call in ParkHold whose ParkLocation Equals the given orbit, or null.
        /// </summary>
        protected internal virtual ICall FindParkedCall(string orbit)
        {
            ICall call = null;
            ICall found = null;
            lock (m_Calls)
            {
                for (int i = 0; i < m_Calls.Count; i++)
                {
                    call = (ICall)m_Calls[i];
                    if (call.State == CallStates.ParkHold && call.ParkLocation.Equals(orbit))
                    {
                        found = call;
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// True when any call is Offering at address 0 or at answerAddress; calls offering on other
        /// addresses don't count.
        /// </summary>
        protected internal virtual bool offeringOnLine()
        {
            ICall call;
            bool offering = false;
            lock (m_Calls)
            {
                for (int i = 0; i < m_Calls.Count; i++)
                {
                    call = (ICall)m_Calls[i];
                    if (call.State == CallStates.Offering)
                    {
                        if (call.getAddress() == 0 || call.getAddress() == answerAddress)
                        {
                            offering = true;
                            break;
                        }
                    }
                }
            }
            return offering;
        }

        /// <summary>
        /// Recovers the TAPI line; the state argument is unused. Each pass probes address 0's
        /// status, and a status ends the loop. retries starts at 5 and is checked with &gt;= 0, so
        /// up to six probes (about 60 s) run before it falls back to shutdown and Open.
        /// </summary>
        private void ReInitialize(object state)
        {
            int result = -1;
            int retries = 5;
            while (result != 0)
            {
                try
                {
                    // The 10 s sleep comes before every attempt, including the first.
                    Thread.Sleep(10000);
                }
                catch (Exception ex)
                {
                    log("Re-Initialize TAPI Exception: " + ex.Message);
                }
                if (retries >= 0 && m_Line != null)
                {
                    ILineAddressStatus status = m_Line.getAddressStatus(0);
                    if (status != null)
                    {
                        result = 0;
                        log("Recovered from refresh OK");
                    }
                    else
                    {
                        log("Not recovered from refresh");
                    }
                    retries--;
                }
                else
                {
                    // shutdown nulls m_Line, so each later pass reopens again until Open returns
                    // 0. With no line open at the start, the method goes straight to this path.
                    shutdown();
                    result = Open();
                    log("Tapi re-init return: " + result);
                }
            }
            // riw is cleared only after recovery, since the loop has no other exit.
            riw = null;
        }

        /// <summary>
        /// Refreshes lastDisplay from the phone unless CtiManager.monitorPhones is set, then
        /// returns when the text is missing or shorter than NUM_BLF.
        /// </summary>
        public void CheckDisplay()
        {
            if (m_Phone != null && !CtiManager.monitorPhones)
            {
                lastDisplay = m_Phone.getDisplay();
            }
            if (lastDisplay == null || lastDisplay.Length < NUM_BLF)
            {
                return;
            }
            // Off-premise forwarding is checked only with no current call, when m_IPK2 is false
            // and the device is Idle. OFF-PREMISE must appear after the first character; finding
            // it sets Forward and raises DevChange. Not finding it only clears m_offPremActive.
            if (m_CurrentCall == null && !m_IPK2)
            {
                int offPremise = lastDisplay.IndexOf("OFF-PREMISE");
                if (m_desc.CurrentState == DeviceStates.Idle)
                {
                    if (offPremise > 0)
                    {
                        m_fwdState = ForwardStates.On;
                        m_desc.CurrentState = DeviceStates.Forward;
                        log("CheckDisplay:  Set Forward On for Off-Premise", true);
                        m_offPremActive = true;
                    }
                    else
                    {
                        m_offPremActive = false;
                    }
                    // The state was Idle on entry, so this holds only when Forward was just set.
                    if (m_desc.CurrentState != DeviceStates.Idle)
                    {
                        QueueEvent(new DevEventArgs(this, DevEventType.DevChange, new DeviceChangeArgs(m_desc, string.Empty)));
                    }
                }
            }
            // Night-service text is passed on to CheckNightMode.
            if (lastDisplay.IndexOf("NIGHT SERVICE SWITCHING") >= 0)
            {
                CheckNightMode();
            }
        }

        /// <summary>
        /// Sets CtiManager.curNightMode from the tag that begins the text after the first 24
        /// characters, so &lt;Rest&gt; gives Rest. Any other text, including none, gives Day. A
        /// display of 24 characters or fewer leaves the mode unchanged.
        /// </summary>
        internal void CheckNightMode()
        {
            if (lastDisplay.Length <= 24)
            {
                return;
            }
            string mode = lastDisplay.Substring(24).Trim();
            // Tags are matched by prefix, and none of them is a prefix of another (<Night> differs
            // from <Night2> at its sixth character), so the order of the tests doesn't change the
            // result.
            if (mode.StartsWith("<Night>"))
            {
                CtiManager.curNightMode = NightServiceModes.Night;
            }
            else if (mode.StartsWith("<Mid-night>"))
            {
                CtiManager.curNightMode = NightServiceModes.Mignight;
            }
            else if (mode.StartsWith("<Rest>"))
            {
                CtiManager.curNightMode = NightServiceModes.Rest;
            }
            else if (mode.StartsWith("<Day2>"))
            {
                CtiManager.curNightMode = NightServiceModes.Day2;
            }
            else if (mode.StartsWith("<Night2>"))
            {
                CtiManager.curNightMode = NightServiceModes.Night2;
            }
            else if (mode.StartsWith("<Midnight2>"))
            {
                CtiManager.curNightMode = NightServiceModes.Midnight2;
            }
            else if (mode.StartsWith("<Rest2>"))
            {
                CtiManager.curNightMode = NightServiceModes.Rest2;
            }
            else
            {
                CtiManager.curNightMode = NightServiceModes.Day;
            }
        }

        /// <summary>
        /// Re-reads the state of any call held for more than 10 s and reports a change. The first
        /// ParkHold call on a trunk ends the scan. If no device exists for that trunk, or its
        /// device no longer holds the call parked, the call becomes ParkIdle and the linkage is
        /// removed. So at most one parked call is checked per run, and calls before it in the list
        /// are not examined.
        /// </summary>
        internal void CheckParkedTrunks()
        {
            ICall call = null;
            try
            {
                // Walking backward checks the most recently added calls first.
                for (int i = m_Calls.Count - 1; i >= 0; i--)
                {
                    call = (ICall)m_Calls[i];
                    if (call.State == CallStates.ParkHold && call.Trunk > 0)
                    {
                        CALTETIXDevice trunkDevice = CtiManager.FindDeviceForTrunk(call.Trunk);
                        if (trunkDevice != null)
                        {
                            // A call still parked on its trunk device ends the scan with nothing
                            // changed.
                            if (trunkDevice.IsParked(call))
                            {
                                break;
                            }
                            log("CheckParkedTrunks:  Remove park linkage for " + call.ToString());
                            call.State = CallStates.ParkIdle;
                            callStateChange(call, call.State, 0, 4);
                            trunkDevice.RemoveParkLinkage();
                            break;
                        }
                        log("CheckParkedTrunks:  No device - Remove park linkage for " + call.ToString());
                        call.State = CallStates.ParkIdle;
                        callStateChange(call, call.State, 0, 4);
                        break;
                    }
                    if (call.State == CallStates.OnHold)
                    {
                        // A call put on hold 12 s ago is re-checked; one held 8 s ago is not.
                        TimeSpan held = DateTime.Now.Subtract(call.LastChangeTime);
                        if (held.TotalSeconds > 10d)
                        {
                            // Only a RefreshState result other than OnHold is passed to
                            // callStateChange.
                            CallStates actual = ((CCall)call).RefreshState();
                            if (actual != CallStates.OnHold)
                            {
                                log("CaltetixDevice.CheckParkedTrunks:  Missed call state for held call " + call.ToString());
                                callStateChange(call, actual, 0, 4);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log("CaltetixDevice.CheckParkedTrunks Error: " + ex.Message, true);
            }
        }
    }
}
