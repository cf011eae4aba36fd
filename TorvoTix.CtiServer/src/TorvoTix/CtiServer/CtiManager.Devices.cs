/*
 * Loads PBX configuration through xpWrapper into shared static state, writes a few service options
 * to an ini file and the registry, picks the local IPv4 address that shares a subnet with the PBX,
 * records finished calls, and controls which remote client owns each device. XmlRetrieveSettings
 * drives a full refresh. It reads the general settings first and then calls the per-area readers
 * in a fixed order. These readers update statics such as settings, securePort and vMailPilot, and
 * push abandon-alert options to acdProxy. OpenDevice and CloseDevice serialize on OpenLock or on
 * the device object and track ownership through the descriptor Owner and the Cygnus OwnerCount.
 * LogCall writes through the CallLogger that InitCallLog creates.
 */
#region Using directives

using System;
using System.Data;
using BELNETIA.Network;
using ElriNia;
using System.IO;
using System.Xml;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Collections.Specialized;
using System.Threading;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;
using TorvoTix.UdpEvent;

using BraviRia;
using Constants;

using Microsoft.Win32;
using System.Collections.Generic;
using AcdCommon;
using WinUtils;
#endregion Using directives

namespace TorvoTix.CtiServer
{
    // This object is remotable:
    public partial class CtiManager : MarshalByRefObject, ICtiManager, ElriNiaManager, IPhoneMsgServer, IProfilesManager
    {
        #region Xml Pro

        /// <summary>
        /// Returns null when XmlProInit fails or when the wrapper returns no settings. Only the
        /// second case is logged, with the wrapper's LastErrorText.
        /// </summary>
        public static UcAcdMisSettings XmlGetAcdSettings()
        {
            UcAcdMisSettings settings = null;
            if (XmlProInit())
            {
                settings = xpWrapper.GetAcdMisSettings();
                if (settings == null)
                {
                    log("CtiManager.GetAcdSettings Failed: " + xpWrapper.LastErrorText);
                }
            }
            return settings;
        }

        /// <summary>
        /// Reads the abandon settings and, when acdProxy exists, turns them into an AlertSettings
        /// and pushes it to the proxy. The returned value does not depend on whether the push
        /// happened.
        /// </summary>
        public static UcAbandonSettings XmlGetAbandonSettings()
        {
            UcAbandonSettings settings = null;
            if (XmlProInit())
            {
                settings = xpWrapper.GetAbandonSettings();
                if (settings == null)
                {
                    log("CtiManager.GetAbandonSettings Failed: " + xpWrapper.LastErrorText);
                    return settings;
                }

                log("CtiManager.GetAbandonSettings: " + settings.ToString());
                if (acdProxy != null)
                {
                    log("CtiManager.GetAbandonSettings: Update Settings");
                    TimeSpan ts;
                    AlertSettings alertSettings = new AlertSettings();
                    string t = settings.ClearTime;
                    if (t.Length < 7)
                        t += ":00";
                    // When ClearTime does not parse, AutoClearTime keeps the value the new
                    // AlertSettings started with, and the failure is only logged.
                    if (TimeSpan.TryParse(settings.ClearTime, out ts))
                    {
                        log("Set Abandon Alert Auto Clear Time to " + ts.ToString());
                        alertSettings.AutoClearTime = ts;
                    }
                    else
                    {
                        log("GetAbandonSettings: Unable to parse ClearTime(hh:mm): " + settings.ClearTime);
                    }
                    // ClearOnDuplicateID is copied whether or not either time value parsed.
                    alertSettings.ClearOnDuplicateID = settings.ClearDuplicates;

                    t = settings.MinWaitTime;
                    // MinWaitTime is stored as mm:ss, and TimeSpan.TryParse would read a bare
                    // "02:30" as 2 hours 30 minutes. Prefixing "00:" to any value shorter than 7
                    // characters gives "00:02:30", which is 2 minutes 30 seconds.
                    if (t.Length < 7)
                        t = "00:" + t;
                    if (TimeSpan.TryParse(t, out ts))
                    {
                        log("Set Abandon Alert Minimum Wait Time to " + ts.ToString());
                        alertSettings.MinWaitTime = ts;
                    }
                    else
                    {
                        log("GetAbandonSettings: Unable to parse MinWaitTime(mm:ss): " + settings.MinWaitTime);
                    }
                    alertSettings.EnableAlerts = settings.EnableAlerts;
                    // The update is sent even when a time value failed to parse; those fields keep
                    // their initial values.
                    acdProxy.UpdateSettings(alertSettings);
                }
                else
                {
                    log("CtiManager.GetAbandonSettings: ACD Proxy is NULL");
                }
            }
            return settings;
        }
		/// <summary>
		/// Full settings refresh. Nothing else runs unless XmlProInit succeeds and
		/// GetServerSettings returns a value. The general settings are returned to the caller, and
		/// everything else is applied as side effects on shared state.
		/// </summary>
		public static UcGeneralSettings XmlRetrieveSettings()
		{
			UcGeneralSettings settings = null;
            if (XmlProInit())
            {
				log("XmlRetrieveSettings");
                settings = GetServerSettings();
                if (settings != null)
				{
					// An empty or missing value leaves securePort unchanged.
					string portValue = xpWrapper.GetValue("9054", 0, 0, 2);
					if (!String.IsNullOrEmpty(portValue))
					{
						int port = 0;

						// Only a parseable value that differs from the current port changes
						// anything. For example, with securePort at 443 and a stored value of
						// "8443", both securePort and cygnusSettings.SecurePort become 8443. A
						// value of "abc" or "443" is ignored.
						if (int.TryParse(portValue, out port) && port != securePort)
						{
							LogUtil.Log("XmlRetrieveSettings: Update HTTPS port from {0} to {1}", securePort, port);
							securePort = port;

							if (cygnusSettings != null)
							{
								cygnusSettings.SecurePort = securePort;
							}
						}
					}
                    // Each reader below calls XmlProInit again and writes its own share of the
                    // static state. XmlGetAbandonSettings also pushes alert options to acdProxy,
                    // and XmlLoadExtNames is passed true.
                    XmlGetVmSettings();
                    XmlGetUserSettings();
                    XmlGetAbandonSettings();
                    XmlGetTelephonySettings();
                    XmlGetServiceCodes();
                    XmlGetTextMessages();
					XmlLoadExtNames(true);
					XmlGetExtStatus();
					
                    // The user check runs last, after every reader above has finished, and is
                    // skipped when either the proxy or the user list is absent.
                    if (acdProxy != null && ucUsers != null)
                    {
                        acdProxy.CheckUsers(ucUsers);
                    }
                }
				else
				{
					log("XmlRetrieveSettings failed");
				}
            }
			else
			{
				log("XmlRetrieveSettings: Unable to init XML Pro");
			}
            return settings;
        }

        /// <summary>
        /// Returns null when XmlProInit fails or the wrapper has nothing. Unlike the other readers,
        /// it logs no error.
        /// </summary>
        private static UcPresenceSettings XmlGetPresenceSettings()
        {
            UcPresenceSettings settings = null;
            if (XmlProInit())
            {
                settings = xpWrapper.GetPresenceSettings();
            }
            return settings;
        }

        /// <summary>
        /// The local settings variable shadows the static CtiManager.settings. Voice-mail values
        /// are read into the local variable and then copied into the static settings when those
        /// exist.
        /// </summary>
        private static UcVoiceMailSettings XmlGetVmSettings()
        {
            UcVoiceMailSettings settings = null;
            if (XmlProInit())
            {
                settings = xpWrapper.GetVmSettings();
                if (settings == null)
                {
                    log("CtiManager.XmlGetVmSettings Failed: " + xpWrapper.LastErrorText);
                }
                else if (CtiManager.settings != null)
                {
                    // A zero or negative port leaves the previous BelnetiaPort in place.
                    if (settings.UM8000Port > 0)
                    {
                        CtiManager.settings.BelnetiaPort = settings.UM8000Port.ToString();
                    }
                    CtiManager.settings.BelnetiaAddress = string.Empty;
                    if (!string.IsNullOrEmpty(settings.UM8000IP))
                    {
                        if (string.Compare(settings.UM8000IP, "0.0.0.0", true) != 0)
                        {
                            LogUtil.Log("CtiManager.XmlGetVmSettings: Set BelnetiaAddress to {0}", settings.UM8000IP);
                            CtiManager.settings.BelnetiaAddress = settings.UM8000IP;
                        }
                    }
                    CtiManager.settings.VoiceMailEnabled = settings.IsEnabled;
                    // The pilot number is fetched separately from the wrapper and mirrored into
                    // vMailPilot. These writes are not saved through saveSettings here.
                    CtiManager.settings.VoiceMailPilot = xpWrapper.GetVmPilot();
                    vMailPilot = CtiManager.settings.VoiceMailPilot;
                }
            }
            return settings;
        }

        /// <summary>
        /// Rebuilds MultiRingDetails, keyed by pilot number. Members whose DN is a mobile extension
        /// get that extension's speed-dial destination. If GetMultiDevSettings returns null, the
        /// previous dictionary is kept. Any exception is logged and swallowed. Because the new
        /// dictionary is assigned before the loop, a failure part way leaves it partly filled.
        /// </summary>
        internal static void XmlGetMultiRing()
        {
            try
            {
                LogUtil.Log("XmlGetMultiRing");
                if (XmlProInit())
                {
                    List<UcMultiRing> mrList = xpWrapper.GetMultiDevSettings();
                    if (mrList != null)
                    {
                        LogUtil.Log("CtiManager.XmlGetMultiRing: Pilot count = {0}", mrList.Count);
                        // A second entry with the same pilot makes the Add below throw. The catch
                        // then logs it, and the remaining pilots are not added.
                        MultiRingDetails = new Dictionary<string, UcMultiRing>();

                        List<UcExtDetails> exts = xpWrapper.GetMobileExtensions();

                        foreach (UcMultiRing mr in mrList)
                        {
                            // Entries without a pilot cannot be keyed and are skipped.
                            if (string.IsNullOrEmpty(mr.Pilot))
                            {
                                continue;
                            }
                            List<int> speedDials = new List<int>();

                            // Each member with a DN is matched against the mobile extensions by an
                            // exact, case-sensitive string comparison. The first match marks the
                            // member mobile, gives it a placeholder speed dial built from the
                            // extension's speed-dial number, and collects that number for one
                            // batched lookup.
                            for (int i = 0; i < mr.Members.Length; i++)
                            {
                                if (string.IsNullOrEmpty(mr.Members[i].DN))
                                {
                                    continue;
                                }
                                foreach (UcExtDetails ext in exts)
                                {
                                    if (string.Compare(ext.Number, mr.Members[i].DN) == 0)
                                    {
                                        mr.Members[i].SpeedDial = new UcSpeedDial(ext.SpeedDial);
                                        mr.Members[i].IsMobile = true;
                                        speedDials.Add(ext.SpeedDial);
                                        break;
                                    }
                                }
                            }

                            // All collected speed-dial numbers for this pilot are resolved in a
                            // single wrapper call. Each returned destination replaces the
                            // placeholder on the first mobile member whose SpeedDial Index equals
                            // the destination's Index. When no member is mobile, no lookup is
                            // made.
                            if (speedDials.Count > 0)
                            {
                                List<UcSpeedDial> dests = xpWrapper.GetSpeedDialDestinations(speedDials);
                                foreach (var d in dests)
                                {
                                    for (int i = 0; i < mr.Members.Length; i++)
                                    {
                                        if (mr.Members[i].IsMobile && mr.Members[i].SpeedDial != null && mr.Members[i].SpeedDial.Index == d.Index)
                                        {
                                            mr.Members[i].SpeedDial = d;
                                            break;
                                        }
                                    }
                                }
                            }
                            LogUtil.Log("XmlGetMultiRing: Add entry for pilot {0}", mr.Pilot);
                            MultiRingDetails.Add(mr.Pilot, mr);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("XmlGetMultiRing Error: {0}", e.Message);
            }
        }

        #endregion Xml Pro

        #region Settings

        /// <summary>
        /// Takes effect only when the value changes. The in-memory flag is set first, then the
        /// value is written as "True" or "False" to the PhoneMonitor key of the TelephonyOptions
        /// section in SvcConfig.ini, in the folder of the executing assembly. If the write fails,
        /// the flag stays changed and the ini keeps its old value.
        /// </summary>
        private static void SetMonitorPhones(bool value)
        {
            if (monitorPhones != value)
            {
                monitorPhones = value;
                try
                {
                    Assembly asm = Assembly.GetExecutingAssembly();
                    FileInfo fi = new FileInfo(asm.Location);
                    string iniPath = System.IO.Path.Combine(fi.Directory.FullName, "SvcConfig.ini");
                    WinUtils.IniFile ini = new IniFile(iniPath);
                    ini.WriteString("TelephonyOptions", "PhoneMonitor", value.ToString());
                }
                catch (Exception e)
                {
                    log("CtiManager.SetMonitorPhones Error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Ports of zero or below are ignored. The value is written as a string under SERVICE_KEY
        /// in HKEY_LOCAL_MACHINE. Every exception, such as missing rights to that key, is swallowed
        /// without logging.
        /// </summary>
        private static void SetServerPort(int port)
        {
            try
            {
                if (port > 0)
                {
                    RegistryKey rk = Registry.LocalMachine.CreateSubKey(SERVICE_KEY);
                    if (rk != null)
                    {
                        rk.SetValue(PORT_TAG, port.ToString());
                        rk.Close();
                    }
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// The in-memory verbose flag and LogUtil.Verbose change immediately. The registry copy is
        /// written afterwards, and any failure there is swallowed, so logging changes even when the
        /// setting cannot be stored.
        /// </summary>
        private static void SetTraceLogging(bool trace)
        {
            verbose = trace;
            LogUtil.Verbose = verbose;
            try
            {
                RegistryKey rk = Registry.LocalMachine.CreateSubKey(SERVICE_KEY);
                if (rk != null)
                {
                    rk.SetValue(VERBOSE_TAG, verbose.ToString());
                    rk.Close();
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Only the registry value is written here, and failures are swallowed silently.
        /// </summary>
        private static void SetUseMachineName(bool value)
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine.CreateSubKey(SERVICE_KEY);
                if (rk != null)
                {
                    rk.SetValue(USE_MACHINE_NAME_TAG, value.ToString());
                    rk.Close();
                }
            }
            catch
            {
            }
        }

        #endregion Settings

        /// <summary>
        /// Returns the local IPv4 address on the same subnet as destination, which is either a
        /// literal IP or a host name. The result is null when there are no network interfaces and
        /// an empty string when an exception occurs or no IPv4 address with a mask is found. When
        /// nothing matches, the single distinct candidate is used if there is exactly one.
        /// Otherwise the last address examined is returned.
        /// </summary>
        public static string MatchSubnet(string destination)
        {
            bool done = false;
            string result = string.Empty;
            int i;
            StringCollection entries = new StringCollection();
            try
            {
                IPAddress pbxAddr = IPAddress.Any;
                IPHostEntry hostEntry;
                // For a host name, the first IPv4 address that is not loopback is used. If the
                // lookup yields none, pbxAddr stays null, the log call below throws, and the catch
                // returns the empty string. DNS failures also end in that catch.
                if (!IPAddress.TryParse(destination, out pbxAddr))
                {
                    hostEntry = Dns.GetHostEntry(destination);

                    for (i = 0; i < hostEntry.AddressList.Length; i++)
                    {
                        if (hostEntry.AddressList[i].AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(hostEntry.AddressList[i]))
                        {
                            pbxAddr = hostEntry.AddressList[i];
                            break;
                        }
                    }
                }
                LogUtil.Log("MatchSubnet:  CPU IP {0}", pbxAddr.ToString());

                byte[] bPbx = pbxAddr.GetAddressBytes();
                byte[] bAddr;
                long cpuIP;
                long lanIP;
                long cpuMask;
                cpuIP = 0;
                for (i = 0; i < bPbx.Length; i++)
                {
                    cpuIP = cpuIP << 8;
                    cpuIP = cpuIP + bPbx[i];
                }

                NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
                if (nics == null || nics.Length == 0)
                {
                    // This early return gives null, not the empty string used by the other failure
                    // paths.
                    return null;
                }

                long mask;
                byte[] btmp;

                foreach (NetworkInterface ni in nics)
                {
                    if (ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    {
                        LogUtil.Log("MatchSubnet: Skip loopback adapter");
                        continue;
                    }

                    if (ni.Supports(NetworkInterfaceComponent.IPv4))
                    {
                        // Only unicast IPv4 addresses of non-loopback adapters that report IPv4
                        // support are candidates.
                        UnicastIPAddressInformationCollection addresses = ni.GetIPProperties().UnicastAddresses;

                        if (addresses != null)
                        {
                            foreach (UnicastIPAddressInformation info in addresses)
                            {
                                if (info.Address.AddressFamily == AddressFamily.InterNetwork)
                                {
                                    if (info.IPv4Mask == null)
                                    {
                                        LogUtil.Log("MatchSubnet:  No mask for address {0}", info.Address);
                                        continue;
                                    }
                                    // result holds every candidate in turn, so it ends as the last
                                    // address seen when nothing matches. entries keeps one copy of
                                    // each distinct address for the single-address fallback below.
                                    result = info.Address.ToString();
                                    if (entries.Contains(result))
                                    {
                                        LogUtil.Log("MatchSubnet:  Skip duplicate IP address of {0}", result);
                                    }
                                    else
                                    {
                                        entries.Add(result);
                                    }

                                    #region Caclulate Subnet mask

                                    btmp = info.IPv4Mask.GetAddressBytes();
                                    mask = 0;
                                    for (i = 0; i < btmp.Length; i++)
                                    {
                                        mask = mask << 8;
                                        mask = mask + btmp[i];
                                    }
                                    cpuMask = mask;

                                    #endregion Caclulate Subnet mask

                                    #region Calculate local IP

                                    lanIP = 0;
                                    bAddr = info.Address.GetAddressBytes();
                                    for (i = 0; i < bPbx.Length; i++)
                                    {
                                        lanIP = lanIP << 8;
                                        lanIP = lanIP + bAddr[i];
                                    }

                                    #endregion Calculate local IP

                                    if ((lanIP & cpuMask) == (cpuIP & cpuMask))
                                    {
                                        done = true;
                                        result = info.Address.ToString();
                                        LogUtil.Log("MatchSubnet Succeeded for local {0} with PBX {1}", result, pbxAddr);
                                        break;
                                    }
                                    LogUtil.Log("MatchSubnet: No match for local {0}/{1} with PBX {2}", result, info.IPv4Mask, pbxAddr);
                                }
                            }
                        }
                    }

                    if (done)
                        break;
                }
                // With no subnet match and exactly one distinct address seen, that address is used
                // anyway.
                if (!done && entries.Count == 1)
                {
                    result = entries[0];
                    done = true;
                    LogUtil.Log("MatchSubnet: No match found, using only valid IP address of {0}", result);
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("MatchSubnet:  Unable to compare addresses {0}", e.Message);
            }
            return result;
        }

        #region Call Log

        /// <summary>
        /// Returns null when the call log was not initialized or the lookup throws. The error is
        /// logged through the static log method, because the local variable hides that name.
        /// </summary>
        public ICallLog GetCallLog(string ext)
        {
            ICallLog log = null;
            try
            {
                if (CallLogger != null)
                {
                    log = CallLogger.GetCallLog(ext);
                }
            }
            catch (Exception e)
            {
                CtiManager.log("CtiManager.GetCallLog Error: " + e.Message);
            }
            return log;
        }

        /// <summary>
        /// Creates the call-log manager over CALLLOG_DB in the log working folder, capped at
        /// MaxCalls entries. If Initialize fails, CallLogger is set back to null, so GetCallLog
        /// returns null.
        /// </summary>
        internal static bool InitCallLog()
        {
            bool status = false;

            string file = System.IO.Path.Combine(LogUtil.WorkingFolder, CALLLOG_DB);
            CallLogger = new CallLogManager();
            CallLogger.MaximumCallCount = (MaxCalls);

            if (CallLogger.Initialize(file))
            {
                status = true;
                int rows = CallLogger.TotalCallCount;
                log("CtiManager.InitCallLog:  Total row count = " + rows);
            }
            else
            {
                CallLogger = null;
            }

            return status;
        }

        /// <summary>
        /// Turns a finished call into one call-log entry for device. Invalid calls, consult calls
        /// and conference calls are never logged. Every exception, including one from a missing
        /// CallLogger, is logged and swallowed.
        /// </summary>
        internal static void LogCall(string device, CallDescriptor theCall, bool isVirtual)
        {
	
			string temp;
			bool missedTransfer = false;

            try
            {
                if (!theCall.IsValid || theCall.IsConsultCall || theCall.IsConferenceCall)
                    return;

                // A call in Unknown state is logged only if it was connected at some point. This
                // keeps calls that never rang through out of the log.
                if (theCall.State == ElriNia.CallStates.Unknown)
                {
                    if (!theCall.HasBeenConnected)
                    {
                        LogUtil.Log("CtiManager.LogCall:  Ignore call {0} due to unknown state", theCall);
                        return;
                    }
                    else
                        LogUtil.Log("LogCall:  Don't ignore {0} due to previous connection", theCall);
                }

				LogEntry entry = new LogEntry();
				entry.Date = theCall.CreateTime;
				entry.User = device;
				
				// Inbound calls record the caller's number and name; outbound calls record the
				// called number and name.
				if(theCall.Inbound)
				{
					entry.Outbound = false;
					// Inbound
					temp = theCall.CallerID;
					// A null CallerID is treated as empty, and empty leaves Number unset.
					if(temp==null)
						temp = string.Empty;
					if(temp.Length > 0)
					{
						entry.Number = temp;
					}
                    // A caller name made only of spaces is not stored, but a non-blank name is
                    // stored untrimmed.
                    if (theCall.CallerName != null && theCall.CallerName.Trim().Length > 0)
					{
						entry.Name = theCall.CallerName;
					}
				}
				else
				{
					// Outbound
					entry.Outbound = true;
					temp = theCall.CalledID;
					if(!string.IsNullOrEmpty(temp))
					{
						entry.Number = temp;
					}
					if(!string.IsNullOrEmpty(theCall.CalledName))
					{
						entry.Name = theCall.CalledName;
					}
				}
				
				// Line is filled only for a positive trunk number.
				if(theCall.Trunk > 0)
				{
					entry.Line = Convert.ToString(theCall.Trunk);
				}
				else
				{
                    int con = theCall.Trunk;
					if(con > 0)
					{
						entry.Line = Convert.ToString(con);
					}
				}

                int duration = 0;
                // Duration counts from ConnectTime to now, in seconds rounded to the nearest whole
                // number; for example, 65.6 seconds becomes 66. If ConnectTime is earlier than
                // CreateTime, the duration is 0.
                if (theCall.ConnectTime >= theCall.CreateTime)
                {
                    TimeSpan ts = DateTime.Now.Subtract(theCall.ConnectTime);
                    duration = Convert.ToInt32(ts.TotalSeconds);
                }
				entry.Duration = duration;
				
				if(missedTransfer)
				{
					LogUtil.Log("CtiManager.LogCall:  Ignore missed call {0}", theCall);
				}
				else
				{
                    if (LogUtil.Verbose)
					    LogUtil.Log("CtiManager.LogCall {0}", entry);
					CallLogger.AddEntry(entry);
				}
			}		
			catch(Exception e)
			{
                LogUtil.Log("CtiManager.LogCall Error: " + e.Message);
			}
		}
		
		
        #endregion Call Log	

    }

    // The Rest of this object:
    public partial class CtiManager
    {
        #region Data Members (22)

        private object prefsLock = new object();

        #endregion Data Members

        #region Constructors (2)

        public CtiManager()
            : base()
        {
        }

        /// <summary>
        /// Initializes only when currentProvider is still empty. That branch sets the provider,
        /// resolves the application path, pre-initializes, loads CONFIG_FILE_NAME from appPath and
        /// keeps the UDP sender. A later construction leaves shared state alone and drops its
        /// sender. Errors are logged with a stack trace, and the object is still created.
        /// </summary>
        public CtiManager(string provider, UdpEventSender sender)
        {
            try
            {
                if (string.IsNullOrEmpty(currentProvider))
                {
                    currentProvider = provider;
                    InitAppPath();
                    PreInitialize(provider);
                    cfg = new System.IO.FileInfo(System.IO.Path.Combine(appPath, CONFIG_FILE_NAME));
                    loadConfig(cfg);
                    udpSender = sender;
                }
            }
            catch (Exception e)
            {
                log(string.Format("CtiManager.ctor Error: {0}", e.Message));

                log(e.StackTrace);
            }
        }

        #endregion Constructors

        #region Events (5)

        /// <summary>
        /// Handlers are kept in the _CtiUserAdded collection instead of a plain delegate field; the
        /// events below follow the same pattern with their own collections.
        /// </summary>
        public virtual event CtiUserEvent OnCtiUserAdded
        {
            add
            {
                _CtiUserAdded.Add(value);
            }
            remove
            {
                _CtiUserAdded.Remove(value);
            }
        }

        /// <summary>
        /// Handlers go to the _CtiUserDeleted collection.
        /// </summary>
        public virtual event CtiUserEvent OnCtiUserDeleted
        {
            add
            {
                _CtiUserDeleted.Add(value);
            }
            remove
            {
                _CtiUserDeleted.Remove(value);
            }
        }

        /// <summary>
        /// Handlers go to the _CtiUserUpdated collection.
        /// </summary>
        public virtual event CtiUserEvent OnCtiUserUpdated
        {
            add
            {
                _CtiUserUpdated.Add(value);
            }
            remove
            {
                _CtiUserUpdated.Remove(value);
            }
        }

        /// <summary>
        /// Handlers go to the _MobilityChanged collection.
        /// </summary>
        public virtual event MobilityChangedEvent OnMobilityChanged
        {
            add
            {
                _MobilityChanged.Add(value);
            }
            remove
            {
                _MobilityChanged.Remove(value);
            }
        }

        /// <summary>
        /// Handlers go to the _PhoneStateChanged collection.
        /// </summary>
        public virtual event PhoneStateChangedEvent OnPhoneState
        {
            add
            {
                _PhoneStateChanged.Add(value);
            }
            remove
            {
                _PhoneStateChanged.Remove(value);
            }
        }

        #endregion Events

        #region Public Methods (8)

        /// <summary>
        /// Client will check this property after calling Initialize to know if there are available devices.
        /// </summary>
        public int Initialize()
        {
            int result = 0;
            // A full Initialize(currentProvider) runs when there are no devices yet, or when
            // cygnusCommon exists but commonInit is false. Otherwise the current device count is
            // returned without reinitializing.
            if(devList == null || devList.Count == 0)
            {
                result = Initialize(currentProvider);
            }
            else if(cygnusCommon != null && !commonInit)
            {
                result = Initialize(currentProvider);
            }
            else

            {
                result = devList.Count;
            }
            return result;
        }

        /// <summary>
        /// Override InitializeLifeTimeService - extends the lease to one week
        /// </summary>
        /// <returns></returns>
        public override object InitializeLifetimeService()
        {
            System.Runtime.Remoting.Lifetime.ILease myLease =
                (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
            // Lease times can be changed only while the lease is in its Initial state. Each of the
            // three times is set to 168 hours, which is seven days.
            if (myLease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
            {
                myLease.InitialLeaseTime = TimeSpan.FromHours(168);
                myLease.SponsorshipTimeout = TimeSpan.FromHours(168);
                myLease.RenewOnCallTime = TimeSpan.FromHours(168);
            }
            return myLease;
        }

        /// <summary>
        /// ICtiManager method
        /// </summary>
        public virtual bool MonitorDevice(int deviceID, ElriNia.RPBLFListener listener)
        {
            // Returns false for an unknown device ID. Otherwise the listener starts monitoring the
            // device and the call returns true.
            ElriNia.SelteLioDevice dev = devList.Find(deviceID);
            if(dev != null)
            {
                listener.MonitorDevice(dev);
                return true;
            }
            return false;
        }

        /// <summary>
        /// ICtiManager method
        /// </summary>
        public virtual bool MonitorDevice(int deviceID, ElriNia.RPDeviceListener listener)
        {
            // Same lookup as the other overload, for a device listener.
            ElriNia.SelteLioDevice dev = devList.Find(deviceID);
            if(dev != null)
            {
                listener.MonitorDevice(dev);
                return true;
            }
            return false;
        }

        /// <summary>
        /// ICtiManager method
        /// </summary>
        public virtual ElriNia.DeviceDescriptorList ListDevices()
        {
            // Returns the shared descriptor list that OpenDevice extends with lamp descriptors.
            return devDescriptorList;
        }

        /// <summary>
        /// ICtiManager method
        /// </summary>
        public virtual ElriNia.PhoneDescriptorList ListPhones()
        {
            return phoneDescList;
        }

        /// <summary>
        /// ICtiManager method
        /// This is called when a client wants to take control
        /// of a device. Outlook, connector and CRM clients
        /// open the device without changing its UC state.
        /// </summary>
        public virtual ElriNia.SelteLioDevice OpenDevice(int deviceID, string appName)
        {
            bool ucMode = true;
            string app = appName.ToLower();
            // The check is a case-insensitive substring test. For example, "MyCRMSync" lowercases
            // to "mycrmsync", contains "crm", and opens without changing UC state.
            if (app.IndexOf("outlook") >= 0 || app.IndexOf("ucconnector") >= 0 || app.IndexOf("crm") >= 0)
            {
                // Outlook
                ucMode = false;
            }
            return OpenDevice(deviceID, appName, ucMode);
        }

        /// <summary>
        /// ICtiManager method
        /// This is called when a client wants to take control
        /// of a device. The open is refused when the device
        /// is already owned by another client.
        /// </summary>
        public virtual ElriNia.SelteLioDevice OpenDevice(int deviceID, string appName, bool ucMode)
        {
            // Returns the device when the open succeeds. It returns null when the ID is unknown,
            // the Cygnus open fails, the license or ready checks refuse, or another client owns
            // the device.
            int i;
   
            // Call the base object:
            SelteLioDevice device = devList.Find(deviceID);

            if (device != null)
            {
                DeviceDescriptor desc = device.Descriptor;

                if ((device is CygnusDevice))
                {
                    CygnusDevice cyDev = (CygnusDevice)device;

                    LogUtil.Log("CtiManager.OpenDevice:  Wait for OpenLock for Application {0}", appName);
                    bool goodLock = false;
                    object o = null;

                    try
                    {
                        // Every Cygnus open serializes on the single OpenLock. The ref flag makes
                        // sure the finally block releases only a lock that was actually taken.
                        System.Threading.Monitor.Enter(o = OpenLock, ref goodLock);

                        LogUtil.Log("CtiManager.OpenDevice:  Check open status for Application {0}", appName);	
                        bool isOpen = cyDev.IsOpen;
                        // Only the first opener actually opens the Cygnus device and builds lamp
                        // descriptors. Later openers only raise OwnerCount.
                        if (!isOpen)
                        {
                            LogUtil.Log("CtiManager.OpenDevice:  Attempting open for Application {0}", appName);
                            isOpen = cyDev.Open(cygnusSettings);
                            if (isOpen)
                            {
                                if (cygnusSettings.DssModule)
                                {
                                    // Give the device a chance to callback and give the Lamp definitions
                                    // The number in the for loop is the number of 0.5 second peroids we sleep
                                    LogUtil.Log("CtiManager.OpenDevice:  Wait for Dss lamp definitions");
                                    // Waits up to ten periods of 0.5 seconds, 5 seconds in all,
                                    // for the device to report lamps. Once more than 40 lamps have
                                    // arrived, it sleeps one more period and stops.
                                    for (int loopIndex = 10; loopIndex > 0; loopIndex--)
                                    {
                                        System.Threading.Thread.Sleep(500);
                                        if (cyDev.m_lamps.Count > 40)
                                        {
                                            // Gathering Lamp Definitions is done after the first ES call.
                                            // Sleep a little longer and break.
                                            System.Threading.Thread.Sleep(500);
                                            break;
                                        }
                                    }
                                }

                                // Clear, alarm and park-orbit lamps get no descriptor. Any other
                                // lamp gets one only if devDescriptorList has nothing with its
                                // KeyNumber yet, so reopening does not duplicate descriptors.
                                for (int iLamp = 0; iLamp < cyDev.m_lamps.Count; iLamp++)
                                {
                                    KeyLamp lamp = cyDev.m_lamps[iLamp];

                                    if (lamp.KeyType == DeviceTypes.Clr || lamp.KeyType == DeviceTypes.Alm)
                                    {
                                        // We don't create these.
                                    }
                                    else if (lamp.KeyType == DeviceTypes.ParkOrbit)
                                    {
                                        LogUtil.Log("OpenDevice:  Don't create descriptor for Park Orbit {0}", lamp.Description);
                                    }
                                    else
                                    {
                                        desc = devDescriptorList.Find(lamp.KeyNumber);

                                        if(desc == null)
                                        {
                                            desc = new DeviceDescriptor();
                                            desc.ID = lamp.KeyNumber;
                                            desc.Number = lamp.Description;
                                            // Strips the lamp's type prefix from its description.
                                            // For example, "CO12" becomes "12", "VE300" becomes
                                            // "300" and "EXT201" becomes "201".
                                            if (desc.Number.StartsWith("CO") || desc.Number.StartsWith("VE"))
                                            {
                                                desc.Number = desc.Number.Substring(2);
                                            }
                                            else if (desc.Number.StartsWith("EXT"))
                                            {
                                                desc.Number = desc.Number.Substring(3);
                                            }
                                            desc.DeviceType = cyDev.m_lamps[iLamp].KeyType;
                                            // For trunk and Qtm lamps, a three-character number
                                            // with a leading zero loses it. For example, "012"
                                            // becomes "12", while "0012" is left as it is.
                                            if (desc.DeviceType == DeviceTypes.Trunk ||
                                                desc.DeviceType == DeviceTypes.Qtm)
                                            {
                                                i = desc.Number.Length;
                                                if (i == 3 && desc.Number[0] == '0')
                                                {
                                                    desc.Number = desc.Number.Substring(1);
                                                }
                                            }

                                            desc.Name = desc.DeviceType.ToString() + " " + desc.Number;
                                            // A trunk lamp with the same number as this Cygnus
                                            // device's own descriptor is not added, so the device
                                            // is not listed twice.
                                            if (desc.DeviceType == DeviceTypes.Trunk &&
                                                desc.Number.Equals(device.Descriptor.Number))
                                            {
                                                log("Ignore duplicate lamp/device descriptor for current cygnus device");
                                            }
                                            else
                                            {
                                                log("Add Device Descriptor for " + desc.Name);
                                                devDescriptorList.Add(desc);
                                                cyDev.UpdateDeviceViaLamp(lamp, desc);
                                            }
                                        }
                                    }
                                }
                                 // Sync the Cygnus devices to the new/updated Device Descriptor List
                                SyncDevices();
                                // The DND and forward check runs on the thread pool, so OpenDevice
                                // does not wait for it. It is queued only when an OM user name is
                                // set and the OM port is positive.
                                if (cygnusSettings != null && !string.IsNullOrEmpty(cygnusSettings.OMUser) && cygnusSettings.OMPort > 0)
                                {
                                    ThreadPool.QueueUserWorkItem(CheckDndForward, string.Empty);
                                }
                            }
                            else
                            {
                                LogUtil.Log("CtiManager.OpenDevice failed for {0}", appName);
                            }
                        }

                        // A successful open, by this call or an earlier one, counts this client as
                        // an owner. A failed open returns null.
                        if (isOpen)
                        {
                            cyDev.OwnerCount++;
                            LogUtil.Log("{0} opened by {1} OwnerCount {2}", device.Descriptor.Number, appName, cyDev.OwnerCount);
                        }
                        else
                        {
                        	device = null;
                        }
                    }
                    finally
					{
                        if(goodLock)
                        {
							System.Threading.Monitor.Exit(o);
                        }
					}
				}
				else
				{
					object o = null;
					bool locked = false;

					try
					{
						// Non-Cygnus devices lock on the device object itself, the same lock
						// CloseDevice takes. Open and close of one device therefore never
						// interleave.
						System.Threading.Monitor.Enter(o = device, ref locked);

						// Outside Cisco PBXs and demo mode, sharedLicenses must have the bit with
						// value 16 set. For example, 24 passes and 8 is refused.
						if(currentPbx != PbxType.Cisco && !demoMode && ((int)sharedLicenses & 16) == 0)
						{
                            LogUtil.Log("CtiManager.OpenDevice {0}:  Refuse open with no Shared Services license", device.Descriptor.Number);
							
							// Returning here still runs the finally block, which releases the
							// device lock.
							return null;
						}

                        if (!ready)
                        {
                            LogUtil.Log("CtiManager.OpenDevice {0}:  Refuse open with not ready", device.Descriptor.Number);
                            return null;
                        }

                        // Owners are compared by the text after the last '/', ignoring case. For
                        // example, owner "hostA/Softphone" and app "hostB/softphone" count as the
                        // same client. A '/' at index 0 is not stripped.
                        if (!string.IsNullOrEmpty(device.Descriptor.Owner))
                        {
                            i = device.Descriptor.Owner.LastIndexOf('/');
                            string owner = device.Descriptor.Owner;
                            if (i > 0)
                            {
                                owner = device.Descriptor.Owner.Substring(i + 1);
                            }
                            string app = appName;
                            i = app.LastIndexOf('/');
                            if (i > 0)
                            {
                                app = appName.Substring(i + 1);
                            }
                            if (string.Compare(owner, app, true) != 0)
                            {
                                LogUtil.Log("CtiManager.OpenDevice({0}):  Refuse open for client {1} with current owner {2}", device.Descriptor.Number, app, owner);
                                return null;
                            }

                            // A reopen by the same owner refreshes the CALTETIX contact time before
                            // ownership is set again.
                            if (device is CALTETIXDevice)
                            {
                                (device as CALTETIXDevice).lastContact = DateTime.Now;
                            }
                        }

                        // The full appName, prefix included, is stored as the new owner.
                        device.SetOwner(appName);
                        LogUtil.Log("CtiManager.OpenDevice({0}):  Set owner {1}", device.Descriptor.Number, appName);

                        if (device is CALTETIXDevice)
                        {
                            (device as CALTETIXDevice).IsOpen = true;
                            (device as CALTETIXDevice).lastContact = DateTime.Now;

                            // An CALTETIX device is only made Active when it is currently logged out.
                            // Any other UC state is kept.
                            if (ucMode)
                            {
                                if (device.Descriptor.UcState == UcClientStates.Out)
                                {
                                    LogUtil.Log("{0} OpenDevice: Set client active for new owner {1}", device.Descriptor.Number, appName);
                                    device.SetClientState(UcClientStates.Active, DateTime.Now);
                                }
                                else
                                {
                                    LogUtil.Log("{0} OpenDevice: Skip set UC state for new owner {1} with current state {2}", device.Descriptor.Number, appName, device.Descriptor.UcState);
                                }
                            }
                            else
                            {
                                LogUtil.Log("{0} OpenDevice: Skip set UC state for new owner {1}", device.Descriptor.Number, appName);
                            }
                        }
                        else if (device is CiscoDevice)
                        {
                            (device as CiscoDevice).IsOpen = true;
                            // Unlike CALTETIX, a Cisco device in UC mode is set Active whatever its
                            // current state.
                            if (ucMode)
                            {
                                // The Cisco device is set Active right away, whatever its current
                                // state.
                                device.SetClientState(UcClientStates.Active, DateTime.Now);
                            }
                        }
                    }
                    finally
					{
                        if (locked)
                        {
                            System.Threading.Monitor.Exit(o);
                        }
					}
				}
            }
            else
            {
            	LogUtil.Log("CtiManager.OpenDevice: Unable to find device for ID {0} from {1}", deviceID, appName);
            }
            return device;
        }

        /// <summary>
        /// ICtiManager method
        /// When a client unregisters himself, this should pop him off the device
        /// </summary>

        public virtual bool CloseDevice(int deviceID, string appName)
        {
            // Always returns true, even when the ID is unknown. The owner entry for appName is
            // cleared before the device-type handling below.
            SelteLioDevice device = devList.Find(deviceID);
            if (device != null)
            {
				bool locked = false;
				object lck = null;

				try
				{
					System.Threading.Monitor.Enter(lck = device, ref locked);
					
					DeviceDescriptor desc = device.Descriptor;

					device.ClearOwner(appName);
                    if (device is CygnusDevice)
                    {
                        CygnusDevice cyDev = (CygnusDevice)device;
                        // OwnerCount never goes below zero, and at zero the device is closed. When
                        // owners remain, a close from an app whose name contains "Outlook"
                        // (case-sensitive) leaves the device open, while any other app closes it.
                        // For example, with a count of 2, an Outlook close leaves 1 owner and the
                        // device open; a close from "Softphone" leaves 1 and closes it.
                        if (cyDev.OwnerCount > 0)
                        {
                            cyDev.OwnerCount--;
                        }
                        if (cyDev.OwnerCount == 0)
                        {
                            LogUtil.Log("CtiManager.CloseDevice from {0} close Cygnus device with no owners {1}", appName, device.Descriptor.Owner);
                            cyDev.Close();
                        }
                        else if (appName.Contains("Outlook"))
                        {
                            // Don't close
                            LogUtil.Log("CtiManager.CloseDevice from {0} leave CygnusDevice open with owner count {1}", appName, cyDev.OwnerCount);
                        }
                        else
                        {
                            LogUtil.Log("CtiManager.CloseDevice from {0} close CygnusDevice with owner count {1}", appName, cyDev.OwnerCount);
                            cyDev.Close();
                        }
                    }
                    else
                    {
                        // Teardown happens only once no owner remains. The client state is set
                        // Out, a signed-in voice-mail session is closed, and the license release
                        // is queued on the thread pool with the device as its state.
                        if (string.IsNullOrEmpty(device.Descriptor.Owner))
                        {
                            LogUtil.Log("{0} CloseDevice: Set client out", device.Descriptor.Number);
                            device.SetClientState(UcClientStates.Out, DateTime.Now);
                            if (device is IVoiceMail)
                            {
                                IVoiceMail IVm = device as IVoiceMail;
                                if (IVm.VmIsSignedIn)
                                {
                                    IVm.VmClose();
                                }
                            }

                            ThreadPool.QueueUserWorkItem(DoLicenseRelease, device);
                        }
                    }
				}
				finally
				{
					if(locked)
					{
						System.Threading.Monitor.Exit(lck);
					}
				}
            }
            else
            {
                LogUtil.Log("CtiManager.CloseDevice Cannot Find device id " + deviceID.ToString());
            }
            return true;
        }

        public int Reset()
        {
            // Delegates to PerformReset, passing false.
            return PerformReset(false);
        }

        #endregion Public Methods

        #region Properties (5)

        /// <summary>
        /// ICtiManager method
        /// </summary>
        public virtual bool IsReady
        {
            get
            {
                return ready;
            }
        }
        /// <summary>
        /// Returns the server's local clock time.
        /// </summary>
        public virtual DateTime ServerTime
        {
            get
            {
                return DateTime.Now;
            }
        }

        public virtual bool VoiceMailEnabled
        {
            get
            {
                // The result depends only on whether a voice-mail pilot is set. The stored
                // VoiceMailEnabled flag is not read here.
                bool enabled = true;
                if (enabled)
                {
                    enabled = !string.IsNullOrEmpty(settings.VoiceMailPilot);
                }
                return enabled;
                
            }
            set
            {
                // Stores the flag, saves the settings, then recomputes the command mask.
                settings.VoiceMailEnabled = value;
                saveSettings();
                UpdateCommandMask();
            }
        }

        public virtual string VoiceMailPilot
        {
            get
            {
                return settings.VoiceMailPilot;
            }
            set
            {
                // Saves the new pilot and recomputes the command mask, which also changes what the
                // VoiceMailEnabled getter reports.
                settings.VoiceMailPilot = value;
                saveSettings();
                UpdateCommandMask();
                
            }
        }
        #endregion Properties

    }
}
