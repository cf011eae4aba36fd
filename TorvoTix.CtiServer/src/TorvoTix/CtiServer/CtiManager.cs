/*
 * Keeps named settings profiles and hidden per-extension profiles as XML files under the
 * application folder, and brings up the telephony provider, either a TAPI line or a single Cygnus
 * device. Profile calls build their paths through ProfileFilePath, serialize with XmlSerializer,
 * and report failure as a returned message or a null result rather than an exception. Initialize
 * is the main entry: it runs PreInitialize, reads registry and file settings, loads
 * TapiConfig.xml, starts the provider and fills in defaults when no configuration was loaded. The
 * shared state is static (settings, cygnusSettings, appPath, devList), so InitAppPath must run
 * before any path is built from appPath.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;
using System.Net.Sockets;
using ElriNia;
using MimeVio;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
    public partial class CtiManager : MarshalByRefObject, ICtiManager, ElriNiaManager, IPhoneMsgServer, IProfilesManager
    {
        /// <summary>
        /// File and folder names below are joined onto appPath; PROFILES_DIR holds the named
        /// profiles and HIDDEN_PROFILES_DIR holds the hidden profiles looked up by extension.
        /// </summary>
        const string PROFILES_DIR = "Profiles";
        const string HIDDEN_PROFILES_DIR = "Service";
        const string USER_SETTINGS = "PrefsTemplate.xml";
        const string CONFIG_FILE_NAME = "TapiConfig.xml";
        const string CONFIG_TAG = "TapiConfig";
        const string HEADSET_TAG = "HeadsetKey";
        
        /// <summary>
        /// Subkeys under HKEY_LOCAL_MACHINE; Initialize reads the verbose, monitor and max-offering
        /// values from SERVICE_KEY when the provider is not Cygnus.
        /// </summary>
        internal const string SERVICE_KEY = @"Software\TorvoTix\CtiService";
        internal const string APP_KEY = @"Software\TorvoTix\CaltetixPhone";
        const string VERBOSE_TAG = "VerboseLogging";
        const string MONITOR_TAG = "Monitor";
        private const string USE_MACHINE_NAME_TAG = "UseMachineName";
        private const string PORT_TAG = "Port";
        private const string MAXOFFER_TAG = "MaxOffering";
        private const string BLF_ALL = "All";
        private const string BLF_TRUNKS = "Trunks";
        public const string BLF_HIDE = "BLF Hide";
        
        const string USERS_FILE_NAME = "__Users.xml";
        const string USERS_DIR = "Users";
        const string ASST_DIR = "Assistant";
        const string PH_MSG_FILE_NAME = "PhMsgTemplates.xml";
        const string TRUNK_GROUP_FILE = "TrunkGroups.xml";
        const string SETTINGS_FILE_NAME = "Settings.ini";
        const string CALLLOG_DB = "CallLog.db";
        const string XPUSER = "<xp-user>";
        const string XPPW = "<xp-password>";

        const string COUNTRY_INI = "CountryCodes.ini";
        const string DIALPAD = "0123456789*#";

        /// <summary>
        /// Filled by Initialize on the TAPI path from the comma-separated Monitor registry value; a
        /// new empty collection is made on each such call, and it stays null until then.
        /// </summary>
        static StringCollection monDevices;

    #region private methods
        /// <summary>
        /// Lists the base names of the *.xml files in the Profiles folder, so "Front.xml" is
        /// returned as "Front". Returns null, not an empty array, when the folder is missing, holds
        /// no XML files, or the listing throws; errors are only logged.
        /// </summary>
        private string[] GetProfileNames()
        {
            string[] fileNames = null;
            string[] names = null;

            try
            {
                string pDir = Path.Combine(appPath, PROFILES_DIR);
                if (Directory.Exists(pDir))
                {
                    fileNames = Directory.GetFiles(pDir, "*.xml");
                    if (fileNames != null && fileNames.Length > 0)
                    {
                        names = new string[fileNames.Length];
                        for (int i = 0; i < fileNames.Length; i++)
                        {
                            names[i] = Path.GetFileNameWithoutExtension(fileNames[i]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("GetProfileNames Error: " + ex.Message);
            }
            return names;
        }

        /// <summary>
        /// Resolves a profile name to a full path inside folder and throws ArgumentException when
        /// the result would lie outside it. Example: folder "C:\App\Profiles" and name "Desk" give
        /// "C:\App\Profiles\Desk.xml", while "..\Other" resolves to "C:\App\Other.xml" and is
        /// rejected.
        /// </summary>
        private static string ProfileFilePath(string folder, string name)
        {
            // The separator is appended so the prefix test matches whole folder names only;
            // without it "C:\App\Profiles2\x.xml" would pass a test against "C:\App\Profiles".
            string baseDir = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string file = Path.GetFullPath(Path.Combine(baseDir, name + ".xml"));
            // The comparison ignores case, matching the case-insensitive Windows file system the
            // paths use.
            if (!file.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid profile name: " + name);
            }
            return file;
        }


       #endregion

    #region IProfilesManager Members
        /// <summary>
        /// Reads and writes go through prefsLock; the setter saves to PrefsTemplate.xml while still
        /// holding the lock, so two concurrent sets are written in the same order they are stored.
        /// </summary>
        public virtual Object PrefsTemplate
        {
            get
            {
                Object tmp;

                lock (prefsLock)
                {
                    LogUtil.Log("get PrefsTemplate");
                    tmp = m_prefsTemplate;
                }
                return tmp;
            }
            set
            {
                lock (prefsLock)
                {
                    LogUtil.Log("set PrefsTemplate");
                    m_prefsTemplate = value;
                    SavePrefsTemplate();
                }
            }
        }
        /// <summary>
        /// Recomputed from disk on every read, so it can be null as described for GetProfileNames.
        /// </summary>
        public string[] ProfileNames
        {
            get { return GetProfileNames(); }
        }

        /// <summary>
        /// Writes settings as XML to Profiles\&lt;name&gt;.xml, creating the folder if needed and
        /// overwriting any existing file. Returns an empty string on success or the exception
        /// message on failure, including an invalid name or null settings. The serializer uses the
        /// runtime type of settings, so RetrieveProfile must be called with that same type.
        /// </summary>
        public string SaveProfile(Object settings, string name)
        {
            string reason = String.Empty;

            try
            {
                string pDir = Path.Combine(appPath, PROFILES_DIR);

                if (!Directory.Exists(pDir))
                {
                    Directory.CreateDirectory(pDir);
                }
                System.Xml.Serialization.XmlSerializer writer = new System.Xml.Serialization.XmlSerializer(settings.GetType());

                TextWriter textWriter = File.CreateText(ProfileFilePath(pDir, name));
                writer.Serialize(textWriter, settings);
                textWriter.Flush();
                textWriter.Close();
            }
            catch (Exception ex)
            {
                reason = ex.Message;
                LogUtil.Log("SaveProfile({0}) Error: {1}", name, ex.Message);
            }
            return reason;
        }

        /// <summary>
        /// Writes m_prefsTemplate to PrefsTemplate.xml in appPath, replacing the file; nothing is
        /// written when the template is null, and errors are only logged. The PrefsTemplate setter
        /// calls this under prefsLock.
        /// </summary>
        internal static void SavePrefsTemplate()
        {
            string sPath = Path.Combine(appPath, USER_SETTINGS);

            try
            {
                if (m_prefsTemplate != null)
                {
                    System.Xml.Serialization.XmlSerializer writer = new System.Xml.Serialization.XmlSerializer(m_prefsTemplate.GetType());

                    TextWriter textWriter = File.CreateText(Path.Combine(appPath, USER_SETTINGS));
                    writer.Serialize(textWriter, m_prefsTemplate);
                    textWriter.Flush();
                    textWriter.Close();
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("SavePrefsTemplate Error: " + ex.Message);
            }

        }
        /// <summary>
        /// A missing profile file is not an error and still returns an empty string; a name that
        /// resolves outside the Profiles folder returns the ArgumentException message.
        /// </summary>
        public string DeleteProfile(string name)
        {
            string reason = String.Empty;
            try
            {
                string pDir = Path.Combine(appPath, PROFILES_DIR);
                pDir = ProfileFilePath(pDir, name);

                if (File.Exists(pDir))
                {
                    File.Delete(pDir);
                } 
            }
            catch (Exception ex)
            {
                reason = ex.Message;
                LogUtil.Log("DeleteProfile({0}) Error: {1}", name, ex.Message);
            }
            return reason;
        }

        /// <summary>
        /// Returns false both when the file is absent and when the name is rejected or the check
        /// throws.
        /// </summary>
        public bool HiddenProfileExists(string name)
        {
            bool retVal = false;
            try
            {
                string pDir = Path.Combine(appPath, HIDDEN_PROFILES_DIR);
                pDir = ProfileFilePath(pDir, name);

                retVal = File.Exists(pDir);
            }
            catch (Exception ex)
            {
                LogUtil.Log("HiddenProfileExists({0}) Error: {1}", name, ex.Message); 
            }
            return retVal;
        }

        /// <summary>
        /// Returns null when the file does not exist or cannot be read or deserialized into
        /// profileClass; the error is logged and the reader closed.
        /// </summary>
        public Object RetrieveProfile(string name, Type profileClass)
        {
            Object prof = null;
            TextReader textReader = null;

            try
            {
                string pDir = Path.Combine(appPath, PROFILES_DIR);
                pDir = ProfileFilePath(pDir, name);

                if (File.Exists(pDir))
                {
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(profileClass);

                    textReader = File.OpenText(pDir);
                    prof = serializer.Deserialize(textReader);
                    textReader.Close();
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("RetrieveProfile({0}) Error: {1}", name, ex.Message);
                if (textReader != null)
                {
                    textReader.Close();
                    textReader.Dispose();
                }
            }
            return prof;
        }

        /// <summary>
        /// Same contract as SaveProfile but writes to the Service folder, and on success also makes
        /// sure BelnetiaDevices has an entry keyed by settings.Extension.
        /// </summary>
        public string SaveHiddenProfile(HiddenProfile settings, string name)
        {
            string reason = String.Empty;
            TextWriter textWriter = null;

            try
            {
                string pDir = Path.Combine(appPath, HIDDEN_PROFILES_DIR);

                if (!Directory.Exists(pDir))
                {
                    Directory.CreateDirectory(pDir);
                }
                System.Xml.Serialization.XmlSerializer writer =
                    new System.Xml.Serialization.XmlSerializer(settings.GetType());

                textWriter = File.CreateText(ProfileFilePath(pDir, name));
                writer.Serialize(textWriter, settings);
                textWriter.Flush();
                textWriter.Close();

                // The device is registered only after the file is written, so a failed save adds
                // nothing. An extension that is already present keeps its existing BelnetiaDevice.
                if (!BelnetiaDevices.ContainsKey(settings.Extension))
                {
                    BelnetiaDevice dev = new BelnetiaDevice();
                    dev.Extension = settings.Extension;

                    BelnetiaDevices.Add(settings.Extension, dev);
                }

            }
            catch (Exception ex)
            {
                reason = ex.Message;
                LogUtil.Log("SaveHiddenProfile Error({0}): {1}", name, ex.Message);
                if (textWriter != null)
                {
                    textWriter.Close();
                    textWriter.Dispose();
                }
            }
            return reason;
        }

        /// <summary>
        /// Mirrors DeleteProfile for the Service folder: an empty string on success or when no file
        /// exists, the exception message otherwise.
        /// </summary>
        public string DeleteHiddenProfile(string name)
        {
            string reason = String.Empty;
            try
            {
                string pDir = Path.Combine(appPath, HIDDEN_PROFILES_DIR);
                pDir = ProfileFilePath(pDir, name);

                if (File.Exists(pDir))
                {
                    File.Delete(pDir);
                }
            }
            catch (Exception ex)
            {
                reason = ex.Message;
                LogUtil.Log("DeleteHiddenProfile({0}) Error: {1}", name, ex.Message);
            }
            return reason;
        }


        /// <summary>
        /// Mirrors RetrieveProfile for the Service folder, returning null on a missing file or any
        /// failure.
        /// </summary>
        public Object RetrieveHiddenProfile(string name, Type profileClass)
        {
            Object prof = null;
            TextReader textReader = null;

            try
            {
                string pDir = Path.Combine(appPath, HIDDEN_PROFILES_DIR);
                pDir = ProfileFilePath(pDir, name);

                if (File.Exists(pDir))
                {
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(profileClass);

                    textReader = File.OpenText(pDir);
                    prof = serializer.Deserialize(textReader);
                    textReader.Close();
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("RetrieveHiddenProfile({0}) Error: {1}", name, ex.Message);
                if (textReader != null)
                {
                    textReader.Close();
                    textReader.Dispose();
                }
            }
            return prof;
        }

        /// <summary>
        /// Finds a hidden profile by its Extension rather than by file name, by deserializing each
        /// *.xml file in the Service folder in the order GetFiles returns them. The first profile
        /// whose Extension equals number by ordinal string equality is returned. Because the try
        /// wraps the whole loop, one unreadable file ends the search and the result is null even if
        /// a later file would match.
        /// </summary>
        internal static HiddenProfile RetrieveHiddenProfileByNumber(string number)
        {
            HiddenProfile prof = null;
            string[] fileNames = null;
            TextReader textReader = null;

            try
            {
                HiddenProfile p = null;
                string pDir = Path.Combine(appPath, HIDDEN_PROFILES_DIR);
                if (Directory.Exists(pDir))
                {
                    fileNames = Directory.GetFiles(pDir, "*.xml");
                    if (fileNames != null && fileNames.Length > 0)
                    {
                        for (int i = 0; i < fileNames.Length; i++)
                        {
                            System.Xml.Serialization.XmlSerializer serializer = 
                                new System.Xml.Serialization.XmlSerializer(typeof(HiddenProfile));

                            textReader = File.OpenText(fileNames[i]);
                            p = (HiddenProfile)serializer.Deserialize(textReader);
                            textReader.Close();

                            if (p.Extension == number)
                            {
                                prof = p;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("RetrieveProfileByNumber({0}) Error: {1}", number, ex.Message);
                if (textReader != null)
                {
                    textReader.Close();
                    textReader.Dispose();
                }
            }
            return prof;
        }

    #endregion

    #region ElriNia Members 

        /// <summary>
        /// Creates the manager on first access and returns the same object afterwards; Initialize
        /// also creates it when it is still null.
        /// </summary>
        internal static CtiManager Instance
        {
            get
            {
                if (theManager == null)
                {
                    theManager = new CtiManager();
                }
                return theManager;
            }
        }

        public static event ExtensionNamesEvent OnExtensionNamesFetched;

        public static int LastErrorCode
        {
            get { return CtiManager.lastError; }
        }
        internal static int PlanLength
        {
            get { return settings.DialPlanLength; }
        }
        /// <summary>
        /// Reports the larger of the configured internal zone count and the highest zone number
        /// among xpPageZones. Example: InternalPagingZones 4 with zones 2 and 6 gives 6 and logs
        /// "Update from 4 to 6"; settings itself is not changed.
        /// </summary>
        internal static int InternalZones
        {
            get 
            {
                int zones = settings.InternalPagingZones;

                if (xpPageZones != null)
                {
                    foreach (UcPageZone page in xpPageZones)
                    {
                        if (page.Zone > zones)
                        {
                            zones = page.Zone;
                        }
                    }
                }
                if (zones != settings.InternalPagingZones)
                {
                    LogUtil.Log("InternalZones: Update from {0} to {1}", settings.InternalPagingZones, zones);
                }

                return zones;
            }
        }
        internal static int ExternalZones
        {
            get { return settings.ExternalPagingZones; }
        }
        internal static int CombinedZones
        {
            get { return settings.CombinedPagingZones; }
        }
        internal static bool HasVoiceMail
        {
            get { return settings.VoiceMailEnabled; }
        }
        /// <summary>
        /// Gets or sets license client
        /// </summary>
        internal static PbxLicenseClient LicenseClient { get; set; }
        /// <summary>
        /// Exposes the shared device list itself; PreInitialize adds the Cygnus device to it and
        /// Initialize derives ready and its return value from its count.
        /// </summary>
        public static SelteLioDeviceList CurrentDevices
        {
            get
            {
                return devList;
            }

        }
        public static DeviceDescriptorList CurrentDescriptorList
        {
            get
            {
                return devDescriptorList;
            }
        }

        /// <summary>
        /// Setting this compares the new connection fields with the current ones and reconnects
        /// Cygnus only when one differs and both the old settings and cygnusCommon exist. The
        /// else-if chain stops at the first difference found, since one difference is enough to set
        /// reset. Example: an old CtiPort of 5000 and a new one of 5001 set reset, so InitCygnus
        /// runs after the new value is stored. Exceptions, including a null value when old settings
        /// exist, are logged with their inner exception and not rethrown.
        /// </summary>
        public static CygSettings ClientSettings
        {
            get
            {
                return cygnusSettings;
            }
            set
            {
                try
                {
                    bool reset = false;
                    bool redo = false;

                    if (cygnusSettings != null && cygnusCommon != null)
                    {
                        // Server and local IP strings are compared case-insensitively; ports and
                        // CtiOnly must match exactly.
                        if (String.Compare(cygnusSettings.ServerIP, value.ServerIP, true) != 0)
                        {
                            reset = true;
                        }
                        else if (cygnusSettings.SipPort != value.SipPort)
                        {
                            reset = true;
                        }
                        else if (cygnusSettings.CtiPort != value.CtiPort)
                        {
                            reset = true;
                        }
                        else if (cygnusSettings.LicensePort != value.LicensePort)
                        {
                            reset = true;
                        }
                        else if (String.Compare(cygnusSettings.LocalIP, value.LocalIP, true) != 0)
                        {
                            reset = true;
                        }
                        else if (cygnusSettings.CtiOnly != value.CtiOnly)
                        {
                            reset = true;
                        }
                        // Compares the static xmlPort with the previous settings' XmlPort; on a
                        // difference the static port takes the old settings' value, xpWrapper is
                        // dropped, and redo keeps that port over the one carried by value.
                        if (CtiManager.xmlPort != cygnusSettings.XmlPort)
                        {
                            CtiManager.xmlPort = cygnusSettings.XmlPort;
                            xpWrapper = null;
                            redo = true;
                        }
                    }
                    cygnusSettings = value;

                    // An empty ServerIP is filled from GetPbxIp, and left empty when that also
                    // returns nothing.
                    if (string.IsNullOrEmpty(cygnusSettings.ServerIP))
                    {
                        string pbxIp = GetPbxIp();
                        if (!string.IsNullOrEmpty(pbxIp))
                        {
                            cygnusSettings.ServerIP = GetPbxIp();
                        }
                    }
                    CtiManager.log("CtiManager.ClientSettings: PBX IP = " + cygnusSettings.ServerIP);

                    // Either pushes the static port into the new settings or, when nothing changed
                    // above, adopts the new settings' XmlPort as the static port.
                    if (redo)
                    {
                        cygnusSettings.XmlPort = xmlPort;
                    }
                    else
                    {
                        CtiManager.xmlPort = cygnusSettings.XmlPort;
                    }
                    // The static securePort always wins over whatever SecurePort the new settings
                    // carry.
                    if (CtiManager.securePort != cygnusSettings.SecurePort)
                    {
                        cygnusSettings.SecurePort = securePort;
                    }
                    // Ensures appPath is set before the reconnect below uses any file paths.
                    InitAppPath();

                    if (reset)
                    {
                        CtiManager.log("CtiManager.ClientSettings:  Reset cygnus connection");
                        if (!InitCygnus())
                        {
                            CtiManager.log("CtiManager.ClientSettings:  Unable to re-initialize Cygnus");
                        }
                    }
                }
                catch (Exception ex)
                {
                    CtiManager.log(String.Format("CtiManager.set_ClientSettings Error: {0}", ex.Message));
                    CtiManager.log(ex.ToString());
                    if (ex.InnerException != null)
                    {
                        CtiManager.log(String.Format("Inner Exception: {0}", ex.InnerException.ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the live settings object; the properties below read and write straight into it,
        /// and nothing here saves those changes to TapiConfig.xml.
        /// </summary>
        public static ConfigSettings TelephonySettings
        {
            get 
            {
                return settings;
            }
        }

        public static bool AllowCommas
        {
            get { return settings.AllowCommas; }
            set { settings.AllowCommas = value; }
        }

        public static bool UseParkForHold
        {
            get { return settings.UseParkForHold; }
            set { settings.UseParkForHold = value; }
        }

        /// <summary>
        /// Initialize creates a sender with port 0 when none has been assigned by the time the
        /// provider is up.
        /// </summary>
        public static UdpEventSender EventSender
        {
            get { return udpSender; }
            set { udpSender = value; }
        }
        internal static bool RingOnPhoneMsg
        {
            get { return settings.RingOnMsg; }
            set { settings.RingOnMsg = value; }
        }
        public static System.Diagnostics.EventLog SystemLog
        {
            set { sysLog = value; }
            get { return sysLog; }
        }
        public static DateTime LastNameFetchTime
        {
            get { return lastNameFetch; }
        }
        #region public methods

        /// <summary>
        /// Uses the full overload with both call and GUI event flags on.
        /// </summary>
        public static void PreInitialize(string providerName)
        {
            PreInitialize(providerName, true, true);
        }

        /// <summary>
        /// Sets up the TAPI line once: handlers are attached, initialize is called, and a nonzero
        /// result sets tapiLine back to null so a later call tries again. Translate capabilities
        /// are read only when at least one line device is reported. Separately, when providerName
        /// is "Cygnus" in any letter case and no CygCmnClass exists yet, one CygnusDevice is
        /// created with the given event flags and added to both the descriptor list, which is
        /// cleared first, and the device list.
        /// </summary>
        public static void PreInitialize(string providerName, bool callEvents, bool guiEvents)
        {

            if (tapiLine == null)
            {
                tapiLine = TapiProvider.TapiLine;
                TapiProvider.LineCreated += new TapiProvider.DeviceChanged(OnLineCreated);
                TapiProvider.LineRemoved += new TapiProvider.DeviceChanged(OnLineRemoved);
                TapiProvider.PhoneCreated += new TapiProvider.DeviceChanged(OnPhoneCreated);
                TapiProvider.PhoneRemoved += new TapiProvider.DeviceChanged(OnPhoneRemoved);
                int retVal = tapiLine.initialize("TorvoTix.CtiServer.CtiManager", null);

                log("TapiLine init: " + retVal);
                if (retVal != 0)
                {
                    tapiLine = null;
                }
                else
                {
                    int nDevs = tapiLine.NumDevices;

                    log("Number of Line Devices = " + nDevs);
                    if (nDevs > 0)
                    {
                        GetTranslateCaps();
                    }
                }
            }
            if (string.Compare(providerName, "Cygnus", true) == 0 && cygnusCommon == null)
            {
                log("CtiManager.PreInitialize:  Create CygCmn object");
                devDescriptorList.Clear();
                cygnusCommon = new BraviRia.CygCmnClass();
                CygnusDevice dev = new CygnusDevice(cygnusCommon, callEvents, guiEvents);
                devDescriptorList.Add(dev.Descriptor);
                devList.Add(dev);
            }

        }

        /// <summary>
        /// The four device-change handlers only log the device id they receive.
        /// </summary>
        static void OnPhoneRemoved(int dwId)
        {
            LogUtil.Log("CtiManager.OnPhoneRemoved: {0}", dwId);
        }

        static void OnPhoneCreated(int dwId)
        {
            LogUtil.Log("CtiManager.OnPhoneCreated: {0}", dwId);
        }

        static void OnLineRemoved(int dwId)
        {
            LogUtil.Log("CtiManager.OnLineRemoved: {0}", dwId);
        }

        static void OnLineCreated(int dwId)
        {
            LogUtil.Log("CtiManager.OnLineCreated: {0}", dwId);
        }

        /// <summary>
        /// Brings up the provider named by providerName and returns the number of devices in
        /// devList, which also sets ready. Order matters: PreInitialize, registry options for TAPI,
        /// InitAppPath, Settings.xml, loadConfig, provider start, culture, templates, then defaults
        /// and a save when no configuration was loaded. A Cygnus provider uses synchronous event
        /// dispatch and the TAPI path asynchronous dispatch. Exceptions after the provider setup
        /// are logged and the current device count is still returned.
        /// </summary>
        public static int Initialize(string providerName)
        {
            cygnus = (String.Compare(providerName, "Cygnus", true) == 0);

            if (theManager == null)
            {
                theManager = new CtiManager();
            }

            if (cygnus)
            {
                PreInitialize(providerName);
            }
            else
            {
                if (tapiLine == null)
                {
                    PreInitialize(providerName);
                }

                monDevices = new StringCollection();

                // Any failure while reading these values, such as a MaxOffering that is not a
                // number, is swallowed, leaving whatever was set before it; a failure at
                // MaxOffering means the monitor list is not filled. Example: Monitor "101, 102"
                // adds "101" and "102".
                RegistryKey svcKey = Registry.LocalMachine.OpenSubKey(SERVICE_KEY);
                if (svcKey != null)
                {
                    try
                    {
                        string verb = (string)svcKey.GetValue(VERBOSE_TAG, Boolean.FalseString);
                        CtiManager.verbose = Convert.ToBoolean(verb);
                        if (CtiManager.verbose)
                        {
                            LogUtil.Verbose = CtiManager.verbose;
                        }
                        LogUtil.Log("CtiManager.Initialize:  VerboseLogging = {0}/{1}",
                            verb, CtiManager.verbose);
                        string monitored = (string)svcKey.GetValue(MONITOR_TAG, string.Empty);
                        verb = (string)svcKey.GetValue(MAXOFFER_TAG, "45");
                        CtiManager.maxOffering = int.Parse(verb);

                        if (monitored.Length > 0)
                        {
                            string[] devs = monitored.Split(new char[] { ',' });

                            for (int i = 0; i < devs.Length; ++i)
                            {
                                monDevices.Add(devs[i].Trim());
                            }
                        }
                    }
                    catch
                    {
                    }
                    svcKey.Close();
                }
                else
                {
                    LogUtil.Log("CtiManager.Initialize:  Registry key {0} not found", SERVICE_KEY);
                }
            }
            // appPath has to be known before Settings.xml, TapiConfig.xml and the user files are
            // located.
            InitAppPath();
            currentProvider = providerName;
            FetchOptions();
            // Settings.xml is read only when no client settings were supplied earlier, for example
            // through ClientSettings; if the file is absent, defaults from a new CygSettings are
            // used.
            if (cygnusSettings == null)
            {
                cygnusSettings = new CygSettings();
                if (File.Exists(appPath + @"\Settings.xml"))
                {
                    cygnusSettings = CygSettings.Load(appPath + @"\Settings.xml");
                }
            }
            // On the TAPI path the static XML port overrides the port stored in Settings.xml.
            if (!cygnus && cygnusSettings.XmlPort != CtiManager.xmlPort)
            {
                LogUtil.Log("Initialize: XML Port in settings.xml changed from {0} to {1}", cygnusSettings.XmlPort, CtiManager.xmlPort);
                cygnusSettings.XmlPort = CtiManager.xmlPort;
            }
            cfg = new FileInfo(appPath + "\\TapiConfig.xml");
            LogUtil.Log("Initialize Cti Server Version " + System.Windows.Forms.Application.ProductVersion);

            CtiEventDispatch.Initialize(currentProvider);

            bool init = false;

            try
            {
                // Records whether TapiConfig.xml was read; a false value later triggers the
                // default configuration and save.
                loaded = loadConfig(cfg);
                if (cygnus)
                {
                    CtiEventDispatch.Async = false;
                    init = InitCygnus();
                    // For an XmlPro PBX under Cygnus, settings pulled from the PBX count as a
                    // loaded configuration, so the defaults block is skipped.
                    if (currentPbx == PbxType.XmlPro)
                    {
                        XmlRetrieveSettings();
                        if (!loaded)
                        {
                            CtiManager.log("CtiManager.Initialize: force ConfigSettings.loaded due to XML syncrhonization");
                            loaded = true;
                        }
                    }
                }
                else
                {
                    LoadUsers();
                    CtiEventDispatch.Async = true;
                    // Except for IpStandard, the server IP follows the PBX address when one is
                    // found and differs; StarPlus also gets default OM credentials when none are
                    // set.
                    if (currentPbx != PbxType.IpStandard)
                    {
                        string pbxIp = GetPbxIp();
                        if (!cygnus && !string.IsNullOrEmpty(pbxIp) && pbxIp != cygnusSettings.ServerIP)
                        {
                            LogUtil.Log("CtiManager.Initialize: Set Settings.ServerIP(PBX) {0}", pbxIp);
                            cygnusSettings.ServerIP = pbxIp;
                        }
                        
                        if (currentPbx == PbxType.XmlPro)
                        {
                            XmlGetVmSettings();
                        }
                        else if (currentPbx == PbxType.StarPlus && string.IsNullOrEmpty(cygnusSettings.OMUser))
                        {
                            cygnusSettings.OMUser = "USER1";
                            cygnusSettings.OMPassword = "1111";
                        }
                    }
                    init = InitTapi();
                }
                // Culture, templates, defaults and device sync run only after the provider started
                // successfully.
                if (init)
                {
                    culture = CultureInfo.CurrentCulture;
                    // The culture is overridden only when the system culture is en-US and the
                    // country code is not 1; code 61 gives en-AU, code 64 gives en-NZ, any other
                    // code keeps en-US.
                    if (countryCode != 1 &&
                        CultureInfo.CurrentCulture.ToString().Equals("en-US"))
                    {
                        if (countryCode == 61)  //AUS
                        {
                            culture = new CultureInfo("en-AU");
                            LogUtil.Log("Forcing culture to " + culture.ToString());
                        }
                        else if (countryCode == 64)  //NZ
                        {
                            culture = new CultureInfo("en-NZ");
                            LogUtil.Log("Forcing culture to " + culture.ToString());
                        }
                    }
                    curCountry = settings.CountryCodes.Find(countryCode.ToString());

                    loadTemplates();
                    // With no configuration loaded, a TapiConfig.xml beside the assembly is used
                    // as a template with its device list cleared, phone masks are filled when
                    // empty, and the emergency number comes from the country entry; the result is
                    // saved to cfg so the next start loads it.
                    if (!loaded)
                    {
                        System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                        FileInfo fi = new FileInfo(executingAssembly.Location);
                        string folder = fi.Directory.FullName;
                        FileInfo altCfg = new FileInfo(folder + @"\TapiConfig.xml");

                        if (altCfg.Exists)
                        {
                            loadConfig(altCfg);
                            LogUtil.Log("CtiManager.Initialize:  Clearing old device list");
                            settings.DefinedDevices.Clear();
                        }
                        if (string.IsNullOrEmpty(settings.PhoneNumberMasks))
                        {
                            loadMaskList();
                        }
                        LogUtil.Log("Loading default emergency number");
                        string ini = GetIniValue(countryCode.ToString(), "EmergencyNumber");
                        LogUtil.Log("Emergency Number is " + ini);
                        // Example: country code 61 with an empty entry or "911" becomes "000", and
                        // 64 becomes "111"; any other country keeps the entry as read.
                        if (string.IsNullOrEmpty(ini) || string.Compare(ini, "911") == 0)
                        {
                            if (countryCode == 61)
                            {
                                ini = "000";
                            }
                            else if (countryCode == 64)
                            {
                                ini = "111";
                            }
                        }
                        // The emergency number is applied only when it starts with a digit, so an
                        // empty or text value leaves the existing one.
                        if (!string.IsNullOrEmpty(ini) && char.IsDigit(ini[0]))
                        {
                            LogUtil.Log("Setting Emergency Number to " + ini);
                            settings.EmergencyNumber = ini;
                        }

                        saveConfig(cfg);
                    }
                    else
                    {
                        LogUtil.Log("Loaded emergency number = " + settings.EmergencyNumber);
                    }

                    // Device sync and the restart schedule apply only to the TAPI path; the
                    // schedule loads only when resetEnabled is set.
                    if (!cygnus)
                    {
                        SyncDevices();
                        if (resetEnabled)
                        {
                            LoadRestartSchedule();
                        }
                    }

                    if (udpSender == null)
                    {
                        LogUtil.Log("CtiManager: Udp Event Sender is NULL!");
                        udpSender = new UdpEventSender(0);
                    }
                }
            }
            catch(Exception ex) {
                LogUtil.Log("CtiManager.Initialize Error: {0}", ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
            
            // ready depends only on the device count, so it is false if no device was added even
            // when no exception occurred.
            ready = devList.Count > 0;
            return devList.Count;
        }
        #endregion
        #region helper methods

        /// <summary>
        /// Sets appPath once, from LogUtil.WorkingFolder when that is set and otherwise from the
        /// folder of the executing assembly; later calls change nothing even if the working folder
        /// changes.
        /// </summary>
        internal static void InitAppPath()
        {
            if (string.IsNullOrEmpty(appPath))
            {
                if (string.IsNullOrEmpty(LogUtil.WorkingFolder))
                {
                    System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                    FileInfo fi = new FileInfo(executingAssembly.Location);
                    string folder = fi.Directory.FullName;

                    appPath = folder;
                }
                else
                {
                    appPath = LogUtil.WorkingFolder;
                }
                LogUtil.Log("CtiManager.InitAppPath: Set appPath to {0}", appPath);
            }
        }

        #endregion

    #endregion
    }
}
