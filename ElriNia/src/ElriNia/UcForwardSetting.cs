/*
 * Holds the forwarding configuration for one port and extension: a forward type plus external,
 * internal and cross-PBX destinations, each for both the normal and the busy case. The constructor
 * starts with no forwarding and every destination empty. ToXml wraps the type and the six
 * destinations in an element keyed by the port index, with each value in a child keyed by an
 * ordinal. ToString prints the destinations only when forwarding is active.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;

namespace ElriNia
{
	[Serializable]
	public class UcForwardSetting
	{
        #region Attributes				
        private int index;				// port
        private string extension;
        private UcForwardState forwardtype;		// type
        private string extDest;
        private string intDest;
        private string extBusyDest;
        private string intBusyDest;
        private string pbxDest;
        private string pbxBusyDest;
        #endregion

        #region Properties
        public int Index
        {
            get { return this.index; }
            set { this.index = value; }
        }
        public string Extension
        {
            get { return this.extension; }
            set { this.extension = value; }
        }
        public UcForwardState ForwardType
        {
            get { return this.forwardtype; }
            set { this.forwardtype = value; }
        }
        public string ExternalDestination
        {
            get { return this.extDest; }
            set { this.extDest = value; }
        }
        public string InternalDestination
        {
            get { return this.intDest; }
            set { this.intDest = value; }
        }
        public string ExternalBusyDest
        {
            get { return this.extBusyDest; }
            set { this.extBusyDest = value; }
        }
        public string InternalBusyDest
        {
            get { return this.intBusyDest; }
            set { this.intBusyDest = value; }
        }
        public string CrossPbxDestination
        {
            get { return this.pbxDest; }
            set { this.pbxDest = value; }
        }
        public string CrossPbxBusyDest
        {
            get { return this.pbxBusyDest; }
            set { this.pbxBusyDest = value; }
        }
        #endregion

        #region Constructor & Destructor
        public UcForwardSetting() : this(string.Empty, 0)
        {}
        /// <summary>
        /// Parameters run extension first, then port, and Index takes the port. Every destination
        /// starts as an empty string rather than null, so ToXml and ToString begin from empty text.
        /// </summary>
        public UcForwardSetting(string ext, int port)
        {
            Index			= port;
            Extension		= ext;
            ForwardType		= UcForwardState.NoForward;
            ExternalDestination	= string.Empty;
            InternalDestination	= string.Empty;
            ExternalBusyDest	= string.Empty;
            InternalBusyDest	= string.Empty;
            CrossPbxDestination	= string.Empty;
            CrossPbxBusyDest	= string.Empty;
        }
        #endregion

        #region Debug
        public override string ToString()
        {
            StringBuilder strb = new StringBuilder();
            strb.Append(ForwardType.ToString());
            // With NoForward, only the type name is returned, on a single line. Any other type
            // adds a second line listing all six destinations and ends with a line break, so only
            // that case has a trailing newline.
            if (ForwardType != UcForwardState.NoForward)
            {
                strb.AppendLine();
                strb.AppendFormat("ExtDest={0} IntDest={1} ExtBusy={2} IntBusy={3} PbxDest={4} PbxBusy={5}", ExternalDestination, InternalDestination, ExternalBusyDest, InternalBusyDest, CrossPbxDestination, CrossPbxBusyDest);
                strb.AppendLine();
            }
            return strb.ToString();
        }
        #endregion

        #region XmlSetting
        /// <summary>
        /// &lt;i i="4"&gt;&lt;k k="0"&gt;0&lt;/k&gt;&lt;k k="1"&gt;&lt;/k&gt;&lt;k k="2"&gt;&lt;/k&gt;&lt;k k="3"&gt;&lt;/k&gt;&lt;k k="4"&gt;&lt;/k&gt;&lt;k k="5"&gt;&lt;/k&gt;&lt;k k="6"&gt;&lt;/k&gt;&lt;/i&gt;
        /// </summary>
        /// <returns></returns>
        public string ToXml()
        {
            string retval = string.Empty;

            StringWriter strWriter = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(strWriter);
            // The outer i element carries Index as its attribute. Its seven k children appear in
            // the fixed order 0 to 6: forward type, external, internal, external busy, internal
            // busy, cross-PBX, and cross-PBX busy destination.
            writer.WriteStartElement("i");
            writer.WriteAttributeString("i", Index.ToString());
            writer.WriteStartElement("k");
            writer.WriteAttributeString("k", "0");
            // The enum is written as its underlying integer rather than its name, so renumbering
            // UcForwardState members would change the written value for the same setting.
            writer.WriteString(Convert.ToInt32(ForwardType).ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("k");
            writer.WriteAttributeString("k", "1");
            writer.WriteString(ExternalDestination);
            writer.WriteEndElement();
            writer.WriteStartElement("k");
            writer.WriteAttributeString("k", "2");
            writer.WriteString(InternalDestination);
            writer.WriteEndElement();
            writer.WriteStartElement("k");
            writer.WriteAttributeString("k", "3");
            writer.WriteString(ExternalBusyDest);
            writer.WriteEndElement();
            writer.WriteStartElement("k");
            writer.WriteAttributeString("k", "4");
            writer.WriteString(InternalBusyDest);
            writer.WriteEndElement();
            writer.WriteStartElement("k");
            writer.WriteAttributeString("k", "5");
            writer.WriteString(CrossPbxDestination);
            writer.WriteEndElement();
            writer.WriteStartElement("k");
            writer.WriteAttributeString("k", "6");
            writer.WriteString(CrossPbxBusyDest);
            writer.WriteEndElement();
            // Closes the outer i element opened above, so all seven k elements sit inside it.
            writer.WriteEndElement();

            writer.Flush();
            retval = strWriter.ToString();
            return retval;
        }
        #endregion
    }
}
