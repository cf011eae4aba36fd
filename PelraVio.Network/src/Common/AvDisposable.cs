using System;
using System.Reflection;
using NLog;
namespace PelraVio.Network.Common
{
	/// <summary>
	/// Abstract class which guards against double disposal and calls
	/// the Free method.
	/// </summary>
	public abstract class AvDisposable
	{
		private bool _disposed		= false;
		private static Logger _log = LogManager.GetCurrentClassLogger();

		/// <remarks>
		/// Destructor which calls Free when the object is finalised without having
		/// been disposed of.
		/// </remarks>
		~AvDisposable()
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			// The finalizer path passes false, so overrides must leave other managed objects alone
			// when the flag is false, because they may already be finalized.
			Free( false );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}
		
		/// <summary>
		/// Frees all managed resource and allows all unmanaged resources to know
		/// that they can return memory into the app's heap.
		/// </summary>
		/// <param name="disposedByUser">
		/// True if the disposal is called by the user, false if acting as a destructor.
		/// </param>
		protected virtual void Free( bool disposedByUser )
		{	
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}

		/// <summary>
		/// Public dispose method for this object. Checks to ensure this is not double-disposed.
		/// </summary>
		public void Dispose()
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			// Locking on this makes concurrent Dispose calls run Free only once.
			lock( this )
			{
				if( this._disposed == false )
				{
					Free( true );
					// The flag is set only after Free returns; if Free throws, the object still
					// counts as not disposed and its finalizer stays registered.
					this._disposed = true;
					// This stops the finalizer from calling Free(false) again after a user
					// dispose.
					GC.SuppressFinalize( this );
				}
			}
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}

		/// <summary>
		/// Returns if this object has been disposed or not
		/// </summary>
		protected bool Disposed
		{
			get
			{
				lock( this )
				{
					return this._disposed;
				}
			}
		}
	}
}
