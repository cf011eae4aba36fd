/*
 * Holds a directory entity's details as decoded from an RPC stream: fixed-width name, phone,
 * voicemail and personal-ID strings, two object IDs, an 8-byte permanent ID and a status bit mask.
 * Bytes writes the same fields in the same order and widths, so an instance round-trips to the
 * wire format. Kill sends that serialized form, after the session header, to the remote kill
 * procedure. The status properties each test one mask bit from Defs.Consts, so several can be true
 * at once.
 */
using System;
using NLog;
using BELNETIA.Network.Repartee.RPC;
using System.Reflection;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
	public class EntityInfo : SessionObjectBase, IStreamable
	{
		private static Logger _log = LogManager.GetCurrentClassLogger();

		private string _name;
		private string _phone;
		private string _voicemail;
		private string _personalID;
		private ObjectID _objectID;
		private ObjectID _objectIDNetNode;
		private uint _statusFlags;
		/// <summary>
		/// Preallocated to 8 bytes because the stream constructor reads into it by reference, and
		/// the blank constructor leaves it as 8 zero bytes.
		/// </summary>
		private byte[] _permanentID = new byte[8];

		internal EntityInfo(RpcBytestream entityStream, RmiSession session, RpcHelper rpcHelper) : base(session, rpcHelper)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : EntityInfo.EntityInfo");
			}
			
			if (entityStream == null)
				throw new ArgumentNullException();

			// Field order and widths here must match Bytes exactly; a change to one needs the same
			// change to the other.
			entityStream.Read(out _name, 128, true);
			entityStream.Read(out _phone, 64, true);
			entityStream.Read(out _voicemail, 128, true);
			entityStream.Read(out _personalID, 11, true);
			_objectID = new ObjectID(entityStream);
			_objectIDNetNode = new ObjectID(entityStream);
			entityStream.Read(ref _permanentID);
			entityStream.Read(out _statusFlags);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : EntityInfo.EntityInfo");
			}
		}

		/// <summary>
		/// Builds a blank entity with empty strings and default object IDs; status flags stay 0, so
		/// NoStatusFlagsSet is true.
		/// </summary>
		internal EntityInfo(RmiSession session, RpcHelper rpcHelper) : base(session, rpcHelper)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : EntityInfo.EntityInfo");
			}
			
			_name = String.Empty;
			_phone = String.Empty;
			_voicemail = String.Empty;
			_personalID = String.Empty;
			_objectID = new ObjectID();
			_objectIDNetNode = new ObjectID();

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : EntityInfo.EntityInfo");
			}
		}

		protected override void Free(bool disposedByUser)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : EntityInfo.Free");
			}

			// After Free the properties return null, and Bytes can no longer be used because it
			// dereferences the object IDs.
			_name = null;
			_phone = null;
			_voicemail = null;
			_personalID = null;
			_objectID = null;
			_objectIDNetNode = null;
			_permanentID = null;

			base.Free (disposedByUser);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : EntityInfo.Free");
			}
		}

		/// <summary>
		/// The entity's own fields are not changed; a null reply or a nonzero return value both end
		/// in VmException.
		/// </summary>
		public void Kill()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : EntityInfo.Kill");
			}

			RpcBytestream argumentStream = CreateSessionArgsStream();
			argumentStream.Write(this.Bytes);
			RpcBytestream returnStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RmiSesKillEntity, argumentStream);
			if (returnStream != null)
			{
				short returnValue = StreamUtils.GetReturnValueFrom(returnStream);
				if (returnValue != 0)
					returnStream = null;
			}

			if (returnStream == null)
			{
				if (_log.IsWarnEnabled)
				{
					_log.Warn("Error killing entity : " + MethodBase.GetCurrentMethod().Name);
				}
				
				throw new VmException ("Error killing entity");
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : EntityInfo.Kill");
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

		public string PersonalID
		{
			get
			{
				return _personalID;
			}
		}

		public ObjectID ID
		{
			get
			{
				return _objectID;
			}
		}

		public ObjectID NetNodeID
		{
			get
			{
				return _objectIDNetNode;
			}
		}

		public byte[] PermanentID
		{
			get
			{
				return _permanentID;
			}
		}
		
		/// <summary>
		/// True only when the whole mask is zero, including bits that none of the properties below
		/// test.
		/// </summary>
		public bool NoStatusFlagsSet
		{
			get
			{
				return (_statusFlags == 0);
			}
		}

		public bool IsInViewMail
		{
			get
			{
				return ((_statusFlags & Defs.Consts.SS_INVIEWMAIL) != 0);
			}
		}

		public bool IsInRepartee
		{
			get
			{
				return ((_statusFlags & Defs.Consts.SS_INREPARTEE) != 0);
			}
		}

		public bool IsInViewCall
		{
			get
			{
				return ((_statusFlags & Defs.Consts.SS_INVIEWCALL) != 0);
			}
		}

		public bool IsAnOwnedGroup
		{
			get
			{
				return ((_statusFlags & Defs.Consts.SS_OWNEDGROUP) != 0);
			}
		}

		public bool IsAPublicGroup
		{
			get
			{
				return ((_statusFlags & Defs.Consts.SS_PUBLICGROUP) != 0);
			}
		}

		public bool MaySendFaxes
		{
			get
			{
				return ((_statusFlags & Defs.Consts.SS_MAY_SND_FAX) != 0);
			}
		}

		public bool MayReceiveFaxes
		{
			get
			{
				return ((_statusFlags & Defs.Consts.SS_MAY_RCV_FAX) != 0);
			}
		}


		public bool MaySendEmail
		{
			get
			{
				return ((_statusFlags & Defs.Consts.SS_MAY_SND_EMAIL) != 0);
			}
		}
		
		public bool MayReceiveEmail
		{
			get
			{
				return ((_statusFlags & Defs.Consts.SS_MAY_RCV_EMAIL) != 0);
			}
		}

		public bool IsRemote
		{
			get
			{
				return ((_statusFlags & Defs.Consts.SS_ISREMOTE) != 0);
			}
		}

		public bool NodeFailed
		{
			get
			{
				return ((_statusFlags & Defs.Consts.SS_NODEFAILED) != 0);
			}
		}

		public bool NodeUsesPlusNet
		{
			get
			{
				return ((_statusFlags & Defs.Consts.SS_PLUSNET) != 0);
			}
		}

		public bool NodeUsesAmis
		{
			get
			{
				return ((_statusFlags & Defs.Consts.SS_AMIS) != 0);
			}
		}

		public bool IsAHotelGuest
		{
			get
			{
				return ((_statusFlags & Defs.Consts.SS_ISHOTELGUEST) != 0);
			}
		}

		public byte[] Bytes
		{
			get
			{
				RpcBytestream stream = new RpcBytestream();

				stream.Write(_name, 128, true);
				stream.Write(_phone, 64, true);
				stream.Write(_voicemail, 128, true);
				stream.Write(_personalID, 11, true);
				stream.Write(_objectID.Bytes);
				stream.Write(_objectIDNetNode.Bytes);
				stream.Write(_permanentID);
				stream.Write(_statusFlags);

				return stream.Bytes;
			}
		}

		/// <summary>
		/// Serializes the whole entity on every read just to measure it.
		/// </summary>
		internal uint SizeInBytes
		{
			get
			{
				return (uint)(this.Bytes.Length);
			}
		}
	}
}
