/*
 * Exposes the server's configuration and control surface on the shared CtiManager: phone settings,
 * BLF groups, users, monitors, device sync and licensing. Most setters write into the shared
 * settings object and then call saveSettings, though a few write INI keys directly or only change
 * memory. The user list is read and replaced under userLock, and each user is bound to the device
 * whose number matches the user's name. Remote monitors are UdpEventSource surrogates kept in
 * udpSender and attached to devices in devList. Slow or callback work such as acknowledgements,
 * greeting changes, license refreshes and listener notifications goes to the thread pool.
 */
namespace TorvoTix.CtiServer
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.IO;
    using System.Net;
    using System.Windows.Forms;
    using System.Reflection;
    using System.Data.SqlClient;
    using System.Data.SQLite;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using System.Runtime.InteropServices;
    using Microsoft.Win32;
    using BraviRia;
    using OandM;
    using BELNETIA.Network;
    using MimeVio;
    using ElriNia;
    using TorvoTix.UdpEvent;
    using WinUtils;

    public partial class CtiManager : MarshalByRefObject, ICtiManager, ElriNiaManager, IPhoneMsgServer, IProfilesManager
    {
        #region ICtiManager interface
        // ConfigSettings
        public virtual string BelnetiaAddress
        {
            get
            {
                return settings.BelnetiaAddress;
            }
            set
            {
				if(string.Compare(value, "0.0.0.0", true) == 0)
					settings.BelnetiaAddress = string.Empty;
				else
				{
					settings.BelnetiaAddress = value;
					LogUtil.Log("CtiManager.XmlGetVmSettings: Set BelnetiaAddress to {0}", value);
				}
                saveSettings();
            }
        }
        /// <summary>
        /// The port is stored as given, with no check on its format. An empty port turns BelnetiaVM
        /// off just as an empty address does.
        /// </summary>
        public virtual string BelnetiaPort
        {
            get
            {
                return settings.BelnetiaPort;
            }
            set
            {
                settings.BelnetiaPort = value;
                saveSettings();
            }
        }
        public virtual bool BelnetiaVM
        {
            get
            {
                // Both address and port must be non-empty, so clearing either one disables BELNETIA
                // voicemail.
                return (!string.IsNullOrEmpty(settings.BelnetiaAddress) && !string.IsNullOrEmpty(settings.BelnetiaPort));
            }
        }
        /// <summary>
        /// The terminator lives in the vMailDialTerm field rather than in settings, but the setter
        /// still calls saveSettings after changing it.
        /// </summary>
        public virtual string MailBoxDialTerminator
        {
            get
            {
                return vMailDialTerm;
            }
            set
            {
                vMailDialTerm = value;
                saveSettings();
            }
        }

		/// <summary>
		/// Static, so it reads the shared settings through GetCode without needing an instance.
		/// Callers get whatever GetCode returns for the one-digit voice-over entry.
		/// </summary>
		public static FeatureCode VoiceOverCode
		{
			get
			{
				return settings.GetCode(FeatureCodes.VoiceOverOneDigit);
			}
		}

		/// <summary>
		/// If tapiLine is not ready yet, PreInitialize("Cisco") runs first so providers can be
		/// listed. Each provider name is lower-cased and checked for "cisco", so "Cisco IP Phone
		/// TSP" matches and the loop stops at the first hit. Any exception, including a failed
		/// initialization, is logged and the result stays false.
		/// </summary>
		public static bool IsCiscoTspInstalled
		{
			get
			{
				bool ret = false;
				try
				{
					if (tapiLine == null)
						PreInitialize("Cisco");

					string[] providers = tapiLine.GetProviderNames();
					for (int i = 0; i < providers.Length; i++)
					{
						log("CtiManager.IsCiscoTspInstalled check provider " + providers[i]);
						if (providers[i].ToLower().Contains("cisco"))
						{
							ret = true;
							log("Found Cisco TSP");
							break;
						}
					}
				}
				catch (Exception ex)
				{
					LogUtil.Log("CtiManager.IsCiscoTspInstalled Error: {0}", ex.Message);
				}
				return ret;
			}
		}

        public virtual string[] DialingRules
        {
            get
            {
                return settings.DialingRules;
            }
            set
            {
                settings.DialingRules = value;
                saveSettings();
            }
        }

        public virtual string EmergencyNumber
        {
            get
            {
                return settings.EmergencyNumber;
            }
            set
            {
                settings.EmergencyNumber = value;
                saveSettings();
            }
        }

        /// <summary>
        /// The getter returns the stored length, and the setter clamps it so it is never below
        /// dialPlanLen.
        /// </summary>
        public virtual int DialPlanLength
        {
            get
            {
                return settings.DialPlanLength;
            }
            set
            {
                // Don't allow a value < the default
                if (value < dialPlanLen)
                {
                    log(string.Format("CtiManager.set_DialPlanLength:  Minimum length is {0} instead of {1}", dialPlanLen, value));
                    settings.DialPlanLength = dialPlanLen;
                }
                else
                {
                    log(string.Format("CtiManager.set_DialPlanLength: {0}", value));
                    settings.DialPlanLength = value;
                }
                saveSettings();
            }
        }

        public virtual bool AllowDialCommas
        {
            get
            {
                return settings.AllowCommas;
            }
            set
            {
                settings.AllowCommas = value;
                saveSettings();
            }
        }

        /// <summary>
        /// The getter reads InternalZones, while the setter writes settings.InternalPagingZones and
        /// saves.
        /// </summary>
        public virtual int InternalPagingZones
        {
            get
            {
                return InternalZones;
            }
            set
            {
                settings.InternalPagingZones = value;
                saveSettings();
            }
        }

        public virtual int ExternalPagingZones
        {
            get
            {
                return settings.ExternalPagingZones;
            }
            set
            {
                settings.ExternalPagingZones = value;
                saveSettings();
            }
        }

        public virtual int CombinedPagingZones
        {
            get
            {
                return settings.CombinedPagingZones;
            }
            set
            {
                settings.CombinedPagingZones = value;
                saveSettings();
            }
        }

        public virtual bool UseBlindTransfer
        {
            get
            {
                return settings.UseBlindTransfer;
            }
            set
            {
                settings.UseBlindTransfer = value;
                saveSettings();
            }
        }

        public virtual ForwardingMode[] ForwardModeList
        {
            get
            {
                return settings.ForwardModeList;
            }
            set
            {
                settings.ForwardModeList = value;
                saveSettings();
            }
        }

        /// <summary>
        /// The getter and setter both work on the DoNotDisturb entry from GetFeatureCode.
        /// </summary>
        public virtual FeatureCode DoNotDisturbMode
        {
            get
            {
                return GetFeatureCode(FeatureCodes.DoNotDisturb);
            }
            // Only AccessCode is copied from value into the existing entry, so the entry object
            // and its other fields stay the same. If no DoNotDisturb entry exists, nothing changes
            // and nothing is saved.
            set
            {
                FeatureCode dndMode = GetFeatureCode(FeatureCodes.DoNotDisturb);
                if (dndMode != null)
                {
                    dndMode.AccessCode = value.AccessCode;
                    saveSettings();
                }
            }
        }

        public virtual FeatureCode[] AllFeatureCodes
        {
            get
            {
                return settings.AllFeatureCodes;
            }
            // The previous array is kept so MergeFeatures can compare it with the new one after
            // settings.AllFeatureCodes is replaced. saveSettings is called only when MergeFeatures
            // returns true, meaning it reported a change.
            set
            {
                // Check for changes
                FeatureCode[] oldCodes = settings.AllFeatureCodes;
                settings.AllFeatureCodes = value;

                // Merge the new OM codes in the CTI set
                if (MergeFeatures(settings, oldCodes))
                {
                    saveSettings();
                    LogUtil.Log("CtiManager.AllFeatureCodes set: Feature Codes changed");
                }
                else
                    LogUtil.Log("CtiManager.AllFeatureCodes set: No changes");
            }
        }

        public virtual NightServiceModes CurrentNightMode
        {
            get
            {
                return curNightMode;
            }
        }

        /// <summary>
        /// The list is loaded lazily: a null or empty maskList triggers loadMaskList before the
        /// array copy is returned.
        /// </summary>
        public virtual PhoneMask[] PhoneMasks
        {
            get
            {
                // Check the local array
                if (maskList == null || maskList.Count == 0)
                    loadMaskList();

                return maskList.ToArray();
            }
            // The setter copies the supplied array into a new List, so later changes to the
            // caller's array do not affect maskList. This setter does not call saveSettings.
            set
            {
                maskList = new System.Collections.Generic.List<ElriNia.PhoneMask>(value);
            }
        }

        public virtual BlfGroupList BlfGroups
        {
            get
            {
                return settings.BlfGroups;
            }
            set
            {
                settings.BlfGroups = value;
                saveSettings();
            }
        }

        /// <summary>
        /// Works as an upsert keyed on UniqueID. An unknown ID appends the group object itself. A
        /// known ID keeps the stored object and copies over Name, DeviceNames and DidList, so
        /// references held elsewhere see the update. Exceptions are logged with a stack trace and
        /// not rethrown.
        /// </summary>
        public virtual void UpdateBlfGroup(BlfGroup group)
        {
            try
            {
                BlfGroup bGroup = settings.BlfGroups.Find(group.UniqueID);
                if (bGroup == null)
                {
                    settings.BlfGroups.Add(group);
                    LogUtil.Log("CtiManager.UpdateBlfGroup({0}/{1}) add group count = {2}", group.UniqueID, group.Name, settings.BlfGroups.Count);
                }
                else
                {
                    bGroup.Name = group.Name;
                    bGroup.DeviceNames = group.DeviceNames;
                    bGroup.DidList = group.DidList;
                    LogUtil.Log("CtiManager.UpdateBlfGroup({0}/{1}) Replace", group.UniqueID, bGroup.Name);
                }
                saveSettings();
            }
            catch (Exception ex)
            {
                LogUtil.Log("CtiManager.UpdateBlfGroup Error: {0}", ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// An unknown groupID does nothing, and saveSettings runs only when a group was actually
        /// removed.
        /// </summary>
        public virtual void RemoveBlfGroup(string groupID)
        {
            BlfGroup bGroup = settings.BlfGroups.Find(groupID);
            if (bGroup != null)
            {
                settings.BlfGroups.Remove(bGroup);
                LogUtil.Log("CtiManager.RemoveBlfGroup({0}/{1}) remaining count = {2}", groupID, bGroup.Name, settings.BlfGroups.Count);
                saveSettings();
            }
        }

        /// <summary>
        /// Like UpdateBlfGroup, but a group without an ID first gets a new GUID string, written
        /// back into the caller's object. Because the GUID is new, such a group is always appended.
        /// A group with an ID that is already present is merged into the stored one instead.
        /// </summary>
        public virtual void AddBlfGroup(BlfGroup group)
        {
            try
            {
                // Check for listed a new group with default id
                if (string.IsNullOrEmpty(group.UniqueID))
                    group.UniqueID = Guid.NewGuid().ToString();

                BlfGroup bGroup = settings.BlfGroups.Find(group.UniqueID);
                if (bGroup == null)
                {
                    settings.BlfGroups.Add(group);
                    LogUtil.Log("CtiManager.AddBlfGroup({0}/{1}) group count = {2}", group.UniqueID, group.Name, settings.BlfGroups.Count);
                }
                else
                {
                    bGroup.Name = group.Name;
                    bGroup.DeviceNames = group.DeviceNames;
                    bGroup.DidList = group.DidList;
                    LogUtil.Log("CtiManager.AddBlfGroup({0}/{1}) Replace", group.UniqueID, bGroup.Name);
                }
                saveSettings();
            }
            catch (Exception ex)
            {
                LogUtil.Log("CtiManager.AddBlfGroup Error: {0}", ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Descriptors are matched by Name, and only BlfLabel and BlfEnabled are copied. Names that
        /// are not in devDescriptorList are skipped silently. saveSettings runs once after the
        /// loop, even if nothing matched.
        /// </summary>
        public virtual void UpdateBlfInfo(DeviceDescriptorList blfList)
        {
            DeviceDescriptor deviceInfo;
            // Loop thru supplied device descriptors and update
            foreach (DeviceDescriptor dev in blfList)
            {
                deviceInfo = devDescriptorList.Find(dev.Name);
                if (deviceInfo != null)
                {
                    deviceInfo.BlfLabel = dev.BlfLabel;
                    deviceInfo.BlfEnabled = dev.BlfEnabled;
                }
            }
            saveSettings();
        }

        /// <summary>
        /// Looks up the descriptor by device name. An unknown name changes nothing and skips
        /// saveSettings.
        /// </summary>
        public virtual void SetBlfLabel(string deviceName, string label)
        {
            DeviceDescriptor deviceInfo = devDescriptorList.Find(deviceName);
            if (deviceInfo != null)
            {
                deviceInfo.BlfLabel = label;
                saveSettings();
            }
        }

        /// <summary>
        /// Enabling puts the device into the BLF_TRUNKS group for trunks, or BLF_ALL for everything
        /// else, but only if that group exists and does not already list the name. Disabling clears
        /// the flag but leaves the name in any groups. saveSettings at the end runs even when
        /// deviceName is unknown.
        /// </summary>
        public virtual void SetBlfAllowed(string deviceName, bool enabled)
        {
            DeviceDescriptor deviceInfo = devDescriptorList.Find(deviceName);
            if (deviceInfo != null)
            {
                deviceInfo.BlfEnabled = enabled;
                // When enabling, add the device to the appropriate group list
                if (enabled)
                {
                    BlfGroup grp;
                    if (deviceInfo.DeviceType == DeviceTypes.Trunk)
                        grp = settings.BlfGroups.FindByName(CtiManager.BLF_TRUNKS);
                    else
                        grp = settings.BlfGroups.FindByName(CtiManager.BLF_ALL);

                    if (grp != null && !grp.DeviceNames.Contains(deviceName))
                        grp.DeviceNames.Add(deviceName);
                }
                // Force a hide event for the device
                SelteLioDevice dev = devList.Find(deviceInfo.ID);
                // The hide event is queued whether BLF was enabled or disabled, and only for CALTETIX
                // and Cisco devices. Other device types get no event.
                if (dev is CALTETIXDevice)
                    ((CALTETIXDevice)dev).QueueEvent(new DevEventArgs(dev, DevEventType.DevChange, new DeviceChangeArgs(deviceInfo, CtiManager.BLF_HIDE)));
                else if (dev is CiscoDevice)
                    ((CiscoDevice)dev).QueueEvent(new DevEventArgs(dev, DevEventType.DevChange, new DeviceChangeArgs(deviceInfo, CtiManager.BLF_HIDE)));
            }
            saveSettings();
        }

        /// <summary>
        /// The getter hands back the live list reference taken under userLock, not a copy, so
        /// callers enumerate it outside the lock.
        /// </summary>
        public virtual CtiUserList Users
        {
            get
            {
                CtiUserList rtnList;
                lock (userLock)
                {
                    rtnList = userList;
                }
                return rtnList;
            }
            // The whole replacement runs under userLock: swap the list, remove duplicates, bind
            // users to devices, then SaveUsers. A null value is logged and ignored, so the old
            // list stays.
            set
            {
                lock (userLock)
                {
                    if (value != null)
                    {
                        LogUtil.Log("CtiManager.Users set CtiUserList with count {0}", value.Count);
                        userList = value;
                        // Clean up user table
                        RemoveDuplicateUsers();
                        // Assign users to a device object using login ID
                        SelteLioDevice dev;
                        // Each user is bound to the device whose number equals the user's Name,
                        // for example user "201" goes to device number 201. Users with no matching
                        // device are left unbound, and devices with no matching user keep their
                        // previous CurrentUser.
                        foreach (CtiUser usr in userList)
                        {
                            dev = devList.FindByNumber(usr.Name);
                            if (dev != null)
                                dev.CurrentUser = usr;
                        }
                        SaveUsers();
                    }
                    else
                        LogUtil.Log("CtiManager.Users set CtiUserList:  Ignore NULL pointer");
                }
            }
        }

        /// <summary>
        /// Updating and adding share one path: both end up in ProcessUserChange.
        /// </summary>
        public virtual void UpdateUser(CtiUser user)
        {
            AddUser(user);
        }

        /// <summary>
        /// An unknown userID is ignored. Only a user found by ID is passed to ProcessUserDelete.
        /// </summary>
        public virtual void RemoveUser(string userID)
        {
            CtiUser user = userList.FindById(userID);
            if (user != null)
                ProcessUserDelete(user);
        }

        public virtual void AddUser(CtiUser user)
        {
            ProcessUserChange(user);
        }

        /// <summary>
        /// When there are no mobility listeners, nothing is queued. Otherwise the state is passed
        /// to MobilityChangedCallback on a pool thread.
        /// </summary>
        public virtual void MobilityLicenseChanged(MobilePresenceState state)
        {
            if (_MobilityChanged.Count > 0)
                ThreadPool.QueueUserWorkItem(new WaitCallback(MobilityChangedCallback), state);
        }

        public virtual void setupDialOptions(string number)
        {
        }
        /// <summary>
        /// Two sync paths. When the first device is a CygnusDevice, devDescriptorList is rebuilt
        /// from that primary device's button lamps and then SyncDevices runs. Otherwise SyncDevices
        /// runs only if InitTapi succeeds.
        /// </summary>
        public void SynchronizeDevices()
        {
            LogUtil.Log("CtiManager.SynchronizeDevices");
            // Cygnus SDK NG may share co lines, need different code path
            if (devList.Count > 0 && (devList[0] is CygnusDevice))
            {
                CygnusDevice primeDev = (CygnusDevice)devList[0];
                // Button info is fetched first so that m_lamps reflects the current keys before
                // descriptors are rebuilt.
                primeDev.FetchButtonInfo();

                // Update the device descriptor list from the primary device
                devDescriptorList.Clear();
                // The primary device's own descriptor is always the first entry after the clear.
                devDescriptorList.Add(primeDev.Descriptor);

                DeviceDescriptor dev;
                // Every lamp key except Extension and H323 becomes a descriptor, keyed by
                // KeyNumber.
                for (int i = 0; i < primeDev.m_lamps.Count; i++)
                {
                    // Don't retain these key types
                    if (primeDev.m_lamps[i].KeyType != DeviceTypes.Extension && (int)primeDev.m_lamps[i].KeyType != (int)DeviceTypes.H323)
                    {
                        // Find existing info or add new
                        dev = devDescriptorList.Find(primeDev.m_lamps[i].KeyNumber);
                        // Because the list was just cleared, Find can only match the primary
                        // descriptor or a key already added earlier in this loop. A repeated
                        // KeyNumber therefore updates one entry instead of adding two.
                        if (dev == null)
                        {
                            dev = new DeviceDescriptor();
                            dev.ID = primeDev.m_lamps[i].KeyNumber;
                            devDescriptorList.Add(dev);
                        }

                        // Assign parameters
                        dev.Number = primeDev.m_lamps[i].Description;
                        // Type prefixes are stripped from the lamp description: "CO12" becomes
                        // "12", "VE5" becomes "5" and "EXT201" becomes "201". Other text is kept
                        // whole.
                        if (dev.Number.StartsWith("CO") || dev.Number.StartsWith("VE"))
                            dev.Number = dev.Number.Substring(2);
                        else if (dev.Number.StartsWith("EXT"))
                            dev.Number = dev.Number.Substring(3);

                        dev.DeviceType = primeDev.m_lamps[i].KeyType;
                        // The display name is the key type followed by the number, for example
                        // "Trunk 12" for a trunk key whose description was "CO12".
                        dev.Name = dev.DeviceType.ToString() + " " + dev.Number;
                        // Lamp patterns map to device states. Off, Disabled, Flashing and Pending
                        // become Busy. Winking becomes OnRedLamp, Steady becomes Ringing and Wink
                        // becomes Flashing. Flash depends on colour: 0x8000 gives OnRedLamp and
                        // any other colour gives OnGreenLamp. A pattern not listed leaves
                        // CurrentState unchanged.
                        switch (primeDev.m_lamps[i].Pattern)
                        {
                            case LampPattern.Off:
                                dev.CurrentState = DeviceStates.Busy;
                                break;
                            case LampPattern.Winking:
                                // Prime device lamp assumed to be color 8000 (Red)
                                dev.CurrentState = DeviceStates.OnRedLamp;
                                break;
                            case LampPattern.Steady:
                                dev.CurrentState = DeviceStates.Ringing;
                                break;
                            case LampPattern.Disabled:
                                dev.CurrentState = DeviceStates.Busy;
                                break;
                            case LampPattern.Flash:
                                if ((int)primeDev.m_lamps[i].Color == 0x8000)
                                    dev.CurrentState = DeviceStates.OnRedLamp;
                                else
                                    dev.CurrentState = DeviceStates.OnGreenLamp;
                                break;
                            case LampPattern.Flashing:
                                dev.CurrentState = DeviceStates.Busy;
                                break;
                            case LampPattern.Pending:
                                dev.CurrentState = DeviceStates.Busy;
                                break;
                            case LampPattern.Wink:
                                dev.CurrentState = DeviceStates.Flashing;
                                break;
                        } // switch (primeDev.m_lamps[i].Pattern)
                        log("CtiManager.SynchronizeDevices Update Device Descriptor for " + dev.Name);
                    } // if (primeDev.m_lamps[i].KeyType != DeviceTypes.Station && primeDev.m_lamps[i].KeyType != DeviceTypes.H323)
                } // for (int i = 0; i < primeDev.m_lamps.Count; i++)
                // SyncDevices runs only after the descriptor list has been fully rebuilt.
                SyncDevices();
            }
            else
            {
                if (InitTapi())
                    SyncDevices();
            }
        }

        /// <summary>
        /// A public wrapper, so callers outside the class can trigger saveSettings.
        /// </summary>
        public void SaveSettings()
        {
            saveSettings();
        }

        // Store/retrieve user voice services properties
        public void SaveUserSettings(string userName, string xmlData)
        {
            this.SaveUserSettings(userName, UserMode.Standard, xmlData);
        }

        /// <summary>
        /// The file goes to appPath\Users\&lt;userName&gt;.xml, or into the ASST_DIR subfolder for
        /// Assistant mode, and folders are created as needed. Every failure is swallowed, so the
        /// caller gets no signal that the write did not happen.
        /// </summary>
        public void SaveUserSettings(string userName, UserMode mode, string xmlData)
        {
            string userDir = appPath + @"\Users";
            try
            {
                if (!Directory.Exists(userDir))
                    Directory.CreateDirectory(userDir);

                if (mode == UserMode.Assistant)
                {
                    userDir += @"\";
                    userDir += ASST_DIR;
                    if (!Directory.Exists(userDir))
                        Directory.CreateDirectory(userDir);
                }
                string baseDir = userDir;
                userDir = userDir + @"\" + userName + ".xml";
                // The combined path must resolve inside the users folder. A name such as
                // "..\other" resolves outside it, so the method returns without writing anything.
                if (!IsPathUnder(baseDir, userDir))
                    return;
                // Delete and recreate file
                try { if (File.Exists(userDir)) File.Delete(userDir); }
                catch { }
                StreamWriter sw = File.CreateText(userDir);
                sw.Write(xmlData);
                sw.Flush();
                sw.Close();
            }
            catch
            { }
        }

        public string LoadUserSettings(string userName)
        {
            return this.LoadUserSettings(userName, UserMode.Standard);
        }

        /// <summary>
        /// Reads from the same layout as SaveUserSettings, using the literal "Assistant" folder for
        /// Assistant mode. Returns an empty string when the path falls outside the folder, the file
        /// is missing, or reading throws.
        /// </summary>
        public string LoadUserSettings(string userName, UserMode mode)
        {
            string retData = string.Empty;

            string userFile = appPath + @"\Users\";
            if (mode == UserMode.Assistant)
                userFile += @"Assistant\";
            string baseDir = userFile;
            userFile = userFile + userName + ".xml";
            try
            {
                if (IsPathUnder(baseDir, userFile) && File.Exists(userFile))
                {
                    StreamReader sr = new StreamReader(userFile);
                    retData = sr.ReadToEnd();
                    sr.Close();
                    sr = null;
                }
            }
            catch
            { }
            // Return to requestor
            return retData;
        }

        /// <summary>
        /// Both paths are made full, and the folder gets exactly one trailing separator. This keeps
        /// a sibling such as "C:\App\UsersOld\a.xml" from matching the folder "C:\App\Users". The
        /// comparison is ordinal and ignores case.
        /// </summary>
        private static bool IsPathUnder(string folder, string file)
        {
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(file);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        
        public CtiUser GetUser(string userID, LicenseMode mode)
        {
            // Only non-CALTETIX PBXs create unknown users on the fly, using the ID as both name and
            // unique ID. On CALTETIX an unknown ID returns null. The mode is only logged, and the new
            // user is added to the list but not saved here.
            lock (userLock)
            {
                CtiUser retUser = userList.Find(userID);
                if (retUser == null && (currentPbx != PbxType.CALTETIX))
                {
                    // This is the Cyg NG environment where ID=device number
                    LogUtil.Log("CtiManager.GetUser adding account for {0} with mode {1}", userID, mode);
                    retUser = new CtiUser();
                    retUser.Name = userID;
                    retUser.UniqueID = userID;
                    userList.Add(retUser);
                }
                return retUser;
            }
        }

        /// <summary>
        /// This flag and the two after it skip saveSettings. Each setter writes one key straight
        /// into the Settings section of the SETTINGS_FILE_NAME INI file under appPath.
        /// </summary>
        public bool AttendantCanEdit
        {
            get
            {
                return attdEdit;
            }
            set
            {
                attdEdit = value;
                LogUtil.Log("CtiManager.AttendantCanEdit = {0}", attdEdit);
                string fName = Path.Combine(appPath, SETTINGS_FILE_NAME);
                IniFile setini = new IniFile(fName);
                setini.WriteString("Settings", "AttendantEdit", attdEdit.ToString());
            }
        }

        public bool AttendantCanEditPresence
        {
            get
            {
                return attdEditPresence;
            }
            set
            {
                attdEditPresence = value;
                LogUtil.Log("CtiManager.AttendantCanEditPresence = {0}", attdEditPresence);
                string fName = Path.Combine(appPath, SETTINGS_FILE_NAME);
                IniFile setini = new IniFile(fName);
                setini.WriteString("Settings", "AttendantEditPresence", attdEditPresence.ToString());
            }
        }

        public bool AllCanEdit
        {
            get
            {
                return allEdit;
            }
            set
            {
                allEdit = value;
                LogUtil.Log("CtiManager.AllCanEdit = {0}", allEdit);
                string fName = Path.Combine(appPath, SETTINGS_FILE_NAME);
                IniFile setini = new IniFile(fName);
                setini.WriteString("Settings", "AllUserEdit", allEdit.ToString());
            }
        }

        // Attendant removed from queue, return info
        public void SendEventAck(EventSink sink)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(AckProc), sink);
        }

        /// <summary>
        /// Each work item sleeps 100 ms before calling Acknowledge. A bad cast or a failing
        /// Acknowledge is swallowed.
        /// </summary>
        internal void AckProc(object state)
        {
            try
            {
                // Rate Limit to 10 transaction per second
                Thread.Sleep(100);

                EventSink eSink = (EventSink)state;
                eSink.Acknowledge();
            }
            catch
            { }
        }

        // Standard/Extended Function Calls moved from ElriNiaManager
        public virtual UdpEventSource CreateMonitorSurrogate(Guid id, IPEndPoint remote)
        {
            log("CreateMonitorSurrogate for " + remote.ToString());
            UdpEventSource retVal = udpSender.Sources.Find(id);
            if (retVal == null)
            {
                retVal = new UdpEventSource(id, remote);
                udpSender.AddSource(retVal);
            }
            return retVal;
        }

        public virtual bool SendNotify(Guid id, IPEndPoint receiver)
        {
            LogUtil.Log("Send Event Notify to " + receiver.ToString());
            return udpSender.SendNotify(id, receiver);
        }

        /// <summary>
        /// Returns null when no device maps to the trunk or when the lookup throws, with both cases
        /// logged.
        /// </summary>
        public virtual CallDescriptor GetActiveTrunkCall(int trunk)
        {
            CallDescriptor retVal = null;
            try
            {
                SelteLioDevice dev = FindDeviceForTrunk(trunk);
                if (dev != null)
                {
                    retVal = dev.ActiveCall;
                }
                else
                    log("GetActiveTrunkCall:  Unable to find device for trunk " + trunk.ToString());
            }
            catch (Exception ex)
            {
                log("CtiManager.GetActiveTrunkCall Error: " + ex.Message);
            }
            return retVal;
        }

        /// <summary>
        /// FindDeviceForTrunk's result is used as a CALTETIXDevice here. False means no device, no
        /// active call to park, or an exception.
        /// </summary>
        public virtual bool SetTrunkAsParked(int trunk, string orbit)
        {
            bool retval = false;
            try
            {
                CALTETIXDevice dev = FindDeviceForTrunk(trunk);
                if (dev != null)
                {
                    retval = dev.SetParked(orbit);
                    if (retval)
                        log(string.Format("SetTrunkAsParked succeeded on trunk {0}", trunk));
                    else
                        log(string.Format("SetTrunkAsParked:  Trunk {0} has no active call", trunk));
                }
                else
                    log("SetTrunkAsParked:  Unable to find device for trunk " + trunk.ToString());
            }
            catch (Exception ex)
            {
                log("CtiManager.SetTrunkAsParked Error: " + ex.Message);
            }
            return retval;
        }

        /// <summary>
        /// Every device in devList gets a BLF-only monitor for this surrogate. False means the
        /// surrogate is unknown, or an exception stopped the loop part-way, leaving earlier devices
        /// monitored.
        /// </summary>
        public virtual bool MonitorAllDevices(Guid monId)
        {
            try
            {
                UdpEventSource sender = udpSender.Sources.Find(monId);
                if (sender != null)
                {
                    foreach (SelteLioDevice dev in devList)
                        dev.AddBlfMonitor(sender);
                    return true;
                }
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// The return value reports whether the surrogate exists, not whether the device does: an
        /// unknown deviceId is logged and still returns true. blfOnly picks AddBlfMonitor;
        /// otherwise the full AddMonitor is used.
        /// </summary>
        public virtual bool MonitorDevice(Guid monId, int deviceId, bool blfOnly)
        {
            try
            {
                UdpEventSource sender = udpSender.Sources.Find(monId);
                if (sender != null)
                {
                    // Device Specific Event Request
                    SelteLioDevice dev = devList.Find(deviceId);
                    if (dev != null)
                    {
                        if (blfOnly)
                            dev.AddBlfMonitor(sender);
                        else
                        {
                            LogUtil.Log("Adding Monitor for " + dev.Descriptor.Number);
                            dev.AddMonitor(sender);
                        }
                    }
                    else
                        LogUtil.Log("No device found for " + deviceId.ToString());
                    return true;
                }
                else
                    LogUtil.Log("No surrogate for " + monId.ToString());
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// The counterpart of MonitorDevice. Unknown surrogates or devices, and any exceptions, are
        /// ignored.
        /// </summary>
        public virtual void ReleaseMonitor(Guid monId, int deviceId, bool blfOnly)
        {
            try
            {
                UdpEventSource sender = udpSender.Sources.Find(monId);
                if (sender != null)
                {
                    // Release specific device
                    SelteLioDevice dev = devList.Find(deviceId);
                    if (dev != null)
                    {
                        if (blfOnly)
                            dev.RemoveBlfMonitor(sender);
                        else
                            dev.RemoveMonitor(sender);
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Only BLF monitors are removed from every device. Full monitors added through
        /// MonitorDevice with blfOnly false stay until ReleaseMonitor removes them.
        /// </summary>
        public virtual void ReleaseAllDevices(Guid monId)
        {
            try
            {
                UdpEventSource sender = udpSender.Sources.Find(monId);
                if (sender != null)
                {
                    // Release All devices
                    foreach (SelteLioDevice dev in devList)
                        dev.RemoveBlfMonitor(sender);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// The lookup here only feeds the log line. RemoveSource is called for monId whether or not
        /// it was found.
        /// </summary>
        public virtual void ReleaseSurrogate(Guid monId)
        {
            UdpEventSource sender = udpSender.Sources.Find(monId);
            if (sender != null)
                LogUtil.Log("CtiManager.ReleaseSurrogate for {0}", sender.ToString());
            udpSender.RemoveSource(monId);
        }

        public string GetE911Wording()
        {
            return E911Wording;
        }

        public string GetE911MoreInfo()
        {
            return E911MoreInfo;
        }

        public int GetLastErrorCode()
        {
            return lastError;
        }

        public string GetVersion()
        {
            return Application.ProductVersion;
        }

        public void Close()
        {
            Shutdown();
        }

        /// <summary>
        /// Only the first device is checked. The result is null when the list is empty or that
        /// device does not implement ICollaboration.
        /// </summary>
        public virtual ICollaboration GetCollaboration()
        {
            ICollaboration retVal = null;
            if (devList.Count > 0 && (devList[0] is ICollaboration))
                retVal = (ICollaboration)devList[0];

            return retVal;
        }

        // Configuration (Endpoints, Settings)
        public virtual CygSettings CygnusSettings
        {
            get
            {
                return cygnusSettings;
            }
            set
            {
                try
                {
                    bool refreshNames = false;
                    // Cygnus SDK in use?
                    if (cygnusCommon != null)
                    {
                        // Settings were initialized?
                        if (cygnusSettings == null)
                        {
                            // set to GUI supplied wants refresh of the names, login, etc.
                            if (value != null)
                                refreshNames = true;
                        }
                        else
                        {
                            // Check for change in OM credentials and XML port
                            if (value != null)
                            {
                                // If different credentials, setup for names to be refetched
                                if (cygnusSettings.OMUser != value.OMUser || cygnusSettings.OMPassword != value.OMPassword)
                                    refreshNames = true;
								else if (currentPbx == PbxType.CALTETIX && xmlPort != cygnusSettings.XmlPort)
								{
									// If different XML port - refetch names
									xmlPort = cygnusSettings.XmlPort;
									refreshNames = true;
								}
                                else
                                    LogUtil.Log("CtiManager.CygnusSettings:  Don't fetch new names with user {0}", value.OMUser);
                            }
                        }
                    }
                    else
                    {
                        // Without the Cygnus SDK, a new XmlPort updates xmlPort and clears
                        // xpWrapper. It also writes the port into SvcConfig.ini next to the
                        // running assembly, but only if that file already exists.
                        if (xmlPort != value.XmlPort)
                        {
                            Assembly a = Assembly.GetExecutingAssembly();
                            FileInfo fi = new FileInfo(a.Location);
                            string iniName = Path.Combine(fi.Directory.FullName, "SvcConfig.ini");
                            xmlPort = value.XmlPort;
                            xpWrapper = null;
                            if (File.Exists(iniName))
                            {
                                IniFile ini = new IniFile(iniName);
                                ini.WriteString("Connection", "XmlPort", xmlPort.ToString());
                            }
                            log(string.Format("CtiManager.CygnusSettings: Update XML Port={0}", xmlPort));
                        }
                    }
                    // Update the internal settings
                    cygnusSettings = value;
                    // Additional step for TSP
                    if (cygnusSettings != null)
                    {
                        // An empty ServerIP is filled from GetPbxIp before it is logged.
                        // FetchExtensionNames runs only after the new settings are in place, so it
                        // sees the updated values. Any exception in the setter is swallowed.
                        if (string.IsNullOrEmpty(cygnusSettings.ServerIP))
                            cygnusSettings.ServerIP = GetPbxIp();
                        log("CtiManager.CygnusSettings: PBX IP = " + cygnusSettings.ServerIP);
                        if (refreshNames)
                        {
                            LogUtil.Log("CtiManager.CygnusSettings Set:  Force Refresh of extension names");
                            FetchExtensionNames();
                        }
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// The getter returns the verbose field, and the setter goes through SetTraceLogging rather
        /// than assigning the field directly.
        /// </summary>
        public virtual bool TraceLogging
        {
            get
            {
                return verbose;
            }
            set
            {
                SetTraceLogging(value);
            }
        }

        public virtual int CountryCode
        {
            get
            {
                return countryCode;
            }
        }

        /// <summary>
        /// Returns the live settings object. Changes made through it are not followed by a
        /// saveSettings call here.
        /// </summary>
        public virtual ConfigSettings CurrentSettings
        {
            get
            {
                return settings;
            }
        }

        // E911 support
        public static string E911Wording
        {
            get
            {
                if (string.IsNullOrEmpty(E911text) && cygnusCommon != null)
                    cygnusCommon.GetE911DialogWording(out E911text, out E911more);
                return E911text;
            }
        }

        public static string E911MoreInfo
        {
            get
            {
                return E911more;
            }
        }

        /// <summary>
        /// Returns the license status of certain service codes, including the Integrated Messaging ("Voice Over") code
        /// </summary>
        public virtual bool LoadServiceCodes()
        {
            bool retVal = false;
            // CALTETIX reads the codes over XML, and every other PBX goes through OM.
            if (currentPbx == PbxType.CALTETIX)
                retVal = XmlGetServiceCodes();
            else
                retVal = this.LoadOMCodes();
            return retVal;
        }

        /// <summary>
        /// om is created on first use, and locking on it means only one InitOM/LoadOM sequence runs
        /// at a time. False means InitOM failed, LoadOM returned false, or an exception was logged.
        /// </summary>
        public virtual bool LoadOMCodes()
        {
            bool retVal = false;
            try
            {
                if (om == null)
                    om = new OMLib();

                lock (om)
                {
                    if (InitOM())
                        retVal = LoadOM();
                }
            }
            catch (Exception ex)
            {
                log("CtiManager.LoadOMCodes Error: " + ex.Message);
            }
            return retVal;
        }
        #endregion

        #region ICtiManager operations
        /// <summary>
        /// The TAPI phone object and the descriptor list are handed to phMon before Start, so the
        /// monitor begins with current references.
        /// </summary>
        public void PhoneMonitorStart()
        {
            phMon.TapiPhone = tapiPhone;
            phMon.Phones = phoneDescList;
            phMon.Start();
        }

        public void PhoneMonitorStop()
        {
            phMon.Stop();
        }

        /// <summary>
        /// Only devices of type Extension found by number are forwarded. Trunks, unknown numbers
        /// and exceptions return false.
        /// </summary>
        public virtual bool SetForward(string ext, string dest, ForwardModes mode)
        {
            bool retVal = false;
            try
            {
                LogUtil.Log("CtiManager.SetForward {0} to {1} for mode {2}",ext, dest, mode);
                SelteLioDevice dev = devList.FindByNumber(ext);
                if (dev != null && dev.Descriptor.DeviceType == DeviceTypes.Extension)
                {
                    retVal = dev.setForward(dest, mode);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("SetForward Error: {0}", ex.Message);
            }
            return retVal;
        }

        /// <summary>
        /// The return value is true once VmProcessGreetingChange has been queued on the pool. It
        /// does not report whether the greeting change itself succeeds.
        /// </summary>
        public virtual bool SetVmGreeting(VmGreetingArgs vmInfo)
        {
            bool retVal = false;
            try
            {
                LogUtil.Log("CtiManager.SetVmGreeting for {0} to {1}",vmInfo.Extension, vmInfo.GreetingNumber);
                SelteLioDevice dev = devList.FindByNumber(vmInfo.Extension);
                // Only CALTETIX extensions with voicemail available are handled. An empty Mailbox
                // defaults to the extension, which changes the caller's args.
                if (dev != null && dev.Descriptor.DeviceType == DeviceTypes.Extension && (dev is CALTETIXDevice))
                {
                    CALTETIXDevice caltetixDev = dev as CALTETIXDevice;
                    if (caltetixDev.VmIsAvailable)
					{
						if (string.IsNullOrEmpty(vmInfo.Mailbox))
							vmInfo.Mailbox = vmInfo.Extension;
                        retVal = ThreadPool.QueueUserWorkItem(new WaitCallback(caltetixDev.VmProcessGreetingChange), vmInfo);
					}
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("CtiManager.SetVmGreeting Error: {0}", ex.Message);
            }
            return retVal;
        }

		public MobilePresenceState GetMobilePresenceState()
		{
			return presenceLicenseStatus;
		}

		/// <summary>
		/// A new PbxLicenseClient is built from ServerIP and LicensePort on each call. Any failure,
		/// including cygnusSettings being null, is logged and returns an empty string.
		/// </summary>
		public string GetPbxKey()
		{
			string retVal = string.Empty;
			try
			{
				PbxLicenseClient plc = new PbxLicenseClient(cygnusSettings.ServerIP, cygnusSettings.LicensePort);
				retVal = plc.GetPbxHardwareKey();
			}
			catch (Exception ex)
			{
				LogUtil.Log("CtiManager.GetPbxKey Error: {0}", ex.Message);
			}
			return retVal;
		}
        #endregion

        #region ICtiManager callbacks
        private static void OnPhoneCreate(int deviceId)
        {
        }

        // Forward Tapi Phone Object callback to internal listener
        private static void phMon_OnPhoneStateChanged(PhoneDescriptor phone)
        {
            // Phone state changes are queued to PhoneStateCallback only when listeners exist, so
            // the TAPI callback thread returns quickly.
            if (_PhoneStateChanged.Count > 0)
                ThreadPool.QueueUserWorkItem(new WaitCallback(PhoneStateCallback), phone);
        }
        #endregion

        #region CTiManager internal callbacks
        /// <summary>
        /// lastServiceStateEvent is updated on every call, whatever the state. The 30-second gap is
        /// therefore measured from the last event of any kind.
        /// </summary>
        internal static void OnServiceStateChanged(SelteLioDevice dev, LineStates state)
        {
            // Throttle load to 1 per 30 seconds
            TimeSpan delta = DateTime.Now.Subtract(lastServiceStateEvent);
            lastServiceStateEvent = DateTime.Now;
            // Worked example: events at 0 s, 20 s and then Connected at 45 s give a gap of 25 s,
            // so no refresh happens. A Connected event 31 s after the previous one queues
            // RefreshLicenses, unless the Shared_Recognizer flag is set in sharedLicenses.
            if (state == LineStates.Connected && delta.TotalSeconds > 30)
            {
                // See if we need to check licenses (standalone calls to recongizer, etc.)
                if ((sharedLicenses & LicenseMode.Shared_Recognizer) == 0)
                {
                    log("CtiManager.OnServiceStateChanged: Refresh Licenses");
                    ThreadPool.QueueUserWorkItem(new WaitCallback(RefreshLicenses), null);
                }
                else
                    log("CtiManager.OnServiceStateChanged: Skip license check with shared licenses = " + sharedLicenses);
            }
        }

        /// <summary>
        /// Runs on a pool thread and ignores its state argument.
        /// </summary>
        private static void RefreshLicenses(object state)
        {
            // Enable Unified Call - Using Service Related Licensing
            CheckLicenses();
        }
        #endregion

        // Mandatory ElriNia Extension Functions
        public virtual PhoneMsgList PhoneMessageTemplates
        {
            get
            {
                return definedTemplates.Messages;
            }

            // The setter replaces the messages on definedTemplates and calls saveTemplates, not
            // saveSettings.
            set
            {
                definedTemplates.Messages = value;
                saveTemplates();
            }
        }
    }
}
