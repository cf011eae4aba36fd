using System;
using System.Collections;

namespace TorvoTix.UdpEvent
{
    /// <summary>A typed collection of UdpEventSource objects.</summary>
    /// <remarks>
    /// This class implements the <see cref="System.Collections.IEnumerable" /> and
    /// and <see cref="System.Collections.ICollection" /> interfaces so that its members
    /// may be easily enumerated.
    /// </remarks>
    [Serializable]
    public class UdpSourceList : System.Collections.ICollection
    {
        /// <summary>Internal collection object</summary>
        protected System.Collections.ArrayList m_list;

        /// <summary>Default constructor.</summary>
        public UdpSourceList()
        {
            // Each single call on the list is synchronized, but sequences such as Find, or a range
            // check followed by RemoveAt, are not atomic against other threads.
            m_list = ArrayList.Synchronized(new ArrayList());
        }

        /// <summary>Gets/sets the internal system.collections.arraylist object.
        /// </summary>
        public ArrayList List
        {
            set
            {
                // A list assigned here replaces the synchronized wrapper and is used as given.
                this.m_list = value;
            }
            get
            {
                return m_list;
            }
        }

        /// <summary>Clears the collection of Senders.</summary>
        public void Clear()
        {
            this.m_list.Clear();
        }

        /// <summary>
        /// Adds a UdpEventSender object to the collection by value.</summary>
        /// <param name="source">
        /// A UdpEvent.UdpEventSender object to push into this collection
        /// using its value.</param>
        public void Add(UdpEventSource source)
        {
            m_list.Add(source);
        }

        /// <summary>
        /// Removes an element from the collection at the given integer index.
        /// </summary>
        /// <param name="index">
        /// The integer index from 0, where the element to be removed, begins.
        /// </param>
        public void RemoveAt(int index)
        {
            // Throws IndexOutOfRangeException for a negative index or one at or past Count,
            // instead of the ArgumentOutOfRangeException ArrayList would throw.
            if (!(index < Count && index >= 0))
            {
                throw new System.IndexOutOfRangeException(
                    "The supplied index is out of range");
            }
            this.m_list.RemoveAt(index);
        }

        /// <summary>
        /// Removes a UdpEventSender object from the collection accoridng to its value.
        /// </summary>
        /// <param name="source"></param>
        public void Remove(UdpEventSource source)
        {
            try
            {
                // Removing a source that is not in the list does nothing, and any exception is
                // swallowed.
                this.m_list.Remove(source);
            }
            catch
            {
                // intentionally left blank
            }
        }

        /// <summary>
        /// Gets the UdpEventSender value held as this collections Nth element,
        /// by its position index in the collection.
        /// </summary>
        /// <remarks>
        /// This class implements an indexer than will allow an instance of this
        /// class to be treated as an array of type UdpEvent.UdpEventSender.
        /// </remarks>
        public UdpEventSource this[int index]
        {
            get
            {
                if (!(index < Count && index >= 0))
                {
                    throw new System.IndexOutOfRangeException(
                        "The supplied index is out of range");
                }
                return (UdpEventSource)m_list[index];
            }
        }

        /// <summary>
        /// Inserts an element to the collection at the given Nth position.
        /// </summary>
        /// <param name="index">
        /// The integer index from 0, where the element to be inserted, begins.
        /// </param>
        /// <param name="source">
        /// A UdpEvent.UdpEventSender object to push into this collection
        /// using its value.
        /// </param>
        public void Insert(int index, UdpEventSource source)
        {
            // There is no range check here: an index equal to Count appends, and one beyond it
            // makes ArrayList throw ArgumentOutOfRangeException.
            m_list.Insert(index, source);
        }

        /// <summary>
        /// Copies all elements of the CollectionBase into an Array,
        /// starting at a particular Array index.
        /// <param name="array">
        /// The Array that is the destination of the elements copied from the
        /// CollectionBase. The Array must have zero-based indexing.
        /// </param>
        /// <param name="index">
        /// The zero-based index in array at which to begin copying values from
        /// the current instance.
        /// </param>
        /// </summary>
        public void CopyTo(Array array, Int32 index)
        {
            m_list.CopyTo(array, index);
        }

        /// <summary>
        /// Returns the integer index of the first occurance of the given
        /// UdpEvent.UdpEvent.UdpEventSender object.
        /// </summary>
        /// <remarks>
        /// If the returned value is less than zero, then the element does not
        /// exist in the collection.
        /// </remarks>
        /// <param name="source">
        /// A UdpEvent.UdpEventSender instance to search for in the collection class.
        /// </param>
        /// <returns>Returns int value</returns>
        public int IndexOf(UdpEventSource source)
        {
            // Returns -1 when the source is not present; entries are matched with Equals.
            return m_list.IndexOf(source);
        }

        /// <summary>
        /// Returns an Int32 indicating the number of elements in
        /// this collection.
        /// </summary>
        /// <remarks>
        /// Returns the count as an <see cref="System.Int32" /> indicating
        /// the number of elements in this collection.
        /// </remarks>
        public Int32 Count
        {
            get
            {
                return m_list.Count;
            }
        }

        /// <summary>
        /// Find an event source by its GUID
        /// </summary>
        /// <param name="id">GUID to search for</param>
        /// <returns>The event source object or null if it is not in the list</returns>
        public UdpEventSource Find(Guid id)
        {
            UdpEventSource probe;
            // Linear search that returns the first source with a matching ID, or null. Every entry
            // must be non-null, since ID is read from each one.
            for (int i = 0; i < m_list.Count; ++i)
            {
                probe = (UdpEventSource)m_list[i];
                if (id.Equals(probe.ID))
                {
                    return probe;
                } // end if
            } // end for loop
            return null;
        }

        /// <summary>This member supports the generic class infrastructure and is not intended to be used directly from your code.
        /// </summary>
        public Object SyncRoot
        {
            get
            {
                // Returns this collection, not the inner list, so locking it does not hold off the
                // individual synchronized calls on the list.
                return this;
            }
        }

        /// <summary>This member supports the generic class infrastructure and is not intended to be used directly from your code.
        /// </summary>
        public Boolean IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// This member supports the generic class infrastructure and is not
        /// intended to be used directly from your code.
        /// </summary>
        /// <returns>Return an Enumerator</returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // Changing the list while enumerating makes the enumerator throw
            // InvalidOperationException on the next MoveNext.
            return m_list.GetEnumerator();
        }

    } // end class UdpSourceList
} // end namespace UdpEvent
