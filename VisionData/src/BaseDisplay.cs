using System;
using System.Xml;

namespace Vision.Data
{
    /// <summary>
    /// Holds a display's name, id, modification time and message lists. The data and text lists are
    /// filled only when messages are deserialized against a pool.
    /// </summary>
    [Serializable]
    public class BaseDisplay
    {
        protected MessageList m_allMsgs;
        protected MessageList m_dataMsgs;
        protected MessageList m_textMsgs;
        protected string m_name;
        protected string m_guid;
        protected DateTime m_modTime;

        public BaseDisplay()
        {
            m_name = string.Empty;
            m_allMsgs = new MessageList();
            m_dataMsgs = new MessageList();
            m_textMsgs = new MessageList();
            // Every new display starts with a fresh id, which GroupDisplay.Deserialize overwrites
            // when the XML carries one.
            m_guid = System.Guid.NewGuid().ToString();
            m_modTime = System.DateTime.Now;
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string UniqueID
        {
            get { return m_guid; }
            set
            {
                // Null maps to the empty-GUID string, so UniqueID is never null and Equals calls
                // on it cannot hit a null reference.
                if( value == null )
                    m_guid = System.Guid.Empty.ToString();
                else
                    m_guid = value;
            }
        }

        public DateTime Modified
        {
            get { return m_modTime; }
            set { m_modTime = value; }
        }

        /// <summary>
        /// This is the master list of all messages.  This is used to assign message handlers and gets stuffed
        /// into the message pool regularly.
        /// </summary>
        public MessageList Messages
        {
            get { return m_allMsgs; }
            set { m_allMsgs = value; }
        }

        /// <summary>
        /// Serializes the display inside a section that has defined an XmlTextWriter
        /// </summary>
        public virtual void Serialize(XmlWriter writer)
        {
            // Nothing is written when there are no messages.
            if (m_allMsgs.Count > 0) {
                writer.WriteStartElement("MessageList");
                SerializeMessages(writer);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// This function assumes the calling function has properly setup the XmlTextReader
        /// </summary>
        public virtual void Deserialize(XmlReader reader, VisionData owner)
        {
        }

        
        public virtual void SerializeMessages(XmlWriter writer)
        {
            if (m_allMsgs.Count > 0) {
                writer.WriteStartElement("MessageList");
                for (int i = 0; i < m_allMsgs.Count; i++) {
                    // Every entry must be a DisplayMessage, or the cast throws
                    // InvalidCastException.
                    DisplayMessage msg = (DisplayMessage)m_allMsgs[i];
                    msg.SerializeReference(writer);
                }
                writer.WriteEndElement();
            }
        }

        // Just need to read these and put them in the owner's pool for reuse
        public virtual void DeserializeMessage(XmlReader reader, MessageList pool)
        {
            string uniqueID;
            bool found;

            // Reads only the attributes of the current element and does not move the reader.
            uniqueID = reader.GetAttribute("UniqueID");

            if (pool == null) {
                // Assume we are deserializing outside of the standard
                // VisionData object so we'll have to guess on how to setup the
                // message list
                IMessage msg = new DisplayMessage();
                // With no pool, each call creates a new message, so the same id read twice gives
                // two separate objects.
                msg.UniqueID = uniqueID;
                uniqueID = reader.GetAttribute("Name");
                msg.Name = uniqueID;
                uniqueID = reader.GetAttribute("Type");
                msg.Type = uniqueID;
                m_allMsgs.Add(msg);
            } else {
                found = true;
                IMessage msgRef = null;
                // The first pool entry with a matching UniqueID is shared, not copied, so every
                // display that holds it sees the same object.
                for (int i = 0; i < pool.Count; i++) {
                    msgRef = pool[i];
                    if (msgRef.UniqueID.Equals(uniqueID)) {
                        // message has already been read in
                        m_allMsgs.Add(msgRef);
                        found = false;
                        break;
                    }
                }
                // found stays true when no pool entry matched. The new message goes into the pool
                // so that later displays reuse it.
                if (found) {
                    msgRef = new DisplayMessage();
                    msgRef.UniqueID = uniqueID;
                    uniqueID = reader.GetAttribute("Name");
                    msgRef.Name = uniqueID;
                    uniqueID = reader.GetAttribute("Type");
                    msgRef.Type = uniqueID;
                    m_allMsgs.Add(msgRef);
                    pool.Add(msgRef);
                }
                DisplayMessage dispMsg = (DisplayMessage)msgRef;
                // Unknown and Quick go to the text list, and Data and Monitor go to the data list.
                // Any other type lands in neither list but stays in Messages.
                if (dispMsg.MessageType == MessageTypes.Unknown || dispMsg.MessageType == MessageTypes.Quick) {
                    m_textMsgs.Add(msgRef);
                } else if (dispMsg.MessageType == MessageTypes.Data || dispMsg.MessageType == MessageTypes.Monitor) {
                    m_dataMsgs.Add(msgRef);
                }
            }
        }
    }
}
