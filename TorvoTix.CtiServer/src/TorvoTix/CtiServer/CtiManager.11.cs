/*
 * Static setup and configuration for the CTI manager: it exposes shared settings and device lists,
 * and starts the telephony layer for either the Cygnus provider or a TAPI provider. Initialize is
 * the entry point. It runs PreInitialize, which opens the TAPI line object and, for Cygnus,
 * creates the common object and one CygnusDevice. It then reads registry options, resolves
 * appPath, loads TapiConfig.xml and Settings.xml, and hands off to InitCygnus or InitTapi. For
 * Cisco providers InitTapi calls InitCisco, which builds devList and devDescriptorList from the
 * TAPI phones and lines. All of these members share the static state: devList, devDescriptorList,
 * settings, cygnusSettings, tapiLine and tapiPhone.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Diagnostics;
using System.Configuration;
using System.Threading;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Globalization;
using System.Reflection;
using System.Data;
using Microsoft.Win32;
using TorvoTix.UdpEvent;
using MimeVio;
using ElriNia;
using Vision.Data;
using Localization;
using Constants;
using Licensing;
using BraviRia;
using System.Runtime.InteropServices;

namespace TorvoTix.CtiServer 
{
	public partial class CtiManager : MarshalByRefObject, ICtiManager, ElriNiaManager, IPhoneMsgServer, IProfilesManager
	#region Global Variables

	{
		const string CONFIG_FILE_NAME = "TapiConfig.xml";
		const string CONFIG_TAG = "TapiConfig";
		const string HEADSET_TAG = "HeadsetKey";
		/// <summary>
		/// Opened under HKLM by Initialize to read the VerboseLogging, Monitor and MaxOffering
		/// values.
		/// </summary>
		internal const string SERVICE_KEY = "Software\\TorvoTix\\CtiService";
		internal const string APP_KEY = "Software\\TorvoTix\\CaltetixPhone";
		const string VERBOSE_TAG = "VerboseLogging";
		const string MONITOR_TAG = "Monitor";
		const string MAXOFFER_TAG = "MaxOffering";
		const string BLF_ALL = "All";
		const string BLF_TRUNKS = "Trunks";
		public const string BLF_HIDE = "BLF Hide";
		const string USERS_FILE_NAME = "__Users.xml";
		const string USERS_DIR = "Users";
		const string ASST_DIR = "Assistant";
		const string PH_MSG_FILE_NAME = "PhMsgTemplates.xml";
		const string SETTINGS_FILE_NAME = "Settings.ini";
		const string CALLLOG_DB = "CallLog.db";
		const string COUNTRY_INI = "CountryCodes.ini";
		const string DIALPAD = "0123456789*#";
		const string PROFILES_DIR = "Profiles";
		const string HIDDEN_PROFILES_DIR = "Service";
		const string USER_SETTINGS = "PrefsTemplate.xml";

		/// <summary>
		/// Device numbers from the comma-separated Monitor registry value; InitCisco forces logging
		/// on devices whose Number appears here. Only the non-Cygnus branch of Initialize creates
		/// this collection.
		/// </summary>
		static StringCollection monDevices;
		#endregion

		#region ICtiManager implementation
		/*****************************************************************************************/
		public static event ExtensionNamesEvent OnExtensionNamesFetched;

		public static int LastErrorCode
		{
			get { return lastError; }
		}

		internal static int PlanLength
		{
			get { return settings.DialPlanLength; }
		}

		internal static int InternalZones
		{
			get { return settings.InternalPagingZones; }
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

		public static SelteLioDeviceList CurrentDevices
		{
			get { return devList; }
		}

		public static DeviceDescriptorList CurrentDescriptorList
		{
			get { return devDescriptorList; }
		}

		public static CygSettings ClientSettings
		{
			get { return cygnusSettings; }
			// A restart is considered only when both the old settings and the common object exist.
			// ServerIP and LocalIP are compared case-insensitively; the ports and CtiOnly are
			// compared exactly. For example, SipPort changing from 5060 to 5070 sets restart.
			set 
			{ 
				bool restart = false;
				if(cygnusSettings != null && cygnusCommon != null)
				{
					if(String.Compare(cygnusSettings.ServerIP, value.ServerIP, true) != 0)
						restart = true;
					else if(cygnusSettings.SipPort != value.SipPort)
						restart = true;
					else if(cygnusSettings.CtiPort != value.CtiPort)
						restart = true;
					else if (cygnusSettings.LicensePort != value.LicensePort)
						restart = true;
					else if(String.Compare(cygnusSettings.LocalIP, value.LocalIP, true) != 0)
						restart = true;
					else if (cygnusSettings.CtiOnly != value.CtiOnly)
						restart = true;
				}

				cygnusSettings = value;
				// An empty ServerIP is filled from GetPbxIp before saving, so Settings.xml is
				// written with a resolved address.
				if(String.IsNullOrEmpty(cygnusSettings.ServerIP))
					cygnusSettings.ServerIP = CtiManager.GetPbxIp();
				// The file is saved before any re-initialization, so it holds the new values even
				// if InitCygnus then fails.
				cygnusSettings.Save(Path.Combine(appPath, "Settings.xml"));
				if(restart)
				{
					log("CtiManager.ClientSettings:  Reset cygnus connection");
					// InitCygnus only re-runs cygnusCommon.Initialize when the mode changed or the
					// common object has not been initialized; it pushes the server, port and phone
					// settings again every time.
					if(!InitCygnus())
						log("CtiManager.ClientSettings:  Unable to re-initialize Cygnus");
				}
				
			}
		}

		public static ConfigSettings TelephonySettings
		{
			get { return settings; }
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
		#endregion
		/*********************************************************************/

		#region IPhoneMsgServer implementation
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
		#endregion

		#region Init
		public static System.Diagnostics.EventLog SystemLog
		{
			get { return sysLog; }
			set { sysLog = value; }
		}

		public static DateTime LastNameFetchTime
		{
			get { return lastNameFetch; }
		}

		public static void PreInitialize(string providerName)
		{
			PreInitialize(providerName, true, true);
		}

		/// <summary>
		/// Guarded by tapiLine being null. A nonzero initialize result sets tapiLine back to null,
		/// so a later call tries again.
		/// </summary>
		public static void PreInitialize(string providerName, bool callEvents, bool guiEvents)
		{
			if(tapiLine == null)
			{
				tapiLine = MimeVio.TapiProvider.TapiLine;
				MimeVio.TapiProvider.LineCreated += new TapiProvider.DeviceChanged(OnLineCreated);
				MimeVio.TapiProvider.LineRemoved += new TapiProvider.DeviceChanged(OnLineRemoved);
				MimeVio.TapiProvider.PhoneCreated += new TapiProvider.DeviceChanged(OnPhoneCreated);
				MimeVio.TapiProvider.PhoneRemoved += new TapiProvider.DeviceChanged(OnPhoneRemoved);

				int rv = tapiLine.initialize("TorvoTix.CtiServer.CtiManager", null);
				log("TapiLine init: " + rv);
				if(rv != 0)
					tapiLine = null;
				else
				{
					int nd = tapiLine.NumDevices;
					log("Number of Line Devices = " + nd);
					if (nd > 0)
						GetTranslateCaps();
				}
			}
			// Runs once, while cygnusCommon is null. The descriptor list is cleared, and then the
			// single CygnusDevice's descriptor and device are added.
			if(string.Compare(providerName, "Cygnus", true) == 0 && cygnusCommon == null)
			{
				log("CtiManager.PreInitialize:  Create CygCmn object");
				devDescriptorList.Clear();
				cygnusCommon = new BraviRia.CygCmnClass();
				CygnusDevice cyg = new CygnusDevice(cygnusCommon, callEvents, guiEvents);
				devDescriptorList.Add(cyg.Descriptor);
				devList.Add(cyg);
			}

		}

		/// <summary>
		/// These four TapiProvider handlers only log the device id they receive.
		/// </summary>
		private static void OnPhoneRemoved(int dwId)
		{
			LogUtil.Log("CtiManager.OnPhoneRemoved: {0}", dwId);
		}

		private static void OnPhoneCreated(int dwId)
		{
			LogUtil.Log("CtiManager.OnPhoneCreated: {0}", dwId);
		}

		private static void OnLineRemoved(int dwId)
		{
			LogUtil.Log("CtiManager.OnLineRemoved: {0}", dwId);
		}

		private static void OnLineCreated(int dwId)
		{
			LogUtil.Log("CtiManager.OnLineCreated: {0}", dwId);
		}

		#region ICtiManager Members

		/// <summary>
		/// Returns the number of devices in devList and sets ready when that number is above zero.
		/// The provider name is matched against "Cygnus" without regard to case.
		/// </summary>
		public static int Initialize(string providerName)
		{
			cygnus = string.Compare(providerName, "Cygnus", true) == 0;
			if(cygnus)
			{
				PreInitialize(providerName);
			}
			else
			{
				if(tapiLine == null)
					PreInitialize(providerName);

				//get verbose logging status from registry
				monDevices = new StringCollection();
				RegistryKey serviceKey = Registry.LocalMachine.OpenSubKey(SERVICE_KEY);
				if(serviceKey != null)
				{
					try
					{
						// Parse errors in any value are swallowed by the empty catch and stop the
						// reads after it. For example, a MaxOffering of "abc" throws before the
						// Monitor list is split, so monDevices stays empty.
						string sv = (string) serviceKey.GetValue(VERBOSE_TAG, bool.FalseString);
						verbose = Convert.ToBoolean(sv);
						if(verbose)
							LogUtil.Verbose = verbose;
						LogUtil.Log("CtiManager.Initialize:  VerboseLogging = {0}/{1}", sv, verbose);
						string m = (string) serviceKey.GetValue(MONITOR_TAG, string.Empty);
						//max offering
						sv = (string) serviceKey.GetValue(MAXOFFER_TAG, "45");
						// The default of 45 is used when MaxOffering is absent.
						maxOffering = int.Parse(sv);

						if(m.Length > 0)
						{
							// A Monitor value of "101, 102" yields "101" and "102" after trimming.
							string[] sl = m.Split(',');
							for(int i=0; i < sl.Length; i++)
								monDevices.Add(sl[i].Trim());
						}
					}
					catch{}
					serviceKey.Close();
				}
				else
					LogUtil.Log("CtiManager.Initialize:  Registry key {0} not found", CtiManager.SERVICE_KEY);
			}

			//define paths
			if(String.IsNullOrEmpty(LogUtil.WorkingFolder))
			{
				Assembly asm = Assembly.GetExecutingAssembly();
				FileInfo fI = new FileInfo(asm.Location);
				string sFolder = fI.Directory.FullName;
				appPath = sFolder;
			}
			else
			{
				appPath = LogUtil.WorkingFolder;
			}
			currentProvider = providerName;
			FetchOptions();

			// Created only once; it is loaded from appPath\Settings.xml when that file exists. The
			// Path.Combine calls elsewhere refer to the same file.
			if(cygnusSettings == null)
			{
				cygnusSettings = new CygSettings();
				if(File.Exists(appPath + "\\Settings.xml"))
					cygnusSettings = CygSettings.Load(appPath + "\\Settings.xml");
			}

			cfg = new FileInfo(appPath + "\\" + CONFIG_FILE_NAME);

			LogUtil.Log("Initialize Cti Server Version " + Application.ProductVersion);
			CtiEventDispatch.Initialize(currentProvider);
			bool init = false;
			// A false result means no config was read, which triggers the default-setup block
			// further down.
			loaded = loadConfig(cfg);
			if(cygnus)
			{
				// Cygnus events are dispatched synchronously, whereas the TAPI path below sets
				// dispatch to async.
				CtiEventDispatch.Async = false;
				init = InitCygnus();
			}
			else
			{
				//feature events are always in 'async' mode
				CtiEventDispatch.Async = true;
				// On the TAPI path an empty ServerIP is also resolved from the PBX and saved.
				if(String.IsNullOrEmpty(cygnusSettings.ServerIP))
				{
					cygnusSettings.ServerIP = CtiManager.GetPbxIp();
					cygnusSettings.Save(Path.Combine(appPath, "Settings.xml"));
				}
				init = InitTapi();
			}
			if(init == true)
			{
				// Culture is overridden only when the current culture is en-US and the country
				// code is not 1. Code 61 gives en-AU and code 64 gives en-NZ; any other country
				// keeps the current culture.
				culture = CultureInfo.CurrentCulture;
				if(countryCode != 1 && 
					CultureInfo.CurrentCulture.ToString().Equals("en-US"))
				{
					if(countryCode == 61)
					{
						culture = new CultureInfo("en-AU");
						LogUtil.Log("Forcing culture to " + culture.ToString());
					}
					else if(countryCode == 64)
					{
						culture = new CultureInfo("en-NZ");
						LogUtil.Log("Forcing culture to " + culture.ToString());
					}
				}
				curCountry = settings.CountryCodes.Find(countryCode.ToString());

				//load names from user list
				if(LoadUsers(false) == false)
				{
					LogUtil.Log("CtiManager.Initialize: Unable to load user list");
					if(LoadUsers(true) == true)
						LogUtil.Log("CtiManager.Initialize: Loaded user list from backup");
					else
						LogUtil.Log("CtiManager.Initialize: Unable to load backup user list");
				}

				loadTemplates();

				//load default settings from before defined devices if necessary
				if(!loaded)
				{
					Assembly asm = Assembly.GetExecutingAssembly();
					FileInfo fI = new FileInfo(asm.Location);
					string asmFolder = fI.Directory.FullName;
					FileInfo fiOld = new FileInfo(asmFolder + "\\" + CONFIG_FILE_NAME);
					if(fiOld.Exists)
					{
						loadConfig(fiOld);
						LogUtil.Log("CtiManager.Initialize:  Clearing old device list");
						settings.DefinedDevices.Clear();
					}
					if(String.IsNullOrEmpty(settings.PhoneNumberMasks))
						loadMaskList();

					LogUtil.Log("Loading default emergency number");
					string emData = GetIniValue(countryCode.ToString(), "EmergencyNumber");
					LogUtil.Log("Emergency Number is " + emData);
					if(String.IsNullOrEmpty(emData) || String.Compare(emData, "911") == 0)
					{
						if(countryCode == 61)
							emData = "000";
						else if(countryCode == 64)
							emData = "111";
					}
					if(!String.IsNullOrEmpty(emData) &&  Char.IsDigit(emData[0]))
					{
						LogUtil.Log("Setting Emergency Number to " + emData);
						settings.EmergencyNumber = emData;
					}
					saveConfig(cfg);
				}
				else
				{
					LogUtil.Log("Loaded emergency number = " + settings.EmergencyNumber);
				}

				//build device lookup and names from config
				if(!cygnus)
				{
					SyncDevices();
					if(resetEnabled)
						LoadRestartSchedule();
				}

				// A sender built with 0 is created when none was assigned through EventSender.
				if (udpSender == null)
				{
					LogUtil.Log("CtiManager: Udp Event Sender is NULL!");
					udpSender = new UdpEventSender(0);
				}
			}

			ready = (devList.Count > 0);
			return devList.Count;
		}

		/// <summary>
		/// Mode 0 is SIP+CTI, 1 is SIP-only and 2 is CTI-only; SipOnly is tested first. For
		/// example, SipOnly true with CtiMode false gives mode 1 even if CtiOnly is also true.
		/// </summary>
		public static bool InitCygnus()
		{
			int rv = 0;
			if(cygnusSettings == null)
				cygnusSettings = new CygSettings();
			if(cygnusCommon == null)
				PreInitialize("Cygnus");

			int mode = 0;
			string sm = "SIP+CTI";
			if(cygnusSettings.SipOnly && !cygnusSettings.CtiMode)
			{
				mode = 1;
				sm = "SIP-only";
			}
			else if(cygnusSettings.CtiOnly && cygnusSettings.CtiMode)
			{
				mode = 2;
				sm = "CTI-only";
			}
			// On an Initialize failure the method returns false before any server, port or phone
			// settings are pushed.
			if(!commonInit || commonMode != mode)
			{
				LogUtil.Log("InitCygnus Mode = {0}", sm);
				rv = cygnusCommon.Initialize(mode);
				if(rv != 0)
				{
					LogUtil.Log("CygCmn.Initialize Error {0}", Convert.ToString(rv, 16));
					return false;
				}
				else
				{
					commonMode = mode;
					string sIn = string.Empty;
					cygnusCommon.GetIniFilePath(out sIn);
					LogUtil.Log("InitCygnus Config path = {0}", sIn);
				}
			}
			// The trial key is decrypted and applied; a failure is only logged.
			if(cygnusSettings.TrialMode == true)
			{
				LogUtil.Log("CtiManager.InitCygnus Set Trial Mode");
				string key = LicenseMgr.Decrypt(TrialKey);
				rv = cygnusCommon.SetLicenseFree(1, key);
				if(rv != 0)
					LogUtil.Log("CtiManager.InitCygnus Set Trial Mode Failed {0}", Convert.ToString(rv, 16));
			}

			if(!String.IsNullOrEmpty(cygnusSettings.LocalIP))
			{
				rv = cygnusCommon.SetLocalIpAddress(cygnusSettings.LocalIP);
				if(rv != 0)
					LogUtil.Log("CygCmn.SetLocalIpAddress Error {0}", 
						Convert.ToString(rv, 16));
			}

			// CTI-only mode sends CtiPort and LicensePort; every other mode sends SipPort and
			// CtiPort. Errors are logged in hex, so an rv of 255 appears as "ff".
			if(!String.IsNullOrEmpty(cygnusSettings.ServerIP))
			{
				if(cygnusSettings.CtiOnly && cygnusSettings.CtiMode)
				{
					rv = cygnusCommon.SetServerInfoOnlyTapi(cygnusSettings.ServerIP, 
						cygnusSettings.CtiPort, cygnusSettings.LicensePort);
					if(rv != 0)
						LogUtil.Log("CygCmn.SetServerInfoOnlyTapi Error {0}", 
							Convert.ToString(rv, 16));
				}
				else
				{
					rv = cygnusCommon.SetServerInfo(cygnusSettings.ServerIP, 
						cygnusSettings.SipPort, cygnusSettings.CtiPort);
					if(rv != 0)
						LogUtil.Log("CygCmn.SetServerInfo Error {0}", 
							Convert.ToString(rv, 16));
				}
			}

			rv = cygnusCommon.SetSystemMode(cygnusSettings.SystemMode);
			if(rv != 0)
				LogUtil.Log("CygCmn.SetSystemMode Error {0}", 
					Convert.ToString(rv, 16));

			// UseNat maps to flag 1, otherwise 0.
			int scs = 0;
			if(cygnusSettings.UseNat)
				scs = 0x0001;
			cygnusCommon.SetNatUse(scs);

			
			// An exception from the port setters is logged and setup continues.
			try
			{
				rv = cygnusCommon.SetLocalRtpRecvPort(cygnusSettings.LocalRtpPortMin, cygnusSettings.LocalRtpPortMax);
				if(rv != 0)
					LogUtil.Log("CygCmn.SetLocalRtpRecvPort Error {0}", Convert.ToString(rv, 16));
				rv = cygnusCommon.SetLocalSipRecvPort(cygnusSettings.LocalSipPortMin, cygnusSettings.LocalSipPortMax);
				if(rv != 0)
					LogUtil.Log("CygCmn.SetLocalSipRecvPort Error {0}", Convert.ToString(rv, 16));
			}
			catch(Exception e)
			{
				log("CtiManager.InitCygnus Unable to set local SIP/RTP ports: " + e.Message);
			}

			//verify GUI type end
			if((int) currentPbx >= (int) PbxType.SL1100)
			{
				if(String.Compare(cygnusSettings.PhoneType, "A-DRB24", true) != 0)
				{
					LogUtil.Log("CtiManager.InitCygnus:  Change SL1100 phone type from {0} to A-DRB24", cygnusSettings.PhoneType);
					cygnusSettings.PhoneType = "A-DRB24";
				}
			}
			rv = cygnusCommon.SetPhoneUiSpec(cygnusSettings.PhoneType);
			if(rv != 0)
				LogUtil.Log("CygCmn.SetPhoneUiSpec Error {0} for phone {1}", 
							Convert.ToString(rv, 16), cygnusSettings.PhoneType);
			else
				LogUtil.Log("CgCmn.SetPhoneUiSpec to {0}", cygnusSettings.PhoneType);
			// Returns true once Initialize has succeeded, even when later setters logged errors.
			cygnusCommon.GetE911DialogWording(out E911text, out E911more);

			return true;
		}

		/// <summary>
		/// The phone object is initialized only while it is null. Provider names are tested
		/// case-insensitively: IPK or CYGNUS prefixes set isIpk, and a CISCO prefix routes to
		/// InitCisco with the PBX type set to SA32.
		/// </summary>
		private static bool InitTapi()
		{
			bool isIpk = false;
			bool isCisco = false;

			if(tapiPhone == null)
			{
				tapiPhone = MimeVio.TapiProvider.TapiPhone;

				int rv = tapiPhone.initialize(currentProvider, null);
				log("TapiPhone init: " + rv);
			}
			isIpk = currentProvider.ToUpper().StartsWith("IPK") || currentProvider.ToUpper().StartsWith("CYGNUS");
			isCisco = currentProvider.ToUpper().StartsWith("CISCO");

			try
			{
				if(isCisco)
				{
					InitCisco();
					currentPbx = PbxType.SA32;
				}
				else
				{
					InitCaltetix(isIpk);
				}
			}
			catch(Exception er)
			{
				log("CtiManager.InitTapi Error: " + er.Message);
				log(er.StackTrace);
			}

			try
			{
				// With no devices, both TAPI objects are shut down and nulled, so a later
				// PreInitialize opens the line again. Otherwise the call log starts and device
				// status is sent every 60 seconds, beginning after 60 seconds. Non-Cisco providers
				// also check parked calls every 5 seconds, check and then release all licenses,
				// and create the ACD proxy if it is allowed. The empty catch stops the remaining
				// steps silently, but the result depends only on devList.Count.
				if(devList.Count == 0)
				{
					if(tapiLine != null)
					{
						tapiLine.shutdown();
						tapiLine = null;
					}
					if(tapiPhone != null)
					{
						tapiPhone.shutdown();
						tapiPhone = null;
					}
				}
				else
				{
					if(LogCalls)
					{
						log("InitTapi: Init call log");
						InitCallLog();
					}

					//start monitor to send device status
					log("InitTapi: Start Device Status Pump");
					m_tmrStatus = new System.Threading.Timer(new TimerCallback(SendDeviceStatus), string.Empty, 60000, 60000);

					log("InitTapi: CheckMemory");
					//check PBX memory space
					CheckMemory();
					if(!isCisco)
					{
						//start monitor to check parked calls
						tmrParkCheck = new System.Threading.Timer(new TimerCallback(CheckParkedCalls), string.Empty, 5000, 5000);

						//check licensing
						log("InitTapi: CheckLicenses");
						CheckLicenses();
						ReleaseAllLicenses();
						if (allowAcd)
						{
							acdProxy = new AcdProxy();
							log("acdProxy created");
							acdProxy.Initialize(udpSender);
						}
						else
							log("allowAcd = false");
					}
				}
			}
			catch
			{}
			return (devList.Count > 0);
		}

		#region private functions

		/// <summary>
		/// Works in three passes. Cisco phones go into phoneDescList. Cisco lines become
		/// descriptors, sorted by PermanentLineID and opened as devices. Devices in devList that
		/// were not found in this pass are then closed and removed.
		/// </summary>
		internal static void InitCisco()
		{
			int nd = 0;

			int av = 0;
			int ext = 0;
			int i = 0;
			int j;
			string s;
			int ver = -1;
			PhoneDescriptor pd;
			DeviceDescriptorList add = new DeviceDescriptorList();
			SortedList<int, DeviceDescriptor> dds = new SortedList<int, DeviceDescriptor>();
			DeviceDescriptorList keyLines = null;
			DeviceDescriptor dd;
			ILineCapabilities lc;
			IPhoneCapabilities pc;
			SelteLioDeviceList devices = new SelteLioDeviceList();
			try
			{
				SelteLioDevice dev;
				if(tapiPhone != null)
				{
					phMon = new PhoneMonitor();
					phMon.OnPhoneStateChanged +=new PhoneStateChangedEvent(
						phMon_OnPhoneStateChanged);
					tapiPhone.OnPhoneCreate += new PhoneCreateEvent(OnPhoneCreate);

					phoneDescList.Clear();
					nd = tapiPhone.NumDevices;
					log("Phone Device Count = " + nd.ToString());
					for(i = 0; i < nd; i++)
					{
						av = tapiPhone.negotiatePhoneAPIVersion(i, 0x00010000, 0x00020002);
						ext = tapiPhone.negotiateExtVersion(i, av, 0, 0x01000000);
						pc = tapiPhone.getDeviceCapabilities(i, av, ext);
						if(pc != null)
						{
							s = pc.PhoneName;
							// Phone names are matched case-sensitively against "Cisco", while line
							// names are lowercased and matched against "cisco".
							if (s != null && pc.PhoneName.StartsWith("Cisco"))
							{
								pd = new PhoneDescriptor(i, s, pc.PhoneInfo);
								pd.ApiVersion = av;
								pd.ExtendedVersion = ext;
								SetDeviceName(pd);
								phoneDescList.Add(pd);
								log("CtiManager.InitCisco:  Add phone " + s);
							}
						}
					}
				}
				
				if(tapiLine != null)
				{
					nd = tapiLine.NumDevices;
					log("Number of Line Devices = " + nd);
					if (nd > 0)
						GetTranslateCaps();
					string permanentID = string.Empty;
					string name;
					for(j = 0; j < nd; j++)
					{
						av = tapiLine.negotiateAPIVersion(j, 0x00010000, 0x00020001);
						name = string.Empty;
						lc = null;
						if(av > 0)
						{
							ext = tapiLine.negotiateExtVersion(j, av, 0, 0x00100000);
							if(ext < 0)
								ext = 0;
							lc = tapiLine.getDeviceCapabilities(j, av, ext);
							if(lc != null && lc.LineName != null)
							{
								// devices is still empty during this loop, so each line is logged
								// together with its provider or switch info.
								string switchInfo = lc.ProviderInfo;
								if(switchInfo == null)
									switchInfo = lc.SwitchInfo;
								if(switchInfo == null)
									switchInfo = string.Empty;
								s = lc.LineName.ToLower().Trim();
								if(devices.Count == 0)
								{
									LogUtil.Log("Checking line " + s + " on " + switchInfo);
								}
								switchInfo = switchInfo.ToLower();
								name = s;
							}
						}
						if(!String.IsNullOrEmpty(name)&& name.StartsWith("cisco"))
						{
							if(ver < 0)
								ver = j;

							// permanentID is the text inside the last parentheses of the
							// lowercased name. For example, "cisco line (1001)" gives "1001". With
							// no closing parenthesis after it, the rest of the name is used; with
							// no '(' after index 0, the whole name is used.
							i = name.LastIndexOf('(');
							permanentID = string.Empty;
							if(i > 0)
							{
								i++;
								int e = name.LastIndexOf(')');
								if(e > i)
									permanentID = name.Substring(i, e - i);
								else
									permanentID = name.Substring(i);
							}
							else
								permanentID = name;
							dd = new DeviceDescriptor();
							dd.Name = lc.LineName;
							s = dd.Name;
							// The display name keeps the original case and starts at the first ''
							// when that is not at index 0. For example, "Cisco Line [Ext 1001]"
							// becomes "[Ext 1001]".
							int pos = s.IndexOf('[');
							if(pos > 0)
							{
								s = s.Substring(pos);
								dd.Name = s;
							}
							dd.Number = permanentID;
							dd.ID = j;
							dd.ApiVersion = av;
							dd.ExtendedVersion = ext;
							add.Add(dd);
							log(String.Format("Add line device {0}/{1}", 
								lc.PermanentLineID, dd.Name));
							// SortedList.Add throws on a duplicate PermanentLineID. The outer
							// catch then logs the error and skips the rest of InitCisco.
							dds.Add(lc.PermanentLineID, dd);
						}
					}
					//sort lines by permanent ID
					add = new DeviceDescriptorList();
					for(j = 0; j < dds.Count; j++)
						add.Add(dds[dds.Keys[j]]);

					// Devices already in devList are kept unchanged. For a new line, a phone whose
					// info starts with "CTI" marks it as a CtiPort; any other phone gathers extra
					// key lines from the list. A line with no phone whose name contains
					// "[ctiparkdevice]" becomes a ParkDevice.
					i = 0;
					while(i < add.Count)
					{
						dd = add[i];
						i++;
						dev = devList.Find(dd.ID);
						if(dev == null)
						{
							keyLines = null;
							pd = GetAssociatedPhone(dd);
							if(pd != null)
							{
								if (pd.Info.Trim().StartsWith("CTI"))
									dd.DeviceType = DeviceTypes.CtiPort;
								else
									keyLines = GetAdditionalLines(dd, add);
							}
							else if (dd.Name.ToLower().Contains("[ctiparkdevice]"))
								dd.DeviceType = DeviceTypes.ParkDevice;
							dev = new CiscoDevice(dd, pd, keyLines);
							// Only devices whose Open returns 0 are registered; the others are
							// dropped.
							if(dev.Open() == 0)
							{
								if (dd.DeviceType == DeviceTypes.CtiPort)
								{
									int w = dev.WaveOutID;
									LogUtil.Log("Device {0} Wave Out is {1}", dd.Number, w);
									dd.HasDisplay = false;
								}
								if(monDevices.IndexOf(dd.Number) >= 0)
								{
									((CiscoDevice) dev).ForceLogging = true;
									LogUtil.Log("Force Monitoring of device " + dd.Number);
								}
								devDescriptorList.Add(dd);
								devList.Add(dev);
								devices.Add(dev);
								//check for new dial plan size
								if (dd.DeviceType != DeviceTypes.Trunk)
								{
									int ix;
									//is it a number?
									if (Int32.TryParse(dd.Number, out ix) && dd.Number.Length > dialPlanLen)
									{
										dialPlanLen = dd.Number.Length;
									}
								}
							}
						}
						else
							devices.Add(dev);
					}
				}

				// Closed devices are collected and removed from devList after the loop, so
				// removals do not shift the indices being iterated. A close error is logged and
				// the device is still removed.
				SelteLioDeviceList toRemove = new SelteLioDeviceList();
				nd = 0;
				for(; nd < devList.Count; nd++)
				{
					dev = (CiscoDevice) devList[nd];
					try
					{
						if(devices.Find(dev.DeviceID) == null)
						{
							toRemove.Add(dev);
							dd = devDescriptorList.Find(dev.DeviceID);
							if(dd != null)
								devDescriptorList.Remove(dd);

							//if its not in the devices list, close it
							dev.Close();
						}
					}
					catch(Exception e)
					{
						LogUtil.Log("Error closing device " + dev.DeviceName + ": " + e.Message);
					}
				}
				while(toRemove.Count > 0)
				{
					devList.Remove(toRemove[0]);
					toRemove.RemoveAt(0);
				}
				if (settings != null && settings.DialPlanLength  < dialPlanLen)
					settings.DialPlanLength = dialPlanLen;
			}
			catch(Exception e)
			{
				log("CtiManager.InitCisco Error: " + e.Message);
				log(e.StackTrace);
			}
		}
		#endregion
		#endregion
		#endregion
	}
}
