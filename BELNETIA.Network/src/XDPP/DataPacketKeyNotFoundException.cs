using System;

namespace BELNETIA.Network.XDPP
{
    /// <summary>
    /// Specific Exeception type to track miss behaved program
    /// logic as it pertains to missing keys
    /// </summary>
    public class DataPacketKeyNotFoundException : Exception
    {
        /// <summary>
        /// Thrown by DataPacket.Get when a key is not present.
        /// </summary>
        public DataPacketKeyNotFoundException(String message)
            : base(message)
        {
        }
    }
}
