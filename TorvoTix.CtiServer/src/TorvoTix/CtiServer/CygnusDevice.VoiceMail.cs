/*
 * Runs voice-mail commands on a CygnusDevice through the device object m_cygVm and reports each
 * one as a bool. Each command checks that the device is present and enabled, takes VmLock, and
 * sends one request whose out argument writes a pending id into vmPending or into a local. It
 * stops there if the request returns non-zero. Waiting commands then call waitForVm and treat
 * vmResult as the device's final status, while several queries return as soon as the request is
 * accepted. Exceptions raised inside each try are caught, logged and turned into false, and VmOpen
 * and VmPlayMessage do extra work after a successful command.
 */
using System;
using System.Collections.Generic;

namespace TorvoTix.CtiServer
{

    public partial class CygnusDevice : System.MarshalByRefObject, ElriNia.SelteLioDevice, ElriNia.DeviceEventHandler, ElriNia.BlfHandler, ElriNia.IVideoDevice, ElriNia.ICollaboration, ElriNia.IAudioDevice, ElriNia.IDataConference, ElriNia.IVoiceMail
    {
        #region Private Members to hold vm device variables
        #endregion

        #region Vm Device Events

        public event ElriNia.VmRecordingEvent OnVmRecordingFinished;
        public event ElriNia.VmMessageEvent OnVmMessageInfo;
        public event ElriNia.VmBoxInfoEvent OnVmBoxInfo;
        public event ElriNia.VmBoxCountEvent OnVmBoxCount;
        public event ElriNia.VmMessageCountEvent OnVmMessageCount;
        public event ElriNia.VmResultEvent OnVmResult;
        public event ElriNia.VmVoidEvent OnVmConnectionEnded;
        public event ElriNia.VmStringEvent OnVmMessageBegin;
        public event ElriNia.VmVoidEvent OnVmMessageEnd;
        public event ElriNia.VmStringEvent OnVmWaiting;
        public event ElriNia.VmStringEvent OnVmDoneWaiting;
        #endregion

        #region Vm Device Properties
        /// <summary>
        /// Implemented explicitly for ElriNia.IVoiceMail, so the property can only be reached
        /// through an interface reference, not through a CygnusDevice variable. The getter adds no
        /// null check of its own.
        /// </summary>
        List<string> ElriNia.IVoiceMail.VmGreetingNames
        {
            // Returns the field's list instance itself, so changes made by a caller are seen here.
            get { return _greetingNames; }
        }

        /// <summary>
        /// Both must hold. The flag alone is not enough if the COM object is null.
        /// </summary>
        public bool VmIsAvailable => m_vmAvail && m_cygVm != null;

        /// <summary>
        /// Unlike VmIsAvailable, this reads a stored flag and does not look at m_cygVm. It can
        /// therefore report true while the device object is null.
        /// </summary>
        public bool VmIsSignedIn
        {
            // Only read here. None of the methods shown change _signedIn.
            get { return _signedIn; }
        }
        #endregion

        #region Vm Device Methods

        /// <summary>
        /// Opens the given box. If the device finishes with vmResult 0, it asks for the greeting
        /// info before returning true. Only the box name goes into the log, and the password is
        /// passed to OpenVm and used nowhere else in this method. A false result from an
        /// unavailable device, a rejected request, a failed wait or an exception always ends in one
        /// "VmOpen Failed" entry.
        /// </summary>
        public bool VmOpen(string box, string password)
        {
            // Starts false and is set only on the success branch, so the single check after the
            // try covers every failure path at once.
            bool fok = false;
            int result;
            try
            {
                // Same test as VmIsAvailable, written out in full. A missing device or a cleared
                // availability flag gives false without any call to the device.
                if (m_cygVm != null && m_vmAvail)
                {
                    // VmLock is held across both the request and its wait. Only one voice-mail
                    // command can be in flight, so vmPending and vmResult always belong to that
                    // command.
                    lock (VmLock)
                    {
                        // vmPending is the out target of the device call, so this 1 only lasts
                        // until OpenVm returns and writes its own value. The same pattern is used
                        // by every command below.
                        vmPending = 1;
                        Log($"VmOpen({box})");

                        result = m_cygVm.OpenVm(box, password, out vmPending);

                        // Success needs all three in this order. The request is accepted (result
                        // 0), waitForVm reports completion, and only then is vmResult read as the
                        // device's final status. A non-zero result skips the wait entirely.
                        if (result == 0 && waitForVm() == true && vmResult == 0)
                        {
                            Log("VmOpen Succeeded");
                            // fok is set before GetGreetings runs. If GetGreetings throws, the
                            // catch logs the error, but VmOpen still returns true and writes no
                            // "Failed" entry. GetGreetings also runs while VmLock is held, and a
                            // C# lock can be re-entered on the same thread, so taking VmLock again
                            // there would not block.
                            fok = true;

                            // Request Greeting Info
                            GetGreetings();
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Only the exception message is logged, not the stack trace. Control then reaches
                // the fok check below, so an exception leaves two entries: this one and "VmOpen
                // Failed".
                Log($"VmOpen Error: {e.Message}");
            }

            // An unavailable device, a rejected request, a failed wait and a non-zero vmResult all
            // reach here with no earlier entry of their own. "VmOpen Failed" on its own in the log
            // does not tell these cases apart.
            if (fok == false)
                Log("VmOpen Failed");

            return (fok);
        }

        /// <summary>
        /// Closes the session with the same checks as VmOpen: the request is accepted, the wait
        /// completes, and vmResult is 0. It uses the VmIsAvailable property for the availability
        /// test and has no follow-up call. This method does not change m_vmAvail or m_cygVm itself.
        /// </summary>
        public bool VmClose()
        {
            bool fok = false;
            int result;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        Log("VmClose");

                        result = m_cygVm.CloseVm(out vmPending);

                        // As in VmOpen, a rejected request, a failed wait and a non-zero vmResult
                        // are not logged separately. Each ends only in the "VmClose Failed" entry
                        // below.
                        if (result == 0 && waitForVm() == true && vmResult == 0)
                        {
                            Log("VmClose Succeeded");
                            fok = true;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Log($"VmClose Error: {e.Message}");
            }

            if (fok == false)
                Log("VmClose Failed");

            return (fok);
        }

        /// <summary>
        /// Asks the device for box counts and returns at once. The counts are not returned here;
        /// the caller learns only whether the request was accepted. There is no catch-all log at
        /// the end, so an unavailable device gives false with no log entry at all.
        /// </summary>
        public bool VmGetBoxCounts()
        {
            bool fok = false;
            int result;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        Log("VmGetBoxCounts");

                        // A non-zero result is logged in hexadecimal through
                        // Convert.ToString(result, 16). Negative ints print in two's complement,
                        // so 255 appears as ff and -1 as ffffffff. The failure and error entries
                        // use the prefix VmBoxCounts rather than the method name, which matters
                        // when searching the log.
                        result = m_cygVm.GetVmBoxCounts(out vmPending);

                        // Nothing here waits for completion. True only means the device accepted
                        // the request (result 0), and vmPending keeps the id it returned.
                        if (result == 0)
                            fok = true;
                        else
                            Log($"VmBoxCounts Failed {Convert.ToString(result, 16)}");
                    }
                }
            }
            catch (System.Exception e)
            {
                Log($"VmBoxCounts Error: {e.Message}");
            }

            return (fok);
        }
        
        /// <summary>
        /// Requests box lists and returns without waiting, just as VmGetBoxCounts does. The flag
        /// only chooses the start value given to GetVmBoxLists, and the lists themselves are not
        /// returned by this method.
        /// </summary>
        public bool VmGetBoxLists( bool ownBox)
        {
            bool fok = false;
            int start, result;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        // ownBox true sends start 0 and ownBox false sends start 1. No other
                        // values are ever passed.
                        start = 0;
                        if (!ownBox)
                            start = 1;

                        // Written before the device call, so this entry shows neither the start
                        // value nor the pending id.
                        Log("VmGetBoxLists");

                        result = m_cygVm.GetVmBoxLists(start, out vmPending);

                        // Like VmGetBoxCounts, this does not wait. True means the request was
                        // accepted, not that any lists have arrived.
                        if (result == 0)
                            fok = true;
                        else
                            Log($"VmBoxLists Failed {Convert.ToString(result, 16)}");
                    }
                }
            }
            catch (System.Exception e)
            {
                Log($"VmBoxLists Error: {e.Message}");
            }

            return (fok);
        }

        public bool VmGetMessageCounts()
        {
            // The parameterless form always waits for the device to finish.
            return VmGetMessageCounts(true);
        }

        /// <summary>
        /// Sends the count request. When waitForResponse is true, it waits and checks vmResult as
        /// VmOpen does. There are two differences: vmPending is not preset to 1 before the call,
        /// and the returned id is held in a local first.
        /// </summary>
        public bool VmGetMessageCounts(bool waitForResponse)
        {
            bool fok = false;
            int result, pendingid;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        pendingid = 0;
                        // The id goes into a local, not vmPending, so the no-wait path leaves
                        // vmPending as it was. It is copied into vmPending only when this call is
                        // going to wait on it.
                        result = m_cygVm.GetVmMessageCounts(out pendingid);

                        // Logged before result is tested. A rejected request therefore still
                        // writes this entry with whatever the out argument produced, followed by
                        // the hex "Failed" entry.
                        Log($"VmGetMessageCounts {pendingid}");

                        if (result == 0)
                        {
                            // With waitForResponse false this returns true as soon as the request
                            // is accepted. The counts are not known when it returns.
                            if (waitForResponse)
                            {
                                vmPending = pendingid;
                                // On this path a failed wait or a non-zero vmResult writes no log
                                // entry; the method just returns false. VmSetBox and the commands
                                // after it log each of these cases.
                                if (waitForVm() == true && vmResult == 0)
                                {
                                    Log("VmGetMessageCounts Succeeded");
                                    fok = true;
                                }
                            }
                            else
                            {
                                fok = true;
                            }
                        }
                        else
                            Log($"VmGetMessageCounts Failed {Convert.ToString(result, 16)}");
                    }
                }
            }
            catch (System.Exception e)
            {
                Log($"VmGetMessageCounts Error: {e.Message}");
            }

            return (fok);
        }

        /// <summary>
        /// Requests info for one message and returns without waiting. msgNo is not range-checked
        /// here, so any value, negative ones included, goes straight to GetVmMessageLists, and a
        /// rejection shows only as false plus the hex code. The log entry does not include msgNo.
        /// </summary>
        public bool VmGetMessageInfo(int msgNo)
        {
            bool fok = false;
            int result;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;

                        Log("VmGetMessageInfo");

                        result = m_cygVm.GetVmMessageLists(msgNo, out vmPending);

                        // No wait here either. True means GetVmMessageLists accepted msgNo, not
                        // that any message info has arrived.
                        if (result == 0)
                            fok = true;
                        else
                            Log($"VmGetMessageInfo Failed {Convert.ToString(result, 16)}");
                    }
                }
            }
            catch (System.Exception e)
            {
                Log($"VmGetMessageInfo Error: {e.Message}");
            }

            return (fok);
        }

        public bool VmGetAllMessageInfo()
        {
            // The parameterless form always waits for the device to finish.
            return VmGetAllMessageInfo(true);
        }

        /// <summary>
        /// Follows the same flow as VmGetMessageCounts(bool), except that vmPending is preset to 1
        /// and receives the returned id directly. The no-wait path therefore leaves this call's id
        /// in vmPending, not the earlier value.
        /// </summary>
        public bool VmGetAllMessageInfo(bool waitForResponse)
        {
            bool fok = false;
            int result;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        // Passes -1 where VmGetMessageInfo passes a single message number. The
                        // wait uses waitForVm(1000), not the default overload the other commands
                        // use.
                        result = m_cygVm.GetVmMessageLists(-1, out vmPending);

                        // Logged after the call, so the pending id shown is the one returned by
                        // GetVmMessageLists.
                        Log($"VmGetAllMessageInfo {vmPending}");

                        if (result == 0)
                        {
                            if (waitForResponse)
                            {
                                // As in VmGetMessageCounts, a failed wait or a non-zero vmResult
                                // leaves fok false without any log entry.
                                if (waitForVm(1000) == true && vmResult == 0)
                                {
                                    Log("VmGetAllMessageInfo Succeeded");
                                    fok = true;
                                }
                            }
                            else
                            {
                                fok = true;
                            }
                        }
                        else
                            Log($"VmGetAllMessageInfo Failed {Convert.ToString(result, 16)}");
                    }
                }
            }
            catch (System.Exception e)
            {
                Log($"VmGetAllMessageInfo Error: {e.Message}");
            }

            return (fok);
        }
        
        /// <summary>
        /// Selects a box with the given password and waits for the device to finish; only the box
        /// name is logged. From this method on, each waiting command logs its own failure case. A
        /// false result therefore comes with exactly one entry, except when the device is
        /// unavailable, which logs nothing.
        /// </summary>
        public bool VmSetBox( string box, string password)
        {
            bool fok = false;
            int result;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        Log($"VmSetBox {box}");

                        result = m_cygVm.SetVmBox(box, password, out vmPending);

                        if (result == 0)
                        {
                            // Two kinds of failure are logged separately. "did not complete" means
                            // waitForVm returned false, so vmResult was not checked. "Failed" with
                            // a code means the device finished with a non-zero vmResult.
                            if (waitForVm() == true)
                            {
                                if (vmResult == 0)
                                    fok = true;
                                else
                                    Log($"VmSetBox Failed {Convert.ToString(vmResult, 16)}");
                            }
                            else
                                Log("VmSetBox did not complete");
                        }
                        else
                            Log($"VmSetBox Failed {Convert.ToString(result, 16)}");
                    }
                }
            }
            catch (System.Exception e)
            {
                Log($"VmSetBox Error: {e.Message}");
            }
            return (fok);
        }

        /// <summary>
        /// Sets the box used for call recording and waits for the device result. It takes the same
        /// steps as VmSetBox but has no password, and only the box name reaches the device and the
        /// log.
        /// </summary>
        public bool VmSetCallRecordingBox(string box)
        {
            bool fok = false;
            int result;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        Log($"VmSetCallRecordingBox {box}");

                        result = m_cygVm.SetCallRecordingVmBox(box, out vmPending);
                        if (result == 0)
                        {
                            if (waitForVm() == true)
                            {
                                if (vmResult == 0)
                                    fok = true;
                                else
                                    Log($"VmSetCallRecordingBox Failed {Convert.ToString(vmResult, 16)}");
                            }
                            else
                                Log("VmSetCallRecordingBox did not complete");
                        }
                        else
                        {
                            // A rejected request clears vmPending here, so the id written by the
                            // out argument does not stay behind after the failure.
                            vmPending = 0;
                            Log($"VmSetCallRecordingBox Failed {Convert.ToString(result, 16)}");
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Log($"VmSetCallRecordingBox Error: {e.Message}");
            }

            return (fok);
        }

        /// <summary>
        /// Starts call recording and waits for the device result. This class keeps no recording
        /// state, so VmStartCallRecording and VmStopCallRecording may be called in any order, or
        /// twice in a row. Only the device's result decides the bool.
        /// </summary>
        public bool VmStartCallRecording()
        {
            bool fok = false;
            int result;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        Log("VmStartCallRecording");

                        // Same flow as the other waiting commands: the request is accepted, then
                        // waitForVm, then vmResult is checked.
                        result = m_cygVm.StartCallRecordingVm(out vmPending);
                        if (result == 0)
                        {
                            if (waitForVm() == true)
                            {
                                if (vmResult == 0)
                                    fok = true;
                                else
                                    Log($"VmStartCallRecording Failed {Convert.ToString(vmResult, 16)}");
                            }
                            else
                                Log("VmStartCallRecording did not complete");
                        }
                        else
                            Log($"VmStartCallRecording Failed {Convert.ToString(result, 16)}");
                    }
                }
            }
            catch (System.Exception e)
            {
                Log($"VmStartCallRecording Error: {e.Message}");
            }
            return (fok);
        }

        /// <summary>
        /// Stops call recording with the same accept, wait and vmResult checks as
        /// VmStartCallRecording. No box is passed here, and this code does not link the call to the
        /// box set by VmSetCallRecordingBox.
        /// </summary>
        public bool VmStopCallRecording()
        {
            bool fok = false;
            int result;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        Log("VmStopCallRecording");

                        result = m_cygVm.StopCallRecordingVm(out vmPending);
                        if (result == 0)
                        {
                            if (waitForVm() == true)
                            {
                                if (vmResult == 0)
                                    fok = true;
                                else
                                    Log($"VmStopCallRecording Failed {Convert.ToString(vmResult, 16)}");
                            }
                            else
                                Log("VmStopCallRecording did not complete");
                        }
                        else
                            Log($"VmStopCallRecording Failed {Convert.ToString(result, 16)}");
                    }
                }
            }
            catch (System.Exception e)
            {
                Log($"VmStopCallRecording Error: {e.Message}");
            }
            return (fok);
        }

        /// <summary>
        /// Starts recording a message into the given box and waits. The box is passed as it stands
        /// and is not logged, so the entry does not show which box was used. Example: guidanceMsg
        /// true with box "12" sends StartMessageRecordingVm(1, "12", out vmPending).
        /// </summary>
        public bool VmStartMessageRecording(bool guidanceMsg, string box)
        {
            bool fok = false;
            int nWiden, result;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        // guidanceMsg true sends nWiden 1 and false sends 0.
                        nWiden = 0;
                        if (guidanceMsg)
                            nWiden = 1;

                        Log("VmStartMessageRecording");

                        result = m_cygVm.StartMessageRecordingVm(nWiden, box, out vmPending);
                        if (result == 0)
                        {
                            if (waitForVm() == true)
                            {
                                if (vmResult == 0)
                                    fok = true;
                                else
                                    Log($"VmStartMessageRecording Failed {Convert.ToString(vmResult, 16)}");
                            }
                            else
                                Log("VmStartMessageRecording did not complete");
                        }
                        else
                            Log($"VmStartMessageRecording Failed {Convert.ToString(result, 16)}");
                    }
                }
            }
            catch (System.Exception e)
            {
                Log($"VmStartMessageRecording Error: {e.Message}");
            }
            return (fok);
        }

        /// <summary>
        /// Stops message recording and waits. It takes no box and keeps no state here, so whether a
        /// recording was running is left to the device's result.
        /// </summary>
        public bool VmStopMessageRecording()
        {
            bool fok = false;
            int result;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        Log("VmStopMessageRecording");

                        result = m_cygVm.StopMessageRecordingVm(out vmPending);
                        if (result == 0)
                        {
                            if (waitForVm() == true)
                            {
                                if (vmResult == 0)
                                    fok = true;
                                else
                                    Log($"VmStopMessageRecording Failed {Convert.ToString(vmResult, 16)}");
                            }
                            else
                                Log("VmStopMessageRecording did not complete");
                        }
                        else
                            Log($"VmStopMessageRecording Failed {Convert.ToString(result, 16)}");
                    }
                }
            }
            catch (System.Exception e)
            {
                Log($"VmStopMessageRecording Error: {e.Message}");
            }
            return (fok);
        }

        /// <summary>
        /// Sends a cancel and waits, so true means the cancel itself completed with vmResult 0.
        /// m_vmPlaying is not changed here and can still read true after a successful cancel.
        /// </summary>
        public bool VmCancel()
        {
            bool fok = false;
            int result;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        Log("VmCancel");

                        // The cancel request is itself serialised by VmLock. It cannot start while
                        // another command in this class holds the lock and waits.
                        result = m_cygVm.CancelVm(out vmPending);

                        if (result == 0)
                        {
                            if (waitForVm() == true)
                            {
                                if (vmResult == 0)
                                    fok = true;
                                else
                                    Log($"VmCancel Failed {Convert.ToString(vmResult, 16)}");
                            }
                            else
                                Log("VmCancel did not complete");
                        }
                        else
                            Log($"VmCancel Failed {Convert.ToString(result, 16)}");
                    }
                }
            }
            catch (System.Exception e)
            {
                Log($"VmCancel Error: {e.Message}");
            }
            return (fok);
        }

        /// <summary>
        /// Pauses and waits like the other commands. m_vmPlaying is left unchanged, so after a
        /// successful pause it still holds the value from the last VmPlayMessage.
        /// </summary>
        public bool VmPause()
        {
            bool fok = false;
            int result;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        Log("VmPause");

                        result = m_cygVm.PauseVm(out vmPending);

                        if (result == 0)
                        {
                            if (waitForVm() == true)
                            {
                                if (vmResult == 0)
                                    fok = true;
                                else
                                    Log($"VmPause Failed {Convert.ToString(vmResult, 16)}");
                            }
                            else
                                Log("VmPause did not complete");
                        }
                        else
                            Log($"VmPause Failed {Convert.ToString(result, 16)}");
                    }
                }
            }
            catch (System.Exception e)
            {
                Log($"VmPause Error: {e.Message}");
            }
            return (fok);
        }

        /// <summary>
        /// Restart takes the same steps as VmPause and also leaves m_vmPlaying alone. In this code
        /// only VmPlayMessage writes that field.
        /// </summary>
        public bool VmRestart()
        {
            bool fok = false;
            int result;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;
                        Log("VmRestart");

                        result = m_cygVm.RestartVm(out vmPending);

                        if (result == 0)
                        {
                            if (waitForVm() == true)
                            {
                                if (vmResult == 0)
                                    fok = true;
                                else
                                    Log($"VmRestart Failed {Convert.ToString(vmResult, 16)}");
                            }
                            else
                                Log("VmRestart did not complete");
                        }
                        else
                            Log($"VmRestart Failed {Convert.ToString(result, 16)}");
                    }
                }
            }
            catch (System.Exception e)
            {
                Log($"VmRestart Error: {e.Message}");
            }
            return (fok);
        }

        /// <summary>
        /// Deletes one message and waits for the device result. As in VmGetMessageInfo, msgNo is
        /// not checked here. The failure and error entries use the prefix VmDelete rather than the
        /// method name.
        /// </summary>
        public bool VmDeleteMessage(int msgNo)
        {
            bool fok = false;
            int result;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;

                        result = m_cygVm.DeleteVmMessage(msgNo, out vmPending);

                        // Logged after the call, so the entry shows the pending id the device
                        // returned, not the 1 set above.
                        Log($"VmDeleteMessage {msgNo} {vmPending}");

                        if (result == 0)
                        {
                            if (waitForVm() == true)
                            {
                                if (vmResult == 0)
                                    fok = true;
                                else
                                    Log($"VmDelete Failed {Convert.ToString(vmResult, 16)}");
                            }
                            else
                                Log("VmDelete did not complete");
                        }
                        else
                            Log($"VmDelete Failed {Convert.ToString(result, 16)}");
                    }
                }
            }
            catch (System.Exception e)
            {
                Log($"VmDelete Error: {e.Message}");
            }
            return (fok);
        }

        /// <summary>
        /// Plays one message and reports true only after a completed wait with vmResult 0. Each
        /// call resets m_vmPlaying first, so a failed replay clears a flag left true by an earlier
        /// successful play.
        /// </summary>
        public bool VmPlayMessage(int msgNo)
        {
            bool fok = false;
            // Cleared before the availability check and outside the lock. An unavailable device, a
            // rejected request, a timeout, a device error or an exception therefore all leave
            // m_vmPlaying false. Only a completed play with vmResult 0 sets it true.
            m_vmPlaying = false;
            int result;
            try
            {
                if (VmIsAvailable)
                {
                    lock (VmLock)
                    {
                        vmPending = 1;

                        Log($"VmPlayMessage {msgNo}");

                        // Success here means the device reported play started with vmResult 0.
                        // That is what m_vmPlaying tracks.
                        result = m_cygVm.PlayVmMessage(msgNo, out vmPending);

                        if (result == 0)
                        {
                            if (waitForVm() == true)
                            {
                                if (vmResult == 0)
                                {
                                    fok = true;
                                    m_vmPlaying = true;
                                }
                                else
                                    Log($"VmPlayMessage Failed {Convert.ToString(vmResult, 16)}");
                            }
                            else
                                Log("VmPlayMessage did not complete");
                        }
                        else
                            Log($"VmPlayMessage Failed {Convert.ToString(result, 16)}");
                    }
                }
            }
            catch (System.Exception e)
            {
                Log($"VmPlayMessage Error: {e.Message}");
            }
            return (fok);
        }

        #endregion
    }
}
