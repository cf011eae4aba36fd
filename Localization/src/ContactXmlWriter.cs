using System;
using System.IO;
using System.Resources;
using System.Drawing;
using System.Xml.Serialization;

namespace Localization
{
	/// <summary>
	/// Summary description for ContactXmlWriter.
	/// </summary>
	public class ContactXmlWriter : IResourceWriter, IDisposable
	{
        /// <summary>
        /// data to write
        /// </summary>
        protected ContactXML m_data = null;

        /// <summary>
        /// Item that will contain all the resources
        /// </summary>
        protected ContactXMLItem rootItem = null;

        /// <summary>
        /// String path we are generating to..
        /// Used by new ContactXMLWriter(path);
        /// Then Generate();
        /// </summary>
        protected string path = string.Empty;
        
        /// <summary>
        /// Creates a writer for the given file name
        /// </summary>
        public ContactXmlWriter( string fileName )
		{
            path = fileName;
			m_data = new ContactXML();

            // build our container for all our stuff
            rootItem = new ContactXMLItem();
            // Every resource is added under this single item, which matches how ContactXmlReader
            // reads them back.
            m_data.ContactItems.Add(rootItem);
		}

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="name"></param>
        /// <param name="data"></param>
		public void AddResource(string name, Byte[] data)
		{
		}

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="name"></param>
        /// <param name="data"></param>
		public void AddResource(string name, Object data)
		{
		}

        /// <summary>
        /// Add a basic resource
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void AddResource(string name, string value)
		{
            // setup our root ExtensionItem for new data
            ExtensionItem extItem = new ExtensionItem();

            extItem.name = name;
            // Entries are written as Extended items with name and Text set, which is what
            // ContactXmlReader requires before it produces a token.
            extItem.extensionType = ExtensionItemExtensionType.Extended;
            extItem.Text = value;

            rootItem.Extensions.Add(extItem);

		}

        /// <summary>
        /// Add an extended resource with a font and description
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="font"></param>
        /// <param name="desc"></param>
        public void AddResource(string name, string value, Font font, string desc )
		{
            // setup our root ExtensionItem for new data
            ExtensionItem extItem = new ExtensionItem();

            extItem.name = name;
            extItem.extensionType = ExtensionItemExtensionType.Extended;
            extItem.Text = value;

            if(font != null)
            {
                extItem.font = font.Name;

                // if we have style results, format for that style
                if (font.Style != FontStyle.Regular)
                {
                    // Style flags are written as "Name, Bold, Italic" (the enum's comma-separated
                    // ToString), which matches the comma split done by ContactXmlReader.
                    extItem.font += "," + font.Style;
                }

                // Size is written with the invariant culture, as ContactXmlReader reads it.
                extItem.fontsize = font.Size.ToString(System.Globalization.CultureInfo.InvariantCulture);

            }

            if(desc != null && desc.Length > 0)
            {
                extItem.Contents = desc;
            }

            rootItem.Extensions.Add(extItem);
		}

        /// <summary>
        /// Uses defined path to save to
        /// </summary>
        public void Generate()
        {
            // A writer created with an empty path writes nothing here.
            if (!string.IsNullOrEmpty(path))
            {
                Generate(path);
            }
        }

        public void Generate(string fullpath)
		{
            // Any serialization or IO error is swallowed, so a failed conversion leaves no file
            // and raises no error.
            try
            {
                XmlSerializer s = new XmlSerializer(typeof(ContactXML));
                TextWriter w = new StreamWriter(fullpath);
                s.Serialize(w, m_data);

                w.Flush();
                w.Close();
            }
            catch (Exception)
            {
            }
		}

		/// <summary>
		/// Closes the writer.
		/// </summary>
		public void Close()
		{
		}

        /// <summary>
        /// Releases the data held by the writer.
        /// </summary>
        public void Dispose()
        {
            m_data = null;
            rootItem = null;

        }


    }
}
