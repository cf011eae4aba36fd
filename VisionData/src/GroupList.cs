/*
 * Keeps an ordered collection of GroupDisplay objects and reads or writes it as one XML element
 * that wraps each group's own element. Deserialize creates a GroupDisplay for each "GroupDisplay"
 * child and lets it resolve its agents and messages against the owner passed through.
 */
using System;
using System.Xml;
using System.Collections;

namespace Vision.Data
{
    [Serializable]
    public class GroupList : CollectionBase
    {
        public GroupList()
            : base()
        {
        }
        
        public void Add(GroupDisplay group)
        {
            List.Add(group);
        }

        public void Remove(int index)
        {
            if (index >= Count || index < 0)
            {
                throw new IndexOutOfRangeException("The supplied index is out of range");
            }
            List.RemoveAt(index);
        }

        /// <summary>
        /// Out-of-range indexes return null here, while Remove throws, so callers reading by index
        /// must check for null.
        /// </summary>
        public GroupDisplay this[int index]
        {
            get {
                if (index < 0 || index >= List.Count)
                    return null;
                else
                    return (GroupDisplay)List[index];
            }
        }

        public void Insert(int index, GroupDisplay group)
        {
            List.Insert(index, group);
        }

        public void CopyTo(Array array, int index)
        {
            List.CopyTo(array, index);
        }

        public int IndexOf(GroupDisplay group)
        {
            return List.IndexOf(group);
        }

        /// <summary>
        /// Linear search by UniqueID; returns the first match, or null when nothing matches,
        /// including on an empty list.
        /// </summary>
        public GroupDisplay Find(string id)
        {
            GroupDisplay xd = null;
            for (int i = 0; i < List.Count; i++) {
                xd = this[i];
                if( xd.UniqueID.Equals(id) )
                    break;
                xd = null;
            }
            return xd;
        }

        /// <summary>
        /// Uses the type name, so the wrapping element is "GroupList" unless the overload is given
        /// another name.
        /// </summary>
        public void Serialize(XmlWriter writer)
        {
            Serialize(writer, this.GetType().Name);
        }

        public void Serialize(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            for (int i = 0; i < Count; i++) {
                GroupDisplay sd = this[i];
                sd.Serialize(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Expects the reader on the list's start element; a self-closing list adds nothing.
        /// </summary>
        public void Deserialize(XmlReader reader, VisionData owner)
        {
            bool loop = true;
            string nodeName;
            GroupDisplay gd;

            string rdName = reader.Name;
            if (reader.IsEmptyElement)
                return;

            // Reading stops at the first child element not named "GroupDisplay" or at the end tag
            // bearing the list's own name, leaving the reader on that node.
            while (loop && reader.Read()) {
                if (reader.NodeType == XmlNodeType.Element ) {
                    nodeName = reader.Name;
                    if (nodeName.Equals("GroupDisplay")) {
                        gd = new GroupDisplay();
                        gd.Deserialize(reader, owner);
                        Add(gd);
                    } else {
                        loop = false;
                    }
                }
                // This check also runs right after a group has been read, when the reader sits on
                // that group's end tag; that tag's name differs from the list's, so the loop
                // continues.
                if( reader.NodeType == XmlNodeType.EndElement ) {
                    if( reader.Name.Equals(rdName) ) {
                        loop = false;
                    }
                }
            }
        }
    }
}
