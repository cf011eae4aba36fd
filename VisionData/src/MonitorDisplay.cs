/*
 * Describes one monitor display: login credentials, an optional agent ID, an active flag and two
 * message lists, the inherited Messages and its own Reports. Serialize writes these as a
 * MonitorDisplay element, with DataMessageList and Reports children holding full DisplayMessage
 * content. Deserialize restores the attributes, then routes each DisplayMessage to whichever of
 * the two lists its parent element names. Messages already present are updated by UniqueID rather
 * than duplicated.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Vision.Data
{
	/// <summary>
	/// Represents the information required to operate a monitor display.
	/// </summary>
	[Serializable()]
	public class MonitorDisplay:BaseDisplay
	{
		// Instance variables
		protected MessageList	m_reports;
		protected string		m_pwd;
		/// <summary>
		/// IsExternal depends only on this being non-null; it starts null, so a new display is not
		/// external.
		/// </summary>
		protected string		m_agentID;
		protected string		m_loginID;
		protected bool			m_active;

		/// <summary>
		///  Constructs a MonitorDisplay object.
		/// </summary>
		public MonitorDisplay()
		{
			// Initialize instance variables
			m_reports = new MessageList();
			// Displays start active.
			m_active = true;
			m_pwd = String.Empty;
			m_agentID = null;
			m_loginID = String.Empty;

			// Create array lists if they don't already exist.
			// Derived classes should have already created this list
			// in their constructor.
			if (Messages == null)
			{
				// Messages is inherited; creating it here ensures SerializeMessages and
				// Deserialize always find a list.
				Messages = new MessageList();
			}
		}

		/// <summary>
		/// Gets/sets the login password associated with this display
		/// controller.
		/// </summary>
		public string Password
		{
			get
			{
				return m_pwd;
			}
			set
			{
				m_pwd = value;
			}
		}

		/// <summary>
		/// Gets/sets the agentID associated with this display 
		/// </summary>
		public string AgentID
		{
			get
			{
				return m_agentID;
			}
			set
			{
				m_agentID = value;
			}
		}

		/// <summary>
		/// Gets/sets the loginID associated with this display
		/// controller.
		/// </summary>
		public string LoginID
		{
			get
			{
				return m_loginID;
			}
			set
			{
				m_loginID = value;
			}
		}

		/// <summary>
		/// Gets an indicator as to whether or not the
		/// external license is active.  External licenses
		/// are activated when the loginID and password do not
		/// match any existing user within the Vision user subsystem.
		/// </summary>
		public bool IsExternal
		{
			get
			{
				// Any non-null AgentID counts, even an empty string. Serialize omits an empty
				// AgentID, so a fresh display read back from that output stays non-external.
				return(m_agentID != null);
			}
		}

		/// <summary>
		/// Gets/sets a value indicating if this monitor is active or inactive
		/// Inactive displays cannot view messages
		/// </summary>
		public bool IsActive
		{
			get
			{
				return m_active;
			}
			set
			{
				m_active = value;
			}
		}

		/// <summary>
		/// Gets/sets the list of reports assigned to this panel
		/// 
		/// The reports list is in fact a list of DisplayMessages which
		/// are "report images" or messages which represent a co-relationship
		/// in the Vision Repository that has been rendered to HTML.
		/// </summary>
		public MessageList Reports
		{
			get
			{
				return m_reports;
			}
			set
			{
				m_reports = value;
			}
		}

		/// <summary>
		/// Serializes the MonitorDisplay object using the
		/// passed XmlWriter
		/// </summary>
		/// <param name="writer">The XmlWriter to use in the serialization</param>
		public override void Serialize(XmlWriter writer)
		{
			// Write opening element.
			writer.WriteStartElement("MonitorDisplay");
			writer.WriteAttributeString("Name", Name);
			// AgentID, LoginID and Password are optional attributes, left out when null or empty.
			if(AgentID != null && AgentID.Length > 0) 
				writer.WriteAttributeString("AgentID", AgentID);
			if(LoginID != null && LoginID.Length > 0) 
				writer.WriteAttributeString("LoginID", LoginID);
			if(Password != null && Password.Length > 0) 
				writer.WriteAttributeString("Password", Password);
			
			writer.WriteAttributeString("Active", m_active.ToString());
			writer.WriteAttributeString("UniqueID", UniqueID);
			// m_modTime is inherited; it is written with Convert.ToString and read back with
			// Convert.ToDateTime, both using the current culture.
			writer.WriteAttributeString("Modified", Convert.ToString(m_modTime));

			// Messages are written before Reports. Deserialize tracks the wrapping element, so
			// each list gets back only its own entries.
			SerializeMessages(writer);
			SerializeReports(writer);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes the MonitorDisplay messages to the supplied XmlWriter.
		/// </summary>
		/// <param name="writer">The XmlWriter to use in the serialization.</param>
		public override void SerializeMessages(XmlWriter writer)
		{
			// Write out the currently associated active messages
			if(Messages != null && Messages.Count > 0)
			{
				writer.WriteStartElement("DataMessageList");
				for(int i=0; i<Messages.Count; i++)
				{
					// Cast to a DisplayMessage
					DisplayMessage msg = (DisplayMessage)Messages[i];
					msg.Serialize(writer);
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Serializes any reports.
		/// </summary>
		/// <param name="writer">The XmlWriter to use in the serialization.</param>
		public virtual void SerializeReports(XmlWriter writer)
		{
			// Serialize reports
			if(m_reports != null && m_reports.Count > 0)
			{
				writer.WriteStartElement("Reports");
				for(int i=0; i<m_reports.Count; i++)
				{
					// Cast to a DisplayMessage
					DisplayMessage msg = (DisplayMessage)m_reports[i];
					msg.Serialize(writer);
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Restores all state from the passed XmlReader.
		/// </summary>
		/// <param name="reader">The XmlReader to use in the deserialization.</param>
		/// <param name="owner">The parent VisionData object</param>
		public override void Deserialize(XmlReader reader, VisionData owner)
		{
			string attrib;
			string element = reader.Name;
			int startDepth = reader.Depth;

			attrib = reader.GetAttribute("Name");
			if(attrib != null)
				Name = attrib;

			attrib = reader.GetAttribute("AgentID");
			if(attrib != null)
				AgentID = attrib;

			attrib = reader.GetAttribute("LoginID");
			if(attrib != null)
				LoginID = attrib;

			attrib = reader.GetAttribute("Password");
			if(attrib != null)
				Password = attrib;

			// Active has no guard, so a value other than True or False (in any case) throws
			// FormatException.
			attrib = reader.GetAttribute("Active");
			if(attrib != null)
				IsActive = bool.Parse(attrib);

			attrib = reader.GetAttribute("UniqueID");
			if(attrib != null)
				UniqueID = attrib;

			attrib = reader.GetAttribute("Modified");
			if(attrib != null)
			{
				try
				{
					// A date that cannot be converted is logged, and the previous modification
					// time is kept.
					m_modTime = Convert.ToDateTime(attrib);
				}
				catch(Exception e)
				{
					LogUtil.Log("Unable to parse Modification Time: " + e.Message);
				}
			}

			// An empty element has no children, so step past it to let the caller's loop see the
			// next node, then return.
			if (reader.IsEmptyElement)
			{
				reader.Read();
				return;
			}

			// Currently serializing to Messages or Reports lists?
			MessageList currMessages = null;
		
			// currMessages is set on a DataMessageList or Reports start tag and cleared on its end
			// tag, so a DisplayMessage outside both is ignored.
			while (!(reader.NodeType == XmlNodeType.EndElement &&
				reader.Name.Equals(element)))
			{
				if(!reader.Read())
					return;

				if (reader.Depth < startDepth)
					return;

				if(reader.NodeType == XmlNodeType.Element)
				{
					if (reader.Name.Equals("DataMessageList"))
						currMessages = Messages;
					else if (reader.Name.Equals("Reports"))
						currMessages = Reports;
					else if (reader.Name.Equals("DisplayMessage"))
					{
						// Only deserialize them if we're serializing one or more
						// of the currMessages.
						if(currMessages != null)
						{
							DeserializeMessage(reader, currMessages);
						}
					}
					else if (reader.Depth == startDepth)
					{
						// We have reached an invalid element
						// Just return and be done with things
						return;
					}
				}
				else if(reader.NodeType == XmlNodeType.EndElement)
				{
					if(reader.Name.Equals("DataMessageList"))
						currMessages = null;
					else if(reader.Name.Equals("Reports"))
						currMessages = null;
				}
			}
		}

		/// <summary>
		/// Deserializes a single message.  We feed this version of the
		/// deserialize routine JUST the messages which are currently active
		/// on this panel.
		/// </summary>
		/// <param name="reader">The XmlReader to use in the deserialization.</param>
		/// <param name="pool">The current list of locally active messages</param>
		public override void DeserializeMessage(XmlReader reader, MessageList pool)
		{
			// pool here is the target list, Messages or Reports, not a shared pool. A message with
			// a UniqueID already in the list is updated in place; otherwise a new DisplayMessage
			// with that ID is appended. Either way, the message's own Deserialize then fills it.
			// For example, if Reports holds X and the input has X then Y, X is refreshed and Y
			// appended.
			string attrib = reader.GetAttribute("UniqueID");
			bool NEW_ONE;
			IMessage msg = null;

			NEW_ONE = true;
			for (int i = 0; i < pool.Count; i++)
			{
				msg = pool[i];
				// A missing UniqueID attribute is null and matches nothing, so a new message with
				// a null ID is added.
				if(msg.UniqueID.Equals(attrib))
				{
					NEW_ONE = false;
					break;
				}
			}

			if(NEW_ONE)
			{
				msg = new DisplayMessage();
				msg.UniqueID = attrib;
				pool.Add(msg);
			}
			msg.Deserialize(reader);
		}
	}
}
