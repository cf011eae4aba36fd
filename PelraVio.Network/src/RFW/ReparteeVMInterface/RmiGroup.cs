/*
 * Loads the member list of one RMI group from the Repartee server as part of construction. The
 * constructor stores the entity info, session and RPC helper, then calls LoadMembers, which wraps
 * each entity from GetMemberEntities in an RmiGroupMember. GetMemberEntities first fetches a
 * bookmark through remote procedure 76. It then calls remote procedure 80 repeatedly, reading up
 * to 10 entities per reply, until a reply holds fewer than 10. A failed call or a non-zero return
 * value throws ReparteeVmException, so construction either loads the members or fails.
 */
using System;
using System.Collections.Generic;
using PelraVio.Network.Common;
using PelraVio.Network.RFW.ReparteeRPC;
using NLog;

namespace PelraVio.Network.RFW.ReparteeVMInterface
{
	public class RmiGroup : AvDisposable
	{
		#region Private Variables
		private RmiEntityInfo		        _entityInfo;
		private ReparteeRmiSession			_session;
		private	RpcHelper			        _rpcHelper;
		private List<RmiGroupMember>        _members = new List<RmiGroupMember>();
		private static Logger		        _log = LogManager.GetCurrentClassLogger();
		#endregion

    	/// <summary>
    	/// The three references must be assigned before LoadMembers runs, because the RPC requests
    	/// read the session and entity info.
    	/// </summary>
    	internal RmiGroup(RmiEntityInfo entityInfo, ReparteeRmiSession session, RpcHelper rpcHelper)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if (entityInfo == null)
            {
                throw new System.ArgumentNullException();
            }
			if (session == null)
			{
				throw new System.ArgumentNullException();
			}
			if (rpcHelper == null)
			{
				throw new System.ArgumentNullException();
			}
			_rpcHelper = rpcHelper;
            _entityInfo = entityInfo;
			_session = session;
			LoadMembers();

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Free clears the session, entity info and helper references but leaves _members
		/// untouched. Name reads _entityInfo, so it fails with a null reference after Free.
		/// </summary>
		protected override void Free(bool disposedByUser)
		{
			_session = null;
			_entityInfo = null;
			_rpcHelper = null;
			base.Free (disposedByUser);
		}

		private void LoadMembers()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			List<RmiEntityInfo> entities = GetMemberEntities();
			foreach (RmiEntityInfo entity in entities)
			{
				RmiGroupMember item = new RmiGroupMember(entity);
				_members.Add(item);
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		private List<RmiEntityInfo> GetMemberEntities()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			// The bookmark is fetched once, before paging starts, and the same value goes into
			// every page request.
			uint bookmark = this.GetGroupBookmark();
			List<RmiEntityInfo> list = new List<RmiEntityInfo>();

			bool moreDataAvailable = true;
			while (moreDataAvailable)
			{
				RpcBytestream instream = new RpcBytestream();
				instream.Write((short)4);                       // API version.
				instream.Write(_session.ReparteeSessionId);     
				instream.Write(_entityInfo.Bytes);
				instream.Write(bookmark);
				// This page size must match the count == 10 test below, which treats a full page
				// as a sign that more data follows.
				instream.Write((short)10);                      // Maximum items per view.
				instream.Write((uint)0);

				RpcBytestream outstream = _rpcHelper.CallRemoteProcedure(80, instream);
				if (outstream != null)
				{
					short returnValue  = ReparteeStreamUtils.GetReturnValueFrom(outstream);
					if (returnValue == 0)
					{
						short count;
						outstream.Read(out count);
						for (int i=0; i < count; i++)
						{
							RmiEntityInfo member =  new RmiEntityInfo(outstream);
							list.Add(member);
						}
						// Example: replies of 10, 10 and 4 items stop after the third request with
						// 24 members. A reply of exactly 10 always triggers another request, even
						// if it was the last page.
						if (count == 10)
						{
							moreDataAvailable = true;
						}
						else
						{
							moreDataAvailable = false;
						}
					}
					else
					{
						// A non-zero return value is treated the same as a failed call, so both
						// end in the exception below.
						outstream = null;
					}
				}

				if (outstream == null)
				{
					if (_log.IsWarnEnabled)
					{
						_log.Warn("Error notifying RMI server : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
					throw new ReparteeVmException("Error getting MemToGroup bookmark from server");
				}
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			return list;
		}

		private uint GetGroupBookmark()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			uint bookmark = 0;

			RpcBytestream instream = new RpcBytestream();
			instream.Write((short)4);                       // API version.
			instream.Write(_session.ReparteeSessionId);     // session ID.
			// An unused two-byte field the request layout still requires; it is always sent as
			// zero.
			instream.Write((ushort)0);                      // Not used.
			instream.Write(bookmark);

			RpcBytestream outstream = _rpcHelper.CallRemoteProcedure(76, instream);
			if (outstream != null)
			{
				short returnValue  = ReparteeStreamUtils.GetReturnValueFrom(outstream);
				if (returnValue == 0)
				{
					// The bookmark is read only on success; otherwise it stays 0 and the exception
					// below is thrown.
					outstream.Read(out bookmark);
				}
				else
				{
					outstream = null;
				}
			}

			if (outstream == null)
			{
				if (_log.IsWarnEnabled)
				{
					_log.Warn("Error getting Group bookmark from server : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
				throw new ReparteeVmException("Error getting Group bookmark from server");
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			return bookmark;
		}

		public string Name 
		{
			get
			{
				return  _entityInfo.Name;
			}
		}

		public List<RmiGroupMember> Members 
		{
			get
			{
				return _members;
			}
		}
    }
}
