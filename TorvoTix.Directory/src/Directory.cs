using System;
using System.Net;
using System.Collections.Specialized;

using System.Runtime;
using System.Xml.Serialization;
using System.IO;

using TorvoTix.UdpEvent;

namespace TorvoTix.Directory
{
	/// <summary>
	/// Organization events follow the entry events, so a stored or sent value depends on this
	/// order.
	/// </summary>
	public enum DirEventType 
	{
		Add = 0,
		Update,
		Remove,
		OrgAdd,
		OrgUpdate,
		OrgRemove,
		Merge
	}

	// Represents a contact directory.
	public interface ContactDirectory 
	{
		UdpEventSource AddSurrogate( Guid id, IPEndPoint remoteEP);
		void RemoveSurrogate( Guid id);

		// Send this data over the network to the given receiver
		bool SendNotify( Guid id, IPEndPoint receiver);

		string Identifier 
		{
			get;
			set;
		}

		StringCollection AlternateTypes 
		{
			get;
		}

		// Access to the underlying entry and organization lists.
		ContactList Entries 
		{
			get;
			set;
		}

		OrgList Organizations 
		{
			get;
			set;
		}

		// Save the contents of the directory to its identifier.
		void CommitChanges();
		void AddAlternateType( string type);
		bool HasAlternateType( string type);
		ContactList GetEntries();

		// Find entry in <entries> that has the specified number.
		ContactItem SearchByPhoneNumber( string number);

		// Update the given entry (i.e. replace any entry with the same id with the given entry).
		void UpdateEntry( ContactItem entry);

		void AddEntry( ContactItem entry);

		// Remove the given entry..
		void RemoveEntry( ContactItem entry);

		// Remove the provided entries.
		void RemoveEntries( ContactItem[] entries);

		OrgList GetOrganizations();
		void AddOrganization( Organization org);
		void RemoveOrganization( Organization org);
		void UpdateOrganization( Organization org);
		void AddOrganizationMember( string orgID, string memberID);
		void RemoveOrganizationMember( string orgID, string memberID);
		
		// Merge in the entries, appending new entries and replacing ones with the same name..
		void MergeEntries( ContactList newEntries, bool checkName);

		void Clear();
	}

	public interface IDirectoryService
	{
		ContactDirectory FetchDirectory( string identifier);
		IPhotoMgr GetPhotoManager();
	}
}
