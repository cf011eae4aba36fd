/*
 * Adds two public flags, for no connection and for bad credentials, to the base comms exception.
 */
using System;

using NLog;


using PelraVio.Network.Common;

using PelraVio.Network.RFW.ReparteeVMInterface.Defs;

using static PelraVio.Network.RFW.ReparteeVMInterface.Defs.Consts;
namespace PelraVio.Network.RFW.ReparteeVMInterface
{
    #region Exceptions

    public class ReparteeVmConnectionException : AvCommsException
    {
        public bool NoConnection = false;
        /// <summary>
        /// The only constructor overwrites both defaults, and its arguments come in the order
        /// badCredentials, then noConnect.
        /// </summary>
        public bool BadCredentials = true;

        public ReparteeVmConnectionException(String message, Boolean badCredentials, Boolean noConnect) : base(message)
        {
            this.BadCredentials = badCredentials;
            this.NoConnection = noConnect;
        }
    }

    #endregion
}
