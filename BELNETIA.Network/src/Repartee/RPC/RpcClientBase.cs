using System;
using System.Net;

using NLog;

namespace BELNETIA.Network.Repartee.RPC
{
	///<summary>Provides basic functionality for an Rpc client.</summary>
    public abstract class RpcClientBase : Common.Disposable
	{
        private static Logger _log = LogManager.GetCurrentClassLogger();

		private Rpc _rpc;
		private RpcConnection _rpcConnection;
		private RpcHelper _rpcHelper;

        ///<summary>Initializes a new instance of the RpcClientBase class for the given server name and server port.</summary>
        ///<param name="serverName">The name of the server to connect to.</param>
        ///<param name="serverPort">And int containing the server port number to connect to.</param>
		public RpcClientBase(string serverName, int serverPort)
		{
            if (_log.IsDebugEnabled) {
                _log.Debug("Entry method : RpcClientBase.RpcClientBase");
            }

			// Checked outside the try, so a null name throws ArgumentNullException directly and is
			// not wrapped.
			if (serverName == null) {
				throw new ArgumentNullException();
			}
                  
			try
			{
				// All clients use the one Rpc instance, and each opens its own connection on it.
				_rpc = Rpc.Instance;
				_rpc.OpenConnection(ref _rpcConnection, serverName, serverPort);
				if (_rpcConnection == null) {
					throw new RPCException("Error opening RPCInstance connection");
				}

				_rpcHelper = new RpcHelper(_rpcConnection);
			}
			catch (Exception ex)
			{
				// Disposing here releases a connection that was already opened before the
				// exception is wrapped and rethrown.
				Dispose();
				throw new RPCException("Error constructing RPCInstance client base object", ex);
			}

            if (_log.IsDebugEnabled) {
                _log.Debug("Exit method : RpcClientBase.RpcClientBase");
            }
		}

        ///<summary>Initializes a new instance of the RpcClientBase class for the given server name and server port.</summary>
        ///<param name="serverAddress">The address of the server to connect to.</param>
        ///<param name="serverPort">And int containing the server port number to connect to.</param>
		public RpcClientBase(IPAddress serverAddress, int serverPort)
		{
            if (_log.IsDebugEnabled) {
                _log.Debug("Entry method : RpcClientBase.RpcClientBase");
            }


			if (serverAddress == null) {
                throw new ArgumentNullException();
			}

			try
			{
				_rpc = Rpc.Instance;
				_rpc.OpenConnection(ref _rpcConnection, serverAddress, serverPort);
				if (_rpcConnection == null) {
					throw new RPCException("Error opening RPCInstance connection");
				}

				_rpcHelper = new RpcHelper(_rpcConnection);
			}
			catch (Exception ex)
			{
				Dispose();
				throw new RPCException("Error constructing RPCInstance client base object", ex);
			}

            if (_log.IsDebugEnabled) {
                _log.Debug("Exit method : RpcClientBase.RpcClientBase");
            }
		}

		protected override void Free(bool disposedByUser)
		{
            if (_log.IsDebugEnabled) {
                _log.Debug("Entry method : RpcClientBase.Free");
            }


			// The helper is disposed only on an explicit Dispose, but the connection below is
			// always closed.
			if (disposedByUser && (_rpcHelper != null))
				_rpcHelper.Dispose();

			_rpcHelper = null;

			// A partly built client may have _rpc set and no connection, so both are checked.
			if ((_rpc != null) && (_rpcConnection != null))
				_rpc.CloseConnection(_rpcConnection);
			_rpcConnection = null;
			// Clearing the fields makes a second Free do nothing apart from the base call.
			_rpc = null;

			base.Free(disposedByUser);

            if (_log.IsDebugEnabled) {
                _log.Debug("Exit method : RpcClientBase.Free");
            }
		}

		#region Properties

		protected Rpc RPCInstance 
		{
			get {return _rpc;}
		}

		protected RpcConnection RPCConnection 
		{
			get {return _rpcConnection;}
		}

		protected RpcHelper RPCHelper
		{
			get {return _rpcHelper;}
		}

		#endregion
	}
}
