/*
 * Holds a named group of agents and a typed list of groups. A group writes only a reference for
 * each member, an Agent element carrying Name and UniqueID. On reading, it resolves those
 * references against the owner's shared agent list, creating and registering any agents it cannot
 * find and stamping each with the group's UniqueID. GroupList streams groups inside a container
 * element and finds them by UniqueID.
 */
using System;
using System.Collections.Specialized;
using System.Xml;

namespace Vision.Data
{
	/// <summary>
	/// Summary description for GroupDisplay.
	/// </summary>
	[Serializable]
	public class GroupDisplay : BaseDisplay
	{
		#region Protected Members

		/// <summary>
		/// Left out of runtime binary serialization; the XML form stores only references to these
		/// agents.
		/// </summary>
		[NonSerialized]
		protected AgentList m_agents;

		protected StringCollection m_agentIDs;
		#endregion

		#region Constructors
		public GroupDisplay() : base()
		{
			m_agents = new AgentList();
			m_agentIDs = new StringCollection();
		}
		#endregion


		#region Public Properties

		public AgentList Agents
		{
			get{ return m_agents; }
			set{ m_agents = value; }
		}

		public StringCollection AgentIDList
		{
			get{ return m_agentIDs; }
			set{ m_agentIDs = value; }
		}

		#endregion
	
		#region Public Methods

		public override void Serialize(System.Xml.XmlWriter writer)
		{
			// The element name is the runtime type name, and GroupList.Deserialize only recognizes
			// "GroupDisplay".
			writer.WriteStartElement(this.GetType().Name);
			writer.WriteAttributeString("Name", Name);
			writer.WriteAttributeString("UniqueID", UniqueID);

			for(int i=0; i < m_agents.Count; i++)
			{
				AgentDisplay display = m_agents[i];
				writer.WriteStartElement("Agent");
				writer.WriteAttributeString("Name", display.Name);
				writer.WriteAttributeString("UniqueID", display.UniqueID);
				writer.WriteEndElement();
			}

			SerializeMessages(writer);
			writer.WriteEndElement();
		}


		/// <summary>
		/// The group's UniqueID is read before the children because each resolved agent's Group is
		/// set from it; an agent listed in several groups ends up with the id of the last one read.
		/// </summary>
		public override void Deserialize(XmlReader reader, VisionData owner)
		{
			string str, name;
			int depth, i;
			AgentDisplay agent;
			bool found;

			name = reader.Name;
			depth = reader.Depth;
			str = reader.GetAttribute("Name");
			if(str != null)
				Name = str;

			str = reader.GetAttribute("UniqueID");
			if(str != null)
				UniqueID = str;

			// An empty element returns without moving the reader; GroupList's loop reads on at its
			// next pass.
			if(reader.IsEmptyElement)
				return;

			while(reader.Read())
			{
				if(reader.Depth < depth)
					break;

				if(reader.NodeType == XmlNodeType.Element)
				{
					// If there exists another Agent, we add it to our member collection
					// and try and find it in the stored collection.
					if(reader.Name.Equals("Agent"))
					{
						str = reader.GetAttribute("UniqueID");
						// Without an owner, each reference becomes a new placeholder agent
						// carrying only its id and name.
						if(owner == null)
						{
							agent = new AgentDisplay();
							agent.UniqueID = str;
							str = reader.GetAttribute("Name");
							agent.Name = str;
							m_agents.Add(agent);
							agent.Group = UniqueID;
						}
						else
						{
							// found stays true while no agent in owner.Agents has the referenced
							// UniqueID; a match reuses that shared instance.
							found = true;
							
							for(i=0; i < owner.Agents.Count; i++)
							{
								agent = owner.Agents[i];
								if(agent.UniqueID.Equals(str))
								{
									m_agents.Add(agent);
									agent.Group = UniqueID;
									found = false;
									break;
								}
							}

							// Add the non-existent Agents.
							if(found)
							{
								// Unmatched references are added to owner.Agents as well, so later
								// groups naming the same id reuse this agent.
								agent = new AgentDisplay();
								agent.UniqueID = str;
								str = reader.GetAttribute("Name");
								agent.Name = str;
								agent.Group = UniqueID;
								m_agents.Add(agent);
								owner.Agents.Add(agent);
							}
						}
					}
					
					// If there exists another  DisplayMessage.
					else if(reader.Name.Equals("DisplayMessage"))
					{
						// With no owner, the message pool passed on is null.
						DeserializeMessage(reader, owner == null ? null : owner.MessagePool);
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

	#region Group List Declaration

	/// <summary>
	/// Summary description for GroupList.
	/// </summary>
	[Serializable]
	public class GroupList : System.Collections.CollectionBase
	{
		#region Constructor
		
		public GroupList()
		{
		}

		#endregion

		#region Public Methods

		public void Add(GroupDisplay group)
		{
			List.Add((object)group);
		}

		public void Remove(int index)
		{
			// Check to see if there is an item at the supplied index.
			if (index > Count - 1 || index < 0)
				throw new System.IndexOutOfRangeException("The supplied index is out of range");
			else
				// Remove the item at the supplied index.
				List.RemoveAt(index);
		}

		//Public Default Property Item
		public GroupDisplay this[int index]
		{
			get
			{
				if((index < 0) || (index >= List.Count))
					return null;

				return (GroupDisplay)List[index];                
			}
		}

		public void Insert(int index, GroupDisplay group)
		{
			List.Insert(index, (object)group);
		}
	    
		public void CopyTo(Array array, int index)
		{
			List.CopyTo(array, index);
		}

		public int IndexOf(GroupDisplay group)
		{
			return List.IndexOf((object)group);
		}

		/// <summary>
		/// Returns the first group whose UniqueID equals id, or null after a full pass with no
		/// match.
		/// </summary>
		public GroupDisplay Find(string id)
		{
			GroupDisplay group = null;
			for(int i=0;i<List.Count;i++)
			{
				group = this[i];
				if(group.UniqueID.Equals(id))
					break;
				else
					group = null;
			}
			return group;
		}

		public void Serialize(System.Xml.XmlWriter writer)
		{
			Serialize(writer, this.GetType().Name);
		}

		public void Serialize(System.Xml.XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);

			GroupDisplay group;
			for(int i=0;i<Count; i++)
			{
				group = this[i];
				group.Serialize(writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// The reader is advanced before each check, so the container start tag is skipped. Reading
		/// stops at the container's end tag or at a child element not named GroupDisplay.
		/// </summary>
		public void Deserialize(System.Xml.XmlReader reader, VisionData owner)
		{
			string name;
			bool done = true;
			string streamName = reader.Name;
			GroupDisplay group;

			while(done && reader.Read())
			{
				if(reader.NodeType == XmlNodeType.Element)
				{
					name = reader.Name;
					if(name.Equals("GroupDisplay"))
					{
						group = new GroupDisplay();
						group.Deserialize(reader, owner);
						Add(group);
					}
					else
					{
						done = false;
					}
				}
				if((reader.NodeType == XmlNodeType.EndElement) && reader.Name.Equals(streamName))
					done = false;
			}

		}
		
		#endregion
	}
	#endregion
}
