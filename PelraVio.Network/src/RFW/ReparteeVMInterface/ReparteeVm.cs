#region

using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using PelraVio.Network.Common;
using PelraVio.Network.RFW.ReparteeRPC;
using static PelraVio.Network.RFW.ReparteeVMInterface.Defs.Enums;
using NLog;

#endregion

namespace PelraVio.Network.RFW.ReparteeVMInterface
{
    /// <summary>
    /// Public interface to the Repartee-VM object.
    /// </summary>
    /// <remarks>
    /// The Repartee-VM object is the main public interface to the Repartee-VM.  It provides functions that use
    /// the RCI (Repartee Call Interface), RMI (Repartee Mailbox Interface), and TAPI (through the TAPI support
    /// object ReparteeTAPI) interfaces to implement a powerful public interface to the Repartee-VM system.
    /// </remarks>
    public class ReparteeVm : AvDisposable
    {
        #region Private Member Variables

        /// <summary>
        /// One logger is shared by all instances. Every method logs its entry and exit at debug
        /// level, and the IsDebugEnabled guard skips the reflection lookup of the method name when
        /// debug logging is off.
        /// </summary>
        private static NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();

        private ReparteeRci _rci;
        private ReparteeRmi _rmi;
        private ReparteeTapi _tapi;
        /// <summary>
        /// True only while both the RCI and the RMI sessions are open. OpenSession sets it and
        /// CloseSession clears it.
        /// </summary>
        private bool _sessionIsOpen;

        #endregion

        #region Events

        /// <summary>
        /// Event that is fired when a new call arrives from Repartee.
        /// </summary>
        public event NewCallDelegate OnNewCall
        {
            // The public event wraps a private one. The Fire methods raise the private event,
            // which is how RCI, RMI and TAPI notifications reach subscribers of this object.
            add { _onNewCall += value; }
            remove { _onNewCall -= value; }
        }

        private event NewCallDelegate _onNewCall;

        /// <summary>
        /// Event that is fired when the state of a call changes.
        /// </summary>
        public event StateChangeDelegate OnStateChange
        {
            add { _onStateChange += value; }
            remove { _onStateChange -= value; }
        }

        private event StateChangeDelegate _onStateChange;

        /// <summary>
        /// Event that is fired when a command that was sent to Repartee is completed.
        /// </summary>
        public event CommandResultDelegate OnCommandResult
        {
            add { _onCommandResult += value; }
            remove { _onCommandResult -= value; }
        }

        private event CommandResultDelegate _onCommandResult;

        /// <summary>
        /// Event that is fired when the connection to Repartee is terminated.
        /// </summary>
        public event EndConnectionDelegate OnConnectionEnded
        {
            add { _onConnectionEnded += value; }
            remove { _onConnectionEnded -= value; }
        }

        private event EndConnectionDelegate _onConnectionEnded;

        /// <summary>
        /// Event that is fired when an outbound call originates or ends.
        /// </summary>
        public event MakeCallStatusDelegate OnMakeCallStatus
        {
            add { _onMakeCallStatus += value; }
            remove { _onMakeCallStatus -= value; }
        }

        private event MakeCallStatusDelegate _onMakeCallStatus;

        /// <summary>
        /// Event that is fired when the content of a user's mail object have changed (new message deposited,
        /// message deleted, etc.).
        /// </summary>
        public event MailObjectChangeDelegate OnMailObjectChange
        {
            add { _onMailObjectChange += value; }
            remove { _onMailObjectChange -= value; }
        }

        private event MailObjectChangeDelegate _onMailObjectChange;

        #endregion

        #region Construction/Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverName">The server's name (it must be resolvable via DNS)</param>
        /// <param name="serverPort">The port the server that the Repartee-VM server is running on</param>
        /// <exception cref="ReparteeVmException"></exception>
        public ReparteeVm(string serverName, int serverPort)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            // This check sits outside the try block, so a null name surfaces as
            // ArgumentNullException instead of being wrapped in ReparteeVmException.
            if (serverName == null)
                throw new ArgumentNullException();

            // Any failure here disposes whatever was already built before rethrowing. Free checks
            // each field for null, so a failure at the RMI or TAPI step still releases the objects
            // created before it. The caller sees only ReparteeVmException, with the cause as its
            // inner exception.
            try
            {
                // Create the RCI object.
                _rci = new ReparteeRci(serverName, serverPort);
                InitRci();

                // Create the RMI object.
                _rmi = new ReparteeRmi(serverName, serverPort);
                InitRmi();

                // Create the TAPI support object.
                _tapi = new ReparteeTapi(serverName, serverPort);
                InitTapi();
            }
            catch (Exception ex)
            {
                Dispose();
                throw new ReparteeVmException("Error constructing Repartee voicemail object", ex);
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverAddress">The IP address where the Repartee-VM server is running</param>
        /// <param name="serverPort">The port the server that the Repartee-VM server is running on</param>
        /// <exception cref="ReparteeVmException"></exception>
        public ReparteeVm(IPAddress serverAddress, int serverPort)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            
            // This check sits outside the try block, so a null address surfaces as
            // ArgumentNullException instead of being wrapped in ReparteeVmException.
            if (serverAddress == null)
                throw new ArgumentNullException();

            // Same build order and failure handling as the name-based constructor: RCI, then RMI,
            // then TAPI, each subscribed right after it is created.
            try
            {
                // Create the RCI object.
                _rci = new ReparteeRci(serverAddress, serverPort);
                InitRci();

                // Create the RMI object.
                _rmi = new ReparteeRmi(serverAddress, serverPort);
                InitRmi();

                // Create the TAPI support object.
                _tapi = new ReparteeTapi(serverAddress, serverPort);
                InitTapi();
            }
            catch (Exception ex)
            {
                Dispose();
                throw new ReparteeVmException("Error constructing Repartee voicemail object", ex);
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
        }

#endregion

#region Private Helpers

        /// <summary>
        /// Subscribe to the events of the RCI object.
        /// </summary>
        private void InitRci()
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            _rci.OnNewCall += FireOnNewCall;
            _rci.OnStateChange += FireOnStateChange;
            _rci.OnCommandResult += FireOnCommandResult;
            _rci.OnConnectionEnded += FireOnConnectionEnded;

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
        }

        private void InitRmi()
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            
            _rmi.OnMailObjectChange += FireOnMailObjectChange;

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
        }

        private void InitTapi()
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            
            _tapi.OnMakeCallStatus += FireOnMakeCallStatus;

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
        }

        #endregion

#region Overrides of AvDisposable

        /// <summary>
        /// Free resources.
        /// </summary>
        protected override void Free(bool disposedByUser)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            
            // Teardown runs in the reverse of construction order: TAPI, RMI, then RCI. Each
            // object's handlers are removed before it is disposed, so anything it raises while
            // shutting down is no longer forwarded. The null checks let this run after a
            // constructor that failed part way, and each field is nulled so a repeated call skips
            // it.
            if (_tapi != null)
            {
                _tapi.OnMakeCallStatus -= FireOnMakeCallStatus;

                _tapi.Dispose();
                _tapi = null;
            }

            if (_rmi != null)
            {
                _rmi.OnMailObjectChange -= FireOnMailObjectChange;

                _rmi.Dispose();
                _rmi = null;
            }

            if (_rci != null)
            {
                // Handlers are removed in the reverse of the order InitRci added them.
                _rci.OnConnectionEnded -= FireOnConnectionEnded;
                _rci.OnCommandResult -= FireOnCommandResult;
                _rci.OnStateChange -= FireOnStateChange;
                _rci.OnNewCall -= FireOnNewCall;

                _rci.Dispose();
                _rci = null;
            }

            base.Free(disposedByUser);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
        }

#endregion

#region Public Open, Close Session Functions

        /// <summary>
        /// Open an RCI session with a user ID/password.
        /// </summary>
        /// <param name="id">The user's ID in the local database</param>
        /// <param name="password">The user's voicemail password</param>
        /// <returns>True if the opening of the session was a success,
        /// false otherwise.</returns>
        public bool OpenSession(string id, string password)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            
            if (id == null)
                throw new ArgumentNullException();

            if (password == null)
                throw new ArgumentNullException();

            // First log in RCI.
            bool retVal = _rci.OpenSession(id, password);

            // Next, log in RMI.
            if (retVal)
            {
                retVal = _rmi.OpenSession(id, password);
                
                // Roll back the RCI login so a failed open never leaves one side logged in while
                // SessionIsOpen reports false.
                if (!retVal)
                    // Couldn't log in RMI, so log out RCI.
                    _rci.CloseSession();
            }

            _sessionIsOpen = retVal;

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);

            return retVal;
        }

        /// <summary>
        /// Close the RCI/RMI session.
        /// </summary>
        public void CloseSession()
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            // Does nothing when no session is open, so calling it twice, or without a successful
            // OpenSession, has no effect. RMI is closed first, the reverse of the login order.
            if (_sessionIsOpen)
            {
                _rmi.CloseSession();
                _rci.CloseSession();
                _sessionIsOpen = false;
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
        }

#endregion

#region Public RCI Settings Functions

        /// <summary>
        /// Set the prompt policies.
        /// </summary>
        public void SetPromptPolicies(bool sayNameOnRequestHold, bool sayNameOnTransfer)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            
            _rci.SetPromptPolicies(sayNameOnRequestHold, sayNameOnTransfer);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// The delay is a short, so the largest value is 32767 ms, about 32.8 seconds. It is passed
        /// to RCI unchecked, negative values included.
        /// </summary>
        public void SetTransferDelay(short delayInMs)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            
            _rci.SetTransferDelay(delayInMs);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
        }

#endregion

#region Public RMI Functions

        /// <summary>
        /// Get the list of groups to which the current user belongs.
        /// </summary>
        /// <returns>List of groups</returns>
        public List<RmiGroup> GetCurrentUsersGroups()
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            
            var retVal = _rmi.GetCurrentUsersGroups();

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);

            return retVal;
        }

        /// <summary>
        /// Get the list of all group defined in the system.
        /// </summary>
        /// <returns>List of groups</returns>
        public List<RmiGroup> GetAllGroups()
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            
            var retVal = _rmi.GetAllGroups();

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);

            return retVal;
        }

        /// <summary>
        /// Get a list of all subscribers defined in the system.
        /// </summary>
        /// <returns>List of subscribers</returns>
        /// <remarks>Guests aren't included</remarks>
        public List<RmiSubscriber> GetAllSubscribers()
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            var retVal = _rmi.GetAllSubscribers();

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);

            return retVal;
        }

        /// <summary>
        /// Get a list of all guests defined in the system.
        /// </summary>
        /// <returns>List of guests</returns>
        /// <remarks>Subscribers aren't included</remarks>
        public List<RmiGuest> GetAllGuests()
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            
            var retVal = _rmi.GetAllGuests();

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);

            return retVal;
        }

#endregion

#region Public RCI Functions

        /// <summary>
        /// The current user requests to take the call to respond to the caller in person.
        /// </summary>
        /// <param name="call">The call to respond to</param>
        /// <returns>True if the request was successfully sent to Repartee/false otherwise (it doesn't indicate success/failure of the take).</returns>
        public bool TakeCall(ReparteeCall call)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            // The return value only says whether the request went out. The result of the take is
            // reported later through OnCommandResult.
            bool retVal = _rci.TakeCall(call);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);

            return retVal;
        }

        /// <summary>
        /// The current user requests that a caller be put on hold.
        /// </summary>
        /// <param name="call">The call to put on hold</param>
        /// <returns>True if the request was successfully sent to Repartee/false otherwise (it doesn't indicate success/failure of the request hold).</returns>
        public bool RequestHold(ReparteeCall call)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            bool retVal = _rci.RequestHold(call);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);

            return retVal;
        }

        /// <summary>
        /// Take a message from a caller.
        /// </summary>
        /// <param name="call">The current call</param>
        /// <param name="greeting">The name of the greeting to play to the caller</param>
        /// <returns>True if the request was successfully sent to Repartee/false otherwise (it doesn't indicate the success/failure of the take message).</returns>
        public bool TakeMessage(ReparteeCall call, string greeting)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            bool retVal = _rci.TakeMessage(call, greeting);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);

            return retVal;
        }

        /// <summary>
        /// Transfer the call to another extension.
        /// </summary>
        /// <param name="call">The current call</param>
        /// <param name="destination">The destination number to transfer the call to</param>
        /// <returns>True if the request was successfully sent to Repartee/false otherwise (it doesn't indicate the success/failure of the transfer).</returns>
        public bool Transfer(ReparteeCall call, string destination)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            bool retVal = _rci.Transfer(call, destination);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);

            return retVal;
        }

        /// <summary>
        /// Tell the caller who the call is intended for.
        /// </summary>
        /// <param name="call">The current call</param>
        /// <param name="playSound">The function in the local application to call to play the »name« greeting</param>
        /// <returns>True if the request was successfully sent to Repartee/false otherwise (it doesn't indicate the success/failure of the SayWhoItIs command).</returns>
        /// <remarks>The playSound function must contain the file name of the greeting as its lone parameter and it must return true on success/false if there was an error
        /// trying to play the greeting.  It must play the greeting to the remote side of the call synchronously.</remarks>
        /// <exception cref="ArgumentNullException"><paramref name="call"/> or <paramref name="playSound"/> is null.</exception>
        public bool SayWhoItIs(ReparteeCall call, PlaySoundAsyncDelegate playSound)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            // These checks run before anything is sent, so a null argument never reaches RCI.
            // TakeCall, RequestHold, TakeMessage and Transfer have no such checks and pass their
            // arguments straight through.
            if (call == null)
                throw new ArgumentNullException();

            if (playSound == null)
                throw new ArgumentNullException();

            bool retVal = _rci.SayWhoItIs(call, playSound);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);

            return retVal;

        }

        /// <summary>
        /// »Eavesdrop« on the caller - prompts the voicemail user with »say anything«, records what they say, then plays
        /// it to the caller.
        /// </summary>
        /// <param name="call">The current call</param>
        /// <param name="playSound">The function in the local application to call to play the »say anything« greeting</param>
        /// <returns>True if the request was successfully sent to Repartee/false otherwise (it doesn't indicate the success/failure of the Eavesdrop command).</returns>
        /// <remarks>The playSound function must contain the file name of the greeting as its lone parameter and it must return true on success/false if there was an error
        /// trying to play the greeting.  It must play the greeting to the remote side of the call synchronously.</remarks>
        /// <exception cref="ArgumentNullException"><paramref name="call"/> or <paramref name="playSound"/> is null.</exception>
        public bool Eavesdrop(ReparteeCall call, PlaySoundAsyncDelegate playSound)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            if (call == null)
                throw new ArgumentNullException();

            if (playSound == null)
                throw new ArgumentNullException();

            bool retVal = _rci.Eavesdrop(call, playSound);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);

            return retVal;
        }

        /// <summary>
        /// Retrieves the caller information.
        /// </summary>
        /// <param name="call">Object that holds the unique ID for the call (taken from Repartee's incoming call notification).</param>
        /// <param name="callerInfo">Holds the caller information retrieved from Repartee on return.</param>
        /// <returns>True for success/false otherwise (see callerInfo for more information).</returns>
        /// <exception cref="ArgumentNullException"><paramref name="call"/> is null.</exception>
        public bool GetCallerInfo(ReparteeCall call, out ReparteeCallerInfo callerInfo)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            if (call == null)
                throw new ArgumentNullException();

            // As an out parameter, callerInfo is always assigned when this returns normally. On
            // false it is the place to look for the reason.
            bool retVal = _rci.GetCallerInfo(call, out callerInfo);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);

            return retVal;
        }

#endregion

#region Public RMI Functions

        /// <summary>
        /// Delete the message indicated by rawData.
        /// </summary>
        public int MsgDelete(byte[] rawData)
        {
            // The Msg functions return RMI's integer status code unchanged. Unlike the rest of
            // this class, they log nothing on entry or exit, and their byte arrays are passed
            // through as given.
            return _rmi.MsgDelete(rawData);
        }

        public int MsgFirst(out RpcBytestream bs)
        {
            return _rmi.MsgFirst(out bs);
        }

        public int MsgGet(byte[] rawData1, byte[] rawData2, out RpcBytestream bs)
        {
            return _rmi.MsgGet(rawData1, rawData2, out bs);
        }

        public int MsgGetCount(out short count)
        {
            return _rmi.MsgGetCount(out count);
        }

        public int MsgLock(byte[] rawData)
        {
            return _rmi.MsgLock(rawData);
        }

        public int MsgNext(out RpcBytestream bs)
        {
            return _rmi.MsgNext(out bs);
        }

        public int MsgPut(byte[] rawData)
        {
            return _rmi.MsgPut(rawData);
        }

        public int MsgUnlock(byte[] rawData)
        {
            return _rmi.MsgUnlock(rawData);
        }

#endregion

#region Public TAPI-Related Functions

        /// <summary>
        /// Make an outbound call from Repartee through TAPI.
        /// </summary>
        /// <param name="phoneNumberToDialTo">The phone number that will be
        /// called, e.g. an external phone number</param>
        /// <returns>True if the line is free and a message was successfully
        /// sent containing the phone number to call, false otherwise</returns>
        public bool MakeCall(string phoneNumberToDialTo)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            // The calling side of the outbound call is the phone number RCI holds for the current
            // user, so the number dialled from depends on the RCI session state.
            bool retVal = _tapi.MakeCall(_rci.CurrentUserPhoneNumber, phoneNumberToDialTo);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);

            return retVal;
        }

        /// <summary>
        /// End the current outbound call.
        /// </summary>
        public void EndOutboundCall()
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            
            _tapi.EndCall();

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
        }

#endregion

#region Private Event-Handler Functions

        /// <summary>
        /// Handler function for new call event.
        /// </summary>
        /// <param name="call">Object that holds the unique ID for the call</param>
        /// <param name="callerInfo">Holds the caller information retrieved from Repartee</param>
        private void FireOnNewCall(ReparteeCall call, ReparteeCallerInfo callerInfo)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            // An exception thrown here propagates back into the RCI object that raised the event,
            // and OnNewCall subscribers are not called.
            if (call == null)
                throw new ArgumentNullException();

            if (callerInfo == null)
                throw new ArgumentNullException();

            // With no subscribers the notification is dropped.
            if (_onNewCall != null)
                _onNewCall(call, callerInfo);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Handler for a call state-change event.
        /// </summary>
        /// <param name="newState">The new state</param>
        /// <param name="call">The current call</param>
        private void FireOnStateChange(uint newState, ReparteeCall call)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            // A null call from RCI throws back into the raiser instead of reaching OnStateChange
            // subscribers.
            if (call == null)
                throw new ArgumentNullException();

            if (_onStateChange != null)
                _onStateChange(newState, call);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Handler for command completion.
        /// </summary>
        /// <param name="command">The command code</param>
        /// <param name="result">The command result code</param>
        /// <param name="call">The current call</param>
        private void FireOnCommandResult(CommandCode command, CommandResultCode result, ReparteeCall call)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            // A null call from RCI throws back into the raiser instead of reaching OnCommandResult
            // subscribers.
            if (call == null)
                throw new ArgumentNullException();

            if (_onCommandResult != null)
                _onCommandResult(command, result, call);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Handler for connection termination.
        /// </summary>
        /// <param name="reason">The reason we're terminating (this may or may not be an error)</param>
        private void FireOnConnectionEnded(ConnectionEndedReason reason)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            if (_onConnectionEnded != null)
                _onConnectionEnded(reason);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Forwards TAPI's outbound-call status to OnMakeCallStatus subscribers. Nothing happens
        /// when there are none.
        /// </summary>
        private void FireOnMakeCallStatus(MakeCallStatus status)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            if (_onMakeCallStatus != null)
                _onMakeCallStatus(status);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Forwards RMI's mail-object change notice. It carries no details, so subscribers have to
        /// query the messages themselves to learn what changed.
        /// </summary>
        private void FireOnMailObjectChange()
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);

            if (_onMailObjectChange != null)
                _onMailObjectChange();

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
        }

#endregion

#region Public Properties

        /// <summary>
        /// Get a list of the current user's greetings.
        /// </summary>
        public List<ReparteeGreetingInfo> CurrentGreetings
        {
            // Read from RCI on every access; this class keeps no copy.
            get { return _rci.CurrentGreetings; }
        }

        /// <summary>
        /// True if a session is open/false otherwise
        /// </summary>
        public bool SessionIsOpen
        {
            get { return _sessionIsOpen; }
        }
#endregion

#region Public Delegates

        public delegate void CommandResultDelegate(CommandCode resultCode, CommandResultCode result, ReparteeCall call);

        public delegate void EndConnectionDelegate(ConnectionEndedReason reason);

        public delegate void MailObjectChangeDelegate();

        public delegate void MakeCallStatusDelegate(MakeCallStatus status);

        public delegate void NewCallDelegate(ReparteeCall call, ReparteeCallerInfo callerInfo);

        /// <summary>
        /// Receives the name of a sound file. Per the SayWhoItIs and Eavesdrop docs, playback to
        /// the remote side must have finished when it returns, with true meaning it played and
        /// false meaning an error.
        /// </summary>
        public delegate bool PlaySoundAsyncDelegate(string remoteSoundFilename);

        /// <summary>
        /// newState is the raw numeric state passed on from RCI without conversion.
        /// </summary>
        public delegate void StateChangeDelegate(uint newState, ReparteeCall call);
#endregion
    }
}
