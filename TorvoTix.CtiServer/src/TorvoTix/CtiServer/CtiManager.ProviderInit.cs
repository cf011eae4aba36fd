/*
 * Brings up the telephony back ends when the CTI manager starts. InitCygnus configures the shared
 * cygnusCommon engine from cygnusSettings. InitTapi opens the TAPI phone object, then branches on
 * the provider prefix: one path goes to InitCisco, and the other runs CheckLicenses and then
 * InitCaltetix. Both scanners enumerate TAPI line and phone devices, build DeviceDescriptor
 * records, open a device object for each new line, add it to the shared static devList and
 * devDescriptorList, and then prune records for devices missing from the current scan. InitTapi
 * starts the status timer, the park-check timer and the ACD proxy only when devList ends up
 * non-empty. CheckDelayRing is a periodic pass over the same devList.
 */
using Constants;
using TorvoTix.UdpEvent;
using MimeVio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Net;
using System.Runtime.Remoting.Lifetime;
using System.Threading;
using System.Xml.XPath;
using BELNETIA.Network;
using ElriNia;
using Licensing;
using BraviRia;
using Microsoft.Win32;

namespace TorvoTix.CtiServer
{
    public partial class CtiManager : MarshalByRefObject, ICtiManager, ElriNiaManager, IPhoneMsgServer, IProfilesManager 
    {
        /// <summary>
        /// Configures cygnusCommon from cygnusSettings in a fixed sequence: mode, license, local
        /// and server addresses, system mode, NAT, port ranges and phone UI spec. Only a failed
        /// Initialize returns false. Every later non-zero result is logged in hex and configuration
        /// carries on, so true means the engine started, not that every setting was accepted.
        /// </summary>
        public static bool InitCygnus()
        {
            int result = 0;
            // Settings are created on the first call and reused afterwards, so changes made here,
            // such as the phone type rewrite below, persist across calls.
            if (cygnusSettings == null)
            {
                cygnusSettings = new CygSettings();
            }
            // PreInitialize runs only while the engine is null; an existing engine object is
            // reused as is.
            if (cygnusCommon == null)
            {
                PreInitialize("Cygnus");
            }

            // Mode codes passed to Initialize are 0 for SIP+CTI, 1 for SIP-only and 2 for
            // CTI-only. SipOnly counts only when CtiMode is off, and CtiOnly only when CtiMode is
            // on. For example, SipOnly=true with CtiMode=true falls through to mode 0.
            int mode = 0;
            string m = "SIP+CTI";
            if (cygnusSettings.SipOnly && !cygnusSettings.CtiMode)
            {
                m = "SIP-only";
                mode = 1;
            }
            else if (cygnusSettings.CtiOnly && cygnusSettings.CtiMode)
            {
                m = "CTI-only";
                mode = 2;
            }

            // Initialize runs on the first call and again only when the computed mode differs from
            // the stored commonMode, so repeated calls with unchanged settings skip
            // re-initialization.
            if (commonInit == false || commonMode != mode)
            {
                LogUtil.Log("InitCygnus Mode = {0}", m);
                result = cygnusCommon.Initialize(mode);
                if (result != 0)
                {
                    // Codes are logged in hexadecimal via Convert.ToString(result, 16). A negative
                    // code prints in two's-complement form, so -1 logs as ffffffff.
                    LogUtil.Log("CygCmn.Initialize Error {0}", Convert.ToString(result, 16));
                    return false;
                }
                // commonMode is stored only after a successful Initialize, so a failed attempt is
                // retried on the next call.
                commonMode = mode;

                string path = string.Empty;
                // The path is only logged; the return code of GetIniFilePath is not checked.
                cygnusCommon.GetIniFilePath(out path);
                LogUtil.Log("InitCygnus Config path = {0}", path);
            }

            // In trial mode, the decrypted TrialKey is handed to SetLicenseFree with flag 1. A
            // failure is logged, but InitCygnus still goes on and returns true.
            if (cygnusSettings.TrialMode)
            {
                LogUtil.Log("CtiManager.InitCygnus Set Trial Mode");
                string k = LicenseMgr.Decrypt(TrialKey);
                result = cygnusCommon.SetLicenseFree(1, k);
                if (result != 0)
                {
                    LogUtil.Log("CtiManager.InitCygnus Set Trial Mode Failed {0}", Convert.ToString(result, 16));
                }
            }

            // An empty LocalIP skips the call and leaves the engine's local address as it was.
            if (!string.IsNullOrEmpty(cygnusSettings.LocalIP))
            {
                result = cygnusCommon.SetLocalIpAddress(cygnusSettings.LocalIP);
                if (result != 0)
                {
                    LogUtil.Log("CygCmn.SetLocalIpAddress Error {0}", Convert.ToString(result, 16));
                }
            }

            if (!string.IsNullOrEmpty(cygnusSettings.ServerIP))
            {
                // ServerIP may be a literal address or a host name. A name is resolved to the
                // first address DNS returns. If resolution throws or returns nothing, s keeps the
                // original text and is passed on unchanged.
                string s = cygnusSettings.ServerIP;
                IPAddress a = IPAddress.Any;
                if (!IPAddress.TryParse(s, out a))
                {
                    try
                    {
                        // Only index 0 of the resolved list is used, whichever address family it
                        // belongs to.
                        IPAddress[] servIP = Dns.GetHostAddresses(s);
                        if (null != servIP && servIP.Length > 0)
                        {
                            s = servIP[0].ToString();
                        }
                    }
                    catch (Exception e)
                    {
                        LogUtil.Log("CtiManager.InitCygnus: Unable to resolve PBX Address {0}: {1}", s, e.Message);
                    }
                }

                // This is the same CTI-only test used for the mode choice. That mode sends CtiPort
                // and LicensePort; every other mode sends SipPort and CtiPort.
                if (cygnusSettings.CtiOnly && cygnusSettings.CtiMode)
                {
                    result = cygnusCommon.SetServerInfoOnlyTapi(s, cygnusSettings.CtiPort, cygnusSettings.LicensePort);
                    if (result != 0)
                    {
                        LogUtil.Log("CygCmn.SetServerInfoOnlyTapi Error {0}", Convert.ToString(result, 16));
                    }
                }
                else
                {
                    result = cygnusCommon.SetServerInfo(s, cygnusSettings.SipPort, cygnusSettings.CtiPort);
                    if (result != 0)
                    {
                        LogUtil.Log("CygCmn.SetServerInfo Error {0}", Convert.ToString(result, 16));
                    }
                }
            }

            // SetSystemMode runs even when ServerIP was empty or earlier calls failed.
            result = cygnusCommon.SetSystemMode(cygnusSettings.SystemMode);
            if (result != 0)
            {
                LogUtil.Log("CygCmn.SetSystemMode Error {0}", Convert.ToString(result, 16));
            }

            // mode is reused here as a 0/1 NAT flag, since its Initialize meaning is already
            // stored in commonMode. The SetNatUse result is not checked.
            mode = 0;
            if (cygnusSettings.UseNat)
            {
                mode = 1;
            }
            cygnusCommon.SetNatUse(mode);

            // The port-range calls sit in a try, so an exception is logged through log instead of
            // aborting the rest of the setup. Non-zero return codes are logged one by one.
            try
            {
                result = cygnusCommon.SetLocalRtpRecvPort(cygnusSettings.LocalRtpPortMin, cygnusSettings.LocalRtpPortMax);
                if (result != 0)
                {
                    LogUtil.Log("CygCmn.SetLocalRtpRecvPort Error {0}", Convert.ToString(result, 16));
                }

                result = cygnusCommon.SetLocalSipRecvPort(cygnusSettings.LocalSipPortMin, cygnusSettings.LocalSipPortMax);
                if (result != 0)
                {
                    LogUtil.Log("CygCmn.SetLocalSipRecvPort Error {0}", Convert.ToString(result, 16));
                }
            }
            catch (Exception closeE)
            {
                log("CtiManager.InitCygnus Unable to set local SIP/RTP ports: " + closeE.Message); 
            }

            // Set UI spec - A-DRB24 for SL1100

            if (currentPbx >= PbxType.SL1100)
            {
                // This relies on PbxType ordering: SL1100 and any later enum value force the
                // A-DRB24 phone type. The comparison ignores case, so a-drb24 is left alone. Any
                // other value is overwritten in cygnusSettings itself, so the change persists for
                // later calls.
                if (string.Compare(cygnusSettings.PhoneType, "A-DRB24", true) != 0)
                {
                    LogUtil.Log("CtiManager.InitCygnus:  Change SL1100 phone type from {0} to A-DRB24", cygnusSettings.PhoneType);
                    cygnusSettings.PhoneType = "A-DRB24";
                }
            }

            // A failure is logged together with the phone type, so the rejected spec can be
            // identified; success is logged as well.
            result = cygnusCommon.SetPhoneUiSpec(cygnusSettings.PhoneType);
            if (result != 0)
            {
                LogUtil.Log("CygCmn.SetPhoneUiSpec Error {0} for phone {1}", Convert.ToString(result, 16), cygnusSettings.PhoneType);
            }
            else
            {
                LogUtil.Log("CgCmn.SetPhoneUiSpec to {0}", cygnusSettings.PhoneType);
            }
            // Fills the shared E911text and E911more fields with the engine's emergency-call
            // dialog wording; the return code is ignored.
            cygnusCommon.GetE911DialogWording(out E911text, out E911more);

            return true;
        }

        // Setup TAPI line device
        private static bool InitTapi()
        {
            // ipk and cisco are decided once from currentProvider. cisco wins the branch below,
            // and a provider that matches neither still goes to InitCaltetix, with ipk false.
            bool ipk = false;
            bool cisco = false;

            // tapiPhone is taken from TapiProvider only while it is null, so repeated calls keep
            // the existing phone object. The initialize result is only logged.
            if (tapiPhone == null)
            {
                tapiPhone = TapiProvider.TapiPhone;
                int iPhoneInit = tapiPhone.initialize(currentProvider, null);
                log("TapiPhone init: " + iPhoneInit);
            }

            // Prefixes are compared upper-cased, so providers starting with IPK or Cygnus in any
            // case take the CALTETIX path with ipk set.
            ipk = currentProvider.ToUpper().StartsWith("IPK") || currentProvider.ToUpper().StartsWith("CYGNUS");
            cisco = currentProvider.ToUpper().StartsWith("CISCO");

            try
            {
                // On the cisco path, currentPbx is set to CiscoCallM after the scan. Other
                // providers check licenses before scanning lines. An exception from either path is
                // logged, and the method still continues to the devList check.
                if (cisco)
                {
                    InitCisco();
                    currentPbx = PbxType.CiscoCallM;
                }
                else
                {
                    CheckLicenses();
                    InitCaltetix(ipk);
                }
            }
            catch (Exception e)
            {
                log("CtiManager.InitTapi Error: " + e.Message);
                log(e.StackTrace);
            }

            try
            {
                // An empty devList after the scan means no usable device was found. Both TAPI
                // objects are shut down and set to null, so a later InitTapi call creates the
                // phone object afresh, and this call returns false.
                if (devList.Count == 0)
                {
                    if (tapiLine != null)
                    {
                        tapiLine.shutdown();
                        tapiLine = null;
                    }
                    if (tapiPhone != null)
                    {
                        tapiPhone.shutdown();
                        tapiPhone = null;
                    }
                }
                else
                {
                    if (LogCalls)
                    {
                        InitCallLog();
                    }
                    // Device status is first sent after 60 seconds and then every 60 seconds. The
                    // timer is kept in a static field so it stays reachable; an unreferenced
                    // System.Threading.Timer can be collected and stop firing.
                    m_tmrStatus = new Timer(new TimerCallback(SendDeviceStatus), string.Empty, 60000, 60000);
                    CheckMemory();
                    // CheckCalls is skipped whenever the cygnus flag is set.
                    if (!cygnus)
                    {
                        CheckCalls();
                    }

                    // Everything below applies to non-cisco providers only. PBX-specific loading
                    // is queued on thread-pool threads so it does not block start-up: CS1K gets
                    // XmlInitProc, SV8100 gets LoadOMProc, and other PBX types get neither.
                    if (!cisco)
                    {
                        if (currentPbx == PbxType.CS1K)
                        {
                            ThreadPool.QueueUserWorkItem(XmlInitProc);
                        }
                        else if (currentPbx == PbxType.SV8100)
                        {
                            ThreadPool.QueueUserWorkItem(LoadOMProc);
                        }
                        // check every 5 seconds for parked calls
                        tmrParkCheck = new Timer(new TimerCallback(CheckParkedCalls), string.Empty, 5000, 5000);
                        ReleaseAllLicenses();

                        // The ACD proxy is built only when allowAcd is set. It is told to
                        // synchronize device agents, uses reportLimit, and sends through the
                        // shared udpSender. If Initialize fails, this is logged, but the proxy
                        // stays assigned to acdProxy.
                        if (allowAcd)
                        {
                            acdProxy = new AcdProxy();
                            acdProxy.SynchronizeDevAgents = true;
                            acdProxy.ReportingLimit = reportLimit;
                            log("acdProxy created");
                            if (acdProxy.Initialize(udpSender))
                            {
                                log("AcdProxy.Initialize OK");
                            }
                            else
                            {
                                log("AcdProxy.Initialize failed");
                            }
                        }
                        else
                        {
                            log("allowAcd = false");
                        }
                    }
                }
            }
            catch
            {
            }
            // The result depends only on whether any device was found. Exceptions from the block
            // above are caught without logging, so a partly finished setup still returns true when
            // devList is non-empty.
            return (devList.Count > 0);
        }


        /// <summary>
        /// Scans TAPI phone devices and then line devices, keeping those whose names begin with
        /// cisco. It pairs each new line with an associated phone, opens a CiscoDevice for it, and
        /// finally closes and removes every devList entry not matched in this scan. Any exception
        /// is logged and ends the scan wherever it stopped.
        /// </summary>
        internal static void InitCisco()
        {
            int numDevs;
            PhoneDescriptor pd;

            int apiVersion = 0;
            int extVersion = 0;

            int id;
            int i;
            string pName;

            int phoneID = -1;

            DeviceDescriptorList deviceList = new DeviceDescriptorList();
            // lineList is keyed by PermanentLineID, so lines can later be read back in ascending
            // permanent ID order instead of TAPI enumeration order. SortedList.Add throws on a
            // duplicate key, which would end the scan through the outer catch.
            SortedList<int, DeviceDescriptor> lineList = new SortedList<int,DeviceDescriptor>();
            DeviceDescriptorList addLines;

            DeviceDescriptor ndd;
            ILineCapabilities cap;
            IPhoneCapabilities pCap;

            // matchedDevs collects every device found in this scan, whether new or already open.
            // Any devList entry left out of it is closed in the final pass.
            SelteLioDeviceList matchedDevs = new SelteLioDeviceList();
            try
            {
                if (tapiPhone != null)
                {
                    // A new PhoneMonitor is created and event handlers are attached each time this
                    // runs with a phone object. phoneDescList is cleared and rebuilt from scratch.
                    phMon = new PhoneMonitor();
                    phMon.OnPhoneStateChanged += new PhoneStateChangedEvent(phMon_OnPhoneStateChanged);
                    tapiPhone.OnPhoneCreate += new PhoneCreateEvent(OnPhoneCreate);

                    phoneDescList.Clear();
                    numDevs = tapiPhone.NumDevices;
                    log("Phone Device Count = " + numDevs.ToString());
                    for (id = 0; id < numDevs; id++)
                    {
                        // Phone API versions are negotiated in the TAPI range 1.0 (0x00010000)
                        // through 2.2 (0x00020002), with extension versions up to 0x01000000.
                        apiVersion = tapiPhone.negotiatePhoneAPIVersion(id, 0x00010000, 0x00020002);
                        extVersion = tapiPhone.negotiateExtVersion(id, apiVersion, 0, 0x01000000);
                        
                        pCap = tapiPhone.getDeviceCapabilities(id, apiVersion, extVersion);
                        if (pCap != null)
                        {
                            pName = pCap.PhoneName;
                            // The "Cisco" prefix test on phone names is case-sensitive, unlike the
                            // lower-cased line test below. SetDeviceName runs on the descriptor
                            // before it is stored in phoneDescList.
                            if (pName != null && pCap.PhoneName.StartsWith("Cisco"))
                            {
                                pd = new PhoneDescriptor(id, pName, pCap.PhoneInfo);
                                pd.ApiVersion = apiVersion;
                                pd.ExtendedVersion = extVersion;
                                SetDeviceName(pd);
                                phoneDescList.Add(pd);
                                log("CtiManager.InitCisco:  Add phone " + pName);
                            }
                        }
                    }
                }
                if (tapiLine != null)
                {
                    numDevs = tapiLine.NumDevices;
                    log("Number of Line Devices = " + numDevs);
                    if(numDevs > 0)
                    {
                        // GetTranslateCaps is called only when at least one line exists.
                        GetTranslateCaps();
                    }
                    string provider = string.Empty;
                    string devName = string.Empty;

                    string s = string.Empty;
                    int j;
                    string number = string.Empty;
                    int i1;
                    int i2;

                    for (id = 0; id < numDevs; id++)
                    {
                        // Lines negotiate API versions 1.0 through 2.1. A non-positive result
                        // leaves devName empty, so the line is skipped. A negative extension
                        // version is clamped to 0 before the capabilities are read.
                        apiVersion = tapiLine.negotiateAPIVersion(id, 0x00010000, 0x00020001);
                        devName = string.Empty;
                        cap = null;
                        if (apiVersion > 0)
                        {
                            extVersion = tapiLine.negotiateExtVersion(id, apiVersion, 0, 0x00100000);
                            if (extVersion < 0)
                            {
                                extVersion = 0;
                            }

                            cap = tapiLine.getDeviceCapabilities(id, apiVersion, extVersion);
                            if (cap != null)
                            {
                                if(cap.LineName != null)
                                {
                                    // provider falls back from ProviderInfo to SwitchInfo and then
                                    // to an empty string. Here it is only logged and lower-cased,
                                    // not used for filtering.
                                    provider = cap.ProviderInfo;
                                    if(provider == null)
                                    {
                                        provider = cap.SwitchInfo;
                                    }
                                    if(provider == null)
                                    {
                                        provider = string.Empty;
                                    }

                                    s = cap.LineName.ToLower().Trim();
                                    // matchedDevs is only filled in the later loop and is still
                                    // empty here, so every named line is logged.
                                    if (matchedDevs.Count == 0)
                                    {
                                        LogUtil.Log("Checking line " + s + " on " + provider);
                                    }
                                    
                                    provider = provider.ToLower();
                                    devName = s;
                                }
                            }

                        }
                        // devName was lower-cased and trimmed, so this prefix test ignores case.
                        if (!string.IsNullOrEmpty(devName) && devName.StartsWith("cisco"))
                        {
                            if (phoneID < 0)
                            {
                                phoneID = id;
                            }

                            // The number is the text inside the last parentheses. Example: cisco x
                            // [1] (2001) gives i just past '(' and j at ')', so the number is
                            // 2001. With no ')' after it, the rest of the name is taken. A '(' at
                            // index 0, or no '(' at all, makes the whole lower-cased name the
                            // number.
                            i = devName.LastIndexOf('(');
                            number = string.Empty;
                            if (i > 0)
                            {
                                i++;
                                j = devName.LastIndexOf(')');
                                if (j > i)
                                {
                                    number = devName.Substring(i, j - i);
                                }
                                else
                                {
                                    number = devName.Substring(i);
                                }
                            }
                            else
                            {
                                number = devName;
                            }
                            ndd = new DeviceDescriptor();

                            // The display name keeps its original case and, when a '[' appears
                            // after position 0, starts at that bracket. For example, cisco x [1]
                            // (2001) becomes [1] (2001).
                            ndd.Name = cap.LineName.Trim();
                            s = ndd.Name;
                            i1 = s.IndexOf('[');
                            if (i1 > 0)
                            {
                                s = s.Substring(i1);
                                ndd.Name = s;
                            }
                            ndd.Number = number;
                            ndd.ID = id;
                            ndd.ApiVersion = apiVersion;
                            ndd.ExtendedVersion = extVersion;
                            deviceList.Add(ndd);
                            log(string.Format("Add line device {0}/{1}", cap.PermanentLineID, ndd.Name));
                            lineList.Add(cap.PermanentLineID, ndd);                            
                        }
                    }

                    // deviceList is rebuilt from lineList, so the processing below follows
                    // ascending PermanentLineID order.
                    deviceList = new DeviceDescriptorList();
                    for(i1 = 0;i1 < lineList.Count;i1++)
                    {
                        deviceList.Add(lineList[lineList.Keys[i1]]);
                    }

                    i = 0;
                    while (i < deviceList.Count)
                    {
                        ndd = deviceList[i];
                        i++;
                        // Devices already in devList, looked up by TAPI line ID, are only marked
                        // as matched; new ones are classified and opened.
                        SelteLioDevice odev = devList.Find(ndd.ID);
                        if (odev == null)
                        {
                            addLines = null;
                            pd = GetAssociatedPhone(ndd);
                            if (pd != null)
                            {
                                // An associated phone whose Info starts with CTI marks the line as
                                // a CTI port. Any other associated phone lets GetAdditionalLines
                                // gather extra lines for it from deviceList. Without a phone, a
                                // name containing [ctiparkdevice], in any case, marks a park
                                // orbit.
                                if (pd.Info.Trim().StartsWith("CTI"))
                                {
                                    ndd.DeviceType = DeviceTypes.CtiPort;
                                }
                                else
                                {
                                    addLines = GetAdditionalLines(ndd, deviceList);
                                }
                            }
                            else if (ndd.Name.ToLower().Contains("[ctiparkdevice]"))
                            {
                                ndd.DeviceType = DeviceTypes.ParkOrbit;
                            }
                            odev = new CiscoDevice(ndd, pd, addLines);
                            // Open returning 0 means success. A line that fails to open is not
                            // added to devList or matchedDevs, so a later scan finds it missing
                            // and tries it again.
                            if (((CiscoDevice)odev).Open() == 0)
                             {
                                if (ndd.DeviceType == DeviceTypes.CtiPort)
                                {
                                    int iWOut = ((CiscoDevice)odev).WaveOutID;
                                    LogUtil.Log("Device {0} Wave Out is {1}", ndd.Number, iWOut);
                                    // CTI ports have their wave-out ID logged and are marked as
                                    // having no display.
                                    ndd.HasDisplay = false;
                                }
                                // A number listed in monDevices gets forced logging on its device.
                                if (monDevices.IndexOf(ndd.Number) >= 0)
                                {
                                    ((CiscoDevice)odev).ForceLogging = true;
                                    LogUtil.Log("Force Monitoring of device " + ndd.Number);
                                }
                                devDescriptorList.Add(ndd);
                                devList.Add(odev);
                                matchedDevs.Add(odev);
                                if (ndd.DeviceType != DeviceTypes.Trunk)
                                {
                                    // Only non-trunk numbers that parse as int widen dialPlanLen.
                                    // For example, 20015 raises the length from 4 to 5. A
                                    // whole-name fallback, or a number too long for int such as
                                    // twelve digits, fails TryParse and is ignored.
                                    if(int.TryParse(ndd.Number, out i2))
                                    {
                                        if (ndd.Number.Length > dialPlanLen)
                                        {
                                            dialPlanLen = ndd.Number.Length;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            matchedDevs.Add(odev);
                        }
                    }

                }

                // Final pass: every devList entry not seen in this scan is closed and its
                // descriptor removed. Removal from devList waits for the loop below, so this index
                // walk is not disturbed.
                SelteLioDeviceList rem = new SelteLioDeviceList();
                numDevs = 0;
                while (numDevs < devList.Count)
                {
                    SelteLioDevice dev = (CiscoDevice)devList[numDevs];
                    try
                    {
                        if(matchedDevs.Find(dev.DeviceID) == null)
                        {
                            rem.Add(dev);
                            ndd = devDescriptorList.Find(dev.DeviceID);
                            if (ndd != null)
                            {
                                devDescriptorList.Remove(ndd);
                            }
                            dev.Close();
                        }
                    }
                    catch (Exception e)
                    {
                        LogUtil.Log("Error closing device " + dev.DeviceName + ": " + e.Message);
                    }

                    numDevs++;
                }
                // Removes each closed device from devList, taking rem from the front until it is
                // empty.
                while (rem.Count > 0)
                {
                    devList.Remove(rem[0]);
                    rem.RemoveAt(0);
                }
                // settings.DialPlanLength is only raised, never lowered, to match the longest
                // number seen.
                if (settings != null)
                {
                    if (settings.DialPlanLength < dialPlanLen)
                    {
                        settings.DialPlanLength = dialPlanLen;
                    }
                }
            }
            catch (Exception e)
            {
                log("CtiManager.InitCisco Error: " + e.Message);
                log(e.StackTrace);
            }
        }

        /// <summary>
        /// Scans the TAPI lines of the first CALTETIX-family provider found and applies the registry
        /// filters. It pairs lines with phone devices, opens new ones, and sets up monitoring, BELNETIA
        /// entries and voicemail per extension.
        /// </summary>
        internal static void InitCaltetix(bool ipk)
        {
            int numDevs;
            int apiVersion;
            int extVersion;
            int i;
            // j starts at -1 and records the index of the first accepted line. It is later reused
            // as a loop counter for phone tokens and for the synthetic trunks.
            int j = -1;
            DeviceDescriptorList deviceList = new DeviceDescriptorList();
            DeviceDescriptorList phoneList = new DeviceDescriptorList();
            DeviceDescriptorList virLineList = new DeviceDescriptorList();

            DeviceDescriptor ndd;
            ILineCapabilities cap;
            IPhoneCapabilities pCap;

            bool virtualsIgnored = false;
            bool trunksIgnored = false;
            // countTrunks is fixed to true, so trunk lines without a numeric token always get
            // synthetic numbers below.
            bool countTrunks = true;
            int countTrunk = 0;
            bool noPhonesAllowed = false;

            // allowedExts stays null when the Extensions value is empty, which means no number
            // filtering. A non-empty list admits only the listed numbers.
            StringCollection allowedExts = null;
            
            try
            {
                // BELNETIA entries are rebuilt on every scan.
                BelnetiaDevices.Clear();

                if (tapiLine != null)
                {
                    numDevs = tapiLine.NumDevices;
                    log("Number of Line Devices = " + numDevs);
                    if (numDevs > 0)
                    {
                        GetTranslateCaps();
                    }
                    string s;
                    int j1;
                    string[] tokens;
                    string devName = string.Empty;
                    string provider = string.Empty;
                    bool tapiP = false;
                    RegistryKey key = null;
                    // CreateSubKey opens the service key or creates it. Missing filter values are
                    // written back as defaults (False or empty), so they exist on the next start.
                    // A value that is present but not a valid boolean leaves its flag false,
                    // because bool.TryParse outputs false on failure.
                    key = Registry.LocalMachine.CreateSubKey(SERVICE_KEY);
                    if (key != null)
                    {
                        s = key.GetValue("IgnoreVirtuals", string.Empty) as string;
                        if (!string.IsNullOrEmpty(s))
                        {
                            bool.TryParse(s, out virtualsIgnored);
                        }
                        else
                        {
                            key.SetValue("IgnoreVirtuals", bool.FalseString);
                        }
                        s = key.GetValue("IgnoreTrunks", string.Empty) as string;
                        if (!string.IsNullOrEmpty(s))
                        {
                            bool.TryParse(s, out trunksIgnored);
                        }
                        else
                        {
                            key.SetValue("IgnoreTrunks", bool.FalseString);
                        }

                        s = key.GetValue("NoPhones", string.Empty) as string;
                        if (!string.IsNullOrEmpty(s))
                        {
                            bool.TryParse(s, out noPhonesAllowed);
                        }
                        else
                        {
                            key.SetValue("NoPhones", bool.FalseString);
                        }

                        s = key.GetValue("Extensions", string.Empty) as string;
                        if (!string.IsNullOrEmpty(s))
                        {
                            // Extensions is a comma-separated list with each entry trimmed, so
                            // '201, 202' yields 201 and 202. A trailing comma adds an empty entry.
                            string[] ats = s.Split(',');
                            allowedExts = new StringCollection();
                            for (i = 0; i < ats.Length; i++)
                            {
                                allowedExts.Add(ats[i].Trim());
                            }
                        }
                        else
                        {
                            key.SetValue("Extensions", string.Empty);
                        }
                        key.Close();
                    }

                    for (i = 0; i < numDevs; i++)
                    {
                        // Lines negotiate API versions 1.0 through 3.0; a line that yields no
                        // version is skipped without logging.
                        apiVersion = tapiLine.negotiateAPIVersion(i, 0x00010000, 0x00030000);
                        if (apiVersion > 0)
                        {
                            extVersion = tapiLine.negotiateExtVersion(i, apiVersion, 0, 0x00090000);
                            cap = tapiLine.getDeviceCapabilities(i, apiVersion, extVersion);
                            if (cap != null)
                            {
                                if(cap.LineName != null)
                                {
                                    provider = cap.ProviderInfo;
                                    if (provider == null)
                                    {
                                        provider = cap.SwitchInfo;
                                    }
                                    if (provider == null)
                                    {
                                        provider = string.Empty;
                                    }

                                    // s is the upper-cased name used for the token and type tests,
                                    // while Name keeps the original text.
                                    s = cap.LineName.ToUpper().Trim();
                                    if (deviceList.Count == 0)
                                    {
                                        LogUtil.Log("Checking line " + s + " on " + provider);
                                    }

                                    provider = provider.ToLower();
                                    // devName is fixed once, by the first named line that meets
                                    // two tests. Its provider must not contain "client". Either
                                    // the provider names caltetix, sv8100 or cygnus, or the line name
                                    // starts with extension, virtual or trunk. After that, only
                                    // lines from the same provider, compared case-insensitively,
                                    // are taken.
                                    if (string.IsNullOrEmpty(devName) && provider.IndexOf("client") < 0)
                                    {
                                        if (provider.IndexOf("caltetix") >= 0)
                                        {
                                            devName = provider;
                                        }
                                        else if (provider.IndexOf("sv8100") >= 0)
                                        {
                                            devName = provider;
                                        }
                                        else if (provider.IndexOf("cygnus") >= 0)
                                        {
                                            devName = provider;
                                        }
                                        else
                                        {
                                            string lineName = cap.LineName.ToLower();
                                            if (lineName.StartsWith("extension"))
                                            {
                                                devName = provider;
                                            }
                                            else if (lineName.StartsWith("virtual"))
                                            {
                                                devName = provider;
                                            }
                                            else if (lineName.StartsWith("trunk"))
                                            {
                                                devName = provider;
                                            }
                                        }
                                    }
                                    
                                    // tapiP is true only for lines whose provider equals the
                                    // chosen devName, ignoring case.
                                    tapiP = false;
                                    if (!string.IsNullOrEmpty(devName))
                                    {
                                        tapiP = (string.Compare(devName, provider, true) == 0);
                                    }

                                    if (tapiP)
                                    {
                                        if (j < 0)
                                        {
                                            j = i;
                                        }

                                        // The first space-separated token that starts with a digit
                                        // becomes the number. Example: EXTENSION 201 ORDINARY
                                        // gives number 201 and type Ordinary. The type tests are
                                        // substring checks in the order TRUNK, VIRTUAL, ORDINARY,
                                        // and a name containing none of them keeps the
                                        // descriptor's default type.
                                        tokens = s.Split(' ');
                                        ndd = null;
                                        for (j1 = 0; j1 < tokens.Length; j1++)
                                        {
                                            if (tokens[j1].Length > 0)
                                            {
                                                if (char.IsDigit(tokens[j1][0]))
                                                {
                                                    ndd = new DeviceDescriptor();
                                                    ndd.Number = tokens[j1];
                                                    ndd.ID = i;
                                                    ndd.Name = cap.LineName.Trim();
                                                    ndd.ApiVersion = apiVersion;
                                                    ndd.ExtendedVersion = extVersion;

                                                    if(s.IndexOf("TRUNK") >= 0)
                                                    {
                                                        ndd.DeviceType = DeviceTypes.Trunk;
                                                        countTrunk++;
                                                    }
                                                    else if(s.IndexOf("VIRTUAL") >= 0)
                                                    {
                                                        ndd.DeviceType = DeviceTypes.VirtualExtension;
                                                        // Virtual extensions get BLF only when the provider
                                                        // is not on the ipk path.
                                                        ndd.BlfEnabled = !ipk;
                                                    }
                                                    else if(s.IndexOf("ORDINARY") >= 0)
                                                    {
                                                        ndd.DeviceType = DeviceTypes.Ordinary;
                                                    }

                                                    if (ndd.DeviceType == DeviceTypes.Trunk)
                                                    {
                                                        // Each skip uses break, so the filtered line is not
                                                        // added and no later token is tried. ndd stays
                                                        // non-null, so a skipped trunk is not turned into a
                                                        // synthetic trunk either, although countTrunk was
                                                        // already incremented for it.
                                                        if (trunksIgnored)
                                                        {
                                                            LogUtil.Log("CtiManager.InitTapi Skip trunk {0}", ndd.Number);
                                                            break;
                                                        }
                                                    }
                                                    if (ndd.DeviceType == DeviceTypes.VirtualExtension)
                                                    {
                                                        if (virtualsIgnored)
                                                        {
                                                            LogUtil.Log("CtiManager.InitTapi Skip virtual extension {0}", ndd.Number);
                                                            break;
                                                        }
                                                    }

                                                    // The allowed list applies to every device type,
                                                    // trunks included, and matches the number text
                                                    // exactly.
                                                    if (allowedExts != null && allowedExts.IndexOf(ndd.Number) < 0)
                                                    {
                                                        LogUtil.Log("CtiManager.InitTapi Skip Extension {0}", ndd.Number);
                                                        break;
                                                    }
                                                    deviceList.Add(ndd);
                                                    break;
                                                }
                                            }
                                        }
                                        // A TRUNK line with no numeric token gets the synthetic
                                        // number 9000 plus the running trunk count. For example,
                                        // after two numbered trunks the next unnumbered one
                                        // becomes 9003. These lines go into virLineList and bypass
                                        // the trunk, virtual and extension filters.
                                        if (ndd == null)
                                        {
                                            if (countTrunks && s.StartsWith("TRUNK"))
                                            {
                                                countTrunk++;

                                                ndd = new DeviceDescriptor();
                                                ndd.Name = cap.LineName;
                                                ndd.Number = (countTrunk + 9000).ToString();
                                                ndd.ID = i;
                                                ndd.ApiVersion = apiVersion;
                                                ndd.ExtendedVersion = extVersion;
                                                ndd.DeviceType = DeviceTypes.Trunk;
                                                virLineList.Add(ndd);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    log("Ignoring line with no name from provider " + currentProvider);
                                }
                            }
                            else
                            {
                                log("No capabilities for device #" + i);
                            }
                        }
                    }

                }

                // The phone scan is skipped entirely when NoPhones is set. Every line then has no
                // phone, so extensions are marked as having no display below.
                if (tapiPhone != null && !noPhonesAllowed)
                {
                    numDevs = tapiPhone.NumDevices;
                    log("Phone Device Count = " + numDevs);
                    for (i = 0; i < numDevs; i++)
                    {
                        // Phone API versions are negotiated from 0 up to 3.0, and a negative
                        // extension version is clamped to 0.
                        apiVersion = tapiPhone.negotiatePhoneAPIVersion(i, 0, 0x00030000);
                        if (apiVersion > 0)
                        {
                            extVersion = tapiPhone.negotiateExtVersion(i, apiVersion, 0, 0x00030000);
                            if (extVersion < 0)
                            {
                                extVersion = 0;
                            }
                            pCap = tapiPhone.getDeviceCapabilities(i, apiVersion, extVersion);
                            if (pCap != null)
                            {
                                // These prefix checks are case-sensitive, unlike the upper-cased
                                // check in InitTapi. CALTETIX phones carry no number and pair by name
                                // only.
                                if (currentProvider.StartsWith("CALTETIX"))
                                {
                                    if (pCap.PhoneName != null)
                                    {
                                        if (pCap.PhoneName.StartsWith("CALTETIX"))
                                        {
                                            ndd = new DeviceDescriptor();
                                            ndd.Name = pCap.PhoneName.Trim();
                                            ndd.ID = i;
                                            ndd.ApiVersion = apiVersion;
                                            ndd.ExtendedVersion = extVersion;
                                            phoneList.Add(ndd);
                                        }
                                    }
                                }
                                else if (currentProvider.StartsWith("Aspire") ||
                                    currentProvider.StartsWith("IPK") ||
                                    currentProvider.StartsWith("Cygnus"))
                                {
                                    if (pCap.PhoneName != null)
                                    {
                                        // For these providers, phones whose names contain
                                        // EXTENSION are numbered by their first token that starts
                                        // with a digit, the same way as the line parser above. The
                                        // loop reuses j, so j no longer holds the first line index
                                        // afterwards.
                                        string s = pCap.PhoneName.ToUpper().Trim();
                                        if (s.IndexOf("EXTENSION") >= 0)
                                        {
                                            string[] toks = s.Split(' ');
                                            for (j = 0; j < toks.Length; j++)
                                            {
                                                if (toks[j].Length > 0)
                                                {
                                                    if (char.IsDigit(toks[j][0]))
                                                    {
                                                        ndd = new DeviceDescriptor();
                                                        ndd.Name = pCap.PhoneName.Trim();
                                                        ndd.ID = i;
                                                        ndd.Number = toks[j];
                                                        ndd.ApiVersion = apiVersion;
                                                        ndd.ExtendedVersion = extVersion;
                                                        phoneList.Add(ndd);
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Synthetic trunks are appended last, so they are opened after all numbered lines.
                if (countTrunks)
                {
                    for (j = 0; j < virLineList.Count; j++)
                    {
                        deviceList.Add(virLineList[j]);
                    }
                }

                // MaintMsgStart(true) is tried on the first device that is online or opens.
                // monStarted is then forced true even if the call failed, so the attempt happens
                // once per scan.
                bool monStarted = false;
                numDevs = 0;
                while (numDevs < deviceList.Count)
                {
                    ndd = deviceList[numDevs];

                    // The phone for this line is looked up in phoneList by the line's name and may
                    // be null.
                    DeviceDescriptor phone = phoneList.Find(ndd.Name);
                    // devList is searched by TAPI line ID. An existing device object is reused;
                    // otherwise a new CALTETIXDevice is built from the descriptor, the optional
                    // phone and ipk.
                    CALTETIXDevice dev = (CALTETIXDevice)devList.Find(ndd.ID);
                    if (dev == null)
                    {
                        dev = new CALTETIXDevice(ndd, phone, ipk);
                    }

                    // IsOnline short-circuits Open for devices that are already running. A failed
                    // Open skips all setup for that line, but the line stays in deviceList, so the
                    // removal pass below keeps its record.
                    if(dev.IsOnline || dev.Open() == 0)
                    {
                        if (!monStarted)
                        {
                            monStarted = dev.MaintMsgStart(true);
                            LogUtil.Log("{0} InitCaltetix: MaintMsgStart All devices result = {1}", ndd.Number, monStarted);
                            if (!monStarted)
                            {
                                monStarted = true;
                            }
                        }
                        if (monDevices.IndexOf(ndd.Number) >= 0)
                        {
                            dev.ForceLogging = true;
                            LogUtil.Log("Force Monitoring of device " + ndd.Number);
                        }
                            
                        // New devices are added to devList. If devDescriptorList already holds an
                        // entry with the same number, the old descriptor is kept, and a different
                        // line ID on it is logged as a duplicate extension.
                        if (devList.IndexOf(dev) < 0)
                        {
                            DeviceDescriptor nd = devDescriptorList.FindByNumber(ndd.Number);
                            if (nd != null)
                            {
                                if (nd.ID != ndd.ID)
                                {
                                    LogUtil.Log("InitCaltetix: Duplicate extension number found for {0} and {1}", nd.Name, ndd.Name);
                                }
                                LogUtil.Log("{0} InitCaltetix: Device already in dev list cache", ndd.Number);
                            }
                            else
                            {
                                devDescriptorList.Add(ndd);
                            }
                            devList.Add(dev);
                        }

                        // check for BELNETIA
                        if (settings.BelnetiaAddress.Length > 0 && settings.BelnetiaPort.Length > 0 && ndd.DeviceType == DeviceTypes.Extension)
                        {
                            // Only extensions with a hidden profile get an BELNETIA entry, one per
                            // number.
                            LogUtil.Log("{0} InitCaltetix: Check for BELNETIA profile", ndd.Number);
                            HiddenProfile hp = RetrieveHiddenProfileByNumber(ndd.Number);
                            if (hp != null)
                            {
                                // BelnetiaDevices was cleared at the start of the scan, and the
                                // ContainsKey check keeps the first entry when two lines share a
                                // number.
                                BelnetiaDevice ad = new BelnetiaDevice();

                                ad.Extension = ndd.Number;
                                if (!BelnetiaDevices.ContainsKey(ndd.Number))
                                {
                                    LogUtil.Log("InitCALTETIX: Add BELNETIA device for {0} to {1}", ad.Extension, settings.BelnetiaAddress);
                                    BelnetiaDevices.Add(ndd.Number, ad);
                                }                                
                            }
                        }

                        // Unlike InitCisco, any non-trunk number widens dialPlanLen here, whether
                        // numeric or not.
                        if (ndd.DeviceType != DeviceTypes.Trunk)
                        {
                            if (ndd.Number.Length > dialPlanLen)
                            {
                                dialPlanLen = ndd.Number.Length;
                            }

                            if (ndd.DeviceType == DeviceTypes.Extension)
                            {
                                // An extension shows no display when it has no paired phone or
                                // when Ordinary appears after position 0 of its name, compared
                                // case-sensitively. Every other non-trunk type is marked as having
                                // no display. Voicemail setup runs for extensions only, and only
                                // success is logged.
                                if (phone == null || ndd.Name.IndexOf("Ordinary")> 0)
                                {
                                    ndd.HasDisplay = false;
                                }
                                if (dev.VmInitialize())
                                {
                                    log(string.Format("CtiManager.InitCaltetix {0} VmInitialize OK", ndd.Number));
                                }
                            }
                            else
                            {
                                ndd.HasDisplay = false;
                            }
                        }
                    }
                    
                    numDevs++;
                }

                // Final pass: descriptors of devList entries whose line ID did not appear in this
                // scan's deviceList are removed from devDescriptorList and logged by name.
                SelteLioDeviceList rem = new SelteLioDeviceList();
                numDevs = 0;
                while (numDevs < devList.Count)
                {
                    CALTETIXDevice dev = devList[numDevs] as CALTETIXDevice;
                    try
                    {
                        ndd = deviceList.Find(dev.DeviceID);
                        if(ndd == null)
                        {
                            rem.Add(dev);
                            ndd = devDescriptorList.Find(dev.DeviceID);
                            if (ndd != null)
                            {
                                devDescriptorList.Remove(ndd);
                                LogUtil.Log("InitCaltetix: Remove non-TAPI device {0}", ndd.Name);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LogUtil.Log("Error closing device " + dev.DeviceName + ": " + e.Message);
                    }

                    numDevs++;
                }
            }
            catch (Exception e)
            {
                // Any exception ends the scan and is logged with its message only; InitCisco also
                // logs the stack trace.
                log("CtiManager.InitCaltetix Error: " + e.Message);
            }
        }

        /// <summary>
        /// Timer-style callback that checks delayed ring on extensions only. Each devList entry is
        /// cast to CALTETIXDevice, so any other device type throws and ends the pass through the catch.
        /// </summary>
        internal static void CheckDelayRing(object state)
        {
            try
            {
                foreach (CALTETIXDevice nDev in devList)
                {
                    // Only devices typed as Extension are checked; others are passed over without
                    // a call.
                    if (nDev.Descriptor.DeviceType == DeviceTypes.Extension)
                    {
                        nDev.CheckDelayRing();
                    }
                }
            }
            catch (Exception e)
            {
                log("CtiManager.CheckDelayRing Error: " + e.Message);
            }
        }
    }
}
