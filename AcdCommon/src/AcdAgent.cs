/*
 * Holds one agent as a set of plain settable properties and keeps agents in a non-generic list
 * that can be searched by ID.
 */
using System;
using System.Collections;

namespace AcdCommon
{
	/// <summary>
	/// One ACD agent: its IDs, password, group settings and the terminal it is logged in at.
	/// </summary>
	public class AcdAgent
	{
		private string m_id;
		private string m_name;
		private string m_loginID;
		private string m_password;
		private bool m_enabled;
		private bool m_allowMonitor;
		private bool m_supervisor;
		private AcdTerminal m_terminal;
		private GroupDescList m_groups;

		public AcdAgent()
		{
			// The strings start empty rather than null and the group list exists from the start;
			// the booleans start false and CurrentTerminal starts null.
			m_id = string.Empty;
			m_name = string.Empty;
			m_loginID = string.Empty;
			m_password = string.Empty;
			m_groups = new GroupDescList();
		}

		public virtual string ID
		{
			get { return m_id; }
			set { m_id = value; }
		}

		public virtual string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public virtual string LoginID
		{
			get { return m_loginID; }
			set { m_loginID = value; }
		}

		public virtual string Password
		{
			get { return m_password; }
			set { m_password = value; }
		}

		public virtual bool Enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		public virtual bool AllowMonitor
		{
			get { return m_allowMonitor; }
			set { m_allowMonitor = value; }
		}

		public virtual bool CanBeSupervisor
		{
			get { return m_supervisor; }
			set { m_supervisor = value; }
		}

		public virtual AcdTerminal CurrentTerminal
		{
			get { return m_terminal; }
			set { m_terminal = value; }
		}

		/// <summary>
		/// Read-only reference, so callers change an agent's groups by editing this list, never by
		/// replacing it.
		/// </summary>
		public virtual GroupDescList GroupDescriptors
		{
			get { return m_groups; }
		}
	}

	/// <summary>
	/// Collection of AcdAgent objects.
	/// </summary>
	public class AgentList : CollectionBase
	{
		public int Add(AcdAgent agent)
		{
			return List.Add(agent);
		}

		public void Remove(AcdAgent agent)
		{
			List.Remove(agent);
		}

		public AcdAgent this[int index]
		{
			get { return (AcdAgent)List[index]; }
		}

		/// <summary>
		/// Returns the agent with this ID, or null.
		/// </summary>
		public AcdAgent Find(string id)
		{
			// Scans in insertion order and returns the first match, so with duplicate IDs the
			// later agents are never found; the comparison is case-sensitive and throws if a
			// stored agent's ID is null.
			foreach (AcdAgent agent in List)
			{
				if (agent.ID.Equals(id))
					return agent;
			}
			return null;
		}
	}
}
