using System.Net;
using BELNETIA.Network.TCPIP;
using static BELNETIA.Network.Common.CommsTypes;

namespace BELNETIA.Network.XDPP
{
    /// <summary>
    /// This class provides an XDPP protocol connection for the server (i.e. responder)
    /// </summary>
    /// <remarks>
    /// The <see cref="Connect"/> method of this class connects to the XDPP server at the specified
    /// host name and port (i.e. the remote port). It is an error to attempt a connect if this
    /// class is already connected to an XDPP server.
    /// <p/>
    /// The <see cref="Disconnect"/> method will drop the connection from the XDPP server. It is
    /// an error to attempt a disconnect when there is no connection.
    /// </remarks>
    public sealed class XDPPServerConnection : XDPPConnection
    {
        /// <summary>
        /// Owns the outgoing TCP connection. It is created and started once per instance and reused
        /// across Connect/Disconnect calls.
        /// </summary>
        private TCPIPClientHost _clientHost;

        /// <summary>
        /// Public constructor prepares the instance for giving / receiving communications to/from XDPP server.
        /// </summary>
        public XDPPServerConnection()
        {
            // The host must exist and be started before any connection is attempted, or Connect
            // would have nothing to call MakeConnection on.
            _clientHost = new TCPIPClientHost(_service);
            _clientHost.Start();

            // Handlers are attached to the shared service once, in the constructor, so incoming
            // traffic reaches this instance whatever connection is live.
            _service.ConnectionAcknowledgementReceived += new XDPPService.ConnectionAcknowledgementEventHandler(_service_ConnectionAcknowledgementReceived);
            _service.ConnectionPacketReceived += new XDPPService.ConnectionPacketEventHandler(_service_ConnectionPacketReceived);
            _service.ConnectionRawDataReceived += new XDPPService.ConnectionRawDataEventHandler(_service_ConnectionRawDataReceived);
        }

        /// <summary>
        /// Connect to an XDPP server.
        /// </summary>
        /// <param name="remoteAddress">The IP address of the XDPP server.</param>
        /// <param name="remotePort">The remote port of the XDPP server.</param>
        /// <param name="localPort">The local port to use. 0 lets system decide.</param>
        /// <exception cref="XDPPParameterException">If a parameter is bad.</exception>
        /// <exception cref="XDPPConnectionException">If already connected to an XDPP server or can't connect for
        /// networking reasons.</exception>
        public override void Connect(string remoteAddress, int remotePort, int localPort)
        {
            if (_log.IsTraceEnabled) { _log.Trace("Connect enter"); }

            // The address must be a literal IP address; IPAddress.Parse below throws on host
            // names.
            if (string.IsNullOrEmpty(remoteAddress)) { throw new XDPPParameterException("remoteAddress"); }
            // Ports are checked against the TCP range 0-65535 before any socket work. A localPort
            // of 0 lets the system pick one.
            if (remotePort < 0 || remotePort > 65535) { throw new XDPPParameterException("remotePort"); }
            if (localPort < 0 || localPort > 65535) { throw new XDPPParameterException("localPort"); }
            // Only one connection is allowed at a time, and Disconnect must be called before
            // connecting again.
            if (Connected) { throw new XDPPConnectionException("There is already an active connection"); }

            // IPAddress.Parse throws FormatException for a non-IP string, and that is not wrapped
            // in XDPPConnectionException.
            IPEndPoint target = new IPEndPoint(IPAddress.Parse(remoteAddress), remotePort);
            TCPIPClientHost.ConnectSpec spec = new TCPIPClientHost.ConnectSpec(localPort, target);
            try
            {
                // Synchronous mode makes this call block until the connection is made or fails.
                // Only SocketException is turned into XDPPConnectionException.
                _clientHost.MakeConnection(spec, SynchMode.Synchronous);
            }
            catch (System.Net.Sockets.SocketException x)
            {
                throw new XDPPConnectionException(string.Format("Unable to connect to {0}", target.ToString()), x);
            }

            if (_log.IsTraceEnabled) { _log.Trace("Connect exit"); }
        }

        /// <summary>
        /// Disconnect from the XDPP server.
        /// </summary>
        /// <exception cref="XDPPConnectionException">If there is no connection or some other networking
        /// error occurrs</exception>
        public override void Disconnect()
        {
            if (_log.IsTraceEnabled) { _log.Trace("Disconnect enter"); }

            // Disconnecting with no active connection is an error, not a no-op.
            if (!Connected) { throw new XDPPConnectionException("There is no active connection"); }

            // Blocks until the connection is torn down.
            _connection.Disconnect(SynchMode.Synchronous);

            if (_log.IsTraceEnabled) { _log.Trace("Disconnect exit"); }
        }

        #region TCPIP Event Handlers

        /// <summary>
        /// TCPIP raw data receiver.
        /// </summary>
        /// <param name="connection">The TCPIP connection.</param>
        /// <param name="rawData">The raw bytes</param>
        /// <remarks>
        /// This handler is only called if bytes are received that do not make up a full XDPP packet.
        /// </remarks>
        void _service_ConnectionRawDataReceived(TCPIPConnection connection, byte[] rawData)
        {
            if (_log.IsTraceEnabled) { _log.Trace("_service_ConnectionRawDataReceived enter"); }
            // Receives bytes that did not form a full XDPP packet.
            HandleRawData(rawData);
            if (_log.IsTraceEnabled) { _log.Trace("_service_ConnectionRawDataReceived exit"); }
        }

        /// <summary>
        /// TCPIP packet receiver.
        /// </summary>
        /// <param name="connection">The TCPIP connection.</param>
        /// <param name="packet">The packet of data.</param>
        /// <remarks>This method handles complete packets.</remarks>
        void _service_ConnectionPacketReceived(TCPIPConnection connection, DataPacket packet)
        {
            if (_log.IsTraceEnabled) { _log.Trace("_service_ConnectionPacketReceived enter"); }
            // Receives complete, deserialized XDPP data packets.
            HandlePacket(packet);
            if (_log.IsTraceEnabled) { _log.Trace("_service_ConnectionPacketReceived exit"); }
        }

        /// <summary>
        /// TCPIP acknowldegement receiver.
        /// </summary>
        /// <param name="connection">The TCPIP connection.</param>
        /// <param name="acknowledgementCode">The acknowledgement code.</param>
        /// <remarks>
        /// An XDPP acknowledgement packet does not contain any data so it is represented by a single
        /// integer packet ID that corresponds to that of the request.
        /// </remarks>
        void _service_ConnectionAcknowledgementReceived(TCPIPConnection connection, int acknowledgementCode)
        {
            if (_log.IsTraceEnabled) { _log.Trace("_service_ConnectionAcknowledgementReceived enter"); }
            // The code is the echoed packet ID of the original request.
            HandleAcknowledgement(acknowledgementCode);
            if (_log.IsTraceEnabled) { _log.Trace("_service_ConnectionAcknowledgementReceived exit"); }
        }
        #endregion
    }
}
