/*
 * Base for objects that belong to a remote session: it holds the session and RPC helper, both
 * required to be non-null, and builds the argument prefix each remote call starts with. Free drops
 * both references, so remote calls cannot be made after disposal.
 */
using System;
using NLog;
using BELNETIA.Network.Repartee.RPC;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
	public abstract class SessionObjectBase : Common.Disposable
	{
		private static Logger _log = LogManager.GetCurrentClassLogger();

		private RmiSession _session;
		private RpcHelper _rpcHelper;

		internal SessionObjectBase(RmiSession session, RpcHelper rpcHelper) 
			: base()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : SessionObjectBase.SessionObjectBase");
			}
			
			if (session == null)
				throw new ArgumentNullException();
			if (rpcHelper == null)
				throw new ArgumentNullException();

			_rpcHelper = rpcHelper;
			_session = session;

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : SessionObjectBase.SessionObjectBase");
			}
		}

		protected override void Free(bool disposedByUser)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : SessionObjectBase.Free");
			}
			
			_session = null;
			_rpcHelper = null;
			base.Free (disposedByUser);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : SessionObjectBase.Free");
			}
		}

		/// <summary>
		/// Writes the short 4 and then the session's ID; unlike SessionBase.CreateArgsStream the
		/// leading short is always written. Session must still be set, so this cannot run after
		/// Free.
		/// </summary>
		protected RpcBytestream CreateSessionArgsStream()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : SessionObjectBase.CreateSessionArgsStream");
			}

			RpcBytestream stream = new RpcBytestream();
			stream.Write((short)4);
			stream.Write(Session.ReparteeSessionID);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : SessionObjectBase.CreateSessionArgsStream");
			}

			return stream;
		}

		protected RpcHelper RPCHelper
		{
			get
			{
				return _rpcHelper;
			}
		}

		internal RmiSession Session
		{
			get
			{
				return _session;
			}
		}
	}
}
