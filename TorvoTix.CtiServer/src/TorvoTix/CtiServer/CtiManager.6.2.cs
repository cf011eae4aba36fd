/*
 * Handles the client-facing operations of the CTI manager: opening and closing phone devices on
 * behalf of named applications, persisting service settings, BLF groups and user profiles, and
 * attaching remote UDP monitors to device events. Device access goes through devList and
 * devDescriptorList. CALTETIX and Cisco devices track a single owner name, while Cygnus devices
 * build their descriptors from lamp data on first open and are reference-counted through
 * OwnerCount. Most setters write into the shared static settings object and then call
 * saveSettings, but the attendant edit flags go straight to the INI settings file. User profile
 * changes run under userLock and are announced through thread-pool callbacks, and per-user XML
 * settings are stored under appPath\Users and kept inside that folder. A monitor must first be
 * registered with CreateMonitorSurrogate before MonitorDevice or MonitorAllDevices can attach it.
 */
using System;
using System.Runtime.Remoting;
using System.Net;
using System.Threading;
using System.IO;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;

using BraviRia;

using TorvoTix.UdpEvent;

using MimeVio;

using Localization;

namespace TorvoTix.CtiServer
{
    public partial class CtiManager : MarshalByRefObject, ElriNia.ICtiManager, ElriNia.ElriNiaManager, ElriNia.IPhoneMsgServer, ElriNia.IProfilesManager
    {
		#region virtual methods
		/// <summary>
		/// Returns the device for deviceID, ready for use by appName. It returns null when the
		/// device is unknown, when the manager is not ready, when another application owns the
		/// device, or when a Cygnus open fails. Owner names are compared case-insensitively, and
		/// any application whose name contains "outlook" may share a device without taking
		/// ownership. For example, with owner "Dialer", appName "Outlook Add-in" is allowed and the
		/// owner stays "Dialer", while appName "Recorder" is refused.
		/// </summary>
		public virtual ElriNia.SelteLioDevice OpenDevice(int deviceID, string appName)
		{
            ElriNia.SelteLioDevice retDev = devList.Find(deviceID);
			// Stays true for Cygnus devices, so every Cygnus open overwrites the owner with the
			// latest appName.
			bool canSetOwner = true;
			if(retDev != null)
			{
                if (retDev is CygnusDevice)
                {
                    // NOTE: Cygnus implementation can support multiple opens of the HID.TDD
                    //       Don't attempt to validate client.
                }
                else
                {
                    // The ready check applies only to non-Cygnus devices, so a Cygnus device can
                    // be opened before the manager reports ready.
                    if (!ready)
                    {
                        LogUtil.Log("CtiManager.OpenDevice{0}:  Refuse open with not ready", retDev.Descriptor.Number);
                        return null;
                    }
                    // Outlook clients never become the owner, so they cannot lock other
                    // applications out of the device.
                    canSetOwner = !appName.ToLower().Contains("outlook");
                    if (!String.IsNullOrEmpty(retDev.Descriptor.Owner))
                    {
                        // The comparison ignores case, so the current owner reopening under
                        // different casing is accepted and re-claims the device.
                        if (String.Compare(retDev.Descriptor.Owner, appName, true) != 0)
                        {
                            if (appName.ToLower().Contains("outlook") || retDev.Descriptor.Owner.ToLower().Contains("outlook"))
                            {
                                LogUtil.Log("CtiManager.OpenDevice({0}):  allow open for client {1} with current owner {2}", retDev.Descriptor.Number, appName, retDev.Descriptor.Owner);
                            }
                            else
                            {
                                LogUtil.Log("CtiManager.OpenDevice({0}):  Refuse open for client {1} with current owner {2}", retDev.Descriptor.Number, appName, retDev.Descriptor.Owner);
                                return null;
                            }
                        }

                        // Reached only when an owner already exists: a re-open of an owned
                        // CALTETIX device refreshes its lastContact time.
                        if (retDev is CALTETIXDevice)
                        {
                            ((CALTETIXDevice)retDev).lastContact = DateTime.Now;
                        }
                    }
                }
				// For a device the caller already owns, this rewrites the same name, possibly with
				// the caller's casing.
				if(canSetOwner)
				{
					retDev.Descriptor.Owner = appName;
                    LogUtil.Log("CtiManager.OpenDevice({0}):  Set owner {1}", retDev.Descriptor.Number, appName);
				}
				else
				{
                    LogUtil.Log("CtiManager.OpenDevice({0}):  Skip set owner {1}", retDev.Descriptor.Number, appName);
				}
                // IsOpen is the only per-type open state for CALTETIX and Cisco devices; Cygnus
                // devices instead count their opens below.
                if (retDev is CALTETIXDevice)
				{
                    ((CALTETIXDevice)retDev).IsOpen = true;
				}
                else if(retDev is CiscoDevice)
				{
                    ((CiscoDevice)retDev).IsOpen = true;
                }
                else if (retDev is CygnusDevice)
                {
                    CygnusDevice dev = (CygnusDevice)retDev;
                    LogUtil.Log("CtiManager.OpenDevice:  Wait for OpenLock for Application {0}", appName);
                    // OpenLock serializes Cygnus opens. Only the first caller runs dev.Open and
                    // creates the descriptors; later callers wait, find IsOpen true and just raise
                    // OwnerCount.
                    lock (OpenLock)
                    {
                        LogUtil.Log("CtiManager.OpenDevice:  Check open status for Application {0}", appName);
                        bool locatedDevice = dev.IsOpen;
                        if (!locatedDevice)
                        {
                            LogUtil.Log("CtiManager.OpenDevice:  Attempting open for Application {0}", appName);
                            locatedDevice = dev.Open(cygnusSettings);
                            if (locatedDevice)
                            {
                                if (cygnusSettings.DssModule)
                                {
                                    LogUtil.Log("CtiManager.OpenDevice:  Wait for Dss lamp definitions");
                                    // Polls up to 10 times at 500 ms, so it waits at most about 5
                                    // seconds. Once more than 40 lamps are present, it waits one
                                    // extra 500 ms and stops; if the count passes 40 at the third
                                    // check, the total wait is 2 seconds.
                                    for (int i = 10; i > 0; i--)
                                    {
                                        Thread.Sleep(500);
                                        if (dev.m_lamps.Count > 40)
                                        {
                                            Thread.Sleep(500);
                                            break;
                                        }
                                    }
                                }
                                for (int i = 0; i < dev.m_lamps.Count; i++)
                                {
                                    ElriNia.KeyLamp lamp = dev.m_lamps[i];
                                    // Line and assist appearances get no descriptors, and neither
                                    // do park orbits below. Every other key becomes a descriptor
                                    // keyed by KeyNumber, unless one with that id already exists,
                                    // in which case it is left untouched.
                                    if (lamp.KeyType != ElriNia.DeviceTypes.LineAppearance &&
                                        lamp.KeyType != ElriNia.DeviceTypes.AssistAppearance
                                        )
                                    {
                                        if (lamp.KeyType == ElriNia.DeviceTypes.ParkOrbit)
                                        {
                                            LogUtil.Log("OpenDevice:  Don't create descriptor for Park Orbit {0}", lamp.Description);
                                        }
                                        else
                                        {
                                            ElriNia.DeviceDescriptor desc = devDescriptorList.Find(lamp.KeyNumber);
                                            if (desc == null)
                                            {
                                                desc = new ElriNia.DeviceDescriptor();
                                                desc.ID = lamp.KeyNumber;
                                                desc.Number = lamp.Description;
                                                // Strips the prefix from the lamp description:
                                                // "CO12" becomes "12", "VE5" becomes "5" and
                                                // "EXT045" becomes "045".
                                                if (desc.Number.StartsWith("CO") || desc.Number.StartsWith("VE"))
                                                {
                                                    desc.Number = desc.Number.Substring(2);
                                                }
                                                else if (desc.Number.StartsWith("EXT"))
                                                {
                                                    desc.Number = desc.Number.Substring(3);
                                                }
                                                desc.DeviceType = dev.m_lamps[i].KeyType;
                                                if (desc.DeviceType == ElriNia.DeviceTypes.Extension || desc.DeviceType == ElriNia.DeviceTypes.Expansion)
                                                {
                                                    // For extensions and expansions, a three-character
                                                    // number with a leading zero loses that zero. So
                                                    // "EXT045" ends as "45" and the descriptor name
                                                    // becomes "Extension 45".
                                                    if (desc.Number.Length == 3 && desc.Number[0] == '0')
                                                    {
                                                        desc.Number = desc.Number.Substring(1);
                                                    }
                                                }
                                                desc.Name = desc.DeviceType.ToString() + " " + desc.Number;
                                                // The lamp for the opened device's own extension is
                                                // skipped, so that device does not appear twice in
                                                // devDescriptorList.
                                                if (desc.DeviceType == ElriNia.DeviceTypes.Extension &&
                                                    desc.Number.Equals(retDev.Descriptor.Number)
                                                    )
                                                {
                                                    log("Ignore duplicate lamp/device descriptor for current cygnus device");
                                                }
                                                else
                                                {
                                                    log("Add Device Descriptor for " + desc.Name);
                                                    devDescriptorList.Add(desc);
                                                    dev.UpdateDeviceViaLamp(lamp, desc);
                                                }
                                            }
                                        }
                                    }
                                    // NOTE: Synchronization happens all at once below.
                                }
                                // A single SyncDevices call runs after all descriptors exist,
                                // rather than one call per lamp.
                                SyncDevices();
                                // CheckDndForward is queued on the thread pool only when an OM
                                // user and a positive OM port are configured; 10000 is passed to
                                // it as its state object.
                                if (cygnusSettings != null &&
                                    !String.IsNullOrEmpty(cygnusSettings.OMUser) &&
                                    cygnusSettings.OMPort > 0
                                    )
                                {
                                    ThreadPool.QueueUserWorkItem(new WaitCallback(CheckDndForward), 10000);
                                }
                            }
                            else
                            {
                                LogUtil.Log("CtiManager.OpenDevice failed for {0}", appName);
                            }
                        }
                        // OwnerCount rises on every successful open, including opens of an already
                        // open device; CloseDevice lowers it.
                        if (locatedDevice)
                        {
                            dev.OwnerCount++;
                            LogUtil.Log("{0} opened by {1} OwnerCount {2}", retDev.Descriptor.Number, appName, dev.OwnerCount);
                        }
                        else
                        {
                            // A failed open leaves OwnerCount unchanged and the caller receives
                            // null.
                            retDev = null; ;
                        }
                    }
                }
            }
			return retDev;
		}
		/// <summary>
		/// Releases appName's use of the device. It always returns true, even for unknown ids or
		/// non-owners, so callers cannot detect a refused close from the result.
		/// </summary>
		public virtual bool CloseDevice(int deviceID, string appName)
		{
            ElriNia.SelteLioDevice retDev = devList.Find(deviceID);
			if(retDev != null)
			{
                if (retDev is CALTETIXDevice)
				{
                    // Only an exact, case-sensitive owner match clears ownership, marks the device
                    // closed and releases its licenses. Any other caller only produces a log line.
                    if (retDev.Descriptor.Owner.Equals(appName))
					{
                        LogUtil.Log("{0} removing owner {1}", retDev.Descriptor.Number, appName);
                        retDev.Descriptor.Owner = String.Empty;
                        ((CALTETIXDevice)retDev).IsOpen = false;
                        retDev.ReleaseLicenses();
                    }
                    else if (!String.IsNullOrEmpty(retDev.Descriptor.Owner))
					{
						// outlook may pass thru here - log the client name if failing
                        LogUtil.Log("CtiManager.CloseDevice {0} is not owner of {1}, current owner is {2}", appName, retDev.Descriptor.Number, retDev.Descriptor.Owner);
					}
				}
                else if (retDev is CiscoDevice)
				{
					// we always set the device in use, it would be nice if someone 
					// calling our OpenDevice would pass in a client name that we could check against before we reset the flag here
                    if (retDev.Descriptor.Owner.Equals(appName))
					{
                        LogUtil.Log(retDev.Descriptor.Number + " removing owner " + appName);
                        retDev.Descriptor.Owner = String.Empty;
                        ((CiscoDevice)retDev).IsOpen = false;
                    }
                    else
					{
                        LogUtil.Log("CtiManager.CloseDevice " + appName + " is not owner of " + retDev.Descriptor.Number);
					}
				}
                else if (retDev is CygnusDevice)
                {
                    CygnusDevice cygDev = (CygnusDevice)retDev;
                    // OwnerCount never drops below zero here.
                    if (cygDev.OwnerCount > 0)
                    {
                        cygDev.OwnerCount--;
                    }
                    // At zero the device is closed. Otherwise only callers whose name contains
                    // "Outlook", matched case-sensitively, leave it open; any other caller closes
                    // it even while other opens are still counted.
                    if(cygDev.OwnerCount == 0)
                    {
                        LogUtil.Log("CtiManager.CloseDevice from {0} close Cygnus device with no owners {1}", 
                            appName, retDev.Descriptor.Owner);
                        cygDev.Close();
                    }
                    else if (appName.Contains("Outlook"))
                    {
                        LogUtil.Log("CtiManager.CloseDevice from {0} leave CygnusDevice open with owner count {1}", 
                            appName, cygDev.OwnerCount);
                    }
                    else
                    {
                        LogUtil.Log("CtiManager.CloseDevice from {0} close CygnusDevice with owner count {1}", 
                            appName, cygDev.OwnerCount);
                        cygDev.Close();
                    }
                }
			}
			else
			{
                LogUtil.Log("CtiManager.CloseDevice Cannot Find device id " + deviceID.ToString());
			}

			return true;
		}
		/// <summary>
		/// Delegates to PerformReset with false and returns its result unchanged.
		/// </summary>
		public int Reset()
		{
            return PerformReset(false);
		}
		public virtual bool IsReady
		{
			get 
			{ 
				return ready; 
			}
		}
		/// <summary>
		/// Reports the server's local clock, not UTC.
		/// </summary>
		public virtual DateTime ServerTime
		{
			get
			{
				return DateTime.Now;
			}
		}
        #region service methods
        /// <summary>
        /// Changing the voice mail flag or the pilot number also recomputes the command mask after
        /// saving.
        /// </summary>
        public virtual bool VoiceMailEnabled
        {
            get { return settings.VoiceMailEnabled; }
            set 
            {
                settings.VoiceMailEnabled = value; 
                saveSettings();
                UpdateCommandMask();
            }
        }
		public virtual string VoiceMailPilot
		{
			get {return settings.VoiceMailPilot;}
			set {
				settings.VoiceMailPilot = value;
				saveSettings();
                UpdateCommandMask();
            }
		}
		public virtual string BelnetiaAddress
		{
			get {return settings.BelnetiaAddress;}
			set {
				settings.BelnetiaAddress = value;
				saveSettings();
			}
		}
		public virtual string BelnetiaPort
		{
			get {return settings.BelnetiaPort;}
			set {
				settings.BelnetiaPort = value;
				saveSettings();
			}
		}
		/// <summary>
		/// True only when both the Belnetia address and the Belnetia port are non-empty strings.
		/// </summary>
		public virtual bool BelnetiaVM
		{
			get 
			{
				return (settings.BelnetiaAddress.Length > 0 && settings.BelnetiaPort.Length > 0);
			}
		}
		/// <summary>
		/// The terminator is held in the vMailDialTerm field rather than in settings, though the
		/// setter still calls saveSettings.
		/// </summary>
		public virtual string MailBoxDialTerminator
		{
			get {return vMailDialTerm;}
			set {
				vMailDialTerm = value;
				saveSettings();
			}
		}
        /// <summary>
        /// Static and read from the shared settings object, so it is available without a manager
        /// instance.
        /// </summary>
        public static ElriNia.FeatureCode VoiceOverCode
        {
            get { return settings.GetCode(ElriNia.FeatureCodes.BEGIN_VOICE_OVER); }
        }
        /// <summary>
        /// Reports whether any TAPI provider name contains "cisco" in any case. If no TAPI line
        /// exists yet, it calls PreInitialize("Cisco") first. Any exception is logged and the
        /// result is false.
        /// </summary>
        public static bool IsCiscoTspInstalled
        {
            get
            {
                bool isCisco = false;
                try
                {
                    if (tapiLine == null)
                    {
                        PreInitialize("Cisco");
                    }
                    string[] providerNames = ((CTapiLine)tapiLine).GetProviderNames();
                    for (int i = 0; i < providerNames.Length; i++)
                    {
                        log("CtiManager.IsCiscoTspInstalled check provider " + providerNames[i]);
                        if (providerNames[i].ToLower().Contains("cisco"))
                        {
                            isCisco = true;
                            log("Found Cisco TSP");
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Log("CtiManager.IsCiscoTspInstalled Error: {0}", ex.Message);
                }
                return isCisco;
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
        /// Values below dialPlanLen are raised to it; with dialPlanLen 3, a request for 2 stores 3.
        /// The setting is saved either way.
        /// </summary>
        public virtual int DialPlanLength
        {
            get { return settings.DialPlanLength; }
            set
            {
                if (value < dialPlanLen)
                {
                    log(string.Format("CtiManager.set_DialPlanLength:  Minimum length is {0} instead of {1}", dialPlanLen, value));
                    settings.DialPlanLength = dialPlanLen;
                }
                else
                {
                    log(String.Format("CtiManager.set_DialPlanLength: {0}", value));
                    settings.DialPlanLength = value;
                }
                saveSettings();
            }
        }

        public virtual bool AllowDialCommas
        {
            get { return settings.AllowCommas; }
            set
            {
                settings.AllowCommas = value;
                saveSettings();
            }
        }

        public virtual int InternalPagingZones
        {
            get 
            { 
                return settings.InternalPagingZones; 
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
        public virtual ElriNia.ForwardingMode[] ForwardModeList
        {
            get { return settings.ForwardModeList; }
            set
            {
                settings.ForwardModeList = value;
                saveSettings();
            }
        }

        /// <summary>
        /// The setter copies only the AccessCode of the given code into the stored DND feature
        /// code. If no DND code is stored, nothing changes and nothing is saved.
        /// </summary>
        public virtual ElriNia.FeatureCode DoNotDisturbMode
        {
            get { return GetFeatureCode(ElriNia.FeatureCodes.DO_NOT_DISTURB); }
            set
            {
                ElriNia.FeatureCode dndCode = GetFeatureCode(ElriNia.FeatureCodes.DO_NOT_DISTURB);
                if (dndCode != null)
                {
                    dndCode.AccessCode = value.AccessCode;
                    saveSettings();
                }
            }
        }
        /// <summary>
        /// The setter keeps the previous array, installs the new one and lets MergeFeatures decide
        /// whether anything changed. Settings are written only when MergeFeatures returns true.
        /// </summary>
        public virtual ElriNia.FeatureCode[] AllFeatureCodes
        {
            get { return settings.AllFeatureCodes; }
            set
            {
                ElriNia.FeatureCode[] saveList = settings.AllFeatureCodes;
                settings.AllFeatureCodes = value;
                if (MergeFeatures(settings, saveList))
                {
                    saveSettings();
                    LogUtil.Log("CtiManager.AllFeatureCodes set: Feature Codes changed");
                }
                else
                {
                    LogUtil.Log("CtiManager.AllFeatureCodes set: No changes");
                }
            }
        }

        public virtual ElriNia.NightServiceModes CurrentNightMode
        {
            get { return curNightMode; }
        }

        /// <summary>
        /// Loads the mask list lazily whenever it is null or empty, and returns a new array so
        /// callers cannot alter maskList through it. The setter copies the given masks into a new
        /// list and does not persist them.
        /// </summary>
        public virtual ElriNia.PhoneMask[] PhoneMasks
        {
            get
            {
                if (maskList == null || maskList.Count == 0)
                {
                    loadMaskList();
                }
                return maskList.ToArray();
            }
            set { maskList = new List<ElriNia.PhoneMask>(value); }
        }

        public virtual ElriNia.BlfGroupList BlfGroups
        {
            get { return settings.BlfGroups; }
            set 
            {
                settings.BlfGroups = value;
                saveSettings(); 
            }
        }

        /// <summary>
        /// replace single Blf Group and save
        /// </summary>
        public virtual void UpdateBlfGroup(ElriNia.BlfGroup group)
        {
            // Groups are matched by UniqueID. An existing group keeps its object and only its Name
            // and DeviceNames are replaced.
            ElriNia.BlfGroup bgFind = settings.BlfGroups.Find(group.UniqueID);
            if (bgFind == null)
            {
                settings.BlfGroups.Add(group);
                LogUtil.Log("CtiManager.UpdateBlfGroup({0}/{1}) add group count = {2}", group.UniqueID, group.Name, settings.BlfGroups.Count);
            }
            else
            {
                bgFind.Name = group.Name;
                bgFind.DeviceNames = group.DeviceNames;
                LogUtil.Log("CtiManager.UpdateBlfGroup({0}/{1}) Replace", group.UniqueID, bgFind.Name);
            }
            saveSettings();
        }

        /// <summary>
        /// An unknown group id is ignored and nothing is saved.
        /// </summary>
        public virtual void RemoveBlfGroup(string groupID)
        {
            ElriNia.BlfGroup bgFind = settings.BlfGroups.Find(groupID);
            if (bgFind != null)
            {
                settings.BlfGroups.Remove(bgFind);
                LogUtil.Log("CtiManager.RemoveBlfGroup({0}/{1}) remaining count = {2}", groupID, bgFind.Name, settings.BlfGroups.Count);
                saveSettings();
            }
        }

        /// <summary>
        /// Works the same way as UpdateBlfGroup: a duplicate UniqueID replaces the existing group's
        /// name and device list instead of adding a second entry.
        /// </summary>
        public virtual void AddBlfGroup(ElriNia.BlfGroup group)
        {
            // check duplicates
            ElriNia.BlfGroup bgFind = settings.BlfGroups.Find(group.UniqueID);
            if (bgFind == null)
            {
                settings.BlfGroups.Add(group);
                LogUtil.Log("CtiManager.AddBlfGroup({0}/{1}) group count = {2}", group.UniqueID, group.Name, settings.BlfGroups.Count);
            }
            else
            {
                bgFind.Name = group.Name;
                bgFind.DeviceNames = group.DeviceNames;
                LogUtil.Log("CtiManager.AddBlfGroup({0}/{1}) Replace", group.UniqueID, bgFind.Name);
            }
            saveSettings();
        }

        /// <summary>
        /// Descriptors are matched by Name. Only BlfLabel and BlfEnabled are copied, and names with
        /// no descriptor are skipped. Settings are saved even when nothing matched.
        /// </summary>
        public virtual void UpdateBlfInfo(ElriNia.DeviceDescriptorList blfList)
        {
            foreach (ElriNia.DeviceDescriptor desc in blfList)
            {
                ElriNia.DeviceDescriptor existDesc = devDescriptorList.Find(desc.Name);
                if (existDesc != null)
                {
                    existDesc.BlfLabel = desc.BlfLabel;
                    existDesc.BlfEnabled = desc.BlfEnabled;
                }
            }
            saveSettings();
        }

        /// <summary>
        /// An unknown device name is ignored and nothing is saved.
        /// </summary>
        public virtual void SetBlfLabel(string deviceName, string label)
        {
            ElriNia.DeviceDescriptor desc = devDescriptorList.Find(deviceName);
            if (desc != null)
            {
                desc.BlfLabel = label;
                saveSettings();
            }
        }

        /// <summary>
        /// Enabling adds the device name to the trunks group for Outside devices and to the
        /// all-devices group otherwise, skipping names already present. Disabling does not remove
        /// the name from any group. The change is then queued as a BlfDeviceChange event carrying
        /// BLF_HIDE on the device whose id matches the descriptor.
        /// </summary>
        public virtual void SetBlfAllowed(string deviceName, bool enabled)
        {
            ElriNia.DeviceDescriptor desc = devDescriptorList.Find(deviceName);
            if (desc != null)
            {
                desc.BlfEnabled = enabled;
                if (enabled)
                {
                    // update group by device type
                    ElriNia.BlfGroup grp;
                    if (desc.DeviceType == ElriNia.DeviceTypes.Outside)
                    {
                        grp = settings.BlfGroups.FindByName(BLF_TRUNKS);
                    }
                    else
                    {
                        grp = settings.BlfGroups.FindByName(BLF_ALL);
                    }
                    if (grp != null && !grp.DeviceNames.Contains(deviceName))
                    {
                        grp.DeviceNames.Add(deviceName);
                    }
                }
                // send event to all monitoring applications
                ElriNia.SelteLioDevice dev = devList.Find(desc.ID);
                // Only CALTETIX and Cisco devices receive the event; other device types get none.
                if (dev is CALTETIXDevice)
                {
                    ((CALTETIXDevice)dev).QueueEvent(new ElriNia.DevEventArgs(dev, ElriNia.DevEventType.BlfDeviceChange, new ElriNia.DeviceChangeArgs(desc.ID, desc.CurrentState, BLF_HIDE)));
                }
                else if (dev is CiscoDevice)
                {
                    ((CiscoDevice)dev).QueueEvent(new ElriNia.DevEventArgs(dev, ElriNia.DevEventType.BlfDeviceChange, new ElriNia.DeviceChangeArgs(desc.ID, desc.CurrentState, BLF_HIDE)));
                }
            }
            // Reached even when deviceName is unknown, so settings are saved in every case.
            saveSettings();
        }
        #region user profiles
        /// <summary>
        /// The getter hands out the shared list itself. The lock guards only the read of the
        /// reference, not later use of the list.
        /// </summary>
        public virtual ElriNia.CtiUserList Users
        {
            get 
            {
                ElriNia.CtiUserList cl;
                lock (userLock)
                {
                    cl = userList;
                }
                return cl;
            }
            set
            {
                // The setter replaces the whole list, removes duplicates, attaches each user to
                // the device whose number equals the user name, and saves, all under userLock. A
                // null list is logged and ignored.
                lock (userLock)
                {
                    if (value != null)
                    {
                        LogUtil.Log("CtiManager.Users set CtiUserList with count {0}", value.Count);
                        userList = value;
                        RemoveDuplicateUsers();     // remove duplicates
                        ElriNia.SelteLioDevice hw;
                        foreach (ElriNia.CtiUser u in userList)
                        {
                            hw = devList.FindByNumber(u.Name);
                            if (hw != null)
                            {
                                hw.CurrentUser = u;
                            }
                        }
                        SaveUsers();
                    }
                    else
                    {
                        LogUtil.Log("CtiManager.Users set CtiUserList:  Ignore NULL pointer");
                    }
                }
            }
        }
        /// <summary>
        /// Behaves like AddUser: a user with a known UniqueID or name replaces the existing entry.
        /// </summary>
        public virtual void UpdateUser(ElriNia.CtiUser user)
        {
            AddUser(user);
        }
        /// <summary>
        /// remove by user name or unique id
        /// </summary>
        public virtual void RemoveUser(string userID)
        {
            // The user is looked up by id, and the same userID string is passed to Remove. The
            // deleted user object goes to the deleted callback on the thread pool only when
            // handlers are registered.
            lock (userLock)
            {
                ElriNia.CtiUser u = userList.FindById(userID);
                if (u != null)
                {
                    userList.Remove(userID);
                    SaveUsers();
                    if (_CtiUserDeleted.Count > 0)
                    {
                        ThreadPool.QueueUserWorkItem(new WaitCallback(UserDeletedCallback), u);
                    }
                }
            }
        }
        /// <summary>
        /// add unless duplicate - then replace
        /// </summary>
        public virtual void AddUser(ElriNia.CtiUser user)
        {
            lock (userLock)
            {
                // Matches by UniqueID first and then by Name. For example, an existing user "201"
                // with id A and an incoming "201" with id B fail the id lookup, match by name, get
                // replaced, and fire the updated callback.
                ElriNia.CtiUser existing = userList.FindById(user.UniqueID);
                if (existing == null)
                {
                    existing = userList.Find(user.Name);
                }
                if (existing == null)
                {
                    userList.Add(user);
                    if (_CtiUserAdded.Count > 0)
                    {
                        ThreadPool.QueueUserWorkItem(new WaitCallback(UserAddedCallback), user);
                    }
                }
                else
                {
                    LogUtil.Log("CtiManager.AddUser:  Replace existing user {0}/{1} with {2}", existing.Name, existing.UniqueID, user.UniqueID);
                    userList.Remove(existing);
                    userList.Add(user);
                    if (_CtiUserUpdated.Count > 0)
                    {
                        ThreadPool.QueueUserWorkItem(new WaitCallback(UserUpdatedCallback), user);
                    }
                }
                // Update device based user
                ElriNia.SelteLioDevice dev = devList.FindByNumber(user.Name);
                if (dev != null)
                {
                    dev.CurrentUser = user;
                }
                SaveUsers();
            }
        }
        #endregion

        /// <summary>
        /// Queues the mobility callback on the thread pool only when handlers are registered, so
        /// the caller does not wait for them.
        /// </summary>
        public virtual void MobilityLicenseChanged(ElriNia.MobilePresenceState state)
        {
            if (_MobilityChanged.Count > 0)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(MobilityChangedCallback), state);
            }
        }

        #endregion

        #region client methods
        public virtual void setupDialOptions(string number)
        {
        }
        #endregion

        #region remainder of device related methods
        /// <summary>
        /// For a Cygnus primary device, refreshes its button data and rebuilds devDescriptorList
        /// from scratch, starting with the device's own descriptor. Otherwise it pulls state
        /// through TAPI, but only when InitTapi succeeds. Unlike OpenDevice, no leading zero is
        /// removed here, so "EXT045" stays "045", and lamps sharing a KeyNumber update one
        /// descriptor.
        /// </summary>
        public void SynchronizeDevices()
        {
            if(devList.Count > 0 && devList[0] is CygnusDevice)
            {
                // device list contains the primary TDD
                ElriNia.DeviceDescriptor desc;
                CygnusDevice cd = (CygnusDevice)devList[0];
                cd.FetchButtonInfo();

                devDescriptorList.Clear();
                devDescriptorList.Add(cd.Descriptor);

                for(int i=0; i < cd.m_lamps.Count; i++)
                {
					if(cd.m_lamps[i].KeyType != ElriNia.DeviceTypes.LineAppearance && 
                       cd.m_lamps[i].KeyType != ElriNia.DeviceTypes.AssistAppearance
                       )
					{
						desc = devDescriptorList.Find(cd.m_lamps[i].KeyNumber);
						if(desc == null)
						{
							desc = new ElriNia.DeviceDescriptor();
							desc.ID = cd.m_lamps[i].KeyNumber;
					
							devDescriptorList.Add(desc);
						}
						desc.Number = cd.m_lamps[i].Description;
						if(desc.Number.StartsWith("CO") || desc.Number.StartsWith("VE"))
						{
							desc.Number = desc.Number.Substring(2);
						}
						else if(desc.Number.StartsWith("EXT"))
						{
							desc.Number = desc.Number.Substring(3);
						}
						desc.DeviceType = cd.m_lamps[i].KeyType;
						desc.Name = desc.DeviceType.ToString() + " " + desc.Number;

						// Maps lamp patterns to device state. Steady off, winking, slow flash and
						// slow pulse mean Idle; steady on means CallActive; fast flash means
						// Ringing; double flash means OnHold. Flicker flash depends on the lamp
						// color, and any other pattern leaves the state unchanged.
						switch(cd.m_lamps[i].Pattern)
						{
							case ElriNia.LampPattern.SteadyOff:			
								desc.CurrentState = ElriNia.DeviceStates.Idle;							
								break;
							case ElriNia.LampPattern.SteadyOn:			
								desc.CurrentState = ElriNia.DeviceStates.CallActive;
								break;
							case ElriNia.LampPattern.FastFlash:
								desc.CurrentState = ElriNia.DeviceStates.Ringing;
								break;
							case ElriNia.LampPattern.Winking:
								desc.CurrentState = ElriNia.DeviceStates.Idle;
								break;
							case ElriNia.LampPattern.FlickerFlash:
								if (cd.m_lamps[i].Color == 32768)
								{
									// Winking red indicates Voicemail Message Waiting
									desc.CurrentState = ElriNia.DeviceStates.CallActive;
								}
								else
								{
									// Winking green is neither of interest to us
									desc.CurrentState = ElriNia.DeviceStates.Offering;
								}
								break;
							case ElriNia.LampPattern.SlowFlash:
								desc.CurrentState = ElriNia.DeviceStates.Idle;
								break;
							case ElriNia.LampPattern.SlowPulse:
								desc.CurrentState = ElriNia.DeviceStates.Idle;
								break;
							case ElriNia.LampPattern.DoubleFlash:
								desc.CurrentState = ElriNia.DeviceStates.OnHold;
								break;
							default:
								break;
						}
						log("CtiManager.SynchronizeDevices Update Device Descriptor for " + desc.Name);
					}
                }
                SyncDevices();
	        }
            else if(InitTapi())
            {
                // Get updated status from the CTI Server.
                SyncDevices();
            }
        }
        /// <summary>
        /// Public entry point that lets remote clients force the settings to be written.
        /// </summary>
        public void SaveSettings()
        {
            saveSettings();
        }
		/// <summary>
		/// store user settings
		/// </summary>
		/// <param name="userName"></param>
		/// <param name="xmlData"></param>
		public void SaveUserSettings(string userName, string xmlData)
		{
			// Normal mode is used, so the file lands directly in the Users folder.
			this.SaveUserSettings(userName, ElriNia.UserMode.Normal, xmlData);
		}
		/// <summary>
		/// store user settings for attendant and user mode
		/// </summary>
		public void SaveUserSettings(string userName, ElriNia.UserMode mode, string xmlData)
		{
			// Writes xmlData to appPath\Users\<userName>.xml, or to the ASST_DIR subfolder in
			// attendant mode, creating folders as needed. A name that resolves outside that
			// folder, such as "..\x", is logged and nothing is written. Any I/O failure is
			// swallowed, so the caller never learns whether the save worked.
			string userDir = appPath + "\\Users";
			try
			{
				if(!Directory.Exists(userDir))
				{
					Directory.CreateDirectory(userDir);
				}
				if(mode == ElriNia.UserMode.Attendant)
				{
					userDir += "\\" + ASST_DIR;
					if (!Directory.Exists(userDir))
					{
						Directory.CreateDirectory(userDir);
					}
				}
				string userFolder = userDir;
				userDir = userDir + "\\" + userName + ".xml";
				if (!IsInsideFolder(userDir, userFolder))
				{
					LogUtil.Log("CtiManager.SaveUserSettings:  Invalid user name {0}", userName);
					return;
				}
				try
				{
                    // A failed delete is ignored, because File.CreateText below creates or
                    // truncates the file either way.
                    if (File.Exists(userDir))
					{
                        File.Delete(userDir);
					}
				}
				catch
				{
				}
                StreamWriter s = File.CreateText(userDir);
				s.Write(xmlData);
				s.Flush();
				s.Close();
			}
			catch
			{
			}
		}
		public string LoadUserSettings(string userName)
		{
			return this.LoadUserSettings(userName, ElriNia.UserMode.Normal);
		}
		/// <summary>
		/// Reads the file from appPath\Users or its Assistant subfolder. It returns an empty string
		/// when the name resolves outside that folder, when the file does not exist, or when
		/// reading fails.
		/// </summary>
		public string LoadUserSettings(string userName, ElriNia.UserMode mode)
		{
			string retVal = string.Empty;
			string fileName = appPath + "\\Users\\";
			if(mode == ElriNia.UserMode.Attendant)
			{
				fileName += "Assistant\\";
			}
			string userFolder = fileName;
			fileName = fileName + userName + ".xml";
			try
			{
                if (IsInsideFolder(fileName, userFolder) && File.Exists(fileName))
				{
                    StreamReader reader = new StreamReader(fileName);
					retVal = reader.ReadToEnd();
					reader.Close();
					reader = null;
				}
			}
			catch
			{
			}
			return retVal;
		}
		/// <summary>
		/// Resolves both paths to absolute form and checks, ignoring case, that the file path
		/// starts with the folder plus exactly one separator. Trimming and then re-adding the
		/// separator means folder "C:\App\Users" accepts "C:\App\Users\a.xml" but rejects
		/// "C:\App\UsersOld\a.xml" and "C:\App\a.xml".
		/// </summary>
		private static bool IsInsideFolder(string filePath, string folder)
		{
			string basePath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(filePath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}
        /// <summary>
        /// Looks the user up by name. When missing, it creates and adds a user whose Name and
        /// UniqueID both equal userID. The mode is only logged, and the new entry is not written
        /// out with SaveUsers here.
        /// </summary>
        public ElriNia.CtiUser GetUser(string userID, ElriNia.LicenseMode mode)
        {
            lock (userLock)
            {
                ElriNia.CtiUser u = userList.Find(userID);
                if (u == null)
                {
                    LogUtil.Log("CtiManager.GetUser adding account for {0} with mode {1}", userID, mode);
                    u = new ElriNia.CtiUser();
                    u.Name = userID;
                    u.UniqueID = userID;
                    userList.Add(u);
                }
                return u;
            }
        }
        /// <summary>
        /// This flag and the two below bypass saveSettings and write directly to the Settings
        /// section of the INI file in appPath on every set.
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
                string settingsFile = Path.Combine(appPath, SETTINGS_FILE_NAME);
                IniFile ini = new IniFile(settingsFile);
                ini.WriteString("Settings", "AttendantEdit", attdEdit.ToString());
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
                string settingsFile = Path.Combine(appPath, SETTINGS_FILE_NAME); 
                IniFile ini = new IniFile(settingsFile);
                ini.WriteString("Settings", "AttendantEditPresence", attdEditPresence.ToString());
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
                string settingsFile = Path.Combine(appPath, SETTINGS_FILE_NAME); 
                IniFile ini = new IniFile(settingsFile);
                ini.WriteString("Settings", "AllUserEdit", allEdit.ToString());
            }
        }
        /// <summary>
        /// Returns at once. AckProc runs on the thread pool, waits 100 ms, then calls Acknowledge
        /// on the sink and swallows any error.
        /// </summary>
        public void SendEventAck(ElriNia.EventSink sink)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(AckProc), sink);
        }
        internal void AckProc(object state)
        {
            try
            {
                Thread.Sleep(100);
                ElriNia.EventSink es = (ElriNia.EventSink)state;
                es.Acknowledge();
            }
            catch
            {
            }
        }
        #endregion

        #region event monitoring for the CTI DLL
        /// <summary>
        /// Returns the UDP event source already registered under id, ignoring remote in that case;
        /// otherwise creates a source for remote and registers it with udpSender. MonitorDevice and
        /// MonitorAllDevices look sources up by this id, so this call must come first.
        /// </summary>
        public virtual UdpEventSource CreateMonitorSurrogate(Guid id, IPEndPoint remote)
        {
            UdpEventSource src = udpSender.Sources.Find(id);

            if (src == null)
            {
                src = new UdpEventSource(id, remote);
                udpSender.AddSource(src);
            }
            return src;
        }

        /// <summary>
        /// Send the notification message.
        /// </summary>
        public virtual bool SendNotify(Guid id, IPEndPoint receiver)
        {
            // Passes straight through to udpSender and returns its result.
            LogUtil.Log("Send Event Notify to " + receiver.ToString());
            return udpSender.SendNotify(id, receiver);
        }
        #endregion

        /// <summary>
        /// Get the current call to or from the device attached to the specified trunk
        /// </summary>
        /// <param name="trunk">Device ID of PB56 trunk or CSTA ID from IP Office or AE Services</param>
        /// <returns></returns>
        public virtual ElriNia.CallDescriptor GetActiveTrunkCall(int trunk)
        {
            // Stays null when no device is found for the trunk or the lookup throws; otherwise the
            // device's ActiveCall is returned as is.
            ElriNia.CallDescriptor call = null;
            try
            {
                ElriNia.SelteLioDevice dev = FindDeviceForTrunk(trunk);
                if (dev != null)
                {
                    call = dev.ActiveCall;
                }
                else
                {
                    log("GetActiveTrunkCall:  Unable to find device for trunk " + trunk.ToString());
                }
            }
            catch (Exception ex)
            {
                log("CtiManager.GetActiveTrunkCall Error: " + ex.Message);
            }
            return call;
        }
        /// <summary>
        /// Set an active tapi call on the specified device to hold
        /// </summary>
        /// <param name="trunk">Device ID of PB56 trunk or from CSTA ID from IP Office or AE Services on success</param>
        /// <returns></returns>
        public virtual bool SetTrunkAsParked(int trunk, string orbit)
        {
            // True only when a device is found for the trunk and its SetParked accepts the orbit.
            // An unknown trunk, a refusal or an exception yields false.
            bool success = false;
            try
            {
                CALTETIXDevice dev = FindDeviceForTrunk(trunk);
                if (dev != null)
                {
                    success = dev.SetParked(orbit);
                    if (success)
                    {
                        log(String.Format("SetTrunkAsParked succeeded on trunk {0}", trunk));
                    }
                    else
                    {
                        log(String.Format("SetTrunkAsParked:  Trunk {0} has no active call", trunk));
                    }
                }
                else
                {
                    log(String.Format("SetTrunkAsParked:  Unable to find device for trunk {0}", trunk));
                }
            }
            catch (Exception ex)
            {
                log("CtiManager.SetTrunkAsParked Error: " + ex.Message);
            }
            return success;
        }
        /// <summary>
        /// get notifcation for all changes
        /// </summary>
        public virtual bool MonitorAllDevices(Guid monId)
        {
            // Attaches the monitor as a BLF monitor to every device currently in devList. Returns
            // false for an unregistered monitor id or on any exception.
            UdpEventSource src;
            bool retVal = false;
            try
            {
                src = udpSender.Sources.Find(monId);
                if (src != null)
                {
                    foreach (ElriNia.SelteLioDevice dev in devList)
                    {
                        dev.AddBlfMonitor(src);
                    }
                    retVal = true;
                }
            }
            catch
            {
            }
            return retVal;
        }
        /// <summary>
        /// add notification for single device
        /// </summary>
        public virtual bool MonitorDevice(Guid monId, int deviceId, bool blfOnly)
        {
            // Returns true whenever the monitor id is registered, even if deviceId is unknown;
            // returns false when the id is unregistered or an exception occurs. blfOnly chooses
            // between BLF-only and full event monitoring.
            try
            {
                UdpEventSource src = udpSender.Sources.Find(monId);
                if (src != null)
                {
                    ElriNia.SelteLioDevice dev = devList.Find(deviceId);
                    if (dev != null)
                    {
                        if (blfOnly)
                        {
                            dev.AddBlfMonitor(src);
                        }
                        else
                        {
                            LogUtil.Log("Adding Monitor for " + dev.Descriptor.Number);
                            dev.AddMonitor(src);
                        }
                    }
                    else
                    {
                        LogUtil.Log("No device found for " + deviceId.ToString());
                    }
                    return true;
                }
                LogUtil.Log("No surrogate for " + monId.ToString());
            }
            catch
            {
            }
            return false;
        }
	}
	#endregion
}
