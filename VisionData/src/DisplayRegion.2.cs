/*
 * Holds the display settings of one screen region and a typed list of regions, both stored as XML.
 * DisplayRegion writes its flags, color name and transition mode as attributes of a DisplayRegion
 * element. It adds DisplayMessage children through the BaseDisplay helpers only when it has
 * messages. RegionList wraps the regions in a container element. On reading, it creates a
 * DisplayRegion for each child of that name and lets that region consume its own element.
 */
using System;
using System.Data;
using System.Drawing;
using System.Xml;

namespace Vision.Data
{
	#region Region Display Data Object

	/// <summary>
	/// Summary description for DisplayRegion.
	/// </summary>
	[Serializable]
	public class DisplayRegion : BaseDisplay
	{
		#region Private Members
		internal bool				m_listView;
		internal bool				m_blackBoxes;
		/// <summary>
		/// The color is kept as a name string and round-trips unchanged; new regions start as
		/// "Blue", with both flags false and the transition at its enum's default value.
		/// </summary>
		internal string				m_backColor = "Blue";
		internal TransitionModes	m_transition;
		#endregion


		#region Constructors
		public DisplayRegion() : base()
		{
		}
		#endregion


		#region Public Properties

		public bool IsListView
		{
			get{ return m_listView; }
			set{ m_listView = value; }
		}

		public bool UseBlackBoxes
		{
			get{ return m_blackBoxes; }
			set{ m_blackBoxes = value; }
		}

		public string RegionColor
		{
			get{ return m_backColor; }
			set{ m_backColor = value; }
		}
		
		public TransitionModes TransitionEffect
		{
			get{ return m_transition; }
			set{ m_transition = value; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Name is omitted when empty, and the transition is written as its integer value, e.g. a
		/// mode with value 2 becomes "2".
		/// </summary>
		public override void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement("DisplayRegion");
			writer.WriteAttributeString("UniqueID", UniqueID);

			if(Name != null && Name.Length > 0)
				writer.WriteAttributeString("Name", Name);

			writer.WriteAttributeString("DataView", m_listView.ToString());
			writer.WriteAttributeString("BlackBackground", m_blackBoxes.ToString());
			writer.WriteAttributeString("Color", m_backColor);
			writer.WriteAttributeString("Transition", Convert.ToInt32(m_transition).ToString());

			if(Messages.Count > 0)
				base.SerializeMessages(writer);

			writer.WriteEndElement();
		}


		/// <summary>
		/// Attribute names differ from the property names: DataView sets IsListView and
		/// BlackBackground sets UseBlackBoxes, and a non-boolean value there makes bool.Parse
		/// throw. Child handling and the reader's final position follow the same pattern as
		/// AgentDisplay.Deserialize.
		/// </summary>
		public override void Deserialize(XmlReader reader, VisionData owner)
		{
			string str;
			string name = reader.Name;
			int depth = reader.Depth;
			
			str = reader.GetAttribute("Name");
			if(str != null)
				Name = str;

			str = reader.GetAttribute("UniqueID");
			if(str != null)
				UniqueID = str;

			str = reader.GetAttribute("DataView");
			if(str != null)
				m_listView = bool.Parse(str);

			str = reader.GetAttribute("BlackBackground");
			if(str != null)
				m_blackBoxes = bool.Parse(str);

			str = reader.GetAttribute("Color");
			if(str != null)
				m_backColor = str;

			str = reader.GetAttribute("Transition");
			if(str != null)
			{
				try
				{
					// A non-numeric value is ignored and the previous mode kept; a number with no
					// named member is still cast, as C# allows.
					m_transition = (TransitionModes)int.Parse(str);
				}
				catch {}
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

				if(reader.NodeType == XmlNodeType.Element)
				{
					// If there exists another  DisplayMessage.
					if(reader.Name.Equals("DisplayMessage"))
					{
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

	#endregion  // DisplayRegion Class

	#region Region List Declaration

	/// <summary>
	/// Summary description for RegionList.
	/// </summary>
	[Serializable]
	public class RegionList : System.Collections.CollectionBase
	{
		#region Constructor
		
		public RegionList()
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns null for an out-of-range index instead of throwing.
		/// </summary>
		public DisplayRegion this[int index]
		{
			get
			{
				if((index < 0) || (index >= List.Count))
					return null;

				return (DisplayRegion)List[index];                
			}
		}

		public void Add(DisplayRegion dispRegion)
		{
			List.Add((object)dispRegion);
		}

		public void Remove(DisplayRegion dispRegion)
		{
			try
			{
				List.Remove((object)dispRegion);
			}
			catch {}
		}

		public void Remove(int index)
		{
			try
			{
				RemoveAt(index);
			}
			catch {}
		}

		public void Insert(int index, DisplayRegion dispRegion)
		{
			List.Insert(index, (object)dispRegion);
		}
	    
		public void CopyTo(Array array, int index)
		{
			List.CopyTo(array, index);
		}

		public int IndexOf(DisplayRegion dispRegion)
		{
			return List.IndexOf((object)dispRegion);
		}

		public void Serialize(System.Xml.XmlWriter writer)
		{
			Serialize(writer, this.GetType().Name);
		}

		public void Serialize(System.Xml.XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);

			DisplayRegion region;
			for(int i=0; i < Count; i++)
			{
				region = this[i];
				region.Serialize(writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Reads from the container start tag until its end tag or a child element with another
		/// name, leaving the reader on that node. As in AgentList, no extra Read follows a region,
		/// because the reader may already sit on the next sibling.
		/// </summary>
		public void Deserialize(System.Xml.XmlReader reader, VisionData owner)
		{
			string name;
			bool done;
			string streamName = reader.Name;
			DisplayRegion region;

			done = reader.Read();
			while(done)
			{
				if(reader.NodeType == XmlNodeType.Element)
				{
					name = reader.Name;
					if(name.Equals("DisplayRegion"))
					{
						region = new DisplayRegion();
						region.Deserialize(reader, owner);
						Add(region);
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
}
