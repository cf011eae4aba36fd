/*
 * Event arguments for the stop, one-step and two-step delegates, holding either a boolean status
 * or an integer height; which value is meaningful depends on the constructor used.
 */
using System;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>
    /// ワンステップデリゲートに渡すイベント引数
    /// </summary>
    public class StatusChangeEventArgs : EventArgs
    {
        private bool nowStatus = false;

        public bool NowStatus
        {
            get { return nowStatus; }
        }

        private int height = 0;

        public int Height
        {
            get { return height; }
        }

        /// <summary>
        /// New status
        /// </summary>
        /// <param name="status"></param>
        public StatusChangeEventArgs(bool status)
        {
            // Only the status is set here; Height stays 0.
            nowStatus = status;
        }

        /// <summary>
        /// Height
        /// </summary>
        /// <param name="height"></param>
        public StatusChangeEventArgs(int height)
        {
            // Only the height is set here; NowStatus stays false.
            this.height = height;
        }
    }
}
