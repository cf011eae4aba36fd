/*
 * Reads and writes a display group as XML: the group's name and ID, references to its agents, and
 * references to its messages through the inherited message serialization. Serialize writes each
 * agent only by Name and UniqueID. Deserialize resolves those references against the owner's
 * shared Agents list, and creates and registers an AgentDisplay when nothing matches, so an agent
 * named by several groups ends up as one object. With no owner, each agent and message reference
 * becomes a fresh object held only by this group. Each resolved agent gets its Group set to this
 * group's UniqueID.
 */
using System;
using System.Xml;
using System.Collections.Specialized;

namespace Vision.Data
{
    [Serializable]
    public class GroupDisplay : BaseDisplay
    {
        /// <summary>
        /// Excluded from binary runtime serialization, unlike m_agentIDs, so on that path only the
        /// ID strings are carried.
        /// </summary>
        [NonSerialized]
        protected AgentList m_agents;
        protected StringCollection m_agentIDs;

        public GroupDisplay()
            : base()
        {
            m_agents = new AgentList();
            m_agentIDs = new StringCollection();
        }

        public AgentList Agents
        {
            get { return m_agents; }
            set { m_agents = value; }
        }

        public StringCollection AgentIDList
        {
            get { return m_agentIDs; }
            set { m_agentIDs = value; }
        }

        public override void Serialize(XmlWriter writer)
        {
            // The element name comes from the runtime type, so a GroupDisplay writes
            // "GroupDisplay", the name GroupList.Deserialize looks for.
            writer.WriteStartElement(this.GetType().Name);
            writer.WriteAttributeString("Name", Name);
            writer.WriteAttributeString("UniqueID", UniqueID);
            for (int i = 0; i < m_agents.Count; i++) {
                AgentDisplay ad = m_agents[i];
                writer.WriteStartElement("Agent");
                writer.WriteAttributeString("Name", ad.Name);
                writer.WriteAttributeString("UniqueID", ad.UniqueID);
                writer.WriteEndElement();
            }
            SerializeMessages(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Expects the reader on the group's start element; attributes are read before any Read
        /// call because GetAttribute works only on the current element.
        /// </summary>
        public override void Deserialize(XmlReader reader, VisionData owner)
        {
            string attrValue;
            int depth;
            AgentDisplay ad;
            int i;
            bool found;

            string rdName = reader.Name;
            depth = reader.Depth;

            attrValue = reader.GetAttribute("Name");
            if( attrValue != null ) {
                Name = attrValue;
            }

            // UniqueID is set before the children are read because each agent found below has its
            // Group assigned from it.
            attrValue = reader.GetAttribute("UniqueID");
            if( attrValue != null ) {
                UniqueID = attrValue;
            }

            // A self-closing group has no children and no end tag, so reading on would run into
            // whatever follows the group.
            if( reader.IsEmptyElement )
                return;

            // Reading stops when the depth falls below the start depth, at an element that is
            // neither an agent nor a message but sits at the group's own depth, or at the group's
            // matching end tag.
            while( reader.Read() ) {
                if (reader.Depth < depth )
                    break;

                if( reader.NodeType == XmlNodeType.Element ) {
                    if( reader.Name.Equals("Agent") ) {
                        attrValue = reader.GetAttribute("UniqueID");
                        if (owner == null) {
                            // Assume we are deserializing outside of the standard
                            // VisionData object so we'll have to guess on how to setup the
                            // agent list
                            ad = new AgentDisplay();
                            ad.UniqueID = attrValue;
                            attrValue = reader.GetAttribute("Name");
                            ad.Name = attrValue;
                            m_agents.Add(ad);
                            ad.Group = this.UniqueID;
                        } else {
                            // found stays true only when no agent in owner.Agents has the
                            // referenced UniqueID; then a new AgentDisplay is built from the
                            // attributes and added both here and to the owner, so later groups
                            // reuse it.
                            found = true;
                            for (i = 0; i < owner.Agents.Count; i++) {
                                ad = owner.Agents[i];
                                if (ad.UniqueID.Equals(attrValue)) {
                                    m_agents.Add(ad);
                                    ad.Group = this.UniqueID;
                                    found = false;
                                    break;
                                }
                            }
                            if (found) {
                                ad = new AgentDisplay();
                                ad.UniqueID = attrValue;
                                attrValue = reader.GetAttribute("Name");
                                ad.Name = attrValue;
                                ad.Group = this.UniqueID;
                                m_agents.Add(ad);
                                owner.Agents.Add(ad);
                            }
                        }
                    }
                    else if( reader.Name.Equals("DisplayMessage") ) {
                        // With no owner the pool is null, which makes DeserializeMessage build a
                        // new message for every reference instead of sharing one.
                        DeserializeMessage(reader, owner == null ? null : owner.MessagePool);
                    }
                    else if( reader.Depth == depth ) {
                        break;
                    }
                }
                // The group's own end tag ends reading and leaves the reader on it for the caller.
                if( reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(rdName) )
                    break;
            }
        }
    }
}
