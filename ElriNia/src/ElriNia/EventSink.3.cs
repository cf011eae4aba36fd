using System;

namespace ElriNia
{
	/// <summary>
	/// The EventSink is what the client creates and passes to the 
	/// server in the Attach command. This attach command simply
	/// passes the receiver object and is not versioned.
	/// When an event needs to be passed to the client the server
	/// attempts to dereference this sink and set it AckReceived field.
	/// </summary>
	public class EventSink : System.MarshalByRefObject
	{
		/////////////////////////////////
		#region CONSTRUCTORS

		public EventSink()
		{
			// Starts out unacknowledged. A sink must be reset to false before each event if it is
			// to be checked again.
			m_acked = false;
		}
	
		#endregion // CONSTRUCTORS
		/////////////////////////////////
		#region PROPERTIES

		public bool AckReceived
		{
			get { return m_acked; }
			set { m_acked = value; }
		}
		#endregion // PROPERTIES
		
		
		/////////////////////////////////
		#region METHODS

		public void Acknowledge()
		{
			m_acked = true;
		}

		#endregion // METHODS

		/////////////////////////////////
		#region MEMBER VARIABLES

		protected bool m_acked;

		#endregion // MEMBER VARIABLES
	}
}
