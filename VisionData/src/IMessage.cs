/*
 * Defines the contract that every pooled message fulfils and two building blocks for it.
 * MessageRef is a plain implementation holding an id, name, type and modification time, and it
 * reads and writes them as attributes of one XML element. MessageList is an ArrayList-backed
 * collection of IMessage objects. Its Serialize wraps each message's own output in a container
 * element. Its Deserialize walks the container's children and picks DisplayMessage, DataMessage or
 * TextMessage by element name. For DisplayMessage it can also merge an incoming message into an
 * existing entry that has the same UniqueID.
 */
using System;
using System.Collections;
using System.Runtime.Serialization.Formatters;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;

namespace Vision.Data
{
    /// <summary>
    /// A message held in the message pool: display, data and text messages and references to them.
    /// </summary>
    public interface IMessage
    {
        string UniqueID { get; set; }
        string Name { get; set; }
        DateTime Modified { get; set; }
        string Type { get; set; }
        /// <summary>
        /// MessageList.Serialize calls this once per item inside its container element, so each
        /// implementation writes exactly one element.
        /// </summary>
        void Serialize(XmlWriter writer);
        /// <summary>
        /// MessageList.Deserialize creates the DataMessage or TextMessage itself and then calls
        /// this with the reader on the message's start element.
        /// </summary>
        void Deserialize(XmlReader reader);
        string ToHTML();
    }

    [Serializable()]
    public class MessageRef : IMessage
    {
        /// <summary>
        /// No constructor here assigns it, so it stays null until UniqueID is set or Deserialize
        /// finds a UniqueID attribute.
        /// </summary>
        protected string m_guid;

        protected string m_name;

        protected MessageTypes m_type;

        protected DateTime m_modTime;

        public virtual string UniqueID
        {
            get { return m_guid; }
            set { m_guid = value; }
        }

        public virtual string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public virtual DateTime Modified
        {
            get { return m_modTime; }
            set { m_modTime = value; }
        }

        public virtual MessageTypes MessageType
        {
            get { return m_type; }
            set { m_type = value; }
        }

        // Required because enum properties are not serializable

        public virtual string Type
        {
            // Returns the enum member's name, for example "Report", which the setter maps back to
            // the same member.
            get
            {
                return m_type.ToString();
            }
            set
            {
                // Matching is exact and case sensitive, so any unmatched string, such as "report"
                // or "", selects Text; a null value throws NullReferenceException from the Equals
                // call.
                if (value.Equals(MessageTypes.Data.ToString()))
                    m_type = MessageTypes.Data;
                else if (value.Equals(MessageTypes.ExternalFile.ToString()))
                    m_type = MessageTypes.ExternalFile;
                else if (value.Equals(MessageTypes.FilmStrip.ToString()))
                    m_type = MessageTypes.FilmStrip;
                else if (value.Equals(MessageTypes.MediaStream.ToString()))
                    m_type = MessageTypes.MediaStream;
                else if (value.Equals(MessageTypes.Monitor.ToString()))
                    m_type = MessageTypes.Monitor;
                else if (value.Equals(MessageTypes.Quick.ToString()))
                    m_type = MessageTypes.Quick;
                else if (value.Equals(MessageTypes.Report.ToString()))
                    m_type = MessageTypes.Report;
                else
                    m_type = MessageTypes.Text;
            }
        }

        /// <summary>
        /// Writes the element name DisplayMessage for every MessageRef, so MessageList.Deserialize
        /// reads it back as a DisplayMessage.
        /// </summary>
        public virtual void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("DisplayMessage");
            writer.WriteAttributeString("Name", m_name);
            writer.WriteAttributeString("Type", m_type.ToString());
            // Convert.ToString formats the time with the current culture, which is the same
            // culture DateTime.Parse uses in Deserialize.
            writer.WriteAttributeString("Modified", Convert.ToString(m_modTime));
            // Goes through the virtual property, so a subclass that overrides UniqueID has its own
            // value written.
            writer.WriteAttributeString("UniqueID", UniqueID);
            writer.WriteEndElement();
        }

        public virtual void Deserialize(XmlReader reader)
        {
            // If the reader is not on an element, it advances to the next element start; if none
            // is found, the reader ends off an element and no field is changed.
            if (reader.NodeType != XmlNodeType.Element)
                while (reader.Read())
                    if (reader.NodeType == XmlNodeType.Element) break;

            string name = reader.Name;

            // Get the name
            if (reader.NodeType == XmlNodeType.Element)
            {
                // GetAttribute returns null for a missing attribute, so an absent Name clears
                // m_name.
                m_name = reader.GetAttribute("Name");

                // This mapping matches the Type setter, and in addition a missing attribute
                // selects Text.
                string temp = reader.GetAttribute("Type");
                if (temp == null)
                {
                    m_type = MessageTypes.Text;
                }
                else if (MessageTypes.Data.ToString().Equals(temp))
                {
                    m_type = MessageTypes.Data;
                }
                else if (MessageTypes.ExternalFile.ToString().Equals(temp))
                {
                    m_type = MessageTypes.ExternalFile;
                }
                else if (MessageTypes.FilmStrip.ToString().Equals(temp))
                {
                    m_type = MessageTypes.FilmStrip;
                }
                else if (MessageTypes.MediaStream.ToString().Equals(temp))
                {
                    m_type = MessageTypes.MediaStream;
                }
                else if (MessageTypes.Monitor.ToString().Equals(temp))
                {
                    m_type = MessageTypes.Monitor;
                }
                else if (MessageTypes.Quick.ToString().Equals(temp))
                {
                    m_type = MessageTypes.Quick;
                }
                else if (MessageTypes.Report.ToString().Equals(temp))
                {
                    m_type = MessageTypes.Report;
                }
                else
                {
                    m_type = MessageTypes.Text;
                }

                // If the attribute is absent, the id already held is kept and not cleared.
                temp = reader.GetAttribute("UniqueID");
                if (temp != null)
                {
                    m_guid = temp;
                }

                temp = reader.GetAttribute("Modified");
                // A Modified value that cannot be parsed is swallowed by the catch below, and the
                // previous m_modTime stays.
                try
                {
                    if (temp != null)
                    {
                        m_modTime = DateTime.Parse(temp);
                    }
                }
                catch (Exception ex)
                {
                    string m = ex.ToString();
                }
            }
        }

        /// <summary>
        /// Returns an empty string; the method is virtual so derived messages can return their own
        /// markup.
        /// </summary>
        public virtual string ToHTML()
        {
            return string.Empty;
        }

    }

    /// <summary>
    /// Contains a collection of Display Messages.
    /// </summary>
    /// 
    [Serializable()]
    public class MessageList : ICollection, System.Collections.IEnumerable
    {
        /// <summary>
        /// Holds the items as untyped objects; the typed members cast each item to IMessage when
        /// they read it.
        /// </summary>
        protected System.Collections.ArrayList m_list;

        public MessageList() { m_list = new ArrayList(); }

        /// <summary>
        /// These attributes are used only by XmlSerializer, which would name the array Messages and
        /// its items Message; the Serialize and Deserialize methods below do not read them.
        /// </summary>
        [XmlArray(ElementName = "Messages"),
        XmlArrayItem(ElementName = "Message", IsNullable = true, Type = typeof(IMessage))]
        public ArrayList List
        {
            get { return m_list; }
            set { m_list = value; }
        }

        public void Clear()
        {
            m_list.Clear();
        }

        public void Add(IMessage agent)
        {
            m_list.Add(agent);
        }

        /// <summary>
        /// Behaves exactly like RemoveAt: an index outside 0..Count-1 throws
        /// IndexOutOfRangeException before the list is touched.
        /// </summary>
        public void Remove(int index)
        {
            if (index >= this.Count || index < 0)
                throw new System.IndexOutOfRangeException("The supplied index is out of range");
            m_list.RemoveAt(index);
        }

        public void RemoveAt(int index)
        {
            if (index >= this.Count || index < 0)
                throw new System.IndexOutOfRangeException("The supplied index is out of range");
            m_list.RemoveAt(index);
        }

        /// <summary>
        /// ArrayList.Remove drops the first item equal to msg and does nothing when there is no
        /// match; the catch discards anything it throws.
        /// </summary>
        public void Remove(IMessage msg)
        {
            try
            {
                m_list.Remove(msg);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The indexer is read-only; an index outside 0..Count-1 throws IndexOutOfRangeException.
        /// </summary>
        public IMessage this[int index]
        {
            get
            {
                if (index >= this.Count || index < 0)
                    throw new System.IndexOutOfRangeException("The supplied index is out of range");

                return ((IMessage)m_list[index]);
            }
        }

        /// <summary>
        /// The index is not checked here, so ArrayList throws ArgumentOutOfRangeException for
        /// anything outside 0..Count.
        /// </summary>
        public void Insert(int index, IMessage panel)
        {
            m_list.Insert(index, panel);
        }

        public void CopyTo(System.Array array, int index)
        {
            m_list.CopyTo(array, index);
        }

        public int IndexOf(IMessage msg)
        {
            return m_list.IndexOf(msg);
        }

        public int Count
        {
            get
            {
                return m_list.Count;
            }
        }

        /// <summary>
        /// A linear scan that returns the first message whose UniqueID equals id, or null; a null
        /// id throws on the first Equals call unless the list is empty.
        /// </summary>
        public IMessage Find(string id)
        {
            IMessage msg = null;
            for (int i = 0; i < m_list.Count; i++)
            {
                msg = (IMessage)m_list[i];
                if (id.Equals(msg.UniqueID))
                {
                    return msg;
                }
            }
            return null;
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

        #region Serialization Methods

        /// <summary>
        /// Uses the runtime type's name, so a plain MessageList writes a MessageList container
        /// element.
        /// </summary>
        public void Serialize(XmlWriter writer)
        {
            Serialize(writer, this.GetType().Name);
        }

        /// <summary>
        /// Messages are written in list order, and each one emits its own element inside
        /// elementName.
        /// </summary>
        public void Serialize(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);

            for (int i = 0; i < Count; i++)
            {
                IMessage msg = this[i];
                msg.Serialize(writer);	// Call my display message object
            }

            writer.WriteEndElement();
        }

        public void Deserialize(XmlReader reader)
        {
            Deserialize(reader, true, null);
        }

        /// <summary>
        /// The reader must be on the container element, because its name marks the end tag that
        /// stops the loop. The one-argument overload passes allowDuplicates true and a null owner.
        /// </summary>
        public void Deserialize(XmlReader reader, bool allowDuplicates, VisionData owner)
        {
            bool more = true;
            string eltName;
            IMessage msg;
            IMessage existing;
            DisplayMessage rspMsg;
            string name = reader.Name;

            // A self-closing container has no children and no end tag, so the method reads
            // nothing.
            if (reader.NodeType == XmlNodeType.Element && reader.IsEmptyElement)
                return;

            while (more && reader.Read())
            {
                // An element with any other name ends the loop and leaves the reader on that
                // element.
                if (reader.NodeType == XmlNodeType.Element)
                {
                    eltName = reader.Name;
                    if (eltName.Equals("DisplayMessage"))
                    {
                        rspMsg = new Vision.Data.DisplayMessage();
                        rspMsg.Deserialize(reader, owner);
                        msg = rspMsg;
                        // When duplicates are not allowed, the existing object is kept, updated
                        // through CopyTo and moved to the end. For example, [A(id1), B(id2)] plus
                        // an incoming id1 becomes [B, A], with A holding the new values.
                        if (!allowDuplicates)
                        {
                            existing = Find(msg.UniqueID);
                            if (existing != null)
                            {
                                Remove(existing);
                                rspMsg.CopyTo((DisplayMessage)existing, owner);
                                msg = existing;
                            }
                        }
                        Add(msg);
                    }
                    else if (eltName.Equals("DataMessage"))
                    {
                        // DataMessage and TextMessage entries are appended with no UniqueID check,
                        // whatever allowDuplicates is.
                        msg = new Vision.Data.DataMessage();
                        msg.Deserialize(reader);
                        Add(msg);
                    }
                    else if (eltName.Equals("TextMessage"))
                    {
                        msg = new Vision.Data.TextMessage();
                        msg.Deserialize(reader);
                        Add(msg);
                    }
                    else
                        more = false;
                }
                else if (reader.NodeType == XmlNodeType.EndElement &&
                    reader.Name.Equals(name))
                {
                    // The container's own end tag ends the loop, with the reader left on that tag.
                    more = false;
                }
            }
        }

        /// <summary>
        /// Create a shallow copy of the message list
        /// </summary>
        /// <returns></returns>
        public Vision.Data.MessageList ShallowCopy()
        {
            // The new list has its own ArrayList, so adding or removing items does not affect this
            // list; the message objects themselves are shared.
            Vision.Data.MessageList msgs = new MessageList();
            for (int i=0; i<this.m_list.Count; i++) {
                msgs.Add((IMessage)this.m_list[i]);
            }
            return msgs;
        }

        #endregion

    }
}
