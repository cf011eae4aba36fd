/*
 * Carries out the device's call features on the phone link: pickup, barge-in, voice-over, callback
 * and camp-on completions, redirect, redial, key and hookswitch presses, lamp polling, and
 * voicemail transfer and dial. Most operations take lock(this), issue a request through m_telBasic
 * or m_telExpand with the replyPending out field, call waitForReply, and then read m_curCall,
 * m_actCall or m_consultCall, which change as events arrive. AutoCallback, CallbackRequest,
 * CampOn(string), voiceMailTransfer and transferVoiceMail only queue a ThreadPool worker and
 * return at once. Failures mostly surface as CallError events through QueueEvent, not as return
 * values. The campCall field ties operations together: PerformCampOn stores the call and its
 * completion id, and the callback workers cancel that completion with UncompleteCall before
 * completing their own.
 */
using System;
using System.Threading;
using System.Net.Sockets;
using Constants;
using AcdCommon;
using BraviRia;
using ElriNia;
using System.Diagnostics;
using OandM;

namespace TorvoTix.CtiServer
{
    public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
    {
        /// <summary>
        /// Tries the direct pickup request first and falls back to dialing the pickup feature code
        /// when the request throws or returns non-zero. The returned value is the direct request's
        /// result code, so a non-zero value comes back even when the fallback dial was attempted.
        /// If the request throws, ret stays 0.
        /// </summary>
        public int pickup(FeatureCodes code, string dest)
        {
            int ret = 0;
            lock (this)
            {
                try
                {
                    Log(string.Format("Pickup {0} with mode {1}", dest, code.ToString()));
                    // Starts as true so that any code other than AnyPickup or GrpPickup skips the
                    // direct request and goes straight to the feature-code path.
                    bool it_failed = true;
                    try
                    {
                        if (code == FeatureCodes.AnyPickup)
                        {
                            // AnyPickup passes dest as the first Pickup argument with an empty
                            // second argument; GrpPickup below swaps them.
                            Log("TellaViaBasic.Pickup({0}, string.Empty, out req", dest);
                            ret = m_telBasic.Pickup(dest, string.Empty, out replyPending);
                            it_failed = ret != 0;
                        }
                        else if (code == FeatureCodes.GrpPickup)
                        {
                            Log("TellaViaBasic.Pickup(string.Empty, {0}, out req", dest);
                            ret = m_telBasic.Pickup(string.Empty, dest, out replyPending);
                            it_failed = ret != 0;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        it_failed = true;
                        Log("TellaViaBasic.Pickup Error: {0}", ex.Message);
                    }
                    if (it_failed)
                    {
                        Log("Pickup by feature code");
                        // The fallback runs only when a feature code exists for this mode and its
                        // access code is non-empty; otherwise the failure is only logged.
                        FeatureCode cur = CtiManager.GetFeatureCode(code);
                        if (cur != null && cur.AccessCode.Length > 0)
                        {
                            string numtodial = cur.AccessCode;
                            // For the two pickup modes the target is appended to the access code,
                            // for example access code "*7" and dest "205" give "*7205"; for any
                            // other code the access code is dialed alone.
                            if (code == FeatureCodes.AnyPickup || code == FeatureCodes.GrpPickup )
                            {
                                numtodial += dest;
                            }
                            dial(numtodial, false);
                        }
                    }
                    if (ret != 0)
                    {
                        // The result is logged in hex, for example 255 is written as "ff".
                        Log("Pickup Error: {0}", Convert.ToString(ret, 16));
                    }
                }
                catch (System.Exception ex)
                {
                    Log("Pickup Error: " + ex.Message);
                    Log(ex.StackTrace);
                }
            }
            return ret;
        }

        /// <summary>
        /// Sends BreakIn for dest and, only on ERR_SUCCESS, waits and returns whatever m_curCall
        /// holds afterwards. The result is null on a failed reply or an exception.
        /// </summary>
        public CallDescriptor bargeIn(string dest, bool trunk)
        {
            int reply;
            CallDescriptor ret = null;
            lock (this)
            {
                try
                {
                    Log(string.Format("Barge In {0}", dest));
                    reply = m_telBasic.BreakIn(dest, 0, 0, out replyPending);
                    if (reply == (int)Error.ERR_SUCCESS)
                    {
                        // Overwrites the value BreakIn wrote to replyPending, so waitForReply is
                        // always entered with replyPending set to 1.
                        this.replyPending = 1;
                        waitForReply();
                        ret = m_curCall;
                    }
                }
                catch (System.Exception ex)
                {
                    Log("BargeIn Error: " + ex.Message);
                }
            }
            return ret;
        }

        /// <summary>
        /// Dials the SwitchVS access code on the line. It needs both a configured code and a call
        /// matching callHandle, but the call is only used as a guard and in the log, not as an
        /// argument to Dial. Unlike most methods here it takes no lock.
        /// </summary>
        public virtual bool SwitchVoiceSignaling(int callHandle)
        {
            bool ret = false;
            try
            {
                FeatureCode voCode = CtiManager.GetFeatureCode(FeatureCodes.SwitchVS);
                CallDescriptor call = FindCallByHandle(callHandle);
                if (voCode != null && call != null && !string.IsNullOrEmpty(voCode.AccessCode))
                {
                    Log("SwitchVoiceSignaling for call {0}", call);
                    int reply = m_telBasic.Dial(voCode.AccessCode, out replyPending);
                    // The result reflects only the Dial reply; waitForReply runs even when the
                    // reply is not a success.
                    ret = reply == (int)Error.ERR_SUCCESS;
                    waitForReply();
                }
            }
            catch (System.Exception ex)
            {
                Log("CaltetixDevice.SwitchVoiceSignaling Error: " + ex.Message);
            }
            return ret;
        }
        
        /// <summary>
        /// Dials the voice-over access code for the call found by callHandle. It returns true once
        /// the dial has been issued, whatever the Dial reply was.
        /// </summary>
        public bool VoiceOver(int callHandle)
        {
            bool ret = false;
            lock (this)
            {
                try
                {
                    CallDescriptor call = FindCallByHandle(callHandle);
                    if (call != null)
                    {
                        FeatureCode code = CtiManager.GetFeatureCode((FeatureCodes)FeatureCodes.VoiceOver);
                        if (code == null)
                        {
                            // StayOnLine is used only when no VoiceOver feature code exists at
                            // all. A VoiceOver code with an empty access code does not trigger the
                            // fallback and makes the method return false.
                            code = CtiManager.GetFeatureCode((FeatureCodes)FeatureCodes.StayOnLine);
                        }
                        if (code != null && !string.IsNullOrEmpty(code.AccessCode))
                        {
                            Log(string.Format("Voice Over for call {0}", call));
                            this.m_telBasic.Dial(code.AccessCode, out this.replyPending);
                            this.waitForReply();
                            if (m_curCall != null)
                            {
                                // After the reply, the new current call is marked WaitConsult and
                                // the original call is kept in voCall.
                                m_curCall.State = CallStates.WaitConsult;
                                voCall = call;
                            }
                            ret = true;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Log("VoiceOver Error: " + ex.Message);
                }
            }
            return ret;
        }

        /// <summary>
        /// Counts calls in Hold or Parked state, leaving out calls with Trunk above zero and hidden
        /// calls. It takes no lock of its own. For example, one held station call plus one held
        /// trunk call gives 1.
        /// </summary>
        internal int CountHold()
        {
            int cnt = 0;
            for( int i = 0; i < m_calls.Count; i++ )
            {
                if( m_calls[i].State == CallStates.Hold  ||
                    m_calls[i].State == CallStates.Parked )
                {
                    if (m_calls[i].Trunk <= 0 && !m_calls[i].IsHidden)
                    {
                        cnt ++;
                    }
                }
            }
            return cnt;
        }

        /// <summary>
        /// Places a voice-over call to dest. When there is an active call, it must be a trunk call
        /// with no held station call; it is held first. The method then calls dest, waits for
        /// ringing and dials the global VoiceOverCode. It returns true only when that last Dial
        /// succeeds. Failures queue CallError events with handle 0. When VoiceOverCode or its
        /// access code is null, nothing happens, no event is queued, and the result is false. The
        /// method takes no lock.
        /// </summary>
        public bool VoiceOver(string dest)
        {
            bool ret = false;
            try
            {
                if (CtiManager.VoiceOverCode != null && CtiManager.VoiceOverCode.AccessCode != null)
                {
                    if (m_actCall != null)
                    {
                        // For example, an active call with Trunk 3 and CountHold() returning 0 is
                        // held. With Trunk 0, or with one held station call, the method reports
                        // ERR_CALL_COMPLETION_FAILED for that call and stops.
                        if (m_actCall.Trunk > 0 && CountHold() == 0)
                        {
                            hold();
                            waitForReply();
                            // Polls at most 20 times 100 ms, about 2 s, for the active call to
                            // clear after the hold. It goes on to MakeCall even if m_actCall is
                            // still set.
                            for (int j = 20; m_actCall != null && j > 0; j--)
                            {
                                Thread.Sleep(100);
                            }
                        }
                        else
                        {
                            QueueEvent(new DevEventArgs(this, DevEventType.CallError, new CallReplyArgs(m_actCall.Handle, (int)Error.ERR_CALL_COMPLETION_FAILED)));
                            return false;
                        }
                    }

                    Log("Voice Over for " + dest);
                    replyPending = 1;
                    int reply = m_telBasic.MakeCall(dest, 0, out replyPending);
                    if (reply == (int)Error.ERR_SUCCESS)
                    {
                        // After a 500 ms pause, polls up to CRM_CODE times at 100 ms for Alerting
                        // or Proceeding. When the loop runs out, the voice-over code is still
                        // dialed.
                        Thread.Sleep(500);
                        for (int i = CRM_CODE; i > 0; i--)
                        {
                            Thread.Sleep(100);
                            if (m_curCall != null)
                            {
                                if (m_curCall.State == CallStates.Alerting ||
                                    m_curCall.State == CallStates.Proceeding)
                                {
                                    Log("VoiceOver Call Ready");
                                    break;
                                }
                            }
                        }
                        Log("Initiate VoiceOver");
                        reply = m_telBasic.Dial(CtiManager.VoiceOverCode.AccessCode, out replyPending);
                        if (reply == (int)Error.ERR_SUCCESS)
                        {
                            ret = true;
                        }
                        else
                        {
                            Log("VoiceOver Failed: {0}", Convert.ToString(reply, 16));
                            QueueEvent(new DevEventArgs(this, DevEventType.CallError, new CallReplyArgs(0, reply)));
                        }
                    }
                    else
                    {
                        Log("VoiceOver Failed: {0}", Convert.ToString(reply, 16));
                        QueueEvent(new DevEventArgs(this, DevEventType.CallError, new CallReplyArgs(0, reply)));
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log("VoiceOver Error: " + ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Returns immediately; the outcome shows up only as a CallError event or as the call being
        /// dropped by CallbackProc on the worker thread.
        /// </summary>
        public void AutoCallback(int callHandle)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(CallbackProc), callHandle);
        }

        /// <summary>
        /// Runs on the ThreadPool with the boxed handle from AutoCallback. If that call is the
        /// pending camp-on call, its completion is cancelled first. It then requests an
        /// automatic-callback completion and, on success, drops the original call. The whole
        /// sequence holds the device lock.
        /// </summary>
        internal void CallbackProc(object handle)
        {
            lock (this)
            {
                try
                {
                    int callHandle = (int)handle;
                    // Compares against the campCall set by PerformCampOn; its CompletionId is the
                    // value CompleteCall returned there.
                    if (campCall != null && campCall.Handle == callHandle)
                    {
                        Log("AutoCallback:  Uncomplete Camp Call {0}", campCall);
                        int reply = m_telBasic.UncompleteCall(campCall.CompletionId, out replyPending);
                        if (reply == (int)Error.ERR_SUCCESS)
                        {
                            this.waitForReply();
                        }
                        // campCall is cleared even when UncompleteCall fails, so a later callback
                        // will not try to cancel it again.
                        campCall = null;
                    }
                    int ret;
                    // The completion id returned in ret is not kept here, unlike in PerformCampOn.
                    int reply1 = m_telBasic.CompleteCall((int)ComplType.TELLAVIA_AUTO_CALLBACK, out ret, out replyPending);
                    if (reply1 != (int)Error.ERR_SUCCESS)
                    {
                        Log("AutoCallback Failed: {0}", Convert.ToString(reply1, 16));
                        QueueEvent(new DevEventArgs(this, DevEventType.CallError, new CallReplyArgs(0, reply1)));
                    }
                    else
                    {
                        this.waitForReply();
                        callHandle = (int)handle;
                        // The call is dropped only after a successful completion request; on
                        // failure it stays up and a CallError with handle 0 is queued.
                        drop(callHandle);
                    }
                }
                catch (System.Exception ex)
                {
                    Log("AutoCallback Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns without doing anything and queues no event, so a caller sees neither success nor
        /// error.
        /// </summary>
        public void AutoRedial(int callHandle)
        {
            // not supported on CALTETIX
        }

        /// <summary>
        /// Same pattern as AutoCallback: queues CBRequestProc with the boxed handle and returns at
        /// once.
        /// </summary>
        public void CallbackRequest(int callHandle)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(CBRequestProc), callHandle);
        }

        /// <summary>
        /// Mirrors CallbackProc but requests a callback-request completion. It cancels a matching
        /// camp-on completion first, clears campCall, and drops the call only when CompleteCall
        /// succeeds.
        /// </summary>
        internal void CBRequestProc(object handle)
        {
            lock (this)
            {
                try
                {
                    int callHandle = (int)handle;
                    if (campCall != null && campCall.Handle == callHandle)
                    {
                        Log("CallbackRequest:  Uncomplete Camp Call {0}", campCall);
                        int reply = m_telBasic.UncompleteCall(campCall.CompletionId, out replyPending);
                        if (reply == (int)Error.ERR_SUCCESS)
                        {
                            this.waitForReply();
                        }
                        campCall = null;
                    }
                    int ret;
                    int reply1 = m_telBasic.CompleteCall((int)ComplType.TELLAVIA_REQUEST_CALLBACK, out ret, out replyPending);
                    if (reply1 != (int)Error.ERR_SUCCESS)
                    {
                        Log("CallbackRequest Failed: {0}", Convert.ToString(reply1, 16));
                        QueueEvent(new DevEventArgs(this, DevEventType.CallError, new CallReplyArgs(0, reply1)));
                    }
                    else
                    {
                        this.waitForReply();
                        this.drop(callHandle);
                    }
                }
                catch (System.Exception ex)
                {
                    Log("CallbackRequest Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Queues PerformCampOn with dest as the state object and returns immediately.
        /// </summary>
        public void CampOn(string dest)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(PerformCampOn), dest);
        }

        /// <summary>
        /// Takes no lock. With an active call present it blind-transfers that call to dest and
        /// stops, so no camp-on completion is made and campCall is unchanged. Otherwise it dials
        /// dest and waits for ringing. It then requests a camp-on completion and stores the
        /// resulting call and completion id in campCall for the callback workers.
        /// </summary>
        internal void PerformCampOn(object state)
        {
            string dest = (string)state;
            try
            {
                Log("Camp On " + dest);
                if (m_actCall != null)
                {
                    blindTransfer(dest, false);
                    return;
                }
                dial(dest, false);
                waitForReply();
                int cnt;
                // Polls at most 30 times 100 ms, about 3 s, for Proceeding or Alerting.
                // CompleteCall is issued even if neither state was seen.
                for (cnt = 30; cnt > 0; cnt--)
                {
                    Thread.Sleep(100);
                    if (m_curCall != null)
                    {
                        if (m_curCall.State == CallStates.Proceeding ||
                            m_curCall.State == CallStates.Alerting)
                        {
                            break;
                        }
                    }
                }
                if (m_curCall != null)
                {
                    Log("CampOn with Current Call {0}", m_curCall);
                }
                else
                {
                    Log("CampOn without current call");
                }
                Log("CampOn CompleteCall");
                int ret;
                int reply = m_telBasic.CompleteCall((int)ComplType.TELLAVIA_CAMP_ON, out ret, out replyPending);
                if (reply != (int)Error.ERR_SUCCESS)
                {
                    Log("CampOn Failed: {0}", Convert.ToString(reply, 16));
                    QueueEvent(new DevEventArgs(this, DevEventType.CallError, new CallReplyArgs(0, reply)));
                }
                else
                {
                    // campCall becomes null when m_curCall has cleared by now, and the completion
                    // id is then not kept anywhere.
                    campCall = m_curCall;
                    if (campCall != null)
                    {
                        campCall.CompletionId = ret;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log("CampOn Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Synchronous variant that only checks that callHandle matches a known call before
        /// requesting camp-on. The completion id is not stored in campCall, so CallbackProc and
        /// CBRequestProc will not cancel it. A failure event carries callHandle rather than 0.
        /// </summary>
        public void CampOn(int callHandle)
        {
            lock (this)
            {
                try
                {
                    CallDescriptor call = FindCallByHandle(callHandle);
                    if (call != null)
                    {
                        Log("Camp On " + call);
                        int ret;
                        int reply = m_telBasic.CompleteCall((int)ComplType.TELLAVIA_CAMP_ON, out ret, out replyPending);
                        if (reply != (int)Error.ERR_SUCCESS)
                        {
                            QueueEvent(new DevEventArgs(this, DevEventType.CallError, new CallReplyArgs(callHandle, reply)));
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Log("CampOn Error: " + ex.Message);
                }
            }
        }

        public void Redirect(int callHandle, string dest)
        {
            lock (this)
            {
                try
                {
                    CallDescriptor call = FindCallByHandle(callHandle);
                    if (call != null)
                    {
                        Log("Redirect call " + call + " to " + dest);
                        // Redirects using the call's Address as the source. A failed reply is only
                        // logged in hex, and no CallError event is queued.
                        int reply = m_telBasic.Redirect(dest, call.Address, out replyPending);
                        if (reply != (int)Error.ERR_SUCCESS)
                        {
                            Log("Redirect failed {0}", Convert.ToString(reply, 16));
                        }
                    }
                    else
                    {
                        // An unknown handle is logged in hex, for example 4096 as "1000", and the
                        // method returns without any event.
                        Log("CygnusDevice.Redirect:  Unable to locate call for handle {0}", Convert.ToString(callHandle, 16));
                    }
                }
                catch (System.Exception ex)
                {
                    Log("Redirect Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Dials the LastNumberRedial feature access code when one is configured; with no code
        /// nothing is dialed and nothing is logged beyond errors.
        /// </summary>
        public void LastNumberRedial()
        {
            lock (this)
            {
                try
                {
                    FeatureCode featCode = CtiManager.GetFeatureCode(FeatureCodes.LastNumberRedial);
                    if (featCode != null && featCode.AccessCode.Length > 0)
                    {
                        Log("LastNumberRedial");
                        dial(featCode.AccessCode, false);
                    }
                }
                catch (System.Exception ex)
                {
                    Log("LastNumberRedial Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Sends a key press in one of two encodings and takes no lock. In CTI mode each ButtonIds
        /// value is folded into one code for m_telExpand.PhoneButtonControl, followed by
        /// waitForReply. Otherwise the value is split into a key group and an index for
        /// m_telBasic.PhoneOperateKey, or turned into a hookswitch change. In both modes, values
        /// below 17 also append the DIALPAD digit to the current call's CalledID while that call is
        /// in Seizure or Pickup.
        /// </summary>
        public void KeyPress(ButtonIds button)
        {
            Log(string.Format("KeyPress {0}", button));
            int reply;
            if (this.m_ctiMode)
            {
                this.replyPending = 1;
                int buttonCode = 0;
                if (((int)button) < 17)
                {
                    // Values 0 to 16 map to 0x00010000 plus the value, for example 5 gives
                    // 0x00010005.
                    buttonCode = 0x00010000 + (int)button;
                    if ((this.m_curCall != null) && ((this.m_curCall.State == CallStates.Seizure) || (this.m_curCall.State == CallStates.Pickup)))
                    {
                        if (this.m_curCall.CalledID == null)
                        {
                            this.m_curCall.CalledID = string.Empty;
                        }
                        this.m_curCall.CalledID = this.m_curCall.CalledID + DIALPAD[((int)button)];
                        this.Log("KeyPress:  CalledId = {0}", this.m_curCall.CalledID);

                    }
                }
                else if (((int)button) < 0x31)
                {
                    if (button == ButtonIds.BUTTON_SPEAKER)
                    {
                        // The speaker button sends code 0 and sets m_ignoreDrop only when a
                        // current call exists.
                        this.m_ignoreDrop = this.m_curCall != null;
                        buttonCode = 0;
                    }
                    else if (button == ButtonIds.BUTTON_HEADSET)
                    {
                        buttonCode = 0xfa;
                    }
                    else if (button == ButtonIds.BUTTON_MUTE)
                    {
                        buttonCode = 0xfb;
                    }
                    else if (((int)button) <= 0x20)
                    {
                        // Remaining values 0x11 to 0x20 map from 0x2000c upward, for example 0x15
                        // gives 0x2000c + 4 = 0x20010.
                        buttonCode = 0x2000c + (((int)button) - 0x11);
                    }
                    else
                    {
                        // Values 0x21 to 0x30, other than the named buttons, map around 0x2005e,
                        // for example 0x2b gives 0x2005f.
                        buttonCode = 0x2005e + (((int)button) - 0x2a);
                    }
                }
                else if (((int)button) < 0x59)
                {
                    // Values 0x31 to 0x58 become 1 to 40, for example 0x31 gives 1 and 0x58 gives
                    // 40.
                    buttonCode = (((int)button) - 0x31) + 1;
                }
                else if (((int)button) < 0xfd)
                {
                    // Values 0x59 to 0xfc become 0x100001 upward, for example 0x59 gives 0x100001.
                    buttonCode = 0x100000 + ((((int)button) - 0x59) + 1);
                }
                else if (button == ButtonIds.BUTTON_STEREO_ON)
                {
                    buttonCode = 0x20019;
                }
                else if (button == ButtonIds.BUTTON_STEREO_OFF)
                {
                    buttonCode = 0x20018;
                }
                else if ((button == ButtonIds.BUTTON_PICKUP) || (button == ButtonIds.BUTTON_HEADPHONE_ON) || (button == ButtonIds.BUTTON_HEADPHONE_OFF))
                {
                    // These buttons reach this test only when their values are at least 0xfd, and
                    // they send code 0.
                    buttonCode = 0;
                }
                else
                {
                    // Any other value from 0xfd up counts from 0x40001, for example 0xfd gives
                    // 0x40001 and 0xff gives 0x40003.
                    buttonCode = 0x40000 + (((int)button) - 0xfd) + 1;
                }
                this.m_telExpand.PhoneButtonControl(buttonCode, 3, out this.replyPending);
                this.waitForReply();
            }
            else if (((int)button) < 17)
            {
                // Group 1 takes the raw value as the key index. This is the only path that also
                // queues a CallInfo Addr event after the CalledID update.
                this.m_telBasic.PhoneOperateKey(1, (int)button, 3);
                if ((this.m_curCall != null) && ((this.m_curCall.State == CallStates.Seizure) || (this.m_curCall.State == CallStates.Pickup)))
                {
                    if (this.m_curCall.CalledID == null)
                    {
                        this.m_curCall.CalledID = string.Empty;
                    }
                    this.m_curCall.CalledID = this.m_curCall.CalledID + DIALPAD[((int)button)];
                    this.Log("KeyPress:  CalledId = {0}", this.m_curCall.CalledID);
                    this.QueueEvent(new DevEventArgs(this, DevEventType.CallInfo, new CallInfoArgs(this.m_curCall, CallInfoStates.Addr)));
                }
            }
            else if (((int)button) <= 0x20)
            {
                // Values 0x11 to 0x20 become group 2 keys 1 to 16, for example 0x11 gives key 1.
                reply = (((int)button) - 0x10);
                this.m_telBasic.PhoneOperateKey(2, reply, 3);
            }
            else if (((int)button) < 0x31)
            {
                // Values 0x21 to 0x30 become group 3 keys 1 to 16.
                reply = (((int)button) - 0x20);
                this.m_telBasic.PhoneOperateKey(3, reply, 3);
            }
            else if (((int)button) < 0xfd)
            {
                // Splits 0x31 to 0xfc into three groups: 0x31 to 0x48 give group 0 keys 1 to 24,
                // 0x49 to 0x58 give group 8 keys 1 to 16, and 0x59 to 0xfc give group 0x10 keys 1
                // to 164. For example, 0x4a gives group 8 key 2.
                reply = (((int)button) - 0x31) + 1;
                int funcKey = 0;
                if (((int)button) >= 0x49)
                {
                    funcKey = 8;
                    reply = (((int)button) - 0x49) + 1;
                    if (((int)button) >= 0x59)
                    {
                        reply = (((int)button) - 0x59) + 1;
                        funcKey = 0x10;
                    }
                }
                this.m_telBasic.PhoneOperateKey(funcKey, reply, 3);
            }
            else if (((int)button) <= 0x102)
            {
                if (((int)button) < 0x101)
                {
                    // Values 0xfd to 0x100 become group 4 keys 1 to 4, while 0x101 and 0x102 pass
                    // their raw values 257 and 258.
                    reply = (((int)button) - 0xfd) + 1;
                }
                else
                {
                    reply = (int)button;
                }
                this.m_telBasic.PhoneOperateKey(4, reply, 3);
            }
            else if (this.m_canHook)
            {
                if (button == ButtonIds.BUTTON_HEADPHONE_ON)
                {
                    reply = 1;
                }
                else if (button == ButtonIds.BUTTON_HEADPHONE_OFF)
                {
                    this.m_ignoreDrop = true;
                    reply = 0;
                }
                else
                {
                    // Any other high button toggles the hook: when m_offhook is true it sends 0
                    // (on hook), otherwise 1 (off hook).
                    if (this.m_offhook)
                    {
                        reply = 0;
                    }
                    else
                    {
                        reply = 1;
                    }
                }
                this.m_telBasic.PhoneOperateHook(reply);
                // m_offhook follows the value just sent, not a confirmation from the phone, and
                // UpdateDeviceState then reports the new state.
                this.m_offhook = reply != 0;
                this.Log("KeyPress Hookswitch Offhook {0}", this.m_offhook);
                this.UpdateDeviceState();
            }
        }

        /// <summary>
        /// Returns the call at position idx in m_calls under the lock, or null for a negative or
        /// out-of-range index.
        /// </summary>
        public CallDescriptor GetCallAt(int idx)
        {
            lock (this)
            {
                if (idx >= 0 && idx < m_calls.Count)
                {
                    return (CallDescriptor)m_calls[idx];
                }
            }
            return null;
        }

        public void refreshLamps()
        {
            // Runs the lamp check synchronously on the calling thread with no delay.
            CheckLamps(0);
        }

        /// <summary>
        /// Takes an object so it can also serve as a ThreadPool callback with a boxed millisecond
        /// delay. It queries every lamp in m_lamps and calls OnPhoneStateLamp only for lamps whose
        /// color or pattern differs from the stored values. Queries that do not return ERR_SUCCESS
        /// are skipped without logging.
        /// </summary>
        internal void CheckLamps(object msecDelay)
        {
            int keyNum;
            int pattern;
            int color;

            int delay = 0;
            try
            {
                // A state object that is not a boxed int leaves delay at 0, so the check runs at
                // once.
                delay = (int)msecDelay;
            }
            catch { }
            if (delay > 0)
            {
                Thread.Sleep(delay);
            }
            for (int i = 0; i < m_lamps.Count; i++)
            {
                keyNum = m_lamps[i].KeyNumber;
                if (keyNum > 40) // expansion keys
                {
                    // For example, key 41 is queried as 41 + DSS_MASK, and that adjusted number is
                    // also what OnPhoneStateLamp receives.
                    keyNum += DSS_MASK;
                }
                int reply = m_telExpand.PhoneGetLamp(keyNum, out pattern, out color);

                if (reply == (int)Error.ERR_SUCCESS)
                {
                    if (pattern < 0)
                    {
                        // A negative pattern from the phone is treated as 0 both in the comparison
                        // and in the handler call.
                        pattern = 0;
                    }
                    if (color != (int)m_lamps[i].Color ||
                        pattern != (int)m_lamps[i].Pattern)
                    {
                        OnPhoneStateLamp(keyNum, pattern, color);
                    }
                }
            }
        }

        /// <summary>
        /// Derives another monitored device's state from the pattern of its lamp and queues a
        /// DeviceState event when the state changed. The device's own lamps are ignored. Patterns
        /// not listed leave the state as it was, so no event follows.
        /// </summary>
        internal void UpdateDeviceViaLamp(KeyLamp curLamp, DeviceDescriptor desc)
        {
            if (desc.Equals(m_desc))
            {
                Log("OnPhoneStateLamp: Ignore lamp as device change for self");
                return;
            }
            bool refreshState = true;
            DeviceStates old = desc.CurrentState;
            switch ((LampPattern)curLamp.Pattern)
            {
                case LampPattern.OFF:
                    desc.CurrentState = DeviceStates.Idle;
                    break;
                case LampPattern.AUTO_ANSWER:
                    desc.CurrentState = DeviceStates.Inuse;
                    break;
                case LampPattern.BLINKING_FREQUENT:
                    desc.CurrentState = DeviceStates.Alerting;
                    break;
                case LampPattern.BLINKING_SLOW:
                    desc.CurrentState = DeviceStates.Idle;
                    if (desc.DeviceType == DeviceTypes.ACD &&
                        CtiManager.OmInit)
                    {
                        // For an ACD device with OmInit set, the state is still set to Idle here,
                        // but the event is left to CheckDndForward on the ThreadPool, which
                        // receives desc with that state already applied.
                        refreshState = false;
                        ThreadPool.QueueUserWorkItem(new WaitCallback(CheckDndForward), desc);
                    }
                    break;
                case LampPattern.STEADY:
                    // A steady gray lamp means Inuse on any device type. Another steady color
                    // means DND for an ACD device, with CheckDnd queued when OmInit is set, and
                    // Held for any other device type.
                    if (curLamp.Color == LampColor.TELLAVIA_LAMP_COLOR_GRAY)
                    {
                        desc.CurrentState = DeviceStates.Inuse;
                    }
                    else if (desc.DeviceType == DeviceTypes.ACD)
                    {
                        desc.CurrentState = DeviceStates.DND;
                        if (CtiManager.OmInit)
                        {
                            refreshState = false;
                            ThreadPool.QueueUserWorkItem(new WaitCallback(CheckDnd), desc);
                        }
                    }
                    else
                    {
                        desc.CurrentState = DeviceStates.Held;
                    }
                    break;
                case LampPattern.BLINKING_WINK_ON:
                case LampPattern.BLINKING_WINK_ON2:
                case LampPattern.BLINKING_WINK_ON3:
                    desc.CurrentState = DeviceStates.Idle;
                    break;
            }
            // old was read before the switch, so a lamp that maps to the current state, such as
            // OFF on an already idle device, produces no event.
            if (refreshState && old != desc.CurrentState)
            {
                Log("UpdateDeviceViaLamp {0} state = {1}", desc.Number, desc.CurrentState);
                QueueEvent(new DevEventArgs(this, DevEventType.DeviceState, new DeviceChangeArgs(desc.ID, desc.CurrentState, string.Empty)));
            }
        }

        public bool hasVoiceMail()
        {
            // True only when voicemail is enabled and either a VoiceMailPilot is configured or
            // m_isJapan is false, so with m_isJapan set a pilot is required.
            return (CtiManager.HasVoiceMail && (!string.IsNullOrEmpty(CtiManager.settings.VoiceMailPilot) ||
                !m_isJapan));
        }

        //Transfer a call to a voiceMail (Device)
        public int voiceMailTransfer(int callHandle, string mailBox)
        {
            // Delegates to the mailbox-only overload, which acts on m_actCall and returns -1 when
            // there is none.
            return voiceMailTransfer(mailBox);
        }

        // Redirect the active call to voicemail
        public int voiceMailTransfer(string mailBox)
        {
            // Returns -1 when there is no active call. A return of 0 only means the worker was
            // queued, not that the transfer finished.
            int ret = -1;
            if (m_actCall != null)
            {
                ret = 0;
                ThreadPool.QueueUserWorkItem(new WaitCallback(VMTransferProc), mailBox);
            }
            return ret;
        }

        /// <summary>
        /// Runs on the ThreadPool and holds the device lock for the whole sequence, including waits
        /// of more than 10 s. It rechecks m_actCall because the call may have gone between queuing
        /// and running. One path goes through the voicemail pilot and then dials the mailbox. The
        /// other sets up a transfer straight to the mailbox plus a voicemail code.
        /// </summary>
        private void VMTransferProc(object box)
        {
            lock (this)
            {
                string mailBox = (string)box;
                Log("VoiceMail Transfer (background) to " + mailBox);
                try
                {
                    if (m_actCall != null)
                    {
                        bool via_ms_pilot = m_isJapan;
                        if (via_ms_pilot)
                        {
                            Log("VoiceMail Transfer through pilot");
                            // The transfer goes to the pilot number first, and the mailbox digits
                            // are dialed on that consult call only after up to 500 ms plus 100
                            // times 100 ms, about 10.5 s, of waiting for m_actCall.
                            CallDescriptor xferCall = setupTransfer(CtiManager.settings.VoiceMailPilot, false);
                            if (xferCall != null)
                            {
                                waitForReply();
                                int retries = 0 ;
                                Thread.Sleep(500);
                                while (m_actCall == null && retries < 100)
                                {
                                    Thread.Sleep(100);
                                    retries ++;
                                }
                                Log("VoiceMail Transfer dial mailbox");
                                m_telBasic.Dial(mailBox, out replyPending);
                                waitForReply();
                                completeTransfer();
                            }
                        }
                        else
                        {
                            // The BranchMessage access code takes precedence over vMailDialTerm
                            // when that feature code exists, even if its access code is empty. For
                            // example, mailbox "204" and code "#8" set up a transfer to "204#8".
                            string vmcode = CtiManager.vMailDialTerm;
                            FeatureCode branchCode = CtiManager.GetFeatureCode(FeatureCodes.BranchMessage);
                            if (branchCode != null)
                            {
                                vmcode = branchCode.AccessCode;
                            }
                            CallDescriptor xferCall = setupTransfer(mailBox + vmcode, false);
                            if (xferCall != null)
                            {
                                waitForReply();
                                int retries = 0;
                                Thread.Sleep(500);
                                // Stops early once the current call reaches Proceeding or
                                // Alerting, and otherwise gives up after about 10 s.
                                while (m_actCall == null && retries < 100)
                                {
                                    if (m_curCall != null)
                                    {
                                        if (m_curCall.State == CallStates.Proceeding ||
                                            m_curCall.State == CallStates.Alerting)
                                        {
                                            break;
                                        }
                                    }
                                    Thread.Sleep(100);
                                    retries++;
                                }
                                // Proceeding, or a new active call, completes through
                                // completeTransfer. Alerting or a timeout instead presses
                                // BUTTON_COMPLETE through KeyPress and then drops the call.
                                if (m_actCall != null ||
                                    (m_curCall != null && m_curCall.State == CallStates.Proceeding))
                                {
                                    Log("Complete VoiceMail Transfer via CompleteTransfer");
                                    completeTransfer();
                                }
                                else
                                {
                                    Log("Complete VoiceMail Transfer via key press");
                                    KeyPress(ButtonIds.BUTTON_COMPLETE);
                                    drop();
                                }
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Log("VoiceMailTransfer Error: " + ex.Message);
                }
            }
        }

        // Transfer to Voice Mail (no destination)
        // Possible case where call never answered, caller hung up
        public int transferVoiceMail()
        {
            // Always returns 0; the boxed 0 passed to the worker is not read, and any outcome
            // appears only in the log.
            ThreadPool.QueueUserWorkItem(new WaitCallback(CompleteTransferVM), 0);
            return 0;
        }

        /// <summary>
        /// Handles the voicemail key while the device is idle or in the middle of a transfer, under
        /// the device lock. With no current call it dials the VoiceMailPilot when one is
        /// configured. With a consult call it dials the voicemail code on the consult leg, waits,
        /// and completes the transfer. With only a ringing or proceeding current call it just dials
        /// the code.
        /// </summary>
        internal void CompleteTransferVM(object state)
        {
            lock (this)
            {
                try
                {
                    if (m_curCall == null)
                    {
                        string pilot = CtiManager.settings.VoiceMailPilot;
                        if (!string.IsNullOrEmpty(pilot))
                        {
                            dial(pilot, false);
                        }
                    }
                    else
                    {
                        // transferring currently.  call is at Connected
                        string dialCode = CtiManager.vMailDialTerm;  // auto VM Code
                        FeatureCode branchCode = CtiManager.GetFeatureCode(FeatureCodes.BranchMessage);
                        if (branchCode != null)
                        {
                            dialCode = branchCode.AccessCode;
                        }
                        // A null or empty code means nothing is dialed at all when a current call
                        // exists.
                        if (dialCode != null && dialCode.Length > 0)
                        {
                            if (m_consultCall != null)
                            {
                                waitForReply();
                                Log("Dialing quick voicemail transfer code");
                                m_telBasic.Dial(dialCode, out replyPending);
                                waitForReply();
                                Thread.Sleep(1000);
                                // Waits 1 s and then up to 25 times 200 ms, about 5 s more, for
                                // Proceeding or Fwded. completeTransfer runs even if neither state
                                // was seen.
                                for (int i = 0; i < 25; i++)
                                {
                                    if (m_curCall != null)
                                    {
                                        if (m_curCall.State == CallStates.Proceeding ||
                                                 m_curCall.State == CallStates.Fwded)
                                        {
                                            break;
                                        }
                                    }
                                    Thread.Sleep(200);
                                }
                                Log("Completing transfer to mailbox");
                                completeTransfer();
                                // Cleared after completing so the device no longer expects a
                                // consult leg.
                                this.waitForConsult = false;
                            }

                            // vm button pressed while transfer was in progress
                            else if (m_curCall != null)
                            {
                                if (m_curCall.State == CallStates.Alerting ||
                                    m_curCall.State == CallStates.Ringing ||
                                    m_curCall.State == CallStates.Proceeding)
                                {
                                    // Only the code is dialed here; the transfer is not completed
                                    // and the Dial reply is not checked.
                                    m_telBasic.Dial(dialCode, out replyPending);
                                }
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Log("TransferVoiceMail Error: " + ex.Message);
                }
            }
        }

        // Handler for controller "connect voice mail" key press
        // accesses the local voice mail pattern
        public void CheckVoiceMail()
        {
            // lock(this) is re-entrant for the same thread, so voiceMailDial can call this while
            // already holding the lock.
            lock (this)
            {
                try
                {
                    Log("CheckVoiceMail");
                    FeatureCode featCode = CtiManager.GetFeatureCode(FeatureCodes.UnifiedMessage);
                    // Dials the UnifiedMessage access code. A missing code is only logged, and the
                    // caller is not told.
                    if (featCode != null && featCode.AccessCode.Length > 0)
                    {
                        dial(featCode.AccessCode, false);
                    }
                    else
                    {
                        Log("CheckVoiceMail:  No local voice mail code defined");
                    }
                }
                catch (System.Exception ex)
                {
                    Log("CheckVoiceMail Error: {0}", ex.Message);
                }
            }
        }


// Calling device dials destination.
// (Typically, Mailbox = other device in same system)
        public CallDescriptor voiceMailDial(string mailBox)
        {
            // Returns the resulting call only from the last path, with CalledID set to the
            // mailbox. The pilot path and the own-mailbox path always return null, as does a
            // missing BranchMessage code.
            CallDescriptor ret = null;
            lock (this)
            {
                try
                {
                    if (m_isJapan)
                    {                        
                        // MS Japan uses the VoM pilot on the first dial, same as a cold transfer.
                        Log("VoiceMailDial via pilot");
                        string pilot = CtiManager.settings.VoiceMailPilot;
                        if (!string.IsNullOrEmpty(pilot))
                        {
                            // The pilot is dialed first. The mailbox digits follow after up to 500
                            // ms plus about 10 s of waiting for an active call, and they are sent
                            // even if none appeared.
                            dial(pilot, false);
                            waitForReply();
                            int retries = 0;
                            Thread.Sleep(500);
                            while (m_actCall == null && retries < 100)
                            {
                                Thread.Sleep(100);
                                retries++;
                            }
                            Log("VoiceMailDial dial mailbox");
                            int reply = m_telBasic.Dial(mailBox, out replyPending);
                            if (reply == (int)Error.ERR_SUCCESS)
                            {
                                waitForReply();
                                // should be in transfer mode
                                // drop and we're back out in interface to call the proper
                                // function.
                                drop();
                            }
                            else
                            {
                                Log("VoiceMailDial Mailbox dial Error: {0}", Convert.ToString(reply, 16));
                            }
                        }
                    }
                    else if (mailBox.Equals(m_desc.Number))
                    {
                        // The mailbox is compared with this device's own number, and a match goes
                        // to the local voicemail feature instead.
                        Log("VoiceMailDial:  Mailbox {0} = self.  Use CheckVoiceMail", mailBox);
                        CheckVoiceMail();
                    }
                    else
                    {
                        FeatureCode featCode = CtiManager.GetFeatureCode(FeatureCodes.BranchMessage);
                        // A BranchMessage access code is required for dialing another mailbox;
                        // without it nothing is dialed and null is returned.
                        if (featCode != null && featCode.AccessCode.Length > 0)
                        {
                            Log(string.Format("VoiceMailDial {0}", mailBox));
                            if (m_isAspire)
                            {
                                // Aspire features quick transfer to voice mail.
                                // Aspire defaults convert from string to number based feature codes, so
                                // dialing the mailbox directly from another ext will dial the quick transfer code.
                                // string based conversion is set to none, so it's now
                                dial(mailBox, false);
                                waitForReply();
                                int retries = 0;
                                Thread.Sleep(500);
                                // Waits at most 500 ms plus 50 times 100 ms, about 5.5 s, for
                                // Proceeding, Alerting or Ringing before sending the code as
                                // separate digits.
                                while (retries < 50)
                                {
                                    Thread.Sleep(100);
                                    if (m_curCall != null)
                                    {
                                        if (m_curCall.State == CallStates.Proceeding ||
                                            m_curCall.State == CallStates.Alerting ||
                                            m_curCall.State == CallStates.Ringing)
                                        {
                                            break;
                                        }
                                    }
                                    retries++;
                                }
                                Log(string.Format("VoiceMailDial dial quick transfer code [{0}]", featCode.AccessCode));
                                int reply = m_telBasic.Dial(featCode.AccessCode, out replyPending);
                                if (reply == (int)Error.ERR_SUCCESS)
                                {
                                    waitForReply();
                                }
                            }
                            else
                            {
                                // Otherwise mailbox and code are dialed as one string, for example
                                // "204" and "#8" as "204#8".
                                dial(mailBox + featCode.AccessCode, false);
                                waitForReply();
                            }
                            if (m_curCall != null)
                            {
                                ret = m_curCall;
                                // CalledID is overwritten with the bare mailbox, so the reported
                                // destination leaves out the feature code digits.
                                ret.CalledID = mailBox;
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Log("VoiceMailDial Error: " + ex.Message);
                }
            }
            return ret;
        }

        /// <summary>
        /// Empty body: calling it changes no line configuration on this device.
        /// </summary>
        public void setupLineConfig()
        { }
    }
}
