/*
 * Listens on one UDP socket for 16-byte notices that name UdpEventSource GUIDs, and turns them
 * into fetch and dispatch work on background threads. The constructor resolves the remote host to
 * an IPv4 endpoint and picks a local address on the same subnet. Initialize then binds the socket,
 * starts FetchProc and DispatchProc through StartPump, and starts ReceiveProc. ReceiveProc marks a
 * matching source pending and sets m_signal; FetchProc pulls events through each source's
 * surrogate and sets m_dispatch, which wakes DispatchProc to call DispatchEvents. Any other
 * non-empty datagram is taken as the reply to Ping and releases m_ping. The threads share m_sock,
 * m_srcList and the two signals, so Initialize must run before Ping, and Shutdown aborts the
 * threads and closes the socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation ;
using System.Text;
using System.Threading;

namespace TorvoTix.UdpEvent
{
	/// <summary>
	/// Summary description for UdpEventReceiver.
	/// </summary>
	public class UdpEventReceiver
	{
        /// <summary>
        /// Local port as requested; 0 lets the system choose a port when the socket is bound.
        /// </summary>
        private int m_port;
        /// <summary>
        /// The single socket used both to receive notices and to send Ping; ReceiveProc replaces it
        /// after a receive fault.
        /// </summary>
        private Socket m_sock;
        /// <summary>
        /// Remote IPv4 endpoint fixed by the constructor; Ping sends to it.
        /// </summary>
        private IPEndPoint m_remote;
        /// <summary>
        /// Its address comes from the subnet match or loopback; Initialize overwrites its port with
        /// the bound port, and ReceiveProc rebinds on that port.
        /// </summary>
        private IPEndPoint m_local;
        private Thread rcvThread = null;
        /// <summary>
        /// msgPump runs FetchProc and dispThread runs DispatchProc; StartPump creates both and
        /// StopPump aborts and nulls them.
        /// </summary>
        internal Thread msgPump = null;
        internal Thread dispThread = null;
        /// <summary>
        /// Set by FetchProc once a source holds events; DispatchProc waits on it for at most 500 ms
        /// per pass.
        /// </summary>
        internal AutoResetEvent m_dispatch = null;
        /// <summary>
        /// Set by ReceiveProc when a GUID matches a source; FetchProc waits on it for at most 500
        /// ms. It is created in StartPump, so it is null until Initialize has run.
        /// </summary>
        internal AutoResetEvent m_signal = null;
        /// <summary>
        /// Created in the constructor; ReceiveProc sets it on each non-GUID datagram and Ping waits
        /// on it.
        /// </summary>
        internal AutoResetEvent m_ping = null;
        /// <summary>
        /// Trimmed text of the last non-GUID datagram; Ping clears it before sending.
        /// </summary>
        internal string responseEP = null;
        internal static string logName = null;

        /// <summary>
        /// Sources of UDP events attached to this receiver
        /// </summary>
        UdpSourceList m_srcList = new UdpSourceList();


        /// <summary>
        /// Prepare an Event Receiver
        /// </summary>
        /// <param name="host">Remote host that will send events</param>
        /// <param name="remotePort">Remote port number (people may hardcode)</param>
        /// <param name="port">Local port number (0, preferred is to let system pick)</param>
        public UdpEventReceiver(string host, int remotePort, int port)
        {
            IPEndPoint ep;
            IPAddress ip=null;

            m_port = port;
            IPHostEntry he = null;
            try
            {
                try
                {
                    // TryParse accepts an address literal and leaves ip null on failure, which
                    // sends the code to the DNS lookup below.
                    if (IPAddress.TryParse(host, out ip))
                    {
                        UdpEventReceiver.Log("UdpEventReceiver:  Using host entry " + ip.ToString());
                    }
                    else
                    {
                        UdpEventReceiver.Log("UdpEventReceiver:  Unable to parse as IP Address " + host);
                    }
                }
                catch (Exception ex)
                {
                    UdpEventReceiver.Log("IPAddress.Parse Error: " + ex.Message);
                }

                // ip is still null only when host was not an address literal.
                if (ip == null)
                {
                    he = Dns.GetHostEntry(host);
                    if (he != null)
                    {
                        // find an IPv4 address, we may have IPv6 organized first
                        for (int i = 0; i < he.AddressList.Length; i++)
                        {
                            ip = he.AddressList[i];
                            if (ip.IsIPv6LinkLocal ||
                                ip.IsIPv6Multicast ||
                                ip.IsIPv6SiteLocal ||
                                ip.AddressFamily == AddressFamily.InterNetworkV6)
                            {
                                ip = null;
                            }
                            else
                            {
                                UdpEventReceiver.Log("UdpEventReceiver:  Using host entry " + ip.ToString());
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A DNS failure is only logged here; the null check below decides whether
                // construction goes on.
                UdpEventReceiver.Log("GetHostEntry Error: " + ex.Message + " for " + host);
            }

            // Without a usable IPv4 address the constructor throws a SocketException, so no
            // receiver object is produced.
            if (ip != null)
            {
                ep = new IPEndPoint(ip, remotePort);
                m_remote = ep;
            }
            else
            {
                throw new SocketException();
            }

            m_port = port;

            he = Dns.GetHostEntry(Dns.GetHostName());

            byte[] bRemote = ip.GetAddressBytes ();
            IPAddress addrMask = ip;
            long remote = 0;
            for (int i2 = 0; i2 < bRemote.Length; i2++)
            {
                remote <<= 8;
                remote += bRemote[i2];
            }
            bool found = false;

            ip = IPAddress.Loopback;
            // if we aren't looking for localhost, try to find matching address
            // note, if we are trying to attach to ourselves on this box, using 127.0.0.1
            // will work for broadcast and point to point, but won't work for multicast
            try 
            {
                // The third argument makes the comparison case-insensitive, so "LOCALHOST" also
                // skips the adapter scan.
                if (String.Compare(host, "localhost", true) != 0 &&
                    String.Compare(host, "127.0.0.1", true) != 0)
                {
                    NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
                    byte[] bMask ;
                    byte[] bAddr ;
                    long mask;
                    long local;
                    string localStr = String.Empty;
                    found = false;
                    if (adapters != null && adapters.Length > 0)
                    {
                        foreach (NetworkInterface adapter in adapters)
                        {
                            // Loopback adapters are skipped because they can never share a subnet
                            // with a remote host.
                            if (adapter.NetworkInterfaceType ==
                                NetworkInterfaceType.Loopback)
                            {
                                UdpEventReceiver.Log("MatchSubnet: Skip loopback adapter");
                                continue;
                            }
                            if (adapter.Supports(NetworkInterfaceComponent.IPv4))
                            {
                                UnicastIPAddressInformationCollection uips
                                    = adapter.GetIPProperties().UnicastAddresses;
                                if (uips != null)
                                {
                                    foreach (UnicastIPAddressInformation uip in uips)
                                    {
                                        if (uip.Address.AddressFamily == AddressFamily.InterNetwork)
                                        {
                                            bMask = uip.IPv4Mask.GetAddressBytes();
                                            mask = 0;
                                            for (int i2 = 0; i2 < bMask.Length; i2++)
                                            {
                                                mask <<= 8;
                                                mask += bMask[i2];
                                            }
                                            local = 0;
                                            bAddr = uip.Address.GetAddressBytes();
                                            // The loop bound is the remote byte count, which is 4
                                            // for the IPv4 address kept above and matches this
                                            // IPv4 adapter address.
                                            for (int i2 = 0; i2 < bRemote.Length; i2++)
                                            {
                                                local <<= 8;
                                                local += bAddr[i2];
                                            }
                                            if ((local & mask) == (remote & mask))
                                            {
                                                found = true;
                                                localStr = uip.Address.ToString();
                                                // The matching adapter address becomes the local
                                                // address; the break ends this adapter's address
                                                // list.
                                                ip = uip.Address;
                                                LogUtil.Log("MatchSubnet Succeeded for local {0} with Server {1}", localStr, addrMask);
                                                break;
                                            }
                                            else
                                            {
                                                LogUtil.Log("MatchSubnet: No match for local {0}/{1} with Server {2}",
                                                    localStr, uip.IPv4Mask, addrMask);
                                            }
                                        }
                                    }
                                }
                            }

                            // Leaves the adapter loop too once the inner loop has found a match.
                            if (found)
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An error during the scan keeps ip as it stood, which is loopback unless a match
                // had already been stored.
                UdpEventReceiver.Log("Resolve IP Address Error: " + ex.Message);
            }



            // Pairs the chosen local address with the requested port; the port may still be 0
            // here.
            m_local = new IPEndPoint(ip, m_port);

            // Note...if m_port is 0, our local address will not be known until bind

            if (m_port == 0)
                m_port = m_local.Port;

            // Created here rather than in Initialize, so Ping and ReceiveProc always have an event
            // to use.
            m_ping = new AutoResetEvent(false);
            LogUtil.Log("UdpEventReceiver Local EndPoint {0}", m_local.ToString());
        }


        /// <summary>
        /// Endpoint we are listening from
        /// </summary>
        public IPEndPoint LocalEndpoint
        {
            get { return m_local; }
            // Initialize and ReceiveProc take only the Port of this endpoint; the address is used
            // only in log text.
            set { m_local = value; }
        }

        /// <summary>
        /// Endpoint we are allowing events from
        /// </summary>
        public IPEndPoint RemoteEndpoint
        {
            get { return m_remote; }
        }

        /// <summary>
        /// Initialize a receiver.  This method will attach the port
        /// and spin threads to monitor for incoming packets
        /// </summary>
        public virtual bool Initialize()
        {
            // Stays false if any step throws; errors are logged and not rethrown, so callers must
            // check the result.
            bool success = false;

            try
            {
                // open our receiving socket
                IPEndPoint local = new IPEndPoint(IPAddress.Any, m_local.Port);

                // The socket is bound to every local address on m_local's port, not only the
                // address picked by the constructor.
                m_sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                m_sock.Bind(local);
                // Copies the port actually bound back into m_local. With a requested port of 0,
                // m_local then holds the system-chosen port that ReceiveProc rebinds to.
                m_local.Port = ((IPEndPoint)m_sock.LocalEndPoint).Port;


                Log("Local Port: " + m_local.Port.ToString());
                Log("Remote: " + m_remote.ToString());

                // start the receive thread for events
                rcvThread = new Thread(new ThreadStart(ReceiveProc));
                // also start the dispatch thread
                StartPump();
                // StartPump has already created m_signal, which ReceiveProc sets on a GUID match,
                // so the receive thread is started only after it.
                rcvThread.IsBackground = true;
                rcvThread.Start();

                success = true;
            }
            catch (Exception ex)
            {
                Log(string.Format("UdpEventReceiver.Initialize Error for {0}: {1}", m_local, ex.Message));
            }
            return success;
        }


        /// <summary>
        /// Send a PING to our remote proxy to see if he is there and get our response EP.
        /// It is used to start the timeout period with firewalls or to see if the
        /// receiving UDP is attached
        /// </summary>
        public string Ping()
        {
            // Cleared so that a reply left over from an earlier Ping is not returned as this one.
            responseEP = null;

            // Sends from the listening socket, so the reply comes back to the port that
            // ReceiveProc reads.
            byte[] b = Encoding.UTF8.GetBytes("PING");
            if (m_sock.SendTo(b, m_remote) > 0)
            {
                // Waits up to 4000 ms for ReceiveProc to see a non-GUID reply; on timeout
                // responseEP stays null.
                if (m_ping.WaitOne(4000))
                {
                    Log("UdpEventReceiver.Ping my response EP = " + responseEP);
                }
            }
            // Returns null when nothing was sent or no reply arrived in time.
            return responseEP;
        }



        /// <summary>
        /// Stop either thread if running
        /// </summary>
        public virtual void Shutdown()
        {
            // An exception at any step is logged and skips the steps after it.
            try
            {
                if (rcvThread != null)
                {
                    // The receive thread is stopped before the socket closes and before StopPump,
                    // because ReceiveProc uses both the socket and m_signal.
                    rcvThread.Abort();
                    rcvThread = null;
                }
                if (m_sock != null)
                {
                    m_sock.Shutdown(SocketShutdown.Both);
                    m_sock.Close();
                }
                StopPump();
            }
            catch (Exception ex)
            {
                Log("UdpEventReceiver.Shutdown Error: " + ex.Message);
            }
        }


        /// <summary>
        /// Add a Udp Event Source to our list of sources
        /// for events and for settings for firewall
        /// </summary>
        /// <param name="source"></param>
        public void AddSource(UdpEventSource source)
        {
            // Locks the list's SyncRoot and adds the source only when IndexOf does not find it, so
            // adding the same source twice leaves one entry.
            lock(m_srcList.SyncRoot)
            {
                if (m_srcList.IndexOf(source) < 0)
                {
                    m_srcList.Add(source);
                }
            }
        }


        /// <summary>
        /// Remove an source
        /// </summary>
        /// <param name="source"></param>
        public void RemoveSource(UdpEventSource source)
        {
            // Takes the same lock as AddSource; FetchProc and DispatchProc work from array copies
            // of the list.
            lock (m_srcList.SyncRoot)
            {
                m_srcList.Remove(source);
            }
        }


        /// <summary>
        /// Start the data collector threads
        /// </summary>
        public void StartPump()
        {
            // start fetch event thread
            m_signal = new AutoResetEvent(false);
            // Both signals exist before their threads start, so the first WaitOne in FetchProc and
            // DispatchProc has an event to wait on.
            m_dispatch = new AutoResetEvent(false);
            msgPump = new Thread (new ThreadStart (FetchProc));
            msgPump.IsBackground = true;
            msgPump.Start ();

            // start dispatch event thread
            dispThread = new Thread (new ThreadStart (DispatchProc));
            dispThread.IsBackground = true;
            dispThread.Start ();
        }


        /// <summary>
        /// Aborts the fetch and dispatch threads and drops their signals; any exception during this
        /// is swallowed.
        /// </summary>
        public void StopPump()
        {
            try
            {
                // stop collector
                if (msgPump != null)
                {
                    msgPump.Abort();
                    msgPump = null;
                    // m_signal is nulled with its thread; Shutdown aborts the receive thread
                    // before calling this because ReceiveProc sets m_signal.
                    m_signal = null;
                }

                // stop dispatcher
                if (dispThread != null)
                {
                    dispThread.Abort();
                    dispThread = null;
                    m_dispatch = null;
                }
            }
            catch
            {
            }
        }



        /// <summary>
        /// Receive loop: a 16-byte datagram is read as a source GUID that marks that source
        /// pending; any other non-empty datagram is the text reply to Ping. A zero-length read or
        /// an error rebinds the socket to m_local's port.
        /// </summary>
        private void ReceiveProc()
        {
            // A datagram longer than 1024 bytes makes Receive throw, which sends it to the rebind
            // path in the outer catch.
            byte[] rcvBuff = new byte[1024];
            Guid id;
            int cnt;
            byte[] bguid = new byte[16];
            string str;
            // True while the current socket is believed open. After a failed rebind it is false,
            // Receive is skipped, and the next pass retries the rebind without closing anything.
            bool bFirst = true;
            // Counts failed rebinds in a row; a good rebind or a GUID notice resets it to 0.
            int receiveFault = 0;

            while (true)
            {
                try
                {
                    // The 10 ms sleep paces the loop, which matters most when a rebind keeps
                    // failing.
                    System.Threading.Thread.Sleep(10);

                    if (m_sock != null)
                    {
                        cnt = 0;
                        // With bFirst false, cnt stays 0 and the no-data branch below tries the
                        // rebind again.
                        if (bFirst)
                        {
                            cnt = m_sock.Receive(rcvBuff);
                        }
                        if (cnt > 0)
                        {
                            // Exactly 16 bytes are read as a source GUID; any other positive
                            // length, such as a 4-byte reply, is handled as Ping text.
                            if (cnt == 16)
                            {
                                // GUID
                                receiveFault = 0;
                                Array.Copy(rcvBuff, bguid, 16);
                                id = new Guid(bguid);

                                // Only the first source with that ID is marked; a GUID that
                                // matches no source is ignored.
                                foreach (UdpEventSource s in m_srcList)
                                {
                                    if (s.ID.Equals(id))
                                    {
                                        // QueuedTime is set only when the source goes from idle to
                                        // pending, so repeated notices keep the first time.
                                        if (!s.IsEventPending)
                                        {
                                            // mark time started processing
                                            s.QueuedTime = DateTime.Now;
                                        }
                                        // Wakes FetchProc at once instead of after its 500 ms
                                        // timeout.
                                        m_signal.Set ();
                                        s.IsEventPending = true;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // The trimmed UTF-8 text becomes responseEP, and m_ping lets a
                                // waiting Ping return it.
                                str = Encoding.UTF8.GetString(rcvBuff, 0, cnt).Trim();
                                responseEP = str;
                                if (m_ping != null)
                                    m_ping.Set();
                            }
                        }
                        else
                        {
                            // no data...do it again assuming the socket is dead
                            try
                            {
                                // The old socket is closed only while bFirst is true; after a
                                // failed rebind it was already closed.
                                if (bFirst)
                                {
                                    Log("UdpEventReceiver.ReceiveProc Receive Failed with no data");
                                    m_sock.Shutdown(SocketShutdown.Both);
                                    m_sock.Close();
                                }
                                // Rebinds to IPAddress.Any on m_local's port, as Initialize did.
                                m_sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                                // Rebinds to IPAddress.Any on m_local's port, as Initialize did.
                                m_sock.Bind(new IPEndPoint(IPAddress.Any, m_local.Port));
                                bFirst = true;
                                receiveFault = 0;
                                Log("UdpEventReceiver.ReceiveProc Re-bind of socket succeeded");
                            }
                            catch (Exception ex2)
                            {
                                if (bFirst)
                                {
                                    Log("UdpEventReceiver.ReceiveProc Unable to re-bind socket: " + ex2.Message);
                                }
                                // Waits 1 s after a failed rebind; because bFirst turns false,
                                // only the first failure of a run is logged.
                                Thread.Sleep(1000);
                                bFirst = false;
                                receiveFault++;
                            }
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    // An abort from Shutdown ends the loop; every other exception is handled by
                    // rebinding.
                    break;
                }
                catch (Exception ex)
                {
                    // Other receive errors, such as a socket closed under the thread, follow the
                    // same close-and-rebind path as an empty read.
                    Log("UdpEventReceiver.ReceiveProc Error: " + ex.Message);
                    try
                    {
                        if (bFirst)
                        {
                            m_sock.Shutdown(SocketShutdown.Both);
                            m_sock.Close();
                        }
                        m_sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                        m_sock.Bind(new IPEndPoint(IPAddress.Any, m_local.Port));
                        bFirst = true;
                        Log("UdpEventReceiver.ReceiveProc Re-bind of socket succeeded");
                        receiveFault = 0;
                    }
                    catch (Exception ex2)
                    {
                        if (bFirst)
                        {
                            Log("UdpEventReceiver.ReceiveProc Unable to re-bind socket: " + ex2.Message);
                        }
                        Thread.Sleep(1000);
                        bFirst = false;
                        receiveFault++;
                    }
                }
            }
        }


        // Fetch Events from pending sources
        internal void FetchProc()
        {
            while (true)
            {
                try
                {
                    // wait up to 500 ms for an event from one source
                    m_signal.WaitOne(500, false);

                    // While the socket is missing or unbound, every source is fetched whatever its
                    // pending flag, so notices missed during a rebind are not lost.
                    bool rebinding = false;
                    if (m_sock == null)
                    {
                        rebinding = true;
                    }
                    else
                    {
                        rebinding = !m_sock.IsBound;
                    }

                    // Works on an array copy so that AddSource and RemoveSource can change the
                    // list during the pass.
                    UdpEventSource[] eventSources = new UdpEventSource[m_srcList.Count];
                    m_srcList.CopyTo(eventSources, 0);

                    foreach (UdpEventSource source in eventSources)
                    {
                        // if it has events to fetch
                        if (source.IsEventPending || source.Polled || rebinding)
                        {
                            // In UdpEventSource, FetchEvents clears IsEventPending, pulls events
                            // through the surrogate and recomputes HasEvents.
                            source.FetchEvents(null);
                            // Dispatch is signalled only when the fetch left events queued.
                            if (source.HasEvents)
                                m_dispatch.Set();
                        }
                        else
                        {
                            // if it hasn't fetch in a long time
                            // renew its lease
                            TimeSpan tsNoFetch = DateTime.Now.Subtract(source.LastFetchTime);
                            // A source with no fetch for more than 90 s has its lease renewed;
                            // RenewLease resets LastFetchTime, so an idle source renews again
                            // after about another 90 s.
                            if (tsNoFetch.TotalSeconds > 90)
                            {
                                source.RenewLease();
                            }
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    // Errors are logged and the loop continues, so one failing source does not
                    // stop fetching for the rest.
                    UdpEventReceiver.Log("UdpEventReceiver.FetchProc Error: " + ex.ToString ());
                    UdpEventReceiver.Log(ex.StackTrace);
                }
            }
        }


        // Thread to dispatch events of event sources
        internal void DispatchProc()
        {
            while (true)
            {
                try
                {
                    // wait up to half a second for DispatchEvents
                    m_dispatch.WaitOne(500, false);

                    // The same array copy as in FetchProc, taken on each pass after the wait.
                    UdpEventSource[] eventSources = new UdpEventSource[m_srcList.Count];
                    m_srcList.CopyTo(eventSources, 0);

                    foreach(UdpEventSource source in eventSources)
                    {
                        // In UdpEventSource, HasEvents changes only in FetchEvents, so a source
                        // stays eligible on each 500 ms pass until a later fetch finds its queue
                        // empty.
                        if (source.HasEvents)
                        {
                            // The base DispatchEvents does nothing; a subclass must override it to
                            // deliver events.
                            source.DispatchEvents();
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    UdpEventReceiver.Log("UdpEventReceiver.FetchProc Error: " + ex.Message);
                }
            }
        }


        /// <summary>
        /// Forwards to LogUtil.Log, which sets itself up on first use, stamps the time and queues
        /// the line for its writer thread.
        /// </summary>
        public static void Log(string msg)
        {
            LogUtil.Log(msg);
        }

	}
}
