/*
 * A dictionary of sessions keyed by string that can run a caller's delegate while holding the
 * monitor of the list object itself.
 */
using System;
using System.Collections.Generic;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>
    /// 受信セッション保存リスト
    /// </summary>
    internal class SessionList<T> : Dictionary<string, T>
    {
        /// <summary>
        /// リストをロックし指定したデリゲートイベントを呼出す。
        /// </summary>
        /// <param name="callDelegate"></param>
        internal void CallLockList(DoLockList callDelegate)
        {
            // A null delegate is rejected before the lock is taken.
            if (callDelegate == null)
            {
                throw new ArgumentNullException("callDelegate");
            }

            // Locks on the list instance, so any code that also locks this same object waits while
            // the delegate runs. VideoReceiver.Dispose uses this to dispose every session.
            lock (this)
            {
                callDelegate(this);
            }
        }

        internal delegate void DoLockList(SessionList<T> list);
    }
}
