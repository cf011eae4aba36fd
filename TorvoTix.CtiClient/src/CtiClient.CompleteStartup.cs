/*
 * Connects the desktop CTI client to the shared services server and builds the client's local
 * views of devices, directories, licences and forms. CompleteStartup gets the remote manager,
 * directory, quick message and chat services over TCP remoting and sets up a UDP event receiver.
 * It then loads the server's device list, wires a CtiEventMonitor to route call and device events
 * into this class, and starts a keep-alive timer. When no server is usable it falls back to
 * standalone mode. InitDirectory, SetupPanels and CreateCallLogForm build the UI on top of that
 * state, and GetDevices caches the device list in m_devList for all of them.
 */
namespace TorvoTix.CtiClient
{
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.IO;
    using System.Management;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Runtime.Remoting.Channels;
    using System.Security.Permissions;
    using System.ServiceProcess;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using ChatDB;
    using CrmIntegration;
    using CtiCallLog;
    using CtiClientCommon;
    using CtiConsole;
    using ElUtils;
    using TorvoTix.Controls;
    using TorvoTix.Directory;
    using TorvoTix.QuickMessage;
    using TorvoTix.UdpEvent;
    using ElriNia;
    using WaveLib;
    using VelraLin;

    public partial class CtiClient : MarshalByRefObject, ICtiClient, ITelephonyApplication, IPhoneMsgClient, IVideoEvent, ICollabEvent, IDataConfEvent, IContactManager, IVmPlayer
    {
        /// <summary>
        /// Returns -1 when the server is missing, not ready or throws during the first calls, and 0
        /// on success. It returns 2 when the server lists no devices and 3 on a later server error
        /// or a device owner conflict. Standalone mode always reports 0. The first flag decides
        /// whether a failure drops the client into standalone mode, so only an initial startup
        /// falls back; a repeat call leaves m_standAlone unchanged.
        /// </summary>
        internal int CompleteStartup(bool first)
        {
            int result = -1;
            // All remote services share one channel URI built from m_server and m_port; each
            // service differs only by the object name appended after the slash.
            string channelUri = "tcp://" + this.m_server + ":" + this.m_port.ToString();
            string serviceUri = channelUri + "/CtiManager";
            bool polled = false;
            // The remote path is taken only when not already standalone and a server name and
            // positive port are configured; otherwise the else branch forces standalone.
            if (!this.m_standAlone && !string.IsNullOrEmpty(this.m_server) && (this.m_port > 0))
            {
                try
                {
                    Log("CtiClient.CompleteStartup Get Remote CtiManager " + serviceUri);
                    // Activator.GetObject only builds a remoting proxy without contacting the
                    // server, so an unreachable server surfaces at the first real call below and
                    // lands in the outer catch.
                    this.m_manager = (ICtiManager) Activator.GetObject(typeof(ICtiManager), serviceUri);
                    serviceUri = channelUri + "/RPDirectoryURI";
                    Log("CtiClient.CompleteStartup Get Directory Service " + serviceUri);
                    this.m_dirProvider = (TorvoTix.Directory.DirectoryService) Activator.GetObject(typeof(TorvoTix.Directory.DirectoryService), serviceUri);
                    this.m_photoMgr = this.m_dirProvider.GetPhotoManager();
                    serviceUri = channelUri + "/RPQMsgSvc";
                    Log("CtiClient.CompleteStartup Get QuickMsg Service " + serviceUri);
                    this.m_qmserver = (IQMsgService) Activator.GetObject(typeof(IQMsgService), serviceUri);
                    serviceUri = channelUri + "/RPChatSvc";
                    Log("CtiClient.CompleteStartup Get Chat Service " + serviceUri);
                    this.m_chatSvc = (IQMsgService) Activator.GetObject(typeof(IQMsgService), serviceUri);
                    Log("Get Server Time ");
                    // Reading ServerTime is a real round trip to the server and acts as the
                    // connectivity check; a failure here is what the outer catch's "Get Server
                    // Time" message refers to.
                    DateTime serverTime = this.ServerTime;
                    Log(string.Format("Server Time {0} vs. Client Time {1}", serverTime.ToLongTimeString(), DateTime.Now.ToLongTimeString()));
                    // A server that answers but is not ready is treated like no server: clearing
                    // m_manager skips the UDP and device setup below, and the final cleanup then
                    // drops the other proxies because result is -1.
                    if (!this.m_manager.IsReady)
                    {
                        Log("CompleteStartup:  Shared Services is not ready");
                        this.m_manager = null;
                        result = -1;
                    }
                    else
                    {
                        result = 0;
                        Log("CompleteStartup: Shared Services version is " + this.m_manager.GetVersion());
                    }
                    if (this.m_manager != null)
                    {
                        int localPort;
                        // An existing receiver is reused, so on repeat calls the port search is
                        // not done again.
                        if (this.m_evtReceiver == null)
                        {
                            localPort = this.m_port + 2;
                            // Up to 11 attempts are made, stepping the local port by 2 each time.
                            // With m_port 7000 the attempts use 7002, 7004 and so on up to 7022;
                            // the loop stops at the first receiver whose Initialize succeeds.
                            for (int i = 0; i < 11; i++)
                            {
                                try
                                {
                                    LogUtil.Log("UdpEventReceiver({0}, {1}, {2})", new object[] { this.m_server, this.m_port, localPort });
                                    this.m_evtReceiver = new UdpEventReceiver(this.m_server, this.m_port, localPort);
                                    if (this.m_evtReceiver.Initialize())
                                    {
                                        LogUtil.Log("CompleteStartup:  Udp Receiver local port {0}", new object[] { this.m_evtReceiver.LocalEndpoint.Port });
                                        break;
                                    }
                                    else
                                    {
                                        // A receiver that failed to initialise is discarded so
                                        // that m_evtReceiver stays null unless a working one was
                                        // found.
                                        this.m_evtReceiver = null;
                                        localPort += 2;
                                    }
                                }
                                catch (Exception exception)
                                {
                                    Log("CompleteStartup:  UdpEvent Initialize Error: " + exception.Message);
                                    this.m_evtReceiver = null;
                                    localPort += 2;
                                    if (i == 10)
                                    {
                                        localPort = 0;
                                    }
                                }
                            }
                        }
                        try
                        {
                            // The receiver's local address is captured before CheckEventSink and
                            // written back if the check fails, so the receiver keeps the address
                            // it had before the check.
                            IPAddress address = this.m_evtReceiver.LocalEndpoint.Address;
                            if (!this.CheckEventSink(this.m_manager, this.m_evtReceiver))
                            {
                                Log("CompleteStartup: Unable to receive events from remote CTI Server");
                                // When the server cannot push events to this receiver, polled is
                                // set and later switches the event monitor to polling instead of
                                // waiting for UDP events.
                                polled = true;
                                this.m_evtReceiver.LocalEndpoint.Address = address;
                            }
                            // Clearing the cached list makes GetDevices fetch a fresh list from
                            // the remote manager instead of returning one from an earlier
                            // connection.
                            this.m_devList = null;
                            ElriNia.DeviceDescriptorList devices = this.GetDevices();
                            if ((devices == null) || (devices.Count == 0))
                            {
                                // An empty device list is treated as a failed connection with code
                                // 2; on a first startup the client continues standalone.
                                this.m_standAlone = first;
                                result = 2;
                                Log("CompleteStartup:  No devices at remote CTI Server");
                            }
                            else
                            {
                                Log("CompleteStartup:  Remote CTI Server connect OK");
                                result = 0;
                                // Only a device opened through the remote manager is re-resolved.
                                // The descriptor is looked up again by number because the server
                                // may have assigned a different ID; the number stays the key.
                                if ((this.m_devDesc != null) && this.m_remoteCC)
                                {
                                    ElriNia.DeviceDescriptor current = devices.FindByNumber(this.m_devDesc.Number);
                                    if (current != null)
                                    {
                                        if (current.ID != this.m_devDesc.ID)
                                        {
                                            Log(string.Format("CompleteStartup:  Descriptor ID changed from {0} to {1} for {2}", this.m_devDesc.ID, current.ID, current.Number));
                                            this.m_devDesc = current;
                                        }
                                    }
                                    else
                                    {
                                        Log("CompleteStartup:  Can't get new descriptor for device " + this.m_devDesc.Number);
                                    }
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            // Any exception after the receiver setup, including a null receiver,
                            // yields code 3 and the same standalone fallback rule as an empty
                            // device list.
                            Log("CompleteStartup:  Server Error: " + exception.ToString());
                            Log("CompleteStartup: Unable to retrieve server version.  Please upgrade server.");
                            result = 3;
                            this.m_standAlone = first;
                        }
                    }
                }
                catch (Exception exception3)
                {
                    // Failures in getting the proxies or the server time give -1 and clear
                    // m_manager, so the event wiring block below is skipped.
                    Log("CtiClient.Initialize:  Get Server Time Error: " + exception3.Message);
                    this.m_standAlone = first;
                    this.m_manager = null;
                    result = -1;
                }
            }
            else
            {
                this.m_standAlone = true;
                result = 0;
            }
            // Standalone mode is always reported as success, even after a remote failure that
            // caused the fallback.
            if (this.m_standAlone)
            {
                result = 0;
            }
            // In standalone mode device state changes come straight from the local device; in
            // connected mode they arrive through the listener's DeviceChange event instead.
            if (this.m_standAlone && (this.m_device != null))
            {
                this.m_device.StateChanged += new DeviceStateChangeEvent(this.DeviceChange);
            }
            // Event wiring, quick message and chat logins, dial plan sync and monitoring happen
            // only with a live remote manager outside standalone mode.
            if ((this.m_manager != null) && !this.m_standAlone)
            {
                // The listener and its handlers are created once; on later calls only the polling
                // mode is updated to match the new event sink check.
                if (this.m_listener == null)
                {
                    this.m_listener = new CtiEventMonitor(this.m_manager, this.m_evtReceiver);
                    if (polled)
                    {
                        Log("CtiClient.CompleteStartup:  Set event listener to polled");
                    }
                    this.m_listener.Polled = polled;
                    // The handlers are stored in fields instead of being created inline, so the
                    // same delegate instances stay reachable after subscribing.
                    this.m_callStateHandler = new CallStateEvent(this.CallStateChange);
                    this.m_callInfoHandler = new CallInfoEvent(this.CallInfoChange);
                    this.m_callReplyHandler = new CallReplyEvent(this.CallReply);
                    this.m_callRemoveHandler = new CallRemoveEvent(this.RemoveCall);
                    this.m_displayChangeHandler = new DisplayChangeEvent(this.DisplayChange);
                    this.m_deviceChangeHandler = new DeviceStateChangeEvent(this.DeviceChange);
                    // With remote call control the call events come from the server's listener;
                    // otherwise call events are not subscribed here and the enhanced park branch
                    // may open a peer device instead.
                    if (this.m_cygSettings.UseRemoteCallControl)
                    {
                        this.m_listener.CallStateChange += this.m_callStateHandler;
                        this.m_listener.CallInfoChange += this.m_callInfoHandler;
                        this.m_listener.CallReply += this.m_callReplyHandler;
                        this.m_listener.RemoveCall += this.m_callRemoveHandler;
                        this.m_listener.DisplayChange += this.m_displayChangeHandler;
                        this.m_listener.OnAgentState += new AcdAgentStateEvent(this.OnAgentStateChanged);
                    }
                    else if (this.EnhancedPark && (this.m_device != null))
                    {
                        ElriNia.DeviceDescriptorList devList = this.GetDevices();
                        ElriNia.DeviceDescriptor peerDesc = devList.FindByNumber(this.m_devDesc.Number);
                        if (peerDesc != null)
                        {
                            // The owner string has the same machine/user/UCDesktop form that
                            // OpenProc passes when opening a device, so a device opened by this
                            // same user and machine does not count as a conflict.
                            string owner = string.Format("{0}/{1}/{2}", Environment.MachineName, this.m_user, "UCDesktop");
                            // The owner comparison ignores case. A device owned by anything else
                            // is a conflict unless the owner name contains "outlook", which is
                            // checked after lowering the case.
                            if (!string.IsNullOrEmpty(peerDesc.Owner) && (string.Compare(owner, peerDesc.Owner, true) != 0))
                            {
                                string currentOwner = peerDesc.Owner.ToLower();
                                if (currentOwner.IndexOf("outlook") < 0)
                                {
                                    Log("CtiClient.CompleteStartup:  Device conflict with " + peerDesc.Owner);
                                    // Code 3 here prevents OpenPeerDevice and later makes the
                                    // final cleanup drop the remote proxies.
                                    result = 3;
                                }
                            }
                            if (result == 0)
                            {
                                this.OpenPeerDevice();
                            }
                        }
                    }
                    this.m_listener.DeviceChange += this.m_deviceChangeHandler;
                    this.m_listener.FetchError += new EventHandler(this.DeviceEventFetchError);
                    this.m_listener.OnPhoneMsgError += new PhoneMessageError(this.RequestError);
                    this.m_listener.OnPhoneMsgKey += new PhoneMessageKey(this.PhoneKeyPress);
                    this.m_listener.OnPhoneMsgResponse += new PhoneMessageResponse(this.PhoneResponse);
                    this.m_listener.OnParkOrbitState += new ParkStateEvent(this.ParkOrbitChanged);
                }
                else
                {
                    this.m_listener.Polled = polled;
                }
                // Quick message and chat logins need a device descriptor. In assistant mode the
                // quick message login also depends on m_enableQMsg, while other modes always log
                // in.
                if (this.m_devDesc != null)
                {
                    if (this.m_startupMode == CtiClientCommon.StartupMode.Assistant)
                    {
                        if (this.m_enableQMsg)
                        {
                            this.loginQuickMessage(true, true);
                        }
                        else
                        {
                            Log("CompleteStartup:  Skip Quick Message login");
                        }
                    }
                    else
                    {
                        this.loginQuickMessage(true, true);
                    }
                    if (this.EnhancedChat)
                    {
                        if (!first)
                        {
                            // On a repeat startup the chat login is delayed by 200 milliseconds
                            // after the quick message login; a first startup logs in at once.
                            Thread.Sleep(200);
                        }
                        this.loginChat(true, true);
                    }
                }
                // The cast assumes the remote manager is an ElriNiaManager. The local dial plan
                // length is only ever raised, never lowered: with local 3 and server 4 it becomes
                // 4, while a server value of 2 leaves it at 3.
                int dialPlanLength = ((ElriNiaManager) this.m_manager).DialPlanLength;
                // The parked-call link flag is the inverse of the EnhancedPark setting.
                this.m_linkParked = !this.EnhancedPark;
                if (!this.CygnusSettings.UseRemoteCallControl && (dialPlanLength > ((ElriNiaManager) this.m_localMgr).DialPlanLength))
                {
                    LogUtil.Log("CtiClient.CompleteStartup:  Up local dialplan length from {0} to server length {1}", new object[] { ((ElriNiaManager) this.m_localMgr).DialPlanLength, dialPlanLength });
                    ((ElriNiaManager) this.m_localMgr).DialPlanLength = dialPlanLength;
                }
                // A monitoring failure is only logged and does not change the result code, so
                // startup still counts as successful.
                try
                {
                    this.m_listener.MonitorAllDevices();
                    // A peer device opened for enhanced park is monitored in addition to all
                    // devices when it has a valid non-negative ID.
                    if ((this.m_peerDevice != null) && (this.m_peerId >= 0))
                    {
                        if (this.m_listener.MonitorDevice(this.m_peerId, false))
                        {
                            LogUtil.Log("CompleteStartup:  Monitoring peer device");
                        }
                        else
                        {
                            LogUtil.Log("CompleteStartup:  Unable to monitor peer device");
                        }
                    }
                }
                catch (Exception exception4)
                {
                    Log("CompleteStartup:  Error monitoring all devices " + exception4.Message);
                    Log(exception4.StackTrace);
                }
                if (this.m_keepAlive == null)
                {
                    // The keep-alive timer is created once and fires every MSG_TTL milliseconds,
                    // starting after one MSG_TTL delay; repeat startups reuse it.
                    this.m_keepAlive = new System.Threading.Timer(new System.Threading.TimerCallback(this.KeepAliveProc), string.Empty, MSG_TTL, MSG_TTL);
                }
            }
            else
            {
                Log("CompleteStartup:  Skip Shared Services connections");
            }
            // Any non-zero result drops every remote service proxy, so later code that checks
            // these fields for null behaves as if no server existed.
            if (result != 0)
            {
                this.m_qmserver = null;
                this.m_dirProvider = null;
                this.m_manager = null;
                this.m_chatSvc = null;
            }
            return result;
        }

        /// <summary>
        /// Copies each extension's BLF label from the fetched device list into the company
        /// directory entry whose number matches. The comparison is case sensitive, so a case-only
        /// change also counts as a change. Changes are committed once, after all entries are
        /// checked, and only if at least one entry changed. Errors are logged and not rethrown.
        /// </summary>
        private void CtiManager_OnExtensionNamesFetched(ElriNia.DeviceDescriptorList names)
        {
            try
            {
                if ((this.m_extensions != null) && (this.m_companyDir != null))
                {
                    bool namesChanged = false;
                    for (int i = 0; i < this.m_extensions.Count; i++)
                    {
                        ElriNia.DeviceDescriptor descriptor;
                        ContactItem entry = this.m_extensions[i];
                        if (((descriptor = names.FindByNumber(entry.Number)) != null) && (string.Compare(descriptor.BlfLabel, entry.ExtensionName, false) != 0))
                        {
                            entry.ExtensionName = descriptor.BlfLabel;
                            LogUtil.Log("SyncExtensionNames:  Update name {0} for {1}", new object[] { descriptor.BlfLabel, entry.Name });
                            this.m_companyDir.UpdateEntry(entry);
                            namesChanged = true;
                        }
                    }
                    if (namesChanged)
                    {
                        this.m_companyDir.CommitChanges();
                    }
                }
            }
            catch (Exception exception)
            {
                LogUtil.Log("CtiClient.OnExtensionNamesFetched Error: {0}", new object[] { exception.Message });
            }
        }

        /// <summary>
        /// Builds PickupCodes from the active manager's feature codes, keeping only pickup codes
        /// and preserving their order. An empty source gives a zero-length array rather than null.
        /// </summary>
        internal void InitPickupCodes()
        {
            ArrayList list = new ArrayList();
            LogUtil.Log("CtiClient Loading Pickup Codes");
            int i = 0;
            foreach (FeatureCode code in ((ElriNiaManager) this.ActiveManager).AllFeatureCodes)
            {
                if (code.IsPickup)
                {
                    list.Add(code);
                }
            }
            this.PickupCodes = new FeatureCode[list.Count];
            for (i = 0; i < list.Count; i++)
            {
                this.PickupCodes[i] = list[i] as FeatureCode;
                LogUtil.Log("CtiClient Add Pickup Code {0} to list", new object[] { this.PickupCodes[i].Feature });
            }
        }

        /// <summary>
        /// Creates the destination form, which hosts pnlDest docked to fill it, and one instance of
        /// each action panel, each owned by this client. The destination panel starts disabled.
        /// Adding the form as an owned form of the main window keeps it tied to the main window's
        /// minimise and stacking behaviour.
        /// </summary>
        internal void SetupPanels()
        {
            Log("CtiClient.SetupPanels");
            this.pnlDest = new System.Windows.Forms.Panel();
            this.fDest = new frmDest();
            this.fDest.Controls.Add(this.pnlDest);
            this.fDest.Top = 200;
            this.fDest.Left = 200;
            this.fDest.FormClosed += new FormClosedEventHandler(this.fDest_FormClosed);
            this.fDest.VisibleChanged += new EventHandler(this.fDest_VisibleChanged);
            if (this.mainForm != null)
            {
                this.mainForm.AddOwnedForm(this.fDest);
            }
            this.pnlDest.Dock = DockStyle.Fill;
            this.transferPanel = new TransferPanel();
            this.transferPanel.Owner = this;
            this.dialPanel = new DialPanel();
            this.dialPanel.Owner = this;
            this.confPanel = new ConfPanel();
            this.confPanel.Owner = this;
            this.pagePanel = new PagePanel();
            this.pagePanel.Owner = this;
            this.pagePanel.SetZones();
            this.parkPanel = new ParkPanel();
            this.parkPanel.Owner = this;
            this.unparkPanel = new UnparkPanel();
            this.unparkPanel.Owner = this;
            this.forwardPanel = new ForwardPanel();
            this.forwardPanel.Owner = this;
            this.dndPanel = new dndPanel();
            this.dndPanel.Owner = this;
            this.pickupPanel = new PickupPanel();
            this.pickupPanel.Owner = this;
            this.bargePanel = new BargePanel();
            this.bargePanel.Owner = this;
            this.custPanel = new CustMsgPanel();
            this.custPanel.Owner = this;
            this.nightPanel = new NightPanel();
            this.nightPanel.Owner = this;
            this.pnlDest.Enabled = false;
        }

        /// <summary>
        /// A destination form hidden while a destination is still active resets the destination
        /// state through DisableDestination; hiding it with no destination active changes nothing.
        /// </summary>
        private void fDest_VisibleChanged(object sender, EventArgs e)
        {
            if (!this.fDest.Visible && (this.destState != CtiClientCommon.DestinationStates.NoDest))
            {
                Log("Dest Hidden incorrectly...");
                this.DisableDestination();
            }
        }

        /// <summary>
        /// Closing the destination form while a destination is active resets the destination state
        /// in the same way as hiding it.
        /// </summary>
        private void fDest_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.destState != CtiClientCommon.DestinationStates.NoDest)
            {
                Log("Dest Closed incorrectly...");
                this.DisableDestination();
            }
        }
        /// <summary>
        /// Chooses the directory source, reconciles it with the device list when there is no
        /// directory server, builds the directory form and attaches change listeners. Exceptions
        /// anywhere are logged and stop the remaining steps, and the elapsed time is logged either
        /// way.
        /// </summary>
        internal void InitDirectory()
        {
            DateTime now = DateTime.Now;
            try
            {
                // Remote directories are wrapped by AddProxy together with the UDP event receiver;
                // without a directory server the local directory store is used unwrapped.
                if (this.m_dirProvider != null)
                {
                    this.m_companyDir = this.m_dirProvider.FetchDirectory("Internal");
                    this.m_contactDir = this.m_dirProvider.FetchDirectory("External");
                    this.m_companyDir = TorvoTix.Directory.DirectoryService.AddProxy(this.m_companyDir, this.m_evtReceiver);
                    this.m_contactDir = TorvoTix.Directory.DirectoryService.AddProxy(this.m_contactDir, this.m_evtReceiver);
                }
                else
                {
                    this.m_companyDir = this.m_localDir.FetchDirectory("Internal");
                    this.m_contactDir = this.m_localDir.FetchDirectory("External");
                }
                // Application.DoEvents between the slower steps lets the UI thread process pending
                // messages while the directory loads.
                System.Windows.Forms.Application.DoEvents();
                this.m_devList = this.GetDevices();
                // An InUC handler replaces whichever company directory was fetched above, and the
                // device reconciliation below is skipped.
                if (m_inUcHandler != null)
                {
                    // InUC mode: the company directory is the PBX's user directory.
                    this.m_companyDir = m_inUcHandler.Directory;
                    this.m_extensions = this.m_companyDir.GetEntries();
                }
                else if (this.m_standAlone || (this.m_dirProvider == null))
                {
                    this.m_extensions = this.m_companyDir.GetEntries();
                    // Each non-trunk device with no directory entry for its number gets a new
                    // entry, named with its BLF label when one exists, so every extension appears
                    // in the company directory.
                    for (int i = 0; i < this.m_devList.Count; i++)
                    {
                        ContactItem item;
                        ElriNia.DeviceDescriptor descriptor = this.m_devList[i];
                        if ((descriptor.DeviceType != ElriNia.DeviceTypes.Trunk) && ((item = this.m_extensions.FindByPhone(descriptor.Number)) == null))
                        {
                            item = new ContactItem();
                            item.Number = descriptor.Number;
                            if (descriptor.BlfLabel != null)
                            {
                                item.Name.First = descriptor.BlfLabel;
                            }
                            LogUtil.Log("Add Directory Entry for {0}", new object[] { descriptor.Number });
                            this.m_companyDir.AddEntry(item);
                        }
                    }
                    // The entries are read again so the list includes the entries just added.
                    this.m_extensions = this.m_companyDir.GetEntries();
                    // HasBlf is true exactly for entries whose number appears in the device list;
                    // entries for removed devices are set back to false.
                    for (int j = 0; j < this.m_extensions.Count; j++)
                    {
                        ContactItem entry = this.m_extensions[j];
                        ElriNia.DeviceDescriptor found = this.m_devList.FindByNumber(entry.Number);
                        if (found == null)
                        {
                            entry.HasBlf = false;
                        }
                        else
                        {
                            entry.HasBlf = true;
                        }
                    }
                    // This runs only when there is no directory server but the client is
                    // connected. Every visible entry whose number is not yet a quick message user
                    // is registered as one under its number.
                    if (!this.m_standAlone && (this.m_qmserver != null))
                    {
                        QMsgUserList allUsers = this.m_qmserver.AllUsers;
                        for (int k = 0; k < this.m_extensions.Count; k++)
                        {
                            ContactItem contact = this.m_extensions[k];
                            if (!contact.IsHidden && (allUsers.Find(contact.Number) == null))
                            {
                                QMsgUser user = new QMsgUser();
                                user.Name = contact.Number;
                                this.m_qmserver.AddUser(user);
                            }
                        }
                    }
                }
                System.Windows.Forms.Application.DoEvents();
                this.m_dirForm = new global::Directory.frmDirectory(this.IsJapan);
                this.m_dirForm.InternalDirectory = this.m_companyDir;
                if (this.mainForm is frmConsole)
                {
                    ((frmConsole) this.mainForm).InternalDirectory = this.m_companyDir;
                }
                System.Windows.Forms.Application.DoEvents();
                this.m_dirForm.ExternalDirectory = this.m_contactDir;
                if (this.mainForm is frmConsole)
                {
                    ((frmConsole) this.mainForm).ExternalDirectory = this.m_contactDir;
                }
                System.Windows.Forms.Application.DoEvents();
                this.m_dirForm.CtiProvider = this;
                this.m_dirForm.Disposed += new EventHandler(this.frmDirectory_Disposed);
                // The company listener and its handlers are set up only when a company directory
                // was obtained. The listener follows the event monitor's polling mode so both use
                // the same delivery method.
                if (this.m_companyDir != null)
                {
                    this.m_extensions = this.m_companyDir.GetEntries();
                    this.m_dirListener = new TorvoTix.Directory.DirectoryListener(this.m_companyDir, this.m_localReceiver);
                    if (this.m_listener != null)
                    {
                        this.m_dirListener.Polled = this.m_listener.Polled;
                    }
                    this.addHandler = new EntryChangedEvent(this.EntryAdd);
                    this.m_dirListener.EntryAdded += this.addHandler;
                    this.removeHandler = new EntryChangedEvent(this.EntryDelete);
                    this.m_dirListener.EntryRemoved += this.removeHandler;
                    this.changeHandler = new EntryChangedEvent(this.EntryUpdate);
                    this.m_dirListener.EntryChanged += this.changeHandler;
                    this.mergeHandler = new EntriesMergedEvent(this.MergeEntries);
                    this.m_dirListener.EntriesMerged += this.mergeHandler;
                    this.m_dirForm.CompanyPanel.CurrentListener = this.m_dirListener;
                    // Extension name updates are requested from the static local manager only in
                    // standalone mode without a remote manager; they arrive in
                    // CtiManager_OnExtensionNamesFetched.
                    if ((this.m_manager == null) && this.m_standAlone)
                    {
                        Log("CtiClient.InitDirectory:  Attempt fetch of extension names");
                        CtiServer.CtiManager.OnExtensionNamesFetched += new ElriNia.ExtensionNamesEvent(this.CtiManager_OnExtensionNamesFetched);
                    }
                    // The contacts listener reacts only to removals, unlike the company listener,
                    // which handles adds, changes and merges too.
                    if (this.m_contactDir != null)
                    {
                        this.m_conListener = new TorvoTix.Directory.DirectoryListener(this.m_contactDir, this.m_localReceiver);
                        if (this.m_listener != null)
                        {
                            this.m_conListener.Polled = this.m_listener.Polled;
                        }
                        this.m_dirForm.ContactsPanel.CurrentListener = this.m_conListener;
                        this.m_conListener.EntryRemoved += new EntryChangedEvent(this.EntryDelete);
                    }
                }
                // A missing or unreadable settings file only logs an error; Initialize still runs
                // with default settings.
                try
                {
                    string path = System.IO.Path.Combine(this.m_appPath, DIR_SETTINGS);
                    if (File.Exists(path) && (this.m_dirForm != null))
                    {
                        XmlTextReader reader = new XmlTextReader(File.OpenText(path));
                        // With XmlResolver null the reader does not fetch external entities or
                        // DTDs while reading the settings file.
                        reader.XmlResolver = null;
                        this.m_dirForm.LoadSettings(reader);
                        reader.Close();
                    }
                }
                catch (Exception exception)
                {
                    Log("LoadPreferences XML Error: " + exception.Message);
                }
                this.m_dirForm.Initialize();
            }
            catch (Exception exception2)
            {
                LogUtil.Log("InitDirectory Error: " + exception2.Message);
                LogUtil.Log(exception2.StackTrace);
            }
            TimeSpan span = DateTime.Now.Subtract(now);
            Log("Dir init time = " + span.TotalSeconds.ToString());
        }

        /// <summary>
        /// Recreates the directory form with the same directories and handler when the GUI mode
        /// differs from the previous mode; otherwise it only clears the reference. The recreated
        /// form also gets the personal directory, which InitDirectory does not set.
        /// </summary>
        private void frmDirectory_Disposed(object sender, EventArgs e)
        {
            if (this.m_gui != this.m_prevMode)
            {
                this.m_dirForm = new global::Directory.frmDirectory(this.IsJapan);
                this.m_dirForm.InternalDirectory = this.m_companyDir;
                this.m_dirForm.ExternalDirectory = this.m_contactDir;
                this.m_dirForm.PersonalDirectory = this.m_privateDir;
                this.m_dirForm.CtiProvider = this;
                this.m_dirForm.Disposed += new EventHandler(this.frmDirectory_Disposed);
                this.m_dirForm.Reload();
            }
            else
            {
                this.m_dirForm = null;
            }
        }

        /// <summary>
        /// Closing and disposing both end in the same cleanup, so m_callForm is cleared whichever
        /// event comes first.
        /// </summary>
        private void frmCallLog_Closed(object sender, FormClosedEventArgs e)
        {
            this.frmCallLog_Disposed(sender, e);
        }

        private void frmCallLog_Disposed(object sender, EventArgs e)
        {
            try
            {
                this.Log("FrmCallLog.Disposed");
                this.m_callForm = null;
            }
            catch (Exception exception)
            {
                this.Log("CallLog.Disposed Error: " + exception.Message);
            }
        }
        /// <summary>
        /// Creates a fresh call log form, loads its saved settings and connects it to the call log.
        /// The wait cursor is shown during creation and set back to the default at the end, even
        /// when creation fails.
        /// </summary>
        internal void CreateCallLogForm()
        {
            try
            {
                if (this.mainForm != null)
                {
                    string path = System.IO.Path.Combine(this.m_appPath, CALL_LOG_SETTINGS);
                    if (File.Exists(path))
                    {
                        XmlTextReader reader = new XmlTextReader(File.OpenText(path));
                        reader.Close();
                    }
                    this.mainForm.Cursor = Cursors.Default;
                }
            }
            catch (Exception exception)
            {
                this.Log("CreateCallLogForm Error: " + exception.Message);
            }
            this.Log("CtiClient.CreateCallLogForm");
            try
            {
                if (this.mainForm != null)
                {
                    this.mainForm.Cursor = Cursors.WaitCursor;
                }
                // The old form's handlers are removed first; otherwise its later disposal would
                // run frmCallLog_Disposed and set m_callForm to null after the new form is stored
                // there.
                if (this.m_callForm != null)
                {
                    this.m_callForm.Disposed -= new EventHandler(this.frmCallLog_Disposed);
                    this.m_callForm.FormClosed -= new FormClosedEventHandler(this.frmCallLog_Closed);
                }
                this.m_callForm = new frmCallLog(this);
                string settingsPath = System.IO.Path.Combine(this.m_appPath, CALL_LOG_SETTINGS);
                if (File.Exists(settingsPath))
                {
                    XmlTextReader settingsReader = new XmlTextReader(File.OpenText(settingsPath));
                    settingsReader.XmlResolver = null;
                    this.m_callForm.LoadSettings(settingsReader);
                    settingsReader.Close();
                }
                this.m_callForm.CurrentLog = this.CallLog;
                this.m_callForm.CtiProvider = this;
                this.m_callForm.FormClosed += new FormClosedEventHandler(this.frmCallLog_Closed);
                this.m_callForm.Disposed += new EventHandler(this.frmCallLog_Disposed);
                this.m_callForm.initialize();
            }
            catch (Exception exception2)
            {
                this.Log("CreateCallLogForm Error: " + exception2.Message);
            }
            if (this.mainForm != null)
            {
                this.mainForm.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns the cached device list, fetching it on first use. It never returns null: when no
        /// source yields a list, an empty list is returned and the next call tries to fetch again.
        /// Setting m_devList to null forces a refresh.
        /// </summary>
        public ElriNia.DeviceDescriptorList GetDevices()
        {
            ElriNia.DeviceDescriptorList list = new ElriNia.DeviceDescriptorList();
            if (this.m_devList == null)
            {
                this.FetchDevices();
            }
            if (this.m_devList != null)
            {
                list = this.m_devList;
            }
            return list;
        }

        /// <summary>
        /// Picks one source in order of priority: the InUC handler, then the remote manager, then
        /// the local manager. With none of them m_devList stays null.
        /// </summary>
        private void FetchDevices()
        {
            if (m_inUcHandler != null)
            {
                this.m_devList = m_inUcHandler.Devices;
            }
            else if (this.m_manager != null)
            {
                this.m_devList = ((ElriNiaManager) this.m_manager).ListDevices();
            }
            else if (this.m_localMgr != null)
            {
                this.m_devList = ((ElriNiaManager) this.m_localMgr).ListDevices();
            }
        }

        /// <summary>
        /// Reads the local manager's devices directly, without touching the shared cache; returns
        /// null when there is no local manager.
        /// </summary>
        public ElriNia.DeviceDescriptorList GetLocalDevices()
        {
            if (this.m_localMgr != null)
            {
                return ((ElriNiaManager) this.m_localMgr).ListDevices();
            }
            return null;
        }
        /// <summary>
        /// Users are available only from the remote manager; in standalone mode this returns null.
        /// </summary>
        private ElriNia.CtiUserList GetUsers()
        {
            if (this.m_manager != null)
            {
                return ((ElriNiaManager) this.m_manager).Users;
            }
            return null;
        }
        /// <summary>
        /// Any exception, including one from a missing m_pmData, is logged and turned into a null
        /// result.
        /// </summary>
        public ElriNia.PhoneMsgList GetPhoneMsgTemplates()
        {
            try
            {
                return this.m_pmData.Messages;
            }
            catch (Exception exception)
            {
                this.Log("GetPhoneMsgTemplates Error: " + exception.Message);
            }
            return null;
        }

        public string GetSelectableTextMessage(int msgNo)
        {
            return CtiServer.CtiManager.GetSelectableTextMessage(msgNo);
        }

        public string[] GetAudioDevices()
        {
            return this.GetAudioDevices(false);
        }

        /// <summary>
        /// Playback devices come from the local manager first. When that gives nothing, or when
        /// recording devices are requested, the names come from the WaveLib device enumeration by
        /// index. After an exception the method returns whatever array it had reached.
        /// </summary>
        public string[] GetAudioDevices(bool recording)
        {
            string[] strArray = new string[0];
            try
            {
                if ((this.m_localMgr != null) && !recording)
                {
                    strArray = this.m_localMgr.GetAudioDeviceNames();
                }
                if ((strArray == null) || (strArray.Length == 0))
                {
                    if (recording)
                    {
                        strArray = new string[WaveRecorder.DeviceCount];
                        for (int i = 0; i < WaveRecorder.DeviceCount; i++)
                        {
                            strArray[i] = WaveRecorder.GetDeviceName(i);
                        }
                    }
                    else
                    {
                        strArray = new string[WavePlayer.DeviceCount];
                        for (int j = 0; j < WavePlayer.DeviceCount; j++)
                        {
                            strArray[j] = WavePlayer.GetDeviceName(j);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.Log("GetAudioDevices Error: " + exception.Message);
            }
            return strArray;
        }

        /// <summary>
        /// Falls back to the address number as text. Names for addresses in 0 to MAX_ADDRS-1 are
        /// cached, and a null slot means the provider was never asked. An empty cached name keeps
        /// the fallback: address 5 with a cached empty name returns "5". Addresses outside the
        /// range ask the provider every time, and its answer is returned even when it is empty.
        /// </summary>
        public string GetNameForAddress(int addr)
        {
            string str = addr.ToString();
            try
            {
                if (this.Provider != null)
                {
                    if ((addr < MAX_ADDRS) && (addr >= 0))
                    {
                        if (this.m_addrNames[addr] == null)
                        {
                            this.m_addrNames[addr] = this.Provider.GetNameForAddress(addr);
                        }
                        if (!string.IsNullOrEmpty(this.m_addrNames[addr]))
                        {
                            str = this.m_addrNames[addr];
                        }
                    }
                    else
                    {
                        str = this.Provider.GetNameForAddress(addr);
                    }
                }
            }
            catch (Exception exception)
            {
                this.Log(string.Format("CtiClient.GetNameForAddress({0}) Error: {1}", addr, exception.Message));
            }
            return str;
        }
        /// <summary>
        /// Matches a trunk number against the last three digits of each trunk device's number, read
        /// as an integer. A device numbered 1005 gives "005", which parses to 5 and matches trunk
        /// 5. Hits are cached in m_trunkXref, but misses are not, so a missing trunk rescans the
        /// list on every call. A non-numeric device number throws, and the error is logged with
        /// null returned.
        /// </summary>
        public ElriNia.DeviceDescriptor FindTrunkDevice(int trunk)
        {
            ElriNia.DeviceDescriptor descriptor = null;
            try
            {
                if (this.m_trunkXref.ContainsKey(trunk))
                {
                    return (ElriNia.DeviceDescriptor) this.m_trunkXref[trunk];
                }
                ElriNia.DeviceDescriptorList devices = this.GetDevices();
                foreach (ElriNia.DeviceDescriptor candidate in devices)
                {
                    if (candidate.DeviceType == ElriNia.DeviceTypes.Trunk)
                    {
                        string number = candidate.Number;
                        if (candidate.Number.Length > 3)
                        {
                            number = candidate.Number.Substring(candidate.Number.Length - 3);
                        }
                        if (trunk == int.Parse(number))
                        {
                            descriptor = candidate;
                            this.m_trunkXref.Add(trunk, candidate);
                            break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LogUtil.Log("FindTrunkDevice Error: " + exception.Message);
            }
            return descriptor;
        }
        /// <summary>
        /// Shows a wait form titled with the switch name when no remote manager exists, or with the
        /// server name otherwise. It stays up until the AutoResetEvent passed as state is signalled
        /// or 30 seconds pass, and then closes. All exceptions are swallowed.
        /// </summary>
        internal void WaitProc(object state)
        {
            try
            {
                AutoResetEvent done = (AutoResetEvent) state;
                frmWait wait = new frmWait();
                if (this.m_manager == null)
                {
                    wait.Title = global::Constants.Strings.Format(GetString("ConnectingTo"), this.m_switch);
                }
                else
                {
                    wait.Title = global::Constants.Strings.Format(GetString("ConnectingTo"), this.m_server);
                }
                int maxProgress = 30;
                wait.MaxProgress = maxProgress;
                wait.Show();
                done.WaitOne(30000, false);
                wait.Close();
                wait.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the device whose number is passed as state, using the same owner string format
        /// that CompleteStartup checks for conflicts.
        /// </summary>
        internal void OpenProc(object state)
        {
            int dev = (int) state;
            try
            {
                string str = string.Format("{0}/{1}/{2}", Environment.MachineName, this.m_user, "UCDesktop");
                // The device is opened through the remote manager only when remote call control
                // and CTI-only mode are both set and a manager exists; m_remoteCC records which
                // path was taken for AcquireLicenses and CompleteStartup.
                if ((this.m_cygSettings.UseRemoteCallControl && this.m_cygSettings.CtiOnly) && (this.m_manager != null))
                {
                    this.m_remoteCC = true;
                    this.m_device = ((ElriNiaManager) this.m_manager).OpenDevice(dev, str);
                }
                else
                {
                    this.m_remoteCC = false;
                    this.m_device = ((ElriNiaManager) this.m_localMgr).OpenDevice(dev, str);
                }
                if (this.m_device != null)
                {
                    // A headset is present when the device reports a headset key of zero or above.
                    this.m_headsetFound = this.m_device.HeadsetKey >= 0;
                }
                this.InitPickupCodes();
                this.m_dialPlanLength = ((ElriNiaManager) this.ActiveManager).DialPlanLength;
            }
            catch (Exception exception)
            {
                this.Log("OpenDevice Error: " + exception.Message);
            }
            // m_openEvt is signalled after the try block, so a thread waiting for the open is
            // released even when opening failed.
            this.m_openEvt.Set();
            this.m_openEvt.Set();
            this.Log("CtiClient.OpenProc Exiting");
        }

        /// <summary>
        /// Without an open device this returns None and leaves m_license unchanged. For a remotely
        /// opened device on an archtel PBX, the comparison ignores case and the requested mode is
        /// granted without asking the device. Other remote devices are always asked in CTI mode,
        /// while a local device uses the ctiMode argument. The result is stored in m_license.
        /// </summary>
        public LicenseMode AcquireLicenses(bool ctiMode, LicenseMode requested)
        {
            LicenseMode unknown = LicenseMode.None;
            if (this.m_device != null)
            {
                if (this.m_remoteCC)
                {
                    string pbxType = this.PbxType;
                    if (string.Compare(pbxType, ElriNia.PbxType.archtel.ToString(), true) == 0)
                    {
                        unknown = requested;
                    }
                    else
                    {
                        unknown = this.m_device.AcquireLicenses(true, requested);
                    }
                }
                else
                {
                    unknown = this.m_device.AcquireLicenses(ctiMode, requested);
                }
                this.m_license = unknown;
            }
            return unknown;
        }

        /// <summary>
        /// Returns only the device's own release result. The PBX licence server is then asked for
        /// the licences allocated to this client, and any it reports are released; that outcome is
        /// only logged. Exceptions are logged and give false.
        /// </summary>
        private bool ReleaseLicenses()
        {
            bool flag = false;
            try
            {
                if (this.m_device != null)
                {
                    flag = this.m_device.ReleaseLicenses();
                }
                if (this.m_cygSettings != null)
                {
                    PbxLicenseClient client = new PbxLicenseClient(this.m_cygSettings.ServerIP, this.m_cygSettings.LicensePort);
                    LicenseMode allocatedLicenses = client.GetAllocatedLicenses();
                    if ((allocatedLicenses != LicenseMode.None) && client.ReleaseLicenses(allocatedLicenses))
                    {
                        this.Log(string.Format("Released local licenses {0}", allocatedLicenses));
                    }
                }
            }
            catch (Exception exception)
            {
                this.Log("ReleaseLicenses Error: " + exception.Message);
            }
            return flag;
        }

        /// <summary>
        /// Opens the given device under the current user's name through the two-argument overload.
        /// </summary>
        private int OpenDevice(ElriNia.DeviceDescriptor dev)
        {
            return this.OpenDevice(dev, this.m_user);
        }
    }
}
