using System;
using System.Collections;

namespace AcdCommon
{
	/// <summary>
	/// A call that came in on a trunk, stamped with the time it was made.
	/// </summary>
	public class AcdCall
	{
		private AcdTrunk m_trunk;
		private DateTime m_createTime;

		public AcdCall(AcdTrunk trunk)
		{
			m_trunk = trunk;
			m_createTime = AcdCommon.Utils.GetNow();
		}

		public virtual DateTime CreateTime
		{
			get { return m_createTime; }
		}
	}

	/// <summary>
	/// The calls at a terminal.
	/// </summary>
	public class AcdCallList : CollectionBase
	{
	}
}
