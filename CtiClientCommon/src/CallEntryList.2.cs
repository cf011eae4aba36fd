/*
 * Keeps an ordered collection of CallTableEntry objects on top of a synchronized ArrayList, adding
 * typed indexing and range checks that throw IndexOutOfRangeException. Each single call on the
 * inner list takes its lock. Multi-step work, such as checking Count and then removing, or
 * enumerating, is not one step, so callers lock SyncRoot around it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CtiClientCommon
{
    [Serializable]
    public class CallEntryList : ICollection
    {
        /// <summary>
        /// Replaceable through List; whatever list is assigned is used as-is, with its own
        /// synchronization or none.
        /// </summary>
        protected ArrayList m_list;

        public CallEntryList()
        {
            m_list = ArrayList.Synchronized(new ArrayList());
        }

        public ArrayList List
        {
            get { return this.m_list; }
            set { this.m_list = value; }
        }
	
        public void Clear()
        {
            m_list.Clear();
        }

        public void Add(CallTableEntry entry)
        {
            m_list.Add(entry);
        }

        /// <summary>
        /// Same range check and removal as RemoveAt; valid indexes run from 0 to Count - 1, so an
        /// empty list rejects every index.
        /// </summary>
        public void Remove(int index)
        {
            if (index >= Count || index < 0)
            {
                throw new IndexOutOfRangeException("The supplied index is out of range");
            }
            m_list.RemoveAt(index);
        }

        public void RemoveAt(int index)
        {
            if (index >= Count || index < 0)
            {
                throw new IndexOutOfRangeException("The supplied index is out of range");
            }
            m_list.RemoveAt(index);
        }

        /// <summary>
        /// ArrayList.Remove does nothing when the entry isn't present, and any exception it raises
        /// is swallowed here.
        /// </summary>
        public void Remove(CallTableEntry entry)
        {
            try
            {
                m_list.Remove(entry);
            }
            catch {}
        }

        public CallTableEntry this[int index]
        {
            get
            {
                if (index >= Count || index < 0)
                {
                    throw new IndexOutOfRangeException("The supplied index is out of range");
                }
                return ((CallTableEntry)m_list[index]);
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
        /// Has no range check of its own: index may equal Count to append, and any other index
        /// outside the list makes ArrayList throw ArgumentOutOfRangeException.
        /// </summary>
        public void Insert(int index, CallTableEntry entry)
        {
            m_list.Insert(index, entry);
        }

        /// <summary>
        /// Returns -1 when the entry is absent; matching uses Equals, which CallTableEntry doesn't
        /// override, so only the same object is found.
        /// </summary>
        public int IndexOf(CallTableEntry entry)
        {
            return m_list.IndexOf(entry);
        }

        public int Count 
	    { 
            get { return m_list.Count; }
	    }

        /// <summary>
        /// Returns the inner list's root, the same object the synchronized inner list's single calls lock.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return m_list.SyncRoot;
            }
        }


        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }
    
        public IEnumerator GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        public void CopyTo(Array array, int index)
        {
            m_list.CopyTo(array, index);
        }

    }
}
