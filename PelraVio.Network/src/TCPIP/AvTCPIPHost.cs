/*
 * Manages a set of TCP socket connections for one service and carries out their receive, send and
 * disconnect operations, each either blocking or through the socket Begin/End pattern as chosen by
 * SynchMode. Results go to the service through OnReceived, OnSent and OnDisconnected, while errors
 * met during cleanup are wrapped in AvCommsException and raised through the OnException event. An
 * asynchronous receive re-arms itself after every chunk, reusing the same buffer, until the peer
 * closes or a socket error ends it. The connection list is shared between caller threads and
 * socket callback threads and is locked on itself. Once the host is disposed, every operation that
 * checks Disposed quietly does nothing.
 */
using System;
using System.Net.Sockets;
using NLog;
using PelraVio.Network.Common;
using System.Collections.Generic;

namespace PelraVio.Network.TCPIP
{
    /// <summary>
    /// TCPIP version of AvCommsHost
    /// </summary>
    /// 
    /// <seealso cref="PelraVio.Network.TCPIP.AvTCPIPService"/>
    /// <seealso cref="PelraVio.Network.TCPIP.AvTCPIPConnection"/>
    public class AvTCPIPHost : AvDisposable
    {
        /// <summary>
        /// One logger is shared by all hosts; every method writes entry and exit lines only when
        /// debug logging is enabled.
        /// </summary>
        private static Logger _log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Pairs a connection with the byte array used for one socket operation. It is passed as
        /// the async state so the completion callback can recover both; an asynchronous receive
        /// passes the same instance again for the next read.
        /// </summary>
        private class MessageData
        {
            private static Logger _log = LogManager.GetCurrentClassLogger();

            private AvTCPIPConnection _connection;
            private byte[] _buffer;

            /// <summary>
            /// Both arguments must be non-null or ArgumentNullException is thrown; the buffer
            /// reference itself is stored, so the caller and the socket keep writing into the same
            /// array.
            /// </summary>
            public MessageData(AvTCPIPConnection connection, byte[] buffer)
            {
                if (_log.IsDebugEnabled)
                {
                    _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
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
                    _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }

            public AvTCPIPConnection Connection
            {
                get { return _connection; }
            }

            public byte[] Buffer
            {
                get { return _buffer; }
            }
        }

        /// <summary>
        /// Target of every OnReceived, OnSent and OnDisconnected notification; fixed at
        /// construction and never null.
        /// </summary>
        private IAvCommsService _service;
        /// <summary>
        /// Guarded by locking the list itself in AddConnection, RemoveConnection, StopConnections
        /// and Free.
        /// </summary>
        private List<IAvCommsConnection> _connections;
        /// <summary>
        /// Only a flag set by Start and cleared by Stop; it does not open or close sockets itself.
        /// </summary>
        private bool _running;

        #region -- -Constructors --

        /// <summary>
        /// Only derived classes can construct a host. A null service throws, and a new host starts
        /// stopped with an empty connection list.
        /// </summary>
        protected AvTCPIPHost(IAvCommsService service)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            if (service == null)
            {
                throw new ArgumentNullException();
            }

            _service = service;
            _connections = new List<IAvCommsConnection>();
            _running = false;        
            
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }


        #endregion

        #region -- -Accessors --
        #region -- 5.3.14--
        /// <summary>
        /// Subscribers are handed the wrapped exception from HandleException; when no handler is
        /// attached, those errors are dropped.
        /// </summary>
        public event AvCommsException.OnExceptionDelegate OnException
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
        #region -- 5.3.15--

        /// <summary>
        /// Reports the flag only, so it can read true while individual connections have already
        /// closed.
        /// </summary>
        public bool IsRunning
        {
            get { return _running; }
        }

        #endregion
        #region -- 5.3.16--
        protected IAvCommsService Service
        {
            get { return _service; }
        }

        #endregion
        #region -- 5.3.17--
        /// <summary>
        /// Read without taking the list lock, so the count can be out of date while other threads
        /// add or remove connections.
        /// </summary>
        public int ConnectionCount
        {
            get { return _connections.Count; }
        }

        #endregion
        #endregion

        #region -- -Methods --
        #region -- 5.4.18--

        /// <summary>
        /// A null argument throws even after disposal, because the null check comes before the
        /// Disposed check; a non-null connection is ignored once the host is disposed.
        /// </summary>
        protected void AddConnection(IAvCommsConnection connection)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            if (connection == null)
            {
                throw new ArgumentNullException();
            }

            if (!Disposed)
            {  
                lock (_connections)
                {
                    _connections.Add(connection);
                }
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
        #region -- 5.4.19--

        /// <summary>
        /// List.Remove drops only the first matching entry and leaves the list unchanged when the
        /// connection is absent, so the disconnect path and StopConnections can both remove the
        /// same connection without error.
        /// </summary>
        protected void RemoveConnection(IAvCommsConnection connection)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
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
                _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
        #region -- 5.4.20--
        
        /// <summary>
        /// Acts only on a connection that still has a socket and is Active. Both directions are
        /// shut down first, then the socket is either disconnected in the background with
        /// DisconnectCallback finishing the work, or removed from the list, closed and reported at
        /// once. Any exception is wrapped and passed to HandleException instead of being thrown to
        /// the caller.
        /// </summary>
        protected internal void Disconnect(IAvCommsConnection connection, AvCommsTypes.SynchMode mode)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            if (connection == null)
            {
                throw new ArgumentNullException();
            }                     

            if (!Disposed)
            {
                AvTCPIPConnection tcpConnection = connection as AvTCPIPConnection;

                if (tcpConnection.Socket != null && tcpConnection.Active)
                {
                    try
                    {
                        // Disallow both sending and receiving
                        tcpConnection.Socket.Shutdown(SocketShutdown.Both);

                        // This will cancel any pending BeginReceives.
                        // This method does not block, i.e. it returns
                        // immediately and the connection will eventually
                        // be closed.

                        // Check synchronization method
                        if (mode == AvCommsTypes.SynchMode.Asynchronous)
                        {
                            if (_log.IsInfoEnabled)
                            {
                                _log.Info("mode is Asynchronous, begin disconnect");
                            }
                            // The true argument asks for the socket to be left reusable; the
                            // connection rides along as the async state so DisconnectCallback can
                            // find it.
                            tcpConnection.Socket.BeginDisconnect(true,
                                new AsyncCallback(DisconnectCallback), tcpConnection);
                        }
                        else
                        {
                            if (_log.IsInfoEnabled)
                            {
                                _log.Info("mode is not Asynchronous, removing connection");
                            }
                            // Removed from the list before the close, so StopConnections and
                            // ConnectionCount stop seeing it even if the close below fails.
                            RemoveConnection(tcpConnection);
                            // Active is checked again while holding the socket lock, so when the
                            // synchronous path and DisconnectCallback race, the state left by
                            // whichever got the lock first decides whether the other closes the
                            // connection again.
                            lock (tcpConnection.Socket)
                            {
                                if (tcpConnection.Active)
                                {
                                    // Close with a timeout of 10 seconds lets queued outgoing data
                                    // be sent for up to that long before the socket is released.
                                    tcpConnection.Socket.Close(10);
                                    HandleDisconnect(tcpConnection);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The original message is copied into the wrapper text and the original
                        // exception kept as the inner exception.
                        HandleException(new AvCommsException("Error when disconnecting: " + ex.Message, ex));
                    }
                }
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Runs on a socket thread when BeginDisconnect completes. The connection is dropped from
        /// the list even if it is no longer Active; the disconnect is completed and reported under
        /// the socket lock, and the Socket is then set to null.
        /// </summary>
        private void DisconnectCallback(IAsyncResult ar)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            if (!Disposed)
            {
                try
                {
                    // Fetch back the connection object
                    AvTCPIPConnection connection = ar.AsyncState as AvTCPIPConnection;

                    RemoveConnection(connection);

                    // Checked once before locking to skip the lock for a connection already
                    // handled, and again inside it for the race with the synchronous path.
                    if (connection.Active)
                    {
                        lock (connection.Socket)
                        {
                            if (connection.Active)
                            {
                                // Complete the pending disconnect
                                connection.Socket.EndDisconnect(ar);
                                // Do our callback
                                HandleDisconnect(connection);

                                // Make sure we are disposed
                                connection.Socket = null;
                            }
                        }                        
                    }
                }
                catch (Exception ex)
                {
                    // Failures from EndDisconnect or from the service's disconnect handler land
                    // here and reach OnException subscribers.
                    HandleException(new AvCommsException("Error when disconnecting asynchronously", ex));
                }
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The connection is disposed before the service is told, so the OnDisconnected handler
        /// receives an already-disposed connection and must not try to use its socket.
        /// </summary>
        private void HandleDisconnect(AvTCPIPConnection tcpConnection)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            if (tcpConnection == null)
            {
                throw new ArgumentNullException();
            }

            tcpConnection.Dispose();
            // Inform Service we have lost a connection
            Service.OnDisconnected(new AvTCPIPService.DisconnectEventArgs(tcpConnection));
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
        #region -- 5.4.21--

        /// <summary>
        /// Allocates a fresh buffer of maxBytesToReceive bytes on each call; a negative size makes
        /// the array allocation throw OverflowException, which is not caught here and reaches the
        /// caller. Only SocketException triggers the disconnect cleanup; any other exception
        /// propagates.
        /// </summary>
        protected internal void Receive(IAvCommsConnection connection, int maxBytesToReceive, AvCommsTypes.SynchMode mode)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            if (connection == null)
            {
                throw new ArgumentNullException();
            }

            if (!Disposed)
            {
                try
                {
                    AvTCPIPConnection tcpConnection = connection as AvTCPIPConnection;
 
                    if (tcpConnection.Active)
                    {
                        // Start waiting for data
                        byte[] buffer = new byte[maxBytesToReceive];
                        // Built in both modes, but only the asynchronous branch hands it to the
                        // socket.
                        MessageData messageData = new MessageData(tcpConnection, buffer);

                        // Check synchronization method
                        if (mode == AvCommsTypes.SynchMode.Asynchronous)
                        {                            
                            // The returned IAsyncResult is not kept; completion is handled
                            // entirely in BeginReceiveCallback.
                            IAsyncResult receiveResult = tcpConnection.Socket.BeginReceive(buffer, 0, buffer.Length,
                                    SocketFlags.None, new AsyncCallback(BeginReceiveCallback), messageData);                            
                        }
                        else
                        {
                            // Blocks until some data arrives or the peer closes; the count can be
                            // smaller than the buffer, e.g. a 1024-byte buffer with 300 bytes
                            // waiting returns 300.
                            int bytesReceived = tcpConnection.Socket.Receive(buffer, buffer.Length, SocketFlags.None);

                            // see if we have any data
                            if (bytesReceived > 0)
                            {
                                // The service is given the count as well as the buffer, because
                                // bytes past bytesReceived are left as zeros from the allocation.
                                Service.OnReceived(new AvTCPIPService.DataTransferEventArgs(tcpConnection, buffer, bytesReceived));
                            }
                            else
                            {
                                // remote has disconnected
                                // Disconnect, since there's no point waiting around for data
                                // that's never going to arrive.
                                tcpConnection.Disconnect(AvCommsTypes.SynchMode.Synchronous);
                            }
                        }
                    }
                }
                catch (SocketException)
                {
                    // connection was reset by remote
                    try
                    {
                        // clean up
                        connection.Disconnect(AvCommsTypes.SynchMode.Synchronous);
                    }
                    catch (Exception ex)
                    {
                        // Only errors from the cleanup Disconnect are reported; the
                        // SocketException that started it is not passed on.
                        HandleException(new AvCommsException("Error during Receive", ex));
                    }
                }
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Completes one asynchronous read, hands the data to the service, then starts the next
        /// read into the same array. The service must therefore use or copy the bytes before
        /// OnReceived returns, since the next read overwrites them. A zero-byte result or a socket
        /// error ends the loop with a synchronous disconnect.
        /// </summary>
        private void BeginReceiveCallback(IAsyncResult ar)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            if (!Disposed)
            {
                // Fetch back the connection object
                MessageData messageData = ar.AsyncState as MessageData;

                // The async state is always the MessageData passed from Receive or from the
                // re-armed read below.
                AvTCPIPConnection tcpConnection = messageData.Connection;

                try
                {
                    // Do we have a connected live socket?
                    if (tcpConnection.Active)
                    {
                        // Fetch the buffer, and end the pending receive
                        byte[] receivedData = messageData.Buffer;

                        int bytesReceived = 0;

                        // EndReceive must be called on every completed read; it returns 0 when the
                        // peer has closed its side.
                        bytesReceived = tcpConnection.Socket.EndReceive(ar);

                        // Any data?
                        if (bytesReceived > 0)
                        {
                            // Receive data...let the service handle it first
                            Service.OnReceived(new AvTCPIPService.DataTransferEventArgs(tcpConnection, receivedData, bytesReceived));

                            // Make sure we're still connected in case user disconnected during OnReceived responder
                            if (tcpConnection.IsConnected)
                            {
                                // Restart the Receive since we got data
                                tcpConnection.Socket.BeginReceive(receivedData, 0, receivedData.Length,
                                    SocketFlags.None, new AsyncCallback(BeginReceiveCallback), messageData);
                            }
                        }
                        else
                        {
                            // remote has disconnected
                            // Disconnect now, since there's no point waiting around for data
                            // that's never going to arrive.
                            tcpConnection.Disconnect(AvCommsTypes.SynchMode.Synchronous);
                        }
                    }
                }
                catch (ObjectDisposedException)
                {
                    // socket closed
                    try
                    {
                        // clean up
                        if (tcpConnection != null)
                            tcpConnection.Disconnect(AvCommsTypes.SynchMode.Synchronous);
                    }
                    catch (Exception ex)
                    {
                        HandleException(new AvCommsException("ObjectDisposedException Error during asynchronous Receive", ex));
                    }
                }
                catch (SocketException)
                {
                    // connection was reset by remote
                    try
                    {
                        // clean up
                        tcpConnection.Disconnect(AvCommsTypes.SynchMode.Synchronous);
                    }
                    catch (Exception ex)
                    {
                        HandleException(new AvCommsException("Error during asynchronous Receive", ex));
                    }
                }
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
        #region -- 5.4.21--

        /// <summary>
        /// Synchronous mode sends the whole buffer and reports the count that Socket.Send returns.
        /// On SocketException the connection is disconnected and the exception thrown on to the
        /// caller; any other exception also disconnects, but then only cleanup errors reach
        /// OnException and the original is not rethrown.
        /// </summary>
        protected internal void Send(IAvCommsConnection connection, byte[] buffer, AvCommsTypes.SynchMode mode)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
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
                    AvTCPIPConnection tcpConnection = connection as AvTCPIPConnection;                    

                    if (tcpConnection.Active)
                    {
                        // Send the message
                        if (mode == AvCommsTypes.SynchMode.Asynchronous)
                        {
                            // A new MessageData is built per send so BeginSendCallback can report
                            // which buffer the completed send belonged to.
                            tcpConnection.Socket.BeginSend(buffer, 0, buffer.Length,
                                SocketFlags.None, new AsyncCallback(BeginSendCallback), new MessageData(tcpConnection, buffer));
                        }
                        else
                        {
                            int bytesSent = tcpConnection.Socket.Send(buffer);
                            // Reported only after Socket.Send returns, so OnSent runs on the
                            // caller's thread in this mode.
                            Service.OnSent(new AvTCPIPService.DataTransferEventArgs(tcpConnection, buffer, bytesSent));
                        }
                    }
                }
                catch (SocketException socketEx)
                {
                    // Should this Disconnect throw, its exception replaces the SocketException
                    // thrown to the caller below.
                    connection.Disconnect(AvCommsTypes.SynchMode.Synchronous);
                    throw socketEx;
                }
                catch (Exception)
                {
                    try
                    {
                        // clean up
                        connection.Disconnect(AvCommsTypes.SynchMode.Synchronous);
                    }
                    catch (Exception ex)
                    {
                        HandleException(new AvCommsException("Error during Send", ex));
                    }
                }
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return;
        }

        /// <summary>
        /// Only SocketException and ObjectDisposedException are handled. The service hears of the send only while the connection
        /// is still Active.
        /// </summary>
        private void BeginSendCallback(IAsyncResult ar)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            if (!Disposed)
            {
                // Fetch back the connection object
                MessageData messageData = ar.AsyncState as MessageData;

                AvTCPIPConnection tcpConnection = messageData.Connection;

                try
                {
                    // When the connection is no longer Active, EndSend is not called and the
                    // service gets no OnSent for this buffer.
                    if (tcpConnection.Active)
                    {
                        // Fetch the buffer, and end the pending send
                        byte[] bytesSent = messageData.Buffer;
                        // EndSend returns the number of bytes the socket accepted, and this count
                        // goes to the service together with the full buffer.
                        int sent = tcpConnection.Socket.EndSend(ar);                        
                        Service.OnSent(new AvTCPIPService.DataTransferEventArgs(tcpConnection, bytesSent, sent));
                    }
                }
                catch (ObjectDisposedException)
                {
                    // socket closed
                    try
                    {
                        // clean up
                        tcpConnection.Disconnect(AvCommsTypes.SynchMode.Synchronous);
                    }
                    catch (Exception ex)
                    {
                        HandleException(new AvCommsException("ObjectDisposedException Error during asynchronous Send", ex));
                    }
                }
                catch (SocketException)
                {
                    // connection was reset by remote
                    try
                    {
                        // clean up
                        tcpConnection.Disconnect(AvCommsTypes.SynchMode.Synchronous);
                    }
                    catch (Exception ex)
                    {
                        HandleException(new AvCommsException("Error during asynchronous Send", ex));
                    }
                }
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
        #region -- 5.4.22--
        /// <summary>
        /// Invokes the subscribers on the calling thread, which may be a socket callback thread; an
        /// exception thrown by a handler propagates back into that caller.
        /// </summary>
        internal void HandleException(AvCommsException ex)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            if (_onExceptionEvent != null)
            {
                _onExceptionEvent(ex);
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
        #region -- 5.4.23--
        /// <summary>
        /// A second Start while running throws AvCommsException; after disposal the call does
        /// nothing and does not throw. Only the flag is set here; derived hosts can override to
        /// begin listening or connecting.
        /// </summary>
        public virtual void Start()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            if( !Disposed )
            {
                if( _running )
                    throw new AvCommsException( "Attempt to Start() already running host." );

                _running = true;
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
        #region -- 5.4.24--

        /// <summary>
        /// Connections are torn down only if the host was running, and the flag is cleared either
        /// way, so a second Stop does nothing beyond clearing it again.
        /// </summary>
        public virtual void Stop()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            if( !Disposed )
            {
                if( _running )
                    StopConnections();

                _running = false;
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Empties the list by repeatedly taking its first entry. Count is read outside the lock
        /// for the loop test and checked again inside it, so another thread that empties the list
        /// between the two checks ends the loop cleanly.
        /// </summary>
        protected void StopConnections()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            if( !Disposed )
            {
                if( _connections != null )
                {
                    // Disconnect from the first connection on
                    while( _connections.Count > 0 )
                    {
                        // Each pass shrinks _connections; the entry is removed here even when
                        // Disconnect leaves it. Errors are swallowed so one failing connection
                        // does not stop the rest.
                        IAvCommsConnection connection;
                        lock (_connections)
                        {
                            if (_connections.Count == 0)
                                break;
                            // The entry is copied out under the lock and the lock released before
                            // disconnecting, so the disconnect path can take the list lock itself
                            // without this loop holding it.
                            connection = _connections[0];
                        }
                        // Note that this serves to also remove connection from Hosts' connection list
                        try
                        {
                            connection.Disconnect(AvCommsTypes.SynchMode.Synchronous);
                        }
                        catch { }
                        // Ensures the loop advances even when Disconnect threw or the connection
                        // was not Active and so was never removed; removing an entry that is
                        // already gone is harmless.
                        RemoveConnection(connection);
                    }
                }
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// When disposed by the user the list is cleared without disconnecting its sockets; on the
        /// finalizer path the managed list is left alone. The base class runs last, after which
        /// Disposed turns every method above into a no-op.
        /// </summary>
        protected override void Free(bool disposedByUser)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            if (disposedByUser)
            {
                lock (_connections)
                {
                    _connections.Clear();
                }
            }

            base.Free(disposedByUser);
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Backing delegate for OnException; it stays null until a handler is attached, which is
        /// why HandleException checks it first.
        /// </summary>
        private event AvCommsException.OnExceptionDelegate _onExceptionEvent;
    }//end AvTCPIPHost
}//end package
