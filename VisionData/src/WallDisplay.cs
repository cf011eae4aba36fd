/*
 * Holds wall-display settings and the colored text segments shown on a display, with XML
 * persistence for each. ColorSegment is one run of text with a color and an index, and SegmentList
 * writes a series of them and renders them as FONT markup. WallDisplay adds type, address and
 * network settings to its base display and reads its DisplayMessage children into the owner's
 * message pool. WallDisplayList holds displays, finds them by UniqueID and reads them in sequence.
 */
using System.Xml;
using System;
using System.Collections;
using System.Drawing;

namespace Vision.Data
{
	[Serializable]
	public class ColorSegment
	{
		private string m_data;
		private string m_htmlColor;
		private int m_startIdx;

		public ColorSegment() 
		{
		}

		public string ColorChoice
		{
			get { return m_htmlColor; }
			set { m_htmlColor = value; }
		}

		public string Text 
		{
			get { return m_data; }
			set { m_data = value; }
		}

		public int Index 
		{
			get { return m_startIdx; }
			set { m_startIdx = value; }
		}

		/// <summary>
		/// Written as one empty element whose attributes carry all the state, so Deserialize reads
		/// attributes only and never moves the reader.
		/// </summary>
		public void Serialize(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement(this.GetType().Name);
			writer.WriteAttributeString("Color", m_htmlColor);
			writer.WriteAttributeString("Index", Convert.ToString(m_startIdx));
			writer.WriteAttributeString("Text", m_data);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Missing attributes leave current values in place; a non-numeric Index makes
		/// Convert.ToInt32 throw FormatException.
		/// </summary>
		public void Deserialize(System.Xml.XmlReader reader)
		{
			
			string s = reader.GetAttribute("Color");
			if(s != null) 
			{
				m_htmlColor = s;
			}
			s = reader.GetAttribute("Text");
			if(s != null) 
			{
				m_data = s;
			}
			s = reader.GetAttribute("Index");
			if(s != null) 
			{
				m_startIdx = System.Convert.ToInt32(s);
			}
		}
	}

	[Serializable]
	public class SegmentList : CollectionBase 
	{
		public SegmentList() 
		{
		}

		public void Add (ColorSegment segment) 
		{
			List.Add(segment);
		}

		public void Remove (int index) 
		{
			if (index >= Count || index < 0)
			{
				throw(new IndexOutOfRangeException("The supplied index is out of range")); 
			}
			 List.RemoveAt (index);
		}

		public ColorSegment this[ int index ]  
		{
			get  
			{ 
				// Unlike Remove, this does no range check of its own; the underlying list throws
				// ArgumentOutOfRangeException.
				return( (ColorSegment)List[index] ); 
			}
		}

		public void Insert (int index, ColorSegment panel) 
		{
			List.Insert (index, panel);
		}

		public void CopyTo(System.Array array, int index)
		{
			List.CopyTo(array, index);
		}

		public int IndexOf (ColorSegment panel) 
		{
			return List.IndexOf (panel);
		}

		// persistance

		public void Serialize(System.Xml.XmlWriter writer)
		{
			Serialize(writer, this.GetType().Name);
		}

		/// <summary>
		/// elementName lets a caller choose the wrapper name; the other overload uses the class
		/// name, SegmentList.
		/// </summary>
		public void Serialize(System.Xml.XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			for(int x=0; x<Count; x++)
			{
				ColorSegment cs = this[x];
				cs.Serialize(writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Reads ColorSegment children until the list's end tag. Any other element ends the loop
		/// and leaves the reader on that element. An empty list element has no end tag, so reading
		/// stops at once and the reader stays on it.
		/// </summary>
		public void Deserialize(System.Xml.XmlReader reader)
		{
			bool done = false;
			string tag;
            string root = reader.Name;

			if(reader.IsEmptyElement)
				return;

			while(!done && reader.Read())
			{
				if(reader.NodeType == XmlNodeType.Element)
				{
					tag = reader.Name;
					if(tag.Equals("ColorSegment"))
					{
						ColorSegment segment = new ColorSegment();
						segment.Deserialize(reader);
						Add(segment);
					}
					else
					{
						done = true;
					}
				}
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    if (reader.Name.Equals(root))
                    {
                        done = true;
                    }
                }
            }
        }

		/// <summary>
		/// Groups consecutive segments of the same color under one FONT element. A new element
		/// starts, after the previous one is closed, only when a segment's color differs from the
		/// last, so two Red segments A and B give &lt;FONT COLOR="Red"&gt;AB&lt;/FONT&gt;. An empty
		/// list gives an empty string.
		/// </summary>
		public string ToHTML()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			System.IO.StringWriter sw = new System.IO.StringWriter(sb);
			System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(sw);
			string result = "";
			int segIdx;
			string lastColor = "";

			if(Count > 0)
			{
				for(segIdx=0; segIdx< Count; segIdx++)
				{
					ColorSegment tempSeg = this[segIdx];
					if(!lastColor.Equals(tempSeg.ColorChoice))
					{
						if(segIdx > 0)
							writer.WriteEndElement();
						writer.WriteStartElement("FONT");
						writer.WriteAttributeString("COLOR", tempSeg.ColorChoice);
						lastColor = tempSeg.ColorChoice;
					}
					writer.WriteString(tempSeg.Text);
				}
				writer.WriteEndElement();
				writer.Close();
				result = sb.ToString();
			}

			return result;
		}
	}

	
	[Serializable]
	public class WallDisplay : BaseDisplay 
	{
		protected string m_type;
		protected int m_addr;
		protected bool m_LAN;
		protected string m_IPAddr;
		protected bool m_mixed;

		/// <summary>
		/// m_name and m_guid come from BaseDisplay; each display gets a fresh GUID string as its
		/// id.
		/// </summary>
		public WallDisplay() 
		{
			m_name = null;
			m_type = "WD-2-36";
			m_addr = 0;
			m_LAN = false;
			m_IPAddr = null;
			m_mixed = false;
			m_guid = System.Guid.NewGuid().ToString();

		}

		public string Type 
		{
			get { return m_type; }
			set { m_type = value; }
		}

		public int Address 
		{
			get { return m_addr; }
			set { m_addr = value; }
		}

		public bool IsLAN 
		{
			get { return m_LAN; }
			set { m_LAN = value; }
		}

		public string IPAddress 
		{
			get { return m_IPAddr; }
			set { m_IPAddr = value; }
		}

		public bool MixedMode 
		{
			get { return m_mixed; }
			set { m_mixed = value; }
		}

		/// <summary>
		/// Writes the display settings as attributes, with IPAddress only when non-empty, and then
		/// the base class's messages as children of the same element.
		/// </summary>
		public override void Serialize(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement(this.GetType().Name);
			writer.WriteAttributeString("Name", Name);
			writer.WriteAttributeString("Type", m_type);
			writer.WriteAttributeString("Address", Convert.ToString(m_addr));
			writer.WriteAttributeString("IsLAN", Convert.ToString(m_LAN));
			writer.WriteAttributeString("MixedMode", Convert.ToString(m_mixed));
			if(m_IPAddr != null && m_IPAddr.Length > 0)
				writer.WriteAttributeString("IPAddress", m_IPAddr);
			writer.WriteAttributeString("UniqueID", UniqueID);
			SerializeMessages(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Starts on the WallDisplay element and reads its attributes, converting Address and the
		/// booleans with Convert, which throws on malformed text. Unless the element is empty, it
		/// then reads children until its end tag and passes each DisplayMessage to
		/// DeserializeMessage with the owner's MessagePool. owner must therefore be non-null
		/// whenever such children exist.
		/// </summary>
		public override void Deserialize(XmlReader reader, VisionData owner)
		{
			string s;
			string tag = reader.Name;
            int rootDepth = reader.Depth;

			s = reader.GetAttribute("Name");
			if(s != null) 
			{
				Name = s;
			}	
			
			s = reader.GetAttribute("Type");
			if(s != null) 
			{
				Type = s;
				// Type values starting with C215, C4120 or C7120 are rewritten to WD-1-27, WD-2-36
				// and WD-3-36; any other value is kept as read.
				if(s.StartsWith("C215"))
				{
					Type = "WD-1-27";
				}
				else if(s.StartsWith("C4120"))
				{
					Type = "WD-2-36";
				}
				else if(s.StartsWith("C7120"))
				{
					Type = "WD-3-36";
				}
			}

			s = reader.GetAttribute("Address");
			if(s != null) 
			{
				Address = Convert.ToInt32(s);
			}

			s = reader.GetAttribute("IsLAN");
			if(s != null) 
			{ 
				IsLAN = Convert.ToBoolean(s);
			}

			s = reader.GetAttribute("MixedMode");
			if(s != null) 
			{ 
				MixedMode = Convert.ToBoolean(s);
			}

			s = reader.GetAttribute("IPAddress");
			if(s != null) 
			{
				IPAddress = s;
			}

			s = reader.GetAttribute("UniqueID");
			if(s != null) 
			{
				UniqueID = s;
			}

			if(reader.IsEmptyElement)
				return;

			// get the predefined messages for this wall display
			while(reader.NodeType != XmlNodeType.EndElement || !reader.Name.Equals(tag)) 
			{
				if(!reader.Read())
				{
					break;
				}
                // A depth below the root means the reader has left this element, so reading stops.
                if (reader.Depth < rootDepth)
                {
                    break;
                }
                if (reader.NodeType == XmlNodeType.Element) 
				{
					if(reader.Name.Equals("DisplayMessage")) 
					{
						DeserializeMessage(reader, owner.MessagePool);
					}
                    else if (reader.Depth == rootDepth)
                    {
                        break;
                    }
                }
			}
		}
	}

	[Serializable]
	public class WallDisplayList : CollectionBase
	{
		public WallDisplayList()
		{
		}

		public void Add(WallDisplay agent)
		{
			List.Add(agent);
		}

		public void Remove(int index)
		{
			if(index >= Count || index < 0)
			{
				throw(new IndexOutOfRangeException("The supplied index is out of range"));
			}
			List.RemoveAt(index);
		}

		// indexer
		public WallDisplay this[ int index ]  
		{
			get  
			{ 
				// Out-of-range indexes return null instead of throwing, unlike Remove.
				if(index < 0 || index >= List.Count)
				{
					return(null);
				}
				return( (WallDisplay)List[index] ); 
			}
		}

		public void Insert(int index, WallDisplay panel) 
		{
			List.Insert (index, panel);
		}

		public void CopyTo(System.Array array, int index)
		{
			List.CopyTo(array, index);
		}

		public int IndexOf (WallDisplay panel) 
		{
			return List.IndexOf (panel);
		}

		/// <summary>
		/// Searches in order by UniqueID and returns the first match, or null when none matches.
		/// </summary>
		public WallDisplay Find(string id) 
		{
			WallDisplay temp = null;
			WallDisplay returnVal = null;
			for(int i=0; i < List.Count; i++) 
			{
				temp = this[i];
				if(temp.UniqueID.Equals(id)) 
				{
					returnVal = temp;
					break;
				}
			}
			return returnVal;
		}

		public void Serialize(System.Xml.XmlWriter writer)
		{
			Serialize(writer, this.GetType().Name);
		}

		public void Serialize(System.Xml.XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			for(int x=0; x<Count; x++)
			{
				WallDisplay a = this[x];
				a.Serialize(writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Reads WallDisplay children until the list's end tag, or until any other element, which
		/// ends the loop with the reader on it. WallDisplay.Deserialize reads each child through
		/// its own end tag before the next Read. An empty list element returns at once.
		/// </summary>
		public void Deserialize(System.Xml.XmlReader reader, VisionData owner)
		{
			bool done = false;
			string tag;
            string root = reader.Name;

            if (reader.IsEmptyElement)
                return;

            while (!done && reader.Read())
			{
				if(reader.NodeType == XmlNodeType.Element)
				{
					tag = reader.Name;
					if(tag.Equals("WallDisplay"))
					{
						WallDisplay agent = new WallDisplay();
						agent.Deserialize(reader, owner);
						Add(agent);
					}
					else
					{
						done = true;
					}
				}
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    if (reader.Name.Equals(root))
                    {
                        done = true;
                    }
                }
            }
		}
	}
}
