using System;
using System.Collections;
using System.Text;

namespace ElriNia
{
	/// <summary>
	/// This is a container for PhoneDescriptor objects.
	/// </summary>

	[Serializable] 
	public class PhoneDescriptorList : ICollection
	{
		protected ArrayList m_list;					// the collection of PhoneDescriptor objects

		/// <summary>
		/// Constructor.
		/// </summary>
		public PhoneDescriptorList()
		{
			// Wrapping the list makes each single call on it thread-safe, but a sequence of calls,
			// such as a count check followed by a removal, is not one atomic step.
			m_list = ArrayList.Synchronized(new ArrayList());
		}

		/// <summary>
		/// The internal arraylist of devices.
		/// </summary>
		public System.Collections.ArrayList List
		{
			get { return m_list; }
			set { m_list = value; }
		}

		/// <summary>
		/// Clear the device list.
		/// </summary>
		public void Clear()
		{
			m_list.Clear();
		}

		/// <summary>
		/// Add a device to the list.
		/// </summary>
		/// <param name="device">A PhoneDescriptor.</param>
		public void Add( PhoneDescriptor device )
		{
			m_list.Add( device );
		}

		/// <summary>
		/// Remove the device at position.
		/// </summary>
		public void Remove( int index )
		{
			// The index must be from 0 to Count - 1; anything else throws
			// IndexOutOfRangeException.
			if ( index >= this.Count || index < 0 )
			{
				throw new System.IndexOutOfRangeException("The supplied index is out of range");
			}
			m_list.RemoveAt( index );
		}

		/// <summary>
		/// Remove the device at position.
		/// </summary>
		public void RemoveAt( int index )
		{
			if ( index >= this.Count || index < 0 )
			{
				throw new System.IndexOutOfRangeException("The supplied index is out of range");
			}
			m_list.RemoveAt( index );
		}

		/// <summary>
		/// Remove the supplied device object from this list.
		/// </summary>
		/// <param name="device">A reference to a PhoneDescriptor object.</param>
		public void Remove( PhoneDescriptor device )
		{
			try
			{
				// Removing an object that is not in the list leaves the list unchanged.
				m_list.Remove( device );
			}
			catch { }
		}

		/// <summary>
		/// Navigate the list by returning the device at position index.
		/// </summary>
		public PhoneDescriptor this[int index] 
		{
			get 
			{
				if ( index >= this.Count || index < 0 )
				{
					throw new System.IndexOutOfRangeException("The supplied index is out of range");
				}
				return (PhoneDescriptor)m_list[index];
			}
		}

		/// <summary>
		/// Insert a PhoneDescriptor object into this list.
		/// </summary>
		/// <param name="index">The position in the list that this object will be placed.</param>
		/// <param name="device">A PhoneDescriptor object.</param>
		public void Insert( int index, PhoneDescriptor device )
		{
			// The index may equal Count, which appends the device to the end.
			m_list.Insert( index, device );
		}

		/// <summary>
		/// Copy the contents of this list into an array.
		/// </summary>
		public void CopyTo( Array array, int index )
		{
			m_list.CopyTo( array, index );
		}

		/// <summary>
		/// Find the supplied device and return its position in the list.
		/// </summary>
		/// <param name="device">A PhoneDescriptor object.</param>
		/// <returns>The position in the list that contains the supplied PhoneDescriptor object.</returns>
		public int IndexOf( PhoneDescriptor device )
		{
			return m_list.IndexOf( device );
		}

		/// <summary>
		/// Return the total number of devices contained in this list.
		/// </summary>
		public int Count
		{
			get { return m_list.Count; }
		}

		/// <summary>
		/// Find a PhoneDescriptor object in this collection by 
		/// its device ID.
		/// </summary>
		/// <param name="devID">The id of the device.</param>
		/// <returns>A reference to a PhoneDescriptor object.</returns>
		public PhoneDescriptor Find( int devID )
		{
			PhoneDescriptor device;

			// Returns the first device with a matching ID, or null if none matches.
			for (int i = 0; i < m_list.Count; i++)
			{
				device = (PhoneDescriptor)m_list[ i ];

				if (device.ID == devID)
				{
					return device;
				}
			}
			return null;
		}

		/// <summary>
		/// Find a PhoneDescriptor object in this collection by its name.
		/// </summary>
		/// <param name="name">The name of the device.</param>
		/// <returns>A reference to a PhoneDescriptor object.</returns>
		public PhoneDescriptor Find( string name )
		{
			PhoneDescriptor device;

			for (int i = 0; i < m_list.Count; i++)
			{
				device = (PhoneDescriptor)m_list[ i ];

				// The comparison ignores case and uses the current culture, so "Desk" matches
				// "DESK". The first match is returned.
				if (String.Compare(name, device.Name, true) == 0)
				{
					return device;
				}
			}
			return null;
		}

		#region ICollection Members

		public object SyncRoot
		{
			get { return this; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}
		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}
		#endregion

		/// <summary>
		/// Override. Return a list of device name.
		/// </summary>
		public override string ToString()
		{
			StringBuilder s = new StringBuilder();

			// Each device's text is followed by a newline, so an empty list gives an empty string.
			for (int i = 0; i < m_list.Count; i++)
			{
				PhoneDescriptor device = this[ i ];
				s.Append( device.ToString() );
				s.Append( "\n" );
			}
			return s.ToString();
		}

	}

}
