/*
 * Serializable data for an RTC session and its member. Member is created up front, so a new
 * session never starts with a null member.
 */
using System;

namespace ElriNia
{
	[Serializable]
	public class RtcSession
	{
		public int SessionId = 0;
		public RtcSessionState State;
		public RtcSessionType SessionType;
		public string Destination = string.Empty;
		public RtcMember Member = new RtcMember();

		public RtcSession()
		{
		}
	}

	[Serializable]
	public class RtcMember
	{
		public int SessionId = 0;
		public RtcMemberState State;
		public string Name = string.Empty;
		public string Info = string.Empty;

		public RtcMember()
		{
		}
	}
}
