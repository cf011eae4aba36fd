using System;
using System.Collections;
using System.Text;

namespace ElriNia
{
	/// <summary>
	/// A collection that has a list of devices in it.
	/// </summary>
	[Serializable()]
	public class SelteLioDeviceList : ICollection
	{
		//
		// The internal list that holds all of the devices.
		//
		protected ArrayList			m_list;

		/// <summary>
		/// Creates an empty list that can hold devices.
		/// </summary>
		public SelteLioDeviceList()
		{
			// Each single call on the wrapper takes the list's lock, but a sequence such as a
			// Count check followed by an index read is not atomic as a whole.
			m_list	= ArrayList.Synchronized( new ArrayList() );
		}

		/// <summary>
		/// Used to get a reference to the list being used. For performance reasons it may be neccassry to get the list object
		/// directly and use it instead of this class for large sets of data.
		/// </summary>
		public ArrayList List
		{
			// Every member reads m_list at call time, so an assigned list replaces the
			// synchronized wrapper unless the caller wraps it too.
			set	{ m_list = value;	}
			get	{ return m_list;	}
		}

		/// <summary>
		/// Clears the collection of anything in it.
		/// </summary>
		public void Clear()
		{
			m_list.Clear();
		}

		/// <summary>
		/// Adds a new device to the end of the list.
		/// </summary>
		/// <param name="device"></param>
		public void Add( SelteLioDevice device )
		{
			m_list.Add( device );
		}

		/// <summary>
		/// Removes the Device at a given index from the list of devices.
		/// </summary>
		/// <param name="index"></param>
		public void RemoveAt( int index )
		{
			// Checked here so callers get IndexOutOfRangeException instead of the
			// ArgumentOutOfRangeException that ArrayList throws.
			if( index >= Count || index < 0 ){
				throw new IndexOutOfRangeException("The supplied index is out of range");
			}
			m_list.RemoveAt( index );	
		}

		/// <summary>
		/// Removes the Indicated device from the list.
		/// </summary>
		/// <param name="device"></param>
		public void Remove( SelteLioDevice device )
		{
			try{
				// Only the first equal entry is removed, and a device not in the list leaves it
				// unchanged.
				m_list.Remove( device );
			}
			catch{}
		}

		/// <summary>
		/// Gets or sets the device at a given index.
		/// </summary>
		public SelteLioDevice this[int index]
		{
			// The application should catch any IndexOutOfRangeExceptions.
			get
			{ 
				if( index >= Count || index < 0 ){
					throw new IndexOutOfRangeException("The supplied index is out of range");
				}
				return (SelteLioDevice)m_list[index];
			}
		}

		/// <summary>
		/// Inserts the device before the index and moves all the devices having an index greater then the index.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="device"></param>
		public void Insert( int index, SelteLioDevice device )
		{
			// No range check: an index equal to Count appends, and one outside 0..Count makes
			// ArrayList throw ArgumentOutOfRangeException.
			m_list.Insert( index, device );
		}

		/// <summary>
		/// Copies the member of this collection to a given set
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		public void CopyTo( Array array, int index )
		{
			m_list.CopyTo( array, index );
		}

		/// <summary>
		/// Gets the index of the given device.
		/// </summary>
		/// <param name="device"></param>
		/// <returns></returns>
		public int IndexOf( SelteLioDevice device )
		{
			// Returns -1 when the device is absent.
			return m_list.IndexOf( device );
		}

		/// <summary>
		/// Returns the number of device in the collection.
		/// </summary>
		public int Count
		{
			get{ return m_list.Count;	}
		}

		/// <summary>
		/// Finds a device with a matching name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public SelteLioDevice Find( string name )
		{
			SelteLioDevice	device;

			for( int i = 0; i < m_list.Count; i++ )
			{
				device	= (SelteLioDevice)m_list[i];
				// The name is the receiver, so a null name throws, while a null DeviceName simply
				// does not match.
				if( name.Equals( device.DeviceName ) )
				{
					return device;
				}
			}
			return null;
		}

		/// <summary>
		/// Finds a device with a matching ID.
		/// </summary>
		/// <param name="devID"></param>
		/// <returns></returns>
		public SelteLioDevice Find( int devID )
		{
			SelteLioDevice	device;

			for( int i = 0; i < m_list.Count; i++ )
			{
				device	= (SelteLioDevice)m_list[i];
				// The first device with this ID wins; later duplicates are never reached.
				if( device.DeviceID == devID )
				{
					return device;
				}
			}
			return null;
		}

		/// <summary>
		/// Finds a device with a matching number.
		/// </summary>
		/// <param name="number"></param>
		/// <returns></returns>
		public SelteLioDevice FindByNumber( string number )
		{
			SelteLioDevice	device;

			for( int i = 0; i < m_list.Count; i++ )
			{
				device	= (SelteLioDevice)m_list[i];
				// Devices without a descriptor are skipped.
				if( device.Descriptor != null )
				{
					if( device.Descriptor.Number.Equals( number ) )
					{
						return device;
					}
				}
			}
			return null;
		}


		/// <summary>
		/// Gets the sync root.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// This data structure is not syncronized.
		/// </summary>
		public bool IsSynchronized
		{
			get{ return false;	}
		}


		/// <summary>
		/// Gets the enumerator to be used for this list.
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetEnumerator()
		{
			// Changing the list while enumerating makes the next MoveNext throw
			// InvalidOperationException.
			return m_list.GetEnumerator();
		} 

		/// <summary>
		/// Converts this object into a string for debugging.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			StringBuilder	sb				= new StringBuilder();
			SelteLioDevice			device;

			for( int i = 0; i < m_list.Count; i++)
			{
				// An empty list yields an empty string.
				device	= this[i];
				sb.Append( device.ToString() );
				sb.Append("\n");
			}
			return sb.ToString();
		}



	}
}
