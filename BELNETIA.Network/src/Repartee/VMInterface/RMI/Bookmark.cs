/*
 * Wraps a remote bookmark handle read from an RPC byte stream and lets the caller release it on
 * the server. A handle equal to NullHandle marks a bookmark that is invalid or already discarded.
 * Discard sends the handle, after the session header, to the remote discard procedure and clears
 * it only when the call returns 0; disposing a still-valid bookmark discards it.
 */
using System;
using NLog;
using BELNETIA.Network.Repartee.RPC;
using System.Reflection;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
	internal class Bookmark : SessionObjectBase, IStreamable
	{
		/// <summary>
		/// Handle value meaning no live remote bookmark; IsValid compares against it.
		/// </summary>
		internal const uint NullHandle = 0;

		private static Logger _log = LogManager.GetCurrentClassLogger();

		private uint _reparteeBookmarkHandle;

		internal Bookmark(RpcBytestream bookmarkStream, RmiSession session, RpcHelper rpcHelper) : base(session, rpcHelper)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Bookmark.Bookmark");
			}
			
			if (bookmarkStream == null)
				throw new ArgumentNullException();

			bookmarkStream.Read(out _reparteeBookmarkHandle);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Bookmark.Bookmark");
			}
		}

		protected override void Free(bool disposedByUser)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Bookmark.Free");
			}

			// Only an explicit Dispose makes the remote call; the finalizer path skips it so it
			// does not touch the managed session and RPC helper.
			if ( disposedByUser && IsValid )
			{
				if( _log.IsWarnEnabled )
				{
					_log.Warn("Warning: disposing of bookmark that is still valid!");
				}
				Discard();
			}
			base.Free (disposedByUser);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Bookmark.Free");
			}
		}

		internal void Discard()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Bookmark.Discard");
			}

			// An already discarded bookmark is a no-op, so a second Discard or a later Dispose
			// sends nothing.
			if (IsValid)
			{
				RpcBytestream argumentStream = CreateSessionArgsStream();
				argumentStream.Write(this.Bytes);
				RpcBytestream returnStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RmiBookmarkDiscard, argumentStream);
		
				if (returnStream != null)
				{
					short returnValue = StreamUtils.GetReturnValueFrom(returnStream);
					// Only a zero return clears the handle; on failure it stays set and the
					// bookmark remains valid.
					if (returnValue == 0)
						_reparteeBookmarkHandle = NullHandle;
					else
						returnStream = null;
				}
		
				if (returnStream == null)
				{
					if (_log.IsWarnEnabled)
					{
						_log.Warn("Error discarding bookmark : " + MethodBase.GetCurrentMethod().Name);
					}
				
					throw new VmException ("Error discarding bookmark");
				}
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Bookmark.Discard");
			}
		}
		
		public byte[] Bytes
		{
			get
			{
				RpcBytestream stream = new RpcBytestream();
				stream.Write(_reparteeBookmarkHandle);

				return stream.Bytes;
			}
		}

		internal bool IsValid
		{
			get
			{
				return (_reparteeBookmarkHandle != NullHandle);
			}
		}
	}
}
