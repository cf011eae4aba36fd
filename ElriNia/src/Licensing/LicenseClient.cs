/*
 * Manages the license key for one installation. It sets up a LicenseMgr for web activation,
 * restores a saved ClientKey, and talks to a remote ILicenseService at urlBase plus
 * "/LicenseService" for server-group licenses. A standalone key is validated locally against this
 * machine's hardware id, while a server-group key is registered with and validated by the remote
 * service. Every successful registration or validation stores the key in the current user's
 * registry, together with a CRC of the serialized bytes that Load checks before trusting them. A
 * new remote proxy is created for each remote operation and m_svc is set back to null afterward,
 * so no proxy outlives a call.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Reflection;
using System.Management;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;
using TorvoTix.UdpEvent;

namespace Licensing {
	public class LicenseClient {
		/// <summary>
		/// Registry path under HKEY_CURRENT_USER. Load and Save append a backslash and m_appName
		/// when it is non-empty, so each application keeps its own key.
		/// </summary>
		private const string KEY_NAME				= @"Software\TorvoTix\Licensing\Client";
		private const string KEY_DATA				= "Data";
		private const string KEY_CHECK				= "TickCount";

		public const string SERVICE_NAME = "LicenseService";
		internal const string TEST_CODE  = "7463649";

		internal ClientKey     m_key  = null;       // License Key
		internal ILicenseService m_svc;             // Proxy to Remote Service
		/// <summary>
		/// Hardware id of the license server, fetched once in the constructor. It stays empty if
		/// that call fails, and server-group registrations then use the empty id.
		/// </summary>
		internal string        m_svrId = string.Empty;
		internal string        m_appName = null;

		internal LicenseMgr	m_mgr = null;			// Manager for Product Activation and Serial
		internal string		url = string.Empty;
		internal string		m_pcName = string.Empty;
		/// <summary>
		/// Raw text of the last activation response that contained "error", exposed through
		/// WebResponse. Later calls do not clear it.
		/// </summary>
		internal string		m_webResp = string.Empty;

		// Restricts stored license data to the client key type
		private sealed class ClientKeyBinder : SerializationBinder {
			/// <summary>
			/// Only the exact full name of ClientKey is accepted, whatever assembly name is given.
			/// Any other type in the stored bytes throws, and Load's catch turns that into no key
			/// being loaded.
			/// </summary>
			public override Type BindToType( string assemblyName, string typeName ) {
				Type keyType = typeof( ClientKey );
				if( typeName == keyType.FullName ) {
					return keyType;
				}
				throw new SerializationException( "Unexpected type in license data: " + typeName );
			}
		}

		/// <summary>
		/// The LicenseMgr settings are filled before Load, and the server id lookup happens last. A
		/// missing or unreachable server therefore still leaves a usable client with any previously
		/// saved key.
		/// </summary>
		public LicenseClient( string urlBase, string appName ) {
			url = urlBase + "/" + SERVICE_NAME;
			m_pcName = System.Net.Dns.GetHostName();
			m_appName = appName;

			// New License Manager instance
			m_mgr = new LicenseMgr();
			// These defaults apply when no settings file exists. If reading the file fails, the
			// empty catch below keeps whatever values were assigned before the failure.
			string contactServer = "activate.example";
			string contactUrl = "/register.php";
			string manualUrl = null;

			// Try to Open Registration Server Settings File
			try {
				// Check License Files
				FileInfo assyInfo = new FileInfo( Assembly.GetExecutingAssembly().Location );
				string assyDir = assyInfo.DirectoryName;
				string licPath = assyDir + "\\svrcred";
				string regLang = System.Globalization.CultureInfo.CurrentCulture.ToString();
				// A culture-specific file such as svrcred.en-US.dat beside the executing assembly
				// is preferred, falling back to svrcred.dat.
				string regPath = licPath + "." + regLang + ".dat";
				if (!File.Exists(regPath)) { regPath = licPath + ".dat"; }
				if ( File.Exists( regPath ) ) {
					LogUtil.Log( "Reading Registration Server Settings from " + regPath );
					TextReader re = new StreamReader( regPath );
					// The file holds up to three lines: server, URL path and manual URL. A missing
					// line reads as null, which replaces the default for the first two values;
					// only a null manual URL leaves the manager's own value in place.
					contactServer = re.ReadLine();
					contactUrl = re.ReadLine();
					manualUrl = re.ReadLine();
					re.Close();
				}
			}
			catch { }

			// Setup the Registration Parameters for the LicenseManager
			m_mgr.ContactServer = contactServer;
			m_mgr.ContactURL = contactUrl;
			if (manualUrl != null) {
				m_mgr.ManualURL = manualUrl;
			}
			m_mgr.Port = 0;
			m_mgr.UsePost = false;
			m_mgr.UseSSL = false;

			// Load Previous Activation Key for this Client
			Load();

			// Remote Proxy to Server
			m_svc = (ILicenseService)Activator.GetObject( typeof( ILicenseService ), url );

			// Get Servers Hardware Id
			try {
				m_svrId = m_svc.GetHardwareId();
				LogUtil.Log("Server Hardware ID = " + m_svrId);
			}
			catch( Exception ex ) {
				Console.WriteLine("Get Server ID Error: " + ex.Message );
			}
			// The proxy is dropped here, and each later remote call creates its own.
			m_svc = null;
		}

		public bool HasKey {
			get { return (m_key != null); }
		}

		public string ServerId {
			get { return m_svrId; }
		}

		public string ClientId {
			get { return m_mgr.HardwareID; }
		}

		public string SerialNumber {
			get { return m_key!=null ? m_key.SerialNumber : string.Empty; }
		}

		public string PartNumber {
			get { return m_key!=null ? m_key.PartNumber : string.Empty; }
		}

		public string ActivationCode {
			get {
				string ac = string.Empty;
				if( m_key != null ) {
					// The 32-bit code is shown as two hex halves. For example, 0x0012ABCD gives
					// high 0x12 and low "abcd", producing "12-abcd", which the second loop pads to
					// "0012-abcd". With no key the result is empty.
					uint high = m_key.ActivationCode >> 16;
					uint low  = m_key.ActivationCode & 0xffff;
					ac = System.Convert.ToString( low, 16 );
					while( ac.Length<4 ) {
						ac = "0" + ac;
					}
					ac = System.Convert.ToString( high, 16 ) + "-" + ac;
					while( ac.Length<9 ) {
						ac = "0" + ac;
					}
				}
				return ac;
			}
		}

		public ClientKey ClientLicense {
			get { return m_key; }
		}

		public LicenseMgr LicenseManager {
			get { return m_mgr; }
		}

		public string WebResponse {
			get { return m_webResp; }
		}

		/// <summary>
		/// A server-group serial is exactly 20 characters, with "SV" at positions 14 and 15 and a
		/// unit count from position 17 onward that must parse above 1. If characters 17 to 19 are
		/// "005", the count is 5 and the result is true; a count of 1, non-numeric text or any
		/// other length gives false. A null serial throws.
		/// </summary>
		public bool IsServerLicense( string serial ) {
			bool ret = false;
			if( serial.Length == 20 ) {
				string numType = serial.Substring( 14,2 );
				if( numType.Equals( "SV" ) ) {
					numType = serial.Substring( 17 );
					try {
						int numUnits = int.Parse( numType );
						if( numUnits > 1 ) {
							ret = true;
						}
					}
					catch { }
				}
			}
			return ret;
		}

		// Register License based on Serial Number
		public RegisterResponses RegisterLicense( string serial, string part, string prodCode, string dealer, string tech, NameValueCollection extra ) {
			RegisterResponses ret = RegisterResponses.InvalidKey;
			string clientId = m_mgr.HardwareID;
			bool isServer = false;
			uint actCode = 0;

			// Check for Server Group License
			if( IsServerLicense( serial ) ) {
				// Server-group licenses are bound to the server's hardware id rather than this
				// machine's.
				clientId = m_svrId;
				isServer = true;
				// Is Key Already Registered
				try {
					m_svc = (ILicenseService)Activator.GetObject( typeof( ILicenseService ), url );
					// If the server already holds a key with the same serial and part, its
					// activation code and hardware id are reused and no web request is made. A
					// failing service leaves actCode at 0, so activation falls through to the web.
					LicenseKey[] lics = m_svc.GetLicenses();
					foreach( LicenseKey lic in lics ) {
						if( lic.SerialNumber.Equals( serial ) && lic.PartNumber.Equals( part ) ) {
							actCode = lic.ActivationCode;
                            clientId = lic.HardwareId;
							LogUtil.Log( string.Format("RegisterLicense: Serial Number '{0}' already registered to Server",serial) );
							break;
						}
					}
				}
				catch( Exception ex ) {
					LogUtil.Log("RegisterLicense: Server License Key Error: " + ex.Message );
				}
				m_svc = null;

				LogUtil.Log( "Registering Server Group License for Server ID: " + clientId );
			}

			// Try to get Activation Key, if not found in Server License Database
			if (actCode == 0) {
				// Register with Server
				string resp = m_mgr.Register( serial, extra, part, dealer, tech, clientId );
				// A null or empty response leaves actCode at 0 and the result at InvalidKey.
				if( resp!=null && resp.Length>0 ) {
					LogUtil.Log( "Web Register Response = " + resp );
					// Error on Server Registration attempt, notify Client software
					string lResp = resp.ToLower();
					// Any response containing "error", in any letter case, counts as a server-side
					// failure and is kept for WebResponse.
					if( lResp.IndexOf( "error" )>=0 ) {
						ret = RegisterResponses.WebError;
						m_webResp = resp;
					}
					else {
						// Got the Activation Code
						string respCode = resp.Replace("-","");
						try {
							actCode = Convert.ToUInt32( respCode, 16 );
						}
						catch{ }
					}
				}
			}

			// Try New Activation Code, was in Web Response or Server Group
			if( actCode != 0 ) {
				// The code is checked against the chosen hardware id before anything is stored; an
				// invalid code returns InvalidKey.
				if( m_mgr.Validate( clientId, actCode, serial, part, prodCode, TEST_CODE ) ) {
					if( isServer ) {
						ret = RegisterServerLicense( clientId, serial, part, prodCode, actCode );
					}
					else {
						ret = RegisterClientLicense( clientId, serial, part, prodCode, actCode );
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Follows the same flow as the web overload, but takes an activation code entered
		/// directly. No existing server license is looked up and no web request is made.
		/// </summary>
		public RegisterResponses RegisterLicense( string serial, string part, string prodCode, uint actCode ) {
			RegisterResponses ret = RegisterResponses.InvalidKey;
			string clientId = m_mgr.HardwareID;
			bool isServer = false;

			// Check for Server Group License
			if( IsServerLicense( serial ) ) {
				clientId = m_svrId;
				isServer = true;
				LogUtil.Log( "Registering Server Group License for Server ID: " + clientId );
			}

			// Try New Activation Code, was in Web Response or Server Group
			if( m_mgr.Validate( clientId, actCode, serial, part, prodCode, TEST_CODE ) ) {
				LogUtil.Log("LicenseClient.RegisterLicense Activation code is valid for " + serial );
				if (isServer) {
					ret = RegisterServerLicense( clientId, serial, part, prodCode, actCode );
				} else {
					ret = RegisterClientLicense( clientId, serial, part, prodCode, actCode );
				}
			}
			else {
				LogUtil.Log( "LicenseClient.RegisterLicense Unable to validate code "+Convert.ToString(actCode,16)+" for "+serial );
			}
			return ret;
		}

		// Register Single Client License
		public RegisterResponses RegisterClientLicense( string hwId, string serial, string part, string prodCode, uint actCode ) {
			RegisterResponses ret = RegisterResponses.InvalidKey;
			LogUtil.Log( "Registering Client/Standalone License" );

			// The code is validated again here because this method is public and may be called
			// without a prior check. Only a valid code replaces m_key and is saved.
			if( m_mgr.Validate( hwId, actCode, serial, part, prodCode, TEST_CODE ) ) {
				ret = RegisterResponses.Success;
				m_key = new ClientKey();
				m_key.ClientId =	hwId;
				m_key.ClientName =	m_pcName;
				m_key.SerialNumber =	serial;
				m_key.PartNumber =	part;
				m_key.ProductCode = prodCode;
				m_key.ActivationCode = actCode;
				Save();
			}
			else {
				LogUtil.Log("LicenseClient.RegisterClientLicense Unable to validate activation code" );
			}
			return ret;
		}

		// Register a Server Group License
		public RegisterResponses RegisterServerLicense( string hwId, string serial, string part, string prodCode, uint actCode ) {
			RegisterResponses ret = RegisterResponses.InvalidKey;
			try {
				m_svc = (ILicenseService)Activator.GetObject( typeof( ILicenseService ), url );
				string svrId = m_svc.GetHardwareId();

				// The server is first asked to record the group license under hwId, and a local
				// ClientKey is built only if that returns Success.
				ret = m_svc.RegisterKey( hwId, serial, part, prodCode, actCode );
				if (ret==RegisterResponses.Success) {
					m_key = new ClientKey();
					m_key.ActivationCode = actCode;
					m_key.ClientName =	m_pcName;
					// ClientId is this machine and ServerId is the server id. A non-empty ServerId
					// is what makes ValidateLicense send this key to the remote service later.
					m_key.ClientId =	m_mgr.HardwareID;
					m_key.ServerId =	hwId;
					m_key.SerialNumber =	serial;
					m_key.PartNumber =	part;
					m_key.ProductCode =		prodCode;
					// The server's verdict on this machine's key decides the result. The key stays
					// in m_key even when it is rejected, but it is saved only on Success. Any
					// exception returns the last result reached.
					ret = m_svc.ValidateKey( m_key );

					if (ret==RegisterResponses.Success) {
						LogUtil.Log("LicenseClient.RegisterServerLicense Client Key added" );
						Save();
					}
					else {
						LogUtil.Log("LicenseClient.RegisterServerLicense Unable to add client key" );
					}
				}
				else {
					LogUtil.Log("LicenseClient.RegisterServerLicense Unable to register server key" );
				}
			}
			catch( Exception ex ) {
				Console.WriteLine("RegisterLicense Error: " + ex.Message);
			}
			m_svc = null;
			return ret;
		}

		// Validate License Key with Server
		public RegisterResponses ValidateLicense( string productCode ) {
			// The stored product code is overwritten before validating, so on success the saved
			// key carries the new product code. Without a key this returns InvalidKey.
			RegisterResponses ret = RegisterResponses.InvalidKey;
			if( m_key != null ) {
				m_key.ProductCode = productCode;
				ret = ValidateLicense();
			}
			return ret;
		}

		public RegisterResponses ValidateLicense() {
			RegisterResponses ret = RegisterResponses.InvalidKey;
			try {
				if( m_key != null ) {
					// An empty ServerId marks a standalone key, which is checked locally.
					// Otherwise the remote service decides, and an unreachable service gives
					// InvalidKey.
					if( m_key.ServerId == null || m_key.ServerId.Length==0 ) {
						if( m_mgr.Validate( m_key.ClientId, m_key.ActivationCode, m_key.SerialNumber, m_key.PartNumber, m_key.ProductCode, TEST_CODE ) ) {
							ret = RegisterResponses.Success;
						}
					}
					else {
						m_svc = (ILicenseService)Activator.GetObject( typeof( ILicenseService ), url );
						string svrId = m_svc.GetHardwareId();
						ret = m_svc.ValidateKey( m_key );
					}
				}
				// Success rewrites the registry copy, which also moves a key read from license.dat
				// into the registry.
				if (ret==RegisterResponses.Success) {
					Save();
				}
			}
			catch( Exception ex ) {
				Console.WriteLine("ValidateLicense Error: " + ex.Message);
			}
			m_svc = null;
			return ret;
		}

		// Load Licensing from the Registry
		internal void Load() {
			string regPath = KEY_NAME;
			if (m_appName!=null && m_appName.Length>0) {
				regPath += @"\" + m_appName;
			}
			RegistryKey rlicKey = Registry.CurrentUser.OpenSubKey( regPath );
			if( rlicKey != null ) {
				try {
					byte[] licKey = (byte[]) rlicKey.GetValue( KEY_DATA, null );
					// KEY_CHECK holds the CRC that Save wrote; a missing value reads as 0.
					uint tickCount = System.Convert.ToUInt32( rlicKey.GetValue( KEY_CHECK, 0 ) );
					if( licKey != null && licKey.Length>0 ) {
						// Data whose CRC doesn't match is ignored and m_key stays null. A
						// deserialization error is swallowed in the same way.
						if( tickCount == LicenseMgr.CRC( licKey ) ) {
							MemoryStream stream = new MemoryStream( licKey, false );
							BinaryFormatter fmt = new BinaryFormatter();
							fmt.Binder = new ClientKeyBinder();
							m_key = (ClientKey) fmt.Deserialize( stream );
							stream.Close();
						}
					}
				}
				catch { }

				rlicKey.Close();
			}
			else {
				// Check License File
				string licPath = Application.StartupPath + "\\license.dat";
				if( File.Exists( licPath ) ) {
					try {
						m_key = new ClientKey();
						TextReader re = new StreamReader( licPath );
						// The lines are, in order, serial number, activation code, part number and
						// client id. A short file leaves the remaining fields unset.
						for( int idx=0; idx<4; idx++ ) {
							string line = re.ReadLine();
							if( line==null ) {
								break;
							}
							switch( idx ) {
							case 0:
								m_key.SerialNumber = line;
								break;
							case 1: {
								ulong code = 0;
								try {
									string[] codes = line.Split('-');
									if( codes.Length == 2 ) {
										// For "12-abcd", 0x12 is shifted left 16 and 0xabcd is
										// added, giving 0x0012ABCD. A single undashed part is read
										// as one hex number, and unparseable text leaves 0.
										uint hex = Convert.ToUInt32( codes[0], 16 );
										code = hex << 16;
										hex = Convert.ToUInt32( codes[1], 16 );
										code += hex;
									} else if( codes.Length == 1 ) {
										code = Convert.ToUInt64( line, 16 );
									}
								}
								catch{}
								// A single-part value above 32 bits makes this conversion throw.
								// The outer catch then ends reading with only the serial filled
								// in.
								m_key.ActivationCode = System.Convert.ToUInt32( code );
								break; }
							case 2:
								m_key.PartNumber = line;
								break;
							case 3:
								m_key.ClientId = line;
								break;
							}
						}
					}
					catch { }
				}
			}
		}

		// Save Licensing into Registry
		internal void Save() {
			string regPath = KEY_NAME;
			if (m_appName!=null && m_appName.Length>0) {
				regPath += @"\" + m_appName;
			}
			// CreateSubKey opens or creates the key, so the first Save creates the per-application
			// path.
			RegistryKey rlicKey = Registry.CurrentUser.CreateSubKey( regPath );
			if( rlicKey != null && m_key!=null ) {
				try {
					MemoryStream stream = new MemoryStream();
					BinaryFormatter fmt = new BinaryFormatter();
					fmt.Serialize( stream, m_key );

					// The CRC is computed over the same byte array that is written, so Load can
					// compare the two directly.
					byte[] licKey = stream.GetBuffer();
					uint tickCount = LicenseMgr.CRC( licKey );

					rlicKey.SetValue( KEY_DATA, licKey );
					rlicKey.SetValue( KEY_CHECK, tickCount );

					rlicKey.Close();
				}
				catch { }

				rlicKey.Close();
			}
		}
	}
}
