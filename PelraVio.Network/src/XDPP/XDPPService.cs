// Copied from 001 BELNETIA.Network.XDPP.XDPPService (the same class), with 024's Av* names.
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;

using NLog;
using PelraVio.Network.Common;
using PelraVio.Network.TCPIP;

namespace PelraVio.Network.XDPP
{
    /// <summary>
    /// Service layer that splits received TCP bytes into packets and raises one event per packet
    /// type; each connection this service handles has its own packet buffer.
    /// </summary>
    public sealed class XDPPService : AvTCPIPService
    {
        /// <summary>
        /// Shared by every instance; each trace call below is wrapped in an IsTraceEnabled check,
        /// so when tracing is off the endpoint and packet contents are never formatted.
        /// </summary>
        private static Logger _log = LogManager.GetCurrentClassLogger();

        // Delegates:
        public delegate void ConnectionChangedEventHandler(AvTCPIPConnection connection);
        public delegate void ConnectionPacketEventHandler(AvTCPIPConnection connection, DataPacket packet);
        public delegate void ConnectionAcknowledgementEventHandler(AvTCPIPConnection connection, int acknowledgementCode);
        public delegate void ConnectionRawDataEventHandler(AvTCPIPConnection connection, byte[] rawData);

        // Events:
        public event ConnectionChangedEventHandler ConnectionOpened;
        public event ConnectionChangedEventHandler ConnectionClosed;
        public event ConnectionPacketEventHandler ConnectionPacketReceived;
        public event ConnectionAcknowledgementEventHandler ConnectionAcknowledgementReceived;
        public event ConnectionRawDataEventHandler ConnectionRawDataReceived;

        // Members:
        private readonly Dictionary<AvTCPIPConnection, DataPacketBuffer> _packetBuffers = new Dictionary<AvTCPIPConnection, DataPacketBuffer>();

        // Constructor:
        public XDPPService()
        {
        }

        // Overrides:
        public override void OnConnected(AvCommsEventArgs connectEventArgs)
        {
            ConnectEventArgs connectEvent = connectEventArgs as ConnectEventArgs;
            if(_log.IsTraceEnabled)
            {
                _log.Trace("OnConnected enter");
                _log.Trace("[CONNECTED] Local[{0}] to  Remote[{1}]", connectEvent.TcpConnection.LocalEndpoint, connectEvent.TcpConnection.RemoteEndpoint);
            }

            // Each subscriber is started separately with BeginInvoke, so OnConnected does not wait
            // for them and they may still be running when the receive below is started;
            // XDPPConnection's handler sets its _connection there, so Connected can read false for
            // a short time after the connect.
            if (ConnectionOpened != null)
            {
                foreach (ConnectionChangedEventHandler handler in ConnectionOpened.GetInvocationList())
                {
                    handler.BeginInvoke(connectEvent.TcpConnection, null, null);
                }
            }

            // Starts an asynchronous receive with a 1024-byte size only after the Opened handlers
            // have been queued.
            connectEvent.TcpConnection.Receive(1024, AvCommsTypes.SynchMode.Asynchronous);

            if(_log.IsTraceEnabled)
            {
                _log.Trace("OnConnected exit");
            }
        }

        public override void OnDisconnected(AvCommsEventArgs disconnectEventArgs)
        {
            DisconnectEventArgs disconnectEvent = disconnectEventArgs as DisconnectEventArgs;
            if(_log.IsTraceEnabled)
            {
                _log.Trace("OnDisconnected enter");
                _log.Trace("[DISCONNECTED] Local[{0}] from Remote[{1}]", disconnectEvent.TcpConnection.LocalEndpoint, disconnectEvent.TcpConnection.RemoteEndpoint);
            }

            // Unlike ConnectionOpened, closed subscribers run synchronously, before this
            // connection's packet buffer is dropped.
            if (ConnectionClosed != null)
            {
                ConnectionClosed(disconnectEvent.TcpConnection);
            }

            // The lock matches the one in OnReceived, which may be adding a buffer for a
            // connection at the same time. Removing also drops any bytes of an unfinished packet,
            // and a key that is not there is ignored.
            lock (_packetBuffers)
            {
                _packetBuffers.Remove(disconnectEvent.TcpConnection);
            }

            if(_log.IsTraceEnabled)
            {
                _log.Trace("OnDisconnected exit");
            }
        }

        public override void OnReceived(AvCommsEventArgs receivedEventArgs)
        {
            DataTransferEventArgs transferEvent = receivedEventArgs as DataTransferEventArgs;
            if(_log.IsTraceEnabled)
            {
                _log.Trace("OnReceived enter");
                _log.Trace("[RCV] {0} bytes from Remote[{1}]", transferEvent.Length, transferEvent.TcpConnection.RemoteEndpoint);
            }

            // A null buffer or a zero-length receive touches no buffer and raises no event.
            if ((transferEvent.Buffer != null) && (transferEvent.Length > 0))
            {
                DataPacketBuffer packetBuffer;
                // The lock covers only the lookup and the first-time creation; Push and Pop below
                // run outside it on this connection's own buffer.
                lock (_packetBuffers)
                {
                    if (!_packetBuffers.TryGetValue(transferEvent.TcpConnection, out packetBuffer))
                    {
                        packetBuffer = new DataPacketBuffer(1024);
                        _packetBuffers[transferEvent.TcpConnection] = packetBuffer;
                    }
                }
                // A packet may arrive split over several receives, or one receive may hold several
                // packets, so the bytes are stored first and whole packets are taken out in the
                // loop.
                packetBuffer.Push(transferEvent.Buffer, transferEvent.Length);

                DataPacket packet = null;
                XDPPPacketFormatter.PacketType packetType = XDPPPacketFormatter.PacketType.Invalid;
                int acknowledgementCode = -1;
                byte[] buffer = null;
                do
                {
                    packetType = XDPPPacketFormatter.PacketType.Invalid;
                    // Fills only the output that matches the type: the DataPacket for Request,
                    // acknowledgementCode for Acknowledgement, buffer for Raw.
                    packet = packetBuffer.Pop(out packetType, out acknowledgementCode, out buffer);
                    switch (packetType)
                    {
                        case XDPPPacketFormatter.PacketType.Request: // DataPacket sent by external appl.
                            // A request is acknowledged only when someone subscribes; with no
                            // subscriber it is dropped and its sender gets no acknowledgement.
                            if (ConnectionPacketReceived != null)
                            {
                                // The acknowledgement goes out before the event, so the sender's
                                // wait can end even if the handler takes long or throws.
                                SendAcknowledgement(transferEvent.TcpConnection, packet);
                                ConnectionPacketReceived(transferEvent.TcpConnection, packet);
                                if(_log.IsTraceEnabled)
                                {
                                    _log.Trace("Start Packet Received:");
                                    foreach(string key in packet.Keys)
                                    {
                                        _log.Trace("Entry: Key={0} Value={1}", key, packet.GetString(key));
                                    }
                                    _log.Trace("End Packet Received:");
                                }
                            }
                            break;

                        case XDPPPacketFormatter.PacketType.Acknowledgement: // Acknowledgement.
                            if(ConnectionAcknowledgementReceived != null)
                            {
                                // The code is the packet ID the peer acknowledges, as built by its
                                // own SendAcknowledgement.
                                ConnectionAcknowledgementReceived(transferEvent.TcpConnection, acknowledgementCode);
                            }
                            break;

                        case XDPPPacketFormatter.PacketType.Raw: // Raw data.
                            if(ConnectionRawDataReceived != null)
                            {
                                ConnectionRawDataReceived(transferEvent.TcpConnection, buffer);
                            }
                            break;

                        // Invalid is also how processing ends once the stored bytes no longer hold
                        // a whole packet, so any incomplete bytes stay in the buffer for the next
                        // receive.
                        case XDPPPacketFormatter.PacketType.Invalid:
                            if(_log.IsDebugEnabled)
                            {
                                _log.Debug("OnReceived: invalid packet received");
                            }
                            // Returning here leaves the method without the exit trace.
                            return;
                    }

                    // Loop back and process until no valid packet can be built.
                } while ((packetType == XDPPPacketFormatter.PacketType.Request) || (packetType == XDPPPacketFormatter.PacketType.Acknowledgement) || (packetType == XDPPPacketFormatter.PacketType.Raw));
            }

            if(_log.IsTraceEnabled)
            {
                _log.Trace("OnReceived exit");
            }
        }

        public override void OnSent(AvCommsEventArgs sentEventArgs)
        {
            // Sending needs no follow-up here; the override only traces the size and endpoint.
            DataTransferEventArgs transferEvent = sentEventArgs as DataTransferEventArgs;
            if(_log.IsTraceEnabled)
            {
                _log.Trace("OnSent enter");
                _log.Trace("[SND] {0} bytes to  Remote[{1}]", transferEvent.Length, transferEvent.TcpConnection.RemoteEndpoint);
            }

            if(_log.IsTraceEnabled)
            {
                _log.Trace("OnSent exit");
            }
        }

        // Methods:
        private void SendAcknowledgement(AvTCPIPConnection connection, DataPacket packet)
        {
            if(_log.IsTraceEnabled)
            {
                _log.Trace("SendAcknowledgement enter");
            }

            // The acknowledgement is built from the received packet and sent synchronously on the
            // connection it came from, on the receiving thread, so OnReceived does not go on to
            // the next packet until it is sent.
            byte[] buffer = XDPPPacketFormatter.CreateAcknowledgementBuffer(packet);
            connection.Send(buffer, AvCommsTypes.SynchMode.Synchronous);

            if(_log.IsTraceEnabled)
            {
                _log.Trace("SendAcknowledgement exit");
            }
        }
    }
}
