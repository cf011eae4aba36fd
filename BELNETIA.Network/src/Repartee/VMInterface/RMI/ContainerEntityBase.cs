/**
 * ContainerEntityBase.cs                                                          
 * 
 * Provides common mechanics for AudibleGroup and Account.
 */

using System;
using System.Reflection;
using BELNETIA.Network.Repartee.RPC;
using NLog;

//******************************************************************************

namespace BELNETIA.Network.Repartee.VMInterface.RMI {
  //==============================================================================
  /**
   * Provides common mechanics for AudibleGroup and Account.
   */
  public abstract class ContainerEntityBase : EntityObjectBase {
    private static Logger _log = LogManager.GetCurrentClassLogger();

    // Error code returned when the entity is already locked
    private const short ERROR_ACQUIRED_LOCK = 15;

    // Remote property IDs
    private const ushort PROPERTY_NAME = 1;
    private const ushort PROPERTY_VOICENAMELENGTHINSECONDS = 2;
    private const ushort PROPERTY_VOICENAMELENGTHINMS = 3;
    private const ushort PROPERTY_VOICENAMEFILEPATHNAME = 4;
    private const ushort PROPERTY_ADMINISTRATORINFO = 5;
    private const ushort PROPERTY_FLAGS = 6;
    private const ushort PROPERTY_DAYSTOKEEPMESSAGES = 9;

    // Sizes of the string properties in bytes
    private const ushort NAME_MAX_SIZE = 30;
    /// <summary>
    /// The pathname read always requests this full size, whatever the real length of the path.
    /// </summary>
    private const ushort PATHNAME_MAX_SIZE = 256;

    /**
     * Constructor to insert into a local bytestream.
     *
     * @param   EntityInfo entityInfo           The entity handle for this object
     * @param   RmiSession session              The session associated with this object
     * @param   RpcHelper rpcHelper             The helper object for remote procedure calls
     */
    internal ContainerEntityBase(EntityInfo entityInfo, RmiSession session, RpcHelper rpcHelper) :
      base(entityInfo, session, rpcHelper) {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : ContainerEntityBase.ContainerEntityBase");

      if (_log.IsDebugEnabled) _log.Debug("Exit method : ContainerEntityBase.ContainerEntityBase");
    } // ContainerEntityBase()
    
    /**
     * Constructor to insert from a remote bytestream.
     *
     * @param   RpcBytestream containerStream   The bytestream containing the object
     * @param   RmiSession session              The session associated with this object
     * @param   RpcHelper rpcHelper             The helper object for remote procedure calls
     */
    internal ContainerEntityBase(RpcBytestream containerStream, RmiSession session, RpcHelper rpcHelper) :
      base(containerStream, session, rpcHelper) {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : ContainerEntityBase.ContainerEntityBase");

      if (_log.IsDebugEnabled) _log.Debug("Exit method : ContainerEntityBase.ContainerEntityBase");
    } // ContainerEntityBase()

    /**
     * Gets the ID of the remote function that reads a property.
     */
    protected abstract ushort FunctionIDOfGetRemoteProperty();

    /**
     * Gets the ID of the remote function that writes a property.
     */
    protected abstract ushort FunctionIDOfSetRemoteProperty();

    /**
     * Lock a remote entity on the VM server.
     *
     * @param remoteFunctionID The ID of the remote lock function.
     */
    protected void Lock(ushort remoteFunctionID)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : ContainerEntityBase.Lock");

      // The args start with this entity's handle; the remote function ID decides whether the call
      // locks.
      RpcBytestream args = CreateEntityArgsStream();
      RpcBytestream results = RPCHelper.CallRemoteProcedure(remoteFunctionID, args);

      if (results != null)
      {
        short errorcode = StreamUtils.GetReturnValueFrom(results);

        // A repeated lock on an object that already holds it returns normally, so callers cannot
        // tell it apart from a fresh lock.
        if (errorcode == ERROR_ACQUIRED_LOCK)
        {
          // Oops we already have an acquired lock - don't ever call Lock twice on the same object!!
          if (_log.IsWarnEnabled) _log.Warn("Attempt to lock a remote entity more than once");
        }
        else if (errorcode != 0)
        results = null;
      }

      // A null reply from the RPC call and a nonzero error code are both reported through this
      // same exception.
      if (results == null)
      {
        if (_log.IsWarnEnabled) _log.Warn("Error locking a remote entity : " + MethodBase.GetCurrentMethod().Name);
        throw new VmException("Error locking a remote entity");
      }

      if (_log.IsDebugEnabled) _log.Debug("Exit method : ContainerEntityBase.Lock");
    } // Lock()



    /**
     * Unlock a remote entity on the VM server.
     *
     * @param remoteFunctionID The ID of the remote unlock function.
     */
    protected void Unlock(ushort remoteFunctionID)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : ContainerEntityBase.Unlock");

      RpcBytestream args = CreateEntityArgsStream();
      RpcBytestream results = RPCHelper.CallRemoteProcedure(remoteFunctionID, args);

      if (results != null)
      {
        short errorcode = StreamUtils.GetReturnValueFrom(results);

        // Any nonzero code fails, including the already-locked code that Lock accepts.
        if (errorcode != 0)
        results = null;
      }

      if (results == null)
      {
        if (_log.IsWarnEnabled) _log.Warn("Error unlocking a remote entity : " + MethodBase.GetCurrentMethod().Name);
        throw new VmException("Error unlocking a remote entity");
      }

      if (_log.IsDebugEnabled) _log.Debug("Exit method : ContainerEntityBase.Unlock");
    } // Unlock()



    /**
     * Gets a property from a remote container like a BroadcastGroup or Account.
     *
     * @return The bytestream returned from the network.
     */
    private RpcBytestream GetRemoteProperty(ushort property,
      ushort propertyValueSizeInBytes, ushort remoteFunctionID)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : ContainerEntityBase.GetRemoteProperty");

      RpcBytestream args = CreateEntityArgsStream();

      // Order on the wire: entity handle, property ID, then the size of the buffer the server
      // should fill.
      args.Write(property);
      args.Write(propertyValueSizeInBytes);

      RpcBytestream results = RPCHelper.CallRemoteProcedure(remoteFunctionID, args);

      if (results != null)
      {
        short errorcode = StreamUtils.GetReturnValueFrom(results);

        // On success the returned stream is positioned just after the return value, so callers
        // read the property next.
        if (errorcode != 0)
        results = null;
      }

      if (results == null)
      {
        if (_log.IsWarnEnabled) _log.Warn("Error getting remote property from server : " + MethodBase.GetCurrentMethod().Name);
        throw new VmException("Error getting remote property from server");
      }

      if (_log.IsDebugEnabled) _log.Debug("Exit method : ContainerEntityBase.GetRemoteProperty");
      return results;
    } // GetRemoteProperty()



    /**
     * Sets a property in a remote container like BroadcastGroup or Account.
     *
     * @param property ID of the property to set.
     * @param data Array of data to be passed to the VM.
     */
    private void PutRemoteProperty(ushort property, byte[] data, ushort remoteFunctionID)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : ContainerEntityBase.PutRemoteProperty");

      if (data == null)
      {
        throw new ArgumentNullException();
      }

      RpcBytestream args = CreateEntityArgsStream();

      args.Write(property);
      // The length goes out as a ushort, so data longer than 65535 bytes gets a wrapped length
      // prefix.
      args.Write((ushort)data.Length);
      args.Write(data);

      RpcBytestream results = RPCHelper.CallRemoteProcedure(remoteFunctionID, args);

      if (results != null)
      {
        short errorcode = StreamUtils.GetReturnValueFrom(results);

        if (errorcode != 0)
        results = null;
      }

      if (results == null)
      {
        if (_log.IsWarnEnabled) _log.Warn("Error setting remote property on server : " + MethodBase.GetCurrentMethod().Name);
        throw new VmException("Error setting remote property on server");
      }

      if (_log.IsDebugEnabled) _log.Debug("Exit method : ContainerEntityBase.PutRemoteProperty");
    }



    /**
     * This property sets and gets the name of the broadcast group.
     * The name must be shorter than 30 characters.
     */
    protected string RemoteName
    {
      get
      {
        string name;
        RpcBytestream results = GetRemoteProperty(
        PROPERTY_NAME, NAME_MAX_SIZE,
        FunctionIDOfGetRemoteProperty());
        // Always consumes the full 30-byte field, so any padding after the text is decoded as part
        // of the string.
        results.Read(out name, NAME_MAX_SIZE, true);

        return name;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException();
        }

        // Allows at most 29 characters, leaving room in the 30-byte field for the terminator.
        if (value.Length >= NAME_MAX_SIZE)
        {
          throw new VmException("Group name is too long");
        }

        RpcBytestream args = new RpcBytestream();

        // Written without padding, so the length sent is the encoded string only, not the 30-byte
        // field.
        args.Write(value, true);

        PutRemoteProperty(PROPERTY_NAME,
        args.Bytes, FunctionIDOfSetRemoteProperty());
      }
    }



    /**
     * Set and get the voicename length in seconds.
     */
    protected ushort RemoteVoicenameLengthInSeconds
    {
      get
      {
        ushort seconds;
        RpcBytestream results = GetRemoteProperty(
        PROPERTY_VOICENAMELENGTHINSECONDS, sizeof(ushort), FunctionIDOfGetRemoteProperty());
        results.Read(out seconds);

        return seconds;
      }
      set
      {
        RpcBytestream args = new RpcBytestream();

        args.Write(value);

        PutRemoteProperty(PROPERTY_VOICENAMELENGTHINSECONDS, args.Bytes,
          FunctionIDOfSetRemoteProperty());
      }
    }



    /**
     * Set and get the voicename length in milliseconds.
     */
    protected uint RemoteVoicenameLengthInMS
    {
      get
      {
        uint ms;
        RpcBytestream results = GetRemoteProperty(
        PROPERTY_VOICENAMELENGTHINMS, sizeof(uint), FunctionIDOfGetRemoteProperty());
        results.Read(out ms);

        return ms;
      }
      set
      {
        RpcBytestream args = new RpcBytestream();

        args.Write(value);

        PutRemoteProperty(PROPERTY_VOICENAMELENGTHINMS, args.Bytes,
          FunctionIDOfSetRemoteProperty());
      }
    }



    /**
     * Set and get the pathname to the voicename wav/gsm file.
     */
    protected string RemoteVoicenameFilePathname
    {
      get
      {
        string pathname;
        RpcBytestream results = GetRemoteProperty(
        PROPERTY_VOICENAMEFILEPATHNAME, PATHNAME_MAX_SIZE,
        FunctionIDOfGetRemoteProperty());
        results.Read(out pathname, PATHNAME_MAX_SIZE, true);

        return pathname;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException();
        }

        RpcBytestream args = new RpcBytestream();

        // Unlike the name setter there is no length check; a path longer than 256 bytes is sent as
        // is.
        args.Write(value, true);

        PutRemoteProperty(PROPERTY_VOICENAMEFILEPATHNAME, args.Bytes,
        FunctionIDOfSetRemoteProperty());
      }
    }

    protected EntityInfo RemoteAdministratorInfo
    {
      get
      {
        // This instance is used only for its SizeInBytes, which tells the server how large a
        // buffer to fill.
        EntityInfo adminInfo = new EntityInfo(Session, RPCHelper);

        RpcBytestream results = GetRemoteProperty(
        PROPERTY_ADMINISTRATORINFO, (ushort)adminInfo.SizeInBytes, FunctionIDOfGetRemoteProperty());
        adminInfo = new EntityInfo(results, Session, RPCHelper);

        return adminInfo;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException();
        }

        RpcBytestream args = new RpcBytestream();

        args.Write(value.Bytes);

        PutRemoteProperty(PROPERTY_ADMINISTRATORINFO, args.Bytes,
        FunctionIDOfSetRemoteProperty());
      }
    }

    protected uint RemoteFlags
    {
      get
      {
        uint flags;
        RpcBytestream results = GetRemoteProperty(
        PROPERTY_FLAGS, sizeof (uint), FunctionIDOfGetRemoteProperty());
        results.Read(out flags);

        return flags;
      }
      set
      {
        RpcBytestream args = new RpcBytestream();

        args.Write(value);

        PutRemoteProperty(PROPERTY_FLAGS, args.Bytes,
          FunctionIDOfSetRemoteProperty());
      }
    }

    protected ushort RemoteDaysToKeepMessages
    {
      get
      {
        ushort days;
        RpcBytestream results = GetRemoteProperty(
        PROPERTY_DAYSTOKEEPMESSAGES, sizeof(ushort), FunctionIDOfGetRemoteProperty());
        results.Read(out days);

        return days;
      }
      set
      {
        RpcBytestream args = new RpcBytestream();

        args.Write(value);

        PutRemoteProperty(PROPERTY_DAYSTOKEEPMESSAGES, args.Bytes, 
          FunctionIDOfSetRemoteProperty());
      }
    }
  } // ContainerEntityBase

  //==============================================================================
} // Repartee.VMInterface.RMI
