using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Reflection;
using NLog;

using PelraVio.Network.Common;
using PelraVio.Network.TCPIP;

namespace PelraVio.Network.RFW.ReparteeRPC
{
	/// <summary>
	/// Provides access to RPC connections, remote procedure calls, and home for the service functions.
	/// </summary>
	/// <remarks>
	/// This is a partial implementation, as only client side functionality is provided.  Server side
	/// functionality can be developed when and if it is needed.
	/// </remarks>
	public class ReparteeRpc
	{
		/// <summary>
		/// Prototype of a class containing the operations to be performed when the system
		/// receives a particular RPC call from the RPC server.
		/// </summary>
		/// <param name="byteStream">
		/// Bits of information received from the server.
		/// </param>
		/// <returns>
		/// A bytestream containing the results of the operations performed when the call is 
		/// received from the server.
		/// </returns>
		public delegate RpcBytestream RegisteredFunction(RpcBytestream byteStream);

		/// <summary>
		/// A static variable containing the single instance of this class.
		/// </summary>
		static private ReparteeRpc _instance = null;

		/// <summary>
		/// A read only log value from which log messages are written.
		/// </summary>
		private readonly static Logger _log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Client side host object, listens for connections from the RPC server to the client
		/// </summary>
		private AvTCPIPClientHost _host = null;

		/// <summary>
		/// Dictionary of connection identifiers matched with data pertaining to the connection
		/// </summary>
		private Dictionary<RpcConnection, ConnectionData> _connections =
			new Dictionary<RpcConnection, ConnectionData>();

		/// <summary>
		/// Dictionary of registered RPC functions.
		/// </summary>
		private Dictionary<UInt16, RegisteredFunction> _registeredFunctions =
			new Dictionary<UInt16, RegisteredFunction>();

		/// <summary>
		/// Dictionary of connection identifiers matched with a reset event
		/// </summary>
		private Dictionary<AvTCPIPConnection, ManualResetEvent> _identityResponseEvents =
			new Dictionary<AvTCPIPConnection, ManualResetEvent>();

		/// <summary>
		/// Dictionary of last call IDs tied to the current connection
		/// </summary>
		private Dictionary<AvTCPIPConnection, int> _lastCallIds =
			new Dictionary<AvTCPIPConnection, int>();

		/// <summary>
		/// Thread for managing remote functions from the server once the client
		/// has returned from a requested operation.
		/// </summary>
		private Thread _functionThread = null;
		
		/// <summary>
		/// Queue of function packets to be processed
		/// </summary>
		private AvSyncQueue<FunctionPacketData> _functionQueue =
			new AvSyncQueue<FunctionPacketData>();

		/// <summary>
		/// An event relating to the end of the function thread
		/// </summary>
		private AutoResetEvent _endFunctionThreadEvent = new AutoResetEvent(false);

		/// <summary>
		/// Containing the connection relevant data
		/// </summary>
		private class ConnectionData
		{
			/// <summary>
			/// Attribute containing the log
			/// </summary>
			private readonly static Logger _log = LogManager.GetCurrentClassLogger();

			/// <summary>
			/// TCP/IP connection
			/// </summary>
			private AvTCPIPConnection _connection;

			/// <summary>
			/// Usage count on the connection
			/// </summary>
			/// <remarks>
			/// Number of times the connection was opened
			/// </remarks>
			private int _usageCount = 1;

			/// <summary>
			/// Connectiond data constructor
			/// </summary>
			/// <param name="connection">
			/// Connection to hold data for
			/// </param>
			public ConnectionData(AvTCPIPConnection connection)
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
				}
				if (connection == null)
				{
					throw new ArgumentNullException();
				}
				_connection = connection;
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
				}
			} // ConnectionData()

			/// <summary>
			/// Increase the usage count
			/// </summary>
			public void IncrementUsageCount()
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
				}
				lock (this)
				{
					_usageCount++;
				}
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
				}
			} // IncrementUsageCount()

			/// <summary>
			/// Decrement usage count
			/// </summary>
			public void DecrementUsageCount()
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
				}
				lock (this)
				{
					// The count starts at 1 for the open that created the connection. Dropping
					// below zero throws instead of wrapping.
					if (_usageCount > 0)
					{
						_usageCount--;
					}
					else
					{
						throw new ReparteeRPCException("Usage count dropped below zero");
					}
				}
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
				}
			} // DecrementUsageCount()

			/// <summary>
			/// Get the usage count
			/// </summary>
			public int UsageCount
			{
				get
				{
					int usageCount = 0;
					lock (this)
					{
						usageCount = _usageCount;
					}
					return usageCount;
				}
			} // UsageCount

			/// <summary>
			/// Get the connection
			/// </summary>
			public AvTCPIPConnection Connection
			{
				get
				{
					return _connection;
				}
			} // Connection
		} // ConnectionData

		/// <summary>
		/// Data pertaining to an individual function
		/// </summary>
		private class FunctionPacketData
		{
			/// <summary>
			/// Packet to hold data for
			/// </summary>
			private RpcPacket _packet;

			/// <summary>
			/// Connection to hold data for
			/// </summary>
			private AvTCPIPConnection _connection;

			/// <summary>
			/// True if a function return should be sent, false otherwise
			/// </summary>
			private bool _sendReturn;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="packet">
			/// RPC Packet
			/// </param>
			/// <param name="connection">
			/// TCP/IP Connection
			/// </param>
			/// <param name="sendReturn">
			/// True to send return data, false otherwise
			/// </param>
			public FunctionPacketData(RpcPacket packet, AvTCPIPConnection connection, bool sendReturn)
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
				}
				if (packet == null)
				{
					throw new ArgumentNullException();
				}
				if (connection == null)
				{
					throw new ArgumentNullException();
				}
				_packet = packet;
				_connection = connection;
				_sendReturn = sendReturn;
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
				}
			} // FunctionPacketData()

			/// <summary>
			/// Property to provide access to the packet
			/// </summary>
			public RpcPacket Packet
			{
				get
				{
					return _packet;
				}
			} // Packet

			/// <summary>
			/// Property to provide access to the connection
			/// </summary>
			public AvTCPIPConnection Connection
			{
				get
				{
					return _connection;
				}
			} // Connection

			/// <summary>
			/// Property to provide access whether to send a function return
			/// </summary>
			public bool SendReturn
			{
				get
				{
					return _sendReturn;
				}
			} // SendReturn
		} // FunctionPacketData

		/// <summary>
		/// Delegate class representing the event handler methods for the OnServerMessage event.
		/// </summary>
		/// <param name="notifyId">
		/// The ID of the object that is sending the notification.
		/// </param>
		/// <param name="messageEvent">
		/// A value indicating whether the message relates to an event, test step, or a result.
		/// </param>
		/// <param name="messageType">
		/// The specific type of message being sent.
		/// </param>
		/// <param name="messageId">
		/// The instance ID relating to the item.
		/// </param>
		public delegate void ServerMessageDelegate(UInt16 notifyId, UInt16 messageEvent,
			UInt16 messageType, Int32 messageId);

		/// <summary>
		/// Constructor, creates a client side RPC host
		/// </summary>
		private ReparteeRpc()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			try
			{
				_host = new AvTCPIPClientHost(new ReparteeRpcService(this));
				_host.OnException += new AvCommsException.OnExceptionDelegate(OnHostException);
				// The callback function is registered only after the host has started. If the
				// start fails, the constructor throws before anything is registered.
				_host.Start();
			}
			catch (Exception ex)
			{
				// The host reference is cleared so that a failed construction leaves no
				// half-started host behind.
				_host = null;
				throw new ReparteeRPCException("Error starting RPC client host", ex);
			}
			// Register the RPC function for client callbacks
			Register(183, new RegisteredFunction(RpcCallback));
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		} // ReparteeRpc()

		/// <summary>
		/// Provides access to the single instance of this class
		/// </summary>
		public static ReparteeRpc Instance
		{
			get
			{
				// The instance is created on first access. If the constructor throws, _instance
				// stays null and the next access tries again.
				if (_instance == null)
				{
					_instance = new ReparteeRpc();
				}
				return _instance;
			}
		} // Instance

		/// <summary>
		/// Destructor; ends the thread and and stops the host
		/// </summary>
		~ReparteeRpc()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			// The function thread is ended before the host is stopped and released.
			EndFunctionThread();
			if (_host != null)
			{
				_host.OnException -= new AvCommsException.OnExceptionDelegate(OnHostException);
				_host.Stop();
				_host = null;
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		} // ~ReparteeRpc()

		/// <summary>
		/// Open a connection to the RPC server
		/// </summary>
		/// <param name="connection">
		/// The connection being opened
		/// </param>
		/// <param name="serverName">
		/// Server name to connect to
		/// </param>
		/// <param name="serverPort">
		/// Port to connect to
		/// </param>
		public void OpenConnection(ref RpcConnection connection, string serverName, int serverPort)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (serverName == null)
			{
				throw new ArgumentNullException();
			}
			AvTCPIPClientHost.ConnectSpec cs = new AvTCPIPClientHost.ConnectSpec(serverName, serverPort);
			connection = FinishOpenConnection(cs);
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		} // OpenConnection

		/// <summary>
		/// Open a connection to the RPC server
		/// </summary>
		/// <param name="connection">
		/// The connection being opened
		/// </param>
		/// <param name="serverAddress">
		/// IP Address to connect to
		/// </param>
		/// <param name="serverPort">
		/// Port to connect to
		/// </param>
		public void OpenConnection(ref RpcConnection connection, IPAddress serverAddress, int serverPort)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (serverAddress == null)
			{
				throw new ArgumentNullException();
			}
			AvTCPIPClientHost.ConnectSpec cs =
				new AvTCPIPClientHost.ConnectSpec(new IPEndPoint(serverAddress, serverPort));
			connection = FinishOpenConnection(cs);
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		} // OpenConnection

		/// <summary>
		/// Open a connection to the RPC server
		/// </summary>
		/// <param name="connection">
		/// The connection being opened
		/// </param>
		/// <param name="localPort">
		/// Local port to connect to
		/// </param>
		/// <param name="serverAddress">
		/// IP Address to connect to
		/// </param>
		/// <param name="serverPort">
		/// Port to connect to
		/// </param>
		public void OpenConnection(ref RpcConnection connection, int localPort,
			IPAddress serverAddress, int serverPort)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (serverAddress == null)
			{
				throw new ArgumentNullException();
			}
			AvTCPIPClientHost.ConnectSpec cs =
				new AvTCPIPClientHost.ConnectSpec(localPort, new IPEndPoint(serverAddress, serverPort));
			connection = FinishOpenConnection(cs);
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		} // OpenConnection

		/// <summary>
		/// Completes the steps to actually open a connection
		/// </summary>
		/// <param name="connectSpec">
		/// Connection specification for the connection
		/// </param>
		/// <returns>
		/// RPC connection handle
		/// </returns>
		private RpcConnection FinishOpenConnection(AvTCPIPClientHost.ConnectSpec connectSpec)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (connectSpec == null)
			{
				throw new ArgumentNullException();
			}
			// Start the function thread if it hasn't been already
			bool threadStarted = false;
			// At most one function thread exists. threadStarted records whether this call created
			// it, so a failed connect below ends only a thread it started itself and leaves one
			// serving other connections running.
			if (_functionThread == null)
			{
				_functionThread = new Thread(new ThreadStart(FunctionCallThread));
				_functionThread.Start();
				threadStarted = true;
			}
			// An existing connection to the same address and port is shared. Its usage count goes
			// up instead of opening a second socket.
			RpcConnection connection = GetConnectionToServerAt(connectSpec.RemoteEndPoint);
			if (connection == null)
			{
				try
				{
					// The lookup afterwards finds the connection only through the entry that
					// NotifyOnConnect adds to _connections. If no entry was added, null is
					// returned.
					_host.MakeConnection(connectSpec, AvCommsTypes.SynchMode.Synchronous);
					connection = GetConnectionToServerAt(connectSpec.RemoteEndPoint);
				}
				catch (Exception ex)
				{
					if (threadStarted)
					{
						EndFunctionThread();
					}
					throw new ReparteeRPCException("Error making RPC connection to server.", ex);
				}
			}
			else
			{
				ConnectionData connectionData = null;
				lock (_connections)
				{
					connectionData = _connections[connection];
				}
				if (connectionData != null)
				{
					// Each successful open of a shared connection must be matched by one
					// CloseConnection.
					connectionData.IncrementUsageCount();
				}
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
			return connection;
		} // FinishOpenConnection()

		/// <summary>
		/// Close a connection to the RPC server
		/// </summary>
		/// <param name="connection">
		/// The connection being closed
		/// </param>
		public void CloseConnection(RpcConnection connection)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (connection == null)
			{
				throw new ArgumentNullException();
			}
			ReparteeRPCException exception = null;
			if (_connections.ContainsKey(connection))
			{
				ConnectionData connectionData = null;
				lock (_connections)
				{
					connectionData = _connections[connection];
				}
				if (connectionData != null)
				{
					connectionData.DecrementUsageCount();
					// The socket is disconnected only when the last user closes it. With two
					// opens, the first close drops the count from 2 to 1 and leaves the connection
					// up.
					if (connectionData.UsageCount <= 0)
					{
						try
						{
							// On success the entry is left in place here. Only NotifyOnDisconnect
							// removes it when the disconnect completes.
							connectionData.Connection.Disconnect(AvCommsTypes.SynchMode.Synchronous);
						}
						catch (Exception ex)
						{
							// When the disconnect fails the entry is dropped here, so the
							// connection is no longer found or shared.
							lock (_connections)
							{
								_connections.Remove(connection);
							}
							exception = new ReparteeRPCException("Error disconnecting RPC connection", ex);
						}
					}
				}
			}
			// Once no connections remain, the function thread is ended and its queue cleared, even
			// if CloseConnection was given an unknown handle.
			if (_connections.Count == 0)
			{
				// End the thread if it's the last connection
				EndFunctionThread();
			}
			// The disconnect error is raised only after the thread check above, so a failed
			// disconnect still ends the thread when it was the last connection.
			if (exception != null)
			{
				throw exception;
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		} // CloseConnection

		/// <summary>
		/// Ends the function thread
		/// </summary>
		private void EndFunctionThread()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (_functionThread != null)
			{
				DateTime startTime = DateTime.Now;
				// The event is auto-reset, so the thread's own check consumes the signal when it
				// sees it.
				_endFunctionThreadEvent.Set();
				// Make sure the thread is actually stopping
				while (_functionThread.IsAlive)
				{
					// The thread is polled every 10 ms. After 120 seconds without it ending, Abort
					// is attempted on every further pass until the thread is no longer alive.
					Thread.Sleep(10);
					// Wait for 2 minutes
					if ((DateTime.Now - startTime).TotalSeconds > 120)
					{
						try
						{
							_functionThread.Abort();
						}
						catch
						{
							throw new ReparteeRPCException("Unable to end function thread");
						}
					}
				}
				_functionThread = null;
				// The queue is emptied only after the thread has stopped. Calls still waiting are
				// discarded rather than picked up by a later thread.
				_functionQueue.Clear();
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		} // EndFunctionThread()

		/// <summary>
		/// Receive notification from the connection at which time we get identity information
		/// </summary>
		/// <param name="connection">
		/// The TCP/IP-based connection being opened.
		/// </param>
		public void NotifyOnConnect(AvTCPIPConnection connection)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (connection == null)
			{
				throw new ArgumentNullException();
			}
			ReparteeRPCException exception = null;
			RpcConnection rpcConnection = new RpcConnection();
			lock (_connections)
			{
				// A new handle is added for every TCP connection reported. The entry exists before
				// the identify exchange and is removed again if that exchange fails.
				_connections[rpcConnection] = new ConnectionData(connection);
			}
			// Receiving starts before the identify packet is sent, so the server's response cannot
			// arrive unread.
			try
			{
				// Start waiting for packets from the server
				connection.Receive(2, AvCommsTypes.SynchMode.Asynchronous);
			}
			catch (Exception ex)
			{
				exception = new ReparteeRPCException("Error starting RPC read", ex);
			}
			if (exception == null)
			{
				// Get identification information from the server
				ManualResetEvent responseEvent = new ManualResetEvent(false);
				// The wait event is registered before sending, so HandlePacket can find it however
				// fast the response comes back.
				lock (_identityResponseEvents)
				{
					_identityResponseEvents[connection] = responseEvent;
				}
				try
				{
					RpcPacket.PacketHeader header = new RpcPacket.PacketHeader((Int16)RpcHeaderType.RH_IDENTIFY, 0, 0, 0);
					RpcPacket packet = new RpcPacket(header, null);
					SendPacket(packet, connection, AvCommsTypes.SynchMode.Synchronous);
				}
				catch (Exception ex)
				{
					exception = new ReparteeRPCException("Error sending initial identify packet", ex);
				}
				if (exception == null)
				{
					try
					{
						// Wait up to 60 seconds for the expected identity response
						bool received = responseEvent.WaitOne(60000, false);
						// The wait lasts 60000 ms, which is 60 seconds. A manual-reset event stays
						// set, so a response handled before WaitOne begins still counts as
						// received.
						if (!received)
						{
							exception = new ReparteeRPCException("Timeout waiting for identity packet");
						}
					}
					catch (Exception ex)
					{
						exception = new ReparteeRPCException("Error waiting for identify response", ex);
					}
				}
			}
			if (exception != null)
			{
				// On any failure both the handle and the wait event are removed. The failed
				// connection is then never returned by the lookups used to share connections.
				lock (_connections)
				{
					_connections.Remove(rpcConnection);
				}
				lock (_identityResponseEvents)
				{
					_identityResponseEvents.Remove(connection);
				}
				throw exception;
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		} // NotifyOnConnect

		/// <summary>
		/// Receive notification from the connection at which time we clean up
		/// </summary>
		/// <param name="connection">
		/// The TCP/IP-based connection being closed.
		/// </param>
		public void NotifyOnDisconnect(AvTCPIPConnection connection)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (connection == null)
			{
				throw new ArgumentNullException();
			}
			// Find the connection in the repartee rpc list and remove it based on it's 
			// currently applicable port number.
			RpcConnection rpcConnection = GetConnectionToServerUsing(connection);
			if (rpcConnection != null)
			{
				lock (_connections)
				{
					_connections.Remove(rpcConnection);
				}
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		} // NotifyOnDisconnect

		/// <summary>
		/// Gets the first connection to the server based on the address information provided
		/// </summary>
		/// <param name="serverName">
		/// Address of the server
		/// </param>
		/// <returns>
		/// Rpc Connection or null
		/// </returns>
		public RpcConnection GetFirstConnectionTo(string serverName)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (serverName == null)
			{
				throw new ArgumentNullException();
			}
			RpcConnection connection = null;
			// Verify a valid ip address has been passed in
			IPHostEntry entry = Dns.GetHostEntry(serverName);
			// A connection is looked up only when the name resolves to exactly one address. Zero
			// or several addresses give null, and Dns.GetHostEntry throws for names it cannot
			// resolve.
			if (entry.AddressList.Length == 1)
			{
				connection = GetFirstConnectionToServerAt(entry.AddressList[0]);
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
			return connection;
		} // GetFirstConnectionTo

		/// <summary>
		/// Gets the first connection found to the server based on the remote IP address
		/// </summary>
		/// <param name="serverAddress">
		/// IP Address to find
		/// </param>
		/// <returns>
		/// Connection or null
		/// </returns>
		private RpcConnection GetFirstConnectionToServerAt(IPAddress serverAddress)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (serverAddress == null)
			{
				throw new ArgumentNullException();
			}
			RpcConnection connection = null;
			lock (_connections)
			{
				foreach (KeyValuePair<RpcConnection, ConnectionData> kvp in _connections)
				{
					IPEndPoint endPoint = kvp.Value.Connection.RemoteEndpoint;
					// Only the address is compared here, so a connection on any port of that
					// server matches.
					if (endPoint.Address.Equals(serverAddress))
					{
						connection = kvp.Key;
						break;
					}
				}
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
			return connection;
		} // GetFirstConnectionToServerAt

		/// <summary>
		/// Gets the connecetion to the server based on the remote IP address and port that
		/// are provided
		/// </summary>
		/// <param name="serverAddress">
		/// IP Address of the remote server
		/// </param>
		/// <returns>
		/// Connection or null
		/// </returns>
		private RpcConnection GetConnectionToServerAt(IPEndPoint serverAddress)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (serverAddress == null)
			{
				throw new ArgumentNullException();
			}
			RpcConnection connection = null;
			lock (_connections)
			{
				foreach (KeyValuePair<RpcConnection, ConnectionData> kvp in _connections)
				{
					IPEndPoint endPoint = kvp.Value.Connection.RemoteEndpoint;
					// Both address and port must match, unlike GetFirstConnectionToServerAt.
					if (endPoint.Equals(serverAddress))
					{
						connection = kvp.Key;
						break;
					}
				}
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
			return connection;
		} // GetConnectionToServerAt

		/// <summary>
		/// Gets the connection associated with the tcpip connection
		/// </summary>
		/// <param name="connection">
		/// TCP/IP connection
		/// </param>
		/// <returns>
		/// Rpc connection or null
		/// </returns>
		private RpcConnection GetConnectionToServerUsing(AvTCPIPConnection connection)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (connection == null)
			{
				throw new ArgumentNullException();
			}
			RpcConnection rpcConnection = null;
			lock (_connections)
			{
				foreach (KeyValuePair<RpcConnection, ConnectionData> kvp in _connections)
				{
					// The match is made on the TCP connection object itself, not on its address or
					// port.
					if (kvp.Value.Connection.Equals(connection))
					{
						rpcConnection = kvp.Key;
						break;
					}
				}
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
			return rpcConnection;
		} // GetConnectionToServerUsing

		/// <summary>
		/// Calls an RPC function on the server
		/// </summary>
		/// <param name="connection">
		/// The RPC connection established with the correct RPC server
		/// </param>
		/// <param name="wParam">
		/// The wParam command that the server will execute
		/// </param>
		/// <param name="lParam">
		/// The lParam command that the server will execute
		/// </param>
		/// <param name="data">
		/// A bytestream to be sent to the server
		/// </param>
		/// <returns> A byte stream returned from the server or null.
		/// </returns>
		public RpcBytestream CallRemoteProcedure(RpcConnection connection, UInt16 wParam, Int32 lParam,
			RpcBytestream data)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (connection == null)
			{
				throw new ArgumentNullException();
			}
			if (data == null)
			{
				throw new ArgumentNullException();
			}
			AvTCPIPConnection tcpipConnection = null;
			lock (_connections)
			{
				try
				{
					// An unknown or already removed handle makes the indexer throw. That is logged
					// here, and the method then returns null instead of throwing.
					tcpipConnection = _connections[connection].Connection;
				}
				catch (Exception ex)
				{
					if (_log.IsErrorEnabled)
					{
						_log.Error("Unable to find TCP/IP connection for RPC : " + ex.Message +
							" : " + MethodBase.GetCurrentMethod().Name);
					}
					tcpipConnection = null;
				}
			}
			// If something went wrong this might be null
			RpcBytestream returnData = null;
			if (tcpipConnection != null)
			{
				// Create a return object that will serve as a lock for call turnaround
				RpcReturnValue returnObject = new RpcReturnValue();
				// The header ID comes from the return object, which ties the server's RH_RETURN to
				// this waiting caller.
				RpcPacket.PacketHeader header =
					new RpcPacket.PacketHeader((Int16)RpcHeaderType.RH_CALL,
					returnObject.Id, wParam, lParam);
				RpcPacket packet = new RpcPacket(header, data);
				try
				{
					// The send is asynchronous, but the call then blocks in WaitForReturnedData
					// until the reply arrives or it gives up.
					SendPacket(packet, tcpipConnection, AvCommsTypes.SynchMode.Asynchronous);
					byte[] returnVal = returnObject.WaitForReturnedData();
					if (returnVal != null)
					{
						returnData = new RpcBytestream(returnVal);
					}
					else
					{
						// This timeout exception is caught just below and wrapped again. Callers
						// see it as the inner exception.
						throw new ReparteeRPCException("Timeout while waiting for data to be returned from remote procedure.");
					}
					returnObject.Dispose();
				}
				catch (Exception ex)
				{
					throw new ReparteeRPCException("Error calling remote function", ex);
				}
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
			return returnData;
		} // CallRemoteProcedure

		/// <summary>
		/// Sends a packet to the server
		/// </summary>
		/// <param name="packet">
		/// RPC packet
		/// </param>
		/// <param name="connection">
		/// TCP/IP connection
		/// </param>
		/// <param name="mode">
		/// Synchronous or Asynchronous method call
		/// </param>
		private void SendPacket(RpcPacket packet, AvTCPIPConnection connection,
			AvCommsTypes.SynchMode mode)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (packet == null)
			{
				throw new ArgumentNullException();
			}
			if (connection == null)
			{
				throw new ArgumentNullException();
			}
			lock (connection)
			{
				// Send the size of the packet
				connection.Send(BitConverter.GetBytes(packet.SizeInBytes), mode);
				// The packet bytes must follow the size prefix, which BitConverter writes in the
				// machine's byte order. Swapping or separating the two sends breaks the framing.
				connection.Send(packet.Bytes, mode);
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		} // SendPacket()

		/// <summary>
		/// Handles incoming packets received from the server
		/// </summary>
		/// <param name="connection">
		/// Connection the buffer was received from
		/// </param>
		/// <param name="buffer">
		/// Contents of the packet
		/// </param>
		internal void HandlePacketFromServer(AvTCPIPConnection connection, byte[] buffer)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (connection == null)
			{
				throw new ArgumentNullException();
			}
			if (buffer == null)
			{
				throw new ArgumentNullException();
			}
			try
			{
				// Any failure while parsing or dispatching the packet is wrapped, with the
				// original as the inner exception.
				RpcPacket packet = new RpcPacket(buffer);
				HandlePacket(packet, connection);
			}
			catch (Exception ex)
			{
				throw new ReparteeRPCException("Error handling packet from server", ex);
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		} // HandlePacketFromServer()

		/// <summary>
		/// Handles the RPC server packets of all types received (client side)
		/// </summary>
		/// <param name="packet">
		/// RPC packet
		/// </param>
		/// <param name="connection">
		/// TCP/IP connection
		/// </param>
		/// <returns>
		/// Void
		/// </returns>
		/// <remarks>
		/// RH_CALL packet handled in a special thread so it can perform operations
		/// that allow itself to be accessed and contained in its own thread
		/// </remarks>
		private void HandlePacket(RpcPacket packet, AvTCPIPConnection connection)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			// Verify we've got data
			if (packet == null)
			{
				throw new ArgumentNullException();
			}
			if (connection == null)
			{
				throw new ArgumentNullException();
			}
			switch (packet.Header.type)
			{
				case (Int16)RpcHeaderType.RH_CALL:
				{
					if (_log.IsInfoEnabled)
					{
						_log.Info("Received RH_CALL packet with ID " + Convert.ToString(packet.Header.id) +
							" : " + MethodBase.GetCurrentMethod().Name);
					}
					// Calls are queued rather than run here. This lets a registered function that
					// itself calls CallRemoteProcedure and waits for RH_RETURN do so without
					// holding up the packet handling that delivers that return.
					_functionQueue.Enqueue(new FunctionPacketData(packet, connection, true));
					break;
				}
				case (Int16)RpcHeaderType.RH_CALL_NORETURN:
				{
					if (_log.IsInfoEnabled)
					{
						_log.Info("Received RH_CALL_NORETURN packet with ID " + Convert.ToString(packet.Header.id) +
							" : " + MethodBase.GetCurrentMethod().Name);
					}
					_functionQueue.Enqueue(new FunctionPacketData(packet, connection, false));
					break;
				}
				case (Int16)RpcHeaderType.RH_NODEADDRESS:
				{
					if (_log.IsInfoEnabled)
					{
						_log.Info("Received RH_NODEADDRESS packet with ID " + Convert.ToString(packet.Header.id) +
							" : " + MethodBase.GetCurrentMethod().Name);
					}
					// This packet type is only logged; nothing else is done with it.
					break;
				}
				case (Int16)RpcHeaderType.RH_IDENTRESP:
				{
					if (_log.IsInfoEnabled)
					{
						_log.Info("Received RH_IDENTRESP packet with ID " + Convert.ToString(packet.Header.id) +
							" : " + MethodBase.GetCurrentMethod().Name);
					}
					lock (_identityResponseEvents)
					{
						if (_identityResponseEvents.ContainsKey(connection))
						{
							// The event is set and then removed. A second identity response on the
							// same connection is only logged as a warning.
							_identityResponseEvents[connection].Set();
							_identityResponseEvents.Remove(connection);
						}
						else if (_log.IsWarnEnabled)
						{
							_log.Warn("Unknown identity response packet received : " +
								MethodBase.GetCurrentMethod().Name);
						}
					}
					break;
				}
				case (Int16)RpcHeaderType.RH_RETURN:
				{
					if (_log.IsInfoEnabled)
					{
						_log.Info("Received RH_RETURN packet with ID " + Convert.ToString(packet.Header.id) +
							" : " + MethodBase.GetCurrentMethod().Name);
					}
					// The reply is matched to the waiting caller through the header ID that
					// CallRemoteProcedure took from its RpcReturnValue.
					RpcReturnValue returnVal = RpcReturnValue.GetObjectWithId(packet.Header.id);
					returnVal.SetReturnedData(packet.Data);
					break;
				}
				case (Int16)RpcHeaderType.RH_IDENTIFY:
				{
					if (_log.IsInfoEnabled)
					{
						_log.Info("Received RH_IDENTIFY packet with ID " + Convert.ToString(packet.Header.id) +
							" : " + MethodBase.GetCurrentMethod().Name);
					}
					// The response echoes the server's wParam and lParam with ID 0. It is sent
					// synchronously on the thread handling the incoming packet.
					RpcPacket.PacketHeader header = new RpcPacket.PacketHeader((Int16)RpcHeaderType.RH_IDENTRESP,
						0, packet.Header.wParam, packet.Header.lParam);
					RpcPacket newPacket = new RpcPacket(header, null);
					SendPacket(newPacket, connection, AvCommsTypes.SynchMode.Synchronous);
					break;
				}
				default:
				{
					if (_log.IsWarnEnabled)
					{
						_log.Warn("Unknown packet type from server : " +
							Convert.ToString(packet.Header.type) + " : " +
							MethodBase.GetCurrentMethod().Name);
					}
					break;
				}
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		} // HandlePacket()

		/// <summary>
		/// A thread that makes incoming function calls independent of network communications
		/// </summary>
		private void FunctionCallThread()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			// The end event is polled with a zero timeout between items, with a 20 ms sleep when
			// the queue is empty. Queued calls therefore run one at a time, in arrival order, on
			// this thread only.
			while (!_endFunctionThreadEvent.WaitOne(0, false))
			{
				if (_functionQueue.Count > 0)
				{
					FunctionPacketData item = _functionQueue.Dequeue();
					// Items whose connection has dropped by the time they reach the front are
					// discarded without running or replying.
					if (item.Connection.IsConnected)
					{
						try
						{
							FunctionCallFromServer(item.Packet, item.Connection, item.SendReturn);
						}
						catch (Exception ex)
						{
							if (_log.IsErrorEnabled)
							{
								_log.Error("Error handling function call from server : " + ex.Message +
									" : " + MethodBase.GetCurrentMethod().Name);
							}
						}
					}
				}
				else
				{
					Thread.Sleep(20);
				}
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		} // FunctionCallThread()

		/// <summary>
		/// Handles incoming function calls from the server
		/// </summary>
		/// <param name="packet">
		/// RPC packet
		/// </param>
		/// <param name="connection">
		/// TCP/IP connection
		/// </param>
		/// <param name="sendReturn">
		/// True if we want to send return data, false otherwise
		/// </param>
		/// <returns>
		/// Void
		/// </returns>
		private void FunctionCallFromServer(RpcPacket packet, AvTCPIPConnection connection, bool sendReturn)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			// Verify we've got data
			if (packet == null)
			{
				throw new ArgumentNullException();
			}
			if (connection == null)
			{
				throw new ArgumentNullException();
			}
			// Reject invalid packets
			if (packet.Header.type != (Int16)RpcHeaderType.RH_INVALID)
			{
				// Only RH_INVALID is rejected here. Other types reach this point only through
				// RH_CALL or RH_CALL_NORETURN queueing.
				bool messageHandled = false;
				// Don't call the same function with the same ID twice in a row
				lock (_lastCallIds)
				{
					// Only a call whose ID equals the last one seen on the same connection is
					// skipped. With IDs 7, 7, 8, 7 the second 7 is dropped, but the final 7 runs
					// again because 8 came between.
					if (_lastCallIds.ContainsKey(connection) &&
						(_lastCallIds[connection] == packet.Header.id))
					{
						messageHandled = true;
					}
				}
				if (!messageHandled)
				{
					// Set the last call ID
					lock (_lastCallIds)
					{
						// The ID is recorded before the function runs. A repeat of this ID is
						// therefore skipped even if the function throws or never sends its return.
						_lastCallIds[connection] = packet.Header.id;
					}
					// Verify that the remote procedure is supported
					UInt16 reference = packet.Header.wParam;
					bool functionExists;
					lock (_registeredFunctions)
					{
						functionExists = _registeredFunctions.ContainsKey(reference);
					}
					if (functionExists)
					{
						// Handle the received callback function with parameters
						RpcBytestream returnVal = null;
						// The dictionary lock is held for the whole call. A Register from another
						// thread waits until the registered function returns.
						lock (_registeredFunctions)
						{
							try
							{
								// The bytestream is built from the packet's data. For RH_CALL the
								// registered function receives exactly what the server sent.
								returnVal = _registeredFunctions[reference](new RpcBytestream(packet.Data));
							}
							catch (Exception ex)
							{
								throw new ReparteeRPCException("Error calling function for server", ex);
							}
						}
						// A null result sends nothing, even for RH_CALL. RpcCallback always
						// returns null, so calls to it never get an RH_RETURN reply.
						if (returnVal != null)
						{
							// Send the return data back to the server
							if (sendReturn)
							{
								try
								{
									RpcPacket.PacketHeader header = new RpcPacket.PacketHeader((Int16)(RpcHeaderType.RH_RETURN),
										packet.Header.id, 0, 0);
									RpcPacket returnPacket = new RpcPacket(header, returnVal);
									SendPacket(returnPacket, connection, AvCommsTypes.SynchMode.Synchronous);
								}
								catch (Exception ex)
								{
									throw new ReparteeRPCException("Error sending function return packet to server", ex);
								}
							}
						}
					}
				}
			}
			else
			{
				// A packet of type RH_INVALID on the function queue raises an error on the
				// function thread.
				throw new ReparteeRPCException("Received invalid function packet from server");
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		} //  FunctionCallFromServer()

		/// <summary>
		/// Register an RPC function
		/// </summary>
		/// <param name="functionId">
		/// The ID of the function being registered.
		/// </param>
		/// <param name="function">
		/// Prototype of method interface being registered.
		/// </param>
		public void Register(UInt16 functionId, RegisteredFunction function)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (function == null)
			{
				throw new ArgumentNullException();
			}
			lock (_registeredFunctions)
			{
				// Registering an ID that is already present replaces the earlier function,
				// including the callback registered by the constructor.
				_registeredFunctions[functionId] = function;
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		} // Register()

		/// <summary>
		/// Event fired when messages are received from the server
		/// </summary>
		/// <remarks>
		/// Controllers can attach to this event to receive information from the server
		/// </remarks>
		private event ServerMessageDelegate _onServerMessage = null;
		
		/// <summary>
		/// Event fired when messages are received from the server
		/// </summary>
		public event ServerMessageDelegate OnServerMessage
		{
			add
			{
				_onServerMessage += value;
			}
			remove
			{
				_onServerMessage -= value;
			}
		} // OnServerMessage

		/// <summary>
		/// Callback function used to receive information from the remote server
		/// </summary>
		/// <remarks>
		/// Also available for remote procedure calls
		/// </remarks>
		/// <param name="byteStream">
		/// Bytestream with the expected information
		/// </param>
		/// <returns>
		/// Always null
		/// </returns>
		private RpcBytestream RpcCallback(RpcBytestream byteStream)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (byteStream == null)
			{
				throw new ArgumentNullException();
			}
			// Make sure the pointer is at the start
			byteStream.ResetPosition();
			// The position is reset first, so the reads below start at the beginning even if the
			// stream was read before.
			bool readSucceeded = false;
			try
			{
				UInt16 notifyId;
				UInt16 messageEvent;
				UInt16 messageType;
				Int32 messageId;
				// The fields are read in order: notifyId, messageEvent, messageType, then
				// messageId. If any read fails, the later ones are skipped, no event fires, and
				// the method throws.
				if (byteStream.Read(out notifyId) && byteStream.Read(out messageEvent) &&
					byteStream.Read(out messageType) && byteStream.Read(out messageId))
				{
					// Add 1024 to message event
					messageEvent += (UInt16)1024;
					// messageEvent has had 1024 added with unsigned 16-bit wraparound. For
					// example, 5 becomes 1029 and 65000 becomes 488.
					FireOnServerMessage(notifyId, messageEvent, messageType, messageId);
					readSucceeded = true;
				}
			}
			catch
			{
				readSucceeded = false;
			}
			if (!readSucceeded)
			{
				throw new ReparteeRPCException("Error while reading RPC callback bytestream");
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
			return null;
		} // RPCCallback()

		/// <summary>
		/// Invokes the OnServerMessage event as appropriate
		/// </summary>
		/// <param name="notifyId">
		/// The ID of the object that is sending the notification.
		/// </param>
		/// <param name="messageEvent">
		/// A value indicating whether the message relates to an event, test step, or a result.
		/// </param>
		/// <param name="messageType">
		/// The specific type of message being sent.
		/// </param>
		/// <param name="messageId">
		/// The instance ID relating to the item.
		/// </param>
		/// <returns>
		/// Void
		/// </returns>
		private void FireOnServerMessage(UInt16 notifyId, UInt16 messageEvent,
			UInt16 messageType, Int32 messageId)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			// The delegate is copied first, so a listener removed after the null check cannot
			// leave a null to invoke.
			ServerMessageDelegate onReceive = _onServerMessage;
			if (onReceive != null)
			{
				onReceive(notifyId, messageEvent, messageType, messageId);
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		} // FireOnServerMessage

		/// <summary>
		/// Called when the AvTCPIPClientHost throws an exception
		/// </summary>
		/// <param name="ex">
		/// The exception about to be thrown
		/// </param>
		private void OnHostException(AvCommsException ex)
		{
			// The host's exception is rethrown wrapped, on whatever thread the host raised it.
			throw new ReparteeRPCException("AvComms host exception thrown", ex);
		} // OnHostException
	} // ReparteeRpc
} // PelraVio.Network.RFW.ReparteeRPC
