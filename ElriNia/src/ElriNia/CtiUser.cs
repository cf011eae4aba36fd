using System;
using System.Text;
using TorvoTix.UdpEvent;

namespace ElriNia
{
	/// <summary>
	/// User information
	/// </summary>
	[Serializable()]
	public class CtiUser: ICloneable
	{
		private string m_id;
		private string m_name;
		private string m_password;
		private bool m_attend;
		private bool m_editInt;
		private bool m_editExt;
		private bool m_editPresence;
		private bool m_mobile;
		private string m_mobileID;
		private string m_mobilePassword;
		private bool m_seeBlfDetails;
		private bool m_canBlockDetails;
		private bool m_blockDetails;
		private bool m_canChat;
		private bool m_agent;
		private bool m_crm;
		private bool m_enhanceBundle;
		private int m_licenseLevel;
		private bool m_allowClient;
		private bool m_allowWeb;
		private bool m_allowPhoneMsg;
		private bool m_enableSS;
		private bool m_ctiMode;
		private bool m_enableVM;
		private string m_deskExt;
		private string m_softExt;
		private int m_index;
		private bool m_night;
		private bool m_pickup;
		private bool m_advanced;
		private bool m_reports;
		private bool m_supervisor;

		public CtiUser()
		{
			// Each user made through this constructor gets a new id. Lookups by id in the list
			// compare it without regard to case.
			m_id = System.Guid.NewGuid().ToString();
			m_name = string.Empty;
			m_password = string.Empty;
			m_attend = false;
			m_editInt = false;
			m_editExt = false;
			m_editPresence = false;
			m_mobile = false;
			m_mobileID = string.Empty;
			m_mobilePassword = string.Empty;
			// Seeing details, blocking details, chat and pickup start allowed. Every other
			// permission starts off.
			m_seeBlfDetails = true;
			m_canBlockDetails = true;
			m_blockDetails = false;
			m_canChat = true;
			m_agent = false;
			m_crm = false;
			m_enhanceBundle = false;
			m_allowClient = false;
			m_allowWeb = false;
			m_licenseLevel = 0;
			m_allowPhoneMsg = false;
			m_ctiMode = false;
			m_enableSS = false;
			m_enableVM = false;
			m_deskExt = string.Empty;
			m_softExt = string.Empty;
			m_night = false;
			m_pickup = true;
			m_reports = false;
			m_advanced = false;
			m_supervisor = false;
			// May not be set.
			m_index = -1;
		}

		/// <summary>
		/// Returns a new user with identical values.
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// This fresh user, with its own new id, is returned only if the copy throws.
			CtiUser user = new CtiUser();

			try
			{
				// MemberwiseClone copies every field, the id included, so the clone equals the
				// original under Equals. Strings are immutable, so the shallow copy shares nothing
				// that can change.
				user = MemberwiseClone() as CtiUser;
			}
			catch {}
			return user;
		}

		/// <summary>
		/// Gets or sets the UniqueID.
		/// </summary>
		public string UniqueID
		{
			get	{ return m_id;  }
			set { m_id = value; }
		}

		/// <summary>
		/// Gets or sets the Name.
		/// </summary>
		public string Name
		{
			get	{ return m_name;  }
			set { m_name = value; }
		}

		/// <summary>
		/// Gets or sets the Password.
		/// </summary>
		public string Password
		{
			get	{ return m_password; }
			set { m_password = value; }
		}

		/// <summary>
		/// Gets or sets the IsAttendant.
		/// </summary>
		public bool IsAttendant
		{
			get	{ return m_attend; }
			set { m_attend = value; }
		}

		/// <summary>
		/// Gets or sets the CanEditDirectory.
		/// </summary>
		public bool CanEditDirectory
		{
			get	{ return m_editInt; }
			set { m_editInt = value; }
		}

		/// <summary>
		/// Gets or sets the CanEditContacts.
		/// </summary>
		public bool CanEditContacts
		{
			get	{ return m_editExt; }
			set { m_editExt = value; }
		}

		/// <summary>
		/// Gets or sets the CanEditPresence.
		/// </summary>
		public bool CanEditPresence
		{
			get	{ return m_editPresence; }
			set { m_editPresence = value; }
		}

		/// <summary>
		/// Gets or sets the CanMobileAccess.
		/// </summary>
		public bool CanMobileAccess
		{
			get	{ return m_mobile; }
			set { m_mobile = value; }
		}

		/// <summary>
		/// Gets or sets the MobileLoginID.
		/// </summary>
		public string MobileLoginID
		{
			get	{ return m_mobileID; }
			set { m_mobileID = value; }
		}

		/// <summary>
		/// Gets or sets the MobilePassword.
		/// </summary>
		public string MobilePassword
		{
			get	{ return m_mobilePassword; }
			set { m_mobilePassword = value; }
		}

		/// <summary>
		/// Gets or sets the CanSeeBlfDetails.
		/// </summary>
		public bool CanSeeBlfDetails
		{
			get	{ return m_seeBlfDetails; }
			set { m_seeBlfDetails = value; }
		}

		/// <summary>
		/// Gets or sets the CanBlockDetails.
		/// </summary>
		public bool CanBlockDetails
		{
			get	{ return m_canBlockDetails; }
			set { m_canBlockDetails = value; }
		}

		/// <summary>
		/// Gets or sets the BlockBlfDetails.
		/// </summary>
		public bool BlockBlfDetails
		{
			get	{ return m_blockDetails; }
			set { m_blockDetails = value; }
		}

		/// <summary>
		/// Gets or sets the CanChat.
		/// </summary>
		public bool CanChat
		{
			get	{ return m_canChat; }
			set { m_canChat = value; }
		}

		/// <summary>
		/// Gets or sets the IsAgent.
		/// </summary>
		public bool IsAgent
		{
			get	{ return m_agent; }
			set { m_agent = value; }
		}

		/// <summary>
		/// Gets or sets the RequiresCrm.
		/// </summary>
		public bool RequiresCrm
		{
			get	{ return m_crm; }
			set { m_crm = value; }
		}

		/// <summary>
		/// Gets or sets the EnhancementBundle.
		/// </summary>
		public bool EnhancementBundle
		{
			get	{ return m_enhanceBundle; }
			set { m_enhanceBundle = value; }
		}

		/// <summary>
		/// Gets or sets the AllowClient.
		/// </summary>
		public bool AllowClient
		{
			get	{ return m_allowClient; }
			set { m_allowClient = value; }
		}

		/// <summary>
		/// Gets or sets the AllowWeb.
		/// </summary>
		public bool AllowWeb
		{
			get	{ return m_allowWeb; }
			set { m_allowWeb = value; }
		}

		/// <summary>
		/// Gets or sets the LicenseLevel.
		/// </summary>
		public int LicenseLevel
		{
			get	{ return m_licenseLevel; }
			set { m_licenseLevel = value; }
		}

		/// <summary>
		/// Gets or sets the AllowPhoneMsg.
		/// </summary>
		public bool AllowPhoneMsg
		{
			get	{ return m_allowPhoneMsg; }
			set { m_allowPhoneMsg = value; }
		}

		/// <summary>
		/// Gets or sets the LoginDeskset.
		/// </summary>
		public bool LoginDeskset
		{
			get	{ return m_ctiMode; }
			set { m_ctiMode = value; }
		}

		/// <summary>
		/// Gets or sets the EnableSharedServices.
		/// </summary>
		public bool EnableSharedServices
		{
			get	{ return m_enableSS; }
			set { m_enableSS = value; }
		}

		/// <summary>
		/// Gets or sets the EnableVoiceMail.
		/// </summary>
		public bool EnableVoiceMail
		{
			get	{ return m_enableVM; }
			set { m_enableVM = value; }
		}

		/// <summary>
		/// Gets or sets the DesksetExtension.
		/// </summary>
		public string DesksetExtension
		{
			get	{ return m_deskExt; }
			set { m_deskExt = value; }
		}

		/// <summary>
		/// Gets or sets the SoftphoneExtension.
		/// </summary>
		public string SoftphoneExtension
		{
			get	{ return m_softExt; }
			set { m_softExt = value; }
		}

		/// <summary>
		/// Gets or sets the Index.
		/// </summary>
		public int Index
		{
			get	{ return m_index; }
			set { m_index = value; }
		}

		/// <summary>
		/// Gets or sets the CanNightSwitch.
		/// </summary>
		public bool CanNightSwitch
		{
			get	{ return m_night; }
			set { m_night = value; }
		}

		/// <summary>
		/// Gets or sets the CanPickup.
		/// </summary>
		public bool CanPickup
		{
			get	{ return m_pickup; }
			set { m_pickup = value; }
		}

		/// <summary>
		/// Gets or sets the AllowReports.
		/// </summary>
		public bool AllowReports
		{
			get	{ return m_reports; }
			set { m_reports = value; }
		}

		/// <summary>
		/// Gets or sets the AdvancedFeatures.
		/// </summary>
		public bool AdvancedFeatures
		{
			get	{ return m_advanced; }
			set { m_advanced = value; }
		}

		/// <summary>
		/// Gets or sets the IsSupervisor.
		/// </summary>
		public bool IsSupervisor
		{
			get	{ return m_supervisor; }
			set { m_supervisor = value; }
		}

		/// <summary>
		/// Gets the class's properties in a string
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			try
			{
				// Only id, name and extensions are written, never the passwords. The text ends
				// with a trailing space.
				sb.AppendFormat("ID={0} Name={1} ", m_id, m_name);
				sb.AppendFormat("Deskset={0} Softphone={1} ", m_deskExt, m_softExt);
			}
			catch{}
			return sb.ToString();
		}

		/// <summary>
		/// Performs a field by field comparison
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			CtiUser aUser;
			Type myClass;
			System.Reflection.FieldInfo [] myClassFields;
			object objMyClassFieldValue;
			object objRefClassFieldValue;

			try
			{
				if((aUser = obj as CtiUser) == null)
					return false;

				myClass = this.GetType();
				// Every instance field is compared, including the id, the index and both
				// passwords. Two users built separately therefore differ by their generated ids
				// unless UniqueID is copied across.
				myClassFields = myClass.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);

				foreach(System.Reflection.FieldInfo Field in myClassFields)
				{ 
					objMyClassFieldValue = Field.GetValue(this); 
					objRefClassFieldValue = Field.GetValue(aUser);
					
					// Boxed field values are never the same reference even when they are equal, so
					// bools, ints and strings always fall through to Equals. The first test only
					// short-circuits when both are null or share one reference. A null on this
					// side against a non-null on the other counts as a difference.
					if 
					(objMyClassFieldValue != objRefClassFieldValue 
						&& 
						( 
						objMyClassFieldValue == null || !objMyClassFieldValue.Equals(objRefClassFieldValue) 
						)
					  )
					{ 
						return false; 
					} 

				}
				return true;
			}
			catch (System.Exception E)
			{
				// Any reflection failure is logged and reported as not equal. A subclass field
				// read from a plain CtiUser is one such failure.
				LogUtil.Log("CtuUser.Equals({0}) Error: {1}", m_mobileID, E.Message);
			}
			return false;
 
		}
	}

	/// <summary>
	/// A list of users
	/// </summary>
	[Serializable()]
	public class CtiUserList: System.Collections.ICollection, System.Collections.IEnumerable
	{
		/// <summary>
		/// User collection
		/// </summary>
		protected System.Collections.ArrayList m_list;

		/// <summary>
		/// Default constructor
		/// </summary>
		public CtiUserList()
		{
			// Create the synchronized array
			m_list = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList());
		}

		/// <summary>
		/// Gets or sets the list.
		/// </summary>
		public System.Collections.ArrayList List
		{
			get	{ return m_list;  }
			// Setting this replaces the synchronized wrapper made by the constructor with whatever
			// list is supplied. Items that are not CtiUser make the casts in this class throw.
			set { m_list = value; }
		}

		/// <summary>
		/// Clears the list of elements.
		/// </summary>
		public void Clear()
		{
			m_list.Clear();
		}

		/// <summary>
		/// Sorts the users by name.
		/// </summary>
		/// <returns>A sorted collection of users.</returns>
		public CtiUserList Sort()
		{
			CtiUser u = null;
			// Build the sort by name. Names equal apart from case, and null names, are kept.
			System.Collections.ArrayList sl = new System.Collections.ArrayList(m_list);
			sl.Sort(new UserNameComparer());

			// Copy to a new array and return it
			CtiUserList list = new CtiUserList();
			// Users come out in name order without regard to case, e.g. "carol", "Alice", "bob"
			// give Alice, bob, carol. The new list holds the same user objects, and this list
			// keeps its own order.
			for(int i = 0;i < sl.Count;i++)
			{
				u = (CtiUser)sl[i];
				list.Add(u);
			}
			return list;
		}

		private class UserNameComparer : System.Collections.IComparer
		{
			public int Compare(object x, object y)
			{
				return System.Collections.CaseInsensitiveComparer.Default.Compare(((CtiUser)x).Name, ((CtiUser)y).Name);
			}
		}

		/// <summary>
		/// Adds a user to the list
		/// </summary>
		/// <param name="user"></param>
		public void Add(CtiUser user)
		{
			// Add to the end of the array
			m_list.Add(user);
		}

		/// <summary>
		/// Removes an element at a position
		/// </summary>
		/// <param name="index">Position index</param>
		public void RemoveAt(int index)
		{
			// Must be valid index
			if(index >= this.Count || index < 0)
				throw new System.IndexOutOfRangeException("The supplied index is out of range");
		
			// Remove
			m_list.RemoveAt(index);
		}

		/// <summary>
		/// Removes an object from the list
		/// </summary>
		/// <param name="user"></param>
		public void Remove(CtiUser user)
		{
			// ArrayList.Remove finds its target with Equals. It removes the first user whose
			// fields all match, which may be a different instance from the one passed.
			try
			{
				// Remove if exists
				m_list.Remove(user);
			}
			catch{}
		}

		/// <summary>
		/// Removes an object from the list by its id
		/// </summary>
		/// <param name="id"></param>
		public void Remove(string id)
		{
			// Try to find it
			int index = IndexOf(id);

			// Only remove if found
			if(index >= 0)
				m_list.RemoveAt(index);
		}

		/// <summary>
		/// Gets or sets an object at a position in the collection
		/// </summary>
		/// <param name="index">Position index</param>
		/// <returns>Object at position</returns>
		public CtiUser this[int index]
		{
			// Out-of-range indexes throw IndexOutOfRangeException here rather than the exception
			// type ArrayList would throw.
			get
			{
				// Must be valid index
				if(index >= this.Count || index < 0)
					throw new System.IndexOutOfRangeException("The supplied index is out of range");

				return (CtiUser)m_list[index];
			}
			set
			{
				// Must be valid index
				if(index >= this.Count || index < 0)
					throw new System.IndexOutOfRangeException("The supplied index is out of range");
  
				// Replace
				m_list[index] = value;
			}
		}

		/// <summary>
		/// Inserts an object at a position in the collection
		/// </summary>
		/// <param name="index">Position index</param>
		/// <param name="user">Object to insert</param>
		public void Insert(int index, CtiUser user)
		{
			// Insert it
			m_list.Insert(index, user);
		}

		/// <summary>
		/// Copies the complete collection to an array
		/// </summary>
		/// <param name="array">Destination array</param>
		/// <param name="index">Where to begin the copy</param>
		public void CopyTo(System.Array array, int index)
		{
			// Throws if the array has too little room from index onward.
			m_list.CopyTo(array, index);
		}

		/// <summary>
		/// Returns the index of a user
		/// </summary>
		/// <param name="user">User object to find</param>
		/// <returns>>= 0 if found, -1 if not found</returns>
		public int IndexOf(CtiUser user)
		{
			// Matches through the field-by-field Equals, not by reference.
			return this.m_list.IndexOf(user);
		}

		/// <summary>
		/// Returns the index of a user by id
		/// </summary>
		/// <param name="id">User id</param>
		/// <returns>>= 0 if found, -1 if not found</returns>
		public int IndexOf(string id)
		{
			CtiUser u = null;

			for(int i = 0;i < m_list.Count;i++)
			{
				u = (CtiUser)m_list[i];
				// Ids match without regard to case and the first match wins. A null id matches
				// only a user whose UniqueID is null.
				if(string.Compare(id, u.UniqueID, true) == 0)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Gets the number of items in the collection
		/// </summary>
		public int Count
		{
			get { return m_list.Count; }
		}

		/// <summary>
		/// Find a user by its login name
		/// </summary>
		/// <param name="name"></param>
		/// <returns>The matching user or null</returns>
		public CtiUser Find(string name)
		{
			CtiUser u = null;

			for(int i = 0;i < m_list.Count;i++)
			{
				u = (CtiUser)m_list[i];
				// Names match without regard to case and the first match is returned, so later
				// users with the same name are never found here.
				if(string.Compare(name, u.Name, true) == 0)
					return u;
			}
			return null;
		}

		/// <summary>
		/// Find a user by its ID
		/// </summary>
		/// <param name="id"></param>
		/// <returns>The matching user or null</returns>
		public CtiUser FindById(string id)
		{
			CtiUser u = null;

			for(int i = 0;i < m_list.Count;i++)
			{
				u = (CtiUser)m_list[i];
				if(string.Compare(id, u.UniqueID, true) == 0)
					return u;
			}
			return null;
		}

		/// <summary>
		/// Gets the object supporting synchronization.
		/// </summary>
		public object SyncRoot
		{
			// Locking this object does not lock the inner list, which synchronizes on its own
			// root.
			get { return this; }
		}

		/// <summary>
		/// Gets a value indicating if the collection is synchronized.
		/// </summary>
		public bool IsSynchronized
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the enumerator for this collection.
		/// </summary>
		/// <returns>The enumerator interface</returns>
		public System.Collections.IEnumerator GetEnumerator()
		{
 			// The enumerator throws InvalidOperationException if the list changes while it is in
 			// use. The synchronized wrapper does not prevent that.
 			return m_list.GetEnumerator();
		}

		/// <summary>
		/// Dumps the properties of the class in a string
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			CtiUser b = null;

			for(int i = 0;i < m_list.Count;i++)
			{
				b = this[i];
				sb.Append(b.ToString());
				// One user per line, each line ending in "\n".
				sb.Append("\n");
			}
			return sb.ToString();
		}
	}
}
