using System;
using System.IO;

namespace PelraVio.Network.XDPP
{
	/// <summary>
	/// This is a circular buffer for DataPackets to handle the net buffer
	/// that can hold multiple packets.
	/// </summary>
	public sealed class DataPacketBuffer
	{
		#region -- members --

		private	MemoryStream _stream; // stream the buffer

		private object _synchObject = new object();		// for synchronization

		#endregion

		#region -- methods --

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="capacity">initial size of the buffer</param>
		public DataPacketBuffer( int capacity )
		{
            lock (_synchObject)
			{
				_stream = new MemoryStream( capacity );
			}
		}

		/// <summary>
		/// Puts the specified received data to this buffer.
		/// </summary>
		/// <param name="buffer">B2BUA DataTransfer buffer with xdpp packet</param>
		public void Push( byte[] buffer, int bufferLength )
		{
            // Writes always append at the end, whatever position Pop left behind.
            lock (_synchObject)
			{
				// Move to the end for consecutive push
				_stream.Position = _stream.Length;

				// Write the raw buffer
				_stream.Write( buffer, 0, bufferLength );
			}
		}

        /// <summary>
        /// Extracts at most one complete packet per call, so the caller repeats until nothing more
        /// is found. An Acknowledgement or Raw packet returns null and fills ackCode or rawBuffer
        /// instead. A packet of Invalid type is still consumed and returns null.
        /// </summary>
        public DataPacket Pop(out XDPPPacketFormatter.PacketType packetType, out int ackCode, out byte[] rawBuffer)
        {
            DataPacket xdppPacket = null;

            lock (_synchObject)
            {
                packetType = XDPPPacketFormatter.PacketType.Invalid;
                ackCode = -1;
                rawBuffer = null;

                // Point the head
                _stream.Position = 0;

                // Fetch the current buffer
                byte[] buffer = _stream.GetBuffer();

                // Get the length
                int streamLength = (int)_stream.Length;

                // Is the packet complete?
                if (streamLength > XDPPPacketFormatter.Defs.POS_LEN)
                {
                    // Valid at least one packet?
                    for (int index = 0; index < streamLength; index++)
                    {
                        // GetBuffer returns the whole backing array, which can be longer than the
                        // data, so the scan is bounded by streamLength.
                        if (buffer[index] != XDPPPacketFormatter.Defs.STX)
                        {
                            continue;
                        }

                        // See if we have a packet length
                        if (index + XDPPPacketFormatter.Defs.POS_LEN >= streamLength)
                        {
                            // The length field has not arrived yet; the stream is left as it is
                            // until a later Push adds bytes.
                            break;  // break out and get more ammo
                        }

                        // Get the ammo
                        int ammoCount = (int)buffer[XDPPPacketFormatter.Defs.POS_LEN + index];

                        // Get the packet Length
                        int packetDataLength = XDPPPacketFormatter.GetPacketDataLength(buffer, index);
                        if (packetDataLength == -1)
                        {
                            continue;
                        }
                        // Adjust to actual packet length
                        int lenAdjust = XDPPPacketFormatter.Defs.POS_LEN + ammoCount + packetDataLength + 3;

                        // Validate the tail of the packet
                        int tail = index + lenAdjust - 1;
                        // A candidate whose end lies beyond the received data stops the scan until
                        // more data arrives, so bytes inside it are not taken for a later packet.
                        // One whose last byte is not ETX is skipped and the scan resumes at the
                        // next byte.
                        if (tail >= streamLength)
                        {
                            break;
                        }
                        if (buffer[tail] != XDPPPacketFormatter.Defs.ETX)
                        {
                            // Invalid packet
                            continue;
                        }
                        packetType = XDPPPacketFormatter.GetPacketType(buffer, index, lenAdjust);

                        switch (packetType)
                        {
                            case XDPPPacketFormatter.PacketType.Acknowledgement:
                                ackCode = XDPPPacketFormatter.GetAcknowledgement(buffer, index, lenAdjust);
                                break;
                            case XDPPPacketFormatter.PacketType.Raw:
                                rawBuffer = XDPPPacketFormatter.GetRaw(buffer, index, lenAdjust);
                                break;
                            case XDPPPacketFormatter.PacketType.Invalid:
                                System.Console.WriteLine("Invalid packet type found");
                                break;
                            default:
                                xdppPacket = XDPPPacketFormatter.GetDataPacket(buffer, index, lenAdjust);
                                break;
                        }
                        // Everything up to the tail is discarded, including any bytes ahead of
                        // index that failed validation. Example: with 14 bytes held and a packet
                        // ending at tail 9, the 4 bytes from position 10 on move to the front.
                        int newLen = streamLength - (tail + 1);
                        if (newLen > 0)
                        {
                            // Retain the rest part of the buffer
                            byte[] tmp = new byte[newLen];

                            // Get the left buffer
                            _stream.Position = tail + 1;

                            // Backup the left part
                            _stream.Read(tmp, 0, newLen);

                            // Resize the stream
                            _stream.SetLength(newLen);

                            // Set to head
                            _stream.Position = 0;

                            // Save the left buffer
                            _stream.Write(tmp, 0, newLen);

                            // Adjust the capacity
                            _stream.Capacity = newLen;
                        }
                        else
                        {
                            // Reset to 0 zero
                            _stream.SetLength(0);
                        }
                        return xdppPacket;
                    }
                }
            }//end lock
            return xdppPacket;
        }

		#endregion

	}//end DataPacketBuffer
}//end package

/* EOF */
