/*
 * Gives remote file access over one RPC connection opened through the shared ReparteeRpc.Instance.
 * Either constructor opens the connection and throws ReparteeFileClientException if none results.
 * The same connection is then used for remote delete, rename and directory creation, and is handed
 * to each ReparteeRemoteFile that GetRemoteFile builds. Each remote operation writes its string
 * arguments into an RpcBytestream, calls CallRemoteProcedure with a procedure number and reads
 * back a status in which 0 means success. A missing reply or any other status yields false. Free
 * closes the connection and clears both fields before the base disposal runs.
 */
using System;
using System.Net;
using NLog;
using System.Reflection;

using PelraVio.Network.Common;
using PelraVio.Network.RFW.ReparteeRPC;

namespace PelraVio.Network.RFW.ReparteeFileClient
{
    public class ReparteeFileClient : AvDisposable
    {
        /// <summary>
        /// Set by InitRpc in every constructor and cleared only in Free.
        /// </summary>
        private ReparteeRpc _rpc;
        /// <summary>
        /// Filled by OpenConnection through its ref argument; a null value after that call means
        /// the open failed.
        /// </summary>
        private RpcConnection _rpcConnection;

        private static Logger _log = LogManager.GetCurrentClassLogger();

        public ReparteeFileClient(string serverName, int serverPort)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (serverName == null)
                throw new ArgumentNullException();

            // InitRpc has to run before OpenConnection, because the call goes through _rpc.
            InitRpc();

            _rpc.OpenConnection(ref _rpcConnection, serverName, serverPort);

            // OpenConnection reports failure by leaving the ref argument null rather than by
            // throwing, so the null check is what detects it.
            if (_rpcConnection == null)
                throw new ReparteeFileClientException("Error opening RPC connection");

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        public ReparteeFileClient(IPAddress serverAddress, int serverPort)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (serverAddress == null)
                throw new ArgumentNullException();

            InitRpc();

            _rpc.OpenConnection(ref _rpcConnection, serverAddress, serverPort);

            if (_rpcConnection == null)
                throw new ReparteeFileClientException("Error opening RPC connection");

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        private void InitRpc()
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            _rpc = ReparteeRpc.Instance;

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        protected override void Free(bool disposedByUser)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Both must be set for a close to be meaningful; a second Free finds them null and
            // skips the remote call.
            if (_rpc != null && _rpcConnection != null)
                _rpc.CloseConnection(_rpcConnection);

            _rpcConnection = null;
            _rpc = null;

            // The base Free runs only after the connection fields have been released.
            base.Free(disposedByUser);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        public ReparteeRemoteFile GetRemoteFile(string filename)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (filename == null)
                throw new ArgumentNullException();

            // The file object shares this client's connection, so it stops working once this
            // client has been freed.
            ReparteeRemoteFile remoteFile = new ReparteeRemoteFile(filename, _rpcConnection);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            return remoteFile;
        }

        public bool DeleteRemoteFile(string filename)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            bool successful = false;

            RpcBytestream requestStream = new RpcBytestream();
            // Request layout: the filename, sent as procedure 10 with 0 as the third argument.
            requestStream.Write(filename, true);

            RpcBytestream returnStream = _rpc.CallRemoteProcedure(_rpcConnection, 10, 0,
                requestStream);

            if (returnStream != null)
            {
                returnStream.ResetPosition();
                short result;
                // This reply status is read as a short, while rename and directory creation read
                // an int.
                returnStream.Read(out result);

                if (result == 0)
                    successful = true;
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            return successful;
        }

        public bool RenameRemoteFile(string currentName, string newName)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            bool successful = false;

            RpcBytestream requestStream = new RpcBytestream();
            // The current name is written before the new name, and the server reads them in that
            // order.
            requestStream.Write(currentName, true);
            requestStream.Write(newName, true);

            // A null reply stream leaves successful false, so a lost call looks the same as a
            // refused rename.
            RpcBytestream returnStream = _rpc.CallRemoteProcedure(_rpcConnection, 12, 0,
                requestStream);

            if (returnStream != null)
            {
                returnStream.ResetPosition();
                int result;
                returnStream.Read(out result);

                if (result == 0)
                    successful = true;
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            return successful;
        }

        public bool CreateRemoteDirectory(string pathname)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            bool successful = false;

            RpcBytestream requestStream = new RpcBytestream();
            // The pathname is the only argument, sent as procedure 11.
            requestStream.Write(pathname, true);

            RpcBytestream returnStream = _rpc.CallRemoteProcedure(_rpcConnection, 11, 0,
                requestStream);

            if (returnStream != null)
            {
                returnStream.ResetPosition();
                int result;
                returnStream.Read(out result);

                if (result == 0)
                    successful = true;
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            return successful;
        }
    }
}
