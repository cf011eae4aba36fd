/*
 * Reassembles length-prefixed RPC messages from a TCP connection and passes each complete one to
 * the ReparteeRpc given at construction, which also hears of connects and disconnects. Each
 * message is a two-byte length followed by that many data bytes. The partly built RpcPacket lives
 * in the connection's CustomData, so reassembly state is kept per connection between receive
 * events. OnReceived feeds bytes into that packet and asks the connection for exactly the bytes
 * still missing. When the data is complete it clears CustomData before passing the data on, and
 * any handler failure is rethrown as ReparteeRPCException.
 */
using System;
using PelraVio.Network.Common;
using PelraVio.Network.TCPIP;
using NLog;

namespace PelraVio.Network.RFW.ReparteeRPC
{
	/////////////////////////////////////
	// ReparteeRpcService

	internal class ReparteeRpcService : AvTCPIPService
	{
		#region constructor

		/// <summary>
		/// A null ReparteeRpc is rejected here rather than at the first event, since every handler
		/// below forwards to it.
		/// </summary>
		public ReparteeRpcService(ReparteeRpc rpc)
			: base()
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			if (rpc == null)
				throw new ArgumentNullException();

			_rpc = rpc;

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		#endregion constructor

		#region AvTCPIPService implementation

		/// <summary>
		/// Marks the connection keep-alive before notifying the RPC layer. An argument that is not
		/// a ConnectEventArgs makes the cast yield null, and the resulting exception is wrapped in
		/// ReparteeRPCException like any other failure.
		/// </summary>
		public override void OnConnected(AvCommsEventArgs connectEventArgs)
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			if (connectEventArgs == null)
				throw new ArgumentNullException();

			try
			{
				ConnectEventArgs connectedArgs = connectEventArgs as ConnectEventArgs;

				connectedArgs.TcpConnection.KeepAlive = true;

				_rpc.NotifyOnConnect(connectedArgs.TcpConnection);
			}
			catch (Exception e)
			{
				throw new ReparteeRPCException("Error handling connect event", e);
			}

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		public override void OnDisconnected(AvCommsEventArgs disconnectEventArgs)
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			if (disconnectEventArgs == null)
				throw new ArgumentNullException();

			try
			{
				DisconnectEventArgs disconnectedArgs = disconnectEventArgs as DisconnectEventArgs;

				_rpc.NotifyOnDisconnect(disconnectedArgs.TcpConnection);
			}
			catch (Exception e)
			{
				throw new ReparteeRPCException("Error handling disconnect event", e);
			}

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// Advances the connection's packet by one received chunk. Example: a 2-byte chunk holding
		/// a length of 5 fills the size, leaves DataRemaining at 5 and requests 5 more bytes; the
		/// next 5-byte chunk completes the data and the packet is handed on. A chunk holding the
		/// length and all its data is handled in the same call.
		/// </summary>
		public override void OnReceived(AvCommsEventArgs receivedEventArgs)
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			if (receivedEventArgs == null)
				throw new ArgumentNullException();

			try
			{
				DataTransferEventArgs dataReceivedArgs = receivedEventArgs as DataTransferEventArgs;

				byte[] buffer = null;

				// Buffer may be longer than the bytes received, so it is trimmed to Length;
				// otherwise trailing bytes would be taken as packet data.
				if (dataReceivedArgs.Length == dataReceivedArgs.Buffer.Length)
					buffer = dataReceivedArgs.Buffer;
				else
				{
					buffer = new byte[dataReceivedArgs.Length];
					Array.Copy(dataReceivedArgs.Buffer, buffer, buffer.Length);
				}

				// CustomData is null at the start of each message, both on a new connection and
				// after a complete packet was handed on below.
				if (dataReceivedArgs.TcpConnection.CustomData == null) // create new RPC packet
					dataReceivedArgs.TcpConnection.CustomData = new RpcPacket();

				RpcPacket rpcPacket = dataReceivedArgs.TcpConnection.CustomData as RpcPacket;

				int bytesUsed = 0;

				// bytesUsed covers every byte AddBytes took, size and data alike, so the data step
				// below starts after them.
				if (rpcPacket.SizeRemaining > 0)
				{ // add bytes to size
					bytesUsed += rpcPacket.AddBytes(buffer, 0);
				}

				// Only one length byte has arrived; asking for exactly the missing count keeps the
				// next chunk aligned with the prefix.
				if (rpcPacket.SizeRemaining > 0)
			  { // need to request remaining bytes for size
					dataReceivedArgs.TcpConnection.Receive(rpcPacket.SizeRemaining, AvCommsTypes.SynchMode.Synchronous);
				}
				else if (rpcPacket.DataRemaining > 0)
				{ // add bytes to data - if data complete - request another size byte
					if (buffer.Length > bytesUsed)
					{ // add bytes to data
						rpcPacket.AddBytes(buffer, bytesUsed);
					}

					if (rpcPacket.DataRemaining > 0)
					{ // need to request remaining bytes for data
						dataReceivedArgs.TcpConnection.Receive(rpcPacket.DataRemaining, AvCommsTypes.SynchMode.Synchronous);
					}
					else
					{ // handle the packet and init for new RPC packet
						// Cleared before the handler runs, so the next receive starts a new packet
						// even if the handler throws.
						dataReceivedArgs.TcpConnection.CustomData = null;
						_rpc.HandlePacketFromServer(dataReceivedArgs.TcpConnection, rpcPacket.Data);
					}
				}
				else
				{ // handle the packet and init for new RPC packet
					// Reached when the length is read and DataRemaining is 0: either the first
					// AddBytes finished the data or the length was zero and Data is an empty
					// array.
					dataReceivedArgs.TcpConnection.CustomData = null;
					_rpc.HandlePacketFromServer(dataReceivedArgs.TcpConnection, rpcPacket.Data);
				}
			}
			catch (Exception e)
			{
				throw new ReparteeRPCException("Error handling receive event", e);
			}

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		public override void OnSent(AvCommsEventArgs sentEventArgs)
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		#endregion AvTCPIPService implementation

		#region private members

		private static Logger _log = NLog.LogManager.GetCurrentClassLogger();
		private ReparteeRpc _rpc = null;

		#endregion private members

		#region private classes

		// RPC Packet class
		private class RpcPacket
		{
			#region public methods

			/// <summary>
			/// Feeds bytes from offset into the size prefix first and then into the data, in one
			/// pass, so one chunk may finish the length and part or all of the data. The result is
			/// the buffer length minus leftover bytes, which equals the bytes consumed when offset
			/// is 0. Bytes past the end of the data are only logged, not kept; an empty buffer
			/// returns 0.
			/// </summary>
			public int AddBytes(byte[] buffer, int offset)
			{
				if (_log.IsDebugEnabled)
					_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

				if (buffer == null)
					throw new ArgumentNullException();

				int bytesNeeded = 0;

				try
				{
					lock(this)
					{
						if (buffer.Length > 0)
						{
							bytesNeeded = buffer.Length;
							int bytesUsed = 0;

							if (_size == null)
							{ // initialize size buffer - 2 bytes  
								_size = new byte[_sizeRemaining];
							}

							if (_sizeRemaining > 0)
							{ // copy bytes to size buffer
								bytesUsed = CopyBytesToBuffer(buffer, offset, _size, _sizeRemaining);
								_sizeRemaining -= bytesUsed;

								// A length of 0 gives an empty data buffer with nothing remaining;
								// a value with the top bit set reads as a negative short, and the
								// allocation throws, surfacing as ReparteeRPCException.
								if (_sizeRemaining <= 0)
								{ // size finished, init the data buffer - number of bytes = size
									_dataRemaining = Size;
									_data = new byte[_dataRemaining];
								}

								bytesNeeded -= bytesUsed;
							}

							if (bytesNeeded > 0)
							{ // copy bytes to data buffer
								offset += bytesUsed;

								bytesUsed = CopyBytesToBuffer(buffer, offset, _data, _dataRemaining);
								_dataRemaining -= bytesUsed;
								bytesNeeded -= bytesUsed;

								if (bytesNeeded > 0)
								{ // this shouldn't happen
									if (_log.IsWarnEnabled)
										_log.Warn("Packet received too many bytes : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
								}
							}
						}
					}
				}
				catch (Exception e)
				{
					throw new ReparteeRPCException("Error adding bytes to RPC packet", e);
				}

				if (_log.IsDebugEnabled)
					_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

				return (buffer.Length - bytesNeeded);
			}

			#endregion public methods

			#region private methods

			/// <summary>
			/// Copies as many bytes as both sides allow into the unfilled tail of destination and
			/// returns the count. Writing at destination.Length - destinationRemaining resumes
			/// where the last chunk stopped: with a 5-byte buffer, 3 remaining and 10 source bytes,
			/// 3 bytes land at index 2. Returns 0 when nothing remains.
			/// </summary>
			private int CopyBytesToBuffer(byte[] source, int sourceStartIndex, byte[] destination, int destinationRemaining)
			{
				if (_log.IsDebugEnabled)
					_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

				if (source == null)
					throw new ArgumentNullException();

				if (destination == null)
					throw new ArgumentNullException();

				int sourceRemaining = source.Length - sourceStartIndex;
				int bytes = 0;

				if (destinationRemaining > 0)
				{ // find starting index for remaining destination bytes
					int destinationIndex = destination.Length - destinationRemaining;
					int bytesToCopy = destinationRemaining;

					if (sourceRemaining < bytesToCopy)
						bytesToCopy = sourceRemaining;

					Array.Copy(source, sourceStartIndex, destination, destinationIndex, bytesToCopy);
					bytes = bytesToCopy;
				}

				if (_log.IsDebugEnabled)
					_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

				return bytes;
			}

			#endregion private methods

			#region public properties

			/// <summary>
			/// BitConverter reads the two length bytes in the machine's byte order; the value is -1
			/// until both have arrived.
			/// </summary>
			public short Size
			{
				get
				{
					return _sizeRemaining == 0 ? BitConverter.ToInt16(_size, 0) : (short)-1;
				}
			}

			public int SizeRemaining
			{
				get { return _sizeRemaining; }
			}

			public byte[] Data
			{
				get { return _dataRemaining == 0 ? _data : null; }
			}

			public int DataRemaining
			{
				get { return _dataRemaining; }
			}

			#endregion public properties

			#region private members

			private int _sizeRemaining = 2; // number of bytes remaining for size property
			private byte[] _size = null;  // size is 16 bits
			/// <summary>
			/// -1 while the length is unknown; it is set to the length once both size bytes are in
			/// and then counts down to 0.
			/// </summary>
			private int _dataRemaining = -1;  // number of bytes remaining for data property
			private byte[] _data = null;  // number of bytes is based on size parameter

			#endregion private members

			#region logging

			private static Logger _log = NLog.LogManager.GetCurrentClassLogger();

			#endregion Logging
		} // RpcPacket

		#endregion private classes
	} // ReparteeRpcService class
} // namespace
