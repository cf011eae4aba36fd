/*
 * RowKey holds a moniker, a name and an untyped ID. KeyList keeps RowKeys in an ArrayList behind
 * the ICollection interface. The indexer and RemoveAt check bounds themselves and throw
 * IndexOutOfRangeException, while Insert, CopyTo and Remove defer to the ArrayList. Find looks
 * keys up by Name.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace Vision.Data
{
	/// <summary>
	/// Represents a specific key into another table
	/// </summary>
	[Serializable()]
	public class RowKey
	{
		/// <summary>
		/// The instance variables
		/// </summary>
		protected string m_moniker;
		protected string m_name;
		/// <summary>
		/// Typed as object, so it can hold any value, including boxed numbers.
		/// </summary>
		protected object m_id;

		/// <summary>
		/// Constructs a RowKey
		/// </summary>
		public RowKey()
		{
			// All three fields start null until set.
			m_moniker = null;
			m_name = null;
			m_id = null;
		}

		/// <summary>
		/// Gets/sets the moniker (ie: "DataRelationship");
		/// </summary>
		public string Moniker
		{
			get
			{
				return m_moniker;
			}
			set
			{
				m_moniker = value;
			}
		}

		/// <summary>
		/// Gets/sets the name of the key as defined in the repository
		/// </summary>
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

		/// <summary>
		/// Gets/sets the ID of the object in the repository
		/// </summary>
		public object ID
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
	}

	/// <summary>
	/// Represents a collection of Key objects.
	/// </summary>
	[Serializable()]
	public class KeyList:ICollection
	{
		/// <summary>
		/// Instance variables
		/// </summary>
		protected ArrayList m_list;

		/// <summary>
		/// Performs basic initialization of the KeyList
		/// </summary>
		public KeyList()
		{
			m_list = new ArrayList();
		}

		/// <summary>
		/// Gets/sets the underlying ArrayList which holds our Key values
		/// </summary>
		public ArrayList List
		{
			get
			{
				return m_list;
			}
			// The given ArrayList is used directly, so the caller's later changes show here, and a
			// null list makes every member throw.
			set
			{
				m_list = value;
			}
		}

		/// <summary>
		/// Clear all items in this list.
		/// </summary>
		public void Clear()
		{
			m_list.Clear();
		}

		/// <summary>
		/// Adds a Key object to the end of the KeyList.
		/// </summary>
		/// <param name="key">A Key to be added to the end of the KeyList.</param>
		public void Add(RowKey key)
		{
			m_list.Add(key);
		}

		/// <summary>
		/// Removes the Key at the supplied index.
		/// </summary>
		/// <param name="index">The index of the Key to be removed.</param>
		public void RemoveAt(int index)
		{
			// Check to see if the index is valid
			if (index >= Count || index < 0)
				throw new IndexOutOfRangeException ("The supplied index is out of range");
			
			// The bounds check above throws IndexOutOfRangeException, rather than the
			// ArgumentOutOfRangeException the ArrayList would raise.
			m_list.RemoveAt(index);
		}

		/// <summary>
		/// Removes a Key object from the KeyList
		/// </summary>
		/// <param name="key">The key to be removed.</param>
		public void Remove(RowKey key)
		{
			// RowKey does not override Equals, so this removes the first entry that is the same
			// object; an absent key leaves the list unchanged.
			m_list.Remove(key);
		}

		/// <summary>
		/// Finds a Key object in the KeyList
		/// </summary>
		/// <param name="name">The name of the Key object we wish to find.</param>
		public RowKey Find (string name)
		{
			RowKey h=null, value=null;
			for(int i=0; i<Count; i++)
			{
				h = this[i];
				// A key whose Name is null never matches, and a null name argument throws
				// NullReferenceException; the first match wins and null means none.
				if(name.Equals(h.Name))
				{
					value = h;
					break;
				}
			}
			return value;
		} // Find

		/// <summary>
		/// Gets the Key object at the supplied index.
		/// </summary>
		public RowKey this[int index]
		{
			get
			{
				// Check to see if the index is valid
				if (index >= Count || index < 0)
					throw new IndexOutOfRangeException ("The supplied index is out of range");
				
				return (RowKey)m_list[index];
			}

		}

		/// <summary>
		/// Inserts a Key object at an arbitrary location in the KeyList.
		/// </summary>
		/// <param name="index">The index at which the Key is to be inserted.</param> 
		/// <param name="key">The Key to be inserted.</param>
		public void Insert(int index, RowKey key)
		{
			// An index equal to Count appends; anything beyond it makes the ArrayList throw.
			m_list.Insert(index, key);
		}

		/// <summary>
		/// Copies the KeyList or a portion of it to the supplied Array.
		/// </summary>
		/// <param name="array">The array to copy the Key items to.</param> 
		/// <param name="index">The starting index in the array to copy the Key items to.</param> 
		public void CopyTo(Array array, int index)
		{
			m_list.CopyTo(array, index);
		}

		/// <summary>
		/// Gets the index of the specified Key in the KeyList.
		/// </summary>
		/// <param name="key">The Key with the index to retrieve.</param>
		public int IndexOf(RowKey key)
		{
			return m_list.IndexOf(key);
		}

		/// <summary>
		/// Returns the count of the items within the queue
		/// </summary>
		public int Count
		{
			get
			{
				return m_list.Count;
			}
		}

		/// <summary>
		/// No locking is done here. IsSynchronized reports false, and SyncRoot offers this KeyList
		/// as the object to lock on.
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

		/// <summary>
		/// Enumerates the ArrayList directly, so changing the list during enumeration makes the
		/// enumerator throw.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}

	}
}
