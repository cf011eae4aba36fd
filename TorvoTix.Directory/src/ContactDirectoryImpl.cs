/*
 * Implements a remotable contact directory that keeps contact entries, organizations and
 * phone-type labels in memory and persists them through a DirProvider. Most mutating methods
 * follow one pattern: change the list, set m_dirty, call CommitChanges to save, then queue a
 * DirEventArgs to every UDP surrogate and fire the matching .NET event asynchronously.
 * Organizations are derived from each entry's Company or Department, so entry edits and
 * organization edits keep the two in step. The Loading flag suppresses saving, and in AddEntry
 * also suppresses notification, while the directory is being filled.
 */
using System;
using System.Collections;
using TorvoTix.UdpEvent;
using System.Net;

namespace TorvoTix.Directory
{
	/// <summary>
	/// Deriving from MarshalByRefObject lets callers in other application domains or processes use
	/// the instance through .NET Remoting by reference.
	/// </summary>
	public class ContactDirectoryImpl : MarshalByRefObject, ContactDirectory
	{
		public event EntryChangedEvent	EntryAdded;
		public event EntryChangedEvent	EntryRemoved;
		public event EntryChangedEvent	EntryChanged;
		public event EntriesMergedEvent	EntriesMerged;

		/// <summary>
		/// Holds the directory identifier; CommitChanges passes it to the provider as the save
		/// location, and UpdateEntry compares it with "Internal".
		/// </summary>
		private string					m_uri = null;
		internal ContactList				m_entries;
		private OrgList					m_orgs;
		private	System.Collections.Specialized.StringCollection			m_altTypes;
		private DirProvider				m_provider;

		/// <summary>
		/// UDP event sources, keyed by Guid, that receive a queued copy of every directory event;
		/// QueueEvent prunes stale ones.
		/// </summary>
		internal UdpSourceList			m_surrogates;

		static internal System.Collections.Specialized.StringCollection DefaultAlternateTypes 
		{
			get
			{
				return defaultAlternates;
			}
		}
		/// <summary>
		/// Keys for the built-in phone types; loadDefaultTypes resolves each through
		/// Constants.Strings.GetString before storing it.
		/// </summary>
		internal static readonly string[] DEF_TYPES =
			new string[]{"Home",
							"Business",
							"Mobile",
							"Cellular",
							"Fax",
							"Data",
							"Car_Phone",
							"Lab",
							"Conference_Room",
							"Pager",
							"Home_Office",
							"Remote_Office",
							"Branch_Office",
							"Temporary"};

		/// <summary>
		/// Shared by all instances and replaced with a fresh collection each time an instance runs
		/// loadDefaultTypes.
		/// </summary>
		static internal System.Collections.Specialized.StringCollection 
			 defaultAlternates = new System.Collections.Specialized.StringCollection();
	   

		internal bool m_dirty = false;
		/// <summary>
		/// Starts true so that saves triggered during construction skip the provider; the
		/// constructor clears it at the end.
		/// </summary>
		internal bool Loading = true;

		public
		ContactDirectoryImpl(DirProvider provider)
		{
			m_provider = provider;
			m_uri = null;
			m_entries = new ContactList();
			m_orgs = new OrgList();
			
			// AddAlternateType calls CommitChanges here, but because Loading is still true nothing
			// is saved; the dirty flag is simply reset.
			loadDefaultTypes();

			m_dirty = false;

			Loading = false;

			m_surrogates = new UdpSourceList();
		}

		/// <summary>
		/// Extends the remoting lease so an idle remote reference is not collected after the
		/// default timeout. The values are applied only while the lease is still in its Initial
		/// state, because a lease cannot be reconfigured after activation.
		/// </summary>
		public override object   
		InitializeLifetimeService()
		{
			System.Runtime.Remoting.Lifetime.ILease lease =
				(System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
			if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
			{
				// 168 hours is seven days; the same span is used for sponsorship wait and renewal
				// on each call.
				lease.InitialLeaseTime = System.TimeSpan.FromHours(168.0); //(24.0*7.0) hours
				lease.SponsorshipTimeout = System.TimeSpan.FromHours(168.0);
				lease.RenewOnCallTime = System.TimeSpan.FromHours(168.0);
			}

			return lease;

		}


		/// <summary>
		/// Finalizer that tries one last save of unsaved changes; CommitChanges swallows any
		/// exception, so a failure here is silent.
		/// </summary>
		~ContactDirectoryImpl()
		{
			if (m_dirty == true)
				CommitChanges();
		}

		/// <summary>
		/// Reuses an existing surrogate with the same id, otherwise creates one for the endpoint.
		/// In both cases it registers the surrogate with the shared event sender again, and returns
		/// it so the caller can use it.
		/// </summary>
		public UdpEventSource AddSurrogate(Guid id, IPEndPoint	remoteEP)
		{
			UdpEventSource us = m_surrogates.Find(id);
			if (us == null)
			{
				us = new UdpEventSource(id, remoteEP);
				m_surrogates.Add(us);
			}
			
			DirectoryService.EventSender.AddSource(us);

			LogUtil.Log("ContactDirectory {0} AddSurrogate for {1}", Identifier, us.ToString());
			
			return us;
		}

		public void RemoveSurrogate(Guid id)
		{
			UdpEventSource us = m_surrogates.Find(id);
			if (us != null)
			{
				m_surrogates.Remove(us);
				DirectoryService.EventSender.RemoveSource(us);
				LogUtil.Log("ContactDirectory {0} RemoveSurrogate for {1}", Identifier, us.ToString());
			}
		}

		/// <summary>
		/// Delegates to the service-wide event sender; the result is whatever that sender reports
		/// for the given id and receiver.
		/// </summary>
		public virtual bool SendNotify(Guid id, IPEndPoint receiver)
		{
			return DirectoryService.EventSender.SendNotify(id, receiver);
		}


		/// <summary>
		/// Empties entries and organizations and marks the directory dirty without saving or
		/// notifying anyone.
		/// </summary>
		public void Clear()
		{
			m_entries.Clear();
			m_orgs.Clear();
			m_dirty = true;
		}

		/// <summary>
		/// Returns the live in-memory list rather than reloading it from the provider.
		/// </summary>
		public ContactList Refresh()
		{
			return m_entries;
		}

		internal virtual void loadDefaultTypes()
		{
			try
			{
				m_altTypes = new System.Collections.Specialized.StringCollection();
				defaultAlternates = new System.Collections.Specialized.StringCollection();
				string s;
				
				for (int i = 0; i < DEF_TYPES.Length; i++)
				{
					s = Constants.Strings.GetString(DEF_TYPES[i]);
					AddAlternateType(s);
					defaultAlternates.Add(s);
				}
			}
			finally
			{
			}
		}

		
		/// <summary>
		/// Rebuilds the organization list from entries, taking Department when useDept is true and
		/// Company otherwise. Blank names are skipped and existing organizations are kept, so
		/// repeated calls add only missing names. Any exception is logged and leaves a partial
		/// result.
		/// </summary>
		internal void SynchronizeOrgs(bool useDept)
		{
			try
			{
				Organization	org;
				string			orgName;
				int cnt = m_entries.Count;
				
				//	Loop thru each contact entry and create corresponding orgs.
				for (int j = 0; j < cnt; j++)
				{
					if (useDept == true)
						orgName = m_entries[j].Department;
					else
						orgName = m_entries[j].Company;

					if (!(orgName == null || orgName.Length <= 0))
					{
						org = m_orgs.Find(orgName);
						if (org == null)
						{
							org = new Organization();
							org.Name = orgName;
							m_orgs.Add(org);
						}
					}
				}
			}
			catch (Exception e)
			{
				LogUtil.Log("ContactDirectory.SynchronizeOrgs Error: {0}", e.Message);
			}
		}

		public string Identifier
		{
			get
			{
				return m_uri;
			}
			set
			{
				m_uri = value;
			}
		}

		public virtual System.Collections.Specialized.StringCollection
		AlternateTypes
		{
			get
			{
				return m_altTypes;
			}
		}

		public virtual ContactList
		Entries
		{
			get
			{
				return m_entries;
			}
			set
			{
				m_entries = value;
			}
		}

		public virtual OrgList
		Organizations
		{
			get
			{
				return m_orgs;
			}
			set
			{
				m_orgs = value;
			}
		}

		/// <summary>
		/// Saves only when not loading. m_dirty is cleared only after save returns, so a failed
		/// save leaves it set while the exception is discarded.
		/// </summary>
		public virtual void CommitChanges()
		{
			try
			{
				if (Loading == false)
				{
					m_provider.save(this, m_uri);
				}
				m_dirty = false;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Adding a new type label commits immediately; a duplicate is ignored without any save.
		/// </summary>
		public virtual void AddAlternateType(string type)
		{
			
			if (!m_altTypes.Contains(type))
			{
				m_altTypes.Add(type);
				m_dirty = true;
				CommitChanges();
			}
		}

		public virtual bool HasAlternateType(string type)
		{
			return m_altTypes.Contains(type);
		}

		public virtual ContactList GetEntries()
		{
			return this.m_entries;
		}

		public virtual ContactItem SearchByPhoneNumber(string number)
		{
			return m_entries.SearchAllPhoneNumbers(number);
		}
		
		/// <summary>
		///  Queue the directory event into the respective surrogates' queue.
		/// </summary>
		internal void QueueEvent(DirEventArgs evt)
		{
			try
			{
				UdpSourceList pendingObsoleted = null;
				foreach (UdpEventSource es in m_surrogates)
				{
					if (es.PendingCount > 2)
					{
						// Mark the surrogate for removal if it was not fetched within 150 seconds
						// or is orphan
						if (DateTime.Now.Subtract(es.LastFetchTime).TotalSeconds > 150.0
							|| es.IsOrphan == true)
						{
							if (pendingObsoleted == null)
								pendingObsoleted = new UdpSourceList();
							pendingObsoleted.Add(es);
						}
					}

					try
					{
						es.QueueEvent(evt);
					}
					catch(Exception)
					{
						if (pendingObsoleted == null)
							pendingObsoleted = new UdpSourceList();
						pendingObsoleted.Add(es);
					}
				}

				if (pendingObsoleted != null)
				{
					for (int i = 0; i < pendingObsoleted.Count; i++)
					{
						m_surrogates.Remove(pendingObsoleted[i]);
						DirectoryService.EventSender.RemoveSource(pendingObsoleted[i]);
					}
				}
			}
			catch {}
		}

		/// <summary>
		/// Replaces the entry with the same UniqueID or appends it, derives its organization,
		/// saves, and then raises either Add or Update.
		/// </summary>
		public virtual void UpdateEntry(ContactItem entry)
		{
			int i = m_entries.IndexOf(entry.UniqueID);
			bool isNewEntry = false;
			if (i >= 0)
			{
				ContactItem oldEntry = m_entries[i];
				m_entries[i] = entry;
				// PhotoVersion never goes backwards: if the stored entry has 5 and the incoming
				// one 3, the incoming entry is raised to 5. The update still works after the list
				// slot has been replaced because the list holds this same object.
				if (entry.PhotoVersion < oldEntry.PhotoVersion)
				{
					LogUtil.Log("ContactDirectory.UpdateEntry({0}/{1}): Force PhotoVersion={2}", 
						entry.Number,
						entry.Name,
						oldEntry.PhotoVersion);
					entry.PhotoVersion = oldEntry.PhotoVersion;
				}
				else
				{
					LogUtil.Log("ContactDirectory.UpdateEntry({0}/{1}): PhotoVersion={2}",
						entry.Number,
						entry.Name,
						oldEntry.PhotoVersion);
				}
			}
			else
			{
				isNewEntry = true;
				m_entries.Add(entry);
				LogUtil.Log("ContactDirectory.UpdateEntry({0}/{1}): Add entry",
					entry.Number,
					entry.Name);
			}

			try
			{
				// Update the Organization
				string orgName = entry.Company;
				// The "Internal" directory groups entries by Department, other directories by
				// Company. A null Identifier throws here, which the catch logs, and the save still
				// runs.
				if (Identifier.Equals("Internal"))
				{
					orgName = entry.Department;
				}
				if (!string.IsNullOrEmpty(orgName))
				{
					Organization org;
					
					org = m_orgs.Find(orgName);
					if (org == null)
					{
						org = new Organization();
						org.Name = orgName;
						m_orgs.Add(org);
					}
				}
			}
			catch (Exception e)
			{
				LogUtil.Log("ContactDirectory.UpdateEntry: Error updating org - {0}", e.Message);
			}


			m_dirty = true;
			CommitChanges();

			if (isNewEntry)
			{
				QueueEvent(new DirEventArgs(this.Identifier, DirEventType.Add, entry));
				if (EntryAdded != null)
				{
					try
					{
						// Each handler is started with BeginInvoke so that a slow subscriber
						// cannot stall the directory; the try only guards against errors while
						// handlers are being started.
						foreach (EntryChangedEvent handler in EntryAdded.GetInvocationList())
							handler.BeginInvoke(entry, null, null); //Don't block
					}
					catch {}
				}
			}
			else
			{
				QueueEvent(new DirEventArgs(this.Identifier, DirEventType.Update, entry));
				if (this.EntryChanged != null)
				{
					try
					{
						foreach (EntryChangedEvent handler in EntryChanged.GetInvocationList())
							handler.BeginInvoke(entry, null, null); //Don't block
					}
					catch {}
				}
			}
		}

		/// <summary>
		/// Duplicates by UniqueID are ignored. While Loading is true the entry is added and marked
		/// dirty, but it is not saved, logged or announced.
		/// </summary>
		public virtual void AddEntry(ContactItem entry)
		{
			int i = m_entries.IndexOf(entry.UniqueID);
			if (i < 0)
			{
				m_entries.Add(entry);
				m_dirty = true;
				if (Loading == false)
				{
					CommitChanges();
					LogUtil.Log("ContactDirectory {0} Add entry {1}/{2}",
						this.Identifier,
						entry.UniqueID,
						entry.Name);
					QueueEvent(new DirEventArgs(this.Identifier, DirEventType.Add, entry));
					if (EntryAdded != null)
					{
						try
						{
							foreach (EntryChangedEvent handler in EntryAdded.GetInvocationList())
								handler.BeginInvoke(entry, null, null); //Don't block
						}
						catch {}
					}
				}
			}
		}

		/// <summary>
		/// The method does not check whether the entry was present: it commits and raises Remove
		/// for every call.
		/// </summary>
		public virtual void RemoveEntry(ContactItem entry)
		{
			m_entries.Remove(entry.UniqueID);
			m_dirty = true;
			CommitChanges();
			LogUtil.Log("ContactDirectory {0} Remove entry {1}/{2}",
				this.Identifier,
				entry.UniqueID,
				entry.Name);
			QueueEvent(new DirEventArgs(this.Identifier, DirEventType.Remove, entry));
			if (EntryRemoved != null)
			{
				try
				{
					foreach (EntryChangedEvent handler in EntryRemoved.GetInvocationList())
						handler.BeginInvoke(entry, null, null); //Don't block
				}
				catch {}
			}
		}

		/// <summary>
		/// Saves once after the whole batch instead of once per entry. An exception partway,
		/// including a null array, stops the loop, but the entries already removed are still
		/// committed.
		/// </summary>
		public virtual void RemoveEntries(ContactItem[] entries)
		{
			try
			{
				ContactItem entry;
				
				for (int i=0; i < entries.Length; i++)
				{
					entry = entries[i];
					m_entries.Remove(entry.UniqueID);
					QueueEvent(new DirEventArgs(this.Identifier, DirEventType.Remove, entry));
					if (EntryRemoved != null)
					{
						try
						{
							foreach (EntryChangedEvent handler in EntryRemoved.GetInvocationList())
								handler.BeginInvoke(entry, null, null); //Don't block
						}
						catch {}
					}

				}
			}
			catch (Exception){}
			
			m_dirty = true;
			CommitChanges();
		}

		public virtual OrgList
		GetOrganizations()
		{
			return this.m_orgs;
		}
		
		/// <summary>
		/// Adds without a duplicate check and notifies only surrogates, not the .NET events.
		/// </summary>
		public virtual void 
		AddOrganization(Organization org)
		{
			m_orgs.Add(org);

			m_dirty = true;
			CommitChanges();
			QueueEvent(new DirEventArgs(Identifier, DirEventType.OrgAdd, org));
		}

		/// <summary>
		/// Matches by UniqueID; an unknown organization is appended, and a known one gets its
		/// member keys replaced by a copy of the incoming keys.
		/// </summary>
		public virtual void 
		UpdateOrganization(Organization org)
		{
			Organization	old = m_orgs.FindByID(org.UniqueID);
			
			#region Update Organization
			if (old == null)
			{
				m_orgs.Add(org);
			}
			else
			{
				#region Update Members
				old.MemberKeys.Clear();	//	Clear first, the create a copy for insertion
				if (org.MemberKeys.Count > 0)	//	Update only if there's a member to update
				{
					string[] members = new string[org.MemberKeys.Count];
					org.MemberKeys.CopyTo(members, 0);
					old.MemberKeys.AddRange(members);
				}
				#endregion
				
				#region Update Org Name
				// The rename test is case-sensitive, but entries are matched case-insensitively.
				// For example, renaming "Sales" to "Field Sales" also rewrites an entry whose
				// Company is "sales".
				if (!org.Name.Equals(old.Name))
				{
					ContactItem entry;
					
					foreach (object o in m_entries)
					{
						entry = (ContactItem)o;
						if (string.Compare(old.Name, entry.Department, true) == 0)
						{
							entry.Department = org.Name;
						}
						
						if (string.Compare(old.Name, entry.Company, true) == 0)
						{
							entry.Company = org.Name;
						}
					}
					
					old.Name = org.Name;
				}
				#endregion

			}
			#endregion
			
			
			m_dirty = true;
			CommitChanges();
			// The event carries the incoming object rather than the stored one.
			QueueEvent(new DirEventArgs(Identifier, DirEventType.OrgUpdate, org));
		}
		
		/// <summary>
		/// Blanks the Department or Company of every entry that exactly matches the given name,
		/// even when no organization has that ID. The directory is saved and the change announced
		/// only if one was found and removed.
		/// </summary>
		public virtual void 
		RemoveOrganization(Organization org)
		{
			Organization	old = m_orgs.FindByID(org.UniqueID);
			foreach (object o in m_entries)
			{
				ContactItem	entry = (ContactItem)o;
				
				if (org.Name.Equals(entry.Department))
				{
					entry.Department = string.Empty;
				}

				if (org.Name.Equals(entry.Company))
				{
					entry.Company = string.Empty;
				}
			}
			if (old != null)
			{
				m_orgs.Remove(old);
				
				m_dirty = true;
				CommitChanges();
				
				QueueEvent(new DirEventArgs(Identifier, DirEventType.OrgRemove, org));
			}
		}
		
		
		/// <summary>
		/// Adding a member marks the directory dirty but does not save; during loading it neither
		/// marks dirty nor notifies.
		/// </summary>
		public virtual void 
		AddOrganizationMember(string orgID, string memberID)
		{
			Organization old = m_orgs.FindByID(orgID);
			if (old != null)
			{
				if (!old.MemberKeys.Contains(memberID))
				{
					old.MemberKeys.Add(memberID);
					if (!Loading)
					{
						m_dirty = true;
						QueueEvent(new DirEventArgs(Identifier, DirEventType.OrgUpdate, old));
					}
				}
			}
		}
		
		/// <summary>
		/// Like AddOrganizationMember, this does not save; the change is persisted by the next
		/// CommitChanges.
		/// </summary>
		public virtual void 
		RemoveOrganizationMember(string orgID, string memberID)
		{
			Organization old = m_orgs.FindByID(orgID);
			if (old != null)
			{
				if (!old.MemberKeys.Contains(memberID))
				{
					// It's already removed
				}
				else
				{
					old.MemberKeys.Remove(memberID);

					m_dirty = true;
					QueueEvent(new DirEventArgs(Identifier, DirEventType.OrgUpdate, old));

				}
			}
		}
		
		/// <summary>
		/// Matches each incoming entry by UniqueID first; when checkName is set, an unmatched entry
		/// then replaces an entry with the same name, otherwise it is appended. Organizations are
		/// derived from Company only. The merge is saved and announced once, as a single Merge
		/// event carrying the whole incoming list.
		/// </summary>
		public virtual void 
		MergeEntries(ContactList newEntries, bool checkName)
		{
			int i;
			ContactItem item, nItem;
			foreach (object o in newEntries)
			{
				nItem = (ContactItem)o;
				i = m_entries.IndexOf(nItem.UniqueID);
				if (i < 0)
				{
					if (checkName)
					{
						item = m_entries.Find(nItem.Name.ToString());
						if (item == null)
						{
							m_entries.Add(nItem);
						}
						else
						{
							i = m_entries.IndexOf(item);
							if (i >= 0)
							{
								m_entries[i] = nItem;
							}
							else
							{
								m_entries.Add(nItem);
							}
						}
					}
					else
					{
						m_entries.Add(nItem);
					}
				}
				else
				{
					m_entries[i] = nItem;
				}

				// Update the orgs
				if (nItem.Company != null && nItem.Company.Length > 0)
				{
					Organization nOrg;
					if (m_orgs.Find(nItem.Company) == null)
					{
						nOrg = new Organization();
						nOrg.Name = nItem.Company;
						m_orgs.Add(nOrg);
					}
				}
			}
			
			m_dirty = true;
			try
			{
				if (m_provider != null)
				{
					CommitChanges();
				}
			}
			catch {}

			QueueEvent(new DirEventArgs(this.Identifier, DirEventType.Merge, newEntries));
			if (this.EntriesMerged != null)
			{
				try
				{
					foreach (EntriesMergedEvent handler in EntriesMerged.GetInvocationList())
						handler.BeginInvoke(newEntries, null, null); //Don't block
				}
				catch {}
			}
		}
	}
}
