using System;
using System.Net;
using System.Net.Sockets;
using BELNETIA.Network.Common;
using static BELNETIA.Network.Common.CommsTypes;
using NLog;

namespace BELNETIA.Network.TCPIP
{
	/// <summary>
	/// Client side of the TCP/IP transport: opens outbound connections and hands each connected
	/// socket to the base host as a TCPIPConnection.
	/// </summary>
	public class TCPIPClientHost : TCPIPHost, ICommsClientHost
	{
		/// <summary>
		/// Hides the base class logger so entries from this class are logged under its own class
		/// name.
		/// </summary>
		private new Logger _log = LogManager.GetCurrentClassLogger();

		/// <summary>
		///   Constructor for a  client host.
		/// </summary>
		/// <param name="service">The comms service that owns this client host.</param>
		public TCPIPClientHost(ICommsService service) : base(service)
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : TCPIPClientHost.TCPIPClientHost"); }

				// nothing do to here that isn't done in the base classes constructor
				// this just provides a common needed constructor

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : TCPIPClientHost.TCPIPClientHost"); }

		}

		#region ICommsClientHost

		/// <summary>
		/// The spec must be a ConnectSpec; anything else becomes null through the "as" cast, and
		/// the later dereference then fails inside the try and reaches HandleException instead of
		/// being thrown.
		/// </summary>
		public void MakeConnection(object makeConnectionSpec, SynchMode mode)
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : TCPIPClientHost.MakeConnection"); }

				// some base checking
			if (makeConnectionSpec == null) { throw new System.ArgumentNullException(); }

			// Socket errors go straight back to the caller; every other failure is wrapped as a
			// CommsException and passed to the base class, so the caller sees no exception for
			// those.
			try
			{
					// we need to get the connection parameters that we'll need
					// to establish the connection & "make it"
				ConnectSpec connectSpec = makeConnectionSpec as ConnectSpec;

					// create a new TCP/IP socket
				Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				if (connectSpec.LocalPort != 0) { socket.Bind(new IPEndPoint(IPAddress.Any, connectSpec.LocalPort)); }

					// and try to connect to it
				if (SynchMode.Asynchronous == mode)
				{		// asynch is easy, just pass the connection info to the asynch handler
					// The socket travels as the async state so the callback can finish the connect
					// on the same object; success or failure is then reported only through the
					// callback.
					socket.BeginConnect(connectSpec.RemoteEndPoint, new AsyncCallback(ConnectCallback), socket);
				}
				else
				{		// synch takes a few more steps
					// Blocks until connected or a SocketException is thrown, so
					// CreateConnectionFor only ever sees a connected socket here.
					socket.Connect(connectSpec.RemoteEndPoint);
					CreateConnectionFor(socket);
				}
			}
			catch (SocketException se)
			{
				throw(se);
			}
			catch (Exception e)
			{
					// pass the exception to the base class for handling
				HandleException(new CommsException("Unable to make client connection", e));
			}

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : TCPIPClientHost.MakeConnection"); }

		}

		#endregion

		/// <summary>
		/// Runs on a thread-pool thread, so every failure, including one from EndConnect, has to be
		/// routed to HandleException; nothing here can throw back to the MakeConnection caller.
		/// </summary>
		private void ConnectCallback(IAsyncResult ar)
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : TCPIPClientHost.ConnectCallback"); }

			try
			{
					// retrieve the socket from the state object
				Socket socket = ar.AsyncState as Socket;

					// complete the connection
				socket.EndConnect(ar);

				// Reached only after EndConnect returns, so the socket passed on is connected.
				CreateConnectionFor(socket);
			}
			catch (Exception e)
			{
					// pass the exception to the base class for handling
				HandleException(new CommsException("Unable to make asynchronous client connection", e));
			}

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : TCPIPClientHost.ConnectCallback"); }

		}

		/// <summary>Creates a new TCPIPConnection instance from the given socket.</summary>
		/// <param name="socket">A connected socket.</param>
		private void CreateConnectionFor(Socket socket)
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : TCPIPClientHost.CreateConnectionFor"); }

			// Registration happens before the OnConnected event, so handlers of that event already
			// find the connection in the host.
			if (socket == null) { throw new ArgumentNullException(); }

				// we have a connection - create a new connection for it
			TCPIPConnection newConnection = new TCPIPConnection(this, socket);

				// register the connection with the host
			AddConnection(newConnection);

				// and inform the user about the connection
			Service.OnConnected(new TCPIPService.ConnectEventArgs(newConnection));

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : TCPIPClientHost.CreateConnectionFor"); }
		}

		#region ConnectSpec

		/// <summary>Inner class that provides specific information for client connection setup.</summary>
		/// <remarks>
		/// <para>
		/// Currently all that is needed to setup a client connection using Socket is
		/// the IPEndpoint for the server that we need to talk to. The user can setup
		/// this member in a specific one of several ways.
		/// </para>
		/// </remarks>
		public class ConnectSpec
		{
			private static Logger _log = LogManager.GetCurrentClassLogger();

				// we won't expose the local end point because we don't
				// really need it

				// the important piece of information that we need to establish a TCP/IP
				// client connection is the endpoint
			private IPEndPoint _remoteEndPoint;
			private int _localPort = 0;

			/// <summary>
			/// Takes the endpoint as given with no DNS lookup.
			/// </summary>
			public ConnectSpec(IPEndPoint remoteEndPoint)
			{
				if (_log.IsDebugEnabled) { _log.Debug("Entry method : TCPIPClientHost.ConnectSpec.ConnectSpec"); }

				if (remoteEndPoint == null) { throw new System.ArgumentNullException(); }

				_remoteEndPoint = remoteEndPoint;

				if (_log.IsDebugEnabled) { _log.Debug("Exit method : TCPIPClientHost.ConnectSpec.ConnectSpec"); }
			}

			/// <summary>
			/// Resolves the name at construction time; a failed lookup throws here and not later at
			/// connect time.
			/// </summary>
			public ConnectSpec(string remoteEndPointName, int remoteEndPointPort)
			{
				if (_log.IsDebugEnabled) { _log.Debug("Entry method : TCPIPClientHost.ConnectSpec.ConnectSpec"); }

				if (remoteEndPointName == null) { throw new System.ArgumentNullException(); }

				SetRemoteEndPointFromDNS(remoteEndPointName, remoteEndPointPort);

				if (_log.IsDebugEnabled) { _log.Debug("Exit method : TCPIPClientHost.ConnectSpec.ConnectSpec"); }
			}

			/// <summary>
			/// The socket is bound to the local port before it connects; 0 lets the system pick
			/// one.
			/// </summary>
			public ConnectSpec(int localPort, IPEndPoint remoteEndPoint)
			{
				if (_log.IsDebugEnabled) { _log.Debug("Entry method : TCPIPClientHost.ConnectSpec.ConnectSpec"); }

				if (remoteEndPoint == null) { throw new System.ArgumentNullException(); }
				_remoteEndPoint = remoteEndPoint;
				_localPort = localPort;

				if (_log.IsDebugEnabled) { _log.Debug("Exit method : TCPIPClientHost.ConnectSpec.ConnectSpec"); }
			}

			/// <summary>Set the remote endpoint based on a remote endpoint DNS name and port.</summary>
			private void SetRemoteEndPointFromDNS(string remoteEndPointName, int remoteEndPointPort)
			{
				// Stays false unless the lookup returns exactly one address, so zero or several
				// addresses and any lookup exception all end in the same CommsException.
				bool retrievedDNSName = false;

					// more simple validation
				if (remoteEndPointName == null) { throw new System.ArgumentNullException(); }

				try
				{
						// get the host entry from the DNS name
					IPHostEntry remoteHost = Dns.GetHostEntry(remoteEndPointName);

						// get the IP Address from the hostEntry
						// we listen for one and only one IP Address being returned for the
						// name the user gave us:  Other cases will be treated as an error
					if (1 == remoteHost.AddressList.Length)
					{
						// The port is not range-checked here; IPEndPoint itself throws on a bad
						// port, and that exception is swallowed below and reported as an invalid
						// name.
						_remoteEndPoint = new IPEndPoint(remoteHost.AddressList[0], remoteEndPointPort);
						retrievedDNSName = true;
					}
				}

					// any exception that gets generated here we'll simply treat it
					// as an invalid or unknown endpoint name, but catch it here
					// to reduce the exception handling up the call stack for a more generic
					// exception
				catch
				{
							// no-op - we throw the generic exception below
					;
				}

					// check no DNS retrieval error
				if (retrievedDNSName == false)
				{
					throw new CommsException("Invalid remote endpoint DNS name");
				}
			}

			#region Properties

			public IPEndPoint RemoteEndPoint { get { return _remoteEndPoint; } }

			internal int LocalPort { get { return _localPort; } }

			#endregion
		}

		#endregion
	}
}
