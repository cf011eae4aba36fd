/*
 * Holds voicemail settings, an on/off flag plus the IP and port of a UM8000 server, and renders
 * them as labelled text or as three "k" elements numbered 0 to 2. The XML has no root element, so
 * it is a fragment meant to sit inside a larger document.
 */
using System;
using System.IO;

namespace ElriNia
{
    /// <summary>
    /// Information for UC VoiceMail settings
    /// </summary>
    [Serializable]
    public class UcVoiceMailSettings
    {
        private bool IsEnabledValue;
        private string UM8000IPValue;
        private int UM8000PortValue;

        public bool IsEnabled
        {
            get { return IsEnabledValue; }
            set { IsEnabledValue = value; }
        }

        public string UM8000IP
        {
            get { return UM8000IPValue; }
            set { UM8000IPValue = value; }
        }

        public int UM8000Port
        {
            get { return UM8000PortValue; }
            set { UM8000PortValue = value; }
        }

        /// <summary>
        /// Empty IP and port 0 keep ToString and ToXml from meeting null on a new instance.
        /// </summary>
        public UcVoiceMailSettings()
        {
            IsEnabled = false;
            UM8000IP = string.Empty;
            UM8000Port = 0;
        }

        public override string ToString()
        {
            System.Text.StringBuilder output = new System.Text.StringBuilder();

            output.AppendLine("VoiceMail Settings");
            output.AppendFormat("IsEnabled = {0}\r\n", IsEnabled);
            output.AppendFormat("UM8000IP = {0}\r\n", UM8000IP);
            output.AppendFormat("UM8000Port = {0}\r\n", UM8000Port);
            return output.ToString();
        }

        public string ToXml()
        {
            string xmlString = string.Empty;
            StringWriter writer = new StringWriter();
            System.Xml.XmlTextWriter nwriter = new System.Xml.XmlTextWriter(writer);

            //VoiceMailConfigSet:: EnableVoiceMail
            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "0");
            // The flag is written inline as "1" or "0", the same encoding the other settings
            // classes produce through their BoolToString helpers.
            if (IsEnabled)
                nwriter.WriteString("1");
            else
                nwriter.WriteString("0");
            nwriter.WriteEndElement();

            //VoiceMailConfigSet:: ServerAddress
            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "1");
            nwriter.WriteString(UM8000IP);
            nwriter.WriteEndElement();

            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "2");
            // The port goes out as decimal digits, so the default 0 appears as "0" rather than as
            // an empty element.
            nwriter.WriteString(UM8000Port.ToString());
            nwriter.WriteEndElement();

            // Without Flush, buffered output might not yet be in the StringWriter when its text is
            // read.
            nwriter.Flush();
            xmlString = writer.ToString();
            return xmlString;
        }
    }
}
