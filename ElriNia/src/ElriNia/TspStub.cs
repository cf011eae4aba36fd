/*
 * Connects a telephony device to a local TSP client over two loopback channels that share one port
 * number. On the UDP socket, STX/ETX-framed ASCII commands (DIAL, DROP, OPEN, PING, CLOSE) are
 * read and acted on, and line status strings are sent back by UDP to the port one higher. On the
 * TCP listener, one client at a time sends framed INI-style commands, which are parsed, passed to
 * the device's ProcessTspCommand and answered with [ACK] or [NACK]. Call state, call info and
 * reply events from the device, or from the monitor when one is given, are pushed to that TCP
 * client. Each non-idle call is also tracked, so that Stop can report it as Idle before closing
 * the listener.
 */
using System;
using System.Text;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TorvoTix.UdpEvent;

namespace ElriNia
{
	/// <summary>
	/// TSP Stub to attach ACDOnDev to a real telephone device.
	/// </summary>
	public class TspStub : MarshalByRefObject
	{
		#region Declarations
		// Constants
		public const int DefaultPort = 972;

		/// <summary>
		/// Receive state for the single TCP connection. PartMsg carries the decoded text of a frame
		/// whose ETX byte has not arrived yet, so it can be completed by the next read.
		/// </summary>
		public class TcpStateObject 
		{
			// Client  socket.
			public Socket WorkSocket = null;
			// Size of receive buffer.
			public const int BufferSize = 1024;
			
			// Receive buffer.
			public byte[] Buffer = new byte[BufferSize];
			// Message string
			public string PartMsg = string.Empty;
		}

        /// <summary>
        /// A command's position in this array is cast directly to TspCommands in
        /// OnReceiveTspCommand, so entries must stay in the enum's order.
        /// </summary>
        static string[] TspCommandStrings = new string[] {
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

		// Code Constants
		private const byte STX = 0x01;
		private const byte ETX = 0x02;

		private const string DIAL		= "DIAL";
		private const string DROP		= "DROP";
		private const string PING		= "PING";
		private const string OPEN		= "OPEN";
		private const string CLOSE		= "CLOSE";

		private const string STATUS_PROCEEDING		= "PROCEEDING";
		private const string STATUS_OFFERING		= "OFFERING";
		private const string STATUS_CONNECTED		= "CONNECTED";
		private const string STATUS_DISCONNECTED	= "DISCONNECTED";
		private const string STATUS_DIALTONE		= "DT";
		private const string STATUS_BUSY			= "BUSY";
		private const string STATUS_IDLE			= "IDLE";
		private const string STATUS_FAIL			= "FAIL";

		internal const string DIALPAD = "0123456789*#";

		private const string	TSP_ACK		= "[ACK]";
		private const string	TSP_NACK	= "[NACK]";
		private const string	TSP_REPLY	= "[LineReply]";

		private const string	TSP_ID		= "ID";
		private const string	TSP_ERROR	= "ERROR";
		private const string	TSP_NUMBER	= "Number";
		private const string	TSP_CALL	= "Call";
		// Instance variables
		internal int m_localPort;
		/// <summary>
		/// Port that UDP status replies are sent to; it is always m_localPort + 1, so the defaults
		/// are 972 in and 973 out.
		/// </summary>
		internal int m_tspPort;

		internal string m_dialedNumber = string.Empty;
		internal SelteLioDevice m_device;
		internal CtiEventMonitor m_monitor;
		/// <summary>
		/// Shared by SendMsg and SendTcpMsg, so a UDP send and a TCP send never run at the same
		/// time.
		/// </summary>
		internal object SendLock = new object();
		internal Thread m_threadRcv;
		internal System.Threading.Timer m_tmrPing;
		internal UdpClient m_sock;
		internal TcpListener m_tcpSock;
		internal Socket m_clientSock;
		/// <summary>
		/// Time of the last dial the device accepted. PingProc and PerformDrop both use a 3-second
		/// window after it; MinValue keeps that window closed until the first dial.
		/// </summary>
		internal DateTime m_dialSent = DateTime.MinValue;
		/// <summary>
		/// Only used to log a status when it differs from the previous ping's status.
		/// </summary>
		internal string m_prevState = string.Empty;
		internal bool m_ignoreDrop = false;
		/// <summary>
		/// Code page 0 selects the platform's default encoding. It is used for both decoding and
		/// encoding on the TCP channel, while the UDP channel always uses ASCII.
		/// </summary>
		internal Encoding m_encoding = Encoding.GetEncoding(0);
		/// <summary>
		/// Holds at most one descriptor per call handle, and only for calls that are not Idle; the
		/// event handlers below keep it that way.
		/// </summary>
		internal CallDescriptorList m_callList = new CallDescriptorList();
		#endregion

		#region Construction
		/// <summary>
		/// Construct shell
		/// </summary>
		public TspStub(SelteLioDevice dev)
		{
			Init(dev, null, DefaultPort);
		}
		public TspStub(SelteLioDevice dev, int port)
		{
			Init(dev, null, port);
		}

		public TspStub(SelteLioDevice dev, CtiEventMonitor listener, int port)
		{
			Init(dev, listener, port);
		}
		/// <summary>
		/// Runs Stop, then unsubscribes from whichever source Init chose, either the device or the
		/// monitor. Exceptions are swallowed because nothing can handle them in a finalizer.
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
			catch {}

		}

		public void Init(SelteLioDevice dev, CtiEventMonitor listener, int port)
		{
            m_device = dev;
			m_monitor = listener;
			// Zero or negative ports fall back to 972, which makes the reply port 973.
			if (port <= 0) port = DefaultPort;
			m_localPort = port;
			m_tspPort = m_localPort + 1;
			m_threadRcv = null;
			m_tmrPing = null;
			m_sock = null;
			m_tcpSock = null;
			m_clientSock = null;
			// Without a monitor, the device's own TSP events are used, so dev must not be null in
			// that case. With a monitor, RemoveCall is also subscribed.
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
			LogUtil.Log("TspStub.Init with encoding {0}:{1} Windows CP={2}", m_encoding.CodePage, m_encoding.EncodingName, m_encoding.WindowsCodePage);
		}

		/// <summary>
		/// When the monitor drops a call that is still tracked, an Idle copy is sent through
		/// OnTspCallState. That tells the TCP client the call ended and removes the call from
		/// m_callList.
		/// </summary>
		void OnTspRemoveCall(int callHandle)
		{
			CallDescriptor desc = m_callList.Find(callHandle);
			if (desc != null)
			{
				LogUtil.Log("TspStub.OnRemoveCall:  For Call State Idle for call {0}", desc);
				// A clone is changed so that the descriptor held in the list is not altered before
				// it is looked up and removed.
				desc = desc.Clone() as CallDescriptor;
				desc.State = CallStates.Idle;
				OnTspCallState(desc);
			}
		}

		void OnTspReply(CallReplyArgs args)
		{
			SendTspReply(args.CallHandle, args.Status);
		}
		/// <summary>
		/// The client is told first; then any entry with the same handle is replaced, or removed
		/// for good when the new state is Idle.
		/// </summary>
		void OnTspCallState(CallDescriptor callDesc)
		{
			SendTspCallState(callDesc);
			CallDescriptor oldDesc = m_callList.Find(callDesc.Handle);
			if (oldDesc != null)
			{
				m_callList.Remove(oldDesc);
			}
			if (callDesc.State != CallStates.Idle)
			{
				m_callList.Add(callDesc);
			}
		}

		/// <summary>
		/// Follows the same replace-or-remove rule as OnTspCallState, but sends a [CallInfo]
		/// message instead of a [CallState] message.
		/// </summary>
		void OnTspCallInfo(CallInfoArgs args)
		{
			SendTspCallInfo(args);
			CallDescriptor oldDesc = m_callList.Find(args.Descriptor.Handle);
			if (oldDesc != null)
			{
				m_callList.Remove(oldDesc);
			}
			if (args.Descriptor.State != CallStates.Idle)
			{
				m_callList.Add(args.Descriptor);
			}
		}
		#endregion

		#region Properties
		public int LocalPort
		{
			get
			{
				return m_localPort;
			}
			set
			{
				// Setting the same port does nothing. A new port also moves the reply port, and a
				// restart happens only when m_threadRcv is set.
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
		public bool IgnoreDrop
		{
			get
			{
				return m_ignoreDrop;
			}
			set
			{
				m_ignoreDrop = value;
			}
		}
		#endregion
		#region Implementation
		/// <summary>
		/// Start receiving.  Reinitialize object.
		/// </summary>
		public bool Start()
		{
			bool res = false;
			try
			{
				// UDP and TCP can bind the same port number because they are different protocols.
				// Both bind to loopback only, so only local processes can connect.
				m_sock  = new UdpClient(new IPEndPoint(IPAddress.Loopback, m_localPort));
				m_tcpSock = new TcpListener(IPAddress.Loopback, m_localPort);
				LogUtil.Log("TspStub Read Thread Started");
				m_tcpSock.Start();
				// The UDP receive starts with an empty string as its state. That string is the
				// partial-frame text that OnUdpReceive passes on from one datagram to the next.
				m_sock.BeginReceive(new AsyncCallback(OnUdpReceive), string.Empty);
				m_tcpSock.BeginAcceptSocket(new AsyncCallback(OnAcceptSocket), string.Empty);
				res = true;
			}
			catch (Exception xcp)
			{
				LogUtil.Log("TspStub.Start error: " + xcp.Message);
				res = false;
			}
			return res;
		}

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
					m_tmrPing.Change(Timeout.Infinite, Timeout.Infinite);
					m_tmrPing.Dispose();
					m_tmrPing = null;
				}

				if (m_sock != null)
				{
					m_sock.Close();
					m_sock = null;
				}

				if (m_tcpSock != null)
				{			
					// Before the listener stops, every tracked call is reported as Idle while the
					// TCP client may still be connected. Each entry is removed before
					// OnTspCallState runs, so that handler finds nothing to replace and does not
					// re-add the Idle copy, and the loop ends.
					while (m_callList.Count > 0)
					{
						CallDescriptor desc = m_callList[0].Clone() as CallDescriptor;
						m_callList.RemoveAt(0);
						desc.State = CallStates.Idle;
						OnTspCallState(desc);
					}
					m_tcpSock.Stop();
					m_tcpSock = null;
				}
			}
			catch (Exception xcp)
			{
				LogUtil.Log("TspStub.Stop error: " + xcp.Message);
			}
		}
        public void CallInfoChanged(CallDescriptor call, CallInfoStates state)
        {
        }
		public void CallStateChanged(CallDescriptor call)
		{
			string status = null;
			// Hidden, conference, consult and invalid calls get no status. Inbound and outbound
			// calls are then mapped separately.
			if (call.IsHidden || call.IsConferenceCall || call.IsConsultCall || !call.IsValid)
			{
			}
			else if (call.Inbound)
			{
				switch (call.State)
				{
					case CallStates.Offering:
						status = STATUS_OFFERING;
						break;

					case CallStates.Connected:
						status = STATUS_CONNECTED;
						break;

					case CallStates.Disconnected:
						status = STATUS_DISCONNECTED;
						break;

					case CallStates.Idle:
						status = STATUS_IDLE;
						break;
				}
			}
			else
			{
				string resetDial = null;
				string calledAddress = "DEST";
				if (m_dialedNumber.Length > 0)
				{
					calledAddress = m_dialedNumber;
				}
				// For a call with a trunk (Trunk > 0), CalledID only has to end with the dialed
				// number, for example "95551234" matches "5551234". Without a trunk, the two must
				// be equal. When no number is stored, the placeholder "DEST" is matched instead.
				if (call.CalledID != null &&
					((call.CalledID.EndsWith(calledAddress) && call.Trunk > 0) ||
					(call.CalledID.Equals(calledAddress) && call.Trunk <= 0)))
				{
					switch (call.State)
					{
						case CallStates.Ringback:
						case CallStates.Proceeding:
							status = STATUS_PROCEEDING;
							break;

						case CallStates.Connected:
							status = STATUS_CONNECTED;
							break;

						case CallStates.Busy:
							status = STATUS_BUSY;
							break;

						case CallStates.Disconnected:
							status = STATUS_DISCONNECTED;
							resetDial = calledAddress;
							break;

						case CallStates.Idle:
							status = STATUS_IDLE;
							resetDial = calledAddress;
							break;
					}
				}
				// Once a matching outbound call reaches Disconnected or Idle, the stored dialed
				// number is cleared, so later calls are not matched against it.
				if (resetDial != null)
				{
					m_dialedNumber = string.Empty;
				}
			}
		}

		protected virtual void OnAcceptSocket(IAsyncResult ar)
		{
			try
			{
				Socket clientSocket = m_tcpSock.EndAcceptSocket(ar);
				TcpStateObject stateObj = new TcpStateObject();
				stateObj.WorkSocket = clientSocket;
				// The newest connection replaces m_clientSock. No new accept is issued here, so
				// another client can only connect after this one closes or fails in OnTcpReceive.
				m_clientSock = clientSocket;
				clientSocket.BeginReceive(stateObj.Buffer,0,TcpStateObject.BufferSize,SocketFlags.None, new AsyncCallback(OnTcpReceive), stateObj);
			}
			catch (Exception xcp)
			{
				LogUtil.Log("TspStub.OnAcceptTcpClient Error: {0}", xcp.Message);
			}
		}

		protected virtual void OnTcpReceive(IAsyncResult ar)
		{
			Socket clientSock = null;
			try
			{
				TcpStateObject stateObj = ar.AsyncState as TcpStateObject;
				if (stateObj == null)
				{
					LogUtil.Log("TspStub.OnTcpReceive TcpStateObject is null");
					return;
				}
				clientSock = stateObj.WorkSocket;
				if (clientSock == null)
				{
					LogUtil.Log("TspStub.OnTcpReceive WorkSocket is null");
					return;
				}
				string receivedMsg = string.Empty;
				int cc = clientSock.EndReceive(ar);
				int end,start=0;
				if (cc > 0)
				{ // There is some data to parse
					end = cc;
					// When a partial frame is pending, bytes from index 0 continue it. Otherwise
					// start is set to end, so bytes before the first STX are not kept as a tail.
					if (stateObj.PartMsg.Length > 0)
					{
						start = 0;
						receivedMsg = stateObj.PartMsg;
						stateObj.PartMsg = string.Empty;
					}
					else
					{
						start = end;
					}
					for (int i = 0; i < end; i++)
					{
						if (stateObj.Buffer[i] == STX)
						{
							start = i+1;
						}
						else if (stateObj.Buffer[i] == ETX)
						{
							// Each ETX ends a frame, and the frame is dispatched. For example,
							// read one "STX[Dial]\r\nNum" leaves PartMsg "[Dial]\r\nNum"; read two
							// "ber=12\r\nETX" is appended to it, giving "[Dial]\r\nNumber=12\r\n".
							string s = m_encoding.GetString(stateObj.Buffer, start, i-start);
	 						receivedMsg += s;
							OnReceiveTspCommand(receivedMsg);
							receivedMsg = string.Empty;
							start = end;
						}
					}
					
					// Bytes after the last STX with no ETX yet become PartMsg for the next read.
					if (start < end)
					{
						receivedMsg = m_encoding.GetString(stateObj.Buffer,start, end-start);
					}
					stateObj.PartMsg = receivedMsg;
					clientSock.BeginReceive(stateObj.Buffer,0,TcpStateObject.BufferSize,SocketFlags.None, new AsyncCallback(OnTcpReceive), stateObj);
				}
				else
				{
					// A zero-byte read means the peer closed the connection. The socket is closed
					// and a new accept is armed, but m_clientSock still points at the closed
					// socket until a send fails and clears it.
					LogUtil.Log("TspStub.OnTcpReceive:  Closing client connection and begin accept new connection");
					if (clientSock != null)
					{
						clientSock.Close();
					}
					if (m_tcpSock != null)
					{
						m_tcpSock.BeginAcceptSocket(new AsyncCallback(OnAcceptSocket), string.Empty);
					}
				}
			}
			catch (Exception xcp)
			{
				LogUtil.Log("TspStub.OnTcpReceive Error: {0}", xcp.Message);
				if (clientSock != null)
				{
					clientSock.Close();
				}
				if (m_tcpSock != null)
				{
					try
					{
						m_tcpSock.BeginAcceptSocket(new AsyncCallback(OnAcceptSocket), string.Empty);
					}
					catch (Exception xcp2)
					{
						LogUtil.Log("TspStub.OnTcpReceive:  Unable to begin accept socket: {0}", xcp2.Message);
					}
				}
			}
		}

		protected virtual void OnUdpReceive(IAsyncResult ar)
		{
			try
			{
				// This endpoint is only a placeholder; EndReceive overwrites it with the sender's
				// address.
				IPEndPoint remoteEP = new IPEndPoint(IPAddress.Loopback, 26355);
				byte[] buf;
				string receivedMsg = ar.AsyncState as string;
				string cmd;
				int end, start = 0;

				buf = m_sock.EndReceive(ar, ref remoteEP);
                if (buf != null && buf.Length > 0)
				{ // There is some data to parse
					end = buf.Length;
					if (receivedMsg.Length > 0)
					{
						start = 0;
					}
					else
					{
						start = end;
					}
					for (int i = 0; i < end; i++)
					{
						if (buf[i] == STX)
						{
							start = i+1;
						}
						else if (buf[i] == ETX)
						{
							string s = Encoding.ASCII.GetString(buf, start, i-start);
	 						receivedMsg += s;
							cmd = receivedMsg.ToUpper();
							if (cmd.StartsWith(DIAL))
							{
								LogUtil.Log("[TspStub] " + receivedMsg);
								// Substring(5) skips "DIAL" and one separator character, so "DIAL
								// 5551234" dials "5551234". The original text is used, not the
								// upper-cased copy, so the case of the number is kept.
								PerformDial(receivedMsg.Length > 5 ? receivedMsg.Substring(5) : string.Empty);
							}
							else if (cmd.StartsWith(DROP))
							{
								LogUtil.Log("[TspStub] DROP");
								// PerformDrop runs on this callback and may poll for up to 3
								// seconds. The next UDP receive is not started until it returns.
								PerformDrop(null);
							}
							else if (cmd.StartsWith(OPEN))
							{
								LogUtil.Log("[TspStub] OPEN");
								// OPEN and PING both queue PingProc on the thread pool, which
								// replies with the current line status.
								ThreadPool.QueueUserWorkItem(new WaitCallback(PingProc), string.Empty);
							}
							else if (cmd.StartsWith(PING))
								ThreadPool.QueueUserWorkItem(new WaitCallback(PingProc), string.Empty);
							else if (cmd.StartsWith(CLOSE))
							{
								LogUtil.Log("[TspStub] CLOSE");
							}
							else
							{
								LogUtil.Log(receivedMsg);
							}
							receivedMsg = string.Empty;
							start = end;
						}
					}
					
					if (start < end)
					{
						receivedMsg = Encoding.ASCII.GetString(buf, start, end-start);
					}
					m_sock.BeginReceive(new AsyncCallback(OnUdpReceive), receivedMsg);
				}
				else
				{
					// An empty datagram keeps the same partial text and simply waits for the next
					// one.
					m_sock.BeginReceive(new AsyncCallback(OnUdpReceive), ar.AsyncState);
				}
			}
			catch (Exception xcp)
			{
				LogUtil.Log("TspStub.OnUdpReceive Error: {0}", xcp.Message);
				// Receiving goes on after any error other than the socket having been closed.
				if ((m_sock != null) && !(xcp is ObjectDisposedException))
				{
					try
					{
						m_sock.BeginReceive(new AsyncCallback(OnUdpReceive), string.Empty);
					}
					catch (Exception xcp2)
					{
						LogUtil.Log("TspStub.OnUdpReceive: Unable to begin receive: {0}", xcp2.Message);
					}
				}
			}
		}

		protected virtual void ReadProc()
		{
			// Calls Start on the listener again and again, logging any failure; only a
			// ThreadAbortException ends the loop.
			for ( ; ; )
			{
				try
				{
					m_tcpSock.Start();
				}
				catch (ThreadAbortException xcp)
				{
					LogUtil.Log("TspStub Receive Abort " + xcp.Message );
					return;
				}
				catch (Exception xcp)
				{
					LogUtil.Log("TspStub Receive Failure: " + xcp.Message);
				}
			}
		}

		protected virtual void PingProc(object state)
		{
			try
			{
				string status = STATUS_IDLE;

				// A non-null ActiveCall means CONNECTED. Otherwise the state of CurrentCall is
				// mapped, and any other state, or no call at all, stays IDLE.
				if (m_device.ActiveCall == null) 
				{
					CallDescriptor call = m_device.CurrentCall;
						
					if(call != null)
					{
						switch (call.State)
						{
							case CallStates.Offering:
								status = STATUS_OFFERING;
								break;

							case CallStates.Ringback:
							case CallStates.Proceeding:
								status = STATUS_PROCEEDING;
								break;

							case CallStates.Disconnected:
								status = STATUS_DISCONNECTED;
								break;

							case CallStates.Busy:
								status = STATUS_BUSY;
								break;

							case CallStates.Dialtone:
							case CallStates.Dialing:
								status = STATUS_DIALTONE;
								break;
							default:
								break;
						}
					}
				}
				// Active call.  
				else
				{
					status = STATUS_CONNECTED;
				}

				// If previous state is dialing, report it as dialtone
				if (status.Equals(STATUS_IDLE))
				{
					// For up to 3 seconds after a dial, an IDLE result is reported as DT instead.
					// This covers the gap before the device reports the new call.
					TimeSpan ts = DateTime.Now.Subtract(m_dialSent);
					if (ts.TotalSeconds < 3)
					{
						status = STATUS_DIALTONE;
					}
				}
				if (!status.Equals(m_prevState))
				{
					LogUtil.Log("[TspStub] State Change: " + status);
					m_prevState = status;
				}

				// The status is sent on every ping, even when it has not changed.
				SendMsg(status);
			}
			catch (Exception xcp)
			{
				LogUtil.Log("TspStub Ping Error: " + xcp.Message);
			}
		}

		internal void SendMsg(string msg)
		{
            lock (SendLock)
            {
                try
                {
                    if (m_sock != null)
                    {
                        // If no UDP socket exists, after Stop or before Start, the message is
                        // dropped without an error. Characters outside ASCII would be replaced
                        // during encoding.
                        byte[] bmsg = Encoding.ASCII.GetBytes(msg);
                        byte[] buf;
                        buf = new byte[bmsg.Length + 2];
                        buf[0] = STX;
                        for (int i = 0; i < bmsg.Length; i++)
                        {
                            buf[i + 1] = bmsg[i];
                        }
                        buf[buf.Length - 1] = ETX;
                        // The datagram is always sent to the loopback reply port, no matter which
                        // address sent the request.
                        m_sock.Send(buf, buf.Length, "127.0.0.1", m_tspPort);
                    }
                }
                catch (Exception xcp)
                {
                    LogUtil.Log("TspStub Send Error: " + xcp.Message);
                }
            }
		}

		private void PerformDial(object state)
		{
			try
			{
				string dialStr = state.ToString();
				// An empty number does nothing. The device is only asked to dial when its feature
				// mask includes Dial, and only then is m_dialSent updated.
				if (dialStr.Length == 0)
					return;

				if ((m_device.FeatureMask & TelephonyFeatures.Dial ) != 0)
				{
					if (dialStr.Length > 0)
					{
						m_device.dial(dialStr);
						m_dialSent = DateTime.Now;
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private void PerformDrop(object state)
		{
			try
			{
				// While IgnoreDrop is set, a UDP DROP has no effect, just like a TCP [Drop].
				if (m_ignoreDrop)
				{
					LogUtil.Log("[TspStub] Ignore DROP Command");
					return;
				}

				if ((m_device.FeatureMask & TelephonyFeatures.Drop) != 0)
				{
					m_device.drop();
				}
				else
				{
					// If Drop is not available yet, the mask is polled every 100 ms until 3
					// seconds after the last dial, and the call is dropped as soon as Drop
					// appears. With no recent dial, the loop never runs.
					for(TimeSpan ts = DateTime.Now.Subtract(m_dialSent);ts.TotalMilliseconds < 3000;Thread.Sleep(100),ts = DateTime.Now.Subtract(m_dialSent))
					{
						if ((m_device.FeatureMask & TelephonyFeatures.Drop) != 0)
						{
							m_device.drop();
							break;
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		internal void SendTspCallInfo(CallInfoArgs args)
		{
			System.Text.StringBuilder sb = new StringBuilder();
			string msg = string.Empty;

			try
			{
				// Produces "[CallInfo]\r\nInfoState=<flags as int>\r\n" followed by the
				// descriptor's INI text.
				sb.Append("[CallInfo]\r\n");
				sb.Append("InfoState=");
				sb.Append(Convert.ToInt32(args.States).ToString());
				sb.Append("\r\n");
				sb.Append(args.Descriptor.ToIniString(false));
				msg = sb.ToString();
				LogUtil.Log("TspStub.SendTspCallInfo {0} for {1}", args.States, args.Descriptor);
				SendTcpMsg(msg);
			}
			catch (Exception xcp)
			{
				LogUtil.Log("TspStub.SendCallInfo Error: {0}", xcp.Message);
			}
		}

		internal void SendTspCallState(CallDescriptor call)
		{
			System.Text.StringBuilder sb = new StringBuilder();
			string msg = string.Empty;
			try
			{
				sb.Append("[CallState]\r\n");
				sb.Append(call.ToIniString(false));
				msg = sb.ToString();
				LogUtil.Log("TspStub.SendTspCallState for {0}", call);
				SendTcpMsg(msg);
			}
			catch (Exception xcp)
			{
				LogUtil.Log("TspStub.SendCallState Error: {0}", xcp.Message);
			}
		}
		
		internal void SendTspReply(int reqId, int result)
		{
			SendResponse(TSP_REPLY, reqId, result);
		}
		internal void SendResponse(string cmd, int reqId, int result)
		{
			System.Text.StringBuilder sb = new StringBuilder();
			string msg = string.Empty;

			// Produces "<cmd>\r\nERROR=<result>\r\nID=<reqId>\r\n", for example
			// "[ACK]\r\nERROR=0\r\nID=17\r\n".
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

		internal void SendTcpMsg(string msg)
		{
            lock (SendLock)
            {
                try
                {
                    // With no client connected, messages are dropped. Framing is the same as on
                    // the UDP side, but the text is encoded with m_encoding.
                    if (m_clientSock != null)
                    {
                        if (LogUtil.Verbose) LogUtil.Log("Send to TSP: " + msg);
                        byte[] bmsg = m_encoding.GetBytes(msg);
                        byte[] buf;
                        buf = new byte[bmsg.Length + 2];
                        buf[0] = STX;
                        for (int i = 0; i < bmsg.Length; i++)
                        {
                            buf[i + 1] = bmsg[i];
                        }
                        buf[buf.Length - 1] = ETX;
                        m_clientSock.Send(buf);
                    }
                }
                catch (Exception xcp)
                {
                    LogUtil.Log("TspStub Send Error: " + xcp.Message);
                    // After a failed send the client is forgotten, so later messages are skipped
                    // until a new connection is accepted.
                    m_clientSock = null;
                }
            }
		}

		internal void OnReceiveTspCommand(string msg)
		{
            // Serializes command handling, because several TCP frames can be dispatched one after
            // another from receive callbacks.
            lock (this)
            {
                try
                {
                    StringCollection lines = new StringCollection();
                    int iPos = msg.IndexOf("\r\n");
                    int lastPos = 0;
                    // Splits the message on CRLF and drops empty lines; any text after the last
                    // CRLF is added by the block below.
                    while (iPos > 0 && iPos < msg.Length - 1)
                    {
                        string line = msg.Substring(lastPos, iPos - lastPos);
                        lastPos = iPos + 2;
                        if (lastPos < msg.Length - 1)
                        {
                            iPos = msg.IndexOf("\r\n", lastPos);
                        }
                        else
                        {
                            iPos = -1;
                        }
                        if (line.Length > 0)
                        {
                            lines.Add(line);
                        }
                    }
                    if (msg.Length > lastPos)
                    {
                        string line = msg.Substring(lastPos);
                        if (line.Length > 0)
                        {
                            lines.Add(line);
                        }
                    }
                    if (lines.Count > 0)
                    {
                        string cmd = lines[0];
                        int res = 0;
                        LogUtil.Log("ReceiveTspCommand: {0}", cmd);
                        NameValueCollection parms = new NameValueCollection();
                        for (int i = 1; i < lines.Count; i++)
                        {
                            // Only the first '=' separates key from value, so values may contain
                            // '='. Lines with no key, or with no '=', are ignored.
                            iPos = lines[i].IndexOf('=');
                            if (iPos > 0)
                            {
                                string key = lines[i].Substring(0, iPos);
                                if (iPos < lines[i].Length)
                                {
                                    iPos++;
                                    string val = lines[i].Substring(iPos);
                                    // Keys are compared without regard to case. Number values keep
                                    // only dial-pad characters, so "+1 (555) 123-4567" becomes
                                    // "15551234567".
                                    if (string.Compare(key, TSP_NUMBER, true) == 0)
                                    { // fixup phone number.  Remove non-dialpad chars
                                        System.Text.StringBuilder sb = new StringBuilder();
                                        for (int j = 0; j < val.Length; j++)
                                        {
                                            if (TspStub.DIALPAD.IndexOf(val[j]) >= 0)
                                            {
                                                sb.Append(val[j]);
                                            }
                                        }
                                        val = sb.ToString();
                                    }
                                    // NameValueCollection lookups ignore case by default. A
                                    // repeated key returns its values joined by commas.
                                    parms.Add(key, val);
                                }
                            }
                        }
                        // Command Handling
                        TspCommands tspCommand = TspCommands.None;
                        // The first line is matched against TspCommandStrings without regard to
                        // case. A command that is not found gets no response at all.
                        for (int i = 0; i < TspCommandStrings.Length; i++)
                        {
                            if (string.Compare(cmd, TspCommandStrings[i], true) == 0)
                            {
                                tspCommand = (TspCommands)i;
                                break;
                            }
                        }
                        if (tspCommand != TspCommands.None)
                        {
                            string number = null;
                            int handle = 0;
                            bool faked = false;
                            int reqId;
                            int err;
                            if (parms[TSP_NUMBER] != null)
                            {
                                number = parms[TSP_NUMBER];
                            }
                            // A missing or non-numeric Call value leaves handle at 0.
                            if (parms[TSP_CALL] != null)
                                int.TryParse(parms[TSP_CALL], out handle);
                            // While drops are ignored, the client still gets an [ACK] with ID 0,
                            // followed by a reply, so it sees the drop as done.
                            if (tspCommand == TspCommands.Drop && m_ignoreDrop)
                            {
                                LogUtil.Log("TspStub.OnReceiveTspCommand:  Ignore drop");
                                cmd = TSP_ACK;
                                reqId = 0;
                                err = 0;
                                faked = true;
                            }
                            else
                            {
                                // A result of zero or more is the request id, for example 5 gives
                                // "[ACK] ERROR=0 ID=5". A negative result is the error, for
                                // example -3 gives "[NACK] ERROR=-3 ID=0".
                                res = m_device.ProcessTspCommand(tspCommand, handle, number);
                                if (res >= 0)
                                { // error = 0, reqId = returned value
                                    cmd = TSP_ACK;
                                    err = 0;
                                    reqId = res;
                                }
                                else
                                {
                                    cmd = TSP_NACK;
                                    reqId = 0;
                                    err = res;
                                }
                            }

                            // The ACK has to go out before the faked [LineReply], so the client
                            // receives them in request order.
                            SendResponse(cmd, reqId, err);
                            if (faked)
                            { // TScUI means the call is completed on the other end.  Fake the reply.
                                OnTspReply(new CallReplyArgs(reqId, 0));
                            }
                        }
                    }
                }
                catch (Exception xcp)
                {
                    LogUtil.Log("OnReceiveTspCommand Error: {0}", xcp.Message);
                    LogUtil.Log(xcp.StackTrace);
                }
            }
		}
		#endregion
	}
}
