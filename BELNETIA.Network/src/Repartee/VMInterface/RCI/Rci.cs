using System;
using System.Net;
using System.Collections.Generic;
using NLog;
using BELNETIA.Network.Repartee.RPC;
using static BELNETIA.Network.Repartee.VMInterface.Defs.Enums;



namespace BELNETIA.Network.Repartee.VMInterface.RCI
{   internal class Rci : RpcClientBase
  { 
    // The VmClient delegate instances that define the contract with the 
    // 'owning' VmClient instance (ie., the one that created this instance).
    private event VmClient.NewCallDelegate             _onNewCall;
    private event VmClient.StateChangeDelegate         _onStateChange;
    private event VmClient.CommandResultDelegate       _onCommandResult;
    private event VmClient.EndConnectionDelegate       _onConnectionEnded;

    private RciSession _session = null;

    //the call handles for current ongoing calls
    private List<int> _callHandles = new List<int>();

    internal Rci(string serverName, int serverPort) : base(serverName, serverPort) 
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Rci.Rci");

      if (serverName == null) throw new ArgumentNullException();

      // This case occurs when this class is created with throwam.dll and then
      // IEClient is used in a JS page.  The first (throwaway) instance fails on
      // initRpc because the connection has already been used by the second
      // instance and rpc therefore has a message handler.
      try
      {
        // Initialize the RPC interface.  This needs to be done after 
        // 'Serverport' has been set.
        InitRpc();
      }
      catch (Exception except)
      {
        // Dispose of ourself
        Dispose();
        throw new VmException("Error constructing Repartee voicemail object", except);
      }

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Rci.Rci");
    }

    internal Rci(IPAddress serverAddress, int serverPort) : base(serverAddress, serverPort) 
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Rci.Rci");

      if (serverAddress == null) throw new ArgumentNullException();

      // This case occurs when this class is created with throwam.dll and then
      // IEClient is used in a JS page.  The first (throwaway) instance fails on
      // initRpc because the connection has already been used by the second
      // instance and rpc therefore has a message handler.
      try
      {
        // Initialize the RPC interface.  This needs to be done after 
        // 'Serverport' has been set.
        InitRpc();
      }
      catch (Exception except)
      {
        // Dispose of ourself
        Dispose();
        throw new VmException("Error constructing Repartee voicemail object", except);
      }

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Rci.Rci");
    }


    //
    // -------------------------------------------------------------
    // Destructor and Dispose
    // ------------------------------------------------------------- 
    //

    protected override void Free(bool disposedByUser)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Rci.Free");

      if (RPCInstance != null)
      {
        // This handler must be removed before the session and handle list are cleared, so that a
        // late server message cannot reach fields that are already null.
        RPCInstance.OnServerMessage -= 
          new Rpc.ServerMessageDelegate(HandleServerMessage);
      }

      // SHould never occur.  This instance as well as this instance's parent
      // VoicemailRmi instance are assumed to only live when there is an active
      // connection.
      if (_session != null) 
      {
        if (_log.IsWarnEnabled) _log.Warn("RCI session still open during voicemail Free() : "
                              + System.Reflection.MethodBase.GetCurrentMethod().Name);

        CloseSession();

        _session = null;
      }

      // Any server message that arrives after this point would fail on the null list. That is why
      // the handler is detached first.
      _callHandles = null;

      base.Free(disposedByUser);

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Rci.Free");
    }

    //
    // -------------------------------------------------------------
    // Public/Internal Methods
    // -------------------------------------------------------------
    //

    //
    // InitRpc
    //

    private void InitRpc()
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Rci.InitRpc");

      RPCInstance.OnServerMessage += 
        new Rpc.ServerMessageDelegate(HandleServerMessage);

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Rci.InitRpc");
    }

    //
    // OpenSession
    //

    internal bool OpenSession(string id, string password)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Rci.OpenSession");

      if (id == null) throw new ArgumentNullException();
      if (password == null) throw new ArgumentNullException();

      // An existing session is closed before a new one is opened, so that only one RciSession is
      // ever held.
      if (_session != null)
      {
        // This state should not occur.  If it does, HandleServerMessage will 
        // make sure that a non-zero (success) login result is never put into 
        // the ReplyByUserAndPassword struct, and the code that created the 
        // login on this side left a path that allowed a subsequent attempt to 
        // login without closing the  old session.
        if (_log.IsWarnEnabled) _log.Warn("An attempt was made to open a new session " +
                             "without closing the old session : " + 
                  System.Reflection.MethodBase.GetCurrentMethod().Name);
        CloseSession();
      }

      // Let exceptions pass through on xception
      try
      {
        _session = new RciSession(id, password, RPCConnection);
      }
      catch(VmConnectionException e)
      {
        CloseSession();
        // Connection failures are rethrown as they are, so callers can tell them apart from other
        // login failures, which are wrapped in VmException.
        throw e;
      }
      catch(Exception e)
      {
        CloseSession();
        throw new VmException("Unable to open voicemail session", e);
      }

      if (_log.IsDebugEnabled) 
        _log.Debug("Exit method : Rci.OpenSession");  

      return true;
    }

    //
    // CloseSession
    //

    internal void CloseSession()
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Rci.CloseSession");

      if (_session != null)
      {
        _session.Dispose();
        _session = null;
      }

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Rci.CloseSession");
    }


    //
    // SetPromptPolicies
    //

    internal void SetPromptPolicies(bool sayNameOnRequestHold, 
                                    bool sayNameOnTransfer)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Rci.SetPromptPolicies");

      // Every call that forwards to _session requires an open session. Without one, _session is
      // null and the call throws.
      _session.SetPromptPolicies(sayNameOnRequestHold, 
                                          sayNameOnTransfer);

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Rci.SetPromptPolicies");
    }



    //
    // SetTransferDelay
    //

    internal void SetTransferDelay(Int16 delayInMs)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Rci.SetTransferDelay");

      _session.SetTransferDelay(delayInMs);

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Rci.SetTransferDelay");
    }


    //
    // GetVersion
    //

    internal bool GetVersion(VersionInfo clientVersion, 
                               out VersionInfo serverVersion)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Rci.GetVersion");

      bool success = _session.GetRciVersion(clientVersion, out serverVersion);

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Rci.GetVersion");

      return success;
    }


    //
    // GetDateAndTime
    //

    internal bool GetDateAndTime(ref DateTime dateTime)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Rci.GetDateAndTime");

      bool success = _session.GetDateAndTime(ref dateTime);

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Rci.GetDateAndTime");

      return success;
    }


    //
    // GetFirstLanguageName
    //

    internal void GetFirstLanguageName(out string languageShortName, 
                                       out string languageLongName)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Rci.GetFirstLanguageName");

      _session.GetFirstLanguageName(out languageShortName, out languageLongName);

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Rci.GetFirstLanguageName");
    }


    //
    // GetNextLanguageName
    //

    internal void GetNextLanguageName(out string languageShortName, 
                                      out string languageLongName)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Rci.GetNextLanguageName");

      _session.GetNextLanguageName(out languageShortName, out languageLongName);

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Rci.GetNextLanguageName");
    }

    //
    // -------------------------------------------------------------
    // Protected and Private Methods
    // -------------------------------------------------------------
    //

    //
    // HandleServerMessage
    //

    private void HandleServerMessage(UInt16 notificationID,
                                     UInt16 messageEvent,
                                     UInt16 wParam,
                                     Int32  lParam)
    {   
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Rci.HandleServerMessage");

      // Only notification ID 1 is handled. Any other notification ID is ignored without an error.
      if (notificationID == Defs.Consts.RCI_NOTIFICATION_ID)
      {
        // Handle each of the (re)defined WM_USER messages
        switch(messageEvent)
        {
          case Defs.Consts.RCI_STATE:
          {
            // For event 1025, lParam carries the call handle and wParam carries the new call
            // state.
            int callHandle = lParam;
            UInt16 state = wParam;

            if (_callHandles.Contains(callHandle))
            {
              // Perform this check before firing the new state, since 
              // scripting on that state may cause a DisposeCall if the
              // call is indeed 'done'.
              if (CallIsDone(state))
              {
                // Remove the call handle from the active call handle list
                _callHandles.Remove(callHandle);
              }

              FireOnStateChange(state, new Call(callHandle, _session, RPCHelper));
            }

            else if (state == Defs.Consts.BXS_A_NOTIFY_VIEWCALL) {
              HandleNewCall(callHandle);
            }
          }
          break;

          case Defs.Consts.RCI_CMD_RESULT:
          {
            // wParam packs two byte values: the low byte is the command code and the next byte is
            // the result. For example, 0x0305 gives command 5 and result 3.
            UInt16 commandCode = (UInt16)(wParam & 0x00000ff );
            UInt16 resultCode = (UInt16)((wParam & 0x000ff00)/256);
            int callHandle     = lParam;

            FireOnCommandResult((CommandCode)commandCode, (CommandResultCode)resultCode,
                              new Call(callHandle, _session, RPCHelper));
          }
          break;

          case Defs.Consts.RCI_SHUTDOWN:
          {
            FireOnConnectionEnded(ConnectionEndedReason.ServerShutdown);
          }
          break;

          case Defs.Consts.RCI_ENT_KILL:
          {
            FireOnConnectionEnded(ConnectionEndedReason.ReceivedKillMessage);
          }
          break;

          case Defs.Consts.RCI_NOTIFY_TIMEOUT:
          {
            FireOnConnectionEnded(ConnectionEndedReason.TimedOut);
          }
          break;

          default:
          {
            if (_log.IsWarnEnabled) _log.Warn("Received message from server with unknown event : "
                                + System.Convert.ToString(messageEvent) + " : " + 
                  System.Reflection.MethodBase.GetCurrentMethod().Name);
            // An event code not listed above throws back into the RPC layer that raised this
            // message.
            throw new VmException("VM interface received unknown message from server");
          }
        }//switch
      }

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Rci.HandleServerMessage");
    }

    //
    // CallIsDone
    //

    private bool CallIsDone(int state)
    {
      // Returns true when the state is one of the listed terminal states, so the handle can be
      // removed from tracking.
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Rci.CallIsDone");

      // These are the call states that indicate that a call is done
      UInt16[]  doneStates = 
      {
      190, 
      465, 
      490,
      500,
      550,
      600,
      9532,
      };

      bool callIsDone = false;

      foreach(UInt16 doneState in doneStates)
      {
        if (state == doneState)
        {
          callIsDone = true;
          break;
        }
      }// foreach

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Rci.CallIsDone");

      return callIsDone;
    }

    //
    // HandleNewCall
    // Private helper for HandleServerMessage
    // 
    // This gets the CallerInfo for the incoming call
    //
    // Note : It is assumed that the format for the server message includes
    // only the call handle.
    //

    private void HandleNewCall(int callHandle) 
    {
      // Fetches the caller details with remote function 205. The handle is recorded only after
      // that succeeds, so a failed lookup leaves the call untracked.
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Rci.HandleNewCall");

      try
      {
        // Create request args
        //
        RpcBytestream args = StreamUtils.CreateSessionArgsStream(_session);

        // Our only argument is the call handle.
        args.Write(callHandle);

        // Submit RPC    
        RpcBytestream reply = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RciCallGetInfo, args);

        // Check the return value.
        StreamUtils.GetReturnValueFrom(reply);

        CallerInfo callerInfo = new CallerInfo(reply, true);

        // Record the call handle for this incoming call.
        _callHandles.Add(callHandle);

        FireOnNewCall(new Call(callHandle, _session, RPCHelper), callerInfo);
      }

      catch(Exception e)
      {
        throw new VmException("Error handling incoming call", e);
      }

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Rci.HandleNewCall");
    }

    //
    // FireOnNewCall
    //

    private void FireOnNewCall(Call call, CallerInfo callerInfo)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Rci.FireOnNewCall");

      if (call == null) throw new ArgumentNullException();
      if (callerInfo == null) throw new ArgumentNullException();

      if (_onNewCall != null)
      {
        _onNewCall(call, callerInfo);
      }

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Rci.FireOnNewCall");
    }


    //
    // FireOnStateChange
    //

    private void FireOnStateChange(uint newState, Call call)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Rci.FireOnStateChange");

      if (call == null) throw new ArgumentNullException();

      if (_onStateChange != null)
      {
        _onStateChange(newState, call);
      }

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Rci.FireOnStateChange");
    }


    //
    // FireOnCommandResult
    //

    private void FireOnCommandResult(CommandCode command, 
                                     CommandResultCode result, Call call)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : Rci.FireOnCommandResult");

      if (call == null) throw new ArgumentNullException();

      if (_onCommandResult != null)
      {
        _onCommandResult(command, result, call);
      }

      if (_log.IsDebugEnabled) _log.Debug("Exit method : Rci.FireOnCommandResult");
    }


    //
    // FireOnConnectionEnded
    //

    private void FireOnConnectionEnded(ConnectionEndedReason reason)
    {
        if (_log.IsDebugEnabled) _log.Debug("Entry method : Rci.FireOnConnectionEnded");
      // This is the only event that can be raised without an open session.
      if (_onConnectionEnded != null)
        _onConnectionEnded(reason);

        if (_log.IsDebugEnabled) _log.Debug("Exit method : Rci.FireOnConnectionEnded");
    }

    //
    // -------------------------------------------------------------
    // Properties
    // -------------------------------------------------------------
    //

    //
    // CurrentGreetings
    //

    internal List<GreetingInfo> CurrentGreetings
    {
      get
      {
        // Returns null when no session is open, rather than throwing.
        if (SessionIsOpen)
          return _session.Greetings;
        else
          return null;
      }
    }

    //
    // CurrentUserPhoneNumber
    //

    internal string CurrentUserPhoneNumber
    {
      get
      {
        if (SessionIsOpen)
          return _session.UserPhoneNumber;
        else
          return null;
      }
    }

    //
    // SessionIsOpen
    //

    internal bool SessionIsOpen
    {
      get
      {
        bool sessionIsOpen = false;

        if (_session != null && _session.IsOpen)
        {
          sessionIsOpen = true;
        }

        return sessionIsOpen;
      }
    }


    //
    // -------------------------------------------------------------
    //  Events
    // -------------------------------------------------------------
    //

    //
    // OnNewCall
    //

    internal event VmClient.NewCallDelegate OnNewCall
    {
      add
      {
        _onNewCall += value;
      }

      remove
      {
        _onNewCall -= value;
      }
    }


    //
    // OnStateChange
    //

    internal event VmClient.StateChangeDelegate OnStateChange
    {
      add
      {
        _onStateChange += value;
      }

      remove
      {
        _onStateChange -= value;
      }
    }


    //
    // OnCommandResult
    //

    internal event VmClient.CommandResultDelegate OnCommandResult
    {
      add
      {
        _onCommandResult += value;
      }

      remove
      {
        _onCommandResult -= value;
      }
    }


    //
    // OnConnectionEnded
    //

    internal event VmClient.EndConnectionDelegate OnConnectionEnded
    {
      add
      {
        _onConnectionEnded += value;
      }

      remove
      {
        _onConnectionEnded -= value;
      }
    }

    //
    // -------------------------------------------------------------
    // Private Data Members
    // -------------------------------------------------------------
    //

    private static Logger _log = LogManager.GetCurrentClassLogger();
  }// end of class
}
