/*
 * Holds a tabular message, made of header cells, rows of colored cells and name/value parameters,
 * and converts it to and from XML. Serialize uses BuildTable to render the table as HTML-like
 * markup into m_text, then writes the message attributes, the Parameter elements and the markup as
 * CDATA inside a Contents element. Deserialize reads the same layout back and passes the Contents
 * text to Parse, which rebuilds Headers and Rows one row at a time through ParseRow. m_text is the
 * state both directions share, and ToHTML returns whatever it last held. ToDataTable and ToString
 * give other views of the same headers and rows.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace Vision.Data
{
	[Serializable]
	public class DataMessage : IMessage
	{
		/// <summary>
		/// This is the Type value the class writes and falls back to; ToString produces CSV only
		/// while Type still equals it.
		/// </summary>
		protected const string TYPE_DATA = "Data";
		protected string m_type;
		/// <summary>
		/// Holds the table markup. Serialize sets it from BuildTable and Deserialize sets it from
		/// Contents, and Parse reads it. It is null on a new message, so ToHTML returns null until
		/// one of those runs.
		/// </summary>
		protected string m_text;
		protected DateTime m_modTime;
		protected string m_name;
		protected string m_id;
		/// <summary>
		/// Backs DisplayTime. It is 10 unless set directly or read from the DisplayTime attribute.
		/// </summary>
		protected int m_holdTime;
		/// <summary>
		/// ParseRow sets this true when any parsed row has a Depth above zero; Parse does not reset
		/// it.
		/// </summary>
		protected bool m_hierarchical;
		/// <summary>
		/// BuildTable and the copy constructor cast every entry to MsgHeader, so only MsgHeader
		/// instances may be added.
		/// </summary>
		protected CellList m_headers;
		protected RowList m_rows;
		/// <summary>
		/// Written out as Parameter elements. Deserialize merges into this collection without
		/// clearing it first.
		/// </summary>
		protected NameValueCollection m_params;
		
		public DataMessage()
		{
			m_type = TYPE_DATA;
			m_name = null;
			// Each new message gets a fresh GUID string as its id; the copy constructor keeps the
			// original's id instead.
			m_id = Guid.NewGuid().ToString();
			m_modTime = DateTime.Now;
			m_text = null;
			m_holdTime = 10;
			m_hierarchical = false;
			m_headers = new CellList();
			m_rows = new RowList();
			m_params = new NameValueCollection();
		}

		/// <summary>
		/// Copies name, id, modified time and display time, and builds new header, row and cell
		/// objects with the same color, text, threshold and depth, so edits to the copy's cells
		/// don't reach the original. Threshold objects are shared by reference, Parameters start
		/// empty and Type is reset to Data.
		/// </summary>
		public DataMessage(DataMessage orig)
		{
			m_type = TYPE_DATA;
			m_name = orig.Name;
			m_id = orig.UniqueID;
			m_modTime = orig.Modified;
			m_text = null;
			m_holdTime = orig.DisplayTime;
			m_hierarchical = false;
			m_headers = new CellList();
			for(int hdrIdx=0; hdrIdx < orig.Headers.Count; hdrIdx++)
			{
				MsgHeader newHeader = new MsgHeader();
				// Throws InvalidCastException if the original holds a plain MsgCell header.
				MsgHeader h = (MsgHeader)orig.Headers[hdrIdx];

				newHeader.Color = h.Color;
				newHeader.Text = h.Text;
				newHeader.DataThreshold = h.DataThreshold;
				m_headers.Add(newHeader);
			}
			m_rows = new RowList();
			for(int rowIdx=0; rowIdx < orig.Rows.Count; rowIdx++)
			{
				MsgRow row = new MsgRow();
				MsgCell cell;

				row.Depth = orig.Rows[rowIdx].Depth;
				for(int cellIdx=0; cellIdx < orig.Rows[rowIdx].Cells.Count; cellIdx++)
				{
					cell = new MsgCell();
					cell.Color = orig.Rows[rowIdx].Cells[cellIdx].Color;
					cell.Text = orig.Rows[rowIdx].Cells[cellIdx].Text;
					row.Cells.Add(cell);
				}
				m_rows.Add(row);
			}
			m_params = new NameValueCollection();
		}

		public int DisplayTime
		{
			get { return m_holdTime; }
			set { m_holdTime = value; }
		}

		public CellList Headers
		{
			get { return m_headers; }
			set { m_headers = value; }
		}


		public RowList Rows
		{
			get { return m_rows; }
			set { m_rows = value; }
		}

		public bool IsHierarchical
		{
			get { return m_hierarchical; }
			set { m_hierarchical = value; }
		}

		public NameValueCollection Parameters
		{
			get { return m_params; }
			set { m_params = value; }
		}

		/// <summary>
		/// Builds a DataTable named after Name, or after UniqueID when Name is null. It has one
		/// column per header text and one row per message row, and cells are filled by position. A
		/// row with more cells than headers makes the row indexer throw, and a row with fewer
		/// leaves its trailing columns as DBNull. Duplicate header texts make Columns.Add throw.
		/// </summary>
		public DataTable ToDataTable()
		{
			DataRow row;
			DataColumn column;
			int colIdx;

			string name = Name;

			if(name == null)
			{
				name = UniqueID;
			}

			DataTable table = new DataTable(name);
			foreach(MsgCell h in Headers)
			{
				column = new DataColumn(h.Text);
				table.Columns.Add(column);
			}

			foreach(MsgRow r in Rows)
			{
				row = table.NewRow();
				colIdx = 0;
				foreach(MsgCell c in r.Cells)
				{
					row[colIdx] = c.Text;
					colIdx++;
				}
				table.Rows.Add(row);
			}
			// Marks every added row as Unchanged, so callers get a table with no pending edits.
			table.AcceptChanges();
			return table;
		}

		/// <summary>
		/// Rebuilds Headers and Rows from m_text; null or empty text leaves both as they were. Only
		/// TR elements matter here. ParseRow consumes each TR through its end tag, so this loop
		/// resumes after the row.
		/// </summary>
		protected void Parse()
		{
			string type = null;
			bool firstRow = true;
			if(m_text == null)
			{
				return;
			}
			
			if(m_text.Length == 0)
			{
				return;
			}

			// Headers starts empty and is replaced when a row containing TH is read. A table with
			// no header row therefore leaves Headers empty.
			m_headers = new CellList();
			m_rows.Clear();

			StringReader sr = new StringReader(m_text);
			
			// External resources are not resolved while the table text is read.
			XmlTextReader reader = new XmlTextReader(sr);
			reader.XmlResolver = null;
			while (reader.Read()) 
			{
				if(reader.NodeType == XmlNodeType.Element) 
				{
					// Tag names are compared upper-cased, so tr and TR both count.
					type = reader.Name.ToUpper();
					if(type.Equals("TABLE"))
					{
						// scope is the data table
					}
					else if(type.Equals("TR")) 
					{
						// a data row, parse it. BuildTable writes the header row first, as an
						// empty TR when there are no headers; that one is no data row.
						if(!firstRow || !reader.IsEmptyElement)
						{
							ParseRow(reader);
						}
						firstRow = false;
					}
				}
			}
		}

		/// <summary>
		/// Reads one TR element, starting on its start tag, and stops on its end tag. A TD or TH
		/// opens a new cell. A following FONT sets that cell's color, a Threshold attaches only
		/// while inside a TH, and a text node sets the cell's text. A row with any TH replaces
		/// Headers as a whole; any other row is appended to Rows.
		/// </summary>
		protected void ParseRow(XmlTextReader reader)
		{
			bool moreTags = !reader.IsEmptyElement;
			Threshold t = null;
			MsgCell cell = null;
			MsgHeader hdr = null;
			MsgRow row = new MsgRow();
			// The end-of-row match uses the tag exactly as written, unlike the upper-cased element
			// checks.
			string tag = reader.Name;
			string lower;
			string s = null;
			string text = null;

			// Read the depth
			text = reader.GetAttribute("Depth");
			if( (text != null) && (text.Length > 0) )
			{
				try 
				{
					// A non-numeric Depth is ignored and the row keeps its default depth.
					row.Depth = int.Parse(text);
					if(row.Depth > 0)
					{
						m_hierarchical = true;
					}
				}
				catch
				{
				}
			}

			// Read the summary
			text = reader.GetAttribute("Summary");
			if ((text != null) && (text.Length > 0)) 
			{
				try 
				{
					// Boolean.Parse accepts True or False in any case, which matches what
					// BuildTable writes; any other value is ignored.
					row.IsSummary = Boolean.Parse(text);
				} 
				catch {}
			}

			while(moreTags) 
			{
				// If the input ends early, the row still keeps the cells read so far.
				if(!reader.Read()) break;
				if (reader.NodeType == XmlNodeType.Element) 
				{
					// examine tags
					lower = reader.Name.ToUpper();
					if(lower.Equals("TD")) 
					{
						cell = new MsgCell();
						row.Cells.Add(cell);
						// Clearing hdr keeps a Threshold that follows a TD from being attached to
						// an earlier TH.
						hdr = null;
					}
					else if(lower.Equals("TH")) 
					{
						row.IsHeader = true;
						hdr = new MsgHeader();
						cell = hdr;
						row.Cells.Add(cell);
					}
					else if(lower.Equals("FONT")) 
					{
						s = reader.GetAttribute("Color");
						if(s == null)
						{
							// BuildTable writes this attribute in lower case, so both spellings
							// are accepted.
							s = reader.GetAttribute("color");
						}
						if((s != null) && (cell != null)) 
						{
							cell.Color = s;
						}
					}
					else if(String.Compare(lower, "Threshold", true) == 0)
					{
						t = new Threshold();
						// Threshold reads its own element from the reader, and it is attached only
						// when the current cell is a header.
						t.Deserialize(reader);
						if(hdr != null)
						{
							hdr.DataThreshold = t;
						}
					}
				} 
				else if (reader.NodeType == XmlNodeType.EndElement) 
				{
					// is this the end of our table?
					if(reader.Name.Equals(tag)) 
					{
						// this is the expected break from the loop
						break;
					}
				} 
				else if (reader.NodeType == XmlNodeType.Text) 
				{
					// ReadString collects the text and moves the reader on to the markup that
					// follows, normally the cell's end tag.
					s = reader.ReadString();
					if((s != null) && (cell != null)) 
					{
						cell.Text = s;
					}
				}
			}
			
			if(row.IsHeader)
			{
				// The whole cell list becomes Headers, so a second header row replaces the first.
				m_headers = row.Cells;
			}
			else
			{
				m_rows.Add(row);
			}
		}

		/// <summary>
		/// Writes a TABLE element with name, id and class attributes around TBODY. Inside it comes
		/// one TR of TH cells, written even with no headers, which gives the empty first TR that
		/// Parse skips. Then comes one TR of TD cells per row. Each cell holds an empty FONT
		/// element with its color before its text, so ParseRow applies the color to the cell it has
		/// just opened.
		/// </summary>
		protected string BuildTable()
		{
			MsgCell c;
			MsgHeader hdr;
			MsgRow r;
			string table = "";
			StringWriter sw = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(sw);

			writer.WriteStartElement("TABLE");
			writer.WriteAttributeString("name", m_name);
			writer.WriteAttributeString("id", UniqueID);
			writer.WriteAttributeString("class", "TEXT");
			writer.WriteStartElement("TBODY");
			writer.WriteStartElement("TR");
			for(int colIdx=0; colIdx<m_headers.Count; colIdx++)
			{
				hdr = (MsgHeader)m_headers[colIdx];
				writer.WriteStartElement("TH");
				writer.WriteStartElement("FONT");
				writer.WriteAttributeString("color", hdr.Color);
				writer.WriteEndElement();
				if(hdr.DataThreshold != null) 
				{
					hdr.DataThreshold.Serialize(writer);
				}
				writer.WriteString(hdr.Text);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			for(int rowIdx=0; rowIdx<m_rows.Count; rowIdx++)
			{
				r = m_rows[rowIdx];
				writer.WriteStartElement("TR");
				// Depth and Summary are written only when they differ from their defaults; when
				// they are absent, ParseRow leaves the defaults in place.
				if(r.Depth > 0)
				{
					writer.WriteAttributeString("Depth", r.Depth.ToString());
				}
				
				if (r.IsSummary) 
				{
					writer.WriteAttributeString("Summary", r.IsSummary.ToString());
				}    
			
				for(int cellIdx=0; cellIdx < r.Cells.Count; cellIdx++)
				{
					c = r.Cells[cellIdx];
					writer.WriteStartElement("TD");
					writer.WriteStartElement("FONT");
					writer.WriteAttributeString("color", c.Color);
					writer.WriteEndElement();
					writer.WriteString(c.Text);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
			writer.WriteEndElement();
			table = sw.ToString();
			return table;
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

		/// <summary>
		/// Writes a root element named after the runtime type, then the message attributes, one
		/// Parameter element per key and finally Contents. Calling it also refreshes m_text, so
		/// ToHTML afterwards returns the built table.
		/// </summary>
		public void Serialize(System.Xml.XmlWriter writer)
		{
			// write the root
			writer.WriteStartElement(this.GetType().Name);

			writer.WriteAttributeString("Name", m_name);
			writer.WriteAttributeString("Type", m_type);
			// Convert.ToString uses the current culture, and Deserialize parses the value back
			// under the current culture, so writer and reader need matching culture settings.
			writer.WriteAttributeString("Modified", Convert.ToString(m_modTime));
			writer.WriteAttributeString("UniqueID", m_id);
			writer.WriteAttributeString("DisplayTime", Convert.ToString(m_holdTime));

			if(m_params.Count > 0)
			{
				foreach(object key in m_params.Keys)
				{
					string p = key.ToString();
					// Reading by key returns all the values stored under that key, joined by
					// commas.
					string v = m_params[p];
					writer.WriteStartElement("Parameter");
					writer.WriteAttributeString("Name", p);
					writer.WriteAttributeString("Value", v);
					writer.WriteEndElement();
				}
			}

			// serialize the body
			writer.WriteStartElement("Contents");
			m_text = BuildTable();
			writer.WriteCData(m_text);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		/// <summary>
		/// Treats the first element at or after the reader's position as the message root and reads
		/// its attributes first. A bad DisplayTime is logged, and attributes read before it keep
		/// their new values. The loop then reads children until the root's end tag: Contents is
		/// parsed into the table, and Parameter elements with a non-empty name and value are merged
		/// into Parameters.
		/// </summary>
		public void Deserialize(System.Xml.XmlReader reader)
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

			string name;
			string s;
            string rootData = reader.Name;
            int rootDepth = reader.Depth;

			if (reader.NodeType == XmlNodeType.Element) 
			{
				m_name = reader.GetAttribute("Name");
				m_type = reader.GetAttribute("Type");
				if(m_type == null)
				{
					m_type = TYPE_DATA;	
				}
				name = reader.GetAttribute("UniqueID");
				if(name != null)
				{
					m_id = name;
				}
				string dateString = null;
				try
				{
					dateString = reader.GetAttribute("Modified");
					if(dateString != null)
					{
						// On failure, TryParse sets m_modTime to DateTime.MinValue rather than
						// leaving it unchanged.
						DateTime.TryParse( dateString, out m_modTime);
					}

					// duration and hold time
					dateString = reader.GetAttribute("DisplayTime");
					if(dateString != null)
					{
						m_holdTime = int.Parse(dateString);
					}
				}
				catch (Exception e)
				{
					LogUtil.Log("TextMessage.Deserialize Exception: " + e.Message);
				}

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
							// ReadElementString accepts the CDATA section Serialize writes and
							// moves the reader past the Contents end tag.
							m_text = reader.ReadElementString();
							if (m_text != null && m_text.Length > 0)
							{
								Parse();
							}
                            // If that move has already brought the reader back to the root's
                            // level, such as its end tag, stop here rather than reading into
                            // whatever follows the root.
                            if (reader.Depth == rootDepth)
                            {
                                break;
                            }
						}
						else if (reader.Name.Equals("Parameter"))
						{
							name = reader.GetAttribute("Name");
							if(name != null && name.Length > 0)
							{
								s = reader.GetAttribute("Value");
								if(s != null && s.Length > 0)
								{
									// Assigning through the indexer replaces the value, whereas
									// Add would join a second value for the same name with a
									// comma. For example, two Parameter elements named Max with 5
									// and then 7 leave Max as 7.
									if(m_params[name] != null)
									{
										m_params[name] = s;
									}
									else
									{
										m_params.Add(name, s);
									}
								}
							}
						}
					}
                }
            }
		}

		/// <summary>
		/// Returns m_text as last set by Serialize or Deserialize, which may be null.
		/// </summary>
		public string ToHTML()
		{
			return m_text;
		}
		#endregion

		/// <summary>
		/// For Data messages, renders the headers and then each row as comma-separated lines with
		/// no quoting. For example, headers A and B with one row of 1 and 2 give A,B and 1,2 on
		/// separate lines. Other types return m_text.
		/// </summary>
		public override string ToString()
		{
			string value = string.Empty;
			// String == compares values, so a Type of Data read from XML also takes this branch.
			if(m_type == TYPE_DATA)
			{
				int colIdx;
				MsgRow r;
				StringBuilder builder = new StringBuilder();

				for (colIdx = 0; colIdx < m_headers.Count; colIdx++)
				{
					if (colIdx > 0)
					{
						builder.Append(",");
					}
					builder.Append(m_headers[colIdx].Text);
				}
				builder.AppendLine();
				
				for (colIdx = 0; colIdx < m_rows.Count; colIdx++)
				{
					r = m_rows[colIdx];
					for (int cellIdx = 0; cellIdx < r.Cells.Count; cellIdx++)
					{
						if(cellIdx > 0)
						{
							builder.Append(",");
						}
						builder.Append(r.Cells[cellIdx].Text);
					}
					builder.AppendLine();
				}
				value = builder.ToString();
			}
			else
			{
				value = m_text;
			}
			return value;
		}
	}
}
