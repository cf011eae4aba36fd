/*
 * Base for sessions over an RPC connection: it wraps the given connection in a VmRpcConnection,
 * builds an RpcHelper on it, and keeps the session ID that derived classes set. Argument streams
 * for remote calls start with an optional version check and then that ID.
 */
using System;
using NLog;
using BELNETIA.Network.Repartee.RPC;

namespace BELNETIA.Network.Repartee.VMInterface
{
	public abstract class SessionBase : Common.Disposable
	{
		private static Logger _log = LogManager.GetCurrentClassLogger();

		private int _reparteeSessionID;
		private Rpc _rpc;
		private RpcConnection _rpcConnection;
		private RpcHelper _rpcHelper;

		/// <summary>
		/// A VersionCheck equal to this omits the version short from argument streams.
		/// </summary>
		protected const short _NoVersionCheck = -1;

		protected abstract void Close();
		protected abstract short VersionCheck { get; }

		protected SessionBase(string id, string password, RpcConnection connection)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : SessionBase.SessionBase");
			}
			
			if (id == null)
				throw new ArgumentNullException();
			if (password == null)
				throw new ArgumentNullException();
			if (connection == null)
				throw new ArgumentNullException();

			_rpc = Rpc.Instance;
			_rpcConnection = new VmRpcConnection(connection);
			_rpcHelper = new RpcHelper(_rpcConnection);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : SessionBase.SessionBase");
			}
		}

		protected override void Free(bool disposedByUser)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : SessionBase.Free");
			}
			
			// On explicit disposal the derived Close runs first, while the helper still exists,
			// and then the helper is disposed; the finalizer path only drops references.
			if (disposedByUser)
				Close();

			if (disposedByUser && _rpcHelper != null)
				_rpcHelper.Dispose();
			
			_rpcHelper = null;
			_rpcConnection = null;
			_rpc = null;

			base.Free (disposedByUser);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : SessionBase.Free");
			}
		}

		protected RpcBytestream CreateArgsStream()
		{
			return CreateArgsStream (VersionCheck);
		}

		protected RpcBytestream CreateArgsStream(short versionCheck)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : SessionBase.CreateArgsStream");
			}

			RpcBytestream stream = new RpcBytestream();
			// For example version 5 gives short 5 then the ID, while -1 gives only the ID.
			if (versionCheck != _NoVersionCheck)
				stream.Write(versionCheck);
			stream.Write(ReparteeSessionID);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : SessionBase.CreateArgsStream");
			}

			return stream;
		}
		
		protected internal bool IsOpen
		{
			get
			{
				// The ID starts at 0 and stays there until a derived class sets it, so zero means
				// no session.
				return (_reparteeSessionID != 0);
			}
		}

		protected internal int ReparteeSessionID
		{
			get
			{
				return _reparteeSessionID;
			}

			protected set
			{
				_reparteeSessionID = value;
			}
		}

		protected Rpc RPCInstance
		{
			get
			{
				return _rpc;
			}
		}

		protected RpcConnection RPCConnection
		{
			get
			{
				return _rpcConnection;
			}
		}

		protected RpcHelper RPCHelper
		{
			get
			{
				return _rpcHelper;
			}
		}
	}
}
