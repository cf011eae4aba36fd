/*
 * Serializable data carried with RTC events: sessions and their member, terminal and calling-party
 * details, file-transfer sessions, and EventArgs wrappers that derive from CtiEventArgs. Each
 * wrapper exposes an EventType. RtcEventArgs takes its type from the constructor, while the
 * message, error and member wrappers each return a fixed DevEventType.
 */
using System;
using TorvoTix.UdpEvent;

namespace ElriNia
{

	[Serializable]
	public class RtcSession
	{
		public int SessionId = 0;
		public string Destination = string.Empty;
		public RtcSessionState State = RtcSessionState.Idle;
		public RtcSessionType SessionType = RtcSessionType.Unknown;
		/// <summary>
		/// Each session starts with its own empty RtcMember, so Member is never null unless a
		/// caller assigns null.
		/// </summary>
		public RtcMember Member = new RtcMember();
	} // class RtcSession
	
	[Serializable]
	public class RtcMember
	{
		public int SessionId = 0;
		public string Name = string.Empty;
		public string Info = string.Empty;
		public RtcMemberState State = RtcMemberState.Idle;
	} // class RtcMember

	[Serializable]
	public class TerminalInfo
	{
		public string Extension = string.Empty;
		public string Nickname = string.Empty;
		public TerminalType TerminalKind = TerminalType.Terminal;
		public string IPAddress = string.Empty;
		public int SignalPort = 0;
		public string MyIPAddress = string.Empty;
		public int MySignalPort = 0;
		/// <summary>
		/// Formats every field on one line, with the ports shown as plain numbers.
		/// </summary>
		public override string ToString()
		{
			return (string.Format(
				"Extension: {0} Nickname: {1} TerminalKind: {2} IP: {3} Signal: {4} MyIP: {5} MySignal {6}",
				Extension, Nickname, TerminalKind, IPAddress, SignalPort, MyIPAddress, MySignalPort));
		} // ToString
	} // class TerminalInfo
	
	[Serializable]
	public class CallingPartyInfo
	{
        public TerminalType TerminalKind = TerminalType.Terminal;
		public string Extension = string.Empty;
		public string Nickname = string.Empty;
		public string Name = string.Empty;
		public string JapanSyllabary = string.Empty;
        public override string ToString()
        {
            return (string.Format("Extension: {0} Nickname: {1} TerminalKind: {2} Name: {3} Japan: {4}",
                Extension, Nickname, TerminalKind, Name, JapanSyllabary));
        } // ToString
	} // class CallingPartyInfo

	[Serializable]
	public class FileSession
	{
		/// <summary>
		/// Static and shared by every FileSession. The constructor increments it before copying it,
		/// so the first session gets id 2, the next gets 3, and so on.
		/// </summary>
		static int nextId = 1;
		public int SessionId = 0;
		public string Source = string.Empty;
		public string Destination = string.Empty;
		/// <summary>
		/// Starts as an empty array rather than null.
		/// </summary>
		public string[] FileNames = new string[0];
		public string TargetPath = string.Empty;
		public string Caption = string.Empty;
		public FileSessionStates State = FileSessionStates.Asking;
		public int SendCount = 0;
		public FileSession()
		{
			nextId++;
			SessionId = nextId;
		}
	}

	[Serializable]
	public class RtcEventArgs : CtiEventArgs
	{
		internal DevEventType m_type;
		public  RtcSession Session;

		public RtcEventArgs( DevEventType type, RtcSession session )
		{ m_type = type; Session = session; }

		public DevEventType EventType { get { return m_type; } }
	}

	[Serializable]
	public class RtcMessageArgs : CtiEventArgs
	{
		public RtcMessageData Data;

		public RtcMessageArgs( RtcMessageData args )
		{ Data = args; }

		public DevEventType EventType { get { return DevEventType.RtcMsg; } }

	}

	[Serializable]
	public class RtcErrorData
	{
		public RtcError Kind;
		public int  ErrorInfo;
		public RtcErrorData( RtcError e, int info )
		{ Kind = e; ErrorInfo = info; }

	}
	[Serializable]
	public class RtcErrorArgs : CtiEventArgs
	{
		public RtcErrorData Data;
		public RtcErrorArgs( RtcErrorData arg )
		{ Data = arg; }

		public DevEventType EventType { get { return DevEventType.RtcError; } }
	}

	[Serializable]
	public class RtcMemberArgs : CtiEventArgs
	{
		public  RtcMember Member;

		public RtcMemberArgs( RtcMember mbr )
		{ Member = mbr; }

		public DevEventType EventType { get { return DevEventType.RtcMember; } }

	}

	/// <summary>
	/// RtcMessageData also derives from CtiEventArgs and reports RtcMsg, the same type as the
	/// RtcMessageArgs that wraps it.
	/// </summary>
	[Serializable]
	public class RtcMessageData : CtiEventArgs
	{
		public RtcSession	Session;
		public string		Message;

		public RtcMessageData( RtcSession sess, string msg )
		{ Session = sess; Message = msg; }

		public DevEventType EventType { get { return DevEventType.RtcMsg; } }

	}

}
