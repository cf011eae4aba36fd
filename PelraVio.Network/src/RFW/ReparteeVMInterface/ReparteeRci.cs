using System;
using System.Collections.Generic;
using System.Reflection;
using NLog;
using PelraVio.Network.RFW.ReparteeRPC;
using PelraVio.Network.RFW.ReparteeVMInterface.Defs;

namespace PelraVio.Network.RFW.ReparteeVMInterface
{
    /// <summary>
    /// Provides methods to connect to the Repartee Message Manager Server.
    /// </summary>
    public class ReparteeRci : ReparteeVmRpcClient
    {
        #region Private members
        private static Logger _log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Keeps track of the Repartee call handles associated with calls that we've received.
        /// </summary>
        private List<Int32> _callHandles = new List<Int32>();

        /// <summary>
        /// Holds a VM session.
        /// </summary>
        private ReparteeRciSession _session;

        /// <summary>
        /// Subscribers are stored in these private events, and the public events only forward add
        /// and remove to them.
        /// </summary>
        private event ReparteeVm.NewCallDelegate _onNewCall;

        private event ReparteeVm.StateChangeDelegate _onStateChange;

        private event ReparteeVm.CommandResultDelegate _onCommandResult;

        private event ReparteeVm.EndConnectionDelegate _onConnectionEnded;
        #endregion

        #region Public members
        /// <summary>
        /// Gets the current greetings defined for the voicemail specified by the ID used to open the session.
        /// Will be null if there is no current session.
        /// </summary>
        public List<ReparteeGreetingInfo> CurrentGreetings
        {
            get
            {
                // Null means no open session, which is distinct from an open session with an empty
                // greeting list.
                if (this.SessionIsOpen)
                {
                    return _session.Greetings;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the phone number associated with the ID used to open the session.
        /// Valid if the ReparteeVm instance is configured for per-recipient message delivery.
        /// Will be null if there is no current open session.
        /// </summary>
        public string CurrentUserPhoneNumber
        {
            get
            {
                // Returns null when no session is open, even if a session object still exists.
                if (this.SessionIsOpen)
                {
                    return _session.UserPhoneNumber;
                }

                return null;
            }
        }

        /// <summary>
        /// Occurs when the current session receives a new call.
        /// </summary>
        public event ReparteeVm.NewCallDelegate OnNewCall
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

        /// <summary>
        /// Occurs when the state of a call has changed.
        /// </summary>
        public event ReparteeVm.StateChangeDelegate OnStateChange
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

        /// <summary>
        /// Occurs when the result for a sent call command has been received.
        /// </summary>
        public event ReparteeVm.CommandResultDelegate OnCommandResult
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

        /// <summary>
        /// Occurs when the VM server has stopped servicing this RPC connection.
        /// </summary>
        public event ReparteeVm.EndConnectionDelegate OnConnectionEnded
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

        /// <summary>
        /// Gets the status of the current ID session.
        /// </summary>
        public bool SessionIsOpen
        {
            get
            {
                bool retVal = false;

                // A session object can exist and still not be open, so both conditions are needed.
                if ((_session != null) && (_session.IsOpen))
                {
                    retVal = true;
                }

                return retVal;
            }
        }

        #endregion


        /// <summary>
        /// Initializes a new instance of the ReparteeRci class and connects to the RPC server.
        /// </summary>
        /// <param name="serverName">The name or IP address of the RPC server.</param>
        /// <param name="serverPort">The port to connect to.</param>
        /// <exception cref="PelraVio.Network.RFW.ReparteeVMInterface.ReparteeVmConnectionException">
        /// Thrown if no connection could be established.
        /// </exception>
        /// <exception cref="ReparteeVmException">
        /// Thrown if another general voicemail error occurs.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown if serverName is null.
        /// </exception>
        public ReparteeRci(string serverName, int serverPort)
            : base(serverName, serverPort)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            // This check runs only after the base constructor has already been given serverName.
            if (serverName == null)
            {
                throw new ArgumentNullException();

            }

            try
            {
                this.InitRpc();

            }
            catch (Exception e)
            {
                // If a constructor throws, the caller never receives the object and cannot dispose
                // it, so it is disposed here before the wrapped exception leaves.
                this.Dispose();
                throw new ReparteeVmException("Error constructing Repartee voicemail object", e);
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Initializes a new instance of the ReparteeRci class and connects to the RPC server.
        /// </summary>
        /// <param name="serverAddress">The IP address of the RPC server.</param>
        /// <param name="serverPort">The port to connect to.</param>
        /// <exception cref="PelraVio.Network.RFW.ReparteeVMInterface.ReparteeVmConnectionException">
        /// Thrown if no connection could be established.
        /// </exception>
        /// <exception cref="ReparteeVmException">
        /// Thrown if another general voicemail error occurs.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown if serverAddress is null.
        /// </exception>
        public ReparteeRci(System.Net.IPAddress serverAddress, int serverPort)
            : base(serverAddress, serverPort)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            // This check runs only after the base constructor has already been given
            // serverAddress.
            if (serverAddress == null)
            {
                throw new ArgumentNullException();

            }

            try
            {
                this.InitRpc();

            }
            catch (Exception e)
            {
                // If a constructor throws, the caller never receives the object and cannot dispose
                // it, so it is disposed here before the wrapped exception leaves.
                this.Dispose();
                throw new ReparteeVmException("Error constructing Repartee voicemail object", e);
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Initializes the RPC framework that this object uses to communicate with the server.
        /// </summary>
        /// <exception cref="ReparteeRpcException">
        /// An exception of this type occurs if the underlying RPC initialization encountered an error.
        /// </exception>
        private void InitRpc()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            // This is paired with the unsubscribe in Free. It runs after the base constructor has
            // finished.
            Rpc.OnServerMessage += HandleServerMessage;

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Cleans up for garbage collection.
        /// </summary>
        protected override void Free(bool disposedByUser)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            if (Rpc != null)
            {
                // Unsubscribing first stops server messages from reaching this object while it is
                // being torn down.
                Rpc.OnServerMessage -= HandleServerMessage;

            }

            if (_session != null)
            {
                if (_log.IsWarnEnabled)
                {
                    _log.Warn("RCI session still open during voicemail Free() : " + MethodBase.GetCurrentMethod().Name);
                }

                // The session was opened on this object's RpcConnection, so it is closed before
                // base.Free releases the base.
                this.CloseSession();

            }

            base.Free(disposedByUser);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Opens a new session.  If a session is currently open, it will be closed and a new session will be opened.
        /// </summary>
        /// <param name="id">The user ID (e.g. "1400" or "Jane Doe").</param>
        /// <param name="password">The password.</param>
        /// <exception cref="PelraVio.Network.RFW.ReparteeVMInterface.ReparteeVmConnectionException">
        /// Thrown if no connection could be established.
        /// </exception>
        /// <exception cref="ReparteeVmException">
        /// Thrown if another general voicemail error occurs.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown if the id or password argument is null;
        /// </exception>
        public bool OpenSession(string id, string password)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            if (id == null)
            {
                throw new ArgumentNullException();
            }

            if (password == null)
            {
                throw new ArgumentNullException();
            }

            // A second OpenSession replaces the current session and logs a warning instead of
            // failing.
            if (_session != null)
            {
                if (_log.IsWarnEnabled)
                {
                    _log.Warn("An attempt was made to open a new session without closing the old session : " + MethodBase.GetCurrentMethod().Name);
                }

                this.CloseSession();
            }

            try
            {
                _session = new ReparteeRciSession(id, password, this.RpcConnection);

            }
            catch (ReparteeVmConnectionException rvmce)
            {
                // On failure no session remains: the old one was closed above and _session was
                // never assigned. Connection exceptions are rethrown unchanged so callers can tell
                // them apart. All others are wrapped.
                this.CloseSession();
                throw rvmce;
            }
            catch (Exception e)
            {
                this.CloseSession();
                throw new ReparteeVmException("Unable to open voicemail session", e);
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }

            // This always returns true. Every failure is reported by an exception.
            return true;
        }


        /// <summary>
        /// Closes the current session.
        /// </summary>
        public void CloseSession()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            // Calling this with no session does nothing. Nulling the field makes SessionIsOpen
            // false and makes Free and OpenSession skip closing again.
            if (_session != null)
            {
                _session.Dispose();
                _session = null;

            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Sets the policies having to do with playing other recipients' names to callers who are placed on hold or transferred.
        /// </summary>
        /// <param name="sayNameOnRequestHold">Indicates whether or not the VM will play a prompt containing the requested recipient's greeting when a caller is placed in a queue to be connected to that recipient.</param>
        /// <param name="sayNameOnTransfer">Indicates whether or not the VM will play a prompt containing the recipient's greeting when a caller is attempting to be connected to that recipient.</param>
        /// <exception cref="ReparteeVmException">Thrown if the underlying command fails.</exception>
        public void SetPromptPolicies(bool sayNameOnRequestHold, bool sayNameOnTransfer)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            // Precondition: OpenSession must have succeeded, because this goes straight to
            // _session.
            _session.SetPromptPolicies(sayNameOnRequestHold, sayNameOnTransfer);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Sets the delay that the server will wait after the congratulatory message that is played
        /// when a call has been successfully transferred.
        /// </summary>
        /// <param name="delayInMs">The delay, in milliseconds, that the server should wait.</param>
        /// <exception cref="ReparteeVmException">Thrown if the underlying command fails.</exception>
        public void SetTransferDelay(Int16 delayInMs)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            // The Int16 parameter limits the delay to at most 32767 ms, about 32.7 seconds.
            // Negative values are not rejected here.
            _session.SetTransferDelay(delayInMs);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// A callback invoked by the RPC framework to handle a server message.
        /// </summary>
        /// <param name="notificationId">The notification ID.</param>
        /// <param name="messageEvent">The message event.</param>
        /// <param name="messageType">The message type.</param>
        /// <param name="messageId">The message ID.</param>
        private void HandleServerMessage(UInt16 notificationId, UInt16 messageEvent, UInt16 messageType, Int32 messageId)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            // Only notification 1 is handled. Any other notificationId is ignored and not logged.
            switch (notificationId)
            {
                case Consts.RCI_NOTIFICATION_ID:

                    // For notification 1, messageId carries the call handle and messageType
                    // carries event-specific data.
                    Int32 callHandle = messageId;

                    switch (messageEvent)
                    {
                        case Consts.RCI_STATE:

                            // For this event, messageType is the call's state.
                            UInt16 state = messageType;

                            // If we've already received this call, set the OnStateChange event.
                            if (_callHandles.Contains(callHandle))
                            {
                                // A handle in a terminal state is dropped before the event fires,
                                // so handlers already see it untracked. After that, a later
                                // message for the same handle with state 30 is handled as a new
                                // call.
                                if (this.CallIsDone(state))
                                {
                                    _callHandles.Remove(callHandle);
                                }

                                FireOnStateChange(state, new ReparteeCall(callHandle));

                            }
                            else if (state == Consts.BXS_A_NOTIFY_VIEWCALL)
                            {
                                HandleNewCall(callHandle);
                            }
                            
                            break;

                        case Consts.RCI_CMD_RESULT:

                            // The low byte of messageType is the command code and the high byte is
                            // its result code. For example, 0x0203 gives command 3
                            // (VC_CMD_TAKE_MSG) and result 2 (VC_REJECTED). Dividing by 256 is the
                            // same as shifting right by 8.
                            UInt16 command = (UInt16)( messageType & 0xFF );
                            UInt16 result = (UInt16)( (messageType & 0xFF00) / (UInt16)256 );
                            FireOnCommandResult((Enums.CommandCode)command, (Enums.CommandResultCode)result, new ReparteeCall(callHandle));

                            break;

                        case Consts.RCI_SHUTDOWN:
                            FireOnConnectionEnded(Enums.ConnectionEndedReason.ServerShutdown);
                            break;

                        case Consts.RCI_ENT_KILL:
                            FireOnConnectionEnded(Enums.ConnectionEndedReason.ReceivedKillMessage);
                            break;

                        case Consts.RCI_NOTIFY_TIMEOUT:
                            FireOnConnectionEnded(Enums.ConnectionEndedReason.TimedOut);
                            break;

                        // The exception leaves this callback and goes to whatever raised
                        // Rpc.OnServerMessage. No event is fired for the unknown message.
                        default:
                            if (_log.IsWarnEnabled)
                            {
                                _log.Warn("Received message from server with unknown event : " + Convert.ToString(messageEvent) + " : " + MethodBase.GetCurrentMethod().Name);
                            }
                            throw new ReparteeVmException("VM interface received unknown message from server");
                    }

                    break;
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns a value that indicates whether or not the specified state is a terminal call state.
        /// </summary>
        /// <param name="state">The state to check.</param>
        /// <returns>True if the state is a terminal state, false otherwise.</returns>
        private bool CallIsDone(int state)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            // These states end a call. A tracked handle that reaches one of them is removed from
            // _callHandles.
            UInt16[] doneStates = new UInt16[] { 190,
                                                 465,
                                                 490,
                                                 500,
                                                 550,
                                                 600,
                                                 9532
                                               };

            bool retVal = false;

            foreach (UInt16 s in doneStates)
            {
                if (state == s)
                {
                    retVal = true;
                    break;
                }
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }

            return retVal;
        }


        /// <summary>
        /// Handles a new incoming call from Repartee.
        /// </summary>
        /// <param name="callHandle">The Repartee ID for the new call.</param>
        private void HandleNewCall(int callHandle)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            try
            {
                RpcBytestream args = ReparteeStreamUtils.CreateSessionArgsStream(_session);
                args.Write(callHandle);
                
                RpcBytestream retVal = RpcHelper.CallRemoteProcedure(205,
                                                                     args);

                // Pop the return value off the bytestream.
                ReparteeStreamUtils.GetReturnValueFrom(retVal);
                // GetReturnValueFrom must run first so the stream is past the return value when
                // the caller info is parsed. Its result is read here only to advance the stream.
                ReparteeCallerInfo callerInfo = new ReparteeCallerInfo(retVal, true);
                
                // Save the call handle for later use.
                _callHandles.Add(callHandle);
        
                // Pass the call to the client.
                this.FireOnNewCall(new ReparteeCall(callHandle), callerInfo);
            }
            catch (Exception e)
            {
                // This also wraps exceptions thrown by OnNewCall handlers, because they run inside
                // this try.
                throw new ReparteeVmException("Error handling incoming call", e);
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Instructs the Repartee VM server to take a call.
        /// </summary>
        /// <exception cref="ReparteeVmConnectionException">
        /// Thrown if the VM interface is not connected to the server.
        /// </exception>
        /// <exception cref="ReparteeVmException">
        /// Thrown if another voicemail error occurs.
        /// </exception>
        public bool TakeCall(ReparteeCall call)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            bool retVal = SendCallCommand(call, (UInt16)Enums.CommandCode.VC_CMD_TAKE_CALL, String.Empty);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }

            return retVal;
        }


        /// <summary>
        /// Instructs the server to put a call on hold.
        /// </summary>
        /// <exception cref="ReparteeVmConnectionException">
        /// Thrown if the VM interface is not connected to the server.
        /// </exception>
        /// <exception cref="ReparteeVmException">
        /// Thrown if another voicemail error occurs.
        /// </exception>
        public bool RequestHold(ReparteeCall call)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            bool retVal = SendCallCommand(call, (UInt16)Enums.CommandCode.VC_CMD_REQ_HOLD, String.Empty);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }

            return retVal;
        }


        /// <summary>
        /// Instructs the server to take a message.
        /// </summary>
        /// <exception cref="ReparteeVmConnectionException">
        /// Thrown if the VM interface is not connected to the server.
        /// </exception>
        /// <exception cref="ReparteeVmException">
        /// Thrown if another voicemail error occurs.
        /// </exception>
        /// <remarks>
        /// The greeting name is valid only if the VM server is configured for per-recipient delivery.
        /// </remarks>
        public bool TakeMessage(ReparteeCall call, string greeting)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            bool retVal = SendCallCommand(call, (UInt16)Enums.CommandCode.VC_CMD_TAKE_MSG, greeting);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }

            return retVal;
        }


        /// <summary>
        /// Instructs the server to transfer a call to the specified extension.
        /// </summary>
        /// <param name="call">The call to transfer.</param>
        /// <param name="destination">
        /// The destination extension (e.g. "222").  Valid if the server is configured with direct extension routing.
        /// </param>
        /// <exception cref="ReparteeVmConnectionException">
        /// Thrown if the VM interface is not connected to the server.
        /// </exception>
        /// <exception cref="ReparteeVmException">
        /// Thrown if another voicemail error occurs.
        /// </exception>
        public bool Transfer(ReparteeCall call, string destination)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            bool retVal = SendCallCommand(call, (UInt16)Enums.CommandCode.VC_CMD_ROUTE, destination);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }

            return retVal;
        }


        /// <summary>
        /// Instructs the server to play the requested recipient's name to the caller.
        /// </summary>
        /// <param name="call">The call to use.</param>
        /// <param name="playSound">
        /// A delegate responsible for asynchronously playing prompts to the caller on the VM port.</param>
        /// <exception cref="ReparteeVmConnectionException">
        /// Thrown if the VM interface is not connected to the server.
        /// </exception>
        /// <exception cref="ReparteeVmException">
        /// Thrown if another voicemail error occurs.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown if call or playSound is <see langword="null"/>.
        /// </exception>
        public bool SayWhoItIs(ReparteeCall call, ReparteeVm.PlaySoundAsyncDelegate playSound)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            if (call == null)
            {
                throw new ArgumentNullException();
            }

            if (playSound == null)
            {
                throw new ArgumentNullException();
            }

            bool retVal;
            ReparteeCallerInfo callerInfo;

            // When GetCallerInfo returns false, callerInfo is null, and retVal keeps it from being
            // dereferenced.
            retVal = GetCallerInfo(call, out callerInfo);

            if (retVal)
            {
                // A missing or empty name file returns false without playing anything or sending a
                // command.
                if ((callerInfo.NameFile != null) && (callerInfo.NameFile.Length > 0))
                {
                    // The name prompt is played locally first. VC_CMD_SAY_WHO is sent only if the
                    // playSound delegate returned true.
                    retVal = playSound(callerInfo.NameFile);

                    if (retVal)
                    {
                        retVal = SendCallCommand(call, (UInt16)Enums.CommandCode.VC_CMD_SAY_WHO, String.Empty);
                    }
                }
                else
                {
                    retVal = false;
                }
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }

            return retVal;
        }


        /// <summary>
        /// Plays the requested message to the specified call.
        /// </summary>
        /// <param name="call">The call to use.</param>
        /// <param name="playSound">
        /// A delegate responsible for asynchronously playing prompts to the caller on the VM port.</param>
        /// <exception cref="ReparteeVmConnectionException">
        /// Thrown if the VM interface is not connected to the server.
        /// </exception>
        /// <exception cref="ReparteeVmException">
        /// Thrown if another voicemail error occurs.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown if call or playSound is <see langword="null"/>.
        /// </exception>
        public bool Eavesdrop(ReparteeCall call, ReparteeVm.PlaySoundAsyncDelegate playSound)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            if (call == null)
            {
                throw new ArgumentNullException();
            }

            if (playSound == null)
            {
                throw new ArgumentNullException();
            }

            bool retVal;
            ReparteeCallerInfo callerInfo;

            retVal = GetCallerInfo(call, out callerInfo);

            if (retVal)
            {
                // This only plays the caller's message file and sends no command to the server. A
                // missing or empty file returns false.
                if ((callerInfo.MessageFile != null) && (callerInfo.MessageFile.Length > 0))
                {
                    retVal = playSound(callerInfo.MessageFile);
                }
                else
                {
                    retVal = false;
                }
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }

            return retVal;
        }


        /// <summary>
        /// Gets information about the caller.
        /// </summary>
        /// <param name="call">The call being acted on.</param>
        /// <param name="callerInfo">Returns a new ReparteeCallerInfo instance containing the requested information..</param>
        /// <exception cref="ReparteeVmConnectionException">
        /// Thrown if the VM interface is not connected to the server.
        /// </exception>
        /// <exception cref="ReparteeVmException">
        /// Thrown if another voicemail error occurs.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown if the call argument is null.
        /// </exception>
        public bool GetCallerInfo(ReparteeCall call, out ReparteeCallerInfo callerInfo)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            if (call == null)
            {
                throw new ArgumentNullException();
            }

            bool retVal = true;

            RpcBytestream args = ReparteeStreamUtils.CreateSessionArgsStream(_session);
            args.Write(call.ReparteeCallHandle);

            // This is the same procedure HandleNewCall calls for caller info. Unlike
            // SendCallCommand, RPC exceptions here are not wrapped.
            RpcBytestream ret = RpcHelper.CallRemoteProcedure(205, args);

            Int16 returnVal = ReparteeStreamUtils.GetReturnValueFrom(ret);

            // Any nonzero server return gives false and a null callerInfo.
            if (returnVal != 0)
            {
                retVal = false;
            }

            if (retVal)
            {
                callerInfo = new ReparteeCallerInfo(ret, true);
            }
            else
            {
                callerInfo = null;
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }

            return retVal;
        }

        /// <summary>
        /// Sends a command to the Repartee VM Server.
        /// </summary>
        /// <param name="call">The call to use.</param>
        /// <param name="command">Specifies the command.</param>
        /// <param name="str">A string parameter for the message if necessary.</param>
        /// <returns>True if the command was successfully sent, false otherwise.</returns>
        private bool SendCallCommand(ReparteeCall call, UInt16 command, string str)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            // This check is outside the try, so a null call surfaces as ArgumentNullException and
            // not as ReparteeVmException.
            if (call == null)
            {
                throw new ArgumentNullException();
            }

            bool retVal = true;

            try
            {
                // The argument order is session arguments, call handle, command, then the string.
                // Commands without a string argument pass String.Empty.
                RpcBytestream args = ReparteeStreamUtils.CreateSessionArgsStream(_session);
                args.Write(call.ReparteeCallHandle);
                args.Write(command);
                args.Write(str, true);

                RpcBytestream ret = RpcHelper.CallRemoteProcedure(210, args);

                Int16 returnVal = ReparteeStreamUtils.GetReturnValueFrom(ret);

                // True means the server returned zero for the request. The command's outcome is
                // reported separately through OnCommandResult.
                if (returnVal != 0)
                {
                    retVal = false;
                }
            }
            catch (Exception e)
            {
                // Every failure while building or sending the request, including a missing
                // session, is reported as ReparteeVmException.
                throw new ReparteeVmException("Error sending RCI command to server", e);
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }

            return retVal;
        }


        #region EventDispatch
        /// <summary>
        /// Handles invocation of OnNewCall events.
        /// </summary>
        /// <param name="call">The call received.</param>
        /// <param name="callerInfo">The associated caller info.</param>
        private void FireOnNewCall(ReparteeCall call, ReparteeCallerInfo callerInfo)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            if (call == null)
            {
                throw new ArgumentNullException();
            }

            if (callerInfo == null)
            {
                throw new ArgumentNullException();
            }

            // Handlers run synchronously inside HandleServerMessage, so their exceptions propagate
            // back through it.
            if (_onNewCall != null)
            {
                _onNewCall(call, callerInfo);
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Handles invocation of OnStateChange events.
        /// </summary>
        /// <param name="newState">The new state.</param>
        /// <param name="call">The calls whose state changed.</param>
        private void FireOnStateChange(UInt32 newState, ReparteeCall call)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            if (call == null)
            {
                throw new ArgumentNullException();
            }

            // Handlers run synchronously inside HandleServerMessage, so their exceptions propagate
            // back through it.
            if (_onStateChange != null)
            {
                _onStateChange(newState, call);
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Handles invocation of OnCommandResult events.
        /// </summary>
        /// <param name="command">The command this result pertains to.</param>
        /// <param name="result">The result.</param>
        /// <param name="call">The call.</param>
        private void FireOnCommandResult(Enums.CommandCode command, Enums.CommandResultCode result, ReparteeCall call)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            if (call == null)
            {
                throw new ArgumentNullException();
            }

            // Handlers run synchronously inside HandleServerMessage, so their exceptions propagate
            // back through it.
            if (_onCommandResult != null)
            {
                _onCommandResult(command, result, call);
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Handles invocation of OnConnectionEnded events.
        /// </summary>
        /// <param name="reason">The reason the connection ended.</param>
        private void FireOnConnectionEnded(Enums.ConnectionEndedReason reason)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            // This fires once for each connection-ending message. Nothing here closes the session
            // or clears the tracked call handles.
            if (_onConnectionEnded != null)
            {
                _onConnectionEnded(reason);
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
