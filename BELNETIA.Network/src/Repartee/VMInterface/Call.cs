using System;
using BELNETIA.Network.Repartee.RPC;
using BELNETIA.Network.Repartee.VMInterface.RCI;
using NLog;

namespace BELNETIA.Network.Repartee.VMInterface
{
	/// <summary>
	/// A call announced by the RCI (the 001 form of 024's ReparteeCall). Equality and the hash
	/// code use only the handle.
	/// </summary>
	public class Call
	{
		private int _reparteeCallHandle;
		private RciSession _session;
		private RpcHelper _rpcHelper;
		private static Logger _log = LogManager.GetCurrentClassLogger();

		internal Call(int reparteeCallHandle, RciSession session, RpcHelper rpcHelper)
		{
			_reparteeCallHandle = reparteeCallHandle;
			_session = session;
			_rpcHelper = rpcHelper;
		}

		internal int ReparteeCallHandle
		{
			get { return _reparteeCallHandle; }
		}

		public override string ToString()
		{
			return string.Format("Repartee Call ID [{0}]", _reparteeCallHandle);
		}

		public override bool Equals(object obj)
		{
			Call other = obj as Call;
			return other != null && other._reparteeCallHandle == _reparteeCallHandle;
		}

		public override int GetHashCode()
		{
			return _reparteeCallHandle;
		}
	}
}
