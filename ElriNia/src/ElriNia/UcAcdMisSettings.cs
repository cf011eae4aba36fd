/*
 * Keeps the address, name and port of an ACD/MIS server and renders them either as labelled
 * display text or as XML. ToXml writes three sibling "k" elements with no enclosing root, each
 * tagged with a "k" attribute of 0, 1 or 2 that numbers the value by its position. The result is
 * therefore a fragment rather than a complete document. The properties pass straight through to
 * their backing fields with no validation.
 */
using System;
using System.IO;

namespace ElriNia
{
    /// <summary>
    /// Information for UC ACD/MIS server settings
    /// </summary>
    [Serializable]
    public class UcAcdMisSettings
    {
        private string ServerIPValue;
        private string ServerNameValue;
        private int ServerPortValue;

        public string ServerIP
        {
            get { return ServerIPValue; }
            set { ServerIPValue = value; }
        }

        public string ServerName
        {
            get { return ServerNameValue; }
            set { ServerNameValue = value; }
        }

        public int ServerPort
        {
            get { return ServerPortValue; }
            set { ServerPortValue = value; }
        }

        /// <summary>
        /// Starting from empty strings and port 0 means a freshly built instance gives ToString and
        /// ToXml non-null text, though a caller can still assign null later.
        /// </summary>
        public UcAcdMisSettings()
        {
            ServerIP = string.Empty;
            ServerName = string.Empty;
            ServerPort = 0;
        }

        public override string ToString()
        {
            System.Text.StringBuilder output = new System.Text.StringBuilder();

            output.AppendLine("ACD MIS Server Settings");
            // Value lines end in an explicit "\r\n" while the heading uses AppendLine, so only the
            // heading follows the platform newline.
            output.AppendFormat("ServerIP = {0}\r\n", ServerIP);
            output.AppendFormat("ServerName = {0}\r\n", ServerName);
            output.AppendFormat("ServerPort = {0}\r\n", ServerPort);
            return output.ToString();
        }

        public string ToXml()
        {
            string xmlString = string.Empty;
            StringWriter writer = new StringWriter();
            System.Xml.XmlTextWriter nwriter = new System.Xml.XmlTextWriter(writer);

            //ServerIP
            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "0");
            nwriter.WriteString(ServerIP);
            nwriter.WriteEndElement();

            //ServerName
            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "1");
            nwriter.WriteString(ServerName);
            nwriter.WriteEndElement();

            //ServerPort
            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "2");
            nwriter.WriteString(ServerPort.ToString());
            nwriter.WriteEndElement();

            // Flush pushes buffered output into the StringWriter; reading the writer before it
            // could return incomplete XML.
            nwriter.Flush();
            xmlString = writer.ToString();
            return xmlString;
        }
    }
}
