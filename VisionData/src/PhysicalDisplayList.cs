/*
 * PhysicalDisplay is a plain record of one screen: its number, name, pixel size, primary flag,
 * server flag and location. PhysicalDisplayList is a typed ArrayList wrapper with range-checked
 * reads and removals. It also writes the displays as an attribute-only PhysicalDisplay element
 * each inside one container, and reads them back. Deserialize replaces the whole contents. It
 * skips entries with no Number or with values that fail to parse.
 */
using System;
using System.Collections;
using System.Xml;

namespace Vision.Data
{
    [Serializable]
    public class PhysicalDisplay
    {
        private int m_id;
        private string m_name;    
        private int m_width;      
        private int m_height;  
        private bool m_primary;  
        private string m_location;
        private bool m_server;

        /// <summary>
        /// Defaults are zero sizes, empty strings, not primary, and on the server.
        /// </summary>
        public PhysicalDisplay()
	    {
            m_id = 0;
            m_name = String.Empty;
            m_width = 0;
            m_height = 0;
            m_primary = false;
            m_location = String.Empty;
            m_server = true;
	    }

        public int DisplayID
        {
            get
            {
                return m_id;
            }
            set 
            {
                m_id = value;
            }
        }

        public string Name
        {
            get 
            {
                return m_name; 
            }
            set 
            { 
                m_name = value; 
            }
        }

        public int Width
        {
            get 
            { 
                return m_width; 
            }
            set 
            { 
                m_width = value; 
            }
        }

        public int Height
        {
            get 
            { 
                return m_height; 
            }
            set 
            { 
                m_height = value; 
            }
        }

        public bool IsPrimary
        {
            get 
            { 
                return m_primary; 
            }
            set 
            { 
                m_primary = value; 
            }
        }

        public bool OnServer
        {
            get 
            { 
                return m_server; 
            }
            set 
            { 
                m_server = value; 
            }
        }

        public string Location
        {
            get 
            { 
                return m_location; 
            }
            set 
            { 
                m_location = value; 
            }
        }

	}

    [Serializable]
    public class PhysicalDisplayList : ICollection, IEnumerable
    {
        /// <summary>
        /// Items are untyped; the typed members cast them to PhysicalDisplay when they read them.
        /// </summary>
        protected ArrayList m_list;

        public PhysicalDisplayList()
        {
            m_list = new ArrayList();
        }

        public ArrayList List
        {
            get 
            { 
                return m_list; 
            }

            set 
            { 
                m_list = value; 
            }
        }

        public void Clear()
        {
            m_list.Clear();
        }

        public void Add(PhysicalDisplay display)
        {
            m_list.Add(display);
        }

        public void RemoveAt(int index)
        {
            if (index >= this.Count || index < 0)
                throw new System.IndexOutOfRangeException("The supplied index is out of range");
            m_list.RemoveAt(index);
        }

        public void Remove(PhysicalDisplay display)
        {
            m_list.Remove(display);
        }

        /// <summary>
        /// The indexer is read-only and throws IndexOutOfRangeException outside 0..Count-1.
        /// </summary>
        public PhysicalDisplay this[int index]
        {
            get
            {
                if (index >= this.Count || index < 0)
                    throw new System.IndexOutOfRangeException("The supplied index is out of range");
                return ((PhysicalDisplay)m_list[index]);
            }
        }

        public void Insert(int index, PhysicalDisplay display)
        {
            // Not range-checked here; ArrayList throws ArgumentOutOfRangeException for an index
            // outside 0..Count.
            m_list.Insert(index, display);
        }

        public void CopyTo(System.Array array, int index)
        {
            m_list.CopyTo(array, index);
        }

        public int IndexOf(PhysicalDisplay display)
        {
            return m_list.IndexOf(display);
        }

        public int Count
        {
            get
            {
                return m_list.Count;
            }
        }


        #region ICollection members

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

        // Return an enumerator for my contained elements
        public IEnumerator GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        #endregion

        #region Serialization

        public void Serialize(XmlWriter writer)
        {
            // The default container name is DisplayList, whatever the runtime type is.
            Serialize(writer, "DisplayList");
        }

        public void Serialize(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);

            foreach (PhysicalDisplay display in m_list)
            {
                writer.WriteStartElement("PhysicalDisplay");
                // Numbers and booleans are written with ToString; booleans come out as "True" and
                // "False", which Boolean.Parse reads back.
                writer.WriteAttributeString("Number", display.DisplayID.ToString());
                writer.WriteAttributeString("Name", display.Name);
                writer.WriteAttributeString("Width", display.Width.ToString());
                writer.WriteAttributeString("Height", display.Height.ToString());
                writer.WriteAttributeString("IsPrimary", display.IsPrimary.ToString());
                writer.WriteAttributeString("OnServer", display.OnServer.ToString());
                // An empty or null location is not written, and on reading the default empty
                // string stays.
                if (display.Location != null && display.Location.Length > 0)
                    writer.WriteAttributeString("Location", display.Location);
                writer.WriteEndElement();
			}

            writer.WriteEndElement();

        }

        /// <summary>
        /// The reader must be on the container element, because its name marks the end tag that
        /// stops the loop.
        /// </summary>
        public void Deserialize(XmlReader reader)
        {
            bool more = true;
            string eltName;
            PhysicalDisplay d;
            string temp;
            string myName = reader.Name;

            // Clear all current entries
            Clear();

            // An empty container element has no children and no end tag
            if (reader.IsEmptyElement)
                return;

            // Move to next element
            more = reader.Read();
            // For example, <DisplayList><PhysicalDisplay Number="1" Width="1920"/></DisplayList>
            // reads the display, adds it, then reaches the DisplayList end tag and stops on it.
            while (more)
            {
                // Get the node type at the current read node
                if (reader.NodeType == XmlNodeType.Element)
                {
                    eltName = reader.Name;
                    if (eltName.Equals("PhysicalDisplay"))
                    {
                        // Create a new physical display instance
                        d = new PhysicalDisplay();

                        // Checking identifier
                        temp = reader.GetAttribute("Number");
                        // A failed int.Parse or Boolean.Parse is swallowed, so the partly filled
                        // display is dropped and reading goes on with the next node.
                        try
                        {
                            // An element without a Number attribute is skipped completely, even if
                            // it has other attributes.
                            if (temp != null)
                            {
                                d.DisplayID = int.Parse(temp);
                                temp = reader.GetAttribute("Name");
                                d.Name = temp;
                                temp = reader.GetAttribute("Width");
                                if (temp != null)
                                    d.Width = int.Parse(temp);
                                temp = reader.GetAttribute("Height");
                                if (temp != null)
                                    d.Height = int.Parse(temp);
                                temp = reader.GetAttribute("IsPrimary");
                                if (temp != null)
                                    d.IsPrimary = Boolean.Parse(temp);
                                temp = reader.GetAttribute("OnServer");
                                if (temp != null)
                                    d.OnServer = Boolean.Parse(temp);
                                temp = reader.GetAttribute("Location");
                                if (temp != null)
                                    d.Location = temp;

                                // Add the PhysicalDisplay instance to my list
                                Add(d);
                            }
                        }
                        catch { }
                        // Serialize writes these elements with attributes only, so one Read moves
                        // to the next sibling or to the container's end tag.
                        more = reader.Read();
                    }
                    else
                        more = false;
                }
                else if (reader.NodeType == XmlNodeType.EndElement &&
                  reader.Name.Equals(myName))
                {
                    more = false;
                }
                else // Move and continue reading
                    more = reader.Read();
            }
        }
        #endregion

    }
}
