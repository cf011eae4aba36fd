/*
 * Describes one wall display panel on top of BaseDisplay: model type, address, LAN flag, IP
 * address and mixed-mode flag. Serialize writes these as attributes of an element named after the
 * runtime type, followed by the display's messages. Deserialize reads the attributes back, maps
 * three model prefixes to panel types, and passes each nested DisplayMessage into the owner's
 * MessagePool.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Vision.Data
{
	/// <summary>
	/// Structure to define the individual wall display
	/// </summary>
	/// 
	[Serializable()]
	public class WallDisplay : BaseDisplay
	{
		protected string m_type;
		protected int m_addr;
		protected bool m_LAN;
		protected string m_IPAddr;
		protected bool m_mixed;

		public WallDisplay() 
		{
			m_name = null;
			// A new panel defaults to type "WD-2-36" at address 0, not on a LAN and not in mixed
			// mode.
			m_type = "WD-2-36";
			m_addr = 0;
			m_LAN = false;
			m_IPAddr = null;
			m_mixed = false;
      // Each instance gets a fresh GUID; Deserialize overwrites it when a UniqueID attribute is
      // present.
      m_guid = System.Guid.NewGuid().ToString();
		}

		public string Type
		{
			get 
			{ 
				return m_type;
			}
			set
			{
				m_type = value;
			}
		}

		public int Address 
		{
			get
			{
				return m_addr;
			}
			set
			{
				m_addr = value;
			}
		}

		public bool IsLAN 
		{
			get 
			{
				return m_LAN;
			}
			set
			{
				m_LAN = value;
			}
		}

		public string IPAddress
		{
			get
			{
				return m_IPAddr;
			}
			set
			{
				m_IPAddr = value;
			}
		}

		public bool MixedMode
		{
			get
			{
				return m_mixed;
			}
			set
			{
				m_mixed = value;
			}
		}

		#region Serialization

        public override void Serialize(XmlWriter writer)
        {

            // A subclass writes its own type name, which WallDisplayList.Deserialize does not pick
            // up, since it reads only WallDisplay elements.
            writer.WriteStartElement(GetType().Name);
            writer.WriteAttributeString("Name", Name);
            writer.WriteAttributeString("Type", m_type);
            writer.WriteAttributeString("Address", Convert.ToString(m_addr));
            writer.WriteAttributeString("IsLAN", Convert.ToString(m_LAN));
            writer.WriteAttributeString("MixedMode", Convert.ToString(m_mixed));
            if (m_IPAddr != null && m_IPAddr.Length > 0)
                writer.WriteAttributeString("IPAddress", m_IPAddr);
            writer.WriteAttributeString("UniqueID", UniqueID);
            // The messages are written before WriteEndElement, so they become children of this
            // element.
            SerializeMessages(writer);

            // Close the element
            writer.WriteEndElement();
        }

        // Deserialize a wall display specification

        public override void Deserialize ( XmlReader reader, VisionData owner )
		{

			string val;
			string name = reader.Name;
			// The start depth marks where this display's content ends while the loop below reads.
			int myDepth = reader.Depth;

			// Get the name
			val = reader.GetAttribute("Name");
			if (val!=null) {
				Name = val;
			}

			// Get the type
			val = reader.GetAttribute("Type");
			if (val!=null) {
				Type = val;

                // A Type starting with C215, C4120 or C7120 becomes WD-1-27, WD-2-36 or WD-3-36;
                // any other value is kept as read.
                if (val.StartsWith("C215"))
                    Type = "WD-1-27";
                else if (val.StartsWith("C4120"))
                    Type = "WD-2-36";
                else if (val.StartsWith("C7120"))
                    Type = "WD-3-36";
			}

			// Get the address
			val = reader.GetAttribute("Address");
			if (val!=null) {
				// Convert throws FormatException for a non-numeric address or a non-boolean flag,
				// and nothing here catches it.
				Address = Convert.ToInt32(val);
			}

			// Get the LAN 
			val = reader.GetAttribute("IsLAN");
			if (val!=null) {
				IsLAN = Convert.ToBoolean(val);
			}

			// Get the MixedMode state
			val = reader.GetAttribute("MixedMode");
			if (val!=null) {
				MixedMode = Convert.ToBoolean(val);
			}

			// Get the IP Address
			val = reader.GetAttribute("IPAddress");
			if (val!=null) {
				IPAddress = val;
			}

			// Get UniqueID
			val = reader.GetAttribute("UniqueID");
			if (val!=null) {
				UniqueID = val;
			}

            // Check to see if this is and empty tag
            if (reader.IsEmptyElement)
                return;

			// Walk through all elements until we get the end of the request element
			while (reader.Read()) {

				// Rising above the start depth means the reader has left this display's subtree.
				if (reader.Depth < myDepth) {
					return;
				}

                if (reader.NodeType == XmlNodeType.Element)
                {
                    // A DisplayMessage at any depth inside the display is read into
                    // owner.MessagePool, so owner must not be null.
                    if (reader.Name.Equals("DisplayMessage"))
                    {
                        DeserializeMessage(reader, owner.MessagePool);
                    }
                    else if (reader.Depth == myDepth)
                    {
                        // Any other element at the display's own depth is a sibling, so the method
                        // stops there.
                        return;
                    }
				}
				
				if (reader.NodeType == XmlNodeType.EndElement &&
					reader.Name.Equals(name)) {
					// Ends on this display's end tag, which the caller then reads past.
					break;
				}
			}
		}

		#endregion
	}
}
