/*
 * Binds one RpcConnection to the shared Rpc object so that callers can invoke a remote function by
 * its number without passing the connection each time. The constructor captures both objects.
 * CallRemoteProcedure forwards each call to the Rpc layer, and Free drops the connection
 * reference.
 */
using System;
using System.Diagnostics;

using NLog;
using BELNETIA.Network.Common;
using BELNETIA.Network.Repartee;

namespace BELNETIA.Network.Repartee.RPC
{
    /// <summary>
    /// Only internal code can construct it. Free releases nothing except the connection reference;
    /// the Rpc object itself is left alone.
    /// </summary>
    public class RpcHelper : Disposable
    {
        private static Logger _log = LogManager.GetCurrentClassLogger();

        // Members:
        private Rpc _rpc;
        /// <summary>
        /// Set only by the constructor and cleared by Free. A call made after Free passes null to
        /// the Rpc layer.
        /// </summary>
        private RpcConnection _connection;

        // Constructor:
        internal RpcHelper(RpcConnection connection)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RpcHelper.RpcHelper");
            }

            if (connection == null)
            {
                throw new ArgumentNullException();
            }

            _rpc = Rpc.Instance;
            _connection = connection;

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RpcHelper.RpcHelper");
            }
        }

        // Overrides:
        protected override void Free(bool disposedByUser)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RpcHelper.Free");
            }

            _connection = null;

            base.Free(disposedByUser);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RpcHelper.Free");
            }
        }

        // Methods:
        internal RpcBytestream CallRemoteProcedure(UInt16 functionID, RpcBytestream argsStream)
        {
            RpcBytestream returnStream = null;

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RpcHelper.CallRemoteProcedure");
            }

            if (argsStream == null)
            {
                throw new ArgumentNullException();
            }

            // The third argument is always the literal 0. The stream that comes back from the Rpc
            // layer is returned as it is, with no check or copy made here.
            returnStream = _rpc.CallRemoteProcedure(_connection, functionID, 0, argsStream);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RpcHelper.CallRemoteProcedure");
            }

            return returnStream;
        }
    }
}
