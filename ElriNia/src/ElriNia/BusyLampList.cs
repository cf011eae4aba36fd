/*
 * Keeps BusyLamp objects in an ArrayList and wraps it with typed add, remove, index and lookup
 * members plus the ICollection surface, so callers can enumerate it or copy it like any
 * collection. Lamps are looked up either by exact extension or by label ignoring case, and the
 * first match in list order is returned, or null when none matches.
 */
using System;
using System.Collections;

namespace ElriNia
{
	[Serializable]
	public class BusyLampList : ICollection
	{
		protected	ArrayList			m_list;

		public BusyLampList()
		{
			m_list = new ArrayList();
		}

		/// <summary>
		/// The setter stores the caller's own ArrayList, so later changes made through either
		/// reference affect the same list.
		/// </summary>
		public ArrayList List
		{
			get
			{
				return (m_list);
			}

			set
			{
				m_list = value;
			}
		}
		
		public void Clear()
		{
			m_list.Clear();
		}
		
		public void Add(BusyLamp lamp)
		{
			m_list.Add(lamp);
		}
		
		/// <summary>
		/// Out-of-range indexes, negatives included, raise IndexOutOfRangeException here, as in
		/// RemoveAt and the indexer, before ArrayList gets the chance to throw its own exception
		/// type.
		/// </summary>
		public void Remove(int index)
		{
			if ((index >= Count) || (index < 0))
			{
				throw (new IndexOutOfRangeException("The supplied index is out of range"));
			}
		
			m_list.RemoveAt(index);
		}
		
		public void RemoveAt(int index)
		{
			if ((index >= Count) || (index < 0))
			{
				throw (new IndexOutOfRangeException("The supplied index is out of range"));
			}
			
			m_list.RemoveAt(index);
		}
		
		/// <summary>
		/// Removes only the first occurrence; a lamp that is not in the list leaves the list
		/// unchanged, and any exception is swallowed.
		/// </summary>
		public void Remove(BusyLamp lamp)
		{
			try
			{
				m_list.Remove(lamp);
			}
			catch (Exception)
			{
			}
		}
		
		public BusyLamp this[int index]
		{
			get
			{
				if ((index >= Count) || (index < 0))
				{
					throw (new IndexOutOfRangeException("The supplied index is out of range"));
				}
				return ((BusyLamp)m_list[index]);
			}
		}
		
		public void Insert(int index, BusyLamp lamp)
		{
			m_list.Insert(index, lamp);
		}
		
		public void CopyTo(Array array, int index)
		{
			m_list.CopyTo(array, index);
		}
		
		public int IndexOf(BusyLamp lamp)
		{
			return (m_list.IndexOf(lamp));
		}
		
		public int Count
		{
			get
			{
				return (m_list.Count);
			}
		}
		
		public BusyLamp Find(string ext)
		{
			int		i;
			BusyLamp	lamp;
			for (i=0; i < m_list.Count; i++)
			{
				lamp = (BusyLamp) m_list[i];
				// The extension match is exact and case-sensitive; FindByLabel below compares
				// labels ignoring case.
				if (ext.Equals(lamp.Extension))
				{
					return (lamp);
				}
			}
		
			return(null);
		}

		public BusyLamp FindByLabel(string label)
		{
			int		i;
			BusyLamp	lamp;
			
			for (i=0; i < m_list.Count; i++)
			{
				lamp = (BusyLamp) m_list[i];
				if (String.Compare(label, lamp.Label, true) == 0)
				{
					return (lamp);
				}
			}

			return (null);
		}
		
		#region ICollection Members
		public object SyncRoot
		{
			get
			{
				return (this);
			}
		}
		
		public bool IsSynchronized
		{
			get
			{
				return (false);
			}
		}
		#endregion
		
		public IEnumerator GetEnumerator()
		{
			return(m_list.GetEnumerator());
		}
	}
}
