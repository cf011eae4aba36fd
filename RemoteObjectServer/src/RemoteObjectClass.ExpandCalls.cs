/*
 * Routes remote callers to four backing interface objects, m_tellaViaBasic_interface,
 * m_tellaViaExpand_interface, m_cygUsbDevCtrl_interface and m_tellaViaExpSystemVm_interface,
 * through one wrapper per operation. Every wrapper takes its own entry from a state array, picked
 * by casting that operation's enum member to int, and passes it to StartMethodExclusion. When that
 * returns false, the wrapper gives each out parameter a neutral default and reports
 * S_REMOTING_EXCLUSION. Otherwise it forwards its arguments unchanged, stores the interface's
 * return code in rvResult, and then passes the same entry to EndMethodExclusion. Results travel
 * only through out parameters, so callers must check rvResult before trusting any other output.
 */
using System;

namespace RemoteObject
{
    public partial class RemoteObjectClass : MarshalByRefObject
    {
        /// <summary>
        /// Forwards keyNumber and callKind to the TellaViaBasic interface and gets back a
        /// redirection id, its flags and a name. The three outputs mean something only when
        /// rvResult is not S_REMOTING_EXCLUSION.
        /// </summary>
        public void CoreTellaViaBasicGetCallInfoStateRedirectionId(
            int keyNumber,
            int callKind,
            out String redirectionId,
            out int redirectionIdFlags,
            out String redirectionName,
            out int rvResult)
        {
            // The entry passed here must be the same one handed to EndMethodExclusion below.
            // Indexing both calls with the same enum member keeps the pair matched, so copying
            // this pattern to a new method means changing both lines together.
            if (!StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallInfoStateRedirectionId]))
            {
                // C# requires every out parameter to be assigned before returning, so the refused
                // path fills the strings with "" and the flags with 0. A caller reading only
                // redirectionId sees an empty id, not null.
                rvResult = S_REMOTING_EXCLUSION;
                redirectionId = "";
                redirectionIdFlags = 0;
                redirectionName = "";
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaBasic_interface.GetCallInfoStateRedirectionId(
                keyNumber,
                callKind,
                out redirectionId,
                out redirectionIdFlags,
                out redirectionName);
            
            // Runs only after the interface call has returned, so the exclusion spans the whole
            // call. The early return above skips this line because StartMethodExclusion returned
            // false, and ending an exclusion that was never started would unbalance the pair.
            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallInfoStateRedirectionId]);
            return;
        }

        /// <summary>
        /// Setter whose only output is the code. rvResult is either S_REMOTING_EXCLUSION from the
        /// guard or whatever SetLoginOption returns for the given loginOptionCode.
        /// </summary>
        public void CoreTellaViaBasicSetLoginOption(
            int loginOptionCode,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.SetLoginOption]))
            {
                // No other out parameter exists, so nothing else needs a default before this
                // return.
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaBasic_interface.SetLoginOption(
                loginOptionCode);
            
            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.SetLoginOption]);
            return;
        }

        /// <summary>
        /// Reads a page number through the TellaViaBasic interface. For example, when the guard
        /// refuses, the caller gets pageNumber 0 with rvResult S_REMOTING_EXCLUSION, so a page of 0
        /// is ambiguous unless rvResult is checked first.
        /// </summary>
        public void CoreTellaViaBasicGetDisplayPageDesiless(
            out int pageNumber,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetDisplayPageDesiless]))
            {
                // pageNumber is assigned before rvResult here, unlike most neighbours; the order
                // has no effect as long as both are set before the return.
                pageNumber = 0;
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaBasic_interface.GetDisplayPageDesiless(
                out pageNumber);
            
            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetDisplayPageDesiless]);
            return;
        }

        /// <summary>
        /// Largest pass-through in the TellaViaBasic group. A single GetForwardInfo call fills
        /// eight address strings, internal and external for the unconditional, busy, no-answer and
        /// dual-ring cases, plus dndSet and numRingsNoAnswer.
        /// </summary>
        public void CoreTellaViaBasicGetForwardInfo(
            out int dndSet,
            out String addressOfUncondInternal,
            out String addressOfUncondExternal,
            out String addressOfBusyInternal,
            out String addressOfBusyExternal,
            out String addressOfNoAnswInternal,
            out String addressOfNoAnswExternal,
            out String addressOfDualRingInternal,
            out String addressOfDualRingExternal,
            out int numRingsNoAnswer,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetForwardInfo]))
            {
                // All ten data outputs must be assigned on the refused path. Adding an out
                // parameter to this method means adding its default in this block too, or the
                // method will not compile.
                dndSet = 0;
                addressOfUncondInternal = "";
                addressOfUncondExternal = "";
                addressOfBusyInternal = "";
                addressOfBusyExternal = "";
                addressOfNoAnswInternal = "";
                addressOfNoAnswExternal = "";
                addressOfDualRingInternal = "";
                addressOfDualRingExternal = "";
                numRingsNoAnswer = 0;
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaBasic_interface.GetForwardInfo(
                out dndSet,
                out addressOfUncondInternal,
                out addressOfUncondExternal,
                out addressOfBusyInternal,
                out addressOfBusyExternal,
                out addressOfNoAnswInternal,
                out addressOfNoAnswExternal,
                out addressOfDualRingInternal,
                out addressOfDualRingExternal,
                out numRingsNoAnswer);
            
            // Uses the same entry as the guard above, so a refused call never gets here, and a
            // granted one reaches this line once GetForwardInfo has returned.
            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetForwardInfo]);
            return;
        }

        /// <summary>
        /// Passes hookState to PhoneOperateHook with no range check, so any int value reaches the
        /// interface exactly as the caller supplied it.
        /// </summary>
        public void CoreTellaViaBasicPhoneOperateHook(
            int hookState,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.PhoneOperateHook]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaBasic_interface.PhoneOperateHook(
                hookState);
            
            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.PhoneOperateHook]);
            return;
        }

        /// <summary>
        /// Reads hook availability through its own entry in methodsIsStateTellaViaBasic, separate
        /// from the one PhoneOperateHook uses. The refused path reports 0, which a caller cannot
        /// tell from a real 0 without rvResult.
        /// </summary>
        public void CoreTellaViaBasicGetPhoneOperateHookAvailability(
            out int hookAvailability,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetPhoneOperateHookAvailability]))
            {
                hookAvailability = 0;
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaBasic_interface.GetPhoneOperateHookAvailability(
                out hookAvailability);
            
            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetPhoneOperateHookAvailability]);
            return;
        }

        /// <summary>
        /// Sends keyKind, keyNumber and buttonStatus in that order. All three are int, so swapping
        /// two of them would still compile; keep the order aligned with the interface signature.
        /// </summary>
        public void CoreTellaViaBasicPhoneOperateKey(
            int keyKind,
            int keyNumber,
            int buttonStatus,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.PhoneOperateKey]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaBasic_interface.PhoneOperateKey(
                keyKind,
                keyNumber,
                buttonStatus);
            
            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.PhoneOperateKey]);
            return;
        }

        /// <summary>
        /// Returns origin, trunkNo and callerId for an incoming call. A refused call yields 0, 0
        /// and "" respectively alongside S_REMOTING_EXCLUSION.
        /// </summary>
        public void CoreTellaViaBasicGetStateIncomingCall(
            out int origin,
            out int trunkNo,
            out String callerId,
            out int rvResult)
        {
            // Like every guard in this class, it is checked before any output is produced, so no
            // partial result from the interface can leak out on a refused call.
            if (!StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetStateIncomingCall]))
            {
                origin = 0;
                trunkNo = 0;
                callerId = "";
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaBasic_interface.GetStateIncomingCall(
                out origin,
                out trunkNo,
                out callerId);
            
            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetStateIncomingCall]);
            return;
        }

        /// <summary>
        /// Last TellaViaBasic wrapper. It reads extensionNumber and sets it to "" when the guard
        /// refuses, so an empty string by itself does not show that the interface was consulted.
        /// </summary>
        public void CoreTellaViaBasicGetSipRegistExtensionNumber(
            out String extensionNumber,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetSipRegistExtensionNumber]))
            {
                extensionNumber = "";
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaBasic_interface.GetSipRegistExtensionNumber(
                out extensionNumber);
            
            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetSipRegistExtensionNumber]);
            return;
        }

        /// <summary>
        /// First of the TellaViaExpand wrappers. These switch to methodsIsStateTellaViaExpand
        /// indexed by methodNumbersTellaViaExpand and forward to m_tellaViaExpand_interface.
        /// ResetTerminal hands back a requestId, which is 0 on the refused path.
        /// </summary>
        public void CoreTellaViaExpandResetTerminal(
            out int requestId,
            out int rvResult)
        {
            // Mixing groups, for example indexing methodsIsStateTellaViaBasic with a
            // methodNumbersTellaViaExpand member, would still compile after the int cast but would
            // select another operation's entry.
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.ResetTerminal]))
            {
                // In this group rvResult is set before the other defaults. The order does not
                // matter as long as every out parameter is assigned before the return.
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.ResetTerminal(
                out requestId);
            
            // Releases the ResetTerminal entry only after the interface has returned its
            // requestId.
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.ResetTerminal]);
            return;
        }

        /// <summary>
        /// Fetches the display text into displayChar. A refused call leaves it as "", so callers
        /// should test rvResult rather than whether the string is empty.
        /// </summary>
        public void CoreTellaViaExpandPhoneGetDisplay(
            out String displayChar,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneGetDisplay]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                displayChar = "";
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.PhoneGetDisplay(
                out displayChar);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneGetDisplay]);
            return;
        }

        /// <summary>
        /// Returns two values from one interface call, hookSwitchDev and hookSwitchMode. Both
        /// become 0 when the guard refuses.
        /// </summary>
        public void CoreTellaViaExpandPhoneGetHookSwitch(
            out int hookSwitchDev,
            out int hookSwitchMode,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneGetHookSwitch]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                hookSwitchDev = 0;
                hookSwitchMode = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.PhoneGetHookSwitch(
                out hookSwitchDev,
                out hookSwitchMode);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneGetHookSwitch]);
            return;
        }

        /// <summary>
        /// Looks up one lamp by keyNumber and returns its lightPattern and color. keyNumber is
        /// passed on without any check in this method, and both outputs are 0 on refusal.
        /// </summary>
        public void CoreTellaViaExpandPhoneGetLamp(
            int keyNumber,
            out int lightPattern,
            out int color,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneGetLamp]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                lightPattern = 0;
                color = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.PhoneGetLamp(
                keyNumber,
                out lightPattern,
                out color);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneGetLamp]);
            return;
        }

        /// <summary>
        /// Reads ringMode and ringVolume together. PhoneSetRing takes these two plus ringType, so a
        /// read-then-write of the ring settings needs the caller to supply ringType separately.
        /// </summary>
        public void CoreTellaViaExpandPhoneGetRing(
            out int ringMode,
            out int ringVolume,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneGetRing]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                ringMode = 0;
                ringVolume = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.PhoneGetRing(
                out ringMode,
                out ringVolume);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneGetRing]);
            return;
        }

        /// <summary>
        /// Takes hookSwitchDev as input, the same selector PhoneSetVolume accepts, and returns the
        /// volume for it. volume is 0 when the guard refuses.
        /// </summary>
        public void CoreTellaViaExpandPhoneGetVolume(
            int hookSwitchDev,
            out int volume,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneGetVolume]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                volume = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.PhoneGetVolume(
                hookSwitchDev,
                out volume);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneGetVolume]);
            return;
        }

        /// <summary>
        /// Acts on a button identified by keyNumber with buttonState and returns a requestId from
        /// the interface. A requestId of 0 paired with S_REMOTING_EXCLUSION marks a request that
        /// never reached the interface.
        /// </summary>
        public void CoreTellaViaExpandPhoneButtonControl(
            int keyNumber,
            int buttonState,
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneButtonControl]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.PhoneButtonControl(
                keyNumber,
                buttonState,
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneButtonControl]);
            return;
        }

        /// <summary>
        /// Writes data at the given row and column and returns a requestId. data is forwarded as
        /// the same reference, with no null or length check in this method.
        /// </summary>
        public void CoreTellaViaExpandPhoneSetDisplay(
            int row,
            int column,
            String data,
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneSetDisplay]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.PhoneSetDisplay(
                row,
                column,
                data,
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneSetDisplay]);
            return;
        }

        /// <summary>
        /// Sets button details for keyNumber from two strings, functionNumber and exData.
        /// functionNumber is a String here, while PhoneGetButtonInfo returns it as object, so
        /// values read back need a cast before they can be passed in again.
        /// </summary>
        public void CoreTellaViaExpandPhoneSetButtonInfo(
            int keyNumber,
            String functionNumber,
            String exData,
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneSetButtonInfo]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.PhoneSetButtonInfo(
                keyNumber,
                functionNumber,
                exData,
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneSetButtonInfo]);
            return;
        }

        /// <summary>
        /// Setter counterpart of PhoneGetHookSwitch. It takes hookSwitchDev and the new hookSwitch
        /// value and returns a requestId rather than the resulting state.
        /// </summary>
        public void CoreTellaViaExpandPhoneSetHookSwitch(
            int hookSwitchDev,
            int hookSwitch,
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneSetHookSwitch]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.PhoneSetHookSwitch(
                hookSwitchDev,
                hookSwitch,
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneSetHookSwitch]);
            return;
        }

        /// <summary>
        /// Takes the same lightPattern and color pair that PhoneGetLamp returns, so values read for
        /// one keyNumber can be passed back unchanged for that key.
        /// </summary>
        public void CoreTellaViaExpandPhoneSetLamp(
            int keyNumber,
            int lightPattern,
            int color,
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneSetLamp]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.PhoneSetLamp(
                keyNumber,
                lightPattern,
                color,
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneSetLamp]);
            return;
        }

        /// <summary>
        /// Three settings in, one requestId out. ringMode and ringVolume mirror PhoneGetRing's
        /// outputs, while ringType has no matching output there.
        /// </summary>
        public void CoreTellaViaExpandPhoneSetRing(
            int ringMode,
            int ringVolume,
            int ringType,
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneSetRing]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.PhoneSetRing(
                ringMode,
                ringVolume,
                ringType,
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneSetRing]);
            return;
        }

        /// <summary>
        /// Per-device volume setter keyed by hookSwitchDev that returns a requestId. It is distinct
        /// from SetVolume below, which is keyed by item and returns no requestId.
        /// </summary>
        public void CoreTellaViaExpandPhoneSetVolume(
            int hookSwitchDev,
            int volume,
            out int requestId,
            out int rvResult)
        {
            // Its entry is PhoneSetVolume, not SetVolume, so the two volume setters are gated
            // independently.
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneSetVolume]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.PhoneSetVolume(
                hookSwitchDev,
                volume,
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneSetVolume]);
            return;
        }

        /// <summary>
        /// Keyed by item rather than hookSwitchDev, it returns only rvResult and has its own
        /// exclusion entry.
        /// </summary>
        public void CoreTellaViaExpandSetVolume(
            int item,
            int volume,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.SetVolume]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.SetVolume(
                item,
                volume);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.SetVolume]);
            return;
        }

        /// <summary>
        /// Reads the volume for item. A refused call yields volume 0 together with
        /// S_REMOTING_EXCLUSION.
        /// </summary>
        public void CoreTellaViaExpandGetVolume(
            int item,
            out int volume,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetVolume]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                volume = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.GetVolume(
                item,
                out volume);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetVolume]);
            return;
        }

        /// <summary>
        /// enableEncryption is an int, not a bool, and is forwarded unchanged, so values other than
        /// 0 and 1 are not filtered in this method.
        /// </summary>
        public void CoreTellaViaExpandSetEncryption(
            int enableEncryption,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.SetEncryption]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.SetEncryption(
                enableEncryption);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.SetEncryption]);
            return;
        }

        /// <summary>
        /// Reads back the int setting. On refusal it reports 0, which the caller must not take as
        /// the setting without first checking rvResult.
        /// </summary>
        public void CoreTellaViaExpandGetEncryption(
            out int enableEncryption,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetEncryption]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                enableEncryption = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.GetEncryption(
                out enableEncryption);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetEncryption]);
            return;
        }

        /// <summary>
        /// Hands the file string to the interface unchanged; this method neither opens nor checks
        /// the path.
        /// </summary>
        public void CoreTellaViaExpandSetRtpReciveAlarmConfig(
            String file,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.SetRtpReciveAlarmConfig]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.SetRtpReciveAlarmConfig(
                file);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.SetRtpReciveAlarmConfig]);
            return;
        }

        /// <summary>
        /// Returns the configured file string, or "" when the guard refuses.
        /// </summary>
        public void CoreTellaViaExpandGetRtpReciveAlarmConfig(
            out String file,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetRtpReciveAlarmConfig]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                file = "";
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.GetRtpReciveAlarmConfig(
                out file);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetRtpReciveAlarmConfig]);
            return;
        }

        /// <summary>
        /// Passes saveDirectory and getDirectory through and returns only rvResult. No file data
        /// comes back through this method's parameters.
        /// </summary>
        public void CoreTellaViaExpandGetFtpFilesInfo(
            String saveDirectory,
            String getDirectory,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetFtpFilesInfo]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.GetFtpFilesInfo(
                saveDirectory,
                getDirectory);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetFtpFilesInfo]);
            return;
        }

        /// <summary>
        /// Same two-directory signature as GetFtpFilesInfo, but it has its own exclusion entry and
        /// its own interface call.
        /// </summary>
        public void CoreTellaViaExpandGetFtpFilesAuto(
            String saveDirectory,
            String getDirectory,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetFtpFilesAuto]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.GetFtpFilesAuto(
                saveDirectory,
                getDirectory);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetFtpFilesAuto]);
            return;
        }

        /// <summary>
        /// Forwards six strings in order: server address, login id, password, save directory, get
        /// directory and file list. All are String, so a swapped argument would still compile; keep
        /// the order matched to the interface.
        /// </summary>
        public void CoreTellaViaExpandGetFtpFilesManual(
            String ftpServerAddress,
            String loginId,
            String loginPassword,
            String saveDirectory,
            String getDirectory,
            String getFileList,
            out int rvResult)
        {
            // Checked before any of the six strings reach the interface, so a refused call passes
            // none of them on.
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetFtpFilesManual]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.GetFtpFilesManual(
                ftpServerAddress,
                loginId,
                loginPassword,
                saveDirectory,
                getDirectory,
                getFileList);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetFtpFilesManual]);
            return;
        }

        /// <summary>
        /// Takes no inputs and reports only rvResult. Nothing list-shaped is returned through this
        /// method's parameters.
        /// </summary>
        public void CoreTellaViaExpandGetCallingPartyList(
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetCallingPartyList]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.GetCallingPartyList();
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetCallingPartyList]);
            return;
        }

        /// <summary>
        /// Forwards nickName as the lookup value and reports only rvResult.
        /// </summary>
        public void CoreTellaViaExpandGetTermInfoListByNickName(
            String nickName,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetTermInfoListByNickName]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.GetTermInfoListByNickName(
                nickName);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetTermInfoListByNickName]);
            return;
        }

        /// <summary>
        /// Looks up by an extensionNumber string, the same kind of value
        /// CoreTellaViaBasicGetSipRegistExtensionNumber returns, but this call goes through the
        /// TellaViaExpand interface.
        /// </summary>
        public void CoreTellaViaExpandGetTermInfoByExtensionNumber(
            String extensionNumber,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetTermInfoByExtensionNumber]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.GetTermInfoByExtensionNumber(
                extensionNumber);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetTermInfoByExtensionNumber]);
            return;
        }

        /// <summary>
        /// Reads messageWaitLamp through the interface method spelled GetMassageWaiting. The
        /// wrapper name, the enum member and the interface call all use that spelling, so a rename
        /// must change all three together.
        /// </summary>
        public void CoreTellaViaExpandGetMassageWaiting(
            out int messageWaitLamp,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetMassageWaiting]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                messageWaitLamp = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.GetMassageWaiting(
                out messageWaitLamp);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetMassageWaiting]);
            return;
        }

        /// <summary>
        /// Sets phoneStates, buttonModes and buttonStates in one call and gets a requestId.
        /// PhoneGetStatusMessages below returns the same three values in the same order.
        /// </summary>
        public void CoreTellaViaExpandPhoneSetStatusMessages(
            int phoneStates,
            int buttonModes,
            int buttonStates,
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneSetStatusMessages]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.PhoneSetStatusMessages(
                phoneStates,
                buttonModes,
                buttonStates,
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneSetStatusMessages]);
            return;
        }

        /// <summary>
        /// All three outputs are 0 on refusal, so a zero value cannot be told apart from a refused
        /// call without rvResult.
        /// </summary>
        public void CoreTellaViaExpandPhoneGetStatusMessages(
            out int phoneStates,
            out int buttonModes,
            out int buttonStates,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneGetStatusMessages]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                phoneStates = 0;
                buttonModes = 0;
                buttonStates = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.PhoneGetStatusMessages(
                out phoneStates,
                out buttonModes,
                out buttonStates);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneGetStatusMessages]);
            return;
        }

        /// <summary>
        /// Forwards mode and row and returns a requestId. Unlike PhoneSetDisplay, it takes no
        /// column or text.
        /// </summary>
        public void CoreTellaViaExpandPhoneDisplayControl(
            int mode,
            int row,
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneDisplayControl]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.PhoneDisplayControl(
                mode,
                row,
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneDisplayControl]);
            return;
        }

        /// <summary>
        /// keyNumber arrives as object and reaches the interface as the same reference, next to
        /// numEntries. This method does not check that numEntries matches anything inside
        /// keyNumber.
        /// </summary>
        public void CoreTellaViaExpandPhoneLampControl(
            int mode,
            int numEntries,
            object keyNumber,
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneLampControl]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.PhoneLampControl(
                mode,
                numEntries,
                keyNumber,
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneLampControl]);
            return;
        }

        /// <summary>
        /// The three outputs are typed as object. On refusal each one is null rather than an empty
        /// value, so callers must null-check before casting.
        /// </summary>
        public void CoreTellaViaExpandPhoneGetButtonInfo(
            out object keyNumber,
            out object functionNumber,
            out object exData,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneGetButtonInfo]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                // Unlike the int and String wrappers, the object outputs default to null, because
                // no neutral value of an unknown shape exists.
                keyNumber = null;
                functionNumber = null;
                exData = null;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.PhoneGetButtonInfo(
                out keyNumber,
                out functionNumber,
                out exData);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.PhoneGetButtonInfo]);
            return;
        }

        /// <summary>
        /// Reads status, which is assigned before rvResult on the refused path; the two become 0
        /// and S_REMOTING_EXCLUSION.
        /// </summary>
        public void CoreTellaViaExpandGetRtpEncryptionStatus(
            out int status,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetRtpEncryptionStatus]))
            {
                status = 0;
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.GetRtpEncryptionStatus(
                out status);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetRtpEncryptionStatus]);
            return;
        }

        /// <summary>
        /// Passes keyType and returns only a code. UninstallConsolePKey below takes no keyType, so
        /// the removal call does not select by type in this class.
        /// </summary>
        public void CoreTellaViaExpandInstallConsolePKey(
            int keyType,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.InstallConsolePKey]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.InstallConsolePKey(
                keyType);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.InstallConsolePKey]);
            return;
        }

        /// <summary>
        /// Takes no inputs. Its exclusion entry is separate from InstallConsolePKey's, so the pair
        /// is gated independently.
        /// </summary>
        public void CoreTellaViaExpandUninstallConsolePKey(
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.UninstallConsolePKey]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.UninstallConsolePKey();
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.UninstallConsolePKey]);
            return;
        }

        /// <summary>
        /// Same shape as InstallConsolePKey but with its own entry and interface method; keyType is
        /// forwarded unchecked.
        /// </summary>
        public void CoreTellaViaExpandInstallOptionPKey(
            int keyType,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.InstallOptionPKey]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.InstallOptionPKey(
                keyType);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.InstallOptionPKey]);
            return;
        }

        /// <summary>
        /// Counterpart of InstallOptionPKey with no inputs; it reports only rvResult.
        /// </summary>
        public void CoreTellaViaExpandUninstallOptionPKey(
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.UninstallOptionPKey]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.UninstallOptionPKey();
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.UninstallOptionPKey]);
            return;
        }

        /// <summary>
        /// talkMode is forwarded as an unchecked int, and only the code comes back.
        /// </summary>
        public void CoreTellaViaExpandSetTalkMode(
            int talkMode,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.SetTalkMode]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.SetTalkMode(
                talkMode);
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.SetTalkMode]);
            return;
        }

        /// <summary>
        /// No date or time comes back through its parameters; only rvResult is set.
        /// </summary>
        public void CoreTellaViaExpandGetSystemDateTime(
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetSystemDateTime]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpand_interface.GetSystemDateTime();
            
            EndMethodExclusion(methodsIsStateTellaViaExpand[(int)methodNumbersTellaViaExpand.GetSystemDateTime]);
            return;
        }

        /// <summary>
        /// Start of the CygUsbDevCtrl group, which uses methodsIsStateCygUsbDevCtrl and
        /// methodNumbersCygUsbDevCtrl and forwards to m_cygUsbDevCtrl_interface. deviceId is an int
        /// here, while GetAudioDeviceList returns deviceId as object.
        /// </summary>
        public void CoreCygUsbDevCtrlSelectAudioDevice(
            int deviceId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateCygUsbDevCtrl[(int)methodNumbersCygUsbDevCtrl.SelectAudioDevice]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_cygUsbDevCtrl_interface.SelectAudioDevice(
                deviceId);
            
            EndMethodExclusion(methodsIsStateCygUsbDevCtrl[(int)methodNumbersCygUsbDevCtrl.SelectAudioDevice]);
            return;
        }

        /// <summary>
        /// Returns deviceId and deviceName from one call, both typed as object. Both are null on
        /// refusal, so check rvResult or null before casting either one.
        /// </summary>
        public void CoreCygUsbDevCtrlGetAudioDeviceList(
            out object deviceId,
            out object deviceName,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateCygUsbDevCtrl[(int)methodNumbersCygUsbDevCtrl.GetAudioDeviceList]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                deviceId = null;
                deviceName = null;
                return;
            }
            
            // Core-YES
            rvResult = m_cygUsbDevCtrl_interface.GetAudioDeviceList(
                out deviceId,
                out deviceName);
            
            EndMethodExclusion(methodsIsStateCygUsbDevCtrl[(int)methodNumbersCygUsbDevCtrl.GetAudioDeviceList]);
            return;
        }

        /// <summary>
        /// Special-device counterpart of SelectAudioDevice, with a separate entry and interface
        /// method; deviceId is again an int.
        /// </summary>
        public void CoreCygUsbDevCtrlSelectSpecialAudioDevice(
            int deviceId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateCygUsbDevCtrl[(int)methodNumbersCygUsbDevCtrl.SelectSpecialAudioDevice]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }
            
            // Core-YES
            rvResult = m_cygUsbDevCtrl_interface.SelectSpecialAudioDevice(
                deviceId);
            
            EndMethodExclusion(methodsIsStateCygUsbDevCtrl[(int)methodNumbersCygUsbDevCtrl.SelectSpecialAudioDevice]);
            return;
        }

        /// <summary>
        /// Mirrors GetAudioDeviceList for the special devices; both outputs are null when the guard
        /// refuses.
        /// </summary>
        public void CoreCygUsbDevCtrlGetSpecialAudioDeviceList(
            out object deviceId,
            out object deviceName,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateCygUsbDevCtrl[(int)methodNumbersCygUsbDevCtrl.GetSpecialAudioDeviceList]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                deviceId = null;
                deviceName = null;
                return;
            }
            
            // Core-YES
            rvResult = m_cygUsbDevCtrl_interface.GetSpecialAudioDeviceList(
                out deviceId,
                out deviceName);
            
            EndMethodExclusion(methodsIsStateCygUsbDevCtrl[(int)methodNumbersCygUsbDevCtrl.GetSpecialAudioDeviceList]);
            return;
        }

        /// <summary>
        /// configList is an input object that is forwarded as the same reference; only rvResult is
        /// an output.
        /// </summary>
        public void CoreCygUsbDevCtrlSetSpecialAudioDeviceConfig(
            object configList,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateCygUsbDevCtrl[(int)methodNumbersCygUsbDevCtrl.SetSpecialAudioDeviceConfig]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                configList = null;
                return;
            }
            
            // Core-YES
            rvResult = m_cygUsbDevCtrl_interface.SetSpecialAudioDeviceConfig(
                configList);
            
            EndMethodExclusion(methodsIsStateCygUsbDevCtrl[(int)methodNumbersCygUsbDevCtrl.SetSpecialAudioDeviceConfig]);
            return;
        }

        /// <summary>
        /// Reads configList back as object. It is null on refusal, so callers must null-check
        /// before casting.
        /// </summary>
        public void CoreCygUsbDevCtrlGetSpecialAudioDeviceConfig(
            out object configList,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateCygUsbDevCtrl[(int)methodNumbersCygUsbDevCtrl.GetSpecialAudioDeviceConfig]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                configList = null;
                return;
            }
            
            // Core-YES
            rvResult = m_cygUsbDevCtrl_interface.GetSpecialAudioDeviceConfig(
                out configList);
            
            // Ends the GetSpecialAudioDeviceConfig entry once the interface has filled configList.
            EndMethodExclusion(methodsIsStateCygUsbDevCtrl[(int)methodNumbersCygUsbDevCtrl.GetSpecialAudioDeviceConfig]);
            return;
        }

        /// <summary>
        /// Start of the TellaViaExpSystemVm group, which uses methodsIsStateTellaViaExpSystemVm and
        /// methodNumbersTellaViaExpSystemVm and forwards to m_tellaViaExpSystemVm_interface. Every
        /// wrapper in this group returns a requestId, which is 0 when the guard refuses.
        /// </summary>
        public void CoreTellaViaExpSystemVmInitializeVm(
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.InitializeVm]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpSystemVm_interface.InitializeVm(
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.InitializeVm]);
            return;
        }

        /// <summary>
        /// Forwards boxNo as a String, not a number, and returns a requestId.
        /// </summary>
        public void CoreTellaViaExpSystemVmSetEventVmBox(
            String boxNo,
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.SetEventVmBox]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpSystemVm_interface.SetEventVmBox(
                boxNo,
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.SetEventVmBox]);
            return;
        }

        /// <summary>
        /// Despite its name, no counts come back through its parameters; only requestId and
        /// rvResult are set.
        /// </summary>
        public void CoreTellaViaExpSystemVmGetVmBoxCounts(
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.GetVmBoxCounts]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpSystemVm_interface.GetVmBoxCounts(
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.GetVmBoxCounts]);
            return;
        }

        /// <summary>
        /// Passes type through unchanged. As with GetVmBoxCounts, the only outputs are requestId
        /// and rvResult.
        /// </summary>
        public void CoreTellaViaExpSystemVmGetVmBoxLists(
            int type,
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.GetVmBoxLists]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpSystemVm_interface.GetVmBoxLists(
                type,
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.GetVmBoxLists]);
            return;
        }

        /// <summary>
        /// Returns only a requestId and code. Its entry is separate from InitializeVm's, so the
        /// guard on one does not reuse the other's entry.
        /// </summary>
        public void CoreTellaViaExpSystemVmShutdownVm(
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.ShutdownVm]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpSystemVm_interface.ShutdownVm(
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.ShutdownVm]);
            return;
        }
        /// <summary>
        /// Starts recording and returns a requestId. SetCallRecordingVmBox and StopCallRecordingVm
        /// each use their own entries.
        /// </summary>
        public void CoreTellaViaExpSystemVmStartCallRecordingVm(
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.StartCallRecordingVm]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpSystemVm_interface.StartCallRecordingVm(
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.StartCallRecordingVm]);
            return;
        }

        /// <summary>
        /// Forwards boxNo for recording, using the same String form as SetEventVmBox, and returns a
        /// requestId.
        /// </summary>
        public void CoreTellaViaExpSystemVmSetCallRecordingVmBox(
            String boxNo,
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.SetCallRecordingVmBox]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpSystemVm_interface.SetCallRecordingVmBox(
                boxNo,
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.SetCallRecordingVmBox]);
            return;
        }

        /// <summary>
        /// Stop counterpart of StartCallRecordingVm, with the same outputs and its own exclusion
        /// entry.
        /// </summary>
        public void CoreTellaViaExpSystemVmStopCallRecordingVm(
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.StopCallRecordingVm]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpSystemVm_interface.StopCallRecordingVm(
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.StopCallRecordingVm]);
            return;
        }

        /// <summary>
        /// Takes no inputs and returns a requestId. Like its neighbours, it is 0 on refusal.
        /// </summary>
        public void CoreTellaViaExpSystemVmPauseVm(
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.PauseVm]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpSystemVm_interface.PauseVm(
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.PauseVm]);
            return;
        }

        /// <summary>
        /// Same shape as PauseVm but with its own entry and interface method.
        /// </summary>
        public void CoreTellaViaExpSystemVmRestartVm(
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.RestartVm]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpSystemVm_interface.RestartVm(
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.RestartVm]);
            return;
        }

        /// <summary>
        /// Takes no inputs and returns a requestId through the CancelVm entry.
        /// </summary>
        public void CoreTellaViaExpSystemVmCancelVm(
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.CancelVm]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }
            
            // Core-YES
            rvResult = m_tellaViaExpSystemVm_interface.CancelVm(
                out requestId);
            
            EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.CancelVm]);
            return;
        }

        /// <summary>
        /// Forwards boxNo and password in that order as two Strings, so a swap would compile
        /// unnoticed. It returns a requestId.
        /// </summary>
        public void CoreTellaViaExpSystemVmOpenVm(
            String boxNo,
            String password,
            out int requestId,
            out int rvResult)
        {
            if (!StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.OpenVm]))
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            // Core-YES
            rvResult = m_tellaViaExpSystemVm_interface.OpenVm(
                boxNo,
                password,
                out requestId);

            // Closes the OpenVm entry after the interface call, matching the guard above it.
            EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.OpenVm]);
            return;
        }
    }
}
