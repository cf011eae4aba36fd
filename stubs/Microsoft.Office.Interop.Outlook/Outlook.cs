// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook): the objects of the
// Outlook object model that the add-in (037) uses. Outlook itself is a host program and is not
// rebuilt: an Application holds a namespace of folders with contacts and appointments in memory,
// explorers and inspectors, and Items.Find evaluates the "[Property] = \"value\"" filters the
// add-in passes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType { olMailItem = 0, olAppointmentItem = 1, olContactItem = 2, olTaskItem = 3 }
    public enum OlDefaultFolders { olFolderCalendar = 9, olFolderContacts = 10, olFolderInbox = 6 }
    public enum OlWindowState { olMaximized = 0, olMinimized = 1, olNormalWindow = 2 }
    public enum OlBusyStatus { olFree = 0, olTentative = 1, olBusy = 2, olOutOfOffice = 3 }

    public interface _Application
    {
        Explorers Explorers { get; }
        Inspectors Inspectors { get; }
        Explorer ActiveExplorer();
        Inspector ActiveInspector();
        NameSpace GetNamespace(string type);
    }

    public interface _Explorer
    {
        CommandBars CommandBars { get; }
    }

    /// <summary>An Outlook session: one MAPI namespace with its Contacts and Calendar folders.</summary>
    public class Application : _Application
    {
        private readonly NameSpace m_ns;

        public Application()
        {
            Explorers = new Explorers();
            Inspectors = new Inspectors();
            m_ns = new NameSpace(this);
        }

        public Explorers Explorers { get; private set; }
        public Inspectors Inspectors { get; private set; }
        /// <summary>
        /// The active explorer here is simply the last one added, not the window the user last
        /// focused as in Outlook; ActiveInspector below works the same way.
        /// </summary>
        public Explorer ActiveExplorer() { return Explorers.Count == 0 ? null : Explorers[Explorers.Count]; }
        public Inspector ActiveInspector() { return Inspectors.Count == 0 ? null : Inspectors[Inspectors.Count]; }
        public NameSpace GetNamespace(string type) { return m_ns; }
    }

    /// <summary>The creatable class of Application (054 OutlookMapper creates it).</summary>
    public class ApplicationClass : Application { }

    public class NameSpace
    {
        private readonly Application m_app;
        private readonly MAPIFolder m_contacts;
        private readonly MAPIFolder m_calendar;

        internal NameSpace(Application app)
        {
            m_app = app;
            Folders = new Folders(this, app);
            MAPIFolder store = Folders.Add("Personal Folders", OlItemType.olMailItem);
            m_contacts = store.Folders.Add("Contacts", OlItemType.olContactItem);
            m_calendar = store.Folders.Add("Calendar", OlItemType.olAppointmentItem);
        }

        public Folders Folders { get; private set; }

        /// <summary>
        /// Every value except olFolderCalendar, olFolderInbox included, gives the Contacts folder
        /// here, whereas Outlook returns the folder asked for.
        /// </summary>
        public MAPIFolder GetDefaultFolder(OlDefaultFolders folder)
        {
            return folder == OlDefaultFolders.olFolderCalendar ? m_calendar : m_contacts;
        }

        /// <summary>Outlook's folder picker; no user is there to pick, so it is cancelled.</summary>
        public MAPIFolder PickFolder() { return null; }

        /// <summary>Opens the session (054 OutlookMapper); the in-memory store needs no profile.</summary>
        public void Logon(object profile, object password, object showDialog, object newSession) { }
        public void Logoff() { }
    }

    public class Folders : IEnumerable
    {
        private readonly List<MAPIFolder> m_list = new List<MAPIFolder>();
        private readonly object m_parent;
        private readonly Application m_app;

        internal Folders(object parent, Application app) { m_parent = parent; m_app = app; }

        public int Count { get { return m_list.Count; } }
        public MAPIFolder this[object index] { get { return index is int ? m_list[(int)index - 1] : m_list.Find(f => f.Name == (string)index); } }
        public IEnumerator GetEnumerator() { return m_list.GetEnumerator(); }

        public MAPIFolder Add(string name, object type)
        {
            MAPIFolder f = new MAPIFolder(name, type is OlItemType ? (OlItemType)type : OlItemType.olMailItem, m_parent, m_app);
            m_list.Add(f);
            return f;
        }
    }

    public class MAPIFolder
    {
        internal MAPIFolder(string name, OlItemType type, object parent, Application app)
        {
            Name = name;
            DefaultItemType = type;
            Parent = parent;
            Application = app;
            EntryID = Guid.NewGuid().ToString("N");
            Folders = new Folders(this, app);
            Items = new Items(this);
        }

        public string Name { get; set; }
        public string EntryID { get; private set; }
        public OlItemType DefaultItemType { get; private set; }
        public object Parent { get; private set; }
        public Application Application { get; private set; }
        public Folders Folders { get; private set; }
        public Items Items { get; private set; }
    }

    public class Items : IEnumerable
    {
        private readonly List<object> m_list = new List<object>();
        private static readonly Regex s_filter = new Regex("^\\s*\\[(\\w+)\\]\\s*=\\s*\"(.*)\"\\s*$");

        internal Items(MAPIFolder folder) { Parent = folder; }

        public MAPIFolder Parent { get; private set; }
        public int Count { get { return m_list.Count; } }
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public object this[object index] { get { return m_list[Convert.ToInt32(index) - 1]; } }
        public object Item(object index) { return this[index]; }
        public IEnumerator GetEnumerator() { return new List<object>(m_list).GetEnumerator(); }

        /// <summary>Creates an item of the folder's kind, held by the folder once it is saved.</summary>
        public object Add(object type)
        {
            // Any type other than olAppointmentItem, olMailItem and olTaskItem included, makes a
            // ContactItem here, where Outlook creates an item of the requested kind.
            OlItemType t = type is OlItemType ? (OlItemType)type : Parent.DefaultItemType;
            OutlookItem item = t == OlItemType.olAppointmentItem ? (OutlookItem)new AppointmentItem() : new ContactItem();
            item.Attach(Parent);
            return item;
        }

        internal void Keep(object item) { if (!m_list.Contains(item)) m_list.Add(item); }
        internal void Drop(object item) { m_list.Remove(item); }

        /// <summary>The first item whose property equals the value of a "[Property] = \"value\"" filter, or null.</summary>
        public object Find(string filter)
        {
            // Only a single equality with a double-quoted value is understood; And/Or, other
            // operators and single-quoted values throw ArgumentException here, though Outlook's
            // filter syntax accepts them.
            Match m = s_filter.Match(filter);
            if (!m.Success)
                throw new ArgumentException("Cannot parse condition: " + filter);
            foreach (object item in m_list)
            {
                PropertyInfo p = item.GetType().GetProperty(m.Groups[1].Value);
                if (p == null)
                    throw new ArgumentException("Unknown property: " + m.Groups[1].Value);
                object v = p.GetValue(item, null);
                if (v != null && string.Equals(v.ToString(), m.Groups[2].Value, StringComparison.OrdinalIgnoreCase))
                    return item;
            }
            return null;
        }
    }

    /// <summary>What contacts and appointments share: their folder, Save, Delete and Display.</summary>
    public abstract class OutlookItem
    {
        private MAPIFolder m_folder;

        internal void Attach(MAPIFolder folder) { m_folder = folder; }

        public string EntryID { get; private set; }
        public string UniqueID { get { return EntryID; } }
        public object Parent { get { return m_folder; } }
        public Application Application { get { return m_folder == null ? null : m_folder.Application; } }
        public bool Saved { get; private set; }

        public void Save()
        {
            if (EntryID == null) EntryID = Guid.NewGuid().ToString("N");
            if (m_folder != null) m_folder.Items.Keep(this);
            Saved = true;
        }

        /// <summary>
        /// Deleting only takes the item out of its folder's list here; Outlook moves it to the
        /// Deleted Items folder.
        /// </summary>
        public void Delete()
        {
            if (m_folder != null) m_folder.Items.Drop(this);
        }

        /// <summary>Opens the item in a new inspector, which becomes the active one.</summary>
        public void Display(object modal)
        {
            // The modal argument is ignored and nothing blocks; a new Inspector is only appended,
            // which also makes it the one ActiveInspector returns.
            if (Application != null) Application.Inspectors.Add(this);
        }

        /// <summary>
        /// Close does nothing here, so it neither saves according to saveMode nor removes the
        /// item's inspector from Inspectors, as Outlook's Close does.
        /// </summary>
        public void Close(object saveMode) { }
    }

    public class ContactItem : OutlookItem
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CompanyName { get; set; }
        public string FileAs { get; set; }
        /// <summary>
        /// The setter splits at the first space only, so a three-word name "A B C" gives FirstName
        /// "A" and LastName "B C"; Outlook parses a full name into first, middle and last names and
        /// a suffix.
        /// </summary>
        public string FullName { get { return ((FirstName ?? "") + " " + (LastName ?? "")).Trim(); } set { string[] p = (value ?? "").Split(new[] { ' ' }, 2); FirstName = p[0]; LastName = p.Length > 1 ? p[1] : null; } }
        public string FullNameAndCompany { get { return string.IsNullOrEmpty(CompanyName) ? FullName : FullName + "\r\n" + CompanyName; } }
        public string BusinessTelephoneNumber { get; set; }
        public string Business2TelephoneNumber { get; set; }
        public string PrimaryTelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string Home2TelephoneNumber { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string CarTelephoneNumber { get; set; }
        public string OtherTelephoneNumber { get; set; }
        public string AssistantTelephoneNumber { get; set; }
        public string AssistantName { get; set; }
        public string ManagerName { get; set; }
        public string BusinessAddressStreet { get; set; }
        public string BusinessAddressCity { get; set; }
        public string BusinessAddressState { get; set; }
        public string BusinessAddressPostalCode { get; set; }
        public string BusinessAddressCountry { get; set; }
        public string HomeAddressStreet { get; set; }
        public string HomeAddressCity { get; set; }
        public string HomeAddressState { get; set; }
        public string HomeAddressPostalCode { get; set; }
        public string HomeAddressCountry { get; set; }
        public string Body { get; set; }
    }

    public class AppointmentItem : OutlookItem
    {
        public string Subject { get; set; }
        public string Location { get; set; }
        public string Body { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public bool AllDayEvent { get; set; }
        public OlBusyStatus BusyStatus { get; set; }
    }

    public class Selection : IEnumerable
    {
        private readonly List<object> m_list = new List<object>();
        public int Count { get { return m_list.Count; } }
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public object this[object index] { get { return m_list[Convert.ToInt32(index) - 1]; } }
        public object Item(object index) { return this[index]; }
        public IEnumerator GetEnumerator() { return m_list.GetEnumerator(); }
        public void Add(object item) { m_list.Add(item); }
        public void Clear() { m_list.Clear(); }
    }

    /// <summary>An Outlook main window showing one folder, with its selection and command bars.</summary>
    public class Explorer : _Explorer
    {
        internal Explorer(MAPIFolder folder)
        {
            CurrentFolder = folder;
            Selection = new Selection();
            CommandBars = new CommandBars();
            CommandBars.Add("Standard");
            CommandBars.Add("Tools");
            CommandBars.Add("Context Menu");
        }

        public MAPIFolder CurrentFolder { get; set; }
        public Selection Selection { get; private set; }
        public CommandBars CommandBars { get; private set; }
        public string Caption { get { return CurrentFolder == null ? "Outlook" : CurrentFolder.Name; } }
        public int Left { get; set; }
        public int Top { get; set; }
        public OlWindowState WindowState { get; set; } = OlWindowState.olNormalWindow;
        public void Activate() { if (WindowState == OlWindowState.olMinimized) WindowState = OlWindowState.olNormalWindow; }
    }

    public class Explorers : IEnumerable
    {
        private readonly List<Explorer> m_list = new List<Explorer>();
        public int Count { get { return m_list.Count; } }
        public Explorer this[object index] { get { return m_list[Convert.ToInt32(index) - 1]; } }
        public IEnumerator GetEnumerator() { return m_list.GetEnumerator(); }
        public Explorer Add(object folder, object displayMode) { Explorer e = new Explorer(folder as MAPIFolder); m_list.Add(e); return e; }
        public void Remove(Explorer e) { m_list.Remove(e); }
    }

    /// <summary>An Outlook window showing one item.</summary>
    public class Inspector
    {
        internal Inspector(object item)
        {
            CurrentItem = item;
            CommandBars = new CommandBars();
            CommandBars.Add("Standard");
        }

        public object CurrentItem { get; private set; }
        public CommandBars CommandBars { get; private set; }
        public string Caption { get { ContactItem c = CurrentItem as ContactItem; AppointmentItem a = CurrentItem as AppointmentItem; return c != null ? c.FullName : a != null ? a.Subject : ""; } }
        public OlWindowState WindowState { get; set; } = OlWindowState.olNormalWindow;
        public void Activate() { }
    }

    public class Inspectors : IEnumerable
    {
        private readonly List<Inspector> m_list = new List<Inspector>();
        public int Count { get { return m_list.Count; } }
        public Inspector this[object index] { get { return m_list[Convert.ToInt32(index) - 1]; } }
        public IEnumerator GetEnumerator() { return m_list.GetEnumerator(); }
        public Inspector Add(object item) { Inspector i = new Inspector(item); m_list.Add(i); return i; }
        public void Remove(Inspector i) { m_list.Remove(i); }
    }
}
