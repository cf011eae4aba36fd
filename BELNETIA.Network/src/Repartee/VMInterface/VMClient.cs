using System;
using System.Net;
using System.Collections.Generic;
using System.Diagnostics;
using BELNETIA.Network.Common;
using static BELNETIA.Network.Repartee.VMInterface.Defs.Enums;
using BELNETIA.Network.Repartee.VMInterface.RCI;
using BELNETIA.Network.Repartee.VMInterface.RMI;
using NLog;

namespace BELNETIA.Network.Repartee.VMInterface
{
	/// <summary>
	/// This is the main VmClient.  Everything that is available through the
	/// Repartee voice mail products (Unified Messenger, QuickStep, QuickVoice)
	/// is accessible by using this class or one of the classes returned by
	/// an object of this class - i.e. user info, message store, call control,
	/// etc...
	///
	/// All server requests are initiated by a client object.  The server
	/// may then send asynchronous notification of events to the client in
	/// response to requests, or due to external conditions.  This means that
	/// the client must be prepared to accept events from the server at
	/// any time.  To monitor these events, the client instances an object of
	/// this class and registers callback delegates with the 'OnXxxx' events.
	/// </summary>
	public class VmClient : Common.Disposable
	{
		/// <summary>
		/// The process delegate to notify clients of a new call that is
		/// active on the RCI connection.
		/// </summary>
		/// <param name="call">The call object associated with this call.</param>
		/// <param name="callerInfo">The caller info associated with this call.</param>
		public delegate void NewCallDelegate(Call call, CallerInfo callerInfo);

		/// <summary>
		/// The process delegate to notify clients that some event has occurred
		/// in the server that caused the state of a call to be changed.
		/// </summary>
		/// <param name="newState">The new state.  This is a bit-mask composed of enum
		/// LineCallStates values.</param>
		/// <param name="call">The call object associated with this call.</param>
		public delegate void StateChangeDelegate(uint newState, Call call);

		/// <summary>
		/// The process delegate to notify clients that a command that was
		/// issued has beeen completed.
		/// </summary>
		/// <param name="resultCode">The command code of the completed command.</param>
		/// <param name="result">The result code of the completed command.</param>
		/// <param name="call">The call object associated with this command.</param>
		public delegate void CommandResultDelegate(CommandCode resultCode,
			CommandResultCode result, Call call);

		/// <summary>
		/// The process delegate to notify the client that the connection has
		/// terminated.
		/// </summary>
		/// <param name="reason">The reason the connection has ended.</param>
		public delegate void EndConnectionDelegate(ConnectionEndedReason reason);

		/// <summary>
		/// The process delegate to notify clients of success or failure when
		/// making an outbound call via the 'MakeCall' command.
		/// </summary>
		/// <param name="status">The status code for the MakeCall request.</param>
		public delegate void MakeCallStatusDelegate(MakeCallStatus status);

		#region Notifications from RMI

		private event NewCallDelegate _onNewCall;
		private event StateChangeDelegate _onStateChange;
		private event CommandResultDelegate _onCommandResult;
		private event EndConnectionDelegate _onConnectionEnded;
		private event MakeCallStatusDelegate _onMakeCallStatus;
		private event MessageDeletedDelegate _onMessageDeleted;
		private event MessageAddedDelegate _onMessageAdded;
		private event EntityDeletedDelegate _onEntityDeleted;
		private event EntityAddedDelegate _onEntityAdded;
		private event MessageModifiedDelegate _onMessageModified;
		private event EntityModifiedDelegate _onEntityModified;
		private event RmiShutdownDelegate _onRmiShutdown;
		private event RmiEntitySignInDelegate _onRmiEntitySignIn;
		private event RmiEntitySignOutDelegate _onRmiEntitySignOut;
		private event RciEntitySignInDelegate _onRciEntitySignIn;
		private event RciEntitySignOutDelegate _onRciEntitySignOut;
		private event EntityKillDelegate _onEntityKill;
		private event NotifyTimeoutDelegate _onNotifyTimeout;
		private event FaxLibDeletedDelegate _onFaxLibDeleted;
		private event FaxLibAddedDelegate _onFaxLibAdded;
		private event FaxLibModifiedDelegate _onFaxLibModified;

		/// <summary>
		/// The process delegate to notify clients of a deletion of a message.
		/// </summary>
		/// <param name="ID">The ID of the message that has been deleted.</param>
		public delegate void MessageDeletedDelegate(ObjectID ID);

		/// <summary>
		/// The process delegate to notify clients of the addition of a message.
		/// </summary>
		/// <param name="ID">The ID of the message that has been added.</param>
		public delegate void MessageAddedDelegate(ObjectID ID);

		/// <summary>
		/// The process delegate to notify clients of deletion of an entity.
		/// </summary>
		/// <param name="ID">The ID of the entity that has been deleted.</param>
		public delegate void EntityDeletedDelegate(ObjectID ID);

		/// <summary>
		/// The process delegate to notify clients of creation of an entity.
		/// </summary>
		/// <param name="ID">The ID of the entity that has been created.</param>
		public delegate void EntityAddedDelegate(ObjectID ID);

		/// <summary>
		/// The process delegate to notify clients of modification of a message.
		/// </summary>
		/// <param name="ID">The ID of the message that has been modified.</param>
		public delegate void MessageModifiedDelegate(ObjectID ID);

		/// <summary>
		/// The process delegate to notify clients of modification of an entity.
		/// </summary>
		/// <param name="ID">The ID of the entity that has been modified.</param>
		public delegate void EntityModifiedDelegate(ObjectID ID);

		/// <summary>
		/// The process delegate to notify clients of the shutdown of the RMI server.
		/// </summary>
		/// <param name="ID">Null objectID.</param>
		public delegate void RmiShutdownDelegate(ObjectID ID);

		/// <summary>
		/// The process delegate to notify client that the RMI connection has been
		/// signed into.
		/// </summary>
		/// <param name="ID">The ID of the entity so opened.</param>
		public delegate void RmiEntitySignInDelegate(ObjectID ID);

		/// <summary>
		/// The process delegate to notify client that the RMI connection has been
		/// signed out of.
		/// </summary>
		/// <param name="ID">The ID of the entity so closed.</param>
		public delegate void RmiEntitySignOutDelegate(ObjectID ID);

		/// <summary>
		/// The process delegate to notify client that the RCI connection has been
		/// signed into.
		/// </summary>
		/// <param name="ID">The ID of the entity so opened.</param>
		public delegate void RciEntitySignInDelegate(ObjectID ID);

		/// <summary>
		/// The process delegate to notify client that the RCI connection has been
		/// signed out of.
		/// </summary>
		/// <param name="ID">The ID of the entity so closed.</param>
		public delegate void RciEntitySignOutDelegate(ObjectID ID);

		/// <summary>
		/// The process delegate to notice clients that an entity has been
		/// terminated.  This notice is typically only seen by system administrators.
		/// </summary>
		/// <param name="ID">The ID of the entity terminated.</param>
		public delegate void EntityKillDelegate(ObjectID ID);

		/// <summary>
		/// The process delegate to notify the client of a callback request
		/// after requesting notification.
		/// </summary>
		/// <param name="ID">The ID of the notification.</param>
		public delegate void NotifyTimeoutDelegate(ObjectID ID);

		/// <summary>
		/// The process delegate to notify a client that a message has been
		/// unlinked from the fax library.
		/// </summary>
		/// <param name="ID">The ID of the message.</param>
		public delegate void FaxLibDeletedDelegate(ObjectID ID);

		/// <summary>
		/// The process delegate to notify a client that a message has been
		/// linked into the fax library.
		/// </summary>
		/// <param name="ID">The ID of the message.</param>
		public delegate void FaxLibAddedDelegate(ObjectID ID);

		/// <summary>
		/// The process delegate to notify a client that a message has been
		/// modified in the fax library.
		/// </summary>
		/// <param name="ID">The ID of the message.</param>
		public delegate void FaxLibModifiedDelegate(ObjectID ID);

		#endregion

		#region Private members
		private Rci _rci;
		private Rmi _rmi;
		private Tapi _tapi;
		private bool _sessionIsOpen;
		private static Logger _log = LogManager.GetCurrentClassLogger();
		#endregion
		#region Constructor and such
		/// <summary>
		/// Instance the component object, and instances the interfaces that the
		/// component will talk to.
		/// </summary>
		public VmClient( string serverName,	int serverPort)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.VmClient");
            }
            if (serverName == null)
			{
                throw new ArgumentNullException();
			}

			try
			{
				// Rci, Rmi and Tapi are built and hooked in this order; if any step throws, the
				// ones already assigned are torn down by Dispose below, and the later fields are
				// still null.
				this._rci = new Rci(serverName, serverPort);
				this.InitRci();

				this._rmi = new Rmi(serverName, serverPort);
				this.InitRmi();

				this._tapi = new Tapi(serverName, serverPort);
				this.InitTapi();
			}
			catch(Exception e)
			{
				// Free checks each field for null, so a partly built object is undone here: only
				// the interfaces created before the failure are unhooked and disposed.
				this.Dispose(); // re-entrant
				// The caller gets the cause as the inner exception and never receives the
				// half-built object.
				throw new VmException("Error constructing Repartee voicemail object", e);
			}

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.VmClient");
            }
        }

		/// <summary>
		/// Instance the component object, and instances the interfaces.
		/// </summary>
		public VmClient( IPAddress serverAddress, int serverPort)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.VmClient");
            }
            if (serverAddress == null)
			{
                throw new ArgumentNullException();
			}

			try
			{
				// Same build order and failure handling as the constructor that takes a server
				// name.
				this._rci = new Rci(serverAddress, serverPort);
				this.InitRci();

				this._rmi = new Rmi(serverAddress, serverPort);
				this.InitRmi();

				this._tapi = new Tapi(serverAddress, serverPort);
				this.InitTapi();
			}
			catch(Exception e)
			{
				// Same partial teardown as in the constructor that takes a server name: only the
				// fields already set are unhooked and disposed.
				this.Dispose(); // re-entrant
				throw new VmException("Error constructing Repartee voicemail object", e);
			}

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.VmClient");
            }
        }
		#endregion

		#region Dispose

		/// <summary>
		/// Cleans up owned unmanaged resources.
		/// </summary>
		protected override void Free(bool disposedByUser)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.Free");
            }
            // Each handler is unhooked before its interface is disposed, so no event reaches this
            // object while it is being torn down.
            if (this._tapi != null)
			{
				// unhook
				this._tapi.OnMakeCallStatus -= new MakeCallStatusDelegate(this.FireOnMakeCallStatus);
				// clean up
				if(disposedByUser) this._tapi.Dispose();
				// cut reference
				this._tapi = null;
			}

			// The unhook list here must mirror InitRmi one for one; a handler added there but not
			// removed here keeps this object attached to Rmi.
			if (this._rmi != null)
			{
				// unhook
				this._rmi.OnMessageDeleted -= new MessageDeletedDelegate(this.FireOnMessageDeleted);
				this._rmi.OnMessageAdded -= new MessageAddedDelegate(this.FireOnMessageAdded);
				this._rmi.OnEntityDeleted -= new EntityDeletedDelegate(this.FireOnEntityDeleted);
				this._rmi.OnEntityAdded -= new EntityAddedDelegate(this.FireOnEntityAdded);
				this._rmi.OnMessageModified -= new MessageModifiedDelegate(this.FireOnMessageModified);
				this._rmi.OnEntityModified -= new EntityModifiedDelegate(this.FireOnEntityModified);
				this._rmi.OnRmiShutdown -= new RmiShutdownDelegate(this.FireOnRmiShutdown);
				this._rmi.OnRmiEntitySignIn -= new RmiEntitySignInDelegate(this.FireOnRmiEntitySignIn);
				this._rmi.OnRmiEntitySignOut -= new RmiEntitySignOutDelegate(this.FireOnRmiEntitySignOut);
				this._rmi.OnRciEntitySignIn -= new RciEntitySignInDelegate(this.FireOnRciEntitySignIn);
				this._rmi.OnRciEntitySignOut -= new RciEntitySignOutDelegate(this.FireOnRciEntitySignOut);
				this._rmi.OnEntityKill -= new EntityKillDelegate(this.FireOnEntityKill);
				this._rmi.OnNotifyTimeout -= new NotifyTimeoutDelegate(this.FireOnNotifyTimeout);
				this._rmi.OnFaxLibDeleted -= new FaxLibDeletedDelegate(this.FireOnFaxLibDeleted);
				this._rmi.OnFaxLibAdded -= new FaxLibAddedDelegate(this.FireOnFaxLibAdded);
				this._rmi.OnFaxLibModified -= new FaxLibModifiedDelegate(this.FireOnFaxLibModified);
				// clean up
				if(disposedByUser) this._rmi.Dispose();
				// cut reference
				this._rmi = null;
			}

			// The unhook list here must mirror InitRci; Rci is released last, the reverse of the
			// order in which the constructor creates it.
			if (this._rci != null)
			{
				// unhook
				this._rci.OnConnectionEnded -= new EndConnectionDelegate(this.FireOnConnectionEnded);
				this._rci.OnCommandResult -= new CommandResultDelegate(this.FireOnCommandResult);
				this._rci.OnStateChange -= new StateChangeDelegate(this.FireOnStateChange);
				this._rci.OnNewCall -= new NewCallDelegate(this.FireOnNewCall);
				// clean up
				if(disposedByUser) this._rci.Dispose();
				// cut reference
				this._rci = null;
			}

			// The base cleanup runs after all three interfaces have been released.
			base.Free (disposedByUser);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.Free");
            }
        }
		#endregion

		#region Initialization

		/// <summary>
		/// Initialize the RCI object, and register with its notifications.
		/// </summary>
		private void InitRci()
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.InitRci");
            }
            // These are the sources of the public call events; each raw notification passes
            // through a FireOn method that checks its arguments before it is passed to
            // subscribers.
            this._rci.OnNewCall += new NewCallDelegate(this.FireOnNewCall);
			this._rci.OnStateChange += new StateChangeDelegate(this.FireOnStateChange);
			this._rci.OnCommandResult += new CommandResultDelegate(this.FireOnCommandResult);
			this._rci.OnConnectionEnded += new EndConnectionDelegate(this.FireOnConnectionEnded);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.InitRci");
            }
        }

		/// <summary>
		/// Initialize the RMI object, and register with its notifications.
		/// </summary>
		private void InitRmi()
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.InitRmi");
            }
            // Each Rmi notification is wired to the matching FireOn method. Free removes the same
            // sixteen handlers, so any change here must be made there too.
            this._rmi.OnMessageDeleted += new MessageDeletedDelegate(this.FireOnMessageDeleted);
			this._rmi.OnMessageAdded += new MessageAddedDelegate(this.FireOnMessageAdded);
			this._rmi.OnEntityDeleted += new EntityDeletedDelegate(this.FireOnEntityDeleted);
			this._rmi.OnEntityAdded += new EntityAddedDelegate(this.FireOnEntityAdded);
			this._rmi.OnMessageModified += new MessageModifiedDelegate(this.FireOnMessageModified);
			this._rmi.OnEntityModified += new EntityModifiedDelegate(this.FireOnEntityModified);
			this._rmi.OnRmiShutdown += new RmiShutdownDelegate(this.FireOnRmiShutdown);
			this._rmi.OnRmiEntitySignIn += new RmiEntitySignInDelegate(this.FireOnRmiEntitySignIn);
			this._rmi.OnRmiEntitySignOut += new RmiEntitySignOutDelegate(this.FireOnRmiEntitySignOut);
			this._rmi.OnRciEntitySignIn += new RciEntitySignInDelegate(this.FireOnRciEntitySignIn);
			this._rmi.OnRciEntitySignOut += new RciEntitySignOutDelegate(this.FireOnRciEntitySignOut);
			this._rmi.OnEntityKill += new EntityKillDelegate(this.FireOnEntityKill);
			this._rmi.OnNotifyTimeout += new NotifyTimeoutDelegate(this.FireOnNotifyTimeout);
			this._rmi.OnFaxLibDeleted += new FaxLibDeletedDelegate(this.FireOnFaxLibDeleted);
			this._rmi.OnFaxLibAdded += new FaxLibAddedDelegate(this.FireOnFaxLibAdded);
			this._rmi.OnFaxLibModified += new FaxLibModifiedDelegate(this.FireOnFaxLibModified);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.InitRmi");
            }
        }

		/// <summary>
		/// Initialize the TAPI object, and register with its notifications.
		/// </summary>
		private void InitTapi()
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.InitTapi");
            }
            // Tapi only reports the outcome of a MakeCall request; call state changes come through
            // Rci.
            this._tapi.OnMakeCallStatus += new MakeCallStatusDelegate(this.FireOnMakeCallStatus);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.InitTapi");
            }
        }
		#endregion

		#region Public methods

		/// <summary>
		/// Connect to the voice mail server with the logon credentials given.
		/// At least one session needs to be opened before any IO with the
		/// server is done.  Even if no session has been opened on an object
		/// (i.e., existing objects of that type might exist) - an exception will
		/// be thrown (not a return value) if no session is presently open.
		/// </summary>
		/// <param name="id">Name for login on  the server.</param>
		/// <param name="password">Password for login on the server.</param>
		/// <returns>True if the session is now open; false if the password is incorrect.</returns>
		public bool OpenSession(string id, string password)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.OpenSession");
            }
            // Both credentials are checked before any server traffic, so a null value leaves the
            // session state unchanged.
            if (id == null)
			{
                throw new ArgumentNullException();
			}
			if (password == null)
			{
                throw new ArgumentNullException();
			}

			// A second OpenSession is refused rather than replacing the open session; call
			// CloseSession first.
			if (this._sessionIsOpen)
			{
                throw new VmException("Only one session can be open at a time");
			}

			// Rci is signed in first. If its password is rejected, Rmi is never tried and false is
			// returned.
			bool rv = this._rci.OpenSession(id, password);
			if (rv)
			{
				// A session counts as open only when both Rci and Rmi are signed in.
				rv = this._rmi.OpenSession(id, password);
				if (!rv)
				{
					// rmi fails to sign in, so also sign out from rci
					this._rci.CloseSession();
				}
			}

			// If either OpenSession call throws, this line is never reached and the flag keeps its
			// earlier value.
			this._sessionIsOpen = rv;

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.OpenSession");
            }
            return rv;
		}

		/// <summary>
		/// Close the session that is open.  This method may be called even if
		/// not session is open - the results are defined as no-op, the method will
		/// return even if no session is open..
		/// </summary>
		public void CloseSession()
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.CloseSession");
            }
            // but only if a session is open
			if (this._sessionIsOpen)
			{
				// Rmi is closed before Rci, the reverse of the order in which OpenSession signs
				// them in.
				this._rmi.CloseSession();
				this._rci.CloseSession();
				// The flag is cleared only after both interfaces have closed; if either close
				// throws, the session still reads as open.
				this._sessionIsOpen = false;
			}

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.CloseSession");
            }
        }

		/// <summary>
		/// Place an outbound call from the phone indicated in OpenSession.  The
		/// phone number should be a standard telco number relative to the device
		/// that at which the call will be placed.
		/// </summary>
		/// <param name="phoneNumberToDialTo">Phone number to dial to.</param>
		/// <returns>True if the call is successfully placed, false if not.</returns>
		public bool MakeCall(string phoneNumberToDialTo)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.MakeCall");
            }
            // verify non-empty
            if (phoneNumberToDialTo == null)
			{
                throw new ArgumentNullException();
			}

            // The call is placed from the phone number that Rci holds for the signed-in user, so
            // it depends on the Rci session that OpenSession set up.
            bool rv = this._tapi.MakeCall(this._rci.CurrentUserPhoneNumber, phoneNumberToDialTo);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.MakeCall");
            }
            return rv;
		}

		/// <summary>
		/// End an outbound call that was created either through MakeCall or
		/// by the user directly.  If no call is in progress - no action is taken.
		/// </summary>
		public void EndOutboundCall()
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.EndOutboundCall");
            }
            this._tapi.EndCall();

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.EndOutboundCall");
            }
        }

		/// <summary>
		/// Barge into a call that is in progress on a particular extension.
		/// Actually this sequence has two parts, first a call must be established
		/// from the user's extension to the voice mail server, then a call
		/// is established from the voice mail server to the target extension.
		/// This has the effect of allowing direct communications between the
		/// source extension and the target extension.  When the user disconnects,
		/// the voice mail server automatically drops both legs of the call,
		/// and disconnects on both extensions.
		/// </summary>
		/// <param name="extension">Extension to barge into.</param>
		public void BargeIn(string extension)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.BargeIn");
            }
            if (extension == null)
			{
                throw new ArgumentNullException();
			}

			// The server sets up both legs of the barge-in through Tapi; this method only checks
			// the argument and passes it on.
			this._tapi.BargeIn(extension);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.BargeIn");
            }
        }

		/// <summary>
		/// Sometimes TAPI can get out of sync with the true state of a System
		/// VoiceMail line.  This call can force the TAPI provider to poll
		/// the line and update the current state and feature flags.
		/// </summary>
		/// <param name="CurStatus">PL_LINE_CALL_STATUS value on output.  Indicates
		/// the way the current call (if any) terminated.</param>
		/// <param name="FeatureFlags">PL_FEATURE mask value on output.  Indicates
		/// what functions are currently available.</param>
		public void GetCallStatus(out LineCallState CurStatus, out uint FeatureFlags)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.GetCallStatus");
            }
            // Both out values come straight from Tapi; this method neither reads nor changes them.
            this._tapi.GetCallStatus(out CurStatus, out FeatureFlags);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.GetCallStatus");
            }
        }

		/// <summary>
		/// Transfer/Hold policies are settable per session.  This method is used
		/// by a client to change the prompt policies for a specified session.
		/// </summary>
		/// <param name="sayNameOnRequestHold">True to say the user's name when a request
		/// is made for a call to be placed on hold.<br> </br>
		/// False to not to say the user's name.</param>
		/// <param name="sayNameOnTransfer">True to say the user's name when a request
		/// is made to transfer a call.<br> </br>
		/// False to not to say the user's name.</param>
		public void SetPromptPolicies(bool sayNameOnRequestHold, bool sayNameOnTransfer)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.SetPromptPolicies");
            }
            // The policies are held by the Rci session, so they apply only to the session opened
            // through OpenSession.
            this._rci.SetPromptPolicies(sayNameOnRequestHold, sayNameOnTransfer);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.SetPromptPolicies");
            }
        }

		/// <summary>
		/// This call allows the user to specify a delay setting for request and
		/// forward transfers.  After a transfer request has executed, the user is
		/// usually put out on hold.  Some systems need a bit of time to stabilize
		/// after such an operation (such as playing a prompt), before the new hold state
		/// is acknowledged.  This call can be made to set that time delay as an option.
		///
		/// Each session maintains this value independently from the others - so
		/// there is no danger of cross-contamination with other users.
		/// </summary>
		/// <param name="delayInMs">Time to wait before going on hold after a request,
		/// in milliseconds.</param>
		public void SetTransferDelay(short delayInMs)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.SetTransferDelay");
            }
            // The delay is in milliseconds and, as a short, can be at most 32767 ms.
            this._rci.SetTransferDelay(delayInMs);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.SetTransferDelay");
            }
        }

		/// <summary>
		/// Allows the caller to query what version of the RCI server interface
		/// is running on the host.  Most of the methods of the RCI inteface
		/// have been in place and unchanged for a number of releases, so this
		/// generally is not required for RCI.
		/// </summary>
		/// <param name="clientVersion">Not currently used.</param>
		/// <param name="serverVersion">Not currently used.</param>
		/// <returns>True if the query for version information was successful, or false if
		/// it failed.</returns>
		public bool GetRciVersion(VersionInfo clientVersion, out VersionInfo serverVersion)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.GetRciVersion");
            }
            bool rv = this._rci.GetVersion (clientVersion, out serverVersion);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.GetRciVersion");
            }
            return rv;
		}

		/// <summary>
		/// Allows the caller to query what version of the RMI server interface
		/// is running on the host.
		/// </summary>
		/// <param name="clientVersion">Not currently used.</param>
		/// <param name="serverVersion">Not currently used.</param>
		/// <returns>True if the query for version information was successful, or false if
		/// it failed.</returns>
		public bool GetRmiVersion(VersionInfo clientVersion, out VersionInfo serverVersion)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.GetRmiVersion");
            }
            bool rv = this._rmi.GetVersion (clientVersion, out serverVersion);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.GetRmiVersion");
            }
            return rv;
		}

		/// <summary>
		/// Allows the client to obtain date and time information from the
		/// voice mail server.
		/// </summary>
		/// <param name="dateTime">Current date and time from the voice mail server.</param>
		/// <returns>True if the data was updated successfully; false if an error
		/// occurred</returns>
		public bool GetRciDateAndTime(ref DateTime dateTime)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.GetRciDateAndTime");
            }
            // The value is passed by ref, so Rci may leave it unchanged when the call fails; check
            // the return value before using it.
            bool rv = this._rci.GetDateAndTime (ref dateTime);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.GetRciDateAndTime");
            }
            return rv;
		}

		/// <summary>
		/// Allows the client to obtain date and time information from the
		/// voice mail server.
		/// </summary>
		/// <param name="dateTime">Current date and time from the voice mail server.</param>
		/// <returns>True if the data was updated successfully; false if an error
		/// occurred</returns>
		public bool GetRmiDateAndTime(ref DateTime dateTime)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.GetRmiDateAndTime");
            }
            // Same contract as GetRciDateAndTime, but the time comes from the Rmi connection.
            bool rv = this._rmi.GetDateAndTime (ref dateTime);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.GetRmiDateAndTime");
            }
            return rv;
		}

		/// <summary>
		/// Gets the first language in the ordered language list known to the
		/// voice mail server.
		/// </summary>
		/// <param name="languageShortName">Short name of the first language.</param>
		/// <param name="languageLongName">Long name of the first language.</param>
		public void GetFirstLanguageName(out string languageShortName, out string languageLongName)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.GetFirstLanguageName");
            }
            // Call this first to begin the language list, then call GetNextLanguageName for each
            // following entry; the position in the list is kept by Rci.
            this._rci.GetFirstLanguageName (out languageShortName, out languageLongName);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.GetFirstLanguageName");
            }
        }

        /// <summary>
        /// Gets the next language in the ordered language list known to the
        /// voice mail server.
        /// </summary>
        /// <param name="languageShortName">Short name of the next language.</param>
        /// <param name="languageLongName">Long name of the next language.</param>
        public void GetNextLanguageName(out string languageShortName, out string languageLongName)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.GetNextLanguageName");
            }
            this._rci.GetNextLanguageName (out languageShortName, out languageLongName);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.GetNextLanguageName");
            }
        }

		/// <summary>
		/// This call returns all of the currently cached greetings for the
		/// extension signed into for the current RCI session.  If the server is
		/// still streaming these down when this call is made - then they may not
		/// all be in place at the time of the call.
		/// </summary>
		/// <returns>Current greetings for this session.</returns>
		public List<GreetingInfo> CurrentGreetings
		{
			get
			{
                // The list is the one Rci holds; greetings still being streamed in may be missing
                // when this is read.
                return this._rci.CurrentGreetings;
			}
		}

		/// <summary>
		/// This call allows client to get the channel for the current call.
		/// </summary>
		/// <returns>Channel for the current call.</returns>
		public Channel CurrentCallChannel
		{
			get
			{
				return this._tapi.ChannelForCurrentCall;
			}
		}

		/// <summary>
		/// This call allows the client to query whether a session is currently
		/// open.  The other functions are defined to be no-op if that happens.
		/// </summary>
		/// <returns>True if a session is now open, false if not.</returns>
		public bool SessionIsOpen
		{
			get
			{
                return this._sessionIsOpen;
			}
		}

		/// <summary>
		/// This call returns an object represending access to the message
		/// store for the current session.  Only one session is ever open -
		/// and this object reflects the fact.
		/// </summary>
		/// <returns>Message Manager object.</returns>
		public IMessageManager MessageManager
		{
			get
			{
                // All of the manager properties below return the same Rmi session object, seen
                // through different interfaces.
                return this._rmi.CurrentSession;
			}
		}

		/// <summary>
		/// This call returns an object represending access to the group
		/// system for the current session.  Only one session is ever open -
		/// and this object reflects the fact.  This call is for creating,
		/// modifying and deleting user groups.
		/// </summary>
		/// <returns>Group Manager object.</returns>
		public IGroupManager GroupManager
		{
			get
			{
                return this._rmi.CurrentSession;
			}
		}

		/// <summary>
		/// This call returns an object represending access to the folder
		/// system for the current session.  Only one session is ever open -
		/// and this object reflects the fact.
		/// </summary>
		/// <returns>Folder Manager object.</returns>
		public IFolderManager FolderManager
		{
			get
			{
                return this._rmi.CurrentSession;
			}
		}

		/// <summary>
		/// This call returns an object represending access to the fax
		/// system for the current session.  This call is for managing fax
		/// extensions.
		/// </summary>
		/// <returns>Fax Manager object.</returns>
		public IFaxManager FaxManager
		{
			get
			{
                return this._rmi.CurrentSession;
			}
		}

		/// <summary>
		/// This call returns an object represending access to the entity
		/// system for the current session.  This call is generally for system
		/// administrators.
		/// </summary>
		/// <returns>Entity Manager object.</returns>
		public IEntityManager EntityManager
		{
			get
			{
                return this._rmi.CurrentSession;
			}
		}

		/// <summary>
		/// This call returns an object represending access to the user
		/// system for the current session.  Primary set/get methods for Administrator
		/// and User info.
		/// </summary>
		/// <returns>Users info object.</returns>
		public IUsersInfo UsersInfo
		{
			get
			{
                return this._rmi.CurrentSession;
			}
		}

		/// <summary>
		/// This object is for monitoring record volume activities of individual
		/// extensions on the voice mail server.  The generally use for this
		/// information is to create a higher refresh rate in the user interface.
		/// </summary>
		/// <returns>Live record info object.</returns>
		public ILiveRecordInfo LiveRecordInfo
		{
			get
			{
                return this._rmi.CurrentSession;
			}
		}
		#endregion

		#region Events

		#region Notifications from RCI and TAPI
		/// <summary>
		/// Notify observers of a new call.
		/// </summary>
		public event NewCallDelegate OnNewCall
		{
			add
			{
                // Subscribers are kept in private fields, so only the FireOn methods in this class
                // raise these events.
                _onNewCall += value;
			}

			remove
			{
                _onNewCall -= value;
			}
		}

		/// <summary>
		/// Notify observers of a change in the state of a call.
		/// </summary>
		public event StateChangeDelegate OnStateChange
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
		/// Notify observers of the completion of a command.
		/// </summary>
		public event CommandResultDelegate OnCommandResult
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
		/// Notify observers that the connection has ended.
		/// </summary>
		public event EndConnectionDelegate OnConnectionEnded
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
		/// Notify observers of the status of a MakeCall request.
		/// </summary>
		public event MakeCallStatusDelegate OnMakeCallStatus
		{
			add
			{
                _onMakeCallStatus += value;
			}

			remove
			{
                _onMakeCallStatus -= value;
			}
		}
		#endregion

		#region Notifications from RMI
		/// <summary>
		/// Notify observers of a deletion of a message.
		/// </summary>
		public event MessageDeletedDelegate OnMessageDeleted
		{
			add
			{
                _onMessageDeleted += value;
			}

			remove
			{
                _onMessageDeleted -= value;
			}
		}

		/// <summary>
		/// Notify observers of the addition of a message.
		/// </summary>
		public event MessageAddedDelegate OnMessageAdded
		{
			add
			{
                _onMessageAdded += value;
			}

			remove
			{
                _onMessageAdded -= value;
			}
		}

		/// <summary>
		/// Notify observers of the deletion of an entity.
		/// </summary>
		public event EntityDeletedDelegate OnEntityDeleted
		{
			add
			{
                _onEntityDeleted += value;
			}

			remove
			{
                _onEntityDeleted -= value;
			}
		}

		/// <summary>
		/// Notify observers of the addition of an entity.
		/// </summary>
		public event EntityAddedDelegate OnEntityAdded
		{
			add
			{
                _onEntityAdded += value;
			}

			remove
			{
                _onEntityAdded -= value;
			}
		}

		/// <summary>
		/// Notify observers of modification of a message.
		/// </summary>
		public event MessageModifiedDelegate OnMessageModified
		{
			add
			{
                _onMessageModified += value;
			}

			remove
			{
                _onMessageModified -= value;
			}
		}

		/// <summary>
		/// Notify observers of modification of an entity.
		/// </summary>
		public event EntityModifiedDelegate OnEntityModified
		{
			add
			{
                _onEntityModified += value;
			}

			remove
			{
                _onEntityModified -= value;
			}
		}

		/// <summary>
		/// Notify observers of shutdown of the server.
		/// </summary>
		public event RmiShutdownDelegate OnRmiShutdown
		{
			add
			{
                _onRmiShutdown += value;
			}

			remove
			{
                _onRmiShutdown -= value;
			}
		}

		/// <summary>
		/// Notify observers of entity sign-in.
		/// </summary>
		public event RmiEntitySignInDelegate OnRmiEntitySignIn
		{
			add
			{
                _onRmiEntitySignIn += value;
			}

			remove
			{
                _onRmiEntitySignIn -= value;
			}
		}

		/// <summary>
		/// Notify observers of entity sign-out.
		/// </summary>
		public event RmiEntitySignOutDelegate OnRmiEntitySignOut
		{
			add
			{
                _onRmiEntitySignOut += value;
			}

			remove
			{
                _onRmiEntitySignOut -= value;
			}
		}

		/// <summary>
		/// Notify observers of entity sign-in.
		/// </summary>
		public event RciEntitySignInDelegate OnRciEntitySignIn
		{
			add
			{
                _onRciEntitySignIn += value;
			}

			remove
			{
                _onRciEntitySignIn -= value;
			}
		}

		/// <summary>
		/// Notify observers of entity sign-out.
		/// </summary>
		public event RciEntitySignOutDelegate OnRciEntitySignOut
		{
			add
			{
                _onRciEntitySignOut += value;
			}

			remove
			{
                _onRciEntitySignOut -= value;
			}
		}

		/// <summary>
		/// Notify observers of termination of an entity.
		/// </summary>
		public event EntityKillDelegate OnEntityKill
		{
			add
			{
                _onEntityKill += value;
			}

			remove
			{
                _onEntityKill -= value;
			}
		}

		/// <summary>
		/// Notify observers of timeout of a callback.
		/// </summary>
		public event NotifyTimeoutDelegate OnNotifyTimeout
		{
			add
			{
                _onNotifyTimeout += value;
			}

			remove
			{
                _onNotifyTimeout -= value;
			}
		}

		/// <summary>
		/// Notify a client that a message has been
		/// unlinked from the fax library.
		/// </summary>
		public event FaxLibDeletedDelegate OnFaxLibDeleted
		{
			add
			{
                _onFaxLibDeleted += value;
			}

			remove
			{
                _onFaxLibDeleted -= value;
			}
		}

		/// <summary>
		/// Notify a client that a message has been
		/// linked into the fax library.
		/// </summary>
		public event FaxLibAddedDelegate OnFaxLibAdded
		{
			add
			{
                _onFaxLibAdded += value;
			}

			remove
			{
                _onFaxLibAdded -= value;
			}
		}

		/// <summary>
		/// Notify a client that a message has been
		/// modified in the fax library.
		/// </summary>
		public event FaxLibModifiedDelegate OnFaxLibModified
		{
			add
			{
                _onFaxLibModified += value;
			}

			remove
			{
                _onFaxLibModified -= value;
			}
		}
		#endregion
		#endregion

		#region Private call backs
		private void FireOnNewCall(Call call, CallerInfo callerInfo)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnNewCall");
            }
            // A null argument from Rci raises an exception in the code that fired the
            // notification, and subscribers are not called.
            if(call == null)
			{
                throw new ArgumentNullException();
			}
			if(callerInfo == null)
			{
                throw new ArgumentNullException();
			}

			// With no subscribers the notification is dropped.
			if(this._onNewCall != null) this._onNewCall(call, callerInfo);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnNewCall");
            }
        }

		private void FireOnStateChange(uint newState, Call call)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnStateChange");
            }
            // A notification without a call object is rejected rather than passed on.
            if(call == null)
			{
                throw new ArgumentNullException();
			}

			if(this._onStateChange != null) this._onStateChange(newState, call);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnStateChange");
            }
        }

		private void FireOnCommandResult(CommandCode command, CommandResultCode result, Call call)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnCommandResult");
            }
            if(call == null)
			{
                throw new ArgumentNullException();
			}

			if(this._onCommandResult != null) this._onCommandResult(command, result, call);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnCommandResult");
            }
        }

		private void FireOnConnectionEnded(ConnectionEndedReason reason)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnConnectionEnded");
            }
            // The reason is passed on without any check.
            if(this._onConnectionEnded != null) this._onConnectionEnded(reason);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnConnectionEnded");
            }
        }

		private void FireOnMakeCallStatus(MakeCallStatus status)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnMakeCallStatus");
            }
            // The status is passed on without any check, and dropped when there are no
            // subscribers.
            if(this._onMakeCallStatus != null) this._onMakeCallStatus(status);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnMakeCallStatus");
            }
        }

		private void FireOnMessageDeleted(ObjectID ID)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnMessageDeleted");
            }
            // Every Rmi notification passes through the same check: a null ID throws back to Rmi
            // and no subscriber is called.
            if(ID == null)
			{
                throw new ArgumentNullException();
			}

			if(this._onMessageDeleted != null) this._onMessageDeleted(ID);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnMessageDeleted");
            }
        }

		private void FireOnMessageAdded(ObjectID ID)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnMessageAdded");
            }
            if(ID == null)
			{
                throw new ArgumentNullException();
			}

			if(this._onMessageAdded != null) this._onMessageAdded(ID);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnMessageAdded");
            }
        }

		private void FireOnEntityDeleted(ObjectID ID)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnEntityDeleted");
            }
            if(ID == null)
			{
                throw new ArgumentNullException();
			}

			if(this._onEntityDeleted != null) this._onEntityDeleted(ID);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnEntityDeleted");
            }
        }

		private void FireOnEntityAdded(ObjectID ID)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnEntityAdded");
            }
            if (ID == null)
			{
                throw new ArgumentNullException();
			}

			if (this._onEntityAdded != null) this._onEntityAdded(ID);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnEntityAdded");
            }
        }

		private void FireOnMessageModified(ObjectID ID)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnMessageModified");
            }
            if(ID == null)
			{
                throw new ArgumentNullException();
			}

			if(this._onMessageModified != null) this._onMessageModified(ID);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnMessageModified");
            }
        }

		private void FireOnEntityModified(ObjectID ID)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnEntityModified");
            }
            if(ID == null)
			{
                throw new ArgumentNullException();
			}

			if(this._onEntityModified != null) this._onEntityModified(ID);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnEntityModified");
            }
        }

		private void FireOnRmiShutdown(ObjectID ID)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnRmiShutdown");
            }
            // A shutdown notice is expected to carry a null object ID rather than a null
            // reference; a null reference is rejected here like any other notification.
            if(ID == null)
			{
                throw new ArgumentNullException();
			}

			if(this._onRmiShutdown != null) this._onRmiShutdown(ID);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnRmiShutdown");
            }
        }

		/// <summary>
		/// Notify client that the RMI object has been
		/// signed into.
		/// </summary>
		/// <param name="ID">The ID of the entity so opened.</param>
		private void FireOnRmiEntitySignIn(ObjectID ID)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnRmiEntitySignIn");
            }
            if(ID == null)
			{
                throw new ArgumentNullException();
			}

			if(this._onRmiEntitySignIn != null) this._onRmiEntitySignIn(ID);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnRmiEntitySignIn");
            }
        }

		/// <summary>
		/// Notify client that the RMI object has been
		/// signed out of.
		/// </summary>
		/// <param name="ID">The ID of the entity so closed.</param>
		private void FireOnRmiEntitySignOut(ObjectID ID)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnRmiEntitySignOut");
            }
            if (ID == null)
			{
                throw new ArgumentNullException();
			}

			if (this._onRmiEntitySignOut != null) this._onRmiEntitySignOut(ID);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnRmiEntitySignOut");
            }
        }

		/// <summary>
		/// Notify client that the RCI object has been
		/// signed into.
		/// </summary>
		/// <param name="ID">The ID of the entity so opened.</param>
		private void FireOnRciEntitySignIn(ObjectID ID)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnRciEntitySignIn");
            }
            if(ID == null)
			{
                throw new ArgumentNullException();
			}

			if(this._onRciEntitySignIn != null) this._onRciEntitySignIn(ID);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnRciEntitySignIn");
            }
        }

		/// <summary>
		/// Notify client that the RCI object has been
		/// signed out of.
		/// </summary>
		/// <param name="ID">The ID of the entity so closed.</param>
		private void FireOnRciEntitySignOut(ObjectID ID)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnRciEntitySignOut");
            }
            if (ID == null)
			{
                throw new ArgumentNullException();
			}

			if (this._onRciEntitySignOut != null) this._onRciEntitySignOut(ID);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnRciEntitySignOut");
            }
        }

		private void FireOnEntityKill(ObjectID ID)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnEntityKill");
            }
            if(ID == null)
			{
                throw new ArgumentNullException();
			}

			if(this._onEntityKill != null) this._onEntityKill(ID);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnEntityKill");
            }
        }

		private void FireOnNotifyTimeout(ObjectID ID)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnNotifyTimeout");
            }
            if(ID == null)
			{
                throw new ArgumentNullException();
			}

			if(this._onNotifyTimeout != null) this._onNotifyTimeout(ID);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnNotifyTimeout");
            }
        }

		/// <summary>
		/// Notify object that a message has been
		/// unlinked from the fax library.
		/// </summary>
		/// <param name="ID">The ID of the message.</param>
		private void FireOnFaxLibDeleted(ObjectID ID)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnFaxLibDeleted");
            }
            if(ID == null)
			{
                throw new ArgumentNullException();
			}

			if(this._onFaxLibDeleted != null) this._onFaxLibDeleted(ID);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnFaxLibDeleted");
            }
        }

		/// <summary>
		/// Notify object that a message has been
		/// linked into the fax library.
		/// </summary>
		/// <param name="ID">The ID of the message.</param>
		private void FireOnFaxLibAdded(ObjectID ID)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnFaxLibAdded");
            }
            if(ID == null)
			{
                throw new ArgumentNullException();
			}

			if(this._onFaxLibAdded != null) this._onFaxLibAdded(ID);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnFaxLibAdded");
            }
        }

		/// <summary>
		/// Notify object that a message has been
		/// modified in the fax library.
		/// </summary>
		/// <param name="ID">The ID of the message.</param>
		private void FireOnFaxLibModified(ObjectID ID)
		{
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : VmClient.FireOnFaxLibModified");
            }
            if (ID == null)
			{
                throw new ArgumentNullException();
			}

			if(this._onFaxLibModified != null) this._onFaxLibModified(ID);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : VmClient.FireOnFaxLibModified");
            }
        }
		#endregion
	}
}
