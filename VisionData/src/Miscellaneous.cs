/*
 * Two serializable holders with no behaviour beyond their properties: ImportFile keeps a file's
 * generated id, original name, change flag and modification time, and AudioDevice keeps a device's
 * name, numeric id, location and on-server flag.
 */
using System;

namespace Vision.Data
{
	#region ImportFile class
	[Serializable()]
	public class ImportFile
	{
		protected string m_id;
		protected string m_origName;
		protected bool m_changed;
		protected DateTime m_modTime;

		public ImportFile()
		{
			// Each instance gets a fresh GUID string as its id unless UniqueID is set later.
			m_id = Guid.NewGuid().ToString();
			m_origName = string.Empty;
			m_changed = false;
			m_modTime = DateTime.Now;
		}

		public string UniqueID
		{
			get{ return m_id; }
			set{ m_id=value; }
		}

		public string OriginalName
		{
			get{ return	m_origName; }
			set{ m_origName = value; }
		}

		public bool Changed
		{
			get{ return m_changed; }
			set{ m_changed = value; }
		}

		public DateTime ModTime
		{
			get{ return m_modTime; }
			set{ m_modTime = value; }
		}

	}
	#endregion

	#region AudioDevice
	[Serializable()]
	public class AudioDevice
	{
		internal string m_name;
		internal int m_id;
		internal string m_location;
		internal bool m_server;

		public AudioDevice()
		{
			// -1 marks that no device id is assigned; both constructors set OnServer to true and
			// Location to empty.
			m_id=-1;
			m_name = null;
			m_location = string.Empty;
			m_server = true;
		}

		public AudioDevice(string name, int id)
		{
			m_name = name;
			m_id = id;
			m_location = string.Empty;
			m_server = true;
		}

		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public int DeviceID
		{
			get { return m_id; }
			set { m_id = value; }
		}

		public bool OnServer
		{
			get { return m_server; }
			set { m_server = value; }
		}

		public string Location
		{
			get { return m_location; }
			set { m_location = value; }
		}
	}
	#endregion // end of AudioDevice
}
