using System;
using System.Net;
using System.Net.Sockets;
using NLog;
using System.Reflection;
using PelraVio.Network.Common;
namespace PelraVio.Network.TCPIP
{
	/// <summary>
	/// Public connection class
	/// </summary>
	public class AvTCPIPConnection : AvDisposable, IAvCommsConnection
	{
		private Socket _socket;
		private AvTCPIPHost _host;
		private object _customData;
		private IPEndPoint _lastEndPoint;
		private static Logger _log = LogManager.GetCurrentClassLogger();

		public AvTCPIPConnection( AvTCPIPHost host, Socket socket )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			// Both arguments are required, because every send, receive and disconnect is routed
			// through the host.
			if( host == null ) 
			{throw new ArgumentNullException();}
			if( socket == null ) 
			{throw new ArgumentNullException();}
			this._socket = socket;
			this._host = host;
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}

		#region Public Methods
		/// <summary>
		/// Disconnect from the remote endpoint.
		/// </summary>
		/// <param name="mode"></param>
		public void Disconnect( AvCommsTypes.SynchMode mode )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			if( this.IsConnected )
			{
				// Keep-alive is switched off before disconnecting because the setter only has an
				// effect while the socket is still connected.
				this.KeepAlive = false;
				// The remote endpoint is captured before the host drops the link, so
				// RemoteEndpoint can still report it afterwards.
				this._lastEndPoint = RemoteEndpoint;
				this.Host.Disconnect( this, mode );
			}
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}

		/// <summary>
		/// Receive a chunk of bytes, maximum of maxBytesToReceive. Make this synchronous or
		/// asynchrous.
		/// </summary>
		/// <param name="maxBytesToReceive"></param>
		/// <param name="mode"></param>
		public void Receive( int maxBytesToReceive, AvCommsTypes.SynchMode mode )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			// When not connected, the call is silently skipped and nothing is raised.
			if( this.IsConnected )
			{
				this.Host.Receive( this, maxBytesToReceive, mode );
			}
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}

		/// <summary>
		/// Send a chunk of bytes, make them synch or asynch.
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="mode"></param>
		public void Send( byte[] buffer, AvCommsTypes.SynchMode mode )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			// The null check comes before the connection check, so a null buffer throws even on a
			// closed connection.
			if( buffer == null )
			{throw new ArgumentNullException();}

			if( this.IsConnected )
			{
				this.Host.Send( this, buffer, mode );
			}
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}
		#endregion

		#region dispose

		/// <summary>
		/// Overriden dispose, for cleanup.
		/// </summary>
		/// <param name="disposedByUser"></param>
		protected override void Free( bool disposedByUser )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			// The socket is touched only on a user dispose; the finalizer path leaves it alone.
			if( disposedByUser )
			{
				if( this.IsConnected )
				{
					// The disconnect goes through the host before the socket is closed, so the
					// host sees it while the socket still exists.
					this.Disconnect( AvCommsTypes.SynchMode.Synchronous );
				}
				this.Socket.Close();
				// Once this is null, IsConnected is false, LocalEndpoint returns null and
				// RemoteEndpoint falls back to the last captured endpoint.
				this.Socket = null;
			}

			base.Free( disposedByUser );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}
		#endregion

        #region Overriden Base Methods

		/// <summary>
		/// Overriden to show connection info.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			string conn;
			
			try
			{
				// The catch covers a null socket after dispose as well as a closed one; both give
				// the fixed text.
				conn = Socket.RemoteEndPoint.ToString();
			}
			catch
			{
				conn = "Connection closed";
			}
			
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
			return conn;
		}
        #endregion
        #region ConnectionInfo Properties
		/// <summary>
		/// User data could be any class dervied from object.
		/// </summary>
		public object CustomData
		{
			get {return this._customData;}
			set {this._customData = value;}
		}

		/// <summary>
		/// Returns whether the socket is connected or not.
		/// </summary>
		public bool IsConnected
		{
			get
			{
				if( Socket != null && Socket.Connected )
				{return true;}
				return false;
			}
		}

		/// <summary>
		/// Sets the keep alive for the socket.
		/// </summary>
		public bool KeepAlive
		{
			set
			{
				if( IsConnected )
				{
					Socket.SetSocketOption( SocketOptionLevel.Socket, SocketOptionName.KeepAlive, value );
				}
			}
		}

		/// <summary>
		/// Returns the local endpoint for the connection.
		/// </summary>
		public IPEndPoint LocalEndpoint
		{
			get
			{
				if( Socket != null )
				{
					return Socket.LocalEndPoint as IPEndPoint;
				}
				return null;
			}
		}
		
		/// <summary>
		/// Returns the remote endpoint for the connection.
		/// </summary>
		public IPEndPoint RemoteEndpoint
		{
			get
			{
				if( this.Socket != null )
				{
					// A socket with no remote endpoint reports the endpoint captured at the last
					// Disconnect, which may also be null.
					if ( this.Socket.RemoteEndPoint == null )
					{
						return _lastEndPoint;
					}
					return this.Socket.RemoteEndPoint as IPEndPoint;
				}
				if ( _lastEndPoint == null )
				{return null;}
				return _lastEndPoint;
			}
		}

		/// <summary>
		/// Returns the number of unread bytes that are waiting on the remote socket.
		/// </summary>
		public int AvailableBytes
		{
			// This needs a live socket; after Dispose the socket is null.
			get{ return Socket.Available; }
		}
		#endregion

		#region protected and internal properties
		/// <summary>
		/// The internal socket business object.
		/// </summary>
		protected internal Socket Socket
		{
			get {return this._socket;}
			set {this._socket = value;}
		}

		/// <summary>
		/// Pointer to the host that spawned us
		/// </summary>
		protected AvTCPIPHost Host
		{
			get {return this._host;}
			set {this._host = value;}
		}
		
		/// <summary>
		/// Accessor to public property making sure we are ready for I/O access
		/// </summary>
		protected internal bool Active
		{
			// This stays true until Dispose completes, whether or not the socket is connected.
			get{ return this.Disposed == false; }
		}
		#endregion

	}
}
