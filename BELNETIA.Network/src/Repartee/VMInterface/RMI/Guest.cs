/*
 * A GroupMember built only from an existing EntityInfo. It adds no members, and unlike GroupMember
 * it has no constructor that reads from a byte stream.
 */
using NLog;

namespace BELNETIA.Network.Repartee.VMInterface.RMI {
	///<summary>Provides access to an RMI Guest object.</summary>
	public class Guest : GroupMember {
        private static Logger _log = LogManager.GetCurrentClassLogger();
        
        internal Guest(EntityInfo entityInfo, RmiSession session, RPC.RpcHelper rpcHelper) : base(entityInfo, session, rpcHelper) {
            if (_log.IsDebugEnabled) {
                _log.Debug("Entry method : Guest.Guest");
            }

            if (_log.IsDebugEnabled) {
                _log.Debug("Exit method : Guest.Guest");
            }
		}
	}
}
