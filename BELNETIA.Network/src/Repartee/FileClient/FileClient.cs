using System.Net;
using BELNETIA.Network.Repartee.RPC;
using System;
using BELNETIA.Network.Repartee.VMInterface;

namespace BELNETIA.Network.Repartee.FileClient
{
    /// <summary>
    /// FileClient is capable of communicating over TCP/IP to a Nexus FileServer, allowing remote file and directory
    /// operations to be performed.
    /// The FileClient is pre-configured to support RPC calls and thus will exchange and dispatch RPCs as per the TCP/IP
    /// protocol.
    /// </summary>
    public class FileClient : RpcClientBase
    {
        /// <summary>
        /// Constructs a FileClient.
        /// </summary>
        /// <param name="serverName">The host name of the remote file server</param>
        /// <param name="serverPort">The port number the remote file server is listening on</param>
        public FileClient(string serverName, int serverPort)
            : base(serverName, serverPort)
        {
            _log.Debug("Entry method : FileClient.FileClient");
            _log.Debug("Exit method : FileClient.FileClient");
        }

        /// <summary>
        /// Constructs a FileClient.
        /// </summary>
        /// <param name="serverAddress">The IP address of the remote file server</param>
        /// <param name="serverPort">The port number the remote file server is listening on</param>
        public FileClient(IPAddress serverAddress, int serverPort)
            : base(serverAddress, serverPort)
        {
            _log.Debug("Entry method : FileClient.FileClient");
            _log.Debug("Exit method : FileClient.FileClient");
        }

        /// <summary>
        /// Returns an instance of the remotefile object for the given pathname.
        /// </summary>
        /// <param name="filename"> The pathname to the remote file object that needs to be returned</param>
        /// <returns> Returns the remote file object.</returns>
        public RemoteFile GetRemoteFile( string filename)
        {
            _log.Debug("Entry method : FileClient.GetRemoteFile");
            if (filename == null)
            {
                throw new System.ArgumentNullException();
            }

            //Instantiate the remote file and pass the filename and RPC helper
            RemoteFile remoteFile = null;
            // The same RPC helper is handed to every RemoteFile, so they all share this client's
            // connection; no call to the server is made here.
            remoteFile = new RemoteFile(filename, RPCHelper);
            _log.Debug("Exit method : FileClient.GetRemoteFile");
            return remoteFile;
        }

        /// <summary>
        /// Delete a remote file
        /// </summary>
        /// <param name="filename">The filename with full path.</param>
        /// <returns>True, if the file is deleted, else false will be returned</returns>
        public bool DeleteRemoteFile(string filename)
        {
            _log.Debug("Entry method : FileClient.DeleteRemoteFile");
            if (filename == null)
            {
                throw new System.ArgumentNullException();
            }

            // Stays false when the call returns no stream or the server reports anything other
            // than success, so a false result does not tell a failed call apart from a refused
            // delete.
            bool deleted = false;
            RpcBytestream sendstream = new RpcBytestream();
            // The filename is the only argument sent, so the server takes it as the full path.
            sendstream.Write(filename, true);

            RpcBytestream recvstream = RPCHelper.CallRemoteProcedure((int)ServerRMIs._ServerRMI_FileDelete, sendstream);

            if (recvstream != null)
            {
                // Delete reads its result as a short through StreamUtils, while rename and
                // make-directory read an int straight from the stream; keep each method's read as
                // it is, since the width must match what each procedure sends back.
                short returnvalue = StreamUtils.GetReturnValueFrom(recvstream);
                if (returnvalue == (short)ServerRMIRetValMap._ServerRMIRetVal_Success)
                {
                    deleted = true;
                }
            }
            _log.Debug("Exit method : FileClient.DeleteRemoteFile");
            return deleted;
        }

        /// <summary>
        /// Rename a remote file.
        /// </summary>
        /// <param name="currentName">The filename with full path. Path must exist already</param>
        /// <param name="newName">The filename should not already exist, the rest of the path must exist already</param>
        /// <returns>True if the file is renamed, else false will be returned</returns>
        public bool RenameRemoteFile(string currentName, string newName)
        {
            _log.Debug("Entry method : FileClient.RenameRemoteFile");
            if (currentName == null)
            {
                throw new System.ArgumentNullException();
            }

            if (newName == null)
            {
                throw new System.ArgumentNullException();
            }

            bool renamed = false;
            RpcBytestream sendstream = new RpcBytestream();
            // Argument order is part of the call: current name first, then new name. Swapping the
            // two writes would rename in the opposite direction.
            sendstream.Write(currentName, true);
            sendstream.Write(newName, true);

            RpcBytestream recvstream = RPCHelper.CallRemoteProcedure((int)ServerRMIs._ServerRMI_RenameFile, sendstream);

            if (recvstream != null)
            {
                // Rewinds the reply to its start so that the first value read is the return code.
                recvstream.ResetPosition();
                int returnvalue;
                // Reads the whole 32-bit return code and compares it with the success value cast
                // to int.
                recvstream.Read(out returnvalue);
                if (returnvalue == (int)ServerRMIRetValMap._ServerRMIRetVal_Success)
                {
                    renamed = true;
                }
            }
            _log.Debug("Exit method : FileClient.RenameRemoteFile");
            return renamed;
        }

        /// <summary>
        /// Create a remote directory
        /// </summary>
        /// <param name="pathname">The path name to create on the remote file server.Multi-level directories can be created</param>
        /// <returns>True if the remote directory is created, else false will be returned</returns>
        public bool CreateRemoteDirectory(string pathname)
        {
            _log.Debug("Entry method : FileClient.CreateRemoteDirectory");
            if (pathname == null)
            {
                throw new System.ArgumentNullException();
            }

            // Same result rule as delete: no reply or any non-success code both give false.
            bool created = false;
            RpcBytestream sendstream = new RpcBytestream();
            sendstream.Write(pathname, true);

            RpcBytestream recvstream = RPCHelper.CallRemoteProcedure((int)ServerRMIs._ServerRMI_MakeDir, sendstream);

            if (recvstream != null)
            {
                recvstream.ResetPosition();
                int returnvalue;
                recvstream.Read(out returnvalue);
                if (returnvalue == (int)ServerRMIRetValMap._ServerRMIRetVal_Success)
                {
                    created = true;
                }
            }
            _log.Debug("Exit method : FileClient.CreateRemoteDirectory");
            return created;
        }

        private static NLog.Logger _log =  NLog.LogManager.GetCurrentClassLogger();
    }

}
