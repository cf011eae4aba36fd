/*
 * Wraps an XmlDocument for reading and setting configuration values addressed by element tag name,
 * wherever that element sits in the document. The constructor loads the file only when asked to.
 * GetValue reads a value, SetValue edits or adds an element in memory, and nothing reaches disk
 * until Save writes back to the same file name.
 */
using System;
using System.Linq;
using System.Xml;

namespace LogLibrary
{
    class XMLOperator
    {
        private XmlDocument doc;
        private string xmlFileName;
        public XMLOperator(string filename, bool isLoad)
        {
            this.xmlFileName = filename;
            if (this.doc == null)
            {
                this.doc = new XmlDocument();
            }

            if (isLoad == true)
            {
                this.doc.Load(filename);
            }
        }

        public string GetValue(string nodeName)
        {
            // With no element of that name the empty string comes back, and callers that parse it
            // then get an exception.
            string result = "";
            XmlNodeList nodeList = this.doc.GetElementsByTagName(nodeName);
            if (null != nodeList)
            {
                foreach (XmlNode node in nodeList)
                {
                    XmlElement xe = (XmlElement)node;
                    // With several matching elements the loop keeps overwriting result, so the
                    // last one in document order wins.
                    result = xe.InnerText;
                }
            }
            return result;
        }

        public void SetValue(string nodeName, string value)
        {
            XmlNodeList nodeList = this.doc.GetElementsByTagName(nodeName);
            // Only the first match is changed; the break leaves the loop after it.
            if (null != nodeList && 0 != nodeList.Count)
            {
                foreach (XmlNode node in nodeList)
                {
                    XmlElement xe = (XmlElement)node;
                    xe.InnerText = value;
                    break;
                }
            }
            else
            {
                // A missing tag is created under the first logConfig element, or under a new
                // logConfig element appended to the document when none exists.
                nodeList = this.doc.GetElementsByTagName("logConfig");
                if (null != nodeList && 0 != nodeList.Count)
                {
                    foreach (XmlNode n in nodeList)
                    {
                        XmlElement xe = (XmlElement)n;
                        XmlElement xe1 = doc.CreateElement(nodeName);
                        xe1.InnerText = value;
                        xe.AppendChild(xe1);
                        break;
                    }
                }
                else
                {
                    XmlElement xe = doc.CreateElement("logConfig");
                    this.doc.AppendChild(xe);

                    XmlElement xe1 = doc.CreateElement(nodeName);
                    xe1.InnerText = value;
                    xe.AppendChild(xe1);
                }
            }
        }

        public void Save()
        {
            this.doc.Save(xmlFileName);
        }
    }
}
