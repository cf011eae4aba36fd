using System;
using System.Collections;

namespace TorvoTix.QuickMessage
{
	/// <summary>
	/// Serializable list of IQMsgClient. The backing ArrayList is a synchronized wrapper, so single
	/// calls are locked. Enumeration and the range check followed by RemoveAt or the indexer are
	/// not one atomic step.
	/// </summary>
	[Serializable]
	public class QMsgClientList : System.Collections.ICollection, System.Collections.IEnumerable
	{
		protected ArrayList m_list;

		#region ClientList Constructor
		public QMsgClientList()
		{
			m_list		= System.Collections.ArrayList.Synchronized(new ArrayList());
		}

		#endregion

		/// <summary>
		/// A list assigned here replaces the synchronized wrapper as given.
		/// </summary>
		public ArrayList List
		{
			get { return m_list; }
			set { m_list = value; }
		}

		#region Clear
		/// <summary>
		/// Removes all the elements of the list
		/// </summary>
		public void Clear()
		{
			m_list.Clear();
		}
		#endregion

		#region Add
		/// <summary>
		/// Adds a new client to the client list
		/// </summary>
		/// <param name="user"></param>
		public void Add (IQMsgClient user)
		{
			m_list.Add (user);
		}
		#endregion

		#region RemoveAt
		/// <summary>
		/// Removes a client at a given position
		/// </summary>
		/// <param name="index">Index of the client to be removed</param>
		/// <returns></returns>
		public void RemoveAt (int index)
		{
			// An out-of-range index throws IndexOutOfRangeException, for both negative values and
			// values ≥ Count.
			if (index >= Count || index < 0)
			{
				throw new IndexOutOfRangeException ("The supplied index is out of range");
			}
			m_list.RemoveAt (index);
			
		}

		/// <summary>
		/// Removes a client from the client list
		/// </summary>
		/// <param name="user"></param>
		public void Remove(IQMsgClient user)
		{
			try
			{
				// A client not in the list is ignored, and any exception from the list is
				// swallowed.
				m_list.Remove(user);
			}
			catch{}
		}

		/// <summary>
		/// Removes a client from the client list
		/// </summary>
		/// <param name="id"></param>
		public void Remove(string id)
		{
			// Removes only the first client whose UniqueID matches, ignoring case. An unknown id
			// does nothing.
			int index = IndexOf(id);
			if (index >= 0) m_list.RemoveAt (index);
		}
		#endregion
		
		#region Indexer
		public IQMsgClient this [int index]
		{
			get 
			{ 				
				if (index >= Count || index < 0)
				{
					throw new IndexOutOfRangeException ("The supplied index is out of range");
				}
				return (IQMsgClient) m_list[index];
			}
			set
			{
				if (index >= Count || index < 0)
				{
					throw new IndexOutOfRangeException ("The supplied index is out of range");
				}
				m_list[index] = value;
			}
		}
		#endregion
		
		#region Insert
		/// <summary>
		/// Inserts a record at a given position
		/// </summary>
		/// <param name="index"></param>
		/// <param name="user"></param>		
		public void Insert (int index, IQMsgClient user)
		{
			m_list.Insert (index, user);
		}
		#endregion
		
		#region CopyTo
		/// <summary>
		/// Copies the clients of the list to the given array
		/// </summary>
		public void CopyTo (Array array, int index)
		{			
			m_list.CopyTo(array, index);
		}
		#endregion
		
		#region IndexOf
		/// <summary>
		/// Finds the index of this client in the list 
		/// </summary>
		/// <param name="user"></param>
		/// <returns>Index of the supplied client or -1</returns>
		public int IndexOf(IQMsgClient user)
		{
			return m_list.IndexOf(user);
		}

		/// <summary>
		/// Finds the index of this user in the list
		/// </summary>
		/// <param name="id"></param>
		/// <returns>Index of the supplied client or -1</returns>
		public int IndexOf(string id)
		{
			// Compares UniqueID ignoring case and returns the first match or -1. An element that
			// is not an IQMsgClient throws InvalidCastException.
			IQMsgClient msg = null;
			for (int i = 0; i < m_list.Count; i++)
			{
				msg = (IQMsgClient)m_list[i];
				if (string.Compare(id, msg.UniqueID, true) == 0)
				{
					return i;
				}
			}
			return -1;
		}
		#endregion
		
		#region Count
		/// <summary>
		/// Gets the count of items in the list
		/// </summary>
		public int Count
		{
			get {return m_list.Count;}
		}

		/// <summary>
		/// Matches Name, ignoring case. Returns the first match, or null when there is none.
		/// </summary>
		public IQMsgClient Find(string name)
		{
			IQMsgClient msg = null;
			for (int i = 0; i < m_list.Count; i++)
			{
				msg = (IQMsgClient)m_list[i];
				if (string.Compare(name, msg.Name, true) == 0)
				{
					return msg;
				}
			}
			return null;
		}

		public IQMsgClient FindById(string id)
		{
			IQMsgClient msg = null;
			for (int i = 0; i < m_list.Count; i++)
			{
				msg = (IQMsgClient)m_list[i];
				if (string.Compare(id, msg.UniqueID, true) == 0)
				{
					return msg;
				}
			}
			return null;
		}
		#endregion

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
		public System.Collections.IEnumerator GetEnumerator ()
		{
			return m_list.GetEnumerator();
		}
		#endregion

		/// <summary>
		/// One line per client, each ending in "\n". An empty list gives an empty string.
		/// </summary>
		public override string ToString ()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			IQMsgClient msg;
			for (int i = 0; i < m_list.Count; i++)
			{
				msg = this[i];
				buf.Append(msg.ToString());
				buf.Append("\n");
			}
			return buf.ToString();
		}
	}
}
