/*
 * Static helpers of CtiManager that load telephony options from an INI file, match devices, lines
 * and phones by the bracketed part of their names, keep cached settings in step with what the CTI
 * reports, and turn user-entered numbers into dialable strings. They share static state: settings
 * holds the dial plan, dial rules, feature codes, defined devices and BLF groups, while
 * GetTranslateCaps fills localAccess, longDistAccess and countryCode from the current TAPI
 * location. normalizeNumber and TranslateNumber read those access and country codes, so
 * GetTranslateCaps should run before numbers are translated. A number goes from TranslateNumber to
 * normalizeNumber, then to the feature-code and dial-rule checks, optionally to TAPI address
 * translation, and last through a DIALPAD character filter. SyncDevices rewrites
 * settings.DefinedDevices and the BLF groups from devDescriptorList and always ends by calling
 * saveSettings.
 */
using Constants;
using ElriNia;
using MimeVio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using WinUtils;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Resources;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
	// This is the actual implementation of the ICtiManager interface.
	// It has properties and methods exposed to the client, but are not
	// a part of the interface.
	public partial class CtiManager : MarshalByRefObject, ICtiManager
	{
		/// <summary>
		/// Reads SvcConfig.ini beside the executing assembly, or Config.ini if that is absent, and
		/// copies its TelephonyOptions, Features, CallLog and ResetOptions values into static
		/// fields; if neither file exists, nothing changes. Any exception is swallowed, so fields
		/// assigned before the failure keep their new values and the rest keep whatever they held
		/// before.
		/// </summary>
		internal static void FetchOptions()
		{
            try
            {
                // FetchOptions is used only to get the TelephonyOptions setting for SVC
                // and does not save the config file.  The info service will do the saving.

                Assembly asm = Assembly.GetExecutingAssembly();
                FileInfo fi = new FileInfo(asm.Location);
                // The INI is looked up in the folder of the running assembly, not in the current
                // working directory.
                string fname = Path.Combine(fi.Directory.FullName, "SvcConfig.ini");
                if (!File.Exists(fname))
                {
                    fname = Path.Combine(fi.Directory.FullName, "Config.ini");
                }

                if (File.Exists(fname))
                {
                    bool bVal = false;
                    // SvcConfigFile is only set the first time, so later calls read options from
                    // fname but take lastConfigChange from whichever file was recorded first.
                    if (SvcConfigFile == null)
                    {
                        SvcConfigFile = fname;
                    }
                    IniFile ini = new IniFile(fname);

                    lastConfigChange = File.GetLastWriteTime(SvcConfigFile);

                    // Provide extra time for transfers to complete
                    completeTransferWaitTime = ini.ReadInteger("TelephonyOptions", "CompleteWaitTime", 0);
                    // Values from 1 to 9 are taken as seconds and scaled, e.g. 5 becomes 5000; 0
                    // and values of 10 or more are kept as milliseconds.
                    if (completeTransferWaitTime > 0 && completeTransferWaitTime < 10)
                    {
                        // allow value to be in seconds on newly generated configs; convert it to MS
                        completeTransferWaitTime *= 1000;
                    }
                    monitorPark    = ini.ReadBoolean("TelephonyOptions", "ParkMonitor", true);
			        keyTransfer = ini.ReadBoolean("TelephonyOptions", "UseTransferKey", false);
				    keyAnswer      = ini.ReadBoolean("TelephonyOptions", "PressKeyForAnswer", true);
                    makeCallWithOffering = ini.ReadBoolean("TelephonyOptions", "MakeCallWithOffering", false);
                    checkVirtualRinging = ini.ReadBoolean("TelephonyOptions", "CheckVirtualRinging", false);
                    bVal = ini.ReadBoolean("TelephonyOptions", "ForwardViaPhone", false);
                    // ForwardViaPhone is only assigned, and logged, when the value read differs
                    // from the current one.
                    if (bVal != ForwardViaPhone)
                    {
                        LogUtil.Log("FetchOptions: ForwardViaPhone = {0}", bVal);
                        ForwardViaPhone = bVal;
                    }
                    allowVMail  = ini.ReadBoolean("TelephonyOptions", "VoiceMail", true);
                    vmAutoFetch = ini.ReadBoolean("TelephonyOptions", "VMAutoFetch", false);
                    DisplayTimeout = ini.ReadInteger("TelephonyOptions", "DisplayTimeout", 3);
                    useDialed = ini.ReadBoolean("TelephonyOptions", "UseDialed", false);

                    coreAudio   = ini.ReadBoolean("Features", "CoreAudio", true);
                    DualRingState = ini.ReadBoolean("Features", "DualRinging", true);
                    DevVersion = ini.ReadInteger("Features", "DevVersion", 800);
                    // The default DevVersion of 800 turns ACD on; a value below 650 turns it off.
                    allowAcd = DevVersion >= 650;

                    LogCalls = ini.ReadBoolean("CallLog", "Enabled", false);
                    LogTrunks = ini.ReadBoolean("CallLog", "LogTrunks", false);
                    LogVirtuals = ini.ReadBoolean("CallLog", "LogVirtualExtensions", false);
                    MaxCalls = ini.ReadInteger("CallLog", "MaxCalls", 100000);

					// From DevVersion 650 up, reset is always enabled; below that it depends on
					// the ResetAllowed key.
					resetEnabled = DevVersion >= 650;
					if (!resetEnabled)
					{
						// Old CTI versions required resetEnabled
					resetEnabled = ini.ReadBoolean("Features", "ResetAllowed", false);
					}
                    if (resetEnabled)
					{
                        // fix reset value - 0 is partial
                        fullReset = ini.ReadBoolean("ResetOptions", "FullRestart", false);

                        // Console version - look for scheduled restart config
                        string schedName = Path.Combine(LogUtil.WorkingFolder, "RestartSchedule.xml");
                        // A RestartSchedule.xml in the log working folder takes precedence, so the
                        // INI restart keys are only read when that file is missing.
                        if (!File.Exists(schedName))
                        {
                            // If there is no config, 
                            string restartFreq = ini.ReadString("ResetOptions", "Interval", "Never");
                            string restartTimeStr = ini.ReadString("ResetOptions", "TimeOfDay", "12:00 AM"); // get time: 12:00 AM; 8:15 PM
                            string restartDay = ini.ReadString("ResetOptions", "DayOfWeek", "Sunday");  // get day: Sunday - Saturday

                            string restartVal = restartFreq.ToLower();
                            DateTime timeVal = DateTime.Now;
                            // Only the first letter of Interval matters: d, w or m (in any case)
                            // choose a schedule, and anything else, such as the default "Never",
                            // leaves resetSchedule unchanged.
                            if (restartVal[0] == 'd' || restartVal[0] == 'w' || restartVal[0] == 'm')
                            {
                                // If TimeOfDay does not parse, no schedule is set up at all.
                                if (DateTime.TryParse(restartTimeStr, out timeVal))
                                {
                                    resetSchedule.TimeOfDay = timeVal;

                                    if (restartVal[0] == 'w')
                                    {
                                        resetSchedule.Interval = EventInterval.Weekly;
                                    }
                                    else if (restartVal[0] == 'm')
                                    {
                                        resetSchedule.Interval = EventInterval.Monthly;
                                    }
                                    else
                                    {
                                        resetSchedule.Interval = EventInterval.Daily;
                                    }

                                    // Now set the day variables...
                                    DayOfWeek dow = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), restartDay, true);
                                    // The same day is stored for both monthly and weekly use;
                                    // Interval decides which one the schedule applies.
                                    resetSchedule.MonthlyDay = dow;
                                    resetSchedule.WeeklyDay = dow;

                                    resetSchedule.CalculateNextEvent();

                                    log("CtiManager.FetchOptions ResetSchedule = " + resetSchedule.ToString() + "; next event = " + resetSchedule.TimeOfDay.ToString());
                                }
                            }
                        }
					}
                }
            }
            catch
            {
                // assume defaults
            }
		}

        /// <summary>
        /// Performs logic to determine if this device has multiple lines reported or if it is a
        /// single device with multiple appearances.
        /// </summary>
        /// <param name="desc">The device to check</param>
        /// <returns>List of appearances or NULL if no appearances are found</returns>
        internal static DeviceDescriptorList GetAdditionalLines(DeviceDescriptor desc, DeviceDescriptorList curDevs)
        {
            // Builds a list of other descriptors in curDevs that share this device's name up to
            // and including the last ']', and removes them from curDevs so that the caller's list
            // keeps only the primary entry.
            DeviceDescriptorList children = new DeviceDescriptorList();

            string checkName = desc.Name;

            // EXTENSION NAME [EXT 11 2]LINE 4 Desk Phone[1xe:wan:567:ef0023] -- we only want the [1xe:...] part
            int ipos = desc.Name.LastIndexOf(']');
            // When there is no ']' or it is the first character, the whole name is the prefix, so
            // only names that start with the full name match.
            if (ipos > 0)
            {
                checkName = desc.Name.Substring(0, ipos+1);
            }

            // now, find devices with this name...
            foreach (DeviceDescriptor dd in curDevs)
            {
                if (dd.Name.StartsWith(checkName) )
                {
                    // found another reference to this device
                    if (dd != desc)
                    {
                        log(string.Format("GetAdditionalLines:  Add {0} to {1}", dd.Name, desc.Name));
                        children.Add(dd);
                    }
                    else
                    {
                        log(string.Format("GetAdditionalLines:  Ignore self {0}", desc.Name));
                    }
                }
            }

            // An empty result becomes null, as the summary promises, and curDevs is then left
            // untouched.
            if (children.Count == 0)
            {
                children = null;
            }
            else
            {
                // Removal happens after the search loop because changing curDevs while enumerating
                // it with foreach would throw.
                foreach (DeviceDescriptor dd2 in children)
                {
                    curDevs.Remove(dd2);
                }
            }
            return children;
        }

		/// <summary>
		/// Returns the first entry in phoneDescList whose name ends with the device's bracketed
		/// section, or null if none does.
		/// </summary>
		internal static PhoneDescriptor GetAssociatedPhone(DeviceDescriptor desc)
		{
			PhoneDescriptor phone = null;
			string checkStr = desc.Name;
			int i = desc.Name.IndexOf('[');
			int j = desc.Name.LastIndexOf(']');
			// The section runs from the first '[' to the last ']' inclusive, e.g. "Ext 10 [ab:12]"
			// gives "[ab:12]"; without a valid pair, the whole name is used as the suffix.
			if (j > i && i >= 0)
			{
				checkStr = desc.Name.Substring(i, j - i + 1);
			}
			foreach (PhoneDescriptor pd in phoneDescList)
			{
				if (pd.Name.EndsWith(checkStr))
				{
					phone = pd;
					break;
				}
			}
			return phone;
		}

		/// <summary>
		/// Sets DeviceName to the text between the first '[' and the last ']', with the brackets
		/// removed, e.g. "Desk [ab:12]" gives "ab:12".
		/// </summary>
		internal static void SetDeviceName(PhoneDescriptor phone)
		{
			int pos1 = phone.Name.IndexOf('[');
            // A '[' at index 0 or no '[' at all leaves DeviceName unchanged, as does a missing
            // ']'.
            if (pos1 > 0)
            {
                int pos2 = phone.Name.LastIndexOf(']');
                if (pos2 > pos1)
                {
                    ++pos1;
                    phone.DeviceName = phone.Name.Substring(pos1, pos2 - pos1);
                }
            }
		}

		/// <summary>
		/// Takes the local and long-distance access codes and the country code from the TAPI
		/// location whose PermanentLocationID equals CurrentLocationID, then resolves curCountry
		/// from the settings' country list.
		/// </summary>
		internal static void GetTranslateCaps()
		{
			try
			{
				ILineTranslateCaps caps = tapiLine.TranslateCaps;
                if (caps != null)
                {
                    int pId = caps.CurrentLocationID;
                    ArrayList list = caps.LocationList;
                    if (list != null)
                    {
                        // Only the first matching location is used; if none matches, the three
                        // fields keep their earlier values.
                        foreach (ILineLocationEntry ic in list)
                        {
                            if (ic.PermanentLocationID == pId)
                            {
                                localAccess = ic.LocalAccessCode;
                                longDistAccess = ic.LongDistanceAccessCode;
                                LogUtil.Log("Local Code = " + localAccess);
                                LogUtil.Log("Long Distance Code = " + longDistAccess);
                                countryCode = ic.CountryCode;
                                break;
                            }
                        }
                    }
                }

                // countryCode is looked up by its string form; when settings is null, any earlier
                // curCountry is kept.
                if (settings != null)
                {
                    curCountry = settings.CountryCodes.Find(countryCode.ToString());
                }
                // The fallback dial code applies both when the lookup fails and when nothing has
                // set curCountry before.
                if (curCountry == null)
                {
                    // Use N American code by default
                    curCountry = new CountryDialCode("North America", "1", "011", "1");
                }
			}
			catch (System.Exception ex)
			{
                LogUtil.Log("CtiManager.GetTranslateCaps Error: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
			}
		}

		/// <summary>
		/// Merges current list of Feature Codes with what the CTI server 
		/// retrieved after parsing names.
		/// </summary>
		/// <param name="settings">The complete settings container.</param>
		/// <param name="check">Feature codes recently retrieved from the CTI.</param>
        internal static bool MergeFeatures(ConfigSettings settings, FeatureCode[] check)
		{
            // Reports whether the CTI's feature codes differ from settings, and appends the
            // features that settings lacks.
            bool bChanged = false;
            FeatureCode fc;
			try
			{
                List<FeatureCode> list = new List<FeatureCode>();
                FeatureCode fc2 = null;
				for (int i = 0; i < check.Length; i++)
				{
                    fc = check[i];
                    fc2 = settings.GetCode(fc.Feature);
                    if (fc2 == null)
                    {
                        LogUtil.Log("CtiManager.MergeFeatures Add missing feature {0}", fc.Feature);
                        list.Add(fc);
                    }
                    else if (string.Compare(fc2.AccessCode, fc.AccessCode, true) != 0)
                    {
                        bChanged = true;
                    }
				}
                // New features go after the existing ones, so the order of the existing codes and
                // their lookup by GetFeatureCode stay the same.
                if (list.Count > 0)
				{
                    bChanged = true;
                    FeatureCode[] mergeCodes = new FeatureCode[list.Count + settings.AllFeatureCodes.Length];
                    int i;
                    for (i = 0; i < settings.AllFeatureCodes.Length; i++)
					{
                        mergeCodes[i] = settings.AllFeatureCodes[i];
					}
                    int start = settings.AllFeatureCodes.Length;
                    for(i = 0; i < list.Count; i++)
                    {
                        mergeCodes[i + start] = list[i];
                    }
                    settings.AllFeatureCodes = mergeCodes;
				}
			}
			catch(System.Exception ex)
			{
                // After an exception the method returns whatever the flag held at that point, and
                // AllFeatureCodes is only replaced if the copy finished.
                LogUtil.Log("CtiManager.MergeFeatures Error: {0}", ex.Message);
			}
            return bChanged;
		}

		/// <summary>
		/// Syncs server cached settings with what is currently retrieved from the CTI.
		/// </summary>
		internal static void SyncDevices()
		{
			// Merges user-edited BLF data from the cached devices into the freshly loaded ones,
			// replaces the cached list, brings the BLF groups up to date, and assigns users to
			// devices.
			try
			{
                DeviceDescriptor newDev;
                DeviceDescriptor cacheDev;
                int i;
                for (i = 0; i < devDescriptorList.Count; i++)
				{
                    newDev = devDescriptorList[i];
                    cacheDev = settings.DefinedDevices.Find(newDev.Name);
                    // Devices matched by name keep the cached BlfEnabled, and a non-empty cached
                    // BlfLabel overrides the new one; devices not in the cache keep their loaded
                    // values.
                    if (cacheDev != null)
					{
                        if (cacheDev.BlfEnabled != newDev.BlfEnabled)
						{
                            newDev.BlfEnabled = cacheDev.BlfEnabled;
                            LogUtil.Log("{0} SyncDevices: Set BlfEnabled = {1} from cache", newDev.Number, newDev.BlfEnabled);
						}

                        if (!string.IsNullOrEmpty(cacheDev.BlfLabel))
                        {
                            LogUtil.Log("{0} SyncDevices: Update BlfLabel from {1} to {2}", newDev.Number, newDev.BlfLabel, cacheDev.BlfLabel);
                            newDev.BlfLabel = cacheDev.BlfLabel;
                        }
					}
				}
                // The cache is replaced with the new list, so devices no longer reported by the
                // CTI leave DefinedDevices.
                settings.DefinedDevices = devDescriptorList;

                string safeNm;
                BlfGroup allGrp;
                BlfGroup trkGrp;
                List<string> hasNumbers = new List<string>();

                // The ALL and TRUNKS groups are created on demand, so the loop below can assume
                // both exist.
                allGrp = settings.BlfGroups.FindByName(BLF_ALL);
                if (allGrp == null)
                {
                    allGrp = new BlfGroup();
                    allGrp.Name = BLF_ALL;
                    allGrp.UniqueID = BLF_ALL;
                    settings.BlfGroups.Add(allGrp);
                }

                trkGrp = settings.BlfGroups.FindByName(BLF_TRUNKS);
                if (trkGrp == null)
				{
                    trkGrp = new BlfGroup();
                    trkGrp.Name = BLF_TRUNKS;
                    trkGrp.UniqueID = BLF_TRUNKS;
                    settings.BlfGroups.Add(trkGrp);
				}

                for (i = 0; i < devDescriptorList.Count; i++)
                {
                    bool bFound = false;
                    newDev = devDescriptorList[i];

                    // Only the first device seen with a given number is placed in a group; later
                    // devices with the same number go to the else branch.
                    if (!hasNumbers.Contains(newDev.Number))
                    {
                        hasNumbers.Add(newDev.Number);

                        if (newDev.DeviceType == DeviceTypes.Trunk)
                        {
                            // Trunk names are compared without regard to case, so an entry that
                            // differs only in case is not added again.
                            foreach (string devN in trkGrp.DeviceNames)
                            {
                                if (string.Compare(devN, newDev.Name, true) == 0)
                                {
                                    bFound = true;
                                    break;
                                }
                            }
                            if (!bFound)
                            {
                                trkGrp.DeviceNames.Add(newDev.Name);
                                LogUtil.Log("SyncDevices: Add trunk device {0} with number {1}", newDev.Name, newDev.Number.Substring(1));
                            }
                        }
                        else
                        {
                            // The exact Contains check is case-sensitive; the loop below also
                            // finds entries that differ by case or surrounding whitespace.
                            if (allGrp.DeviceNames.Contains(newDev.Name))
                            {
                                bFound = true;
                            }
                            // check for devices with extra whitespace...
                            for (int j = 0; j < allGrp.DeviceNames.Count; j++)
                            {
                                safeNm = allGrp.DeviceNames[j].Trim();
                                if (string.Compare(safeNm, newDev.Name, true) == 0)
                                {
                                    if (!safeNm.Equals(allGrp.DeviceNames[j]))
                                    {
                                        // If the exact name is already present, a padded copy is
                                        // dropped; otherwise the padded entry is trimmed in place,
                                        // e.g. "Ext 10 " becomes "Ext 10".
                                        if (bFound)
                                        {
                                            // The loop breaks right after RemoveAt, so the shifted
                                            // indexes are never read.
                                            allGrp.DeviceNames.RemoveAt(j);
                                            LogUtil.Log("SyncDevices: Remove duplicate device with extra whitespace from device {0} in group {1}", safeNm, allGrp.Name);
                                        }
                                        else
                                        {
                                            allGrp.DeviceNames[j] = safeNm;
                                            LogUtil.Log("SyncDevices: Trim whitespace from device {0} in group {1}", safeNm, allGrp.Name);
                                        }
                                    }
                                    bFound = true;
                                    break;
                                }
                            }
                            if (!bFound)
                            {
                                LogUtil.Log("Add device {0} to group {1}", newDev.Name, allGrp.Name);
                                allGrp.DeviceNames.Add(newDev.Name);
                            }
                        }
                    }
                    else
                    {
                        // Means there are multiple devices loaded with the same Device Number (extension/DN)
                        // possibly because the device is the second appearance
                        LogUtil.Log("SyncDevices: Duplicate device number (ext/DN) found for {0}", newDev.Name);
                        // A repeated number is taken out of the ALL group, so each extension shows
                        // there once.
                        if (allGrp.DeviceNames.IndexOf(newDev.Name) >= 0)
                        {
                            LogUtil.Log("SyncDevices: Remove redundant device from ALL BLF group");
                            allGrp.DeviceNames.Remove(newDev.Name);
                        }
                    }
                }
				// A final pass trims every entry in every group, including user-defined ones that
				// the loop above does not touch.
				for (i = 0; i < settings.BlfGroups.Count; i++)
				{
                    allGrp = settings.BlfGroups[i];
                    for (int j = 0; j < allGrp.DeviceNames.Count; j++)
                    {
                        safeNm = allGrp.DeviceNames[j].Trim();
                        if (!safeNm.Equals(allGrp.DeviceNames[j]))
                        {
                            allGrp.DeviceNames[j] = safeNm;
                            LogUtil.Log("SyncDevices: Trim whitespace from device {0} in group {1}", safeNm, allGrp.Name);
                        }
                    }
				}

                // For every PBX type except SV9100, each device without a matching user gets a
                // placeholder user named by its number; SV9100 loads user settings over XML
                // instead.
                if (currentPbx != PbxType.SV9100)
                {
                    // Create fake user names -- 
                    CtiUser user;
                    foreach (SelteLioDevice dev in devList)
                    {
                        user = userList.Find(dev.Descriptor.Number);
                        if (user == null)
                        {
                            user = new CtiUser();
                            user.Name = dev.Descriptor.Number;  // not so friendly name
                        }
                        dev.CurrentUser = user;
                    }
                }
                else
				{
					XmlGetUserSettings();

				    // Trunk groups are only fetched when the manager is ready and more than ten
				    // devices are loaded.
				    if (ready && devDescriptorList.Count > 10)
				    {
				        XmlGetTrunkGroups();
				    }
				}
            }
            catch (System.Exception ex)
			{
				log("SyncDevices Error: " + ex.Message);
                log(ex.StackTrace);
			}

            // Saving runs after the try block, so settings are saved even when the synchronisation
            // above threw part way through.
            saveSettings();
		}

		/// <summary>
		/// Sends a message to LogUtil.Log.
		/// </summary>
		public static void log(string msg)
		{
            // write to log file...
            LogUtil.Log(msg);
		}

		/// <summary>
		/// Finds the entry in our current list of feature codes for the given feature.
		/// </summary>
		/// <param name="code">The feature to be matched.</param>
		/// <returns>The FeatureCode object that was matched.</returns>
		public static FeatureCode GetFeatureCode(FeatureCodes code)
		{
			// Linear search that returns the first feature code for the given feature, or null
			// when settings has none.
			FeatureCode fc = null;
            for (int i = 0; i < settings.AllFeatureCodes.Length; i++)
			{
                if (settings.AllFeatureCodes[i].Feature == code)
				{
                    fc = settings.AllFeatureCodes[i];
					break;
				}
			}
			return fc;
		}

		/// <summary>
		/// Looks up a localized string; if the resource is missing or returns null, the key itself
		/// with underscores turned into spaces is used, e.g. "Call_Waiting" becomes "Call Waiting".
		/// </summary>
		public static string GetString(string key)
		{
			string s = null;

			try
			{
				s = Strings.GetString(key);
			}
			catch (MissingManifestResourceException mre)
			{
				// A missing resource manifest is reported on standard error and handled like a
				// missing key.
				Console.Error.WriteLine(mre.Message);
			}

			if (s == null)
			{
				s = key.Replace('_', ' ');
			}

			return s;
		}

		/// <summary>
		/// Reads one value from the COUNTRY_INI file beside the assembly; it returns an empty
		/// string if the file or key is missing or reading fails.
		/// </summary>
		public static string GetIniValue(string section, string token)
		{
			string ret = string.Empty;
            try
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                FileInfo fi = new FileInfo(asm.Location);
                string country = Path.Combine(fi.Directory.FullName, COUNTRY_INI);
                if (File.Exists(country))
                {
                    IniFile ini = new IniFile(country);
                    ret = ini.ReadString(section, token, string.Empty);
                }
            }
            catch (System.Exception ex)
            {
                log("CtiManager.GetIniValue Error: " + ex.Message);
            }

			return ret;
		}

		/// <summary>
		/// Collects the non-empty values of every key in the section whose name starts with
		/// "phonemask" in any case, in the order GetValueNames returns them; it returns an empty
		/// collection if the file is missing.
		/// </summary>
		internal static StringCollection GetAllMasks(string section)
		{
			StringCollection sc = new StringCollection();
            try
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                FileInfo fi = new FileInfo(asm.Location);
                string country = Path.Combine(fi.Directory.FullName, COUNTRY_INI);
                string mask = string.Empty;
                if (File.Exists(country))
                {
                    IniFile ini = new IniFile(country);
                    string[] values = ini.GetValueNames(section);
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (values[i].ToLower().StartsWith("phonemask"))
                        {
                            mask = ini.ReadString(section, values[i], string.Empty);
                            if (!string.IsNullOrEmpty(mask))
                            {
                                sc.Add(mask);
                            }
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                log("CtiManager.GetIniValue Error: " + ex.Message);
            }

			return sc;
		}

		/// <summary>
		/// Reads pbxipaddress from the TSP's Common registry key, trying the N2IPTSP_01 key before
		/// the N2IPTSP key; it returns an empty string if neither yields a value.
		/// </summary>
		public static string GetPbxIp()
		{
			string ip = string.Empty;
            string res;
            bool bIsCaltetix = false;
            try
            {
                // A 32-bit process reads the registry directly; a 64-bit one reads the 64-bit view
                // through RegistryWow64.
                if (OSVersionInfo.OSBits == OSVersionInfo.SoftwareArchitecture.X86)
                {
                    Microsoft.Win32.RegistryKey reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\CALTETIX\N2IPCTI\N2IPTSP_01\Common", false);
					if (reg == null)
					{
                        // Look for Caltetix provider if regular one not found
						reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\CALTETIX\N2IPCTI\N2IPTSP\Common", false);
						// Set whenever the first key is missing; it only has an effect if the
						// second key turns out to hold an address.
						bIsCaltetix = true;
					}

					if (reg != null)
					{
						object ipObj = reg.GetValue("pbxipaddress", null);
						if (ipObj != null)
						{
							ip = Convert.ToString(ipObj);
							log("CtiManager.GetPbxIp of " + ip);
							// An address found under the second key switches currentPbx to SV8100
							// and writes that to SvcConfig.ini, but only when it was not already
							// SV8100.
							if (bIsCaltetix && currentPbx != PbxType.SV8100)
							{
								currentPbx = PbxType.SV8100;
								log("GetPbxIp: Set current PBxType = SV8100");
                                SetPbxType(currentPbx);
							}
						}
						// The key is closed only after a successful open; on an exception it is
						// left for the garbage collector.
						reg.Close();
					}
                }
                else if(OSVersionInfo.OSBits == OSVersionInfo.SoftwareArchitecture.X64)
                {
                    log("CtiManager.GetPbxIp:  Try 64-bit registry");
                    res = RegistryWow64.GetRegKey64(RegHive.HKEY_LOCAL_MACHINE, @"Software\CALTETIX\N2IPCTI\N2IPTSP_01\Common", "pbxipaddress");
                    if (string.IsNullOrEmpty(res))
                    {
                        res = RegistryWow64.GetRegKey64(RegHive.HKEY_LOCAL_MACHINE, @"Software\CALTETIX\N2IPCTI\N2IPTSP\Common", "pbxipaddress");
                        bIsCaltetix = true;
                    }
					if (!string.IsNullOrEmpty(res))
					{
                        ip = res;
						log(string.Format("CtiManager.GetPbxIp of {0} via 64-bit Registry", ip));
						if (bIsCaltetix && currentPbx != PbxType.SV8100)
						{
							currentPbx = PbxType.SV8100;
							log("GetPbxIp: Set current PBxType = SV8100");
                            SetPbxType(currentPbx);
						}
					}
                }
                else
                {
                    log("CtiManager.GetPbxIp:  Unable to find TSP registry key");
                }
            }
            catch (System.Exception ex)
            {
                log("CtiManager.GetPbxIp Error: " + ex.Message);
            }

			return ip;
		}

        /// <summary>
        /// Writes the PBX type into the Connection section of SvcConfig.ini beside the assembly,
        /// whichever file FetchOptions read; failures are only logged.
        /// </summary>
        private static void SetPbxType(PbxType pbx)
        {
            try
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                FileInfo fi = new FileInfo(asm.Location);
                string fname = Path.Combine(fi.Directory.FullName, "SvcConfig.ini");
                IniFile ini = new IniFile(fname);
                ini.WriteString("Connection", "PbxType", pbx.ToString());
                LogUtil.Log("SetPbxType({0})", pbx);
            }
            catch (System.Exception ex)
            {
                LogUtil.Log("SetPbxType({0}) Error: {1}", pbx, ex.Message);
            }
        }

        /// <summary>
        /// True when the number starts with the access code of a non-direct feature whose code is
        /// longer than one character and contains '#' or '*'; e.g. a code "*72" matches "*72555",
        /// while a bare "#" or a digits-only code never matches.
        /// </summary>
        internal static bool IsFeatureCode(string number)
        {
            bool bRet = false;
            FeatureCode fc = null;
            for (int i = 0; i < settings.AllFeatureCodes.Length; i++)
            {
                fc = settings.AllFeatureCodes[i];
                if (!string.IsNullOrEmpty(fc.AccessCode) && !fc.IsDirect )
                {
                    if (fc.AccessCode.Length > 1)
                    {
                        if (fc.AccessCode.IndexOf('#') >= 0 || fc.AccessCode.IndexOf('*') >= 0 )
                        {
                            if (number.StartsWith(fc.AccessCode))
                            {
                                bRet = true;
                                break;
                            }
                        }
                    }
                }
            }
            return bRet;
        }
        public static string TranslateNumber(string orig)
        {
            return TranslateNumber(orig, 0);
        }
        /// <summary>
        /// Numbers longer than the dial plan go through the feature-code check, the dial rules and
        /// TAPI translation; shorter ones only go through the emergency-number and dial-rule
        /// checks, and every result is reduced to DIALPAD characters.
        /// </summary>
        public static string TranslateNumber(string orig, int devId)
        {
            string ret = orig;
            string normUSNumber;
            bool goNext = true;

            DialRule dr;
            int i;
            // The normalized form keeps commas and other valid characters and may carry a
            // "+country " prefix; num holds only digits, '#' and '*', for rule matching and raw
            // dialing.
            normUSNumber = normalizeNumber(orig, true, true);
            StringBuilder onlyNum = new StringBuilder();

            char[] alpha = null;
            alpha = orig.ToCharArray();
            for (i = 0; i < alpha.Length; i++)
            {
                if (Char.IsDigit(alpha[i]) || alpha[i] == '#' || alpha[i] == '*')
                {
                    onlyNum.Append(alpha[i]);
                }
            }
            string num = onlyNum.ToString();

            ret = normUSNumber;

            if (num.Length > settings.DialPlanLength)
            {
                if (orig.IndexOf('*') >= 0 || orig.IndexOf('#') >= 0)
                {
                    // A feature-code dial skips the dial rules and TAPI, and falls through to the
                    // else branch that returns the raw digits.
                    goNext = !IsFeatureCode(orig);
                }
                if (goNext)
                {
                    for (i = 0; i < settings.DialRuleList.Count; i++)
                    {
                        dr = settings.DialRuleList[i];
                        // The first matching dial rule wins and returns localAccess followed by
                        // the bare digits, without normalization or TAPI translation.
                        if (dr.isMatch(num))
                        {
                            ret = localAccess + num;
                            goNext = false;  // if we find it match, exit from the loop
                            log(string.Format("TranslateNumber:  Found matching dial rule {0} for {1}", dr.Rule, orig));
                            break;
                        }
                    }
                    if (goNext)
                    {
                        // Despite the variable names, the code looks for spaces: "+1 555 1234567"
                        // gives firstDash 3 and secondDash 6, producing "+1 (555) 1234567"; "555
                        // 1234567" gives "(555) 1234567".
                        if (num.Length > 7 && ret.IndexOf('(') < 0)
                        {
                            log("TranslateNumber:  Add parens around area code...");

                            // parse number for second dash...
                            int firstDash = 0;
                            int secondDash = 0;
                            if (ret[0] == '+')
                            {
                                firstDash = ret.IndexOf(' ') + 1;
                            }
                            secondDash = ret.IndexOf(' ', firstDash + 1);

                            if (secondDash > firstDash)
                            {
                                if (firstDash > 0)
                                {
                                    ret = ret.Substring(0, firstDash) + "(" + ret.Substring(firstDash, secondDash - firstDash) + ")" + ret.Substring(secondDash);
                                }
                                else
                                {
                                    ret = "(" + ret.Substring(firstDash, secondDash - firstDash) + ")" + ret.Substring(secondDash);
                                }
                            }
                        }

                        log("Translating number: " + normUSNumber + " from original: " + orig + " as " + ret);
                        try
                        {
                            // This final dose goes to the TAPI server...
                            if (tapiLine != null)
                            {
                                // TAPI uses devId to pick the line's location rules; on success
                                // its dialable string replaces the formatted number.
                                ILineTranslateOutput res = (tapiLine as CTapiLine).GetTranslateAddress(devId, ret);
                                if (res != null)
                                {
                                    ret = res.DialableString;
                                    // Bit 0x08 of TranslateResults only chooses which message is
                                    // logged; ret is the same either way.
                                    if ((res.TranslateResults & 0x08) != 0)
                                    {
                                        LogUtil.Log("Translate of {0} is local: {1} Displayable = {2}", orig, ret, res.DisplayableString);
                                    }
                                    else
                                    {
                                        LogUtil.Log("Translate of {0} is long distance: {1} Displayable = {2}", orig, ret, res.DisplayableString);
                                    }
                                }
                                else
                                {
                                    LogUtil.Log("Translate of {0} failed", orig);
                                }
                            }
                            else
                            {
                                LogUtil.Log("TranslateNumber:  TapiLine is NULL");
                            }
                        }
                        catch
                        {
                        }
                    }
                    // Guards against TAPI returning a null dialable string.
                    if (ret == null)
                    {
                        ret = normUSNumber;
                        LogUtil.Log("TranslateNumber:  Unable to translate.  Defaulting to {0} from {1}", ret, orig);
                    }
                }
                else
                {
                    ret = num;
                }
            }
            else
            {
                // An emergency number of exactly 911 is dialed as is; any other configured
                // emergency number gets localAccess in front.
                if (num.Equals(settings.EmergencyNumber))
                {
                    if (num.Equals("911"))
                    {
                        ret = num;
                    }
                    else
                    {
                        ret = localAccess + num;
                    }
                }
                else
                {
                    // Short numbers that match no rule keep the normalized form, which has no
                    // country prefix because normalizeNumber only adds one above the dial plan
                    // length.
                    for (i = 0; i < settings.DialRuleList.Count; i++)
                    {
                        dr = settings.DialRuleList[i];
                        if (dr.isMatch(num))
                        {
                            ret = localAccess + num;
                            break;
                        }
                    }
                }
                LogUtil.Log("TranslateNumber {0} against dial rules result = {1}", orig, ret);
            }

            // Lastly, additional labels might paste in characters that are 
            // not valid and can cause our device to swallow the rest of the number.
            // Filter out invalid characters...
            StringBuilder cln = new StringBuilder(ret.Length);
            // Any character not in DIALPAD is dropped, e.g. the parentheses and spaces added above
            // unless DIALPAD contains them.
            for (i = 0; i < ret.Length; i++)
            {
                if (DIALPAD.IndexOf(ret[i]) >= 0)
                {
                    cln.Append(ret[i]);
                }
            }
            ret = cln.ToString();

            return ret;
        }

        /// <summary>
        /// Translates with device ID 0 and returns the raw TAPI output, or null when there is no
        /// TAPI line.
        /// </summary>
        public static ILineTranslateOutput TranslateAddress(string address)
        {
            ILineTranslateOutput res = null;
            if (tapiLine != null)
            {
                res = (tapiLine as CTapiLine).GetTranslateAddress(0, address);
            }

            return res;
        }

		/// <summary>
		/// Uses the line's own device ID so that TAPI applies that line's translation.
		/// </summary>
		public static string TranslateNumber(string orig, ILine lineToUse)
		{
            return TranslateNumber(orig, lineToUse.DeviceID);
		}

		/// <summary>
		/// Standardize phone numbers to include proper local/long distance dial prefixes.
		/// </summary>
		/// <param name="original">Phone number to process.</param>
		/// <param name="commaOK">Whether commas are to be allowed. This is for special 
		/// dial string processing with commas.</param>
		/// <returns>The standardized format of the phone number.</returns>
		public static string normalizeNumber(string original, bool commaOK, bool addCountryCode)
		{
			// Keeps digits, '#' and '*', plus validChars when commaOK is set; only digits, '#' and
			// '*' count toward the length compared with DialPlanLength.
			StringBuilder sb = new StringBuilder();
			char[] alpha = null;
			alpha = original.ToCharArray();

			int nonBlank = 0;
			bool isAlphaNum = true;
			int i;
			for (i = 0; i < alpha.Length; i++)
			{
				if (Char.IsDigit(alpha[i]))
				{
					sb.Append(alpha[i]);
					nonBlank++;
				}
				else if (alpha[i] == '#' || alpha[i] == '*')
				{
					nonBlank++;
					sb.Append(alpha[i]);
				}
				else if (commaOK && validChars.IndexOf(alpha[i]) >= 0)
				{
					sb.Append(alpha[i]);
				}
			}
			string ret = sb.ToString();

			// Numbers no longer than the dial plan are returned stripped but unformatted, so
			// extensions get no country code.
			if (nonBlank > settings.DialPlanLength)
			{
				if (isAlphaNum)
				{
                    // Numbers that already contain '(' are not formatted again.
                    if (ret.IndexOf('(') < 0)
                    {
                        ret = formatPhoneNumber(ret, false);
                    }

					int i_plus = ret.IndexOf('+');
					if (i_plus < 0)
					{
						// With addCountryCode, a formatted number without '+' becomes "+", the
						// country code, a space and the number, e.g. country code 1 gives "+1 " in
						// front.
						if (addCountryCode)
						{
							sb = new StringBuilder();
							sb.Append('+');
							sb.Append(countryCode);
							sb.Append(' ');
							sb.Append(ret);
							ret = sb.ToString();
						}
					}
				}
			}
			return ret;
		}

		internal static CALTETIXDevice FindDeviceForTrunk(int trunk)
		{
			CALTETIXDevice caltetix = null;
			string devID;
			int carrierNum;
			// CALTETIX trunks match on TrunkNumber. The first match wins, and null means no trunk
			// matched.
			foreach(SelteLioDevice dev in devList)
			{
                // Only trunk devices are considered, and devices are checked in devList order.
                if (dev.Descriptor.DeviceType == DeviceTypes.Trunk)
                {
                    if (dev is CALTETIXDevice)
                    {
                        if ((dev as CALTETIXDevice).TrunkNumber != trunk)
                        {
                            continue;
                        }
                        caltetix = dev as CALTETIXDevice;
                        break;
                    }
                    else if (!string.IsNullOrEmpty(dev.Descriptor.Number))
                    {
                        devID = dev.Descriptor.Number;
                        if (Char.IsDigit(devID[0]))
                        {
                            devID = devID.Substring(1);
                            if (int.TryParse(devID, out carrierNum))
                            {
                                if (carrierNum == trunk)
                                {
                                    caltetix = dev as CALTETIXDevice;
                                    break;
                                }
                            }
                        }
                    }
                }
			}
			return caltetix;
		}

		/// <summary>
		/// A standard US phone formatter.
		/// </summary>
		/// <param name="original">The number to format properly.</param>
		/// <param name="prefixExtra">For ten or more digit numbers, this will prefix the end of the number
		/// with a '+' - useful for IPO.</param>
		/// <returns>The properly formatted US phone number.</returns>
		public static string formatPhoneNumber(string original, bool prefixExtra)
		{
            // Formats with the extra-prefix option as given, the third option off and an empty
            // string for the last parameter.
            return formatPhoneNumber(original, prefixExtra, false, string.Empty);
		}
    }
}
