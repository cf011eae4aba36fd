/*
 * Pairs a position index with a number string and renders the pair as one XML element, with the
 * index as the attribute value and the number as the element text. The parameterless constructor
 * chains to index 0, and both constructors start Number as an empty string.
 */
using System;
using System.Xml;
using System.IO;

namespace ElriNia
{
	[Serializable]
	public class UcDialException
	{
        #region Attributes
        private int index;
        private string number;
        #endregion

        #region Properties
        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        public string Number
        {
            get { return number; }
            set { number = value; }
        }
        #endregion

        #region Constructor & Destructor
        public UcDialException() : this(0)
        {}
        public UcDialException(int idx)
        {
            Index = idx;
            Number = string.Empty;
        }
	
        #endregion

        #region Debug
        public override string ToString()
        {
            return string.Format("{0} Number: {1}", Index, Number);
        }
        #endregion	

        #region XmlSetting
        // Number
        public string ToXml()
        {
            string retval = string.Empty;

            StringWriter strWriter = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(strWriter);

            // Index is written as its decimal string, so index 3 gives an i element whose
            // attribute i is 3, holding the Number text, escaped by the writer where needed.
            writer.WriteStartElement("i");
            writer.WriteAttributeString("i", Index.ToString());
            writer.WriteString(Number);
            writer.WriteEndElement();

            writer.Flush();
            retval = strWriter.ToString();
            return retval;
        }
        #endregion	
    }
}
