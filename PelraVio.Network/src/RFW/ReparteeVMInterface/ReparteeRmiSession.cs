/*
 * Wraps one remote RMI session over an RPC connection: the constructor checks its arguments,
 * builds an RpcHelper over a copy-wrapped connection, and opens the session, which fetches user
 * info and registers for notification. Every later request starts with the short 4 and the session
 * id that the open returned, and goes out through the same helper. Entity listings are paged: the
 * group-membership listing continues while replies hold exactly 4 entities, and the type listings
 * continue while a batch reaches _NumEntitiesToRead. The Msg methods never throw and return -1
 * when no reply came. Free closes the remote session before it releases the helper.
 */
using System;
using PelraVio.Network.RFW.ReparteeRPC;


namespace PelraVio.Network.RFW.ReparteeVMInterface
{
	public class ReparteeRmiSession : PelraVio.Network.Common.AvDisposable
	{
		/// <summary>
		/// All three arguments must be non-null. The constructor either returns an open session or
		/// throws, because any failure in Open disposes the object and rethrows.
		/// </summary>
		internal ReparteeRmiSession(string id, string password, RpcConnection connection)
		{
			if(_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			
			if(id == null)
				throw new ArgumentNullException();

			if(password == null)
				throw new ArgumentNullException();

			if(connection == null)
				throw new ArgumentNullException();

			_rpc			= ReparteeRpc.Instance;

			// The helper must exist before Open runs, because every remote call in this class,
			// including the open request itself, goes through _rpcHelper.
			_rpcConnection	= new ReparteeVmRpcConnection(connection);
			_rpcHelper		= new RpcHelper(_rpcConnection);

			Open(id, password);

			if(_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// The order matters: Close still needs _rpcHelper to send the close request, so the helper
		/// is disposed only afterwards. The references are cleared before base.Free runs.
		/// </summary>
		protected override void Free(bool disposedByUser)
		{
			if(_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			
			// Close sends nothing when _reparteeSessionId is 0, for example after a failed open.
			Close();

			if(_rpcHelper != null)
			{
				_rpcHelper.Dispose();
				_rpcHelper = null;
			}

			_rpcConnection = null;
			_rpc = null;

			base.Free(disposedByUser); 

			if(_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// The open request is procedure 50. It carries the short 4, the id and the password each
		/// written by WritePaddedAsciiString at width 11, then the shorts 1, 40 and 86, then the
		/// connection's handle. A return code of 0 yields the int session id; any other code, or a
		/// null reply, takes the failure path.
		/// </summary>
		private void Open(string id, string password)
		{
			if(_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			// These checks repeat the constructor's, so Open also rejects null input when reached
			// another way.
			if(id == null)
					throw new ArgumentNullException();

				if(password == null)
					throw new ArgumentNullException();

				try
				{
					
					RpcBytestream callParams = new RpcBytestream();

					//RMI Protocol Data
					callParams.Write((short)4);
					ReparteeStreamUtils.WritePaddedAsciiString(callParams, id, 11);
					ReparteeStreamUtils.WritePaddedAsciiString(callParams, password, 11);
					callParams.Write((short)1);
					callParams.Write((short)40);

					//vm Protocol Data
					callParams.Write((short)86);
					ushort reparteeHandle = _rpcConnection.ReparteeHandle;
					callParams.Write(reparteeHandle);

					RpcBytestream returnStream = this._rpcHelper.CallRemoteProcedure(50, callParams);
					
					if(returnStream != null)
					{
						short nReturnValue = ReparteeStreamUtils.GetReturnValueFrom(returnStream);

						if(nReturnValue == 0)
						{
							// A non-zero id read here makes IsOpen true, and this is what later
							// lets Close contact the server.
							returnStream.Read(out _reparteeSessionId);
						}
						else
						{
							returnStream = null;
						}
						
					}

					if (returnStream == null)
					{
						if(_log.IsWarnEnabled)
							_log.Warn("Error opening RMI session for user ID " + id + " : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

						// Zeroing the id keeps IsOpen false, so the cleanup in the catch below
						// sends no close request for a session that never opened.
						_reparteeSessionId = 0;

						// This exception is caught by the catch below, so the caller receives it
						// as the inner exception of a second ReparteeVmException.
						throw new ReparteeVmException("Error opening RMI session");
					}
					else
					{
						// GetUserInfo must succeed before any entity query, since those read
						// _userInfo. If either call throws, the id is still non-zero when Dispose
						// runs below.
						GetUserInfo();
						ServerNotify();
					}
				}
				catch(Exception ex)
				{
					// The object is disposed before rethrowing because the constructor's caller
					// never gets a reference to clean up.
					Dispose();
					throw new ReparteeVmException("Error opening RMI session", ex);
				}

			if(_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// Failures in procedure 51 are only logged and never thrown, since this runs from Free
		/// during disposal.
		/// </summary>
		private void Close()
		{
			if(_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			if(IsOpen)
			{
				//if this fails here, __closing__ this session is IMPOSSIBLE 
				//in the context of current repartee, because the ID is not
				//available.  we can't do anything at this point and have
				//to ignore the failure.
				try
				{
					RpcBytestream callParams = new RpcBytestream();

					callParams.Write((short)4);
					callParams.Write(_reparteeSessionId);

					RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(51, callParams);

					if(returnStream != null)
					{
						short retV = ReparteeStreamUtils.GetReturnValueFrom(returnStream);
						if(retV != 0)
							returnStream = null;
					}

					if (returnStream == null)
					{
						if(_log.IsErrorEnabled)
							_log.Error("Bad result code from closing remote RMI session : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}
				catch
				{
					if(_log.IsErrorEnabled)
						_log.Error("Error closing remote RMI session : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}

			if(_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// Procedure 53 with the session id. On return code 0, RmiUserInfo is built from the rest
		/// of the reply; its EntityInfo supplies the bytes and ObjectIdNetNode that the entity
		/// queries send. A null reply or non-zero code throws.
		/// </summary>
		private void GetUserInfo()
		{
			if(_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			RpcBytestream callParams = new RpcBytestream();

			callParams.Write((short)4);
			callParams.Write(_reparteeSessionId);
			
			RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(53, callParams);
			
			if(returnStream != null)
			{
				short retV = ReparteeStreamUtils.GetReturnValueFrom(returnStream);
				if(retV == 0)
				{
					_userInfo = new RmiUserInfo(returnStream);
				}
				else
				{
					returnStream = null;
				}
			}

			if (returnStream == null)
			{
				if(_log.IsWarnEnabled)
					_log.Warn("Error getting RMI user info from server : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

				throw new ReparteeVmException("Error getting RMI user info");
			}

			if(_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}
	
		/// <summary>
		/// Procedure 52 with the session id and _NotificationId. Only a return code of 0 counts as
		/// success; anything else throws and so makes Open fail.
		/// </summary>
		private void ServerNotify()
		{
			if(_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			RpcBytestream callParams = new RpcBytestream();

			callParams.Write((short)4);
			callParams.Write(_reparteeSessionId);
			callParams.Write(_NotificationId);

			RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(52, callParams);
			
			if(returnStream != null)
			{
				short retV = ReparteeStreamUtils.GetReturnValueFrom(returnStream);
				if(retV != 0)
					returnStream = null;
			}

			if (returnStream == null)
			{
				if(_log.IsWarnEnabled)
					_log.Warn("Error notifying RMI server : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

				throw new ReparteeVmException("Error notifying Repartee of RMI session");
			}

			if(_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// Each entity becomes an RmiGroup that holds this session and the shared helper. No
		/// memberships gives an empty list.
		/// </summary>
		public System.Collections.Generic.List<RmiGroup> GetCurrentUsersGroups()
		{
			if(_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			System.Collections.Generic.List<RmiEntityInfo> groupEntities = GetUsersGroupEntities();

			System.Collections.Generic.List<RmiGroup> groups = new System.Collections.Generic.List<RmiGroup>();
			
			RmiGroup g;
			foreach(RmiEntityInfo ei in groupEntities)
			{
				g = new RmiGroup(ei, this, _rpcHelper);
				groups.Add(g);
			}

			if(_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			return groups;
		}

		/// <summary>
		/// First obtains a bookmark, then calls procedure 94 in a loop with the user's entity bytes
		/// and that bookmark. Each reply's entities are parsed directly from the stream, not
		/// RLE-expanded. For example, replies of 4, 4 and 1 entities give 9 entities over three
		/// calls.
		/// </summary>
		private System.Collections.Generic.List<RmiEntityInfo> GetUsersGroupEntities()
		{
			if(_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			
			System.Collections.Generic.List<RmiEntityInfo> entities = new System.Collections.Generic.List<RmiEntityInfo>();

			uint bookmark = GetMemToGroupBookmark();
			
			bool repeat = true;
			while(repeat)
			{
				RpcBytestream callParams = new RpcBytestream();

				callParams.Write((short)4);
				callParams.Write(_reparteeSessionId);
				callParams.Write(_userInfo.EntityInfo.Bytes);
				callParams.Write(bookmark);	
				callParams.Write((short)4);
				callParams.Write(0u);

				RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(94, callParams);
			
				if(returnStream != null)
				{
					short retV = ReparteeStreamUtils.GetReturnValueFrom(returnStream);
					if(retV == 0)
					{
						short numEntities;
						returnStream.Read(out numEntities);
						
						for(int i = 0; i < numEntities; i++)
						{
							RmiEntityInfo entity = new RmiEntityInfo(returnStream);
							entities.Add(entity);
						}

						// A full reply of exactly 4 asks for another round; any other count,
						// including 0, ends the loop.
						if(numEntities == 4)
						{
							repeat = true;
						}
						else
						{
							repeat = false;
						}
					}
					else
					{
						returnStream = null;
					}
				}

				if (returnStream == null)
				{
					if(_log.IsWarnEnabled)
						_log.Warn("Error notifying RMI server : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

					throw new ReparteeVmException("Error getting MemToGroup bookmark from server");
				}
			}

			if(_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			return entities;
		}

		/// <summary>
		/// Procedure 93 with a ushort 0 and a bookmark of 0. On return code 0, the uint read back
		/// becomes the bookmark; otherwise this throws.
		/// </summary>
		private uint GetMemToGroupBookmark()
		{
			if(_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			
			uint bookmark = 0;

			RpcBytestream callParams = new RpcBytestream();

				callParams.Write((short)4);
				callParams.Write(_reparteeSessionId);
				callParams.Write((ushort)0);
				callParams.Write(bookmark);	

				RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(93, callParams);
			
				if(returnStream != null)
				{
					short retV = ReparteeStreamUtils.GetReturnValueFrom(returnStream);
					if(retV == 0)
					{
						returnStream.Read(out bookmark);
					}
					else
					{
						returnStream = null;
					}
				}

				if (returnStream == null)
				{
					if(_log.IsWarnEnabled)
						_log.Warn("Error getting MemToGroup bookmark from server : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

					throw new ReparteeVmException("Error getting MemToGroup bookmark from server");
				}
			
			if(_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			return bookmark;
		}

		/// <summary>
		/// Fetches every entity of type 3 through the batched listing and wraps each one as an
		/// RmiGroup bound to this session.
		/// </summary>
		public System.Collections.Generic.List<RmiGroup> GetAllGroups()
		{
			if(_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			System.Collections.Generic.List<RmiGroup> groups = new System.Collections.Generic.List<RmiGroup>();

			System.Collections.Generic.List<RmiEntityInfo> groupEntities = GetAllEntitiesOfType(3);
			
			RmiGroup g;
			foreach(RmiEntityInfo ei in groupEntities)
			{
				g = new RmiGroup(ei, this, _rpcHelper);
				groups.Add(g);
			}

			if(_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			return groups;
		}

		/// <summary>
		/// Same batched listing with type 9; RmiSubscriber is built from the entity alone, without
		/// the session.
		/// </summary>
		public System.Collections.Generic.List<RmiSubscriber> GetAllSubscribers()
		{
			if(_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			System.Collections.Generic.List<RmiSubscriber> subscribers = new System.Collections.Generic.List<RmiSubscriber>();

			System.Collections.Generic.List<RmiEntityInfo> subscriberEntities = GetAllEntitiesOfType(9);
			
			RmiSubscriber s;
			foreach(RmiEntityInfo ei in subscriberEntities)
			{
				s = new RmiSubscriber(ei);
				subscribers.Add(s);
			}

			if(_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			return subscribers;
		}

		/// <summary>
		/// Same batched listing with type 7, wrapped as RmiGuest.
		/// </summary>
		public System.Collections.Generic.List<RmiGuest> GetAllGuests()
		{
			if(_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			System.Collections.Generic.List<RmiGuest> guests = new System.Collections.Generic.List<RmiGuest>();

			System.Collections.Generic.List<RmiEntityInfo> guestEntities = GetAllEntitiesOfType(7);
			
			RmiGuest g;
			foreach(RmiEntityInfo ei in guestEntities)
			{
				g = new RmiGuest(ei);
				guests.Add(g);
			}

			if(_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			return guests;
		}

		/// <summary>
		/// Reads batches of _NumEntitiesToRead until a batch comes back smaller. For example, 23
		/// entities arrive as 10, 10 and 3 over three calls. A total that is an exact multiple of
		/// 10 costs one more call that returns fewer.
		/// </summary>
		private System.Collections.Generic.List<RmiEntityInfo> GetAllEntitiesOfType(short type)
		{
			if(_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			System.Collections.Generic.List<RmiEntityInfo> entities = GetFirstNEntities(_NumEntitiesToRead, type);

			short numEntitiesRead = (short)entities.Count;

			while(numEntitiesRead >= _NumEntitiesToRead)
			{
				numEntitiesRead = GetNextNEntities(entities, _NumEntitiesToRead, type);
			}

			if(_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			return entities;
		}

		/// <summary>
		/// Procedure 71 starts a listing with the type, the user's net node object id bytes and the
		/// batch size. The continuation call, procedure 72, sends only the session id and the
		/// count.
		/// </summary>
		private System.Collections.Generic.List<RmiEntityInfo> GetFirstNEntities(short numEntitiesToRead, short type)
		{
			if(_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			System.Collections.Generic.List<RmiEntityInfo> entities = new System.Collections.Generic.List<RmiEntityInfo>();

			RpcBytestream callParams = new RpcBytestream();

			callParams.Write((short)4);
			callParams.Write(_reparteeSessionId);
			callParams.Write(type);
			callParams.Write(_userInfo.EntityInfo.ObjectIdNetNode.Bytes);
			callParams.Write(numEntitiesToRead);
			
			RpcBytestream returnStream = this._rpcHelper.CallRemoteProcedure(71, callParams);

			GetEntitiesFromReturnStream(returnStream, entities);	

			if(_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			return entities;
		}

		private short GetNextNEntities(System.Collections.Generic.List<RmiEntityInfo> entities, short numEntitiesToRead, short type)
		{
			if(_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			RpcBytestream callParams = new RpcBytestream();

			callParams.Write((short)4);
			callParams.Write(_reparteeSessionId);
			callParams.Write(numEntitiesToRead);

			RpcBytestream returnStream = this._rpcHelper.CallRemoteProcedure(72, callParams);

			int numberEntitiesOrig = entities.Count;

			GetEntitiesFromReturnStream(returnStream, entities);

			// The shared list only grows, so the difference in its count is the size of this
			// batch, which the caller's loop tests.
			short numEntitiesRead = (short)(entities.Count - numberEntitiesOrig);

			if(_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			return numEntitiesRead;
		}

		/// <summary>
		/// Accepts return code 0, or code 8 while the stream still has data. It reads a short count
		/// and then an RLE-compressed block of count fixed-size records. Any other code adds
		/// nothing and does not throw, which ends the caller's paging loop. Only a null reply
		/// throws.
		/// </summary>
		private void GetEntitiesFromReturnStream(RpcBytestream stream, System.Collections.Generic.List<RmiEntityInfo> entities)
		{
			if(_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			if(stream != null)
			{
				short retV = ReparteeStreamUtils.GetReturnValueFrom(stream);
				if(retV == 0 || (retV == 8 && !stream.AtEnd))
				{
					short numEntities;
					stream.Read(out numEntities);

					// The buffer holds exactly numEntities records of _SizeOfReparteeEntInfoStruct
					// bytes; for example, 10 entities need 3550 bytes.
					byte[] rleBuf = new byte[numEntities * _SizeOfReparteeEntInfoStruct];

					stream.ReadRLECompressed(rleBuf);

					RpcBytestream expandedStream = new RpcBytestream(rleBuf); 
					expandedStream.ResetPosition();

					for(int i = 0; i < numEntities; i++)
					{
						RmiEntityInfo ent = new RmiEntityInfo(expandedStream);
						entities.Add(ent);
					}
				}
			}

			if(stream == null)
			{
				if(_log.IsWarnEnabled)
					_log.Warn("Error getting group entities from server : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

				throw new ReparteeVmException("Error getting group entities from server");
			}

			if(_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// Procedure 57 with the caller's raw bytes after the session id. Returns the server's
		/// code, or -1 when the reply is null or any exception is swallowed.
		/// </summary>
		public int MsgDelete(byte[] rawData)
		{
			int ret = -1;
			try
			{
				RpcBytestream callParams = new RpcBytestream();

				callParams.Write((short)4);
				callParams.Write(_reparteeSessionId);
				callParams.Write(rawData);

				RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(57,callParams);

				if(returnStream != null)
					ret = ReparteeStreamUtils.GetReturnValueFrom(returnStream);
			}
			catch (Exception)
			{
			}
			return ret;
		}

		/// <summary>
		/// Procedure 58. bs starts as an empty stream so the out parameter is always assigned, but
		/// it becomes null if the helper returns null.
		/// </summary>
		public int MsgFirst(out RpcBytestream bs)
		{
			int ret = -1;
			bs = new RpcBytestream();
			try
			{
				RpcBytestream callParams = new RpcBytestream();
 
				callParams.Write((short)4);
				callParams.Write(_reparteeSessionId);

				bs = _rpcHelper.CallRemoteProcedure(58,callParams);

				if(bs != null)
					ret = ReparteeStreamUtils.GetReturnValueFrom(bs);
			}
			catch (Exception)
			{
			}
			return ret;
		}

		/// <summary>
		/// Procedure 61 sends both raw buffers in order after the session id; bs and the return
		/// value behave as in MsgFirst.
		/// </summary>
		public int MsgGet(byte[] rawData1, byte[] rawData2, out RpcBytestream bs)
		{
			int ret = -1;
			bs = new RpcBytestream();
			try
			{
				RpcBytestream callParams = new RpcBytestream();

				callParams.Write((short)4);
				callParams.Write(_reparteeSessionId);
				callParams.Write(rawData1);
				callParams.Write(rawData2);

				bs = _rpcHelper.CallRemoteProcedure(61,callParams);

				if(bs != null)
					ret = ReparteeStreamUtils.GetReturnValueFrom(bs);
			}
			catch (Exception)
			{
			}
			return ret;
		}

		/// <summary>
		/// Procedure 62. count stays 0 unless the code is 0 and the reply holds more than 3 bytes,
		/// so a short reply still reports success with a count of 0.
		/// </summary>
		public int MsgGetCount(out short count)
		{
			int ret = -1;
			count = 0;
			try
			{
				RpcBytestream callParams = new RpcBytestream();

				callParams.Write((short)4);
				callParams.Write(_reparteeSessionId);

				RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(62,callParams);

				if(returnStream != null)
				{
					ret = ReparteeStreamUtils.GetReturnValueFrom(returnStream);

					if (ret == 0 && returnStream.Bytes.Length > 3)
						returnStream.Read(out count);
				}
			}
			catch (Exception)
			{
			}
			return ret;
		}

		/// <summary>
		/// Procedure 54 with raw bytes; same -1 convention as MsgDelete.
		/// </summary>
		public int MsgLock(byte[] rawData)
		{
			int ret = -1;
			try
			{
				RpcBytestream callParams = new RpcBytestream();

				callParams.Write((short)4);
				callParams.Write(_reparteeSessionId);
				callParams.Write(rawData);

				RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(54,callParams);

				if(returnStream != null)
					ret = ReparteeStreamUtils.GetReturnValueFrom(returnStream);
			}
			catch (Exception)
			{
			}
			return ret;
		}

		/// <summary>
		/// Procedure 59; same out-stream and -1 convention as MsgFirst.
		/// </summary>
		public int MsgNext(out RpcBytestream bs)
		{
			int ret = -1;
			bs = new RpcBytestream();
			try
			{
				RpcBytestream callParams = new RpcBytestream();

				callParams.Write((short)4);
				callParams.Write(_reparteeSessionId);

				bs = _rpcHelper.CallRemoteProcedure(59,callParams);

				if(bs != null)
					ret = ReparteeStreamUtils.GetReturnValueFrom(bs);
			}
			catch (Exception)
			{
			}
			return ret;
		}

		/// <summary>
		/// Procedure 60 with raw bytes; same -1 convention as MsgDelete.
		/// </summary>
		public int MsgPut(byte[] rawData)
		{
			int ret = -1;
			try
			{
				RpcBytestream callParams = new RpcBytestream();

				callParams.Write((short)4);
				callParams.Write(_reparteeSessionId);
				callParams.Write(rawData);

				RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(60,callParams);

				if(returnStream != null)
					ret = ReparteeStreamUtils.GetReturnValueFrom(returnStream);
			}
			catch (Exception)
			{
			}
			return ret;
		}
	
		/// <summary>
		/// Procedure 55 with raw bytes; same -1 convention as MsgDelete.
		/// </summary>
		public int MsgUnlock(byte[] rawData)
		{
			int ret = -1;
			try
			{
				RpcBytestream callParams = new RpcBytestream();

				callParams.Write((short)4);
				callParams.Write(_reparteeSessionId);
				callParams.Write(rawData);

				RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(55,callParams);

				if(returnStream != null)
					ret = ReparteeStreamUtils.GetReturnValueFrom(returnStream);
			}
			catch (Exception)
			{
			}
			return ret;
		}

		public bool IsOpen
		{
			// A session id of 0 means no session was opened; Open and Close both test for it.
			get {return _reparteeSessionId != 0;}
		}

		internal int ReparteeSessionId
		{
			get {return _reparteeSessionId;}
		}

	#region Private Members

		/// <summary>
		/// Set only by Open: to the id from procedure 50, or to 0 on failure. Every request after
		/// the open carries it.
		/// </summary>
		private int _reparteeSessionId;

		private const ushort _NotificationId					= 2;
		/// <summary>
		/// The batch size is used both as the requested count and as the threshold for fetching
		/// another batch.
		/// </summary>
		private const short _NumEntitiesToRead					= 10;
		/// <summary>
		/// The size of each record in the expanded RLE buffer, as read back by RmiEntityInfo.
		/// </summary>
		private const short _SizeOfReparteeEntInfoStruct		= 355;

		private ReparteeRpc _rpc;

		private ReparteeVmRpcConnection _rpcConnection;

		private RpcHelper _rpcHelper;

		/// <summary>
		/// Null until GetUserInfo succeeds; the group and entity queries dereference it.
		/// </summary>
		private RmiUserInfo	_userInfo;

		private static NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();

		#endregion
	}
}
