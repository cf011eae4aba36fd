namespace AcdCommon
{
	/// <summary>
	/// The automated attendant: the destination of each menu selection 1 to 9 (index 0 is not
	/// used) and the trunks routed to it.
	/// </summary>
	public class AcdAutoAttendant
	{
		private bool m_directDial;
		private string[] m_destinations;
		private TrunkList m_trunks;

		public AcdAutoAttendant()
		{
			m_destinations = new string[10];
			for (int i = 0; i < m_destinations.Length; i++)
				m_destinations[i] = string.Empty;
			m_trunks = new TrunkList();
		}

		public virtual bool DirectDialEnabled
		{
			get { return m_directDial; }
			set { m_directDial = value; }
		}

		public virtual string[] Destinations
		{
			get { return m_destinations; }
		}

		public virtual TrunkList Trunks
		{
			get { return m_trunks; }
		}
	}
}
