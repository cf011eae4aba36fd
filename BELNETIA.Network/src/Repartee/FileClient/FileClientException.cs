/*
 * Exception type for file client errors, derived from CommsException so that handlers catching the
 * base type also catch it.
 */
using System;
using BELNETIA.Network.Common;

namespace BELNETIA.Network.Repartee.FileClient
{
    public class FileClientException : CommsException
    {
        internal FileClientException(string message) : base(message) { }
        /// <summary>
        /// Wraps only the cause, passing an empty message to the base.
        /// </summary>
        internal FileClientException(Exception innerException) : base(string.Empty, innerException) { }
        internal FileClientException(string message, Exception innerException) : base(message, innerException) { }
    }
}
