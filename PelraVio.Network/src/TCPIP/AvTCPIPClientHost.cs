/*
 * Opens outgoing TCP connections for a comms service and registers each one with the inherited
 * host. A ConnectSpec carries the remote endpoint, given directly or resolved from a DNS name, and
 * an optional local port to bind. MakeConnection either connects on the calling thread or starts
 * an asynchronous connect that ConnectCallback finishes. Both paths end in CreateConnectionFor,
 * which wraps the socket, adds it to the host and then tells the service it is connected.
 */
using System;
using System.Net;
using System.Net.Sockets;
using PelraVio.Network.Common;
using NLog;

namespace PelraVio.Network.TCPIP
{


    public class AvTCPIPClientHost : AvTCPIPHost, IAvCommsClientHost
	{

		private NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();
		public AvTCPIPClientHost(IAvCommsService service) : base(service)
		{
            if (_log.IsDebugEnabled)
                _log.Debug("Entry method : " + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            if (_log.IsDebugEnabled)
                _log.Debug("Exit method : " + System.Reflection.MethodInfo.GetCurrentMethod().Name);
		}

		#region IAvCommsClientHost Members

		/// <summary>
		/// Socket errors from binding or from a synchronous connect reach the caller. Any other
		/// exception is wrapped in an AvCommsException and passed to HandleException instead of
		/// being thrown. In asynchronous mode the method returns as soon as the connect starts, and
		/// later failures surface only through ConnectCallback.
		/// </summary>
		public void MakeConnection (object makeConnectionSpec, AvCommsTypes.SynchMode mode)
		{
            if (_log.IsDebugEnabled)
                _log.Debug("Entry method : " + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			if (makeConnectionSpec == null)
				throw new ArgumentNullException();

			try
			{
				// A spec that is not a ConnectSpec becomes null here, so the
				// NullReferenceException on the next member access ends in the general catch
				// below.
				ConnectSpec spec = makeConnectionSpec as AvTCPIPClientHost.ConnectSpec;
				// The socket is IPv4 only, so the remote endpoint must hold an IPv4 address.
				Socket client = new Socket (AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				// A local port of 0 skips the bind and leaves the choice of port to the operating
				// system. Otherwise the socket binds that port on every local interface before
				// connecting.
				if (spec.LocalPort != 0)
					client.Bind (new IPEndPoint (IPAddress.Any, spec.LocalPort));
				if (mode == AvCommsTypes.SynchMode.Asynchronous )
				{					
					// The socket itself is passed as the async state, which is how ConnectCallback
					// gets it back.
					client.BeginConnect (spec.RemoteEndPoint, new AsyncCallback (ConnectCallback), client);
				}
				else
				{
					client.Connect (spec.RemoteEndPoint);
					CreateConnectionFor (client);
				}
			}
			catch (System.Net.Sockets.SocketException e)
			{
				throw e;
			}
			catch (Exception e2)
			{
				HandleException (new AvCommsException ("Unable to make client connection", e2));
			}
            if (_log.IsDebugEnabled)
                _log.Debug("Exit method : " + System.Reflection.MethodInfo.GetCurrentMethod().Name);
		}

		/// <summary>
		/// Runs when the asynchronous connect completes. EndConnect throws if the connect failed;
		/// that error goes to HandleException and no connection is created.
		/// </summary>
		private void ConnectCallback (IAsyncResult ar) 
		{
            if (_log.IsDebugEnabled)
                _log.Debug("Entry method : " + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			try
			{
				Socket client = ar.AsyncState as Socket;
				client.EndConnect(ar);
				CreateConnectionFor (client);
			}
			catch(Exception e)
			{
				HandleException (new AvCommsException ("Unable to make asynchronous client connection", e));
			}
            if (_log.IsDebugEnabled)
                _log.Debug("Exit method : " + System.Reflection.MethodInfo.GetCurrentMethod().Name);
		}

		/// <summary>
		/// The new connection is handed to AddConnection before Service.OnConnected is raised for
		/// it.
		/// </summary>
		private void CreateConnectionFor (Socket socket)
		{
            if (_log.IsDebugEnabled)
                _log.Debug("Entry method : " + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			if (socket == null)
				throw new ArgumentNullException();

			AvTCPIPConnection conn = new AvTCPIPConnection (this, socket);

			AddConnection(conn);
			Service.OnConnected(new AvTCPIPService.ConnectEventArgs (conn));
            if (_log.IsDebugEnabled)
                _log.Debug("Exit method : " + System.Reflection.MethodInfo.GetCurrentMethod().Name);
		}

		/// <summary>
		/// Every constructor requires a remote endpoint. LocalPort stays 0, meaning no local bind,
		/// unless the localPort overload sets it.
		/// </summary>
		public class ConnectSpec
		{
			private static NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();
			private IPEndPoint _remoteEndPoint = null;
			private int _localPort = 0;
			
			public ConnectSpec (IPEndPoint remoteEndPoint)
			{
                if (_log.IsDebugEnabled)
                    _log.Debug("Entry method : " + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                if (remoteEndPoint == null)
					throw new ArgumentNullException();

				_remoteEndPoint = remoteEndPoint;
                if (_log.IsDebugEnabled)
                    _log.Debug("Exit method : " + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }

			public ConnectSpec (string remoteEndPointName, int remoteEndPointPort)
			{
                if (_log.IsDebugEnabled)
                    _log.Debug("Entry method : " + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                if (remoteEndPointName == null)
					throw new ArgumentNullException();

				SetRemoteEndPointFromDNS (remoteEndPointName, remoteEndPointPort);
                if (_log.IsDebugEnabled)
                    _log.Debug("Exit method : " + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }

			public ConnectSpec (int localPort, IPEndPoint remoteEndPoint)
			{
                if (_log.IsDebugEnabled)
                    _log.Debug("Entry method : " + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                if (remoteEndPoint == null)
					throw new ArgumentNullException();

				_remoteEndPoint = remoteEndPoint;
				_localPort = localPort;
                if (_log.IsDebugEnabled)
                    _log.Debug("Exit method : " + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }

			/// <summary>
			/// Accepts the name only when it resolves to exactly one address. Zero addresses,
			/// several addresses, or any exception from the lookup all end in the same
			/// AvCommsException; for example, a name with both an IPv4 and an IPv6 address is
			/// rejected.
			/// </summary>
			private void SetRemoteEndPointFromDNS(string remoteEndPointName, int remoteEndPointPort)
			{
				bool dnsLookupSuccessful = false;
				if (remoteEndPointName == null)
					throw new ArgumentNullException();

				try
				{
					IPHostEntry hostEntry = Dns.GetHostEntry(remoteEndPointName);
					if (hostEntry.AddressList.Length == 1)
					{
						_remoteEndPoint = new IPEndPoint(hostEntry.AddressList[0], remoteEndPointPort);
						dnsLookupSuccessful = true;
					}
				}
				catch{}

				if (!dnsLookupSuccessful)
					throw new AvCommsException ("Invalid remote endpoint DNS name");
			}

			public IPEndPoint RemoteEndPoint
			{
				get { return _remoteEndPoint; }
			}

			/// <summary>
			/// Internal, so only code in this assembly, such as MakeConnection, reads the bind
			/// port.
			/// </summary>
			internal int LocalPort
			{
				get { return _localPort; }
			}
		}
		#endregion
	}
}
