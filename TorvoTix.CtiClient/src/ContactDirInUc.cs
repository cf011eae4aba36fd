using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Runtime.Remoting.Lifetime;

using TorvoTix.UdpEvent;
using TorvoTix.Directory;

namespace TorvoTix.CtiClient
{
    /// <summary>
    /// Implementation of ContactDirectory interface using Intervoice UC contact directory
    /// </summary>
    public class ContactDirInUc : MarshalByRefObject, ContactDirectory
    {
        private ElriNia.XmlProWrapper xp;
        private InUcHandler ucHandler;
        
        /// <summary>
        /// Event indicating someone has been added to the directory
        /// </summary>
        public event EntryChangedEvent  EntryAdded;
        /// <summary>
        /// Event indicating an entry was removed from the directory
        /// </summary>
        public event EntryChangedEvent   EntryRemoved;
        /// <summary>
        /// Event indicating an entry was changed.
        /// </summary>
        public event EntryChangedEvent   EntryChanged;
        /// <summary>
        /// Event indicating that an entry has been found that is the same user in two
        /// or more directory sources
        /// </summary>
        public event EntriesMergedEvent  EntriesMerged;
        
        internal ContactList        m_entries;
        private List<ElriNia.UcUserInfo>  m_users;
        private List<ElriNia.UcUserSetting> m_userSettings;
        private  OrgList            m_orgs;
        private  string             m_uri;
        private StringCollection    m_altTypes;
        internal bool               m_dirty;
        internal ElriNia.UcUserSetting m_changedSetting;
        internal UdpSourceList      m_surrogates;
        internal readonly static string[] DEF_TYPES = new string[] {
            "Softphone",
            "Telephone1",
            "Telephone2",
            "Telephone3",
            "Mobile1",
            "Mobile2"
            };

        internal static StringCollection defaultAlternates  = new StringCollection();
        internal static StringCollection DefaultAlternateTypes
        {
            get { return defaultAlternates; }
        }
        private bool m_infoOnly = true;
        internal bool Loading = true;
        internal ContactDirInUc( ElriNia.XmlProWrapper xpWrapper, InUcHandler handler )
        {
            m_infoOnly = handler.UcInfoOnly;
            // m_infoOnly must be set before this call, since loadDefaultTypes reads it to choose
            // which labels to build.
            loadDefaultTypes();
            m_entries = new ContactList();
            m_orgs = new OrgList();
            m_surrogates = new UdpSourceList();
            xp = xpWrapper;
            ucHandler = handler;
            // get userinfo
            try
            {
                m_users = xp.UserContacts;

                if (m_infoOnly)
                {
                    // No settings are read in info-only mode, so every setting below is null and
                    // numbers come from the user record alone.
                    m_userSettings = new List<ElriNia.UcUserSetting>();
                }
                else
                {
                    m_userSettings = xp.UserSettings;
                }
                ContactItem  entry;
                Organization org;
                ElriNia.UcUserSetting setting;
                foreach (ElriNia.UcUserInfo user in m_users)
                {
                    setting = null;
                    // Settings are matched by using user.Index as a position in m_userSettings. A
                    // user whose Index is past the end gets no setting.
                    if (user.Index < m_userSettings.Count)
                    {
                        setting = m_userSettings[user.Index];
                    }
                    entry = ToContactItem( user, setting  );
                    m_entries.Add(entry);
                    // Only Department feeds the organization list here. SynchronizeOrgs can add
                    // Company names instead.
                    if (!String.IsNullOrEmpty(entry.Department))
                    {
                        org = m_orgs.Find(entry.Department);
                        if (org == null)
                        {
                            org = new Organization();
                            org.Name = entry.Department;
                            m_orgs.Add(org);
                        
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged. Contacts read before the error stay in the list, and
                // the caller gets a partly filled directory with no exception.
                LogUtil.Log("ContactDirInUc Error: {0}", ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
        }
        
        /// <summary>
        /// Override to ensure this object lives indefinitely.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            ILease lease = (ILease)base.InitializeLifetimeService();
            
            // Lease times can only be set while the lease is still Initial; later changes throw.
            if (lease.CurrentState == LeaseState.Initial)
            {
                // 168 hours is seven days. Each remote call tops the lease up to seven days, so
                // the object is released only after a week with no calls and no sponsor renewal.
                lease.InitialLeaseTime = TimeSpan.FromHours(168);
                lease.SponsorshipTimeout = TimeSpan.FromHours(168);
                lease.RenewOnCallTime = TimeSpan.FromHours(168);
                
            }
            
            return lease;
        }    
        
        /// <summary>
        /// Adds a new UdpEventSource (client) to the list of sources that
        /// needs to be signalled when changes to this directory occur.  Called
        /// by RemoteProxy when a new proxy is created.
        /// </summary>
        /// <param name="id">
        /// Unique identifier for the source
        /// </param>
        /// <param name="remoteEP">
        /// Address and port where UDP notification should be sent.
        /// </param>
        public UdpEventSource AddSurrogate( Guid id, IPEndPoint remoteEP )
        {
            // A known id reuses its existing surrogate and queue. The remoteEP passed on a repeat
            // call is then not used.
            UdpEventSource surrogate = m_surrogates.Find(id);
            if (surrogate == null)
            {
                surrogate = new UdpEventSource( id, remoteEP);
                m_surrogates.Add(surrogate);
            }
            // Ensure we dump all the events in the console
            DirectoryService.EventSender.AddSource(surrogate);
            
            LogUtil.Log("ContactDirectory.AddSurrogate for {0}", surrogate.ToString() );
            
            return surrogate;
        }
        
        /// <summary>
        /// UdpEventSender will call this routine when it determines that there is a problem
        /// with the remote sender object (usually indicating the sender process has died.)
        /// The remoting services normally handle this on their own, but the RemoteProxy
        /// should always call RemoveSurrogate() when it closes as well.
        /// </summary>
        public void RemoveSurrogate( Guid id )
        {
            UdpEventSource surrogate = m_surrogates.Find(id);
            // Unknown ids are ignored, so a second call for the same id does nothing.
            if (surrogate != null)
            {
                m_surrogates.Remove(surrogate);
                DirectoryService.EventSender.RemoveSource( surrogate );
                LogUtil.Log("ContactDirectory.RemoveSurrogate for {0}", surrogate.ToString() );
            }
        }

        /// <summary>
        /// Method to allow remote clients to ask server to send a notify event to the client.
        /// </summary>
        /// <param name="id">Guid identifying the notify receiver (client)</param>
        /// <param name="receiver">remote IP address and port of the receiver</param>
        public virtual bool SendNotify(Guid id, IPEndPoint receiver)
        {
            return DirectoryService.EventSender.SendNotify(id, receiver);
        }

        /// <summary>
        /// Clears the contact list.  You need to call Refresh() to reload
        /// the contacts.
        /// </summary>
        public void Clear()
        {
            m_entries.Clear();
            m_orgs.Clear();
            // m_users and m_userSettings are left untouched; only the derived lists are emptied.
            m_dirty = true;
        }
                        
        /// <summary>
        /// Reload the contact list from Intervoice UC
        /// </summary>
        public ContactList Refresh()
        {
            Load();
            return m_entries;
        }

        internal List<ElriNia.UcUserSetting> UserSettings
        {
            get {  return m_userSettings; }
        }

        internal void Load()
        {
            // get userinfo
            Clear();
            // Clear has already emptied entries and organizations, so organizations are rebuilt
            // only from the reloaded departments. If the fetch fails, the list stays empty.
            try
            {
                m_users = xp.GetUserInfo();
                // As at construction, info-only mode reads no settings.
                m_userSettings = m_infoOnly ? new List<ElriNia.UcUserSetting>() : xp.GetUserSettings();
                ContactItem  entry;
                Organization org;
                ElriNia.UcUserSetting setting;
                foreach (ElriNia.UcUserInfo user in m_users)
                {
                    setting = null;
                    if (user.Index < m_userSettings.Count)
                    {
                        setting = m_userSettings[user.Index];
                    }
                    entry = ToContactItem( user, setting  );
                    LogUtil.Log("ContactDirInUc.Load: Add contact {0} - {1}", 
                    entry.Number, 
                    entry.Name );
                    m_entries.Add(entry);
                    if (!String.IsNullOrEmpty(entry.Department))
                    {
                        org = m_orgs.Find(entry.Department);
                        if (org == null)
                        {
                            org = new Organization();
                            org.Name = entry.Department;
                            m_orgs.Add(org);
                        
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                 LogUtil.Log("ContactDirInUc.Load Error: {0}", ex.Message);
                 LogUtil.Log(ex.StackTrace);
            }
        }

        internal virtual void loadDefaultTypes()
        {
            m_altTypes = new StringCollection();
            // defaultAlternates is static, so each new instance replaces the labels seen by every
            // instance. The list follows the info-only mode of the instance built last.
            defaultAlternates = new StringCollection();
            // Skip Softphone and telephone1 if infoOnly we do not control phone
            // Skip office first deskset
            string s;
            int start = 0;
            if (m_infoOnly)
            {
                // In info-only mode the Softphone and Telephone1 labels are left out, leaving four
                // labels (Telephone2 to Mobile2) instead of six. SyncContact adds 2 to compensate.
                start = 2;
            }
            for (int i = start; i < DEF_TYPES.Length; i++)
            {
                s = Constants.Strings.GetString( DEF_TYPES[i] );
                m_altTypes.Add( s );
                defaultAlternates.Add( s  );
            }
        }

        /// <summary>
        /// This adds an organization for each distinct non-empty Department (useDept) or Company.
        /// Existing organizations are never removed, so after switching modes both kinds may be
        /// listed.
        /// </summary>
        internal void SynchronizeOrgs(bool useDept)
        {
            try
            {
                Organization org;
                string strOrg;
                for( int idx = 0; idx < m_entries.Count; idx++ )
                {
                    if (useDept)
                    {
                        strOrg = m_entries[idx].Department;
                    }
                    else
                    {
                        strOrg = m_entries[idx].Company;
                    }
                    if (!String.IsNullOrEmpty(strOrg))
                    {
                        org = m_orgs.Find(strOrg);
                        if (org == null)
                        {
                            org = new Organization();
                            org.Name = strOrg;
                            m_orgs.Add(org);
                        
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure stops the pass, and organizations added before it remain.
                LogUtil.Log("ContactDirectory.SynchronizeOrgs Error: {0}", ex.Message);
            }
        }
        
        /// <summary>
        /// Gets or sets the URI source
        /// </summary>
        /// <value>Data source URI</value>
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

        /// <summary>
        /// Gets the alternate numbers defined for this directory.  The only recognized standard
        /// values for alternate numbers are office, home, mobile and fax, but any arbitrary string
        /// can be added.  This list serves as reference only.  By convention, the Office number
        /// in the AlternateNumbers collection of contact items should either be the same particular
        /// string, or left blank and the contact's Number property used.
        /// </summary>
        /// <value>StringCollection of types</value>
        public virtual StringCollection AlternateTypes
        {
            get
            {
                return m_altTypes;
            }
        }

        /// <summary>
        /// Gets the list of directory entries
        /// </summary>
        /// <value>ContactList object</value>
        public virtual ContactList Entries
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

        /// <summary>
        /// Gets the organizations
        /// </summary>
        /// <value>OrgList object</value>
        public virtual OrgList Organizations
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
        /// Gets the UcUserInfo list
        /// </summary>
        public List<ElriNia.UcUserInfo> Users
        {
            get { return m_users; }
        }

        /// <summary>
        /// Data source implementations may offer the option to not immediately commit
        /// modifications to the data store, but instead do so only when the CommitChanges()
        /// method is called to improve performance and network communications.  If so,
        /// then this method should be called when pending updates have been applied.
        /// </summary>
        public void CommitChanges()
        {
        }

        /// <summary>
        /// Provides a way to add additional alternate number type strings specific only for
        /// this CTI client.  The default types are office, mobile, and fax.
        /// </summary>
        /// <param name="type">String representing the additional type</param>
        public void AddAlternateType(string type)
        {
            // not applicable to UC
        }
        
        /// <summary>
        /// Indicates if the directory has the specified type of alternate phone number.  
        /// Generally this is based on the directory source or user configuration, so it
        /// usually does not vary based on user ID.  
        /// </summary>
        /// <param name="type">String type to search</param>
        /// <return>boolean value of true if the directory can have such a type</return>
        public virtual bool HasAlternateType(string type)
        {
            return m_altTypes.Contains(type);
        }

        /// <summary>
        /// Called by remote client
        /// </summary>
        public virtual ContactList GetEntries()
        {
            return m_entries;
        }

        /// <summary>
        /// Attempts to use alternate phone number information to find a contact
        /// that matches a desired extension.
        ///
        /// </summary>
        /// <param name="number">Phone number to match</param>
        /// <returns>
        /// Matching entry or null.
        /// </returns>
        public virtual ContactItem SearchByPhoneNumber(string number)
        {
            return m_entries.SearchAllPhoneNumbers(number);
        }

        internal void QueueEvent(DirEventArgs evt)
        {
            // Any failure here is swallowed, so a notice problem never aborts UpdateEntry or
            // RemoveEntry.
            try
            {

            // Dead surrogates are collected here and removed after the loop, because m_surrogates
            // is being enumerated.
            UdpSourceList deadSurrogates = null;
            // Send event to all surrogates
            foreach (UdpEventSource surrogate in m_surrogates)
            {
                // A surrogate counts as dead when it holds more than two unfetched events and
                // either has not fetched for over 150 seconds or is orphaned. For example, 3
                // pending events with the last fetch 151 s ago qualifies. It still receives this
                // event before removal.
                if (surrogate.PendingCount > 2)
                {
                    // see how long it has been since last fetch
                    if (DateTime.Now.Subtract(surrogate.LastFetchTime).TotalSeconds > 150 || surrogate.IsOrphan)
                    {
                        if (deadSurrogates == null)
                        {
                            deadSurrogates = new UdpSourceList();
                        }
                        // We determine that the client is dead
                        deadSurrogates.Add(surrogate);
                    }
                }
                try
                {
                    surrogate.QueueEvent( evt );

                }
                catch(Exception)
                {
                    // When using the simple surrogate (directory in console process) we
                    // may queue an event to a dead surrogate.  Not sure how to check this.
                    if (deadSurrogates == null)
                    {
                        deadSurrogates = new UdpSourceList();
                    }
                    // We determine that the client is dead
                    deadSurrogates.Add(surrogate);
                }
            }
            // Remove any dead surrogates
            if (deadSurrogates != null)
            {
                // Each dead surrogate is dropped from both this list and the event sender, so it
                // gets no further events.
                for (int i = 0; i < deadSurrogates.Count; i++)
                {
                    m_surrogates.Remove(deadSurrogates[i]);
                    DirectoryService.EventSender.RemoveSource( deadSurrogates[i] );
                }
            }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Replaces the numbers, etc. in an already existing entry.  If the entry is
        /// not found, it is added to the end of the list.  This can also be called when
        /// the user Saves a new contact.  This is not normally called by the client,
        /// only the ContactList implementation.
        /// </summary>
        /// <param name="entry">entry object to update</param>
        public virtual void UpdateEntry(ContactItem entry)
        {
            // Entries are matched by UniqueID and a new id is appended. The caller's object
            // replaces the stored one rather than being copied into it.
            int i = m_entries.IndexOf( entry.UniqueID );
            bool addEntry = false;
            if (i >= 0)
            {
                // Update existing Contact item
                m_entries[i]= entry;
            }
            else
            {
                // If not found, add the entry
                addEntry = true;
                m_entries.Add(entry);
            }
            // Update User Info on UC server
            ElriNia.UcUserInfo newInfo = SyncContact( entry );
            if (newInfo != null)
            {
                // Update item on server
                if (xp.UpdateUserInfo( newInfo ))
                {
                    LogUtil.Log("ContactDirInUc.UpdateEntry: Updated user at index {0}", newInfo.Index );
                    // The user setting is written only after the user info write succeeds.
                    if (m_changedSetting != null)
                    {
                        // Update user settings since soft ext has changed
                        if (xp.UpdateUserSetting(m_changedSetting))
                        {
                            LogUtil.Log("ContactDirInUc.UpdateEntry: Updated user setting at index {0}", 
                                m_changedSetting.Index );
                        }
                        else
                        {
                            LogUtil.Log("ContactDirInUc.UpdateEntry: Unable to update UC User Setting: {0}",
                                    xp.LastErrorText);
                        }
                        m_changedSetting = null;
                    }
                }
                else
                {
                    LogUtil.Log("ContactDirInUc.UpdateEntry: Failed to update Uc User Info at {0}: {1}", newInfo.Index,
                        xp.LastErrorText );
                }
                // Queue an update event to all the surrogates
                if (addEntry)
                {
                    // Notices go out whenever a matching user was found, even if the server write
                    // above failed.
                    QueueEvent( new DirEventArgs(Identifier,DirEventType.Add, entry) );
                    // Notify all local listeners
                    if (EntryAdded != null)
                    {
                        try
                        {
                            // BeginInvoke runs handlers on a thread-pool thread without waiting,
                            // so handlers touching the UI must marshal to it. Errors from starting
                            // the call are swallowed.
                            EntryAdded.BeginInvoke(entry, null, null);
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    QueueEvent( new DirEventArgs(Identifier,DirEventType.Update, entry) );
                    // Notify all local listeners
                    if (EntryChanged != null)
                    {
                        try
                        {
                            EntryChanged.BeginInvoke(entry, null, null);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Add a new entry to the list of entries.  Not used in UC since
        /// users are always created by AD and they cannot be created from
        /// the CTI client.
        /// </summary>
        /// <param name="entry">entry object to add</param>
        public virtual void AddEntry(ContactItem entry)
        {
           throw new NotSupportedException();
        }

        /// <summary>
        /// Remove an entry from the list of entries.  Since UC users must be
        /// removed from Active Directory, we just clear out the entry, clearing
        /// the extension and marking it disabled so users do not dial into it.
        /// </summary>
        /// <param name="entry">entry object to remove</param>
        public virtual void RemoveEntry(ContactItem entry)
        {
            int i = m_entries.IndexOf( entry.UniqueID );
            // An unknown UniqueID does nothing: no server write and no notice.
            if (i >= 0)
            {
                // The slot keeps its UniqueID, so the user record stays in m_users and on the
                // server, with fields copied from the blank item.
                ContactItem ent = new ContactItem();
                ent.UniqueID = entry.UniqueID;
                m_entries[i] = ent; // replace with blank
                ElriNia.UcUserInfo user = SyncContact( ent );
                // The result of this write is not checked. The Delete notice, which carries the
                // original entry, and the local EntryChanged go out either way.
                xp.UpdateUserInfo( user );
                // Queue an update event to all the surrogates
                QueueEvent( new DirEventArgs(Identifier,DirEventType.Remove, entry) );
                // Notify all local listeners (just this one)
                if (EntryChanged != null)
                {
                    try
                    {
                        EntryChanged.BeginInvoke(entry, null, null);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Calls RemoveEntry() for each item, so a remove event is issued for each item.
        /// </summary>
        /// <param name="entries"></param>
        public virtual void RemoveEntries(ContactItem[] entries)
        {
            
            try
            {
                // The try wraps the whole loop, so one failing entry stops the rest while earlier
                // removals stay. A null array is logged like any other failure.
                for (int i = 0; i < entries.Length; i++)
                {
                    ContactItem entry = entries[i];
                    RemoveEntry( entry );
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("ContactDirInUc.RemoveEntries Error: {0}",ex.Message);
            }
        }
        
        /// <summary>
        /// Gets a list of all the organizations in this directory source.
        /// Duplicate names are automatically resolved.
        /// </summary>
        /// <returns>OrgList object</returns>
        public virtual OrgList GetOrganizations()
        {
            return m_orgs;
        }

        /// <summary>
        /// Adds the specified organization to the directory
        /// </summary>
        /// <param name="org">Organization object to add</param>
        public void AddOrganization(Organization org)
        {
            m_orgs.Add(org);
        }
        
        /// <summary>
        /// Removes the specified organization from the directory
        /// </summary>
        /// <param name="org">Organization object to remove</param>
        public void RemoveOrganization(Organization org)
        {
            m_orgs.Remove(org);
        }
        
        /// <summary>
        /// Updates an organization in the directory
        /// </summary>
        /// <param name="org">Organization object to update</param>
        public void UpdateOrganization(Organization org)
        {
            // Organizations are matched by UniqueID and only Name is copied onto an existing one.
            // An unknown id adds the passed object itself.
            Organization o = m_orgs.FindByID(org.UniqueID);
            if (o == null)
            {
                AddOrganization(org);
                return;
            }
            o.Name = org.Name;
        }
        
        /// <summary>
        /// Support adding an arbitrary number of classes (but just one type) of organizations
        /// in a directory.
        /// </summary>
        /// <param name="orgID">ID of the organization</param>
        /// <param name="memberID">ID of the member</param>
        public void AddOrganizationMember(string orgID, string memberID)
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// Removes membership of the specified user to a given organization
        /// </summary>
        /// <param name="orgID">ID of a particular organization</param>
        /// <param name="memberID">ID of the user to remove from an organization</param>
        public void RemoveOrganizationMember(string orgID, string memberID)
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// Merges entries from one directory source to another
        /// </summary>
        /// <param name="newEntries">ContactList object</param>
        /// <param name="checkName">boolean value to use name as the key</param>
        public void MergeEntries(ContactList newEntries, bool checkName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This is a linear scan returning the first user with this Index, or null.
        /// </summary>
        internal ElriNia.UcUserInfo FindUserByIndex( Int32 idx )
        {
            ElriNia.UcUserInfo info = null;
            foreach (ElriNia.UcUserInfo temp in m_users)
            {
                if (temp.Index == idx)
                {
                    info = temp;
                    break;
                }
            }
            return info;
        }

        internal ElriNia.UcUserInfo FindUserByUserId( string id )
        {
            ElriNia.UcUserInfo info = null;
            foreach (ElriNia.UcUserInfo temp in m_users)
            {
                // The comparison is case-insensitive, the first match wins, and null means no
                // match.
                if (String.Compare(temp.UserID, id, true) == 0)
                {
                    info = temp;
                    break;
                }
            }
            return info;
        }

        ContactItem ToContactItem(ElriNia.UcUserInfo user)
        {
            return ToContactItem( user, null );
        }


        ContactItem ToContactItem(ElriNia.UcUserInfo user, ElriNia.UcUserSetting setting)
        {
            ContactItem entry = new ContactItem();
            // The server Index becomes UniqueID. SyncContact, UpdateEntry and RemoveEntry find
            // users by comparing UniqueID with Index.ToString().
            entry.UniqueID = user.Index.ToString();
            entry.Name.First = user.FirstName;
            entry.Name.Last = user.LastName;
            if (!String.IsNullOrEmpty(user.Extension))
            {
                entry.Number = user.Extension;
            }
            else if (!String.IsNullOrEmpty(user.Telephone1))
            {
                // Some systems may only use this number
                entry.Number = user.Telephone1;
            }
            // useSoft is cleared only when the softphone extension became the primary number, so
            // it is not listed again as an alternate.
            bool useSoft = true;
            // The primary number is taken in this order: DesksetExt, then SoftphoneExt, then
            // Extension, then Telephone1. For example, Extension "200" with DesksetExt "310" gives
            // Number "310".
            if (setting != null)
            {
                // Use desk extension if available
                if (String.IsNullOrEmpty( setting.DesksetExt ))
                {
                    // Otherwise use softphone extension if available
                    if (!String.IsNullOrEmpty( setting.SoftphoneExt ))
                    {
                        entry.Number = setting.SoftphoneExt;                       
                        useSoft = false;
                    }
                }
                else
                {
                    entry.Number = setting.DesksetExt;
                }
                if (!String.IsNullOrEmpty(entry.Number))
                {
                    // This is one server lookup per contact that has a setting and a number, so a
                    // load costs one call per such user.
                    entry.ExtensionName = xp.GetExtensionName( entry.Number );
                }
            }
            entry.City = user.City;
            entry.StateProvince = user.State;
            entry.Company = user.Company;
            entry.Department = user.Department;
            entry.Country = user.Country;
            entry.EMail = user.Email1;
            entry.Notes = user.Note;
            entry.PostalCode = user.ZipCode;
            AlternateNumber alt;
            string number;
            // In info-only mode the label list starts at Telephone2 (see loadDefaultTypes), so
            // positions are two lower and Telephone1 is not listed.
            int idx = m_infoOnly ? -2 : 0;
            // We now export Telephone1 as alt number so we can set to anything.  During
            // sync we leave the primary number alone and use the softphone number in
            // this case.  Originally, we always overwrote the primary with softphone #.
            if (setting != null)
            {
                if ( useSoft )
                {
                    // Deskset ext is not used
                    number = setting.SoftphoneExt;
                    alt = new AlternateNumber(defaultAlternates[idx], number);
                    entry.AlternateNumbers.Add(alt);
                    number = user.Telephone1;
                }
            }
            // idx advances whether or not an alternate was added, so position n of
            // defaultAlternates always labels the same field. With the six-label list, 0 to 5 are
            // Softphone, Telephone1, Telephone2, Telephone3, Mobile1 and Mobile2, the same order
            // as the switch in SyncContact.
            idx++;

              
            // Telephone1 is listed only when it differs from the primary number, ignoring case.
            // When Number came from Telephone1 it is not repeated, and two nulls compare equal.
            if (idx >= 0 && String.Compare(entry.Number, user.Telephone1, true) != 0)
            {
                number = user.Telephone1;
                if (!String.IsNullOrEmpty(user.Telephone1))
                {
                    number = ucHandler.GetDisplayableNumber(number);
                }
                alt = new AlternateNumber(defaultAlternates[idx], number);
                entry.AlternateNumbers.Add(alt);
            }
            idx++;

            // Telephone2, Telephone3, Mobile1 and Mobile2 are always added, even when empty, so
            // every entry carries these slots. Only non-empty numbers go through
            // GetDisplayableNumber.
            number = user.Telephone2;
            if (!String.IsNullOrEmpty(number))
            {
                number = ucHandler.GetDisplayableNumber(number);
            }
            alt = new AlternateNumber(defaultAlternates[idx], number);
            entry.AlternateNumbers.Add(alt);
            idx++;
            
            number = user.Telephone3;
            if (!String.IsNullOrEmpty(number))
            {
                number = ucHandler.GetDisplayableNumber(number);
            }
            alt = new AlternateNumber(defaultAlternates[idx], number);
            entry.AlternateNumbers.Add(alt);
            idx++;
            
            number = user.Mobile1;
            if (!String.IsNullOrEmpty(number))
            {
                number = ucHandler.GetDisplayableNumber(number);
            }
            alt = new AlternateNumber(defaultAlternates[idx], number);
            entry.AlternateNumbers.Add(alt);
            idx++;
            
            number = user.Mobile2;
            if (!String.IsNullOrEmpty(number))
            {
                number = ucHandler.GetDisplayableNumber(number);
            }
            alt = new AlternateNumber(defaultAlternates[idx], number);
            entry.AlternateNumbers.Add(alt);
            return entry;
        }
        /// <summary>
        /// Copy changes made to the ContactItem to a UcUserInfo object.
        /// </summary>
        ElriNia.UcUserInfo SyncContact( ContactItem contact)
        {
            ElriNia.UcUserInfo temp;
            ElriNia.UcUserInfo info = null;
            ElriNia.UcUserSetting settingInfo = null;
            // This is reset on every call, so UpdateEntry only sees a setting changed by this
            // sync. It is set again only when the softphone extension differs.
            m_changedSetting = null;
            int idx;
            for (idx = 0; idx < m_users.Count; idx++)
            {
                temp = m_users[idx];
                if (temp.Index.ToString() == contact.UniqueID)
                {

                    // info is the object held in m_users, so the assignments below change the
                    // cached user even if the server write later fails.
                    info = temp;
                    // The setting is taken by the user's Index, as on load, and only outside
                    // info-only mode. In info-only mode settingInfo stays null, and the remapped
                    // idx is always 2 to 5, so case 0 is never reached.
                    if (temp.Index < m_userSettings.Count && !m_infoOnly)
                    {
                        settingInfo = m_userSettings[temp.Index];
                    }
                    break;
                }
            }
            // When no user's Index matches UniqueID, null is returned and UpdateEntry skips the
            // server write and all notices.
            if (info != null)
            {
                // don't allow change of extension for MS Accelerator
                info.FirstName = contact.Name.First;
                info.LastName  = contact.Name.Last;
                info.City      = contact.City;
                info.State     = contact.StateProvince;
                info.Country   = contact.Country;
                info.ZipCode   = contact.PostalCode;
                info.Email1    = contact.EMail;
                info.Note      = contact.Notes;
                // Only alternates with a known type label are copied. Number, Company and
                // Department are never written back.
                foreach (AlternateNumber alt in contact.AlternateNumbers)
                {
                    // alt.Type is compared against the localized labels built in loadDefaultTypes.
                    // A type not in that list gives -1 and is skipped, so it never reaches the
                    // server.
                    idx = defaultAlternates.IndexOf( alt.Type );
                    if (idx >= 0)
                    {
                        if (m_infoOnly)
                        {
                            // In info-only mode defaultAlternates starts at Telephone2, so 2 is
                            // added to map back to DEF_TYPES positions: Telephone2 sits at 0 in
                            // that list and becomes case 2.
                            idx += 2;
                        }
                        switch( idx )
                        {
                            case 0:
                            {
                                // Setting m_changedSetting only on a real change keeps UpdateEntry
                                // from writing user settings when the softphone number is
                                // unchanged.
                                if (settingInfo.SoftphoneExt != alt.Number)
                                {
                                    settingInfo.SoftphoneExt = alt.Number;
                                    m_changedSetting = settingInfo;
                                }
                                break;
                            }
                            case 1:
                            {
                                info.Telephone1 = alt.Number;
                                break;
                            }
                            case 2:
                            {
                                info.Telephone2 = alt.Number;
                                break;
                            }
                            case 3:
                            {
                                info.Telephone3 = alt.Number;
                                break;
                            }
                            case 4:
                            {
                                info.Mobile1 = alt.Number;
                                break;
                            }
                            case 5:
                            {
                                info.Mobile2 = alt.Number;
                                break;
                            }
                            default:
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return info;
        }
        
    }
}
