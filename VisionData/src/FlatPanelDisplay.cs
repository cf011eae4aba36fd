/*
 * Holds the settings of one flat panel display and writes and reads them as a FlatPanelDisplay XML
 * element. The settings are window and audio device numbers, screen shape, server or client
 * placement, three title slots, title colours and a ticker of messages. Serialize writes the
 * scalar settings as attributes. It then writes a child element for each title whose Type is not
 * None, a TextMessageList of ticker references and the inherited message list. Deserialize walks
 * the same layout. It resolves ticker references through DeserializeTicker and loose
 * DisplayMessage elements through the inherited DeserializeMessage, both against the owner's
 * MessagePool, so ticker entries can end up as the very objects held in that pool.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace Vision.Data
{
	/// <summary>
	/// Represents the information required to operate a flat panel display.
	/// </summary>
	[Serializable()]
	public class FlatPanelDisplay:BaseDisplay
	{
		// Const display types
		public const string NORMAL_SCREEN = "Normal";
		public const string WIDE_SCREEN = "Wide Screen";

		// Instance variables
		protected bool m_wide;
		/// <summary>
		/// Written as the DisplayNumber attribute; starts at 0, as does the audio device number
		/// below.
		/// </summary>
		protected int m_dispID;
		protected int m_audioID;
		/// <summary>
		/// Starts true in the constructor, so a new display runs at the server unless told
		/// otherwise.
		/// </summary>
		protected bool m_runAtServer; 
		/// <summary>
		/// Each title slot starts as a TitleDescriptor of type None, so Serialize writes no element
		/// for it until a type is set.
		/// </summary>
		protected TitleDescriptor m_left;
		protected TitleDescriptor m_right;
		protected TitleDescriptor m_center;
		protected string m_titleForeColor;
		protected string m_titleBackground;
		/// <summary>
		/// After Deserialize these entries may be the same objects as those in the owner's
		/// MessagePool; Serialize writes them only as references.
		/// </summary>
		protected MessageList m_tickerMsgs;
		/// <summary>
		/// Starts at 2 and round-trips as the TickerSpeed attribute.
		/// </summary>
		protected int m_tickerSpeed;
		protected string m_location;

		/// <summary>
		///  Constructs a FlatPanelDisplay object.
		/// </summary>
		public FlatPanelDisplay()
		{
			// Initialize instance variables
			m_wide = false;
			// Every reference field gets an object or an empty string, because Serialize reads
			// Count, Type and the string fields without null checks.
			m_dispID = 0;
			m_audioID = 0;
			m_runAtServer = true;
			m_location = String.Empty;
			m_left = new TitleDescriptor();
			m_right = new TitleDescriptor();
			m_center = new TitleDescriptor();
			m_titleForeColor = String.Empty;
			m_titleBackground = String.Empty;
			m_tickerMsgs = new MessageList();
			m_tickerSpeed = 2;
		}

		/// <summary>
		/// Gets/sets the initial ticker scroll speed
		/// </summary>
		public int TickerSpeed
		{
			get
			{
				return m_tickerSpeed;
			}
			set
			{
				m_tickerSpeed = value;
			}
		}

		/// <summary>
		/// Gets/sets whether or not this display is a
		/// wide screen display.
		/// </summary>
		public bool WideScreen
		{
			get
			{
				return m_wide;
			}
			set
			{
				m_wide = value;
			}
		}

		/// <summary>
		/// Gets/sets the number of the Window associated with
		/// this display.
		/// </summary>
		public int DisplayNumber
		{
			get
			{
				return m_dispID;
			}
			set
			{
				m_dispID = value;
			}
		}

		/// <summary>
		/// Gets/sets the number of the waveOut device associated
		/// with this display.
		/// </summary>
		public int AudioDeviceNumber
		{
			get
			{
				return m_audioID;
			}
			set
			{
				m_audioID = value;
			}
		}

		/// <summary>
		/// Gets/sets whether or not this display is to be run 
		/// on the server, or on a separate client machine.
		/// </summary>
		public bool RunAtServer
		{
			get
			{
				return m_runAtServer;
			}
			set
			{
				m_runAtServer = value;
			}
		}

		/// <summary>
		/// Gets/sets the physical location of this flat panel display,
		/// for informational purposes only.
		/// </summary>
		public string Location
		{
			get
			{
				return m_location;
			}
			// Serialize writes Location only when it is non-null and non-empty, so null and ""
			// both leave the attribute out.
			set
			{
				m_location = value;
			}
		}

		/// <summary>
		/// Gets/sets the TitleDescriptor for the LeftTitle
		/// </summary>
		public TitleDescriptor LeftTitle
		{
			get
			{
				return m_left;
			}
			// Serialize and Deserialize read this descriptor's Type with no null check, so a
			// replacement must be non-null; the same holds for the other two title slots.
			set
			{
				m_left = value;
			}
		}

		/// <summary>
		/// Gets/sets the TitleDescriptor for the RightTitle
		/// </summary>
		public TitleDescriptor RightTitle
		{
			get
			{
				return m_right;
			}
			set
			{
				m_right = value;
			}
		}

		/// <summary>
		/// Gets/sets the TitleDescriptor for the CenterTitle
		/// </summary>
		public TitleDescriptor CenterTitle
		{
			get
			{
				return m_center;
			}
			set
			{
				m_center = value;
			}
		}

		/// <summary>
		/// Gets/sets the color of the title bar fore color
		/// </summary>
		public string TitleForeColor
		{
			get
			{
				return m_titleForeColor;
			}
			set
			{
				m_titleForeColor = value;
			}
		}

		/// <summary>
		/// Gets/sets the color of the title bar background
		/// </summary>
		public string TitleBackground
		{
			get
			{
				return m_titleBackground;
			}
			set
			{
				m_titleBackground = value;
			}
		}

		/// <summary>
		/// Gets/sets the list of ticker messages for this panel
		/// </summary>
		public MessageList TickerMessages
		{
			get
			{
				return m_tickerMsgs;
			}
			// Serialize reads Count and DeserializeTicker appends to this list, so it must not be
			// set to null.
			set
			{
				m_tickerMsgs = value;
			}
		}

		/// <summary>
		/// Serializes the FlatPanelDisplay object using the
		/// passed XmlWriter
		/// </summary>
		/// <param name="writer">The XmlWriter to use in the serialization</param>
		public override void Serialize(XmlWriter writer)
		{
			// Write opening element.
			writer.WriteStartElement("FlatPanelDisplay");
			// Name and UniqueID come from the base display and are always written, even when
			// empty.
			writer.WriteAttributeString("Name", Name);
			writer.WriteAttributeString("UniqueID", UniqueID);
			
			// Write optional attributes
			if(m_location != null && m_location.Length > 0) 
				writer.WriteAttributeString("Location", m_location);

			// Write required attributes
			writer.WriteAttributeString("DisplayNumber", m_dispID.ToString());
			// Numbers and booleans are written with ToString; Deserialize reads them back with
			// int.Parse and bool.Parse, so WideScreen round-trips as "True" or "False".
			writer.WriteAttributeString("AudioDevice", m_audioID.ToString());
			writer.WriteAttributeString("WideScreen", m_wide.ToString());
			writer.WriteAttributeString("RunAtServer", m_runAtServer.ToString());
			// Colour strings are stored as given; this class does not interpret them.
			writer.WriteAttributeString("TitleForeColor", m_titleForeColor);
			writer.WriteAttributeString("TitleBackground", m_titleBackground);
			writer.WriteAttributeString("TickerSpeed", m_tickerSpeed.ToString());

			// If we didn't likely create this object, it may not
			// contain any of these members.  Don't serialize them
			// so they don't create default titles.
			if(m_left.Type != TitleTypes.None)
			{
				// A Time title writes only its Type and a Text title adds Text. An Image title
				// adds the image's UniqueID and OriginalName plus the descriptor's ModifiedTime,
				// and only when an ImportFile is attached.
				writer.WriteStartElement("LeftTitle");
				writer.WriteAttributeString("Type", m_left.Type.ToString());
				if(m_left.Type == TitleTypes.Text)
				{
					writer.WriteAttributeString("Text", m_left.Text);
				}
				else if(m_left.Type == TitleTypes.Image)
				{
					// Revised in version 1.1
					// Serialize an attribute embedded inside the object 
					// itself.
					if(m_left.Image != null)
					{
						writer.WriteAttributeString("UniqueID", m_left.Image.UniqueID);
						writer.WriteAttributeString("OriginalName", m_left.Image.OriginalName);
						// ModifiedTime belongs to the descriptor, not the ImportFile; Deserialize
						// reads it back with DateTime.Parse and keeps the old value if that fails.
						writer.WriteAttributeString("Modified", m_left.ModifiedTime.ToString());
					}
				}
				writer.WriteEndElement();
			}

			// Center is written before Right, but Deserialize matches titles by element name, so
			// order does not matter when reading.
			if(m_center.Type != TitleTypes.None)
			{
				writer.WriteStartElement("CenterTitle");
				writer.WriteAttributeString("Type", m_center.Type.ToString());
				if(m_center.Type == TitleTypes.Text)
				{
					writer.WriteAttributeString("Text", m_center.Text);
				}
				else if(m_center.Type == TitleTypes.Image)
				{
					// Revised in version 1.1
					// Serialize an attribute embedded inside the object 
					// itself.
					if(m_center.Image != null)
					{
						writer.WriteAttributeString("UniqueID", m_center.Image.UniqueID);
						writer.WriteAttributeString("OriginalName", m_center.Image.OriginalName);
						writer.WriteAttributeString("Modified", m_center.ModifiedTime.ToString());
					}
				}
				writer.WriteEndElement();
			}

			if(m_right.Type != TitleTypes.None)
			{
				writer.WriteStartElement("RightTitle");
				writer.WriteAttributeString("Type", m_right.Type.ToString());
				if(m_right.Type == TitleTypes.Text)
				{
					writer.WriteAttributeString("Text", m_right.Text);
				}
				else if(m_right.Type == TitleTypes.Image)
				{
					// Revised in version 1.1
					// Serialize an attribute embedded inside the object 
					// itself.
					if(m_right.Image != null)
					{
						writer.WriteAttributeString("UniqueID", m_right.Image.UniqueID);
						writer.WriteAttributeString("OriginalName", m_right.Image.OriginalName);
						writer.WriteAttributeString("Modified", m_right.ModifiedTime.ToString());
					}
				}
				writer.WriteEndElement();
			}

			// Write out the ticker messages
			if(m_tickerMsgs.Count > 0)
			{
				// Each ticker entry is written through SerializeReference; DeserializeTicker later
				// reads back its UniqueID, Name and Type attributes.
				writer.WriteStartElement("TextMessageList");
				DisplayMessage tmp;
				for(int i=0; i<m_tickerMsgs.Count; i++)
				{
					// Every ticker entry is cast to DisplayMessage, so any other IMessage type
					// here throws InvalidCastException.
					tmp = (DisplayMessage)m_tickerMsgs[i];
					tmp.SerializeReference(writer);
				}
				writer.WriteEndElement();
			}
			
			// Write out the currently associated active messages
			if(Messages.Count > 0)
			{
				// Messages and SerializeMessages come from the base display; nothing is written
				// when the list is empty.
				SerializeMessages(writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Restores all state from the passed XmlReader.
		/// </summary>
		/// <param name="reader">The XmlReader to use in the deserialization.</param>
		/// <param name="owner">The parent VisionData object</param>
		public override void Deserialize(XmlReader reader, VisionData owner)
		{
			string attrib;
			int startDepth;
			// The element name and start depth bound the loop below: it stops at the matching end
			// element, or when the reader climbs above this depth.
			string element = reader.Name;
			startDepth = reader.Depth;

			// Parse the outer element for "FlatPanelDisplay"
			attrib = reader.GetAttribute("Name");
			if(attrib != null)
				Name = attrib;
			attrib = reader.GetAttribute("UniqueID");
			if(attrib != null)
				UniqueID = attrib;
			attrib = reader.GetAttribute("Location");
			if(attrib != null)
				m_location = attrib;
			attrib = reader.GetAttribute("DisplayNumber");
			if(attrib != null)
			{
				// A malformed number or boolean is swallowed and the previous value kept; the same
				// pattern follows for AudioDevice, WideScreen and RunAtServer.
				try
				{ 
					m_dispID = int.Parse(attrib);
				}
				catch{}
			}
			attrib = reader.GetAttribute("AudioDevice");
			if(attrib != null)
			{
				try
				{ 
					m_audioID = int.Parse(attrib);
				}
				catch{}
			}
			attrib = reader.GetAttribute("WideScreen");
			if(attrib != null)
			{
				try
				{ 
					m_wide = bool.Parse(attrib);
				}
				catch{}
			}
			attrib = reader.GetAttribute("RunAtServer");
			if(attrib != null)
			{
				try
				{ 
					m_runAtServer = bool.Parse(attrib);
				}
				catch{}
			}
			attrib = reader.GetAttribute("TitleForeColor");
			if(attrib != null)
				m_titleForeColor = attrib;
			attrib = reader.GetAttribute("TitleBackground");
			if(attrib != null)
				m_titleBackground = attrib;
			// TickerSpeed has no guard: a non-numeric value throws FormatException out of this
			// method, after the attributes above have already been applied.
			attrib = reader.GetAttribute("TickerSpeed");
			if(attrib != null)
				m_tickerSpeed = int.Parse(attrib);

			while (!(reader.NodeType == XmlNodeType.EndElement &&
				reader.Name.Equals(element)))
			{
				if(!reader.Read())
					return;

				// Falling below the start depth means the reader has moved past this element, as
				// happens when the element was empty. Returning leaves the reader on that node for
				// the caller's loop.
				if (reader.Depth < startDepth)
					return;

				if(reader.NodeType == XmlNodeType.Element)
				{
					if (reader.Name.Equals("LeftTitle"))
					{
						attrib = reader.GetAttribute("Type");
						// Type is compared case-sensitively with the enum names "Image", "Text"
						// and "Time"; any other or missing value leaves the title unchanged.
						if (TitleTypes.Image.ToString().Equals(attrib))
						{
							// Setting Type to Image also attaches an ImportFile through the
							// TitleDescriptor setter when none exists.
							m_left.Type = TitleTypes.Image;
							attrib = reader.GetAttribute("UniqueID");
							if(attrib != null)
							{
								// The title already has an ImportFile object associated with it, so we don't
								// need to create a new one - just set the UniqueID
								if(m_left.Image == null)
									m_left.Image = new ImportFile();

								m_left.Image.UniqueID = attrib;
								attrib = reader.GetAttribute("OriginalName");
								if(attrib != null) 
									m_left.Image.OriginalName = attrib;

								attrib = reader.GetAttribute("Modified");
								if(attrib != null)
								{
									try
									{
										m_left.ModifiedTime = DateTime.Parse(attrib);
									}
									catch{}
								}
								// Text is cleared so an image title carries no leftover text.
								m_left.Text = String.Empty;
							}
							else
							{
								// An Image title with no UniqueID is reset to None, so the next
								// Serialize skips it.
								m_left.Type = TitleTypes.None;
							}
						}
						else if (TitleTypes.Text.ToString().Equals(attrib))
						{
							m_left.Type = TitleTypes.Text;
							attrib = reader.GetAttribute("Text");
							if(attrib == null)
								m_left.Text = String.Empty;
							else
								m_left.Text = attrib;
						}
						else if (TitleTypes.Time.ToString().Equals(attrib))
						{
							m_left.Type = TitleTypes.Time;
						}
					}
					else if (reader.Name.Equals("RightTitle"))
					{
						attrib = reader.GetAttribute("Type");
						if (TitleTypes.Image.ToString().Equals(attrib))
						{
							m_right.Type = TitleTypes.Image;
							attrib = reader.GetAttribute("UniqueID");
							if(attrib != null)
							{
								// The title already has an ImportFile object associated with it, so we don't
								// need to create a new one - just set the UniqueID
								if(m_right.Image == null)
									m_right.Image = new ImportFile();

								m_right.Image.UniqueID = attrib;
								attrib = reader.GetAttribute("OriginalName");
								if(attrib != null) 
									m_right.Image.OriginalName = attrib;
								m_right.Text = String.Empty;

								attrib = reader.GetAttribute("Modified");
								if(attrib != null)
								{
									try
									{
										m_right.ModifiedTime = DateTime.Parse(attrib);
									}
									catch{}
								}
							}
							else
							{
								m_right.Type = TitleTypes.None;
							}
						}
						else if (TitleTypes.Text.ToString().Equals(attrib))
						{
							m_right.Type = TitleTypes.Text;
							attrib = reader.GetAttribute("Text");
							if(attrib == null)
								m_right.Text = String.Empty;
							else
								m_right.Text = attrib;
						}
						else if (TitleTypes.Time.ToString().Equals(attrib))
						{
							m_right.Type = TitleTypes.Time;
						}
					}
					else if (reader.Name.Equals("CenterTitle"))
					{
						attrib = reader.GetAttribute("Type");
						if (TitleTypes.Image.ToString().Equals(attrib))
						{
							m_center.Type = TitleTypes.Image;
							attrib = reader.GetAttribute("UniqueID");
							if(attrib != null)
							{
								// The title already has an ImportFile object associated with it, so we don't
								// need to create a new one - just set the UniqueID
								if(m_center.Image == null)
									m_center.Image = new ImportFile();

								m_center.Image.UniqueID = attrib;
								attrib = reader.GetAttribute("OriginalName");
								if(attrib != null) 
									m_center.Image.OriginalName = attrib;
								m_center.Text = String.Empty;

								attrib = reader.GetAttribute("Modified");
								if(attrib != null)
								{
									try
									{
										m_center.ModifiedTime = DateTime.Parse(attrib);
									}
									catch{}
								}
							}
							else
							{
								m_center.Type = TitleTypes.None;
							}
						}
						else if (TitleTypes.Text.ToString().Equals(attrib))
						{
							m_center.Type = TitleTypes.Text;
							attrib = reader.GetAttribute("Text");
							if(attrib == null)
								m_center.Text = String.Empty;
							else
								m_center.Text = attrib;
						}
						else if (TitleTypes.Time.ToString().Equals(attrib))
						{
							m_center.Type = TitleTypes.Time;
						}
					}
					else if (reader.Name.Equals("TextMessageList"))
					{
						// DeserializeTicker consumes the DisplayMessage children of the ticker
						// list itself, so the branch below only sees messages outside it. Both
						// branches dereference owner, which must be non-null when these children
						// appear.
						DeserializeTicker(reader, owner.MessagePool);
					}
					else if (reader.Name.Equals("DisplayMessage"))
					{
						// DeserializeMessage is inherited and here receives the owner's shared
						// MessagePool.
						DeserializeMessage(reader, owner.MessagePool);
					}
					else if (reader.Depth == startDepth)
					{
						// We have reached an invalid element
						// Just return and be done with things
						return;
					}
				}
			}
		}

		/// <summary>
		/// Deserializes the ticker.
		/// </summary>
		/// <param name="reader">The XmlReader to use in the deserialization.</param>
		/// <param name="pool">The message pool to use in the deserialization.</param>
		protected void DeserializeTicker(XmlReader reader, MessageList pool)
		{
			// Called with the reader on the TextMessageList element; reads until its matching end
			// element or until the depth drops below it.
			int startDepth = reader.Depth;
			string attrib;
			string element = reader.Name;

			while (!(reader.NodeType == XmlNodeType.EndElement && 
				reader.Name.Equals(element)))
			{
				if(!reader.Read())
					return;

				if (reader.Depth < startDepth)
					return;

				// Only DisplayMessage elements are used; other nodes inside the list are stepped
				// over.
				if(reader.NodeType == XmlNodeType.Element && 
					reader.Name.Equals("DisplayMessage"))
				{
					attrib = reader.GetAttribute("UniqueID");
					bool NEW_ONE;
					IMessage tmp = null;

					// With no pool, every reference becomes a new DisplayMessage that belongs only
					// to this ticker.
					if(pool == null)
					{
						tmp = new DisplayMessage();
						tmp.UniqueID = attrib;
						attrib = reader.GetAttribute("Name");
						tmp.Name = attrib;
						attrib = reader.GetAttribute("Type");
						tmp.Type = attrib;
						// Entries are appended; the ticker list is not cleared first, so reading
						// into a filled display adds to what is there.
						m_tickerMsgs.Add(tmp);
					}
					else
					{
						NEW_ONE = true;
						// Linear search by UniqueID. The first match is shared by reference, so a
						// later change to it shows in both the pool and the ticker.
						for(int i=0; i<pool.Count; i++)
						{
							tmp = pool[i];
							if(tmp.UniqueID.Equals(attrib))
							{
								m_tickerMsgs.Add(tmp);
								NEW_ONE = false;
								break;
							}
						}
						// An unknown ID creates a message from the reference's Name and Type and
						// adds it to both lists, so later references to that ID resolve to this
						// object. For example, if the pool holds A and the ticker references A
						// then B, the ticker gets the pooled A and a new B, and the pool grows to
						// A, B.
						if(NEW_ONE)
						{
							tmp = new DisplayMessage();
							tmp.UniqueID = attrib;
							attrib = reader.GetAttribute("Name");
							tmp.Name = attrib;
							attrib = reader.GetAttribute("Type");
							tmp.Type = attrib;
							m_tickerMsgs.Add(tmp);
							pool.Add(tmp);
						}
					}
				}
			}
		}
		
	}
}
