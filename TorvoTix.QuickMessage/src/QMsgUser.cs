/*
 * Describes a messaging user and holds users in an ArrayList-backed collection. Lookups by id or
 * name ignore case. Sort returns a copy ordered by display name. ChatService uses these lists for
 * its defined users and for the lists it builds from logged-in clients.
 */
using System;
using System.Xml.Serialization;
using System.Collections;

namespace TorvoTix.QuickMessage
{
	#region QMsgUser

	/// <summary>
	/// Simple information describing a user
	/// </summary>
	[Serializable]
	public class QMsgUser
	{
		#region Protected Members
		internal	string m_id; 
		internal	string m_name;
		internal	string m_desc;
		internal	bool m_isOper; // Operators are full functional users, otherwise a limited instant msg only user
		internal    string m_userName;
		#endregion

		#region Constructor

		public QMsgUser()
		{
			// Each new user gets a fresh GUID string as its id, and its strings start empty rather
			// than null, so lookups and comparisons work before any property is set.
			m_id = Guid.NewGuid().ToString();
			m_name = string.Empty;
			m_desc = string.Empty;
			m_userName = string.Empty;
			m_isOper = false;
		}
		#endregion

		#region Properties
		public string UniqueID
		{
			get
			{
				return m_id;
			}
			set
			{
				m_id = value;
			}
		}

		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}

		public string Description
		{
			get
			{
				return m_desc;
			}
			set
			{
				m_desc = value;
			}
		}

        public string UserName
        {
            get
            {
                return m_userName;
            }
            set
            {
                m_userName = value;
            }
        }

		public bool IsOperator
		{
			get
			{
				return m_isOper;
			}
			set
			{
				m_isOper = value;
			}
		}
		#endregion

	}
	#endregion

	#region QMsgUserList
	/// <summary>
	/// A strongly typed collection of QMsgUser objects.
	/// </summary>

	[Serializable]
	public class QMsgUserList : ICollection 
	{
		#region Private Data
		protected	ArrayList m_list;
		#endregion

		#region Constructor
		/// <summary>
		/// Creates a new, default instance of the QMsgUserList class.
		/// </summary>

		public QMsgUserList()
		{
			m_list = new ArrayList();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Exposes the backing ArrayList itself; replacing it replaces the collection's contents,
		/// and items added through it are not type-checked.
		/// </summary>
		public System.Collections.ArrayList List
		{
			get
			{
				return m_list;
			}
			set
			{
				m_list = value;
			}
		}

		#endregion

		#region Operations

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>

		public void Clear()
		{
			m_list.Clear();
		}

		public QMsgUserList Sort()
		{
			// Sorts a copy, so the original order is left unchanged. For example, users named
			// "bob" and "Alice" come back as Alice then bob, because case is ignored.
			System.Collections.ArrayList sorted = new System.Collections.ArrayList(m_list);
			sorted.Sort(new UserNameComparer());
			QMsgUserList sortedList = new QMsgUserList();
			for(int i=0; i<sorted.Count; i++)
			{
				sortedList.Add((QMsgUser)sorted[i]);
			}
			return sortedList;
		}

		private class UserNameComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				return CaseInsensitiveComparer.Default.Compare(((QMsgUser)x).Name, ((QMsgUser)y).Name);
			}
		}

		public void Add(QMsgUser user)
		{
			m_list.Add(user);
		}

		public void RemoveAt(int index)
		{
			// Any index below 0 or at Count or above throws IndexOutOfRangeException, so an empty
			// list rejects every index.
			if (index >= this.Count || index < 0)
			{
                throw new IndexOutOfRangeException("The supplied index is out of range");
			}

			m_list.RemoveAt(index);
		}

		public void Remove(QMsgUser user)
		{
			try
			{
				// ArrayList.Remove compares with Equals, which QMsgUser does not override, so only
				// this same instance is removed; a user that is not in the list is ignored.
				m_list.Remove(user);
			}
			catch {}
		}

		public void Remove(string id)
		{
			// Removes only the first user whose id matches, ignoring case; an unknown id does
			// nothing.
			int indx = IndexOf(id);
			if( indx >= 0 )
			{
				m_list.RemoveAt(indx);
			}
		}

        public QMsgUser this[int index]
		{
			get 
			{
				if (index >= this.Count || index < 0)
				{
					throw new IndexOutOfRangeException("The supplied index is out of range");
				}

				return (QMsgUser)m_list[index];
			}
			set 
			{
				if (index >= this.Count || index < 0)
				{
					throw new IndexOutOfRangeException("The supplied index is out of range");
				}

				m_list[index] = value;
			}
		}

		public void Insert(int index, QMsgUser user)
		{
			// No range check of its own; out-of-range indexes are left to ArrayList.
			m_list.Insert(index, user);
		}

		public void CopyTo(System.Array array, int index)
		{
			m_list.CopyTo(array, index);
		}

		public int IndexOf(QMsgUser user)
		{
			return m_list.IndexOf(user);
		}

		public int IndexOf(string id)
		{
			QMsgUser u = null;
			for(int i=0; i<m_list.Count; i++)
			{
				u = (QMsgUser)m_list[i];
				// Ignores case, so "ABC" matches a stored id of "abc"; the first match wins.
				if( string.Compare(id, u.UniqueID, true) == 0)
				{
					return i;
				}
			}
			return -1;
		}
		public int Count
		{
			get
			{
				return m_list.Count;
			}
		}

		public QMsgUser Find(string name)
		{
			QMsgUser u = null;
			for(int i=0; i<m_list.Count; i++)
			{
				u = (QMsgUser)m_list[i];
				// Matches on display Name, not UserName, ignoring case, and returns the first hit
				// or null.
				if( string.Compare(name, u.Name, true) == 0)
				{
					return u;
				}
			}
			return null;
		}
		/// <summary>
		/// Find the user with the given ID
		/// </summary>
		/// <param name="id">The ID to search for.</param>
		/// <returns>The user, or null if no such user exists.</returns>

		public QMsgUser FindById(string id)
		{
			QMsgUser u = null;
			for(int i=0; i<m_list.Count; i++)
			{
				u = (QMsgUser)m_list[i];
				// Ignores case in the same way as IndexOf(string), so both find the same entry.
				if( string.Compare(id, u.UniqueID, true) == 0)
				{
					return u;
				}
			}
			return null;
		}
		#endregion

		#region ICollection Implementation
		/// <summary>
		/// DO NOT USE - required by System.Collections.ICollection
		/// </summary>

		public object SyncRoot
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// DO NOT USE - required by System.Collections.ICollection
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region IEnumerable Implementation
		public IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}
		#endregion

		#region Object Overrides
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Writes each user's ToString followed by a newline, so two users produce two lines
			// with a trailing newline, and an empty list gives an empty string.
			for(int i=0; i<m_list.Count; i++)
			{
				QMsgUser u = this[i];
                sb.Append(u.ToString());
                sb.Append("\n");
			}
			return sb.ToString();
		}
		#endregion
	}
	#endregion

}
