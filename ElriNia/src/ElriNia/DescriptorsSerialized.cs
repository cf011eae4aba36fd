/*
 * Holds serializable records for phone devices, each with an id, names, info text, state and
 * version numbers. PhoneDescriptorList stores them in a synchronized ArrayList and finds them by
 * id or by name. Lookups return the first match or null. Nothing stops two entries from sharing an
 * id or a name.
 */
using System;
using System.Collections;
using System.Text;

namespace ElriNia
{	
	#region PhoneDescriptor 

	[Serializable]
	public class PhoneDescriptor
	{
		// Fields.
		protected int m_id;

		protected string m_name;
		protected string m_devName;
		protected string m_info;

		protected PhoneStates m_state;

		protected int m_apiVersion;
		protected int m_extVersion;

		// Constructors.

		public PhoneDescriptor()
		{
			m_name = string.Empty;
			m_devName = string.Empty;
			m_id = 0;
			m_info = string.Empty;
			m_state = PhoneStates.Other;
		}

		/// <summary>
		/// DeviceName is not set here, so it stays null, unlike the parameterless constructor,
		/// which sets it to an empty string. The versions start at 0 with either constructor.
		/// </summary>
		public PhoneDescriptor(int id, string name, string info)
		{
			m_id = id;
			m_name = name;
			m_info = info;
			m_state = PhoneStates.Other;
		}

		#region Properties
		public int ID
		{
			get { return m_id; }
			set { m_id = value; }
		}
		
		public string DeviceName
		{
			get { return m_devName; }
			set { m_devName = value; }
		}
		
		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public string Info
		{
			get { return m_info; }
			set { m_info = value; }
		}

		public PhoneStates State
		{
			get { return m_state; }
			set { m_state = value; }
		}

		public int ApiVersion
		{
			get { return m_apiVersion; }
			set { m_apiVersion = value; }
		}

		public int ExtendedVersion
		{
			get { return m_extVersion; }
			set { m_extVersion = value; }
		}
		#endregion 

	}

	#endregion	

	#region PhoneDescriptorList 

	[Serializable]
	public class PhoneDescriptorList : ICollection
	{
		protected ArrayList m_list;

		////////////////////////////////////
		#region CONSTRUCTORS

		public PhoneDescriptorList()
		{
			// The synchronized wrapper guards single calls on the list. SyncRoot below returns
			// this list object, and IsSynchronized reports false.
			m_list = ArrayList.Synchronized( new ArrayList() );
		}

		#endregion CONSTRUCTORS

		/////////////////////////////////
		#region PROPERTIES

		public ArrayList List
		{
			get { return m_list; }
			set { m_list = value;	}
		}

		#endregion PROPERTIES

		////////////////////////////////////
		#region METHODS
	
		public void Clear()
		{
			m_list.Clear();
		}

		public void Add( PhoneDescriptor device )
		{
			// There is no duplicate check, so the same device can be added more than once.
			m_list.Add( device );
		}

		/// <summary>
		/// Behaves the same as RemoveAt, including the range check that throws
		/// IndexOutOfRangeException before the ArrayList is touched.
		/// </summary>
		public void Remove( int index )
		{
			if( index >= Count || index < 0 )
				throw new IndexOutOfRangeException( "The supplied index is out of range" );
			m_list.RemoveAt( index );
		}

		public void RemoveAt( int index )
		{
			if( index >= Count || index < 0 )
				throw new IndexOutOfRangeException( "The supplied index is out of range" );
			m_list.RemoveAt( index );
		}

		public void Remove( PhoneDescriptor device )
		{
			try
			{
				// Removes the first entry equal to device. PhoneDescriptor does not override
				// Equals, so only the same object matches.
				m_list.Remove( device );
			}
			catch
			{
			}
		}

		public PhoneDescriptor this[int index] 
		{
			get 
			{ 
				if( index >= Count || index < 0 )
					throw new IndexOutOfRangeException( "The supplied index is out of range" );
				return (PhoneDescriptor)m_list[index];
			}
		}

		public void Insert( int index, PhoneDescriptor device )
		{
			m_list.Insert( index, device );
		}

		public void CopyTo( Array array, int index )
		{
			m_list.CopyTo( array, index );
		}

		public int IndexOf( PhoneDescriptor device )
		{
			return m_list.IndexOf( device );
		}
		#endregion METHODS
		//////////////////////////////////////
		#region ICollection Implementation

		public int Count
		{
			get { return m_list.Count; }
		}


		public PhoneDescriptor Find( int devID)
		{
			foreach( PhoneDescriptor device in m_list )
			{
				if( device.ID == devID )
					return device;
			}
			return null;
		}

		public PhoneDescriptor Find( string name)
		{
			foreach( PhoneDescriptor device in m_list )
			{
				// The comparison ignores case: Find("lobby") matches a device named "Lobby".
				if( 0 == string.Compare( name, device.Name, true ) )
					return device;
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

		#endregion //ICollection Implementation 
		//////////////////////////////////////
		#region IEnumerable Implementation

		public IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}

		#endregion /IEnumerable Implementation 

		public override string ToString()
		{
			StringBuilder strBld = new StringBuilder();

			foreach( PhoneDescriptor desc in m_list )
			{
				// PhoneDescriptor has no ToString override, so each line is the type name that
				// object.ToString returns.
				strBld.Append( desc.ToString() );
				strBld.Append( "\n" );
			}
			return strBld.ToString();
		}
	}	
	#endregion
}
