/*
 * Holds the CTI server's shared static state: device and phone lists, timers, TAPI handles,
 * configuration values, XML Pro caches and license bookkeeping. It also implements the profile,
 * phone-message and license members that remote callers reach through CtiManager. Profile queries
 * read lists cached from the PBX (xpExtDetails, xpCos, xpNightLabels and others). Some of them
 * fill a cache on first use through XmlProInit and xpWrapper, while others fetch fresh data on
 * every call. Phone-message calls resolve each extension number to a CALTETIXDevice in devList and
 * forward to it. The restart schedule is kept in RestartSchedule.xml in the log working folder,
 * and remote license holders are tracked under licenseLock.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using Microsoft.Win32;

using WinUtils;

using BraviRia;
using OandM;

using BELNETIA.Network;
using MimeVio;
using ElriNia;

using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
    public partial class CtiManager : MarshalByRefObject, ICtiManager, ElriNiaManager, IPhoneMsgServer, IProfilesManager
    {
        internal static object m_prefsTemplate = null;
        #region ElriNiaManager Members

        static CtiManager theManager = null;
        
        // individual board configurations
        static DeviceDescriptorList devDescriptorList = new DeviceDescriptorList();
        /// <summary>
        /// Holds phone descriptors alongside the board-level device descriptors above.
        /// </summary>
        static PhoneDescriptorList phoneDescList = new PhoneDescriptorList();
        /// <summary>
        /// SendPhoneMessage, EndPhoneMessage and GetIVM all resolve extension numbers against this
        /// list, and they act only on entries that are CALTETIXDevice.
        /// </summary>
        static SelteLioDeviceList devList = new SelteLioDeviceList();
        
        /// <summary>
        /// The Synchronized wrapper takes a lock for each single call, so threads can share the
        /// table. GetIVM treats keys as extension numbers and casts each value to IVoiceMail.
        /// </summary>
        static Hashtable BelnetiaDevices = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// The Guid overload of SendPhoneMessage reads udpSender.Sources. If udpSender is still
        /// null, that call throws inside its try block, the error is logged and the result stays
        /// -1.
        /// </summary>
        static UdpEventSender udpSender = null;
        internal static System.Threading.Timer m_tmrStatus = null;
        internal static System.Threading.Timer tmrParkCheck = null;
        internal static System.Threading.Timer tmrRingCheck = null;
        internal static EventLog sysLog = null;
        internal static ITapiLine tapiLine = null;
        internal static ITapiPhone tapiPhone = null;
        static PhoneMonitor phMon = null;

        internal static bool needReset = false;
        internal static bool reconnecting = false;
        internal static bool fullReset = false;
        internal static bool resetEnabled = false;
        internal static DateTime lastConfigChange = DateTime.MinValue;

        internal static CygCmn cygnusCommon = null;
        internal static string currentProvider = null;
        internal static bool cygnus = false;
        internal static CygSettings cygnusSettings = null;

        internal static PbxType currentPbx = PbxType.Generic;
        /// <summary>
        /// Returned as-is by the CurrentMarket property.
        /// </summary>
        internal static string currentMarket = "US";    // XML comm. interface are 'market'-specific

        internal static int xmlPort = 80;
        internal static int securePort = 443;

        internal static object OpenLock = new object();

        static CultureInfo culture = null;

        internal static ConfigSettings settings = null;

        internal static PhoneMsgTemplates definedTemplates = new PhoneMsgTemplates();
        static string appPath = String.Empty;

        internal static bool verbose = false;

        /// <summary>
        /// Starts at 45 and keeps that value until configuration assigns another.
        /// </summary>
        internal static int maxOffering = 45; // default
        internal static int completeTransferWaitTime = 0;
        internal static bool monitorPhoneOther = false;
        internal static bool monitorPhones = true;
        internal static bool monitorPark = false;
        internal static bool keyTransfer = false;
        internal static bool keyAnswer = false;
        internal static bool makeCallWithOffering = false;
        internal static bool checkVirtualRinging = false;
        internal static bool ForwardViaPhone = false;
        internal static bool coreAudio = false;
        internal static bool allowVMail = false;
        internal static bool vmAutoFetch = false;
        internal static bool useDialed = false;
        internal static bool saveNeeded = false;
        internal static int DisplayTimeout = 3;
        internal static object SaveLock = new object();

        /// <summary>
        /// The capacity of 64 only presizes the dictionary; it grows as more orbits are added.
        /// </summary>
        internal static Dictionary<int, ParkOrbitState> ParkStatus = new Dictionary<int, ParkOrbitState>(64);
        internal static object ParkLock = new object();

        internal static NightServiceModes curNightMode = NightServiceModes.Day;

        internal static int lastError = 0;

        static CtiUserList userList = new CtiUserList();

        static List<UcUserSetting> ucUsers = null;

        internal static bool attdEdit = false;
        internal static bool attdEditPresence = false;
        internal static bool allEdit = false;

        internal static List<CtiUserEvent> _CtiUserAdded = new List<CtiUserEvent>();
        internal static List<CtiUserEvent> _CtiUserDeleted = new List<CtiUserEvent>();
        internal static List<CtiUserEvent> _CtiUserUpdated = new List<CtiUserEvent>();
        internal static List<MobilityChangedEvent> _MobilityChanged = new List<MobilityChangedEvent>();
        internal static List<PhoneStateChangedEvent> _PhoneStateChanged = new List<PhoneStateChangedEvent>();

        /// <summary>
        /// True only while acdProxy is set; GetAcdManager hands out that same reference, which may
        /// be null.
        /// </summary>
        public bool HasAcdAlert
        {
            get { return acdProxy != null; }
        }

        public IAcdFacilitor GetAcdManager()
        {
            return acdProxy;
        }

        /// <summary>
        /// Every assignment replaces the shared static schedule and writes it to disk at once.
        /// SaveRestartSchedule also recomputes the next event, so a read right after a set already
        /// sees the new time.
        /// </summary>
        public PeriodicEvent RestartSchedule
        {
            get
            {
                return resetSchedule;
            }
            set
            {
                resetSchedule = value;
                SaveRestartSchedule();
            }
        }

        /// <summary>
        /// If the file exists, it replaces resetSchedule with the stored schedule. If the file is
        /// missing or reading fails, the current in-memory schedule is kept. Either way the next
        /// event is recomputed before the method returns.
        /// </summary>
        private static PeriodicEvent LoadRestartSchedule()
        {
            try
            {
                string path = Path.Combine(LogUtil.WorkingFolder, "RestartSchedule.xml");

                if (File.Exists(path))
                {
                    // The serializer type comes from the current instance's runtime type, so
                    // resetSchedule must be non-null before this runs. Its field initializer
                    // guarantees that.
                    System.Xml.Serialization.XmlSerializer p = new System.Xml.Serialization.XmlSerializer(resetSchedule.GetType());
                    StreamReader reader = File.OpenText(path);
                    resetSchedule = p.Deserialize(reader) as PeriodicEvent;
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                log("CtiManager.LoadRestartSchedule Error: " + ex.Message);
            }

            // Runs whether or not a file was read, so the logged next event is always freshly
            // computed.
            resetSchedule.CalculateNextEvent();
            log("CtiManager.LoadRestartSchedule = " + resetSchedule.ToString() + "; next event = " + resetSchedule.TimeOfDay.ToString());

            return resetSchedule;
        }

        /// <summary>
        /// Errors are only logged and never thrown, so a failed write leaves the in-memory schedule
        /// in place and the RestartSchedule setter still completes.
        /// </summary>
        private static void SaveRestartSchedule()
        {
            try
            {
                // The next event is recomputed before serializing, so the file holds the current
                // value.
                resetSchedule.CalculateNextEvent();

                XmlSerializer serializer = new XmlSerializer(resetSchedule.GetType());
                string path = Path.Combine(LogUtil.WorkingFolder, "RestartSchedule.xml");

                // File.CreateText truncates any existing RestartSchedule.xml, so the file holds
                // only the latest schedule.
                StreamWriter writer = File.CreateText(path);
                serializer.Serialize(writer, resetSchedule);

                writer.Flush();
                writer.Close();
            }
            catch (Exception ex)
            {
                log("CtiManager.SaveRestartSchedule Error: " + ex.Message);
            }
            log("CtiManager.SaveRestartSchedule = " + resetSchedule.ToString() + "; next event = " + resetSchedule.TimeOfDay.ToString());
        }

        // IProfilesManager interface
        // (For generic providers)
        public bool GetPhoneMonitoring()
        {
            return monitorPhones;
        }
        public void SetPhoneMonitoring(bool value)
        {
            // Delegates to SetMonitorPhones rather than assigning monitorPhones directly.
            SetMonitorPhones(value);
        }
        public UcGeneralSettings RetrieveSettings()
        {
            return XmlRetrieveSettings();
        }
        public UcPresenceSettings GetPresenceSettings()
        {
            return XmlGetPresenceSettings();
        }
        public string PbxAddress
        {
            get
            {
                // Computed by GetPbxIp on each read; nothing is cached here.
                return GetPbxIp();
            }
        }
        public PbxType CurrentPbx
        {
            get
            {
                return currentPbx;
            }
        }
        public string CurrentMarket
        {
            get
            {
                return currentMarket;
            }
        }
        // this stuff is for dynamic providers that create new users after start
        internal static DateTime lastNameFetch = DateTime.Now;

        /// <summary>
        /// Reports lastNameFetch, which starts at the time the class is first used.
        /// </summary>
        public DateTime LastRetrieveTime
        {
            get
            {
                return lastNameFetch;
            }
        }

        /// <summary>
        /// MultiRingDetails is loaded through XmlGetMultiRing only while it is null. If the load
        /// leaves it null, or the pilot key is absent, the result is null. The lookup uses the
        /// dictionary's exact key match, unlike the case-insensitive extension searches below.
        /// Exceptions are caught, logged and also give null.
        /// </summary>
        public UcMultiRing GetMultipleRingSettings(string ext)
        {
            UcMultiRing settings = null;
            try
            {
                LogUtil.Log("CtiManager.GetMultipleRingSettings({0})", ext);
                if (MultiRingDetails == null)
                {
                    XmlGetMultiRing();
                }
                if (MultiRingDetails != null)
                {
                    if (MultiRingDetails.ContainsKey(ext))
                    {
                        settings = MultiRingDetails[ext];
                        LogUtil.Log("CtiManager.GetMultipleRingSettings({0}): settings found", ext);
                    }
                    else
                    {
                        LogUtil.Log("CtiManager.GetMultipleRingSettings({0}): No settings found", ext);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("CtiManager.GetMultipleRingSettings({0}) Error: {1}", ext, ex.Message);
            }
            if (settings == null)
            {
                log(String.Format("CtiManager.GetMultipleRingSettings({0}): Not found", ext));
            }
            else
            {
                LogUtil.Log("CtiManager.GetMultipleRingSettings({0}): {1}", ext, settings);
            }
            return settings;
        }
        /// <summary>
        /// Returns null both after a full success and when XmlProInit returns false. An error array
        /// comes back only when a wrapper update fails and the wrapper reports error details.
        /// </summary>
        public XmlErrorDetails[] PutMultipleRingSettings(UcMultiRing settings)
        {
            List<XmlErrorDetails> errors = null;
            XmlErrorDetails[] errlist = null;

            if (XmlProInit())
            {
				LogUtil.Log("PutMultipleRingSettings: {0}", settings);
				// Ring members are sent first; speed dials and the cache are touched only if that
				// update succeeds.
				if (!xpWrapper.UpdateRingMembers(settings))
                {
                    errors = xpWrapper.GetLastErrorDetails();
                    LogUtil.Log("PutMultipleRingSettings({0}) Error: {1}", settings.Pilot, errors);
                    if (errors != null)
                    {
                        errlist = errors.ToArray();
                    }
                }
                else
                {
                    LogUtil.Log("PutMultipleRingSettings({0}) OK", settings.Pilot);

                    // New list with just speed dials; if none, skip.
                    List<UcSpeedDial> dialList = new List<UcSpeedDial>();
                    // Only mobile members that carry a speed dial are collected. Example: three
                    // members, one of them mobile with a speed dial, gives a one-item list and a
                    // single UpdateSpeedDials call. An empty list skips the call entirely.
                    foreach (UcRingMember rm in settings.Members)
                    {
                        if (rm.IsMobile && rm.SpeedDial != null)
                        {
                            dialList.Add(rm.SpeedDial);
                        }
                    }
                    // If the speed-dial update fails, its errors are returned, but the cache below
                    // is still updated because the ring members were accepted.
                    if (dialList.Count > 0 && !xpWrapper.UpdateSpeedDials(dialList))
                    {
                        errors = xpWrapper.GetLastErrorDetails();
                        if (errors != null)
                        {
                            errlist = errors.ToArray();
                        }
                    }
                    // Update cached settings ...
                    if (MultiRingDetails != null)
                    {
                        // The cache is updated only when it is already loaded. Otherwise the next
                        // GetMultipleRingSettings call loads everything from the PBX. The entry
                        // for the pilot is replaced or added.
                        if (MultiRingDetails.ContainsKey(settings.Pilot))
                        {
                            MultiRingDetails[settings.Pilot] = settings;
                        }
                        else
                        {
                            MultiRingDetails.Add(settings.Pilot, settings);
                        }
                    }
                }
            }
            return errlist;
        }

        /// <summary>
        /// Returns the static PbxVersion field, which starts at 2.
        /// </summary>
        public int GetPbxVersion()
        {
            return PbxVersion;
        }
        /// <summary>
        /// The eight-entry fallback returned when an extension has no valid night group.
        /// GetNightLabels returns this shared array itself, so writing into the result changes it
        /// for every caller.
        /// </summary>
        static string[] defaultNightLabels = { "", "<Night>", "Mid-night", "Rest", "Day2", "Night2", "Midnight2", "Rest2" };
        /// <summary>
        /// Finds the extension case-insensitively. Its NightGroup is a 1-based index into
        /// xpNightLabels, so NightGroup 2 picks xpNightLabels[1]. A group of zero or less, one
        /// above the array length, an unknown extension or an unloaded cache gives the defaults.
        /// </summary>
        public string[] GetNightLabels(string ext)
        {
            string[] lbls = defaultNightLabels;
            if (xpExtDetails != null && xpNightLabels != null)
            {
                foreach (UcExtDetails d in xpExtDetails)
                {
                    if (String.Compare(ext, d.Number, true) == 0)
                    {
                        if (d.NightGroup <= 0 || d.NightGroup > xpNightLabels.Length)
                        {
                            break;
                        }
                        List<string> night = xpNightLabels[d.NightGroup - 1];
                        lbls = night.ToArray();
                        break;
                    }
                }
            }
            return lbls;
        }

        /// <summary>
        /// Returns Day when the caches or wrapper are missing, the extension is unknown, or its
        /// NightGroup is zero or less. Otherwise the wrapper is asked for that group's mode; no
        /// upper bound is checked here.
        /// </summary>
        public int GetNightMode(string ext)
        {
            int nte = (int)NightServiceModes.Day;
            if (xpExtDetails != null && xpWrapper != null)
            {
                foreach (UcExtDetails d in xpExtDetails)
                {
                    if (String.Compare(ext, d.Number, true) == 0)
                    {
                        if (d.NightGroup <= 0)
                        {
                            break;
                        }
                        nte = xpWrapper.GetNightMode(d.NightGroup);
                        break;
                    }
                }
            }
            return nte;
        }

        /// <summary>
        /// ClassOfService is a 1-based index into xpCos, so a value of 3 yields xpCos[2]. Values
        /// outside 1..Count, an unknown extension or unloaded caches yield null.
        /// </summary>
        public UcCos GetClassOfService(string ext)
        {
            UcCos cos = null;
            if (xpExtDetails != null && xpCos != null)
            {
                foreach (UcExtDetails d in xpExtDetails)
                {
                    if (String.Compare(ext, d.Number, true) == 0)
                    {
                        if (d.ClassOfService <= 0 || d.ClassOfService > xpCos.Count)
                        {
                            break;
                        }
                        cos = xpCos[d.ClassOfService - 1];
                        break;
                    }
                }
            }
            return cos;
        }

        /// <summary>
        /// Zones are fetched once and cached. If GetUsedZones returns null, the cache stays null
        /// and the next call tries again. Callers get a new array, not the cached list.
        /// </summary>
        public UcPageZone[] GetPagingZones()
        {
            UcPageZone[] zones = null;
            if (xpPageZones == null && XmlProInit())
            {
                xpPageZones = xpWrapper.GetUsedZones();
            }
            if (xpPageZones != null)
            {
                zones = xpPageZones.ToArray();
            }
            return zones;
        }

        /// <summary>
        /// Returns the cached object itself, matched case-insensitively. The result is null when
        /// the cache is not loaded or the extension is unknown.
        /// </summary>
        public UcExtDetails GetExtDetails(string ext)
        {
            UcExtDetails extDtls = null;
            if (xpExtDetails != null)
            {
                foreach (UcExtDetails d in xpExtDetails)
                {
                    if (String.Compare(d.Number, ext, true) == 0)
                    {
                        extDtls = d;
                        break;
                    }
                }
            }
            return extDtls;
        }

        /// <summary>
        /// Returns the first assignment whose number matches case-insensitively, or null.
        /// </summary>
        public UcAgentGroupAssignment GetAgentDetails(string ext)
        {
            UcAgentGroupAssignment group = null;
            if (xpAgents != null)
            {
                foreach (UcAgentGroupAssignment d in xpAgents)
                {
                    if (String.Compare(ext, d.Number, true) == 0)
                    {
                        group = d;
                        break;
                    }
                }
            }
            return group;
        }

        /// <summary>
        /// Same lazy pattern as the paging zones: fetched once and retried while the wrapper
        /// returns null.
        /// </summary>
        public UcAcdOptions GetAcdOptions()
        {
            if (xpAcdOptions == null && XmlProInit())
            {
                xpAcdOptions = xpWrapper.GetAcdOptions();
            }
            return xpAcdOptions;
        }

        /// <summary>
        /// Cached after the first non-null fetch; each call returns a new array copy.
        /// </summary>
        public string[] GetDIDNumbers()
        {
            string[] dids = null;

            if (xpDIDList == null && XmlProInit())
            {
                xpDIDList = xpWrapper.GetDIDList();
            }
            if (xpDIDList != null)
            {
                dids = xpDIDList.ToArray();
            }
            return dids;
        }

        /// <summary>
        /// Not cached: the wrapper is queried on every call, and the result is null if XmlProInit
        /// fails or the list is null.
        /// </summary>
        public UcStunTurn[] GetStunTurn()
        {
            UcStunTurn[] arr = null;
            if (XmlProInit())
            {
                List<UcStunTurn> list = xpWrapper.GetStunTurn();
                if (list != null)
                {
                    arr = list.ToArray();
                }
            }
            return arr;
        }

        /// <summary>
        /// Not cached. When the wrapper returns no list, its LastErrorText is logged and null is
        /// returned.
        /// </summary>
        public AdminAccount[] GetAccounts()
        {
            AdminAccount[] arr = null;
            if (XmlProInit())
            {
                List<AdminAccount> list = xpWrapper.GetAdminAccounts();
                if (list != null)
                {
                    arr = list.ToArray();
                }
                else
                {
                    LogUtil.Log("CtiManager.GetAccounts failed: {0}", xpWrapper.LastErrorText);
                }
            }
            return arr;
        }

        // for maintaining shared licenses ...
        internal class RemoteLicensing
        {
            internal string User;
            /// <summary>
            /// Set when the record is created, and moved forward by RenewLicenses.
            /// </summary>
            internal DateTime LastRenewal;
            internal LicenseMode Assigned;
            internal RemoteLicensing(string user, LicenseMode current)
            {
                this.User = user;
                this.Assigned = current;
                this.LastRenewal = DateTime.Now;
            }
            public override string ToString()
            {
                return String.Format("User:{0}; Licenses:{1}; LastRenewal:{2}", User, Assigned, LastRenewal.ToLongTimeString());
            }
        }

        internal static DateTime lastLicenseFetch = DateTime.Now;
        /// <summary>
        /// Guards remoteLicensees in AssignLicenses, ReleaseLicenses and RenewLicenses.
        /// </summary>
        internal static Object licenseLock = new Object();
        internal static MobilePresenceState presenceLicenseStatus = MobilePresenceState.Missing;
        internal static LicenseMode sharedLicenses = LicenseMode.None;
        internal static List<LicenseCount> availableLicenses = new List<LicenseCount>();
        /// <summary>
        /// Holds one entry per successful AssignLicenses call, in call order.
        /// </summary>
        internal static List<RemoteLicensing> remoteLicensees = new List<RemoteLicensing>();

        /// <summary>
        /// Returns a snapshot array, so later changes to availableLicenses do not reach the caller.
        /// </summary>
        public LicenseCount[] GetAvailableLicenses()
        {
            LicenseCount[] arr = null;
            arr = availableLicenses.ToArray();
            return arr;
        }

        /// <summary>
        /// LicenseClient is called outside the lock, and only a result other than None is recorded.
        /// Each successful call appends a new entry, so assigning twice for one user leaves two
        /// entries.
        /// </summary>
        public LicenseMode AssignLicenses(string user, LicenseMode requested)
        {
            LicenseMode current = LicenseClient.AssignLicenses(user, requested);

            lock (licenseLock)
            {
                if (current != LicenseMode.None)
                {
                    RemoteLicensing licensee = new RemoteLicensing(user, current);
                    log("AssignLicenses: Add remote licensee " + licensee.ToString());
                    remoteLicensees.Add(licensee);
                }
            }
            LogUtil.Log("AssignLicenses({0}, {1}) result={2}", user, requested, current);
            return current;
        }

        /// <summary>
        /// The release goes to LicenseClient whether or not the user is tracked here. Only the
        /// first entry whose User matches by ordinal, case-sensitive Equals is removed.
        /// </summary>
        public LicenseMode ReleaseLicenses(string user, LicenseMode assigned)
        {
            LicenseMode current = LicenseClient.ReleaseLicenses(user, assigned);
            LogUtil.Log("ReleaseLicenses({0}, {1}) result={2}", user, assigned, current);

            lock (licenseLock)
            {
                for (int idx = 0; idx < remoteLicensees.Count; idx++)
                {
                    if (remoteLicensees[idx].User.Equals(user))
                    {
                        LogUtil.Log("ReleaseLicenses({0}, {1}): Remove remote licenses {2}", user, assigned, current);
                        remoteLicensees.RemoveAt(idx);
                        break;
                    }
                }
            }
            return current;
        }

        /// <summary>
        /// Never calls LicenseClient and always returns None. It only refreshes LastRenewal on the
        /// first matching entry, and an unknown user is ignored.
        /// </summary>
        public LicenseMode RenewLicenses(string user, LicenseMode current)
        {
            LicenseMode result = LicenseMode.None;  // no-op ...

            lock (licenseLock)
            {
                for (int idx = 0; idx < remoteLicensees.Count; idx++)
                {
                    if (remoteLicensees[idx].User.Equals(user))
                    {
                        // same licenses, but time extended for purge clock
                        remoteLicensees[idx].LastRenewal = DateTime.Now;
                        break;
                    }
                }
            }
            return result;
        }

        #endregion

        #region IPhoneMsgServer

        public virtual int SendPhoneMessage(IPhoneMsgClient handler, PhoneMsg request)
        {
            int ret = -1;
            try
            {
                CALTETIXDevice dev = null;

                // When Extensions is empty, the single Extension is added to the request's own
                // collection, so the caller's object keeps that added entry.
                StringCollection toExt = request.Extensions;
                if (toExt.Count == 0)
                {
                    // Old version support: add single extension to list ...
                    toExt.Add(request.Extension);
                }
                // Extensions with no device or a non-CALTETIX device are skipped. The result is from
                // the last device reached, and -1 means none was sent to.
                foreach (string sExt in toExt)
                {
                    // The as cast yields null for a device that is not a CALTETIXDevice, so such
                    // an extension is skipped just like an unknown one.
                    dev = devList.FindByNumber(sExt) as CALTETIXDevice;
                    if (dev != null)
                    {
                        ret = dev.SendPhoneMessage(request, handler, null);
                    }
                }
            }
            catch (Exception e)
            {
                log("SendPhoneMessage Error: " + e.Message);
            }
            return ret;
        }
        // App does not use fw interface component, but instead sends messages via UDP,
        // so no agent provides reference callback for status ...
        public virtual int SendPhoneMessage(Guid monId, PhoneMsg request)
        {
            // The same extension fan-out as the handler overload, but status is reported through
            // the UDP source registered for monId. If no source has that Guid, nothing is sent and
            // -1 is returned.
            int ret = -1;
            try
            {
                CALTETIXDevice dev = null;

                StringCollection toExt = request.Extensions;
                if (toExt.Count == 0)
                {
                    // Old version support: add single extension to list ...
                    toExt.Add(request.Extension);
                }
                foreach (string sExt in toExt)
                {
                    dev = devList.FindByNumber(sExt) as CALTETIXDevice;
                    if (dev != null)
                    {
                        // The lookup is repeated for each matching device; ret holds the result of
                        // the last device that had a source.
                        UdpEventSource udpSource = udpSender.Sources.Find(monId);
                        if (udpSource != null)
                        {
                            ret = dev.SendPhoneMessage(request, null, udpSource);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log("SendPhoneMessage Error: " + e.Message);
            }
            return ret;
        }
        /// <summary>
        /// Splits on ';' only when the first separator comes after position 0. "201;202" becomes
        /// two extensions, while ";201" stays as one string. There is no try block, so a null
        /// extension throws to the caller.
        /// </summary>
        public virtual int EndPhoneMessage(string extension)
        {
            int ret = -1;
            CALTETIXDevice dev = null;

            StringCollection toExt = new StringCollection();
            if (extension.IndexOf(';') > 0)
            {
                // Multiple extension list .
                string[] arr = extension.Split(new char[] { ';' });
                foreach (string ext in arr)
                {
                    toExt.Add(ext);
                }
            }
            else
            {
                // Single extension
                toExt.Add(extension);
            }

            foreach (string sExt in toExt)
            {
                dev = devList.FindByNumber(sExt) as CALTETIXDevice;
                if (dev != null)
                {
                    dev.log("EndPhoneMessage", true);
                    // Soft keys are released before the display. ret is overwritten, so the result
                    // is ReleaseDisplay of the last device found, or -1 if none was found.
                    ret = dev.ReleaseSoftKeys();
                    ret = dev.ReleaseDisplay();
                }
            }
            return ret;
        }

        /// <summary>
        /// A null settings object or a table value that is not IVoiceMail throws inside the try
        /// block; the error is logged and null is returned.
        /// </summary>
        public virtual IVoiceMail GetIVM(string extension)
        {
            IVoiceMail ivm = null;
            try
            {
                // Once both BELNETIA address and port are set, only the BELNETIA table is searched and
                // local devices are never consulted. Otherwise the lookup is an exact,
                // case-sensitive number match on local devices.
                if (settings.BelnetiaAddress.Length > 0 && settings.BelnetiaPort.Length > 0)
                {
                    if (BelnetiaDevices.Count > 0 && BelnetiaDevices.ContainsKey(extension))
                    {
                        ivm = (IVoiceMail)BelnetiaDevices[extension];
                    }
                }
                else
                {
                    foreach (object item in devList)
                    {
                        CALTETIXDevice dev = item as CALTETIXDevice;
                        if (dev != null && dev.Descriptor.Number == extension)
                        {
                            ivm = dev;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("CtiManager.GetIVM Error: {0}", e.Message);
            }
            return ivm;
        }
        #endregion

        #region ConfigSettings

        internal static string vMailDialTerm = "7";
        internal static string vMailPilot = String.Empty;
        internal static bool vMailEnabled = false;
        internal static int dialPlanLen = 2;
        internal static string areaCode = null;
        internal static int countryCode = 1;
        internal static string phoneMask = null;
        internal static int phoneDigits = 0;
        internal static string validChars = "*#+()-,. ";
        internal static List<PhoneMask> maskList = null;
        internal static CountryDialCode curCountry = null;
        internal static Dictionary<string, List<PhoneMask>> CountryMaskList = new Dictionary<string, List<PhoneMask>>();

        internal static bool demoMode = false;

        internal static int PbxVersion = 2;

        internal static int webRtcLimit = 0;

        internal static int reportLimit = 0;

        internal static int DevVersion = 800;

        internal static bool DualRingState = false;

        /// <summary>
        /// An empty array rather than null, so code can enumerate it without a null check.
        /// </summary>
        internal static ForwardingMode[] fwdModeList = new ForwardingMode[0];

        internal static string autoCallbackCode = "0";
        internal static string CBRequestCode = "#";

        #endregion

        #region Config File I/O

        static bool loaded = false;
        static FileInfo cfg = null;

        internal static bool ready = false;
        internal static string localAccess = "9";
        internal static string longDistAccess = "8";
        internal static bool LogCalls = false;
        internal static bool LogVirtuals = false;
        internal static bool LogTrunks = false;
        internal static int MaxCalls = 100000;
        internal static CallLogManager CallLogger = null;
        /// <summary>
        /// Created here so LoadRestartSchedule can call GetType on it before any file has been
        /// read.
        /// </summary>
        internal static PeriodicEvent resetSchedule = new PeriodicEvent();
        internal static string SvcConfigFile = null;
        static byte[] TrialKey = new byte[24];
        #endregion

        #region CtiManager utilities ...

        static bool commonInit = false;
        static int commonMode = -1;

        internal static List<string> BlockedNumbers = new List<string>();

        /// <summary>
        /// Null means not yet loaded: GetMultipleRingSettings then loads it, and
        /// PutMultipleRingSettings skips updating it.
        /// </summary>
        internal static Dictionary<string, UcMultiRing> MultiRingDetails = null;

        static bool omPending = false;
        static OMLib om = null;
        internal static bool OmInit = false;
        static int omResult = -1;
        static TextMsgDef[] OMTextMessages = new TextMsgDef[0];

        #endregion

        #region CtiManager member functions ...

        /// <summary>
        /// A missing file, section or key returns 2000-01-01. If a stored value fails to parse,
        /// DateTime.TryParse sets time to DateTime.MinValue, and that is what is returned. Read
        /// errors are logged and the current value is returned.
        /// </summary>
        internal static DateTime GetLogoutTime(string ext)
        {
            DateTime time = new DateTime(2000, 1, 1);
            string file = Path.Combine(LogUtil.WorkingFolder, "LoginTime.txt");
            try
            {
                if (File.Exists(file))
                {
                    IniFile ini = new IniFile(file);
                    string val = ini.ReadString("LogoutTime", ext, String.Empty);
                    if (!String.IsNullOrEmpty(val))
                    {
                        DateTime.TryParse(val, out time);
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("GetLogoutTime({0}) Error: {1}", ext, e.Message);
            }

            return time;

        }
        /// <summary>
        /// Stores the time only to the minute: 14:05:37 is written as "…T14:05" and comes back from
        /// GetLogoutTime as 14:05:00. Write errors are only logged.
        /// </summary>
        internal static void SetLogoutTime(string ext, DateTime time)
        {
            try
            {
                string val = time.ToString("yyyy-MM-ddTHH:mm");
                string file = Path.Combine(LogUtil.WorkingFolder, "LoginTime.txt");
                IniFile ini = new IniFile(file);
                ini.WriteString("LogoutTime", ext, val);
            }
            catch (Exception e)
            {
                LogUtil.Log("SetLogoutTime({0}) Error: {1}", ext, e.Message);
            }
        }
        #endregion

        #region XML Pro Server support do/undo
        /// <summary>
        /// Null until XmlProInit sets it. The methods here call XmlProInit before using it, except
        /// GetNightMode, which checks it for null instead.
        /// </summary>
        internal static XmlProWrapper xpWrapper = null;

        internal static Object xpLock = new Object();
        internal static List<UcTextMsgDef> xpTextMessages = new List<UcTextMsgDef>();
        internal static List<UcTrunkGroup> xpTrunkGroups = new List<UcTrunkGroup>();
        /// <summary>
        /// Null means extension details are not loaded, so GetExtDetails, GetNightLabels,
        /// GetNightMode and GetClassOfService fall back to their defaults.
        /// </summary>
        internal static List<UcExtDetails> xpExtDetails = null;
        internal static List<UcCos> xpCos = null;
        /// <summary>
        /// Each element is one night group's label list, indexed by NightGroup minus one.
        /// </summary>
        internal static List<String>[] xpNightLabels = null;
        internal static List<UcPageZone> xpPageZones = null;
        internal static UcAcdOptions xpAcdOptions = null;
        internal static List<UcAgentGroupAssignment> xpAgents = null;
        internal static List<String> xpDIDList = null;
        #endregion

        #region IRPServer part 2 member/support functions...

        static Object userLock = new Object();

        static string E911text = null;
        static string E911more = null;

        static DateTime lastServiceStateEvent = DateTime.Now;
        #endregion

        #region ACD Alerts proxy
        /// <summary>
        /// Its presence alone decides HasAcdAlert.
        /// </summary>
        internal static AcdProxy acdProxy = null;

        static bool allowAcd = false;
        #endregion
    }
}
