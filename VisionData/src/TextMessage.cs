/*
 * Models a text message with a sender, recipients, timing and an alert tone, and converts it to
 * and from XML. Serialize writes the attributes, an optional Recipients list and the text as CDATA
 * inside Contents. Deserialize reads the same layout and uses DeserializeRecipients for the agent
 * list. Expiry is not stored; it is derived from StartTime whenever Duration is set.
 */
using System;
using System.Globalization;
using System.Xml;

namespace Vision.Data
{
	[Serializable]
	public class TextMessage : IMessage 
	{
		protected const string TYPE_TEXT = "Text";
		protected const string TYPE_QUICK = "Quick";

		/// <summary>
		/// Sentinel expiry used when Duration is zero or negative, so such a message never reaches
		/// its expiry.
		/// </summary>
		static private DateTime FOREVER = new System.DateTime(2525, 12, 31);
	
		protected string m_type;
		protected string m_text;
		protected DateTime m_modTime;
		protected string m_name;
		protected string m_id;

		// message props
		protected string m_from;
		/// <summary>
		/// Expires is computed from this value, but changing it later does not recompute Expires
		/// until Duration is set again.
		/// </summary>
		protected DateTime m_startTime;
		protected int m_duration;
		protected int m_holdTime;
		protected DateTime m_expires;
		protected AgentList m_recips;
		protected bool m_user2user;
		protected string m_tone;

		public TextMessage()
		{
			m_type = TYPE_TEXT;
			m_name = "";
			m_id = Guid.NewGuid().ToString();
			m_modTime = DateTime.Now;
			m_text = null;
			m_from = null;
			m_startTime = DateTime.Now;
			m_duration = 0;
			m_holdTime = 10;
			m_expires = FOREVER;
			m_recips = new AgentList();
			m_tone = "None";
			m_user2user = false;
		}

		public bool User2User
		{
			get { return m_user2user; }
			set { m_user2user = value; }
		}

		public DateTime StartTime
		{
			get { return m_startTime; }
			set { m_startTime = value; }
		}

		public string Tone
		{
			get { return m_tone; }
			set { m_tone = value; }
		}

		/// <summary>
		/// Setting a positive duration in seconds fixes Expires at StartTime plus that span. For
		/// example, 90 seconds becomes 900,000,000 ticks, so a start at 10:00:00 expires at
		/// 10:01:30. Zero or less sets Expires to FOREVER. StartTime must be set before this.
		/// </summary>
		public int Duration
		{
			get { return m_duration; }
			set 
			{ 
				m_duration = value;
				if(m_duration > 0)
				{
					long t = m_duration;
					t *= (long)10000000;	// convert seconds to ticks
					m_expires = new DateTime(m_startTime.Ticks + t);
				}
				else
				{
					m_expires = FOREVER;
				}
			}
		}
		
		public DateTime Expires
		{
			get { return m_expires; }
		}

		public int DisplayTime
		{
			get { return m_holdTime; }
			set { m_holdTime = value; }
		}

		/// <summary>
		/// Never returns null, unlike ToHTML, which returns the raw field.
		/// </summary>
		public string Text
		{
			get 
			{ 
				if(m_text == null)
				{
					return string.Empty;
				}
				return m_text; 
			}
			set { m_text = value; }
		}

		public string From
		{
			get { return m_from; }
			set { m_from = value; }
		}

		public AgentList Recipients
		{
			get { return m_recips; }
			set { m_recips = value; }
		}

		/// <summary>
		/// Reads Agent children until the end tag that matches the element the reader started on.
		/// Each agent with a UniqueID is added to Recipients, agents without one are skipped, and
		/// existing recipients are kept. Serialize writes Recipients only when there is at least
		/// one Agent, so the element it writes always has an end tag.
		/// </summary>
		protected void DeserializeRecipients(XmlReader reader)
		{
			string recipsTag = reader.Name;
			bool moreTags = true;

			while(moreTags) 
			{
				if(!reader.Read()) return;
				if (reader.NodeType == XmlNodeType.Element) 
				{
					if(reader.Name.Equals("Agent")) 
					{
						// Read the name
						string s = null;
						string name = reader.GetAttribute("Name"); 
						
						// Read the unique ID
						s = reader.GetAttribute("UniqueID"); 
						if(s != null) 
						{
							AgentDisplay dispAgent = new AgentDisplay();
							dispAgent.Name = name;
							dispAgent.UniqueID = s;
							m_recips.Add(dispAgent);
						}
					} 
				} 
				else if (reader.NodeType == XmlNodeType.EndElement) 
				{
					// is this the end of our recips?
					if(reader.Name.Equals(recipsTag)) 
					{
						// this is the expected break from the loop
						break;
					}
				} 
			}
		}

		/// <summary>
		/// includeRecips lets a caller leave out the recipient list; the overload without it always
		/// includes the list.
		/// </summary>
		public void Serialize(XmlWriter writer, bool includeRecips)
		{
			// write the root
			writer.WriteStartElement(this.GetType().Name);

			writer.WriteAttributeString("Name", m_name);
			writer.WriteAttributeString("Type", m_type);
			writer.WriteAttributeString("Modified", Convert.ToString(m_modTime));
			writer.WriteAttributeString("UniqueID", m_id);

			writer.WriteAttributeString("Duration", Convert.ToString(m_duration));
			writer.WriteAttributeString("DisplayTime", Convert.ToString(m_holdTime));
			// Uses a 24-hour hour when the current culture has no PM designator and a 12-hour one
			// otherwise, with tt in both cases. The / in both formats stands for the culture's
			// date separator. Deserialize accepts either form under the current culture, so writer
			// and reader need the same culture.
			writer.WriteAttributeString("StartTime", m_startTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator.Length == 0 ? "MM/dd/yyyy HH:mm:ss tt" : "MM/dd/yyyy hh:mm:ss tt"));
			writer.WriteAttributeString("AlertTone", m_tone);

			writer.WriteAttributeString("user2user", Convert.ToString(m_user2user)); 
			
			// From is left out when empty, and Deserialize then keeps its current value.
			if(m_from != null && m_from.Length > 0)
				writer.WriteAttributeString("From", m_from);

			if(includeRecips == true && m_recips != null && m_recips.Count > 0)
			{
				writer.WriteStartElement("Recipients");
				for(int x=0; x< m_recips.Count; x++)
				{
					AgentDisplay a = m_recips[x];
					writer.WriteStartElement("Agent");
					writer.WriteAttributeString("Name", a.Name);
					writer.WriteAttributeString("UniqueID", a.UniqueID);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}

			// serialize the body
			writer.WriteStartElement("Contents");
			writer.WriteCData(m_text);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		#region IMessage Members

		public string Type
		{
			get { return m_type; }
			set { m_type = value; }
		}

		public DateTime Modified
		{
			get { return m_modTime; }
			set { m_modTime = value; }
		}

		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public string UniqueID
		{
			get { return m_id; }
			set { m_id = value; }
		}

		public void Serialize(XmlWriter writer)
		{
			Serialize(writer, true);
		}

		/// <summary>
		/// Treats the first element at or after the reader's position as the message root.
		/// Attributes are read in a fixed order inside one try block, so the first one that fails
		/// to parse is logged and every attribute after it keeps its previous value. For example, a
		/// malformed StartTime leaves Duration, DisplayTime, user2user, AlertTone and From unread.
		/// </summary>
		public void Deserialize(XmlReader reader)
		{
			//
			// Move along to the proper element
			while (reader.NodeType != XmlNodeType.Element) 
			{
				if (!reader.Read()) 
				{
					return;
				}
			}

			string s;
            string rootData = reader.Name;

			if (reader.NodeType == XmlNodeType.Element) 
			{
				// The root XmlNode is at the current position; just a sanity check 
				// to verify that we are in fact reading the right kind of XmlNode:
				m_name = reader.GetAttribute("Name");
				m_type = reader.GetAttribute("Type");
				if(m_type == null)
				{
					m_type = TYPE_TEXT;	
				}
				int rootDepth = reader.Depth;
				try
				{
					// Read the unique ID
					s = reader.GetAttribute("UniqueID");
					if(s != null) 
					{
						m_id = s;
					}
					s = reader.GetAttribute("Modified");
					if(s != null) 
					{
						DateTime.TryParse(s, out m_modTime);
					}
					
					// start time
					s = reader.GetAttribute("StartTime");
					if(s != null) 
					{
						m_startTime = DateTime.ParseExact(s, new string[] { "MM/dd/yyyy hh:mm:ss tt", "MM/dd/yyyy HH:mm:ss tt" }, CultureInfo .CurrentCulture, DateTimeStyles.None);
					}

					// duration and hold time
					s = reader.GetAttribute("Duration");
					if(s != null) 
					{
						// Goes through the property so that Expires is recomputed from the
						// StartTime just read.
						Duration = int.Parse(s);
					}

					s = reader.GetAttribute("DisplayTime");
					if(s != null) 
					{
						m_holdTime = int.Parse(s);
					}

					s = reader.GetAttribute("user2user");
					if(s != null) 
					{
						m_user2user = Boolean.Parse(s);
					}

					s = reader.GetAttribute("AlertTone");
					if(s != null) 
					{
						m_tone = s;
					}

					s = reader.GetAttribute("From");
					if(s != null) 
					{
						m_from = s;
					}
				}
				catch (Exception e)
				{
					LogUtil.Log("TextMessage.Deserialize Exception: " + e.Message);
				}  

				//
				// Loop until we are done
                while (reader.NodeType != XmlNodeType.EndElement || !reader.Name.Equals(rootData))
                {
					if (!reader.Read()) 
					{
						return;
					}

					if (reader.NodeType == XmlNodeType.Element) 
					{
						if (reader.Name.Equals("Contents")) 
						{
							m_text = reader.ReadElementString(); // move to text
                            // After ReadElementString the reader may already be at the root's
                            // level; stopping there keeps the loop from reading past the message.
                            if (reader.Depth == rootDepth)
                            {
                                break;
                            }
						}
						else if(reader.Name.Equals("Recipients")) 
						{
							DeserializeRecipients(reader);
						}
					}
				}
			}
		}

		public string ToHTML()
		{
			return m_text;
		}
		#endregion
	}
}
