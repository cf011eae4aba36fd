/*
 * Places a call through a remote telephony server over RPC: MakeCall opens a line and calls the
 * origin number, and server line callbacks then carry the call through a transfer to the target
 * number. ExecCallback, registered at construction, decodes each callback, and LineCallback acts
 * on it according to the Line's State, moving from Calling through TransferStart and
 * TransferDialing until EndTransfer joins the calls and closes the line. The single _line field
 * holds all call state, so one call runs at a time. Each RPC helper throws on a null reply or an
 * error code, most after raising Aborted through OnMakeCallStatus.
 */
using System;
using System.Net;
using PelraVio.Network.RFW.ReparteeRPC;
using PelraVio.Network.RFW.ReparteeVMInterface.Defs;
using NLog;

namespace PelraVio.Network.RFW.ReparteeVMInterface
{
	/// <summary>
	/// Implements the interface for activating TAPI
	/// </summary>
	public class ReparteeTapi : ReparteeVmRpcClient
	{
		#region constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="serverName">
		/// Server name to connect to
		/// </param>
		/// <param name="serverPort">
		/// Port number to connect to
		/// </param>
		public ReparteeTapi(string serverName, int serverPort)
			: base(serverName, serverPort)
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			// Registers the callback handler as soon as the base client exists, so either
			// constructor receives line callbacks.
			InitTapi();

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="serverAddress">
		/// <see cref="IPAddress"/> of server to connect to
		/// </param>
		/// <param name="serverPort">
		/// Port number to connect to
		/// </param>
		public ReparteeTapi(IPAddress serverAddress, int serverPort)
			: base(serverAddress, serverPort)
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			InitTapi();

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		#endregion constructors

		#region public methods

		/// <summary>
		/// Overridden to do cleanup
		/// </summary>
		/// <param name="disposedByUser">
		/// Indicates whether object was disposed by application
		/// </param>
		protected override void Free(bool disposedByUser)
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			// CloseLine sits in a finally so the line is closed even if DropCall throws, and the
			// outer finally clears the VM connection and runs base.Free even if closing fails.
			try
			{
				if (_line != null)
				{ // close line
					try
					{
						DropCall();
					}
					finally
					{
						CloseLine();
					}
				}
			}
			finally
			{
				_vmRpcConnection = null;

				base.Free(disposedByUser);
			}

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// Initiates an outbound call.
		/// </summary>
		/// <param name="originPhoneNumber">
		/// Phone number to call for origination of the connection
		/// </param>
		/// <param name="phoneNumberToDial">
		/// The phone number to transfer the originating party to
		/// </param>
		/// <returns>
		/// True if successful, false otherwise.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// Thrown when <paramref name="originPhoneNumber"/> or <paramref name="phoneNumberToDial"/> is null
		/// </exception>
		public bool MakeCall(string originPhoneNumber, string phoneNumberToDial)
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			if (originPhoneNumber == null)
				throw new ArgumentNullException();

			if (phoneNumberToDial == null)
				throw new ArgumentNullException();

			// Raised before the line is checked, so subscribers see CallingSubscriber even when
			// the call is then refused.
			FireOnMakeCallStatus(Defs.Enums.MakeCallStatus.CallingSubscriber);

			bool success = false;

			// Lets the catch below tear down only a line this call opened, never one already in
			// use.
			bool lineWasOpen = (_line != null);

			try
			{ // open and validate that the line was opened
				if (_line == null)
				{ // start new call
					_line = OpenLine(originPhoneNumber);

					if (_line == null)
						throw new ReparteeVmException("Unable to open TAPI line");

					// LineCallback starts the transfer to this number once the origin call reports
					// connected; MakeCall only starts the first leg, so true means the call was
					// placed, not that the transfer finished.
					_line.TransferNumber = phoneNumberToDial;
					Call(originPhoneNumber);
					success = true;
				}
				else
				{ // attempted to make a call while on another
					// Caught below. The catch leaves the line already open, and the earlier call
					// on it, untouched.
					throw new ReparteeVmException("Attempt to make call on already open line");
				}
			}
			catch (Exception e)
			{ // fire status that we aborted
				// Every exception is absorbed and reported as a false return; the RPC helpers
				// raise Aborted themselves before throwing.
				if (_log.IsErrorEnabled)
					_log.Error("Exception caught making call : " + e.Message + " : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

				// If OpenLine threw, _line is still null and nothing is torn down; if Call failed
				// after the line opened, the line is closed here.
				if (_line != null && !lineWasOpen)
				{ // abort
					DropCall();
					CloseLine();
					FireOnMakeCallStatus(Defs.Enums.MakeCallStatus.Aborted);
				}
			}

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			return success;
		}

		/// <summary>
		/// DropCall and CloseLine do nothing without a line or call, yet Aborted is raised
		/// regardless, so subscribers see it even when nothing was active.
		/// </summary>
		public void EndCall()
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			DropCall();
			CloseLine();
			FireOnMakeCallStatus(Defs.Enums.MakeCallStatus.Aborted);

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		#endregion public methods

		#region private methods

		/// <summary>
		/// Second leg of the call: SetupTransfer obtains a new call handle for the target number,
		/// then Dial dials it; RPC errors propagate through LineCallback out of ExecCallback.
		/// </summary>
		private void StartTransfer()
		{ // try to setup transfer
			CallInfo call = SetupTransfer();

			// try to dial the other phone number
			Dial(call);
		}

		/// <summary>
		/// Opens a line on the default device and wraps the returned handle in a Line. Only an
		/// error code of 0 counts as success; a null reply or any other code raises Aborted and
		/// throws, so a null return never reaches MakeCall.
		/// </summary>
		private Line OpenLine(string callerPhoneNumber)
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			if (callerPhoneNumber == null)
				throw new ArgumentNullException();

			Line line = null;

			// setup for remote procedure call
			RpcBytestream rpcParams = new RpcBytestream();

			// Cast to uint so the same Write overload is used as for the six values that follow.
			rpcParams.Write((uint)_DefaultDeviceId);
			rpcParams.Write(0u);
			rpcParams.Write(4u);
			rpcParams.Write(1u);
			rpcParams.Write(0u);
			rpcParams.Write(0u);
			rpcParams.Write(0u);

			// call remote procedure
			RpcBytestream rpcReturn = RpcHelper.CallRemoteProcedure((ushort)VmRpcId.OpenLine, rpcParams);

			if (rpcReturn != null)
			{ // clear current position
				rpcReturn.ResetPosition();

				// read error
				int error;

				rpcReturn.Read(out error);

				if (error == 0)
				{ // create new line
					uint lineHandle;

					// read line handle
					rpcReturn.Read(out lineHandle);
					line = new Line(lineHandle);
				}
				else
				{
					// Turning a failed reply into null lets the single check below handle both a
					// missing reply and an error code.
					rpcReturn = null;
				}
			}

			if (rpcReturn == null)
			{
				if (_log.IsWarnEnabled)
					_log.Warn("Error opening TAPI line : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

				FireOnMakeCallStatus(Defs.Enums.MakeCallStatus.Aborted);
				throw new ReparteeVmException("Error opening TAPI line");
			}

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			return line;
		}

		/// <summary>
		/// Requires _line to be set. Unlike OpenLine, any non-negative result is accepted, and the
		/// call handle that follows becomes CurrentCall with State Calling.
		/// </summary>
		private void Call(string numberToCall)
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			if (numberToCall == null)
				throw new ArgumentNullException();

			// setup for remote procedure call
			RpcBytestream rpcParams = new RpcBytestream();

			rpcParams.Write(_line.ReparteeLineHandle);
			rpcParams.Write((ushort)0);
			rpcParams.Write(numberToCall, true);
			rpcParams.Write(0u);

			// call remote procedure
			RpcBytestream rpcReturn = RpcHelper.CallRemoteProcedure((ushort)VmRpcId.StartOutgoingCall, rpcParams);

			if (rpcReturn != null)
			{ // clear current position
				rpcReturn.ResetPosition();

				// validate the return
				int rpcError;

				rpcReturn.Read(out rpcError);

				if (rpcError >= 0)
				{ // read handle and create new call
					uint callHandle;

					// read call handle
					rpcReturn.Read(out callHandle);
					_line.CurrentCall = new CallInfo(callHandle, numberToCall);
					_line.State = Line.Status.Calling;
				}
				else
				{
					rpcReturn = null;
				}
			}

			if (rpcReturn == null)
			{
				if (_log.IsWarnEnabled)
					_log.Warn("Error making TAPI call : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

				FireOnMakeCallStatus(Defs.Enums.MakeCallStatus.Aborted);
				throw new ReparteeVmException("Error making TAPI call");
			}

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// Only a negative result counts as failure; success changes no state here, as further
		/// progress arrives through LineCallback.
		/// </summary>
		private void Dial(CallInfo call)
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			if (call == null)
				throw new ArgumentNullException();

			// setup for remote procedure call
			RpcBytestream rpcParams = new RpcBytestream();

			rpcParams.Write(call.ReparteeCallHandle);
			rpcParams.Write(call.PhoneNumber, true);
			rpcParams.Write(0u);

			// call remote procedure
			RpcBytestream rpcReturn = RpcHelper.CallRemoteProcedure((ushort)VmRpcId.Dial, rpcParams);

			if (rpcReturn != null)
			{ // clear current position
				rpcReturn.ResetPosition();

				// validate the return
				int rpcError;

				rpcReturn.Read(out rpcError);

				if (rpcError < 0)
					rpcReturn = null;
			}

			if (rpcReturn == null)
			{
				if (_log.IsWarnEnabled)
					_log.Warn("Error dialing TAPI line : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

				FireOnMakeCallStatus(Defs.Enums.MakeCallStatus.Aborted);
				throw new ReparteeVmException("Error dialing TAPI line");
			}

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// Issues the RPC only with a current call and no transfer call yet; otherwise it returns
		/// whatever TransferCall holds, and a null there makes Dial throw ArgumentNullException. On
		/// success TransferNumber is moved into the new CallInfo and cleared, so a later connected
		/// callback drops the call instead of starting a second transfer.
		/// </summary>
		private CallInfo SetupTransfer()
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			if (_line.CurrentCall != null && _line.TransferCall == null)
			{ // setup for remote procedure call
				RpcBytestream rpcParams = new RpcBytestream();

				rpcParams.Write(_line.CurrentCall.ReparteeCallHandle);

				// call remote procedure
				RpcBytestream rpcReturn = RpcHelper.CallRemoteProcedure((ushort)VmRpcId.StartTransfer, rpcParams);

				if (rpcReturn != null)
				{ // clear current position
					rpcReturn.ResetPosition();

					// validate the return
					int rpcError;

					rpcReturn.Read(out rpcError);

					if (rpcError == 0)
					{ // read handle and create new call
						uint callHandle;

						// read call handle
						rpcReturn.Read(out callHandle);
						_line.TransferCall = new CallInfo(callHandle, _line.TransferNumber);
						_line.TransferNumber = null;
						_line.State = Line.Status.TransferStart;
					}
					else
					{
						rpcReturn = null;
					}
				}

				if (rpcReturn == null)
				{
					if (_log.IsWarnEnabled)
						_log.Warn("Error setting up TAPI transfer : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

					FireOnMakeCallStatus(Defs.Enums.MakeCallStatus.Aborted);
					throw new ReparteeVmException("Error setting up TAPI transfer");
				}
			}

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			return _line.TransferCall;
		}

		/// <summary>
		/// Acts only in TransferDialing with a current call, sending the original and transfer
		/// handles. On success TransferCall is cleared, the original call dropped and the line
		/// closed before CompletedSuccessfully is raised.
		/// </summary>
		private void EndTransfer()
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			if (_line.CurrentCall != null && _line.State == Line.Status.TransferDialing)
			{ // setup for remote procedure call
				RpcBytestream rpcParams = new RpcBytestream();

				rpcParams.Write(_line.CurrentCall.ReparteeCallHandle);

				// Throws before the RPC is sent and without raising Aborted.
				if (_line.TransferCall == null)
					throw new ReparteeVmException("TAPI transfer call not set properly");

				rpcParams.Write(_line.TransferCall.ReparteeCallHandle);

				// call remote procedure
				RpcBytestream rpcReturn = RpcHelper.CallRemoteProcedure((ushort)VmRpcId.EndTransfer, rpcParams);

				if (rpcReturn != null)
				{ // clear current position
					rpcReturn.ResetPosition();

					// validate the return
					int rpcError;

					rpcReturn.Read(out rpcError);

					if (rpcError == 0)
					{
						_line.TransferCall = null;
						DropCall();
						CloseLine();
						FireOnMakeCallStatus(Defs.Enums.MakeCallStatus.CompletedSuccessfully);
					}
					else
					{
						rpcReturn = null;
					}
				}

				if (rpcReturn == null)
				{
					if (_log.IsWarnEnabled)
						_log.Warn("Error ending TAPI transfer : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

					FireOnMakeCallStatus(Defs.Enums.MakeCallStatus.Aborted);
					throw new ReparteeVmException("Error ending TAPI transfer");
				}
			}

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// The call fields are cleared before the result is checked, so after a failed drop the
		/// line no longer refers to the call, State keeps its old value, and the method throws
		/// without raising Aborted. Without a line or call it does nothing.
		/// </summary>
		private void DropCall()
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			if (_line != null && _line.CurrentCall != null)
			{ // setup for remote procedure call
				RpcBytestream rpcParams = new RpcBytestream();

				rpcParams.Write(_line.CurrentCall.ReparteeCallHandle);

				// call remote procedure
				RpcBytestream rpcReturn = RpcHelper.CallRemoteProcedure((ushort)VmRpcId.DropCall, rpcParams);

				if (rpcReturn != null)
				{ // clear current position
					rpcReturn.ResetPosition();

					// validate the return
					int rpcError;

					rpcReturn.Read(out rpcError);

					if (rpcError != 0)
						rpcReturn = null;
				}

				// reset call
				_line.CurrentCall = null;
				_line.TransferCall = null;
				_line.TransferNumber = null;

				if (rpcReturn == null)
				{
					if (_log.IsWarnEnabled)
						_log.Warn("Error dropping TAPI call : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

					throw new ReparteeVmException("Error dropping TAPI call");
				}

				_line.State = Line.Status.Idle;
			}

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// Drops any remaining call first. _line is set to null before the result is checked, so
		/// the line is forgotten even when the close fails and the exception is thrown.
		/// </summary>
		private void CloseLine()
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			if (_line != null)
			{ // validate that there is no current call
				if (_line.CurrentCall != null)
				{
					if (_log.IsWarnEnabled)
						_log.Warn("Closing TAPI line with active call : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

					DropCall();
				}

				// setup for line close
				RpcBytestream rpcParams = new RpcBytestream();

				rpcParams.Write(_line.ReparteeLineHandle);

				// call remote procedure
				RpcBytestream rpcReturn = RpcHelper.CallRemoteProcedure((ushort)VmRpcId.CloseLine, rpcParams);

				if (rpcReturn != null)
				{ // clear current position
					rpcReturn.ResetPosition();

					// validate the return
					int rpcError;

					rpcReturn.Read(out rpcError);

					if (rpcError != 0)
						rpcReturn = null;
				}

				// reset line
				_line = null;

				if (rpcReturn == null)
				{
					if (_log.IsWarnEnabled)
						_log.Warn("Error closing TAPI line : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

					throw new ReparteeVmException("Error closing TAPI line");
				}
			}

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// The stream holds a uint callback id, uint device, ushort message and three uints, in
		/// that order; only the line callback id is dispatched, other ids are answered with 0. The
		/// reply is a new stream with a short result, -1 only when LineCallback returns false;
		/// failures come back as ReparteeVmException.
		/// </summary>
		private RpcBytestream ExecCallback(RpcBytestream byteStream)
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			if (byteStream == null)
				throw new ArgumentNullException();

			short result = 0;

			try
			{ // parse the stream
				uint callbackId, device;
				ushort message;
				uint instance, param1, param2;

				byteStream.ResetPosition();
				byteStream.Read(out callbackId);
				byteStream.Read(out device);
				byteStream.Read(out message);
				byteStream.Read(out instance);
				byteStream.Read(out param1);
				byteStream.Read(out param2);

				// callback message type
				switch ((CallbackIds)callbackId)
				{
					case CallbackIds.LineCallbackId:
					{
						if (!LineCallback(
							message,
							instance,
							param1,
							param2))
						{
							result = -1;
						}
						break;
					}

					default: break;
				}
			}
			catch (Exception e)
			{
				throw new ReparteeVmException("Error in TAPI callback", e);
			}

			// return the result in a new stream
			RpcBytestream rpcReturn = new RpcBytestream();

			rpcReturn.Write(result);

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			return rpcReturn;
		}

		/// <summary>
		/// With no open line every message is ignored; exceptions from the steps below propagate to
		/// ExecCallback.
		/// </summary>
		private bool LineCallback(
			ushort message,
			uint instance,
			uint param1,
			uint param2)
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			bool activeCall = true;

			if (_line != null)
			{
				// process the message
				switch (message)
				{
					case Consts.LINE_CALLSTATE:
					{
						switch (param1)
						{
							// SetupTransfer clears TransferNumber, so only the first connect
							// starts a transfer; a connect with no target drops the call but
							// leaves the line open.
							case Consts.LINECALLSTATE_CONNECTED:
							{ // connected - start the transfer if there is a number to transfer to
								if (_line.TransferNumber != null)
								{ // start transfer
									FireOnMakeCallStatus(Defs.Enums.MakeCallStatus.CallingTarget);
									StartTransfer();
								}
								else
								{
									DropCall();
								}
								break;
							}

							// Call and line are torn down here, so later messages find _line null
							// and are ignored.
							case Consts.LINECALLSTATE_DISCONNECTED:
							{
								DropCall();
								CloseLine();
								FireOnMakeCallStatus(Defs.Enums.MakeCallStatus.Aborted);
								break;
							}

							case Consts.LINECALLSTATE_DIALING:
							{ // the transfer has started - move on to dialing
								// Dialing counts only after SetupTransfer set TransferStart; in
								// any other state it leaves State unchanged.
								if (_line.State != Line.Status.TransferStart)
									break;

								_line.State = Line.Status.TransferDialing;
								break;
							}

							default:
							{
								break;
							}
						}
						break;
					}

					case Consts.LINE_REPLY:
					{
						// A reply finishes the transfer only once dialing has been seen; replies
						// in other states are ignored.
						if (_line.State == Line.Status.TransferDialing)
						{
							EndTransfer();
						}
						break;
					}

					default:
					{
						break;
					}
				}
			}

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			return activeCall;
		}

		/// <summary>
		/// Subscribers run synchronously on the caller's thread, and an exception from one
		/// propagates into the calling step.
		/// </summary>
		private void FireOnMakeCallStatus(Defs.Enums.MakeCallStatus status)
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			if (_onMakeCallStatus != null)
			{ // call back
				_onMakeCallStatus.Invoke(status);
			}

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// Raised as the status of a call started by <see cref="MakeCall"/> changes
		/// </summary>
		internal event ReparteeVm.MakeCallStatusDelegate OnMakeCallStatus
		{
			// Both accessors forward to the private _onMakeCallStatus field that
			// FireOnMakeCallStatus invokes.
			add
			{
				_onMakeCallStatus += value;
			}
			remove
			{
				_onMakeCallStatus -= value;
			}
		}

		/// <summary>
		/// Registers ExecCallback with the base client's Rpc under the callback id so
		/// server-initiated calls reach this instance, then wraps the base RpcConnection.
		/// </summary>
		private void InitTapi()
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			// register our RPC callback function
			Rpc.Register((ushort)VmRpcId.Callback, new ReparteeRpc.RegisteredFunction(ExecCallback));

			// setup the vm rpc connection
			_vmRpcConnection = new ReparteeVmRpcConnection(RpcConnection);

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		#endregion private methods

		#region private members

		private static Logger _log = NLog.LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Device opened by OpenLine; widened to uint when written.
		/// </summary>
		private const ushort _DefaultDeviceId = 1;
		private ReparteeVmRpcConnection _vmRpcConnection = null;
		/// <summary>
		/// Null while no line is open; MakeCall refuses to start while it is set, and CloseLine
		/// clears it.
		/// </summary>
		private Line _line = null;
		private event ReparteeVm.MakeCallStatusDelegate _onMakeCallStatus;

		#endregion private members

		#region private classes

		/// <summary>
		/// Callback ids read by ExecCallback; only LineCallbackId is handled.
		/// </summary>
		private enum CallbackIds
		{
			LineCallbackId = 1,
		}

		// encapsulates a TAPI line
		private class Line
		{
			/// <summary>
			/// Call fields start null and State starts Idle.
			/// </summary>
			internal Line(uint reparteeLineHandle)
			{
				_reparteeLineHandle = reparteeLineHandle;
			}

			internal uint ReparteeLineHandle
			{
				get { return _reparteeLineHandle; }
			}

			internal CallInfo CurrentCall
			{
				get { return _currentCall; }
				set { _currentCall = value; }
			}

			internal CallInfo TransferCall
			{
				get { return _transferCall; }
				set { _transferCall = value; }
			}

			internal string TransferNumber
			{
				get { return _transferNumber; }
				set { _transferNumber = value; }
			}

			/// <summary>
			/// Calling after the first leg starts, TransferStart after SetupTransfer,
			/// TransferDialing once the server reports dialing, and Idle again after a successful
			/// DropCall.
			/// </summary>
			internal enum Status
			{
				Idle = 0,

				Calling,

				TransferStart,

				TransferDialing
			}

			public Status State
			{
				get { return _state; }
				set { _state = value; }
			}

			private uint _reparteeLineHandle;
			private CallInfo _currentCall;
			private CallInfo _transferCall;
			private string _transferNumber;
			private Status _state;

			#region logging

			private static Logger _log = NLog.LogManager.GetCurrentClassLogger();

			#endregion Logging
		} // Line

		// encapsulatates a <see cref="Line"/> call
		private class CallInfo
		{
			/// <summary>
			/// A null number is rejected, so SetupTransfer needs TransferNumber still set when it
			/// builds the transfer call.
			/// </summary>
			internal CallInfo(uint reparteeCallHandle, string phoneNumber)
			{
				if (_log.IsDebugEnabled)
					_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

				if (phoneNumber == null)
					throw new ArgumentNullException();

				_reparteeCallHandle = reparteeCallHandle;
				_phoneNumber = phoneNumber;

				if (_log.IsDebugEnabled)
					_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			internal uint ReparteeCallHandle
			{
				get { return _reparteeCallHandle; }
			}

			internal string PhoneNumber
			{
				get { return _phoneNumber; }
			}

			private uint _reparteeCallHandle;
			private string _phoneNumber;

			#region logging

			private static Logger _log = NLog.LogManager.GetCurrentClassLogger();

			#endregion Logging
		} // CallInfo

		#endregion private classes
	} // ReparteeTapi
} // namespace
