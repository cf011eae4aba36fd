/*
 * Drives a voice mail box through text commands sent on the line, and turns the text events that
 * come back into cached counts, a cached message list and queued device events. Each command
 * method takes VmLock, sends a string through m_Line.SendDevSpecific, keeps the returned request
 * id in m_vmEvtPending, waits with waitForVM and reads the reply with VmGetResponse, so the
 * commands shown here run one at a time. Data arrives separately through VmProcessEvent, which
 * fills m_vmInfo and m_vmMsgInfo and clears the m_vmInfoPending and m_vmDetailsPending flags that
 * other methods poll. VmOpen and VmClose share the m_vmOpenCount reference count, so each
 * successful open needs a matching close. Playback controls work by pressing phone keys, and the
 * last region keeps owner and client state on m_desc.
 */
namespace TorvoTix.CtiServer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading;
    using ElriNia;
    using MimeVio;

    public partial class CALTETIXDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, ILineListener, IPhoneListener, IVoiceMail
    {
        /// <summary>
        /// Parses one voice mail event of the form key=field1=field2=... and routes it by the last
        /// two characters of the key. Count events replace m_vmInfo and queue a VmMsgCount event.
        /// List rows build up m_vmMsgInfo, and a short list row closes the list and queues a
        /// VmMsgInfo event. A status change requests fresh counts. The other recognised types are
        /// only logged. Any exception, including an index past the end of a short event, is caught
        /// and logged at the bottom, so a bad event never reaches the caller.
        /// </summary>
        internal void VmProcessEvent(String evt)
        {
            try
            {
                log("VmProcessEvent: " + evt);
                // The '=' must come after at least one character, so text with no '=' or one that
                // starts with '=' is ignored without parsing.
                if (evt.IndexOf('=') > 0)
                {
                    //parse event
                    String[] s = evt.Split('=');
                    // Only keys of exactly seven characters are handled; keys of any other length
                    // are skipped without a log.
                    if (s[0].Length == 7)   //ignore OMG state change events
                    {
                        // Characters 5 and 6 of the key form the event type. For a key "abcdeXY"
                        // this gives "XY", so only a two-character constant below can ever match.
                        String eventType = s[0].Substring(5);
                        if (eventType.Equals(VM_BI))
                        {
                            VmMessageCountArgs newInfo = new VmMessageCountArgs();

                            // Fields 1 to 4 are required in a count event; int.TryParse leaves 0
                            // when a field is not a number. For "abcdeXY=5=2=B=1F=3" Count becomes
                            // 5 and ArchiveCount 2.
                            int.TryParse(s[1], out newInfo.Count);
                            int.TryParse(s[2], out newInfo.ArchiveCount);
                            // Any state field that starts with B or b marks the mailbox as in use;
                            // every other value, including an empty one, marks it idle.
                            if (s[3].ToUpper().StartsWith("B"))
                            {
                                newInfo.InUse = true;
                            }
                            else
                            {
                                newInfo.InUse = false;
                            }
                            int b = 0;
                            try
                            {
                                // The text is read in base 16. Convert.ToInt32
                                // accepts only bases 2, 8, 10 and 16 and throws on any other base
                                // or on a digit outside it. The catch then leaves the mask at 0,
                                // so no recording bits are set.
                                b = Convert.ToInt32(s[4], 16);
                            }
                            catch (Exception)
                            {
                                log("VmProcessEvent:  Unable to parse OMG recording mask " + s[4], true);
                            }
                            newInfo.Recordings = (VmRecordingMask)b;
                            // The active greeting is an optional sixth field; without it
                            // ActiveGreeting keeps its default.
                            if (s.Length > 5)
                            {
                                int.TryParse(s[5], out newInfo.ActiveGreeting);
                            }
                            // Message details are fetched when no list is cached yet. If earlier
                            // counts exist and these differ from them, CtiManager.vmAutoFetch
                            // decides instead, so a change with auto fetch off skips the fetch
                            // even when no list is cached.
                            bool getMsgDetails = (m_vmMsgInfo == null);
                            if (m_vmInfo != null)
                            {
                                // How two count sets compare is up to VmMessageCountArgs.Equals;
                                // matching counts keep the getMsgDetails value from above.
                                if (newInfo.Equals(m_vmInfo))
                                {
                                    log("VmProcessEvent: VM Counts matches expected - " + newInfo.ToString()); 
                                }
                                else
                                {
                                    log(String.Format("VmProcessEvent: VM Counts changed from {0} to {1}", m_vmInfo, newInfo));
                                    getMsgDetails = CtiManager.vmAutoFetch;
                                }
                            }
                            m_vmInfo = newInfo;                           
                            log("VmProcessEvent(VM Counts): " + m_vmInfo.ToString());
                            // Clearing this flag ends the wait in VmProcessGreetingChange, which
                            // polls it after asking for counts.
                            m_vmInfoPending = false;
                            VmEventArgs vmArgs = new VmEventArgs(DevEventType.VmMsgCount, m_vmInfo);
                            QueueEvent(new DevEventArgs(this, DevEventType.VmMsgCount, vmArgs));
                            // The fetch runs on a pool thread so that this handler returns without
                            // waiting on VmLock or on the mailbox.
                            if (getMsgDetails)
                            {
                                // Details are fetched only while a mailbox is signed in; otherwise
                                // the counts are still stored and queued, but no list is
                                // requested.
                                if (m_vmOpen)
                                {
                                    log("VmProcessEvent: Queue GetMsgDetails");
                                    ThreadPool.QueueUserWorkItem(VmGetMsgDetails, string.Empty);
                                }
                                else
                                {
                                    log("VmProcessEvent: Skip GetMsgDetails with mailbox not open");
                                }
                                
                            }
                        }
                        else if (eventType.Equals(VM_AG))
                        {
                            int greeting;
                            // The greeting number in field 2 is parsed only to decide whether to
                            // log it; the cached ActiveGreeting is not changed here.
                            if (int.TryParse(s[2], out greeting))
                            {
                                log("VmProcessEvent:  Active greeting has been set to " + s[2], true);
                            }
                        }
                        else if (eventType.Equals(VM_MD))
                        {
                            log("VmProcessEvent:  Message delete " + s[2], true);
                        }
                        else if (eventType.Equals(VM_ML))
                        {
                            // A full list row has at least seven fields. A shorter one marks the
                            // end of the list and triggers publishing of the rows gathered so far.
                            if(s.Length < 7)  //mailbox, msgNo, status, arrivalTime,ani,name,length
                            {
                                log("VmProcessEvent:  End of message list", true);
                                if (m_vmMsgInfo != null)
                                {
                                    VmMessageArgs msgArgs = new VmMessageArgs();
                                    msgArgs.MsgCount = m_vmMsgInfo.Count;
                                    // Rows are sorted by message number through a SortedList. The
                                    // replace-or-add step below keeps numbers unique in the cached
                                    // list, which SortedList.Add needs because it throws on a
                                    // repeated key.
                                    SortedList<int, VmMessageInfo> tmpMessages = new SortedList<int, VmMessageInfo>();
                                    foreach (VmMessageInfo done in m_vmMsgInfo)
                                    {
                                        tmpMessages.Add(done.MessageNo, done);
                                    }
                                    // The cached list is replaced by the sorted copy, so later
                                    // lookups and the published array are in ascending message
                                    // number order.
                                    m_vmMsgInfo = new List<VmMessageInfo>(tmpMessages.Values);

                                    msgArgs.Messages = m_vmMsgInfo.ToArray();
                                    VmEventArgs vmArgs2 = new VmEventArgs(DevEventType.VmMsgInfo, msgArgs);
                                    QueueEvent(new DevEventArgs(this, DevEventType.VmMsgInfo, vmArgs2));
                                }
                                // Cleared even when no rows arrived, so VmGetAllMessageInfo stops
                                // waiting on an empty mailbox.
                                m_vmDetailsPending = false;
                            }
                            else
                            {
                                VmMessageInfo vmInfo = new VmMessageInfo();
                                int.TryParse(s[1], out vmInfo.MessageNo);
                                if (!String.IsNullOrEmpty(s[2]))
                                {
                                    // Only the first letter of the status counts: N or n marks the
                                    // message unread. Any other letter marks it read, and an empty
                                    // status leaves the default.
                                    vmInfo.IsUnread = s[2].ToUpper()[0] == 'N';
                                }
                                if (!String.IsNullOrEmpty(s[3]))
                                {
                                    // The time must be exactly ten digits: two-digit year, month,
                                    // day, hour and minute, read as local time. A failed parse is
                                    // logged and leaves MessageTime at its default.
                                    if (!DateTime.TryParseExact(s[3], "yyMMddHHmm", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeLocal, out vmInfo.MessageTime))
                                    {
                                        log(String.Format("OnVmMessageInfo:  Unable to parse message time {0}", s[3]));
                                    }
                                }
                                if (!String.IsNullOrEmpty(s[4]))
                                {
                                    vmInfo.CallerID = s[4];
                                    // A caller id of "000" stands for no number and is stored as
                                    // empty. Ids longer than CtiManager.dialPlanLen go through
                                    // getDisplayableNumber, while shorter ids are kept as sent.
                                    if (vmInfo.CallerID.Equals("000"))//CALTETIX provided empty cnam info
                                    {
                                        vmInfo.CallerID = String.Empty;
                                    }
                                    else
                                    {
                                        if (vmInfo.CallerID.Length > CtiManager.dialPlanLen)
                                        {
                                            vmInfo.CallerID = getDisplayableNumber(vmInfo.CallerID);
                                        }
                                    }
                                }
                                if (!String.IsNullOrEmpty(s[5]))
                                {
                                    vmInfo.CallerName = s[5].Trim();
                                }
                                // Field 6 is the message length; a value that is not a number
                                // gives 0.
                                int.TryParse(s[6], out vmInfo.Length);

                                // Fields 7 to 10 describe where the message came from and are read
                                // only if present, each one depending on the one before it. Their
                                // time and caller id follow the same rules as fields 3 and 4.
                                if (s.Length > 7)
                                {
                                    if (!String.IsNullOrEmpty(s[7]))
                                    {
                                        if (!DateTime.TryParseExact(s[7], "yyMMddHHmm", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeLocal, out vmInfo.OriginTime))
                                        {
                                            log(String.Format("OnVmMessageInfo:  Unable to parse message time {0}", s[7]));
                                        }
                                    }
                                    if (s.Length > 8)
                                    {
                                        if (!String.IsNullOrEmpty(s[8]))
                                        {
                                            vmInfo.OriginCallerID = s[8];
                                            if (vmInfo.OriginCallerID.Equals("000"))//CALTETIX provided empty cnam info
                                            {
                                                vmInfo.OriginCallerID = String.Empty;
                                            }
                                            else
                                            {
                                                if (vmInfo.OriginCallerID.Length > CtiManager.dialPlanLen)
                                                {
                                                    vmInfo.OriginCallerID = getDisplayableNumber(vmInfo.OriginCallerID);
                                                }
                                            }
                                            
                                        }
                                        if (s.Length > 9)
                                        {
                                            vmInfo.OriginCallerName = s[9].Trim();
                                            if (s.Length > 10)
                                            {
                                                int.TryParse(s[10], out vmInfo.OriginLength);
                                            }
                                        }
                                    }
                                }
                                // The first row after VmGetAllMessageInfo or VmClose has set the
                                // list to null starts a new list.
                                if (m_vmMsgInfo == null)
                                {
                                    log("VmProcessEvent: Create new msg list");
                                    m_vmMsgInfo = new List<VmMessageInfo>();
                                }
                                bool isAdd = true;
                                // A row for a number already in the list replaces that entry
                                // rather than adding a second one, which keeps message numbers
                                // unique.
                                for (int i = 0; i < m_vmMsgInfo.Count; i++)
                                {
                                    if (m_vmMsgInfo[i].MessageNo == vmInfo.MessageNo)
                                    {
                                        m_vmMsgInfo[i] = vmInfo;
                                        isAdd = false;
                                        log("VmProcessEvent: Replace msg details for msgNo " + vmInfo.MessageNo.ToString());
                                        break;
                                    }
                                }
                                if (isAdd)
                                {
                                    m_vmMsgInfo.Add(vmInfo);
                                }
                                log(String.Format("VmProcessEvent: Add {0} to msg list with count = {1}", vmInfo, m_vmMsgInfo.Count));
                            }
                        }
                        else if (eventType.Equals(VM_MN))
                        {
                            log("VmProcessEvent:  Message new " + s[2], true);
                        }
                        else if (eventType.Equals(VM_MS))
                        {
                            log("VmProcessEvent:  Message archived " + s[2], true);
                        }
                        else if (eventType.Equals(VM_SC))
                        {
                            log("VmProcessEvent:  Status change for mailbox " + s[1], true);
                            if(m_vmOpen)
                            {
                                log("VmProcessEvent: Queue GetMsgCounts");
                                ThreadPool.QueueUserWorkItem(VmGetMsgCounts, string.Empty);
                            }
                                
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a bad event never stops the caller that
                // feeds events in.
                log("VmProcessEvent Error: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Changes the active greeting of a mailbox given in a VmGreetingArgs state object, and is
        /// shaped to run as a pool work item. It opens the box, reads the counts, waits until the
        /// mailbox is idle, sets the greeting if it differs, then closes the box. Calls are
        /// serialised through VmGreetLock, which is set again on every exit, including after an
        /// exception.
        /// </summary>
        internal void VmProcessGreetingChange(object state)
        {
            try
            {
                log("VmProcessGreetingChange:  Wait for signal");
                // Waits at most 30 minutes for the previous greeting change; after a timeout the
                // change goes ahead anyway.
                VmGreetLock.WaitOne(TimeSpan.FromMinutes(30));  //only one at a time
                log("VmProcessGreetingChange:  Got signal or timeout");
                // A state object that is not a VmGreetingArgs gives null, so the VmOpen call below
                // throws, and the outer catch logs it.
                VmGreetingArgs vmInfo = state as VmGreetingArgs;

                int pendCount = 0;
                bool doWait = true;
                bool doChange = true;
                
                DateTime startTime = DateTime.Now;

                // VmOpen raises m_vmOpenCount, and the VmClose at the end lowers it again. A
                // mailbox that was already signed in therefore stays open afterwards.
                VmOpen(vmInfo.Mailbox, vmInfo.Password);
                
                // The counts come back through VmProcessEvent, which clears m_vmInfoPending. The
                // poll below allows 10 × 100 ms, about one second, for that to happen before it
                // uses whatever m_vmInfo holds.
                if (VmGetMessageCounts())
                {
                    pendCount = 10;
                    while (m_vmInfoPending && pendCount > 0)
                    {
                        Thread.Sleep(100);
                        pendCount--;
                    }
                    // Without any counts there is nothing to judge the mailbox by, so the change
                    // is attempted right away.
                    if (m_vmInfo != null)
                    {
                        doWait = m_vmInfo.InUse;
                        // If the wanted greeting is already active, both the wait and the change
                        // are skipped, and the method only closes the mailbox.
                        if (m_vmInfo.ActiveGreeting == vmInfo.GreetingNumber)
                        {
                            log("VmProcessGreetingChange:  Active Greeting is already set", true);
                            doWait = false;
                            doChange = false;
                        }
                        else if (doWait)
                        {
                            log("VmProcessGreetingChange:  Mailbox is in use.  Must wait...", true);
                        }
                        else
                        {
                            // An idle mailbox that had an event less than a second ago is still
                            // treated as busy, so the change waits until events settle.
                            TimeSpan timeBetweenEvents = DateTime.Now.Subtract(m_vmLastEventTime);
                            if (timeBetweenEvents.TotalSeconds < 1)
                            {
                                doWait = true;
                            }
                        }
                    }
                    else
                    {
                        doWait = false;
                    }
                    
                }
                else
                {
                    doWait = false;
                    log("CaltetixDevice.VmProcessGreeting unable to get Box/Msg Info", true);
                }
                // Each pass sleeps one second. The loop exits once the mailbox is idle and at
                // least a second has passed since the last event. pendCount drops from 1800 and
                // the loop breaks when it goes below 0, so the wait lasts at most about 1801
                // seconds.
                pendCount = 1800;  //1 second*1800 = 30 minutes
                while (doWait)
                {
                    //wait for message playing/recording to be complete
                    Thread.Sleep(1000);
                    // m_vmInfo is read fresh on each pass because VmProcessEvent replaces it with
                    // each count event.
                    doWait = m_vmInfo.InUse;
                    TimeSpan timeBetweenEvents = DateTime.Now.Subtract(m_vmLastEventTime);
                    if (!doWait)
                    {
                        doWait = timeBetweenEvents.TotalSeconds < 1;
                    }
                    pendCount--;
                    if (pendCount < 0)
                    {
                        break;
                    }
                }
                // doWait is still true only if the time limit ran out; then the greeting is left
                // unchanged.
                if (doWait)
                {
                    log("VmProcessGreetingChange:  Unable to get idle mailbox to change greeting");
                }
                else if (doChange)
                {
                    VmSetActiveGreeting(vmInfo.GreetingNumber);
                }
                // Closes on every path that reaches this point, whether or not the greeting was
                // set.
                VmClose();
                TimeSpan elapsedTime = DateTime.Now.Subtract(startTime);
                log("CaltetixDevice.VmProcessGreeting took " + elapsedTime.ToString(), true);
            }
            catch (Exception ex)
            {
                log("VmProcessGreetingChange Error: " + ex.Message, true);
            }
            // Sits outside the try so that the next queued greeting change is released even after
            // an error.
            VmGreetLock.Set();
        }

        /// <summary>
        /// Sends the shutdown command under VmLock and waits for it to complete. It returns true
        /// only if waitForVM succeeds. m_vmAvail is cleared whatever the outcome, so VmIsAvailable
        /// reports false afterwards.
        /// </summary>
        internal Boolean VmShutdown()
        {
            Boolean retVal = false;
            String cmd = "SD:AT!M=GE";
            LineErrReturn errRtn;
            Boolean taken = false;
            try
            {
                Monitor.Enter(VmLock, ref taken);
                // A positive result is the request id that waitForVM waits on. Zero or less is an
                // error code, and is logged below.
                m_vmEvtPending = m_Line.SendDevSpecific(cmd);
                if (m_vmEvtPending > 0)
                {
                    if (waitForVM(VM_TIMEOUT))
                    {
                        log("VmShutdown OK", true);
                        retVal = true;
                    }
                    else
                    {
                        log("VmShutdown Failed", true);
                    }
                }
                else
                {
                    // The error value is reinterpreted as unsigned to look up its LineErrReturn
                    // name, and is logged in hex beside it.
                    errRtn = (LineErrReturn)(uint)m_vmEvtPending;
                    log(String.Format("VmShutdown Request Error: {0}/0x{1}", errRtn, Convert.ToString(m_vmEvtPending, 16)), true);
                }
            }
            finally
            {
                // Ensure that the lock is released.
                if (taken)
                    Monitor.Exit(VmLock);
            }
            // Set outside the lock and after the finally, so it happens even when the command
            // failed.
            m_vmAvail = false;
            return retVal;
        }

        #region IVoiceMail implementation

        public bool VmIsAvailable
        {
            get
            {
                return (m_vmAvail);
            }
        }

        public bool VmIsSignedIn
        {
            get
            {
                return (m_vmOpen);
            }
        }

        List<string> IVoiceMail.VmGreetingNames
        {
            get
            {
                return _greetingNames;
            }
        }

        /// <summary>
        /// Signs in to a mailbox under VmLock and returns whether the mailbox is open afterwards.
        /// If the mailbox is already open, no command is sent and the result is true. Each true
        /// result raises m_vmOpenCount, so every successful call needs a matching VmClose. A
        /// request that cannot be sent or that times out leaves the result false.
        /// </summary>
        public Boolean VmOpen(String box, String password)
        {
            // Starting from the current open state lets a call on an open mailbox return true
            // without sending anything.
            Boolean retVal = m_vmOpen;
            String cmd, rsp;
            LineErrReturn errRtn;
            Boolean taken = false;
            try
            {
               
                Monitor.Enter(VmLock, ref taken);
                // VmInitialize runs first on every call. The else branch below logs an
                // initialisation failure, and it is reached both when initialisation fails and
                // when the mailbox is already open.
                if (VmInitialize() && !m_vmOpen)
                {
                    // A null or empty password is replaced by BOGUS_PASSWORD, so the command
                    // always carries a password field.
                    if (password == null || password == String.Empty)
                    {
                        password = BOGUS_PASSWORD;
                        log("vmOpen using BOGUS_PASSWORD", true);
                    }
                    cmd = String.Format("SD:AT!M=GO={0}={1}", box, password);
                    // The logged copy hides the password; only the box number appears in the log.
                    log(String.Format("VmOpen Send command SD:AT!M=GO={0}=****", box));
                    m_vmEvtPending = m_Line.SendDevSpecific(cmd);
                    if (m_vmEvtPending > 0)
                    {

                        if (waitForVM(VM_TIMEOUT))
                        {
                            rsp = VmGetResponse();
                            if (rsp.Length > 0)
                            {
                                if (rsp.ToUpper().StartsWith("OK"))
                                {
                                    retVal = true;
                                    log("VMOpen OK", true);
                                }

                                else
                                {
                                    // A reply other than OK may come from a mailbox that is
                                    // already signed in. A successful count request is then taken
                                    // as proof that it is open. VmGetMessageCounts takes VmLock
                                    // again on this thread, which Monitor allows because it is
                                    // reentrant.
                                    log("VMOpen failed: Checking if already open");
                                    retVal = VmGetMessageCounts();
                                }
                            }
                        }
                        else
                        {
                            log(String.Format("VmOpen Failed for {0}", box), true);
                            if (String.IsNullOrEmpty(password))
                            {
                                log("no password");
                            }
                        }
                    }
                    else
                    {
                        errRtn = (LineErrReturn)(uint)m_vmEvtPending;
                        log(String.Format("VmOpen Request Error: {0}/0x{1}", errRtn, Convert.ToString(m_vmEvtPending, 16)));
                    }
                }
                else
                {
                    log("VmOpen:  Unable to initialize VM interface", true);
                }
            }
            catch (Exception ex)
            {
                log("VmOpen Error: " + ex.Message, true);
            }
            finally
            {
                // Ensure that the lock is released.
                if (taken)
                    Monitor.Exit(VmLock);
            }
            // m_vmOpen is set from the result even after an exception, which leaves it false
            // unless it started true.
            m_vmOpen = retVal;
            if (m_vmOpen)
            {
                m_vmOpenCount++;
            }
            return retVal;
        }

        /// <summary>
        /// Lowers the open count and sends the close command only when no other opener remains. For
        /// two opens the count goes 2 → 1 and the call returns true at once; the next close goes 1
        /// → 0 and sends the command. Once the command stage is reached, the mailbox is marked
        /// closed and the count is reset to zero whatever the outcome.
        /// </summary>
        public Boolean VmClose()
        {
            Boolean taken = false;
            Boolean retVal = false;
            String cmd;
            LineErrReturn errRtn;

            try
            {
                // A close with the count already at 0 drops to -1, falls into the else branch and
                // is reset to 0 there.
                m_vmOpenCount--;
                if (m_vmOpenCount > 0)
                {
                    log("VmClose:  Leave mailbox open with open count = " + m_vmOpenCount, true);
                    return true;
                }
                else
                {
                    m_vmOpenCount = 0;
                    // The cached message list belongs to the signed-in mailbox, so it is dropped
                    // before sign-out, and the next list starts fresh.
                    m_vmMsgInfo = null; //clear this when they sign out

                    Monitor.Enter(VmLock, ref taken);
                    cmd = "SD:AT!M=GC";
                    m_vmEvtPending = m_Line.SendDevSpecific(cmd);
                    if (m_vmEvtPending > 0)
                    {
                        if (waitForVM(VM_TIMEOUT))
                        {
                            retVal = true;
                            log("VMClose OK", true);
                            m_vmOpen = false;
                        }
                        else
                        {
                            log("VmClose Failed", true);
                        }
                    }
                    else
                    {
                        errRtn = (LineErrReturn)(uint)m_vmEvtPending;
                        log(String.Format("VmClose Request Error: {0}/0x{1}", errRtn, Convert.ToString(m_vmEvtPending, 16)));
                    }
                }
            }
            catch (Exception ex)
            {
                log("VmClose Error: " + ex.Message, true);
            }
            finally
            {
                // Ensure that the lock is released.
                if (taken)
                    Monitor.Exit(VmLock);
            }
            // Not reached by the early return above, so a close that leaves other openers keeps
            // m_vmOpen and the count as they are.
            m_vmOpen = false;
            m_vmOpenCount = 0;
            return retVal;
        }

        /// <summary>
        /// Sends the same count request as VmGetMessageCounts but does not set m_vmInfoPending. It
        /// returns true only for a reply starting with OK; the counts themselves arrive later
        /// through VmProcessEvent.
        /// </summary>
        public Boolean VmGetBoxCounts()
        {
            Boolean retVal = false;
            String cmd, rsp;
            LineErrReturn errRtn;
            Boolean taken = false;
            try
            {
                Monitor.Enter(VmLock, ref taken);
                cmd = "SD:AT!M=BI";
                m_vmEvtPending = m_Line.SendDevSpecific(cmd);
                if (m_vmEvtPending > 0)
                {
                    if (waitForVM(VM_TIMEOUT))
                    {
                        rsp = VmGetResponse();
                        if (rsp.Length > 0)
                        {
                            if (rsp.ToUpper().StartsWith("OK"))
                            {
                                retVal = true;
                                log("VMGetBoxCounts OK", true);
                            }
                        }
                    }
                    else
                    {
                        log("VmBoxCounts Failed", true);
                    }
                }
                else
                {
                    errRtn = (LineErrReturn)(uint)m_vmEvtPending;
                    log(String.Format("VmGetBoxCounts Request Error: {0}/0x{1}", errRtn, Convert.ToString(m_vmEvtPending, 16)));
                }
            }
            catch (Exception ex)
            {
                log("VmGetBoxCounts Error: " + ex.Message, true);
            }
            finally
            {
                // Ensure that the lock is released.
                if (taken)
                    Monitor.Exit(VmLock);
            }
            return retVal;
        }


        /// <summary>
        /// Box lists are not available here; the call always returns false.
        /// </summary>
        public Boolean VmGetBoxLists(Boolean ownBox)
        {
            return false;
        }

        /// <summary>
        /// Requests count/active greeting for currently signed-in mailbox.
        /// </summary>
        /// <param name="waitForResponse">Ignored, always waits for response for CaltetixDevice</param>
        public Boolean VmGetMessageCounts(Boolean waitForResponse)
        {
            return VmGetMessageCounts();
        }


        /// <summary>
        /// Requests the counts of the signed-in mailbox under VmLock and returns true for a reply
        /// starting with OK. The counts arrive asynchronously through VmProcessEvent, which clears
        /// m_vmInfoPending when they land.
        /// </summary>
        public Boolean VmGetMessageCounts()
        {
            Boolean retVal = false;
            String cmd, rsp;
            LineErrReturn errRtn;
            Boolean taken = false;
            try
            {
                Monitor.Enter(VmLock, ref taken);
                log("VmGetMessageCounts (BoxInfo)");
                cmd = "SD:AT!M=BI";
                m_vmEvtPending = m_Line.SendDevSpecific(cmd);
                if (m_vmEvtPending > 0)
                {
                    // Set before the wait so that a count event arriving during the wait can clear
                    // it. Every failure path below clears it again, because no count event will
                    // follow.
                    m_vmInfoPending = true;
                    if (waitForVM(VM_TIMEOUT))
                    {
                        rsp = VmGetResponse();
                        if (rsp.Length > 0)
                        {
                            if (rsp.ToUpper().StartsWith("OK"))
                            {
                                retVal = true;
                                log("VMGetMessageCounts OK");
                            }
                            else
                            {
                                m_vmInfoPending = false;
                            }
                        }
                        else
                        {
                            m_vmInfoPending = false;
                        }
                    }
                    else
                    {
                        log("VmMessageCounts Failed");
                        m_vmInfoPending = false;
                    }
                }
                else
                {
                    errRtn = (LineErrReturn)(uint)m_vmEvtPending;
                    log(String.Format("VmGetMessageCounts Request Error: {0}/0x{1}", errRtn, Convert.ToString(m_vmEvtPending, 16)));
                }
            }
            catch (Exception ex)
            {
                log("VmGetMessageCounts Error: " + ex.Message, true);
            }
            finally
            {
                // Ensure that the lock is released.
                if (taken)
                    Monitor.Exit(VmLock);
            }

            return retVal;
        }

        /// <summary>
        /// Drops the cached entry for msgNo, so a stale copy does not stay in the list, then
        /// requests that message through the string overload with the number converted by
        /// VmConvertMsgNo. A number not in the cache is simply requested.
        /// </summary>
        public bool VmGetMessageInfo(int msgNo)
        {
            if (m_vmMsgInfo != null)
            {
                for (int i = 0; i < m_vmMsgInfo.Count; i++ )
                {
                    if(m_vmMsgInfo[i].MessageNo == msgNo)
                    {
                        // Removing while iterating is safe here only because the loop stops right
                        // after the removal.
                        m_vmMsgInfo.RemoveAt(i);
                        break;
                    }
                }
            }
            log(String.Format("VmGetMessageInfo({0})", msgNo));
            return VmGetMessageInfo(VmConvertMsgNo(msgNo));
        }

        public bool VmGetAllMessageInfo(bool waitForResponse)
        {
            return VmGetAllMessageInfo();
        }

        /// <summary>
        /// Waits for any earlier list transfer to finish, then clears the cache and requests every
        /// message. The wait polls once a second and gives up once more than VM_TIMEOUT
        /// milliseconds have passed since m_vmLastEventTime.
        /// </summary>
        public bool VmGetAllMessageInfo()
        {

            m_vmLastEventTime = DateTime.Now;
            // The end-of-list row in VmProcessEvent clears m_vmDetailsPending and ends this loop
            // early.
            while (m_vmDetailsPending)
            {
                Thread.Sleep(1000);
                TimeSpan timeBetweenEvents = DateTime.Now.Subtract(m_vmLastEventTime);
                if (timeBetweenEvents.TotalMilliseconds > VM_TIMEOUT)
                {
                    break;
                }
            }
            // With the cache cleared, the first list row makes a new list, so messages that have
            // gone away do not carry over.
            m_vmMsgInfo = null;
            return VmGetMessageInfo("ALL");
        }

        /// <summary>
        /// Switches mailboxes by closing any open one and opening the new one. If the open count is
        /// above one, VmClose only lowers it, the mailbox stays open, and VmOpen then sends nothing
        /// and returns true.
        /// </summary>
        public Boolean VmSetBox(String box, String password)
        {
            if (m_vmOpen)
            {
                VmClose();
            }
            return VmOpen(box, password);
        }

        /// <summary>
        /// Call and message recording are not offered here; these five methods always return false.
        /// </summary>
        public Boolean VmSetCallRecordingBox(String box)
        {
            return false;
        }

        public Boolean VmStartCallRecording()
        {
            return false;
        }

        public Boolean VmStopCallRecording()
        {
            return false;
        }

        public Boolean VmStartMessageRecording(Boolean guidanceMsg, String box)
        {
            return false;
        }

        public Boolean VmStopMessageRecording()
        {
            return false;
        }

        /// <summary>
        /// Stops playback by pressing Clear and dropping the voice mail call if there is one. It
        /// returns true whenever a message was playing, whether or not a call was dropped.
        /// </summary>
        public Boolean VmCancel()
        {
            Boolean retVal = false;
            if (m_vmPlaying)
            {
                KeyPress(ButtonIds.Clear);
                if (m_vmCall != null)
                {
                    drop(m_vmCall);
                }
                retVal = true;
            }
            else
            {
                log("VmCancel:  Ignore when not playing message", true);
            }
            return retVal;
        }

        /// <summary>
        /// Pause and VmRestart press the same Pause key, and m_vmPaused records which state that
        /// key left playback in. Pause works only while playing and not already paused.
        /// </summary>
        public Boolean VmPause()
        {
            Boolean retVal = false;
            if (m_vmPlaying && !m_vmPaused)
            {
                KeyPress(ButtonIds.Pause);
                retVal = true;
                m_vmPaused = true;
            }
            else
            {
                log("VmPause:  Ignore when message not playing or paused", true);
            }
            return retVal;
        }

        /// <summary>
        /// Resumes only when paused during playback, by pressing the Pause key a second time.
        /// </summary>
        public Boolean VmRestart()
        {
            Boolean retVal = false;
            if (m_vmPlaying && m_vmPaused)
            {
                KeyPress(ButtonIds.Pause);
                retVal = true;
                m_vmPaused = false;
            }
            else
            {
                log("VmRestart:  Ignore when message is not playing and paused", true);
            }
            return retVal;
        }

        /// <summary>
        /// Deletes a message on the server, then, if both caches exist, updates the cached counts
        /// from the removed entry's flags. Each count is lowered only when it is above zero. For an
        /// unread urgent message with Count 3 and UrgentCount 1, the result is Count 2 and
        /// UrgentCount 0.
        /// </summary>
        public Boolean VmDeleteMessage(int msgNo)
        {
            Boolean retVal = false;
            String cmd, rsp;
            Boolean didFind;
            int i;
            LineErrReturn errRtn;
            Boolean taken = false;
            try
            {
                Monitor.Enter(VmLock, ref taken);
                cmd = "SD:AT!M=MD=" + VmConvertMsgNo(msgNo);
                log(String.Format("VmDeleteMessage({0}) cmd = {1}", msgNo, cmd), true);
                m_vmEvtPending = m_Line.SendDevSpecific(cmd);
                if (m_vmEvtPending > 0)
                {
                    if (waitForVM(VM_TIMEOUT))
                    {
                        rsp = VmGetResponse();
                        if (rsp.Length > 0)
                        {
                            if (rsp.ToUpper().StartsWith("OK"))
                            {
                                retVal = true;
                                log("VmDeleteMessage OK", true);
                                //update local message info
                                if (m_vmMsgInfo != null && m_vmInfo != null)
                                {
                                    // A message that is not in the cached list leaves the counts
                                    // unchanged; only a log line records the miss.
                                    didFind = false;
                                    log("VmDeleteMessage: Look for match in list of " + m_vmMsgInfo.Count);
                                    for (i = 0; i < m_vmMsgInfo.Count; i++)
                                    {
                                        if (m_vmMsgInfo[i].MessageNo == msgNo)
                                        {
                                            if (m_vmMsgInfo[i].IsArchived)
                                            {
                                                if (m_vmInfo.ArchiveCount > 0)
                                                {
                                                    m_vmInfo.ArchiveCount--;
                                                    log("VmDeleteMessage: reduce ArchiveCount to " + m_vmInfo.ArchiveCount);
                                                }
                                            }
                                            if (m_vmMsgInfo[i].IsUrgent)
                                            {
                                                if (m_vmInfo.UrgentCount > 0)
                                                {
                                                    m_vmInfo.UrgentCount--;
                                                    log("VmDeleteMessage: reduce UrgentCount to " + m_vmInfo.UrgentCount);
                                                }
                                            }
                                            if (m_vmMsgInfo[i].IsUnread)
                                            {
                                                if (m_vmInfo.Count > 0)
                                                {
                                                    m_vmInfo.Count--;
                                                    log("VmDeleteMessage: reduce unread count to " + m_vmInfo.Count);
                                                }
                                            }
                                            m_vmMsgInfo.RemoveAt(i);
                                            didFind = true;
                                            break;
                                        }
                                    }
                                    if (!didFind)
                                    {
                                        log("VmDeleteMessage: Unable to find details for msg " + msgNo);
                                    }
                                }
                                else
                                {
                                    log("VmDeleteMessage: No message details available");
                                }
                            }
                        }
                    }
                    else
                    {
                        log("VmDeleteMessage Failed", true);
                    }
                }
                else
                {
                    errRtn = (LineErrReturn)(uint)m_vmEvtPending;
                    log(String.Format("VmDeleteMessage Request Error: {0}/0x{1}", errRtn, Convert.ToString(m_vmEvtPending, 16)));
                }
            }
            catch (Exception ex)
            {
                log("VmDeleteMessage Error: " + ex.Message, true);
            }
            finally
            {
                // Ensure that the lock is released.
                if (taken)
                    Monitor.Exit(VmLock);
            }
            return retVal;
        }

        /// <summary>
        /// Starts playback of one message. The playing flag is set only on an OK reply, and that
        /// flag gates VmCancel, VmPause and VmRestart. Any earlier pause state is cleared.
        /// </summary>
        public Boolean VmPlayMessage(int msgNo)
        {
            Boolean retVal = false;
            String cmd, rsp;
            LineErrReturn errRtn;
            Boolean taken = false;
            try
            {
                Monitor.Enter(VmLock, ref taken);
                cmd = "SD:AT!M=PS=" + VmConvertMsgNo(msgNo);
                log(String.Format("VmPlayMessage({0}) cmd = {1}", msgNo, cmd), true);
                m_vmEvtPending = m_Line.SendDevSpecific(cmd);
                if (m_vmEvtPending > 0)
                {
                    if (waitForVM(VM_TIMEOUT))
                    {
                        rsp = VmGetResponse();
                        if (rsp.Length > 0)
                        {
                            if (rsp.ToUpper().StartsWith("OK"))
                            {
                                retVal = true;
                                log("VMPlayMessage OK", true);
                                m_vmPlaying = true;
                                m_vmPaused = false;
                            }
                        }
                    }
                    else
                    {
                        log("VmPlayMessage Failed", true);
                    }
                }
                else
                {
                    errRtn = (LineErrReturn)(uint)m_vmEvtPending;
                    log(String.Format("VmPlayMessage Request Error: {0}/0x{1}", errRtn, Convert.ToString(m_vmEvtPending, 16)));
                }
            }
            catch (Exception ex)
            {
                log("VmPlayMessage Error: " + ex.Message, true);
            }
            finally
            {
                // Ensure that the lock is released.
                if (taken)
                    Monitor.Exit(VmLock);
            }
            return retVal;
        }

        /// <summary>
        /// Presses the forward skip key once per unit of the step's numeric value. A value of 0 or
        /// below presses nothing. The result is always true because key presses are not checked.
        /// </summary>
        public Boolean VmFastForward(SkipStep step)
        {
            int steps = (int)step;
            for (int i = 0; i < steps; i++)
            {
                KeyPress(ButtonIds.FwdSkip);
            }
            return true;
        }

        /// <summary>
        /// The same as VmFastForward, but with the reverse skip key.
        /// </summary>
        public Boolean VmRewind(SkipStep step)
        {
            int steps = (int)step;
            for (int i = 0; i < steps; i++)
            {
                KeyPress(ButtonIds.RevSkip);
            }
            return true;
        }

        /// <summary>
        /// Marks a message read on the server, then moves it in the cache from the unread count to
        /// the archive count. For an unread message with Count 3 and ArchiveCount 1, this gives
        /// Count 2 and ArchiveCount 2. A message that is already read only has its flags set again.
        /// </summary>
        public Boolean VmSetMessageRead(int msgNo)
        {
            Boolean retVal = false;
            String cmd, rsp;
            int i;
            LineErrReturn errRtn;
            Boolean taken = false;
            try
            {
                Monitor.Enter(VmLock, ref taken);
                cmd = "SD:AT!M=MS=" + VmConvertMsgNo(msgNo);
                log(String.Format("VmSetMessageRead({0}) cmd = {1}", msgNo, cmd), true);
                m_vmEvtPending = m_Line.SendDevSpecific(cmd);
                if (m_vmEvtPending > 0)
                {
                    m_vmInfoPending = true;
                    if (waitForVM(VM_TIMEOUT))
                    {
                        rsp = VmGetResponse();
                        if (rsp.Length > 0)
                        {
                            if (rsp.ToUpper().StartsWith("OK"))
                            {
                                retVal = true;
                                log("VmSetMessageRead OK", true);
                                //update local message info
                                if (m_vmMsgInfo != null && m_vmInfo != null)
                                {
                                    for (i = 0; i < m_vmMsgInfo.Count; i++)
                                    {
                                        if (m_vmMsgInfo[i].MessageNo == msgNo)
                                        {
                                            // Counts are moved only when the cached flag shows
                                            // unread, so a repeated call does not count the same
                                            // message twice.
                                            if (m_vmMsgInfo[i].IsUnread)
                                            {
                                                m_vmInfo.ArchiveCount++;
                                                m_vmInfo.Count--;
                                                log("VmSetMessageRead: Unjust counts to " + m_vmInfo.ToString());
                                            }
                                            m_vmMsgInfo[i].IsArchived = true;
                                            m_vmMsgInfo[i].IsUnread = false;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        log("VmSetMessageRead Failed", true);
                    }
                }
                else
                {
                    errRtn = (LineErrReturn)(uint)m_vmEvtPending;
                    log(String.Format("VmSetMessageRead Request Error: {0}/0x{1}", errRtn, Convert.ToString(m_vmEvtPending, 16)));
                }
            }
            catch (Exception ex)
            {
                log("VmSetMessageRead Error: " + ex.Message, true);
            }
            finally
            {
                // Ensure that the lock is released.
                if (taken)
                    Monitor.Exit(VmLock);
            }
            return retVal;
        }

        /// <summary>
        /// The reverse of VmSetMessageRead. On OK, a cached archived message moves from the archive
        /// count back to the unread count, and its flags are set to unread.
        /// </summary>
        public Boolean VmSetMessageUnread(int msgNo)
        {
            Boolean retVal = false;
            String cmd, rsp;
            int i;
            LineErrReturn errRtn;
            Boolean taken = false;
            try
            {
                Monitor.Enter(VmLock, ref taken);
                cmd = "SD:AT!M=MN=" + VmConvertMsgNo(msgNo);
                log(String.Format("VmSetMessageUnread({0}) cmd = {1}", msgNo, cmd), true);
                m_vmEvtPending = m_Line.SendDevSpecific(cmd);
                if (m_vmEvtPending > 0)
                {
                    m_vmInfoPending = true;
                    if (waitForVM(VM_TIMEOUT))
                    {
                        rsp = VmGetResponse();
                        if (rsp.Length > 0)
                        {
                            if (rsp.ToUpper().StartsWith("OK"))
                            {
                                retVal = true;
                                log("VmSetMessageUnread OK", true);
                                //update local message info
                                if (m_vmMsgInfo != null && m_vmInfo != null)
                                {
                                    for (i = 0; i < m_vmMsgInfo.Count; i++)
                                    {
                                        if (m_vmMsgInfo[i].MessageNo == msgNo)
                                        {
                                            // Only a message flagged archived in the cache changes
                                            // the counts; the flags below are set in every case.
                                            if (m_vmMsgInfo[i].IsArchived)
                                            {
                                                m_vmInfo.ArchiveCount--;
                                                m_vmInfo.Count++;
                                                log("VmSetMessageRead: Unjust counts to " + m_vmInfo.ToString());
                                            }
                                            m_vmMsgInfo[i].IsArchived = false;
                                            m_vmMsgInfo[i].IsUnread = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        log("VmSetMessageUnread Failed", true);
                    }
                }
                else
                {
                    errRtn = (LineErrReturn)(uint)m_vmEvtPending;
                    log(String.Format("VmSetMessageUnread Request Error: {0}/0x{1}", errRtn, Convert.ToString(m_vmEvtPending, 16)));
                }
            }
            catch (Exception ex)
            {
                log("VmSetMessageUnread Error: " + ex.Message, true);
            }
            finally
            {
                // Ensure that the lock is released.
                if (taken)
                    Monitor.Exit(VmLock);
            }
            return retVal;
        }

        /// <summary>
        /// Bulk read and unread changes are not offered; both calls return false without sending
        /// anything.
        /// </summary>
        public Boolean VmSetAllMessagesRead()
        {
            return false;
        }

        public Boolean VmSetAllMessagesUnread()
        {
            return false;
        }

        /// <summary>
        /// The TSP's voice mail commands have no message transfer, so, as with the two above,
        /// the request is refused.
        /// </summary>
        public Boolean VmTransferMessage(int msgNo, string box)
        {
            log(String.Format("VmTransferMessage({0}, {1}) not supported", msgNo, box), true);
            return false;
        }
        #endregion

        #region Owner and client state
        /// <summary>
        /// Stores the UI state and the last input time on the device description, then queues a
        /// DevChange event. The event text is that time formatted without a time zone. The result
        /// is always true.
        /// </summary>
        public bool SetClientState(UcClientStates state, DateTime lastInput)
        {
            m_desc.UcState = state;
            m_desc.LastUIActivity = lastInput;
            QueueEvent(new DevEventArgs(this, DevEventType.DevChange,
                new DeviceChangeArgs(m_desc, lastInput.ToString("yyyy-MM-ddTHH:mm:ss"))));
            return true;
        }

        /// <summary>
        /// Any value is stored as given, including null or empty.
        /// </summary>
        public void SetOwner(string owner)
        {
            m_desc.Owner = owner;
        }

        /// <summary>Only the current owner's name (any case) clears the owner.</summary>
        public void ClearOwner(string owner)
        {
            // The comparison ignores case. A null owner matches a null stored owner, and the owner
            // is then set to empty.
            if (String.Compare(m_desc.Owner, owner, true) == 0)
                m_desc.Owner = String.Empty;
        }
        #endregion
    }
}
