/*
 * Serializable record for one telephone device: its number, name, type, BLF label and permission,
 * display flag, owner, current state and the CallDescriptor of its current call. A new device is
 * an idle extension with a display and BLF allowed.
 */
using System;
using System.Net.Sockets;
using System.Management;
using TorvoTix.UdpEvent;


namespace ElriNia
{
	[Serializable]
	public class DeviceDescriptor
	{
		// Fields.
		protected int m_id;
		protected string m_name;
		protected string m_number;
		protected int m_apiVersion;
		protected int m_extVersion;
		protected DeviceTypes m_type;
		protected bool	m_allowBlf;
		protected bool	m_hasDisplay;
		protected string m_label;
		protected DeviceStates m_state;
		protected string m_owner;
		protected CallDescriptor m_curCall;

		/////////////////////////////////
		#region CONSTRUCTORS

		public DeviceDescriptor()
		{
			m_name = string.Empty;
			m_number = string.Empty;
			m_id = 0;
			m_type = DeviceTypes.Extension;
			m_hasDisplay = true;
			m_allowBlf = true;
			m_label = string.Empty;
			m_state = DeviceStates.Idle;
			m_owner = string.Empty;
			m_curCall = null;
		}
		#endregion // CONSTRUCTORS
		/////////////////////////////////
		#region PROPERTIES

		public int ID
		{
			get { return m_id; }
			set { m_id = value; }
		}
		
		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public string Number
		{
			get { return m_number; }
			set { m_number = value; }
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

		public DeviceTypes DeviceType
		{
			get { return m_type; }
			// Any type other than Extension clears HasDisplay, but switching back to Extension
			// does not restore it. To keep HasDisplay true, set it after DeviceType.
			set { 
				m_type = value; 
				if( m_type != DeviceTypes.Extension )
					m_hasDisplay = false;
			}
		}

		public bool BlfEnabled
		{
			get { return m_allowBlf; }
			set { m_allowBlf = value; }
		}

		public bool HasDisplay
		{
			get { return m_hasDisplay; }
			set { m_hasDisplay = value; }
		}
		
		public string BlfLabel
		{
			get { return m_label; }
			set { m_label = value; }
		}

		public DeviceStates CurrentState
		{
			get { return m_state; }
			set { m_state = value; }
		}
		
		public CallDescriptor CurrentCall
		{
			get { return m_curCall; }
			set { m_curCall = value; }
		}

		public string Owner
		{
			get { return m_owner; }
			set 
			{ 
				// A null assignment stores an empty string instead.
				if( null == value )
					m_owner = string.Empty;
				else
					m_owner = value; 
			}
		}
		#endregion PROPERTIES
		
		public override string ToString()
		{
			// The number and the name joined by a slash, for example "201/Front Desk".
			return string.Format("{0}/{1}", m_number, m_name );
		}
	}
}
