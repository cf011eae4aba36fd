using System;
using System.Collections;
using System.Text;

namespace TorvoTix.QuickMessage
{
	/// <summary>
	/// Serializable list of QMsgMessage, also used for message templates. Unlike QMsgClientList,
	/// the backing ArrayList is not wrapped as synchronized.
	/// </summary>
	[Serializable]
	public class QMsgList : System.Collections.ICollection, System.Collections.IEnumerable
	{
		protected ArrayList m_list;

		#region MsgList Constructor
		public QMsgList()
		{
			m_list		= new ArrayList();
		}

		#endregion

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
		/// Adds a new message the message list
		/// </summary>
		/// <param name="msg"></param>
		public void Add (QMsgMessage msg)
		{
			m_list.Add (msg);
		}
		#endregion

		#region RemoveAt
		/// <summary>
		/// Removes a message at a given position
		/// </summary>
		/// <param name="index">Index of the mesage to be removed</param>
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
		/// Removes a message from the message list
		/// </summary>
		/// <param name="msg"></param>
		public void Remove(QMsgMessage msg)
		{
			// A message not in the list is ignored, and any exception from the list is swallowed.
			try
			{
				m_list.Remove(msg);
			}
			catch{}
		}

		/// <summary>
		/// Removes a message from the message list
		/// </summary>
		/// <param name="id"></param>
		public void Remove(string id)
		{
			// Removes only the first message whose UniqueID matches, ignoring case.
			int index = IndexOf(id);
			if (index >= 0) m_list.RemoveAt (index);
		}
		#endregion
		
		#region Indexer
		public QMsgMessage this [int index]
		{
			get 
			{ 				
				if (index >= Count || index < 0)
				{
					throw new IndexOutOfRangeException ("The supplied index is out of range");
				}
				return (QMsgMessage) m_list[index];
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
		/// <param name="msg"></param>		
		public void Insert (int index, QMsgMessage msg)
		{
			m_list.Insert (index, msg);
		}
		#endregion
		
		#region CopyTo
		/// <summary>
		/// Copies the messages of the list to the given array
		/// </summary>
		public void CopyTo (Array array, int index)
		{			
			m_list.CopyTo(array, index);
		}
		#endregion
		
		#region IndexOf
		/// <summary>
		/// Finds the index of this message in the list 
		/// </summary>
		/// <param name="msg"></param>
		/// <returns>Index of the supplied message or -1</returns>
		public int IndexOf(QMsgMessage msg)
		{
			return m_list.IndexOf(msg);
		}

		/// <summary>
		/// Finds the index of this message in the list
		/// </summary>
		/// <param name="id"></param>
		/// <returns>Index of the supplied message or -1</returns>
		public int IndexOf(string id)
		{
			// Compares UniqueID ignoring case and returns the first match or -1.
			QMsgMessage msg = null;
			for (int i = 0; i < m_list.Count; i++)
			{
				msg = (QMsgMessage)m_list[i];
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
		/// Returns null when no message has this id.
		/// </summary>
		public QMsgMessage FindById(string id)
		{
			QMsgMessage msg = null;
			for (int i = 0; i < m_list.Count; i++)
			{
				msg = (QMsgMessage)m_list[i];
				if (string.Compare(id, msg.UniqueID, true) == 0)
				{
					return msg;
				}
			}
			return null;
		}
		#endregion

		#region ICollection Members

		/// <summary>
		/// Locking SyncRoot locks this list object itself.
		/// </summary>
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
		/// QMsgMessage has no ToString override, so each line holds the type name followed by "\n".
		/// </summary>
		public override string ToString ()
		{
			StringBuilder buf = new StringBuilder();
			QMsgMessage msg;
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
