/*
 * Bridges a telephony device to a local client over loopback. A UDP socket takes plain text
 * commands framed by STX and ETX (DIAL, DROP, OPEN, PING, CLOSE) and answers status polls with a
 * single status word sent to the next port up. A single TCP client sends bracketed, CRLF-separated
 * commands, which go to the device's ProcessTspCommand and are answered with [ACK] or [NACK]. Call
 * events from the device, or from a monitor if one is given, go back over the same TCP connection,
 * and m_callList mirrors every call that is not idle so that Stop and RemoveCall can report those
 * calls as idle. Both send paths share SendLock, so UDP and TCP writes never interleave.
 */
using System;
using System.Text;
using System.Collections.Specialized;
using System.Threading;
using System.Net.Sockets;
using System.Net;

using TorvoTix.UdpEvent;


namespace ElriNia
{
    /// <summary>
    /// Derives from MarshalByRefObject, so callers in another application domain reach an instance
    /// by reference rather than getting a copy.
    /// </summary>
    public class TspStub : MarshalByRefObject
    {
        /// <summary>
        /// Port used when a constructor gets no port or a port of zero or less; UDP and TCP both
        /// listen on it, and UDP replies go to the port one above it.
        /// </summary>
        public const int DefaultPort = 972;
        /// <summary>
        /// Frame delimiters for both transports: a frame is STX, payload bytes, then ETX, and
        /// receivers keep partial payloads until the ETX arrives.
        /// </summary>
        private const byte STX = 0x01;
        private const byte ETX = 0x02;

        /// <summary>
        /// UDP command prefixes, matched case-insensitively against the start of each frame's text.
        /// </summary>
        private const string DIAL = "DIAL";
        private const string DROP = "DROP";
        private const string PING = "PING";
        private const string OPEN = "OPEN";
        private const string CLOSE = "CLOSE";

        /// <summary>
        /// Status words sent back over UDP by PingProc.
        /// </summary>
        private const string STATUS_PROCEEDING = "PROCEEDING";
        private const string STATUS_OFFERING =  "OFFERING";
        private const string STATUS_CONNECTED = "CONNECTED";
        private const string STATUS_DISCONNECTED = "DISCONNECTED";
        private const string STATUS_DIALTONE = "DT";
        private const string STATUS_BUSY = "BUSY";
        private const string STATUS_IDLE = "IDLE";
        private const string STATUS_FAIL = "FAIL";

        /// <summary>
        /// Characters kept from a Number argument in OnReceiveTspCommand; every other character is
        /// removed before the number reaches the device.
        /// </summary>
        internal const string DIALPAD = "0123456789*#";

        /// <summary>
        /// Section headers and key names used in the CRLF-separated TCP replies built by
        /// SendResponse.
        /// </summary>
        private const string TSP_ACK = "[ACK]";
        private const string TSP_NACK = "[NACK]";
        private const string TSP_REPLY = "[LineReply]";
        private const string TSP_ID = "ID";
        private const string TSP_ERROR = "ERROR";
        private const string TSP_NUMBER = "Number";
        private const string TSP_CALL = "Call";

        /// <summary>
        /// UDP and TCP listen on m_localPort; UDP replies go to m_tspPort, which Init and the
        /// LocalPort setter keep at m_localPort + 1.
        /// </summary>
        internal int m_localPort;
        internal int m_tspPort;
        internal SelteLioDevice m_device;
        internal CtiEventMonitor m_monitor;

        internal Thread m_threadRcv;
        internal System.Threading.Timer m_tmrPing;
        internal UdpClient m_sock;
        internal TcpListener m_tcpSock;
        /// <summary>
        /// The most recently accepted TCP client; SendTcpMsg writes only to this socket and clears
        /// it after a send fails.
        /// </summary>
        internal Socket m_clientSock;

        /// <summary>
        /// When set, DROP commands on both UDP and TCP are acknowledged but not passed to the
        /// device.
        /// </summary>
        internal bool m_ignoreDrop;
        internal string m_dialedNumber = string.Empty;

        internal object SendLock = new object();
        /// <summary>
        /// Time of the last DIAL passed to the device; PingProc and PerformDrop measure their
        /// 3-second windows from it, and MinValue means no dial yet.
        /// </summary>
        internal DateTime m_dialSent = DateTime.MinValue;

        /// <summary>
        /// Last status reported by PingProc, kept only so that a status change is logged once
        /// rather than on every poll.
        /// </summary>
        internal string m_prevState = string.Empty;
        /// <summary>
        /// Code page 0 gives the system default encoding; it is used for TCP text both ways, while
        /// UDP always uses ASCII.
        /// </summary>
        internal System.Text.Encoding m_encoding = System.Text.Encoding.GetEncoding(0);
        /// <summary>
        /// Holds one descriptor per call handle for calls that are not idle; the event handlers
        /// replace or remove entries as updates arrive.
        /// </summary>
        internal CallDescriptorList m_callList = new CallDescriptorList();

        /// <summary>
        /// Per-connection receive state: the buffer for each BeginReceive and the text of a frame
        /// whose ETX has not yet arrived.
        /// </summary>
        public class TcpStateObject
        {
            public const int BufferSize = 1024;
            public Socket WorkSocket;
            public byte[] Buffer = new byte[BufferSize];
            public string PartMsg = string.Empty;
        }

        /// <summary>
        /// The position in this array is cast to TspCommands in OnReceiveTspCommand, so the enum
        /// members must stay in the same order as these strings.
        /// </summary>
        private static string[] TspCommandStrings = new string[] {
            "[MakeCall]",
            "[Dial]",
            "[Drop]",
            "[Answer]",
            "[Hold]",
            "[Unhold]",
            "[BlindTransfer]",
            "[SetupTransfer]",
            "[SetupConference]",
            "[CompleteTransfer]",
            "[AddToConference]",
            "[PrepareAddToConference]"
        };

        public TspStub(SelteLioDevice dev)
        {
            Init(dev, null, DefaultPort);
        }

        public TspStub(SelteLioDevice dev, int port)
        {
            Init(dev, null, port);
        }

        /// <summary>
        /// Passing a monitor makes the stub take call events from it instead of from the device;
        /// see Init.
        /// </summary>
        public TspStub(SelteLioDevice dev, CtiEventMonitor listener, int port)
        {
            Init(dev, listener, port);
        }

        /// <summary>
        /// Stops the sockets and unsubscribes from the same source Init chose, using m_monitor
        /// being null or not to tell which; exceptions are swallowed because a finalizer must not
        /// throw.
        /// </summary>
        ~TspStub()
        {
            try
            {
                Stop();
                if (m_device != null)
                {
                    if (m_monitor == null)
                    {
                        m_device.OnTspCallInfo -= new CallInfoEvent(OnTspCallInfo);
                        m_device.OnTspCallState -= new CallStateEvent(OnTspCallState);
                        m_device.OnTspReply -= new CallReplyEvent(OnTspReply);
                    }
                    else
                    {
                        m_monitor.CallInfoChange -= new CallInfoEvent(OnTspCallInfo);
                        m_monitor.CallStateChange -= new CallStateEvent(OnTspCallState);
                        m_monitor.CallReply -= new CallReplyEvent(OnTspReply);
                        m_monitor.RemoveCall -= new CallRemoveEvent(OnTspRemoveCall);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Must run before Start: it sets the port pair and subscribes the handlers that forward
        /// call events to the TCP client. The device is used even when a monitor is given, so dev
        /// must not be null.
        /// </summary>
        public void Init(SelteLioDevice dev, CtiEventMonitor listener, int port)
        {
            m_device = dev;
            m_monitor = listener;
            // Zero or negative ports fall back to 972, giving UDP and TCP on 972 and replies to
            // 973.
            if (port <= 0)
            {
                port = DefaultPort;
            }
            m_localPort = port;
            m_tspPort = m_localPort + 1;
            m_threadRcv = null;
            m_tmrPing = null;
            m_sock = null;
            m_tcpSock = null;
            m_clientSock = null;
            // Only the monitor supplies RemoveCall, so OnTspRemoveCall is wired only when a
            // monitor is present.
            if (m_monitor == null)
            {
                m_device.OnTspCallInfo += new CallInfoEvent(OnTspCallInfo);
                m_device.OnTspCallState += new CallStateEvent(OnTspCallState);
                m_device.OnTspReply += new CallReplyEvent(OnTspReply);
            }
            else
            {
                m_monitor.CallInfoChange += new CallInfoEvent(OnTspCallInfo);
                m_monitor.CallStateChange += new CallStateEvent(OnTspCallState);
                m_monitor.CallReply += new CallReplyEvent(OnTspReply);
                m_monitor.RemoveCall += new CallRemoveEvent(OnTspRemoveCall);
            }
            LogUtil.Log("TspStub.Init with encoding {0}:{1} Windows CP={2}",
                m_encoding.CodePage, m_encoding.EncodingName, m_encoding.WindowsCodePage);

        }

        /// <summary>
        /// Reports a tracked call as Idle before it goes away. The clone keeps the list entry
        /// unchanged, and passing through OnTspCallState both sends the Idle CallState and removes
        /// the handle from m_callList. Handles not in the list are ignored.
        /// </summary>
        private void OnTspRemoveCall(int callHandle)
        {
            CallDescriptor cd = m_callList.Find(callHandle);
            if (cd != null)
            {
                LogUtil.Log("TspStub.OnRemoveCall:  For Call State Idle for call {0}", cd);
                cd = cd.Clone() as CallDescriptor;
                cd.State = CallStates.Idle;
                OnTspCallState(cd);
            }
        }

        /// <summary>
        /// Relays a device reply to the TCP client as a [LineReply] with the call handle as ID and
        /// the status as ERROR.
        /// </summary>
        private void OnTspReply(CallReplyArgs args)
        {
            SendTspReply(args.CallHandle, args.Status);
        }

        /// <summary>
        /// Sends first and then updates the list. The entry for this handle is replaced by the new
        /// descriptor, or simply removed when the state is Idle, so the list never holds idle calls
        /// or two entries for one handle.
        /// </summary>
        private void OnTspCallState(CallDescriptor callDesc)
        {
            SendTspCallState(callDesc);
            CallDescriptor cd = m_callList.Find(callDesc.Handle);
            if (cd != null)
            {
                m_callList.Remove(cd);
            }
            if (callDesc.State != CallStates.Idle)
            {
                m_callList.Add(callDesc);
            }
        }

        /// <summary>
        /// Same list upkeep as OnTspCallState, keyed by the descriptor carried in the info event.
        /// </summary>
        private void OnTspCallInfo(CallInfoArgs args)
        {
            SendTspCallInfo(args);
            CallDescriptor cd = m_callList.Find(args.Descriptor.Handle);
            if (cd != null)
            {
                m_callList.Remove(cd);
            }
            if (args.Descriptor.State != CallStates.Idle)
            {
                m_callList.Add(args.Descriptor);
            }
        }

        /// <summary>
        /// Changing the port also moves the reply port to the new value plus one.
        /// </summary>
        public int LocalPort
        {
            get
            {
                return m_localPort;
            }
            set
            {
                if (value != m_localPort)
                {
                    m_localPort = value;
                    m_tspPort = m_localPort + 1;
                    if (m_threadRcv != null)
                    {
                        Stop();
                        Start();
                    }
                }
            }
        }

        /// <summary>
        /// Read by PerformDrop and OnReceiveTspCommand on every DROP, so a change applies to the
        /// next command.
        /// </summary>
        public bool IgnoreDrop
        {
            get { return m_ignoreDrop; }
            set { m_ignoreDrop = value; }
        }

        /// <summary>
        /// Returns false if either socket cannot be created or bound, for example when the port is
        /// already in use; the error is only logged.
        /// </summary>
        public bool Start()
        {
            bool result = false;
            try
            {
				// UDP and TCP may share one port number because they are separate protocols; both
				// bind to loopback only, so only local processes can connect.
				m_sock = new UdpClient(new IPEndPoint(IPAddress.Loopback, m_localPort));
                m_tcpSock = new TcpListener(IPAddress.Loopback, m_localPort);
                LogUtil.Log("TspStub Read Thread Started");
                m_tcpSock.Start();
                // The AsyncState of each UDP receive carries the partial frame text left from the
                // previous datagram, starting empty.
                m_sock.BeginReceive(new AsyncCallback(OnUdpReceive), string.Empty);
                // Only one accept is pending at a time; the next accept starts only after the
                // current client closes or fails in OnTcpReceive.
                m_tcpSock.BeginAcceptSocket(new AsyncCallback(OnAcceptSocket), string.Empty);
                result = true;
            }
            catch (Exception e)
            {
                LogUtil.Log("TspStub.Start error: " + e.Message);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Every step checks for null first, so Stop can run more than once, including from the
        /// finalizer.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (m_threadRcv != null)
                {
                    m_threadRcv.Abort();
                    m_threadRcv = null;
                }
                if (m_tmrPing != null)
                {
                    // Disabling the timer before disposing stops any further callbacks from being
                    // scheduled.
                    m_tmrPing.Change(Timeout.Infinite, Timeout.Infinite);
                    m_tmrPing.Dispose();
                    m_tmrPing = null;
                }
                if (m_sock != null)
                {
                    m_sock.Close();
                    m_sock = null;
                }
                // Tracked calls are reported Idle while the TCP listener still exists, so a
                // connected client learns that every call ended before the stub goes away.
                if (m_tcpSock != null)
                {
                    while (m_callList.Count > 0)
                    {
                        // The entry is cloned and removed first; OnTspCallState then finds no
                        // entry for the handle and, because the state is Idle, adds none, so the
                        // loop ends.
                        CallDescriptor cd = m_callList[0].Clone() as CallDescriptor;
                        m_callList.RemoveAt(0);
                        cd.State = CallStates.Idle;
                        OnTspCallState(cd);
                    }
                    m_tcpSock.Stop();
                    m_tcpSock = null;
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("TspStub.Stop error: " + e.Message);
            }
        }

        public void CallInfoChanged(CallDescriptor call, CallInfoStates state)
        {

        }

        public void CallStateChanged(CallDescriptor call)
        {
            string state = null;
            if (call.IsHidden || call.IsConferenceCall || call.IsConsultCall || call.IsValid == false)
            {
                return;
            }
            if (call.Inbound)
            {
                switch (call.State)
                {
                    case CallStates.Offering: state = STATUS_OFFERING; break;
                    case CallStates.Connected: state = STATUS_CONNECTED; break;
                    case CallStates.Disconnected: state = STATUS_DISCONNECTED; break;
                    case CallStates.Idle: state = STATUS_IDLE; break;
                    default: break;
                }
                if (state != null)
                {
                    return;
                }
            }
            else
            {
                // Outbound
                string dropMsg = null;
                string destNum = "DEST";
                if (m_dialedNumber.Length > 0)
                {
                    destNum = m_dialedNumber;
                }
                if (call.CalledID != null)
                {
                    if (((call.CalledID.EndsWith(destNum)) && (call.Trunk > 0)) ||
                        ((call.CalledID.Equals(destNum)) && (call.Trunk <= 0)))
                    {
                        switch (call.State)
                        {
                            case CallStates.Ringback:
                            case CallStates.Proceeding: state = STATUS_PROCEEDING; break;
                            case CallStates.Connected: state = STATUS_CONNECTED; break;
                            case CallStates.Busy: state = STATUS_BUSY; break;
                            case CallStates.Disconnected: state = STATUS_DISCONNECTED; dropMsg = destNum; break;
                            case CallStates.Idle: state = STATUS_IDLE; dropMsg = destNum; break;
                            default: break;
                        }
                    }
                    if (dropMsg != null)
                    {
                        // Clear the dialed number
                        m_dialedNumber = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Completes an accept, makes the new socket the target of SendTcpMsg, and starts the first
        /// receive with a fresh buffer and empty partial text.
        /// </summary>
        protected virtual void OnAcceptSocket(IAsyncResult ar)
        {
            try
            {
                Socket s = m_tcpSock.EndAcceptSocket(ar);
                TcpStateObject state = new TcpStateObject();
                state.WorkSocket = s;
                m_clientSock = s;
                s.BeginReceive(state.Buffer, 0, TcpStateObject.BufferSize,
                    SocketFlags.None, new AsyncCallback(OnTcpReceive), state);
            }
            catch (Exception e)
            {
                LogUtil.Log("TspStub.OnAcceptTcpClient Error: {0}", e.Message);
            }
        }

        /// <summary>
        /// Each callback handles one chunk of bytes. Every complete STX…ETX frame is decoded with
        /// m_encoding and passed to OnReceiveTspCommand, and any unfinished frame text is stored in
        /// PartMsg for the next chunk. A read of zero bytes or an exception closes this socket and
        /// starts a new accept.
        /// </summary>
        protected virtual void OnTcpReceive(IAsyncResult ar)
        {

            Socket s = null;
            try
            {
                TcpStateObject state = ar.AsyncState as TcpStateObject;
                if (state == null)
                {
                    LogUtil.Log("TspStub.OnTcpReceive TcpStateObject is null");
                    return;
                }
                else
                {
                    s = state.WorkSocket;
                    if (s == null)
                    {
                        LogUtil.Log("TspStub.OnTcpReceive WorkSocket is null");
                        return;
                    }
                    else
                    {
                        string msg = string.Empty;
                        int len = s.EndReceive(ar);
                        int maxlen = 0;
                        int i = 0;
                        int startPos = 0;
                        // A read of zero bytes means the peer closed the connection, which is
                        // handled in the else branch.
                        if (len > 0)
                        {
                            maxlen = len;
                            // With text carried over, collection starts at offset 0 so bytes
                            // before this chunk's first ETX extend the earlier frame.
                            if (state.PartMsg.Length > 0)
                            {
                                startPos = 0;
                                msg = state.PartMsg;
                                state.PartMsg = string.Empty;
                            }
                            else
                            {
                                // With nothing carried over, startPos starts at the end, so bytes
                                // before the first STX are not collected as a partial frame.
                                startPos = maxlen;
                            }
                            // Example: chunk STX a b c ETX STX d e (8 bytes). The STX at 0 sets
                            // startPos 1; the ETX at 4 dispatches "abc" and resets startPos to 8;
                            // the STX at 5 sets startPos 6; after the loop "de" is kept. If the
                            // next chunk is f ETX, it starts at 0 with "de" and dispatches "def".
                            for (i = 0; i < maxlen; i++)
                            {
                                if (state.Buffer[i] == STX)
                                {
                                    startPos = i + 1;
                                }
                                else if (state.Buffer[i] == ETX)
                                {
                                    string line = m_encoding.GetString(state.Buffer, startPos, i - startPos);
                                    msg += line;
                                    OnReceiveTspCommand(msg);
                                    msg = string.Empty;
                                    // Resetting to the end marks that no frame is open until the
                                    // next STX.
                                    startPos = maxlen;
                                }
                            }
                            if (startPos < maxlen)
                            {
                                // No ETX found
                                // Copy the partial message 
                                msg = m_encoding.GetString(state.Buffer, startPos, maxlen - startPos);
                            }
                            // Stores the unfinished frame text (or empty) before re-arming, so the
                            // next callback sees it.
                            state.PartMsg = msg;
                            s.BeginReceive(state.Buffer, 0, TcpStateObject.BufferSize,
                                SocketFlags.None, new AsyncCallback(OnTcpReceive), state);

                        }
                        else
                        {
                            // Closing client
                            LogUtil.Log("TspStub.OnTcpReceive:  Closing client connection and begin accept new connection");
                            if (s != null)
                            {
                                s.Close();
                            }
                            // Starting a new accept lets another client connect once this one has
                            // gone.
                            if (m_tcpSock != null)
                            {
                                m_tcpSock.BeginAcceptSocket(new AsyncCallback(OnAcceptSocket), String.Empty);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("TspStub.OnTcpReceive Error: {0}", e.Message);
                if (s != null)
                {
                    s.Close();
                }
                // The accept is retried after a receive error as well; a failure to start it is
                // logged instead of thrown.
                if (m_tcpSock != null)
                {
                    try
                    {
                        m_tcpSock.BeginAcceptSocket(new AsyncCallback(OnAcceptSocket), String.Empty);
                    }
                    catch (Exception e2)
                    {
                        LogUtil.Log("TspStub.OnTcpReceive:  Unable to begin accept socket: {0}", e2.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Framing matches OnTcpReceive but uses ASCII, and the partial text travels in the
        /// AsyncState string rather than in a state object. Each complete frame is matched by
        /// prefix against the UDP commands, and any unmatched text is logged.
        /// </summary>
        protected virtual void OnUdpReceive(IAsyncResult ar)
        {
            try
            {
                // EndReceive replaces this endpoint with the sender's address through its ref
                // parameter.
                IPEndPoint server = new IPEndPoint(IPAddress.Loopback, 26355);
                byte[] payload;
                string msg;
                string ucMsg;
                int maxlen = 0;
                int startPos = 0;
                int i = 0;
                payload = m_sock.EndReceive(ar, ref server);
                if ((payload != null) && (payload.Length > 0))
                {
                    maxlen = payload.Length;
                    msg = ar.AsyncState as string;
                    if (msg.Length > 0)
                    {
                        startPos = 0;
                    }
                    else
                    {
                        startPos = maxlen;
                    }
                    for (i = 0; i < maxlen; i++)
                    {
                        if (payload[i] == STX)
                        {
                            startPos = i + 1;
                        }
                        else if (payload[i] == ETX)
                        {
                            string line = System.Text.Encoding.ASCII.GetString(payload, startPos, i - startPos);
                            msg += line;
                            // Upper-casing makes the prefix match case-insensitive; the original
                            // text is still used for the dialed number.
                            ucMsg = msg.ToUpper();
                            if (ucMsg.StartsWith(DIAL) == true)
                            {
                                LogUtil.Log("[TspStub] " + msg);
                                // Drops the first five characters, the four-letter command and one
                                // separator, so "DIAL 5551234" dials "5551234" and a bare "DIAL"
                                // throws and is logged by the outer catch.
                                PerformDial(msg.Substring(5));
                            }
                            else if (ucMsg.StartsWith(DROP) == true)
                            {
                                LogUtil.Log("[TspStub] DROP");
                                // Runs on this callback thread, so a DROP that must wait in
                                // PerformDrop delays the next BeginReceive by up to 3 seconds.
                                PerformDrop(null);
                            }
                            else if (ucMsg.StartsWith(OPEN) == true)
                            {
                                LogUtil.Log("[TspStub] OPEN");
                                // OPEN and PING both queue PingProc on the thread pool, so the
                                // status reply is built and sent off the receive thread.
                                ThreadPool.QueueUserWorkItem(new WaitCallback(this.PingProc), String.Empty);
                            }
                            else if (ucMsg.StartsWith(PING) == true)
                            {
                                ThreadPool.QueueUserWorkItem(new WaitCallback(this.PingProc), String.Empty);
                            }
                            else if (ucMsg.StartsWith(CLOSE) == true)
                            {
                                LogUtil.Log("[TspStub] CLOSE");
                            }
                            else
                            {
                                // Message not understood
                                LogUtil.Log(msg);
                            }
                            msg = string.Empty;
                            // Marks that no frame is open, so later bytes before the next STX are
                            // not taken as frame text.
                            startPos = maxlen;
                        }
                    }
                    if (startPos < maxlen)
                    {
                        msg = System.Text.Encoding.ASCII.GetString(payload, startPos, maxlen - startPos);
                    }
                    // Receiving is re-armed after every datagram, and after any error other than
                    // the socket having been closed.
                    m_sock.BeginReceive(new AsyncCallback(OnUdpReceive), msg);
                }
                else
                {
                    // An empty datagram leaves the carried partial text as it was.
                    m_sock.BeginReceive(new AsyncCallback(OnUdpReceive), ar.AsyncState);
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("TspStub.OnUdpReceive Error: {0}", e.Message);
                if ((m_sock != null) && !(e is ObjectDisposedException))
                {
                    try
                    {
                        m_sock.BeginReceive(new AsyncCallback(OnUdpReceive), string.Empty);
                    }
                    catch (Exception e2)
                    {
                        LogUtil.Log("TspStub.OnUdpReceive:  Unable to begin receive: {0}", e2.Message);
                    }
                }
            }
        }

        protected virtual void ReadProc()
        {
            while (true)
            {
                try
                {
                    m_tcpSock.Start();

                }
                catch (ThreadAbortException tae)
                {
                    LogUtil.Log("TspStub Receive Abort " + tae.Message);
                    break;
                }
                catch (Exception e)
                {
                    LogUtil.Log("TspStub Receive Failure: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Works out one status word and sends it over UDP. A non-null ActiveCall means CONNECTED;
        /// otherwise CurrentCall's state is mapped, and any unmapped state or no call gives IDLE.
        /// </summary>
        protected virtual void PingProc(object state)
        {
            try
            {
                string status = STATUS_IDLE;
                if (m_device.ActiveCall == null)
                {
                    CallDescriptor cd = m_device.CurrentCall;
                    if (cd != null)
                    {
                        switch (cd.State)
                        {
                            case CallStates.Offering: status = STATUS_OFFERING; break;
                            case CallStates.Proceeding:
                            case CallStates.Ringback:
                                status = STATUS_PROCEEDING;
                                break;
                            case CallStates.Disconnected: status = STATUS_DISCONNECTED; break;
                            case CallStates.Busy: status = STATUS_BUSY; break;
                            case CallStates.Dialing:
                            case CallStates.Dialtone:
                                status = STATUS_DIALTONE;
                                break;
                            default: break;
                        }
                    }
                }
                else
                {
                    status = STATUS_CONNECTED;
                }
                // Covers the gap right after a dial: if the device still reports no call 2 seconds
                // after PerformDial, the reply is DT rather than IDLE. After 3 seconds IDLE is
                // reported again.
                if (status.Equals(STATUS_IDLE) == true)
                {
                    TimeSpan d = DateTime.Now.Subtract(m_dialSent);
                    if (d.TotalSeconds < 3)
                    {
                        status = STATUS_DIALTONE;
                    }
                }
                if (status.Equals(m_prevState)==false)
                {
                    LogUtil.Log("[TspStub] State Change: " + status);
                    m_prevState = status;
                }
                // Sent on every poll, changed or not.
                SendMsg(status);
            }
            catch (Exception e)
            {
                LogUtil.Log("TspStub Ping Error: " + e.Message);
            }
        }

        /// <summary>
        /// Wraps the ASCII bytes of msg in STX and ETX, so "IDLE" becomes 6 bytes, and sends them
        /// to loopback port m_tspPort. Nothing is sent before Start or after Stop, because m_sock
        /// is null then.
        /// </summary>
        internal void SendMsg(string msg)
        {
            lock (SendLock)
            {
                try
                {
                    if (m_sock != null)
                    {
                        byte[] bytes;
                        byte[] data;
                        bytes = System.Text.Encoding.ASCII.GetBytes(msg);
                        data = new byte[bytes.Length + 2];
                        data[0] = STX;
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            data[i + 1] = bytes[i];
                        }
                        data[data.Length - 1] = ETX;
                        m_sock.Send(data, data.Length, "127.0.0.1", m_tspPort);
                    }
                }
                catch (Exception e)
                {
                    LogUtil.Log("TspStub Send Error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Empty numbers are ignored, and the dial goes to the device only while it advertises the
        /// Dial feature; m_dialSent is updated only when the dial is made, so a refused dial does
        /// not start the DT window.
        /// </summary>
        private void PerformDial(object state)
        {
            try
            {
                string num = state.ToString();
                if (num.Length == 0)
                {
                    return;
                }
                if (((m_device.FeatureMask & TelephonyFeatures.Dial) != 0) && num.Length > 0)
                {
                    m_device.dial(num);
                    m_dialSent = DateTime.Now;
                }
            }
            catch { }
        }

        /// <summary>
        /// If Drop is not yet available, polls the feature mask every 100 ms until 3 seconds after
        /// the last dial, so a DROP sent right after DIAL can still reach the device. When the last
        /// dial is older than 3 seconds, the loop never runs and the DROP does nothing.
        /// </summary>
        private void PerformDrop(object state)
        {
            try
            {
                if (m_ignoreDrop)
                {
                    LogUtil.Log("[TspStub] Ignore DROP Command");
                }
                else if ((m_device.FeatureMask & TelephonyFeatures.Drop) != 0)
                {
                    m_device.drop();
                }
                else
                {
                    DateTime now = DateTime.Now;
                    TimeSpan d = now.Subtract(m_dialSent);
                    while (d.TotalMilliseconds < 3000)
                    {
                        if ((m_device.FeatureMask & TelephonyFeatures.Drop) != 0)
                        {
                            m_device.drop();
                            break;
                        }
                        Thread.Sleep(100);
                        d = DateTime.Now.Subtract(m_dialSent);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Builds a [CallInfo] section with the info state as a number, followed by the
        /// descriptor's INI-style lines, and sends it over TCP.
        /// </summary>
        internal void SendTspCallInfo(CallInfoArgs args)
        {
            StringBuilder sb = new StringBuilder();
            string msg = string.Empty;
            try
            {
                sb.Append("[CallInfo]\r\n");
                sb.Append("InfoState=");
                // The CallInfoStates value is sent as its integer value, not its name.
                sb.Append( Convert.ToInt32(args.States).ToString() );
                sb.Append("\r\n");
                sb.Append(args.Descriptor.ToIniString(false));
                msg = sb.ToString();
                LogUtil.Log("TspStub.SendTspCallInfo {0} for {1}", args.States, args.Descriptor);
                SendTcpMsg(msg);
            }
            catch (Exception e)
            {
                LogUtil.Log("TspStub.SendCallInfo Error: {0}", e.Message);
            }
        }

        /// <summary>
        /// Builds a [CallState] section holding the descriptor's INI-style lines and sends it to
        /// the TCP client.
        /// </summary>
        internal void SendTspCallState(CallDescriptor call)
        {
            StringBuilder sb = new StringBuilder();
            string msg = string.Empty;
            try
            {
                sb.Append("[CallState]\r\n");
                sb.Append(call.ToIniString(false));
                msg = sb.ToString();
                LogUtil.Log("TspStub.SendTspCallState for {0}", call);
                SendTcpMsg(msg);
            }
            catch (Exception e)
            {
                LogUtil.Log("TspStub.SendCallState Error: {0}", e.Message);
            }
        }

        internal void SendTspReply(int reqId, int result)
        {
            SendResponse(TSP_REPLY, reqId, result);
        }

        /// <summary>
        /// Writes the header, ERROR=result and ID=reqId on CRLF-ended lines; for example ("[ACK]",
        /// 17, 0) sends "[ACK]\r\nERROR=0\r\nID=17\r\n".
        /// </summary>
        internal void SendResponse(string cmd, int reqId, int result)
        {
            StringBuilder sb = new StringBuilder();
            string msg = string.Empty;
            sb.Append(cmd);
            sb.Append("\r\n");
            sb.Append(TSP_ERROR);
            sb.Append("=");
            sb.Append(result.ToString());
            sb.Append("\r\n");
            sb.Append(TSP_ID);
            sb.Append("=");
            sb.Append(reqId.ToString());
            sb.Append("\r\n");
            msg = sb.ToString();
            SendTcpMsg(msg);
        }

        /// <summary>
        /// Same STX/ETX framing as SendMsg, but encoded with m_encoding and written to the TCP
        /// client; when no client is connected, the message is dropped.
        /// </summary>
        internal void SendTcpMsg(string msg)
        {
            lock (SendLock)
            {
                try
                {
                    if (m_clientSock != null)
                    {
                        byte[] bytes;
                        byte[] data;
                        bytes = m_encoding.GetBytes(msg);
                        data = new byte[bytes.Length + 2];
                        data[0] = STX;
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            data[i + 1] = bytes[i];
                        }
                        data[data.Length - 1] = ETX;
                        m_clientSock.Send(data);
                    }
                }
                catch (Exception e)
                {
                    LogUtil.Log("TspStub Send Error: " + e.Message);
                    // Clearing the socket stops later sends from failing again; sending resumes
                    // once OnAcceptSocket accepts a new client.
                    m_clientSock = null;
                }
            }
        }

        /// <summary>
        /// Parses one TCP frame: the first non-empty CRLF-separated line is the command, such as
        /// "[Dial]", and the following lines are name=value pairs. A known command is run on the
        /// device and answered with [ACK] or [NACK]; an unknown command gets no reply.
        /// </summary>
        internal void OnReceiveTspCommand(string msg)
        {
            // Locking the instance runs commands one at a time, even if frames arrive on
            // overlapping callbacks.
            lock (this)
            {
                try
                {
                    StringCollection strings = new StringCollection();
                    int ndx = msg.IndexOf("\r\n");
                    int strt = 0;
                    // Example: "[Dial]\r\nNumber=123\r\nCall=5\r\n" yields "[Dial]", "Number=123"
                    // and "Call=5". The final CRLF is consumed by the loop, so nothing is left for
                    // the remainder check below.
                    while ((ndx > 0) && (ndx < (msg.Length - 1)))
                    {
                        string part = msg.Substring(strt, ndx - strt);
                        // Skips the two CRLF characters; empty parts from consecutive CRLFs are
                        // dropped below.
                        strt = ndx + 2;
                        if (strt < (msg.Length - 1))
                        {
                            ndx = msg.IndexOf("\r\n", strt);
                        }
                        else
                        {
                            ndx = -1;
                        }
                        if (part.Length > 0)
                        {
                            strings.Add(part);
                        }
                    }
                    // Text after the last CRLF, or the whole message when it has no CRLF at all,
                    // becomes the final part.
                    if (msg.Length > strt)
                    {
                        // Add the rest of the message
                        string part = msg.Substring(strt);
                        if (part.Length > 0)
                        {
                            strings.Add(part);
                        }
                    }
                    if (strings.Count > 0)
                    {
                        // Retrieve the command 
                        string strCmd = strings[0];
                        int code = 0;
                        int errCode = 0;
                        LogUtil.Log("ReceiveTspCommand: {0}", strCmd);
                        NameValueCollection args = new NameValueCollection();
                        // Lines without '=', or with '=' first, are ignored; the value is
                        // everything after the first '='.
                        for (int i = 1; i < strings.Count; i++)
                        {
                            ndx = strings[i].IndexOf('=');
                            if (ndx > 0)
                            {
                                string argname = strings[i].Substring(0, ndx);
                                string argval;
                                if (ndx < (strings[i].Length))
                                {
                                    ndx++;
                                    argval = strings[i].Substring(ndx);
                                    // Numbers are cut down to DIALPAD characters, so "9,12-34"
                                    // reaches the device as "91234".
                                    if (String.Compare(argname, TSP_NUMBER, true) == 0)
                                    {
                                        StringBuilder sb = new StringBuilder();
                                        for (int j = 0; j < argval.Length; j++)
                                        {
                                            if (DIALPAD.IndexOf(argval[j]) >= 0)
                                            {
                                                sb.Append(argval[j]);
                                            }
                                        }
                                        argval = sb.ToString();
                                    }
                                    args.Add(argname, argval);
                                }
                            }
                        }
                        // The command name is compared case-insensitively with TspCommandStrings,
                        // and the index of the match is cast to TspCommands.
                        TspCommands cmd = TspCommands.None;
                        for (int i = 0; i < TspCommandStrings.Length; i++)
                        {
                            if (String.Compare(strCmd, TspCommandStrings[i], true) == 0)
                            {
                                cmd = (TspCommands)i;
                                break;
                            }
                        }
                        if (cmd != TspCommands.None)
                        {
                            string number = null;
                            int call = 0;
                            bool ignoreDropComplete = false;
                            if (args[TSP_NUMBER] != null)
                            {
                                number = args[TSP_NUMBER];
                            }
                            if (args[TSP_CALL] != null)
                            {
                                // A missing or non-numeric Call value leaves call at 0.
                                int.TryParse(args[TSP_CALL], out call);
                            }
                            // An ignored DROP is still answered with [ACK] and ID 0, and a
                            // [LineReply] with ID 0 and ERROR 0 then follows, so the client sees
                            // the command as done.
                            if ((cmd == TspCommands.Drop) && m_ignoreDrop)
                            {
                                LogUtil.Log("TspStub.OnReceiveTspCommand:  Ignore drop");
                                strCmd = TSP_ACK;
                                errCode = 0;
                                code = 0;
                                ignoreDropComplete = true;
                            }
                            else
                            {
                                // A non-negative result is the ID returned in the [ACK]. A
                                // negative result is sent as ERROR in a [NACK] with ID 0, so -3
                                // gives "[NACK]\r\nERROR=-3\r\nID=0\r\n".
                                code = m_device.ProcessTspCommand(cmd, call, number);
                                if (code >= 0)
                                {
                                    strCmd = TSP_ACK;
                                    errCode = 0;
                                }
                                else
                                {
                                    strCmd = TSP_NACK;
                                    errCode = code;
                                    code = 0;
                                }
                            }
                            SendResponse(strCmd, code, errCode);
                            // The reply is sent after the ACK, so the client gets the
                            // acknowledgement before the completion.
                            if (ignoreDropComplete)
                            {
                                OnTspReply(new CallReplyArgs(code, 0));
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    LogUtil.Log("OnReceiveTspCommand Error: {0}", e.Message);
                    LogUtil.Log(e.StackTrace);
                }
            }
        }
    }
}
