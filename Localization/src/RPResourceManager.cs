/*
 * Serves localized strings from resource files on disk rather than from embedded assembly
 * resources. The constructor normalizes the base path, strips an ".xml" extension from the
 * resource name and loads the invariant-culture set. LoadResourceSet works out a file name for a
 * culture, trying an XML file first and a ".txt" file second. An XML file is deserialized into
 * ContactXML and wrapped by ContactXmlReader. A text file is parsed by TextResourceReader and also
 * written back beside it as XML. Loaded sets are cached in the inherited ResourceSets table,
 * cultures with no file are remembered in missingCultures, and InternalGetResourceSet is the hook
 * the base class calls during lookups.
 */
using System;
using System.Resources;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Globalization;
using System.Collections.Generic;

namespace Localization
{
    public class RPResourceManager : ResourceManager
    {
        protected const string TXT_EXT = ".txt";
        protected const string XML_EXT = ".xml";
       
        private string basePath = string.Empty;
        private string resName = "Strings";
        private bool useFolders = true;

        /// <summary>
        /// Cultures for which neither file was found. Entries are never removed, so a file added
        /// later is not seen by this instance.
        /// </summary>
        internal List<CultureInfo> missingCultures = new List<CultureInfo>();

        public RPResourceManager(string resourceName, string path) : this(resourceName,path,true){}

        /// <summary>
        /// Initialize the Resource Manager with our defined class
        /// </summary>
        public RPResourceManager(string resourceName, string path, bool localeAsFolder)
        {
            BaseNameField = resourceName;

            // A new table replaces the inherited cache, and every method here reads and writes
            // loaded sets through it, keyed by CultureInfo.
            ResourceSets = new System.Collections.Hashtable();

            useFolders = localeAsFolder;

            // A trailing backslash is added so that file names can be appended directly; for
            // example "C:\res" becomes "C:\res\". A null or empty path is stored as it is.
            if (path != null && path.Length > 0 && !path.EndsWith("\\"))
            {
                path += "\\";
            }
            basePath = path;

            // store the name w/o ext
            string lower = resourceName.ToLower();
            // The test is case-insensitive, so both "Strings.xml" and "Strings.XML" reduce to
            // "Strings". A null resourceName throws here.
            if (lower.EndsWith(XML_EXT))
            {
                resName = resourceName.Substring(0, resourceName.Length - XML_EXT.Length);
            }
            else
            {
                resName = resourceName;
            }

            //  attempt to load the default data
            LoadResourceSet(CultureInfo.InvariantCulture);

        }

        /// <summary>
        /// Opens the file twice: the first pass reads the encoding attribute of the XML
        /// declaration, and the second pass reads the file with that encoding. On any exception the
        /// method returns null and the culture is not added to missingCultures, so a later call
        /// tries the file again.
        /// </summary>
        private ResourceSet LoadXmlResource(string fileName, CultureInfo culture)
        {
            ResourceSet res = null;

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ContactXML));
                TextReader reader = File.OpenText(fileName);
                XmlTextReader xmlReader = new XmlTextReader(reader);
                xmlReader.XmlResolver = null;
                xmlReader.Read(); // skip processing instruction

                string encoding = xmlReader.GetAttribute("encoding");

                //close old reader
                xmlReader.Close();

                // get original encoding and try again
                if (string.IsNullOrEmpty(encoding))
                {
                    encoding = System.Text.Encoding.UTF8.WebName; // default to UTF-8
                }

                // open a new reader with the encoding
                reader = new StreamReader(fileName, System.Text.Encoding.GetEncoding(encoding));

                xmlReader = new XmlTextReader(reader);
                xmlReader.XmlResolver = null;

                ContactXML data = (ContactXML)serializer.Deserialize(xmlReader);

                res = new ResourceSet(new ContactXmlReader(data));

                // Add throws if the culture is already cached. Callers reach this only after
                // HasResourceSet returned false.
                ResourceSets.Add(culture, res);
                reader.Close();
            }
            catch (Exception)
            {
            }
            return res;
        }

        /// <summary>
        /// Exceptions from opening or reading the text file are not caught here. Unlike
        /// LoadXmlResource, the cache is written with the indexer, so an existing entry is
        /// overwritten.
        /// </summary>
        private ResourceSet LoadText(string fileName, CultureInfo culture)
        {
            ResourceSet res = null;

            Console.WriteLine("Load Resources for Culture " + culture.Name);

            // load the plain text resource file
            TextReader reader = File.OpenText(fileName);
            TextResourceReader resReader = new TextResourceReader(reader);

            res = new ResourceSet(resReader);

            ResourceSets[culture] = res;

            // close reader
            reader.Close();

            // convert it over
            string saveName = fileName.Substring(0, fileName.LastIndexOf('.')) + XML_EXT;
            ContactXmlWriter writer = new ContactXmlWriter(saveName);

            System.Collections.ICollection keys = resReader.tokens.Keys;
            object objValue;
            foreach (object key in keys)
            {
                objValue = resReader.tokens[key];
                // Each entry goes through the plain string overload, so the XML copy carries no
                // font or description.
                writer.AddResource(key.ToString(), objValue.ToString());
            }
            // Generate catches its own exceptions, so a failed write leaves only the in-memory
            // set.
            writer.Generate();
            writer.Close();
            writer.Dispose();

            return res;
        }

        /// <summary>
        /// Internal method called to check for existance of a resource set..
        /// If not loaded, will load set
        /// </summary>
        protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
        {
            // The load helpers already add each set they create to ResourceSets, so the
            // createIfNotExists branch below only re-stores a set that is already cached.
            ResourceSet set = null;
            if (ResourceSets.Contains(culture))
                set = ResourceSets[culture] as ResourceSet;
            else
            {
                // attempt to load resource set
                set = LoadResourceSet(culture);
                if (set == null)
                {
                    // if couldn't, then just skip with invariant culture
                    if (tryParents)
                    {
                        // The invariant check ends the parent walk. For example, if "fr-CA", "fr"
                        // and the invariant culture all lack files, the walk throws; with
                        // tryParents false, the method returns null instead.
                        if (culture.Equals(CultureInfo.InvariantCulture))
                            throw new MissingManifestResourceException();
                        else set = InternalGetResourceSet(culture.Parent, createIfNotExists, tryParents);
                    }
                }
                else
                {
                    // create the entry if needed
                    if (createIfNotExists)
                        ResourceSets[culture] = set;
                }
            }
            return set;
        }

        #region IVSResourceManager Implementation 

        /// <summary>
        /// Similar to GetResourceSet but will attempt to load a given file
        /// </summary>
        /// <param name="culture"></param>
        public ResourceSet LoadResourceSet(CultureInfo culture)
        {
            ResourceSet set = null;

            // A culture that is already cached is returned directly, and its parent chain is not
            // visited again.
            if (!HasResourceSet(culture))
            {
                if (missingCultures.Contains(culture))
                {
                    Console.WriteLine("Skip load for missing culture {0}", culture);
                }
                else
                {
                    string filenamePath = string.Empty;
                    string pathBuilder = basePath;

                    // For basePath "C:\res\", resName "Strings" and the culture fr-FR, folder mode
                    // probes "C:\res\fr-FR\Strings.xml", and suffix mode probes
                    // "C:\res\Strings.fr-FR.xml".
                    if (useFolders)
                    {
                        if (!culture.Equals(CultureInfo.InvariantCulture))
                        {
                            pathBuilder += culture.Name;
                            pathBuilder += @"\";
                        }
                        filenamePath = pathBuilder + resName + XML_EXT;

                    }
                    else
                    {
                        pathBuilder += resName;
                        pathBuilder += ".";
                        pathBuilder += culture.Name;
                        filenamePath = pathBuilder + XML_EXT;

                    }
                    if (File.Exists(filenamePath))
                    {
                        set = LoadXmlResource(filenamePath, culture);
                    }
                    else
                    {
                        // pathBuilder still holds the prefix built above, so each mode probes the
                        // same location as above with the ".txt" extension.
                        if (useFolders)
                        {
                            filenamePath = pathBuilder + resName + TXT_EXT;
                        }
                        else
                        {
                            filenamePath = pathBuilder + TXT_EXT;
                        }
                        if (File.Exists(filenamePath))
                        {
                            set = LoadText(filenamePath, culture);
                        }
                        else
                        {
                            Console.WriteLine("No resources for Culture " + culture.Name);

                            // store this so we don't attempt to reload
                            missingCultures.Add(culture);

                            // The early return also skips the parent preload below for a culture
                            // with no file.
                            return set;
                        }
                    }

                }

                // The parent chain is preloaded so that later fallback finds the sets already
                // cached. This recursion stops at the invariant culture, whose Parent is itself.
                if (culture.Parent != null && !culture.Parent.Equals(culture))
                {
                    CultureInfo info = culture.Parent;
                    if (!HasResourceSet(info) && !missingCultures.Contains(info))
                    {
                        LoadResourceSet(info);
                    }
                }
            }
            else
            {
                // The cast yields null if the table holds something other than a ResourceSet under
                // this key.
                set = ResourceSets[culture] as ResourceSet;
            }
            return set;
        }

        /// <summary>
        /// Determines if a given Culture has a loaded ResourceSet
        /// </summary>
        /// <param name="culture"></param>
        public bool HasResourceSet(CultureInfo culture)
        {
            return ResourceSets.ContainsKey(culture);
        }

        #endregion

    }

}
