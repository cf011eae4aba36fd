/*
 * Keeps an ordered list of ADO.NET DataSets, found by name or by a Caption extended property, and
 * writes them to and reads them from a custom XML layout. Two parallel lists hold the sets and
 * their names at matching indexes, so every add and remove touches both. Save and Serialize walk
 * container, set, table, columns and rows, writing one element per level. Load and Deserialize
 * read the same layout back, merging into sets and tables that already exist rather than replacing
 * them. Lookup misses, parse failures and copy errors are logged through LogUtil rather than
 * thrown.
 */
using System;
using System.Data;
using System.Xml;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Specialized;

namespace Vision.Data
{
	#region DataContainer
	/// <summary>
	/// DataContainer holds a collection of DataSets.
	/// </summary>
	[Serializable()]
	public class DataContainer
	{
		/// <summary>
		/// Extended-property key, and column XML attribute, for an alternate name; GetDataSet and
		/// GetTable fall back to a case-insensitive match on it when the exact name is missing.
		/// </summary>
		public const string CAPTION="Caption";
		/// <summary>
		/// Names of the sets in m_dataSets, kept at the same indexes; lookups find the index here
		/// and read the set from m_dataSets, so the two lists must change together.
		/// </summary>
		protected StringCollection m_DSNames;
		protected string m_name;       // arbitrary name for this data container
		protected ArrayList m_dataSets;

		public DataContainer()
		{
			m_dataSets = ArrayList.Synchronized(new ArrayList());
			m_DSNames = new StringCollection();
			m_name = null;
		}

		/// <summary>
		/// Construct a DataContainer and initialize its Name
		/// </summary>
		/// <param name="name">Name of the DataContainer</param>
		public DataContainer(string name) : this()
		{
			m_name = name;
		}

		/// <summary>
		/// Accessor to the DataContainer name string.
		/// </summary>
		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		/// <summary>
		/// Stores the set only if no stored set has the same DataSetName, but returns the argument
		/// either way, so on a duplicate the caller gets back its own unstored instance, not the
		/// one held here.
		/// </summary>
		public DataSet Add(DataSet ds)
		{
			if(m_DSNames.IndexOf(ds.DataSetName)<0)
			{
				m_DSNames.Add(ds.DataSetName);
				m_dataSets.Add(ds);
			}
			return ds;
		}

		/// <summary>
		/// Returns the stored set with this name if there is one, discarding the DataSet built
		/// first; otherwise stores and returns the new empty set. Names compare case-sensitively,
		/// so "Sales" and "sales" are separate entries.
		/// </summary>
		public DataSet Add(string name)
		{
			DataSet ds = new DataSet(name);
			int index = m_DSNames.IndexOf(name);
			if(index<0)
			{
				m_DSNames.Add(name);
				m_dataSets.Add(ds);
			}
			else
			{
				ds = (DataSet)m_dataSets[index];
			}
			return ds;
		}

		public int DataSetCount
		{
			get{ return m_dataSets.Count; }
		}

		/// <summary>
		/// Tries the exact name first; on a miss it scans every set for a Caption equal to name
		/// ignoring case, and the first match wins. For example a set named "ds1" with Caption
		/// "Scores" is returned for GetDataSet("scores"). A miss is logged and gives null.
		/// </summary>
		public DataSet GetDataSet(string name)
		{
			DataSet ds = null;
			int index = m_DSNames.IndexOf(name);
			if(index>=0)
			{
				ds = (DataSet)m_dataSets[index];
			}
			else
			{
				foreach(DataSet d in m_dataSets)
				{
					if(d.ExtendedProperties.ContainsKey(CAPTION))
					{
						string cap = d.ExtendedProperties[CAPTION] as string;
						if(String.Compare(name,cap,true)==0)
						{
							LogUtil.Log(String.Format("DataContainer.GetDataSet({0}) found via Caption",name));
							ds=d;
							break;
						}
					}
				}
			}
			if(ds==null)
			{
				LogUtil.Log(String.Format("DataContainer.GetDataSet({0}) Not found.",name));
			}
			return ds;
		}

		/// <summary>
		/// Any out-of-range index, including a negative one, gives null rather than throwing.
		/// </summary>
		public DataSet GetDataSet(int index)
		{
			DataSet ds = null;
			if(index<m_dataSets.Count && index>=0)
			{
				ds = (DataSet)m_dataSets[index];
			}
			return ds;
		}

		/// <summary>
		/// Removes from both lists at the same index to keep them aligned; unknown names are
		/// ignored, and unlike GetDataSet no Caption match is tried.
		/// </summary>
		public void RemoveDataSet(string name)
		{
			int index = m_DSNames.IndexOf(name);
			if(index>=0)
			{
				m_dataSets.RemoveAt(index);
				m_DSNames.RemoveAt(index);
			}
		}

		/// <summary>
		/// Resolves the set through GetDataSet, so set captions count too, then tries the exact
		/// table name and falls back to a case-insensitive table Caption match. Returns null, with
		/// a log line, if either the set or the table is not found.
		/// </summary>
		public DataTable GetTable(string dataSetName, string tableName)
		{
			DataTable table = null;
			DataSet ds = GetDataSet(dataSetName);
			if(ds!=null)
			{
				if(ds.Tables.Contains(tableName))
				{
					table = ds.Tables[tableName];
				}
				else
				{
					foreach(DataTable t in ds.Tables)
					{
						if(t.ExtendedProperties.ContainsKey(CAPTION))
						{
							string cap = t.ExtendedProperties[CAPTION] as string;
							if(String.Compare(tableName,cap,true)==0)
							{
								LogUtil.Log(String.Format("DataContainer.GetTable({0}, {1}) found via Caption",dataSetName, tableName));
								table=t;
								break;
							}
						}
					}
				}
			}
			if(table==null)
			{
				LogUtil.Log(String.Format("DataContainer.GetTable({0}, {1}) Not found.",dataSetName, tableName));
			}
			return table;
		}

		/// <summary>
		/// Create a copy of the DataContainer.
		/// </summary>
		/// <returns>A new DataContainer.</returns>
		public DataContainer Copy()
		{
			DataContainer newContainer = new DataContainer(m_name);
			try
			{
				// Each set is rebuilt from its name and EnforceConstraints only, and each table is
				// copied with DataTable.Copy, which carries schema and rows; set-level relations
				// and extended properties are not carried over.
				foreach(DataSet ds in m_dataSets)
				{
					DataSet newDS = new DataSet(ds.DataSetName);
					newDS.EnforceConstraints = ds.EnforceConstraints;
					newContainer.Add(newDS);
					foreach(DataTable dt in ds.Tables)
					{
						// Holds the source table's lock during the copy, so other code that locks
						// the same table object waits.
						lock(dt)
						{
							newDS.Tables.Add(dt.Copy());
						}
					}
				}
			}
			catch(Exception x)
			{
				// An error stops the copy part-way, and the partly filled container is still
				// returned.
				LogUtil.Log("DataContainer.Copy Error: "+x.Message);
				LogUtil.Log(x.StackTrace);
			}
			return newContainer;
		}

		/// <summary>
		/// A missing file is a silent no-op. With XmlResolver set to null the reader fetches no
		/// external resources such as DTDs. Both readers are closed in finally even when
		/// Deserialize throws.
		/// </summary>
		public void Load(string fileName)
		{
			if(File.Exists(fileName))
			{
				TextReader fs = new StreamReader(fileName);
				XmlTextReader reader = new XmlTextReader(fs);
				reader.XmlResolver = null;
				try
				{
					Deserialize(reader);
				}
				finally
				{
					reader.Close();
					fs.Close();
				}
			}
		}

		/// <summary>
		/// Skips forward to the first DataContainer element, then reads its children. Each DataSet
		/// element with a Name attribute is merged into the matching set, found by name or caption,
		/// or into a new one. Stops at the container's end tag, when depth falls below it, or at
		/// end of input; sets already held but absent from the XML are kept.
		/// </summary>
		public void Deserialize(XmlTextReader reader)
		{
			bool loop = false;
			DataSet dsTest = new DataSet();
			// Sets are matched by their runtime type name, "DataSet", the same name
			// Serialize(writer, ds) writes.
			string dsType = dsTest.GetType().Name;
			// read until we're on our node name
			while(!loop)
			{
				if((reader.NodeType == XmlNodeType.Element &&
					reader.Name.Equals("DataContainer")))
				{
					loop=true;
					break;
				}
				else if(!reader.Read())
				{
					break;
				}
			}
			if(loop)
			{
				int level = reader.Depth;
				string baseName = reader.Name;
				// Moves off the container's start tag so the loop below starts on its first child.
				reader.Read();
				// continue loop and deserialize DataSet's
				while(loop)
				{
					if(reader.Depth<level)
					{
						break;
					}
					else if(reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(baseName))
					{
						return;
					}
					else if((reader.NodeType == XmlNodeType.Element &&
						reader.Name.Equals(dsType)))
					{
						string name = reader.GetAttribute("Name");
						if(name!=null)
						{
							// See if we already have this DataSet
							dsTest = GetDataSet(name);
							if(dsTest==null)
							{
								// we need a new one
								dsTest = Add(name);
							}
							// The nested call reads through the set's end tag, and the Read below
							// then moves past it.
							Deserialize(reader,dsTest);
						}
					}
					if(!reader.Read())
					{
						return;
					}
				}
			}
		}

		/// <summary>
		/// Advances to the first element named after the set's type; if that element is empty there
		/// are no tables and it returns at once. Each DataTable element with a Name is then loaded:
		/// an existing table keeps its columns but loses its rows and extended properties, and a
		/// missing one is built and added only after DeserializeTable fills it. Returns on the
		/// set's end tag.
		/// </summary>
		public void Deserialize(XmlTextReader reader, DataSet ds)
		{
			DataTable dtTest=null;
			string name;
			string dsType = ds.GetType().Name;
			// If the lookup by name gives null, the type is taken from an instance instead; either
			// way tableType ends up "DataTable".
			Type dtType = Type.GetType("System.Data.DataTable");
			if(dtType==null)
			{
				dtTest = new DataTable();
				dtType = dtTest.GetType();
			}
			string tableType = dtType.Name;
			int level = reader.Depth;
			// Loop until we are at the DataSet
			bool loop = false;
			bool hasNext=true;
			while(!loop && hasNext)
			{
				if(reader.NodeType == XmlNodeType.Element)
					loop = reader.Name.Equals(dsType);
				if(loop && reader.IsEmptyElement)
					return;
				hasNext = reader.Read();
			}
			// Loop till we're done
			while(hasNext)
			{
				if(reader.NodeType == XmlNodeType.Element)
				{
					if(reader.Name.Equals(tableType))
					{
						// Read a table
						name=reader.GetAttribute("Name");
						if(name!=null)
						{
							bool mod = false;
							dtTest = ds.Tables[name];
							if(dtTest==null)
							{
								dtTest=new DataTable(name);
								mod = true;
							}
							else
							{
								// Columns are kept, and DeserializeColumns adds none to a table
								// that already has columns, so a reload never changes an existing
								// table's schema.
								dtTest.Rows.Clear();
								dtTest.ExtendedProperties.Clear();
							}
							DeserializeTable(reader,dtTest);
							if(mod)
								ds.Tables.Add(dtTest);
						}
					}
				}
				else if(reader.NodeType == XmlNodeType.EndElement && dsType.Equals(reader.Name))
				{
					return;
				}
				hasNext = reader.Read();
			}
		}

		/// <summary>
		/// Reads the children of the current table element, in any order, until its end tag.
		/// Columns and Rows go to their helpers, and each Parameter becomes a string extended
		/// property that overwrites an existing key; a missing Value stores an empty string.
		/// </summary>
		public void DeserializeTable(XmlTextReader reader, DataTable table)
		{
			string name = reader.Name;
			bool hasNext = reader.Read();
			while(hasNext && (reader.NodeType !=XmlNodeType.EndElement || !reader.Name.Equals(name)) )
			{
				if(reader.NodeType == XmlNodeType.Element)
				{
					if(reader.Name.Equals("Columns"))
					{
						DeserializeColumns(reader, table);
						hasNext = reader.Read();
					}
					else if(reader.Name.Equals("Rows"))
					{
						DeserializeRows(reader, table);
						hasNext = reader.Read();
					}
					else if(reader.Name.Equals("Parameter"))
					{
						// Table parameter
						string n = reader.GetAttribute("Name");
						string v = reader.GetAttribute("Value");
						if(v==null)
							v = String.Empty;
						if(table.ExtendedProperties.ContainsKey(n))
						{
							table.ExtendedProperties[n]=v;
						}
						else
						{
							table.ExtendedProperties.Add(n,v);
						}
						hasNext=reader.Read();
					}
					else
					{
						hasNext = reader.Read();
					}
				}
				else if(!reader.Read())
				{
					return;
				}
			}
		}

		/// <summary>
		/// Columns are created only when the table had none on entry; otherwise a Column element
		/// just selects an existing column by name. Each Parameter element attaches to the last
		/// column selected and is ignored before the first one.
		/// </summary>
		protected void DeserializeColumns(XmlTextReader reader, DataTable table)
		{
			string name = reader.Name;
			string val, param;
			bool add = false;
			DataColumn col=null;
			bool hasNext = reader.Read();
			if(table.Columns.Count==0)
				add = true;
			while(hasNext && (reader.NodeType != XmlNodeType.EndElement || !reader.Name.Equals(name)) )
			{
				if(reader.NodeType == XmlNodeType.Element)
				{
					if(reader.Name.Equals("Column"))
					{
						val=reader.GetAttribute("Name");
						if(val!=null)
						{
							col = table.Columns[val];
							// We don't want to duplicate Columns
							if(col == null)
							{
								// We only add the column if it's the first time in
								if(add)
								{
									// Column
									col = new DataColumn(val);
									table.Columns.Add(col);
									val = reader.GetAttribute("Type");
									if(val!=null)
									{
										string defVal = reader.GetAttribute("DefaultValue");
										// The type is matched by substring: a name containing
										// "String" gives a string column, "UInt32" gives UInt32,
										// and anything else, e.g. "System.Int64" or
										// "System.Double", becomes Int32. With no Type attribute
										// the column keeps DataColumn's default string type.
										if(val.IndexOf("String")>=0)
										{
											col.DataType = Type.GetType("System.String");
											if(defVal!=null)
												col.DefaultValue=defVal;
										}
										else if(val.IndexOf("UInt32")>=0)
										{
											col.DataType = Type.GetType("System.UInt32");
											try
											{
												// A default that does not parse is logged and left
												// unset, and the column is kept.
												if(defVal!=null)
													col.DefaultValue=Convert.ToUInt32(defVal);
											}
											catch(Exception x)
											{
												LogUtil.Log("DataContainer.Deserialize: Exception parsing Default Value: "+x.Message);
											}
										}
										else
										{
											col.DataType = Type.GetType("System.Int32");
											try
											{
												if(defVal!=null)
													col.DefaultValue=Convert.ToInt32(defVal);
											}
											catch(Exception x)
											{
												LogUtil.Log("DataContainer.Deserialize: Exception parsing Default Value: "+x.Message);
											}
										}
									}
							
									val = reader.GetAttribute(CAPTION);
									if(val!=null)
										col.Caption = val;
									val = reader.GetAttribute("EntityType");
									if(val!=null)
										col.ExtendedProperties.Add("EntityType",val);
									val = reader.GetAttribute("Trigger");
									if(val!=null)
										col.ExtendedProperties.Add("Trigger",val);
								}
							}
						}
					}
					else if(reader.Name.Equals("Parameter") && col!=null)
					{
						// Column parameter
						string n = reader.GetAttribute("Name");
						string v = reader.GetAttribute("Value");
						if(v==null)
							v = String.Empty;
						if(col.ExtendedProperties.ContainsKey(n))
						{
							col.ExtendedProperties[n]=v;
						}
						else
						{
							col.ExtendedProperties.Add(n,v);
						}
					}
				}
				// Get next node
				hasNext = reader.Read();
			}
		}

		/// <summary>
		/// Reads until the Rows end tag, hands each DataRow element to DeserializeRow and logs the
		/// resulting row count; other elements are stepped over.
		/// </summary>
		protected void DeserializeRows(XmlTextReader reader, DataTable table)
		{
			string name = reader.Name;
			bool hasNext = true;
			while(hasNext && reader.Read())
			{
				if(reader.NodeType == XmlNodeType.Element)
				{
					if(reader.Name.Equals("DataRow"))
					{
						DeserializeRow(reader,table);
					}
				}
				else if(reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(name))
				{
					hasNext = false;
				}
			}
			LogUtil.Log("Table "+table.TableName+" contains "+table.Rows.Count+" rows.");
		}

		/// <summary>
		/// Builds one row from Item children until the DataRow end tag, then adds it. Items with no
		/// Name or Value, with an unknown column, or for an expression column are skipped, so those
		/// columns keep their defaults.
		/// </summary>
		protected void DeserializeRow(XmlTextReader reader, DataTable table)
		{
			string name = reader.Name;
			reader.Read();
			string val;
			string col;
			DataColumn dCol;
			bool hasNext = true;
			DataRow row = table.NewRow();
			while(hasNext)
			{
				if(reader.NodeType == XmlNodeType.Element)
				{
					if(reader.Name.Equals("Item"))
					{
						val = reader.GetAttribute("Value");
						col = reader.GetAttribute("Name");
						if(val!=null && col !=null)
						{
							dCol = table.Columns[col];
							if(dCol!=null)
							{
								// Only the exact text "Nan" becomes "0" before conversion; other
								// spellings are not matched.
								if(val.Equals("Nan"))
								{
									val="0";
								}
								// Expression columns are computed by the table, so stored values
								// are not written to them.
								if(dCol.Expression==null || dCol.Expression.Length==0)
								{
									if(dCol.DataType==null)
									{
										row[col] = val;
									}
									else if(dCol.DataType.Name.Equals("String"))
									{
										row[col] = val;
									}
									else
									{
										// Every column type other than string is filled through
										// Convert.ToInt32: "42" stores 42, while "4.5" or ""
										// throws, is logged, and leaves that column at its
										// default.
										try
										{
											int ival = Convert.ToInt32(val);
											row[col]=ival;
										}
										catch(Exception x)
										{
											LogUtil.Log("DataContainer.DeserializeRow Exception: "+x.Message);
										}
									}
								}
							}
						}
					}
				}
				else if(reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(name))
				{
					hasNext = false;
				}
				if(hasNext)
				{
					hasNext = reader.Read();
				}
			}
			// A row the table rejects, for example one that breaks a constraint, is logged and
			// dropped instead of stopping the load.
			try
			{
				table.Rows.Add(row);
			}
			catch(Exception x)
			{
				LogUtil.Log("Exception Adding row: "+x.Message);
			}
		}
		#region XML Serialization
		/// <summary>
		/// Writes a standalone UTF-8 document; creating the writer overwrites any existing file.
		/// </summary>
		public void Save(string fileName)
		{
			XmlTextWriter fs = new XmlTextWriter(fileName,Encoding.UTF8);
			fs.WriteStartDocument(true);
			Serialize(fs);
			fs.WriteEndDocument();
			fs.Flush();
			fs.Close();
		}
		/// <summary>
		/// Sets are written in list order inside one DataContainer element, the layout
		/// Deserialize(reader) looks for.
		/// </summary>
		public void Serialize(XmlTextWriter writer)
		{
			writer.WriteStartElement("DataContainer");
			foreach(DataSet ds in m_dataSets)
			{
				Serialize(writer, ds);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Only the set's name and tables are written, tables in collection order; the set's
		/// relations and extended properties are not.
		/// </summary>
		public void Serialize(XmlTextWriter writer, DataSet ds)
		{
			writer.WriteStartElement(ds.GetType().Name);
			writer.WriteAttributeString("Name", ds.DataSetName);
			for(int i=0;i<ds.Tables.Count;i++)
			{
				DataTable table = ds.Tables[i];
				SerializeTable(writer, table);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the table's Parameters first, then a Columns block with each column's name,
		/// caption, type, default and its own Parameters, then a Rows block only when there are
		/// rows. Extended property values are saved with ToString, null as empty, so they always
		/// read back as strings.
		/// </summary>
		public void SerializeTable(XmlTextWriter writer, DataTable table)
		{
			writer.WriteStartElement(table.GetType().Name);
			writer.WriteAttributeString("Name", table.TableName);

			if(table.ExtendedProperties.Count>0)
			{
				foreach(object key in table.ExtendedProperties.Keys)
				{
					// We only know how to save strings
					object o = table.ExtendedProperties[key];
					if(o == null)
						o=System.String.Empty;
					writer.WriteStartElement("Parameter");
					writer.WriteAttributeString("Name", key.ToString());
					writer.WriteAttributeString("Value", o.ToString());
					writer.WriteEndElement();
				}
			}
			// Write out DataColumn info
			writer.WriteStartElement("Columns");
			if(table.TableName.Equals("Skillsets"))
				Console.WriteLine(table.Rows.Count);
			for(int i=0;i<table.Columns.Count;i++)
			{
				DataColumn col = table.Columns[i];
				writer.WriteStartElement("Column");
				writer.WriteAttributeString("Name",col.ColumnName);
				if(col.Caption!=null)
					writer.WriteAttributeString(CAPTION, col.Caption);
				// Read back by DeserializeColumns; a column without a default writes none.
				writer.WriteAttributeString("Type", col.DataType.ToString());
				if(col.DefaultValue!=DBNull.Value)
					writer.WriteAttributeString("DefaultValue", Convert.ToString(col.DefaultValue));
				if(col.ExtendedProperties.Count>0)
				{
					foreach(object key in col.ExtendedProperties.Keys)
					{
						// We only know how to save strings
						object o = col.ExtendedProperties[key];
						if(o == null)
							o=System.String.Empty;
						writer.WriteStartElement("Parameter");
						writer.WriteAttributeString("Name", key.ToString());
						writer.WriteAttributeString("Value", o.ToString());
						writer.WriteEndElement();
					}
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			if(table.Rows.Count>0)
			{
				// Serialize DataRow info
				writer.WriteStartElement("Rows");
				for(int i=0;i<table.Rows.Count;i++)
				{
					DataRow row = table.Rows[i];
					Serialize(writer, table, row);
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes one Item per column in column order with Convert.ToString of the value; a DBNull
		/// value writes an empty Value.
		/// </summary>
		protected void Serialize(XmlTextWriter writer, DataTable table, DataRow row)
		{
			writer.WriteStartElement(row.GetType().Name);
			for(int i=0;i<table.Columns.Count;i++)
			{
				DataColumn col = table.Columns[i];
				object o = row[col];
				if(o!=null)
				{
					writer.WriteStartElement("Item");
					writer.WriteAttributeString("Name", col.ColumnName);
					string s = Convert.ToString(o);
					writer.WriteAttributeString("Value", Convert.ToString(o));
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();
		}
		#endregion
	} // endof class
	#endregion
}
