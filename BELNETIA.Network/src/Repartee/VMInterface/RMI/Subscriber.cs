/*
 * Subscriber adds no behaviour to GroupMember; its constructor passes entity info, session and RPC
 * helper straight to the base.
 */
using BELNETIA.Network.Repartee.RPC;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
    public class Subscriber : GroupMember
    {
        /// <summary>
        /// Internal, so only code in this assembly can create subscribers.
        /// </summary>
        internal Subscriber(EntityInfo entityInfo, RmiSession session, RpcHelper rpcHelper)
            : base(entityInfo, session, rpcHelper)
        {
            _log.Debug("Entry method : Subscriber.Subscriber");
            _log.Debug("Exit method : Subscriber.Subscriber");
        }
        private static NLog.Logger _log =  NLog.LogManager.GetCurrentClassLogger();
    }
}
