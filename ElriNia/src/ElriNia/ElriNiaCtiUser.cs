/*
 * CtiUser holds one user's login credentials and permission flags, and CtiUserList keeps CtiUser
 * objects in a synchronized ArrayList with index access, removal and lookups. Lookups by name or
 * by UniqueID ignore case and return the first match, so duplicate names or ids are allowed but
 * only the first is ever found. CtiUser.Equals is what the list's Remove(CtiUser) and
 * IndexOf(CtiUser) match on, through ArrayList. Sort returns a new list holding the same user
 * references and leaves this list as it is.
 */
using System;
using System.Collections;

namespace ElriNia
{
	[Serializable]
	public class CtiUser : ICloneable
	{
		private string m_id;
		private string m_name;
		private string m_password;
		private bool m_attend;
		private bool m_editInt;
		private bool m_editExt;
		private bool m_editPresence;
		private bool m_mobile;
		private string m_mobileID;
		private string m_mobilePassword;
        private bool m_seeBlfDetails;
		private bool m_canBlockDetails;
		private bool m_blockDetails;
        private bool m_canChat;

		public CtiUser()
		{
			// Each new user gets a fresh GUID string as its id; the UniqueID setter can replace it
			// later.
			m_id = Guid.NewGuid().ToString();
			m_name = string.Empty;
			m_password = string.Empty;
			m_attend = false;
			m_editInt = false;
			m_editExt = false;
			m_editPresence = false;
			m_mobile = false;
			m_mobileID = string.Empty;
			m_mobilePassword = string.Empty;
            // Defaults: BLF details visible, blocking allowed but not active, and chat allowed;
            // attendant, editing and mobile rights all start off.
            m_seeBlfDetails = true;           
            m_canBlockDetails = true;            
			m_blockDetails = false;
            m_canChat = true;
		}

		public object Clone()
		{
			// This fallback user, with its own new GUID, is returned only if MemberwiseClone
			// throws.
			CtiUser user = new CtiUser();
			try
			{
				// Shallow copy: the clone keeps this user's UniqueID and passwords, so the list's
				// id lookups cannot tell it from the source.
				user = this.MemberwiseClone() as CtiUser;
			}
			catch{}
			return user;
		}

		public string UniqueID
		{
			set { m_id = value;}
			get { return m_id;}
		}

		public string Name
		{
			set { m_name = value;}
			get { return m_name;}
		}

		public string Password
		{
			set { m_password = value;}
			get { return m_password;}
		}

		public bool IsAttendant
		{
			set { m_attend = value;}
			get { return m_attend;}
		}

		public bool CanEditDirectory
		{
			set { m_editInt = value;}
			get { return m_editInt;}
		}

		public bool CanEditContacts
		{
			set { m_editExt = value;}
			get { return m_editExt;}
		}

		public bool CanEditPresence
		{
			set { m_editPresence = value;}
			get { return m_editPresence;}
		}
		
		public bool CanMobileAccess
		{
			set { m_mobile = value;}
			get { return m_mobile;}
		}
		
		public string MobileLoginID
		{
			set { m_mobileID = value;}
			get { return m_mobileID;}
		}
		
		public string MobilePassword
		{
			set { m_mobilePassword = value;}
			get { return m_mobilePassword;}
		}
		
		public bool CanSeeBlfDetails
		{	
			set { m_seeBlfDetails = value;}
			get { return m_seeBlfDetails;}
		}
		
		public bool CanBlockDetails
		{
			set { m_canBlockDetails = value;}
			get { return m_canBlockDetails;}
		}
				
		public bool BlockBlfDetails
		{
			set { m_blockDetails = value;}
			get { return m_blockDetails;}
		}

        public bool CanChat
        {
            set { m_canChat = value; }
            get { return m_canChat; }
        }

		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			try
			{	
				// Only id and name are written, e.g. "ID=42 Name=Ann " with a trailing space;
				// passwords never appear.
				sb.Append(
					String.Format(
					"ID={0} Name={1} ",
					m_id,
					m_name));
			}
			catch{} 
			return sb.ToString();
		}

		public override bool Equals(object obj)
		{
			// Strings are compared case-sensitively and UniqueID is not compared, so two users
			// with different ids but matching fields are equal. A null or non-CtiUser argument
			// gives false.
			CtiUser user = obj as CtiUser;
			if(user == null)
			{
				return false;
			}
			if(m_name != user.Name)
			{
				return false;
			}
			if(m_password != user.Password)
			{
				return false;
			}
			if(m_attend != user.IsAttendant)
			{
				return false;
			}
			if(m_editExt != user.CanEditContacts)
			{
				return false;
			}
			if(m_editPresence != user.CanEditPresence)
			{
				return false;
			}
			if(m_mobile != user.CanMobileAccess)
			{
				return false;
			}
			if(m_mobileID != user.MobileLoginID)
			{
				return false;
			}
			if(m_mobilePassword != user.MobilePassword)
			{
				return false;
			}
			if(m_seeBlfDetails != user.CanSeeBlfDetails)
			{
				return false;
			}
			if(m_canBlockDetails != user.CanBlockDetails)
			{
				return false;
			}
			if(m_blockDetails != user.BlockBlfDetails)
			{
				return false;
			}
			if(m_canChat != user.CanChat)
			{
				return false;
			}
			return true;
		}
	}

	[Serializable]
	public class CtiUserList : ICollection
	{
		/// <summary>
		/// The List setter can swap in any ArrayList, including one that is not synchronized.
		/// </summary>
		protected ArrayList m_list;
		
		public CtiUserList()
		{
			m_list = ArrayList.Synchronized(new ArrayList());
		}
		
		public ArrayList List
		{
			get { return m_list;}
			set { m_list = value;}
		}
		
		public void Clear()
		{
			m_list.Clear();
		}
		
		/// <summary>
		/// Returns a new list ordered by name, ignoring case, and leaves this list unchanged. Names
		/// equal apart from case, and null names, are kept.
		/// </summary>
		public CtiUserList Sort()
		{
			// The sort works on a copy; the new list receives the same CtiUser objects, not
			// clones. ArrayList.Sort is not stable, so names equal apart from case may come out in
			// either order.
			ArrayList sorted = new ArrayList(m_list);
			sorted.Sort(new UserNameComparer());
			CtiUserList sl = new CtiUserList();
			for(int i=0;i<sorted.Count;i++)
			{
				sl.Add((CtiUser)sorted[i]);
			}
			return sl;
		}

		private class UserNameComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				// Uses the current culture; a null name sorts before any other, e.g. "bob", null,
				// "Alice" becomes null, "Alice", "bob". Any element that is not a CtiUser makes
				// the cast throw.
				return CaseInsensitiveComparer.Default.Compare(((CtiUser)x).Name, ((CtiUser)y).Name);
			}
		}
		public void Add(CtiUser user)
		{
			m_list.Add(user);
		}
		
		public void RemoveAt(int index)
		{
			// Checked here so a bad index raises IndexOutOfRangeException instead of the
			// ArrayList's own exception.
			if(index >= Count || index <0)
			{
				throw new IndexOutOfRangeException("The supplied index is out of range");
			}	
			
			m_list.RemoveAt(index);
		}
		
		public void Remove(CtiUser user)
		{
			try
			{
				// Removes the first element that CtiUser.Equals matches, which may be a different
				// object; no match is a no-op and exceptions are swallowed.
				m_list.Remove(user);
			}
			catch{}
		}

		public void Remove(string id)
		{
			// Removes only the first user whose id matches ignoring case; an unknown id changes
			// nothing.
			int index = IndexOf(id);
			if(index >=0)
			{
				m_list.RemoveAt(index);
			}
		}

		public CtiUser this[int index] 
		{
			get 
			{
				if(index >= Count || index <0)
				{
					throw new IndexOutOfRangeException("The supplied index is out of range");
				}			
				return (CtiUser)m_list[index];
			}
			set
			{
				if(index >= Count || index <0)
				{
					throw new IndexOutOfRangeException("The supplied index is out of range");
				}			
				m_list[index] = value;
			}
		}
		
		public void Insert(int index, CtiUser user)
		{
			// No range check of its own: ArrayList accepts 0 to Count, and index equal to Count
			// appends.
			m_list.Insert(index, user);
		}
		
		public void CopyTo(Array array, int index)
		{
			m_list.CopyTo(array, index);
		}
		
		public int IndexOf(CtiUser user)
		{
			return m_list.IndexOf(user);
		}

		public int IndexOf(string id)
		{
			CtiUser user = null;
			for(int i=0;i<m_list.Count;i++)
			{
				user = (CtiUser)m_list[i];
				// The true argument ignores case; a null id matches only a user whose UniqueID is
				// null.
				if(string.Compare(id,user.UniqueID,true)==0)
				{
					return i;
				}
			}
			return -1;
		}
		
		public int Count
		{
			get {return m_list.Count; }
		}

		/// <summary>
		/// Case-insensitive name match; returns null when nothing matches or the list is empty.
		/// </summary>
		public CtiUser Find(string name)
		{
			CtiUser user = null;
			for(int i=0;i<m_list.Count;i++)
			{
				user = (CtiUser)m_list[i];
				if(string.Compare(name,user.Name,true)==0)
				{
					return user;
				}
			}
			return null;
		}

		public CtiUser FindById(string id)
		{
			CtiUser user = null;
			for(int i=0;i<m_list.Count;i++)
			{
				user = (CtiUser)m_list[i];
				if(string.Compare(id,user.UniqueID,true)==0)
				{
					return user;
				}
			}
			return null;
		}

		#region ICollection Members
		public object SyncRoot
		{
			get
			{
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
			// Enumerates the inner ArrayList directly; changing the list during enumeration makes
			// the enumerator throw.
			return m_list.GetEnumerator();
		}

		#endregion
		
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// One line per user, each ending in "\n"; an empty list gives an empty string.
			for(int i=0;i<m_list.Count;i++)
			{
				CtiUser user = (CtiUser)this[i];
				sb.Append(user.ToString());
				sb.Append("\n");
			}
			return sb.ToString();
		}	
	}
}
