using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace ElriNia
{

	#region BlfGroup object
	/// <summary>
	/// Summary description for BlfGroup.
	/// </summary>
	[Serializable]
	public class BlfGroup
	{
		/// <summary>
		/// Store all the group member DN's
		/// </summary>
		internal StringCollection m_deviceNames;

		/// <summary>
		/// Store the group name
		/// </summary>
		internal string m_name;

		/// <summary>
		/// Store the unique group identifier
		/// </summary>
		internal string m_id;

        /// <summary>
        /// Store the DIDs related to this group
        /// </summary>
        internal StringCollection m_dids; 
		
		/// <summary>
		/// The default ctor
		/// </summary>
		public BlfGroup()
		{
			m_deviceNames	= new StringCollection();
            m_dids			= new StringCollection();
			m_name			= string.Empty;
			// Each new group starts with a fresh GUID string, so ids differ unless UniqueID is
			// assigned.
			m_id			= System.Guid.NewGuid().ToString();
		}

		/// <summary>
		/// Access the group name
		/// </summary>
		public string Name
		{
			get{return m_name;}
			set{m_name = value;}
		}

		/// <summary>
		/// Access the unique group identifier
		/// </summary>
		public string UniqueID
		{
			get{return m_id;}
			set{m_id = value;}
		}

		/// <summary>
		/// Access the array of DNs
		/// </summary>
		public StringCollection DeviceNames
		{
			get{return m_deviceNames;}
			// The setter accepts null, and members that read this collection would then fail.
			set{m_deviceNames = value;}
		}

        /// <summary>
        /// Access the array of DIDs
        /// </summary>
        public StringCollection DidList
        {
            get { return m_dids; }
            set { m_dids = value; }
        }
	}
	#endregion

	#region BlfGroup list class
	/// <summary>
	/// The special collection for use with CtiServer class
	/// </summary>
	[Serializable]
	public class BlfGroupList:ICollection
	{
		/// <summary>
		/// The array that holds all the data in this collection
		/// </summary>
		protected ArrayList m_list;

		/// <summary>
		/// The default ctor
		/// </summary>
		public BlfGroupList()
		{
			m_list = new ArrayList();
		}

		/// <summary>
		/// Acess the actual group list
		/// </summary>
		public ArrayList List
		{
			get{return m_list;}
			// Replacing the list is allowed, but every lookup casts items to BlfGroup, so any
			// other item type throws InvalidCastException.
			set{m_list=value;}
		}
		
		/// <summary>
		/// Clear all the items from the list
		/// </summary>
		public void Clear()
		{
			m_list.Clear();
		}

		/// <summary>
		/// Add a new group
		/// </summary>
		/// <param name="group"></param>
		public void Add(BlfGroup group)
		{
			m_list.Add(group);
		}

		/// <summary>
		/// Remove a group based on index
		/// </summary>
		/// <param name="index"></param>
		public void RemoveAt(int index)
		{
			// Raises IndexOutOfRangeException here instead of the ArgumentOutOfRangeException that
			// ArrayList would raise.
			if(index>=Count || index<0)
			{
				throw new System.IndexOutOfRangeException("The supplied index is out of range");
			}
			m_list.RemoveAt(index);
		}

		/// <summary>
		/// Attempt to remove a group
		/// </summary>
		/// <param name="group"></param>
		public void Remove(BlfGroup group)
		{
			// BlfGroup does not override Equals, so only the same instance is removed; an absent
			// group leaves the list unchanged.
			try
			{
				m_list.Remove(group);
			}
			catch
			{
			}
		}

		/// <summary>
		/// The indexer
		/// </summary>
		public BlfGroup this[int index]
		{
			get
			{
				if(index>=Count || index<0)
				{
					throw new System.IndexOutOfRangeException("The supplied index is out of range");
				}
				return (BlfGroup) m_list[index];
			}
		}

		/// <summary>
		/// Insert a new group at the supplied index
		/// </summary>
		/// <param name="index"></param>
		/// <param name="group"></param>
		public void Insert(int index, BlfGroup group)
		{
			// Index is not checked here; Count is valid and appends, and anything larger makes
			// ArrayList throw ArgumentOutOfRangeException.
			m_list.Insert(index, group);
		}

		/// <summary>
		/// Copy the entire contents of this collection to another collection
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		public void CopyTo(Array array, int index)
		{
			m_list.CopyTo(array, index);
		}

		/// <summary>
		/// Attempt to find the supplied group in the collection
		/// </summary>
		/// <param name="group"></param>
		/// <returns></returns>
		public int IndexOf(BlfGroup group)
		{
			// Reference match; returns -1 when the group is not in the list.
			return m_list.IndexOf(group);
		}

		/// <summary>
		/// Count the number of items in the collection
		/// </summary>
		public int Count
		{
			get{return m_list.Count;}
		}

		/// <summary>
		/// Attempt to find a group in the list based on the name
		/// </summary>
		/// <param name="deviceName"></param>
		/// <returns></returns>
		public BlfGroup FindByName(string deviceName)
		{
			BlfGroup dev;
			// Case-insensitive; with duplicate names the first group in list order wins, and a
			// null name matches a group whose Name is null.
			for(int i=0; i<m_list.Count; i++)
			{
				dev = (BlfGroup) m_list[i];
				if(string.Compare(deviceName, dev.Name, true)==0)
				{
					// Got our match; return the entry
					return dev;
				}
			}
			return null;
		}

		/// <summary>
		/// Attempt to find a particular group based on a unique id
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public BlfGroup Find(string id)
		{
			BlfGroup dev;
			for(int i=0; i<m_list.Count; i++)
			{
				dev = (BlfGroup) m_list[i];
				// Ids compare case-insensitively, so the same GUID in upper or lower case still
				// matches.
				if(string.Compare(id, dev.UniqueID, true)==0)
				{
					return dev;
				}
			}
			return null;
		}

		/// <summary>
		/// Access this object as a SyncRoot
		/// </summary>
		public object SyncRoot
		{
			// Not synchronized; callers sharing the list across threads must lock on this object
			// themselves.
			get{return this;}
		}

		/// <summary>
		/// Is it synchronised?
		/// </summary>
		public bool IsSynchronized
		{
			get{return false;}
		}

		/// <summary>
		/// Get an enumerator pbject
		/// </summary>
		/// <returns></returns>
		public System.Collections.IEnumerator GetEnumerator()
		{
			// Adding or removing groups during enumeration makes the next MoveNext throw
			// InvalidOperationException.
			return m_list.GetEnumerator();
		}
	}
	#endregion

}
