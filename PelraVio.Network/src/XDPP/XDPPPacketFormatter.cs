/*
 * Frames and unframes XDPP packets as byte arrays. A frame holds STX, a type byte, an ENC byte, a
 * one-byte packet id, a count of length digits, the payload length written one decimal digit per
 * byte, the payload, a byte from CalBcc, and ETX. The builders all go through
 * CreateFormattedPacketBuffer. The parsers read fixed positions relative to a caller-supplied
 * offset, then use GetPacketDataLength and IsPacketDataWithinBuffer to find and bound the payload
 * before copying it. Request frames carry a serialized DataPacket, acknowledgement frames carry
 * one byte, and raw frames carry bytes as given.
 */
using System;

namespace PelraVio.Network.XDPP
{
    public class XDPPPacketFormatter
    {
        /// <summary>
        /// These are positions measured from the parser's offset. Everything after POS_LEN shifts
        /// with the number of length digits.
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
        };

        public enum PacketType : int
        {
            Invalid = 0,
            Request,
            Acknowledgement,
            Raw,
            EndofTypes
        };

        #region Packet - Parsing
        /// <summary>
        /// bufferLength must exceed POS_TYPE for the type byte to exist. Bytes 0 to 3 map onto the
        /// enum, while 4 (EndofTypes) and above, or a buffer that is too short, give Invalid.
        /// </summary>
        public static PacketType GetPacketType(byte[] buffer, int offset, int bufferLength)
        {
            PacketType type = PacketType.Invalid;
            if (bufferLength > Defs.POS_TYPE)
            {
                int value = (int)buffer[offset + Defs.POS_TYPE];
                if (value < (int)PacketType.EndofTypes)
                {
                    type = (PacketType)value;
                }
            }
            return type;
        }

        /// <summary>
        /// Returns the packet id byte as 0 to 255, or -1 when the buffer is too short to contain
        /// it.
        /// </summary>
        public static int GetAcknowledgement(byte[] buffer, int offset, int bufferLength)
        {
            int ack = -1;
            if (bufferLength > Defs.POS_ID)
            {
                ack = (int)buffer[offset + Defs.POS_ID];
            }
            return ack;
        }

        /// <summary>
        /// The payload starts just after the length digits, so with two digits it begins at offset
        /// + 7. If the length can't be parsed or the payload doesn't fit, the result is null;
        /// otherwise a copy of the payload goes to DataPacket.Deserialize.
        /// </summary>
        public static DataPacket GetDataPacket(byte[] buffer, int offset, int bufferLength)
        {
            DataPacket packet = null;
            if (bufferLength > Defs.POS_LEN)
            {
                int lengthLength = (int)buffer[offset + Defs.POS_LEN];
                int packetLength = XDPPPacketFormatter.GetPacketDataLength(buffer, offset);
                if (!IsPacketDataWithinBuffer(buffer, offset, bufferLength, lengthLength, packetLength))
                {
                    return null;
                }

				byte[] packetDataBuffer = new byte[packetLength];
				System.Buffer.BlockCopy(buffer,  //block source
										offset + Defs.POS_LEN + lengthLength + 1, //source offset
										packetDataBuffer, //block dest
										0,   //dest offset
										packetLength //number of bytes to copy
										);

				packet = DataPacket.Deserialize(packetDataBuffer);
				packetDataBuffer = null;
            }
            return packet;
        }

        /// <summary>
        /// Locates and bounds-checks the payload exactly as GetDataPacket does, but returns the
        /// copied bytes undecoded.
        /// </summary>
        public static byte[] GetRaw(byte[] buffer, int offset, int bufferLength)
        {
            byte[] packet = null;
            if (bufferLength > Defs.POS_LEN)
            {
                int lengthLength = (int)buffer[offset + Defs.POS_LEN];
                int packetLength = XDPPPacketFormatter.GetPacketDataLength(buffer, offset);
                if (!IsPacketDataWithinBuffer(buffer, offset, bufferLength, lengthLength, packetLength))
                {
                    return null;
                }

				packet = new byte[packetLength];
 				System.Buffer.BlockCopy(buffer,  //block source
										offset + Defs.POS_LEN + lengthLength + 1, //source offset
										packet, //block dest
										0,   //dest offset
										packetLength //number of bytes to copy
										);             				
            }
            return packet;
        }

		#endregion

		#region Packet - Building

		/// <summary>
		/// A one-byte payload produces one length digit (1) and a 9-byte frame. The packet id sits
		/// at POS_ID, and the patch below also writes it into the single payload byte at index 6.
		/// </summary>
		public static byte[] CreateAcknowledgementBuffer(DataPacket packet)
        {
            byte[] buffer = null;

			int type = (int)PacketType.Acknowledgement;
            // The cast to byte when the frame is built keeps only the low byte of the PID, so an
            // id of 300 is sent as 44.
            int packetID = packet.PID;

			byte[] nullBytes = new byte[1];	// acknowledgement has no data
            buffer = XDPPPacketFormatter.CreateFormattedPacketBuffer((PacketType)type, packetID, nullBytes);

			// patch in the acknowlegment ID to receipt ID
			buffer[Defs.POS_LEN + 2] = (byte)packet.PID;
			
            return buffer;
        }

        public static byte[] CreateDataPacketBuffer(DataPacket packet)
        {
            byte[] buffer = null;

            byte[] packetData = DataPacket.Serialize(packet);
            buffer = XDPPPacketFormatter.CreateFormattedPacketBuffer(PacketType.Request, packet.PID, packetData);
		
            return buffer;
        }

        /// <summary>
        /// Raw frames always carry packet id 0.
        /// </summary>
        public static byte[] CreateRawBuffer(byte[] rawData)
        {
            byte[] buffer = null;

            buffer = XDPPPacketFormatter.CreateFormattedPacketBuffer(PacketType.Raw, 0, rawData);

            return buffer;
        }
		#endregion

		#region Packet - Utility

        private static byte CalBcc(byte[] buffer, int start, int end)
        {
			return 0;
        }

        private static bool IsPacketDataWithinBuffer(byte[] buffer, int offset, int bufferLength, int lengthLength, int packetLength)
        {
            // The payload starts after POS_LEN, the digit-count byte and the digits. The last
            // check uses long so that a large offset cannot overflow, and it also bounds the
            // actual array.
            int dataStart = Defs.POS_LEN + lengthLength + 1;
            return offset >= 0
                && packetLength >= 0
                && dataStart <= bufferLength
                && packetLength <= bufferLength - dataStart
                && (long)offset + dataStart + packetLength <= buffer.Length;
        }

        /// <summary>
        /// The decimal digits are concatenated and then parsed. For example, digit count 3 followed
        /// by bytes 1, 2, 3 gives "123", which is 123. If the digits run to or past the end of the
        /// array, or the count is zero, s stays empty and the result is -1.
        /// </summary>
        public static int GetPacketDataLength(byte[] buffer, int offset)
        {
            int lengthLength = (int)buffer[Defs.POS_LEN + offset];
            string s = string.Empty;
            int start = Defs.POS_LEN + offset + 1;
            int end = start + lengthLength;
            int i;
            if (end < buffer.Length)
            {
                for (i = start; i < end; i++)
                {
					s += (int)buffer[i];
                }
            }

			int length = -1;
            if (!int.TryParse(s, out length))
            {
                length = -1;
            }

			return length;
        }

		#endregion

        private static byte[] CreateFormattedPacketBuffer(PacketType type, int packetID, byte[] pktBuffer)
        {   
			int length = pktBuffer.Length;
            string s = length.ToString();
            // The size is 4 header bytes, the digit-count byte, the digits, the payload and 2
            // trailing bytes. For a 12-byte payload that is 4 + 2 + 3 + 12 = 21 bytes: [4]=2,
            // [5]=1, [6]=2, the payload occupies 7 to 18, the CalBcc byte is 19 and ETX is 20.
            byte[] buffer = new byte[Defs.POS_LEN + s.Length + 3 + length];

            buffer[Defs.POS_STX] = Defs.STX;
            buffer[Defs.POS_TYPE] = (byte)type;
            // Every frame built here is marked with ENC_NO.
            buffer[Defs.POS_ENC] = Defs.ENC_NO;
            buffer[Defs.POS_ID] = (byte)packetID;
            buffer[Defs.POS_LEN] = (byte)s.Length;

            for (int i = 0; i < s.Length; i++)
            {
                // Each digit is stored as its numeric value 0 to 9, not as an ASCII character,
                // which matches how GetPacketDataLength reads it back.
                buffer[Defs.POS_LEN + 1 + i] = (byte)int.Parse(s[i].ToString());
            }

			// copy the provided buffer 
			System.Buffer.BlockCopy( pktBuffer,  //block source
									 0, //source offset
									 buffer, //block dest
									 Defs.POS_LEN + s.Length + 1,   //dest offset
									 length //number of bytes to copy
									 );

            buffer[buffer.Length - 2] = CalBcc( buffer, Defs.POS_LEN + s.Length, length);
            buffer[buffer.Length - 1] = Defs.ETX;
 
			return buffer;
        }
    }
}
