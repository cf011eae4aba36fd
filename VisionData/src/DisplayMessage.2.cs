using System;
using System.IO;
using System.Data;
using System.Text;
using System.Xml;
using System.Collections;
using System.Collections.Specialized;

using FontDescriptor;

namespace Vision.Data
{
	/// <summary>
	/// DisplayMessage is the class that is sent to the display subsystem for debug viewing.
	/// </summary>
	[Serializable]
	public class DisplayMessage : IMessage
	{
		#region Constants

		public const string TEXT_TYPE = "Text";
		public const string DATA_TYPE = "Data";
		public const string QUICK_TYPE = "Quick";
		public const string REPORT_TYPE = "Report";
		public const string FILM_STRIP_TYPE = "FilmStrip";
		public const string MONITOR_TYPE = "Monitor";
		public const string EXTERNAL_FILE_TYPE = "ExternalFile";		// data file like XML or CSV
		public const string MEDIA_STREAM_TYPE = "MediaStream";
		public const string TRANSITION_TYPE = "Transition";
		public const string XML_TAG = "DisplayMessage";

		#endregion Constants

		#region Members

		/// <summary>
		/// Type of message to be displayed.
		/// </summary>
		protected MessageTypes m_type;
		
		/// <summary>
		/// Simple Text to be displayed.
		/// </summary>
		protected string m_text;
		
		/// <summary>
		/// A name that is used for development and identification
		/// </summary>
		protected string m_name;
		
		/// <summary>
		/// The modification time can be used to determine which 
		/// message is more recent.
		/// </summary>
		protected DateTime m_modTime;
		
		/// <summary>
		/// The number of seconds to display the message.
		/// </summary>
		protected int m_dur;

		/// <summary>
		/// Use to beep when the message is displayed. Prefer Tone.
		/// </summary>
		protected bool m_beep;
		
		/// <summary>
		/// Used to fill the display
		/// </summary>
		protected bool m_fullSize;
		
		/// <summary>
		/// This is used to blink the message at some rate (slow | fast | normal).
		/// </summary>
		protected string m_effect;
		
		/// <summary>
		/// For package tracking and for searching.
		/// </summary>
		protected string m_guid;
		
		/// <summary>
		/// A collection of color/text pairs used to display the Text.
		/// Also a display region for a scene.
		/// </summary>
		protected SegmentList m_data;
		
		/// <summary>
		/// FieldList is used to define the column or row headers
		/// to use when displaying the table referenced with the 
		/// </summary>
		protected MsgFieldList m_fieldList;
		
		/// <summary>
		/// The schedule provides semantics for the displaying the
		/// displaying the message. It includes duration or hold times,
		/// start times, stop times, executions and interval settings.
		/// </summary>
		protected MsgSchedule m_sched;
		
		/// <summary>
		/// If a data or monitor message only
		/// </summary>
		protected string m_tableName;

		protected string m_tableClass;

		/// <summary>
		/// Used only if this is a data or monitor message, otherwise
		/// it will be null. Provides linkage to Vision.Data.
		/// </summary>
		protected KeyList m_rowKeys;
		
		/// <summary>
		/// See GetAlertTone in HardwareUtilities for decode
		/// </summary>
		protected string m_tone;

		/// <summary>
		/// A reference to the actual table to be used for display.
		/// This is not used (or sent) by the display subsystem.
		/// </summary>
		protected DataTable	m_tableRef;

		/// <summary>
		/// Used by the DataLoader to start execute a message at load time.
		/// </summary>
		protected bool m_autoStart;
		
		protected NameValueCollection m_params;

		#region Master Page properties

		/// <summary>
		/// Used to enable / disable the title on the masterign page.
		/// </summary>
		protected bool m_hasTitle;
		
		/// <summary>
		/// Used to enable disable the ticker on the masterpage
		/// </summary>
		protected bool m_hasTicker;
		
		protected bool m_slideShow;

		/// <summary>
		/// The name to use when searching for a master page in the masterpool
		/// defined when Type == Scene.
		/// </summary>
		protected string m_template;
		
		/// <summary>
		/// DataArea's or display regions defined when Type == Scene.
		/// </summary>
		protected RegionList m_dataRegions;

		/// <summary>
		/// If this variable is passed as a parameter to a data message what mode
		/// (List or table) should be used to display the message.
		/// </summary>
		protected DataViewModes m_viewMode;
		
		/// <summary>
		/// The special effect to use to transition this element from one message
		/// to the next message.  Used for Data, Report, Scenes and FilmStrips.
		/// </summary>
		protected TransitionModes m_transition;
		
		/// <summary>
		/// A data file in XML format that provides scene information for the
		/// master page engine.
		/// </summary>
		protected ImportFile m_externalFile;
		
		/// <summary>
		/// List of scenes that can be accessed for the Film Strip.
		/// </summary>
		protected MessageList m_scenes;

		#endregion Master Page properties

		protected bool		m_displayBlock;

		#endregion  Members

		protected FontDescriptor.FontDescriptor m_fontDescriptor;

		#region Constructors

		/// <summary>
		/// Default constructor, derived constructors should call this one...
		/// </summary>
		public DisplayMessage()
		{
			m_type = MessageTypes.Text;
			m_text = null;
			m_dur = 0;
			m_beep = false;
			m_tone = "None";
			m_fullSize = false;
			m_effect = null;
			m_modTime = DateTime.Now;
			m_data = new SegmentList();
			m_tableName = null;
			m_tableClass = null;
			m_tableRef = null;
			m_autoStart = false;
			m_rowKeys = new KeyList();
			m_fieldList = new MsgFieldList();
			m_guid = Guid.NewGuid().ToString();
			m_sched = new MsgSchedule();
			// A new message never expires, which CopyTo(TextMessage) reports as a duration of 0.
			m_sched.NeverExpires = true;
			m_viewMode = DataViewModes.TableView;
			m_transition = TransitionModes.None;
			m_hasTitle = false;
			m_hasTicker = false;
			m_slideShow = false;
			m_externalFile = null;
			
			m_template = String.Empty;
			m_dataRegions = new RegionList();
			m_scenes = new MessageList();
			m_params = new NameValueCollection();
			
			m_displayBlock = false;

			// Font descriptor can not be null
			m_fontDescriptor = new FontDescriptor.FontDescriptor();
		}

		/// <summary>
		/// This constructor should be used to create a message with the
		/// type set as either a Data or Monitor message, but really when
		/// the message is presented the database columns will provide the
		/// table with fields used to populate the display table or list.
		/// </summary>
		/// <param name="table"></param>
		public DisplayMessage(DataTable table):this()
		{
			m_type = MessageTypes.Data;
			m_tableName = table.TableName;
			if (table.DataSet != null)
			{
				m_tableClass = table.DataSet.DataSetName;
			}
			// Every extended property of the table is copied into Parameters as text.
			foreach (string key in table.ExtendedProperties.Keys)
			{
				Parameters.Add(key, table.ExtendedProperties[key].ToString() as string);
			}
			// Fields are built only when the table carries FixedColumns. Columns marked Hidden are
			// left out.
			if (table.ExtendedProperties["FixedColumns"] != null)
			{
				// we don't want to add the derived columns that are in the table...
				foreach (DataColumn column in table.Columns)
				{
					if (column.ExtendedProperties["Hidden"] == null)
					{
						MsgField mfield = new MsgField(column);
						m_fieldList.Add(mfield);
					}
				}
			}
		}

		#endregion Constructors

		#region Public Properties

		public FontDescriptor.FontDescriptor Font_Descriptor
		{
			get { return m_fontDescriptor;  }
			set { m_fontDescriptor = value; }
		}

		/// <summary>
		/// Simple Text to be displayed. Required when the message Type == Text.
		/// </summary>
		public string Text 
		{
			get { return m_text;  }
			set { m_text = value; }
		}

		/// <summary>
		/// The type of display message to display.
		/// </summary>
		public MessageTypes MessageType
		{
			get { return m_type; }
			set { m_type = value; }
		}

		/// <summary>
		/// The number of seconds to remain on display
		/// </summary>
		public int Duration 
		{
			get { return m_dur;  }
			set { m_dur = value; }
		}

		/// <summary>
		/// Use to beep when the message is displayed. Prefer Tone.
		/// </summary>
		public bool Beep 
		{
			// Beep is derived from the tone: any tone other than "None" counts as a beep, and
			// setting true selects "Single".
			get { return !m_tone.Equals("None"); }
			set { m_tone = (value == true ? "Single" : "None"); }
		}

		/// <summary>
		/// Used to decode the tone or alert, as defined in HardwareUtilities.GetAlertTone...
		/// </summary>
		public string AlertTone 
		{
			get { return m_tone;  }
			set { m_tone = value; }
		}

		/// <summary>
		/// Used to fill the display
		/// </summary>
		public bool FullSize 
		{
			get { return m_fullSize;  }
			set { m_fullSize = value; }
		}

		/// <summary>
		/// This is used to blink the message at some rate (slow | fast | normal).
		/// </summary>
		public string SpecialEffect 
		{
			get { return m_effect;  }
			set { m_effect = value; }
		}

		/// <summary>
		/// The SegmentList defines the colors, layout and format for the test.
		/// </summary>
		public SegmentList Segments 
		{
			get { return m_data;  }
			set { m_data = value; }
		}

		/// <summary>
		/// Used to define names of the fields (columns) in the table.
		/// </summary>
		public System.Collections.ArrayList Fields 
		{
			get { return m_fieldList.List;  }
			set { m_fieldList.List = value; }
		}

		/// <summary>
		/// The collection of fields to display in the message.
		/// </summary>
		public MsgFieldList FieldList 
		{
			get { return m_fieldList;  }
			set { m_fieldList = value; }
		}

		/// <summary>
		/// Used to lookup the table where the information will be displayed.
		/// </summary>
		public string TableName 
		{
			get { return m_tableName;  }
			set { m_tableName = value; }
		}

		/// <summary>
		/// Used to lookup the columns for display generation
		/// </summary>
		public DataTable ReferenceTable
		{
			get { return m_tableRef;  }
			set { m_tableRef = value; }
		}

		/// <summary>
		/// Used to lookup a table with a specific row of presentation data.
		/// </summary>
		public string TableClass 
		{
			get { return m_tableClass;  }
			set { m_tableClass = value; }
		}

		/// <summary>
		/// The MsgSchedule defines the duration, exectutions and or interval for displaying the message.
		/// </summary>
		public MsgSchedule Schedule 
		{
			get { return m_sched;  }
			set { m_sched = value; }
		}

		/// <summary>
		/// When true, the element will auto execute.
		/// </summary>
		public bool AutoStart 
		{
			get { return m_autoStart;  }
			set { m_autoStart = value; }
		}

		/// <summary>
		/// Use this value to control whether the the Monitor
		/// message to be displayed is to use List or Table view.
		/// </summary>
		public virtual DataViewModes View 
		{
			get { return m_viewMode;  }
			set { m_viewMode = value; }
		}

		/// <summary>
		/// Use this value to control the transition effect that will 
		/// be used to bring a subsequent scene onto the physical display.
		/// </summary>
		public virtual TransitionModes TransitionEffect
		{
			get { return m_transition;	}
			set { m_transition = value;	}
		}

		/// <summary>
		/// Access to the ExternalFile data structure. 
		/// </summary>
		public virtual ImportFile ExternalFile 
		{
			get { return m_externalFile;  }
			set { m_externalFile = value; }
		}

		/// <summary>
		/// Use this property to Inhibit local Title to appear on 
		/// the master page.
		/// </summary>
		public virtual bool HasTitle 
		{
			get { return m_hasTitle;  }
			set { m_hasTitle = value; }
		}

		/// <summary>
		/// Use this value to control whether the Scene or Film Strip
		/// message displays the ticker (if defined).
		/// </summary>
		public virtual bool HasTicker 
		{
			get { return m_hasTicker;  }
			set { m_hasTicker = value; }
		}

		/// <summary>
		/// Indicate that the scene or filmstrip.
		/// </summary>
		public virtual bool IsDisplayBlock
		{
			get { return m_displayBlock; }
			set { m_displayBlock = value; }
		}

		public virtual bool IsSlideShow 
		{
			get { return m_slideShow;  }
			set { m_slideShow = value; }
		}

		/// <summary>
		/// Use this property to set the name of the template that will be
		/// used to display the message.  A default will be choosen if
		/// this property is not set, or unrecognized.
		/// </summary>
		public virtual string TemplateName 
		{
			get { return m_template;  }
			set { m_template = value; }
		}

		/// <summary>
		/// A list of data regions that have been defined for the scene.
		/// </summary>
		public virtual RegionList DataRegions 
		{
			get { return m_dataRegions;  }
			// Assignment is ignored unless the type is already Scene, so MessageType must be set
			// before DataRegions.
			set { if (m_type == MessageTypes.Scene) m_dataRegions = value; }
		}

		/// <summary>
		/// A list of scenes that will be included in this film strip.
		/// </summary>
		public virtual MessageList Scenes 
		{
			get { return m_scenes;  }
			// Assignment is ignored unless the type is already FilmStrip.
			set { if (m_type == MessageTypes.FilmStrip) m_scenes = value; }
		}

		/// <summary>
		/// Access to the collection of parameters.
		/// </summary>
		public NameValueCollection Parameters 
		{
			get { return m_params;  }
			set { m_params = value; }
		}

		/// <summary>
		/// The keys provide the linkage to the data valued in the Data.xml.
		/// </summary>
		public KeyList RowKeys 
		{
			get { return m_rowKeys;  }
			set { m_rowKeys = value; }
		}
		
		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// The role of this function is to add a key to the list of advisory
		/// keys that is used to further define the data to go into the element
		/// display area.
		/// </summary>
		public void AddRowKey(RowKey key)
		{
			m_rowKeys.Add(key);
		}

		/// <summary>
		/// How many keys are in the list?
		/// </summary>
		public int RowCount()
		{
			return m_rowKeys.Count;
		}

		/// <summary>
		/// Get the key at the given index.
		/// </summary>
		public RowKey GetRowKey(int idx)
		{
			// An index out of range returns null instead of throwing.
			if (idx >= 0 && idx < m_rowKeys.Count)
			{
				return (RowKey) m_rowKeys[idx];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Lookup a named field in the column fieldList.
		/// </summary>
		public MsgField GetField(string name)
		{
			return m_fieldList.Find(name);
		}

		/// <summary>
		/// Access to the fields by array index.
		/// </summary>
		public MsgField GetField(int idx)
		{
			return m_fieldList[idx];
		}

		/// <summary>
		/// Just how many columns do we have for this message?
		/// </summary>
		public int FieldCount 
		{
			get { return m_fieldList.Count;  }
		}

		/// <summary>
		/// Add a new column Name to the column header list.
		/// </summary>
		public void AddField(MsgField field)
		{
			m_fieldList.Add(field);
		}

		/// <summary>
		/// Remove a column by name in the message field list.
		/// </summary>
		public void RemoveField(string name)
		{
			MsgField mf = m_fieldList.Find(name);
			if (mf != null)
			{
				m_fieldList.Remove(mf);
			}
		}

		/// <summary>
		/// Serialize the field list.
		/// </summary>
		protected void SerializeFields(XmlWriter writer)
		{	
			if(m_fieldList.Count > 0)
			{
				ICollection fieldList = m_fieldList;
				writer.WriteStartElement("Fields");
				foreach(MsgField field in fieldList)
				{
					writer.WriteStartElement("Field");
					writer.WriteAttributeString("Moniker", field.Moniker);
					writer.WriteAttributeString("ColumnName", field.ColumnName);
					writer.WriteAttributeString("HeaderColor", field.HeaderColor);
					if (field.IsShared)	{
						writer.WriteAttributeString("Shared", bool.TrueString);
					}
					if (field.EntityType != null && field.EntityType.Length > 0)
					{
						writer.WriteAttributeString("EntityType", field.EntityType);
					}
					// Mirrors DeserializeFields: without ThresholdOnColumn only one threshold is
					// written, the data threshold or else the first in the list.
					if (field.ThresholdOnColumn == null)
					{		
						if(field.DataThreshold != null)
						{
							field.DataThreshold.Serialize(writer);
						}
						else if (field.ThresholdCount > 0)
						{
							Threshold dt = field.GetThreshold(0);
							dt.Serialize(writer);
						}
					}
					else
					{
						// Threshold dependant on a regular data_column, not data_element
						writer.WriteAttributeString("ThresholdOnColumn", field.ThresholdOnColumn);
						for (int i = 0; i < field.ThresholdCount; i++)
						{
							Threshold dt = field.GetThreshold(i);
							dt.Serialize(writer);
						}
					}
					writer.WriteEndElement();	// end of field element
				}
				writer.WriteEndElement(); // end of fields
			}		
		}
		
		/// <summary>
		/// Deserialize a list of fields.
		/// </summary>
		protected void DeserializeFields(XmlReader reader)
		{
			string ename = reader.Name;
			string col;
			string color;
			string entity;
			string mon;
			string tou;
			int depth;

			// A Threshold that comes before any Field attaches to this placeholder, which is never
			// added to the list.
			MsgField field = new MsgField();

			depth = reader.Depth;
			// Reads until the closing tag of the starting element, or until the reader leaves its
			// depth or ends.
			while (reader.NodeType != XmlNodeType.EndElement || reader.Name.Equals(ename) == false)
			{					
				if (!reader.Read())
				{
					break;
				}
				if (reader.Depth < depth)
				{
					break;
				}

				// Process the Field element
				if (reader.NodeType == XmlNodeType.Element)
				{
					if (reader.Name.Equals("Field") == true)
					{
						mon = reader.GetAttribute("Moniker");
						color = reader.GetAttribute("HeaderColor");
						col = reader.GetAttribute("ColumnName");
						entity = reader.GetAttribute("EntityType");
						tou = reader.GetAttribute("ThresholdOnColumn");
						if (mon != null && col != null)
						{
							field = new MsgField(mon, col, color);
							if (entity != null)
							{
								field.EntityType = entity;
							}
							if (tou != null)
							{
								field.ThresholdOnColumn = tou;
							}
							// The field is added before Shared is read. bool.Parse throws on text
							// other than "True" or "False".
							AddField(field);
							color = reader.GetAttribute("Shared");
							if (color != null)
							{
								field.IsShared = bool.Parse(color);
							}
						}
					}

					else if (reader.Name.Equals("Threshold") == true)
					{
						// Process the Threshold element
						if (field.ThresholdOnColumn == null)
						{
							if (field.DataThreshold == null)
							{
								field.DataThreshold = new Threshold();
							}
							field.DataThreshold.Deserialize(reader);
						}
						else
						{
							// A Threshold dependant on a regular data_column, not data_element
							Threshold dt = new Threshold();
							dt.Deserialize(reader);
							field.AddThreshold(dt);
						}
					}
				}

			}
		}	

		/// <summary>
		/// Read and add RowKeys to the internal list which will be used
		/// to form selection or row criteria for the table or list display.
		/// </summary>
		public void DeserializeKeys(XmlReader reader)
		{
			string ename = reader.Name;
			int depth;
			bool keepLooking = true;

			depth = reader.Depth;
			while (keepLooking && reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					if (reader.Name.Equals("RowKey") == true)
					{
						string test;

						test = reader.GetAttribute("Key");
						if (test != null)
						{	
							string moniker;
							string name;
							RowKey krow = null;

							// A key already present with the same ID is updated rather than
							// duplicated, so Name and Moniker come from the last RowKey seen.
							for (int i = 0; i < m_rowKeys.Count; i++)
							{
								if (m_rowKeys[i].ID.Equals(test))
								{
									krow = m_rowKeys[i];
									break;
								}
							}
							if (krow == null)
							{
								krow = new RowKey();
								krow.ID = test;
								m_rowKeys.Add(krow);
							}

							name = reader.GetAttribute("Name");
							moniker = reader.GetAttribute("Moniker");
							krow.Name = name;
							krow.Moniker = moniker;
						}
					}
				}
				else if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(ename))
				{
					keepLooking = false;
				}
				else if (depth > reader.Depth)
				{
					keepLooking = false;
				}
			}
		}

		/// <summary>
		/// Creation of a clone of this type DisplayMessage.
		/// </summary>
		public DisplayMessage Clone(VisionData visData)
		{
			DisplayMessage msg = new DisplayMessage();

			// CopyTo assigns a new id; it is set back here so the clone keeps this message's
			// identity.
			CopyTo(msg, visData);
			msg.UniqueID = m_guid;
			msg.ReferenceTable = m_tableRef;

			return msg;
		}

		/// <summary>
		/// Creation of a clone of this type DisplayMessage.
		/// </summary>
		public DisplayMessage Clone()
		{
			DisplayMessage msg = new DisplayMessage();

			CopyTo(msg);
			msg.UniqueID = m_guid;
			msg.ReferenceTable = m_tableRef;
			// The font descriptor is shared by reference, not copied.
			msg.Font_Descriptor = m_fontDescriptor;
			msg.Text = m_text;

			return msg;
		}

		/// <summary>
		/// Copy the content of the local instance to the reference DisplayMessage (copy).
		/// </summary>
		/// <param name="copy"></param>
		public void CopyTo(DisplayMessage copy, VisionData visData)
		{
			// The copy is made by a round trip through XML, so only what Serialize writes for this
			// type reaches the copy. The copy then gets a fresh UniqueID.
			StringWriter sw = new StringWriter();
			XmlTextWriter xw = new XmlTextWriter(sw);

			Serialize(xw);
			xw.Flush();
			xw.Close();

			sw.Flush();
			sw.Close();

			copy.Fields.Clear();
			copy.RowKeys.Clear();
			string s = sw.ToString();
			StringReader sr = new StringReader(sw.ToString());
			XmlTextReader xr = new XmlTextReader(sr);
			
			copy.Deserialize(xr, visData);
			xr.Close();
			copy.UniqueID = Guid.NewGuid().ToString();
		}

		/// <summary>
		/// Copy the content of the local instance to the reference DisplayMessage (copy).
		/// </summary>
		/// <param name="copy"></param>
		public void CopyTo(DisplayMessage copy)
		{
			StringWriter sw = new StringWriter();
			XmlTextWriter xw = new XmlTextWriter(sw);

			Serialize(xw);
			xw.Flush();
			xw.Close();

			sw.Flush();
			sw.Close();

			copy.Fields.Clear();
			copy.RowKeys.Clear();
			string s = sw.ToString();
			StringReader sr = new StringReader(sw.ToString());
			XmlTextReader xr = new XmlTextReader(sr);
			
			copy.Deserialize(xr);
			xr.Close();
			copy.UniqueID = Guid.NewGuid().ToString();
		}

		/// <summary>
		/// Copy the content of this DisplayMessage to the TextMessage.
		/// This member is used for asynchronous messaging.
		/// </summary>
		/// <param name="msg"></param>
		public void CopyTo(TextMessage msg)
		{
			// all messages have required basic information...
			msg.UniqueID = this.UniqueID;
			msg.Name = this.Name;
			msg.Modified = this.Modified;
			msg.StartTime = m_sched.StartTime;
			msg.Tone = m_tone;

			// Scheduled durations are converted to seconds. For example, 2 Minutes gives 120 and 1
			// Day gives 86400. A never-expiring schedule gives 0. An interval name not listed here
			// leaves msg.Duration unchanged.
			if (m_sched.NeverExpires == true)
			{
				msg.Duration = 0;
			}
			else if(m_sched.DisplayInterval.Equals("Seconds") == true)
			{
				msg.Duration = m_sched.Duration;
			}
			else if (m_sched.DisplayInterval.Equals("Minutes") == true)
			{
				msg.Duration = m_sched.Duration * 60;
			}
			else if (m_sched.DisplayInterval.Equals("Hours") == true)
			{
				msg.Duration = m_sched.Duration * 3600;
			}
			else if (m_sched.DisplayInterval.Equals("Days") == true)
			{
				msg.Duration = m_sched.Duration * 3600 * 24;
			}

			msg.Text = m_data.ToHTML();
		}

		/// <summary>
		/// Copy the message largely used by the ScreenTest messaging mechanism,
		/// or to create a local DataMessage from a Vision DisplayMessage.
		/// </summary>
		/// <param name="msg"></param>
		public void CopyTo(DataMessage msg)
		{
			CopyTo(msg, string.Empty);
		}

		public void CopyTo(DataMessage msg, string defColor)
		{
			CopyTo(msg, defColor, false);
		}

		public void CopyTo(DataMessage msg, string defColor, bool ALLOW_ZERO_ROWS)
		{
			ICollection fieldEnumerator;
			DataRow row;
			DataRow tableRow;
			MsgField field;

			MsgRow rowElement;
			MsgHeader msgHeader;
			MsgCell cell;
			string key;
			bool entCheck, addRowEnd, found, pivot, hack;
			int pos, end;
			bool first;

			lock((object)m_tableRef ?? this)
			{
				// copy the obvious
				msg.UniqueID = this.UniqueID;
				msg.Name = this.Name;
				msg.Modified = this.Modified;
				msg.DisplayTime = this.m_sched.HoldTime;
				msg.Headers.Clear();
				msg.Rows.Clear();
				first = true;
				pivot = false;

				addRowEnd = false;
				pivot = false;
				hack = true;

				// first look for columns
				if (m_fieldList.Count == 0)
				{
					// With no fields, the message keeps only the copied identity and schedule
					// values and has no headers or rows.
					return;
				}

				// m_tableRef could be null when we send a scene thats not fully defined yet..
				if (m_tableRef != null && m_tableRef.ExtendedProperties["Pivot"] != null)
				{
					// create the header for the messages.
					pivot = true;

					// the first column in the table is blank...
					msgHeader = new MsgHeader();
					msgHeader.Text = string.Empty;
					msg.Headers.Add(msgHeader);
				}

				fieldEnumerator = m_fieldList;
				{
					bool hacking = true;
					// In pivot mode the first field is skipped (hacking starts true), because its
					// values become the header row. Each later field becomes one row whose first
					// cell is the field label.
					foreach (MsgField msgField in fieldEnumerator)
					{
						if (pivot)
						{
							if (hacking == false)
							{
								rowElement = new MsgRow();
								cell = new MsgCell();
								if (hack == true)
								{
									cell.Text = msgField.Moniker;
								}
								else
								{
									cell.Text = msgField.ColumnName;
								}
								cell.Color = msgField.HeaderColor;
								// HeaderColor may carry the colour in brackets, for example
								// "Header[Red]": pos=6, end=10, Substring(7, 3) = "Red". A '[' at
								// index 0 is not stripped, because pos must be greater than 0.
								pos = cell.Color.IndexOf('[');
								if (pos > 0)
								{
									end = cell.Color.LastIndexOf(']');
									if (end > 0)
									{
										cell.Color = msgField.HeaderColor.Substring(pos + 1, (end - pos) - 1);
									}
								}
								rowElement.Cells.Add(cell);
								msg.Rows.Add(rowElement);
							}
							hacking = false;
						}
						else
						{
							msgHeader = new MsgHeader();
							if (msgField.DataThreshold != null)
							{
								msgHeader.DataThreshold = msgField.DataThreshold;
							}
							else if (msgField.ThresholdCount > 0)
							{
								msgHeader.DataThreshold = msgField.GetThreshold(0);
							}
							msgHeader.Color = msgField.HeaderColor;
							// Same bracket extraction as for pivot rows: the text between the
							// first '[' and the last ']' becomes the colour.
							pos = msgHeader.Color.IndexOf('[');
							if (pos > 0)
							{
								end = msgHeader.Color.LastIndexOf(']');
								if (end > 0)
								{
									msgHeader.Color = msgField.HeaderColor.Substring(pos + 1, (end - pos) - 1);
								}
							}
							if (hack == true)
							{
								msgHeader.Text = msgField.Moniker;
							}
							else
							{
								msgHeader.Text = msgField.ColumnName;
							}
							msg.Headers.Add(msgHeader);
						}
					} // foreach
				}

				// create a new table or un-present native table
				if (m_tableRef != null) 
				{	
					object val = m_tableRef.ExtendedProperties["FixedRows"];
					if (val != null)
					{
						addRowEnd = true;
					}
				}

				if (addRowEnd || (m_rowKeys.Count > 0 && m_tableRef != null))
				{
					// Find a column with ID as the name.
					int idcol = -1;
					foreach (DataColumn column in m_tableRef.Columns)
					{
						// The ID column is found by a case-insensitive name match. When no such
						// column exists, idval stays empty and only name matching can succeed.
						if (string.Compare(column.ColumnName, "ID", true) == 0)
						{
							idcol = m_tableRef.Columns.IndexOf(column);
							break;
						}
					}

					// for each data row finish filling in the row object
					for (int i = 0; i < m_tableRef.Rows.Count; i++)
					{
						tableRow = m_tableRef.Rows[i];

						// Column 0 of the table is treated as the row name. It is matched against
						// RowKey.Name, and the ID column against RowKey.ID.
						key = tableRow[0].ToString();
						string idval = string.Empty;
						if (idcol >= 0)
						{
							idval = tableRow[idcol].ToString();
						}

						string moniker = null;

						row = null;
						if (addRowEnd)
						{
							row = tableRow;
							moniker = key;
							// With exactly one table row and one row key that has a moniker, that
							// moniker replaces the row's own name in the output.
							if (m_tableRef.Rows.Count == 1 && m_rowKeys.Count == 1 && m_rowKeys[0].Moniker != null)
							{
								// use the row name instead of the column name for master-page substitution...
								moniker = m_rowKeys[0].Moniker;
								key = tableRow[0].ToString();
							}
						}
						else
						{
							// find the first row key that matches one on the list, which was provided by the database
							for (int j = 0; j < m_rowKeys.Count; j++)
							{
								key = m_rowKeys[j].ID.ToString();
								moniker = m_rowKeys[j].Moniker; 
								
								// a match based the message key ID
								if (string.Compare(key, idval, true) == 0)
								{
									row = tableRow;
									break;
								}

								// If this fails, then we need to allow for a match on the 
								// name of the row, which must also be unique...
								key = m_rowKeys[j].Name;
								if (string.Compare(key, tableRow[0].ToString(), true) == 0)
								{
									row = tableRow;
									break;
								}
							}
						}
						if (row != null)
						{
							object element = null;

							rowElement = null;
							if (pivot == false)
							{
								rowElement = new MsgRow();
							}
							for (int j = 0; j < m_fieldList.Count; j++)
							{						
								entCheck = false;
								if (pivot && j > 0)
								{
									// In pivot mode field j (j > 0) appends to row j-1, which was
									// built in the header pass above. So the rows built there must
									// line up with m_fieldList.
									if (j <= msg.Rows.Count)
									{
										rowElement = (MsgRow) msg.Rows[j - 1];
									}
									else
									{
										// something is broken
										rowElement = new MsgRow();
										msg.Rows.Add((MsgRow)rowElement);
										// we had a crash here because rowElement was null at the time of 
										// rowElement.Cells... 
										LogUtil.Log("DisplayMessage.CopyTo(): Bad Structure for Pivot");
									}
								}

								field = (MsgField)m_fieldList[j];
								cell = new MsgCell();

								DataColumn col;
								try 
								{
									element = row[field.ColumnName];
									col = m_tableRef.Columns[field.ColumnName];
								} 
								catch (Exception ex) 
								{
									LogUtil.Log("Exception reading column " + m_tableName + "." + field.ColumnName + ": " + ex.Message);
									element = null;
									col = null;
								}

								// keep the uint as the stadard object to compare against thresholds
								uint uivalue = uint.MaxValue;
								string rtext;
								string color = String.Empty;

								if (element == null) 
								{
									rtext = "N/A";
								}
								else
								{
									rtext = Convert.ToString(element);
									if (field.ColumnName.Equals("Name") || field.ColumnName.Equals("ID") || ((j == 0)))
									{
										// In the Name, ID or first column, a value equal to the
										// matched key is shown as the key's moniker, when one is
										// set.
										if (rtext.Equals(key) && null != moniker && moniker.Length > 0)
										{
											rtext = moniker;
										}
									}
									// col is not null here: element is non-null only when both the
									// row lookup and the column lookup succeeded.
									if (col.ExtendedProperties["EntityType"] != null)
									{
										if (rtext.Equals("NaN"))
										{
											rtext = "0";
										}
										if (col.ExtendedProperties["EntityType"].Equals("Seconds"))
										{
											if (rtext.Length > 0)
											{
												try 
												{
													double dbltime = Convert.ToDouble( rtext ) ;
													// Convert.ToUInt32 rounds the double and throws on
													// negative or too large values. The catch below then
													// shows "0:00".
													UInt32 seconds = Convert.ToUInt32(dbltime);
													// Storing the parsed seconds here means the
													// threshold test below does not parse the formatted
													// "m:ss" text again.
													uivalue = seconds;

													TimeSpan time = TimeSpan.FromSeconds(seconds);

													// Worked example of the seconds format: 125 s gives
													// TimeSpan text "00:02:05". It has no "." and Hours
													// is 0, so the leading "00:" is removed, leaving
													// "02:05". The leading zero is then dropped, leaving
													// "2:05". 3725 s gives "01:02:05", which becomes
													// "1:02:05". A span of a day or more, such as 90000
													// s, gives "1.01:00:00"; the "." keeps the hours
													// part.
													StringBuilder sb = new StringBuilder(time.ToString());
													
													if (sb.ToString().IndexOf(".") == -1 && time.Hours == 0)
													{
														sb.Remove(0,3);
													}
													if (sb[0] == '0')
													{
														sb.Remove(0, 1);
													}
													rtext = sb.ToString();
												}
												catch (Exception te)
												{
													LogUtil.Log("DisplayMessage.CopyTo() Time format exception: " + te.Message, false);
													rtext = "0:00";
												}
											}
										}
										else if (col.ExtendedProperties["EntityType"].Equals("Percent"))
										{
											if (rtext.Length > 0)
											{
												entCheck = true;
											}
										}
									}
								}
								
								// The cell colour starts as the caller's defColor, or "Lime" when
								// none is given, before any threshold is applied.
								if (defColor != null && defColor.Length > 0)
								{
									color = defColor;
								}
								else
								{
									color = "Lime";
								}

								/*
								 * Threshold
								 */
								if (null != field.DataThreshold)
								{
									if (field.DataThreshold.ApplyDefault && !string.IsNullOrEmpty(field.DataThreshold.DefaultColor))
									{
										// if there is a non-blank default color, use it for the data cell
										color = field.DataThreshold.DefaultColor;
									}

									try
									{
										if (rtext.Equals("NaN"))
										{
											uivalue = (UInt32) 0;
										}
										else if (uivalue == uint.MaxValue)
										{
											// A value that is not numeric, or does not fit a uint,
											// lands in the catch and is compared as 0.
											double dbltime = Convert.ToDouble( rtext ) ;
											uivalue = Convert.ToUInt32(dbltime);
										}
									}
									catch (Exception tex)
									{
										LogUtil.Log("Threshold parse error for field " + field.ColumnName + " for value " + rtext + ": " + tex.Message, true);
										uivalue = (UInt32) 0;
									}

									// Level2 is tested before Level1, so the stronger level wins.
									// For example, with Level1=60, Level2=120 and a value of 130,
									// Color2 is used; with a value of 90, Color1 is used.
									// Comparisons are strict, so a value equal to a level does not
									// trigger it.
									if (field.DataThreshold.TriggerOnGreaterThan == true)
									{
										if (uivalue > field.DataThreshold.Level2 && field.DataThreshold.Apply2 == true)
										{
											color = field.DataThreshold.Color2;
										}
										else if (uivalue > field.DataThreshold.Level1 && field.DataThreshold.Apply1 == true)
										{
											color = field.DataThreshold.Color1;
										}
										else if (field.DataThreshold.ApplyDefault && (null == defColor || defColor.Length == 0))
										{
											// only use the default when we haven't already set the defColor...
											color = field.DataThreshold.DefaultColor;
										}
									}
									else
									{
										if (uivalue < field.DataThreshold.Level2 && field.DataThreshold.Apply2 == true)
										{
											color = field.DataThreshold.Color2;
										}
										else if (uivalue < field.DataThreshold.Level1 && field.DataThreshold.Apply1 == true)
										{
											color = field.DataThreshold.Color1;
										}
										else if (field.DataThreshold.ApplyDefault == true)
										{
											color = field.DataThreshold.DefaultColor;
										}
									}
								}

								/*
								 * Data Entity 
								 */
								if (entCheck)
								{
									// The "%" is added after the threshold test, so the comparison
									// used the bare number.
									rtext += "%";
								}
								// In pivot mode the value of the first field becomes a column
								// header, so each matched table row adds one column.
								if (pivot && j == 0)
								{
									msgHeader = new MsgHeader();
									msgHeader.Text = rtext;
									msgHeader.Color = color;
									msg.Headers.Add(msgHeader);

								}
								else
								{
									cell.Color = color;
									cell.Text = rtext;
									// Columns marked Shared show their value only in the first
									// emitted row. Later rows get a blank cell.
									if (first == false && col != null && col.ExtendedProperties["Shared"] != null)
									{
										// we only blank the element value if it was a shared value...
										cell.Text = string.Empty;
									}
									rowElement.Cells.Add(cell);
								}
							} // for each field
							if (pivot == false)
							{
								msg.Rows.Add(rowElement);
							}
							first = false;

						} // valid row key
					} // foreach row in table.

				} // database columns
				// Unless zero rows are allowed, a message with no matching rows still gets one row
				// of empty cells, one per header.
				if (msg.Rows.Count == 0 && !ALLOW_ZERO_ROWS)
				{
					// ship empty columns, field never matched a row key...
					rowElement = new MsgRow();
					for (int j = 0; j < msg.Headers.Count; j++)
					{
						cell = new MsgCell();
						cell.Text = string.Empty;
						rowElement.Cells.Add(cell);
					}
					msg.Rows.Add(rowElement);
				}

			} // lock

		}

		#endregion Public Methods

		#region IMessage Implementation

		/// <summary>
		/// Clear each of the internal collection objects.
		/// </summary>
		private void Reset()
		{
			if(m_fieldList != null)
			{
				m_fieldList.Clear();
			}
			if(m_rowKeys != null)
			{
				m_rowKeys.Clear();
			}
			if(m_params != null)
			{
				m_params.Clear();
			}
			if(m_data != null)
			{
				m_data.Clear();
			}
		}

		/// <summary>
		/// Use this member to add a scene to the pool of scenes to
		/// be searched when presenting a film strip.
		/// </summary>
		/// <param name="pool"></param>
		public virtual void DeserializeMessage(XmlReader reader, MessageList pool)
		{
			string attr = reader.GetAttribute("UniqueID");
			bool check;
			IMessage msg = null;

			if (pool == null)
			{
				msg = new DisplayMessage();
				msg.UniqueID = attr;
				attr = reader.GetAttribute("Name");
				msg.Name = attr;
				attr = reader.GetAttribute("Type");
				msg.Type = attr;
				this.m_scenes.Add(msg);
				return;
			}
			check = true;
			// A referenced scene is matched by UniqueID. An unknown reference is added to the pool
			// as a stub, so later references to the same id share that instance.
			for (int i = 0; i < pool.Count; i++)
			{
				msg = pool[i];
				if (msg.UniqueID.Equals(attr))
				{
					this.m_scenes.Add(msg);
					check = false;
					break;
				}
			}
			if (check == true)
			{
				// This means we did not find the refererence scene message
				msg = new DisplayMessage();
				msg.UniqueID = attr;
				attr = reader.GetAttribute("Name");
				msg.Name = attr;
				attr = reader.GetAttribute("Type");
				msg.Type = attr;
				this.m_scenes.Add(msg);
				pool.Add(msg);
			}
			return;
		}

		/// <summary>
		/// Type of the message.
		/// </summary>
		public string Type 
		{
			get { return m_type.ToString(); }
			set 
			{ 
				// The match is exact and case-sensitive. Any unknown name, including "Scene" in
				// other casing, becomes Text.
				if(value.Equals(MessageTypes.Data.ToString()))
				{
					m_type = MessageTypes.Data;
				}
				else if(value.Equals(MessageTypes.ExternalFile.ToString()))
				{
					// external file so that other data files like CSV are recognized...
					m_type = MessageTypes.ExternalFile;
				}
				else if(value.Equals(MessageTypes.FilmStrip.ToString()))
				{
					m_type = MessageTypes.FilmStrip;
				}
				else if(value.Equals(MessageTypes.Scene.ToString()))
				{
					m_type = MessageTypes.Scene;
				}
				else if(value.Equals(MessageTypes.MediaStream.ToString()))
				{
					m_type = MessageTypes.MediaStream;
				}
				else if(value.Equals(MessageTypes.Monitor.ToString()))
				{
					m_type = MessageTypes.Monitor;
				}
				else if(value.Equals(MessageTypes.Quick.ToString()))
				{
					m_type = MessageTypes.Quick;
				}
				else if(value.Equals(MessageTypes.Report.ToString()))
				{
					m_type = MessageTypes.Report;
				}
				else if(value.Equals(MessageTypes.Transition.ToString()))
				{
					m_type = MessageTypes.Transition;
				}
				else
				{
					m_type = MessageTypes.Text;
				}
			}
		}

		/// <summary>
		/// Date and Time time stamp for determining most recent message.
		/// </summary>
		public DateTime Modified 
		{
			get { return m_modTime;  }
			set { m_modTime = value; }
		}

		/// <summary>
		/// Just a name used for identification / development
		/// </summary>
		public string Name 
		{
			get { return m_name;  }
			set { m_name = value; }
		}

		/// <summary>
		/// Track the message by its unique ID.
		/// </summary>
		public string UniqueID 
		{
			get { return m_guid;  }
			set { m_guid = value; }
		}

		#endregion IMessage Implementation

		#region Serialization / Deserialization

		/// <summary>
		/// Serialize as a reference element for inclusion as a film strip
		/// or master page scene.
		/// </summary>
		/// <param name="writer"></param>
		public void SerializeReference(XmlWriter writer)
		{
			Serialize(writer, true);
		}

		/// <summary>
		/// Serialize
		/// </summary>
		/// <param name="writer"></param>
		public void Serialize(XmlWriter writer)
		{
			Serialize(writer, false);
		}

		/// <summary>
		/// Serialize / Don't serialize the film strip, scene or monitor parts.
		/// </summary>
		/// <param name="writer"></param>
		public void Serialize(XmlWriter writer, bool refOnly)
		{
			writer.WriteStartElement(XML_TAG);
			writer.WriteAttributeString("Name", m_name);
			writer.WriteAttributeString("Type", m_type.ToString());
			// The date is written and read with the current culture, so both sides must share
			// culture settings for Modified to round-trip.
			writer.WriteAttributeString("Modified", Convert.ToString(m_modTime));
			writer.WriteAttributeString("UniqueID", this.UniqueID);
			writer.WriteAttributeString("IsDisplayBlock", this.m_displayBlock.ToString());
			if(refOnly == false)
			{
				writer.WriteAttributeString("AutoStart", Convert.ToString(m_autoStart));
				if(m_type == MessageTypes.Text || m_type == MessageTypes.Quick)
				{
					writer.WriteAttributeString("AlertTone", m_tone);
					writer.WriteAttributeString("FullSize", Convert.ToString(m_fullSize));
					if(m_effect != null)
					{
						writer.WriteAttributeString("SpecialEffect", m_effect);
					}
					if (m_text != null)
					{
						writer.WriteAttributeString(TEXT_TYPE, m_text);
					}
					if(m_data.Count > 0)
					{
						m_data.Serialize(writer);
					}
				}
				else if(m_type == MessageTypes.Data || m_type == MessageTypes.Monitor || m_type == MessageTypes.Report)
				{
					if(m_tableName != null)
					{
						writer.WriteAttributeString("TableName", m_tableName);
					}
					if(m_tableClass != null)
					{
						writer.WriteAttributeString("TableClass", m_tableClass);
					}
					if (m_type == MessageTypes.Monitor)
					{
						writer.WriteAttributeString("DataView", m_viewMode.ToString());
					}
					if (m_transition != TransitionModes.None)
					{
						writer.WriteAttributeString(TRANSITION_TYPE, Convert.ToInt32(m_transition).ToString());
					}
					if (m_params.Count > 0) 
					{
						string key;
						string val;

						IEnumerator enumerator = m_params.Keys.GetEnumerator();
						while (enumerator.MoveNext())
						{
							key = enumerator.Current.ToString();
							val = m_params[key];
							writer.WriteStartElement("Parameter");
							writer.WriteAttributeString("Name", key);
							writer.WriteAttributeString("Value", val);
							writer.WriteEndElement();
						}
					}
					if(m_rowKeys.Count > 0)
					{
						writer.WriteStartElement("RowKeys");
						for(int i=0; i < m_rowKeys.Count; ++i)
						{
							// Keys with a null ID are not written, so they are lost on copy or
							// reload.
							if(m_rowKeys[i].ID != null)
							{
								writer.WriteStartElement("RowKey");
								writer.WriteAttributeString("Key", m_rowKeys[i].ID.ToString());
								if(m_rowKeys[i].Name != null)
								{
									writer.WriteAttributeString("Name", m_rowKeys[i].Name);
								}
								if(m_rowKeys[i].Moniker != null)
								{
									writer.WriteAttributeString("Moniker", m_rowKeys[i].Moniker);
								}
								writer.WriteEndElement();
							}
						}
						writer.WriteEndElement();
					}
					SerializeFields(writer);
				}
				else if (m_type == MessageTypes.Scene)
				{
					writer.WriteAttributeString("HasTitle", m_hasTitle.ToString());
					writer.WriteAttributeString("HasTicker", m_hasTicker.ToString());
					if (m_template != null && m_template.Length > 0)
					{
						writer.WriteAttributeString("Template", m_template);
					}
					writer.WriteAttributeString(TRANSITION_TYPE, Convert.ToInt32(m_transition).ToString());
					if (m_dataRegions != null && m_dataRegions.Count > 0)
					{
						writer.WriteStartElement("DataRegions");
						foreach (DisplayRegion region in m_dataRegions)
						{
							region.Serialize(writer);
						}
						writer.WriteEndElement();
					}
				} 
				else if (m_type == MessageTypes.FilmStrip)
				{
					writer.WriteAttributeString("IsSlideShow", m_slideShow.ToString());
					// The import file is written for a film strip only when it is a slide show.
					if(m_slideShow && m_externalFile != null)
					{
						writer.WriteStartElement("ImportFile");
						writer.WriteAttributeString("UniqueID", m_externalFile.UniqueID);
						writer.WriteAttributeString("OriginalName", m_externalFile.OriginalName);
						writer.WriteEndElement();
					}
					if(m_scenes.Count > 0)
					{
						writer.WriteStartElement("Scenes");
						for (int i = 0; i < m_scenes.Count; i++)
						{
							DisplayMessage msg = (DisplayMessage)m_scenes[i];
							msg.SerializeReference(writer);
						}
						writer.WriteEndElement();
					}
					else
					{
						LogUtil.Log("No scenes for film strip " + m_name);
					}
				}
				else if (m_type == MessageTypes.ExternalFile)
				{
					writer.WriteAttributeString(TRANSITION_TYPE, Convert.ToInt32(m_transition).ToString());
					if(m_externalFile != null)
					{
						writer.WriteStartElement("ImportFile");
						writer.WriteAttributeString("UniqueID", m_externalFile.UniqueID);
						writer.WriteAttributeString("OriginalName", m_externalFile.OriginalName);
						writer.WriteAttributeString("Modified", m_externalFile.ModTime.ToString());
						writer.WriteEndElement();
					}
				}
				else if (m_type == MessageTypes.Transition)
				{
					if (m_effect != null)
					{
						writer.WriteAttributeString("SpecialEffect", m_effect);
					}
				}
				// Film strips write no schedule; a loaded film strip keeps the default one.
				if(m_sched != null && m_type != MessageTypes.FilmStrip)
				{
					m_sched.Serialize(writer);
				}

				if(m_fontDescriptor != null && m_type == MessageTypes.Text)
				{
					m_fontDescriptor.Serialize(writer);
				}				
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// De-Serialize the message.
		/// </summary>
		/// <param name="reader"></param>
		public void Deserialize(XmlReader reader)
		{
			Deserialize(reader, null);
		}

		/// <summary>
		/// De-Serialize the message.
		/// </summary>
		/// <param name="reader"></param>
		public void Deserialize(XmlReader reader, VisionData owner)
		{
			string attr;
			string name;
			string val;

			// Strongly encourage the correct start element...
			while (reader.NodeType != XmlNodeType.Element)
			{
				if (!reader.Read())
				{
					break;
				}
			}
			name = reader.Name;

			// Continue to process the message...
			if (reader.NodeType == XmlNodeType.Element)
			{
				// Reset clears fields, row keys, parameters and segments only. Scenes, regions,
				// schedule and font are replaced only when their elements are present.
				Reset();
				// These are the same for message types.
				m_name = reader.GetAttribute("Name");

				attr = reader.GetAttribute("Type");
				if (attr == null)
				{
					m_type = MessageTypes.Text;
				}
				else
				{
					Type = attr;
				}
				
				attr = reader.GetAttribute("UniqueID");
				if (attr != null)
				{
					m_guid = attr;
				}

				attr = reader.GetAttribute("IsDisplayBlock");
				if (attr != null)
				{
					m_displayBlock = Convert.ToBoolean(attr);
				}

				// Process the attributes based of the message type.
				attr = reader.GetAttribute("Modified");
				// Any exception from the date or type-specific attributes is swallowed, and the
				// remaining attributes of that block are left at their previous values.
				try
				{
					if (attr != null)
					{
						m_modTime = DateTime.Parse(attr);
					}
				
					/* This code looks for the attribute associated with the message type
					 * and grab the data if found...
					 */
					if(m_type == MessageTypes.Text || m_type == MessageTypes.Quick || m_type == MessageTypes.Transition)
					{
						attr = reader.GetAttribute("Beep");
						if(attr != null)
						{
							this.Beep = Convert.ToBoolean(attr);
						}
						attr = reader.GetAttribute("AlertTone");
						if (attr != null)
						{
							m_tone = attr;
						}
						attr = reader.GetAttribute("Duration");
						if(attr != null)
						{
							m_dur = Convert.ToInt32(attr);
						}
						attr = reader.GetAttribute("FullSize");
						if(attr != null)
						{
							m_fullSize = Convert.ToBoolean(attr);
						}
						attr = reader.GetAttribute("SpecialEffect");
						if(attr != null)
						{
							m_effect = attr;
						}
						attr = reader.GetAttribute(TEXT_TYPE);
						if(attr != null)
						{
							m_text = attr;
						}
					}
					else if(m_type == MessageTypes.Data || m_type == MessageTypes.Report || m_type == MessageTypes.Monitor)
					{
						attr = reader.GetAttribute("TableName");
						if(attr != null)
						{
							m_tableName = attr;
						}
						attr = reader.GetAttribute("TableClass");
						if(attr != null)
						{
							m_tableClass = attr;
						}
					}
					else
					{	// this.m_type == MessageTypes.Scene || this.m_type == MessageTypes.FilmStrip || this.m_type == MessageTypes.ExternalFile
						attr = reader.GetAttribute(TRANSITION_TYPE);
						if(attr != null)
						{
							try { m_transition = (TransitionModes)int.Parse(attr); } catch {}
						}
					}

				}
				catch(Exception ex)
				{
					attr = ex.ToString();
				}

				/* This code is used for all message types...
				 */
				attr = reader.GetAttribute("AutoStart");
				if(attr != null)
				{
					m_autoStart = Convert.ToBoolean(attr);
				}
				if(m_type == MessageTypes.Scene)
				{
					attr = reader.GetAttribute("Template");
					if (attr != null)
					{
						m_template = attr;
					}
					attr = reader.GetAttribute("HasTitle");
					if(attr != null)
					{
						try { m_hasTitle = bool.Parse(attr); } catch {}
					}
					attr = reader.GetAttribute("HasTicker");
					if(attr != null)
					{
						try { m_hasTicker = bool.Parse(attr); } catch {}
					}
				}
				else if (m_type == MessageTypes.FilmStrip)
				{
					attr = reader.GetAttribute("IsSlideShow");
					if(attr != null)
					{
						try { m_slideShow = bool.Parse(attr); } catch {}
					}
				}
				attr = reader.GetAttribute("DataView");
				if (attr != null)
				{
					if(DataViewModes.ListView.ToString().Equals(attr))
					{
						m_viewMode = DataViewModes.ListView;
					}
					else
					{
						m_viewMode = DataViewModes.TableView;
					}
				}
				// Transition is read again for every type, so Data and Monitor messages also pick
				// it up.
				attr = reader.GetAttribute(TRANSITION_TYPE);
				if(attr != null)
				{
					try { m_transition = (TransitionModes)int.Parse(attr); } catch {}
				}

				/*
				 * This is largely all of the code that reads in the body
				 * of the message element.
				 */
				if (reader.IsEmptyElement == false)
				{
					while (reader.NodeType != XmlNodeType.EndElement || reader.Name.Equals(name) == false)
					{					
						if (!reader.Read())
						{
							break;
						}
						// Process the first element (segment / header, row or film strip)
						// and child elements thereof...
						if (reader.NodeType == XmlNodeType.Element)
						{
							if (reader.Name.Equals("SegmentList"))
							{
								// usually text, scene or template...
								m_data.Deserialize(reader);
							}
							else if (reader.Name.Equals("Fields"))
							{
								// usually data or monitor...
								DeserializeFields(reader);
							}
							else if (reader.Name.Equals("RowKeys"))
							{
								// usually data or monitor...
								if(reader.IsEmptyElement == false)
								{
									DeserializeKeys(reader);
								}
							}
							else if (reader.Name.Equals("MsgSchedule"))
							{
								if (m_sched == null)
								{
									m_sched = new MsgSchedule();
								}
								m_sched.Deserialize(reader);
							}
							else if (reader.Name.Equals("FontDescriptor"))
							{
								if (m_fontDescriptor == null)
								{
									m_fontDescriptor = new FontDescriptor.FontDescriptor();
								}
								m_fontDescriptor.Deserialize(reader);
							}
							else if(reader.Name.Equals("Parameter"))
							{
								// A list of name / value (parameter) pairs used for the 
								// data selection criteria within a message.
								attr = reader.GetAttribute("Name");
								if(attr != null && attr.Length > 0)
								{
									val = reader.GetAttribute("Value");
									if(val != null && val.Length > 0)
									{
										// A repeated Parameter name replaces the earlier value.
										// Parameters with an empty name or value are skipped.
										if(m_params[attr] != null)
										{
											m_params[attr] = val;
										}
										else
										{
											m_params.Add(attr, val);
										}
									}
								}
							}
							else if(reader.Name.Equals("ImportFile"))
							{
								// Unique ID of the file - used to lood the file in the import directory.
								attr = reader.GetAttribute("UniqueID");
								if(attr != null)
								{
									m_externalFile = new ImportFile();
									m_externalFile.UniqueID = attr;
									attr = reader.GetAttribute("OriginalName");
									if(attr != null)
									{
										m_externalFile.OriginalName = attr;
									}
									attr = reader.GetAttribute("Modified");
									if (attr != null)
									{
										try 
										{ 
											m_externalFile.ModTime = DateTime.Parse(attr); 
										} 
										catch {}
									}
								}
							}
							else if(reader.Name.Equals("DataRegions"))
							{
								// Vision data areas within the message for scenes and templates
								// used for placing values into the scene / template...
								m_dataRegions = new RegionList();
								if (reader.IsEmptyElement == false)
								{
									m_dataRegions.Deserialize(reader, owner);
								}
							}
							else if(reader.Name.Equals("Scenes"))
							{
								// Only for film strips...
								m_scenes = new MessageList();
								if(reader.IsEmptyElement == false)
								{
									while (reader.NodeType != XmlNodeType.EndElement || reader.Name.Equals("Scenes") == false)
									{					
										if (!reader.Read())
										{
											break;
										}
										if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals(XML_TAG) == true)
										{
											// Without an owner there is no pool, so each scene
											// reference becomes a stub holding only id, name and
											// type.
											DeserializeMessage(reader, owner != null ? owner.MessagePool : null);
										}
									} // end while
								} // empty element
							} // end Scenes						
						} // NodeType == Element
					} // message
				} // is empty
			} // this should be the message type
		}

		#endregion Serialization / Deserialization

		public string ToHTML()
		{
			string value = null;
			MsgField field;
			int rowCount = 0;

			if (m_type == MessageTypes.Data)
			{
				int cols;

				StringWriter sw = new StringWriter();
				XmlTextWriter xw = new XmlTextWriter(sw);

				xw.WriteStartElement("TABLE");
				xw.WriteAttributeString("name", m_name);
				xw.WriteAttributeString("id", m_guid.ToString());
				xw.WriteAttributeString("class", "TEXT");				
				xw.WriteStartElement("TBODY");
				xw.WriteStartElement("TR");
				for ( cols = 0; cols < m_fieldList.Count; cols++)
				{
					field = (MsgField)m_fieldList[cols];
					xw.WriteStartElement("TH");
					xw.WriteStartElement("FONT");
					xw.WriteAttributeString("Color", field.HeaderColor);
					xw.WriteEndElement();
					xw.WriteString(field.Moniker);
					xw.WriteEndElement();
				}
				xw.WriteEndElement();
				if (m_tableRef != null)
				{
					if (m_rowKeys.Count > 0)
					{
						DataRow row;
						string tag;

						for (int j = 0; j < m_rowKeys.Count; j++)
						{
							row = null;
							tag = m_rowKeys[j].Name;
							if (tag == null)
							{
								tag = m_rowKeys[j].ID.ToString();
							}
							object obos;
							for (int i = 0; i < m_tableRef.Rows.Count; i++)
							{
								row = m_tableRef.Rows[i];
								obos = row[0];
								// A row matches when column 0 equals the key's Name, or its ID
								// text when Name is null. Matching uses object.Equals, so column 0
								// must hold a string.
								if (obos != null && obos.Equals(tag))
								{
									break;
								}
								row = null;
							}
							if (row != null)
							{
								rowCount++;

								string str;
								uint uivalue;
								object element = null;
								xw.WriteStartElement("TR");
								xw.WriteAttributeString("name", tag);
								for (cols = 0; cols < m_fieldList.Count; cols++)
								{
									field = (MsgField)m_fieldList[cols];
									element = row[field.ColumnName];

									DataColumn col = m_tableRef.Columns[field.ColumnName];
									uivalue = uint.MaxValue;
									if (element == null) 
									{
										str = "N/A";
									}
									else
									{
										str = Convert.ToString(element);
										if (col.ExtendedProperties["EntityType"] != null)
										{
											if (str.Equals("NaN"))
											{
												str = "0";
											}
											if (col.ExtendedProperties["EntityType"].Equals("Seconds"))
											{
												try 
												{
													UInt32 seconds = Convert.ToUInt32(str);
													uivalue = seconds;

													TimeSpan time = TimeSpan.FromSeconds(seconds);

													StringBuilder sb = new StringBuilder(time.ToString());
													
													// Same format as in CopyTo but without removing the
													// leading zero. For example, 125 s gives "02:05".
													if (sb.ToString().IndexOf(".") == -1 && time.Hours == 0)
													{
														sb.Remove(0,3);
													}

													str = sb.ToString();
												}
												catch (Exception te)
												{
													LogUtil.Log("DisplayMessage.ToHTML() Time format exception: " + te.Message);
												}
											}
										}
									}

									xw.WriteStartElement("TD");
									string color = "Lime";
														
									if (field.DataThreshold != null)
									{
										try
										{
											if (str.Equals("NaN"))
											{
												uivalue = (UInt32) 0;
											}
											else if (uivalue == uint.MaxValue)
											{
												uivalue = Convert.ToUInt32(str);
											}
										}
										catch (Exception tex)
										{
											LogUtil.Log("DisplayMessage.ToHTML() Threshold test exception: " + tex.Message);
											uivalue = (UInt32) 0;
										}

										if (field.DataThreshold.TriggerOnGreaterThan == true)
										{
											if (uivalue > field.DataThreshold.Level2 && field.DataThreshold.Apply2 == true)
											{
												color = field.DataThreshold.Color2;
											}
											else if (uivalue > field.DataThreshold.Level1 && field.DataThreshold.Apply1 == true)
											{
												color = field.DataThreshold.Color1;
											}
											else if (field.DataThreshold.ApplyDefault == true)
											{
												color = field.DataThreshold.DefaultColor;
											}
										}
										else
										{
											if (uivalue < field.DataThreshold.Level2 && field.DataThreshold.Apply2 == true)
											{
												color = field.DataThreshold.Color2;
											}
											else if (uivalue < field.DataThreshold.Level1 && field.DataThreshold.Apply1 == true)
											{
												color = field.DataThreshold.Color1;
											}
											else if (field.DataThreshold.ApplyDefault == true)
											{
												color = field.DataThreshold.DefaultColor;
											}
										}
									}
									xw.WriteStartElement("FONT");
									xw.WriteAttributeString("color", color);
									xw.WriteString(str);
									xw.WriteEndElement();
									xw.WriteEndElement();
								}
								xw.WriteEndElement();
							}
						}
					}
				}
				else
				{
					xw.WriteStartElement("TR");
					xw.WriteString("NO DATA");
					xw.WriteEndElement();
				}
				xw.WriteEndElement();
				xw.WriteEndElement();
				value = sw.ToString();
				LogUtil.Log("Data Row Count: " + rowCount);
			}
			else
			{
				value = m_data.ToHTML();
			}
			return value;
		}
	}
}
