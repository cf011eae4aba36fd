using System;
using System.Collections;

namespace TorvoTix.UdpEvent
{
	#region UdpSourceList class

	/// <summary>
	/// Manages a list of UdpEventSource objects that are used by the
	/// UdpEventSender class.  This list need not be instantiated
	/// by the user.
	/// </summary>
	[Serializable]
	public class UdpSourceList :ICollection
	{
        protected ArrayList	m_list;

		/// <summary>
		/// UdpSourceList Constructor
		/// </summary>
		public UdpSourceList()
		{
			// The inner ArrayList is wrapped as synchronized, so single calls are atomic, but a
			// walk over the list still needs a lock on SyncRoot.
			m_list = ArrayList.Synchronized( new ArrayList() );
		}

		/// <summary>
		/// Returns the underlying lists's ArrayList object.
		/// </summary>
		public ArrayList List
		{
			get { return m_list; }
			// Replacing the list drops the synchronized wrapper unless the caller supplies one,
			// and locks taken on SyncRoot do not cover the new list.
			set { m_list = value; }
		}
		/// <summary>
		/// Clear all items from the list
		/// </summary>
		public void Clear()
		{
			m_list.Clear();
		}

		/// <summary>
		/// Add a UdpEventSource to the list
		/// </summary>
		/// <param name="source">a UdpEventSource object</param>
		public void Add( UdpEventSource source)
		{
			m_list.Add( source );
		}

		/// <summary>
		/// Remove a UdpEventSource at a specifed index.
		/// Exception thrown if index is out of range.
		/// </summary>
		/// <param name="index">index into list</param>
		public void RemoveAt(int index)
		{
			if ( index >= Count || index < 0 )
			{
				throw new IndexOutOfRangeException( "The supplied index is out of range" );
			}
			m_list.RemoveAt(index);
		}

		/// <summary>
		/// Remove a UdpEventSource from the list
		/// </summary>
		/// <param name="source">an UdpEventSource object</param>
		public void Remove( UdpEventSource source)
		{
			try
			{
				// Removing an item that is not in the list leaves it unchanged; any exception from
				// the inner list is swallowed here.
				m_list.Remove( source );
			}
			catch{}
		}

		/// <summary>
		/// Gets a UdpEventSource from the list at a specifed index
		/// setting is not supported
		/// an exception is thrown if index is out of range.
		/// </summary>
		/// <param name="index">index</param>
		public UdpEventSource this[int index]
		{
			get
			{
				if ( index >= Count || index < 0 )
				{
					throw new IndexOutOfRangeException( "The supplied index is out of range" );
				}
				return (UdpEventSource)m_list[ index ];
			}
		}
		/// <summary>
		/// Insert a UdpEventSource at a specified index into the 
		/// list.  Any value at the index will be shifted down.
		/// exceptions are thrown if index range. 
		/// </summary>
		/// <param name="index">The index</param>
		/// <param name="source">The UdpEventSource</param>
		public void Insert(int index, UdpEventSource source )
		{
			// Unlike RemoveAt and the indexer, no range check is made here, so a bad index throws
			// the ArrayList's ArgumentOutOfRangeException.
			m_list.Insert( index, source );
		}

		/// <summary>
		/// ICollection CopyTo function which calls the ArrayList CopyTo function.
		/// </summary>
		/// <exception cref="ArgumentException">
		/// Thrown if array is not a native integer array.
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException" >
		/// Thrown if index is out of range.
		/// </exception>
		public void CopyTo(Array array, int index)
		{
			m_list.CopyTo( array, index );
		}

		/// <summary>
		/// Get the index into the list of a UdpEventSource
		/// </summary>
		/// <param name="source">UdpEventSource object </param>
		/// <returns><c>-1</c> if no such object exists</returns>
		
		public int IndexOf(UdpEventSource source)
		{
			return m_list.IndexOf( source );
		}

		/// <summary>
		/// Get the number of UdpEventSource objects in the list
		/// </summary>
		public int Count
		{
			get { return m_list.Count; }
		}

		/// <summary>
		/// Locator of a UdpEventSource by Guid
		/// </summary>
		/// <param name="id">The Guid to search for</param>
		/// <returns>The corresponding UdpEventSource</returns>
		public UdpEventSource Find( Guid id )
		{
			// This is a linear search, and the first match wins, so a duplicate ID added through
			// Add or Insert stays hidden.
			for ( int i=0; i < m_list.Count; i++)
			{
				UdpEventSource item = (UdpEventSource)m_list[i];
				if ( id.Equals( item.ID ) )
				{
					return item;
				}
			}
			return null;
		}
		/// <summary>
		/// SyncRoot member which is used to synchronize access to this
		/// object.  Used by classes with Enter and Exit Monitor functions.
		/// </summary>
		public object SyncRoot
		{
			// The lock object is this collection, not the inner list, so every caller that walks
			// or edits the list as a whole must lock this same object.
			get { return this; }
		}
		/// <summary>
		/// Return true if a list is synchronized
		/// </summary>
		public bool IsSynchronized
		{
			// This reports false even though the inner list is wrapped, so callers that check it
			// will still lock SyncRoot themselves.
			get { return false; }
		}
		/// <summary>
		/// Returns an enumerator for the collection
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}
	}
	#endregion
}
