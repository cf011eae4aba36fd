/*
 * Wraps an integer Repartee call handle so that calls compare, hash and print by that handle. Two
 * instances with the same handle are equal and share the same hash code, so they behave as one key
 * in a dictionary. Only the internal constructor can set the handle.
 */
using System;
using PelraVio.Network.Common;
using NLog;

namespace PelraVio.Network.RFW.ReparteeVMInterface
{
	public class ReparteeCall 
	{
		#region Private variables

		private	int                  _reparteeCallHandle;
		private static Logger		_log = LogManager.GetCurrentClassLogger();

		#endregion

		#region Constructor

		internal ReparteeCall(int reparteeCallHandle)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
	
			_reparteeCallHandle = reparteeCallHandle;

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion

		#region Internal Properties

		internal int ReparteeCallHandle
		{
			get
			{
				return  _reparteeCallHandle;
			}
		}
		#endregion

		#region Overrides

		public override string ToString()
		{
			return  string.Format("Repartee Call ID [{0}]", _reparteeCallHandle);
		}

		/// <summary>
		/// When obj is null or not a ReparteeCall, the as cast yields null and reading its handle
		/// throws. The catch then returns base.Equals, which here is reference equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			try
			{
				ReparteeCall cobj = obj as ReparteeCall;

				return _reparteeCallHandle == cobj._reparteeCallHandle;
			}
			catch
			{
				return base.Equals(obj);
			}
		}

		public override int GetHashCode() 
		{
			return this.ReparteeCallHandle;
		}

		#endregion
	}
}
