/*
 * Wraps one remote RCI session reached over an RpcConnection: the constructor opens it at once,
 * and Dispose (through Free) closes it. Every remote call goes through the RpcHelper, and every
 * call after the first starts from ReparteeStreamUtils.CreateSessionArgsStream(this), so the
 * session id must be set before them. Open logs in, then in a fixed order loads the user info,
 * registers the notification id, opens a box link per PMB, sets prompt policies and the transfer
 * delay, and collects greetings. A failure in any of these steps disposes the object before the
 * exception leaves. The PMB list in _userInfo drives the per-box loops on both the opening and
 * closing side.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using PelraVio.Network.Common;
using PelraVio.Network.RFW.ReparteeRPC;
using NLog;

namespace PelraVio.Network.RFW.ReparteeVMInterface
{
    /// <summary>
    /// This class handles all operations over a Repartee Rci session
    /// only operations to Manage user status, greeting are included
    /// </summary>
    public class ReparteeRciSession : AvDisposable
    {
        #region Nested Types

        /// <summary>
        /// Result codes of the open call. Open checks only RCIERR_NOCONNECT, RCIERR_INVALPASSWORD
        /// and RCIERR_NOTFOUND by name, and treats any other code that is not ReparteeReturnCode.Ok
        /// as a general failure.
        /// </summary>
        private sealed class RciErrorCodes
        {
            public const int RCIERR_INVALSESHANDLE = 1;
            public const int RCIERR_NOMEM = 2;
            public const int RCIERR_INVALPARAM = 3;
            public const int RCIERR_OPERATIONFAILED = 4;
            public const int RCIERR_OPERATIONUNAVAIL = 5;
            public const int RCIERR_DBACCESSERROR = 7;
            public const int RCIERR_NOTFOUND = 8;
            public const int RCIERR_NOCONNECT = 9;
            public const int RCIERR_INVALPASSWORD = 10;
        }
        #endregion

        #region Fields

        private static Logger _log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Sent to the server by ServerNotify, OpenBoxlink and SetPromptPolicies; SetPromptPolicies
        /// casts it to short before writing, the other two write it as declared.
        /// </summary>
        private const ushort _NotificationId = 1;
        
        /// <summary>
        /// Zero means no open session: IsOpen tests it, Close skips all remote calls when it is
        /// zero, and Open and Close reset it to zero.
        /// </summary>
        private int _reparteeSessionId;

        private ReparteeRpc _rpc;
        private RpcConnection _rpcConnection;
        /// <summary>
        /// Owned by this session and disposed in Free; created before Open because every opening
        /// step calls through it.
        /// </summary>
        private RpcHelper _rpcHelper;

        /// <summary>
        /// Filled by GetUserInfo during Open and set to null by Close; UserPhoneNumber,
        /// SetPromptPolicies, OpenBoxlink, CloseBoxLink and InitGreetings dereference it, so they
        /// need it loaded.
        /// </summary>
        private RciUserInfo _userInfo;

        /// <summary>
        /// Null until InitGreetings runs near the end of Open.
        /// </summary>
        private List<ReparteeGreetingInfo> _greetings;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ReparteeRciSession"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="password">The password.</param>
        /// <param name="connection">The connection.</param>
        internal ReparteeRciSession(string id, string password, RpcConnection connection)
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
            if (connection == null)
            {
                throw new ArgumentNullException();
            }

            _rpc = ReparteeRpc.Instance;
            _rpcConnection = connection;

            _rpcHelper = new RpcHelper(_rpcConnection);

            // Open never returns false; it throws instead, and it has already disposed this
            // instance by then, so a failed constructor leaves the remote session closed as far as
            // Close could manage.
            Open(id, password);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Frees the specified disposed by user.
        /// </summary>
        /// <param name="disposedByUser">if set to <c>true</c> [disposed by user].</param>
        protected override void Free(bool disposedByUser)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
            // Close runs before the helper is disposed, because closing the box links and the
            // remote session calls through it. Free can also run from Open's catch blocks, partway
            // through opening.
            Close();

            if (_rpcHelper != null)
            {
                _rpcHelper.Dispose();
                _rpcHelper = null;
            }

            _rpcConnection = null;
            _rpc = null;

            base.Free(disposedByUser);
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Public

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance is open.
        /// </summary>
        /// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
        public bool IsOpen
        {
            get
            {
                // Depends only on the id: Open reads it from the reply before checking the result
                // code.
                return (_reparteeSessionId != 0);
            }
        }

        public List<ReparteeGreetingInfo> Greetings
        {
            get
            {
                return _greetings;
            }
        }
        #endregion

        #endregion
        #region Internal
        #region Properties

        /// <summary>
        /// Gets the repartee session id.
        /// </summary>
        /// <value>The repartee session id.</value>
        internal int ReparteeSessionId
        {
            get
            {
                return _reparteeSessionId;
            }
        }

        /// <summary>
        /// Gets the user phone number.
        /// </summary>
        /// <value>The user phone number.</value>
        internal string UserPhoneNumber
        {
            get
            {
                // First PMB in the user info, or null when the list is empty. Throws if _userInfo
                // is null, as it is after Close.
                List<string> pmbList = _userInfo.Pmbs;
                if (pmbList.Count > 0)
                {
                    return pmbList[0];
                }

                return null;
            }
        }
        #endregion

        /// <summary>
        /// Sets the prompt policies.
        /// </summary>
        /// <param name="sayNameOnRequestHold">if set to <c>true</c> [say name on request hold].</param>
        /// <param name="sayNameOnTransfer">if set to <c>true</c> [say name on transfer].</param>
        internal void SetPromptPolicies(bool sayNameOnRequestHold, bool sayNameOnTransfer)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            // Booleans go over the wire as shorts, 1 for true and 0 for false.
            short sayRequestHold = 0;
            if (sayNameOnRequestHold)
            {
                sayRequestHold = 1;
            }
            short sayTransfer = 0;
            if (sayNameOnTransfer)
            {
                sayTransfer = 1;
            }

            List<string> pmbList = _userInfo.Pmbs;
            // One remote call per PMB; the first non-Ok result throws, leaving the PMBs before it
            // already updated on the server. An empty PMB list makes no calls and succeeds.
            foreach (string pmb in pmbList)
            {
                // A fresh stream each time, since every call must begin with the session
                // arguments.
                RpcBytestream argsStream = ReparteeStreamUtils.CreateSessionArgsStream(this);
                argsStream.Write(pmb, true);
                argsStream.Write(sayRequestHold);
                argsStream.Write(sayTransfer);
                argsStream.Write((short)_NotificationId);

                RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(
                    ReparteeFunctionId.SetPromptPolicies, argsStream);
                short returnValue = ReparteeStreamUtils.GetReturnValueFrom(returnStream);
                if (returnValue != ReparteeReturnCode.Ok)
                {
                    if (_log.IsWarnEnabled)
                    {
                        _log.Warn("Unable to set server prompt policies : " + MethodBase.GetCurrentMethod().Name);
                    }
                    throw new ReparteeVmException("Error setting prompt policies");
                }
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Sets the transfer delay.
        /// </summary>
        /// <param name="delayInMs">The delay in ms.</param>
        internal void SetTransferDelay(short delayInMs)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
            // The delay is sent as given; Open passes ReparteeConstants.ChokeTransferReleaseDelay.
            RpcBytestream argsStream = ReparteeStreamUtils.CreateSessionArgsStream(this);
            argsStream.Write(delayInMs);

            RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(ReparteeFunctionId.SetTransferDelay, argsStream);
            short returnValue = ReparteeStreamUtils.GetReturnValueFrom(returnStream);
            if (returnValue != ReparteeReturnCode.Ok)
            {
                if (_log.IsWarnEnabled)
                {
                    _log.Warn("Unable to set server transfer delay : " + MethodBase.GetCurrentMethod().Name);
                }

                throw new ReparteeVmException("Error setting transfer delay");
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #region Private

        #region Methods

        /// <summary>
        /// Opens the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="password">The password.</param>
        /// <returns></returns>
        private bool Open(string id, string password)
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

            // Each step below needs the one before it: the session id from the open reply heads
            // every later call, and the user info must be loaded before the box link, prompt
            // policy and greeting steps read its PMB list.
            try
            {
                // The open call carries no session arguments, since no session id exists yet.
                RpcBytestream args = new RpcBytestream();

                // Argument layout: client version, id and password each written by
                // WritePaddedAsciiString with width 11, minimum server version, then handler type
                // and handler port, both zero.
                args.Write((short)RciVersion.FourthVersion);
                ReparteeStreamUtils.WritePaddedAsciiString(args, id, 11);
                ReparteeStreamUtils.WritePaddedAsciiString(args, password, 11);
                args.Write((short)RciVersion.ThirdVersion);//MinServerVersion
                args.Write((short)0);//nHandlerType
                args.Write((short)0);//nHandlerPort

                RpcBytestream returnArgs = _rpcHelper.CallRemoteProcedure(ReparteeFunctionId.OpenRciSession, args);
                short returnValue = ReparteeStreamUtils.GetReturnValueFrom(returnArgs);
                // The six skipped bytes come before the session id in the reply. The id is stored
                // before the result code is checked, so _reparteeSessionId can be non-zero even
                // when the open failed.
                returnArgs.ReadAndIgnoreBytes(6);//ignore SeverVersion, MailServerType and Subscriberinfo
                returnArgs.Read(out _reparteeSessionId);

                // No-connect and bad-credential codes become ReparteeVmConnectionException with
                // different flag pairs and keep the id just read, so the Dispose in the catch runs
                // Close against it if it is non-zero. Other non-Ok codes clear the id first, so
                // Close makes no remote call.
                if (returnValue == RciErrorCodes.RCIERR_NOCONNECT)
                {
                    throw new ReparteeVmConnectionException("No connection could be established", false, true);
                }
                else if ((returnValue == RciErrorCodes.RCIERR_INVALPASSWORD) || (returnValue == RciErrorCodes.RCIERR_NOTFOUND))
                {
                    throw new ReparteeVmConnectionException("Invalid user credentials", true, false);
                }
                else if (returnValue != ReparteeReturnCode.Ok)
                {
                    if (_log.IsWarnEnabled)
                    {
                        _log.Warn("Error opening RCI session for user ID " + id + " : " +
                            MethodBase.GetCurrentMethod().Name);
                    }
                    _reparteeSessionId = 0;
                    throw new ReparteeVmException("Error opening RCI session");
                }

                // retrieve the current user info
                GetUserInfo();

                // tell the server we're using the RCI protocol
                ServerNotify();

                // open the boxlink to receive call notifications from the server
                OpenBoxlink();

                // tell the server to prompt the user with the boxname (if set) before intercepting
                SetPromptPolicies(true, true);

                // tell server to choke calls to the RCI for three seconds after a transfer
                SetTransferDelay(ReparteeConstants.ChokeTransferReleaseDelay);

                //list all greetings
                InitGreetings();
            }
            catch (ReparteeVmConnectionException cex)
            {
                Dispose();
                throw cex;
            }
            catch (Exception anyex)
            {
                // Any other failure, including a ReparteeVmException from a later opening step, is
                // wrapped in a new ReparteeVmException with the original as its inner exception.
                Dispose();
                throw new ReparteeVmException("Error opening RCI session", anyex);
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
            // Failure is reported only through exceptions.
            return true;
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        private void Close()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            // Does nothing when the id is zero, so a second Close, or one after a failed open that
            // cleared the id, makes no remote calls.
            if (this.IsOpen)
            {
                try
                {
                    // Box links are closed only when user info was loaded. If CloseBoxLink throws,
                    // the outer catch receives it, the remote session close is skipped and the id
                    // stays non-zero.
                    if (_userInfo != null)
                    {
                        this.CloseBoxLink();
                    }
                    try
                    {
                        // User info is dropped before the remote close, so it is gone whether or
                        // not that call succeeds.
                        _userInfo = null;
                        try
                        {
                            RpcBytestream argsStream = ReparteeStreamUtils.CreateSessionArgsStream(this);
                            RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(ReparteeFunctionId.CloseRciSession, argsStream);
                            // The id is cleared as soon as the call returns and before its result
                            // is checked, so a bad result code is only logged. If the call itself
                            // throws, the id stays set.
                            _reparteeSessionId = 0;
                            short returnValue = ReparteeStreamUtils.GetReturnValueFrom(returnStream);
                            if (returnValue != ReparteeReturnCode.Ok)
                            {
                                if (_log.IsErrorEnabled)
                                {
                                    _log.Error("Bad result code from closing remote RCI session : " + MethodBase.GetCurrentMethod().Name);
                                }
                            }
                        }
                        catch
                        {
                            if (_log.IsErrorEnabled)
                            {
                                _log.Error("Error closing remote RCI session : " + MethodBase.GetCurrentMethod().Name);
                            }
                        }
                    }
                    catch
                    {
                        if (_log.IsErrorEnabled)
                        {
                            _log.Error("Error closing remote RCI session / user info : " + MethodBase.GetCurrentMethod().Name);
                        }
                    }
                }
                catch
                {
                    if (_log.IsErrorEnabled)
                    {
                        _log.Error("Error closing remote RCI session / boxlink close : " + MethodBase.GetCurrentMethod().Name);
                    }
                }
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Gets the user info.
        /// </summary>
        private void GetUserInfo()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            // The reply carries the user info after the return value; RciUserInfo is built from
            // the rest of that same stream.
            RpcBytestream argsStream = ReparteeStreamUtils.CreateSessionArgsStream(this);
            RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(ReparteeFunctionId.GetUserInfo, argsStream);
            short returnValue = ReparteeStreamUtils.GetReturnValueFrom(returnStream);
            if (returnValue != ReparteeReturnCode.Ok)
            {
                if (_log.IsWarnEnabled)
                {
                    _log.Warn("Unable to get user info from server : " + MethodBase.GetCurrentMethod().Name);
                }
                throw new ReparteeVmException("Error getting user info");
            }

            _userInfo = new RciUserInfo(returnStream);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Servers the notify.
        /// </summary>
        private void ServerNotify()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            // Registers the notification id for this session; SetPromptPolicies and OpenBoxlink
            // send the same id.
            RpcBytestream argsStream = ReparteeStreamUtils.CreateSessionArgsStream(this);
            argsStream.Write(_NotificationId);
            RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(ReparteeFunctionId.ServerNotify, argsStream);
            short returnValue = ReparteeStreamUtils.GetReturnValueFrom(returnStream);
            if (returnValue != ReparteeReturnCode.Ok)
            {
                if (_log.IsWarnEnabled)
                {
                    _log.Warn("Unable to notify server : " + MethodBase.GetCurrentMethod().Name);
                }

                throw new ReparteeVmException("Error notifying server");
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Opens the boxlink.
        /// </summary>
        private void OpenBoxlink()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
            List<string> pmbList = _userInfo.Pmbs;
            // One box link per PMB; the first non-Ok result throws and stops the loop. During
            // Open, that makes Open dispose the session, and Close then tries to close every PMB's
            // link, including ones never opened.
            foreach (string pmb in pmbList)
            {
                RpcBytestream argsStream = ReparteeStreamUtils.CreateSessionArgsStream(this);
                argsStream.Write(pmb, true);

                int pmbNameLen = pmb.Length;
                // The +1 terms cancel, so this is MaxPmbNameLength minus the name length: with a
                // maximum of 10, a 4-character name gives 6 pad bytes. A name longer than the
                // maximum gives a negative count.
                int numPadBytes = ReparteeConstants.MaxPmbNameLength + 1 - (pmbNameLen + 1);
                argsStream.WritePadBytes(numPadBytes);
                argsStream.Write((short)1);
                argsStream.Write(_NotificationId);

                RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(ReparteeFunctionId.OpenBoxLink, argsStream);
                short returnValue = ReparteeStreamUtils.GetReturnValueFrom(returnStream);
                if (returnValue != ReparteeReturnCode.Ok)
                {
                    if (_log.IsWarnEnabled)
                    {
                        _log.Warn("Unable to open boxlink : " + MethodBase.GetCurrentMethod().Name);
                    }

                    throw new ReparteeVmException("Error opening box link");
                }
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Closes the box link.
        /// </summary>
        private void CloseBoxLink()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
            List<string> pmbList = _userInfo.Pmbs;
            foreach (string pmb in pmbList)
            {
                RpcBytestream argsStream = ReparteeStreamUtils.CreateSessionArgsStream(this);
                // Here the name goes through WritePaddedAsciiString with width 11, not the
                // Write-plus-pad-bytes form that OpenBoxlink uses.
                ReparteeStreamUtils.WritePaddedAsciiString(argsStream, pmb, 11);

                RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(ReparteeFunctionId.CloseBoxLink, argsStream);
                short returnValue = ReparteeStreamUtils.GetReturnValueFrom(returnStream);
                if (returnValue != ReparteeReturnCode.Ok)
                {
                    if (_log.IsWarnEnabled)
                    {
                        _log.Warn("Unable to close boxlink : " + MethodBase.GetCurrentMethod().Name);
                    }

                    throw new ReparteeVmException("Error closing Box link");
                }
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Builds a new list and fills it in two passes: first with a null box id, which
        /// GetGreetingsFor turns into an empty box name, then with the user info's PmbListAsString.
        /// Running it again replaces the earlier list.
        /// </summary>
        private void InitGreetings()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            _greetings = new List<ReparteeGreetingInfo>();

            //try below the PMB
            GetGreetingsFor(null);

            //try in the PMB
            GetGreetingsFor(_userInfo.PmbListAsString);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }

        private void GetGreetingsFor(string boxId)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }

            string boxName;
            // An empty name stands in for null so that the null checks in the two stream methods
            // pass.
            if (boxId != null)
            {
                boxName = boxId;
            }
            else
            {
                boxName = string.Empty;
            }

            RpcBytestream greetingStream = GetFirstGreetingStream(boxName);
            // Stops at the first non-Ok reply, which both stream methods report as null. A box
            // with no greetings adds nothing and raises no error.
            while (greetingStream != null)
            {
                // Each reply stream is turned into one ReparteeGreetingInfo and appended in the
                // order the server returns them.
                ReparteeGreetingInfo greetingInfo = new ReparteeGreetingInfo(greetingStream, true);
                _greetings.Add(greetingInfo);
                greetingStream = GetNextGreetingStream(boxName);
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Both this method and GetNextGreetingStream send only the session and box name. Which
        /// greeting a next call returns therefore depends on the earlier calls made in this
        /// session.
        /// </summary>
        private RpcBytestream GetFirstGreetingStream(string boxId)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
            if (boxId == null)
            {
                throw new ArgumentNullException();
            }
            RpcBytestream argsStream = ReparteeStreamUtils.CreateSessionArgsStream(this);
            argsStream.Write(boxId, true);
            RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(ReparteeFunctionId.GetFirstGreeting, argsStream);
            short returnValue = ReparteeStreamUtils.GetReturnValueFrom(returnStream);
            if (returnValue != ReparteeReturnCode.Ok)
            {
                // Any non-Ok code is reported as null rather than thrown, so the caller cannot
                // tell an empty box from a failed call.
                returnStream = null;
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }

            return returnStream;
        }

        private RpcBytestream GetNextGreetingStream(string boxId)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
            if (boxId == null)
            {
                throw new ArgumentNullException();
            }
            RpcBytestream argsStream = ReparteeStreamUtils.CreateSessionArgsStream(this);
            argsStream.Write(boxId, true);
            RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(ReparteeFunctionId.GetNextGreeting, argsStream);
            short returnValue = ReparteeStreamUtils.GetReturnValueFrom(returnStream);
            if (returnValue != ReparteeReturnCode.Ok)
            {
                // Same rule as the first call: any non-Ok code ends the caller's loop by returning
                // null.
                returnStream = null;
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }

            return returnStream;
        }
        #endregion

        #endregion
    }
}
