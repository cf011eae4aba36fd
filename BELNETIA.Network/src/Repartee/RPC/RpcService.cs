using System;
using System.IO;
using BELNETIA.Network.Common;
using BELNETIA.Network.TCPIP;
using NLog;

namespace BELNETIA.Network.Repartee.RPC
{
	/// <summary>
	/// Implements the ICommsService inteface for the Rpc class.
	/// </summary>
	internal class RpcService : TCPIPService
	{
		private static Logger _log = LogManager.GetCurrentClassLogger();

		// Data members.
		private Rpc _rpc;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="rpc">The RPC instance to be controlled.</param>
		internal RpcService(Rpc rpc)
		{
			if (_log.IsDebugEnabled) {
				_log.Debug("Entry method : RpcService.RpcService");
			}

			if (rpc == null) {
				throw new ArgumentNullException();
			}

			_rpc = rpc;
			
			if (_log.IsDebugEnabled) {
				_log.Debug("Exit method : RpcService.RpcService");
			}
		}

		/// <summary>
		/// Implements the OnConnected method.
		/// </summary>
		/// <param name="connectEventArgs">Connect event args.</param>
		public override void OnConnected(CommsEventArgs connectEventArgs)
		{
			if (_log.IsDebugEnabled) {
				_log.Debug("Entry method : RpcService.OnConnected");
			}

			if (connectEventArgs == null) {
				throw new ArgumentNullException();
			}

			try {
				// The event is cast with "as", so a connect event of another type gives null and
				// the next line fails; that failure surfaces as an RPCException.
				ConnectEventArgs args = connectEventArgs as ConnectEventArgs;

				// We want connection keep-alive on RPC connections
				// to ensure disconnect is detected properly.
				args.TcpConnection.KeepAlive = true;
				
				// Keep-alive is switched on before the RPC layer is told of the connection, so the
				// socket setting is in place for any traffic that notification starts.
				_rpc.NotifyOnConnect(args.TcpConnection);
			}
			catch (Exception ex) {
				throw new RPCException("Error handling connect event", ex);
			}

			if (_log.IsDebugEnabled) {
				_log.Debug("Exit method : RpcService.OnConnected");
			}
		}

		/// <summary>
		/// Implements the OnDisconnected method.
		/// </summary>
		/// <param name="disconnectEventArgs">Disconnect event args.</param>
		public override void OnDisconnected(CommsEventArgs disconnectEventArgs)
		{
			if (_log.IsDebugEnabled) {
				_log.Debug("Entry method : RpcService.OnDisconnected");
			}

			if (disconnectEventArgs == null) {
				throw new ArgumentNullException();
			}

			try {
				// As with connect events, a mismatched event type gives null here and is reported
				// through the RPCException below.
				DisconnectEventArgs args = disconnectEventArgs as DisconnectEventArgs;

				// Handle client/server disconnect.
				_rpc.NotifyOnDisconnect(args.TcpConnection);
			}
			catch (Exception ex) {
				throw new RPCException("Error handling disconnect event", ex);
			}

			if (_log.IsDebugEnabled) {
				_log.Debug("Exit method : RpcService.OnDisconnected");
			}
		}

		/// <summary>
		/// Packet management class.
		/// This buffers up incoming packet data, until the whole packet has
		/// been received.
		/// </summary>
		private class RawRpcPacket
		{
			private static Logger _log = LogManager.GetCurrentClassLogger();

			// the two byte header size.
			private int _sizeRemaining = 2;

			// Entire packet remaining - -1 until we get the two byte header.
			private int _dataRemaining = -1;
			private byte[] _size;
			private byte[] _data;

			/// <summary>
			/// Add bytes to the packet.
			/// </summary>
			/// <param name="buffer">Buffer.</param>
			/// <param name="offset">Start reading at this offset.</param>
			internal int AddBytes(byte[] buffer, int offset)
			{
				if (_log.IsDebugEnabled) {
					_log.Debug("Entry method : RpcService.RawRpcPacket.AddBytes");
				}

				if (buffer == null) {
					throw new ArgumentNullException();
				}

				int length = 0;

				try {
					lock (this) {
						if (buffer.Length > 0) {
							// Count all incoming bytes (even if they aren't added to this packet).
							length = buffer.Length;

							int bytesWritten = 0;

							// Firstly allocate the size buffer.
							if (_size == null) {
								// The header array is made once and kept until the packet
								// completes or a bad header resets it.
								_size = new byte[_sizeRemaining];
							}

							// Add incoming bytes to the packet's size buffer,
							// then allocate the data buffer once the size is known.
							if (_sizeRemaining > 0) {
								bytesWritten = this.CopyBytesToBuffer(buffer, offset, _size, _sizeRemaining);
								_sizeRemaining -= bytesWritten;

								if (_sizeRemaining <= 0) {
									// The header is read in the machine's native byte order by
									// BitConverter, so on a little-endian host bytes 0x10 0x00
									// give a body of 16 bytes.
									short size = this.Size;

									// A negative short, such as bytes 0xFF 0xFF giving -1, cannot
									// size an array; rejecting it here keeps byte[] allocation
									// from failing later.
									if (size < 0) {
										// Return to waiting for a header so the packet state stays consistent.
										_sizeRemaining = 2;
										_size = null;
										throw new InvalidDataException("RPC packet size header is negative: " + size);
									}

									// A zero size leaves DataRemaining at 0, so the packet counts
									// as complete with an empty body as soon as the header
									// arrives.
									_dataRemaining = size;
									_data = new byte[_dataRemaining];
								}

								// Reduce the count of unconsumed bytes.
								length = length - bytesWritten;
							}
							
							// Now write any remaining bytes to the data buffer.
							if (length > 0) {
								// Skips past the header bytes that were just consumed so the body
								// copy starts right after them.
								offset = offset + bytesWritten;
								bytesWritten = CopyBytesToBuffer(buffer, offset, _data, _dataRemaining);
								_dataRemaining -= bytesWritten;

								// Reduce the count of unconsumed bytes.
								length = length - bytesWritten;

								// Check the packet has stopped receiving bytes.
								if (length > 0 && _log.IsWarnEnabled) {
									_log.Warn("Packet received too many bytes : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
								}
							}
						}
					}
				}
				catch (Exception ex) {
					throw new RPCException("Error adding bytes to RPC packet", ex);
				}
				
				if (_log.IsDebugEnabled) {
					_log.Debug("Exit method : RpcService.RawRpcPacket.AddBytes");
				}

				return buffer.Length - length;
			}
			
			/// <summary>
			/// Copy bytes from the source buffer to the destination buffer,
			/// starting at the specified offset in the source buffer.
			/// </summary>
			/// <param name="source">Source.</param>
			/// <param name="sourceStartIndex">Source start index.</param>
			/// <param name="destination">Destination.</param>
			/// <param name="destinationRemaining">Destination remaining.</param>
			/// <returns>The number of bytes copied.</returns>
			private int CopyBytesToBuffer(
				byte[] source,
				int sourceStartIndex,
				byte[] destination,
				int destinationRemaining)
			{
				if (_log.IsDebugEnabled) {
					_log.Debug("Entry method : RpcService.RawRpcPacket.CopyBytesToBuffer");
				}

				if (source == null) {
					throw new ArgumentNullException();
				}

				if (destination == null) {
					throw new ArgumentNullException();
				}

				// Copies at most the smaller of what is left in the source and what is still free
				// in the destination. It writes at destination.Length - destinationRemaining, so
				// bytes fill the destination in order across calls.
				int remaining = source.Length - sourceStartIndex;
				int length = 0;

				// Returns 0 without copying when the destination is already full.
				if (destinationRemaining > 0) {
					// Get insert position, length and count.
					int start = destination.Length - destinationRemaining;
					length = destinationRemaining;

					if (remaining < length) {
						length = remaining;
					}
					
					// Copy from source to destination.
					Array.Copy(source, sourceStartIndex, destination, start, length);
				}
				
				if (_log.IsDebugEnabled) {
					_log.Debug("Exit method : RpcService.RawRpcPacket.CopyBytesToBuffer");
				}

				return length;
			}
			
			/// <summary>
			/// The size of the packet. When this is -1, the packet doesn't
			/// know how big it is supposed to be, yet. Once the 2-byte
			/// header has been received, it is read from there.
			/// </summary>
			internal short Size
			{
				get {
					// -1 means the header is not yet complete; callers must not treat it as a real
					// size.
					return (_sizeRemaining == 0)?BitConverter.ToInt16(_size, 0):(Int16)(-1);
				}
			}
			
			/// <summary>
			/// Count of bytes left to receive to complete the 2-byte header size.
			/// </summary>
			internal int SizeRemaining
			{
				get {
					return _sizeRemaining;
				}
			}
			
			/// <summary>
			/// The buffer; if available.
			/// </summary>
			internal byte[] Data
			{
				get {
					// Stays null until every body byte has arrived, so a half-filled array is
					// never handed out.
					return (_dataRemaining == 0)?_data:null;
				}
			}
			
			/// <summary>
			/// Count of bytes left to receive to complete the packet.
			/// </summary>
			internal int DataRemaining
			{
				get {
					return _dataRemaining;
				}
			}
		}
    
        /// <summary>
		/// Implements the OnReceived method.
		/// This is called when data has been received; complete packets are
		/// handed to the RPC instance.
		/// </summary>
		/// <param name="receivedEventArgs">Receive the event args.</param>
		public override void OnReceived(CommsEventArgs receivedEventArgs)
		{
			if (_log.IsDebugEnabled) {
				_log.Debug("Entry method : RpcService.OnReceived");
			}

			if (receivedEventArgs == null) {
				throw new ArgumentNullException();
			}

			try {
				// NOTE: We assume the byte[] will not be altered
				// by synchronous calls.
				DataTransferEventArgs args = receivedEventArgs as DataTransferEventArgs;
				byte[] buffer = null;

				// A buffer longer than the received length is trimmed to a new array so AddBytes,
				// which reads to the end of the array, never sees stale trailing bytes.
				if (args.Length == args.Buffer.Length) {
					buffer = args.Buffer;
				}
				else {
					buffer = new byte[args.Length];
					// copy the data
					Array.Copy(args.Buffer, buffer, buffer.Length);
				}
				
				// Find, or create, the packet.
				if (args.TcpConnection.CustomData == null) {
					args.TcpConnection.CustomData = new RawRpcPacket();
				}

				RawRpcPacket packet = args.TcpConnection.CustomData as RawRpcPacket;
				int bytesRead = 0;

				// Next add incoming bytes to the packet.
				if (packet.SizeRemaining > 0) {
					// bytesRead now counts header bytes and any body bytes taken in the same call,
					// which is why the second AddBytes below starts there.
					bytesRead += packet.AddBytes(buffer, 0);
				}

				// Now see if everything in the buffer was read.
				if (packet.SizeRemaining > 0) {
					// Only asks for the missing header bytes, so the next receive cannot run into
					// the body.
					args.TcpConnection.Receive(packet.SizeRemaining, CommsTypes.SynchMode.Synchronous);
				}
				else if (packet.DataRemaining > 0) {
					// Add remaining bytes in the buffer.
					if (buffer.Length > bytesRead) {
						packet.AddBytes(buffer, bytesRead);
					}
					
					if (packet.DataRemaining > 0) {
						// Wait for the rest.
						args.TcpConnection.Receive(packet.DataRemaining, CommsTypes.SynchMode.Synchronous);
					}
					else {
						// Process the packet.
						args.TcpConnection.CustomData = null;
						_rpc.HandlePacketFromServer(args.TcpConnection, packet.Data);
					}
				}
				else {
					// Process the packet.
					args.TcpConnection.CustomData = null;
					_rpc.HandlePacketFromServer(args.TcpConnection, packet.Data);
				}
			}
			catch (Exception ex) {
				throw new RPCException("Error handling receive event", ex);
			}

			if (_log.IsDebugEnabled) {
				_log.Debug("Exit method : RpcService.OnReceived");
			}
		}

		/// <summary>
		/// Implements the OnSent method.
		/// </summary>
		/// <param name="sentEventArgs">Changed event args.</param>
		public override void OnSent(CommsEventArgs sentEventArgs)
		{
			if (_log.IsDebugEnabled) {
				_log.Debug("Entry method : RpcService.OnSent");
			}

			if (sentEventArgs == null) {
				throw new ArgumentNullException();
			}
			
			if (_log.IsDebugEnabled) {
				_log.Debug("Exit method : RpcService.OnSent");
			}
		}
	}
}
