using System;
using System.Reflection;
using PelraVio.Network.RFW.ReparteeRPC;


namespace PelraVio.Network.RFW.ReparteeRPC
{
	/// <summary>
	/// Represents a connection to the RPC facility for RPC communication
	/// </summary>
	public class RpcConnection
	{
		/// <summary>
		/// Placeholder that both constructors overwrite.
		/// </summary>
		protected ushort _reparteeHandle = 0xffff;
		private static ushort _nextConnectionId = 1;
		private static object _connectionIdMutex = new Object();

		/// <summary>
		/// internal constructor - prevents external classes from creating
		/// instances of this class, only allows access to classes which
		/// derive from it.
		/// </summary>
		protected internal RpcConnection()
		{
			if(_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			

			this._reparteeHandle = GetNewConnectionId();

			if(_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}


		/// <summary>
		/// A copy shares the handle, so it compares equal to the original and uses up no new id.
		/// connectionToCopy must not be null.
		/// </summary>
		protected internal RpcConnection(RpcConnection connectionToCopy)
		{
			if(_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			this._reparteeHandle = connectionToCopy._reparteeHandle;

			if(_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}


		/// <summary>
		/// Gets a new connection id for a repartee connection.  Connection 
		/// Ids are created on the fly by a static counter start at
		/// a value of 1 and wrap at 12 bits (4096).  Connection ids of 0
		/// are not allowed.
		/// </summary>
		/// <returns>A new connection id for a repartee connection</returns>
		private static ushort GetNewConnectionId()
		{
			if(_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			ushort newId;

			// Keeps concurrent constructors from taking the same id.
			lock(_connectionIdMutex)
			{
				newId = _nextConnectionId;

				// Ids run from 1 to 4095 and then wrap, skipping 0. After 4095, (4095 + 1) % 4096
				// = 0 is bumped to 1. After 4095 allocations, ids repeat.
				_nextConnectionId = (ushort)((_nextConnectionId + 1) % 4096);

				//We do not want to use connection id 0
				if(_nextConnectionId == 0)
					_nextConnectionId++;
			}

			if(_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			
			return newId;
		}

		public override Boolean Equals(Object obj)
		{
			try
			{
				// When obj is not an RpcConnection, rse is null and the dereference throws, so the
				// catch falls back to reference equality.
				RpcConnection rse = obj as RpcConnection;
				return this._reparteeHandle == rse._reparteeHandle;
			}
			catch
			{
				return base.Equals (obj);
			}
		}

		public override int GetHashCode()
		{
			// Matches Equals: equal handles give equal hash codes.
			return this.ReparteeHandle;
		}

		protected internal ushort ReparteeHandle 
		{
			get { return _reparteeHandle; }
		}

		#region Logging

		private static NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();

		#endregion
	}

}
