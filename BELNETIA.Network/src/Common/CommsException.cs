using System;

using NLog;

namespace BELNETIA.Network.Common {
	/// <summary>
	/// Base class for all exceptions created by BELNETIA.Network. Provides the basis for holding
	/// enclosed exceptions, providing delegate signatures and implementing common logic
	/// across all derived exception types.
	/// </summary>
	public class CommsException : Exception {
		/// <summary>
		/// One logger is shared by every derived exception type, and each message is tagged with
		/// the runtime type.
		/// </summary>
		private static Logger _log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Delegate for exception methods to follow.
		/// </summary>
		/// <param name="ex">Exception in question.</param>
		public delegate void OnExceptionDelegate(CommsException ex);

        /// <summary>
        /// Initializes a new instance of the <see cref="CommsException"/> class
        /// with the specified message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public CommsException(string message)
            : base(message) {

            // Every construction is logged at error level, even when the caller catches and
            // handles the exception.
            if (_log.IsErrorEnabled) {
                _log.Error("Exception: {0} - {1}", GetType(), message);
            }
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="CommsException"/> class
		/// with the specified inner exception.
		/// </summary>
		/// <param name="innerException">The inner exception to encapsulate.</param>
		public CommsException(Exception innerException)
			: base(string.Empty, innerException){

            // Assumes innerException is not null; a null here throws NullReferenceException while
            // the exception is being built.
            if (_log.IsErrorEnabled) {
                _log.Error("Exception: {0} - {1}", GetType(), innerException.Message);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommsException"/> class
        /// with the specified message and inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The inner exception to encapsulate.</param>
        public CommsException(string message, Exception innerException)
            : base(message, innerException) {

            if (_log.IsErrorEnabled) {
                _log.Error("Exception: {0} - {1}", GetType(), message);
            }
        }

        /// <summary>
        /// Appends the inner message after a '&gt;' separator, and this repeats down the chain when
        /// the inner exception is also a CommsException. A CommsException with "open failed"
        /// wrapping "timeout" reads "open failed&gt;timeout".
        /// </summary>
        public override string Message {
            get {
                // if the exception has other exceptions chained within, insert them into the chain
                if(InnerException != null)
                {
                    //chain the messages together
                    return base.Message + ">" + InnerException.Message;
                }
                return base.Message;
            }
        }
	}
}
