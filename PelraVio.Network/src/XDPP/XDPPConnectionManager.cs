/*
 * Keeps the registry of XDPP clients that connect to a loopback TCP listener and routes their
 * traffic. The constructor wires handlers to an XDPPService and starts a server host on it, and
 * Start then begins accepting. Each opened connection is wrapped in an XDPPClientConnection and
 * stored under its remote endpoint text; incoming packets and acknowledgements go to the matching
 * client, and a closed connection removes it. Alongside this, _clientKeys groups endpoints under
 * client keys and lists the call references each endpoint holds. NewConnection and
 * ConnectionClosed report additions and removals.
 */
using System;
using System.Net;
using System.Collections;
using System.Collections.Generic;

using PelraVio.Network.Common;
using PelraVio.Network.TCPIP;
using NLog;

namespace PelraVio.Network.XDPP
{
	public class XDPPConnectionManager
	{
		protected static NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Static, so it serialises call-list changes across every manager instance; _clients is
		/// locked separately, on the dictionary itself.
		/// </summary>
		private static object _callsLock = new object();

		private XDPPService _service = null;
		private AvTCPIPServerHost _host = null;
		private ConnectionDictionary _clients = new ConnectionDictionary();
		private ConnectionKeyDictionary _clientKeys = new ConnectionKeyDictionary();

		/// <summary>
		/// The handlers are attached before the host is created and started, so they are in place
		/// before any connection can be accepted.
		/// </summary>
		public XDPPConnectionManager()
		{
			_service = new XDPPService();
			_service.ConnectionClosed += new XDPPService.ConnectionChangedEventHandler(_service_ConnectionClosed);
			_service.ConnectionOpened += new XDPPService.ConnectionChangedEventHandler(_service_ConnectionOpened);
			_service.ConnectionAcknowledgementReceived += new XDPPService.ConnectionAcknowledgementEventHandler(_service_ConnectionAcknowledgementReceived);
			_service.ConnectionPacketReceived += new XDPPService.ConnectionPacketEventHandler(_service_ConnectionPacketReceived);

			_host = new AvTCPIPServerHost(_service);
			_host.Start();
        }

        #region +--  Public Events - -+
        public event XDPPConnectionChangedEventHandler NewConnection;
        public event XDPPConnectionChangedEventHandler ConnectionClosed;
        #endregion -- Public Events --

        #region +--  Public Members - -+
        public bool Connected
        {
            get { return _host != null && _host.IsRunning; }
        }

        /// <summary>
        /// Copies the keys under the lock, so the returned array does not change as clients come
        /// and go.
        /// </summary>
        public string[] Clients
		{
			get 
			{	List<string> clients = new List<string>();
				lock (_clients)
					clients.AddRange(_clients.Keys);
				return clients.ToArray(); 
			}
		}

        /// <summary>
        /// Returns null, not an empty array, for an unknown key.
        /// </summary>
        public string[] GetClientsForKey(string clientKey)
		{
			if (_clientKeys.ContainsKey(clientKey))
				return (new List<string>(_clientKeys[clientKey].Keys)).ToArray();
			else
				return null;
		}

        /// <summary>
        /// Returns null for an unregistered endpoint rather than throwing.
        /// </summary>
        public XDPPClientConnection this[string clientEndPoint]
		{
			get 
			{ 
				lock (_clients)
				{
					if (_clients.ContainsKey(clientEndPoint))
						return _clients[clientEndPoint]; 
					else
						return null;
				}
			}
		}

		/// <summary>
		/// Listens on loopback only, so only processes on this machine can connect. On failure all
		/// registered clients are cleared, the host is stopped and the exception is rethrown.
		/// </summary>
		public void Start (int listeningPort, int connectionBacklog, int maxBytesForConnectionToRecieve)
		{
            if (_log.IsTraceEnabled)
                _log.Trace("Start enter");
            try
            {
                var listeningSpec = new AvTCPIPServerHost.AcceptSpec(
                    new IPEndPoint(IPAddress.Parse("127.0.0.1"), listeningPort),
                    connectionBacklog);

                if (_log.IsInfoEnabled)
                    _log.Info("ConnectionManager: Listening @ {0}", listeningSpec.LocalEndPoint.ToString());
                // A host that Stop ended is started again.
                if (!_host.IsRunning)
                    _host.Start();
                _host.AcceptConnections(listeningSpec, AvCommsTypes.SynchMode.Asynchronous);
            }
            catch (Exception e)
            {
                _log.Error("Start.Exception: {0} - {1}", e.Message, e);
				Stop();
				throw e;
			}
            if (_log.IsTraceEnabled)
                _log.Trace("Start enter"); 
		}

		public void Stop()
        {
            if (_log.IsTraceEnabled)
                _log.Trace("Stop enter"); 
   			ClearClients();
            // The host stops too: it closes its listening socket, and Connected turns false.
            _host.Stop();

            if (_log.IsTraceEnabled)
                _log.Trace("Stop enter");
		}

		public bool ContainsClient(string clientEndPoint)
		{
			lock (_clients)
				return  _clients.ContainsKey(clientEndPoint);
		}

		public bool ContainsClientKey(string key)
		{
			return _clientKeys.ContainsKey(key);
		}

		/// <summary>
		/// The key must exist, because an unknown key makes the dictionary indexer throw
		/// KeyNotFoundException.
		/// </summary>
		public bool ContainsClientKeyValue(string key, string clientEndPoint)
		{
			return _clientKeys[key].ContainsKey(clientEndPoint);
		}

		/// <summary>
		/// In both modes the key must already exist, since _clientKeys[key] throws
		/// KeyNotFoundException otherwise. When adding, the endpoint must also be a registered
		/// client, because AddClientKey creates the entry only then and the next indexer would
		/// throw. A call already in the list is not added twice, and deleting an absent call or
		/// endpoint does nothing.
		/// </summary>
		public void UpdateClientKeyCalls(string key, string clientEndPoint, string extCall, bool delete)
		{
            if (_log.IsTraceEnabled)
                _log.Trace("UpdateClientKeyCalls enter");
			lock (_callsLock)
			{
				if (delete)
				{
					if (_clientKeys[key].ContainsKey(clientEndPoint))
					{
						if (_clientKeys[key][clientEndPoint].Contains(extCall))
							_clientKeys[key][clientEndPoint].Remove(extCall);
					}
				}
				else
				{
					if (!_clientKeys[key].ContainsKey(clientEndPoint))
						AddClientKey(clientEndPoint, key);
					
					if (!_clientKeys[key][clientEndPoint].Contains(extCall))
						_clientKeys[key][clientEndPoint].Add(extCall);
				}
			}	
            if (_log.IsTraceEnabled)
                _log.Trace("UpdateClientKeyCalls exit");
		}

		/// <summary>
		/// Scans every key and endpoint and returns the client key, not the endpoint, under which
		/// extCall was last found, or an empty string when none holds it. With delete set, each
		/// match is removed; only list contents change, so the key and endpoint enumerations stay
		/// valid.
		/// </summary>
		public string SearchExtReferenceInLists(string extCall, bool delete)
		{
            if (_log.IsTraceEnabled)
                _log.Trace("SearchExtReferenceInLists enter. [{0}, {1}]",
                    extCall, delete);
			string clientEndPoint = string.Empty;
			foreach (string key in _clientKeys.Keys)
			{
				foreach (string ce in _clientKeys[key].Keys)
				{
					if (_clientKeys[key][ce].Contains(extCall))
					{
						clientEndPoint = key;
						if (delete)
							UpdateClientKeyCalls(key, ce, extCall, true);
					}
				}
			}
            if (_log.IsTraceEnabled)
                _log.Trace("SearchExtReferenceInLists exit. [{0}]", clientEndPoint);
			return clientEndPoint;
		}

		/// <summary>
		/// If the endpoint is already present, RemoveClient runs on the old entry first, which
		/// disconnects it, drops its key entries and raises ConnectionClosed. Only then does the
		/// new client take its place.
		/// </summary>
		public void AddClient (string clientEndPoint, XDPPClientConnection client)
		{
            if (_log.IsTraceEnabled)
                _log.Trace("AddClient enter");
			lock (_clients)
			{
				if (_clients.ContainsKey(clientEndPoint))
					RemoveClient(clientEndPoint);
				_clients[clientEndPoint] = client;
			}

			// BeginInvoke runs each handler on the thread pool without waiting. It accepts only a
			// single-target delegate, so each subscriber is invoked separately.
			XDPPConnectionChangedEventHandler newConnection = NewConnection;
			if (newConnection != null)
				foreach (XDPPConnectionChangedEventHandler handler in newConnection.GetInvocationList())
					handler.BeginInvoke(client, null, null);
            if (_log.IsTraceEnabled)
                _log.Trace("AddClient enter");
		}

		/// <summary>
		/// Does nothing for an endpoint that is not a registered client. For one that is, it
		/// creates the key group and an empty call list as needed, and repeating the call changes
		/// nothing.
		/// </summary>
		public void AddClientKey (string clientEndPoint, string clientKey)
		{
            if (_log.IsTraceEnabled)
                _log.Trace("AddClientKey enter");
   			if (_clients.ContainsKey(clientEndPoint))
			{
				if (!_clientKeys.ContainsKey(clientKey))
					_clientKeys.Add(clientKey, new Dictionary<string, List<string>>());

				if (!_clientKeys[clientKey].ContainsKey(clientEndPoint))
					_clientKeys[clientKey].Add(clientEndPoint, new List<string>());
			}
            if (_log.IsTraceEnabled)
                _log.Trace("AddClientKey enter");
		}

		/// <summary>
		/// Removes clients one at a time through RemoveClient, so each is disconnected and reported
		/// to ConnectionClosed. The enumerator is taken fresh on each pass because RemoveClient
		/// changes the key collection, and RemoveClient locking _clients again is allowed because
		/// Monitor locks are reentrant.
		/// </summary>
		public void ClearClients ()
		{
            if (_log.IsTraceEnabled)
                _log.Trace("Clear enter");
            lock (_clients)
            {
            while (_clients.Keys.Count > 0)
			{
                IEnumerator clientEndPointEnumerator = _clients.Keys.GetEnumerator();
				clientEndPointEnumerator.MoveNext();
				RemoveClient ((string)clientEndPointEnumerator.Current);
			}
			_clients.Clear();
			_clientKeys.Clear();
            }

            if (_log.IsTraceEnabled)
                _log.Trace("Clear enter");
		}

		/// <summary>
		/// The endpoint must be registered, since the indexer throws KeyNotFoundException
		/// otherwise. ConnectionClosed is raised after this method's lock is released,
		/// synchronously on the calling thread, unlike NewConnection.
		/// </summary>
		public void RemoveClient(string clientEndPoint)
		{
            if (_log.IsTraceEnabled)
                _log.Trace("Remove enter");
            XDPPConnection conn;
            lock (_clients)
            {
            conn = _clients[clientEndPoint] as XDPPConnection;
            if (_clients[clientEndPoint].Connected)
            {
                _clients[clientEndPoint].Disconnect();
            }

			lock (_callsLock)
			{
				// The key list is copied because RemoveClientKey may delete keys from _clientKeys
				// during the loop.
				foreach (string key in new List<string>(_clientKeys.Keys))
					RemoveClientKey(clientEndPoint, key);
			}

			_clients.Remove(clientEndPoint);
            }
			
			if (this.ConnectionClosed != null)
			{
                ConnectionClosed(conn);
			}
            if (_log.IsTraceEnabled)
                _log.Trace("Remove enter");
		}

		/// <summary>
		/// Ignores an unknown key or endpoint. When the last endpoint leaves a key, the key itself
		/// is removed.
		/// </summary>
		public void RemoveClientKey(string clientEndPoint, string clientKey)
		{
            if (_log.IsTraceEnabled)
                _log.Trace("RemoveClientKey enter");
   			if (_clientKeys.ContainsKey(clientKey) &&
                _clientKeys[clientKey].ContainsKey(clientEndPoint))
			{
				_clientKeys[clientKey].Remove(clientEndPoint);
				if (_clientKeys[clientKey].Count == 0)
					_clientKeys.Remove(clientKey);
            }
            if (_log.IsTraceEnabled)
                _log.Trace("RemoveClientKey enter");
		}

        /// <summary>
        /// Unregistered endpoints pass without a check. A registered client whose Verify returns
        /// false is removed, and the caller gets an XDPPConnectionException.
        /// </summary>
        public void VerifyClient(string clientEndPoint)
        {
            if (_log.IsTraceEnabled)
                _log.Trace("VerifyClient enter");
            XDPPClientConnection client= this[clientEndPoint];
            if (ContainsClient(clientEndPoint) && !this[clientEndPoint].Verify())
			{
				RemoveClient(clientEndPoint);
				throw new XDPPConnectionException("Client is no longer connected");
			}
            if (_log.IsTraceEnabled)
                _log.Trace("VerifyClient enter");
        }

		#endregion

		#region Service Event Handlers
        /// <summary>
        /// Packets from an endpoint with no registered client are dropped.
        /// </summary>
        private void _service_ConnectionPacketReceived(AvTCPIPConnection connection, DataPacket packet)
        {
            if (_log.IsTraceEnabled)
                _log.Trace("_service_ConnectionPacketReceived enter");   
            string clientEndPoint = connection.RemoteEndpoint.ToString();
            if (ContainsClient(clientEndPoint))
            {
                this[clientEndPoint].HandlePacket(packet);
            }
			else
			{
                if (_log.IsTraceEnabled)
                    _log.Debug("Data recieved from unregistered cleint [{0}]",
                        connection.RemoteEndpoint);
			}
            if (_log.IsTraceEnabled)
                _log.Trace("_service_ConnectionPacketReceived exit"); 
		}

        private void _service_ConnectionAcknowledgementReceived(AvTCPIPConnection connection, int acknowledgementCode)
        {
            if (_log.IsTraceEnabled)
                _log.Trace("_service_ConnectionAcknowledgementReceived enter");   
            string clientEndPoint = connection.RemoteEndpoint.ToString();
            if (ContainsClient(clientEndPoint))
            {
                this[clientEndPoint].HandleAcknowledgement(acknowledgementCode);
            }
			else
			{
                if (_log.IsTraceEnabled)
                    _log.Debug("Data recieved from unregistered cleint [{0}]",
                        connection.RemoteEndpoint);
			}
            if (_log.IsTraceEnabled)
                _log.Trace("_service_ConnectionAcknowledgementReceived exit");
		}

        /// <summary>
        /// Runs for each accepted connection and registers it under its remote endpoint text.
        /// </summary>
        private void _service_ConnectionOpened(AvTCPIPConnection connection)
        {
            if (_log.IsTraceEnabled)
                _log.Trace("_service_ConnectionOpened enter");
            XDPPClientConnection client = new XDPPClientConnection(connection);
            AddClient(connection.RemoteEndpoint.ToString(), client);
            if (_log.IsTraceEnabled)
                _log.Trace("_service_ConnectionOpened exit"); 
		}

        private void _service_ConnectionClosed(AvTCPIPConnection connection)
        {
            if (_log.IsTraceEnabled)
                _log.Trace("_service_ConnectionClosed enter");
            string clientEndPoint = connection.RemoteEndpoint.ToString();
            // The check and the removal share one lock, so no other thread can remove the client
            // between them; on this path ConnectionClosed handlers therefore run while _clients is
            // still locked.
            lock (_clients)
            {
            if (ContainsClient(clientEndPoint))
			{
				RemoveClient(clientEndPoint);
			}
            }
            if (_log.IsTraceEnabled)
                _log.Trace("_service_ConnectionClosed exit");   
		}
		#endregion
	}

	public class ConnectionDictionary : Dictionary<string, XDPPClientConnection>
	{
	}

	public class ConnectionKeyDictionary : Dictionary<string, Dictionary<string, List<string>>>
	{
	}
}
