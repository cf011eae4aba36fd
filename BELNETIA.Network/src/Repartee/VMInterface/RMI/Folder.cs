/*
 * Represents a folder held on the voicemail server and carries out its operations through remote
 * procedure calls made with the RPC helper given at construction. Delete, ProcessMessages and
 * CreateBookmark start from CreateEntityArgsStream, append call-specific parameters and send them
 * with a folder function ID; a null reply or a nonzero return value is treated as failure and
 * raises VmException. Simple properties forward to remote-property accessors in the base class,
 * which obtains the folder's get and set function IDs from the two FunctionIDOf overrides.
 * Subfolders and Messages first create a server-side bookmark and then let RemoteSearchUtils fetch
 * all items, building each item from the reply with a factory delegate.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using NLog;
using static BELNETIA.Network.Repartee.VMInterface.Defs.Enums;
using BELNETIA.Network.Repartee.RPC;

using EntityFunc = BELNETIA.Network.Repartee.VMInterface.StreamUtils.Func<
    BELNETIA.Network.Repartee.RPC.RpcBytestream, 
    BELNETIA.Network.Repartee.VMInterface.RMI.Folder
>;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
  public class Folder : ContainerEntityBase
  {
    //
    // -------------------------------------------------------------
    // Constructors and Destructor
    // -------------------------------------------------------------
    //

    internal Folder(EntityInfo entityInfo, RmiSession session,
                   RpcHelper rpcHelper) : 
      base (entityInfo, session, rpcHelper) 
    {
      // The base class does all setup from the entity info; this constructor adds only entry and
      // exit logging.
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Folder.Folder");

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Folder.Folder");
    }

    /// <summary>
    /// Builds a folder from a record in a reply stream, as the Subfolders getter does for each
    /// returned item.
    /// </summary>
    internal Folder(RpcBytestream folderStream, RmiSession session, 
                    RpcHelper rpcHelper) : 
      base (folderStream, session, rpcHelper) 
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Folder.Folder");

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Folder.Folder");
    }

    //
    // -------------------------------------------------------------
    // Public/Internal Methods
    // -------------------------------------------------------------
    //

    //
    // Delete
    //

    public void Delete(bool destroyEvenIfNotEmpty) 
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Folder.Delete");

      // The request begins with the base class's entity argument stream, and call-specific
      // parameters are appended after it.
      RpcBytestream request = CreateEntityArgsStream();
      // The bool is sent as an int, 1 for true and 0 for false.
      request.Write(destroyEvenIfNotEmpty ? 1 : 0);

      // Make RPC for this entity's function ID (and the Folder class's 
      // DeleteFolder function ID)
      RpcBytestream reply = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RmiFolderDestroy, request);
      if (reply != null)
      {
        // Check the success/fail return value.
        short retVal = StreamUtils.GetReturnValueFrom(reply);
        // A nonzero return value is folded into the same failure path as a missing reply by
        // clearing reply, so both cases end in the single check below and throw VmException.
        if (retVal != 0)
        {
          reply = null;
        }
      }

      if (reply == null)
      {
        if (_log.IsWarnEnabled) _log.Warn("Error deleting folder : " + 
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
        throw new VmException("Error deleting folder");
      }

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Folder.Delete");
    }


    //
    // Lock
    //

    public void Lock()
    {
      // Passes the folder-specific lock function ID to the base-class Lock, so the remote call
      // targets folder locking; Unlock below does the same with the unlock ID.
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Folder.Lock");

      // Use the generic 'Lock' method found in the base-class.  This is more 
      // efficent than creating (and then thronging away) a RpcBytestream 
      // object here.
      //
      Lock(RPC.Defs.Consts.FN_RmiFolderLock);

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Folder.Lock");
    }

    //
    // Unlock
    //

    public void Unlock()
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Folder.Unlock");

      // Use the generic 'Unlock' method found in the base-class.  This is more 
      // efficent than creating (and then thronging away) a RpcBytestream 
      // object here.
      //
      Unlock(RPC.Defs.Consts.FN_RmiFolderUnlock);

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Folder.Unlock");
    }



    //
    // AddMessage
    //

    public void AddMessage(Message message)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Folder.AddMessage");

      if (message == null) throw new ArgumentNullException();

      // ProcessMessages must operated on a list of messages, so 
      // turn 'message' into a single-element message list
      List<Message> messageList = new List<Message>();
      messageList.Add(message);

      // Adding one message goes through the same batch path, so the RPC carries a count of 1
      // followed by that message's ID.
      AddMessages(messageList);

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Folder.AddMessage");
    }



    //
    // AddMessages
    //

    public void AddMessages(List<Message> messages)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Folder.AddMessages");

      if (messages == null) throw new ArgumentNullException();

      // AddMessages and RemoveMessages differ only in the function ID they pass; the request
      // layout built by ProcessMessages is the same for both.
      ProcessMessages(messages, RPC.Defs.Consts.FN_RmiFolderAddMessages);

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Folder.AddMessages");
    }



    //
    // RemoveMessage
    //

    public void RemoveMessage(Message message)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Folder.RemoveMessage");

      if (message == null) throw new ArgumentNullException();

      // ProcessMessages must operated on a list of messages, so 
      // turn 'message' into a single-element message list
      List<Message> messageList = new List<Message>();
      messageList.Add(message);

      RemoveMessages(messageList);

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Folder.RemoveMessage");
    }



    //
    // RemoveMessages
    //

    public void RemoveMessages(List<Message> messages)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Folder.RemoveMessages");

      if (messages == null) throw new ArgumentNullException();

      ProcessMessages(messages, RPC.Defs.Consts.FN_RmiFolderRemoveMessages);

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Folder.RemoveMessages");
    }

    //
    // -------------------------------------------------------------
    // Properties
    // -------------------------------------------------------------
    //

    //
    // Name
    //

    public string Name
    {
      get
      {
        return RemoteName;
      }

      set
      {
        // A null name is rejected before the base-class setter is reached.
        if (value == null) throw new ArgumentNullException();

        RemoteName = value;
      }
    }



    //
    // VoicenameLengthInSeconds
    //

    public UInt16 VoicenameLengthInSeconds
    {
      get
      {
        return RemoteVoicenameLengthInSeconds;
      }
    }



    //
    // VoicenameLengthInMS
    //

    public UInt32 VoicenameLengthInMS
    {
      get
      {
        return RemoteVoicenameLengthInMS;
      }
    }



    //
    // VoicenameFilePathname
    //

    public string VoicenameFilePathname
    {
      get
      {
        return RemoteVoicenameFilePathname;
      }  
    }


    //
    // AdministratorInfo
    //

    public EntityInfo AdministratorInfo
    {
      get
      {
        return RemoteAdministratorInfo;
      }

      set
      {
        if (value == null) throw new ArgumentNullException();

        RemoteAdministratorInfo = value;
      }
    }



    //
    // DaysToKeepMessages
    //

    public UInt16 DaysToKeepMessages
    {
      get
      {
        return RemoteDaysToKeepMessages;
      }

      set
      {
        // No range check is made here; any UInt16 value, including 0, is handed to the base-class
        // setter.
        RemoteDaysToKeepMessages = value;
      }
    }



    //
    // Subfolders
    //

    public List<Folder> Subfolders
    {
      get
      {
        // Each read of this property makes fresh remote calls, one to create a subfolder bookmark
        // and then those made by GetAllRemoteItems, and it returns a newly built list rather than
        // a stored one.
        if (_log.IsDebugEnabled) _log.Debug("Entry method : Folder.Subfolders:get");

        // Create subfolder bookmark
        Bookmark bookmark = CreateBookmark(BookmarkType.Subfolder);

        // Create args stream
        RpcBytestream args = CreateEntityArgsStream();

        // Will need this for download and unpack
        //
        EntityFunc getFolder = new EntityFunc(delegate(RpcBytestream x) {
          // Each item in the reply becomes a Folder through the stream constructor and shares this
          // folder's session and RPC helper.
          return new Folder(x, Session, RPCHelper);
        });

        List<Folder> subfolders =
          RemoteSearchUtils.GetAllRemoteItems<Folder>(
                                          args,
                                          bookmark,
                                          RPC.Defs.Consts.FN_RmiFolderGetSubfolders,
                                          RPCHelper,
                                          getFolder, 
                                          "Error getting sub-folders");


        if (_log.IsDebugEnabled) _log.Debug("Exit method : Folder.Subfolders:get");

        return subfolders;
      }
    }



    //
    // Messages
    //

    public List<Message> Messages
    {
      get
      {
        // Follows the same steps as Subfolders, but with a message bookmark, the message-listing
        // function ID and a factory that builds Message objects.
        if (_log.IsDebugEnabled) _log.Debug("Entry method : Folder.Messages:get");

        // Create messages bookmark
        Bookmark bookmark = CreateBookmark(BookmarkType.Message);

        // Create args stream
        RpcBytestream args = CreateEntityArgsStream();

        // Will need this for download and unpack
        StreamUtils.Func<RpcBytestream, Message> getMessage = 
          new StreamUtils.Func<RpcBytestream, Message>(delegate(RpcBytestream x) {
          return new Message(x, Session, RPCHelper);
        });

        List<Message> messages =
          RemoteSearchUtils.GetAllRemoteItems<Message>(
                                          args,
                                          bookmark,
                                          RPC.Defs.Consts.FN_RmiFolderGetMessages,
                                          RPCHelper,
                                          getMessage, 
                                          "Error getting messages from folder");


        if (_log.IsDebugEnabled) _log.Debug("Exit method : Folder.Messages:get");

        return messages; 
      }
    }


    //
    // -------------------------------------------------------------
    // Protected and Private Methods
    // -------------------------------------------------------------
    //

    //
    // FunctionIDOfGetRemoteProperty
    //

    protected override ushort FunctionIDOfGetRemoteProperty()
    { 
      // Supplies the ID used for reading a remote property of the folder; the next override
      // supplies the ID for writing one.
      return RPC.Defs.Consts.FN_RmiFolderGetProp;
    }


    //
    // FunctionIDOfSetRemoteProperty
    //

    protected override ushort FunctionIDOfSetRemoteProperty()
    {
      return RPC.Defs.Consts.FN_RmiFolderPutProp;
    }


    //
    // ProcessMessages
    //

    private void ProcessMessages(List<Message> messages, ushort remoteFunctionID)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Folder.ProcessMessages");

      // A null list throws here, while an empty list passes and then returns below without any
      // remote call or error.
      if (messages == null) throw new ArgumentNullException();

      // Do nothing if 'messages' contains no messages
      if (messages.Count > 0)
      {
        // Create request message, then
        RpcBytestream request = CreateEntityArgsStream();

        // Put the message count into the outgoing parameters list.
        request.Write((short)messages.Count);

        // Put each messages ID into the outgoing parameters.
        // Verify that all message ID's are good while we're at it.
        foreach(Message message in messages)
        {
          // A null element throws before the RPC is made, so nothing is sent even though earlier
          // IDs were already written into the request. The count is written as a 16-bit signed
          // value, so it is meaningful only up to 32767 messages. For example, two messages
          // produce the entity args, then a short 2, then the two ID byte blocks.
          if (message == null) throw new ArgumentNullException();
          request.Write(message.ID.Bytes);
        }

        // Make RPC for this function
        RpcBytestream reply = RPCHelper.CallRemoteProcedure(remoteFunctionID, 
                                                            request);
        // As in Delete, a nonzero return value clears reply so that one check raises VmException.
        if (reply != null)
        {
          // Check the success/fail return value.
          short retVal = StreamUtils.GetReturnValueFrom(reply);
          if (retVal != 0)
          {
            reply = null;
          }
        }

        if (reply == null)
        {
          if (_log.IsWarnEnabled) _log.Warn("Error processing messages : " + 
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
          throw new VmException("Error processing messages");
        }
      }

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Folder.ProcessMessages");
    }

    /// <summary>
    /// Asks the server for a new bookmark over this folder's subfolders or messages and builds a
    /// Bookmark from the reply; throws VmException if the reply is null or the return value is
    /// nonzero.
    /// </summary>
    private Bookmark CreateBookmark(BookmarkType type)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Folder.CreateBookmark");

      Bookmark newBookmark = null;

      // Request layout after the entity args is a 2-byte type, 2-byte flags fixed at 0 and a
      // 4-byte start index fixed at 0, eight bytes in all.
      RpcBytestream request = CreateEntityArgsStream();

      // Bookmark type
      request.Write((UInt16)type);
      // Bookmark flags (zero; none yet defined)
      request.Write((UInt16)0);
      // Start index (zero; unused)
      request.Write((UInt32)0);

      RpcBytestream reply = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RmiFolderBookmarkInit, request);

      if (reply != null)
      {
        // Check the success/fail return value.
        Int16 retVal = StreamUtils.GetReturnValueFrom(reply);

        // Only a zero return value yields a bookmark; any other value drops to the failure check
        // below.
        if (retVal == 0)
        {
          newBookmark = new Bookmark(reply, Session, RPCHelper);
        }
        else
        {
          reply = null;
        }
      }

      if (reply == null)
      {
        if (_log.IsWarnEnabled) _log.Warn("Error creating bookmark : " + 
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
        throw new VmException("Error creating bookmark");
      }

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Folder.CreateBookmark");

      return newBookmark;
    }

    //
    // -------------------------------------------------------------
    // Private Data Members
    // -------------------------------------------------------------
    //

    private static Logger _log = LogManager.GetCurrentClassLogger();

  }
}
