/*
 * Connects the CTI manager to the PBX's XML programming interface through one shared wrapper, and
 * copies PBX data into shared static state: extension names and device types, DND and forward
 * status, feature codes, dial plan length, telephony settings, text messages, trunk groups, user
 * logins and user settings. XmlProInit creates the wrapper lazily, and every other method calls it
 * first, so a failed connection makes each method do nothing until a later call retries. Most
 * wrapper calls run under xpLock, and because C# locks are reentrant, XmlLoadExtNames can hold it
 * while calling methods that take it again. Results land in fields such as xpExtDetails,
 * xpTrunkGroups, ucUsers, userList and settings, and changes are persisted through saveSettings or
 * SaveUsers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Text;

using BELNETIA.Network;

using Localization;

using ElriNia;

using TorvoTix.UdpEvent;


namespace TorvoTix.CtiServer
{
    public partial class CtiManager : System.MarshalByRefObject, ICtiManager, ElriNiaManager, IPhoneMsgServer, IProfilesManager
    {
        #region XmlProInterface
        /// <summary>
        /// Initialize the singleton.
        /// </summary>
        internal static bool XmlProInit()
        {
            string hostIP;
            int port;
            List<string> sects;
            // The whole check-and-create runs under xpLock, so concurrent callers cannot each
            // build a wrapper; a second caller waits and then finds the wrapper already set.
            lock (xpLock)
            {
                if (xpWrapper == null)
                {
                    hostIP = null;
                    port = xmlPort;
                    if (cygnusSettings != null)
                    {
                        hostIP = cygnusSettings.ServerIP;
                    }
                    // Fallback when no address is configured: GetPbxIp supplies one, and it is
                    // written back to cygnusSettings so later calls reuse it. If the address is
                    // still empty, no wrapper is created and the method returns false without
                    // logging anything.
                    if (string.IsNullOrEmpty(hostIP))
                    {
                        hostIP = GetPbxIp();
                        if (cygnusSettings != null) cygnusSettings.ServerIP = hostIP;
                    }
                    if (!string.IsNullOrEmpty(hostIP))
                    {
                        LogUtil.Log("XmlProInit to {0}:{1}", hostIP, port);
                        // The port is always xmlPort; only the host varies between configured and
                        // discovered values.
                        xpWrapper = XmlProWrapper.GetWrapper(hostIP, port);
                        // ListBlocks serves as a connection probe: a null or empty block list
                        // counts as failure, the wrapper is dropped, and the next XmlProInit call
                        // starts again from scratch.
                        sects = xpWrapper.ListBlocks();
                        if (sects == null || sects.Count == 0)
                        {
                            log("InitXmlPro Failed: " + xpWrapper.LastErrorText);
                            xpWrapper = null;
                            log(Environment.StackTrace);
                        }
                    }
                }
            }
            // True only when a wrapper exists, whether it was created now or by an earlier call.
            return xpWrapper != null;
        }

        /// <summary>
        /// Load extension names from PBX  using XML
        /// </summary>
        /// <param name="state">false = Extension Numbers/Names; true = Extension Details</param>
        internal static void XmlLoadExtNames(object state)
        {
            DeviceDescriptorList list = null;
            DeviceDescriptor desc;
            bool getDetails = false;
            bool bSync = false;
            bool namesChanged = false;
            log("CtiManager.XmlLoadExtNames");
            try
            {
                // When the connection cannot be made, nothing is fetched, but lastNameFetch is
                // still stamped at the end.
                if (XmlProInit())
                {
                    lock (xpLock)
                    {
                        // A null state leaves getDetails false. A value Convert.ToBoolean cannot
                        // handle throws, and the catch block below absorbs it.
                        if (state != null)
                        {
                            getDetails = Convert.ToBoolean(state);
                        }
                        List<UcExtDetails> exts = null;
                        // getDetails picks the GetExtensions call; otherwise the wrapper's
                        // Extensions property is read.
                        if (getDetails)
                        {
                            exts = xpWrapper.GetExtensions();
                        }
                        else
                        {
                            exts = xpWrapper.Extensions;
                        }
                        // A null or empty result leaves xpExtDetails and every related cache
                        // untouched and only logs the wrapper's last error.
                        if (exts != null && exts.Count > 0)
                        {
                            xpExtDetails = exts;
                            // These calls run while xpLock is held. XmlGetTrunkGroups and
                            // XmlProInit lock it again, which works because the same thread may
                            // re-enter the lock. XmlSyncUsers runs only when userList exists.
                            XmlGetTrunkGroups();
                            XmlGetMultiRing();
                            if (userList != null) XmlSyncUsers();
                            else log("XmlLoadExtNames: User List is null");
                            CygnusDevice cygDev = null;
                            // Only the first device in devList is checked, and only in cygnus
                            // mode; the as-cast leaves cygDev null when that device is not a
                            // CygnusDevice.
                            if (cygnus && devList.Count > 0)
                            {
                                cygDev = devList[0] as CygnusDevice;
                            }
                            // A fresh list is built on every fetch, with one descriptor per PBX
                            // extension in the order the PBX returned them.
                            list = new DeviceDescriptorList();
                            foreach (UcExtDetails det in exts)
                            {
                                // Existing descriptors from devDescriptorList are reused and
                                // changed in place, while unknown numbers get a new descriptor
                                // labelled with the PBX name. Example: an existing label
                                // 'reception' and a PBX name 'Reception' are equal when case is
                                // ignored, so no update or save happens. An empty PBX name never
                                // overwrites a label.
                                desc = devDescriptorList.FindByNumber(det.Number);
                                if (desc == null)
                                {
                                    desc = new DeviceDescriptor();
                                    desc.Number = det.Number;
                                    desc.BlfLabel = det.Name;
                                }
                                else if (!string.IsNullOrEmpty(det.Name) && string.Compare(desc.BlfLabel, det.Name, true) != 0)
                                {
                                    // namesChanged causes a settings save after the lock is
                                    // released.
                                    namesChanged = true;
                                    LogUtil.Log("{0} XmlLoadExtNames: Update name from '{1}' to '{2}'", desc.Number, desc.BlfLabel, det.Name);
                                    desc.BlfLabel = det.Name;
                                }
                                list.Add(desc);
                                if (cygDev != null && cygDev.Descriptor.Number == det.Number)
                                {
                                    log(string.Format("XmlLoadExtNames: {0}/{1} IsAnalog={2}", det.Number, det.Name, det.IsAnalog));
                                    // The device flag and feature mask are refreshed only when the
                                    // PBX analog flag differs from the device's current flag.
                                    if (cygDev.IsAnalog != det.IsAnalog)
                                    {
                                        cygDev.IsAnalog = det.IsAnalog;
                                        if (det.IsAnalog)
                                        {
                                            cygDev.Descriptor.DeviceType = DeviceTypes.Extension;
                                        }
                                        else
                                        {
                                            cygDev.Descriptor.DeviceType = DeviceTypes.Extension;
                                        }
                                        log(string.Format("XmlLoadExtNames: Change device type {0} IsAnalog={1}", det.Number, cygDev.Descriptor.DeviceType));
                                        cygDev.UpdateFeatureMask(true);
                                    }
                                }
                            }
                            // bSync marks a successful fetch; the event and the save below run
                            // outside xpLock.
                            bSync = true;
                        }
                        else
                        {
                            LogUtil.Log("XmlLoadExtNames: No names returned: {0}", xpWrapper.LastErrorText);
                        }
                    }
                    if (bSync)
                    {
                        // Subscribers receive the whole rebuilt list, not just the entries that
                        // changed.
                        if (OnExtensionNamesFetched != null)
                        {
                            LogUtil.Log("XmlLoadExtNames:  Raise OnExtensionNamesFetched event");
                            OnExtensionNamesFetched(list);
                        }
                        if (namesChanged)
                        {
                            saveSettings();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one inside a wrapper call, is logged here and not
                // rethrown.
                LogUtil.Log("XmlLoadExtNames Error: {0}", ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
            // Stamped on every path, success or failure, so lastNameFetch records the last attempt
            // rather than the last success.
            lastNameFetch = DateTime.Now;
            LogUtil.Log("XmlLoadExtNames Complete");
        }

        /// <summary>
        /// Pulls per-extension status and the forward table from the PBX, then passes each
        /// CALTETIXDevice its status plus the forward entry with the same Index to CheckDndForward.
        /// </summary>
        private static bool XmlGetExtStatus()
        {
            bool retVal = false;
            List<UcExtStatus> extStatus;
            UcForwardSetting fwdItem = null;
            List<UcForwardSetting> extFwds;
            CALTETIXDevice caltetix;
            int i;
            if (XmlProInit())
            {
                lock (xpLock)
                {
                    LogUtil.Log("XmlGetExtStatus");
                    extStatus = xpWrapper.GetExtensionStatus();
                    if (extStatus != null && extStatus.Count > 0)
                    {
                        // The forward table is read once and searched linearly for each extension,
                        // pairing entries by Index rather than by extension number.
                        extFwds = xpWrapper.GetForwardStatus();
                        foreach (UcExtStatus status in extStatus)
                        {
                            // Extensions with no device in devList, or whose device is not a
                            // CALTETIXDevice, are skipped.
                            caltetix = devList.FindByNumber(status.Extension) as CALTETIXDevice;
                            if (caltetix != null)
                            {
                                // Reset for each extension so a match from an earlier iteration is
                                // never reused; when no forward entry shares the Index, null is
                                // passed.
                                fwdItem = null;
                                for (i = 0; i < extFwds.Count; i++)
                                {
                                    if (extFwds[i].Index == status.Index)
                                    {
                                        fwdItem = extFwds[i];
                                        break;
                                    }
                                }
                                caltetix.CheckDndForward(status, fwdItem);
                            }
                        }
                    }
                }
            }
            return retVal;
        }


        /// <summary>
        /// Load custom Feature Codes from PBX  using XML
        /// </summary>
        /// <returns></returns>
        private static bool XmlGetServiceCodes()
        {
            // retVal becomes true as soon as the PBX returns at least one service code, even if
            // nothing changes locally.
            bool retVal = false;
            List<UcSvcCodeDef> serviceCodes;
            int i;
            string key;
            List<FeatureCode> missing;
            Dictionary<string, FeatureCode> dictCodes;
            FeatureCode[] allFcs;
            bool changed;
            int n;
            FeatureCode fc2;
            FeatureCodes useFc;
            try
            {
                if (XmlProInit())
                {
                    lock (xpLock)
                    {
                        serviceCodes = xpWrapper.GetServiceCodes();
                        if (serviceCodes != null && serviceCodes.Count > 0)
                        {
                            retVal = true;
                            missing = new List<FeatureCode>();
                            dictCodes = new Dictionary<string, FeatureCode>();
                            allFcs = settings.AllFeatureCodes;
                            changed = false;
                            // dictCodes maps each local feature by the decimal string of its
                            // FeatureCodes value, which is what PBX ProgNo values are compared
                            // against. Example: a feature whose enum value is 7 gets key "7" and
                            // matches a PBX entry with ProgNo "7". When a key repeats, the first
                            // feature keeps the slot and later ones are only logged.
                            for (i = 0; i < allFcs.Length; i++)
                            {
                                key = Convert.ToInt32(allFcs[i].Feature).ToString();
                                if (!dictCodes.ContainsKey(key))
                                {
                                    dictCodes.Add(key, allFcs[i]);
                                    // Every feature starts in missing and is removed once the PBX
                                    // reports its ProgNo, so whatever remains at the end had no
                                    // PBX entry.
                                    missing.Add(allFcs[i]);
                                }
                                else
                                {
                                    LogUtil.Log("Duplicate key {0} for {1} of {2}", key, allFcs[i].Feature, dictCodes[key].Feature);
                                }
                            }
                            LogUtil.Log("XmlGetServiceCodes:  Process Service Codes");
                            for (i = 0; i < serviceCodes.Count; i++)
                            {
                                if (dictCodes.ContainsKey(serviceCodes[i].ProgNo))
                                {
                                    // Access codes are compared ignoring case; only a real
                                    // difference is written and sets changed.
                                    if (string.Compare(dictCodes[serviceCodes[i].ProgNo].AccessCode, serviceCodes[i].ServiceCode, true) != 0)
                                    {
                                        LogUtil.Log("Update feature {0} with service code {1}", dictCodes[serviceCodes[i].ProgNo].Feature, serviceCodes[i].ServiceCode);

                                        dictCodes[serviceCodes[i].ProgNo].AccessCode = serviceCodes[i].ServiceCode;
                                        changed = true;
                                    }
                                    // Removed even when the code was unchanged, because presence
                                    // alone shows the PBX knows the feature.
                                    missing.Remove(dictCodes[serviceCodes[i].ProgNo]);

                                }
                                else if (!string.IsNullOrEmpty(serviceCodes[i].ServiceCode))
                                {

                                    // A ProgNo with no local feature can still fill a gap when it
                                    // has a service code: three specific ProgNo values are mapped
                                    // onto the DoNotDisturb, CallForward and CustomMessage
                                    // entries. useFc serves only to name the mapping in the log.
                                    n = 0;
                                    fc2 = null;
                                    key = null;
                                    useFc = FeatureCodes.UnknownFeature;
                                    if (int.TryParse(serviceCodes[i].ProgNo, out n))
                                    {
                                        if (n == 111605)
                                        {
                                            key = Convert.ToInt32(FeatureCodes.DoNotDisturb).ToString();
                                            useFc = FeatureCodes.ChangeBusyCpNumber;
                                        }
                                        else if (n == 111602)
                                        {
                                            key = Convert.ToInt32(FeatureCodes.CallForward).ToString();
                                            useFc = FeatureCodes.ChangeNaCpNumber;
                                        }
                                        else if (n == 111608)
                                        {
                                            key = Convert.ToInt32(FeatureCodes.CustomMessage).ToString();
                                            useFc = FeatureCodes.RpChangeBusyCpNumber;
                                        }
                                        if (!string.IsNullOrEmpty(key) && dictCodes.ContainsKey(key))
                                        {
                                            fc2 = dictCodes[key];
                                            // The borrowed code is applied only when the target
                                            // feature has no access code yet, so an existing code
                                            // is never replaced here. A later direct match for
                                            // that feature in the same loop can still overwrite
                                            // it.
                                            if (fc2 != null && string.IsNullOrEmpty(fc2.AccessCode))
                                            {
                                                fc2.AccessCode = serviceCodes[i].ServiceCode;
                                                changed = true;
                                                LogUtil.Log("CtiManager.XmlGetServiceCodes:  Use {0} code of {1} for {2}", useFc, fc2.AccessCode, fc2.Feature);
                                            }
                                        }
                                    }

                                }
                            }

                            // Any feature left without a PBX entry forces changed, so settings are
                            // saved even if no code value changed; those features keep their old
                            // access codes.
                            if (missing.Count > 0)
                            {
                                changed = true;
                                foreach (FeatureCode m in missing)
                                {
                                    LogUtil.Log("XmlGetServiceCodes:  No MB found for feature {0}", m.Feature);
                                }
                                missing.Clear();
                            }
                            // The array whose entries were edited in place is assigned back to
                            // settings before the optional save.
                            settings.AllFeatureCodes = allFcs;
                            if (changed)
                            {
                                LogUtil.Log("CtiManager.XmlGetServiceCodes: Feature codes have changed");
                                saveSettings();
                            }
                            else
                            {
                                LogUtil.Log("CtiManager.XmlGetServiceCodes: Feature codes unchanged");
                            }


                        }
                        else
                        {
                            LogUtil.Log("XmlGetServiceCodes Failed: {0}", xpWrapper.LastErrorText);
                        }
                        // The dial plan length is read whether or not service codes loaded; a zero
                        // or negative result leaves dialPlanLen and settings.DialPlanLength as
                        // they were.
                        int len = xpWrapper.GetDialPlanLength();
                        if (len > 0)
                        {
                            dialPlanLen = len;
                            settings.DialPlanLength = dialPlanLen;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The error is logged and retVal keeps the value it had reached, so a failure
                // after the codes loaded still returns true.
                LogUtil.Log("CtiManager.XmlGetServiceCodes Error: " + ex.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Load telephony settings from PBX using XML
        /// </summary>
        private static void XmlGetTelephonySettings()
        {
            UcTelSettings tel = null;
            List<UcDialException> lst = null;
            List<string> lstDial;
            int i, n;
            if (XmlProInit())
            {
                tel = null;
                lst = null;
                // Only the two wrapper calls run under xpLock; the comparisons and settings
                // updates below run after it is released.
                lock (xpLock)
                {
                    tel = xpWrapper.GetTelephonySettings();
                    lst = xpWrapper.GetDialExceptions();
                }
                if (tel != null)
                {
                    // An empty emergency number from the PBX never clears the local one; the
                    // comparison uses case-sensitive Equals.
                    if (!string.IsNullOrEmpty(tel.EmergencyNumber) && !tel.EmergencyNumber.Equals(settings.EmergencyNumber))
                    {
                        LogUtil.Log("XmlGetTelephonySettings: Change Emergency number from {0} to {1}", settings.EmergencyNumber, tel.EmergencyNumber);
                        settings.EmergencyNumber = tel.EmergencyNumber;
                    }
                    // UseBlindTransfer is kept as the inverse of the PBX's UseConsultForTransfer,
                    // so equal values mean the two are out of step. Example: PBX true and local
                    // UseBlindTransfer true leads to UseBlindTransfer being set to false.
                    if (tel.UseConsultForTransfer == settings.UseBlindTransfer)
                    {
                        settings.UseBlindTransfer = !tel.UseConsultForTransfer;
                        LogUtil.Log("XmlGetTelephonySettings: Set UseConsultForTransfer to {0}", tel.UseConsultForTransfer);
                    }
                    // When the exception list is null, the existing DialingRules stay. Otherwise
                    // they are replaced as a whole and entries with empty numbers are dropped, so
                    // an empty PBX list clears them.
                    if (lst != null)
                    {
                        lstDial = new List<string>();
                        for (i = 0, n = lst.Count; i < n; i++)
                        {
                            if (!string.IsNullOrEmpty(lst[i].Number))
                            {
                                lstDial.Add(lst[i].Number);
                            }
                        }
                        log("XmlGetTelephonySettings: Update dial rules");
                        settings.DialingRules = lstDial.ToArray();
                    }
                    // Settings are saved whenever telephony settings arrived, even if nothing
                    // differed.
                    saveSettings();
                }
            }
        }

        /// <summary>
        /// Refreshes xpTextMessages from the PBX; a null or empty reply keeps the previous list and
        /// logs the wrapper's error.
        /// </summary>
        private static void XmlGetTextMessages()
        {
            List<UcTextMsgDef> texts;
            if (XmlProInit())
            {
                lock (xpLock)
                {
                    texts = xpWrapper.GetTextMessages();
                    if (texts == null || texts.Count == 0)
                    {
                        LogUtil.Log("XmlGetTextMessages Failed: {0}", xpWrapper.LastErrorText);
                    }
                    else
                    {
                        xpTextMessages = texts;
                    }
                }
            }
        }

        /// <summary>
        /// Reloads xpTrunkGroups and, only after a non-empty reload, has acdProxy sync them against
        /// devDescriptorList.
        /// </summary>
        private static void XmlGetTrunkGroups()
        {
            bool update = false;
            List<UcTrunkGroup> groups;
            if (XmlProInit())
            {
                lock (xpLock)
                {
                    groups = xpWrapper.GetTrunkGroups();
                    if (groups == null || groups.Count == 0)
                    {
                        LogUtil.Log("XmlGetTrunkGroups Failed: {0}", xpWrapper.LastErrorText);
                    }
                    else
                    {
                        xpTrunkGroups = groups;
                        LogUtil.Log("XmlGetTrunkGroups: Loaded {0} groups", groups.Count);
                        update = true;
                    }
                }
                // The proxy sync runs outside xpLock unless the caller already holds it, as
                // XmlLoadExtNames does. A failed load keeps the old groups and skips the sync.
                if (acdProxy != null)
                {
                    if (update)
                    {
                        LogUtil.Log("XmlGetTrunkGroups: Sync trunk groups in AcdProxy");
                        acdProxy.SyncTrunkGroups(devDescriptorList, xpTrunkGroups);
                    }
                }
            }
        }

        /// <summary>
        /// Load user logins from PBX  using XML
        /// </summary>
        private static void XmlGetUsers()
        {
            List<UcUserInfo> users;
            bool changed;
            CtiUser cti;
            try
            {
                users = null;
                if (XmlProInit())
                {
                    changed = false;
                    lock (xpLock)
                    {
                        users = xpWrapper.GetUserInfo();
                    }
                    // The wrapper calls are made under xpLock, but the user list is updated after
                    // the lock is released.
                    if (users == null || users.Count == 0)
                    {
                        LogUtil.Log("XmlGetUsers Failed: {0}", xpWrapper.LastErrorText);
                    }
                    else
                    {
                        // PBX users are keyed by Telephone1. A missing CtiUser is created with
                        // that value as its Name, then the mobile login ID and password are copied
                        // from the PBX. Users without Telephone1 are skipped.
                        foreach (UcUserInfo user in users)
                        {
                            if (!string.IsNullOrEmpty(user.Telephone1))
                            {
                                cti = userList.Find(user.Telephone1);
                                if (cti == null)
                                {
                                    cti = new CtiUser();
                                    cti.Name = user.Telephone1;
                                    userList.Add(cti);
                                }
                                cti.MobileLoginID = user.UserID;
                                cti.MobilePassword = user.Password;
                                // changed is set for every matched user even when the values were
                                // already equal, so any user with a Telephone1 causes a save.
                                changed = true;
                            }
                        }
                    }
                    if (changed)
                    {
                        SaveUsers();
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown; users handled before the error stay
                // modified in memory without being saved.
                log("CtiManager.XmlGetUsers Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Reconciles PBX user settings with the local CtiUser list. Matched users that differ, and
        /// PBX users with no local match, are collected as updates; local users that no PBX entry
        /// matched are collected as deletions. On a first load the local list is replaced outright,
        /// and afterwards BlockedNumbers is rebuilt from the current user list.
        /// </summary>
        private static void XmlGetUserSettings()
        {
            List<UcUserSetting> users = null;
            bool raiseEvent;
            bool bInit;
            CtiUser cti;
            CtiUser found;
            CtiUserList same;
            CtiUserList toDel;
            StringBuilder strSups;
            SelteLioDevice dev;
            int i2, j;
            if (XmlProInit())
            {
                raiseEvent = false;
                // bInit is decided before anything is loaded: an empty userList means a first
                // load, where the PBX list replaces it instead of being merged.
                bInit = (userList.Count == 0);
                if (ucUsers == null)
                {
                    LogUtil.Log("XmlGetUserSettings: No existing UC Users: Try loading from users.xml file");
                    LoadUsers();
                }
                if (ucUsers != null)
                {
                    // The cached list is handed to the wrapper's UserSettings before the fetch
                    // below.
                    xpWrapper.UserSettings = ucUsers;
                    LogUtil.Log("XmlGetUserSettings: Assign {0} existing users to XML Pro cache", ucUsers.Count);
                }
                else
                {
                    LogUtil.Log("XmlGetUserSettings: No existing user list for merge");
                }
                lock (xpLock)
                {
                    users = xpWrapper.GetUserSettings(false);
                }
                // A failed fetch leaves ucUsers and userList unchanged, but BlockedNumbers is
                // still rebuilt below from the existing userList.
                if (users == null || users.Count == 0)
                {
                    LogUtil.Log("XmlGetUserSettings Failed: {0}", xpWrapper.LastErrorText);
                }
                else
                {
                    ucUsers = users;
                    // same ends up holding users that are new or changed, not unchanged ones.
                    // toDel starts as a copy of the whole local list and shrinks as PBX users are
                    // matched.
                    same = new CtiUserList();
                    toDel = new CtiUserList();
                    foreach (CtiUser orig in userList)
                    {
                        toDel.Add(orig);
                    }
                    strSups = new StringBuilder();
                    foreach (UcUserSetting user in users)
                    {
                        // PBX entries with an empty UserID are ignored entirely and never keep a
                        // local user out of toDel.
                        if (!string.IsNullOrEmpty(user.UserID))
                        {
                            cti = CopyUser(user);
                            // Matching tries UniqueID first and then Name. A match leaves toDel
                            // even if unchanged, so it can be neither deleted nor matched twice.
                            found = toDel.FindById(cti.UniqueID);
                            if (found == null)
                            {
                                found = toDel.Find(cti.Name);
                            }
                            if (found != null)
                            {
                                toDel.Remove(found);
                                if (!cti.Equals(found))
                                {
                                    same.Add(cti);
                                    LogUtil.Log("XmlGetUserSettings: {0} has changed", user);
                                }
                            }
                            else
                            {
                                same.Add(cti);
                                LogUtil.Log("XmLGetUserSettings: {0} Not in CtiUser list", user);
                            }
                            // Supervisor IDs are joined with ", " only for the log line below.
                            if (user.IsSupervisor)
                            {
                                if (strSups.Length > 0)
                                {
                                    strSups.AppendFormat(", {0}", user.UserID);
                                }
                                else
                                {
                                    strSups.Append(user.UserID);
                                }
                            }
                        }
                    }
                    if (strSups.Length == 0)
                    {
                        LogUtil.Log("XmlGetUserSettings: No Contact Center Supervisors defined");
                    }
                    else
                    {
                        LogUtil.Log("XmlGetUserSettings: Contact Center Supervisors: {0}", strSups.ToString());
                    }
                    // On a first load toDel started empty, so every PBX user went into same; same
                    // becomes the whole list, and each user is attached to the devices of its
                    // deskset and softphone extensions.
                    if (bInit)
                    {
                        userList = same;
                        raiseEvent = true;
                        foreach (CtiUser user in userList)
                        {
                            if (!string.IsNullOrEmpty(user.DesksetExtension))
                            {
                                dev = devList.FindByNumber(user.DesksetExtension);
                                if (dev != null) dev.CurrentUser = user;
                            }
                            if (!string.IsNullOrEmpty(user.SoftphoneExtension))
                            {
                                dev = devList.FindByNumber(user.SoftphoneExtension);
                                if (dev != null) dev.CurrentUser = user;
                            }
                        }
                    }
                    else if (toDel.Count > 0 || same.Count > 0)
                    {
                        // On a later load, updates are applied before deletions, through
                        // ProcessUserChange and ProcessUserDelete; userList itself is not
                        // reassigned here.
                        LogUtil.Log("XmlGetUserSettings: UcUser Count: {0}; Ctiusers.Count: {1}; deleted.Count: {2}; updated.Count: {3}", ucUsers.Count, userList.Count, toDel.Count, same.Count);
                        raiseEvent = true;
                        for (i2 = 0; i2 < same.Count; i2++)
                        {
                            ProcessUserChange(same[i2]);
                        }
                        for (j = 0; j < toDel.Count; j++)
                        {
                            ProcessUserDelete(toDel[j]);
                        }
                    }
                    else
                    {
                        LogUtil.Log("XmlGetUserSettings: No changes to user list with count = {0}", ucUsers.Count);
                    }
                }
                // Users are saved only when the list was replaced, or when something changed or
                // was deleted.
                if (raiseEvent)
                {
                    SaveUsers();
                }
                // BlockedNumbers is cleared and rebuilt on every call that gets this far, from the
                // deskset and softphone extensions of users with BlockBlfDetails set.
                BlockedNumbers.Clear();
                foreach (CtiUser user in userList)
                {
                    if (user.BlockBlfDetails)
                    {
                        if (!string.IsNullOrEmpty(user.DesksetExtension))
                        {
                            LogUtil.Log("{0} Can block BLF call details {1}", user.DesksetExtension, user.MobileLoginID);
                            BlockedNumbers.Add(user.DesksetExtension);
                        }
                        if (!string.IsNullOrEmpty(user.SoftphoneExtension))
                        {
                            BlockedNumbers.Add(user.SoftphoneExtension);
                            LogUtil.Log("{0} Can block BLF call details {1}", user.SoftphoneExtension, user.MobileLoginID);
                        }
                    }
                }

                LogUtil.Log("XmlGetUserSettings: User count = {0}", userList.Count);

            }
        }

        /// <summary>
        /// Refreshes PBX caches into the xp fields: night labels, class of service, paging zones,
        /// ACD options, agent assignments and the DID list. It does not call XmlProInit, so it does
        /// nothing unless a wrapper already exists, and it makes the calls one after another under
        /// xpLock.
        /// </summary>
        private static void XmlSyncUsers()
        {
            try
            {
                if (userList != null && xpWrapper != null)
                {
                    lock (xpLock)
                    {
                        log("XmlSync: Get Ext Class of Service");
                        xpWrapper.GetExtClassOfService();
                        log("XmlSync: Get All Night Groups");
                        xpWrapper.GetAllNightGroups();
                        log("XmlSync: Get All Night Labels");
                        xpNightLabels = xpWrapper.GetAllNightLabels();
                        log("XmlSync: Get Class of Service");
                        xpCos = xpWrapper.GetClassOfService();
                        log("XmlSync: Get Used Paging Zones");
                        xpPageZones = xpWrapper.GetUsedZones();
                        log("XmlSync: Get ACD Options");
                        xpAcdOptions = xpWrapper.GetAcdOptions();
                        log("XmlSync: Get Agent Assignments");
                        xpAgents = xpWrapper.GetAgentAssignments();
                        log("XmlSync: Get DID List");
                        xpDIDList = xpWrapper.GetDIDList();
                    }
                }
                else
                {
                    log("CtiManager.XmlSyncUsers: userList is null");
                }
            }
            catch (Exception ex)
            {
                // An exception stops the sequence, so caches after the failing call keep their
                // previous values.
                log("XmlSyncUsers Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Converts one PBX user setting into a CtiUser through ToCtiUser.
        /// </summary>
        private static CtiUser CopyUser(UcUserSetting user)
        {
            CtiUser cti = user.ToCtiUser();
            return cti;
        }

        /// <summary>
        /// Find an entry in the existing user list by the User ID.
        /// </summary>
        /// <param name="user">Original entry from PBX.</param>
        /// <returns></returns>
        private static CtiUser FindUser(UcUserSetting user)
        {
            // Linear search that compares the PBX UserID with each CtiUser's MobileLoginID,
            // ignoring case, and returns the first match or null; userList must not be null.
            CtiUser cti = null;
            foreach (CtiUser c in userList)
            {
                if (string.Compare(user.UserID, c.MobileLoginID, true) == 0)
                {
                    cti = c;
                    break;
                }
            }
            return cti;
        }

        /// <summary>
        /// Copies the PBX restart settings into sched; inside this method the parameter named
        /// settings hides the static settings field. Interval is Never without AutoRestart, Weekly
        /// for a weekly frequency, and Monthly for any other frequency. The day, week and time
        /// fields are copied in every case, and CalculateNextEvent then recomputes the next run.
        /// </summary>
        private static void SyncSchedule(UcGeneralSettings settings, PeriodicEvent sched)
        {
            if (settings.AutoRestart)
            {
                if (settings.RestartFrequency == Frequency.Weekly)
                {
                    sched.Interval = EventInterval.Weekly;
                }
                else
                {
                    sched.Interval = EventInterval.Monthly;
                }
            }
            else
            {
                sched.Interval = EventInterval.Never;
            }
            sched.MonthlyDay = settings.MonthlyDay;
            sched.WeeklyDay = settings.RestartDayOfWeek;
            sched.TimeOfDay = settings.RestartTime;
            // RestartWeek is converted by a direct cast, so its numeric value must line up with
            // WeekOfMonth.
            sched.MonthlyWeek = (WeekOfMonth)settings.RestartWeek;
            sched.CalculateNextEvent();
        }

        /// <summary>
        /// Get general server settings from PBX
        /// </summary>
        /// <returns></returns>
        public static UcGeneralSettings GetServerSettings()
        {
            // Returns null when the connection cannot be made or the PBX returns nothing.
            UcGeneralSettings retVal = null;
            if (XmlProInit())
            {
                retVal = xpWrapper.GetServerSettings();
                if (retVal != null)
                {
                    // Each PBX value is pushed into the running server, then the restart schedule
                    // in resetSchedule is updated and saved. LargeSystem is inverted, so a large
                    // system turns phone monitoring off.
                    log("GetServerSettings: Sync from PBX");
                    SetTraceLogging(retVal.EnableTrace);
                    SetMonitorPhones(!retVal.LargeSystem);
                    SetServerPort(retVal.ServerPort);
                    SetUseMachineName(retVal.UseServerName);
                    SyncSchedule(retVal, resetSchedule);
                    SaveRestartSchedule();
                }
                else
                {
                    log("GetServerSettings Failed: " + xpWrapper.LastErrorText);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Sends settings to the PBX and returns the wrapper's result, or false when the connection
        /// cannot be made; nothing is applied locally, since GetServerSettings is what applies PBX
        /// values to this server.
        /// </summary>
        public static bool UpdateServerSettings(UcGeneralSettings settings)
        {
            bool retVal = false;
            if (XmlProInit())
            {
                retVal = xpWrapper.UpdateServerSettings(settings);
            }
            return retVal;
        }

        /// <summary>
        /// Instance entry point that forwards to the static XmlGetVmSettings.
        /// </summary>
        public UcVoiceMailSettings GetVmSettings()
        {
            return XmlGetVmSettings();
        }


        /// <summary>
        /// Returns user settings from XML Server
        /// </summary>
        /// <returns>Array of UcUserSetting instances</returns>
        public UcUserSetting[] GetUserSettings()
        {
            // Loads from the PBX only when nothing is cached. It returns a new array built from
            // ucUsers, or null when ucUsers is still unset after the load attempt.
            UcUserSetting[] retVal = null;
            if (ucUsers == null)
            {
                log("CtiManager.GetUserSettings: No user settings in memory. Load from XML");
                XmlGetUserSettings(); // Sets ucUsers
            }
            if (ucUsers != null) retVal = ucUsers.ToArray();
            return retVal;
        }

        /// <summary>
        /// Looks the user up through the wrapper's FindUser; returns null when the connection
        /// cannot be made.
        /// </summary>
        public UcUserSetting GetUserSetting(string userId)
        {
            UcUserSetting setting = null;
            if (XmlProInit())
            {
                setting = xpWrapper.FindUser(userId);
            }
            return setting;
        }

        /// <summary>
        /// Writes one user setting to the PBX and keeps the ucUsers cache in step with it. An empty
        /// UserID with a non-negative Index resets that slot, a negative Index adds a new user in
        /// the first free slot, and otherwise the entry with the same Index is replaced. On success
        /// users are saved, ProcessUserChange is called and the setting is returned; otherwise the
        /// result is null.
        /// </summary>
        public UcUserSetting UpdateUserSetting(UcUserSetting user)
        {
            bool bOk = false;
            UcUserSetting rv = null;
            // insert selects the reset path: the PBX slot at Index is reset and the cached entry
            // with that Index is removed.
            bool insert = string.IsNullOrEmpty(user.UserID) && user.Index >= 0;
            bool doUpdate = true;
            bool bAdded = false;
            // allDupl stays true only when a UserID was given and no other Index already uses it,
            // compared ignoring case; only then is anything written.
            bool allDupl = true;
            if (XmlProInit())
            {
                int i = -1;
                if (ucUsers == null)
                {
                    LogUtil.Log("UpdateUserSetting: No cached user list");
                    LoadUsers();
                    // Makes sure the cache is non-null so the index searches below cannot fail.
                    if (ucUsers == null) ucUsers = new List<UcUserSetting>();
                }
                if (insert)
                {
                    bOk = xpWrapper.ResetUserSetting(user.Index);
                    if (bOk)
                    {
                        for (i = 0; i < ucUsers.Count; i++)
                        {
                            if (ucUsers[i].Index == user.Index)
                            {
                                LogUtil.Log("UpdateUserSetting({0}/{1}): Remove user", user.Index, ucUsers[i].UserID);
                                ucUsers.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(user.UserID))
                    {
                        LogUtil.Log("UpdateUserSetting: no UserID given for index {0}", user.Index);
                        allDupl = false;
                    }
                    else
                    {
                        foreach (UcUserSetting orig in ucUsers)
                        {
                            if (string.Compare(orig.UserID, user.UserID, true) == 0 && orig.Index != user.Index)
                            {
                                allDupl = false;
                                LogUtil.Log("UpdateUserSetting({0}/{1}): Duplicate user ID with {2}/{3}", user.Index, user.UserID, orig.Index, orig.UserID);
                                break;
                            }
                        }
                    }
                    if (allDupl)
                    {
                        // The slot search expects ucUsers sorted by Index without repeats: the
                        // first position whose Index is larger than the position marks a gap.
                        // Example: Indexes 0,1,3 give i = 2, so the user gets Index 2 and is
                        // inserted at position 2. With 0,1,2 the loop ends at i = 3, and the user
                        // gets Index 3 and is appended.
                        if (user.Index < 0)
                        {
                            for (i = 0; i < ucUsers.Count; i++)
                            {
                                if (ucUsers[i].Index > i)
                                {
                                    user.Index = i;
                                    break;
                                }
                            }
                            if (user.Index < 0)
                            {
                                user.Index = i;
                                LogUtil.Log("UpdateUserSetting: Add {0} at end of list {1}", user, i);
                            }
                            else
                            {
                                LogUtil.Log("UpdateUserSetting: Insert {0} at {1}", user, i);
                            }
                            bAdded = true;
                        }
                        else
                        {
                            // If no cached entry has this Index, the setting is still sent to the
                            // PBX, but the cache gains no entry.
                            for (i = 0; i < ucUsers.Count; i++)
                            {
                                if (ucUsers[i].Index == user.Index)
                                {
                                    // When PropertiesEquals, given the three named properties,
                                    // reports a match, the PBX write is skipped and bOk is set
                                    // directly; the cached entry is still replaced with the new
                                    // object.
                                    if (user.PropertiesEquals(ucUsers[i], "IsSupervisor", "AllowReports", "AdvancedFeatures"))
                                    {
                                        LogUtil.Log("UpdateUserSetting({0}): Unchanged except for IsSupervisor, AllowReports, AdvancedFeatures", user.UserID);
                                        doUpdate = false;
                                        bOk = true;
                                    }
                                    else
                                    {
                                        doUpdate = true;
                                    }
                                    ucUsers[i] = user;
                                    LogUtil.Log("UpdateUserSetting: Replace {0} at {1}", user, i);
                                    break;
                                }
                            }
                        }
                        if (doUpdate) bOk = xpWrapper.UpdateUserSetting(user);
                    }
                }
                // Success with a non-negative Index also covers the reset path, so
                // ProcessUserChange is called for the cleared user as well.
                if (bOk)
                {
                    if (user.Index >= 0)
                    {
                        // The cache is extended only after the PBX accepted the new user, at the
                        // position the slot search found.
                        if (bAdded && i >= 0)
                        {
                            LogUtil.Log("UpdateUserSetting({0}/{1}): Insert at {2}", user.Index, user.UserID, i);
                            ucUsers.Insert(i, user);
                        }
                        SaveUsers();
                        ProcessUserChange(user.ToCtiUser());
                        rv = user;
                    }
                    
                }

            }
            return rv;
        }

        /// <summary>
        /// Changes a password on the PBX. Only on success is it copied into the cached
        /// UcUserSetting with the same UserID and Index and into the CtiUser whose MobileLoginID
        /// matches, after which users are saved.
        /// </summary>
        public bool ChangePassword(UcUserSetting user, string newPassword)
        {
            bool ok = false;
            CtiUser found;
            if (XmlProInit())
            {
                ok = xpWrapper.ChangePassword(user, newPassword);
                if (ok)
                {
                    if (ucUsers != null)
                    {
                        foreach (UcUserSetting orig in ucUsers)
                        {
                            // Both UserID (ignoring case) and Index must match, so an entry with
                            // the same name in another slot is left alone.
                            if (string.Compare(orig.UserID, user.UserID, true) == 0 && orig.Index == user.Index)
                            {
                                orig.Password = newPassword;
                                LogUtil.Log("ChangePassword({0}): Update password in ucUsers list", user.UserID);
                                break;
                            }
                        }
                    }
                    if (userList != null)
                    {
                        found = FindUser(user);
                        if (found != null)
                        {
                            found.MobilePassword = newPassword;
                            LogUtil.Log("ChangePassword({0}): OK", user.UserID);
                        }
                    }
                }
                if (ok)
                {
                    SaveUsers();
                }
            }
            return ok;
        }
        #endregion
    }
}
