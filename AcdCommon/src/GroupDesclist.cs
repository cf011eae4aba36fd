/*
 * A non-generic collection of GroupDescriptor objects backed by an ArrayList, with typed indexing
 * and a lookup by ID.
 */
using System;
using System.Collections;

namespace AcdCommon
{
    public class GroupDescList : ICollection
    {
        /// <summary>
        /// Holds plain objects, so anything can be stored through Add or Insert; the typed indexer
        /// casts on read and throws InvalidCastException for other types.
        /// </summary>
        private ArrayList myList;

        #region "Members"

        public void CopyTo(Array array, int index)
        {
            myList.CopyTo(array, index);
        }

        public int Count
        {
            get
            {
                return myList.Count;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                // A plain ArrayList reports false here, so callers that share the list across
                // threads must lock SyncRoot themselves.
                return myList.IsSynchronized;
            }
        }

        public object SyncRoot
        {
            get
            {
                return myList.SyncRoot;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return myList.GetEnumerator();
        }

        public int Add(object value)
        {
            myList.Add(value);
            return default;
        }

        public void Clear()
        {
            myList.Clear();
        }

        public bool Contains(object value)
        {
            return myList.Contains(value);
        }
        public int IndexOf(object value)
        {
            return myList.IndexOf(value);
        }

        public void Insert(int index, object value)
        {
            myList.Insert(index, value);
        }

        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public GroupDescriptor this[int index]
        {
            get
            {
                return (GroupDescriptor)myList[index];
            }
            set
            {
                myList[index] = value;
            }
        }

        /// <summary>
        /// Linear search comparing each ID with string.Equals, which is ordinal and case-sensitive;
        /// it returns the first match, or null when none matches or the list is empty.
        /// </summary>
        public GroupDescriptor Find(string id)
        {
            GroupDescriptor g = default;
            int f = 0;
            var loopTo = myList.Count - 1;
            for (f = 0; f <= loopTo; f++)
            {
                g = (GroupDescriptor)myList[f];
                if (g.ID.Equals(id))
                {
                    return g;
                }
            }
            g = null;
            return g;
        }

        public void Remove(object value)
        {
            myList.Remove(value);
        }
        public void RemoveAt(int index)
        {
            myList.RemoveAt(index);
        }
        #endregion
        public GroupDescList()
        {
            myList = new ArrayList();
        }
    }
}
