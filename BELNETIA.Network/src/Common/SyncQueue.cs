using System;
using System.Collections.Generic;
using NLog;

namespace BELNETIA.Network.Common
{
	/// <summary>Synchronized queue wrapper.</summary>
	/// <remarks>
	/// This class contains a thread-synchronized .NET queue (which is not
	/// thread-synchronized).  This class is a simple wrapper used to alleviate the
	/// the necessity of obtaining locks in places that use the queue.
	/// </remarks>
	internal class SyncQueue<T>
	{
		private static Logger _log = LogManager.GetCurrentClassLogger();

		#region Private Members

		/// <summary>Used for wrapper method thread synchronization locking.</summary>
		private Object _syncObject = new Object();

		/// <summary>*NOT* synchronized queue.</summary>
		private Queue<T> _queue = new Queue<T>();

		#endregion

		#region Methods

		internal void Enqueue(T item)
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : SyncQueue.Enqueue"); }

				// wrapper code; just lock down the object, do the base class
				// work, and unlock
			lock (_syncObject)
			{
				_queue.Enqueue(item);
			}

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : SyncQueue.Enqueue"); }
		}

		internal T Dequeue()
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : SyncQueue.Dequeue"); }

			T returnValue;

				// wrapper code; just lock down the object, do the base class
				// work, and unlock
			lock (_syncObject)
			{
				// Throws InvalidOperationException when the queue is empty; a Count check
				// beforehand can already be stale when this line runs if other threads also
				// dequeue.
				returnValue = _queue.Dequeue();
			}

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : SyncQueue.Dequeue"); }

				// return the object
			return returnValue;
		}

		internal void Clear()
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : SyncQueue.Clear"); }

				// wrapper code; just lock down the object, do the base class
				// work, and unlock
			lock (_syncObject)
			{
				_queue.Clear();
			}

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : SyncQueue.Clear"); }
		}

		#endregion

		#region Properties

		internal int Count
		{
			get
			{
				int returnValue;

					// wrapper code; just lock down the object, do the base class
					// work, and unlock
				lock (_syncObject)
				{
					// The count is only a snapshot; other threads can change it as soon as the
					// lock is released.
					returnValue = _queue.Count;
				}

					// return the object
				return returnValue;
			}
		}

		#endregion
	}
}
