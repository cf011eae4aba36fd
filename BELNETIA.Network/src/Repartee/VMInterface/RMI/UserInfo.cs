/*
 * Turns the user-info reply of an RMI session into typed values: an owned EntityInfo, archive
 * days, maximum message length, a nested e-mail user record and two unsigned permission words. The
 * constructor reads each part from one shared stream in turn, and the nested EmailUserInfo
 * consumes its own section of that stream between the message-length field and the first flag
 * word. Every flag property tests a single bit of Flags1 or Flags2 against a Defs.Consts mask.
 * Free releases the EntityInfo and drops both references, so after disposal EntityInfo and
 * EmailUser return null.
 */
using System;

using NLog;

using BELNETIA.Network.Common;
using BELNETIA.Network.Repartee.RPC;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
	/// <summary>
	/// Parses the user-info reply in a fixed field order; disposing it also disposes the EntityInfo
	/// it owns.
	/// </summary>
	public class UserInfo : Disposable
	{
		private static Logger _log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// All three arguments must be non-null. The session and helper are passed on to EntityInfo
		/// and are not kept by this object. The null checks sit outside the try, so an
		/// ArgumentNullException reaches the caller unwrapped.
		/// </summary>
		internal UserInfo (RpcBytestream userInfoStream, RmiSession session, RpcHelper rpcHelper)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : UserInfo.UserInfo");
			}
					
			if (userInfoStream == null)
			{
				throw new ArgumentNullException();
			}					
			if (session == null)
			{
				throw new ArgumentNullException();
			}					
			if (rpcHelper == null)
			{
				throw new ArgumentNullException();
			}										

			// The reads must stay in this order because each one consumes the stream where the
			// previous one stopped; any failure is wrapped in a VmException.
			try
			{
				// EntityInfo is parsed first, and its reads decide where the archive-days field
				// starts.
				_entityInfo = new EntityInfo(userInfoStream, session, rpcHelper);
				userInfoStream.Read(out _archiveDays);
				userInfoStream.Read(out _maxMessageLengthInSeconds);
				// The nested record reads three string fields and then six single-byte flags from
				// the same stream. Flags1 therefore starts only after that whole e-mail section
				// has been read.
				_emailUser = new EmailUserInfo(userInfoStream);
				userInfoStream.Read(out _flags1);
				userInfoStream.Read(out _flags2);
			}															
			catch (Exception e)
			{
				// The original failure is kept as the inner exception. Because the constructor
				// throws, the caller never receives a partly read object.
				throw new VmException("Error reading RMI user info data", e);
			}	

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : UserInfo.UserInfo");
			}
		}

		protected override void Free (bool disposedByUser)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : UserInfo.Free");
			}
					
			// The EntityInfo is disposed only on an explicit Dispose, but both references are
			// cleared on every path.
			if (disposedByUser && (_entityInfo != null))
			{
				_entityInfo.Dispose();
			}
			_entityInfo = null;
			// The e-mail record is only dropped here, because EmailUserInfo does not derive from
			// Disposable and holds nothing to release.
			_emailUser = null;
			// The base cleanup runs after this class has cleared its own references.
			base.Free (disposedByUser);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : UserInfo.Free");
			}
		}
		
		/// <summary>
		/// Both values are returned exactly as read, with no range check, so a negative short from
		/// the wire passes through unchanged.
		/// </summary>
		public short ArchiveDays { get { return _archiveDays; } }
		public short MaxMessageLengthInSeconds { get { return _maxMessageLengthInSeconds; } }
		/// <summary>
		/// This returns null once the object has been freed.
		/// </summary>
		public EmailUserInfo EmailUser { get { return _emailUser; } }
		
		/// <summary>
		/// This is the raw first permission word. When it is 0, every property that tests it is
		/// false and HasNoFlags is true.
		/// </summary>
		public uint Flags1 { get { return _flags1; } }
		/// <summary>
		/// This is true only when none of the permission bits in Flags1 are set; Flags2 is not
		/// checked.
		/// </summary>
		public Boolean HasNoFlags { get { return (_flags1 == 0); } }
		/// <summary>
		/// Each permission is one bit of Flags1. For example, 0x00000101 gives both
		/// CanMarkMessagesAsUrgent and CanSendMessages.
		/// </summary>
		public Boolean CanMarkMessagesAsUrgent { get { return ((_flags1 & Defs.Consts.SF_URG_MSG) != 0); } }
		public Boolean CanMarkMessagesAsPrivate { get { return ((_flags1 & Defs.Consts.SF_PRV_MSG) != 0); } }
		public Boolean CanMarkMessagesForFutureDelivery { get { return ((_flags1 & Defs.Consts.SF_FUT_MSG) != 0); } }
		public Boolean CanRequestReturnReceipt { get { return ((_flags1 & Defs.Consts.SF_RCT_REQ) != 0); } }
		public Boolean AlwaysSendsWithPerMessageReturn { get { return ((_flags1 & Defs.Consts.SF_ALWAYS_RET_RCT) != 0); } }
		public Boolean UseOwnersMessageLampNumber { get { return ((_flags1 & Defs.Consts.SF_DO_LAMPS) != 0); } }
		public Boolean CanDoAdvancedFeatures { get { return ((_flags1 & Defs.Consts.SF_ADVANCED) != 0); } }
		public Boolean CanReviewMessages { get { return ((_flags1 & Defs.Consts.SF_REVIEW) != 0); } }
		public Boolean CanSendMessages { get { return ((_flags1 & Defs.Consts.SF_SEND_MSGS) != 0); } }
		public Boolean CanChangeGreeting { get { return ((_flags1 & Defs.Consts.SF_GREETING) != 0); } }
		public Boolean CanReportLengthOfMessages { get { return ((_flags1 & Defs.Consts.SF_MSG_LEN) != 0); } }
		/// <summary>
		/// The value of each of these properties depends only on whether its own mask bit is set;
		/// no property depends on any other bit.
		/// </summary>
		public Boolean CanOnlyLeaveMessagesForGuests { get { return ((_flags1 & Defs.Consts.SF_GST_ONLY) != 0); } }
		public Boolean ExcludeFromDirectory { get { return ((_flags1 & Defs.Consts.SF_NOT_IN_DIR) != 0); } }
		public Boolean GetsCalledWithPublicMessages { get { return ((_flags1 & Defs.Consts.SF_CALL_PUB) != 0); } }
		public Boolean CanLeaveMessagesByExtension { get { return ((_flags1 & Defs.Consts.SF_BY_EXT) != 0); } }
		public Boolean CanRedirectMessages { get { return ((_flags1 & Defs.Consts.SF_REDIRECT) != 0); } }
		public Boolean NoConfirmation { get { return ((_flags1 & Defs.Consts.SF_NO_CONFIRM) != 0); } }
		public Boolean IsRestrictedFromGroupMessaging { get { return ((_flags1 & Defs.Consts.SF_NO_SYS_GRP) != 0); } }
		public Boolean IsAHGotelGuest { get { return ((_flags1 & Defs.Consts.SF_H_GST) != 0); } }
		public Boolean IsASystemManager { get { return ((_flags1 & Defs.Consts.SF_SYS_MGR) != 0); } }
		public Boolean GetsPublicMessages { get { return ((_flags1 & Defs.Consts.SF_GETS_PUB) != 0); } }
		public Boolean GetsCalledWithReceipts { get { return ((_flags1 & Defs.Consts.SF_CALL_RCT) != 0); } }
		public Boolean CannotDialLongDistance { get { return ((_flags1 & Defs.Consts.SF_NO_LONG_DISTANCE) != 0); } }
		public Boolean CanSendRemoteMessages { get { return ((_flags1 & Defs.Consts.SF_REMOTE_MESSAGES) != 0); } }
		public Boolean CanSendUrgentRemoteMessages { get { return ((_flags1 & Defs.Consts.SF_REMOTE_URGENT) != 0); } }							

		/// <summary>
		/// This is the raw second word; HasNoFlags does not look at it, so a user with only Flags2
		/// bits set still reports HasNoFlags as true.
		/// </summary>
		public uint Flags2 { get { return _flags2; } }
		/// <summary>
		/// Flags2 holds the installed keys and fax/e-mail permissions, one bit each, in the same
		/// way as Flags1.
		/// </summary>
		public Boolean FaxMailKeyIsInstalled { get { return ((_flags2 & Defs.Consts.SF2_FAX_MAIL_KEY) != 0); } }
		public Boolean FaxLibraryKeyIsInstalled { get { return ((_flags2 & Defs.Consts.SF2_FAX_LIB_KEY) != 0); } }
		public Boolean ViewFaxKeyIsInstalled { get { return ((_flags2 & Defs.Consts.SF2_VIEW_FAX_KEY) != 0); } }
		public Boolean EmailKeyIsInstalled { get { return ((_flags2 & Defs.Consts.SF2_EMAIL_KEY) != 0); } }
		public Boolean FaxDispatcherIsRunning { get { return ((_flags2 & Defs.Consts.SF2_FAX_RUNNING) != 0); } }
		public Boolean MaySendFaxes { get { return ((_flags2 & Defs.Consts.SF2_MAY_SND_FAX) != 0); } }
		public Boolean MayReceiveFaxes { get { return ((_flags2 & Defs.Consts.SF2_MAY_RCV_FAX) != 0); } }
		public Boolean EmailApiIsAvailable { get { return ((_flags2 & Defs.Consts.SF2_EMAIL_RUNNING) != 0); } }
		public Boolean MaySendEmail { get { return ((_flags2 & Defs.Consts.SF2_MAY_SND_EMAIL) != 0); } }
		public Boolean MayReceiveEmail { get { return ((_flags2 & Defs.Consts.SF2_MAY_RCV_EMAIL) != 0); } }
		public Boolean HasAFaxBox { get { return ((_flags2 & Defs.Consts.SF2_ENT_HAS_PFB) != 0); } }
		public Boolean MayLiveRecord { get { return ((_flags2 & Defs.Consts.SF2_MAY_LIVE_RECORD) != 0); } }							
	
		/// <summary>
		/// This is internal so that only code in the same assembly can reach the owned entity, and
		/// it becomes null after Free.
		/// </summary>
		internal EntityInfo EntityInfo { get { return _entityInfo; } }
		
		/// <summary>
		/// This holds plain values copied from the stream. It is created only by the UserInfo
		/// constructor and never changes after that.
		/// </summary>
		public class EmailUserInfo
		{			
			private static Logger _log = LogManager.GetCurrentClassLogger();
			
			internal EmailUserInfo (RpcBytestream emailUserStream)
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Entry method : UserInfo.EmailUserInfo.EmailUserInfo");
				}
						
				// A null stream is rejected here before any field is read.
				if (emailUserStream == null)
				{
					throw new ArgumentNullException();
				}						

				// Each string is read from a fixed 25-byte field, and the booleans follow as one
				// byte each.
				emailUserStream.Read(out _postOfficeName, 25, true);
				emailUserStream.Read(out _name, 25, true);
				emailUserStream.Read(out _password, 25, true);
				// The six flags must stay in this order. Moving any read shifts every later field,
				// including both flag words in the outer constructor.
				ReadByteIntoBool(emailUserStream, out _usesEmail);
				ReadByteIntoBool(emailUserStream, out _noEmailCount);
				ReadByteIntoBool(emailUserStream, out _forcePassword);
				ReadByteIntoBool(emailUserStream, out _autoforwardVoice);
				ReadByteIntoBool(emailUserStream, out _autoforwardFax);
				ReadByteIntoBool(emailUserStream, out _crossNotify);

				if (_log.IsDebugEnabled)
				{
					_log.Debug("Exit method : UserInfo.EmailUserInfo.EmailUserInfo");
				}	
			}
		
			/// <summary>
			/// Each call consumes exactly one byte from the stream and maps it to a bool.
			/// </summary>
			private void ReadByteIntoBool(RpcBytestream stream, out Boolean booleanValue) 
			{							
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Entry method : UserInfo.EmailUserInfo.ReadByteIntoBool");
				}
						
				if (stream == null)
				{
					throw new ArgumentNullException();
				}
		
				Byte tmp;
				stream.Read (out tmp);
				// Any non-zero byte counts as true, not only 1.
				if (tmp != 0)
				{
					booleanValue = true;
				}
				else
				{
					booleanValue = false;
				}

				if (_log.IsDebugEnabled)
				{
					_log.Debug("Exit method : UserInfo.EmailUserInfo.ReadByteIntoBool");
				}
			}
			
			/// <summary>
			/// These getters return the stored strings and flags as they were read, with no further
			/// checks or conversion.
			/// </summary>
			public string PostOfficeName { get { return _postOfficeName; } }
			public string Name { get { return _name; } }
			public string Password { get { return _password; } }
			public Boolean UsesEmail { get { return _usesEmail; } }			
			public Boolean NoEmailCount { get { return _noEmailCount; } }
			public Boolean ForcePassword { get { return _forcePassword; } }
			public Boolean AutoforwardVoice { get { return _autoforwardVoice; } }
			public Boolean AutoforwardFax { get { return _autoforwardFax; } }
			public Boolean CrossNotify { get { return _crossNotify; } }

			private string _postOfficeName;
			private string _name;
			private string _password;
			private Boolean _usesEmail;
			private Boolean _noEmailCount;
			private Boolean _forcePassword;
			private Boolean _autoforwardVoice;
			private Boolean _autoforwardFax;
			private Boolean _crossNotify;
		}

		/// <summary>
		/// These fields are assigned only in the constructor. Free later sets _entityInfo and
		/// _emailUser back to null.
		/// </summary>
		private EntityInfo _entityInfo = null;		
		private short _archiveDays;
		private short _maxMessageLengthInSeconds;		
		private EmailUserInfo _emailUser = null;
		/// <summary>
		/// Both words are unsigned, so a mask test on the top bit does not change the sign of any
		/// value.
		/// </summary>
		private uint _flags1;
		private uint _flags2;			
	}
}
