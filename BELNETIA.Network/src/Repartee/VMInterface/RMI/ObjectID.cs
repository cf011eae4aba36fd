using System;
using BELNETIA.Network.Repartee.RPC;
using static BELNETIA.Network.Repartee.VMInterface.Defs.Enums;
using NLog;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
	/// <summary>Coresponds to the RCI ObjectID class</summary>
	/// <remarks>
	/// This class contains all of the RPC network code needed 
	/// to send an object id to or receive an object id from the remote VM.
	/// </remarks>
	public class ObjectID : IStreamable
	{
		private static Logger _log = LogManager.GetCurrentClassLogger();

		#region Fields

		/// <summary>Type of object.</summary>
		private ushort _type;

		/// <summary>Object record number.</summary>
		private uint _recordNumber;

		#endregion

		#region Constructors

		/// <summary>Construct from a stream.</summary>
		internal ObjectID(RpcBytestream IDStream)
		{
			// Reads the type and then the record number; that order must match Bytes below, giving
			// a 2 + 4 = 6 byte record if RpcBytestream writes no padding.
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : ObjectID.ObjectID"); }

			if (IDStream == null) { throw new System.ArgumentNullException(); }

			// read in the _type
			IDStream.Read(out _type);

			// read in the _recordNumber
			IDStream.Read(out _recordNumber);

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : ObjectID.ObjectID"); }
		}

		/// <summary>Construct from user data.</summary>
		internal ObjectID(ushort type, uint recordNumber)
		{
            if (_log.IsDebugEnabled) { _log.Debug("Entry method : ObjectID.ObjectID"); }

			_type = type;
			_recordNumber = recordNumber;

            if (_log.IsDebugEnabled) { _log.Debug("Exit method : ObjectID.ObjectID"); }
		}

		/// <summary>Default constructor</summary>
		internal ObjectID()
		{
			// Leaves both fields at zero.
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : ObjectID.ObjectID"); }

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : ObjectID.ObjectID"); }		
		}

		#endregion

		#region Properties

		public ObjectType Type
		{
			// Cast without a range check, so a wire value that matches no ObjectType member comes
			// back as an unnamed enum value.
			get { return (ObjectType) _type; }
		}

		public uint RecordNumber
		{
			get { return _recordNumber; }
		}

		#endregion

		#region IStreamable

		/// <summary>Retrieves the bytes for a ObjectID instance.</summary>
		public byte[] Bytes
		{
			get
			{
				// Write order must mirror the stream constructor, or a round trip swaps the
				// fields.
				RpcBytestream outStream = new RpcBytestream();

				outStream.Write(_type);
				outStream.Write(_recordNumber);

				return outStream.Bytes;
			}
		}

		#endregion
	}
}
