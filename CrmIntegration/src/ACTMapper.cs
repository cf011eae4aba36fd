using System;
using System.Text;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;
using System.IO;
using System.Net;
using Microsoft.Win32;
using System.Net.Sockets;
using System.Threading;
using TorvoTix.UdpEvent;

namespace CrmIntegration {
    /// <summary>
    /// Provides the ACTMapper for the plugin and Dterm programs
    /// </summary>
    public class ACTMapper : ContactMapper {
		/// <summary>
		/// Per-user registry key where the plugin stores its UDP port; Initialize and CheckPort
		/// both read it.
		/// </summary>
		private const string KEY_NAME = "Software\\VB and VBA Program Settings\\DtermAssistant\\ACTPlugin";
		private const string PORT_NAME = "Port";
		public static bool ActIgnore	 = false;
		public static bool ActStarted = false;
		int			m_num;											//	Save index from factory
		bool		m_avail;										//	Save availablility flag
		/// <summary>
		/// Static, so all ACTMapper instances share one socket and one receive thread; Initialize
		/// closes the existing one before creating another.
		/// </summary>
		static UdpClient	m_sock;
		/// <summary>
		/// When the plugin has just been copied, ACT must be restarted to load it, so Initialize
		/// declines to connect.
		/// </summary>
		bool		restart = false;								//	Set true if ACT! must be restarted by the user
		int			rmtPort;										//	Dest port of the UDP message
		int			localPort;										//	Dest port of the reply
		static Thread receiver;										//	Response receive thread delegate
		byte[]		buf = new byte[1024];							//	Receive buffer
		CallEntryList m_entryList;									//	Save call list

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="idx"></param>
		public ACTMapper( int idx ) {
			RegistryKey actKey = null;								//	Test for ACT!
			m_num = idx;											//	Save the index value
			try {
				actKey = Registry.LocalMachine.OpenSubKey( "SOFTWARE\\ACT\\Install", false );	//	Check for ACT! install
				if ( actKey != null ) {
					string path = (string)actKey.GetValue( "InstallPath", String.Empty );		//	Get the install path
					if ( !String.IsNullOrEmpty( path ) ) {
						if ( Directory.Exists( path + "\\Plugins" ) ) {							//	Path valid, and Plugins exists
							if ( File.Exists( path + "\\Plugins\\DtermACTPlugin.dll" ) ) {		//	Plugin exists
								m_avail = true;
								LogUtil.Log( "ACTMapper Plugin DLL exists" );
							} else if ( File.Exists( Application.StartupPath + "\\DtermACTPlugin.dll" ) ) {	//	Attempt to copy plugin				
								LogUtil.Log( "ACTMapper:  Copying plugin to ACT plugins directory" );
								// Overwrite is true, so an existing file at the destination is
								// replaced; this needs write access to the ACT install folder.
								File.Copy( Application.StartupPath + "\\DtermACTPlugin.dll", path + "\\Plugins\\DtermACTPlugin.dll", true );
								restart = true;
								m_avail = true;
							}else{
								LogUtil.Log( "ACTMapper:  Unable to locate plugin in application directory" );
							}
						} else
							LogUtil.Log( "ACTMapper:  ACT Plugins directory does not exist" );
					} else	
						LogUtil.Log( "ACTMapper:  ACT InstallPath is empty" );
					actKey.Close();
				} else
					LogUtil.Log( "ACTMapper:  No ACT install key" );
            } catch ( Exception ex ) {
                LogUtil.Log( "ACTMapper:  Check for plugin error: {0}", ex.Message );
                LogUtil.Log(ex.StackTrace);
            }
		}
		#region Mapper methods
		/// <summary>
		/// Returns the Mapper name. used in popups
		/// </summary>
		public string Name {
			get { return "ACT!"; }
		}
		/// <summary>
		/// Returns availablility flag. Just check the install
		/// directory.
		/// </summary>
		public bool Available {
			get { return m_avail; }
		}
		/// <summary>
		/// Returns the mapper index
		/// </summary>
		public int ProviderNumber {
			get { return m_num; }
		}
		public bool CanUserPop{
			get { return true; }
		}
		/// <summary>
		/// Initializes the mapper. Setus the communication ports
		/// used to communicate with the DLL.
		/// </summary>
		/// <returns>True if iniz successful, false otherwise.</returns>
		public bool Initialize() {
			try {
				if ( m_avail && !restart ) {											//	Check for connection possible
					RegistryKey regKey = Registry.CurrentUser.OpenSubKey( KEY_NAME, false );//	Registry should be there
					if ( regKey != null ) {
						object o = regKey.GetValue( PORT_NAME );						//	Get Port
						if ( o != null ) {
							string portVal = o.ToString();								//	Port must have a valid value
							if ( portVal.Length > 0 ) {
								if ( receiver != null ) {								//	Abort any current thread
									// A previous receiver is aborted before a new socket takes the
									// same local port, so only one thread reads the socket.
									try { receiver.Abort(); } catch { }
								}
								if ( m_sock != null ) {									//	Close duplicate socket
									try { m_sock.Close(); } catch { }
								}
								// int.Parse throws on a non-numeric value; the outer catch logs it
								// and returns false.
								rmtPort = int.Parse( portVal );							//	Convert dest to int
								// Replies arrive on the port one above the plugin's, for example
								// 5000 gives 5001; a plugin port of int.MaxValue would overflow
								// this.
								localPort = rmtPort + 1;								//	Local is 1 greater
								m_sock = new UdpClient( localPort );					//	Create socket
								receiver = new Thread( rxDelegate );					//	Create thread
								receiver.IsBackground = true;
								receiver.Start();
								return true;											//	Return successful initialization
							} else
								LogUtil.Log( "ACTMapper.Initialize:  No plugin port defined" );
						} else
							LogUtil.Log( "ACTMapper.Initialize:  No plugin port found" );
					} else
						LogUtil.Log( "ACTMapper.Initialize:  No plugin key found" );
				} else
					LogUtil.Log( "ACTMapper.Initialize:  ACT Not available" );
			} catch ( Exception ex ) {
				LogUtil.Log( "Error Connecting to ACT! " + ex.Message );
				rmtPort = 0;
            }
            return false;
		}
		/// <summary>
		/// Restores ints and abotrs thread
		/// </summary>
		public void Shutdown() {
			try {
				if ( receiver != null )
					receiver.Abort();					//	Abort the receive delegate
				if ( m_sock != null ) {
					m_sock.Close();						//	Close the sending socket
					m_sock = null;
				}
			} catch { }
		}
		/// <summary>
		/// Shows the contact with the number defined by the number parameter
		/// </summary>
		/// <param name="number">Phine number to show</param>
		/// <returns>True if contact found</returns>
		public bool ShowContact( string number, CallTableEntry entry ) {
			try {
				// A find is sent first if lookup is not complete, so the entry joins m_entryList
				// and can receive the name reply.
				if ( !entry.LookupComplete )
					FindContact( number, entry );

				string dig = number;
				entry.ContactNumber = number;
                LogUtil.Log("ACT Popup of " + dig);
				byte[] msg = Encoding.UTF8.GetBytes( "show=" + dig );
				// If Initialize never ran, m_sock is null and the send throws; the empty catch
				// hides this and true is still returned.
				m_sock.Send( msg, msg.Length, "127.0.0.1", rmtPort );
				entry.entryDisplayed = true; ;
			} catch { }
			return true;
		}
		/// <summary>
		/// Find the contact defined by the number parameter
		/// </summary>
		/// <param name="number">The contact number</param>
		/// <returns>True if number found</returns>
		public bool FindContact( string number, CallTableEntry entry ) {

			try {
				// CheckPort can show a modal dialog when ACT is not running; ActIgnore suppresses
				// that check.
				if ( !ActIgnore )
					CheckPort();

				if ( ActStarted ) {
					string dig = number;
					entry.ContactNumber = number;
                    LogUtil.Log("ACT Lookup of " + dig);
					byte[] msg = Encoding.UTF8.GetBytes( "find=" + dig );
					if ( m_entryList == null )
						m_entryList = new CallEntryList();

					// Each entry is added only once, so repeated lookups for the same call do not
					// create duplicates.
					if ( m_entryList.IndexOf( entry ) < 0 )
						m_entryList.Add( entry );

					LogUtil.Log("ActMapper.FindContact {0} sent to port {1}", number, rmtPort);
					m_sock.Send( msg, msg.Length, "127.0.0.1", rmtPort );
				} else
					LogUtil.Log( "ActMapper.FindContact:  ACT is not running to find contact {0}", number );
			} catch { }
			return true;
		}
		/// <summary>
		/// Check the plugin's port, indicating plugin is running
		/// </summary>
		public void CheckPort() {
			RegistryKey regKey = null;
			try {
				regKey = Registry.CurrentUser.OpenSubKey( KEY_NAME );
				if ( regKey != null ) {
					string port = (string)regKey.GetValue( PORT_NAME );
					regKey.Close();
					if ( port != null && port.Length > 0 ) {
						ActStarted = true;
						// rmtPort is 0 only before a successful Initialize; once it is set, a
						// found port value is trusted without reconnecting.
						if ( rmtPort == 0 )
							ActStarted = Initialize();
					} else
						ActStarted = false;
				}
				if ( !ActStarted ) {
					frmACTConnection connect = new frmACTConnection();
					connect.ShowDialog();
				}
            }catch(Exception ex){
                LogUtil.Log("ActMapper.CheckPort Error: {0}", ex.Message);
            }

		}
		/// <summary>
		/// The response receive delegate. Recives the response from the plugin and
		/// updates the call entry contact name
		/// </summary>
		private void rxDelegate() {
			byte[] inbuf;
			IPEndPoint ep = new IPEndPoint( IPAddress.Any, 0 );
			// Loops until the thread is aborted; receive errors, including those after the socket
			// is closed, are swallowed and the loop continues.
			while ( true ) {
				try {
					inbuf = m_sock.Receive( ref ep );
					if ( inbuf.Length > 0 ) {
						string s = Encoding.UTF8.GetString( inbuf );					           //	String received from the plugin
						int idx = s.IndexOf( "=" );											   //	Response format is number=name
						// idx > 0 rejects a reply with no '=' and a reply starting with '=', since
						// both lack a number.
						if ( idx > 0) {
							if ( s.StartsWith( "Log=" ) )
								LogUtil.Log( "ACT Plugin: " + s.Substring( 4 ) );
							else {
								string num = s.Substring( 0, idx );                                    //	Extract string left of '='
								string nam;
								// "5551234=" yields an empty name instead of going past the end of
								// the string.
								if ( idx < s.Length - 1 )
									nam = s.Substring( idx + 1 );                                      //	Extract name
								else
									nam = string.Empty;

								CallTableEntry entry;
								// m_entryList is null until the first FindContact; a reply before
								// that throws and is ignored by the catch.
								for ( int i = 0; i < m_entryList.Count; i++ ) {								//	Find matching call in list
									entry = m_entryList[i];
									// Exact string match against the number sent, so the plugin
									// must echo the number unchanged; only the first matching
									// entry is updated.
									if ( entry.ContactNumber.Equals( num ) ) {
										entry.ContactName = nam;
	                                    LogUtil.Log("Found contact " + nam + " for " + num);
										break;
									}
								}
							}
						}
					}
                } catch { }
			}
		}

		public void CallStateChanged( CallDescriptor call ) {
		}
		/// <summary>
		/// Returns the list of current calls.
		/// </summary>
		public CallEntryList CallEntries {
			get { return m_entryList; }
			set { m_entryList = value; }
		}
		#endregion
	}
}
