using System;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace FontDescriptor
{
    /// <summary>
    /// Font of a text message: face, size, style and colour, kept in the message's XML as a
    /// FontDescriptor element.
    /// </summary>
    [Serializable()]
    public class FontDescriptor
    {
        public string Name = "Arial";
        public float Size = 12f;
        public FontStyle Style = FontStyle.Regular;
        public Color Color = Color.Black;

        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("FontDescriptor");
            writer.WriteAttributeString("Name", Name);
            writer.WriteAttributeString("Size", Size.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Style", Style.ToString());
            writer.WriteAttributeString("Color", ColorTranslator.ToHtml(Color));
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the attributes of the FontDescriptor element the reader stands on.
        /// </summary>
        public void Deserialize(XmlReader reader)
        {
            string temp = reader.GetAttribute("Name");
            if (temp != null)
                Name = temp;
            temp = reader.GetAttribute("Size");
            if (temp != null)
                Size = float.Parse(temp, CultureInfo.InvariantCulture);
            temp = reader.GetAttribute("Style");
            if (temp != null)
                Style = (FontStyle)Enum.Parse(typeof(FontStyle), temp);
            temp = reader.GetAttribute("Color");
            if (temp != null)
                Color = ColorTranslator.FromHtml(temp);
        }
    }
}
