namespace AcdCommon
{
	/// <summary>
	/// Call Appearance Resource of a group: its DN and the lamp that shows it.
	/// </summary>
	public class AcdCAR
	{
		private string m_dn;
		private int m_channel;
		private int m_lamp;

		public AcdCAR()
		{
			m_dn = string.Empty;
			m_channel = -1;
			m_lamp = -1;
		}

		public virtual string DN
		{
			get { return m_dn; }
			set { m_dn = value; }
		}

		public virtual int Channel
		{
			get { return m_channel; }
			set { m_channel = value; }
		}

		public virtual int LampNumber
		{
			get { return m_lamp; }
			set { m_lamp = value; }
		}
	}
}
