/*
 * Keeps the CTI server's shared static state current. It merges user records from the call
 * controller into the user list, binds them to devices, and tells add, update and delete
 * subscribers on pool threads. Phone-message templates are saved to and loaded from XML with a
 * .bak fallback, and defaults are added when none load. SendDeviceStatus is the periodic driver:
 * it pushes device status, hides calls stuck in the offering state, reloads a changed config file
 * and expires stale remote licensees. When the day or hour rolls over it also runs the license,
 * orphan-call, memory and thread checks, and it starts TAPI reconnects or scheduled resets.
 */
namespace TorvoTix.CtiServer
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using TorvoTix.UdpEvent;

    public partial class CtiManager : MarshalByRefObject, ElriNia.ICtiManager, ElriNia.ElriNiaManager, ElriNia.IPhoneMsgServer, ElriNia.IProfilesManager
    {
        #region Externally Visible Functions

        /// <summary>
        /// Handle event raised by an external object when it has found new/updated user information
        /// dealing with data retrieved from a PBX or other call controller
        /// </summary>
        /// <param name="user">User data</param>
        internal static void ProcessUserChange(ElriNia.CtiUser user)
        {
            // Starts true and is cleared only when the incoming user equals the stored one. While
            // it stays true, the user is bound to its devices and, on the non-CiscoTapi path, the
            // list is saved.
            bool changed;
            ElriNia.CtiUser match;
            int index;
            ElriNia.SelteLioDevice device;

            // userLock serializes this method with ProcessUserDelete, so that lookup, replacement
            // and save see one consistent userList.
            lock (userLock)
            {
                try
                {
                    changed = true;
                    // See if this user/extension is already known to the system
                    match = userList.FindById(user.UniqueID);
                    if (match == null)
                    {
                        match = userList.Find(user.Name);
                    }
                    if (match == null)
                    {
                        // No match on ID or name, so this is a new user.
                        LogUtil.Log("CtiManager.ProcessUserChange: Add User {0}", user);
                        userList.Add(user);
                        // With no subscribers, no work item is queued. When there are subscribers,
                        // they run on a pool thread, outside userLock, so a slow handler does not
                        // hold up this caller.
                        if (_CtiUserAdded.Count > 0)
                        {
                            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(UserAddedCallback), user);
                        }
                    }
                    else
                    {
                        // The incoming object takes the old one's slot even when the two are
                        // equal, so the list always holds the latest instance. The Equals test
                        // below only decides whether subscribers are told and whether devices are
                        // rebound.
                        index = userList.IndexOf(match);
                        userList[index] = user;
                        if (!match.Equals(user))
                        {
                            LogUtil.Log("CtiManager.ProcessUserChange:  Replace existing user {0} with {1}", match, user);
                            if (_CtiUserUpdated.Count > 0)
                            {
                                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(UserUpdatedCallback), user);
                            }
                        }
                        else
                        {
                            LogUtil.Log("CtiManager.ProcessUserChange: User {0} is unchanged", match);
                            // An equal record skips device binding and SaveUsers entirely.
                            changed = false;
                        }
                    }
                    if (changed)
                    {
                        // For CiscoTapi the user is attached to the devices whose numbers match
                        // its DesksetExtension and SoftphoneExtension, and either may be empty. On
                        // the other path the device is looked up with the user's Name as its
                        // number, and only that path calls SaveUsers.
                        if (currentPbx == ElriNia.PbxType.CiscoTapi)
                        {
                            // For a CALTETIX(-i) switch, apply only to the softphone & desktop extensions
                            if (!String.IsNullOrEmpty(user.DesksetExtension))
                            {
                                // If no device has this number, the user stays in the list but is
                                // not attached to any device.
                                device = devList.FindByNumber(user.DesksetExtension);
                                if (device != null)
                                {
                                    device.CurrentUser = user;
                                }
                            }
                            if (!String.IsNullOrEmpty(user.SoftphoneExtension))
                            {
                                device = devList.FindByNumber(user.SoftphoneExtension);
                                if (device != null)
                                {
                                    device.CurrentUser = user;
                                }
                            }
                        }
                        else
                        {
                            // For a non-PBX, apply to the device being changed
                            device = devList.FindByNumber(user.Name);
                            // A null result means no device carries that number. The list is still
                            // saved below.
                            if (device != null)
                            {
                                device.CurrentUser = user;
                            }
                            // SaveUsers runs while userLock is still held, so no other user change
                            // can interleave with the write.
                            SaveUsers();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is logged and swallowed. Steps already done, such as the list
                    // add or replace and any queued notification, stay in effect.
                    LogUtil.Log("ProcessUserChange Error: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Handle event raised by an external object indicating user data has been removed on the PBX
        /// or other call controller
        /// </summary>
        /// <param name="user">User data</param>
        internal static void ProcessUserDelete(ElriNia.CtiUser user)
        {
            // The same lock as ProcessUserChange, so a delete cannot interleave with an add or
            // replace of the same user.
            lock (userLock)
            {
                // A null user is ignored without logging.
                if (user != null)
                {
                    LogUtil.Log("ProcessUserDelete({0})", user);
                    userList.Remove(user);
                    // The list is saved before subscribers are notified, so handlers run after the
                    // removal has been persisted.
                    SaveUsers();
                    if (_CtiUserDeleted.Count > 0)
                    {
                        System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(UserDeletedCallback), user);
                    }
                }
            }
        }

        #endregion

        #region Thread Procs

        /// <summary>
        /// Pool-thread entry that calls every added-user subscriber with the state cast to CtiUser.
        /// A state of another type arrives at the handlers as null because the cast uses as.
        /// </summary>
        internal static void UserAddedCallback(object state)
        {
            ElriNia.CtiUserEvent evt = null;
            // Walks from last to first, so removing the handler at index i does not shift the
            // indices still to be visited. For example, with three handlers where index 1 throws,
            // index 1 is removed and index 0 is still called.
            for (int i = _CtiUserAdded.Count - 1; i >= 0; i--)
            {
                try
                {
                    evt = _CtiUserAdded[i];
                    evt((state as ElriNia.CtiUser));
                }
                catch (Exception ex)
                {
                    LogUtil.Log("UserAddedCallback Error: {0}", ex.Message);
                    if (evt != null)
                    {
                        // A handler that throws once is dropped for good and is not called for
                        // later events.
                        _CtiUserAdded.Remove(evt);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as UserAddedCallback, for the deleted-user subscriber list. Handlers run in
        /// reverse order of their position, and any that throw are removed.
        /// </summary>
        internal static void UserDeletedCallback(object state)
        {
            ElriNia.CtiUserEvent evt = null;
            for (int i = _CtiUserDeleted.Count - 1; i >= 0; i--)
            {
                try
                {
                    // Reverse iteration keeps the earlier indices valid when a failing handler is
                    // removed in the catch.
                    evt = _CtiUserDeleted[i];
                    evt((state as ElriNia.CtiUser));
                }
                catch (Exception ex)
                {
                    LogUtil.Log("UserDeletedCallback Error: {0}", ex.Message);
                    if (evt != null)
                    {
                        _CtiUserDeleted.Remove(evt);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as UserAddedCallback, for the updated-user subscriber list.
        /// </summary>
        internal static void UserUpdatedCallback(object state)
        {
            ElriNia.CtiUserEvent evt = null;
            for (int i = _CtiUserUpdated.Count - 1; i >= 0; i--)
            {
                try
                {
                    // The state passed in is the new record that replaced the stored one in
                    // ProcessUserChange.
                    evt = _CtiUserUpdated[i];
                    evt((state as ElriNia.CtiUser));
                }
                catch (Exception ex)
                {
                    LogUtil.Log("UserUpdatedCallback Error: {0}", ex.Message);
                    if (evt != null)
                    {
                        _CtiUserUpdated.Remove(evt);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the user callbacks, state is unboxed with a direct cast, so it must be a boxed
        /// MobilePresenceState. Otherwise the cast throws inside the try and the handler at that
        /// index is removed.
        /// </summary>
        internal static void MobilityChangedCallback(object state)
        {
            ElriNia.MobilityChangedEvent evt = null;
            for (int i = _MobilityChanged.Count - 1; i >= 0; i--)
            {
                try
                {
                    evt = _MobilityChanged[i];
                    // The cast happens inside the try, so for each handler a bad state is logged
                    // and handled like a throwing handler.
                    evt((ElriNia.MobilePresenceState)state);
                }
                catch (Exception ex)
                {
                    LogUtil.Log("MobilityChangedCallback Error: {0}", ex.Message);
                    if (evt != null)
                    {
                        _MobilityChanged.Remove(evt);
                    }
                }
            }
        }

        /// <summary>
        /// Same reverse-walk and remove-on-throw pattern, with the state passed to each handler as
        /// a PhoneDescriptor, or as null if it is of another type.
        /// </summary>
        internal static void PhoneStateCallback(object state)
        {
            ElriNia.PhoneStateChangedEvent evt = null;
            for (int i = _PhoneStateChanged.Count - 1; i >= 0; i--)
            {
                try
                {
                    evt = _PhoneStateChanged[i];
                    // Handlers see the same descriptor instance in turn, so changes made by one
                    // handler are visible to the next.
                    evt((state as ElriNia.PhoneDescriptor));
                }
                catch (Exception ex)
                {
                    LogUtil.Log("PhoneStateCallback Error: {0}", ex.Message);
                    if (evt != null)
                    {
                        _PhoneStateChanged.Remove(evt);
                    }
                }
            }

        }
        #endregion

        /// <summary>
        /// Writes definedTemplates as XML to PhMsgTemplates.xml under appPath. Any existing file is
        /// first copied over the .bak, and that copy is what loadTemplates falls back on when the
        /// main file is missing.
        /// </summary>
        internal static void saveTemplates()
        {
            string SavePath = appPath;
            try
            {
                // The file name is appended with a literal backslash, so appPath is used as a
                // directory path on its own.
                SavePath += @"\PhMsgTemplates.xml";
                if (System.IO.File.Exists(SavePath))
                {
                    try
                    {
                        // Back it up if we can
                        System.IO.File.Copy(SavePath, SavePath + ".bak", true);
                    }
                    catch { }
                    // Backup and delete failures are both swallowed, so saving carries on without
                    // a fresh backup. File.Create below truncates any file that is still present.
                    try
                    {
                        System.IO.File.Delete(SavePath);
                    }
                    catch { }
                }
                System.IO.Stream s = System.IO.File.Create(SavePath);
                System.IO.StreamWriter sw = new System.IO.StreamWriter(s);
                // The serializer is built for PhoneMsgTemplates, so the file layout follows that
                // type's public serializable members, and loadTemplates must use the same type to
                // read it back.
                System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(ElriNia.PhoneMsgTemplates));
                xs.Serialize(sw, definedTemplates);
                sw.Flush();
                // Closing the StreamWriter also closes the underlying stream s. If Serialize
                // throws, the catch only logs the message.
                sw.Close();
            }
            catch (Exception ex)
            {
                LogUtil.Log("saveTemplates Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads definedTemplates from PhMsgTemplates.xml, restoring it from the .bak first if only
        /// the backup exists. If no messages result, it appends four default templates built from
        /// localized resource strings.
        /// </summary>
        internal static void loadTemplates()
        {
            string filePath = appPath + @"\PhMsgTemplates.xml";

            try
            {
                // Recovery happens only when the main file is absent. An existing main file that
                // fails to parse is not replaced by the backup, and the error is only logged.
                if (!System.IO.File.Exists(filePath) && System.IO.File.Exists(filePath + ".bak"))
                {
                    // Try to recover from backup
                    try
                    {
                        System.IO.File.Copy(filePath + ".bak", filePath, true);
                    }
                    catch { }
                }
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.Stream s = System.IO.File.OpenRead(filePath);
                    System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(ElriNia.PhoneMsgTemplates));
                    object list = xs.Deserialize(s);
                    // Only a PhoneMsgTemplates result replaces definedTemplates. A null or
                    // different object leaves the previous contents in place.
                    if (list != null && list is ElriNia.PhoneMsgTemplates)
                    {
                        definedTemplates = (ElriNia.PhoneMsgTemplates)list;
                    }
                    s.Close();
                }
            }
            catch (Exception ex)
            {
                // On a read error definedTemplates keeps whatever it held before, and execution
                // continues to the default check below.
                LogUtil.Log("loadTemplates Error: " + ex.Message);
            }
            // Runs after a missing file, a failed load or a file holding no messages. It needs
            // definedTemplates to be non-null, since Messages is read without a check.
            if (definedTemplates.Messages.Count == 0)
            {
                // Use default templates
                // Caller
                string fmt = Constants.Strings.GetString("PmCaller");
                // Each default is a PhoneMsg built from a localized format string and an array of
                // localized option strings. The defaults are only added in memory, and nothing is
                // written to disk until saveTemplates runs.
                ElriNia.PhoneMsg temp = new ElriNia.PhoneMsg(fmt, new string[] { Constants.Strings.GetString("PmSend"), Constants.Strings.GetString("PmPark"), Constants.Strings.GetString("PmVm"), Constants.Strings.GetString("PmMsg") });
                definedTemplates.Messages.Add(temp);
                // Visitor
                fmt = Constants.Strings.GetString("PmVisitor");
                // Second default, with three option strings taken from resource keys.
                temp = new ElriNia.PhoneMsg(fmt, new string[] { Constants.Strings.GetString("PmSend"), Constants.Strings.GetString("PmWait"), Constants.Strings.GetString("PmDecline") });
                definedTemplates.Messages.Add(temp);
                // Parked
                fmt = Constants.Strings.GetString("PmParkedAt");
                // Third default. It reuses the PmOK and PmVm/PmMsg option keys from the others.
                temp = new ElriNia.PhoneMsg(fmt, new string[] { Constants.Strings.GetString("PmOK"), Constants.Strings.GetString("PmVm"), Constants.Strings.GetString("PmMsg") });
                definedTemplates.Messages.Add(temp);
                // Appt
                fmt = Constants.Strings.GetString("PmLate");
                // Fourth default, with two option strings. Together the defaults are appended in
                // the fixed order shown.
                temp = new ElriNia.PhoneMsg(fmt, new string[] { Constants.Strings.GetString("PmOK"), Constants.Strings.GetString("PmNoShow") });
                definedTemplates.Messages.Add(temp);
            }
        }

        /// <summary>
        /// A check on orphan call structures to ensure the managing code doesn't lose track of unusual
        /// outage events.
        /// </summary>
        /// <remarks>13-Nov-07 - This is a workaround for false DisConnect events on IPOSMainOnline and
        /// IPOSTrainingOnline</remarks>
        internal static void CheckCalls()
        {
            try
            {
                // The log line is written before the cygnus check, so it appears on every call,
                // including calls that return at once.
                log("CtiManager.CheckCalls: Look for phantom call handles");
                // With cygnus set, no call handles are examined at all.
                if (cygnus)
                {
                    return;
                }
                // First compile a list of calls from all devices managed by this provider
                List<MimeVio.ICall> managed = new List<MimeVio.ICall>();
                List<MimeVio.ICall> deviceCalls = null;
                ElriNia.SelteLioDevice device;
                // Collects every call that a CALTETIXDevice or CiscoDevice still claims. Any
                // handle on the TAPI line that is not in this list is a candidate orphan.
                for (int i = 0; i < devList.Count; i++)
                {
                    device = devList[i];
                    // Only CALTETIXDevice and CiscoDevice report their calls, so calls on any other
                    // device type count as unmanaged here.
                    if (device is CALTETIXDevice)
                    {
                        deviceCalls = (device as CALTETIXDevice).CheckCalls();
                        // A null or empty result from a device adds nothing, so that device's
                        // calls count as unmanaged below.
                        if (deviceCalls != null && deviceCalls.Count > 0)
                        {
                            managed.AddRange(deviceCalls);
                        }
                    }
                    else if (device is CiscoDevice)
                    {
                        deviceCalls = (device as CiscoDevice).CheckCalls();
                        if (deviceCalls != null && deviceCalls.Count > 0)
                        {
                            managed.AddRange(deviceCalls);
                        }
                    }
                }
                // With no TAPI line there is nothing to compare. The cast below requires tapiLine
                // to be a CTapiLine; otherwise the cast throws and the error is logged in the
                // catch.
                if (tapiLine != null)
                {
                    List<MimeVio.ICall> handles = ((MimeVio.CTapiLine)tapiLine).getAllCalls();
                    // Handles are only scanned when the line's count differs from the managed
                    // count, so equal counts skip the per-call checks.
                    if (handles != null && handles.Count != managed.Count)
                    {
                        // List different sizes, check each handle
                        TimeSpan interval;
                        foreach (MimeVio.ICall call in handles)
                        {
                            // Contains uses the ICall's equality, so a handle counts as managed
                            // when some device's list holds a call that compares equal to it.
                            if (!managed.Contains(call))
                            {
                                interval = DateTime.Now.Subtract(call.LastChangeTime);
                                // An unmanaged call is removed only after more than an hour
                                // without a state change. For example, a last change at 10:00
                                // checked at 11:30 gives 1.5 hours and the call is removed, while
                                // a check at 10:45 keeps it.
                                if (interval.TotalHours > 1)
                                {
                                    TorvoTix.UdpEvent.LogUtil.Log("CtiManager.CheckCalls: Orphan call {0} being removed from TAPI line", call.Descriptor);
                                    // The call is deallocated first and then dropped from the
                                    // line's list, and both happen inside the loop over handles.
                                    call.deallocate();
                                    tapiLine.removeCall(call);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The stack trace is logged too, so a failure partway through leaves a record of
                // where the scan stopped.
                log("CtiManager.CheckCalls Error: " + ex.Message);
                log(ex.StackTrace);
            }
        }

        #region Other Check Utilities
        /// <summary>
        /// Refreshes license availability from the license server, under licenseLock so that
        /// concurrent checks do not clear and refill availableLicenses at the same time.
        /// </summary>
        internal static void CheckLicenses()
        {
            lock (licenseLock)
            {
                try
                {
                    // 8/30/11 - Check for CALTETIX license whether Cygnus or XML Pro
                    lastLicenseFetch = DateTime.Now;
                    // Cygnus skips everything below. The fetch time above is still updated, so the
                    // hourly check in SendDeviceStatus treats it as done.
                    if (currentPbx != ElriNia.PbxType.Cygnus)
                    {
                        // demoMode is reset before the server is contacted, so it stays false when
                        // the server is unreachable.
                        demoMode = false;
                        // LicenseClient is created once and reused on later checks. For CiscoTapi,
                        // XmlProInit runs first and its xpWrapper is handed to the client.
                        if (LicenseClient == null)
                        {
                            if (currentPbx == ElriNia.PbxType.CiscoTapi)
                            {
                                // For XML Pro allow for delayed availability of license server
                                log("CheckLicenses: XML Pro Init");
                                XmlProInit();
                                // Creating the client here, on first use, lets the license server
                                // become available after startup.
                                LicenseClient = new ElriNia.PbxLicenseClient(cygnusSettings.ServerIP, cygnusSettings.LicensePort, xpWrapper);
                            }
                            else
                            {
                                // Assume XML Element Manager or CALTETIX TAPI (CALTETIX(-i) license server code)
                                LicenseClient = new ElriNia.PbxLicenseClient(cygnusSettings.ServerIP, cygnusSettings.LicensePort, currentPbx);
                            }
                        }

                        ElriNia.PbxLicenseClient client = LicenseClient;
                        // When the server cannot be reached, the method returns before the clear,
                        // so availableLicenses, reportLimit and sharedLicenses keep their previous
                        // values.
                        if (!client.IsAvailable)
                        {
                            log("CheckLicenses: Unable to contact PBX");
                            return;
                        }
                        // The list is emptied and refilled from a single FetchAvailable call, so
                        // it always mirrors the latest successful fetch.
                        availableLicenses.Clear();
                        demoMode = client.FreeLicenseMode();
                        ElriNia.LicenseCount[] lics = client.FetchAvailable();
                        availableLicenses.AddRange(lics);
                        foreach (ElriNia.LicenseCount lc in availableLicenses)
                        {
                            // If several SysReports entries are returned, the last one's Count
                            // wins.
                            if (lc.License == ElriNia.LicenseMode.SysReports)
                            {
                                reportLimit = lc.Count;
                            }
                            else if (lc.License == ElriNia.LicenseMode.SharedServices)
                            {
                                // sharedLicenses holds the license mode, not a count; it stays
                                // None until the server reports SharedServices.
                                sharedLicenses = lc.License;
                            }
                            // Every entry is logged, whether or not it matched one of the two
                            // cases above.
                            log(String.Format("CheckLicenses: {0}", lc));
                        }
                        log(String.Format("CtiManager.CheckLicenses:  Demo Mode = {0} and Shared Licenses = {1}", demoMode, sharedLicenses));
                        // The new reportLimit is pushed to the ACD proxy, if one exists, after
                        // every successful fetch.
                        if (acdProxy != null)
                        {
                            acdProxy.ReportingLimit = reportLimit;
                        }
                    }
                }
                catch (Exception ex)
                {
                    log("CtiManager.CheckLicenses Error: " + ex.Message);
                    // Any exception, including one from client creation or the fetch, sets
                    // presenceLicenseStatus to Configured. Values assigned before the failure
                    // stay.
                    presenceLicenseStatus = ElriNia.MobilePresenceState.Configured;
                }
            }
        }

        /// <summary>
        /// Logs heap, TAPI buffer, object-count and process-memory figures. It runs from
        /// SendDeviceStatus on day or hour rollover.
        /// </summary>
        internal static void CheckMemory()
        {
            try
            {
                long UDPBufferCount = 0;
                // A missing UDP sender is logged, and the Events count below then reports 0.
                if (udpSender == null)
                {
                    log("CtiMnager.CheckMemory: No UDP Event Sender");
                }
                else
                {
                    UDPBufferCount = udpSender.TotalPendingEvents;
                }
                // A full collection is forced before measuring. GetTotalMemory(true) may also wait
                // for finalizers before it returns.
                GC.Collect();
                // The division is done on whole numbers before the result becomes a double, so
                // values are whole megabytes. For example, 5,767,168 bytes gives 5 and is shown as
                // 5.0.
                double MemTotal = GC.GetTotalMemory(true) / (1024 * 1024);
                log(String.Format("Heap Memory: Total: {0} MB; Free Buffers: {1}; Pending Buffers: {2}; Pending Blocks: {3}", MemTotal.ToString("N1"), MimeVio.TapiProvider.HeapCount, MimeVio.TapiProvider.BufferCount, MimeVio.TapiProvider.BlockCount));
                // Instance counts come from static counters on the TAPI wrapper classes, formatted
                // with N0 digit grouping.
                string objCounts = String.Format("Object counts -- Call: {0}; CallInfo: {1}; AddressInfo: {2}, Events: {3}", MimeVio.CCall.InstanceCount.ToString("N0"), MimeVio.CLineCallInfo.InstanceCount.ToString("N0"), MimeVio.CLineAddressStatus.InstanceCount.ToString("N0"), UDPBufferCount.ToString("N0"));
                log(objCounts);
                System.Diagnostics.Process proc = System.Diagnostics.Process.GetCurrentProcess();
                // Each process figure is the current value, then the peak, in whole megabytes,
                // using the same integer division as the heap total.
                double ProcPgMem = proc.PagedMemorySize64 / (1024 * 1024);
                double ProcVMem = proc.VirtualMemorySize64 / (1024 * 1024);
                double ProcPhMem = proc.WorkingSet64 / (1024 * 1024);
                double ProcPeakPgMem = proc.PeakPagedMemorySize64 / (1024 * 1024);
                double ProcPeakVMem = proc.PeakVirtualMemorySize64 / (1024 * 1024);
                double ProcPeakPhMem = proc.PeakWorkingSet64 / (1024 * 1024);
                objCounts = String.Format("Process Memory --  Paged: {0}/{1} MB; Virtual: {2}/{3} MB; Physical {4}/{5} MB", ProcPgMem.ToString("N1"), ProcPeakPgMem.ToString("N1"), ProcVMem.ToString("N1"), ProcPeakVMem.ToString("N1"), ProcPhMem.ToString("N1"), ProcPeakPhMem.ToString("N1"));
                log(objCounts);
            }
            catch (Exception ex)
            {
                log("CtiManager.CheckMemory Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Widens the thread-pool maximum when five or fewer worker or IO threads are free. With no
        /// change needed, it logs the free and maximum counts only when logit is true.
        /// </summary>
        internal static void CheckThreads(bool logit)
        {
            try
            {
                int available;
                int ioAvailable;
                int maxAvailable;
                int maxIo;
                bool change = false;

                System.Threading.ThreadPool.GetAvailableThreads(out available, out ioAvailable);
                System.Threading.ThreadPool.GetMaxThreads(out maxAvailable, out maxIo);
                // Example: with 4 free workers and a maximum of 400, the requested worker maximum
                // becomes 410.
                if (available <= 5)
                {
                    available = maxAvailable + 10;
                    change = true;
                }
                if (ioAvailable <= 5)
                {
                    ioAvailable = maxIo + 10;
                    change = true;
                }
                if (change)
                {
                    // SetMaxThreads returns false when the runtime rejects the values, and that is
                    // logged. No retry is made until the next call.
                    if (System.Threading.ThreadPool.SetMaxThreads(available, ioAvailable))
                    {
                        TorvoTix.UdpEvent.LogUtil.Log("CtiManager.CheckThreads: Change thread counts to worker = {0} IO = {1}", available, ioAvailable);
                    }
                    else
                    {
                        TorvoTix.UdpEvent.LogUtil.Log("CtiManager.CheckThreads: Unable to update max threads");
                    }
                }
                else if (logit)
                {
                    TorvoTix.UdpEvent.LogUtil.Log("CtiManager.CheckThreads: (free/max) worker = {0}/{1} IO = {2}/{3}", available, maxAvailable, ioAvailable, maxIo);
                }
            }
            catch (Exception ex)
            {
                log("CtiManager.CheckThread Error: " + ex.Message);
            }
        }
        #endregion

        #region Other threads
        /// <summary>
        /// Thread-pool entry that releases a device's licenses off the calling thread.
        /// </summary>
        private static void DoLicenseRelease(object state)
        {
            try
            {
                // Any state other than an CALTETIXDevice is ignored.
                CALTETIXDevice dev = (state as CALTETIXDevice);
                if (dev != null)
                {
                    // Errors from the release are caught and logged below, so a failure does not
                    // escape the pool thread.
                    dev.ReleaseLicenses();
                }

            }
            catch (Exception ex)
            {
                LogUtil.Log("DoLicenseRelease Error: {0}", ex.Message);
            }
        }
        #endregion

        #region License Release
        /// <summary>
        /// Called on startup to clear all allocated licenses.  Calls might have been
        /// lost since we left so the license needs to be released.
        /// </summary>
        internal static void ReleaseAllLicenses()
        {
            // Releases licenses at startup without knowing what was held, so orphaned allocations
            // are cleared as well. Cygnus does nothing here.
            try
            {
                // Cygnus doesn't use licenses
                if (currentPbx != ElriNia.PbxType.Cygnus)
                {
                    // Just blindly release everything including memory we never held
                    // since we may have orphans that we wouldn't otherwise know about
                    // 8/30/11 - Handle XML Pro external licensing
                    if (LicenseClient != null)
                    {
                        // The shared client, if one already exists, releases its own holdings
                        // first.
                        LicenseClient.ReleaseAllLicenses();
                    }
                    // A separate client is built from ServerIP and LicensePort alone. Each license
                    // type code is queried for its allocated count, and exactly that count is
                    // released.
                    if (cygnusSettings != null && !String.IsNullOrEmpty(cygnusSettings.ServerIP))
                    {
                        ElriNia.PbxLicenseClient lc = new ElriNia.PbxLicenseClient(cygnusSettings.ServerIP, cygnusSettings.LicensePort);

                        // 31-Aug-07 - New code to release all license types for now
                        int release = lc.GetLicenseCount("0x05");
                        // Codes with a zero or negative count are skipped. A failed release is not
                        // logged; only success is.
                        if (release > 0)
                        {
                            log("CtiManager.ReleaseAllLicenses Release Assistant count " + release);
                            if (lc.ReleaseLicense("0x05", release))
                            {
                                log("CtiManager.ReleaseAllLicenses Release Assistant Succeeded");
                            }
                        }
                        else
                        {
                            log("CtiManager.ReleaseAllLicenses: No assistant licenses allocated to shared services");
                        }
                        // Same query-then-release step for the next license type code.
                        release = lc.GetLicenseCount("0x0d");
                        if (release > 0)
                        {
                            log("CtiManager.ReleaseAllLicenses Release Web count " + release);
                            if (lc.ReleaseLicense("0x0d", release))
                            {
                                log("CtiManager.ReleaseAllLicenses Release Web Succeeded");
                            }
                        }
                        else
                        {
                            log("CtiManager.ReleaseAllLicenses: No web licenses allocated to shared services");
                        }
                        // Same step again. No message is logged when this count is zero.
                        release = lc.GetLicenseCount("0x0b");
                        if (release > 0)
                        {
                            log("CtiManager.ReleaseAllLicenses Release Mobile license count " + release);
                            if (lc.ReleaseLicense("0x0b", release))
                            {
                                log("CtiManager.ReleaseAllLicenses Release Mobile Succeeded");
                            }
                        }
                        // 9/16/11 - Release Attendant, Shared Services and ACD Agent for i-Series
                        if (currentPbx == ElriNia.PbxType.CiscoTapi)
                        {
                            // The codes in this block are released only for CiscoTapi.
                            release = lc.GetLicenseCount("0x04");
                            if (release > 0)
                            {
                                log("CtiManager.ReleaseAllLicenses Release Attendant license count " + release);
                                if (lc.ReleaseLicense("0x04", release))
                                {
                                    log("CtiManager.ReleaseAllLicenses Release Attendant Succeeded");
                                }
                            }
                            else
                            {
                                log("CtiManager.ReleaseAllLicenses: No Attendant licenses allocated to shared services");
                            }
                            release = lc.GetLicenseCount("0x09");
                            if (release > 0)
                            {
                                log("CtiManager.ReleaseAllLicenses Release Shared Services license count " + release);
                                if (lc.ReleaseLicense("0x09", release))
                                {
                                    log("CtiManager.ReleaseAllLicenses Release Shared Services Succeeded");
                                }
                            }
                            else
                            {
                                log("CtiManager.ReleaseAllLicenses: No Shared Services licenses allocated to shared services");
                            }
                            // Same query-then-release step, with no message when the count is
                            // zero.
                            release = lc.GetLicenseCount("0x0a");
                            if (release > 0)
                            {
                                log("CtiManager.ReleaseAllLicenses Release CRM license count " + release);
                                if (lc.ReleaseLicense("0x0a", release))
                                {
                                    log("CtiManager.ReleaseAllLicenses Release CRM Succeeded");
                                }
                            }
                            // Same step, again with no message for a zero count.
                            release = lc.GetLicenseCount("0x0c");
                            if (release > 0)
                            {
                                log("CtiManager.ReleaseAllLicenses Release Voicemail license count " + release);
                                if (lc.ReleaseLicense("0x0c", release))
                                {
                                    log("CtiManager.ReleaseAllLicenses Release Voicemail Succeeded");
                                }
                            }
                            // This pair uses the two-code overloads of GetLicenseCount and
                            // ReleaseLicense, and the same code pair is passed to both.
                            release = lc.GetLicenseCount("0x04", "0x15");
                            if (release > 0)
                            {
                                log("CtiManager.ReleaseAllLicenses Release ACD Agent license count " + release);
                                if (lc.ReleaseLicense("0x04", "0x15", release))
                                {
                                    log("CtiManager.ReleaseAllLicenses Release ACD Agent Succeeded");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure stops the remaining releases, and any that already succeeded stay
                // released.
                log("CtiManager.ReleaseAllLicenses Error: " + ex.Message);
            }
        }
        #endregion

        #region Utility functions

        /// <summary>
        /// The state argument is not used, so the method fits a WaitCallback or timer callback
        /// signature.
        /// </summary>
        internal static void CheckParkedCalls(object state)
        {
            CALTETIXDevice dev;
            // Each device has its own try so one failure does not stop checks on the rest; only
            // CALTETIXDevice entries are checked.
            for (int i = 0; i < devList.Count; i++)
            {
                try
                {
                    // Devices that are not CALTETIXDevice give null here and are skipped.
                    dev = (devList[i] as CALTETIXDevice);
                    // 11/01/13 - Check for Missed Transfer condition 
                    if (dev != null)
                    {
                        // CheckParkedTrunks runs in the device's own code, and a throw from it is
                        // logged with its stack trace before the loop moves on.
                        dev.CheckParkedTrunks();
                    }
                }
                catch (Exception ex)
                {
                    log("CtiManager.CheckParkedCalls Error: " + ex.Message);
                    log(ex.StackTrace);
                }
            }
            return;
        }

        /// <summary>
        /// Used to shutdown and re-initialize the CTI subsystem if a TAPI service disconnect event occurs that we
        /// cannot handle internally
        /// </summary>
        internal static int PerformReset(bool full)
        {
            // Returns 0 on the full-restart path or on any error. On the in-place path it returns
            // Initialize's result.
            int retVal = 0;
            try
            {
                // Deal with TSR.EXE issue
                System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
                
                // The helper must sit in the same directory as the executing assembly. A full
                // reset happens only when full is true and that file exists; otherwise the reset
                // is done in place.
                System.IO.FileInfo fi = new System.IO.FileInfo(asm.Location);
                string restartApp = fi.Directory.FullName;
                restartApp = System.IO.Path.Combine(restartApp, "ServiceRestarter.exe");
                bool running = full && System.IO.File.Exists(restartApp);

                if (running)
                {
                    // 07/16/12 - Unregister all channels and stop everything
                    System.Runtime.Remoting.Channels.IChannel[] channels = System.Runtime.Remoting.Channels.ChannelServices.RegisteredChannels;
                    // Each channel is unregistered in its own try, so one failure does not leave
                    // the rest registered.
                    for (int i = 0; i < channels.Length; i++)
                    {
                        try
                        {
                            System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(channels[i]);
                        }
                        catch { }
                    }
                    // The UDP sender is shut down only on the full path. The in-place path leaves
                    // it running for Initialize to reuse.
                    if (udpSender != null)
                    {
                        udpSender.Shutdown();
                    }
                }
                
                // Both paths run Shutdown(false) before restarting or reinitializing.
                Shutdown(false);
                if (running)
                {
                    System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo();
                    psi.FileName = restartApp;
                    // The two quoted strings are passed to the helper process unchanged.
                    psi.Arguments = "\"SELTELIO\" \"CALTETIX-i\\Shared Services\\logfiles\"";
                    psi.CreateNoWindow = true;
                    log("CtiManager.PerformReset: Start process " + psi.FileName + " " + psi.Arguments);
                    // The helper is started before this process is killed, so it can carry out the
                    // restart after this one ends.
                    System.Diagnostics.Process.Start(psi);
                    // Wait 10 seconds then try to shutdown
                    System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(StopProcess));
                    // As a background thread it does not by itself keep the process alive.
                    // StopProcess kills the process in any case.
                    t.IsBackground = true;
                    t.Start();
                }
                else
                {
                    log("CtiManager.PerformReset: Reinitialize TAPI connections");
                    // currentProvider is the provider that is reinitialized.
                    retVal = Initialize(currentProvider);
                }
            }
            catch (Exception ex)
            {
                log("CtiManager.PerformReset Error: " + ex.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Stop the current process, allow time for process start and then exit
        /// </summary>
        private static void StopProcess()
        {
            try
            {
                // Ten seconds gives the helper started in PerformReset time to come up before this
                // process ends.
                System.Threading.Thread.Sleep(10000);
                log("CtiManager.StopProcess: Forcing hard shutdown");
                System.Threading.Thread.Sleep(100);
                // Kill ends the process at once, without running any further shutdown code.
                // Exceptions are swallowed, since no recovery is possible here.
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            catch { }
        }

        /// <summary>
        /// Called by the TimerCallback object whenever a TAPI disconnect event is received
        /// </summary>
        internal static void ReInitTapi(object state)
        {
            // Retries InitTapi until it succeeds, with no limit on attempts. reconnecting stays
            // true for the whole loop, which stops SendDeviceStatus from scheduling another reset
            // meanwhile.
            bool Done = false;
            reconnecting = true;
            // needReset is cleared at the start, so the disconnect that triggered this run does
            // not reschedule it.
            needReset = false;
            while (!Done)
            {
                try
                {
                    // Wait 1 minute between attempts
                    System.Threading.Thread.Sleep(60000);
                    // The device list is emptied before each attempt so that InitTapi rebuilds it
                    // from scratch. The sleep above means even the first attempt waits one minute.
                    if (devList != null)
                    {
                        devList.Clear();
                    }

                    log("CtiManager.ReInitTapi: Attempt reconnect");
                    // Exceptions are logged and the loop goes on, so only a true result from
                    // InitTapi ends the retries.
                    Done = InitTapi();
                    if (Done)
                    {
                        needReset = false;
                        log("CtiManager.ReInitTapi Succeeded");
                    }
                    else
                    {
                        log("CtiManager.ReInitTapi Failed");
                    }
                }
                catch (Exception ex)
                {
                    log("CtiManager.ReInitTapi Error: " + ex.Message);
                }
            }
            reconnecting = false;
        }

        /// <summary>
        /// Timer-driven housekeeping; the state argument is not used. Each device is processed in
        /// its own try with an empty catch, so a failing device is skipped silently and the rest
        /// are still checked.
        /// </summary>
        internal static void SendDeviceStatus(object state)
        {
            for (int i = 0; i < devList.Count; i++)
            {
                try
                {
                    if (devList[i] is CALTETIXDevice)
                    {
                        CALTETIXDevice dev = (CALTETIXDevice)devList[i];
                        // Only CALTETIXDevice gets the license and long-offering checks below.
                        // CiscoDevice only has its status sent.
                        dev.SendDeviceStatus(null);

                        // Check for unexpected licenses (like when a handset leaves the system without handing over its WM)
                        if (String.IsNullOrEmpty(dev.Descriptor.Owner) &&
                            dev.m_acquiredLicenses != ElriNia.LicenseMode.None && 
                            dev.m_acquiredLicenses != sharedLicenses)
                        {
                            // Releases when the device has no owner and holds licenses other than
                            // None. A device whose licenses equal sharedLicenses is left alone,
                            // because the mode is compared as a single value.
                            log("CtiManager.SendDeviceStatus: Release licenses for unopened device " + dev.Descriptor.Number);
                            dev.ReleaseLicenses();
                        }

                        // 03/22/12 - Perform checking for long offering calls
                        if (!cygnus)
                        {
                            // Long-offering checks are skipped for cygnus. findOfferingCall gives
                            // null when no call is offering, and the flag is then cleared.
                            MimeVio.ICall call = dev.findOfferingCall();
                            if (call != null)
                            {
                                TimeSpan interval = DateTime.Now.Subtract(call.LastChangeTime);
                                // maxOffering is in seconds. For example, with maxOffering = 120,
                                // a call last changed 150 seconds ago is over the limit.
                                if (interval.TotalSeconds > maxOffering)
                                {
                                    // LongOffering makes the handling below run once per stuck
                                    // call. Later ticks skip it until the flag is cleared.
                                    if (!dev.LongOffering)
                                    {
                                        string msg = String.Format("********Long Offering State on extension {0}", dev.Descriptor.Number);
                                        dev.LongOffering = true;
                                        bool generateEvent = false;
                                        log(msg);
                                        if (sysLog != null)
                                        {
                                            // The warning goes to the event log as well as the
                                            // regular log when sysLog is set.
                                            sysLog.WriteEntry(msg, System.Diagnostics.EventLogEntryType.Warning);
                                        }
                                        // Only take action for ringing voice devices
                                        if (dev.Descriptor.DeviceType == ElriNia.DeviceTypes.Dn ||
                                            dev.Descriptor.DeviceType == ElriNia.DeviceTypes.ACD ||
                                            dev.Descriptor.Name.IndexOf("Ordinary") >= 0)
                                        {
                                            // An empty monDevices means every eligible device is
                                            // handled. Otherwise only numbers in monDevices are.
                                            // The Name match used above is case-sensitive.
                                            if (monDevices.Count == 0 ||
                                                monDevices.Contains(dev.Descriptor.Number))
                                            {
                                                log(String.Format("{0} Hiding long offering call via State Unknown", dev.Descriptor.Number));
                                                // The call is marked Unknown and dropped from the
                                                // device. LongOffering stays true on this path.
                                                call.State = ElriNia.CallStates.Unknown;
                                                dev.removeCall(call);
                                                generateEvent = true;
                                            }
                                        }
                                        else if (dev.Descriptor.DeviceType == ElriNia.DeviceTypes.Extension && !dev.IsAlerting)
                                        {
                                            // For an Extension that is not alerting, the call is
                                            // hidden the same way and the flag is cleared at once.
                                            log(String.Format("{0} Phone is not alerting: Hiding long offering call via State Unknown", dev.Descriptor.Number));
                                            call.State = ElriNia.CallStates.Unknown;
                                            dev.removeCall(call);
                                            generateEvent = true;
                                            dev.LongOffering = false;
                                        }
                                        if (!generateEvent)
                                        {
                                            // Reached for devices that match neither branch, or
                                            // Dn/ACD devices excluded by monDevices. The call's
                                            // real state is re-read instead.
                                            log(String.Format("{0} Not hiding long offering call {1}", dev.Descriptor.Number, call.ToString()));
                                            ElriNia.CallStates cs = ((MimeVio.CCall)call).RefreshState();
                                            if (cs != ElriNia.CallStates.Offering)
                                            {
                                                log(String.Format("{0} Changed call state from offering for call {1}", dev.Descriptor.Number, call.ToString()));
                                                // Simulate state change event
                                                dev.callStateChange(call, cs, 0, 4);
                                                // A synthetic state change is fed through the
                                                // device's normal handler, and the flag is cleared.
                                                // If the state is still Offering, the flag stays set
                                                // and nothing more happens on later ticks.
                                                dev.LongOffering = false;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Call isn't really offering, reset flag
                                    dev.LongOffering = false;
                                }
                            }
                            else
                            {
                                // No call offering, reset flag
                                dev.LongOffering = false;
                            }
                        }
                    }
                    // 9/16/11 - Transfer device status checks to CiscoDevice code
                    else if (devList[i] is CiscoDevice)
                    {
                        // Status checks for CiscoDevice are left to its own SendDeviceStatus.
                        CiscoDevice dev = (CiscoDevice)devList[i];
                        dev.SendDeviceStatus(null);
                    }
                }
                catch { }
            }
            // Check for config file changes for FlexUC options
            try
            {
                // Options are reloaded when the config file's write time is later than
                // lastConfigChange. A missing file or a null path is skipped.
                if (SvcConfigFile != null && System.IO.File.Exists(SvcConfigFile) &&
                    System.IO.File.GetLastWriteTime(SvcConfigFile) > lastConfigChange)
                {
                    log("CtiManager.SendDeviceStatus: Reload options from config file due to config file update");
                    FetchOptions();
                }
            }
            catch (Exception ex)
            {
                log("CtiManager.SendDeviceStatus: Error checking for SvcConfig.ini Update: " + ex.Message);
            }
            // 4/19/13 - Release any old remote hold on licenses before performing daily license checks
            RemoteLicensing[] licenses = remoteLicensees.ToArray();
            foreach (RemoteLicensing remote in licenses)
            {
                TimeSpan interval = DateTime.Now.Subtract(remote.LastRenewal);
                // A remote hold is released after more than five minutes without renewal. For
                // example, a last renewal at 10:00 is released by a tick at 10:06, and kept at
                // 10:04.
                if (interval.TotalMinutes > 5)
                {
                    remoteLicensees.Remove(remote);
                    LicenseClient.ReleaseLicenses(remote.User, remote.Assigned);
                    TorvoTix.UdpEvent.LogUtil.Log("SendDeviceStatus: Remove remote licensee {0} with LastRenewal = {1}", remote.User, remote.LastRenewal.ToLongTimeString());
                }
            }

            // Only the day of the month is compared, so the daily work runs on the first tick
            // after midnight.
            if (DateTime.Now.Day != lastNameFetch.Day)
            {
                lastNameFetch = DateTime.Now;
                // 8/16/11 - Must use XML method on separate thread due to possable 1.5 minute login time
                if (currentPbx == ElriNia.PbxType.CiscoTapi)
                {
                    // On CiscoTapi, XmlInitProc runs on a pool thread so this tick does not block.
                    // Other types fetch names inline.
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(XmlInitProc));
                }
                else
                {
                    FetchExtensionNames();
                }
                if (currentPbx != ElriNia.PbxType.Cygnus)
                {
                    // CheckLicenses also updates lastLicenseFetch, so the hourly branch does not
                    // fire again in the same hour.
                    CheckLicenses();
                }
                CheckCalls();
                CheckMemory();
                CheckThreads(true);
            }
            else if (DateTime.Now.Hour != lastLicenseFetch.Hour)
            {
                // Don't use license code for Cygnus
                if (currentPbx != ElriNia.PbxType.Cygnus)
                {
                    // This branch runs when the hour of the last license fetch differs from the
                    // current hour.
                    CheckLicenses();
                }
                else
                {
                    // Cygnus only records the time, so this branch fires at most once per hour.
                    lastLicenseFetch = DateTime.Now;
                }
                // Hourly checks run in the same order as the daily ones, but without the name
                // fetch.
                CheckCalls();
                CheckMemory();
                CheckThreads(true);
            }
            else
            {
                // We're not doing the daily license checks, just check thread count
                CheckThreads(false);
                // 9/3/14 - Check again if no shared licenses
                if (sharedLicenses == ElriNia.LicenseMode.None && devList.Count > 1)
                {
                    // When the server has not reported SharedServices and there is more than one
                    // device, the license check repeats on every tick.
                    CheckLicenses();
                }
            }
            if (needReset && !reconnecting)
            {
                // Shutdown() runs a full shutdown. ReInitTapi then reconnects on a pool thread and
                // sets reconnecting, so later ticks do not queue it again.
                log("CtiManager.SendDeviceStatus:  Schedule TAPI reset...");
                Shutdown();
                // currentProvider is passed as state, but ReInitTapi does not read it.
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ReInitTapi), currentProvider);
            }
            else if ((resetEnabled && resetSchedule.Interval != ElriNia.EventInterval.Never && DateTime.Now > resetSchedule.TimeOfDay))
            {
                // This branch runs when resets are enabled, the interval is not Never and the
                // current time is past TimeOfDay.
                log("CtiManager.PerformReset from scheduled time " + resetSchedule.TimeOfDay.ToString());
                // Check for XML configuration and save it if so
                string savedSched = System.IO.Path.Combine(TorvoTix.UdpEvent.LogUtil.WorkingFolder, "RestartSchedule.xml");
                // The schedule is saved only if RestartSchedule.xml already exists in the working
                // folder, so no new file is created here.
                if (System.IO.File.Exists(savedSched))
                {
                    SaveRestartSchedule();
                }
                else
                {
                    log("CtiManager.PerformReset: don't create RestartSchedule.xml");
                }
                // fullReset decides whether PerformReset restarts the process through the helper
                // or reinitializes in place.
                PerformReset(fullReset);
            }
        }
        #endregion

        /// <summary>
        /// Release all handles and lines and disconnect from providers and sub-systems
        /// </summary>
        public static void Shutdown()
        {
            // The public overload passes true, while PerformReset calls Shutdown(false) directly.
            Shutdown(true);
        }
    }

}
