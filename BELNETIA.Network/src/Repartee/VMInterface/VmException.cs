using System;
using BELNETIA.Network.Common;

namespace BELNETIA.Network.Repartee.VMInterface
{
    /// <summary>
    /// Represents an exception that is thrown by Repartee VM.
    /// </summary>
    public class VmException : CommsException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VmException"/>
        /// class with the specified error message.
        /// </summary>
        /// <param name="message">The error message describing the reason the exception is thrown.</param>
        public VmException(string message):base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VmException"/>
        /// class with the specified inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception that cause this exception to be thrown.</param>
        public VmException(Exception innerException):base(string.Empty, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VmException"/>
        /// class from the specified error message and inner exception.
        /// </summary>
        /// <param name="message">The error message describing the reason the exception is thrown.</param>
        /// <param name="innerException">The inner exception that cause this exception to be thrown.</param>
        public VmException(string message, Exception innerException):base(message, innerException)
        {
        }
    }
}
