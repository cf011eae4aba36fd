/*
 * Holds a display region's list-view flag, black-box flag, color name and transition mode, and
 * writes and reads them as XML on top of BaseDisplay's id, name and messages. Serialize writes one
 * DisplayRegion element with attributes and any messages as children. Deserialize reads those
 * attributes back, then walks the children, passing each DisplayMessage to the base class with the
 * owner's message pool.
 */
using System;

namespace Vision.Data
{
	#region DisplayRegion class
	[Serializable()]
	public class DisplayRegion : BaseDisplay
	{
		internal bool m_listView=false;
		internal bool m_blackBoxes=false;
		/// <summary>
		/// Color name used until another is set or read from XML.
		/// </summary>
		internal string m_backColor="Blue";
		internal TransitionModes m_transition;
		public DisplayRegion() : base()
		{
		}

		public bool IsListView
		{
			get { return m_listView; }
			set { m_listView = value; }
		}

		public bool UseBlackBoxes
		{
			get { return m_blackBoxes; }
			set { m_blackBoxes = value;	}
		}

		public string RegionColor
		{
			get { return m_backColor; }
			set { m_backColor = value; }
		}

		public TransitionModes TransitionEffect
		{
			get{ return m_transition; }
			set{ m_transition = value; }
		}

		public override void Serialize(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("DisplayRegion");
			writer.WriteAttributeString("UniqueID",UniqueID);
			if(Name!=null && Name.Length>0)
				writer.WriteAttributeString("Name",Name);
			writer.WriteAttributeString("DataView", m_listView.ToString());
			writer.WriteAttributeString("BlackBackground", m_blackBoxes.ToString());
			writer.WriteAttributeString("Color",m_backColor);
			// Written as the enum's integer value, which Deserialize casts back.
			writer.WriteAttributeString("Transition",Convert.ToInt32(m_transition).ToString());
			if(Messages.Count>0)
			{
				base.SerializeMessages(writer);
			}
			writer.WriteEndElement();
		}
	
		/// <summary>
		/// Expects the reader on the DisplayRegion start tag. Missing attributes keep current
		/// values; a DataView or BlackBackground value that Boolean.Parse rejects throws, while a
		/// bad Transition is ignored.
		/// </summary>
		public override void Deserialize(System.Xml.XmlReader reader, VisionData owner)
		{
			string name = reader.Name;
			int level = reader.Depth;
			string val;

			val=reader.GetAttribute("Name");
			if(val!=null)
				Name=val;
			val=reader.GetAttribute("UniqueID");
			if(val!=null)
				UniqueID=val;
			val=reader.GetAttribute("DataView");
			if(val!=null)
				m_listView=Boolean.Parse(val);
			val=reader.GetAttribute("BlackBackground");
			if(val!=null)
				m_blackBoxes=Boolean.Parse(val);
			val=reader.GetAttribute("Color");
			if(val!=null)
				m_backColor=val;
			val=reader.GetAttribute("Transition");
			if(val!=null)
			{
				try
				{
					m_transition = (TransitionModes)Int32.Parse(val);
				}
				catch(Exception){}
			}

			// Quick exit if we're at an empty node
			if(reader.IsEmptyElement)
			{
				// For an empty element, moves past it so the caller next sees the following node.
				reader.Read();
				return;
			}
			// Not an empty node, so we need to find the close
			while(reader.NodeType != System.Xml.XmlNodeType.EndElement || !reader.Name.Equals(name))
			{
				// Ends on this region's end tag, or returns early at end of input, when depth
				// drops below the start, or when another element appears at the region's own
				// depth.
				if(!reader.Read())
				{
					return;
				}
				if(reader.Depth<level)
				{
					return;
				}
				else if(reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					if(reader.Name.Equals("DisplayMessage"))
					{
						DeserializeMessage(reader, owner.MessagePool);
					}
					else if(reader.Depth==level)
					{
						return;
					}
				}
			}
		}
	} // end of DisplayRegion
	#endregion
}
