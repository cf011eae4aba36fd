using System;
using System.Collections.Generic;
using System.Threading;
using PelraVio.Network.Common;
using NLog;

namespace PelraVio.Network.RFW.ReparteeRPC
{
    /// <summary>
    /// This class holds a return value for a remote procedure call, indexed by
    /// integer id.  It's used by RemoteProcedureCall.  It collects received
    /// return values with the SetReturnedData method;  these can later be
    /// retrieved with the WaitForReturnedData method.  The WaitForReturnedData
    /// method will wait for a return value to be provided by SetReturnedData,
    /// or for a specified time limit, whichever comes first.
    /// </summary>
	internal class RpcReturnValue : AvDisposable
	{
		#region Private Variables
		// Connection ID indexing support
		private static ushort               _nextId = 0;
		/// <summary>
		/// _idMutex guards _nextId only. The id table is locked on itself.
		/// </summary>
		private static object               _idMutex = new object();
		/// <summary>
		/// This maps ids to live objects so a reply can reach its waiter through GetObjectWithId.
		/// Entries stay until Free removes them.
		/// </summary>
		private static Dictionary<long, RpcReturnValue>  _allRpcReturnValues = 
			new Dictionary<long, RpcReturnValue>();

		private int                      _id;
		private byte[]                   _data;
		private AutoResetEvent           _dataReceivedEvent = new AutoResetEvent(false);
		private static Logger            _log = LogManager.GetCurrentClassLogger();
		#endregion

		#region Constructors
		internal RpcReturnValue()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			// Ids come from a ushort counter that wraps after 65535. The indexer then replaces any
			// object still registered under a reused id, so that object can no longer be found.
			_id = GetNewConnectionId();

			lock (_allRpcReturnValues)
			{
				_allRpcReturnValues[_id] = this;
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Frees non-managed data and removes this object from the id table.
		/// </summary>
		/// <param name="disposedByUser">true if user is disposing, false if destructor is calling</param>
		protected override void Free(bool disposedByUser)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			lock (_allRpcReturnValues)
			{
				// The entry is removed before base.Free so lookups cannot return an object being
				// disposed.
				_allRpcReturnValues.Remove(_id);
			}

			// Call the base class Free method last, after removing this object
			base.Free(disposedByUser);
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		#region Public Methods called by RemoteProcedureCall to set/get
		/// <summary>
		/// This method is used by RemoteProcedureCall to wait until
		/// return data has been set or a timeout occurs.
		/// </summary>
		internal byte[] WaitForReturnedData()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			try
			{
				// This waits at most 60000 ms (60 s), and a timeout returns null. The event
				// auto-resets, so one Set releases one wait.
				bool gotEvent = _dataReceivedEvent.WaitOne(60000, false);
				if (gotEvent == false)
				{
					// Ran out of time
					_data = null;
				}
			}
			catch (Exception error)
			{
				_data = null;
				throw new ReparteeRPCException("Error occurred while waiting for returned data", error);
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			return _data;
		}
		#endregion

		#region Methods called by the RemoteProcedureCall object to set/get
		/// <summary>
		/// This method is used by RemoteProcedureCall to set the return data (as soon as its received).
		/// If someone has called the WaitForReturnedData method, that method will unblock.
		/// </summary>
		internal void SetReturnedData(byte[] data)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			try 
			{
				// Null data leaves _data unchanged but still signals, so the waiter gets the
				// previous value, or null if nothing was ever set.
				if(data != null) 
				{
					// The incoming array is copied, so later changes by the caller do not reach
					// the waiter.
					_data = new byte[data.Length];

					lock (_data)
					{
						Array.Copy(data, _data, data.Length);
					}
				}
			}
			catch (Exception error)
			{
				throw new ReparteeRPCException("Error copying returned data", error);
			}

			// Signal that the data's been received
			_dataReceivedEvent.Set();

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		#region ConnectionId get
		/// <summary>
		/// Returns a new ConnectionId
		/// </summary>
		private static ushort GetNewConnectionId()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			ushort id;
			lock (_idMutex)
			{
				// Wrap should be ok since we'll get rid of old ones.
				id = _nextId;
				// In an unchecked context, 65535 + 1 wraps to 0 without throwing.
				_nextId++;
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			return id;
		}
		#endregion
		
		#region Public Properties
		internal int Id
		{
			get
			{ 
				return _id;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Returns the RpcReturnValue object with the specified id in the 
		/// range 0 thru 65535 (or returns null if that id is not available)
		/// </summary>
		internal static RpcReturnValue GetObjectWithId(int id)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			RpcReturnValue value = null;
			lock (_allRpcReturnValues)
			{
				// An id that is not registered gives null.
				if (_allRpcReturnValues.ContainsKey(id))
				{
					value = _allRpcReturnValues[id];
				}
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			return value;
		}  
		#endregion
	}
}
