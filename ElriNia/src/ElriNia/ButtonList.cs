/*
 * Keeps an ordered collection of ButtonDef objects on an ArrayList and exposes typed add, insert,
 * remove, indexed read and lookup by ID. Index-based reads and removals check bounds themselves
 * and throw IndexOutOfRangeException. ToString writes each button's ID=definition pair on its own
 * line.
 */
using System;
using System.Text;
using System.Collections;

namespace ElriNia
{
    /// <summary>
    /// Strongly typed list of ButtonDefs
    /// </summary>
    [Serializable]
    public class ButtonList : ICollection
    {
        protected ArrayList m_list;

        // CTOR
        public ButtonList()
        {
            m_list = new ArrayList();
        }

        /// <summary>
        /// Replacing the underlying ArrayList makes every other member work on the new list, and
        /// items in it are cast to ButtonDef on indexed reads.
        /// </summary>
        public ArrayList List
        {
            get { return m_list; }
            set { m_list = value; }
        }

        // functions
        public void Clear()
        {
            m_list.Clear();
        }

        public void Add(ButtonDef button)
        {
            m_list.Add(button);
        }

        /// <summary>
        /// Behaves the same as RemoveAt: a negative index or one equal to Count throws before the
        /// list changes.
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
        /// Removes the first equal element; a button not in the list leaves it unchanged, and any
        /// exception is swallowed.
        /// </summary>
        public void Remove(ButtonDef button)
        {
            try
            {
                m_list.Remove(button);
            }
            catch
            {
            }
        }


        // properties
        public ButtonDef this[int index]
        {
            get
            {
                if (index >= Count || index < 0)
                {
                    throw new IndexOutOfRangeException("The supplied index is out of range");
                }
                return (ButtonDef)m_list[index];
            }
        }

        /// <summary>
        /// There is no bounds check here: an index equal to Count appends, and other out-of-range
        /// values raise the ArrayList's own exception.
        /// </summary>
        public void Insert(int index, ButtonDef button)
        {
            m_list.Insert(index, button);
        }

        public void CopyTo(Array array, int index)
        {
            m_list.CopyTo(array, index);
        }

        public int IndexOf(ButtonDef button)
        {
            return m_list.IndexOf(button);
        }

        public int Count
        {
            get { return m_list.Count; }
        }

        /// <summary>
        /// A linear search returns the first button whose ID equals id exactly (ordinal,
        /// case-sensitive), or null when none matches; a null id throws.
        /// </summary>
        public ButtonDef Find(string id)
        {
            for (int i = 0; i < m_list.Count; i++)
            {
                ButtonDef btn = (ButtonDef)m_list[i];
                if (id.Equals(btn.ID))
                {
                    return btn;
                }
            }
            return null;
        }

        public object SyncRoot
        {
            get { return this; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        /// <summary>
        /// Returns the ButtonList formatted as a sting, suitable for
        /// printing, debugging or configuration
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Each pair ends with a newline, e.g. two buttons give "BTN_L1=x\nBTN_SK2=\n", and an
            // empty list gives an empty string.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < m_list.Count; i++)
            {
                ButtonDef bd = this[i];
                sb.Append(bd.ToString());
                sb.Append("\n");
            }//for
            return sb.ToString();
        }
    }
}
