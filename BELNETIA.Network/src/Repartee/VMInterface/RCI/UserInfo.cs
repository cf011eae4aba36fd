using System;
using System.Collections.Generic;
using BELNETIA.Network.Common;
using BELNETIA.Network.Repartee.RPC;
using NLog;

namespace BELNETIA.Network.Repartee.VMInterface.RCI
{
	/// <summary>
	/// This class contains all of the RPC network code needed 
	/// to work with the user's info on the remote VM.
	/// </summary>
	/// <remarks>
	/// This class is very small as it merely represents a stream of data being 
	/// sent across from the VM to the client.  As the whole thing is read-only,
	/// it merely stores the info from the stream in its native format for access
	/// by the user.
	/// 
	/// NOTE: unlike most of the other transient stream classes, we are being
	/// a bit more self-sufficient in the typing:  the user stream that comes
	/// from the VM does NOT have the typing information stored in it, and
	/// unless we allow the set operation on the IStreamPacket::TypeInfo to
	/// reset the values of the member fields of this class, we have to be
	/// happy without them.
	/// 
	/// One other thing: the VM does NOT write the pmbs as an array
	/// of fixed size - it actually writes them as one fixed size string.
	/// </remarks>
	internal class UserInfo : Disposable
	{
		private new static Logger _log = LogManager.GetCurrentClassLogger();
		#region Private Members

		/// <summary>
		/// The mailbox list arrives as one 64-character string and is split on space, comma and
		/// semicolon.
		/// </summary>
		private const string _BOXLINK_DEF_SEPS = " ,;";

		/// <summary>Users name.</summary>
		private string _name;

		/// <summary>Users phone.</summary>
		private string _phone;

		private List<string> _pmbs = new List<string>();

		private string _pmbListAsString;
		#endregion

		#region ctor/dtor

		internal UserInfo(RpcBytestream userInfoStream)
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : UserInfo.UserInfo"); }

				// sanity check
			if (userInfoStream == null) { throw new System.ArgumentNullException(); }

				// we rely on the ordering of the fields to extract our
				// private data
			try
			{
				userInfoStream.Read(out _name, 128, true);
				userInfoStream.Read(out _phone, 64, true);
				userInfoStream.Read(out _pmbListAsString, 64, true);
				// Split keeps empty entries, so adjacent separators, for example "1, 2", produce
				// empty strings in Pmbs.
				_pmbs.AddRange(_pmbListAsString.Split(_BOXLINK_DEF_SEPS.ToCharArray()));
			}
			catch(Exception ex)
			{
				// Any read or split failure is wrapped as a VmException, keeping the original as
				// the inner exception.
				throw(new VmException("Error reading user info data", ex));
			}

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : UserInfo.UserInfo"); }
		}

		#endregion ctor/dtor

		#region Dispose & Free

		protected override void Free(bool disposedByUser)
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : UserInfo.Free"); }

				// free our local managed resources - even if just triggered by the finalizer
			_name = null;
			_phone = null;
			// Pmbs returns the list itself, so callers that hold it keep the entries even after
			// Free.
			_pmbs = null;
			_pmbListAsString = null;

				// clean up with our base class instance
			base.Free(disposedByUser);

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : UserInfo.Free"); }
		}

		#endregion Dispose & Free

		#region Properties

		internal string Name
		{
			get { return _name; }
		}

		internal string Phone
		{
			get { return _phone; }
		}

		internal List<string> Pmbs
		{
			get { return _pmbs; }
		}

		internal string PmbListAsString
		{
			get { return _pmbListAsString; }
		}

		#endregion Properties
	}
}
