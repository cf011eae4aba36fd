/*
 * Exposes an entity's name, phone, personal ID and three login flags as read-only properties, each
 * read straight from the EntityInfo that EntityObjectBase holds. Both constructors only pass their
 * arguments on to the matching base constructor, which does the null check and, for the stream
 * form, the parsing.
 */
using NLog;

namespace BELNETIA.Network.Repartee.VMInterface.RMI {
	///<summary>Provides access to an RMI GroupMember object.</summary>
	public class GroupMember : EntityObjectBase, IStreamable {
        private static Logger _log = LogManager.GetCurrentClassLogger();
        
        internal GroupMember(EntityInfo entityInfo, RmiSession session, RPC.RpcHelper rpcHelper) : base(entityInfo, session, rpcHelper) {
            if (_log.IsDebugEnabled) {
                _log.Debug("Entry method : GroupMember.GroupMember");
            }

            if (_log.IsDebugEnabled) {
                _log.Debug("Exit method : GroupMember.GroupMember");
            }
		}

		internal GroupMember(RPC.RpcBytestream groupMemberStream, RmiSession session, RPC.RpcHelper rpcHelper) : base(groupMemberStream, session, rpcHelper) {
            if (_log.IsDebugEnabled) {
                _log.Debug("Entry method : GroupMember.GroupMember");
            }

            if (_log.IsDebugEnabled) {
                _log.Debug("Exit method : GroupMember.GroupMember");
            }
		}
		
		#region Properties

		public string Name {
			get {return Entity.Name;}
		}

		public string Phone {
			get {return Entity.Phone;}
		}

		public string PersonalID {
			get {return Entity.PersonalID;}
		}

		/// <summary>
		/// Each of the three login flags maps to the entity's matching IsIn property under a new
		/// name.
		/// </summary>
		public bool LoggedIntoRepartee {
			get {return Entity.IsInRepartee;}
		}

		public bool LoggedIntoViewCall {
			get {return Entity.IsInViewCall;}
		}

		public bool LoggedIntoViewMail {
			get {return Entity.IsInViewMail;}
		}

		#endregion
	}
}
