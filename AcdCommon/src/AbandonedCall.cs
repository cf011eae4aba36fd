using System;

namespace AcdCommon
{
	/// <summary>
	/// A call abandoned in a group's queue, and where its callback stands.
	/// </summary>
	[Serializable()]
	public class AbandonedCall
	{
		private int m_callID;
		private int m_groupID;
		private CallbackStates m_callbackStatus;

		public int CallID
		{
			get { return m_callID; }
			set { m_callID = value; }
		}

		public int GroupID
		{
			get { return m_groupID; }
			set { m_groupID = value; }
		}

		public CallbackStates CallbackStatus
		{
			get { return m_callbackStatus; }
			set { m_callbackStatus = value; }
		}
	}
}
