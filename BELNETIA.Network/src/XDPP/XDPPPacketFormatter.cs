using System;

namespace BELNETIA.Network.XDPP
{
    /// <summary>
    /// This class contains methods useful when creating and parsing XDPP packets for sending / receiving on
    /// network. All methods are static.
    /// </summary>
    /// <remarks>
    /// The XDPP protocol was created to replace the Xmicrosoft protocol when WV version xxx was deployed. The Xmicrosoft protocol sets out specific, finite
    /// bytes structures. The XDPP protocol  allows datagrams to contain different data and to be any length. The XDPP protocol can be extended to fully
    /// replace the Xmicrosoft protocol supporting methods such as generating pauses, DTMF tones, sending call corresponding to someone's client ID.
    ///
    /// This class is used to deal with the datagrams that are sent and receive on the network. 
    /// 
    /// <b>Packet Layout:</b><br/>
    /// There are 4 major sections in an XDPP packet: The header, the data, CRC, end-of-packet character
    /// <p/>
    /// The <b>Header</b> <p/>
    /// The first byte in the header is always the STX character (0x02).
    /// <p/>
    /// The second byte in the header is the packet type which is one of:
    /// <p/>
    /// 1 = Request<br/>
    /// 2 = Acknowledgement<br/>
    /// 3 = Raw
    /// <p/>
    /// The third byte in the header specifies whether XDPP data has be encoded (see below). A value of 0 means XDPP data
    /// is encoded. A value of 1 means XDPP data is not encoded.
    /// <p/>
    /// The fourth byte is the packet ID. XDPP packet ID's start at 0 and cycle through to a user-specified maximum value.
    /// This ID is echoed in the acknowledgement packet. Therefore, an XDPP client can have a maximum number of
    /// outstanding requests. It only has to wait for acknowledgement if it requests that the server echo it back. This
    /// is specified in the data packet itself. An XDPP client can generate a new request before it gets
    /// a response or acknowledgement back for a previous request. XDPP clients and servers will exchange data about the
    /// maximum number of outstanding requests (using XDPP). This allows a client to properly set it's ID range
    /// to one that the server can handle.
    /// <p/>
    /// The fifth byte in the header specifies the number of digits that will follow in the packet data size. This number can be 0.
    /// If a size is present then the next sequence of bytes in the header that follow represent the size in bytes of the data payload,
    /// one decimal digit per byte.
    /// 
    /// <b>The Data</b>
    /// This is the serialized XDPP <see cref="DataPacket"/> structure. See the code in that class for
    /// what it does.
    /// <p/>
    /// If you need to receive or send raw data (as opposed to an XDPP formatted packet) then the packet type is 3.
    /// The PID is set to 0 in this case and just ignored. In such a packet, the data byte count is followed
    /// by the raw bytes themselves.
    ///
    /// <b>CRC</b> <p/>
    /// The second last byte in the packet is reserved for a checksum. The calculation is not yet implemented
    /// and the byte is always 0.
    /// 
    /// <b>End Of Packet</b>
    /// The last byte in the packet is always the same, the ETX character (0x03).
    /// </remarks>
    public class XDPPPacketFormatter
    {
        #region Facility Methods

        /// <summary>
        /// Byte offsets of the fixed header fields; POS_LEN is the digit count, and the digits
        /// themselves start at POS_LEN+1.
        /// </summary>
        internal static class Defs
        {
            public static byte STX = 0x02;
            public static byte ETX = 0x03;
            public static byte ENC_YES = 0x00;
            public static byte ENC_NO = 0x01;

            public static int POS_STX = 0;
            public static int POS_TYPE = 1;
            public static int POS_ENC = 2;
            public static int POS_ID = 3;
            public static int POS_LEN = 4;
        }

        /// <summary>
        /// The XDPP packet type.
        /// </summary>
        /// <remarks>
        /// XDPP uses the second byte of the packet to determine the type of contents in the data payload.
        /// </remarks>
        /// <seealso cref="GetPacketType"/>
        public enum PacketType
        {
            /// <summary>
            /// Invalid packet type.
            /// </summary>
            Invalid,
            /// <summary>
            /// Request for XDPP action (method call).
            /// </summary>
            Request,
            /// <summary>
            /// Response to <see cref="Request"/>
            /// </summary>
            Acknowledgement,
            /// <summary>
            /// Raw data.
            /// </summary>
            /// <remarks>
            /// XDPP expects the data payload to be a byte array and not a serialized <see cref="DataPacket"/> instance.
            /// When this type is specified, a zero is placed into the packet ID (which means nothing for raw packets).
            /// </remarks>
            Raw,
            /// <summary>
            /// End of types indicator.
            /// </summary>
            EndofTypes
        }

        /// <summary>
        /// Return the type of XDPP packet.
        /// </summary>
        /// <param name="buffer">An incoming byte buffer that, hopefully, contains an XDPP packet.</param>
        /// <param name="offset">Offset to start of XDPP packet bytes.</param>
        /// <param name="bufferLength">The length of the buffer.</param>
        /// <returns>the type of XDPP packet</returns>
        /// <seealso cref="PacketType"/>
        public static PacketType GetPacketType(byte[] buffer, int offset, int bufferLength)
        {
            PacketType type = PacketType.Invalid;

            // At least two bytes are needed to read the type. Values at or above EndofTypes give
            // Invalid, and 0 is Invalid too.
            if (bufferLength > Defs.POS_TYPE)
            {
                // The type is read at offset+1, but the length check uses bufferLength alone,
                // without the offset.
                int typeEnum = (int)buffer[offset + Defs.POS_TYPE];
                if (typeEnum < (int)PacketType.EndofTypes)
                    type = (PacketType)typeEnum;
            }

            return type;
        }

        /// <summary>
        /// Get XDPP packet acknowledgement ID.
        /// </summary>
        /// <param name="buffer">An incoming byte buffer that, hopefully, contains an XDPP packet.</param>
        /// <param name="offset">Offset to start of XDPP packet bytes.</param>
        /// <param name="bufferLength">The length of the buffer.</param>
        /// <returns>the XDPP packet acknowledgement ID</returns>
        /// <remarks>
        /// The ID is an index that corresponds to the packet ID fo the original request.
        /// </remarks>
        public static int GetAcknowledgement(byte[] buffer, int offset, int bufferLength)
        {
            int ackID = -1;
            // Returns -1 when the buffer is too short to hold an ID byte.
            if (bufferLength > Defs.POS_ID)
                ackID = buffer[offset + Defs.POS_ID];
            return ackID;
        }

        /// <summary>
        /// Get the data packet from incoming byte buffer.
        /// </summary>
        /// <param name="buffer">An incoming byte buffer that, hopefully, contains an XDPP packet.</param>
        /// <param name="offset">Offset to start of XDPP packet bytes.</param>
        /// <param name="bufferLength">The length of the buffer.</param>
        /// <returns>
        /// The data packet or null if not present.
        /// </returns>
        public static DataPacket GetDataPacket(byte[] buffer, int offset, int bufferLength)
        {
            DataPacket cPacket = null;

            if (bufferLength > Defs.POS_LEN)
            {
                // The data starts after the 5 fixed bytes and the length digits. For example, with
                // 3 digits it starts at offset + 4 + 3 + 1 = offset + 8.
                int size_of_size = buffer[Defs.POS_LEN + offset];
                int length = GetPacketDataLength(buffer, offset);
                int dataStart = offset + Defs.POS_LEN + size_of_size + 1;

                // A -1 length (unparsable) or a length running past the end of the buffer gives
                // null instead of throwing.
                if (length >= 0 && length <= buffer.Length - dataStart)
                {
                    // Make byte array
                    byte[] tmpBuff = new byte[length];
                    Buffer.BlockCopy(buffer, dataStart, tmpBuff, 0, length);

                    // The payload is copied out first so that deserializing cannot read the CRC,
                    // the ETX or the bytes that follow.
                    cPacket = DataPacket.Deserialize(tmpBuff);
                    tmpBuff = null;
                }
            }

            return cPacket;
        }

        /// <summary>
        /// Get raw data out of incoming byte buffer.
        /// </summary>
        /// <param name="buffer">An incoming byte buffer that, hopefully, contains an XDPP packet.</param>
        /// <param name="offset">Offset to start of XDPP packet bytes.</param>
        /// <param name="bufferLength">The length of the buffer.</param>
        /// <returns>
        /// The raw bytes or null if not present.
        /// </returns>
        public static byte[] GetRaw(byte[] buffer, int offset, int bufferLength)
        {
            byte[] ret = null;

            if (bufferLength > Defs.POS_LEN)
            {
                int size_of_size = buffer[Defs.POS_LEN + offset];
                int length = GetPacketDataLength(buffer, offset);
                int dataStart = offset + Defs.POS_LEN + size_of_size + 1;

                // Same bounds rule as GetDataPacket; a bad length returns null.
                if (length >= 0 && length <= buffer.Length - dataStart)
                {
                    // Make byte array
                    ret = new byte[length];
                    Buffer.BlockCopy(buffer, dataStart, ret, 0, length);
                }
            }

            return ret;
        }

        /// <summary>
        /// Create a raw acknowledgement packet.
        /// </summary>
        /// <param name="packet">The packet to create an acknowledgement for.</param>
        /// <returns>ack data packet</returns>
        public static byte[] CreateAcknowledgementBuffer(DataPacket packet)
        {
            PacketType type = PacketType.Acknowledgement;
            int pID = packet.PID;

            byte[] buffer;
            // An acknowledgement carries a single placeholder data byte. Its size is "1", so the
            // frame is 02 02 01 id 01 01 00 crc 03.
            byte[] pktBuffer = new byte[1] { 0x00 };
            buffer = CreateFormattedPacketBuffer(type, pID, pktBuffer);
            // POS_LEN+2 is the first data byte here (one length digit), so the payload byte is
            // replaced with the PID.
            buffer[Defs.POS_LEN + 2] = (byte)packet.PID;

            return buffer;
        }

        /// <summary>
        /// Create a raw data packet.
        /// </summary>
        /// <param name="packet">The packet to serialize to raw bytes.</param>
        /// <returns>raw data for the packet</returns>
        /// <remarks>The packet is always formatted with type Request.</remarks>
        public static byte[] CreateDataPacketBuffer(DataPacket packet)
        {
            // The PID is cast to a byte when framed, so IDs must fit in 0-255 for acknowledgements
            // to match.
            byte[] dataBytes = DataPacket.Serialize(packet);
            byte[] buffer = CreateFormattedPacketBuffer(PacketType.Request, packet.PID, dataBytes);

            return buffer;
        }

        /// <summary>
        /// Create a raw data packet.
        /// </summary>
        /// <param name="rawData">The packet to convert into data format.</param>
        /// <returns>raw data packet (with raw data instead of XDPP?)</returns>
        public static byte[] CreateRawBuffer(byte[] rawData)
        {
            // Raw packets always carry ID 0, which readers ignore.
            byte[] buffer = CreateFormattedPacketBuffer(PacketType.Raw, 0, rawData);

            return buffer;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Calculate a byte value to be used as CRC for packet.
        /// </summary>
        /// <param name="buffer">The source of the bytes.</param>
        /// <param name="start">index of first byte participating in CRC</param>
        /// <param name="end">index of last byte participating in CRC</param>
        /// <returns>the CRC - not implemented yet.</returns>
        /// <remarks>The CRC calculation is not yet implemented. 0 is always returned.</remarks>
        private static byte CalBcc(byte[] buffer, int start, int end)
        {
            // The checksum byte is always 0, so readers must not validate it.
            return 0;
        }

        /// <summary>
        /// Return the data length from an incoming XDPP packet.
        /// </summary>
        /// <param name="buffer">An incoming byte buffer that, hopefully, contains an XDPP packet.</param>
        /// <param name="offset">Offset to start of XDPP packet bytes.</param>
        /// <returns>
        /// The length of the packet data or -1 for error.
        /// </returns>
        public static int GetPacketDataLength(byte[] buffer, int offset)
        {
            // The length is sent as one decimal digit per byte (values 0-9). For example, 1,2,3
            // gives "123". Zero digits give an empty string, and TryParse turns that into -1.
            int size_of_size = buffer[Defs.POS_LEN + offset];
            string DataLength = string.Empty;

            int digit_start = Defs.POS_LEN + offset + 1;
            int last_digit = digit_start + size_of_size;
            // The digits are read only if at least one byte follows them (the CRC/ETX), otherwise
            // -1. A digit byte above 9 would append several characters and corrupt the value.
            if (last_digit < buffer.Length)
            {
                for (int i = digit_start; i < last_digit; i++)
                    DataLength += buffer[i];
            }

            int ret = -1;

            if (!int.TryParse(DataLength, out ret))
                ret = -1;

            return ret;
        }

        /// <summary>
        /// Setup bytes for sending out on network.
        /// </summary>
        /// <param name="type">The packet type.</param>
        /// <param name="packetID">The unique packet ID.</param>
        /// <param name="pktBuffer">The packet raw data.</param>
        /// <returns>the send raw data byte array</returns>
        private static byte[] CreateFormattedPacketBuffer(PacketType type, int packetID, byte[] pktBuffer)
        {
            // Decimal digits of the payload length. A 250-byte payload gives "250", so 3 digit
            // bytes.
            int length = pktBuffer.Length;
            string sSize = length.ToString();

            // STX, Type, Enc, ID, Length(size),  Length size, Data, CRC, ETX
            // 1 + 1 + 1 + 1 + 1 +              s +      l +    1 + 1
            byte[] buffer = new byte[Defs.POS_LEN + sSize.Length + 3 + length];

            // STX
            buffer[Defs.POS_STX] = Defs.STX;
            // TYPE
            buffer[Defs.POS_TYPE] = (byte)type;
            // ENC(ODE)
            buffer[Defs.POS_ENC] = Defs.ENC_NO;
            // PACKET ID
            buffer[Defs.POS_ID] = (byte)packetID;
            // SIZE
            buffer[Defs.POS_LEN] = (byte)sSize.Length;
            // Each character is stored as its digit value (0-9), not as an ASCII code, to match
            // GetPacketDataLength.
            for (int i = 0; i < sSize.Length; i++)
                buffer[Defs.POS_LEN + 1 + i] = (byte)int.Parse(sSize[i].ToString());

            // PKT buffer
            Buffer.BlockCopy(pktBuffer, 0, buffer, Defs.POS_LEN + sSize.Length + 1, length);

            // BCC
            buffer[buffer.Length - 2] = CalBcc(buffer, Defs.POS_LEN + sSize.Length, length);

            // ETX
            buffer[buffer.Length - 1] = Defs.ETX;

            return buffer;
        }
        #endregion
    }
}
