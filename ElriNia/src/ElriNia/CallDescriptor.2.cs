/*
 * Describes one telephone call: caller, called and redirecting numbers and names, line address,
 * trunk, state history with timestamps, direction, and the handles of child calls.
 * CallDescriptorList keeps a collection of these descriptors. Each new descriptor takes a handle
 * from a process-wide counter guarded by a lock. That handle is the call's identity, because
 * Equals, GetHashCode and the lookups in CallDescriptorList compare handles only. ToIniString and
 * fromIniString turn a descriptor into CRLF-separated key=value text and back. The State setter
 * records the previous state, the change time and the first connect time as a call moves between
 * states.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Collections;
using TorvoTix.UdpEvent;

namespace ElriNia
{
	/// <summary>
	/// The constructor starts every field at a neutral value: empty strings, -1 for trunk and
	/// address, Unknown state and origin, Direct reason and kind 1. IsValid becomes true only when
	/// State is set to Connected or when a caller sets it directly.
	/// </summary>
	[Serializable]
	public class CallDescriptor : ICloneable
	{
		
		/// <summary>
		/// Shared by every instance and advanced only while holding s_handleLock, so descriptors
		/// built on different threads at the same time get different handles.
		/// </summary>
		static int NextHandle = TAPI_FIRST_HANDLE;
		/// <summary>
		/// All handle allocation in the constructor runs under this one lock, so the read,
		/// increment and wrap of NextHandle happen as one step.
		/// </summary>
		private static readonly object s_handleLock = new object();

		// Constants.
		private const int TAPI_FIRST_HANDLE		= 0x10000;	// 65536
		/// <summary>
		/// Once the counter passes this value, it wraps back to the start of the range at
		/// TAPI_FIRST_HANDLE.
		/// </summary>
		private const int TAPI_MAX_HANDLE		= 0x11000;	// 69632


		// Fields.
		protected string m_displayID;
		protected string m_callerID;
		protected string m_callerName;
		protected string m_calledID;
		protected string m_calledName;
		protected string m_redirectID;
		protected string m_redirectName;
		protected string m_parkLoc;
		protected int m_handle;
		protected int m_trunk;
		protected int m_address;
		protected int m_kind;
		protected CallStates m_state;
		protected CallStates m_prevState;
		protected DateTime m_createTime;
		protected DateTime m_lastChangeTime;
		protected DateTime m_connectTime;
		protected bool	m_outbound;
		protected CallOrigins m_origin;
		protected bool	m_isChild;
		protected bool	m_hidden;
		protected bool	m_valid;
		protected bool	m_isConf;
		protected bool	m_isConsult;
		protected bool	m_connected;
		protected bool	m_recalling;
		protected ArrayList	m_kids;
		protected bool	m_redirect;
		protected int m_completionId;
		protected CallReasons	m_reason;


		// Constructors
		public CallDescriptor()
		{
			m_displayID = string.Empty;
			m_callerID = string.Empty;		
			m_callerName = string.Empty;		
			m_calledID = string.Empty;		
			m_calledName = string.Empty;       
			m_redirectID = string.Empty;	   
			m_redirectName = string.Empty;	   
			m_parkLoc = string.Empty;
			
			// The counter is raised both before and after the handle is taken, so each
			// construction moves it by two. Starting from 0x10000, the first descriptor gets
			// 0x10001 and leaves the counter at 0x10002; the next one gets 0x10003. If the counter
			// is 0x11000 on entry, the first increment makes it 0x11001, the reset sets it to
			// 0x10000, and that value is handed out.
			lock (s_handleLock)
			{
			NextHandle++;
			if (NextHandle > TAPI_MAX_HANDLE)
			{
				NextHandle = TAPI_FIRST_HANDLE;
			}		
			m_handle = NextHandle++;
			}
	
			m_trunk = -1;
			m_address = -1;
			m_state = CallStates.Unknown;
			m_createTime = System.DateTime.Now;
			m_lastChangeTime = System.DateTime.Now;
			m_connectTime = System.DateTime.MinValue;
			m_outbound = false;
			m_origin = CallOrigins.Unknown;
			m_isChild = false;
			m_hidden = false;
			m_valid = false;
			m_connected = false;
			m_isConf = false;
			m_isConsult = false;
			m_kind = 1;
			// Child calls are stored as boxed int handles, not as descriptor references, in a list
			// wrapped by ArrayList.Synchronized.
			m_kids = ArrayList.Synchronized( new ArrayList() );
			m_redirect = false;
			m_recalling = false;
			m_completionId = 0;
			m_reason = CallReasons.Direct;
		}

		// This is here to take care of the overhead that goes along with making a new call.
		static public CallDescriptor fromIniString( string text )
		{
			// This new descriptor takes a handle from the shared counter even when the text has
			// its own Handle line; that line then overwrites it.
			CallDescriptor desc = new CallDescriptor();

			try 
			{
				// Lines are split only on CRLF. Text that uses bare LF stays a single line, and
				// everything after its first '=' becomes one value.
				string[] lines = text.Split( new string[] {"\r\n"}, StringSplitOptions.RemoveEmptyEntries );

				foreach( string line in lines )
				{
					int indx = line.IndexOf( '=' );
					// Lines with no '=', or with '=' as the first character, are skipped. Keys
					// match without regard to case, and unknown keys are ignored.
					if( indx > 0 )
					{
						string key		= line.Substring(0,indx);
						string value	= line.Substring(indx+1);

						// Numeric keys use Int32.Parse. A non-numeric value throws; the catch logs
						// it and stops reading, so the remaining lines are lost but fields already
						// set are kept. State is assigned through its property, so "State=" also
						// updates PreviousState and the change time, and for Connected it sets
						// IsValid and ConnectTime.
						if( 0 == string.Compare( key, "Handle", true ) )
							desc.Handle = Int32.Parse( value );
						
						else if( 0 == string.Compare( key, "Address", true ) )
							desc.Address = Int32.Parse( value );
	
						else if( 0 == string.Compare( key, "State", true ) )
							desc.State = (CallStates)Int32.Parse( value );

						else if( 0 == string.Compare( key, "Reason", true ) )
							desc.Reason = (CallReasons)Int32.Parse( value );

						else if( 0 == string.Compare( key, "Origin", true ) )
							desc.Origin = (CallOrigins)Int32.Parse( value );

						else if( 0 == string.Compare( key, "Trunk", true ) )
							desc.Trunk = Int32.Parse( value );

						else if( 0 == string.Compare( key, "CallerID", true ) )
							desc.CallerID = value;

						else if( 0 == string.Compare( key, "CallerName", true ) || 0 == string.Compare( key, "CallerIDName", true ) )
							desc.CallerName = value;

						else if( 0 == string.Compare( key, "CalledID", true ) )
							desc.CalledID = value;

						else if( 0 == string.Compare( key, "CalledName", true ) || 0 == string.Compare( key, "CalledIDName", true ) )
							desc.CalledName = value;

						else if( 0 == string.Compare( key, "RedirectingID", true ) )
							desc.RedirectingID = value;

						else if( 0 == string.Compare( key, "RedirectingName", true ) || 0 == string.Compare( key, "RedirectingIDName", true ) )
							desc.RedirectingName = value;
					}
				}
			}
			catch( Exception ex ) 
			{
				// Errors never reach the caller: the partly filled descriptor is still returned.
				LogUtil.Log("CallDescriptor.fromIniString Error: {0}", ex.Message );
			}

			return desc;
		}

		public override string ToString()
		{
			string s = m_displayID;

			s = string.Empty;

			// An outbound call shows the called number and any other call shows the caller number.
			// If that number is empty, the text starts directly with "On key".
			if (m_outbound)
			{
				if (!string.IsNullOrEmpty(m_calledID))
					s = m_calledID;
			}
			else if (!string.IsNullOrEmpty(m_callerID))
				s = m_callerID;

			if (s.Length > 0)
				s += " ";
			
			// Trunk appears only when it is positive, and the handle is printed in lowercase hex.
			// Example: an inbound caller 200 on address 3, trunk 0, handle 65537, kind 1, state
			// Offering gives "200 On key 3 Handle 10001 Kind 1 State Offering".
			if (m_trunk > 0)
				s += string.Format("On key {0} Trunk {1} Handle {2} Kind {3} State {4}",
					m_address, m_trunk, Convert.ToString(m_handle, 16), m_kind, m_state);
			else
				s += string.Format("On key {0} Handle {1} Kind {2} State {3}",
					m_address, Convert.ToString(m_handle, 16), m_kind, m_state);

			return s;

		}

		/// <summary>
		/// The default form includes the name lines.
		/// </summary>
		public string ToIniString() { return ToIniString( true ); }

		/// <summary>
		/// Handle, State, Address, Reason and Origin are always written as numbers. Empty number
		/// and name fields are left out. Name lines use the keys CalledIDName, CallerIDName and
		/// RedirectingIDName, which fromIniString also reads.
		/// </summary>
		public string ToIniString( bool includeNames )
		{
			StringBuilder sb = new StringBuilder();

			// We always need these.
			sb.Append( "Handle=" );
			sb.Append( m_handle.ToString() );
			sb.Append("\r\n");

			sb.Append( "State=" );
			sb.Append( Convert.ToInt32( m_state ).ToString() );
			sb.Append("\r\n");

			sb.Append( "Address=" );
			sb.Append( Convert.ToString( m_address ) );
			sb.Append("\r\n");

			// Writing changes the descriptor itself: an Unknown reason is replaced by Direct in
			// the field, not only in the output.
			sb.Append( "Reason=" );
			// Default to Direct if we don't have a reason.
			if( CallReasons.Unknown == m_reason )
				m_reason = CallReasons.Direct;
			sb.Append( Convert.ToInt32( m_reason ) );
			sb.Append("\r\n");

			sb.Append( "Origin=" );
			sb.Append( Convert.ToInt32( m_origin ).ToString() );
			sb.Append("\r\n");

			// Now for the good stuff...
			if( !string.IsNullOrEmpty( m_calledID ) )
			{
				sb.Append( "CalledID=" );
				sb.Append( m_calledID );
				sb.Append("\r\n");
			}
			// The number lines follow in the order called, caller, redirecting. When includeNames
			// is true, each name line comes right after its number.
			if( includeNames )
			{
				if( !string.IsNullOrEmpty( m_calledName ) )
				{
					sb.Append( "CalledIDName=" );
					sb.Append( m_calledName );
					sb.Append(  "\r\n" );
				}
			}
			if( !string.IsNullOrEmpty( m_callerID ) )
			{
				sb.Append( "CallerID=" );
				sb.Append( m_callerID );
				sb.Append("\r\n");
			}
			if( includeNames )
			{
				if( !string.IsNullOrEmpty( m_callerName ) )
				{
					sb.Append( "CallerIDName=" );
					sb.Append( m_callerName );
					sb.Append("\r\n");
				}
			}
			if( !string.IsNullOrEmpty( m_redirectID ) )
			{
				sb.Append( "RedirectingID=" );
				sb.Append( m_redirectID );
				sb.Append("\r\n");
			}
			if( includeNames )
			{
				if( !string.IsNullOrEmpty( m_redirectName ) )
				{
					sb.Append( "RedirectingIDName=" );
					sb.Append( m_redirectName );
					sb.Append("\r\n");
				}
			}
			
			// Trunk, Kind, the flags and the times are not written. A descriptor read back through
			// fromIniString therefore has Trunk -1, Kind 1 and a new CreateTime.
			return sb.ToString();
		}

		/// <summary>
		/// The descriptor built first is replaced by MemberwiseClone, which copies fields
		/// shallowly. The clone keeps the same handle, so it Equals the original. It also shares
		/// the same child list object, so AddChild on one shows on the other. Building the first
		/// descriptor still advances the shared handle counter, and that descriptor is what gets
		/// returned if MemberwiseClone throws.
		/// </summary>
		public object Clone()
		{	
			CallDescriptor clone = new CallDescriptor();

			try 
			{
				clone = this.MemberwiseClone() as CallDescriptor;
			} 
			catch 
			{
			}
			return clone;
		}

		////////////////////////////////////////
		#region PROPERTIES

		public string DisplayID
		{
			get { return m_displayID; }
			set { m_displayID = value; }
		}
		
		public string CallerID
		{
			get { return m_callerID; }
			set { m_callerID = value; }
		}

		public string CallerName
		{
			get { return m_callerName; }
			set { m_callerName = value; }
		}
		
		public string CalledID
		{
			get { return m_calledID; }
			set { m_calledID = value; }
		}

		public string CalledName
		{
			get { return m_calledName; }
			set { m_calledName = value; }
		}

		public string RedirectingID
		{
			get { return m_redirectID; }
			set { m_redirectID = value; }
		}

		public string RedirectingName
		{
			get { return m_redirectName; }
			set { m_redirectName = value; }
		}
		
		public int Handle
		{
			get { return m_handle; }
			set { m_handle = value; }
		}
		
		public int Trunk
		{
			get { return m_trunk; }
			set { m_trunk = value; }
		}

		public int Address
		{
			get { return m_address; }
			set { m_address = value; }
		}

		public int Kind
		{
			get { return m_kind; }
			set { m_kind = value; }
		}

		public CallStates State
		{
			get { return m_state; }
			set
			{
				// PreviousState and LastStateChangeTime change only when the new value differs;
				// setting the same state again leaves both as they are.
				if (value != m_state)
				{
					m_prevState = m_state;
					m_lastChangeTime = System.DateTime.Now;
				}
				m_state = value;

				// Once connected we have to know that we've been connected
				// so that when we transition to Offering again, we'll know
				// that this is really hold-this-call and not a new incoming
				// call.
				if ( m_prevState == CallStates.Connected )
					m_connected = true;
				
				// HasBeenConnected is set when the call leaves Connected, not while it is first
				// connected. ConnectTime keeps the first connection, with MinValue marking it as
				// unset. Example: setting Offering, then Connected, then Offering leaves
				// PreviousState Connected, HasBeenConnected true and ConnectTime at the first
				// connect.
				if( m_state == CallStates.Connected )
				{
					m_valid = true;
					if( m_connectTime.Equals( System.DateTime.MinValue ) )
						m_connectTime = System.DateTime.Now;
				}
			}
		}

		public CallStates PreviousState
		{
			get { return m_prevState; }
			set { m_prevState = value; }
		}

		public bool Outbound
		{
			get { return m_outbound; }
			set 
			{ 
				m_outbound = value;
				// Setting Outbound also overwrites Origin with Outbound or Inbound. Setting Origin
				// directly afterwards does not change Outbound.
				if( m_outbound )
					Origin = CallOrigins.Outbound;
				else
					Origin = CallOrigins.Inbound;
			}
		}

		public bool Inbound
		{
			get { return !m_outbound; }
		}

		public CallOrigins Origin
		{
			get { return m_origin; }
			set { m_origin = value; }
		}

		public string ParkLocation
		{
			get { return m_parkLoc; }
			set { m_parkLoc = value; }
		}

		public bool IsChildCall
		{
			get { return m_isChild; }
			set { m_isChild = value; }
		}
		
		public bool IsHidden
		{
			get { return m_hidden; }
			set { m_hidden = value; }
		}
		
		public bool IsValid
		{
			get { return m_valid; }
			set { m_valid = value; }
		}

		public bool IsConferenceCall
		{
			get { return m_isConf; }
			set { m_isConf = value; }
		}

		public bool IsConsultCall
		{
			get { return m_isConsult; }
			set { m_isConsult = value; }
		}

		public bool IsRecalling
		{
			get { return m_recalling; }
			set { m_recalling = value; }
		}

		public System.DateTime CreateTime
		{
			get { return m_createTime; }
			set { m_createTime = value; }
		}

		public System.DateTime ConnectTime
		{
			get { return m_connectTime; }
			set { m_connectTime = value; }
		}

		public System.DateTime LastStateChangeTime
		{
			get { return m_lastChangeTime; }
			set { m_lastChangeTime = value; }
		}

		public bool	HasBeenConnected
		{
			get { return m_connected; }
			set { m_connected = value; }
		}

		public bool	CanRedirect
		{
			// This reads true only while the flag is set and the call is Offering. The setter
			// stores only the flag.
			get { return m_redirect && m_state == CallStates.Offering ; }
			set { m_redirect = value; }
		}

		public int CompletionId
		{
			get { return m_completionId; }
			set { m_completionId = value; }
		}

		public CallReasons Reason
		{
			get { return m_reason; }
			set { m_reason = value; }
		}

		public int ChildCallCount
		{
			get 
			{ 
				if( null == m_kids )
					return 0;
				else
					return m_kids.Count;  
			}
		}

		#endregion // PROPERTIES

		///////////////////////////////////////
		#region METHODS

		public int GetChildHandleAt( int idx )
		{
			// Returns -1 for a missing list or any index outside the list.
			if( null == m_kids )
				return -1;
			if( idx < 0 || idx >= m_kids.Count )
				return -1;
			
			return (int)m_kids[idx];
		}

		public bool HasChild( int handle )
		{						
			if( null != m_kids )
			{
				foreach( int hndl in m_kids )
				{
					if( hndl == handle )
						return true;
				}
			}
			
			return false;
		}

		public void AddChild( int handle )
		{
			// Adding a handle that is already present does nothing.
			if( false == HasChild( handle ) )
				m_kids.Add( handle );
		}
		
		public void RemoveChild( int handle )
		{
			try
			{
				// Removing a handle that is not in the list leaves the list unchanged.
				m_kids.Remove( handle );
			}
			catch
			{
			}
		}

		public void RemoveAllChildren()
		{
			if( null != m_kids )
			{
				m_kids.Clear();
			}
		}
	
		/// <summary>
		/// Two descriptors are equal when their handles match, whatever their other fields hold.
		/// Any other object falls back to reference equality. GetHashCode uses the same handle, so
		/// hashing agrees with Equals.
		/// </summary>
		public override bool Equals (object obj)
		{
			if( obj is CallDescriptor )
				return (( CallDescriptor )obj).Handle == m_handle;
			
			return base.Equals (obj);
		}
	
		public override int GetHashCode ()
		{
			return m_handle.GetHashCode ();
		}

		#endregion // METHODS
	}

	/// <summary>
	/// A list of descriptors keyed by handle, stored in a synchronized ArrayList. SyncRoot returns
	/// this list object rather than the inner list's root, and IsSynchronized reports false.
	/// </summary>
	[Serializable]
	public class CallDescriptorList : ICollection
	{
		protected ArrayList m_list;

		////////////////////////////////////
		#region CONSTRUCTORS

		public CallDescriptorList()
		{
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

		/// <summary>
		/// Adds or replaces: a descriptor whose handle is already present overwrites that entry in
		/// place, so Add keeps one entry per handle. Insert makes no such check.
		/// </summary>
		public void Add( CallDescriptor desc )
		{
			int indx = IndexOf( desc.Handle );
			if( indx < 0 )
				m_list.Add( desc );
			else
				m_list[indx] = desc;
		}

		public void RemoveAt( int index )
		{
			if( index >= Count || index < 0 )
				throw new IndexOutOfRangeException( "The supplied index is out of range" );
			m_list.RemoveAt( index );
		}

		public void Remove( CallDescriptor desc )
		{
			try
			{
				// ArrayList.Remove matches through Equals, so this removes the first entry with
				// the same handle, even if it is a different object.
				m_list.Remove( desc );
			}
			catch
			{
			}
		}

		public CallDescriptor this[int index] 
		{
			get 
			{ 
				if( index >= Count || index < 0 )
					throw new IndexOutOfRangeException( "The supplied index is out of range" );
				return (CallDescriptor)m_list[index];
			}
			set 
			{
				if( index >= Count || index < 0 )
					throw new IndexOutOfRangeException( "The supplied index is out of range" );
				m_list[index] = value;
			}
		}

		/// <summary>
		/// Returns null when no descriptor has the handle.
		/// </summary>
		public CallDescriptor Find( int handle )
		{
			foreach( CallDescriptor desc in m_list )
			{
				if( desc.Handle == handle )
					return desc;
			}
			return null;
		}

		public void Insert( int index, CallDescriptor desc )
		{
			m_list.Insert( index, desc );
		}

		public void CopyTo( Array array, int index )
		{
			m_list.CopyTo( array, index );
		}

		public int IndexOf( CallDescriptor desc )
		{
			// This also matches by handle, through the overridden Equals.
			return m_list.IndexOf( desc );
		}

		public int IndexOf( int handle )
		{
			for( int i = 0; i < m_list.Count; i++ )
			{
				if( handle == ((CallDescriptor)m_list[i]).Handle )
					return i;
			}
			return -1;
		}

		public bool Contains( CallDescriptor desc )
		{
			for( int i = 0; i < m_list.Count; i++ )
			{
				if( desc.Handle == ((CallDescriptor)m_list[i]).Handle )
					return true;
			}
			return false;
		}
		#endregion METHODS
		//////////////////////////////////////
		#region ICollection Implementation

		public int Count
		{
			get { return m_list.Count; }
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

		/// <summary>
		/// Builds one line per descriptor, in list order, each ending with LF.
		/// </summary>
		public override string ToString()
		{
			StringBuilder strBld = new StringBuilder();

			foreach( CallDescriptor desc in m_list )
			{
				strBld.Append( desc.ToString() );
				strBld.Append( "\n" );
			}
			return strBld.ToString();
		}

	}
}
