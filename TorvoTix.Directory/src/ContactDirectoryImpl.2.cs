/*
 * Keeps an in-memory contact directory of entries, organizations and alternate phone types, writes
 * changes through a DirProvider, and passes change notices to remote listeners. Most methods that
 * change data edit m_entries or m_orgs, set m_dirty, and call CommitChanges so the provider saves
 * the whole directory under m_uri. They then hand a DirEventArgs to QueueEvent, which queues it on
 * each registered UdpEventSource surrogate and drops stale or failing ones. AddSurrogate and
 * RemoveSurrogate maintain that surrogate list and also register each surrogate with
 * DirectoryService.EventSender. Local subscribers are told asynchronously through the .NET events
 * via BeginInvoke, and the Loading flag suppresses saving and some notices while data is being
 * filled in.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Specialized;
using System.Net;

using TorvoTix.UdpEvent;

namespace TorvoTix.Directory
{
	// this class implements ContactDirectory; persistence is delegated
	// to a DirProvider.
	public class ContactDirectoryImpl : MarshalByRefObject, ContactDirectory
	{
		public event EntryChangedEvent EntryAdded;
		public event EntryChangedEvent EntryRemoved;
		public event EntryChangedEvent EntryChanged;
		public event EntriesMergedEvent EntriesMerged;

		/// <summary>
		/// True from construction until the end of the constructor, so the AddAlternateType calls
		/// made by loadDefaultTypes reach CommitChanges without saving. While it is true, AddEntry
		/// and AddOrganizationMember also skip saving and notices; it is internal, so other code
		/// can set it around bulk loads.
		/// </summary>
		internal bool Loading = true;

		internal ContactList m_entries;
		OrgList m_orgs;

		string m_uri;
		StringCollection m_altTypes;
		DirProvider m_provider;
		/// <summary>
		/// Set after changes and cleared by CommitChanges. The finalizer commits if it is still
		/// set, so changes made without a commit, such as Clear or organization membership edits,
		/// are written then.
		/// </summary>
		internal bool m_dirty;
		/// <summary>
		/// Directory-side event queues, one per remote listener and found by the listener's Guid;
		/// QueueEvent pushes every directory notice into each of them.
		/// </summary>
		internal UdpSourceList m_surrogates;

		/// <summary>
		/// Keys looked up through Constants.Strings by loadDefaultTypes; AlternateTypes holds the
		/// looked-up strings, not these keys.
		/// </summary>
		internal static readonly string[] DEF_TYPES = new string[]
			{
				"Home", "Business", "Mobile", "Cellular", "Fax", "Data", 
				"Car_Phone", "Lab", "Conference_Room",
				"Pager", "Home_Office", "Remote_Office", "Branch_Office", 
				"Temporary"
			};
		/// <summary>
		/// Looked-up default type names, exposed through DefaultAlternateTypes and filled by
		/// loadDefaultTypes.
		/// </summary>
		internal static StringCollection defaultAlternates = new StringCollection();
 		internal static StringCollection DefaultAlternateTypes { get { return defaultAlternates; } }

		public ContactDirectoryImpl(DirProvider provider)
		{
			m_provider = provider;
			m_uri = null;
			m_entries = new ContactList();
			m_orgs = new OrgList();
			loadDefaultTypes();
			m_dirty = false;
			Loading = false;
			m_surrogates = new UdpSourceList();
		}

		public override object InitializeLifetimeService()
		{
			System.Runtime.Remoting.Lifetime.ILease	lease = (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
			// Lease properties may only be changed while the lease is in its Initial state, so
			// later calls return the lease untouched.
			if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
			{
				// initial lease time is one week; to be renewed on client method calls
				lease.InitialLeaseTime = TimeSpan.FromHours(168);
				lease.SponsorshipTimeout = TimeSpan.FromHours(168);
				lease.RenewOnCallTime = TimeSpan.FromHours(168);
			}
			return lease;
		}

		/// <summary>
		/// Writes out any uncommitted change when the object is collected.
		/// </summary>
		~ContactDirectoryImpl()
		{ if (m_dirty) CommitChanges(); }

		public UdpEventSource AddSurrogate(Guid id, IPEndPoint remoteEP)
		{
			// A listener that registers again with the same Guid reuses its existing queue, but
			// the queue is still passed to EventSender.AddSource on every call.
			UdpEventSource surrogate = m_surrogates.Find(id);
			if (surrogate == null)
			{
				surrogate = new UdpEventSource(id, remoteEP);
				m_surrogates.Add(surrogate);
			}
			DirectoryService.EventSender.AddSource(surrogate);
			LogUtil.Log("ContactDirectory.AddSurrogate for {0}", ((object)surrogate).ToString());
			return surrogate;
		}

		public void RemoveSurrogate(Guid id)
		{
			// An unknown ID is ignored.
			UdpEventSource surrogate = m_surrogates.Find(id);
			if (surrogate != null)
			{
				m_surrogates.Remove(surrogate);
				DirectoryService.EventSender.RemoveSource(surrogate);
				LogUtil.Log("ContactDirectory.RemoveSurrogate for {0}", ((object)surrogate).ToString());
			}
		}

		public virtual bool SendNotify(Guid id, IPEndPoint receiver)
		{
			return DirectoryService.EventSender.SendNotify(id, receiver);
		}

		public void Clear()
		{
			// Marks the directory dirty without saving or queuing notices, so the cleared state is
			// written by the next commit or by the finalizer.
			m_entries.Clear();
			m_orgs.Clear();
			m_dirty = true;
		}

		internal virtual void loadDefaultTypes()
		{
			m_altTypes = new StringCollection();
			// Replaces the shared static collection, so each new directory resets what
			// DefaultAlternateTypes returns for every caller.
			defaultAlternates = new StringCollection();
			string slot;
			for (int i=0; i<DEF_TYPES.Length; i++)
			{
				slot = Constants.Strings.GetString(DEF_TYPES[i]);
				// AddAlternateType ignores repeats, so two keys that look up to the same string
				// add it once to m_altTypes, while defaultAlternates gets it twice.
				AddAlternateType(slot);
				defaultAlternates.Add(slot);
			}
		}

		// ensure that there is an organization associated with every company
		internal void SynchronizeOrgs(bool useDept)
		{
			try
			{
				string company;
				// useDept picks Department instead of Company as the organization name. For
				// example, entries with Company "Acme", "Acme" and "" produce one new Organization
				// named Acme when m_orgs.Find returns null for it. Nothing is marked dirty or
				// saved here, and any error ends the scan and is only logged.
				for (int x=0; x<m_entries.Count; x++)
				{
					if (useDept) company = m_entries[x].Department;
					else company =  m_entries[x].Company;
					if (company != null && company.Length > 0)
					{
						Organization org = m_orgs.Find(company);
						if (org == null)
						{
							org = new Organization();
							org.Name = company;
							m_orgs.Add(org);
						}
					}
				}
			}
			catch (Exception e) {
				LogUtil.Log("ContactDirectory.SynchronizeOrgs Error: {0}", e.Message);
			}
		}


		// ContactDirectory implementation
		public string Identifier
		{
			get { return m_uri; }
			set { m_uri = value; }
		}

		public virtual StringCollection AlternateTypes
		{  get { return m_altTypes; } }

		public virtual ContactList Entries
		{
			get { return m_entries; }
			set { m_entries = value; }
		}

		public virtual OrgList Organizations
		{
			get { return m_orgs; }
			set { m_orgs = value; }
		}

		public virtual void CommitChanges()
		{
            try
            {
                // While Loading, nothing is saved, but m_dirty is still cleared. If save throws,
                // the error is swallowed and m_dirty stays set, because the clearing line is
                // skipped.
                if (!Loading) m_provider.save(this, m_uri);
                m_dirty = false;
            }
            catch { }
		}

		public virtual void AddAlternateType(string type)
		{
			// A new type is saved at once; an existing type changes nothing.
			if (!m_altTypes.Contains(type))
			{
				m_altTypes.Add(type);
				m_dirty = true;
				CommitChanges();
			}
		}

		public virtual bool HasAlternateType(string type)
		{ return m_altTypes.Contains(type); }

		// get all entries
		public virtual ContactList GetEntries()
		{ return m_entries; }

		public virtual ContactItem SearchByPhoneNumber(string number)
		{ return m_entries.SearchAllPhoneNumbers(number); }

		internal void QueueEvent(DirEventArgs evt)
		{
			try
			{
				UdpSourceList orphans = null;
				foreach (UdpEventSource es in m_surrogates)
				{
					// A surrogate counts as dead when it holds more than two unfetched events and
					// either has not been fetched from for over 150 seconds or reports IsOrphan.
					// For example, PendingCount 3 with a last fetch 200 seconds ago qualifies,
					// while PendingCount 2 never does. A dead surrogate still receives this event
					// before it is removed.
					if (es.PendingCount > 2 && (DateTime.Now.Subtract(es.LastFetchTime).TotalSeconds > 150 || es.IsOrphan))
					{
						if (orphans == null) orphans = new UdpSourceList();
						orphans.Add(es);
					}
					try 
					{
						// A throw from the surrogate's own queue also marks it for removal.
						es.QueueEvent(evt);
					} catch  {
						// listener disappeared so queue the object for removal
						if (orphans == null) orphans = new UdpSourceList();
						orphans.Add(es);
					}
				}

				// clean up dead surrogates
				if (orphans != null)
					for (int i=0; i<orphans.Count; i++)
					{
						// Removal waits until after the foreach so m_surrogates is not changed
						// while it is being enumerated. Each dead surrogate is also dropped from
						// EventSender.
						m_surrogates.Remove(orphans[i]);
						DirectoryService.EventSender.RemoveSource(orphans[i]);
					}
			}
			catch { }
		}

		// update entry, or add it if it doesn't already exist
		public virtual void UpdateEntry(ContactItem entry)
		{
			// Entries are matched by UniqueID. A match is replaced by the new object; otherwise
			// the entry is appended and reported as an add.
			int existing = m_entries.IndexOf(entry.UniqueID);
			bool add = false;
			if (existing >= 0) m_entries[existing] = entry;
			else
			{
				add = true;
				m_entries.Add(entry);
			}
			m_dirty = true;
			CommitChanges();
			if (add)
			{
				QueueEvent(new DirEventArgs(Identifier, DirEventType.Add, entry));
				// Each EntryAdded handler is started separately with BeginInvoke, so one that
				// fails to start does not stop the rest.
				if (EntryAdded != null)
					foreach (EntryChangedEvent handler in EntryAdded.GetInvocationList())
						try 
						{ handler.BeginInvoke(entry, null, null); } catch {}
			}
			else
			{
				QueueEvent(new DirEventArgs(Identifier, DirEventType.Update, entry));
				if (EntryChanged != null)
					try	{ EntryChanged.BeginInvoke(entry, null, null);} catch {}
			}
		}

		public virtual void AddEntry(ContactItem entry)
		{
			int existing = m_entries.IndexOf(entry.UniqueID);
			// Unlike UpdateEntry, a duplicate UniqueID is ignored outright. While Loading, the
			// entry is only added and marked dirty, with no save or notices.
			if (existing < 0) 
			{ 
				m_entries.Add(entry);
				m_dirty = true;
				if (!Loading)
				{
					CommitChanges();
					QueueEvent(new DirEventArgs(Identifier, DirEventType.Add, entry));
					if (EntryAdded != null)
						try 
						{ EntryAdded.BeginInvoke(entry, null, null); } catch {}
				}
			}
		}

		public virtual void RemoveEntry(ContactItem entry)
		{
			// The Remove notice is queued and raised whether or not an entry with this UniqueID
			// was present.
			m_entries.Remove(entry.UniqueID);
			m_dirty = true;
			CommitChanges();
			QueueEvent(new DirEventArgs(Identifier, DirEventType.Remove, entry));
			if (EntryRemoved != null)
				try 
				{ EntryRemoved.BeginInvoke(entry, null, null); } catch {}
		}

		public virtual void RemoveEntries(ContactItem[] entries)
		{
			try 
			{
				// All removals share one save at the end. An exception partway through stops the
				// loop, but the entries already removed are still saved.
				foreach (ContactItem entry in entries)
				{
					m_entries.Remove(entry.UniqueID);
					QueueEvent(new DirEventArgs(Identifier, DirEventType.Remove, entry));
					if (EntryRemoved != null)
						try 
						{ EntryRemoved.BeginInvoke(entry, null, null); } catch {}
				}
			}
			catch (Exception) { }
			m_dirty = true;
			CommitChanges();
		}

		public virtual OrgList GetOrganizations()
		{ return m_orgs; }

		public virtual void AddOrganization(Organization org)
		{
			// No lookup by ID or name is done before adding.
			m_orgs.Add(org);
			m_dirty = true;
			CommitChanges();
			QueueEvent(new DirEventArgs(Identifier, DirEventType.OrgAdd, org));
		}

		public virtual void UpdateOrganization(Organization org)
		{
			Organization existing = m_orgs.FindByID(org.UniqueID);
			if (existing == null)
			{
				m_orgs.Add(org);
			}
			else
			{
				// When an organization with this UniqueID is stored, that object is kept and
				// updated in place. Its member keys become a copy of the incoming ones, and a
				// rename is carried over to entries.
				existing.MemberKeys.Clear();
				if (org.MemberKeys.Count > 0)
				{
					string[] keys = new string[org.MemberKeys.Count];
					org.MemberKeys.CopyTo(keys, 0);
					existing.MemberKeys.AddRange(keys);
				}

				// The rename test is case-sensitive, but entries are matched ignoring case. For
				// example, renaming "Sales" to "Field Sales" changes an entry whose Department is
				// "sales" to "Field Sales".
				if (!org.Name.Equals(existing.Name))
				{
					foreach (ContactItem entry in m_entries)
					{
						if (String.Compare(existing.Name, entry.Department, true) == 0) 
							entry.Department = org.Name;
						if (String.Compare(existing.Name, entry.Company, true) == 0)
							entry.Company = org.Name;
					}
					existing.Name = org.Name;
				}
			}
			m_dirty = true;
			CommitChanges();
			// The notice carries the incoming org object, not the stored one.
			QueueEvent(new DirEventArgs(Identifier, DirEventType.OrgUpdate, org));
		}

		public virtual void RemoveOrganization(Organization org)
		{
			Organization existing = m_orgs.FindByID(org.UniqueID);
			// Entries whose Department or Company equals this name exactly, case included, are
			// blanked even when no stored organization has this ID. Saving and the notice happen
			// only when one does.
			foreach (ContactItem entry in m_entries)
			{
				if (org.Name.Equals(entry.Department)) entry.Department = string.Empty;
				if (org.Name.Equals(entry.Company)) entry.Company = string.Empty;
			}
			if (existing != null)
			{
				m_orgs.Remove(existing);
				m_dirty = true;
				CommitChanges();
				QueueEvent(new DirEventArgs(Identifier, DirEventType.OrgRemove, org));
			}
		}

		public virtual void AddOrganizationMember(string orgID, string memberID)
		{
			Organization org = m_orgs.FindByID(orgID);
			if (org != null)
			{
				if (!org.MemberKeys.Contains(memberID)) 
				{
					org.MemberKeys.Add(memberID);
					// While Loading, the key is added without marking the directory dirty or
					// queuing a notice. Neither this method nor RemoveOrganizationMember saves, so
					// the change is written by the next commit or by the finalizer.
					if (!Loading)
					{
						m_dirty = true;
						QueueEvent(new DirEventArgs(Identifier, DirEventType.OrgUpdate, org));
					}
				}
			}
		}

		public virtual void RemoveOrganizationMember(string orgID, string memberID)
		{
			Organization org = m_orgs.FindByID(orgID);
			if (org != null)
			{
				if (org.MemberKeys.Contains(memberID)) 
				{
					org.MemberKeys.Remove(memberID);
					m_dirty = true;
					QueueEvent(new DirEventArgs(Identifier, DirEventType.OrgUpdate, org));
				}
			}
		}

		public virtual void MergeEntries(ContactList newEntries, bool checkName)
		{
            int x;

			foreach (ContactItem entry in newEntries)
			{
                // An entry with the same UniqueID is replaced in place. Otherwise, with checkName,
                // a stored entry found by the new entry's Name is replaced; failing both, the
                // entry is appended. For example, an item with a new ID but a stored Name takes
                // that slot when checkName is true and is added beside it when false.
                x = m_entries.IndexOf(entry.UniqueID);
				if (x < 0)
				{
					if (checkName)
					{
						ContactItem ci = m_entries.Find(entry.Name.ToString());
						if (ci == null)
                        {
							m_entries.Add(entry);
                        }
						else
						{
							x = m_entries.IndexOf(ci);
							if (x >= 0) m_entries[x]=entry;
							else m_entries.Add(entry);
						}
					}
					else m_entries.Add(entry);
				}
				else m_entries[x] = entry;
				// Only Company, not Department, creates missing organizations here.
				if (entry.Company != null && entry.Company.Length > 0 && m_orgs.Find(entry.Company) == null)
				{
					Organization org = new Organization();
					org.Name = entry.Company;
					m_orgs.Add(org);
				}
			}
			m_dirty = true;
			try
			{
				// Saving is skipped when no provider was given.
				if (m_provider != null) CommitChanges();
			}
			catch { }
			// One Merge notice carries the whole incoming list rather than one notice per entry.
			QueueEvent(new DirEventArgs(Identifier, DirEventType.Merge, newEntries));
			if (EntriesMerged != null)
				try 
				{ EntriesMerged.BeginInvoke(newEntries, null, null); } catch {}
		}
	}


}
