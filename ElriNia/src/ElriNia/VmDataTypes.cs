/*
 * Serializable carriers for voicemail data: recording results, message details, mailbox lists,
 * message counts, request results and greeting requests. They are plain public-field classes; only
 * VmRecordingArgs and VmMessageInfo have logic, building a one-line text form that leaves out
 * empty optional fields. VmEventArgs wraps any of these as an untyped Args value tagged with a
 * DevEventType, so a handler picks the cast from EventType.
 */
using System;
using System.Text;

namespace ElriNia
{
	/// <summary>
	/// Summary description for VmDataTypes.
	/// </summary>
	#region VmRecordingArgs

	[Serializable]
	public class VmRecordingArgs
	{
		public VmRecordingStatus Status;
		public string Mailbox;
		public int MessageNumber;
		public DateTime RecordingDate;
		public string Information;

		public override string ToString()
		{
			// Labels are written as they stand, e.g. mailbox "200" and message 4 give
			// "MB=200;MsgNo=4;Statue=" plus the status, then ";Date" directly followed by the
			// date. Info is added only when non-empty, with no separator before it. Any exception
			// is swallowed and the partial text returned.
			StringBuilder sb = new StringBuilder();
			try
			{
				sb.Append("MB=");
				sb.Append(this.Mailbox);
				sb.Append(";MsgNo=");
				sb.Append(this.MessageNumber);
				sb.Append(";Statue=");
				sb.Append(this.Status);
				sb.Append(";Date");
				sb.Append(this.RecordingDate.ToString());
				if(this.Information!=null && this.Information.Length>0)
				{
					sb.Append("Info=");
					sb.Append(this.Information);
				}
				
			}
			catch{}
			return sb.ToString();
		}
	}
	#endregion

	#region VmMessageArgs

	[Serializable]
	public class VmMessageInfo
	{
		public int MessageNo;
		public DateTime MessageTime;
		public bool IsUnread;
		public bool IsOpen;
		public bool IsArchived;
		public bool IsUrgent;
		public string CallerName;
		public string CallerID;
		public int Length;

		public DateTime OriginTime;
		public string OriginCallerName;
		public string OriginCallerID;
		public int OriginLength;
		
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			// Set by a positive OriginLength or a non-empty OriginCallerID, not by
			// OriginCallerName alone. E.g. OriginLength 0, empty OriginCallerID and
			// OriginCallerName "Bo" print ";OriginalName=Bo" with no OriginalTime.
			bool hasOrigin = false;
			try
			{
				// Unread messages are prefixed "[new]" before any other field.
				if(IsUnread)
				{
					sb.Append("[new]");
				}
				sb.Append("MsgNo=");
				sb.Append(this.MessageNo);
				sb.Append(";Date");
				sb.Append(this.MessageTime.ToString());
				sb.Append(";Length=");
				sb.Append(this.Length);
				
				if(this.CallerID != null && this.CallerID.Length>0)
				{
					sb.Append(";CLID=");
					sb.Append(this.CallerID);
				}

				if(this.CallerName !=null && this.CallerName.Length >0)
				{
					sb.Append(";CallerName=");
					sb.Append(this.CallerName);
				}
				
				if(this.OriginLength >0)
				{
					sb.Append(";OriginalLength=");
					sb.Append(this.OriginLength);
					hasOrigin = true;
				}
				
				if(this.OriginCallerID != null && this.OriginCallerID.Length >0)
				{
					sb.Append(";OriginalID=");
					sb.Append(this.OriginCallerID);
					hasOrigin = true;
				}
				
				if(this.OriginCallerName !=null && this.OriginCallerName.Length >0)
				{
					sb.Append(";OriginalName=");
					sb.Append(this.OriginCallerName);
				}
				if(hasOrigin)
				{
					sb.Append(";OriginalTime=");
					sb.Append(this.OriginTime.ToString());
				}
			}
			catch{}
			return sb.ToString();
		}
	}
	#endregion

	#region VmMessageArgs

	[Serializable]
	public class VmMessageArgs
	{
		/// <summary>
		/// Nothing here ties MsgCount to Messages.Length; the two are set independently, as are
		/// Count and BoxInfo below.
		/// </summary>
		public int MsgCount;
		public VmMessageInfo[] Messages;
	}
	#endregion

	#region VmBoxArgs

	[Serializable]
	public class VmBoxInfo
	{
		public string MailBox;
		public int Information;
	}
	
	[Serializable]
	public class VmBoxArgs
	{
		public int Count;
		public VmBoxInfo[] BoxInfo;
	}
	#endregion

	#region VmMessageCountArgs

	[Serializable]
	public class VmMessageCountArgs
	{
		public int Count;
		public int ArchiveCount;
		public int UrgentCount;
		public int OpenCount;
		public VmRecordingMask Recordings; 
		public bool InUse;
		public int ActiveGreeting;
	}
	#endregion

	#region VmResultArgs
	[Serializable]
	public class VmResultArgs
	{
		public int RequestId;
		public int Result;
	}
	#endregion
	
	#region VmGreetingList

	[Serializable]
	public class VmGreetingArgs
	{
		public string Extension;
		public string Mailbox; 
		public string Password; 
		public int GreetingNumber; 
		public string ID;
	}
	#endregion
	

	#region VMEventArgs

	[Serializable]
	public class VmEventArgs : CtiEventArgs
	{
		public object Args;
		/// <summary>
		/// Set only by the constructor and exposed read-only through EventType, while Args stays
		/// publicly writable.
		/// </summary>
		private DevEventType m_type; 

		public VmEventArgs (DevEventType type, object args)
		{
			m_type = type;
			this.Args = args;
		}
		public DevEventType EventType
		{
			get{return m_type;}
		}
	}
	#endregion
}
