using System;
using System.Net;
using NLog;
using BELNETIA.Network.Repartee.RPC;
using static BELNETIA.Network.Repartee.VMInterface.Defs.Enums;
using BELNETIA.Network.Repartee.VMInterface.Defs;

namespace BELNETIA.Network.Repartee.VMInterface
{
    /// <summary>
    /// 	<para>
    ///         Repartee provides an RPC interface to its TAPI support. Tapi.cs
    ///         (as well as the entire vmInterface namespace) implements the TAPI
    ///         interface using that functionality.
    ///     </para>
    /// 
    ///     <para>
    ///         The class supports "call and transfer", where call().Transfer() calls
    /// 		a specified extension without allowing the caller to leave a message.
    ///     </para>
    /// </summary>
    internal class Tapi : RpcClientBase
    {
        private static Logger _log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Device number sent first in every open-line request; the other open-line fields are
        /// fixed literals in OpenLine.
        /// </summary>
        private const ushort _DefaultDeviceID = 1;

        /// <summary>
        /// Only LineCallbackID is acted on in ExecCallback; callbacks with any other id are read
        /// and then answered with 0 without further handling.
        /// </summary>
        private enum CallbackIds
        {
            LineCallbackID = 1
        }

	    private VmRpcConnection _vmRpcConnection;

        /// <summary>
        /// At most one line is open per instance. Null means idle; MakeCall refuses to run while it
        /// is set, and CloseLine always clears it, even when the server reports an error.
        /// </summary>
        private Line _line;

        /// <summary>
        ///     Tracks a TAPI line opened via Tapi.OpenLine().
        /// </summary>
        private class Line
        {
            private static Logger _log = LogManager.GetCurrentClassLogger();

            private uint _reparteeLineHandle;
            private CallInfo _currentCall;
            private CallInfo _transferCall;
            private string _transferNumber;
            private Status _state;

			public Line(uint reparteeLineHandle)
			{
                _reparteeLineHandle = reparteeLineHandle;
			}

            public uint ReparteeLineHandle
            {
                get { return _reparteeLineHandle; }
            }

            public CallInfo CurrentCall
            {
                get { return _currentCall; }
                set { _currentCall = value; }
            }

            public CallInfo TransferCall
            {
                get { return _transferCall; }
                set { _transferCall = value; }
            }

            public string TransferNumber
            {
                get { return _transferNumber; }
                set { _transferNumber = value; }
            }

            public Status State
            {
                get { return _state; }
                set { _state = value; }
            }

            public enum Status
            {
                Idle, Calling, TransferStart, TransferDialing
            }
        }

        /// <summary>
        ///     Tracks a TAPI call placed via Tapi.MakeCall() and dialed via
        ///     Tapi.Call().
        /// </summary>
        private class CallInfo
        {
            private static Logger _log = LogManager.GetCurrentClassLogger();

            private uint _reparteeCallHandle;
            private string _phoneNumber;

			public CallInfo(uint reparteeCallHandle, string phoneNumber)
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Entry method : Tapi.CallInfo.CallInfo");
				}

				#region Parameter Validation

				if (phoneNumber == null)
				{
					throw new ArgumentNullException();
				}

				#endregion

				_reparteeCallHandle = reparteeCallHandle;
                _phoneNumber = phoneNumber;

				if (_log.IsDebugEnabled)
				{
					_log.Debug("Exit method : Tapi.CallInfo.CallInfo");
				}
			}

            public uint ReparteeCallHandle
            {
                get { return _reparteeCallHandle; }
            }

            public string PhoneNumber
            {
                get { return _phoneNumber; }
            }
        }

        /// <summary>
        ///     Wraps RpcRpcClientBase's constructor.
        /// </summary>
        internal Tapi(string serverName, int serverPort) :
            base(serverName, serverPort)
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Tapi.Tapi");
			}

			InitTapi();

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Tapi.Tapi");
			}
        }

        /// <summary>
        ///     Wraps RpcRpcClientBase's constructor.
        /// </summary>
        internal Tapi(IPAddress serverAddress, int serverPort) :
            base(serverAddress, serverPort)
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Tapi.Tapi");
			}

			InitTapi();

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Tapi.Tapi");
			}
        }

        /// <summary>
        ///     Cleans up resources when the class instance is disposed.
        /// </summary>
        /// <param name="disposedByUser">
        ///     True if the object is disposed by the user; false if the
        ///     object is garbage-collected and finalized.
        /// </param>
        protected override void Free(bool disposedByUser)
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Tapi.Free");
			}

            try
            {
                if (_line != null)
                {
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
			{
				_log.Debug("Exit method : Tapi.Free");
			}
        }

        /// <summary>
        ///     Prepares the Tapi instance for operation.
        /// </summary>
        private void InitTapi()
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Tapi.InitTapi");
			}

			RPCInstance.Register((ushort)RpcInterfaceVmIds.vmInterface_ID,
                new Rpc.RegisteredFunction(ExecCallback));

            _vmRpcConnection = new VmRpcConnection(RPCConnection);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Tapi.InitTapi");
			}
        }

        /// <summary>
        ///     Calls a given number.
        /// </summary>
        /// <param name="phoneNumberToDial">
        ///     Phone number to dial.
        /// </param>
        /// <returns>
        ///     True if the call is successfully placed; false otherwise.
        /// </returns>
        public bool MakeCall(string originPhoneNumber, string phoneNumberToDial)
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Tapi.MakeCall");
			}

			#region Parameter Validation

			if (originPhoneNumber == null)
			{
				throw new ArgumentNullException();
			}

			if (phoneNumberToDial == null)
			{
				throw new ArgumentNullException();
			}

            #endregion

            FireOnMakeCallStatus(
                Defs.Enums.MakeCallStatus.CallingSubscriber);

            bool bCouldMakeCall = false;

            bool bLineWasOpen = (_line != null);

            try
            {
                // A second call on an open line goes to the catch block, which leaves the existing
                // line and the call already in progress untouched.
                if (_line == null)
                {
                    if ((_line = OpenLine(originPhoneNumber)) == null)
                    {
						throw new VmException("Unable to open TAPI line");
                    }

                    // Store the target before dialing, because the CONNECTED callback can arrive
                    // as soon as Call returns and it reads this field to decide whether to
                    // transfer.
                    _line.TransferNumber = phoneNumberToDial;

					Call(originPhoneNumber);

					bCouldMakeCall = true;
                }
				else
				{
					throw new VmException(
						"Attempt to make call on already open line");
				}
            }
            catch (Exception ex)
            {
				if (_log.IsErrorEnabled)
				{
					_log.Error("Exception caught making call : " + ex.Message +
						" : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
				
				// Clean up only when the line was actually opened by this request; OpenLine failures
				// leave _line null and have already fired Aborted.
				if ((_line != null) && !bLineWasOpen)
                {
                    DropCall();
                    CloseLine();

                    FireOnMakeCallStatus(
                        Defs.Enums.MakeCallStatus.Aborted);
                }
            }

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Tapi.MakeCall");
			}

			return bCouldMakeCall;
        }

        /// <summary>
        ///     Ends the current call.
        /// </summary>
        public void EndCall()
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Tapi.EndCall");
			}

            DropCall();
            CloseLine();

            FireOnMakeCallStatus(
                Defs.Enums.MakeCallStatus.Aborted);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Tapi.EndCall");
			}
        }

        /// <summary>
        ///     Barges in on the given extension.
        /// </summary>
        /// <param name="extension">
        ///     Extension to barge in on.
        /// </param>
        public void BargeIn(string extension)
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Tapi.BargeIn");
			}

			#region Parameter Validation

			if (extension == null)
			{
				throw new ArgumentNullException();
			}

            #endregion

            uint associatedCallHandle = 0;

            RpcBytestream callByteStream = new RpcBytestream();

            // lpszAddr - address to place the call (extension in this case)
            // hCall - handle to previous call (0 here)
            // dwFlags - no flags should be set (0 here)

            callByteStream.Write(_line.ReparteeLineHandle);
            callByteStream.Write(extension, true);
            callByteStream.Write(associatedCallHandle);

            RpcBytestream returnByteStream =
                RPCHelper.CallRemoteProcedure(
                (ushort)(RpcFunctionVmIds.vmInterface_tapiBargeIn),
                callByteStream);

            if (returnByteStream != null)
            {
                returnByteStream.ResetPosition();

                int bargeInResult;

                returnByteStream.Read(out bargeInResult);

                // For this request only 0 counts as success; a nonzero code is treated as an
                // error, exactly like a missing reply.
                if (bargeInResult == 0)
                {
                    uint reparteeCallHandle;

                    returnByteStream.Read(out reparteeCallHandle);

                    _line.CurrentCall = new CallInfo(
                        reparteeCallHandle,
                        extension);
                }
                else
                {
                    returnByteStream = null;
                }
            }

            if (returnByteStream == null)
            {
				if (_log.IsWarnEnabled)
				{
					_log.Warn("Error barging in on TAPI line : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}

                throw new VmException("Error barging in on TAPI line");
            }

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Tapi.BargeIn");
			}
        }

        /// <summary>
        ///     Gets the status of the current call.
        /// </summary>
        /// <param name="CurStatus">
        ///     Current call status.
        /// </param>
        /// <param name="FeatureFlags">
        ///     Feature flags for the call.
        /// </param>
        public void GetCallStatus(out LineCallState CurStatus, out uint FeatureFlags)
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Tapi.GetCallStatus");
			}

            CurStatus = LineCallState.LINECALLSTATE_IDLE;
            FeatureFlags = 0;

            RpcBytestream callStatusByteStream = new RpcBytestream();

            callStatusByteStream.Write(_line.CurrentCall.ReparteeCallHandle);

            RpcBytestream returnByteStream =
                RPCHelper.CallRemoteProcedure(
                (ushort)(RpcFunctionVmIds.vmInterface_tapiGetCallStatus),
                callStatusByteStream);

            if (returnByteStream != null)
            {
                returnByteStream.ResetPosition();

                int resultNumber;

                returnByteStream.Read(out resultNumber);

                if (resultNumber == 0)
                {
                    uint callStatusVal;

                    returnByteStream.Read(out callStatusVal);

                    CurStatus = (LineCallState)callStatusVal;

                    returnByteStream.Read(out FeatureFlags);
                }
                else
                {
                    returnByteStream = null;
                }
            }

            if (returnByteStream == null)
            {
				if (_log.IsWarnEnabled)
				{
					_log.Warn("Error getting status of TAPI call : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}

                throw new VmException("Error getting status of TAPI call");
            }

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Tapi.GetCallStatus");
			}
        }

        /// <summary>
        ///     Event fired when a TAPI callback functionsreports line status.
        /// </summary>
        public event VmClient.MakeCallStatusDelegate OnMakeCallStatus
        {
            add { _onMakeCallStatus += value; }
            remove { _onMakeCallStatus -= value; }
        }

        /// <summary>
        ///     Gets the voicemessaging channel for the current call.
        /// </summary>
        public Channel ChannelForCurrentCall
        {
            get
            {
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Entry method : Tapi.ChannelForCurrentCall:get");
				}

				// Stays null when there is no current call; the server is only queried when a call
				// exists. The reply has no result code, so any reply is taken as a channel handle.
				Channel channelForCurrentCall = null;

                if ((_line != null) && (_line.CurrentCall != null))
                {
                    RpcBytestream channelForCallByteStream = new RpcBytestream();

                    channelForCallByteStream.Write(_line.CurrentCall.ReparteeCallHandle);

                    RpcBytestream returnByteStream =
                        RPCHelper.CallRemoteProcedure(
                        (ushort)(RpcFunctionVmIds.VM_ChannelForCall),
                        channelForCallByteStream);

                    if (returnByteStream != null)
                    {
                        returnByteStream.ResetPosition();

                        ushort reparteeChannelHandle;

                        returnByteStream.Read(out reparteeChannelHandle);

                        channelForCurrentCall =
                            new Channel(reparteeChannelHandle, _vmRpcConnection);
                    }

                    if (returnByteStream == null)
                    {
						if (_log.IsWarnEnabled)
						{
							_log.Warn("Error getting Repartee channel for current call : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
						}

                        throw new VmException("Repartee channel for current call");
                    }
                }

				if (_log.IsDebugEnabled)
				{
					_log.Debug("Exit method : Tapi.ChannelForCurrentCall:get");
				}

				return channelForCurrentCall;
            }
        }

        /// <summary>
        ///     Opens a TAPI line on Voicemessaging's switch.
        /// </summary>
        /// <param name="callerPhoneNumber">
        ///     Caller's phone number.
        /// </param>
        /// <returns>
        ///     The line object opened.
        /// </returns>
        private Line OpenLine(string callerPhoneNumber)
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Tapi.OpenLine");
			}

			#region Parameter Validation

			if (callerPhoneNumber == null)
			{
				throw new ArgumentNullException();
			}

            #endregion

            Line line = null;

            RpcBytestream lineInitializeByteStream = new RpcBytestream();

            // dwDevice (1 is the first line on the PRI)
            // dwTapiVersion (4 is TAPI version 2.0)
            // dwPrivilege (1 means to open the line in monitor mode)
            // hLine (not currently used; must be 0)
            // dwAddress (not currently used; must be 0)
            // dwDevice (device ID, not currently used; must be 0)

            lineInitializeByteStream.Write((uint)_DefaultDeviceID);
            lineInitializeByteStream.Write(0u);
            lineInitializeByteStream.Write(4u);
            lineInitializeByteStream.Write(1u);
            lineInitializeByteStream.Write(0u);
            lineInitializeByteStream.Write(0u);
            lineInitializeByteStream.Write(0u);

            RpcBytestream returnByteStream =
                RPCHelper.CallRemoteProcedure(
                (ushort)(RpcFunctionVmIds.vmInterface_tapiOpenLine),
                lineInitializeByteStream);

            if (returnByteStream != null)
            {
                returnByteStream.ResetPosition();

                int lineInitializeResult;

                returnByteStream.Read(out lineInitializeResult);

                if (lineInitializeResult == 0)
                {
                    uint reparteeLineHandle;

                    returnByteStream.Read(out reparteeLineHandle);
                    line = new Line(reparteeLineHandle);
                }
                else
                {
                    returnByteStream = null;
                }
            }

            if (returnByteStream == null)
            {
				if (_log.IsWarnEnabled)
				{
					_log.Warn("Error opening TAPI line : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}

                FireOnMakeCallStatus(Defs.Enums.MakeCallStatus.Aborted);

				throw new VmException("Error opening TAPI line");
            }

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Tapi.OpenLine");
			}

			return line;
        }

        /// <summary>
        ///     Calls the given number on the current line.
        /// </summary>
        /// <param name="numberToCall">
        ///     Phone number to call.
        /// </param>
        private void Call(string numberToCall)
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Tapi.Call");
			}

			#region Parameter Validation

			if (numberToCall == null)
			{
				throw new ArgumentNullException();
			}

            #endregion

            RpcBytestream callByteStream = new RpcBytestream();

            // lpszAddr - address to call
            // hLine - handle of the current line
            // dwReserved - place to stick extra data (0, here)
            // dwEventFlag - flags (0, here)

            callByteStream.Write(_line.ReparteeLineHandle);
            callByteStream.Write((ushort)0);
            callByteStream.Write(numberToCall, true);
            callByteStream.Write(0u);

            RpcBytestream returnByteStream =
                RPCHelper.CallRemoteProcedure(
                (ushort)(RpcFunctionVmIds.vmInterface_tapiCall),
                callByteStream);

            if (returnByteStream != null)
            {
                returnByteStream.ResetPosition();

                int callResult;

                returnByteStream.Read(out callResult);

                if (callResult >= 0)
                {
                    uint reparteeCallHandle;

                    returnByteStream.Read(out reparteeCallHandle);
                    _line.CurrentCall =
                        new CallInfo(reparteeCallHandle, numberToCall);
                    _line.State = Line.Status.Calling;
                }
                else
                {
                    returnByteStream = null;
                }
            }

            if (returnByteStream == null)
            {
				if (_log.IsWarnEnabled)
				{
					_log.Warn("Error making TAPI call : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}

                FireOnMakeCallStatus(Defs.Enums.MakeCallStatus.Aborted);

				throw new VmException("Error making TAPI call");
            }

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Tapi.Call");
			}
        }

        /// <summary>
        ///     Calls the phone number given from the given call.
        /// </summary>
        /// <param name="call">
        ///     Call to use.
        /// </param>
        private void Dial(CallInfo call)
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Tapi.Dial");
			}

			#region Parameter Validation

			if (call == null)
			{
				throw new ArgumentNullException();
			}

            #endregion

            RpcBytestream dialByteStream = new RpcBytestream();

            // hCall - handle of the call to dial
            // lpszDialableAddr - number to dial
            // dwReserved - place to stick extra data (0, here)

            dialByteStream.Write(call.ReparteeCallHandle);
            dialByteStream.Write(call.PhoneNumber, true);
            dialByteStream.Write(0u);

            RpcBytestream returnByteStream =
                RPCHelper.CallRemoteProcedure(
                (ushort)(RpcFunctionVmIds.vmInterface_tapiDial),
                dialByteStream);

            if (returnByteStream != null)
            {
                returnByteStream.ResetPosition();

                int dialResult;

                returnByteStream.Read(out dialResult);

                // Only a negative code counts as failure; no handle is read back.
                if (dialResult < 0)
                {
                    returnByteStream = null;
                }
            }

            if (returnByteStream == null)
            {
				if (_log.IsWarnEnabled)
				{
					_log.Warn("Error dialing TAPI line : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}

                FireOnMakeCallStatus(Defs.Enums.MakeCallStatus.Aborted);

				throw new VmException("Error dialing TAPI line");
            }

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Tapi.Dial");
			}
        }

        /// <summary>
        ///     Sets up a TAPI transfer.
        /// </summary>
        private CallInfo SetupTransfer()
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Tapi.SetupTransfer");
			}

            if ((_line.CurrentCall != null) && (_line.TransferCall == null))
            {
                RpcBytestream setupTransferByteStream = new RpcBytestream();

                // hCall - handle of the current call
                // lphConsultCall - place to put the consultation call info
                //   (the transfer call info, later put in _line.TransferCall)
                // lpCallParams - call control characteristics (NULL here)

                setupTransferByteStream.Write(_line.CurrentCall.ReparteeCallHandle);

                RpcBytestream returnByteStream =
                    RPCHelper.CallRemoteProcedure(
                    (ushort)(RpcFunctionVmIds.vmInterface_tapiSetupTransfer),
                    setupTransferByteStream);

                if (returnByteStream != null)
                {
                    returnByteStream.ResetPosition();

                    int setupTransferResult;

                    returnByteStream.Read(out setupTransferResult);

                    if (setupTransferResult >= 0)
                    {
                        uint reparteeCallHandle;

                        returnByteStream.Read(out reparteeCallHandle);
                        // The pending number is moved into the consultation call and then cleared.
                        // Because of this, a later CONNECTED callback for the same line drops the
                        // call instead of starting a second transfer.
                        _line.TransferCall =
                            new CallInfo(reparteeCallHandle, _line.TransferNumber);
                        _line.TransferNumber = null;
                        _line.State = Line.Status.TransferStart;
                    }
                    else
                    {
                        returnByteStream = null;
                    }
                }

                if (returnByteStream == null)
                {
					if (_log.IsWarnEnabled)
					{
						_log.Warn("Error setting up TAPI transfer : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
					}

                    FireOnMakeCallStatus(Defs.Enums.MakeCallStatus.Aborted);

					throw new VmException("Error setting up TAPI transfer");
                }
            }

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Tapi.SetupTransfer");
			}

			return _line.TransferCall;
        }

        /// <summary>
        ///     Completes a TAPI transfer.
        /// </summary>
        private void EndTransfer()
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Tapi.EndTransfer");
			}

            if ((_line.CurrentCall != null) &&
                (_line.State == Line.Status.TransferDialing))
            {
                RpcBytestream endTransferByteStream = new RpcBytestream();

                // hCall - handle to the current call
                // hConsultCall - handle to the transfer call
                // lphConfCall - where the new conference call's handle is written
                // dwTransferMode - how to transfer the call (TRANSFERMODE_CONFERENCE here)

                endTransferByteStream.Write(_line.CurrentCall.ReparteeCallHandle);

                if (_line.TransferCall == null)
                {
                    throw new VmException(
                        "TAPI transfer call not set properly");
                }

                endTransferByteStream.Write(_line.TransferCall.ReparteeCallHandle);

                RpcBytestream returnByteStream =
                    RPCHelper.CallRemoteProcedure(
                    (ushort)(RpcFunctionVmIds.vmInterface_tapiCompleteTransfer),
                    endTransferByteStream);

                if (returnByteStream != null)
                {
                    returnByteStream.ResetPosition();

                    int endTransferResult;

                    returnByteStream.Read(out endTransferResult);

                    if (endTransferResult >= 0)
                    {
                        _line.TransferCall = null;
                        DropCall();
                        CloseLine();
                        FireOnMakeCallStatus(Defs.Enums.MakeCallStatus.CompletedSuccessfully);
                    }
                    else
                    {
                        returnByteStream = null;
                    }
                }

                if (returnByteStream == null)
                {
					if (_log.IsWarnEnabled)
					{
						_log.Warn("Error ending TAPI transfer : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
					}

                    FireOnMakeCallStatus(Defs.Enums.MakeCallStatus.Aborted);

					throw new VmException("Error ending TAPI transfer");
                }
            }

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Tapi.EndTransfer");
			}
        }

        /// <summary>
        ///     Drops the current call.
        /// </summary>
        private void DropCall()
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Tapi.DropCall");
			}

            if ((_line != null) && (_line.CurrentCall != null))
            {
                RpcBytestream dropCallByteStream = new RpcBytestream();

                // hCall - the call to drop
                // lpsUserUserInfo - user-user info (not used; NULL)
                // dwSize - size of user-user info (not used; 0)

                dropCallByteStream.Write(_line.CurrentCall.ReparteeCallHandle);

                RpcBytestream returnByteStream =
                    RPCHelper.CallRemoteProcedure(
                    (ushort)(RpcFunctionVmIds.vmInterface_tapiDropCall),
                    dropCallByteStream);

                if (returnByteStream != null)
                {
                    returnByteStream.ResetPosition();

                    int dropCallResult;

                    returnByteStream.Read(out dropCallResult);

                    if (dropCallResult != 0)
                    {
                        returnByteStream = null;
                    }
                }

                _line.CurrentCall = null;
                _line.TransferCall = null;
                _line.TransferNumber = null;

                if (returnByteStream == null)
                {
					if (_log.IsWarnEnabled)
					{
						_log.Warn("Error dropping TAPI call : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
					}

                    throw new VmException("Error dropping TAPI call");
                }

                _line.State = Line.Status.Idle;
            }

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Tapi.DropCall");
			}
        }

        /// <summary>
        ///     Closes the current TAPI line.
        /// </summary>
        private void CloseLine()
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Tapi.CloseLine");
			}

            // Idempotent when no line is open. An active call is dropped first; if that drop
            // throws, the line stays open and is not released.
            if (_line != null)
            {
                if (_line.CurrentCall != null)
                {
					if (_log.IsWarnEnabled)
					{
						_log.Warn("Closing TAPI line with active call : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
                    
					DropCall();
                }

                RpcBytestream shutdownByteStream = new RpcBytestream();

                shutdownByteStream.Write(_line.ReparteeLineHandle);

                RpcBytestream returnByteStream =
                    RPCHelper.CallRemoteProcedure(
                    (ushort)(RpcFunctionVmIds.vmInterface_tapiCloseLine),
                    shutdownByteStream);

                if (returnByteStream != null)
                {
                    returnByteStream.ResetPosition();

                    int shutdownResult;

                    returnByteStream.Read(out shutdownResult);

                    if (shutdownResult != 0)
                    {
                        returnByteStream = null;
                    }
                }

                // Cleared before the result is checked, so a failed close still forgets the line
                // and allows a new MakeCall.
                _line = null;

                if (returnByteStream == null)
                {
					if (_log.IsWarnEnabled)
					{
						_log.Warn("Error closing TAPI line : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
					}

                    throw new VmException("Error closing TAPI line");
                }
            }

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Tapi.CloseLine");
			}
        }

        /// <summary>
        ///     Starts the transfer of the current call.
        /// </summary>
        private void StartTransfer()
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Tapi.StartTransfer");
			}

            CallInfo transferCall = SetupTransfer();

            Dial(transferCall);

		    if (_log.IsDebugEnabled)
		    {
		        _log.Debug("Exit method : Tapi.StartTransfer");
		    }
		}

        /// <summary>
        ///     Function called by Repartee when a callback is generated. 
        ///     The TAPI RPC package registers for RPCs to number 182 using the
        ///     RpcInstance. This method is what gets called as a result.
        /// </summary>
        /// <param name="byteStream">
        ///     Input byte stream.
        /// </param>
        /// <returns>
        ///     Output byte stream.
        /// </returns>
        private RpcBytestream ExecCallback(RpcBytestream byteStream)
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Tapi.ExecCallback");
			}

			#region Parameter Validation

			if (byteStream == null)
			{
				throw new ArgumentNullException();
			}

            #endregion

            short returnVal = 0;

            try
            {
                byteStream.ResetPosition();

                uint CallBackId, token;

                byteStream.Read(out CallBackId);
                byteStream.Read(out token);

                ushort line;
                uint callbackInstance;
                uint param1, param2;

                byteStream.Read(out line);
                byteStream.Read(out callbackInstance);
                byteStream.Read(out param1);
                byteStream.Read(out param2);

                if ((CallbackIds)CallBackId == CallbackIds.LineCallbackID)
                {
                    bool success = LineCallback(line, callbackInstance, param1, param2);

                    if (!success)
                    {
                        returnVal = -1;
                    }
                }
            }
            catch (Exception e)
            {
                throw new VmException("Error in TAPI callback", e);
            }

            RpcBytestream returnByteStream = new RpcBytestream();

            returnByteStream.Write(returnVal);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Tapi.ExecCallback");
			}

			return returnByteStream;
        }

        /// <summary>
        ///     C# wrapper that handles a TAPI line callback.
        /// </summary>
        /// <param name="message">
        ///     Message id. TAPI messages are in TapiMessages.cs.
        /// </param>
        /// <param name="instance">
        ///     Callback parameter (TAPI TspData?)
        /// </param>
        /// <param name="param1">
        ///     First message-specific parameter.
        /// </param>
        /// <param name="param2">
        ///     Second message-specific parameter.
        /// </param>
        /// <returns>
        ///     True if the callback was handled; false otherwise.
        /// </returns>
        private bool LineCallback(ushort message, uint instance, uint param1, uint param2)
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Tapi.LineCallback");
			}

			bool bCallBackHandled = true;

            if (_line != null)
            {
                switch (message)
                {
                    case (ushort)(Repartee.VMInterface.Defs.Enums.TapiMessage.LINE_CALLSTATE):

                        switch ((LineCallState)param1)
                        {
                            case LineCallState.LINECALLSTATE_CONNECTED:

                                // A pending TransferNumber means this is the subscriber leg
                                // connecting. If it is null, the transfer was already set up or
                                // there was nothing to transfer, and the call is dropped.
                                if (_line.TransferNumber != null)
                                {
                                    FireOnMakeCallStatus(Defs.Enums.MakeCallStatus.CallingTarget);
                                    StartTransfer();
                                }
                                else
                                {
                                    DropCall();
                                }

                                break;

                            case LineCallState.LINECALLSTATE_DISCONNECTED:

                                DropCall();
                                CloseLine();

                                FireOnMakeCallStatus(
                                    Defs.Enums.MakeCallStatus.Aborted);

                                break;

                            case LineCallState.LINECALLSTATE_DIALING:

                                // we can't transfer until we have connected, but
                                //  Repartee only notifies us of a CONNECTED state
                                //  if we wait around for the number to be dialed...

                                if (_line.State == Line.Status.TransferStart)
                                {
                                    _line.State = Line.Status.TransferDialing;
                                }

                                break;

                            default:
                                break;
                        }

                        break;

                    case (ushort)(Repartee.VMInterface.Defs.Enums.TapiMessage.LINE_CALLINFO):
                        // Completes the transfer on the first call-info event after the
                        // consultation leg starts dialing.
                        if (_line.State == Line.Status.TransferDialing)
                        {
                            EndTransfer();
                        }
                        break;

                    default:
                        break;
                }
            }

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Tapi.LineCallback");
			}

			return bCallBackHandled;
        }

        /// <summary>
        ///     Private implementation method that fires the
        ///     OnMakeCallStatus event.
        /// </summary>
        /// <param name="status">
        ///     Call status to report.
        /// </param>
        private void FireOnMakeCallStatus(MakeCallStatus status)
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Tapi.FireOnMakeCallStatus");
			}

            // The null check avoids invoking an event with no subscribers. Handlers run
            // synchronously on the caller's thread, which may be the RPC callback thread.
            if (_onMakeCallStatus != null)
            {
                _onMakeCallStatus(status);
            }

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Tapi.FireOnMakeCallStatus");
			}
        }

        /// <summary>
        ///     MakeCallStatus event delegate (private implementation only).
        /// </summary>
        private event VmClient.MakeCallStatusDelegate _onMakeCallStatus;
    }
}
