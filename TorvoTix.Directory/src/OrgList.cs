using System;
using System.Text;
using System.Collections;

namespace TorvoTix.Directory
{
	/// <summary>
	/// Summary description for OrgList.
	/// </summary>
	[Serializable]
	public class OrgList : ICollection
	{
		/// <summary>
		/// Each ArrayList call is locked on its own; sequences of calls and enumeration are not.
		/// </summary>
		protected ArrayList m_list;

		public OrgList()
		{
			m_list = ArrayList.Synchronized(new ArrayList());
		}

		/// <summary>
		/// Removes all the organizations in the list
		/// </summary>
		public void Clear()
		{
			m_list.Clear();
		}

		/// <summary>
		/// Adds the organization to the list
		/// </summary>
		/// 
		/// <param name="org">The organization to add</param>
		public void Add(Organization org)
		{
			// No duplicate check is made, so the same organization, or two sharing a name or id,
			// can be listed more than once.
			m_list.Add(org);
		}

		
		/// <summary>
		/// Removes the organization at the specific index
		/// </summary>
		/// 
		/// <param name="index"></param>
		public void RemoveAt(int index)
		{
			if (index >= Count || index < 0)
			{
				throw new IndexOutOfRangeException("The supplied index is out of range");
			}
			m_list.RemoveAt(index);
		}

		/// <summary>
		/// Removes the specified organization from the list
		/// </summary>
		/// 
		/// <param name="org"></param>
		public void Remove(Organization org)
		{
			try
			{
				// Removes only the first element that Equals org.
				m_list.Remove(org);
			}
			catch
			{}
		}

		/// <summary>
		/// Allows indexed access to the individual Organization items in the list
		/// </summary>
		public Organization this[int index]
		{
			// Read-only. Replacing an entry means RemoveAt followed by Insert.
			get 
			{
				if (index >= Count || index < 0)
				{
					throw new IndexOutOfRangeException("The supplied index is out of range");
				}
				return ((Organization)m_list[index]);
			}
		}


		/// <summary>
		/// Inserts the specified <c>Organization</c> at a 
		/// specified position in the list
		/// </summary>
		/// 
		/// <param name="index">The index to insert the organization into</param>
		/// <param name="org">The organization to insert</param>
		public void Insert(int index, Organization org)
		{
			m_list.Insert(index, org);
		}

		/// <summary>
		/// Copies the underlying organization list into an array
		/// </summary>
		/// 
		/// <param name="array">The target array</param>
		/// <param name="index">The starting position in the target array to copy to</param>
		public void CopyTo(Array array, int index)
		{
			// The array must be an Organization[], otherwise the cast throws.
			Organization[] orgArray = (Organization[])array;
			m_list.CopyTo(orgArray, index);
		}

		
		/// <summary>
		/// Returns the index of the specified entry
		/// </summary>
		/// 
		/// <param name="org"></param>
		/// 
		/// <returns></returns>
		public int IndexOf(Organization org)
		{
			// Matches through Equals, whereas ContactList.IndexOf matches by id.
			return m_list.IndexOf(org);
		}


		/// <summary>
		/// Gets the number of list items in the list of organizations
		/// </summary>
		public int Count
		{
			get 
			{
				return m_list.Count;
			}
		}

		/// <summary>
		/// Within the <c>OrganizationCollection</c>, searches for the 
		/// first <c>Organization</c> instance with the specified name.
		/// </summary>
		/// 
		/// <param name="name">The name to search for</param>
		/// 
		/// <returns>
		/// The first <c>Organization</c> instance that has a name
		/// that matches the specified name
		/// </returns>
		public Organization Find(string name)
		{
			Organization		org;
			for (int i=0; i < m_list.Count; ++i)
			{
				org = (Organization)m_list[i];			
				// The name match ignores case, and the first of several same-named organizations
				// wins. There is no try block here, so a null element throws to the caller.
				if (String.Compare(name, org.Name, true) == 0)
				{
					return org;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Within the <c>OrganizationCollection</c>, searches for the 
		/// first <c>Organization</c> instance with the specified unique
		/// identifier.
		/// </summary>
		/// 
		/// <param name="id">The UUID to search for</param>
		/// 
		/// <returns>
		/// The first <c>Organization</c> instance that has the UUID
		/// that matches the specified UUID, otherwise the
		/// function returns null.
		/// </returns>
		public Organization FindByID(string id)
		{
			Organization		org;
			for (int i=0; i < m_list.Count; ++i)
			{
				org = (Organization)m_list[i];			
				if (String.Compare(id, org.UniqueID, true) == 0)
				{
					return org;
				}
			}
			return null;
		}

		#region ICollection Members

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

		#endregion

		#region IEnumerable Members
		
		public IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}

		#endregion	

		override public string ToString()
		{
			StringBuilder	buf = new StringBuilder();
			Organization	org;
			for (int i=0; i < m_list.Count; ++i)
			{
				org = this[i];
				buf.Append(org.ToString());
				buf.Append("\n");
			}
			return buf.ToString();
		}
	}
}
