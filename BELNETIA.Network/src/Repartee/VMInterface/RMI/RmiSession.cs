using System;
using System.Collections.Generic;
using System.Reflection;
using BELNETIA.Network.Repartee.RPC;
using static BELNETIA.Network.Repartee.VMInterface.Defs.Enums;
using NLog;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
    /// <summary>
    /// Representation of an RMI session
    /// </summary>
    internal class RmiSession : SessionBase, IMessageManager, 
                                             IGroupManager,
                                             IFolderManager,
                                             IFaxManager,
                                             IEntityManager,
                                             IUsersInfo,
                                             ILiveRecordInfo
    {
        #region Initialisation

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">The ID of the mailbox to log into.</param>
        /// <param name="password">The password for the given mailbox ID.</param>
        /// <param name="connection">The RPC connection to use.</param>
        internal RmiSession(string id, string password, RpcConnection connection)
            : base(id, password, connection)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.RmiSession"); }
            
            // Open either succeeds fully or disposes this object and throws. A constructed
            // instance is therefore always logged in and has user info.
            Open(id, password);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.RmiSession"); }
        }


        /// <summary>
        /// Frees managed objects.  Managed objects are only freed for an object if that object is explicitly disposed.
        /// </summary>
        /// <param name="disposedByUser">This should be true when this function is called by Dispose().</param>
        protected override void Free(bool disposedByUser)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.Free"); }

            // The user info is disposed only on an explicit Dispose. On the finalizer path it is
            // just dropped, since it may already have been finalized.
            if (disposedByUser)
            {
                if (_userInfo != null)
                    _userInfo.Dispose();
            }

            _userInfo = null;       // m'ok to set this, no need to dispose it

            // Base cleanup runs last, after this class has released its own state.
            base.Free(disposedByUser);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.Free"); }
        }

        #endregion


        #region Message management

        /// <summary>
        /// Creates a new message.
        /// </summary>
        /// <returns>A created message.</returns>
        public Message CreateMessage()
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.CreateMessage"); }

            // Send remote procedure call with no data:
            Message message = null;
            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();
            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(Constants.RemoteFunction.CreateMessage, args);
            if (returnValue != null)
            {
                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
                    message = new Message(returnValue, this, this.RPCHelper);
                else
                    returnValue = null;
            }
            if (returnValue == null)
            {
                if (_log.IsWarnEnabled) { _log.Warn("Error creating message : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Error creating message");
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.CreateMessage"); }
            return message;
        }


        /// <summary>
        /// Gets the message with a given message ID.
        /// </summary>
        /// <param name="ID">The ID of the message to get.</param>
        /// <returns>The requested message.</returns>
        public Message GetMessageWithID(ObjectID ID)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetMessageWithID"); }

            if (ID == null) { throw new ArgumentNullException(); }

            Message message = null;

            // First create new message object to specify required message info:
            Message tempMessage = new Message(this, this.RPCHelper);

            // Send remote procedure call with message object:
            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();

            // The ID is followed by a blank message record, which tells the server which message
            // layout to fill.
            args.Write(ID.Bytes);
            args.Write(tempMessage.Bytes);

            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(Constants.RemoteFunction.GetMessageWithID, args);
            if (returnValue != null)
            {
                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
                    message = new Message(returnValue, this, this.RPCHelper);
                else
                    returnValue = null;
            }
            if (returnValue == null)
            {
                if (_log.IsWarnEnabled) { _log.Warn("Error getting message : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Error getting message");
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetMessageWithID"); }
            return message;
        }


        /// <summary>
        /// Gets the greeting of the mailbox owner.
        /// </summary>
        /// <returns>The ID of the greeting.</returns>
        public short GetUserGreeting()
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetUserGreeting"); }

            short greetingID = GetGreeting(Constants.RemoteFunction.GetUserGreeting);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetUserGreeting"); }
            return greetingID;
        }


        /// <summary>
        /// Sets the greeting of the mailbox owner.
        /// </summary>
        /// <param name="greetingID">The ID of the greeting.</param>
        /// <param name="greetingTime">The time at which the greeting was assiged.</param>
        /// <returns>The status resulting from the operation.</returns>
        public short SetUserGreeting(short greetingID, long greetingTime)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.SetUserGreeting"); }

            short result = SetGreeting(Constants.RemoteFunction.SetUserGreeting, greetingID, greetingTime);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.SetUserGreeting"); }
            return result;
        }


        /// <summary>
        /// Gets the first message in the message list (based on current sorting option).
        /// </summary>
        /// <returns>The first message in the message list.</returns>
        public Message GetFirstMessage()
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetFirstMessage"); }

            Message message = GetMessage(Constants.RemoteFunction.GetFirstMessage);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetFirstMessage"); }
            return message;
        }


        /// <summary>
        /// Gets the next message in the message list (based on current sorting option).
        /// </summary>
        /// <returns>The next message in the message list (if available).</returns>
        public Message GetNextMessage()
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetNextMessage"); }

            Message message = GetMessage(Constants.RemoteFunction.GetNextMessage);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetNextMessage"); }
            return message;
        }


        /// <summary>
        /// Gets the first messages in the message list (based on current sorting option).
        /// </summary>
        /// <param name="numMessagesToGet">The number of messages to get.</param>
        /// <returns>The first messages in the message list.</returns>
        public List<Message> GetFirstNMessages(ushort numMessagesToGet)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetFirstNMessages"); }

            List<Message> messages = GetNMessages(numMessagesToGet, Constants.RemoteFunction.GetFirstMessages);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetFirstNMessages"); }
            return messages;
        }


        /// <summary>
        /// Gets the next messages in the message list (based on current sorting option).
        /// </summary>
        /// <param name="numMessagesToGet">The number of messages to get.</param>
        /// <returns>The next messages in the message list.</returns>
        public List<Message> GetNextNMessages(ushort numMessagesToGet)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetNextNMessages"); }

            List<Message> messages = GetNMessages(numMessagesToGet, Constants.RemoteFunction.GetNextMessages);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetNextNMessages"); }
            return messages;
        }


        #endregion


        #region Group management

        /// <summary>
        /// Creates a new group.
        /// </summary>
        /// <param name="name">The name of the group.  May not be null or empty.</param>
        /// <param name="flags">Flags to be applied to the group.</param>
        /// <returns>The created group.</returns>
        public Group CreateGroup(string name, int flags)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.CreateGroup");}

            // An empty name passes this check and is sent to the server as is.
            if (name == null)
            {
                throw new ArgumentNullException();
            }

            // Send remote procedure call with data:
            Group group = null;
            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();

            // The flags are written before the name, and the name is written to a fixed width.
            args.Write(flags);
            args.Write(name, Constants.Size.EntityName.RmiCreateGroup, true);

            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(Constants.RemoteFunction.CreateGroup, args);
            if (returnValue != null)
            {
                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
                    group = new Group(returnValue, this, this.RPCHelper);
                else
                    returnValue = null;
            }
            if (returnValue == null)
            {
                if (_log.IsWarnEnabled) { _log.Warn("Error creating group : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Error creating group");
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.CreateGroup");}
            return group;
        }

        #endregion


        #region Entity management

        /// <summary>
        /// Gets the first entity of a given type.
        /// </summary>
        /// <param name="type">The type of the entity to get.</param>
        /// <returns>The first entity of the given type.</returns>
        public EntityInfo GetFirstEntity(short type)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetFirstEntity"); }

            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();

            args.Write(type);
            // The user's network node ID scopes the query. This needs _userInfo, which is set only
            // after a successful Open.
            args.Write(_userInfo.EntityInfo.NetNodeID.Bytes);

            EntityInfo entityInfo = GetEntity(args, Constants.RemoteFunction.GetFirstEntity);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetFirstEntity"); }
            return entityInfo;
        }


        /// <summary>
        /// Gets the next entity of the type previously passed to GetFirstEntity().
        /// </summary>
        /// <returns>The next entity of a the type previously passed to GetFirstEntity().</returns>
        public EntityInfo GetNextEntity()
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetNextEntity"); }

            // No arguments are sent. The server continues from the type given to the last
            // GetFirstEntity call.
            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();

            EntityInfo entityInfo = GetEntity(args, Constants.RemoteFunction.GetNextEntity);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetNextEntity"); }
            return entityInfo;
        }


        /// <summary>
        /// Gets the entity with a given entity ID.
        /// </summary>
        /// <param name="entityID">The ID of the entity to get.</param>
        /// <returns>The entity with the given entity ID.</returns>
        public EntityInfo GetEntity(ObjectID entityID)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetEntity"); }

            if (entityID == null)
            {
                throw new ArgumentNullException();
            }

            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();

            args.Write(entityID.Bytes);

            EntityInfo entityInfo = GetEntity(args, Constants.RemoteFunction.GetEntity);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetEntity"); }
            return entityInfo;
        }


        /// <summary>
        /// Gets the first N entities in the current query.
        /// NOTE: when NetViewerComp::GetFirstNEntities is called, the context for the following FirstNNext series
        ///	of calls is initialized on server side.
        /// </summary>
        /// <param name="numEntitiesToRead">The number of entities to read.</param>
        /// <param name="type">The type of entities to read.</param>
        /// <returns>A list of entities.</returns>
        public List<EntityInfo> GetFirstNEntities(short numEntitiesToRead, short type)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetFirstNEntities"); }

            List<EntityInfo> entities = new List<EntityInfo>();

            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();

            args.Write(type);
            // The field order is type, node ID, then count. This first call sets up the
            // server-side context for GetNextNEntities.
            args.Write(_userInfo.EntityInfo.NetNodeID.Bytes);
            args.Write(numEntitiesToRead);

            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(Constants.RemoteFunction.GetFirstNEntities, args);
            GetEntitiesFromReturnStream(returnValue, entities);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetFirstNEntities"); }
            return entities;
        }


        /// <summary>
        /// Gets the next N entities in the current query.
        /// </summary>
        /// <param name="entities">An existing list in which to return the entities.  May not be null.</param>
        /// <param name="numEntitiesToRead">The number of entities to read.</param>
        /// <returns>The number of entities added to the given list.</returns>
        public short GetNextNEntities(List<EntityInfo> entities, short numEntitiesToRead)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetNextNEntities"); }

            if (entities == null)
            {
                throw new ArgumentNullException();
            }

            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();
            // Only the count is sent, and the server continues the query started by
            // GetFirstNEntities.
            args.Write(numEntitiesToRead);

            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(Constants.RemoteFunction.GetNextNEntities, args);

            int before = entities.Count;
            GetEntitiesFromReturnStream(returnValue, entities);
            // The count is the difference in list size, so entities the caller already held are
            // not counted. The cast to short assumes one batch never adds more than short.MaxValue
            // entries.
            short numAdded = (short) (entities.Count - before);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetNextNEntities"); }
            return numAdded;
        }

        #endregion


        #region Folder management

        /// <summary>
        /// Creates a new folder.
        /// </summary>
        /// <param name="name">The name of the folder.  May not be null or empty.</param>
        /// <param name="obtainLock">True to obtain a lock on the folder.</param>
        /// <param name="parentFolder">The folder in which to create the new folder.  May not be null.</param>
        /// <returns>The created folder.</returns>
        public Folder CreateFolder(string name, bool obtainLock, Folder parentFolder)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.CreateFolder");}

            if (name == null)
            {
                throw new ArgumentNullException();
            }
            if (parentFolder == null)
            {
                throw new ArgumentNullException();
            }

            // Send remote procedure call with data:
            Folder folder = null;
            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();

            // The field order is name, lock flag as an int of 0 or 1, then the parent folder
            // record.
            args.Write(name, Constants.Size.EntityName.RmiCreateFolder, true);
            args.Write(obtainLock ? 1 : 0);
            args.Write(parentFolder.Bytes);

            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(Constants.RemoteFunction.CreateFolder, args);
            if (returnValue != null)
            {
                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
                    folder = new Folder(returnValue, this, this.RPCHelper);
                else
                    returnValue = null;
            }
            if (returnValue == null)
            {
                if (_log.IsWarnEnabled) { _log.Warn("Error creating folder : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Error creating folder");
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.CreateFolder");}
            return folder;
        }

        #endregion


        #region Fax library management

        /// <summary>
        /// Creates a new fax.
        /// </summary>
        /// <returns>The created fax.</returns>
        public FaxInfo CreateFax()
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.CreateFax");}

            // Create a temporary fax library object:
            FaxLibInfo faxLibInfo = new FaxLibInfo(this, this.RPCHelper);
            FaxInfo faxInfo = faxLibInfo.CreateFax();

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.CreateFax");}
            return faxInfo;
        }


        /// <summary>
        /// Creates a fax library.
        /// </summary>
        /// <returns>The created fax library.</returns>
        public FaxLibInfo CreateFaxLib()
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.CreateFaxLib");}

            // First create new fax library object to specify required message info:
            FaxLibInfo faxLibInfo = new FaxLibInfo(this, this.RPCHelper);

            // Send remote procedure call with fax library:
            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();

            // A blank library record is sent, and the server returns the filled-in library.
            args.Write(faxLibInfo.Bytes);

            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(Constants.RemoteFunction.CreateFaxLib, args);
            if (returnValue != null)
            {
                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
                    faxLibInfo = new FaxLibInfo(returnValue, this, this.RPCHelper);
                else
                    returnValue = null;
            }
            if (returnValue == null)
            {
                if (_log.IsWarnEnabled) { _log.Warn("Error creating fax lib : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Error creating fax lib");
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.CreateFaxLib"); }
            return faxLibInfo;
        }


        /// <summary>
        /// Creates a Faxes object with a given list of fax IDs.
        /// </summary>
        /// <param name="faxIDs">The list of fax IDs.</param>
        /// <returns>The created Faxes object.</returns>
        public Faxes CreateFaxes(List<string> faxIDs)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.CreateFaxes"); }

            if (faxIDs == null)
            {
                throw new ArgumentNullException();
            }

            Faxes faxes = new Faxes(faxIDs, this, this.RPCHelper);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.CreateFaxes"); }
            return faxes;
        }


        /// <summary>
        /// Gets the first fax library.
        /// </summary>
        /// <returns>The first fax library.</returns>
        public FaxLibInfo GetFirstFaxLib()
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetFirstFaxLib"); }

            FaxLibInfo faxLibInfo = GetFaxLib(Constants.RemoteFunction.GetFirstFaxLib);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetFirstFaxLib"); }
            return faxLibInfo;
        }


        /// <summary>
        /// Gets the next fax library.
        /// </summary>
        /// <returns>The next fax library.</returns>
        public FaxLibInfo GetNextFaxLib()
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetNextFaxLib"); }

            FaxLibInfo faxLibInfo = GetFaxLib(Constants.RemoteFunction.GetNextFaxLib);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetNextFaxLib"); }
            return faxLibInfo;
        }


        /// <summary>
        /// Closes a fax library.
        /// </summary>
        /// <param name="faxLibInfo">The fax library to close.</param>
        public void CloseFirstNextFaxLib(ref FaxLibInfo faxLibInfo)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.CloseFirstNextFaxLib"); }

            if (faxLibInfo == null) { throw new ArgumentNullException(); }

            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();
            args.Write(faxLibInfo.Bytes);

            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(Constants.RemoteFunction.CloseFirstNextFaxLib, args);
            if (returnValue != null)
            {
                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
                    faxLibInfo = new FaxLibInfo(returnValue, this, this.RPCHelper);
                else
                    returnValue = null;
            }
            if (returnValue == null)
            {
                if (_log.IsWarnEnabled) { _log.Warn("Error closing first/next fax lib : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Error closing first/next fax lib");
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.CloseFirstNextFaxLib"); }
        }


        #endregion


        #region Server info

        /// <summary>
        /// Gets the current date and time from the server.
        /// </summary>
        /// <param name="dateTime">Receives the server's date and time.</param>
        /// <returns>True if the date and time were read.</returns>
        public bool GetDateAndTime(ref DateTime dateTime)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetDateAndTime"); }

            bool success = true;

            // Send remote procedure call with no data:
            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();
            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RmiDateTime, args);
            // Unlike most calls here, the reply is not checked for null before the result code is
            // read.
            short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
            if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
                StreamUtils.ReadDateTime(returnValue, out dateTime);
            else
            {
                // success is never false on return, because this branch throws. The method either
                // returns true or throws.
                success = false;
                if (_log.IsWarnEnabled) { _log.Warn("Unable to get date and time : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Unable to get date and time");
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetDateAndTime"); }
            return success;
        }


        /// <summary>
        /// Exchanges RMI versions with the server.
        /// </summary>
        /// <param name="clientVersion">The version of this client.  May not be null.</param>
        /// <param name="serverVersion">Receives the version of the server.</param>
        /// <returns>True if the server accepts the client version.</returns>
        public bool GetRmiVersion(VersionInfo clientVersion, out VersionInfo serverVersion)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetRmiVersion"); }

            if (clientVersion == null)
            {
                throw new ArgumentNullException();
            }

            bool versionAccepted = false;
            serverVersion = null;

            // The version exchange uses a plain stream, not CreateArgsStream, and is not tied to a
            // session ID.
            BELNETIA.Network.Repartee.RPC.RpcBytestream args = new BELNETIA.Network.Repartee.RPC.RpcBytestream();
            args.Write(clientVersion.Bytes);

            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RmiVersion, args);
            short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
            // Result code 16 still carries the server version, but marks the client version as not
            // accepted. In that case false is returned instead of throwing.
            if (resultCodeFromServer == Constants.ResultCode.RmiResOk || resultCodeFromServer == Defs.Consts.RMIERR_BADVERSION)
            {
                serverVersion = new VersionInfo(returnValue);
                // Only an OK code counts as accepted. Code 16 fills serverVersion and returns
                // false.
                versionAccepted = (resultCodeFromServer == Constants.ResultCode.RmiResOk);
            }
            else
            {
                if (_log.IsWarnEnabled) { _log.Warn("Unable to get RMI version : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Unable to get RMI version");
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetRmiVersion"); }
            return versionAccepted;
        }

        #endregion


        #region Users info

        /// <summary>
        /// Gets all groups to which the current user belongs.
        /// </summary>
        public List<Group> GroupsForCurrentUser
        {
            get
            {
                if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GroupsForCurrentUser:get"); }
                
                Bookmark bookmark = CreateMemberToGroupBookmark();

                BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();
                // The bookmark sets the iteration type, and the user's entity record says whose
                // group memberships to fetch.
                args.Write(_userInfo.EntityInfo.Bytes);

                List<Group> groups = RemoteSearchUtils.GetAllRemoteItems<Group>
                                                                    (args, bookmark,
                                                                            Constants.RemoteFunction.GetGroupsFirstAndNext, 
                                                                            this.RPCHelper,
                                                        (x) => { return new Group(x, this, this.RPCHelper); }, 
                                                                        "Error getting groups for current user");

                if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GroupsForCurrentUser:get"); }
                return groups;
            }
        }


        /// <summary>
        /// Gets all of the groups in the system.
        /// </summary>
        public List<Group> AllGroups
        {
            get
            {
                if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.AllGroups:get"); }
                
                List<Group> allGroups = new List<Group>();

                // This pages through all group entities in batches before wrapping each one.
                List<EntityInfo> allGroupEntities = GetAllEntitiesOfType(Constants.EntityType.Group);
                foreach (EntityInfo entity in allGroupEntities)
                {
                    Group group = new Group(entity, this, this.RPCHelper);
                    allGroups.Add(group);
                }

                if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.AllGroups:get"); }
                return allGroups;
            }
        }


        /// <summary>
        /// Gets all of the subscribers in the system.
        /// </summary>
        public List<Subscriber> AllSubscribers
        {
            get
            {
                if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.AllSubscribers:get"); }
                
                List<Subscriber> allSubscribers = new List<Subscriber>();

                List<EntityInfo> allSubscriberEntities = GetAllEntitiesOfType(Constants.EntityType.Subscriber);
                foreach (EntityInfo entity in allSubscriberEntities)
                {
                    Subscriber subscriber = new Subscriber(entity, this, this.RPCHelper);
                    allSubscribers.Add(subscriber);
                }

                if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.AllSubscribers:get"); }
                return allSubscribers;
            }
        }


        /// <summary>
        /// Gets all of the guest in the system.
        /// </summary>
        public List<Guest> AllGuests
        {
            get
            {
                if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.AllGuests:get"); }
  
                List<Guest> allGuests = new List<Guest>();

                List<EntityInfo> allGuestEntities = GetAllEntitiesOfType(Constants.EntityType.Guest);
                foreach (EntityInfo entity in allGuestEntities)
                {
                    Guest guest = new Guest(entity, this, this.RPCHelper);
                    allGuests.Add(guest);
                }

                if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.AllGuests:get"); }
                return allGuests;
            }
        }

        #endregion


        #region Misc.

        /// <summary>
        /// Gets the number of messages in the user's mailbox.  
        /// </summary>
        public ushort MessageCount
         {
             get
             {
                 if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.MessageCount:get"); }
                 
                 // Send remote procedure call with no data:
                 ushort messageCount = 0;
                 BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();
                 BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(Constants.RemoteFunction.GetMessageCount, args);
                 if (returnValue != null)
                 {
                     short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                     if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
                         returnValue.Read(out messageCount);
                     else
                         returnValue = null;
                 }
                 if (returnValue == null)
                 {
                     if (_log.IsWarnEnabled) { _log.Warn("Error getting message count : " + MethodBase.GetCurrentMethod().Name); }
                     throw new VmException("Error getting message count");
                 }

                 if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.MessageCount:get"); }
                 return messageCount;
             }
         }


        /// <summary>
        /// Gets the extensions with which live record is available.
        /// </summary>
        public List<string> LiveRecordExtensions
        {
            get
            {
                if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.LiveRecordExtensions:get"); }
                
                // Send remote procedure call with no data:
                List<string> extensions = new List<string>();
                BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();
                BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(Constants.RemoteFunction.GetRecordExts, args);
                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
                {
                    string allExtensions;
                    // The reply is a fixed-width field of 40 characters holding extensions
                    // separated by spaces. An empty string yields an empty list.
                    returnValue.Read(out allExtensions, 40, true);
                    if (!string.IsNullOrEmpty(allExtensions))
                        extensions.AddRange(allExtensions.Split(new char[] { ' ' }));
                }
                else
                {
                    if (_log.IsWarnEnabled) { _log.Warn("Unable to get Live Record extensions : " + MethodBase.GetCurrentMethod().Name); }
                    throw new VmException("Unable to get Live Record extensions");
                }

                if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.LiveRecordExtensions:get"); }
                return extensions;
            }
        }


        /// <summary>
        /// Gets the maximum time in seconds for live record.
        /// </summary>
        public int MaxLiveRecordTime
        {
            get
            {
                if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.MaxLiveRecordTime:get"); }
                
                // Send remote procedure call with no data:
                int maxLiveRecordTimeSecs = -1;
                BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();
                BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(Constants.RemoteFunction.GetRecordMaxSecs, args);
                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
                    returnValue.Read(out maxLiveRecordTimeSecs);
                else
                {
                    if (_log.IsWarnEnabled) { _log.Warn("Unable to get Live Record time : " + MethodBase.GetCurrentMethod().Name); }
                    throw new VmException("Unable to get Live Record time");
                }

                if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.MaxLiveRecordTime:get"); }
                return maxLiveRecordTimeSecs;
            }
        }


        /// <summary>
        /// Creates a unique attachment filename.
        /// </summary>
        /// <param name="type">The type of attachment containing this file.</param>
        /// <returns>The unique filename for the attachment.</returns>
        internal string GenerateUniqueAttachmentFilename(AttachmentType type)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GenerateUniqueAttachmentFilename"); }
            
            string attachmentFilename = string.Empty;

            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();
            // The attachment type travels as an unsigned 16-bit value.
            args.Write((ushort)type);

            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(Constants.RemoteFunction.GenerateUniqueAttachmentFilename,  args);
            short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
            if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
                returnValue.Read(out attachmentFilename, Constants.Size.FileName.GenerateUniqueAttachmentFilename, true);
            else
            {
                if (_log.IsWarnEnabled) { _log.Warn("Unable to generate attachment filename : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Unable to generate attachment filename");
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GenerateUniqueAttachmentFilename"); }
            return attachmentFilename;
        }


        /// <summary>
        /// Maps an alphanumeric value to corresponding DTMFs.
        /// </summary>
        /// <param name="alphanumeric">The alphanumeric string.</param>
        /// <param name="DTMFs">The corresponding mapped alphanumeric string.</param>
        /// <param name="wildcard">The wildcard character.</param>
        internal void MapAlphanumericToDTMFs(string alphanumeric, out string DTMFs, out char wildcard)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.MapAlphanumericToDTMFs");}

            if (alphanumeric == null)
            {
                throw new ArgumentNullException();
            }

            // The length sent includes the terminator, so "abc" is sent with length 4. The same
            // length is used to read the mapped result back.
            ushort length = (ushort) (alphanumeric.Length + 1);	// Include space for NULL character.

            DTMFs = string.Empty;
            wildcard = '\0';

            // Send remote procedure call with data:
            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();

            args.Write(length);
            args.Write(alphanumeric, true);

            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(Constants.RemoteFunction.MapAlphanumericToDTMFs, args);
            short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
            if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
            {
                // The reply is the mapped string, read with the same length as the request,
                // followed by one byte for the wildcard character.
                returnValue.Read(out DTMFs, length, true);

                byte w;
                returnValue.Read(out w);
                // The wildcard byte is widened straight to a char, with no encoding applied.
                wildcard = (char)w;
            }
            else
            {
                if (_log.IsWarnEnabled) { _log.Warn("Unable to map string to DTMFs : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Unable to map string to DTMFs");
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.MapAlphanumericToDTMFs"); }
        }


        /// <summary>
        /// Deletes all of the general receipts for the current user.
        /// </summary>
        internal void DeleteGeneralReceipts()
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.DeleteGeneralReceipts"); }

            // Send remote procedure call with no data:
            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();
            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(Constants.RemoteFunction.DeleteGeneralReceipts, args);
            if (returnValue != null)
            {
                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                if (resultCodeFromServer != Constants.ResultCode.RmiResOk)
                    returnValue = null;
            }
            if (returnValue == null)
            {
                if (_log.IsWarnEnabled) { _log.Warn("Error deleting general receipts : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Error deleting general receipts");
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.DeleteGeneralReceipts"); }
        }

        #endregion


        #region Actions

        /// <summary>
        /// Opens a mailbox.
        /// </summary>
        protected bool Open(string id, string password)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.Open"); }

             if (id == null)
             {
                 throw new ArgumentNullException();
             }
             if (password == null)
             {
                 throw new ArgumentNullException();
             }

             try
             {
                 // Generate Open request stream...
                 BELNETIA.Network.Repartee.RPC.RpcBytestream args = new BELNETIA.Network.Repartee.RPC.RpcBytestream();

                 args.Write(RpcConstants.RMI.Ver40.Client_Version_Opening);  // client version
                 // The id field uses the password field width as its fixed size.
                 args.Write(id, Constants.Size.EntityName.Password, true);		// id
                 args.Write(password, Constants.Size.EntityName.Password, true);	// password
                 // The field order and widths must match what the server expects for a mailbox
                 // open.
                 args.Write(Constants.MessageOpenType.OpenFilterMessages); // message open type
                 args.Write((short)40);
                 args.Write((short)86);
                 args.Write(RPCConnection.Bytes);

                 BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(Constants.RemoteFunction.Mailbox_Open, args);
                 if (returnValue != null)
                 {
                     short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                     if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
                     {
                         int sessionID;
                         // set our RepSession Id with the one from the server..
                         returnValue.Read(out sessionID);
                         this.ReparteeSessionID = sessionID;
                     }
                     else
                         returnValue = null;
                 }

                 if (returnValue == null)
                 {
                     if (_log.IsWarnEnabled) { _log.Warn("Error opening RMI session for user ID " + id + " : " + MethodBase.GetCurrentMethod().Name); }
                     // The session ID is cleared on a failed open so the session is not seen as
                     // open when Dispose runs and calls Close.
                     this.ReparteeSessionID = 0;
                     throw new VmException("Error opening RMI session");
                 }

                 // User info has to be loaded before anything that reads _userInfo, such as the
                 // entity queries and GroupsForCurrentUser. The notify call follows a successful
                 // open and user-info load.
                 GetUserInfo();
                 ServerNotify();
             }
             catch (System.Exception exception)
             {
                 // Any failure during open, including the VmException thrown above, disposes the
                 // half-built session and is re-wrapped. The caller therefore sees a VmException
                 // whose inner exception may itself be a VmException.
                 Dispose(); // Cleanup -- local variables and the memory allocated by constructor
                 throw new VmException("Error opening RMI session", exception);
             }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.Open"); }
            return true;
        }


        /// <summary>
        /// Closes the current session.
        /// </summary>
        protected override void Close()
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.Close"); }
            
            if (IsOpen)
            {
                        // Close never throws, so disposal can finish even if the server cannot be
                        // reached. Failures are only logged.
                        try
                        {
                            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();

                            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(Constants.RemoteFunction.Mailbox_Close, args);
                            if (returnValue != null)
                            {
                                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                                if (resultCodeFromServer != Constants.ResultCode.RmiResOk)
                                    returnValue = null;
                            }
                            if (returnValue == null && _log.IsErrorEnabled)
                                _log.Error("Bad result code from closing remote RMI session : " + MethodBase.GetCurrentMethod().Name);
                        }
                        catch
                        {
                            if (_log.IsErrorEnabled) { _log.Error("Error closing remote RMI session : " + MethodBase.GetCurrentMethod().Name); }
                        }
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.Close"); }
         }


        /// <summary>
        /// Gets the details of the current user.
        /// </summary>
        private void GetUserInfo()
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetUserInfo"); }
            
            // Send remote procedure call with no data:
            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();

            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(Constants.RemoteFunction.Mailbox_GetUserInfo, args);
            if (returnValue != null)
            {
                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
                    _userInfo = new UserInfo(returnValue, this, this.RPCHelper);
                else
                    returnValue = null;
            }
            if (returnValue == null)
            {
                if (_log.IsWarnEnabled) { _log.Warn("Error getting RMI user info from server : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Error getting RMI user info");
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetUserInfo"); }
        }


        /// <summary>
        /// Notifies the server of this RMI session.
        /// </summary>
        private void ServerNotify()
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.ServerNotify"); }
            
            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();
            // The notification ID is sent as an unsigned 16-bit value.
            args.Write(_NotificationID);

            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(Constants.RemoteFunction.Mailbox_ServerNotify, args);
            if (returnValue != null)
            {
                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                if (resultCodeFromServer != Constants.ResultCode.RmiResOk)
                    returnValue = null;
            }
            if (returnValue == null)
            {
                if (_log.IsWarnEnabled) { _log.Warn("Error notifying RMI server : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Error notifying Repartee of RMI session");
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.ServerNotify"); }
        }


        /// <summary>
        /// Gets a fax library.
        /// </summary>
        /// <param name="remoteFunctionID">The ID of the remote function to execute.</param>
        /// <returns>The requested fax library.</returns>
        private FaxLibInfo GetFaxLib(ushort remoteFunctionID)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetFaxLib"); }

            // First create new fax library object to specify required message info:
            FaxLibInfo faxLibInfo = new FaxLibInfo(this, this.RPCHelper);

            // Send remote procedure call with fax library:
            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();

            args.Write(faxLibInfo.Bytes);

            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(remoteFunctionID, args);
            if (returnValue != null)
            {
                // Got a libary, so return it:
                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                // A non-OK code sets the library to null but leaves returnValue set, so no
                // exception is thrown. Any failure code, not only end-of-list, yields null, and
                // callers must check for it.
                if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
                    faxLibInfo = new FaxLibInfo(returnValue, this, this.RPCHelper);
                else
                    faxLibInfo = null;

            }
            if (returnValue == null)
            {
                if (_log.IsWarnEnabled) { _log.Warn("Error getting fax lib : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Error getting fax lib");
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetFaxLib"); }
            return faxLibInfo;
        }


        /// <summary>
        /// Gets all of the entities in a given return stream and adds
        /// them to the given list.
        /// </summary>
        /// <param name="stream">The stream containing the entities.  May not be null.</param>
        /// <param name="entities">The list to which to add the entities.</param>
        private void GetEntitiesFromReturnStream(BELNETIA.Network.Repartee.RPC.RpcBytestream stream, List<EntityInfo> entities)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetEntitiesFromReturnStream"); }

            // The null check throws first, so the later null branch that logs and throws
            // VmException is never reached.
            if (stream == null)
            {
                throw new ArgumentNullException();
            }

            if (entities == null)
            {
                throw new ArgumentNullException();
            }

            if (stream != null)
            {
                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(stream);
                // A "no more entities" code still carries a final partial batch when bytes remain
                // after the result code. Only a bare "no more" reply with the stream at its end is
                // treated as empty, and in that case nothing is added.
                if ((resultCodeFromServer == Constants.ResultCode.RmiResOk) || 
                    (resultCodeFromServer == Constants.ResultCode.RmiResQryNoMoreEntities && !stream.AtEnd))
                {
                    // Number of entities in stream:
                    short count;
                    // The server sends an entity count followed by an RLE-compressed block. The
                    // block is expanded into a buffer sized count times the fixed entity record
                    // size, so each EntityInfo is read from a fixed-length slot. If the record
                    // size constant and the server layout disagree, every entity after the first
                    // is misaligned.
                    stream.Read(out count);

                    // Create new stream from decompression of the rest of the original stream:
                    byte[] buffer = new byte[count * Constants.Size.EntityInfo.NetViewerFolderEntityInfo];
                    stream.ReadRLECompressed(buffer);
                    BELNETIA.Network.Repartee.RPC.RpcBytestream entityStream = new BELNETIA.Network.Repartee.RPC.RpcBytestream(buffer);
                    entityStream.ResetPosition();

                    // Now read all of the entity infos from the new stream:
                    for (int index = 0; index < count; index++)
                    {
                        EntityInfo entity = new EntityInfo(entityStream, this, this.RPCHelper);
                        entities.Add(entity);
                    }
                }
            }

            if (stream == null)
            {
                if (_log.IsWarnEnabled) { _log.Warn("Error getting entities from server : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Error getting entities from server");
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetEntitiesFromReturnStream"); }
        }


        /// <summary>
        /// Gets an entity.
        /// </summary>
        /// <param name="argsStream">The stream containing the arguments to send.  May not be null.</param>
        /// <param name="remoteFunctionID">The ID of the remote function to execute.</param>
        /// <returns>The requested entity.</returns>
        private EntityInfo GetEntity(BELNETIA.Network.Repartee.RPC.RpcBytestream argsStream, ushort remoteFunctionID)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetEntity"); }

            if (argsStream == null)
            {
                throw new ArgumentNullException();
            }

            EntityInfo entityInfo = null;
            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(remoteFunctionID, argsStream);
            if (returnValue != null)
            {
                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                // "No more entities" is not an error here. The method returns null to mark the end
                // of the first/next walk, and any other non-OK code throws.
                if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
                    entityInfo = new EntityInfo(returnValue, this, this.RPCHelper);
                else if (resultCodeFromServer != Constants.ResultCode.RmiResQryNoMoreEntities)
                    returnValue = null;
            }
            if (returnValue == null)
            {
                if (_log.IsWarnEnabled) { _log.Warn("Error getting entity : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Error getting entity");
            }
            
            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetEntity"); }
            return entityInfo;
        }


        /// <summary>
        /// Gets a message.
        /// </summary>
        /// <param name="remoteFunctionID">The ID of the remote function to execute.</param>
        /// <returns>The requested message.</returns>
        private Message GetMessage(ushort remoteFunctionID)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetMessage"); }

            Message message = null;

            // Send remote procedure call with no data:
            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();

            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(remoteFunctionID, args);
            if (returnValue != null)
            {
                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                // At the end of the list this returns null instead of throwing. Callers of
                // GetFirstMessage and GetNextMessage must check for null.
                if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
                    message = new Message(returnValue, this, this.RPCHelper);
                else if (resultCodeFromServer != Constants.ResultCode.RmiResQryNoMoreEntities)
                    returnValue = null;
            }
            if (returnValue == null)
            {
                if (_log.IsWarnEnabled) { _log.Warn("Error getting message : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Error getting message");
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetMessage"); }
            return message;
        }


        /// <summary>
        /// Gets a greeting.
        /// </summary>
        /// <returns>The ID of the greeting to get.</returns>
        private short GetGreeting(ushort remoteFunctionID)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetGreeting"); }
 
            short greetingID = 0;

            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();

            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(remoteFunctionID, args);
            if (returnValue != null)
            {
                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                // When there is no greeting, the reply is still accepted and 0 is returned.
                if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
                    returnValue.Read(out greetingID);
                else if (resultCodeFromServer != Constants.ResultCode.RmiResQryNoMoreEntities)
                    returnValue = null;
            }
            if (returnValue == null)
            {
                if (_log.IsWarnEnabled) { _log.Warn("Error getting greeting : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Error getting greeting");
            }
                
            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetGreeting"); }
            return greetingID;
        }


        /// <summary>
        /// Sets a greeting.
        /// </summary>
        /// <param name="greetingID">The ID of the greeting.</param>
        /// <param name="greetingTime">The time at which the greeting was assiged.</param>
        /// <returns>The status from sending the greeting.</returns>
        private short SetGreeting(ushort remoteFunctionID, short greetingID, long greetingTime)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.SetGreeting"); }
            
            short result = 0;

            // Send remote procedure call with data:
            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();
            args.Write(greetingID);
            args.Write(greetingTime);

            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(remoteFunctionID, args);
            if (returnValue != null)
            {
                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                // A "no more entities" reply returns a status of 0 instead of throwing.
                if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
                    returnValue.Read(out result);
                else if (resultCodeFromServer != Constants.ResultCode.RmiResQryNoMoreEntities)
                    returnValue = null;
            }
            if (returnValue == null)
            {
                if (_log.IsWarnEnabled) { _log.Warn("Error setting greeting : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Error setting greeting");
            }
            
            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.SetGreeting"); }
            return result;
        }

 
        /// <summary>
        /// Gets the next N messages.
        /// </summary>
        /// <param name="numMessagesToGet">The number of messages to get.</param>
        /// <param name="remoteFunctionID">The ID of the remote function to execute.</param>
        /// <returns>The messages read.</returns>
        private List<Message> GetNMessages(ushort numMessagesToGet, ushort remoteFunctionID)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetNMessages"); }

            List<Message> messages = new List<Message>();

            // Send remote procedure call with data:
            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();
            args.Write(numMessagesToGet);

            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(remoteFunctionID, args);
            GetMessagesFromReturnStream(returnValue, messages);

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetNMessages"); }
            return messages;
        }


        /// <summary>
        /// Gets all of the messages in a given return stream.
        /// </summary>
        /// <param name="stream">The stream containing the messages.  May not be null.</param>
        /// <param name="messages">The list to which to add the messages.</param>
        private void GetMessagesFromReturnStream(BELNETIA.Network.Repartee.RPC.RpcBytestream stream, List<Message> messages)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetMessagesFromReturnStream"); }

            // The null check throws first, so the later null branch that logs and throws
            // VmException is never reached.
            if (stream == null)
            {
                throw new ArgumentNullException();
            }

            if (messages == null)
            {
                throw new ArgumentNullException();
            }

            if (stream != null)
            {
                // A default Message is built only to learn the record size on the wire. The
                // expanded buffer depends on this size matching the server's message layout.
                Message tempMessageForSize = new Message(this, this.RPCHelper);
                uint sizeOfMessage = tempMessageForSize.SizeInBytes;
                tempMessageForSize = null;

                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(stream);
                // Like the entity reader, this accepts a trailing partial batch that comes with
                // "no more entities". An empty list comes back when the server has nothing
                // further.
                if ((resultCodeFromServer == Constants.ResultCode.RmiResOk) || 
                    (resultCodeFromServer == Constants.ResultCode.RmiResQryNoMoreEntities && !stream.AtEnd))
                {
                    // Number of messages in stream:
                    short count;
                    // The count is the number of fixed-size message records. The buffer is count
                    // times the size of a default Message, so 3 messages of 200 bytes expand into
                    // a 600-byte buffer.
                    stream.Read(out count);

                    // Create new stream from decompression of the rest of the original stream:
                    byte[] buffer = new byte[count * sizeOfMessage];
                    stream.ReadRLECompressed(buffer);
                    BELNETIA.Network.Repartee.RPC.RpcBytestream messageStream = new BELNETIA.Network.Repartee.RPC.RpcBytestream(buffer);
                    messageStream.ResetPosition();

                    // Now read all of the message infos from the new stream:
                    for (int index = 0; index < count; index++)
                    {
                        Message message = new Message(messageStream, this, this.RPCHelper);
                        messages.Add(message);
                    }
                }
            }

            if (stream == null)
            {
                if (_log.IsWarnEnabled) { _log.Warn("Error getting messages from server : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Error getting messages from server");
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetMessagesFromReturnStream"); }
        }


        /// <summary>
        /// Creates a bookmark for member-to-group associations.
        /// </summary>
        /// <returns>The bookmark for the associations.</returns>
        private Bookmark CreateMemberToGroupBookmark()
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.CreateMemberToGroupBookmark"); }

            Bookmark bookmark = null;

            // First create new bookmark object to specify the iterator type:
            BELNETIA.Network.Repartee.RPC.RpcBytestream args = CreateArgsStream();
            // Iterator type 0 selects member-to-group associations, and the second field is not
            // used for that type.
            args.Write((ushort)0);	// Member-to-group associations...
            args.Write(0u);			// Not used for member-group-associations.

            BELNETIA.Network.Repartee.RPC.RpcBytestream returnValue = RPCHelper.CallRemoteProcedure(Constants.RemoteFunction.CreateBookmark, args);
            if (returnValue != null)
            {
                short resultCodeFromServer = StreamUtils.GetReturnValueFrom(returnValue);
                if (resultCodeFromServer == Constants.ResultCode.RmiResOk)
                    bookmark = new Bookmark(returnValue, this, this.RPCHelper);
                else
                    returnValue = null;
            }
            if (returnValue == null)
            {
                if (_log.IsWarnEnabled) { _log.Warn("Error getting MemToGroup bookmark from server : " + MethodBase.GetCurrentMethod().Name); }
                throw new VmException("Error getting MemToGroup bookmark from server");
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.CreateMemberToGroupBookmark"); }
            return bookmark;
        }


        /// <summary>
        /// Gets all entities of a given type.
        /// </summary>
        /// <param name="type">The type of entity.</param>
        /// <returns>A list of all entities of the given type.</returns>
        private List<EntityInfo> GetAllEntitiesOfType(short type)
        {
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : RmiSession.GetAllEntitiesOfType"); }
            
            // Get the first batch of entities:
            List<EntityInfo> entities = GetFirstNEntities(Constants.Size.EntityInfo.RmiNetViewerFirstEntities, type);

            // Continue getting batches of entities until the current batch contains < 20 entities:
            short numGots = (short)entities.Count;
            // A full batch means more may remain, so paging goes on until a batch comes back
            // shorter than the batch size. If the total is an exact multiple of the batch size,
            // one extra request returns zero entities and ends the loop.
            while (numGots >= Constants.Size.EntityInfo.RmiNetViewerFirstEntities)
            {
                // GetNextNEntities appends to the same list and returns only the number added in
                // this round. This relies on the server context set up by GetFirstNEntities.
                numGots = GetNextNEntities(entities, Constants.Size.EntityInfo.RmiNetViewerFirstEntities);
            }

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : RmiSession.GetAllEntitiesOfType"); }
            return entities;
        }
        
        #endregion

        private static Logger _log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// This value is sent to the server in ServerNotify.
        /// </summary>
        private const ushort _NotificationID = 2; //not suported messages
        private UserInfo _userInfo;

        #region VersionChecked implementation
        protected override short VersionCheck
        {
            // The minimum client protocol version this session type requires, used by the base
            // class version check.
            get { return Constants.RmiVersion.RmiMinClientVersion; }
        }
        #endregion
    }
}
