/*
 * Holds the text and colour name of one message cell. MsgCell normalizes the colour as it is set,
 * MsgHeader adds an optional Threshold for a column header, and CellList is a typed wrapper over
 * an ArrayList of cells with range-checked reads and removals.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace Vision.Data
{
    [Serializable()]
    public class MsgCell
    {
        // Serialized Fields
        protected string m_color;

        protected string m_text;

        public MsgCell()
        {
            // A new cell starts with the colour "Lime" and empty, not null, text.
            m_color = "Lime";
            m_text = "";
        }

        public string Color
        {
            get
            {
                return m_color;
            }
            set
            {
                // Null or empty becomes "Lime". A bracketed value keeps only the text between the
                // first '[' and the last ']'. For example, "Color [Red]" has '[' at 6, so pos is 7
                // and pos2 is 10, and Substring(7, 3) gives "Red".
                m_color = value;

                // If they didnt set it, default to Lime for font
                if (m_color == null || m_color.Length == 0)
                    m_color = "Lime";
                else
                {
                    // Check for bracketed form "Color [Red]"
                    int pos = m_color.IndexOf('[');
                    if (pos>=0) {
                        pos += 1;
                        int pos2 = m_color.LastIndexOf(']');
                        // When ']' is missing or comes directly after '[', as in "Color []", pos2
                        // is not past pos and the value is kept as given.
                        if (pos2>pos) 
                            m_color = m_color.Substring(pos, (pos2-pos));
                    }
                }
            }
        }

        public string Text
        {
            get
            {
                return m_text;
            }
            set
            {
                // Unlike Color, text is stored as given, and null is allowed.
                m_text = value;
            }
        }
    }

    /// <summary>
    /// Contains the information for a single column/header for a message
    /// </summary>
    /// 
    [Serializable()]
    public class MsgHeader : MsgCell
    {
        /// <summary>
        /// Null means the header has no threshold.
        /// </summary>
        protected Vision.Data.Threshold m_threshold;

        public MsgHeader()
        {
            m_threshold = null;
        }

        public Vision.Data.Threshold DataThreshold
        {
            get
            {
                return m_threshold;
            }
            set
            {
                m_threshold = value;
            }
        }
    }

    [Serializable()]
    public class CellList : ICollection, System.Collections.IEnumerable
    {
        /// <summary>
        /// List exposes the backing ArrayList and can replace it; the typed members cast its items
        /// to MsgCell when they read them.
        /// </summary>
        protected System.Collections.ArrayList m_list;

        public CellList() { m_list = new ArrayList(); }

        public ArrayList List
        {
            get { return m_list; }
            set { m_list = value; }
        }

        public void Clear()
        {
            m_list.Clear();
        }

        public void Add(MsgCell cell)
        {
            m_list.Add(cell);
        }

        public void RemoveAt(int index)
        {
            if (index >= this.Count || index < 0)
                throw new System.IndexOutOfRangeException("The supplied index is out of range");
            m_list.RemoveAt(index);
        }

        public void Remove(MsgCell cell)
        {
            // Removes the first equal cell; a cell not in the list is ignored.
            m_list.Remove(cell);
        }

        /// <summary>
        /// The indexer is read-only and throws IndexOutOfRangeException outside 0..Count-1.
        /// </summary>
        public MsgCell this[int index]
        {
            get
            {
                if (index >= this.Count || index < 0)
                    throw new System.IndexOutOfRangeException("The supplied index is out of range");

                return ((MsgCell)m_list[index]);
            }
        }

        public void Insert(int index, MsgCell cell)
        {
            // Not range-checked here; ArrayList throws ArgumentOutOfRangeException for an index
            // outside 0..Count.
            m_list.Insert(index, cell);
        }

        public void CopyTo(System.Array array, int index)
        {
            m_list.CopyTo(array, index);
        }

        public int IndexOf(MsgCell cell)
        {
            return m_list.IndexOf(cell);
        }

        public int Count
        {
            get
            {
                return m_list.Count;
            }
        }


        #region ICollection members

        // Sync root is me
        public object SyncRoot
        {
            get { return this; }
        }

        // Never safe
        public bool IsSynchronized
        {
            get { return false; }
        }

        // Return an enumerator for my contained elements
        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        #endregion


    }
}
