/*
 * Works a file that lives on a remote host, one RPC call per operation, all through the RpcHelper
 * handed to the constructor. The constructor only stores the name and the helper. Open sends the
 * name and a C stdio style mode string built by CreateAccessString, and keeps the integer handle
 * the server returns. Later calls build their arguments with CreateArgsStream, which puts that
 * handle first, then append their own values and parse the reply stream. The read, write, seek,
 * tell, resize and append calls throw FileClientException when the file is not open, while Close
 * on an unopened file does nothing.
 */
using System;
using System.IO;
using System.Reflection;

using NLog;
using BELNETIA.Network.Common;
using BELNETIA.Network.Repartee.RPC;
using BELNETIA.Network.Repartee.VMInterface;

namespace BELNETIA.Network.Repartee.FileClient
{
    /// <summary>
    /// RemoteFile instances must be created by the FileClientFactory object using the OpenFile, OpenTerminalFile or OpenPort methods.
    /// </summary>
    public class RemoteFile : Disposable
    {
        /// <summary>
        /// Validates before storing anything: a null name or helper gives ArgumentNullException,
        /// and an empty name gives FileClientException. No remote call is made here, so the object
        /// starts closed and the handle stays 0 until Open succeeds.
        /// </summary>
        internal RemoteFile(string filename, RpcHelper rpcHelper)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RemoteFile.RemoteFile");
            }

            //------------------
            if (filename == null)
            {
                throw new ArgumentNullException();
            }
            if (filename.Length == 0)
            {
                throw new FileClientException("Invalid filename");
            }
            if (rpcHelper == null)
            {
                throw new ArgumentNullException();
            }

            _filename = filename;
            _rpcHelper = rpcHelper;
            //------------------

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RemoteFile.RemoteFile");
            }
        }

        /// <summary>
        /// When the file is still open, a warning is logged in either case. The remote Close call,
        /// and disposal of the helper, happen only on the disposedByUser path, so the other path
        /// makes no RPC calls. The helper reference is cleared on both paths before the base class
        /// runs.
        /// </summary>
        protected override void Free(bool disposedByUser)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RemoteFile.Free");
            }

            //------------------
            if (IsOpen)
            {
                if (_log.IsWarnEnabled)
                {
                    _log.Warn("File \"" + Filename + "\" was not closed before being destroyed : " + MethodBase.GetCurrentMethod().Name);
                }

                if (disposedByUser)
                {
                    Close();
                }
            }

            if (disposedByUser && _rpcHelper != null)
            {
                _rpcHelper.Dispose();
            }
            // This instance owns the helper, since it disposes it, and it drops the reference so
            // no further remote calls go through it.
            _rpcHelper = null;

            base.Free(disposedByUser);
            //------------------

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RemoteFile.Free");
            }
        }

        /// <summary>
        /// Open the remote file.
        /// </summary>
        public void Open(FileMode mode, FileAccess access, bool binary)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RemoteFile.Open");
            }

            //------------------
            string accessString = CreateAccessString(mode, access, binary);

            // Arguments are the file name followed by the mode string, both written with the same
            // Write overload.
            RpcBytestream args = new RpcBytestream();
            args.Write(Filename, true);
            args.Write(accessString, true);
            RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RFileOpen, args);

            if (returnStream != null)
            {
                returnStream.ResetPosition();

                // The first value in the reply is read as the int handle that every later call
                // sends back through CreateArgsStream.
                returnStream.Read(out _reparteeFileHandle);
            }

            // A handle of 0 counts as failure, the same as no reply at all; 0 is also the value
            // Close stores, so 0 means no handle throughout the class.
            if (returnStream == null || _reparteeFileHandle == 0)
            {
                throw new FileClientException("Unable to open remote file");
            }

            // The open flag is set only after a nonzero handle has been stored, so a failed Open
            // leaves IsOpen false.
            _open = true;
            //------------------

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RemoteFile.Open");
            }
        }

        /// <summary>
        /// Close the remote file, releasing all resources associated with it.
        /// </summary>
        /// 
        /// <exception>Throws FileClientException if the close operation fails.</exception>
        public void Close()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RemoteFile.Close");
            }

            //------------------
            if (IsOpen)
            {
                // Close sends nothing but the handle.
                RpcBytestream args = CreateArgsStream();

                RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RFileClose, args);

                // Starting from -1 makes a missing reply count as a failed close.
                short returnValue = -1;
                if (returnStream != null)
                {
                    returnValue = StreamUtils.GetReturnValueFrom(returnStream);
                }
                // Only a status of 0 counts as success. On failure the exception leaves the handle
                // and the open flag as they were, so the file still counts as open and Close can
                // be tried again.
                if (returnValue != 0)
                {
                    throw new FileClientException("Unable to close remote file");
                }

                // Clearing the handle keeps it in line with the closed state, so
                // ReparteeFileHandle reads 0 afterwards.
                _reparteeFileHandle = 0;

                _open = false;
            }
            //------------------

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RemoteFile.Close");
            }
        }

        /// <summary>
        /// Maps the .NET access and mode pair to a stdio style mode letter set, for example Write
        /// with Append gives "a", ReadWrite with Create gives "w+", and ReadWrite with Open and
        /// binary gives "r+b". Read accepts only FileMode.Open. Create, CreateNew and OpenOrCreate
        /// all map to the same letters, so the server is not told which of them was asked for.
        /// Truncate throws in each branch.
        /// </summary>
        private static string CreateAccessString(FileMode mode, FileAccess access, bool binary)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RemoteFile.CreateAccessString");
            }

            string accessString = string.Empty;

            // An access value outside the three named members matches no case, so the result is
            // empty, or just "b" when binary is set.
            switch (access)
            {
                case FileAccess.Read:
                {
                    if (mode == FileMode.Open)
                    {
                        accessString += "r";
                    }
                    else
                    {
                        throw new FileClientException("Unsupported Read FileMode");
                    }

                    break;
                }
                case FileAccess.Write:
                {
                    if (mode == FileMode.Create ||
                        mode == FileMode.CreateNew ||
                        mode == FileMode.OpenOrCreate)
                    {
                        accessString += "w";
                    }
                    else if (mode == FileMode.Open)
                    {
                        accessString += "r+";
                    }
                    else if (mode == FileMode.Append)
                    {
                        accessString += "a";
                    }
                    else
                    {
                        throw new FileClientException("Unsupported Write FileMode");
                    }

                    break;
                }
                case FileAccess.ReadWrite:
                {
                    if (mode == FileMode.Create ||
                        mode == FileMode.CreateNew ||
                        mode == FileMode.OpenOrCreate)
                    {
                        accessString += "w+";
                    }
                    else if (mode == FileMode.Open)
                    {
                        accessString += "r+";
                    }
                    else if (mode == FileMode.Append)
                    {
                        accessString += "a+";
                    }
                    else
                    {
                        throw new FileClientException("Unsupported ReadWrite FileMode");
                    }

                    break;
                }
            }

            // The binary marker always goes after the mode letters, giving strings such as "w+b".
            if (binary)
            {
                accessString += "b";
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RemoteFile.CreateAccessString");
            }

            return accessString;
        }

        /// <summary>
        /// Read up to the specified number of bytes from the remote file.
        /// </summary>
        public Bytestream Read(short numBytesToRead)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RemoteFile.Read");
            }

            //------------------
            if (!IsOpen)
            {
                throw new FileClientException("Attempt to read from unopened file " + Filename);
            }

            // Returns null, not an empty stream, when numBytesToRead is zero or negative or when
            // no reply arrives; zero and negative counts skip the remote call entirely.
            RpcBytestream retVal = null;
            if (numBytesToRead > 0)
            {
                RpcBytestream args = CreateArgsStream();
                args.Write(numBytesToRead);

                RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RFileRead, args);

                if (returnStream != null)
                {
                    returnStream.ResetPosition();

                    short numBytesRead;
                    // The reply starts with a short giving how many bytes the server actually
                    // read, which may be fewer than requested; for example a reply starting with 3
                    // yields a three byte result.
                    returnStream.Read(out numBytesRead);

                    // The array is sized from the server's count; a negative count makes this
                    // allocation throw OverflowException.
                    byte[] bytesRead = new byte[numBytesRead];
                    // The sized array is passed by ref so the data bytes that follow the count end
                    // up in it.
                    returnStream.Read(ref bytesRead);

                    retVal = new RpcBytestream(bytesRead);
                    // Rewinding lets the caller read the result from its first byte.
                    retVal.ResetPosition();
                }
            }
            //------------------

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RemoteFile.Read");
            }

            return retVal;
        }

        /// <summary>
        /// Virtual read, eg., just get number of bytes from remote host.
        /// </summary>
        public void VirtualRead(short numBytesToRead, out short numBytesRead, out int filePosition)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RemoteFile.VirtualRead");
            }

            //------------------
            if (!IsOpen)
            {
                throw new FileClientException("Attempt to read from unopened file " + Filename);
            }

            // Both outputs are zeroed first, so a zero or negative request, or a missing reply,
            // reports 0 bytes at position 0.
            numBytesRead = 0;
            filePosition = 0;

            if (numBytesToRead > 0)
            {
                RpcBytestream args = CreateArgsStream();
                args.Write(numBytesToRead);

                RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RFileVRead, args);

                if (returnStream != null)
                {
                    returnStream.ResetPosition();

                    // The first six bytes of the reply are skipped; the byte count as a short and
                    // the file position as an int follow them.
                    returnStream.ReadAndIgnoreBytes(6);
                    returnStream.Read(out numBytesRead);
                    returnStream.Read(out filePosition);
                }
            }
            //------------------

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RemoteFile.VirtualRead");
            }
        }

        /// <summary>
        /// Write data in the specified byte buffer to the remote file.
        /// </summary>
        public short Write(Bytestream dataToWrite)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RemoteFile.Write");
            }

            //------------------
            if (dataToWrite == null)
            {
                throw new ArgumentNullException();
            }
            if (!IsOpen)
            {
                throw new FileClientException("Attempt to write to unopened file " + Filename);
            }

            // Returns 0 when the buffer is empty or no reply arrives; otherwise it returns the
            // short the server sends back.
            short retVal = 0;

            if (dataToWrite.Size > 0)
            {
                // The size is sent as a short, so payloads above 32767 bytes cannot be expressed
                // in the length field sent to the server.
                if (dataToWrite.Size > short.MaxValue)
                {
                    throw new FileClientException("Write buffer too large for file " + Filename);
                }
                // Arguments are the handle, the byte count as a short, then the raw bytes.
                RpcBytestream args = CreateArgsStream();
                // The cast cannot wrap because of the size check just above.
                args.Write((short)dataToWrite.Size);
                args.Write(dataToWrite.Bytes);

                RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RFileWrite, args);

                if (returnStream != null)
                {
                    returnStream.ResetPosition();

                    returnStream.Read(out retVal);
                }
            }
            //------------------

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RemoteFile.Write");
            }

            return retVal;
        }

        /// <summary>
        /// Seek to a specific position in the remote file.
        /// </summary>
        public bool Seek(int offset, SeekOrigin origin)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RemoteFile.Seek");
            }

            //------------------
            if (!IsOpen)
            {
                throw new FileClientException("Attempt to seek in an unopened file " + Filename);
            }

            bool retVal = false;

            // SeekOrigin is mapped to the stdio origin codes; any value outside the three named
            // members falls back to 0, the start of the file.
            short fseekOrigin;
            switch (origin)
            {
                case SeekOrigin.Begin:
                    fseekOrigin = 0;   //SEEK_SET
                    break;

                case SeekOrigin.Current:
                    fseekOrigin = 1;   //SEEK_CUR
                    break;

                case SeekOrigin.End:
                    fseekOrigin = 2;   //SEEK_END
                    break;

                default:
                    fseekOrigin = 0;   //SEEK_SET
                    break;
            }

            // Arguments are the handle, the offset as an int, then the origin as a short.
            RpcBytestream args = CreateArgsStream();
            args.Write(offset);
            args.Write(fseekOrigin);

            RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RFileSeek, args);

            if (returnStream != null)
            {
                returnStream.ResetPosition();

                int returnValue;
                returnStream.Read(out returnValue);

                // The result is true only when a reply arrives and the int the server returns
                // is 0.
                retVal = (returnValue == 0);
            }
            //------------------

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RemoteFile.Seek");
            }

            return retVal;
        }

        /// <summary>
        /// Get the current position in the remote file.
        /// </summary>
        public int Tell()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RemoteFile.Tell");
            }

            //------------------
            if (!IsOpen)
            {
                throw new FileClientException("Attempt to tell from unopened file " + Filename);
            }

            // -1 is returned when no reply arrives, and any negative position from the server is
            // folded to -1; for example a reply of -5 is returned as -1.
            int retVal = -1;

            RpcBytestream args = CreateArgsStream();

            RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RFileTell, args);

            if (returnStream != null)
            {
                returnStream.ResetPosition();

                returnStream.Read(out retVal);
                if (retVal < 0)
                {
                    retVal = -1;
                }
            }
            //------------------

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RemoteFile.Tell");
            }

            return retVal;
        }

        /// <summary>
        /// Change the size of the remote file.
        /// </summary>
        public bool ChangeSize(ref int newSize)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RemoteFile.ChangeSize");
            }

            //------------------
            if (newSize < 0)
            {
                throw new FileClientException("Bad argument to ChangeSize");
            }
            if (!IsOpen)
            {
                throw new FileClientException("Attempt to tell from unopened file " + Filename);
            }

            // A negative size is rejected before the open check. When a reply arrives, newSize is
            // overwritten with the int the server sends back and the result is true whatever that
            // value is; with no reply newSize keeps the caller's value and the result is false.
            bool retVal = false;

            RpcBytestream args = CreateArgsStream();
            args.Write(newSize);

            RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RFileChSize, args);

            if (returnStream != null)
            {
                returnStream.ResetPosition();

                returnStream.Read(out newSize);

                retVal = true;
            }
            //------------------

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RemoteFile.ChangeSize");
            }

            return retVal;
        }

        /// <summary>
        /// Append a copy of the complete contents of the specified file to this file.
        /// </summary>
        public bool AppendContentsOf(RemoteFile fileToAppend)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RemoteFile.AppendContentsOf");
            }

            //------------------
            if (fileToAppend == null)
            {
                throw new ArgumentNullException();
            }
            if (!IsOpen)
            {
                throw new FileClientException("Attempt to append to an unopened file " + Filename);
            }

            // The result is true only when a reply arrives and its short status is 0.
            bool retVal = false;

            RpcBytestream args = CreateArgsStream();
            // The other file's handle is written after this file's own handle. Its open state is
            // not checked, so a closed file contributes handle 0.
            args.Write(fileToAppend._reparteeFileHandle);

            RpcBytestream returnStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RFileAppend, args);

            if (returnStream != null)
            {
                returnStream.ResetPosition();

                short returnValue;
                returnStream.Read(out returnValue);

                if (returnValue == 0)
                {
                    retVal = true;
                }
            }
            //------------------

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RemoteFile.AppendContentsOf");
            }

            return retVal;
        }

        //-------------------------------------------------------------------------------

        /// <summary>
        /// Determine whether the remote file is open.
        /// </summary>
        public bool IsOpen
        {
            // Reflects the flag that only a successful Open sets and only a successful Close
            // clears.
            get
            {
                return _open;
            }
        }

        public string Filename
        {
            get
            {
                return _filename;
            }
        }

        /// <summary>
        /// Starts each per-file argument stream with the current handle; callers append their own
        /// values after it, so the handle is always the first argument.
        /// </summary>
        protected RpcBytestream CreateArgsStream()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RemoteFile.CreateArgsStream");
            }

            RpcBytestream retVal = new RpcBytestream();
            retVal.Write(_reparteeFileHandle);

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RemoteFile.CreateArgsStream");
            }

            return retVal;
        }

        /// <summary>
        /// Exposes the raw server handle inside the assembly; it is 0 before a successful Open and
        /// after Close.
        /// </summary>
        internal int ReparteeFileHandle
        {
            get
            {
                return _reparteeFileHandle;
            }
        }

        //-------------------------------------------------------------------------------

        private bool _open;
        /// <summary>
        /// Set once by the constructor and never changed.
        /// </summary>
        private string _filename;

        /// <summary>
        /// 0 means no handle is held.
        /// </summary>
        private int _reparteeFileHandle;
        /// <summary>
        /// Owned by this instance and disposed in Free.
        /// </summary>
        private RpcHelper _rpcHelper;

        /// <summary>
        /// One logger shared by all instances.
        /// </summary>
        private static Logger _log = LogManager.GetCurrentClassLogger();
    }
}
