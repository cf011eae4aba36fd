using System;

namespace ElriNia
{
	/// <summary>
	/// Base class for a client's event receiver.
	/// It records whether the server has acknowledged
	/// the last data received.
	/// </summary>
	public class EventSink : MarshalByRefObject
	{
		/// <summary>
		/// The server calls Acknowledge through a remoting proxy, so this flag changes on this
		/// instance and not on a copy.
		/// </summary>
		protected bool m_acked;

		/// <summary>
		/// constructor
		/// </summary>
		public EventSink()
		{
			m_acked = false;
		}

		/// <summary>
		/// Indicates if the EventSink has received an acknowledgement.
		/// </summary>
		public bool AckReceived
		{
			get { return m_acked; }
			// Only this setter clears the flag after Acknowledge has set it.
			set { m_acked = value; }
		}

		/// <summary>
		/// Called by the server application back to acknowledge 
		/// the last data received.
		/// </summary>
		public void Acknowledge()
		{
			m_acked = true;
		}
	}
}
