/*
 * Holds per-agent display data, a typed list of agents, and a small record describing an imported
 * file. AgentDisplay adds name parts, flags and an external ID to BaseDisplay. It writes itself as
 * one AgentDisplay XML element, with DisplayMessage children handled by SerializeMessages and
 * DeserializeMessage. AgentList keeps agents in CollectionBase storage, looks them up by UniqueID
 * or AgentID, and streams them inside a container element. Its Deserialize hands the reader to
 * each AgentDisplay.Deserialize and relies on where that method leaves the reader. ImportFile is a
 * plain holder that gets a fresh GUID per instance.
 */
using System;
using System.Xml;

namespace Vision.Data
{
	#region AgentDisplay Data Object

	/// <summary>
	/// Summary description for AgentDisplay.
	/// </summary>
	[Serializable]
	public class AgentDisplay : BaseDisplay
	{
		#region Protected Members
		/// <summary>
		/// Static, so it switches the ToString format of every AgentDisplay at once.
		/// </summary>
		protected static bool m_firstLast = true;
		protected string m_group;
		protected bool m_client;
		protected bool m_msg;
		protected string m_agentID;
		protected string m_lastName;
		protected bool m_active;
		#endregion


		public static bool FirstLast
		{
			get{ return m_firstLast; }
			set{ m_firstLast = value; }
		}

		#region System Methods
		/// <summary>
		/// With FirstName "Ann" and LastName "Lee" this yields "Ann Lee" when FirstLast is true and
		/// "Lee, Ann" otherwise; an empty part leaves the separator behind, e.g. "Ann ".
		/// </summary>
		public override string ToString()
		{
			string str;
			if(FirstLast)
				str = FirstName + " " + LastName;
			else
				str = LastName + ", " + FirstName;
			return str;
		}
		#endregion

		#region Constructors
		/// <summary>
		/// New agents start active and client-enabled, with messaging off and no group, last name
		/// or AgentID.
		/// </summary>
		public AgentDisplay() : base()
		{
			m_group = null;
			m_client = true;
			m_msg = false;
			m_agentID = null;
			m_lastName = null;
			m_active = true;
		}
		#endregion


		#region Public Properties

		public string FirstName
		{
			get 
			{ 
				if(m_name != null)
					return m_name; 
				return string.Empty;				
			}
			set{ m_name = value; }
		}

		public string LastName
		{
			get 
			{ 
				if(m_lastName != null)
					return m_lastName; 
				return string.Empty;				
			}
			set{ m_lastName = value; }
		}

		public string Group
		{
			get{ return m_group; }
			set{ m_group = value; }
		}

		public bool ClientEnabled
		{
			get{ return m_client; }
			set{ m_client = value; }
		}

		public bool MessageEnabled
		{
			get{ return m_msg; }
			set{ m_msg = value; }
		}

		public string AgentID
		{
			get{ return m_agentID; }
			set{ m_agentID = value; }
		}

		/// <summary>
		/// True for any non-null AgentID, even an empty one.
		/// </summary>
		public bool IsExternal
		{
			get{ return (m_agentID == null) ? false : true; }
		}

		public bool IsActive
		{
			get{ return m_active; }
			set{ m_active = value; }
		}

		#endregion


		#region Public Methods
		/// <summary>
		/// Booleans go out as "True"/"False", which Deserialize reads back; LastName and AgentID
		/// are skipped when empty, and Modified uses the current culture's date format.
		/// </summary>
		public override void Serialize(System.Xml.XmlWriter writer)
		{
		
			writer.WriteStartElement("AgentDisplay");
			writer.WriteAttributeString("Name", Name);

			if(LastName != null && LastName.Length > 0)
				writer.WriteAttributeString("LastName", LastName);

			writer.WriteAttributeString("ClientEnabled", Convert.ToString(m_client));
			writer.WriteAttributeString("MessageEnabled", Convert.ToString(m_msg));
			if(AgentID != null && AgentID.Length > 0)
				writer.WriteAttributeString("AgentID", AgentID);
			writer.WriteAttributeString("Active", m_active.ToString());
			writer.WriteAttributeString("UniqueID", UniqueID);
			writer.WriteAttributeString("Modified", Convert.ToString(m_modTime));
			SerializeMessages(writer);
			writer.WriteEndElement();
		}


		/// <summary>
		/// Absent attributes keep their current values; a malformed boolean throws, while a bad
		/// Modified time is only logged. The reader ends past an empty element, on this element's
		/// end tag, or on a following sibling element, and AgentList.Deserialize relies on that
		/// position.
		/// </summary>
		public override void Deserialize(XmlReader reader, VisionData owner)
		{
            String str;
			string name = reader.Name;
			int depth = reader.Depth;
			str = reader.GetAttribute("Name");

			if(str != null)
				Name = str;
			
			str = reader.GetAttribute("LastName");
			if(str != null)
				LastName = str;

			str = reader.GetAttribute("ClientEnabled");
			if(str != null)
				ClientEnabled = Convert.ToBoolean(str);

			str = reader.GetAttribute("MessageEnabled");
			if(str != null)
				MessageEnabled = Convert.ToBoolean(str);

			str = reader.GetAttribute("AgentID");
			if(str != null)
				AgentID = str;

			str = reader.GetAttribute("UniqueID");
			if(str != null)
				UniqueID = str;

			str = reader.GetAttribute("Active");
			if(str != null)
				IsActive = bool.Parse(str);

			str = reader.GetAttribute("Modified");
			if(str != null)
			{
				try
				{
					m_modTime = Convert.ToDateTime(str);
				}
				catch(Exception ex)
				{
					LogUtil.Log("Unable to parse Modification Time: " + ex.Message);
				}
			}
			
			if(reader.IsEmptyElement)
			{
				reader.Read();
				return;
			}

			while(reader.Read())
			{
				if(reader.Depth < depth)
					break;

				// Deeper unknown elements are skipped; one at the starting depth is a sibling, so
				// the method returns leaving the reader on it.
				if(reader.NodeType == XmlNodeType.Element)
				{
					// If there exists another  DisplayMessage.
					if(reader.Name.Equals("DisplayMessage"))
					{
						// owner must be non-null here, since its MessagePool is read.
						DeserializeMessage(reader, owner.MessagePool);
					}
					else
					{
						// If we moved back up a level, drop back.
						if(reader.Depth == depth)
							return;
						else
							continue;
					}
				}

				if((reader.NodeType == XmlNodeType.EndElement) && reader.Name.Equals(name))
					break;
			}
		}

		#endregion
	}

	#endregion  // AgentDisplay

	#region AgentList Declaration

	/// <summary>
	/// Summary description for AgentList.
	/// </summary>
	[Serializable]
	public class AgentList : System.Collections.CollectionBase
	{
		#region Constructor
		
		public AgentList()
		{
		}

		#endregion


		#region Public Methods

		/// <summary>
		/// Out-of-range indexes give null instead of throwing.
		/// </summary>
		public AgentDisplay this[int index]
		{
			get
			{
				if((index < 0) || (index >= List.Count))
					return null;

				return (AgentDisplay)List[index];                
			}
		}

		public void Add(AgentDisplay agent)
		{
			List.Add((object)agent);
		}

		/// <summary>
		/// Exceptions from the list are swallowed, so removing an absent agent does nothing.
		/// </summary>
		public void Remove(AgentDisplay agent)
		{
			try
			{
				List.Remove((object)agent);
			}
			catch{}
		}

		public void Remove(int index)
		{
			try
			{
				RemoveAt(index);
			}
			catch {}
		}

		public void Insert(int index, AgentDisplay agent)
		{
			List.Insert(index, (object)agent);
		}
	    
		public void CopyTo(Array array, int index)
		{
			List.CopyTo(array, index);
		}

		public int IndexOf(AgentDisplay panel)
		{
			return List.IndexOf((object)panel);
		}

		public AgentDisplay Find(string id)
		{
			AgentDisplay pd = null;
			AgentDisplay rtnVal = null;
			
			for(int i=0;i<List.Count;i++)
			{
				pd = this[i];
				if(pd.UniqueID.Equals(id))
				{
					rtnVal = pd;
					break;
				}
			}

			return rtnVal;
		}

		/// <summary>
		/// Agents without an AgentID are skipped; id must not be null once one with an AgentID is
		/// reached, as id.Equals is called on it.
		/// </summary>
		public AgentDisplay FindByAgentID(string id)
		{
			AgentDisplay pd = null;
			AgentDisplay rtnVal = null;
			
			for(int i=0;i<List.Count;i++)
			{
				pd = this[i];
				if(pd.AgentID != null && id.Equals(pd.AgentID))
				{
					rtnVal = pd;
					break;
				}
			}

			return rtnVal;
		}

		public void Serialize(System.Xml.XmlWriter writer)
		{
			Serialize(writer, this.GetType().Name);
		}

		public void Serialize(System.Xml.XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);

			AgentDisplay agent;
			for(int i=0;i<Count; i++)
			{
				agent = this[i];
				agent.Serialize(writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Stops on the container's end tag or on the first child element not named AgentDisplay,
		/// leaving the reader there. No Read follows an added agent, because the reader may already
		/// rest on the next sibling; if it rests on the agent's own end tag, the else branch steps
		/// past it.
		/// </summary>
		public void Deserialize(System.Xml.XmlReader reader, VisionData owner)
		{
			string name;
			bool done = true;
			string streamName = reader.Name;
			AgentDisplay agent;

			if(reader.IsEmptyElement)
				return;
			done = reader.Read();
			while(done)
			{
				if(reader.NodeType == XmlNodeType.Element)
				{
					name = reader.Name;
					if(name.Equals("AgentDisplay"))
					{
						agent = new AgentDisplay();
						agent.Deserialize(reader, owner);
						Add(agent);
					}
					else
					{
						done = false;
					}
				}
				else if((reader.NodeType == XmlNodeType.EndElement) && reader.Name.Equals(streamName))
				{
					done = false;
				}
				else
				{
					done = reader.Read();
				}
			}
		}
		#endregion
	}

	#endregion

	#region Import/Link File Object

	/// <summary>
	/// Summary description for ImportFile.
	/// </summary>
	[Serializable]
	public class ImportFile
	{
		protected string m_id;
		protected string m_origName;
		protected bool m_changed;
		protected DateTime m_modTime;

		/// <summary>
		/// Every instance gets a fresh GUID string as its id and the current time as its
		/// modification time.
		/// </summary>
		public ImportFile() {
			m_id = Guid.NewGuid().ToString();
			m_origName = string.Empty;
			m_changed = false;
			m_modTime = DateTime.Now;
		}

		public string UniqueID
		{
			get{ return m_id; }
			set{ m_id = value; }
		}

		public string OriginalName
		{
			get{ return m_origName; }
			set{ m_origName = value; }
		}

		public bool Changed
		{
			get{ return m_changed; }
			set{ m_changed = value; }
		}

		public DateTime ModTime
		{
			get{ return m_modTime; }
			set{ m_modTime = value; }
		}
	}

	#endregion
}
