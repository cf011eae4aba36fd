/*
 * Wraps an ArrayList of AlternateNumber objects as a serializable ICollection. It adds
 * bounds-checked index access and a case-insensitive lookup by number, and passes storage and
 * enumeration straight through to the inner list.
 */
using System;
using System.Collections;

namespace TorvoTix.Directory
{
	[Serializable ()]
	public class AlternateList : System.Collections.ICollection
	{
		protected ArrayList m_list;

		public AlternateList()
		{
			m_list = new ArrayList();
		}

		/// <summary>
		/// Hands out the backing ArrayList itself, so changes made through it show up in this
		/// collection, and setting it replaces the storage.
		/// </summary>
		public ArrayList List
		{
			get
			{
				return m_list;
			}
			set
			{
				m_list = value ;
			}
		}
		
		#region AlternateSet public methods
		public void Clear()
		{
			m_list.Clear();
		}

		public void Add( AlternateNumber altNum )
		{
			m_list.Add( altNum );
		}

		public void Remove( int index )
		{
			if( index >= Count || index <0 )
				throw new IndexOutOfRangeException("The supplied index is out of range");

			m_list.RemoveAt( index );
		}

		public void RemoveAt( int index )
		{
			if( index >= Count || index <0 )
				throw new IndexOutOfRangeException("The supplied index is out of range");

			m_list.RemoveAt( index );
		}

		/// <summary>
		/// Removes the first entry equal to altNum by ArrayList equality; if none matches, the list
		/// is unchanged, and any exception is discarded.
		/// </summary>
		public void Remove( AlternateNumber altNum )
		{
			try
			{
				 m_list.Remove( altNum);
			}
			catch
			{}
		}

		public AlternateNumber this[int index]
		{
			get
			{
				if( index >= Count || index <0 )
					throw new IndexOutOfRangeException("The supplied index is out of range");

				return (AlternateNumber)m_list[index];
			}
		}

		/// <summary>
		/// Not range-checked here, so a bad index surfaces as the ArrayList's own exception; index
		/// may equal Count to append.
		/// </summary>
		public void Insert( int index, AlternateNumber altNum )
		{
			m_list.Insert( index, altNum );
		}

		public void CopyTo( Array array, int index )
		{
			m_list.CopyTo( array, index);
		}

		public int IndexOf( AlternateNumber altNum )
		{
			return m_list.IndexOf( altNum);
		}

		public int Count
		{
			get
			{
				return m_list.Count;
			}
		}

		/// <summary>
		/// Linear scan comparing number with each entry's Number, ignoring case; returns the first
		/// match, or null when none matches or the list is empty.
		/// </summary>
		public AlternateNumber Find( string number )
		{
			AlternateNumber num ;
			for( int i=0; i<m_list.Count; i++ )
			{
				num = (AlternateNumber)m_list[i] ;
				if( string.Compare( number, num.Number, true) == 0 )
					return num ;
			}
			return null;
		}

		#endregion
	
		#region ICollection Interface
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
	
		public IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}
		#endregion


	}
}
