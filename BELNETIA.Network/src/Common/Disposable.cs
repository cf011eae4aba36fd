using System;
using NLog;

namespace BELNETIA.Network.Common
{
	/// <summary>
	/// Disposable is an abstract base class that parallels the functionality of the .NET IDisposable interface. Whenever possible,
	/// you should choose to subclass Disposable over implementing the IDisposable interface, as it guarantees thread-safe 
	/// behavior and implements Dispose idioms properly.	
	/// 
	/// Upon subclassing Disposable, you should think of your classes Finalize and Free methods only, and the behavior that you
	/// put into those methods. You should NOT give your public API a method named "Dispose", and you should NOT override
	/// Disposable.Dispose in your class definition. Instead, do all your object disposing in "Free(bool disposedByUser)".
	///
	/// If the value of the disposedByUser param is true, then the user of your object has called Dispose on your object (or this
	/// method was implicitly called through the CLR's 'using' keyword), and you are free to release any unmanaged resources
	/// that your object was working with, as well as ask any unmanaged objects that your object works with to do the same.
	/// If the value of the disposedByUser param is false, then a garbage collection thread has inferred that your object can be
	/// safely disposed. In order to preserve the internal state of any managed resources you are using, you should not
	/// manipulate those managed resources if disposedByUser is false. Doing so could result in your Free method entering an
	/// erroneous state.
	/// </summary>
	public abstract class Disposable
	{
		/// <summary>
		/// One logger is shared by every instance of every subclass, so log lines name this class
		/// rather than the concrete subclass.
		/// </summary>
		private static Logger _log = LogManager.GetCurrentClassLogger();

		private bool _disposed;

		/// <summary>
		/// Runs only when Dispose never completed, because Dispose suppresses finalization after a
		/// successful Free(true).
		/// </summary>
		~Disposable()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Disposable.~Disposable");
			}
			
			// Passes false so overrides know they are on the finalizer thread and must leave
			// managed objects alone.
			Free(false);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Disposable.~Disposable");
			}
		}

		/// <summary>
		/// Free is the method that is called by both the Finalize and Dispose methods. 
		/// Free is meant to be overridden in your subclass of Disposable.
		/// </summary>
		/// <param name="disposedByUser">Indicates whether the Free method was called by the user explicitly, or implicitly by the Finalize method.</param>
		protected virtual void Free(bool disposedByUser)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Disposable.Free");
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Disposable.Free");
			}
		}

		/// <summary>
		/// Public API for freeing both managed and unmanaged resources. This is the Dispose method that the client of your object
		/// should be calling when they are finished with your object. This function is thread-safe, and effectively this method
		/// oliates with protected virtual call to the Free method. You should not implement your own version of the Dispose
		/// method, as this implementation wires into the garbage collector to ensure proper finalization of your object.
		/// </summary>
		public void Dispose()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Disposable.Dispose");
			}
			
			// Locking on the instance serialises concurrent Dispose calls, so Free(true) runs at
			// most once per object.
			lock (this)
			{
				if ( !_disposed )
				{
					Free(true);
					// Set only after Free returns; if Free throws, the object stays undisposed and
					// both a later Dispose and the finalizer can still run Free.
					_disposed = true;
					GC.SuppressFinalize(this);
				}
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Disposable.Dispose");
			}
		}

		/// <summary>
		/// Use the Disposed property to inquire whether or not a Dispose has successfully completed. This is thread-safe.
		/// </summary>
		protected bool Disposed
		{
			get
			{
				// The read also takes the lock so a caller never sees the flag while another
				// thread is still inside Free.
				bool ret;

				lock (this)
				{
					ret = _disposed;
				}

				return ret;
			}
		}
	}
}
