using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
using PelraVio.Network.Common;
using System.Xml.XPath;


namespace PelraVio.Network.RFW
{
	namespace ReparteeRPC
	{
		#region Class : Packet

		/// <summary>
		/// Represents a packet of raw data going to/coming from Repartee.
		/// </summary>
		internal class RpcPacket
		{
			/// <summary>
			/// Creates a packet from the raw bytes
			/// </summary>
			/// <param name="rawData">Raw bytes to construct packet from</param>
			/// <exception cref="ArgumentNullException">If <paramref name="rawData"/> is null</exception>
			/// <exception cref="ReparteeRPCException">If a value for <paramref name="rawData"/> is not valid for this packet</exception>
			public RpcPacket(byte[] rawData)
			{
				if(_log.IsDebugEnabled)
					_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

				if (rawData == null)
					throw new ArgumentNullException();

				try
				{
					MemoryStream stream = new MemoryStream(rawData);
					Parse(stream);
					stream.Close();
				}
				catch (Exception ex)
				{
					// No partial data is kept before rethrowing as ReparteeRPCException.
					_data = null;
					throw new ReparteeRPCException("Error creating packet", ex);
				}

				// The size field read from the wire is replaced by the size computed from the
				// header and the data actually parsed.
				EnsureSizeIsCorrect();
				if(_log.IsDebugEnabled)
					_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);	
			}

			/// <summary>
			/// Creates a packet from the specified header and data
			/// </summary>	
			/// <param name="header">Value to use for the header of the packet</param>
			/// <param name="data">Value to use for the data in the packet</param>
			public RpcPacket(PacketHeader header, RpcBytestream data)
			{
				if(_log.IsDebugEnabled)
					_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

				this._header	= header;

				if(data != null)
				{
					_data = data.Bytes;
				}
				else
				{
					_data = null;
				}

				// Sets header.bytes from the data length, overriding whatever the given header
				// held.
				EnsureSizeIsCorrect();
				
				if(_log.IsDebugEnabled)
					_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);	
			}

			/// <summary>
			/// Fills the appropriate fields of <see langword="this"/> class using the specified data
			/// </summary>
			/// <param name="stream">MemoryStream wrapping actual packet data</param>
			/// <exception cref="ArgumentNullException">If argument <paramref name="stream"/> is null</exception>
			private void Parse(MemoryStream stream)
			{
				if(_log.IsDebugEnabled)
					_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

				if (stream == null)
					throw new ArgumentNullException();

				BinaryReader reader = new BinaryReader(stream);

				ExtractHeaderFrom(reader);

				// Everything after the header is data. With nothing left, _data stays null and the
				// packet is header-only.
				Int64 bytesRemaining = stream.Length - stream.Position;
				if (bytesRemaining > 0)
				{
					_data = reader.ReadBytes((int)bytesRemaining);
				}

				if(_log.IsDebugEnabled)
					_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);	
			}

			/// <summary>
			/// Extracts the packet header from the specified reader and places the values
			/// into it.
			/// </summary>
			/// <param name="reader">BinaryReader wrapping the data to extract packet header from</param>
			/// <exception cref="ArgumentNullException">If argument <paramref name="reader"/> is null</exception>	
			private void ExtractHeaderFrom(BinaryReader reader)
			{
				if(_log.IsDebugEnabled)
					_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

				if(reader == null)
					throw new ArgumentNullException();

				// With Pack=1 the header is 14 bytes: 2 + 2 + 4 + 2 + 4.
				int headerSize = Marshal.SizeOf(typeof(PacketHeader));

				byte[] rawHeader = reader.ReadBytes(headerSize);

				_header = (PacketHeader)AvCommsConvert.RawDeserializeEx(rawHeader, typeof(PacketHeader));

				if(_log.IsDebugEnabled)
					_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);	
			}

			/// <summary>
			/// Ensures that the size of the packet is correct.  Call this method after changing
			/// the underlying data to update the size value accordingly.
			/// </summary>
			private void EnsureSizeIsCorrect()
			{
				if(_log.IsDebugEnabled)
					_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
				
				// Size counts header plus data, e.g. 14 + 20 data bytes = 34. The field is an
				// Int16, so the total must stay within 32767.
				Int16 size = (Int16)Marshal.SizeOf(_header);
				if (_data != null)
					size += (Int16)_data.Length;

				//size is stored __in the header__
				_header.bytes = size;

				if(_log.IsDebugEnabled)
					_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);	
			}

			#region Public Properties

			#region Existing VM Code

			/// <summary>
			/// Gets the packet header
			/// </summary>
			public PacketHeader Header
			{
				get {return _header;}
			}

			/// <summary>
			/// Gets the packet data
			/// </summary>
			public Byte[] Data
			{
				get {return _data;}
			}

			/// <summary>
			/// Gets the size of the packet in bytes
			/// </summary>
			public Int16 SizeInBytes
			{
				get {return _header.bytes;}
			}

			/// <summary>
			/// Gets the raw bytes for the packet
			/// </summary>
			public Byte[] Bytes
			{
				get 
				{
					try
					{
						
						// Wire layout is the serialized header followed directly by the data
						// bytes.
						byte[] headerBytes = AvCommsConvert.RawSerializeEx(_header);
						int headerLen = headerBytes.Length;
						int dataLen = 0;
						if(_data != null)
							dataLen = _data.Length;

						byte[] ret = new byte[headerLen + dataLen];
						
						System.Array.Copy(headerBytes, ret, headerLen);

						if(_data != null)
							System.Array.Copy(_data, 0, ret, headerLen, dataLen);

						return ret;
					}
					catch (Exception ex)
					{
						throw new ReparteeRPCException("Error converting packet data to raw bytes", ex);
					}
				}
			}

			#endregion
			#endregion
			#region Private Data Members

			/// <summary>
			/// Static logging interface for class
			/// </summary>
			private static NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();

			/// <summary>
			/// All raw data for the packet
			/// </summary>
			private	byte[] _data;

			/// <summary>
			/// Header of the packet
			/// </summary>
			private PacketHeader _header;

			#endregion
			#region Existing VM Code

			/// <summary>
			/// Stores the header of a Packet in a packed sequential layout
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack=1)] 
			internal struct PacketHeader
			{
				
				/// <summary>
				/// Field order together with Pack=1 defines the 14-byte wire header. Reordering or
				/// adding fields changes the bytes sent and parsed.
				/// </summary>
				public PacketHeader(Int16 headerType, Int32 headerId, UInt16 headerWParam, Int32 headerLParam)
				{
					type				= headerType;
					id					= headerId;
					wParam				= headerWParam;
					lParam				= headerLParam;

					// Marshal.SizeOf(this) needs every field assigned first. A new header then
					// reports 14 bytes, the size of a header-only packet.
					bytes				= 0;	//avoid definite assignment error
					bytes = (Int16)Marshal.SizeOf(this);
				}

				/// <summary>
				/// The type of packet that the header represents
				/// </summary>
				public Int16	type;
				/// <summary>
				/// The size of the packet in bytes
				/// </summary>
				public Int16	bytes;
				/// <summary>
				/// An internal identifier number used by the host that generated the packet
				/// </summary>
				public Int32	id;
				/// <summary>
				/// A 16-bit extension parameter
				/// </summary>
				public UInt16	wParam;
				/// <summary>
				/// A 32-bit extension parameter
				/// </summary>
				public Int32	lParam;
			}

			#endregion

		}

		#endregion
	}
}
