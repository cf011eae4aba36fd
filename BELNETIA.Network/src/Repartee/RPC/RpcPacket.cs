using System;
using System.IO;
using System.Runtime.InteropServices;
using NLog;
using BELNETIA.Network.Common;

namespace BELNETIA.Network.Repartee.RPC
{
    /// <summary>
    /// Encapsulates an RPC packet with Header and actual data payload.
    /// </summary>
    internal class RpcPacket
    {
        /// <summary>
        /// One logger shared by all packets.
        /// </summary>
        private static Logger _log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Null means there is no payload; the size and Bytes code treat null as zero bytes of
        /// data.
        /// </summary>
        private byte[] _data;
        private PacketHeader _header = new PacketHeader();

        /// <summary>
        /// The RPC packet header
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        internal struct PacketHeader
        {
            /// The type of rpc
            public short type;
            /// The length of the entire packet
            public short bytes;
            /// The uniqu id of this rpc - used to block and wait for a return value.
            public int id;
            /// The function id of the rpc call that should be called.
            public ushort wParam;
            /// The client process id of the caller of the rpc function.
            public int lParam;

            /// <summary>
            /// Builds a header whose size field counts the header alone. EnsureSizeIsCorrect later
            /// adds the payload length.
            /// </summary>
            public PacketHeader(short headerType,
                                int headerID,
                                ushort headerWParam,
                                int headerLParam)
            {
                type = headerType;
                id = headerID;
                wParam = headerWParam;
                lParam = headerLParam;
                // The struct must be fully assigned before Marshal.SizeOf can be called on 'this'.
                bytes = 0;

                // All fields must be assigned before the struct size can be taken.
                bytes = (short)Marshal.SizeOf(this);
            }
        }

        #region Constructors

        /// <summary>
        /// Create a new packet from raw data.
        /// </summary>
        /// <param name="rawData">The raw data bytes.</param>
        /// <exception cref="System.ArgumentNullException">if rawData is null</exception>
        /// <exception cref="BELNETIA.Network.Repartee.RPC.RPCException">if there is a problem.</exception>
        internal RpcPacket(byte[] rawData)
        {
            _log.Debug("Entry method : RpcPacket.RpcPacket");

            // Null input raises ArgumentNullException directly, not wrapped in RPCException.
            if (rawData == null)
                throw new ArgumentNullException();

            try
            {
                // Everything after the header becomes payload. The header's own 'bytes' field is
                // not checked against the real length.
                MemoryStream stream = new MemoryStream(rawData);
                Parse(stream);
                stream.Close();
            }
            catch (Exception x)
            {
                // Any parse failure, including a buffer shorter than the header, surfaces as
                // RPCException.
                _data = null;
                throw new RPCException("Error creating packet", x);
            }

            // Overwrites the size read from the wire with the measured size, so the header always
            // matches this object's contents.
            EnsureSizeIsCorrect();
            _log.Debug("Exit method : RpcPacket.RpcPacket");
        }

        /// <summary>
        /// Create a new packet with a header and some data.
        /// </summary>
        /// <param name="header">The packet header.</param>
        /// <param name="data">The packet body</param>
        internal RpcPacket (PacketHeader header, RpcBytestream data)
        {
            _log.Debug("Entry method : RpcPacket.RpcPacket");

            // The caller's header size is recalculated below, so its 'bytes' value does not
            // matter.
            _header = header;
            if (data != null)
                _data = data.Bytes;
            else
                _data = null;

            EnsureSizeIsCorrect();
            _log.Debug("Exit method : RpcPacket.RpcPacket");
        }
        #endregion

        #region Private Methods

        private void Parse(MemoryStream stream)
        {
            _log.Debug("Entry method : RpcPacket.Parse");

            if (stream == null)
                throw new ArgumentNullException();

            // BinaryReader reads little-endian, so the header is expected in that byte order.
            BinaryReader reader = new BinaryReader(stream);

            ExtractHeaderFrom(reader);

            // Now remaining bytes may be data
            long bytesRemaining = stream.Length - stream.Position;
            // A header-only packet leaves _data null.
            if (bytesRemaining > 0)
            {
                _data = reader.ReadBytes((int)bytesRemaining);
            }
            _log.Debug("Exit method : RpcPacket.Parse");
        }

        private void ExtractHeaderFrom(BinaryReader reader)
        {
            _log.Debug("Entry method : RpcPacket.ExtractHeaderFrom");

            if (reader == null)
                throw new ArgumentNullException();

            // The size is fixed by Pack=1: 2+2+4+2+4 = 14 bytes.
            int HeaderSize = Marshal.SizeOf(new PacketHeader());
            // ReadBytes may return fewer than 14 bytes on a short buffer; RawDeserializeEx then
            // has to deal with the short array.
            byte[] buffer = reader.ReadBytes(HeaderSize);
            _header = (PacketHeader)CommsConvert.RawDeserializeEx(buffer, typeof(PacketHeader));

            _log.Debug("Exit method : RpcPacket.ExtractHeaderFrom");
        }

        /// <summary>
        /// Make sure the size set in the packet header reflects reality.
        /// </summary>
        private void EnsureSizeIsCorrect()
        {
            _log.Debug("Entry method : RpcPacket.EnsureSizeIsCorrect");

            // Header size plus payload length, kept in a short. For example, 14 + 100 gives 114.
            short packetLength = (short)Marshal.SizeOf(_header);
            if (_data != null)
                packetLength += (short)_data.Length;
            // Packets longer than 32767 bytes would overflow this short field.
            _header.bytes = packetLength;

            _log.Debug("Exit method : RpcPacket.EnsureSizeIsCorrect");
        }
        #endregion

        #region Internal Properties

        /// <summary>
        /// Get the header.
        /// </summary>
        internal PacketHeader Header
        {
            get { return _header; }
        }

        /// <summary>
        /// The data area of the packet.
        /// </summary>
        internal byte[] Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Gets the packet size in bytes, as represented in the header.
        /// </summary>
        internal short SizeInBytes
        {
            get { return _header.bytes; }
        }

        /// <summary>
        /// Convert this packet into its raw byte array.
        /// </summary>
        /// <remarks>Useful for sending on network.</remarks>
        /// <exception cref="BELNETIA.Network.Repartee.RPC.RPCException">A rpc error.</exception>
        internal byte[] Bytes
        {
            get
            {
                try
                {
                    // The serialized header already carries the corrected 'bytes' total.
                    byte[] headerBytes = CommsConvert.RawSerializeEx(_header);

                    int headerLength = headerBytes.Length;
                    int dataLength = 0;
                    if (_data != null) dataLength = _data.Length;
                    byte[] total = new byte[headerLength + dataLength];

                    // Copy header
                    Array.Copy(headerBytes, total, headerLength);

                    // Copy data if we have some
                    if (_data != null)
                        Array.Copy(_data, 0, total, headerLength, dataLength);

                    return total;
                }
                catch (Exception x)
                {
                    throw new RPCException("Error converting packet data to raw bytes", x);
                }
            }
        }
        #endregion
    }
}
