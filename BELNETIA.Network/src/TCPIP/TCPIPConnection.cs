/*
 * Wraps one Socket together with the TCPIPHost that carries out its I/O. Send, Receive and
 * Disconnect do nothing unless the socket reports itself connected, and then pass this connection
 * to the host. Disconnect saves the remote endpoint before the host closes the link, so
 * RemoteEndpoint can still answer afterwards. Disposal by the user disconnects synchronously if
 * needed, then closes the socket and clears it, after which the connection reports not connected.
 */
using System;
using System.Net;
using System.Net.Sockets;

using NLog;
using BELNETIA.Network.Common;

namespace BELNETIA.Network.TCPIP
{
    public class TCPIPConnection : Disposable, ICommsConnection
    {
        /// <summary>
        /// Both the host and the socket are required; the socket's connection state is not checked
        /// here.
        /// </summary>
        public TCPIPConnection(TCPIPHost host, Socket socket)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPConnection.TCPIPConnection");
            }

            //------------------
            if (host == null)
            {
                throw new ArgumentNullException();
            }
            if (socket == null)
            {
                throw new ArgumentNullException();
            }

            _socket = socket;
            _host = host;
            //------------------

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPConnection.TCPIPConnection");
            }
        }

        /// <summary>
        /// Only user disposal touches the socket: it first disconnects synchronously through the
        /// host if still connected, then closes the socket and clears the field. The other path
        /// leaves the socket as it is.
        /// </summary>
        protected override void Free(bool disposedByUser)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPConnection.Free");
            }

            //------------------
            if (disposedByUser)
            {
                if (IsConnected)
                {
                    Disconnect(CommsTypes.SynchMode.Synchronous);
                }
                Socket.Close();
                Socket = null;
            }

            base.Free(disposedByUser);
            //------------------

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPConnection.Free");
            }
        }

        /// <summary>
        /// Order matters: keep-alive is switched off while the socket is still connected, since the
        /// setter ignores a disconnected socket, and the endpoint is saved before the host
        /// disconnects, since RemoteEndPoint can become null once the link closes.
        /// </summary>
        public void Disconnect(CommsTypes.SynchMode mode)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPConnection.Disconnect");
            }

            //------------------
            if (IsConnected)
            {
                KeepAlive = false;

                _lastEndPoint = RemoteEndpoint;

                Host.Disconnect(this, mode);
            }
            //------------------

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPConnection.Disconnect");
            }
        }

        /// <summary>
        /// Returns nothing itself and does nothing when not connected; the host receives this
        /// connection and the limit.
        /// </summary>
        public void Receive(int maxBytesToReceive, CommsTypes.SynchMode mode)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPConnection.Receive");
            }

            //------------------
            if (IsConnected)
            {
                Host.Receive(this, maxBytesToReceive, mode);
            }
            //------------------

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPConnection.Receive");
            }
        }

        /// <summary>
        /// A null buffer is rejected even when disconnected, while a non-null buffer on a
        /// disconnected socket is dropped without an error.
        /// </summary>
        public void Send(byte[] buffer, CommsTypes.SynchMode mode)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPConnection.Send");
            }

            //------------------
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            if (IsConnected)
            {
                Host.Send(this, buffer, mode);
            }
            //------------------

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPConnection.Send");
            }
        }

        /// <summary>
        /// Any exception while reading the remote endpoint, including a null socket or a null
        /// endpoint, gives the text "Connection closed".
        /// </summary>
        public override string ToString()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPConnection.ToString");
            }

            string _retVal;
            try
            {
                _retVal = Socket.RemoteEndPoint.ToString();
            }
            catch
            {
                _retVal = "Connection closed";
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPConnection.ToString");
            }
            
            return _retVal;
        }

        /// <summary>
        /// An opaque slot for callers; this class never reads it.
        /// </summary>
        public object CustomData
        {
            get
            {
                return _customData;
            }

            set
            {
                _customData = value;
            }
        }

        /// <summary>
        /// False once Free has cleared the socket, otherwise whatever Socket.Connected reports.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (Socket != null)
                {
                    if (Socket.Connected)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Write-only; the value is ignored while the socket is not connected.
        /// </summary>
        public bool KeepAlive
        {
            set
            {
                if (IsConnected)
                {
                    Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, value);
                }
            }
        }

        /// <summary>
        /// Null when the socket has been cleared or its local endpoint is not an IPEndPoint.
        /// </summary>
        public IPEndPoint LocalEndpoint
        {
            get
            {
                if (Socket != null)
                {
                    return Socket.LocalEndPoint as IPEndPoint;
                }

                return null;
            }
        }

        /// <summary>
        /// Falls back to the endpoint saved by Disconnect, which stays null until Disconnect has
        /// run while connected.
        /// </summary>
        public IPEndPoint RemoteEndpoint
        {
            get
            {
                if (Socket != null)
                {
                    // when a connection closes, "RemoteEndPoint" becomes null
                    if (Socket.RemoteEndPoint == null)
                    {
                        return _lastEndPoint;
                    }
                    else
                    {
                        return Socket.RemoteEndPoint as IPEndPoint;
                    }
                }
                else
                {
                    if (_lastEndPoint != null)
                    {
                        return _lastEndPoint;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Reads the socket's count of bytes waiting to be read; unlike the endpoint properties it
        /// does not check for a null socket.
        /// </summary>
        public int AvailableBytes
        {
            get
            {
                return Socket.Available;
            }
        }

        //-------------------------------------------------------------------------------

        protected internal Socket Socket
        {
            get
            {
                return _socket;
            }
            set
            {
                _socket = value;
            }
        }

        protected TCPIPHost Host
        {
            get
            {
                return _host;
            }
            set
            {
                _host = value;
            }
        }

        /// <summary>
        /// True until the object is disposed, regardless of whether the socket is connected.
        /// </summary>
        protected internal bool Active
        {
            get
            {
                return !Disposed;
            }
        }

        //-------------------------------------------------------------------------------

        private Socket _socket;
        private TCPIPHost _host;
        private object _customData;
        /// <summary>
        /// Set only in Disconnect, from the remote endpoint as it was just before the host
        /// disconnected.
        /// </summary>
        private IPEndPoint _lastEndPoint;

        private static Logger _log = LogManager.GetCurrentClassLogger();
    }
}
