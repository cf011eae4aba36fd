/*
 * AlternateNumber pairs a type label with a phone number and keeps a Digits copy produced by
 * ContactItem.GetDigits whenever the number is set. AlternateList wraps an ArrayList of these as
 * an ICollection, with bounds-checked index access and a case-insensitive lookup by number.
 */
using System;
using Collections = System.Collections;
using System.Xml.Serialization;

namespace TorvoTix.Directory
{
	/// <summary>
	/// This class represents an alternate phone number.
	/// </summary>
	[ Serializable ]
	public class AlternateNumber
	{
		private	string		m_type;
		private string		m_number;
		/// <summary>
		/// Empty from the default constructor, and null if the two-argument constructor gets a null
		/// number. The Number setter recomputes it every time.
		/// </summary>
		internal string		Digits;
		
		public AlternateNumber()
		{
			m_type = null;
			m_number = null;
			Digits = String.Empty;
		}
		public AlternateNumber (string type, string number)
		{
			m_type = type;
			m_number = number;
			if (m_number!=null)
			{
				Digits = ContactItem.GetDigits (m_number);
			}
		}
		public string	Type
		{
			get {return m_type;}
			set {m_type=value;}
		}
		public	string	Number
		{
			 get {return m_number;}
			 set {m_number=value; Digits=ContactItem.GetDigits (m_number);}
		}
	}

	/// <summary>
	/// This class represents a list of alternative phone numbers.
	/// </summary>
	[ Serializable ]
	public class AlternateList : Collections.ICollection
	{
		protected Collections.ArrayList	m_list;
		public AlternateList()
		{
			m_list = new Collections.ArrayList();
		}
		/// <summary>
		/// The setter replaces the backing list that every other member reads and writes.
		/// </summary>
		public Collections.ArrayList List
		{
			get {return m_list;}
			set {m_list=value;}
		}
		public void		Clear()
		{
			m_list.Clear();
		}
		public void		Add(AlternateNumber altNum)
		{
			m_list.Add (altNum);
		}
		/// <summary>
		/// Identical to RemoveAt; both throw IndexOutOfRangeException for an index below 0 or at or
		/// past Count.
		/// </summary>
		public void		Remove (int index)
		{
			if (index>=Count || index<0)
				throw new IndexOutOfRangeException ("The supplied index is out of range");
			m_list.RemoveAt (index);
		}
		public void		RemoveAt (int index)
		{
			if (index>=Count || index<0)
				throw new IndexOutOfRangeException ("The supplied index is out of range");
			m_list.RemoveAt (index);
		}
		/// <summary>
		/// Removes the first item equal to altNum; any exception is swallowed.
		/// </summary>
		public void		Remove (AlternateNumber altNum)
		{
			try
			{
				m_list.Remove (altNum);
			}
			catch
			{
			}
		}
		public	AlternateNumber	this [int index]
		{
			get 
			{
				if (index>=Count || index<0)
					throw new IndexOutOfRangeException ("The supplied index is out of range");
				return (AlternateNumber) m_list[index];
			}
		}
		/// <summary>
		/// Not range-checked here, so a bad index surfaces as ArrayList's own
		/// ArgumentOutOfRangeException.
		/// </summary>
		public	void	Insert (int index, AlternateNumber altNum)
		{
			m_list.Insert (index, altNum);
		}
		public	void	CopyTo (Array array, int index)
		{
			m_list.CopyTo (array, index);
		}
		public int	IndexOf (AlternateNumber altNum)
		{
			return m_list.IndexOf (altNum);
		}
		public	int	Count
		{
			get {return m_list.Count;}
		}
		/// <summary>
		/// Returns the first entry whose Number matches, ignoring case, or null if none does; a
		/// null number matches an entry whose Number is also null.
		/// </summary>
		public	AlternateNumber	Find (string number)
		{
			AlternateNumber	alt;
			for (int i=0; i<m_list.Count; i++)
			{
				alt = (AlternateNumber)m_list[i];
				if (String.Compare (number, alt.Number, true)==0)
					return alt;
			}
			return null;
		}
		/// <summary>
		/// The wrapper itself is the lock object, and IsSynchronized reports false because no
		/// locking is done internally.
		/// </summary>
		public	object	SyncRoot
			{ get {return this;} }
		public	bool	IsSynchronized
			{get {return false;} }
		public	Collections.IEnumerator	GetEnumerator()
			{return m_list.GetEnumerator();}
	}
}
