/*
 * Changes call forwarding, do-not-disturb, custom messages, background music, night service and
 * speed-dial state for one device, and formats numbers for display. Forward changes first edit the
 * settings object held in m_fwdSettings and push it through CtiManager.xpWrapper. When that push
 * is skipped or fails, virtual extensions and agents go through the line object, and other devices
 * dial a feature-code string and drop the hidden call it creates. Most feature-code operations use
 * the same order: dial the access code, mark the call hidden, wait for the reply, pause, then drop
 * the call. m_fwdState, m_offPremActive, m_fwdSettings and replyPending are shared between these
 * methods, so setForward's off-premise path changes which code cancelForward dials later.
 */
using System;
using System.Text;

using MimeVio;
using ElriNia;
using System.Threading;

namespace TorvoTix.CtiServer
{
    /// <summary>
    /// RP Server CALTETIX implementation of controllable CTI device.   Implements functions in SelteLioDevice.
    /// </summary>
    public partial class CALTETIXDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, ILineListener, IPhoneListener, IVoiceMail
    {
        /// <summary>
        /// Forward mode values above this number are replaced with Unconditional before a virtual
        /// extension or agent line is asked to forward.
        /// </summary>
        private const int VIRTUAL_FWD_MODE_LIMIT = 32768;

        /// <summary>
        /// Returns true only when the XML settings update or one of the fallback paths reports
        /// success. An exception is caught and logged, and result keeps whatever value it had when
        /// the exception was thrown.
        /// </summary>
        public virtual bool setForward(string dest, ForwardModes mode)
        {
            bool result = false;

            // The whole sequence holds this device's monitor, and cancelForward locks the same
            // object. A cancel on the same device therefore waits until this method's dials and
            // drops have finished, and the two sequences cannot interleave.
            lock (this)
            {
                log(String.Format("SetForward Mode {0} to {1}", mode, dest), true);

                try
                {
                    FeatureCode fc = null;
                    string fcode = null;
                    // doFC starts true and is cleared only when the XML settings update succeeds.
                    // That is what lets the line and feature-code paths below act as the fallback.
                    bool doFC = true;

                    // Destinations longer than the dial plan length are treated as outside numbers
                    // and translated for this line first. For example, with a plan length of 4, a
                    // 7-digit number is translated, while a 4-digit extension is used as given.
                    if (dest.Length > CtiManager.dialPlanLen)
                    {
                        dest = translateNumber(dest);
                    }


                    // changedFwd gates the fallback. When a settings object exists but the mode is
                    // not BothRing, Unconditional or Busy, changedFwd stays false, so nothing is
                    // dialed and the method returns false.
                    bool changedFwd = false;

                    if (m_fwdSettings != null)
                    {
                        //Just change settings......manage feature codes locally.

                        if (mode == ForwardModes.BothRing)
                        {
                            changedFwd = true;
                            // Both ring and unconditional forwarding send internal and external
                            // callers to the same destination; only the forward type differs.
                            m_fwdSettings.InternalDestination = dest;
                            m_fwdSettings.ExternalDestination = dest;
                            m_fwdSettings.ForwardType = UcForwardState.ForwardBothRing;
                        }
                        else if (mode == ForwardModes.Unconditional)
                        {
                            changedFwd = true;
                            m_fwdSettings.InternalDestination = dest;
                            m_fwdSettings.ExternalDestination = dest;

                            //IPK2:   forward mode Fwd/DND
                            m_fwdSettings.ForwardType = UcForwardState.ForwardAll; //works in IPK2, 
                        }
                        else if (mode == ForwardModes.Busy)
                        {
                            changedFwd = true;
                            m_fwdSettings.InternalBusyDest = dest;
                            m_fwdSettings.ExternalBusyDest = dest;
                            // An active ForwardAll or ForwardBothRing keeps its main destination
                            // and type, and only the busy destinations change. Otherwise the main
                            // destinations are also set to dest and the type becomes ForwardBusy.
                            if (m_fwdSettings.ForwardType != UcForwardState.ForwardAll && m_fwdSettings.ForwardType != UcForwardState.ForwardBothRing)
                            {
                                //xml pro supports busy with forward on busy, but it does not support 
                                //busy with forward on busy/no answer.  set them both to the same.
                                m_fwdSettings.InternalDestination = dest;
                                m_fwdSettings.ExternalDestination = dest;
                                m_fwdSettings.ForwardType = UcForwardState.ForwardBusy;
                            }
                        }
                        // The XML update is skipped only for Voiceview devices when
                        // CtiManager.ForwardViaPhone is set. changedFwd is still true in that
                        // case, so the feature-code path below does the work instead.
                        if (changedFwd && (!CtiManager.ForwardViaPhone || m_desc.DeviceType != DeviceTypes.Voiceview))
                        {
                            if (CtiManager.xpWrapper.UpdateForwardStatus(m_fwdSettings))
                            {
                                log(String.Format("setForward: Update via XML Pro to {0}", m_fwdSettings), true);
                                // The forward was applied, so the method reports success.
                                result = true;
                                doFC = false;    //all done, no feature key necessary
                            }
                            else
                            {
                                // On failure doFC stays true while changedFwd is true, so the
                                // method goes on to try the line or feature-code route with the
                                // same destination.
                                log(String.Format("setForward via XML failed: {0}", CtiManager.xpWrapper.LastErrorText), true);
                            }
                        }
                        else
                        {
                            log("Skip forward update via XML Pro", true);
                        }
                    }
                    else
                    {
                        // With no settings object there is nothing to edit, so changedFwd is
                        // forced true. This lets the fallback below run for any mode.
                        changedFwd = true;   //failsafe to use feature codes
                        log("SetForward: No forward settings found from XML Pro", true);
                    }

                    //****************************************************
                    //use individual feature code
                    if (doFC)
                    {

                        if (changedFwd)
                        {
                            // Virtual extensions and agents are forwarded through the line object
                            // instead of by dialing, and a positive return code counts as success.
                            if (m_desc.DeviceType == DeviceTypes.VirtualExtension || m_desc.DeviceType == DeviceTypes.Agent)
                            {
                                int fmode = (int)mode;
                                // For example, a mode whose integer value is 40000 is sent as
                                // Unconditional, while one whose value is 100 is passed through
                                // unchanged.
                                if ((int)mode > VIRTUAL_FWD_MODE_LIMIT)
                                {
                                    log("setForward:  Convert unsupported mode to Unconditional for virtual extension", true);
                                    fmode = (int)ForwardModes.Unconditional;
                                }

                                int r = m_Line.setForward(dest, fmode);
                                result = (r > 0);

                                if (!result)
                                {
                                    // The failure code is logged in hexadecimal, so a return of -5
                                    // is written as 0xfffffffb.
                                    log("setForward of virtual extension failed: 0x" + Convert.ToString(r, 16), true);
                                }
                                else
                                {
                                    // The local forward state and feature mask are updated here
                                    // because no XML settings update took place on this path.
                                    m_fwdState = ForwardStates.On;
                                    UpdateFeatureMask(true);
                                }
                            }
                            else if (m_IPK2)
                            {
                                // On IPK2 each mode family maps to one feature code, and the
                                // route-point variants share the code of their base mode. A mode
                                // outside these groups, such as OffPremise, leaves fc null, so
                                // nothing is dialed and result stays false.
                                switch (mode)
                                {
                                    case ForwardModes.Unconditional:
                                    case ForwardModes.ForwardAllRoutePointUncond:
                                    case ForwardModes.ForwardAllRoutePointNoAnswer:
                                        fc = CtiManager.GetFeatureCode(FeatureCodes.CallForwardAll);
                                        break;
                                    case ForwardModes.NoAnswer:
                                    case ForwardModes.ForwardNoAnswerRoutePointUncond:
                                    case ForwardModes.ForwardNoAnswerRoutePointNoAnswer:
                                        fc = CtiManager.GetFeatureCode(FeatureCodes.CallForwardNoAns);
                                        break;
                                    case ForwardModes.ForwardImmediate:
                                    case ForwardModes.ForwardImmediateRoutePointUncond:
                                    case ForwardModes.ForwardImmediateRoutePointNoAnswer:
                                        fc = CtiManager.GetFeatureCode(FeatureCodes.ForwardImmediate);
                                        break;
                                    case ForwardModes.Busy:
                                    case ForwardModes.ForwardOnBusyRoutePointUncond:
                                    case ForwardModes.ForwardOnBusyRoutePointNoAnswer:
                                        fc = CtiManager.GetFeatureCode(FeatureCodes.CallForwardBusy);
                                        break;
                                    case ForwardModes.BothRing:
                                    case ForwardModes.ForwardOnBusyNoAnswerRoutePointUncond:
                                    case ForwardModes.ForwardOnBusyNoAnswerRoutePointNoAnswer:
                                        fc = CtiManager.GetFeatureCode(FeatureCodes.CallForwardRing);
                                        break;
                                    default:    // one of the special cases like Off Premise - no feature code
                                        break;
                                }

                                if (fc != null)
                                {
                                    // When dial returns no call object, the call the device
                                    // currently holds in m_CurrentCall is used instead.
                                    ICall tc = dial(fc.AccessCode, false);
                                    if (tc == null)
                                    {
                                        tc = this.m_CurrentCall;
                                    }
                                    if (tc != null)
                                    {
                                        ((CCall)tc).setHidden(true);

                                        // Each step waits for the previous reply before the next
                                        // dial. The half-second pause after the access code gives
                                        // the device time to present its prompt before the set
                                        // code is keyed.
                                        waitForReply();

                                        System.Threading.Thread.Sleep(500);

                                        // The display text is captured before the set code "1" is
                                        // dialed, so the loop below can tell when the device has
                                        // reacted to it.
                                        string savedDisplay = this.lastDisplay;
                                        log("setForward:  Dial set code (1)", true);
                                        replyPending = tc.dial("1", 0);
                                        //explicitly wait for terminating the dial; otherwise, subsequent dialing might cause a conflict between the two simultaneous dials
                                        waitForReply();

                                        // Polls at most 10 times at 200 ms each, about 2 seconds
                                        // in total, and stops as soon as lastDisplay differs from
                                        // the saved text. If the display does not change, the
                                        // destination is still dialed after the full wait.
                                        for (int i = 10; i > 0 && savedDisplay.Equals(this.lastDisplay); i--)
                                        {
                                            Thread.Sleep(200);
                                        }


                                        log(String.Format("setForward:  Dial destination {0}", dest), true);
                                        replyPending = tc.dial(dest, 0);
                                        waitForReply();
                                        try
                                        {
                                            System.Threading.Thread.Sleep(200);
                                        }
                                        catch { }
                                        // The call is dropped and result is set true without
                                        // checking what the device displayed, so success on this
                                        // path means the whole sequence was dialed.
                                        drop(tc);
                                        result = true;
                                    }
                                    else
                                    {
                                        log("setForward:  Dial did not return a call", true);
                                    }
                                }
                            }
                            else
                            {
                                // Non-IPK2 devices build one string from the access code, a
                                // condition digit, the destination and a forward-type value, and
                                // dial it in one go. onPrem marks the off-premise variant, which
                                // also needs the Hold key after dialing.
                                bool onPrem = false;
                                if (mode == ForwardModes.OffPremise)
                                {
                                    fc = CtiManager.GetFeatureCode(FeatureCodes.FwdOffPremise);
                                    onPrem = true;
                                }
                                else if (mode == ForwardModes.Unconditional && dest.Length > CtiManager.dialPlanLen)
                                {
                                    fc = CtiManager.GetFeatureCode(FeatureCodes.FwdOffPremise);
                                    mode = ForwardModes.OffPremise;
                                    log("CaltetixDevice.SetForward:  switch from Unconditional to Off Premise", true);
                                    onPrem = true;
                                }
                                else
                                {
                                    fc = CtiManager.GetFeatureCode(FeatureCodes.CallForward);
                                }

                                if (fc != null)
                                {
                                    fcode = fc.AccessCode;
                                    // The condition digit is 7 for no answer and both ring (and
                                    // their route-point variants), 2 for busy, 6 for immediate and
                                    // 4 for unconditional. After it come the destination and the
                                    // numeric value of a ForwardTypes member. For example, an
                                    // access code "55" with Busy and destination "201" gives
                                    // "552201", followed by the value of
                                    // TransferAndCoveringStation.
                                    switch (mode)
                                    {
                                        case ForwardModes.NoAnswer:
                                        case ForwardModes.BothRing:
                                            fcode += "7";
                                            fcode += dest;
                                            fcode += Convert.ToInt32(ForwardTypes.TransferAndCoveringStation).ToString();
                                            break;
                                        // Within each group, the RoutePointNoAnswer variants
                                        // append TransferAndCoveringPark, the RoutePointUncond
                                        // variants append OneRingAndCoveringPark, and the plain
                                        // mode appends TransferAndCoveringStation.
                                        case ForwardModes.ForwardNoAnswerRoutePointNoAnswer:
                                        case ForwardModes.ForwardOnBusyNoAnswerRoutePointNoAnswer:
                                            fcode += "7";
                                            fcode += dest;
                                            fcode += Convert.ToInt32(ForwardTypes.TransferAndCoveringPark).ToString();
                                            break;
                                        case ForwardModes.ForwardNoAnswerRoutePointUncond:
                                        case ForwardModes.ForwardOnBusyNoAnswerRoutePointUncond:
                                            fcode += "7";
                                            fcode += dest;
                                            fcode += Convert.ToInt32(ForwardTypes.OneRingAndCoveringPark).ToString();
                                            break;

                                        case ForwardModes.Busy:
                                            fcode += "2";
                                            fcode += dest;
                                            fcode += Convert.ToInt32(ForwardTypes.TransferAndCoveringStation).ToString();
                                            break;
                                        case ForwardModes.ForwardOnBusyRoutePointNoAnswer:
                                            fcode += "2";
                                            fcode += dest;
                                            fcode += Convert.ToInt32(ForwardTypes.TransferAndCoveringPark).ToString();
                                            break;
                                        case ForwardModes.ForwardOnBusyRoutePointUncond:
                                            fcode += "2";
                                            fcode += dest;
                                            fcode += Convert.ToInt32(ForwardTypes.OneRingAndCoveringPark).ToString();
                                            break;

                                        case ForwardModes.ForwardImmediate:
                                            fcode += "6";
                                            fcode += dest;
                                            fcode += Convert.ToInt32(ForwardTypes.TransferAndCoveringStation).ToString();
                                            break;
                                        case ForwardModes.ForwardImmediateRoutePointNoAnswer:
                                            fcode += "6";
                                            fcode += dest;
                                            fcode += Convert.ToInt32(ForwardTypes.TransferAndCoveringPark).ToString();
                                            break;
                                        case ForwardModes.ForwardImmediateRoutePointUncond:
                                            fcode += "6";
                                            fcode += dest;
                                            fcode += Convert.ToInt32(ForwardTypes.OneRingAndCoveringPark).ToString();
                                            break;

                                        case ForwardModes.Unconditional:
                                            fcode += "4";
                                            fcode += dest;
                                            fcode += Convert.ToInt32(ForwardTypes.TransferAndCoveringStation).ToString();
                                            break;
                                        case ForwardModes.ForwardAllRoutePointNoAnswer:
                                            fcode += "4";
                                            fcode += dest;
                                            fcode += Convert.ToInt32(ForwardTypes.TransferAndCoveringPark).ToString();
                                            break;
                                        case ForwardModes.ForwardAllRoutePointUncond:
                                            fcode += "4";
                                            fcode += dest;
                                            fcode += Convert.ToInt32(ForwardTypes.OneRingAndCoveringPark).ToString();
                                            break;

                                        // Off premise uses digit 6 followed only by the
                                        // destination, with no forward-type value appended.
                                        case ForwardModes.OffPremise:
                                            fcode += "6";
                                            fcode += dest;
                                            break;

                                    }
                                }

                                // fcode stays null when no feature code was configured, so nothing
                                // is dialed and result stays false.
                                if (fcode != null && fcode.Length > 0)
                                {
                                    log(String.Format("SetForward Dial {0}", fcode), true);
                                    ICall c = dial(fcode, false);
                                    if (c != null)
                                    {
                                        ((CCall)c).setHidden(true);
                                        waitForReply();
                                        try
                                        {
                                            System.Threading.Thread.Sleep(500);
                                        }
                                        catch
                                        {
                                        }
                                        // For off premise, the Hold key is pressed between
                                        // half-second pauses while the call is still up.
                                        // m_offPremActive is then set, so a later
                                        // cancelForward(Unconditional) on a non-IPK2 device dials
                                        // the off-premise cancel code.
                                        if (onPrem)
                                        {
                                            log("SetForward:  Off Premise press Hold key", true);
                                            System.Threading.Thread.Sleep(500);
                                            KeyPress(ButtonIds.Hold);
                                            System.Threading.Thread.Sleep(500);
                                            m_offPremActive = true;
                                        }

                                        log("SetForward:  Drop call", true);
                                        drop(c);
                                        result = true;
                                    }
                                    else
                                    {
                                        log("SetForward:  No call from dial function", true);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    log("SetForward Error: " + ex.Message);
                }
            }

            return result;
        }

        /// <summary>
        /// Mirrors setForward: it first clears the matching part of the XML forward settings, then
        /// falls back to the line request or a feature-code dial. Unlike setForward, the fallback
        /// runs whenever doFC is still true, including when settings exist but the active forward
        /// type did not match the mode.
        /// </summary>
        public virtual bool cancelForward(ForwardModes mode)
        {
            lock (this)
            {
                log(String.Format("CancelForward {0}", mode), true);

                bool result = false;
                try
                {
                    string fcode = null;
                    FeatureCode fc = null;

                    bool doFC = true;

                    bool changedFwd = false;
                    if (m_fwdSettings != null)
                    {
                        //Just change settings......manage feature codes locally.

                        if (mode == ForwardModes.BothRing)
                        {
                            // Cancelling BothRing changes the settings only when BothRing is the
                            // active type. Otherwise the mismatch is logged and changedFwd stays
                            // false.
                            if (m_fwdSettings.ForwardType != UcForwardState.ForwardBothRing)
                            {
                                log("cancelForward(BothRing): Forward state is not BothRing, but " + m_fwdSettings.ForwardType.ToString(), true);
                            }
                            else
                            {
                                changedFwd = true;
                                // The main destinations fall back to the busy destinations, so a
                                // busy forward set underneath the both-ring forward survives. For
                                // example, with internal busy destination "300" the type becomes
                                // ForwardBusy to "300"; with an empty one it becomes NoForward
                                // with empty destinations.
                                m_fwdSettings.InternalDestination = m_fwdSettings.InternalBusyDest;
                                m_fwdSettings.ExternalDestination = m_fwdSettings.ExternalBusyDest;
                                if (!String.IsNullOrEmpty(m_fwdSettings.InternalDestination))
                                {
                                    m_fwdSettings.ForwardType = UcForwardState.ForwardBusy;
                                }
                                else
                                {
                                    m_fwdSettings.ForwardType = UcForwardState.NoForward;
                                }
                            }
                        }
                        else if (mode == ForwardModes.Unconditional)
                        {
                            // The same restoration as for BothRing, applied only when ForwardAll
                            // is the active type.
                            if (m_fwdSettings.ForwardType != UcForwardState.ForwardAll)
                            {
                                log("cancelForward(Unconditional): Forward state is not ForwardAll, but " + m_fwdSettings.ForwardType.ToString(), true);
                            }
                            else
                            {
                                changedFwd = true;
                                m_fwdSettings.InternalDestination = m_fwdSettings.InternalBusyDest;
                                m_fwdSettings.ExternalDestination = m_fwdSettings.ExternalBusyDest;
                                if (!String.IsNullOrEmpty(m_fwdSettings.InternalDestination))
                                {
                                    m_fwdSettings.ForwardType = UcForwardState.ForwardBusy;
                                }
                                else
                                {
                                    m_fwdSettings.ForwardType = UcForwardState.NoForward;
                                }
                            }
                        }
                        else if (mode == ForwardModes.Busy)
                        {
                            changedFwd = true;
                            // When another type such as ForwardAll is active, only the busy
                            // destinations are cleared, so that forward keeps running. When
                            // ForwardBusy itself is active, every destination is cleared and the
                            // type is set to NoForward.
                            if (m_fwdSettings.ForwardType != UcForwardState.ForwardBusy)
                            {
                                m_fwdSettings.InternalBusyDest = String.Empty;
                                m_fwdSettings.ExternalBusyDest = String.Empty;
                            }
                            else
                            {
                                //VOX sets them all back to NONE, might as well do the same.
                                m_fwdSettings.ForwardType = UcForwardState.NoForward;
                                m_fwdSettings.InternalDestination = String.Empty;
                                m_fwdSettings.ExternalDestination = String.Empty;
                                m_fwdSettings.InternalBusyDest = String.Empty;
                                m_fwdSettings.ExternalBusyDest = String.Empty;
                            }
                        }
                        if (changedFwd)
                        {
                            // For Voiceview devices with ForwardViaPhone set, the XML update is
                            // skipped and doFC stays true, so the feature code below is dialed.
                            if (!CtiManager.ForwardViaPhone || m_desc.DeviceType != DeviceTypes.Voiceview)
                            {
                                if (CtiManager.xpWrapper.UpdateForwardStatus(m_fwdSettings))
                                {
                                    log(String.Format("cancelForward: Update via XML Pro to {0}", m_fwdSettings), true);
                                    result = true;
                                    doFC = false;    //all done, no feature key necessary
                                }
                                else
                                {
                                    log(String.Format("CancelForward via XML failed: {0}", CtiManager.xpWrapper.LastErrorText), true);
                                }
                            }
                        }
                    }
                    // Reached when the XML update failed or was skipped, when no settings object
                    // exists, or when the mode did not match the active forward type.
                    if (doFC)
                    {
                        bool onPrem = false;
                        // Virtual extensions and agents cancel through the line object, and mode
                        // is not used on this path.
                        if (m_desc.DeviceType == DeviceTypes.VirtualExtension || m_desc.DeviceType == DeviceTypes.Agent)
                        {
                            int r = m_Line.fwdCancel();
                            result = (r > 0);

                            if (!result)
                            {
                                log("cancelForward on virtual extension failed: 0x" + Convert.ToString(r, 16), true);
                            }
                            else
                            {
                                m_fwdState = ForwardStates.Off;
                                UpdateFeatureMask(true);
                            }

                        }
                        else
                        {
                            // IPK2 devices reuse the set code for the mode's family. The
                            // off-premise code gets 6 appended and every other code gets 0. A mode
                            // outside these groups leaves fcode null, so nothing is dialed.
                            if (m_IPK2)
                            {
                                switch (mode)
                                {
                                    case ForwardModes.Unconditional:
                                    case ForwardModes.ForwardAllRoutePointUncond:
                                    case ForwardModes.ForwardAllRoutePointNoAnswer:
                                        fc = CtiManager.GetFeatureCode(FeatureCodes.CallForwardAll);
                                        break;

                                    case ForwardModes.NoAnswer:
                                    case ForwardModes.ForwardNoAnswerRoutePointUncond:
                                    case ForwardModes.ForwardNoAnswerRoutePointNoAnswer:
                                        fc = CtiManager.GetFeatureCode(FeatureCodes.CallForwardNoAns);
                                        break;

                                    case ForwardModes.ForwardImmediate:
                                    case ForwardModes.ForwardImmediateRoutePointUncond:
                                    case ForwardModes.ForwardImmediateRoutePointNoAnswer:
                                        fc = CtiManager.GetFeatureCode(FeatureCodes.ForwardImmediate);
                                        break;

                                    case ForwardModes.Busy:
                                    case ForwardModes.ForwardOnBusyRoutePointUncond:
                                    case ForwardModes.ForwardOnBusyRoutePointNoAnswer:
                                        fc = CtiManager.GetFeatureCode(FeatureCodes.CallForwardBusy);
                                        break;

                                    case ForwardModes.BothRing:
                                    case ForwardModes.ForwardOnBusyNoAnswerRoutePointUncond:
                                    case ForwardModes.ForwardOnBusyNoAnswerRoutePointNoAnswer:
                                        fc = CtiManager.GetFeatureCode(FeatureCodes.CallForwardRing);
                                        break;

                                    case ForwardModes.OffPremise:
                                        fc = CtiManager.GetFeatureCode(FeatureCodes.FwdOffPremise);
                                        onPrem = true;
                                        break;
                                }

                                if (fc != null)
                                {
                                    fcode = fc.AccessCode;
                                }

                                //There is no feature code specific to cancel the forward, just send the same FC as set forward, but with the off condition.
                                if (fcode != null)
                                {
                                    if (onPrem)
                                        fcode += "6";
                                    else
                                        fcode += "0";
                                }
                            }
                            else
                            {
                                // Unconditional is cancelled with the off-premise code when an
                                // earlier setForward on this device took the off-premise path and
                                // set m_offPremActive.
                                if (mode == ForwardModes.OffPremise ||
                                    (mode == ForwardModes.Unconditional && m_offPremActive))
                                {
                                    fc = CtiManager.GetFeatureCode(FeatureCodes.FwdOffPremise);
                                    onPrem = true;
                                }
                                else
                                {
                                    fc = CtiManager.GetFeatureCode(FeatureCodes.CallForward);
                                }

                                if (fc != null)
                                {
                                    fcode = fc.AccessCode;
                                    // Adding the int 6 to a string appends the text "6", so the
                                    // off-premise cancel string is the access code followed by 6.
                                    // Other codes get the numeric value of
                                    // ForwardConditions.Cancel.
                                    if (onPrem)
                                        fcode = fcode + 6;
                                    else
                                        fcode += Convert.ToInt32(ForwardConditions.Cancel).ToString();
                                }
                            }

                            if (fcode != null && fcode.Length > 0)
                            {
                                log(String.Format("CancelForward Dial {0}", fcode), true);

                                ICall c = dial(fcode, false);
                                // If dial returns no call, a half-second pause gives the device
                                // time to present one before m_CurrentCall is used.
                                if (c == null)
                                {
                                    log("CancelForward:  dialed call is null.  Wait for it");
                                    Thread.Sleep(500);
                                    c = m_CurrentCall;
                                }
                                if (c != null)
                                {
                                    ((CCall)c).setHidden(true);
                                    waitForReply(1000);
                                    try
                                    {
                                        System.Threading.Thread.Sleep(500);
                                    }
                                    catch
                                    {
                                    }
                                    // As in setForward, off premise needs the Hold key while the
                                    // call is still up.
                                    if (onPrem)
                                    {
                                        log("CancelForward Press Hold Key", true);
                                        KeyPress(ButtonIds.Hold);
                                        System.Threading.Thread.Sleep(500);
                                    }
                                    // The call is dropped only if it is not already idle, and
                                    // result is set true in both cases because the cancel string
                                    // has already been dialed.
                                    if (c.State != CallStates.Idle)
                                    {
                                        log("CancelForward Drop call", true);
                                        drop(c);
                                        waitForReply(1000);
                                    }
                                    else
                                    {
                                        log("CancelForward: Call already IDLE", true);
                                    }
                                    result = true;
                                }
                                else
                                {
                                    log("CancelForward:  No call to drop");
                                    // With no call at all, the parameterless drop is issued and
                                    // result stays false.
                                    drop();
                                }
                            }
                        }
                    } //end do feature code
                }
                catch (Exception ex)
                {
                    log("CancelForward Error: " + ex.Message);
                }

                return result;
            }
        }

        /// <summary>
        /// This method cancels the forward.
        /// </summary>
        /// <returns>A boolean value indicating if the forward was cancelled</returns>

        public virtual bool forwardCancel()
        {
            bool ret = false;

            // Delegates with Unconditional. On the settings path this takes effect only when
            // ForwardAll is active; otherwise it dials the unconditional cancel, or the
            // off-premise cancel when m_offPremActive is set on a non-IPK2 device.
            ret = cancelForward(ForwardModes.Unconditional);
            if (ret)
            {
                // m_fwdState is set Off after any successful path, including the XML update path,
                // where cancelForward itself leaves m_fwdState unchanged.
                m_fwdState = ForwardStates.Off;
            }

            return ret;
        }

        /// <summary>
        /// This method turns on DND for the device
        /// </summary>
        /// <param name="mode">DND mode to set, or Off to cancel</param>
        /// <returns>True if DND was successfully changed on a virtual extension</returns>
        public virtual bool DoNotDisturb(DndTypes mode)
        {
            bool ret = false;

            // replyPending is cleared so the check further down sees only a request issued by this
            // call. If no line request is made, it stays 0 and no wait or settings restore
            // follows.
            replyPending = 0;

            try
            {
                log(String.Format("DoNotDisturb mode {0}", mode), true);
                // Only VirtualExtension devices take the line route here; agents do not. Cancel
                // resets forwarding, and every other mode forwards all calls to a null
                // destination.
                if (m_desc.DeviceType == DeviceTypes.VirtualExtension)
                {
                    log("DoNotDisturb:  Virtual Extension treat as forward immediate", true);
                    if (mode == DndTypes.Cancel)
                    {
                        replyPending = m_Line.fwdCancel();
                    }
                    else
                    {
                        replyPending = m_Line.forward(null);
                    }
                    // Only this path can set ret, so the other two branches return false whatever
                    // they do.
                    ret = (replyPending > 0);

                    if (!ret)
                    {
                        log("DoNotDisturb of virtual extension failed: 0x" + Convert.ToString(replyPending, 16), true);
                    }
                    else
                    {
                        if (mode == DndTypes.Cancel)
                        {
                            m_fwdState = ForwardStates.Off;
                        }
                        else
                        {
                            m_fwdState = ForwardStates.On;
                        }

                        UpdateFeatureMask(true);
                    }
                }
                //If we are already in the correct mode, toggling the setting results in no change,
                //therefore, we must explicitly cancel the fwd/dnd only when we have to
                else if (m_extStatus != null && (mode == DndTypes.AllCalls || mode == DndTypes.Cancel))
                {
                    // The settings reference is taken before the line request, and after the reply
                    // it is pushed back through XML. This rewrites the forward configuration after
                    // the line-level forward change.
                    UcForwardSetting saveForwardSetting = m_fwdSettings; //Keep a safe version of the forwarding setting
                    if (mode == DndTypes.Cancel)
                    {
                        // A line request is sent only when the extension's DND status differs from
                        // the requested one. If DND is already in that state, replyPending stays
                        // 0.
                        if (m_extStatus.DoNotDisturb != UcDndModes.DndOff)
                        {
                            log("DoNotDisturb Cancel via TAPI forward reset", true);
                            replyPending = m_Line.fwdCancel();
                        }
                        else
                        {
                            log("DoNotDisturb Cancel: DND already off", true);
                        }
                    }
                    else
                    {
                        if (m_extStatus.DoNotDisturb != UcDndModes.DndAll)
                        {
                            log("DoNotDisturb Set via TAPI forward all to NULL", true);
                            replyPending = m_Line.forward(null);
                        }
                    }
                    // The wait and the settings restore happen only when a line request was
                    // actually issued above.
                    if (replyPending > 0)
                    {
                        waitForReply();

                        //Restore forward settings again
                        if (CtiManager.xpWrapper.UpdateForwardStatus(saveForwardSetting))
                        {
                            log("DoNotDisturb: Restore forward settings via XML to " + saveForwardSetting.ToString(), true);
                        }
                    }
                }
                else
                {
                    // Devices without extension status, or modes other than AllCalls and Cancel,
                    // dial the DND feature code followed by one digit for the mode. If no DND
                    // feature code is configured, nothing happens.
                    FeatureCode fc = CtiManager.GetFeatureCode(FeatureCodes.DoNotDisturb);
                    if (fc != null)
                    {
                        string cd = fc.AccessCode;

                        // v starts at "0", so a mode not listed below is dialed with the cancel
                        // digit. For example, Personal appends "2" and All appends "4".
                        string v = "0";
                        switch (mode)
                        {
                            case DndTypes.Cancel:
                                v = "0";
                                break;
                            case DndTypes.AllCalls:
                                v = "3";
                                break;
                            case DndTypes.Personal:
                                v = "2";
                                break;
                            case DndTypes.Silent:
                                v = "1";
                                break;
                            case DndTypes.All:
                                v = "4";
                                break;
                        }

                        cd += v;
                        //Get a call
                        ICall c = dial(cd, false);
                        // Same order as the forward codes: hide the call, wait for the reply,
                        // pause half a second, then drop it.
                        if (c != null)
                        {
                            ((CCall)c).setHidden(true);
                            this.waitForReply();
                            try
                            {
                                System.Threading.Thread.Sleep(500);
                            }
                            catch
                            {
                            }
                            drop(c);
                        }
                        else
                        {
                            //have to give it time; it's an odd network timing issue that only sometimes produces the dial tone
                            System.Threading.Thread.Sleep(500);
                            // With no call object returned, the parameterless drop is issued after
                            // the pause.
                            drop();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log("DoNotDisturb Error: " + ex.Message);
            }
            return ret;
        }

        #region Custom Message

        /// <summary>
        /// Turns the back time into digits for the message numbers that take one. Numbers 7 and 10
        /// use HHmm, numbers 1, 3, 5 and 6 use MMdd, and any other number passes an empty string.
        /// For example, message 7 with 9:05 gives "0905", and message 3 with 14 March gives "0314".
        /// </summary>
        public virtual void CustomMessage(int num, DateTime back)
        {
            StringBuilder sbNumber = new StringBuilder();
            if (num == 7 || num == 10)
            {
                if (back.Hour < 10)
                {
                    sbNumber.Append('0');
                }

                sbNumber.Append(back.Hour.ToString());

                if (back.Minute < 10)
                {
                    sbNumber.Append('0');
                }
                sbNumber.Append(back.Minute.ToString());
            }
            else
            {
                if (num == 1 || num == 3 || num == 5 || num == 6)
                {
                    if (back.Month < 10)
                    {
                        sbNumber.Append('0');
                    }
                    sbNumber.Append(back.Month.ToString());
                    if (back.Day < 10)
                    {
                        sbNumber.Append('0');
                    }
                    sbNumber.Append(back.Day.ToString());
                }
            }

            CustomMessage(num, sbNumber.ToString());
        }

        /// <summary>
        /// Dials the custom message access code, then keys in the message number and the digits of
        /// data as separate key presses, and drops the call. Nothing is dialed when no access code
        /// is configured or when dial returns no call.
        /// </summary>
        public virtual void CustomMessage(int num, string data)
        {
            try
            {
                FeatureCode fc = CtiManager.GetFeatureCode(FeatureCodes.CustomMessage);

                if (fc != null && fc.AccessCode.Length > 0)
                {
                    StringBuilder sbNumber = new StringBuilder();
                    ICall c = dial(fc.AccessCode, false);
                    if (c != null)
                    {
                        // Numbers below 10 get a leading zero, so message 7 with data "0905" is
                        // keyed as "070905".
                        if (num < 10)
                        {
                            sbNumber.Append('0');
                        }

                        sbNumber.Append(num.ToString());


                        // Only digits from data are kept, so "09:05" is keyed the same as "0905",
                        // and a null or empty data adds nothing.
                        if (!String.IsNullOrEmpty(data))
                        {
                            for (int q = 0; q < data.Length; q++)
                            {
                                if (Char.IsDigit(data, q))
                                {
                                    sbNumber.Append(data[q]);
                                }
                            }
                        }


                        int k;
                        string number = sbNumber.ToString();
                        for (int i = 0; i < number.Length; i++)
                        {
                            // Each character is mapped to a key index by its position in DIALPAD
                            // and sent with keyPress. Characters not found in DIALPAD are skipped.
                            k = DIALPAD.IndexOf(number[i]);
                            if (k >= 0)
                                keyPress(k);
                        }

                        drop(c);
                    }
                }
            }
            catch (System.Exception ex)
            {
                log("CustomMessage Set Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Dials only the custom message access code, with no message number, as a hidden call, and
        /// drops it after the reply and a half-second pause.
        /// </summary>
        public virtual void CancelMessage()
        {
            try
            {
                FeatureCode fc = CtiManager.GetFeatureCode(FeatureCodes.CustomMessage);

                if (fc != null && fc.AccessCode.Length > 0)
                {
                    ICall c = dial(fc.AccessCode, false);
                    if (c != null)
                    {
                        ((CCall)c).setHidden(true);

                        this.waitForReply();
                        System.Threading.Thread.Sleep(500);

                        drop(c);
                    }
                }
            }
            catch (System.Exception ex)
            {
                log("Cancel CustomMessage Error: " + ex.Message);
            }
        }
        #endregion

        #region Background Music

        /// <summary>
        /// Dials the background music access code once as a hidden call and drops it after the
        /// reply and a half-second pause.
        /// </summary>
        public virtual bool ToggleBackgroundMusic()
        {
            bool ret = false;

            try
            {
                FeatureCode fc = CtiManager.GetFeatureCode(FeatureCodes.BackgroundMusic);

                if (fc != null && fc.AccessCode.Length > 0)
                {
                    ICall c = this.dial(fc.AccessCode, false);
                    if (c != null)
                    {
                        ((CCall)c).setHidden(true);
                        this.waitForReply();
                        System.Threading.Thread.Sleep(500);

                        drop(c);
                    }
                }
            }
            catch (System.Exception ex)
            {
                log("ToggleBackgroundMusic Error: " + ex.Message);
            }

            return ret;
        }

        #endregion

        #region Speed Dial
        /// <summary>
        /// Translates dest for this line and rejects a result longer than CtiManager.PlanLength
        /// with SpeedDial_InvalidType; any other result returns SpeedDial_Success. For example,
        /// with a plan length of 4, a translated "12345" is rejected and "1234" is accepted.
        /// </summary>
        public virtual int ProgramSpeedDial(int loc, string dest, string label)
        {
            string modDest = translateNumber(dest);

            //error to program a feature code into the PBX speed dial as a speed dial, many codes will run locally; explicit phone speeds will still be OK
            if (modDest.Length > CtiManager.PlanLength)
            {
                return (int)SpeedDialStatus.SpeedDial_InvalidType;
            }

            return (int)SpeedDialStatus.SpeedDial_Success;
        }

        /// <summary>
        /// Return speed dial information
        /// </summary>
        /// <param name="loc">speed dial location 1 - max supported</param>
        /// <returns>SpeedDial instance</returns>
        public virtual SpeedDial GetSpeedDial(int loc)
        {
            SpeedDial sd = null;
            // loc is 1-based, so loc 1 reads element 0. loc 0, a negative loc, or one above the
            // array length returns null.
            int index = loc - 1; //use 0 - based index into SD array
            if (index >= 0 && index < m_speedDials.Length)
            {
                sd = m_speedDials[index];
            }


            return sd;

        }

        /// <summary>
        /// Returns the used park orbits held in m_usedOrbits as an array.
        /// </summary>
        public ParkChangeArgs[] GetParkedCalls()
        {
            return m_usedOrbits.ToArray();
        }
        #endregion Speed Dial



        #region One-Touch
        /// <summary>
        /// Reports OneTouch_Failed for every input without dialing anything.
        /// </summary>
        public virtual int ProgramOneTouch(int loc, string dest, bool isLineKey)
        {
            //  CALTETIX deprecated use of 1Touch for this
            return (int)OneTouchStatus.OneTouch_Failed;
        }
        #endregion Speed Dial

        /// <summary>
        /// Builds the access code, the password and the numeric mode value into one string, dials
        /// it as a hidden call and waits for the reply. For agent devices the call is left up;
        /// other devices drop it after a half-second pause.
        /// </summary>
        public virtual void SetNightService(string password, NightServiceModes mode)
        {
            try
            {
                // This default is used only when no NightService feature code is configured.
                string fs = "818";               //mnem
                FeatureCode fc = CtiManager.GetFeatureCode(FeatureCodes.NightService);
                if (fc != null)
                {
                    fs = fc.AccessCode;
                }
                // A null password adds nothing, so the mode digit follows the access code
                // directly.
                if (password != null)
                {
                    fs += password;
                }

                // Convert.ToInt32 on the enum gives its underlying number. With password "1234"
                // and a mode whose value is 1, the dialed string is the access code, then 1234,
                // then 1.
                int m = Convert.ToInt32(mode);
                fs += m.ToString();

                ICall c = dial(fs, false);
                if (c != null)
                {
                    ((CCall)c).setHidden(true);
                    this.waitForReply();
                    System.Threading.Thread.Sleep(500);
                    if (m_desc.DeviceType != DeviceTypes.Agent)
                    {
                        drop(c);
                    }
                }
            }
            catch (System.Exception ex)
            {
                log("SetNightService Error: " + ex.Message);
            }
        }

        public virtual NightServiceModes toggleNightMode()
        {
            NightServiceModes r = NightServiceModes.Day;

            return r;
        }

        public virtual string translateNumber(string number)
        {
            // setForward and ProgramSpeedDial route their destinations through here before using
            // them.
            return CtiManager.TranslateNumber(number, this.m_Line);
        }

        public virtual string getDisplayableNumber(string number)
        {
            // The single-argument form passes false for prefixExtra.
            return getDisplayableNumber(number, false);
        }

        public virtual string getDisplayableNumber(string number, bool prefixExtra)
        {
            string b = number;
            string d = b;
            //never format if it is a feature key so busy lamps light
            try
            {
                // Numbers no longer than CtiManager.PlanLength are returned as given. Longer ones
                // are formatted using prefixExtra, the device's open state and its own number.
                if (b.Length > CtiManager.PlanLength)
                {
                    //Enabled prefix extra if this is a forward
                    d = CtiManager.formatPhoneNumber(b, prefixExtra, this.IsOpen, this.m_desc.Number);
                }
            }
            catch (Exception ex)
            {
                // A formatting failure is logged and the unformatted number is returned. A null
                // number throws on Length inside the try and comes back as null.
                log("getDisplayableNumber Error: " + ex.Message);
            }
            return d;
        }
    }
}
