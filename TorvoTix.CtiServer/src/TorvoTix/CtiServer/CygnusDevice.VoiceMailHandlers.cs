using System;
using System.Globalization;
using System.Runtime.Remoting.Lifetime;
using System.Text;
using System.Threading;
using ElriNia;
using TorvoTix.UdpEvent;
using BraviRia;
using System.Timers;


namespace TorvoTix.CtiServer
{
    public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail
    {
        private static DateTime DayOne = new DateTime(1970, 1, 1);
        // These are the internal lamp numbers on the Cygnus phone
        private enum LocalLamp
        {
            /// <summary>
            /// Members without an explicit value count up by one from the one before, so Redial is
            /// 0x0002000d, Mic is 0x00020012, VolDown is 0x0002001b and Protect is 0x00020066.
            /// Inserting or moving a member shifts every value after it, up to the next explicit
            /// assignment.
            /// </summary>
            Transfer = 0x0002000c,
            Redial,
            Conference,
            Hold,
            Recall,
            Feature,
            Mic,
            Message = 0x00020016,
            Directory,
            Exit,
            Help,
            VolUp,
            VolDown,
            BigLed = 0x00020050,
            Menu = 0x0002005e,
            Back,
            Enter,
            Upper,
            Lower,
            Left,
            Right,
            Page,
            Protect
        }

        /// <summary>
        /// Every value is explicit and the range has gaps, so reordering members changes nothing. A
        /// cast from an int such as 1, 3 or 5 gives a value with no name.
        /// </summary>
        internal enum AspireForwardConditions
        {
            Cancel = 0,
            BusyNoAnswer = 2,
            Immediate = 4,
            NoAnswer = 6,
            ImmediateRinging = 7
        }

        internal class KeyLampArgs
        {
            /// <summary>
            /// Keyset number (unused)
            /// </summary>
            internal object kind;

            internal object number;

            internal object color;

            internal object pattern;
        }


        #region Public SelteLioDevice Methods
        /// <summary>
        /// Every voicemail request here follows the same pattern. The call returns 0 when the
        /// component accepts the request, and the outcome arrives later through OnVmResultHandler,
        /// which stores vmResult and clears vmPending. The method returns true only when both the
        /// immediate code and the later result are 0. Failures, timeouts and exceptions all return
        /// false instead of throwing, and nothing is logged when voicemail is unavailable.
        /// </summary>
        public bool VmFastForward(SkipStep step)
        {
            bool success = false;

            try
            {
                if (VmIsAvailable)
                {
                    // VmLock keeps one request in flight at a time. vmPending and vmResult are
                    // single shared fields, so a second request would overwrite the first one's
                    // state.
                    lock (VmLock)
                    {
                        // Preset to 1 so that waitForVm keeps polling until the result handler
                        // clears it. The out argument may replace it with the value the component
                        // hands back.
                        vmPending = 1;
                        Log("VmFastForward {0}", step);
                        int result = m_cygVm.PlayVmMessageFastForward((int) step, out vmPending);
                        if (result == 0)
                        {
                            // With the default of 100 loops this waits up to about 10.1 seconds
                            // (101 sleeps of 100 ms). vmResult is read only after vmPending has
                            // dropped.
                            if (waitForVm())
                            {
                                if (vmResult == 0)
                                {
                                    success = true;
                                }
                                else
                                {
                                    Log("VmFastForward Failed {0}", Convert.ToString(vmResult, 16));
                                }
                            }
                            else
                            {
                                Log("VmFastForward did not complete");
                            }
                        }
                        else
                        {
                            Log("VmFastForward Failed {0}", Convert.ToString(result, 16));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log("VmFastForward Error: {0}", e.Message);
            }
            return success;
        }

        /// <summary>
        /// Same request pattern and lock as VmFastForward. The step goes to the component as its
        /// int value.
        /// </summary>
        public bool VmRewind(SkipStep step)
        {
            bool success = false;

            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        Log("VmRewind {0}", step);
                        int result = m_cygVm.PlayVmMessageRewind((int) step, out vmPending);
                        if (result == 0)
                        {
                            if (waitForVm())
                            {
                                if (vmResult == 0)
                                {
                                    success = true;
                                }
                                else
                                {
                                    Log("VmRewind Failed {0}", Convert.ToString(vmResult, 16));
                                }
                            }
                            else
                            {
                                Log("VmRewind did not complete");
                            }
                        }
                        else
                        {
                            Log("VmRewind Failed {0}", Convert.ToString(result, 16));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log("VmRewind Error: {0}", e.Message);
            }
            return success;
        }

        /// <summary>
        /// Same request pattern as VmFastForward. msgNo and box are passed on without any checks.
        /// </summary>
        public bool VmTransferMessage(int msgNo, string box)
        {
            bool success = false;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        Log("VmTransferMessage {0} to {1}", msgNo, box);
                        int result = m_cygVm.TransferVmMessage(msgNo, box, out vmPending);
                        if (result == 0)
                        {
                            if (waitForVm())
                            {
                                if (vmResult == 0)
                                {
                                    success = true;
                                }
                                else
                                {
                                    Log("VmTransfer Failed {0}", Convert.ToString(vmResult, 16));
                                }
                            }
                            else
                            {
                                Log("VmTransfer did not complete");
                            }
                        }
                        else
                        {
                            Log("VmTransfer Failed {0}", Convert.ToString(result, 16));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log("VmTransfer Error: {0}", e.Message);
            }
            return success;
        }

        /// <summary>
        /// Marking a message read maps to the component's save call. Marking it unread maps to its
        /// new-message call.
        /// </summary>
        public bool VmSetMessageRead(int msgNo)
        {
            bool success = false;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        Log("VmSetMessageRead {0}", msgNo);
                        int result = m_cygVm.SetSaveVmMessage(msgNo, out vmPending);
                        if (result == 0)
                        {
                            if (waitForVm())
                            {
                                if (vmResult == 0)
                                {
                                    success = true;
                                }
                                else
                                {
                                    Log("VmSetMessageRead Failed {0}", Convert.ToString(vmResult, 16));
                                }
                            }
                            else
                            {
                                Log("VmSetMessageRead did not complete");
                            }
                        }
                        else
                        {
                            Log("VmSetMessageRead Failed {0}", Convert.ToString(result, 16));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log("VmSetMessageRead Error: {0}", e.Message);
            }
            return success;
        }

        /// <summary>
        /// Same pattern as VmSetMessageRead, using the component's new-message call.
        /// </summary>
        public bool VmSetMessageUnread(int msgNo)
        {
            bool success = false;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        Log("VmSetMessageUnread {0}", msgNo);
                        int result = m_cygVm.SetNewVmMessage(msgNo, out vmPending);
                        if (result == 0)
                        {
                            if (waitForVm())
                            {
                                if (vmResult == 0)
                                {
                                    success = true;
                                }
                                else
                                {
                                    Log("VmSetMessageUnread Failed {0}", Convert.ToString(vmResult, 16));
                                }
                            }
                            else
                            {
                                Log("VmSetMessageUnread did not complete");
                            }
                        }
                        else
                        {
                            Log("VmSetMessageUnread Failed {0}", Convert.ToString(result, 16));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log("VmSetMessageUnread Error: {0}", e.Message);
            }
            return success;
        }

        public bool VmSetAllMessagesRead()
        {
            bool success = false;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        Log("VmSetAllMessagesRead");
                        // Passing -1 in place of a message number makes the same call cover every
                        // message in the box.
                        int result = m_cygVm.SetSaveVmMessage(-1, out vmPending);
                        if (result == 0)
                        {
                            if (waitForVm())
                            {
                                if (vmResult == 0)
                                {
                                    success = true;
                                }
                                else
                                {
                                    Log("VmSetAllMessagesRead Failed {0}", Convert.ToString(vmResult, 16));
                                }
                            }
                            else
                            {
                                Log("VmSetAllMessagesRead did not complete");
                            }
                        }
                        else
                        {
                            Log("VmSetAllMessagesRead Failed {0}", Convert.ToString(result, 16));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log("VmSetAllMessagesread Error: {0}", e.Message);
            }
            return success;
        }

        public bool VmSetAllMessagesUnread()
        {
            bool success = false;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        Log("VmSetAllMessagesUnread");
                        // As in VmSetAllMessagesRead, -1 stands for all messages.
                        int result = m_cygVm.SetNewVmMessage(-1, out vmPending);
                        if (result == 0)
                        {
                            if (waitForVm())
                            {
                                if (vmResult == 0)
                                {
                                    success = true;
                                }
                                else
                                {
                                    Log("VmSetAllMessagesUnread Failed {0}", Convert.ToString(vmResult, 16));
                                }
                            }
                            else
                            {
                                Log("VmSetAllMessagesUnread did not complete");
                            }
                        }
                        else
                        {
                            Log("VmSetAllMessagesUnread Failed {0}", Convert.ToString(result, 16));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log("VmSetAllMessagesUnread Error: {0}", e.Message);
            }
            return success;
        }

        /// <summary>
        /// Same request pattern. The greeting number is passed through without a range check.
        /// </summary>
        public bool VmSetActiveGreeting(int greeting)
        {
            bool success = false;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        Log("VmSetActiveGreeting {0}", greeting);
                        int result = m_cygVm.SetActiveGreetingVm(greeting, out vmPending);
                        if (result == 0)
                        {
                            if (waitForVm())
                            {
                                if (vmResult == 0)
                                {
                                    success = true;
                                }
                                else
                                {
                                    Log("VmSetActiveGreetingFailed {0}", Convert.ToString(vmResult, 16));
                                }
                            }
                            else
                            {
                                Log("VmSetActiveGreeting did not complete");
                            }
                        }
                        else
                        {
                            Log("VmSetActiveGreeting Failed {0}", Convert.ToString(result, 16));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log("VmSetActiveGreeting Error: {0}", e.Message);
            }
            return success;
        }

        public int VmGetActiveGreeting()
        {
            return 0;
        }

        #endregion
        #region Public Methods Local

        /// <summary>
        /// Shuts down the voicemail component if it is available and initializes it again.
        /// </summary>
        /// <returns>Whether voicemail is available.</returns>
        internal bool InitVMail()
        {
            int res = 1;

            // A shutdown marks voicemail unavailable whatever its return code, so even a failed
            // shutdown falls through to a fresh initialize.
            if (m_vmAvail)
            {
                vmPending = 1;
                int result = m_cygVm.ShutdownVm(out res);
                if (result == 0)
                    waitForVm();
                else
                    Log("InitVMail:  ShutdownVm failed 0x{0}", Convert.ToString(result, 16));
                m_vmAvail = false;
            }

            if (!m_vmAvail && m_cygVm != null)
            {
                // Preset so that the wait below blocks until a result arrives.
                vmPending = 1;
                int result = m_cygVm.InitializeVm(out res);
                if (result == 0)
                {
                    waitForVm();
                    // If the wait times out, m_vmAvail stays false and the method reports
                    // voicemail as unavailable. A zero result that arrives later still sets
                    // m_vmAvail through OnVmResultHandler.
                    if (vmPending <= 0)
                    {
                        // Once the request completes, availability is set whatever vmResult holds.
                        // Only the log line tells the two cases apart.
                        if (vmResult == 0)
                        {
                            m_vmAvail = true;
                        }
                        else
                        {
                            m_vmAvail = true;
                            Log("CygDevice.InitVMail forcing m_vmAvail to true");
                        }
                    }
                }
            }
            return m_vmAvail;
        }

        internal bool waitForVm()
        {
            return waitForVm(100);
        }

        /// <summary>
        /// Polls every 100 ms and stops after loops + 1 sleeps, so 100 loops wait about 10.1 s. A
        /// zero or negative loops value still sleeps once when a request is pending. A timeout
        /// leaves vmPending as it was, so a late result still clears it.
        /// </summary>
        internal bool waitForVm(int loops)
        {
            int count = loops;
            while (vmPending > 0)
            {
                Thread.Sleep(100);
                count--;
                if (count < 0) break;
            }
            return vmPending <= 0;
        }

        /// <summary>
        /// Rebuilds the list from scratch with the no-change entry first, which puts GREETING1 to
        /// GREETING3 at indexes 1 to 3. If a lookup throws, the list keeps only the entries added
        /// before the failure.
        /// </summary>
        private void GetGreetings()
        {
            try
            {
                _greetingNames.Clear();
                _greetingNames.Add(Constants.Strings.GetString("DO_NOT_CHANGE"));
                _greetingNames.Add(Constants.Strings.GetString("GREETING1"));
                _greetingNames.Add(Constants.Strings.GetString("GREETING2"));
                _greetingNames.Add(Constants.Strings.GetString("GREETING3"));
            }
            catch (Exception ex)
            {
                Log("GetGreetings: " + ex.Message);
            }
        }

        #endregion
        #region From CygnusCom
            /// <summary>
            /// The arrays arrive from COM as object and are cast with as, so a wrong element type
            /// gives null. An array shorter than count throws. In either case the catch logs the
            /// error and bl is not raised for that batch. A count of 0 still raises bl, with an
            /// empty Messages array.
            /// </summary>
            private void OnVmMessageInfoHandler(int count, object messageNos, object dateTimes, object informations, object callerName1,
           object callerNumber1, object length1, object dateTimes2, object callerName2, object callerNumber2, object length2)
        {
            try
            {


                Log("OnVmMessageInfo Count = {0}", count);
                VmMessageArgs vmInfo = new VmMessageArgs();
                vmInfo.MsgCount = count;
                // A negative count throws here and ends in the catch.
                vmInfo.Messages = new VmMessageInfo[count];
                if (count > 0)
                {

                    int[] nos = messageNos as int[];
                    string[] dateTime = dateTimes as string[];
                    string[] info = informations as string[];
                    string[] aname = callerName1 as string[];
                    string[] anumber = callerNumber1 as string[];
                    int[] len = length1 as int[];
                    string[] dateTime2 = dateTimes2 as string[];
                    string[] aname2 = callerName2 as string[];
                    string[] anumber2 = callerNumber2 as string[];
                    int[] len2 = length2 as int[];

                    VmMessageInfo msgInfo;
                    for (int i = 0; i < count; i++)
                    {
                        msgInfo = new VmMessageInfo();
                        vmInfo.Messages[i] = msgInfo;
                        msgInfo.MessageNo = nos[i];
                        msgInfo.IsUnread = true;    // Default to unread
                        // Only an info string whose first character is N or n keeps the message
                        // unread. Any other first character marks it read, and a null or empty
                        // string keeps the default.
                        if (!String.IsNullOrEmpty(info[i]))
                        {
                            if (info[i].ToUpper()[0] != 'N')
                                msgInfo.IsUnread = false;   // Per Alcatel
                        }
                        msgInfo.CallerID = anumber[i];
                        // The number 000 is blanked, and a number longer than
                        // CtiManager.dialPlanLen is reformatted. Numbers of dialPlanLen characters
                        // or fewer pass through unchanged.
                        if (!String.IsNullOrEmpty(msgInfo.CallerID))
                        {
                            if (msgInfo.CallerID.Equals("000")) // According to Alcatel  (Converted to "" for media daemon to interpret as Unknown")
                                msgInfo.CallerID = string.Empty;
                            else if (msgInfo.CallerID.Length > CtiManager.dialPlanLen)
                                msgInfo.CallerID = CtiManager.formatPhoneNumber(msgInfo.CallerID, false);
                        }
                        // The message time below must be exactly ten digits in yyMMddHHmm form and
                        // is read as local time. An empty string skips parsing, and a failed parse
                        // leaves MessageTime at DateTime.MinValue.
                        msgInfo.CallerName = aname[i];

                        // 2014/07/20 Add a guard to not throw an exception.
                        if (!String.IsNullOrEmpty(dateTime[i]))
                            if (
                                !DateTime.TryParseExact(dateTime[i], "yyMMddHHmm",
                                    DateTimeFormatInfo.InvariantInfo,
                                    DateTimeStyles.AssumeLocal,
                                    out msgInfo.MessageTime))
                                Log("OnVmMessageInfo:  Unable to parse message time {0}", dateTime[i]);

                        msgInfo.Length = len[i];
                        // According to Alcatel
                        //
                        // Your new voice may contain this additional info
                        // (delivery time of original message in forwards only)
                        // if this is a forward, the following info is stored between 0x14 and 0x15.1: 
                        msgInfo.OriginCallerID = anumber2[i];
                        // The forwarded-message number follows the same blanking and length rules
                        // as CallerID.
                        if (!String.IsNullOrEmpty(msgInfo.OriginCallerID))
                        {
                            if (msgInfo.OriginCallerID.Equals("000")) // According to Alcatel
                                msgInfo.OriginCallerID = string.Empty;
                            else if (msgInfo.OriginCallerID.Length > CtiManager.dialPlanLen)
                                msgInfo.OriginCallerID = CtiManager.formatPhoneNumber(msgInfo.OriginCallerID, false);
                        }
                        // OriginTime below uses the same yyMMddHHmm format and the same failure
                        // handling as MessageTime.
                        msgInfo.OriginCallerName = aname2[i];
                        // if message generated by a network, caller number = 'network'
                        // cannot copy to msgInfo.OriginCallerID
                        msgInfo.OriginLength = len2[i];
                        // 2014/07/20 Add a guard to not throw exception.
                        if (!String.IsNullOrEmpty(dateTime2[i]))
                            if (
                                !DateTime.TryParseExact(dateTime2[i], "yyMMddHHmm",
                                    DateTimeFormatInfo.InvariantInfo,
                                    DateTimeStyles.AssumeLocal,
                                    out msgInfo.OriginTime))
                                Log("OnVmMessageInfo:  Unable to parse original time {0}", dateTime2[i]);
                    }
                }
                // The whole batch is built even when no listener is attached to bl.
                if (OnVmMessageInfo != null)
                    OnVmMessageInfo(vmInfo);

            }
            catch (Exception e)
            {
                Log("OnVmMessageInfo Error: {0}", e.Message);
            }
        }

        private void OnVmMessageCountsHandler(int count, int archive, int ogmbitmask, int state, int selectGreetingNo)
        {
            try
            {
                // This stops the timer started by OnVmBoxStatusChange before any other step can
                // throw, so the wait ends once the counts arrive.
                tmrWaitForMsgCounts.Stop();
                // The cast is unchecked, so bits with no VmRecordingMask name are kept in the
                // value.
                VmRecordingMask ogm = (VmRecordingMask)ogmbitmask;
                Log(string.Format("OnVmMessageCount count={0}; archive={1}; greetmask={2}; state={3}", count, archive, ogm, state));
                VmMessageCountArgs args;
                if (OnVmMessageCount != null)
                {
                    args = new VmMessageCountArgs();
                    args.Count = count;
                    args.ArchiveCount = archive;
                    args.Recordings = ogm;
                    // Only state 1 counts as not in use. Every other value, including 0, reports
                    // InUse.
                    args.InUse = (state != 1);
                    OnVmMessageCount(args);
                }
            }
            catch (Exception e)
            {
                Log("OnVmBoxCount Error: {0}", e.Message);
            }
        }

        private void OnVmHazardHandler()
        {
            Log("CygnusDevice.OnVmHazard");
        }

        /// <summary>
        /// Nothing is built when bm has no listener. The cast arrays must be non-null and at least
        /// count long. Otherwise the catch logs the error and bm is skipped.
        /// </summary>
        private void OnVmBoxInfoHandler(int count, object boxNos, object informations)
        {
            try
            {
                Log("OnVmBoxInfo {0}", count);
                if (OnVmBoxInfo != null)
                {
                    VmBoxArgs args = new VmBoxArgs();
                    args.BoxInfo = new VmBoxInfo[count];
                    args.Count = count;
                    string[] nos = boxNos as string[];
                    int[] info = informations as int[];
                    VmBoxInfo binfo;
                    for (int i = 0; i < count; i++)
                    {
                        binfo = new VmBoxInfo();
                        args.BoxInfo[i] = binfo;
                        binfo.MailBox = nos[i];
                        binfo.Information = info[i];
                    }
                    OnVmBoxInfo(args);
                }
            }
            catch (Exception e)
            {
                Log("OnVmBoxInfo Error: {0}", e.Message);
            }
        }

        private void OnVmBoxCountsHandler(int count)
        {
            try
            {
                Log("OnVmBoxCounts {0}", count);
                if (OnVmBoxCount != null)
                {
                    OnVmBoxCount(count);
                }
            }
            catch (Exception e)
            {
                Log("OnVmBoxCount Error: {0}", e.Message);
            }
        }


        private void OnSaveVmMessageAllHandler(string boxNo)
        {
            Log("OnSaveVmMessageAll for {0}", boxNo);
        }

        private void OnSaveVmMessageHandler(string boxNo, int messageNo)
        {
            Log("OnSaveVmMessage {0} for box {1}", messageNo, boxNo);
        }

        /// <summary>
        /// vmResult must be stored before vmPending is cleared. A waiting request wakes on
        /// vmPending and reads vmResult straight after, so swapping these steps could let it read
        /// the previous result.
        /// </summary>
        private void OnVmResultHandler(int requestId, int result)
        {
            try
            {
                Log("CygnusDevice.OnVmResult: {0} {1}", requestId, Convert.ToString(result, 16));
                vmResult = result;
                if ((result == 0) && (!m_vmAvail))
                    m_vmAvail = true;  // Force available by virtue of a result come in - workaround for missing initialized event that may happen in PBXs

                // We should operate with one voicemail event at a time, so just clear the pending counter
                vmPending = 0;

                if (OnVmResult != null)
                {
                    VmResultArgs args = new VmResultArgs();
                    args.RequestId = requestId;
                    args.Result = result;
                    OnVmResult(args);
                }
            }
            catch (Exception e)
            {
                Log("OnVmResultHandler Error: {0}", e.Message);
            }
        }


        private void OnNewVmMessageAllHandler(string boxNo)
        {
            Log("OnNewVmMessageAll for {0}", boxNo);
        }

        private void OnNewVmMessageHandler(string boxNo, int messageNo)
        {
            Log("OnNewVmMessage(Unread) {0} for box {1}", messageNo, boxNo);
        }

        /// <summary>
        /// state is cast without a range check. dateTime is parsed with the current culture, and a
        /// failed parse leaves RecordingDate at DateTime.MinValue.
        /// </summary>
        private void OnFinishRecordingVmHandler(int state, string boxNo, int messageNo, string dateTime, string information)
        {
            try
            {
                VmRecordingStatus status = (VmRecordingStatus)state;
                Log(string.Format("OnFinishRecordingVm {0} for box {1} with state {2}", messageNo, boxNo, status));
                if (OnVmRecordingFinished != null)
                {
                    VmRecordingArgs args = new VmRecordingArgs();
                    args.Information = information;
                    DateTime.TryParse(dateTime, out args.RecordingDate);
                    args.Mailbox = boxNo;
                    args.MessageNumber = messageNo;
                    args.Status = status;
                    OnVmRecordingFinished(args);
                }
            }
            catch (Exception e)
            {
                Log("OnVmFinishRecording Error: {0}", e.Message);
            }
        }

        private void OnFinishPlayingVmMessageHandler()
        {
            try
            {
                // Cleared before m_vmPlayFinished runs, so a listener already sees playback as finished.
                m_vmPlaying = false;
                Log("OnFinishPlayingVmMessage");
                if (m_vmPlayFinished != null)
                    m_vmPlayFinished();
            }
            catch (Exception e)
            {
                Log("OnFinishPlayingMessage Error: {0}", e.Message);
            }
        }

        private void OnDeleteVmMessageAllHandler(string boxNo)
        {
            Log("OnDeleteVmMessageAll for box {0}", boxNo);
        }

        private void OnDeleteVmMessageHandler(string boxNo, int messageNo, string dateTime)
        {
            try
            {
                Log("OnVmDeleteMessage {0} Msg={1} Time={2}", boxNo, messageNo, dateTime);
            }
            catch (Exception e)
            {
                Log("OnVmDeleteMessage Error: {0}", e.Message);
            }
        }

        private void OnVmBoxStatusChange(string boxNo)
        {
            try
            {
                Log("OnVmBoxStatusChange {0}", boxNo);
                // Counts are not fetched here. The timer runs until OnVmMessageCountsHandler stops
                // it.
                tmrWaitForMsgCounts.Start();
            }
            catch (Exception e)
            {
                Log("OnVmBoxStatusChange Error: {0}", e.Message);
            }
        }

        #endregion

        #region SelteLioDevice Members

        /// <param name="state"></param>
        /// <param name="lastInput"></param>
        public bool SetClientState(UcClientStates state, DateTime lastInput)
        {
            m_desc.UcState = state;
            m_desc.LastUIActivity = lastInput;
            return false;
        }

        /// <param name="owner"></param>
        public void SetOwner(string owner)
        {
            // Replaces any current owner without checking who it is.
            m_desc.Owner = owner;
        }

        /// <param name="owner"></param>
        public void ClearOwner(string owner)
        {
            // The match ignores case. Only the current owner's name clears ownership, and any
            // other name leaves it unchanged.
            if (String.Compare(m_desc.Owner, owner, true) == 0)
            {
                m_desc.Owner = String.Empty;
            }
        }

        #endregion
    }
}
