/*
 * Holds the cells of one table row together with header, summary and depth settings, and renders
 * the row as an HTML table row fragment.
 */
using System;
using System.IO;
using System.Xml;

namespace Vision.Data
{
    /// <summary>
    /// MsgRow contains a List of MsgCell objects which represent an individual data row.
    /// </summary>
    [Serializable]
    public class MsgRow
    {
        protected CellList m_cells;
        protected bool m_header;
        /// <summary>
        /// Not set by the constructor, so it starts false; ToHTML does not read it.
        /// </summary>
        protected bool m_summary;
        protected int m_depth;

        /// <summary>
        /// Default constructor.  Initializes individual cell list.
        /// </summary>
        public MsgRow()
        {
            m_cells = new CellList();
            m_header = false;
            m_depth = 0;
        }

        public bool IsHeader {
            get { return m_header; }
            set { m_header = value; }
        }

        public int Depth {
            get { return m_depth; }
            set { m_depth = value; }
        }

        public bool IsSummary {
            get { return m_summary; }
            set { m_summary = value; }
        }

        public CellList Cells {
            get { return m_cells; }
            set { m_cells = value; }
        }

        /// <summary>
        /// Builds the markup with an XmlTextWriter over a StringWriter, so cell text is escaped and
        /// no XML declaration is written. Example: a header row at depth 1 with one cell gives
        /// &lt;TR Depth="1"&gt;&lt;TH&gt;&lt;FONT
        /// color="Red"&gt;x&lt;/FONT&gt;&lt;/TH&gt;&lt;/TR&gt;, and a row with no cells gives
        /// &lt;TR /&gt;.
        /// </summary>
        public string ToHTML()
        {
            StringWriter sw;
            XmlTextWriter writer;
            sw = new StringWriter();
            writer = new XmlTextWriter(sw);

            writer.WriteStartElement("TR");
            // Only positive depths are written; 0 and negative values add no attribute.
            if (m_depth > 0) {
                writer.WriteAttributeString("Depth", m_depth.ToString());
            }

            for( int i = 0 ; i < m_cells.Count ; i++ ) {
                MsgCell cell;
                cell = m_cells[i];
                if( m_header ) {
                    writer.WriteStartElement("TH");
                }
                else {
                    writer.WriteStartElement("TD");
                }
                writer.WriteStartElement("FONT");
                writer.WriteAttributeString("color", cell.Color);
                writer.WriteString(cell.Text);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.Flush();
            // Closing flushes the writer; the StringWriter's text can still be read after Close.
            writer.Close();
            sw.Close();
            return sw.ToString();
        }
    }
}
