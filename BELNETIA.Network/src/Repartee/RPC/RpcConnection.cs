using System;

using NLog;

namespace BELNETIA.Network.Repartee.RPC
{
	///<summary>Details the structure of an Rpc connection.</summary>
	public class RpcConnection
	{
        private static Logger _log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// ushort.MaxValue is never produced by the ID generator, but both constructors overwrite
		/// this default.
		/// </summary>
		private ushort _reparteeHandle = ushort.MaxValue;

        private static ushort _nextConnectionID = 1;
        private static Object _connectionIdMutex = new Object();

        internal RpcConnection()
        {
            if (_log.IsDebugEnabled) {
                _log.Debug("Entry method : RpcConnection.RpcConnection");
            }
			
			_reparteeHandle = GetNewConnectionID();

            if (_log.IsDebugEnabled) {
                _log.Debug("Exit method : RpcConnection.RpcConnection");
            }
		}

		internal RpcConnection(RpcConnection connectionToCopy)
		{
            if (_log.IsDebugEnabled) {
                _log.Debug("Entry method : RpcConnection.RpcConnection");
            }

			if (connectionToCopy == null) {
                throw new ArgumentNullException();
			}

			// The copy shares the handle, so it compares equal to the original and has the same
			// hash.
			_reparteeHandle = connectionToCopy._reparteeHandle;

            if (_log.IsDebugEnabled) {
                _log.Debug("Exit method : RpcConnection.RpcConnection");
            }
		}

		///<summary>Determines whether this RpcConnection instance is equal to the specified object.</summary>
		///<param name="obj">The object to compare with this RpcConnection instance.</param>
		///<returns>True if the specified object is equal to this RpcConnection instance; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			try
			{
				RpcConnection connection = obj as RpcConnection;
				// A non-RpcConnection or null argument gives a null here. The resulting exception
				// falls back to reference equality.
				return (_reparteeHandle == connection._reparteeHandle);
			}
			catch
			{
				return base.Equals(obj);
			}
		}

		///<summary>Returns the hash code for this RpcConnection instance.</summary>
		///<returns>The hash code for this RpcConnection instance.</returns>
		public override int GetHashCode()
		{
			// The hash is the handle itself, from 1 to 4095, which stays consistent with Equals.
			return _reparteeHandle;
		}

		private static ushort GetNewConnectionID()
		{
            if (_log.IsDebugEnabled) {
                _log.Debug("Entry method : RpcConnection.GetNewConnectionID");
            }

			ushort connectionID;
			lock (_connectionIdMutex) {
				connectionID = _nextConnectionID;
				// IDs wrap within 1 to 4095 and skip 0. After 4095 the next value is 1, so a
				// long-lived ID can be reused.
				_nextConnectionID = (ushort)((_nextConnectionID + 1) % 4096);

				if (_nextConnectionID == 0) {
					++_nextConnectionID;
				}
			}

            if (_log.IsDebugEnabled) {
                _log.Debug("Exit method : RpcConnection.GetNewConnectionID");
            }

			return connectionID;
		}

		#region Properties

		internal byte[] Bytes {
			get {
				RpcBytestream connectionBytestream = new RpcBytestream();
				// Serialized as the bare handle, written by RpcBytestream as a ushort.
				connectionBytestream.Write(_reparteeHandle);

				return connectionBytestream.Bytes;
			}
		}

		#endregion
	}
}
