using System;
using System.Collections.Generic;
using NLog;

namespace BELNETIA.Network.Repartee.VMInterface
{
    /// <summary>
    /// Tracks IDs for outcalls, so we can have multiple calls active at once.
    /// </summary>
    internal static class NotificationIDManager
    {
        #region Fields
        static List<UInt16> _inUseIDs = new List<UInt16>();
        static UInt16 _nextID = 3;
        static Logger _log = LogManager.GetCurrentClassLogger();
		#endregion

		#region Methods
		/// <summary>
		/// Returns the current counter value and advances it past any value listed in _inUseIDs.
		/// The returned id is itself added to that list, and the loop runs under the same lock
		/// that ReleaseID uses.
		/// </summary>
		internal static UInt16 GetID()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : NotificationIDManager.GetID");
			}

			UInt16 newID;

			lock (_inUseIDs)
			{
				newID = _nextID;
				_inUseIDs.Add(newID);
				do
				{
					try
					{
						// Checked arithmetic turns 65535 + 1 into an exception, so that the
						// counter wraps to 3 instead of 0. For example, after 65535 the next id is
						// 3.
						checked { _nextID += 1; }
					}
					catch (OverflowException)
					{
						_nextID = 3;
					}
				} while (_inUseIDs.Contains(_nextID));
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : NotificationIDManager.GetID");
			}

			return newID;
		}
		
		internal static void ReleaseID(UInt16 ID)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : NotificationIDManager.ReleaseID");
			}

			lock (_inUseIDs)
			{
				// Removing an id that is not in the list does nothing.
				_inUseIDs.Remove(ID);
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : NotificationIDManager.ReleaseID");
			}
		}
		#endregion
	}
}
