using System;
using CtiClientCommon;
using ElriNia;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using System.Reflection;
using TorvoTix.UdpEvent;

namespace CrmIntegration {
	/// <summary>
	/// Provides a contact mapper for Tigerpaw using the Tigerpaw COM
	/// connector.
	/// </summary>
	class TigerPaw : ContactMapper {
		
		int			m_num;				//	Save index to tigerpaw 
		bool		m_avail;
		/// <summary>
		/// Static, so the value is shared by all instances; it defaults to true until UseParens is
		/// set.
		/// </summary>
		static bool parens = true;
		CallEntryList m_entryList;		//	Save call list
		/// <summary>
		/// Default ProgID; CheckProgId may replace it with a later suite's ID, and Initialize
		/// creates the COM object from whichever value is left.
		/// </summary>
		string		m_progId = "Tigerpaw.clsConnector";
		object		m_con;
		object		m_app;
		
		public TigerPaw( int idx ) {
			m_num = idx;
			m_avail = CheckProgId();
		}
		/// <summary>
		/// Checks if the Tigerpaw connector is installed
		/// </summary>
		/// <returns>True if connector is found, false otherwise</returns>
		private bool CheckProgId() {
			bool found = false;

			try {										//	Check registry for ProgId
				// ProgIDs are tried in order and the first one present wins; a later one is looked
				// up only while key is still null.
				RegistryKey key = Registry.ClassesRoot.OpenSubKey( "TigerPaw.clsConnector", false );
				if ( key == null ) {
					key = Registry.ClassesRoot.OpenSubKey( "tsSuite9Enterprise.clsConnector", false);
					if ( key != null )
						m_progId = "tsSuite9Enterprise.clsConnector";
				}
				if (key == null) {
					key = Registry.ClassesRoot.OpenSubKey("TigerpawSuite10.clsConnector", false);
					if (key != null)
						m_progId = "TigerpawSuite10.clsConnector";
				}
				if ( key != null ) {
					LogUtil.Log( "TigerPaw.CheckProgId:  Found ProgID {0}", m_progId );
					found = true;						//	ID found so we can use TigerPaw
					// Closed only on the found path; keys that were not found are null and need no
					// close.
					key.Close();
				} else
					LogUtil.Log( "Tigerpaw.CheckProgID:  Unable to find ProgID for TigerPaw Connector" );
			} catch ( Exception ex ) {
				LogUtil.Log( "TigerPaw.CheckProgId Error: " + ex.Message );
			}

			return found;
		}

		#region Mapper methods
		public string Name {
			get { return "Tigerpaw CRM"; }
		}

		public bool Available {
			get { return m_avail; }
		}

		public int ProviderNumber {
			get { return m_num; }
		}
		//	USER-POP is a feature of Tigerpaw that uses a different method to lookup phone numbers.
		public bool	CanUserPop {			
			get { return true; }
		}
		/// <summary>
		/// Static property used to determine if parentheses are used in users passed to Tigerpaw
		/// </summary>
		public static bool UseParens {
			get { return TigerPaw.parens; }
			set { TigerPaw.parens = value; }
		}

		public bool Initialize() {
			try {
				// Returns null rather than throwing when the ProgID is not registered, so that
				// case is logged separately from creation failures below.
				Type tigerPawType = Type.GetTypeFromProgID( m_progId );
				if ( tigerPawType == null ) {
					LogUtil.Log( "Tigerpaw.Initialize:  Unable to get type from ProgID {0}", m_progId );
					return false;
				}
				LogUtil.Log( "Tigerpaw.Initialize:  CreateInstance {0} from ProgID {1}", tigerPawType.Name, m_progId );
				m_con = Activator.CreateInstance( tigerPawType );
				LogUtil.Log( "Tigerpaw.Initialize:  Invoke member 'Application'" );
				// The connector object exposes the application through its Application property;
				// lookups call methods on m_app, not on m_con.
				m_app = m_con.GetType().InvokeMember( "Application", BindingFlags.GetProperty, null, m_con, null );
				return true;
			} catch ( Exception ex ) {
				LogUtil.Log( "Error Connecting to Tigerpaw ProgID {0}: {1}", m_progId, ex.Message );
			}
			return false;
		}

		public void Shutdown() {
			try {
				if ( m_app != null ) {
					// Released in reverse order of creation, and both fields are nulled so a
					// repeat Shutdown is harmless.
					Marshal.ReleaseComObject( m_app );
					m_app = null;
				}
				if ( m_con != null ) {
					Marshal.ReleaseComObject( m_con );
					m_con = null;
				}
            } catch (Exception ex) {
                LogUtil.Log("TigerPaw.Shutdown Error: {0}", ex.Message);
			}
		}

		public bool ShowContact( string number, CallTableEntry entry ) {
			// The lookup runs on a thread-pool thread so the COM call does not block the caller;
			// the return value is always true and does not report whether an account was found.
			ThreadPool.QueueUserWorkItem( PerformLookup, new LookupArgs( entry, number, true ) );
			return true;
		}

		/// <summary>
		/// Nothing is looked up here; the search happens only in ShowContact.
		/// </summary>
		public bool FindContact( string number, CallTableEntry entry ) {
			return true;
		}
		
		public void CallStateChanged( CallDescriptor call ) {
		}
		/// <summary>
		/// Returns the list of current calls. Saved so we can update the entries if another call
		/// is in the list of entries.
		/// </summary>
		public CallEntryList CallEntries {
			get { return m_entryList; }
			set { m_entryList = value; }
		}

		/// <summary>
		/// Method is called in function pointer callback to show a call entry
		/// </summary>
		/// <param name="state"></param>
		internal void PerformLookup( object state ) {
			bool found = false;
			try {
				LookupArgs lparm = (LookupArgs)state;	//	Arguments for popup
				string caller = lparm.CallerID;			//	Caller/dialed number
				CallTableEntry entry = lparm.Entry;		//	Call table entry

				// With no COM application, for example when Initialize failed, the entry is still
				// marked displayed below.
				if ( m_app != null ) {
					LogUtil.Log( "Tigerpaw show entry for {0}", caller );

                    object[] args;
                    object rv;

					args = new object[] { caller };
                    rv = m_app.GetType().InvokeMember("FindAccountByPhoneNumber", BindingFlags.InvokeMethod, null, m_app, args);
					// A null return leaves found false; any other value is converted with
					// Convert.ToBoolean.
					if ( rv != null )
						found = Convert.ToBoolean( rv );
					if ( found )
						LogUtil.Log( "Tigerpaw.PerformLookup found account for {0}", caller );
				}
				// Set whether or not an account was found; it is skipped only if an exception
				// occurs earlier.
				entry.entryDisplayed = true;
            } catch (Exception ex) {
                LogUtil.Log("Tigerpaw.ShowContact Error: {0}", ex.Message);
            }
		}
		#endregion

	}
}
