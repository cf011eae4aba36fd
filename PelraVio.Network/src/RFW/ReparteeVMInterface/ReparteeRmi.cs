namespace PelraVio.Network.RFW.ReparteeVMInterface
{
   using System;
   using System.Collections.Generic;

   using NLog;

   using PelraVio.Network.Common;
   using PelraVio.Network.RFW.ReparteeRPC;

   /// <summary>
   /// <para>Provides the base functionality needed to access 
   /// Repartee voicemail functionality via the RPC library.</para>
   /// </summary>
   /// <remarks>
   /// <para>Once the basic RPC connection has been created to the server,
   /// and the connection opened, the RMI connection then needs to be created,
   /// using the base RPC service connection.</para>
   /// 
   /// <para>Note that any return values from the Repartee voicemail (enum types)
   /// are *not* checked for validity within range checking, as this allows for
   /// easy extensibility of the voicemail without changing this interface. So
   /// if the user tries to pass in an illegal value, the onus falls upon the
   /// voicemail to return an appropriate error code.</para>
   /// </remarks>
   internal class ReparteeRmi : ReparteeVmRpcClient
   {
      // Private variables
      private static Logger _log = LogManager.GetCurrentClassLogger();  // Logger
      /// <summary>
      /// Null until OpenSession succeeds and again after CloseSession. The listing and message
      /// methods below use it without a check, so they must only be called while a session is open.
      /// </summary>
      private ReparteeRmiSession _session;                              // Repartee RMI session link

      /// <summary>
      /// DNS name constructor.
      /// </summary>
      /// <exception cref="ArgumentNullException">If a null reference is passed in as a parameter</exception>
      /// <exception cref="ReparteeVmException">If the voicemail object could not be constructed</exception>
      public ReparteeRmi(string serverName, int serverPort)
         : base(serverName, serverPort)
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }

         // Validate parameters
         if (serverName == null)
         {
            // This check runs after the base constructor has already been given serverName.
            throw new System.ArgumentNullException();
         }

         // Initialise
         try
         {
            // Initialise the RPC service for voicemail Rpc messages
            InitRpc();
         }
         catch (Exception ex)
         {
            // Tidy up and throw an Rfw exception
            Dispose();
            // A constructor that throws hands no object back, so the caller could never dispose
            // it. Disposing here removes the server message handler and frees what the base has
            // set up.
            throw new ReparteeVmException("Error constructing Repartee voicemail object", ex);
         }

         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
      }


      /// <summary>
      /// An IP address constructor.
      /// </summary>
      /// <exception cref="ArgumentNullException">If a null reference is passed in as a parameter</exception>
      /// <exception cref="ReparteeVmException">If the voicemail object could not be constructed</exception>
      public ReparteeRmi(System.Net.IPAddress serverAddress, int serverPort)
         : base(serverAddress, serverPort)
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }

         // Validate parameters
         if (serverAddress == null)
         {
            throw new System.ArgumentNullException();
         }

         // Initialise
         try
         {
            // Initialise the RPC service for voicemail Rpc messages
            InitRpc();
         }
         catch (Exception ex)
         {
            // Tidy up and throw an Rfw exception
            Dispose();
            // This is the same cleanup as the DNS name constructor. Dispose runs before the throw
            // because the caller gets no reference to dispose.
            throw new ReparteeVmException("Error constructing Repartee voicemail object", ex);
         }

         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
      }


      /// <summary>
      /// Initialises the RPC connection by registering the server message handler
      /// </summary>
      private void InitRpc()
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }

         // Add server message event handler callback
         Rpc.OnServerMessage += HandleServerMessage;

         // The subscription above keeps this object reachable from Rpc for as long as Rpc lives,
         // which is why Free removes it.
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
      }


      /// <summary>
      /// Tidy up resources
      /// </summary>
      /// <param name="disposedByUser">Whether the dispose was called by the client or not</param>
      protected override void Free(bool disposedByUser)
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }

         // Remove server message event handler callback
         if (Rpc != null)
         {
            // The handler is removed first so no server notification reaches HandleServerMessage
            // while the session and base connection are torn down. Rpc is checked for null because
            // Free also runs from the constructors' failure path.
            Rpc.OnServerMessage -= HandleServerMessage;
         }

         // The session is built on the base RPC connection, so it is closed here, before base.Free
         // below releases that connection.
         if (_session != null)
         {
            if (_log.IsWarnEnabled)
            {
               _log.Warn("RMI session still open during voicemail Free() : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            // Close RMI session
            CloseSession();
         }

         // Call base clase free logic
         base.Free(disposedByUser);

         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
      }

      #region External methods


      /// <summary>
      /// Opens an RMI session to the Repartee voicemail.
      /// </summary>
      /// <param name="id">The voicemail user ID to logon with</param>
      /// <param name="password">The password for the voicemail user ID</param>
      /// <exception cref="ArgumentNullException">If a null reference is passed in as a parameter</exception>
      /// <exception cref="ReparteeVmException">If any other error occurs</exception>
      /// <returns>True if successful, an exception is thrown otherwise with the error code indicating the error</returns>
      public bool OpenSession(string id, string password)
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }

         // Validate parameters
         if (id == null)
         {
            throw new ArgumentNullException();
         }
         if (password == null)
         {
            throw new ArgumentNullException();
         }

         // Only one session is kept. Opening a new one closes the old one first rather than
         // failing.
         if (_session != null)
         {
            if (_log.IsWarnEnabled)
            {
               _log.Warn("An attempt was made to open a new session without closing the old session : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            CloseSession();
         }

         try
         {
            // Open session
            _session = new ReparteeRmiSession(id, password, RpcConnection);
         }
         catch (Exception ex)
         {
            // On failure the object is left with no open session, so a later OpenSession starts
            // without an old one.
            CloseSession();
            throw new ReparteeVmException("Unable to open voicemail session", ex);
         }

         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
         // This is always true, because every failure is reported by exception instead.
         return true;
      }


      /// <summary>
      /// Closes the RMI session to the Repartee voicemail.
      /// </summary>
      public void CloseSession()
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }

         // With no open session this does nothing, so it can be called more than once, including
         // from Free.
         if (_session != null)
         {
            _session.Dispose();
            _session = null;
         }

         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
      }


      /// <summary>
      /// Gets details of the Repartee voicemail groups to which the voicemail user ID
      /// belongs.
      /// </summary>
      /// <returns>Group details</returns>
      /// <exception cref="ReparteeVmException">If any error occurs</exception>
      public List<RmiGroup> GetCurrentUsersGroups()
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }

         // This needs an open session. With none, _session is null and this line throws before
         // anything is sent to the server.
         List<RmiGroup> groups = _session.GetCurrentUsersGroups();

         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
         return groups;
      }


      /// <summary>
      /// Gets details of all the Repartee voicemail groups
      /// </summary>
      /// <returns>List of group details</returns>
      /// <exception cref="ReparteeVmException">If any other error occurs</exception>
      public List<RmiGroup> GetAllGroups()
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }

         List<RmiGroup> groups = _session.GetAllGroups();

         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
         return groups;
      }


      /// <summary>
      /// Gets details of all the Repartee voicemail subscribers
      /// </summary>
      /// <returns>List of subscribers</returns>
      /// <exception cref="ReparteeVmException">If any other error occurs</exception>
      public List<RmiSubscriber> GetAllSubscribers()
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }

         List<RmiSubscriber> subscribers = _session.GetAllSubscribers();

         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
         return subscribers;
      }


      /// <summary>
      /// Gets details of all the Repartee voicemail guest users
      /// </summary>
      /// <returns>List of guest users</returns>
      /// <exception cref="ReparteeVmException">If any other error occurs</exception>
      public List<RmiGuest> GetAllGuests()
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }

         List<RmiGuest> guests = _session.GetAllGuests();

         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
         return guests;
      }
      
     
	   
      /// <summary>
      /// Deletes the specified message
      /// </summary>
      /// <param name="rawData">An .Net byte array holding raw data sent by the server</param>
      /// <exception cref="ReparteeVmException">If any error occurs</exception>
      /// <returns>0 If successful, otherwise the error code returned by the server</returns>
      public int MsgDelete(byte[] rawData)
      {
         // The message methods pass the server's status through unchanged. A nonzero result is
         // returned, not thrown, so callers must check it.
         return _session.MsgDelete(rawData);
      }




      /// <summary>
      /// Gets details of the first message in a mailbox
      /// </summary>
      /// <param name="bs">The stream containing the returned message details, if successful</param>
      /// <exception cref="ReparteeVmException">If any error occurs</exception>
      /// <returns>0 If successful, otherwise the error code returned by the server</returns>
      public int MsgFirst(out RpcBytestream bs)
      {
         return _session.MsgFirst(out bs);
      }




      /// <summary>
      /// Gets the details of a specified message
      /// </summary>
      /// <param name="rawData1">An .Net byte array holding raw data sent by the server</param>
      /// <param name="rawData2">An .Net byte array holding raw data sent by the server</param>
      /// <param name="bs">The stream containing the returned message details, if successful</param>
      /// <exception cref="ReparteeVmException">If any error occurs</exception>
      /// <returns>0 If successful, otherwise the error code returned by the server</returns>
      public int MsgGet(byte[] rawData1, byte[] rawData2, out RpcBytestream bs)
      {
         return _session.MsgGet(rawData1, rawData2, out bs);
      }




      /// <summary>
      /// Requests the count of messages in a mailbox
      /// </summary>
      /// <param name="count">The total message count, if successful</param>
      /// <exception cref="ReparteeVmException">If any error occurs</exception>
      /// <returns>0 If successful, otherwise the error code returned by the server</returns>
      public int MsgGetCount(out short count)
      {
         return _session.MsgGetCount(out count);
      }




      /// <summary>
      /// Locks the specified message in its mailbox
      /// </summary>
      /// <param name="rawData">An .Net byte array holding raw data sent by the server</param>
      /// <exception cref="ReparteeVmException">If any error occurs</exception>
      /// <returns>0 If successful, otherwise the error code returned by the server</returns>
      public int MsgLock(byte[] rawData)
      {
         return _session.MsgLock(rawData);
      }




      /// <summary>
      /// Gets the details of the next message in a mailbox
      /// </summary>
      /// <param name="bs">The stream containing the returned message details, if successful</param>
      /// <exception cref="ReparteeVmException">If any error occurs</exception>
      /// <returns>0 If successful, otherwise the error code returned by the server</returns>
      public int MsgNext(out RpcBytestream bs)
      {
         return _session.MsgNext(out bs);
      }




      /// <summary>
      /// Adds a message to the mailbox of a voicemail user ID
      /// </summary>
      /// <param name="rawData">An .Net byte array holding raw data sent by the server</param>
      /// <exception cref="ReparteeVmException">If any error occurs</exception>
      /// <returns>0 If successful, otherwise the error code returned by the server</returns>
      public int MsgPut(byte[] rawData)
      {
         return _session.MsgPut(rawData);
      }




      /// <summary>
      /// Unlocks the specified message in its mailbox
      /// </summary>
      /// <param name="rawData">An .Net byte array holding raw data sent by the server</param>
      /// <exception cref="ReparteeVmException">If any error occurs</exception>
      /// <returns>0 If successful, otherwise the error code returned by the server</returns>
      public int MsgUnlock(byte[] rawData)
      {
         return _session.MsgUnlock(rawData);
      }


      /// <summary>
      /// MailObjectChange event
      /// </summary>
      public event ReparteeVm.MailObjectChangeDelegate OnMailObjectChange
      {
         // The public event only adds and removes handlers. Raising it goes through the private
         // backing event in FireOnMailObjectChange.
         add { _onMailObjectChange += value; }
         remove { _onMailObjectChange -= value; }
      }
      private event ReparteeVm.MailObjectChangeDelegate _onMailObjectChange;

      #endregion

      #region Private methods

      /// <summary>
      /// Called when the OnMailObjectChange event fires
      /// </summary>
      private void FireOnMailObjectChange()
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }

         // The event is null when no handler is attached, and invoking it then would throw.
         if (_onMailObjectChange != null)
         {
            // Handlers run synchronously on the thread that called HandleServerMessage. An
            // exception from a handler propagates back into that call.
            _onMailObjectChange();
         }

         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
      }


      /// <summary>
      /// Called when a notification is received
      /// </summary>
      /// <param name="notificationId">The notification type</param>
      /// <param name="messageEvent">The message event</param>
      /// <param name="messageType">The message type</param>
      /// <param name="messageId">The message ID</param>
      private void HandleServerMessage(ushort notificationId, ushort messageEvent, ushort messageType, int messageId)
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }

         // Only notification 2 with message event 1037 is acted on. Every other combination is
         // ignored, and messageType and messageId are not used.
         if (notificationId == Defs.Consts.RMI_NOTIFICATION_ID)
         {
            switch (messageEvent)
            {
               case 1037:
                  // Send the notification the OnMailObjectChange listener
                  FireOnMailObjectChange();
                  break;
            }
         }

         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
      }
      #endregion

   }
}
