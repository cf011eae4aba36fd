/*
 * Extends Bytestream as the buffer used for RPC arguments and replies, adding a decoder for
 * run-length encoded data. The constructors only forward to the matching Bytestream constructors.
 * ReadRLECompressed consumes encoded bytes from this stream's current position and writes the
 * decoded bytes into a buffer the caller supplies.
 */
using System;
using System.IO;

using NLog;
using BELNETIA.Network.Common;

namespace BELNETIA.Network.Repartee.RPC
{
    public class RpcBytestream : Bytestream
    {
        /// <summary>
        /// Each constructor body only logs entry and exit; all setup is done by the base
        /// constructor it chains to.
        /// </summary>
        public RpcBytestream()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RpcBytestream.RpcBytestream");
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RpcBytestream.RpcBytestream");
            }
        }

        public RpcBytestream(int initialSize) : base(initialSize)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RpcBytestream.RpcBytestream");
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RpcBytestream.RpcBytestream");
            }
        }

        public RpcBytestream(byte[] bytes) : base(bytes)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RpcBytestream.RpcBytestream");
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RpcBytestream.RpcBytestream");
            }
        }

        public RpcBytestream(RpcBytestream stream) : base(stream)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RpcBytestream.RpcBytestream");
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RpcBytestream.RpcBytestream");
            }
        }

        //------------------------------------------------------------------------------

        public void ReadRLECompressed(byte[] buffer)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : RpcBytestream.ReadRLECompressed");
            }

            //--------------------
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            try
            {
                // The leading ushort counts encoded bytes to consume from this stream, not decoded
                // bytes to produce.
                ushort n;
                Read(out n);

                // The MemoryStream writes straight into the caller's array and cannot grow, so
                // decoded output longer than the buffer throws and is wrapped below; output
                // shorter than the buffer leaves the rest of the array unchanged.
                MemoryStream bs = new MemoryStream(buffer);
                bs.Position = 0;

                int readCount = 0;
                // The limit is checked only before each token, so a two or three byte run is
                // consumed whole even when it crosses n.
                while (readCount < n)
                {
                    byte c;

                    Read(out c);
                    readCount++;
                    // A byte of 239 starts a run and the next byte is the repeat count. For a
                    // count below 4 the value 239 itself is repeated, so 239, 2 gives two bytes of
                    // 239; for 4 or more a third byte supplies the value, so 239, 5, 65 gives five
                    // bytes of 65. Any other byte is copied once.
                    if (c == 239)
                    {
                        Read(out c);
                        readCount++;
                        ushort repeatCount = Convert.ToUInt16(c);
                        c = 239;

                        // A count of 0 writes nothing, and for counts below 4 the byte value stays
                        // 239.
                        if (repeatCount >= 4)
                        {
                            Read(out c);
                            readCount++;
                        }

                        for (int i = 0; i < repeatCount; i++)
                        {
                            bs.WriteByte(c);
                        }
                    }
                    else
                    {
                        bs.WriteByte(c);
                    }
                }

                bs.Close();
            }
            catch (Exception ex)
            {
                // Any exception from reading this stream or writing the buffer is rethrown as
                // RPCException with the original kept as the inner exception.
                throw new RPCException("Error decoding RLE data", ex);
            }
            //--------------------

            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : RpcBytestream.ReadRLECompressed");
            }
        }

        //------------------------------------------------------------------------------

        private static Logger _log = LogManager.GetCurrentClassLogger();
    }
}
