using System;

namespace AcdCommon
{
	/// <summary>
	/// A call waiting in an ACD queue, as the abandon manager lists it.
	/// </summary>
	[Serializable()]
	public class QCall
	{
		private int m_callID;
		private CallStates m_state;

		public int CallID
		{
			get { return m_callID; }
			set { m_callID = value; }
		}

		public CallStates CallState
		{
			get { return m_state; }
			set { m_state = value; }
		}
	}
}
