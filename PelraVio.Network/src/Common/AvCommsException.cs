/*
 * Writes an Error-level log line whenever one is built, giving the runtime type name and the
 * message (or the inner exception's message). Its Message property joins its own text to the inner
 * exception's text with a '>' separator.
 */
using System;
using NLog;

namespace PelraVio.Network.Common
{
    /// <summary>
    /// Custom exception class for the PelraVio.Network
    /// </summary>
    public class AvCommsException : Exception
    {
        public delegate void OnExceptionDelegate( AvCommsException ex );

        private static Logger _log = LogManager.GetCurrentClassLogger();

        public AvCommsException(string message) : base(message) 
        {
            // Formatting is skipped unless Error logging is enabled. The type name comes from
            // GetType, so subclasses log their own name.
            if (_log.IsErrorEnabled)
            {
                _log.Error("Exception: {0} - {1}", this.GetType().ToString(), message);
            }
        }

        /// <summary>
        /// The base message is empty here, so Message yields '&gt;' then the inner text, e.g.
        /// "&gt;timeout".
        /// </summary>
        public AvCommsException( Exception innerException ) : base( string.Empty, innerException ) 
        {
            if (_log.IsErrorEnabled)
            {
                _log.Error("Exception: {0} - {1}", this.GetType().ToString(), innerException.Message);
            }
        }

        public AvCommsException(string message, Exception innerException) : base(message, innerException)
        {
            if (_log.IsErrorEnabled)
            { 
                _log.Error("Exception: {0} - {1}", this.GetType().ToString(), message);
            }
        }

        /// <summary>
        /// Overridden base which returns the inner message with a seperator to the normal one.
        /// </summary>
        public override string Message
        {
            get
            {
                // With base "Send failed" and inner "timeout", this returns "Send failed>timeout".
                if( InnerException != null )
                {return base.Message + '>' + InnerException.Message;}
                else return base.Message;
            }
        }
    }
}
