using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using TorvoTix.UdpEvent;

namespace TorvoTix.Directory
{
	//
	// ContactList
	// 
   [Serializable]
   public class ContactList : ICollection
	{
		//-------------------------------
		// Constructor
		public ContactList()
		{
			// Each single ArrayList call is locked, but the loops in this class span many calls.
			// The searches swallow exceptions, so a concurrent change can end a search with null.
			m_list = ArrayList.Synchronized(new ArrayList());
		}

    //-------------------------------
    // Clear
    // Empty the contents of the list
    public void Clear()
    {
      m_list.Clear();
    }

		//-------------------------------
		// Sort
		// Arrange the collection according 
    // to the full name of the contact
		public ContactList Sort()
		{
			// The key is name plus " " plus UniqueID, so two contacts with the same name do not
			// collide, since SortedList.Add throws on duplicate keys. Equal names end up ordered
			// by id.
			SortedList names = CollectionsUtil.CreateCaseInsensitiveSortedList();

			foreach( ContactItem entry in m_list )
			{
				names.Add( entry.Name + " " + entry.UniqueID as object, entry );
			}

			// Re-create the list
			ContactList list = new ContactList();

			// This builds a new list that shares the same ContactItem objects; this list is left
			// in its original order.
			for( int j=0; j<names.Count; j++ )
			{
				list.Add( (ContactItem)names.GetByIndex(j) );
			}

			return list;
		}

    //------------------------------
    // Department Rename
    //
    // Parameters:
    //  original : the department name to replace
    //  name :    the new department name
    //
    public void DepartmentRename(string original, string name)
    {
      // The match is case-sensitive. A null original throws on every entry and each throw is
      // swallowed, so nothing changes.
      foreach (ContactItem entry in m_list)
      {
        try
        {
          if (original.Equals(entry.Department))
          {
            entry.Department = name;
          }
        }
        catch
        {
        }
      }
    }

    //------------------------------
    // Department Remove
    //
    // Parameters:
    //  name : the department name to remove
    //
    public void DepartmentRemove(string name)
    {
      // Matching entries get an empty department, not null.
      foreach (ContactItem entry in m_list)
      {
        try
        {
          if (name.Equals(entry.Department))
          {
            entry.Department = string.Empty;
          }
        }
        catch
        {
        }
      }
    }

    //------------------------------
    // Company Rename
    //
    // Parameters:
    //  original : the Company name to replace
    //  name :    the new Company name
    //
    public void CompanyRename(string original, string name)
    {
      foreach (ContactItem entry in m_list)
      {
        try
        {
          if (original.Equals(entry.Company))
          {
            entry.Company = name;
          }
        }
        catch
        {
        }
      }
    }

    //------------------------------
    // Company Remove
    //
    // Parameters:
    //  name : the Company name to remove
    //
    public void CompanyRemove(string name)
    {
      foreach (ContactItem entry in m_list)
      {
        try
        {
          if (name.Equals(entry.Company))
          {
            entry.Company = string.Empty;
          }
        }
        catch
        {
        }
      }
    }

		//-------------------------------
		// Add
		// Add an entry at the end of the collection
    //
    // Parameters:
    //  entry : the contact to add
    //
		public void Add( ContactItem entry )
		{
      // On a duplicate id the caller's object is given a new GUID before it is stored. Insert and
      // the indexer setter do not perform this check.
      ContactItem contactItem = FindById(entry.UniqueID);
      if (contactItem != null)
      {
        // ID conflict, generate a new one
        entry.UniqueID = Guid.NewGuid().ToString();
      }

			m_list.Add( entry );
		}

    //------------------------------
    // RemoveAt
    // Removes an entry from the collection
    //
    // Parameters:
    //  index : index into the location to delete from the collection
    //
    public void RemoveAt(int index)
    {
      if( index >= Count || index < 0 )
      {
        throw new IndexOutOfRangeException("The supplied index is out of range");
      }

      m_list.RemoveAt(index);
    }

    //-----------------------------------
    // Remove
    // Remove the entry from the collection
    // Args: entry : the entry to remove
    public void Remove(ContactItem entry)
    {
      try
      {
        // ContactItem does not override Equals, so this removes by reference. A different object
        // with the same id is not removed.
        m_list.Remove(entry);
      }
      catch
      {
      }
    }

    /// <summary>
    /// The id is matched ignoring case, as in FindById.
    /// </summary>
    public void Remove(string id)
    {
      ContactItem entry = null;

      entry = FindById(id);
      if (entry != null)
      {
        Remove(entry);
      }

    }

    //------------------------------
    // Indexer
    // A list indexer, not the accessor for a single entry
    //
    public ContactItem this[ int index ]
    {
      get
      {
        if( index >= Count || index < 0 )
        {
          throw new IndexOutOfRangeException("The supplied index is out of range");
        }

        return (ContactItem) m_list[index];
      }
      set 
      {
        if( index >= Count || index < 0 )
        {
          throw new IndexOutOfRangeException("The supplied index is out of range");
        }

        // Add replacement
        m_list[index] = value;
      }
    }

    //------------------------------
    // A list manipulator, 
    // Insert an entry in to the collection at position index.
    //
    // Parameters:
    //  index	Index of the element before which to insert.
    //         This index is zero-based.
    //  entry	The Object to insert.
   
    public void Insert(int index, ContactItem entry)
    {
      m_list.Insert(index, entry);
    }

    //will throw an exception if the target array is multidimensional
    public void CopyTo( Array array, int index )
    {
      // Any array whose element type can hold a ContactItem is accepted. Any other
      // array makes the copy throw.
      m_list.CopyTo( array, index );
    }

    //------------------------------
    // IndexOf 
    //
    // Parameters:
    //  entry	The Object to locate.
    // 
    // Returns:
    //  The zero-based index of the first occurrence of 
    //  value within the range of elements in 
    //  the collection that starts at index 
    //  and contains count number of elements, 
    //  if found; otherwise, -1.

    public int IndexOf(ContactItem entry)
    {
      // The match is by UniqueID, ignoring case, so a distinct object with the same id is found.
      return IndexOf( entry.UniqueID);
    }
    public int IndexOf(string id)
    {
      ContactItem entry = null;
      for( int i=0; i<m_list.Count; i++ )
      {
        entry = (ContactItem)m_list[i];
        if (String.Compare(id, entry.UniqueID, true) == 0)
        {
          return i;
        }
      }
      return -1; // not found
    }



    //-------------------------
    // Count
    // Property accessor for the number of entries in the collection
    public int Count
    {
      get { return m_list.Count; }
    }

    #region Searching

		//-------------------------------
		// Find 
		// Returns the entry if the name is found in the directory. First match only.
    //
    // Parameters:
    //  name	: the full name to seacrch for
    //
    // Returns:
    //  the ContactItem entry found
    //
		public ContactItem Find( string name)
		{
			ContactItem entry = null;
      try
      {
        for (int i = 0; i < m_list.Count; i++)
        {
          entry = (ContactItem)m_list[i];
          // A null name on any entry throws, which ends the search with null even if a later entry
          // would match.
          if (String.Compare(name, entry.Name.ToString(), true) == 0)
          {
            return entry;
          }
        }
      }
      catch
      {
      }
      return null;
    }

    //-------------------------------
    // FindById 
    // Returns the entry if the id is found in the directory. First match only.
    //
    // Parameters:
    //  id	: the unique id to search for
    //
    // Returns:
    //  the ContactItem entry found, or null
    //
		public ContactItem FindById( string id)
		{
			ContactItem entry = null;
      try
      {
        for( int i=0; i<m_list.Count; i++ )
        {
          ContactItem item = (ContactItem)m_list[i];
          // Ids are compared ignoring case.
          if( String.Compare(id, item.UniqueID, true) == 0 )
          {
            entry = item;
            break;
          }
        }
      }
			catch
			{
			}
			return entry;
    }

    //----------------------------
    // FindByPhone
    // Return the first matching entry with phone number
    //
    // Parameters: 
    //	phone	The phone number to match
    //
    // Returns:
    //	ContactItem with phone match
    //
    public ContactItem FindByPhone(string phone)
    {
      ContactItem entry = null;
      try
      {
        for (int i = 0; i < m_list.Count; i++)
        {
          entry = (ContactItem)m_list[i];
          // This compares the raw Number text, not Digits, so "555-1234" does not find "5551234".
          // SearchAllPhoneNumbers normalises both sides.
          if (String.Compare(phone, entry.Number, true) == 0)
          {
            return entry;
          }
        }
      }
      catch
      {
      }
      return null;
    }

    //----------------------------
    // FindAllByPhone
    // Return any matching entries with phone number
    //
    // Parameters: 
    //	phone	The phone number to match
    //
    // Returns:
    //	ContactItem's with matching phones
    //
    public ContactItem[] FindAllByPhone(string phone)
    {
      List<ContactItem> entryList = new List<ContactItem>();
      try
      {
        ContactItem entry = null;
        for (int i = 0; i < m_list.Count; i++)
        {
          entry = (ContactItem)m_list[i];
          // An empty result comes back as a zero-length array, never null.
          if (String.Compare(phone, entry.Number, true) == 0)
          {
            entryList.Add(entry);
          }
        }
      }
      catch
      {
      }
      return entryList.ToArray();
    }

    //--------------------------
    // SearchAllPhoneNumbers
    // Search the directory using any of the Phone numbers of the Entry
    //
    // Parameters: 
    //	phone	The phone number to attempt match
    //
    // Returns:
    //	ContactItem with a match
    //
    public ContactItem SearchAllPhoneNumbers(string phone)
    {
      ContactItem entry = null;
      // phone must not be null, because it is read here outside the try. The filter matches
      // ContactItem.GetDigits.
      string digits = phone;

      // Tiny optimization, use the actual number for comparisons
      StringBuilder sb = new StringBuilder(phone.Length);

      for (int i = 0; i < phone.Length; i++)
      {
        if (Char.IsDigit(phone[i]))
        {
          sb.Append(phone[i]);
        }
        else if (phone[i] == '#')
        {
          sb.Append(phone[i]);
        }
        else if (phone[i] == '*')
        {
          sb.Append(phone[i]);
        }
        digits = sb.ToString();
      }

      try
      {
        for( int i=0; i<m_list.Count; i++ )
        {
          entry = (ContactItem)m_list[i];
          // Each entry's primary number is checked before its alternates. The first entry in list
          // order that matches wins.
          if( String.Compare(digits, entry.Digits, true) == 0 )
          {
            return entry;
          }

          foreach (AlternateNumber altItem in entry.AlternateNumbers)
          {
            if (String.Compare(digits, altItem.Digits, true) == 0)
            {
              // We found a match that is not the primary number
              return entry;
            }
          }
        }
      }
      catch
      {
      }
      return null;
    }

    #endregion

    //-------------------------
    // SyncRoot
    //
		public object SyncRoot
		{
			get { return this; }
		}
		
		//-------------------------
		//
		public bool IsSynchronized
		{
			get { return false; }
		}

		//-------------------------
		//
		public System.Collections.IEnumerator GetEnumerator()
		{
			// The enumerator runs over the live list, so adding or removing during a foreach
			// throws. The rename and remove loops above only change fields.
			return m_list.GetEnumerator();
		}

		//---------------------------
		// ToString
		// Override for debug purposes
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			for( int i=0; i<m_list.Count; i++ )
			{
				ContactItem entry = this[i];
				sb.Append( entry.ToString() );
				sb.Append( "\n" );
			}

			return sb.ToString();
		}

    #region Member variables
    //-----------------------------------
    // List of contacts

    protected ArrayList m_list;

    #endregion

  }

        //
        // Organizations
        //
  [Serializable]
  public class Organization
  {
    //-------------------------------
    // Constructor
    public Organization()
    {
      m_name = string.Empty;
      // A new group has a null description, unlike the empty name.
      m_desc = null;
      m_members = new StringCollection();
      m_id = Guid.NewGuid().ToString();
    }

    //-------------------------
    // Properties
    // Name
    public string Name
    {
      get { return m_name; }
      set { m_name = value; }
    }

    public string UniqueID
    {
      get { return m_id; }
      set { m_id = value; }
    }
    //-------------------------
    // Description 
    public string Description
    {
      get { return m_desc; }
      set { m_desc = value; }
    }

    public StringCollection MemberKeys
    {
      get { return m_members; }
    }

    //-------------------------
    // AddMember
    public void AddMember(ContactItem entry)
    {
      // Duplicates are ignored. StringCollection.Contains is case-sensitive, while ContactList id
      // lookups ignore case.
      if (!m_members.Contains(entry.UniqueID))
      {
        m_members.Add(entry.UniqueID);
      }

    }

    //-------------------------
    // RemoveMember
    public void RemoveMember(ContactItem entry)
    {
      if (m_members.Contains(entry.UniqueID))
      {
        m_members.Remove(entry.UniqueID);
      }

    }


    public override string ToString()
    {
      return m_name;
    }

    #region Member Variables

    private string m_name;
    private string m_id;
    private string m_desc;
    private StringCollection m_members;

    #endregion
  }

	//
	// OrgList
	// 
  [Serializable]
  public class OrgList : ICollection
	{
		//-------------------------------
		// Constructor
		public OrgList()
		{
			m_list = ArrayList.Synchronized(new ArrayList());
		}

    //-------------------------------
    // Clear
    // Empty the contents of the list
    public void Clear()
    {
      m_list.Clear();
    }

		//-------------------------------
		// Add
		// Add an entry at the end of the collection
		public void Add( Organization org )
		{
			// There is no id-conflict check here, unlike ContactList.Add.
			m_list.Add( org );
		}

    //-----------------------------------
    // RemoveAt
    // Removes the entry at the supplied index from the collection.
    //
    // Parameters:
    //
    //  index	The index of the element to remove.
    //
    public void RemoveAt(int index)
    {
      if( index >= Count || index < 0 )
      {
        throw new IndexOutOfRangeException("The supplied index is out of range");
      }

			m_list.RemoveAt(index);
    }

    //-----------------------------------
    // Remove
    // Remove the entry from the collection
    // Args: entry : the entry to remove
    public void Remove(Organization org)
    {
      try
      {
        m_list.Remove(org);
      }
      catch
      {
      }
    }

    //------------------------------
    // Index accessor
    // Read only
    public Organization this[ int index ]
    {
      get
      {
        if( index >= Count || index < 0 )
        {
          throw new IndexOutOfRangeException("The supplied index is out of range");
        }

        return (Organization) m_list[index];
      }
    }

    //------------------------------
    // Insert
    // Insert an entry in to the collection at position index.
    //
    // Parameters:
    //  index	Index of the element before which to insert.
    //         This index is zero-based.
    //  entry	The Object to insert.
   
    public void Insert(int index, Organization org)
    {
      m_list.Insert(index, org);
    }

    //------------------------------
    // CopyTo
    //
    // Parameters:
    //  array	Destination array
    //  index	Index
    //
    public void CopyTo( Array array, int index )
    {
      m_list.CopyTo( array, index );
    }

    //------------------------------
    // IndexOf 
    //
    // Parameters:
    //  entry	The Object to locate.
    // Returns:
    //  The zero-based index of the first occurrence of 
    //  value within the range of elements in 
    //  the collection that starts at index 
    //  and contains count number of elements, 
    //  if found; otherwise, -1.
    public int IndexOf(Organization org)
    {
      // This matches by reference, unlike ContactList.IndexOf, which matches by id.
      return m_list.IndexOf(org);
    }


    //-------------------------
    // Count
    // Property accessor for the number of entries in the collection
    public int Count
    {
      get { return m_list.Count; }
    }

		//-------------------------
		//
    public Organization Find(string name)
    {
      Organization org = null;
      for (int i = 0; i < m_list.Count; i++)
      {
        org = (Organization)m_list[i];
        // Names are compared ignoring case, and the first match wins.
        if (String.Compare(name, org.Name, true) == 0)
        {
          return org;
        }
      }

      return null;
    }

    public Organization FindByID(string id)
    {
      Organization org = null;
      for (int i = 0; i < m_list.Count; i++)
      {
        org = (Organization)m_list[i];
        if (String.Compare(id, org.UniqueID, true) == 0)
        {
          return org;
        }
      }

      return null;
    }

		//------------------------
		//
		public object SyncRoot
		{
			get { return this; }
		}
		
		//-------------------------
		//
		public bool IsSynchronized
		{
			get { return false; }
		}

		//-------------------------
		//
		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}

		//---------------------------
		// ToString
		// Override for debug purposes
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			for( int i=0; i<m_list.Count; i++ )
			{
				Organization org = this[i];
				sb.Append( org.ToString() );
				sb.Append( "\n" );
			}

			return sb.ToString();
		}

    #region Member variables
    //-----------------------------------
    // List

    protected ArrayList m_list;
    #endregion
  }

  //
  // Event handling
  //
  [Serializable]
  public class DirEventArgs
  {
    public object Sender;
    public DirEventType EventType;
    public object Data;

    public DirEventArgs(object sender, DirEventType eType, object args)
    {
      Sender = sender;
      EventType = eType;
      Data = args;
    }
  }

  public class DirEventDispatch
  {
    /// <summary>
    /// There is one shared worker thread for all senders. It is created on the first Initialize, or
    /// again after the last Release.
    /// </summary>
    public static void Initialize(object sender)
    {
      if (evtDispatch == null)
      {
        evtSignal = new System.Threading.AutoResetEvent(false);
        evtDispatch = new System.Threading.Thread(new System.Threading.ThreadStart(EventProc));
        evtDispatch.IsBackground = true;
        evtDispatch.Start();
      }

      // A sender is counted once. Repeated Initialize calls from the same sender do not raise
      // refCount.
      if (senders.IndexOf(sender) < 0)
      {
        senders.Add(sender);
        refCount++;
      }
    }

    public static void Release(object sender)
    {
      if (senders.IndexOf(sender) >= 0)
      {
        senders.Remove(sender);
        refCount--;
        // The worker stops only when the last registered sender is released. Events still queued
        // stay in evtList and are delivered once a thread is started again.
        if (senders.Count == 0)
        {
          evtDispatch.Abort();
          evtDispatch = null;
        }
      }
    }

    internal static void QueueEvent(DirEventArgs args)
    {
      // Queuing with no worker running registers this event's sender and starts the thread.
      if (evtDispatch == null)
      {
        Initialize(args.Sender);
      }

      // The event is added before the signal is set, so the woken worker finds it.
      evtList.Add(args);
      evtSignal.Set();

      // maxEvents is the highest queue length seen.
      if (evtList.Count > maxEvents)
      {
        maxEvents = evtList.Count;
      }
    }

    private static void EventProc()
    {
      while (true)
      {
        try
        {
          // Several Set calls before a wake collapse into one signal. The inner loop drains the
          // whole list, so no event is skipped.
          evtSignal.WaitOne();

          while (evtList.Count > 0)
          {
            // Events are taken from the front, first in first out, by this single consumer.
            DirEventArgs args = (DirEventArgs)evtList[ 0 ];
            evtList.RemoveAt(0);

            if (Async)
            {
              int workerThreads, completionPortThreads;
              ThreadPool.GetAvailableThreads(out workerThreads, out completionPortThreads);
              // With two or fewer free pool workers the event is dispatched on this thread.
              // Delivery order is only guaranteed when Async is false.
              if (workerThreads > 2)
              {
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(DispatchEvent), (Object)args);
              }
              else
              {
                DispatchEvent(args);
              }
            }
            else
            {
              DispatchEvent(args);
            }

          }
        }
        catch (System.Threading.ThreadAbortException ta)
        {
          Console.WriteLine(ta.ToString());
          break;
        }
        catch (Exception e)
        {
          Console.WriteLine("DirListener Event Error: " + e.Message);
        }
      }
    }

    internal static void DispatchEvent(Object state)
    {
      // Sender must be a DirEventHandler. Any other object makes the cast throw, which is logged,
      // and unknown event types are ignored.
      DirEventArgs args = (DirEventArgs)state;

      try
      {
        object sender = args.Sender;

        switch (args.EventType)
        {
          case DirEventType.Add:
            ((DirEventHandler)sender).FireEntryAdded(args.Data);
            break;
          case DirEventType.Update:
            ((DirEventHandler)sender).FireEntryChanged(args.Data);
            break;
          case DirEventType.Remove:
            ((DirEventHandler)sender).FireEntryRemoved(args.Data);
            break;
          case DirEventType.OrgAdd:
            ((DirEventHandler)sender).FireOrgAdded(args.Data);
            break;
          case DirEventType.OrgUpdate:
            ((DirEventHandler)sender).FireOrgChanged(args.Data);
            break;
          case DirEventType.OrgRemove:
            ((DirEventHandler)sender).FireOrgRemoved(args.Data);
            break;
          case DirEventType.Merge:
            ((DirEventHandler)sender).FireMerged(args.Data);
            break;
          default:
            break;
        }
      }
      catch (Exception e)
      {
        Console.WriteLine("DirListener Event Error: " + e.Message);
      }
    }

    internal static System.Threading.Thread evtDispatch = null;
    internal static System.Threading.AutoResetEvent evtSignal = null;
    internal static System.Collections.ArrayList evtList = ArrayList.Synchronized(new ArrayList());
    internal static int maxEvents = 0;
    internal static int refCount = 0;
    internal static ArrayList senders = ArrayList.Synchronized(new ArrayList());
    public static bool Async = false;

  }
}
