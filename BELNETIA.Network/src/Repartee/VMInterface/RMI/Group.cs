/*
 * Represents a group entity on the remote server, built either from an EntityInfo or from a reply
 * stream, with shared entity behaviour inherited from ContainerEntityBase. Property get and put go
 * through inherited members using the two group function IDs this class returns, and the flag
 * tests mask bits of the inherited flag word. Deleting, locking and membership changes each send
 * one RPC; single-member add and remove wrap the member in a list and go through the same
 * ProcessMembers path as the bulk calls. Members first asks the server for a bookmark and then
 * collects every member through RemoteSearchUtils, so each read makes fresh remote calls.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using NLog;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
    public class Group : ContainerEntityBase
    {
        /// <summary>
        /// Both constructors only forward to the base class; no remote call is made here.
        /// </summary>
        internal Group(EntityInfo entityInfo, RmiSession session, RPC.RpcHelper rpcHelper) : base(entityInfo, session, rpcHelper)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : Group.Group");
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : Group.Group");
            }
        }

        internal Group(RPC.RpcBytestream groupStream, RmiSession session, RPC.RpcHelper rpcHelper) : base(groupStream, session, rpcHelper)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : Group.Group");
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : Group.Group");
            }
        }

        //-------------------------------------------------------------------------------

        /// <summary>
        /// Delete the group entity and all link entities from the server.
        /// </summary>
        public void Delete(bool destroyEvenIfNotEmpty)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : Group.Delete");
            }

            //------------------
            RPC.RpcBytestream args = CreateEntityArgsStream();
            //yes, write as int!
            args.Write(destroyEvenIfNotEmpty ? 1 : 0);

            // Arguments are the entity arguments followed by the flag as an int, 1 or 0.
            RPC.RpcBytestream returnStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RmiGroupDestroy, args);

            if (returnStream != null)
            {
                short returnValue = StreamUtils.GetReturnValueFrom(returnStream);

                // A nonzero status is folded into the no-reply case by clearing the stream, so one
                // check below logs and throws VmException for both.
                if (returnValue != 0)
                {
                    returnStream = null;
                }
            }

            if (returnStream == null)
            {
                if (_log.IsWarnEnabled)
                {
                    _log.Warn("Error deleting group : " + MethodBase.GetCurrentMethod().Name);
                }

                throw new VmException("Error deleting group");
            }
            //------------------

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : Group.Delete");
            }
        }

        /// <summary>
        /// Locking and unlocking reuse the inherited Lock and Unlock, passing the group-specific
        /// function IDs.
        /// </summary>
        public void Lock()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : Group.Lock");
            }

            Lock(RPC.Defs.Consts.FN_RmiGroupLock);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : Group.Lock");
            }
        }

        public void Unlock()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : Group.Unlock");
            }

            Unlock(RPC.Defs.Consts.FN_RmiGroupUnlock);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : Group.Unlock");
            }
        }

        /// <summary>
        /// Add the specified member to the group, as long as the member isn't already a member.
        /// </summary>
        /// <param name="member">The member to add to the group.</param>
        public void AddMember(GroupMember member)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : Group.AddMember");
            }

            if (member == null)
            {
                throw new ArgumentNullException();
            }

            // Wrapping one member in a list sends it through the same bulk path, so single and
            // bulk additions make the same remote call with the same failure handling.
            List<GroupMember> members = new List<GroupMember>();
            members.Add(member);

            AddMembers(members);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : Group.AddMember");
            }
        }

        /// <summary>
        /// Add a list of members to this group.  
        /// Any specified members that are already a part of this group will be ignored.
        /// </summary>
        /// <param name="members">The members to add to the group.</param>
        public void AddMembers(List<GroupMember> members)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : Group.AddMembers");
            }

            if (members == null)
            {
                throw new ArgumentNullException();
            }

            // An empty list makes no remote call and raises no error, as ProcessMembers skips it.
            ProcessMembers(members, RPC.Defs.Consts.FN_RmiGroupAddMembers);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : Group.AddMembers");
            }
        }

        /// <summary>
        /// Remove the specified member from the group, if the member is part of this group.
        /// </summary>
        /// <param name="member">The member to remove from the group.</param>
        public void RemoveMember(GroupMember member)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : Group.RemoveMember");
            }

            if (member == null)
            {
                throw new ArgumentNullException();
            }

            // Uses the same one-element list approach as AddMember, through the bulk removal path.
            List<GroupMember> members = new List<GroupMember>();
            members.Add(member);

            RemoveMembers(members);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : Group.RemoveMember");
            }
        }

        /// <summary>
        /// Remove a list of members from this group.  
        /// Any specified members that are not a part of this group will be ignored.
        /// </summary>
        /// <param name="members">The members to remove from the group.</param>
        public void RemoveMembers(List<GroupMember> members)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : Group.RemoveMembers");
            }

            if (members == null)
            {
                throw new ArgumentNullException();
            }

            // Like AddMembers, an empty list makes no remote call.
            ProcessMembers(members, RPC.Defs.Consts.FN_RmiGroupRemoveMembers);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : Group.RemoveMembers");
            }
        }

        //-------------------------------------------------------------------------------

        /// <summary>
        /// Get/set the group name.  Throws ArgumentNullException on attempt to set to a null value.
        /// </summary>
        public string Name
        {
            get
            {
                return RemoteName;
            }

            set
            {
                // Only null is rejected here; an empty name is passed on to the inherited
                // property.
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                RemoteName = value;
            }
        }

        /// <summary>
        /// The voice-name properties are read-only passthroughs to inherited values and have no
        /// setters here.
        /// </summary>
        public ushort VoicenameLengthInSeconds
        {
            get
            {
                return RemoteVoicenameLengthInSeconds;
            }
        }

        public uint VoicenameLengthInMS
        {
            get
            {
                return RemoteVoicenameLengthInMS;
            }
        }

        public string VoicenameFilePathname
        {
            get
            {
                return RemoteVoicenameFilePathname;
            }
        }

        /// <summary>
        /// Get the entity info of the administrator of this entity.
        /// </summary>
        public EntityInfo AdministratorInfo
        {
            get
            {
                return RemoteAdministratorInfo;
            }
        }

        /// <summary>
        /// Get/set the group flags.
        /// </summary>
        public uint Flags
        {
            get
            {
                return RemoteFlags;
            }

            // The setter replaces the whole flag word, so changing one flag means reading Flags,
            // combining the mask and writing the result back, for example Flags = Flags |
            // Defs.Consts.GF_PUBLIC.
            set
            {
                RemoteFlags = value;
            }
        }

        /// <summary>
        /// Determine if this group has the public group flag.
        /// </summary>
        public bool IsAPublicGroup
        {
            get
            {
                // Each of these tests reads Flags through the getter and reports whether the AND
                // with one mask is nonzero.
                return (Flags & Defs.Consts.GF_PUBLIC) != 0;
            }
        }

        /// <summary>
        /// Determine if this group has the message group flag.
        /// </summary>
        public bool IsAMessageGroup
        {
            get
            {
                return (Flags & Defs.Consts.GF_MSG_GROUP) != 0;
            }
        }

        /// <summary>
        /// Determine if this group has the directory group flag.
        /// </summary>
        public bool IsADirectoryGroup
        {
            get
            {
                return (Flags & Defs.Consts.GF_DIR_GROUP) != 0;
            }
        }

        /// <summary>
        /// Determine if this group has the dispatch group flag.
        /// </summary>
        public bool IsADispatchGroup
        {
            get
            {
                return (Flags & Defs.Consts.GF_DISPATCH) != 0;
            }
        }

        /// <summary>
        /// Determine if this group has the locked flag.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return (Flags & Defs.Consts.GF_LOCK) != 0;
            }
        }

        /// <summary>
        /// Get the list of members of this group.
        /// If the list is empty, an empty list is returned (as opposed to null).
        /// </summary>
        public List<GroupMember> Members
        {
            get
            {
                if (_log.IsDebugEnabled)
                {
                    _log.Debug("Entry method : Group.Members:get");
                }

                // CreateBookmark runs first and throws VmException if the server gives no
                // bookmark, so no member search starts without one. The lambda turns each item
                // from the search into a GroupMember sharing this group's session and helper.
                Bookmark myBookmark = CreateBookmark();
                RPC.RpcBytestream args = CreateEntityArgsStream();
                List<GroupMember> retVal =
                    RemoteSearchUtils.GetAllRemoteItems(
                        args, myBookmark, RPC.Defs.Consts.FN_RmiGroupGetMembers, RPCHelper, x => { return new GroupMember(x, Session, RPCHelper); },
                        "Error getting member entities");

                if (_log.IsDebugEnabled)
                {
                    _log.Debug("Exit method : Group.Members:get");
                }

                return retVal;
            }
        }

        //-------------------------------------------------------------------------------

        protected override ushort FunctionIDOfGetRemoteProperty()
        {
            // Supplies the get-property function ID that the base class uses for this entity type.
            return RPC.Defs.Consts.FN_RmiGroupGetProp;
        }

        /// <summary>
        /// Supplies the put-property function ID that the base class uses for this entity type.
        /// </summary>
        protected override ushort FunctionIDOfSetRemoteProperty()
        {
            return RPC.Defs.Consts.FN_RmiGroupPutProp;
        }

        private void ProcessMembers(List<GroupMember> members, ushort remoteFunctionID)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : Group.ProcessMembers");
            }

            //------------------
            if (members == null)
            {
                throw new ArgumentNullException();
            }

            // An empty list returns without calling the server.
            if (members.Count > 0)
            {
                // The member list is written after the entity arguments, and the same layout
                // serves both add and remove, with only the function ID differing.
                RPC.RpcBytestream args = CreateEntityArgsStream();
                StreamUtils.WriteList(args, members);

                RPC.RpcBytestream returnStream = RPCHelper.CallRemoteProcedure(remoteFunctionID, args);

                if (returnStream != null)
                {
                    short returnValue = StreamUtils.GetReturnValueFrom(returnStream);

                    if (returnValue != 0)
                    {
                        returnStream = null;
                    }
                }

                if (returnStream == null)
                {
                    if (_log.IsWarnEnabled)
                    {
                        _log.Warn("Error processing members : " + MethodBase.GetCurrentMethod().Name);
                    }

                    throw new VmException("Error processing members");
                }
            }
            //------------------

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : Group.ProcessMembers");
            }
        }

        private Bookmark CreateBookmark()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : Group.CreateBookmark");
            }

            Bookmark retVal = null;

            // Unlike the other calls this one starts from session arguments, not entity arguments,
            // so the bookmark is not tied to this group by its arguments.
            RPC.RpcBytestream args = CreateSessionArgsStream();
            args.Write((ushort)0); // remote search flags ..
            args.Write((uint)0);

            RPC.RpcBytestream returnStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RmiGroupBookmarkInit, args);

            if (returnStream != null)
            {
                short returnValue = StreamUtils.GetReturnValueFrom(returnStream);

                if (returnValue == 0)
                {
                    // The reply stream, after its status has been read, is handed to the Bookmark
                    // constructor.
                    retVal = new Bookmark(returnStream, Session, RPCHelper);
                }
                else
                {
                    returnStream = null;
                }
            }

            if (returnStream == null)
            {
                if (_log.IsWarnEnabled)
                {
                    _log.Warn("Error getting Group bookmark from server : " + MethodBase.GetCurrentMethod().Name);
                }

                throw new VmException("Error getting Group bookmark from server");
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : Group.CreateBookmark");
            }

            return retVal;
        }

        //-------------------------------------------------------------------------------

        private static Logger _log = LogManager.GetCurrentClassLogger();
    }
}
