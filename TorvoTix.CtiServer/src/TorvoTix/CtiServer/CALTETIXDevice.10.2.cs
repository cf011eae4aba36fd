/*
 * Drives the device's voice-mail features by sending text commands over the line with
 * SendDevSpecific and reading replies from two pinned 258-byte buffers. A command method takes
 * VmLock, sends its string, waits with waitForReply, and then calls VmGetResponse. VmGetResponse
 * fetches the response buffer, returns the text after its three-byte prefix, and queues a
 * VM_RESULT_IND event with 0 for an "OK" reply and -1 otherwise. Notifications are pulled by
 * VmGetEvent and parsed by VmProcessEvent, which updates shared state (m_vmInfo, m_vmInfoPending,
 * the accumulated message list) and queues events. VmInitialize must create the buffers before
 * either path works; VmOpen calls it and keeps a nesting count that VmClose unwinds, and
 * VmProcessGreetingChange combines open, count polling, greeting change and close.
 */
using System.Runtime.InteropServices;
using MimeVio;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using ElriNia;

namespace TorvoTix.CtiServer
{
    public partial class CALTETIXDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler
        , ILineListener, IPhoneListener, IVoiceMail
    {
        /// <summary>
        /// The add and remove accessors take _EventLock, so subscribing and unsubscribing are
        /// serialized with any other code holding that lock. OnVmMessageInfo, OnVmMessageCount and
        /// OnVmResult use the same pattern, while the remaining events use C#'s default field-like
        /// accessors.
        /// </summary>
        public event VmVoidEvent OnVmPlayFinished
        {
            add
            {
                lock (_EventLock)
                {
                    _VmPlayFinished += value;
                }
            }
            remove
            {
                lock (_EventLock)
                {
                    _VmPlayFinished -= value;
                }
            }
        }

        public event VmRecordingEvent OnVmRecordingFinished;

        public event VmMessageEvent OnVmMessageInfo
        {
            add
            {
                lock (_EventLock)
                {
                    _VmMsgInfoHandler += value;
                }
            }
            remove
            {
                lock (_EventLock)
                {
                    _VmMsgInfoHandler -= value;
                }
            }
        }

        public event VmBoxInfoEvent OnVmBoxInfo;

        public event VmBoxCountEvent OnVmBoxCount;

        public event VmMessageCountEvent OnVmMessageCount
        {
            add
            {
                lock (_EventLock)
                {
                    _VmMsgCountHandler += value;
                }
            }
            remove
            {
                lock (_EventLock)
                {
                    _VmMsgCountHandler -= value;
                }
            }
        }

        public event VmResultEvent OnVmResult
        {
            add
            {
                lock (_EventLock)
                {
                    _VmResultHandler += value;
                }
            }
            remove
            {
                lock (_EventLock)
                {
                    _VmResultHandler -= value;
                }
            }
        }

        public event VmVoidEvent OnVmConnectionEnded;

        public event VmStringEvent OnVmMessageBegin;

        public event VmVoidEvent OnVmMessageEnd;

        public event VmStringEvent OnVmWaiting;

        public event VmStringEvent OnVmDoneWaiting;

        /// <summary>
        /// Polls the device for one pending voice-mail notification by sending the event buffer,
        /// whose first three bytes keep the prefix written in VmInitialize, and hands any text
        /// after that prefix to VmProcessEvent. VmInitialize must already have allocated and pinned
        /// m_vmEvent.
        /// </summary>
        internal void VmGetEvent(object state)
        {
            string evtName = string.Empty;

            lock (VmLock)
            {
                // The timestamp is set on every poll, before the request is sent and whether or
                // not an event comes back. VmProcessGreetingChange treats a poll within the last
                // second as a sign the mailbox is still busy.
                m_vmLastEventTime = DateTime.Now;
                try
                {
                    // The handle is pinned, so this address stays valid while the device call
                    // writes its reply into m_vmEvent.
                    m_vmEvtPtr = m_vmEvtHandle.AddrOfPinnedObject();
                    // Indexes 0-2 hold the prefix and are kept. Everything after them is blanked
                    // to spaces, so text from an earlier, longer reply cannot trail into this one
                    // once Trim removes the blanks.
                    for (int i = 3; i < m_vmEvent.Length; i++)
                    {
                        m_vmEvent[i] = (byte)' ';
                    }
                    // A positive return is taken as an accepted request. Zero or a negative value
                    // is an error code, which the else branch reinterprets as LineErrReturn.
                    replyPending = m_Line.SendDevSpecific(m_vmEvtPtr, m_vmEvent.Length);
                    if (replyPending > 0)
                    {
                        if (waitForReply())
                        {
                            // A buffer of prefix, event text and trailing spaces trims to prefix
                            // plus text, and Substring(3) strips the prefix. A reply that is only
                            // the prefix (length 3 after Trim) yields nothing, and no event is
                            // processed.
                            string tmp = System.Text.Encoding.ASCII.GetString(m_vmEvent);
                            tmp = tmp.Trim();
                            if (tmp.Length > 3)
                            {
                                evtName = tmp.Substring(3);
                                VmProcessEvent(evtName);
                            }
                        }
                        else
                            log("VmGetEvent Failed.  Response to request error", true);
                    }
                    else
                    {
                        // The int is reinterpreted through uint so a negative code keeps its bit
                        // pattern when mapped to the enum. The log prints both the enum name and
                        // the same value in hex.
                        MimeVio.LineErrReturn err = (MimeVio.LineErrReturn)(uint)replyPending;
                        log(string.Format("VmGetEvent Failed.  Unable to request event {0}/0x{1}", err, Convert.ToString(replyPending, 16)), true);
                    }
                }
                catch (Exception e)
                {
                    log("VmGetEvent Error: " + e.Message, true);
                }
            }
        }

        /// <summary>
        /// Reads the reply text for the command just sent: it blanks and sends the pinned response
        /// buffer, waits for the device to fill it, and returns the text after the three-byte
        /// prefix. Any failure returns an empty string. Callers hold VmLock around their command,
        /// and this method adds VmRespLock around the buffer, so locks are taken in the order
        /// VmLock then VmRespLock.
        /// </summary>
        internal string VmGetResponse()
        {
            string resp = string.Empty;
            // The id is read before this method sends its own buffer request, so the id reported
            // in the result is whatever LastRequest held after the caller's command.
            int requestId = ((MimeVio.CLine)m_Line).LastRequest;
            
            try
            {
                lock (VmRespLock)
                {
                    m_vmRespPtr = m_vmRespHandle.AddrOfPinnedObject();
                    VmClearResponse();
                    replyPending = m_Line.SendDevSpecific(m_vmRespPtr, m_vmResponse.Length);
                    if (replyPending > 0)
                    {
                        if (waitForReply())
                        {
                            resp = VmGetResponseText();
                        }
                        else
                            log("VmGetRespone Failed.  Response to request error", true);
                    }
                    else
                    {
                        MimeVio.LineErrReturn err = (MimeVio.LineErrReturn)(uint)replyPending;
                        log(string.Format("VmGetResponse Failed.  Unable to request response {0}/0x{1}", err, Convert.ToString(replyPending, 16)), true);
                    }
                }
            }
            catch (Exception e)
            {
                log("VmGetResponse Error: " + e.Message, true);
            }

            // The result is 0 only for text beginning with "OK" in any letter case. Empty text
            // from a failed send, a failed wait or an exception gives -1. The VM_RESULT_IND event
            // is queued on every path, so each call produces one result event.
            int result = 0;
            if (!resp.ToUpper().StartsWith("OK"))
            {
                result = -1;
            }
            VmResultArgs args = new VmResultArgs();
            args.RequestId = requestId;
            args.Result = result;
            VmEventArgs e2 = new VmEventArgs(DevEventType.VM_RESULT_IND, args);
            QueueEvent(new DevEventArgs(this, DevEventType.VM_RESULT_IND, e2));
            return resp;
        }

        /// <summary>
        /// A buffer holding "SR:OK" followed by spaces trims to "SR:OK" and returns "OK". A buffer
        /// trimmed to three characters or fewer returns an empty string. The log records the full
        /// trimmed text, prefix included.
        /// </summary>
        internal string VmGetResponseText()
        {
            string resp = string.Empty;
            string tmp = System.Text.Encoding.ASCII.GetString(m_vmResponse);
            tmp = tmp.Trim();
            if (tmp.Length > 3)
            {
                resp = tmp.Substring(3);
            }
            log("VmGetResponseText = " + tmp);
            return resp;
        }

        /// <summary>
        /// Leaves the three prefix bytes in place and overwrites index 3 to the end with spaces.
        /// The text read back later then holds only what the device wrote, plus blanks that Trim
        /// removes.
        /// </summary>
        internal void VmClearResponse()
        {
            for (int i = 3; i < m_vmResponse.Length; i++)
                m_vmResponse[i] = (byte)' ';
        }

        /// <summary>
        /// Sends the message-list command for msgNo and returns true only when the follow-up
        /// response text starts with "OK". A rejected send, a failed wait or an exception leaves
        /// the result false and is only logged.
        /// </summary>
        internal bool VmGetMessageInfo(string msgNo)
        {
            bool success = false;

            try
            {
                lock (VmLock)
                {
                    // msgNo is appended as given, with no check, so its format is up to the
                    // caller.
                    string cmd = "SD:AT!M=ML=" + msgNo;
                    log(string.Format("VmGetMessageInfo({0}) Cmd = {1}", msgNo, cmd));

                    // The string overload of SendDevSpecific carries commands, while the pointer
                    // overload is used to fetch the response and event buffers.
                    replyPending = m_Line.SendDevSpecific(cmd);
                    if (replyPending > 0)
                    {
                        if (waitForReply())
                        {
                            string resp = VmGetResponse();
                            if (resp.Length > 0 && resp.ToUpper().StartsWith("OK"))
                            {
                                success = true;
                                log("VMGetMessageInfo OK");
                            }
                        }
                        else
                            log("VmGetMessageInfo Failed");
                    }
                    else
                    {
                        MimeVio.LineErrReturn err = (MimeVio.LineErrReturn)(uint)replyPending;
                        log(string.Format("VmGetMessageInfo Request Error: {0}/0x{1}", err, Convert.ToString(replyPending, 16)));
                    }
                }
            }
            catch (Exception e)
            {
                log("VmGetMessageInfo Error: " + e.Message);
            }
            return success;
        }

        /// <summary>
        /// Allocates the two fixed 258-byte buffers, pins them, writes their prefixes and sends the
        /// start command. m_vmAvail records the outcome, and later calls return the stored value
        /// without touching the device.
        /// </summary>
        internal bool VmInitialize()
        {
            bool success = m_vmAvail;
            try
            {
                // Both conditions guard the allocation, so the buffers and their handles are
                // created once per instance. Any later call only returns the stored availability.
                if (m_vmAvail == false && m_vmResponse == null)
                {
                    m_vmResponse = new byte[258];
                    Array.Clear(m_vmResponse, 0, m_vmResponse.Length);
                    // Pinning holds the array at a fixed address, so the pointer taken later with
                    // AddrOfPinnedObject stays valid while the device writes into it.
                    m_vmRespHandle = GCHandle.Alloc(m_vmResponse, GCHandleType.Pinned);
                    byte[] prefix = System.Text.Encoding.ASCII.GetBytes("SR:");
                    Array.Copy(prefix, m_vmResponse, prefix.Length);
                    VmClearResponse();
                    // The event buffer is not blanked here because VmGetEvent blanks it before
                    // every request.
                    m_vmEvent = new byte[258];
                    m_vmEvtHandle = GCHandle.Alloc(m_vmEvent, GCHandleType.Pinned);
                    prefix = System.Text.Encoding.ASCII.GetBytes("RD:");
                    Array.Copy(prefix, m_vmEvent, prefix.Length);

                    string cmd = "SD:AT!M=GS";
                    log("VmInitialize Send DevSpecific " + cmd);
                    replyPending = m_Line.SendDevSpecific(cmd);
                    if (replyPending > 0)
                    {
                        if (this.waitForReply())
                        {
                            // Only a completed wait reaches this point. Here any response text,
                            // "OK" or not, ends with success set to true. The interface stays
                            // unavailable only after a rejected send, a failed wait or an
                            // exception.
                            string resp = VmGetResponse().ToUpper();
                            if (resp.StartsWith("OK"))
                            {
                                log("VmInitialize OK", true);
                                success = true;
                            }
                            if (success == false)
                            {
                                log("VmInitialize Failed with Response = " + resp, true);
                                success = true;  // but return true anyway
                                log("VmInitialize returning true anyway", true);
                            }
                        }
                        else
                            log("VmInitialize Failed", true);
                    }
                    else
                    {
                        MimeVio.LineErrReturn err = (MimeVio.LineErrReturn)(uint)replyPending;
                        log(string.Format("VmInitialize Request Error: {0}/0x{1}", err, Convert.ToString(replyPending, 16)), true);
                    }
                }
            }
            catch (Exception e)
            {
                log("VmInitialize Error: " + e.Message, true);
            }
            // The flag is stored on every path, including after a caught exception, so m_vmAvail
            // matches the value returned.
            m_vmAvail = success;
            return success;
        }

        /// <summary>
        /// Clears the playing and paused flags and queues VM_PLAY_RSP with no payload, so listeners
        /// learn that playback ended.
        /// </summary>
        internal void VmPlayComplete()
        {
            m_vmPlaying = false;
            m_vmPaused = false;
            VmEventArgs ea = new VmEventArgs(DevEventType.VM_PLAY_RSP, null);
            QueueEvent(new DevEventArgs(this, DevEventType.VM_PLAY_RSP, ea));
        }

        /// <summary>
        /// Parses one notification of the form name=field1=field2 and dispatches on the last two
        /// characters of a seven-character first field. Text with no '=' after index 0, or with a
        /// first field of any other length, is ignored. Reading past the end of fields throws, and
        /// the exception is caught and logged, so a truncated record is dropped before it is
        /// stored.
        /// </summary>
        internal void VmProcessEvent(string evt)
        {
            try
            {
                log("VmProcessEvent: " + evt);
                if (evt.IndexOf('=') > 0)
                {
                    string[] fields = evt.Split('=');
                    if (fields[0].Length == 7)
                    {
                        // For a seven-character first field, characters 5 and 6 form evtName,
                        // which is then compared with the VM_ constants.
                        string evtName = fields[0].Substring(5);
                        if (evtName.Equals(VM_BI))
                        {
                            // msg count event
                            VmMessageCountArgs count = new VmMessageCountArgs();
                            // TryParse leaves 0 when the text is not a number, so a malformed
                            // count reads as zero rather than failing the event.
                            int.TryParse(fields[1], out count.Count);
                            int.TryParse(fields[2], out count.ArchiveCount);
                            // Only the first letter matters: any value starting with B or b marks
                            // the box in use, and anything else marks it idle.
                            if (fields[3].ToUpper().StartsWith("B"))
                                count.InUse = true;
                            else
                                count.InUse = false;
                            int recsMask = 0;
                            try
                            {
                                // The mask is hexadecimal, so "1F" becomes 31. An unparsable value
                                // is logged, and the mask stays 0.
                                recsMask = Convert.ToInt32(fields[4], 16);  // OMG
                            }
                            catch (Exception)
                            {
                                log("VmProcessEvent:  Unable to parse OMG recording mask " + fields[4], true);
                            }
                            count.Recordings = (VmRecordingMask)recsMask;
                            if (fields.Length > 5)
                                int.TryParse(fields[5], out count.ActiveGreeting);
                            // Publishing the counts and clearing m_vmInfoPending is what ends the
                            // polling wait in VmProcessGreetingChange.
                            m_vmInfo = count;
                            m_vmInfoPending = false;
                            VmEventArgs vmea = new VmEventArgs(DevEventType.VM_INFO_RSP, m_vmInfo);
                            QueueEvent(new DevEventArgs(this, DevEventType.VM_INFO_RSP, vmea));
                        }
                        else if (evtName.Equals(VM_AG))
                        {
                            int amb;
                            // The parsed number is only checked and logged, not stored, so
                            // m_vmInfo.ActiveGreeting changes only with the next count event.
                            if (int.TryParse(fields[2], out amb))
                            {
                                log("VmProcessEvent:  Active greeting has been set to " + fields[2], true);
                            }
                        }
                        else if (evtName.Equals(VM_MD))
                        {
                            log("VmProcessEvent:  Message delete " + fields[2], true);
                        }
                        else if (evtName.Equals(VM_ML))
                        {
                            // The accumulated entries are published as one VM_MESSAGE_RSP, and the
                            // list is cleared for the next run. If no entry has ever been added,
                            // m_vmMsgInfo is null and nothing is queued; once it exists, a later
                            // marker queues a response even with zero entries.
                            if (fields.Length < 7)  // end of list
                            {
                                log("VmProcessEvent:  End of message list", true);
                                if (m_vmMsgInfo != null)
                                {
                                    VmMessageArgs mgsa = new VmMessageArgs();
                                    mgsa.MsgCount = m_vmMsgInfo.Count;
                                    // ToArray copies the entries, so clearing the list afterwards
                                    // does not empty the array handed to listeners.
                                    mgsa.Messages = m_vmMsgInfo.ToArray();
                                    VmEventArgs ea = new VmEventArgs(DevEventType.VM_MESSAGE_RSP, mgsa);
                                    QueueEvent(new DevEventArgs(this, DevEventType.VM_MESSAGE_RSP, ea));
                                    m_vmMsgInfo.Clear();
                                }
                            }
                            else
                            {
                                VmMessageInfo msg = new VmMessageInfo();
                                int.TryParse(fields[1], out msg.MessageNo);
                                if (!string.IsNullOrEmpty(fields[2]))
                                    msg.IsUnread = fields[2].ToUpper()[0] == 'N';
                                if (!string.IsNullOrEmpty(fields[3]))
                                {
                                    // Times are ten digits in yyMMddHHmm order, read as local
                                    // time. On a parse failure the field keeps its default value,
                                    // and only a log line records it.
                                    if (!DateTime.TryParseExact(fields[3], "yyMMddHHmm",
                                          System.Globalization.DateTimeFormatInfo.InvariantInfo,
                                          System.Globalization.DateTimeStyles.AssumeLocal, out msg.MessageTime))
                                        log(string.Format("OnVmMessageInfo:  Unable to parse message time {0}", fields[3]));
                                }
                                if (!string.IsNullOrEmpty(fields[4]))
                                {
                                    msg.CallerID = fields[4];
                                    // A caller id of "000" is stored as empty. Ids longer than
                                    // CtiManager.dialPlanLen go through getDisplayableNumber, and
                                    // shorter ones are kept as received.
                                    if (msg.CallerID.Equals("000"))
                                        msg.CallerID = string.Empty;
                                    else
                                    {
                                        if (msg.CallerID.Length > CtiManager.dialPlanLen)
                                            msg.CallerID = getDisplayableNumber(msg.CallerID);
                                    }
                                }
                                if (!string.IsNullOrEmpty(fields[5]))
                                    msg.CallerName = fields[5].Trim();
                                // Field 6 is the last required one. With exactly seven fields the
                                // optional origin block below is skipped.
                                int.TryParse(fields[6], out msg.Length);

                                // the next fields are option - may or may not be returned by device
                                if (fields.Length > 7)
                                {
                                    if (!string.IsNullOrEmpty(fields[7]))
                                    {
                                        if (!DateTime.TryParseExact(fields[7], "yyMMddHHmm",
                                              System.Globalization.DateTimeFormatInfo.InvariantInfo,
                                              System.Globalization.DateTimeStyles.AssumeLocal, out msg.OriginTime))
                                            log(string.Format("OnVmMessageInfo:  Unable to parse message time {0}", fields[7]));
                                    }
                                    // Each optional field is read only when the record is long
                                    // enough. A record may therefore stop after the origin time,
                                    // origin caller id, origin name or origin length.
                                    if (fields.Length > 8)
                                    {
                                        if (!string.IsNullOrEmpty(fields[8]))
                                        {
                                            msg.OriginCallerID = fields[8];
                                            if (msg.OriginCallerID.Equals("000"))
                                                msg.OriginCallerID = string.Empty;
                                            else
                                            {
                                                if (msg.OriginCallerID.Length > CtiManager.dialPlanLen)
                                                    msg.OriginCallerID = getDisplayableNumber(msg.OriginCallerID);
                                            }
                                        }
                                        if (fields.Length > 9)
                                        {
                                            msg.OriginCallerName = fields[9].Trim();
                                            if (fields.Length > 10)
                                                int.TryParse(fields[10], out msg.OriginLength);
                                        }
                                    }
                                }

                                // The list is created on the first entry and reused after each
                                // end-of-list flush.
                                if (m_vmMsgInfo == null)
                                    m_vmMsgInfo = new List<VmMessageInfo>();
                                m_vmMsgInfo.Add(msg);
                            }
                        }
                        else if (evtName.Equals(VM_MN))
                        {
                            log("VmProcessEvent:  Message new " + fields[2], true);
                        }
                        else if (evtName.Equals(VM_MS))
                        {
                            log("VmProcessEvent:  Message archived " + fields[2], true);
                        }
                        else if (evtName.Equals(VM_SC))
                        {
                            // A status change is logged and the counts are requested again through
                            // VmGetMessageCounts.
                            log("VmProcessEvent:  Status change for mailbox " + fields[1], true);
                            VmGetMessageCounts();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log("VmProcessEvent Error: " + e.Message, true);
            }
        }

        /// <summary>
        /// Changes a mailbox's active greeting: it waits on VmGreetLock, opens the box, reads its
        /// counts, waits until the box looks idle, sets the greeting and closes. state must be a
        /// VmGreetingArgs. Any other value makes ga null, and its first use throws, which is caught
        /// and logged.
        /// </summary>
        internal void VmProcessGreetingChange(object state)
        {
            TimeSpan elapsed;

            try
            {
                log("VmProcessGreetingChange:  Wait for signal");
                // The wait result is not checked, so after 30 minutes without a signal the change
                // goes ahead anyway.
                VmGreetLock.WaitOne(TimeSpan.FromMinutes(30.0));
                log("VmProcessGreetingChange:  Got signal or timeout");
                VmGreetingArgs ga = state as VmGreetingArgs;
                int retry = 0;
                bool mbInUse = true;
                bool doChange = true;

                DateTime start = DateTime.Now;

                // Because of VmOpen's nesting count, the VmClose at the end closes the box only
                // when no other open is outstanding.
                this.VmOpen(ga.Mailbox, ga.Password);

                if (VmGetMessageCounts())
                {
                    // Waits up to 10 × 100 ms, about one second, for VmProcessEvent to clear
                    // m_vmInfoPending. If the flag never clears, m_vmInfo may still hold counts
                    // from an earlier event.
                    retry = 10;
                    while (m_vmInfoPending && retry > 0)
                    {
                        Thread.Sleep(100);
                        retry--;
                    }
                    if (m_vmInfo != null)
                    {
                        mbInUse = m_vmInfo.InUse;
                        // If the requested greeting is already active, nothing is done. A box
                        // reported in use means waiting. An idle box that was polled within the
                        // last second is also treated as in use.
                        if (m_vmInfo.ActiveGreeting == ga.GreetingNumber)
                        {
                            log("VmProcessGreetingChange:  Active Greeting is already set", true);
                            mbInUse = false;
                            doChange = false;
                        }
                        else if (mbInUse)
                            log("VmProcessGreetingChange:  Mailbox is in use.  Must wait...", true);
                        else
                        {
                            elapsed = DateTime.Now.Subtract(m_vmLastEventTime);
                            if (elapsed.TotalSeconds < 1.0)
                                mbInUse = true;
                        }
                    }
                    else
                        mbInUse = false;
                }
                else
                {
                    mbInUse = false;
                    log("CaltetixDevice.VmProcessGreeting unable to get Box/Msg Info", true);
                }

                // The loop rechecks once a second. retry starts at 1800 and the loop breaks once
                // it falls below zero, so it runs at most 1801 times. Each pass reads
                // m_vmInfo.InUse, which changes only when VmProcessEvent stores new counts.
                retry = 1800;  // up to 30 minutes
                while (mbInUse)
                {
                    Thread.Sleep(1000);
                    mbInUse = m_vmInfo.InUse;
                    elapsed = DateTime.Now.Subtract(m_vmLastEventTime);
                    if (!mbInUse)
                        mbInUse = elapsed.TotalSeconds < 1.0;
                    retry--;
                    if (retry < 0)
                        break;
                }

                // If the box never became idle, the greeting is left unchanged. doChange is false
                // when the requested greeting was already active, so nothing is sent then either.
                if (mbInUse)
                    log("VmProcessGreetingChange:  Unable to get idle mailbox to change greeting");
                else if (doChange)
                {
                    VmSetActiveGreeting(ga.GreetingNumber);
                }

                this.VmClose();
                elapsed = DateTime.Now.Subtract(start);
                log("CaltetixDevice.VmProcessGreeting took " + elapsed.ToString(), true);
            }
            catch (Exception e)
            {
                log("VmProcessGreetingChange Error: " + e.Message, true);
            }
            // Set runs after the try/catch, so the next waiting greeting change is released even
            // when this one failed.
            VmGreetLock.Set();
        }

        /// <summary>
        /// Sends the stop command under VmLock and marks voice mail unavailable whatever the reply,
        /// so later calls see m_vmAvail as false. The return value reports only whether the device
        /// answered the request.
        /// </summary>
        internal bool VmShutdown()
        {
            bool success = false;
            lock (VmLock)
            {
                replyPending = m_Line.SendDevSpecific("SD:AT!M=GE");
                if (replyPending > 0)
                {
                    if (this.waitForReply())
                    {
                        log("VmShutdown OK", true);
                        success = true;
                    }
                    else
                        log("VmShutdown Failed", true);
                }
                else
                {
                    MimeVio.LineErrReturn err = (MimeVio.LineErrReturn)(uint)replyPending;
                    log(string.Format("VmShutdown Request Error: {0}/0x{1}", err, Convert.ToString(replyPending, 16)), true);
                }
            }

            m_vmAvail = false;
            return success;
        }

        #region SelteLioDevice interface

        public bool VmIsAvailable
        {
            get { return m_vmAvail; }
        }

        public bool VmIsSignedIn
        {
            get { return _signedIn; }
        }

        /// <summary>
        /// Returns the stored list itself, so callers share, and can modify, the same instance.
        /// </summary>
        List<string> IVoiceMail.VmGreetingNames
        {
            get
            {
                return _greetingNames;
            }
        }

        /// <summary>
        /// Opens the mailbox, initializing the interface first. A box that is already open returns
        /// true without sending anything. Every true result adds one to m_vmOpenCount, so each
        /// successful caller must call VmClose once.
        /// </summary>
        public bool VmOpen(String box, String password)
        {
            bool success = m_vmOpen;
            try
            {
                lock (VmLock)
                {
                    // When the box is already open this condition is false and the else branch's
                    // log is written. success still keeps the true value taken from m_vmOpen.
                    if (VmInitialize() && !m_vmOpen)
                    {
                        // A null or empty password is replaced with BOGUS_PASSWORD before the
                        // command is built.
                        if (password == null || password == String.Empty)
                        {
                            password = BOGUS_PASSWORD;
                            log("vmOpen using BOGUS_PASSWORD", true);
                        }

                        string cmd = String.Format("SD:AT!M=GO={0}={1}", box, password);
                        // The logged command shows asterisks in place of the password; only cmd
                        // carries the real value.
                        log("VmOpen Send command " + String.Format("SD:AT!M=GO={0}=****", box));
                        replyPending = m_Line.SendDevSpecific(cmd);
                        if (replyPending > 0)
                        {
                            if (waitForReply())
                            {
                                string resp = VmGetResponse();
                                if (resp.Length > 0 && resp.ToUpper().StartsWith("OK"))
                                {
                                    success = true;
                                    log("VMOpen OK", true);
                                }
                            }
                            else
                            {
                                log(string.Format("VmOpen Failed for {0}", box), true);
                                if (string.IsNullOrEmpty(password))
                                    log("no password");
                            }
                        }
                        else
                        {
                            MimeVio.LineErrReturn err = (MimeVio.LineErrReturn)(uint)replyPending;
                            log(string.Format("VmOpen Request Error: {0}/0x{1}", err, Convert.ToString(replyPending, 16)));
                        }
                    }
                    else
                    {
                        log("VmOpen:  Unable to initialize VM interface", true);
                    }
                }
            }
            catch (Exception e)
            {
                log("VmOpen Error: " + e.Message, true);
            }
            // m_vmOpen takes the result on every path. A failed open of a closed box leaves it
            // closed and the count unchanged.
            m_vmOpen = success;
            if (m_vmOpen == true)
                m_vmOpenCount++;
            return success;
        }

        /// <summary>
        /// Undoes one VmOpen. Two opens give a count of 2: the first close leaves 1 and returns
        /// true without sending anything, and the second reaches 0 and sends the close command.
        /// With a count of 0 it goes to -1, which is not above 0, so the close is still sent.
        /// </summary>
        public bool VmClose()
        {
            bool success = false;
            m_vmOpenCount--;

            if (m_vmOpenCount > 0)
            {
                log("VmClose:  Leave mailbox open with open count = " + m_vmOpenCount.ToString(), true);
                return true;
            }

            try
            {
                lock (VmLock)
                {
                    string cmd = "SD:AT!M=GC";
                    log("VMClose", true);
                    replyPending = m_Line.SendDevSpecific(cmd);
                    if (replyPending > 0)
                    {
                        if (waitForReply())
                        {
                            success = true;
                            log("VMClose OK", true);
                            m_vmOpen = false;
                        }
                        else
                            log("VmClose Failed", true);
                    }
                    else
                    {
                        MimeVio.LineErrReturn err = (MimeVio.LineErrReturn)(uint)replyPending;
                        log(string.Format("VmClose Request Error: {0}/0x{1}", err, Convert.ToString(replyPending, 16)));
                    }
                }
            }
            catch (Exception e)
            {
                log("VmClose Error: " + e.Message, true);
            }
            // Whether or not the device confirmed, the box is marked closed and the count reset to
            // 0. The next VmOpen therefore sends a fresh open command.
            m_vmOpen = false; // always
            m_vmOpenCount = 0;
            return success;
        }

        /// <summary>
        /// Sends the box-count command and returns true only when the response text starts with
        /// "OK". Failures are logged and return false.
        /// </summary>
        public bool VmGetBoxCounts()
        {
            bool success = false;
            try
            {
                lock (VmLock)
                {
                    string cmd = "SD:AT!M=BI";
                    replyPending = m_Line.SendDevSpecific(cmd);
                    if (replyPending > 0)
                    {
                        if (waitForReply())
                        {
                            string resp = VmGetResponse();
                            if (resp.Length > 0 && resp.ToUpper().StartsWith("OK"))
                            {
                                success = true;
                                log("VMGetBoxCounts OK", true);
                            }
                        }
                        else
                            log("VmBoxCounts Failed", true);
                    }
                    else
                    {
                        MimeVio.LineErrReturn err = (MimeVio.LineErrReturn)(uint)replyPending;
                        log(string.Format("VmGetBoxCounts Request Error: {0}/0x{1}", err, Convert.ToString(replyPending, 16)));
                    }
                }
            }
            catch (Exception e)
            {
                log("VmGetBoxCounts Error: " + e.Message, true);
            }
            return success;
        }

        public bool VmGetBoxLists(bool ownBox)
        {
            bool success = false;
            return success;
        }

        /// <summary>
        /// Forwards to the parameterless VmGetMessageCounts overload.
        /// </summary>
        public bool VmGetMessageCounts(bool waitForResponse)
        {
            return VmGetMessageCounts();
        }

        #endregion
    }
}
