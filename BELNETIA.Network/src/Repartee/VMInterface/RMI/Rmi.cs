using System;
using System.Reflection;
using BELNETIA.Network.Repartee.RPC;

using NLog;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
  /// <summary>
  /// Handle client-side RMI.
  /// </summary>
  internal class Rmi : RpcClientBase
  {
    #region Private data

    /// <summary>
    /// The application logging instance.
    /// </summary>
    private static Logger _log = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Handle RMI session.
    /// </summary>
    private RmiSession _session;

    #endregion

    #region Notifications

    /// <summary>
    /// Delegate for MessageDeleted event.
    /// </summary>
    /// <remarks>
    /// Triggered when RMI server notifies us of "remote" message deletion.  Locally (via the client-side
    /// client object), the event is triggered off of message's StateChanged, of NewState Deleted.
    /// Normally, messages are deleted by moving them to deleted folder: in that case, the new message
    /// will be created in that folder, thus events (including this event) will be triggered for the
    /// new message.  In other words, "Move to deleted folder" causes two message events: MessageAdded, and MessageDeleted.
    /// For true message deletion, "update message" must be called with setting DELETED to true.
    /// </remarks>
    internal event VmClient.MessageDeletedDelegate OnMessageDeleted
    {
      // Every public event forwards to a private backing event, so only this class can raise or
      // inspect the handler list; the Fire methods below invoke the backing fields directly.
      add { _onMessageDeleted += value; }
      remove { _onMessageDeleted -= value; }
    }

    /// <summary>
    /// OnMessageDeleted implementation.
    /// </summary>
    private event VmClient.MessageDeletedDelegate _onMessageDeleted;

    /// <summary>
    /// Delegate for MessageAdded event.
    /// </summary>
    /// <remarks>
    /// Triggered when RMI server notifies us of remote message addition.  Locally, message may not
    /// actually be added into correct folder until user opens the folder: however, when and if user
    /// opens the folder, MessageAdded is not re-fired for the same message(s). 
    /// </remarks>
    internal event VmClient.MessageAddedDelegate OnMessageAdded
    {
      add { _onMessageAdded += value; }
      remove { _onMessageAdded -= value; }
    }

    /// <summary>
    /// OnMessageAdded implementation.
    /// </summary>
    private event VmClient.MessageAddedDelegate _onMessageAdded;

    /// <summary>
    /// Delegate for EntityDeleted event.
    /// </summary>
    /// <remarks>
    /// Occurs if server receives notification that one of our entities deleted on remote server (but not known
    /// in a local database). 
    /// </remarks>
    /// <param name="ID">The ID of the deleted entity.</param>
    internal event VmClient.EntityDeletedDelegate OnEntityDeleted
    {
      add { _onEntityDeleted += value; }
      remove { _onEntityDeleted -= value; }
    }

    /// <summary>
    /// OnEntityDeleted implementation.
    /// </summary>
    private event VmClient.EntityDeletedDelegate _onEntityDeleted;

    /// <summary>
    /// Delegate for EntityAdded event.
    /// </summary>
    /// <remarks>
    /// Occurs if server is notified of new entity on remote (not already present in a local database).
    /// </remarks>
    /// <param name="ID">The ID of the added entity.</param>
    internal event VmClient.EntityAddedDelegate OnEntityAdded
    {
      add { _onEntityAdded += value; }
      remove { _onEntityAdded -= value; }
    }

    /// <summary>
    /// OnEntityAdded implementation.
    /// </summary>
    private event VmClient.EntityAddedDelegate _onEntityAdded;

    /// <summary>
    /// Delegate for MessageModified event.
    /// </summary>
    /// <remarks>
    /// Looks like this event is triggered if user changes an attribute on a message remotely:
    /// a change in new or urgent flags, for instance, would result in this event.
    /// </remarks>
    /// <param name="ID">The object ID of the changed message.</param>
    internal event VmClient.MessageModifiedDelegate OnMessageModified
    {
      add { _onMessageModified += value; }
      remove { _onMessageModified -= value; }
    }

    /// <summary>
    /// OnMessageModified implementation.
    /// </summary>
    private event VmClient.MessageModifiedDelegate _onMessageModified;

    /// <summary>
    /// Delegate for EntityModified event.
    /// </summary>
    /// <remarks>
    /// Occurs if server notifies that properties of our entity were changed remotely.
    /// </remarks>
    /// <param name="ID">The ID of the changed entity.</param>
    internal event VmClient.EntityModifiedDelegate OnEntityModified
    {
      add { _onEntityModified += value; }
      remove { _onEntityModified -= value; }
    }

    /// <summary>
    /// OnEntityModified implementation.
    /// </summary>
    private event VmClient.EntityModifiedDelegate _onEntityModified;

    /// <summary>
    /// Delegate for RmiShutdown event.
    /// </summary>
    /// <remarks>
    /// Occurs if all RMI ports are shut down.  Therefore, no events would ever be fired after this one.
    /// However, notifications (fax notifications, for instance) would be served. 
    /// </remarks>
    /// <param name="ID">A zero, null, ObjectID.</param>
    internal event VmClient.RmiShutdownDelegate OnRmiShutdown
    {
      add { _onRmiShutdown += value; }
      remove { _onRmiShutdown -= value; }
    }

    /// <summary>
    /// OnRmiShutdown implementation.
    /// </summary>
    private event VmClient.RmiShutdownDelegate _onRmiShutdown;

    /// <summary>
    /// Delegate for RmiEntitySignIn event.
    /// </summary>
    /// <remarks>
    /// Occurs if an entity signed-in on RMI interface (perhaps even a local server, via a local RMI connection).
    /// Since, Repartee voicemail server doesn't distinguish between methods on which the same entity has
    /// signed in, "sign out" would result in notifications for both RmiEntitySignOut and RciEntitySignOut.
    /// </remarks>
    /// <param name="ID">The ID of the signed-in entity.</param>
    internal event VmClient.RmiEntitySignInDelegate OnRmiEntitySignIn
    {
      add { _onRmiEntitySignIn += value; }
      remove { _onRmiEntitySignIn -= value; }
    }

    /// <summary>
    /// OnRmiEntitySignIn implementation.
    /// </summary>
    private event VmClient.RmiEntitySignInDelegate _onRmiEntitySignIn;

    /// <summary>
    /// Delegate for RmiEntitySignOut event.
    /// </summary>
    /// <remarks>
    /// Occurs if an entity signs out an RMI interface (perhaps even locally, via local RMI interface).
    /// See notes on the RmiSignIn event.
    /// </remarks>
    /// <param name="ID">The ID of the signed-out entity.</param>
    internal event VmClient.RmiEntitySignOutDelegate OnRmiEntitySignOut
    {
      add { _onRmiEntitySignOut += value; }
      remove { _onRmiEntitySignOut -= value; }
    }

    /// <summary>
    /// OnRmiEntitySignOut implementation.
    /// </summary>
    private event VmClient.RmiEntitySignOutDelegate _onRmiEntitySignOut;

    /// <summary>
    /// Delegate for OnRciEntitySignIn event.
    /// </summary>
    /// <remarks>
    /// Occurs if an entity is signed-in on the client-only RCI interface.
    /// </remarks>
    /// <param name="ID">The entity signed in on RCI interface.</param>
    internal event VmClient.RciEntitySignInDelegate OnRciEntitySignIn
    {
      add { _onRciEntitySignIn += value; }
      remove { _onRciEntitySignIn -= value; }
    }

    /// <summary>
    /// OnRciEntitySignIn implementation.
    /// </summary>
    private event VmClient.RciEntitySignInDelegate _onRciEntitySignIn;

    /// <summary>
    /// Delegate for OnRciEntitySignOut event.
    /// </summary>
    /// <remarks>
    /// Occurs if an entity is signed-out on the client-only RCI interface.
    /// </remarks>
    /// <param name="ID">The ID of the signed-out entity.</param>
    internal event VmClient.RciEntitySignOutDelegate OnRciEntitySignOut
    {
      add { _onRciEntitySignOut += value; }
      remove { _onRciEntitySignOut -= value; }
    }

    /// <summary>
    /// OnRciEntitySignOut implementation.
    /// </summary>
    private event VmClient.RciEntitySignOutDelegate _onRciEntitySignOut;

    /// <summary>
    /// Delegate for OnEntityKill event.
    /// </summary>
    /// <remarks>
    /// Occurs if entity has been killed by the server while entity is signed-in.
    /// Note how, the EntityDeleted event would not occur here, since the server-side
    /// entity object still exists in the database.
    /// </remarks>
    /// <param name="ID">The killed entity ID.</param>
    internal event VmClient.EntityKillDelegate OnEntityKill
    {
      add { _onEntityKill += value; }
      remove { _onEntityKill -= value; }
    }

    /// <summary>
    /// OnEntityKill implementation.
    /// </summary>
    private event VmClient.EntityKillDelegate _onEntityKill;

    /// <summary>
    /// Delegate for OnNotifyTimeout event.
    /// </summary>
    /// <remarks>
    /// Occurs if the specified entity has not been notified for TRAY_TIMEOUT seconds. TRAY_TIMEOUT is
    /// a server-side constant defined in the Repartee's Tray.h include file.
    /// </remarks>
    /// <param name="ID">The entity ID for whom notification period has expired.</param>
    internal event VmClient.NotifyTimeoutDelegate OnNotifyTimeout
    {
      add { _onNotifyTimeout += value; }
      remove { _onNotifyTimeout -= value; }
    }

    /// <summary>
    /// OnNotifyTimeout implementation.
    /// </summary>
    private event VmClient.NotifyTimeoutDelegate _onNotifyTimeout;

    /// <summary>
    /// Delegate for OnFaxLibDeleted event.
    /// </summary>
    /// <remarks>
    /// Triggers when the remote server deletes a fax library entry that we have locally.
    /// </remarks>
    /// <param name="ID">The ID of the deleted fax library entry.</param>
    internal event VmClient.FaxLibDeletedDelegate OnFaxLibDeleted
    {
      add { _onFaxLibDeleted += value; }
      remove { _onFaxLibDeleted -= value; }
    }
    /// <summary>
    /// OnFaxLibDeleted implementation
    /// </summary>
    private event VmClient.FaxLibDeletedDelegate _onFaxLibDeleted;

    /// <summary>
    /// Delegate for OnFaxLibAdded event.
    /// </summary>
    /// <remarks>
    /// Triggers when a new entry is added onto the remote server, but the local server doesn't have it yet.
    /// </remarks>
    /// <param name="ID">The ID of the new fax library entry.</param>
    internal event VmClient.FaxLibAddedDelegate OnFaxLibAdded
    {
      add { _onFaxLibAdded += value; }
      remove { _onFaxLibAdded -= value; }
    }
    /// <summary>
    /// OnFaxLibAdded implementation
    /// </summary>
    private event VmClient.FaxLibAddedDelegate _onFaxLibAdded;

    /// <summary>
    /// Delegate for OnFaxLibModified event.
    /// </summary>
    /// <remarks>
    /// Triggers when a fax library entry is changed remotely.
    /// </remarks>
    /// <param name="ID">The ID of the modified fax library entry.</param>
    internal event VmClient.FaxLibModifiedDelegate OnFaxLibModified
    {
      add { _onFaxLibModified += value; }
      remove { _onFaxLibModified -= value; }
    }
    /// <summary>
    /// OnFaxLibModified implementation
    /// </summary>
    private event VmClient.FaxLibModifiedDelegate _onFaxLibModified;
    #endregion

    #region Object Init & Free

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="serverName">Repartee server's name.</param>
    /// <param name="serverPort">Repartee server's port.</param>
    /// <exception cref="T:System.ArgumentNullException" />
    /// <exception cref="VmException" />
    internal Rmi(string serverName, int serverPort)
      : base(serverName, serverPort)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.Rmi");

      // Sanity check
      if (serverName == null)
        throw new ArgumentNullException();

      // InitRpc subscribes this object to RPCInstance.OnServerMessage. If it fails, Dispose runs
      // Free, which unsubscribes and lets the base class release the connection, so a half-built
      // object does not stay attached to the RPC instance.
      try
      {
        InitRpc();
      }
      catch (Exception exc)
      {
        // Dispose must run before the throw: the caller never receives the instance, so nothing
        // else could ever release it.
        Dispose();
        throw new VmException("Error constructing Repartee voicemail object", exc);
      }

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.Rmi");
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="serverAddress">Repartee server's address.</param>
    /// <param name="serverPort">Repartee server's port.</param>
    /// <exception cref="T:System.ArgumentNullException" />
    /// <exception cref="VmException" />
    internal Rmi(System.Net.IPAddress serverAddress, int serverPort)
      : base(serverAddress, serverPort)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.Rmi");

      // Sanity check
      if (serverAddress == null)
        throw new ArgumentNullException();

      // Same cleanup rule as the name-based constructor: on any InitRpc failure, dispose first,
      // then rethrow wrapped in VmException.
      try
      {
        InitRpc();
      }
      catch (Exception exc)
      {
        Dispose();
        throw new VmException("Error constructing Repartee voicemail object", exc);
      }

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.Rmi");
    }

    /// <summary>
    /// Called by base class Dispose().
    /// </summary>
    /// <param name="disposedByUser">
    /// If true, Dipose() has been called by user's code. If false, 
    /// Dispose() has been invoked by destructor.
    /// </param>
    protected override void Free(bool disposedByUser)
    {
      // Order matters: unsubscribe from server messages first so no notification reaches a
      // half-freed object, then close the session, and only then let the base class free the RPC
      // instance and connection.
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.Free");

      // Free managed resources
      if (RPCInstance != null)
        RPCInstance.OnServerMessage -= HandleServerMessage;

      // An open session at this point means the owner never called CloseSession. It is still
      // closed here so the session is released before the base class frees the connection it was
      // opened on.
      if (_session != null)
      {
        if (_log.IsWarnEnabled)
          _log.Warn("RMI session still open during voicemail Free() : " + MethodBase.GetCurrentMethod().Name);
        // CloseSession already nulls _session; the following assignment is redundant but harmless.
        CloseSession();
        _session = null;
      }

      // RpcClientBase will free Rpc and Connection
      base.Free(disposedByUser);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.Free");
    }

    /// <summary>
    /// Initialize RPC object.
    /// </summary>
    private void InitRpc()
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.InitRpc");

      // Handle notifications
      RPCInstance.OnServerMessage += new Rpc.ServerMessageDelegate(HandleServerMessage);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.InitRpc");
    }
    #endregion

    #region Methods

    /// <summary>
    /// Open RMI session.
    /// </summary>
    /// <exception cref="VmException" />
    internal bool OpenSession(string id, string password)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.OpenSession");

      // Sanity check
      if (id == null)
        throw new ArgumentNullException();
      if (password == null)
        throw new ArgumentNullException();

      // Close existing session
      if (_session != null)
      {
        if (_log.IsWarnEnabled)
          _log.Warn("An attempt was made to open a new session without closing the old session : " + MethodBase.GetCurrentMethod().Name);

        CloseSession();
      }

      // Open VM(r) session
      try
      {
        // The session is created over RPCConnection, so it depends on the connection the base
        // class owns and must be closed before that connection is freed.
        _session = new RmiSession(id, password, RPCConnection);
      }
      catch (Exception exc)
      {
        // On failure _session is still null or still the old value cleared above, so this call
        // leaves the object with no session. The caller sees a VmException, never a false return.
        CloseSession();
        throw new VmException("Unable to open voicemail session", exc);
      }

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.OpenSession");

      // The method either returns true or throws; it never returns false.
      return true;
    }

    /// <summary>
    /// Close RMI session.
    /// </summary>
    internal void CloseSession()
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.CloseSession");

      // Close VM(r) session
      if (_session != null)
      {
        _session.Dispose();
        _session = null;
      }

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.CloseSession");
    }

    /// <summary>
    /// Determine voicemail server version.
    /// </summary>
    internal bool GetVersion(VersionInfo clientVersion, out VersionInfo serverVersion)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.GetVersion");

      // Sanity check
      if (clientVersion == null)
        throw new ArgumentNullException();

      // _session is not checked for null, so calling this before OpenSession, or after
      // CloseSession, fails with a NullReferenceException rather than a VmException.
      bool retVal = _session.GetRmiVersion(clientVersion, out serverVersion);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.GetVersion");

      return retVal;
    }

    /// <summary>
    /// Get server date and tim.
    /// </summary>
    /// <param name="dateTime">Server date and time.</param>
    /// <returns>True if operation was successful, otherwise false</returns>
    internal bool GetDateAndTime(ref DateTime dateTime)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.GetDateAndTime");

      // As with GetVersion, this needs an open session. dateTime is passed by ref, so its value
      // when the call fails depends on RmiSession.
      bool retVal = _session.GetDateAndTime(ref dateTime);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.GetDateAndTime");

      return retVal;
    }

    #endregion

    #region Notification Handler and Event Callbacks

    /// <summary>
    /// Handle notification.
    /// </summary>
    private void HandleServerMessage(UInt16 notificationID, UInt16 messageEvent, UInt16 wParam, Int32 lParam)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.HandleServerMessage");

      // Only notifications whose ID is 2 are dispatched; any other notification ID is ignored
      // without a log entry, so new server notification kinds need a branch here before any event
      // can fire.
      if (notificationID == Defs.Consts.RMI_NOTIFICATION_ID)
      {
        // Create ID object
        ObjectID ID = new ObjectID(wParam, (UInt32) lParam);

        // Each event code maps to one Fire method. Code 1031 is accepted but raises nothing, so it
        // does not reach the default branch and is not logged as unknown. Codes outside 1025 to
        // 1041 fall through to the warning and are otherwise dropped.
        switch (messageEvent)
        {
          // The ObjectID passed to every handler is built from wParam and lParam. lParam is cast
          // from Int32 to UInt32 unchecked, so a negative value arrives as its two's-complement
          // bit pattern, e.g. -1 becomes 4294967295.
          case Defs.Consts.RMI_MSG_DELETED:
            FireOnMessageDeleted(ID);
            break;
          case Defs.Consts.RMI_MSG_ADDED:
            FireOnMessageAdded(ID);
            break;
          case Defs.Consts.RMI_ENT_DELETED:
            FireOnEntityDeleted(ID);
            break;
          case Defs.Consts.RMI_ENT_ADDED:
            FireOnEntityAdded(ID);
            break;
          case Defs.Consts.RMI_MSG_MODIFIED:
            FireOnMessageModified(ID);
            break;
          case Defs.Consts.RMI_ENT_MODIFIED:
            FireOnEntityModified(ID);
            break;
          case Defs.Consts.RMI_PING:
            break;
          case Defs.Consts.RMI_SHUTDOWN:
            FireOnRmiShutdown(ID);
            break;
          case Defs.Consts.RMI_ENT_SIGNIN:
            FireOnRmiEntitySignIn(ID);
            break;
          case Defs.Consts.RMI_ENT_SIGNOUT:
            FireOnRmiEntitySignOut(ID);
            break;
          case Defs.Consts.RCI_ENT_SIGNIN:
            FireOnRciEntitySignIn(ID);
            break;
          case Defs.Consts.RCI_ENT_SIGNOUT:
            FireOnRciEntitySignOut(ID);
            break;
          case Defs.Consts.RMI_ENT_KILL:
            FireOnEntityKill(ID);
            break;
          case Defs.Consts.RMI_NOTIFY_TIMEOUT:
            FireOnNotifyTimeout(ID);
            break;
          case Defs.Consts.RMI_FAXLIB_DELETED:
            FireOnFaxLibDeleted(ID);
            break;
          case Defs.Consts.RMI_FAXLIB_ADDED:
            FireOnFaxLibAdded(ID);
            break;
          case Defs.Consts.RMI_FAXLIB_MODIFIED:
            FireOnFaxLibModified(ID);
            break;
          // An unknown code is only logged, never thrown, because this runs on the RPC
          // notification path and an exception here would surface in the RPC layer rather than in
          // the caller.
          default:
            if (_log.IsWarnEnabled)
              _log.Warn("Unknown message received from server : " + messageEvent + " : " + MethodBase.GetCurrentMethod().Name);
            break;
        }
      }

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.HandleServerMessage");
    }

    /// <summary>
    /// Handle RmiMessageDeleted
    /// </summary>
    private void FireOnMessageDeleted(ObjectID ID)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.FireOnMessageDeleted");

      // Sanity check
      if (ID == null)
        throw new ArgumentNullException();

      // Handle event
      if (_onMessageDeleted != null)
        _onMessageDeleted(ID);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.FireOnMessageDeleted");
    }

    /// <summary>
    /// Handle MessageAdded
    /// </summary>
    private void FireOnMessageAdded(ObjectID ID)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.FireOnMessageAdded");

      // Sanity check
      if (ID == null)
        throw new ArgumentNullException();

      // Handle event
      if (_onMessageAdded != null)
        _onMessageAdded(ID);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.FireOnMessageAdded");
    }

    /// <summary>
    /// Handle RmiEntityDeleted
    /// </summary>
    private void FireOnEntityDeleted(ObjectID ID)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.FireOnEntityDeleted");

      // Sanity check
      if (ID == null)
        throw new ArgumentNullException();

      // Handle event
      if (_onEntityDeleted != null)
        _onEntityDeleted(ID);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.FireOnEntityDeleted");
    }

    /// <summary>
    /// Handle RmiEntityAdded
    /// </summary>
    private void FireOnEntityAdded(ObjectID ID)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.FireOnEntityAdded");

      // Sanity check
      if (ID == null)
        throw new ArgumentNullException();

      // Handle event
      if (_onEntityAdded != null)
        _onEntityAdded(ID);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.FireOnEntityAdded");
    }

    /// <summary>
    /// Handle RmiMessageModified
    /// </summary>
    private void FireOnMessageModified(ObjectID ID)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.FireOnMessageModified");

      // Sanity check
      if (ID == null)
        throw new ArgumentNullException();

      // Handle event
      if (_onMessageModified != null)
        _onMessageModified(ID);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.FireOnMessageModified");
    }

    /// <summary>
    /// Handle RmiEntityModified
    /// </summary>
    private void FireOnEntityModified(ObjectID ID)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.FireOnEntityModified");

      // Sanity check
      if (ID == null)
        throw new ArgumentNullException();

      // Handle event
      if (_onEntityModified != null)
        _onEntityModified(ID);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.FireOnEntityModified");
    }

    /// <summary>
    /// Handle RmiShutdown
    /// </summary>
    private void FireOnRmiShutdown(ObjectID ID)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.FireOnRmiShutdown");

      // Sanity check
      if (ID == null)
        throw new ArgumentNullException();

      // Handle event
      if (_onRmiShutdown != null)
        _onRmiShutdown(ID);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.FireOnRmiShutdown");
    }

    /// <summary>
    /// Handle RmiEntitySignIn
    /// </summary>
    private void FireOnRmiEntitySignIn(ObjectID ID)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.FireOnRmiEntitySignIn");

      // Sanity check
      if (ID == null)
        throw new ArgumentNullException();

      // Handle event
      if (_onRmiEntitySignIn != null)
        _onRmiEntitySignIn(ID);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.FireOnRmiEntitySignIn");
    }

    /// <summary>
    /// Handle RmiEntitySignOut
    /// </summary>
    private void FireOnRmiEntitySignOut(ObjectID ID)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.FireOnRmiEntitySignOut");

      // Sanity check
      if (ID == null)
        throw new ArgumentNullException();

      // Handle event
      if (_onRmiEntitySignOut != null)
        _onRmiEntitySignOut(ID);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.FireOnRmiEntitySignOut");
    }

    /// <summary>
    /// Handle RciEntitySignIn
    /// </summary>
    private void FireOnRciEntitySignIn(ObjectID ID)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.FireOnRciEntitySignIn");

      // Sanity check
      if (ID == null)
        throw new ArgumentNullException();

      // Handle event
      if (_onRciEntitySignIn != null)
        _onRciEntitySignIn(ID);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.FireOnRciEntitySignIn");
    }

    /// <summary>
    /// Handle RciEntitySignOut
    /// </summary>
    private void FireOnRciEntitySignOut(ObjectID ID)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.FireOnRciEntitySignOut");

      // Sanity check
      if (ID == null)
        throw new ArgumentNullException();

      // Handle event
      if (_onRciEntitySignOut != null)
        _onRciEntitySignOut(ID);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.FireOnRciEntitySignOut");
    }

    /// <summary>
    /// Handle RmiEntityKill
    /// </summary>
    private void FireOnEntityKill(ObjectID ID)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.FireOnEntityKill");

      // Sanity check
      if (ID == null)
        throw new ArgumentNullException();

      // Handle event
      if (_onEntityKill != null)
        _onEntityKill(ID);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.FireOnEntityKill");
    }

    /// <summary>
    /// Handle RmiNotifyTimeout
    /// </summary>
    private void FireOnNotifyTimeout(ObjectID ID)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.FireOnNotifyTimeout");

      // Sanity check
      if (ID == null)
        throw new ArgumentNullException();

      // Handle event
      if (_onNotifyTimeout != null)
        _onNotifyTimeout(ID);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.FireOnNotifyTimeout");
    }

    /// <summary>
    /// Handle RmiFaxLibDeleted
    /// </summary>
    private void FireOnFaxLibDeleted(ObjectID ID)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.FireOnFaxLibDeleted");

      // Sanity check
      if (ID == null)
        throw new ArgumentNullException();

      // Handle event
      if (_onFaxLibDeleted != null)
        _onFaxLibDeleted(ID);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.FireOnFaxLibDeleted");
    }

    /// <summary>
    /// Handle RmiFaxLibAdded
    /// </summary>
    private void FireOnFaxLibAdded(ObjectID ID)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.FireOnFaxLibAdded");

      // Sanity check
      if (ID == null)
        throw new ArgumentNullException();

      // Handle event
      if (_onFaxLibAdded != null)
        _onFaxLibAdded(ID);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.FireOnFaxLibAdded");
    }

    /// <summary>
    /// Handle RmiFaxLibModified
    /// </summary>
    private void FireOnFaxLibModified(ObjectID ID)
    {
      if (_log.IsDebugEnabled)
        _log.Debug("Entry method : Rmi.FireOnFaxLibModified");

      // Sanity check
      if (ID == null)
        throw new ArgumentNullException();

      // Handle event
      if (_onFaxLibModified != null)
        _onFaxLibModified(ID);

      if (_log.IsDebugEnabled)
        _log.Debug("Exit method : Rmi.FireOnFaxLibModified");
    }
    #endregion

    #region Accessors/Mutators

    /// <summary>
    /// Return internal RMI session.
    /// </summary>
    internal RmiSession CurrentSession
    {
      get
      {
        // This may be null when no session is open; callers must check before use.
        return _session;
      }
    }

    #endregion
  }
}
