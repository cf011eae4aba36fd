/*
 * Carries out this device's voice-mail, forwarding, do-not-disturb, custom-message,
 * background-music and night-service commands, plus number translation and monitor registration.
 * Most commands take the device lock, then drive the phone through m_telBasic requests or by
 * dialing feature-code digit strings looked up with CtiManager.GetFeatureCode. Between steps they
 * call waitForReply and sleep, polling m_curCall, m_actCall and m_consultCall; those loops can
 * only end early if another thread changes these fields. Dialed service calls are usually hidden
 * and dropped once the digits are sent. transferVoiceMail and ToggleBackgroundMusic queue their
 * work on the thread pool and return at once, so their return values carry no outcome. Most
 * commands catch exceptions and only log them.
 */
using Microsoft.Win32;
using System;
using System.Text;

using System.Windows.Forms;

using System.Runtime.Remoting.Lifetime;
using ElriNia;
using TorvoTix.UdpEvent;

using System.Threading;

using TorvoTix;

namespace TorvoTix.CtiServer
{
    public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
    {
        #region VoiceMail commands
        //runs the VM transfer in the background so the UDP process won't block
        private void VMTransferProc(Object box)
        {
            // The device lock is held for the whole sequence, sleeps included, so other commands
            // on this device wait until the transfer finishes or fails. The pilot path with BELNETIA
            // can sleep for about 3.3 s (200 ms + 2 s + 1 s + 100 ms). The direct path can sleep
            // for about 10.5 s, plus the reply waits.
            lock (this)
            {
                // The cast runs before the try block, so a non-string argument throws out of this
                // method instead of being logged; the value is used as the mailbox digits on the
                // pilot path and as the consult destination on the direct path.
                string recall = (string)box;
                Log("VoiceMail Transfer (background) to " + recall);
                try
                {
                    // Without an active call there is nothing to transfer, and the method returns
                    // without logging anything further.
                    if (m_actCall != null)
                    {
                        // The transfer code defaults to CtiManager.vMailDialTerm and is replaced
                        // by the VoiceMailTransfer feature code's AccessCode when that code is
                        // defined, even if the AccessCode is empty.
                        string code = CtiManager.vMailDialTerm;
                        FeatureCode fc = CtiManager.GetFeatureCode(ElriNia.FeatureCodes.VoiceMailTransfer);
                        if (fc != null)
                        {
                            code = fc.AccessCode;
                        }

                        string pilot = CtiManager.settings.VoiceMailPilot;
                        // Any non-empty BelnetiaAddress turns on the BELNETIA timing and the extra
                        // quick-transfer dial on the pilot path; it has no effect on the direct
                        // path.
                        bool useBelnetia = !string.IsNullOrEmpty(CtiManager.settings.BelnetiaAddress);
                        // A configured pilot selects the pilot path: consult the pilot, dial the
                        // mailbox digits into that call, then complete. With no pilot, the direct
                        // path consults the mailbox number itself and dials the transfer code
                        // instead.
                        if (!string.IsNullOrEmpty(pilot))
                        {
                            Log("VoiceMail Transfer through pilot");
                            // A null descriptor ends the method without completing or dropping
                            // anything, so the original call is left as it was.
                            ElriNia.CallDescriptor cd = setupTransfer(CtiManager.settings.VoiceMailPilot, false, false);
                            if (cd != null)
                            {
                                waitForReply();
                                System.Threading.Thread.Sleep(200);
                                if (useBelnetia)
                                {
                                    // With BELNETIA, poll up to 20 × 100 ms for the consult call to
                                    // become active. A fixed 1 s pause follows before the mailbox
                                    // digits are sent.
                                    for (int i = 0; m_actCall == null && i < 20; i++)
                                    {
                                        System.Threading.Thread.Sleep(100);
                                    }
                                    System.Threading.Thread.Sleep(1000);
                                }
                                Log("VoiceMail Transfer dial mailbox {0}", recall);
                                // The mailbox digits go straight to m_telBasic.Dial rather than
                                // through the dial helper, and the returned error code is ignored.
                                m_telBasic.Dial(recall, out replyPending);
                                waitForReply();
                                if (useBelnetia)
                                {
                                    System.Threading.Thread.Sleep(100);
                                    Log("VoiceMail Transfer dial Quick Transfer code {0}", code);
                                    // The quick-transfer code is sent only on the BELNETIA path.
                                    // Without BELNETIA the mailbox digits alone are sent before
                                    // completing.
                                    m_telBasic.Dial(code, out replyPending);
                                    waitForReply();
                                }
                                // completeTransfer runs even when the BELNETIA poll timed out with
                                // m_actCall still null.
                                completeTransfer();
                            }
                        }
                        else
                        {
                            // The direct path uses the two-argument setupTransfer overload, with
                            // the mailbox number as the consult destination.
                            CallDescriptor curCD = setupTransfer(recall, false);
                            if (curCD != null)
                            {
                                waitForReply();
                                dial(code, false);
                                waitForReply();
                                int i = 0;
                                System.Threading.Thread.Sleep(500);
                                // The poll stops early when m_actCall appears or when m_curCall
                                // reaches Offering or Connected. Otherwise it ends after 100 tries
                                // with both conditions false.
                                for (; m_actCall == null && i < 100; i++)
                                {
                                    if (m_curCall != null && (m_curCall.State == CallStates.Offering || m_curCall.State == CallStates.Connected))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        System.Threading.Thread.Sleep(100);
                                    }
                                }
                                // Only an active call or an Offering current call leads to
                                // completeTransfer. A current call that is Connected with no
                                // active call, or a timeout, falls back to the Transfer key plus
                                // drop. Example: the loop broke on Connected with m_actCall null,
                                // so the key-press branch runs.
                                if (m_actCall != null || (m_curCall != null && m_curCall.State == CallStates.Offering))
                                {
                                    Log("Complete VoiceMail Transfer via CompleteTransfer");
                                    completeTransfer();
                                }
                                else
                                {
                                    Log("Complete VoiceMail Transfer via key press");
                                    KeyPress(ButtonIds.Transfer);
                                    drop();
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // The work runs on its own thread with no result channel, so this log line is
                    // the only trace of a failure.
                    Log("VoiceMailTransfer Error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Transfer to the Voice Mail Extension
        /// </summary>
        public int transferVoiceMail()
        {
            // The state argument 0 is ignored by CompleteTransferVM. The 0 returned here only
            // means the work was queued, not that the transfer succeeded.
            ThreadPool.QueueUserWorkItem(new WaitCallback(CompleteTransferVM), 0);
            return 0;
        }

        internal void CompleteTransferVM(object state)
        {
            // The lock is taken on the pool thread, so the queued work waits behind any other
            // locked command on this device before it starts.
            lock (this)
            {
                try
                {
                    // With no current call there is nothing to transfer, so this path just dials
                    // the pilot to start a call to voice mail. With no pilot configured it does
                    // nothing.
                    if (m_curCall == null)
                    {
                        if (!string.IsNullOrEmpty(CtiManager.settings.VoiceMailPilot))
                        {
                            dial(CtiManager.settings.VoiceMailPilot, false);
                        }
                    }
                    else
                    {
                        string code = CtiManager.vMailDialTerm;
                        FeatureCode fc = CtiManager.GetFeatureCode(ElriNia.FeatureCodes.VoiceMailTransfer);
                        if (fc != null)
                        {
                            code = fc.AccessCode;
                        }

                        // A null or empty transfer code leaves an existing call untouched.
                        if (code != null && code.Length > 0)
                        {
                            // With a consult call up, the code is dialed into it. After a 1 s
                            // pause the loop polls up to 25 × 200 ms (5 s) for the current call to
                            // reach Offering or OnHold. The transfer is completed whether or not
                            // that state was seen.
                            if (m_consultCall != null)
                            {
                                waitForReply();
                                Log("Dialing quick voicemail transfer code");
                                m_telBasic.Dial(code, out replyPending);
                                waitForReply();
                                System.Threading.Thread.Sleep(1000);
                                for (int i = 0; i < 25; i++)
                                {
                                    if (m_curCall != null && (m_curCall.State == CallStates.Offering || m_curCall.State == CallStates.OnHold))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        System.Threading.Thread.Sleep(200);
                                    }
                                }
                                Log("Completing transfer to mailbox");
                                completeTransfer();
                                // waitForConsult is cleared only on this consult path; the other
                                // branches leave it as it was.
                                waitForConsult = false;
                            }
                            else if (m_curCall != null)
                            {
                                // Without a consult call, the code is dialed only into a
                                // Connected, Proceeding or Offering call. No reply wait or
                                // completion follows, and other states do nothing.
                                if (m_curCall.State == CallStates.Connected || m_curCall.State == CallStates.Proceeding || m_curCall.State == CallStates.Offering)
                                {
                                    m_telBasic.Dial(code, out replyPending);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log("TransferVoiceMail Error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Call to the Voice Mail Pilot
        /// </summary>
        public void CheckVoiceMail()
        {
            lock (this)
            {
                try
                {
                    Log("CheckVoiceMail");
                    // fc.AccessCode is read without a null check; a null code would throw and
                    // reach the catch below.
                    FeatureCode fc = CtiManager.GetFeatureCode(ElriNia.FeatureCodes.VoiceMailLocal);
                    // Uses the VoiceMailLocal feature code, not settings.VoiceMailPilot as the
                    // transfer paths do.
                    if (fc != null && fc.AccessCode.Length > 0)
                    { dial(fc.AccessCode, false); }
                    else
                    { Log("CheckVoiceMail:  No local voice mail code defined"); }
                }
                catch (Exception e)
                {
                    Log("CheckVoiceMail Error: {0}", e.Message);
                }
            }
        }
        /// <summary>
        /// Returns the current call descriptor, with CalledID set to the mailbox, only on the
        /// non-Japan transfer path when a call exists afterwards. The Japan path, the own-mailbox
        /// case, a missing feature code and any exception all return null.
        /// </summary>
        public ElriNia.CallDescriptor voiceMailDial(string mailBox)
        {
            ElriNia.CallDescriptor result = null;
            lock (this)
            {
                try
                {
                    // The Japan path dials the pilot, then waits 500 ms plus up to 100 × 100 ms
                    // for an active call. It dials the mailbox even if none appeared. A dial error
                    // is logged in hexadecimal (4096 logs as 1000), and only a zero result leads
                    // to the wait and drop.
                    if (m_isJapan)
                    {
                        Log("VoiceMailDial via pilot");
                        string pilot = CtiManager.settings.VoiceMailPilot;
                        if (!string.IsNullOrEmpty(pilot))
                        {
                            dial(pilot, false);
                            waitForReply();
                            int i = 0;
                            System.Threading.Thread.Sleep(500);
                            for (; m_actCall == null && i < 100; i++)
                            {
                                System.Threading.Thread.Sleep(100);
                            }
                            Log("VoiceMailDial dial mailbox");
                            int err = m_telBasic.Dial(mailBox, out replyPending);
                            if (err == 0)
                            {
                                waitForReply();
                                drop();
                            }
                            else
                            {
                                Log("VoiceMailDial Mailbox dial Error: {0}", Convert.ToString(err, 16));
                            }
                        }
                    }
                    else if (mailBox.Equals(m_desc.Number))
                    {
                        // Asking for one's own mailbox becomes a plain voice-mail check.
                        // CheckVoiceMail's own lock(this) re-enters the monitor already held on
                        // this thread, so it does not block.
                        Log("VoiceMailDial:  Mailbox {0} = self.  Use CheckVoiceMail", mailBox);
                        this.CheckVoiceMail();
                    }
                    else
                    {
                        // This path needs the VoiceMailTransfer feature code with a non-empty
                        // AccessCode. Without one, nothing is dialed and null is returned.
                        ElriNia.FeatureCode fc = CtiManager.GetFeatureCode(ElriNia.FeatureCodes.VoiceMailTransfer);
                        if (fc != null && fc.AccessCode.Length > 0)
                        {
                            Log(string.Format("VoiceMailDial {0}", mailBox));
                            // On Aspire, the mailbox and code are sent as two dials: the mailbox
                            // first, then 500 ms plus up to 50 × 100 ms polling for Offering,
                            // Connected or Proceeding, then the code. Elsewhere they are joined
                            // into one string; mailbox 201 with code 88 dials 20188.
                            if (m_isAspire)
                            {
                                dial(mailBox, false);
                                waitForReply();
                                int c = 0;
                                System.Threading.Thread.Sleep(500);
                                for (bool loop = true; loop && c < 50; c++)
                                {
                                    System.Threading.Thread.Sleep(100);
                                    if (m_curCall != null && (m_curCall.State == CallStates.Offering || m_curCall.State == CallStates.Connected || m_curCall.State == CallStates.Proceeding))
                                    {
                                        break;
                                    }
                                }
                                Log(string.Format("VoiceMailDial dial quick transfer code [{0}]", fc.AccessCode));
                                int err = m_telBasic.Dial(fc.AccessCode, out replyPending);
                                if (err == 0)
                                {
                                    waitForReply();
                                }
                            }
                            else
                            {
                                dial(mailBox + fc.AccessCode, false);
                                waitForReply();
                            }
                            // CallDescriptor is a reference type here, since it is assigned null,
                            // so setting CalledID changes the device's own current-call descriptor
                            // as well as the returned one.
                            if (m_curCall != null)
                            {
                                result = m_curCall;
                                result.CalledID = mailBox;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log("VoiceMailDial Error: " + e.Message);
                }
            }
            return result;
        }
        public void setupLineConfig()
        {
        }
        #endregion

        #region Forwarding commands
        /// <summary>
        /// m_fwdDest is recorded even when setForward fails, but m_fwdState becomes On only when it
        /// reports success.
        /// </summary>
        public bool forwardAllCalls(string dest)
        {
            bool result = false;
            result = setForward(dest, ForwardModes.Unconditional);
            if (result)
            {
                m_fwdState = ForwardStates.On;
            }
            m_fwdDest = dest;
            return result;
        }
        /// <summary>
        /// Tries up to three routes. The first, for unconditional and busy modes only, pushes the
        /// settings through xpWrapper. If that route is skipped or fails, either a
        /// m_telBasic.Forward request is sent or a feature-code digit string is dialed on a hidden
        /// call that is then dropped. Returns true only when the Forward request is sent or the
        /// hidden call is dropped.
        /// </summary>
        public bool setForward(string dest, ForwardModes mode)
        {
            bool result = false;
            bool useCode = false;
            bool ucSetted = false;
            bool ok = true;
            bool ucFlag = false;
            int[] conds;
            ElriNia.ForwardConditions code;
            int[] opts;
            string[] nums;
            int err;
            ElriNia.FeatureCode fc;
            string digits;
            lock (this)
            {
                try
                {
                    Log("Set Forward {0} to {1}", mode, dest);
                    // Long destinations are translated once here. The non-Aspire dialing route
                    // translates dest again before building its digit string.
                    if (dest.Length > CtiManager.dialPlanLen)
                    {
                        dest = translateNumber(dest);
                    }
                    if (m_fwdSettings != null)
                    {
                        // Unconditional mode sets both destinations and type
                        // F_INTERNAL_AND_EXTERNAL. A mode that leaves ucFlag false skips the XML
                        // update and goes straight to the phone routes.
                        if (mode == ForwardModes.Unconditional)
                        {
                            ucFlag = true;
                            m_fwdSettings.InternalDestination = dest;
                            m_fwdSettings.ExternalDestination = dest;
                            m_fwdSettings.ForwardType = UcForwardState.F_INTERNAL_AND_EXTERNAL;
                        }
                        else if (mode == ForwardModes.Unconditional)
                        {
                            ucFlag = true;
                            m_fwdSettings.InternalDestination = dest;
                            m_fwdSettings.ExternalDestination = dest;
                            m_fwdSettings.ForwardType = UcForwardState.F_INTERNAL_AND_EXTERNAL_BUSY;
                        }
                        else if (mode == ForwardModes.Busy)
                        {
                            ucFlag = true;
                            m_fwdSettings.InternalBusyDest = dest;
                            m_fwdSettings.ExternalBusyDest = dest;
                            // Busy mode always sets the busy destinations. The main destinations
                            // and type are overwritten only when neither F_INTERNAL_AND_EXTERNAL
                            // nor F_INTERNAL_AND_EXTERNAL_BUSY is already set.
                            if (m_fwdSettings.ForwardType != UcForwardState.F_INTERNAL_AND_EXTERNAL && m_fwdSettings.ForwardType != UcForwardState.F_INTERNAL_AND_EXTERNAL_BUSY) {
                                m_fwdSettings.InternalDestination = dest;
                                m_fwdSettings.ExternalDestination = dest;
                                m_fwdSettings.ForwardType = UcForwardState.F_INTERNAL_AND_EXTERNAL_NOANSWER;
                            }
                        }
                        if (ucFlag)
                        {
                            // The XML route is used unless ForwardViaPhone is on for a UC device.
                            // A successful update clears ok so no phone request follows, which
                            // also leaves result false. A failed update leaves ok true, so the
                            // phone routes run as a fallback.
                            if (!CtiManager.ForwardViaPhone || m_desc.DeviceType != DeviceTypes.UC)
                            {
                                if (CtiManager.xpWrapper.UpdateForwardStatus(m_fwdSettings))
                                {
                                    Log("setForward: Update via XML Pro to {0}", m_fwdSettings);
                                    ok = false;
                                }
                                else
                                {
                                    Log("setForward via XML failed: {0}", CtiManager.xpWrapper.LastErrorText);
                                }
                            }
                        }
                    }
                    if (ok)
                    {
                        conds = new int[1];
                        code = ElriNia.ForwardConditions.Immediate;
                        // On Aspire, a destination longer than settings.DialPlanLength, which is a
                        // separate limit from dialPlanLen, always goes to the digit-dialing route,
                        // whatever the mode.
                        if (dest.Length > CtiManager.settings.DialPlanLength && m_isAspire)
                        {
                            ucSetted = true;
                        }
                        else
                        {
                            // Modes with no case here keep the Immediate condition. DND is routed
                            // to digit dialing instead of a Forward request.
                            switch (mode)
                            {
                                case ForwardModes.Unconditional:
                                case ForwardModes.UnconditionalInternal:
                                case ForwardModes.UnconditionalExternal:
                                    code = ElriNia.ForwardConditions.Immediate;
                                    break;
                                case ForwardModes.Busy:
                                case ForwardModes.BusyInternal:
                                case ForwardModes.BusyExternal:
                                    code = ElriNia.ForwardConditions.Busy;
                                    break;
                                case ForwardModes.NoAnswer:
                                case ForwardModes.NoAnswerInternal:
                                case ForwardModes.NoAnswerExternal:
                                    code = ElriNia.ForwardConditions.NoAnswer;
                                    break;
                                case ForwardModes.BUSY:
                                case ForwardModes.BUSY_INTERNAL:
                                case ForwardModes.BUSY_EXTERNAL:
                                    code = ElriNia.ForwardConditions.busyDND;
                                    break;
                                case ForwardModes.ALWAYS:
                                case ForwardModes.ALWAYS_INTERNAL:
                                case ForwardModes.ALWAYS_EXTERNAL:
                                    code = ElriNia.ForwardConditions.NaDND;
                                    break;
                                case ForwardModes.DND:
                                    ucSetted = true;
                                    break;
                            }
                        }
                        if (!ucSetted)
                        {
                            conds[0] = (int)code;
                            opts = new int[1];
                            opts[0] = 1;
                            nums = new string[1];
                            nums[0] = dest;
                            // Sends one condition with option 1 and the destination as its one
                            // number. result becomes true once the request is issued, even when
                            // err is non-zero and only logged.
                            err = m_telBasic.Forward(1, conds, opts, nums, 3, out replyPending);
                            if (err != 0)
                            {
                                Log("SetForward Result: {0}", err);
                            }
                            result = true;
                        }
                        else
                        {
                            fc = null;
                            digits = null;
                            // On Aspire the string is the TreatmentProgramming code, then "6",
                            // then dest; code 7 with dest 2005 dials 762005. useCode makes the
                            // sequence press Hold before dropping.
                            if (m_isAspire)
                            {
                                fc = CtiManager.GetFeatureCode(ElriNia.FeatureCodes.TreatmentProgramming);
                                if (fc != null)
                                {
                                    digits = fc.AccessCode;
                                    digits += "6";
                                    digits += dest;
                                    useCode = true;
                                }
                            }
                            else
                            {
                                // DND and unlisted modes select no feature code here, so fc stays
                                // null, nothing is dialed and result stays false.
                                switch (mode)
                                {
                                    case ForwardModes.Unconditional:
                                    case ForwardModes.UnconditionalInternal:
                                    case ForwardModes.UnconditionalExternal:
                                        fc = CtiManager.GetFeatureCode(ElriNia.FeatureCodes.CallForwardAll);
                                        break;
                                    case ForwardModes.Busy:
                                    case ForwardModes.BusyInternal:
                                    case ForwardModes.BusyExternal:
                                        fc = CtiManager.GetFeatureCode(ElriNia.FeatureCodes.CallForwardBusy);
                                        break;
                                    case ForwardModes.NoAnswer:
                                    case ForwardModes.NoAnswerInternal:
                                    case ForwardModes.NoAnswerExternal:
                                        fc = CtiManager.GetFeatureCode(ElriNia.FeatureCodes.CallForwardNoAns);
                                        break;
                                    case ForwardModes.BUSY:
                                    case ForwardModes.BUSY_INTERNAL:
                                    case ForwardModes.BUSY_EXTERNAL:
                                        fc = CtiManager.GetFeatureCode(ElriNia.FeatureCodes.ForwardOnNoAnswerExt);
                                        break;
                                    case ForwardModes.ALWAYS:
                                    case ForwardModes.ALWAYS_INTERNAL:
                                    case ForwardModes.ALWAYS_EXTERNAL:
                                        fc = CtiManager.GetFeatureCode(ElriNia.FeatureCodes.ForwardOnUnconditional);
                                        break;
                                }
                                if (fc != null)
                                {
                                    // The non-Aspire string is the access code, then "1", then the
                                    // translated destination.
                                    dest = translateNumber(dest);
                                    digits = fc.AccessCode;
                                    digits += "1";
                                    digits += dest;
                                }
                            }
                            // The digits open a service call, which is hidden so it doesn't show
                            // as a user call, given 500 ms twice, put on Hold on Aspire, then
                            // dropped. If no current call appeared, key 0 is dropped instead and
                            // result stays false.
                            if (digits != null && digits.Length > 0)
                            {
                                Log("Set Forward via Dialing {0}", digits);
                                dial(digits, false);
                                waitForReply();
                                System.Threading.Thread.Sleep(500);
                                ElriNia.CallDescriptor cd = m_curCall;
                                if (cd != null)
                                {
                                    cd.IsHidden = true;
                                    waitForReply();
                                    try
                                    {
                                        System.Threading.Thread.Sleep(500);
                                    }
                                    catch { }
                                    if (useCode)
                                    {
                                        KeyPress(ButtonIds.Hold);
                                    }
                                    drop();
                                    result = true;
                                }
                                else
                                {
                                    Log("SetForward:  No call to drop.  Try Key 0");
                                    m_telBasic.Drop(0, out replyPending);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log("SetForward Error: " + e.Message);
                }
            }
            return result;
        }
        /// <summary>
        /// This method takes no lock and catches nothing, so exceptions reach the caller. result
        /// starts true and is never set false, so any normal return reports success, even when
        /// nothing was dialed.
        /// </summary>
        public bool cancelForward(ForwardModes mode)
        {
            bool result = true;
            bool ucSetCancel = (mode == ForwardModes.DND);
            int[] conds = new int[1];
            ElriNia.ForwardConditions code = ElriNia.ForwardConditions.Immediate;
            switch (mode)
            {
                case ForwardModes.Unconditional:
                case ForwardModes.UnconditionalInternal:
                case ForwardModes.UnconditionalExternal:
                    code = ElriNia.ForwardConditions.Immediate;
                    break;
                case ForwardModes.Busy:
                case ForwardModes.BusyInternal:
                case ForwardModes.BusyExternal:
                    code = ElriNia.ForwardConditions.Busy;
                    break;
                case ForwardModes.NoAnswer:
                case ForwardModes.NoAnswerInternal:
                case ForwardModes.NoAnswerExternal:
                    code = ElriNia.ForwardConditions.NoAnswer;
                    break;
                case ForwardModes.BUSY:
                case ForwardModes.BUSY_INTERNAL:
                case ForwardModes.BUSY_EXTERNAL:
                    code = ElriNia.ForwardConditions.busyDND;
                    break;
                case ForwardModes.ALWAYS:
                case ForwardModes.ALWAYS_INTERNAL:
                case ForwardModes.ALWAYS_EXTERNAL:
                    code = ElriNia.ForwardConditions.NaDND;
                    break;
                case ForwardModes.DND:
                    ucSetCancel = true;
                    break;
            }
            // The DND cancel dials the TreatmentProgramming code with "6" and no destination. It
            // is not limited to Aspire devices. The call is hidden, given 1 s, put on Hold, then
            // dropped.
            if (ucSetCancel)
            {
                ElriNia.FeatureCode fc = CtiManager.GetFeatureCode(ElriNia.FeatureCodes.TreatmentProgramming);
                if (fc != null)
                {
                    string digits = fc.AccessCode;
                    digits += "6";
                    dial(digits, false);
                    waitForReply();
                    ElriNia.CallDescriptor cd = m_curCall;
                    if (cd != null)
                    {
                        cd.IsHidden = true;
                        waitForReply();
                        try
                        {
                            System.Threading.Thread.Sleep(1000);
                        }
                        catch { }
                        KeyPress(ButtonIds.Hold);
                        drop();
                        result = true;
                    }

                }
            }
            else
            {
                // Other modes send one condition with option 0 and a null number to switch that
                // forwarding condition off.
                conds[0] = (int)code;
                int[] opts = new int[1];
                opts[0] = 0;
                string[] nums = new string[1];
                nums[0] = null;
                m_telBasic.Forward(1, conds, opts, nums, 0, out replyPending);
            }
            return result;
        }
        /// <summary>
        /// Only unconditional forwarding is cancelled. Since cancelForward returns true whenever it
        /// does not throw, the state becomes Off and the destination is cleared.
        /// </summary>
        public bool forwardCancel()
        {
            bool result = false;
            result = cancelForward(ForwardModes.Unconditional);
            if (result)
            {
                m_fwdState = ForwardStates.Off;
            }
            m_fwdDest = string.Empty;
            return result;
        }
        /// <summary>
        /// Returns true only on the Forward route, even when err is non-zero. The feature-code
        /// route leaves result false whatever happens.
        /// </summary>
        public bool DoNotDisturb(DndTypes mode)
        {
            bool result = false;
            lock (this)
            {
                try
                {
                    if (!CtiManager.ForwardViaPhone || m_desc.DeviceType != DeviceTypes.UC)
                    {
                        int[] conds = new int[1];
                        int[] opts = { 1 };
                        // DSS_MASK is added to the mode value to form the condition. Cancel reuses
                        // the AllCalls condition with option 0, so it switches that same condition
                        // off.
                        conds[0] = DSS_MASK + (int)mode;
                        if (mode == DndTypes.Cancel)
                        {
                            conds[0] = DSS_MASK + (int)DndTypes.AllCalls;
                            opts[0] = 0;
                        }
                        string[] nums = new string[1];
                        nums[0] = null;
                        result = true;
                        int err = m_telBasic.Forward(1, conds, opts, nums, 0, out replyPending);
                        Log("Forward {0} result {1}", mode, Convert.ToString(err, 16));
                    }
                    else
                    {
                        ElriNia.FeatureCode fc = CtiManager.GetFeatureCode(ElriNia.FeatureCodes.DoNotDisturb);
                        if (fc != null)
                        {
                            Log(string.Format("DoNotDisturb Mode {0}", mode.ToString()));
                            string digits = fc.AccessCode;
                            // The mode's numeric value is appended as digits; a mode whose value
                            // is 2 adds "2" to the access code.
                            digits += Convert.ToInt32(mode).ToString();
                            dial(digits, false);
                            waitForReply();
                            ElriNia.CallDescriptor cd = m_curCall;
                            if (cd != null)
                            {
                                cd.IsHidden = true;
                                waitForReply();
                                try
                                {
                                    System.Threading.Thread.Sleep(1000);
                                }
                                catch { }
                                drop();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log("DoNotDisturb Error: " + e.Message);
                }
            }
            return result;
        }
        #endregion
        #region Misc Features
        /// <summary>
        /// Builds the digit data passed to the string overload. Message 7 or 10 at 9:05 gives
        /// "0905". Messages 1, 3, 5 and 6 use month and day, so 3 July gives "0703". Any other
        /// number sends an empty string.
        /// </summary>
        public void CustomMessage(int num, DateTime back)
        {
            //=HHMM
            StringBuilder sb = new StringBuilder();
            // Numbers 7 and 10 carry the return time. Each field gets a leading '0' when it
            // is below 10.
            if (num == 7 || num == 10)
            {
                if (back.Hour < 10)
                {
                    sb.Append('0');
                }
                sb.Append(back.Hour.ToString());
                if (back.Minute < 10)
                {
                    sb.Append('0');
                }
                sb.Append(back.Minute.ToString());
            }
            else if (num == 1 || num == 3 || num == 5 || num == 6)
            {
                if (back.Month < 10)
                {
                    sb.Append('0');
                }
                sb.Append(back.Month.ToString());
                if (back.Day < 10)
                {
                    sb.Append('0');
                }
                sb.Append(back.Day.ToString());
            }
            CustomMessage(num, sb.ToString());
        }
        /// <summary>
        /// Builds the access code, then num as at least two digits, then only the digit characters
        /// of data; num 7 with "09:05" appends "070905". For num 0 or below, only the access code
        /// is sent. The keypad is driven between two Speaker presses.
        /// </summary>
        public void CustomMessage(int num, string data)
        {
            lock (this)
            {
                try
                {
                    ElriNia.FeatureCode fc = CtiManager.GetFeatureCode(ElriNia.FeatureCodes.CustomMessage);
                    if (fc != null && fc.AccessCode.Length > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        KeyPress(ButtonIds.Speaker);
                        sb.Append(fc.AccessCode);
                        int ix = 0;
                        if (num > 0)
                        {
                            if (num < 10)
                            {
                                sb.Append('0');
                            }
                            sb.Append(num.ToString());
                            if (!string.IsNullOrEmpty(data))
                            {
                                for (int i = 0; i < data.Length; i++)
                                {
                                    if (System.Char.IsDigit(data, i))
                                    {
                                        sb.Append(data[i]);
                                    }
                                }
                            }
                        }
                        string digits = sb.ToString();
                        Log("setCustomMessage via keypad {0}", digits);
                        for (int i = 0; i < digits.Length; i++)
                        {
                            // Each character, including those of the access code, is pressed as
                            // the button whose ButtonIds value equals its index in DIALPAD.
                            // Characters not found in DIALPAD are skipped without a log.
                            ix = DIALPAD.IndexOf(digits[i]);
                            if (ix >= 0)
                            {
                                KeyPress((ButtonIds)ix);
                            }
                        }
                        KeyPress(ButtonIds.Speaker);
                    }
                    else
                    {
                        Log("setCustomMessage: No feature code from 11-11-14");
                    }
                }
                catch (Exception e)
                {
                    Log("CustomMessage Set Error: " + e.Message);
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
                    // Message number 0 makes the string overload key only the access code. Its
                    // nested lock re-enters the monitor held here.
                    CustomMessage(0, string.Empty);
                }
                catch (Exception e)
                {
                    Log("Cancel CustomMessage Error: " + e.Message);
                }
            }
        }
        //Start/Stop Background music
        public bool ToggleBackgroundMusic()
        {
            // The lock only covers queueing, and the method always returns true, whether or not
            // the toggle later succeeds.
            bool result = false;
            lock (this)
            {
                //Run in the background
                ThreadPool.QueueUserWorkItem(new WaitCallback(BGMSwitch), 0);
                result = true;
            }
            return result;
        }
        //This method is running in the background, so we are not using critical section.
        internal void BGMSwitch(object state)
        {
            // If m_curCall is already set after the dial, no wait happens. Otherwise the loop
            // polls in 100 ms steps, up to 51 times, for a current call whose state is not
            // Undefined, then waits 500 ms more.
            try
            {
                Log("ToggleBackgroundMusic");
                ElriNia.FeatureCode fc = CtiManager.GetFeatureCode(ElriNia.FeatureCodes.BackgroundMusic);
                if (fc != null && fc.AccessCode.Length > 0)
                {
                    dial(fc.AccessCode, false);
                    waitForReply();
                    int i = 0;
                    ElriNia.CallDescriptor cd = m_curCall;
                    while (cd == null)
                    {
                        Thread.Sleep(100);
                        i++;
                        if (i > 50)
                        {
                            break;
                        }
                        else if (m_curCall != null && m_curCall.State != CallStates.Undefined)
                        {
                            System.Threading.Thread.Sleep(500);
                            cd = m_curCall;
                            break;
                        }
                    }
                    int adr = 0;
                    if (cd != null)
                    {
                        adr = cd.Address;
                        cd.IsHidden = true;
                        cd.IsValid = false;
                    }
                    // The found call is hidden and marked invalid, then dropped by its address. If
                    // no call was found, address 0 is dropped.
                    m_telBasic.Drop(adr, out replyPending);
                }
            }
            catch (Exception e)
            {
                Log("ToggleBackgroundMusic Error: " + e.Message);
            }
        }
        #endregion
        #region Speeddial Api
        /// <summary>
        /// Speed dial isn't supported here: programming returns -1 and lookup returns null.
        /// </summary>
        public int ProgramSpeedDial(int loc, string dest, string label)
        {
            return -1;
        }
        public SpeedDial GetSpeedDial(int loc)
        {
            return null;
        }
        #endregion
        #region Unused
        /// <summary>
        /// Parked calls and one-touch programming aren't supported: they return null and -1.
        /// </summary>
        public ParkChangeArgs[] GetParkedCalls()
        {
            return null;
        }
        public int ProgramOneTouch(int loc, string dest, bool isLineKey)
        {
            return -1;
        }
        /// <summary>
        /// Only the presence of a password is logged, never its digits.
        /// </summary>
        public void SetNightService(string password, NightServiceModes mode)
        {
            lock (this)
            {
                try
                {
                    if (password != null)
                    {
                        Log(string.Format("SetNightService to {0} with password", mode));
                    }
                    else
                    {
                        Log(string.Format("SetNightService to {0}", mode));
                    }
                    ElriNia.FeatureCode fc = CtiManager.GetFeatureCode(ElriNia.FeatureCodes.NightService);
                    // This literal is used only when no NightService feature code is defined. The
                    // password, if any, and the mode's numeric value are appended to whichever
                    // code applies.
                    string digits = "818";
                    if (fc != null)
                    {
                        digits = fc.AccessCode;
                    }
                    if (password != null)
                    {
                        digits += password;
                    }
                    int mcode = Convert.ToInt32(mode);
                    digits += mcode.ToString();
                    dial(digits, false);
                    waitForReply();
                    if (m_curCall == null)
                    {
                        // Polls in 100 ms steps, at most 10 times. The fixed 2 s wait that
                        // follows applies whether or not a call appeared.
                        for (int i = 10; i > 0; i--)
                        {
                            System.Threading.Thread.Sleep(100);
                            if (m_curCall != null)
                            {
                                break;
                            }
                        }
                    }
                    // The call found is hidden, then dropped by address after 500 ms. ONS devices
                    // are never dropped here, whether or not a call was found.
                    System.Threading.Thread.Sleep(2000);
                    ElriNia.CallDescriptor adr = m_curCall;
                    if (adr != null)
                    {
                        adr.IsHidden = true;
                        System.Threading.Thread.Sleep(500);
                        if (m_desc.DeviceType != DeviceTypes.ONS)
                        {
                            Log("Drop NightService Call");
                            drop(adr.Address);
                        }
                    }
                    else if (m_desc.DeviceType != DeviceTypes.ONS)
                    {
                        Log("SetNightService:  Drop with no current call");
                        drop();
                    }
                }
                catch (Exception e)
                {
                    Log("SetNightService Error: " + e.Message);
                }
            }
        }
        /// <summary>
        /// Always returns Extn and changes nothing on the device.
        /// </summary>
        public NightServiceModes toggleNightMode()
        {
            return NightServiceModes.Extn;
        }
        #endregion
        #region Number Translation

        /// <summary>
        /// Translate a number for call routing
        /// </summary>
        public string translateNumber(string number)
        {
            // A long number that matches the Description of a UC key lamp is returned as it is.
            // Every other number, short ones included, goes through CtiManager.TranslateNumber.
            string result = number;
            bool doXlate = true;
            if (number.Length > CtiManager.dialPlanLen)
            {
                foreach (ElriNia.KeyLamp kl in m_lamps)
                {
                    if (kl.KeyType == DeviceTypes.UC && kl.Description.Equals(number))
                    {
                        Log("CygnusDevice.TranslateNumber:  Skip translation of {0} on key {1}", number, kl.KeyNumber);
                        doXlate = false;
                        break;
                    }
                }
            }
            if (doXlate)
            {
                result = CtiManager.TranslateNumber(number);
                // A leading letter is removed, so "A2001" becomes "2001". An empty translation
                // result would throw here, and the caller gets no result.
                if (char.IsLetter(result[0]))
                {
                    result = result.Substring(1);
                }
            }
            return result;
        }

        /// <summary>
        /// Return a number suitable for display with the local format.
        /// </summary>
        public string getDisplayableNumber(string number)
        {
            // The number is normalized first. It is formatted only when it is longer than
            // CtiManager.PlanLength; shorter numbers come back normalized but unformatted.
            string local = CtiManager.normalizeNumber(number, false, false);
            string result = local;
            if (local.Length > CtiManager.PlanLength)
            {
                result = CtiManager.formatPhoneNumber(local, false);
            }
            return result;
        }

        /// <summary>
        /// Button checking and updates aren't supported: they return null and false.
        /// </summary>
        public String checkButtons()
        {
            return null;
        }

        public bool UpdateButtonDefinitions()
        {
            return false;
        }
        #endregion
        #region Monitor support
        public void AddMonitor(UdpEventSource mon)
        {
            // A monitor already in the list is ignored, so re-adding one sends no second event.
            // This method takes no lock.
            if (!m_monitors.Contains(mon))
            {
                m_monitors.Add(mon);
                Log("CygnusDevice.AddMonitor {0}", mon.Receiver);
                string call = string.Empty;
                // The new monitor gets one DevChange event with the current call as text. The text
                // is empty when there is no call or the device is in CallDropped.
                if (m_curCall != null && m_desc.CurrentState != DeviceStates.CallDropped)
                {
                    call = m_curCall.ToString();
                }
                QueueEvent(new DevEventArgs(this, DevEventType.DevChange, new DeviceChangeArgs(m_desc, call)));
            }
        }
        #endregion
    }
}
