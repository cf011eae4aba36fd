/*
 * Wraps one file on the remote server, reached over a connection that the client supplies. Open
 * has to be called first. It builds an RpcHelper for the connection, sends the filename with an
 * fopen-style mode string, and keeps the handle the server returns. Read, Write, Seek, Tell,
 * ChangeSize and AppendContentsOf each throw if the file is not open, send the handle as their
 * first argument, and decode a status or count from the reply. Close sends the handle, disposes
 * the helper and resets the local state before reporting any remote failure. The finalizer closes
 * a file that was left open, logs a warning and swallows errors.
 */
using System;
using NLog;
using System.Reflection;
using System.IO;

using PelraVio.Network.Common;
using PelraVio.Network.RFW.ReparteeRPC;

namespace PelraVio.Network.RFW.ReparteeFileClient
{
    public class ReparteeRemoteFile
    {
        /// <summary>
        /// Set true only after Open gets a nonzero handle, and cleared by Close; every operation
        /// other than Open checks it through IsOpen.
        /// </summary>
        private bool _open;
        private string _filename;
        /// <summary>
        /// Zero means no file, the same value as Consts.InvalidFileHandle; Close resets it to 0.
        /// </summary>
        private int _reparteeFileHandle;
        private RpcConnection _rpcConnection;
        private ReparteeRpc _rpc;
        /// <summary>
        /// Created in Open and disposed in Close, so RPC calls are possible only between those two.
        /// </summary>
        private RpcHelper _rpcHelper;

        private static Logger _log = LogManager.GetCurrentClassLogger();

        internal ReparteeRemoteFile(string filename, RpcConnection connection)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (filename == null)
                throw new ArgumentNullException();

            // An empty name is rejected here, so Open never sends an empty filename.
            if (filename.Length == 0)
                throw new ReparteeFileClientException("Invalid filename");

            if (connection == null)
                throw new ArgumentNullException();

            _filename = filename;
            _rpcConnection = connection;

            _rpc = ReparteeRpc.Instance;

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        ~ReparteeRemoteFile()
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Only a file still open needs a remote close; a closed file leaves the finalizer with
            // nothing to do.
            if (IsOpen)
            {
                if (_log.IsWarnEnabled) _log.Warn("File \"" + Filename + "\" was not closed before " +
                    "being destroyed : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // An exception thrown out of a finalizer would reach the finalizer thread, so a
                // failed close is only logged.
                try
                {
                    Close();
                }
                catch (Exception ex)
                {
                    if (_log.IsWarnEnabled) _log.Warn("Remote close of \"" + Filename + "\" failed : " + ex.Message);
                }
                _rpcConnection = null;
                _rpc = null;
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        public void Open(FileMode mode, FileAccess access, bool binary)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            //
            // Create the RPC helper for this remote file
            _rpcHelper = new RpcHelper(_rpcConnection);

            //
            // Create the mode string
            string accessString = CreateAccessString(mode, access, binary);

            RpcBytestream outStream = new RpcBytestream();
            // The filename is written before the mode string, and procedure 1 expects that order.
            outStream.Write(Filename, true);
            outStream.Write(accessString, true);

            RpcBytestream inStream = _rpcHelper.CallRemoteProcedure(1, outStream);

            if (inStream != null)
            {
                inStream.ResetPosition();
                inStream.Read(out _reparteeFileHandle);
            }

            // A reply that is missing and a reply whose handle is 0 both count as failure, and
            // _open stays false in either case.
            if ((inStream == null) || (_reparteeFileHandle == 0))
                throw new ReparteeFileClientException("Unable to open remote file");

            _open = true;

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        public void Close()
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (IsOpen)
            {
                RpcBytestream outStream = new RpcBytestream();
                outStream.Write(_reparteeFileHandle);

                RpcBytestream inStream = _rpcHelper.CallRemoteProcedure(2, outStream);

                //
                // This must be an signed short which the C# short is
                short closeResult = -1;

                if (inStream != null)
                {
                    inStream.ResetPosition();
                    inStream.Read(out closeResult);
                } 

                if (_rpcHelper != null)
                {
                    _rpcHelper.Dispose();
                    _rpcHelper = null;
                }                

                // The handle and flag are cleared before the status check, so even after the
                // exception the file counts as closed and may be opened again.
                _reparteeFileHandle = 0;
                _open = false;

                if (closeResult != 0)
                    throw new ReparteeFileClientException("Unable to close remote file");
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Maps a .NET FileMode and FileAccess pair to an fopen-style mode string. For example,
        /// Write with Open gives "r+", which keeps the existing contents, and ReadWrite with Append
        /// plus binary gives "a+b". Read accepts only Open. Truncate, and any mode not listed in a
        /// branch, throw ReparteeFileClientException.
        /// </summary>
        private static string CreateAccessString(FileMode mode, FileAccess access, bool binary)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // 
            // Setup mode string for sending. [r[+|w|a][+][b]] reflects the settings needed on an 'fopen'
            string accessString = string.Empty;

            switch (access)
            {
                // 
                // "r[+][b]"
                case FileAccess.Read:
                    if (mode == FileMode.Open)
                        accessString += "r";
                    else
                        throw new ReparteeFileClientException("Unsupported Read FileMode");
                    break;

                // 
                // "w[+][b]" or "a[+][b]"
                case FileAccess.Write:
                    // Create, CreateNew and OpenOrCreate all map to "w", which under fopen rules
                    // creates the file or empties an existing one.
                    if ((mode == FileMode.Create) ||
                        (mode == FileMode.CreateNew) ||
                        (mode == FileMode.OpenOrCreate))
                        accessString += "w";
                    else if (mode == FileMode.Open)
                        accessString += "r+";
                    else if (mode == FileMode.Append)
                        accessString += "a";
                    else
                        throw new ReparteeFileClientException("Unsupported Write FileMode");
                    break;

                // 
                // "w+[b]" or "r+[b]" or "a+[b]"
                case FileAccess.ReadWrite:
                    // The same three modes map to "w+" here, for reading and writing on an empty
                    // or new file.
                    if ((mode == FileMode.Create) ||
                        (mode == FileMode.CreateNew) ||
                        (mode == FileMode.OpenOrCreate)) // w+b => open for read/write + destroy or create
                        accessString += "w+";
                    else if (mode == FileMode.Open)
                        accessString += "r+";
                    else if (mode == FileMode.Append)
                        accessString += "a+";
                    else
                        throw new ReparteeFileClientException("Unsupported ReadWrite FileMode");
                    break;
            }

            //
            // This 'b' is used to negate the mode's inference of plaintext or plaintext+noctrlz
            if (binary) accessString += "b";

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            return accessString;
        }

        /// <summary>
        /// If numBytesToRead is 0 or negative, the method returns null and sends no call.
        /// </summary>
        public AvBytestream Read(short numBytesToRead)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (!IsOpen)
                throw new ReparteeFileClientException("Attempt to read from unopened file " + Filename);

            RpcBytestream readStream = null;

            if (numBytesToRead > 0)
            {
                //
                // Create outbound stream and write data to it.
                RpcBytestream outStream = new RpcBytestream();
                outStream.Write(_reparteeFileHandle);
                // The byte count goes on the wire as a short, after the handle.
                outStream.Write(numBytesToRead);

                RpcBytestream inStream = _rpcHelper.CallRemoteProcedure(3, outStream);

                if (inStream != null)
                {
                    inStream.ResetPosition();

                    short actualBytesRead;
                    // The reply starts with the number of bytes actually read, which can be fewer
                    // than asked for near the end of the file. The buffer is sized from it.
                    inStream.Read(out actualBytesRead);

                    byte[] readBuffer = new byte[actualBytesRead];
                    inStream.Read(ref readBuffer);

                    // The bytes are returned in a new stream positioned at its start, so the
                    // caller can read them right away. A missing reply returns null.
                    readStream = new RpcBytestream(readBuffer);
                    readStream.ResetPosition();
                } 
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            return readStream;
        }

        public short Write(AvBytestream dataToWrite)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (dataToWrite == null)
                throw new ArgumentNullException();

            if (!IsOpen)
                throw new ReparteeFileClientException("Attempt to write to unopened file " + Filename);

            short bytesWritten = 0;

            // An empty stream returns 0 and sends no call.
            if (dataToWrite.Size > 0)
            {
                //
                // Create outbound stream and write data to it.
                RpcBytestream outStream = new RpcBytestream();
                outStream.Write(_reparteeFileHandle);
                // The length is sent as a short, so one call carries at most 32767 bytes: a
                // 40000-byte stream throws, while 32767 bytes pass.
                if (dataToWrite.Size > short.MaxValue)
                    throw new ReparteeFileClientException("Data too large for a single remote write to " + Filename);
                outStream.Write((short)dataToWrite.Size);
                // Layout for procedure 4: the handle, the short length, then the raw bytes.
                outStream.Write(dataToWrite.Bytes);

                RpcBytestream inStream = _rpcHelper.CallRemoteProcedure(4, outStream);

                if (inStream != null)
                {
                    inStream.ResetPosition();
                    // The result is the count the server reports as written. It stays 0 if there
                    // was no reply.
                    inStream.Read(out bytesWritten);
                } 
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            return bytesWritten;
        }

        public bool Seek(int offset, SeekOrigin origin)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (!IsOpen)
                throw new ReparteeFileClientException("Attempt to seek in an unopened file " + Filename);

            bool success = false;

            // The origin becomes a short flag: Begin 0, Current 1, End 2. Any other value falls
            // back to 0, the same as Begin.
            short seekFlag;
            switch (origin)
            {
                case SeekOrigin.Begin:
                    seekFlag = 0;
                    break;

                case SeekOrigin.Current:
                    seekFlag = 1;
                    break;

                case SeekOrigin.End:
                    seekFlag = 2;
                    break;

                default:
                    seekFlag = 0;
                    break;
            }

            RpcBytestream outStream = new RpcBytestream();
            outStream.Write(_reparteeFileHandle);
            // The offset is sent as an int and can be negative, since only the server checks it
            // against the origin.
            outStream.Write(offset);
            outStream.Write(seekFlag);

            RpcBytestream inStream = _rpcHelper.CallRemoteProcedure(5, outStream);

            if (inStream != null)
            {
                inStream.ResetPosition();
                
                int result;
                inStream.Read(out result);
                
                // Only a status of 0 returns true; a missing reply or any other status returns
                // false.
                if (result == 0)
                    success = true;
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            return success;
        }

        public int Tell()
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (!IsOpen)
                throw new ReparteeFileClientException("Attempt to tell from unopened file " + Filename);

            // Stays -1 when there is no reply, so the caller sees the same failure value in either
            // case.
            int offset = -1;

            RpcBytestream outStream = new RpcBytestream();
            outStream.Write(_reparteeFileHandle);

            RpcBytestream inStream = _rpcHelper.CallRemoteProcedure(6, outStream);

            if (inStream != null)
            {
                inStream.ResetPosition();
                inStream.Read(out offset);

                //
                // Remote Repartee File HTA does not properly return a -1 all the time 
                // so correct for this here.
                if (offset < 0)
                    offset = -1;
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            return offset;
        }

        public bool ChangeSize(int newSize)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            //
            // Parameter checking
            if (newSize < 0)
                throw new ReparteeFileClientException("Bad argument to ChangeSize");

            if (!IsOpen)
                throw new ReparteeFileClientException("Attempt to tell from unopened file " + Filename);

            bool successful = false;

            RpcBytestream outStream = new RpcBytestream();
            outStream.Write(_reparteeFileHandle);
            // The new size follows the handle, as an int; a status of 0 from procedure 7 returns
            // true.
            outStream.Write(newSize);

            RpcBytestream inStream = _rpcHelper.CallRemoteProcedure(7, outStream);

            if (inStream != null)
            {
                inStream.ResetPosition();
                
                int result;
                inStream.Read(out result);

                if (result == 0)
                    successful = true;
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            return successful;
        }

        /// <summary>
        /// Asks the server to append fileToAppend to this file, using the handles of both files.
        /// </summary>
        public bool AppendContentsOf(ReparteeRemoteFile fileToAppend)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (fileToAppend == null)
                throw new ArgumentNullException();

            if (!IsOpen)
                throw new ReparteeFileClientException("Attempt to append to an unopened file " + Filename);

            bool successful = false;

            RpcBytestream outStream = new RpcBytestream();
            outStream.Write(_reparteeFileHandle);
            // The other file's handle is read straight from its private field. The order is this
            // file first, then the source.
            outStream.Write(fileToAppend._reparteeFileHandle);

            RpcBytestream inStream = _rpcHelper.CallRemoteProcedure(8, outStream);

            if (inStream != null)
            {
                inStream.ResetPosition();
                
                short result;
                // This status is a short, and 0 means success.
                inStream.Read(out result);

                if (result == 0)
                    successful = true;
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            return successful;
        }

        /// <summary>
        /// True from a successful Open until Close.
        /// </summary>
        public bool IsOpen
        {
            get 
            {
                return _open;
            }
        }

        /// <summary>
        /// The name passed to the constructor. It is never null or empty.
        /// </summary>
        public string Filename
        {
            get 
            {
                return _filename;
            }
        }
    }
}
