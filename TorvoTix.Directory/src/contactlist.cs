using System;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace TorvoTix.Directory
{
	/// <summary>
	/// Summary description for ContactList.
	/// </summary>
	[Serializable]
	public class ContactList : ICollection
	{
		/// <summary>
		/// The synchronized wrapper locks each single ArrayList call. Multi-step work is not
		/// covered by that lock, such as the find-then-add in Add or the foreach loops below.
		/// </summary>
		protected ArrayList m_list;

		public ContactList()
		{
			m_list = ArrayList.Synchronized(new ArrayList());
		}

		/// <summary>
		/// Removes all elements from the contact list
		/// </summary>
		public void Clear()
		{
			m_list.Clear();
		}

		/// <summary>
		/// Sorts the contact list and returns a new sorted list.
		/// The original contact list is unaffected
		/// </summary>
		/// 
		/// <returns>the sorted list</returns>
		public ContactList Sort()
		{
			// The key is the name rendered in the current FullName.DisplayMode, then a space, then
			// the id. The id keeps two contacts with the same name from colliding, because
			// SortedList.Add throws on a duplicate key, and keys are compared ignoring case.
			SortedList		list = CollectionsUtil.CreateCaseInsensitiveSortedList();

			// Create a new sorted copy
			foreach (ContactItem item in m_list)
				list.Add(item.Name + " " + item.UniqueID, item);

			ContactList newList = new ContactList();
			for (int i=0; i < list.Count; ++i)
			{
				// The new list holds the same ContactItem objects, not copies, so later edits to
				// an item show in both lists.
				newList.Add((ContactItem)list.GetByIndex(i));
			}
			return newList;
		}
		
		/// <summary>
		/// Renames all occurences of the specified department to new name.
		/// </summary>
		/// 
		/// <param name="original">The name of the original department</param>
		/// <param name="name">The new name of the department</param>
		public void DepartmentRename(string original, string name)
		{
			foreach (ContactItem item in m_list)
			{
				try
				{
					// The match is exact and case-sensitive. A null original throws on every item
					// and the empty catch absorbs it, so nothing is renamed.
					if (original.Equals(item.Department))
					{
						item.Department = name;
					}
				}
				catch	
				{ }
			}
		}

		/// <summary>
		/// Removes all occurences of the named department
		/// </summary>
		/// 
		/// <param name="name">The name of the department to remove</param>
		public void DepartmentRemove(string name)
		{
			foreach (ContactItem item in m_list)
			{
				try
				{
					if (name.Equals(item.Department))
					{
						// Cleared to String.Empty, the same default a new contact gets.
						item.Department = String.Empty;
					}
				}
				catch	
				{ }
			}
		}

		/// <summary>
		/// Renames all occurences of the specified company to new name.
		/// </summary>
		/// 
		/// <param name="original">The name of the original company</param>
		/// <param name="name">The new name of the company</param>
		public void CompanyRename(string original, string name)
		{
			foreach (ContactItem item in m_list)
			{
				try
				{
					if (original.Equals(item.Company))
					{
						item.Company = name;
					}
				}
				catch	
				{ }
			}
		}

		/// <summary>
		/// Removes all occurences of the named company
		/// </summary>
		/// 
		/// <param name="name">The name of the company to remove</param>
		public void CompanyRemove(string name)
		{
			foreach (ContactItem item in m_list)
			{
				try
				{
					if (name.Equals(item.Company))
					{
						item.Company = String.Empty;
					}
				}
				catch	
				{ }
			}
		}

		/// <summary>
		/// Adds a new entry to the list
		/// </summary>
		/// 
		/// <param name="entry"></param>
		public void Add(ContactItem entry)
		{
			// Ids are compared ignoring case. On a clash the incoming entry gets a new GUID, so a
			// caller holding its old id, or an Organization listing that id, no longer matches it.
			ContactItem item = FindById(entry.UniqueID);
			if (item != null)
			{
				entry.UniqueID = Guid.NewGuid().ToString();
			}
			m_list.Add(entry);
		}


		/// <summary>
		/// Removes the contact item at the specified index
		/// </summary>
		/// 
		/// <param name="index">The zero based index of the item to remove</param>
		public void RemoveAt(int index)
		{
			if (index >= Count || index < 0)
			{
				throw new IndexOutOfRangeException("The supplied index is out of range");
			}
			m_list.RemoveAt(index);
		}

		/// <summary>
		/// Removes the specified contact item
		/// </summary>
		/// 
		/// <param name="entry">The contact entry to remove</param>
		public void Remove(ContactItem entry)
		{
			try
			{
				// ArrayList.Remove removes only the first element that Equals the entry.
				m_list.Remove(entry);
			}
			catch
			{}
		}

		/// <summary>
		/// Removes the specified contact item
		/// </summary>
		/// 
		/// <param name="id">The unique id of the contact entry to remove</param>
		public void Remove(string id)
		{
			ContactItem item = null;

			item = FindById(id);
			if (item != null)
			{
				Remove(item);
			}
		}

		public ContactItem this[int index]
		{
			get 
			{
				if (index >= Count || index < 0)
				{
					throw new IndexOutOfRangeException("The supplied index is out of range");
				}
				return ((ContactItem)m_list[index]);
			}
			set 
			{
				if (index >= Count || index < 0)
				{
					throw new IndexOutOfRangeException("The supplied index is out of range");
				}
				m_list[index] = value;
			}
		}


		/// <summary>
		/// Inserts a <c>ContactEntry</c> instance at the specified 
		/// position.
		/// </summary>
		/// 
		/// <param name="index">The index at which to insert the instance</param>
		/// <param name="entry">The <c>ContactEntry</c> instance that
		/// will be stored in the list</param>
		public void Insert(int index, ContactItem entry)
		{
			// Unlike Add, no duplicate-id check is made here.
			m_list.Insert(index, entry);
		}

		public void CopyTo(Array array, int index)
		{
			// The array may be of any type that can hold ContactItem, such as object[] or ContactItem[].
			m_list.CopyTo(array, index);
		}

		
		/// <summary>
		/// Gets the index of the specified entry
		/// </summary>
		/// 
		/// <param name="entry"></param>
		/// 
		/// <returns></returns>
		public int IndexOf(ContactItem entry)
		{
			// The match is by id, not by reference, so a different object with the same id reports
			// that item's position.
			return IndexOf(entry.UniqueID);
		}


		/// <summary>
		/// Gets the index of the entry with the supplied UUID
		/// or -1 if no entries was found.
		/// </summary>
		/// 
		/// <param name="id"></param>
		/// 
		/// <returns></returns>
		public int IndexOf(string id)
		{
			ContactItem result = null;
			for (int i=0; i < m_list.Count; ++i)
			{
				result = (ContactItem)m_list[i];
				if (String.Compare(id, result.UniqueID, true) == 0)
				{
					return i;
				}
			}
			return -1;
		}		
		
		/// <summary>
		/// Returns a count of the total available number
		/// of entries in the list
		/// </summary>
		public int Count
		{
			get 
			{
				return m_list.Count;
			}
		}

		/// <summary>
		/// Attempts to find the first ContactEntry instance
		/// with the specified name.
		/// </summary>
		/// 
		/// <param name="name">The name to search for</param>
		/// 
		/// <returns>The <c>ContactEntry</c> instance with
		/// the specified name or null if no entry meets the
		/// search criteria
		/// </returns>
		public ContactItem Find(string name)
		{
			ContactItem	entry = null;
			try
			{
				for (int i=0; i < m_list.Count; ++i)
				{
					entry = (ContactItem)m_list[i];
					// Compares against the name rendered in the current DisplayMode, so "Smith,
					// John" matches only while LastFirst is in effect. Any exception ends the
					// whole search with null.
					if (String.Compare(name, entry.Name.ToString(), true) == 0)
					{
						return entry;
					}
				}
			}
			catch
			{}
			return null;
		}	

		/// <summary>
		/// Attempts to find the first <c>ContactEntry</c> 
		/// instance with the specified UUID.
		/// </summary>
		/// 
		/// <param name="id">The UUID to search for</param>
		/// 
		/// <returns>The <c>ContactEntry</c> instance with
		/// the specified UUID or null if no entry meets the
		/// search criteria
		/// </returns>
		public ContactItem FindById(string id)
		{
			ContactItem entry = null;
			try
			{
				for (int i=0; i < m_list.Count; ++i)
				{
					ContactItem tmp = (ContactItem)m_list[i];
					if (String.Compare(id, tmp.UniqueID, true) == 0)
					{
						entry = tmp;
						break;
					}
				}
			}
			catch
			{}
			return entry;
		}	

		/// <summary>
		/// Attempts to find the first ContactEntry instance
		/// that has the specified phone number.
		/// </summary>
		/// 
		/// <param name="phone">The expected extension</param>
		/// 
		/// <returns>The <c>ContactEntry</c> instance with
		/// the specified extension or null if no entry meets the
		/// search criteria
		/// </returns>
		public ContactItem FindByPhone(string phone)
		{
			ContactItem	entry = null;
			try
			{
				for (int i=0; i < m_list.Count; ++i)
				{
					entry = (ContactItem)m_list[i];
					// Compares the stored Number as typed, not Digits, so "555-1234" does not
					// match "5551234". SearchAllPhoneNumbers compares normalized numbers.
					if (String.Compare(phone, entry.Number, true) == 0)
					{
						return entry;
					}
				}
			}
			catch
			{}
			return null;
		}	

		/// <summary>
		/// Attempts to find all ContactEntry instances
		/// that have the specified phone number.  A zero length
		/// array is returned if no matches are found.
		/// </summary>
		/// 
		/// <param name="phone">The expected extension</param>
		/// 
		/// <returns>An array of entries whose phone number
		/// matches the one that was provided
		/// </returns>
		public ContactItem[] FindAllByPhone(string phone)
		{
			List<ContactItem> list = new List<ContactItem>();
			try
			{
				for (int i=0; i < m_list.Count; ++i)
				{
					ContactItem entry = (ContactItem)m_list[i];
					if (String.Compare(phone, entry.Number, true) == 0)
					{
						list.Add(entry);
					}
				}
			}
			catch
			{}
			return list.ToArray();
		}	

		/// <summary>
		/// Search expected extensions and alternate extensions
		/// for a matching number or extension
		/// </summary>
		/// 
		/// <param name="phone"></param>
		/// 
		/// <returns>the ContactEntry that matches, otherwise, null</returns>
		public ContactItem SearchAllPhoneNumbers(string phone)
		{
			ContactItem	entry	=	null;
			// Remove all nondigit characters from the supplied string
			string digits = phone;
			// phone must not be null, because this runs outside the try.
			StringBuilder sb = new StringBuilder(phone.Length);
			for (int i=0; i < phone.Length; ++i)
			{
				if (Char.IsDigit(phone[i]))
					sb.Append(phone[i]);
				else if (phone[i] == '#')
					sb.Append(phone[i]);
				else if (phone[i] == '*')
					sb.Append(phone[i]);
			}
			digits = sb.ToString();

			try
			{
				for (int i=0; i < m_list.Count; ++i)
				{
					entry = (ContactItem)m_list[i];
					// The main number is checked before the alternates, and the first contact in
					// list order with any match wins. Input with no digits, '#' or '*' reduces to
					// "" and matches the first contact whose Digits is empty.
					if (String.Compare(digits, entry.Digits, true) == 0)
					{
						return entry;
					}
					foreach (AlternateNumber number in entry.AlternateNumbers)
					{
						if (String.Compare(digits, number.Digits, true) == 0)
						{
							return entry;
						}
					}
				}
			}
			catch
			{}
			return null;
		}

		#region ICollection Members

		public object SyncRoot
		{
			get 
			{
				// Locking this object does not take the lock the synchronized ArrayList uses for
				// its own calls.
				return this;
			}
		}

		public bool IsSynchronized
		{
			get 
			{
				return false;
			}
		}

		#endregion

		#region IEnumerable Members
		
		public IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}

		#endregion	

		/// <summary>
		/// returns the contents of the list as a 
		/// string formatted list
		/// </summary>
		/// 
		/// <returns></returns>
		override public string ToString()
		{
			StringBuilder	buf = new StringBuilder();
			ContactItem	entry;
			for (int i=0; i < m_list.Count; ++i)
			{
				entry = this[i];
				buf.Append(entry.ToString());
				buf.Append("\n");
			}
			return buf.ToString();
		}
	}

}
