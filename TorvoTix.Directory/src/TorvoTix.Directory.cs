/*
 * Reads and writes a contact directory as XML, trying three formats in turn. Loading first
 * deserializes a DirectoryData document with the shared XmlSerializer, then an older bare
 * ContactList document, and finally walks the raw XML with DirHandler, which rebuilds entries,
 * groups and alternate numbers from element attributes. After a hand-parsed load the directory is
 * saved again, so later loads take the serializer path. Saving holds writeLock and serializes
 * DirectoryData; if that throws, it writes the same element and attribute layout that DirHandler
 * reads. Both methods log failures rather than throw: load then returns null and save leaves the
 * file as far as it got.
 */
using TorvoTix.UdpEvent;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace TorvoTix.Directory
{
    /// <summary>
    ///<code>DirProviderXml</code> is a service provider that loads and saves entry directories in
    ///an XML encoding.
    /// </summary>
    ///
    public class DirProviderXml : DirProvider {

        /// <summary>
        /// Element and attribute names shared by DirHandler and the fallback writer in save; a name
        /// changed on one side only makes saved files unreadable by the other.
        /// </summary>
        private const string DIR_ENTRY_TAG = "Entry";
        private const string DIR_TAG       = "Directory";
        private const string FIRST_NAME    = "First";
        private const string LAST_NAME     = "Last";
        private const string MIDDLE_NAME   = "Middle";
        private const string TITLE         = "Title";
        private const string NUMBER        = "Number";
        private const string EMAIL         = "EMail";
        private const string LOCATION      = "Location";
        private const string SUPER_NAME    = "SupervisorName";
        private const string SUPER_NUMBER  = "SupervisorNumber";
        private const string ASST_NAME     = "AssistantName";
        private const string ASST_NUMBER   = "AssistantNumber";
        private const string DEPARTMENT    = "Department";
        private const string COMPANY       = "Company";
        private const string STREET        = "Street";
        private const string CITY          = "City";
        private const string STATE         = "State";
        private const string ZIP_CODE      = "PostalCode";
        private const string COUNTRY       = "Country";
        private const string NOTES         = "Notes";
        private const string HIDE          = "Hide";
        private const string HOST          = "Host";
        private const string ALT_TAG       = "Alternate";
        private const string TYPE          = "Type";
        private const string NAME          = "Name";
        private const string ID            = "ID";
        private const string GROUP_TAG     = "Group";
        private const string DESC          = "Description";
        private const string CDATA_TOKEN   = "CDATA";
        private const string EMPTY_STRING  = "";

        /// <summary>
        /// Built once in the constructor and reused by every load and save for the DirectoryData
        /// format.
        /// </summary>
        internal XmlSerializer m_ser;
        /// <summary>
        /// Lock object for save, so concurrent saves through the same provider run one at a time.
        /// </summary>
        internal object writeLock = new object();

        /// <summary>
        /// Event-style reader state for the hand-parsed format: load feeds it each start and end
        /// element in document order, and it adds what it finds to curDir as it goes.
        /// </summary>
        internal class DirHandler {
            /// <summary>
            /// Directory that receives every parsed entry and organization; it is set once by the
            /// constructor.
            /// </summary>
            internal ContactDirectory curDir;
            /// <summary>
            /// Entry whose Entry element is still open, or null between entries; Group, Alternate
            /// and Notes elements attach to it.
            /// </summary>
            internal ContactItem curEntry;

            internal DirHandler(ContactDirectory dir) {
                curDir   = dir;
                curEntry = null;
            }

            /// <summary>
            /// Dispatches on the element name; any other element name is ignored, and so is the
            /// Directory root.
            /// </summary>
            public void startElement(XmlTextReader reader){
                string szID  = null;
                string Ofirst = null, Olast = null, Omiddle = null;
                string Ntemp;
                string OphoneNo = null, Oemail = null, Ahostname = null;
                string Otitle   = null, Olocation = null;
                string Osname   = null, Osnumber  = null;
                string Oaname   = null, Oanumber  = null;
                string department = null;
                string company    = null;
                string street     = null;
                string city       = null;
                string state      = null;
                string zipcode    = null;
                string country    = null;
                string desc       = null;
                bool Ohide = false;

                FullName fName = null;
                ContactItem newEntry = null;
                Organization tempOrg;
                string tag = reader.Name;
                AlternateNumber newAlt;

                // An Entry element carries all contact fields as attributes; any attribute that is
                // absent comes back null and leaves that property unset.
                if (tag.Equals(DIR_ENTRY_TAG)) {
                    szID     = reader.GetAttribute(ID);
                    Ofirst  = reader.GetAttribute(FIRST_NAME);
                    Olast   = reader.GetAttribute(LAST_NAME);
                    Omiddle = reader.GetAttribute(MIDDLE_NAME);
                    OphoneNo= reader.GetAttribute(NUMBER);
                    Oemail  = reader.GetAttribute(EMAIL);
                    Ahostname= reader.GetAttribute(HOST);
                    Otitle  = reader.GetAttribute(TITLE);
                    Olocation=reader.GetAttribute(LOCATION);
                    Osname  = reader.GetAttribute(SUPER_NAME);
                    Osnumber= reader.GetAttribute(SUPER_NUMBER);
                    Oaname  = reader.GetAttribute(ASST_NAME);
                    Oanumber= reader.GetAttribute(ASST_NUMBER);
                    department = reader.GetAttribute(DEPARTMENT);
                    company = reader.GetAttribute(COMPANY);
                    street  = reader.GetAttribute(STREET);
                    city    = reader.GetAttribute(CITY);
                    state   = reader.GetAttribute(STATE);
                    zipcode = reader.GetAttribute(ZIP_CODE);
                    country = reader.GetAttribute(COUNTRY);
                    // A Hide value that Boolean.Parse rejects is ignored and the entry stays
                    // visible; save writes "True" or "False", which parses back as expected.
                    try {
                        Ntemp = reader.GetAttribute(HIDE);
                        if((Ntemp != null) && (Ntemp.Length > 0)) {
                            Ohide = Boolean.Parse(Ntemp);
                        }
                    } catch (Exception) {}
                    // A missing Number becomes an empty string, so the following null test always
                    // passes.
                    if(OphoneNo == null) OphoneNo = String.Empty;
                    if (OphoneNo != null) {
                        // Missing first and last names also become empty strings, so an entry is
                        // created for every Entry element, even one with no attributes.
                        if(Ofirst == null)
                            Ofirst = String.Empty;
                        if(Olast == null)
                            Olast = String.Empty;
                        if(Ofirst != null || Olast != null) {
                            fName  = new FullName(Ofirst, Olast, Omiddle);
                            newEntry  = new ContactItem(fName, OphoneNo);
                            if (szID != null)
                                newEntry.UniqueID = szID;
                            if (Oemail != null)
                                newEntry.EMail = Oemail;
                            if (Otitle != null)
                                newEntry.Title = Otitle;
                            if (Olocation != null)
                                newEntry.Location = Olocation;
                            if (Osname != null)
                                newEntry.SupervisorName = Osname;
                            if (Osnumber != null)
                                newEntry.SupervisorNumber = Osnumber;
                            if (Oaname != null)
                                newEntry.AssistantName = Oaname;
                            if (Oanumber != null)
                                newEntry.AssistantNumber = Oanumber;
                            // A department or company named on an entry is also registered as an
                            // organization if Find does not already return one by that name, so
                            // the group list covers every name the entries use.
                            if (department != null) {
                                newEntry.Department = department;
                                tempOrg = curDir.GetOrganizations().Find(department);
                                if (tempOrg == null) {
                                    tempOrg = new Organization();
                                    tempOrg.Name = department;
                                    curDir.AddOrganization(tempOrg);
                                }
                            }
                            if (company != null) {
                                newEntry.Company = company;
                                tempOrg = curDir.GetOrganizations().Find(company);
                                if (tempOrg == null) {
                                    tempOrg = new Organization();
                                    tempOrg.Name = company;
                                    curDir.AddOrganization(tempOrg);
                                }
                            }
                            if (street != null)
                                newEntry.StreetAddress = street;
                            if (city != null)
                                newEntry.City = city;
                            if (state != null)
                                newEntry.StateProvince = state;
                            if (zipcode != null)
                                newEntry.PostalCode = zipcode;
                            if (country != null)
                                newEntry.Country = country;
                            newEntry.IsHidden = Ohide;
                            // UpdateEntry adds or replaces the entry in the directory; curEntry is
                            // then set so that child elements up to the Entry end tag attach to
                            // it.
                            curDir.UpdateEntry(newEntry);
                            curEntry = newEntry;
                        }
                    }
                } else if (tag.Equals(GROUP_TAG)) {
                    // A Group element outside an entry defines an organization. Inside an entry it
                    // names one the entry belongs to, and only the name is read there.
                    Ofirst = reader.GetAttribute(NAME);
                    desc   = reader.GetAttribute(DESC);
                    szID   = reader.GetAttribute(ID);
                    if (Ofirst != null) {
                        if (curEntry == null) {
                            tempOrg = new Organization();
                            tempOrg.Name  = Ofirst;
                            tempOrg.Description = desc;
                            if (szID != null)
                                tempOrg.UniqueID = szID;
                            curDir.AddOrganization(tempOrg);
                        } else {
                            // The first group inside an entry with no department fills Department.
                            // Later groups go into OrganizationKeys, skipping repeats. For
                            // example, with no Department attribute, groups Sales, Field and Sales
                            // give Department "Sales" and OrganizationKeys ["Field", "Sales"].
                            if (curEntry.Department == null ||
                                curEntry.Department.Length == 0) {
                                curEntry.Department = Ofirst;
                            } else if (curEntry.OrganizationKeys.IndexOf(Ofirst) < 0) {
                                curEntry.OrganizationKeys.Add(Ofirst);
                            }
                        }
                    }
                } else if (tag.Equals(ALT_TAG)) {
                    // Alternate numbers count only inside an open entry and need a Type attribute;
                    // the Number attribute may be null.
                    if (curEntry != null) {
                        Ofirst  = reader.GetAttribute(TYPE);
                        OphoneNo= reader.GetAttribute(NUMBER);

                        if (Ofirst != null) {
                            newAlt = new AlternateNumber();
                            newAlt.Type   = Ofirst;
                            newAlt.Number = OphoneNo;
                            curEntry.AlternateNumbers.Add(newAlt);
                        }
                    }
                } else if (tag.Equals(NOTES)) {
                    // ReadElementString consumes the Notes text and its end tag, so endElement
                    // never sees the end of Notes.
                    if (curEntry != null)
                        curEntry.Notes = reader.ReadElementString();
                }
            }
            /// <summary>
            /// Only the Entry end tag matters here. XmlTextReader reports a self-closing element as
            /// a single Element node, so this method never sees one.
            /// </summary>
            public virtual void endElement(XmlTextReader reader){
                if (reader.Name.Equals(DIR_ENTRY_TAG)) {
                    curEntry = null;
                }
            }
        }
        /// <summary>
        ///<code>DirProviderXml</code> constructor.
        /// </summary>
        ///
        public DirProviderXml() {
            // DirectoryData is the serializer root type for both load and save.
            m_ser = new XmlSerializer(typeof(DirectoryData));
        }

        /// <summary>
        ///<code>newDirectory</code> creates an in-memory instance of a new directory.
        /// </summary>
        ///
        /// <returns>a new contact directory.
        /// </returns>
        ///
        public override ContactDirectory newDirectory() {
            // Empty directory bound to this provider, so its own save calls can return here.
            return new ContactDirectoryImpl(this);
        }

        /// <summary>
        /// Builds a directory from the file at url, which is also stored as its Identifier. Returns
        /// null if anything outside the inner fallbacks throws.
        /// </summary>
        public override ContactDirectory load(string url) {
            try {
                ContactDirectoryImpl newDir = new ContactDirectoryImpl(this);
                // Loading is set during the parse and cleared before returning; the directory type
                // presumably checks it for changes made while loading.
                newDir.Loading    = true;
                newDir.Identifier = url;

                // If the file is missing, the result is an empty directory, not null.
                if(File.Exists(url)) {
                    DateTime start = DateTime.Now;
                    bool xmlError    = true;
                    StreamReader fIn = File.OpenText(url);
                    try {
                        // First try: the current serialized format, a DirectoryData holding the
                        // contacts and organizations.
                        DirectoryData dirData     = (DirectoryData)m_ser.Deserialize(fIn);
                        IEnumerator   entryEnum   = dirData.Contacts.GetEnumerator();
                        ContactItem   anEntry;
                        while (entryEnum.MoveNext()) {
                            anEntry = (ContactItem)entryEnum.Current;
                            // Entries are matched by UniqueID. The first entry with a given ID is
                            // kept, and later ones are only logged.
                            if (newDir.Entries.FindById(anEntry.UniqueID) == null)
                                newDir.Entries.Add(anEntry);
                            else
                                LogUtil.Log("Directory Load: Ignore Duplicate Entry for {0}/{1}", anEntry.Name.ToString(), anEntry.UniqueID);
                        }
                        // The deserialized organization list replaces the directory's list instead
                        // of being merged into it.
                        newDir.Organizations = dirData.Organizations;
                        xmlError = false;
                    } catch(Exception xmlExc) {
                        // The failed reader is closed and the file reopened, because the next
                        // deserializer must start from the beginning of the file.
                        fIn.Close();
                        try {
                            fIn = File.OpenText(url);
                            // Second try: an older file whose root is a bare ContactList. Its
                            // entries are assigned directly, without the duplicate check, and no
                            // organizations are loaded.
                            XmlSerializer oldSer = new XmlSerializer(typeof(ContactList));
                            newDir.Entries = (ContactList)oldSer.Deserialize(fIn);
                            xmlError       = false;
                        } catch (Exception) {
                            // The error logged here is the one from the first try, not from this
                            // one.
                            LogUtil.Log("DirProviderXml.load Ojbect serialization error: {0}", xmlExc);
                            xmlError = true;
                        }
                    }
                    fIn.Close();
                    // Third try: both serializers failed, so the raw elements are walked by
                    // DirHandler.
                    if(xmlError) {
                        fIn    = File.OpenText(url);
                        XmlTextReader xmlIn = new XmlTextReader(fIn);
                        // With no resolver, external resources that the file refers to, such as a
                        // DTD, are not fetched.
                        xmlIn.XmlResolver = null;
                        DirHandler localH  = new DirHandler(newDir);
                        DateTime    xmlStart = DateTime.Now;

                        // Start and end elements go to the handler in document order. Text,
                        // comments and other nodes are skipped, except Notes text, which
                        // startElement reads itself.
                        while(xmlIn.Read()) {
                           if (xmlIn.NodeType == XmlNodeType.Element) {
                                localH.startElement(xmlIn);
                            } else if (xmlIn.NodeType == XmlNodeType.EndElement) {
                                localH.endElement(xmlIn);
                            }
                        }
                        Console.Error.WriteLine("Parse Time = " + DateTime.Now.Subtract(xmlStart).TotalMilliseconds);
                        xmlIn.Close();
                        fIn.Close();
                        xmlIn = null;
                        LogUtil.Log("DirProviderXml.load convert xml format save of {0}", url);
                        // Rewrites the file in the current format. The save is attempted with the
                        // serializer first, so the next load normally succeeds on the first try.
                        save(newDir, url);
                    }
                    fIn   = null;
                    TimeSpan elapsed = (DateTime.Now.Subtract(start));
                    LogUtil.Log("DirProviderXml.load time {0} for {1} entries", elapsed.TotalSeconds, newDir.m_entries.Count);
                    GC.Collect();
                }

                // A freshly loaded directory counts as unchanged, even after the format-conversion
                // save above.
                newDir.m_dirty  = false;
                newDir.Loading  = false;
                return newDir;
            } catch(Exception exc) {
                // Any failure ends up here. The message and stack trace are logged, and the caller
                // gets null.
                LogUtil.Log("Dir Parse Exception: " + exc.Message);
                LogUtil.Log(exc.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// Writes dir to fileName, replacing any existing file. Errors are logged and never reach
        /// the caller.
        /// </summary>
        public override void save(ContactDirectory dir, String fileName) {
            // serialize the writes so a bunch of threads doesn't try to save this at once...
            lock(writeLock) {
                try {
                    DateTime start = DateTime.Now;
                    bool xmlError = true;

                    TextWriter tWrite = null;
                    try {
                        // CreateText truncates or creates the file before serialization starts, so
                        // a failure partway through leaves a partial file that the fallback below
                        // overwrites.
                        tWrite = File.CreateText(fileName);
                        // The serialized document wraps the directory's own entry and organization
                        // lists.
                        DirectoryData dirData = new DirectoryData(dir.Entries, dir.GetOrganizations());
                        m_ser.Serialize(tWrite, dirData);	
                        tWrite.Flush();
                        tWrite.Close(); tWrite = null;
                        xmlError = false;
                    } catch (Exception exc) {
                        // The writer is closed on failure so that the file handle is released
                        // before the fallback reopens the same path.
                        if (tWrite != null) {
                            try { tWrite.Close(); } catch (Exception) {}
                            tWrite = null;
                        }
                        LogUtil.Log("DirProviderXml.Save Serialize Error: {0}", exc.Message);
                        xmlError = true;
                    }

                    // Fallback layout, which DirHandler can read back: a Directory root, all Group
                    // definitions, then one Entry element per contact.
                    if (xmlError) {
                    XmlTextWriter xmlDir = new XmlTextWriter(fileName, Encoding.UTF8);

                    xmlDir.WriteStartElement(DIR_TAG);
                    OrgList orgs = dir.GetOrganizations();
                    // Organizations come first, while no entry is open, so DirHandler reads them
                    // as group definitions and not as memberships.
                    foreach(Organization org in orgs) {
                        xmlDir.WriteStartElement(GROUP_TAG);
                        xmlDir.WriteAttributeString(ID, org.UniqueID);
                        xmlDir.WriteAttributeString(NAME, org.Name);
                        if (org.Description != null) {
                            xmlDir.WriteAttributeString(DESC, org.Description);
                        }
                        xmlDir.WriteEndElement();
                    }

                    ContactList entries = dir.GetEntries();
                    // GetEntries is iterated here, while the serializer path uses the Entries
                    // property.
                    foreach (ContactItem anEntry in entries) {
                        xmlDir.WriteStartElement(DIR_ENTRY_TAG);
                        FullName fName = anEntry.Name;
                        xmlDir.WriteAttributeString(ID, anEntry.UniqueID);
                        // Attributes are written only for non-empty values. On reload an absent
                        // attribute leaves that property unset, except the names and Number, which
                        // become empty strings.
                        if(fName.First != null && fName.First.Length > 0)
                            xmlDir.WriteAttributeString(FIRST_NAME, fName.First);
                        if(fName.Middle != null && fName.Middle.Length > 0)
                            xmlDir.WriteAttributeString(MIDDLE_NAME, fName.Middle);
                        if(fName.Last != null && fName.Last.Length > 0)
                            xmlDir.WriteAttributeString(LAST_NAME, fName.Last);
                        if(anEntry.Number != null && anEntry.Number.Length > 0)
                            xmlDir.WriteAttributeString(NUMBER, anEntry.Number);
                        if(anEntry.EMail != null && anEntry.EMail.Length > 0)
                            xmlDir.WriteAttributeString(EMAIL, anEntry.EMail);
                        if(anEntry.Location != null && anEntry.Location.Length > 0)
                            xmlDir.WriteAttributeString(LOCATION, anEntry.Location);
                        if(anEntry.Title != null && anEntry.Title.Length > 0)
                            xmlDir.WriteAttributeString(TITLE, anEntry.Title);
                        if(anEntry.SupervisorName != null && anEntry.SupervisorName.Length > 0)
                            xmlDir.WriteAttributeString(SUPER_NAME, anEntry.SupervisorName);
                        if(anEntry.SupervisorNumber != null && anEntry.SupervisorNumber.Length > 0)
                            xmlDir.WriteAttributeString(SUPER_NUMBER, anEntry.SupervisorNumber);
                        if(anEntry.AssistantName != null && anEntry.AssistantName.Length > 0)
                            xmlDir.WriteAttributeString(ASST_NAME, anEntry.AssistantName);
                        if(anEntry.AssistantNumber != null && anEntry.AssistantNumber.Length > 0)
                            xmlDir.WriteAttributeString(ASST_NUMBER, anEntry.AssistantNumber);
                        if(anEntry.Department != null && anEntry.Department.Length > 0)
                            xmlDir.WriteAttributeString(DEPARTMENT, anEntry.Department);
                        if(anEntry.Company != null && anEntry.Company.Length > 0)
                            xmlDir.WriteAttributeString(COMPANY, anEntry.Company);
                        if(anEntry.StreetAddress != null && anEntry.StreetAddress.Length > 0)
                            xmlDir.WriteAttributeString(STREET, anEntry.StreetAddress);
                        if(anEntry.City != null && anEntry.City.Length > 0)
                            xmlDir.WriteAttributeString(CITY, anEntry.City);
                        if(anEntry.StateProvince != null && anEntry.StateProvince.Length > 0)
                            xmlDir.WriteAttributeString(STATE, anEntry.StateProvince);
                        if(anEntry.PostalCode != null && anEntry.PostalCode.Length > 0)
                            xmlDir.WriteAttributeString(ZIP_CODE, anEntry.PostalCode);
                        if(anEntry.Country != null && anEntry.Country.Length > 0)
                            xmlDir.WriteAttributeString(COUNTRY, anEntry.Country);
                        // Hide is always written; bool.ToString gives "True" or "False".
                        xmlDir.WriteAttributeString(HIDE, anEntry.IsHidden.ToString());

                        // Each alternate number becomes an Alternate child with Type and Number
                        // attributes, matching what startElement expects.
                        foreach(AlternateNumber anAlt in anEntry.AlternateNumbers) {
                            xmlDir.WriteStartElement(ALT_TAG);
                            xmlDir.WriteAttributeString(TYPE, anAlt.Type);
                            xmlDir.WriteAttributeString(NUMBER, anAlt.Number);
                            xmlDir.WriteEndElement();
                        }

                        // Membership groups carry only a name. When read back, the entry's
                        // Department is already set from its attribute whenever it was non-empty,
                        // so these keys go back into OrganizationKeys.
                        foreach(string orgKey in anEntry.OrganizationKeys) {
                            xmlDir.WriteStartElement(GROUP_TAG);
                            xmlDir.WriteAttributeString(NAME, orgKey);
                            xmlDir.WriteEndElement();
                        }
                        // Notes is written as element text rather than an attribute, and it comes
                        // after the other children of the entry.
                        if(anEntry.Notes != null && anEntry.Notes.Length > 0) {
                            xmlDir.WriteElementString(NOTES, anEntry.Notes);
                        }
                        xmlDir.WriteEndElement();
                    }
                    xmlDir.WriteEndElement();
                    xmlDir.Flush();
                    xmlDir.Close();  
                    }
                } catch (Exception exc) {
                    // Failures from either writer path are logged here; the lock is released when
                    // the block exits.
                    LogUtil.Log("Directory Save Error: " + exc.Message);
                    LogUtil.Log(exc.StackTrace);
                }
            }
        }

    }  // end class DirProviderXml

    /// <summary>
    /// Root object of the serialized directory format. Its two public fields are what XmlSerializer
    /// writes and reads, and load expects this root type before it tries the older ContactList
    /// format.
    /// </summary>
    [Serializable]
    public class DirectoryData
    {
        /// <summary>
        /// Serialized contact entries; on load, duplicates by UniqueID are dropped as they are
        /// copied into the directory.
        /// </summary>
        public ContactList Contacts;
        /// <summary>
        /// Serialized organizations; load assigns this list to the directory as it is.
        /// </summary>
        public OrgList Organizations;

        public DirectoryData()
        {
            // The parameterless constructor is required by XmlSerializer. It starts both lists
            // empty, so elements missing from the file deserialize as empty lists.
            Contacts = new ContactList();
            Organizations = new OrgList();
        }

        /// <summary>
        /// Used by save to wrap the directory's live lists for serialization.
        /// </summary>
        public DirectoryData(ContactList names, OrgList orgs)
        {
            // The caller's lists are stored by reference, not copied.
            Contacts = names;
            Organizations = orgs;
        }
    }
} // namespace TorvoTix.Directory
