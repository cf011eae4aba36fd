/*
 * Holds data types for display content. TitleDescriptor describes one title slot as None, Text,
 * Image or Time, MsgRow is a row of cells that renders itself as an HTML table row, and RowList is
 * an ICollection of MsgRows over an ArrayList. TitleDescriptor has no serialization of its own;
 * FlatPanelDisplay writes and reads its fields.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Vision.Data
{
	/// <summary>
	/// Represents a TitleDescriptor whose TitleTypes can be either
	/// an image, text, or time.
	/// </summary>
	[Serializable()]
	public class TitleDescriptor
	{
		// Instance variables
		protected ImportFile m_image;
		protected string m_text;
		protected TitleTypes m_type;
		protected DateTime m_modTime;
		
		/// <summary>
		/// Constructs a TitleDescriptor instance
		/// </summary>
		public TitleDescriptor()
		{
			// A descriptor starts as None with no image or text; ModifiedTime holds the
			// construction time until it is set.
			m_type = TitleTypes.None;
			m_image = null;
			m_text = null;
			m_modTime = DateTime.Now;
		}

		/// <summary>
		/// Gets/sets the Title Type
		/// </summary>
		public TitleTypes Type
		{
			get
			{
				return m_type;
			}
			set
			{
				// Switching to Image attaches an empty ImportFile when none exists, so image
				// titles set through here always have a file. Switching away keeps any existing
				// image.
				m_type = value;
				if(m_type == TitleTypes.Image && m_image == null)
					m_image = new ImportFile();
			}
		}

		/// <summary>
		/// Gets/sets the text of the TitleDescriptor
		/// </summary>
		public string Text
		{
			get
			{
				return m_text;
			}
			set
			{
				m_text = value;
			}
		}

		/// <summary>
		/// Gets/sets the image (if any) associated with
		/// this TitleDescriptor
		/// </summary>
		public ImportFile Image
		{
			get
			{
				return m_image;
			}
			set
			{
				// Setting null leaves an Image-typed title with no file; FlatPanelDisplay then
				// writes only its Type attribute.
				m_image = value;
			}
		}

		/// <summary>
		/// Gets/sets the modified time;
		/// </summary>
		public DateTime ModifiedTime
		{
			get
			{
				return m_modTime;
			}
			set
			{
				m_modTime = value;
			}
		}
	}

	/// <summary>
	/// Represents a message row, and a list of message cells.
	/// </summary>
	[Serializable()]
	public class MsgRow
	{
		// Instance variables
		protected CellList m_cells;
		protected bool m_header;
		protected int m_depth;
		/// <summary>
		/// Not set in the constructor, so it starts false by default.
		/// </summary>
		protected bool m_summary;

		/// <summary>
		/// Constructs a MsgRow.
		/// </summary>
		public MsgRow()
		{
			// Rows start with no cells, as non-header rows at depth 0.
			m_cells = new CellList();
			m_header = false;
			m_depth = 0;
		}

		/// <summary>
		/// Gets/sets the boolean indicating if this row is a header row
		/// </summary>
		public bool IsHeader
		{
			get
			{
				return m_header;
			}
			set
			{
				m_header = value;
			}
		}

		/// <summary>
		/// Gets/sets the indent depth of this row
		/// </summary>
		public int Depth
		{
			get
			{
				return m_depth;
			}
			set
			{
				m_depth = value;
			}
		}

		/// <summary>
		/// Gets/sets the boolean indicating if this row is a summary row
		/// </summary>
		public bool IsSummary
		{
			get
			{
				return m_summary;
			}
			set
			{
				m_summary = value;
			}
		}

		/// <summary>
		/// Gets/sets the CellList for this row
		/// </summary>
		public CellList Cells
		{
			get
			{
				return m_cells;
			}
			set
			{
				m_cells = value;
			}
		}

		/// <summary>
		/// Returns the current row as an HTML string.
		/// </summary>
		/// <returns>The row as an HTML string.</returns>
		public string ToHTML()
		{
			MsgCell cell;
			// The row is built with an XmlTextWriter over a StringWriter, so cell text and colours
			// are XML-escaped. For example, a header row at Depth 2 with one cell of color "red"
			// and text "A<B" gives <TR Depth="2"><TH><FONT color="red">A&lt;B</FONT></TH></TR>; at
			// depth 0 no Depth attribute is written.
			System.IO.StringWriter s = new System.IO.StringWriter();	
			System.Xml.XmlTextWriter m_wr = new System.Xml.XmlTextWriter(s);

			// Add the Element Tags 
			m_wr.WriteStartElement("TR");

			// Attribute the row with its depth
			if (m_depth > 0)
				m_wr.WriteAttributeString("Depth", m_depth.ToString());

			for (int i = 0; i < m_cells.Count; i++)
			{
				cell = m_cells[i];

				// Start the element
				if (m_header)
				{
					// Header rows use TH cells and other rows TD. Each cell wraps its text in a
					// FONT element carrying the cell's colour.
					m_wr.WriteStartElement("TH");
				}
				else
				{
					m_wr.WriteStartElement("TD");
				}
				m_wr.WriteStartElement("FONT");
				m_wr.WriteAttributeString("color", cell.Color);
				m_wr.WriteString(cell.Text);
				m_wr.WriteEndElement();
				m_wr.WriteEndElement();

			}
			m_wr.WriteEndElement();
			// Flush pushes any buffered markup into s; the finished text is then read from s after
			// both writers are closed.
			m_wr.Flush();
			m_wr.Close();
			s.Close();
			return s.ToString();
		}
	}

	/// <summary>
	/// Represents a collection of MsgRow objects.
	/// </summary>
	[Serializable()]
	public class RowList:ICollection
	{
		/// <summary>
		/// Instance variables
		/// </summary>
		protected ArrayList m_list;

		/// <summary>
		/// Performs basic initialization of the RowList
		/// </summary>
		public RowList()
		{
			m_list = new ArrayList();
		}

		/// <summary>
		/// Gets/sets the underlying ArrayList which holds our MsgRow values
		/// </summary>
		public ArrayList List
		{
			get
			{
				return m_list;
			}
			set
			{
				// The given ArrayList is used directly, so outside changes show here, and a null
				// list makes every member throw.
				m_list = value;
			}
		}

		/// <summary>
		/// Clear all items in this list.
		/// </summary>
		public void Clear()
		{
			m_list.Clear();
		}

		/// <summary>
		/// Adds a MsgRow object to the end of the RowList.
		/// </summary>
		/// <param name="row">A MsgRow to be added to the end of the RowList.</param>
		public void Add(MsgRow row)
		{
			m_list.Add(row);
		}

		/// <summary>
		/// Removes the MsgRow at the supplied index.
		/// </summary>
		/// <param name="index">The index of the MsgRow to be removed.</param>
		public void RemoveAt(int index)
		{
			// Check to see if the index is valid
			if (index >= Count || index < 0)
				throw new IndexOutOfRangeException ("The supplied index is out of range");
			
			// The bounds check above throws IndexOutOfRangeException rather than the ArrayList's
			// own exception.
			m_list.RemoveAt(index);
		}

		/// <summary>
		/// Removes a MsgRow object from the RowList
		/// </summary>
		/// <param name="row">The MsgRow to be removed.</param>
		public void Remove(MsgRow row)
		{
			// MsgRow does not override Equals, so this removes the same object if present and
			// otherwise does nothing.
			m_list.Remove(row);
		}

		/// <summary>
		/// Gets the MsgRow object at the supplied index.
		/// </summary>
		public MsgRow this[int index]
		{
			get
			{
				// Check to see if the index is valid
				if (index >= Count || index < 0)
					throw new IndexOutOfRangeException ("The supplied index is out of range");
				
				return (MsgRow)m_list[index];
			}

		}

		/// <summary>
		/// Inserts a MsgRow object at an arbitrary location in the RowList.
		/// </summary>
		/// <param name="index">The index at which the MsgRow is to be inserted.</param> 
		/// <param name="row">The MsgRow to be inserted.</param>
		public void Insert(int index, MsgRow row)
		{
			// An index equal to Count appends; anything beyond it makes the ArrayList throw.
			m_list.Insert(index, row);
		}

		/// <summary>
		/// Copies the RowList or a portion of it to the supplied Array.
		/// </summary>
		/// <param name="array">The array to copy the MsgRow items to.</param> 
		/// <param name="index">The starting index in the array to copy the MsgRow items to.</param> 
		public void CopyTo(Array array, int index)
		{
			m_list.CopyTo(array, index);
		}

		/// <summary>
		/// Gets the index of the specified MsgRow in the RowList.
		/// </summary>
		/// <param name="row">The MsgRow with the index to retrieve.</param>
		public int IndexOf(MsgRow row)
		{
			return m_list.IndexOf(row);
		}		

		/// <summary>
		/// Returns the count of the items within the queue
		/// </summary>
		public int Count
		{
			get
			{
				return m_list.Count;
			}
		}

		/// <summary>
		/// No locking is done here; SyncRoot offers this RowList as the object to lock on.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return this;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Enumerates the ArrayList directly, so changing the list during enumeration makes the
		/// enumerator throw.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}

	}
}
