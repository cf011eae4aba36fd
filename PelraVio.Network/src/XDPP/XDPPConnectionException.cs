using System;
using System.Net.Sockets;
using NLog;

namespace PelraVio.Network.XDPP
{
    /// <summary>
    /// Exception thrown when a network operation fails.  
    /// The network operation may throw a SocketException.  When it does the 
    /// SocketException is passed in to the XDPPConnectionException as its 
    /// innerException
    /// </summary>
    public class XDPPConnectionException : Exception
    {
        public XDPPConnectionException(string message)
            : base(message)
        { }

        /// <summary>
        /// Use this overload to keep the underlying SocketException as InnerException, so callers
        /// can still read its error code.
        /// </summary>
        public XDPPConnectionException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
