using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NLog;
using System.Security;
using System.Collections.Generic;
using static BELNETIA.Network.Common.CommsTypes;
using BELNETIA.Network.TCPIP;


namespace BELNETIA.Network.XDPP
{
    /// <summary>
    /// Manages TCP/IP connections and the associated clients.
    /// </summary>
    public class XDPPConnectionManager
    {
        #region members
        /// <summary>
        /// Shared logger for every manager instance.
        /// </summary>
        protected static Logger _log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The Connection Service
        /// </summary>
        private XDPPService _service;

        /// <summary>
        /// The Host
        /// </summary>
        private TCPIPServerHost _host;

        /// <summary>
        /// Lock Object used for calls
        /// </summary>
        private static object _callsLock = new object();

        /// <summary>
        /// Protected dictionary of client connections
        /// </summary>
        private ConnectionDictionary _clients = new ConnectionDictionary();

        /// <summary>
        /// Dictionary of client keys
        /// </summary>
        private ConnectionKeyDictionary _clientKeys = new ConnectionKeyDictionary();
        #endregion



        #region public event handlers
        /// <summary>
        /// Connection added event handler
        /// </summary>
        public event XDPPConnectionChangedEventHandler NewConnection;

        /// <summary>
        /// Connection removed event handler
        /// </summary>
        public event XDPPConnectionChangedEventHandler ConnectionClosed;
        #endregion


        #region constructor/destructor
        /// <summary>
        /// Constructor
        /// </summary>
        public XDPPConnectionManager()
        {
            // Handlers are wired before the host starts so no connection event can arrive without
            // a listener.
            _service = new XDPPService();

            // Wire up the connection service
            _service.ConnectionClosed += new XDPPService.ConnectionChangedEventHandler(_service_ConnectionClosed);
            _service.ConnectionOpened += new XDPPService.ConnectionChangedEventHandler(_service_ConnectionOpened);
            _service.ConnectionAcknowledgementReceived += 
                    new XDPPService.ConnectionAcknowledgementEventHandler(_service_ConnectionAcknowledgementReceived);
            _service.ConnectionPacketReceived += new XDPPService.ConnectionPacketEventHandler(_service_ConnectionPacketReceived);
            
            // Create the REMOTE TCP/IP ObjectHost for this service
            _host = new TCPIPServerHost(_service);
            // The host is started here, but it only listens for connections once Start supplies
            // the port.
            _host.Start();
        }
        #endregion



        #region public properties
        /// <summary>
        /// Indicates if the server is connected.
        /// </summary>
        public bool Connected
        {
            // False once the host is gone or no longer running, even while clients remain
            // registered.
            get { return (_host != null && _host.IsRunning); }
        }

        /// <summary>
        /// Returns the available client endpoints.
        /// </summary>
        public string[] Clients
        {
            get
            {
                List<string> clients = new List<string>();
                // A snapshot copy, so callers can enumerate it while clients are added or removed.
                lock (_callsLock)
                {
                    clients.AddRange(_clients.Keys);
                }
                return clients.ToArray();
            }
        }
        #endregion


        #region public methods
        /// <summary>
        /// Retieve a list of clients that are registered to a specific key.
        /// </summary>
        /// <param name="clientKey">A string representing the user type</param>
        /// <returns>Array of client endpoints</returns>
        public string[] GetClientsForKey(string clientKey)
        {
            // Look up the client key in the lookup
            if (_clientKeys.ContainsKey(clientKey))
            {
                // Returns a copy of the endpoints; an unknown key gives null rather than an empty
                // array.
                return new List<string>(_clientKeys[clientKey].Keys).ToArray();
            }
            return null;
        }


        /// <summary>
        /// Indexer by client endpoint
        /// </summary>
        public XDPPClientConnection this[string clientEndPoint]
        {
            // Gives null for an unknown endpoint instead of throwing.
            get
            {
                lock (_callsLock)
                {
                    if (_clients.ContainsKey(clientEndPoint))
                    {
                        return _clients[clientEndPoint];
                    }
                    return null;
                }
            }
        }


        /// <summary>
        /// Starts the connection Manager
        /// </summary>
        public void Start(int listeningPort, int connectionBacklog, int maxBytesForConnectionToRecieve)
        {
            if (_log.IsTraceEnabled)
            {
                _log.Trace("Start enter");
            }

            try
            {
                // Setup the accept parameters and listen
                TCPIPServerHost.AcceptSpec spec =
                    new TCPIPServerHost.AcceptSpec(new IPEndPoint(IPAddress.Parse("127.0.0.1"), listeningPort), connectionBacklog);
                if (_log.IsInfoEnabled)
                {
                    _log.Info("ConnectionManager: Listening @ {0}", spec.LocalEndPoint.ToString());
                }
                // A host that Stop ended is started again.
                if (!_host.IsRunning)
                {
                    _host.Start();
                }
                _host.AcceptConnections(spec, SynchMode.Asynchronous);
            }
            catch (Exception ex)
            {
                _log.Error("Start.Exception: {0} - {1}", ex.Message, ex);
                // Registered clients are dropped and the host is stopped before the original
                // exception is rethrown.
                Stop();
                // Rethrowing with throw ex resets the stack trace to this method.
                throw ex;
            }

            if (_log.IsTraceEnabled)
            {
                _log.Trace("Start enter");
            }
        }


        /// <summary>
        /// Stops the connection manager
        /// </summary>
        public void Stop()
        {
            if (_log.IsTraceEnabled)
            {
                _log.Trace("Stop enter");
            }
            ClearClients();
            // The host stops too: it closes its listening socket, and Connected turns false.
            _host.Stop();
            if (_log.IsTraceEnabled)
            {
                _log.Trace("Stop enter");
            }
        }
                

        /// <summary>
        ///  Determines whether the dictionary contains the specified key.
        /// </summary>
        public bool ContainsClient(string clientEndPoint)
        {
            lock (_callsLock)
            {
                return _clients.ContainsKey(clientEndPoint);
            }
        }


        /// <summary>
        /// Determines whether the dictionary contains the specified client key.
        /// </summary>
        public bool ContainsClientKey(string key)
        {
            return _clientKeys.ContainsKey(key);
        }


        /// <summary>
        /// Determines whether the dictionary contains the specified client endpoint for the client key.
        /// </summary>
        public bool ContainsClientKeyValue(string key, string clientEndPoint)
        {
            // Throws KeyNotFoundException when the key has never been registered.
            return _clientKeys[key].ContainsKey(clientEndPoint);
        }

        /// <summary>
        /// Updates the lookup table that ties calls to clients.
        /// </summary>
        public void UpdateClientKeyCalls(string key, string clientEndPoint, string extCall, bool delete)
        {
            if (_log.IsTraceEnabled)
            {
                _log.Trace("UpdateClientKeyCalls enter");
            }

            // A static lock, so all manager instances share it; other members touch _clientKeys
            // without it.
            lock(_callsLock)
            {
                if (delete)
                {
                    // Delete any calls that exist
                    if (_clientKeys[key].ContainsKey(clientEndPoint) && 
                        _clientKeys[key][clientEndPoint].Contains(extCall))
                    {
                        _clientKeys[key][clientEndPoint].Remove(extCall);
                    }
                }
                else
                {
                    // Ensure the key infrastructure is present
                    if (!_clientKeys.ContainsKey(key) || !_clientKeys[key].ContainsKey(clientEndPoint))
                    {
                        // Only takes effect if the endpoint is a registered client; otherwise the
                        // next line throws.
                        AddClientKey(clientEndPoint, key);
                    }


                    // Add the call reference
                    if (!_clientKeys[key][clientEndPoint].Contains(extCall))
                    {
                        _clientKeys[key][clientEndPoint].Add(extCall);
                    }
                }
            }
            if (_log.IsTraceEnabled)
            {
                _log.Trace("UpdateClientKeyCalls exit");
            }
        }


        /// <summary>
        /// Searches the client key values lists for the 
        /// presence of the external call reference.
        /// </summary>
        /// <param name="extCall"></param>
        /// <returns>The client key for the extCall if found; otherwise, string.Empty</returns>
        public string SearchExtReferenceInLists(string extCall, bool delete)
        {
            if (_log.IsTraceEnabled)
            {
                _log.Trace("SearchExtReferenceInLists enter. [{0}, {1}]", extCall, delete);
            }

            string key = string.Empty;
            foreach (string clientKey in _clientKeys.Keys)
            {
                foreach (string clientEndPoint in _clientKeys[clientKey].Keys)
                {
                    if (_clientKeys[clientKey][clientEndPoint].Contains(extCall))
                    {
                        key = clientKey;
                        if (delete)
                        {
                            // Removing from the inner list does not change the dictionaries being
                            // enumerated, so the loops stay valid.
                            UpdateClientKeyCalls(clientKey, clientEndPoint, extCall, true);
                        }
                    }
                }
            }

            if (_log.IsTraceEnabled)
            {
                _log.Trace("SearchExtReferenceInLists exit. [{0}]", key);
            }
            return key;
        }

        /// <summary>
        ///  Adds the specified key and value to the dictionary.
        /// </summary>
        public void AddClient(string clientEndPoint, XDPPClientConnection client)
        {
            if (_log.IsTraceEnabled)
            {
                _log.Trace("AddClient enter");
            }
            
            // A reconnect from the same endpoint replaces the old connection, and ConnectionClosed
            // is raised for the old one first.
            lock (_callsLock)
            {
                if (_clients.ContainsKey(clientEndPoint))
                {
                    // The existing connection is still present, so remove it
                    RemoveClient(clientEndPoint);
                }
               
                _clients[clientEndPoint] = client;
            }
            
           
            XDPPConnectionChangedEventHandler newConnection = NewConnection;
            if (newConnection != null)
            {
                // Invoked asynchronously so the handler cannot block the accept path; each
                // subscriber is invoked separately because BeginInvoke needs a single target.
                foreach (XDPPConnectionChangedEventHandler handler in newConnection.GetInvocationList())
                {
                    handler.BeginInvoke(client, null, null);
                }
            }
         
            if (_log.IsTraceEnabled)
            {
                _log.Trace("AddClient enter");
            }
        }

        /// <summary>
        /// Does nothing unless the endpoint is a registered client; repeated calls add no
        /// duplicates.
        /// </summary>
        public void AddClientKey(string clientEndPoint, string clientKey)
        {
            if (_log.IsTraceEnabled)
            {
                _log.Trace("AddClientKey enter");
            }

            if (_clients.ContainsKey(clientEndPoint))
            {
                // Maintain a backward compatible approach
                if (!_clientKeys.ContainsKey(clientKey))
                {
                    _clientKeys.Add(clientKey, new Dictionary<string, List<string>>());
                }

                if (!_clientKeys[clientKey].ContainsKey(clientEndPoint))
                {
                    _clientKeys[clientKey].Add(clientEndPoint, new List<string>());
                }
            }

            if (_log.IsTraceEnabled)
            {
                _log.Trace("AddClientKey enter");
            }
        }


        /// <summary>
        ///  Clears the service component list.
        /// </summary>
        public void ClearClients()
        {
            if (_log.IsTraceEnabled)
            {
                _log.Trace("Clear enter");
            }

            lock (_callsLock)
            {
                // Clear the component Dictionary while removing events
                while (_clients.Keys.Count > 0)
                {
                    // A new enumerator is taken each pass because RemoveClient changes the collection,
                    // which would invalidate a held enumerator.
                    System.Collections.IEnumerator keys = _clients.Keys.GetEnumerator();
                    keys.MoveNext();
                    this.RemoveClient((string)keys.Current);
                }
                // The loop has already emptied _clients, and key registrations are dropped wholesale.
                _clients.Clear();
                _clientKeys.Clear();
            }

            if (_log.IsTraceEnabled)
            {
                _log.Trace("Clear enter");
            }
        }


        /// <summary>
        /// Removes the service component with the specified name from the collection.
        /// </summary>
        public void RemoveClient(string clientEndPoint)
        {
            if (_log.IsTraceEnabled)
            {
                _log.Trace("Remove enter");
            }

            // Captured before removal so ConnectionClosed receives the connection that was
            // removed.
            XDPPConnection conn;
            lock (_callsLock)
            {
                conn = _clients[clientEndPoint];

                //  Disconnect the connection if still connected
                if (_clients[clientEndPoint].Connected)
                {
                    _clients[clientEndPoint].Disconnect();
                }
                
                //  Remove the client keys
                foreach (string clientKey in new List<string>(_clientKeys.Keys))
                {
                    RemoveClientKey(clientEndPoint, clientKey);
                }

                //  Remove the client
                _clients.Remove(clientEndPoint);
            }


            // Signal the client disconnect
            if (ConnectionClosed != null)
            {
                 // Raised synchronously, after the client is already gone from the dictionary.
                 ConnectionClosed(conn);
            }

            if (_log.IsTraceEnabled)
            {
                _log.Trace("Remove enter");
            }
        }


        /// <summary>
        /// Removes the client key event handler for the specified client endpoint with the specified key.
        /// </summary>
        public void RemoveClientKey(string clientEndPoint, string clientKey)
        {
            if (_log.IsTraceEnabled)
            {
                _log.Trace("RemoveClientKey enter");
            }

            if (_clientKeys.ContainsKey(clientKey) &&
                _clientKeys[clientKey].ContainsKey(clientEndPoint))
            {
                _clientKeys[clientKey].Remove(clientEndPoint);

                // If there are no more clients registered for the key
                // remove the key
                if (_clientKeys[clientKey].Count == 0)
                {
                    _clientKeys.Remove(clientKey);
                }
            }

            if (_log.IsTraceEnabled)
            {
                _log.Trace("RemoveClientKey enter");
            }
        }


        /// <summary>
        /// Verifies a client connection is still present and working.
        /// </summary>
        public void VerifyClient(string clientEndPoint)
        {
            if (_log.IsTraceEnabled)
            {
                _log.Trace("VerifyClient enter");
            }

            // A failed check removes the client and throws; an unknown endpoint passes silently.
            if (this.ContainsClient(clientEndPoint) && !this[clientEndPoint].Verify())
            {
                this.RemoveClient(clientEndPoint);
                throw new XDPPConnectionException("Client is no longer connected");
            }

            if (_log.IsTraceEnabled)
            {
                _log.Trace("VerifyClient enter");
            }
        }
        #endregion



        #region private methods
        /// <summary>
        /// Called when a packet is received on a connection
        /// </summary>
        private void _service_ConnectionPacketReceived(TCPIPConnection connection, DataPacket packet)
        {
            if (_log.IsTraceEnabled)
            {
                _log.Trace("_service_ConnectionPacketReceived enter");
            }


            // Clients are keyed by the remote endpoint's string form, the same string used in
            // _service_ConnectionOpened.
            string endPointKey = connection.RemoteEndpoint.ToString();
            if (this.ContainsClient(endPointKey))
            {
                // Packets from endpoints that are not registered are dropped.
                _clients[endPointKey].HandlePacket(packet);
            }
            else
            {
                if (_log.IsTraceEnabled)
                {
                    _log.Debug("Data recieved from unregistered cleint [{0}]", connection.RemoteEndpoint);
                }
            }


            if (_log.IsTraceEnabled)
            {
                _log.Trace("_service_ConnectionPacketReceived exit");
            }
        }

        
        /// <summary>
        /// Called when an acknowledgement is received on a connection
        /// </summary>
        private void _service_ConnectionAcknowledgementReceived(TCPIPConnection connection, int acknowledgementCode)
        {
            if (_log.IsTraceEnabled)
            {
                _log.Trace("_service_ConnectionAcknowledgementReceived enter");
            }

            string endPointKey = connection.RemoteEndpoint.ToString();
            if (this.ContainsClient(endPointKey))
            {
                _clients[endPointKey].HandleAcknowledgement(acknowledgementCode);
            }
            else
            {
                if (_log.IsTraceEnabled)
                {
                    _log.Debug("Data recieved from unregistered cleint [{0}]", connection.RemoteEndpoint);
                }
            }


            if (_log.IsTraceEnabled)
            {
                _log.Trace("_service_ConnectionAcknowledgementReceived exit");
            }
        }

        
        /// <summary>
        /// Called when a connection has been made
        /// </summary>
        private void _service_ConnectionOpened(TCPIPConnection connection)
        {
            if (_log.IsTraceEnabled)
            {
                _log.Trace("_service_ConnectionOpened enter");
            }

            // Wrap the connection in a XDPP Client Connection
            XDPPClientConnection client = new XDPPClientConnection(connection);

            // Register a client
            AddClient(connection.RemoteEndpoint.ToString(), client);


            if (_log.IsTraceEnabled)
            {
                _log.Trace("_service_ConnectionOpened exit");
            }
        }

        
        /// <summary>
        /// Called if a connection in the dictionary is exited.
        /// </summary>
        private void _service_ConnectionClosed(TCPIPConnection connection)
        {
            if (_log.IsTraceEnabled)
            {
                _log.Trace("_service_ConnectionClosed enter");
            }

            // Remove Client
            string endPointKey = connection.RemoteEndpoint.ToString();
            // The entry may already be gone if it was removed locally, so the check prevents a
            // KeyNotFoundException.
            if (ContainsClient(endPointKey))
            {
                RemoveClient(endPointKey);
            }

            if (_log.IsTraceEnabled)
            {
                _log.Trace("_service_ConnectionClosed exit");
            }
        }
        #endregion
    }



    #region ConnectionDictionary
    /// <summary>
    /// Implements a strongly typed the ConnectionListing
    /// </summary>
    public class ConnectionDictionary : Dictionary<string, XDPPClientConnection>
    {
    }
    #endregion





    #region ConnectionKeyDictionary
    /// <summary>
    /// Implements a strongly typed collection class that is composed
    /// of a Dictionary of Dictionaries with a string for a key
    /// </summary>
    public class ConnectionKeyDictionary : Dictionary<string, Dictionary<string, List<string>>>
    {
    }
    #endregion
}
