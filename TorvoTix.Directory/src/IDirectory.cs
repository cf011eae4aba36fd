using System;
using System.Net;
using System.IO;
using System.Collections.Specialized;
using TorvoTix.UdpEvent;

namespace TorvoTix.Directory
{
	/// <summary>
	/// Standard values for ContactDirectory.Identifier.
	/// </summary>
	public struct DirectoryIdentifiers
	{
		public const string Internal = "Internal";
		public const string External = "External";
	}
	/// <summary>
	/// Int-backed and starting at 0, with later members numbered in declaration order. Inserting a
	/// member shifts every value after it.
	/// </summary>
	public enum NameDisplayModes : int 
	{
		FirstLast = 0, 
		LastFirst,
		LastSpFirst,
		Manual,
		ManualFirstLast,
		ManualLastFirst,
		ManualLastSpFirst
	}
	/// <summary>
	/// The CsvColumns enumeration specifies the intended purpose of a comma-
	/// separated data column.  This is used when performing Csv import.
	/// </summary>
	public enum CsvColumns
	{
		None,
		FirstName,
		LastName,
		PrimaryNumber,
		EMail,
		CompanyName,
		Title,
		Address,
		City,
		State,
		PostalCode,
		Country,
		Notes,
		HomePhone,
		BusinessPhone,
		MobilePhone,
		CellularPhone,
		FaxPhone,
		DataPhone,
		CarPhone,
		LabPhone,
		ConferencePhone,
		PagerPhone,
		HomeOfficePhone,
		RemoteOfficePhone,
		BranchOfficePhone,
		TemporaryPhone
	}
	/// <summary>
	/// The ContactDirectory interface defines the protocol for a contact directory.
	/// A directory in this sense is a collection of contact entries that are
	/// grouped together by common ownership.  For instance, the set of speed dial 
	/// entries comprises one directory and a set of corporate entries comprises 
	/// another.
	/// </summary>
	public interface ContactDirectory
	{
		string	Identifier
		{
			get; set;
		}
		StringCollection	AlternateTypes
		{
			get;
		}
		ContactList	Entries
		{
			get; set;
		}
		OrgList		Organizations
		{
			get; set;
		}
		/// <summary>
		/// The surrogate is keyed by the listener's Guid. RemoveSurrogate takes the same Guid.
		/// </summary>
		UdpEventSource	AddSurrogate (Guid id, IPEndPoint remoteEP);
		void			RemoveSurrogate (Guid id);
		bool	SendNotify (Guid id, IPEndPoint receiver);
		void	CommitChanges();
		void	AddAlternateType (string type);
		bool	HasAlternateType (string type);
		ContactList	GetEntries();
		ContactItem	SearchByPhoneNumber (string number);
		void	UpdateEntry (ContactItem entry);
		void	AddEntry (ContactItem entry);
		void	RemoveEntry (ContactItem entry);
		void	RemoveEntries (ContactItem[] entries);
		OrgList	GetOrganizations ();
		void	AddOrganization (Organization org);
		void	RemoveOrganization (Organization org);
		void	UpdateOrganization (Organization org);
		/// <summary>
		/// Organizations and members are referenced by string IDs, not by object.
		/// </summary>
		void	AddOrganizationMember (string orgID, string memberID);
		void	RemoveOrganizationMember (string orgID, string memberID);
		void	MergeEntries (ContactList newEntries, bool checkName);
		void	Clear();
		ContactList Refresh();
	}
}
