using System;

namespace CALTETIX.Softphone.DataMeeting
{
    /// <summary>
    /// Represents errors of SessionManager.
    /// </summary>
    public class SessionManagerException : ApplicationException
    {      
        /// <summary>
        /// Initializes a new instance of the SessionManagerException class.
        /// </summary>        
        public SessionManagerException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the SessionManagerException class with a specified error string.
        /// </summary>
        public SessionManagerException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the SessionManagerException class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception. </param>
        public SessionManagerException(String message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
