using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;

namespace TorvoTix.UdpEvent
{
    /// <summary>
    /// sends UDP notifications to registered event sources
    /// </summary>
    public class UdpEventSender
    {
        internal static string logName = null;
        private int m_port;     // local UDP port that receives our notifications

        // ports used for communications
        private UdpClient m_sock;       // receives messages on port
        private UdpClient m_sendSock;   // sends messages from random port

        // Background threads to send and process incoming messages
        Thread sendThread;        //  Background thread for sending
        Thread rcvThread;         //  Background thread for pending notify

        // Active sources
        UdpSourceList m_srcList;

        // Signalled when there is an event pending
        public static AutoResetEvent EventPending = new AutoResetEvent(false);

        /// <summary>
        /// The event is static, so it is shared by every sender in the process. An AutoResetEvent
        /// releases one waiting SendProc per Set; without a Set, SendProc still wakes every 500 ms.
        /// </summary>
        public static void SignalPending()
        {
            EventPending.Set();
        }

        private long m_packetCount = 0;
        private long m_byteCount = 0;
        private DateTime m_currentDay = System.DateTime.Now;

        /// <summary>
        /// constructor for event class
        /// </summary>
        public UdpEventSender(int port)
        {
            m_port = port;
            m_srcList = new UdpSourceList();
        }

        /// <summary>
        /// initialize for background message processing
        /// </summary>
        /// <returns> success or failure</returns>
        public virtual bool Initialize()
        {
            bool rc = false;
            try
            {
                // Show the IP addresses of this host
                IPHostEntry iphost = Dns.GetHostEntry(Dns.GetHostName());
                for (int i = 0; i < iphost.AddressList.Length; i++)
                {
                    LogUtil.Log("UdpEventSender.Initialize IP Address {0}", iphost.AddressList[i].ToString());
                }

                // Prepare for receiving NOTIFY messages
                IPEndPoint local = new IPEndPoint(IPAddress.Any, m_port);
                // In this class the socket on m_port only answers pings.
                m_sock = new UdpClient(local);

                // Prepare for sending COMPLETE messages on any port
                IPEndPoint ssock = new IPEndPoint(IPAddress.Any, 0);
                // Notifications and ping replies leave from this system-chosen port, not from
                // m_port.
                m_sendSock = new UdpClient(ssock);

                LogUtil.Log("UdpEventSender.Initialize port {0}", local.ToString());

                // keep track of current day
                m_currentDay = System.DateTime.Now;
                m_packetCount = 0;
                m_byteCount = 0;

                // enable sending and receiving threads
                sendThread = new Thread(SendProc);
                sendThread.IsBackground = true;
                sendThread.Start();
                rcvThread = new Thread(ReceiveProc);
                rcvThread.IsBackground = true;
                rcvThread.Start();

                rc = true;
            }
            catch (Exception ex)
            {
                Log("UdpEventSender.Initialize Error: " + ex.Message);
            }
            return(rc);
        }

        /// <summary>
        /// shut down all activity
        /// </summary>
        public virtual void Shutdown()
        {
            try
            {
                // Both threads are stopped before the sockets are closed, so neither loop works on
                // a closed socket.
                if (sendThread != null)
                {
                    sendThread.Abort();
                    sendThread = null;
                }

                if (rcvThread != null)
                {
                    rcvThread.Abort();
                    rcvThread = null;
                }

                if (m_sendSock != null)
                {
                    m_sendSock.Close();
                    m_sendSock = null;
                }

                if (m_sock != null)
                {
                    m_sock.Close();
                    m_sock = null;
                }
            }
            catch (Exception ex)
            {
                Log("UdpEventSender.Shutdown Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Add client source to our list
        /// </summary>
        /// <param name="source"> remore source</param>
        public void AddSource(UdpEventSource source)
        {
            string who = source.ToString();
            LogUtil.Log("UdpEventSender.AddSource Entered for {0}", who);
            lock (m_srcList.SyncRoot)
            {
                // Duplicates are detected by ID, so a second source with the same ID is ignored
                // and the first registration stays.
                if (m_srcList.Find(source.ID) == null)
                {
                    LogUtil.Log("UdpSender Adding source {0}", who);
                    m_srcList.Add(source);
                }
                else
                {
                    LogUtil.Log("UdpSender already has source for {0}", who);
                }
            }
        }

        /// <summary>
        /// Remove a source from our list
        /// </summary>
        /// <param name="source"> remote source</param>
        public void RemoveSource(UdpEventSource source)
        {
            RemoveSource(source.ID);
        }

        /// <summary>
        /// Remove a source from our list
        /// </summary>
        /// <param name="id"> remote source GUID used as Identity</param>
        public void RemoveSource(Guid id)
        {
            lock (m_srcList.SyncRoot)
            {
                UdpEventSource remote = m_srcList.Find(id);
                if (remote != null)
                {
                    string who = remote.ToString();
                    m_srcList.Remove(remote);
                    Log(String.Format("UdpSender Removing source {0} remaining count = {1}", who,m_srcList.Count));
                }
            }
        }

        /// <summary>
        /// Return list of all sources currently registered
        /// </summary>
        public UdpSourceList Sources { get { return m_srcList; } }

        /// <summary>
        /// Send notification to a receiver
        /// </summary>
        /// <param name="id"> id of the source</param>
        /// <param name="receiver"> Destination EP</param>
        /// <returns></returns>
        public bool SendNotify(Guid id, IPEndPoint receiver)
        {
            try
            {
                // The payload is the 16-byte Guid, the only length the receiver treats as a
                // notification.
                byte[] msg = id.ToByteArray();
                m_sendSock.Send(msg, msg.Length, receiver);
                return (true);
            }
            catch (Exception ex)
            {
                Log("UdpEventSender SendNotify Error to " + receiver.Address.ToString() + ": " + ex.Message);
            }
            return (false);
        }

        /// <summary>
        /// return total number of events queued for all sources
        /// </summary>
        public long TotalPendingEvents
        {
            get
            {
                long totalCount = 0;
                foreach (UdpEventSource source in m_srcList)
                {
                    totalCount += source.PendingCount;
                }
                return (totalCount);
            }
        }

        /// <summary>
        /// background process for receiving notifications
        /// </summary>
        private void ReceiveProc()
        {
            byte[] msgBuf;
            string msg;
            IPEndPoint remote = null;
            while(true)
            {
                try
                {
                    // The loop ends by itself once the socket is no longer bound.
                    if(m_sock.Client.IsBound == true)
                    {
                        msgBuf = m_sock.Receive(ref remote);
                        if (msgBuf != null && msgBuf.Length > 0)
                        {
                            msg = Encoding.UTF8.GetString(msgBuf);
                            if (String.Compare(msg, "PING", StringComparison.CurrentCulture) == 0)
                            {
                                // Reply with the caller's endpoint; a 16 character reply
                                // is padded so it is not taken for a 16-byte notification
                                msg = remote.ToString();
                                if (msg.Length == 16)
                                {
                                    msg += " ";
                                }
                                // The reply is sent from the sending socket, so it arrives from a
                                // different port than the one the ping went to.
                                Log("UdpEventSender.ReceiveProc:  Send PING response to " + msg);
                                msgBuf = Encoding.UTF8.GetBytes(msg);
                                m_sendSock.Send(msgBuf, msgBuf.Length, remote);

                            }
                        }
                    }
                    else
                    {
                        Log("UdpEventSender.ReceiveProc:  Exit due to socket unbind");
                        break;
                    }
                }
                catch (ThreadAbortException ex)
                {
                    Log("UdpEventSender Receive Thread Aborted: " + ex.Message);
                    break;
                }
 		        catch(Exception ex)
		        {
                    Log("UdpEventSender.ReceiveProc Error: " + ex.Message);
		        }
            }
        }

        /// <summary>
        /// push pending messages to eventreceiver
        /// </summary>
        private void SendProc()
        {
            UdpSourceList sourcelist;
            byte[] msg;
            int result;
            // recycle our orphans
            UdpSourceList trash = new UdpSourceList();
            while (true)
            {
                try
                {
                    // We wait for 500 ms or until an event becomes ready
                    // In the event of an exception we still wait 500 ms before trying again
                    EventPending.WaitOne(500, false);
                    if (m_sendSock != null)
                    {
                        // Log the daily statistics and reset the counters on local day boundary
                        if (m_currentDay.Day != System.DateTime.Now.Day)
                        {
                            // Only the day of the month is compared, so the first pass after local
                            // midnight logs the previous day's totals and resets them.
                            Log(String.Format("UdpEventSender {0}:  Sent {1} bytes in {2} packets on {3}",
                                    m_sendSock.Client.LocalEndPoint.ToString(),
                                    m_byteCount,m_packetCount,
                                    m_currentDay.ToLongDateString()));
                            m_currentDay = System.DateTime.Now;
                            m_packetCount = 0;
                            m_byteCount = 0;
                        }

                        lock ((sourcelist = m_srcList))
                        {
                            // The list is also cleared at the start, since an exception after it
                            // was filled skips the clear at the end of the pass.
                            trash.Clear();
                            // Now Send anything still pending
                            foreach (UdpEventSource eventdata in m_srcList)
                            {
                                // A pending source is renotified on every pass unless it is held
                                // back below. Example: PendingCount 3, last notice at t=10.2 s,
                                // last fetch at t=9.0 s. At t=10.7 s the source is skipped; from
                                // t=11.2 s on it is sent again, even if it is still unfetched.
                                if (eventdata.IsEventPending == true)
                                {
                                    // Check for queue build up where last fetch is after unresolved notification
                                    if (eventdata.PendingCount > 1 &&
                                        eventdata.SendTime > eventdata.LastFetchTime &&
                                        System.DateTime.Now.Subtract(eventdata.SendTime).TotalSeconds < 1)
                                    {
                                        // Wait until receiver processes this one but try next one
                                        // No message and no increment of counters because message was skipped
                                    }
                                    else
                                    {
                                        // No notification outstanding so we can send a new one
                                        try
                                        {
                                            msg = eventdata.ID.ToByteArray();
                                            result = m_sendSock.Send(msg, msg.Length, eventdata.Receiver);
                                            if (result != msg.Length) Log("UdpEventSender.Send could not send whole message to " + eventdata.ToString());
                                            else eventdata.SendTime = DateTime.Now;
                                            m_packetCount++;
                                            m_byteCount += result;
                                        }
                                        catch (Exception ex)
                                        {
                                            Log("UdpEventSender Send Error to " + eventdata.ToString() + ": " + ex.Message);
                                            // A source whose send throws is dropped together with
                                            // the orphans after this pass.
                                            trash.Add(eventdata);
                                        }
                                    }
                                    // Detect orphan sources that were not fetched for 10 minutes
                                    TimeSpan diff = System.DateTime.Now.Subtract(eventdata.LastFetchTime);
                                    if (diff.TotalSeconds > 600)
                                    {
                                        // A source already queued by a failed send in this pass is
                                        // not added a second time.
                                        if (trash.IndexOf(eventdata) < 0)
                                        {
                                            // Queue for removal after releasing lock
                                            Log("UdpEventSender.SendProc Removing orphan source " + eventdata.ToString());
                                            trash.Add(eventdata);
                                        }
                                    }
                                }
                            }
                        }

                        // Remove bad sources from our registry
                        for (int i = 0; i < trash.Count; i++)
                        {
                            // Removal happens here, outside the foreach, because the list cannot
                            // change while it is enumerated. RemoveSource takes the SyncRoot lock
                            // itself.
                            RemoveSource(trash[i]);
                            // The flag is set only after the source has left the registry.
                            trash[i].IsOrphan = true;   // Client cleanup
                        }
                        trash.Clear();
                    }
                }
                catch (ThreadAbortException ex)
                {
                    Log("UdpEventSender Send Thread Aborted: " + ex.Message);
                    break;
                }
                catch (Exception ex)
                {
                    Log("UdpEventSender.SendProc Error: " + ex.Message);
                }
            }
        }

        public static void Log(string msg)
        {
            LogUtil.Log(msg);
        }
    }

    /// <summary>
    /// receives UDP notifications and fetches events for registered sources
    /// </summary>
    public class UdpEventReceiver
    {
        internal static string logName = null;
        private int m_port;

        // ports used for communications
        private Socket m_sock;      // single AsyncEventPort

        private IPEndPoint m_remote;  // remote UDP port that will notify us
        private IPEndPoint m_local;   // local UDP port that be notified
        // Asynchronous receiver thread
        private Thread rcvThread;     //  Background thread for receiving

        // Message polling related
        internal Thread msgPump;      // background thread for fetching messages
        internal Thread dispThread;   // background thread for handling callbacks
        internal AutoResetEvent m_dispatch; // triggers the dispatcher
        internal AutoResetEvent m_signal;     // triggers the pump into fetching
        internal AutoResetEvent m_ping;   // triggered by ping response

        private UdpSourceList m_srcList;    // registered event sources

        /// <summary>
        /// Written by ReceiveProc for every datagram that is not 16 bytes long, and read by Ping.
        /// </summary>
        internal string responseEP = null;  // This is from max a ping response UDP packet

        /// <summary>
        /// constructor for event class
        /// </summary>
        public UdpEventReceiver(string host, int remotePort, int port)
        {
            IPAddress remoteIP = null;
            m_srcList = new UdpSourceList();
            m_port = port;
            IPHostEntry entry = null;
            int i;

            // Resolve the local and remote host IP addresses so we can determine which network to use
            try
            {
                // Try as literal IP address first
                if (IPAddress.TryParse(host, out remoteIP) == true)
                {
                    Log("UdpEventReceiver:  Using host entry " + remoteIP.ToString());
                }
                else
                {
                    // Maybe we have a real host name
                    Log("UdpEventReceiver:  Unable to parse as IP Address " + host);
                }
            }
            catch (Exception ex)
            {
                Log("IPAddress.Parse Error: " + ex.Message);
            }

            // Try host name lookup next
            try
            {
                if (remoteIP == null)
                {
                    // Maybe we have a real host name
                    entry = Dns.GetHostEntry(host);
                    if (entry != null)
                    {
                        for (i = 0; i < entry.AddressList.Length; i++)
                        {
                            remoteIP = entry.AddressList[i];
                            // Only IPv4 DNS entries are used. An IPv6 entry resets remoteIP to
                            // null, so if every entry is IPv6 it stays null and the constructor
                            // throws below.
                            if (remoteIP.IsIPv6LinkLocal || 
                                remoteIP.IsIPv6Multicast   || 
                                remoteIP.IsIPv6SiteLocal   || 
                                remoteIP.AddressFamily == AddressFamily.InterNetworkV6
                                )
                            {
                                remoteIP = null;
                                continue;
                            }
                            Log("UdpEventReceiver:  Using host entry " + remoteIP.ToString());
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("GetHostEntry Error: " + ex.Message + " for " + host);
            }

            if (remoteIP != null)
            {
                // Remote IP was resolved

                IPEndPoint remote = new IPEndPoint(remoteIP, remotePort);
                m_remote = remote;
            }
            else
            {
                // With neither a literal address nor a usable DNS entry, construction fails, so no
                // receiver exists without a remote endpoint.
                throw (new SocketException());
            }

            // Save as a number for address matching
            // The end result is local that matches our remote IP address
            m_port = port;
            entry = Dns.GetHostEntry(Dns.GetHostName());
            byte[] bytes = remoteIP.GetAddressBytes();
            IPAddress ipv4Remote = remoteIP;
            Int64 netremote = 0;
            for (i = 0; i < bytes.Length; i++)
            {
                // For comparison purposes, all bytes are shifted the same
                // amount regardless of the size of the IP address
                netremote <<= 8;
                netremote += bytes[i];
            }

            // The local endpoint is found by testing
            // all local IP addresses against the remoteIP
            // stopping at the first match.

            // Save as loopback in case all else fails
            IPAddress ipv4Local = IPAddress.Loopback;

            try 
	        {	
                // Check for special cases of localhost or loopback
                if(String.Compare(host,"localhost",true) == 0 ||
                    String.Compare(host,"127.0.0.1",true) == 0)
                {
                    // No need to do anything else...
                }
                else
                {
                    Log("UdpEventReceiver: Get All Network Interfaces");
                    NetworkInterface[] intfs = NetworkInterface.GetAllNetworkInterfaces();
                    string matcher = String.Empty;
                    bool matched = false;

                    // Make sure there are some interfaces we are allowed to use
                    if (intfs != null && intfs.Length > 0)
                    {
                        Log("UdpEventReceiver: NIC count = " + intfs.Length.ToString());
                        // Find one on the remote subnet
                        foreach (NetworkInterface nic in intfs)
                        {
                            try
                            {
                                if (nic == null)
                                {
                                    Log("UdpEventReceiver: NIC is not a valid NetworkInterface");
                                    continue;
                                }

                                // Special case out localhost
                                if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                                {
                                    Log("MatchSubnet: Skip loopback adapter");
                                    continue;
                                }

                                // We only support IPv4
                                if (nic.Supports(NetworkInterfaceComponent.IPv4) == true)
                                {
                                    Log("UdpEventReceiver.MatchSubnet: check adapter " + nic.Name);
                                    if (nic.GetIPProperties() == null)
                                    {
                                        Log("UdpEventReceiver.MatchSubnet: No IP properties found");
                                        continue;
                                    }
                                    UnicastIPAddressInformationCollection uipCollection = nic.GetIPProperties().UnicastAddresses;
                                    if (uipCollection != null)
                                    {
                                        Log("UdpEventReceiver.MatchSubnet: Unicast count = " + uipCollection.Count.ToString());
                                        foreach (UnicastIPAddressInformation up in uipCollection)
                                        {
                                            try
                                            {
                                                if (up.Address == null)
                                                {
                                                    Log("UdpEventReceiver.MatchSubnet: Address is NULL");
                                                    continue;
                                                }
                                                if (up.Address.AddressFamily == AddressFamily.InterNetwork)
                                                {
                                                    Log("UdpEventReceiver.MatchSubnet: Check address " + up.Address.ToString());
                                                    // Create mask in network order
                                                    bytes = up.IPv4Mask.GetAddressBytes();
                                                    Int64 mask = 0;
                                                    for (i = 0; i < bytes.Length; i++)
                                                    {
                                                        // For comparison purposes, all bytes are shifted the same
                                                        // amount regardless of the size of the IP address
                                                        mask <<= 8;
                                                        mask += bytes[i];
                                                    }
                                                    Int64 netlocal = 0;
                                                    bytes = up.Address.GetAddressBytes();
                                                    for (i = 0; i < bytes.Length; i++)
                                                    {
                                                        // For comparison purposes, all bytes are shifted the same
                                                        // amount regardless of the size of the IP address
                                                        netlocal <<= 8;
                                                        netlocal += bytes[i];
                                                    }
                                                    // Break on a real match
                                                    if ((netlocal & mask) == (netremote & mask))
                                                    {
                                                        // The first local IPv4 address on the remote subnet
                                                        // wins. Later addresses and adapters are not
                                                        // examined.
                                                        matched = true;
                                                        matcher = up.Address.ToString();
                                                        ipv4Local = up.Address;
                                                        LogUtil.Log("UdpEventReceiver.MatchSubnet Succeeded for local {0} with Server {1}",
                                                            matcher, ipv4Remote);
                                                        break;
                                                    }
                                                    // The first address found replaces loopback as the default
                                                    if (ipv4Local == IPAddress.Loopback)
                                                    {
                                                        ipv4Local = up.Address;
                                                    }

                                                    LogUtil.Log("UdpEventReceiver.MatchSubnet: No match for local {0}/{1} with Server {2}",
                                                        up.Address, up.IPv4Mask, ipv4Remote);
                                                }
                                                else
                                                {
                                                    Log("UdpEventReceiver.MatchSubnet: Address is not Internetwork " + up.Address.ToString());
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                Log("UdpEventReceiver.MatchSubnet IP check Error: " + ex.Message);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    Log("UdpEventReceiver.MatchSubnet: Adapter is not IPv4 " + nic.Name);
                                }
                                // The break above only leaves the address loop. This one stops the
                                // adapter scan once a match is found.
                                if (matched == true)
                                {
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                Log("UdpEventReceiver.MatchSubnet Adapter check Error: " + ex.Message);
                            }
                        }
                    }
                }
	        }
	        catch (Exception ex)
	        {
		        Log("Resolve IP Address Error: " + ex.Message);
	        }

            // Save the IP address and port from local NIC
            m_local = new IPEndPoint(new IPAddress(ipv4Local.GetAddressBytes()), m_port); // a plain copy: Mono's IPAddress.Loopback does not serialize for remoting
            if (m_port == 0)
            {
                // Keep the port of the local endpoint
                m_port = m_local.Port;
            }

            // Create our ping event
            m_ping = new AutoResetEvent(false);
            LogUtil.Log("UdpEventReceiver Local EndPoint {0}", m_local.ToString());
        }

        /// <summary>
        /// Setting this changes the port bound by Initialize and by every rebind in ReceiveProc.
        /// </summary>
        public IPEndPoint LocalEndpoint { get { return (m_local); } set { m_local = value; } }
        public IPEndPoint RemoteEndpoint { get { return (m_remote); } }

        /// <summary>
        /// initialize for background message processing
        /// </summary>
        /// <returns> success or failure</returns>
        public virtual bool Initialize()
        {
            bool rc = false;
            try
            {
                // We bind to the ANY address because we 
                // don't know which address will be used
                IPEndPoint bindEP = new IPEndPoint(IPAddress.Any, m_local.Port);

                // Bind our receiver to the notification port 
                m_sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                // With a port of 0 the system picks one. The next line copies the actual port into
                // m_local, so rebinding in ReceiveProc reuses the same port.
                m_sock.Bind(bindEP);

                // Always show the port we actually used
                m_local.Port = ((IPEndPoint)m_sock.LocalEndPoint).Port;

                Log("Local Port: " + m_local.Port.ToString());
                Log("Remote: " + m_remote.ToString());

                // enable receiving thread
                // This thread is used for notifications
                rcvThread = new Thread(ReceiveProc);

                // Message pump must wait for notification from receiver
                StartPump();

                // ReceiveProc calls m_signal.Set on each notification, and m_signal is only
                // created in StartPump. The pump therefore has to exist before this thread starts.
                rcvThread.IsBackground = true;

                // Enable receive must be done after initializing pump data
                rcvThread.Start();

                rc = true;
            }
            catch (Exception ex)
            {
                Log(String.Format("UdpEventReceiver.Initialize Error for {0}: {1}",m_local,ex.Message));
            }
            return (rc);
        }

        /// <summary>
        /// Test to see if the events are active
        /// </summary>
        /// <returns></returns>
        public string Ping()
        {
            // Reset the ping response
            responseEP = null;
            // 4 byte non-zero UDP packet
            byte[] msg = Encoding.UTF8.GetBytes("PING");
            // responseEP is cleared first, so a null return means no reply within 4 seconds. Any
            // non-16-byte datagram received in that window is taken as the reply.
            if (m_sock.SendTo(msg, m_remote) > 0)
            {
                // Wait for response event signal
                if (m_ping.WaitOne(4000) == true)
                {
                    Log("UdpEventReceiver.Ping my response EP = " + responseEP);
                }
            }
            return (responseEP);
        }

        /// <summary>
        /// shut down all activity
        /// </summary>
        public virtual void Shutdown()
        {
            try
            {
                // The receive thread is stopped before the socket is closed. Otherwise the failing
                // Receive would fall into ReceiveProc's handler, which binds a fresh socket.
                if (rcvThread != null)
                {
                    rcvThread.Abort();
                    rcvThread = null;
                }

                if (m_sock != null)
                {
                    m_sock.Shutdown(SocketShutdown.Both);
                    m_sock.Close();
                }
                // Kill off the pump and exit thread
                StopPump();
            }
            catch (Exception ex)
            {
                Log("UdpEventReceiver.Shutdown Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Add source to active list
        /// </summary>
        /// <param name="source"> async event settings</param>
        public void AddSource(UdpEventSource source)
        {
            lock (m_srcList.SyncRoot)
            {
                // Duplicates are detected with IndexOf here, not by ID as the sender does.
                if (m_srcList.IndexOf(source) < 0)
                {
                    m_srcList.Add(source);
                }
            }
        }

        /// <summary>
        /// Remove source from active list
        /// </summary>
        /// <param name="source"> async event settings</param>
        public void RemoveSource(UdpEventSource source)
        {
            lock (m_srcList.SyncRoot)
            {
                m_srcList.Remove(source);
            }
        }

        /// <summary>
        /// Set up pump parameters
        /// </summary>
        public void StartPump()
        {
            // New events are created on every start, so a Set left on the previous pair is lost.
            m_signal = new AutoResetEvent(false);
            m_dispatch = new AutoResetEvent(false);

            msgPump = new Thread(FetchProc);
            msgPump.IsBackground = true;
            msgPump.Start();

            dispThread = new Thread(DispatchProc);
            dispThread.IsBackground = true;
            dispThread.Start();
        }

        /// <summary>
        /// Stop the fetch and dispatch threads
        /// </summary>
        public void StopPump()
        {
            try
            {
                if (msgPump != null)
                {
                    // The event fields are cleared only after their thread has been aborted.
                    msgPump.Abort();
                    msgPump = null;
                    m_signal = null;
                }
                if (dispThread != null)
                {
                    dispThread.Abort();
                    dispThread = null;
                    m_dispatch = null;
                }
            }
            catch
            {
                // Don't report exception during abort - they are expected
            }
        }

        /// <summary>
        /// this thread handles incoming messages
        /// 
        /// A notification only flags its source and signals the fetch
        /// thread, so the receive loop stays fast.
        /// 
        /// Another reason to do it this way is error control.   Many times an
        /// error is returned from ReceiveFrom if the previous send operation
        /// resulted in ICMP Port Unreachable.  Recovery when this happens is
        /// to shutdown and rebind the receiving socket to the port.   This is
        /// done immediately if the response came from the remote server, but
        /// if not, another error is almost guaranteed to occur.  If instead,
        /// the remote server goes away the resulting error cascade can become
        /// greater than the ability to recover because each exception causes
        /// additional grief.   To avoid this, we wait 1 second before re-
        /// binding the socket and let the next notification from the server
        /// prompt us to fetch the notification serially.  Another way to
        /// prevent the cascade is to sleep 10 ms between receives because the
        /// causes the outbound ports to be not in use by the time of a notify.
        /// Workarounds for ICMP Port Unreachable Exception are discussed at:
        /// http://support.microsoft.com/default.aspx?scid=kb;en-us;263823 or
        /// http://support.microsoft.com/kb/839295
        /// 
        /// 10056  An attempt was made to use a socket that 
        ///        is already connected.
        /// 10051  A socket operation was attempted to 
        ///        an unreachable network.
        /// 10061  No connection could be made because the 
        ///        target machine actively refused it.
        /// </summary>
        private void ReceiveProc()
        {
            Byte[] rcvBuffer = new byte[1024];
            Guid id;
            int len;
            byte[] uid = new byte[16];
            string ack;
            bool active = true;
            int count = 0;

            while (true)
            {
                try
                {
                    // Avoid the ICMP Port Unreachable exception by not calling
                    // a receive operation too quickly after a send operation.
                    Thread.Sleep(10);
                    if (m_sock != null)
                    {
                        len = 0;
                        // While active is false, no Receive is attempted. len stays 0, and the
                        // rebind below is retried about once per second.
                        if (active == true)
                        {
                            // Expect a 16-byte message
                            len = m_sock.Receive(rcvBuffer);
                        }
                        if (len > 0)
                        {
                            // Only a datagram of exactly 16 bytes is taken as a notification, the
                            // size of the Guid a sender writes with Guid.ToByteArray. Every other
                            // non-empty datagram is treated as a ping reply.
                            if (len == 16)
                            {
                                // Successfully re-established
                                count = 0;

                                Array.Copy(rcvBuffer, uid, 16);
                                id = new Guid(uid);

                                // Handle incoming notification by queuing correlation
                                foreach (UdpEventSource source in m_srcList)
                                {
                                    if (source.ID.Equals(id))
                                    {
                                        // QueuedTime is set only by the first notice of a pending
                                        // run, so the fetch delay is measured from the earliest
                                        // unfetched notice.
                                        if (source.IsEventPending == false)
                                        {
                                            source.QueuedTime = System.DateTime.Now;
                                        }
                                        // Notify pump to fetch events for this id
                                        m_signal.Set();
                                        // This is now reset when the fetch is complete...
                                        source.IsEventPending = true;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                              // Look for PING response EP in some other length not 16
                                ack = Encoding.UTF8.GetString(rcvBuffer,0,len).Trim();
                                responseEP = ack;
                                if (m_ping != null)
                                {
                                    m_ping.Set();
                                }
                            }
                        }
                        else
                        {
                            // Recover from failed receive without notification.
                            // Under many circumstances, the receive failed due
                            // to its own failed send to a dynamic port.  If this
                            // happens and a notification never gets here, then the
                            // recovery will time out.  If the remote site goes away,
                            // we don't want to push a port unreachable that jams us
                            // up, so we don't try to rebind the port until the server is
                            // back.   That means we will have delayed notification to
                            // the event callback function
                            try
                            {
                                // When active is false, an earlier pass has already closed the
                                // socket, so only the bind is retried.
                                if (active == true)
                                {
                                    Log("UdpEventReceiver.ReceiveProc Receive Failed with no data");
                                    m_sock.Shutdown(SocketShutdown.Both);
                                    m_sock.Close();
                                }

                                // Binding to a notification port allows the remote
                                // to send back events or poll events according
                                // to the remote's design.... 
                                m_sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                                // Rebinds to IPAddress.Any on m_local's port, as Initialize did.
                                m_sock.Bind(new IPEndPoint(IPAddress.Any, m_local.Port));
                                active = true;
                                count = 0;
                                Log("UdpEventReceiver.ReceiveProc Re-bind of socket succeeded");
                            }
                            catch (Exception ex)
                            {
                                if (active == true) Log("UdpEventReceiver.ReceiveProc Unable to re-bind socket: " + ex.Message);
                                // Depending on how problem resolves, this is not
                                // the ideal way to detect loss of network access....
                                Thread.Sleep(1000);
                                // From now on, passes skip Receive and go straight to rebinding.
                                active = false;
                                // Keep count of consecutive failures so we can take action
                                count++;
                            }
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    return;
                }
                catch (Exception ex)
                {
                    Log("UdpEventReceiver.ReceiveProc Error: " + ex.Message);
                    try
                    {
                        if (active == true)
                        {
                            m_sock.Shutdown(SocketShutdown.Both);
                            m_sock.Close();
                        }

                        // Binding to a notification port allows the remote
                        // to send back events or poll events according
                        // to the remote's design.... 
                        m_sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                        m_sock.Bind(new IPEndPoint(IPAddress.Any, m_local.Port));
                        active = true;
                        Log("UdpEventReceiver.ReceiveProc Re-bind of socket succeeded");
                        count = 0;
                    }
                    catch (Exception ex2)
                    {
                        if (active == true) Log("UdpEventReceiver.ReceiveProc Unable to re-bind socket: " + ex2.Message);
                        // Depending on how problem resolves, this is not 
                        // the ideal way to detect loss of network access....
                        Thread.Sleep(1000);
                        // The same fallback as the no-data path: each later pass retries only the
                        // bind.
                        active = false;
                        // Keep count of consecutive failures so we can take action
                        count++;
                    }
                }
            }
        }

        // FetchProc
        // Event message pump
        // Poll for events for each known & notified id
        // Or poll for requested or renewed polled events
        // When a source was not fetched for more than
        // 90 seconds, its lease is renewed.

        /// <summary>
        /// The polling thread advances the event iterator 
        /// until the remote has no more events for any registered ids
        /// </summary>
        internal void FetchProc()
        {
            while (true)
            {
                try
                {
                    // Check for notifications each half second
                    m_signal.WaitOne(500, false);

                    // While the socket is missing or unbound, no notice can arrive. Every source
                    // is fetched on each pass until the receive thread has rebound.
                    bool netBroke = false;

                    // If the socket is failed, restart the recovery process
                    if (m_sock == null) netBroke = true;
                    else
                    {
                        netBroke = !m_sock.IsBound; // Force polled events to retry
                    }

                    // Copy sources so there is no lock in the loop
                    UdpEventSource[] copySources = new UdpEventSource[m_srcList.Count];
                    m_srcList.CopyTo(copySources, 0);
                    foreach (UdpEventSource source in copySources)
                    {
                        // Poll sources for events that are notified.
                        if (source.IsEventPending == true || source.Polled == true || netBroke == true)
                        {
                            // Do the event iteration
                            source.FetchEvents(null);

                            if(LogUtil.Verbose == true)
                            {
                                // QueuedTime changes only when a notice arrives. For polled
                                // sources, or fetches forced while the socket is down, this gap
                                // can exceed 5 s without a slow fetch.
                                TimeSpan delay = System.DateTime.Now.Subtract(source.QueuedTime);
                                if(delay.TotalSeconds > 5)
                                {
                                    Log("Long Fetch delay of " + delay.TotalSeconds.ToString());
                                }
                            }

                            // Notify the dispatcher
                            // If multiple events were queued, they will
                            // all get dispatched at once by this thread
                            if (source.HasEvents == true)
                            {
                                // Dispatch to event callback asynchronously
                                m_dispatch.Set();
                            }
                        }
                        else
                        {
                            // No pending events so prevent
                            // client from obsoleting the source
                            TimeSpan fetchDelay = System.DateTime.Now.Subtract(source.LastFetchTime);
                            // Provide a time budget for renewal at the edge of lease
                            if(fetchDelay.TotalSeconds > 90)
                            {
                                // No fetch for 90 seconds so renew the lease
                                source.RenewLease();
                            }
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    return;
                }
                catch (Exception ex)
                {
                    Log("UdpEventReceiver.FetchProc Error: " + ex.ToString());
                    Log(ex.StackTrace);
                }
            }
        }
        // DispatchProc 
        // This loop wakes whenever a fetch operation signals there
        // are events to be handled, or each half second.

        /// <summary>
        /// This thread is so callbacks are not executed within
        /// a network thread which might have reduced buffering
        /// The scheduling uncouples that issue from the client
        /// </summary>
        internal void DispatchProc()
        {
            while (true)
            {
                try
                {
                    // Check for dispatching event callbacks each half second
                    m_dispatch.WaitOne(500, false);

                    // Copy sources so there is no lock in the loop
                    UdpEventSource[] copySources = new UdpEventSource[m_srcList.Count];
                    m_srcList.CopyTo(copySources, 0);
                    foreach (UdpEventSource source in copySources)
                    {
                        // Iterate through events in this source
                        if (source.HasEvents == true)
                        {
                            source.DispatchEvents();
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    return;
                }
                catch (Exception ex)
                {
                    Log("UdpEventReceiver.FetchProc Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// common logging function
        /// </summary>
        /// <param name="msg"></param>
        public static void Log(string msg)
        {
            LogUtil.Log(msg);
        }
    }

    /// <summary>
    /// Log message with a flag for file-only output
    /// </summary>
    public class LogMsg
    {
        string m_msg;
        bool m_fileOnly;

        public LogMsg(string msg, bool fileOnly)
        {
            m_msg = msg;
            m_fileOnly = fileOnly;
        }

        public string Message { get { return (m_msg); } }
        public bool FileOnly { get { return (m_fileOnly); } }
    }

}
