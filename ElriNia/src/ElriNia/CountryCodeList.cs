/*
 * Holds CountryDialCode entries in a synchronized ArrayList wrapper and offers list-style add,
 * remove, index and lookup operations over it. Lookups by string compare the argument with each
 * entry's CountryCode, ignoring case, and scan from the front, so the first match wins. Sort
 * builds a new list ordered by Name and leaves this one unchanged.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace ElriNia
{
	/// <summary>
	/// A collection of CountryCodes objects
	/// </summary>
	[Serializable]
	public class CountryCodeList : ICollection
	{
		#region Constructor

		public CountryCodeList()
		{
			// Each single call on the wrapped list takes a lock through ArrayList.Synchronized;
			// assigning List replaces that wrapper with whatever list is given.
			m_list = ArrayList.Synchronized(new ArrayList());
		}

		#endregion

		#region Properties

		public ArrayList List
		{
			set{m_list = value;}
			get{return m_list;}
		}

		#endregion

		#region Sorting

		public void Clear()
		{
			m_list.Clear();
		}

		public CountryCodeList Sort()
		{
			// Keys are Name compared without case, so "chile" and "Chile" collide: a duplicate or
			// null Name makes Add throw, and Sort fails with no partial result.
			var sortedNameList = CollectionsUtil.CreateCaseInsensitiveSortedList();
			foreach (CountryDialCode dialCode in m_list)
			{
				sortedNameList.Add(dialCode.Name, dialCode);		
			}

			var storedListInSortedOrder = new CountryCodeList();
			// GetByIndex walks the keys in sorted order, so entries are copied into the fresh list
			// alphabetically by name.
			for (int i=0; i<sortedNameList.Count; i++)
			{
				storedListInSortedOrder.Add((CountryDialCode) sortedNameList.GetByIndex(i));
			}

			return storedListInSortedOrder;
		}
		#endregion

		#region Modify Container

		public void Add(CountryDialCode code)
		{
			m_list.Add(code);
		}

		public void RemoveAt(int index)
		{
			// Bounds are checked here so callers get IndexOutOfRangeException rather than the
			// exception ArrayList would raise.
			if ((index >= this.Count) || (index < 0))
			{
				throw new IndexOutOfRangeException("The supplied index is out of range");
			}

			m_list.RemoveAt(index);
		}

		public void Remove(CountryDialCode code)
		{
			try
			{
				m_list.Remove(code);
			}
			catch (Exception )
			{
				// Ignore any exceptions raised by underlying collection
			}
		}

		public void Remove(string id)
		{
			var pos = IndexOf(id);
			if (pos >= 0)
			{
				m_list.RemoveAt(pos);
			}
		}

		public CountryDialCode this[int index]
		{
			get
			{
				if ((index >= this.Count) || (index < 0))
				{
					throw new IndexOutOfRangeException("The supplied index is out of range");
				}

				return (CountryDialCode) m_list[index];
			}
			set
			{
				if ((index >= this.Count) || (index < 0))
				{
					throw new IndexOutOfRangeException("The supplied index is out of range");
				}

				m_list[index] = value;
			}
		}

		/// <summary>
		/// There is no check here: ArrayList accepts 0 through Count, where Count appends, and
		/// throws for any other index.
		/// </summary>
		public void Insert(int index, CountryDialCode code)
		{
			m_list.Insert(index, code);
		}

		#endregion

		#region Search Methods

		public void CopyTo(Array array, int index)
		{
			m_list.CopyTo(array, index);
		}

		public int IndexOf(CountryDialCode code)
		{
			return m_list.IndexOf(code);
		}

		public int IndexOf(string id)
		{
			// Returns the position of the first entry whose CountryCode equals id ignoring case,
			// or -1, which Remove(string) treats as nothing to remove.
			for (int i=0; i<m_list.Count; i++)
			{
				var code = (CountryDialCode) m_list[i];
				if (string.Compare(id, code.CountryCode, true) == 0)
				{
					return i;
				}
			}

			return -1;
		}

		public int Count
		{
			get {return m_list.Count;}
		}

		public CountryDialCode Find(string code)
		{
			for (int i=0; i<m_list.Count; i++)
			{
				var dialCode = (CountryDialCode) m_list[i];
				if (string.Compare(code, dialCode.CountryCode, true) == 0)
				{
					return dialCode;
				}
			}

			return null;
		}

		public CountryDialCode FindById(string id)
		{
			for (int i=0; i<m_list.Count; i++)
			{
				var dialcode = (CountryDialCode) m_list[i];
				if (string.Compare(id, dialcode.CountryCode, true) == 0)
				{
					return dialcode;
				}
			}

			return null;
		}
		#endregion

		#region ICollection Interface
			
		public object SyncRoot
		{
			get{return this;}
		}
 
		public bool IsSynchronized
		{
			get{return false;}
		}

		#endregion

		#region IEnumerable Interface

		public IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}
		#endregion

		#region Fields

		protected ArrayList m_list;
		#endregion
	}

}
