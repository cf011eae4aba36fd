/*
 * SelteLioDeviceList keeps SelteLioDevice objects in a synchronized ArrayList and adds
 * range-checked index reads plus linear lookups by DeviceName, DeviceID and descriptor Number.
 * Each lookup scans from the start and returns the first match, or null if none.
 */
using System;
using System.Collections;

namespace ElriNia
{
	/// <summary>
	/// Summary description for SelteLioDeviceList.
	/// </summary>
	[Serializable]
	public class SelteLioDeviceList : ICollection
	{
		protected ArrayList m_list;
		
		public SelteLioDeviceList()
		{
			m_list = ArrayList.Synchronized(new ArrayList());
		}
		
		public ArrayList List
		{
			get { return m_list;}
			set { m_list = value;}
		}
		
		public void Clear()
		{
			m_list.Clear();
		}
		
		public void Add(SelteLioDevice device)
		{
			// Duplicates are not checked, so lookups can only reach the first of them.
			m_list.Add(device);
		}
		
		public void RemoveAt(int index)
		{
			if(index >= Count || index <0)
			{
				throw new IndexOutOfRangeException("The supplied index is out of range");
			}	
			
			m_list.RemoveAt(index);
		}
		
		public void Remove(SelteLioDevice device)
		{
			try
			{
				m_list.Remove(device);
			}
			catch{}
		}
		
		/// <summary>
		/// Read-only indexer; an index below 0 or at or past Count throws IndexOutOfRangeException.
		/// </summary>
		public SelteLioDevice this[int index] 
		{
			get 
			{
				if(index >= Count || index <0)
				{
					throw new IndexOutOfRangeException("The supplied index is out of range");
				}			
				return (SelteLioDevice)m_list[index];
			}	
		}
		
		public void Insert(int index, SelteLioDevice device)
		{
			m_list.Insert(index, device);
		}
		
		public void CopyTo(Array array, int index)
		{
			m_list.CopyTo(array, index);
		}
		
		public int IndexOf(SelteLioDevice device)
		{
			return m_list.IndexOf(device);
		}
		
		public int Count
		{
			get {return m_list.Count; }
		}

		public SelteLioDevice Find(string name)
		{
			for(int i=0;i<m_list.Count;i++)
			{
				SelteLioDevice p = (SelteLioDevice)m_list[i];
				// Case-sensitive match; a null name throws once the list has any device, while an
				// empty list returns null.
				if(name.Equals(p.DeviceName))
				{
					return p;
				}
			}
			return null;
		}

		public SelteLioDevice Find(int devID)
		{
			for(int i=0;i<m_list.Count;i++)
			{
				SelteLioDevice p = (SelteLioDevice)m_list[i];
				if(p.DeviceID==devID)
				{
					return p;
				}
			}
			return null;
		}
		
		public SelteLioDevice FindByNumber(string number)
		{
			for(int i=0;i<m_list.Count;i++)
			{
				SelteLioDevice p = (SelteLioDevice)m_list[i];
				// Devices without a Descriptor are skipped; the Number match is case-sensitive.
				if(p.Descriptor!=null && p.Descriptor.Number.Equals(number))
				{
					return p;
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
		
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// One ToString line per device, each ending in "\n".
			for(int i=0;i<m_list.Count;i++)
			{
				SelteLioDevice dev = (SelteLioDevice)this[i];
				sb.Append(dev.ToString());
				sb.Append("\n");
			}
			return sb.ToString();
		}		
	}
}
