using System;
using NLog;
using PelraVio.Network.RFW.ReparteeVMInterface;
using PelraVio.ViewCall.BusinessLayer.Interfaces;
using PelraVio.ViewCall.BusinessLayer.Objects;
using Defs = PelraVio.Network.RFW.ReparteeVMInterface.Defs;

namespace PelraVio.ViewCall.RFW.RFWService
{
	/// <summary>
	/// Implementation of the IVoicemailCall interface for R/FW voicemail calls.
	/// </summary>
	internal class RfwCall : IVoicemailCall, IVoicemailCallState, IVoicemailCallControl, IDisposable
    {
		private Logger _log = LogManager.GetCurrentClassLogger();

		private string _id = string.Empty;
        private SimpleSound _sound = null;
        private ReparteeVm _voiceMail = null;
        private ReparteeCall _call = null;
		private ReparteeCallerInfo _info = null;
        private VoicemailCallStatus _callStatus;
        private VoicemailCallResults _callResult;
        private bool _isCallActive = false;
		private bool _canAcceptCall = false;
		private bool _canHoldCall = false;
		private bool _canTakeMessage = false;
		private bool _canTransferCall = false;
		private bool _canMonitorCall = false;
		private bool _canHearScreen = false;
		private UserContact _contactInfo = null;
        private string _leftMessageID = string.Empty;
        private string _routedExtension = string.Empty;
        private bool _isWaitingCommandResult = false;
		private UserAccount _account = null;

		public event VoicemailCallHandler CallStateChanged;
		public event VoicemailCommandResponseHandler CommandResponse;

        /// <summary>
        /// Initializes a new instance of the <see cref="RfwCall"/> class.
        /// </summary>
        /// <param name="vms"></param>
        /// <param name="call"></param>
		/// <param name="info"></param>
        /// <param name="sound"></param>
        /// <param name="status"></param>
		/// <param name="account"></param>
        public RfwCall(ReparteeVm vms, ReparteeCall call, ReparteeCallerInfo info, SimpleSound sound, VoicemailCallStatus status, UserAccount account)
        {
			_voiceMail = vms;
			_sound = sound;
			// The ID is a new GUID for each instance and is not taken from the voicemail system's
			// call.
			_id = System.Guid.NewGuid().ToString();
            _call = call;
            _callStatus = status;
			_info = info;
			_account = account;

            // Initialize possible user options
            _isCallActive = true;
            _canAcceptCall = true;
			_canHoldCall = true;
			_canTakeMessage = true;
			_canTransferCall = true;
			_canMonitorCall = false;
			// Screening is offered from the start only when the caller has a voice name.
			// Monitoring stays off until the system reports state 420 or 8612.
			_canHearScreen = _info.CallerHasVoiceName;

			// Wire up rfw event handlers
			_voiceMail.OnStateChange += new ReparteeVm.StateChangeDelegate(Voicemail_OnStateChange);
			// Both handlers stay attached until Dispose removes them. Removing with a new delegate
			// works because delegates compare equal by target and method.
			_voiceMail.OnCommandResult += new ReparteeVm.CommandResultDelegate(Voicemail_OnCommandResult);
        }

		/// <summary>
		/// Class destructor
		/// </summary>
		~RfwCall()
		{
			this.Dispose();
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// After the first call _voiceMail is null, so a repeat call skips the unwiring.
			// Caller, CallerID, Account and Started read _info and throw NullReferenceException
			// once it is released.
			if (null != _voiceMail)
			{
				// Unwire event handlers
				_voiceMail.OnCommandResult -= new ReparteeVm.CommandResultDelegate(Voicemail_OnCommandResult);
				_voiceMail.OnStateChange -= new ReparteeVm.StateChangeDelegate(Voicemail_OnStateChange);
			}

			// Release references
			_sound = null;
			_voiceMail = null;
			_call = null;
			_info = null;
		}

		/// <summary>
		/// Gets the ID of the current instance.
		/// </summary>
		/// <value>The ID of the current instance.</value>
		public string ID
		{
			get { return _id;}
		}

        /// <summary>
        /// Gets the boolean indicating if waiting for a command to be executed.
        /// </summary>
        /// <value>If there is a command that is being executed.</value>
        public bool IsWaitingCommandResult
        {
            get { return _isWaitingCommandResult; }
        }

        /// <summary>
        /// Gets the caller's name.
        /// </summary>
        /// <value>The caller's name.</value>
        public string Caller
        {
            get
            {
				if (null != this.ContactInfo)
				{
					// string.Format always inserts the space, so with empty FirstName and LastName
					// the result is " ", not empty. The contact name is used only when the system
					// reported no caller name.
					string contact = string.Format("{0} {1}", this.ContactInfo.FirstName, this.ContactInfo.LastName);
					if (contact != string.Empty && _info.Name == string.Empty)
					{
						return contact;
					}
				}

                return _info.Name;
            }
        }

        /// <summary>
        /// Gets the caller ID of the caller.
        /// </summary>
        /// <value>The caller ID.</value>
        public string CallerID
        {
            get
            {
				// The contact's work number is used only when the system reported no phone and the
				// contact has one.
				if (null != this.ContactInfo && this.ContactInfo.WorkNumber != string.Empty && _info.Phone == string.Empty)
					return this.ContactInfo.WorkNumber;

                return _info.Phone;
            }
        }

        /// <summary>
        /// Gets the account the voicemail messasge was left to if any.
        /// </summary>
        /// <value>The account that the message was left to.</value>
        public string Account
        {
            get
            {
                return _info.Account;
            }
        }

        /// <summary>
        /// Returns the voicemail message ID of this voicemail call.
        /// </summary>
        /// <value>The voicemail message ID of this voicemail call.</value>
        public string LeftMessageID
        {
            get { return _leftMessageID; }
        }

        /// <summary>
        /// Returns the subscriber that this voicemail call was routed to.
        /// </summary>
        /// <value>The subscriber that this voicemail call was routed to.</value>
        public string RoutedExtension
        {
            get { return _routedExtension; }
        }

        /// <summary>
        /// Gets the start time of the call.
        /// </summary>
        /// <value>The start date/time of the call.</value>
        public System.DateTime Started
        {
            get { return _info.StartOfCallTime; }
        }

        /// <summary>
        /// Gets the current status of a call being handled at this Telephony Port.
        /// </summary>
        /// <value>The current status of this voicemail call.</value>
        public VoicemailCallStatus Status
        {
            get { return _callStatus; }
        }

        /// <summary>
        /// Gets the type of call in relation to voicemail.
        /// </summary>
        /// <value>The type of call in relation to voicemail.</value>
        public VoicemailCallType CallType
        {
            get { return VoicemailCallType.CompleteToVM; }
        }

         /// <summary>
        /// Gets the status of a call after it is no longer being handled at a Telephony Port.
        /// </summary>
        /// <value>The status of the call after it has been released from the Telephony Port.</value>
        public VoicemailCallResults Result
        {
            get { return _callResult; }
        }

        /// <summary>
        /// Gets or sets the contact info.
        /// </summary>
        /// <value>The contact info.</value>
		public UserContact ContactInfo
        {
			get { return _contactInfo; }
			set { _contactInfo = value; }
		}

        /// <summary>
        /// Gets whether or not the call is active.
        /// </summary>
        /// <value>If the call is still active.</value>
		public bool IsCallActive
        {
            get { return _isCallActive; }
        }

        /// <summary>
        /// Gets the boolean to determine wether or not the call can hear the screen.
        /// </summary>
        /// <value>If the call can hear the screen.</value>
        public bool CanHearScreen
		{
			get { return _canHearScreen; }
		}

		/// <summary>
		/// Gets the boolean to determine wether or not the call can be monitored.
		/// </summary>
		/// <value>If the call can be monitored.</value>
		public bool CanMonitorCall
        {
			get { return _canMonitorCall;}
		}

		/// <summary>
		/// Gets the boolean to determine wether or not the call can be accepted.
		/// </summary>
		/// <value>If the call can be accepted.</value>
		public bool CanAcceptCall
        {
			get { return _canAcceptCall;}
		}

		/// <summary>
		/// Gets the boolean to determine wether or not the call can be held.
		/// </summary>
		/// <value>If the call can be held.</value>
		public bool CanHoldCall
        {
			get { return _canHoldCall; }
		}

		/// <summary>
		/// Gets the boolean to determine wether or not the call can take a message.
		/// </summary>
		/// <value>If the call can take a message.</value>
		public bool CanTakeMessage
        {
			get { return _canTakeMessage;}
		}

		/// <summary>
		/// Gets the boolean to determine wether or not the call can be transfered.
		/// </summary>
		/// <value>If the call can be transferred.</value>
		public bool CanTransferCall
        {
			get { return _canTransferCall; }
		}

		/// <summary>
		/// Currently unsupported in the RFW.
		/// </summary>
		public bool CanMakeCall
		{
			get { return false; }
		}

		/// <summary>
        /// Accepts the call.
        /// </summary>
        /// <param name="number">The number the caller will be connected to. If empty or null the default 
        /// coverage will be used.
        /// </param>
        /// <param name="useSubscriberName">If the call should hear the subscribers name.</param>
        /// <param name="askCaller">If the caller should be asked if they would like to accept the call.</param>
		public void AcceptCall(string number, bool useSubscriberName, bool askCaller)
		{
			if (_log.IsTraceEnabled) _log.Trace("AcceptCall enter");

			// Execute the command and check the outcome
			if(!_voiceMail.TakeCall(_call))
			{
				// When the request is refused, only CommandResponse fires and the options and wait
				// flag stay unchanged. When it is accepted, the flags describe the pending command
				// until Voicemail_OnCommandResult clears the wait flag.
				this.FireCommandResponse(this, VoicemailCallCommand.Answer, VoicemailCommandResponse.AnswerCallFailed);
			}
			else
			{
				_isWaitingCommandResult = true;
				// Once the call is accepted, screening is the only option that can remain, and
				// only when the caller has a voice name.
				_canAcceptCall = false;
				_canHearScreen = _info.CallerHasVoiceName;
				_canHoldCall = false;
				_canMonitorCall = false;
				_canTakeMessage = false;
				_canTransferCall = false;
				this.FireStateChanged();
			}

			if (_log.IsTraceEnabled) _log.Trace("AcceptCall exit");
		}

        /// <summary>
        /// Holds the call.
        /// </summary>
        /// <param name="useSubscriberName">If the call should hear the subscribers name.</param>
        /// <param name="askCaller">If the caller should be asked if they would like to hold.</param>
		public void HoldCall(bool useSubscriberName, bool askCaller)
        {
			if (_log.IsTraceEnabled) _log.Trace("HoldCall enter");

			// Execute the command and check the outcome
			if(!_voiceMail.RequestHold(_call))
			{
				this.FireCommandResponse(this, VoicemailCallCommand.Hold, VoicemailCommandResponse.HoldCallFailed);
			}
			else
			{
				_isWaitingCommandResult = true;
				// While a hold is pending, the subscriber can still accept, take a message or
				// transfer.
				_canAcceptCall = true;
				_canHearScreen = _info.CallerHasVoiceName;
				_canHoldCall = false;
				_canMonitorCall = false;
				_canTakeMessage = true;
				_canTransferCall = true;
				this.FireStateChanged();
			}

			if (_log.IsTraceEnabled) _log.Trace("HoldCall exit");
        }

        /// <summary>
		/// Routes the call to the specified destination.
		/// </summary>
		/// <param name="destination">The destination of the transfer.</param>
        /// <param name="subscriberID">The subscriber ID.</param>
        /// <param name="useSubscriberName">If the call should hear the subscribers name.</param>
        /// <param name="askCaller">If the caller should be asked if they would like to be transfered.</param>
        public void RouteCall(string destination, string subscriberID, bool useSubscriberName, bool askCaller)
        {
			if (_log.IsTraceEnabled) _log.Trace("RouteCall enter");

			// This is checked before any command is sent, so a bad destination changes no state.
			if (String.IsNullOrEmpty(destination))
				throw new ArgumentOutOfRangeException(@"Argument [destination] can not be null or empty.");

			// Execute the command and check the outcome
			if(!_voiceMail.Transfer(_call, destination))
			{
				this.FireCommandResponse(this, VoicemailCallCommand.Repatriate, VoicemailCommandResponse.RepatriateToPrivateLineFailed);
			}
			else
			{
				_isWaitingCommandResult = true;
				// Every option is off after a transfer, but IsCallActive stays true until a
				// terminal state arrives.
				_canAcceptCall = false;
				_canHearScreen = false;
				_canHoldCall = false;
				_canMonitorCall = false;
				_canTakeMessage = false;
				_canTransferCall = false;
				this.FireStateChanged();
			}

			if (_log.IsTraceEnabled) _log.Trace("RouteCall exit");
        }
    
        /// <summary>
        /// Starts monitoring of the message.
        /// </summary>
		public bool MonitorMessageStart()
        {
			if (_log.IsTraceEnabled) _log.Trace("MonitorMessage enter");

			bool success = false;
			// OnPlaySoundCallback is handed to the voicemail system so that audio plays through
			// _sound. The method returns true only when Eavesdrop accepts the request.
			if(!_voiceMail.Eavesdrop(_call, new ReparteeVm.PlaySoundAsyncDelegate(OnPlaySoundCallback)))
			{
				this.FireCommandResponse(this, VoicemailCallCommand.Monitor, VoicemailCommandResponse.MonitorCallStartedFailed);
			}
			else
			{
				_isWaitingCommandResult = true;
				_canAcceptCall = true;
				_canHearScreen = false;
				_canHoldCall = false;
				_canMonitorCall = false;
				_canTakeMessage = false;
				_canTransferCall = true;
				this.FireStateChanged();
				success = true;
			}

			if (_log.IsTraceEnabled) _log.Trace("MonitorMessage exit");

			return success;
        }

        /// <summary>
        /// Stops monioring of the message.
        /// </summary>
		public void MonitorMessageStop()
		{
			if (_log.IsDebugEnabled) _log.Debug("MonitorMessageStop enter");

			if (_log.IsDebugEnabled) _log.Debug("MonitorMessageStop exit");
		}

        /// <summary>
        /// Takes the specified message.
        /// </summary>
        /// <param name="greeting">The greeting associated with the call.</param>
        public void TakeMessage(UserGreeting greeting)
		{
			if (_log.IsTraceEnabled) _log.Trace("TakeMessage enter");

			// This is checked before greeting.Filename is read, so a null greeting throws here
			// rather than inside the voicemail call.
			if (null == greeting)
				throw new ArgumentOutOfRangeException(@"Argument [greeting] can not be null");

			// Execute the command and check the outcome
			if(!_voiceMail.TakeMessage(_call, greeting.Filename))
			{
				this.FireCommandResponse(this, VoicemailCallCommand.Message, VoicemailCommandResponse.TakeMessageFailed);
			}
			else
			{
				_isWaitingCommandResult = true;
				_canAcceptCall = true;
				_canHearScreen = _info.CallerHasVoiceName;
				_canHoldCall = true;
				_canMonitorCall = false;
				_canTakeMessage = false;
				_canTransferCall = true;
				this.FireStateChanged();
			}

			if (_log.IsTraceEnabled) _log.Trace("TakeMessage exit");
        }

        /// <summary>
        /// Convenience method for the voicemail subscriber to allow hear who is calling.
        /// </summary>
        public void ScreenCall()
        {
			if (_log.IsTraceEnabled) _log.Trace("ScreenCall enter");

			// Execute the command and check the outcome
			if(!_voiceMail.SayWhoItIs(_call, new ReparteeVm.PlaySoundAsyncDelegate(OnPlaySoundCallback)))
			{
				this.FireCommandResponse(this, VoicemailCallCommand.Screen, VoicemailCommandResponse.ScreenCallFailed);
			}
			else
			{
				_isWaitingCommandResult = true;
				_canAcceptCall = true;
				// Screening turns itself off. It becomes available again only when Accept, Hold or
				// TakeMessage resets it from CallerHasVoiceName.
				_canHearScreen = false;
				_canHoldCall = true;
				_canMonitorCall = true;
				_canTakeMessage = true;
				_canTransferCall = true;
				FireStateChanged();
			}

			if (_log.IsTraceEnabled) _log.Trace("ScreenCall exit");
        }

		/// <summary>
		/// Callback delegate for playing sounds asynchronously.
		/// </summary>
		/// <param name="remoteSoundFilename">Remote sound filename.</param>
		/// <returns>If the sound was started.</returns>
		public bool OnPlaySoundCallback(string remoteSoundFilename)
		{
			if (_log.IsTraceEnabled) _log.Trace("OnPlaySoundCallback enter");

			// This throws outside the try, so an empty name reaches the caller. Exceptions from
			// PlaySoundAsync are only logged and reported as false.
			if (String.IsNullOrEmpty(remoteSoundFilename))
				throw new ArgumentOutOfRangeException(@"Argument [remoteSoundFilename] can not be null or empty.");

			bool success = false;
			try
			{
				success = _sound.PlaySoundAsync(remoteSoundFilename);
			}
			catch(Exception ex)
			{
				_log.Error("OnPlaySoundCallback.Exception: {0} - {1}", ex.Message, ex);
			}

			if (_log.IsTraceEnabled) _log.Trace("OnPlaySoundCallback exit");
			return success;
		}

        /// <summary>
        /// Handles the State change events from the voicemail interface.
        /// </summary>
        /// <param name="newState">Specifies the new state for the call.</param>
        /// <param name="call">Specifies the call associated with the 
        /// state change.</param>
        private void Voicemail_OnStateChange(uint newState, ReparteeCall call)
		{
			if (_log.IsTraceEnabled) _log.Trace("Voicemail_OnStateChange enter");
			// Every RfwCall subscribes to the same ReparteeVm, so each instance receives state
			// changes for all calls; this check drops those for other calls before anything is
			// logged or changed.
			if (!_call.Equals(call))
				return;

			// Call handler
			if(_log.IsInfoEnabled) _log.Info("State Changed: Call={0} NewState={1}", call.ToString(), newState);

			// If the call has terminated off the beeps or was released before any stopgo actions are confirmed than cancel and say goodbye.
			if(Defs.Consts.BXS_A_CALL_ABANDONED == newState ||
				Defs.Consts.BXS_A_XFER_COMPLETE == newState ||
				Defs.Consts.BXS_A_SAY_BYE == newState ||
				Defs.Consts.BXS_A_ROUTED_SELF == newState ||
				Defs.Consts.BXS_A_ROUTED_BY_SYS == newState ||
				Defs.Consts.BXS_V_ROUTED_BY_CLIENT == newState ||
				Defs.Consts.BXS_A_MSG_LEFT == newState)
			{
				// Make sure we are not playing a sound or if we are cancel it.
				if (VoicemailCallStatus.Monitor == _callStatus && _sound.IsPlaying)
					_sound.EndSoundThread();

				// The sound check above must read _callStatus before this switch overwrites it
				// with Idle. Keep these cases in step with the codes listed in the if: a code
				// listed there but missing here still marks the call inactive but leaves status
				// and result unchanged.
				switch(newState)
				{
					case Defs.Consts.BXS_A_CALL_ABANDONED:
						_callStatus = VoicemailCallStatus.Idle;
						_callResult = VoicemailCallResults.CallAbandoned;
						break;
					case Defs.Consts.BXS_A_XFER_COMPLETE:
						_callStatus = VoicemailCallStatus.Idle;
						_callResult = VoicemailCallResults.LineDisconnected;
						break;
					case Defs.Consts.BXS_A_SAY_BYE:
						_callStatus = VoicemailCallStatus.Idle;
						_callResult = VoicemailCallResults.ProgressDisconnect;
						break;
					case Defs.Consts.BXS_A_ROUTED_SELF:
						_callStatus = VoicemailCallStatus.Idle;
						_callResult = VoicemailCallResults.CallReleased;
						break;
					case Defs.Consts.BXS_A_ROUTED_BY_SYS:
						_callStatus = VoicemailCallStatus.Idle;
						_callResult = VoicemailCallResults.StopGo;
						break;
					case Defs.Consts.BXS_V_ROUTED_BY_CLIENT:
						_callStatus = VoicemailCallStatus.Idle;
						_callResult = VoicemailCallResults.LineDisconnected;
						break;
					case Defs.Consts.BXS_A_MSG_LEFT:
						_callStatus = VoicemailCallStatus.Idle;
						_callResult = VoicemailCallResults.Answered;
						break;
				}

				// Set flags accordingly
				_isCallActive = false;
				// A terminal state turns every option off. _isCallActive is set back to true only
				// by the constructor, so the call never becomes active again.
				_canAcceptCall = false;
				_canHearScreen = false;
				_canHoldCall = false;
				_canMonitorCall = false;
				_canTakeMessage = false;
				_canTransferCall = false;

				// Fire results for events
				this.FireStateChanged();
			}
			else
			{
				// Process other calls states
				switch(newState)
				{
					// Each case changes only the fields it names; the others keep whatever the
					// last command or state set. Codes with no case change nothing but still raise
					// CallStateChanged below.
					case Defs.Consts.BXS_V_HOLD_INIT:
						_log.Debug("Initialize hold");
						_callStatus = VoicemailCallStatus.Hold;
						_canHoldCall = false;
						_canMonitorCall = false;
						_canTakeMessage = true;
						break;
					case Defs.Consts.BXS_V_OFFER_HOLD1:
						_log.Debug("Ask caller to hold");
						_callStatus = VoicemailCallStatus.Hold;
						_canHoldCall = false;
						_canMonitorCall = false;
						_canTakeMessage = true;
						break;
					case Defs.Consts.BXS_V_HOLD_OPTS:
						_log.Debug("Offer hold options to caller");
						_callStatus = VoicemailCallStatus.Hold;
						_canHoldCall = false;
						_canMonitorCall = false;
						_canTakeMessage = true;
						break;
					case Defs.Consts.BXS_V_HOLD_MUSIC:
						_log.Debug("Playing hold music");
						_callStatus = VoicemailCallStatus.HoldMusic;
						_canHoldCall = false;
						_canMonitorCall = false;
						_canTakeMessage = true;
						break;
					// This state leaves the accept, hold, message and transfer options as they
					// were.
					case Defs.Consts.BXS_V_NOW_AVAIL:
						_log.Debug("Now available");
						_callStatus = VoicemailCallStatus.AvailableToPortForSwitchInOutbound;
						_canMonitorCall = false;
						break;
					case Defs.Consts.BXS_H_XFER_SAY:
						_log.Debug("Holding transfer message");
						_callStatus = VoicemailCallStatus.HoldMusic;
						_canHoldCall = false;
						_canMonitorCall = false;
						break;
					// 420 and 8612 are the only states that turn monitoring on. The check after
					// this switch ends any playing sound whenever _canMonitorCall is false.
					case Defs.Consts.BXS_A_RECORD_MSG:
						_log.Debug("Recording message");
						_callStatus = VoicemailCallStatus.Monitor;
						_callResult = VoicemailCallResults.Answered;
						_canTakeMessage = false;
						_canMonitorCall = true;
						break;
					case Defs.Consts.BXS_V_RECORD_MSG:
						_log.Debug("Recording message per client request");
						_callStatus = VoicemailCallStatus.Monitor;
						_callResult = VoicemailCallResults.Answered;
						_canTakeMessage = false;
						_canMonitorCall = true;
						break;
					// These two codes only turn monitoring off, which makes the check after the
					// switch stop any sound still playing.
					case Defs.Consts.BXS_A_RECORD_OFFER_EDIT:
					case Defs.Consts.BXS_V_RECORD_OFFER_EDIT:
						_canMonitorCall = false;
						break;
				}

				// Make sure we are not playing a sound or if we are cancel it.
				if (!_canMonitorCall && _sound.IsPlaying)
					_sound.EndSoundThread();

				// Fire state change to wire events that an update has occurred
				FireStateChanged();
			}

			if (_log.IsTraceEnabled) _log.Trace("Voicemail_OnStateChange exit");
        }

		/// <summary>
		/// Handles the Command Result change events from the voicemail interface.
		/// </summary>
		/// <param name="command">Specifies the command associated with the response.</param>
		/// <param name="result">Specifies the result of the command.</param>
		/// <param name="call">Specifies the call associated with the command.</param>
		private void Voicemail_OnCommandResult(Defs.Enums.CommandCode command, Defs.Enums.CommandResultCode result, ReparteeCall call)
		{
			if (_log.IsTraceEnabled) _log.Trace("Voicemail_OnCommandResult exit");

			if(_log.IsInfoEnabled) _log.Info("Command Result: command = [{0}] result = [{1}]", command, result);

			// Results for other calls on the shared voicemail system are ignored.
			if (!_call.Equals(call))
				return;

			// Turn off command result wait
			_isWaitingCommandResult = false;

			// Each case below overwrites both values. Commands with no case return without raising
			// CommandResponse, but the wait flag above has already been cleared.
			VoicemailCallCommand rfwCommand = VoicemailCallCommand.Answer;
			VoicemailCommandResponse rfwResponse = VoicemailCommandResponse.AnswerCallFailed;
			switch(command)
			{
				case Defs.Enums.CommandCode.Answer:
					rfwCommand = VoicemailCallCommand.Answer;
					switch(result)
					{
						case Defs.Enums.CommandResultCode.Success:
							rfwResponse = VoicemailCommandResponse.AnswerCallAccepted;
							break;
						// Any result other than Success, including codes not named here, is
						// reported as a failure.
						default:
						case Defs.Enums.CommandResultCode.Failed:
							rfwResponse = VoicemailCommandResponse.AnswerCallFailed;
							break;
					}
					break;
				// GoPlay results are reported as the Message command with the TakeMessage
				// responses, the same pair TakeMessage raises when its request is refused.
				case Defs.Enums.CommandCode.GoPlay:
					rfwCommand = VoicemailCallCommand.Message;
					switch(result)
					{
						case Defs.Enums.CommandResultCode.Success:
							rfwResponse = VoicemailCommandResponse.TakeMessageAccepted;
							break;
						default:
						case Defs.Enums.CommandResultCode.Failed:
							rfwResponse = VoicemailCommandResponse.TakeMessageFailed;
							break;
					}
					break;
				case Defs.Enums.CommandCode.Hold:
					rfwCommand = VoicemailCallCommand.Hold;
					switch(result)
					{
						case Defs.Enums.CommandResultCode.Success:
							rfwResponse = VoicemailCommandResponse.HoldCallAccepted;
							break;
						default:
						case Defs.Enums.CommandResultCode.Failed:
							rfwResponse = VoicemailCommandResponse.HoldCallFailed;
							break;
					}
					break;
				// Transfer results use Repatriate, matching what RouteCall raises when its request
				// is refused.
				case Defs.Enums.CommandCode.Transfer:
					rfwCommand = VoicemailCallCommand.Repatriate;
					switch(result)
					{
						case Defs.Enums.CommandResultCode.Success:
							rfwResponse = VoicemailCommandResponse.RepatriateToPrivateLineAccepted;
							break;
						default:
						case Defs.Enums.CommandResultCode.Failed:
							rfwResponse = VoicemailCommandResponse.RepatriateToPrivateLineFailed;
							break;
					}
					break;
				default:
					return;		// No response is reported to the client for other commands.
			}

			// Fire event for client
			FireCommandResponse(this, rfwCommand, rfwResponse);

			if (_log.IsTraceEnabled) _log.Trace("Voicemail_OnCommandResult exit");
        }

        /// <summary>
        /// Fires the Voicemail call state change event.
        /// </summary>
        private void FireStateChanged()
		{
			if (_log.IsTraceEnabled) _log.Trace("Voicemail_OnCommandResult exit");

			// The null check covers having no listeners. Handlers run synchronously on the thread
			// that raised the voicemail event or issued the command.
			if (null != CallStateChanged)
			{
				CallStateChanged(this);
			}

			if (_log.IsTraceEnabled) _log.Trace("Voicemail_OnCommandResult exit");
        }

        /// <summary>
        /// Fires the Voicemail command response event.
        /// </summary>
        /// <param name="call">The call the command response is applied to.</param>
		/// <param name="cmd">The command associated with the repsonse.</param>
        /// <param name="result">The result of the command.</param>
		private void FireCommandResponse(IVoicemailCall call, VoicemailCallCommand cmd, VoicemailCommandResponse result)
		{
			if (_log.IsTraceEnabled) _log.Trace("Voicemail_OnCommandResult exit");

			// With no listener attached, the response is dropped without any error.
			if (null != CommandResponse)
			{
				CommandResponse(call, cmd, result);
			}

			if (_log.IsTraceEnabled) _log.Trace("Voicemail_OnCommandResult exit");
        }
    }
}
