/*
 * Accepts incoming IPv4 TCP connections and hands each one to the service. AcceptConnections opens
 * a listening socket from an AcceptSpec. In synchronous mode it blocks for one client and then
 * closes the listener. In asynchronous mode it keeps the listener in _listener, and AcceptCallback
 * re-arms BeginAccept after each client. Each accepted socket goes through CreateConnection, which
 * wraps it, registers it with the base host and then raises OnConnected. Stop closes the kept
 * listener before the base stop runs.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using PelraVio.Network.Common;
using NLog;

namespace PelraVio.Network.TCPIP
{
	public class AvTCPIPServerHost : AvTCPIPHost, IAvCommsServerHost
	{
		#region Public Classes

		/// <summary>
		/// Passed as the untyped spec to AcceptConnections; the constructor rejects a null end
		/// point but does not check the backlog.
		/// </summary>
		public class AcceptSpec
		{
			#region Logging Variable
			private static Logger _log = LogManager.GetCurrentClassLogger();
			#endregion

			private IPEndPoint _localEndPoint;
			private int _backlog;

			public AcceptSpec( IPEndPoint localEndPoint, int backlog )
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug ("Entry method : " + MethodBase.GetCurrentMethod().Name);
				}
				if (localEndPoint == null)
				{
					throw new ArgumentNullException();
				}
				_localEndPoint = localEndPoint;
				_backlog = backlog;
				if (_log.IsDebugEnabled)
				{
					_log.Debug ("Exit method : " + MethodBase.GetCurrentMethod().Name);
				}
			}

			public IPEndPoint LocalEndPoint
			{
				get
				{
					return _localEndPoint;
				}
			}

			public int Backlog
			{
				get
				{
					return _backlog;
				}
			}
		}

		#endregion

		#region Logging Variable
		private static Logger _log = LogManager.GetCurrentClassLogger();
		#endregion

		private Socket _listener;

		#region Public Methods

		public AvTCPIPServerHost( IAvCommsService service ) : base ( service )
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		}

		public void AcceptConnections( object acceptConnectionsSpec, AvCommsTypes.SynchMode mode )
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (acceptConnectionsSpec == null)
			{
				throw new ArgumentNullException();
			}
			Socket ss = null;
			try
			{
				// With `as`, a spec of any other type gives null; the Port access below then
				// throws, and the general catch routes that error to HandleException.
				AcceptSpec acceptSpec = acceptConnectionsSpec as AcceptSpec;
				ss = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );
				// Only the port of LocalEndPoint is used, so the socket binds on every local IPv4
				// address.
				ss.Bind( new IPEndPoint( IPAddress.Any, acceptSpec.LocalEndPoint.Port ) );
				ss.Listen( acceptSpec.Backlog );
				
				if (mode == AvCommsTypes.SynchMode.Asynchronous)
				{
					ss.BeginAccept( new AsyncCallback( AcceptCallback ), ss );
					// The listener stays open for further asynchronous accepts, until Stop.
					_listener = ss;
					// Clearing ss stops the finally block from closing the listener that
					// asynchronous accepts still use.
					ss = null;
				}
				else
				{
					// Blocks until one client connects; the finally block then closes the
					// listener, so one synchronous call accepts exactly one connection.
					Socket s = ss.Accept();
					CreateConnection( s );
				}
			}
			catch (SocketException sockEx)
			{
				// Socket errors reach the caller, while other failures are wrapped, passed to
				// HandleException, and the method then returns normally.
				throw sockEx;
			}
			catch (Exception ex)
			{
				HandleException( new AvCommsException( "Error during server Accept()", ex ) );
			}
			finally
			{
				if (ss != null)
				{
					ss.Close();
				}
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Closes the listening socket as well, so no connection is accepted once stopped.
		/// </summary>
		public override void Stop()
		{
			if (_listener != null)
			{
				// Closing the listener ends any pending BeginAccept; EndAccept in AcceptCallback
				// then throws, and that error goes to HandleException.
				_listener.Close();
				_listener = null;
			}
			base.Stop();
		}

		#endregion

		#region Private Methods

		private void AcceptCallback( IAsyncResult ar )
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			try
			{
				Socket ssock = ar.AsyncState as Socket;
				// If EndAccept throws, BeginAccept is never posted again, so this listener accepts
				// no more clients.
				Socket sock = ssock.EndAccept( ar );
				
				// Get ready for the next connection
				ssock.BeginAccept( new AsyncCallback( AcceptCallback ), ssock );
				
				// Re-arming before this call lets the next accept callback run, possibly at the
				// same time, while this connection is being created.
				CreateConnection( sock );
			}
			catch (Exception exc)
			{
				HandleException( new AvCommsException( "Error during asynchronous server Accept()", exc ) );
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		}

		private void CreateConnection( Socket socket )
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (socket == null)
			{
				throw new ArgumentNullException();
			}
			AvTCPIPConnection c = new AvTCPIPConnection( this, socket );
			// Registering first means the service is only told about connections the host already
			// tracks.
			AddConnection( c );
			Service.OnConnected( new AvTCPIPService.ConnectEventArgs( c ) );
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion
	}
}
