/*
 * Wraps a Queue<T> so that Enqueue, Dequeue, Clear and Count each hold one shared lock while they
 * touch it, and can be called from several threads.
 */
using System.Collections.Generic;
using System.Reflection;
using NLog;

namespace PelraVio.Network.Common
{
    public class AvSyncQueue<T>
    {
        private static Logger _log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Only object locked by every member; lock is released even when the queue call throws.
        /// </summary>
        private object _syncObject = new object();

        private Queue<T> _queue = new Queue<T>();

        public void Enqueue(T item)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
            lock (_syncObject)
            {
                _queue.Enqueue(item);
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when the queue is empty, as Queue&lt;T&gt;.Dequeue
        /// does. Count and Dequeue take the lock separately, so when other threads also dequeue, a
        /// non-zero Count read earlier does not guarantee an item is still there.
        /// </summary>
        public T Dequeue()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
            T result;
            lock (_syncObject)
            {
                result = _queue.Dequeue();
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        public void Clear()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
            lock (_syncObject)
            {
                _queue.Clear();
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The value can be out of date by the time the caller uses it.
        /// </summary>
        public int Count
        {
            get
            {
                int result;
                lock (_syncObject)
                {
                    result = _queue.Count;
                }
                return result;
            }
        }
    }
}
