using System;
using BELNETIA.Network.Common;
using BELNETIA.Network.Repartee.RPC;
using static BELNETIA.Network.Repartee.VMInterface.Defs.Enums;
using NLog;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
	/// <summary>Base RMI class for attachments.</summary>
	/// <remarks>
	/// This class contains all of the RPC network code needed 
	/// to send an attachment to or receive an attachment from the remote VM.
	/// Make sure you're sending this object via Put() to the right spot!
	/// </remarks>
	public abstract class Attachment : Disposable, IStreamable
	{
		/// <summary>
		/// Hides the logger of Disposable; subclasses reach it through Log.
		/// </summary>
		private new static Logger _log = LogManager.GetCurrentClassLogger();

		#region Fields

		/// <summary>Attachment sequence number.</summary>
		private ushort _sequenceNumber;

		/// <summary>Attachment subtype.</summary>
		private ushort _subType;

		/// <summary>Attachment object ID.</summary>
		private ObjectID _ID;

		/// <summary>Attachment method.</summary>
		private AttachmentMethod _attachmentMethod;

		/// <summary>Filepath part of attachment.</summary>
		private string _filepath;

		/// <summary>Default filename.</summary>
		private string _defaultFilename;

		/// <summary>Creation time.</summary>
		private uint _creationTime;

		/// <summary>Time of last modification.</summary>
		private uint _modificationTime;

		/// <summary>Number of bytes in the attachment.</summary>
		private uint _byteCount;

		#endregion Fields

		#region Constructors

		/// <summary>Construct from a stream.</summary>
		protected Attachment(ushort sequenceNumber, RpcBytestream stream)
		{
			// Create has already read the sequence number and the type; this constructor continues
			// from the subtype onward.
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : Attachment.Attachment"); }

				// validate
			if (stream == null) { throw new System.ArgumentNullException(); }

				// get my sequence number
			_sequenceNumber = sequenceNumber;

				// extract our private data
			stream.Read(out _subType);
			_ID = new ObjectID(stream);

				// read "enum" for our method
			ushort attType;
			stream.Read(out attType);
			// Cast without validation, so unknown method codes pass through unchanged.
			_attachmentMethod = (AttachmentMethod)attType;
			
				// strings
			stream.Read(out _filepath, 128, true);
			// Fixed widths of 128 and 32 must match the Write calls in Bytes.
			stream.Read(out _defaultFilename, 32, true);

				// unsigned ints
			stream.Read(out _creationTime);
			stream.Read(out _modificationTime);
			stream.Read(out _byteCount);

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : Attachment.Attachment"); }
		}

		#endregion Constructors

		#region Free

		/// <summary>Frees local data - used only when disposed by the user.</summary>
		/// <remarks>
		/// The C++ managed interface performs cleanup like this in the destructor; 
		/// what we normally do in the C++ interface through deterministic disposal, 
		/// the .NET way is to reclaim the managed resources first, then
		/// allow the unmanaged resources (in this case the shmem values) to be
		/// freed by the GC.(us)
		/// </remarks>
		protected override void Free(bool disposedByUser)
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : Attachment.Free"); }

				// free our local managed resources - even if just triggered by the finalizer
			_ID = null;
			_filepath = null;
			_defaultFilename = null;

				// clean up with our base class instance
			base.Free(disposedByUser);

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : Attachment.Free"); }
		}

		#endregion Free

		#region Factory

		/// <summary>Construct the current attachment from a stream.</summary>
		public static Attachment Create(RpcBytestream stream)
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : Attachment.Create"); }

				// parameter check
			if (stream == null) { throw (new System.ArgumentNullException()); }

				// setup the return value
			Attachment newAttachment = null;

				// read the sequence number and type from the stream to create the appropriate subclass
			ushort seqNo;
			// The read order is sequence number, type, then subtype; Bytes writes the same order,
			// so a serialized attachment can be parsed again by Create.
			stream.Read(out seqNo);
			ushort subType;
			stream.Read(out subType);
			switch ((AttachmentType) subType)
			{
				case AttachmentType.Audio:
					newAttachment = new AttachmentAudio(seqNo, stream);
					break;
				case AttachmentType.Fax:
					newAttachment = new AttachmentFax(seqNo, stream);
					break;
				case AttachmentType.Text:
					newAttachment = new AttachmentText(seqNo, stream);
					break;
				case AttachmentType.File:
					newAttachment = new AttachmentFile(seqNo, stream);
					break;
				case AttachmentType.Message:
					newAttachment = new AttachmentMessage(seqNo, stream);
					break;
				default:
					// An unknown type throws before anything else is read, so the stream position
					// after that point cannot be relied on.
					throw (new VmException("Unknown attachment type found in bytestream"));
			}

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : Attachment.Create"); }

				// return the new attachment
			return newAttachment;
		}

		#endregion Factory

		#region Properties

		public ushort SequenceNumber
		{
			get { return _sequenceNumber; }
		}

		public AttachmentMethod AttachmentMethod
		{
			get { return _attachmentMethod;	}
		}

		public string Filepath
		{
			get { return _filepath; }
		}

		public string DefaultFilename
		{
			get { return _defaultFilename; }
		}

		public uint ByteCount
		{
			get { return _byteCount; }
		}

		public ObjectID ID
		{
			get { return _ID; }
		}

		#endregion Properties

		#region IStreamable

		/// <summary>Retrieves the bytes for a Attachment instance.</summary>
		public virtual byte[] Bytes
		{
			get
			{
					// will write the type itself	
				RpcBytestream outStream = new RpcBytestream();

					// now for our type's *private* items
				outStream.Write(_sequenceNumber);
				// The type comes from the subclass override and not from a stored field; it sits
				// between the sequence number and the subtype.
				outStream.Write(Type);
				outStream.Write(_subType);
				outStream.Write(_ID.Bytes);
				outStream.Write((ushort)_attachmentMethod);
				outStream.Write(_filepath, 128, true);
				outStream.Write(_defaultFilename, 32, true);
				outStream.Write(_creationTime);
				outStream.Write(_modificationTime);
				outStream.Write(_byteCount);

				return outStream.Bytes;
			}
		}

		#endregion IStreamable

		#region Protected members

		/// <summary>Attachment type kept in the base class for Put().</summary>
		protected abstract ushort Type { get; }

		/// <summary>Access to the Logger for subclasses...</summary>
		protected NLog.Logger Log { get { return _log; } }

		#endregion Protected
	}

	/// <summary>Base class for the CSID attachment types.</summary>
	public abstract class AttachmentWithCSID : Attachment
	{
		#region Fields

		/// <summary>The number of pages allotted to this message in an attachment array.</summary>
		protected ushort _numberOfPages;

		/// <summary>Caller Station ID.</summary>
		private string _CSID;

		#endregion

		#region Constructors

		/// <summary>Construct from a stream.</summary>
		protected AttachmentWithCSID(ushort sequenceNumber, RpcBytestream stream) :
			base(sequenceNumber, stream)
		{
			if (Log.IsDebugEnabled) { Log.Debug("Entry method : AttachmentWithCSID.AttachmentWithCSID"); }

			// Read straight after the base fields; the page count and the 20-character CSID follow
			// in that order.
			stream.Read(out _numberOfPages);
			stream.Read(out _CSID, 20, true);

			if (Log.IsDebugEnabled) { Log.Debug("Exit method : AttachmentWithCSID.AttachmentWithCSID"); }
		}

		#endregion

		#region Properties

		public string CSID
		{
			get { return _CSID; }
		}
		#endregion

		#region IStreamable

		/// <summary>Retrieves the bytes for a AttachmentWithCSID instance.</summary>
		public override byte[] Bytes
		{
			get
			{
					// get all of the base class bytes
				RpcBytestream outStream = new RpcBytestream(base.Bytes);

					// now for our type's *private* items
				outStream.Write(_numberOfPages);
				outStream.Write(_CSID, 20, true);

				return outStream.Bytes;
			}
		}

		#endregion IStreamable
	}

	/// <summary>Base RMI class for an audio attachment.</summary>
	public class AttachmentAudio : Attachment
	{
		/// <summary>
		/// The audio record has 18 filler bytes after the length; they are skipped on read and
		/// written as padding, so both directions keep the same record size.
		/// </summary>
		private const int _NumExtraBytes = 18;

		#region Fields

		/// <summary>Length in MS.</summary>
		private uint _lengthInMS;

		#endregion

		#region Constructors

		/// <summary>Construct from a stream.</summary>
		internal AttachmentAudio(ushort sequenceNumber, RpcBytestream stream) :
			base(sequenceNumber, stream)
		{
			if (Log.IsDebugEnabled) { Log.Debug("Entry method : AttachmentAudio.AttachmentAudio"); }

			stream.Read(out _lengthInMS);
			stream.ReadAndIgnoreBytes(_NumExtraBytes);

			if (Log.IsDebugEnabled) { Log.Debug("Exit method : AttachmentAudio.AttachmentAudio"); }
		}
		#endregion

		#region Properties

		public uint LengthInMS
		{
			get { return _lengthInMS; }
		}

		#endregion

		#region IStreamable

		/// <summary>Retrieves the bytes for a AttachmentAudio instance.</summary>
		public override byte[] Bytes
		{
			get
			{
					// get all of the base class bytes
				RpcBytestream outStream = new RpcBytestream(base.Bytes);

					// now for our type's *private* items
				outStream.Write(_lengthInMS);
				outStream.WritePadBytes(_NumExtraBytes);
				return outStream.Bytes;
			}
		}

		#endregion

		#region Attachment

		protected override ushort Type
		{
			get { return (ushort) AttachmentType.Audio; }
		}

		#endregion
	}

	/// <summary>Base RMI class for fax attachment.</summary>
	public class AttachmentFax : AttachmentWithCSID
	{
		#region Constructors

		/// <summary>Construct from a stream.</summary>
		internal AttachmentFax(ushort sequenceNumber, RpcBytestream stream) :
			base(sequenceNumber, stream)
		{
			if (Log.IsDebugEnabled) { Log.Debug("Entry method : AttachmentFax.AttachmentFax"); }

			if (Log.IsDebugEnabled) { Log.Debug("Exit method : AttachmentFax.AttachmentFax"); }
		}

		#endregion

		#region Properties

		/// <summary>
		/// Only fax attachments expose the page count, even though every AttachmentWithCSID reads
		/// it.
		/// </summary>
		public ushort NumberOfPages
		{
			get { return _numberOfPages; }
		}

		#endregion

		#region Attachment

		protected override ushort Type
		{
			get { return (ushort) AttachmentType.Fax; }
		}

		#endregion
	}

	/// <summary>New class for the RMI text attachment!</summary>
	public class AttachmentText : AttachmentWithCSID
	{
		#region Constructors

		/// <summary>Construct from a stream.</summary>
		internal AttachmentText(ushort sequenceNumber, RpcBytestream stream) :
			base(sequenceNumber, stream)
		{
			if (Log.IsDebugEnabled) { Log.Debug("Entry method : AttachmentText.AttachmentText"); }

			if (Log.IsDebugEnabled) { Log.Debug("Exit method : AttachmentText.AttachmentText"); }
		}

		#endregion

		#region Attachment

		protected override ushort Type
		{
			get { return (ushort) AttachmentType.Text; }
		}

		#endregion
	}

	/// <summary>New class for the RMI "file" attachment!</summary>
	public class AttachmentFile : AttachmentWithCSID
	{
		#region Constructors

		/// <summary>Construct from a stream.</summary>
		internal AttachmentFile(ushort sequenceNumber, RpcBytestream stream) :
			base(sequenceNumber, stream)
		{
			if (Log.IsDebugEnabled) { Log.Debug("Entry method : AttachmentFile.AttachmentFile"); }

			if (Log.IsDebugEnabled) { Log.Debug("Exit method : AttachmentFile.AttachmentFile"); }
		}

		#endregion

		#region Attachment

		protected override ushort Type
		{
			get { return (ushort) AttachmentType.File; }
		}

		#endregion
	}

	/// <summary>New class for the RMI "message" attachment!</summary>
	public class AttachmentMessage : AttachmentWithCSID
	{
		#region Constructors

		/// <summary>Construct from a stream.</summary>
		internal AttachmentMessage(ushort sequenceNumber, RpcBytestream stream) :
			base(sequenceNumber, stream)
		{
			if (Log.IsDebugEnabled) { Log.Debug("Entry method : AttachmentMessage.AttachmentMessage"); }

			if (Log.IsDebugEnabled) { Log.Debug("Exit method : AttachmentMessage.AttachmentMessage"); }
		}

		#endregion

		#region Attachment

		protected override ushort Type
		{
			get { return (ushort) AttachmentType.Message; }
		}

		#endregion
	}
}
