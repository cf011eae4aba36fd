/*
 * Opens an RPC connection to a Repartee-VM server and hands it to derived classes. Both
 * constructors take the shared ReparteeRpc instance, open a connection through it and build an
 * RpcHelper on that connection. If any step fails, the object disposes itself and throws a
 * ReparteeVmException. Free releases the helper first, then closes the connection through the same
 * ReparteeRpc instance. Derived classes reach all three objects only through the protected
 * properties.
 */
#region

using System;
using System.Net;
using System.Reflection;
using PelraVio.Network.Common;
using PelraVio.Network.RFW.ReparteeRPC;
using NLog;

#endregion

namespace PelraVio.Network.RFW.ReparteeVMInterface
{
    public class ReparteeVmRpcClient : AvDisposable
    {
        private static NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Shared instance taken from ReparteeRpc.Instance. This object does not own it, so Free
        /// only drops the reference.
        /// </summary>
        private ReparteeRpc _rpc;
        /// <summary>
        /// Set through the ref argument of OpenConnection. RpcHelper wraps it, and Free closes it.
        /// </summary>
        private RpcConnection _rpcConnection;
        private RpcHelper _rpcHelper;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverName">The server's name (it must be resolvable via DNS)</param>
        /// <param name="serverPort">The port the server that the Repartee-VM server is running on</param>
        /// <exception cref="ReparteeVmException"></exception>
        public ReparteeVmRpcClient(string serverName, int serverPort)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            if (serverName == null)
                throw new ArgumentNullException();

            try
            {
                _rpc = ReparteeRpc.Instance;

                // OpenConnection writes the connection into _rpcConnection by ref. A null value
                // after the call means no connection was opened, which the next check turns into
                // an exception.
                _rpc.OpenConnection(ref _rpcConnection, serverName, serverPort);

                if (_rpcConnection == null)
                {
                    throw new ReparteeVmException("Error opening RPC connection");
                }

                _rpcHelper = new RpcHelper(_rpcConnection);
            }
            catch (Exception ex)
            {
                // Fields not yet set are still null at this point. Free checks each one before
                // releasing it. The exception thrown for a null connection is also caught here and
                // wrapped in a second ReparteeVmException.
                Dispose();
                throw new ReparteeVmException("Error constructing Repartee voicemail object", ex);
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverAddress">The IP address where the Repartee-VM server is running</param>
        /// <param name="serverPort">The port the server that the Repartee-VM server is running on</param>
        /// <exception cref="ReparteeVmException"></exception>
        public ReparteeVmRpcClient(IPAddress serverAddress, int serverPort)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            if (serverAddress == null)
                throw new ArgumentNullException();

            try
            {
                _rpc = ReparteeRpc.Instance;

                _rpc.OpenConnection(ref _rpcConnection, serverAddress, serverPort);

                if (_rpcConnection == null)
                {
                    throw new ReparteeVmException("Error opening RPC connection");
                }

                _rpcHelper = new RpcHelper(_rpcConnection);
            }
            catch (Exception ex)
            {
                Dispose();
                throw new ReparteeVmException("Error constructing Repartee voicemail object", ex);
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Free resources.
        /// </summary>
        protected override void Free(bool disposedByUser)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            // The helper is disposed before the connection is closed, because it was built on that
            // connection.
            if (_rpcHelper != null)
            {
                _rpcHelper.Dispose();
                _rpcHelper = null;
            }

            // Both references are checked because Free can run after a failed construction, where
            // either one may be unset.
            if (_rpc != null && _rpcConnection != null)
            {
                _rpc.CloseConnection(_rpcConnection);
            }

            _rpcConnection = null;
            _rpc = null;

            base.Free(disposedByUser);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// These three properties return null once Free has run.
        /// </summary>
        protected ReparteeRpc Rpc
        {
            get { return _rpc; }
        }

        protected RpcConnection RpcConnection
        {
            get { return _rpcConnection; }
        }

        protected RpcHelper RpcHelper
        {
            get { return _rpcHelper; }
        }
    }
}
