/*
 * Pairs a contact list with an organization list; the parameterless constructor starts both empty.
 */
using System;

namespace TorvoTix.Directory
{
	[Serializable]
	public class DirectoryData 
	{
		public ContactList Contacts;
		public OrgList Organizations;

		public DirectoryData()
		{
			Contacts = new ContactList();
			Organizations = new OrgList();
		}

		/// <summary>
		/// Stores the given lists as they are, without copying them.
		/// </summary>
		public DirectoryData(ContactList names, OrgList orgs)
		{
			Contacts = names;
			Organizations = orgs;
		}
	}
}
