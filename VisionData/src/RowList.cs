/*
 * Wraps an ArrayList of MsgRow objects behind typed add, remove, insert and index members, and
 * exposes it through ICollection for enumeration and copying.
 */
using System;
using System.Collections;

namespace Vision.Data
{
    /// <summary>
    /// RowList contains a list of MsgRow objects.
    /// </summary>
    [Serializable]
    public class RowList : ICollection
    {
        protected ArrayList m_list;

        public RowList()
        {
            m_list = new ArrayList();
        }

        /// <summary>
        /// Provides access to the internal array list.
        /// </summary>
        public ArrayList List
        {
            // Replacing the list swaps the storage every other member uses, so the new value must
            // not be null.
            get { return m_list; }
            set { m_list = value; }
        }

        public void Clear()
        {
            m_list.Clear();
        }

        public void Add(MsgRow row)
        {
            m_list.Add(row);
        }

        public void RemoveAt(int index)
        {
            // Out-of-range indexes throw IndexOutOfRangeException here rather than the
            // ArgumentOutOfRangeException that ArrayList would raise.
            if (index >= Count || index < 0)
            {
                throw new IndexOutOfRangeException("The supplied index is out of range");
            }
            m_list.RemoveAt(index);
        }

        public void Remove(MsgRow row)
        {
            // Removes the first equal row; a row that is not in the list is ignored.
            m_list.Remove(row);
        }

        public MsgRow this[int index]
        {
            get
            {
                if (index >= Count || index < 0)
                {
                    throw new IndexOutOfRangeException("The supplied index is out of range");
                }
                return (MsgRow)m_list[index];
            }
        }

        public void Insert(int index, MsgRow row)
        {
            // No range check here, so ArrayList's own exception applies; an index equal to Count
            // appends.
            m_list.Insert(index, row);
        }

        public void CopyTo(Array array, int index)
        {
            m_list.CopyTo(array, index);
        }

        public int IndexOf(MsgRow row)
        {
            return m_list.IndexOf(row);
        }

        public int Count
        {
            get { return m_list.Count; }
        }

        public object SyncRoot
        {
            // Locking uses the RowList itself; IsSynchronized reports false, so callers must lock
            // on this object themselves.
            get { return this; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_list.GetEnumerator();
        }
    }
}
