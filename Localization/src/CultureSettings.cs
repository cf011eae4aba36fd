using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Specialized;

namespace Localization
{
	/// <summary>
	/// Summary description for CultureSettings.
	/// </summary>
    [Serializable]
    public class CultureSettings
    {
        public string   Locale = string.Empty;
        public string   SourcePath = string.Empty;
        public string   DirectoryName = string.Empty;
        /// <summary>
        /// Public fields are serialized by XmlSerializer, and a fresh instance starts with empty
        /// strings and an empty collection.
        /// </summary>
        public StringCollection SelectedFiles = new StringCollection();
        /// <summary>
        /// The target is a web application: files go to its bin folder, and a copy to
        /// DuplicateFolder (relative to CultureGen's folder) when that is set.
        /// </summary>
        public bool     IsWebApp = false;
        public string   DuplicateFolder = string.Empty;


        public CultureSettings()
		{
        }

        /// <summary>
        /// Load an XML file from path
        /// </summary>
        /// <param name="path"></param>
        /// <returns>CultureSettings object</returns>
        public static CultureSettings Load(string path)
        {
            CultureSettings data = new CultureSettings();

            if (File.Exists(path))
            {
                XmlSerializer serial = new XmlSerializer(typeof(CultureSettings));
                TextReader reader = File.OpenText(path);
                XmlTextReader xmlReader = new XmlTextReader(reader);
                xmlReader.XmlResolver = null;

                // A file whose root element does not match yields the default settings, not an
                // exception.
                if (serial.CanDeserialize(xmlReader))
                {
                    // If deserialization fails, the exception propagates and the readers are not
                    // closed.
                    data = serial.Deserialize(xmlReader) as CultureSettings;
                }

                xmlReader.Close();
                reader.Close();
            }

            return data;
        }

        /// <summary>
        /// Save off the XML file to the desired path
        /// </summary>
        /// <param name="path"></param>
        public void Save(string path)
        {
            XmlSerializer s = new XmlSerializer(typeof(CultureSettings));
            // CreateText overwrites any existing file and writes UTF-8.
            TextWriter w = File.CreateText(path);
            s.Serialize(w, this);
            w.Close();
            return;
        }
    }
}
