/*
 * Listens for TCP connections on the port of an AcceptSpec's endpoint, bound to every IPv4
 * address. It either accepts one connection synchronously or keeps a chain of asynchronous accepts
 * going. Each accepted socket becomes a TCPIPConnection that is registered with the host and then
 * announced to the service. In asynchronous mode the listening socket is kept in _listener until
 * Stop closes it. In synchronous mode the finally block closes it after the single accept.
 * SocketException propagates to the caller, while other errors go to HandleException.
 */
#region Using Directives

using System;
using System.Net;
using System.Net.Sockets;
using NLog;

using BELNETIA.Network.Common;
using BELNETIA.Network.Repartee.RPC;
using BELNETIA.Network.Repartee.VMInterface;

#endregion

namespace BELNETIA.Network.TCPIP
{
	public class TCPIPServerHost : TCPIPHost, ICommsServerHost
	{		
		private static Logger _log = LogManager.GetCurrentClassLogger();

		private Socket _listener;
	
		/// <summary>
		/// Holds the endpoint and backlog passed to AcceptConnections. A null endpoint is rejected,
		/// but the backlog is not checked.
		/// </summary>
		public class AcceptSpec {
			
			private static Logger _log = LogManager.GetCurrentClassLogger();
			
			public AcceptSpec (IPEndPoint localEndPoint, int backlog)
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug ("Entry method : TCPIPServerHost.AcceptSpec.AcceptSpec");
				}
				
				if (localEndPoint == null)
				{
					throw new ArgumentNullException();
				}						
								
				_localEndPoint = localEndPoint;				
				_backlog = backlog;
				
				if (_log.IsDebugEnabled)
				{
					_log.Debug ("Exit method : TCPIPServerHost.AcceptSpec.AcceptSpec");
				}
			}

			public IPEndPoint LocalEndPoint
			{
				get { return _localEndPoint; }
			}

			public int Backlog
			{
				get { return _backlog; }
			}
			
			private IPEndPoint _localEndPoint;
			private int _backlog;	
		}
				
		public TCPIPServerHost (ICommsService service) : base (service) 
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : TCPIPServerHost.TCPIPServerHost");
			}
												
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : TCPIPServerHost.TCPIPServerHost");
			}
		}

		/// <summary>
		/// acceptConnectionsSpec must be an AcceptSpec. Any other type makes the cast yield null,
		/// and the resulting NullReferenceException is reported through HandleException.
		/// </summary>
		public void AcceptConnections (object acceptConnectionsSpec, CommsTypes.SynchMode mode)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : TCPIPServerHost.AcceptConnections");
			}
						
			if (acceptConnectionsSpec == null)
			{
				throw new ArgumentNullException();
			}
			
			Socket socket = null;
			try {								
				AcceptSpec spec = acceptConnectionsSpec as AcceptSpec;
				socket = new Socket (AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				// Only the port of LocalEndPoint is used; its address is ignored in favour of
				// IPAddress.Any.
				socket.Bind (new IPEndPoint (IPAddress.Any, spec.LocalEndPoint.Port));
				socket.Listen (spec.Backlog);

				if (mode == CommsTypes.SynchMode.Asynchronous)
				{
					socket.BeginAccept (new AsyncCallback (AcceptCallback), socket);
					// The listener stays open for further asynchronous accepts, until Stop.
					_listener = socket;
					// Clearing the local variable stops the finally block from closing the
					// listener that is now kept in _listener.
					socket = null;
				}
				else
				{
					// Blocks until one client connects. The listener is then closed in finally, so
					// each synchronous call accepts exactly one connection.
					Socket acceptedSocket = socket.Accept ();
					CreateConnection (acceptedSocket);
				}
			}				
			catch (SocketException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				// After the error is reported, the method carries on and returns normally, and the
				// finally block still closes the socket.
				this.HandleException (new CommsException ("Error during server Accept()", e));
			}
			finally
			{
				if (socket != null)
				{
					socket.Close ();
				}
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : TCPIPServerHost.AcceptConnections");
			}
		}				
		
		// Closes the listening socket as well, so no connection is accepted once stopped.
		public override void Stop ()
		{
			if (_listener != null)
			{
				_listener.Close ();
				_listener = null;
			}
			base.Stop ();
		}

		private void AcceptCallback (IAsyncResult ar) 
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : TCPIPServerHost.AcceptCallback");
			}
						
			try 
			{
				Socket socket = ar.AsyncState as Socket;
				// Once Stop has closed the listener, EndAccept throws. That is reported through
				// HandleException and no further accept is posted, which ends the chain.
				Socket acceptedSocket = socket.EndAccept (ar);
				
				// now, wait for another connection
				socket.BeginAccept (new AsyncCallback (AcceptCallback), socket);								
				
				// Runs after the next accept is posted, so a new client can connect while this one
				// is being set up.
				CreateConnection (acceptedSocket);
			}
			catch (Exception e) 
			{
				this.HandleException (new CommsException ("Error during asynchronous server Accept()", e));
			}
						
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : TCPIPServerHost.AcceptCallback");
			}
		}						
		
		private void CreateConnection (Socket socket)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : TCPIPServerHost.CreateConnection");
			}
						
			if (socket == null)
			{
				throw new ArgumentNullException();
			}

			TCPIPConnection connection = new TCPIPConnection (this, socket);
			// The connection is added before OnConnected fires, so the service is only told about
			// a connection the host already tracks.
			AddConnection (connection);
	        this.Service.OnConnected(new TCPIPService.ConnectEventArgs(connection));
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : TCPIPServerHost.CreateConnection");
			}
		}		
	}
}
