/*
 * Runs the CTI manager's background housekeeping. It passes user, mobility and phone-state events
 * to subscriber lists, saves phone message templates as XML, and polls licenses, memory, threads
 * and device call state. SendDeviceStatus is the periodic driver: it refreshes devices, reloads
 * options when the config file changes and runs daily and hourly checks. It then either restarts
 * TAPI when needReset is set or runs a scheduled reset. Shutdown stops timers, closes devices and
 * TAPI and releases licenses, and PerformReset builds on it. Shared static state such as devList,
 * the license flags and ParkStatus ties these methods together.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.Generic;
using System.Threading;
using System.Security.Principal;
using System.Windows;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;
using RPPhone;
using RPStd;
using MimeVio;
using Localizer;
using ElriNia;
using TorvoTix.UdpEvent;
using BraviRia;

using Vision.Data;
using TorvoTix.VoiceMail;
using TorvoTix.CallSchedule;

namespace TorvoTix.CtiServer
{
    public partial class CtiManager : MarshalByRefObject, ElriNia.ICtiManager, ElriNia.ElriNiaManager, ElriNia.IPhoneMsgServer, ElriNia.IProfilesManager
    {
        #region Internal Callback Handler for Event Invocation

        /// <summary>
        /// Passes a deleted-user notification to each subscriber in _CtiUserDeleted. The loop walks
        /// from the last index down, so removing the subscriber at the current index does not shift
        /// the entries still to be visited. A subscriber whose call throws is logged and removed,
        /// so later events skip it. state goes through an as-cast, so anything other than a CtiUser
        /// reaches subscribers as null.
        /// </summary>
        internal static void UserDeletedCallback(object state)
        {
            CtiUserEvent evt = null;
            for (int ith = _CtiUserDeleted.Count - 1; ith >= 0; ith--)
            {
                try
                {
                    evt = _CtiUserDeleted[ith];
                    evt(state as CtiUser);
                }
                catch (Exception exc)
                {
                    LogUtil.Log("UserDeletedCallback Error: {0}", exc.Message);
                    if (evt != null)
                    {
                        _CtiUserDeleted.Remove(evt);
                    }
                }
            }
        }


        /// <summary>
        /// Same pass as UserDeletedCallback, over _CtiUserUpdated: a reverse walk, failing
        /// subscribers logged and removed, and a non-CtiUser state delivered as null.
        /// </summary>
        internal static void UserUpdatedCallback(object state)
        {
            CtiUserEvent evt = null;
            for (int ith = _CtiUserUpdated.Count - 1; ith >= 0; ith--)
            {
                try
                {
                    evt = _CtiUserUpdated[ith];
                    evt(state as CtiUser);
                }
                catch (Exception exc)
                {
                    LogUtil.Log("UserUpdatedCallback Error: {0}", exc.Message);
                    if (evt != null)
                    {
                        _CtiUserUpdated.Remove(evt);
                    }
                }
            }
        }

        /// <summary>
        /// Same reverse walk and drop-on-failure rule, over _MobilityChanged. Unlike the user
        /// callbacks, state is unboxed with a direct cast, so it must hold a boxed
        /// MobilePresenceState.
        /// </summary>
        internal static void MobilityChangedCallback(object state)
        {
            MobilityChangedEvent evt = null;
            for (int ith = _MobilityChanged.Count - 1; ith >= 0; ith--)
            {
                try
                {
                    evt = _MobilityChanged[ith];
                    evt((MobilePresenceState)state);
                }
                catch (Exception exc)
                {
                    LogUtil.Log("MobilityChangedCallback Error: {0}", exc.Message);
                    if (evt != null)
                    {
                        _MobilityChanged.Remove(evt);
                    }
                }
            }
        }

        /// <summary>
        /// Same pass over _PhoneStateChanged, with the reverse walk and drop-on-failure rule; a
        /// state that is not a PhoneDescriptor arrives as null.
        /// </summary>
        internal static void PhoneStateCallback(object state)
        {
            PhoneStateChangedEvent evt = null;
            for (int ith = _PhoneStateChanged.Count - 1; ith >= 0; ith--)
            {
                try
                {
                    evt = _PhoneStateChanged[ith];
                    evt(state as PhoneDescriptor);
                }
                catch (Exception exc)
                {
                    LogUtil.Log("PhoneStateCallback Error: {0}", exc.Message);
                    if (evt != null)
                    {
                        _PhoneStateChanged.Remove(evt);
                    }
                }
            }
        }

        #endregion  // Internal Callback Handler for Event Invocation

        #region Profiles Manger Routines
        /// <summary>
        /// Writes definedTemplates to PhMsgTemplates.xml under appPath. An existing file is first
        /// copied to a .bak twin and then deleted. If creating or serializing fails after that, the
        /// previous templates remain in the .bak file, and loadTemplates restores it when the main
        /// file is missing. Copy and delete failures are ignored and the write is still attempted;
        /// any later failure is only logged.
        /// </summary>
        internal static void saveTemplates()
        {
            string path = appPath;
            try
            {
                path += @"\PhMsgTemplates.xml";
                if (File.Exists(path))
                {
                    try
                    {
                        // Passing true overwrites an older .bak, so only one backup generation is
                        // kept.
                        File.Copy(path, path + ".bak", true);
                    }
                    catch { }
                    try
                    {
                        File.Delete(path);
                    }
                    catch { }
                }

                Stream strm = System.IO.File.Create(path);
                StreamWriter sw = new StreamWriter(strm);
                XmlSerializer sz = new XmlSerializer(typeof(ElriNia.PhoneMsgTemplates));
                // Serializes the whole PhoneMsgTemplates object as one XML document, covering
                // every message with its button labels.
                sz.Serialize(sw, definedTemplates);
                sw.Flush();
                sw.Close();
            }
            catch (Exception exc)
            {
                LogUtil.Log("saveTemplates Error: " + exc.Message);
            }
        }

        /// <summary>
        /// Loads PhoneMsgTemplates from PhMsgTemplates.xml into definedTemplates. It first restores
        /// the file from its .bak copy when only the backup exists, as after a save that failed
        /// between delete and write. The loaded data replaces definedTemplates only when it is a
        /// PhoneMsgTemplates; read or parse errors are logged and leave the current value.
        /// definedTemplates and its Messages must already be non-null, because the count check at
        /// the end dereferences them.
        /// </summary>
        internal static void loadTemplates()
        {
            string path = appPath + @"\PhMsgTemplates.xml";
            try
            {
                // 20130913 Restore .bak file if needed
                if (!File.Exists(path) && File.Exists(path + ".bak"))
                {
                    try
                    {
                        File.Copy(path + ".bak", path, true);
                    }
                    catch { }
                }
                if (File.Exists(path))
                {
                    Stream strm = System.IO.File.OpenRead(path);
                    XmlSerializer sz = new XmlSerializer(typeof(PhoneMsgTemplates));
                    object data = sz.Deserialize(strm);
                    if (data != null)
                    {
                        if (data is PhoneMsgTemplates)
                        {
                            definedTemplates = (PhoneMsgTemplates)data;
                        }
                    }
                    strm.Close();
                }
            }
            catch (Exception exc)
            {
                LogUtil.Log("loadTemplates Error: " + exc.Message);
            }
            // Runs whether or not loading succeeded: a missing file, a parse failure or a saved
            // file with zero messages all lead to the four defaults below. They are added in
            // memory only; nothing here writes them to disk.
            if (definedTemplates.Messages.Count == 0)
            {
                // Each template pairs a display text with its button labels; the angle-bracket
                // markers are stored as literal text and are not substituted by this method.
                PhoneMsg msg = new PhoneMsg("Caller: <Name>",
                    new string[] { "Send", "Park", "VM", "Msg" });
                definedTemplates.Messages.Add(msg);
                msg = new PhoneMsg("Visitor: <Name>",
                    new string[] { "Send", "Wait", "Decline" });
                definedTemplates.Messages.Add(msg);
                msg = new PhoneMsg("Call Parked at <l>",
                    new string[] { "OK", "VM", "Msg" });
                definedTemplates.Messages.Add(msg);
                msg = new PhoneMsg("Late for a Meeting",
                    new string[] { "OK", "NoShow" });
                definedTemplates.Messages.Add(msg);
            }
        }

        #endregion // Profiles Manager Routines

        /// <summary>
        /// Asks each CALTETIXDevice in devList to run its own phantom call check. The try encloses
        /// the whole loop, so an exception from one device also ends the checks for the devices
        /// after it.
        /// </summary>
        internal static void CheckCalls()
        {
            try
            {
                log("CtiManager.CheckCalls: Look for phantom call handles");
                for (int ic = 0; ic < devList.Count; ic++)
                {
                    // Entries that are not CALTETIXDevice are skipped, so only CALTETIX devices are checked
                    // for phantom call handles.
                    CALTETIXDevice dev = devList[ic] as CALTETIXDevice;
                    if (dev != null)
                    {
                        dev.CheckCalls();
                    }
                }
            }
            catch (Exception exc)
            {
                log("CtiManager.CheckCalls Error: " + exc.Message);
            }
        }

        /// <summary>
        /// Refreshes the license-derived state from the license server: demoMode,
        /// presenceLicenseStatus and the sharedLicenses flag set. It runs under licenseLock so that
        /// concurrent callers, such as the daily and hourly paths in SendDeviceStatus, do not
        /// interleave partial updates. On a CaltetixIp PBX only the fetch time is stamped.
        /// </summary>
        internal static void CheckLicenses()
        {
            lock (licenseLock)
            {
                PbxLicenseClient checker;
                int actCount;

                try
                {
                    // Stamped before any server call, so even a failed check counts as this hour's
                    // attempt. The hourly test in SendDeviceStatus therefore does not repeat it
                    // until the hour changes.
                    lastLicenseFetch = DateTime.Now;
                    if (currentPbx != ElriNia.PbxType.CaltetixIp)
                    {
                        // 20130528 Handle Free License required for 2.xx SIP support
                        checker = new PbxLicenseClient(cygnusSettings.ServerIP, cygnusSettings.LicensePort);

                        // In free license mode every feature flag is granted and presence is
                        // available without counting licenses. This method never clears demoMode,
                        // so once it is set here it stays set through later checks.
                        if (checker.FreeLicenseMode())
                        {
                            demoMode = true;
                            presenceLicenseStatus = MobilePresenceState.Available;
                            sharedLicenses = LicenseMode.Assistant | LicenseMode.CustomerData |
                                    LicenseMode.VersionFull | LicenseMode.VersionSI |
                                    LicenseMode.VersionOI | LicenseMode.VersionSPPt;
                        }
                        else
                        {
                            // Presence is available if this server already holds the license the
                            // log calls mobile, which is then released, or if the pool still has
                            // one free. Otherwise presence is unavailable.
                            if (checker.HasLicense("0x0b"))
                            {
                                LogUtil.Log("CtiManager.CheckLicenses: Mobile license found");
                                presenceLicenseStatus = MobilePresenceState.Available;

                                // 20120910 Release the mobile license for AVAX
                                LogUtil.Log("CtiManager.CheckLicenses:  Release mobile license");
                                // The status is decided before the release, so releasing does not
                                // change presenceLicenseStatus for this check.
                                checker.ReleaseLicense("0x0b");
                            }
                            else if (checker.AvailableLicenseCount("0x0b") > 0)
                            {
                                LogUtil.Log("CtiManager.CheckLicenses: Mobile license available");
                                presenceLicenseStatus = MobilePresenceState.Available;
                            }
                            else
                            {
                                LogUtil.Log("CtiManager.CheckLicenses: Mobile license missing");
                                presenceLicenseStatus = MobilePresenceState.Unavailable;
                            }

                            // 20120707 Hard Requirement for full shared services functionality for 1.6
                            // 20130630 Reenabled assistant mode for CCMS Mode.
                            sharedLicenses = LicenseMode.NoSharedServiceLicenses;

                            // Check for Shared Services License
                            actCount = checker.AvailableLicenseCount("0x04");
                            // sharedLicenses was just reset to NoSharedServiceLicenses, so each
                            // check builds the flag set from scratch. A free shared-services
                            // license assigns Assistant and BuildingAutomation, and the following
                            // checks OR more flags onto that.
                            if (actCount > 0)
                            {
                                LogUtil.Log("CtiManager.CheckLicenses: Available Shared Services licenses = {0}", actCount);
                                sharedLicenses = LicenseMode.Assistant | LicenseMode.BuildingAutomation;
                            }

                            // 20130525 Check for Enhanced CRM Feature License
                            if (checker.AvailableLicenseCount("0x0a") > 0)
                            {
                                LogUtil.Log("CtiManager.CheckLicense: Enhanced CRM license available");
                                sharedLicenses |= LicenseMode.CustomerData;
                            }

                            // 20130618 Check for Unified Messaging License
                            actCount = checker.AvailableLicenseCount("0x09");
                            // Tiered by the free count of this license: 1 to 3 gives VersionFull,
                            // 4 adds VersionSI, 5 adds VersionOI, and 6 or more adds VersionSPPt.
                            // For example, actCount = 5 yields VersionFull | VersionSI |
                            // VersionOI.
                            if (actCount > 0)
                            {
                                LogUtil.Log("CtiManager.CheckLicense: Version license count = {0}", actCount);
                                sharedLicenses |= LicenseMode.VersionFull; // Original Behavior for default
                                if (actCount > 3)
                                    sharedLicenses |= LicenseMode.VersionSI;
                                if (actCount > 4)
                                    sharedLicenses |= LicenseMode.VersionOI;
                                if (actCount > 5)
                                    sharedLicenses |= LicenseMode.VersionSPPt;
                            }

                            // 20121211 Check for Assistant or Web Outlook Allocation
                            actCount = checker.GetLicenseCount("0x05");
                            // The allocated and available counts for the assistant and web
                            // licenses are only logged; they do not change sharedLicenses.
                            LogUtil.Log("CtiManager.CheckLicenses: Allocated Assistant license count = {0}", actCount);
                            actCount = checker.AvailableLicenseCount("0x05");
                            LogUtil.Log("CtiManager.CheckLicenses: Available Assistant license count = {0}", actCount);

                            actCount = checker.GetLicenseCount("0x0d");
                            LogUtil.Log("CtiManager.CheckLicenses: Allocated Web license count = {0}", actCount);
                            actCount = checker.AvailableLicenseCount("0x0d");
                            LogUtil.Log("CtiManager.CheckLicenses: Available Web license count = {0}", actCount);

                        }
                        log(string.Format("CtiManager.CheckLicenses:  Demo Mode = {0} and Shared Licenses = {1}",
                                demoMode, sharedLicenses));
                    }
                }
                catch (Exception exc)
                {
                    log("CtiManager.CheckLicenses Error: " + exc.Message);
                    // A failure marks presence unavailable but leaves sharedLicenses and demoMode
                    // at whatever values were reached before the exception.
                    presenceLicenseStatus = MobilePresenceState.Unavailable;
                }
            }
        }

        /// <summary>
        /// Logs a memory snapshot: the managed heap after a forced collection, the TAPI buffer
        /// counters, live instance counts of the call objects, pending UDP events, and the
        /// process's paged, virtual and working-set sizes with their peaks. Apart from the
        /// collection it changes no state, and any failure is only logged.
        /// </summary>
        internal static void CheckMemory()
        {
            try
            {
                long eventCount = 0;
                if (udpSender == null)
                {
                    log("CtiMnager.CheckMemory: No UDP Event Sender");
                }
                else
                {
                    // Without a sender, the pending event count is reported as 0.
                    eventCount = udpSender.TotalPendingEvents;
                }
                System.GC.Collect();

                // GetTotalMemory(true) lets collection and finalization finish before measuring,
                // after the explicit Collect above; 1048576 is 1024 * 1024, the number of bytes in
                // a megabyte.
                double heap = System.GC.GetTotalMemory(true) / 1048576;
                log(string.Format("Heap Memory: Total: {0} MB; Free Buffers: {1}; Pending Buffers: {2}; Pending Blocks: {3}",
                            heap.ToString("N1"), TapiProvider.HeapCount, TapiProvider.BufferCount, TapiProvider.BlockCount));

                string msg = string.Format("Object counts -- Call: {0}; CallInfo: {1}; AddressInfo: {2}, Events: {3}",
                            new Object[] { CCall.InstanceCount.ToString("N0"),
                        CLineCallInfo.InstanceCount.ToString("N0"),
                        CLineAddressStatus.InstanceCount.ToString("N0"), eventCount.ToString("N0") });
                log(msg);


                // Get the Current Process object
                Process p = Process.GetCurrentProcess();

                // Display the physical memory usage for the associated process
                // in gigabytes and megabytes...

                double pagemem = p.PagedMemorySize64 / 1048576;
                double virmem = p.VirtualMemorySize64 / 1048576;
                double physmem = p.WorkingSet64 / 1048576;

                double ppagemem = p.PeakPagedMemorySize64 / 1048576;
                double pvirmem = p.PeakVirtualMemorySize64 / 1048576;
                double pphysmem = p.PeakWorkingSet64 / 1048576;

                // Each pair is current/peak in megabytes, printed with one decimal place by the N1
                // format.
                log(string.Format("Process Memory --  Paged: {0}/{1} MB; Virtual: {2}/{3} MB; Physical {4}/{5} MB",
                            new Object[] { pagemem.ToString("N1"), ppagemem.ToString("N1"), 
                                virmem.ToString("N1"), pvirmem.ToString("N1"),
                                physmem.ToString("N1"), pphysmem.ToString("N1")}));
            }
            catch (Exception exc)
            {
                log("CtiManager.CheckMemory Error: " + exc.Message);
            }
        }

        /// <summary>
        /// Checks the thread pool for starvation: when five or fewer worker or IO threads are free,
        /// that pool's maximum is raised to its current maximum plus 10. For example, 3 free
        /// workers with a maximum of 1000 request a worker maximum of 1010. When nothing needs
        /// changing and logit is set, the free and maximum counts are logged.
        /// </summary>
        internal static void CheckThreads(bool logit)
        {
            try
            {
                int workerThreads = 0;
                int ioThreads = 0;

                int maxWorker = 0;
                int maxIOthreads = 0;

                bool change = false;

                ThreadPool.GetAvailableThreads(out workerThreads, out ioThreads);
                ThreadPool.GetMaxThreads(out maxWorker, out maxIOthreads);
                if (workerThreads <= 5)
                {
                    workerThreads = maxWorker + 10;
                    change = true;
                }
                if (ioThreads <= 5)
                {
                    ioThreads = maxIOthreads + 10;
                    change = true;
                }
                if (change)
                {
                    // SetMaxThreads returns false when the runtime rejects the requested values;
                    // the outcome is only logged.
                    if (ThreadPool.SetMaxThreads(workerThreads, ioThreads))
                    {
                        LogUtil.Log("CtiManager.CheckThreads: Change thread counts to worker = {0} IO = {1}",
                                workerThreads, ioThreads);
                    }
                    else
                    {
                        LogUtil.Log("CtiManager.CheckThreads: Unable to update max threads");
                    }
                }
                else if (logit)
                {
                    LogUtil.Log("CtiManager.CheckThreads: (free/max) worker = {0}/{1} IO = {2}/{3}",
                            workerThreads, maxWorker, ioThreads, maxIOthreads);
                }
            }
            catch (Exception exc)
            {
                log("CtiManager.CheckThread Error: " + exc.Message);
            }
        }

        /// <summary>
        /// Returns every allocated license of four kinds to the license server, releasing the whole
        /// allocated count of each kind in one call. The logs call these kinds assistant, web,
        /// mobile and shared services. Shutdown calls this when no Cygnus common interface is
        /// active. Nothing happens on a CaltetixIp PBX or when no server IP is configured.
        /// </summary>
        internal static void ReleaseAllLicenses()
        {
            try
            {
                // License release only applies when the PBX is not CaltetixIp and a license server IP
                // is configured. Otherwise nothing is released.
                if (currentPbx != ElriNia.PbxType.CaltetixIp &&
                    cygnusSettings != null && !string.IsNullOrEmpty(cygnusSettings.ServerIP))
                {
                    PbxLicenseClient checker = new PbxLicenseClient(cygnusSettings.ServerIP, cygnusSettings.LicensePort);
                    int licCount = checker.GetLicenseCount("0x05");
                    // A count of zero skips the release; only a successful release is logged, and
                    // a false return passes silently.
                    if (licCount > 0)
                    {
                        log("CtiManager.ReleaseAllLicenses Release Assistant count " + licCount.ToString());
                        if (checker.ReleaseLicense("0x05", licCount))
                        {
                            log("CtiManager.ReleaseAllLicenses Release Assistant Succeeded");
                        }
                    }
                    else
                    {
                        log("CtiManager.ReleaseAllLicenses: No assistant licenses allocated to shared services");
                    }

                    licCount = checker.GetLicenseCount("0x0d");
                    if (licCount > 0)
                    {
                        log("CtiManager.ReleaseAllLicenses Release Web count " + licCount.ToString());
                        if (checker.ReleaseLicense("0x0d", licCount))
                        {
                            log("CtiManager.ReleaseAllLicenses Release Web Succeeded");
                        }
                    }
                    else
                    {
                        log("CtiManager.ReleaseAllLicenses: No web licenses allocated to shared services");
                    }

                    licCount = checker.GetLicenseCount("0x0b");
                    if (licCount > 0)
                    {
                        log("CtiManager.ReleaseAllLicenses Release Mobile license count " + licCount.ToString());
                        if (checker.ReleaseLicense("0x0b", licCount))
                        {
                            log("CtiManager.ReleaseAllLicenses Release Mobile Succeeded");
                        }
                    }

                    // Free Shared Servies License for 1.6
                    licCount = checker.GetLicenseCount("0x04");
                    if (licCount > 0)
                    {
                        log("CtiManager.ReleaseAllLicenses Release Shared Services license count " + licCount.ToString());
                        if (checker.ReleaseLicense("0x04", licCount))
                        {
                            log("CtiManager.ReleaseAllLicenses Release Shared Services Succeeded");
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                log("CtiManager.ReleaseAllLicenses Error: " + exc.Message);
            }
        }

        // Monitor for potentially bogus Parked Calls (ringing) during Dialing
        internal static void CheckParkedCalls(object state)
        {
            // A non-CALTETIX entry gives a null dev, and that throws inside the per-device try. One bad
            // entry is logged and the loop goes on to the next device.
            for (int ic = 0; ic < devList.Count; ic++)
            {
                try
                {
                    CALTETIXDevice dev = devList[ic] as CALTETIXDevice;
                    // Each device scans its own parked trunks; the per-device try keeps one
                    // failing device from stopping the scan of the rest. state is not used.
                    dev.CheckParkedTrunks();
                }
                catch (Exception exc)
                {
                    log("CtiManager.CheckParkedCalls Error: " + exc.Message);
                    log(exc.StackTrace);
                }
            }
        }

        /// <summary>
        /// Resets the service. With full set and ServiceRestarter.exe beside the executing
        /// assembly, it unregisters every remoting channel, stops the UDP sender, shuts down
        /// softly, starts the restarter and schedules a forced kill of this process. Otherwise it
        /// shuts down softly and re-runs Initialize with currentProvider, returning that result.
        /// The restarter path and any exception return 0.
        /// </summary>
        internal static int PerformReset(bool full)
        {
            int result = 0;
            try
            {
                Assembly currExe = Assembly.GetExecutingAssembly();
                FileInfo fi = new FileInfo(currExe.Location);
                string fname = fi.Directory.FullName;
                fname = Path.Combine(fname, "ServiceRestarter.exe");

                // full alone is not enough: without the restarter file the method falls back to
                // reinitializing inside this process.
                bool service = (full && File.Exists(fname));
                if (service)
                {
                    IChannel[] chs = ChannelServices.RegisteredChannels;
                    for (int i = 0; i < chs.Length; i++)
                    {
                        try
                        {
                            // A failure to unregister one channel is ignored so that the remaining
                            // channels are still removed.
                            ChannelServices.UnregisterChannel(chs[i]);
                        }
                        catch { }
                    }
                    if (udpSender != null)
                    {
                        udpSender.Shutdown();
                    }
                }
                // The soft shutdown stops timers, devices and TAPI but keeps devList and
                // devDescriptorList populated.
                Shutdown(false);
                if (service)
                {
                    ProcessStartInfo psi = new ProcessStartInfo();
                    psi.FileName = fname;
                    psi.Arguments = "\"SELTELIO\" \"CALTETIX-i\\Shared Services\\logfiles\"";
                    psi.CreateNoWindow = true;
                    log("CtiManager.PerformReset: Start process " + psi.FileName + " " +
                            psi.Arguments);
                    // The restarter is started without a window and is not waited on; the
                    // background thread below ends this process after a delay.
                    Process.Start(psi);
                    // IsBackground keeps this thread from holding the process open by itself; its
                    // only job is the delayed kill.
                    Thread th = new Thread(new ThreadStart(StopProcess));
                    th.IsBackground = true;
                    th.Start();
                }
                else
                {
                    log("CtiManager.PerformReset: Reinitialize TAPI connections");
                    result = Initialize(currentProvider);
                }
            }
            catch (Exception exc)
            {
                log("CtiManager.PerformReset Error: " + exc.Message);
            }
            return result;
        }

        /// <summary>
        /// Waits 10 seconds, logs, pauses 100 ms after the log call and then kills the current
        /// process. Kill ends the process without running further managed cleanup. Any exception is
        /// ignored.
        /// </summary>
        private static void StopProcess()
        {
            try
            {
                Thread.Sleep(10000);
                log("CtiManager.StopProcess: Forcing hard shutdown");
                Thread.Sleep(100);
                Process.GetCurrentProcess().Kill();
            }
            catch { }
        }

        /// <summary>
        /// Retries TAPI initialization once a minute until InitTapi reports success; state is not
        /// used. The wait comes before each attempt, so the first try happens 60 seconds after
        /// queuing. devList is emptied before every attempt, and needReset is cleared only on
        /// success. An exception counts as a failed attempt and the loop continues, so this pool
        /// thread stays busy until TAPI comes back.
        /// </summary>
        internal static void ReInitTapi(object state)
        {
            bool result = false;
            while (!result)
            {
                try
                {
                    System.Threading.Thread.Sleep(60000);
                    if (devList != null)
                    {
                        devList.Clear();
                    }
                    result = InitTapi();
                    if (result)
                    {
                        needReset = false;
                        log("CtiManager.ReInitTapi Succeeded");
                    }
                    else
                    {
                        log("CtiManager.ReInitTapi Failed");
                    }
                }
                catch (Exception exc)
                {
                    log("CtiManager.ReInitTapi Error: " + exc.Message);
                }
            }
        }

        /// <summary>
        /// Periodic driver. It pushes status for each CALTETIXDevice and CiscoDevice, detects calls
        /// stuck in the offering state, reloads options when the service config file changes, and
        /// runs the daily and hourly checks. It then either schedules a TAPI restart when needReset
        /// is set, or performs the scheduled self-reset once its time has passed. Per-device errors
        /// are swallowed so that one device does not stop the others.
        /// </summary>
        internal static void SendDeviceStatus(object state)
        {
            CALTETIXDevice dev;
            CiscoDevice cdev;
            ICall cc;
            TimeSpan tspan;
            int ic;
            string msg;
            bool removed;
            for (ic = 0; ic < devList.Count; ic++)
            {
                try
                {
                    if (devList[ic] is CALTETIXDevice)
                    {
                        dev = (CALTETIXDevice)devList[ic];
                        dev.SendDeviceStatus(null);

                        //  20130327 Detect of long offering call appearances.
                        if (!cygnus)
                        {
                            // Long-offering detection runs only when cygnus is false, and it looks
                            // at a single offering call per device.
                            cc = dev.findOfferingCall();
                            if (cc != null)
                            {
                                tspan = DateTime.Now.Subtract(cc.LastChangeTime);
                                // A call counts as long offering once it has stayed unchanged for
                                // more than maxOffering seconds. With maxOffering = 30 and
                                // LastChangeTime 45 seconds ago, the branch below runs.
                                if (tspan.TotalSeconds > maxOffering)
                                {
                                    // LongOffering gates the handling so that the warning and the
                                    // hide attempt happen once per episode rather than on every
                                    // tick. The flag is cleared when the device has no offering
                                    // call or the call is under the limit.
                                    if (!dev.LongOffering)
                                    {
                                        msg = string.Format("********Long Offering State on extension {0}",
                                                dev.Descriptor.Number);
                                        dev.LongOffering = true;
                                        removed = false;
                                        log(msg);
                                        if (sysLog != null)
                                        {
                                            sysLog.WriteEntry(msg, EventLogEntryType.Warning);
                                        }
                                        // SIP and CCMS devices, and devices whose name contains
                                        // Ordinary, hide the call only when monDevices is empty or
                                        // lists this extension. In this branch LongOffering stays
                                        // true after hiding, unlike in the phone branch below.
                                        if (dev.Descriptor.DeviceType == DeviceTypes.SIP ||
                                            dev.Descriptor.DeviceType == DeviceTypes.CCMS ||
                                            dev.Descriptor.Name.IndexOf("Ordinary") >= 0)
                                        {
                                            if (monDevices.Count == 0 ||
                                                    monDevices.Contains(dev.Descriptor.Number))
                                            {
                                                log(string.Format(
                                                    "{0} Hiding long offering call via State Unknown",
                                                    dev.Descriptor.Number));
                                                cc.State = ElriNia.CallStates.Unknown;
                                                dev.removeCall(cc);
                                                removed = true;
                                            }
                                        }
                                        else if (dev.Descriptor.DeviceType == DeviceTypes.Phone &&
                                                !dev.IsAlerting)
                                        {
                                            // A phone device hides the call only when it reports
                                            // that it is not alerting. LongOffering is then
                                            // cleared, so a later stuck call on this device is
                                            // flagged again.
                                            log(string.Format(
                                                    "{0} Phone is not alerting: Hiding long offering call via State Unknown",
                                                    dev.Descriptor.Number));
                                            cc.State = ElriNia.CallStates.Unknown;
                                            dev.removeCall(cc);
                                            removed = true;

                                            // 20120708 Mark the device as not long offering
                                            // because the original call is removed.
                                            dev.LongOffering = false;
                                        }
                                        // When the call was not hidden, its state is re-read from
                                        // the PBX, and only if it has left Offering is the change
                                        // applied and the flag cleared. If it is still offering,
                                        // LongOffering stays true and later ticks take no further
                                        // action on it.
                                        if (!removed)
                                        {
                                            log(string.Format("{0} Not hiding long offering call {1}",
                                                dev.Descriptor.Number, cc.ToString()));
                                            // 20130810 Refresh call state against PBX and reset on change
                                            CallStates newState = ((CCall)cc).RefreshState();
                                            if (newState != ElriNia.CallStates.Offering)
                                            {
                                                log(string.Format("{0} Changed call state from offering for call {1}",
                                                dev.Descriptor.Number, cc.ToString()));
                                                dev.callStateChange(cc, newState, 0, 4);
                                                dev.LongOffering = false;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    dev.LongOffering = false;
                                }
                            }
                            else
                            {
                                dev.LongOffering = false;
                            }
                        }
                    }
                    else if (devList[ic] is CiscoDevice)
                    {
                        cdev = (CiscoDevice)devList[ic];
                        cdev.SendDeviceStatus(null);
                    }
                }
                catch { }
            }
            try
            {
                // A write time on SvcConfigFile newer than lastConfigChange triggers FetchOptions;
                // a null name or a missing file skips the check.
                if (SvcConfigFile != null && File.Exists(SvcConfigFile))
                {
                    if (File.GetLastWriteTime(SvcConfigFile) > lastConfigChange)
                    {
                        log("CtiManager.SendDeviceStatus: Reload options from config file due to config file update");
                        // 20101122 Fetch config when config file is updated
                        FetchOptions();
                    }
                }
            }
            catch (Exception exc)
            {
                log("CtiManager.SendDeviceStatus: Error checking for SvcConfig.ini Update: " + exc.Message);
            }

            DateTime now = DateTime.Now;
            // Compares the day of the month with the last extension-name fetch. For example, a
            // fetch at 23:50 on the 14th followed by a tick at 00:05 on the 15th runs the daily
            // set, including the checks with thread counts logged. FetchExtensionNames stamps
            // lastNameFetch again, so the daily path fires once per day.
            if (now.Day != lastNameFetch.Day)
            {
                lastNameFetch = DateTime.Now;
                FetchExtensionNames();
                if (currentPbx != ElriNia.PbxType.CaltetixIp)
                {
                    CheckLicenses();
                }
                CheckCalls();
                CheckMemory();
                CheckThreads(true);
            }
            else
            {
                now = DateTime.Now;
                // A change in the hour triggers the hourly checks. CheckLicenses updates
                // lastLicenseFetch, and on CaltetixIp that field is set directly here so the hourly
                // path is not retried on every tick.
                if (now.Hour != lastLicenseFetch.Hour)
                {
                    if (currentPbx != ElriNia.PbxType.CaltetixIp)
                    {
                        CheckLicenses();
                    }
                    else
                    {
                        lastLicenseFetch = DateTime.Now;
                    }
                    CheckCalls();
                    CheckMemory();
                    CheckThreads(true);
                }
                else
                {
                    // No daily or hourly work is due; threads are still checked, but the counts
                    // are logged only when a pool maximum is changed.
                    CheckThreads(false);
                }
            }
            // 20101130 Reset TAPI when TAPI is lost
            if (needReset)
            {
                // The hard Shutdown stops the timers and clears devList, and ReInitTapi then
                // retries on a pool thread with currentProvider passed as its state.
                log("CtiManager.SendDeviceStatus:  Schedule TAPI reset...");
                Shutdown();
                ThreadPool.QueueUserWorkItem(new WaitCallback(ReInitTapi), currentProvider);
            }
            else
            {
                // 20121122 Add Scheduled Self-Reset
                if (resetEnabled && resetSchedule.Interval != EventInterval.Disabled &&
                        DateTime.Now > resetSchedule.TimeOfDay)
                {
                    // Reached only when all of these hold: resets are enabled, the interval is not
                    // Disabled, and the current time is past resetSchedule.TimeOfDay.
                    log("CtiManager.PerformReset from scheduled time " + resetSchedule.TimeOfDay.ToString());
                    // 20130226 Use Timer as dynamic RestartSchedule enable mechanism (use presence of file).
                    string fname = Path.Combine(LogUtil.WorkingFolder, "RestartSchedule.xml");
                    // Whether RestartSchedule.xml exists in the log working folder decides only
                    // whether the schedule is saved back. The reset runs either way, full or
                    // in-process according to fullReset.
                    if (File.Exists(fname))
                    {
                        SaveRestartSchedule();
                    }
                    else
                    {
                        log("CtiManager.PerformReset: don't create RestartSchedule.xml");
                    }
                    PerformReset(fullReset);
                }
            }
        }

        /// <summary>
        /// Public entry point that performs a hard shutdown, which also empties the device lists.
        /// </summary>
        public static void Shutdown()
        {
            Shutdown(true);
        }

        /// <summary>
        /// Stops the three timers and closes each CALTETIXDevice, CygnusDevice and CiscoDevice. It
        /// shuts down the call logger and the TAPI line and phone, then either the Cygnus common
        /// interface or the license allocations. hard also clears devList and devDescriptorList;
        /// PerformReset uses the soft form. Each step swallows its own failures so shutdown
        /// continues, and a memory snapshot is logged at the end.
        /// </summary>
        internal static void Shutdown(bool hard)
        {
            log("CtiManager.Shutdown");
            if (m_tmrStatus != null)
            {
                try
                {
                    // Change to Infinite stops further callbacks from being scheduled before
                    // Dispose; the field is nulled so a second Shutdown skips it.
                    m_tmrStatus.Change(Timeout.Infinite, Timeout.Infinite);
                    m_tmrStatus.Dispose();
                    m_tmrStatus = null;
                }
                catch { }
            }
            if (tmrParkCheck != null)
            {
                try
                {
                    tmrParkCheck.Change(Timeout.Infinite, Timeout.Infinite);
                    tmrParkCheck.Dispose();
                    tmrParkCheck = null;
                }
                catch { }
            }
            if (tmrRingCheck != null)
            {
                try
                {
                    tmrRingCheck.Change(Timeout.Infinite, Timeout.Infinite);
                    tmrRingCheck.Dispose();
                    tmrRingCheck = null;
                }
                catch { }
            }
            // Device types other than the three listed are left open, and each close is guarded on
            // its own.
            for (int ic = 0; ic < devList.Count; ic++)
            {
                try
                {
                    if (devList[ic] is CALTETIXDevice)
                    {
                        CALTETIXDevice dev = (CALTETIXDevice)devList[ic];
                        dev.shutdown();
                    }
                    else if (devList[ic] is CygnusDevice)
                    {
                        CygnusDevice dev = (CygnusDevice)devList[ic];
                        dev.Close();
                    }
                    else if (devList[ic] is CiscoDevice)
                    {
                        CiscoDevice dev = (CiscoDevice)devList[ic];
                        dev.Close();
                    }
                }
                catch { }
            }
            if (CallLogger != null)
            {
                CallLogger.Shutdown();
                CallLogger = null;
            }
            if (hard)
            {
                devList.Clear();
                devDescriptorList.Clear();
            }
            try
            {
                if (tapiLine != null)
                {
                    log("CtiManager.Shutdown:  Tapi Line Shutdown");
                    tapiLine.shutdown();
                    tapiLine = null;
                }
                if (tapiPhone != null)
                {
                    log("CtiManager.Shutdown:  Tapi Phone Shutdown");
                    tapiPhone.shutdown();
                    tapiPhone = null;
                }

                // 20081030 Watch for CC TAPI Provider Issue
                try
                {
                    // Removing a handler that was not added leaves the event unchanged, so a
                    // repeated Shutdown does not fail here.
                    TapiProvider.LineCreated -= OnLineCreated;
                    TapiProvider.LineRemoved -= OnLineRemoved;
                    TapiProvider.PhoneCreated -= OnPhoneCreated;
                    TapiProvider.PhoneRemoved -= OnPhoneRemoved;
                }
                catch { }
                if (cygnusCommon != null)
                {
                    // shutdown Cygnus Common interface
                    log("Shutdown Cygnus Common interface");

                    cygnusCommon.Shutdown();
                    log("Shutdown Cygnus Common complete");
                    cygnusCommon = null;
                }
                else if (currentPbx != PbxType.CaltetixIp && string.Compare(currentProvider, "Cygnus", true) != 0)
                {
                    // Licenses are released only when no Cygnus common interface was active, the
                    // PBX is not CaltetixIp, and the provider is not named Cygnus. The compare
                    // ignores case, so cygnus or CYGNUS also skips the release.
                    ReleaseAllLicenses();
                }
                CheckMemory();
            }
            catch { }
        }

        /// <summary>
        /// Queries the audio device list through CygUsbDevCtrlClass and trims each name at its
        /// first '#'. Only the out parameter named first is used; second is ignored. Returns an
        /// empty array when the list is null or any exception occurs.
        /// </summary>
        public static string[] FetchAudioDevices()
        {
            string[] list = new string[0];
            try
            {
                // Invoke CygnusCommon version instead to query old Audio Device
                log("CtiManager.FetchAudioDevices:  Use CygUsbDevCtrl");
                BraviRia.ICygUsbDevCtrl dev = new CygUsbDevCtrlClass();
                object first = null;
                object second = null;
                dev.GetAudioDeviceList(out second, out first);
                if (first != null)
                {
                    list = (string[])first;
                    log("CtiManager.FetchAudioDevices:  Cygnus audio count = " + list.Length.ToString());

                    //   Audio names on the Message server come in this form:
                    //      Microsoft Sound Mapper        #0
                    //      Altec USB AUDIO    #0
                    //      Cygnus USB AUDIO  
                    //   NumberComboBox needs just the first part of the name,
                    //   up to and NOT including the # sign.  Remove it.
                    int ipos;
                    string tname;
                    for (int ix = 0; ix < list.Length; ix++)
                    {
                        tname = list[ix];
                        ipos = tname.IndexOf('#');
                        // ipos > 0 leaves names that start with '#' or contain none unchanged.
                        // Trimming keeps any spaces before the '#', so 'Altec USB AUDIO    #0'
                        // becomes 'Altec USB AUDIO    '.
                        if (ipos > 0)
                        {
                            list[ix] = tname.Substring(0, ipos);
                            LogUtil.Log("FetchAudioDevice: Shorten audio name from {0} to {1}",
                                    tname, list[ix]);
                        }
                    }
                }
                else
                {
                    log("CtiManager.FetchAudioDevices:  Cygnus audio list is NULL");
                }
                dev = null;
            }
            catch (Exception exc)
            {
                log("Error fetching Audio Devices: " + exc.Message);
            }
            return list;
        }

        /// <summary>
        /// Stamps lastNameFetch before checking the settings, so even a skipped fetch counts as
        /// today's for the daily test in SendDeviceStatus. With an O&amp;M user configured,
        /// LoadExtNames runs on a pool thread and this call returns at once.
        /// </summary>
        public static void FetchExtensionNames()
        {
            lastNameFetch = DateTime.Now;
            if (cygnusSettings != null)
            {
                if (!string.IsNullOrEmpty(cygnusSettings.OMUser))
                {
                    ThreadPool.QueueUserWorkItem(new WaitCallback(LoadExtNames), null);
                }
                else
                {
                    log("FetchExtensionNames:  Skip fetch with null O&M User");
                }
            }
            else
            {
                log("FetchExtensionNames:  Skip with null CygSettings");
            }
        }

        /// <summary>
        /// An instance method, unlike its static neighbours. It asks only the first device in
        /// devList, and only when that device is a CygnusDevice; otherwise it returns an empty
        /// array.
        /// </summary>
        public string[] GetAudioDeviceNames()
        {
            string[] list = new string[0];
            if (devList.Count > 0)
            {
                if (devList[0] is CygnusDevice)
                {
                    CygnusDevice dev = (CygnusDevice)devList[0];
                    list = dev.GetAudioDeviceNames();
                }
            }
            return list;
        }

        /// <summary>
        /// Only the first device is addressed; when the list is empty or that device is not a
        /// CygnusDevice, the call does nothing.
        /// </summary>
        public static void SetAudioDevice(string name)
        {
            // 20110724 Implementation of runtime media selection
            if (devList.Count > 0)
            {
                if (devList[0] is CygnusDevice)
                {
                    CygnusDevice dev = (CygnusDevice)devList[0];
                    dev.SetAudioDevice(name);
                }
            }
        }

        public static void SetReady(bool isReady)
        {
            // Stores the ready flag and logs it; nothing else is triggered here.
            ready = isReady;
            LogUtil.Log("CtiManager.SetReady({0})", isReady);
        }

        /// <summary>
        /// Same first-device rule as GetAudioDeviceNames, but each reason for returning an empty
        /// array is logged.
        /// </summary>
        public static string[] GetSpecialAudioDeviceNames()
        {
            string[] list = new string[0];
            if (devList.Count > 0)
            {
                if (devList[0] is CygnusDevice)
                {
                    CygnusDevice dev = (CygnusDevice)devList[0];
                    list = dev.GetSpecialAudioDevices();
                }
                else
                {
                    log("CtiManager.GetSpecialAudioDeviceNames:  First CTI device is not CygnusDevice");
                }
            }
            else
            {
                log("CtiManager.GetSpecialAudioDeviceNames:  No CTI devices in list");
            }
            return list;
        }

        public static string[] GetVideoDeviceNames()
        {
            string[] list = new string[0];
            if (devList.Count > 0)
            {
                // Any first device that implements IVideoDevice qualifies, whatever its concrete
                // type.
                if (devList[0] is ElriNia.IVideoDevice)
                {
                    ElriNia.IVideoDevice dev = (ElriNia.IVideoDevice)devList[0];
                    list = dev.GetVideoCaptureDevices();
                }
            }
            return list;
        }


        /// <summary>
        /// Asks each CALTETIXDevice, CygnusDevice and CiscoDevice to rebuild its feature mask,
        /// passing false; other device types are skipped. There is no exception handling here, so a
        /// failure reaches the caller and stops the loop.
        /// </summary>
        internal static void UpdateCommandMask()
        {
            for (int ax = 0; ax < devList.Count; ax++)
            {
                if (devList[ax] is CALTETIXDevice)
                {
                    (devList[ax] as CALTETIXDevice).UpdateFeatureMask(false);
                }
                else if (devList[ax] is CygnusDevice)
                {
                    (devList[ax] as CygnusDevice).UpdateFeatureMask(false);
                }
                else if (devList[ax] is CiscoDevice)
                {
                    (devList[ax] as CiscoDevice).UpdateFeatureMask(false);
                }
            }
        }

        /// <summary>
        /// Records the new park state for an orbit address. When it differs from the stored state,
        /// park info built by dev is sent to each open phone-type device as a ParkStatus event.
        /// ParkLock covers only the ParkStatus update; building and queuing the event run outside
        /// it. A repeat of the same reason for an address returns early, so address 701 reported
        /// Parked twice yields one broadcast.
        /// </summary>
        internal static void ProcessParkOrbit(CALTETIXDevice dev, int address, ParkOrbitState reason)
        {
            try
            {
                lock (ParkLock)
                {
                    if (ParkStatus.ContainsKey(address))
                    {
                        if (ParkStatus[address] == reason)
                        {
                            return;
                        }
                        ParkStatus[address] = reason;
                    }
                    else
                    {
                        ParkStatus.Add(address, reason);
                    }
                }

                // A null result from GetParkInfo suppresses the broadcast, but the new state stays
                // recorded in ParkStatus, so the same reason arriving again is still treated as a
                // repeat.
                ParkChangeArgs pcArgs = dev.GetParkInfo(address, reason);
                if (pcArgs != null)
                {
                    CALTETIXDevice lp;
                    for (int ix = 0; ix < devList.Count; ix++)
                    {
                        // The cast result is used without a null check, so every entry in devList
                        // is expected to be an CALTETIXDevice when park events arrive. Any other type
                        // ends the loop through the catch below.
                        lp = devList[ix] as CALTETIXDevice;
                        // Closed devices and device types other than Phone receive nothing.
                        if (lp.IsOpen && lp.Descriptor.DeviceType == DeviceTypes.Phone)
                        {
                            lp.QueueEvent(new DevEventArgs(lp, DevEventType.ParkStatus, pcArgs));
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                log("CtiManager.ProcessParkOrbit Error: " + exc.Message);
                log(exc.StackTrace);
            }
        }
    }
}
