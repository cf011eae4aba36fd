/*
 * Opens an outgoing TCP connection to an XDPP peer through a client host built on the inherited
 * _service. It also forwards the service's acknowledgement, packet and raw-data events to the base
 * class handlers. The constructor starts the client host and subscribes to those three events.
 * Connect validates its arguments, refuses to open a second connection, and connects
 * synchronously. Disconnect closes the inherited _connection synchronously and requires an active
 * connection.
 */
using System.Net;
using PelraVio.Network.TCPIP;
using PelraVio.Network.Common;

namespace PelraVio.Network.XDPP
{
    /// <summary>
    /// Summary description for XDPPServerConnection.
    /// </summary>
    public sealed class XDPPServerConnection : XDPPConnection
    {
        #region Private Variables
        private AvTCPIPClientHost _clientHost;
        #endregion 

        #region Constructors
            /// <summary>
            /// The client host shares _service with the event subscriptions below, so incoming
            /// frames reach the handlers in this class.
            /// </summary>
            public XDPPServerConnection()
            {
                _clientHost = new AvTCPIPClientHost(_service);
                _clientHost.Start();

                _service.ConnectionAcknowledgementReceived += new XDPPService.ConnectionAcknowledgementEventHandler(_service_ConnectionAcknowledgementReceived);
                _service.ConnectionPacketReceived += new XDPPService.ConnectionPacketEventHandler(_service_ConnectionPacketReceived);
                _service.ConnectionRawDataReceived += new XDPPService.ConnectionRawDataEventHandler(_service_ConnectionRawDataReceived);

            }
        #endregion

        #region Public Methods

		public override void Connect(string remoteAddress, int remotePort, int localPort)
        {
			if (_log.IsTraceEnabled)
			{
				_log.Trace("Connect enter");
			}

            if (string.IsNullOrEmpty(remoteAddress))
            {
                throw new XDPPParameterException("remoteAddress");
            }
            // Both ports are accepted anywhere in the inclusive range 0 to 65535.
            if (remotePort < 0 || remotePort > 65535)
            {
                throw new XDPPParameterException("remotePort");
            }
            if (localPort < 0 || localPort > 65535)
            {
                throw new XDPPParameterException("localPort");
            }
            // The argument checks run before this test, so bad arguments are reported even while a
            // connection is already open.
            if (Connected)
            {
                throw new XDPPConnectionException("There is already an active connection");
            }

            // IPAddress.Parse accepts only a literal address. A host name throws FormatException,
            // which is not wrapped in an XDPP exception.
            IPEndPoint remoteEndPt = new IPEndPoint(IPAddress.Parse(remoteAddress), remotePort);
            AvTCPIPClientHost.ConnectSpec connectSpec = new AvTCPIPClientHost.ConnectSpec(localPort, remoteEndPt);
            try
            {
                // Synchronous mode makes the call return only once the attempt has finished. A
                // SocketException is rethrown as XDPPConnectionException, with the endpoint in the
                // message.
                _clientHost.MakeConnection(connectSpec, AvCommsTypes.SynchMode.Synchronous );
            }
            catch (System.Net.Sockets.SocketException exc)
            {
                throw new XDPPConnectionException(string.Format("Unable to connect to {0}", remoteEndPt.ToString()), exc);
            }

     		if (_log.IsTraceEnabled)
			{
				_log.Trace("Connect exit");
			}
        }

		public override void Disconnect()
        {
			if (_log.IsTraceEnabled)
			{
				_log.Trace("Disconnect enter");
			}

            if (!Connected)
            {
                throw new XDPPConnectionException("There is no active connection");
            }
            _connection.Disconnect(AvCommsTypes.SynchMode.Synchronous);

			if (_log.IsTraceEnabled)
			{
				_log.Trace("Disconnect exit");
			}
        }
        #endregion

        #region Private Command Processing
        /// <summary>
        /// Each of the three event handlers ignores the connection argument and passes only the
        /// payload to the matching base class handler.
        /// </summary>
        void _service_ConnectionRawDataReceived(AvTCPIPConnection connection, byte[] rawData)
        {
			if (_log.IsTraceEnabled)
			{
				_log.Trace("_service_ConnectionRawDataReceived enter");
			}

            this.HandleRawData(rawData);

			if (_log.IsTraceEnabled)
			{
				_log.Trace("_service_ConnectionRawDataReceived exit");
			}
        }

        void _service_ConnectionPacketReceived(AvTCPIPConnection connection, DataPacket packet)
        {
			if (_log.IsTraceEnabled)
			{
				_log.Trace("_service_ConnectionPacketReceived enter");
			}

            this.HandlePacket(packet);

			if (_log.IsTraceEnabled)
			{
				_log.Trace("_service_ConnectionPacketReceived exit");
			}
        }

        void _service_ConnectionAcknowledgementReceived(AvTCPIPConnection connection, int acknowledgementCode)
        {
			if (_log.IsTraceEnabled)
			{
				_log.Trace("_service_ConnectionAcknowledgementReceived enter");
			}

            this.HandleAcknowledgement(acknowledgementCode);

			if (_log.IsTraceEnabled)
			{
				_log.Trace("_service_ConnectionAcknowledgementReceived exit");
			}
        }
        #endregion

    }
}
