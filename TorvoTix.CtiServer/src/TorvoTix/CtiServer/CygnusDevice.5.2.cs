/*
 * Handles callbacks from the phone's COM component for one CygnusDevice: results of earlier
 * requests, phone state reports, license events and data conference notifications. Several request
 * results follow one path: clear replyPending, log the code in hex, queue a Failure DevEventArgs
 * when the code is nonzero, then pass the same code back through SendTspReply. State reports
 * refresh shared caches such as m_lamps, the month and day name lists, termInfoList, lastTermInfo
 * and the license fields, and queue LampChange, Screen or MsgWaiting events for listeners. Data
 * conference callbacks forward to m_dcEvent when one is registered, and they log exceptions
 * instead of letting them escape to the COM caller. The internal call and lamp events at the end
 * add and remove handlers through a lock-free compare-and-swap helper.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using BraviRia;
using TorvoTix.UdpEvent;
using ElriNia;

namespace TorvoTix.CtiServer
{
    public partial class  CygnusDevice:MarshalByRefObject,SelteLioDevice, DeviceEventHandler, BlfHandler
        , IVideoDevice, ICollaboration, IAudioDevice,  IDataConference, IVoiceMail
    {
        #region COM component functions
        /// <summary>
        /// Completion of an add-to-conference request, run under CtiLock. It clears both
        /// replyPending and confPending, reports a nonzero code as a Failure event with call handle
        /// 0, then prunes idle calls and refreshes features twice over: UpdateFeatures is queued on
        /// the thread pool with true as its state, and UpdateFeatureMask(true) runs inline on this
        /// thread.
        /// </summary>
        private void OnAddToConferenceResult(Int32 requestId, Int32 result)
        {
            lock (CtiLock)
            {
                try
                {
                    replyPending = 0;
                    confPending = false;
                    if (result != 0)
                    {
                        // Convert.ToString(result, 16) gives lowercase hex without a prefix, e.g.
                        // 255 logs as "ff" and a negative code logs as its 32-bit two's
                        // complement.
                        Log("OnAddToConferenceResult Failure: " + Convert.ToString(result, 16));
                        QueueEvent(new DevEventArgs(this, DevEventType.Failure, new CallReplyArgs(0, result)));
                    }
                    else
                    {
                        Log("OnAddToConferenceResult Succeeded");
                    }
                    ClearIdleCalls();
                    ThreadPool.QueueUserWorkItem(new WaitCallback(UpdateFeatures), true);
                    UpdateFeatureMask(true);
                }
                catch (Exception e)
                {
                    Log("OnAddToConferenceResult Error: " + e.Message);
                }
                // Placed after the try/catch so the requester gets its reply even when logging,
                // event queueing or the feature refresh throws; the raw result code is passed
                // through unchanged.
                SendTspReply(requestId, result);
            }
        }

        /// <summary>
        /// Same reply pattern as OnAddToConferenceResult, but it touches no conference flag and
        /// does no call cleanup or feature refresh.
        /// </summary>
        void OnSetupTransferResult(Int32 requestId, Int32 result)
        {
            lock (CtiLock)
            {
                try
                {
                    replyPending = 0;
                    if (result != 0)
                    {
                        Log("OnSetupTransferResult Failure: " + Convert.ToString(result, 16));
                        QueueEvent(new DevEventArgs(this, DevEventType.Failure, new CallReplyArgs(0, result)));
                    }
                    else
                    {
                        Log("OnSetupTransferResult Succeeded");
                    }
                }
                catch (Exception e)
                {
                    Log("OnSetupTransferResult Error: " + e.Message);
                }
                SendTspReply(requestId, result);
            }
        }

        /// <summary>
        /// Accepted and ignored; none of the three numbers is stored.
        /// </summary>
        private void OnSysService(Int32 historyNumber, Int32 vmailNumber, Int32 dirNumber)
        {
        }
        private void OnTimeFormat(Int32 dispLine)
        {
            // Only stored; the display line number reported for the time format is kept for later
            // use.
            m_timeLine = dispLine;
        }
        /// <summary>
        /// Rebuilds the two name lookup lists in fixed order: m_monthStrings index 0 is January
        /// through 11 for December, and m_dayStrings index 0 is Monday through 6 for Sunday. This
        /// day order differs from System.DayOfWeek, where Sunday is 0, so mapping a DayOfWeek to
        /// this list takes ((int)day + 6) % 7, e.g. Sunday 0 gives 6 and Monday 1 gives 0.
        /// </summary>
        private void OnTimeString(String january, String february, String march, String april, String may, String june, String july, String august, String september, String october, String november, String december
            ,String monday, String tuesday, String wednesday, String thursday, String friday, String saturday, String sunday)
        {
            // Clearing first makes each callback replace the names; without it a second callback
            // would leave 24 month entries and the indexes above would no longer line up.
            m_monthStrings.Clear();
            m_monthStrings.Add(january);
            m_monthStrings.Add(february);
            m_monthStrings.Add(march);
            m_monthStrings.Add(april);
            m_monthStrings.Add(may);
            m_monthStrings.Add(june);
            m_monthStrings.Add(july);
            m_monthStrings.Add(august);
            m_monthStrings.Add(september);
            m_monthStrings.Add(october);
            m_monthStrings.Add(november);
            m_monthStrings.Add(december);

            m_dayStrings.Clear();
            m_dayStrings.Add(monday);
            m_dayStrings.Add(tuesday);
            m_dayStrings.Add(wednesday);
            m_dayStrings.Add(thursday);
            m_dayStrings.Add(friday);
            m_dayStrings.Add(saturday);
            m_dayStrings.Add(sunday);
        }

        /// <summary>
        /// Completion of an unhold request under CtiLock. A failure is tagged with the handle of
        /// pendingCall so listeners can tell which call did not come off hold.
        /// </summary>
        private void OnUnholdResult(Int32 requestId, Int32 result)
        {
            lock (CtiLock)
            {
                try
                {
                    replyPending = 0;
                    if (result != 0)
                    {
                        // Falls back to handle 0, the same value other result handlers use, when
                        // no pending call was recorded.
                        int callId = 0;
                        if (pendingCall != null)
                        {
                            callId = pendingCall.Handle;
                        }
                        Log("OnUnholdResult Failure: " + Convert.ToString(result, 16));
                        // While a transfer is being stopped the failure is only logged; no Failure
                        // event is queued.
                        if (!stoppingTransfer)
                        {
                            QueueEvent(new DevEventArgs(this, DevEventType.Failure, new CallReplyArgs(callId, result)));
                        }
                    }
                    else
                    {
                        Log("OnUnholdResult Success");
                    }
                }
                catch (Exception e)
                {
                    Log("OnUnholdResult Error: " + e.Message);
                }
                // Both flags are reset after the try/catch, whatever the outcome and even after an
                // exception, so the next unhold starts with no stale call or transfer state.
                pendingCall = null;
                stoppingTransfer = false;
                SendTspReply(requestId, result);
            }
        }

        /// <summary>
        /// Completion of an unpark request. On success it clears the park location of the current
        /// call, but only when that call sits on the reported key: keyNumber must be above 0, equal
        /// call.Address, and ParkLocation must be non-empty, so a result for key 0 or for another
        /// key changes nothing.
        /// </summary>
        private void OnUnparkResult(Int32 reqId, Int32 result, Int32 keyNumber)
        {
            try
            {
                replyPending = 0;
                if (result != 0)
                {
                    Log("OnUnparkResult Failure: " + Convert.ToString(result, 16));
                    QueueEvent(new DevEventArgs(this, DevEventType.Failure, new CallReplyArgs(0, result)));
                }
                else
                {
                    Log(String.Format("OnUnparkResult Call on key {0}", keyNumber));
                    // A local copy is taken so the null check, the comparisons and the assignment
                    // all act on one object even if m_curCall is replaced in between.
                    CallDescriptor call = m_curCall;
                    if (call != null && keyNumber > 0 && call.Address == keyNumber 
                        && !String.IsNullOrEmpty(call.ParkLocation))
                    {
                        call.ParkLocation = String.Empty;
                    }
                }
            }
            catch (Exception e)
            {
                Log("OnUnparkResult Error: " + e.Message);
            }
            SendTspReply(reqId, result);
        }

        /// <summary>
        /// Logs and replies with the code as-is; no Failure event is queued for this request.
        /// </summary>
        void OnUncompleteCallResult(Int32 requestId, Int32 result)
        {
            replyPending = 0;
            Log("OnUncompleteCallResult: {0}", Convert.ToString(result, 16));
            SendTspReply(requestId, result);
        }

        /// <summary>
        /// Builds the calling party list from five parallel arrays that arrive from COM as object
        /// and are cast to typed arrays. Entry i of every array describes the same party, and
        /// otherParties is the count to read. partyList is assigned a new list, so code that still
        /// holds the previous list keeps its old contents.
        /// </summary>
        private void OnCallingPartyList(Int32 otherParties, object termKind, object nickName, object partyNumber, object name, object jpnSyllabary)
        {
            Int32[] tKind = (Int32[])termKind;
            String[] terminalNames = (String[])nickName;
            String[] partyNumbers = (String[])partyNumber;
            String[] partyNames = (String[])name;
            String[] partyJapaneseShara = (String[])jpnSyllabary;
            partyList = new List<CallingPartyInfo>();

            // A count of 0 or less leaves partyList empty but not null.
            if (otherParties > 0)
            {
                for (int i = 0; i < otherParties; i++)
                {
                    CallingPartyInfo party = new CallingPartyInfo();
                    party.Extension = partyNumbers[i];
                    party.Nickname = terminalNames[i];
                    party.TerminalKind = (TerminalType)tKind[i];
                    party.Name = partyNames[i];
                    party.JapanSyllabary = partyJapaneseShara[i];
                    Log("OnCallingPartyList: " + party.ToString());
                    partyList.Add(party);
                }
            }
            // replyPending is cleared only after partyList is fully built.
            replyPending = 0;
        }

        private void OnFtpEvent(Int32 ftpStatus)
        {
        }
        /// <summary>
        /// Only logs. The lamp state it reports is whatever m_MWLamp last received from
        /// OnPhoneStateLamp. While the phone is alerting it returns before logging that state.
        /// </summary>
        private void OnMessageWaiting()
        {
            Log("OnMessageWaiting");
            if (IsAlerting)
            {
                Log("OnMessageWaiting:  Phone is alerting");
                return;
            }
            Log("OnMessageWaiting:  MW Lamp state is " + m_MWLamp.Pattern);
        }
        /// <summary>
        /// Records the function and label of a key. Only key numbers above DSS_MASK are handled;
        /// they map to lamp key (keyNumber - DSS_MASK) + 40, e.g. DSS_MASK + 2 becomes key 42.
        /// OnPhoneStateLamp also adds 40 when it looks up DSS lamps in m_lamps.
        /// </summary>
        private void OnPhoneButtonInfo(Int32 keyNumber, String functionNumber, String exData)
        {
            if (keyNumber > DSS_MASK)
            {
                int number = keyNumber - DSS_MASK;
                int key = number + 40;
                KeyLamp lamp = null;
                DeviceTypes kTyp = DeviceTypes.UNKNOWN;

                // Function codes map as follows: "*01" to BLF, "1" and "01" to EXTENSION, "*03" to
                // SPEED; any other code leaves the type UNKNOWN.
                if (String.Compare("*01", functionNumber) == 0)
                {
                    kTyp = DeviceTypes.BLF;
                }
                else if (String.Compare("1", functionNumber) == 0)
                {
                    kTyp = DeviceTypes.EXTENSION;
                }
                else if (String.Compare("*03", functionNumber) == 0)
                {
                    // Speed dial
                    kTyp = DeviceTypes.SPEED;
                }
                else if (String.Compare("01", functionNumber) == 0)
                {
                    // Line key
                    kTyp = DeviceTypes.EXTENSION;
                }

                // Linear search; the first lamp with a matching key number is used.
                foreach (KeyLamp kl in m_lamps)
                {
                    if (kl.KeyNumber == key)
                    {
                        lamp = kl;
                        break;
                    }
                }

                // A lamp is created only when none exists, so repeated info for the same key
                // updates one entry instead of adding duplicates.
                if (lamp == null)
                {
                    lamp = new KeyLamp();
                    lamp.KeyNumber = key;
                    lamp.KeyType = kTyp;
                    Log("Add Lamp " + lamp.ToString());
                    m_lamps.Add(lamp);
                }
                // The type is overwritten on every call, so a key that is reprogrammed takes its
                // new type even when its lamp already exists.
                lamp.KeyType = kTyp;
                // Null, empty and "000" all mean the key has no label.
                if (String.IsNullOrEmpty(exData) || exData.Equals("000"))
                {
                    lamp.Description = String.Empty;
                }
                else
                {
                    lamp.Description = exData;
                    int suf;
                    if (lamp.KeyType == DeviceTypes.BLF)
                    {
                        // A numeric BLF label is zero-padded to at least three digits: "7" becomes
                        // "007", "42" becomes "042", and "1234" stays "1234"; a label that does
                        // not parse keeps exData as-is.
                        if (Int32.TryParse(lamp.Description, out suf))
                        {
                            lamp.Description = suf.ToString("000");
                        }
                    }
                    else if (lamp.KeyType == DeviceTypes.EXTENSION)
                    {
                        lamp.Description = exData;
                    }
                    else if (lamp.KeyType == DeviceTypes.SPEED)
                    {
                        lamp.Description = exData;
                    }
                    else
                    {
                        lamp.Description = exData;
                    }
                }

            }
        }

        /// <summary>
        /// Only clears replyPending and logs; this handler neither queues a Failure event nor calls
        /// SendTspReply.
        /// </summary>
        void OnPhoneButtonControlResult(Int32 requestId, Int32 result)
        {
            replyPending = 0;
            Log("OnPhoneButtonControlResult {0}", Convert.ToString(result, 16));
        }

        /// <summary>
        /// The raw state is cast to ButtonStates for logging only; nothing is stored.
        /// </summary>
        private void OnPhoneButtonState(Int32 keyNumber, Int32 buttonState)
        {
            ButtonStates state = (ButtonStates)buttonState;
            Log(String.Format("Key {0} state = {1}", keyNumber, state));
        }

        /// <summary>
        /// Same as the button control result: it clears replyPending and logs the decimal code,
        /// with no reply and no event.
        /// </summary>
        private void OnPhoneSetStatusMessagesResult(Int32 requestId, Int32 result)
        {
            replyPending = 0;
            Log(String.Format("OnPhoneSetStausMessagesResult = {0}", result));
        }

        private void OnPhoneStateConnected()
        {
        }

        private void OnPhoneStateDisConnected()
        {
        }
        
        private void OnPhoneStateDisplay(String data)
        {
            // The display text goes to listeners as a Screen event without any parsing.
            QueueEvent(new DevEventArgs(this, DevEventType.Screen, data));
            
        }

        private void OnPhoneStateHandsetHookSwitch(Int32 hookSwitchMode)
        {
        }
        private void OnPhoneStateHandsetVolume(Int32 volume)
        {
        }
        private void OnPhoneStateHeadsetHookSwitch(Int32 hookSwitchMode)
        {
        }
        private void OnPhoneStateHeadsetVolume(Int32 volume)
        {
        }
        /// <summary>
        /// Reports a lamp change on the phone. It normalises the key number, finds the cached
        /// KeyLamp, always queues a LampChange event, then, for a known lamp whose color or pattern
        /// really changed, updates the cache and the matching device or forward status. The lamp
        /// changes of SPEED and BLF keys also refresh the selected call on that key.
        /// </summary>
        private void OnPhoneStateLamp(Int32 keyNum, Int32 lightPattern, Int32 color)
        {
            LampPattern pattern = (LampPattern)lightPattern;
            LampColor c = (LampColor)color;
            KeyLamp lamp = null;
            int number = keyNum;
            // This is required only for DSS button on phone that sits above
            // the others.  This button has bit 20 set and the expansion
            // modules do not.
            if ((keyNum & DSS_MASK) != 0)
            {
                // Keeps only the low 16 bits and adds 40, e.g. a DSS report whose low bits are 5
                // becomes key 45, which matches the numbering OnPhoneButtonInfo uses.
                number = 40 + (keyNum & 0xffff);
            }
            foreach (KeyLamp kl in m_lamps)
            {
                if (kl.KeyNumber == number)
                {
                    lamp = kl;
                    break;
                }
            }

            // Keys with no cached lamp are reported with type BUTTON.
            DeviceTypes type = DeviceTypes.BUTTON;
            if (lamp != null)
            {
                type = lamp.KeyType;
            }
            // Lamp key numbers with bit 17 set indicate
            // that this is a button
            if ((keyNum & BUTTON_MASK) != 0)
            {
                // The cast uses the full keyNum, mask bit included, so the LocalLamp values must
                // carry that bit for the BigLed comparison to match.
                LocalLamp local = (LocalLamp)keyNum;
                Log(String.Format("OnPhoneStateLamp {0} {1} {2}", local, pattern, c));
                if (local == LocalLamp.BigLed && m_MWLamp != null)
                {
                    m_MWLamp.Color = c;
                    m_MWLamp.Pattern = pattern;
                }
            }
            else
            {
                Log(String.Format("OnPhoneStateLamp {0} {1} {2}", number, pattern, c));
            }
            // Queued before the change check, so listeners see every lamp report, including
            // repeats that the cache later ignores.
            LampChangeArgs e = new LampChangeArgs(type, number, pattern, c);
            DevEventArgs eArgs = new DevEventArgs(this, DevEventType.LampChange, e);
            QueueEvent(eArgs);

            if (lamp != null)
            {
                // Only a real change in color or pattern goes further; an identical repeat report
                // falls to the log line in the else branch.
                if (c != lamp.Color || pattern != lamp.Pattern)
                {
                    lamp.Color = c;
                    lamp.Pattern = pattern;
                    // Looked up by the normalised key number stored on the lamp, not by the raw
                    // keyNum.
                    DeviceDescriptor desc = CtiManager.CurrentDescriptorList.Find(lamp.KeyNumber);
                    if (desc != null)
                    {
                        // Update colors once to show which line is active
                        UpdateDeviceViaLamp(lamp, desc);
                    }
                    else
                    {
                        // Only on lamp changes for a non-existant device
                        if (lamp.KeyType == DeviceTypes.EXTENSION
                            && lamp.Pattern != LampPattern.Red
                            && m_desc.Number.Equals(lamp.Description))
                        {
                            Log("OnPhoneStateLamp:  Check forward status for lamp of self");
                            OnForwardInfo();
                        }

                    }
                    if (lamp.KeyType == DeviceTypes.SPEED || lamp.KeyType == DeviceTypes.BLF)
                    {
                        // Finds a call on this key in the Selected state; the refresh runs on the
                        // thread pool with the call as state, so this lamp callback does not wait
                        // for it.
                        CallDescriptor selCall = FindCallByAddress(number, (int)LineState.Selected);
                        if (selCall != null)
                        {
                            ThreadPool.QueueUserWorkItem(new WaitCallback(RefreshCallDelay), selCall);
                        }
                    }
                }
                else
                {
                    Log(String.Format("Ignore Lamp Change for {0} with color {1} and pattern {2}",
                        lamp.ToString(), lamp.Color,lamp.Pattern));
                }
            }
        }

        private void OnPhoneStateRing(Int32 ringMode, Int32 ringVolume, Int32 ringType)
        {
        }
        private void OnPhoneStateSpeakerHookSwitch(Int32 hookSwitchMode)
        {
        }
        private void OnPhoneStateSpeakerVolume(Int32 volume)
        {
        }
        private void OnRtpEncryptionStatus(Int32 status)
        {
            Log("OnRtpEncryptionStatus = {0}", status);
            // Only status 1 counts as encrypted; every other value clears the flag.
            m_rtpEncrypt = status == 1;
        }
        /// <summary>
        /// Only the voicemail icon is handled; any indicate value other than Off counts as waiting.
        /// </summary>
        private void OnShortcutIconUpdate(Int32 iconType, Int32 iconIndicate)
        {
            if (iconType == (int)IconTypes.Voicemail)
            {
                bool MsgWait = iconIndicate != (int)IconStates.Off;
                Log("OnVoiceMail (IconUpdate) = {0}", MsgWait);
                // An event is queued only on a transition, so repeated updates with the same state
                // queue nothing. The first MsgWaitingArgs argument is always true here.
                if (m_msgWait != MsgWait)
                {
                    m_msgWait = MsgWait;
                    QueueEvent(new DevEventArgs(this, DevEventType.MsgWaiting,
                        new MsgWaitingArgs(true, MsgWait)));
                }
            }
        }
        private void OnTermInfo(String extensionNumber, Int32 termKind, String ipAddress, Int32 videoSignalingPortNumber, String myIpAddress, Int32 myVideoSignalingPortNumber)
        {
            // A fresh object replaces lastTermInfo; termInfoList is left untouched, and
            // replyPending is cleared only after all fields are filled.
            lastTermInfo = new TerminalInfo();
            lastTermInfo.Extension = extensionNumber;
            lastTermInfo.TerminalKind = (TerminalType)termKind;
            lastTermInfo.IPAddress = ipAddress;
            lastTermInfo.SignalPort = videoSignalingPortNumber;
            lastTermInfo.MyIPAddress = myIpAddress;
            lastTermInfo.MySignalPort = myVideoSignalingPortNumber;
            Log("OnTermInfo: " + lastTermInfo.ToString());
            replyPending = 0;
        }

        /// <summary>
        /// Rebuilds termInfoList from parallel arrays where entry i of each array describes one
        /// logged-in terminal, all sharing the single nickName.
        /// </summary>
        private void OnTermInfoList(String nickName, Int32 loginTerminals, object extensionNumber, object termKind, object ipAddress, object videoSignalingPortNumber, object myIpAddress, object myVideoSignalingPortNumber)
        {
            String[] extensions = (String[])extensionNumber;
            Int32[] termKinds = (Int32[])termKind;
            String[] ipAddresses = (String[])ipAddress;
            Int32[] portNumbers = (Int32[])videoSignalingPortNumber;
            String[] myIpAddresses = (String[])myIpAddress;
            Int32[] myPortNumbers = (Int32[])myVideoSignalingPortNumber;
            // Clearing both first means a count of 0 or less leaves an empty list and a null
            // lastTermInfo.
            termInfoList.Clear();
            lastTermInfo = null;
            TerminalInfo info = null;
            if (loginTerminals > 0)
            {
                for (int i = 0; i < loginTerminals; i++)
                {
                    info = new TerminalInfo();
                    info.Extension = extensions[i];
                    info.Nickname = nickName;
                    info.TerminalKind = (TerminalType)termKinds[i];
                    info.IPAddress = ipAddresses[i];
                    info.SignalPort = portNumbers[i];
                    info.MyIPAddress = myIpAddresses[i];
                    info.MySignalPort = myPortNumbers[i];
                    Log("OnTermInfoList: " + info.ToString());
                    termInfoList.Add(info);
                    // lastTermInfo becomes the first EOBPhone or AddOnEOBPhone entry; e.g. kinds
                    // [other, EOBPhone, AddOnEOBPhone] pick index 1.
                    if (info.TerminalKind == TerminalType.EOBPhone || info.TerminalKind == TerminalType.AddOnEOBPhone)
                    {
                        if (lastTermInfo == null)
                        {
                            lastTermInfo = info;
                        }
                    }
                }
                // With no phone of those kinds, the last entry read is used instead, e.g. three
                // other terminals pick index 2.
                if (lastTermInfo == null)
                {
                    lastTermInfo = info;
                }
            }
            replyPending = 0;
        }
        /// <summary>
        /// Result 1 means success. activateLicenses is read as consecutive triples of code, number
        /// and kind, and only triples with number above 0 count. Codes 1, 5 and 6 raise the base
        /// mode, compared with &lt; and so relying on the enum's numeric order; code 5 gives
        /// TeleworkerPhone when m_isJapan is set and AddinPhone otherwise. Code 4 adds CTIOnly
        /// outside Japan, and codes 3, 9 and 10 set flags that are added after the loop. For
        /// example, [1,2,0, 3,1,0] yields BasicPhone plus Video.
        /// </summary>
        private void OnLicenseInfoEvent(Int32 result, Int32 reason, object activateLicenses)
        {
            if (result == 1)
            {
                LicenseMode license = LicenseMode.None;
                Boolean VideoLicense = false;
                Boolean TsaLicense = false;
                Boolean ServiceLicense = false;
                Int32[] licInfo = (Int32[])activateLicenses;
                // The index is advanced inside the body, three steps per pass, instead of in the
                // for header.
                for (int i = 0; i < licInfo.Length; )
                {
                    Int32 code = licInfo[i++];
                    Int32 number = licInfo[i++];
                    Int32 kind = licInfo[i++];
                    if (number > 0)
                    {
                        switch (code)
                        {
                            case 1:
                                if (license < LicenseMode.BasicPhone)
                                {
                                    license = LicenseMode.BasicPhone;
                                }
                                break;
                            case 5:
                                if (license < LicenseMode.TeleworkerPhone)
                                {
                                    if (m_isJapan)
                                    {
                                        license = LicenseMode.TeleworkerPhone;
                                    }
                                    else
                                    {
                                        license = LicenseMode.AddinPhone;
                                    }
                                }
                                break;
                            case 4:
                                if (!m_isJapan)
                                {
                                    license |= LicenseMode.CTIOnly;
                                }
                                break;
                            case 6:
                                if (license < LicenseMode.TeleworkerPhone)
                                {
                                    license = LicenseMode.TeleworkerPhone;
                                }
                                break;
                            case 3:
                                VideoLicense = true;
                                break;
                            case 10:
                                TsaLicense = true;
                                break;
                            case 9:
                                ServiceLicense = true;
                                break;
                        }
                    }
                    // Every triple is logged, including those with number 0 that were skipped.
                    LogUtil.Log("OnLicenseInfo Code: {0} Kind: {1} Number: {2}", code, kind, number);
                }

                // The acquired mode is replaced, not merged with the earlier value; on a non-1
                // result the previous value is kept.
                m_acquiredLicense = license;
                if (VideoLicense) 
                {
                    m_acquiredLicense |= LicenseMode.Video;
                }
                if (ServiceLicense)
                {
                    m_acquiredLicense |= LicenseMode.Service;
                }
                if (TsaLicense)
                {
                    m_acquiredLicense |= LicenseMode.Tsa;
                }
            }
            else
            {
                Log("CygnusDevice.OnLicenseInfoEvent Result {0} Reason {1}",
                    Convert.ToString(result, 16), Convert.ToString(reason, 16));
            }
            // Cleared on both paths so anything waiting on licPending is released whether or not
            // the query succeeded.
            licPending = false;
        }

        private void OnLicenseForcedDeActivateEvent()
        {
            Log("CygnusDevice.OnLicenseForcedDeactivateEvent");
            // Only the pending flag changes; licOK and m_acquiredLicense keep their values.
            licPending = false;
        }
        private void OnLicenseDeActivateEvent(Int32 result, Int32 reason, Int32 error, Int32 number)
        {
            LogUtil.Log("CygnusDevice.OnLicenseDeactivateEvent Result {0} Reason {1} Error {2} Number {3}",
                Convert.ToString(result, 16),
                Convert.ToString(reason, 16),
                 Convert.ToString(error, 16),
                 Convert.ToString(number, 16)
                 );
            // Result 1 sets licOK to true; any other result leaves licOK as it was.
            if (result == 1)
            {
                licOK = true;
            }
            licPending = false;
        }
        private void OnLicenseActivateEvent(Int32 result, Int32 reason, Int32 error, Int32 number)
        {
            // Reset first so any result other than 1 leaves licOK false; on that path licShortage
            // takes the reported number.
            licOK = false;
            LogUtil.Log("CygnusDevice.OnLicenseActivateEvent Result {0} Reason {1} Error {2} Number {3}",
                Convert.ToString(result, 16),
                Convert.ToString(reason, 16),
                 Convert.ToString(error, 16),
                 Convert.ToString(number, 16)
                 );
            if (result == 1)
            {
                licOK = true;
            }
            else
            {
                licShortage = number;
            }
            licPending = false;
        }

        /// <summary>
        /// The data conference callbacks below share one shape: forward to m_dcEvent only when it
        /// is set, and log any exception instead of letting it reach the COM caller.
        /// </summary>
        void OnConfAddMember()
        {
            try
            {
                if (m_dcEvent != null)
                {
                    m_dcEvent.OnConfAddMember();
                }
            }
            catch (Exception e)
            {
                Log("OnConfAddMember Error: {0}", e.Message);
            }
        }
        void OnConfEnd()
        {
            try
            {
                if (m_dcEvent != null)
                {
                    m_dcEvent.OnConfEnd();
                }
                // The owner and active flags are cleared even when no listener is registered, but
                // not if the listener call throws first.
                m_dcOwner = false;
                m_dcActive = false;
            }
            catch (Exception e)
            {
                Log("OnConfEnd Error: {0}", e.Message);
            }
        }

        void OnConfEndRequest()
        {
            try
            {
                if (m_dcEvent != null)
                {
                    m_dcEvent.OnConfEndRequest();
                }
            }
            catch (Exception e)
            {
                Log("OnConfEndRequest Error: {0}", e.Message);
            }
        }

        /// <summary>
        /// Forwards the error, then decides whether to stop. Only codes from 0x40851 to 0x4085D are
        /// cast to DataConferenceError. BadLicense, ServerBusy and UserBusy leave the conference
        /// running; every other code, including all codes outside that range, ends the conference
        /// through OnConfEnd and queues DataConfRestart on the thread pool.
        /// </summary>
        void OnConfErrorInfo(int errorCode, string gId, string ipAddress)
        {
            try
            {
                if (m_dcEvent != null)
                {
                    m_dcEvent.OnConfErrorInfo(errorCode, gId, ipAddress);
                }
                bool stop = true;
                if (errorCode >= 0x40851 && errorCode <= 0x4085D)
                {
                    DataConferenceError err = (DataConferenceError)errorCode;
                    switch (err)
                    {
                        case DataConferenceError.BadLicense:
                        case DataConferenceError.ServerBusy:
                        case DataConferenceError.UserBusy:
                            stop = false;
                            break;
                    }
                }
                if (stop)
                {
                    OnConfEnd();
                    Log("CygnusDevice.OnConfErrorInfo:  Force shutdown and restart of Data Conference");
                    ThreadPool.QueueUserWorkItem(new WaitCallback(DataConfRestart), String.Empty);
                }
            }
            catch (Exception e)
            {
                Log("OnConfErrorInfo Error: {0}", e.Message);
            }
        }
        /// <summary>
        /// With no listener registered the invite is dropped with no reply. With noFlash set the
        /// invite is declined without reaching the listener, and the busy error then goes through
        /// OnConfErrorInfo, which forwards it and applies the same stop or restart decision as any
        /// other code.
        /// </summary>
        void OnConfInvite(string gId, string masterExtension, string masterIpAddress)
        {
            try
            {
                if (m_dcEvent != null)
                {
                    if (noFlash)
                    {
                        // Reply with NO to avoid showing any GUI to the user
                        this.ReplyToInvite(gId, false);

                        //Notify the Data Conference application of the busy state
                        OnConfErrorInfo((int)DataConferenceError.UserBusy, gId, masterIpAddress);
                    }
                    else
                    {
                        m_dcEvent.OnConfInvite(gId, masterExtension, masterIpAddress);
                    }
                }
            }
            catch (Exception e)
            {
                Log("OnConfInvite Error: {0}", e.Message);
            }
        }
        void OnConfInviteCancel(string gId, string masterExtension, string masterIpAddress)
        {
            try
            {
                if (m_dcEvent != null)
                {
                    m_dcEvent.OnConfInviteCancel(gId, masterExtension, masterIpAddress);
                }
            }
            catch (Exception e)
            {
                Log("OnConfInviteCancel Error: {0}", e.Message);
            }
        }
        void OnConfLeave(string leaveExtension, string leaveIpAddress)
        {
            try
            {
                if (m_dcEvent != null)
                {
                    m_dcEvent.OnConfLeave(leaveExtension, leaveIpAddress);
                }
            }
            catch (Exception e)
            {
                Log("OnConfLeave Error: {0}", e.Message);
            }
        }
        void OnConfLicenseActivate(int result)
        {
            try
            {
                Log("OnConfLicenseActivate: {0}", result);
                // Result 0 clears m_dcOK; any other value sets it.
                m_dcOK = (result == 0) ? false : true;
            }
            catch (Exception e)
            {
                Log("OnConfLicenseDeactivate Error: {0}", e.Message);
            }
        }
        void OnConfLicenseDeActivate(int result)
        {
            try
            {
                Log("OnConfLicenseDeactivate: {0}", result);
                m_dcOK = false;
            }
            catch (Exception e)
            {
                Log("OnConfLicenseDeactivate Error: {0}", e.Message);
            }
        }

        /// <summary>
        /// Builds participants from parallel arrays whose length is taken from userNames. A
        /// participate value of 0 maps to IsActive true and any other value to false; a nonzero
        /// master value maps to IsOwner true. The array is built even when no listener will receive
        /// it.
        /// </summary>
        void OnConfMemberList(object memberUserName, object memberIpAddress, 
            object memberExtension, object memberParticipate, object memberIsMaster)
        {
            try
            {
                List<ConfParticipant> participants = new List<ConfParticipant>();
                ConfParticipant part;
                String[] userNames = (String[])memberUserName;
                String[] ipAddress = (String[])memberIpAddress;
                String[] extensions = (String[])memberExtension;
                int[] isMaster = (int[])memberIsMaster;
                int[] isActive = (int[])memberParticipate;
                for (int i = 0; i < userNames.Length; i++)
                {
                    part = new ConfParticipant();
                    part.UserName = userNames[i];
                    part.IPAddress = ipAddress[i];
                    part.Extension = extensions[i];
                    part.IsActive = (isActive[i] == 0);
                    part.IsOwner = (isMaster[i] == 0) ? false : true;
                    participants.Add(part);
                }
                if (m_dcEvent != null)
                {
                    m_dcEvent.OnConfMemberList(participants.ToArray());
                }
            }
            catch (Exception e)
            {
                Log("OnConfInviteCancel Error: {0}", e.Message);
            }
        }

        void OnConfReply(int answerCode, string answerExtension, string answerIpAddress)
        {
            try
            {
                if (m_dcEvent != null)
                {
                    // Only answer code 1 counts as yes; every other code is passed on as no.
                    Boolean yes = (answerCode == 1) ? true : false;
                    Log("OnConfReply: {0} from {1}/{2}", yes, answerExtension, answerIpAddress);
                    m_dcEvent.OnConfReply(yes, answerExtension, answerIpAddress);
                }
            }
            catch (Exception e)
            {
                Log("OnConfInviteCancel Error: {0}", e.Message);
            }
        }

        void OnConfReplyToInvite(int replyCode)
        {
            try
            {
                Log("OnConfReplyToInvite: 0x{0}", Convert.ToString(replyCode,16));
                // Only reply code 0x4080D counts as active; m_dcActive is updated even without a
                // listener.
                Boolean active = (replyCode == 0x4080D) ? true : false;
                if (m_dcEvent != null)
                {
                    m_dcEvent.OnConfReplyToInvite(active);
                }
                m_dcActive = active;
            }
            catch (Exception e)
            {
                Log("OnConfStart Error: {0}", e.Message);
            }
        }

        void OnConfStart(int startCode)
        {
            try
            {
                // startCode is only logged; m_dcOwner is set after the listener returns, and not
                // if the listener call throws.
                Log("OnConfStart: {0}", startCode);
                if (m_dcEvent != null)
                {
                    m_dcEvent.OnConfStart();
                }
                m_dcOwner = true;
            }
            catch (Exception e)
            {
                Log("OnConfStart Error: {0}", e.Message);
            }
        }
#endregion

        #region Internal events
        /// <summary>
        /// Lock-free add or remove of a handler. It reads the current delegate, builds the combined
        /// or reduced delegate, and stores it only if the field still holds what was read;
        /// otherwise it retries. For example, if thread A reads X while thread B installs Y, A's
        /// store fails, A recomputes from Y, and neither handler is lost. Removing a handler that
        /// is absent leaves the value unchanged, and removing the last handler yields null.
        /// </summary>
        private static void ChangeHandler<T>(ref T field, T value, bool add) where T : class
        {
            T current = field;
            T previous;
            do
            {
                previous = current;
                Delegate changed = add
                    ? Delegate.Combine(previous as Delegate, value as Delegate)
                    : Delegate.Remove(previous as Delegate, value as Delegate);
                current = Interlocked.CompareExchange(ref field, changed as T, previous);
            } while (current != previous);
        }

        /// <summary>
        /// Each internal event routes add and remove through ChangeHandler, so handlers can be
        /// attached and detached from different threads without a lock; the accessors are virtual
        /// so a derived class can replace them.
        /// </summary>
        internal virtual event CallRemoveEvent _RemoveCall
        {
            add { ChangeHandler(ref d, value, true); }
            remove { ChangeHandler(ref d, value, false); }
        }

        internal virtual event CallStateEvent _CallStateChange
        {
            add { ChangeHandler(ref f, value, true); }
            remove { ChangeHandler(ref f, value, false); }
        }

        internal virtual event CallInfoEvent _CallInfoChange
        {
            add { ChangeHandler(ref g, value, true); }
            remove { ChangeHandler(ref g, value, false); }
        }

        internal virtual event CallReplyEvent _CallReply
        {
            add { ChangeHandler(ref h, value, true); }
            remove { ChangeHandler(ref h, value, false); }
        }

        internal virtual event DisplayChangeEvent _DisplayChanged
        {
            add { ChangeHandler(ref i, value, true); }
            remove { ChangeHandler(ref i, value, false); }
        }

        internal virtual event LampChangeEvent _LampChanged
        {
            add { ChangeHandler(ref j, value, true); }
            remove { ChangeHandler(ref j, value, false); }
        }
        #endregion
    }
}
