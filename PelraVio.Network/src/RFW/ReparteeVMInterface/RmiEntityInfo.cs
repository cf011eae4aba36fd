/*
 * Parses one entity record from an RpcBytestream into fixed fields, and Bytes writes the same
 * layout back out. The constructor reads four fixed-width strings, two nested object ids, an
 * 8-byte permanent id and a 32-bit status word in that order. Bytes writes them in the same order
 * and at the same widths, so the constructor and Bytes must always change together. RmiUserInfo
 * reads one of these at the start of its own record.
 */
using System;
using System.Reflection;
using PelraVio.Network.RFW.ReparteeRPC;
using NLog;

namespace PelraVio.Network.RFW.ReparteeVMInterface
{
	internal class RmiEntityInfo
	{
		/// <summary>
		/// Pairs a 16-bit type with a 32-bit record number, read from and written to the stream in
		/// that order.
		/// </summary>
		internal class RmiObjectId
		{
			#region Logging Variable
			private static Logger _log = LogManager.GetCurrentClassLogger();
			#endregion

			ushort _type;
			uint _recordNumber;
			
			public RmiObjectId( RpcBytestream entityStream )
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug ("Entry method : " + MethodBase.GetCurrentMethod().Name);
				}
				entityStream.Read( out _type );
				entityStream.Read( out _recordNumber );
				if (_log.IsDebugEnabled)
				{
					_log.Debug ("Exit method : " + MethodBase.GetCurrentMethod().Name);
				}
			}
			
			public ushort Type
			{
				get
				{
					return _type;
				}
			}

			public uint RecordNumber
			{
				get
				{
					return _recordNumber;
				}
			}
			
			public byte[] Bytes
			{
				get
				{
					RpcBytestream stream = new RpcBytestream();
					stream.Write( _type );
					stream.Write( _recordNumber );
					// The bytes follow the constructor's read order, type first and then record
					// number, so they can be spliced into a parent record.
					return stream.Bytes;
				}
			}
		}

		private static Logger _log = LogManager.GetCurrentClassLogger();

		private string _name;
		private string _phone;
		private string _voicemail;
		private string _personalId;
		private RmiObjectId _objectId;
		private RmiObjectId _objectIdNetNode;
		private uint _statusFlags;
		/// <summary>
		/// Allocated here because the constructor passes this existing 8-byte array to Read by ref
		/// rather than creating one there.
		/// </summary>
		private byte[] _permanentId = new byte[8];

		public RmiEntityInfo( RpcBytestream entityStream )
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			// The widths 128, 64, 128 and 11 must match those that Bytes passes to
			// WritePaddedAsciiString, or a re-serialized record shifts every later field.
			entityStream.Read( out _name, 128, true );
			entityStream.Read( out _phone, 64, true );
			entityStream.Read( out _voicemail, 128, true );
			entityStream.Read( out _personalId, 11, true );
			_objectId = new RmiObjectId( entityStream );
			// Each RmiObjectId reads its own fields straight from the shared stream, so the two
			// ids must be read in this order.
			_objectIdNetNode = new RmiObjectId( entityStream );
			entityStream.Read( ref _permanentId );
			entityStream.Read( out _statusFlags );
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public string Phone
		{
			get
			{
				return _phone;
			}
		}
		
		public string Voicemail
		{
			get
			{
				return _voicemail;
			}
		}

		public string PersonalId
		{
			get
			{
				return _personalId;
			}
		}
		
		public RmiObjectId ObjectId
		{
			get
			{
				return _objectId;
			}
		}

		public RmiObjectId ObjectIdNetNode
		{
			get
			{
				return _objectIdNetNode;
			}
		}
		
		public byte[] PermanentId
		{
			get
			{
				// The internal array itself is returned, so a caller who changes it also changes
				// later Bytes output.
				return _permanentId;
			}
		}
		
		public uint StatusFlags
		{
			get
			{
				return _statusFlags;
			}
		}

		public byte[] Bytes
		{
			get
			{
				RpcBytestream stream = new RpcBytestream();
				ReparteeStreamUtils.WritePaddedAsciiString( stream, _name, 128 );
				ReparteeStreamUtils.WritePaddedAsciiString( stream, _phone, 64 );
				ReparteeStreamUtils.WritePaddedAsciiString( stream, _voicemail, 128 );
				ReparteeStreamUtils.WritePaddedAsciiString( stream, _personalId, 11 );
				stream.Write( _objectId.Bytes );
				stream.Write( _objectIdNetNode.Bytes );
				stream.Write( _permanentId );
				stream.Write( _statusFlags );
				return stream.Bytes;
			}
		}
	}
}
