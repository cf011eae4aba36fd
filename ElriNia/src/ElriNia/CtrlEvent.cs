/*
 * Declares the serializable argument and data types that carry RTC session, message, error and
 * member notifications, along with the button layout model of a device. Each RTC argument class
 * derives from CtiEventArgs and exposes an EventType. RtcEventArgs returns the type it was built
 * with, while the message, error and member classes return a fixed type. ButtonDef builds a key's
 * ID and description from its key type and number. ButtonList holds ButtonDef items in an
 * ArrayList, checks indexes itself and finds buttons by ID.
 */
using System;
using TorvoTix.UdpEvent;

namespace ElriNia
{
	/// <summary>
	/// Defines the delegate signature required for the device control
	/// event notifications.
	/// </summary>
	[Serializable]
	public delegate void DevEventHandler( DevEventArgs args );

	/// <summary>
	/// The event type comes from the caller, so one class serves every RTC session event kind; the
	/// message, error and member argument classes have a fixed type instead.
	/// </summary>
	[Serializable]
	public class RtcEventArgs : CtiEventArgs
	{
		internal DevEventType m_type;
		public RtcSession Session;

		public RtcEventArgs( DevEventType type, RtcSession session ) : base()
		{
			m_type = type;
			Session = session;
		}

		/// <summary>
		/// get the event type for this event.
		/// </summary>
		public DevEventType EventType
		{
			get { return m_type; }
		}
	}

	[Serializable]
	public class RtcMessageArgs : CtiEventArgs
	{
		public RtcMessageData Data;

		public RtcMessageArgs( RtcMessageData args ) : base()
		{
			Data = args;
		}

		/// <summary>
		/// get the event type for this event.
		/// </summary>
		public DevEventType EventType
		{
			// Always RtcMsg, the same type RtcMessageData reports, whatever data was passed in.
			get { return DevEventType.RtcMsg; }
		}
	}

	/// <summary>
	/// Plain payload that pairs an RtcError kind with an integer detail; it is not an event
	/// argument itself and travels inside RtcErrorArgs.
	/// </summary>
	[Serializable]
	public class RtcErrorData
	{
		public RtcError Kind;
		public int ErrorInfo;

		public RtcErrorData( RtcError e, int info )
		{
			Kind = e;
			ErrorInfo = info;
		}
	}
	
	[Serializable]
	public class RtcErrorArgs : CtiEventArgs
	{
		public RtcErrorData Data;

		public RtcErrorArgs( RtcErrorData arg ) : base()
		{
			Data = arg;
		}

		/// <summary>
		/// Get the event type for this event.
		/// </summary>
		public DevEventType EventType
		{
			get { return DevEventType.RtcError; }
		}
	}
	
	[Serializable]
	public class RtcMemberArgs : CtiEventArgs
	{
		public RtcMember Member;

		public RtcMemberArgs( RtcMember mbr ) : base()
		{
			Member = mbr;
		}

		/// <summary>
		/// Get the event type for this event.
		/// </summary>
		public DevEventType EventType
		{
			get { return DevEventType.RtcMember; }
		}
	}

	/// <summary>
	/// Derives from CtiEventArgs like the argument classes, so it is an event argument in its own
	/// right as well as the payload wrapped by RtcMessageArgs.
	/// </summary>
	[Serializable]
	public class RtcMessageData : CtiEventArgs
	{
		public RtcSession Session;
		public string Message; 

		public RtcMessageData( RtcSession sess, string msg ) : base()
		{
			Session = sess;
			Message = msg;
		}

		/// <summary>
		/// Get the event type for this event.
		/// </summary>
		public DevEventType EventType
		{
			get { return DevEventType.RtcMsg; }
		}
	}

	[Serializable]
	public class ConfParticipant
	{
		public string UserName;
		public string IPAddress;
		public string Extension;
		public bool IsActive;	// connected or talking?
		public bool IsOwner;	// host/owner?
	}

	/// <summary>
	/// Describes one key on a device: its key kind and number, a generated ID and description, and
	/// the definition strings held as CurrentDefinition and ActualDefinition.
	/// </summary>
	[Serializable]
	public class ButtonDef
	{
		private const string OTHER = "OTHER";
		private const string LK_DESC = "Line/Feature Key ";
		private const string OT_DESC = "One Touch Key ";
		private const string SK_DESC = "Soft Key ";
		private ButtonTypes m_btnType;
		private KeyTypes m_keyType;
		private string m_id;
		private string m_def;
		private string m_actual;
		private string m_desc;
		private int m_keyNum;
		private bool m_headset;
		private bool m_error;

		public ButtonDef( KeyTypes kt, int keyNum )
		{
			m_btnType = ButtonTypes.Other;
			m_keyType = kt;
			m_keyNum = keyNum;
			// For example, LineKey with keyNum 3 gives the description "Line/Feature Key 3" and
			// the ID "BTN_L3". Any key type not listed falls to default and leaves both ID and
			// Description null.
			switch( kt )
			{
				case KeyTypes.LineKey:
					m_desc = LK_DESC + keyNum.ToString();
					m_id = "BTN_L" + keyNum.ToString();
					break;
				case KeyTypes.OneTouchKey:
					m_desc = OT_DESC + keyNum.ToString();
					m_id = "BTN_OT" + keyNum.ToString();
					break;
				case KeyTypes.FunctionKey:
					m_desc = "Function Key " + keyNum.ToString();
					m_id = "BTN_FN" + keyNum.ToString();
					break;
				case KeyTypes.SoftKey:
					m_desc = SK_DESC + keyNum.ToString();
					m_id = "BTN_SK" + keyNum.ToString();
					break;
				default:
					break;
			}
			// A new button starts with ButtonType Other, definition "OTHER", no headset or error
			// flag, and an empty actual definition, so ToString never prints null for the actual
			// part.
			m_def = OTHER;
			m_headset = false;
			m_error = false;
			m_actual = string.Empty;
		}

		public ButtonTypes ButtonType
		{
			get { return m_btnType; }
			set { m_btnType = value; }
		}

		public KeyTypes KeyType
		{
			get { return m_keyType; }
		}

		public string CurrentDefinition
		{
			get { return m_def; }
			set { m_def = value; }
		}

		public string ActualDefinition
		{
			get { return m_actual; }
			set { m_actual = value; }
		}

		public string Description
		{
			get { return m_desc; }
			set { m_desc = value; }
		}

		public string ID
		{
			get { return m_id; }
		}

		public bool IsHeadset
		{
			get { return m_headset; }
			set { m_headset = value; }
		}

		public bool IsError
		{
			get { return m_error; }
			set { m_error = value; }
		}

		public override string ToString()
		{
			// Yields ID=actual. For example, a fresh line key 3 whose actual definition is still
			// empty gives "BTN_L3=".
			return m_id + "=" + m_actual;
		}
	}

	/// <summary>
	/// ICollection wrapper over an ArrayList of ButtonDef. The List setter replaces the backing
	/// store outright, so every later call acts on whatever list was assigned.
	/// </summary>
	[Serializable]
	public class ButtonList : System.Collections.ICollection
	{
		protected System.Collections.ArrayList m_list;

		public ButtonList()
		{
			m_list = new System.Collections.ArrayList();
		}

		public System.Collections.ArrayList List
		{
			get { return m_list; }
			set { m_list = value; }
		}

		public void Clear()
		{
			m_list.Clear();
		}

		public void Add( ButtonDef button )
		{
			m_list.Add( button );
		}

		public void Remove( int index )
		{
			// The range is checked here, so callers get IndexOutOfRangeException instead of the
			// ArgumentOutOfRangeException that ArrayList would throw. RemoveAt below does the
			// same.
			if( index >= this.Count || index < 0 )
				throw new IndexOutOfRangeException( "The supplied index is out of range" );

			m_list.RemoveAt( index );
		}

		public void RemoveAt( int index )
		{
			if( index >= this.Count || index < 0 )
				throw new IndexOutOfRangeException( "The supplied index is out of range" );

			m_list.RemoveAt( index );
		}

		/// <summary>
		/// ArrayList.Remove matches with Equals, which ButtonDef does not override, so this removes
		/// by reference. A button that is not in the list is ignored, and any exception is
		/// swallowed.
		/// </summary>
		public void Remove( ButtonDef button )
		{
			try
			{
				m_list.Remove( button );
			}
			catch { }
		}

		public ButtonDef this[ int index ]
		{
			get
			{
				if( index >= this.Count || index < 0 )
					throw new IndexOutOfRangeException( "The supplied index is out of range" );

				return ( ButtonDef ) m_list[ index ];
			}
		}

		public void Insert( int index, ButtonDef button )
		{
			m_list.Insert( index, button );
		}

		public void CopyTo( Array array, int index )
		{
			m_list.CopyTo( array, index );
		}
		public int IndexOf( ButtonDef button )
		{
			return m_list.IndexOf( button );
		}


		public int Count
		{
			get { return m_list.Count; }
		}

		/// <summary>
		/// Linear, case-sensitive search that returns the first button whose ID matches, or null if
		/// none does. A null id throws, because Equals is called on it.
		/// </summary>
		public ButtonDef Find( string id )
		{
			ButtonDef button;

			for( int i = 0; i < m_list.Count; i++ )
			{
				button = ( ButtonDef ) m_list[ i ];
				if( id.Equals( button.ID ) )
					return button;
			}

			return null;
		}


		public object SyncRoot
		{
			// The collection itself serves as the lock object, and IsSynchronized reports false,
			// so sharing a list across threads needs a lock on SyncRoot.
			get { return this; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}

		/// <summary>
		/// Writes one ID=actual line per button, each ending in "\n"; an empty list gives an empty
		/// string.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			ButtonDef btn;

			for( int i = 0; i < m_list.Count; i++ )
			{
				btn = this[ i ];
				sb.Append( btn.ToString() );
				sb.Append( "\n" );
			}

			return sb.ToString();
		}
	}
}
