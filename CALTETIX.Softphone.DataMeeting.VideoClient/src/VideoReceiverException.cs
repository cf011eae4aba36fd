/*
 * Exception type derived from ApplicationException for failed video reception; its constructors
 * are internal, so only code in this assembly can create it.
 */
using System;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>
    /// 映像の受信に失敗した場合のエラー
    /// </summary>
    class VideoReceiverException : ApplicationException
    {
        internal VideoReceiverException() : base() { }
        internal VideoReceiverException(String message) : base(message) { }
        /// <summary>
        /// Passes the causing exception to the base class, where it becomes InnerException.
        /// </summary>
        internal VideoReceiverException(String message, Exception innnerException) : base(message, innnerException) { }
    }
}
