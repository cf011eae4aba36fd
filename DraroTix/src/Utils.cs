/*
 * Starts and wires the CTI service, and keeps its directory, quick-message, chat and presence data
 * in line with the PBX devices. InitService runs the startup in a fixed order: it picks the
 * remoting formatters, settles the server port with the PBX, registers one TCP remoting channel
 * with its well-known singletons and a shared UDP event sender, initializes the TAPI devices, then
 * syncs the directory, quick messages and chat before creating the presence, profiles and
 * voicemail servers. The steps share static state here and in Globals, chiefly the cached device
 * list, companyDir, contacts, svrPort and udpSender, so later steps depend on earlier ones having
 * filled them. Feature switches and the PBX type are read from SvcConfig.ini beside the
 * executable, with defaults when the file or a key is missing. A separate background thread
 * listens for UDP datagrams that ask a local device to dial or drop a call.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.Remoting;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Serialization.Formatters;
using System.Diagnostics;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Collections;

using ElriNia;
using CtiClientCommon;
using TorvoTix.UdpEvent;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using TorvoTix.CtiServer;
using PresenceCommon;
using PresenceServer;
using WinUtils;
using ProfilesManager;
using AppLogger;
using Licensing;
using ICSharpCode.SharpZipLib;

namespace DraroTix {
    internal static partial class Utils {
        
        /// <summary>
        /// Internal directory, set by SyncDirectoryWithDevices and SyncExtensionNames either
        /// through the remoting proxy or by loading it directly; AddHandlers and RemoveHandlers
        /// cast it to ContactDirectoryImpl, so it must be set before they run.
        /// </summary>
        internal static ContactDirectory companyDir;
        
        /// <summary>
        /// Entries of companyDir, refreshed by every directory sync; the quick message and chat
        /// syncs read it, and SyncChatUsers tolerates it being null.
        /// </summary>
        internal static ContactList contacts;
        
        /// <summary>
        /// Socket opened by TspStart on Globals.remoteServerPort and read by the TspStub thread;
        /// TspStop closes it and sets it to null.
        /// </summary>
        internal static UdpClient tspSock;
        
        /// <summary>
        /// Background thread running TspStub; TspStop aborts it, and the null test there keeps a
        /// second stop from doing anything.
        /// </summary>
        internal static Thread tspThread;
        
        /// <summary>
        /// Created only when InitService registers a new channel, and then handed to CtiManager,
        /// DirectoryService, QMsgServiceImpl and ChatService as their EventSender; Shutdown closes
        /// it and sets it back to null.
        /// </summary>
        internal static UdpEventSender udpSender;
        
        internal static DirectoryListener dirListener;
        
        /// <summary>
        /// Marks the byte just before the text of a request datagram in TspStub.
        /// </summary>
        private const byte STX = 1;
        
        /// <summary>
        /// Marks the byte just after the text of a request datagram; TspStub stops scanning at the
        /// first one.
        /// </summary>
        private const byte ETX = 2;
        
        /// <summary>
        /// Port of the channel this class registered, 0 while none is registered; InitService
        /// compares it with Globals.remoteServerPort to decide whether the existing channel can
        /// stay, and Shutdown resets it to 0.
        /// </summary>
        internal static int svrPort = 0;
        
        /// <summary>
        /// Action keyword compared in ProcessRequest after the action text is upper-cased, so a
        /// request may send it in any case.
        /// </summary>
        private const string DIAL = "DIAL";
        
        private const string DROP = "DROP";
        
        /// <summary>
        /// Subscribes the directory change and merge events to the Handlers callbacks; needs
        /// companyDir to be set by a directory sync first.
        /// </summary>
        internal static bool AddHandlers() {
            bool retVal = false;
            try {
                // The delegates are kept in Globals so RemoveHandlers can unsubscribe these same
                // instances; unsubscribing with a newly created delegate would leave these
                // attached.
                Globals.dirEntryChangedHandler = new EntryChangedEvent(Handlers.EntryChangedHandler);
                Globals.dirMergedHandler = new EntriesMergedEvent(Handlers.EntriesMergedHandler);
                // If companyDir is null or not a ContactDirectoryImpl this cast throws, and the
                // error is only logged.
                ContactDirectoryImpl d = ((ContactDirectoryImpl)(companyDir));
                d.EntryAdded += Globals.dirEntryChangedHandler;
                d.EntryChanged += Globals.dirEntryChangedHandler;
                d.EntryRemoved += Globals.dirEntryChangedHandler;
                d.EntriesMerged += Globals.dirMergedHandler;
            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                Utils.Log(("AddHandlers: " + ex.Message));
                ProjectData.ClearProjectError();
            }

            retVal = true;
            return retVal;
        }
        
        /// <summary>
        /// Returns an empty list when anything fails, so callers can loop over the result without a
        /// null check.
        /// </summary>
        internal static DeviceDescriptorList GetDeviceList() {
            DeviceDescriptorList retVal = new DeviceDescriptorList();
            try {
                // Asks for the CtiManager singleton through the channel InitService registered on
                // the local machine, so it only works after that registration; the proxy is also
                // kept in Globals.elriniaManager, which the directory, chat, presence and
                // voicemail code later use.
                Globals.elriniaManager = ((ICtiManager)(Activator.GetObject(typeof(ElriNiaManager), ("tcp://localhost:" 
                                + (Globals.remoteServerPort + "/CtiManager")))));
                if ((Globals.elriniaManager != null)) {
                    // GetObject only builds a proxy, so a wrong port or URI first shows up as an
                    // exception from this call, which the catch logs.
                    retVal = ((ElriNiaManager)(Globals.elriniaManager)).ListDevices();
                }
            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                Utils.Log(("GetDeviceList: " + ex.Message));
                ProjectData.ClearProjectError();
            }
            return retVal;
        }
        
        /// <summary>
        /// Searches the installed services for a name matched without regard to case, keeps the
        /// match in Globals.SC and returns true once found; the result tells whether the service
        /// exists, not whether it is running.
        /// </summary>
        internal static bool GetOtherServiceStatus(string service) {
            bool retVal = false;
            try {
                ServiceController[] services = ServiceController.GetServices();
                int i = 0;
                for (; (i < services.Length); i = (i + 1)) {
                    ServiceController controller = services[i];
                    if ((string.Compare(controller.ServiceName, service, true) == 0)) {
                        Globals.SC = controller;
                        retVal = true;
                        break;
                    }
                }
            }
            catch (InvalidOperationException ex) {
                // An InvalidOperationException from listing the services is dropped without a log
                // entry and the method returns false.
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                Utils.Log(("GetOtherServiceStatus: " + ex.Message));
                ProjectData.ClearProjectError();
            }

            return retVal;
        }
        
        /// <summary>
        /// Starts the quick message service and then brings its users in line with the directory,
        /// which needs contacts to be filled by SyncDirectoryWithDevices first.
        /// </summary>
        internal static bool InitQMsg() {
            bool retVal = false;
            try {
                TorvoTix.QuickMessage.QMsgServiceImpl.Initialize();
                SyncQMsgWithDirectory();
            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                Utils.Log(("InitQMsg: " + ex.Message));
                ProjectData.ClearProjectError();
            }
            // retVal is set after the try block, so an exception in either step is logged and the
            // method still returns true.
            retVal = true;
            return retVal;
        }
        
        /// <summary>
        /// Returns true only when both calls finish without throwing; SyncChatUsers catches and
        /// logs its own errors, so in practice only an exception from ChatService.Initialize makes
        /// this return false.
        /// </summary>
        internal static bool InitChat() {
            bool retVal = false;
            try {
                TorvoTix.QuickMessage.ChatService.Initialize();
                SyncChatUsers();
                retVal = true;
            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                Utils.Log(("InitChat Error: " + ex.Message));
                ProjectData.ClearProjectError();
            }
            return retVal;
        }
        
        /// <summary>
        /// Result codes: 0 when directory sync and quick message start succeed, 1 when no TAPI
        /// device initializes, 2 when channel registration throws, -1 when directory sync fails or
        /// an unexpected exception occurs. The method can run again; servers that already exist are
        /// shut down instead of being created twice.
        /// </summary>
        internal static int InitService() {
            int retVal = -1;
            UcGeneralSettings newSet = null;
            // Set when the PBX server settings must be written back after the devices are
            // initialized.
            bool udpate = false;
            int result;
            string culture;
            int i;
            EventLogEntryType logType;
            string ipAddrString;
            IDictionary props;

            IServerChannelSinkProvider serverProvider;
            IClientChannelSinkProvider clientProvider;
            // Chooses SOAP or binary formatting for both directions of the channel from the
            // UseSoap switch in SvcConfig.ini, binary by default; the server side is set to
            // TypeFilterLevel.Full for either format.
            if (Utils.UseSoap()) {
                clientProvider = new SoapClientFormatterSinkProvider();
                serverProvider = new SoapServerFormatterSinkProvider();
                ((SoapServerFormatterSinkProvider)(serverProvider)).TypeFilterLevel = TypeFilterLevel.Full;
            }
            else {
                clientProvider = new BinaryClientFormatterSinkProvider();
                serverProvider = new BinaryServerFormatterSinkProvider();
                ((BinaryServerFormatterSinkProvider)(serverProvider)).TypeFilterLevel = TypeFilterLevel.Full;
            }

            try {
                // DirectoryService needs its data folder before any directory is fetched or loaded
                // later in this method.
                TorvoTix.Directory.DirectoryService.DataFolder = Globals.WorkPath;

                // Sets a default application name only when none exists, so a name from
                // configuration or an earlier call stays in place.
                if (Strings.Len(RemotingConfiguration.ApplicationName) == 0) {
                    RemotingConfiguration.ApplicationName = "RemoteServer";
                }

                ipAddrString = null;
                // PBX settings are consulted only when TapiProvider differs, ignoring case, from
                // this provider name; otherwise newSet stays null and the configured port and
                // machine name option are used unchanged.
                if (string.Compare(Globals.TapiProvider, "Cisco", true) != 0) {
                    ipAddrString = CtiManager.GetPbxIp();
                    if (!(string.IsNullOrEmpty(ipAddrString)) 
                            && (CurrentPbx() == PbxType.SV9100))
                    {
                        // Port resolution example: the PBX reports port 0 and the local port is 0,
                        // so 8888 is used and flagged for writing back; the PBX reports 9000, so
                        // the local port becomes 9000 and UseMachineName follows the PBX setting.
                        newSet = CtiManager.GetServerSettings();
                        if (newSet != null) {
                            if (newSet.ServerPort == 0) {
                                if (Globals.remoteServerPort == 0) {
                                    Globals.remoteServerPort = 8888;
                                }
                                Log($"InitService: Server Port is 0 from PBX. Setting to {Globals.remoteServerPort}");
                                newSet.ServerPort = Globals.remoteServerPort;
                                newSet.UseServerName = Globals.UseMachineName;
                                udpate = true;
                            }
                            else {
                                Globals.remoteServerPort = newSet.ServerPort;
                                Globals.UseMachineName = newSet.UseServerName;
                            }
                        }
                    }
                    else
                    {
                        // Reached when no PBX address is returned or the configured PBX type is
                        // not SV9100.
                        Log("TSP not installed on this PC");
                    }
                }

                // Create the hashtables of channel properties
                props = new Hashtable();

                // Set the hashtable for the server chaneel properties
                props["name"] = "SharedServices";
                // The channel listens on the resolved port; a machineName entry is added only when
                // UseMachineName is set, and is then the host name that object references
                // published by the channel carry.
                props["port"] = Globals.remoteServerPort;

                if ( Globals.UseMachineName ) {
                    props["machineName"] = Dns.GetHostName();
                    Log($"Using port {props["port"]} and machine name {props["machineName"]}");
                }

                // Register the remote objects in this assembly.
                if ((ChannelServices.RegisteredChannels.Length > 0) 
                        & (svrPort != Globals.remoteServerPort))
                {
                    // A channel registered earlier on a different port is dropped so it can be
                    // registered again on the new port; only the first registered channel is
                    // removed.
                    Log("Unregister of previous remoting channel");
                    IChannel prevChannel = ChannelServices.RegisteredChannels[0];
                    ChannelServices.UnregisterChannel(prevChannel);
                }
                // When the earlier channel is on the same port it is kept, and this whole block is
                // skipped, so the service types, license registration and UDP sender set up by the
                // earlier call remain in use.
                if ((ChannelServices.RegisteredChannels.Length == 0)) {
                    Log($"Register remoting channel on port {Globals.remoteServerPort}");
                    try {
                        // One TcpChannel with both providers both serves the remote objects below
                        // and carries outgoing calls such as the proxies made in GetDeviceList and
                        // SyncDirectoryWithDevices.
                        TcpChannel tcpChannel = new TcpChannel(props, clientProvider, serverProvider);
                        ChannelServices.RegisterChannel(tcpChannel, false);
                        // Recorded right after registration so a later InitService sees which port
                        // the live channel uses.
                        svrPort = Globals.remoteServerPort;
                        // CtiManager is published under two URIs; GetDeviceList connects through
                        // the CtiManager one.
                        RemotingConfiguration.RegisterWellKnownServiceType(typeof(CtiManager), "ElriNiaManagerURI", WellKnownObjectMode.Singleton);
                        RemotingConfiguration.RegisterWellKnownServiceType(typeof(CtiManager), "CtiManager", WellKnownObjectMode.Singleton);
                        // The directory URI that SyncDirectoryWithDevices and SyncExtensionNames
                        // connect to.
                        RemotingConfiguration.RegisterWellKnownServiceType( typeof(TorvoTix.Directory.DirectoryService), "RPDirectoryURI", WellKnownObjectMode.Singleton);
                        RemotingConfiguration.RegisterWellKnownServiceType(typeof(QMsgServiceImpl), "RPQMsgSvc", WellKnownObjectMode.Singleton);

                        RemotingConfiguration.RegisterWellKnownServiceType(typeof(ChatService), "RPChatSvc", WellKnownObjectMode.Singleton);
                        Log("Register with license service");
                        LicenseService.Register("DraroTix");
                        try {
                            // The PBX address is read from the registry key opened read-only,
                            // passed to the license service only when not empty, and any failure
                            // here is dropped without stopping startup.
                            Microsoft.Win32.RegistryKey regTSP = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                                    @"Software\CALTETIX\N2IPCTI\N2IPTSP\3rdParty", false);
                            if ((regTSP != null)) {
                                string pbxIP = Conversions.ToString(regTSP.GetValue("pbxipaddress", string.Empty));
                                if ((Strings.Len(pbxIP) > 0)) {
                                    LicenseService.AddRemoteMAC(pbxIP);
                                }
                                regTSP.Close();
                            }
                        }
                        catch (Exception ex) {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                        // The UDP event sender is built on the same port number as the TCP
                        // channel.
                        udpSender = new UdpEventSender(svrPort);
                        if (!udpSender.Initialize()) {
                            // When the socket cannot be opened the services are not given this
                            // sender, and startup continues.
                            Log("Unable to open Udp Event Socket");
                        }
                        else {
                            Log("Opened Udp Event Socket");
                            CtiManager.EventSender = udpSender;
                            TorvoTix.Directory.DirectoryService.EventSender = udpSender;
                            TorvoTix.QuickMessage.QMsgServiceImpl.EventSender = udpSender;
                            TorvoTix.QuickMessage.ChatService.EventSender = udpSender;
                        }
                    }
                    catch (Exception ex) {
                        ProjectData.SetProjectError(ex);
                        Log($"InitService Register Channel Error: {ex.Message}");
                        // Registration failed, so TAPI devices, directory sync and the servers
                        // below are not started and the caller gets 2.
                        result = 2;
                        ProjectData.ClearProjectError();
                        return result;
                    }
                }

                // Initialize strings for CTI client
                culture = Constants.Strings.SetCulture(AppDomain.CurrentDomain.BaseDirectory);
                // Loads the client strings from the folder of the executable, after SetCulture on
                // the line above has chosen the culture.
                Constants.Strings.Initialize("Strings", AppDomain.CurrentDomain.BaseDirectory);
                Log($"Looking for strings at {AppDomain.CurrentDomain.BaseDirectory} with current UI culture {System.Globalization.CultureInfo.CurrentUICulture.Name}");

                // Initialize Tapi Devices
                Log("Initializing TAPI devices");
                // The extension names handler is created and subscribed only once, so a repeated
                // InitService does not make CtiManager raise it twice.
                if (Globals.ExtNamesHandler == null) {
                    Globals.ExtNamesHandler = new ExtensionNamesEvent(Handlers.OnExtensionNamesFetched);
                    CtiManager.OnExtensionNamesFetched += Globals.ExtNamesHandler;
                }
                // Returns the number of devices initialized for the configured provider.
                i = CtiManager.Initialize(Globals.TapiProvider);
                logType = EventLogEntryType.Information;
                if ((i == 0)) {
                    logType = EventLogEntryType.Error;
                }
                // With no devices the entry is logged as an error, which Log also writes to the
                // event log.
                Log("Initialized " + i + " " + Globals.TapiProvider + " devices", logType);
                if ((i == 0)) {
                    retVal = 1;
                    // This return skips SetReady(true) at the end, so clients are left in the
                    // not-ready state set earlier.
                    return retVal;
                }
                // Write-back example: the PBX settings have no server name, so the host name and
                // the local address chosen by MatchSubnet against the PBX address are filled in;
                // this, or a port of 0 earlier, causes UpdateServerSettings.
                if (newSet != null) {
                    if (string.IsNullOrEmpty(newSet.ServerName)) {
                        newSet.ServerName = Dns.GetHostName();
                        newSet.ServerIP = CtiManager.MatchSubnet(ipAddrString);
                        udpate = true;
                    }
                    if (udpate) {
                        Log($"Update PBX Server Settings to {newSet}");
                        CtiManager.UpdateServerSettings(newSet);
                    }
                }
                
                // Let Clients know we are initialized
                CtiManager.SetReady(false);
                
                // Always get device list at startup
                Globals.devListCached = GetDeviceList();

                // Check to see if Directory's NumMaps need to be populated
                Log("Synchronizing directory with devices");
                // Relies on Globals.devListCached being filled by the line before it, since the
                // sync walks that list.
                if (SyncDirectoryWithDevices()) {
                    // retVal becomes 0 only through this path, so a failed directory sync leaves
                    // it at -1 and clients are not told the service is ready.
                    if (InitQMsg()) {
                        retVal = 0;
                    }
                    
                    // The CTI user handlers are attached only once, guarded by UserAddedHandler,
                    // and through the proxy set in GetDeviceList.
                    if (InitChat() && (Globals.UserAddedHandler == null)) {
                        Log("InitService:  Add CTI User handlers");
                        Globals.UserAddedHandler = new CtiUserEvent(Handlers.OnUserAdded);
                        Globals.UserChangedHandler = new CtiUserEvent(Handlers.OnUserChanged);
                        Globals.UserDeletedHandler = new CtiUserEvent(Handlers.OnUserDeleted);
                        ((ICtiManager)Globals.elriniaManager).OnCtiUserAdded += Globals.UserAddedHandler;
                        ((ICtiManager)Globals.elriniaManager).OnCtiUserUpdated += Globals.UserChangedHandler;
                        ((ICtiManager)Globals.elriniaManager).OnCtiUserDeleted += Globals.UserDeletedHandler;
                    }
                }

                // Initialize Presence Server
                try {
                    // The presence server is created once; on a later InitService an existing
                    // server is shut down instead, unless its shutdown is already marked complete.
                    if (Globals.myPresenceServer == null) {
                        Globals.ServerShutdownComplete = false;
                        Globals.myPresenceServer = new PresenceServer.PresenceServer();
                        Globals.myPresenceServer.ReadyEvent += new PresenceServer.PresenceServer.ReadyEventEventHandler(Handlers.ServerReadyEvent);
                        Globals.myPresenceServer.ShutdownEvent += new PresenceServer.PresenceServer.ShutdownEventEventHandler(Handlers.ServerShutdownEvent);
                        Globals.myPresenceServer.LogEvent += new PresenceServer.PresenceServer.LogEventEventHandler(Handlers.ServerLogEvent);
                        Globals.myPresenceServer.ForwardEvent += new PresenceServer.PresenceServer.ForwardEventEventHandler(Handlers.ServerForwardEvent);
                        Globals.myPresenceServer.GreetingEvent += new PresenceServer.PresenceServer.GreetingEventEventHandler(Handlers.ServerGreetingEvent);
                        Globals.myPresenceServer.VmConnectedEvent += new PresenceServer.PresenceServer.VmConnectedEventEventHandler(Handlers.ServerVmConnectedEvent);
                        Globals.myPresenceServer.VmConnectionEndedEvent += new PresenceServer.PresenceServer.VmConnectionEndedEventEventHandler(Handlers.ServerVmConnectionEndedEvent);
                        Globals.myPresenceServer.PresenceKeepAliveEvent += new PresenceServer.PresenceServer.PresenceKeepAliveEventEventHandler(Handlers.ServerPresenceKeepAliveEvent);
                        // Both syncs return without work unless Globals.myPresenceReady is already
                        // true when they run.
                        if ((Globals.elriniaManager.CurrentPbx == PbxType.SV9100)) {
                            LogUtil.Log("InitService: Sync Presence States from SV9100");
                            SyncPresenceStates();
                            SyncPresenceSLT();
                        }
                    }
                    else {
                        if (!Globals.ServerShutdownComplete) {
                            Globals.myPresenceServer.Shutdown();
                        }
                    }
                }
                catch (Exception ex) {
                    ProjectData.SetProjectError(ex);
                    Log("InitService Presence Error: " + ex.Message);
                    ProjectData.ClearProjectError();
                }

                // Initialize Profiles Server
                try {
                    if (Globals.myProfilesServer == null) {
                        Globals.ProfilesServerShutdownComplete = false;
                        // Created with empty strings for its first two arguments and its own
                        // logger in the service's working folder.
                        Globals.myProfilesServer = new ProfilesServer(string.Empty, string.Empty, new AppLogger.Logger("ProfilesServer", LogUtil.WorkingFolder));
                        Globals.myProfilesServer.ReadyEvent += new ProfilesServer.ReadyEventEventHandler(Handlers.ProfilesServerReadyEvent);
                        Globals.myProfilesServer.ShutdownEvent += new ProfilesServer.ShutdownEventEventHandler(Handlers.ProfilesServerShutdownEvent);
                        Globals.myProfilesServer.LogEvent += new ProfilesServer.LogEventEventHandler(Handlers.ProfilesServerLogEvent);
                    }
                    else {
                        if (!Globals.ProfilesServerShutdownComplete) {
                            Globals.myProfilesServer.Shutdown();
                        }
                    }
                }
                catch (Exception ex) {
                    ProjectData.SetProjectError(ex);
                    Log("InitService Profiles Error: " + ex.Message);
                    ProjectData.ClearProjectError();
                }


                // Initialize VoicemailHandler
                if (Globals.elriniaManager != null) {
                    // The voicemail device type follows the BelnetiaVM flag of the CTI manager;
                    // the other type needs the address and port from the manager's current
                    // settings.
                    if (((ElriNiaManager)Globals.elriniaManager).BelnetiaVM) {
                        try {
                            if (Globals.myVmHandler == null) {
                                Globals.vmHandlerShutdownComplete = false;
                                // As with the servers above, a handler is created only when none
                                // exists, and an existing one is shut down unless its shutdown is
                                // marked complete.
                                Globals.myVmHandler = new VoicemailHandler(new TorvoTix.CtiServer.BelnetiaDevice(Globals.elriniaManager.CurrentSettings.BelnetiaAddress, Globals.elriniaManager.CurrentSettings.BelnetiaPort));
                                Globals.myVmHandler.VmConnected += new VmVoidEvent(Handlers.VmHandlerConnectedEvent);
                                Globals.myVmHandler.VmConnectionEnded += new VmVoidEvent(Handlers.VmHandlerConnectionEndedEvent);
                                Globals.myVmHandler.VmError += new VoicemailHandler.VmErrorEventHandler(Handlers.VmHandlerErrorEvent);
                                Globals.myVmHandler.VmShutdown += new VmVoidEvent(Handlers.VmHandlerShutdownEvent);
                            }
                            else {
                                if (!Globals.vmHandlerShutdownComplete) {
                                    Globals.myVmHandler.Shutdown();
                                }
                            }
                        }
                        catch (Exception ex) {
                            ProjectData.SetProjectError(ex);
                            Log("InitService VoicemailHandler(BELNETIA) Error: " + ex.Message);
                            ProjectData.ClearProjectError();
                        }
                    }
                    else {
                        try {
                            if (Globals.myVmHandler == null) {
                                Globals.vmHandlerShutdownComplete = false;
                                // Same creation and event wiring as the other branch, using a
                                // device that needs no address or port.
                                Globals.myVmHandler = new VoicemailHandler(new CALTETIXDevice());
                                Globals.myVmHandler.VmConnected += new VmVoidEvent(Handlers.VmHandlerConnectedEvent);
                                Globals.myVmHandler.VmConnectionEnded += new VmVoidEvent(Handlers.VmHandlerConnectionEndedEvent);
                                Globals.myVmHandler.VmError += new VoicemailHandler.VmErrorEventHandler(Handlers.VmHandlerErrorEvent);
                                Globals.myVmHandler.VmShutdown += new VmVoidEvent(Handlers.VmHandlerShutdownEvent);
                                Log("InitService: Create VM Handler");
                            }
                            else {
                                if (!Globals.vmHandlerShutdownComplete) {
                                    Globals.myVmHandler.Shutdown();
                                }
                            }
                        }
                        catch (Exception ex) {
                            ProjectData.SetProjectError(ex);
                            Log("InitService VoicemailHandler Error: " + ex.Message);
                            // The stack trace is logged only in this branch, not in the other
                            // voicemail branch.
                            Log(ex.StackTrace);
                            ProjectData.ClearProjectError();
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Any exception not caught by an inner block ends startup with -1 and clients are
                // not marked ready.
                ProjectData.SetProjectError(ex);
                Log("InitService: " + ex.Message);
                Log(ex.StackTrace);
                retVal = -1;
                ProjectData.ClearProjectError();
            }

            // If RetVal is zero, everything is initialized.  So, let's tell the clients.
            if ((retVal == 0)) {
                // Clients are marked ready only when retVal is 0, that is after the directory sync
                // and quick message start succeeded.
                CtiManager.SetReady(true);
            }
             
            return retVal;
        }
        
        // Used for debugging
        internal static void Log(string s) {
            // Information entries go to the service log only; the two-argument Log also writes
            // warnings and errors to the event log.
            Utils.Log(s, EventLogEntryType.Information);
        }
        
        /// <summary>
        /// Unsubscribes the delegates that AddHandlers stored in Globals; removing a delegate that
        /// was never added has no effect, and a null or wrongly typed companyDir is only logged.
        /// </summary>
        internal static void RemoveHandlers() {
            try {
                ContactDirectoryImpl d = ((ContactDirectoryImpl)(companyDir));
                d.EntryAdded -= Globals.dirEntryChangedHandler;
                d.EntryChanged -= Globals.dirEntryChangedHandler;
                d.EntryRemoved -= Globals.dirEntryChangedHandler;
                d.EntriesMerged -= Globals.dirMergedHandler;
            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                Utils.Log(("RemoveHandlers: " + ex.Message));
                ProjectData.ClearProjectError();
            }
        }
        
        /// <summary>
        /// Returns true once the directory was reached and both passes over it finished; false when
        /// the directory service proxy is null or any step throws.
        /// </summary>
        internal static bool SyncDirectoryWithDevices() {
            bool retVal = false;
            try {
                // Reaches the DirectoryService singleton registered in InitService through the
                // local channel on the current port.
                DirectoryService d = ((DirectoryService)(Activator.GetObject(typeof(DirectoryService), 
                                ("tcp://localhost:" + Globals.remoteServerPort + "/RPDirectoryURI"))));
                if ((d != null)) {
                    // A failure fetching the directory is not covered by the inner try, so it goes
                    // to the outer catch and the method returns false.
                    companyDir = d.FetchDirectory("Internal");
                    try {
                        contacts = companyDir.GetEntries();
                    }
                    catch (Exception ex) {
                        ProjectData.SetProjectError(ex);
                        Utils.Log(("Remoting Fetch Company Directory Error: " + ex.Message));
                        // Remoting didn't work for some reason, still try to load and get entries
                        companyDir = DirectoryService.Load("Internal");
                        contacts = companyDir.GetEntries();
                        ProjectData.ClearProjectError();
                    }
                    // First pass: each device that is not remote outbound gets a directory entry
                    // when none has its number; a virtual extension's new entry is hidden and a
                    // non-empty BLF label becomes the first name.
                    int i = 0;
                    for (; (i <= (Globals.devListCached.Count - 1)); i = (i + 1)) {
                        DeviceDescriptor desc = Globals.devListCached[i];
                        if ((desc.DeviceType != DeviceTypes.RemoteOutbound)) {
                            ContactItem item = contacts.FindByPhone(desc.Number);
                            if ((item == null)) {
                                item = new ContactItem();
                                item.Number = desc.Number;
                                if ((desc.DeviceType == DeviceTypes.VirtualExtension)) {
                                    item.IsHidden = true;
                                }
                                if ((Strings.Len(desc.BlfLabel) > 0)) {
                                    item.Name.First = desc.BlfLabel;
                                }
                                companyDir.AddEntry(item);
                                Log((desc.Number + " added to internal directory"));
                            }
                            // A CTI user is added only for a visible entry, only when the manager
                            // proxy exists and the PBX is not SV9100, and only when no user has
                            // that number yet.
                            if (((Globals.elriniaManager != null) && (item != null) && !item.IsHidden & !(Globals.elriniaManager.CurrentPbx == PbxType.SV9100))) {
                                CtiUserList users = ((ElriNiaManager)(Globals.elriniaManager)).Users;
                                CtiUser newUser = users.Find(item.Number);
                                if ((newUser == null)) {
                                    newUser = new CtiUser();
                                    newUser.Name = item.Number;
                                    // The new user takes the directory entry's UniqueID, so the
                                    // two can be matched later.
                                    newUser.UniqueID = item.UniqueID;
                                    ((ElriNiaManager)(Globals.elriniaManager)).AddUser(newUser);
                                    Log(("SyncDirectoryWithDevices:  Add CtiUser for " + newUser.Name));
                                }
                            }
                        }
                    }
                    // Second pass: HasBlf is true exactly when the cached device list has a number
                    // equal to the entry's; for example entry 205 with no device 205 gets false.
                    int j = 0;
                    for (; (j <= (contacts.Count - 1)); j = (j + 1)) {
                        ContactItem item = contacts[j];
                        DeviceDescriptor desc = Globals.devListCached.FindByNumber(item.Number);
                        if ((desc == null)) {
                            item.HasBlf = false;
                        }
                        else {
                            item.HasBlf = true;
                        }
                    }
                    retVal = true;
                }
                else {
                    Utils.Log("SyncDirectoryWithDevices: Directory Service not found.");
                }
            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                Utils.Log(("SyncDirectoryWithDevices: " + ex.Message));
                ProjectData.ClearProjectError();
            }
            return retVal;
        }
        
        // Synchronize with BLF Names
        internal static void SyncExtensionNames(DeviceDescriptorList names) {
            // Copies BLF labels from the given device list into the ExtensionName of matching
            // directory entries, fetching the directory the same way as SyncDirectoryWithDevices.
            try {
                bool changed = false;
                Log("SyncExtensionNames");
                DirectoryService d = ((DirectoryService)(Activator.GetObject(typeof(DirectoryService), 
                                ("tcp://localhost:" + Globals.remoteServerPort + "/RPDirectoryURI"))));
                if ((d != null)) {
                    companyDir = d.FetchDirectory("Internal");
                    try {
                        contacts = companyDir.GetEntries();
                    }
                    catch (Exception ex) {
                        ProjectData.SetProjectError(ex);
                        Utils.Log(("Remoting Fetch Company Directory Error: " + ex.Message));
                        // Remoting didn't work for some reason, still try to load and get entries
                        companyDir = DirectoryService.Load("Internal");
                        contacts = companyDir.GetEntries();
                        ProjectData.ClearProjectError();
                    }
                    int i = 0;
                    for (; (i <= (contacts.Count - 1)); i = (i + 1)) {
                        ContactItem item = contacts[i];
                        DeviceDescriptor desc = names.FindByNumber(item.Number);
                        // The comparison is case-sensitive, so a label changing only from "Front"
                        // to "FRONT" is still copied; entries without a matching device keep their
                        // name.
                        if (((desc != null) 
                                    && (Operators.CompareString(
                                            desc.BlfLabel, item.ExtensionName, false) != 0))) {
                            item.ExtensionName = desc.BlfLabel;
                            LogUtil.Log("SyncExtensionNames:  Update name {0} for {1}/{2}",
                                                desc.BlfLabel,
                                                desc.Number,
                                                item.Name);
                            // Each changed entry is updated on its own, and the changed flag
                            // defers a single commit until after the loop.
                            companyDir.UpdateEntry(item);
                            changed = true;
                        }
                    }
                    // CommitChanges runs only when at least one name changed, so an unchanged
                    // directory raises no notification.
                    if (changed) {
                        // Fire off the update notification.
                        companyDir.CommitChanges();
                    }
                }
                else {
                    Utils.Log("SyncExtensionNames: Directory Service not found.");
                }
            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                Utils.Log(("SyncExtensionNames: " + ex.Message));
                Log(ex.StackTrace);
                ProjectData.ClearProjectError();
            }
        }
        
        /// <summary>
        /// Brings the quick message users in line with the directory: visible entries are added or
        /// updated, hidden ones removed, and users with no directory entry removed; with the
        /// feature off, every user is removed.
        /// </summary>
        internal static void SyncQMsgWithDirectory() {
            try {
                ContactItem item;
                QMsgUserList usersToRemove = new QMsgUserList();
                QMsgUserList users = TorvoTix.QuickMessage.QMsgServiceImpl.GetUserList();
                QMsgUser user;
                // A new provider object is created on each call, and every add, update and remove
                // below goes through it.
                Globals.QMsgProvider = new QMsgServiceImpl();
                if (HasQMsg()) {
                    foreach (var contactObj in contacts) {
                        item = ((ContactItem)contactObj);
                        user = null;
                        if (!item.IsHidden) {
                            if ((users != null)) {
                                user = users.Find(item.Number);
                            }
                            if ((user == null)) {
                                user = new QMsgUser();
                                user.Name = item.Number;
                                // The user's description and user name are both the entry's full
                                // name text, and the key for later lookups is the phone number.
                                user.Description = item.Name.ToString();
                                user.UserName = user.Description;
                                Globals.QMsgProvider.AddUser(user);
                            }
                            else {
                                user.Name = item.Number;
                                user.Description = item.Name.ToString();
                                user.UserName = user.Description;
                                Globals.QMsgProvider.UpdateUser(user);
                            }
                        }
                        else {
                            if ((users != null)) {
                                user = users.Find(item.Number);
                            }
                            if ((user != null)) {
                                Globals.QMsgProvider.RemoveUser(user);
                            }
                        }
                    }
                    // Users whose number has no directory entry are only collected here and
                    // removed after the scan.
                    foreach (var userObj in users) {
                        user = ((QMsgUser)(userObj));
                        item = contacts.FindByPhone(user.Name);
                        if ((item == null)) {
                            usersToRemove.Add(user);
                        }
                    }
                }
                else {
                    // Quick message is switched off in SvcConfig.ini, so all existing users are
                    // queued for removal.
                    foreach (var userObj in users) {
                        user = ((QMsgUser)(userObj));
                        usersToRemove.Add(user);
                    }
                }

                foreach (var userObj in usersToRemove) {
                    user = ((QMsgUser)(userObj));
                    Log(("Quick Message removing extension " + (user.Name + " not found in directory")));
                    Globals.QMsgProvider.RemoveUser(user);
                }


            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                Log(("SyncQMsgWithDirectory: " + ex.Message));
                ProjectData.ClearProjectError();
            }
        }
        
        /// <summary>
        /// Rebuilds the chat user list from the CTI user settings: each existing user starts as a
        /// removal candidate and is kept only when a setting with AllowIM names its desk set or
        /// softphone extension; with chat switched off, every user is removed.
        /// </summary>
        internal static void SyncChatUsers() {
            try {
                QMsgUserList usersToRemove = new QMsgUserList();
                ChatService cs = new ChatService();
                // Settings come through the CTI manager proxy, so this needs GetDeviceList to have
                // set Globals.elriniaManager.
                UcUserSetting[] settings = Globals.elriniaManager.GetUserSettings();
                QMsgUserList users = cs.AllUsers;
                ContactItem item;
                Log(("SyncChatUsers: Existing count = " + users.Count));
                // Copies the current users into the removal set so that removing from it below
                // does not change the list being searched.
                foreach (QMsgUser userObj in users) {
                    usersToRemove.Add(userObj);
                }
                if (HasChat()) {
                    foreach (UcUserSetting setting in settings) {
                        QMsgUser user = null;
                        // Desk set and softphone extensions are handled the same way, so one
                        // setting can yield two users sharing the same UniqueID taken from the
                        // setting's Index.
                        if (!string.IsNullOrEmpty(setting.DesksetExt)) {
                            user = users.Find(setting.DesksetExt);
                            item = null;
                            if ((contacts != null)) {
                                item = contacts.FindByPhone(setting.DesksetExt);
                            }
                            if ((user == null)) {
                                if (setting.AllowIM) {
                                    user = new QMsgUser();
                                    user.UniqueID = setting.Index.ToString();
                                    user.Name = setting.DesksetExt;
                                    user.UserName = user.Name;
                                    if ((item != null)) {
                                        user.Description = item.Name.ToString();
                                        // Display name example: a contact with an empty full name
                                        // but extension name "Reception" gives Description and
                                        // UserName "Reception"; with no matching contact both stay
                                        // the extension number.
                                        if (string.IsNullOrEmpty(user.Description)) {
                                            user.Description = item.ExtensionName;
                                        }
                                        user.UserName = user.Description;
                                    }
                                    Log(string.Format("SyncChatUsers:  Add user {0}/{1}", user.Name, user.UserName));
                                    users.Add(user);
                                }
                                else {
                                    // A setting without AllowIM adds no user, and an existing user
                                    // for its extension stays in the removal set.
                                    Log(string.Format("SyncChatUsers: {0} not enabled for IM", setting.DesksetExt));
                                }
                            }
                            else {
                                if (setting.AllowIM) {
                                    Log(string.Format("SyncChatUsers:  User {0} already exists", user.Name));
                                    // An existing user whose setting allows IM is taken off the
                                    // removal set and kept.
                                    usersToRemove.Remove(user);
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(setting.SoftphoneExt)) {
                            user = users.Find(setting.SoftphoneExt);
                            item = null;
                            if ((contacts != null)) {
                                item = contacts.FindByPhone(setting.SoftphoneExt);
                            }
                            if ((user == null)) {
                                if (setting.AllowIM) {
                                    user = new QMsgUser();
                                    user.UniqueID = setting.Index.ToString();
                                    user.Name = setting.SoftphoneExt;
                                    user.UserName = user.Name;
                                    if ((item != null)) {
                                        user.Description = item.Name.ToString();
                                        if (string.IsNullOrEmpty(user.Description)) {
                                            user.Description = item.ExtensionName;
                                        }
                                        user.UserName = user.Description;
                                    }
                                    Log(string.Format("SyncChatUsers:  Add user {0}", user.Name));
                                    users.Add(user);
                                }
                                else {
                                    Log(string.Format("SyncChatUsers: {0} not enabled for IM", setting.SoftphoneExt));
                                }
                            }
                            else {
                                if (setting.AllowIM) {
                                    Log(string.Format("SyncChatUsers:  User {0} already exists", user.Name));
                                    usersToRemove.Remove(user);
                                }
                            }
                        }
                    }
                }
                else {
                    Log("Chat Feature Disabled");
                }

                // Removal runs after all settings are checked, so a user named by any setting with
                // AllowIM survives.
                foreach (QMsgUser user in usersToRemove) {
                    Log(("Chat Service removing user " + (user.Name + " not found in CTI user list")));
                    cs.RemoveUser(user);
                }
                
                // Rereads the list after the removals and logs the names as one comma-separated
                // line, for example "201, 202".
                users = cs.AllUsers;
                StringBuilder b = new StringBuilder();
                foreach (QMsgUser user in users) {
                    if ((b.Length > 0)) {
                        b.AppendFormat(", {0}", user.Name);
                    }
                    else {
                        b.Append(user.Name);
                    }
                }
                Log(("Chat Users = " + b.ToString()));
            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                Log(("SyncChatUsers: " + ex.Message));
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Marks presence contacts as SLT when the CTI device with the same number is of type
        /// Ordinary and clears the mark for any other type; contacts without a number or without a
        /// device are left alone.
        /// </summary>
        internal static void SyncPresenceSLT() {
            bool changed = false;
            ICollection items;
            DeviceDescriptor desc;
            DeviceDescriptorList devList;
            PresenceContactItem presenceContact;
            // Does nothing until the presence server is ready; the lock on the server object
            // serializes this with SyncPresenceStates and any other code locking it.
            if (Globals.myPresenceReady) {
                lock (Globals.myPresenceServer) {
                    try {
                        Log("SyncPresenceSLT");
                        if ((Globals.elriniaManager != null)) {
                            // Asks the manager for a fresh device list instead of using
                            // Globals.devListCached.
                            devList = ((ElriNiaManager)(Globals.elriniaManager)).ListDevices();
                            items = Globals.myPresenceServer.PresenceDirectory.PresenceContactList.Values;
                            foreach (var itemObject in items) {
                                presenceContact = ((PresenceContactItem)(itemObject));
                                if (Strings.Len(presenceContact.Number) > 0) {
                                    desc = devList.FindByNumber(presenceContact.Number);
                                    if (desc != null) {
                                        if (desc.DeviceType == DeviceTypes.Ordinary) {
                                            if (!(presenceContact.IsSLT)) {
                                                presenceContact.IsSLT = true;
                                                changed = true;
                                                Log(String.Format("SyncPresenceSLT: Set IsSLT for {0}:{1}", presenceContact.Number, presenceContact.Name));
                                            }
                                        }
                                        else {
                                            if (presenceContact.IsSLT) {
                                                presenceContact.IsSLT = false;
                                                changed = true;
                                                Log(String.Format("SyncPresenceSLT: Reset IsSLT for {0}:{1}", presenceContact.Number, presenceContact.Name));
                                            }
                                        }
                                    }
                                }
                            }
                            // The presence database is saved once, only when some contact changed.
                            if ((changed)) {
                                Globals.myPresenceServer.SaveDatabase();
                            }
                        }
                    }
                    catch (Exception ex) {
                        ProjectData.SetProjectError(ex);
                        Log(("SyncPresenceSLT Error: " + ex.Message));
                        ProjectData.ClearProjectError();
                    }
                }
            }
        }
        
        // Sync options from PBX with descriptors on Presence Server.  Must be SV!
        internal static void SyncPresenceStates() {
            // Copies the PBX presence settings onto the presence server's state descriptors, under
            // the same readiness check and lock as SyncPresenceSLT.
            if (Globals.myPresenceReady) {
                lock (Globals.myPresenceServer) {
                    try {
                        // The PBX type is read from SvcConfig.ini through CurrentPbx, not from the
                        // manager proxy.
                        if ((CurrentPbx() == PbxType.SV9100)) {
                            UcPresenceSettings sett = Globals.elriniaManager.GetPresenceSettings();
                            if ((sett != null)) {
                                bool curVal;
                                PresenceStateDescriptor[] pd = Globals.myPresenceServer.PresenceStateDescriptors;
                                if (((pd != null) 
                                            && (pd.Length > 0))) {
                                    // The same index selects the PBX detail, the server descriptor
                                    // and the UcPresenceStates value used in log lines.
                                    for (short i = 0; (i <= (sett.Details.Length - 1)); i = ((short)((i + 1)))) {
                                        curVal = sett.Details[i].IsEnabled;
                                        UcPresenceStates us = (UcPresenceStates)i;
                                        // Indexes 0 to 8 copy the PBX enabled flag directly; from
                                        // index 9 on, entries are handled only when the server has
                                        // a descriptor at that index.
                                        if ((i < 9)) {
                                            if ((pd[i].IsEnabled != curVal)) {
                                                Log(($"SyncPresenceStates: Change Enabled from {pd[i].IsEnabled} to {curVal} for {us}"));
                                                pd[i].IsEnabled = sett.Details[i].IsEnabled;
                                            }
                                        }
                                        else {
                                            if ((pd.Length > i)) {
                                                // For these entries the check uses the descriptor
                                                // text before it is replaced below. Example: text
                                                // "Lunch" and PBX enabled with AllowCustomPresence
                                                // false gives false; empty text gives false whatever
                                                // the PBX says.
                                                if (string.IsNullOrEmpty(pd[i].Text)) {
                                                    curVal = false;
                                                }
                                                else {
                                                    curVal = sett.Details[i].IsEnabled;
                                                }
                                                curVal = (curVal & sett.AllowCustomPresence);
                                                if ((pd[i].IsEnabled != curVal)) {
                                                    Log(($"SyncPresenceStates: Change Enabled from {pd[i].IsEnabled} to {curVal} for {us}"));
                                                    pd[i].IsEnabled = curVal;
                                                }
                                                if ((Operators.CompareString(pd[i].Text, sett.Details[i].Description, false) != 0)) {
                                                    Log(($"SyncPresenceStates: Change Enabled from {pd[i].Text} to {sett.Details[i].Description} for {us}"));
                                                    // The entry's text then follows the PBX description,
                                                    // compared case-sensitively.
                                                    pd[i].Text = sett.Details[i].Description;
                                                }
                                            }
                                        }
                                    }
                                    Log("SyncPresenceStates: Update presence state descriptors from PBX");
                                    // The array is assigned back through the property whether or
                                    // not any entry changed.
                                    Globals.myPresenceServer.PresenceStateDescriptors = pd;
                                }
                                else {
                                    Log("SyncPresenceStates: PresenceServer has not defined states");
                                }
                            }
                        }
                    }
                    catch (Exception ex) {
                        ProjectData.SetProjectError(ex);
                        Log(("SyncPresenceStates Error: " + ex.Message));
                        ProjectData.ClearProjectError();
                    }
                }
            }
        }

        // TAPI will drop call.  Listen for our packet to say CALTETIX dropCall
        internal static void TspStart() {
            try {
                // Listens for UDP requests on the same port number as the TCP remoting channel.
                tspSock = new UdpClient(Globals.remoteServerPort);
                // The thread is a background thread, so it does not keep the process running at
                // exit.
                tspThread = new Thread(TspStub) {
                    IsBackground = true
                };
                tspThread.Start();
            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                Utils.Log("TspStub Start Error: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }
        
        /// <summary>
        /// Aborts the listener before closing its socket; the abort surfaces as the
        /// ThreadAbortException caught at the end of TspStub.
        /// </summary>
        internal static void TspStop() {
            if (!(tspThread == null)) {
                try {
                    tspThread.Abort();
                    tspThread = null;
                    tspSock.Close();
                    tspSock = null;
                }
                catch (Exception ex) {
                    ProjectData.SetProjectError(ex);
                    Utils.Log(("TspStop Error: " + ex.Message));
                    ProjectData.ClearProjectError();
                }
            }
        }
        
        /// <summary>
        /// Receives datagrams in a loop; any error handling one datagram is dropped and the loop
        /// goes on, so the thread ends only through an abort.
        /// </summary>
        internal static void TspStub() {
            try {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] msgIn;
                while (true) {
                    try {
                        if (!(tspSock == null)) {
                            msgIn = tspSock.Receive(ref from);
                            if ((msgIn.Length > 0)) {
                                // Framing example: STX, "100", tab, "DROP", ETX gives stx 0 and
                                // etx 9, so the text is the 8 bytes "100\tDROP". With no STX, stx
                                // stays -1 and becomes 0, so the text runs from the first byte to
                                // ETX.
                                int stx = -1;
                                int etx = -1;
                                int i = 0;
                                for (; (i < msgIn.Length); i = (i + 1)) {
                                    if ((msgIn[i] == STX)) {
                                        stx = i;
                                    }
                                    else if ((msgIn[i] == ETX)) {
                                        etx = i;
                                        break;
                                    }
                                }
                                // A datagram with no ETX leaves etx at -1 and is ignored; when
                                // several STX bytes come before ETX, the last one marks the start.
                                if ((etx > stx)) {
                                    stx = (stx + 1);
                                    string msg = ASCIIEncoding.ASCII.GetString(msgIn, stx, (etx - stx))
                                    ;
                                    ProcessRequest(msg);
                                }
                            }
                        }
                    }
                    catch (Exception ex) {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }
            }
            catch (ThreadAbortException ex) {
                ProjectData.SetProjectError(ex);
                Utils.Log("Tsp Udp Thread Aborted");
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Returns SV9100 unless SvcConfig.ini exists and its Connection/PbxType value parses as a
        /// PbxType name; the generic TryParse overload used here matches names case-sensitively,
        /// and read errors are dropped.
        /// </summary>
        internal static PbxType CurrentPbx() {
            PbxType retVal = PbxType.SV9100;
            try {
                string target = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SvcConfig.ini");
                if (System.IO.File.Exists(target)) {
                    IniFile ini = new IniFile(target);
                    string desc = ini.ReadString("Connection", "PbxType", retVal.ToString());
                    if (!string.IsNullOrEmpty(desc)) {
                        Enum.TryParse(desc, out retVal);
                    }
                }
            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            return retVal;
        }

        /// <summary>
        /// Chat is on by default: true when SvcConfig.ini is missing, when Features/Chat is absent,
        /// or when reading throws.
        /// </summary>
        internal static bool HasChat() {
            bool retVal = true;
            try {
                string target = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SvcConfig.ini");
                if (System.IO.File.Exists(target)) {
                    IniFile ini = new IniFile(target);
                    retVal = ini.ReadBoolean("Features", "Chat", true);
                }
            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            return retVal;
        }

        /// <summary>
        /// Quick message follows the same rule, using the Features/QuickMsg key and defaulting to
        /// true.
        /// </summary>
        internal static bool HasQMsg() {
            bool retVal = true;
            try {
                string target = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SvcConfig.ini");
                if (System.IO.File.Exists(target)) {
                    IniFile ini = new IniFile(target);
                    retVal = ini.ReadBoolean("Features", "QuickMsg", true);
                }
            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            return retVal;
        }

        /// <summary>
        /// SOAP is off by default: only a true Connection/UseSoap in an existing SvcConfig.ini
        /// turns it on.
        /// </summary>
        internal static bool UseSoap() {
            bool retVal = false;
            try {
                string target = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SvcConfig.ini");
                if (System.IO.File.Exists(target)) {
                    IniFile ini = new IniFile(target);
                    retVal = ini.ReadBoolean("Connection", "UseSoap", false);
                }
            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            return retVal;
        }

        /// <summary>
        /// False when SvcConfig.ini is missing; otherwise true when Features/DevVersion is at least
        /// 650, so a missing key gives 800 and true, while 600 gives false.
        /// </summary>
        internal static bool Backups() {
            bool retVal = false;
            try {
                string target = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SvcConfig.ini");
                if (System.IO.File.Exists(target)) {
                    IniFile ini = new IniFile(target);
                    int ver = ini.ReadInteger("Features", "DevVersion", 800);
                    retVal = (ver >= 650);
                }
            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            return retVal;
        }

        // Process a Remote Dial or Drop Call Request
        private static void ProcessRequest(string msg) {
            // Parses "extension TAB action [TAB number]": "2001\tdial\t5550100" dials 5550100 from
            // extension 2001, and "2001\tDROP" drops its call; text with no tab, or starting with
            // one, is ignored.
            string action;
            String phoneData = String.Empty;
            ElriNia.SelteLioDevice device;
            string ext;
            int idx = msg.IndexOf("\t");
            if (idx > 0) {
                ext = msg.Substring(0, idx);
                int nextIdx = (idx + 1);
                idx = msg.IndexOf("\t", nextIdx);
                if (idx > 0) {
                    action = msg.Substring(nextIdx, (idx - nextIdx)).ToUpper();
                    if (idx < msg.Length) {
                        phoneData = msg.Substring(idx + 1);
                    }
                }
                else {
                    action = msg.Substring(nextIdx).ToUpper();
                }
                // An unknown extension or an action other than DIAL or DROP makes the request do
                // nothing.
                device = FindDeviceByExtension(ext);
                if (device != null) {
                    switch (action) {
                        case DIAL: {
                                device.dial(phoneData);
                                break;
                            }
                        case DROP: {
                                device.drop();
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first current device whose descriptor number equals ext exactly, using
        /// case-sensitive ordinal comparison; devices without a descriptor are skipped and null
        /// means no match.
        /// </summary>
        internal static SelteLioDevice FindDeviceByExtension(string ext) {
            SelteLioDevice retVal = null;
            for (int i = 0; i <= (CtiManager.CurrentDevices.Count - 1); i++) {
                SelteLioDevice d = CtiManager.CurrentDevices[i];
                if ((d.Descriptor != null) && (d.Descriptor.Number.Equals(ext))) {
                    retVal = d;
                    break;
                }
            }
            return retVal;
        }
    }
}
