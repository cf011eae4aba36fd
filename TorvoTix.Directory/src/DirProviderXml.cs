/*
 * Loads and saves a contact directory as an XML file. load tries three readers in turn: the
 * XmlSerializer for DirectoryData (entries plus organizations), then a serializer for a bare
 * ContactList, then a streaming element parser driven by DirHandler. After the element parser
 * runs, the file is rewritten through save. save also tries the serializer format first and writes
 * the attribute-per-field element format by hand only when serialization throws. During load the
 * directory is flagged as Loading, and its dirty flag is cleared once all parsing is done.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

using TorvoTix.UdpEvent;

namespace TorvoTix.Directory
{
	public class DirProviderXml : DirProvider 
	{
		// Tag names used in phonebook resource file
		private const String DIR_ENTRY_TAG = "Entry";
		private const String DIR_TAG = "Directory";
		private const String FIRST_NAME = "First";
		private const String LAST_NAME = "Last";
		private const String MIDDLE_NAME = "Middle";
		private const String TITLE = "Title";
		private const String NUMBER = "Number";
		private const String EMAIL = "EMail";
		private const String LOCATION = "Location";
		private const String SUPER_NAME = "SupervisorName";
		private const String SUPER_NUMBER = "SupervisorNumber";
		private const String ASST_NAME = "AssistantName";
		private const String ASST_NUMBER = "AssistantNumber";
		private const String DEPARTMENT = "Department";
		private const String COMPANY = "Company";
		private const String STREET = "Street";
		private const String CITY = "City";
		private const String STATE = "State";
		private const String ZIP_CODE = "PostalCode";
		private const String COUNTRY = "Country";
		private const String NOTES = "Notes";
		private const String HIDE = "Hide";
		private const String HOST = "Host";
		private const String ALT_TAG = "Alternate";
		private const String TYPE = "Type";
		private const String NAME = "Name";
		private const String ID = "ID";
		private const String GROUP_TAG = "Group";
		private const String DESC = "Description";
		private const String CDATA_TOKEN = "CDATA";
		private const String EMPTY_STRING = "";

		/// <summary>
		/// Built once in the constructor and shared by every load and save call on this provider,
		/// so both sides read and write the same DirectoryData shape.
		/// </summary>
		internal System.Xml.Serialization.XmlSerializer m_ser = null;
		public DirProviderXml() 
		{
			m_ser = new XmlSerializer(typeof(DirectoryData));
		}

		/// <summary>
		/// Creates a ContactDirectoryImpl bound to this provider without reading any file.
		/// </summary>
		public override ContactDirectory newDirectory() 
		{
			return new ContactDirectoryImpl(this);
		}

		// Load the directory data from the given URL.
		public override ContactDirectory load( string url) 
		{
			try 
			{
				ContactDirectoryImpl dir = new ContactDirectoryImpl(this);
				dir.Loading = true;
				dir.Identifier = url;
				// A missing file is not treated as an error: this block is skipped, and an empty
				// directory whose Identifier is url is returned instead of null.
				if( File.Exists( url)) 
				{
					// First try to deserialize the data using object serialization.
					DateTime begin = DateTime.Now;
					// Stays true only when both serializer attempts throw, which selects the
					// element parser below.
					bool useXmlParser = true;
					StreamReader reader;
					reader = File.OpenText( url);
					try 
					{
						DirectoryData data = (DirectoryData)m_ser.Deserialize( reader);
						foreach( ContactItem item in data.Contacts) 
						{
							// Entries with an already loaded UniqueID are logged and dropped, so
							// the first occurrence wins.
							if( dir.Entries.FindById( item.UniqueID) == null) 
							{
								dir.Entries.Add( item);
							}
							else 
							{
								LogUtil.Log( "Directory Load: Ignore Duplicate Entry for {0}/{1}", item.Name.ToString(), item.UniqueID);
							}
						}
						dir.Organizations = data.Organizations;
						useXmlParser = false;
					} 
					catch( Exception ex) 
					{
						// The reader must be closed and reopened because the failed
						// deserialization left it mid-stream.
						reader.Close();
						try 
						{
							// Try to load entry list only
							reader = File.OpenText( url);
							// The fallback assigns a whole new list, so any entries the first
							// attempt added before it failed are discarded.
							XmlSerializer entrySer = new XmlSerializer( typeof( ContactList));
							// This format carries no organizations, so the directory's existing
							// list is kept.
							dir.Entries = (ContactList)entrySer.Deserialize( reader);
							useXmlParser = false;
						} 
						catch( Exception) 
						{
							// Logs the exception from the first attempt, not the one from this
							// fallback.
							LogUtil.Log( "DirProviderXml.load Ojbect serialization error: {0}", ex);
							useXmlParser = true;
						}
					}
					// Closes whichever reader the last attempt opened, whether that attempt
					// succeeded or failed.
					reader.Close();
					if( useXmlParser) 
					{
						reader = File.OpenText( url);
						XmlTextReader xmlReader = new XmlTextReader( reader);
						// No resolver, so external entities and DTDs in the file are not fetched.
						xmlReader.XmlResolver = null;
						DirHandler handler = new DirHandler( dir);
						DateTime startTime = DateTime.Now;
						// Only element start and end nodes are dispatched, and text and whitespace
						// nodes are passed over. Notes text is read inside startElement itself.
						while( xmlReader.Read()) 
						{
							if( xmlReader.NodeType == XmlNodeType.Element)
								handler.startElement( xmlReader);
							else if( xmlReader.NodeType == XmlNodeType.EndElement)
								handler.endElement( xmlReader);
						}
						Console.Error.WriteLine( "Parse Time = " + DateTime.Now.Subtract( startTime).TotalMilliseconds.ToString());
						xmlReader.Close();
						xmlReader = null;
						LogUtil.Log( "DirProviderXml.load convert xml format save of {0}", url);
						// Saving converts the file in place, so the old element format is read
						// only once.
						save( dir, url);
					}
					reader = null;
					TimeSpan diff = DateTime.Now.Subtract( begin);
					LogUtil.Log( "DirProviderXml.load time {0} for {1} entries", diff.TotalSeconds, dir.m_entries.Count);
					GC.Collect();
				}
				// Cleared after parsing because UpdateEntry and AddOrganization during load mark
				// the directory dirty.
				dir.m_dirty = false;
				dir.Loading = false;
				return dir;
			}
			catch( Exception e) 
			{
				LogUtil.Log( "Dir Parse Exception: " + e.Message);
				LogUtil.Log( e.StackTrace);
			}
			return null;
		}

		// Save the data to the given file.
		public override void save( ContactDirectory dir, string fileName) 
		{
			try 
			{
				DateTime startTime = DateTime.Now;
				// Set to false only after the serializer has written and flushed the whole
				// DirectoryData.
				bool useXmlOutput = true;
				try 
				{
					// Serialize the data first.
					StreamWriter outputWriter = File.CreateText( fileName);
					try 
					{
						// Builds the same root type that load deserializes first, bundling the
						// entries with the organization list.
						DirectoryData data = new DirectoryData( dir.Entries, dir.GetOrganizations());
						m_ser.Serialize( outputWriter, data);
						outputWriter.Flush();
					} 
					finally 
					{
						outputWriter.Close();
					}
					outputWriter = null;
					useXmlOutput = false;
				} 
				catch( Exception e1) 
				{
					// The error is only logged, and control continues to the element writer.
					LogUtil.Log( "DirProviderXml.Save Serialize Error: {0}", e1.Message);
					useXmlOutput = true;
				}

				if( useXmlOutput) 
				{
					// Opens the path again and replaces any partial serializer output. No XML
					// declaration is written, because WriteStartDocument is not called.
					XmlTextWriter writer = new XmlTextWriter( fileName, System.Text.Encoding.UTF8);
					// The layout is the root Directory element, then all organization Group
					// elements, then one Entry per contact. The organizations come first because
					// DirHandler treats a Group that is not inside an Entry as an organization
					// definition.
					writer.WriteStartElement( DIR_TAG);

					OrgList orgs = dir.GetOrganizations();
					foreach( Organization org in orgs) 
					{
						writer.WriteStartElement( GROUP_TAG);
						writer.WriteAttributeString( ID, org.UniqueID);
						writer.WriteAttributeString( NAME, org.Name);
						if( org.Description != null) 
							writer.WriteAttributeString( DESC, org.Description);
						writer.WriteEndElement();
					}

					ContactList items = dir.GetEntries();
					// Each Entry always carries ID and Hide. Every other attribute is written only
					// when non-empty, so on reading it comes back as null, and the contact keeps
					// whatever value its constructor gave it.
					foreach( ContactItem item in items) 
					{
						writer.WriteStartElement( DIR_ENTRY_TAG);
						FullName fullName = item.Name;
						writer.WriteAttributeString( ID, item.UniqueID);
						if( fullName.First != null && fullName.First.Length > 0) 
							writer.WriteAttributeString( FIRST_NAME , fullName.First);
						if( fullName.Middle != null && fullName.Middle.Length > 0) 
							writer.WriteAttributeString( MIDDLE_NAME , fullName.Middle);
						if( fullName.Last != null && fullName.Last.Length > 0) 
							writer.WriteAttributeString( LAST_NAME , fullName.Last);

						// An empty or null Number is omitted here, and the reader turns a missing
						// Number back into an empty string.
						if( item.Number != null && item.Number.Length > 0) 
							writer.WriteAttributeString( NUMBER , item.Number);

						if( item.EMail != null && item.EMail.Length > 0) 
							writer.WriteAttributeString( EMAIL , item.EMail);

						if( item.Location != null && item.Location.Length > 0) 
							writer.WriteAttributeString( LOCATION , item.Location);

						if( item.Title != null && item.Title.Length > 0) 
							writer.WriteAttributeString( TITLE , item.Title);

						if( item.SupervisorName != null && item.SupervisorName.Length > 0) 
							writer.WriteAttributeString( SUPER_NAME , item.SupervisorName);

						if( item.SupervisorNumber != null && item.SupervisorNumber.Length > 0) 
							writer.WriteAttributeString( SUPER_NUMBER , item.SupervisorNumber);

						if( item.AssistantName != null && item.AssistantName.Length > 0) 
							writer.WriteAttributeString( ASST_NAME , item.AssistantName);

						if( item.AssistantNumber != null && item.AssistantNumber.Length > 0) 
							writer.WriteAttributeString( ASST_NUMBER , item.AssistantNumber);

						// Reading a Department or Company attribute back also registers an
						// organization of that name if none exists yet.
						if( item.Department != null && item.Department.Length > 0) 
						{
							writer.WriteAttributeString( DEPARTMENT , item.Department);
						}
						if( item.Company != null && item.Company.Length > 0) 
						{
							writer.WriteAttributeString( COMPANY , item.Company);
						}

						if( item.StreetAddress != null && item.StreetAddress.Length > 0) 
							writer.WriteAttributeString( STREET , item.StreetAddress);

						if( item.City != null && item.City.Length > 0) 
							writer.WriteAttributeString( CITY , item.City);

						if( item.StateProvince != null && item.StateProvince.Length > 0) 
							writer.WriteAttributeString( STATE , item.StateProvince);

						if( item.PostalCode != null && item.PostalCode.Length > 0) 
							writer.WriteAttributeString( ZIP_CODE , item.PostalCode);

						if( item.Country != null && item.Country.Length > 0) 
							writer.WriteAttributeString( COUNTRY , item.Country);

						// Hide is always written so that reading restores the flag through
						// Boolean.Parse.
						writer.WriteAttributeString( HIDE, item.IsHidden.ToString());
						// Each alternate becomes a child Alternate element with Type and Number
						// attributes. The reader keeps alternates that have a Type, even if Number
						// is absent.
						foreach( AlternateNumber alt in item.AlternateNumbers) 
						{
							writer.WriteStartElement( ALT_TAG);
							writer.WriteAttributeString( TYPE, alt.Type);
							writer.WriteAttributeString( NUMBER, alt.Number);
							writer.WriteEndElement();
						}

						// Group elements inside an entry are read back first as Department, then
						// as organization keys.
						foreach( String orgKey in item.OrganizationKeys) 
						{
							writer.WriteStartElement( GROUP_TAG);
							writer.WriteAttributeString( NAME, orgKey);
							writer.WriteEndElement();
						}										

						// Notes is written as child element text, which the writer escapes. It is
						// read back whole with ReadElementString.
						if( item.Notes != null && item.Notes.Length > 0)
							writer.WriteElementString( NOTES, item.Notes);

						// Closing the Entry here is what makes the reader clear curEntry. Without
						// the end tag, later Group elements would attach to this contact.
						writer.WriteEndElement();
					}

					writer.WriteEndElement();
					writer.Flush();
					writer.Close();
					TimeSpan diff = DateTime.Now.Subtract( startTime);
					Console.Error.WriteLine( "Save time = " + diff.TotalMilliseconds.ToString());
				}
			} 
			catch( Exception e) 
			{
				// Failures in either format go only to standard output, and the method returns
				// normally, so callers cannot tell that the save failed.
				Console.WriteLine( "Directory Save Error: " + e.Message);
				Console.WriteLine( e.StackTrace);
			}
		}

		/// <summary>
		/// Stream handler for the old element format; curEntry tracks the open Entry so nested
		/// Group, Alternate and Notes elements attach to it.
		/// </summary>
		internal class DirHandler 
		{        
			/// <summary>
			/// Contacts and organizations are added straight into this directory as elements
			/// arrive, with no staging step.
			/// </summary>
			internal ContactDirectory curDir;
			internal ContactItem curEntry;
			internal DirHandler( ContactDirectory dir) 
			{
				curDir = dir;
				curEntry = null;
			}

			/// <summary>
			/// Dispatches on the element name, which is matched exactly and case-sensitively. All
			/// locals are reset on each call, so attribute values never carry over from one element
			/// to the next.
			/// </summary>
			public void startElement( XmlTextReader reader)
			{
				string id = null;
				string firstName = null;
				string middleName = null;
				string lastName = null;
				string number = null;
				string email = null;
				string title = null;
				string location = null;
				string supervisorName = null;
				string supervisorNumber = null;
				string assistantName = null;
				string assistantNumber = null;
				string department = null;
				string company = null;
				string streetAddress = null;
				string city = null;
				string state = null;
				string postalCode = null;
				string country = null;
				bool isHidden = false;

				FullName fullName = null;
				ContactItem contact = null;
				Organization org = null;

				String qName = reader.Name;
				if( qName.Equals( DIR_ENTRY_TAG)) 
				{
					id =  reader.GetAttribute( ID);
					firstName =  reader.GetAttribute( FIRST_NAME);
					lastName =  reader.GetAttribute( LAST_NAME);
					middleName =  reader.GetAttribute( MIDDLE_NAME);
					number =  reader.GetAttribute( NUMBER);
					email =  reader.GetAttribute( EMAIL);
					String host =  reader.GetAttribute( HOST);
					title =  reader.GetAttribute( TITLE);
					location =  reader.GetAttribute( LOCATION);
					supervisorName =  reader.GetAttribute( SUPER_NAME);
					supervisorNumber =  reader.GetAttribute( SUPER_NUMBER);
					assistantName =  reader.GetAttribute( ASST_NAME);
					assistantNumber =  reader.GetAttribute( ASST_NUMBER);
					department =  reader.GetAttribute( DEPARTMENT);
					company =  reader.GetAttribute( COMPANY);
					streetAddress =  reader.GetAttribute( STREET);
					city =  reader.GetAttribute( CITY);
					state =  reader.GetAttribute( STATE);
					postalCode =  reader.GetAttribute( ZIP_CODE);
					country =  reader.GetAttribute( COUNTRY);
					String hideState = reader.GetAttribute( HIDE);
					// Boolean.Parse throws on values other than true or false, which aborts the
					// whole load.
					if( hideState != null && hideState.Length > 0)
						isHidden = (Boolean.Parse( hideState));
	
					// A missing number becomes empty, so every Entry element yields a contact.
					if( number == null) 
						number = String.Empty;

					if( number != null) 
					{
						if( firstName == null) 
							firstName = String.Empty;
						if( lastName == null) 
							lastName = String.Empty;
						if( firstName != null || lastName != null) 
						{
							// The middle name is passed through as read and may still be null,
							// unlike first and last names, which were defaulted to empty.
							fullName = new FullName( firstName, lastName, middleName);
							contact = new ContactItem( fullName, number);
							if( id != null) 
								contact.UniqueID = id;

							if( email != null) 
								contact.EMail = email;
							if( title != null) 
								contact.Title = title;
							if( location != null) 
								contact.Location = location;

							if( supervisorName != null) 
								contact.SupervisorName = supervisorName;
							if( supervisorNumber != null) 
								contact.SupervisorNumber = supervisorNumber;
							if( assistantName != null) 
								contact.AssistantName = assistantName;
							if( assistantNumber != null) 
								contact.AssistantNumber = assistantNumber;

							if( department != null) 
							{
								contact.Department = department;
								// Department and company names also register an organization of
								// the same name if none exists.
								org = curDir.GetOrganizations().Find( department);
								if( org == null) 
								{
									org = new Organization();
									org.Name = department;
									curDir.AddOrganization( org);
								}
							}

							if( company != null) 
							{
								contact.Company = company;
								org = curDir.GetOrganizations().Find( company);
								if( org == null) 
								{
									org = new Organization();
									org.Name = company;
									curDir.AddOrganization( org);
								}
							}

							if( streetAddress != null) 
								contact.StreetAddress = streetAddress;
							if( city != null) 
								contact.City = city;
							if( state != null) 
								contact.StateProvince = state;
							if( postalCode != null) 
								contact.PostalCode = postalCode;
							if( country != null) 
								contact.Country = country;

							// When the Hide attribute is absent, isHidden keeps its initial false.
							contact.IsHidden = isHidden;

							// UpdateEntry replaces any entry with the same id, so a repeated id in
							// this format keeps the last one.
							curDir.UpdateEntry( contact);
							// Remembered so that Group, Alternate and Notes elements that follow
							// before the Entry end tag attach to this contact.
							curEntry = contact;
						}
					}
				}
				else if( qName.Equals( GROUP_TAG)) 
				{
					// Outside an entry a group defines an organization; inside an
					// entry it names the entry's department or another organization
					// the entry belongs to.
					string name = reader.GetAttribute( NAME);
					string desc = reader.GetAttribute( DESC);
					id = reader.GetAttribute( ID);
					if (name != null) 
					{
						if (curEntry == null) 
						{ 
							org = new Organization();
							org.Name = name;
							org.Description = desc;
							// Without an ID attribute, the organization keeps the UniqueID it was
							// constructed with.
							if( id != null) 
								org.UniqueID = id;
							curDir.AddOrganization( org);
						}
						else if (curEntry.Department == null || curEntry.Department.Length == 0)
						{
							curEntry.Department = name;
						}
						else if (curEntry.OrganizationKeys.IndexOf(name) < 0) 
						{
							curEntry.OrganizationKeys.Add(name);
						}
					}
				}
				else if( qName.Equals( ALT_TAG)) 
				{
					if( curEntry != null) 
					{
						string type = reader.GetAttribute( TYPE);
						// Reuses the number local, which was reset to null at the start of this
						// call.
						number = reader.GetAttribute( NUMBER);
						// An alternate without a Type is skipped, while a missing Number is kept
						// as null.
						if( type != null) 
						{
							AlternateNumber altNumber = new AlternateNumber();
							altNumber.Type = type;
							altNumber.Number = number;
							curEntry.AlternateNumbers.Add( altNumber);
						}
					}
				}
				else if( qName.Equals( NOTES)) 
				{
					// Notes elements that appear outside an entry are ignored and are not consumed
					// here.
					if( curEntry != null) 
					{
						// ReadElementString moves the reader past the Notes end tag, so endElement
						// does not see it.
						curEntry.Notes = reader.ReadElementString();
					}
				}
			}

			/// <summary>
			/// Only Entry end tags have an effect here, and all other end tags are ignored.
			/// </summary>
			public virtual void endElement( XmlTextReader reader) 
			{
				if( reader.Name.Equals( DIR_ENTRY_TAG)) 
				{
					// Closing an entry makes later Group elements define organizations again.
					curEntry = null;
				}
			}
		}
	}
}
