using System;
using System.Collections.Specialized;

namespace TorvoTix.Directory
{
	/// <summary>
	/// Summary description for Organization.
	/// </summary>
	[Serializable]
	public class Organization
	{
		private string			m_name;
		private string			m_id;
		private string			m_desc;
		StringCollection	m_members;

		public Organization()
		{
			m_name = String.Empty;
			// Description starts as null while Name starts empty, so readers must handle a null
			// description.
			m_desc = null;
			m_members = new StringCollection();
			m_id = System.Guid.NewGuid().ToString();
		}

		/// <summary>
		/// Gets or sets the name of the organization
		/// </summary>
		public string Name
		{
			get 
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}


		/// <summary>
		/// Gets or sets the unique identifier of the organization
		/// </summary>
		public string UniqueID
		{
			get 
			{
				return m_id;
			}
			set
			{
				m_id = value;
			}
		}

		/// <summary>
		/// Gets or sets the description of the organization
		/// </summary>
		public string Description
		{
			get 
			{
				return m_desc;
			}
			set
			{
				m_desc = value;
			}
		}

		/// <summary>
		/// Gets the internal collection of member keys for this
		/// organization.
		/// </summary>
		public StringCollection MemberKeys
		{
			// Members are held by contact UniqueID, not by reference. A contact whose id is
			// replaced drops out of every organization that recorded the old id.
			get 
			{
				return m_members;
			}
		}

		/// <summary>
		/// Adds the specified entry to the organization
		/// </summary>
		/// 
		/// <param name="entry">The ContactEntry to add to the organization</param>
		public void AddMember(ContactItem entry)
		{
			// StringCollection.Contains is case-sensitive, while ContactList matches ids ignoring
			// case, so the same id in another case is added a second time.
			if (!m_members.Contains(entry.UniqueID))
			{
				m_members.Add(entry.UniqueID);
			}
		}
		
		/// <summary>
		/// Removes the specified memeber from the organization
		/// </summary>
		/// 
		/// <param name="entry">The entry to remove</param>
		public void RemoveMember(ContactItem entry)
		{
			if (m_members.Contains(entry.UniqueID))
				m_members.Remove(entry.UniqueID);
		}

		/// <summary>
		/// Returns the name of the organization
		/// </summary>
		/// <returns></returns>
		override public string ToString()
		{
			return m_name;
		}

	}
}
