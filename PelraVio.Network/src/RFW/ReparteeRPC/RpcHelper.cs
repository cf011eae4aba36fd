using System;
using System.Reflection;
using PelraVio.Network.Common;
using NLog;

namespace PelraVio.Network.RFW.ReparteeRPC
{
    /// <summary>
    /// Makes RPC function calls easier by providing a
    /// convenient object to use to call Repartee RPC functions
    /// </summary>
    public class RpcHelper : AvDisposable
    {
        #region Fields
        /// <summary>
        /// Binds one connection to the ReparteeRpc instance shared by all helpers and sessions.
        /// </summary>
        private static Logger _log = LogManager.GetCurrentClassLogger();

        private ReparteeRpc _rpc;
        private RpcConnection _connection;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RpcHelper"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public RpcHelper(RpcConnection connection)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
            if (connection == null)
            {
                throw new ArgumentNullException();
            }
            _rpc = ReparteeRpc.Instance;

            _connection = connection;
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Protected

        /// <summary>
        /// Frees the specified disposed by user.
        /// </summary>
        /// <param name="disposedByUser">if set to <c>true</c> [disposed by user].</param>
        protected override void Free(bool disposedByUser)
        {
            // Only the connection reference is dropped, and the shared _rpc is left alone. A call
            // made after this passes a null connection.
            _connection = null;

            base.Free(disposedByUser);
        }
        #endregion

        #region Public

        #region Methods

        /// <summary>
        /// Calls the remote procedure.
        /// </summary>
        /// <param name="functionId">The function id.</param>
        /// <param name="argsStream">The args stream.</param>
        /// <returns></returns>
        public RpcBytestream CallRemoteProcedure(ushort functionId, RpcBytestream argsStream)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
            if (argsStream == null)
            {
                throw new ArgumentNullException();
            }

            // Errors thrown by the RPC layer reach the caller unchanged. Checking the return value
            // is left to the caller.
            RpcBytestream result = _rpc.CallRemoteProcedure(_connection, functionId, 0, argsStream);
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }
        #endregion

        #endregion
    }
}
