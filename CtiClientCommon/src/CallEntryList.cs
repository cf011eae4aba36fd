using System;
using System.Collections;

namespace CtiClientCommon
{
	/// <summary>
	/// Implements (ICollection, IEnumerable) a collection of CallTableEntry objects
	/// </summary>
    [Serializable]
    public class CallEntryList : ICollection
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CallEntryList()
        {
            // Each single list operation locks internally, but a sequence of calls, such as the
            // count check and removal below or an enumeration, is not atomic as a whole.
            m_list = ArrayList.Synchronized(new ArrayList());
        }
        /// <summary>
        /// The ArrayList of CallTableEntries
        /// </summary>
        protected ArrayList m_list;

        /// <summary>
        /// The setter takes the list as given, without the synchronized wrapper, and it must hold
        /// only CallTableEntry objects because the indexer casts each item.
        /// </summary>
        public ArrayList List
        {
            get { return m_list; }
            set { m_list = value; }
        }
        
        /// <summary>
        /// Gets rid of all the entries
        /// </summary>
        /// <seealso cref="ArrayList"/>
        public void Clear()
        {
            m_list.Clear();
        }

        /// <summary>
        /// Add an entry
        /// </summary>
        /// <param name="entry">a <see cref="CallTableEntry"/> to add</param>
        /// <seealso cref="ArrayList"/>
        public void Add(CallTableEntry entry)
        {
            m_list.Add(entry);
        }

        /// <summary>
        /// Remove an entry at <paramref name="index"/>
        /// </summary>
        /// <param name="index">the index to remove</param>
        public void Remove(int index)
        {
            // Remove(int) and RemoveAt behave the same. Both throw IndexOutOfRangeException
            // instead of ArrayList's ArgumentOutOfRangeException.
            if (index >= Count || index < 0)
            {
                throw new System.IndexOutOfRangeException(
                    "The supplied index is out of range");
            }
            m_list.RemoveAt(index);
        }
        
        /// <summary>
        /// Standard RemoveAt method
        /// </summary>
        /// <param name="index">the index to remove</param>
        /// <seealso cref="ArrayList"/>
        public void RemoveAt(int index)
        {
            if (index >= Count || index < 0)
            {
                throw new System.IndexOutOfRangeException(
                    "The supplied index is out of range");
            }
            m_list.RemoveAt(index);
        }

        /// <summary>
        /// Remove a specific entry
        /// </summary>
        /// <param name="entry">the <see cref="CallTableEntry"/> to remove</param>
        public void Remove(CallTableEntry entry)
        {
            try
            {
                // CallTableEntry does not override Equals, so this removes the first
                // reference-equal entry; an absent entry is a no-op.
                m_list.Remove(entry);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Read / Write indexer into the collection
        /// </summary>
        public CallTableEntry this[int index]
        {
            get
            {
                if (index >= Count || index < 0)
                {
                    throw new System.IndexOutOfRangeException(
                        "The supplied index is out of range");
                }
                return ((CallTableEntry)(m_list[index]));
            }
            set
            {
                if (index >= Count || index < 0)
                {
                    throw new System.IndexOutOfRangeException(
                        "The supplied index is out of range");
                }
                m_list[index] = value;
            }
        }

        /// <summary>
        /// Insert a <see cref="CallTableEntry"/>
        /// </summary>
        /// <param name="index">the position</param>
        /// <param name="entry">a <see cref="CallTableEntry"/></param>
        /// <seealso cref="ArrayList"/>
        public void Insert(int index, CallTableEntry entry)
        {
            // Not range-checked here; ArrayList accepts index == Count as an append and throws
            // ArgumentOutOfRangeException beyond it.
            m_list.Insert(index, entry);
        }

        /// <summary>
        /// Implements <see cref="ICollection"/>
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            m_list.CopyTo(array, index);
        }

        /// <summary>
        /// Implements IEnumerable
        /// </summary>
        /// <seealso cref="IEnumerator"/>
        public IEnumerator GetEnumerator()
        {
            // Changing the list while enumerating makes the enumerator throw
            // InvalidOperationException.
            return m_list.GetEnumerator();
        }

        /// <summary>
        /// Implements <see cref="ICollection"/>
        /// </summary>
        public int Count
        {
            get
            {
                return m_list.Count;
            }
        }
        
        /// <summary>
        /// Returns the first index of an <see cref="CallTableEntry"/>.
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        /// <seealso cref="ArrayList.IndexOf"/>
        public int IndexOf(CallTableEntry entry)
        {
            // Reference equality; returns -1 when the entry is absent.
            return m_list.IndexOf(entry);
        }

        /// <summary>
        /// Implements <see cref="ICollection"/>
        /// </summary>
        public object SyncRoot
        {
            get { return m_list.SyncRoot; }
        }

        /// <summary>
        /// Implements <see cref="ICollection"/>
        /// </summary>
        public bool IsSynchronized
        {
            get { return false; }
        }
    }
}
