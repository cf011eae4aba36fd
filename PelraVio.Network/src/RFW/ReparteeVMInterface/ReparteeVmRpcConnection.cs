using System.Net.Sockets;
using PelraVio.Network.Common;
using PelraVio.Network.RFW.ReparteeRPC;
using PelraVio.Network.RFW.ReparteeVMInterface;
using PelraVio.Network.RFW;
using NLog;

namespace PelraVio.Network.RFW.ReparteeVMInterface
{
    /// <summary>
    /// Represent a connection contains the Repartee connection contexts.
    /// </summary>
    public class ReparteeVmRpcConnection : RpcConnection 
    {
        private static Logger _log = LogManager.GetCurrentClassLogger();
        #region -- Constructors --

        /// <summary>
        /// A constructor that takes a Rpc Connection as input and creates a ReparteeVmRpcConnection.
        /// </summary>
        /// <param name="rpcConnection">a Rpc Connection</param>
        internal ReparteeVmRpcConnection(RpcConnection rpcConnection)
            : base(rpcConnection)
        {
            // Only entry and exit are logged; the wrapped connection's state is taken over by the
            // base constructor.
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }            
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
   
        #region -- Properties --

        /// <summary>
        /// Get the Repartee handle
        /// </summary>
        internal ushort ReparteeHandle
        {
            get
            {
                // Returns the base value unchanged. This member hides the base one of the same
                // name, so a caller holding the object as RpcConnection reaches the base member
                // directly.
                return base.ReparteeHandle;
            }
        }

        #endregion
    }
}
