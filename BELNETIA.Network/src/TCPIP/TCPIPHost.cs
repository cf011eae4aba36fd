/*
 * Base class for TCP hosts. It keeps a list of connections and runs their socket receive, send and
 * disconnect, each either blocking or through Begin/End callbacks. Results go to the ICommsService
 * given at construction: OnReceived and OnSent for data, and OnDisconnected after a connection has
 * been disposed. Socket errors are answered by disconnecting the connection. An error raised while
 * doing so is wrapped in a CommsException and passed to OnException subscribers. Start and Stop
 * toggle a running flag, and Stop disconnects every tracked connection. Once Disposed is true, the
 * connection methods and Start/Stop pass their null checks and then do nothing.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Net.Sockets;
using NLog;
using BELNETIA.Network.Common;

namespace BELNETIA.Network.TCPIP
{
    public class TCPIPHost : Disposable
    {
        /// <summary>
        /// The nested MessageData class declares its own logger field, which hides this one inside
        /// that class.
        /// </summary>
        private static Logger _log = LogManager.GetCurrentClassLogger();

        // Nested classes:
        private class MessageData
        {
            /// <summary>
            /// Belongs to MessageData itself and is used only for its constructor's trace lines.
            /// </summary>
            private static Logger _log = LogManager.GetCurrentClassLogger();

            /// <summary>
            /// The connection that owns the pending receive or send. Callbacks use it to reach the
            /// socket again.
            /// </summary>
            private TCPIPConnection _connection;
            /// <summary>
            /// For a receive, this is the array the socket fills, and it is reused for every
            /// re-armed receive. For a send, it is the caller's array, which is reported back in
            /// OnSent.
            /// </summary>
            private byte[] _buffer;

            /// <summary>
            /// Pairs a connection with its buffer so that one object can travel as the AsyncState
            /// of BeginReceive or BeginSend. Both arguments are required, and neither can change
            /// afterwards.
            /// </summary>
            public MessageData(TCPIPConnection connection, byte[] buffer)
            {
                if (_log.IsDebugEnabled)
                {
                    _log.Debug("Entry method : TCPIPHost.MessageData.MessageData");
                }

                if (connection == null)
                {
                    throw new ArgumentNullException();
                }
                if (buffer == null)
                {
                    throw new ArgumentNullException();
                }

                _connection = connection;
                _buffer = buffer;

                if (_log.IsDebugEnabled)
                {
                    _log.Debug("Exit method : TCPIPHost.MessageData.MessageData");
                }
            }

            // Properties:
            public TCPIPConnection Connection
            {
                get
                {
                    return _connection;
                }
            }

            public byte[] Buffer
            {
                get
                {
                    return _buffer;
                }
            }
        }

        // Members:
        private ICommsService _service = null;
        /// <summary>
        /// Every add and remove locks on this list. StopConnections reads it through index 0 until
        /// it is empty.
        /// </summary>
        private List<ICommsConnection> _connections = null;
        /// <summary>
        /// Becomes true in Start and false in Stop. It decides whether Stop has connections to
        /// close and whether Start throws.
        /// </summary>
        private bool _running = false;
        /// <summary>
        /// Backing delegate for the OnException event. It is null while nobody is subscribed.
        /// </summary>
        private event CommsException.OnExceptionDelegate _onExceptionEvent;

        // Constructor:
        protected TCPIPHost(ICommsService service)
        {
            // Hosts are created only by subclasses. A new host starts stopped with an empty
            // connection list.
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPHost.TCPIPHost");
            }

            if (service == null)
            {
                throw new ArgumentNullException();
            }

            _service = service;
            _connections = new List<ICommsConnection>();
            _running = false;

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPHost.TCPIPHost");
            }
        }

        // Overrides:
        protected override void Free(bool disposedByUser)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPHost.Free");
            }

            // On disposal this only empties the list. It does not close any socket; Stop is the
            // method that closes them, through StopConnections.
            if (disposedByUser)
            {
                // Free up all the connections.
                _connections.Clear();
            }

            base.Free(disposedByUser);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPHost.Free");
            }
        }

        // Member methods:
        protected void AddConnection(ICommsConnection connection)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPHost.AddConnection");
            }

            if (connection == null)
            {
                throw new ArgumentNullException();
            }

            // After disposal the connection is not recorded, and no error is raised.
            if (!Disposed)
            {
                lock (_connections)
                {
                    _connections.Add(connection);
                }
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPHost.AddConnection");
            }
        }

        /// <summary>
        /// Called both by the disconnect paths and by StopConnections. Removing a connection that
        /// is not in the list, or removing it twice, has no effect, because List.Remove just
        /// returns false.
        /// </summary>
        protected void RemoveConnection(ICommsConnection connection)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPHost.RemoveConnection");
            }

            if (connection == null)
            {
                throw new ArgumentNullException();
            }

            if (!Disposed)
            {
                lock (_connections)
                {
                    _connections.Remove(connection);
                }
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPHost.RemoveConnection");
            }
        }

        /// <summary>
        /// Shuts down both directions of the socket first. It then either closes the socket at once
        /// (Synchronous) or hands the close to DisconnectCallback (Asynchronous). Nothing happens
        /// if the socket is already null or the connection is inactive. This method can therefore
        /// run more than once for the same connection without closing it twice.
        /// </summary>
        protected internal void Disconnect(ICommsConnection connection, CommsTypes.SynchMode mode)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPHost.Disconnect");
            }

            if (connection == null)
            {
                throw new ArgumentNullException();
            }

            if (!Disposed)
            {
                // The cast assumes the connection was created by a TCP host. Everything below uses
                // the TCP-specific Socket and Active members.
                TCPIPConnection tcpIpConnection = connection as TCPIPConnection;
                // DisconnectCallback sets Socket to null once it finishes, so a later Disconnect
                // call on the same connection stops at this check.
                if ((tcpIpConnection.Socket != null) && (tcpIpConnection.Active))
                {
                    try
                    {
                        // First stop all sending and receiving.
                        tcpIpConnection.Socket.Shutdown(SocketShutdown.Both);

                        // Shutdown has already stopped all traffic, so both branches below only
                        // release the socket and report the loss.
                        if (mode == CommsTypes.SynchMode.Asynchronous)
                        {
                            if (_log.IsInfoEnabled)
                            {
                                _log.Info("mode is Asynchronous, begin disconnect");
                            }
                            
                            // The true argument asks the socket to allow reuse after the
                            // disconnect. The connection travels as the state object so that
                            // DisconnectCallback can find it again.
                            tcpIpConnection.Socket.BeginDisconnect(true, new AsyncCallback(DisconnectCallback), tcpIpConnection);
                        }
                        else
                        {
                            if (_log.IsInfoEnabled)
                            {
                                _log.Info("mode is not Asynchronous, removing connection");
                            }

                            // The connection leaves the host's list before the socket closes.
                            // StopConnections and ConnectionCount stop seeing it even if the close
                            // below throws.
                            RemoveConnection(tcpIpConnection);

                            // Attempt to lock on to the current socket object for conflicting asynchronous disconnects.
                            lock (tcpIpConnection.Socket)
                            {
                                // Socket is not already closed asynchronously, so continue:
                                if (tcpIpConnection.Active)
                                {
                                    // Disconnect synchronously:
                                    tcpIpConnection.Socket.Close(10);
                                    // Now do any specific required handling:
                                    HandleDisconnect(tcpIpConnection);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors are not passed back to the caller. They reach OnException
                        // subscribers only, and they are dropped when there are none.
                        HandleException(new CommsException("Error when disconnecting: " + ex.Message, ex));
                    }
                }
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPHost.Disconnect");
            }
        }

        /// <summary>
        /// Completes an asynchronous disconnect. It drops the connection from the list and then, if
        /// the connection is still active, ends the disconnect and reports the loss. The second
        /// check of Active inside the lock means that a synchronous close which got there first
        /// makes this callback do nothing further.
        /// </summary>
        private void DisconnectCallback(IAsyncResult ar)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPHost.DisconnectCallback");
            }

            if (!Disposed)
            {
                try
                {
                    // AsyncState is the TCPIPConnection passed to BeginDisconnect in Disconnect.
                    TCPIPConnection tcpIpConnection = ar.AsyncState as TCPIPConnection;

                    // Remove this connection now, since we're about to disconnect:
                    RemoveConnection(tcpIpConnection);

                    // Checked once without the lock to skip the lock for connections that are
                    // already closed, and again inside it because another thread may close the
                    // socket in between.
                    if (tcpIpConnection.Active)
                    {
                        // Attempt to lock on to the current socket object for conflicting asynchronous disconnects.
                        lock (tcpIpConnection.Socket)
                        {
                            // Socket is not already disconnected asynchronously, so disconnect now:
                            if (tcpIpConnection.Active)
                            {
                                // Disconnect asynchronously.
                                tcpIpConnection.Socket.EndDisconnect(ar);
                                // Now do any specific required handling:
                                HandleDisconnect(tcpIpConnection);
                                // Cleared after HandleDisconnect has disposed the connection.
                                // Later Disconnect, Receive or Send calls find no socket to use.
                                tcpIpConnection.Socket = null;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Like the synchronous path, failures go only to OnException subscribers.
                    HandleException(new CommsException("Error when disconnecting asynchronously", ex));
                }
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPHost.DisconnectCallback");
            }
        }

        /// <summary>
        /// Shared final step of both disconnect paths, and it always runs under the socket lock.
        /// The connection is disposed before the service hears of the loss, so service handlers
        /// receive a connection that is already disposed.
        /// </summary>
        private void HandleDisconnect(TCPIPConnection tcpConnection)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPHost.HandleDisconnect");
            }

            if (tcpConnection == null)
            {
                // Both callers pass a connection they have already dereferenced, so this check
                // only guards future callers.
                throw new ArgumentNullException();
            }

            // Now free off the connection.
            tcpConnection.Dispose();

            // Notification of the disconnection:
            Service.OnDisconnected(new TCPIPService.DisconnectEventArgs(tcpConnection));

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPHost.HandleDisconnect");
            }
        }
        
        /// <summary>
        /// Reads at most maxBytesToReceive bytes into a new buffer. In Synchronous mode it blocks
        /// for one read. In Asynchronous mode it starts a loop that BeginReceiveCallback keeps
        /// re-arming. For example, XDPPService calls this with 1024 and Asynchronous as soon as a
        /// connection opens. A SocketException disconnects the connection, and other exceptions
        /// reach the caller.
        /// </summary>
        protected internal void Receive(ICommsConnection connection, int maxBytesToReceive, CommsTypes.SynchMode mode)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPHost.Receive");
            }

            if (connection == null)
            {
                throw new ArgumentNullException();
            }

            if (!Disposed)
            {
                try
                {
                    TCPIPConnection tcpIpConnection = connection as TCPIPConnection;
                    if (tcpIpConnection.Active)
                    {
                        // Allocated per call. In asynchronous mode this one array is then reused
                        // for the life of the receive loop.
                        byte[] buffer = new byte[maxBytesToReceive];

                        // Built even on the synchronous path, where it is not needed. It is a
                        // required argument only for BeginReceive.
                        MessageData data = new MessageData(tcpIpConnection, buffer);

                        if (mode == CommsTypes.SynchMode.Asynchronous)
                        {
                            // Returns at once; the data arrives in BeginReceiveCallback on a
                            // thread-pool thread.
                            tcpIpConnection.Socket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, new AsyncCallback(BeginReceiveCallback), data);
                        }
                        else
                        {
                            // The buffer length is passed, so one read never returns more than
                            // maxBytesToReceive bytes. It may return fewer, for example 300 of
                            // 1024. OnReceived then gets the count 300 rather than the buffer
                            // length.
                            int numBytesReceived = tcpIpConnection.Socket.Receive(buffer, buffer.Length, SocketFlags.None);
                            // Only invoke the event handler if some data came through (socket could have been shutdown in the mean time).
                            if (numBytesReceived > 0)
                            {
                                Service.OnReceived(new TCPIPService.DataTransferEventArgs(tcpIpConnection, buffer, numBytesReceived));
                            }
                            else
                            {
                                // A read of 0 bytes means the peer closed its side. Disconnecting
                                // goes back through the connection's own Disconnect rather than
                                // straight to the socket.
                                tcpIpConnection.Disconnect(CommsTypes.SynchMode.Synchronous);
                            }
                        }
                    }
                }
                catch (SocketException)
                {
                    // This is what .NET throws when the underlying connection is broken.
                    try
                    {
                        // The connection is treated as broken. A failure to disconnect it goes to
                        // OnException instead of the caller.
                        connection.Disconnect(CommsTypes.SynchMode.Synchronous);
                    }
                    catch (Exception ex)
                    {
                        HandleException(new CommsException("Error during Receive", ex));
                    }
                }
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPHost.Receive");
            }
        }

        /// <summary>
        /// Completes one asynchronous read and, if data came in, hands it to the service before
        /// starting the next read. Because the next BeginReceive is issued only after OnReceived
        /// returns, reads on a single connection never overlap. Each connection's OnReceived calls
        /// therefore arrive one at a time and in order.
        /// </summary>
        private void BeginReceiveCallback(IAsyncResult ar)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPHost.BeginReceiveCallback");
            }

            if (!Disposed)
            {
                // AsyncState is the MessageData built in Receive, so the same connection and
                // buffer come back on every loop.
                MessageData data = ar.AsyncState as MessageData;
                TCPIPConnection tcpIpConnection = data.Connection;
                try
                {
                    if (tcpIpConnection.Active)
                    {
                        byte[] buffer = data.Buffer;
                        int bytesReceived = 0;

                        // This may throw if the connection is broken.
                        bytesReceived = tcpIpConnection.Socket.EndReceive(ar);

                        // Zero bytes means the peer closed its side, so that branch disconnects
                        // instead of re-arming.
                        if (bytesReceived > 0)
                        {
                            Service.OnReceived(new TCPIPService.DataTransferEventArgs(tcpIpConnection, buffer, bytesReceived));
                            // The re-armed read writes into the same buffer. The service must
                            // consume or copy the bytes before OnReceived returns, or the next
                            // read overwrites them.
                            if (tcpIpConnection.IsConnected)
                            {
                                // The same MessageData is passed again, so this callback keeps
                                // running until a read returns 0, throws, or the connection
                                // reports that it is not connected.
                                tcpIpConnection.Socket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, new AsyncCallback(BeginReceiveCallback), data);
                            }
                        }
                        else
                        {
                            // Once disconnected, the loop ends because no new BeginReceive is
                            // issued.
                            tcpIpConnection.Disconnect(CommsTypes.SynchMode.Synchronous);
                        }
                    }
                }
                catch (ObjectDisposedException)
                {
                    // This is what .NET throws when the underlying connection is broken.
                    try
                    {
                        // Only a null check on the connection here; a socket that is already
                        // closed still reaches Disconnect, which skips connections with no socket
                        // or inactive ones.
                        if (tcpIpConnection != null)
                        {
                            tcpIpConnection.Disconnect(CommsTypes.SynchMode.Synchronous);
                        }
                    }
                    catch (Exception ex)
                    {
                        HandleException(new CommsException("ObjectDisposedException Error during asynchronous Receive", ex));
                    }
                }
                catch (SocketException)
                {
                    // This is what .NET throws when the underlying connection is broken.
                    try
                    {
                        // A SocketException ends the receive loop in the same way as a closed
                        // socket.
                        tcpIpConnection.Disconnect(CommsTypes.SynchMode.Synchronous);
                    }
                    catch (Exception ex)
                    {
                        HandleException(new CommsException("Error during asynchronous Receive", ex));
                    }
                }
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPHost.BeginReceiveCallback");
            }
        }

        /// <summary>
        /// Writes the whole buffer, blocking (Synchronous) or through BeginSendCallback
        /// (Asynchronous), and reports the byte count via OnSent. A SocketException disconnects the
        /// connection and is then thrown to the caller. Any other exception disconnects the
        /// connection and is not thrown.
        /// </summary>
        protected internal void Send(ICommsConnection connection, byte[] buffer, CommsTypes.SynchMode mode)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPHost.Send");
            }

            if (connection == null)
            {
                throw new ArgumentNullException();
            }
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            if (!Disposed)
            {
                try
                {
                    TCPIPConnection tcpIpConnection = connection as TCPIPConnection;
                    if (tcpIpConnection.Active)
                    {
                        if (mode == CommsTypes.SynchMode.Asynchronous)
                        {
                            // A new MessageData carries the caller's array to the callback, so
                            // that the same array can be reported in OnSent. The caller should not
                            // change the array until the send completes.
                            tcpIpConnection.Socket.BeginSend(buffer, 0, buffer.Length, SocketFlags.None, new AsyncCallback(BeginSendCallback), new MessageData(tcpIpConnection, buffer));
                        }
                        else
                        {
                            // Socket.Send blocks until the data is handed to the socket. The
                            // number of bytes it returns, rather than the buffer length, goes to
                            // OnSent.
                            int bytesSent = tcpIpConnection.Socket.Send(buffer);
                            Service.OnSent(new TCPIPService.DataTransferEventArgs(tcpIpConnection, buffer, bytesSent));
                        }
                    }
                }
                catch (SocketException sockex)
                {
                    // The connection is disconnected first, so the caller receives the exception
                    // for a connection that is already closed.
                    connection.Disconnect(CommsTypes.SynchMode.Synchronous);
                    // Thrown again so that a synchronous caller learns that the send failed.
                    throw sockex;
                }
                catch (Exception)
                {
                    try
                    {
                        // When remote machine disconnects, Socket.Send should generate a SocketException. However, it also seems to generate a NullReferenceException, so catch that as well:
                        connection.Disconnect(CommsTypes.SynchMode.Synchronous);
                    }
                    catch (Exception ex)
                    {
                        HandleException(new CommsException("Error during Send", ex));
                    }
                }
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPHost.Send");
            }
        }

        private void BeginSendCallback(IAsyncResult ar)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPHost.BeginSendCallback");
            }

            if (!Disposed)
            {
                MessageData data = ar.AsyncState as MessageData;
                TCPIPConnection tcpIpConnection = data.Connection;
                try
                {
                    if (tcpIpConnection.Active)
                    {
                        byte[] buffer = data.Buffer;
                        // This may throw if the connection is broken.
                        int bytesSent = tcpIpConnection.Socket.EndSend(ar);
                        // Reports the count EndSend returned, together with the original buffer
                        // from MessageData.
                        Service.OnSent(new TCPIPService.DataTransferEventArgs(tcpIpConnection, buffer, bytesSent));
                    }
                }
                catch (SocketException)
                {
                    try
                    {
                        // Socket failures end with the connection disconnected. Errors from the
                        // disconnect itself go to OnException.
                        tcpIpConnection.Disconnect(CommsTypes.SynchMode.Synchronous);
                    }
                    catch (Exception ex)
                    {
                        HandleException(new CommsException("Error during asynchronous Send", ex));
                    }
                }
                catch (Exception)
                {
                    try
                    {
                        // A connection closed while the send was pending can throw ObjectDisposed or NullReference here.
                        tcpIpConnection.Disconnect(CommsTypes.SynchMode.Synchronous);
                    }
                    catch (Exception ex)
                    {
                        HandleException(new CommsException("Error during asynchronous Send", ex));
                    }
                }
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPHost.BeginSendCallback");
            }
        }

        // Event handling.
        #region Event Handeling
        internal void HandleException(CommsException ex)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPHost.HandleException");
            }

            // Raises OnException on the calling thread, which may be a socket callback thread.
            // When there are no subscribers the exception is dropped.
            if(_onExceptionEvent != null)
                _onExceptionEvent(ex);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPHost.HandleException");
            }
        }

        /// <summary>
        /// Explicit accessors over the private delegate. HandleException reads that delegate
        /// directly.
        /// </summary>
        public event CommsException.OnExceptionDelegate OnException
        {
            add
            {
                _onExceptionEvent += value;
            }
            remove
            {
                _onExceptionEvent -= value;
            }
        }
        #endregion

        // Properties:
        #region Properties.
        public virtual void Start()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPHost.Start");
            }

            // Start only sets the flag. It opens no socket, so subclasses that override it must do
            // their own listening or connecting.
            if (!Disposed)
            {
                // Calling Start twice without Stop in between throws. After Stop it can be called
                // again.
                if (_running)
                {
                    throw new CommsException("Attempt to Start() already running host.");
                }
                _running = true;
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPHost.Start");
            }
        }

        /// <summary>
        /// Disconnects every tracked connection only if the host was running, then clears the flag.
        /// Calling it on a stopped host is harmless.
        /// </summary>
        public virtual void Stop()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPHost.Stop");
            }

            if (!Disposed)
            {
                if (_running)
                {
                    StopConnections();
                }

                _running = false;
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPHost.Stop");
            }
        }

        /// <summary>
        /// Drains the connection list from the front, one connection at a time. Synchronous
        /// disconnects are used, so each socket is closed before the next is taken.
        /// </summary>
        protected void StopConnections()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : TCPIPHost.StopConnections");
            }

            if (!Disposed && _connections != null)
            {
                // Each connection is removed after its Disconnect, even one that is already
                // inactive or whose Disconnect failed. Exceptions are
                // swallowed so one failure does not stop the rest.
                while (_connections.Count > 0)
                {
                    // The list is read without the lock here. Other threads can still add or
                    // remove connections while this loop runs.
                    ICommsConnection connection = _connections[0];
                    try
                    {
                        // This should remove this connection from both the host and service connection lists.
                        connection.Disconnect(CommsTypes.SynchMode.Synchronous);
                    }
                    catch
                    {
                    }
                    // Removing here as well ensures that the loop makes progress even when
                    // Disconnect skipped the connection or threw before its own removal. Otherwise
                    // index 0 would stay the same forever.
                    RemoveConnection(connection);
                }
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : TCPIPHost.StopConnections");
            }
        }

        public bool IsRunning
        {
            get
            {
                return _running;
            }
        }

        /// <summary>
        /// Reads Count without taking the list lock, so the value can be stale while other threads
        /// add or remove connections.
        /// </summary>
        public int ConnectionCount
        {
            get
            {
                return _connections.Count;
            }
        }

        /// <summary>
        /// Protected so that subclasses can raise connect and other service notifications that this
        /// class does not produce itself.
        /// </summary>
        protected ICommsService Service
        {
            get
            {
                return _service;
            }
        }
        #endregion
    }
}
