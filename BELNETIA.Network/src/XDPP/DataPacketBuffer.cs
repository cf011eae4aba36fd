using System;
using System.IO;

namespace BELNETIA.Network.XDPP
{
	/// <summary>
	/// This class is used to buffer incoming data and parses them into 
	/// <see cref="DataPacket"/>.
	/// </summary>
	/// <remarks>
	/// Usage of this class would be as follows:
	/// 1) Receive data from somewhere [without formatting, just collect the raw data.]
	/// 2) Push the raw data into <see cref="DataPacketBuffer"/>.
	/// 3) Alternatively, use a seperate thread to pop data out from the 
	///    <see cref="DataPacketBuffer"/> and perform appropriate 
	///    processing/routing.
	/// </remarks>
	public sealed class DataPacketBuffer
	{
		private MemoryStream	_stream = null;
		private object 			_synchObject = new object();

		/// <summary>
		/// 	<c>DataPacketBuffer</c> constructor.
		/// </summary>
		/// <param name="capacity">
		/// 	Capacity assigned to the underlying _stream.
		/// </param>
		public DataPacketBuffer(int capacity)
		{
			lock (_synchObject)
			{
				_stream = new MemoryStream(capacity);
			}
		}

		/// <summary>
		/// 	This method is used to push new data into the buffer.
		/// </summary>
		/// <param name="buffer">
		///		Incoming byte buffer raw binary data.
		/// </param>
		/// <param name="bufferLength">
		///		Lenght of incoming byte buffer.
		/// </param>
		public void Push(byte[] buffer, int bufferLength)
		{
			lock (_synchObject)
			{
				// Appends at the end because Pop leaves Position wherever its last read or write
				// stopped.
				_stream.Position = _stream.Length;
				_stream.Write(buffer, 0, bufferLength);
			}
		}

		/// <summary>
		/// This method is used to get all available complete packets in 
		/// the buffer (i.e. those that is <b>not</b> incomplete due to 
		/// unfinished received packets or ill-formed packets).
		/// </summary>
		/// <remarks>
		/// <para>
		///		This method is intended to be called repeatedly until it 
		///		returns null, signifying that no more complete packets are
		///		available in the buffer yet.
		/// </para>
		/// <para>
		///		The method examines the first three bytes of the buffer 
		///		and if the state of the buffer is valid, it creates a new 
		///		<see cref="DataPacket"/> instance and returns it for use by 
		///		the calling process.
		/// </para>
		/// <para>
		///		Please note that subsequent calls may the return the DataPacket 
		///		that is buried deeper in the buffer. Please see the usage 
		///		documentation.
		/// </para>
		/// <para>
		///		If there are no more complete DataPacket in the buffer, the 
		///		method returns null.
		/// </para>
		/// </remarks>
		/// <param name="packetType">
		///		Type of the packet being returned.
		/// </param>
		/// <param name="ackCode">
		///		When packetType is of Acknowledgement type, the
		///		value of the acknowledgement is assigned to this parameter.
		///		Otherwise is returned as -1.
		/// </param>
		/// <param name="rawBuffer">
		///		When packetType is of Raw type, the binary buffer is
		///		assigned to this parameter. Otherwise returned as null.
		/// </param>
		/// <returns>
		/// If there are still complete packets in the buffer, this
		/// method returns a non-null <see cref="DataPacket"/>, otherwise null.
		/// </returns>
		public DataPacket Pop(
			out XDPPPacketFormatter.PacketType packetType,
			out int ackCode,
			out byte[] rawBuffer
		)
		{
			DataPacket o = null;
			lock (_synchObject)
			{
				o = null;
				packetType = XDPPPacketFormatter.PacketType.Invalid;
				ackCode = -1;
				rawBuffer = null;

				_stream.Position = 0;
				// GetBuffer returns the backing array, which can be longer than the data; only the
				// first length bytes are valid.
				byte[] buffer = _stream.GetBuffer();
				int length = (int)_stream.Length;

				// At least POS_LEN + 1 bytes are needed before the length byte after STX can be
				// read.
				if (length <= XDPPPacketFormatter.Defs.POS_LEN)
				{
					return o;
				}
	
				// Search for sync character
				for (int i=0; i<length; i++)
				{
	
					// did we receive possibly a new packet?					
					if (buffer[i]==XDPPPacketFormatter.Defs.STX)
					{
	
						if (i + XDPPPacketFormatter.Defs.POS_LEN >= length)
						{
							break;
						}
						int dataLen = buffer[XDPPPacketFormatter.Defs.POS_LEN + i];
						int msgLen = XDPPPacketFormatter.GetPacketDataLength(buffer, i);
						if (msgLen==-1)
						{
							// Not enough data yet to read the data size
							continue;
						}
						// Total size is the header up to the length byte, the dataLen bytes it
						// counts, msgLen, and 3 more framing bytes.
						int totalPktSize = XDPPPacketFormatter.Defs.POS_LEN + dataLen + msgLen + 3;
		
						// the end of the current packet
						int j =  i + totalPktSize - 1;

						// To protect against bad data, check that j isn't past the end of the buffer
						if (j >= length)
						{
							// An incomplete packet stops the search until more data arrives, so
							// bytes inside it are not taken for a later packet.
							break;
						}
	
						//check if j indeed is a byte of value ETX
						if (buffer[j]!=XDPPPacketFormatter.Defs.ETX)
						{
							// data is not complete yet, wait it to be completed
							continue;
						}
						else
						{
							// we got a complete message

							// first... handles the data packet
							packetType = XDPPPacketFormatter.GetPacketType(buffer, i, totalPktSize);
							// Only the default branch returns a DataPacket; acknowledgement, raw
							// and invalid packets return null with the details in the out
							// parameters, so a null return does not always mean the buffer is
							// empty.
							switch (packetType)
							{
								case XDPPPacketFormatter.PacketType.Acknowledgement:
									ackCode = XDPPPacketFormatter.GetAcknowledgement(
										buffer, i, totalPktSize);
									break;
								case XDPPPacketFormatter.PacketType.Raw:
									rawBuffer = XDPPPacketFormatter.GetRaw(buffer, i, totalPktSize);
									break;
								case XDPPPacketFormatter.PacketType.Invalid:
									Console.WriteLine("Invalid packet type found");
									break;
								default:
									o = XDPPPacketFormatter.GetDataPacket(buffer, i, totalPktSize);
									break;
							}

							// then, do the shuffling
							if (length > (j + 1))
							{
								// there are more data after this current data packet
								int newLen = length - (j + 1);
								// The leftover bytes are copied out before SetLength, since
								// shrinking the stream discards them.
								byte[] newBuf = new byte[newLen];
								_stream.Position = j + 1;
								_stream.Read(newBuf, 0, newLen);
								
								// reset the length of the buffer
								_stream.SetLength(newLen);
	
								// put the bytes that are still not processed yet onto
								// the start of the buffer
								_stream.Position = 0;
								_stream.Write(newBuf, 0, newLen);
								// Capacity is cut back to the leftover size, so the next Push has
								// to grow the stream again.
								_stream.Capacity = newLen;
							}
							else
							{
								// clear the buffer since there are no more data left there
								_stream.SetLength(0);
							}
								
							// One packet is taken per call; callers loop to drain the buffer.
							break;
						}
					}
				}
			}

			return o;
		}
	}
}
