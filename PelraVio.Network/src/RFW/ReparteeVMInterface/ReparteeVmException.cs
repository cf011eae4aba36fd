/*
 * Defines the exception type for user-interface errors, with an optional message and optional
 * inner exception; it derives from AvCommsException.
 */
using System;
using PelraVio.Network.Common;
using PelraVio.Network.RFW.ReparteeRPC;

namespace PelraVio.Network.RFW.ReparteeVMInterface
{
    public class ReparteeVmException : AvCommsException
    {
        public ReparteeVmException(string message) : base(message) { }

        public ReparteeVmException(Exception innerException)
            : base(string.Empty, innerException) { }

        public ReparteeVmException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
