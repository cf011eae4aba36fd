/*
 * An internal RpcConnection made by copying another connection, so it carries the same handle and
 * compares equal to, and hashes like, the connection it was built from.
 */
using NLog;

namespace BELNETIA.Network.Repartee.VMInterface {
	///<summary>Provides internal functionality for a connection to the VM.</summary>
	internal class VmRpcConnection : RPC.RpcConnection {
        private static Logger _log = LogManager.GetCurrentClassLogger();
        
        internal VmRpcConnection(RPC.RpcConnection rpcConnection) : base(rpcConnection) {
            if (_log.IsDebugEnabled) {
                _log.Debug("Entry method : VmRpcConnection.VmRpcConnection");
            }

            if (_log.IsDebugEnabled) {
                _log.Debug("Exit method : VmRpcConnection.VmRpcConnection");
            }
		}
	}
}
