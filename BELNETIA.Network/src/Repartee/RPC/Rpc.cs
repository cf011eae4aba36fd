/*
 * Keeps one process-wide RPC client that opens TCP connections to servers, sends calls to them and
 * runs calls the servers send back. Each RpcConnection handle maps to a ConnectionData holding the
 * TCP connection and a usage count, so repeated opens to the same endpoint share one link until
 * the last close. Outgoing calls go out as RH_CALL packets and block until an RH_RETURN with the
 * same ID completes the matching RpcReturnValue. Incoming packets pass through
 * HandlePacketFromServer and HandlePacket; calls are queued and run one at a time on a worker
 * thread against functions registered by ID. A new connection finishes only after an
 * RH_IDENTIFY/RH_IDENTRESP exchange answered within 60 seconds.
 */
using System;
using System.Net;
using System.Threading;
using System.Collections.Generic;

using NLog;

using BELNETIA.Network.Common;
using BELNETIA.Network.TCPIP;

using System.Reflection;

namespace BELNETIA.Network.Repartee.RPC
{
    /// <summary>
    /// Reached only through Instance. Its tables are shared by caller threads, the host's callbacks
    /// and the function thread, and most accesses lock the table itself.
    /// </summary>
    public class Rpc
    {
        #region private types

        /// <summary>
        /// Pairs one TCP connection with the number of OpenConnection callers that currently share
        /// it.
        /// </summary>
        private class ConnectionData
        {

            #region constructor

            public ConnectionData(TCPIPConnection connection)
            {

                if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.ConnectionData.ConnectionData"); }

                if (connection == null)
                {
                    throw new ArgumentNullException();
                }

                _connection = connection;

                if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.ConnectionData.ConnectionData"); }
            }

            #endregion


            #region public methods

            public void IncrementUsageCount()
            {

                if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.ConnectionData.IncrementUsageCount"); }

                // Locks the object so that concurrent opens and closes of the same connection
                // cannot lose an update.
                lock (this)
                {

                    _usageCount++;

                }

                if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.ConnectionData.IncrementUsageCount"); }
            }

            public void DecrementUsageCount()
            {

                if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.ConnectionData.DecrementUsageCount"); }

                lock (this)
                {

                    // The count never goes negative. With a count of 1, one decrement leaves 0,
                    // and a second decrement throws instead of leaving -1.
                    if (_usageCount > 0)
                    {
                        _usageCount--;
                    }
                    else
                    {
                        throw new RPCException("Usage count dropped below zero");
                    }
                }

                if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.ConnectionData.DecrementUsageCount"); }
            }

            #endregion


            #region public properties

            /// <summary>
            /// Reads the count under the same lock as the updates, so a change in progress is never
            /// half seen.
            /// </summary>
            public int UsageCount
            {
                get
                {
                    int count = 0;

                    lock (this)
                    {
                        count = _usageCount;
                    }

                    return count;
                }
            }

            public TCPIPConnection Connection
            {
                get { return _connection; }
            }

            #endregion


            #region private variables

            TCPIPConnection _connection;
            /// <summary>
            /// Starts at 1 because a ConnectionData is created for the connection's first opener.
            /// Each later open that reuses the link adds one through IncrementUsageCount.
            /// </summary>
            int _usageCount = 1;

            static Logger _log = LogManager.GetCurrentClassLogger();

            #endregion
        }

        /// <summary>
        /// One incoming call waiting for the function thread. It holds the packet, the connection
        /// it arrived on and whether the caller expects a result: true for RH_CALL, false for
        /// RH_CALL_NORETURN.
        /// </summary>
        private class FunctionPacketData
        {
            #region constructor

            public FunctionPacketData(RpcPacket packet, TCPIPConnection connection, bool sendReturn)
            {
                if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.FunctionPacketData.FunctionPacketData"); }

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

                if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.FunctionPacketData.FunctionPacketData"); }
            }

            #endregion


            #region public properties

            public RpcPacket Packet
            {
                get { return _packet; }
            }

            public TCPIPConnection Connection
            {
                get { return _connection; }
            }

            public bool SendReturn
            {
                get { return _sendReturn; }
            }

            #endregion


            #region private variables

            private RpcPacket _packet;
            private TCPIPConnection _connection;
            private bool _sendReturn;

            #endregion
        }

        /// <summary>
        /// Signature for OnServerMessage subscribers. messageEvent reaches them already offset by
        /// WM_USER in RpcCallback.
        /// </summary>
        internal delegate void ServerMessageDelegate(ushort notifyID, ushort messageEvent, ushort messageType, int messageID);
        /// <summary>
        /// Handler for a call from the server. It receives the packet's data as a bytestream; a
        /// null result means no RH_RETURN packet is sent.
        /// </summary>
        internal delegate RpcBytestream RegisteredFunction(RpcBytestream byteStream);

        #endregion

        #region public static methods

        /// <summary>
        /// Creates the single Rpc on first access. Because construction starts the host, this
        /// property can throw RPCException, and then _instance stays null so the next access tries
        /// again.
        /// </summary>
        internal static Rpc Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Rpc();
                }
                return _instance;
            }
        }

        #endregion

        #region private constructor

        private Rpc()
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.Rpc"); }

            try
            {
                // The host is given an RpcService built around this instance, which links the
                // host's traffic to this object.
                _host = new TCPIPClientHost(new RpcService(this));

                _host.OnException += new CommsException.OnExceptionDelegate(OnHostException);

                _host.Start();
            }
            catch (Exception ex)
            {
                // The exception leaves the constructor, so no instance is published. Clearing
                // _host keeps the finalizer from stopping a host that never started.
                _host = null;

                throw (new RPCException("Error starting RPC client host", ex));
            }

            // Registered after the host has started, so that server calls carrying
            // FN_rpcPostMessage in wParam reach RpcCallback and raise OnServerMessage.
            Register(Defs.Consts.FN_rpcPostMessage, new RegisteredFunction(RpcCallback));

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.Rpc"); }
        }

        #endregion


        #region destructor

        /// <summary>
        /// Stops the function thread first so no queued call runs against a host that is being
        /// stopped. It then unhooks the exception handler and stops the host.
        /// </summary>
        ~Rpc()
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.~Rpc"); }

            EndFunctionThread();

            if (_host != null)
            {
                _host.OnException -= new CommsException.OnExceptionDelegate(OnHostException);

                _host.Stop();

                _host = null;
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.~Rpc"); }
        }

        #endregion


        #region internal methods

        /// <summary>
        /// Adds a handler for a function ID. Registering an ID again replaces the earlier handler,
        /// because the indexer overwrites it. A null handler throws.
        /// </summary>
        internal void Register(ushort functionID, RegisteredFunction function)
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.Register"); }

            if (function == null)
            {
                throw new ArgumentNullException();
            }

            lock (_registeredFunctions)
            {
                _registeredFunctions[functionID] = function;
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.Register"); }
        }

        #endregion


        #region internal events

        /// <summary>
        /// Forwards subscriptions to the private _onServerMessage event, which FireOnServerMessage
        /// raises.
        /// </summary>
        internal event ServerMessageDelegate OnServerMessage
        {
            add
            {
                _onServerMessage += value;
            }

            remove
            {
                _onServerMessage -= value;
            }
        }

        #endregion


        #region internal methods

        /// <summary>
        /// Connects by host name and port and writes the resulting handle into connection. If a
        /// connection to the same endpoint already exists, that handle is returned and its usage
        /// count goes up.
        /// </summary>
        internal void OpenConnection(ref RpcConnection connection, string serverName, int serverPort)
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.OpenConnection"); }

            if (serverName == null)
            {
                throw new ArgumentNullException();
            }

            TCPIPClientHost.ConnectSpec spec = new TCPIPClientHost.ConnectSpec(serverName, serverPort);

            connection = FinishOpenConnection(spec);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.OpenConnection"); }
        }

        /// <summary>
        /// Same as the name overload, but the endpoint is built directly from the address and port.
        /// </summary>
        internal void OpenConnection(ref RpcConnection connection, IPAddress serverAddress, int serverPort)
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.OpenConnection"); }

            if (serverAddress == null)
            {
                throw new ArgumentNullException();
            }

            TCPIPClientHost.ConnectSpec spec = new TCPIPClientHost.ConnectSpec(new IPEndPoint(serverAddress, serverPort));

            connection = FinishOpenConnection(spec);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.OpenConnection"); }
        }

        /// <summary>
        /// Undoes one OpenConnection. For example, after two opens to one endpoint the count is 2:
        /// the first close leaves 1 and the link stays up, the second reaches 0 and disconnects
        /// synchronously. A handle that is not in the table is ignored.
        /// </summary>
        internal void CloseConnection(RpcConnection connection)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.CloseConnection"); }

            if (connection == null)
            {
                throw new ArgumentNullException();
            }

            RPCException exception = null;

            if (_connections.ContainsKey(connection))
            {
                ConnectionData data = null;

                lock (_connections)
                {
                    data = _connections[connection];
                }

                if (data != null)
                {
                    data.DecrementUsageCount();

                    if (data.UsageCount <= 0)
                    {
                        try
                        {
                            data.Connection.Disconnect(CommsTypes.SynchMode.Synchronous);
                        }
                        catch (Exception ex)
                        {
                            // If the disconnect fails, the handle is dropped from the table and an
                            // RPCException is kept to throw after the thread check below.
                            lock (_connections)
                            {
                                _connections.Remove(connection);
                            }

                            exception = new RPCException("Error disconnecting RPC connection", ex);
                        }
                    }
                }
            }

            // Once no connections remain, the worker thread is stopped and its queue cleared. The
            // next FinishOpenConnection starts a new thread.
            if (_connections.Count == 0)
            {
                EndFunctionThread();
            }

            // The disconnect error is thrown only here, so the function thread is still shut down
            // first when the table is empty.
            if (exception != null)
            {
                throw exception;
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.CloseConnection"); }
        }

        /// <summary>
        /// Registers a newly connected TCP link under a fresh handle, starts reading from it and
        /// runs the identity handshake. It sends RH_IDENTIFY and blocks until HandlePacket sets the
        /// event on RH_IDENTRESP. If any step fails or times out, both table entries are removed
        /// and an RPCException is thrown.
        /// </summary>
        internal void NotifyOnConnect(TCPIPConnection connection)
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.NotifyOnConnect"); }

            if (connection == null)
            {
                throw new ArgumentNullException();
            }

            RPCException exception = null;

            // The new ConnectionData starts with a usage count of 1.
            RpcConnection rpcConnection = new RpcConnection();

            lock (_connections)
            {
                _connections[rpcConnection] = new ConnectionData(connection);
            }

            try
            {
                // The asynchronous read starts before anything is sent, so the identity response
                // can arrive and be handled while this thread waits.
                connection.Receive(2, CommsTypes.SynchMode.Asynchronous);
            }
            catch (Exception ex)
            {
                exception = new RPCException("Error starting RPC read", ex);
            }

            if (exception == null)
            {
                #region identity exchange

                // The event is stored before RH_IDENTIFY goes out, so even an immediate response
                // finds it. Otherwise HandlePacket would log an unknown identity response and this
                // wait would time out.
                ManualResetEvent IdentityReceivedEvent = new ManualResetEvent(false);

                lock (_identityResponseEvents)
                {
                    _identityResponseEvents[connection] = IdentityReceivedEvent;
                }

                try
                {
                    // Header type RH_IDENTIFY with id, wParam and lParam all 0; the packet has no
                    // body.
                    RpcPacket.PacketHeader identityHeader = new RpcPacket.PacketHeader(Constants.RH_IDENTIFY, 0, 0, 0);
                    RpcPacket identityPacket = new RpcPacket(identityHeader, (RpcBytestream)null);

                    SendPacket(identityPacket, connection, CommsTypes.SynchMode.Synchronous);
                }
                catch (Exception ex)
                {
                    exception = new RPCException("Error sending initial identify packet", ex);
                }

                if (exception == null)
                {
                    try
                    {
                        // Waits at most 60000 ms, that is 60 seconds; a false result means the
                        // response never came.
                        bool identityReceived = IdentityReceivedEvent.WaitOne(60000, false);

                        if (!identityReceived)
                        {
                            exception = new RPCException("Timeout waiting for identity packet");
                        }
                    }
                    catch (Exception ex)
                    {
                        exception = new RPCException("Error waiting for identify response", ex);
                    }
                }

                #endregion
            }

            // Undoes both registrations so a failed connection leaves no handle and no pending
            // handshake behind.
            if (exception != null)
            {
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

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.NotifyOnConnect"); }
        }

        /// <summary>
        /// Removes the first handle whose ConnectionData wraps this TCP connection, whatever its
        /// usage count. If no handle matches, nothing changes.
        /// </summary>
        internal void NotifyOnDisconnect(TCPIPConnection connection)
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.NotifyOnDisconnect"); }

            if (connection == null)
            {
                throw new ArgumentNullException();
            }

            RpcConnection rpcConnection = GetFirstConnectionToServerUsing(connection);

            if (rpcConnection != null)
            {
                lock (_connections)
                {
                    _connections.Remove(rpcConnection);
                }
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.NotifyOnDisconnect"); }
        }

        /// <summary>
        /// Resolves the name through DNS and searches only when exactly one address comes back; no
        /// addresses or several give null. The match is on address alone, so a connection to any
        /// port on that host qualifies.
        /// </summary>
        internal RpcConnection GetFirstConnectionTo(string serverName)
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.GetFirstConnectionTo"); }

            if (serverName == null)
            {
                throw new ArgumentNullException();
            }

            RpcConnection connection = null;

            // Dns.GetHostEntry throws if the name cannot be resolved, and that exception
            // propagates to the caller.
            IPHostEntry hostEntry = Dns.GetHostEntry(serverName);

            if (hostEntry.AddressList.Length == 1)
            {
                connection = GetFirstConnectionToServerAt(hostEntry.AddressList[0]);
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.GetFirstConnectionTo"); }

            return connection;
        }

        /// <summary>
        /// Like the address overload, but it also passes a local port for the connection spec to
        /// use.
        /// </summary>
        internal void OpenConnection(ref RpcConnection connection, int localPort, IPAddress serverAddress, int serverPort)
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.OpenConnection"); }

            if (serverAddress == null)
            {
                throw new ArgumentNullException();
            }

            TCPIPClientHost.ConnectSpec spec = new TCPIPClientHost.ConnectSpec(localPort, new IPEndPoint(serverAddress, serverPort));

            connection = FinishOpenConnection(spec);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.OpenConnection"); }
        }

        #endregion


        #region private methods

        /// <summary>
        /// Shared tail of every OpenConnection. It makes sure the function thread runs, then either
        /// reuses the connection to the exact endpoint and raises its count, or makes a new
        /// synchronous connection and looks up the handle that now belongs to it.
        /// </summary>
        private RpcConnection FinishOpenConnection(TCPIPClientHost.ConnectSpec connectSpec)
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.FinishOpenConnection"); }

            if (connectSpec == null)
            {
                throw new ArgumentNullException();
            }

            // Records whether this call created the thread, so that a failed connect stops only a
            // thread it started itself and leaves one that serves other connections.
            bool startedFunctionThread = false;

            if (_functionThread == null)
            {
                _functionThread = new Thread(new ThreadStart(FunctionCallThread));

                _functionThread.Start();

                startedFunctionThread = true;
            }

            // Matches address and port, so two servers on one host at different ports get separate
            // connections.
            RpcConnection connection = GetFirstConnectionToServerAt(connectSpec.RemoteEndPoint);

            if (connection == null)
            {
                try
                {
                    _host.MakeConnection(connectSpec, CommsTypes.SynchMode.Synchronous);

                    // The handle is looked up again after the connect returns. If no entry for the
                    // endpoint is present by then, null is returned.
                    connection = GetFirstConnectionToServerAt(connectSpec.RemoteEndPoint);
                }
                catch (Exception ex)
                {
                    if (startedFunctionThread)
                    {
                        EndFunctionThread();
                    }

                    throw new RPCException("Error making RPC connection to server.", ex);
                }
            }
            else
            {
                // Reuse path: only the usage count changes and no new TCP connection is made.
                ConnectionData data = null;

                lock (_connections)
                {
                    data = _connections[connection];
                }

                if (data != null)
                {
                    data.IncrementUsageCount();
                }
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.FinishOpenConnection"); }

            return connection;
        }

        /// <summary>
        /// Signals the worker through the AutoResetEvent and polls every 10 ms until it exits. Once
        /// more than 120 seconds have passed, each poll calls Abort. The worker's successful
        /// WaitOne consumes the signal, so the event is unset again for a later thread.
        /// </summary>
        private void EndFunctionThread()
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.EndFunctionThread"); }

            if (_functionThread != null)
            {
                DateTime start = DateTime.Now;

                _endFunctionThreadEvent.Set();

                while (_functionThread.IsAlive)
                {
                    Thread.Sleep(10);

                    // 120 seconds measured from when the signal was set.
                    if ((DateTime.Now - start).TotalSeconds > 120)
                    {
                        try
                        {
                            _functionThread.Abort();
                        }
                        catch
                        {
                            throw new RPCException("Unable to end function thread");
                        }
                    }
                }

                _functionThread = null;

                // Calls still queued are discarded without running, and none of them gets a return
                // packet.
                _functionQueue.Clear();
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.EndFunctionThread"); }
        }

        /// <summary>
        /// Matches the address only and returns the first match in dictionary enumeration order, or
        /// null.
        /// </summary>
        private RpcConnection GetFirstConnectionToServerAt(IPAddress serverAddress)
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.GetFirstConnectionToServerAt"); }

            if (serverAddress == null)
            {
                throw new ArgumentNullException();
            }

            RpcConnection connection = null;

            lock (_connections)
            {
                foreach (KeyValuePair<RpcConnection, ConnectionData> pair in _connections)
                {
                    IPEndPoint endPoint = pair.Value.Connection.RemoteEndpoint;

                    if (endPoint.Address.Equals(serverAddress))
                    {
                        connection = pair.Key;

                        break;
                    }
                }
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.GetFirstConnectionToServerAt"); }

            return connection;
        }

        /// <summary>
        /// IPEndPoint.Equals compares both address and port, so only an exact endpoint matches.
        /// </summary>
        private RpcConnection GetFirstConnectionToServerAt(IPEndPoint serverAddress)
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.GetFirstConnectionToServerAt"); }

            if (serverAddress == null)
            {
                throw new ArgumentNullException();
            }

            RpcConnection connection = null;

            lock (_connections)
            {
                foreach (KeyValuePair<RpcConnection, ConnectionData> pair in _connections)
                {
                    IPEndPoint endPoint = pair.Value.Connection.RemoteEndpoint;

                    if (endPoint.Equals(serverAddress))
                    {
                        connection = pair.Key;

                        break;
                    }
                }
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.GetFirstConnectionToServerAt"); }

            return connection;
        }

        /// <summary>
        /// Finds the handle that wraps this TCP connection object, or returns null.
        /// </summary>
        private RpcConnection GetFirstConnectionToServerUsing(TCPIPConnection connection)
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.GetFirstConnectionToServerUsing"); }

            if (connection == null)
            {
                throw new ArgumentNullException();
            }

            RpcConnection conn = null;

            lock (_connections)
            {
                foreach (KeyValuePair<RpcConnection, ConnectionData> pair in _connections)
                {
                    if (pair.Value.Connection.Equals(connection))
                    {
                        conn = pair.Key;

                        break;
                    }
                }
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.GetFirstConnectionToServerUsing"); }

            return conn;
        }

        /// <summary>
        /// Sends an RH_CALL that carries wParam, lParam and data, then blocks until the reply
        /// arrives. An unknown handle is logged and returns null without sending anything. A
        /// missing reply, or any send or wait failure, ends in an RPCException.
        /// </summary>
        internal RpcBytestream CallRemoteProcedure(RpcConnection connection, ushort wParam, int lParam, RpcBytestream data)
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.CallRemoteProcedure"); }

            if (connection == null)
            {
                throw new ArgumentNullException();
            }

            if (data == null)
            {
                throw new ArgumentNullException();
            }

            TCPIPConnection tcpConnection = null;

            lock (_connections)
            {
                try
                {
                    // The indexer throws KeyNotFoundException for an unknown handle; it is caught
                    // here and turned into the null path.
                    tcpConnection = _connections[connection].Connection;
                }
                catch (Exception ex)
                {
                    if (_log.IsErrorEnabled)
                    {
                        _log.Error("Unable to find TCP/IP connection for RPC : " + ex.Message + " : " + MethodInfo.GetCurrentMethod().Name);
                    }

                    tcpConnection = null;
                }
            }

            RpcBytestream returnedBytestream = null;

            if (tcpConnection != null)
            {
                // Created before sending so its ID is registered before any RH_RETURN can arrive.
                // HandlePacket finds it by the id placed in the header.
                RpcReturnValue returnValue = new RpcReturnValue();

                RpcPacket.PacketHeader header = new RpcPacket.PacketHeader(Constants.RH_CALL, returnValue.ID, wParam, lParam);
                RpcPacket packet = new RpcPacket(header, data);

                try
                {
                    SendPacket(packet, tcpConnection, CommsTypes.SynchMode.Asynchronous);

                    // Blocks until HandlePacket calls SetReturnedData for this ID; a null result
                    // counts as a timeout.
                    byte[] returnedData = returnValue.WaitForReturnedData();

                    if (returnedData != null)
                    {
                        returnedBytestream = new RpcBytestream(returnedData);
                    }
                    else
                    {
                        // This throw falls into the catch below and is wrapped in a second
                        // RPCException.
                        throw new RPCException("Timeout while waiting for data to be returned from remote procedure.");
                    }

                    returnValue.Dispose();
                }
                catch (Exception ex)
                {
                    throw new RPCException("Error calling remote function", ex);
                }
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.CallRemoteProcedure"); }

            return returnedBytestream;
        }

        /// <summary>
        /// Frames a packet on the wire: first the size as bytes from BitConverter in machine byte
        /// order, then the packet bytes.
        /// </summary>
        private void SendPacket(RpcPacket packet, TCPIPConnection connection, CommsTypes.SynchMode mode)
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.SendPacket"); }

            if (packet == null)
            {
                throw new ArgumentNullException();
            }

            if (connection == null)
            {
                throw new ArgumentNullException();
            }

            // Locking the connection keeps the size prefix and body together, so callers, the
            // worker thread and the handshake cannot interleave their frames on one link.
            lock (connection)
            {
                connection.Send(BitConverter.GetBytes(packet.SizeInBytes), mode);

                connection.Send(packet.Bytes, mode);
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.SendPacket"); }
        }

        /// <summary>
        /// Turns one received buffer into an RpcPacket and dispatches it. Parse and handling errors
        /// come back wrapped in RPCException.
        /// </summary>
        internal void HandlePacketFromServer(TCPIPConnection connection, byte[] buffer)
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.HandlePacketFromServer"); }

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
                RpcPacket packet = new RpcPacket(buffer);

                HandlePacket(packet, connection);
            }
            catch (Exception ex)
            {
                throw new RPCException("Error handling packet from server", ex);
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.HandlePacketFromServer"); }
        }

        /// <summary>
        /// Dispatches on the header type. Calls are queued for the worker thread, so the receiving
        /// thread never runs handlers. Identity responses wake NotifyOnConnect, returns complete
        /// pending calls, identify requests are answered at once, and RH_NODEADDRESS and unknown
        /// types are only logged.
        /// </summary>
        private void HandlePacket(RpcPacket packet, TCPIPConnection connection)
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.HandlePacket"); }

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
                case Constants.RH_CALL:
                    if (_log.IsInfoEnabled)
                    {
                        _log.Info("Received RH_CALL packet with ID " + Convert.ToString(packet.Header.id) + " : " + MethodInfo.GetCurrentMethod().Name);
                    }

                    // Queued with sendReturn true; FunctionCallThread runs it later in arrival
                    // order.
                    _functionQueue.Enqueue(new FunctionPacketData(packet, connection, true));

                    break;

                case Constants.RH_CALL_NORETURN:
                    if (_log.IsInfoEnabled)
                    {
                        _log.Info("Received RH_CALL_NORETURN packet with ID " + Convert.ToString(packet.Header.id) + " : " + MethodInfo.GetCurrentMethod().Name);
                    }

                    _functionQueue.Enqueue(new FunctionPacketData(packet, connection, false));

                    break;

                case Constants.RH_NODEADDRESS:
                    if (_log.IsInfoEnabled)
                    {
                        _log.Info("Received RH_NODEADDRESS packet with ID " + Convert.ToString(packet.Header.id) + " : " + MethodInfo.GetCurrentMethod().Name);
                    }

                    break;

                case Constants.RH_IDENTRESP:
                    if (_log.IsInfoEnabled)
                    {
                        _log.Info("Received RH_IDENTRESP packet with ID " + Convert.ToString(packet.Header.id) + " : " + MethodInfo.GetCurrentMethod().Name);
                    }

                    lock (_identityResponseEvents)
                    {
                        if (_identityResponseEvents.ContainsKey(connection))
                        {
                            // The event is set and then removed, so a second response on the same
                            // connection is logged as unknown.
                            _identityResponseEvents[connection].Set();
                            _identityResponseEvents.Remove(connection);
                        }
                        else
                        {
                            if (_log.IsWarnEnabled)
                            {
                                _log.Warn("Unknown identity response packet received : " + MethodInfo.GetCurrentMethod().Name);
                            }
                        }
                    }

                    break;

                case Constants.RH_RETURN:
                    if (_log.IsInfoEnabled)
                    {
                        _log.Info("Received RH_RETURN packet with ID " + Convert.ToString(packet.Header.id) + " : " + MethodInfo.GetCurrentMethod().Name);
                    }

                    // Finds the pending call by the id that CallRemoteProcedure placed in its
                    // RH_CALL header.
                    RpcReturnValue returnValue = RpcReturnValue.GetObjectWithID(packet.Header.id);

                    returnValue.SetReturnedData(packet.Data);

                    break;

                case Constants.RH_IDENTIFY:
                    if (_log.IsInfoEnabled)
                    {
                        _log.Info("Received RH_IDENTIFY packet with ID " + Convert.ToString(packet.Header.id) + " : " + MethodInfo.GetCurrentMethod().Name);
                    }

                    // The reply echoes the request's wParam and lParam, with id 0 and no body.
                    RpcPacket.PacketHeader responseHeader = new RpcPacket.PacketHeader(Constants.RH_IDENTRESP,
                        0, packet.Header.wParam, packet.Header.lParam);

                    RpcPacket response = new RpcPacket(responseHeader, (RpcBytestream)null);

                    SendPacket(response, connection, CommsTypes.SynchMode.Synchronous);

                    break;

                default:
                    if (_log.IsWarnEnabled)
                    {
                        _log.Warn("Unknown packet type from server : " + Convert.ToString(packet.Header.type) + " : " + MethodInfo.GetCurrentMethod().Name);
                    }

                    break;
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.HandlePacket"); }
        }

        /// <summary>
        /// Worker loop. It checks the stop event without blocking, runs one queued call per pass
        /// and sleeps 20 ms when the queue is empty. Calls whose connection has dropped are
        /// skipped, and handler errors are logged so the loop keeps going.
        /// </summary>
        private void FunctionCallThread()
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.FunctionCallThread"); }

            while (!_endFunctionThreadEvent.WaitOne(0, false))
            {
                if (_functionQueue.Count > 0)
                {
                    FunctionPacketData data = _functionQueue.Dequeue();

                    if (data.Connection.IsConnected)
                    {
                        try
                        {
                            FunctionCallFromServer(data.Packet, data.Connection, data.SendReturn);
                        }
                        catch (Exception ex)
                        {
                            if (_log.IsErrorEnabled)
                            {
                                _log.Error("Error handling function call from server : " + ex.Message + " : " + MethodInfo.GetCurrentMethod().Name);
                            }
                        }
                    }
                }
                else
                {
                    Thread.Sleep(20);
                }
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.FunctionCallThread"); }
        }

        /// <summary>
        /// Runs one queued call. Header type -1 is rejected. A call whose id equals the last id run
        /// on the same connection is skipped, so ids 5, 5, 6 run 5 and 6 only, while 5, 6, 5 run
        /// all three. An unregistered function ID is ignored.
        /// </summary>
        private void FunctionCallFromServer(RpcPacket packet, TCPIPConnection connection, bool sendReturn)
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.FunctionCallFromServer"); }

            if (packet == null)
            {
                throw new ArgumentNullException();
            }

            if (connection == null)
            {
                throw new ArgumentNullException();
            }

            if (packet.Header.type == -1)
            {
                throw new RPCException("Received invalid function packet from server");
            }

            bool functionAlreadyCalled = false;

            lock (_lastCallIds)
            {
                if (_lastCallIds.ContainsKey(connection))
                {
                    if (_lastCallIds[connection] == packet.Header.id)
                    {
                        functionAlreadyCalled = true;
                    }
                }
            }

            if (!functionAlreadyCalled)
            {
                lock (_lastCallIds)
                {
                    // The id is recorded before the handler runs, so a repeat of it is skipped
                    // even if the handler throws.
                    _lastCallIds[connection] = packet.Header.id;
                }

                // wParam carries the function ID, the key used by Register.
                ushort functionID = packet.Header.wParam;

                bool isRegistered = false;

                lock (_registeredFunctions)
                {
                    isRegistered = _registeredFunctions.ContainsKey(functionID);
                }

                if (isRegistered)
                {
                    RpcBytestream returnedBytestream = null;

                    // The handler runs while holding the registration lock, so a Register call on
                    // another thread waits until the handler returns.
                    lock (_registeredFunctions)
                    {
                        try
                        {
                            returnedBytestream = _registeredFunctions[functionID](new RpcBytestream(packet.Data));
                        }
                        catch (Exception ex)
                        {
                            throw new RPCException("Error calling function for server", ex);
                        }
                    }

                    if (returnedBytestream != null)
                    {
                        // A result is sent only for RH_CALL packets. It goes out as RH_RETURN with
                        // the same id, so the server can match it to its call.
                        if (sendReturn)
                        {
                            try
                            {
                                RpcPacket.PacketHeader header = new RpcPacket.PacketHeader(Constants.RH_RETURN,
                                    packet.Header.id, 0, 0);
                                RpcPacket returnPacket = new RpcPacket(header, returnedBytestream);

                                SendPacket(returnPacket, connection, CommsTypes.SynchMode.Synchronous);
                            }
                            catch (Exception ex)
                            {
                                throw new RPCException("Error sending function return packet to server", ex);
                            }
                        }
                    }
                }
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.FunctionCallFromServer"); }
        }

        /// <summary>
        /// Handler for FN_rpcPostMessage. It reads notifyId, messageEvent and messageType as ushort
        /// and then messageId as int, in that order. If all reads succeed it raises
        /// OnServerMessage; any failed read or subscriber exception becomes an RPCException. It
        /// returns null, so no result is ever sent back.
        /// </summary>
        private RpcBytestream RpcCallback(RpcBytestream byteStream)
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.RpcCallback"); }

            if (byteStream == null)
            {
                throw new ArgumentNullException();
            }

            // Rewinds the stream so the reads start at its first byte.
            byteStream.ResetPosition();

            bool rpcCallbackOK = false;

            try
            {
                ushort notifyId = 0;
                ushort messageEvent = 0;
                ushort messageType = 0;
                int messageId = 0;

                bool readOK = (byteStream.Read(out notifyId) && byteStream.Read(out messageEvent) &&
                    byteStream.Read(out messageType) && byteStream.Read(out messageId));

                if (readOK)
                {
                    // The event is shifted by WM_USER, so messageEvent 3 arrives as WM_USER + 3.
                    // The ushort cast wraps a sum above 65535.
                    FireOnServerMessage(notifyId, (ushort)(Constants.WM_USER + messageEvent), messageType, messageId);

                    rpcCallbackOK = true;
                }
            }
            catch
            {
                // This also catches exceptions thrown by OnServerMessage subscribers, which then
                // surface as the same read error.
                rpcCallbackOK = false;
            }

            if (!rpcCallbackOK)
            {
                throw new RPCException("Error while reading RPC callback bytestream");
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.RpcCallback"); }

            return null;
        }

        /// <summary>
        /// Calls subscribers synchronously on the current thread. For server posts that is the
        /// function thread, so a slow subscriber holds up later queued calls.
        /// </summary>
        private void FireOnServerMessage(ushort notifyID, ushort messageEvent, ushort messageType, int messageID)
        {

            if (_log.IsDebugEnabled) { _log.Debug("Entry method : Rpc.FireOnServerMessage"); }

            if (_onServerMessage != null)
            {
                _onServerMessage(notifyID, messageEvent, messageType, messageID);
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : Rpc.FireOnServerMessage"); }
        }

        #endregion


        #region event handlers

        /// <summary>
        /// Turns any host error into an RPCException, thrown on whichever thread the host raises
        /// the event from.
        /// </summary>
        private void OnHostException(CommsException ex)
        {
            throw new RPCException("BELNETIA.Network host exception thrown", ex);
        }

        #endregion


        #region private variables

        private static Rpc _instance = null;

        private TCPIPClientHost _host;
        
        /// <summary>
        /// Backing field for the OnServerMessage accessors; it stays null while there are no
        /// subscribers.
        /// </summary>
        private event ServerMessageDelegate _onServerMessage = null;

        /// <summary>
        /// Maps each handle to its TCP connection and usage count. Lookups by endpoint or TCP
        /// connection scan it in order.
        /// </summary>
        private Dictionary<RpcConnection, ConnectionData> _connections = new Dictionary<RpcConnection, ConnectionData>();

        /// <summary>
        /// Handlers for incoming calls, keyed by the function ID carried in wParam.
        /// </summary>
        private Dictionary<ushort, RegisteredFunction> _registeredFunctions = new Dictionary<ushort, RegisteredFunction>();

        /// <summary>
        /// Handshakes in progress, each kept from just before RH_IDENTIFY is sent until the
        /// response arrives or the handshake fails.
        /// </summary>
        private Dictionary<TCPIPConnection, ManualResetEvent> _identityResponseEvents = new Dictionary<TCPIPConnection, ManualResetEvent>();
        /// <summary>
        /// Id of the last call run on each connection, used to skip an immediate repeat.
        /// </summary>
        private Dictionary<TCPIPConnection, int> _lastCallIds = new Dictionary<TCPIPConnection, int>();

        /// <summary>
        /// Null while no worker runs; FinishOpenConnection creates it and EndFunctionThread clears
        /// it.
        /// </summary>
        private Thread _functionThread;

        /// <summary>
        /// Filled by HandlePacket on the receiving side and drained by FunctionCallThread.
        /// </summary>
        private SyncQueue<FunctionPacketData> _functionQueue = new SyncQueue<FunctionPacketData>();
        /// <summary>
        /// Set by EndFunctionThread to stop the worker; the worker's check resets it automatically.
        /// </summary>
        private AutoResetEvent _endFunctionThreadEvent = new AutoResetEvent(false);

        static Logger _log = LogManager.GetCurrentClassLogger();

        #endregion
    }
}
