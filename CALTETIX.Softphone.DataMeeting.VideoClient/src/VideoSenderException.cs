/*
 * Exception type derived from ApplicationException for failed video sending; internal constructors
 * limit creating it to code in this assembly.
 */
using System;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>
    /// 映像の送信に失敗した場合のエラー
    /// </summary>
    class VideoSenderException : ApplicationException
    {
        internal VideoSenderException() : base() { }
        internal VideoSenderException(String message) : base(message) { }
        /// <summary>
        /// Wraps the underlying exception so callers can read it through InnerException.
        /// </summary>
        internal VideoSenderException(String message, Exception innnerException) : base(message, innnerException) { }
    }
}
