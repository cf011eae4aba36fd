/*
 * Exception whose message names the invalid parameter. Passing "port" gives "Parameter [port] is
 * invalid". The second constructor also keeps the cause as the inner exception.
 */
using System;

namespace BELNETIA.Network.XDPP
{
    public class XDPPParameterException : Exception
    {
        // Constructors:
        public XDPPParameterException(string parameter) :
            base(String.Format("Parameter [{0}] is invalid", parameter))
        {
        }

        public XDPPParameterException(string parameter, Exception innerException) :
            base(String.Format("Parameter [{0}] is invalid", parameter), innerException)
        {
        }
    }
}
