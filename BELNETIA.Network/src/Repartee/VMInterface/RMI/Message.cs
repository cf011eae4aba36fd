/*
 * Mirrors a remote message record. The object is either built empty or filled by reading a fixed
 * sequence of fields from an RPC byte stream, and Bytes writes the same fields in the same order,
 * so the read and write sequences must stay in step. Each command builds an argument stream from
 * the session arguments plus either the whole serialized message or just its ID, calls a remote
 * procedure by its numeric id, and checks the leading return code. A null reply or a non-zero code
 * raises VmException, except that Lock tolerates a message that is already locked. Put,
 * PutOneAttachment and AllowEdits overwrite every field from the reply.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using NLog;
using BELNETIA.Network.Repartee.RPC;
using static BELNETIA.Network.Repartee.VMInterface.Defs.Enums;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
    /// <summary>
    /// Message class
    /// </summary>
    public class Message : SessionObjectBase, IStreamable
    {
        /// <summary>
        /// Builds a message from a stream that is already positioned at a serialized message. The
        /// base constructor runs first, so Session and RPCHelper are set before
        /// InitializeFromStream passes them to the nested EntityInfo readers. A null stream throws
        /// ArgumentNullException before anything is read.
        /// </summary>
        internal Message(RpcBytestream messageStream, RmiSession session, RpcHelper rpcHelper) :
            base(session, rpcHelper)
        {
            _log.Debug("Entry method : Message.Message");
            if (messageStream == null) throw new ArgumentNullException();

            InitializeFromStream(messageStream);
            _log.Debug("Exit method : Message.Message");
        }

        /// <summary>
        /// Builds an empty message. The three strings are set to empty so that Bytes can write them
        /// without meeting nulls. The DateTime and numeric fields keep their defaults, and
        /// _permanentID keeps the 8-byte array from its field initializer.
        /// </summary>
        internal Message(RmiSession session, RpcHelper rpcHelper) :
            base(session, rpcHelper)
		{
			_log.Debug("Entry method : Message.Message");
			_sender			= new EntityInfo			(session, rpcHelper);
			_recipient		= new EntityInfo			(session, rpcHelper);
			_agent			= new EntityInfo			(session, rpcHelper);
			_ID				= new ObjectID				();
			_subject		= string.Empty;
			_voiceFilename	= string.Empty;
			_faxFilename	= string.Empty;
			_senderAccount	= string.Empty;
            _log.Debug("Exit method : Message.Message");
		}

        /// <summary>
        /// Follows the dispose pattern: the child EntityInfo objects are disposed only on the user
        /// path (disposedByUser true). Every reference is cleared on both paths. After this call,
        /// Bytes and every command would dereference null fields.
        /// </summary>
        protected override void Free(bool disposedByUser)
        {
            _log.Debug("Entry method : Message.Free");
            if (disposedByUser)
            {
                if (_sender		!= null) _sender		.Dispose();
                if (_recipient	!= null) _recipient		.Dispose();
                if (_agent		!= null) _agent			.Dispose();
            }
            _sender		= null;
            _recipient	= null;
            _agent		= null;
            _ID = null;
            _permanentID = null;
            _subject = null;
            _voiceFilename = null;
            _faxFilename = null;
            _senderAccount = null;
            base.Free(disposedByUser);
            _log.Debug("Exit method : Message.Free");
        }

		/// <summary>
		/// The read order here is the wire layout and must match the write order in Bytes field for
		/// field. Inserting, removing or reordering a read shifts every later field. It also leaves
		/// the stream at the wrong position for callers that keep reading after the message.
		/// </summary>
		private void InitializeFromStream(RpcBytestream messageStream)
		{
            _log.Debug("Entry method : Message.InitializeFromStream");
            if (messageStream == null) throw new ArgumentNullException();
            // The three entity blocks are read in this order: sender, recipient, agent. Each
            // EntityInfo consumes its own part of the stream.
            _sender			= new EntityInfo		(messageStream, Session, RPCHelper);
			_recipient		= new EntityInfo		(messageStream, Session, RPCHelper);
			_agent			= new EntityInfo		(messageStream, Session, RPCHelper);
			// The three timestamps go through the StreamUtils helper, the counterpart of
			// StreamUtils.WriteDateTime used in Bytes.
			StreamUtils.ReadDateTime(messageStream, out _submitted);
			StreamUtils.ReadDateTime(messageStream, out _sent);
			StreamUtils.ReadDateTime(messageStream, out _originalSent);
			_ID				= new ObjectID			(messageStream);
			// Passed by ref, so Read receives whatever buffer _permanentID currently holds. After
			// construction this is the 8-byte array from the field initializer.
			messageStream.Read						(ref _permanentID);
						
			messageStream.Read						(out _attributes);
			messageStream.Read						(out _numArchiveDays);
			// The strings use fixed widths: 128 for subject, voice filename and fax filename, and
			// 64 for sender account. The same widths and the same true flag are used in Bytes.
			messageStream.Read						(out _subject, 128, true);
			messageStream.Read						(out _voiceFilename, 128, true);
			messageStream.Read						(out _voiceLengthDeciseconds);
			messageStream.Read						(out _faxFilename, 128, true);
			messageStream.Read						(out _numFaxPages);
                       
			messageStream.Read						(out _senderAccount, 64, true);
			messageStream.Read						(out _groupMembersWhoGotTheFax);
			messageStream.Read						(out _groupMembersWhoGotNothing);
			messageStream.Read						(out _freeKBOnDisk);
            _log.Debug("Exit method : Message.InitializeFromStream");
        }
		
		#region Methods
		#region CommandMethodLockingUnlocking
		/// <summary>
		/// Sends the full serialized message, not just the ID. A reply code equal to
		/// RMIERR_MSGLOCKED is logged as a warning and treated as success, so locking twice does
		/// not throw. Any other non-zero code, or a null reply, throws VmException.
		/// </summary>
		public void Lock()
		{
			_log.Debug("Entry method : Message.Lock");
			RpcBytestream argsStream = CreateMessageArgsStream();
			RpcBytestream returnStream = RPCHelper.CallRemoteProcedure((ushort)RPCFunctionDefs.RmiID.MSG_LOCK_MESSAGE, argsStream);
			if (returnStream != null)
			{
				short returnCode = StreamUtils.GetReturnValueFrom(returnStream);
				// This branch keeps returnStream non-null, so the check below passes. A second
				// Lock on a message that is already locked returns normally.
				if (returnCode == Defs.Consts.RMIERR_MSGLOCKED)
					_log.Warn("Attempt to lock a message more than once");
				else if (returnCode != 0) returnStream = null;
			}
			if (returnStream == null)
			{
                _log.Warn("Error locking a message : " + MethodInfo.GetCurrentMethod().Name);
				throw new VmException("Error locking a message");
			}
            _log.Debug("Exit method : Message.Lock");
        }
		
		/// <summary>
		/// Unlike Lock, there is no tolerated code here: any non-zero return fails.
		/// </summary>
		public void Unlock()
		{
			_log.Debug("Entry method : Message.Unlock");
			RpcBytestream argsStream = CreateMessageArgsStream();
			RpcBytestream returnStream = RPCHelper.CallRemoteProcedure((ushort)RPCFunctionDefs.RmiID.MSG_UNLOCK_MESSAGE, argsStream);
			if (returnStream != null)
			{
				short returnCode = StreamUtils.GetReturnValueFrom(returnStream);
				if (returnCode != 0) returnStream = null;
			}
			if (returnStream == null)
			{
                _log.Warn("Error unlocking a message : " + MethodInfo.GetCurrentMethod().Name);
				throw new VmException("Error unlocking a message");
			}
            _log.Debug("Exit method : Message.Unlock");
        }
		#endregion  CommandMethodLockingUnlocking
		#region CommandMethodProcessing
		/// <summary>
		/// Identifies the message by its ID alone, through CreateIDArgsStream. Nothing is read back
		/// beyond the return code, and the local fields are left as they were.
		/// </summary>
		public void Delete()
		{
			_log.Debug("Entry method : Message.Delete");
			RpcBytestream argsStream = CreateIDArgsStream();
			RpcBytestream returnStream = RPCHelper.CallRemoteProcedure((ushort)RPCFunctionDefs.RmiID.MSG_DELETE_MESSAGE, argsStream);
			if (returnStream != null)
			{
				short returnCode = StreamUtils.GetReturnValueFrom(returnStream);
				if (returnCode != 0) returnStream = null;
			}
			if (returnStream == null)
			{
                _log.Warn("Error deleting message group : " + MethodInfo.GetCurrentMethod().Name);
				throw new VmException("Error deleting message");
			}
            _log.Debug("Exit method : Message.Delete");
        }
        
		/// <summary>
		/// Argument layout: session arguments, the message ID, then the list as written by
		/// StreamUtils.WriteList. A null list throws ArgumentNullException. An empty list makes no
		/// remote call and returns normally.
		/// </summary>
		public void AddAttachments(List<Attachment> attachments)
        {
            _log.Debug("Entry method : Message.AddAttachments");
            if (attachments == null) throw new ArgumentNullException();
            if (attachments.Count > 0)
            {
                RpcBytestream argsStream = CreateIDArgsStream();
                StreamUtils.WriteList<Attachment>(argsStream, attachments);
                RpcBytestream returnStream = RPCHelper.CallRemoteProcedure((ushort)RPCFunctionDefs.RmiID.MSG_ADD_ATTACHMENTS, argsStream);
                if (returnStream != null)
                {
                    short returnCode = StreamUtils.GetReturnValueFrom(returnStream);
                    if (returnCode != 0) returnStream = null;
                }
                if (returnStream == null)
                {
                    _log.Warn("Error adding attachments : " + MethodInfo.GetCurrentMethod().Name);
                    throw new VmException("Error adding attachments");
                }
            }
            _log.Debug("Exit method : Message.AddAttachments");
        }

        /// <summary>
        /// Argument layout: session arguments, the full message, a voice port number, then the
        /// attachment's serialized bytes. On success the reply carries a message that replaces
        /// every field through InitializeFromStream. On failure the fields are left unchanged and
        /// VmException is thrown.
        /// </summary>
        public void PutOneAttachment(Attachment attachment)
        {
            _log.Debug("Entry method : Message.PutOneAttachment");
            if (attachment == null) throw new ArgumentNullException();
            RpcBytestream argsStream = CreateMessageArgsStream();
            // The port number is always sent as 0 from this method.
            ushort voicePortNumber = 0;
            argsStream.Write(voicePortNumber);
            argsStream.Write(attachment.Bytes);
            RpcBytestream returnStream = RPCHelper.CallRemoteProcedure((ushort)RPCFunctionDefs.RmiID.MSG_PUT_ONE_ATTACHMENT, argsStream);
            if (returnStream != null)
            {
                short returnCode = StreamUtils.GetReturnValueFrom(returnStream);
                if (returnCode == 0)
                    InitializeFromStream(returnStream);
                else returnStream = null;
            }
            if (returnStream == null)
            {
                _log.Warn("Error putting one attachment : " + MethodInfo.GetCurrentMethod().Name);
                throw new VmException("Error putting one attachment");
            }
            _log.Debug("Exit method : Message.PutOneAttachment");
        }

        /// <summary>
        /// Argument layout: session arguments, the message ID, then the attachment index as UInt16.
        /// </summary>
        public void RemoveAttachment(UInt16 attachmentIndex)
        {
            _log.Debug("Entry method : Message.RemoveAttachment");
            RpcBytestream argsStream = CreateIDArgsStream();
            argsStream.Write(attachmentIndex);
            RpcBytestream returnStream = RPCHelper.CallRemoteProcedure((ushort)RPCFunctionDefs.RmiID.MSG_REMOVE_ATTACHMENT, argsStream);
            if (returnStream != null)
            {
                short returnCode = StreamUtils.GetReturnValueFrom(returnStream);
                if (returnCode != 0) returnStream = null;
            }
            if (returnStream == null)
            {
                _log.Warn("Error removing attachment : " + MethodInfo.GetCurrentMethod().Name);
                throw new VmException("Error removing attachment");
            }
            _log.Debug("Exit method : Message.RemoveAttachment");
        }

        /// <summary>
        /// The old index is written before the new one, and the remote side depends on that order.
        /// For example, moving attachment 3 to slot 1 writes 3 and then 1 after the ID.
        /// </summary>
        public void RenumberAttachment(UInt16 oldAttachmentIndex, UInt16 newAttachmentIndex)
        {
            _log.Debug("Entry method : Message.RenumberAttachment");
            RpcBytestream argsStream = CreateIDArgsStream();
            argsStream.Write(oldAttachmentIndex);
            argsStream.Write(newAttachmentIndex);
            RpcBytestream returnStream = RPCHelper.CallRemoteProcedure((ushort)RPCFunctionDefs.RmiID.MSG_RENUMBER_ATTACHMENT, argsStream);
            if (returnStream != null)
            {
                short returnCode = StreamUtils.GetReturnValueFrom(returnStream);
                if (returnCode != 0) returnStream = null;
            }
            if (returnStream == null)
            {
                _log.Warn("Error renumbering attachment : " + MethodInfo.GetCurrentMethod().Name);
                throw new VmException("Error renumbering attachment");
            }
            _log.Debug("Exit method : Message.RenumberAttachment");
        }

        /// <summary>
        /// The number is checked before any remote call. A 21-character string throws VmException,
        /// and a 20-character string passes. It is then written in a 64-wide string field after the
        /// message ID.
        /// </summary>
        public void DeliverFax(string faxPhoneNumber)
		{
            _log.Debug("Entry method : Message.DeliverFax");
            if (faxPhoneNumber == null) throw new ArgumentNullException();
            if (faxPhoneNumber.Length > 20)
                throw new VmException("Fax phone number must be " + 20 + " characters or less");
			RpcBytestream argsStream = CreateIDArgsStream();
			argsStream.Write(faxPhoneNumber, 64, true);
			RpcBytestream returnStream = RPCHelper.CallRemoteProcedure((ushort)RPCFunctionDefs.RmiID.MSG_DELIVER_FAX, argsStream);
			if (returnStream != null)
			{
				short returnCode = StreamUtils.GetReturnValueFrom(returnStream);
				if (returnCode != 0) returnStream = null;
			}
			if (returnStream == null)
			{
                _log.Warn("Error delivering fax : " + MethodInfo.GetCurrentMethod().Name);
				throw new VmException("Error delivering fax");
			}
            _log.Debug("Exit method : Message.DeliverFax");
        }
		
		/// <summary>
		/// Sends the full message followed by a UInt16 wait flag, which is always 0 here. On
		/// success every field is re-read from the reply, so values held before the call are
		/// overwritten.
		/// </summary>
		public void Put()
		{
			_log.Debug("Entry method : Message.Put");
			RpcBytestream argsStream = CreateMessageArgsStream();
			ushort waitForDelivery = 0;
			argsStream.Write(waitForDelivery);
			RpcBytestream returnStream = RPCHelper.CallRemoteProcedure((ushort)RPCFunctionDefs.RmiID.MSG_PUT_MESSAGE, argsStream);
			if (returnStream != null)
			{
				short returnCode = StreamUtils.GetReturnValueFrom(returnStream);
				if (returnCode == 0)
					InitializeFromStream(returnStream);
				else returnStream = null;
			}
			if (returnStream == null)
			{
                _log.Warn("Error putting message : " + MethodInfo.GetCurrentMethod().Name);
				throw new VmException("Error putting message");
			}
            _log.Debug("Exit method : Message.Put");
        }
		
		/// <summary>
		/// Same shape as Put, without the extra flag: the full message goes out, and on success the
		/// reply replaces every field.
		/// </summary>
		public void AllowEdits()
		{
			_log.Debug("Entry method : Message.AllowEdits");
			RpcBytestream argsStream = CreateMessageArgsStream();
			RpcBytestream returnStream = RPCHelper.CallRemoteProcedure((ushort)RPCFunctionDefs.RmiID.MSG_ALLOW_EDITS, argsStream);
			if (returnStream != null)
			{
				short returnCode = StreamUtils.GetReturnValueFrom(returnStream);
				if (returnCode == 0)
					InitializeFromStream(returnStream);
				else returnStream = null;
			}
			if (returnStream == null)
			{
                _log.Warn("Error allowing edits : " + MethodInfo.GetCurrentMethod().Name);
				throw new VmException("Error allowing edits");
			}
            _log.Debug("Exit method : Message.AllowEdits");
        }
		#endregion
		#region CommandMethodDocedPorts
		#endregion
		#region CommandMethodGettersSetters
		#endregion
		#endregion
		#region Properties

		#region PropertiesGetters
		#region NetworkInfo
		public EntityInfo Sender										
        {                                                               
			get { return _sender; }										
        }                                                               

		public EntityInfo Recipient										
        {                                                               
			get { return _recipient; }									
        }                                                               

		public EntityInfo Agent											
        {                                                               
			get { return _agent; }										
        }                                                               

		public DateTime Submitted										
        {                                                               
			get { return _submitted; }									
        }                                                               

		public DateTime Sent											
        {                                                               
			get { return _sent; }									
        }                                                               

		public DateTime OriginalSent									
        {                                                               
			get { return _originalSent; }								
        }                                                               

		public ObjectID ID												
        {                                                               
			get { return _ID; }											
        }                                                               

		public byte[] PermanentID										
        {                                                               
			get { return _permanentID; }								
        }                                                               

		/// <summary>
		/// This is the only settable property. A changed value reaches the server only when a later
		/// command sends the full message through CreateMessageArgsStream, such as Lock, Put or
		/// AllowEdits. Commands that send only the ID do not carry it.
		/// </summary>
		public UInt32 Attributes										
        {                                                               
			get { return _attributes; }									
			set { _attributes = value; }
        }                                                               

		public UInt16 NumArchiveDays									
        {                                                               
			get { return _numArchiveDays; }								
        }                                                               

		public string Subject											
        {                                                               
			get { return _subject; }									
        }                                                               

		public string VoiceFilename										
        {                                                               
			get { return _voiceFilename; }								
        }                                                               

		public UInt32 VoiceLengthDeciseconds							
        {                                                               
			get { return _voiceLengthDeciseconds; }						
        }                                                               

		public string FaxFilename										
        {                                                               
			get { return _faxFilename; }								
        }                                                               

		public UInt16 NumFaxPages										
        {                                                               
			get { return _numFaxPages; }								
        }                                                               

		public string SenderAccount										
        {                                                               
			get { return _senderAccount; }								
        }                                                               

		public UInt16 GroupMembersWhoGotTheFax							
        {                                                               
			get { return _groupMembersWhoGotTheFax; }					
        }                                                               

		public UInt16 GroupMembersWhoGotNothing							
        {                                                               
			get { return _groupMembersWhoGotNothing; }					
        }                                                               

		public UInt32 FreeKBOnDisk										
        {                                                               
			get { return _freeKBOnDisk; }								
        }                                                               

		/// <summary>
		/// Not cached: each read makes a remote call through GetFaxNumber and can throw
		/// VmException.
		/// </summary>
		public string GetFaxCSID										
        {                                                               
			get { return GetFaxNumber((ushort)RPCFunctionDefs.RmiID.MSG_GET_FAX_CSID); }
        }                                                               

		/// <summary>
		/// Same path as GetFaxCSID, with a different remote function id. Each read is a fresh
		/// remote call.
		/// </summary>
		public string FaxFailNumber										
        {                                                               
			get { return GetFaxNumber((ushort)RPCFunctionDefs.RmiID.MSG_GET_FAX_FAIL_PHONE_NUMBER); }
        }                                                               

        /// <summary>
        /// Each get sends the full message and builds a new list. Every element is parsed by
        /// Attachment.Create from the reply stream. A non-zero code or a null reply throws
        /// VmException instead of returning null.
        /// </summary>
        public List<Attachment> Attachments
        {
            get
            {
                _log.Debug("Entry method : Message.Attachments:get");
                List<Attachment> messageAttachments = null;
                RpcBytestream argsStream = CreateMessageArgsStream();
                RpcBytestream returnStream = RPCHelper.CallRemoteProcedure((ushort)RPCFunctionDefs.RmiID.MSG_GET_ATTACHMENTS, argsStream);
                if (returnStream != null)
                {
                    short returnCode = StreamUtils.GetReturnValueFrom(returnStream);
                    if (returnCode == 0)
                        messageAttachments = StreamUtils.ReadList<Attachment>(returnStream, delegate(RpcBytestream x) { return Attachment.Create(x); });
                    else returnStream = null;
                }
                if (returnStream == null)
                {
                    _log.Warn("Error getting attachments : " + MethodInfo.GetCurrentMethod().Name);
                    throw new VmException("Error getting attachments");
                }
                _log.Debug("Exit method : Message.Attachments:get");
                return messageAttachments;
            }
        }

        /// <summary>
        /// Sends only the ID and reads a UInt16 code after the return value. The cast to
        /// RmiNetError does not check the code, so a number with no named member comes through as
        /// its raw value.
        /// </summary>
        public RmiNetError NetworkError
        {
            get
            {
                _log.Debug("Entry method : Message.NetworkError:get");
                RmiNetError networkError = RmiNetError.UndefinedError;
                RpcBytestream argsStream = CreateIDArgsStream();
                RpcBytestream returnStream = RPCHelper.CallRemoteProcedure((ushort)RPCFunctionDefs.RmiID.MSG_GET_NETWORK_ERROR, argsStream);
                if (returnStream != null)
                {
                    short returnCode = StreamUtils.GetReturnValueFrom(returnStream);
                    if (returnCode == 0)
                    {
                        UInt16 networkErrorCode;
                        returnStream.Read(out networkErrorCode);
                        networkError = (RmiNetError)networkErrorCode;
                    }
                    else returnStream = null;
                }
                if (returnStream == null)
                {
                    _log.Warn("Error getting network error : " + MethodInfo.GetCurrentMethod().Name);
                    throw new VmException("Error getting network error");
                }
                _log.Debug("Exit method : Message.NetworkError:get");
                return networkError;
            }
        }
		#endregion NetworkInfo
		#region StreamIStreamable
		/// <summary>
		/// Rebuilt on every get, so every caller pays the full serialization cost. The field order
		/// mirrors InitializeFromStream: entity blocks, timestamps, ID, permanent ID, then the
		/// numeric and fixed-width string fields. Each nested object contributes its own Bytes.
		/// </summary>
		public byte[] Bytes
		{
			get
			{
				RpcBytestream messageBytestream = new RpcBytestream();
				messageBytestream.Write(_sender.Bytes);
				messageBytestream.Write(_recipient.Bytes);
				messageBytestream.Write(_agent.Bytes);
				StreamUtils.WriteDateTime(messageBytestream, _submitted);
				StreamUtils.WriteDateTime(messageBytestream, _sent);
				StreamUtils.WriteDateTime(messageBytestream, _originalSent);
				messageBytestream.Write(_ID.Bytes);
				messageBytestream.Write(_permanentID);
			
				messageBytestream.Write(_attributes);
				messageBytestream.Write(_numArchiveDays);
				messageBytestream.Write(_subject, 128, true);
				messageBytestream.Write(_voiceFilename, 128, true);
				messageBytestream.Write(_voiceLengthDeciseconds);
				messageBytestream.Write(_faxFilename, 128, true);
				messageBytestream.Write(_numFaxPages);
                       
				messageBytestream.Write(_senderAccount, 64, true);
				messageBytestream.Write(_groupMembersWhoGotTheFax);
				messageBytestream.Write(_groupMembersWhoGotNothing);
				messageBytestream.Write(_freeKBOnDisk);

				return messageBytestream.Bytes;
			}
		}
		#endregion StreamIStreamable
		#region StreamPrivate
		/// <summary>
		/// Layout: session arguments followed by the whole serialized message. It is used by
		/// commands that need the server to see the current field values, not just the ID.
		/// </summary>
		private RpcBytestream CreateMessageArgsStream()
		{
			_log.Debug("Entry method : Message.CreateMessageArgsStream");
			RpcBytestream argsStream = CreateSessionArgsStream();
			argsStream.Write(Bytes);
            _log.Debug("Exit method : Message.CreateMessageArgsStream");
            return argsStream;
		}
		
		/// <summary>
		/// Layout: session arguments followed by only the serialized ObjectID. This is shorter than
		/// the message form, and local field changes such as Attributes are not sent.
		/// </summary>
		private RpcBytestream CreateIDArgsStream()
		{
			_log.Debug("Entry method : Message.CreateIDArgsStream");
			RpcBytestream argsStream = CreateSessionArgsStream();
			argsStream.Write(_ID.Bytes);
            _log.Debug("Exit method : Message.CreateIDArgsStream");
            return argsStream;
		}
		
		/// <summary>
		/// Shared by GetFaxCSID and FaxFailNumber; only the remote function id differs. On success
		/// the number is read as a 64-wide string after the return code. Any failure throws, so a
		/// null result is never returned.
		/// </summary>
		private string GetFaxNumber(UInt16 remoteFunctionID)
		{
			_log.Debug("Entry method : Message.GetFaxNumber");
			string faxNumber = null;
			RpcBytestream argsStream = CreateIDArgsStream();
			RpcBytestream returnStream = RPCHelper.CallRemoteProcedure(remoteFunctionID, argsStream);
			if (returnStream != null)
			{
				short returnCode = StreamUtils.GetReturnValueFrom(returnStream);
				if (returnCode == 0)
					returnStream.Read(out faxNumber, 64, true);
				else returnStream = null;
			}
			if (returnStream == null)
			{
                _log.Warn("Error getting fax number : " + MethodInfo.GetCurrentMethod().Name);
				throw new VmException("Error getting fax number");
			}
            _log.Debug("Exit method : Message.GetFaxNumber");
            return faxNumber;
		}

		/// <summary>
		/// Sends session arguments, a UInt16 zero and a UInt32 zero, without this message's ID. On
		/// success a Bookmark is built from the reply stream using this object's session and
		/// helper.
		/// </summary>
		private Bookmark CreateBookmark()
		{
			_log.Debug("Entry method : Message.CreateBookmark");
			Bookmark bookmarkObject = null;
			RpcBytestream argsStream = CreateSessionArgsStream();
			argsStream.Write((UInt16)0);
			argsStream.Write((UInt32)0);
			RpcBytestream returnStream = RPCHelper.CallRemoteProcedure((ushort)RPCFunctionDefs.RmiID.BKM_CREATE_BOOKMARK, argsStream);
			if (returnStream != null)
			{
				short returnCode = StreamUtils.GetReturnValueFrom(returnStream);
				if (returnCode == 0)
					bookmarkObject = new Bookmark(returnStream, Session, RPCHelper);
				else returnStream = null;
			}
			if (returnStream == null)
			{
                _log.Warn("Error creating message bookmark : " + MethodInfo.GetCurrentMethod().Name);
				throw new VmException("Error creating message bookmark");
			}
            _log.Debug("Exit method : Message.CreateBookmark");
            return bookmarkObject;
		}
		#endregion StreamPrivate
		#endregion PropertiesGetters

		#region PropertiesOthers

		/// <summary>
		/// Measures by serializing the whole message through Bytes, so each read costs one full
		/// serialization. It reports the length of the serialized form, not any stored value.
		/// </summary>
		internal UInt32 SizeInBytes
		{
			get { return (UInt32)Bytes.Length; }
		}
		#endregion PropertiesOthers
		#endregion Properties

		#region Variables
		#region UserMessage
		private EntityInfo _sender;
		private EntityInfo _recipient;
		private EntityInfo _agent;
		private DateTime _submitted;
		private DateTime _sent;
		private DateTime _originalSent;
		private ObjectID _ID;
		private UInt32 _attributes;
		private UInt16 _numArchiveDays;
		private string _subject;
		private string _voiceFilename;
		private UInt32 _voiceLengthDeciseconds;
		private string _faxFilename;
		private UInt16 _numFaxPages;
		private string _senderAccount;
		private UInt16 _groupMembersWhoGotTheFax;
		private UInt16 _groupMembersWhoGotNothing;
		private UInt32 _freeKBOnDisk;
		/// <summary>
		/// The 8-byte buffer that InitializeFromStream hands to Read by ref. Free sets it to null.
		/// </summary>
		private byte[] _permanentID = new byte[8];
		#endregion VariablesUserMessage
		#region Others
        /// <summary>
        /// A single logger shared by all instances; the class uses it for entry and exit traces and
        /// failure warnings.
        /// </summary>
        private static Logger _log = LogManager.GetCurrentClassLogger();
		#endregion VariablesOthers
		#endregion Variables
	}
}
